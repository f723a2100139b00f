using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;

namespace Vallania.DriverProperties
{
    #region UserInterfaceImages

    /// <summary>
    /// Class mapping the userinterface image driver property.
    /// </summary>
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class UserInterfaceImages
    {
        #region Variables and Properties

        /// <summary>
        /// DriverProperty key name for the <see cref="UserInterfaceImages"/>.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "This is not meant to be visible")]
        public static string PROPERTYNAME = "UserInterfaceImages";

        /// <summary>
        /// Driver property instance.
        /// </summary>
        private static UserInterfaceImages DRIVERINSTANCE = null;

        /// <summary>
        /// Gets or sets <see cref="UserInterfaceImage"/> list.
        /// </summary>
        /// <value>
        /// List of <see cref="UserInterfaceImage"/>.
        /// </value>
        [XmlElement("UserInterfaceImage")]
        public List<UserInterfaceImage> UserInterfaceImage
        {
            get { return this.m_userInterfaceImage ?? (this.m_userInterfaceImage = new List<UserInterfaceImage>()); }
            set { this.m_userInterfaceImage = value; }
        }
        /// <summary>
        /// Internal list of UserInterfaceImage.
        /// </summary>
        private List<UserInterfaceImage> m_userInterfaceImage = null;

        /// <summary>
        /// Gets the list of features with item ViewModel.Hint == ElementHint.feature
        /// </summary>
        /// <value>
        /// The feature images.
        /// </value>
        protected List<UserInterfaceImage> FeatureImages
        {
            get
            {
                return this.m_featureImages ?? (this.m_featureImages = this.GetListOfImages(ElementHint.feature));
            }
        }

        /// <summary>
        /// Gets the list of parameters with item ViewModel.Hint == ElementHint.parameter
        /// </summary>
        /// <value>
        /// The feature images.
        /// </value>
        protected List<UserInterfaceImage> ParameterImages
        {
            get
            {
                return this.m_parameterImages ?? (this.m_parameterImages = this.GetListOfImages(ElementHint.parameter));
            }
        }

        /// <summary>
        /// Gets the list of options with item ViewModel.Hint == ElementHint.option
        /// </summary>
        /// <value>
        /// The feature images.
        /// </value>
        protected List<UserInterfaceImage> OptionImages
        {
            get
            {
                return this.m_optionImages ?? (this.m_optionImages = this.GetListOfImages(ElementHint.option));
            }
        }

        #region Internal only

        // List usefull for find things
        List<UserInterfaceImage> m_featureImages;

        // List usefull for find things
        List<UserInterfaceImage> m_parameterImages;

        // List usefull for find things
        List<UserInterfaceImage> m_optionImages;

        #endregion
        #endregion

        /// <summary>
        /// Gets the image resource ID.
        /// </summary>
        /// <param name="viewModelName">Name of the view model.</param>
        /// <param name="parentName">Name of the parent.</param>
        /// <param name="hint">The hint.</param>
        /// <returns></returns>
        public string GetImageResourceID(string viewModelName, string parentName = null, ElementHint hint = ElementHint.unspecified)
        {
            string rv = null;

            UserInterfaceImage image = null;

            if (!string.IsNullOrEmpty(viewModelName))
            {
                switch (hint)
                {
                    case ElementHint.feature:
                        image = FindUserInterfaceImages(this.FeatureImages, viewModelName, parentName).FirstOrDefault();
                        break;
                    case ElementHint.option:
                        image = FindUserInterfaceImages(this.OptionImages, viewModelName, parentName).FirstOrDefault();
                        break;
                    case ElementHint.parameter:
                        image = FindUserInterfaceImages(this.ParameterImages, viewModelName, null).FirstOrDefault();
                        break;
                    default:
                        image = FindUserInterfaceImages(this.UserInterfaceImage, viewModelName, parentName).FirstOrDefault();
                        break;
                }
            }

            if (image != null)
            {
                rv = image.ImageResourceID;
            }

            return rv;
        }

        #region Static Methods

        /// <summary>
        /// Fetches the <see cref="UserInterfaceImages"/> from Context.
        /// Inject this method in GetCurrentConfiguration method or anywhere where the context parameter is sent.
        /// </summary>
        /// <param name="context">IContext</param>
        /// <returns><see cref="UserInterfaceImages"/></returns>
        public static UserInterfaceImages Fetch(IContext context)
        {
            if (DRIVERINSTANCE == null)
            {
                // Fetch from driver property bag  
                if ((DRIVERINSTANCE = DriverProperties.Fetch<UserInterfaceImages>(context, UserInterfaceImages.PROPERTYNAME)) == null)
                {
                    // If it is null then instantiate.
                    DRIVERINSTANCE = new UserInterfaceImages();
                }
            }

            return DRIVERINSTANCE;
        }

        #endregion

        #region Methods regarding the internal list

        /// <summary>
        /// Finds the user interface image.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        /// <exception cref="System.IndexOutOfRangeException"></exception>
        protected UserInterfaceImage FindUserInterfaceImage(IEnumerable<UserInterfaceImage> list, string name, int index = 0)
        {
            var items = this.FindUserInterfaceImages(list, name, null);

            if (index < 0 || index >= items.Count())
            {
                throw new IndexOutOfRangeException("Index is out of range: " + index);
            }

            return items.ToList()[index];
        }

        /// <summary>
        /// Finds the user interface images.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="name">The name.</param>
        /// <param name="parentName">Name of the parent.</param>
        /// <returns></returns>
        protected IEnumerable<UserInterfaceImage> FindUserInterfaceImages(IEnumerable<UserInterfaceImage> list, string name, string parentName = null)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("Name cannot be null");
            }

            if (list != null)
            {
                foreach (var image in list)
                {
                    foreach (var vm in image.ViewModel)
                    {
                        bool found = false;

                        if (vm.IsOEM)
                        {
                            // Remove the OEMID
                            int indx = -1;
                            string equivalentVM = vm.Name != null ? ((indx = vm.Name.IndexOf(':')) > 0 && indx + 1 < vm.Name.Length ? vm.Name.Substring(indx + 1) : vm.Name) : null;
                            string equivalentStringSearchedVM = name != null ? ((indx = name.IndexOf(':')) > 0 && indx + 1 < name.Length ? name.Substring(indx + 1) : name) : null;
                            found = equivalentVM == equivalentStringSearchedVM;

                            // Start looking for a parent if there is one
                            if (found && parentName != null && vm.Parent != null)
                            {
                                indx = -1;
                                string equivalentVMParent = vm.Parent != null ? ((indx = vm.Parent.IndexOf(':')) > 0 && indx + 1 < vm.Parent.Length ? vm.Parent.Substring(indx + 1) : vm.Parent) : null;
                                string equivalentStringSearchedVMParent = parentName != null ? ((indx = parentName.IndexOf(':')) > 0 && indx + 1 < parentName.Length ? parentName.Substring(indx + 1) : parentName) : null;
                                found = equivalentVMParent == equivalentStringSearchedVMParent;
                            }
                        }
                        else
                        {
                            found = vm.Name == name && (parentName == null || vm.Parent == null || vm.Parent == parentName);
                        }

                        if (found)
                        {
                            yield return image;
                            break;
                        }
                    }
                }
            }
        }

        protected List<UserInterfaceImage> GetListOfImages(ElementHint hint)
        {
            List<UserInterfaceImage> rv = new List<UserInterfaceImage>();

            if (this.UserInterfaceImage != null)
            {
                foreach (UserInterfaceImage uii in this.UserInterfaceImage)
                {
                    foreach (ViewModel vm in uii.ViewModel)
                    {
                        // found
                        if (!vm.IsHintSpecified || vm.Hint == hint)
                        {
                            UserInterfaceImage newImage = new UserInterfaceImage();
                            newImage.ImageResourceID = uii.ImageResourceID;
                            newImage.ViewModel.Add(vm);
                            rv.Add(newImage);
                        }
                    }
                }
            }

            return rv;
        }
        #endregion
    }
    #endregion
}
