// Stand-in for the Windows print system: the print queue (PrintConfigLib PrinterQueue), with bidi
// queries answered from the printer folder's Bidi.xml. Not product code.
namespace Vallania.StandIn
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using PrintConfigLib;

    /// <summary>
    /// A print queue. Bidi.xml holds the printer's values:
    /// <c>&lt;Bidi&gt;&lt;Value Schema="\Printer.DeviceInfo:ModelName" Type="BIDI_STRING"&gt;ALTAVIA&lt;/Value&gt;&lt;/Bidi&gt;</c>.
    /// </summary>
    public class StandInQueue : PrinterQueue
    {
        #region Constants

        private const int ERROR_NOT_FOUND = unchecked((int)0x80070490);
        private static readonly XNamespace Bidi = "http://schemas.microsoft.com/windows/2005/03/printing/bidi";

        #endregion

        #region Fields

        private readonly string m_bidiFile;
        private readonly StandInPropertyBag m_properties;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="StandInQueue"/> class.
        /// </summary>
        /// <param name="name">The name of the queue.</param>
        /// <param name="bidiFile">The Bidi.xml file (it need not exist).</param>
        /// <param name="properties">The queue property bag.</param>
        public StandInQueue(string name, string bidiFile, StandInPropertyBag properties)
        {
            this.Name = name;
            m_bidiFile = bidiFile;
            m_properties = properties;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by <see cref="SendBidiQuery"/> with the response and its HRESULT.
        /// </summary>
        public event IPrinterQueueEvent_OnBidiResponseReceivedEventHandler OnBidiResponseReceived;

        #endregion

        #region IPrinterQueue Properties

        /// <summary>
        /// Gets the handle of the queue; the stand-in has none.
        /// </summary>
        public IntPtr Handle
        {
            get { return IntPtr.Zero; }
        }

        /// <summary>
        /// Gets the name of the queue (the printer folder's name).
        /// </summary>
        public string Name { get; }

        #endregion

        #region IPrinterQueue Methods

        /// <summary>
        /// Answers a bidi query, such as "\Printer.DeviceInfo" (every value under it) or
        /// "\Printer.DeviceInfo:ModelName" (one value), through <see cref="OnBidiResponseReceived"/>:
        /// the bidi Get response and S_OK, or null and ERROR_NOT_FOUND when no value matches.
        /// </summary>
        public void SendBidiQuery(string bstrBidiQuery)
        {
            XElement[] values = (File.Exists(m_bidiFile) ? XElement.Load(m_bidiFile).Elements("Value") : Enumerable.Empty<XElement>())
                .Where(v => IsUnder((string)v.Attribute("Schema"), bstrBidiQuery))
                .ToArray();

            string response = null;
            if (values.Length > 0)
            {
                response = new XElement(Bidi + "Get",
                    new XAttribute(XNamespace.Xmlns + "bidi", Bidi.NamespaceName),
                    new XElement("Query",
                        new XAttribute("schema", bstrBidiQuery),
                        values.Select(v => new XElement("Schema",
                            new XAttribute("name", (string)v.Attribute("Schema")),
                            new XElement((string)v.Attribute("Type") ?? "BIDI_STRING", v.Value))))).ToString();
            }

            IPrinterQueueEvent_OnBidiResponseReceivedEventHandler handler = this.OnBidiResponseReceived;
            if (handler != null)
            {
                handler(response, (response == null) ? ERROR_NOT_FOUND : 0);
            }
        }

        /// <summary>
        /// Returns the queue property bag.
        /// </summary>
        public IPrinterPropertyBag GetProperties()
        {
            return m_properties;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true when <paramref name="schema"/> is <paramref name="query"/> or lies under it.
        /// </summary>
        private static bool IsUnder(string schema, string query)
        {
            return schema != null && (schema == query || schema.StartsWith(query + ".", StringComparison.Ordinal) || schema.StartsWith(query + ":", StringComparison.Ordinal));
        }

        #endregion
    }
}
