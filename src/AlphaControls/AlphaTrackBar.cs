/*
 * A horizontal slider control that paints its whole surface itself and turns mouse presses and
 * drags into a Position between Minimum and Maximum. OnPaint fills the background with BackColor,
 * or with the slice of the parent's Background image behind the control when BackColor is
 * transparent. It then draws a gray track, a white filled part up to the thumb and the thumb
 * bitmap, blending the parent background in before or after these as Blend chooses. The thumb
 * image exists only once ImageFolder is set; until then ThumbWidth is 0 and no thumb is drawn.
 * MoveTo and OnPaint use the same mapping between pixels and positions, in opposite directions.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;



namespace AlphaControls
{
    class AlphaTrackBar : Control
    {
        #region Properties

        /// <summary>
        /// Opacity for blending the parent background, used as Alpha / 255; 0 turns blending off in
        /// both Blend modes.
        /// </summary>
        public byte Alpha { get; set; }

        /// <summary>
        /// Back blends before the track and thumb are drawn, so they stay on top; All blends after
        /// them, so it covers them too.
        /// </summary>
        public AlphaBlendType Blend { get; set; }

        public int Minimum { get; set; }

        public int Maximum { get; set; }

        public int Position
        {
            get { return p_Position; }
            // The setter does not clamp to Minimum..Maximum and raises no PositionChanged; only
            // MoveTo clamps and notifies.
            set { p_Position = value; this.Invalidate(); }
        }

        public string ImageFolder
        {
            get { return p_ImageFolder; }
            set
            {
                p_ImageFolder = value;
                // The folder must hold TrackBar_Thumb.jpg, or the FileStream constructor throws;
                // p_ImageFolder is already assigned by then.
                using (FileStream f = new FileStream(Path.Combine(value, "TrackBar_Thumb.jpg"), FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Copying the file into a MemoryStream lets the using block close the file
                    // while the Bitmap keeps its own stream.
                    p_Thumb = new Bitmap(new MemoryStream(new BinaryReader(f).ReadBytes((int)f.Length))); // a bitmap reads its stream for as long as it lives
                }
                this.Invalidate();
            }
        }

        public event EventHandler PositionChanged;

        #endregion Properties

        private int p_Position;
        private string p_ImageFolder;
        private Bitmap p_Thumb;

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // The parent's image is used only when the parent implements IControlBackground;
            // otherwise no image is drawn or blended.
            IControlBackground parent = this.Parent as IControlBackground;
            Image background = (parent != null) ? parent.Background : null;

            if (this.BackColor != Color.Transparent)
            {
                using (SolidBrush brush = new SolidBrush(this.BackColor)) g.FillRectangle(brush, 0, 0, this.Width, this.Height);
            }
            else if (background != null)
            {
                // The source rectangle starts at this control's Location, so the part of the
                // parent's image that lies behind the control is copied.
                g.DrawImage(background, new Rectangle(0, 0, Width, Height), new Rectangle(Location.X, Location.Y, Width, Height), GraphicsUnit.Pixel);
            }

            if (this.Blend == AlphaBlendType.Back && this.Alpha != 0 && background != null)
            {
                g.AlphaBlend(background, this.Alpha, this.Location);
            }

            int thumbWidth = ThumbWidth();
            // Maps Position onto 0..Width - thumbWidth; the long cast keeps the product from
            // overflowing. Width 200, thumb 40, range 0..100, Position 25: x = 25 * 160 / 100 =
            // 40. When Maximum is not above Minimum the thumb stays at 0.
            int x = (Maximum > Minimum) ? (int)((long)(Position - Minimum) * (Width - thumbWidth) / (Maximum - Minimum)) : 0;
            // The 4-pixel track runs from half a thumb in from each side, so its ends meet the
            // thumb centre at both extremes.
            g.FillRectangle(Brushes.Gray, thumbWidth / 2, Height / 2 - 2, Width - thumbWidth, 4);
            // The white part has length x, so it ends at x + thumbWidth / 2, the thumb centre: 20
            // + 40 = 60 in the example above.
            g.FillRectangle(Brushes.White, thumbWidth / 2, Height / 2 - 2, x, 4);
            if (p_Thumb != null)
            {
                // The thumb is drawn at four fifths of the height, with a tenth of the height left
                // above it.
                g.DrawImage(p_Thumb, new Rectangle(x, Height / 10, thumbWidth, Height - Height / 5), new Rectangle(0, 0, p_Thumb.Width, p_Thumb.Height), GraphicsUnit.Pixel);
            }

            if (this.Blend == AlphaBlendType.All && this.Alpha != 0 && background != null)
            {
                g.AlphaBlend(background, this.Alpha, this.Location);
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Left empty so no separate background erase happens; OnPaint draws the whole background
        /// itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            MoveTo(e.X);
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Only a drag with a button held moves the thumb; hovering leaves it where it is.
            if (e.Button != MouseButtons.None)
            {
                MoveTo(e.X);
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Moves the thumb under the pointer and tells who listens
        /// </summary>
        private void MoveTo(int x)
        {
            int thumbWidth = ThumbWidth();
            // The inverse of OnPaint's mapping, shifted by half a thumb so the thumb centre lands
            // under the pointer. Width 200, thumb 40, range 0..100, x = 100: (100 - 20) * 100 /
            // 160 = 50. Math.Max keeps the divisor at least 1 when the thumb fills the control.
            int position = Minimum + (int)Math.Round((float)(x - thumbWidth / 2) * (Maximum - Minimum) / Math.Max(1, Width - thumbWidth));
            Position = Math.Max(Minimum, Math.Min(Maximum, position));
            // Paints at once, so the thumb has moved before the handlers run.
            this.Update();
            // Raised on every press or drag step, even when the position did not change.
            if (PositionChanged != null)
                PositionChanged(this, EventArgs.Empty);
        }

        private int ThumbWidth()
        {
            if (p_Thumb == null) return 0;
            // Scales the image to the thumb height Height - Height / 5 and keeps its aspect:
            // Height 50 and a 30x60 image give 30 * 40 / 60 = 20.
            return p_Thumb.Width * (Height - Height / 5) / p_Thumb.Height;
        }

        public enum AlphaBlendType { All, Back }

        public AlphaTrackBar()
        {
            // Allows BackColor to be Transparent, which is the case in which OnPaint copies the
            // parent's image instead of filling with a colour.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.Alpha = 0;
            Blend = AlphaBlendType.Back;
            Minimum = 0;
            Maximum = 100;
        }
    }
}
