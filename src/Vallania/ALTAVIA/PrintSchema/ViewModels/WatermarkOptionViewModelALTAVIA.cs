/*
 * Watermark option used by the ALTAVIA feature view model. It treats every non-null watermark as
 * mutable and detaches text and title from their string resources once they change. When the text
 * changes, it tells the parent feature to re-evaluate its save button.
 */
using Vallania.PrintSchema.ViewModels;

namespace Vallania.ALTAVIA.PrintSchema.ViewModels
{
    public class WatermarkOptionViewModelALTAVIA : WatermarkOptionViewModel
    {
        public override bool IsMutable
        {
            get
            {
                return (Content != Vallania.PrintSchema.ViewModels.WatermarkOptionViewModel.NullWatermark.Instance);

            }
        }

        /// <summary>
        /// The plain text representation of this watermark
        /// </summary>
        public override string TextString
        {
            get
            {
                return base.TextString;
            }

            set
            {
                // Only a real change notifies the parent and clears ResourceID; Parent must be a
                // WatermarkFeatureViewModelALTAVIA, otherwise the cast yields null.
                if (value != TextString)
                {
                    base.TextString = value;
                    var parentViewModel = Parent as WatermarkFeatureViewModelALTAVIA;
                    parentViewModel.IsSaveOKButtonEnabled = true;
                    ContentText.ResourceID = null;
                }
                else
                {
                    base.TextString = value;
                }
            }
        }

        public override string Title
        {
            get
            {
                return base.Title;
            }

            set
            {
                if (value != base.Title)
                {
                    ContentText.TitleResourceID = null;
                }
                base.Title = value;
            }
        }

        public override void Default()
        {
            // Can't default the None watermark, which is immutable
            if (!this.Content.IsEmpty)
            {
                // Clearing TextString afterwards goes through the setter above, so non-empty text
                // also notifies the parent and drops the text resource.
                base.Default();

                // Reset text area
                TextString = "";
            }
        }

    }
}
