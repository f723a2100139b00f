/*
 * Builds the paper feature's sub features, choosing a model by each caps sub feature's base name:
 * SubMediaTypeModel for media type, SubMediaSizeModel for media size, target media size and
 * booklet target media size, SubInputBinModel for input bin, and plain FeatureModel otherwise.
 * Each is initialised with its caps element, the ticket section from GetSubFeatureTicket, this
 * feature as parent and the shared context.
 */
using System.Linq;
using System.Xml.Linq;

namespace Vallania.PrintSchema.Models.Custom
{
    public class PaperModel : FeatureModel
    {
        protected override void PopulateSubFeatures()
        {
            this.SubFeatures =
                new NamedItemList<IFeatureModel>(
                    GetCapsSubFeatures().Select(sf =>
                        {
                            IFeatureModel subFeature = null;
                            XElement ticket = this.GetSubFeatureTicket(sf);
                            string baseName = sf.GetBaseName();

                            if (baseName == Constants.Features.MediaType)
                            {
                                subFeature = new SubMediaTypeModel();
                            }
                            else if (baseName ==
                                Constants.Features.MediaSize ||
                                baseName ==
                                Constants.Features.TargetMediaSize ||
                                baseName ==
                                Constants.Features.BookletTargetMediaSize)
                            {
                                // The three size-related base names all map to the same
                                // SubMediaSizeModel.
                                subFeature = new SubMediaSizeModel();
                            }
                            else if (baseName == Constants.Features.InputBin)
                            {
                                subFeature = new SubInputBinModel();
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
    }
}
