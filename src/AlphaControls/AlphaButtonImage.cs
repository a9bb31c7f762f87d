/*
 * Paints a control that draws its image stretched to its own size, then passes the parent's
 * background, its Alpha value and its location to GraphicsExtension.AlphaBlend. All of this is
 * composed in an off-screen bitmap that is copied to the screen in one call. The blend runs only
 * when the parent implements IControlBackground and has a Background; AlphaPictureBox fills that
 * bitmap before it refreshes its children. Mouse down and up set the pushed flag and invalidate
 * the control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AlphaControls
{
    class AlphaButtonImage : Control
    {
        private bool pushed;
        private Image image = null;
        private byte alpha;

        public Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                this.image = value;
            }
        }

        public byte Alpha
        {
            get
            {
                return this.alpha;
            }
            set
            {
                this.alpha = value;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.pushed = true;
            base.Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.pushed = false;
            base.Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Bitmap bitmap = new Bitmap(base.Width, base.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // The image goes down first, scaled from its full size to the control's size,
                    // so the blend step below works on top of it.
                    if (Image != null) graphics.DrawImage(Image, new Rectangle(0, 0, base.Width, base.Height), new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                    // A MissingMethodException from the blend is rethrown as
                    // PlatformNotSupportedException, so a device without the AlphaBlend feature
                    // fails with a clear message.
                    try
                    {
                        IControlBackground background = Parent as IControlBackground;
                        if (((background != null) && (background.Background != null)))
                        {
                            GraphicsExtension.AlphaBlend(graphics,
                                background.Background, 
                                Alpha,
                                base.Location);
                        }
                    }
                    catch (MissingMethodException e2) { throw new PlatformNotSupportedException("AlphaBlend is not a supported GDI feature on this device", e2); }
                }
                e.Graphics.DrawImage(bitmap, 0, 0);
            }
        }

        /// <summary>
        /// Left empty so the default background erase does not run; OnPaint covers the whole client
        /// area, and erasing first would cause flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
