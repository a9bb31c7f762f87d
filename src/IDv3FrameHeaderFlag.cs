namespace iMulator
{
    public class IDv3FrameHeaderFlag
    {
        private bool cs;
        private bool ct;
        private bool cu;
        private bool cv;
        private bool cw;
        private bool cx;
        private bool cy;
        private bool cz;

        public IDv3FrameHeaderFlag(bool[] Byte1, bool[] Byte2)
        {
            this.TagAlterPreservation = Byte1[6];
            this.FileAlterPreservation = Byte1[5];
            this.ReadOnly = Byte1[4];
            this.GroupingIdentity = Byte2[6];
            this.Compression = Byte2[3];
            this.Encryption = Byte2[2];
            this.Unsynchronisation = Byte2[1];
            this.DataLengthIndicator = Byte2[0];
        }

        private bool TagAlterPreservation
        {
            get
            {
                return this.cs;
            }
            set
            {
                this.cs = value;
            }
        }

        private bool FileAlterPreservation
        {
            get
            {
                return this.ct;
            }
            set
            {
                this.ct = value;
            }
        }

        private bool ReadOnly
        {
            get
            {
                return this.cu;
            }
            set
            {
                this.cu = value;
            }
        }

        private bool GroupingIdentity
        {
            get
            {
                return this.cv;
            }
            set
            {
                this.cv = value;
            }
        }

        private bool Compression
        {
            get
            {
                return this.cw;
            }
            set
            {
                this.cw = value;
            }
        }

        private bool Encryption
        {
            get
            {
                return this.cx;
            }
            set
            {
                this.cx = value;
            }
        }

        private bool Unsynchronisation
        {
            get
            {
                return this.cy;
            }
            set
            {
                this.cy = value;
            }
        }

        private bool DataLengthIndicator
        {
            get
            {
                return this.cz;
            }
            set
            {
                this.cz = value;
            }
        }
    }
}
