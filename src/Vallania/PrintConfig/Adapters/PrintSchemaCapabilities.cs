namespace Vallania.PrintConfig.Adapters
{
    using System.IO;
    using System.Runtime.InteropServices.ComTypes;
    using Vallania.PrintConfig.Types;

    /// <summary>
    ///  The PrintSchemaCapabilities wrapper
    /// </summary>
    public class PrintSchemaCapabilities : BaseComWrapper, IPrintSchemaCapabilities
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintSchemaCapabilities"/> class.
        /// </summary>
        /// <param name="comRef">The COM api reference to print capabilities.</param>
        public PrintSchemaCapabilities(PrintConfigLib.IPrintSchemaCapabilities comRef)
            : base(comRef)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cast reference to COM Interface
        /// </summary>
        protected PrintConfigLib.IPrintSchemaCapabilities CastRef
        {
            get
            {
                return this.GetRefAs<PrintConfigLib.IPrintSchemaCapabilities>();
            }
        }

        #endregion

        #region IPrintSchemaCapabilities Methods

        /// <summary>
        /// Retrieves the print capabilities XML document associated with this object.
        /// </summary>
        /// <returns>A read-only stream over the print capabilities XML document.</returns>
        public Stream GetReadStream()
        {
            return new COMIStreamAdapter((IStream)this.CastRef.XmlNode, true, true, false);
        }

        #endregion
    }
}
