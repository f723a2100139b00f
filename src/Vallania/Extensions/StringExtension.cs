using Vallania.PrintSchema;

namespace Vallania.Extensions
{
    public static class StringExtension
    {
        /// <summary>
        /// To return a NamedItemDetails instance reference to a string name.
        /// </summary>
        /// <param name="name">The string for which to return a named NamedItemDetails instance.</param>
        /// <returns>The NamedItemDetails instance.</returns>
        public static NamedItemDetails NamedDetails(this string name)
        {
            return new Vallania.PrintSchema.NamedItemDetails(name);
        }

        /// <summary>
        /// Determines if this name is considered a child.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>True if considered a child and false if not.</returns>
        public static bool IsConsideredChild(this string name)
        {
            // A new NamedItemDetails is built on every call and nothing is cached, so the name is
            // re-evaluated on each check.
            return name.NamedDetails().IsConsideredChild;
        }
    }
}
