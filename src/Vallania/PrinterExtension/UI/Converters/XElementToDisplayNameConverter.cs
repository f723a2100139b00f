using System;
using System.Xml.Linq;
using System.Windows.Data;
using System.Globalization;
using Vallania.PrintSchema;

// ********************************************************************
// File: XElementToDisplayNameConverter.cs
// 
// Notes:
//      This IValueConverter will take an element node of type "Option" and render its display:name
// attribute or else its name attribute.
// ********************************************************************
namespace Vallania.PrinterExtension.UI.Converters
{
    public class XElementToDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object theString = null;

            if(value is XElement) {
                // get to text displayed
                theString = ((XElement)value).GetDisplayName() ?? ((XElement)value).Attribute("name")?.Value;
            }

            return theString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
