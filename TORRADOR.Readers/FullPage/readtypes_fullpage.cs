namespace TORRADOR.Readers.FullPage
{
	public struct BarcodeInformation 
	{
		public string puFeatureName;
		public PluginID puFeatureTypeID;
		public BarcodeMagContentType puContentType;
	}

	public enum BarcodeMagContentType
	{
		BMCT_EMPTY,
		BMCT_AAMVA,
		BMCT_ILO,
		BMCT_ANSI_STRING,
	}

	public struct BaseProcessResult 
	{
		public string puProcessName;
		public string puProcessTypeStr;
		public ProcessType puProcessType;
		public ProcessCategory puProcessCategory;
		public int puWeighting;
		public bool puResult;
        public bool puMandatoryFailFromProcess;
        public float puConfidence;
		public float puConfidenceSuccessThreshold;
		public double puXOffset;
		public double puYOffset;
	} 

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct Box 
	{
		public int							left;
		public int							top;
		public int							wdt;
		public int							hgt;
		public float						ave;
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct BoxArray 
	{
		public Box							b1;
		public Box							b2;
		public Box							b3;
		public Box							b4;
		public Box							b5;
		public Box							b6;
		public Box							b7;
		public Box							b8;
		public Box							b9;
		public Box							b10;
		public Box							b11;
		public Box							b12;
		public Box							b13;
		public Box							b14;
		public Box							b15;
		public Box							b16;
		public Box							b17;
		public Box							b18;
		public Box							b19;
		public Box							b20;
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct BrightnessSettings 
	{
		public float						gain;
		public float						exp;
		public float						rgain;
		public float						bgain;
		public float						gagain;
		public float						gbgain;
		public float						gamma;
		public float						scaleBrightness;
		public int							cmatrix;
		public int							ledLevela;
		public int							ledLevelb;
		public int							puIlluminationBanks;
		public Modules.Camera.AmbientRemovalMethod	puAmbientRemoval;
		public byte							puLightingProfile;
		public byte							puHardwareWBG;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] public bool puUseAntiGlare;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] public bool puUseGammaInSnapshot;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] public bool puUseSequentialImaging;
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct CameraSettings 
	{
		public BrightnessSettings				uv;
		public BrightnessSettings				ir;
		public BrightnessSettings				irlow;
		public BrightnessSettings				red;
		public BrightnessSettings				green;
		public BrightnessSettings				blue;
		public BrightnessSettings				reserved1;
		public BrightnessSettings				reserved2;
		public BrightnessSettings				vis;
		public BrightnessSettings				irLeft;
		public BrightnessSettings				irRight;
		public BrightnessSettings				visLeft;
		public BrightnessSettings				visRight;
		public BrightnessSettings				OVD1;
		public BrightnessSettings				OVD2;
		public BrightnessSettings				ocrred;
		public BrightnessSettings				barcode;
		public int							serialNumber;
		public int							width;
		public int							height;
		public int							visible;
		public byte							colour;
		public byte							optiocr;
		public byte							cropImages;
		public int							flap;
		public int							uvstop;
		public int							uvstart;
		public byte							uvonenable;
		public int							uvDisableTimeOff;
		public byte							zeroBlack;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=260 )]public char[]					scannerSerial;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] public bool puUseTrueColour;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] public bool puSplitImage;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] public bool puNeedsDebarrel;
		public int							xDPI;
		public int							yDPI;
		public int							widthCapture;
		public int							heightCapture;
		public int							horizontalOffset;
		public int							verticalOffset;
		public int							scaleFactor;
	}

	public delegate bool CertificateDelegate(
		byte[] aCertIdentifier, 
		Modules.RF.CertType aCertType, 
		out byte[] aCertBuffer);

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct CodeLineContext 
	{
		public OCRDocID puPredefined;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=15 )]public Variants[]					id; 
		public int puNumVariants;
		public int puContextSwitch;
		public int puDocNumCDigitPos;
		public int puCDigitNumChars;
		public int puNumLines;
		public int puNumChars;//!<Each char maps to specific and variant names.
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=200 )]public OCRType[]					puTypes;
		public IcaoFieldPosns							 datasplit;
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct CodelineContext
	{
		public OCRDocID puPredefined; 
		public Variants variant1;
		public Variants variant2;
		public Variants variant3;
		public Variants variant4;
		public Variants variant5;
		public Variants variant6;
		public Variants variant7;
		public Variants variant8;
		public Variants variant9;
		public Variants variant10;
		public Variants variant11;
		public Variants variant12;
		public Variants variant13;
		public Variants variant14;
		public Variants variant15;
		public int puNumVariants;
		public int puContextSwitch;
		public int puDocNumCDigitPos;
		public int puCDigitNumChars;
		public int puNumLines;
		public int puNumChars;//!<Each char maps to specific and variant names.
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=200 )]public OCRType[]					puTypes;
		public IcaoFieldPosns							 puDataSplit;
	}
	
	public struct CompletionResult
	{
		public string							puSpecificNameFlipSide;
		public string							puVariantNameFlipSide;
		public float							puMininumAuthConfidence;
		public float							puAuthConfidence;
		public int								puTimeTakenToProcessDocument;
		public int								puTotalTimeTaken;
		public int								puPassedAuthenticationCount;
		public int								puFailedAuthenticationCount;
		public int								puScanNumber;
		public string							puScanDirectory;
		public bool								puFlipSideScanAvailable;
		public bool								puFlipSideIdentified;
        public bool                             puMandatoryFailFromProcess;
		public Modules.RF.TriState				puAuthenticationResult;
	};

	public struct DCADataObject
	{
		public object							puManagedData;
		public string							puItemName;
		public LocateInfo						puLocationInfo;
		public DataFormat						puType;
	}

	public enum DEBARREL_ALGORITHM 
	{   
		DEBARREL_ALGORITHM_DEFAULT		 ,	  
		DEBARREL_ALGORITHM_THIRD_ORDER	
	}

	public struct DG3FingerImage
	{
		public int							puDataAndHeaderLength;
		public FIR_FINGER_POSITION			puFingerPosition;
		public byte							puNumberOfViews;
		public byte							puViewNumber;
		public byte							puImageQuality;
		public byte							puImpressionType;
		public int							puHorizNumPixels;
		public int							puVertNumPixels;
		public byte[ ]						puDataBuffer;	
		public int							puDataBufferSize;
	}

	public struct DG3FingerprintData
	{
		public byte[ ]						puFIRFormatID;							// [0..7]
		public byte[ ]						puFIRVersion;							// [0..7]
		public int							puFIRRecordLength;					// [0..32767]
		public byte[ ]						puFIRCBEFFProductID;					// [0..7]
		public byte[ ]						puFIRScannerID;							// [0..7]
		public byte[ ]						puFIRImgAcquisitionLevel;				// [0..7]
		public int							puFIRNumFingers;						// [0..255]
		public int							puFIRScaleUnits;						// [0..255]
		public int							puFIRScanResHoriz;					// [0..65535]
		public int							puFIRScanResVert;						// [0..65535]
		public int							puFIRImageResHoriz;					// [0..65535]
		public int							puFIRImageResVert;						// [0..65535]
		public int							puPixelDepth;							// [0..255]
		public FIR_IMG_COMPRESSION			puFIRImgCompresion;						// [0..255]
		public DG3FingerImage[]				puFingerImages;
	}

	public delegate void DataDelegate(DataType aDataType, object aData);

	public enum DataFormat
	{
		DF_STRING=0,			// Returned in string format
		DF_STRING_ASCII,		// Returned in string format but with ASCII encoding e.g. for speech output
		DF_STRING_UNICODE,		// Returned in string format but with UNICODE encoding e.g. for RFID output in other languages.
		DF_IMAGE,				// Returned in System.Drawing.Bitmap
		DF_IMAGE_JPEG,			// Returned in jpeg buffer (byte[])
		DF_BINARYDATA,			// Returned in puByteData buffer (byte[])
		DF_INT,					// Returned in int
		DF_BYTE,				// Returned in byte
		DF_BYTE_ARRAY,			// Returned in puByteArray buffer (byte[])
		DF_BOOLEAN,				// Returned in bool
		DF_FLOAT,				// Returned in float

		DF_STRUCT,				// Returned in native memory, call Marshal::PtrToStructure to convert the pointer to native memory to a managed memory structure. Something we think can never happen.....
		DF_ECI_DATA,			// Returned in native memory, call Marshal::PtrToStructure to convert the pointer to native memory to a managed memory structure.
		DF_STRUCT_DATE,			//always returns a string
		DF_STRUCT_BARCODE_INFORMATION,	//Struct BarcodeInformation.
		DF_STRUCT_AAMVA,		// Returned in native memory, call Marshal::PtrToStructure to convert the pointer to native memory to a managed memory structure.
		DF_STRUCT_CODELINEDATA,	// Returned in native memory, call Marshal::PtrToStructure to convert the pointer to native memory to a managed memory structure.
		DF_STRUCT_RF,			// Returned in native memory, call Marshal::PtrToStructure to convert the pointer to native memory to a managed memory structure.
		DF_STRUCT_MSR_DATA,		// Returned in native memory, call Marshal::PtrToStructure to convert the pointer to native memory to a managed memory structure.
		DF_STRUCT_FINGERPRINT,	// Returned in native memory, call Marshal::PtrToStructure to convert the pointer to native memory to a managed memory structure.
		DF_STRUCT_QA_COMPARE_MEASUREMENTS, // Returned in native memory, call Marshal::PtrToStructure to convert the pointer to native memory to a managed memory structure.
		DF_STRUCT_UHF_TAG_ID_DATA, // Returned in native memory, call Marshal::PtrToStructure to convert the pointer to native memory to a managed memory structure.
		DF_STRUCT_UHF_TAG_MEMORY_DATA,// Returned in native memory, call Marshal::PtrToStructure to convert the pointer to native memory to a managed memory structure.
		DF_COUNT 	
	};

	public enum DataType
	{
		CD_CODELINE				=0,				//!< Returns a string, contains code line position, if read.
		CD_CODELINE_DATA		=1,				//!< Returns a struct of type CodeLineData.
		CD_CHECKSUM				=2,				//!< Returns True/False value for checks pass status for CD_CODELINE if read and point respectively. 
		CD_CHECKSUMEXTENDED     =3,				//!< Returns true/false for check pass status in the code line if a barcode check has been made against it.
		CD_IMAGEIR				=4,				//!< Returns infra red image, front, as DCAImage::Image.    
		CD_IMAGEIRREAR			=5,				//!< Returns infra red image, back, as DCAImage::Image.   
		CD_IMAGEVIS				=6,				//!< Returns visible image, front, as DCAImage::Image.
		CD_IMAGEVISREAR			=7,				//!< Returns visible image, back, as DCAImage::Image.
		CD_IMAGEVIS_OVD1		=8,				//!< Returns a 90% Visible light cut image, front, as DCAImage::Image.
		CD_IMAGEVIS_OVD2		=9,				//!< Returns a 85% Visible light cut image, front, as DCAImage::Image.
		CD_IMAGEPHOTO			=10,				//!< Returns document photo image, as DCAImage::Image.
		CD_IMAGEUV				=11,				//!< Returns ultraviolet light image, front, as DCAImage::Image.
		CD_IMAGEUVREAR			=12,				//!< Returns ultraviolet light image, back, as DCAImage::Image.
		CD_IMAGECOAXVIS			=13,				//!< Returns FutureProof product optional Coax visible image, front, as DCAImage::Image.
		CD_IMAGECOAXIR			=14,				//!< Returns FutureProof product optional Coax infra red image, front, as DCAImage::Image.
		CD_IMAGEBARCODE			=15,				//!< Returns grayscale barcode image as LIib1DEngine::Image.
		CD_IMAGEBARCODEREAR		=16,				//!< Returns grayscale barcode image from rear scan as LIib1DEngine::Image.
		CD_SECURITYCHECK		=17,				//!< Returns result for entire security check of document as a boolean.
		// Smartcard reading checks
		CD_SCDG1_CODELINE		=18,				//!< Data Group 1 codeline data as a string.
		CD_SCDG1_CODELINE_DATA	=19,				//!< Data Group 1 codeline data as struct CodeLineData.
		CD_SCDG2_PHOTO			=20,				//!< Data Group 2 image as DCAImage::Image.
		CD_SCDG3_FINGERPRINTS	=21,				//!< Data Group 3 fingerprints as a struct of type DG3FingerprintData.
		CD_SCDG1_VALIDATE		=22,				//!< Data Group 1 equality comparison to codeline result is communicated by bool.					
		CD_SCDG2_VALIDATE		=23,				//!< Data Group 2 equality comparison to visible photo image result is communicated by bool.	
		CD_SCDG3_VALIDATE		=24,				//!< Data Group 3 equality comparison to IR fingerprint result is communicated by bool.			
		CD_SCDG4_VALIDATE		=25,				//!< Data Group 4 equality comparison to IR iris result is communicated by bool.					
		CD_SCDG5_VALIDATE		=26,				//!< Data Group 5 equality comparison to visible document image result is communicated by bool.	
		CD_SCDG6_VALIDATE		=27,				//!< Data Group 6 result is communicated by bool.	
		CD_SCDG7_VALIDATE		=28,				//!< Data Group 7 equality comparison to ultraviolet document image result is communicated by bool.
		CD_SCDG8_VALIDATE		=29,				//!< Data Group 8 result is communicated by bool.	
		CD_SCDG9_VALIDATE		=30,				//!< Data Group 9 equality comparison to infra red document image result is communicated by bool.	
		CD_SCDG10_VALIDATE		=31,				//!< Data Group 10 result is communicated by bool.	
		CD_SCDG11_VALIDATE		=32,				//!< Data Group 11 result is communicated by bool.
		CD_SCDG12_VALIDATE		=33,				//!< Data Group 12 result is communicated by bool.
		CD_SCDG13_VALIDATE		=34,				//!< Data Group 13 chip validity check result is communicated by bool.
		CD_SCDG14_VALIDATE		=35,				//!< Data Group 14 chip validity check result is communicated by bool.
		CD_SCDG15_VALIDATE		=36,				//!< Data Group 15 chip validity check result is communicated by bool.
		CD_SCDG16_VALIDATE		=37,				//!< Data Group 16 chip validity check result is communicated by bool.
		CD_SCSIGNEDATTRS_VALIDATE =38,				//!< Chip Read Stage check result is communicated by bool.
		CD_SCSIGNATURE_VALIDATE =39,				//!< Chip Read Stage check result is communicated by bool.
		CD_SCAIRBAUD			=40,				//!< Returns the Airbaud chip operating speed as a string, useful for debugging and diagnostic purposes.
		CD_SCCHIPID				=41,				//!< Returns chip manufacturer's issued ID.
		CD_SCEF_COM_FILE		=42,				//!< Raw EF file com, as a byte array.
		CD_SCEF_SOD_FILE		=43,				//!< Raw EF file Security Object Data, as a byte array.
		CD_SCDG1_FILE			=44,				//!< Raw DG1 file, as a byte array.
		CD_SCDG2_FILE			=45,				//!< Raw DG2 file, as a byte array.
		CD_SCDG3_FILE			=46,				//!< Raw DG3 file, as a byte array.
		CD_SCDG4_FILE			=47,				//!< Raw DG4 file, as a byte array.
		CD_SCDG5_FILE			=48,				//!< Raw DG5 file, as a byte array.
		CD_SCDG6_FILE			=49,				//!< Raw DG6 file, as a byte array.
		CD_SCDG7_FILE			=50,				//!< Raw DG7 file, as a byte array.
		CD_SCDG8_FILE			=51,				//!< Raw DG8 file, as a byte array.
		CD_SCDG9_FILE			=52,				//!< Raw DG9 file, as a byte array.
		CD_SCDG10_FILE			=53,				//!< Raw DG10 file, as a byte array.
		CD_SCDG11_FILE			=54,				//!< Raw DG11 file, as a byte array.
		CD_SCDG12_FILE			=55,				//!< Raw DG12 file, as a byte array.
		CD_SCDG13_FILE			=56,				//!< Raw DG13 file, as a byte array.
		CD_SCDG14_FILE			=57,				//!< Raw DG14 file, as a byte array.
		CD_SCDG15_FILE			=58,				//!< Raw DG15 file, as a byte array.
		CD_SCDG16_FILE			=59,				//!< Raw DG16 file, as a byte array.	
		CD_SCEF_CVCA_FILE	=60,			//!< Raw ICAO 9303v2 Section 9.2 validation status results CD_SCEF_CVCA_FILE file.
		CD_SCBAC_STATUS			=61,				//!< BAC security check result is communicated by bool.	
		CD_BACKEY_CORRECTION	=62,				//!< Key correction applied by bool - never used now.
		CD_ACTIVE_AUTHENTICATION =63,				//!< AA security check result is communicated by bool.
		CD_VALIDATE_DOC_SIGNER_CERT =64,			//!< AA certificate for DS equality result is communicated by bool.
		CD_SCTERMINAL_AUTHENTICATION_STATUS=65,		//!< TA security check result is communicated by bool.
		CD_SCCHIP_AUTHENTICATION_STATUS = 66,		//!< CA security check result is communicated by bool.
		CD_SCCROSSCHECK_EFCOM_EFSOD = 67,			//!< Chip list of EF files cross checked against SOD equality result is communicated by bool.
		CD_PASSIVE_AUTHENTICATION = 68,				//!< PA security check result is communicated by bool.
		CD_SAC_STATUS = 69,							//!< SAC security check result is communicated by bool.
		CD_SCEF_CARD_ACCESS_FILE = 70,				//!< EstInfo of the Card Access file. We don't really use this - it is now an internal variable for SAC in both supported apps.
		CD_EFCOM_DG_MAP = 71,						//!< Returns a boolean map (for a particular chip) sorted by data group indexed enum, that indicates whether that data group was present in the chip it was read from.
		CD_EFSOD_HASH_MAP = 72,						//!< Returns a boolean map (for a particular chip) sorted by hash algorithm enum, that indicates whether that algorithm was present in the chip it was read from, and supported by the reader.
		CD_DOC_SIGNER_CERT = 73,					//!< CertInfo of certificate (for a particular chip).
		CD_SWIPE_MSR_DATA = 74,						//!< MSRParsedInformation of MSR data.
		CD_AAMVA_DATA = 75,							//!< AAMVAParsedInformation of AAMVA data.
		CD_QAINFO=76,								//!< Returns list of QA info
		CD_UHF_TAGID=77,							//!< UHFTagIDParsedInfo 
		CD_UHF_EPC=78,								//!< UHFEPCParsedInfo
		CD_UHF_MEMORY=79,							//!< UHF_MEMORY_PARSED_INFO
		CD_SWIPE_AAMVA_DATA = 80,					//!< This is grabbed from the MS6 - older format, newer format from CD_AAMVA_DATA.
		CD_READ_PROGRESS = 81,						//!< Percentage complete
		CD_INSPECTION = 82,							//!< Inspection
		CD_IDENTIFIED_RESULT	= 83,				//!< Gets a struct for the document variant when preset with setDocumentType
		CD_COMPLETION_RESULT	= 84,				//!< Gets result of scan and process completion
		CD_PROCESS_RESULT_GENERAL = 85,				//!< Gets the core process results that are common to all processes
		CD_PROCESS_RESULT_ICAOMRZ = 86,				//!< Gets results from ICAOMRZ process
		CD_PROCESS_RESULT_ICAOMRZQA = 87,			//!< Gets results from ICAOMRZ QA process
		CD_PROCESS_RESULT_TEXT_COMPARE = 88,		//!< Gets results from TextCompare Process
		CD_PROCESS_RESULT_TEXT_ZONE = 89,			//!< Gets results from TextZone process
		CD_PROCESS_RESULT_IMAGE_COMPARE = 90,		//!< Gets results from ImageCompare Process
		CD_PROCESS_RESULT_IMAGE_ZONE = 91,			//!< Gets results from ImageZone process 
		CD_PROCESS_RESULT_BARCODE = 92,				//!< Gets results from Barcode process
		CD_PROCESS_RESULT_MAG = 93,					//!< Gets results from Mag process 
		CD_PROCESS_RESULT_RF = 94,					//!< Gets results from RF Process 
		CD_VERIFIER_RESULT = 95,					//!< Gets results from an OCR process 
		NUM_RTE_DATATYPES,							//!< Number of enum values.
		CD_SC_EXTERNAL_AUTH_DATA,					//!< Contactless external authentication data, not counted in NUM_RTE_DATATYPES.
		CD_PLUGIN = 268435456,
		CD_BARCODE_1D_INDUSTRIAL_2_OF_5 = 268435457,
		CD_BARCODE_1D_INTERLEAVED_2_OF_5 = 268435458,
		CD_BARCODE_1D_IATA_2_OF_5 = 268435459,
		CD_BARCODE_1D_3_OF_9 = 268435460,
		CD_BARCODE_1D_128 = 268435461,
		CD_BARCODE_PDF417 = 268435462,
		CD_CHEQUES = 268435463,
		CD_UK_DRIVING_LICENCE = 268435464,
		CD_CHNVISAS = 268435465,
		CD_BARCODE_AZTECCODE = 268435466,
		CD_USVISAS = 268435467,
		CD_BARCODE_QRCODE = 268435468,
		CD_BARCODE_1D_CODE_93 = 268435469,
		CD_BARCODE_1D_CODABAR = 268435470,
		CD_OCRTOOLKIT = 268435471,
		CD_BARCODE_1D_UPC_EAN = 268435472,
		CD_BARCODE_DATAMATRIX = 268435476
	};

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct DirtDetectSet 
	{
		public int							windowx;
		public int							windowy;
		public int							history;
		public int							minbadcharcount;
		public float						dirtthresh;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] public bool status;
	};

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct DocDetectSettings 
	{
		public Box box;
		public Box boxb;
		public Box boxc;
		public Box boxd;
		public Box boxDetectInsert;
		public Box boxDetectRemove;
		public BoxArray boxes;
		public int numBoxes;
		public int boxesRequired;
		public int flashIllum;
		public int boxesWhiteThresh;
		public int delay;
		public int bottom;
		public int left;
		public byte locateTop;
		public int activeVideoWhiteThresh;
		public int darkMovementThreshInitial;
		public int darkMovementThreshIncrease;
		public int darkMovementHistoryCycles;
		public int darkMovementPixelChange;
		public int movementThresh;
		public int activeVideoPixelCountThresh;
		public byte findDarkObjects;
		public int darkObjectsDrop;
		public int darkObjectsMax;
		public byte detectDuringRF;
		public int activeReaderBottomOffset;
		public byte useFirstImageCapturedForLocate;
		public byte useIRForDetect;
		public byte useBinnedForDetect;
	};

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct DocPositionSettings 
	{
		public int dtype;
		public int height;
		public int width;
		public int bottom;
		public int left;
		public int rgt30;	// ID3 sizing
		public int rgt44;	// ID1 sizing
		public int rgt36;	// A6  sizing
		public int top30;	// ID3 sizing
		public int top44;	// ID1 sizing
		public int top36;	// A6  sizing
		public int angle;
	}; 

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct DocProcessingSettings 
	{
		public int puMultiSideProcessing;
		public byte puDataCapture;
		public byte puAuthentication;
		public byte puDataMessagesDCA;
		public byte puDataMessagesPreDCA;
		public byte puVisibleImageDisableOverride;
		public byte puUltravioletImageDisableOverride;
		public byte puConfirmImageDisableOverride;
		public byte puSendImagesAccordingToLayoutDB;
	}

	public delegate void EventDelegate(EventCode aEventType);

	public enum FIR_FINGER_POSITION
	{
	}

	public enum FIR_IMG_COMPRESSION
	{
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct HardwareConfig
	{
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct IcaoFieldPosns
	{
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct ImageDebug
	{
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct ImageSettings
	{
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct ImgSettings
	{
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct LedSettings
	{
	}

	public struct LocateInfo
	{
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct LoggingSettings
	{
	}

	public delegate void MrzCorrectionDelegate(ref string aMrzLine1, ref string aMrzLine2, ref string aMrzLine3, int aLineCount);

	public enum OCRDocID
	{
	}

	public enum OCRDTypeStrPos
	{
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct OCRSettings
	{
	}

	public enum OCRType
	{
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct OCRUserSettings
	{
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct PhotoSettings
	{
	}

	public struct PluginData
	{
		public object							puData;
		public DataFormat						puDataFormat;
		public PluginID							puFeatureTypeID;
		public int								puTotalFeatures;
		public int								puFeatureNum;
		public PluginRegion						puFeatureRegion;
		public int								puPartNum;
		public int								puTotalParts;
		public int								puECINumber;
		public string							puFeatureName;
		public string							puFieldName;
	}

	public enum PluginID
	{
	}

	public struct PluginRegion
	{
		public System.Drawing.Point				puTopLeft;
		public System.Drawing.Point				puTopRight;
		public System.Drawing.Point				puBottomRight;
		public System.Drawing.Point				puBottomLeft;
	}

	public enum ProcessCategory
	{
	}

	public enum ProcessType
	{
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct QaCodelineMeasurements
	{
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]	
	public struct RFIDDataToSend
	{
	}

	public delegate bool RFPasswordDelegate(
		ref Modules.RF.RFAccessControlPasswords aPasswordsInOut, 
		bool aOnlyAcceptsMRZ, 
		ref Modules.RF.AccessControlPasswordMethod aPasswordMethodOut, 
		ref bool aChipRemovedFromFieldOut);

	public delegate bool SignRequestDelegate(
		byte[] aBufferToSign, 
		byte[] aCertificate, 
		Modules.RF.CertType aCertType, 
		out byte[] aSignature);

	public delegate bool SkipPluginDelegate(string aPluginName);

	public struct UHFTagIDData
	{
		public int								puManufacturerID;
		public int								puMaskDesignerID;
		public int								puModelNumber;
		public long								puSerialNumber;
		public byte[ ]							puRawDataBuffer;
	}

	public struct UHFTagMemoryData
	{
		public byte[ ]							puUID;
		public byte[ ]							puDataBuffer;
		public Modules.UHF.MemoryBank			puMemoryBank;
		public uint								puBankOffset;
	}
}
