/*
 * Shows a bound element only when its source value is non-null and collapses it otherwise; the
 * conversion is one-way, since ConvertBack throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

// ********************************************************************
// File: NullToVisibilityConverter.cs
// 
// Notes:
//      Transforms a null object to a visible/collapse object.
// ********************************************************************
namespace Vallania.PrinterExtension.UI.Converters
{
    public class NullToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo language)
        {
            // Collapsed gives up the element's layout space. An empty string or zero is not null,
            // so it still shows as Visible.
            return value == null ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo language)
        {
            throw new NotImplementedException();
        }
    }
}
