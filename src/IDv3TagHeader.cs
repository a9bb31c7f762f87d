/*
 * Reads an ID3v2 tag header: the "ID3" marker, a version byte, a skipped revision byte, a flag
 * byte and a syncsafe size. Get returns false when the marker is absent, and the public properties
 * only expose the parsed values.
 */
namespace iMulator
{
    public class IDv3TagHeader
    {
        private byte p_version;
        private int p_size;        
        private bool p_unsynchronisation=false;
        private bool p_extendedHeader=false;
        private bool p_experimentalIndicator=false;
        private bool p_footerPresent=false;

        public IDv3TagHeader()
        {
        }
        public byte version { get { return p_version; } }

        public int size { get { return p_size; } }

        public bool unsynchronisation { get { return p_unsynchronisation; } }
 

        public bool extendedHeader { get { return p_extendedHeader; } }
 

        public bool experimentalIndicator { get { return p_experimentalIndicator; } }
 

        public bool footerPresent { get { return p_footerPresent; } }
 

        public bool Get(CustomBinaryReader reader) 
        {
            if (reader.ReadString(3)=="ID3")
            {                
                this.p_version = reader.ReadByte();
                reader.ReadByte();

                bool[] headerFlags = reader.ReadBits();
                // The flag byte's top four bits map, from the highest bit down, to
                // unsynchronisation, extended header, experimental indicator and footer present.
                p_unsynchronisation = headerFlags[7];
                p_extendedHeader = headerFlags[6];
                p_experimentalIndicator = headerFlags[5];
                p_footerPresent = headerFlags[4];
                // Syncsafe means each byte carries seven bits, as the ID3v2 format defines.
                p_size = reader.ReadSyncSafeInt32();
            }
            else
            {
                return false;
            }
            
            return true;

        }
    }
}
