/*
 * Lets the user type a bidi query, send it to a chosen printer and read the reply. The view binds
 * to BidiQuery, BidiResponse, PrinterDevices and SelectedPrinterDevice. QueryPrinterDeviceCommand
 * clears the old response and calls QueryPrinterAndPostResultsAsync. That method gets the selected
 * printer's context through GetContext, sends the query to its printer queue and posts the reply
 * XML or an error text to BidiResponse. Contexts come from the callback passed to Initialize and
 * are cached by printer Id until dispose, so Initialize must run before the command is used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;

using Vallania.PrintConfig.Types;
using Vallania.Commands;

namespace Vallania.Bidi
{
    public class BidiViewModel : ObservableDisposableObject
    {
        private string m_bidiQuery = null;
        private string m_bidiResponse = null;
        /// <summary>
        /// Created on the first read of QueryPrinterDeviceCommand and reused after that.
        /// </summary>
        private ICommand m_queryPrinterDevCmd = null;
        private ObservableCollection<PrinterDeviceInfo> m_devs = null;
        private PrinterDeviceInfo m_selected = null;

        /// <summary>
        /// Given a printer Id, returns the context used to reach that printer; GetContext calls it
        /// at most once per Id.
        /// </summary>
        public delegate IPrinterExtensionContext FetchContext(string printerId);

        public string BidiQuery
        {
            get
            {
                return m_bidiQuery;
            }
            set
            {
                // Strings compare by value here, so setting the same text again raises no
                // PropertyChanged.
                if (value != m_bidiQuery)
                {
                    m_bidiQuery = value;
                    OnPropertyChanged("BidiQuery");
                }
            }
        }

        public string BidiResponse
        {
            get
            {
                return m_bidiResponse;
            }
            set
            {
                if (value != m_bidiResponse)
                {
                    m_bidiResponse = value;
                    OnPropertyChanged("BidiResponse");
                }
            }
        }

        /// <summary>
        /// Set by Initialize and cleared on dispose; while it is null, the query path throws
        /// InvalidOperationException.
        /// </summary>
        public FetchContext FetchCallback { get; protected set; }

        public ObservableCollection<PrinterDeviceInfo> PrinterDevices
        {
            get
            {
                // The getter never returns null, because a missing collection is replaced by a new
                // empty one.
                return m_devs ?? (m_devs = new ObservableCollection<PrinterDeviceInfo>());
            }
            set
            {
                if (value != m_devs)
                {
                    m_devs = value;
                    OnPropertyChanged("PrinterDevices");
                }
            }
        }

        public ICommand QueryPrinterDeviceCommand
        {
            get
            {
                return m_queryPrinterDevCmd ?? (m_queryPrinterDevCmd = new RelayCommand<object>(
                    async (o) =>
                        {
                            // Clears the old response before the await, so no stale text shows
                            // while the query runs; the command parameter is ignored.
                            BidiResponse = "";
                            await QueryPrinterAndPostResultsAsync(BidiQuery);
                        }
                    ));
            }
        }

        public PrinterDeviceInfo SelectedPrinterDevice
        {
            get
            {
                // With nothing selected yet, the first device is chosen through the setter, so
                // PropertyChanged fires. For example, with devices A and B the getter returns A;
                // with an empty list it returns null.
                if (m_selected == null && PrinterDevices.Count > 0)
                {
                    SelectedPrinterDevice = PrinterDevices[0];
                }
                return m_selected;
            }
            set
            {
                // This is a reference comparison, so a different PrinterDeviceInfo with the same
                // Id still counts as a change.
                if (m_selected != value)
                {
                    m_selected = value;
                    OnPropertyChanged("SelectedPrinterDevice");
                }
            }
        }

        public class PrinterDeviceInfo
        {
            public string DisplayName { get; set; }
            public string Id { get; set; }

            public override string ToString()
            {
                // List controls that call ToString show the display name.
                return DisplayName;
            }
        }

        public virtual void Initialize(FetchContext callback)
        {
            FetchCallback = callback;
        }

        /// <summary>
        /// Cache of contexts keyed by printer Id, filled by GetContext.
        /// </summary>
        protected IDictionary<string, IPrinterExtensionContext> Contexts
        {
            get
            {
                return m_contexts;
            }
        }

        protected override void DisposeResources(bool disposing)
        {
            // Cached contexts are disposed only on explicit disposal, but the references are
            // dropped in both cases.
            if (disposing && m_contexts != null)
            {
                foreach (var c in m_contexts.Values)
                {
                    c.Dispose();
                }
            }

            m_contexts = null;
            m_devs = null;
            FetchCallback = null;

            return;
        }

        protected virtual IPrinterExtensionContext GetContext()
        {
            IPrinterExtensionContext retval = null;
            String id = SelectedPrinterDevice.Id;

            if (Contexts.ContainsKey(id))
            {
                retval = Contexts[id];
            }
            else
            {
                // On a cache miss the callback result is stored as returned, and later calls for
                // this Id reuse it without calling back.
                Contexts.Add(id, retval = FetchCallback(id));
            }

            return retval;
        }

        private async Task<bool> QueryPrinterAndPostResultsAsync(String queryString)
        {
            bool retVal = true;

            // This check runs before the device check, so a missing callback fails even when the
            // device list is empty.
            if (FetchCallback == null)
            {
                throw new InvalidOperationException("Fetch callback was not provided");
            }
            // With no devices nothing is queried and the result is false; every other path returns
            // true, including one where a failure was caught.
            if (PrinterDevices.Count > 0)
            {
                try
                {
                    // GetContext runs inside the try, so a failure while fetching the context is
                    // reported the same way as a query failure.
                    using (Stream s = await BidiHelper.QueryPrinterAsStreamAsync(GetContext().PrinterQueue, queryString))
                    {
                        // The stream must hold a single XML element, which is parsed and turned
                        // back into indented text.
                        BidiResponse = XElement.Load(s).ToString();
                    }
                }
                catch (Exception ex)
                {
                    // Errors become response text instead of propagating, so the view shows the
                    // query that was sent along with the exception.
                    BidiResponse = String.Format("There was an exception while attempting to query the device with the following query string: {0}; {1}",
                        queryString, ex.ToString());
                }
            }
            else
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Created with the object so the cache works at once; dispose sets it to null.
        /// </summary>
        private IDictionary<String, IPrinterExtensionContext> m_contexts = new Dictionary<String, IPrinterExtensionContext>();
    }
}
