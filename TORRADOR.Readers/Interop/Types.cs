/*
 * Declares the shapes of the native library's boundary. The delegate types are function-pointer
 * signatures the library calls back through, and the structs mirror its memory so that blocks it
 * hands over can be read field by field. All delegates use Cdecl. Most structs use Pack = 1, so
 * offsets follow declaration order with no padding.
 */
using System;
using System.Runtime.InteropServices;
using TORRADOR.Readers.FullPage;
using TORRADOR.Readers.Modules;

namespace TORRADOR.Readers.Interop
{
	#region callbacks from the native library

	/// <summary>
	/// A delegate passed to native code as a function pointer must stay referenced on the managed
	/// side for as long as the library may call it, or the runtime can collect it.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void DataDelegate(IntPtr aParam, DataType aDataType, int aDataLen, IntPtr aDataPtr);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void EventDelegate(IntPtr aParam, EventCode aEventType);

	/// <summary>
	/// With no CharSet given, string parameters default to ANSI marshaling, so the library's
	/// null-terminated text is copied into a managed string for the call.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void ErrorDelegate(ErrorCode aErrorCode, string aErrorMsg);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void WarningDelegate(WarningCode aWarningCode, string aWarningMsg);

	/// <summary>
	/// A bool return marshals as a 4-byte Win32 BOOL. The ref length arrives as a pointer, so the
	/// callback can write back how many bytes it put in the buffer.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate bool CertificateDelegate(IntPtr aParam, IntPtr aCertIdentifier, int aCertIdentifierLen,
		RF.CertType aCertType, IntPtr aCertBuffer, ref int aCertBufferLen);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void MrzCorrectionDelegate(IntPtr aParam, IntPtr aMrzLine1, IntPtr aMrzLine2, IntPtr aMrzLine3, int aLineCount);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate bool SignRequestDelegate(IntPtr aParam, IntPtr aBufferToSign, int aBufferToSignLen,
		IntPtr aCertificateBuffer, int aCertificateBufferLen, RF.CertType aCertType, IntPtr aSignature, ref int aSignatureLen);

	/// <summary>
	/// Each ref parameter is a pointer into native memory, and values assigned in the callback are
	/// written back through it. The two bool parameters are each 4 bytes wide, not 1.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate bool RFPasswordDelegate(IntPtr aParam, int aSequenceNum, ref RF.RFAccessControlPasswords aPasswordsInOut,
		bool aOnlyAcceptsMRZ, ref RF.AccessControlPasswordMethod aPasswordMethodOut, ref bool aChipRemovedFromFieldOut);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate bool SkipPluginDelegate(IntPtr aParam, string aPluginName);

	/// <summary>
	/// The snippet lengths are unsigned 32-bit, unlike the int lengths used by the other callbacks.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void AuthenticationImageDelegate(IntPtr aParam, Authentication.DataType aDataType,
		IntPtr aSnippet1, UInt32 aSnippet1Length, string aThresh1, IntPtr aSnippet2, UInt32 aSnippet2Length, string aThresh2);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void AuthenticationResultDelegate(IntPtr aParam, Authentication.Result aResultType, string aResult);

	#endregion

	#region structures as the native library lays them out

	/// <summary>
	/// The settings as the native library holds them; the directories are strings it owns.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct ReaderSettings
	{
		/// <summary>
		/// The native side reads this struct by offset, so the fields must keep this exact order
		/// and these types. Inserting, removing or reordering one shifts every later field.
		/// </summary>
		public CameraSettings puCameraSettings;
		public DocDetectSettings puDocDetectSettings;
		public DocPositionSettings puDocumentPositionSettings;
		public DocPositionSettings puDocumentPositionSettingsSide2;
		public ImgSettings puImageSettings;
		public PhotoSettings puPhotoSettings;
		public OCRSettings puOcrSettings;
		public OCRUserSettings puOcrUserSettings;
		public DirtDetectSet puDirtDetectSettings;
		public SoundSettings puSoundSettings;
		public LedSettings puLedSettings;
		public RFIDSettings puRFIDSettings;
		public ImageDebug puImgDebug;
		public DataSendSet puDataToSend;
		public LoggingSettings puLoggingSettings;
		public Modules.Swipe.SwipeSettings puSwipeSettings;
		public UHFSettings puUHFSettings;
		public DocProcessingSettings puDocProcessingSettings;
		/// <summary>
		/// Held as raw pointers so each field takes one native pointer's width. The text must be
		/// read from the memory they point to.
		/// </summary>
		public IntPtr puLayoutDatabaseDir;
		public IntPtr puLogDir;
		public IntPtr puReaderDir;
		public IntPtr puExeDir;
		public IntPtr puBinDir;
		public IntPtr puCfgDir;
		public IntPtr puPluginDir;
		public IntPtr puDataDir;
	}

	/// <summary>
	/// No Pack is set here, so fields get natural alignment. In a 64-bit process puData is 8 bytes
	/// and puDataLen starts at offset 8; in a 32-bit process it starts at 4.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct PluginData
	{
		public IntPtr puData;
		public int puDataLen;
		public DataFormat puDataFormat;
		public int puECINumber;
		public PluginID puFeatureTypeID;
		public int puTotalFeatures;
		public int puFeatureNum;
		public Region puFeatureRegion;
		public int puPartNum;
		public int puTotalParts;
		public IntPtr puFeatureName;
		public IntPtr puFieldName;
	}

	/// <summary>
	/// Followed in memory by puFIRNumFingers pointers to DG3FingerImage.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct DG3FingerprintData
	{
		/// <summary>
		/// Each ByValArray inlines 8 bytes. With Pack = 1 puFIRRecordLength sits at offset 16 and
		/// puFIRNumFingers at offset 44, after the three further 8-byte arrays.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] puFIRFormatID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] puFIRVersion;
		public int puFIRRecordLength;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] puFIRCBEFFProductID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] puFIRScannerID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] puFIRImgAcquisitionLevel;
		public int puFIRNumFingers;
		public int puFIRScaleUnits;
		public int puFIRScanResHoriz;
		public int puFIRScanResVert;
		public int puFIRImageResHoriz;
		public int puFIRImageResVert;
		public int puPixelDepth;
		public FIR_IMG_COMPRESSION puFIRImgCompresion;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct DG3FingerImage
	{
		public int puDataAndHeaderLength;
		public FIR_FINGER_POSITION puFingerPosition;
		/// <summary>
		/// The four single-byte fields sit back to back with no padding before puHorizNumPixels.
		/// </summary>
		public byte puNumberOfViews;
		public byte puViewNumber;
		public byte puImageQuality;
		public byte puImpressionType;
		public int puHorizNumPixels;
		public int puVertNumPixels;
		public IntPtr puDataBuffer;
		public int puDataBufferSize;
	}

	/// <summary>
	/// DataItems points to DataItemCount AAMVADataItem structures.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct AAMVAData
	{
		/// <summary>
		/// Parsed and Header are embedded by value, so their sizes fix where DataItemCount begins.
		/// </summary>
		public AAMVAParsedData Parsed;
		public AAMVAHeader Header;
		public int DataItemCount;
		/// <summary>
		/// Consecutive items lie Marshal.SizeOf(AAMVADataItem) apart. Under the default ANSI char
		/// width that is AAMVA_DATA_ID_LENGTH plus twice AAMVA_MAX_BUFFER_LENGTH bytes.
		/// </summary>
		public IntPtr DataItems;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct AAMVADataItem
	{
		/// <summary>
		/// ByValTStr keeps room for a terminating null, so at most SizeConst minus one characters
		/// survive.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.AAMVA_DATA_ID_LENGTH)]
		public string ID;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.AAMVA_MAX_BUFFER_LENGTH)]
		public string Name;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.AAMVA_MAX_BUFFER_LENGTH)]
		public string Value;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct UHFTagIDData
	{
		public int puManufacturerID;
		public int puMaskDesignerID;
		public int puModelNumber;
		/// <summary>
		/// C# long is always 64-bit, so the native field must be a 64-bit integer on every
		/// platform.
		/// </summary>
		public long puSerialNumber;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = Constants.MAX_CODELINE_FIELD_LENGTH)]
		public byte[] puRawDataBuffer;
		public int puRawDataBufferSize;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct UHFTagMemoryData
	{
		/// <summary>
		/// Fixed inline buffers of MAX_CODELINE_FIELD_LENGTH and MAX_DATA_FIELD_LENGTH bytes.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = Constants.MAX_CODELINE_FIELD_LENGTH)]
		public byte[] puUID;
		public int puUIDLen;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = Constants.MAX_DATA_FIELD_LENGTH)]
		public byte[] puDataBuffer;
		public int puDataBufferLen;
		public UHF.MemoryBank puMemoryBank;
		/// <summary>
		/// Unsigned 32-bit offset within the memory bank named above.
		/// </summary>
		public uint puBankOffset;
	}

	/// <summary>
	/// The first fields of an unmanaged GDI+ Bitmap object.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct BitmapUnmanaged
	{
		/// <summary>
		/// vTable is 4 bytes. In a 64-bit process default alignment inserts 4 bytes of padding,
		/// placing nativeImage at offset 8; in a 32-bit process it is at 4.
		/// </summary>
		public int vTable;
		public IntPtr nativeImage;
		public Microsoft.Interop.GdiPlus.GpStatus lastResult;
		public Microsoft.Interop.GdiPlus.GpStatus loadStatus;
	}

	#endregion
}
