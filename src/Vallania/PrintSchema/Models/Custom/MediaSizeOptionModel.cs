using System.Xml.Linq;

using Vallania.Media;

namespace Vallania.PrintSchema.Models.Custom
{
    public class MediaSizeOptionModel : OptionModel
    {
        private bool m_isCustom = true;

        public bool IsCustom { get { return m_isCustom; } set { m_isCustom = value; } }

        /// <summary>
        /// Build the proper PSF XML to represent the given Media Size.
        /// </summary>
        /// <param name="ms">Media Size describing the dimensions and name for the new XML</param>
        /// <param name="uniqueName">Jobs generally need to have unique option identifiers</param>
        /// <returns>XML for a PSF Option element representing the new media size</returns>
        public static XElement BuildXElement(MediaSize ms, string uniqueName)
        {
            XElement optionElem = new XElement(Constants.PSF + "Option");
            optionElem.Add(new XAttribute(XNamespace.Xmlns + "psf", Constants.FrameworkNamespaceUri));
            optionElem.Add(new XAttribute(XNamespace.Xmlns + "xsi", Constants.XmlSchemaInstanceUri));
            optionElem.Add(new XAttribute("name", uniqueName));
            optionElem.Add(
                BuildScoredProperty("psk:MediaSizeWidth", "xsd:integer", ms.Width),
                BuildScoredProperty("psk:MediaSizeHeight", "xsd:integer", ms.Height),
                BuildProperty("psk:DisplayName", "xsd:string", ms.Name)
            );
            return optionElem;
        }

        protected static XElement BuildProperty(string propertyName, string valueType, object value)
        {
            XElement prop = new XElement(Constants.PSF + "Property");
            prop.SetAttributeValue("name", propertyName);
            prop.Add(BuildValue(valueType, value));
            return prop;
        }

        protected static XElement BuildScoredProperty(string propertyName, string valueType, object value)
        {
            XElement prop = new XElement(Constants.PSF + "ScoredProperty");
            prop.SetAttributeValue("name", propertyName);
            prop.Add(BuildValue(valueType, value));
            return prop;
        }

        protected static XElement BuildValue(string valueType, object value)
        {
            XElement val = new XElement(Constants.PSF + "Value");
            val.SetAttributeValue(Constants.XSI + "type", valueType);
            val.SetValue(value);
            return val;
        }

    }
}
