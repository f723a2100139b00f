/*
 * Turns a print-schema XElement into an observable collection of its direct Option children so a
 * list can bind to them; input that is not an XElement yields null.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.Globalization;
using Vallania.PrintSchema;

namespace Vallania.PrinterExtension.UI.Converters
{
    public class XElementToOptionList : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object returnValue = null;
            
            if (value is XElement)
            {
                // Elements matches only direct children named Option in the Constants.PSF
                // namespace, in document order; the collection copies them once, so later edits to
                // the XML are not reflected.
                returnValue = new ObservableCollection<XElement>(from v in ((XElement)value).Elements(Constants.PSF + "Option") select v);
            }

            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
