using System;
using System.Windows.Data;
using System.Globalization;


// ********************************************************************
// File: BooleanToOnOffConverter.cs
// 
// Notes:
//      Simple converter to take a boolean value ...T/F and return a String "On" or "Off"
// ********************************************************************
namespace Vallania.PrinterExtension.UI.Converters
{
    public class BooleanToOnOffConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo language)
        {
            //check out in-param and return a simple string...
            if (!System.Convert.ToBoolean(value)) return "Off";

            return "On";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo language)
        {
            throw new NotImplementedException();
        }
    }
}
