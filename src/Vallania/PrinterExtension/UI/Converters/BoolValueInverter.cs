/*
 * Negates a boolean binding value in both directions, so Convert and ConvertBack perform the same
 * operation and a two-way binding round-trips unchanged.
 */
using System;
using System.Windows.Data;
using System.Globalization;

// ********************************************************************
// File: BoolValueInverter.cs
// 
// Notes:
//      Used to support inversion of boolean T/F bindings for display.
// ********************************************************************
namespace Vallania.PrinterExtension.UI.Converters
{
    public class BoolValueInverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureOrLanguage)
        {
            // Convert.ToBoolean maps null to false, so a null source yields true; nonzero numbers
            // count as true, and a string must read "True" or "False" or it throws.
            return !System.Convert.ToBoolean(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureOrLanguage)
        {
            return !System.Convert.ToBoolean(value);
        }
    }
}
