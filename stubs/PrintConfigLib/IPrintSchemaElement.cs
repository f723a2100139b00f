// Stand-in declaration of the Windows PrintConfigLib (printerextension.h) COM interface
// IPrintSchemaElement, holding only the members the adapters call.
// IPrintSchemaTicket and IPrintSchemaCapabilities (src/PrintConfigLib/PrintSchemaCOM.cs)
// derive from it.
namespace PrintConfigLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The base of every Print Schema element (ticket, capabilities, feature, option ...).
    /// </summary>
    [ComImport, Guid("724C1646-E64B-4BBF-8EB4-D45E4FD580DA")]
    public interface IPrintSchemaElement
    {
        /// <summary>
        /// Gets the XML node (an MSXML DOM object) behind the element; it can be read as
        /// a <see cref="System.Runtime.InteropServices.ComTypes.IStream"/>.
        /// </summary>
        [DispId(0x2711)]
        object XmlNode
        {
            [DispId(0x2711)]
            [return: MarshalAs(UnmanagedType.IUnknown)]
            get;
        }

        /// <summary>
        /// Gets the local name of the element.
        /// </summary>
        [DispId(0x2712)]
        string Name
        {
            [DispId(0x2712)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Gets the namespace URI of the element.
        /// </summary>
        [DispId(0x2713)]
        string NamespaceUri
        {
            [DispId(0x2713)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
