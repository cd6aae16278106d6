using TORRADOR.Readers.Interop;
using TORRADOR.Readers.Modules.Swipe;
using System;
using System.Runtime.InteropServices;
using TORRADOR.Readers.FullPage;

namespace TORRADOR.Readers.FullPage
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DataSendSet
    {
        private const Int32 MAX_PATH = 260;
        public class Flags
        {
            public const Int32 CODELINE = 0x00000001;       // Send the codeline regions of the doc
            public const Int32 VISIBLEIMAGE = 0x00000002;   // Send the visible image
            public const Int32 IRIMAGE = 0x00000004;        // Send the IR image
            public const Int32 UVIMAGE = 0x00000008;        // Send the UV image
            public const Int32 COAXVIS = 0x00000010;        // Send the coax visible image
            public const Int32 RESERVED1 = 0x00000010;      // Old flag overlapped onto COAXVIS
            public const Int32 PHOTOIMAGE = 0x00000020;     // Send the photo image region
            public const Int32 CHECKSUM = 0x00000080;       // Include the checksum in the output
            public const Int32 BARDATA = 0x00000100;        // Send the 2D barcode image
            public const Int32 COAXIR = 0x00000200;         // Send the coax IR image
            public const Int32 RESERVED2 = 0x00000200;      // Old flag overlapped onto COAXIR
            public const Int32 QA = 0x00000400;             // Send the QA data
            public const Int32 SECURITYCHECK = 0x00000800;
            public const Int32 SMARTCARD = 0x00002000;
            public const Int32 DOCMARKERS = 0x00004000;     // Send the doc marker locations
            public const Int32 AUTHENTICATION = 0x00020000; // Send Doc authentication
            public const Int32 OVDIMAGE1 = 0x00008000;      // Send the OVD Image in position 1
            public const Int32 OVDIMAGE2 = 0x00010000;      // Send the OVD Image in position 2 
            public const Int32 BARCODEIMAGE = 0x00040000;   // Send any 2D or 1D Barcodes
            public const Int32 SWIPE = 0x00080000;	        // Send swipe data
            public const Int32 AAMVA = 0x00100000;          // Send AAMVA data
            public const Int32 CHECKSUMEXTENDED = 0x00200000;// Send extended checksums
            public const Int32 UHF = 0x00400000;            // Send UHF data as part of Composite
            public const Int32 MAGDATA = 0x00800000;        // Send mag data as part of a composite if present

            public const Int32 DCAINPSECTION = 0x0001;      // Send the DCAInspection part (CC and Cert) of the USA Passport result data
            public const Int32 DCAAUTHENTICATION = 0x0004;  // Send the DCAInspection part (Authentication) of the USA Passport result data
            public const Int32 DCAIDENTIFYRESULT = 0x0008;  // Send the DCAIdentificationResult part of the USA Passport result data
            public const Int32 DCACOMPLETIONRESULT = 0x0010;// Send the DCACompletionResult part of the USA Passport result data
            public const Int32 DCAVERIFIERRESULT = 0x0020;  // Send the DCAVerifierResult part of the USA Passport result data
        }

        public Int32 send;
        public Int32 special;
        public Int32 sendRear;
        public Int32 compression;
        public Single size;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PATH)]
        public char[] IRFname;                          // Name of IR image file to write (TIFF or BMP)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PATH)]
        public char[] UVFname;                          // Name of UV image file to write (TIFF or BMP)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PATH)]
        public char[] VisFname;                         // Name of Vis image file to write (TIFF or BMP)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PATH)]
        public char[] PhotoFname;                        // Name of photo image file to write (TIFF or BMP)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PATH)]
        public char[] Reserved1Fname;                    // Not used
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PATH)]
        public char[] Reserved2Fname;                    // Not used

        public Byte sendSerial;                          // True - Output results on serial port
        public Byte sendSockets;                         // True - Output results on the socket port
        public Int32 sendWaitTime;                       // When saving records to disk how long should we wait for host app to read?

        public Byte puTrueColourUV;                      // True - convert the UV image to true colour
        public Int32 enabled;                            // True - We are enabled to read
        public ReaderState startupState;                 // Our starting state
        [MarshalAs(UnmanagedType.I1)]
        public Boolean autoDisableAfterRead;             // True - We disable ourselves when we have successfully read a document
        public RFIDDataToSend rfid;                      // RFID chip data to send back in the results
        public Byte progress;

        public ImageFormats imageFormat;                 // Format of the saved images
        public UHFDataToSend uhf;                        // UHF tags in field

        public Int32 autoOrientation;                    // Automatic orientation of the document
        public Int32 sendDCA;                            // DCA Specific output options
    }
}
