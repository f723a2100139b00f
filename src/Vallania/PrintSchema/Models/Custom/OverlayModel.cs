/*
 * Builds an overlay feature's sub features, giving the overlay sub feature its own model, and
 * writes a creation directory into the ticket. The directory is written only while lorriria:Create
 * is the selected option.
 */
using System.Linq;
using System.Xml.Linq;

namespace Vallania.PrintSchema.Models.Custom
{
    public class OverlayModel : FeatureModel
    {
        protected override void PopulateSubFeatures()
        {
            this.SubFeatures =
                new NamedItemList<IFeatureModel>(
                    GetCapsSubFeatures().Select(sf =>
                        {
                            IFeatureModel subFeature;
                            XElement ticket = this.GetSubFeatureTicket(sf);

                            // Only the sub feature whose base name matches the overlay constant
                            // gets OverlaySubFeatureModel; all others use plain FeatureModel.
                            if (sf.GetBaseName() == Constants.Features.Overlay)
                            {
                                subFeature = new OverlaySubFeatureModel();
                            }
                            else
                            {
                                subFeature = new FeatureModel();
                            }

                            subFeature.Initialize(sf, ticket, this, Context);
                            return subFeature;
                        })
                );
        }


        public virtual string CreationDirectory
        {
            set
            {
                if (this.Options["lorriria:Create"] == SelectedOption)
                {
                    // Writes into the ns0000:Directory scored property of the ticketed option;
                    // when no value element is found, the ticket stays unchanged.
                    XElement valueNode = UserTicket.GetOption().GetScoredProperty("ns0000:Directory").GetValueElement();
                    if (valueNode != null) valueNode.Value = value; 
                }
            }
        }
    }
}
