/*
 * Models a PSF parameter as a typed value backed by a caps element, whose psf:Property children
 * give its data type, default and limits, and by a ticket element held in UserTicket. Construct
 * reads psf:DataType to pick the decimal, integer, qname or string subclass, and each subclass
 * narrows Value and DefaultValue to its type and supplies SanitizeValue. UserTicket points at the
 * root ticket while the parameter is absent and at its own psf:ParameterInit once added;
 * AddToTicket, the Value getter and RemoveFromTicket move it between these states. Setting Value
 * sanitizes input and raises TicketChanged only when the stored text changes.
 */
using System;
using System.Linq;
using System.Xml.Linq;


namespace Vallania.PrintSchema.Models
{
    public abstract class ParameterModel :
        CapsTicketModel,
        IParameterModel
    {
        #region Event handling (TicketChanged).

        public event EventHandler TicketChanged;

        protected void OnTicketChanged()
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot leave the call on null.
            EventHandler handler = TicketChanged;

            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        #endregion
        #region Derived Classes

        public class IntegerModel :
            ParameterModel,
            IIntegerParameterModel
        {
            public int DefaultValue
            {
                // Converts the default's text, so a non-numeric default throws FormatException.
                get { return Convert.ToInt32(base.DefaultValue); }
            }

            public int MaxValue
            {
                // Each limit needs its psf:Property in the caps element; when it is absent,
                // PsfProperty returns null and reading Value throws NullReferenceException.
                get { return Convert.ToInt32(PsfProperty("psf:MaxValue").Value); }
            }

            public int MinValue
            {
                get { return Convert.ToInt32(PsfProperty("psf:MinValue").Value); }
            }

            public int Multiple
            {
                get { return Convert.ToInt32(PsfProperty("psf:Multiple").Value); }
            }

            public new int Value
            {
                // The stored text is parsed on each read; the setter passes the int to the base
                // setter, which sanitizes it.
                get { return Convert.ToInt32(base.Value); }
                set { base.Value = value; }
            }

            #region IParameterModel Implementation

            /// <summary>
            /// Clamps to MinValue..MaxValue, then rounds down to a step counted from MinValue: with
            /// min 0, max 100 and multiple 5, 23 gives 23 - 3 = 20 and 120 gives 100. A clamped
            /// value is returned without the step check.
            /// </summary>
            public override object SanitizeValue(object value)
            {
                int v = Convert.ToInt32(value);

                if (v < MinValue)
                {
                    return MinValue;
                }
                else if (v > MaxValue)
                {
                    return MaxValue;
                }
                else
                {
                    // A Multiple of 0 or 1 skips rounding, which also keeps the remainder from
                    // dividing by zero.
                    if (Multiple > 1 && (v - MinValue) % Multiple != 0)
                    {
                        return (v - ((v - MinValue) % Multiple));
                    }
                    else
                    {
                        return v;
                    }
                }
            }

            #endregion
        }

        public class DecimalModel :
            ParameterModel,
            IDecimalParameterModel
        {
            public double DefaultValue
            {
                get { return Convert.ToDouble(base.DefaultValue); }
            }

            public double MaxValue
            {
                get { return Convert.ToDouble(PsfProperty("psf:MaxValue").Value); }
            }

            public double MinValue
            {
                get { return Convert.ToDouble(PsfProperty("psf:MinValue").Value); }
            }

            public double Multiple
            {
                get { return Convert.ToDouble(PsfProperty("psf:Multiple").Value); }
            }

            public new double Value
            {
                get { return Convert.ToDouble(base.Value); }
                set { base.Value = value; }
            }

            #region IParameterModel Implementation

            /// <summary>
            /// Same clamping and stepping on doubles, where % keeps fractions: min 0.5 and multiple
            /// 2 turn 3.7 into about 3.7 - 1.2 = 2.5; a step of 1 or less never rounds.
            /// </summary>
            public override object SanitizeValue(object value)
            {
                double v = Convert.ToDouble(value);

                if (v < MinValue)
                {
                    return MinValue;
                }
                else if (v > MaxValue)
                {
                    return MaxValue;
                }
                else
                {
                    if (Multiple > 1 && (v - MinValue) % Multiple != 0)
                    {
                        return (v - ((v - MinValue) % Multiple));
                    }
                    else
                    {
                        return v;
                    }
                }
            }

            #endregion
        }

        public class QNameModel :
            ParameterModel,
            IQNameParameterModel
        {

            public string DefaultValue
            {
                get { return base.DefaultValue as string; }
            }

            public int MaxLength
            {
                get { return Convert.ToInt32(PsfProperty("psf:MaxLength").Value); }
            }

            public int MinLength
            {
                get { return Convert.ToInt32(PsfProperty("psf:MinLength").Value); }
            }

            public new string Value
            {
                get { return base.Value as string; }
                set { base.Value = value; }
            }

            #region IParameterModel Implementation

            /// <summary>
            /// Pads a short string with trailing spaces to MinLength and cuts a long one to
            /// MaxLength: with min 3 and max 5, "ab" gives "ab " and "abcdefg" gives "abcde". A
            /// non-string input becomes null, which the Value setter ignores.
            /// </summary>
            public override object SanitizeValue(object val)
            {
                string value = val as string;

                string result = val as string;

                if (value != null)
                {
                    if (value.Length < MinLength)
                    {
                        result = value;

                        if (result.Length < MinLength)
                        {
                            result = result + new string(' ', MinLength - result.Length);
                        }
                    }
                    else if (value.Length > MaxLength)
                    {
                        result = value.Substring(0, MaxLength);
                    }
                    else
                    {
                        result = value;
                    }
                }

                return result;
            }

            #endregion
        }

        public class StringModel :
            ParameterModel,
            IStringParameterModel
        {
            public string DefaultValue
            {
                get { return base.DefaultValue as string; }
            }

            public int MaxLength
            {
                get { return Convert.ToInt32(PsfProperty("psf:MaxLength").Value); }
            }

            public int MinLength
            {
                get { return Convert.ToInt32(PsfProperty("psf:MinLength").Value); }
            }

            public new string Value
            {
                get { return base.Value as string; }
                set { base.Value = value; }
            }

            #region IParameterModel Implementation

            /// <summary>
            /// Same length rules as QNameModel: spaces pad up to MinLength, text past MaxLength is
            /// cut, and non-string input yields null.
            /// </summary>
            public override object SanitizeValue(object val)
            {
                string value = val as string;

                string result = val as string;

                if (value != null)
                {
                    if (value.Length < MinLength)
                    {
                        result = value;

                        if (result.Length < MinLength)
                        {
                            result = result + new string(' ', MinLength - result.Length);
                        }
                    }
                    else if (value.Length > MaxLength)
                    {
                        result = value.Substring(0, MaxLength);
                    }
                    else 
                    {
                        result = value;
                    }
                }

                return result;
            }

            #endregion
        }

        #endregion

        #region PSF Properties (in support of value logic)

        public string DataType
        {
            // These read the text content of the caps psf:Property element with the given name.
            get { return PsfProperty("psf:DataType").Value; }
        }

        public object DefaultValue
        {
            get { return PsfProperty("psf:DefaultValue").Value; }
        }

        public string Mandatory
        {
            get { return PsfProperty("psf:Mandatory").Value; }
        }

        public string UnitType
        {
            get { return PsfProperty("psf:UnitType").Value; }
        }

        #endregion
        #region Value storage support

        /// <summary>
        /// Builds a psf:ParameterInit named after the caps element, holding an empty psf:Value
        /// typed with DataType; callers fill in the value and attach it.
        /// </summary>
        protected XElement SynthesizeParamInit()
        {
            var valueElement = new XElement(Constants.PSF + "Value");
            valueElement.SetAttributeValue(Constants.XSI + "type", DataType);

            var paramInit = new XElement(Constants.PSF + "ParameterInit");
            paramInit.SetAttributeValue("name", Caps.Attribute("name").Value);
            paramInit.Add(valueElement);

            return paramInit;
        }

        #endregion

        #region IParameterModel implementation

        public abstract object SanitizeValue(object value);

        public object Value
        {
            get
            {
                // A parentless UserTicket is the root ticket, meaning no ParameterInit exists yet;
                // reading adds one holding the default and moves UserTicket onto it, so a read can
                // change the ticket.
                if (UserTicket.Parent == null)
                {
                    var paramInit = SynthesizeParamInit();

                    var valueElement = paramInit.Element(Constants.PSF + "Value");

                    if (valueElement == null)
                    {
                        throw new Exception("psf:Value element not found");
                    }

                    valueElement.SetValue(DefaultValue);
                    UserTicket.Add(paramInit);
                    UserTicket = paramInit;
                }

                var xValueElement = UserTicket.Element(Constants.PSF + "Value");

                if (xValueElement == null)
                {
                    throw new Exception("psf:Value element not found");
                }

                // Returns raw text, which the subclasses convert on each read.
                return xValueElement.Value;
            }

            set
            {
                object valueSafe = null;

                try
                {
                    // Exceptions from SanitizeValue propagate; valueSafe then stays null, so the
                    // finally block writes nothing.
                    valueSafe = SanitizeValue(value);
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // Reading Value here also adds the ParameterInit if missing, so the write
                    // below has a psf:Value to fill. The comparison is on text, so assigning the
                    // current value again raises no TicketChanged.
                    if (valueSafe != null && !Equals(Value, valueSafe.ToString()))
                    {
                        var xValueElement = UserTicket.Element(Constants.PSF + "Value");

                        if (xValueElement == null)
                        {
                            throw new Exception("psf:Value element not found for parameter");
                        }

                        xValueElement.Value = valueSafe.ToString();

                        OnTicketChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Adds this parameter's psf:ParameterInit, at its default value, to the root user ticket
        /// when it is not there yet.
        /// </summary>
        public override void AddToTicket()
        {
            // Acts only while UserTicket is the root ticket; once the ParameterInit exists, or
            // with no ticket at all, nothing happens.
            if (UserTicket != null && UserTicket.Parent == null)
            {
                var paramInit = SynthesizeParamInit();
                paramInit.Element(Constants.PSF + "Value").SetValue(DefaultValue);
                UserTicket.Add(paramInit);
                UserTicket = paramInit;
            }
        }

        /// <summary>
        /// Removes this parameter's psf:ParameterInit from the root user ticket.
        /// </summary>
        public override void RemoveFromTicket()
        {
            // Moves UserTicket back to the root ticket, so a later AddToTicket or Value read
            // recreates the ParameterInit at its default.
            if (UserTicket != null && UserTicket.Parent != null)
            {
                var root = UserTicket.Parent;
                UserTicket.Remove();
                UserTicket = root;
            }
        }

        public virtual Ty As<Ty>()
            where Ty : class, IParameterModel
        {
            // Returns null rather than throwing when this model is not a Ty.
            return this as Ty;
        }

        #endregion

        public XElement PsfProperty(string nameAttr)
        {
            return PsfProperty(Caps, nameAttr);
        }

        public static IParameterModel Construct(XElement capElement, XElement ptElement, IContext context)
        {
            // The caps psf:DataType picks the subclass; any unlisted type throws
            // InvalidOperationException naming the parameter and the type.
            string dataType = PsfProperty(capElement, "psf:DataType").Value;

            IParameterModel model = null;
            
            switch (dataType)
            {
                case "xsd:decimal": model = new DecimalModel(); break;
                case "xsd:integer": model = new IntegerModel(); break;
                case "xsd:qname": model = new QNameModel(); break;
                case "xsd:string": model = new StringModel(); break;
                default : throw new InvalidOperationException(
                    "Parameter \"" +
                    capElement.Attribute("name").Value +
                    "\" has illegal data type \"" +
                    dataType + "\""
               );
            }

            if (null != model)
            {
                model.Initialize(capElement, ptElement, null, context);
            }

            return model;
        }

        public static XElement PsfProperty(XElement capElement, string nameAttr)
        {
            // Matches psf:Property children by their name attribute; SingleOrDefault returns null
            // when none match and throws InvalidOperationException when two do.
            return capElement.Elements(Constants.PSF + "Property")
                .Where(e => e.Attribute("name").Value == nameAttr)
                .SingleOrDefault();
        }
    }
}
