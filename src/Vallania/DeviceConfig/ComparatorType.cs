namespace Vallania.DeviceConfig
{
    public enum ComparatorType
    {
        /// <summary>
        /// The Comparator to compare for equality between two strings.
        /// </summary>
        IsEqualTo,

        /// <summary>
        /// The Comparator to regular-expression compare two strings for a match.
        /// </summary>
        IsRegexMatch,

        /// <summary>
        /// The comparator to compare for inequality between two strings.
        /// </summary>
        NotEqualTo,

        /// <summary>
        /// The Comparator to compare that does NOT match two strings against a regular expression.
        /// </summary>
        NotRegexMatch
    }
}
