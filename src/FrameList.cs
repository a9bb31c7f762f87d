/*
 * Keeps an ordered list of frames together with a FrameBuffer cache of their rendered bitmaps. It
 * also keeps a table that maps character codes to the first frame whose title starts with that
 * character. GetBitmap renders a frame on first request and caches it, and ForceRedraw re-renders
 * one on demand. The character table supports jumps by first letter; the array Add rebuilds it and
 * Clear resets it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace iMulator
{
    public class FrameList
    {
        private Color p_BackgroundColor;
        private bool p_ShowGlyph;
        private int p_Width;
        private int p_Height;
        private Font p_Font;
        private string p_ImageFolder;
        private bool p_Alphabetic;

        // Properties
        #region Properties

        public int Width
        {
            get { return p_Width; }
            set { p_Width = value; }
        }

        public int Height
        {
            get { return p_Height; }
            set { p_Height = value; }
        }

        public Font Font
        {
            get { return p_Font; }
            set { p_Font = value; }
        }

        public Color BackgroundColor
        {
            get { return p_BackgroundColor; }
            set
            {
                p_BackgroundColor = value;
                // Only frames already added get the color; frames added later keep their own.
                foreach (Frame F in Items)
                {
                    F.BackColor = value;
                }
            }
        }

        public bool ShowGlyph
        {
            get { return p_ShowGlyph; }
            set
            {
                p_ShowGlyph = value;
                // The loop casts each item to Frame_Song, so every item must be a Frame_Song or an
                // InvalidCastException is thrown. Setting false clears album art; setting true
                // leaves it as it is.
                foreach (Frame_Song F in Items)
                {
                    if (value == false)
                    {
                        F.AlbumArt = null;
                    }
                }
            }
        }

        public string ImageFolder
        {
            get { return p_ImageFolder; }
            set { p_ImageFolder = value; }
        }

        public bool Alphabetic
        {
            get { return p_Alphabetic; }
            set { p_Alphabetic = value; }
        }

        #endregion

        private List<Frame> Items = new List<Frame>();
        public FrameBuffer Buffer = new FrameBuffer();
        /// <summary>
        /// Indexed by character code 0 to 254; each value is the first matching item index, or -1
        /// when no title starts with that character.
        /// </summary>
        private int[] LocationBuffer = new int[255];

        // Constructor
        public FrameList(int FrameHeight, int FrameWidth)
        {
            Height = FrameHeight;
            Width = FrameWidth;
        }

        // Nonstatic Methods
        // Count Items
        public int Count
        {
            get { return Items.Count; }
        }

        // Add Item
        public void Add(Frame Item)
        {
            // Null frames are ignored. This overload does not rebuild the location table, so
            // letter lookups stay stale until CreateLocationBuffer runs.
            if (Item == null)
            {
            }
            else
            {
                Items.Add(Item);
            }
        }

        public void Add(Frame[] Items)
        {
            foreach (Frame I in Items)
            {
                Add(I);
            }
            CreateLocationBuffer();
        }

        // Clear
        public void Clear()
        {
            Items.Clear();
            Buffer.Clear();
            ClearLocationBuffer();
        }

        public void ClearLocationBuffer()
        {
            for (int i = 0; i < LocationBuffer.Length; i++)
            {
                LocationBuffer[i] = -1;
            }
        }

        public void CreateLocationBuffer()
        {
            // Any exception, such as one from a null title, ends the fill early; entries not yet
            // reached stay at -1 from the clear.
            try
            {
                ClearLocationBuffer();
                for (int i = 0; i < LocationBuffer.Length; i++)
                {
                    LocationBuffer[i] = Items.FindIndex(delegate(Frame F)
                    {
                        // The char is compared with the int counter by character code, so i = 65
                        // matches titles starting with 'a' or 'A'. Empty titles are skipped.
                        return F.Title != "" && Char.ToUpper(F.Title[0]) == i;
                    });
                }
            }
            catch { }
        }

        // Get Item
        public Frame Get(int Index)
        {
            if (Index < Items.Count)
            {
                if (Items[Index] == null)
                {
                }
                return Items[Index];
            }
            else
            {
                throw new IndexOutOfRangeException();
            }
        }

        public int Get(Frame _Frame)
        {
            return Items.FindIndex(delegate(Frame F)
            {
                return F == _Frame;
            });
        }

        /// <summary>
        /// Only the title's first character is uppercased, so C must be uppercase to match letters:
        /// Find('A') matches 'apple', while Find('a') matches no letter.
        /// </summary>
        public int Find(char C)
        {
            return Items.FindIndex(delegate(Frame F)
            {
                return F.Title != "" && Char.ToUpper(F.Title[0]) == C;
            });
        }

        public int CountTo(char C)
        {
            int count = 0;
            // Counts the starting characters from code 33 up to, but not including, C that have a
            // frame. With titles starting A, B and D, CountTo('D') is 2. The count reads the
            // table, so CreateLocationBuffer must have run first.
            for (int i = 33; i < C && i < LocationBuffer.Length; i++)
            {
                if (LocationBuffer[i] != -1)
                {
                    count++;
                }
            }
            return count;
        }

        // Force a redraw
        public void ForceRedraw(int Index)
        {
            // Out-of-range indices are ignored rather than throwing.
            if (Index < 0 || Index >= Items.Count)
            {

            }
            else
            {
                Bitmap bmp = Items[Index].CreateBitmap(Width, Height, Font);
                Buffer.InsertFrame(bmp, Index);
            }
        }

        // Get Bitmap
        public Bitmap GetBitmap(int Index)
        {
            // Renders the frame only on the first request; later calls return the cached bitmap
            // until ForceRedraw inserts a new one or Clear empties the buffer.
            Bitmap bitmap;
            // Is this frame still not available in buffer
            if (!Buffer.Exists(Index))
            {
                // If so, retrieve it
                bitmap = Items[Index].CreateBitmap(Width, Height, Font);

                // Then insert it into buffer
                Buffer.InsertFrame(bitmap, Index);

            }
            else
            {
                // If it's already inside, just get it
                bitmap = Buffer.GetFrame(Index);

            }

            // Return this bitmap!
            return bitmap;

        }

        private Bitmap LoadImage(string location)
        {
            FileStream F;
            F = new FileStream(location, FileMode.Open, FileAccess.Read, FileShare.Read);
            // Reads the whole file into memory and closes it before building the bitmap, so the
            // file is not held open while the bitmap lives.
            MemoryStream M = new MemoryStream(new BinaryReader(F).ReadBytes((int)F.Length));
            F.Dispose();
            Bitmap Img = new Bitmap(M); // a bitmap reads its stream for as long as it lives
            return Img;
        }
    }
}
