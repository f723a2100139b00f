using System.Collections.Generic;
using System.Xml.Serialization;

namespace Vallania.DriverProperties
{
    /// <summary>
    /// Model UserInterfaceproperty required both from driver and extension.
    /// </summary>
    public class UserInterfaceImage
    {
        #region Variables and Properties
        private List<ViewModel> m_viewModel;
        private string m_imageResourceID;

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        [XmlElement("ViewModel")]
        public List<ViewModel> ViewModel
        {
            get { return this.m_viewModel ?? (this.m_viewModel = new List<ViewModel>()); }
            set { this.m_viewModel = value; }
        }

        /// <summary>
        /// Gets or sets the image resource ID.
        /// </summary>
        /// <value>
        /// The image resource ID.
        /// </value>
        [XmlAttribute]
        public string ImageResourceID
        {
            get { return this.m_imageResourceID; }
            set { this.m_imageResourceID = value; }
        }
        #endregion
    }
}
