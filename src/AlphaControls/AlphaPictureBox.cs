/*
 * Draws an image into a bitmap the size of the control, placed according to SizeMode, and copies
 * that bitmap to the screen. The same bitmap is exposed through IControlBackground so child
 * controls can blend against it. OnResize allocates the bitmap, so a resize has to happen before
 * the first paint. OnPaint fills the bitmap and then refreshes each child so it repaints against
 * the new content.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AlphaControls
{
    class AlphaPictureBox : Control, IControlBackground
    {
        private Image p_Background;
        public AlphaSizeMode SizeMode;
        private Image p_Image;

        public Image Image
        {
            get { return this.p_Image; }
            set { this.p_Image = value; }
        }

        public Image Background
        {
            get { return this.p_Background; }
        }

        /// <summary>
        /// The old bitmap is disposed before it is replaced, so each resize keeps one buffer that
        /// matches the new size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (this.p_Background != null) this.p_Background.Dispose();
            this.p_Background = new Bitmap(base.Width, base.Height);

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = Graphics.FromImage(this.p_Background);
            // Stretch covers the whole buffer, so it skips this fill; the three listed modes can
            // leave uncovered areas that would otherwise keep the previous paint.
            if (this.SizeMode == AlphaSizeMode.Normal
            || this.SizeMode == AlphaSizeMode.Center
            || this.SizeMode == AlphaSizeMode.Fit2Win)
            {
                using (SolidBrush brush = new SolidBrush(base.BackColor)) graphics.FillRectangle(brush, 0, 0, base.Width, base.Height);
            }
            Rectangle rect;
            float heightScale, widthScale, scale;
            if (Image == null) { }
            else if (this.SizeMode == AlphaSizeMode.Normal)
            {
                graphics.DrawImage(Image, 0, 0);
            }
            else if (this.SizeMode == AlphaSizeMode.Stretch)
            {
                graphics.DrawImage(Image, 
                    new Rectangle(0, 0, base.Width, base.Height), 
                    new Rectangle(0, 0, Image.Width, Image.Height), 
                    GraphicsUnit.Pixel);
            }
            else if (this.SizeMode == AlphaSizeMode.Center)
            {
                // Centers the image at its own size: a 200x50 image in a 240x100 control lands at
                // (20, 25). An image larger than the control gets negative offsets and is cropped
                // evenly on both sides.
                rect = new Rectangle(
                    (base.Width - Image.Width) / 2, 
                    (base.Height - Image.Height) / 2, 
                    Image.Width, Image.Height
                    );
                graphics.DrawImage(Image, 
                    rect,
                    new Rectangle(0, 0, Image.Width, Image.Height), 
                    GraphicsUnit.Pixel);
            }
            else if (this.SizeMode == AlphaSizeMode.Fit2Win)
            {
                // Takes the smaller of the two ratios so the whole image fits, then centers it: a
                // 480x360 image in a 240x320 control gives scale 0.5 and a 240x180 rect at (0,
                // 70).
                heightScale = (float)base.Height / Image.Height;
                widthScale = (float)base.Width / Image.Width;
                scale = widthScale;
                if (heightScale < widthScale)
                {
                    scale = heightScale;
                }
                rect = new Rectangle((int)((base.Width - Image.Width * scale) / 2f), 
                    (int)((base.Height - Image.Height * scale) / 2f), 
                    (int)(Image.Width * scale), 
                    (int)(Image.Height * scale)
                    );
                graphics.DrawImage(Image, 
                    rect, 
                    new Rectangle(0, 0, Image.Width, Image.Height), 
                    GraphicsUnit.Pixel);
            }
            graphics.Dispose();
            e.Graphics.DrawImage(this.p_Background, 0, 0);
            // Children read Background while painting, so each one is refreshed only after the
            // buffer is up to date.
            foreach (Control control in base.Controls)
            {
                control.Refresh();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        public AlphaPictureBox()
        {
            this.SizeMode = AlphaSizeMode.Fit2Win;
        }
    }
}
