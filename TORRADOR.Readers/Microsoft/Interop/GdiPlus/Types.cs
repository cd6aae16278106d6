using System;
using System.Runtime.InteropServices;

namespace Microsoft.Interop.GdiPlus {

	/// <summary>
	/// Status codes returned by gdiplus.dll
	/// </summary>
	internal enum GpStatus {
		Ok = 0
	}

	/// <summary>
	/// Lock modes for GdipBitmapLockBits
	/// </summary>
	internal enum ImageLockMode {
		Read = 1
	}

	/// <summary>
	/// Layout of the GDI+ BitmapData filled in by GdipBitmapLockBits
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct BitmapData {
		public int Width;
		public int Height;
		public int Stride;
		public int PixelFormat;
		public IntPtr Scan0;
		public IntPtr Reserved;
	}

	/// <summary>
	/// Fields of an unmanaged GDI+ Bitmap object
	/// </summary>
	internal class Bitmap {
		public int vTable;
		public IntPtr nativeImage;
		public GpStatus loadStatus;
		public GpStatus lastResult;
	}
}
