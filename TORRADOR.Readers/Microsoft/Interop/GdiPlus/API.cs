using System;
using System.Runtime.InteropServices;

namespace Microsoft.Interop.GdiPlus {
	
	/// <summary>
	/// Native API Signatures from gdiplus.dll
	/// </summary>
	internal class API {
		[DllImport("gdiplus.dll", EntryPoint = "GdipGetImageWidth")]
		internal static extern GpStatus GdipGetImageWidth(IntPtr image, ref int width);

		[DllImport("gdiplus.dll", EntryPoint = "GdipGetImageHeight")]
		internal static extern GpStatus GdipGetImageHeight(IntPtr image, ref int height);

		[DllImport("gdiplus.dll", EntryPoint = "GdipGetImagePixelFormat")]
		internal static extern GpStatus GdipGetImagePixelFormat(IntPtr image,
			ref System.Drawing.Imaging.PixelFormat format);

		[DllImport("gdiplus.dll", EntryPoint = "GdipBitmapLockBits")]
		internal static extern GpStatus GdipBitmapLockBits(IntPtr bitmap,
			ref System.Drawing.Rectangle rect, ImageLockMode flags,
			System.Drawing.Imaging.PixelFormat format, ref BitmapData lockedBitmapData);

		[DllImport("gdiplus.dll", EntryPoint = "GdipBitmapUnlockBits")]
		internal static extern GpStatus GdipBitmapUnlockBits(IntPtr bitmap,
			ref BitmapData lockedBitmapData);

		[DllImport("gdiplus.dll", EntryPoint = "GdipGetImageHorizontalResolution")]
		internal static extern GpStatus GdipGetImageHorizontalResolution(IntPtr image,
			ref float resolution);

		[DllImport("gdiplus.dll", EntryPoint = "GdipGetImageVerticalResolution")]
		internal static extern GpStatus GdipGetImageVerticalResolution(IntPtr image,
			ref float resolution);

		[DllImport("gdiplus.dll", EntryPoint = "GdipCreateBitmapFromHICON")]
		internal static extern GpStatus GdipCreateBitmapFromHICON(
			IntPtr aHIcon, out IntPtr aGDIBitmap);
			
		// This method converts a unmanaged Bitmap instance which may encapsulates 
		// a native Bitmap pointer to managed Bitmap instance
		internal static System.Drawing.Bitmap ToManagedBitmap(Bitmap aUnmanagedBitmap) {
			System.Drawing.Bitmap lManagedBmp = null;
			GpStatus status = GpStatus.Ok;

			int imageWidth = 0;
			int imageHeight = 0;
			GdipGetImageWidth(aUnmanagedBitmap.nativeImage,ref imageWidth);
			GdipGetImageHeight(aUnmanagedBitmap.nativeImage,ref imageHeight);
			System.Drawing.Rectangle rect
				= new System.Drawing.Rectangle(0,0,imageWidth, imageHeight);

			System.Drawing.Imaging.PixelFormat pixelFormat
				= System.Drawing.Imaging.PixelFormat.Undefined;
			GdipGetImagePixelFormat(aUnmanagedBitmap.nativeImage, ref pixelFormat);

			// First, use GdipBitmapLockBits with lockmode as ImageLockModeRead
			// to read native bitmap's pixel to managed BitmapData instance 
			BitmapData nativeBmpData = new BitmapData();
			status = GdipBitmapLockBits(aUnmanagedBitmap.nativeImage, ref rect,
				ImageLockMode.Read, pixelFormat, ref nativeBmpData);
			// Can not lock the bitmap correctly, return a null instead
			if (status != GpStatus.Ok)
				return lManagedBmp;

			// Calculate the length of native pixel array
			int bufferSize = nativeBmpData.Stride * nativeBmpData.Height;
			// Create a byte array to save total of native Bitmap's pixels
			byte[] pixelValues = new byte[bufferSize];

			// Copy native pixel address to managed pixel address
			System.Runtime.InteropServices.Marshal.Copy(nativeBmpData.Scan0,
				pixelValues, 0, bufferSize);

			// Use GdipBitmapUnlockBits to unlock the native pixel address  
			GdipBitmapUnlockBits(aUnmanagedBitmap.nativeImage, ref nativeBmpData);

			// Create the managed Bitmap instance
			lManagedBmp = new System.Drawing.Bitmap(rect.Width,
				rect.Height, pixelFormat);

			// Set managed Bitmap's pixel from byte array
			// create a ColorPalette if the pixelformat is Format8bppIndexed
			if (pixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
            {
                System.Drawing.Imaging.ColorPalette lColorPalette = lManagedBmp.Palette;

                //the PixelFormat.Format8bppIndexed normally used grayscale,
                //therefore, 256 grayscale values are assigned
                for (int i = 0; i < lColorPalette.Entries.Length; i++)
                    lColorPalette.Entries[i] = System.Drawing.Color.FromArgb(i, i, i);

                lManagedBmp.Palette = lColorPalette;
            }

			// lock the whole managed Bitmap pixel address
            System.Drawing.Imaging.BitmapData managedData = lManagedBmp.LockBits(
                rect,
                System.Drawing.Imaging.ImageLockMode.WriteOnly,
                pixelFormat);

			// Copy all bytes of Byte array to managed pixel address simply
            System.Runtime.InteropServices.Marshal.Copy(pixelValues, 0,
				                                managedData.Scan0, bufferSize);

			lManagedBmp.UnlockBits(managedData);

			float horRes = 0.0F;
			float verRes = 0.0F;
			GdipGetImageHorizontalResolution(aUnmanagedBitmap.nativeImage, ref horRes);
			GdipGetImageVerticalResolution(aUnmanagedBitmap.nativeImage, ref verRes);
			lManagedBmp.SetResolution(horRes, verRes);

			return lManagedBmp;
		}
	}	
}
