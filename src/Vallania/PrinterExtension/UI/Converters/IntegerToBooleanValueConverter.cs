/*
 * Maps an integer binding value to a boolean, with zero giving false and every other value true;
 * the conversion is one-way, since ConvertBack throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;

// ********************************************************************
// File: IntegerToBooleanValueConverter.cs
// 
// Notes:
//      This IValueConverter will convert a non-zero integer into a boolean value.
// ********************************************************************
namespace Vallania.PrinterExtension.UI.Converters
{
    public class IntegerToBooleanValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureOrLanguage)
        {
            // The direct unboxing cast requires a boxed int: null throws NullReferenceException,
            // and a boxed long, short or double throws InvalidCastException.
            return (int)value == 0 ? false : true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureOrLanguage)
        {
            throw new NotImplementedException();
        }
    }
}
