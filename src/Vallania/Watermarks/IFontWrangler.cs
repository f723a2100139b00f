using System.Collections.Generic;
using System.Threading.Tasks;

namespace Vallania.Watermarks
{
    /// <summary>
    /// Represents a contract for managing fonts and new font subset instantiation.
    /// </summary>
    public interface IFontWrangler
    {
        /// <summary>
        /// Obtains the base64 representation of the passed in fontFamilyName string.
        /// </summary>
        /// <param name="fontFamilyName">Font name in string format.</param>
        /// <param name="subsetCodes">Subset code string.</param>
        /// <remarks>Currently SubsetType is not being used per shiftjis
        /// which is returning the name of a font from a number as an argument.
        /// Instead the subset code characters are passed in directly.</remarks>
        /// <returns>Base64 representation of newly subset file. Null if unable
        /// to find the file.</returns>
        /// <exception cref="System.ArgumentNullException">If the fontFamilyName
        /// is an empty string, white space or all white space. Or if the
        /// subsetCodes are null.</exception>
        string GetSubsettedBase64FontData(string fontFamilyName, bool isBold, bool isItalic, string subsetCodes);

        /// <summary>
        /// Obtains the base64 representation of the passed in fontFamilyName string.
        /// </summary>
        /// <param name="fontFamilyName">Font name in string format.</param>
        /// <param name="subsetCodes">Subset code string.</param>
        /// <remarks>Currently SubsetType is not being used per shiftjis
        /// which is returning the name of a font from a number as an argument.
        /// Instead the subset code characters are passed in directly.</remarks>
        /// <returns>Base64 representation of newly subset file. Null if unable
        /// to find the file.</returns>
        /// <exception cref="System.ArgumentNullException">If the fontFamilyName
        /// is an empty string, white space or all white space. Or if the
        /// SubsetType is Unset. Or if the subsetCodes are null.</exception>
        Task<string> GetSubsettedBase64FontDataAsync(
            string fontFamilyName,
            bool isBold,
            bool isItalic,
            string subsetCodes);

        /// <summary>
        /// Retrieves a list of font names for the installed fonts on the machine.
        /// </summary>
        /// <returns>String IEnumerable.</returns>
        IEnumerable<string> GetSystemFontFamilyNames();
    }
}
