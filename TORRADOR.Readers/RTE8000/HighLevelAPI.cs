using System;
using System.Text;
using System.Runtime.InteropServices;
using TORRADOR.Readers.FullPage;

namespace TORRADOR.Readers.FullPage
{
	public enum ReaderState
	{
		READER_NOT_INITIALISED = 0,
		READER_ENABLED = 1,
		READER_DISABLED = 2,
		READER_ASLEEP = 3,
		READER_READING = 4,
		READER_ERRORED = 5,
		READER_FATAL_ERRORED = 6,
		READER_TERMINATED = 7,  
		READER_SUSPENDED = 8
	};
}

namespace RTE8000
{
	/// <summary>
	/// C# wrapper of the RTE8000 High Level API
	/// </summary>
	public class HighLevelAPI
	{
		public enum RTE8000DataType
		{
			// Note the enum order are set to mirror the Logging Plugin 
			CD_CODELINE,
			CD_CODELINE_DATA,
			CD_CHECKSUM,
			CD_CHECKSUMEXTENDED,
			CD_IMAGEIR,
			CD_IMAGEVIS,
			CD_IMAGEVISREAR,
			CD_IMAGEVIS_OVD1,
			CD_IMAGEVIS_OVD2,
			CD_IMAGEPHOTO,
			CD_IMAGEUV,
			CD_IMAGECOAXVIS,
			CD_IMAGECOAXIR,
			CD_IMAGEBARCODE,
			CD_SECURITYCHECK,
			CD_SCDG1_CODELINE,
			CD_SCDG1_CODELINE_DATA,
			CD_SCDG2_PHOTO,
			CD_SCDG3_FINGERPRINTS,
			CD_SCDG1_VALIDATE,
			CD_SCDG2_VALIDATE,
			CD_SCDG3_VALIDATE,
			CD_SCDG4_VALIDATE,
			CD_SCDG5_VALIDATE,
			CD_SCDG6_VALIDATE,
			CD_SCDG7_VALIDATE,
			CD_SCDG8_VALIDATE,
			CD_SCDG9_VALIDATE,
			CD_SCDG10_VALIDATE,
			CD_SCDG11_VALIDATE,
			CD_SCDG12_VALIDATE,
			CD_SCDG13_VALIDATE,
			CD_SCDG14_VALIDATE,
			CD_SCDG15_VALIDATE,
			CD_SCDG16_VALIDATE,
			CD_SCSIGNEDATTRS_VALIDATE,
			CD_SCSIGNATURE_VALIDATE,
			CD_SCAIRBAUD,
			CD_SCCHIPID,
			CD_SCEF_COM_FILE,
			CD_SCEF_SOD_FILE,
			CD_SCDG1_FILE,
			CD_SCDG2_FILE,
			CD_SCDG3_FILE,
			CD_SCDG4_FILE,
			CD_SCDG5_FILE,
			CD_SCDG6_FILE,
			CD_SCDG7_FILE,
			CD_SCDG8_FILE,
			CD_SCDG9_FILE,
			CD_SCDG10_FILE,
			CD_SCDG11_FILE,
			CD_SCDG12_FILE,
			CD_SCDG13_FILE,
			CD_SCDG14_FILE,
			CD_SCDG15_FILE,
			CD_SCDG16_FILE,
			CD_SCEF_CVCA_FILE,
			CD_SCBAC_STATUS,
			CD_BACKEY_CORRECTION,
			CD_ACTIVE_AUTHENTICATION,
			CD_VALIDATE_DOC_SIGNER_CERT,
			CD_SCTERMINAL_AUTHENTICATION_STATUS,
			CD_SCCHIP_AUTHENTICATION_STATUS,
			CD_SCCROSSCHECK_EFCOM_EFSOD,
			CD_SWIPE_MSR_DATA,
			CD_AAMVA_DATA,
			CD_QAINFO,  
			CD_UHF_TAGID,			   
			CD_UHF_EPC,				   
			CD_UHF_MEMORY,			   
			CD_SWIPE_AAMVA_DATA,
            CD_READ_PROGRESS,
			CD_INSPECTION,
			NUM_RTE_DATATYPES,

			// We assume there is free numbering from below the blocks 

			/// For Plugin add-in parameters - reserve 65535 numbers between CD_PLUGIN and CD_PLUGIN + 0xFFFF;
			CD_PLUGIN = 0x10000000,   
			CD_BARCODE_1D_INDUSTRIAL_2_OF_5,
			CD_BARCODE_1D_INTERLEAVED_2_OF_5,
			CD_BARCODE_1D_IATA_2_OF_5,
			CD_BARCODE_1D_3_OF_9,
			CD_BARCODE_1D_128,
			CD_BARCODE_PDF417,
			CD_CHEQUES,
			CD_UK_DRIVING_LICENCE,
			CD_CHNVISAS,
			CD_BARCODE_AZTECCODE,
			CD_USVISAS,
			CD_BARCODE_QRCODE,
			CD_BARCODE_1D_CODE_93,
			CD_BARCODE_1D_CODABAR,
			CD_OCRTOOLKIT,
            CD_BARCODE_1D_UPC_EAN,
			CD_BARCODE_DATAMATRIX = 0x10000014,
		};

			
		/// <summary>
		/// Callback called by TORRADORReaderHighLevelAPI to return new data. Data type will be identified by aDataType and data will be in aDataPtr
		/// </summary>
		/// <remarks>
		/// Provided by the developer or plugin only. If not supplied then RTE1000DLL will fail Initialise()
		/// </remarks>
		/// <param name="aParam">Parameter supplied by the user at initialisation</param>
		/// <param name="aDataType">Type of data returned</param>
		/// <param name="aDataLen">Size of the buffer passed in aDataPtr</param>
		/// <param name="aDataPtr">Temporary buffer holding the return data</param>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void RTE8000HLDataCallback(Int32 aParam, RTE8000DataType aDataType, Int32 aDataLen, IntPtr aDataPtr);
		
		/// <summary>
		/// Main callback installed by the application
		/// </summary>
		private static MulticastDelegate prDataCallback;
		/// <summary>
		/// Main callback installed by the application
		/// </summary>
		private static MulticastDelegate prEventCallback;
		/// <summary>
		/// Main callback installed by the application
		/// </summary>
		private static MulticastDelegate prErrorCallback;
		/// <summary>
		/// Main callback installed by the application
		/// </summary>
		private static MulticastDelegate prCertificateCallback;

		/// <summary>
		/// Initialise the RTE1000HighLevelAPI.DLL and set callback functions to return results as they are read. This call doesn't detect or identify the reader.
		/// This is done through a call to setState();
		/// </summary>
		/// <remarks>
		/// <para>
		/// They are 3 mandatory callback functions and 1 optional callback function. The data callback is called each time there is any data available, typically 
		/// codeline and such like, The error callback returns asynchronous events that the user must be able to act upon to correct problems like over cool, no saving images etc.  The event
		/// callback provides a mechanism to return various information about the documents at a particular state of reading. The document found event allows the application developer or plugin
		/// to detect a document being found and reacting to physically document. This allows Visual Verification for instance to know where the document is and when. The
		/// certificate callback allows the application to override the default user certificate and call a third party signing service. At the moment certificate callback is 
		/// only supported by NIDE and not in the OEM version.
		/// 
		/// For NIDE customers, the RTE8000 can be initialised and shutdown multiple times as different processes load and unload during the application. If the RTE8000 is already
		/// initialised and another process initialises the RTE8000, the second initialise will fail. This can be accessed by passing a NULL into the data callback,
		/// a previously registered callbac must already be installed. 
		/// 
		/// For OEM customers, RTE8000 can only be initialised once by a single process. To reinitialise RTE0000 an RTE8000_Shutdown must first be called.
		/// </para>
		/// </remarks>
		/// <param name="aDataCallback">Mandatory callback function</param>
		/// <param name="aEventCallback">Mandatory callback function</param>
		/// <param name="aErrorCallback">Mandatory callback function</param>
		/// <param name="aCertificateCallback">Optional callback function, NIDE only, NULL otherwise</param>
		/// <param name="aProcessMessages">Flag to control if the messages should be processed by the RTE8000 library or by an application using RTE8000</param>
		/// <param name="aProcessInputMessages">Flag to control if RTE8000 should hide the Windows input mechanism from the application, usually true</param>
		/// <param name="aParam">Optional parameter that is passed back for every API call. Allows developers to differentiate multiple instances of the code</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_Initialise")]
		private static extern RTE8000ErrorCode InitialiseInternal(MulticastDelegate aDataCallback,
																	MulticastDelegate aEventCallback,
																	MulticastDelegate aErrorCallback,
																	MulticastDelegate aCertificateCallback,
																	byte aProcessMessages,
														 			byte aProcessInputMessages,
																	Int32 aParam);

		/// <summary>
		/// Returns the number of error codes to check that the enum return from H/L DLL matches this assembly
		/// </summary>
		/// <returns></returns>
		[DllImport("TORRADORReaderHighLevelAPI", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetErrorCodeCount")]
		internal static extern Int32 GetErrorCodeCount();

		/// <summary>
		/// Returns the number of event codes to check that the enum return from H/L DLL matches this assembly
		/// </summary>
		/// <returns></returns>
		[DllImport("TORRADORReaderHighLevelAPI", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetEventCodeCount")]
		internal static extern Int32 GetEventCodeCount();

		/// <summary>
		/// Returns the number of data type codes to check that the enum return from H/L DLL matches this assembly
		/// </summary>
		/// <returns></returns>
		[DllImport("TORRADORReaderHighLevelAPI", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "TORRADORReader_GetDataTypeCount")]
		internal static extern Int32 GetDataTypeCount();

		/// <summary>
		/// Shutdowns the RTE8000HighLevelAPI.DLL and releases all resources.
		/// </summary>
		/// <remarks>
		/// <para>This will disconnect the devices and release all resources and stop any access to the communications ports. This call is used after Initialise() to 
		/// clear down and release memory/connections in preparation for returning to the OS. This should not be confused with TORRADORReader_ClearDownState() that is only called after 
		/// a section of readings has been taken to clear down memory and return buffers safely so that further reading is possible in the process without having to reinitialise TORRADORReader
		/// </para>
		/// <para>For NIDE customers, the RTE8000 can be initialised and shutdown multiple times as different processes load and unload during the application. If the RTE8000 is already
		/// initialised and another process initialises the RTE8000, the second initialise will fail. This can be accessed by passing a NULL into the data callback,
		/// a previously registered callbac must already be installed. 
		/// </para>
		/// </remarks>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_Shutdown")]
		private static extern RTE8000ErrorCode ShutdownInternal();

		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_Reset")]
		public static extern RTE8000ErrorCode Reset();

		/// <summary>
		/// Returns that the API call is initialised or not.
		/// </summary>
		/// <returns>Returns 1 if it is intialised otherwise returns 0.</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_IsInitialised")]
		public static extern byte IsInitialised();

		/// <summary>
		/// Returns the current state of the camera reader.
		/// </summary>
		/// <returns>Returns current state of the reader. If there is an error returns error codes.</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_GetState")]
		public static extern ReaderState GetState();

		/// <summary>
		/// Sets the state of the ready to Activate or Enable, Placed into Low Power Mode or Terminated. To clear all errors force redetect allows a complete power recycle of the reader.
		/// </summary>
		/// <param name="aNewState">The new state of the reader</param>
		/// <param name="aForceRedetect">Flag controls if the reader is to be power cycled</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_SetState")]
		public static extern RTE8000ErrorCode SetState(ReaderState aNewState, bool aForceRedetect);

		/// <summary>
		/// Each time a block of data is read from the document the data must be cleared down in preparation for the next block.
		/// </summary>
		/// <remarks>
		/// <para>This allows RTE1000DLL to release memory buffers for future use and allocation that are specific to each document or block of data.</para>
		/// </remarks>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_ClearData")]
		public static extern RTE8000ErrorCode ClearData();

		/// <summary>
		///  Checks if the document is present or not on the reader.
		/// </summary>
		/// <returns>Returns "1" if document is present otherwise returns "0".</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_IsDocumentOnWindow")]
		public static extern byte IsDocumentOnWindow();

		/// <summary>
		/// Aborts the RF reading in offline document reader mode.
		/// </summary>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_RFAbort")]
		public static extern RTE8000ErrorCode RFAbort();

		/// <summary>
		/// Pauses flow of control until the reader detects that a document has been placed on the window or the platen.
		/// </summary>
		/// <remarks>
		/// <para>This function will force the Red light to come on if in full control mode. Note: In NIDE mode the set state readers in full control mode and after the read positions into visible lighting. 
		/// For financial reading, this function simply blocks until the document is on the window. NIDE or OEM developers can use this call to wait for the document to appear on the window or platen. 
		/// This frees up the developer from writing an API using callbacks to signify the document appearance. The document detection algorithms are same as those used in document control mode so all 
		/// settings and lighting operate in the same way
		/// </para>
		/// </remarks>
		/// <param name="aTimeout">The number of seconds the function waits for a document to appear before returning. If set to "-1" it will wait forever. If 0 is given then the function returns immediately if nothing is on the reader</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_WaitForDocumentOnWindow")]
		public static extern RTE8000ErrorCode WaitForDocumentOnWindow(Int32 aTimeout);

		/// <summary>
		/// After detection of a document, this function will control and read from the document and block until it is read. This function is designed for use with a automated feed reader as typically used in financial reading 
		/// where will you typically take over all functions of the reader. This API controls scan mode rotations. 
		/// </summary>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_ReadDocument")]
		public static extern RTE8000ErrorCode ReadDocument();

		/// <summary>
		/// The RTE8000 DLL maintains an internal buffer of returned data. This function must be called in response to signals returned via callback functions. The main data callback will return a specific
		/// type with an associated length, call this function to retrieve data and length. Data is passed in a temporary buffer and will be deleted soon after use, so all data must be copied to an application memory 
		/// buffer. In some cases the application must call this function twice. The first call length returned is set to zero, so RTE8000 returns the size or length of the buffer required to hold the result, in this way 
		/// the application can create the correct buffer and call this function again. For visual verification primarily, where the developer has created it's own scan mode, this function only does 1 source scan.
		/// </summary>
		/// <param name="aDataType">Type of data being requested</param>
		/// <param name="aDataPtr">Buffer holding the returned data</param>
		/// <param name="aDataLen">Length of buffer</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_GetData")]
		public static extern RTE8000ErrorCode GetData(RTE8000DataType aDataType,  
													  [MarshalAs(UnmanagedType.LPArray)] Byte[] aDataPtr,
													  ref Int32 aDataLen);


		/// <summary>
		/// The RTE8000 DLL uses plugins to store and extract data from 3rd party or differing data types. This function extracts data from plugins that are specified by the plugin name used. It allows access to data types that
		/// are not inherent inside RTE8000. These date types can come back in the EventCallback routine. The data types are plugin and feature specific and hold specinc information 
		/// </summary>
		/// <param name="aPluginName">Name of the plugin requesting the data</param>
		/// <param name="aFeatureNum">If the user knows the data required they can specify the feature number required rather than type</param>
		/// <param name="aPartNum">This is the arbitrary part of a feature. Many features return array's of data arbitrary in length. This parameter allows access to that data.</param>
		/// <param name="aDataPtr">The buffer holding the requested data</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_GetPluginData")]
		public static extern RTE8000ErrorCode GetPluginData([MarshalAs(UnmanagedType.LPStr)]string aPluginName, 
															Int32 aFeatureNum,
															Int32 aPartNum,
															ref IntPtr aDataPtr);


		/// <summary>
		/// Prepares the settings structure before applications are allowed to alter any of it's contents.
		/// </summary>
		/// <remarks>
		/// <para>InitialiseSettings must be called before first use and after any new release. It sets sensible defaults to the structure. This function can 
		/// only be called once and only after TORRADORReader_Initialise() has been called. 
		/// </para>
		/// </remarks>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_InitialiseSettings")]
		public static extern RTE8000ErrorCode InitialiseSettings();

		/// <summary>
		/// Saves the setting to the file specified in the call to RTE8000Initialise.
		/// </summary>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_SaveSettings")]
		public static extern RTE8000ErrorCode SaveSettings();

		/// <summary>
		/// Allows access to the settings required and returns the settings structure.
		/// </summary>
		/// <param name="aSettings">Updated structure of values for user interface purposes etc</param>
		/// <param name="aSize">Length required to copy the entire return buffer</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_GetSettings")]
		public static extern RTE8000ErrorCode GetSettings(ref RTE8000Settings aSettings, ref Int32 aSize);

		/// <summary>
		/// Updates the settings from the structure specified. This sets all information including serial port settings so in an RTE8000 system it can access multiple readers.
		/// </summary>
		/// <remarks>
		/// <para>Current RTE8000 functionality is limited to use of TORRADORReader_GetConnectedScanners() and TORRADORReader_SelectScanner() functions, all other aspects of this API are
		/// not supported</para>
		/// </remarks>
		/// <param name="aNewSettings">Structure to allow user interface update of settings</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_UpdateSettings")]
		public static extern RTE8000ErrorCode UpdateSettings(ref RTE8000Settings aNewSettings);


		/// <summary>
		/// Returns a list of connected RTE8000 reader serial ports through the use of a variable length list of null separated strings
		/// </summary>
		/// <param name="aSerialNumbers">The initial buffer returning a set of null separated strings the strings holding the reader serial numbers</param>
		/// <param name="aSerialNumbersLen">The length in bytes of the initial buffer holding the array of string</param>
		/// <param name="aNumScanners">The number of connected scanners or more if settings were not enough</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// , if there is not enough space in the buffer, aSerialNumber, returns the number of bytes required to return the data as well as the number of readers.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_GetConnectedScanners")]
        public static extern RTE8000ErrorCode GetConnectedScanners(IntPtr aSerialNumbers,
                                                                   Int32 aSerialNumbersLen,
													               ref Int32 aNumScanners);

		/// <summary>
		/// This API allows a custom hardwar design to specify a serial number rather than using a USB id number to open a communication port. First it scans an RS232 port
		/// </summary>
		/// <param name="aSerialNumber">The custom serial number</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_SelectScanner")]
		public static extern RTE8000ErrorCode SelectScanner([MarshalAs(UnmanagedType.LPStr)] String aSerialNumber);

		/// <summary>
		/// Enables or disables encapsulated functionality in plugins.
		/// </summary>
		/// <remarks>
		/// Plugins provide encapsulated function spaces. They allow a user application to become more modular and to contain specialised functions that can be enabled and disabled easily and act as a form of licencing 
		/// for specialisd functionaility. Plugins also have priority to initialise and to return data so can act as a pre-processor of data. All plugins are in a priority order dictating which one gets to set 
		/// up and return data first. The logging plugin must be enabled as it returns all non standard data to an application via the event callback. The HTML plugin returns 
		/// all the data through the data callback. 
		/// </remarks>
		/// <param name="aPluginName">Excplicit plugin name</param>
		/// <param name="aEnabled">Boolean to indicate state</param>
		/// <returns>NIDE. Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_EnablePlugin")]
		public static extern RTE8000ErrorCode EnablePlugin([MarshalAs(UnmanagedType.LPStr)] String aPluginName, byte aEnabled);

		/// <summary>
		/// Checks Wheather a plugin is enabled or not.
		/// </summary>
		/// <param name="aPluginName">Name of plugin</param>
		/// <param name="aEnabled">Returns "1" if it is enabled or "0" if it is disabled</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_IsPluginEnabled")]
		public static extern RTE8000ErrorCode IsPluginEnabled([MarshalAs(UnmanagedType.LPStr)] String aPluginName, ref byte aEnabled);

		/// <summary>
		/// Returns the plugin name of all plugins available.
		/// </summary>
		/// <param name="aPluginName">Returned plugin name</param>
		/// <param name="aPluginNameLen">Length of string of the plugin name</param>
		/// <param name="aPluginIndex">Plugin index</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_GetPluginName")]
		public static extern RTE8000ErrorCode GetPluginName (System.Text.StringBuilder aPluginName, ref int aPluginNameLen, int aPluginIndex);

		/// <summary>
		/// Enables the code order of the plugin.
		/// </summary>
		/// <remarks>
		/// 	A given a plugin name the sub DLL's are processed in a specified random execution order so the last plugin runs after all others. Only plugins that return data into the main data callback can be set in order or priority execution. Setting to -1 lets RTE8000 DLL choose the order
		/// </remarks>
		/// <param name="aPluginName">Name of the plugin in question</param>
		/// <param name="aOrder">Level of priority. Leave -1 to ignore setting this property</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_SetPluginOrder")]
		public static extern RTE8000ErrorCode SetPluginOrder([MarshalAs(UnmanagedType.LPStr)] String aPluginName, int aOrder);

		/// <summary>
		/// Main function to create a log file for monitoring reader settings during all states and states of DLL
		/// </summary>
		/// <param name="aEnabled">Set true to activate logging. As logging is supported in RTE8000DLL no plugin is required</param>
		/// <param name="aLogLevel">The detail in the log file, set to -1 to ignore this parameter</param>
		/// <param name="aLogMask">Sets the sub categories that will appear in the log file as defined by RTE8000 Programmers Manual. -1 to ignore</param>
		/// <param name="aFilename">Where to create the file, if left NULL RTE8000.log is used</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_EnableLogging")]
		public static extern RTE8000ErrorCode EnableLogging(byte aEnabled, int aLogLevel, int aLogMask, [MarshalAs(UnmanagedType.LPStr)] String aFilename);


		/// <summary>
		/// Creates log message at aLevel and mask aMask
		/// </summary>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		/// <param name="aLevel">Level</param>
		/// <param name="aMask">Mask</param>
		/// <param name="aLocation">Origin of log message</param>
		/// <param name="aMessage">Message</param>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_LogMessage")]
		public static extern RTE8000ErrorCode LogMessage(int aLevel, int aMask, [MarshalAs(UnmanagedType.LPStr)] String aLocation, [MarshalAs(UnmanagedType.LPStr)] String aMessage);

		
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_GetLastError")]
		public static extern RTE8000ErrorCode GetLastError(ref RTE8000ErrorCode aErrorCode, IntPtr aErrorString, ref int aStrLen);

		/// <summary>
		/// Returns the last error code from TORRADORReaderHighLevelAPI.DLL holding a value defined in RTE8000Errors.h
		/// </summary>
		/// <param name="aErrorCode">Error code being interogated to determine error message</param>
		/// <param name="aErrorString">The initial buffer returning a set of null separated strings the strings holding the error message</param>
		/// <param name="aStrLen">The length in bytes of the initial buffer holding character string of the human readable form of the error code</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// , if there is not enough space in the buffer, aSerialNumber, returns the number of bytes required to return the data.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("RTE8000HighLevelAPI.Dll", EntryPoint = "TORRADORReader_GetErrorMessage")]
		public static extern RTE8000ErrorCode GetErrorMessage(RTE8000ErrorCode aErrorCode, IntPtr aErrorString, ref int aStrLen);



		/// <summary>
		/// Returns the serial number used at assembly level
		/// </summary>
		/// <param name="aSerialNumber">32 bit RTE8000 serial reader number.</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		[DllImport("TORRADORReaderHighLevelAPI", EntryPoint = "TORRADORReader_GetCameraSerialNumber")]
		public static extern RTE8000ErrorCode GetCameraSerialNumber(ref Int32 aSerialNumber);

		/// <summary>
		/// Initialises the high level API, installs the callbacks and checks the enum counts against the DLL
		/// </summary>
		/// <param name="aDataCallback">Mandatory data callback routine</param>
		/// <param name="aEventCallback">Mandatory event callback routine</param>
		/// <param name="aErrorCallback">Mandatory error callback routine</param>
		/// <param name="aCertificateCallback">Reseerved for plugin developers and NIDE system integrators. NULL. Not supported in OEM</param>
		/// <param name="aProcessMessages">Flag that when set high allows RTE8000HighLevelAPI.dll to process all Windows input messages</param>
		/// <param name="aProcessInputMessages">Flag when set low hides all input messages from application and assumes RTE8000HighLevelAPI.dll will process all input</param>
		/// <param name="aParam">A parameter that is passed to every callback to distinguish in a multi instance environment</param>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		public static RTE8000ErrorCode Initialise(RTE8000HLDataCallback aDataCallback,
													RTE8000EventCallback aEventCallback,
													RTE8000ErrorCallback aErrorCallback,
													RTE8000CertificateCallback aCertificateCallback,
													byte aProcessMessages,
													byte aProcessInputMessages,
													Int32 aParam)
		{
			prDataCallback = aDataCallback;
			prEventCallback = aEventCallback;
			prErrorCallback = aErrorCallback;
			prCertificateCallback = aCertificateCallback;

			RTE8000ErrorCode retVal = InitialiseInternal(prDataCallback, prEventCallback, prErrorCallback, prCertificateCallback, aProcessMessages, aProcessInputMessages, aParam);

			if (retVal == RTE8000ErrorCode.NO_ERROR_OCCURRED)
			{
				// Check the C# enums, because they have to be hard coded, against the DLL enums, which are created fom the publioc header file
				if (!CheckEnumCount(GetErrorCodeCount(), (Int32)RTE8000ErrorCode.NUM_ERROR_CODES, "ErrorCode") ||
					!CheckEnumCount(GetEventCodeCount(), Enum.GetValues(typeof(EventCode)).Length, "EventCode") ||
					!CheckEnumCount(GetDataTypeCount(), (Int32)RTE8000DataType.NUM_RTE_DATATYPES, "DataTypeCode"))
				{
					retVal = RTE8000ErrorCode.ERROR_MISMATCH_IN_AN_ENUM;
				}
			}

			return retVal;
		}

		private static bool CheckEnumCount(Int32 aDLLCount, Int32 aAssemblyCount, String aEnumName)
		{
			bool retValue = true;
			if (aDLLCount != aAssemblyCount)
			{
				LogMessage(1,
							-1,
							"Initialise",
							aEnumName + " count mismatch. HighLevel DLL Count: " + aDLLCount + " Assembly DLL Count: " + aAssemblyCount
							);
				retValue = false;
			}

			return retValue;
		}

		/// <summary>
		/// Shuts down the Sanner API reader. Optionally interfaces hte sanner to the OS
		/// </summary>
		/// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
		/// All error code are defined in RTE8000ErrorCode</returns>
		public static RTE8000ErrorCode Shutdown()
		{
			RTE8000ErrorCode retVal = ShutdownInternal();
			prDataCallback = null;
			prEventCallback = null;
			prErrorCallback = null;
			prCertificateCallback = null;

			return retVal;
		}

		public static RTE8000ErrorCode LogFormatted(
						int aLevel,
						int aMask,
						String aLocation,
						String aFormat,
						params Object[] aValues)
		{
			string message = String.Format(aFormat, aValues);
			return HighLevelAPI.LogMessage(aLevel, aMask, aLocation, message);
		}

	}


	namespace LowLevelAPI
	{
	    public class Camera
	    {
	        /// <summary>
	        /// The RTE8000 DLL uses plugins to store and extract data from 3rd party or differing data types. This function extracts data from plugins that are specified by the plugin name used. It allows access to data types that
	        /// are not inherent inside RTE8000. These date types can come back in the EventCallback routine. The data types are plugin and feature specific and hold specinc information Initialises the RTE8000 low level camera control API
	        /// </summary>
	        /// <param name="aSettings">Camera setup structure that also holds structures that initialise the reader. Must be called first before all other API calls</param>
	        /// <param name="aReaderDir">The directory that reader can create log files. NULL sets a default. Application must have permissions to write to this directory</param>
	        /// <param name="aStartSuspended">Set to 1 if the camera is to start in suspended mode, so that it stops between detection phases, 0 when to continue after a callback</param>
	        /// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
	        /// All error code are defined in RTE8000ErrorCode</returns>
	        [DllImport("TORRADORReaderLowLevelAPI",
	            CallingConvention = CallingConvention.Cdecl,
	            EntryPoint = "TORRADORReader_CameraInitialise")]
	        public static extern RTE8000ErrorCode Initialise(ref CameraSettings aSettings,
	            [MarshalAs(UnmanagedType.LPStr)] String aReaderDir,
	            byte aStartSuspended);

	        /// <summary>
	        /// Shuts down the low level camera API, stops all comms and releases memory. You cannot call this function from inside a callback in suspendmode
	        /// </summary>
	        /// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
	        /// All error code are defined in RTE8000ErrorCode</returns>
	        [DllImport("TORRADORReaderLowLevelAPI",
	            CallingConvention = CallingConvention.Cdecl,
	            EntryPoint = "TORRADORReader_CameraShutdown")]
	        public static extern RTE8000ErrorCode Shutdown();

	        /// <summary>
	        /// Returns "1" if the camera is initialised or returns "0" if it is not
	        /// </summary>
	        /// <returns></returns>
	        [DllImport("TORRADORReaderLowLevelAPI",
	            CallingConvention = CallingConvention.Cdecl,
	            EntryPoint = "TORRADORReader_IsCameraInitialised")]
	        public static extern byte IsInitialised();

	        /// <summary>
	        /// Placed in control of the system to detect a document. When found a callback is called either aDocFoundCallback or aDocRemovedCallback. System loops forever until a document is found and placed in a steady position or stopped
	        /// </summary>
	        /// <param name="aBlocking">Set to 1 if this API call to block, 0 for non blocking to block until operation complete. If so this function will not return until the document has been detected and has come to rest or the camera has to be stopped</param>
	        /// <param name="aUseUV">Set to 1 to use UV lighting to detect the document, use the UV settings under control of aCamSettings.enableUV. This ignores visible lighting detection</param>
	        /// <param name="aQA">Activates QA scanning in response to aValidateDocumentPositionCallback being called, full control. (NIDE only no effect in OEM)</param>
	        /// <param name="aDocPosition">The detected(if not UV) location where the document was found, valid on return</param>
	        /// <param name="aDocPositionSide2">The detected(if not UV) location where the document was found dual sided scanner, valid on return</param>
	        /// <param name="aCamSettings">Returns the last state of the camera</param>
	        /// <param name="aOCRUserSettings">OCR language settings and data height, not currently supported</param>
	        /// <param name="aDocDetectSettings">DocDetectSettings. Not currently supported</param>
	        /// <param name="aDocFoundCallback">A callback function to be called when the document is found and placed in a stable position</param>
	        /// <param name="aDocRemovedCallback">A callback function to be called when the document is removed from the platen after it has been found</param>
	        /// <param name="aValidateDocumentPositionCallback">A callback that is called to validate a new document position found, allows the developer etc to adjust the position for better QA scanning. See Programmers Guide</param>
	        /// <param name="aParam">Optional parameter passed to the callbacks. Not currently supported</param>
	        /// <param name="aEvent">Optional event supplied by a multi scanner system to signal completion of a scanner as all scanners will be in this function at the same time. Allows synchronisation between cameras.</param>
	        /// <param name="aDocPosSettings">Document positioning status. Set retries and setup info. 0 uses defaults</param>
	        /// <param name="aDocPosSettingsSide2">Document positioning status in URS detection for dual sided scanners</param>
	        /// <param name="aImgSettings">Determines the colour settings for each image, grayscale, colour and bi-tonal which images are enabled and if required if the image should be purged from memory once read</param>
	        /// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
	        /// All error code are defined in RTE8000ErrorCode</returns>
	        [DllImport("TORRADORReaderLowLevelAPI",
	            CallingConvention = CallingConvention.Cdecl,
	            EntryPoint = "TORRADORReader_CameraDetectDocument")]
	        public static extern RTE8000ErrorCode DetectDocument(
	            byte aBlocking,
	            byte aUseUV,
	            byte aQA,
	            ref Box aDocPosition,
	            ref Box aDocPositionSide2,
	            ref CameraSettings aCamSettings,
	            ref OCRUserSettings aOCRUserSettings,
	            ref DocDetectSettings aDocDetectSettings,
	            MulticastDelegate aDocFoundCallback,
	            MulticastDelegate aDocRemovedCallback,
	            MulticastDelegate aValidateDocumentPositionCallback,
	            Int32 aParam,
	            IntPtr aEvent,
	            ref DocPositionSettings aDocPosSettings,
	            ref DocPositionSettings aDocPosSettingsSide2,
	            ref ImgSettings aImgSettings);

	        /// <summary>
	        /// Locates the document in UV or visible lighting. This is a minimal function to call that positions documents without QA checking. This function is used for UV detection and
	        /// </summary>
	        /// <param name="aUseUV">Set to 1 to use UV lighting to detect the document, use the UV settings under control of aCamSettings.enableUV. This ignores visible lighting detection</param>
	        /// <param name="aQA">Activates QA scanning in response to aValidateDocumentPositionCallback being called. (NIDE only no effect in OEM)</param>
	        /// <param name="aDocPosition">The detected(if not UV) location where the document was found, valid on return</param>
	        /// <param name="aDocPositionSide2">The detected(if not UV) location where the document was found dual sided scanner, valid on return</param>
	        /// <param name="aDocFound">1 if a aDocFound was found and placed in a stable position, 0 otherwise</param>
	        /// <param name="aCamSettings">Camera initialisation structure that sets up all parameters in reader. Passed after initialisation to sustain reader state</param>
	        /// <param name="aDocDetectSettings">Sets detection settings see structure comments for usage</param>
	        /// <param name="aBlocking">Set to 1 if this API call to block, 0 for non blocking to block until operation complete. If so this function will not return until the document has been detected and has come to rest or the camera has to be stopped</param>
	        /// <param name="aEvent">Optional event supplied by a multi scanner system to signal completion of a scanner as all scanners will be in this function at the same time. Allows synchronisation between cameras.</param>
	        /// <param name="aDocPosSettings">Document positioning status. Set retries and setup info. 0 uses defaults</param>
	        /// <param name="aDocPosSettingsSide2">Document positioning status in URS detection for dual sided scanners</param>
	        /// <param name="aImgSettings">Determines the colour settings for each image, grayscale, colour and bi-tonal which images are enabled and if required if the image should be purged from memory once read</param>
	        /// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
	        /// All error code are defined in RTE8000ErrorCode</returns>
	        [DllImport("TORRADORReaderLowLevelAPI",
	            CallingConvention = CallingConvention.Cdecl,
	            EntryPoint = "TORRADORReader_CameraLocateDocument")]
	        public static extern RTE8000ErrorCode LocateDocument(byte aUseUV,
	            byte aQA,
	            ref Box aDocPosition,
	            ref Box aDocPositionSide2,
	            ref byte aDocFound,
	            ref CameraSettings aCamSettings,
	            ref DocDetectSettings aDocDetectSettings,
	            byte aBlocking,
	            IntPtr aEvent,
	            ref DocPositionSettings aDocPosSettings,
	            ref DocPositionSettings aDocPosSettingsSide2,
	            ref ImageSettings aImgSettings);

	        /// <summary>
	        /// This function takes a snapshot via the RTE8000 camera from one specific lighting system. In MONO6602 this is overridden to
	        /// </summary>
	        /// <param name="aBlocking">Set to 1 if this API call to block, 0 for non blocking to block until operation complete. If so this function will not return until the document has been detected and has come to rest or the camera has to be stopped</param>
	        /// <param name="aLight">Lighting type as defined in the Lighting structure. Which light mechanism to use. If MONO9640 then and R fluoescent is specified, IRRGBF capture is enabled. So the image returned is an image that has different QE characteristics in the filter. </param>
	        /// <param name="aLightingBanks">Banks of lights selected. For MONO6602 lit from the indira image is taken in a prelims, then all banks are fired. This allows source rotation.</param>
	        /// <param name="aBrightnessSettings">Sets the general brightness settinsg of the camera</param>
	        /// <param name="aSettings">Camera settings</param>
	        /// <param name="aDataCallback">Data callback function to return data asynchronously via an event callback</param>
	        /// <param name="aParam">Parameter passed to the data callback to identify instance</param>
	        /// <param name="aSequenceNum">Feint digit. Systems may want to scan feint digits first as feint digit readability is dependent on exposure period being able to record counts of fluoresence. Paper that is not pointed towards the UV lamp will not have its exposure time increased</param>
	        /// <param name="aEvent">Optional event supplied by a multi scanner system to signal completion of a scanner as all scanners will be in this function at the same time. Allows synchronisation between cameras</param>
	        /// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
	        /// All error code are defined in RTE8000ErrorCode</returns>
	        [DllImport("TORRADORReaderLowLevelAPI",
	            CallingConvention = CallingConvention.Cdecl,
	            EntryPoint = "TORRADORReader_CameraTakeSnapshot")]
	        public static extern RTE8000ErrorCode TakeSnapshot(byte aBlocking,
	            Int32 aLight,
	            Int32 aLightingBanks,
	            ref BrightnessSettings aBrightnessSettings,
	            ref CameraSettings aSettings,
	            MulticastDelegate aDataCallback,
	            IntPtr aParam,
	            Int32 aSequenceNum,
	            IntPtr aEvent);

	        /// <summary>
	        /// For OEM mode this function locks and starts a thread that is doing an operation. The reentrant blocking approach cannot be used as you are in single threaded mode so a thread cannot be interrupted.
	        /// </summary>
	        /// <returns>Returns "1" if operation is active otherwise returns "0". If there is an error returns error codes</returns>
	        [DllImport("TORRADORReaderLowLevelAPI",
	            CallingConvention = CallingConvention.Cdecl,
	            EntryPoint = "TORRADORReader_IsCameraActive")]
	        public static extern byte IsActive();


	        /// <summary>
	        /// NIDE mode only. This function cancels the queue of instructions and drops back into suspended mode. It allows the system to be setup and after an error reinstated into a new mode
	        /// </summary>
	        /// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
	        /// All error code are defined in RTE8000ErrorCode</returns>
	        [DllImport("TORRADORReaderLowLevelAPI",
	            CallingConvention = CallingConvention.Cdecl,
	            EntryPoint = "TORRADORReader_CameraCancelQueue")]
	        public static extern RTE8000ErrorCode CancelQueue();

	        /// <summary>
	        /// This seperate function allows fine control of UV on and off.It is independent fo the main reading function and must be called first. The reading function will always take fluorescence images if required and identifiable.
	        /// </summary>
	        /// <param name="aBlocking">Set to 1 if this API call to block, 0 for non blocking to block until operation complete. If so this function will not return until the document has been detected and has come to rest or the camera has to be stopped</param>
	        /// <param name="aEnabled">Enable the UV on or off</param>
	        /// <param name="aEvent">Optional event supplied by a multi scanner system to signal completion of a scanner as all scanners will be in this function at the same time. Allows synchronisation between cameras</param>
	        /// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
	        /// All error code are defined in RTE8000ErrorCode</returns>
	        [DllImport("TORRADORReaderLowLevelAPI",
	            CallingConvention = CallingConvention.Cdecl,
	            EntryPoint = "TORRADORReader_EnableUV")]
	        public static extern RTE8000ErrorCode EnableUV(byte aBlocking,
	            byte aEnabled,
	            IntPtr aEvent);

	        /// <summary>
	        /// This call is designed to return to the system the amount of time before the UV can be used in snapshot mode.
	        /// </summary>
	        /// <param name="aSettings">Camera setup parameters</param>
	        /// <param name="aWarmupTime">Actual warmup time in ms returned</param>
	        /// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
	        /// All error code are defined in RTE8000ErrorCode</returns>
	        [DllImport("TORRADORReaderLowLevelAPI",
	            CallingConvention = CallingConvention.Cdecl,
	            EntryPoint = "TORRADORReader_GetUVWarmupTime")]
	        public static extern RTE8000ErrorCode GetUVWarmupTime(ref CameraSettings aSettings,
	            ref Int32 aWarmupTime);

	        /// <summary>
	        /// Gets the last enabled UV time down to warmup mS resolution to mimimise the exposure time of the document in programmable laser mode.
	        /// </summary>
	        /// <returns></returns>
	        [DllImport("TORRADORReaderLowLevelAPI",
	            CallingConvention = CallingConvention.Cdecl,
	            EntryPoint = "TORRADORReader_GetUVEnabledTime")]
	        public static extern Int32 GetUVEnabledTime();

	        /// <summary>
	        /// Returns a serial number associated with the camera, so ownership of the device can be established
	        /// </summary>
	        /// <param name="aSerialNumber">32 bit RTE8000 serial camera number.</param>
	        /// <returns>Returns RTE8000_OK if successfully load DLL/Plugin and can execute the API call succesfully. If there is an error returns a error code.
	        /// All error code are defined in RTE8000ErrorCode</returns>
	        [DllImport("TORRADORReaderLowLevelAPI",
	            CallingConvention = CallingConvention.Cdecl,
	            EntryPoint = "TORRADORReader_LL_GetCameraSerialNumber")]
	        public static extern RTE8000ErrorCode GetSerialNumber(ref Int32 aSerialNumber);

	        /// <summary>
	        /// Function activates the lights as specified in overriding all AE settings. Integrate time is fixed to a value, 0 being the default, allowing almost instantaneous capture
	        /// </summary>
	        public const Int32 LIGHT_RED = 0x01;            // Activates red lighting
	        /// <summary>
	        /// Function activates the lights as specified in overriding all AE settings. Integrate time is fixed to a value, 0 being the default, allowing almost instantaneous capture
	        /// </summary>
	        public const Int32 LIGHT_GREEN = 0x02;          // Activates green lighting
	        /// <summary>
	        /// Function activates the lights as specified in overriding all AE settings. Integrate time is fixed to a value, 0 being the default, allowing almost instantaneous capture
	        /// </summary>
	        public const Int32 LIGHT_BLUE = 0x04;           // Activates blue lighting
	        /// <summary>
	        /// Function activates the lights as specified in overriding all AE settings. Integrate time is fixed to a value, 0 being the default, allowing almost instantaneous capture
	        /// </summary>
	        public const Int32 LIGHT_IRFULL = 0x08;         // Activates full IR
	        /// <summary>
	        /// Function activates the lights as specified in overriding all AE settings. Integrate time is fixed to a value, 0 being the default, allowing almost instantaneous capture
	        /// </summary>
	        public const Int32 LIGHT_IRPART = 0x10;         // Activates part part (650ish) IR
	        /// <summary>
	        /// Function activates the lights as specified in overriding all AE settings. Integrate time is fixed to a value, 0 being the default, allowing almost instantaneous capture
	        /// </summary>
	        public const Int32 LIGHT_UV = 0x20;             // Activates full UV, as for mono6720 this is obselete because the duration is so short. 

	        /// <summary>
	        /// In a TORRADORReader fitted with "multiple light banks fitted, which side on the TORRADORReader to act upon. 
	        /// </summary>
	        public const Int32 LIGHT_BANK_LEFT = 0x01;      // Activates the Left bank, aSettings Left Option selector must support this, used in 2 scopes only
	        /// <summary>
	        /// This function acts upon the bank on the main microphone. If no LIGHT_BANKS(anything) flags are found the system flashes ALL lamps
	        /// </summary>
	        public const Int32 LIGHT_BANK_FRONT = 0x02;     // Activates the front, where visible the microphone is, bank of lights. If no LIGHT_BANKS(anything) flags are found the system flashes ALL lamps
	        public const Int32 LIGHT_BANK_RIGHT = 0x04;
	        public const Int32 LIGHT_BANK_BACK = 0x08;      // Activates the bank at the back with respect to the microphone
	        /// <summary>
	        /// Fire all lights in all banks
	        /// </summary>
	        public const Int32 LIGHT_BANK_ALL = (LIGHT_BANK_LEFT | LIGHT_BANK_FRONT | LIGHT_BANK_RIGHT | LIGHT_BANK_BACK);
	    }
	}
}
