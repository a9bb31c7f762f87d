/*
 * One row of a playlist, holding an index, a title, a play length, a colour and a state, and
 * rendering them into a bitmap. The Title, Length, BackColor and State setters raise OnChange only
 * when the value really changes. Index raises OnChange on every set, and Parameter never raises
 * it. Click forwards a click to whoever subscribed to OnClick, passing along the frame and both
 * flags.
 */
using System;
using System.Drawing;

namespace iMulator
{
    public class Frame_Playlist : Frame
    {

        public Frame_Playlist()
        {
            // These first values are set before anyone can subscribe, so they raise no OnChange.
            State = FrameState.Normal;
            BackColor = Color.Black;
            this.Parameter = new ParameterList();
        }

        /// <summary>
        /// Returns a new bitmap, which the caller must dispose; the Graphics used to draw it is
        /// disposed here.
        /// </summary>
        public Bitmap CreateBitmap(int Width, int Height, Font font)
        {
            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics graphics = Graphics.FromImage(bitmap);
            using (SolidBrush brush = new SolidBrush(BackColor)) graphics.FillRectangle(brush, 0, 0, Width, Height);
            // A selected row draws its title in blue; every other row draws it in white.
            Color color = (State == FrameState.Selected) ? Color.FromArgb(0, 128, 255) : Color.White;
            // The index, title and length all share this y, centred on the title's measured
            // height.
            float y = (Height - graphics.MeasureString(Title, font).Height) / 2;
            // The index column always has the width of "000", whatever the index is, so titles
            // line up in every row.
            float indexWidth = graphics.MeasureString("000", font).Width;
            // The length is drawn at Width - lengthWidth, so its right edge meets the bitmap's
            // right edge.
            float lengthWidth = graphics.MeasureString(Length, font).Width;
            graphics.DrawString(Index.ToString(), font, Brushes.Gray, 0, y);
            // Bounding the title by the space between the two columns keeps a long title from
            // running into the length.
            using (SolidBrush brush = new SolidBrush(color)) graphics.DrawString(Title, font, brush, new RectangleF(indexWidth, y, Width - indexWidth - lengthWidth, Height - y));
            graphics.DrawString(Length, font, Brushes.Gray, Width - lengthWidth, y);
            graphics.Dispose();
            return bitmap;
        }

        public void Click(Frame f, bool Refresh, bool AddToLogger)
        {
            // Does nothing when no handler is subscribed.
            if (OnClick_M != null) OnClick_M(f, Refresh, AddToLogger);
        }

        private Color p_BackColor;
        private FrameState p_State;
        private string p_Title;
        private string p_Length;
        private int p_Index;
        private FrameClickHandler OnClick_M;
        private EventHandler OnChange_M;
        private ParameterList paramlist;

        public Color BackColor
        {
            get
            {
                return this.p_BackColor;
            }
            set
            {
                // Setting the same colour again raises nothing.
                if (this.p_BackColor != value)
                {
                    this.p_BackColor = value;
                    if (this.OnChange_M != null)
                    {
                        this.OnChange_M(this, new EventArgs());
                    }
                }
            }
        }

        public FrameState State
        {
            get
            {
                return this.p_State;
            }
            set
            {
                if (this.p_State != value)
                {
                    this.p_State = value;
                    if (OnChange_M != null)
                    {
                        OnChange_M(this, new EventArgs());
                    }
                }
            }
        }

        public ParameterList Parameter
        {
            get
            {
                return this.paramlist;
            }
            set
            {
                this.paramlist = value;
            }
        }

        public string Title
        {
            get
            {
                return this.p_Title;
            }
            set
            {
                if (this.p_Title != value)
                {
                    this.p_Title = value;
                    if (this.OnChange_M != null)
                    {
                        this.OnChange_M(this, new EventArgs());
                    }
                }
            }
        }

        public string Length
        {
            get
            {
                return this.p_Length;
            }
            set
            {
                if (this.p_Length != value)
                {
                    this.p_Length = value;
                    if (this.OnChange_M != null)
                    {
                        this.OnChange_M(this, new EventArgs());
                    }
                }
            }
        }

        public int Index
        {
            get
            {
                return this.p_Index;
            }
            set
            {
                // Unlike the other setters, this one raises OnChange even when the index is
                // unchanged.
                this.p_Index = value;
                if (this.OnChange_M != null)
                {
                    this.OnChange_M(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// The explicit accessors store handlers in a private delegate, which Click invokes
        /// directly.
        /// </summary>
        public event FrameClickHandler OnClick
        {
            add
            {
                this.OnClick_M += value;
            }
            remove
            {
                this.OnClick_M -= value;
            }
        }

        public event EventHandler OnChange
        {
            add
            {
                this.OnChange_M += value;
            }
            remove
            {
                this.OnChange_M -= value;
            }
        }
    

    
    }

}
