/*
 * Builds the fixtures the tests run on: tiny MP3 files made of an ID3v2 tag and silent MPEG
 * frames, a library database filled from them, and a MainForm started over that database. Songs
 * writes the files and offers reflection helpers for private fields and non-public methods.
 * ProgramTest deletes the database, writes songs into a fresh temp folder, adds their tags, only
 * then builds MainForm, and disposes the forms after each test. Parallel runs are disabled because
 * every test deletes and refills the same database file beside the program.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iMulator.Tests
{
    /// <summary>
    /// Small MP3 files (an ID3v2 tag, then silent MPEG frames) and the library and forms built on them
    /// </summary>
    public static class Songs
    {
        // title, artist, album, genre, year, track
        public static readonly string[][] Library =
        {
            new[] { "Morning Song", "Alpha Band", "First Light", "Rock", "2001", "1" },
            new[] { "Blue River", "Alpha Band", "First Light", "Rock", "2001", "2" },
            new[] { "Zebra Crossing", "Beta Crew", "Night Drive", "Jazz", "1999", "1" },
        };

        public static string NewFolder()
        {
            // A GUID in the name gives each call its own empty folder.
            string dir = Path.Combine(Path.GetTempPath(), "imulator-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Writes Library into folder, the first song with a picture</summary>
        public static string[] WriteLibrary(string folder, double seconds)
        {
            // Paths follow artist/album/track.mp3; Morning Song and Zebra Crossing are both track
            // 1 but sit in different folders. The song at index 1 gets an ID3v2.4 tag and the
            // others v2.3, so both size encodings are exercised.
            List<string> files = new List<string>();
            for (int i = 0; i < Library.Length; i++)
            {
                string[] s = Library[i];
                string path = Path.Combine(folder, s[1], s[2], s[5] + ".mp3");
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                Write(path, (byte)(i == 1 ? 4 : 3), Frames(s), i == 0 ? Picture() : null, seconds);
                files.Add(path);
            }
            return files.ToArray();
        }

        public static Dictionary<string, string> Frames(string[] s)
        {
            // Maps the six Library columns to the ID3v2 frames for title, artist, album, genre,
            // year and track.
            return new Dictionary<string, string> { { "TIT2", s[0] }, { "TPE1", s[1] }, { "TALB", s[2] }, { "TCON", s[3] }, { "TYER", s[4] }, { "TRCK", s[5] } };
        }

        public static byte[] Picture()
        {
            // A 40×30 solid red PNG, easy to recognise by pixel color.
            using (Bitmap bitmap = new Bitmap(40, 30))
            using (MemoryStream stream = new MemoryStream())
            {
                Graphics.FromImage(bitmap).Clear(Color.Red);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>An ID3v2.version tag with latin-1 text frames and an optional APIC picture, then silent MPEG-1 layer III frames</summary>
        public static void Write(string path, byte version, Dictionary<string, string> frames, byte[] picture, double seconds)
        {
            MemoryStream body = new MemoryStream();
            foreach (KeyValuePair<string, string> f in frames)
            {
                // Each text frame starts with encoding byte 0, meaning ISO-8859-1 in ID3v2, and
                // code page 28591 encodes the text to match.
                WriteFrame(body, version, f.Key, Concat(new byte[] { 0 }, Encoding.GetEncoding(28591).GetBytes(f.Value)));
            }
            if (picture != null)
            {
                // APIC layout: encoding byte, null-terminated MIME type, picture type 3 (front
                // cover in ID3v2), null-terminated description, then the image bytes.
                WriteFrame(body, version, "APIC", Concat(new byte[] { 0 }, Encoding.ASCII.GetBytes("image/png\0"), new byte[] { 3 }, Encoding.ASCII.GetBytes("cover\0"), picture));
            }
            using (FileStream file = File.Create(path))
            {
                file.Write(Encoding.ASCII.GetBytes("ID3"), 0, 3);
                file.Write(new byte[] { version, 0, 0 }, 0, 3);
                // The tag size is the body length, written sync-safe and excluding the 10-byte tag
                // header.
                file.Write(SyncSafe((int)body.Length), 0, 4);
                body.WriteTo(file);
                byte[] frame = new byte[417]; // 128 kbit/s, 44.1 kHz: 1152 samples
                frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90;
                // One frame holds 1152 samples at 44.1 kHz; for 4 s, ceil(176400 / 1152) =
                // ceil(153.125) = 154 frames.
                for (int i = 0; i < Math.Ceiling(seconds * 44100 / 1152); i++)
                {
                    file.Write(frame, 0, frame.Length);
                }
            }
        }

        static void WriteFrame(Stream stream, byte version, string id, byte[] data)
        {
            // ID3v2.4 frame sizes are sync-safe, while v2.3 uses a plain big-endian 32-bit length;
            // the two flag bytes that follow are zero.
            byte[] size = version == 4 ? SyncSafe(data.Length) : new byte[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length };
            byte[] header = Concat(Encoding.ASCII.GetBytes(id), size, new byte[] { 0, 0 });
            stream.Write(header, 0, header.Length);
            stream.Write(data, 0, data.Length);
        }

        static byte[] SyncSafe(int n)
        {
            // Seven bits per byte keep the top bit clear; for example, 200 becomes 0, 0, 1, 72.
            return new byte[] { (byte)((n >> 21) & 0x7F), (byte)((n >> 14) & 0x7F), (byte)((n >> 7) & 0x7F), (byte)(n & 0x7F) };
        }

        public static byte[] Concat(params byte[][] parts)
        {
            MemoryStream stream = new MemoryStream();
            foreach (byte[] p in parts) stream.Write(p, 0, p.Length);
            return stream.ToArray();
        }

        public static object Field(object o, string name)
        {
            // Reads a public or non-public instance field of the object's runtime type; a wrong
            // name gives a null FieldInfo and so a NullReferenceException.
            return o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            // The method is chosen by the runtime types of the arguments, so no argument may be
            // null.
            return o.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Array.ConvertAll(args, a => a.GetType()), null).Invoke(o, args);
        }
    }

    /// <summary>
    /// The program's MainForm as Program starts it, over a library database beside iMulator.exe that the test fills
    /// </summary>
    public class ProgramTest : IDisposable
    {
        /// <summary>
        /// Main stays null until Start runs, which Dispose relies on; Music is the temp folder of
        /// the current run.
        /// </summary>
        protected MainForm Main;
        protected string Music;

        protected FrameBrowser Browser { get { return (FrameBrowser)Main.Controls[0]; } }

        protected void Start(bool withSongs = true, double seconds = 3)
        {
            // The database lives in a database folder beside the program assembly, and it is
            // deleted so each test starts from an empty library.
            string dir = Path.GetDirectoryName(new Uri(typeof(MainForm).Assembly.CodeBase).LocalPath);
            Directory.CreateDirectory(Path.Combine(dir, "database"));
            string db = Path.Combine(dir, Path.Combine("database", "local_music.db3"));
            File.Delete(db);
            Music = Songs.NewFolder();
            if (withSongs)
            {
                // The library is filled and its connection closed before MainForm is constructed
                // over the same file.
                MusicLibraryManager library = new MusicLibraryManager(db);
                string[] files = Songs.WriteLibrary(Music, seconds);
                library.AddIDv3Tag(Array.ConvertAll(files, f => new IDv3Tag(f)));
                library.Connection.Close();
            }
            Main = new MainForm();
        }

        /// <summary>Writes one more song under Music and adds it to the running program's library</summary>
        protected string AddSong(string file, Dictionary<string, string> frames)
        {
            // Requires Start first, since it writes under Music and adds to MainForm's own private
            // Library instance.
            string path = Path.Combine(Music, file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Songs.Write(path, 3, frames, null, 1);
            ((MusicLibraryManager)Songs.Field(Main, "Library")).AddIDv3Tag(new[] { new IDv3Tag(path) });
            return path;
        }

        /// <summary>Clicks the entry titled title in the browser's list, as FrameContainer does</summary>
        protected void Open(string title)
        {
            Frame f = Entry(title);
            // Entry throws and lists the visible titles when none matches.
            f.Click(f, true, true);
        }

        protected Frame Entry(string title)
        {
            FrameList items = Browser.FrameContainer.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items.Get(i).Title == title) return items.Get(i);
            }
            throw new Exception("no entry " + title + " in " + string.Join(", ", Titles()));
        }

        protected string[] Titles()
        {
            FrameList items = Browser.FrameContainer.Items;
            string[] titles = new string[items.Count];
            for (int i = 0; i < items.Count; i++) titles[i] = items.Get(i).Title;
            return titles;
        }

        protected string[] Subtitles()
        {
            FrameList items = Browser.FrameContainer.Items;
            string[] subtitles = new string[items.Count];
            // Throws InvalidCastException if any visible entry is not a song frame.
            for (int i = 0; i < items.Count; i++) subtitles[i] = ((Frame_Song)items.Get(i)).Subtitle;
            return subtitles;
        }

        protected static void Pump(Func<bool> until, int milliseconds)
        {
            // Returns on timeout without failing; callers assert afterwards. DoEvents lets Windows
            // Forms timers and events run between checks.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            // Nothing to release if Start was never called.
            if (Main == null) return;
            Main.SplashHider.Dispose();
            Main.Splash.Dispose();
            Main.Player.Close();
            Main.Player.Dispose();
            Main.Dispose();
        }
    }
}
