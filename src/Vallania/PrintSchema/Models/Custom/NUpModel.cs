using System.Linq;
using System.Xml.Linq;

namespace Vallania.PrintSchema.Models.Custom
{
    /// <summary>
    /// The N-up feature: its presentation direction sub-feature is an NUpDirectionModel.
    /// </summary>
    public class NUpModel : FeatureModel
    {
        protected override void PopulateSubFeatures()
        {
            this.SubFeatures =
                new NamedItemList<IFeatureModel>(
                    GetCapsSubFeatures().Select(sf =>
                        {
                            XElement ticket = this.GetSubFeatureTicket(sf);
                            IFeatureModel subFeature = sf.GetBaseName() == Constants.Features.PresentationDirection ?
                                new NUpDirectionModel() : new FeatureModel();

                            subFeature.Initialize(sf, ticket, this, Context);
                            return subFeature;
                        })
                );
        }
    }
}
