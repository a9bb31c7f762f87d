namespace AlphaControls
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;

    /// <summary>
    /// Gradient fills and alpha blending for the Alpha controls
    /// </summary>
    public static class GraphicsExtension
    {
        public enum GradientFillDirection
        {
            Vertical,
            Horizontal
        }

        /// <summary>
        /// Fills the rectangle with a gradient from startColor to endColor
        /// </summary>
        public static void GradientFill(this Graphics graphics, Rectangle rectangle, Color startColor, Color endColor, GradientFillDirection direction)
        {
            // A gradient brush cannot be built over an empty rectangle, so nothing is drawn.
            if (rectangle.Width <= 0 || rectangle.Height <= 0) return;
            LinearGradientMode mode = (direction == GradientFillDirection.Vertical) ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal;
            using (LinearGradientBrush brush = new LinearGradientBrush(rectangle, startColor, endColor, mode))
            {
                graphics.FillRectangle(brush, rectangle);
            }
        }

        /// <summary>
        /// Blends the part of the image at location over what is drawn, alpha / 255 opaque
        /// </summary>
        public static void AlphaBlend(this Graphics graphics, Image image, byte alpha, Point location)
        {
            // On a bitmap graphics the clip bounds are the whole bitmap, so the blended patch is
            // the size of the control.
            RectangleF bounds = graphics.VisibleClipBounds;
            ColorMatrix matrix = new ColorMatrix();
            // Scales only the alpha channel: 255 draws the patch opaque, 0 leaves the target
            // unchanged, and 128 gives about half.
            matrix.Matrix33 = alpha / 255f;
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(matrix);
                // Copies the source region starting at location, which is the part of the parent's
                // image under the control, to the target's top left.
                graphics.DrawImage(image, new Rectangle(0, 0, (int)bounds.Width, (int)bounds.Height), location.X, location.Y, (int)bounds.Width, (int)bounds.Height, GraphicsUnit.Pixel, attributes);
            }
        }
    }
}
