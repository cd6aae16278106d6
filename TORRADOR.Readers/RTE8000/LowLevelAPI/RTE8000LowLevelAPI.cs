/*
 * Declares the managed side of the native TORRADORReaderLowLevelAPI library as P/Invoke entry
 * points, grouped into static classes for image processing, RF chip access, LED and sound
 * signalling, and logging and settings. Every extern uses the Cdecl calling convention, and most
 * return RTE8000ErrorCode, so failures arrive as status values rather than exceptions. The image,
 * RF and signalling classes each pair an Initialise with a Shutdown and an IsInitialised query.
 * The externs have no managed body, so nothing here enforces call order; arguments go straight to
 * the native exports. The only managed logic is LogSettingsSize, which measures the marshalled
 * sizes of the settings struct and its fields and sends them to the native logger.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using TORRADOR.Readers.FullPage;
using ANTENNA_MODE = TORRADOR.Readers.Modules.RF.AntennaMode;

namespace RTE8000.LowLevelAPI
{

    /// <summary>
    /// Holds the post-processing option bits and the image-processing externs; all members are
    /// static.
    /// </summary>
    public class ImageProcessing
    {
        /// <summary>
        /// Each PP_ value above PP_NONE is a distinct power of two, so options combine with | into
        /// one int without overlap. For example, PP_DEMOSAIC | PP_CROP | PP_ROTATE is 1 + 8 + 16 =
        /// 25; 25 &amp; PP_CROP is nonzero, while 25 &amp; PP_SMALL is 0. PP_NONE is 0 and sets no
        /// bit.
        /// </summary>
        public const int PP_NONE = 0;
        public const int PP_DEMOSAIC = 1;
        public const int PP_NORMALISE = 2;
        public const int PP_SMALL = 4;
        public const int PP_CROP = 8;
        public const int PP_ROTATE = 16;
        public const int PP_DEBARREL = 32;
        public const int PP_RELOCATEDOCUMENT = 64;

        /// <summary>
        /// The camera settings are passed by ref, so the native side receives a pointer to the
        /// caller's struct rather than a copy. LPStr sends the directory as a null-terminated ANSI
        /// string.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_ImageProcessingInitialise", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode Initialise
        (
        ref CameraSettings aCamSettings,
        [MarshalAs(UnmanagedType.LPStr)]
        string aReaderDir
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_ImageProcessingShutdown", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode Shutdown();

        /// <summary>
        /// Returns a raw byte instead of a bool, so the marshaller does no conversion and the
        /// caller decides how to read the value.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_IsImageProcessingInitialised", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte IsInitialised();

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_IsImageProcessingActive", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte IsActive();

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_ImageProcessingCancelQueue", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode CancelQueue();

        /// <summary>
        /// The output image is passed by ref, so the native side receives the address of the
        /// caller's variable.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_ImageCropToCodeline", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode CropToCodeline
        (
        Bitmap aInputImage,
        ref Bitmap aOutputImage
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_ImageCropToPhoto", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode CropToPhoto
        (
        Bitmap aInputImage,
        ref Bitmap aOutputImage,
        ref PhotoSettings aSettings
        );

        /// <summary>
        /// Parameters are positional and must match the native export exactly. The ref arguments
        /// (position box, too-light and upside-down flags, threshold, dirt position, rear-side
        /// flag) hand the native side addresses it can write results into. aInputImage and
        /// aInputImageRear are raw IntPtr handles.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_ImageReadCodeline", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode ReadCodeline
        (
        byte aBlocking,
        IntPtr aInputImage,
        byte aVisibleLight,
        ref OCRSettings aOCRSettings,
        ref OCRUserSettings aOCRUserSettings,
        ref Box aDocPosition,
        ref byte aTooLight,
        ref byte aDocUpsideDown,
        ref int thresholdUsed,
        MulticastDelegate aDataCallback,
        int aParam,
        int aSequenceNum,
        IntPtr aEvent,
        ref ImgSettings aImgSettings,
        ref DocPositionSettings aDocPosSettings,
        ref int aDirtPosn,
        IntPtr aInputImageRear,
        ref byte aDocRearSide
        );

        /// <summary>
        /// The codeline goes out as an ANSI string, and the check outcome comes back through
        /// aResult, separate from the returned status code.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_ImagePerformSecurityCheck", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode PerformSecurityCheck
        (
        Bitmap aBitmap,
        [MarshalAs(UnmanagedType.LPStr)]
        string aCodeline,
        ref int aResult
        );

        /// <summary>
        /// The returned value is the call status; the digit check outcome is written to aResult. A
        /// caller must read both.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_ValidateCheckDigits", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode ValidateCheckDigits
        (
        [MarshalAs(UnmanagedType.LPStr)]
        string aCodeline,
        ref int aResult
        );

        /// <summary>
        /// LPArray passes only a pointer to each array, so the lengths travel separately. The
        /// caller allocates aOutBuffer and gives its capacity in aOutBufferLen. Because that length
        /// is passed by ref, the native side can write a different value back, which the caller
        /// should use instead of the array length.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_ImageConvertFormat", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode ConvertFormat
        (
        int aDestinationFormat,
        [MarshalAs(UnmanagedType.LPArray)]
        byte[] aInBuffer,
        int aInBufferLen,
        [MarshalAs(UnmanagedType.LPArray)]
        byte[] aOutBuffer,
        ref int aOutBufferLen
        );

        /// <summary>
        /// A single-sided overload that takes one document box and one set of position settings.
        /// aOperations is a plain int, so it can carry a combination of bits such as the PP_ flags,
        /// and the delegate is marshalled as a function pointer.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_ImagePostProcessImage", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode PostProcessImage
        (
        byte aBlocking,
        IntPtr aInputImage,
        int aLight,
        int aLightingBanks,
        byte aColour,
        int aOperations,
        int aDMQuality,
        int aCorrectionMatrix,
        ref CameraSettings aSettings,
        ref DocDetectSettings aDocDetectSettings,
        ref Box aDocPosition,
        MulticastDelegate aDataCallback,
        int aParam,
        int aSequenceNum,
        IntPtr aEvent,
        ref DocPositionSettings aDocPosSettings
        );

        /// <summary>
        /// Shares the managed name with the overload above but binds to a different native export.
        /// C# picks between them by argument list, so passing a second Box and a second
        /// DocPositionSettings selects this two-sided entry point.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_ImagePostProcessImageTwoSided", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode PostProcessImage
        (
        byte aBlocking,
        IntPtr aInputImage,
        int aLight,
        int aLightingBanks,
        byte aColour,
        int aOperations,
        int aDMQuality,
        int aCorrectionMatrix,
        ref CameraSettings aSettings,
        ref DocDetectSettings aDocDetectSettings,
        ref Box aDocPosition,
        ref Box aDocPositionSide2,
        MulticastDelegate aDataCallback,
        int aParam,
        int aSequenceNum,
        IntPtr aEvent,
        ref DocPositionSettings aDocPosSettings,
        ref DocPositionSettings aDocPosSettingsSide2
        );
    }

    /// <summary>
    /// Static externs for the RF chip reader.
    /// </summary>
    public class RFID
    {
        /// <summary>
        /// Both callbacks are marshalled as unmanaged function pointers. If the native side keeps
        /// them after this call returns, the caller must hold a reference to each delegate for that
        /// whole time, or the garbage collector may reclaim it.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFInitialise", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode Initialise
        (
        ref RFIDSettings aTheSettings,
        MulticastDelegate aBACStringCallback,
        MulticastDelegate aRFProgressCallback,
        byte aMRZDataRequiredFieldsOnly,
        byte aStartSuspended,
        IntPtr aParam
        );

        /// <summary>
        /// Follows the same lifetime rule for the certificate delegate as Initialise does for its
        /// callbacks.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFSetCertificateCallback", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode SetCertificateCallback
        (
        MulticastDelegate aCertCallback
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFShutdown", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode Shutdown();

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFUpdateSettings", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode UpdateSettings
        (
        ref RFProcessSettings aRFSettings
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFResetPassport", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode ResetPassport();

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFIDCancelQueue", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode CancelQueue();

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_LL_RFAbort", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode Abort();

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_IsRFInitialised", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte IsInitialised();

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_IsRFActive", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte IsActive();

        /// <summary>
        /// Returns a plain int count rather than an error code. Other RF calls select a reader with
        /// an int aReaderIndex.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFGetReaderCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetReaderCount();

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFGetReaderInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode GetReaderInfo
        (
        byte aBlocking,
        int aReaderIndex,
        MulticastDelegate aDataCallback,
        IntPtr aParam,
        int aSequenceNum,
        IntPtr aEvent
        );

        /// <summary>
        /// Unlike the byte flags elsewhere, aBlocking here is bool, which the default marshaller
        /// sends as a four-byte Win32 BOOL. aBACString has no MarshalAs attribute and so uses the
        /// DllImport default ANSI conversion.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFOpen", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode Open
        (
        bool aBlocking,
        string aBACString,
        ANTENNA_MODE aAntennaMode,
        int aMaxAPDUAttempts,
        int aDefaultChipBaudRate,
        byte aSelectLDSApplication,
        MulticastDelegate aChipOpenedCallback,
        IntPtr aParam,
        IntPtr aEvent,
        int aReaderIndex
        );

        /// <summary>
        /// Takes the same arguments as Open, plus aTimeoutMillisecs placed just before the
        /// callback. Since binding is positional, keep that order if the signature changes.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFWaitForOpen", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode WaitForOpen
        (
        bool aBlocking,
        string aBACString,
        ANTENNA_MODE aAntennaMode,
        int aMaxAPDUAttempts,
        int aDefaultChipBaudRate,
        byte aSelectLDSApplication,
        int aTimeoutMillisecs,
        MulticastDelegate aChipOpenedCallback,
        IntPtr aParam,
        IntPtr aEvent,
        int aReaderIndex
        );

        /// <summary>
        /// Takes a millisecond timeout and a reader index, like WaitForOpen, but no BAC string or
        /// antenna settings.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFWaitForRemoval", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode WaitForRemoval
        (
        bool aBlocking,
        int aTimeoutMillisecs,
        MulticastDelegate aChipOpenedCallback,
        IntPtr aParam,
        IntPtr aEvent,
        int aReaderIndex
        );

        /// <summary>
        /// GetFile, ValidateDataGroup and DecodeDataGroup share one shape: a blocking flag, the
        /// RTE8000_RFItem to act on, then callback, parameter, sequence number and event handle.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFGetFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode GetFile
        (
        byte aBlocking,
        RTE8000_RFItem aItem,
        MulticastDelegate aDataCallback,
        IntPtr aParam,
        int aSequenceNum,
        IntPtr aEvent
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFValidateDataGroup", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode ValidateDataGroup
        (
        byte aBlocking,
        RTE8000_RFItem aItem,
        MulticastDelegate aDataCallback,
        IntPtr aParam,
        int aSequenceNum,
        IntPtr aEvent
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFDecodeDataGroup", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode DecodeDataGroup
        (
        byte aBlocking,
        RTE8000_RFItem aItem,
        MulticastDelegate aDataCallback,
        IntPtr aParam,
        int aSequenceNum,
        IntPtr aEvent
        );

        /// <summary>
        /// This and the calls that follow it, through ValidateDocSignerCert, take no item argument;
        /// each passes only the blocking flag, callback, parameter, sequence number and event
        /// handle.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFValidateSignature", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode ValidateSignature
        (
        byte aBlocking,
        MulticastDelegate aDataCallback,
        IntPtr aParam,
        int aSequenceNum,
        IntPtr aEvent
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFValidateSignedAttributes", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode ValidateSignedAttributes
        (
        byte aBlocking,
        MulticastDelegate aDataCallback,
        IntPtr aParam,
        int aSequenceNum,
        IntPtr aEvent
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFGetAirBaudRate", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode GetAirBaudRate
        (
        byte aBlocking,
        MulticastDelegate aDataCallback,
        IntPtr aParam,
        int aSequenceNum,
        IntPtr aEvent
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFGetBACStatus", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode GetBACStatus
        (
        byte aBlocking,
        MulticastDelegate aDataCallback,
        IntPtr aParam,
        int aSequenceNum,
        IntPtr aEvent
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFGetChipId", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode GetChipId
        (
        byte aBlocking,
        MulticastDelegate aDataCallback,
        IntPtr aParam,
        int aSequenceNum,
        IntPtr aEvent
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFCheckActiveAuthentication", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode CheckActiveAuthentication
        (
        byte aBlocking,
        MulticastDelegate aDataCallback,
        IntPtr aParam,
        int aSequenceNum,
        IntPtr aEvent
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFValidateDocSignerCert", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode ValidateDocSignerCert
        (
        byte aBlocking,
        MulticastDelegate aDataCallback,
        IntPtr aParam,
        int aSequenceNum,
        IntPtr aEvent
        );

        /// <summary>
        /// The APDU and the response buffer are passed as bare pointers, so aAPDULen must not
        /// exceed aAPDU.Length. The caller sizes aResponseBuffer and passes its capacity by ref,
        /// and the native side can update that length.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_RFSendAPDU", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode SendAPDU
        (
        byte aBlocking,
        [MarshalAs(UnmanagedType.LPArray)]
        byte[] aAPDU,
        int aAPDULen,
        [MarshalAs(UnmanagedType.LPArray)]
        byte[] aResponseBuffer,
        ref int aResponseBufferLen,
        int aEvent
        );
    }

    /// <summary>
    /// Externs that raise LED and sound signals, along with the signal enum they take.
    /// </summary>
    public class Signalling
    {
        /// <summary>
        /// The enum marshals as an int, so each member's numeric value is what the native side
        /// receives. Reordering or inserting members changes those values.
        /// </summary>
        public enum Signals
        {
            /// <summary>
            /// Only the first member has an explicit value; each later member counts up by one from
            /// it.
            /// </summary>
            SIGNAL_READ = 0,
            SIGNAL_UPDATE,
            SIGNAL_STANDBY,
            SIGNAL_READERROR,
            SIGNAL_SUCCESS,
            SIGNAL_DOCFOUND,
            SIGNAL_DOCREMOVE,
            SIGNAL_DOCOFFWINDOW,
            SIGNAL_ENDOFDOC,
            SIGNAL_ERROR,
            SIGNAL_NOCONNECT,
            SIGNAL_ENABLED,
            SIGNAL_DISABLED,
            SIGNAL_ASLEEP,
            SIGNAL_POWER,
            SIGNAL_SHUTDOWN,
            SIGNAL_TESTCARD,
            SIGNAL_CUSTOM1,
            SIGNAL_CUSTOM2,
            SIGNAL_CUSTOM3,
            SIGNAL_CUSTOM4,
            SIGNAL_CUSTOM5,
            /// <summary>
            /// Counting from SIGNAL_READ = 0 through SIGNAL_CUSTOM5 = 21 makes SIGNAL_COUNT 22, the
            /// number of real signals before it, so it works as an exclusive upper bound.
            /// </summary>
            SIGNAL_COUNT
        } ;
        /// <summary>
        /// Both locations go out as null-terminated ANSI strings.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_SignalInitialise", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode Initialise
        (
        [MarshalAs(UnmanagedType.LPStr)]
        string aFileLocations,
        [MarshalAs(UnmanagedType.LPStr)]
        string aWavFileLocation
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_SignalShutdown", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode Shutdown();

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_IsSignalInitialised", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte IsInitialised();

        /// <summary>
        /// SignalEvent and SoundEvent take the same arguments, a ref to the sound settings and the
        /// signal, while LedEvent below takes the signal alone.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_SignalEvent", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode SignalEvent
        (
        ref SoundSettings aSoundSettings,
        Signalling.Signals aEvent
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_LedEvent", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode LedEvent
        (
        Signalling.Signals aEvent
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_SoundEvent", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode SoundEvent
        (
        ref SoundSettings aSoundSettings,
        Signalling.Signals aEvent
        );
    }

    /// <summary>
    /// Externs for caches, settings, version and logging, plus a managed helper that reports struct
    /// sizes.
    /// </summary>
    public class Misc
    {
        /// <summary>
        /// Takes a raw IntPtr, so the caller must pass a pointer obtained from the native side.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_DestroyCachedData", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode DestroyCachedData();

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_DestroyCachedObject", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode DestroyCachedObject
        (
        IntPtr aObject
        );

        /// <summary>
        /// Returns a raw int from the native version export, not an error code.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_LL_GetFileVersion", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTE8000_LL_GetAPIVersion();

        /// <summary>
        /// Returns int rather than RTE8000ErrorCode. The settings struct is passed by ref, so the
        /// native side can fill the caller's copy in place.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_LL_LoadSettings", CallingConvention = CallingConvention.Cdecl)]
        public static extern int LoadSettings
        (
        ref RTE8000Settings aTheSettings
        );

        /// <summary>
        /// aEnabled is a byte flag, and the log file name goes out as an ANSI string.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_InitialiseLogging", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode InitialiseLogging
        (
        byte aEnabled,
        int aLogLevel,
        int aLogMask,
        [MarshalAs(UnmanagedType.LPStr)]
        string aFilename
        );

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_ShutdownLogging", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode ShutdownLogging();

        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_SetLoggingOptions", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode SetLoggingOptions
        (
        ref LoggingSettings aLoggingSettings
        );

        /// <summary>
        /// The location and message are separate ANSI strings. LogSettingsSize below calls this
        /// extern unqualified, since it belongs to the same class.
        /// </summary>
        [DllImport("TORRADORReaderLowLevelAPI", EntryPoint = "TORRADORReader_LL_LogMessage", CallingConvention = CallingConvention.Cdecl)]
        public static extern RTE8000ErrorCode LogMessage
        (
        int aLevel,
        int aMask,
        [MarshalAs(UnmanagedType.LPStr)]
        string Location,
        [MarshalAs(UnmanagedType.LPStr)]
        string aMessage
        );

        /// <summary>
        /// The private constructor blocks instantiation; every member is static.
        /// </summary>
        private Misc() { }

        /// <summary>
        /// The struct is passed by value, so the method gets its own copy. Marshal.SizeOf reports
        /// the unmanaged size implied by each type's layout, not the managed object size. These
        /// numbers can be compared with the sizes the native library uses for the same structures.
        /// </summary>
        public static void LogSettingsSize(RTE8000Settings aUnmanagedSettings)
        {
            // The leading newline makes the size lines start on their own line after the "Settings
            // Sizes: " prefix added below.
            string BufferString = "\n";

            // Calling SizeOf on the whole struct gives the total, including any padding between
            // fields, so it can exceed the sum of the field sizes that follow.
            BufferString = BufferString + "RTE8000.Settings: " + Marshal.SizeOf(aUnmanagedSettings) + "\n";
            // Each later line has the form "name: size" plus a newline. A 40-byte camera settings
            // field, for example, yields "RTE8000.Settings.puCameraSettings: 40".
            BufferString = BufferString + "RTE8000.Settings.puCameraSettings: " + Marshal.SizeOf(aUnmanagedSettings.puCameraSettings) + "\n";
            BufferString = BufferString + "RTE8000.Settings.puDocDetectSettings: " + Marshal.SizeOf(aUnmanagedSettings.puDocDetectSettings) + "\n";
            BufferString = BufferString + "RTE8000.Settings.puDocumentPositionSettings: " + Marshal.SizeOf(aUnmanagedSettings.puDocumentPositionSettings) + "\n";
            BufferString = BufferString + "RTE8000.Settings.puImageSettings: " + Marshal.SizeOf(aUnmanagedSettings.puImageSettings) + "\n";
            BufferString = BufferString + "RTE8000.Settings.puPhotoSettings: " + Marshal.SizeOf(aUnmanagedSettings.puPhotoSettings) + "\n";
            BufferString = BufferString + "RTE8000.Settings.puOcrSettings: " + Marshal.SizeOf(aUnmanagedSettings.puOcrSettings) + "\n";
            BufferString = BufferString + "RTE8000.Settings.puOcrUserSettings: " + Marshal.SizeOf(aUnmanagedSettings.puOcrUserSettings) + "\n";
            BufferString = BufferString + "RTE8000.Settings.puSoundSettings: " + Marshal.SizeOf(aUnmanagedSettings.puSoundSettings) + "\n";
            BufferString = BufferString + "RTE8000.Settings.puLedSettings: " + Marshal.SizeOf(aUnmanagedSettings.puLedSettings) + "\n";
            BufferString = BufferString + "RTE8000.Settings.puRFIDSettings: " + Marshal.SizeOf(aUnmanagedSettings.puRFIDSettings) + "\n";
            BufferString = BufferString + "RTE8000.Settings.puImgDebug: " + Marshal.SizeOf(aUnmanagedSettings.puImgDebug) + "\n";
            BufferString = BufferString + "RTE8000.Settings.puDataToSend: " + Marshal.SizeOf(aUnmanagedSettings.puDataToSend) + "\n";
            BufferString = BufferString + "RTE8000.Settings.puLoggingSettings: " + Marshal.SizeOf(aUnmanagedSettings.puLoggingSettings) + "\n";
            BufferString = BufferString + "RTE8000.Settings.puSwipeSettings: " + Marshal.SizeOf(aUnmanagedSettings.puSwipeSettings) + "\n";
            BufferString = BufferString + "RTE8000.Settings.puUHFSettings: " + Marshal.SizeOf(aUnmanagedSettings.puUHFSettings) + "\n";

            // Logs at level 1 with a mask of -1, which sets all 32 bits of the mask argument. The
            // returned status is ignored.
            LogMessage(1, -1, "RTE8000LowLevelAPI.cs LogSettingSize() - ", "Settings Sizes: " + BufferString);
        }
    }


}
