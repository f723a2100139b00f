namespace Vallania.Watermarks
{
    /// <summary>
    /// The overall shape / style of border to use to frame the watermark.
    /// </summary>
    public enum Borders { None = 0, Rectangle = 1, Circle = 2 };
}
