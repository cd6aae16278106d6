using System;
using System.Runtime.InteropServices;
using TORRADOR.Readers.Interop;

namespace TORRADOR.Readers.FullPage
{
    public struct ReaderSettings
    {
        /// <summary>
        /// Camera settings.
        /// For .NET this object is a copy of the corresponding object in the readers. Changes made to this object are ignored.
        /// </summary>
        public CameraSettings puCameraSettings;

        /// <summary>
        /// Document detection settings.
        /// </summary>
        public DocDetectSettings puDocDetectSettings;

        /// <summary>
        /// Document position settings for side 1.
        /// </summary>
        public DocPositionSettings puDocumentPositionSettings;

        /// <summary>
        /// Document position settings for side 2.
        /// </summary>
        public DocPositionSettings puDocumentPositionSettingsSide2;

        /// <summary>
        /// Vis, UV, IR image settings.
        /// For .NET this object is a copy of the corresponding object in the readers. Changes made to this object are ignored.
        /// </summary>
        public ImgSettings puImageSettings;

        /// <summary>
        /// Photo snap settings.
        /// For .NET this object is a copy of the corresponding object in the readers. Changes made to this object are ignored.
        /// </summary>
        public PhotoSettings puPhotoSettings;

        /// <summary>
        /// OCR reading settings.
        /// </summary>
        public OCRSettings puOcrSettings;

        /// <summary>
        /// OCR user options.
        /// </summary>
        public OCRUserSettings puOcrUserSettings;

        /// <summary>
        /// Foreign object detection settings.
        /// </summary>
        public DirtDetectSet puDirtDetectSettings;

        /// <summary>
        /// Sounds to play during operation.
        /// </summary>
        public SoundSettings puSoundSettings;

        /// <summary>
        /// LED settings.
        /// </summary>
        public LedSettings puLedSettings;

        /// <summary>
        /// Contactless chip reader settings.
        /// </summary>
        public RFIDSettings puRFIDSettings;

        /// <summary>
        /// Image debug settings.
        /// For .NET this object is a copy of the corresponding object in the readers. Changes made to this object are ignored.
        /// </summary>
        public ImageDebug puImgDebug;

        /// <summary>
        /// Output settings.
        /// </summary>
        public DataSendSet puDataToSend;

        /// <summary>
        /// Logging settings.
        /// </summary>
        public LoggingSettings puLoggingSettings;

        /// <summary>
        /// Magnetic strip / VIZ barcode reading settings.
        /// </summary>
        public TORRADOR.Readers.Modules.Swipe.SwipeSettings puSwipeSettings;

        /// <summary>
        /// UHF (RFID) settings.
        /// </summary>
        public UHFSettings puUHFSettings;

        /// <summary>
        /// Document processing settings.
        /// </summary>
        public DocProcessingSettings puDocProcessingSettings;



        /// <summary>
        /// Root directory for the reader. Read only to the host app.
        /// </summary>
        public readonly String puReaderDir;         // Root directory for reader

        /// <summary>
        /// Executable directory.
        /// </summary>
        public readonly String puExeDir;

        /// <summary>
        /// Bin directory.
        /// </summary>
        public readonly String puBinDir;            // Full bin path

        /// <summary>
        /// The full config path.
        /// </summary>
        public readonly String puCfgDir;            // Full config path.

        /// <summary>
        /// The full plugin path.
        /// </summary>
        public readonly String puPluginDir;         // Full plugin path.

        /// <summary>
        /// The full data path.
        /// </summary>
        public readonly String puDataDir;           // Full Data path

        /// <summary>
        /// Full Logging path for logging settings.
        /// </summary>
        public readonly String puLogDir;            // Full logging path

        /// <summary>
        /// Database location for document layout files.
        /// </summary>
        public readonly String puLayoutDatabaseDir; // Database location for document layout files
        internal ReaderSettings(TORRADOR.Readers.Interop.ReaderSettings aUnmanagedSettings)
        {
            puBinDir = Marshal.PtrToStringAnsi(aUnmanagedSettings.puBinDir);
            puCameraSettings = aUnmanagedSettings.puCameraSettings;
            puCfgDir = Marshal.PtrToStringAnsi(aUnmanagedSettings.puCfgDir);
            puDataDir = Marshal.PtrToStringAnsi(aUnmanagedSettings.puDataDir);
            puDataToSend = aUnmanagedSettings.puDataToSend;
            puDocDetectSettings = aUnmanagedSettings.puDocDetectSettings;
            puDocumentPositionSettings = aUnmanagedSettings.puDocumentPositionSettings;
            puDocumentPositionSettingsSide2 = aUnmanagedSettings.puDocumentPositionSettingsSide2;
            puExeDir = Marshal.PtrToStringAnsi(aUnmanagedSettings.puExeDir);
            puImageSettings = aUnmanagedSettings.puImageSettings;
            puImgDebug = aUnmanagedSettings.puImgDebug;
            puLedSettings = aUnmanagedSettings.puLedSettings;
            puOcrSettings = aUnmanagedSettings.puOcrSettings;
            puDirtDetectSettings = aUnmanagedSettings.puDirtDetectSettings;
            puOcrUserSettings = aUnmanagedSettings.puOcrUserSettings;
            puPhotoSettings = aUnmanagedSettings.puPhotoSettings;
            puPluginDir = Marshal.PtrToStringAnsi(aUnmanagedSettings.puPluginDir);
            puReaderDir = Marshal.PtrToStringAnsi(aUnmanagedSettings.puReaderDir);
            puLogDir = Marshal.PtrToStringAnsi(aUnmanagedSettings.puLogDir);
            puRFIDSettings = aUnmanagedSettings.puRFIDSettings;
            puSoundSettings = aUnmanagedSettings.puSoundSettings;
            puLoggingSettings = aUnmanagedSettings.puLoggingSettings;
            puSwipeSettings = aUnmanagedSettings.puSwipeSettings;
            puUHFSettings = aUnmanagedSettings.puUHFSettings;
            puDocProcessingSettings = aUnmanagedSettings.puDocProcessingSettings;
            puLayoutDatabaseDir = Marshal.PtrToStringAnsi(aUnmanagedSettings.puLayoutDatabaseDir);
        }
    }

}
