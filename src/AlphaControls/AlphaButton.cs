/*
 * Draws a button-like control that does its own painting. Mouse down and mouse up flip a pushed
 * flag and request a repaint. The paint handler builds a two-half gradient, a white border and
 * centred text in an offscreen bitmap, then copies that bitmap to the screen. When the parent
 * implements IControlBackground, the parent's background is blended into the bitmap using Alpha
 * and the control's location.
 */
using System;

namespace AlphaControls
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using iMulator;

    internal class AlphaButton : Control
    {
        /// <summary>
        /// Only true between mouse down and mouse up; OnPaint reads it to swap which half gets the
        /// dark gradient.
        /// </summary>
        private bool pushed;
        private byte alpha;

        public byte Alpha
        {
            get { return this.alpha; }
            set { this.alpha = value; }
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Invalidate queues a repaint so the pressed look shows at once instead of waiting for
            // some unrelated paint.
            this.pushed = true;
            this.Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.pushed = false;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is drawn into a bitmap the size of the control and copied with one
            // DrawImage call at the end, so half-drawn states never reach the screen.
            using (Bitmap bitmap = new Bitmap(base.Width, base.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    Rectangle upperRectangle = new Rectangle(0, 0, base.ClientSize.Width, base.ClientSize.Height / 2);
                    // Each half is ClientSize.Height / 2 rows tall; with an odd height such as 25,
                    // both halves are 12 rows and the lower one starts at row 12.
                    Rectangle lowerRectangle = new Rectangle(0, upperRectangle.Height, base.ClientSize.Width, base.ClientSize.Height / 2);
                    if (this.pushed)
                    {
                        g.GradientFill(upperRectangle, Color.FromArgb(0x00, 0x00, 0x0b), Color.FromArgb(0x20, 0x20, 0x20), GraphicsExtension.GradientFillDirection.Vertical);
                        g.GradientFill(lowerRectangle, Color.FromArgb(0xb0, 0xb0, 0xb0), Color.FromArgb(0x20, 0x20, 0x20), GraphicsExtension.GradientFillDirection.Vertical);

                    }
                    else
                    {
                        g.GradientFill(lowerRectangle, Color.FromArgb(0x00, 0x00, 0x0b), Color.FromArgb(0x20, 0x20, 0x20), GraphicsExtension.GradientFillDirection.Vertical);
                        g.GradientFill(upperRectangle, Color.FromArgb(0xb0, 0xb0, 0xb0), Color.FromArgb(0x20, 0x20, 0x20), GraphicsExtension.GradientFillDirection.Vertical);
                    }
                    using (Pen pen = new Pen(Color.White))
                    {
                        // The - 1 keeps the right and bottom lines inside the bitmap, since
                        // DrawRectangle draws one pixel past the given width and height.
                        g.DrawRectangle(pen, 0, 0, base.ClientSize.Width - 1, base.ClientSize.Height - 1);
                    }
                    if (!string.IsNullOrEmpty(this.Text))
                    {
                        SizeF textSize = g.MeasureString(this.Text, this.Font);
                        using (SolidBrush brush = new SolidBrush(Color.White))
                        {
                            // Centres the measured text: a 100-wide client with 40-wide text
                            // starts drawing at x = 30.
                            g.DrawString(this.Text, this.Font, brush, (base.ClientSize.Width - textSize.Width) / 2f, (base.ClientSize.Height - textSize.Height) / 2f);
                        }
                    }
                    try
                    {
                        IControlBackground parent = base.Parent as IControlBackground;
                        if ((parent != null) && (parent.Background != null))
                            g.AlphaBlend(parent.Background, this.Alpha, base.Location);
                    }
                    catch (MissingMethodException exception)
                    {
                        // A missing AlphaBlend method shows up as MissingMethodException, which is
                        // rethrown as PlatformNotSupportedException with the original kept as the
                        // inner exception.
                        throw new PlatformNotSupportedException("AlphaBlend is not a supported GDI feature on this device", exception);
                    }
                }
                e.Graphics.DrawImage(bitmap, 0, 0);
            }
        }

        /// <summary>
        /// Left empty so the base class does not erase the background; OnPaint covers the control
        /// with its bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
