using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Vallania.PrintSchema
{
    #region "PrintSchema.XElement Helper Extensions"

    /// <summary>
    /// PrintSchemaXElementExtension is a helper extension(s) targeting XML result gen  from print schema.
    /// </summary>
    public static class PrintSchemaXElementExtension
    {
        /// <summary>
        /// Comparer that determines an order for the XElements 
        /// </summary>
        public class XElementComparer : IComparer<XElement>
        {
            public virtual int Compare(XElement left, XElement right)
            {
                int result = 0;
                string leftName = null;
                string rightName = null;

                // Only other Vallania print feature nodes will have values in their name attribute, so test for that in order to determine where
                // a node shows up in a feature/option line.
                if ( (left == null) && (right == null) )
                    result = 0;
                else if (left == null)
                    result = 1;
                else if (right == null)
                    result = -1;
                else if (left == right)
                    result = 0;
                else if ((leftName = left.GetQName()) != null)
                {
                    if ((rightName = right.GetQName()) != null)
                    {
                        result = String.Compare(leftName, rightName);
                    }
                    else
                    {
                        result = String.Compare(leftName, rightName);
                    }
                }
                else if (leftName != null || (rightName = right.GetQName()) != null)
                {
                    result = String.Compare(leftName, rightName);
                }
                else
                {
                    // If neither node has the element we are comparing by, do a nodal compare of the contents
                    result = CompareContents(left, right);
                }
                return result;
            }

            /// <summary>
            /// Internal helper method that performs a deep comparision of the two nodes passed in by using XElement.DeepEquals
            /// </summary>
            protected virtual int CompareContents(XElement left, XElement right)
            {
                return (XElement.DeepEquals(left, right) == true)
                    ? 0
                    : String.Compare(left.ToString(), right.ToString());
            }
        }

        /// <summary>
        /// Returns one of the common namespace prefix's registered in Vallania.PrintSchema string extensions.
        /// </summary>
        /// <param name="element">XElement that will be used to search for the namespace.</param>
        /// <param name="baseName">Expects a base name that does not include the namespace.</param>
        /// <param name="prefix">Determines which namespace prefix attribute to search for.</param>
        /// <returns>baseName qualified with the prefix found for the namespace.</returns>
        public static string BuildQName(this XElement element, string baseName, CommonNamespacePrefixEnum prefix = CommonNamespacePrefixEnum.LORRIRIA)
        {
            var nameSpace = Constants.EnumToPrefixNamespace
                .Where( v => v.Key == prefix )
                .Select( v => v.Value )
                .SingleOrDefault();

            var NamespacePrefix = element.GetPrefixOfNamespace(nameSpace);
            if (NamespacePrefix == null)
            {
                throw new ArgumentNullException("There is no prefix associated with namespace: " + nameSpace);
            }

            return NamespacePrefix + ":" + baseName;
        }

        /// <summary>
        /// Returns an integer representing the comparative sorting position of two XElement nodes.
        /// </summary>
        /// <param name="element">XElement node</param>
        /// <param name="comparedTo">XElement node</param>
        /// <param name="comparer">IComparer that may be submitted to the method</param>
        /// <returns>int comparison result: -1 precedes comparedTo, 0 the are equal, +1 comparedTo precedes</returns>
        public static int Compare(this XElement element, XElement comparedTo, IComparer<XElement> comparer = null)
        {
            return (comparer ?? new XElementComparer()).Compare(element, comparedTo);
        }

        /// <summary>
        /// Intended to be used when creating new Property, ParameterInit, or ParameterDef 
        /// Will remove the original/existing Pproperty, ParameterDef, or ParametorInit name before adding
        /// new one
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static XElement CreateProperty<T>(this XElement parent, string propertyName, T value)
        {
            // Delete old prop if it exists
            RemoveProperty(parent, propertyName);

            var psfNamespace = Constants.PSF;
            var xsiNamespace = Constants.XSI;

            var typeOfT = typeof(T);
            var propElement = new XElement(psfNamespace + "Property");

            propElement.SetAttributeValue("name", propertyName);

            if (value != null)
            {
                if (!typeOfT.IsConstructedGenericType ||
                    typeOfT.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    var valueElement = new XElement(psfNamespace + "Value", value);
                    string type = null;
                    switch ((Nullable.GetUnderlyingType(typeOfT) ?? typeOfT).FullName)
                    {
                        case "System.Int32":
                            type = "xsd:integer";
                            break;
                        case "System.String":
                            type = "xsd:string";
                            break;
                        default:
                            throw new InvalidOperationException("Can't create property for type: " + typeof(T).FullName);
                    }
                    valueElement.SetAttributeValue(xsiNamespace + "type", type);
                    propElement.Add(valueElement);
                }
            }

            parent.Add(propElement);

            return propElement;
        }

        /// <summary>
        /// Remove nodes that are not supported by the native driver
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static XElement Filter(this XElement element)
        {
            if (element.Name == Constants.PSF + "Property")
            {
                if (element.Attribute("name").Value == "psk:DisplayName" || element.Attribute("name").Value == "psf:SelectionType")
                {
                    if (element.Parent != null)
                    {
                        element.Remove();
                    }
                    element = null;
                    return element;
                }
            }

            element.Attributes().Where(v => v.Name == "constrained").Remove();
            foreach (var child in element.Elements().ToList())
            {
                child.Filter();
            }

            return element;
        }

        /// <summary>
        /// Clone an element hierarchy by filtering nodes that are not supported by the native driver
        ///     does not alter the original XML AST
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static XElement FilteredClone(this XElement element)
        {
            return new XElement(element).Filter();
        }

        /// <summary>
        /// Get the option from the element
        /// </summary>
        /// <param name="element">print feature</param>
        /// <param name="option">fully filled in print option element to check for existence</param>
        /// <param name="comparer">optional element comparer; use the filterOption if passing in 
        /// full blown XML element with prpfeature:option element</param>
        /// <returns></returns>
        public static XElement FindOption(this XElement element, XElement option, IComparer<XElement> comparer = null)
        {
            var cmp = comparer ?? new XElementComparer();
            return element.GetOptions().Where(v => cmp.Compare(option, v) == 0).SingleOrDefault();
        }

        /// <summary>
        /// Get the string value  as found in the "psf:Property" subelement "psk:DisplayName"
        /// </summary>
        /// <param name="element">print feature or option</param>
        /// <returns>string that is the value as found in the "psf:Property"</returns>
        public static string GetDisplayName(this XElement element)
        {
            var displayName = element.Elements(Constants.PSF + "Property")
                .Where(v => v.Attribute("name").Value == "psk:DisplayName")
                .SingleOrDefault();

            if (displayName != null)
            {
                return displayName.Value;
            }

            return null;
        }

        /// <summary>
        /// Returns "base" or "name version" contents after the last '.' in the name. This matches the definition of the PrinterCapabilities option xml values. For example: "Cui_PrinterCapabilities.ScaleToFit" returns "ScaleToFit".
        /// </summary>
        /// <param name="element">Element to grab the XName name attribute.</param>
        /// <returns>The "base" or "name version" contents after the last '.' in the name.</returns>
        public static string GetBaseName(this XElement element)
        {
            string name = element.GetName();

            // Now trim everything up to and including the last '.' of that name
            int lastDotIndex = name.LastIndexOf('.');
            if (lastDotIndex >= 0 &&
                lastDotIndex + 1 < name.Length)
            {
                name = name.Substring(lastDotIndex + 1);
            }

            return name;
        }

        /// <summary>
        /// Get only the child XElements of given element
        /// Not any of the other nodes (Comments, text,etc)
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>

        public static IEnumerable<XElement> GetElements(this XElement element)
        {
            foreach (var e in element.Nodes())
            {
                // Only look at XElement Nodes
                if (e.NodeType == System.Xml.XmlNodeType.Element)
                {
                    yield return (XElement)e;
                }
            }
        }


        /// <summary>
        /// Get all features for a given element based on qname
        /// </summary>
        /// <param name="e">element to get feature for</param>
        /// <param name="qname">1:1 match based on qname</param>
        /// <returns></returns>
        public static XElement GetFeature(this XElement e, string qname)
        {
            return e.GetFeatures().Where(v => v.Attribute("name").Value == qname).SingleOrDefault();
        }

        /// <summary>
        /// Get all features in the element
        /// </summary>
        /// <param name="element">element to get features in</param>
        /// <returns></returns>
        public static IEnumerable<XElement> GetFeatures(this XElement element)
        {
            return element.Elements(Constants.PSF + "Feature");
        }

        /// <summary>
        /// Get all features whose name contains partName
        /// </summary>
        /// <param name="element">element to get parts of </param>
        /// <param name="partName">name of part to get</param>
        /// <returns></returns>
        public static IEnumerable<XElement> GetFeaturesWithPartName(this XElement element, string partName)
        {
            return element.GetFeatures().Where(v => v.GetName().Contains(partName));
        }

        /// <summary>
        /// Get the element QName in its base name
        /// </summary>
        /// <param name="element">element to get name, i.e.: psf:feature name = "PageOrder" </param>
        /// <returns></returns>
        public static string GetName(this XElement element)
        {
            string qname = element.GetQName();
            return (qname == null ? "" : (qname.Contains(":") ? qname.Split(':')[1] : qname));
        }

        /// <summary>
        /// Returns the name prefix associated with the element
        /// </summary>
        /// <param name="element"> element to get the name prefix from </param>
        /// <returns>name prefix, or an empty string if there is none</returns>
        public static string GetNamePrefix(this XElement element)
        {
            string qname = element.GetQName();
            return (qname == null ? "" : (qname.Contains(":") ? qname.Split(':')[0] : ""));
        }

        /// <summary>
        /// Get the selected option from the element
        /// </summary>
        /// <param name="element">parameter def, init, or a feature</param>
        /// <returns></returns>
        public static XElement GetOption(this XElement element)
        {
            return element.Elements(Constants.PSF + "Option").SingleOrDefault();
        }

        /// <summary>
        /// Get the option with <paramref name="optionName"/> from the element
        /// And throws if it is more than one option exists
        /// </summary>
        /// <param name="element">print feature</param>
        /// <param name="optionName">option name to look for</param>
        /// <param name="isTranslatedQName">Indicate whether option name is translated qualified name or not</param>
        /// <returns></returns>
        public static XElement GetOption(this XElement element, string optionName, bool isTranslatedQName = false)
        {
            return element.GetOptions()
                .Where( v => isTranslatedQName ? (v.GetTranslatedQName() == optionName) : (v.GetQName() == optionName) )
                .SingleOrDefault();
        }

        /// <summary>
        /// Get the options from the element
        /// </summary>
        /// <param name="element">print feature</param>
        /// <returns></returns>
        public static IEnumerable<XElement> GetOptions(this XElement element)
        {
            return element.Elements(Constants.PSF + "Option");
        }

        /// <summary>
        /// Get the parameterDef from the element based on qname
        /// </summary>
        /// <param name="element">print feature</param>
        /// <param name="qname">qname 1:1 matched against qname</param>
        /// <returns></returns>
        public static XElement GetParameterDef(this XElement element, string qname)
        {
            return element.GetParameterDefs().Where(v => v.Attribute("name").Value == qname).SingleOrDefault();
        }

        /// <summary>
        /// Get the parameterDefs from the element
        /// </summary>
        /// <param name="element">print feature</param>
        /// <returns></returns>
        public static IEnumerable<XElement> GetParameterDefs(this XElement element)
        {
            return element.Elements(Constants.PSF + "ParameterDef");
        }

        /// <summary>
        /// Get the parameterInit from the element baseed on qname
        /// </summary>
        /// <param name="element">print feature</param>
        /// <param name="qname">qname 1:1 matched against qname</param>
        /// <returns></returns>
        public static XElement GetParameterInit(this XElement element, string qname)
        {
            return element.GetParameterInits().Where(v => v.Attribute("name").Value == qname).SingleOrDefault();
        }

        /// <summary>
        /// Get the parameterInits from the element
        /// </summary>
        /// <param name="element">print feature</param>
        /// <returns></returns>
        public static IEnumerable<XElement> GetParameterInits(this XElement element)
        {
            return element.Elements(Constants.PSF + "ParameterInit");
        }

        /// <summary>
        /// Find all properties without any traversal for a given print element
        /// </summary>
        /// <param name="element">print element (feature, option, parameterdef, parameterinit)</param>
        /// <returns></returns>
        public static IEnumerable<XElement> GetProperties(this XElement element)
        {
            return element.Elements(Constants.PSF + "Property");
        }

        /// <summary>
        /// Find a single property without any traversal for a given print element
        /// </summary>
        /// <param name="element">print element (feature, option, parameterdef, parameterinit)</param>
        /// <param name="propName">Name to search propeties for</param>
        /// <returns></returns>
        public static XElement GetProperty(this XElement element, string propName)
        {
            return element.GetProperties().Where(v => v.Attribute("name").Value == propName).SingleOrDefault();
        }

        /// <summary>
        /// Get the root XElement for a given XElement
        /// </summary>
        /// <param name="element">XElement to get root of</param>
        /// <returns>XElement that is the root of the given XElement</returns>
        public static XElement GetRootElement(this XElement element)
        {
            XElement parent = element;
            if (element.Parent != null)
            {
                parent = element.Parent.GetRootElement();
            }

            return parent;
        }


        /// <summary>
        /// Get the scoredProperites from the element
        /// </summary>
        /// <param name="element">print option</param>
        /// <returns></returns>
        public static IEnumerable<XElement> GetScoredProperties(this XElement element)
        {
            return element.Elements(Constants.PSF + "ScoredProperty");
        }

        /// <summary>
        /// Get ScoredProperty subelement based on  name attribute
        /// </summary>
        /// <param name="element">print option element</param>
        /// <param name="propName">name property to look for</param>
        /// <returns>Actual XElement </returns>
        public static XElement GetScoredProperty(this XElement element, string propName)
        {
            return element.GetScoredProperties().Where(v => v.Attribute("name").Value == propName).SingleOrDefault();
        }

        /// <summary>
        /// Get the Value subelement for a element assuming its XmlSchemaInstance.value
        /// This value is the value of the option or scoredProperty (i.e. int or string type)
        /// </summary>
        /// <param name="element">element to get value element for</param>
        /// <returns>value </returns>
        public static XElement GetValueElement(this XElement element)
        {
            return element.Element(Constants.PSF + "Value");
        }

        /// <summary>
        /// Get the Value subelement string value for a element assuming its XmlSchemaInstance.value
        /// This value is the value of the option or scoredProperty (i.e. int or string type)
        /// </summary>
        /// <param name="element">element to get value element string for</param>
        /// <returns>value </returns>
        public static string GetValueString(this XElement element)
        {
            var v = element.GetValueElement();
            if (v != null)
            {
                return v.Value;
            }
            return null;
        }

        /// <summary>
        /// Get the xsi:type of the Value subelement for a element assuming its XmlSchemaInstance.value
        /// This value is the value of the option or scoredProperty (i.e. int or string type)
        /// </summary>
        /// <param name="element">element to get value element for</param>
        /// <returns>value type as a string </returns>
        public static string GetValueType(this XElement element)
        {
            var v = element.GetValueElement();
            if (v != null)
            {
                return v.Attribute(Constants.XSI + "type").Value;
            }
            return null;
        }

        /// <summary>
        /// Returns the qualified name as found in the name attribute
        /// </summary>
        /// <param name="element">element to get name of</param>
        /// <returns>name or qualified name of the element if it has one</returns>
        public static string GetQName(this XElement element)
        {
            string result = null;
            XAttribute qname = null;
            if ((qname = element.GetQNameAttribute()) != null)
            {
                result = qname.Value;
            }
            return result;
        }

        /// <summary>
        /// Returns the qualified name attribute object as found in the name attribute
        /// </summary>
        /// <param name="element"> element to get name of</param>
        /// <returns> XAttribute name or qualified name of the element if it has one</returns>
        public static XAttribute GetQNameAttribute(this XElement element)
        {
            XAttribute qname = null;
            if (element != null && element.HasAttributes)
            {
                qname = element.Attribute("name");
            }
            return qname;
        }
        
        /// <summary>
        /// Returns the qualified name as found in the name attribute
        /// This name will included translated namespaces
        /// </summary>
        /// <param name="element">element to get name of</param>
        /// <returns>name or qualified name of the element if it has one</returns>
        public static string GetTranslatedQName(this XElement element)
        {
            string result = element.GetQName();

            var namespacePrefixes = Constants.CommonNamespacePrefix;
            if (namespacePrefixes != null)
            {
                string prefix = element.GetNamePrefix();
                if (!String.IsNullOrEmpty(prefix))
                {
                    XNamespace ns = element.GetNamespaceOfPrefix(prefix);
                    if (ns == null)
                        throw new Exception(String.Format("Could not find the namespace for prefix, {0}, for element: {1}", prefix, element.ToString()));

                    if ((result = element.GetQName()) == null)
                        throw new Exception("QName element not found");

                    if (namespacePrefixes.ContainsKey(ns))
                    {
                        result = result.Replace(prefix + ":", namespacePrefixes[ns] + ":");
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Checks whether current element represents a Feature element or not
        /// </summary>
        /// <param name="element">XElement which will be used to search for this element's name.</param>
        /// <returns>returns true or false depends on element's name.</returns>
        public static bool IsFeature(this XElement element)
        {
            return element != null && element.Name.LocalName == "Feature";
        }

        /// <summary>
        /// Checks whether current element represents a Option tag or not
        /// </summary>
        /// <param name="element">XElement which will be used to search for this element's name.</param>
        /// <returns>returns true or false depends on element's name.</returns>
        public static bool IsOption(this XElement element)
        {
            return element != null && element.Name.LocalName == "Option";
        }

        /// <summary>
        /// Checks whether current element represents a ParameterDef element or not
        /// </summary>
        /// <param name="element">XElement which will be used to search for this element's name.</param>
        /// <returns>returns true or false depends on element's name.</returns>
        public static bool IsParameterDef(this XElement element)
        {
            return element != null && element.Name.LocalName == "ParameterDef";
        }

        /// <summary>
        /// Removes  Property subelement based on  name attribute 
        /// This is useful for removing a specific  Property subelement
        /// Currently assumes only  subelement
        /// No children/grand children currently
        /// </summary>
        /// <param name="parent">parent element of  property</param>
        /// <param name="propertyName">property we are looking for name to remove</param>
        public static void RemoveProperty(this XElement parent, string propertyName)
        {
            var propToDelete = parent.GetProperty(propertyName);

            if (propToDelete != null)
            {
                propToDelete.Remove();
            }
        }

    }
    #endregion
}
