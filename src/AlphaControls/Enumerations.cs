namespace AlphaControls
{
    /// <summary>
    /// The layout mode for the image you want to display in these controls
    /// </summary>
    public enum AlphaSizeMode
    {
        /// <summary>
        /// Explicit numbers keep stored or cast modes stable if members are reordered.
        /// </summary>
        Normal = 0,
        Stretch = 1,
        Center = 2,
        Fit2Win = 3
    }
}
