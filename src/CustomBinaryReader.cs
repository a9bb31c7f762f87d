/*
 * Extends BinaryReader with helpers for binary data: a seekable Position over the base stream,
 * single-byte and two-byte string readers that can stop at an abort value, a sync-safe 32-bit
 * integer, and a byte split into bits. The encoding-aware readers choose between the single-byte
 * and wide readers by an encoding number and skip a two-byte byte-order mark for wide text. Each
 * helper moves the shared stream position, so callers walk a structure by calling them in order.
 */
#region Using

using System;
using System.IO;
using System.Drawing;
#endregion

namespace iMulator
{
    public class CustomBinaryReader : BinaryReader
    {
        public CustomBinaryReader(Stream stream)
            : base(stream)
        {
        }

        public long Position
        {
            get
            {
                return BaseStream.Position;
            }
            set
            {
                // Setting seeks from the start of the stream, so Position += n moves forward n
                // bytes from the current spot.
                BaseStream.Seek(value, SeekOrigin.Begin);
            }
        }

        public string ReadString(int length)
        {
            var value = "";
            int x = 0;
            try
            {
                for (x = 0; x < length; x++)
                {
                    value += Convert.ToChar(this.ReadByte());
                }
            }
            catch
            {
                // If a read throws, the remaining length - x bytes are skipped so the stream still
                // ends up length bytes past its starting point, and the characters read so far are
                // returned.
                Position += (length - x);
            }
            return value;
        }

        public string ReadString(int length, int CharToAbort)
        {
            var value = "";
            int x = 0;
            try
            {
                for (x = 0; x < length; x++)
                {
                    // ReadChar decodes with the reader's encoding, so one pass may consume more
                    // than one byte; the abort character is consumed but not added to the result.
                    var readChar = this.ReadChar();
                    if (readChar == CharToAbort) // we recieve our abort character, lets finish our string now
                    {
                        return value;
                    }
                    value += readChar;
                }
            }
            catch
            {
                Position += (length - x);
            }
            return value;
        }

        public int ReadSyncSafeInt32()
        {
            var size = 0;

            for (int i = 3; i >= 0; i--)
            {
                byte b = this.ReadByte();
                // Each byte carries 7 bits, most significant first: the bytes 00 00 02 01 give 2 *
                // 128 + 1 = 257.
                size += (int)Math.Round(b * Math.Pow(Math.Pow(2, 7), i));
            }

            return size;
        }

        public bool[] ReadBits()
        {
            var bits = new bool[8];

            int b = this.ReadByte();
            // Powers of two are subtracted from the top down, so bits[0] is the least significant
            // bit: 0x05 sets bits[0] and bits[2].
            for (int i = 7; i >= 0; i--)
            {
                if (b >= Math.Pow(2, i))
                {
                    bits[i] = true;
                    b -= (int)Math.Pow(2, i);
                }
                else
                {
                    bits[i] = false;
                }
            }

            return bits;
        }

        public string ReadWideString(int Size)
        {
            var value = "";
            for (int x = 0; x < Size; x++)
            {
                // Size counts bytes. Only the first byte of each pair becomes a character and the
                // second is skipped, so 41 00 42 00 with Size 4 gives AB.
                if (x % 2 == 0)
                {
                    value += Convert.ToChar(this.ReadByte());
                }
                else
                {
                    Position++;
                }
            }
            return value;
        }

        public string ReadWideString(int Size, int CharToAbort)
        {
            var value = "";
            for (int x = 0; x < Size; x++)
            {
                if (x % 2 == 0)
                {
                    var readChar = this.ReadByte();
                    if (readChar == CharToAbort) // we recieve our abort character, lets finish our string now
                    {
                        // The second byte of the terminating pair is skipped too, leaving the
                        // stream just after the whole terminator.
                        Position++; // and its high byte
                        return value;
                    }
                    value += Convert.ToChar(readChar);
                }
                else
                {
                    Position++;
                }
            }
            return value;
        }

        public string ReadStringAccordingEncoding(int Size, int encoding)
        {
            string value = "";
            if (encoding == 0)
            {
                value = ReadString(Size);
            }
            else if (encoding == 1)
            {
                // Encoding 1 skips the two-byte byte-order mark and reads Size - 2 bytes. Any
                // encoding other than 0 or 1 reads nothing and returns an empty string.
                this.ReadInt16(); // Read the BOM
                value = ReadWideString(Size - 2);
            }
            return value;
        }

        public string ReadStringAccordingEncoding(int Size, int encoding, int CharToAbort)
        {
            string value = "";
            if (encoding == 0)
            {
                value = ReadString(Size, CharToAbort);
            }
            else if (encoding == 1)
            {
                this.ReadInt16(); // Read the BOM
                value = ReadWideString(Size - 2, CharToAbort);
            }
            return value;
        }

    }
}
