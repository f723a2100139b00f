namespace Vallania.PrintConfig.Adapters
{
    using Vallania.PrintConfig.Types;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    ///  The PrintSchemaTicket wrapper
    /// </summary>
    public class PrintSchemaTicket : BaseComWrapper, IPrintSchemaTicket
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintSchemaTicket"/> class.
        /// </summary>
        /// <param name="comRef">The COM api reference to print ticket.</param>
        public PrintSchemaTicket(object comRef)
            : base(comRef)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cast reference to COM Interface
        /// </summary>
        protected PrintConfigLib.IPrintSchemaTicket CastRef
        {
            get
            {
                return this.GetRefAs<PrintConfigLib.IPrintSchemaTicket>();
            }
        }

        #endregion

        #region IPrintSchemaTicket Methods

        /// <summary>
        ///  Creates a client print ticket ( and also optionally updates a print queue ).
        /// </summary>
        /// <param name="ticket">
        /// The print ticket whose changes are to be committed.
        /// </param>
        /// <returns> If the API completes successfully, it returns an IPrintTicket2 interface that contains the client print ticket with changes that taken together produce the identical effect that would have been obtained if setPrintTicket2 was called serially for each node, from root to leaf, with each node existing in the passed print ticket XML document being passed to setPrintTicket2 in the same order as found within that XML document, followed by a call to commitPrintTicket2. </returns>
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "Need same signature to help interop")]
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", Justification ="Need same signature to help interop")]
        public IPrintSchemaAsyncOperation CommitAsync(IPrintSchemaTicket ticket)
        {
            PrintConfigLib.IPrintSchemaTicket refTicket = (PrintConfigLib.IPrintSchemaTicket)ticket.ComRef;
            PrintConfigLib.PrintSchemaAsyncOperation op = null;

            this.CastRef.CommitAsync(refTicket, out op);

            return new PrintSchemaAsyncOperation(op);
        }

        /// <summary>
        /// Returns the print capabilities of the print queue that is associated with this print ticket object.
        /// </summary>
        /// <returns>An IPrintCapabilities object that represents the set of print capabilities of the target print queue</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", Justification = "Interop only.")]
        public IPrintSchemaCapabilities GetCapabilities()
        {
            return new PrintSchemaCapabilities(this.CastRef.GetCapabilities());
        }

        /// <summary>
        /// Retrieves the print ticket XML document associated with this object.
        /// </summary>
        /// <returns>An IStream interface pointer for the print ticket XML document; this IStream object supports reading only.</returns>
        public Stream GetReadStream()
        {
            return new COMIStreamAdapter((IStream)this.CastRef.XmlNode, true, true, false);
        }

        /// <summary>
        /// Retrieves the print ticket XML document associated with this object.
        /// </summary>
        /// <returns>An IStream interface pointer for the print ticket XML document; this IStream object supports writing only.</returns>
        public Stream GetWriteStream()
        {
            return new COMIStreamAdapter((IStream)this.CastRef.XmlNode, true, false, true);
        }

        /// <summary>
        ///  Notifies the service side of an out-of-process IPrintTicket2 implementation that the Xml DOM tree has been changed by in-process code.
        /// </summary>
        public void NotifyXmlChanged()
        {
            this.CastRef.NotifyXmlChanged();
        }

        /// <summary>
        /// Validates the associated print ticket using only locally available print schema.
        /// </summary>
        /// <returns>STATUS_VALID if the changed print ticket is valid. STATUS_INVALID if something is wrong with the print ticket change. </returns>
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "Need same signature to help interop")]
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", Justification = "Need same signature to help interop")]
        public IPrintSchemaAsyncOperation ValidateAsync()
        {
            PrintConfigLib.PrintSchemaAsyncOperation op;
            this.CastRef.ValidateAsync(out op);
            return new PrintSchemaAsyncOperation(op);
        }

        #endregion
    }
}
