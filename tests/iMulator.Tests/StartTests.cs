/*
 * Checks MainForm right after start: five top entries, the title text, no left title-bar button
 * and a visible splash.
 */
using Xunit;

namespace iMulator.Tests
{
    public class StartTests : ProgramTest
    {
        [Fact]
        public void MainFormStartsOnTheFiveEntries()
        {
            Start();

            Assert.Equal(new[] { "All Songs", "Albums", "Artists", "Genre", "Year" }, Titles());
            Assert.Equal("Media Power - Music", Browser.TitleBar.Text);
            Assert.False(Browser.TitleBar.ButtonLeftVisible);
            Assert.True(Main.Splash.Visible);
        }
    }
}
