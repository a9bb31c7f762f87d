/*
 * Unpacks the two ID3v2 frame flag bytes into eight booleans, taking each flag from a fixed index
 * of the bit arrays it is given.
 */
namespace iMulator
{
    public class IDv3FrameHeaderFlag
    {
        /// <summary>
        /// All eight flags sit in private fields behind private properties, so their values can be
        /// read only inside this class.
        /// </summary>
        private bool p_TagAlterPreservation;
        private bool p_FileAlterPreservation;
        private bool p_ReadOnly;
        private bool p_GroupingIdentity;
        private bool p_Compression;
        private bool p_Encryption;
        private bool p_Unsynchronisation;
        private bool p_DataLengthIndicator;

        /// <summary>
        /// Indexes 6, 5 and 4 of Byte1 and 6, 3, 2, 1 and 0 of Byte2 are where ID3v2.4 places these
        /// flags when bit 0 is the least significant bit. Both arrays must have at least seven
        /// entries, or the constructor throws IndexOutOfRangeException.
        /// </summary>
        public IDv3FrameHeaderFlag(bool[] Byte1, bool[] Byte2)
        {
            this.TagAlterPreservation = Byte1[6];
            this.FileAlterPreservation = Byte1[5];
            this.ReadOnly = Byte1[4];
            // Index 7 of both bytes, indexes 3 to 0 of Byte1 and indexes 5 and 4 of Byte2 are
            // never read.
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
                return this.p_TagAlterPreservation;
            }
            set
            {
                this.p_TagAlterPreservation = value;
            }
        }

        private bool FileAlterPreservation
        {
            get
            {
                return this.p_FileAlterPreservation;
            }
            set
            {
                this.p_FileAlterPreservation = value;
            }
        }

        private bool ReadOnly
        {
            get
            {
                return this.p_ReadOnly;
            }
            set
            {
                this.p_ReadOnly = value;
            }
        }

        private bool GroupingIdentity
        {
            get
            {
                return this.p_GroupingIdentity;
            }
            set
            {
                this.p_GroupingIdentity = value;
            }
        }

        private bool Compression
        {
            get
            {
                return this.p_Compression;
            }
            set
            {
                this.p_Compression = value;
            }
        }

        private bool Encryption
        {
            get
            {
                return this.p_Encryption;
            }
            set
            {
                this.p_Encryption = value;
            }
        }

        private bool Unsynchronisation
        {
            get
            {
                return this.p_Unsynchronisation;
            }
            set
            {
                this.p_Unsynchronisation = value;
            }
        }

        private bool DataLengthIndicator
        {
            get
            {
                return this.p_DataLengthIndicator;
            }
            set
            {
                this.p_DataLengthIndicator = value;
            }
        }
    }
}
