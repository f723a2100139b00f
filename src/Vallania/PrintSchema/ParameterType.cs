namespace Vallania.PrintSchema
{
    /// <summary>
    /// The four kinds of parameter value, matching the integer, decimal, QName and string parameter
    /// model interfaces.
    /// </summary>
    public enum ParameterType { Decimal, Integer, QName, String}
}
