namespace Vallania.Watermarks
{
    /// <summary>
    /// Text specific contract for managing stored watermarks.
    /// </summary>
    public interface IStoredTextWatermark : IStoredWatermark
    {
        int Angle { get; set; }

        string Color { get; set; }

        string FontData { get; set; }

        string FontName { get; set; }

        int FontSize { get; set; }

        bool IsBold { get; set; }

        bool IsItalic { get; set; }

        bool IsOutline { get; set; }

        string TextString { get; set; }
    }

    /// <summary>
    /// Contract of a stored text watermark whose text holds template macros.
    /// </summary>
    public interface IStoredTemplatedTextWatermark : IStoredTextWatermark
    {
    }

    /// <summary>
    /// Contract of a stored watermark that excludes the watermark.
    /// </summary>
    public interface IStoredExcludeWatermark : IStoredWatermark
    {
    }
}
