using System;
using static Vallania.Watermarks.WatermarkStore;
using System.ComponentModel;

namespace Vallania.PrintSchema.ViewModels
{
    #region WatermarkOptionViewModel

    /// <summary>
    /// Defines the watermark option element
    /// </summary>         
    public class WatermarkOptionViewModelver2 : WatermarkOptionViewModel
    {
        #region Methods

        /// <summary>
        /// This event is launched when a property of the print engine settings get changed.
        /// </summary>	
        protected override void InitializeSettings()
        {
            base.InitializeSettings();
            Context.PrintQueueData.PropertyChanged += delegate(object o, PropertyChangedEventArgs e)
                    {
                        // If the settings object changes property value, Property Changed should be fired from print-engine class.
                        if (e.PropertyName.Equals("ConverterChecked"))
                        {
                            OnPropertyChanged("HorizontalOffset");
                            OnPropertyChanged("VerticalOffset");
                            OnPropertyChanged("Unit");
                        }
                    };
        }

        #endregion

        bool m_ConverterChecked = false;
        /// <summary>
        /// Variable to set "Measurement Settings" selection(Whether "Metric" or"US").
        /// </summary>
        public bool ConverterChecked
        {
            set
            {
                Context.PrintQueueData.ConverterChecked = m_ConverterChecked = value;
            }
        }

        /// <summary>
        /// Property: Custom Horizontal Offset as a double.
        /// Converting from Microns to inches
        /// 10 Microns is equivalent to 0.0003937007874 inches
        /// Converting from Microns to centimeters
        /// 10 Microns = 0.001 Centimeters or 0.00001 Meters
        /// </summary>
        public virtual string HorizontalOffset
        {
            get
            {
                return Utils.ConvertFromMicrons(OffsetWidth, Context.PrintQueueData.InchMMUnit).ToString();
            }

            set
            {
                double varOffsetWidth;
                try
                {
                    varOffsetWidth = Convert.ToDouble(value);
                    int convertedNum = Utils.ConvertToMicrons(varOffsetWidth, Context.PrintQueueData.InchMMUnit);   
                    if (convertedNum != OffsetWidthParam.Value)
                    {
                        OffsetWidth = convertedNum;
                        OnPropertyChanged("HorizontalOffset");
                    }
                }
                catch (Exception e)
                {
                    
                }


            }
        }
        private bool m_IsValidImagePath = false;
        /// <summary>
        /// Property: To enable/disable BrowseImage button in conjunction with Save button
        /// </summary>
        public override String ImageFileName
        {
            get
            {
                return base.ImageFileName;
            }
            set
            {
                base.ImageFileName = value;
                (Parent as WatermarkFeatureViewModelVer2).IsSaveOKEnabled = true;              
            }
        }

        /// <summary>
        /// Property: To get IsMutable flag.
        /// </summary>
        public override bool IsMutable
        {
            get
            {
                return ((ContentExclude as StoredExcludeWatermark) == null);
            }
        }

        /// <summary>
        /// Property: To check if Image path is Valid or not
        /// </summary>
        public virtual bool IsValidImagePath
        {
            get
            {
                return m_IsValidImagePath;
            }
            set
            {
                m_IsValidImagePath = value;
                (Parent as WatermarkFeatureViewModelVer2).IsSaveOKEnabled = true;  
            }
        }

        /// <summary>
        /// Property: Title
        /// If the Parent is a watermarks schema, and the Title is empty, 
        /// then use the base stringtable resource to find the remote localized 
        /// string by using the underlying resourceID. This is typically 
        /// used with the the text watermarks which are intended to take on 
        /// the remoteized version of their text when the app operates. Keep 
        /// in mind that the XML probably will not hold any title information if
        /// the screen was operated in remote localization mode, as Content_Title will be 
        /// null.
        /// </summary>
        public override string Title
        {
            get
            {
                string rtnVal = Content.Title;
                string resStr = Content.TitleResourceID;

                if (((Parent != null) && (Parent is IWatermarkFeatureViewModel)) && (!(Parent as IWatermarkFeatureViewModel).IsEditing) && ((string.IsNullOrEmpty(rtnVal) && (!string.IsNullOrEmpty(resStr)))))
                {
                    Context.StringResources.GetStringResource(resStr, out rtnVal, rtnVal);
                }

                return rtnVal;
            }

            set
            {
                base.Title = value;
                if (IsText)
                    ContentText.TextString = Title;
                (Parent as WatermarkFeatureViewModelVer2).IsSaveOKEnabled = true;


            }
        }

        /// <summary>
        /// Structure to store and get the text string for the text element. This is normally the text that
        /// will go out to the print job and appear on the printed job itself. It is distinct from the Title
        /// property.
        /// </summary>
        public override string TextString
        {
            get
            {
                return Title;
            }
            set
            {
                if (value != Title)
                {
                    base.TextString = value;
                }
            }

        }

        /// <summary>
        /// To get preferred measurement unit selected : inch or mm
        /// </summary>
        public virtual string Unit
        {
            get
            {
                if (Context.PrintQueueData.ConverterChecked == true)
                {
                    return Context.StringResources.GetStringResourceAsync("IDS_MM").Result;
                }
                else
                {
                    return Context.StringResources.GetStringResourceAsync("IDS_INCHES").Result;
                }
            }
        }

        /// <summary>
        /// Property: Custom Vertical Offset as a double.
        /// </summary>
        public virtual string VerticalOffset
        {
            get
            {
                return Utils.ConvertFromMicrons(OffsetHeight, Context.PrintQueueData.InchMMUnit).ToString();
            }

            set
            {
                double varOffsetHeight;
                try
                {
                    varOffsetHeight = Convert.ToDouble(value);
                    int convertedNum = Utils.ConvertToMicrons(varOffsetHeight, Context.PrintQueueData.InchMMUnit);
                    if (convertedNum != OffsetHeightParam.Value)
                    {
                        OffsetHeight = convertedNum;
                        OnPropertyChanged("VerticalOffset");
                    }
                }
                catch (Exception e)
                {
                }
            }

        }

        /// <summary>
        /// Method: Decrement Horizontal Offset.
        /// </summary>
        public virtual void DecrementHorizontalOffset()
        {
            double varOffsetWidth = Convert.ToDouble(HorizontalOffset);
            varOffsetWidth -= 0.1;
            HorizontalOffset = AdjustVal(varOffsetWidth, OffsetWidthParam.MaxValue, OffsetWidthParam.MinValue).ToString();
        }

        /// <summary>
        /// Method: Decrement Vertical Offset.
        /// </summary>
        public virtual void DecrementVerticalOffset()
        {
            double varOffsetHeight = Convert.ToDouble(VerticalOffset);
            varOffsetHeight -= 0.1;
            VerticalOffset = AdjustVal(varOffsetHeight, OffsetHeightParam.MaxValue, OffsetHeightParam.MinValue).ToString();
        }

        /// <summary>
        /// Resets the content and title of the currently selected watermark
        /// </summary>
        public override void Default()
        {
            if (!this.Content.IsEmpty)
            {
                base.Default();
                TextString = "";
                Title = "";
            }
        }
        /// <summary>
        /// Method: Increment Horizontal Offset.
        /// </summary>
        public virtual void IncrementHorizontalOffset()
        {
            double varOffsetWidth = Convert.ToDouble(HorizontalOffset);
            varOffsetWidth += 0.1;
            HorizontalOffset = AdjustVal(varOffsetWidth, OffsetWidthParam.MaxValue, OffsetWidthParam.MinValue).ToString();
        }

        /// <summary>
        /// Method: Increment Vertical Offset.
        /// </summary>
        public virtual void IncrementVerticalOffset()
        {
            double varOffsetHeight = Convert.ToDouble(VerticalOffset);
            varOffsetHeight += 0.1;
            VerticalOffset = AdjustVal(varOffsetHeight, OffsetHeightParam.MaxValue, OffsetHeightParam.MinValue).ToString();
        }

        double AdjustVal(double val, int maxVal, int minVal)
        {
            if (val > Utils.ConvertFromMicrons(maxVal, Context.PrintQueueData.InchMMUnit))
                val = Utils.ConvertFromMicrons(maxVal, Context.PrintQueueData.InchMMUnit);
            else if (val < Utils.ConvertFromMicrons(minVal, Context.PrintQueueData.InchMMUnit))
                val = Utils.ConvertFromMicrons(minVal, Context.PrintQueueData.InchMMUnit);

            return val;
        }
    }
    #endregion
}
