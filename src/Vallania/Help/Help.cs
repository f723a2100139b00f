using System;
namespace Vallania.Help
{
    /// <summary>
    /// Helper class for retrieving help text
    /// </summary>
    public static class Help
    {
        #region Properties

        /// <summary>
        /// Provider for help text strings.
        /// </summary>
        private static IHelpProvider m_provider;

        /// <summary>
        /// Gets or sets the provider.
        /// </summary>
        public static IHelpProvider Provider
        {
            get { return Help.m_provider; }
            set { Help.m_provider = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the help string.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        public static string GetHelpString(string element)
        {
            // Stays null when the provider throws, so null is the only failure signal callers get.
            string rv = null;

            // Every exception is swallowed here, including the one raised when no Provider has
            // been set.
            try
            {
                rv = Help.Provider.GetHelpString(element);
            }
            catch (Exception) { }

            return rv;
        }
        #endregion
    }
}
