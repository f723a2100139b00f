namespace Vallania
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using Vallania.Help;
    using Vallania.Localization;
    using Vallania.PrintConfig.Adapters;
    using Vallania.PrintSchema.Models;
    using Vallania.PrintSchema.ViewModels;
    using System.Xml.Linq;

    /// <summary>
    /// Defines the base of an object for constructing &amp; managing
    /// the application context, resources, and view model collections.
    /// </summary>
    /// <remarks>
    /// This class is marked as abstract by design.  A subclass of Context must
    /// be built and used on each device or platform to initialize the View Model
    /// and access the combined DEVMODE/XML file and other printer resources.
    /// </remarks>
    public abstract class Context : DisposableObject, IContext
    {
        #region Fields

        private IHelpProvider m_helpProvider;
        private IImageResourceLocalizer m_imgLocalizer;
        private IStringResourceLocalizer m_stringLocalizer;
        private IPrintQueueData m_queueData;

        #endregion


        #region Constructor

        protected Context()
        { }

        #endregion

        #region Properties

        /// <see cref="IContext interface" />
        public virtual IHelpProvider HelpProvider
        {
            get { return m_helpProvider; }
        }

        /// <see cref="IContext interface" />
        public virtual IImageResourceLocalizer ImageResources
        {
            get { return m_imgLocalizer; }
        }

        /// <see cref="IContext interface" />
        public IPrintQueueData PrintQueueData
        {
            get { return m_queueData; }
        }

        /// <see cref="IContext interface" />
        public IStringResourceLocalizer StringResources
        {
            get { return m_stringLocalizer; }
        }

        #endregion


        #region Methods

        /// <see cref="IContext interface" />
        public virtual void Initialize(object peContext,
                                       IHelpProvider helpProvider,
                                       IStringResourceLocalizer stringLocalizer,
                                       IModelFactory MFactory,
                                       IViewModelFactory VMFactory,
                                       IImageResourceLocalizer imageLocalizer)
        {
            // Assign the incoming parameter values
            m_helpProvider = helpProvider;
            Help.Help.Provider = helpProvider;
            m_imgLocalizer = imageLocalizer;
            m_stringLocalizer = stringLocalizer;
            var context = peContext as PrinterExtensionContext;
            var peEventArgs = peContext as PrinterExtensionEventArgs;

            IModelFactory modelFactory = MFactory ?? ModelViewModelFactory.Instance;
            IViewModelFactory viewModelFactory = VMFactory ?? ModelViewModelFactory.Instance;


            // Distill the print queue off the context, get current/captured settings
            if (context != null)
            {
                m_queueData = BuildPrintQueueDataObject(context);

                if (m_queueData == null)
                {
                    throw new ArgumentNullException("A valid IPrintQueueData object must be supplied");
                }
            }

            if (peEventArgs != null)
            {
                m_queueData = BuildPrintQueueDataObject(peEventArgs);

                if (m_queueData == null)
                {
                    throw new ArgumentNullException("A valid IPrintQueueData object must be supplied");
                }
            }

            if (context == null && peEventArgs == null)
            {
                m_queueData = BuildPrintQueueDataObjectFromUnknown(peContext);

                if (m_queueData == null)
                {
                    throw new InvalidCastException("The peContext parameter appears to not be a PrinterExtensionContext or PrinterExensionEventArgs object");
                }
            }

            // Set Aplication or shell context to queue data object
            if (peEventArgs != null && peEventArgs.SourceApplication.IndexOf("explorer.exe", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // shell printer extension context
                m_queueData.IsApplicationContext = false;
            }
            else
            {
                // Application context
                m_queueData.IsApplicationContext = true;
            }

            // Once the print queue data object is built, generate all the view models
            // with that data.
            m_queueData.Initialize(this, modelFactory, viewModelFactory);
        }

        #endregion

        #region Abstract
        /// <summary>
        /// Builds the IContext.PrintQueueData object from a printer extension
        /// context.  An IContext.PrintQueueData object can only be built from a
        /// subclass.
        /// </summary>
        /// <param name="peContext">Printer Extension context passed from queue</param>
        /// <returns> An IPrintQueueData object.</returns>
        protected virtual IPrintQueueData BuildPrintQueueDataObject(PrinterExtensionContext peContext)
        {
            using Stream capabilities = peContext.PrintSchemaTicket.GetCapabilities().GetReadStream();
            using Stream ticket = peContext.PrintSchemaTicket.GetReadStream();
            return new PrintQueueData(
                peContext.PrinterQueue.Name,
                XElement.Load(capabilities),
                XElement.Load(ticket), 
                peContext.DriverPropertyBag, 
                peContext.UserPropertyBag, 
                peContext.PrinterQueue.GetProperties());
        }

        protected virtual IPrintQueueData BuildPrintQueueDataObject(PrinterExtensionEventArgs peEventArgs)
        {
            using Stream capabilities = peEventArgs.PrintSchemaTicket.GetCapabilities().GetReadStream();
            using Stream ticket = peEventArgs.PrintSchemaTicket.GetReadStream();
            return new PrintQueueData(
                peEventArgs.PrinterQueue.Name,
                XElement.Load(capabilities),
                XElement.Load(ticket),
                peEventArgs.DriverPropertyBag,
                peEventArgs.UserPropertyBag,    
                peEventArgs.PrinterQueue.GetProperties());
        }

        /// <summary>
        /// <c>BuildPrintQueueDataObjectFromUnknown</c> must be implemented by 
        /// an IContext subclass to wrap any unknown or unsupported device or
        /// platform "context" object.
        /// </summary>
        /// <param name="context">A device or platform context object—could be anything.</param>
        /// <returns>An object compliant with the IPrintQueueData inteface.</returns>
        protected abstract IPrintQueueData BuildPrintQueueDataObjectFromUnknown(object context);

        #endregion

        #region IContext interface

        /// <see cref="IContext interface" />
        public abstract void DispatchUIAsync(Action a);

        /// <see cref="IContext interface" />
        public abstract bool DoesFileExists(string filePath);

        /// <see cref="IContext interface" />
        public abstract Task<bool> DoesFileExistsAsync(string filePath);

        /// <see cref="IContext interface" />
        public abstract IEnumerable<string> GetFontNames();

        /// <see cref="IContext interface" />
        public abstract Stream GetStream(string streamName);

        /// <see cref="IContext interface" />
        public abstract Task<string> GetTargetFileNameAsync(string title, TargetFileType ft);

        #endregion


        #region DisposableObject

        /// <see cref="DisposableObject.DisposeResources(bool) interface" />
        protected override void DisposeResources(bool disposing)
        {
            IDisposable disp = null;

            if (disposing && !IsDisposed)
            {
                if (m_queueData != null)
                {
                    m_queueData.Dispose();
                }

                if ((disp = m_helpProvider as IDisposable) != null)
                {
                    disp.Dispose();
                }

                if ((disp = m_stringLocalizer as IDisposable) != null)
                {
                    disp.Dispose();
                }
            }

            m_helpProvider = null;
            m_imgLocalizer = null;
            m_queueData = null;
            m_stringLocalizer = null;
        }

        #endregion
    }
}
