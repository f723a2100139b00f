/*
 * Describes one condition on the print queue's configuration and checks it. IsValid reads the
 * queue property named "Config:" plus Name from the context's property bag. It then compares that
 * property with Value using the chosen comparator: equality or a regular-expression match, either
 * as stated or negated.
 */
using System;
using System.Xml.Serialization;
using Vallania.PrintConfig.Exceptions;
using System.Text.RegularExpressions;

namespace Vallania.DeviceConfig
{
    /// <summary>
    /// Dependencies Schema
    /// </summary>
    [XmlRoot("Dependency")]
    public class Dependency
    {
        [XmlAttribute(AttributeName = "comparator")]
        public ComparatorType Comparator { get; set; }

        [XmlAttribute("name")] 
        public string Name { get; set; }

        [XmlAttribute("value")] 
        public string Value { get; set; }

        public Dependency()
        {
            // Empty c-tor is required for serialization.
        }

        public Dependency(string name, string value = "", ComparatorType comp = ComparatorType.IsEqualTo)
        {
            Comparator = comp;
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Keys in the property bag carry a "Config:" prefix, so the Name "Duplex" is looked up as
        /// "Config:Duplex".
        /// </summary>
        public string GetPropertyName()
        {
            return "Config:" + Name;
        }

        /// <summary>
        /// This method takes in a dependency object and compares it with the current state of
        /// the config.
        /// </summary>
        /// <returns>True if valid; false if not.</returns>
        public static bool IsValid(IContext context, Dependency dep)
        {
            // Stays false for a comparator value that matches no case below.
            bool isValid = false;
            if (context == null)
                throw new ArgumentNullException("Context cannot be null!");
            if(dep == null)
                throw new ArgumentNullException("Dependency object must not be null");
            if(String.IsNullOrEmpty(dep.Name))
                throw new InvalidOperationException("Dependency Name must not be null and non-blank");


            try
            {
                if (dep != null)
                {
                    var propName = dep.GetPropertyName();
                    // A missing key raises PropertyNotFoundException, which is caught below so
                    // that an absent setting counts as not satisfied.
                    var configValue = context.PrintQueueData.QueuePropertyBag.GetString(propName);
                    switch (dep.Comparator)
                    {
                            case ComparatorType.IsEqualTo:
                            // Plain string equality is ordinal and case-sensitive, so "On" does
                            // not match "on".
                            isValid = (dep.Value == configValue);
                            break;

                            case ComparatorType.NotEqualTo:
                            isValid = (dep.Value != configValue);
                            break;

                            case ComparatorType.IsRegexMatch:
                            // Value is the pattern and is compiled on every call; an invalid
                            // pattern throws ArgumentException, which is not caught here. IsMatch
                            // finds the pattern anywhere in the value unless the pattern is
                            // anchored.
                            Regex rgx1 = new Regex(dep.Value);
                            isValid = rgx1.IsMatch(configValue);
                            break;

                            case ComparatorType.NotRegexMatch:
                            Regex rgx2 = new Regex(dep.Value);
                            isValid = !rgx2.IsMatch(configValue);
                            break;
                    }
                }
            }
            catch (PropertyNotFoundException)
            {
                isValid = false;
            }

            return isValid;
        }
    }
}
