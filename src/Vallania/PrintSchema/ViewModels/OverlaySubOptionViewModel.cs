namespace Vallania.PrintSchema.ViewModels
{
   using System.Collections.Generic;
   using Vallania.Overlays;
   using System;
   using Vallania.PrintSchema;

   /// <summary>
   /// View Model for the overlay option.
   /// </summary>
   public class OverlaySubOptionViewModel : OptionViewModelBase
   {
      /// <summary>
      /// Backing field for Content
      /// </summary>
      private IStoredOverlay m_content;

      /// <summary>
      /// Gets and sets the stored overlay.
      /// </summary>
      public IStoredOverlay Content
      {
         get
         {
            return m_content;
         }
         set
         {
            m_content = value;
            this.OnPropertyChanged("Content");
         }
      }

      /// <summary>
      /// Backing field used in conjunction with the MediaSizeDisplay property
      /// </summary>
      private string m_MediaSizeDisplay;
      /// <summary>
      /// Gets the display name of the overlay's paper size.
      /// </summary>
      public string MediaSizeDisplay
      {
         get
         {
            // The display name is resolved once and cached. If the mapped option is missing, the
            // field stays empty and the lookup runs again on the next read.
            if (string.IsNullOrEmpty(m_MediaSizeDisplay))
            {
                int nPaperSize = Convert.ToInt32(m_content.PaperSize);
                // This maps the overlay's numeric paper code to the key of an option in the
                // queue's PageMediaSize feature.
                Dictionary<int, string> orderByKey = MediaSizeDMMapping.GetDMValPaperMapping(this.Context.PrintQueueData.Features["psk:PageMediaSize"].Options);

               if(orderByKey.ContainsKey(nPaperSize))
               {
                  string strKey = orderByKey[nPaperSize];
                  IOptionViewModel displayOption = this.Context.PrintQueueData.Features["psk:PageMediaSize"].Options[strKey];
                  if(displayOption != null)
                  {
                      m_MediaSizeDisplay = displayOption.DisplayName;
                  }
               }
               else
               {
                    // Paper codes with no matching option are shown with the custom-size text.
                    m_MediaSizeDisplay = this.Context.StringResources.GetStringResourceAsync("IDS_PAPER_CUSTOM").Result;
               }
            }

            return m_MediaSizeDisplay;
         }
      }

      /// <summary>
      /// Gets the display text of the overlay's orientation.
      /// </summary>
      public string OrientationDisplay
      {
         get
         {
            // Resource lookups block on the async call's Result. Portrait is the default, and only
            // an orientation of "0" shows as landscape.
            string strOrientation = this.Context.StringResources.GetStringResourceAsync("IDS_OVERLAY_ORIENT_PORTRAIT").Result;

            if(m_content.Orientation.Equals("0"))
            {
               strOrientation = this.Context.StringResources.GetStringResourceAsync("IDS_OVERLAY_ORIENT_LANDSCAPE").Result;
            }
            return strOrientation;
         }
      }

      /// <summary>
      /// Gets the display text of the overlay's color mode.
      /// </summary>
      public string ColorDisplay
      {
         get
         {
            // Monochrome is the default, and only a color value of "1" shows as color.
            string strColor = this.Context.StringResources.GetStringResourceAsync("IDS_OVERLAY_COLOR_MONO").Result;

            if(m_content.Color.Equals("1"))
            {
               strColor = this.Context.StringResources.GetStringResourceAsync("IDS_OVERLAY_COLOR_COLOR").Result;
            }

            return strColor;
         }
      }

   } // End of Class: OverlaySubOptionViewModel

} // End of Namespace : Vallania.PrintSchema.ViewModels
