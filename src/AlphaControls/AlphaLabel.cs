/*
 * Draws a label that can look see-through by painting either its BackColor or the matching slice
 * of its parent's background image, then its text at a chosen alignment. All painting goes through
 * one Draw routine, which both OnPaint and Refresh call. Draw uses its own Graphics from
 * CreateGraphics rather than the one passed to OnPaint. Optional AlphaBlend passes run before the
 * text, and again after it when Blend is All, only when the parent implements IControlBackground
 * and has a background image.
 */
using System;
using System.Windows.Forms;
using System.Drawing;



namespace AlphaControls
{
    class AlphaLabel : Control
    {
        #region Properties

        public byte Alpha { get; set; }

        public AlphaBlendType Blend { get; set; }

        public TextAlignment TextAlignment { get; set; }
        
        #endregion Properties

        protected override void OnPaint(PaintEventArgs e)
        {
            // Draws onto a fresh Graphics before the base handler runs, so the PaintEventArgs
            // surface is not used for the label's content.
            this.Draw();
            base.OnPaint(e);
        }

        public override void Refresh()
        {
            // Draws immediately instead of deferring to the base Refresh.
            this.Draw();
        }

        private void Draw()
        {
            Graphics g = CreateGraphics();

            // Transparent is only reachable because the constructor enables
            // SupportsTransparentBackColor; it selects copying the parent's image instead of a
            // solid fill.
            if (this.BackColor != Color.Transparent)
            {
                using (SolidBrush b = new SolidBrush(this.BackColor)) g.FillRectangle(b, 0, 0, this.Width, this.Height);
            }
            else
            {
                try
                {
                    IControlBackground parent = this.Parent as IControlBackground;
                    // The source rectangle is this control's own bounds in parent coordinates, so
                    // the copied slice lines up with what lies behind the label. A parent that is
                    // not an IControlBackground is silently ignored by the empty catch.
                    g.DrawImage(parent.Background, new Rectangle(0, 0, Width, Height), new Rectangle(Location.X, Location.Y, Width, Height), GraphicsUnit.Pixel);
                }
                catch { }
            }

            // Runs only for Alpha values from 101 to 255; the default of 0 skips it.
            if (this.Alpha != 0 && this.Alpha > 100)
            {
                try
                {
                    IControlBackground parent = this.Parent as IControlBackground;

                    if (parent != null && parent.Background != null)
                    {
                        g.AlphaBlend(parent.Background, this.Alpha, this.Location);
                    }
                }
                catch (System.MissingMethodException ex)
                {
                    throw new PlatformNotSupportedException("AlphaBlend is not a supported GDI feature on this device", ex);
                }
            }

            SizeF size = g.MeasureString(this.Text, this.Font);
            int x = 0;
            int y = 0;


            switch (this.TextAlignment.Vertical)
            {
                case TextAlignment.VerticalAlignment.Top:
                    y = 0;
                    break;
                case TextAlignment.VerticalAlignment.Bottom:
                    y = (int)(this.Height - size.Height);
                    break;
                case TextAlignment.VerticalAlignment.Center:
                    // Centering example: Height 20 and text height 12 give y = (20 - 12) / 2 = 4;
                    // text taller than the control gives a negative offset.
                    y = (int)((this.Height - size.Height) / 2);
                    break;
            }

            switch (this.TextAlignment.Horizontal)
            {
                case TextAlignment.HorizontalAlignment.Left:
                    x = 0;
                    break;
                case TextAlignment.HorizontalAlignment.Right:
                    x = (int)(this.Width - size.Width);
                    break;
                case TextAlignment.HorizontalAlignment.Center:
                    x = (int)((this.Width - size.Width) / 2);
                    break;
            }

            using (SolidBrush b = new SolidBrush(this.ForeColor)) g.DrawString(this.Text, this.Font, b, new RectangleF(x, y, size.Width, size.Height));

            // This branch checks only Blend, not Alpha, so it runs even at the default Alpha of 0.
            if (this.Blend == AlphaBlendType.All)
            {
                try
                {
                    IControlBackground parent = this.Parent as IControlBackground;

                    if (parent != null && parent.Background != null)
                    {
                        g.AlphaBlend(parent.Background, this.Alpha, this.Location);
                    }
                }
                catch (System.MissingMethodException ex)
                {
                    throw new PlatformNotSupportedException("AlphaBlend is not a supported GDI feature on this device", ex);
                }
            }
            g.Dispose();
        }

        public enum AlphaBlendType { All, Back}

        public AlphaLabel()
        {
            // Lets BackColor be set to Color.Transparent, which Draw treats as the signal to copy
            // the parent's background.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.Alpha = 0;
            Blend = AlphaBlendType.Back;
            TextAlignment = new TextAlignment();
        }
    }
}
