using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

// ********************************************************************
// File: BooleanToVisibilityConverter.cs
// 
// Notes:
//      Transforms a boolean (T/F) object to a visible/collapse object.
//      Also supports reversing, and "hidden" instead of "collapsed".
// ********************************************************************
namespace Vallania.PrinterExtension.UI.Converters
{
    public class BooleanToVisibilityConverter : IValueConverter
    {
        public bool IsReversed { get; set; }

        public bool HideWhileCollapse { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo language)
        {
            return System.Convert.ToBoolean(value) == IsReversed ? (HideWhileCollapse ? Visibility.Hidden : Visibility.Collapsed) : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo language)
        {
            throw new NotImplementedException();
        }
    }
}
