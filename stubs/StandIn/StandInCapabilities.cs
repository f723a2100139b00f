// Stand-in for the Windows print system: a printer's print capabilities
// (PrintConfigLib IPrintSchemaCapabilities), read from the printer folder. Not product code.
namespace Vallania.StandIn
{
    using System.IO;
    using System.Xml.Linq;
    using PrintConfigLib;

    /// <summary>
    /// The print capabilities of a stand-in printer.
    /// </summary>
    public class StandInCapabilities : IPrintSchemaCapabilities
    {
        #region Fields

        private readonly byte[] m_xml;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="StandInCapabilities"/> class.
        /// </summary>
        /// <param name="file">The PrintCapabilities.xml file.</param>
        public StandInCapabilities(string file)
        {
            m_xml = File.ReadAllBytes(file);
            this.Document = XDocument.Load(file);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the capabilities document, against which tickets are validated.
        /// </summary>
        public XDocument Document { get; }

        /// <summary>
        /// Gets a new read stream (a COM IStream) over the capabilities XML, at position 0.
        /// </summary>
        public object XmlNode
        {
            get { return new StandInStream(m_xml, null); }
        }

        /// <summary>
        /// Gets the local name of the root element.
        /// </summary>
        public string Name
        {
            get { return this.Document.Root.Name.LocalName; }
        }

        /// <summary>
        /// Gets the namespace URI of the root element.
        /// </summary>
        public string NamespaceUri
        {
            get { return this.Document.Root.Name.NamespaceName; }
        }

        #endregion
    }
}
