/*
 * Paints a virtually scrolled list of FrameList bitmaps straight onto the panel, optionally
 * putting an alphabetic header strip before each letter group. ScrollPosition is the pixel offset
 * of the content top. Mouse drags change it directly, a release either clicks the tapped item or
 * starts an animation, and the Scroll_Effect timer moves it on each tick. Every change ends in
 * Draw, which works out the visible row range from ScrollPosition and redraws only those rows.
 * Each new animation disposes the timer and creates a fresh one.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace iMulator
{
    public class FrameContainer : Panel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

        public event EventHandler OnFrameChange;
        private FrameList p_Items;
        /// <summary>
        /// Replacing the list raises OnFrameChange.
        /// </summary>
        public FrameList Items { get { return p_Items; } set { p_Items = value; if (OnFrameChange != null) OnFrameChange(this, EventArgs.Empty); } }
        private int p_OrdernerHeight;
        /// <summary>
        /// Drops the cached header bitmap so that it is rebuilt at the new height. It then shrinks
        /// bold Tahoma from 20 in steps of 0.5 until the sample string's measured height fits,
        /// disposing each discarded font. The height must be positive, because otherwise the loop
        /// goes down to size 0, which Font rejects.
        /// </summary>
        public int OrdenerHeight { get { return p_OrdernerHeight; } set { p_OrdernerHeight = value; if (Ordener != null) { Ordener.Dispose(); Ordener = null; } Bitmap bmp = new Bitmap(1, 1); Graphics g = Graphics.FromImage(bmp); Font s = new Font("Tahoma", 20, FontStyle.Bold); SizeF sz = g.MeasureString("WAJOOOH!!", s); while (sz.Height > OrdenerHeight) { using (Font old = s) s = new Font("Tahoma", old.Size - 0.5F, FontStyle.Bold); sz = g.MeasureString("WAJOOOH!!", s); } g.Dispose(); bmp.Dispose(); if (OrdenerFont != null) OrdenerFont.Dispose(); OrdenerFont = s; } }
        private Font OrdenerFont { get { return p_OrdenerFont; } set { p_OrdenerFont = value; } }
        private Font p_OrdenerFont;
        /// <summary>
        /// Public so that FrameBrowser can stop it. Every animation replaces this instance.
        /// </summary>
        public Timer Scroll_Effect;
        /// <summary>
        /// Pixels per tick. A fling treats it as a velocity that friction wears down, while a
        /// snap-back keeps it fixed.
        /// </summary>
        private float Scroll_Effect_Step;
        private int Scroll_Effect_Destination;
        public bool Alphabetic { get { return p_Alphabetical; } set { p_Alphabetical = value; } }

        public float ScrollFriction { get { return p_ScrollFriction; } set { p_ScrollFriction = value; } }

        public int ScrollPosition { get { return p_ScrollPosition; } set { p_ScrollPosition = value; } }

        public byte Alpha { get { return p_Alpha; } set { p_Alpha = value; } }

        /// <summary>
        /// Last pointer Y during a drag. DeltaY and DeltaY2 hold the last two move distances, and
        /// their average becomes the fling speed.
        /// </summary>
        private int Y;
        private int CursorLocationY_OnDown;
        private int DeltaY;
        private int DeltaY2;
        private bool p_Alphabetical;
        private float p_ScrollFriction;
        private int p_ScrollPosition;
        private byte p_Alpha;
        /// <summary>
        /// Cached header gradient, built lazily by DrawOrdener. It is discarded whenever the width
        /// or OrdenerHeight changes.
        /// </summary>
        public Bitmap Ordener;

        private int p_FrameHeight;

        /// <summary>
        /// Pushes the value into Items when the list already exists. In the constructor the list
        /// does not exist yet, so FrameList receives the height as a constructor argument instead.
        /// </summary>
        public int FrameHeight { get { return p_FrameHeight; } set { p_FrameHeight = value; if (Items != null) Items.Height = value; } }

        public FrameContainer(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            this.FrameHeight = 70;
            this.Items = new FrameList(this.FrameHeight, this.Width);
            // The header height scales with the row height: 25 × 70 / 70 = 25, and a row height of
            // 140 would give 50.
            this.OrdenerHeight = System.Convert.ToInt32(Math.Round((25.0F * (this.FrameHeight / 70.0F))));
            this.Alphabetic = false;
            this.ScrollPosition = 0;
            this.ScrollFriction = 0.1f;
            this.Scroll_Effect = new Timer();
        }

        /// <summary>
        /// Draws at once through CreateGraphics instead of invalidating and waiting for a paint
        /// message.
        /// </summary>
        public override void Refresh()
        {
            Draw();
        }

        public int ContentHeight()
        {
            int total = this.Items.Count * this.Items.Height;
            // For example, 10 items of height 70 with CountTo 3 and header height 25 give 700 + 75
            // = 775.
            if (Alphabetic) total += this.Items.CountTo(Convert.ToChar(96)) * OrdenerHeight;
            return total;
        }

        private void Draw()
        {
            if (!this.Visible) return; // a hidden control's window is made when it is shown
            using (Graphics g = this.CreateGraphics()) Draw(g);
        }

        private void Draw(Graphics g)
        {
            // Starts one row above the first visible row and ends two rows past the bottom. With
            // ScrollPosition 350, Height 616 and rows of 70, Start is 4 and End is 966 / 70 + 2 =
            // 15.
            int Start = ScrollPosition / Items.Height - 1;
            int End = (ScrollPosition + this.Height) / Items.Height + 2;

            Start = (Start > Items.Count - 1) ? Items.Count - 1 : Start;
            Start = (Start < 0) ? 0 : Start;
            char Alpha;
            if (Alphabetic && Items.Count > 0)
            {
                Alpha = (this.Items.Get(Start).Title != "") ? ((Frame_Song)this.Items.Get(Start)).Title.ToUpper()[0] : (char)0;
                // Headers above the first visible item push rows down, so that many header heights
                // are converted into whole rows and taken off. With CountTo 3, 3 × 25 / 70 = 1
                // row.
                Start -= Items.CountTo(Alpha) * OrdenerHeight / Items.Height;
                if (End < Items.Count && Items.Get(End - 1).Title != "")
                    End -= Items.CountTo(((Frame_Song)Items.Get(End - 1)).Title.ToUpper()[0]) * OrdenerHeight / Items.Height;
            }
            // The adjustments above can push either bound outside the list, so both bounds are
            // clamped again to 0..Count.
            Start = (Start > Items.Count) ? Items.Count : Start;
            Start = (Start < 0) ? 0 : Start;
            End = (End > Items.Count) ? Items.Count : End;
            End = (End < 0) ? 0 : End;
            // A drag past the top makes ScrollPosition negative, and the gap above the first row
            // is filled with the list background.
            if (ScrollPosition < 0) using (SolidBrush brush = new SolidBrush(this.Items.BackgroundColor)) g.FillRectangle(brush, 0, 0, this.Width, -ScrollPosition);
            int ContentHeight = this.ContentHeight() - ScrollPosition;
            // Fills the area below the end of the content when the list ends inside the view.
            if (ContentHeight < this.Height) using (SolidBrush brush = new SolidBrush(this.Items.BackgroundColor)) g.FillRectangle(brush, 0, ContentHeight, this.Width, this.Height - ContentHeight);
            char cAlpha = (char)0;            
            // Seeds the group letter from the row just above Start, so that a group begun above
            // the range does not get its header drawn again.
            if (Start > 0 && this.Items.Get(Start - 1).Title != "") cAlpha = char.ToUpper(this.Items.Get(Start - 1).Title[0]);            
            for (int i = Start; i < End; i++)
            {
                int y = i * Items.Height;
                y -= ScrollPosition;
                if (Alphabetic && this.Items.Get(i).Title != "")
                {
                    // The row moves down by the headers of all earlier groups. A header is drawn
                    // only when the letter rises above the last one seen, and every titled row
                    // then sits one header height lower.
                    y += this.Items.CountTo(char.ToUpper(this.Items.Get(i).Title[0])) * OrdenerHeight;
                    if (cAlpha < char.ToUpper(this.Items.Get(i).Title[0]))
                    {
                        DrawOrdener(g, y, "\"" + char.ToUpper(this.Items.Get(i).Title[0]) + "\"");
                        cAlpha = char.ToUpper(this.Items.Get(i).Title[0]);
                    }
                    y += OrdenerHeight;
                }
                g.DrawImage(Items.GetBitmap(i), 0, y);
            }            
        }

        private void DrawOrdener(Graphics _graphics, int _position, string _text)
        {
            if (Ordener == null)
            {
                Ordener = new Bitmap(this.Width, OrdenerHeight);
                Graphics g = Graphics.FromImage(this.Ordener);
                Color darkColor = Color.FromArgb(156, 169, 175);
                Color lightColor = Color.FromArgb(185, 194, 199);
                // Works channel by channel only because each light channel is at least the dark
                // one, so there is no borrow. The result is R 29, G 25, B 24, with alpha 0.
                Color difference = Color.FromArgb(lightColor.ToArgb() - darkColor.ToArgb());
                byte red = 0;
                byte green = 0;
                byte blue = 0;
                float fraction = 0.0F;
                for (int i = 0; i < OrdenerHeight; i++)
                {
                    // The rows run from (185,194,199) upward. With a height of 25, row 24
                    // (fraction 0.96) gets red 185 + 29 × 0.96 ≈ 212.
                    fraction = (float)i / OrdenerHeight;
                    red = (byte)(lightColor.R + difference.R * fraction);
                    green = (byte)(lightColor.G + difference.G * fraction);
                    blue = (byte)(lightColor.B + difference.B * fraction);
                    using (Pen pen = new Pen(Color.FromArgb(red, green, blue), 1)) g.DrawLine(pen, 0, i, this.Width, i);
                }
                g.Dispose();
            }
            _graphics.DrawImage(Ordener, 0, _position);
            _graphics.DrawString(_text, OrdenerFont, Brushes.White, 0, _position);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Draw(e.Graphics);
            base.OnPaint(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Only a drag with a button held scrolls. Moving the pointer down lowers
            // ScrollPosition, so the content follows the pointer.
            if (e.Button == MouseButtons.None) { base.OnMouseMove(e); return; }
            this.ScrollPosition -= e.Y - Y;
            Draw();
            DeltaY2 = DeltaY;
            DeltaY = e.Y - Y;
            Y = e.Y;
            base.OnMouseMove(e);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Y = e.Y;
            CursorLocationY_OnDown = Y;
            // A press halts any running fling or snap-back.
            Scroll_Effect.Enabled = false;
            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            int ContentHeight = this.ContentHeight();
            // A move under 10 px counts as a tap. Y is the last drag position, which is the press
            // position if the pointer never moved.
            if (Delta(CursorLocationY_OnDown, Y) < 10)
            {
                Scroll_Effect.Enabled = false;
                int TotalValue = this.ScrollPosition + Y;
                if (this.Alphabetic)
                {
                    // Scans characters from 137 down to 33 for the first group whose top lies
                    // above the tap, then removes that group's header and all earlier headers. For
                    // example, group top 2 × 70 + 2 × 25 = 190 is below 300, so the tap value 300
                    // becomes 300 − 50 − 25 = 225, which is row 3.
                    for (int i = 137; i >= 33; i--)
                    {
                        int  cH = this.Items.Find(Convert.ToChar(i));
                        if (cH == -1) continue;
                        cH *= Items.Height;
                        cH += this.Items.CountTo(Convert.ToChar(i)) * OrdenerHeight;                            
                        if (cH < TotalValue)
                        {
                            TotalValue -= this.Items.CountTo(Convert.ToChar(i)) * this.OrdenerHeight;
                            TotalValue -= this.OrdenerHeight;
                            break;
                        }
                    }
                }
                int ItemPos = TotalValue / Items.Height;
                // A value past the end selects the last item. A negative one, such as a tap in the
                // header above the first row, clicks nothing.
                ItemPos = (ItemPos >= Items.Count) ? Items.Count - 1 : ItemPos;
                if (ItemPos >= 0)
                {
                    Frame f = this.Items.Get(ItemPos);
                    f.Click(f, true, true);
                }
                
            }
            else
            {
                // On release after a drag, the list snaps back to 0 if it is overscrolled at the
                // top. If it is past the bottom, it snaps to the last full screen, or to 0 when
                // the content is shorter than the view. Otherwise it flings.
                if (ScrollPosition < 0)
                    MoveContainerToTop(0, 100, 10);
                else if (ContentHeight - ScrollPosition < this.Height)
                {
                    if (ContentHeight < this.Height) MoveContainerToTop(0, 100, 10);
                    else MoveContainerToTop(ContentHeight - this.Height, 100, 10);
                }
                else
                    MoveContainter((DeltaY + DeltaY2) / 2);
            }
            base.OnMouseUp(e);
        }

        private void MoveContainerToTop(int LocationY, int Milliseconds, int steps)
        {
            if (Milliseconds == 0)
                this.ScrollPosition = -LocationY;
            else
            {
                Scroll_Effect.Dispose();
                Scroll_Effect = new Timer();
                Scroll_Effect.Interval = Milliseconds / steps;
                Scroll_Effect_Destination = LocationY;
                // Integer division plus a ±1 keeps the step nonzero. From −80 to 0 in 10 steps: −8
                // − 1 = −9, negated to 9 px per 10 ms tick. From 5 to 0 the step is −1.
                Scroll_Effect_Step = -((ScrollPosition - LocationY) / steps + ((ScrollPosition < LocationY) ? -1 : 1));
                Scroll_Effect.Tick += new EventHandler(MoveContainerToTop_Tick);
                Scroll_Effect.Enabled = true;
            }
        }

        private void MoveContainter(float speed)
        {
            Scroll_Effect.Dispose();
            Scroll_Effect = new Timer();
            Scroll_Effect.Tick += new EventHandler(MoveContainer_Tick);
            // Flings tick every 15 ms, and the speed is the average of the last two drag deltas in
            // pixels per tick.
            Scroll_Effect.Interval = 15;
            Scroll_Effect_Step = speed;
            Scroll_Effect.Enabled = true;
        }
        
        private void MoveContainer_Tick(object sender, EventArgs e)
        {
            int ContentHeight = this.ContentHeight();
            // The fling stops at either end instead of overshooting.
            if (ScrollPosition - Scroll_Effect_Step < 0)
            {
                Scroll_Effect.Enabled = false;
                ScrollPosition = 0;
            }
            else if (ContentHeight - ScrollPosition < this.Height)
            {
                Scroll_Effect.Enabled = false;
                ScrollPosition = ContentHeight - this.Height;
            }
            else
                ScrollPosition -= (int)Math.Round(Scroll_Effect_Step);
            // Friction shrinks the step toward zero each tick. With a step of 3 and friction 0.5,
            // the step goes 3, 2.5, 2 and onward, and the fling stops once it falls below 0.5.
            if (Math.Abs(Scroll_Effect_Step) < ScrollFriction)
                Scroll_Effect.Enabled = false;
            else
                if (Scroll_Effect_Step < 0)
                    Scroll_Effect_Step += ScrollFriction;
                else
                    Scroll_Effect_Step -= ScrollFriction;
            Draw();
        }

        private void MoveContainerToTop_Tick(object sender, EventArgs e)
        {
            // When the remaining gap is smaller than one step, the position lands exactly on the
            // destination and the timer stops.
            if (Math.Abs(Scroll_Effect_Destination - ScrollPosition) < Math.Abs(Scroll_Effect_Step))
            {
                ScrollPosition = Scroll_Effect_Destination;
                Scroll_Effect.Enabled = false;
            }
            else
                ScrollPosition += (int)Math.Round(Scroll_Effect_Step);
            Draw();
        }

        public int Delta(int x, int y)
        {
            return Math.Abs(x - y);
        }

        protected override void OnResize(EventArgs e)
        {
            this.Items.Width = this.Width;
            // Clears the items' Buffer and drops the header bitmap so that both are rebuilt at the
            // new width.
            this.Items.Buffer.Clear();
            if (Ordener != null) { Ordener.Dispose(); Ordener = null; }
            base.OnResize(e);
        }
    }

    
}
