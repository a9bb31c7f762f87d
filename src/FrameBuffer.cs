/*
 * Caches bitmaps keyed by an integer frame ID in two parallel arrays of 20 slots. One array holds
 * the bitmaps and the other holds the ID stored in the same slot, with -1 marking a free slot.
 * Inserting reuses the slot that already holds the ID. Failing that, it takes the first slot
 * without a bitmap, and when every slot is full it evicts the entry whose ID lies farthest from
 * the new one.
 */
namespace iMulator
{
    using System;
    using System.Drawing;

    public class FrameBuffer
    {
        private int p_BufferSize;
        private Bitmap[] p_FrameBuf;
        /// <summary>
        /// Slot i holds the ID of the bitmap in slot i of FrameBuf, or -1 when that slot is empty.
        /// </summary>
        private int[] p_BufferLinker;

        public FrameBuffer()
        {
            this.BufferSize = 20;
            this.FrameBuf = new Bitmap[this.BufferSize];
            this.BufferLinker = new int[this.BufferSize];
            this.Clear();
        }

        /// <summary>
        /// Resets every slot to the empty state, with no bitmap and ID -1.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < this.BufferSize; i++)
            {
                this.FrameBuf[i] = null;
                this.BufferLinker[i] = -1;
            }
        }

        /// <summary>
        /// Finds the slot whose stored ID equals FrameID and returns its bitmap, or null when the
        /// ID isn't cached.
        /// </summary>
        public Bitmap GetFrame(int FrameID)
        {
            int index = Array.IndexOf<int>(this.BufferLinker, FrameID);
            if (index != -1)
            {
                return this.FrameBuf[index];
            }
            return null;
        }

        public bool Exists(int FrameID)
        {
            return (Array.IndexOf<int>(this.BufferLinker, FrameID) != -1);
        }

        public void InsertFrame(Bitmap Frame, int FrameID)
        {
            int index = Array.IndexOf<int>(this.BufferLinker, FrameID);
            // The same ID is never stored in two slots, because a repeated insert overwrites the
            // bitmap in the slot that already holds it.
            if (index == -1)
            {
                index = Array.IndexOf<Bitmap>(this.FrameBuf, null);
                if (index == -1)
                {
                    index = 0;
                    for (int i = 0; i < this.BufferSize; i++)
                    {
                        // With all slots full, the slot whose ID is farthest from the new ID is
                        // replaced, and strict > keeps the first such slot on ties. Example: slots
                        // hold IDs 0 to 19 and 25 is inserted, so the deltas run from 25 down to 6
                        // and slot 0 (ID 0) is overwritten.
                        if (this.Delta(this.BufferLinker[i], FrameID) > this.Delta(this.BufferLinker[index], FrameID))
                        {
                            index = i;
                        }
                    }
                }
            }
            this.FrameBuf[index] = Frame;
            this.BufferLinker[index] = FrameID;
        }

        public int Delta(int x, int y)
        {
            return Math.Abs(x - y);
        }

        public int BufferSize
        {
            get
            {
                return this.p_BufferSize;
            }
            set
            {
                this.p_BufferSize = value;
            }
        }

        private Bitmap[] FrameBuf
        {
            get
            {
                return this.p_FrameBuf;
            }
            set
            {
                this.p_FrameBuf = value;
            }
        }

        private int[] BufferLinker
        {
            get
            {
                return this.p_BufferLinker;
            }
            set
            {
                this.p_BufferLinker = value;
            }
        }
    }
}
