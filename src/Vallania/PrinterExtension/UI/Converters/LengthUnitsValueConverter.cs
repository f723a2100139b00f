/*
 * Formats a micron length from a three-value multi-binding as a short string in a chosen unit, and
 * parses such a string back into a micron value and a unit name. Convert proceeds only when the
 * second value is the text "microns". The third value picks the unit by full name or abbreviation,
 * and the output carries the abbreviation that ConvertBack reads. Both directions use the same
 * factor table, so a round trip loses only the displayed rounding.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

//********************************************************************
//File: LengthUnitsValueConverter.cs
//
//Notes:
//      Transforms a length in microns into its approximation in one
//  of 9 common units.  Additionally, it takes one of those 
//  approximations and converts it back to microns.
//
//********************************************************************
namespace Vallania.PrinterExtension.UI.Converters
{
    public class LengthUnitsValueConverter : IMultiValueConverter
    {
	    public object Convert(Object[] values, Type targetType, 
			    object parameter, CultureInfo culture)
        {
            // Stays null until a branch assigns it, and every path through the method assigns it.
            string converted = null;

			// A failure such as too few values or a non-numeric first value is caught and shown as
			// "error" instead of escaping into the binding.
			try {
				// Array values
				// [0] - The new length of the portion of the bar representing the current microns value 
				// [1] - microns
				// [2] - The units selected from the combobox
				double valueMicrons = System.Convert.ToDouble(values[0]);
				string currentUnits = System.Convert.ToString(values[1]);
				string newUnits = System.Convert.ToString(values[2]);
			
                // The comparison is exact and case-sensitive, so "Microns" or a null unit gives
                // "error".
                if(currentUnits == "microns") {
					// Convert microns to the new units
                    switch (newUnits) {
                        case "millimeters":
                        case "mm":
					        converted = string.Format("{0:F1} mm", (valueMicrons / 1000));
					        break;
                        case "barleycorns":
                        case "bc":
					        // Example: 25400 microns / 8466.667 ≈ 3.0, shown as "3.0 bc".
					        converted = string.Format("{0:F1} bc", (valueMicrons / 8466.667));
					        break;
                        case "cuns":
                        case "cn":
					        converted = string.Format("{0:F2} cn", (valueMicrons / 33333.333));
					        break;
                        case "girahs":
                        case "gi":
					        converted = string.Format("{0:F2} gi", (valueMicrons / 57150));
					        break;
                        case "inches":
                        case "in":
					        // Example: 12700 / 25400 = 0.5, shown as "0.50 in"; inches, cuns and
					        // girahs keep two decimals and the other units keep one.
					        converted = string.Format("{0:F2} in", (valueMicrons / 25400));
					        break;
                        case "lignes":
                        case "L":
					        converted = string.Format("{0:F1} L", (valueMicrons / 2255.8));
					        break;
                        case "picas":
                        case "pc":
					        converted = string.Format("{0:F1} pc", (valueMicrons / 4233.333));
					        break;
                        case "points":
                        case "pt":
					        converted = string.Format("{0:F1} pt", (valueMicrons / 352.778));
					        break;
					    case "thn":
                        case "thneaps":
					        converted = string.Format("{0:F1} thn", (valueMicrons / 20833.333));
					        break;
                        default:
                            // An unknown or null target unit falls back to whole microns, so 1500
                            // becomes "1500 µ".
                            converted = string.Format("{0:F0} µ", valueMicrons);
                            break;
                    }
                }
                else {
                   converted = "error";
                }
			} catch (Exception) {
				converted = "error";
			}

			return converted;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo cultureOrLanguage)
        {
			// The slot order follows the multi-binding sources: [0] the micron value, [1] the
			// second source and [2] the full unit name.
			object[] convertedArray = new object[3];

			try {
            
				// The value should be a strng with a double and 
				// a two character unit descriptor separated by 
				// a space
				string[] valueArray = System.Convert.ToString(value).Split(new char[] { ' ' });

				// "1.5 mm" splits into ["1.5", "mm"]; text without a space makes the valueArray[1]
				// read below throw, and the catch handles it. The number is parsed with the
				// current culture, the same culture Convert formatted it with.
				double valueMeasure = System.Convert.ToDouble(valueArray[0]);

				// Convert to microns from the new unit.
				convertedArray[1] = DependencyProperty.UnsetValue;
				switch (valueArray[1]) {
                    case "mm":
                    case "millimeters":
						convertedArray[0] = valueMeasure * 1000;
                        convertedArray[2] = "millimeters";
						break;
                    case "bc":
                    case "barleycorns":
						// Because Convert rounds, a round trip can drift: 1000 microns shows as
						// "0.1 bc", which comes back as 846.67 microns.
						convertedArray[0] = valueMeasure * 8466.667;
                        convertedArray[2] = "barleycorns";
						break;
                    case "cn":
                    case "cuns":
						convertedArray[0] = valueMeasure * 33333.333;
                        convertedArray[2] = "cuns";
						break;
                    case "gi":
                    case "girahs":
						convertedArray[0] = valueMeasure * 57150;
                        convertedArray[2] = "girahs";
						break;
                    case "in":
                    case "inches":
						convertedArray[0] = valueMeasure * 25400;
                        convertedArray[2] = "inches";
						break;
                    case "L":
                    case "lignes":
						convertedArray[0] = valueMeasure * 2255.8;
                        convertedArray[2] = "lignes";
						break;
                    case "pc":
                    case "picas":
						convertedArray[0] = valueMeasure * 4233.333;
                        convertedArray[2] = "picas";
						break;
                    case "pt":
                    case "points":
						convertedArray[0] = valueMeasure * 352.778;
                        convertedArray[2] = "points";
						break;
					case "thn":
                    case "thneaps":
						convertedArray[0] = valueMeasure * 20833.333;
                        convertedArray[2] = "thneaps";
						break;
                    default:
						// Unknown suffixes, including the "µ" from Convert's fallback, keep the
						// number unchanged as microns.
						convertedArray[0] = valueMeasure;
                        convertedArray[2] = "microns";
						break;
				}
			} catch (Exception) {
				// On any parse failure the method returns null instead of a partly filled array.
				convertedArray = null;
			}

			return convertedArray;
		}
    }
}
