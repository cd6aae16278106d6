namespace TORRADOR.Readers
{
	///////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Reader ERROR CODE enumeration. This enumeration is guaranteed to be ABI safe and will 
	/// be extended only by adding new values to the end of it.
	///	All values must appear in pairs of lines - First declaration line, then the string 
	///	versions.
	/// </summary>
	/// <remarks>
	/// This enumeration is guaranteed to be ABI safe and will be extended only by
	/// adding new values to the end of it.  All values must appear in pairs of lines
	/// - first declaration line, then the string version in parentheses.
	/// </remarks>
	public enum ErrorCode
	{
		///<summary>No error occurred </summary>
		NO_ERROR_OCCURRED = 0,
		///<summary>An unknown error occured (this should otherwise be expanded) </summary>
		UNKNOWN_ERROR_OCCURRED = 1,
		///<summary>A feature was attempted to be accessed that is not enabled </summary>
		ERROR_FEATURE_NOT_ENABLED = 2,
		///<summary>A feature is not supported </summary>
		ERROR_FEATURE_NOT_SUPPORTED = 3,
		///<summary>The parser or reader framework, is not initialised </summary>
		ERROR_NOT_INITIALISED = 4,
		///<summary>The parser or reader framework, is already initialised </summary>
		ERROR_ALREADY_INITIALISED = 5,
		///<summary>The initialisation failed for some reason </summary>
		ERROR_INITIALISATION_FAILED = 6,
		///<summary>The device shut down</summary>
		ERROR_DEVICE_SUSPENDED = 7,
		///<summary>The device was already in used by another process</summary>
		ERROR_DEVICE_ALREADY_IN_USE = 8,
		///<summary>The reader hardware was not connected</summary>
		ERROR_READER_NOT_CONNECTED = 9,
		///<summary>The data format is a format the reader does not understand</summary>
		ERROR_UNKNOWN_DATA_FORMAT = 10,
		///<summary>Cannot locate file requested</summary>
		ERROR_FILE_DOES_NOT_EXIST = 11,
		///<summary>Cannot read the file requested</summary>
		ERROR_READING_FILE = 12,
		///<summary>Cannot write to the file requested</summary>
		ERROR_WRITING_FILE = 13,
		///<summary>Cannot obtain reader version - initialisation has not completed correctly</summary>
		ERROR_CANNOT_OBTAIN_VERSION = 14,
		///<summary>Cannot obtain reader's modules; initialisation has not completed corrrectly</summary>
		ERROR_CANNOT_OBTAIN_MODULE_INFO = 15,
		///<summary>Cannot find serial number of reader; has initialisation not completed correctly?</summary>
		ERROR_CANNOT_LOCATE_SERIAL = 16,
		///<summary>An error occurred trying to load the reader's dll</summary>
		ERROR_LOADING_DLL = 17,
		///<summary>The reader init.torrador file could not be found </summary>
		ERROR_NO_ROOT_INI_FILE = 18,
		///<summary>An attempt was made to load a custom settings file outside the correct directory</summary>
		ERROR_INVALID_CUSTOM_SETTINGS_PATH = 19,
		///<summary>The configuration file used was in a format the Reader framework could not understand</summary>
		ERROR_INVALID_CONFIG_FILE_FORMAT = 20,
		///<summary>This is a blanket error for any windows OS errors</summary>
		ERROR_OS_ERROR = 21,
		///<summary>The reader framework ran out of memory</summary>
		ERROR_ALLOCATING_MEMORY = 22,
		///<summary>An API function was called and the parameters passed were incorrect</summary>
		ERROR_PARAMETER_INVALID = 23,
		///<summary>An API was called with an out of bounds index</summary>
		ERROR_INDEX_OUT_OF_BOUNDS = 24,
		///<summary>A GetDataItem call with type DF_STRING was called and the allocated buffer was too small - puNumBytes,reflects the required size</summary>
		ERROR_STRING_BUFFER_TOO_SMALL = 25,
		///<summary>A GetDataItem call with type DF_BINARYDATA was called and the allocated buffer was too small - puNumBytes reflects the required size</summary>
		ERROR_DATA_BUFFER_TOO_SMALL = 26,
		///<summary>A GetDataItem call with type DF_IMAGE or DF_IMAGE_JPEG was called and the allocated buffer was too small - puNumBytes reflects the required size </summary>
		ERROR_IMAGE_TOO_SMALL = 27,
		///<summary>A GetDataItem call with type DF_IMAGE or DF_IMAGE_JPEG was called and the wrong size of buffer for the image format was provided!</summary>
		ERROR_IMAGE_WRONG_FORMAT = 28,
		///<summary>The image could not be locked and the bitmap format loaded</summary>
		ERROR_IMAGE_LOCKBITS_FAILED = 29,
		///<summary>An operation performed by the DLL timed out</summary>
		ERROR_TIMED_OUT = 30,
		///<summary>An operation performed by the DLL has failed because the resources requested are currently in use by another thread</summary>
		ERROR_CURRENTLY_IN_USE = 31,
		///<summary>The DLL operation was cancelled by the user</summary>
		ERROR_OPERATION_CANCELLED = 32,
		///<summary>An attempt was made to call an API that can only be called after certain other APIs have been called. This Error occurs when Start is called a second time without first calling Stop. </summary>
		ERROR_ALREADY_STARTED = 33,
		///<summary> An attempt was made to call an API that can only be called after certain other APIs have been called. This Error occurs when Stop is called when Start hasn't been called. </summary>
		ERROR_NOT_STARTED = 34,
		///<summary: Cannot locate any connected camera hardware</summary>
		ERROR_CAMERA_NOT_FOUND = 35,
		///<summary: An error occured trying to open the connection to the camera hardware</summary>
		ERROR_OPENING_CAMERA = 36,
		///<summary: The driver containing the low level camera commands reported an error while trying to execute a command</summary>
		ERROR_CAMERA_DRIVER_ERROR = 37,
		///<summary: The driver containing the low level camera commands reported an error in a previous operation; restarting the camera should clear the error</summary>
		ERROR_PREVIOUS_CAMERA_DRIVER_ERROR = 38,
		///<summary: The camera driver has received a camera setting data structure that doesn't match the values contained within</summary>
		ERROR_CAMERA_AND_SETTINGS_MISMATCH = 39,
		///<summary: The camera driver has received a small data structure that it needs to copy settings from</summary>
		ERROR_WRONG_SIZE_SETTINGS_BUFFER = 40,
		///<summary: The camera driver has been configured to try and talk to the camera in USB1.x mode which it isn't capable of, the driver will be USB2.0 supporting</summary>
		ERROR_USB1_NOT_SUPPORTED = 41,
		///<summary: The versions of USB driver on the machine are incorrect</summary>
		ERROR_INCORRECT_DRIVERS = 42,
		///<summary: An error occurred communicating with the onboard I2C communications</summary>
		ERROR_GPIO = 43,
		///<summary> A operation was requested to be performed on the RF system but no device has been found on the machine</summary>
		ERROR_RF_DEVICE_NOT_FOUND = 44,
		///<summary: Driver not loaded for a device, or no driver to match</summary>
		ERROR_UNRECOGNISED_DEVICE = 45,
		///<summary: The device is not plugged in</summary>
		ERROR_DEVICE_NOT_PRESENT = 46,
		///<summary: Cannot disable device - may not be supported</summary>
		ERROR_CANNOT_DISABLE_DEVICE = 47,
		///<summary: Cannot enable device - may not be supported</summary>
		ERROR_CANNOT_ENABLE_DEVICE = 48,
		///<summary: Cannot load driver because volume is missing</summary>
		ERROR_VOLUME_MISSING = 49,
		///<summary: No drive letters available to assign</summary>
		ERROR_NO_AVAILABLE_DRIVES = 50,
		///<summary: Cannot get data relevant to device - e.g. while parsing</summary>
		ERROR_CANNOT_GET_DEVICE_DETAILS = 51,
		///<summary: Unknown return from USB</summary>
		ERROR_UNKNOWN_USB_REPORT = 52,
		///<summary: Error returned opening communication with USB system</summary>
		ERROR_GETTING_USB_VALUE = 53,
		///<summary>The camera is not opened because the device is still disabled after suspend. </summary>
		ERROR_CAMERA_DEVICE_DISABLED = 54,
		///<summary: RF biochip cannot be communicated with</summary>
		ERROR_RF_BIOCHIP_DEAD = 55,
		///<summary: The data has been passed to be validated with an invalid datagroup</summary>
		ERROR_RF_INVALID_DATAGROUP = 56,
		///<summary: An attempt to select APPLET has failed</summary>
		ERROR_RF_SELECT_APP_FAILED = 57,
		///<summary>The file requested does not exist on the chip</summary>
		ERROR_RF_DG_NOT_PRESENT = 58,
		///<summary: Get data failed</summary>
		ERROR_RF_GET_DATA_ITEM_FAILED = 59,
		///<summary: PKIDetection failed</summary>
		ERROR_RF_VALIDATE_DATA_ITEM_FAILED = 60,
		///<summary: Failed to extract data</summary>
		ERROR_RF_DECODE_DATA_ITEM_FAILED = 61,
		///<summary: Wrong type of datafile requested to decode</summary>
		ERROR_RF_DECODE_DATA_ITEM_EMPTY = 62,
		///<summary: BAC procedure failed</summary>
		ERROR_RF_BAC_FAILURE = 63,
		///<summary: BAC procedure (Use of rapid signature verification fm active authentication failed)</summary>
		ERROR_RF_ACTIVE_AUTHENTICATION_FAILURE = 64,
		///<summary: Validation of certificate signed attributes failed</summary>
		ERROR_RF_SIGNED_ATTRS_FAILED = 65,
		///<summary: Validation of data against signature failed</summary>
		ERROR_RF_SIGNATURE_FAILED = 66,
		///<summary: RF reader cannot be communicated with</summary>
		ERROR_RF_READER_DEAD = 67,
		///<summary: No chip was found present, or it was lost during communications</summary>
		ERROR_RF_APDU_NO_TAG_IN_FIELD = 68,
		///<summary: The chip was found, but no response is coming backm - or response took too long</summary>
		ERROR_RF_APDU_NO_RESPONSE = 69,
		///<summary: The communication between chip and reader timed out</summary>
		ERROR_RF_APDU_CRC_FAILURE = 70,
		///<summary: The raw communications with chip failed, not due to the CRC being wrong</summary>
		ERROR_RF_APDU_GENERAL_FAILURE = 71,
		///<summary: Invalid response from chip</summary>
		ERROR_RF_APDU_ERR_RESPONSE = 72,
		///<summary: Invalid command sent to chip</summary>
		ERROR_RF_APDU_UNKNOWN_COMMAND = 73,
		///<summary: Chip is operating in wrong communication mode</summary>
		ERROR_RF_APDU_OP_MODE_FAILURE = 74,
		///<summary: One of the parameters passed to a chip command was out of range</summary>
		ERROR_RF_APDU_PARAM_OUT_OF_RANGE = 75,
		///<summary: Communication with chip is not allowed</summary>
		ERROR_RF_APDU_ACCESS_DENIED = 76,
		///<summary: Unknown error returned from communication with chip</summary>
		ERROR_RF_APDU_UNKNOWN_ERROR = 77,
		///<summary: Failed to extract COM</summary>
		ERROR_RF_DECODE_EF_COM_FAILURE = 78,
		///<summary: Failed to extract SOD</summary>
		ERROR_RF_DECODE_EF_SOD_FAILURE = 79,
		///<summary: RF chip authentication failed</summary>
		ERROR_RF_CHIP_AUTHENTICATION_FAILED = 80,
		///<summary: The loading of certs failed (warning)</summary>
		ERROR_RF_CERTS_LOAD_FAILED = 81,
		///<summary: RF termainal authentication failed</summary>
		ERROR_RF_TERMINAL_AUTHENICATION_FAILED = 82,
		///<summary: Attempt to get a DG without first authenticating was made</summary>
		ERROR_RF_UNAUTHORISED_SENSITIVE_DG = 83,
		///<summary: An attempt was made to communicate with a chip when a chip has not been selected</summary>
		ERROR_RF_NO_CHIP_SELECTED = 84,
		///<summary: Aborting RF chip procedure</summary>
		ERROR_RF_ABORTED = 85,
		ERROR_RF_READER_INDEX_UNKNOWN = 86,
		///<summary: Error opening a communication port</summary>
		ERROR_OPENING_COM_PORT = 87,
		///<summary: Error setting port timeouts</summary>
		ERROR_SETTING_COM_PORT_TIMEOUTS = 88,
		///<summary:Error setting port use data</summary>
		ERROR_SETTING_COM_PORT = 89,
		///<summary: Error closing a communication port</summary>
		ERROR_CLOSING_COM_PORT = 90,
		///<summary: Error reading a communication port</summary>
		ERROR_READING_COM_PORT = 91,
		///<summary: Error writing to a communication port</summary>
		ERROR_WRITING_COM_PORT = 92,
		ERROR_CONNECTING_DEVICE = 93,
		ERROR_DISCONNECTING_DEVICE = 94,
		///<summary: Swipe reader not connected</summary>
		ERROR_SWIPE_READER_NOT_CONNECTED = 95,
		///<summary: MSR not connected</summary>
		ERROR_MSR_NOT_CONNECTED = 96,
		///<summary: Unknown prortocol</summary>
		ERROR_SW_UNKNOWN_PROTOCOL = 97,
		///<summary: No serial data</summary>
		ERROR_SW_NO_SERIAL_DATA = 98,
		///<summary: Command parameter invalid</summary>
		ERROR_SW_COMMAND_PARAMETER_INVALID = 99,
		///<summary: Unknown protocol command</summary>
		ERROR_SW_UNKNOWN_PROTOCOL_COMMAND = 100,
		///<summary: Bad character in serial response</summary>
		ERROR_SW_BAD_CHARACTER = 101,
		///<summary: Cannot process arguments</summary>
		ERROR_SW_CANNOT_PROCESS_COMMANDS = 102,
		///<summary: Invalid protocol command</summary>
		ERROR_SW_INVALID_PROTOCOL_COMMAND = 103,
		///<summary: Protocol command failed</summary>
		ERROR_SW_PROTOCOL_COMMAND_FAILED = 104,
		///<summary: Command not acknowledged</summary>
		ERROR_SW_COMMAND_NOT_ACKNOWLEDGED = 105,
		///<summary: SOH missing in message</summary>
		ERROR_SW_RTE_SOH_MISSING = 106,
		///<summary: Incorrect message length</summary>
		ERROR_SW_RTE_INCORRECT_MESSAGE_LENGTH = 107,
		///<summary: STX missing in message</summary>
		ERROR_SW_RTE_STX_MISSING = 108,
		///<summary: ETX missing in message</summary>
		ERROR_SW_RTE_ETX_MISSING = 109,
		///<summary: No message content</summary>
		ERROR_SW_RTE_NO_MESSAGE_CONTENT = 110,
		///<summary: Bad message checksum</summary>
		ERROR_SW_RTE_BAD_MESSAGE_CHECKSUM = 111,
		///<summary: Bad track checksum</summary>
		ERROR_SW_RTE_BAD_TRACK_CHECKSUM = 112,
		///<summary: Bad block checksum</summary>
		ERROR_SW_RTE_BAD_BLOCK_CHECKSUM = 113,
		///<summary: QA STX missing in message</summary>
		ERROR_SW_RTE_QA_STX_MISSING = 114,
		///<summary: QA ETX missing in message</summary>
		ERROR_SW_RTE_QA_ETX_MISSING = 115,
		///<summary: QA no message content</summary>
		ERROR_SW_RTE_QA_NO_MESSAGE_CONTENT = 116,
		///<summary: QA incorrect line count</summary>
		ERROR_SW_RTE_QA_INCORRECT_LINE_COUNT = 117,
		///<summary: QA incorrect param count</summary>
		ERROR_SW_RTE_QA_INCORRECT_PARAM_COUNT = 118,
		///<summary: Muse STX missing in message</summary>
		ERROR_SW_MUSE_STX_MISSING = 119,
		///<summary: Muse ETX missing in message</summary>
		ERROR_SW_MUSE_ETX_MISSING = 120,
		///<summary: Muse no message content</summary>
		ERROR_SW_MUSE_NO_MESSAGE_CONTENT = 121,
		///<summary: Muse unknown device type</summary>
		ERROR_SW_MUSE_UNKNOWN_DEVICE_TYPE = 122,
		///<summary: Bad CRC16</summary>
		ERROR_SW_MUSE_BAD_CRC16 = 123,
		///<summary: Cute SOD missing in message</summary>
		ERROR_SW_CUTE_SOD_MISSING = 124,
		///<summary: Cute STX missing in message</summary>
		ERROR_SW_CUTE_STX_MISSING = 125,
		///<summary: Cute ETX missing in message</summary>
		ERROR_SW_CUTE_ETX_MISSING = 126,
		///<summary: Cute EOD missing in message</summary>
		ERROR_SW_CUTE_EOD_MISSING = 127,
		///<summary: Cute no message content</summary>
		ERROR_SW_CUTE_NO_MESSAGE_CONTENT = 128,
		///<summary: Cute unknown device type</summary>
		ERROR_SW_CUTE_UNKNOWN_DEVICE_TYPE = 129,
		///<summary: Trouble reading MSR chip end</summary>
		ERROR_SW_MAGMSR_TRACK_ERROR = 130,
		///<summary: cannot communicate to RF board - possible fault in communications</summary>
		ERROR_UHF_READER_DEAD = 131,
		///<summary: Cannot obtain reader ID off the tag</summary>
		ERROR_UHF_READ_TAGID = 132,
		///<summary: Cannot obtain EPC data off the tag</summary>
		ERROR_UHF_READ_EPC = 133,
		///<summary: Cannot obtain custom memory bank data off the tag; examine user data </summary>
		ERROR_UHF_READ_MEMORY_BANK = 134,
		///<summary: An unknown error occurred while reading the TID or EPC data - examine user data for further information</summary>
		ERROR_UHF_READ_ERROR = 135,
		///<summary: The Gen 2 specification has now been released, chips in the market may contain different memory to that specified in the configuration file. You may contact our support team for further information.</summary>
		ERROR_UHF_TAG_MEMORY_MAP_UNKNOWN = 136,
		///<summary: The UHF tag is lost from RF field or some other issuse caused tag read to fail. This is a informational reading so just try again if a tag appears to be present in the field.</summary>
		ERROR_UHF_TAG_LOST = 137,
		///<summary>Decode error</summary>
		ERROR_DECODE_ERROR = 138,
		///<summary>An attempt to put a service into an invalid state was made - e.g. going from the started to stopped state without going through the pause or stop state</summary>
		ERROR_INVALID_STATE_CHANGE = 139,
		///<summary>Asynchronous Operation cannot be supported at this point.</summary>
		ERROR_BLOCKING_ONLY = 140,
		///<summary>A service has received a request to change state when another service state change has not yet completed, so the request was ignored </summary>
		ERROR_MID_STATECHANGE = 141,
		///<summary>No document on the window when trying to capture an image</summary>
		ERROR_NO_DOC_ON_WINDOW = 142,
		///<summary>A Service needed a config setting from the MMMR settings File found via FindMiscData API, which was not present</summary>
		ERROR_MMMR_SETTNGS_NOT_FOUND = 143,
		///<summary>A General Error related to the parsing of symbolic memory addresses inside the module memory stream</summary>
		ERROR_MEMORY_PARSING_ERROR = 144,
		///<summary>Cannot read/write a piece of EEPROM - expected due to poj batch times, depunch and repunch</summary>
		ERROR_UNINITIALISED_EEPROM = 145,
		///<summary>Cannot run feeding motor tests - it is vital the motor feedcall is used before running tests that directly access the motor</summary>
		ERROR_NO_MOTOR_FEED_CALL_ISSUED = 146,
		///<summary>An error occurred in a plugin  - please use logging to determine the cause</summary>
		ERROR_PLUGIN_ERROR = 147,
		///<summary>A function parameter was invalid, e.g. A null pointer was passed in when a real pointer was required </summary>
		ERROR_PARAMETER_INCORRECT = 148,
		///<summary>A Layout Failed to Load</summary>
		ERROR_LAYOUT_LOAD_FAILURE = 149,
		///<summary>A Data Item Requested Was Unknown to the System</summary>
		ERROR_UNKNOWN_DATA_ITEM = 150,
		///<summary>There was an error accessing the layout database</summary>
		ERROR_LAYOUT_DATABASE_ISSUE = 151,
		///<summary>The requested reflectance/transmission image is not available</summary>
		ERROR_IMAGE_NOT_AVAILABLE = 152,
		///<summary>The user has requested images for something the framework cannot give any, for example transmission for a ID document...</summary>
		ERROR_CANNOT_FIND_LAYOUT_OBJECT = 153,
		ERROR_INVALID_STATE_FOR_REQUEST = 154,
		///<summary>No License File on System</summary>
		ERROR_LICENSE_FILE_DOES_NOT_EXIST = 155,
		///<summary>No License File loaded</summary>
		ERROR_NO_LICENSE_FILE_LOADED = 156,
		///<summary>License File expired</summary>
		ERROR_LICENSE_FILE_EXPIRED = 157,
		///<summary>License File invalid or corrupted</summary>
		ERROR_LICENSE_FILE_INVALID = 158,
		///<summary>Customer Number invalid or corrupted</summary>
		ERROR_LICENSE_CUSTOMER_NUMBER_INVALID = 159,
		///<summary>Computer Name has changed</summary>
		ERROR_LICENSE_COMPUTER_NAME_INVALID = 160,
		///<summary>Machine Fingerprint invalid</summary>
		ERROR_LICENSE_MACHINE_FINGERPRINT_INVALID = 161,
		///<summary>The OCR Failed for some reason</summary>
		ERROR_OCR_FAILURE = 162,
		///<summary>Issues retrieving data items from the OCR Tool Kit</summary>
		ERROR_GET_DATA_ITEM_FAILURE = 163,
		///<summary>User Permission is invalid / of invalid type for function executing</summary>
		ERROR_INSUFFICIENT_PERMISIONS = 164,
		///<summary>The plugin came back with an error</summary>
		ERROR_PLUGABLE_ERROR = 165,
		///<summary>Plugin requested by barcode decode with is not available</summary>
		ERROR_BARCODE_PLUGIN_UNAVAILABLE = 166,
		///<summary>Back of document is not available</summary>
		ERROR_NO_FLIPSIDE_AVAILABLE = 167,
		///<summary>The request for a specific piece of data is invalid because the system has not completed a stage that is a prerequisite for getting this data</summary>
		ERROR_INVALID_STATE_FOR_DATA_RETRIEVAL = 168,
		ERROR_READING_REFERENCE_FILE_PROCESS = 169,
		ERROR_READING_REFERENCE_FILE_IDENTIFIER = 170,
		ERROR_INCORRECT_PIXEL_FORMAT_PROCESS = 171,
		ERROR_INCORRECT_PIXEL_FORMAT_IDENTIFIER = 172,
		ERROR_REFERENCE_FILE_USAGE = 173,
		ERROR_CREATING_EIGEN_REFERENCE_FILE = 174,
		ERROR_READING_EIGEN_REFERENCE_FILE = 175,
		ERROR_WRITING_EIGEN_REFERENCE_FILE = 176,
		ERROR_MISMATCHING_EIGEN_REFERENCE_FILE = 177,
		ERROR_CREATING_EIGEN_MATRIX = 178,
		ERROR_READING_EIGEN_MATRIX = 179,
		ERROR_CREATING_EIGEN_COEFFICIENT = 180,
		ERROR_CALCULATING_EIGEN_VECTOR = 181,
		ERROR_LOADING_IMAGE_INTO_OCR_TOOLKIT = 182,
		ERROR_PARAMETER_INVALID_PROCESS = 183,
		ERROR_PARAMETER_INVALID_IDENTIFIER = 184,
		ERROR_PARAMETER_INVALID_VERIFIER = 185,
		ERROR_SEARCH_ZONE_INCORRECT = 186,
		ERROR_REFERENCE_FILE_LEARN = 187,
		ERROR_REFERENCE_FILE_REDUCTION = 188,
		ERROR_REFERENCE_PIXEL_FORMAT_PROCESS = 189,
		ERROR_REFERENCE_PIXEL_FORMAT_IDENTIFIER = 190,
		ERROR_SUBIMAGE_EXTRACT = 191,
		NUM_ERROR_CODES = 192, //! This is the number of enums in the error code list.
		ERROR_MISMATCH_IN_AN_ENUM = 193, // Number Specific Datatype etc..
		ERROR_INVALID_PARAMETER_LENGTH = 194,
		ERROR_DEVICE_WARNING = 195,
		
		// Allow extensions with custom error codes
		CUSTOM_ERROR_CODE_MIN = (2*(int)short.MaxValue)+2,
		CUSTOM_ERROR_CODE_MAX = (4*((int)short.MaxValue+1))-1
	}
}
