using System;
using System.IO;
using Vallania.PrintSchema.Models;
using Vallania.PrintSchema.Models.Custom;
using Vallania.Watermarks;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>The ViewModel of Watermark Options View</summary>
    public class WatermarkOptionViewModel : OptionViewModelBase, IWatermarkOptionViewModel
    {
        /// <summary>
        /// Exception thrown when someone is trying to work without a context
        /// </summary>
        public class InvalidContextException : Exception
        {
            /// <summary>
            /// Creates an invalid context exception
            /// </summary>
            public InvalidContextException()
                : base("Invalid Context object, cannot be null")
            { }
        }

        /// <summary>Gets and sets the Watermark Border Type.</summary>
        public Borders Border
        {
            get { return Content.Border; }

            set
            {
                Content.Border = value;
                OnPropertyChanged("Border");
            }
        }

        /// <summary>Gets and sets the Watermark Border Offset distance.</summary>
        public int BorderOffset
        {
            get { return Content.BorderOffset; }

            set
            {
                if (Content.BorderOffset != value)
                {
                    Content.BorderOffset = value;
                    OnPropertyChanged("BorderOffset");
                }
            }
        }
        /// <summary>
        /// Gets a IIntegerParameterViewModel for the BorderOffset parameter.
        /// </summary>
        public IIntegerParameterViewModel BorderOffsetParam
        {
            get { return Context.PrintQueueData.Parameters[Constants.Parameters.LORRIRIA.PageWatermarkBorderOffset] as IIntegerParameterViewModel; }
        }

        /// <summary>Gets and sets the Watermark Border Width</summary>
        public int BorderWidth
        {
            get { return Content.BorderWidth; }

            set
            {
                if (Content.BorderWidth != value)
                {
                    Content.BorderWidth = value;
                    OnPropertyChanged("BorderWidth");
                }
            }
        }
        /// <summary>
        /// Gets a IIntegerParameterViewModel for the BorderWidth parameter.
        /// </summary>
        public IIntegerParameterViewModel BorderWidthParam
        {
            get { return Context.PrintQueueData.Parameters[Constants.Parameters.LORRIRIA.PageWatermarkBorderWidth] as IIntegerParameterViewModel; }
        }

        /// <summary>Gets and sets the Watermark Border Length</summary>
        public int BorderDashLength
        {
            get { return Content.BorderDashLength; }

            set
            {
                if (Content.BorderDashLength != value)
                {
                    Content.BorderDashLength = value;
                    OnPropertyChanged("BorderDashLength");
                }
            }
        }
        /// <summary>
        /// Gets a IIntegerParameterViewModel for the BorderDashLength parameter.
        /// </summary>
        public IIntegerParameterViewModel BorderDashLengthParam
        {
            get { return Context.PrintQueueData.Parameters[Constants.Parameters.LORRIRIA.PageWatermarkBorderDashLength] as IIntegerParameterViewModel; }
        }
        /// <summary>Gets and sets the WatermarkContent (the actual watermark object content) itself.</summary>
        public IStoredWatermark Content
        {
            get
            {
                return m_content;
            }
            set
            {
                m_content = (value == null) ? NullWatermark.Instance : value;
                OnPropertyChanged("Content");
            }
        }

        /// <summary>The Watermark as a Image Type.</summary>
        public IStoredImageWatermark ContentImage
        {
            get { return Content as IStoredImageWatermark ?? NullWatermark.ImageInstance; }

            set
            {
                Content = value;
                OnPropertyChanged("ContentImage");
            }
        }

        /// <summary>The Watermark as a TemplatedText Type.</summary>
        public IStoredTemplatedTextWatermark ContentTemplatedText
        {
            get { return Content as IStoredTemplatedTextWatermark ?? NullWatermark.TemplatedTextInstance; }

            set
            {
                Content = value;
                OnPropertyChanged("ContentTemplatedText");
            }
        }

        /// <summary>The Watermark as a Text Type.</summary>
        public IStoredTextWatermark ContentText
        {
            get { return Content as IStoredTextWatermark ?? NullWatermark.TextInstance; }

            set
            {
                Content = value;
                OnPropertyChanged("ContentText");
            }
        }

        /// <summary>The Watermark as a Exclude Type.</summary>
        public IStoredExcludeWatermark ContentExclude
        {
            get { return Content as IStoredExcludeWatermark ?? NullWatermark.ExcludeInstance; }

            set
            {
                Content = value;
                OnPropertyChanged("ContentExclude");
            }
        }

        /// <summary> Gets the displayable name of the Watermark </summary>
        public override string DisplayName
        {
            get { return Title; }
        }

        /// <summary>Gets a string holding the helptext for the view</summary>
        public override string HelpText { get { return null; } }


        /// <summary> Gets and sets the Watermark Image File Name </summary>
        public virtual string ImageFileName
        {
            get { return ContentImage != null ? ContentImage.ImageFileName : null; }

            set
            {
                if (ContentImage != null)
                {
                    // Check for illegal characters
                    if (value != null && value.IndexOfAny(Path.GetInvalidPathChars()) == -1)
                    {
                        ContentImage.ImageFileName = value;
                        OnPropertyChanged("ImageFileName");
                    }
                }
            }
        }
        /// <summary>
        /// Gets a IStringParameterViewModel for the ImageFileName parameter.
        /// </summary>
        public IStringParameterViewModel ImageFileNameParam
        {
            get { return Context.PrintQueueData.Parameters[Constants.Parameters.LORRIRIA.PageWatermarkImageFile] as IStringParameterViewModel; }
        }

        /// <summary> Gets and sets the Watermark Angle </summary>
        public int ImageAngle
        {
            get { return ContentImage != null ? ContentImage.ImageAngle : ImageAngleParam.DefaultValue; }
            set
            {
                if (ContentImage != null)
                {
                    ContentImage.ImageAngle = value;
                    OnPropertyChanged("ImageAngle");
                }
            }
        }
        /// <summary>
        /// Gets a IIntegerParameterViewModel for the ImageAngle parameter.
        /// </summary>
        public IIntegerParameterViewModel ImageAngleParam
        {
            get { return Context.PrintQueueData.Parameters[Constants.Parameters.LORRIRIA.PageWatermarkImageAngle] as IIntegerParameterViewModel; }
        }

        /// <summary> Gets and sets the Watermark Scale in percent </summary>
        public int ImageScalePercent
        {
            get { return ContentImage.ImageScaleWidth; }
            set
            {
                if (ContentImage != null)
                {
                    ContentImage.ImageScaleWidth = value;
                    ContentImage.ImageScaleHeight = value;

                    OnPropertyChanged("ImageScalePercent");
                }
            }
        }

        /// <summary>
        /// Gets a IIntegerParameterViewModel for the ImageScalePercent parameter.
        /// </summary>
        public IIntegerParameterViewModel ImageScalePercentParam
        {
            get
            {
                IIntegerParameterViewModel pvm = null;
                if (Context != null)
                {
                    pvm = Context.PrintQueueData.Parameters[Constants.Parameters.LORRIRIA.PageWatermarkImageScaleWidth] as IIntegerParameterViewModel;
                }
                return pvm;
            }
        }

        /// <summary>Gets and sets the Watermark bold text property.</summary>
        public bool IsBold
        {
            get
            {
                return IsText && ContentText.IsBold;
            }

            set
            {
                if (IsText && ContentText.IsBold != value)
                {
                    ContentText.IsBold = value;
                    OnPropertyChanged("IsBold");
                }
            }
        }

        /// <summary> Gets a value indicating whether this is an empty WatermarkContent item </summary>
        public virtual bool IsEmpty
        {
            get { return Content == null || Content.IsEmpty; }
        }

        /// <summary> Gets a bool indicating whether this is an WatermarkContent of Image type </summary>
        public virtual bool IsImage
        {
            get { return !ContentImage.IsEmpty; }
        }

        /// <summary>Gets and sets the Watermark italic text property.</summary>
        public bool IsItalic
        {
            get
            {
                return IsText && ContentText.IsItalic;
            }

            set
            {
                if (IsText && ContentText.IsItalic != value)
                {
                    ContentText.IsItalic = value;
                    OnPropertyChanged("IsItalic");
                }
            }
        }

        /// <summary> Gets a bool indicating whether this WatermarkContent is of mutable  </summary>
        public virtual bool IsMutable
        {
            get { return ( (Content != null) && ! Content.IsEmpty && Content.Source == PropertyBagType.User ); }
        }

        /// <summary>Gets and sets the Watermark outline text property.</summary>
        public bool IsOutline
        {
            get
            {
                return IsText && ContentText.IsOutline;
            }

            set
            {
                if (IsText && ContentText.IsOutline != value)
                {
                    ContentText.IsOutline = value;
                    OnPropertyChanged("IsOutline");
                }
            }
        }

        /// <summary>Gets and sets a value indicating whether this item is selected in the containing list</summary>
        public override bool IsSelected
        {
            get { return base.IsSelected; }
            set
            {
                if (value && !IsExclude && Content != null && !Content.IsEmpty)
                {
                    BaseOptionModel.Transparency.Value = TransparencyPercent;

                    if (BaseOptionModel.BorderOffset != null)
                    {
                        BaseOptionModel.BorderOffset.Value = BorderOffset;
                    }

                    if (BaseOptionModel.BorderWidth != null)
                    {
                        BaseOptionModel.BorderWidth.Value = BorderWidth;
                    }

                    if (BaseOptionModel.BorderDashLength != null)
                    {
                        BaseOptionModel.BorderDashLength.Value = BorderDashLength;
                    }

                    if (IsImage)
                    {
                        ImageOptionModel.File.Value = ImageFileName;
                        // We don't use this currently, but need to blank it out when modified.
                        ImageOptionModel.ImageData.Value = String.Empty;
                        ImageOptionModel.ScaleWidth.Value = ImageScalePercent;
                        ImageOptionModel.ScaleHeight.Value = ImageScalePercent;
                        ImageOptionModel.Angle.Value = ImageAngle;
                    }
                    else if (IsText || IsTemplatedText)
                    {
                        TextOptionModel.Angle.Value = TextAngle;
                        TextOptionModel.Bold.Value = IsBold ? 1 : 0;
                        TextOptionModel.Color.Value = TextColor;
                        TextOptionModel.Font.Value = TextFontName;
                        // We don't use this currently, but need to blank it out when modified.
                        TextOptionModel.FontData.Value = String.Empty;
                        TextOptionModel.FontSize.Value = TextFontSize;
                        TextOptionModel.Italic.Value = IsItalic ? 1 : 0;
                        TextOptionModel.Outline.Value = IsOutline ? 1 : 0;
                        TextOptionModel.RightToLeft.Value = 0;
                        TextOptionModel.Text.Value = TextString;
                    }
                }
                base.IsSelected = value;
            }
        }

        /// <summary>Gets a value indicating whether the radio/checkbox functionality is toggleable</summary>
        public override bool IsSelectedToggle
        {
            get { return false; }
        }

        /// <summary> Gets a bool indicating whether this is an WatermarkContent of Text type </summary>
        public bool IsText
        {
            get { return !ContentText.IsEmpty; }
        }

        /// <summary> Gets a bool indicating whether this is an WatermarkContent of TemplatedText type </summary>
        public bool IsTemplatedText
        {
            get { return !ContentTemplatedText.IsEmpty; }
        }

        /// <summary> Gets a bool indicating whether this is an WatermarkContent of Exclude type </summary>
        public bool IsExclude
        {
            get { return !ContentExclude.IsEmpty; }
        }

        /// <summary>Gets and sets a value indicating whether this view model is an is valid state</summary>
        public override bool IsValid
        {
            get { return m_isValid; }

            set
            {
                if (m_isValid != value)
                {
                    m_isValid = value;
                    OnPropertyChanged("IsValid");
                }
            }
        }

        /// <summary>Gets name of this view model.</summary>
        public override string Name
        {
            get { return Content.ID.ToString(); }
        }

        /// <summary> Gets and sets the Watermark offset height</summary>
        public int OffsetHeight
        {
            get { return Content.OffsetHeight; }
            set
            {
                if (Content.OffsetHeight != value)
                {
                    Content.OffsetHeight = value;
                    OnPropertyChanged("OffsetHeight");
                }
            }
        }
        /// <summary>
        /// Gets a IIntegerParameterViewModel for the OffsetHeight parameter.
        /// </summary>
        public IIntegerParameterViewModel OffsetHeightParam
        {
            get { return Context.PrintQueueData.Parameters[Constants.Parameters.LORRIRIA.PageWatermarkPlacementOffsetHeight] as IIntegerParameterViewModel ; }
        }

        /// <summary> Gets and sets the Watermark Offset Width</summary>
        public int OffsetWidth
        {
            get { return Content.OffsetWidth; }
            set
            {
                if (Content.OffsetWidth != value)
                {
                    Content.OffsetWidth = value;
                    OnPropertyChanged("OffsetWidth");
                }
            }
        }
        /// <summary>
        /// Gets a IIntegerParameterViewModel for the OffsetWidth parameter.
        /// </summary>
        public IIntegerParameterViewModel OffsetWidthParam
        {
            get { return Context.PrintQueueData.Parameters[Constants.Parameters.LORRIRIA.PageWatermarkPlacementOffsetWidth] as IIntegerParameterViewModel; }
        }

        /// <summary> Gets and sets the Watermark Placement </summary>
        public Placement Placement
        {
            get { return Content.Placement; }
            set
            {
                Content.Placement = value;
                OnPropertyChanged("Placement");
            }
        }

        /// <summary> Gets and sets the Watermark Text Angle </summary>
        public int TextAngle
        {
            get { return ContentText != null ? ContentText.Angle : TextAngleParam.DefaultValue; }
            set
            {
                if (ContentText != null && ContentText.Angle != value)
                {
                    ContentText.Angle = value;
                    OnPropertyChanged("TextAngle");
                }
            }
        }
        /// <summary>
        /// Gets a IIntegerParameterViewModel for the TextAngle parameter.
        /// </summary>
        public IIntegerParameterViewModel TextAngleParam
        {
            get { return Context.PrintQueueData.Parameters[Constants.Parameters.PSK.PageWatermarkTextAngle] as IIntegerParameterViewModel; }
        }

        /// <summary> Gets and sets the Watermark Text Color </summary>
        public string TextColor
        {
            get { return ContentText != null ? ContentText.Color : "None"; }
            set
            {
                if (value != null && ContentText != null && !value.Equals(ContentText.Color))
                {
                    ContentText.Color = value;
                    OnPropertyChanged("TextColor");
                }
            }
        }
        /// <summary>
        /// Gets a IStringParameterViewModel for the TextColor parameter.
        /// </summary>
        public IStringParameterViewModel TextColorParam
        {
            get { return Context.PrintQueueData.Parameters[Constants.Parameters.PSK.PageWatermarkTextColor] as IStringParameterViewModel; }
        }

        /// <summary> Gets and sets the Watermark Text Font Data </summary>
        public string TextFontData
        {
            get { return ContentText.FontData; }
            set
            {
                if (value != null && !value.Equals(ContentText.FontData))
                {
                    ContentText.FontData = value;
                    OnPropertyChanged("TextFontData");
                }
            }
        }

        /// <summary> Gets and sets the Watermark Text Font Name </summary>
        public string TextFontName
        {
            get { return ContentText.FontName; }
            set
            {
                if (value != null && !value.Equals(ContentText.FontName))
                {
                    ContentText.FontName = value;
                    OnPropertyChanged("TextFontName");
                }
            }
        }
        /// <summary>
        /// Gets a IStringParameterViewModel for the TextFontName parameter.
        /// </summary>
        public IStringParameterViewModel TextFontNameParam
        {
            get { return Context.PrintQueueData.Parameters[Constants.Parameters.LORRIRIA.PageWatermarkTextFont] as IStringParameterViewModel; }
        }

        /// <summary> Gets and sets the Watermark Text Font Size </summary>
        public int TextFontSize
        {
            get { return ContentText.FontSize; }
            set
            {
                if (!value.Equals(ContentText.FontSize))
                {
                    ContentText.FontSize = value;
                    OnPropertyChanged("TextFontSize");
                }
            }
        }
        /// <summary>
        /// Gets a IIntegerParameterViewModel for the TextFontSize parameter.
        /// </summary>
        public IIntegerParameterViewModel TextFontSizeParam
        {
            get { return Context.PrintQueueData.Parameters[Constants.Parameters.PSK.PageWatermarkTextFontSize] as IIntegerParameterViewModel; }
        }


        /// <summary> Gets and sets the actual textual string </summary>
        virtual public string TextString
        {
            get
            {
                string text = ContentText.TextString;

                // check if this is a resource string ID here...
                string resourceID = ContentText.ResourceID;
                if (!string.IsNullOrEmpty(resourceID))
                {
                    // This is a resource string that we actually need to lookup as opposed to just a username...
                    Context.StringResources.GetStringResource(resourceID, out text, text, false);
                }
                return text;
            }

            set
            {
                if (value != ContentText.TextString)
                {
                    ContentText.TextString = value;
                    OnPropertyChanged("TextString");
                }
            }
        }
        /// <summary>
        /// Gets a IStringParameterViewModel for the TextString parameter.
        /// </summary>
        public IStringParameterViewModel TextStringParam
        {
            get { return Context.PrintQueueData.Parameters[Constants.Parameters.PSK.PageWatermarkTextText] as IStringParameterViewModel; }
        }

        /// <summary> Gets and sets the Watermark Title </summary>
        virtual public string Title
        {
            get
            {
                string title = Content.Title;

                string resourceID = Content.TitleResourceID;
                if (!string.IsNullOrEmpty(resourceID))
                {
                    // This is a resource string that we actually need to lookup as opposed to just a username...
                    Context.StringResources.GetStringResource(resourceID, out title, title, false);
                }
                return title;
            }
            set
            {
                if (!Content.IsEmpty && !value.Equals(Content.Title))
                {
                    Content.Title = value;
                    OnPropertyChanged("Title");
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary> Gets and sets the Watermark Transparency in percent </summary>
        public int TransparencyPercent
        {
            get { return Content.TransparencyPercent; }
            set
            {
                if (!Content.IsEmpty && !value.Equals(Content.TransparencyPercent))
                {
                    Content.TransparencyPercent = value;
                    OnPropertyChanged("TransparencyPercent");
                }
            }
        }
        /// <summary>
        /// Gets a IIntegerParameterViewModel for the Transparency parameter.
        /// </summary>
        public IIntegerParameterViewModel TransparencyPercentParam
        {
            get { return Context.PrintQueueData.Parameters[Constants.Parameters.PSK.PageWatermarkTransparency] as IIntegerParameterViewModel; }
        }

        /// <summary>Sets the given view model back to its default state</summary>
        virtual public void Default()
        {
            if ((!Content.IsEmpty))
            {
                if (Context == null)
                {
                    throw new InvalidContextException();
                }

                Placement = Placement.Center;
                Border = Borders.None;
                BorderOffset = (BorderOffsetParam != null) ? BorderOffsetParam.DefaultValue : 0;
                BorderWidth = (BorderWidthParam != null) ? BorderWidthParam.DefaultValue : 0;
                BorderDashLength = (BorderDashLengthParam != null) ? BorderDashLengthParam.DefaultValue : 0;

                OffsetHeight = (OffsetHeightParam != null) ? OffsetHeightParam.DefaultValue : 0;
                OffsetWidth = (OffsetWidthParam != null) ? OffsetWidthParam.DefaultValue : 0;

                TransparencyPercent = (TransparencyPercentParam != null) ? TransparencyPercentParam.DefaultValue : 0;

                if (string.IsNullOrWhiteSpace(Title))
                {
                    Title = "Title";
                }

                if (IsImage)
                {
                    ImageScalePercent = (ImageScalePercentParam != null) ? ImageScalePercentParam.DefaultValue : 0;

                    ImageAngle = (ImageAngleParam != null) ? ImageAngleParam.DefaultValue : 0;
                    return;
                }

                if (IsText)
                {
                    TextAngle = (TextAngleParam != null) ? TextAngleParam.DefaultValue : 0;
                    TextColor = (TextColorParam != null) ? TextColorParam.DefaultValue : "";
                    TextFontName = (TextFontNameParam != null) ? TextFontNameParam.DefaultValue : "";
                    TextFontSize = (TextFontSizeParam != null) ? TextFontSizeParam.DefaultValue : 0;
                    IsItalic = IsOutline = IsBold = false;

                    if (string.IsNullOrWhiteSpace(TextString))
                    {
                        TextString = (TextStringParam != null) ? TextStringParam.DefaultValue : "";
                    }

                }
            }
        }
        /// <summary> Convenience implementation of Equals(), suitable for testing for actual business model equivalence </summary>
        public override bool Equals(IViewModel other)
        {
            bool isEqual = false;

            var o = other as IWatermarkOptionViewModel;

            if (o != null)
            {
                isEqual = Content.Equals(o.Content);
            }
            else
            {
                isEqual = base.Equals(other);
            }

            return isEqual;
        }
        /// <summary>determines whether this feature is equal to a specific object.</summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as IViewModel);
        }
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // Returns the WatermarkFeatureViewModel that contains this WatermarkOptionViewModel
        private WatermarkFeatureViewModel Feature
        {
            get { return (WatermarkFeatureViewModel)Parent; }
        }

        private PageWatermarkFeatureModel.BaseOptionModel BaseOptionModel { get { return (PageWatermarkFeatureModel.BaseOptionModel)Model; } }
        private PageWatermarkFeatureModel.ImageOptionModel ImageOptionModel { get { return (PageWatermarkFeatureModel.ImageOptionModel)Model; } }
        private PageWatermarkFeatureModel.TextOptionModel TextOptionModel { get { return (PageWatermarkFeatureModel.TextOptionModel)Model; } }

        private bool m_isValid = true;
        private IStoredWatermark m_content = NullWatermark.Instance;

        // Handy method to avoid a bunch of if statements that need to check for null
        public class NullWatermark : IStoredTextWatermark, IStoredTemplatedTextWatermark, IStoredImageWatermark,
            IStoredExcludeWatermark
        {
            protected static Guid NoWatermark = new Guid("05e8c2b9-b5f9-421f-a38d-970971fc84ef");

            protected NullWatermark()
            {
            }

            public static IStoredWatermark Instance
            {
                get { return INSTANCE; }
            }
            public static IStoredImageWatermark ImageInstance
            {
                get { return INSTANCE; }
            }
            public static IStoredTemplatedTextWatermark TemplatedTextInstance
            {
                get { return INSTANCE; }
            }
            public static IStoredTextWatermark TextInstance
            {
                get { return INSTANCE; }
            }
            public static IStoredExcludeWatermark ExcludeInstance
            {
                get { return INSTANCE; }
            }
            public IStoredWatermark Copy()
            {
                return INSTANCE;
            }

            public string ResourceID { get; set; }
            public string TitleResourceID { get; set; }

            private string m_Title;

            #region ImageFileName

            public int ImageAngle
            {
                get { return 0; }
                set { }
            }

            public string ImageData
            {
                get { return null; }
                set { }
            }

            public string ImageFileName
            {
                get { return null; }
                set { }
            }

            public int ImageScaleHeight
            {
                get { return 0; }
                set { }
            }

            public int ImageScaleWidth
            {
                get { return 0; }
                set { }
            }

            #endregion

            #region IStoredTextWatermark Properties

            public string Color
            {
                get { return "None"; }
                set { }
            }

            public bool IsEmpty
            {
                get { return true; }
            }

            public string FontData
            {
                get { return null; }
                set { }
            }

            public string FontName
            {
                get { return "None";}
                set { }
            }

            public int FontSize
            {
                get { return 0; }
                set { }
            }

            public bool IsBold
            {
                get { return false; }
                set { }
            }

            public bool IsItalic
            {
                get { return false; }
                set { }
            }

            public bool IsOutline
            {
                get { return false; }
                set { }
            }

            #endregion IStoredTextWatermark

            public Guid ID
            {
                get { return NoWatermark; }
                set {}
            }

            public int OffsetHeight
            {
                get { return 0; }
                set { }
            }

            public int OffsetWidth
            {
                get { return 0; }
                set { }
            }

            public Placement Placement
            {
                get { return Placement.Center; }
                set { }
            }

            public PropertyBagType Source
            {
                get { return PropertyBagType.Driver; }
                set { }
            }

            public string TextString
            {
                get
                {
                    if (String.IsNullOrEmpty(m_Title))
                        return "None";
                    else
                        return m_Title;
                }
                set { }
            }

            public string Title
            {
                get
                {
                    if (String.IsNullOrEmpty(m_Title))
                        return "None";
                    else
                        return m_Title;
                }
                set
                {
                    m_Title = value;
                }
            }

            public int TransparencyPercent
            {
                get { return 0; }
                set { }
            }

            public int Angle
            {
                get { return 0; }
                set { }
            }

            public Borders Border
            {
                get { return Borders.None; }
                set { }
            }

            public int BorderOffset
            {
                get { return 0; }
                set { }
            }

            public int BorderWidth
            {
                get { return 0; }
                set { }
            }

            public int BorderDashLength
            {
                get { return 0; }
                set { }
            }

            public void Initialize()
            {
            }

            public void Initialize(PropertyBagType bagType, string title)
            {
            }

            public void Initialize(PropertyBagType bagType, string title, string fileName)
            {
            }

            private static NullWatermark INSTANCE = new NullWatermark();
        }
    }
}
