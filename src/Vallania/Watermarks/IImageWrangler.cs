using System.Threading.Tasks;

namespace Vallania.Watermarks
{
    /// <summary>
    /// Supports functionality used in and around watermark image management.
    /// </summary>
    public interface IImageWrangler
    {
        /// <summary>
        /// Standard file open approach to picking an image file.
        /// </summary>
        /// <param name="fileName">The file name which the user selected.</param>
        /// <returns>true for a user selecting a file or false if not.</returns>
        bool GetImageFileName(out string fileName);

        /// <summary>
        /// Retrieves a serialized image based on an image file name.
        /// Looks for the file name relative to the current application
        /// assembly path.
        /// </summary>
        /// <param name="imageFileName">
        /// Name of the file of the image file to load if it exists.
        /// </param>
        /// <returns>The serialized version of the image file, if it exists.</returns>
        string GetBase64ImageData(string imageFileName);

        /// <summary>
        /// Retrieves a serialized image based on an image file name.
        /// Looks for the file name relative to the current application
        /// assembly path.
        /// </summary>
        /// <param name="imageFileName">
        /// Name of the file of the image file to load if it exists.
        /// </param>
        /// <returns>The serialized version of the image file, if it exists.</returns>
        Task<string> GetBase64ImageDataAsync(string imageFileName);
    }
}
