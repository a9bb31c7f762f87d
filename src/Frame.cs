namespace iMulator
{
    using System;
    using System.Drawing;

    /// <summary>
    /// A general frame which appears in the skin and can be clicked
    /// </summary>
    public interface Frame
    {
        /// <summary>
        /// Creates a bitmap of the frame
        /// </summary>
        Bitmap CreateBitmap(int Width, int Height, Font font);

        /// <summary>
        /// Same parameters as FrameClickHandler, so these arguments can be passed straight to
        /// OnClick.
        /// </summary>
        void Click(Frame f, bool Refresh, bool AddToLogger);

        string Title { get; set; }

        Color BackColor { get; set; }

        FrameState State { get; set; }

        ParameterList Parameter { get; set; }

        /// <summary>
        /// Occures when frame is clicked
        /// </summary>
        event FrameClickHandler OnClick;

        /// <summary>
        /// Occures when frame status is changed
        /// </summary>
        event EventHandler OnChange;
    }

    /// <summary>
    /// Receives the clicked frame and both flags given to Click.
    /// </summary>
    public delegate void FrameClickHandler(Frame F, bool Refresh, bool AddToLogger);

    /// <summary>
    /// Normal comes first, so it is the default value of any FrameState.
    /// </summary>
    public enum FrameState
    {
        Normal,
        Selected,
        Clicked
    }
}
