/*
 * Hosts the scrolling frame list beside a letter search bar, under a title bar. The constructor
 * sets a fresh logger and white items that show glyphs, and each letter picked on the search bar
 * scrolls the list to that letter's group.
 */
using System;
using System.Windows.Forms;
using System.Windows;
using System.Drawing;
namespace iMulator
{
    public partial class FrameBrowser : UserControl
    {
        public FrameContainer FrameContainer;
        public ThreeWayTitleBar TitleBar;
        public FrameBrowser()
        {
            InitializeComponent();
            this.Logger = new ContainerFillerLogger();
            this.FrameContainer.Items.BackgroundColor = Color.White;
            this.FrameContainer.Items.ShowGlyph = true;
        }

        private void SearchBar_OnCharacterSelect(object sender, char C)
        {
            int total = 0;
            // Stops any running fling so that it cannot overwrite the new position.
            this.FrameContainer.Scroll_Effect.Enabled = false;
            C = Convert.ToChar(C.ToString().ToUpper());
            // Walks down from the chosen letter to the nearest letter that has items, stopping
            // above '!'. Picking 'D' when there are no D titles but some C titles lands on C.
            for (int i = C; i > Convert.ToChar("!"); i--)
            {
                C = Convert.ToChar(i);
                if (this.FrameContainer.Items.Find(C) != -1) break;
            }
            // The offset is the group's item index times the row height, plus one header height
            // per CountTo. With index 4, height 70, CountTo 2 and header 25, that gives 330. A
            // Find result of -1 makes the total negative, and the clamp below turns it into 0.
            total += this.FrameContainer.Items.Find(C) * this.FrameContainer.Items.Height;
            total += this.FrameContainer.Items.CountTo(C) * this.FrameContainer.OrdenerHeight;
            if (total > this.FrameContainer.ContentHeight() - this.FrameContainer.Height)
                total = this.FrameContainer.ContentHeight() - this.FrameContainer.Height;
            if (total < 0)
                total = 0;
            this.FrameContainer.ScrollPosition = total;
            FrameContainer.Refresh();
        }

        private void FrameBrowser_Resize(object sender, EventArgs e)
        {
            
        }
    }
}
