/*
 * Declares managed views of COM printer types: an interface for reading a queue's handle and name,
 * sending bidi queries and fetching a property bag, a response delegate carrying an HRESULT
 * status, and stream seek origins.
 */
namespace PrintConfigLib
{
	
	
	/// <summary>
	/// With no InterfaceType attribute this ComImport interface is treated as dual, so member order
	/// must match the native vtable.
	/// </summary>
	[
	    System.Runtime.InteropServices.ComImportAttribute(), 
	    System.Runtime.InteropServices.GuidAttribute("3580A828-07FE-4B94-AC1A-757D9D2D3056")
	]
	public interface IPrinterQueue
	{
		
		[System.Runtime.InteropServices.DispIdAttribute(11601)]
		System.IntPtr Handle
		{
			[System.Runtime.InteropServices.DispIdAttribute(11601)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		[System.Runtime.InteropServices.DispIdAttribute(11602)]
		string Name
		{
			[System.Runtime.InteropServices.DispIdAttribute(11602)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		/// <summary>
		/// Returns nothing, so no reply to the query comes back through this call.
		/// </summary>
		[System.Runtime.InteropServices.DispIdAttribute(11603)]
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void SendBidiQuery([
		    System.Runtime.InteropServices.InAttribute(), 
		    System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)
		] string bstrBidiQuery);
		
		[System.Runtime.InteropServices.DispIdAttribute(11604)]
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
		IPrinterPropertyBag GetProperties();
	}
	
	
	/// <summary>
	/// hrStatus is marshaled as an HRESULT, where a negative value means failure.
	/// </summary>
	public delegate void IPrinterQueueEvent_OnBidiResponseReceivedEventHandler(
	    [System.Runtime.InteropServices.InAttribute(), 
	    System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] 
	    string bstrResponse, 
	    [System.Runtime.InteropServices.InAttribute(), 
	    System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Error)] 
	    int hrStatus);
	
	/// <summary>
	/// Native code reads these as seek origins (start, current position, end), so the numbers must
	/// not change.
	/// </summary>
	public enum tagSTREAM_SEEK
	{
		
		STREAM_SEEK_SET = 0,
		
		STREAM_SEEK_CUR = 1,
		
		STREAM_SEEK_END = 2,
	}
}
