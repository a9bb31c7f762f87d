/*
 * Tests that MainForm's menu items, fetched by field name and clicked with PerformClick, act on
 * the player form: pause, play, next, previous and opening the player work once a song is playing.
 * With nothing opened, the same items change nothing.
 */
using System.Windows.Forms;
using WMPLib;
using Xunit;

namespace iMulator.Tests
{
    public class MenuTests : ProgramTest
    {
        void Menu(string name) { ((MenuItem)Songs.Field(Main, name)).PerformClick(); }

        WindowsMediaPlayer Media { get { return (WindowsMediaPlayer)Songs.Field(Main.Player, "Player"); } }

        [Fact]
        public void PlayerMenuActsOnThePlayer()
        {
            Start();
            Open("All Songs");
            Open("Blue River");
            // The left title-bar button hides the player and shows the browser, so the menu items
            // are clicked with the player hidden.
            Songs.Call(Main.Player, "TitleBar_ButtonLeftClick", Main.Player.TitleBar, System.EventArgs.Empty);

            Menu("menuItem7"); // Pause
            Assert.Equal(WMPPlayState.wmppsPaused, Media.playState);
            Menu("menuItem6"); // Play
            Assert.Equal(WMPPlayState.wmppsPlaying, Media.playState);
            Menu("menuItem8"); // Next
            Assert.Equal(1, Main.Player.CurrentPlaying);
            Menu("menuItem9"); // Previous
            // Blue River is queue index 0 and Next moved to 1, so the first Previous returns to 0
            // and the second wraps to the last index, 2.
            Menu("menuItem9");
            Assert.Equal(2, Main.Player.CurrentPlaying);
            Menu("menuItem11"); // Open Player
            Assert.True(Main.Player.Visible);
            Assert.False(Main.Visible);
        }

        [Fact]
        public void WithNothingQueuedTheMenuChangesNothing()
        {
            Start();

            // Every item is clicked with no song opened; the player must stay hidden at index 0
            // with no media loaded.
            foreach (string item in new[] { "menuItem6", "menuItem7", "menuItem8", "menuItem9", "menuItem11" })
                Menu(item);

            Assert.Equal(0, Main.Player.CurrentPlaying);
            Assert.Equal("", Media.URL);
            Assert.False(Main.Player.Visible);
        }
    }
}
