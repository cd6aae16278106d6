/*
 * Binds managed methods to exports of the native TORRADORReaderHighLevelAPI library through
 * P/Invoke, every one cdecl and internal to this assembly. Each method forwards its arguments as
 * they are. The runtime loads the library on the first call to any of them, and throws
 * DllNotFoundException or EntryPointNotFoundException at that call if the library or the named
 * export is missing. Failures inside the library come back as ErrorCode values, not exceptions.
 * SetLastError is not set, so error detail comes from the library's own GetLastError and
 * GetErrorMessage exports, not from Marshal.GetLastWin32Error.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using TORRADOR.Readers.FullPage;

namespace TORRADOR.Readers.Interop
{
	/// <summary>
	/// P/Invoke declarations of TORRADORReaderHighLevelAPI as FullPage.Reader calls them
	/// </summary>
	internal sealed class HighLevelAPI
	{
		/// <summary>
		/// The name has no extension; the runtime applies the platform's file naming rules when it
		/// searches for the library. Every import in this class reads this constant, but
		/// AuthenticationInterop below spells the same name out on its own.
		/// </summary>
		private const string DLL = "TORRADORReaderHighLevelAPI";

		/// <summary>
		/// Each MulticastDelegate is marshalled as a native function pointer. The delegates passed
		/// in must therefore be cdecl types such as those in Delegates.cs. The caller must also
		/// keep a reference to each one for as long as the library may call it, because the garbage
		/// collector does not see the native copy and could collect the delegate. The two bools
		/// cross as 4-byte Win32 BOOL values, and aParam is an opaque pointer passed through
		/// unchanged.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_Initialise")]
		internal static extern ErrorCode Initialise(MulticastDelegate aDataCallback, MulticastDelegate aEventCallback,
			MulticastDelegate aErrorCallback, MulticastDelegate aCertificateCallback,
			bool aProcessMessages, bool aProcessInputMessages, IntPtr aParam);

		/// <summary>
		/// These three counts come back as plain int rather than ErrorCode, so they have no channel
		/// for reporting a failure.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetErrorCodeCount")]
		internal static extern int GetErrorCodeCount();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetEventCodeCount")]
		internal static extern int GetEventCodeCount();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetDataTypeCount")]
		internal static extern int GetDataTypeCount();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_Shutdown")]
		internal static extern ErrorCode Shutdown();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_Reset")]
		internal static extern ErrorCode Reset();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_IsInitialised")]
		internal static extern bool IsInitialised();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetState")]
		internal static extern ReaderState GetState();

		/// <summary>
		/// ReaderState crosses the boundary as its underlying integer, so its member values must
		/// stay in step with the native enumeration.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SetState")]
		internal static extern ErrorCode SetState(ReaderState aNewState, bool aForceRedetect);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ForceRead")]
		internal static extern ErrorCode ForceRead();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SetSignRequestCallback")]
		internal static extern ErrorCode SetSignRequestCallback(MulticastDelegate aSignRequestCallback);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SetRFPasswordCallback")]
		internal static extern ErrorCode SetRFPasswordCallback(MulticastDelegate aRFPasswordCallback);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SetWarningCallback")]
		internal static extern ErrorCode SetWarningCallback(MulticastDelegate aWarningCallback);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_IsDocumentOnWindow")]
		internal static extern bool IsDocumentOnWindow();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_WaitForDocumentOnWindow")]
		internal static extern ErrorCode WaitForDocumentOnWindow(int aTimeout);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ReadDocument")]
		internal static extern ErrorCode ReadDocument();

		/// <summary>
		/// The caller owns the buffer at aDataPtr. aDataLen goes by reference so the library can
		/// read the buffer size and write back a length. aIndex picks one item among several of the
		/// same DataType, and GetDataCount returns the item count through its ref parameter.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetData")]
		internal static extern ErrorCode GetData(DataType aDataType, IntPtr aDataPtr, ref int aDataLen, int aIndex);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetDataCount")]
		internal static extern ErrorCode GetDataCount(DataType aDataType, ref int aItemCount);

		/// <summary>
		/// The plugin name goes in as a pointer to a native string that the caller prepares.
		/// aDataPtr goes the other way: the library writes a pointer into it that the caller did
		/// not allocate.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetPluginData")]
		internal static extern ErrorCode GetPluginData(IntPtr aPluginName, int aFeatureNum, int aPartNum, ref IntPtr aDataPtr);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ClearData")]
		internal static extern ErrorCode ClearData();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_InitialiseSkipPlugin")]
		internal static extern ErrorCode InitialiseSkipPlugin(MulticastDelegate aSkipPluginCallback);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFAbort")]
		internal static extern ErrorCode RFAbort();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetDocumentPosition")]
		internal static extern ErrorCode GetDocumentPosition(ref Box aPositionOut);

		/// <summary>
		/// ReaderSettings is passed as a pointer to a marshalled copy of the struct, so its managed
		/// layout must match the native one field for field; aSize travels with it by reference.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetSettings")]
		internal static extern ErrorCode GetSettings(ref ReaderSettings aSettings, ref int aSize);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_UpdateSettings")]
		internal static extern ErrorCode UpdateSettings(ref ReaderSettings aNewSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SaveSettings")]
		internal static extern ErrorCode SaveSettings();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_WriteTextfileSettings")]
		internal static extern ErrorCode WriteTextfileSettings(ref ReaderSettings aSettings, IntPtr aPathFileName);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_EnablePlugin")]
		internal static extern ErrorCode EnablePlugin(IntPtr aPluginName, bool aEnabled);

		/// <summary>
		/// This is the only bool in this class declared with MarshalAs U1, so the library reads and
		/// writes a single byte through it. The other bool parameters and returns here use the
		/// 4-byte default.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_IsPluginEnabled")]
		internal static extern ErrorCode IsPluginEnabled(IntPtr aPluginName, [MarshalAs(UnmanagedType.U1)] ref bool aEnabled);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetPluginName")]
		internal static extern ErrorCode GetPluginName(StringBuilder aPluginName, ref int aPluginNameLen, int aPluginIndex);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SetPluginOrder")]
		internal static extern ErrorCode SetPluginOrder(IntPtr aPluginName, int aOrder);

		/// <summary>
		/// The serial numbers are written into the StringBuilder's buffer, and aSerialNumbersLen,
		/// passed by value, is the only size the library is told, so the builder's capacity should
		/// cover it. The scanner count comes back by reference.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetConnectedScanners")]
		internal static extern ErrorCode GetConnectedScanners(StringBuilder aSerialNumbers, int aSerialNumbersLen, ref int aNumScanners);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SelectScanner")]
		internal static extern ErrorCode SelectScanner(IntPtr aSerialNumber);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_EnableLogging")]
		internal static extern ErrorCode EnableLogging(bool aEnabled, int aLogLevel, int aLogMask, IntPtr aFilename);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LogMessage")]
		internal static extern ErrorCode LogMessage(int aLevel, int aMask, IntPtr aLocation, IntPtr aMessage);

		/// <summary>
		/// aErrorCode and aStrLen both go by reference so the library can fill in the code and
		/// update the text length, while the StringBuilder receives the text. GetErrorMessage below
		/// does the same for a code the caller supplies.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetLastError")]
		internal static extern ErrorCode GetLastError(ref ErrorCode aErrorCode, StringBuilder aErrorString, ref int aStrLen);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetErrorMessage")]
		internal static extern ErrorCode GetErrorMessage(ErrorCode aErrorCode, StringBuilder aErrorString, ref int aStrLen);
	}

	/// <summary>
	/// Registers the authentication callbacks with TORRADORReaderHighLevelAPI
	/// </summary>
	internal sealed class AuthenticationInterop
	{
		/// <summary>
		/// Binds to the same library as HighLevelAPI but writes the name as a literal instead of
		/// using its DLL constant, so a rename must be made in both places. Both callbacks are
		/// marshalled as function pointers and must stay referenced while the library can call
		/// them.
		/// </summary>
		[DllImport("TORRADORReaderHighLevelAPI", CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SetAuthenticationCallbacks")]
		internal static extern ErrorCode SetAuthenticationCallbacks(MulticastDelegate aImagesCallback, MulticastDelegate aResultsCallback);
	}
}
