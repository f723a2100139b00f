using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

// ********************************************************************
// File: ARGBToLuminanceConverter.cs
// 
// Notes:
//      Transforms an argb string (#AARRGGBB) into an inverted luminance
// value, and such a value back into a grey color string.
//
// ********************************************************************
namespace Vallania.PrinterExtension.UI.Converters
{
    public class ARGBToLuminanceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo language)
        {
            byte luminance = 0;

            if ((value != null) && ((string)value != "None"))
            {
                Color color = new Color();

                color.A = (byte)System.Convert.ToUInt32(value.ToString().Substring(1, 2), 16);
                color.R = (byte)System.Convert.ToUInt32(value.ToString().Substring(3, 2), 16);
                color.G = (byte)System.Convert.ToUInt32(value.ToString().Substring(5, 2), 16);
                color.B = (byte)System.Convert.ToUInt32(value.ToString().Substring(7, 2), 16);

                //calculate based on the color contribution fom RGB
                luminance = (byte)(color.R * 0.299 + color.G * 0.587 + color.B * 0.114);
            }

            //return the inverted luminance
            return 255 - luminance;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo language)
        {
            Color color = new Color();
            const byte alpha = 255;

            byte invertedNumeralEquiv = (byte)(255 - (byte)System.Convert.ToUInt32(value.ToString()));

            //apply to all channels
            color.A = alpha;
            color.R = color.G = color.B = invertedNumeralEquiv;

            return color.ToString();
        }
    }
}
