using System;
using System.Runtime.InteropServices;

namespace TORRADOR.Readers.FullPage.LowLevel
{
	/// <summary>
	/// Data callback of the low level modules: the data comes back in aDataPtr in the given format
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void DataDelegate(IntPtr aParam, int aSequenceNum, DataFormat aDataFormat, int aDataLen, IntPtr aDataPtr);

	/// <summary>
	/// Event callback of the low level modules
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void EventDelegate(IntPtr aParam, EventCode aEventType);

	/// <summary>
	/// Asks for the BAC string (the codeline) to open the contactless chip with
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void BacDelegate(IntPtr aParam, int aSequenceNum, int aCodelineBufferLen, IntPtr aCodelineBuffer, int aDataLen, ref byte aChipRemovedFromField);

	/// <summary>
	/// Returns true to skip the named decoder plugin
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate bool SkipPluginDelegate(IntPtr aParam, string aPluginName);
}
