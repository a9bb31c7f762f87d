/*
 * Reads the header in front of each ID3v2 frame: a four-character identifier, the frame's data
 * size decoded according to the tag version, and then two flag bytes that are handed to
 * IDv3FrameHeaderFlag.
 */
namespace iMulator
{
    using System;

    public class IDv3FrameHeader
    {
        /// <summary>
        /// Number of data bytes that follow this header; IDv3Tag advances the reader by this amount
        /// when it skips a frame.
        /// </summary>
        public int FrameSize;

        private string p_FrameIdentifier;
        private IDv3FrameHeaderFlag p_Flags;

        public IDv3FrameHeader()
        {
        }

        public IDv3FrameHeader(CustomBinaryReader reader, byte version)
        {
            this.Get(reader, version);
        }

        public void Get(CustomBinaryReader reader, byte version)
        {
            this.FrameIdentifier = reader.ReadString(4);
            // ID3v2.3 frame sizes are plain 32-bit big-endian numbers, ID3v2.4 ones are sync-safe
            this.FrameSize = (version == 3) ? (reader.ReadByte() << 24 | reader.ReadByte() << 16 | reader.ReadByte() << 8 | reader.ReadByte()) : reader.ReadSyncSafeInt32();
            this.Flags = new IDv3FrameHeaderFlag(reader.ReadBits(), reader.ReadBits());
        }

        public string FrameIdentifier
        {
            get
            {
                return this.p_FrameIdentifier;
            }
            set
            {
                this.p_FrameIdentifier = value;
            }
        }

        public IDv3FrameHeaderFlag Flags
        {
            get
            {
                return this.p_Flags;
            }
            set
            {
                this.p_Flags = value;
            }
        }
    }
}
