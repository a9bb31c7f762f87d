/*
 * Runs the main window of a music library browser. It shows a drill-down list of songs, albums,
 * artists, genres and years read from a SQLite database, and hands a chosen list to a separate
 * player window. Most views are built in two steps. A *_Click handler records the step in
 * FrameBrowser.Logger, sets the title bar and refills FrameBrowser.FrameContainer. A builder then
 * queries Library.Command and returns Frame_Song rows whose OnClick points at the next handler.
 * Song rows call PlayFrame_Song, which copies the current list into Player.frameContainer1 and
 * starts playback. The constructor wires everything and hides the form; a splash timer shows it
 * about five seconds later, first running a media scan if the library holds no songs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Linq;
using System.Collections.Generic;

namespace iMulator
{
    /// <summary>
    /// Library is handed to both FrameBrowser and Player, so all three hold the same manager. The
    /// builders below reuse its single Command object for every query, one reader at a time.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Menu items wired in the constructor: menuItem6 to menuItem9 drive Play, Pause, Next and
        /// Previous, and menuItem11 opens the player. menuItem12 rescans media and menuItem14 goes
        /// up one level; both are wired in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem12;
        private System.Windows.Forms.MenuItem menuItem13;
        private System.Windows.Forms.MenuItem menuItem14;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.MenuItem menuItem9;
        private System.Windows.Forms.MenuItem menuItem10;
        private System.Windows.Forms.MenuItem menuItem11;
        /// <summary>
        /// Hosts the visible list (FrameContainer), the title bar with its left and right buttons,
        /// the search bar and the navigation history (Logger).
        /// </summary>
        private iMulator.FrameBrowser FrameBrowser;
        /// <summary>
        /// Separate window that receives a copy of the current song list in PlayFrame_Song. The
        /// item count of its frameContainer1 is the test used throughout this form for whether
        /// anything is queued.
        /// </summary>
        public  iMulator.PlayForm Player;
        public  FormSplash Splash;
        /// <summary>
        /// Ticks every 100 ms into HideSplash, which tracks elapsed time in count.
        /// </summary>
        public  System.Windows.Forms.Timer SplashHider;
        /// <summary>
        /// Milliseconds elapsed since the splash appeared, advanced by 100 per SplashHider tick;
        /// HideSplash acts when it reaches exactly 5000.
        /// </summary>
        private int count;
        /// <summary>
        /// Opened on the database file under the program folder. Every builder writes its SQL into
        /// Library.Command.CommandText before executing it.
        /// </summary>
        private MusicLibraryManager Library;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Order matters here. FrameBrowser_Resize must run before any song list is built, because
        /// builders size thumbnails from Items.Height. ToBase also runs before Player exists, and
        /// its try/catch absorbs that case.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            #region Cargar Splash
            Splash = new FormSplash();
            Splash.Show();
            Splash.BringToFront();
            Splash.Refresh();

            SplashHider = new System.Windows.Forms.Timer();
            SplashHider.Interval = 100;
            SplashHider.Tick += new EventHandler(HideSplash);
            SplashHider.Enabled = true;
            #endregion

            // CodeBase is a file URI; wrapping it in Uri and taking LocalPath yields an ordinary
            // path, whose directory is the base for the database and images folders.
            string dir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);

            // Resolves to <program folder>/database/local_music.db3.
            Library            = new MusicLibraryManager(Path.Combine(dir, Path.Combine("database", "local_music.db3")));
            FrameBrowser.ImageFolder = Path.Combine(dir, "images");

            #region Configuración de las librerias
            // Every LoadImage call below combines this folder with a file name, so the icons must
            // exist under <program folder>/images.
            Library.ImageFolder = Path.Combine(dir, "images");
            FrameBrowser.Library = Library;
            // Sets the row height and font from the current form height before the first list is
            // filled.
            FrameBrowser_Resize(this, EventArgs.Empty);
            // Shows the root list and records it as the first history entry. Player is still null
            // at this point, so ToBase's catch hides the right title-bar button.
            ToBase(null, true, true);
            #endregion

            #region Configuración del Player
            // The player window is created once and reused; PlayFrame_Song only replaces its list.
            Player = new iMulator.PlayForm();
            Player.TitleBar.BackgroundImage = Path.Combine(Library.ImageFolder, "TopBar_BG_Player.jpg");
            Player.TitleBar.ButtonLeftImage = Path.Combine(Library.ImageFolder, "TitleBar_ButtonLeft_Player.jpg");
            Player.TitleBar.ButtonRightImage = Path.Combine(Library.ImageFolder, "TitleBar_ButtonRight_Player.jpg");
            // The player gets the same library instance as the browser.
            Player.Library = Library;
            #endregion

            #region Configuración de los procedimiento en los controles
            // The left title-bar button goes up one history level; the right one switches to the
            // player.
            FrameBrowser.TitleBar.ButtonLeftClick  += new EventHandler(ButtonLeftClick);
            FrameBrowser.TitleBar.ButtonRightClick += new EventHandler(ButtonRightClick);
            menuItem6.Click  += new EventHandler(menuItem6_Click);
            menuItem7.Click  += new EventHandler(menuItem7_Click);
            menuItem8.Click  += new EventHandler(menuItem8_Click);
            menuItem9.Click  += new EventHandler(menuItem9_Click);
            menuItem11.Click += new EventHandler(menuItem11_Click);
            // Gives the player a reference back to this form.
            Player.MainForm = this;
            #endregion
            
            // The form stays hidden while the splash shows; HideSplash calls Show once count
            // reaches 5000.
            this.Hide();
        }

        /// <summary>
        /// Runs on each SplashHider tick, bringing the splash to the front every time. With a 100
        /// ms interval and steps of 100, count reaches 5000 on the 50th tick, about five seconds
        /// in. Only then is the library checked, the form shown, and the splash and timer disposed.
        /// </summary>
        public void HideSplash(object sender, EventArgs e)
        {
            Splash.BringToFront();
            count += 100;
            if (count == 5000)
            {
                // An empty song table triggers a scan. The add-media dialog scans into Library,
                // then the history is cleared and the root list rebuilt.
                if(Library.SongCount() == 0)
                {
                    MessageBox.Show("It's the first time that iMulator is running, it will now scan for media");
                    FormAddMedia addMedia = new FormAddMedia();
                    addMedia.Show();
                    addMedia.Refresh();
                    addMedia.AddMedia(Library);
                    addMedia.Dispose();
                    // Clearing the history before ToBase leaves Base as the only entry, since
                    // ToBase records itself again.
                    FrameBrowser.Logger.Clear();
                    ToBase(null, true, true);
                }
                this.Show();
                // Disposing the timer here stops further ticks, so this block runs once.
                Splash.Dispose();
                SplashHider.Dispose();
            }
        }

        /*
         * Play
         */

        #region Player

        public void PlayFrame_Song(iMulator.Frame f, bool Refresh, bool AddToLogger)
        {
            // Click handler for song rows. The whole visible list becomes the play queue, not just
            // the clicked song. The queue is rebuilt from scratch each time, so its earlier
            // contents are dropped.
            Player.frameContainer1.Items.Clear();
            // Each item in FrameContainer must carry a SongID parameter; every builder that
            // attaches PlayFrame_Song to its rows adds one.
            for (int i = 0; i < FrameBrowser.FrameContainer.Items.Count; i++)
            {
                iMulator.Frame_Playlist newFrame = new Frame_Playlist();
                int j = (int)FrameBrowser.FrameContainer.Items.Get(i).Parameter.GetValue("SongID");
                newFrame.Title    = Library.GetSongName(j);
                // The title and length come from the library by id rather than from the browser
                // row's text.
                newFrame.Length   = Library.GetLength(j);
                // Index is 1-based: the third row (i = 2) shows 3.
                newFrame.Index    = i + 1;
                // Rows alternate colours: even i, which is the 1st, 3rd, 5th row on screen, gets
                // RGB 36,36,36, and odd i gets 24,24,24.
                newFrame.BackColor = (i % 2 == 0) ? Color.FromArgb(36, 36, 36) : Color.FromArgb(24, 24, 24);
                newFrame.OnClick  += new iMulator.FrameClickHandler(Player.FrameContainer_OnFrameClick);
                newFrame.OnChange += new EventHandler(Player.FrameContainer_OnFrameChange);
                // Takes the browser row's Parameter, which holds SongID and SongURL.
                newFrame.Parameter = FrameBrowser.FrameContainer.Items.Get(i).Parameter;
                Player.frameContainer1.Items.Add(newFrame);
            }
            // Position of the clicked frame in the browser list. The queue was built in the same
            // order, so this is also the clicked song's position in the queue: clicking the fourth
            // row gives 3.
            int tempIndex = FrameBrowser.FrameContainer.Items.Get(f);
            Player.frameContainer1.ScrollPosition = 0;
            Player.CurrentPlaying = tempIndex;
            Player.Play();
            Player.Show();
            Player.BringToFront();

            // Clears the clicked row's highlight and repaints only that row.
            f.State = FrameState.Normal;
            f.BackColor = Color.White;
            FrameBrowser.FrameContainer.Items.ForceRedraw(tempIndex);
            // Shows the title-bar button that opens the player only while the queue has items.
            try
            {
                if (Player.frameContainer1.Items.Count > 0)
                {
                    FrameBrowser.TitleBar.ButtonRightVisible = true;
                }
                else
                {
                    FrameBrowser.TitleBar.ButtonRightVisible = false;
                }
            }
            catch
            {
                FrameBrowser.TitleBar.ButtonRightVisible = false;
            }
            // Repaints the title bar so the button change shows.
            FrameBrowser.TitleBar.Repaint();
        }

        /*
         * Menú del Player: no hace nada hasta que haya algo en la cola
         */

        void menuItem6_Click(object sender, EventArgs e)
        {
            // Menu playback actions are ignored while the queue is empty.
            if (Player.frameContainer1.Items.Count > 0)
                Player.Play();
        }

        void menuItem7_Click(object sender, EventArgs e)
        {
            if (Player.frameContainer1.Items.Count > 0)
                Player.Pause();
        }

        void menuItem8_Click(object sender, EventArgs e)
        {
            if (Player.frameContainer1.Items.Count > 0)
                Player.AlphaButton_Next_Click(sender, e);
        }

        void menuItem9_Click(object sender, EventArgs e)
        {
            if (Player.frameContainer1.Items.Count > 0)
                Player.AlphaButton_Prev_Click(sender, e);
        }

        void menuItem11_Click(object sender, EventArgs e)
        {
            // Open Player goes through ButtonRightClick, which shows the player and hides this
            // form.
            if (Player.frameContainer1.Items.Count > 0)
                ButtonRightClick(sender, e);
        }

        #endregion

        #region shit

        /// <summary>
        /// Collects .mp3 paths under sourceDir depth-first. The folder's own files come first, then
        /// each subfolder's full result in the order GetDirectories returns. A folder holding a.mp3
        /// and a subfolder S with b.mp3 yields [a.mp3, S/b.mp3]. Exceptions from the Directory
        /// calls propagate to the caller.
        /// </summary>
        public static string[] ProcessDir(string sourceDir)
        {
            string[] fileEntries = Directory.GetFiles(sourceDir, "*.mp3");
            string[] subdirectoryEntries = Directory.GetDirectories(sourceDir);

            // Recurse into subdirectories of this directory.
            string[] parse = fileEntries;
            foreach (string subdirectory in subdirectoryEntries)
            {
                fileEntries = ProcessDir(subdirectory);
                parse = MergeArrays(parse, fileEntries);
            }

            return parse;
        }

        /// <summary>
        /// Returns a new array with arr1 followed by arr2. Lengths 2 and 3 give length 5, with
        /// arr2[0] at index 2. Neither input is changed.
        /// </summary>
        private static string[] MergeArrays(string[] arr1, string[] arr2)
        {
            string[] final = new string[arr1.Length + arr2.Length];

            for (int i = 0; i < arr1.Length; i++)
            {
                final[i] = arr1[i];
            }

            for (int i = 0; i < arr2.Length; i++)
            {
                final[arr1.Length + i] = arr2[i];
            }

            return final;
        }

        #endregion

        /*
         * FrameNavigation
         */

        #region FrameNagivation Click Events

        void menuItem14_Click(object sender, EventArgs e)
        {
            // Same action as the title bar's left button.
            UpOneLevel();
        }


        /// <summary>
        /// Rescans media through the add-media dialog, then clears the history and rebuilds the
        /// root, so browsing restarts from the root after the scan.
        /// </summary>
        void menuItem12_Click(object sender, EventArgs e)
        {
            // Show and Refresh paint the dialog before AddMedia is called; the dialog is disposed
            // right after AddMedia returns.
            FormAddMedia addMedia = new FormAddMedia();
            addMedia.Show();
            addMedia.Refresh();
            addMedia.AddMedia(Library);
            addMedia.Dispose();
            FrameBrowser.Logger.Clear();
            ToBase(null, true, true);
        }

        void ButtonLeftClick(object sender, EventArgs e)
        {
            UpOneLevel();
        }

        /// <summary>
        /// Switches windows: the player appears and the browser hides.
        /// </summary>
        void ButtonRightClick(object sender, EventArgs e)
        {
            Player.Show();
            this.Hide();
        }

        #endregion

        #region Primary Nodes

        /// <summary>
        /// Root view. Every navigation handler here has this (frame, refresh, record) signature, so
        /// the handler itself can be stored in the Logger. With AddToLogger true, the current
        /// scroll offset is saved before the entry is added. With Refresh false, the items are
        /// filled without repainting the container.
        /// </summary>
        public void ToBase(Frame f, bool Refresh, bool AddToLogger)
        {
            if (AddToLogger)
            {
                // SetLatestScroll runs before Add and before Items.Clear below, so it reads the
                // scroll of the list still on screen.
                FrameBrowser.Logger.SetLatestScroll(FrameBrowser.FrameContainer.ScrollPosition);
                FrameBrowser.Logger.Add(new iMulator.FrameClickHandler(ToBase), f, "Base");
            }

            // Player is null when the constructor calls this, so the access throws and the catch
            // hides the button. Later calls test the queue size normally.
            try
            {
                if (Player.frameContainer1.Items.Count > 0)
                {
                    FrameBrowser.TitleBar.ButtonRightVisible = true;
                }
                else
                {
                    FrameBrowser.TitleBar.ButtonRightVisible = false;
                }
            }
            catch
            {
                FrameBrowser.TitleBar.ButtonRightVisible = false;
            }

            // The root has no parent, so the back button is hidden.
            FrameBrowser.TitleBar.ButtonLeftVisible = false;
            FrameBrowser.TitleBar.Text = "Media Power - Music";

            FrameBrowser.FrameContainer.Items.Clear();
            FrameBrowser.FrameContainer.Items.Add(Base());
            // The root's five entries keep their fixed order with Alphabetic off, and the search
            // bar follows the Alphabetic flag.
            FrameBrowser.FrameContainer.Alphabetic = false;
            FrameBrowser.ShowSearchBar = FrameBrowser.FrameContainer.Alphabetic;

            if (Refresh)
                FrameBrowser.FrameContainer.Refresh();
        }

        /// <summary>
        /// Stops FrameContainer's scroll effect before the Logger changes the container's contents.
        /// </summary>
        public void UpOneLevel()
        {
            FrameBrowser.FrameContainer.Scroll_Effect.Enabled = false;
            FrameBrowser.Logger.UpOneLevel(FrameBrowser.FrameContainer);
        }

        /// <summary>
        /// EventHandler-shaped overload, so the same action can be wired to events.
        /// </summary>
        public void UpOneLevel(object sender, EventArgs e)
        {
            UpOneLevel();
        }

        /// <summary>
        /// Raised by a row when its state changes. It looks up the row's index, marks that row for
        /// redraw and refreshes the container. The sender must be a Frame in the current list.
        /// </summary>
        public void FrameStateChange(object sender, EventArgs e)
        {
            Frame_Song fs = (sender as Frame_Song);
            int ItemIndex = FrameBrowser.FrameContainer.Items.Get((iMulator.Frame)sender);
            FrameBrowser.FrameContainer.Items.ForceRedraw(ItemIndex);
            FrameBrowser.FrameContainer.Refresh();
        }

        #endregion

        #region Nodes Base

        /// <summary>
        /// Builds the five root entries, each with its own icon and a click handler that opens the
        /// matching full list. The Frame_Song array is returned as Frame[] through array
        /// covariance.
        /// </summary>
        iMulator.Frame[] Base()
        {
            Frame_Song[] frames = new iMulator.Frame_Song[5];

            frames[0] = new Frame_Song();
            frames[0].Title = "All Songs";
            frames[0].Subtitle = "Browse all songs...";
            frames[0].AlbumArt = LoadImage(Path.Combine(Library.ImageFolder, "All_Songs.jpg"));
            frames[0].OnChange += new EventHandler(FrameStateChange);
            frames[0].OnClick += new iMulator.FrameClickHandler(All_Songs_Click);

            frames[1] = new Frame_Song();
            frames[1].Title = "Albums";
            frames[1].Subtitle = "Browse all albums...";
            frames[1].AlbumArt = LoadImage(Path.Combine(Library.ImageFolder, "Album.jpg"));
            frames[1].OnChange += new EventHandler(FrameStateChange);
            frames[1].OnClick += new iMulator.FrameClickHandler(All_Albums_Click);

            frames[2] = new Frame_Song();
            frames[2].Title = "Artists";
            frames[2].Subtitle = "Browse all artists...";
            frames[2].AlbumArt = LoadImage(Path.Combine(Library.ImageFolder, "Artist.jpg"));
            frames[2].OnChange += new EventHandler(FrameStateChange);
            frames[2].OnClick += new iMulator.FrameClickHandler(All_Artists_Click);

            frames[3] = new Frame_Song();
            frames[3].Title = "Genre";
            frames[3].Subtitle = "Browse all genre...";
            frames[3].AlbumArt = LoadImage(Path.Combine(Library.ImageFolder, "Genre.jpg"));
            frames[3].OnChange += new EventHandler(FrameStateChange);
            frames[3].OnClick += new iMulator.FrameClickHandler(All_Genres_Click);

            frames[4] = new Frame_Song();
            frames[4].Title = "Year";
            frames[4].Subtitle = "Browse all years";
            frames[4].AlbumArt = LoadImage(Path.Combine(Library.ImageFolder, "Year.jpg"));
            frames[4].OnChange += new EventHandler(FrameStateChange);
            frames[4].OnClick += new iMulator.FrameClickHandler(All_Years_Click);

            return frames;
        }

        #region All Songs
        /// <summary>
        /// Opens the full song list. f is the clicked root row; its Title becomes the title-bar
        /// text and the history name. The wait cursor covers the query and the building of the
        /// rows.
        /// </summary>
        void All_Songs_Click(iMulator.Frame f, bool Refresh, bool AddToLogger)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            Frame_Song fs = f as Frame_Song;
            if (AddToLogger)
            {
                FrameBrowser.Logger.SetLatestScroll(FrameBrowser.FrameContainer.ScrollPosition);
                FrameBrowser.Logger.Add(new iMulator.FrameClickHandler(All_Songs_Click), fs, fs.Title);
            }
            if (Player.frameContainer1.Items.Count > 0)
            {
                FrameBrowser.TitleBar.ButtonRightVisible = true;
            }
            else
            {
                FrameBrowser.TitleBar.ButtonRightVisible = false;
            }
            FrameBrowser.TitleBar.ButtonLeftVisible = true;
            // The back button shows the name of the history entry above this one, cut to fit 15%
            // of the title-bar width; the title gets 55%. At a width of 480, these limits are 72
            // and 264 pixels.
            FrameBrowser.TitleBar.ButtonLeftText = FitString(FrameBrowser.Logger.GetUpperName(), FrameBrowser.TitleBar.ButtonFont, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.15f)));
            FrameBrowser.TitleBar.Text = FitString(fs.Title, FrameBrowser.TitleBar.Font, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.55f)));
            FrameBrowser.FrameContainer.Items.Clear();
            // Rows arrive sorted by the SQL. Alphabetic true marks the list as sorted and shows
            // the search bar.
            FrameBrowser.FrameContainer.Items.Add(All_Songs());
            FrameBrowser.FrameContainer.Alphabetic = true;
            FrameBrowser.ShowSearchBar = FrameBrowser.FrameContainer.Alphabetic;
            if (Refresh)
                FrameBrowser.FrameContainer.Refresh();
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }
        #endregion

        #region All Albums

        /// <summary>
        /// Same steps as All_Songs_Click for the album list, and it also scrolls the new list back
        /// to the top.
        /// </summary>
        void All_Albums_Click(iMulator.Frame f, bool Refresh, bool AddToLogger)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            Frame_Song fs = f as Frame_Song;
            if (AddToLogger)
            {
                FrameBrowser.Logger.SetLatestScroll(FrameBrowser.FrameContainer.ScrollPosition);
                FrameBrowser.Logger.Add(new iMulator.FrameClickHandler(All_Albums_Click), fs, fs.Title);
            }
            if (Player.frameContainer1.Items.Count > 0)
            {
                FrameBrowser.TitleBar.ButtonRightVisible = true;
            }
            else
            {
                FrameBrowser.TitleBar.ButtonRightVisible = false;
            }
            FrameBrowser.TitleBar.ButtonLeftVisible = true;
            FrameBrowser.TitleBar.ButtonLeftText = FitString(FrameBrowser.Logger.GetUpperName(), FrameBrowser.TitleBar.ButtonFont, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.15f)));
            FrameBrowser.TitleBar.Text = FitString(fs.Title, FrameBrowser.TitleBar.Font, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.55f)));
            FrameBrowser.FrameContainer.Items.Clear();
            FrameBrowser.FrameContainer.Items.Add(All_Albums());
            FrameBrowser.FrameContainer.Alphabetic = true;
            FrameBrowser.ShowSearchBar = FrameBrowser.FrameContainer.Alphabetic;
            FrameBrowser.FrameContainer.ScrollPosition = 0;
            if (Refresh)
                FrameBrowser.FrameContainer.Refresh();
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Opens one album's tracks. The clicked row must carry AlbumID, which All_Albums sets.
        /// Tracks are in numeric track order, so Alphabetic is off and the search bar hidden.
        /// </summary>
        void Album_Click(iMulator.Frame f, bool Refresh, bool AddToLogger)
        {
            Frame_Song fs = f as Frame_Song;
            if (AddToLogger)
            {
                FrameBrowser.Logger.SetLatestScroll(FrameBrowser.FrameContainer.ScrollPosition);
                FrameBrowser.Logger.Add(new iMulator.FrameClickHandler(Album_Click), fs, fs.Title);
            }
            if (Player.frameContainer1.Items.Count > 0)
            {
                FrameBrowser.TitleBar.ButtonRightVisible = true;
            }
            else
            {
                FrameBrowser.TitleBar.ButtonRightVisible = false;
            }
            FrameBrowser.TitleBar.ButtonLeftVisible = true;
            FrameBrowser.TitleBar.ButtonLeftText = FitString(FrameBrowser.Logger.GetUpperName(), FrameBrowser.TitleBar.ButtonFont, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.15f)));
            FrameBrowser.TitleBar.Text = FitString(fs.Title, FrameBrowser.TitleBar.Font, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.55f)));
            FrameBrowser.FrameContainer.Items.Clear();
            FrameBrowser.FrameContainer.Items.Add(Album((int)fs.Parameter.GetValue("AlbumID")));
            FrameBrowser.FrameContainer.Alphabetic = false;
            FrameBrowser.ShowSearchBar = FrameBrowser.FrameContainer.Alphabetic;
            FrameBrowser.FrameContainer.ScrollPosition = 0;
            if (Refresh)
                FrameBrowser.FrameContainer.Refresh();
        }
        #endregion

        #region All Genres

        /// <summary>
        /// Opens the list of genres, each row showing its song count.
        /// </summary>
        void All_Genres_Click(iMulator.Frame f, bool Refresh, bool AddToLogger)
        {
            Frame_Song fs = f as Frame_Song;
            if (AddToLogger)
            {
                FrameBrowser.Logger.SetLatestScroll(FrameBrowser.FrameContainer.ScrollPosition);
                FrameBrowser.Logger.Add(new iMulator.FrameClickHandler(All_Genres_Click), fs, fs.Title);
            }
            if (Player.frameContainer1.Items.Count > 0)
            {
                FrameBrowser.TitleBar.ButtonRightVisible = true;
            }
            else
            {
                FrameBrowser.TitleBar.ButtonRightVisible = false;
            }
            FrameBrowser.TitleBar.ButtonLeftVisible = true;
            FrameBrowser.TitleBar.ButtonLeftText = FitString(FrameBrowser.Logger.GetUpperName(), FrameBrowser.TitleBar.ButtonFont, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.15f)));
            FrameBrowser.TitleBar.Text = FitString(fs.Title, FrameBrowser.TitleBar.Font, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.55f)));
            FrameBrowser.FrameContainer.Items.Clear();
            FrameBrowser.FrameContainer.Items.Add(All_Genres());
            FrameBrowser.FrameContainer.Alphabetic = true;
            FrameBrowser.ShowSearchBar = FrameBrowser.FrameContainer.Alphabetic;
            FrameBrowser.FrameContainer.ScrollPosition = 0;
            if (Refresh)
                FrameBrowser.FrameContainer.Refresh();
        }

        /// <summary>
        /// Opens the songs of one genre, using the GenreID set by All_Genres. Unlike most views, it
        /// leaves the right title-bar button as the previous view set it.
        /// </summary>
        void Genre_Click(iMulator.Frame f, bool Refresh, bool AddToLogger)
        {
            Frame_Song fs = f as Frame_Song;
            if (AddToLogger)
            {
                FrameBrowser.Logger.SetLatestScroll(FrameBrowser.FrameContainer.ScrollPosition);
                FrameBrowser.Logger.Add(new iMulator.FrameClickHandler(Genre_Click), fs, fs.Title);
            }
            FrameBrowser.TitleBar.ButtonLeftVisible = true;
            FrameBrowser.TitleBar.ButtonLeftText = FitString(FrameBrowser.Logger.GetUpperName(), FrameBrowser.TitleBar.ButtonFont, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.15f)));
            FrameBrowser.TitleBar.Text = FitString(fs.Title, FrameBrowser.TitleBar.Font, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.55f)));
            FrameBrowser.FrameContainer.Items.Clear();
            FrameBrowser.FrameContainer.Items.Add(Genre((int)fs.Parameter.GetValue("GenreID")));
            FrameBrowser.FrameContainer.Alphabetic = true;
            FrameBrowser.ShowSearchBar = FrameBrowser.FrameContainer.Alphabetic;
            FrameBrowser.FrameContainer.ScrollPosition = 0;
            if (Refresh)
                FrameBrowser.FrameContainer.Refresh();
        }
        #endregion

        #region All Artists
        /// <summary>
        /// Opens the artist list. f is used as a plain Frame, so only its Title is read. The right
        /// title-bar button keeps its previous state.
        /// </summary>
        void All_Artists_Click(iMulator.Frame f, bool Refresh, bool AddToLogger)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            if (AddToLogger)
            {
                FrameBrowser.Logger.SetLatestScroll(FrameBrowser.FrameContainer.ScrollPosition);
                FrameBrowser.Logger.Add(new iMulator.FrameClickHandler(All_Artists_Click), f, f.Title);
            }
            FrameBrowser.TitleBar.ButtonLeftVisible = true;
            FrameBrowser.TitleBar.ButtonLeftText = FitString(FrameBrowser.Logger.GetUpperName(), FrameBrowser.TitleBar.ButtonFont, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.15f)));
            FrameBrowser.TitleBar.Text = FitString(f.Title, FrameBrowser.TitleBar.Font, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.55f)));
            FrameBrowser.FrameContainer.Items.Clear();
            FrameBrowser.FrameContainer.Items.Add(All_Artists());
            FrameBrowser.FrameContainer.Alphabetic = true;
            FrameBrowser.ShowSearchBar = FrameBrowser.FrameContainer.Alphabetic;
            FrameBrowser.FrameContainer.ScrollPosition = 0;
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            if (Refresh)
                FrameBrowser.FrameContainer.Refresh();
        }

        /// <summary>
        /// Shows one artist's songs on one album. f must carry both AlbumID and ArtistID, which
        /// Albums_Featuring sets on each row it builds.
        /// </summary>
        void Album_Featuring_Click(iMulator.Frame f, bool Refresh, bool AddToLogger)
        {
            if (AddToLogger)
            {
                FrameBrowser.Logger.SetLatestScroll(FrameBrowser.FrameContainer.ScrollPosition);
                FrameBrowser.Logger.Add(new iMulator.FrameClickHandler(Album_Featuring_Click), f, f.Title);
            }
            if (Player.frameContainer1.Items.Count > 0)
            {
                FrameBrowser.TitleBar.ButtonRightVisible = true;
            }
            else
            {
                FrameBrowser.TitleBar.ButtonRightVisible = false;
            }
            FrameBrowser.TitleBar.ButtonLeftVisible = true;
            FrameBrowser.TitleBar.ButtonLeftText = FitString(FrameBrowser.Logger.GetUpperName(), FrameBrowser.TitleBar.ButtonFont, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.15f)));
            FrameBrowser.TitleBar.Text = FitString(f.Title, FrameBrowser.TitleBar.Font, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.55f)));
            FrameBrowser.FrameContainer.Items.Clear();
            FrameBrowser.FrameContainer.Items.Add(Album_Featuring((int)f.Parameter.GetValue("AlbumID"), (int)f.Parameter.GetValue("ArtistID")));
            FrameBrowser.FrameContainer.Alphabetic = false;
            FrameBrowser.ShowSearchBar = FrameBrowser.FrameContainer.Alphabetic;
            FrameBrowser.FrameContainer.ScrollPosition = 0;
            if (Refresh)
                FrameBrowser.FrameContainer.Refresh();
        }

        /// <summary>
        /// Shows the albums on which the clicked artist has songs, using the ArtistID set by
        /// All_Artists.
        /// </summary>
        void Albums_Featuring_Click(iMulator.Frame f, bool Refresh, bool AddToLogger)
        {
            Frame_Song fs = f as Frame_Song;
            if (AddToLogger)
            {
                FrameBrowser.Logger.SetLatestScroll(FrameBrowser.FrameContainer.ScrollPosition);
                FrameBrowser.Logger.Add(new iMulator.FrameClickHandler(Albums_Featuring_Click), fs, fs.Title);
            }
            if (Player.frameContainer1.Items.Count > 0)
            {
                FrameBrowser.TitleBar.ButtonRightVisible = true;
            }
            else
            {
                FrameBrowser.TitleBar.ButtonRightVisible = false;
            }
            FrameBrowser.TitleBar.ButtonLeftVisible = true;
            FrameBrowser.TitleBar.ButtonLeftText = FitString(FrameBrowser.Logger.GetUpperName(), FrameBrowser.TitleBar.ButtonFont, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.15f)));
            FrameBrowser.TitleBar.Text = FitString(fs.Title, FrameBrowser.TitleBar.Font, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.55f)));
            FrameBrowser.FrameContainer.Items.Clear();
            FrameBrowser.FrameContainer.Items.Add(Albums_Featuring((int)fs.Parameter.GetValue("ArtistID")));
            FrameBrowser.FrameContainer.Alphabetic = true;
            FrameBrowser.ShowSearchBar = FrameBrowser.FrameContainer.Alphabetic;
            FrameBrowser.FrameContainer.ScrollPosition = 0;
            if (Refresh)
                FrameBrowser.FrameContainer.Refresh();
        }
        #endregion

        #region All Years

        /// <summary>
        /// Opens the list of years that have songs.
        /// </summary>
        void All_Years_Click(iMulator.Frame f, bool Refresh, bool AddToLogger)
        {
            Frame_Song fs = f as Frame_Song;
            if (AddToLogger)
            {
                FrameBrowser.Logger.SetLatestScroll(FrameBrowser.FrameContainer.ScrollPosition);
                FrameBrowser.Logger.Add(new iMulator.FrameClickHandler(All_Years_Click), fs, fs.Title);
            }
            if (Player.frameContainer1.Items.Count > 0)
            {
                FrameBrowser.TitleBar.ButtonRightVisible = true;
            }
            else
            {
                FrameBrowser.TitleBar.ButtonRightVisible = false;
            }
            FrameBrowser.TitleBar.ButtonLeftVisible = true;
            FrameBrowser.TitleBar.ButtonLeftText = FitString(FrameBrowser.Logger.GetUpperName(), FrameBrowser.TitleBar.ButtonFont, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.15f)));
            FrameBrowser.TitleBar.Text = FitString(fs.Title, FrameBrowser.TitleBar.Font, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.55f)));
            FrameBrowser.FrameContainer.Items.Clear();
            FrameBrowser.FrameContainer.Items.Add(All_Years());
            FrameBrowser.FrameContainer.Alphabetic = true;
            FrameBrowser.ShowSearchBar = FrameBrowser.FrameContainer.Alphabetic;
            FrameBrowser.FrameContainer.ScrollPosition = 0;
            if (Refresh)
                FrameBrowser.FrameContainer.Refresh();
        }

        /// <summary>
        /// Opens the songs of one year; the Year parameter is the int parsed in All_Years.
        /// </summary>
        void Year_Click(iMulator.Frame f, bool Refresh, bool AddToLogger)
        {
            Frame_Song fs = f as Frame_Song;
            if (AddToLogger)
            {
                FrameBrowser.Logger.SetLatestScroll(FrameBrowser.FrameContainer.ScrollPosition);
                FrameBrowser.Logger.Add(new iMulator.FrameClickHandler(Year_Click), fs, fs.Title);
            }
            if (Player.frameContainer1.Items.Count > 0)
            {
                FrameBrowser.TitleBar.ButtonRightVisible = true;
            }
            else
            {
                FrameBrowser.TitleBar.ButtonRightVisible = false;
            }
            FrameBrowser.TitleBar.ButtonLeftVisible = true;
            FrameBrowser.TitleBar.ButtonLeftText = FitString(FrameBrowser.Logger.GetUpperName(), FrameBrowser.TitleBar.ButtonFont, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.15f)));
            FrameBrowser.TitleBar.Text = FitString(fs.Title, FrameBrowser.TitleBar.Font, (int)Math.Round((FrameBrowser.TitleBar.Width * 0.55f)));
            FrameBrowser.FrameContainer.Items.Clear();
            FrameBrowser.FrameContainer.Items.Add(Year((int)fs.Parameter.GetValue("Year")));
            FrameBrowser.FrameContainer.Alphabetic = true;
            FrameBrowser.ShowSearchBar = FrameBrowser.FrameContainer.Alphabetic;
            FrameBrowser.FrameContainer.ScrollPosition = 0;
            if (Refresh)
                FrameBrowser.FrameContainer.Refresh();
        }
        #endregion

        #endregion

        #region Node Creation

        #region All Songs
        /// <summary>
        /// Lists every song with its artist, sorted by lower-cased title so that case does not
        /// split the order. A song whose artist id has no ARTIST row drops out of the inner join.
        /// </summary>
        iMulator.Frame[] All_Songs()
        {
            Library.Command.CommandText = "SELECT SONG.song_id, SONG.title,SONG.location, ARTIST.artist FROM SONG INNER JOIN ARTIST ON SONG.artist=ARTIST.artist_id ORDER BY lower(SONG.title)";
            SQLiteDataReader reader  = Library.Command.ExecuteReader();
            List<iMulator.Frame_Song> frames = new List<Frame_Song>();

            // One thumbnail is built once and shared by every row. It is a square Items.Height - 6
            // pixels on each side: 60 x 60 for a row height of 66.
            Bitmap baseImage = new Bitmap(FrameBrowser.FrameContainer.Items.Height - 6, FrameBrowser.FrameContainer.Items.Height - 6);
            Graphics bg      = Graphics.FromImage(baseImage);

            Bitmap img       = LoadImage(Path.Combine(Library.ImageFolder, "All_Songs.jpg"));
            // The source rectangle is the icon's left square, img.Height on each side, scaled into
            // the thumbnail; a 200 x 100 icon contributes its left 100 x 100.
            bg.DrawImage(img, new Rectangle(0, 0, baseImage.Width, baseImage.Height), new Rectangle(0, 0, img.Height, img.Height), GraphicsUnit.Pixel);
            bg.Dispose();
            img.Dispose();

            while (reader.Read())
            {
                iMulator.Frame_Song fs = new Frame_Song();
				// Each ~|~ in the stored text is shown as an apostrophe.
				fs.Title = reader["title"].ToString().Replace("~|~", "\'");
				fs.Subtitle = reader["artist"].ToString().Replace("~|~", "\'");
                // SongID is what PlayFrame_Song reads back to build the queue.
                fs.Parameter.Add("SongID", int.Parse(reader["song_id"].ToString()));
                fs.Parameter.Add("SongURL", reader["location"].ToString().Replace("~|~", "\'"));
                fs.AlbumArt = baseImage;
                fs.OnClick += new iMulator.FrameClickHandler(PlayFrame_Song);
                fs.OnChange += new EventHandler(FrameStateChange);
                frames.Add(fs);
            }
            // Disposed before returning, so no reader is left open on the shared command.
            reader.Dispose();
            return frames.ToArray();
        }
        #endregion
        #region All Albums
        /// <summary>
        /// Lists albums with their artist, sorted case-insensitively by name. year_max is the
        /// highest SONG.year among the album's songs.
        /// </summary>
        iMulator.Frame[] All_Albums()
        {
            Library.Command.CommandText = "SELECT ALBUM.album_id, ALBUM.album, ARTIST.artist,(SELECT MAX(SONG.year) FROM SONG WHERE SONG.album = ALBUM.album_id) AS year_max FROM ALBUM INNER JOIN ARTIST ON ALBUM.artist=ARTIST.artist_id ORDER BY upper(ALBUM.album)";
            SQLiteDataReader reader = Library.Command.ExecuteReader();
            List<iMulator.Frame_Song> frames  = new List<Frame_Song>();

            //Se cargan diferentes tipos de cosas de los fotos
            Bitmap baseImage        = new Bitmap(FrameBrowser.FrameContainer.Items.Height - 6, FrameBrowser.FrameContainer.Items.Height - 6);
            Bitmap img              = LoadImage(Path.Combine(Library.ImageFolder, "Album.jpg"));
            Graphics bg             = Graphics.FromImage(baseImage);
            bg.DrawImage(img, new Rectangle(0, 0, baseImage.Width, baseImage.Height), new Rectangle(0, 0, img.Height, img.Height), GraphicsUnit.Pixel);
            bg.Dispose();
            img.Dispose();

            while (reader.Read())
            {
                iMulator.Frame_Song fs = new Frame_Song();
                fs.Title = reader["album"].ToString().Replace("~|~","\'");
                // Appends the year unless it reads (No Year): an album whose newest song is from
                // 1999 shows as "Name (1999)".
                if (reader["year_max"].ToString() != "(No Year)")
                {
                    fs.Title += " (" + reader["year_max"].ToString() + ")";
                }
				fs.Subtitle = reader["artist"].ToString().Replace("~|~", "\'");
                // AlbumID is read back by Album_Click.
                fs.Parameter.Add("AlbumID", int.Parse(reader["album_id"].ToString()));
                fs.AlbumArt = baseImage;
                fs.OnClick += new iMulator.FrameClickHandler(Album_Click);
                fs.OnChange += new EventHandler(FrameStateChange);
                frames.Add(fs);
            }
            reader.Dispose();
            return frames.ToArray();
        }
        #endregion
        #region All Artists
        /// <summary>
        /// One row per artist that has songs, with the song count. The query starts from SONG, so
        /// artists with no songs do not appear.
        /// </summary>
        iMulator.Frame[] All_Artists()
        {
            Library.Command.CommandText = "SELECT SONG.artist as artist_id,ARTIST.artist as artist,COUNT(*) as songs FROM SONG INNER JOIN ARTIST on SONG.artist = ARTIST.artist_id GROUP BY SONG.artist ORDER BY ARTIST.artist";
            SQLiteDataReader reader   = Library.Command.ExecuteReader();
            List<iMulator.Frame_Song> frames   = new List<Frame_Song>();

            //Se cargan diferentes tipos de cosas de los titulos
            Bitmap baseImage          = new Bitmap(FrameBrowser.FrameContainer.Items.Height - 6, FrameBrowser.FrameContainer.Items.Height - 6);
            Graphics bg               = Graphics.FromImage(baseImage);

            Bitmap img                = LoadImage(Path.Combine(Library.ImageFolder, "Artist.jpg"));
            bg.DrawImage(img, new Rectangle(0, 0, baseImage.Width, baseImage.Height), new Rectangle(0, 0, img.Height, img.Height), GraphicsUnit.Pixel);
            bg.Dispose();
            img.Dispose();
            while (reader.Read())
            {
                iMulator.Frame_Song fs = new Frame_Song();
				fs.Title = reader["artist"].ToString().Replace("~|~", "\'");
                // A count of 1 gives "1 Song"; a count of 3 gives "3 Songs".
                fs.Subtitle = reader["songs"].ToString() + " Song" + ((int.Parse(reader["songs"].ToString()) > 1) ? "s" : "");
                fs.Parameter.Add("ArtistID", int.Parse(reader["artist_id"].ToString()));
                fs.AlbumArt = baseImage;
                // Clicking an artist opens the albums that feature that artist.
                fs.OnClick += new iMulator.FrameClickHandler(Albums_Featuring_Click);
                fs.OnChange += new EventHandler(FrameStateChange);
                frames.Add(fs);
            }
            reader.Dispose();
            return frames.ToArray();
        }

        /// <summary>
        /// Works in two passes. The first reads the albums holding any song by ArtistID. The second
        /// runs one count query per album for that artist's songs on it. The first reader is
        /// disposed before the count queries reuse Library.Command.
        /// </summary>
        iMulator.Frame[] Albums_Featuring(int ArtistID)
        {
            Library.Command.CommandText = "SELECT ALBUM.album_id,ALBUM.album FROM ALBUM WHERE ALBUM.album_id in (SELECT SONG.album from SONG where SONG.artist = " + ArtistID + ") order by ALBUM.album";
            SQLiteDataReader reader     = Library.Command.ExecuteReader();
            List<iMulator.Frame_Song> frames     = new List<Frame_Song>();

            //Se cargan diferentes tipos de cosas de los titulos
            Bitmap img                  = LoadImage(Path.Combine(Library.ImageFolder, "Album.jpg"));

            while (reader.Read())
            {
                iMulator.Frame_Song fs = new Frame_Song();
				fs.Title = reader["album"].ToString().Replace("~|~", "\'");
                fs.Subtitle = "";
                fs.Parameter.Add("AlbumID", int.Parse(reader["album_id"].ToString()));
                // ArtistID is stored on each row so that Album_Featuring_Click can limit the
                // album's songs to this artist.
                fs.Parameter.Add("ArtistID", ArtistID);
                fs.AlbumArt = img;
                fs.OnClick += new iMulator.FrameClickHandler(Album_Featuring_Click);
                frames.Add(fs);
            }
            reader.Dispose();
            for (int i = 0; i < frames.Count; i++)
            {
                // Counts only this artist's songs on the album, not the album's full track count.
                Library.Command.CommandText = "SELECT COUNT(*) FROM SONG WHERE album = " + (int)frames[i].Parameter.GetValue("AlbumID") + " AND artist = " + (int)frames[i].Parameter.GetValue("ArtistID");
                reader = Library.Command.ExecuteReader();
                reader.Read();
                int count = int.Parse(reader["count(*)"].ToString());
                // For 12 matching songs, the subtitle becomes "12 Songs".
                frames[i].Subtitle = count.ToString() + " Song" + ((count > 1) ? "s" : "");
                frames[i].OnChange += new EventHandler(FrameStateChange);
                reader.Dispose();
            }
            return frames.ToArray();
        }

        /// <summary>
        /// Songs on one album by one artist, in track order. CAST makes the order numeric, so track
        /// 10 follows track 9 instead of sorting just after track 1.
        /// </summary>
        iMulator.Frame[] Album_Featuring(int AlbumID, int ArtistID)
        {
            Library.Command.CommandText = "SELECT SONG.song_id,SONG.title,ARTIST.artist,SONG.location FROM SONG JOIN ARTIST ON SONG.artist=ARTIST.artist_id WHERE SONG.album = " + AlbumID + " AND SONG.artist = " + ArtistID + " ORDER BY CAST(SONG.track AS INT) ASC";
            SQLiteDataReader reader     = Library.Command.ExecuteReader();
            List<iMulator.Frame_Song> frames     = new List<Frame_Song>();
            Bitmap img                  = LoadImage(Path.Combine(Library.ImageFolder, "All_Songs.jpg"));
            while (reader.Read())
            {
                iMulator.Frame_Song fs = new Frame_Song();
				fs.Title = reader["title"].ToString().Replace("~|~", "\'");
				fs.Subtitle = reader["artist"].ToString().Replace("~|~", "\'");
                fs.Parameter.Add("SongID", int.Parse(reader["song_id"].ToString()));
                fs.Parameter.Add("SongURL", reader["location"].ToString().Replace("~|~", "\'"));
                fs.AlbumArt = img;
                fs.OnChange += new EventHandler(FrameStateChange);
                fs.OnClick += new iMulator.FrameClickHandler(PlayFrame_Song);
                frames.Add(fs);
            }
            reader.Dispose();
            return frames.ToArray();
        }
        #endregion
        #region Album
        /// <summary>
        /// All songs on an album regardless of artist, in the same numeric track order as
        /// Album_Featuring.
        /// </summary>
        iMulator.Frame[] Album(int AlbumID)
        {
            Library.Command.CommandText = "SELECT SONG.song_id,SONG.title,SONG.location,ARTIST.artist FROM SONG JOIN ARTIST ON SONG.artist=ARTIST.artist_id WHERE SONG.album = " + AlbumID + " ORDER BY CAST(SONG.track AS INT) ASC";
            SQLiteDataReader reader = Library.Command.ExecuteReader();
            List<iMulator.Frame_Song> frames = new List<Frame_Song>();
            Bitmap img = LoadImage(Path.Combine(Library.ImageFolder, "All_Songs.jpg"));
            while (reader.Read())
            {
                iMulator.Frame_Song fs = new Frame_Song();
				fs.Title = reader["title"].ToString().Replace("~|~", "\'");
				fs.Subtitle = reader["artist"].ToString().Replace("~|~", "\'");
                fs.Parameter.Add("SongID", int.Parse(reader["song_id"].ToString()));
                fs.Parameter.Add("SongURL", reader["location"].ToString().Replace("~|~", "\'"));
                fs.AlbumArt = img;
                fs.OnClick += new iMulator.FrameClickHandler(PlayFrame_Song);
                fs.OnChange += new EventHandler(FrameStateChange);
                frames.Add(fs);
            }
            reader.Dispose();
            return frames.ToArray();
        }
        #endregion
        #region All Genres
        /// <summary>
        /// Lists every genre, including those with no songs, with a song count from a subquery. A
        /// count of 0 or 1 keeps the singular "Song".
        /// </summary>
        iMulator.Frame[] All_Genres()
        {
            Library.Command.CommandText = "SELECT GENRE.genre,GENRE.genre_id,(SELECT COUNT(*) FROM SONG WHERE SONG.genre = GENRE.genre_id) as songs  FROM GENRE ORDER BY upper(GENRE.genre)";
            SQLiteDataReader reader     = Library.Command.ExecuteReader();
            Bitmap baseImage            = LoadImage(Path.Combine(Library.ImageFolder, "Genre.jpg"));
            List<iMulator.Frame_Song> frames     = new List<Frame_Song>();

            while (reader.Read())
            {
                iMulator.Frame_Song fs = new Frame_Song();
				fs.Title = reader["genre"].ToString().Replace("~|~", "\'");
				fs.Subtitle = reader["songs"].ToString().Replace("~|~", "\'") + " Song" + ((int.Parse(reader["songs"].ToString()) > 1) ? "s" : "");
                fs.Parameter.Add("GenreID", int.Parse(reader["genre_id"].ToString()));
                fs.AlbumArt = baseImage;
                fs.OnChange += new EventHandler(FrameStateChange);
                fs.OnClick += new iMulator.FrameClickHandler(Genre_Click);
                frames.Add(fs);
            }
            reader.Dispose();
            return frames.ToArray();
        }
        #endregion
        #region Genre
        /// <summary>
        /// Songs in one genre, sorted by upper-cased title.
        /// </summary>
        iMulator.Frame[] Genre(int GenreID)
        {
            Library.Command.CommandText = "SELECT SONG.song_id,SONG.title,SONG.location,ARTIST.artist FROM SONG INNER JOIN ARTIST ON ARTIST.artist_id = SONG.artist WHERE SONG.genre = " + GenreID + " ORDER BY upper(SONG.title)";
            SQLiteDataReader reader = Library.Command.ExecuteReader();
            Bitmap baseImage        = LoadImage(Path.Combine(Library.ImageFolder, "Genre.jpg"));
            List<iMulator.Frame_Song> frames = new List<Frame_Song>();

            while (reader.Read())
            {
                iMulator.Frame_Song fs = new Frame_Song();
				fs.Title = reader["title"].ToString().Replace("~|~", "\'");
				fs.Subtitle = reader["artist"].ToString().Replace("~|~", "\'");
                fs.AlbumArt = baseImage;
                fs.Parameter.Add("SongID", int.Parse(reader["song_id"].ToString()));
                fs.Parameter.Add("SongURL", reader["location"].ToString().Replace("~|~", "\'"));
                fs.OnClick += new iMulator.FrameClickHandler(PlayFrame_Song);
                fs.OnChange += new EventHandler(FrameStateChange);
                frames.Add(fs);
            }
            reader.Dispose();
            return frames.ToArray();
        }
        #endregion
        #region All Years
        /// <summary>
        /// One row per distinct year whose value casts to a positive integer, in numeric year
        /// order, with that year's song count.
        /// </summary>
        iMulator.Frame[] All_Years()
        {
            Library.Command.CommandText = "SELECT SONG.year,COUNT(*) FROM SONG WHERE CAST(SONG.year as INT) > 0 GROUP BY SONG.year ORDER BY CAST(SONG.year as INT)";
            SQLiteDataReader reader     = Library.Command.ExecuteReader();
            Bitmap baseImage            = LoadImage(Path.Combine(Library.ImageFolder, "Year.jpg"));
            List<iMulator.Frame_Song> frames     = new List<Frame_Song>();

            while (reader.Read())
            {
                // int.Parse throws when the year text isn't a plain integer; the empty catch drops
                // that row and moves on to the next.
                try
                {
                    iMulator.Frame_Song fs = new Frame_Song();
					fs.Title = reader["year"].ToString().Replace("~|~", "\'");
					fs.Subtitle = reader["COUNT(*)"].ToString().Replace("~|~", "\'") + " Song" + ((int.Parse(reader["COUNT(*)"].ToString()) > 1) ? "s" : "");
                    // Year_Click reads this int back.
                    fs.Parameter.Add("Year", int.Parse(reader["year"].ToString()));
                    fs.AlbumArt = baseImage;
                    fs.OnChange += new EventHandler(FrameStateChange);
                    fs.OnClick += new iMulator.FrameClickHandler(Year_Click);
                    frames.Add(fs);
                }
                catch { }
            }
            reader.Dispose();
            return frames.ToArray();
        }
        #endregion
        #region Year
        /// <summary>
        /// Songs whose year equals Year, sorted by upper-cased title.
        /// </summary>
        iMulator.Frame[] Year(int Year)
        {
            Library.Command.CommandText = "SELECT SONG.song_id,SONG.title,SONG.location,ARTIST.artist FROM SONG INNER JOIN ARTIST ON ARTIST.artist_id = SONG.artist WHERE SONG.year = " + Year + " ORDER BY upper(SONG.title)";
            SQLiteDataReader reader     = Library.Command.ExecuteReader();
            Bitmap baseImage            = LoadImage(Path.Combine(Library.ImageFolder, "All_Songs.jpg"));
            List<iMulator.Frame_Song> frames     = new List<Frame_Song>();

            while (reader.Read())
            {
                iMulator.Frame_Song fs = new Frame_Song();
				fs.Title = reader["title"].ToString().Replace("~|~", "\'");
				fs.Subtitle = reader["artist"].ToString().Replace("~|~", "\'");
                fs.AlbumArt = baseImage;
                fs.Parameter.Add("SongID", int.Parse(reader["song_id"].ToString()));
                fs.Parameter.Add("SongURL", reader["location"].ToString().Replace("~|~", "\'"));
                fs.OnClick += new iMulator.FrameClickHandler(PlayFrame_Song);
                fs.OnChange += new EventHandler(FrameStateChange);
                frames.Add(fs);
            }
            reader.Dispose();
            return frames.ToArray();
        }
        #endregion

        #endregion

        #region shit

        #region Misceláneos

        /// <summary>
        /// Carga la imagen y se lo pasa a Bitmap
        /// </summary>
        Bitmap LoadImage(string location)
        {
            // The whole file is copied into memory and the file closed at once, so the image file
            // is not kept open while the Bitmap exists. A missing file makes the FileStream
            // constructor throw.
            FileStream fs = new FileStream(location, FileMode.Open, FileAccess.Read, FileShare.Read);
            MemoryStream ms = new MemoryStream(new BinaryReader(fs).ReadBytes((int)fs.Length));
            fs.Dispose();
            Bitmap bm = new Bitmap(ms); // a bitmap reads its stream for as long as it lives
            return bm;
        }

        /// <summary>
        /// Returns Str unchanged when it fits within MaxLength pixels. Otherwise it drops one
        /// character at a time from the end until the text plus the width of "..." fits, then
        /// appends "...". A 1 x 1 bitmap supplies a Graphics used only for measuring.
        /// </summary>
        string FitString(string Str, Font Font, int MaxLength)
        {
            Bitmap b = new Bitmap(1, 1);
            Graphics g = Graphics.FromImage(b);
            SizeF s = g.MeasureString(Str, Font);
            float l = g.MeasureString("...", Font).Width;
            // For example, with MaxLength 72, a 100-pixel string and a 12-pixel ellipsis,
            // characters come off until the remainder measures 60 pixels or less.
            if (s.Width > MaxLength)
            {
                while (s.Width + l > MaxLength)
                {
                    Str = Str.Remove(Str.Length - 1, 1);
                    s = g.MeasureString(Str, Font);
                }
                Str = Str + "...";
            }
            g.Dispose();
            b.Dispose();
            return Str;
        }

        #endregion

        #region Cuando se cambia el tamaño de la ventana

        /// <summary>
        /// Rows grow with the form height, but more slowly as the height rises: a height of 696
        /// gives 696 / (7 + 3.48) ≈ 66.4, so rows are 66 pixels.
        /// </summary>
        void FrameBrowser_Resize(object sender, EventArgs e)
        {
            
            FrameBrowser.FrameContainer.Items.Height = (int)Math.Round((Height / (7f + Height / 200f)));
            Bitmap b = new Bitmap(1, 1);
            Graphics g = Graphics.FromImage(b);

            Font font = new Font("Tahoma", 20.0f, FontStyle.Bold);
            SizeF s = g.MeasureString("WAJOOOH!!", font);

            // Starting from 20 pt bold Tahoma, the font shrinks by 0.5 pt per step until the
            // sample text measures no taller than Items.Height / 2.3, about 28.7 pixels for a
            // 66-pixel row. The using block disposes each font as it is replaced.
            while (s.Height > FrameBrowser.FrameContainer.Items.Height / 2.3f)
            {
                using (Font old = font) font = new Font("Tahoma", old.Size - 0.5f, FontStyle.Bold);
                s = g.MeasureString("WAJOOOH!!", font);
            }
            g.Dispose();
            b.Dispose();
            // Scales 25 pixels by the row height over 70: 25 * 66 / 70 ≈ 23.6, rounded to 24.
            FrameBrowser.FrameContainer.OrdenerHeight = (int)Math.Round((25f) * (FrameBrowser.FrameContainer.Items.Height / 70f));
            // The final font from the loop is handed to Items and is not disposed here.
            FrameBrowser.FrameContainer.Items.Font = font;
            
        }

        #endregion

        

        #endregion

        #region Código generado por el Diseñador de Windows Forms
		
		/// <summary>
		/// Disposes the designer components when disposing is true, then disposes the base form.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			if (disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.timer1 = new System.Windows.Forms.Timer();
            this.FrameBrowser = new iMulator.FrameBrowser();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem14);
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            // 
            // menuItem14
            // 
            this.menuItem14.Text = "Up One Level";
            this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.menuItem13);
            this.menuItem1.MenuItems.Add(this.menuItem12);
            this.menuItem1.MenuItems.Add(this.menuItem2);
            this.menuItem1.Text = "File";
            // 
            // menuItem13
            // 
            this.menuItem13.Text = "Options";
            // 
            // menuItem12
            // 
            this.menuItem12.Text = "Add media to library";
            this.menuItem12.Click += new System.EventHandler(this.menuItem12_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.MenuItems.Add(this.menuItem3);
            this.menuItem2.MenuItems.Add(this.menuItem6);
            this.menuItem2.MenuItems.Add(this.menuItem7);
            this.menuItem2.MenuItems.Add(this.menuItem8);
            this.menuItem2.MenuItems.Add(this.menuItem9);
            this.menuItem2.MenuItems.Add(this.menuItem10);
            this.menuItem2.MenuItems.Add(this.menuItem11);
            this.menuItem2.Text = "Player";
            // 
            // menuItem3
            // 
            this.menuItem3.MenuItems.Add(this.menuItem4);
            this.menuItem3.MenuItems.Add(this.menuItem5);
            this.menuItem3.Text = "Options";
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "Play Locally";
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "Play remote";
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "Play";
            // 
            // menuItem7
            // 
            this.menuItem7.Text = "Pause";
            // 
            // menuItem8
            // 
            this.menuItem8.Text = "Next";
            // 
            // menuItem9
            // 
            this.menuItem9.Text = "Previous";
            // 
            // menuItem10
            // 
            this.menuItem10.Text = "Stop";
            // 
            // menuItem11
            // 
            this.menuItem11.Text = "Open Player";
            // 
            // FrameBrowser
            // 
            this.FrameBrowser.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.FrameBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FrameBrowser.ImageFolder = "";
            this.FrameBrowser.Location = new System.Drawing.Point(0, 0);
            this.FrameBrowser.Name = "FrameBrowser";
            this.FrameBrowser.ShowSearchBar = false;
            this.FrameBrowser.Size = new System.Drawing.Size(480, 696);
            this.FrameBrowser.TabIndex = 0;
            this.FrameBrowser.Resize += new System.EventHandler(this.FrameBrowser_Resize);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(480, 696);
            this.Controls.Add(this.FrameBrowser);
            this.Location = new System.Drawing.Point(0, 52);
            this.Menu = this.mainMenu1;
            this.Name = "MainForm";
            this.Text = "iMulator";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.ResumeLayout(false);
		}
		#endregion

        private void MainForm_Closing(object sender, CancelEventArgs e)
        {

            // Forces a garbage collection as the form closes; the close is not cancelled here.
            GC.Collect();
        }
    }
}
