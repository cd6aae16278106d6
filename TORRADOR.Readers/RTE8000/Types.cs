/*
 * Declares the managed mirrors of the reader's native enums, callback signatures and settings
 * structures, so values can cross into and out of unmanaged code by P/Invoke marshalling.
 * RTE8000Settings embeds per-feature structs, among them SoundSettings, UHFSettings and the swipe
 * settings, into one packed block that ends with directory pointers. The enums supply the integer
 * codes carried by those structs and by the callbacks: EventCode values reach RTE8000EventCallback
 * and RTE8000ErrorCode values reach RTE8000ErrorCallback. The packed structs are laid out field by
 * field with no padding, so their field order, field types and fixed array sizes decide every
 * offset native code reads.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

// Streaming callbacks have an extra 'int' passed in as a parameter for
// context.

namespace TORRADOR.Readers.FullPage
{
    ///////////////////////////////////////////////////////////
    //  Sound Settings
    ///////////////////////////////////////////////////////////

    //  Acceptable values for sound modes

    public enum RTE8000SoundMode
    {
        /// <summary>
        /// Each value crosses to native code as the int behind the enum, so the number is what
        /// counts, not the name; SM_NONE is zero, which is also what puMode holds in a default
        /// SoundSettings.
        /// </summary>
        SM_NONE = 0,
        SM_BEEP = 1,
        SM_WAV_SPEECH = 2,               //  Use the prefix <currentdir>\data\sounds_speech\  for the wav files listed here
        SM_WAV_EFFECTS = 3               //  Use the prefix <currentdir>\data\sounds_effects\ for the wav files listed here
    };

    //  Acceptable values for sound Signals

    public enum Signal
    {
        /// <summary>
        /// Each value doubles as an index: SoundSettings.puUseSound has one byte per signal at this
        /// position, and the Freq/Time field pairs in SoundSettings follow the same order, so
        /// SIGNAL_DOCFOUND (5) maps to byte 5 and to the sixth pair. Inserting a value in the
        /// middle renumbers everything after it and puts both out of step.
        /// </summary>
        SIGNAL_READ = 0,
        SIGNAL_UPDATE = 1,
        SIGNAL_STANDBY = 2,
        SIGNAL_READERROR = 3,
        SIGNAL_SUCCESS = 4,
        SIGNAL_DOCFOUND = 5,
        SIGNAL_DOCREMOVE = 6,
        SIGNAL_DOCOFFWINDOW = 7,
        SIGNAL_ENDOFDOC = 8,
        SIGNAL_ERROR = 9,
        SIGNAL_NOCONNECT = 10,
        SIGNAL_ENABLED = 11,
        SIGNAL_DISABLED = 12,
        SIGNAL_ASLEEP = 13,
        SIGNAL_POWER = 14,
        SIGNAL_SHUTDOWN = 15,
        SIGNAL_TESTCARD = 16,
        SIGNAL_CUSTOM1 = 17,
        SIGNAL_CUSTOM2 = 18,
        SIGNAL_CUSTOM3 = 19,
        SIGNAL_CUSTOM4 = 20,
        SIGNAL_CUSTOM5 = 21,
        /// <summary>
        /// SoundSettings uses this value as the SizeConst of puUseSound, so raising it grows the
        /// marshalled byte array; a new signal also needs its own Freq/Time pair in SoundSettings
        /// to keep the one-pair-per-signal order.
        /// </summary>
        SIGNAL_COUNT = 22              //  The Maximum number of Sounds - frequency and time.  Ensure to keep this at the end
    };

    /// <summary>
    /// Packed with no padding: a four-byte mode, then 22 inline flag bytes, then 22 Freq/Time Int32
    /// pairs, giving 4 + 22 + 44 × 4 = 202 bytes in all. When the struct is marshalled, puUseSound
    /// must hold SIGNAL_COUNT elements; an array shorter than that makes the marshaller throw
    /// rather than pad.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, Pack = 1 )]
    public struct SoundSettings
    {
        public RTE8000SoundMode puMode;
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = (int)Signal.SIGNAL_COUNT )]
        public byte[] puUseSound;
        /// <summary>
        /// Pairs run in Signal order starting with SIGNAL_READ, and each Freq field is matched with
        /// the Time field directly after it.
        /// </summary>
        public Int32 puFreqSignalRead;
        public Int32 puTimeSignalRead;
        public Int32 puFreqSignalUpdate;
        public Int32 puTimeSignalUpdate;
        public Int32 puFreqSignalStandby;
        public Int32 puTimeSignalStandby;
        public Int32 puFreqSignalReadError;
        public Int32 puTimeSignalReadError;
        public Int32 puFreqSignalSuccess;
        public Int32 puTimeSignalSuccess;
        public Int32 puFreqSignalDocFound;
        public Int32 puTimeSignalDocFound;
        public Int32 puFreqSignalDocRemove;
        public Int32 puTimeSignalDocRemove;
        public Int32 puFreqSignalDocOffWindow;
        public Int32 puTimeSignalDocOffWindow;
        public Int32 puFreqSignalEndOfDoc;
        public Int32 puTimeSignalEndOfDoc;
        public Int32 puFreqSignalError;
        public Int32 puTimeSignalError;
        public Int32 puFreqSignalNoConnect;
        public Int32 puTimeSignalNoConnect;
        public Int32 puFreqSignalEnabled;
        public Int32 puTimeSignalEnabled;
        public Int32 puFreqSignalDisabled;
        public Int32 puTimeSignalDisabled;
        public Int32 puFreqSignalAsleep;
        public Int32 puTimeSignalAsleep;
        public Int32 puFreqSignalPower;
        public Int32 puTimeSignalPower;
        public Int32 puFreqSignalShutdown;
        public Int32 puTimeSignalShutdown;
        public Int32 puFreqSignalTestCard;
        public Int32 puTimeSignalTestCard;
        public Int32 puFreqSignalCustom1;
        public Int32 puTimeSignalCustom1;
        public Int32 puFreqSignalCustom2;
        public Int32 puTimeSignalCustom2;
        public Int32 puFreqSignalCustom3;
        public Int32 puTimeSignalCustom3;
        public Int32 puFreqSignalCustom4;
        public Int32 puTimeSignalCustom4;
        public Int32 puFreqSignalCustom5;
        public Int32 puTimeSignalCustom5;
    };

    ///////////////////////////////////////////////////////////
    //  Image formats
    ///////////////////////////////////////////////////////////

    public enum ImageFormats
    {
        /// <summary>
        /// The values are sparse and must be passed exactly as listed; they do not form a
        /// contiguous range that can be iterated or range-checked.
        /// </summary>
        RTE_GDIPLUSBITMAP = 0,
        RTE_BMP = 6,
        RTE_JPEG = 10,
        RTE_PNG = 75,
        RTE_JPEG2000 = 163
    };
}

namespace RTE8000
{
    ///////////////////////////////////////////////////////////
    //  Result values
    ///////////////////////////////////////////////////////////

    public enum TriState
    {
        /// <summary>
        /// A three-way outcome rather than a boolean: zero means the step was not performed, so a
        /// default-initialised value reads as neither success nor failure. Compare against the
        /// named values instead of testing for non-zero.
        /// </summary>
        TS_FAILURE = -1,
        TS_NOT_PERFORMED = 0,
        TS_SUCCESS = 1
    };

    /// <summary>
    /// Zero is INVALID, so a default value never reads as valid. A caller testing for a good result
    /// has to accept both 1 and 2, and must keep 3 and 4 distinct from 0.
    /// </summary>
    public enum ValidationCode
    {
        INVALID = 0,
        VALID = 1,
        VALID_WITH_REVOKED_CERT = 2,
        NO_DSC_LOADED = 3,
        NO_CSC_LOADED = 4
    };

    ///////////////////////////////////////////////////////////
    //  Error Codes
    ///////////////////////////////////////////////////////////

    public enum RTE8000ErrorCode
    {
        /// <summary>
        /// Zero is the only value that means no error. Codes 0 to 145 are numbered consecutively
        /// and NUM_ERROR_CODES (146) counts them, NO_ERROR_OCCURRED included, while
        /// ERROR_MISMATCH_IN_AN_ENUM sits at 147, outside that count.
        /// </summary>
        NO_ERROR_OCCURRED = 0,
        UNKNOWN_ERROR_OCCURRED = 1,
        ERROR_FEATURE_NOT_ENABLED = 2,
        ERROR_FEATURE_NOT_SUPPORTED = 3,
        ERROR_NOT_INITIALISED = 4,
        ERROR_ALREADY_INITIALISED = 5,
        ERROR_INITIALISATION_FAILED = 6,
        ERROR_DEVICE_SUSPENDED = 7,
        ERROR_DEVICE_ALREADY_IN_USE = 8,
        ERROR_READER_NOT_CONNECTED = 9,
        ERROR_UNKNOWN_DATA_FORMAT = 10,
        ERROR_FILE_DOES_NOT_EXIST = 11,
        ERROR_READING_FILE = 12,
        ERROR_WRITING_FILE = 13,
        ERROR_CANNOT_OBTAIN_VERSION = 14,
        ERROR_CANNOT_OBTAIN_MODULE_INFO = 15,
        ERROR_CANNOT_LOCATE_SERIAL = 16,
        ERROR_LOADING_DLL = 17,
        ERROR_NO_ROOT_INI_FILE = 18,
        ERROR_INVALID_CUSTOM_SETTINGS_PATH = 19,
        ERROR_INVALID_CONFIG_FILE_FORMAT = 20,
        ERROR_OS_ERROR = 21,
        ERROR_ALLOCATING_MEMORY = 22,
        ERROR_PARAMETER_INVALID = 23,
        ERROR_INDEX_OUT_OF_BOUNDS = 24,
        ERROR_STRING_BUFFER_TOO_SMALL = 25,
        ERROR_DATA_BUFFER_TOO_SMALL = 26,
        ERROR_IMAGE_TOO_SMALL = 27,
        ERROR_IMAGE_WRONG_FORMAT = 28,
        ERROR_IMAGE_LOCKBITS_FAILED = 29,
        ERROR_TIMED_OUT = 30,
        ERROR_CURRENTLY_IN_USE = 31,
        ERROR_OPERATION_CANCELLED = 32,
        ERROR_ALREADY_STARTED = 33,
        ERROR_NOT_STARTED = 34,
        ERROR_CAMERA_NOT_FOUND = 35,
        ERROR_OPENING_CAMERA = 36,
        ERROR_CAMERA_DRIVER_ERROR = 37,
        ERROR_PREVIOUS_CAMERA_DRIVER_ERROR = 38,
        ERROR_CAMERA_AND_SETTINGS_MISMATCH = 39,
        ERROR_WRONG_SIZE_SETTINGS_BUFFER = 40,
        ERROR_USB1_NOT_SUPPORTED = 41,
        ERROR_INCORRECT_DRIVERS = 42,
        ERROR_GPIO = 43,
        ERROR_RF_DEVICE_NOT_FOUND = 44,
        ERROR_UNRECOGNISED_DEVICE = 45,
        ERROR_DEVICE_NOT_PRESENT = 46,
        ERROR_CANNOT_DISABLE_DEVICE = 47,
        ERROR_CANNOT_ENABLE_DEVICE = 48,
        ERROR_VOLUME_MISSING = 49,
        ERROR_NO_AVAILABLE_DRIVES = 50,
        ERROR_CANNOT_GET_DEVICE_DETAILS = 51,
        ERROR_UNKNOWN_USB_REPORT = 52,
        ERROR_GETTING_USB_VALUE = 53,
        ERROR_RF_BIOCHIP_DEAD = 54,
        ERROR_RF_INVALID_DATAGROUP = 55,
        ERROR_RF_SELECT_APP_FAILED = 56,
        ERROR_RF_DG_NOT_PRESENT = 57,
        ERROR_RF_GET_DATA_ITEM_FAILED = 58,
        ERROR_RF_VALIDATE_DATA_ITEM_FAILED = 59,
        ERROR_RF_DECODE_DATA_ITEM_FAILED = 60,
        ERROR_RF_BAC_FAILURE = 61,
        ERROR_RF_ACTIVE_AUTHENTICATION_FAILURE = 62,
        ERROR_RF_SIGNED_ATTRS_FAILED = 63,
        ERROR_RF_SIGNATURE_FAILED = 64,
        ERROR_RF_READER_DEAD = 65,
        ERROR_RF_APDU_NO_TAG_IN_FIELD = 66,
        ERROR_RF_APDU_NO_RESPONSE = 67,
        ERROR_RF_APDU_CRC_FAILURE = 68,
        ERROR_RF_APDU_GENERAL_FAILURE = 69,
        ERROR_RF_APDU_ERR_RESPONSE = 70,
        ERROR_RF_APDU_UNKNOWN_COMMAND = 71,
        ERROR_RF_APDU_OP_MODE_FAILURE = 72,
        ERROR_RF_APDU_PARAM_OUT_OF_RANGE = 73,
        ERROR_RF_APDU_ACCESS_DENIED = 74,
        ERROR_RF_APDU_UNKNOWN_ERROR = 75,
        ERROR_RF_DECODE_EF_COM_FAILURE = 76,
        ERROR_RF_DECODE_EF_SOD_FAILURE = 77,
        ERROR_RF_CHIP_AUTHENTICATION_FAILED = 78,
        ERROR_RF_CERTS_LOAD_FAILED = 79,
        ERROR_RF_TERMINAL_AUTHENICATION_FAILED = 80,
        ERROR_RF_UNAUTHORISED_SENSITIVE_DG = 81,
        ERROR_RF_NO_CHIP_SELECTED = 82,
        ERROR_RF_ABORTED = 83,
        ERROR_RF_READER_INDEX_UNKNOWN = 84,
        ERROR_OPENING_COM_PORT = 85,
        ERROR_SETTING_COM_PORT_TIMEOUTS = 86,
        ERROR_SETTING_COM_PORT = 87,
        ERROR_CLOSING_COM_PORT = 88,
        ERROR_READING_COM_PORT = 89,
        ERROR_WRITING_COM_PORT = 90,
        ERROR_CONNECTING_DEVICE = 91,
        ERROR_DISCONNECTING_DEVICE = 92,
        ERROR_SWIPE_READER_NOT_CONNECTED = 93,
        ERROR_MSR_NOT_CONNECTED = 94,
        ERROR_SW_UNKNOWN_PROTOCOL = 95,
        ERROR_SW_NO_SERIAL_DATA = 96,
        ERROR_SW_COMMAND_PARAMETER_INVALID = 97,
        ERROR_SW_UNKNOWN_PROTOCOL_COMMAND = 98,
        ERROR_SW_BAD_CHARACTER = 99,
        ERROR_SW_CANNOT_PROCESS_COMMANDS = 100,
        ERROR_SW_INVALID_PROTOCOL_COMMAND = 101,
        ERROR_SW_PROTOCOL_COMMAND_FAILED = 102,
        ERROR_SW_COMMAND_NOT_ACKNOWLEDGED = 103,
        ERROR_SW_RTE_SOH_MISSING = 104,
        ERROR_SW_RTE_INCORRECT_MESSAGE_LENGTH = 105,
        ERROR_SW_RTE_STX_MISSING = 106,
        ERROR_SW_RTE_ETX_MISSING = 107,
        ERROR_SW_RTE_NO_MESSAGE_CONTENT = 108,
        ERROR_SW_RTE_BAD_MESSAGE_CHECKSUM = 109,
        ERROR_SW_RTE_BAD_TRACK_CHECKSUM = 110,
        ERROR_SW_RTE_BAD_BLOCK_CHECKSUM = 111,
        ERROR_SW_RTE_QA_STX_MISSING = 112,
        ERROR_SW_RTE_QA_ETX_MISSING = 113,
        ERROR_SW_RTE_QA_NO_MESSAGE_CONTENT = 114,
        ERROR_SW_RTE_QA_INCORRECT_LINE_COUNT = 115,
        ERROR_SW_RTE_QA_INCORRECT_PARAM_COUNT = 116,
        ERROR_SW_MUSE_STX_MISSING = 117,
        ERROR_SW_MUSE_ETX_MISSING = 118,
        ERROR_SW_MUSE_NO_MESSAGE_CONTENT = 119,
        ERROR_SW_MUSE_UNKNOWN_DEVICE_TYPE = 120,
        ERROR_SW_MUSE_BAD_CRC16 = 121,
        ERROR_SW_CUTE_SOD_MISSING = 122,
        ERROR_SW_CUTE_STX_MISSING = 123,
        ERROR_SW_CUTE_ETX_MISSING = 124,
        ERROR_SW_CUTE_EOD_MISSING = 125,
        ERROR_SW_CUTE_NO_MESSAGE_CONTENT = 126,
        ERROR_SW_CUTE_UNKNOWN_DEVICE_TYPE = 127,
        ERROR_SW_MAGMSR_TRACK_ERROR = 128,
        ERROR_UHF_READER_DEAD = 129,
        ERROR_UHF_READ_TAGID = 130,
        ERROR_UHF_READ_EPC = 131,
        ERROR_UHF_READ_MEMORY_BANK = 132,
        ERROR_UHF_READ_ERROR = 133,
        ERROR_UHF_TAG_MEMORY_MAP_UNKNOWN = 134,
        ERROR_UHF_TAG_LOST = 135,
        ERROR_DECODE_ERROR = 136,
        ERROR_INVALID_STATE_CHANGE = 137,
        ERROR_BLOCKING_ONLY = 138,
        ERROR_MID_STATECHANGE = 139,
        ERROR_NO_DOC_ON_WINDOW = 140,
        ERROR_MMMR_SETTNGS_NOT_FOUND = 141,
        ERROR_MEMORY_PARSING_ERROR = 142,
        ERROR_UNINITIALISED_EEPROM = 143,
        ERROR_NO_MOTOR_FEED_CALL_ISSUED = 144,
        ERROR_PLUGIN_ERROR = 145,
        /// <summary>
        /// A new built-in code would take 146 and push this count to 147, the value already held by
        /// ERROR_MISMATCH_IN_AN_ENUM, so that member would then need to move too.
        /// </summary>
        NUM_ERROR_CODES = 146,
        ERROR_MISMATCH_IN_AN_ENUM = 147,
        /// <summary>
        /// The custom range is inclusive at both ends, 0x10000 to 0x1FFFF, which is 65,536 values
        /// well clear of the built-in codes. A range test therefore needs &gt;= MIN and &lt;= MAX.
        /// </summary>
        CUSTOM_ERROR_CODE_MIN = 65536,
        CUSTOM_ERROR_CODE_MAX = 131071
    };

}

namespace TORRADOR.Readers.FullPage
{
    ///////////////////////////////////////////////////////////
    //  Event Codes
    ///////////////////////////////////////////////////////////

    public enum EventCode
    {
        /// <summary>
        /// Numbered 0 to 34 with no gaps; these arrive as aEventType in RTE8000EventCallback, so a
        /// switch over them should keep a default branch for any code it does not handle.
        /// </summary>
        DOC_ON_WINDOW = 0,
        DOC_REMOVED = 1,
        START_OF_DOCUMENT_DATA = 2,
        END_OF_DOCUMENT_DATA = 3,
        AUTOMATIC_STATE_CHANGE = 4,
        RF_CHIP_OPENED_SUCCESSFULLY = 5,
        RF_CHIP_OPEN_FAILED = 6,
        READER_ERROR_RESOLVED = 7,
        SETTINGS_INITIALISED = 8,
        PLUGINS_INITIALISED = 9,
        START_OF_PLUGINS_DECODE = 10,
        RF_CHIP_OPEN_TIMEOUT = 11,
        RF_CHIP_REMOVAL_SUCCESS = 12,
        RF_CHIP_REMOVAL_TIMEOUT = 13,
        READY_FOR_SMARTCARD = 14,
        BEGIN_RESOLVING_ERROR = 15,
        COM_PORT_OPEN = 16,
        COM_PORT_CLOSED = 17,
        READING_DATA = 18,
        DATA_READ = 19,
        START_OF_SWIPE_DATA = 20,
        END_OF_SWIPE_DATA = 21,
        DEVICE_CONNECTED = 22,
        DEVICE_DISCONNECTED = 23,
        SWIPE_READER_CONNECTED = 24,
        SWIPE_READER_DISCONNECTED = 25,
        READER_STATE_CHANGED = 26,
        UHF_READ_TIMEOUT = 27,
        UHF_READ_COMPLETE = 28,
        DOC_FEED_COMPLETE = 29,
        DOC_FEED_FAILED = 30,
        DIRT_DETECTED_ON_SCANNER_WINDOW = 31,
        RESET_LOADED = 32,
        PLUGIN_LICENSE_NO = 33,
        RFID_COMPLETE = 34
    };

}

namespace RTE8000
{
    using TORRADOR.Readers.FullPage;
    using CertType = TORRADOR.Readers.Modules.RF.CertType;
    using TORRADORSwipeSettings = TORRADOR.Readers.Modules.Swipe.SwipeSettings;

    ///////////////////////////////////////////////////////////
    //  Authentication Data
    ///////////////////////////////////////////////////////////

    public enum RTE8000AuthDataType
    {
        /// <summary>
        /// Numbered 0 to 15 without gaps, so a value can index a 16-entry table. The position in
        /// this list, not the name, fixes each number.
        /// </summary>
        PATTERN1 = 0,
        PATTERN2 = 1,
        PATTERN3 = 2,
        CONFIRM = 3,
        CONFIRM_TAMPER = 4,
        BLANK_AREA = 5,
        BLANK_AREA2 = 6,
        UV_DULL = 7,
        IR_PATTERN = 8,
        IR_PATTERN2 = 9,
        VIS_PATTERN = 10,
        UV_PATTERN = 11,
        UV_PATTERN2 = 12,
        IR_INSERT = 13,
        VIS_INSERT = 14,
        UV_INSERT = 15
    };

    /// <summary>
    /// FAILS is zero, so an uninitialised result reads as a failure rather than a success.
    /// </summary>
    public enum RTE8000AuthResult
    {
        FAILS = 0,
        SUCCESS = 1,
        RESULTS = 2,
        DOCUMENT_ID = 3,
        DOCUMENT_NAME = 4,
        CONFIDENCE = 5,
        CONFIDENCE_THRESHOLD = 6
    };

    /////////////////////////////////////////////////////////
    //  Callbacks
    /////////////////////////////////////////////////////////

    [UnmanagedFunctionPointer( CallingConvention.Cdecl )]
    public delegate void RTE8000EventCallback( int aParam, EventCode aEventType );

    /// <summary>
    /// Like the event callback above, this delegate is called by native code through a Cdecl
    /// function pointer. The managed delegate instance must therefore stay referenced for as long
    /// as native code may call it, or the garbage collector can reclaim it. With no MarshalAs
    /// given, aErrorMsg is marshalled from a native ANSI string into a new managed string on each
    /// call.
    /// </summary>
    [UnmanagedFunctionPointer( CallingConvention.Cdecl )]
    public delegate void RTE8000ErrorCallback( RTE8000ErrorCode aErrorCode, string aErrorMsg );

    /// <summary>
    /// The identifier and the buffer arrive as pointers with separate lengths, so the handler must
    /// read and write them through Marshal methods and stay within those lengths. Because
    /// aCertBufferLen is passed by ref, the handler can read the size it was given and write back a
    /// different count. The byte result is returned to native code as a one-byte value.
    /// </summary>
    [UnmanagedFunctionPointer( CallingConvention.Cdecl )]
    public delegate byte RTE8000CertificateCallback( IntPtr aCertIdentifier, int aCertIdentifierLen, CertType aCertType, IntPtr aCertBuffer, ref int aCertBufferLen );

    /////////////////////////////////////////////////////////
    // RTE 8000 Settings
    // This is the main set of settings for the RTE 8000 device
    // See ApiCommon.hpp for details.
    /////////////////////////////////////////////////////////
    [StructLayout( LayoutKind.Sequential, Pack = 1 )]
    public struct RTE8000Settings
    {
        //Camera Settings
        public CameraSettings puCameraSettings;

        //DDT Settings
        public DocDetectSettings puDocDetectSettings;  // document detection
        /// <summary>
        /// The nested settings structs are embedded inline, one after another, so each member adds
        /// its whole packed size at its position. Reordering or inserting a field here, or inside
        /// any nested struct, shifts the offsets that native code reads.
        /// </summary>
        public DocPositionSettings puDocumentPositionSettings;  // document position

        //Image Settings
        public ImgSettings puImageSettings;

        //Face Capture Settings
        public PhotoSettings puPhotoSettings;

        //OCR Settings
        public OCRSettings puOcrSettings;
        public OCRUserSettings puOcrUserSettings;

        //Dirt Detect Settigns
        public DirtDetectSet puDirtDetectSettings;

        //Sound Settings
        public SoundSettings puSoundSettings;

        //LED Settings
        public LedSettings puLedSettings;

        //RFID Settings
        public RFIDSettings puRFIDSettings;

        //Image Debugging
        public ImageDebug puImgDebug;

        //Data Send
        public DataSendSet puDataToSend;

        //Debug Logging
        public LoggingSettings puLoggingSettings;

        //Optional systems
        public TORRADORSwipeSettings puSwipeSettings;   // Swipe reader settings
        /// <summary>
        /// UHFSettings adds eight bytes at this point, one for each of its two Int32 fields.
        /// </summary>
        public UHFSettings puUHFSettings;    // UHF reader settings

        //Pointers to the directories to pass to RTE_Initialise
        public IntPtr readerDir;
        /// <summary>
        /// These IntPtr fields hold addresses only. Each is 4 bytes in a 32-bit process and 8 in a
        /// 64-bit one, so the struct's total size depends on process bitness, and any memory they
        /// point to must stay allocated while native code may read it.
        /// </summary>
        public IntPtr exeDir;
        public IntPtr puBinDir;                //  Override <ReaderDir>\bin if not empty.  This overrides puReaderDir
        public IntPtr puCfgDir;                //  Override <ReaderDir>\config if not empty.  This overrides puReaderDir
        public IntPtr puPluginDir;             //  Override <ReaderDir>\data\plugins if not empty.  This overrides puReaderDir
        public IntPtr puDataDir;               //  Override <ReaderDir>\data if not empty.  This overrides puReaderDir
    };

}

namespace TORRADOR.Readers.FullPage
{
    /////////////////////////////////////////////////////////
    //  Variant Settings
    /////////////////////////////////////////////////////////
    [StructLayout( LayoutKind.Sequential, Pack = 1 )]
    public struct Variants
    {
        /// <summary>
        /// No CharSet is set, so the default Ansi marshalling stores each char as one byte. That
        /// makes id 6 bytes and idText 31, each including its terminator, which leaves room for 5
        /// and 30 characters. With idType forced to four bytes and two trailing flag bytes, the
        /// packed struct totals 6 + 31 + 4 + 2 = 43 bytes.
        /// </summary>
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 6 )]
        public char[] id;       // null terminated.
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 31 )]
        public char[] idText;   // null terminated. 
        [MarshalAs( UnmanagedType.I4 )]
        public OCRDTypeStrPos idType;
        public byte extendedCsIncludeFiller;   // "padding" - used for ICAO 9303 parts 3,4, and 5
        public byte csumWarning;
    };

    //  Used in detecting and hotspot support of swipe casrds and 2d barcodes.  
    public struct Region
    {
        /// <summary>
        /// The four corners are given clockwise from top-left as X/Y pairs, eight Int32 values or
        /// 32 bytes. This struct has no StructLayout attribute, but a C# struct is sequential by
        /// default, and with only Int32 fields no padding appears.
        /// </summary>
        public Int32 puTopLeft_X;
        public Int32 puTopLeft_Y;
        public Int32 puTopRight_X;
        public Int32 puTopRight_Y;
        public Int32 puBottomRight_X;
        public Int32 puBottomRight_Y;
        public Int32 puBottomLeft_X;
        public Int32 puBottomLeft_Y;
    };

    ///////////////////////////////////////////////////////////
    //  Swipe Data Structures
    ///////////////////////////////////////////////////////////
    //  Default structure sent for swipe documents

    [StructLayout( LayoutKind.Sequential, Pack = 1 )]
    public struct SwipeDataToSend
    {
        /// <summary>
        /// The single Int32 makes the marshalled struct four bytes long.
        /// </summary>
        Int32 puAAMVA;
    };

    ///////////////////////////////////////////////////////////
    //  UHF Data Structures
    ///////////////////////////////////////////////////////////

    [StructLayout( LayoutKind.Sequential, Pack = 1 )]
    public struct UHFSettings
    {
        /// <summary>
        /// COM port value and timeout in milliseconds for the UHF link. The two Int32 fields make
        /// the packed struct eight bytes.
        /// </summary>
        public Int32 puCOMPort;
        public Int32 puCOMTimeoutMilliseconds;
    };

    //  Default structure sent for Tag ID

    [StructLayout( LayoutKind.Sequential, Pack = 1 )]
    public struct UHFDataToSend
    {
        /// <summary>
        /// Three Int32 fields in this order make the packed struct 12 bytes long.
        /// </summary>
        Int32 puTagID;
        Int32 puEPC;
        Int32 puMemoryMap;

    };
}
