/*
 * Removes every underscore from a value's text for display, so "_Print" becomes "Print" and
 * "a_b_c" becomes "abc". A null value gives an empty string. Conversion is one-way, since
 * ConvertBack throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;

// ********************************************************************
// File: UnderScoreRemover.cs
// ********************************************************************
namespace Vallania.PrinterExtension.UI.Converters
{
    public class UnderScoreRemover : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureOrLanguage)
        {
            // attempt to get the string ...
            string displayText = "";
            
            // Null input returns the empty string set above, never null.
            if (value != null)
            {   
                // get the converted current value
                displayText = value as string;
                // Values that are not strings, such as numbers or enums, go through ToString; the
                // null check below covers a ToString override that returns null.
                if (displayText == null)
                    displayText = value.ToString();

                //replace any underscore chars in the string
                if (displayText != null)
                    displayText = displayText.Replace("_", "");
            }
            return displayText;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureOrLanguage)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
