// Stand-in for the Windows print system: the driver, user and queue property bags
// (PrintConfigLib IPrinterPropertyBag), kept in XML files. Not product code.
namespace Vallania.StandIn
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using PrintConfigLib;

    /// <summary>
    /// A property bag kept in a file of the form
    /// <c>&lt;Properties&gt;&lt;Property Name="X" Type="String|Bool|Int32|Bytes|Stream"&gt;value&lt;/Property&gt;&lt;/Properties&gt;</c>.
    /// Reads come from the state copy when it exists, else from the printer's file; every write
    /// goes to the state copy. The files are read on each call, so changes made by the stand-in
    /// PrintManagement module show at once.
    /// </summary>
    public class StandInPropertyBag : IPrinterPropertyBag
    {
        #region Constants

        private const int ERROR_NOT_FOUND = unchecked((int)0x80070490);

        #endregion

        #region Fields

        private readonly object m_sync = new object();
        private readonly string m_printerFile;
        private readonly string m_stateFile;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="StandInPropertyBag"/> class.
        /// </summary>
        /// <param name="printerFile">The bag file in the printer folder (it need not exist).</param>
        /// <param name="stateFile">The bag file in the state folder, where writes go.</param>
        public StandInPropertyBag(string printerFile, string stateFile)
        {
            m_printerFile = printerFile;
            m_stateFile = stateFile;
        }

        #endregion

        #region IPrinterPropertyBag Methods

        /// <summary>Gets a Boolean value.</summary>
        public bool GetBool(string bstrName)
        {
            return XmlConvert.ToBoolean(this.Find(bstrName).Value.Trim());
        }

        /// <summary>Sets a Boolean value.</summary>
        public void SetBool(string bstrName, bool bValue)
        {
            this.Set(bstrName, "Bool", bValue ? "true" : "false");
        }

        /// <summary>Gets a 32-bit integer value.</summary>
        public int GetInt32(string bstrName)
        {
            return int.Parse(this.Find(bstrName).Value.Trim(), CultureInfo.InvariantCulture);
        }

        /// <summary>Sets a 32-bit integer value.</summary>
        public void SetInt32(string bstrName, int nValue)
        {
            this.Set(bstrName, "Int32", nValue.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Gets a string value; a Stream property reads as its text.</summary>
        public string GetString(string bstrName)
        {
            return this.Find(bstrName).Value;
        }

        /// <summary>Sets a string value.</summary>
        public void SetString(string bstrName, string bstrValue)
        {
            this.Set(bstrName, "String", bstrValue);
        }

        /// <summary>Gets a BLOB value (base64 in the file) and its size in bytes.</summary>
        public void GetBytes(string bstrName, out uint pcbValue, out byte[] ppValue)
        {
            ppValue = ToBytes(this.Find(bstrName));
            pcbValue = (uint)ppValue.Length;
        }

        /// <summary>Sets a BLOB value made of the first <paramref name="cbValue"/> bytes of <paramref name="pValue"/>.</summary>
        public void SetBytes(string bstrName, uint cbValue, byte[] pValue)
        {
            this.Set(bstrName, "Bytes", Convert.ToBase64String(pValue, 0, (int)cbValue));
        }

        /// <summary>Gets a stream over the property's value: its bytes for Bytes, else its UTF-8 text.</summary>
        public object GetReadStream(string bstrName)
        {
            return new StandInStream(ToBytes(this.Find(bstrName)), null);
        }

        /// <summary>Gets a stream whose Commit stores what was written as a Stream property (as Bytes when it is not UTF-8 text).</summary>
        public object GetWriteStream(string bstrName)
        {
            return new StandInStream(new byte[0], bytes =>
            {
                string text;
                try
                {
                    text = new UTF8Encoding(false, true).GetString(bytes).TrimStart('\uFEFF');
                }
                catch (DecoderFallbackException)
                {
                    this.Set(bstrName, "Bytes", Convert.ToBase64String(bytes));
                    return;
                }

                this.Set(bstrName, "Stream", text);
            });
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the bytes of a property: base64-decoded for Bytes, else the UTF-8 of its text.
        /// </summary>
        private static byte[] ToBytes(XElement property)
        {
            return ((string)property.Attribute("Type") == "Bytes")
                ? Convert.FromBase64String(property.Value.Trim())
                : Encoding.UTF8.GetBytes(property.Value);
        }

        /// <summary>
        /// Loads the bag: the state copy when it exists, else the printer's file, else an empty bag.
        /// </summary>
        private XElement Load()
        {
            string file = File.Exists(m_stateFile) ? m_stateFile : m_printerFile;
            return File.Exists(file) ? XElement.Load(file) : new XElement("Properties");
        }

        /// <summary>
        /// Finds a property; throws the print system's ERROR_NOT_FOUND when it does not exist.
        /// </summary>
        private XElement Find(string name)
        {
            lock (m_sync)
            {
                XElement property = this.Load().Elements("Property").FirstOrDefault(p => (string)p.Attribute("Name") == name);
                if (property == null)
                {
                    throw new COMException(string.Format("Element not found: property '{0}'.", name), ERROR_NOT_FOUND);
                }

                return property;
            }
        }

        /// <summary>
        /// Sets a property, adding it when missing, and saves the bag to the state copy.
        /// </summary>
        private void Set(string name, string type, string value)
        {
            lock (m_sync)
            {
                XElement bag = this.Load();
                XElement property = bag.Elements("Property").FirstOrDefault(p => (string)p.Attribute("Name") == name);
                if (property == null)
                {
                    property = new XElement("Property", new XAttribute("Name", name));
                    bag.Add(property);
                }

                property.SetAttributeValue("Type", type);
                property.ReplaceNodes(new XCData(value ?? string.Empty));

                Directory.CreateDirectory(Path.GetDirectoryName(m_stateFile));
                bag.Save(m_stateFile);
            }
        }

        #endregion
    }
}
