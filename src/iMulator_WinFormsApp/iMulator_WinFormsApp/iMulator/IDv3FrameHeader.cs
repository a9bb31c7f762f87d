namespace iMulator
{
    using System;

    public class IDv3FrameHeader
    {
        public int FrameSize;

        private string cq;
        private IDv3FrameHeaderFlag cr;

        public IDv3FrameHeader()
        {
        }

        public IDv3FrameHeader(CustomBinaryReader reader)
        {
            this.Get(reader);
        }

        public void Get(CustomBinaryReader reader)
        {
            this.FrameIdentifier = reader.ReadString(4);
            this.FrameSize = reader.ReadSyncSafeInt32();
            this.Flags = new IDv3FrameHeaderFlag(reader.ReadBits(), reader.ReadBits());
        }

        public string FrameIdentifier
        {
            get
            {
                return this.cq;
            }
            set
            {
                this.cq = value;
            }
        }

        public IDv3FrameHeaderFlag Flags
        {
            get
            {
                return this.cr;
            }
            set
            {
                this.cr = value;
            }
        }
    }
}
