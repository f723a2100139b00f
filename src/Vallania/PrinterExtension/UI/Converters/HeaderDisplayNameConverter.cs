using System;
using System.Windows.Data;
using System.Globalization;

// ********************************************************************
// File: HeaderDisplayNameConverter.cs
// 
// Notes:
//      This IValueConverter replaces '&' characters with an underscore (or the character
// given as parameter) so a data-template header value renders with the accelerator marker expected there.
// ********************************************************************
namespace Vallania.PrinterExtension.UI.Converters
{
    public class HeaderDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureOrLanguage)
        {
            char charToReplaceWith = '_';
            
            if (parameter != null)
                charToReplaceWith = (char)parameter;

            // A null value throws here. Every '&' is replaced, so "Save & Close" becomes "Save _
            // Close".
            return  value.ToString().Replace('&', charToReplaceWith);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureOrLanguage)
        {
            throw new NotImplementedException();
        }
    }
}
