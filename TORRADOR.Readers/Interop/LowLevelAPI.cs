/*
 * Binds managed methods to exports of the native TORRADORReaderLowLevelAPI library, every one
 * cdecl and internal to this assembly. The declarations fall into groups: error and logging
 * handlers, settings structs that each have Load, Initialise and Save calls, directory and version
 * queries, document feed control, image processing and decoder plugins, signals, the contactless
 * chip (RF) and UHF tags. Most processing calls end with the same run of parameters: a blocking
 * flag, a data callback, an opaque aParam, a sequence number and a native event handle. aParam and
 * aSequenceNum match the first two parameters of DataDelegate in name and type. Results and
 * failures come back as ErrorCode, not exceptions.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using TORRADOR.Readers.FullPage;

namespace TORRADOR.Readers.Interop
{
	/// <summary>
	/// P/Invoke declarations of TORRADORReaderLowLevelAPI as the Modules call them
	/// </summary>
	internal sealed class LowLevelAPI
	{
		/// <summary>
		/// The runtime adds the platform's file naming rules to this extension-less name and loads
		/// the library on the first call. Every import in this class reads this constant.
		/// </summary>
		private const string DLL = "TORRADORReaderLowLevelAPI";

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_DestroyCachedData")]
		internal static extern ErrorCode DestroyCachedData();

		/// <summary>
		/// The return is a raw native pointer rather than a marshalled value, so the caller reads
		/// what it points at itself, for example with Marshal.PtrToStructure or a Marshal string
		/// helper.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetHardwareConfig")]
		internal static extern IntPtr GetHardwareConfig();

		/// <summary>
		/// The handler is marshalled as a function pointer. If the library calls it after this
		/// method returns, the managed delegate must still be referenced then, or the garbage
		/// collector may have collected it. aParam is passed through as an opaque pointer.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SetErrorHandler")]
		internal static extern ErrorCode SetErrorHandler(MulticastDelegate aCallback, IntPtr aParam);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SetWarningHandler")]
		internal static extern ErrorCode SetWarningHandler(MulticastDelegate aCallback, IntPtr aParam);

		/// <summary>
		/// aFilename is a pointer to a native string that the caller allocates and keeps valid for
		/// the call; the bool crosses as a 4-byte BOOL.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_InitialiseLogging")]
		internal static extern ErrorCode InitialiseLogging(bool aEnabled, int aLogLevel, int aLogMask, IntPtr aFilename);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ShutdownLogging")]
		internal static extern ErrorCode ShutdownLogging();

		/// <summary>
		/// LoggingSettings is passed as a pointer to a marshalled copy, so its managed layout must
		/// match the native struct exactly.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SetLoggingOptions")]
		internal static extern ErrorCode SetLoggingOptions(ref LoggingSettings aLoggingSettings);

		/// <summary>
		/// The EntryPoint string, not the method name, decides which export is bound. LoadSettings
		/// binds to the LL_-prefixed export, as do InitialiseSettings, GetCameraSerialNumber,
		/// GetAPIVersion and RFAbort below.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LL_LoadSettings")]
		internal static extern ErrorCode LoadSettings(ref ReaderSettings aSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ResetSettingsData")]
		internal static extern ErrorCode ResetSettingsData();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LoadSettingsFromIniFile")]
		internal static extern ErrorCode LoadSettingsFromIniFile(ref ReaderSettings aSettings, IntPtr aIniFilePath);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LL_InitialiseSettings")]
		internal static extern ErrorCode InitialiseSettings(ref ReaderSettings aSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SetRootIniFile")]
		internal static extern ErrorCode SetRootIniFile(IntPtr aRootIniFilePath);

		/// <summary>
		/// The six directory getters return raw pointers to native strings, not managed strings.
		/// The caller converts each with a Marshal string helper that matches the library's
		/// character encoding.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetReaderDir")]
		internal static extern IntPtr GetReaderDir();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetExeDir")]
		internal static extern IntPtr GetExeDir();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetBinDir")]
		internal static extern IntPtr GetBinDir();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetConfigDir")]
		internal static extern IntPtr GetConfigDir();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetPluginDir")]
		internal static extern IntPtr GetPluginDir();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetDataDir")]
		internal static extern IntPtr GetDataDir();

		/// <summary>
		/// Loads the whole camera-side settings group in one call: eight structs, each passed by
		/// reference so the library can write into it. Unlike InitialiseCameraImageSettings and
		/// SaveCameraImageSettings, this call also takes DirtDetectSet.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LoadCameraImageSettings")]
		internal static extern ErrorCode LoadCameraImageSettings(ref CameraSettings aCameraSettings, ref DocDetectSettings aDocDetectSettings, ref DocPositionSettings aDocPosSettings, ref ImgSettings aImageSettings, ref PhotoSettings aPhotoSettings, ref OCRSettings aOcrSettings, ref OCRUserSettings aOcrUserSettings, ref DirtDetectSet aDirtDetectSettings);

		/// <summary>
		/// Adds a second DocPositionSettings straight after the first. Arguments bind by position,
		/// so two refs of the same type swapped in a call still compile but reach the wrong native
		/// parameter.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LoadCameraImageSettingsTwoSided")]
		internal static extern ErrorCode LoadCameraImageSettingsTwoSided(ref CameraSettings aCameraSettings, ref DocDetectSettings aDocDetectSettings, ref DocPositionSettings aDocPosSettings, ref DocPositionSettings aDocPosSettingsSide2, ref ImgSettings aImageSettings, ref PhotoSettings aPhotoSettings, ref OCRSettings aOcrSettings, ref OCRUserSettings aOcrUserSettings, ref DirtDetectSet aDirtDetectSettings);

		/// <summary>
		/// The signal, RF, debug, data-to-send, swipe and logging groups each take a single struct
		/// by reference in their Load, Initialise and Save calls. The swipe struct is a
		/// Modules.Swipe type rather than one from FullPage.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LoadSignalSettings")]
		internal static extern ErrorCode LoadSignalSettings(ref SoundSettings aSoundSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LoadRFSettings")]
		internal static extern ErrorCode LoadRFSettings(ref RFIDSettings aRFSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LoadDebugSettings")]
		internal static extern ErrorCode LoadDebugSettings(ref ImageDebug aDebugSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LoadDataToSendSettings")]
		internal static extern ErrorCode LoadDataToSendSettings(ref DataSendSet aDataToSendSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LoadSwipeSettings")]
		internal static extern ErrorCode LoadSwipeSettings(ref Modules.Swipe.SwipeSettings aSwipeSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LoadLoggingSettings")]
		internal static extern ErrorCode LoadLoggingSettings(ref LoggingSettings aLoggingSettings);

		/// <summary>
		/// Takes seven structs in the same order as LoadCameraImageSettings, without DirtDetectSet;
		/// SaveCameraImageSettings below has the same shape.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_InitialiseCameraImageSettings")]
		internal static extern ErrorCode InitialiseCameraImageSettings(ref CameraSettings aCameraSettings, ref DocDetectSettings aDocDetectSettings, ref DocPositionSettings aDocPosSettings, ref ImgSettings aImageSettings, ref PhotoSettings aPhotoSettings, ref OCRSettings aOcrSettings, ref OCRUserSettings aOcrUserSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_InitialiseSignalSettings")]
		internal static extern ErrorCode InitialiseSignalSettings(ref SoundSettings aSoundSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_InitialiseRFSettings")]
		internal static extern ErrorCode InitialiseRFSettings(ref RFIDSettings aRFSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_InitialiseDebugSettings")]
		internal static extern ErrorCode InitialiseDebugSettings(ref ImageDebug aDebugSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_InitialiseDataToSendSettings")]
		internal static extern ErrorCode InitialiseDataToSendSettings(ref DataSendSet aDataToSendSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_InitialiseSwipeSettings")]
		internal static extern ErrorCode InitialiseSwipeSettings(ref Modules.Swipe.SwipeSettings aSwipeSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_InitialiseLoggingSettings")]
		internal static extern ErrorCode InitialiseLoggingSettings(ref LoggingSettings aLoggingSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SaveCameraImageSettings")]
		internal static extern ErrorCode SaveCameraImageSettings(ref CameraSettings aCameraSettings, ref DocDetectSettings aDocDetectSettings, ref DocPositionSettings aDocPosSettings, ref ImgSettings aImageSettings, ref PhotoSettings aPhotoSettings, ref OCRSettings aOcrSettings, ref OCRUserSettings aOcrUserSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SaveSignalSettings")]
		internal static extern ErrorCode SaveSignalSettings(ref SoundSettings aSoundSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SaveRFSettings")]
		internal static extern ErrorCode SaveRFSettings(ref RFIDSettings aRFSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SaveDebugSettings")]
		internal static extern ErrorCode SaveDebugSettings(ref ImageDebug aDebugSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SaveDataToSendSettings")]
		internal static extern ErrorCode SaveDataToSendSettings(ref DataSendSet aDataToSendSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SaveSwipeSettings")]
		internal static extern ErrorCode SaveSwipeSettings(ref Modules.Swipe.SwipeSettings aSwipeSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SaveLoggingSettings")]
		internal static extern ErrorCode SaveLoggingSettings(ref LoggingSettings aLoggingSettings);

		/// <summary>
		/// aModule is an opaque native pointer. The version text lands in the StringBuilder, and
		/// aVersionLen goes by reference so the library can read the buffer size and update it.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetFileVersion")]
		internal static extern ErrorCode GetFileVersion(IntPtr aModule, StringBuilder aVersion, ref int aVersionLen);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetTORRADORReaderVersions")]
		internal static extern ErrorCode GetTORRADORReaderVersions(StringBuilder aVersions, ref int aVersionsLen);

		/// <summary>
		/// aReaderDir goes in as a pointer to a native string, while the serial text comes back in
		/// the StringBuilder with its length by reference.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetSerialNumber")]
		internal static extern ErrorCode GetSerialNumber(IntPtr aReaderDir, StringBuilder aSerial, ref int aSerialLen);

		/// <summary>
		/// The camera serial number comes back as an int through the ref parameter, not as text.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LL_GetCameraSerialNumber")]
		internal static extern ErrorCode GetCameraSerialNumber(ref int aSerialNumber);

		/// <summary>
		/// The managed name differs from the export it binds, TORRADORReader_LL_GetFileVersion. It
		/// returns a plain int, so it cannot report failure through an ErrorCode.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LL_GetFileVersion")]
		internal static extern int GetAPIVersion();

		/// <summary>
		/// Date and time go into two separate StringBuilders, each with its own length passed by
		/// reference.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetLastCompile")]
		internal static extern ErrorCode GetLastCompile(IntPtr aModule, StringBuilder aDate, ref int aDateLen, StringBuilder aTime, ref int aTimeLen);

		/// <summary>
		/// Both the module and the query are raw pointers the caller supplies; the answer comes
		/// back as text in aInfo.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetModuleInfo")]
		internal static extern ErrorCode GetModuleInfo(IntPtr aModule, IntPtr aQuery, StringBuilder aInfo, ref int aInfoLen);

		/// <summary>
		/// The document feed calls take no arguments. GetDocumentCount returns its count directly
		/// as int rather than through a ref.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_InsertDocument")]
		internal static extern ErrorCode InsertDocument();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_EjectDocument")]
		internal static extern ErrorCode EjectDocument();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ClearDocumentCounter")]
		internal static extern ErrorCode ClearDocumentCounter();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetDocumentCount")]
		internal static extern int GetDocumentCount();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_DocumentProcessingComplete")]
		internal static extern ErrorCode DocumentProcessingComplete();

		/// <summary>
		/// Takes the camera and dirt-detect settings by reference and the reader directory as a
		/// native string pointer. The queries below return bools that cross as 4-byte BOOL values.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImageProcessingInitialise")]
		internal static extern ErrorCode ImageProcessingInitialise(ref CameraSettings aCamSettings, IntPtr aReaderDir, ref DirtDetectSet aDirtDetectSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImageProcessingShutdown")]
		internal static extern ErrorCode ImageProcessingShutdown();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_IsImageProcessingInitialised")]
		internal static extern bool IsImageProcessingInitialised();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_IsImageProcessingActive")]
		internal static extern bool IsImageProcessingActive();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImageProcessingCancelQueue")]
		internal static extern ErrorCode ImageProcessingCancelQueue();

		/// <summary>
		/// aOutputImage goes by reference, so the library writes a pointer to the cropped image
		/// into it. The Ex variant also writes the codeline's position into a Box.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImageCropToCodeline")]
		internal static extern ErrorCode ImageCropToCodeline(IntPtr aInputImage, ref IntPtr aOutputImage);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImageCropToCodelineEx")]
		internal static extern ErrorCode ImageCropToCodelineEx(IntPtr aInputImage, ref IntPtr aOutputImage, ref Box aCodelineLocation);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImageCropToPhoto")]
		internal static extern ErrorCode ImageCropToPhoto(IntPtr aInputImage, ref IntPtr aOutputImage, ref PhotoSettings aSettings);

		/// <summary>
		/// Pointers behind the ref arguments (aTooLight, aDocUpsideDown, aThresholdUsed, aDirtPosn,
		/// the settings and the Box) are valid only until this call returns. In a non-blocking
		/// call, anything produced later can reach managed code only through aDataCallback. The ref
		/// bools cross as 4-byte BOOL values.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImageReadCodeline")]
		internal static extern ErrorCode ImageReadCodeline(bool aBlocking, IntPtr aInputImage, bool aVisibleLight, ref OCRSettings aOCRSettings, ref OCRUserSettings aOCRUserSettings, ref Box aDocPosition, ref bool aTooLight, ref bool aDocUpsideDown, ref int aThresholdUsed, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent, ref ImgSettings aImgSettings, ref DocPositionSettings aDocPosSettings, ref int aDirtPosn);

		/// <summary>
		/// Same as ImageReadCodeline with a trailing ref Box that receives the codeline location.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImageReadCodelineEx")]
		internal static extern ErrorCode ImageReadCodelineEx(bool aBlocking, IntPtr aInputImage, bool aVisibleLight, ref OCRSettings aOCRSettings, ref OCRUserSettings aOCRUserSettings, ref Box aDocPosition, ref bool aTooLight, ref bool aDocUpsideDown, ref int aThresholdUsed, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent, ref ImgSettings aImgSettings, ref DocPositionSettings aDocPosSettings, ref int aDirtPosn, ref Box aCodelineLocation);

		/// <summary>
		/// Extends ImageReadCodeline with the rear image pointer and a ref bool, appended after
		/// aDirtPosn.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImageReadCodelineTwoSided")]
		internal static extern ErrorCode ImageReadCodelineTwoSided(bool aBlocking, IntPtr aInputImage, bool aVisibleLight, ref OCRSettings aOCRSettings, ref OCRUserSettings aOCRUserSettings, ref Box aDocPosition, ref bool aTooLight, ref bool aDocUpsideDown, ref int aThresholdUsed, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent, ref ImgSettings aImgSettings, ref DocPositionSettings aDocPosSettings, ref int aDirtPosn, IntPtr aInputImageRear, ref bool aDocRearSide);

		/// <summary>
		/// Combines the two-sided tail with the trailing codeline-location Box, in that order.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImageReadCodelineTwoSidedEx")]
		internal static extern ErrorCode ImageReadCodelineTwoSidedEx(bool aBlocking, IntPtr aInputImage, bool aVisibleLight, ref OCRSettings aOCRSettings, ref OCRUserSettings aOCRUserSettings, ref Box aDocPosition, ref bool aTooLight, ref bool aDocUpsideDown, ref int aThresholdUsed, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent, ref ImgSettings aImgSettings, ref DocPositionSettings aDocPosSettings, ref int aDirtPosn, IntPtr aInputImageRear, ref bool aDocRearSide, ref Box aCodelineLocation);

		/// <summary>
		/// The check result comes back as an int through aResult, separate from the ErrorCode of
		/// the call itself.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImagePerformSecurityCheck")]
		internal static extern ErrorCode ImagePerformSecurityCheck(IntPtr aBitmap, IntPtr aCodeline, ref int aResult);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ValidateCheckDigits")]
		internal static extern ErrorCode ValidateCheckDigits(IntPtr aCodeline, ref int aResult);

		/// <summary>
		/// Both buffers belong to the caller: aInBufferLen goes by value, and aOutBufferLen by
		/// reference so the library can read the output capacity and write back a length.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImageConvertFormat")]
		internal static extern ErrorCode ImageConvertFormat(int aDestinationFormat, IntPtr aInBuffer, int aInBufferLen, IntPtr aOutBuffer, ref int aOutBufferLen);

		/// <summary>
		/// aGammaValue crosses as a 32-bit float and the other numeric options as ints, while the
		/// settings structs and the document Box go by reference.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImagePostProcessImage")]
		internal static extern ErrorCode ImagePostProcessImage(bool aBlocking, IntPtr aInputImage, int aLight, int aLightingBanks, bool aColour, int aOperations, int aDMQuality, int aCorrectionMatrix, float aGammaValue, ref CameraSettings aSettings, ref DocDetectSettings aDocDetectSettings, ref Box aDocPosition, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent, ref DocPositionSettings aDocPosSettings);

		/// <summary>
		/// The two-sided form takes a Box and a DocPositionSettings for each side, with the side-2
		/// argument placed after its side-1 partner.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImagePostProcessImageTwoSided")]
		internal static extern ErrorCode ImagePostProcessImageTwoSided(bool aBlocking, IntPtr aInputImage, int aLight, int aLightingBanks, bool aColour, int aOperations, int aDMQuality, int aCorrectionMatrix, float aGammaValue, ref CameraSettings aSettings, ref DocDetectSettings aDocDetectSettings, ref Box aDocPosition, ref Box aDocPositionSide2, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent, ref DocPositionSettings aDocPosSettings, ref DocPositionSettings aDocPosSettingsSide2);

		/// <summary>
		/// aDecoderHandle goes by reference so the library writes the loaded decoder's handle into
		/// it. That handle is what ImagePluginUnload, ImagePluginDecode,
		/// ImagePluginGetImageSettings and ImagePluginGetRequiredImages take.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImagePluginLoad")]
		internal static extern ErrorCode ImagePluginLoad(IntPtr aFileName, IntPtr aIniFileDir, ref IntPtr aDecoderHandle, IntPtr aMSDPath);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImagePluginUnload")]
		internal static extern ErrorCode ImagePluginUnload(IntPtr aDecoderHandle);

		/// <summary>
		/// aSkipCallback has the shape of SkipPluginDelegate. Like aDataCallback, it must stay
		/// referenced for as long as a non-blocking decode may still call it.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImagePluginDecode")]
		internal static extern ErrorCode ImagePluginDecode(bool aBlocking, IntPtr aDecoderHandle, IntPtr aInputImage, IntPtr aDocumentCodeline, int aImageId, IntPtr aDecoderInfoName, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent, MulticastDelegate aSkipCallback);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImagePluginGetImageSettings")]
		internal static extern ErrorCode ImagePluginGetImageSettings(IntPtr aDecoderHandle, ref ImageSettings aImageSettings, int aIndex);

		/// <summary>
		/// The image names are written into the StringBuilder, and aImageNamesLen, passed by value,
		/// is the only size the library is given.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_ImagePluginGetRequiredImages")]
		internal static extern ErrorCode ImagePluginGetRequiredImages(IntPtr aDecoderHandle, IntPtr aDecoderInfoName, StringBuilder aImageNames, int aImageNamesLen);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_CollectQAMeasurements")]
		internal static extern ErrorCode CollectQAMeasurements(bool aBlocking, IntPtr aInputImage, ref OCRSettings aOCRSettings, ref OCRUserSettings aOCRUserSettings, ref Box aDocPosition, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent, ref ImgSettings aImgSettings);

		/// <summary>
		/// Both locations go in as pointers to native strings. SignalEvent and SoundEvent take the
		/// sound settings with the Signal, and LedEvent takes the Signal alone.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SignalInitialise")]
		internal static extern ErrorCode SignalInitialise(IntPtr aFileLocations, IntPtr aWavFileLocation);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SignalShutdown")]
		internal static extern ErrorCode SignalShutdown();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_IsSignalInitialised")]
		internal static extern bool IsSignalInitialised();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SignalEvent")]
		internal static extern ErrorCode SignalEvent(ref SoundSettings aSoundSettings, Signal aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LedEvent")]
		internal static extern ErrorCode LedEvent(Signal aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_SoundEvent")]
		internal static extern ErrorCode SoundEvent(ref SoundSettings aSoundSettings, Signal aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_BGRSoundBuzzer")]
		internal static extern ErrorCode BGRSoundBuzzer(bool aTurnOn);

		/// <summary>
		/// aBacStringCallback has the shape of BacDelegate, whose chip-removed flag is a ref byte
		/// rather than a bool. aStartSuspended pairs with IsRFSuspended, RFResume and RFSuspend
		/// below.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFInitialise")]
		internal static extern ErrorCode RFInitialise(ref RFIDSettings aSettings, MulticastDelegate aBacStringCallback, MulticastDelegate aRFProgressCallback, bool aMRZDataRequiredFieldsOnly, bool aStartSuspended, IntPtr aParam);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFShutdown")]
		internal static extern ErrorCode RFShutdown();

		/// <summary>
		/// Binds the RFIDCancelQueue export under a shorter managed name.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFIDCancelQueue")]
		internal static extern ErrorCode RFCancelQueue();

		/// <summary>
		/// Binds the LL_RFAbort export of this library, which is separate from HighLevelAPI.RFAbort
		/// and its TORRADORReader_RFAbort export in the other library.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_LL_RFAbort")]
		internal static extern ErrorCode RFAbort();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_IsRFInitialised")]
		internal static extern bool IsRFInitialised();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_IsRFSuspended")]
		internal static extern bool IsRFSuspended();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFResume")]
		internal static extern ErrorCode RFResume();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFSuspend")]
		internal static extern ErrorCode RFSuspend();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_IsRFActive")]
		internal static extern bool IsRFActive();

		/// <summary>
		/// The count comes back as int. aReaderIndex in RFGetReaderInfo, RFOpen, RFWaitForOpen and
		/// RFWaitForRemoval selects one reader.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFGetReaderCount")]
		internal static extern int RFGetReaderCount();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFGetReaderInfo")]
		internal static extern ErrorCode RFGetReaderInfo(bool aBlocking, int aReaderIndex, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFUpdateSettings")]
		internal static extern ErrorCode RFUpdateSettings(ref RFProcessSettings aSettings);

		/// <summary>
		/// aBacString is a pointer to a native string. AntennaMode crosses as its underlying
		/// integer, and aChipOpenedCallback must stay referenced while a non-blocking open may call
		/// it.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFOpen")]
		internal static extern ErrorCode RFOpen(bool aBlocking, IntPtr aBacString, Modules.RF.AntennaMode aAntennaMode, int aMaxAPDUAttempts, int aDefaultChipBaudRate, bool aSelectLDSApplication, MulticastDelegate aChipOpenedCallback, IntPtr aParam, IntPtr aEvent, int aReaderIndex);

		/// <summary>
		/// Matches RFOpen except that aTimeoutMillisecs sits between aSelectLDSApplication and the
		/// callback, so the argument order differs from RFOpen at that point.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFWaitForOpen")]
		internal static extern ErrorCode RFWaitForOpen(bool aBlocking, IntPtr aBacString, Modules.RF.AntennaMode aAntennaMode, int aMaxAPDUAttempts, int aDefaultChipBaudRate, bool aSelectLDSApplication, int aTimeoutMillisecs, MulticastDelegate aChipOpenedCallback, IntPtr aParam, IntPtr aEvent, int aReaderIndex);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFWaitForRemoval")]
		internal static extern ErrorCode RFWaitForRemoval(bool aBlocking, int aTimeoutMillisecs, MulticastDelegate aChipRemovedCallback, IntPtr aParam, IntPtr aEvent, int aReaderIndex);

		/// <summary>
		/// RFItem picks what to fetch. RFValidateDataGroup and RFDecodeDataGroup below take the
		/// same arguments.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFGetFile")]
		internal static extern ErrorCode RFGetFile(bool aBlocking, Modules.RF.RFItem aItem, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFValidateDataGroup")]
		internal static extern ErrorCode RFValidateDataGroup(bool aBlocking, Modules.RF.RFItem aItem, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFDecodeDataGroup")]
		internal static extern ErrorCode RFDecodeDataGroup(bool aBlocking, Modules.RF.RFItem aItem, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		/// <summary>
		/// These chip queries carry no item: only the blocking flag, the data callback, aParam, the
		/// sequence number and the event handle.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFValidateSignature")]
		internal static extern ErrorCode RFValidateSignature(bool aBlocking, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFValidateSignedAttributes")]
		internal static extern ErrorCode RFValidateSignedAttributes(bool aBlocking, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFGetAirBaudRate")]
		internal static extern ErrorCode RFGetAirBaudRate(bool aBlocking, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFGetBACStatus")]
		internal static extern ErrorCode RFGetBACStatus(bool aBlocking, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFGetChipId")]
		internal static extern ErrorCode RFGetChipId(bool aBlocking, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFResetPassport")]
		internal static extern ErrorCode RFResetPassport();

		/// <summary>
		/// The APDU and response buffers both belong to the caller. aResponseBufferLen goes by
		/// reference so the library can read the capacity and write back a length, and no callback
		/// is involved.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFSendAPDU")]
		internal static extern ErrorCode RFSendAPDU(bool aBlocking, IntPtr aAPDU, int aAPDULen, IntPtr aResponseBuffer, ref int aResponseBufferLen, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFCheckActiveAuthentication")]
		internal static extern ErrorCode RFCheckActiveAuthentication(bool aBlocking, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFValidateDocSignerCert")]
		internal static extern ErrorCode RFValidateDocSignerCert(bool aBlocking, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFGetChipApduTime")]
		internal static extern ErrorCode RFGetChipApduTime(bool aBlocking, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFGetChipBytesRead")]
		internal static extern ErrorCode RFGetChipBytesRead(bool aBlocking, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFGetChipAuthenticationStatus")]
		internal static extern ErrorCode RFGetChipAuthenticationStatus(bool aBlocking, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFGetTerminalAuthenticationStatus")]
		internal static extern ErrorCode RFGetTerminalAuthenticationStatus(bool aBlocking, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNum, IntPtr aEvent);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFSetSignRequestCallback")]
		internal static extern ErrorCode RFSetSignRequestCallback(MulticastDelegate aSignRequestCallback);

		/// <summary>
		/// Takes an event callback instead of a data callback, with no sequence number.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_RFPowerOff")]
		internal static extern ErrorCode RFPowerOff(bool aBlocking, MulticastDelegate aEventCallback, IntPtr aParam, IntPtr aEvent);

		/// <summary>
		/// UHFInitialise takes its settings by reference. The UHF calls below name their sequence
		/// parameter aSequenceNumber and take an aEventCallback after the event handle.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_UHFInitialise")]
		internal static extern ErrorCode UHFInitialise(ref UHFSettings aUHFSettings);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_UHFShutdown")]
		internal static extern ErrorCode UHFShutdown();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_UHFIsInitialised")]
		internal static extern bool UHFIsInitialised();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_UHFGetEPC")]
		internal static extern ErrorCode UHFGetEPC(bool aBlocking, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNumber, IntPtr aEvent, MulticastDelegate aEventCallback);

		/// <summary>
		/// aUID is a caller-owned buffer whose length goes as an unsigned 32-bit value.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_UHFGetTagID")]
		internal static extern ErrorCode UHFGetTagID(bool aBlocking, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNumber, IntPtr aEvent, MulticastDelegate aEventCallback, IntPtr aUID, UInt32 aUIDLength);

		/// <summary>
		/// MemoryBank crosses as its underlying integer. Offset and byte count are unsigned 32-bit
		/// values placed before the callbacks.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_UHFGetMemoryBankData")]
		internal static extern ErrorCode UHFGetMemoryBankData(bool aBlocking, Modules.UHF.MemoryBank aMemoryBank, UInt32 aOffset, UInt32 aByteCount, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNumber, IntPtr aEvent, MulticastDelegate aEventCallback, IntPtr aUID, UInt32 aUIDLength);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_UHFGetTagsInField")]
		internal static extern ErrorCode UHFGetTagsInField(bool aBlocking, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNumber, IntPtr aEvent, MulticastDelegate aEventCallback);

		/// <summary>
		/// Unlike UHFGetTagID and UHFGetMemoryBankData, where the UID pair comes last, this call
		/// takes the UID pointer and length before the callbacks.
		/// </summary>
		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_UHFGetMemoryFromMap")]
		internal static extern ErrorCode UHFGetMemoryFromMap(bool aBlocking, IntPtr aUID, UInt32 aUIDLength, MulticastDelegate aDataCallback, IntPtr aParam, int aSequenceNumber, IntPtr aEvent, MulticastDelegate aEventCallback);
	}
}
