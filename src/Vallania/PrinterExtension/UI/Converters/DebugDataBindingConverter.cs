using System;
using System.Windows.Data;
using System.Globalization;
using System.Diagnostics;

// ********************************************************************
// File: DebugDataBindingConverter.cs
// 
// Notes:
//      This IValueConverter will simply break into the debugger as a data-binding conver.
// to help debug the data-binding process 
// ********************************************************************
namespace Vallania.PrinterExtension.UI.Converters
{
    public class DebugDataBindingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo language)
        {
            // This pauses on every binding update whenever a debugger is attached.
            Debugger.Break();
            // The value passes through unchanged, so adding this converter never changes what the
            // binding produces.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo language)
        {
            Debugger.Break();
            return value;
        }
    }
}
