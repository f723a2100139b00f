using System;
using System.Windows.Data;
using System.Globalization;

// ********************************************************************
// File: ManualtoEnableConverter.cs
// 
// Notes:
//      This IValueConverter takes a string and converts it into either enabled (true)
// when it is "lorriria:manual" or disabled (false) otherwise.
// ********************************************************************
namespace Vallania.PrinterExtension.UI.Converters
{
    public class ManualtoEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo language)
        {
            //check to see if the source is even valid, if not exit
            if (value == null || value.ToString() != "lorriria:manual") return false;

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo language)
        {
            throw new NotImplementedException();
        }
    }
}
