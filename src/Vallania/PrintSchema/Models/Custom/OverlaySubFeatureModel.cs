/*
 * Reads and writes the ns0000:File scored property of the ticketed option as a path string. With
 * no ticket, the getter returns an empty string and the setter does nothing.
 */
using System;
using System.Xml.Linq;

namespace Vallania.PrintSchema.Models.Custom
{
    public class OverlaySubFeatureModel : FeatureModel
    {
        public virtual string SelectedOverlayPath
        {
            get
            {
                if (null != UserTicket)
                {
                    XElement option = UserTicket.GetOption();
                    String path = "";
                    if (null != option)
                    {
                        // Any exception while reading leaves path as the empty string, so an
                        // option without the file property reads as no path.
                        try {
                            path = option.GetScoredProperty("ns0000:File").GetValueString();
                        }
                        catch (Exception) { /* getting null value is an anticipated exception, since property is optional */ }
                    }
                    return path;
                }

                return "";
            }

            set
            {
                if (null != UserTicket)
                {
                    try {
                        XElement valueNode = UserTicket.GetOption().GetScoredProperty("ns0000:File").GetValueElement();
                        if (valueNode != null) valueNode.SetValue(value);
                }
                    catch (Exception) { }
                }
            }
        }
    }
}
