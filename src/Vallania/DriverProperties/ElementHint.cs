/*
 * Kinds of schema element, passed as a hint to the image resource lookups.
 */
namespace Vallania.DriverProperties
{
    public enum ElementHint
    {
        unspecified,
        feature,
        option,
        parameter
    }
}
