// Stand-in declaration of the Windows PrintConfigLib (printerextension.h) COM interface
// IPrinterPropertyBag, holding only the members the adapters call.
// A missing property is reported with a COMException whose HResult is
// HRESULT_FROM_WIN32(ERROR_NOT_FOUND) (0x80070490).
namespace PrintConfigLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A driver, user or queue property bag.
    /// </summary>
    [ComImport, Guid("FEA77364-DF95-4A23-A905-019B79A8E481")]
    public interface IPrinterPropertyBag
    {
        /// <summary>Gets a Boolean value.</summary>
        [return: MarshalAs(UnmanagedType.Bool)]
        bool GetBool([In, MarshalAs(UnmanagedType.BStr)] string bstrName);

        /// <summary>Sets a Boolean value.</summary>
        void SetBool([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Bool)] bool bValue);

        /// <summary>Gets a 32-bit integer value.</summary>
        int GetInt32([In, MarshalAs(UnmanagedType.BStr)] string bstrName);

        /// <summary>Sets a 32-bit integer value.</summary>
        void SetInt32([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] int nValue);

        /// <summary>Gets a string value.</summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetString([In, MarshalAs(UnmanagedType.BStr)] string bstrName);

        /// <summary>Sets a string value.</summary>
        void SetString([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrValue);

        /// <summary>Gets a BLOB value and its size in bytes.</summary>
        void GetBytes([In, MarshalAs(UnmanagedType.BStr)] string bstrName, out uint pcbValue, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] out byte[] ppValue);

        /// <summary>Sets a BLOB value of <paramref name="cbValue"/> bytes.</summary>
        void SetBytes([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] uint cbValue, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] pValue);

        /// <summary>Gets a stream to read the property from; the object is a System.Runtime.InteropServices.ComTypes.IStream.</summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetReadStream([In, MarshalAs(UnmanagedType.BStr)] string bstrName);

        /// <summary>Gets a stream to write the property to; the object is a System.Runtime.InteropServices.ComTypes.IStream.</summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetWriteStream([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
    }
}
