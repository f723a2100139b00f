namespace Vallania.Help
{
    /// <summary>
    /// The base service provided to gather help information.
    /// </summary>
    public abstract class BaseHelpProvider : DisposableObject, IHelpProvider
    {
        #region Methods

        /// <summary>
        /// Gets the help string by its id.
        /// </summary>
        /// <param name="element">The string resource ID.</param>
        /// <returns>String array containing the result from string resources </returns>
        public abstract string GetHelpString(string element);

        #endregion
    }
}
