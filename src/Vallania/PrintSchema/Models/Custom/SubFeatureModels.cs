namespace Vallania.PrintSchema.Models.Custom
{
    /// <summary>
    /// The media type sub-feature of a paper feature (cover, insert, interleave...).
    /// </summary>
    public class SubMediaTypeModel : FeatureModel
    {
    }

    /// <summary>
    /// The media size sub-feature of a paper feature, or the target size of page scaling.
    /// </summary>
    public class SubMediaSizeModel : FeatureModel
    {
    }

    /// <summary>
    /// The input bin sub-feature of a paper feature.
    /// </summary>
    public class SubInputBinModel : FeatureModel
    {
    }
}
