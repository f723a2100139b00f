namespace Vallania.Watermarks
{
    /// <summary>
    /// The absolute watermark position on the page.
    /// </summary>
    public enum Placement
    {
        /// <summary>
        /// Implicitly zero, so an unset or default Placement means Center.
        /// </summary>
        Center,
        Tiled,
        Top,
        Right,
        Bottom,
        Left,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        ScaleToPage,
        Packed
    }
}
