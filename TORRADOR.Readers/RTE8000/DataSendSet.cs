/*
 * Defines a structure laid out for marshalling to native code, carrying send options, image
 * filenames and nested RFID and UHF settings. Sequential layout with Pack = 1 fixes every field's
 * byte offset, so fields must not be reordered, inserted or resized unless the native side
 * matches. A nested class supplies bit values for combining options.
 */
using System;
using System.Runtime.InteropServices;
using TORRADOR.Readers.FullPage;

namespace RTE8000
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DataSendSet
	{
		/// <summary>
		/// Each filename field below is marshalled as exactly this many elements.
		/// </summary>
		private const int MAX_PATH = 260;

		public int send;
		public int special;
		public int compression;
		public float size;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PATH)]
		public char[] IRFname;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PATH)]
		public char[] UVFname;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PATH)]
		public char[] VisFname;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PATH)]
		public char[] PhotoFname;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PATH)]
		public char[] Reserved1Fname;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PATH)]
		public char[] Reserved2Fname;
		public byte sendSerial;
		public byte sendSockets;
		public int sendWaitTime;
		public byte puTrueColourUV;
		public int enabled;
		public int startupState;
		/// <summary>
		/// Marshalled as one byte rather than the default four-byte Win32 BOOL, which keeps later
		/// field offsets aligned with the native layout.
		/// </summary>
		[MarshalAs(UnmanagedType.I1)]
		public bool autoDisableAfterRead;
		public RFIDDataToSend rfid;
		public byte progress;
		public ImageFormats imageFormat;
		public UHFDataToSend uhf;

		/// <summary>
		/// Each constant is a distinct single bit, so values combine with bitwise OR and are tested
		/// with AND; 0x40, 0x400 and 0x1000 are not defined here.
		/// </summary>
		public class Flags
		{
			public const int CODELINE = 0x01;
			public const int VISIBLEIMAGE = 0x02;
			public const int IRIMAGE = 0x04;
			public const int UVIMAGE = 0x08;
			public const int RESERVED1 = 0x10;
			public const int PHOTOIMAGE = 0x20;
			public const int CHECKSUM = 0x80;
			public const int BARDATA = 0x100;
			public const int RESERVED2 = 0x200;
			public const int SECURITYCHECK = 0x800;
			public const int SMARTCARD = 0x2000;
			public const int DOCMARKERS = 0x4000;
			public const int AUTHENTICATION = 0x20000;
			public const int OVDIMAGE1 = 0x8000;
			public const int OVDIMAGE2 = 0x10000;
			public const int BARCODEIMAGE = 0x40000;
			public const int SWIPE = 0x80000;
			public const int AAMVA = 0x100000;
			public const int CHECKSUMEXTENDED = 0x200000;
			public const int UHF = 0x400000;
			public const int MAGDATA = 0x800000;
		}
	}
}
