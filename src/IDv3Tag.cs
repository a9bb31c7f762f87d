/*
 * Parses the ID3v2 tag at the start of a file into a tag header and a list of frames. Loading
 * reads the tag header and then repeatedly reads a frame header and branches on its identifier.
 * Text frames are parsed by their own class, and so are APIC frames when LoadAPICFrame is set.
 * Every other frame keeps only its header while its data is skipped. Lookups by identifier return
 * the first matching frame, and a pair of methods swaps apostrophes in text frame values for an
 * escape sequence and back.
 */
namespace iMulator
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A Tag with all its Frames ...
    /// </summary>
    public class IDv3Tag
    {
        private IDv3TagHeader p_header;
        private List<IDv3Frame> p_frame;
        private bool p_LoadAPICFrame;
        private string p_location;

        public IDv3Tag()
        {
            this.p_location = "";
            this.LoadAPICFrame = false;
            this.header = new IDv3TagHeader();
            this.frame = new List<IDv3Frame>();
        }

        /// <summary>
        /// LoadAPICFrame is still false when this constructor loads, so a tag opened this way never
        /// keeps APIC frames. To get them, set LoadAPICFrame and call loadFromFile again.
        /// </summary>
        public IDv3Tag(string path)
            : this()
        {
            this.loadFromFile(path);
        }

        /// <summary>
        /// Returns the first frame whose header identifier equals the argument, or null when none
        /// does.
        /// </summary>
        public IDv3Frame FindFrame(string _FrameIdentifier)
        {
            FindFrameMatch match = new FindFrameMatch();
            match._FrameIdentifier = _FrameIdentifier;
            return this.frame.Find(match.Matches);
        }

        public bool FrameExists(string _FrameIdentifier)
        {
            FrameExistsMatch match = new FrameExistsMatch();
            match._FrameIdentifier = _FrameIdentifier;
            int index = this.frame.FindIndex(match.Matches);
            return (index > -1);
        }

        /// <summary>
        /// Returns false when the tag header is rejected or anything throws. The frame list is
        /// cleared first, so after a failure it may hold only the frames read before the error. The
        /// reader is closed on every path.
        /// </summary>
        public bool loadFromFile(string path)
        {
            CustomBinaryReader reader = null;
            try
            {
                this.p_location = path;
                this.frame.Clear();
                reader = new CustomBinaryReader(new System.IO.FileStream(this.location, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read));
                reader.BaseStream.Seek(0L, System.IO.SeekOrigin.Begin);
                if (!this.header.Get(reader))
                {
                    return false;
                }
                // Only the skip branches move Position themselves. The text and APIC branches pass
                // the reader to a frame constructor, and the next header is read from wherever
                // that constructor leaves it.
                while (reader.Position < this.header.size)
                {
                    IDv3FrameHeader header = new IDv3FrameHeader(reader, this.header.version);
                    // Any identifier that starts with T other than TXXX, such as TIT2 or TALB, is
                    // treated as a text frame.
                    if ((header.FrameIdentifier[0].ToString() == "T") && (header.FrameIdentifier != "TXXX"))
                    {
                        this.frame.Add(new IDv3TextFrame(header, reader));
                        continue;
                    }
                    if (header.FrameIdentifier == "APIC")
                    {
                        if (this.LoadAPICFrame)
                        {
                            this.frame.Add(new IDv3APICFrame(header, reader));
                        }
                        else
                        {
                            reader.Position += header.FrameSize;
                        }
                        continue;
                    }
                    // An unrecognised frame keeps its header, so FindFrame and FrameExists still
                    // see it, but it gets no parsed value.
                    IDv3Frame frame = new IDv3Frame();
                    frame.Header = header;
                    this.frame.Add(frame);
                    reader.Position += header.FrameSize;
                }
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (reader != null) reader.Close();
            }
        }

        public void MakeSafeFrames()
        {
            for (int i = 0; i < this.frame.Count; i++)
            {
                if (this.frame[i] is IDv3TextFrame)
                {
                    this.frame[i].StringValue = this.frame[i].StringValue.Replace("'", "~|~");
                }
            }
        }

        public void UndoSafeFrames()
        {
            for (int i = 0; i < this.frame.Count; i++)
            {
                if (this.frame[i] is IDv3TextFrame)
                {
                    // Undoing restores the original text only if that text held no ~|~ beforehand,
                    // because any such sequence also turns into an apostrophe.
                    this.frame[i].StringValue = this.frame[i].StringValue.Replace("~|~", "'");
                }
            }
        }

        public IDv3TagHeader header
        {
            get
            {
                return this.p_header;
            }
            set
            {
                this.p_header = value;
            }
        }

        public List<IDv3Frame> frame
        {
            get
            {
                return this.p_frame;
            }
            set
            {
                this.p_frame = value;
            }
        }

        public string location
        {
            get
            {
                return this.p_location;
            }
            set
            {
                this.p_location = value;
            }
        }

        /// <summary>
        /// Applies the same apostrophe escape to the path, while the stored location itself stays
        /// unchanged.
        /// </summary>
        public string location_save
        {
            get
            {
                return this.p_location.Replace("'", "~|~");
            }
        }

        public bool LoadAPICFrame
        {
            get
            {
                return this.p_LoadAPICFrame;
            }
            set
            {
                this.p_LoadAPICFrame = value;
            }
        }

        private sealed class FindFrameMatch
        {
            public string _FrameIdentifier;

            public FindFrameMatch()
            {
            }

            public bool Matches(IDv3Frame F)
            {
                return F.Header.FrameIdentifier == this._FrameIdentifier;
            }
        }

        private sealed class FrameExistsMatch
        {
            public string _FrameIdentifier;

            public FrameExistsMatch()
            {
            }

            public bool Matches(IDv3Frame F)
            {
                return F.Header.FrameIdentifier == this._FrameIdentifier;
            }
        }
    }
}
