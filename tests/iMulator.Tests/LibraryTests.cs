/*
 * xUnit tests for the SQLite-backed MusicLibraryManager, for the ID3 tag reader, and for the
 * folder scan done by FormAddMedia. Each test makes its own library file in a new folder and
 * writes its mp3 files with the Songs helper. Rows reads the library back as
 * "title|artist|album|genre|year|track" strings sorted by title, so results can be compared as
 * plain text. The tag tests build frames byte by byte and check both the values read and where the
 * reader stops.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using Xunit;

namespace iMulator.Tests
{
    public class LibraryTests
    {
        static MusicLibraryManager NewLibrary()
        {
            // A new folder for every library, so no test sees another test's rows.
            return new MusicLibraryManager(Path.Combine(Songs.NewFolder(), "local_music.db3"));
        }

        static List<string> Rows(MusicLibraryManager library)
        {
            // SONG holds ids; the joins turn them back into the artist, album and genre names.
            library.Command.CommandText = "SELECT SONG.title, ARTIST.artist, ALBUM.album, GENRE.genre, SONG.year, SONG.track FROM SONG " +
                "JOIN ARTIST ON SONG.artist = ARTIST.artist_id JOIN ALBUM ON SONG.album = ALBUM.album_id JOIN GENRE ON SONG.genre = GENRE.genre_id ORDER BY SONG.title";
            List<string> rows = new List<string>();
            using (SQLiteDataReader reader = library.Command.ExecuteReader())
            {
                while (reader.Read())
                    rows.Add(string.Join("|", reader[0], reader[1], reader[2], reader[3], reader[4], reader[5]));
            }
            return rows;
        }

        static void Scan(MusicLibraryManager library, string music)
        {
            // The scan reads the folder through FormAddMedia, so the test folder is passed only
            // through this environment variable; the form is disposed after the scan.
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", music);
            using (FormAddMedia addMedia = new FormAddMedia())
            {
                addMedia.AddMedia(library);
            }
        }

        [Fact]
        public void FirstRunScanFillsTheLibraryFromTheMusicFolder()
        {
            string music = Songs.NewFolder();
            // Writes the three seeded songs into the folder.
            Songs.WriteLibrary(music, 1);
            MusicLibraryManager library = NewLibrary();

            Scan(library, music);

            // Rows are sorted by title; the track numbers show the order inside each album.
            Assert.Equal(new List<string> {
                "Blue River|Alpha Band|First Light|Rock|2001|2",
                "Morning Song|Alpha Band|First Light|Rock|2001|1",
                "Zebra Crossing|Beta Crew|Night Drive|Jazz|1999|1" }, Rows(library));
        }

        [Fact]
        public void ScanningAgainDoesNotDoubleSongs()
        {
            string music = Songs.NewFolder();
            Songs.WriteLibrary(music, 1);
            MusicLibraryManager library = NewLibrary();
            Scan(library, music);
            List<string> first = Rows(library);

            Scan(library, music);

            // A path already in the library is not added a second time, so the rows and the count
            // stay the same.
            Assert.Equal(first, Rows(library));
            Assert.Equal(3, library.SongCount());
        }

        [Fact]
        public void APathWithAnApostropheIsAddedOnceAndFoundByItsLocation()
        {
            string music = Songs.NewFolder();
            // Apostrophes appear in both the folder name and the file name.
            string path = Path.Combine(music, "Rock'n'Roll", "Don't Stop.mp3");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Songs.Write(path, 3, Songs.Frames(new[] { "Don't Stop", "Beta Crew", "Night Drive", "Jazz", "1999", "1" }), null, 1);
            MusicLibraryManager library = NewLibrary();

            Scan(library, music);
            Scan(library, music);
            // Two scans still give a single song.
            Assert.Equal(1, library.SongCount());
            int id = library.GetSongID(path);
            Assert.Equal(path, library.GetLocation(id));

            library.AddDir(music);
            // AddDir over the same folder adds no duplicate either.
            Assert.Equal(1, library.SongCount());
            Assert.Equal("Don't Stop", library.GetSongName(id));

            // DeleteSong is called with a path here and with an id further down.
            library.DeleteSong(path);
            Assert.Equal(0, library.SongCount());
        }

        [Fact]
        public void AMissingMusicFolderAddsNothing()
        {
            MusicLibraryManager library = NewLibrary();

            // The folder does not exist, so AddMedia returns before reaching the library.
            Scan(library, Path.Combine(Songs.NewFolder(), "missing"));

            Assert.Equal(0, library.SongCount());
        }

        [Fact]
        public void LibraryCallsWorkOnTheDatabaseItCreates()
        {
            string music = Songs.NewFolder();
            string[] files = Songs.WriteLibrary(music, 1);
            MusicLibraryManager library = NewLibrary();

            library.AddDir(music);
            Assert.Equal(3, library.SongCount());
            // The third path written is Zebra Crossing.
            int id = library.GetSongID(files[2]);
            Assert.Equal("Zebra Crossing", library.GetSongName(id));
            Assert.Equal(files[2], library.GetLocation(id));
            Assert.Equal("Zebra Crossing", library.GetSong(id).FindFrame("TIT2").StringValue);

            // a song without TLEN has no length until it is played
            Assert.Equal("0:00", library.GetLength(id));
            library.SetLength(id, 125000);
            // 125000 milliseconds is 125 seconds, shown as 2:05.
            Assert.Equal("2:05", library.GetLength(id));

            // names by id
            library.Command.CommandText = "SELECT artist, album, genre FROM SONG WHERE song_id = " + id;
            long artist, album, genre;
            using (SQLiteDataReader reader = library.Command.ExecuteReader())
            {
                reader.Read();
                // SQLite hands back integers as 64-bit values, so they are converted to long first
                // and narrowed to int for the lookups.
                artist = Convert.ToInt64(reader[0]); album = Convert.ToInt64(reader[1]); genre = Convert.ToInt64(reader[2]);
            }
            Assert.Equal("Beta Crew", library.GetArtist((int)artist));
            Assert.Equal("Night Drive", library.GetAlbum((int)album));
            Assert.Equal("Jazz", library.GetGenre((int)genre));
            // Night Drive holds exactly one song.
            Assert.Single(library.GetSongsByAlbum((int)album));

            // update from another tag
            Songs.Write(files[2], 3, Songs.Frames(new[] { "Zebra Remix", "Gamma", "Night Drive", "Jazz", "1999", "1" }), null, 1);
            // The file is rewritten first, and UpdateSong then stores the new tag under the same
            // id.
            library.UpdateSong(id, new IDv3Tag(files[2]));
            Assert.Equal("Zebra Remix", library.GetSongName(id));

            // The playlist calls are checked only for finishing without an exception.
            library.InsertPlaylistItem(1, id);
            library.ClearPlaylist_item();

            library.DeleteSong(id);
            Assert.Equal(2, library.SongCount());
            library.DeleteSong(files[0]);
            Assert.Equal(1, library.SongCount());
        }

        [Fact]
        public void SongsWithoutAnArtistShareOneArtistAddedAloneOrInABatch()
        {
            string dir = Songs.NewFolder();
            string[] files = { Path.Combine(dir, "one.mp3"), Path.Combine(dir, "two.mp3") };
            foreach (string file in files)
                Songs.Write(file, 3, new Dictionary<string, string> { { "TIT2", Path.GetFileNameWithoutExtension(file) } }, null, 0.1);
            MusicLibraryManager library = NewLibrary();

            library.AddIDv3Tag(new IDv3Tag(files[0]));
            // One tag goes in through the single-tag overload and one through the array overload;
            // both must land on the same placeholder artist row.
            library.AddIDv3Tag(new[] { new IDv3Tag(files[1]) });

            library.Command.CommandText = "SELECT artist FROM ARTIST";
            Assert.Equal("(No Artist)", library.Command.ExecuteScalar());
            library.Command.CommandText = "SELECT COUNT(*) FROM ARTIST";
            Assert.Equal(1L, Convert.ToInt64(library.Command.ExecuteScalar()));
        }

        [Fact]
        public void FrameSizesFollowTheTagVersion()
        {
            string dir = Songs.NewFolder();
            string comment = new string('x', 300); // 300 bytes: read as sync-safe, the v2.3 size would be 172
            foreach (byte version in new byte[] { 3, 4 })
            {
                string path = Path.Combine(dir, version + ".mp3");
                // A long TIT1 frame sits before TIT2, so TIT2 is found only when the first frame's
                // size is read as its version requires.
                Songs.Write(path, version, new Dictionary<string, string> { { "TIT1", comment }, { "TIT2", "After" } }, null, 0.1);

                IDv3Tag tag = new IDv3Tag(path);

                Assert.Equal(comment, tag.FindFrame("TIT1").StringValue);
                Assert.Equal("After", tag.FindFrame("TIT2").StringValue);
            }
        }

        [Fact]
        public void AUserDefinedTextFrameReadsBothStringsAndEndsAtTheFrameEnd()
        {
            // The loop runs once with a single-byte encoding and no byte order mark, and once with
            // UTF-16 and its mark.
            foreach (System.Text.Encoding text in new[] { System.Text.Encoding.GetEncoding(28591), System.Text.Encoding.Unicode })
            {
                byte[] bom = text.GetPreamble(); // none for latin-1
                // Frame body: the encoding byte (0 or 1), the description "mood" ending in a zero,
                // then the value "calm", with the mark before each string when the encoding has
                // one.
                byte[] data = Songs.Concat(new[] { (byte)(bom.Length == 0 ? 0 : 1) }, bom, text.GetBytes("mood\0"), bom, text.GetBytes("calm"));
                // "TIT2" follows the frame body, so reading past the frame's end would change the
                // result and the position.
                CustomBinaryReader reader = new CustomBinaryReader(new MemoryStream(Songs.Concat(data, text.GetBytes("TIT2"))));
                IDv3FrameHeader header = new IDv3FrameHeader();
                header.FrameIdentifier = "TXXX";
                header.FrameSize = data.Length;

                // The text frame class is created by reflection from its name, with the header and
                // the reader as constructor arguments.
                IDv3Frame frame = (IDv3Frame)Activator.CreateInstance(typeof(IDv3Frame).Assembly.GetType("iMulator.IDv3TextFrame"), header, reader);

                // A user-defined frame shows its value as "description = value".
                Assert.Equal("mood = calm", frame.StringValue);
                Assert.Equal(data.Length, reader.Position);
            }

            // a file that ends inside the frame: what is there is read and the reader stands at the frame end
            IDv3FrameHeader cut = new IDv3FrameHeader();
            cut.FrameIdentifier = "TIT2";
            cut.FrameSize = 20;
            CustomBinaryReader shortReader = new CustomBinaryReader(new MemoryStream(Songs.Concat(new byte[] { 0 }, System.Text.Encoding.ASCII.GetBytes("Title"))));
            // The header claims 20 bytes, but only six follow.
            Assert.Equal("Title", ((IDv3Frame)Activator.CreateInstance(typeof(IDv3Frame).Assembly.GetType("iMulator.IDv3TextFrame"), cut, shortReader)).StringValue);
            Assert.Equal(20, shortReader.Position);
        }

        [Fact]
        public void APICPictureIsReadAsABitmap()
        {
            string path = Path.Combine(Songs.NewFolder(), "pic.mp3");
            Songs.Write(path, 3, new Dictionary<string, string> { { "TIT2", "Before" } }, Songs.Picture(), 0.1);
            IDv3Tag tag = new IDv3Tag();
            // The picture frame is loaded only when this is set before loadFromFile.
            tag.LoadAPICFrame = true;

            Assert.True(tag.loadFromFile(path));

            using (Bitmap bitmap = new Bitmap(tag.FindFrame("APIC").Binary))
            {
                // The frame's binary data must decode as the 40x30 picture that was written.
                Assert.Equal(new Size(40, 30), bitmap.Size);
            }
        }

        [Fact]
        public void AFileWithoutATagHasNoFramesAndATagIsNotCarriedToTheNextFile()
        {
            string dir = Songs.NewFolder();
            string tagged = Path.Combine(dir, "tagged.mp3");
            string plain = Path.Combine(dir, "plain.mp3");
            Songs.Write(tagged, 3, new Dictionary<string, string> { { "TIT2", "Tagged" } }, null, 0.1);
            // A file with bytes in it but no tag.
            File.WriteAllBytes(plain, new byte[] { 0xFF, 0xFB, 0x90, 0, 0, 0, 0, 0, 0, 0, 0 });
            IDv3Tag tag = new IDv3Tag();
            Assert.True(tag.loadFromFile(tagged));

            Assert.False(tag.loadFromFile(plain));

            // Loading into the same tag object returns false and leaves none of the first file's
            // frames behind.
            Assert.False(tag.FrameExists("TIT2"));
            Assert.True(new IDv3Tag(tagged).FrameExists("TIT2")); // the file is not left open
        }
    }
}
