using Vallania.PrintConfig;
using System.Diagnostics.Contracts;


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
