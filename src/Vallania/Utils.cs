/*
 * Provides static helpers that classify print media size names as metric and convert lengths held
 * in microns to and from display strings in several units. ConvertUnit formats a micron value as a
 * number followed by a unit abbreviation, and ConvertBack parses such a string back to microns.
 * Both use the same factor per unit, so a value that is formatted and then parsed comes back close
 * to where it started, limited by the format's rounding. ConvertFromMicrons and ConvertToMicrons
 * wrap the two for numeric callers and turn failures into 0.
 */
using System;
using System.Collections.Generic;

namespace Vallania
{
  public class Utils
  {
    //List of names available in PrintTicket.xsd media-size-name
    static List<string> MetricMediaSizes = new List<string>() {
        "psk:ISOA0",
        "psk:ISOA1",
        "psk:ISOA2",
        "psk:ISOA3",
        "psk:ISOA4",
        "psk:ISOA5",
        "psk:ISOA6",
        "psk:ISOA7",
        "psk:ISOA8",
        "psk:ISOA9",
        "psk:ISOA10",
        "psk:JISB4",
        "psk:JISB5",
        "psk:ISODLEnvelope",
        "psk:NorthAmericaQuarto",
        "psk:ISOC3Envelope",
        "psk:ISOC4Envelope",
        "psk:ISOC5Envelope",
        "psk:ISOC6Envelope",
        "psk:ISOC6C5Envelope",
        "psk:ISOB4Envelope",
        "psk:ISOB5Envelope",
        "psk:OtherMetricItalianEnvelope",
        "psk:JapanHagakiPostcard",
        "psk:OtherMetricInviteEnvelope",
        "psk:ISOC6Envelope", // vscept $6.75x9.25in
        "lorriria:JISExec", // vscept       $7.25x10.5in
        //JISB6 not found
    };

    //returns true if the given page media size name is a metric media size
    public static bool IsMetricMediaSize( string pageMediaSize )
    {
      // The match is exact and case-sensitive, and a null name is simply not found.
      if ( MetricMediaSizes.Contains( pageMediaSize ) ) {
        return true;
      }

      return false;
    }


    /// <summary>
    /// Expects values[0] as the amount in microns, values[1] as the source unit and values[2] as
    /// the target unit; for example, 25400, "microns", "in" gives 25400 / 25400 = 1, formatted as
    /// "1.00 in". A missing element or an unparsable number throws inside the try and yields
    /// "error".
    /// </summary>
    public static object ConvertUnit( object[] values )
    {
      string str;
      try {
        double fValue = Convert.ToDouble(values[0]);
        string fUnit = Convert.ToString(values[1]);
        string tUnit = Convert.ToString(values[2]);

        // Only microns are accepted as the source unit; any other source unit returns "error".
        if ( fUnit == "microns" ) {
          switch ( tUnit ) {
            // An unrecognized target unit leaves the value in microns, rounded to a whole number
            // with a µ suffix.
            default:
              {
                str = string.Format("{0:F0} µ", fValue);
                break;
              }

            case "barleycorns":
            case "bc":
              {
                str = string.Format("{0:F1} bc", fValue / 8466.667);
                break;
              }

            case "cuns":
            case "cn":
              {
                str = string.Format("{0:F2} cn", fValue / 33333.333);
                break;
              }

            case "girahs":
            case "gi":
              {
                str = string.Format("{0:F2} gi", fValue / 57150);
                break;
              }

            case "inches":
            case "in":
              {
                str = string.Format("{0:F2} in", fValue / 25400);
                break;
              }


            case "lignes":
            case "L":
              {
                str = string.Format("{0:F1} L", fValue / 2255.8);
                break;
              }

            case "millimeters":
            case "mm":
              {
                str = string.Format("{0:F1} mm", fValue / 1000);
                break;
              }

            case "picas":
            case "pc":
              {
                str = string.Format("{0:F1} pc", fValue / 4233.333);
                break;
              }

            case "points":
            case "pt":
              {
                str = string.Format("{0:F1} pt", fValue / 352.778);
                break;
              }

            case "thn":
            case "thneaps":
              {
                str = string.Format("{0:F1} thn", fValue / 20833.333);
                break;
              }
          }
        } else {
          str = "error";
        }
      } catch ( Exception ) {
        str = "error";
      }

      return str;
    }

    //Given a space separated string of a number and a unit, returns an object array with the value in microns and the unit name, or null if failed
    public static object[] ConvertBack( object value )
    {
      // Slot 1 is never set here; callers read slot 0 for the micron value and slot 2 for the
      // unit's full name.
      object[] objArray = new object[3];
      try {
        // The input must be a number, one space and a unit, such as "1.5 in", which gives 1.5 *
        // 25400 = 38100 microns and "inches"; without a second part the index access throws and
        // the method returns null.
        string[] parts = Convert.ToString(value).Split(' ');
        double num = Convert.ToDouble(parts[0]);
        string fromUnit = parts[1];

        switch ( fromUnit ) {
          // An unknown unit is treated as microns, so "500 xyz" returns 500 with "microns".
          default: {
              objArray[0] = num;
              objArray[2] = "microns";
              break;
            }

          case "bc":
          case "barleycorns":
            {
              objArray[0] = num * 8466.667;
              objArray[2] = "barleycorns";
              break;
            }

          case "cn":
          case "cuns":
            {
              objArray[0] = num * 33333.333;
              objArray[2] = "cuns";
              break;
            }

          case "gi":
          case "girahs":
            {
              objArray[0] = num * 57150;
              objArray[2] = "girahs";
              break;
            }

          case "in":
          case "inches":
            {
              objArray[0] = num * 25400;
              objArray[2] = "inches";
              break;
            }

          case "L":
          case "lignes":
            {
              objArray[0] = num * 2255.8;
              objArray[2] = "lignes";
              break;
            }

          case "mm":
          case "millimeters":
            {
              objArray[0] = num * 1000;
              objArray[2] = "millimeters";
              break;
            }

          case "pc":
          case "picas":
            {
              objArray[0] = num * 4233.333;
              objArray[2] = "picas";
              break;
            }

          case "pt":
          case "points":
            {
              objArray[0] = num * 352.778;
              objArray[2] = "points";
              break;
            }

          case "thn":
          case "thneaps":
            {
              objArray[0] = num * 20833.333;
              objArray[2] = "thneaps";
              break;
            }
        }
      } catch ( Exception ) {
        objArray = null;
      }

      return objArray;
    }

    // By default converts the value from microns to inches
    public static double ConvertFromMicrons( int value, string convertTo = null )
    {
      // With no target unit, 50800 microns becomes "2.00 in", and the number before the space, 2,
      // is returned; the format rounds to each unit's fixed number of decimal places.
      object[] values = new object[] { value, "microns", "inches" };
      if ( convertTo != null ) {
        values[2] = convertTo;
      }

      string convertedValue = ConvertUnit( values ) as string;
      // A conversion failure returns 0, the same value a true zero produces.
      if ( convertedValue == null || convertedValue.Equals( "error" ) )
        return 0;

      return Convert.ToDouble( convertedValue.Split( ' ' )[0] );
    }

    // By default converts the value from inches to microns
    public static int ConvertToMicrons( double value, string convertFrom = null )
    {
      string fromUnit = "in";
      if ( convertFrom != null ) {
        fromUnit = convertFrom;
      }

      // The value and unit are joined into the "number unit" form that ConvertBack parses; for
      // example, 8.5 inches gives 8.5 * 25400 = 215900.
      object[] convertedValue = ConvertBack( value + " " + fromUnit );

      if ( convertedValue == null )
        return 0;

      // Convert.ToInt32 rounds the micron product to the nearest integer, with halves going to the
      // even neighbour.
      return Convert.ToInt32( convertedValue[0] );
    }
  }
}
