/*
 * xUnit tests that drive the music browser through the ProgramTest helpers (Start, Open, Titles,
 * Subtitles, Pump, Main, Browser) and through Songs.Call and Songs.Field, which reach protected
 * handlers and private fields by name. The seeded library holds Blue River and Morning Song by
 * Alpha Band on First Light (2001, Rock), and Zebra Crossing by Beta Crew on Night Drive (1999,
 * Jazz). The tests open each category and check its entries and subtitles. They also cover going
 * back a level, dragging and flinging the list, the letter search bar, an empty list, and the
 * FrameList and ContainerFillerLogger classes on their own.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace iMulator.Tests
{
    public class BrowserTests : ProgramTest
    {
        /// <summary>Presses the list at the first y, moves through the others and lets go at the last</summary>
        static void Drag(FrameContainer list, params int[] ys)
        {
            // The press point is also sent as the first move, so the drag starts with a
            // zero-length step.
            Songs.Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, ys[0], 0));
            foreach (int y in ys)
                Songs.Call(list, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 10, y, 0));
            Songs.Call(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10, ys[ys.Length - 1], 0));
        }

        /// <summary>Paints the list as its window would, on a bitmap</summary>
        static void Paint(FrameContainer list)
        {
            using (Bitmap bitmap = new Bitmap(list.Width, list.Height))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The tests that paint assert nothing about pixels; painting only has to finish
                // without throwing.
                Songs.Call(list, "OnPaint", new PaintEventArgs(g, list.ClientRectangle));
            }
        }

        [Fact]
        public void AllSongsListsEverySongAlphabetically()
        {
            Start();
            // This extra title is expected after every other title, as the last entry.
            AddSong("y.mp3", Songs.Frames(new[] { "\u00ffes", "Gamma", "Yes", "Pop", "2005", "1" })); // in upper case its first letter is above code 255

            Open("All Songs");

            // Titles come sorted, and each subtitle is the artist of the song above it.
            Assert.Equal(new[] { "Blue River", "Morning Song", "Zebra Crossing", "\u00ffes" }, Titles());
            Assert.Equal(new[] { "Alpha Band", "Alpha Band", "Beta Crew", "Gamma" }, Subtitles());
            Assert.Equal("All Songs", Browser.TitleBar.Text);
            Assert.True(Browser.FrameContainer.Alphabetic);
            FrameContainer list = Browser.FrameContainer;
            Paint(list);

            // Undocking lets the width be changed by hand; the letter header must then follow the
            // new width.
            list.Dock = DockStyle.None;
            list.Width += 40; // the letter headers span the wider list
            Paint(list);
            Assert.Equal(list.Width, list.Ordener.Width);
        }

        [Fact]
        public void AnAlbumListsItsSongsInTrackOrder()
        {
            Start();
            Open("Albums");
            // Album entries show "name (year)" with the artist as their subtitle.
            Assert.Equal(new[] { "First Light (2001)", "Night Drive (1999)" }, Titles());
            Assert.Equal(new[] { "Alpha Band", "Beta Crew" }, Subtitles());

            Open("First Light (2001)");

            // Inside an album, songs follow the track number (Morning Song is track 1) and not the
            // title.
            Assert.Equal(new[] { "Morning Song", "Blue River" }, Titles());
        }

        [Fact]
        public void AnArtistListsTheirAlbumsAndAnAlbumTheirSongs()
        {
            Start();
            Open("Artists");
            Assert.Equal(new[] { "Alpha Band", "Beta Crew" }, Titles());
            // Subtitles count songs, with "Song" singular for one.
            Assert.Equal(new[] { "2 Songs", "1 Song" }, Subtitles());

            Open("Alpha Band");
            Assert.Equal(new[] { "First Light" }, Titles());
            Assert.Equal(new[] { "2 Songs" }, Subtitles());

            Open("First Light");
            Assert.Equal(new[] { "Morning Song", "Blue River" }, Titles());
        }

        [Fact]
        public void AGenreListsItsSongs()
        {
            Start();
            Open("Genre");
            // Genres are sorted by name, and each shows its song count; the songs inside a genre
            // are sorted by title.
            Assert.Equal(new[] { "Jazz", "Rock" }, Titles());
            Assert.Equal(new[] { "1 Song", "2 Songs" }, Subtitles());

            Open("Rock");

            Assert.Equal(new[] { "Blue River", "Morning Song" }, Titles());
        }

        [Fact]
        public void AYearListsItsSongs()
        {
            Start();
            Open("Year");
            Assert.Equal(new[] { "1999", "2001" }, Titles());
            Assert.Equal(new[] { "1 Song", "2 Songs" }, Subtitles());

            Open("2001");

            Assert.Equal(new[] { "Blue River", "Morning Song" }, Titles());
        }

        [Fact]
        public void BackReturnsLevelByLevelToTheScrollPositionLeft()
        {
            Start();
            Open("Artists");
            // The scroll position left at a level is stored when a deeper level opens, and the
            // left button then names the level above.
            Browser.FrameContainer.ScrollPosition = 7;
            Open("Alpha Band");
            Assert.Equal("Artists", Browser.TitleBar.ButtonLeftText);

            ((MenuItem)Songs.Field(Main, "menuItem14")).PerformClick(); // Up One Level
            Assert.Equal(new[] { "Alpha Band", "Beta Crew" }, Titles());
            Assert.Equal("Artists", Browser.TitleBar.Text);
            // Going up restores the stored scroll of 7 rather than starting again at the top.
            Assert.Equal(7, Browser.FrameContainer.ScrollPosition);

            Songs.Call(Main, "ButtonLeftClick", Browser.TitleBar, System.EventArgs.Empty); // the title bar's left button
            Assert.Equal("Media Power - Music", Browser.TitleBar.Text);
            // From Artists the left button returns to the top menu, which has five entries.
            Assert.Equal(5, Titles().Length);
        }

        [Fact]
        public void DraggingScrollsAndAClickWithoutADragOpensTheEntry()
        {
            Start();
            FrameContainer list = Browser.FrameContainer;
            // The height of one entry, used below to size the list and to aim at the second entry.
            int height = list.Items.Height;

            Songs.Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 100, 0));
            Songs.Call(list, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 10, 60, 0));
            Songs.Call(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10, 60, 0));
            // Moving the pointer up 40 pixels scrolls the list by 40, and because the pointer
            // moved, releasing it opens nothing.
            Assert.Equal(40, list.ScrollPosition);
            Assert.Equal("Media Power - Music", Browser.TitleBar.Text);

            list.ScrollPosition = 0;
            Drag(list, 100, 115); // 15 pixels past the top: it springs back
            // Waits, up to the limit of 1000, until the scroll effect timer has stopped.
            Pump(() => !list.Scroll_Effect.Enabled, 1000);
            Assert.Equal(0, list.ScrollPosition);

            list.Dock = DockStyle.None;
            list.Height = height; // room for one entry, so a fling glides
            list.ScrollPosition = 50;
            Drag(list, 100, 120, 140); // a fling down whose first step passes the top: it stops there
            // A single timer tick is enough: the glide stops at the top instead of passing it, and
            // the timer is switched off.
            Songs.Call(list, "MoveContainer_Tick", list, System.EventArgs.Empty);
            Assert.Equal(0, list.ScrollPosition);
            Assert.False(list.Scroll_Effect.Enabled);

            list.ScrollPosition = 0;
            // A move with no button pressed comes before the press, so it must not count as the
            // start of a drag.
            Songs.Call(list, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 10, 5, 0)); // the pointer passing over
            // With the scroll at 0, y = height + 5 falls inside the second top-menu entry, Albums.
            Songs.Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, height + 5, 0));
            Songs.Call(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10, height + 5, 0));
            Assert.Equal("Albums", Browser.TitleBar.Text);
        }

        [Fact]
        public void TheSearchBarJumpsToALettersFirstEntry()
        {
            Start();
            Open("All Songs");
            FrameContainer list = Browser.FrameContainer;
            VerticalSearchBar bar = (VerticalSearchBar)Songs.Field(Browser, "SearchBar");
            list.Dock = DockStyle.None;
            list.Height = list.Items.Height; // room for one entry, so the list can scroll to the last
            bar.AllignSearch();
            // The bar is split into 26 equal bands, one per letter, and the press lands one pixel
            // into the M band.
            float letter = bar.Height / 26f;

            Songs.Call(bar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, (int)(letter * ('M' - 'A') + 1), 0));

            // The expected scroll passes the B header and its one entry (Blue River) and stops at
            // the M header.
            Assert.Equal(list.Items.Height + list.OrdenerHeight, list.ScrollPosition); // under "B" and its entry

            // A drag above the bar maps to no letter, so the scroll stays where the press put it.
            Songs.Call(bar, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 5, -(int)(letter * 2), 0)); // dragged above the bar: no letter
            Assert.Equal(list.Items.Height + list.OrdenerHeight, list.ScrollPosition);
        }

        [Fact]
        public void AnEmptyListShowsEmptyAndAClickOnItOpensNothing()
        {
            // The library starts empty; the shown window lets Refresh paint the empty list.
            Start(withSongs: false);
            Main.Show();
            Open("All Songs");
            FrameContainer list = Browser.FrameContainer;

            list.Refresh();
            Songs.Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            Songs.Call(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));

            Assert.Empty(Titles());
            // A click on the empty list opens nothing, and the title stays the same.
            Assert.Equal("All Songs", Browser.TitleBar.Text);
        }

        [Fact]
        public void FrameListFindsALettersFirstEntryAndCountsTheLettersBefore()
        {
            // Builds the list on its own, with no program around it.
            FrameContainer list = new FrameContainer(new System.ComponentModel.Container());
            FrameList items = list.Items;
            Frame_Song[] frames = new Frame_Song[5];
            string[] titles = { "", "apple", "Avocado", "cherry", "Melon" }; // a tag's empty artist or genre is an empty title
            for (int i = 0; i < frames.Length; i++)
            {
                frames[i] = new Frame_Song();
                frames[i].Title = titles[i];
            }
            items.Add(frames);

            // Find returns the index of the first title starting with the letter,
            // case-insensitively, and -1 when there is none; the empty title at index 0 never
            // matches.
            Assert.Equal(1, items.Find('A'));
            Assert.Equal(3, items.Find('C'));
            Assert.Equal(-1, items.Find('B'));
            // CountTo counts the distinct first letters before the given one: none before A, two
            // (A, C) before M, three (A, C, M) before Z.
            Assert.Equal(0, items.CountTo('A'));
            Assert.Equal(2, items.CountTo('M'));
            Assert.Equal(3, items.CountTo('Z'));
            // Headers are painted only in alphabetic mode, which needs the font set before
            // painting.
            list.Alphabetic = true;
            items.Font = SystemFonts.DefaultFont;
            Paint(list);

            items.Clear();
            // After Clear no letters remain to count.
            Assert.Equal(0, items.CountTo('Z'));
        }

        [Fact]
        public void LoggerGoesBackToThePreviousFillerAndItsScroll()
        {
            // The logger keeps a stack of fill callbacks with their names; SetLatestScroll stores
            // the scroll for the level added last.
            ContainerFillerLogger logger = new ContainerFillerLogger();
            FrameContainer list = new FrameContainer(new System.ComponentModel.Container());
            string filled = "";
            logger.Add((f, refresh, log) => filled += "base;", null, "Base");
            logger.SetLatestScroll(30);
            logger.Add((f, refresh, log) => filled += "artists;", new Frame_Song(), "Artists");
            // GetUpperName names the level below the newest one.
            Assert.Equal("Base", logger.GetUpperName());

            logger.UpOneLevel(list);
            Assert.Equal("base;", filled);
            // Going up reruns Base's filler and puts back the scroll stored for it.
            Assert.Equal(30, list.ScrollPosition);
            Assert.Equal("", logger.GetUpperName());

            logger.UpOneLevel(list); // at the base it stays there
            // At the base level, going up runs the base filler again.
            Assert.Equal("base;base;", filled);
        }
    }
}
