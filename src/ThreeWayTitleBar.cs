/*
 * Draws a title bar with optional left and right image buttons and three centered text lines over
 * a background image read from a file path: artist on top, title in the middle, album at the
 * bottom. All layout scales from an 80-pixel design height: scale is Height / 80, button hit zones
 * are 110 * scale wide and button images are drawn 100 * scale wide. OnResize picks fonts that fit
 * the height, OnMouseUp maps clicks to the two button events, and Repaint(Graphics) reloads every
 * image from disk on each paint. Only Text and the button text setters invalidate; other property
 * changes show after Repaint() is called.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace iMulator
{
    public class ThreeWayTitleBar : UserControl
    {
        private EventHandler p_ButtonLeftClick;
        private EventHandler p_ButtonRightClick;
        private string p_Text = "";
        private Point p_MousePoint;
        private string p_BackgroundImage;
        private string p_ButtonLeftImage;
        private bool p_ButtonLeftVisible;
        private string p_ButtonRightImage;
        private bool p_ButtonRightVisible;
        private string p_Artist;
        private string p_Title;
        private string p_Album;
        private Font p_Font;
        private Font p_ButtonFont;

        /// <summary>
        /// Hides Control.BackgroundImage with a file path string. Nothing is painted at all unless
        /// this path names an existing file.
        /// </summary>
        public new string BackgroundImage
        {
            get { return p_BackgroundImage; }
            set { p_BackgroundImage = value; }
        }

        public string ButtonLeftImage
        {
            get { return p_ButtonLeftImage; }
            set { p_ButtonLeftImage = value; }
        }

        public bool ButtonLeftVisible
        {
            get { return p_ButtonLeftVisible; }
            set { p_ButtonLeftVisible = value; }
        }

        public string ButtonRightImage
        {
            get { return p_ButtonRightImage; }
            set { p_ButtonRightImage = value; }
        }

        public bool ButtonRightVisible
        {
            get { return p_ButtonRightVisible; }
            set { p_ButtonRightVisible = value; }
        }

        public string Artist
        {
            get { return p_Artist; }
            set { p_Artist = value; }
        }

        public string Title
        {
            get { return p_Title; }
            set { p_Title = value; }
        }

        public string Album
        {
            get { return p_Album; }
            set { p_Album = value; }
        }

        public string ButtonLeftText
        {
            get { return p_ButtonLeftText; }
            set
            {
                p_ButtonLeftText = value;
                Repaint();
            }
        }

        public string ButtonRightText
        {
            get { return p_ButtonRightText; }
            set
            {
                p_ButtonRightText = value;
                Repaint();
            }
        }

        // Event handling for this control
        #region Event Handling for Buttons
        public event EventHandler ButtonLeftClick
        {
            add { p_ButtonLeftClick += value; }
            remove { p_ButtonLeftClick -= value; }
        }

        public event EventHandler ButtonRightClick
        {
            add { p_ButtonRightClick += value; }
            remove { p_ButtonRightClick -= value; }
        }
        #endregion

        public override Font Font
        {
            get { return p_Font; }
            set { p_Font = value; }
        }

        public Font ButtonFont
        {
            get { return p_ButtonFont; }
            set { p_ButtonFont = value; }
        }

        public override string Text
        {
            get { return p_Text; }
            set
            {
                p_Text = value;
                Repaint();
            }
        }

        private string p_ButtonLeftText = "";
        private string p_ButtonRightText = "";

        // Constructor
        public ThreeWayTitleBar()
        {
            // These are only the starting fonts: InitializeComponent sets Size, which raises
            // OnResize and replaces both with fonts fitted to the height.
            Font = new Font(
                       "Tahoma", 12.0F, FontStyle.Bold);

            ButtonFont = new Font(
                       "Tahoma", 9.0F, FontStyle.Bold);
            
            InitializeComponent();

        }

        protected override void OnPaint(PaintEventArgs e) { Repaint(e.Graphics); }

        private Bitmap LoadImage(string location)
        {
            FileStream F;
            F = new FileStream(location, FileMode.Open, FileAccess.Read, FileShare.Read);
            MemoryStream M = new MemoryStream(new BinaryReader(F).ReadBytes((int)F.Length));
            F.Dispose();
            Bitmap Img = new Bitmap(M); // a bitmap reads its stream for as long as it lives
            return Img;
        }

        protected override void OnResize(EventArgs e)
        {
            // Shrinks a Tahoma bold font in 0.2-point steps from 12 until the sample line's height
            // times 2.8 fits the control, and uses that for the title. It then keeps shrinking
            // until the height times 4 fits, and uses that for the buttons. A Height of 56, for
            // example, allows lines up to 20 pixels for the title font and 14 for the button font.
            Font font = new Font("Tahoma", 12.0F, FontStyle.Bold);
            Bitmap bitmap = new Bitmap(1, 1);
            Graphics graphics = Graphics.FromImage(bitmap);
            SizeF size = graphics.MeasureString("WAJOOH!!", font);
            while (size.Height * 2.8f > Height)
            {
                font = new Font("Tahoma", font.Size - 0.2f, FontStyle.Bold);
                size = graphics.MeasureString("WAJOOH!!", font);
            }
            Font = font;
            while (size.Height * 4f > Height)
            {
                font = new Font("Tahoma", font.Size - 0.2f, FontStyle.Bold);
                size = graphics.MeasureString("WAJOOH!!", font);
            }
            ButtonFont = font;
            graphics.Dispose();
            bitmap.Dispose();
            base.OnResize(e);
        }

        // The size its parent gives it is in the parent's designer units: scale it with the parent
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // OR-ing in BoundsSpecified.Size makes the base scaling resize the control even when
            // the caller asked only for location.
            base.ScaleControl(factor, specified | BoundsSpecified.Size);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            p_MousePoint = new Point(e.X, e.Y);
            // At Height 80 the scale is 1, so the zones are x < 110 and x > Width - 110; at Height
            // 40 they shrink to 55 pixels. The left zone is tested first, so it wins if the zones
            // overlap on a narrow bar. A hidden button, or one with no handler, ignores the click.
            float scale = Height / 80f;
            int x = p_MousePoint.X;
            if (x < 110f * scale && ButtonLeftVisible && p_ButtonLeftClick != null)
            {
                p_ButtonLeftClick(this, EventArgs.Empty);
            }
            else if (x > Width - 110f * scale && ButtonRightVisible && p_ButtonRightClick != null)
            {
                p_ButtonRightClick(this, EventArgs.Empty);
            }
            base.OnMouseUp(e);
        }

        public void Repaint()
        {
            // Only invalidates; the drawing itself happens in the next OnPaint.
            Invalidate();
        }

        private void Repaint(Graphics graphics)
        {
            // File.Exists returns false for null, so a null path skips painting just as an empty
            // one does.
            if (BackgroundImage != "" && File.Exists(BackgroundImage))
            {
                Bitmap background = LoadImage(BackgroundImage);
                graphics.DrawImage(background, new Rectangle(0, 0, Width, Height), new Rectangle(0, 0, background.Width, background.Height), GraphicsUnit.Pixel);

                float scale = Height / 80f;
                SizeF textSize;
                if (ButtonLeftVisible)
                {
                    textSize = graphics.MeasureString(ButtonLeftText, ButtonFont);
                    // textSize is reused to hold the label's position: Height becomes a vertically
                    // centered y and Width becomes an x centered in the 110 * scale zone. At scale
                    // 1, a 40-pixel-wide label starts at x = 55 - 20 = 35.
                    textSize.Height = (int)(Height * 0.5 - textSize.Height * 0.5);
                    textSize.Width = (int)(110d * scale * 0.5 - textSize.Width * 0.5);
                    // The button image must exist whenever the button is visible, because
                    // LoadImage opens it without checking. Only its top-left 100x80 pixels are
                    // used, stretched to 100 * scale wide by the full height.
                    using (Bitmap image = LoadImage(ButtonLeftImage)) graphics.DrawImage(image, new Rectangle(0, 0, (int)(scale * 100f), Height), new Rectangle(0, 0, 100, 80), GraphicsUnit.Pixel);
                    graphics.DrawString(ButtonLeftText, ButtonFont, Brushes.White, textSize.Width, textSize.Height);
                }
                if (ButtonRightVisible)
                {
                    textSize = graphics.MeasureString(ButtonRightText, ButtonFont);
                    textSize.Height = (int)(Height * 0.5 - textSize.Height * 0.5);
                    // Mirrors the left label: the label is centered 55 * scale from the right
                    // edge.
                    textSize.Width = (int)(Width - 110d * scale * 0.5 - textSize.Width * 0.5);
                    using (Bitmap image = LoadImage(ButtonRightImage)) graphics.DrawImage(image, new Rectangle(Width - (int)(scale * 100f), 0, (int)(scale * 100f), Height), new Rectangle(0, 0, 100, 80), GraphicsUnit.Pixel);
                    graphics.DrawString(ButtonRightText, ButtonFont, Brushes.White, textSize.Width, textSize.Height);
                }

                Font smallFont = new Font("Tahoma", Font.Size - 1f, FontStyle.Regular);
                // Each line gets the width left between the two 100 * scale button areas, and the
                // title falls back to Text when Title is null.
                string artist = FitString(Artist, smallFont, Width - (int)(scale * 200f));
                string title = FitString(Title ?? Text, Font, Width - (int)(scale * 200f));
                string album = FitString(Album, smallFont, Width - (int)(scale * 200f));
                SizeF artistSize = graphics.MeasureString(artist, smallFont);
                SizeF titleSize = graphics.MeasureString(title, Font);
                SizeF albumSize = graphics.MeasureString(album, smallFont);
                // Each string is centered horizontally by its measured width; the title is also
                // centered vertically, and the album sits flush with the bottom edge.
                graphics.DrawString(artist, smallFont, Brushes.Gray, new RectangleF((Width - artistSize.Width) / 2f, 0f, artistSize.Width, artistSize.Height));
                graphics.DrawString(title, Font, Brushes.White, new RectangleF((Width - titleSize.Width) / 2f, (Height - titleSize.Height) / 2f, titleSize.Width, titleSize.Height));
                graphics.DrawString(album, smallFont, Brushes.Gray, new RectangleF((Width - albumSize.Width) / 2f, Height - albumSize.Height, albumSize.Width, albumSize.Height));
                smallFont.Dispose();
                background.Dispose();
            }
        }

        /// <summary>
        /// When Str is wider than MaxLength, drops one trailing character at a time until the rest
        /// plus the width of "..." fits, then appends the dots. For example, MaxLength 100 with
        /// dots 12 pixels wide trims the text to at most 88. A string that already fits is returned
        /// unchanged.
        /// </summary>
        private string FitString(string Str, Font Font, int MaxLength)
        {
            Bitmap bitmap = new Bitmap(1, 1);
            Graphics graphics = Graphics.FromImage(bitmap);
            SizeF size = graphics.MeasureString(Str, Font);
            float dotsWidth = graphics.MeasureString("...", Font).Width;
            if (size.Width > MaxLength)
            {
                while (size.Width + dotsWidth > MaxLength)
                {
                    Str = Str.Remove(Str.Length - 1, 1);
                    size = graphics.MeasureString(Str, Font);
                }
                Str += "...";
            }
            graphics.Dispose();
            bitmap.Dispose();
            return Str;
        }

        // Component Designer generated code
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designs the control at 440x80 for 192 DPI with DPI auto-scaling, so on another screen
        /// its size scales by that DPI divided by 192 and the height-based layout follows.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "TitleBar";
            this.Size = new System.Drawing.Size(440, 80);
            this.ResumeLayout(false);
        }
    }
}
