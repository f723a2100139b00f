/*
 * Converts an integer binding source to double and back, so an int property can feed a
 * double-typed target in a two-way binding.
 */
using System;
using System.Windows.Data;
using System.Globalization;

// ********************************************************************
// File: IntegerToDoubleValueConverter.cs
// 
// Notes:
//      This IValueConverter will convert an integer into a double value.
// ********************************************************************
namespace Vallania.PrinterExtension.UI.Converters
{
    public class IntegerToDoubleValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureOrLanguage)
        {
            // A null source gives 0.0.
            return System.Convert.ToDouble(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureOrLanguage)
        {
            // Convert.ToInt32 rounds to the nearest integer, with ties going to the even one, so
            // 2.5 gives 2 and 3.5 gives 4; a value outside the int range throws OverflowException.
            return System.Convert.ToInt32(value);
        }
    }
}
