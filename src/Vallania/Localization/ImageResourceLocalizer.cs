using System.Globalization;
using System.Threading.Tasks;

namespace Vallania.Localization
{
    public interface IImageResourceLocalizer
    {
        /// <summary>
        /// Obtain an image resource string for a given resource identifier. 
        /// </summary>
        /// <param name="resourceKey">The key for the desired image resource string.</param>
        /// <param name="resourceImage">The value of the desired image resource string.</param>
        /// <param name="defaultValue">The value to return if the resourceKey is not found.</param>
        /// <param name="allowNullOrEmpty">Indicates whether this function can ever return false.</param>
        /// <returns>
        /// Function will return true if the image resource is found the resourceImage will be set to the desired resource, if not found resource will be set to defaultValue.
        /// Function will return false if the resource is not found and the defaultValue is not provided or set to an empty string.
        /// </returns>
        bool GetImageResource(
            object resourceKey,
            out string resourceImage,
            string defaultValue = null,
            bool allowNullOrEmpty = false);

        /// <summary>
        /// Obtain an image resource string for a given resource key. 
        /// </summary>
        /// <param name="resourceKey">The key for the desired resource string.</param>
        /// <returns>The resource string for the given key.</returns>
        Task<string> GetImageResourceAsync(object resourceKey);

        /// <summary>
        /// Obtain an image resource string for a given resource key and cultureInfo. 
        /// </summary>
        /// <param name="resourceKey">The key for the desired resource string.</param>
        /// <param name="ci">CultureInfo that represents the desired locale.</param>
        /// <returns>The resource string for the given key and cultureInfo.</returns>
        Task<string> GetImageResourceAsync(object resourceKey, CultureInfo ci);

    }

    /// <summary>
    /// Image localizer over the resources of Vallania.Resources
    /// (<see cref="Vallania.Resources.Strings.ResourceManager"/>): it maps an image
    /// resource id, such as "IDS_IMAGE_RESOURCES_DUPLEX_BOOKLET_P", to its image name.
    /// </summary>
    /// <remarks>
    /// An id that is not found (or a null or empty id) gives null from
    /// <see cref="GetImageResourceAsync(object)"/>, never the id itself:
    /// PrintQueueData.GetImageResourceIDForModel passes on a null id when the driver
    /// names no image, and the view models then show no icon.
    /// The tasks are already complete, so waiting on <c>.Result</c> never blocks.
    /// </remarks>
    public class ImageResourceLocalizer : IImageResourceLocalizer
    {
        /// <summary>
        /// The image names are string resources.
        /// </summary>
        private readonly StringResourceLocalizer m_strings = new StringResourceLocalizer();

        /// <see cref="IImageResourceLocalizer.GetImageResource"/>
        public bool GetImageResource(
            object resourceKey,
            out string resourceImage,
            string defaultValue = null,
            bool allowNullOrEmpty = false)
        {
            return m_strings.GetStringResource(resourceKey, out resourceImage, defaultValue, allowNullOrEmpty);
        }

        /// <see cref="IImageResourceLocalizer.GetImageResourceAsync(object)"/>
        /// <returns>The image name, or null if the id is not found.</returns>
        public Task<string> GetImageResourceAsync(object resourceKey)
        {
            return m_strings.GetStringResourceAsync(resourceKey);
        }

        /// <see cref="IImageResourceLocalizer.GetImageResourceAsync(object, CultureInfo)"/>
        /// <returns>The image name, or null if the id is not found.</returns>
        public Task<string> GetImageResourceAsync(object resourceKey, CultureInfo ci)
        {
            return m_strings.GetStringResourceAsync(resourceKey, ci);
        }
    }
}
