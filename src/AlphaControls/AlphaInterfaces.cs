namespace AlphaControls
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// Implemented by controls that contain a background image (Panels, Buttons, etc)
    /// </summary>	 
    internal interface IControlBackground
    {
        /// <summary>
        /// Read-only here, so the interface gives callers no way to replace the image.
        /// </summary>
        Image Background { get; }
    }
}
