using Vallania.Watermarks;

namespace Vallania.PrintSchema.ViewModels
{
	/// <summary>
	/// Supertype for all watermark option view models.
	/// </summary>
	public interface IWatermarkOptionViewModel : IOptionViewModel
	{
		/// <summary>
		/// The type of border, if any.  If set to none, the watermark has no border.
		/// </summary>
		Borders Border { get; set; }

		/// <summary>
		/// How much each border feature is to be offset, per se, from the edge of the total image size.
		/// </summary>
		int BorderOffset { get; set; }

		/// <summary>
		/// The width of border feature stroke.
		/// </summary>
		int BorderWidth { get; set; }

		/// <summary>
		/// The length of the path element in the border feature that helps render a dashed circle or rectangle.
		/// </summary>
		int BorderDashLength { get; set; }

		/// <summary>
		/// The view model method for the watermark border.
		/// </summary>
		IIntegerParameterViewModel BorderOffsetParam { get; }

		/// <summary>
		/// The view model method for the watermark border.
		/// </summary>
		IIntegerParameterViewModel BorderWidthParam { get; }

		/// <summary>
		/// The view model method for the watermark border.
		/// </summary>
		IIntegerParameterViewModel BorderDashLengthParam { get; }

		/// <summary>
		/// The underlying modeled content of this view model.
		/// </summary>
		IStoredWatermark Content { get; set; }

		/// <summary>
		/// The content of the watermark, if it represents an image or null if it does not.
		/// </summary>
		IStoredImageWatermark ContentImage { get; set; }

		/// <summary>
		/// The content of the watermark, if it represents text or null if it does not.
		/// </summary>
		IStoredTextWatermark ContentText { get; set; }

        /// <summary>
        /// The content of the watermark, if it represents templated text or null if it does not.
        /// </summary>
        IStoredTemplatedTextWatermark ContentTemplatedText { get; set; }
        
        /// <summary>
		/// The backing watermark
		/// </summary>
		IStoredExcludeWatermark ContentExclude { get; set; }

		/// <summary>
		/// The relative file path to the image to be watermarked.
		/// </summary>
		string ImageFileName { get; set; }

		/// <summary>
		/// The view model method for the watermark image.
		/// </summary>
		IStringParameterViewModel ImageFileNameParam { get; }

		/// <summary>
		/// The angle by which the image render surface is to be rotated.
		/// </summary>
		int ImageAngle { get; set; }

		/// <summary>
		/// The view model method for the watermark image.
		/// </summary>
		IIntegerParameterViewModel ImageAngleParam { get; }

		/// <summary>
		/// How much the image is to be scaled relative to the original size of the image.
		/// </summary>
		int ImageScalePercent { get; set; }

		/// <summary>
		/// The view model method for the watermark image.
		/// </summary>
		IIntegerParameterViewModel ImageScalePercentParam { get; }

		/// <summary>
		/// Indicates whether text is to be rendered in bold type face.
		/// </summary>
		bool IsBold { get; set; }

		/// <summary>
		/// Indicates whether the watermark is empty and will be ignored at render time if present.
		/// </summary>
		bool IsEmpty { get; }

		/// <summary>
		/// Indicates whether this is a view model for an image watermark.
		/// </summary>
		bool IsImage { get; }

		/// <summary>
		/// Indicates whether text is to be rendered in italic type face.
		/// </summary>
		bool IsItalic { get; set; }

		/// <summary>
		/// Indicates whether this view model is mutable in the UI or locked down as is the case with system watermarks.
		/// </summary>
		bool IsMutable { get; }

		/// <summary>
		/// Indicates whether text is to be rendered in outline style.
		/// </summary>
		bool IsOutline { get; set; }

        /// <summary>
        /// Indicates whether this is a view model for a text watermark.
        /// </summary>
        bool IsText { get; }

        /// <summary>
        /// Indicates whether this is a view model for a templated text watermark.
        /// </summary>
        bool IsTemplatedText { get; }

		/// <summary>
		/// Indicates whether this is a view model for an exclude watermark.
		/// </summary>
		bool IsExclude { get; }

		/// <summary>
		/// Vertical distance from the top of the unmodified page file image.
		/// </summary>
		int OffsetHeight { get; set; }

		/// <summary>
		/// The view model method for the watermark geometry.
		/// </summary>
		IIntegerParameterViewModel OffsetHeightParam { get; }

		/// <summary>
		/// Horizontal distance from the left side of the unmodified page file image.
		/// </summary>
		int OffsetWidth { get; set; }

		/// <summary>
		/// The view model method for the watermark geometry.
		/// </summary>
		IIntegerParameterViewModel OffsetWidthParam { get; }

		/// <summary>
		/// Position of the watermark.
		/// </summary>
		Placement Placement { get; set; }

		/// <summary>
		/// The angle by which the text render surface is to be rotated.
		/// </summary>
		int TextAngle { get; set; }

		/// <summary>
		/// The view model method for the watermark text.
		/// </summary>
		IIntegerParameterViewModel TextAngleParam { get; }

		/// <summary>
		/// Color of the rendered text.
		/// </summary>
		string TextColor { get; set; }

		/// <summary>
		/// The view model method for the watermark text.
		/// </summary>
		IStringParameterViewModel TextColorParam { get; }

		/// <summary>
		/// The serialized data in a Font object containing typeface, attributes and size information.
		/// </summary>
		string TextFontData { get; set; }

		/// <summary>
		/// The proper family name of the font.
		/// </summary>
		string TextFontName { get; set; }

		/// <summary>
		/// The view model method for the watermark text.
		/// </summary>
		IStringParameterViewModel TextFontNameParam { get; }

		/// <summary>
		/// The size in em-square units of the text string.
		/// </summary>
		int TextFontSize { get; set; }

		/// <summary>
		/// The view model method for the watermark text.
		/// </summary>
		IIntegerParameterViewModel TextFontSizeParam { get; }

		/// <summary>
		/// The text in the watermark.
		/// </summary>
		string TextString { get; set; }

		/// <summary>
		/// The view model method for the watermark text.
		/// </summary>
		IStringParameterViewModel TextStringParam { get; }

		/// <summary>
		/// The title displayed to users.
		/// </summary>
		string Title { get; set; }

		/// <summary>
		/// How transparent the watermark is to be when rendered.
		/// </summary>
		int TransparencyPercent { get; set; }

		/// <summary>
		/// The view model method for the watermark geometry.
		/// </summary>
		IIntegerParameterViewModel TransparencyPercentParam { get; }

		/// <summary>
		/// Clears out all watermark settings and sets the watermark to not rotated, not disabled and no placement.
		/// </summary>
		void Default();
	}
}
