/*
 * Runs a music player screen around a Windows Media Player object, with the playlist held as rows
 * in frameContainer1 and each row carrying "SongURL" and "SongID" parameters. Setting
 * CurrentPlaying moves the row highlight, updates the counter label and calls Play. Play loads a
 * new URL into the player only when it differs from the current one, then reads the file's ID3
 * tags for the title bar and album art. A half-second timer polls the player to drive the position
 * bar and time labels, stores each track's length early in playback, and picks the next row when
 * playback stops according to Loop. Library must be assigned before playback or button syncing,
 * because every skin image path is built from its ImageFolder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace iMulator
{
    public class PlayForm : System.Windows.Forms.Form
    {
        private MainMenu mainMenu1;
        public ThreeWayTitleBar  TitleBar;
        private AlphaControls.AlphaPictureBox alphaPictureBox1;
        /// <summary>
        /// Read by StateCheck_Tick when a track ends to decide whether to repeat it, advance, wrap
        /// to the first row or stop.
        /// </summary>
        public LoopSetting Loop = LoopSetting.playlist ;
        public FrameContainer frameContainer1;
        private AlphaControls.AlphaButtonImage AlphaButton_Prev;
        private AlphaControls.AlphaButtonImage AlphaButton_PlayPause;
        private AlphaControls.AlphaButtonImage AlphaButton_Next;
        private AlphaControls.AlphaTrackBar TrackBar_Volume;
        private AlphaControls.AlphaPanel AlphaPanel;
        private AlphaControls.AlphaTrackBar TrackBar_Position;
        private AlphaControls.AlphaLabel AlphaLabel_Playing;
        private AlphaControls.AlphaLabel AlphaLabel_Done;
        private AlphaControls.AlphaLabel AlphaLabel_ToDo;
        public Form MainForm;
        int oldstate;
        WMPLib.WindowsMediaPlayer Player;
        MusicLibraryManager p_Library;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Zero-based index of the highlighted playlist row; it starts at 0.
        /// </summary>
        int p_CurrentPlaying;

        public PlayForm()
        {
            InitializeComponent();
            // create a windows media player ActiveX control instance
            Player = new WMPLib.WindowsMediaPlayerClass();
            // The player's own volume stays at its maximum of 100; the volume slider changes the
            // waveOut device volume instead.
            Player.settings.volume = 100;

            

            // Nothing here subscribes to player events, so this 500 ms poll is what notices the
            // end of a track and advances the playlist.
            StateCheck = new Timer();
            StateCheck.Interval = 500;
            StateCheck.Tick += new EventHandler(StateCheck_Tick);
            StateCheck.Enabled = true;
            TitleBar.ButtonLeftVisible = true;
            TitleBar.ButtonRightVisible = true;
            TitleBar.ButtonLeftClick +=new EventHandler(TitleBar_ButtonLeftClick);
            TitleBar.ButtonRightClick +=new EventHandler(TitleBar_ButtonRightClick);
            AlphaPanel.Alpha = 80;

            TrackBar_Position.Alpha = 0;
          

            Loop = PlayForm.LoopSetting.playlist;

            frameContainer1.Items.BackgroundColor = Color.Black;
            frameContainer1.Items.ShowGlyph = false;
            frameContainer1.Items.Font = new Font("Tahoma", 7F, FontStyle.Regular);

            uint volume = 0;
            waveOutGetVolume(IntPtr.Zero, out volume);
            // The low 16 bits are the left-channel level, and integer division makes the slider
            // land on a multiple of 10: 65535 / 6553 = 10, giving 100; 32767 / 6553 = 5, giving
            // 50.
            UInt16 myVol = (UInt16)(volume & 0xFFFF);
            // Scale the 0 - 0xFFFF range down to 0-100

            TrackBar_Volume.Position = myVol / 6553 * 10;
            // Lays out the buttons and the list once before the form is first shown.
            PlayForm_Resize(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hides this form rather than closing it, so the player and the timer keep running while
        /// MainForm is in front.
        /// </summary>
        void TitleBar_ButtonLeftClick(object sender, EventArgs e)
        {
            MainForm.Show();
            MainForm.BringToFront();

            this.Hide();
        }
        /// <summary>
        /// Shows or hides the playlist overlay on top of the album art.
        /// </summary>
        void TitleBar_ButtonRightClick(object sender, EventArgs e)
        {
            if (frameContainer1.Visible)
            {
                frameContainer1.Visible = false;
            }
            else
            {
                frameContainer1.Visible = true;
                frameContainer1.BringToFront();
            }
        }
        public MusicLibraryManager Library
        {
            get { return p_Library; }
            // Library must not be null here, because its ImageFolder is read at once for both
            // track bars.
            set { p_Library = value; TrackBar_Volume.ImageFolder = Library.ImageFolder; TrackBar_Position.ImageFolder = Library.ImageFolder; }
        }

        public int CurrentPlaying
        {
            get { return p_CurrentPlaying; }
            // The old row is reset inside a try whose errors are swallowed, so a stale index
            // cannot block the change. The new row is then selected, and the counter is one-based:
            // value 2 with 10 rows shows "3 / 10". Every assignment ends in Play, even one that
            // repeats the same index.
            set
            {
                try
                {
                    Frame f2 = frameContainer1.Items.Get(p_CurrentPlaying);
                    f2.State = FrameState.Normal;
                    frameContainer1.Items.ForceRedraw(p_CurrentPlaying);
                }
                catch { }

                p_CurrentPlaying = value;

                Frame f = frameContainer1.Items.Get(p_CurrentPlaying);
                f.State = FrameState.Selected;
                frameContainer1.Items.ForceRedraw(p_CurrentPlaying);
                AlphaLabel_Playing.Text = (p_CurrentPlaying + 1).ToString() + " / " + frameContainer1.Items.Count.ToString();

                Play();
            }
        }

        public void LoadSongInfo()
        {

            // The ID3 frame IDs read below are TPE1 for artist, TIT2 for title, TALB for album and
            // APIC for the attached picture. A missing text frame leaves an empty string.
            IDv3Tag tag = new IDv3Tag();
            tag.LoadAPICFrame = true;
            tag.loadFromFile((string)frameContainer1.Items.Get(CurrentPlaying).Parameter.GetValue("SongURL"));

            this.TitleBar.Artist = tag.FrameExists("TPE1") ? tag.FindFrame("TPE1").StringValue : "";
            this.TitleBar.Title = tag.FrameExists("TIT2") ? tag.FindFrame("TIT2").StringValue : "";
            this.TitleBar.Album = tag.FrameExists("TALB") ? tag.FindFrame("TALB").StringValue : "";

            Bitmap NewBitmap;

            if (tag.FrameExists("APIC"))
            {
                IDv3APICFrame apic = (IDv3APICFrame)tag.FindFrame("APIC");
                NewBitmap = new Bitmap(apic.Binary);
            }
            else
            {
                // Tracks without a picture fall back to NoAPIC.jpg from the library's image
                // folder.
                NewBitmap = new Bitmap(Path.Combine(Library.ImageFolder, "NoAPIC.jpg"));
            }

            
            // AlbumArt keeps the full-size source image, and the previous one is disposed before
            // it is replaced.
            if (NewBitmap != AlbumArt)
            {
                if (AlbumArt != null) AlbumArt.Dispose();
                AlbumArt = NewBitmap;

                NewBitmap = new Bitmap(alphaPictureBox1.Width, alphaPictureBox1.Height);
                Graphics g = Graphics.FromImage(NewBitmap);
                // The destination height is the box width, so the art is scaled into a square at
                // the top of the box.
                g.DrawImage(AlbumArt, new Rectangle(0, 0, alphaPictureBox1.Width, alphaPictureBox1.Width), new Rectangle(0, 0, AlbumArt.Width, AlbumArt.Height), GraphicsUnit.Pixel);

                // The strip below the square shows a mirror of the art. The source rectangle
                // starts at the bottom edge and has a negative height, so the rows are drawn
                // flipped. For a 480×616 box and a 300×300 picture, height is 136, so art rows 164
                // to 300 are drawn upside down into that strip.
                int height = alphaPictureBox1.Height - alphaPictureBox1.Width;
                g.DrawImage(AlbumArt, new Rectangle(0, alphaPictureBox1.Width, alphaPictureBox1.Width, height), new Rectangle(0, AlbumArt.Height, AlbumArt.Width, -height), GraphicsUnit.Pixel);
                g.Dispose();

                // The previous composited image is disposed so that one bitmap per track change is
                // not left behind.
                if (alphaPictureBox1.Image != null) alphaPictureBox1.Image.Dispose();
                alphaPictureBox1.Image = NewBitmap;
            }
            alphaPictureBox1.Refresh();

        }
        /// <summary>
        /// Rows are shaded by the parity of their index: even rows use 36,36,36 and odd rows use
        /// 24,24,24. The CurrentPlaying setter has already started the track, so the later Play
        /// sees the same URL and only calls play.
        /// </summary>
        public void FrameContainer_OnFrameClick(Frame f, bool Refresh, bool AddToLogger)
        {
            CurrentPlaying = frameContainer1.Items.Get(f);
            f.BackColor = CurrentPlaying % 2 == 0 ? Color.FromArgb(36, 36, 36) : Color.FromArgb(24, 24, 24);
            Play();
            SyncPlayPauseButton();
        }
        public void FrameContainer_OnFrameChange(object sender, EventArgs e)
        {
            int index = frameContainer1.Items.Get(sender as Frame);
            frameContainer1.Items.ForceRedraw(index);
            frameContainer1.Refresh();
        }
        /// <summary>
        /// Indexes at or beyond Count do nothing except resync the button. Comparing URLs lets a
        /// paused track resume without reloading it or rereading its tags. If anything in the try
        /// throws, the catch sets the URL and loads the tags again, and any exception raised there
        /// propagates to the caller.
        /// </summary>
        public void Play()
        {
            if (CurrentPlaying < frameContainer1.Items.Count)
            {
                string URL = "";
                try
                {
                    URL = (string)frameContainer1.Items.Get(CurrentPlaying).Parameter.GetValue("SongURL");
                    if (Player.URL == URL)
                    {
                        Player.controls.play();
                    }
                    else
                    {
                        Player.URL = URL;
                        Player.controls.play();
                        LoadSongInfo();
                    }
                }
                catch
                {
                    Player.URL = URL;
                    Player.controls.play();
                    LoadSongInfo();
                }
            }
            SyncPlayPauseButton();
            TitleBar.Refresh();
        }
        public void Pause()
        {
            Player.controls.pause();
            SyncPlayPauseButton();
        }
        /// <summary>
        /// The pause image shows in every state except paused, where the play image shows. A new
        /// bitmap is loaded from disk on every call, and the one it replaces is disposed.
        /// </summary>
        public void SyncPlayPauseButton()
        {
            Image oldImage = AlphaButton_PlayPause.Image;
            if (Player.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                AlphaButton_PlayPause.Image = new Bitmap(Path.Combine(Library.ImageFolder, "Player_Pause.jpg"));
            }
            else
                if (Player.playState == WMPLib.WMPPlayState.wmppsPaused)
                {
                    AlphaButton_PlayPause.Image = new Bitmap(Path.Combine(Library.ImageFolder, "Player_Play.jpg"));
                }
                else
                    if (Player.playState == WMPLib.WMPPlayState.wmppsStopped)
                    {
                        AlphaButton_PlayPause.Image = new Bitmap(Path.Combine(Library.ImageFolder, "Player_Pause.jpg"));
                    }
                    else
                    {
                        AlphaButton_PlayPause.Image = new Bitmap(Path.Combine(Library.ImageFolder, "Player_Pause.jpg"));
                    }
            oldImage.Dispose();
            
            AlphaButton_PlayPause.Refresh();
        }
        /// <summary>
        /// The position bar is a percentage: 30 s into a 120 s track gives 25. Errors in this
        /// display block are swallowed so that end-of-track handling below still runs.
        /// </summary>
        private void StateCheck_Tick(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    TrackBar_Position.Position = (int) (Player.controls.currentPosition / Player.currentMedia.duration * 100f);
                    AlphaLabel_ToDo.Text = "-" + Library.SecToHHMMSS((float)(Player.currentMedia.duration - Player.controls.currentPosition));
                    AlphaLabel_Done.Text = Library.SecToHHMMSS((float)Player.controls.currentPosition);
                    TrackBar_Position.Refresh();
                    AlphaLabel_Done.Refresh();
                    AlphaLabel_ToDo.Refresh();
                    // With 500 ms ticks, this 1–3 s window is hit several times per track. Each
                    // hit stores the duration in milliseconds under the row's SongID, so 215.4 s
                    // becomes 215400, and refreshes the row's length text.
                    if (Player.controls.currentPosition > 1 && Player.controls.currentPosition < 3)
                    {
                        Library.SetLength(int.Parse(frameContainer1.Items.Get(CurrentPlaying).Parameter.GetValue("SongID").ToString()),(int)(Player.currentMedia.duration * 1000));
                        Frame_Playlist frame = frameContainer1.Items.Get(CurrentPlaying) as Frame_Playlist;
                        frame.Length = Library.SecToHHMMSS((float)Player.currentMedia.duration);
                        frameContainer1.Items.ForceRedraw(CurrentPlaying);
                    }
                }
                catch { }

                // A stopped player at position 0 with a URL set is treated as the end of a track.
                // With Loop set to none, the last row leaves playback stopped; with playlist it
                // wraps to row 0. Any exception in the whole handler is swallowed.
                if (Player.playState == WMPLib.WMPPlayState.wmppsStopped && Player.controls.currentPosition == 0 && Player.URL != "")
                {
                    if (Loop == LoopSetting.song)
                    {
                        Play();
                    }
                    else
                        if (Loop == LoopSetting.playlist || Loop == LoopSetting.none)
                        {
                            if (CurrentPlaying + 1 < frameContainer1.Items.Count)
                            {
                                CurrentPlaying = CurrentPlaying + 1;
                            }
                            else
                            {
                                if (Loop == LoopSetting.playlist)
                                {
                                    CurrentPlaying = 0;
                                }
                            }
                        }
                }
            }
            catch { }
        }

        /// <summary>
        /// Shows an error and closes the whole form, which runs PlayForm_Closed.
        /// </summary>
        private void Player_MediaError(object pMediaObject)
        {
            MessageBox.Show("Cannot play media file.");
            this.Close();
        }

        #region IDispose Standard Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayForm));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.TrackBar_Volume = new AlphaControls.AlphaTrackBar();
            this.alphaPictureBox1 = new AlphaControls.AlphaPictureBox();
            this.AlphaPanel = new AlphaControls.AlphaPanel();
            this.TrackBar_Position = new AlphaControls.AlphaTrackBar();
            this.AlphaButton_Next = new AlphaControls.AlphaButtonImage();
            this.AlphaButton_PlayPause = new AlphaControls.AlphaButtonImage();
            this.AlphaButton_Prev = new AlphaControls.AlphaButtonImage();
            this.frameContainer1 = new iMulator.FrameContainer(this.components);
            this.AlphaLabel_Playing = new AlphaControls.AlphaLabel();
            this.AlphaLabel_Done = new AlphaControls.AlphaLabel();
            this.AlphaLabel_ToDo = new AlphaControls.AlphaLabel();
            this.TitleBar = new iMulator.ThreeWayTitleBar();
            this.alphaPictureBox1.SuspendLayout();
            this.AlphaPanel.SuspendLayout();
            this.frameContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TrackBar_Volume
            // 
            this.TrackBar_Volume.Alpha = ((byte)(35));
            this.TrackBar_Volume.Blend = AlphaControls.AlphaTrackBar.AlphaBlendType.Back;
            this.TrackBar_Volume.BackColor = System.Drawing.Color.Black;
            this.TrackBar_Volume.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.TrackBar_Volume.Location = new System.Drawing.Point(0, 547);
            this.TrackBar_Volume.Maximum = 100;
            this.TrackBar_Volume.Name = "TrackBar_Volume";
            this.TrackBar_Volume.Position = 50;
            this.TrackBar_Volume.Size = new System.Drawing.Size(480, 69);
            this.TrackBar_Volume.TabIndex = 10;
            this.TrackBar_Volume.PositionChanged += new System.EventHandler(this.TrackBar_Volume_PositionChanged);
            // 
            // alphaPictureBox1
            // 
            this.alphaPictureBox1.Controls.Add(this.AlphaPanel);
            this.alphaPictureBox1.Controls.Add(this.AlphaButton_Next);
            this.alphaPictureBox1.Controls.Add(this.AlphaButton_PlayPause);
            this.alphaPictureBox1.Controls.Add(this.AlphaButton_Prev);
            this.alphaPictureBox1.Controls.Add(this.TrackBar_Volume);
            this.alphaPictureBox1.Controls.Add(this.frameContainer1);
            this.alphaPictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.alphaPictureBox1.Location = new System.Drawing.Point(0, 80);
            this.alphaPictureBox1.Name = "alphaPictureBox1";
            this.alphaPictureBox1.Size = new System.Drawing.Size(480, 616);
            this.alphaPictureBox1.TabIndex = 4;
            this.alphaPictureBox1.Text = "alphaPictureBox1";
            this.alphaPictureBox1.Click += new System.EventHandler(this.alphaPictureBox1_Click);
            // 
            // AlphaPanel
            // 
            this.AlphaPanel.Alpha = ((byte)(10));
            this.AlphaPanel.BackColor = System.Drawing.Color.Black;
            this.AlphaPanel.Controls.Add(this.AlphaLabel_ToDo);
            this.AlphaPanel.Controls.Add(this.AlphaLabel_Done);
            this.AlphaPanel.Controls.Add(this.AlphaLabel_Playing);
            this.AlphaPanel.Controls.Add(this.TrackBar_Position);
            this.AlphaPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.AlphaPanel.Location = new System.Drawing.Point(0, 0);
            this.AlphaPanel.Name = "AlphaPanel";
            this.AlphaPanel.Size = new System.Drawing.Size(480, 80);
            this.AlphaPanel.TabIndex = 0;
            this.AlphaPanel.Visible = false;
            // 
            // TrackBar_Position
            // 
            this.TrackBar_Position.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TrackBar_Position.BackColor = System.Drawing.Color.Transparent;
            this.TrackBar_Position.Location = new System.Drawing.Point(60, 0);
            this.TrackBar_Position.Maximum = 100;
            this.TrackBar_Position.Minimum = 0;
            this.TrackBar_Position.Name = "TrackBar_Position";
            this.TrackBar_Position.Size = new System.Drawing.Size(360, 50);
            this.TrackBar_Position.TabIndex = 0;
            this.TrackBar_Position.PositionChanged += new System.EventHandler(this.TrackBar_Position_PositionChanged);
            // 
            // AlphaButton_Next
            // 
            this.AlphaButton_Next.Alpha = ((byte)(50));
            this.AlphaButton_Next.Image = ((System.Drawing.Image)(resources.GetObject("AlphaButton_Next.Image")));
            this.AlphaButton_Next.Location = new System.Drawing.Point(320, 480);
            this.AlphaButton_Next.Name = "AlphaButton_Next";
            this.AlphaButton_Next.Size = new System.Drawing.Size(160, 69);
            this.AlphaButton_Next.TabIndex = 8;
            this.AlphaButton_Next.Click += new System.EventHandler(this.AlphaButton_Next_Click);
            // 
            // AlphaButton_PlayPause
            // 
            this.AlphaButton_PlayPause.Alpha = ((byte)(50));
            this.AlphaButton_PlayPause.Image = ((System.Drawing.Image)(resources.GetObject("AlphaButton_PlayPause.Image")));
            this.AlphaButton_PlayPause.Location = new System.Drawing.Point(160, 480);
            this.AlphaButton_PlayPause.Name = "AlphaButton_PlayPause";
            this.AlphaButton_PlayPause.Size = new System.Drawing.Size(160, 69);
            this.AlphaButton_PlayPause.TabIndex = 7;
            this.AlphaButton_PlayPause.Click += new System.EventHandler(this.AlphaButton_PlayPause_Click);
            // 
            // AlphaButton_Prev
            // 
            this.AlphaButton_Prev.Alpha = ((byte)(50));
            this.AlphaButton_Prev.Image = ((System.Drawing.Image)(resources.GetObject("AlphaButton_Prev.Image")));
            this.AlphaButton_Prev.Location = new System.Drawing.Point(0, 480);
            this.AlphaButton_Prev.Name = "AlphaButton_Prev";
            this.AlphaButton_Prev.Size = new System.Drawing.Size(160, 69);
            this.AlphaButton_Prev.TabIndex = 6;
            this.AlphaButton_Prev.Click += new System.EventHandler(this.AlphaButton_Prev_Click);
            // 
            // frameContainer1
            // 
            this.frameContainer1.Alpha = ((byte)(0));
            this.frameContainer1.FrameHeight = 50;
            this.frameContainer1.Location = new System.Drawing.Point(0, 0);
            this.frameContainer1.Name = "frameContainer1";
            this.frameContainer1.ScrollFriction = 0.5F;
            this.frameContainer1.Size = new System.Drawing.Size(480, 480);
            this.frameContainer1.Visible = false;
            // 
            // AlphaLabel_Playing
            // 
            this.AlphaLabel_Playing.Alpha = ((byte)(0));
            this.AlphaLabel_Playing.BackColor = System.Drawing.Color.Transparent;
            this.AlphaLabel_Playing.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.AlphaLabel_Playing.ForeColor = System.Drawing.Color.White;
            this.AlphaLabel_Playing.Location = new System.Drawing.Point(60, 50);
            this.AlphaLabel_Playing.Name = "AlphaLabel_Playing";
            this.AlphaLabel_Playing.Size = new System.Drawing.Size(360, 30);
            this.AlphaLabel_Playing.TextAlignment.Horizontal = AlphaControls.TextAlignment.HorizontalAlignment.Center;
            this.AlphaLabel_Playing.TextAlignment.Vertical = AlphaControls.TextAlignment.VerticalAlignment.Center;
            // 
            // AlphaLabel_Done
            // 
            this.AlphaLabel_Done.Alpha = ((byte)(0));
            this.AlphaLabel_Done.BackColor = System.Drawing.Color.Transparent;
            this.AlphaLabel_Done.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.AlphaLabel_Done.ForeColor = System.Drawing.Color.White;
            this.AlphaLabel_Done.Location = new System.Drawing.Point(0, 0);
            this.AlphaLabel_Done.Name = "AlphaLabel_Done";
            this.AlphaLabel_Done.Size = new System.Drawing.Size(70, 50);
            this.AlphaLabel_Done.TextAlignment.Horizontal = AlphaControls.TextAlignment.HorizontalAlignment.Center;
            this.AlphaLabel_Done.TextAlignment.Vertical = AlphaControls.TextAlignment.VerticalAlignment.Center;
            // 
            // AlphaLabel_ToDo
            // 
            this.AlphaLabel_ToDo.Alpha = ((byte)(0));
            this.AlphaLabel_ToDo.BackColor = System.Drawing.Color.Transparent;
            this.AlphaLabel_ToDo.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.AlphaLabel_ToDo.ForeColor = System.Drawing.Color.White;
            this.AlphaLabel_ToDo.Location = new System.Drawing.Point(410, 0);
            this.AlphaLabel_ToDo.Name = "AlphaLabel_ToDo";
            this.AlphaLabel_ToDo.Size = new System.Drawing.Size(70, 50);
            this.AlphaLabel_ToDo.TextAlignment.Horizontal = AlphaControls.TextAlignment.HorizontalAlignment.Center;
            this.AlphaLabel_ToDo.TextAlignment.Vertical = AlphaControls.TextAlignment.VerticalAlignment.Center;
            // 
            // TitleBar
            // 
            this.TitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.TitleBar.Location = new System.Drawing.Point(0, 0);
            this.TitleBar.Name = "TitleBar";
            this.TitleBar.Size = new System.Drawing.Size(480, 80);
            this.TitleBar.TabIndex = 2;
            // 
            // PlayForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(480, 696);
            this.Controls.Add(this.alphaPictureBox1);
            this.Controls.Add(this.TitleBar);
            this.Location = new System.Drawing.Point(0, 52);
            this.Menu = this.mainMenu1;
            this.Name = "PlayForm";
            this.Text = "iMulator";
            this.Closed += new System.EventHandler(this.PlayForm_Closed);
            this.Resize += new System.EventHandler(this.PlayForm_Resize);
            this.alphaPictureBox1.ResumeLayout(false);
            this.AlphaPanel.ResumeLayout(false);
            this.frameContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion




        /// <summary>
        /// From the first row it wraps to the last row.
        /// </summary>
        public void AlphaButton_Prev_Click(object sender, EventArgs e)
        {
            if (CurrentPlaying != 0)
            {
                CurrentPlaying = CurrentPlaying - 1;
            }
            else
            {
                CurrentPlaying = frameContainer1.Items.Count - 1;
            }
        }

        /// <summary>
        /// Pauses only while playing; every other state, including stopped and transitional ones,
        /// goes through Play.
        /// </summary>
        private void AlphaButton_PlayPause_Click(object sender, EventArgs e)
        {
            if (Player.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                Pause();
            }
            else
                if (Player.playState == WMPLib.WMPPlayState.wmppsPaused)
                {
                    Play();
                }
                else
                    if (Player.playState == WMPLib.WMPPlayState.wmppsStopped)
                    {
                        Play();
                    }
                    else
                    {
                        Play();
                    }
        }

        /// <summary>
        /// From the last row it wraps to row 0, and the setter starts that track.
        /// </summary>
        public void AlphaButton_Next_Click(object sender, EventArgs e)
        {
            if (CurrentPlaying != frameContainer1.Items.Count - 1)
            {
                CurrentPlaying = CurrentPlaying + 1;
            }
            else
            {
                CurrentPlaying = 0;
            }
        }

       

        /// <summary>
        /// Slider position 0–100 is scaled in tens of 6553: 50 gives 32765 and 100 gives 65530. The
        /// same level is packed into the low word for the left channel and the high word for the
        /// right channel.
        /// </summary>
        private void TrackBar_Volume_PositionChanged(object sender, EventArgs e)
        {
            int volume = (int)Math.Round(6553f * (TrackBar_Volume.Position / 10f));
            // Uint32 is bigger than Int32, so we can allow cast overflow
            uint volToSet = (uint)(volume & 0xFFFF | volume << 16);
            waveOutSetVolume(IntPtr.Zero, volToSet);
        }
        /// <summary>
        /// These are native waveOut calls from coredll.dll; a null handle addresses the default
        /// output device.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int waveOutGetVolume(IntPtr hwo, out uint dwVolume);

        [DllImport("coredll.dll")]
        public static extern int waveOutSetVolume(IntPtr hwo, uint dwVolume);

        /// <summary>
        /// Seeks to the same fraction of the track: 25 of 100 on a 200 s track moves to 50 s.
        /// </summary>
        private void TrackBar_Position_PositionChanged(object sender, EventArgs e)
        {
            Player.controls.currentPosition = (float)TrackBar_Position.Position / TrackBar_Position.Maximum * Player.currentMedia.duration;
        }

        Timer StateCheck;

        /// <summary>
        /// Stops the timer before closing the player, so no tick touches it afterwards, then drops
        /// the reference and forces a garbage collection.
        /// </summary>
        private void PlayForm_Closed(object sender, EventArgs e)
        {
            StateCheck.Dispose();
            Player.close();
            Player = null;
            GC.Collect();
        }


        /// <summary>
        /// none stops after the last row, playlist wraps to the first row, and song repeats the
        /// current track.
        /// </summary>
        public enum LoopSetting
        {
            none,
            playlist,
            song
        }
        Bitmap AlbumArt;
        /// <summary>
        /// The list height leaves room for two volume-bar heights, one for the button row and one
        /// for the bar itself. Each button takes a third of the client width, so 480 gives 160
        /// each, and the buttons sit directly above the volume bar.
        /// </summary>
        private void PlayForm_Resize(object sender, EventArgs e)
        {
            frameContainer1.Items.Height = this.Height / 15;
            frameContainer1.Height = alphaPictureBox1.Height - TrackBar_Volume.Height - TrackBar_Volume.Height;
            AlphaButton_Next.Height = TrackBar_Volume.Height;
            AlphaButton_PlayPause.Height = TrackBar_Volume.Height;
            AlphaButton_Prev.Height = TrackBar_Volume.Height;
            AlphaButton_Next.Width = (int)Math.Round(this.ClientSize.Width / 3f);
            AlphaButton_PlayPause.Width = (int)Math.Round(this.ClientSize.Width / 3f);
            AlphaButton_Prev.Width = (int)Math.Round(this.ClientSize.Width / 3f);
            AlphaButton_Next.Top = TrackBar_Volume.Location.Y - TrackBar_Volume.Height;
            AlphaButton_PlayPause.Top = TrackBar_Volume.Location.Y - TrackBar_Volume.Height;
            AlphaButton_Prev.Top = TrackBar_Volume.Location.Y - TrackBar_Volume.Height;
        }

        /// <summary>
        /// Tapping the album art shows or hides the overlay holding the position bar and time
        /// labels.
        /// </summary>
        private void alphaPictureBox1_Click(object sender, EventArgs e)
        {
            if (AlphaPanel.Visible)
            {
                AlphaPanel.Hide();
            }
            else
            {
                AlphaPanel.Show();
                AlphaPanel.BringToFront();
            }
        }
    }
}
