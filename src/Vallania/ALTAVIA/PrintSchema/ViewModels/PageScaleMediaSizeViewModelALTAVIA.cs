/*
 * Keeps the page-scaling feature and its target-media-size sub-feature consistent. Choosing
 * lorriria:UsePageMediaSize drops the parent back to psk:None at scale 100 when an auto mode was
 * on. Choosing any other target size switches the parent to the fit option and derives
 * psk:PageScalingScale from the two media sizes. The parent is updated before this sub-feature's
 * own selection is stored.
 */
using System;
using Vallania.PrintSchema.ViewModels;
using System.Xml.Linq;

namespace Vallania.ALTAVIA.PrintSchema.ViewModels
{
    public class PageScaleMediaSizeViewModelALTAVIA : SubMediaSizeViewModel
    {
        public override IOptionViewModel SelectedOption
        {
            get
            {
                return base.SelectedOption;
            }
            set
            {
                if (Parent != null)
                {
                    if (value == Options["lorriria:UsePageMediaSize"])
                    {
                        if ((Parent.Options["lorriria:PrintOn"].IsSelected == true) ||
                            (Parent.Options["lorriria:FitApplicationImageableSizeToPageImageableSize"].IsSelected == true))
                        {
                            Parent.SelectedOption = Parent.Options["psk:None"];
                            Context.PrintQueueData.Parameters["psk:PageScalingScale"].Value = 100;
                        }
                    }
                    else
                    {
                        Parent.SelectedOption = Parent.Options["lorriria:FitApplicationImageableSizeToPageImageableSize"];
                        XElement xPageMediaSize = (Context.PrintQueueData.Features["psk:PageMediaSize"].SelectedOption as OptionViewModelBase).Model.Caps;
                        // The first and second child elements of each option's Caps are read as
                        // width and height; non-numeric text makes Convert.ToUInt32 throw before
                        // any selection is stored.
                        uint pageWidth = Convert.ToUInt32(((XElement)xPageMediaSize.FirstNode).Value);
                        uint pageHeight = Convert.ToUInt32(((XElement)xPageMediaSize.FirstNode.NextNode).Value);

                        XElement xaMediaSize = (value as OptionViewModelBase).Model.Caps;
                        uint appwidth = Convert.ToUInt32(((XElement)xaMediaSize.FirstNode).Value);
                        double appheightratio = Convert.ToUInt32(((XElement)xaMediaSize.FirstNode.NextNode).Value) / (double)pageHeight;
                        double appwidthratio = appwidth / (double)pageWidth;
                        // Each ratio is target size over page size, rounded to two places, and the
                        // smaller one keeps the whole target on the page. Example: page 210000 x
                        // 297000 with target 148000 x 210000 gives a width ratio of 0.70 and a
                        // height ratio of 0.71, so the scale becomes 70.
                        appheightratio = Math.Round(appheightratio, 2);
                        appwidthratio= Math.Round(appwidthratio, 2);
                        if (appheightratio < appwidthratio)
                        {
                            Context.PrintQueueData.Parameters["psk:PageScalingScale"].Value = (appheightratio * 100);
                        }
                        else
                        {
                            Context.PrintQueueData.Parameters["psk:PageScalingScale"].Value = (appwidthratio * 100);
                        }
                    }
                }
                base.SelectedOption = value;
            }
        }
    }
}
