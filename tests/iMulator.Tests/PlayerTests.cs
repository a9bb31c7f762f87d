/*
 * Drives the player form as the program does once a song is opened from All Songs, then checks the
 * queue, title-bar tags, art, buttons, track bars, state timer and time formatting. Play starts
 * the program with the three library songs, each a given number of seconds long, and opens one
 * title, so the queue holds Blue River, Morning Song and Zebra Crossing in that order. Private
 * controls are read by field name, and their protected OnClick and OnMouseDown are called
 * directly, so no real mouse or screen input is needed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using WMPLib;
using Xunit;

namespace iMulator.Tests
{
    public class PlayerTests : ProgramTest
    {
        PlayForm Player { get { return Main.Player; } }

        WindowsMediaPlayer Media { get { return (WindowsMediaPlayer)Songs.Field(Player, "Player"); } }

        Control Control(string name) { return (Control)Songs.Field(Player, name); }

        Frame_Playlist Queued(int i) { return (Frame_Playlist)Player.frameContainer1.Items.Get(i); }

        /// <summary>
        /// The Image property is read by reflection because the named controls are of different
        /// types.
        /// </summary>
        Image Image(string name) { Control c = Control(name); return (Image)c.GetType().GetProperty("Image").GetValue(c, null); }

        void Press(string name) { Songs.Call(Control(name), "OnClick", EventArgs.Empty); }

        /// <summary>
        /// Simulates a left-button press at a fraction of the bar's width and at half its height;
        /// for example, at 0.5 on a bar 200 pixels wide the press lands at x = 100.
        /// </summary>
        void Touch(string trackBar, float at)
        {
            Control bar = Control(trackBar);
            Songs.Call(bar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)(bar.Width * at), bar.Height / 2, 0));
        }

        /// <summary>All Songs (Blue River, Morning Song, Zebra Crossing), then a click on title</summary>
        void Play(string title, double seconds = 4)
        {
            Start(true, seconds);
            Open("All Songs");
            Open(title);
        }

        /// <summary>
        /// Samples the middle column, two rows below the top edge.
        /// </summary>
        static Color Pixel(Image image)
        {
            return ((Bitmap)image).GetPixel(image.Width / 2, 2);
        }

        [Fact]
        public void ASongQueuesItsListAndPlaysWithItsTags()
        {
            Play("Morning Song");

            // The whole list is queued in browser order, and the clicked song keeps its index, 1,
            // as the current one.
            Assert.Equal(new[] { "Blue River", "Morning Song", "Zebra Crossing" }, new[] { Queued(0).Title, Queued(1).Title, Queued(2).Title });
            Assert.Equal(1, Player.CurrentPlaying);
            Assert.Equal(FrameState.Selected, Queued(1).State);
            // WriteLibrary stores Morning Song as track 1 under artist and album folders, hence
            // this path.
            Assert.EndsWith("Alpha Band/First Light/1.mp3", Media.URL);
            Assert.Equal(WMPPlayState.wmppsPlaying, Media.playState);
            Assert.Equal(new[] { "Alpha Band", "Morning Song", "First Light" }, new[] { Player.TitleBar.Artist, Player.TitleBar.Title, Player.TitleBar.Album });
            // The label counts from one, so index 1 of three songs shows "2 / 3".
            Assert.Equal("2 / 3", Control("AlphaLabel_Playing").Text);
            Assert.True(Player.Visible);
            Assert.True(Browser.TitleBar.ButtonRightVisible);
        }

        [Fact]
        public void ASongInAFolderWithAnApostrophePlaysFromItsPath()
        {
            Start();
            // Apostrophes in both the folder and the file name; the media URL must equal the
            // written path exactly.
            string path = AddSong(Path.Combine("Rock'n'Roll", "Don't Stop.mp3"), Songs.Frames(new[] { "Don't Stop", "Beta Crew", "Night Drive", "Jazz", "1999", "2" }));
            Open("All Songs");

            Open("Don't Stop");

            Assert.Equal(path, Media.URL);
            Assert.Equal("Don't Stop", Player.TitleBar.Title);
        }

        [Fact]
        public void WithoutAnArtistTheTitleBarStillShowsTheAlbum()
        {
            Start();
            // Only title and album frames are written, so the song has no artist.
            AddSong("nameless.mp3", new Dictionary<string, string> { { "TIT2", "Nameless" }, { "TALB", "Lost Album" } });
            Open("All Songs");
            Open("Nameless");
            ThreeWayTitleBar bar = Player.TitleBar;
            Assert.Equal("", bar.Artist);

            bool album = false;
            using (Bitmap bitmap = new Bitmap(bar.Width, bar.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    Songs.Call(bar, "OnPaint", new PaintEventArgs(g, bar.ClientRectangle));
                // Scans the middle third of the width and the bottom quarter of the height; any
                // pixel with red above 90 counts as the album drawn there.
                for (int x = bar.Width / 3; x < bar.Width * 2 / 3; x++)
                    for (int y = bar.Height * 3 / 4; y < bar.Height; y++)
                        album |= bitmap.GetPixel(x, y).R > 90; // gray text on the dark bar
            }
            Assert.True(album);
        }

        [Fact]
        public void TheArtIsTheTagsPictureElseNoAPIC()
        {
            Play("Morning Song");
            Color picture = Pixel(Image("alphaPictureBox1"));
            // Morning Song carries the solid red PNG from Songs.Picture, so the art is strongly
            // red.
            Assert.True(picture.R > 200 && picture.G < 50 && picture.B < 50, picture.ToString());

            // Previous moves to Blue River, which has no APIC frame.
            Press("AlphaButton_Prev");

            Color none = Pixel(Image("alphaPictureBox1"));
            // Without a tag picture, the red and blue channels must each be within 8 of 0x50.
            Assert.True(Math.Abs(none.R - 0x50) < 8 && Math.Abs(none.B - 0x50) < 8, none.ToString());
        }

        [Fact]
        public void NextAndPreviousWrapAroundTheQueue()
        {
            Play("Zebra Crossing");

            // Zebra Crossing is the last index, so Next wraps to 0 and the old entry returns to
            // Normal.
            Press("AlphaButton_Next");
            Assert.Equal(0, Player.CurrentPlaying);
            Assert.Equal(FrameState.Normal, Queued(2).State);
            Assert.Equal("Blue River", Player.TitleBar.Title);

            // From index 0, Previous wraps back to 2, shown as "3 / 3".
            Press("AlphaButton_Prev");
            Assert.Equal(2, Player.CurrentPlaying);
            Assert.Equal("Zebra Crossing", Player.TitleBar.Title);
            Assert.Equal("3 / 3", Control("AlphaLabel_Playing").Text);
        }

        [Fact]
        public void TheQueueShowsAndAClickInItPlaysThatSong()
        {
            Play("Blue River");

            // The right title-bar button shows the queue; the click below uses the same arguments
            // FrameContainer passes.
            Songs.Call(Player, "TitleBar_ButtonRightClick", Player.TitleBar, EventArgs.Empty);
            Assert.True(Player.frameContainer1.Visible);
            Queued(2).Click(Queued(2), true, true);

            Assert.Equal(2, Player.CurrentPlaying);
            Assert.EndsWith("Beta Crew/Night Drive/1.mp3", Media.URL);
            Assert.Equal("Zebra Crossing", Player.TitleBar.Title);
            Assert.Equal(FrameState.Normal, Queued(0).State);
        }

        [Fact]
        public void PlayPausePausesAndResumesAndItsImageFollows()
        {
            Play("Blue River");

            Press("AlphaButton_PlayPause");
            Assert.Equal(WMPPlayState.wmppsPaused, Media.playState);
            // Taken while paused, so this is the play image.
            Color play = Pixel(Image("AlphaButton_PlayPause"));
            double position = Media.controls.currentPosition;
            System.Threading.Thread.Sleep(100);
            // An unchanged position after 100 ms shows that playback really stopped.
            Assert.Equal(position, Media.controls.currentPosition);

            Press("AlphaButton_PlayPause");
            Assert.Equal(WMPPlayState.wmppsPlaying, Media.playState);
            Color pause = Pixel(Image("AlphaButton_PlayPause"));
            Assert.True(play.G > pause.G + 40, play + " " + pause); // Player_Play.jpg is the green one

            // The press must still raise the button's MouseDown event to outside handlers.
            bool pressed = false;
            Control("AlphaButton_PlayPause").MouseDown += delegate { pressed = true; };
            Songs.Call(Control("AlphaButton_PlayPause"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.True(pressed);
        }

        [Fact]
        public void ThePositionBarSeeksAndThePanelShowsTheTimes()
        {
            Play("Blue River");
            // Clicking the art reveals the panel that holds the position bar and time labels.
            Songs.Call(Control("alphaPictureBox1"), "OnClick", EventArgs.Empty);
            Assert.True(Control("AlphaPanel").Visible);

            Touch("TrackBar_Position", 0.5f);
            // The song is about four seconds long, so a press at half the bar seeks near 2 s; the
            // range allows 0.4 s either way.
            Assert.InRange(Media.controls.currentPosition, 1.6, 2.4);

            // One timer tick refreshes the time labels: 2 s done and 2 s to go.
            Songs.Call(Player, "StateCheck_Tick", Player, EventArgs.Empty);
            Assert.Equal("0:02", Control("AlphaLabel_Done").Text);
            Assert.Equal("-0:02", Control("AlphaLabel_ToDo").Text);
        }

        [Fact]
        public void TheVolumeBarSetsTheVolume()
        {
            Play("Blue River");

            Touch("TrackBar_Volume", 0.5f);

            uint volume;
            PlayForm.waveOutGetVolume(IntPtr.Zero, out volume);
            // waveOutGetVolume puts the left channel in the low word and the right in the high
            // word. Half of 0xFFFF is about 0x7FFF, and both words must match.
            Assert.InRange(volume & 0xFFFF, 0x7000u, 0x8FFFu);
            Assert.Equal(volume & 0xFFFF, volume >> 16);
        }

        [Fact]
        public void AFinishedSongStartsTheNextAndTheLastTheFirst()
        {
            // Half-second songs: ceil(0.5 × 44100 / 1152) = 20 frames each, so the queue advances
            // quickly. Pump runs the message loop so the form's timer can fire, and it allows each
            // step up to 3 s.
            Play("Morning Song", 0.5);

            Pump(() => Player.CurrentPlaying == 2, 3000);
            Assert.Equal(2, Player.CurrentPlaying);
            Pump(() => Player.CurrentPlaying == 0, 3000);
            Assert.Equal(0, Player.CurrentPlaying);
            Assert.Equal("Blue River", Player.TitleBar.Title);

            Player.Close(); // closing the player ends its checks
            // StateCheck is the timer whose ticks notice a finished song.
            Assert.False(((Timer)Songs.Field(Player, "StateCheck")).Enabled);
        }

        [Fact]
        public void APlayedSongsLengthIsStoredAndShownInTheQueue()
        {
            Play("Blue River");
            // A song not yet played has no stored length.
            Assert.Equal("0:00", Queued(0).Length);

            Media.controls.currentPosition = 1.5;
            Songs.Call(Player, "StateCheck_Tick", Player, EventArgs.Empty);

            // The default 4-second song has ceil(4 × 44100 / 1152) = 154 frames, about 4.02 s.
            // After a tick, its length is shown in the queue and saved in the library under the
            // entry's SongID.
            Assert.Equal("0:04", Queued(0).Length);
            Assert.Equal("0:04", Player.Library.GetLength((int)Queued(0).Parameter.GetValue("SongID")));
        }

        [Fact]
        public void SecondsAreShownAsHoursMinutesAndSeconds()
        {
            MusicLibraryManager library = new MusicLibraryManager(System.IO.Path.Combine(Songs.NewFolder(), "local_music.db3"));
            Assert.Equal("0:00", library.SecToHHMMSS(0));
            // The fraction is dropped: 65.9 s gives 1:05. An hour field appears only from 3600 s
            // on, with minutes then padded, so 3725 gives 1:02:05.
            Assert.Equal("1:05", library.SecToHHMMSS(65.9f));
            Assert.Equal("1:02:05", library.SecToHHMMSS(3725));
        }

        [Fact]
        public void TheLeftButtonReturnsToTheBrowserAndItsRightButtonToThePlayer()
        {
            Play("Blue River");

            // The player's left button hides it and shows MainForm; MainForm's right-button
            // handler brings the player back.
            Songs.Call(Player, "TitleBar_ButtonLeftClick", Player.TitleBar, EventArgs.Empty);
            Assert.False(Player.Visible);
            Assert.True(Main.Visible);

            Songs.Call(Main, "ButtonRightClick", Browser.TitleBar, EventArgs.Empty);
            Assert.True(Player.Visible);
            Assert.False(Main.Visible);
        }
    }
}
