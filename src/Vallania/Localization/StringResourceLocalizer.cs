using System.Globalization;
using System.Threading.Tasks;

namespace Vallania.Localization
{
   public interface IStringResourceLocalizer
   {
        /// <summary>
        /// Obtain an string resource for a given resource identifier. 
        /// </summary>
        /// <param name="resourceKey">The key for the desired string resource.</param>
        /// <param name="resourceString">The value of the desired string resource.</param>
        /// <param name="defaultValue">The value to return if the resourceKey is not found.</param>
        /// <param name="allowNullOrEmpty">Indicates whether this function can ever return false.</param>
        /// <returns>
        /// Function will return true if the string resource is found the resourceString will be set to the desired resource, if not found resource will be set to defaultValue.
        /// Function will return false if the resource is not found and the defaultValue is not provided or set to an empty string.
        /// </returns>
        bool GetStringResource(
            object resourceKey,
            out string resourceString,
            string defaultValue = null,
            bool allowNullOrEmpty = false);

           /// <summary>
        /// Obtain a string resource for a given resource key. 
        /// </summary>
        /// <param name="resourceKey">The key for the desired resource string.</param>
        /// <returns>The resource string for the given key.</returns>
        Task<string> GetStringResourceAsync(object resourceKey);

        /// <summary>
        /// Obtain a string resource for a given resource key and cultureInfo. 
        /// </summary>
        /// <param name="resourceKey">The key for the desired resource string.</param>
        /// <param name="ci">CultureInfo that represents the desired locale.</param>
        /// <returns>The resource string for the given key and cultureInfo.</returns>
        Task<string> GetStringResourceAsync(object resourceKey, CultureInfo ci);
    }

    /// <summary>
    /// String localizer over the string resources of Vallania.Resources
    /// (<see cref="Vallania.Resources.Strings.ResourceManager"/>).
    /// </summary>
    /// <remarks>
    /// A key that is not found (or a null or empty key) gives null from
    /// <see cref="GetStringResourceAsync(object)"/>, never the key itself: callers
    /// test for null and fall back on their own text (Shortcut uses its stored name,
    /// DeviceInstallableOptionViewModel the option's name, ViewModelBase.DisplayName
    /// the model's display name, and OverrideObjectData gives no override).
    /// The tasks are already complete, so waiting on <c>.Result</c> never blocks.
    /// </remarks>
    public class StringResourceLocalizer : IStringResourceLocalizer
    {
        /// <see cref="IStringResourceLocalizer.GetStringResource"/>
        public bool GetStringResource(
            object resourceKey,
            out string resourceString,
            string defaultValue = null,
            bool allowNullOrEmpty = false)
        {
            resourceString = Lookup(resourceKey, Vallania.Resources.Strings.Culture);
            if (resourceString != null)
            {
                return true;
            }

            resourceString = defaultValue;
            return allowNullOrEmpty || !string.IsNullOrEmpty(defaultValue);
        }

        /// <see cref="IStringResourceLocalizer.GetStringResourceAsync(object)"/>
        /// <returns>The resource string, or null if the key is not found.</returns>
        public Task<string> GetStringResourceAsync(object resourceKey)
        {
            return Task.FromResult(Lookup(resourceKey, Vallania.Resources.Strings.Culture));
        }

        /// <see cref="IStringResourceLocalizer.GetStringResourceAsync(object, CultureInfo)"/>
        /// <returns>The resource string, or null if the key is not found.</returns>
        public Task<string> GetStringResourceAsync(object resourceKey, CultureInfo ci)
        {
            return Task.FromResult(Lookup(resourceKey, ci));
        }

        /// <summary>
        /// Looks up a key in the string resources.
        /// </summary>
        /// <param name="resourceKey">The key; its ToString() is the resource name.</param>
        /// <param name="ci">The culture, or null for the current UI culture.</param>
        /// <returns>The resource string, or null if the key is null, empty or not found.</returns>
        private static string Lookup(object resourceKey, CultureInfo ci)
        {
            string name = resourceKey != null ? resourceKey.ToString() : null;
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            return Vallania.Resources.Strings.ResourceManager.GetString(name, ci);
        }
    }
}
