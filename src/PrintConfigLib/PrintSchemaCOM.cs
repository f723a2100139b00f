/*
 * Declares COM interop contracts through which managed code reaches the print schema and printer
 * extension objects of the Windows printing system, with calls dispatched by the runtime's COM
 * interop. A context collection hands out extension contexts by position or by enumeration. Each
 * context exposes the print queue, a print ticket and two property bags. A ticket can produce
 * async validate and commit operations, which are driven by Start and Cancel, and the two
 * delegates carry completion and event payloads back. Event args extend the context with request,
 * reason and window data.
 */
namespace PrintConfigLib
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Vtable slots follow declaration order in a ComImport interface, so reordering or inserting
    /// members here misroutes every later call.
    /// </summary>
    [ComImport, Guid("143C8DCB-D37F-47F7-88E8-6B1D21F2C5F7")]
    public interface IPrintSchemaAsyncOperation
    {
        [DispId(0x2a95), MethodImpl(MethodImplOptions.InternalCall)]
        void Start();
        [DispId(0x2a96), MethodImpl(MethodImplOptions.InternalCall)]
        void Cancel();
    }

    /// <summary>
    /// hrOperation is marshaled as an HRESULT, so a negative value reports a failed operation, and
    /// the ticket argument carries the operation's resulting ticket.
    /// </summary>
    public delegate void IPrintSchemaAsyncOperationEvent_CompletedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IPrintSchemaTicket pTicket, [In, MarshalAs(UnmanagedType.Error)] int hrOperation);

    [ComImport, Guid("5a577640-501d-4927-bcd0-5ef57a7ed175")]
    public interface IPrintSchemaCapabilities : IPrintSchemaElement
    {
        /// <summary>
        /// The node comes back as a bare IUnknown-based object, so callers must cast it to a
        /// concrete XML interface before using it.
        /// </summary>
        [DispId(0x2711)]
        object XmlNode {
            [DispId(0x2711), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IUnknown)]
            get;
        }
    }

    [ComImport, Guid("e480b861-4708-4e6d-a5b4-a2b4eeb9baa4")]
    public interface IPrintSchemaTicket : IPrintSchemaElement
    {
        [DispId(0x2711)]
        object XmlNode {
            [DispId(0x2711), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IUnknown)]
            get;
        }
        /// <summary>
        /// The name and SpecialName mark a gap of four vtable slots, which keeps ValidateAsync and
        /// the members after it on their expected slots without declaring the skipped members.
        /// </summary>
        [SpecialName]
        void _VtblGap1_4();
        [DispId(0x2afb), MethodImpl(MethodImplOptions.InternalCall)]
        void ValidateAsync([MarshalAs(UnmanagedType.Interface)] out PrintSchemaAsyncOperation ppAsyncOperation);
        [DispId(0x2afc), MethodImpl(MethodImplOptions.InternalCall)]
        void CommitAsync([In, MarshalAs(UnmanagedType.Interface)] IPrintSchemaTicket pPrintTicketCommit, [MarshalAs(UnmanagedType.Interface)] out PrintSchemaAsyncOperation ppAsyncOperation);
        [DispId(0x2afd), MethodImpl(MethodImplOptions.InternalCall)]
        void NotifyXmlChanged();
        [DispId(0x2afe), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)]
        IPrintSchemaCapabilities GetCapabilities();
    }

    [ComImport, Guid("39843bf2-c4d2-41fd-b4b2-aedbee5e1900")]
    public interface IPrinterExtensionContext
    {
        [DispId(0x2e19)]
        PrinterQueue PrinterQueue {
            [DispId(0x2e19), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(0x2e1a)]
        IPrintSchemaTicket PrintSchemaTicket {
            [DispId(0x2e1a), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(0x2e1b)]
        IPrinterPropertyBag DriverProperties {
            [DispId(0x2e1b), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(0x2e1c)]
        IPrinterPropertyBag UserProperties {
            [DispId(0x2e1c), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    public delegate void IPrinterExtensionEvent_OnDriverEventEventHandler([In, MarshalAs(UnmanagedType.Interface)] IPrinterExtensionEventArgs pEventArgs);

    public delegate void IPrinterExtensionEvent_OnPrinterQueuesEnumeratedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IPrinterExtensionContextCollection pContextCollection);

    [ComImport, Guid("fb476970-9bab-4861-811e-3e98b0c5addf")]
    public interface IPrinterExtensionContextCollection : IEnumerable
    {
        [DispId(0x2f45)]
        uint Count {
            [DispId(0x2f45), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        [DispId(0x2f46), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)]
        IPrinterExtensionContext GetAt([In] uint ulIndex);
        /// <summary>
        /// DispId -4 is the standard new-enum member, and the custom marshaler wraps the COM
        /// variant enumerator as an IEnumerator so foreach works over the collection.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    [ComImport, Guid("39843bf3-c4d2-41fd-b4b2-aedbee5e1900")]
    public interface IPrinterExtensionRequest
    {
        /// <summary>
        /// hrStatus is marshaled as an HRESULT and the log message as a BSTR.
        /// </summary>
        [DispId(0x2e7d), MethodImpl(MethodImplOptions.InternalCall)]
        void Cancel([In, MarshalAs(UnmanagedType.Error)] int hrStatus, [In, MarshalAs(UnmanagedType.BStr)] string bstrLogMessage);
        [DispId(0x2e7e), MethodImpl(MethodImplOptions.InternalCall)]
        void Complete();
    }

    [ComImport, Guid("39843bf4-c4d2-41fd-b4b2-aedbee5e1900")]
    public interface IPrinterExtensionEventArgs : IPrinterExtensionContext
    {
        /// <summary>
        /// COM interop does not carry base-interface members into a derived vtable, so these four
        /// gap slots stand in for the four IPrinterExtensionContext getters that come before the
        /// members below.
        /// </summary>
        [SpecialName]
        void _VtblGap1_4();

        [DispId(0x2ee1)]
        string BidiNotification {
            [DispId(0x2ee1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(0x2ee2)]
        Guid ReasonId {
            [DispId(0x2ee2), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(0x2ee3)]
        IPrinterExtensionRequest Request {
            [DispId(0x2ee3), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(0x2ee4)]
        string SourceApplication {
            [DispId(0x2ee4), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(0x2ee5)]
        Guid DetailedReasonId {
            [DispId(0x2ee5), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(0x2ee6)]
        int WindowModal {
            [DispId(0x2ee6), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(0x2ee7)]
        IntPtr WindowParent {
            [DispId(0x2ee7), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }
}
