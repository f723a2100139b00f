// Stand-in for the Windows print system: the print ticket (PrintConfigLib IPrintSchemaTicket), with
// its validation and commit against the printer's capabilities. Not product code.
namespace Vallania.StandIn
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using PrintConfigLib;

    /// <summary>
    /// A print ticket. Its XmlNode is a read/write COM IStream: what is written and committed
    /// replaces the ticket's XML. CommitAsync stores the merged ticket in the state folder.
    /// </summary>
    public class StandInTicket : IPrintSchemaTicket
    {
        #region Constants

        /// <summary>S_PT_NO_CONFLICT: the ticket is valid.</summary>
        public const int S_PT_NO_CONFLICT = 262145;

        /// <summary>E_INVALIDARG: the ticket names a feature, option or parameter that the capabilities do not have.</summary>
        public const int E_INVALIDARG = -2147024809;

        private static readonly XNamespace Psf = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework";

        #endregion

        #region Fields

        private readonly object m_sync = new object();
        private readonly StandInCapabilities m_capabilities;
        private readonly string m_stateFile;
        private XDocument m_document;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="StandInTicket"/> class.
        /// </summary>
        /// <param name="file">The ticket file to load.</param>
        /// <param name="capabilities">The printer's capabilities.</param>
        /// <param name="stateFile">Where CommitAsync stores the committed ticket.</param>
        public StandInTicket(string file, StandInCapabilities capabilities, string stateFile)
        {
            m_document = XDocument.Load(file);
            m_capabilities = capabilities;
            m_stateFile = stateFile;
            this.LastValidationErrors = new List<string>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the problems found by the last validation (ValidateAsync or CommitAsync); empty when valid.
        /// </summary>
        public IList<string> LastValidationErrors { get; private set; }

        /// <summary>
        /// Gets a copy of the ticket's XML.
        /// </summary>
        public XDocument Document
        {
            get
            {
                lock (m_sync)
                {
                    return new XDocument(m_document);
                }
            }
        }

        /// <summary>
        /// Gets a new COM IStream over the ticket XML, at position 0; what is written to it and
        /// committed replaces the ticket XML.
        /// </summary>
        public object XmlNode
        {
            get
            {
                MemoryStream xml = new MemoryStream();
                lock (m_sync)
                {
                    m_document.Save(xml);
                }

                return new StandInStream(xml.ToArray(), bytes =>
                {
                    XDocument document = XDocument.Load(new MemoryStream(bytes));
                    lock (m_sync)
                    {
                        m_document = document;
                    }
                });
            }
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

        #region IPrintSchemaTicket Methods

        /// <summary>
        /// The gap in the COM vtable; never called.
        /// </summary>
        public void _VtblGap1_4()
        {
        }

        /// <summary>
        /// Returns an operation that, when started, validates this ticket against the capabilities
        /// and completes with S_PT_NO_CONFLICT or E_INVALIDARG.
        /// </summary>
        public void ValidateAsync(out PrintSchemaAsyncOperation ppAsyncOperation)
        {
            ppAsyncOperation = new StandInAsyncOperation(this, () => this.Validate(this.Document));
        }

        /// <summary>
        /// Returns an operation that, when started, validates <paramref name="pPrintTicketCommit"/> and,
        /// when it is valid, merges it into this ticket and stores the result in the state folder.
        /// </summary>
        public void CommitAsync(IPrintSchemaTicket pPrintTicketCommit, out PrintSchemaAsyncOperation ppAsyncOperation)
        {
            StandInTicket committed = (StandInTicket)pPrintTicketCommit;
            ppAsyncOperation = new StandInAsyncOperation(this, () =>
            {
                XDocument document = committed.Document;
                int hr = this.Validate(document);
                if (hr == S_PT_NO_CONFLICT)
                {
                    lock (m_sync)
                    {
                        m_document = Merge(m_document, document);
                        Directory.CreateDirectory(Path.GetDirectoryName(m_stateFile));
                        m_document.Save(m_stateFile);
                    }
                }

                return hr;
            });
        }

        /// <summary>
        /// Does nothing: the stand-in runs in process, so the ticket already holds what was committed to its stream.
        /// </summary>
        public void NotifyXmlChanged()
        {
        }

        /// <summary>
        /// Returns the printer's capabilities.
        /// </summary>
        public IPrintSchemaCapabilities GetCapabilities()
        {
            return m_capabilities;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks a ticket against the capabilities, fills <see cref="LastValidationErrors"/> and returns the HRESULT.
        /// </summary>
        private int Validate(XDocument ticket)
        {
            List<string> errors = new List<string>();
            XElement caps = m_capabilities.Document.Root;

            CheckFeatures(ticket.Root, caps, string.Empty, errors);

            HashSet<XName> parameters = new HashSet<XName>(caps.Descendants(Psf + "ParameterDef").Select(GetName).Where(n => n != null));
            foreach (XElement init in ticket.Root.Descendants(Psf + "ParameterInit"))
            {
                XName name = GetName(init);
                if (name == null || !parameters.Contains(name))
                {
                    errors.Add(string.Format("Unknown parameter '{0}'.", (string)init.Attribute("name")));
                }
            }

            this.LastValidationErrors = errors;
            return (errors.Count == 0) ? S_PT_NO_CONFLICT : E_INVALIDARG;
        }

        /// <summary>
        /// Checks that each feature under <paramref name="ticketParent"/> is under <paramref name="capsParent"/>,
        /// with its option, and goes on with the sub-features.
        /// </summary>
        private static void CheckFeatures(XElement ticketParent, XElement capsParent, string path, List<string> errors)
        {
            foreach (XElement feature in ticketParent.Elements(Psf + "Feature"))
            {
                XName name = GetName(feature);
                string featurePath = path + "/" + (string)feature.Attribute("name");
                XElement capsFeature = capsParent.Elements(Psf + "Feature").FirstOrDefault(f => name != null && GetName(f) == name);
                if (capsFeature == null)
                {
                    errors.Add(string.Format("Unknown feature '{0}'.", featurePath));
                    continue;
                }

                foreach (XElement option in feature.Elements(Psf + "Option").Where(o => o.Attribute("name") != null))
                {
                    XName optionName = GetName(option);
                    if (optionName == null || !capsFeature.Elements(Psf + "Option").Any(o => GetName(o) == optionName))
                    {
                        errors.Add(string.Format("Unknown option '{0}' of feature '{1}'.", (string)option.Attribute("name"), featurePath));
                    }
                }

                CheckFeatures(feature, capsFeature, featurePath, errors);
            }
        }

        /// <summary>
        /// Returns a copy of <paramref name="current"/> in which each top-level element of
        /// <paramref name="committed"/> replaces the element of the same name, or is added.
        /// </summary>
        private static XDocument Merge(XDocument current, XDocument committed)
        {
            XDocument result = new XDocument(current);
            XAttribute[] declarations = committed.Root.Attributes().Where(a => a.IsNamespaceDeclaration).ToArray();

            foreach (XElement element in committed.Root.Elements())
            {
                // The copy declares the committed ticket's prefixes, which its name values use.
                XElement copy = new XElement(element);
                foreach (XAttribute declaration in declarations.Where(d => copy.Attribute(d.Name) == null))
                {
                    copy.Add(new XAttribute(declaration));
                }

                XName name = GetName(element);
                XElement existing = result.Root.Elements(element.Name).FirstOrDefault(e => name != null && GetName(e) == name);
                if (existing != null)
                {
                    existing.ReplaceWith(copy);
                }
                else
                {
                    result.Root.Add(copy);
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves an element's name attribute (a QName such as psk:PageMediaSize) with the element's
        /// own prefixes; null when it has none, its prefix is unknown or it is not an XML name.
        /// </summary>
        private static XName GetName(XElement element)
        {
            string value = (string)element.Attribute("name");
            if (value == null)
            {
                return null;
            }

            try
            {
                int colon = value.IndexOf(':');
                XNamespace ns = (colon < 0) ? element.GetDefaultNamespace() : element.GetNamespaceOfPrefix(value.Substring(0, colon));
                return (ns == null) ? null : ns + value.Substring(colon + 1);
            }
            catch (XmlException)
            {
                // The print system cannot read the name: the ticket is refused with an error HRESULT.
                return null;
            }
        }

        #endregion
    }
}
