using System.Xml.Serialization;

namespace Vallania.Overrides
{
    /// <summary>
    /// A structured set of information that we allow overriding.
    /// </summary>
    public class ViewModelOverrideObjects : IViewModelOverrideObjects
    {
        #region Properties

        /// <summary>
        /// Gets or sets the display name object representing user-facing name of
        /// a model element.
        /// </summary>
        public object DisplayNameObj { get; set; }

        /// <summary>
        /// Gets or sets the help text object representing help text of a model element.
        /// </summary>
        public object HelpTextObj { get; set; }

        #endregion
    }

    /// <summary>
    /// Object that store localized or plain string
    /// </summary>
    [XmlRoot("OverrideObjectData")]
    public class OverrideObjectData : IOverrideContext
    {
        #region Fields

        /// <summary>
        /// The final string value after getting it from
        /// string resource or just plain string
        /// </summary>
        string m_localizedStr = null;

        #endregion

        #region Properties

        /// <summary>
        /// The plain string
        /// </summary>
        public string RawStringValue { get; set; }

        /// <summary>
        /// The string resource name
        /// </summary>
        public string ResourceID { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Initialize the OverrideObjectData based on the passed context
        /// </summary>
        /// <param name="context">Context used for localization</param>
        public void Initialize(IContext context)
        {
            m_localizedStr = this.RawStringValue;

            if (!string.IsNullOrEmpty(this.ResourceID) && context != null && context.StringResources != null)
            {
                m_localizedStr = context.StringResources.GetStringResourceAsync(this.ResourceID).Result;
                if (string.IsNullOrEmpty(m_localizedStr))
                {
                    m_localizedStr = null;
                }
            }
        }

        public override string ToString()
        {
            return m_localizedStr;
        }

        #endregion
    }
}
