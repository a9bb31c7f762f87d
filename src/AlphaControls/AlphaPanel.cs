/*
 * Draws a panel into an off-screen bitmap and then copies that bitmap to the screen. Draw fills
 * the bitmap with BackColor, adds a border and centered white text, and alpha-blends the parent's
 * background image over it when the parent implements IControlBackground. The bitmap is recreated
 * on each resize and exposed as Background, so nested panels can blend with this one in turn.
 * OnPaint rebuilds the bitmap before refreshing every child, so the children draw over a fresh
 * backdrop.
 */
using System;
using System.Windows.Forms;
namespace AlphaControls
{
    class AlphaPanel:Control,IControlBackground
    {        
        /// <summary>
        /// Off-screen buffer sized to the control. Draw needs it, and only OnResize creates it, so
        /// a resize must happen before the first Draw.
        /// </summary>
        private System.Drawing.Bitmap backdrop;
        public System.Drawing.Color BorderColor { get { return p_BorderColor; } set { p_BorderColor = value; } }
        private System.Drawing.Color p_BorderColor;
        public System.Drawing.Image Background { get { return backdrop; } }
        public byte BorderWidth { get { return p_BorderWidth; } set { p_BorderWidth = value; } }
        private byte p_BorderWidth;
        public byte Alpha { get { return p_Alpha; } set { p_Alpha = value; } }

        private byte p_Alpha;

        public AlphaPanel()
        {
        }
        protected override void OnResize(EventArgs e)
        {
            if (backdrop != null) backdrop.Dispose();
            backdrop = new System.Drawing.Bitmap(this.Width, this.Height);
            base.OnResize(e);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            this.Draw();
            base.OnPaint(e);
            foreach (Control c in this.Controls)
            {
                c.Refresh();
            }
        }
        /// <summary>
        /// Left empty so the default background erase does not paint over the area that Draw covers
        /// itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        public void Draw()
        {
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(backdrop);
            System.Drawing.Rectangle r = new System.Drawing.Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
            g.GradientFill(r, this.BackColor, this.BackColor, GraphicsExtension.GradientFillDirection.Vertical);
            // The right and bottom edges are pulled in by BorderWidth to keep the stroke inside
            // the bitmap. With width 100 and BorderWidth 4, the right edge sits at x = 96.
            using (System.Drawing.Pen p = new System.Drawing.Pen(this.BorderColor, this.BorderWidth))
                g.DrawRectangle(p, 0, 0, this.ClientSize.Width - this.BorderWidth, this.ClientSize.Height - this.BorderWidth);
            if (!string.IsNullOrEmpty(this.Text))
            {
                System.Drawing.SizeF s = g.MeasureString(this.Text, this.Font);
                using (System.Drawing.SolidBrush b = new System.Drawing.SolidBrush(System.Drawing.Color.White)) 
                    g.DrawString(this.Text, this.Font, b, ((this.ClientSize.Width - s.Width) / 2), ((this.ClientSize.Height - s.Height) / 2));
            }

            IControlBackground c;
            try
            {
                c = this.Parent as IControlBackground;
                // The blend runs after the border and text, so it covers them too. The parent's
                // image is passed together with this panel's Location within the parent.
                if (c != null && c.Background != null) g.AlphaBlend(c.Background, this.Alpha, this.Location);
            }
            catch (MissingMethodException e)
            {
                // A missing AlphaBlend method on the device surfaces as
                // PlatformNotSupportedException, which keeps the original exception as its inner
                // exception.
                throw new PlatformNotSupportedException("AlphaBlend is not a supported GDI feature on this device", e);
            }
            g.Dispose();

            System.Drawing.Graphics gg = this.CreateGraphics();
            gg.DrawImage(this.backdrop, 0, 0);
            gg.Dispose();
            
        }
    }
}
