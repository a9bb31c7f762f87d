/*
 * Frame classes that each hold one parsed frame: a header plus either a string value or a binary
 * stream. Each subclass constructor takes a header and a CustomBinaryReader placed at the frame
 * body, then reads that body in order. The text frame builds StringValue, while the picture frame
 * skips its leading fields and copies the rest into Binary.
 */
#region Using

using System.IO;

#endregion

namespace iMulator
{
    public class IDv3Frame
    {
        IDv3FrameHeader header;
        string stringValue;
        MemoryStream binary;

        public IDv3Frame()
        {
            Header = new IDv3FrameHeader();
        }

        public void LoadHeader(IDv3FrameHeader _header)
        {
            Header = _header;
        }

        public IDv3FrameHeader Header
        {
            get { return header; }
            set { header = value; }
        }

        public string StringValue
        {
            get { return stringValue; }
            set { stringValue = value; }
        }

        public MemoryStream Binary
        {
            get { return binary; }
            set { binary = value; }
        }
    }

    class IDv3TextFrame : IDv3Frame
    {
        int m_encoding;

        public int encoding
        {
            get { return m_encoding; }
            set { m_encoding = value; }
        }

        public IDv3TextFrame(IDv3FrameHeader _header, CustomBinaryReader reader)
        {
            Header = _header;

            if (Header.FrameIdentifier == "TXXX")
            {
                encoding = reader.ReadByte();
                var p = (int)reader.Position;
                // Example: FrameSize 10 holding encoding 0, then key, a null and value. The first
                // read stops after 4 bytes, so p becomes 4. The second read takes 10 - 1 - 4 = 5
                // bytes, and StringValue becomes key = value.
                StringValue = reader.ReadStringAccordingEncoding(Header.FrameSize - 1, encoding, 0); // read the first string until we reach a null character
                p = (int)reader.Position - p;
                StringValue += " = " + reader.ReadStringAccordingEncoding(Header.FrameSize - 1 - p, encoding); // read the second string
            }
            else
            {
                // The encoding byte is read as the argument before the string, and it counts
                // toward FrameSize, hence the - 1.
                StringValue = reader.ReadStringAccordingEncoding(Header.FrameSize - 1, reader.ReadByte());
            }
        }

    }

    class IDv3APICFrame : IDv3Frame
    {
        public IDv3APICFrame(IDv3FrameHeader _header, CustomBinaryReader reader)
        {
            Header = _header;
            // The frame end is fixed before any field is read, so the picture length is whatever
            // remains after the variable-length fields.
            long end = reader.Position + Header.FrameSize;

            int encoding = reader.ReadByte();
            reader.ReadString(Header.FrameSize, 0); // the MIME type ends in a null character
            reader.ReadByte(); // picture type
            if (encoding == 1 || encoding == 2) // UTF-16: the description ends in two null bytes
            {
                // Encodings 1 and 2 end the description with a two-byte zero; other encodings end
                // it with a single zero byte.
                while (reader.ReadInt16() != 0) { }
            }
            else
            {
                while (reader.ReadByte() != 0) { }
            }
            Binary = new MemoryStream(reader.ReadBytes((int)(end - reader.Position))); // the rest of the frame is the picture
        }
    }
}
