// Stand-in for the Windows print system: the event args it raises when a user opens a printer's
// printing preferences (PrintConfigLib IPrinterExtensionEventArgs). Not product code.
namespace Vallania.StandIn
{
    using System;
    using PrintConfigLib;

    /// <summary>
    /// The event args of a stand-in printer; made by <see cref="StandInPrintSystem.Open"/>.
    /// </summary>
    public class StandInEventArgs : IPrinterExtensionEventArgs
    {
        #region Constants

        /// <summary>
        /// PRINTER_EXTENSION_REASON_PRINT_PREFERENCES: printing preferences were opened.
        /// </summary>
        public static readonly Guid PrintPreferences = new Guid("EC8F261F-267C-469F-B5D6-3933023C29CC");

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="StandInEventArgs"/> class, with a fresh request.
        /// </summary>
        public StandInEventArgs(StandInQueue queue, StandInTicket ticket, StandInPropertyBag driverProperties, StandInPropertyBag userProperties, string sourceApplication)
        {
            this.PrinterQueue = queue;
            this.PrintSchemaTicket = ticket;
            this.DriverProperties = driverProperties;
            this.UserProperties = userProperties;
            this.SourceApplication = sourceApplication;
            this.Request = new StandInRequest();
        }

        #endregion

        #region Properties

        /// <summary>Gets the print queue.</summary>
        public StandInQueue PrinterQueue { get; }

        /// <summary>Gets the print ticket.</summary>
        public StandInTicket PrintSchemaTicket { get; }

        /// <summary>Gets the driver property bag.</summary>
        public StandInPropertyBag DriverProperties { get; }

        /// <summary>Gets the user property bag.</summary>
        public StandInPropertyBag UserProperties { get; }

        /// <summary>Gets the request, which records whether the extension completed or cancelled it.</summary>
        public StandInRequest Request { get; }

        /// <summary>Gets the application that opened printing preferences.</summary>
        public string SourceApplication { get; }

        /// <summary>Gets null: the event was not raised by a bidi notification.</summary>
        public string BidiNotification
        {
            get { return null; }
        }

        /// <summary>Gets <see cref="PrintPreferences"/>.</summary>
        public Guid ReasonId
        {
            get { return PrintPreferences; }
        }

        /// <summary>Gets <see cref="Guid.Empty"/>.</summary>
        public Guid DetailedReasonId
        {
            get { return Guid.Empty; }
        }

        /// <summary>Gets 1: the preferences are modal to the application's window.</summary>
        public int WindowModal
        {
            get { return 1; }
        }

        /// <summary>Gets <see cref="IntPtr.Zero"/>: there is no parent window.</summary>
        public IntPtr WindowParent
        {
            get { return IntPtr.Zero; }
        }

        #endregion

        #region IPrinterExtensionEventArgs

        PrinterQueue IPrinterExtensionContext.PrinterQueue
        {
            get { return this.PrinterQueue; }
        }

        IPrintSchemaTicket IPrinterExtensionContext.PrintSchemaTicket
        {
            get { return this.PrintSchemaTicket; }
        }

        IPrinterPropertyBag IPrinterExtensionContext.DriverProperties
        {
            get { return this.DriverProperties; }
        }

        IPrinterPropertyBag IPrinterExtensionContext.UserProperties
        {
            get { return this.UserProperties; }
        }

        IPrinterExtensionRequest IPrinterExtensionEventArgs.Request
        {
            get { return this.Request; }
        }

        /// <summary>
        /// The gap in the COM vtable; never called.
        /// </summary>
        public void _VtblGap1_4()
        {
        }

        #endregion
    }
}
