/*
 * Collects the device-setup features named in the driver property bag into one list, but only when
 * the bag's ocmdata flag is set. Initialize stores the queue data, reads the flag and then builds
 * the list, so it must be called before Features or GenericFeatureList are used. The names come
 * from a comma-separated GenericPrinterFeatures entry, and each is prefixed with the common
 * namespace prefix. If building fails, the features added so far are kept and the availability
 * flag is cleared.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// Class that holds Device Setup feature data.
    /// </summary>
    public class PrinterFeaturesViewModel : ObservableDisposableObject, IPrinterFeaturesViewModel
    {
        #region Member variables

        /// <summary>
        /// Property-bag keys for the feature-name list and for the availability flag.
        /// </summary>
        protected static string PRINTERFEATURELISTPROPNAME = "GenericPrinterFeatures";
        protected static string OCMDATAPROPNAME = "ocmdata";

        private IStringIndexedList<IFeatureViewModel> m_features;
        private IList<string> m_genFeatureList;
        private bool m_ocmDataAvailable = false;
        private IFeatureViewModel m_selectedFeature;
        private IPrintQueueData m_qdata = null;

        #endregion


        #region Abstract property overrides



        /// <summary>
        /// Gets the features.
        /// </summary>
        public IStringIndexedList<IFeatureViewModel> Features
        {
            get { return m_features; }
        }

        #endregion

        /// <summary>
        /// Gets whether the Online Device Setup data is available to the PrinterFeaturesViewModel
        /// </summary>
        public bool OCMDataAvailable
        {
            get { return m_ocmDataAvailable; }
            protected set
            {
                if (value != m_ocmDataAvailable)
                {
                    m_ocmDataAvailable = value;
                    OnPropertyChanged("OCMDataAvailable");
                }
            }
        }


        public IFeatureViewModel SelectedFeature
        {
            get
            {
                return m_selectedFeature;
            }

            set
            {
                if (m_selectedFeature != value)
                {
                    m_selectedFeature = value;
                    OnPropertyChanged("SelectedFeature");
                }
            }
        }

        public virtual void Initialize(IPrintQueueData queueData)
        {
            m_qdata = queueData;
            // The field is set directly, so no OCMDataAvailable notification is raised during
            // Initialize.
            m_ocmDataAvailable = GetOCMDataAvailablePropertyVal();
            PopulateFeatures();
        }

        protected override void DisposeResources(bool disposing)
        {
            // Disposal drops the references and resets the flag without raising notifications.
            m_features = null;
            m_genFeatureList = null;
            m_ocmDataAvailable = false;
            m_qdata = null;
            m_selectedFeature = null;
        }

        /// <summary>
        /// Gets list of feature names our Device Setup class contains data for.
        /// </summary>
        protected IList<string> GenericFeatureList
        {
            get
            {
                IList<string> retVal = null;
                // TryGet with a null default only tests whether the entry is present; the value
                // itself is read with GetString below.
                var printerFeatureListString = m_qdata.DriverPropertyBag.TryGet<string>(PRINTERFEATURELISTPROPNAME, null);
                var pref = Constants.CommonNamespacePrefix[Constants.LORRIRIA];
                if (printerFeatureListString != null)
                {

                    // The list is computed once and cached, so "Duplex,Staple" becomes
                    // prefix:Duplex and prefix:Staple using the LORRIRIA prefix. When the entry is
                    // absent, an empty list is cached instead, and an entry added later is not
                    // picked up.
                    retVal = m_genFeatureList ?? (m_genFeatureList = m_qdata.DriverPropertyBag
                                                                    .GetString(PRINTERFEATURELISTPROPNAME)
                                                                    .Split(',')
                                                                    .Select(v => pref + ":" + v)
                                                                    .ToList()
                                                                    );
                }
                else
                {
                    retVal = m_genFeatureList ?? (m_genFeatureList = new List<string>());
                }

                return retVal;
            }
        }

        /// <summary>
        /// This method gets the OCMDataAvailable property value out of the DriverPropertyBag.
        /// Can be overriden to supply custom logic.
        /// </summary>
        protected virtual bool GetOCMDataAvailablePropertyVal()
        {
            // Returns false when the property bag is missing or has no ocmdata entry.
            return m_qdata.DriverPropertyBag != null && m_qdata.DriverPropertyBag.TryGet<bool>(OCMDATAPROPNAME, false);
        }

        /// <summary>
		/// Populates the data structures for the class.
		/// </summary>
		protected virtual void PopulateFeatures()
        {
            // A new empty list replaces any earlier one, so Features is empty whenever the flag is
            // off.
            m_features = new NamedItemList<IFeatureViewModel>();

            try
            {
                if (OCMDataAvailable)
                {
                    foreach (string name in GenericFeatureList)
                    {
                        // Any exception raised while looking up or adding a feature jumps to the
                        // catch, and the features added before it stay in the list.
                        m_features.Add(m_qdata.Features[name]);
                    }
                }
            }
            catch (Exception)
            {
                // Goes through the property setter, so listeners see OCMDataAvailable turn false.
                OCMDataAvailable = false;
            }
        }
    }
}
