/*
 * Wraps a native reader library in two static .NET facades, one for document authentication
 * callbacks and one for reader setup, logging, settings and version queries. Native code calls the
 * private static trampoline delegates, which turn raw pointers into Bitmaps and then forward to
 * whatever managed handler is stored in the shared static fields. Because of that, a handler must
 * be registered through SetCallbacks, SetErrorHandler or SetWarningHandler before any event can
 * reach managed code. Each string sent to the library is pinned as an ANSI copy and freed in a
 * finally block. Most other methods pass the native ErrorCode straight back to the caller.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using TORRADOR.Readers.FullPage;

namespace TORRADOR.Readers.FullPage
{
	/// <summary>
	/// Static bridge between the library's authentication events and managed handlers; it holds no
	/// per-instance state.
	/// </summary>
	public class Authentication
	{
		/// <summary>
		/// Members have implicit values, from AUTH_PATTERN1 = 0 to AUTH_UV_INSERT = 15, and the
		/// image callback receives them as an int, so reordering or inserting a member changes the
		/// number each name stands for.
		/// </summary>
		public enum DataType : int
		{
			AUTH_PATTERN1,
			AUTH_PATTERN2,
			AUTH_PATTERN3,
			AUTH_CONFIRM,
			AUTH_CONFIRM_TAMPER,
			AUTH_BLANK_AREA,
			AUTH_BLANK_AREA2,
			AUTH_UV_DULL,
			AUTH_IR_PATTERN,
			AUTH_IR_PATTERN2,
			AUTH_VIS_PATTERN,
			AUTH_UV_PATTERN,
			AUTH_UV_PATTERN2,
			AUTH_IR_INSERT,
			AUTH_VIS_INSERT,
			AUTH_UV_INSERT
		};

		/// <summary>
		/// Delivers two image snippets, each decoded to a Bitmap and paired with its threshold
		/// text.
		/// </summary>
		public delegate void ImageDelegate(Authentication.DataType aDataType, Bitmap aSnippet1, string aThresh1, Bitmap aSnippet2, string aThresh2);
		/// <summary>
		/// A static field keeps the wrapper delegate reachable for the lifetime of the type, so the
		/// garbage collector cannot reclaim it while native code may still call through the
		/// function pointer marshalled from it.
		/// </summary>
		private static TORRADOR.Readers.Interop.AuthenticationImageDelegate internalImageCallback = new TORRADOR.Readers.Interop.AuthenticationImageDelegate(MarshalledImageCallback);
		/// <summary>
		/// Both fields are written before native registration, so a callback that fires right after
		/// registration already finds its handler. A null handler passes null for that slot instead
		/// of the trampoline. The native ErrorCode is returned unchanged.
		/// </summary>
		public static ErrorCode SetCallbacks(ImageDelegate aImageCallback, ResultDelegate aResultCallback)
		{
			realImageCallback = aImageCallback;
			realResultCallback = aResultCallback;

			MulticastDelegate ImgDlg = null;
			MulticastDelegate ResDlg = null;

			// The trampoline is only handed to native code when a managed handler exists, so
			// native code has nothing to call for an unset handler.
			if (realImageCallback != null)
				ImgDlg = internalImageCallback;
			if (realResultCallback != null)
				ResDlg = internalResultCallback;

			return TORRADOR.Readers.Interop.AuthenticationInterop.SetAuthenticationCallbacks(ImgDlg, ResDlg);

		}

		/// <summary>
		/// FAILS is pinned to 0 and the rest follow as 1 to 6; the string that comes with each
		/// result kind carries its value.
		/// </summary>
		public enum Result : int
		{
			AUTH_RESULT_FAILS = 0,
			AUTH_RESULT_SUCCESS,
			AUTH_RESULT_RESULTS,
			AUTH_RESULT_DOCUMENT_ID,
			AUTH_RESULT_DOCUMENT_NAME,
			AUTH_RESULT_CONFIDENCE,
			AUTH_RESULT_CONFIDENCE_THRESHOLD
		};

		public delegate void ResultDelegate(Authentication.Result aResultType, string aResult);

		/// <summary>
		/// Kept in a static field for the same reason as internalImageCallback: the delegate must
		/// outlive every native call made through it.
		/// </summary>
		private static TORRADOR.Readers.Interop.AuthenticationResultDelegate internalResultCallback = new TORRADOR.Readers.Interop.AuthenticationResultDelegate(MarshalledResultCallback);
		/// <summary>
		/// aParam is ignored. The null check is repeated because SetCallbacks can replace the
		/// shared field at any time, including with null.
		/// </summary>
		static private void MarshalledImageCallback(IntPtr aParam, Authentication.DataType aDataType, IntPtr aSnippet1, UInt32 aSnippet1Length, string aThresh1, IntPtr aSnippet2, UInt32 aSnippet2Length, string aThresh2)
		{
			if (realImageCallback != null)
			{
				// Convert.ToInt32 throws OverflowException for a UInt32 length above int.MaxValue,
				// so a reported length of 3,000,000,000 fails here before the handler runs.
				Bitmap bmp1 = TORRADOR.Readers.Interop.Marshaller.PtrToBitmap(aSnippet1, Convert.ToInt32(aSnippet1Length));
				Bitmap bmp2 = TORRADOR.Readers.Interop.Marshaller.PtrToBitmap(aSnippet2, Convert.ToInt32(aSnippet2Length));

				realImageCallback(aDataType, bmp1, aThresh1, bmp2, aThresh2);
			}
		}

		/// <summary>
		/// The result type and text pass through unchanged; aParam is dropped as it is in the image
		/// callback.
		/// </summary>
		static private void MarshalledResultCallback(IntPtr aParam, Authentication.Result aResultType, string aResult)
		{
			if (realResultCallback != null)
			{
				realResultCallback(aResultType, aResult);
			}
		}

		/// <summary>
		/// Shared state read by the trampolines; null means events of that kind are ignored on the
		/// managed side.
		/// </summary>
		static private ImageDelegate realImageCallback = null;
		static private ResultDelegate realResultCallback = null;

	}
}

namespace TORRADOR.Readers.Modules
{
	/// <summary>
	/// Static facade over the low-level API. Apart from the callback trampolines and the
	/// string-buffer loops, each method is a thin pass-through that returns the native ErrorCode.
	/// </summary>
	public class Reader
	{
		/// <summary>
		/// Static for the same reason as the authentication trampolines: the delegates must stay
		/// reachable while native code holds pointers to them.
		/// </summary>
		private static TORRADOR.Readers.Interop.ErrorDelegate internalErrorCallback = new TORRADOR.Readers.Interop.ErrorDelegate(MarshalledErrorCallback);
		private static TORRADOR.Readers.Interop.WarningDelegate internalWarningCallback = new TORRADOR.Readers.Interop.WarningDelegate(MarshalledWarningCallback);
		private static ErrorDelegate realErrorCallback = null;
		private static WarningDelegate realWarningCallback = null;

		public static ErrorCode DestroyCachedData()
		{
			return Interop.LowLevelAPI.DestroyCachedData();
		}

		/// <summary>
		/// The native call returns a pointer, and PtrToGenericStruct copies the struct it points to
		/// into a boxed HardwareConfig, which is then unboxed by the cast.
		/// </summary>
		public static HardwareConfig GetHardwareConfig()
		{
			IntPtr Ptr = Interop.LowLevelAPI.GetHardwareConfig();
			return (HardwareConfig)Interop.Marshaller.PtrToGenericStruct(Ptr, typeof(HardwareConfig));
		}

		/// <summary>
		/// aParam goes only to the native side; MarshalledErrorCallback's signature has no slot for
		/// it, so the managed handler never sees it. A null aCallback registers null natively.
		/// </summary>
		public static void SetErrorHandler(ErrorDelegate aCallback, IntPtr aParam)
		{
			realErrorCallback = aCallback;

			MulticastDelegate dlg = null;

			if (realErrorCallback != null)
				dlg = internalErrorCallback;

			Interop.LowLevelAPI.SetErrorHandler(dlg, aParam);
		}

		/// <summary>
		/// Re-checks the shared field because SetErrorHandler may have cleared it.
		/// </summary>
		static private void MarshalledErrorCallback(ErrorCode aErrorCode, string aErrorMsg)
		{
			if (realErrorCallback != null)
			{
				realErrorCallback(aErrorCode, aErrorMsg);
			}
		}

		/// <summary>
		/// Mirrors SetErrorHandler: aParam goes only to native code, and a null callback registers
		/// null.
		/// </summary>
		public static void SetWarningHandler(WarningDelegate aCallback, IntPtr aParam)
		{
			realWarningCallback = aCallback;

			MulticastDelegate dlg = null;

			if (realWarningCallback != null)
				dlg = internalWarningCallback;

			Interop.LowLevelAPI.SetWarningHandler(dlg, aParam);
		}

		static private void MarshalledWarningCallback(WarningCode aWarningCode, string aWarningMsg)
		{
			if (realWarningCallback != null)
			{
				realWarningCallback(aWarningCode, aWarningMsg);
			}
		}

		/// <summary>
		/// Enterprise solution
		/// </summary>
		public static ErrorCode InitialiseLogging(bool aEnabled, int aLogLevel, int aLogMask, string aFileName)
		{
			// The file name is copied to a pinned ANSI buffer so its address stays fixed during
			// the native call.
			ErrorCode Result = ErrorCode.NO_ERROR_OCCURRED;

			GCHandle fileHandle = Interop.Marshaller.CreatePinnedAnsiString(aFileName);

			try
			{
				// The pinned address is only valid until the handle is freed in the finally block,
				// so it is good only for the duration of this call.
				Result = Interop.LowLevelAPI.InitialiseLogging(aEnabled, aLogLevel, aLogMask, fileHandle.AddrOfPinnedObject());
			}
			finally
			{
				// Runs even if the native call throws, so the pinned handle is never left alive.
				Interop.Marshaller.FreeGCHandles(new GCHandle[1] { fileHandle });
			}

			return Result;
		}

		/// <summary>
		/// Enterprise solution
		/// </summary>
		public static ErrorCode ShutdownLogging()
		{
			return Interop.LowLevelAPI.ShutdownLogging();
		}

		/// <summary>
		/// Enterprise solution
		/// </summary>
		public static ErrorCode SetLoggingOptions(ref LoggingSettings aLoggingOptions)
		{
			return Interop.LowLevelAPI.SetLoggingOptions(ref aLoggingOptions);
		}

		/// <summary>
		/// Loads settings for the readers from the places they are stored
		/// </summary>
		/// <param name="aSettings">Object to return settings loaded from the readers settings storage</param>
		public static ErrorCode LoadSettings(out ReaderSettings aSettings)
		{
			// The native call fills an interop struct, which is converted to the managed
			// ReaderSettings only on success. On any error the out parameter is a freshly
			// constructed ReaderSettings, so callers always get a non-null object and must check
			// the returned code to tell the two apart.
			TORRADOR.Readers.Interop.ReaderSettings SettingStruct = new TORRADOR.Readers.Interop.ReaderSettings();
			ErrorCode Result = TORRADOR.Readers.Interop.LowLevelAPI.LoadSettings(ref SettingStruct);


			if (Result == ErrorCode.NO_ERROR_OCCURRED)
			{
				aSettings = TORRADOR.Readers.Interop.Marshaller.ConvertReaderSettingsStruct(SettingStruct);
			}
			else
			{
				aSettings = new ReaderSettings();
			}

			return Result;
		}

		/// <summary>
		/// Resets the setting data for the dll, back to the initial state
		/// </summary>
		public static ErrorCode ResetSettingsData()
		{
			return Interop.LowLevelAPI.ResetSettingsData();
		}

		/// <summary>
		/// Loads settings for the readers from the given ini file
		/// </summary>
		/// <param name="aSettings">Object to return settings loaded from the readers settings storage</param>
		/// <param name="aTORRADORReaderIniFilePath">Path of the reader ini file</param>
		public static ErrorCode LoadSettingsFromIniFile(out ReaderSettings aSettings, string aTORRADORReaderIniFilePath)
		{
			// Same flow as LoadSettings, with the ini path pinned for the call and freed before
			// the result is converted.
			ErrorCode Result = ErrorCode.NO_ERROR_OCCURRED;
			TORRADOR.Readers.Interop.ReaderSettings SettingStruct = new TORRADOR.Readers.Interop.ReaderSettings();

			GCHandle IniFileHandle = Interop.Marshaller.CreatePinnedAnsiString(aTORRADORReaderIniFilePath);

			try
			{

				Result = TORRADOR.Readers.Interop.LowLevelAPI.LoadSettingsFromIniFile(ref SettingStruct, IniFileHandle.AddrOfPinnedObject());
			}
			finally
			{
				Interop.Marshaller.FreeGCHandles(new GCHandle[1] { IniFileHandle });
			}
			if (Result == ErrorCode.NO_ERROR_OCCURRED)
			{
				aSettings = TORRADOR.Readers.Interop.Marshaller.ConvertReaderSettingsStruct(SettingStruct);
			}
			else
			{
				aSettings = new ReaderSettings();
			}

			return Result;
		}

		/// <summary>
		/// Initialises the Reader Settings to be the defaults in the RootIni file
		/// Should not be used normally!
		/// </summary>
		public static ErrorCode InitialiseSettings(ref ReaderSettings aSettings)
		{
			// Although aSettings is passed by ref, its incoming value is never read: it is
			// replaced by the converted struct on success or by a new ReaderSettings on failure.
			TORRADOR.Readers.Interop.ReaderSettings SettingStruct = new TORRADOR.Readers.Interop.ReaderSettings();
			ErrorCode Result = TORRADOR.Readers.Interop.LowLevelAPI.InitialiseSettings(ref SettingStruct);


			if (Result == ErrorCode.NO_ERROR_OCCURRED)
			{
				aSettings = TORRADOR.Readers.Interop.Marshaller.ConvertReaderSettingsStruct(SettingStruct);
			}
			else
			{
				aSettings = new ReaderSettings();
			}

			return Result;
		}

		/// <summary>
		/// Should only be used by a customer exe if they are using a non-default ini file placement.
		/// </summary>
		public static ErrorCode SetRootIniFile(string aRootIniFilePath)
		{
			// The pinned path is freed in finally, so its address is only valid during
			// SetRootIniFile.
			ErrorCode Result = ErrorCode.NO_ERROR_OCCURRED;

			GCHandle RootFileHandle = Interop.Marshaller.CreatePinnedAnsiString(aRootIniFilePath);

			try
			{
				Result = TORRADOR.Readers.Interop.LowLevelAPI.SetRootIniFile(RootFileHandle.AddrOfPinnedObject());
			}
			finally
			{
				Interop.Marshaller.FreeGCHandles(new GCHandle[1] { RootFileHandle });
			}

			return Result;
		}


		/// <summary>
		/// Copies the ANSI text at the returned pointer into a managed string;
		/// Marshal.PtrToStringAnsi returns null when the pointer is IntPtr.Zero. The five directory
		/// getters below follow the same pattern.
		/// </summary>
		public static string GetReaderDir()
		{
			IntPtr Ptr = TORRADOR.Readers.Interop.LowLevelAPI.GetReaderDir();
			return Marshal.PtrToStringAnsi(Ptr);
		}
		public static string GetExeDir()
		{
			IntPtr Ptr = TORRADOR.Readers.Interop.LowLevelAPI.GetExeDir();
			return Marshal.PtrToStringAnsi(Ptr);
		}
		public static string GetBinDir()
		{
			IntPtr Ptr = TORRADOR.Readers.Interop.LowLevelAPI.GetBinDir();
			return Marshal.PtrToStringAnsi(Ptr);
		}
		public static string GetConfigDir()
		{
			IntPtr Ptr = TORRADOR.Readers.Interop.LowLevelAPI.GetConfigDir();
			return Marshal.PtrToStringAnsi(Ptr);
		}
		public static string GetPluginDir()
		{
			IntPtr Ptr = TORRADOR.Readers.Interop.LowLevelAPI.GetPluginDir();
			return Marshal.PtrToStringAnsi(Ptr);
		}
		public static string GetDataDir()
		{
			IntPtr Ptr = TORRADOR.Readers.Interop.LowLevelAPI.GetDataDir();
			return Marshal.PtrToStringAnsi(Ptr);
		}

		/// <summary>
		/// Every struct is passed by ref, so the native call writes directly into the caller's
		/// variables. The Initialise and Save variants below take seven structs and have no
		/// DirtDetectSet.
		/// </summary>
		public static ErrorCode LoadCameraImageSettings(ref CameraSettings aCameraSettings, ref DocDetectSettings aDocDetectSettings, ref DocPositionSettings aDocPosSettings, ref ImgSettings aImageSettings, ref PhotoSettings aPhotoSettings, ref OCRSettings aOcrSettings, ref OCRUserSettings aOcrUserSettings, ref DirtDetectSet aDirtDetectSettings)
		{
			return Interop.LowLevelAPI.LoadCameraImageSettings(ref aCameraSettings, ref aDocDetectSettings, ref aDocPosSettings, ref aImageSettings, ref aPhotoSettings, ref aOcrSettings, ref aOcrUserSettings, ref aDirtDetectSettings);
		}

		/// <summary>
		/// Same as LoadCameraImageSettings but with a second DocPositionSettings for side two.
		/// </summary>
		public static ErrorCode LoadCameraImageSettingsTwoSided(ref CameraSettings aCameraSettings, ref DocDetectSettings aDocDetectSettings, ref DocPositionSettings aDocPosSettings, ref DocPositionSettings aDocPosSettingsSide2, ref ImgSettings aImageSettings, ref PhotoSettings aPhotoSettings, ref OCRSettings aOcrSettings, ref OCRUserSettings aOcrUserSettings, ref DirtDetectSet aDirtDetectSettings)
		{
			return Interop.LowLevelAPI.LoadCameraImageSettingsTwoSided(ref aCameraSettings, ref aDocDetectSettings, ref aDocPosSettings, ref aDocPosSettingsSide2, ref aImageSettings, ref aPhotoSettings, ref aOcrSettings, ref aOcrUserSettings, ref aDirtDetectSettings);
		}

		public static ErrorCode LoadSignalSettings(ref SoundSettings aSoundSettings)
		{
			return Interop.LowLevelAPI.LoadSignalSettings(ref aSoundSettings);
		}

		public static ErrorCode LoadRFSettings(ref RFIDSettings aRFSettings)
		{
			return Interop.LowLevelAPI.LoadRFSettings(ref aRFSettings);
		}

		public static ErrorCode LoadDebugSettings(ref ImageDebug aDebugSettings)
		{
			return Interop.LowLevelAPI.LoadDebugSettings(ref aDebugSettings);
		}

		/// <summary>
		/// Are unused settings - dont use!
		/// </summary>
		public static ErrorCode LoadDataToSendSettings(ref DataSendSet aDataToSendSettings)
		{
			return Interop.LowLevelAPI.LoadDataToSendSettings(ref aDataToSendSettings);
		}

		/// <summary>
		/// Swipe Settings are in the swipe dll in a seperate file so cannot use modules namespace
		/// </summary>
		public static ErrorCode LoadSwipeSettings(ref Swipe.SwipeSettings aSwipeSettings)
		{
			return Interop.LowLevelAPI.LoadSwipeSettings(ref aSwipeSettings);
		}

		public static ErrorCode LoadLoggingSettings(ref LoggingSettings aLoggingSettings)
		{
			return Interop.LowLevelAPI.LoadLoggingSettings(ref aLoggingSettings);
		}

		public static ErrorCode InitialiseCameraImageSettings(ref CameraSettings aCameraSettings, ref DocDetectSettings aDocDetectSettings, ref DocPositionSettings aDocPosSettings, ref ImgSettings aImageSettings, ref PhotoSettings aPhotoSettings, ref OCRSettings aOcrSettings, ref OCRUserSettings aOcrUserSettings)
		{
			return Interop.LowLevelAPI.InitialiseCameraImageSettings(ref aCameraSettings, ref aDocDetectSettings, ref aDocPosSettings, ref aImageSettings, ref aPhotoSettings, ref aOcrSettings, ref aOcrUserSettings);
		}

		public static ErrorCode InitialiseSignalSettings(ref SoundSettings aSoundSettings)
		{
			return Interop.LowLevelAPI.InitialiseSignalSettings(ref aSoundSettings);
		}

		public static ErrorCode InitialiseRFSettings(ref RFIDSettings aRFSettings)
		{
			return Interop.LowLevelAPI.InitialiseRFSettings(ref aRFSettings);
		}

		public static ErrorCode InitialiseDebugSettings(ref ImageDebug aDebugSettings)
		{
			return Interop.LowLevelAPI.InitialiseDebugSettings(ref aDebugSettings);
		}

		/// <summary>
		/// These are unused settings - dont use!
		/// </summary>
		public static ErrorCode InitialiseDataToSendSettings(ref DataSendSet aDataToSendSettings)
		{
			return Interop.LowLevelAPI.InitialiseDataToSendSettings(ref aDataToSendSettings);
		}

		/// <summary>
		/// Swipe Settings are in the swipe dll in a seperate file so cannot use modules namespace
		/// </summary>
		public static ErrorCode InitialiseSwipeSettings(ref Swipe.SwipeSettings aSwipeSettings)
		{
			return Interop.LowLevelAPI.InitialiseSwipeSettings(ref aSwipeSettings);
		}

		public static ErrorCode InitialiseLoggingSettings(ref LoggingSettings aLoggingSettings)
		{
			return Interop.LowLevelAPI.InitialiseLoggingSettings(ref aLoggingSettings);
		}

		/// <summary>
		/// Unlike the load variant, there is no two-sided or dirt-detection counterpart for saving.
		/// </summary>
		public static ErrorCode SaveCameraImageSettings(ref CameraSettings aCameraSettings, ref DocDetectSettings aDocDetectSettings, ref DocPositionSettings aDocPosSettings, ref ImgSettings aImageSettings, ref PhotoSettings aPhotoSettings, ref OCRSettings aOcrSettings, ref OCRUserSettings aOcrUserSettings)
		{
			return Interop.LowLevelAPI.SaveCameraImageSettings(ref aCameraSettings, ref aDocDetectSettings, ref aDocPosSettings, ref aImageSettings, ref aPhotoSettings, ref aOcrSettings, ref aOcrUserSettings);
		}

		public static ErrorCode SaveSignalSettings(ref SoundSettings aSoundSettings)
		{
			return Interop.LowLevelAPI.SaveSignalSettings(ref aSoundSettings);
		}

		public static ErrorCode SaveRFSettings(ref RFIDSettings aRFSettings)
		{
			return Interop.LowLevelAPI.SaveRFSettings(ref aRFSettings);
		}

		public static ErrorCode SaveDebugSettings(ref ImageDebug aDebugSettings)
		{
			return Interop.LowLevelAPI.SaveDebugSettings(ref aDebugSettings);
		}

		/// <summary>
		/// These are unused settings - dont use!
		/// </summary>
		public static ErrorCode SaveDataToSendSettings(ref DataSendSet aDataToSendSettings)
		{
			return Interop.LowLevelAPI.SaveDataToSendSettings(ref aDataToSendSettings);
		}

		/// <summary>
		/// Swipe Settings are in the swipe dll in a seperate file so cannot use modules namespace
		/// </summary>
		public static ErrorCode SaveSwipeSettings(ref Swipe.SwipeSettings aSwipeSettings)
		{
			return Interop.LowLevelAPI.SaveSwipeSettings(ref aSwipeSettings);
		}

		public static ErrorCode SaveLoggingSettings(ref LoggingSettings aLoggingSettings)
		{
			return Interop.LowLevelAPI.SaveLoggingSettings(ref aLoggingSettings);
		}

		/// <summary>
		/// Returns the specified module file version as a string
		/// </summary>
		/// <param name="aModule">The name of the plugin you would like the version number for</param>
		/// <param name="aVersionStr">The version number to return</param>
		public static ErrorCode GetFileVersion(string aModule, out string aVersionStr)
		{
			// Output buffers are sized by retrying. strLen is the StringBuilder capacity offered,
			// and bufflen is whatever length the native call leaves behind.
			ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
			StringBuilder sb;
			int bufflen = 0;
			int strLen = 0;
			bool rerun = false;

			GCHandle ModuleHandle = Interop.Marshaller.CreatePinnedAnsiString(aModule);

			try
			{
				do
				{
					// The first pass offers a capacity of 0, so any non-empty result is expected
					// to come back as ERROR_STRING_BUFFER_TOO_SMALL with a length in bufflen.
					sb = new StringBuilder(strLen);
					rerun = false;
					result = TORRADOR.Readers.Interop.LowLevelAPI.GetFileVersion(ModuleHandle.AddrOfPinnedObject(), sb, ref bufflen);
					if (result == ErrorCode.ERROR_STRING_BUFFER_TOO_SMALL)
					{
						// A retry happens only if the reported length exceeds the capacity just
						// offered. Pass one: strLen 0, bufflen reported 12, so rerun is true and
						// strLen becomes 13. If pass two still reports 12, 13 < 12 is false, the
						// loop stops and the error is returned. This bounds the loop instead of
						// spinning forever.
						rerun = strLen < bufflen;
						strLen = bufflen + 1;
					}
				} while (rerun);

			}
			finally
			{
				Interop.Marshaller.FreeGCHandles(new GCHandle[1] { ModuleHandle });
			}
			// On any non-success code, including a buffer error that stopped the loop, the out
			// string is empty rather than partial.
			if(result== ErrorCode.NO_ERROR_OCCURRED)
			{
				aVersionStr = sb.ToString();
			}
			else
			{
				aVersionStr = string.Empty;
			}

			return result;
		}

		/// <summary>
		///  Returns the versions of all the modules loaded by the currently loaded settings.
		/// </summary>
		/// <param name="aVersionStr">The string to return the the versions from</param>
		public static ErrorCode GetTORRADORReaderVersions(out String aVersionStr)
		{
			// Same grow-and-retry loop as GetFileVersion, without a pinned input string.
			ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
			StringBuilder sb;
			int bufflen = 0;
			int strLen = 0;
			bool rerun = false;
			do
			{
				sb = new StringBuilder(strLen);
				rerun = false;
				result = Interop.LowLevelAPI.GetTORRADORReaderVersions(sb, ref bufflen);
				if (result == ErrorCode.ERROR_STRING_BUFFER_TOO_SMALL)
				{
					rerun = strLen < bufflen;
					strLen = bufflen + 1;
				}
			} while (rerun);
			if (result == ErrorCode.NO_ERROR_OCCURRED)
			{
				aVersionStr = sb.ToString();
			}
			else
			{
				aVersionStr = string.Empty;
			}

			return result;
		}

		/// <summary>
		/// Gets the serial number set for this kit.
		/// </summary>
		/// <param name="aReaderDir">The directory to the reader data area</param>
		/// <param name="aSerialStr">String in which to return the serial number</param>
		public static ErrorCode GetSerialNumber(string aReaderDir, out string aSerialStr)
		{
			// aReaderDir is pinned for every pass of the loop and freed once after the loop ends.
			ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
			StringBuilder sb;
			int bufflen = 0;
			int strLen = 0;
			bool rerun = false;

			GCHandle ReaderDirHandle = Interop.Marshaller.CreatePinnedAnsiString(aReaderDir);

			try
			{
				do
				{
					sb = new StringBuilder(strLen);
					rerun = false;
					result = Interop.LowLevelAPI.GetSerialNumber(ReaderDirHandle.AddrOfPinnedObject(), sb, ref bufflen);
					if (result == ErrorCode.ERROR_STRING_BUFFER_TOO_SMALL)
					{
						rerun = strLen < bufflen;
						strLen = bufflen + 1;
					}
				} while (rerun);

			}
			finally
			{
				Interop.Marshaller.FreeGCHandles(new GCHandle[1] { ReaderDirHandle });
			}

			if (result == ErrorCode.NO_ERROR_OCCURRED)
			{
				aSerialStr = sb.ToString();
			}
			else
			{
				aSerialStr = string.Empty;
			}

			return result;
		}

		/// <summary>
		/// Gets the serial number set for the USB camera.
		/// </summary>
		/// <param name="aSerialNumber">Reference to the serial number</param>
		public static ErrorCode GetCameraSerialNumber(ref int aSerialNumber)
		{
			// The native call writes straight into the caller's int.
			return Interop.LowLevelAPI.GetCameraSerialNumber(ref aSerialNumber);
		}

		/// <summary>
		/// Get the Version for the API
		/// </summary>
		public static int GetAPIVersion()
		{
			return Interop.LowLevelAPI.GetAPIVersion();
		}

		/// <summary>
		/// What is the date and time of the last complilation for the given plugin module
		/// </summary>
		public static ErrorCode GetLastCompile(string aModule, out string aDateStr, out string aTimeStr)
		{
			// Both buffers are retried together, since one call fills the date and the time.
			ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
			StringBuilder DateSB;
			int DateBufflen = 0;
			int DateStrLen = 0;
			StringBuilder TimeSB;
			int TimeBufflen=0;
			int TimeStrLen=0;
			bool rerun = false;

			GCHandle ModuleHandle = Interop.Marshaller.CreatePinnedAnsiString(aModule);
			try
			{
				do
				{
					DateSB = new StringBuilder(DateStrLen);
					TimeSB = new StringBuilder(TimeStrLen);
					rerun = false;
					result = TORRADOR.Readers.Interop.LowLevelAPI.GetLastCompile(ModuleHandle.AddrOfPinnedObject(), DateSB, ref DateBufflen, TimeSB, ref TimeBufflen);
					if (result == ErrorCode.ERROR_STRING_BUFFER_TOO_SMALL)
					{
						// A retry happens if either buffer was reported too small, and both
						// capacities are then set to their reported length plus one. Example: date
						// reported 10 and time 8 on the first pass gives capacities 11 and 9; if
						// neither grows on the next pass, the loop ends.
						rerun = (DateStrLen < DateBufflen || TimeStrLen < TimeBufflen);
						DateStrLen = DateBufflen + 1;
						TimeStrLen = TimeBufflen + 1;
					}
				} while (rerun);
			}
			finally
			{
				Interop.Marshaller.FreeGCHandles(new GCHandle[1] { ModuleHandle });
			}

			if (result == ErrorCode.NO_ERROR_OCCURRED)
			{
				aDateStr = DateSB.ToString();
				aTimeStr = TimeSB.ToString();
			}
			else
			{
				aDateStr = string.Empty;
				aTimeStr = string.Empty;
			}

			return result;
		}

		/// <summary>
		/// Queries information from the given plugin module.
		/// </summary>
		public static ErrorCode GetModuleInfo(string aModule, string aQuery, out string aInfo)
		{
			// Two pinned strings are passed, and the info buffer uses the same bounded
			// grow-and-retry loop.
			ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
			StringBuilder InfoSB;
			int BufferSize = 0;
			int Size = 0;
			bool rerun = false;

			GCHandle ModuleHandle = Interop.Marshaller.CreatePinnedAnsiString(aModule);
			GCHandle QueryHandle = Interop.Marshaller.CreatePinnedAnsiString(aQuery);

			try
			{
				do
				{
					InfoSB = new StringBuilder(Size);
					rerun = false;
					result = TORRADOR.Readers.Interop.LowLevelAPI.GetModuleInfo(ModuleHandle.AddrOfPinnedObject(), QueryHandle.AddrOfPinnedObject(), InfoSB, ref BufferSize);
					if (result == ErrorCode.ERROR_STRING_BUFFER_TOO_SMALL)
					{
						rerun = Size < BufferSize;
						Size = BufferSize + 1;
					}
				}
				while (rerun);
			}
			finally
			{
				// Both handles are freed in one call, which runs even if the native call throws.
				Interop.Marshaller.FreeGCHandles(new GCHandle[2] { ModuleHandle, QueryHandle });
			}

			if(result== ErrorCode.NO_ERROR_OCCURRED)
			{
				aInfo = InfoSB.ToString();
			}
			else
			{
				aInfo = string.Empty;
			}

			return result;
		}
	}
}
