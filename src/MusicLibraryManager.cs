/*
 * Keeps a music library in a SQLite file: songs, plus artist, album and genre lookup tables and
 * playlist items. The constructor builds the schema when the file is new. ID3 tag data comes in
 * through AddDir or AddIDv3Tag, is turned into lookup ids by the get-or-create methods, and is
 * then written to SONG. Most methods share the one public Command, overwriting its text and
 * parameters on each call. Calls on this object must therefore not overlap, and a reader taken
 * from Command must be disposed before the next call. The batch overload of AddIDv3Tag wraps its
 * work in transactions and uses its own command for the deletes and inserts.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data.SQLite;

namespace iMulator
{
    public class MusicLibraryManager
    {
        /// <summary>
        /// Opened in the constructor and kept open for the object's lifetime; every command here
        /// runs on it.
        /// </summary>
        public SQLiteConnection Connection;
        /// <summary>
        /// Shared by almost every method. Its CommandText and Parameters reflect whichever call ran
        /// last.
        /// </summary>
        public SQLiteCommand Command;
        public string ImageFolder = "";

        public MusicLibraryManager(string dbfile) {
            // A missing file means a first run: the file is created and the five tables are made
            // in one multi-statement command. An existing file is opened as is, with no schema
            // check.
            if (!File.Exists(dbfile))
            {
                SQLiteConnection.CreateFile(dbfile);
                Connection = new SQLiteConnection("Data Source=" + dbfile);
                Connection.Open();
                Command = new SQLiteCommand(Connection);
                // The artist, album and genre columns hold integer ids from the lookup tables,
                // resolved by GetArtistId, GetAlbumId and GetGenreId. PLAYLIST_ITEM has no key, so
                // duplicate pairs are allowed.
                Command.CommandText = "CREATE TABLE [ALBUM] " +
                                        "([album_id] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT," +
                                        "[album] Text  NOT NULL," +
                                        "[artist] INTEGER  NULL);" +

                                        "CREATE TABLE [ARTIST] " +
                                        "([artist_id] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT," +
                                        "[artist] Text  NOT NULL);" +

                                        "CREATE TABLE [GENRE] " +
                                        "([genre_id] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT," +
                                        "[genre] Text  NOT NULL);" +

                                        "CREATE TABLE [SONG] " +
                                        "([song_id] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT," +
                                        "[location] Text  NOT NULL," +
                                        "[title] Text  NOT NULL," +
                                        "[artist] INTEGER  NULL," +
                                        "[album] INTEGER  NULL," +
                                        "[genre] INTEGER  NULL," +
                                        "[year] Text  NULL," +
                                        "[track] Text  NULL," +
                                        "[length] INTEGER  NULL," +
                                        "[writetime] Text  NULL);" +

                                        "CREATE TABLE [PLAYLIST_ITEM] " +
                                        "([playlist_id] INTEGER  NOT NULL," +
                                        "[song_id] INTEGER  NOT NULL);";
                                    
                Command.ExecuteNonQuery();
                Command.CommandText = "";
            }
            else
            {
                Connection = new SQLiteConnection("Data Source=" + dbfile);
                Connection.Open();
                Command = new SQLiteCommand(Connection);
            }
        }

        public void ClearSongs()
        {
            // Replaces Command with a fresh one, dropping any parameters left from earlier calls.
            // Rows in ARTIST, ALBUM and GENRE are kept.
            Command = new SQLiteCommand(Connection);
            Command.CommandText = "delete from SONG";
            Command.ExecuteNonQuery();
        }
        public void ClearPlaylist_item()
        {
            Command = new SQLiteCommand(Connection);
            Command.CommandText = "delete from PLAYLIST_ITEM";
            Command.ExecuteNonQuery();
        }

        /// <summary>
        /// One IDv3Tag object is reloaded for each file, and every file is stored through the
        /// single-tag path, each with its own statements and no transaction.
        /// </summary>
        public void AddDir(string dir) {
            string[] d = ProcessDir(dir);
            IDv3Tag Tag = new IDv3Tag();
            string fn = "";

            for (int i = 0; i < d.Length;i++ ) {
                fn = d[i];
                Tag.loadFromFile(fn);
                AddIDv3Tag(Tag);
            }
        }
        /// <summary>
        /// ID3v2 frames used: TIT2 title, TPE1 artist, TALB album, TPE2 album artist, TCON genre,
        /// TYER year, TLEN length, TRCK track. Missing text frames get "(No …)" placeholders, and
        /// missing length or track get the literal text "NULL". The album artist falls back to the
        /// artist's name before that name is turned into an id. So a tag with only TPE1 "X" files
        /// its album under X's artist id.
        /// </summary>
        public void AddIDv3Tag(IDv3Tag Tag) {
            //Title
            string title = (Tag.FrameExists("TIT2")) ? Tag.FindFrame("TIT2").StringValue : "(No Title)";
            title = (title != "") ? title : "(No Title)";
            //Artist
            string artist = (Tag.FrameExists("TPE1")) ? Tag.FindFrame("TPE1").StringValue : "(No Artist)";
            //Album
            string album = (Tag.FrameExists("TALB")) ? Tag.FindFrame("TALB").StringValue : "(No Album)";
            //Album Artist
            string albumArtist = (Tag.FrameExists("TPE2")) ? Tag.FindFrame("TPE2").StringValue : artist;
            //Genre
            string genre = (Tag.FrameExists("TCON")) ? Tag.FindFrame("TCON").StringValue : "(No Genre)";
            //Year
            string year = (Tag.FrameExists("TYER")) ? Tag.FindFrame("TYER").StringValue : "(No Year)";
            //Length
            string length = (Tag.FrameExists("TLEN")) ? Tag.FindFrame("TLEN").StringValue : "NULL";
            //Track
            string track = (Tag.FrameExists("TRCK")) ? Tag.FindFrame("TRCK").StringValue : "NULL";


            if (artist != "NULL") {
                artist = GetArtistId(artist).ToString();
            }
            if (albumArtist != "NULL") {
                albumArtist = GetArtistId(albumArtist).ToString();
            }
            if (album != "NULL") {
                // Albums are keyed by title together with album-artist id, so one title under two
                // album artists gives two ALBUM rows.
                album = GetAlbumId(album, int.Parse(albumArtist)).ToString();
            }
            if (genre != "NULL") {
                genre = GetGenreId(genre).ToString();
            }
            InsertSong(Tag.location_save,title,artist, album, genre, year, track, length);

        }
        /// <summary>
        /// Works in two committed transactions. The first deletes any SONG rows whose location
        /// matches an incoming tag, so a re-import replaces rows instead of duplicating them. The
        /// second inserts every non-null tag with a writetime. Null entries are skipped in both.
        /// </summary>
        public void AddIDv3Tag(IDv3Tag[] Tags) {
            SQLiteTransaction myTrans;
            SQLiteCommand command;
            SQLiteParameter pTitle;

            using (myTrans = Connection.BeginTransaction())
            {
                using (command = new SQLiteCommand(Connection))
                {
                    pTitle = new SQLiteParameter();
                    // The single unnamed parameter binds to the one placeholder. Its value is
                    // reassigned for each tag and the command run again.
                    command.CommandText = "DELETE FROM SONG WHERE location = ?";
                    command.Parameters.Add(pTitle);
                    for (int i = 0; i < Tags.Length; i++) {
                        if (Tags[i] != null) {
                            pTitle.Value = Tags[i].location_save;
                            command.ExecuteNonQuery();
                        }
                    }
                }
                myTrans.Commit();
            }


            using (myTrans = Connection.BeginTransaction())
            {
                using (command = new SQLiteCommand(Connection))
                {
                    SQLiteParameter pLocation = new SQLiteParameter();
                    pTitle = new SQLiteParameter();
                    SQLiteParameter pArtist = new SQLiteParameter();
                    SQLiteParameter pAlbum = new SQLiteParameter();
                    SQLiteParameter pGenre = new SQLiteParameter();
                    SQLiteParameter pYear = new SQLiteParameter();
                    SQLiteParameter pTrack = new SQLiteParameter();
                    SQLiteParameter pLength = new SQLiteParameter();
                    SQLiteParameter pTime = new SQLiteParameter();
                    command.CommandText = "INSERT INTO SONG (location,title,artist,album,genre,year,track,length,writetime) VALUES(?,?,?,?,?,?,?,?,?)";
                    // Unnamed parameters bind to the placeholders in the order added, so this
                    // order must match the column list in the INSERT.
                    command.Parameters.Add(pLocation);
                    command.Parameters.Add(pTitle);
                    command.Parameters.Add(pArtist);
                    command.Parameters.Add(pAlbum);
                    command.Parameters.Add(pGenre);
                    command.Parameters.Add(pYear);
                    command.Parameters.Add(pTrack);
                    command.Parameters.Add(pLength);
                    command.Parameters.Add(pTime);
                    for (int i = 0; i < Tags.Length; i++)
                    {
                        if (Tags[i] != null)
                        {
                            string title = (Tags[i].FrameExists("TIT2")) ? Tags[i].FindFrame("TIT2").StringValue : "(No Title)";
                            title = (title != "") ? title : "(No Title)";
                            //Artist
                            string artist = (Tags[i].FrameExists("TPE1")) ? Tags[i].FindFrame("TPE1").StringValue : "(No Artist)";
                            //Album
                            string album = (Tags[i].FrameExists("TALB")) ? Tags[i].FindFrame("TALB").StringValue : "(No Album)";
                            //Album Artist
                            string albumArtist = (Tags[i].FrameExists("TPE2")) ? Tags[i].FindFrame("TPE2").StringValue : artist;
                            //Genre
                            string genre = (Tags[i].FrameExists("TCON")) ? Tags[i].FindFrame("TCON").StringValue : "(No Genre)";
                            //Year
                            string year = (Tags[i].FrameExists("TYER")) ? Tags[i].FindFrame("TYER").StringValue : "(No Year)";
                            //Track
                            string track = (Tags[i].FrameExists("TRCK")) ? Tags[i].FindFrame("TRCK").StringValue : "NULL";
                            //Length
                            string length = (Tags[i].FrameExists("TLEN")) ? Tags[i].FindFrame("TLEN").StringValue : "NULL";
                            FileInfo fi = new FileInfo(Tags[i].location);
                            // The 1970 date has an unspecified kind, which ToLocalTime treats as
                            // UTC. Subtracting the local epoch from the local LastWriteTime gives
                            // the seconds since the Unix epoch.
                            TimeSpan sinceLastWrite = fi.LastWriteTime - new DateTime(1970, 1, 1, 0, 0, 0).ToLocalTime();
                            int unixTime = (int)sinceLastWrite.TotalSeconds;


                            if (artist != "NULL")
                            {
                                // The lookups run on the shared Command over the same connection,
                                // so any artist, album or genre rows they add belong to the open
                                // transaction.
                                artist = GetArtistId(artist).ToString();
                            }
                            if (albumArtist != "NULL")
                            {
                                albumArtist = GetArtistId(albumArtist).ToString();
                            }
                            if (album != "NULL")
                            {
                                album = GetAlbumId(album, int.Parse(albumArtist)).ToString();
                            }
                            if (genre != "NULL")
                            {
                                genre = GetGenreId(genre).ToString();
                            }

                            pLocation.Value = Tags[i].location_save;
                            pTitle.Value = title;
                            pArtist.Value = artist;
                            pAlbum.Value = album;
                            pGenre.Value = genre;
                            pYear.Value = year;
                            pTrack.Value = track;
                            pLength.Value = length;
                            pTime.Value = unixTime.ToString();
                            command.ExecuteNonQuery();
                        }
                    }
                }
                myTrans.Commit();
            }
        }

        public void InsertPlaylistItem(int playlist_id, int song_id) {
            // Both values are ints, so concatenating them cannot add quotes or extra SQL.
            Command.CommandText = "INSERT INTO playlist_item (playlist_id,song_id) VALUES (" + playlist_id + "," + song_id + ")";
            Command.ExecuteNonQuery();
        }
        /// <summary>
        /// Replaces every parameter on Command with unnamed ones in argument order, matching the
        /// placeholders left to right.
        /// </summary>
        private void SetParameters(params object[] values) {
            Command.Parameters.Clear();
            foreach (object value in values) {
                SQLiteParameter parameter = new SQLiteParameter();
                parameter.Value = value;
                Command.Parameters.Add(parameter);
            }
        }
        /// <summary>
        /// The result column is named by its expression text, so the reader is indexed with
        /// "Max(field)". On an empty table MAX gives DBNull, whose text is empty, and int.Parse
        /// throws.
        /// </summary>
        private int GetHighest(string table, string field) {
            Command.CommandText = "select Max(" + field + ") from " + table;
            SQLiteDataReader DR = Command.ExecuteReader();
            DR.Read();
            int val = int.Parse(DR["Max(" + field + ")"].ToString());
            DR.Dispose();
            return val;
        }
        private bool RecordExists(string table, string field, string value) {
            // count(*) always yields exactly one row, so Read succeeds even when nothing matches.
            Command.CommandText = "select count(*)," + field + " from " + table + " where " + field + " = ?";
            SetParameters(value);
            SQLiteDataReader DR = Command.ExecuteReader();
            DR.Read();
            bool val = (Int32.Parse(DR["count(*)"].ToString()) > 0) ? true : false;
            DR.Dispose();
            return val;

        }
        /// <summary>
        /// Get-or-create: selects the id, and if there is no row (val left empty) inserts the name
        /// and selects again. Repeated calls with the same name return the same id.
        /// </summary>
        public int GetArtistId(string _Artist) {
            Command.CommandText = "SELECT artist_id FROM ARTIST WHERE artist = ?";
            SetParameters(_Artist);
            SQLiteDataReader DR = Command.ExecuteReader();
            string val = DR.Read() ? DR["artist_id"].ToString() : "";
            DR.Dispose();

            if (val == "")
            {
                Command.CommandText = "INSERT INTO ARTIST (artist) VALUES (?)";
                SetParameters(_Artist);
                Command.ExecuteNonQuery();
                Command.CommandText = "SELECT artist_id FROM ARTIST WHERE artist = ?";
                SetParameters(_Artist);
                DR = Command.ExecuteReader();
                DR.Read();
                val = DR["artist_id"].ToString();
                DR.Dispose();
            }

            return int.Parse(val);
        }
        /// <summary>
        /// Same get-or-create pattern as GetArtistId, matching on the title and the artist id
        /// together.
        /// </summary>
        public int GetAlbumId(string _Album, int _Artist_ID) {
            Command.CommandText = "SELECT album_id FROM ALBUM WHERE album = ? AND artist = ?";
            SetParameters(_Album, _Artist_ID);
            SQLiteDataReader DR = Command.ExecuteReader();
            string val = DR.Read() ? DR["album_id"].ToString() : "";
            DR.Dispose();

            if (val == "")
            {
                Command.CommandText = "INSERT INTO ALBUM (album,artist) VALUES (?,?)";
                SetParameters(_Album, _Artist_ID);
                Command.ExecuteNonQuery();
                Command.CommandText = "SELECT album_id FROM ALBUM WHERE album = ? AND artist = ?";
                SetParameters(_Album, _Artist_ID);
                DR = Command.ExecuteReader();
                DR.Read();
                val = DR["album_id"].ToString();
                DR.Dispose();
            }

            return int.Parse(val);
        }
        /// <summary>
        /// Same get-or-create pattern as GetArtistId, keyed on the genre text.
        /// </summary>
        public int GetGenreId(string _Genre) {
            Command.CommandText = "SELECT genre_id FROM GENRE WHERE genre = ?";
            SetParameters(_Genre);
            SQLiteDataReader DR = Command.ExecuteReader();
            string val = DR.Read() ? DR["genre_id"].ToString() : "";
            DR.Dispose();

            if (val == "")
            {
                Command.CommandText = "INSERT INTO GENRE (genre) VALUES (?)";
                SetParameters(_Genre);
                Command.ExecuteNonQuery();
                Command.CommandText = "SELECT genre_id FROM GENRE WHERE genre = ?";
                SetParameters(_Genre);
                DR = Command.ExecuteReader();
                DR.Read();
                val = DR["genre_id"].ToString();
                DR.Dispose();
            }

            return int.Parse(val);
        }
        /// <summary>
        /// Expects the id to exist. With no row Read returns false and reading the column throws.
        /// </summary>
        public string GetGenre(int _GenreID)
        {
            Command.CommandText = "SELECT genre FROM GENRE WHERE genre_id = " + _GenreID;
            SQLiteDataReader DR = Command.ExecuteReader();
            DR.Read();
            string val = DR["genre"].ToString();
            DR.Dispose();

            return val;
        }

        public string GetArtist(int _ArtistID) {
            Command.CommandText = "SELECT artist FROM ARTIST WHERE artist_id = " + _ArtistID;
            SQLiteDataReader DR = Command.ExecuteReader();
            DR.Read();
            string val = DR["artist"].ToString();
            DR.Dispose();

            return val;
        }
        public string GetAlbum(int _AlbumID) {
            Command.CommandText = "SELECT album FROM ALBUM WHERE album_id = " + _AlbumID;
            SQLiteDataReader DR = Command.ExecuteReader();
            DR.Read();
            string val = DR["album"].ToString();
            DR.Dispose();

            return val;
        }

        /// <summary>
        /// Upsert keyed on location. An existing row keeps its length and writetime, because the
        /// UPDATE leaves both out. A new row gets the given length and no writetime.
        /// </summary>
        public void InsertSong(string location, string title, string artist_id, string album_id, string genre, string year, string track, string length)
        {
            if (RecordExists("SONG", "location", location)) {
                Command.CommandText = "SELECT song_id FROM SONG WHERE location = ?";
                SetParameters(location);
                SQLiteDataReader DR = Command.ExecuteReader();
                DR.Read();
                int i = int.Parse(DR["song_id"].ToString());
                DR.Dispose();
                // Applied only on the update path. The insert path stores the title as given, and
                // AddIDv3Tag has already replaced empty titles.
                title = (title != "") ? title : "(No Title)";
                Command.CommandText = "UPDATE SONG SET location = ?,title = ?,artist = ?,album = ?,genre = ?,year = ?,track = ? WHERE song_id = " + i;
                SetParameters(location, title, artist_id, album_id, genre, year, track);
			} else {
                Command.CommandText = "INSERT INTO SONG (location,title,artist,album,genre,year,track,length) VALUES (?,?,?,?,?,?,?,?)";
                SetParameters(location, title, artist_id, album_id, genre, year, track, length);
            }
            Command.ExecuteNonQuery();
        }
        public void DeleteSong(int song_id) {
            Command.CommandText = "DELETE FROM SONG WHERE song_id = " + song_id;
            Command.ExecuteNonQuery();
        }
        public void DeleteSong(string location) {
            // Apostrophes are turned into ~|~ before matching, so this only finds rows whose
            // location was stored in that encoded form. GetLocation, GetSong and GetSongName
            // decode it.
            location = location.Replace("'", "~|~");
            Command.CommandText = "DELETE FROM SONG WHERE location = ?";
            SetParameters(location);
        
            Command.ExecuteNonQuery();
        }
        /// <summary>
        /// The returned tag is read from the audio file on disk, not from the database. The APIC
        /// frame flag is set before loading so it takes effect.
        /// </summary>
        public IDv3Tag GetSong(int song_id) {
            Command.CommandText = "SELECT location FROM SONG WHERE song_id = " + song_id;
            SQLiteDataReader DR = Command.ExecuteReader();
            DR.Read();
            IDv3Tag ID3Tag = new IDv3Tag();
            ID3Tag.LoadAPICFrame = true;
            ID3Tag.loadFromFile(DR["location"].ToString().Replace("~|~", "'"));
            DR.Dispose();
            
            return ID3Tag;
        }
        public int SongCount() {
            Command.CommandText = "SELECT count(*) FROM SONG";
            SQLiteDataReader DR = Command.ExecuteReader();
            DR.Read();
            int val = int.Parse(DR["count(*)"].ToString());
            DR.Dispose();

            return val;
        }

        public string GetSongName(int song_id) {
            Command.CommandText = "SELECT title FROM SONG WHERE song_id = " + song_id;
            SQLiteDataReader DR = Command.ExecuteReader();
            DR.Read();
            string val = DR["title"].ToString().Replace("~|~", "'");
            DR.Dispose();

            return val;
        }

        /// <summary>
        /// Refreshes the stored metadata from the tag. The row's location and length stay as they
        /// are, and writetime becomes the file's current last-write time in Unix seconds.
        /// </summary>
        public void UpdateSong(int song_id, IDv3Tag Tag) {
            // Runs before any frame is read, so the values below come from the tag after this
            // call.
            Tag.MakeSafeFrames();
            //Title
            string title = (Tag.FrameExists("TIT2")) ? Tag.FindFrame("TIT2").StringValue : "(No Title)";
            title = (title != "") ? title : "(No Title)";
            //Artist
            string artist = (Tag.FrameExists("TPE1")) ? Tag.FindFrame("TPE1").StringValue : "(No Artist)";
            //Album
            string album = (Tag.FrameExists("TALB")) ? Tag.FindFrame("TALB").StringValue : "(No Album)";
            //Album Artist
            string albumArtist = (Tag.FrameExists("TPE2")) ? Tag.FindFrame("TPE2").StringValue : artist;
            //Genre
            string genre = (Tag.FrameExists("TCON")) ? Tag.FindFrame("TCON").StringValue : "(No Genre)";
            //Year
            string year = (Tag.FrameExists("TYER")) ? Tag.FindFrame("TYER").StringValue : "(No Year)";
            //Track
            string track = (Tag.FrameExists("TRCK")) ? Tag.FindFrame("TRCK").StringValue : "NULL";
            FileInfo fi = new FileInfo(Tag.location);
            TimeSpan sinceLastWrite = fi.LastWriteTime - new DateTime(1970, 1, 1).ToLocalTime();
            int unixTime = (int)sinceLastWrite.TotalSeconds;

            if (artist != "NULL")
            {
                artist = GetArtistId(artist).ToString();
            }
            if (albumArtist != "NULL")
            {
                albumArtist = GetArtistId(albumArtist).ToString();
            }
            if (album != "NULL")
            {
                album = GetAlbumId(album, int.Parse(albumArtist)).ToString();
            }
            if (genre != "NULL")
            {
                genre = GetGenreId(genre).ToString();
            }
            Command.CommandText = "UPDATE SONG SET title = ?,artist = ?,album = ?,genre = ?,year = ?,track = ?, writetime = ? WHERE song_id = " + song_id;
            SetParameters(title, artist, album, genre, year, track, unixTime.ToString());
            Command.ExecuteNonQuery();
    
        }

        /// <summary>
        /// The stored length is in milliseconds. For example 245000 becomes 245 seconds and then
        /// "4:05". An unparsable value leaves val at 0, giving "0:00".
        /// </summary>
        public string GetLength(int song_id) {
            Command.CommandText = "SELECT length FROM SONG WHERE song_id = " + song_id;
            SQLiteDataReader DR = Command.ExecuteReader();
            DR.Read();
            int val;
            int.TryParse(DR["length"].ToString(), out val); // "NULL" until the song is played
            DR.Dispose();
            val /= 1000;
            return this.SecToHHMMSS(val);
        }
        public void SetLength(int song_id, int length) {
            // Expects milliseconds, the unit GetLength divides back out.
            Command.CommandText = "UPDATE SONG SET length = " + length + " WHERE song_id = " + song_id;
            Command.ExecuteNonQuery();
        }
        /// <summary>
        /// Examples: 3725 gives hour 1, then 125 left, minute 2, second 5, so "1:02:05". 65 gives
        /// "1:05". Minutes are zero-padded only when an hour part is shown.
        /// </summary>
        public string SecToHHMMSS(float sec) {
            int hour = (int)Math.Floor(sec / 3600);
            sec -= hour * 3600;
            int minute = (int)Math.Floor(sec / 60);
            sec -= minute * 60;
            int second = (int)sec;
            string val = "";
            if (hour > 0)
            {
                val += hour.ToString() + ":";
            }
            if (minute < 10 && hour > 0)
            {
                val += "0" + minute.ToString() + ":";
            }
            else
            {
                val += minute.ToString() + ":";
            }
            if (second < 10)
            {
                val += "0" + second.ToString();
            }
            else
            {
                val += second.ToString();
            }
            return val;
        }
        /// <summary>
        /// Encodes apostrophes the same way DeleteSong does. With no matching row the column read
        /// throws.
        /// </summary>
        public int GetSongID(string location){
            location = location.Replace("'","~|~");
            Command.CommandText = "SELECT song_id FROM SONG WHERE location = ?";
            SetParameters(location);
            SQLiteDataReader DR = Command.ExecuteReader();
            DR.Read();
            int val = int.Parse(DR["song_id"].ToString());
            DR.Dispose();

            return val;
        }
        public string GetLocation(int song_id)
        {
            Command.CommandText = "SELECT location FROM SONG WHERE song_id = " + song_id;
            SQLiteDataReader DR = Command.ExecuteReader();
            DR.Read();
            string val = DR["location"].ToString().Replace("~|~", "'");
            DR.Dispose();

            return val;
        }

        /// <summary>
        /// Counts the matching rows first so the array can be sized, then loads a tag from each
        /// stored location after decoding ~|~ back to apostrophes.
        /// </summary>
        public IDv3Tag[] GetSongsByAlbum(int album_id) {
            Command.CommandText = "SELECT count(*) FROM SONG WHERE album = " + album_id;
            SQLiteDataReader DR = Command.ExecuteReader();
            DR.Read();
            int val = int.Parse(DR["count(*)"].ToString());
            DR.Dispose();

            Command.CommandText = "SELECT location FROM SONG WHERE album = " + album_id;
            DR = Command.ExecuteReader();
            IDv3Tag[] ID3Tags = new IDv3Tag[val];
            int j = 0;

            while(DR.Read()){
                ID3Tags[j] = new IDv3Tag();
                ID3Tags[j].loadFromFile(DR["location"].ToString().Replace("~|~", "'"));
                j++;
            }
            DR.Dispose();
            return ID3Tags;
        }

        

        #region dbprocess

        #region util
        /// <summary>
        /// Depth-first: a folder's own .mp3 files come first, followed by each subfolder's results
        /// in the order Directory.GetDirectories returns them.
        /// </summary>
        public static string[] ProcessDir(string sourceDir)
        {
            string[] fileEntries = Directory.GetFiles(sourceDir,"*.mp3");
            string[] subdirectoryEntries = Directory.GetDirectories(sourceDir);

            string[] final = fileEntries;

            foreach (string subdirectory in subdirectoryEntries){
                fileEntries = ProcessDir(subdirectory);
                final = MergeArrays(final,fileEntries);
            }
            return final;
        }
        /// <summary>
        /// Returns a new array holding arr1 followed by arr2. Neither input is changed.
        /// </summary>
        static string[] MergeArrays(string[] arr1, string[] arr2)
        {
            string[] mergedArray = new string[arr1.Length + arr2.Length];

            for (int i = 0; i < arr1.Length; i++)
                mergedArray[i] = arr1[i];

            for (int i = 0; i < arr2.Length; i++)
                mergedArray[arr1.Length + i] = arr2[i];

            return mergedArray;
        }


        #endregion util
        #endregion dbprocess
    }
}
