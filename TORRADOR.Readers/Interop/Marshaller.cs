/*
 * Converts data between the native reader library's memory and .NET values in both directions, as
 * a set of stateless static helpers. Most PtrTo* readers take a native pointer plus a byte length,
 * copy that memory into managed strings, numbers, bitmaps, byte arrays or structures, and return a
 * zero, empty or default value when the pointer is zero. PtrToManagedObject picks one of those
 * readers from a DataFormat tag. In the other direction, strings are encoded as null-terminated
 * ANSI bytes and pinned with GCHandles. The caller must keep those handles allocated until the
 * native call has finished, and then release them through FreeGCHandles.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;

using TORRADOR.Readers.FullPage;
using static TORRADOR.Readers.Modules.RF;
using TORRADOR.Readers.Modules.Swipe;

// Marshaller.cs ensures the correct marshalling between Unmanaged and .Net Managed data


namespace TORRADOR.Readers.Interop
{
	/// <summary>
	/// Maintains Marshalling cohesion
	/// </summary>
	internal sealed class Marshaller
	{
		#region Marchalling from Unmanged to Managed

		/// <summary>
		/// Compares an enum's member count reported by the native library with the count in this
		/// assembly. On a mismatch it logs both numbers and returns false, and it leaves the
		/// decision about what to do to the caller. Equal counts return true and log nothing.
		/// </summary>
		internal static bool CheckEnumCount(int aDLLCount, int aAssemblyCount, string aEnumName)
		{
			bool lValid = true;
			if (aDLLCount != aAssemblyCount)
			{

				Reader.LogMessage(1, -1, "Initialise", aEnumName + " count mismatch. HighLevel DLL Count: " + aDLLCount + " Assembly DLL Count: " + aAssemblyCount); 
				lValid = false;
			}
			return lValid;
		}

		/// <summary>
		/// Pins the encoded bytes so the garbage collector cannot move them while native code holds
		/// their address. A null argument does not fail here: in C#, null + "\0" is just "\0", so
		/// null becomes a one-byte empty string.
		/// </summary>
		internal static GCHandle CreatePinnedAnsiString(string aValue)
		{
			return GCHandle.Alloc(StringToAnsi(aValue), GCHandleType.Pinned);
		}

		/// <summary>
		/// Unlike the single-argument overload, this one keeps null distinct from an empty string.
		/// Null yields IntPtr.Zero and an unallocated handle, so the native side receives a null
		/// pointer instead of "".
		/// </summary>
		internal static void CreatePinnedAnsiString(string aStrValue, out GCHandle aGCHandle, out IntPtr aPinnedAddress)
		{
			if (aStrValue != null)
			{
				aGCHandle = CreatePinnedAnsiString(aStrValue);
				aPinnedAddress = aGCHandle.AddrOfPinnedObject();
			}
			else
			{
				// A default GCHandle reports IsAllocated as false, so passing it to FreeGCHandles
				// is skipped rather than freed.
				aGCHandle = new GCHandle();
				aPinnedAddress = IntPtr.Zero;
			}
		}

		/// <summary>
		/// The appended "\0" gives native code a terminator to stop at. For example, "AB" becomes
		/// three bytes: 'A', 'B', 0.
		/// </summary>
		internal static byte[] StringToAnsi(string aOriginal)
		{
			// The system's ANSI code page, which Marshal.PtrToStringAnsi reads back
			byte[] lBytes = Encoding.Default.GetBytes(aOriginal + "\0");
			return lBytes;
		}

		/// <summary>
		/// Decodes the bytes as UTF-16 little-endian, two bytes per character, then cuts the result
		/// at the first null character.
		/// </summary>
		internal static string ByteArrayToUnicode(byte[] aData)
		{
			string result = System.Text.Encoding.Unicode.GetString(aData, 0, aData.Length);
			RemoveTrailingNullTerminaters(ref result);
			return result;
		}

		/// <summary>
		/// Despite the name, this cuts at the first null character, not only at trailing ones. For
		/// example, "AB\0C\0" becomes "AB", and a string with no null is left unchanged.
		/// </summary>
		internal static void RemoveTrailingNullTerminaters(ref String aString)
		{
			int lNull = aString.IndexOf('\0');
			// A null in the first position means the buffer held no text, so the result is the
			// empty string.
			if (lNull == 0)
			{
				aString = "";
				return;
			}
			if (lNull > 0)
			{
				aString = aString.Substring(0, lNull);
			}
		}

		/// <summary>
		/// Frees GCHandles including Data Pining or custom GCHandles
		/// </summary>
		/// <param name="aHandles">Array of GCHandles to free </param>
		internal static void FreeGCHandles(params GCHandle[] aHandles)
		{
			// Frees each allocated handle so pinned buffers can be moved and collected again. A
			// null or empty argument does nothing.
			if (aHandles != null
				&& aHandles.Length > 0)
			{
				foreach (GCHandle lHandle in aHandles)
				{
					// Unallocated entries, such as those from a null string in the out-parameter
					// overload of CreatePinnedAnsiString, are skipped, because Free throws on an
					// unallocated handle.
					if (lHandle.IsAllocated)
					{
						lHandle.Free();
					}
				}
			}
		}
		/*** Marshall Structure Pointers ***/

		internal static String PtrToAsciiString(IntPtr aDataPtr, int aDataLength)
		{
			// Returns String.Empty, not null, for a zero pointer or a non-positive length, so
			// callers can use the result without a null check.
			String lString = String.Empty;
			if (aDataPtr != IntPtr.Zero
				&& aDataLength > 0)
			{
				byte[] lData = PtrToByteArray(aDataPtr, aDataLength);
				// Decodes with the Windows-1252 code page, one byte per character. Each byte
				// therefore yields exactly one character, and the string length before trimming
				// equals aDataLength.
				lString = Encoding.GetEncoding(1252).GetString(lData);
				RemoveTrailingNullTerminaters(ref lString);
			}
			return lString;
		}

		internal static String PtrToUnicodeString(IntPtr aDataPtr, int aDataLength)
		{
			String lString = String.Empty;
			if (aDataPtr != IntPtr.Zero
				&& aDataLength > 0)
			{
				byte[] lData = PtrToByteArray(aDataPtr, aDataLength);
				// Decodes as UTF-16 little-endian. For example, the six bytes 41 00 42 00 00 00
				// give "AB" once the null is removed.
				UnicodeEncoding lUnicodeCode = new UnicodeEncoding();
				lString = lUnicodeCode.GetString(lData);
				RemoveTrailingNullTerminaters(ref lString);
			}
			return lString;
		}

		/// <summary>
		/// aDataLength only gates the read; once it is positive, Marshal.ReadInt32 reads four bytes
		/// at the pointer. A zero pointer or length yields 0.
		/// </summary>
		internal static int PtrToInt32(IntPtr aDataPtr, int aDataLength)
		{
			int lInteger = 0;
			if (aDataPtr != IntPtr.Zero
				&& aDataLength > 0)
			{
				lInteger = Marshal.ReadInt32(aDataPtr);
			}
			return lInteger;
		}

		/// <summary>
		/// Copies one 32-bit float through a one-element array, because Marshal.Copy targets
		/// arrays. A zero pointer or length yields 0.0.
		/// </summary>
		internal static float PtrToFloat(IntPtr aDataPtr, int aDataLength)
		{
			float lFloat = 0.0F;
			if (aDataPtr != IntPtr.Zero
				&& aDataLength > 0)
			{
				float[] lFloatArray = new float[1];
				Marshal.Copy(aDataPtr, lFloatArray, 0, 1);
				lFloat = lFloatArray[0];
			}
			return lFloat;
		}

		/// <summary>
		/// Creates a .net Bitmap object from a pointer and defined length
		/// Utilises PtrToByteArray()
		/// </summary>
		/// <param name="aDataPtr">struct pointer</param>
		/// <param name="aDataLength">length of pointer memory space</param>
		/// <returns>Bitmap</returns>
		internal static Bitmap PtrToBitmap(IntPtr aDataPtr, int aDataLength)
		{
			// Decodes encoded image bytes into a Bitmap that does not depend on the decoding
			// stream. Any failure, including an unsupported pixel format, is logged and returns
			// null instead of propagating. A zero pointer or non-positive length also returns
			// null.
			Bitmap lBitmap = null;
			Bitmap lTmpHold = null;
			Stream lStream = null;
			try
			{
				if (aDataPtr != IntPtr.Zero
					&& aDataLength > 0)
				{
					byte[] lData = PtrToByteArray(aDataPtr, aDataLength);

					lStream = new MemoryStream();
					lStream.Write(lData, 0, aDataLength);
					lStream.Seek(0, SeekOrigin.Begin);

					// A Bitmap built from a stream needs that stream kept open for its whole
					// lifetime. That is why the pixels are copied into a fresh Bitmap below, so
					// the stream can be closed before returning.
					lTmpHold = new Bitmap(lStream);

					// Copy to a Materialized Bitmap (from stream)
					lBitmap = new Bitmap(lTmpHold.Width, lTmpHold.Height, lTmpHold.PixelFormat);
					// Copies the source resolution and substitutes 400 on either axis whose value
					// is zero.
					lBitmap.SetResolution(lTmpHold.HorizontalResolution == 0 ? 400.0F : lTmpHold.HorizontalResolution, lTmpHold.VerticalResolution == 0 ? 400.0F : lTmpHold.VerticalResolution);

					// Graphics.FromImage throws for indexed pixel formats, so an 8-bit indexed
					// image is copied as raw bytes and its palette is transferred separately.
					if (lTmpHold.PixelFormat == PixelFormat.Format8bppIndexed)
					{
						lBitmap.Palette = lTmpHold.Palette;

						BitmapData lSrcData = lTmpHold.LockBits(new Rectangle(0, 0, lTmpHold.Width, lTmpHold.Height), ImageLockMode.ReadOnly, lTmpHold.PixelFormat);
						BitmapData lDstData = lBitmap.LockBits(new Rectangle(0, 0, lBitmap.Width, lBitmap.Height), ImageLockMode.ReadWrite, lBitmap.PixelFormat);
						// Bytes in the image buffer is the Height * Stride not the Width * Bytes per pixel
						int nSize = lSrcData.Stride * lSrcData.Height;
						// For example, an 8-bit image 101 pixels wide has a stride of 104, because
						// rows are padded to four bytes. A height of 10 then gives 1040 bytes.
						// Both bitmaps share width and pixel format, so one buffer size fits
						// source and destination.
						byte[] nBuf = new byte[nSize];
						System.Runtime.InteropServices.Marshal.Copy(lSrcData.Scan0, nBuf, 0, nSize);
						System.Runtime.InteropServices.Marshal.Copy(nBuf, 0, lDstData.Scan0, nSize);
						// Unlock
						lTmpHold.UnlockBits(lSrcData);
						lBitmap.UnlockBits(lDstData);

					}
					else if (lTmpHold.PixelFormat == PixelFormat.Format24bppRgb)
					{
						// A 24-bit RGB image can be drawn through GDI+ onto the new bitmap. The
						// Graphics object is disposed immediately after the draw.
						Graphics g = System.Drawing.Graphics.FromImage(lBitmap);
						g.DrawImage(lTmpHold, 0, 0);
						g.Dispose();
					}
					else
					{
						// Any other pixel format throws here and is handled by the catch below, so
						// the caller receives null.
						throw new Exception("Unhandled image format " + lTmpHold.PixelFormat.ToString());
					}
				}
			}
			catch (Exception lExcp)
			{
				// A partly built result is disposed, so a failed conversion neither leaks a GDI+
				// bitmap nor returns one.
				Reader.LogMessage(1, -1, "Marshaller.cs PtrToBitmap() - ", lExcp.Message);
				if (lBitmap != null)
				{
					lBitmap.Dispose();
					lBitmap = null;
				}
			}
			// Runs on both the success and failure paths. The temporary bitmap and the stream are
			// released in both cases, and only lBitmap survives.
			if (lTmpHold != null)
			{
				lTmpHold.Dispose();
			}
			if (lStream != null)
			{
				lStream.Close();
			}

			return lBitmap;
		}

		/// <summary>
		/// Reads one byte at the pointer; a zero pointer or length yields 0.
		/// </summary>
		internal static byte PtrToByte(IntPtr aDataPtr, int aDataLength)
		{
			byte lByte = 0;
			if (aDataPtr != IntPtr.Zero
				&& aDataLength > 0)
			{
				lByte = Marshal.ReadByte(aDataPtr);
			}
			return lByte;
		}

		/// <summary>
		/// Copies the bytes into a managed array, pins the array, and builds the structure from the
		/// pinned copy. The structure is therefore read from aDataLength bytes held in managed
		/// memory rather than directly from native memory. A zero pointer or length yields a
		/// default Date.
		/// </summary>
		internal static Date PtrToDate(IntPtr aDataPtr, int aDataLength)
		{
			Date lDate = new Date();
			if (aDataPtr != IntPtr.Zero
				&& aDataLength > 0)
			{
				byte[] lData = PtrToByteArray(aDataPtr, aDataLength);

				// Pin structure on the byte array
				GCHandle lHndl = GCHandle.Alloc(lData, GCHandleType.Pinned);
				// The pin is needed only while PtrToStructure reads the array, so it is freed
				// straight afterwards.
				lDate = (Date)Marshal.PtrToStructure(lHndl.AddrOfPinnedObject(), typeof(Date));
				lHndl.Free();

			}
			return lDate;
		}

		/// <summary>
		/// Returns null, not an empty array, for a zero pointer or non-positive length.
		/// PtrToManagedObject passes that null through for byte-array data.
		/// </summary>
		internal static byte[] PtrToByteArray(IntPtr aDataPtr, int aDataLength)
		{
			byte[] lByteArray = null;
			if (aDataPtr != IntPtr.Zero
				&& aDataLength > 0)
			{
				lByteArray = new byte[aDataLength];
				Marshal.Copy(aDataPtr, lByteArray, 0, aDataLength);
			}
			return lByteArray;
		}

		/// <summary>
		/// Reads a fingerprint header structure and then one image structure per finger. The finger
		/// count comes from the header, not from aDataLen. Each image's data buffer is copied into
		/// managed memory, so the result does not depend on native memory after this returns.
		/// </summary>
		internal static Readers.FullPage.DG3FingerprintData PtrToFingerprintData(IntPtr aDataPtr, int aDataLen)
		{
			Readers.FullPage.DG3FingerprintData lDG3FingerprintData = new Readers.FullPage.DG3FingerprintData();
			TORRADOR.Readers.Interop.DG3FingerprintData lInteropDG3FingerprintData
				 = (TORRADOR.Readers.Interop.DG3FingerprintData)Marshal.PtrToStructure(aDataPtr, typeof(TORRADOR.Readers.Interop.DG3FingerprintData));

			lDG3FingerprintData.puFIRCBEFFProductID = lInteropDG3FingerprintData.puFIRCBEFFProductID;
			lDG3FingerprintData.puFIRFormatID = lInteropDG3FingerprintData.puFIRFormatID;
			lDG3FingerprintData.puFIRImageResHoriz = lInteropDG3FingerprintData.puFIRImageResHoriz;
			lDG3FingerprintData.puFIRImageResVert = lInteropDG3FingerprintData.puFIRImageResVert;
			lDG3FingerprintData.puFIRImgAcquisitionLevel = lInteropDG3FingerprintData.puFIRImgAcquisitionLevel;
			lDG3FingerprintData.puFIRImgCompresion = lInteropDG3FingerprintData.puFIRImgCompresion;
			lDG3FingerprintData.puFIRNumFingers = lInteropDG3FingerprintData.puFIRNumFingers;
			lDG3FingerprintData.puFIRRecordLength = lInteropDG3FingerprintData.puFIRRecordLength;
			lDG3FingerprintData.puFIRScaleUnits = lInteropDG3FingerprintData.puFIRScaleUnits;
			lDG3FingerprintData.puFIRScannerID = lInteropDG3FingerprintData.puFIRScannerID;
			lDG3FingerprintData.puFIRScanResHoriz = lInteropDG3FingerprintData.puFIRScanResHoriz;
			lDG3FingerprintData.puFIRScanResVert = lInteropDG3FingerprintData.puFIRScanResVert;
			lDG3FingerprintData.puFIRVersion = lInteropDG3FingerprintData.puFIRVersion;
			lDG3FingerprintData.puPixelDepth = lInteropDG3FingerprintData.puPixelDepth;

			int lDG3FingerprintDataSize = Marshal.SizeOf(lInteropDG3FingerprintData);
			lDG3FingerprintData.puFingerImages = new Readers.FullPage.DG3FingerImage[lInteropDG3FingerprintData.puFIRNumFingers];

			for (int i = 0; i < lInteropDG3FingerprintData.puFIRNumFingers; i++)
			{
				// The per-finger image pointers sit directly after the header structure, one
				// pointer-sized slot each. For example, with a 60-byte header on 64-bit, finger 2
				// is read at offset 60 + 2 × 8 = 76.
				int lOffset = lDG3FingerprintDataSize + (i * IntPtr.Size);

				IntPtr lInteropDG3FingerImagePointer = Marshal.ReadIntPtr(aDataPtr, lOffset);

				TORRADOR.Readers.Interop.DG3FingerImage lInteropDG3FingerImage
					 = (TORRADOR.Readers.Interop.DG3FingerImage)Marshal.PtrToStructure(lInteropDG3FingerImagePointer, typeof(TORRADOR.Readers.Interop.DG3FingerImage));

				lDG3FingerprintData.puFingerImages[i].puDataAndHeaderLength = lInteropDG3FingerImage.puDataAndHeaderLength;
				lDG3FingerprintData.puFingerImages[i].puFingerPosition = lInteropDG3FingerImage.puFingerPosition;
				lDG3FingerprintData.puFingerImages[i].puHorizNumPixels = lInteropDG3FingerImage.puHorizNumPixels;
				lDG3FingerprintData.puFingerImages[i].puImageQuality = lInteropDG3FingerImage.puImageQuality;
				lDG3FingerprintData.puFingerImages[i].puImpressionType = lInteropDG3FingerImage.puImpressionType;
				lDG3FingerprintData.puFingerImages[i].puNumberOfViews = lInteropDG3FingerImage.puNumberOfViews;
				lDG3FingerprintData.puFingerImages[i].puVertNumPixels = lInteropDG3FingerImage.puVertNumPixels;
				lDG3FingerprintData.puFingerImages[i].puViewNumber = lInteropDG3FingerImage.puViewNumber;
				lDG3FingerprintData.puFingerImages[i].puDataBufferSize = lInteropDG3FingerImage.puDataBufferSize;

				// puDataBuffer is itself a pointer, and puDataBufferSize bytes are copied from it
				// into a new managed array.
				lDG3FingerprintData.puFingerImages[i].puDataBuffer = new byte[lInteropDG3FingerImage.puDataBufferSize];
				Marshal.Copy(lInteropDG3FingerImage.puDataBuffer, lDG3FingerprintData.puFingerImages[i].puDataBuffer, 0, lInteropDG3FingerImage.puDataBufferSize);
			}

			return lDG3FingerprintData;
		}

		/// <summary>
		/// Returns a default PluginData for a zero pointer. Otherwise it decodes puData according
		/// to the reported format and copies the remaining fields, flattening the four corner
		/// coordinates into points.
		/// </summary>
		internal static Readers.FullPage.PluginData PtrToPluginData(IntPtr aDataPtr, int aDataLength)
		{
			Readers.FullPage.PluginData lPluginData = new Readers.FullPage.PluginData();
			if (aDataPtr != IntPtr.Zero)
			{
				TORRADOR.Readers.Interop.PluginData lInteropPluginData
					= (TORRADOR.Readers.Interop.PluginData)Marshal.PtrToStructure(aDataPtr, typeof(TORRADOR.Readers.Interop.PluginData));

				// ECI data with number 3, ASCII strings, and a format value of 0 are all decoded
				// as Windows-1252 text. Unicode strings become UTF-16 text, and every other format
				// stays as raw bytes.
				if ((lInteropPluginData.puDataFormat == DataFormat.DF_ECI_DATA && lInteropPluginData.puECINumber == 3)
					|| lInteropPluginData.puDataFormat == DataFormat.DF_STRING_ASCII
					|| lInteropPluginData.puDataFormat == 0)
				{
					lPluginData.puData = Marshaller.PtrToAsciiString(lInteropPluginData.puData, lInteropPluginData.puDataLen);
				}
				else if (lInteropPluginData.puDataFormat == DataFormat.DF_STRING_UNICODE)
				{
					lPluginData.puData = Marshaller.PtrToUnicodeString(lInteropPluginData.puData, lInteropPluginData.puDataLen);
				}
				else
				{
					lPluginData.puData = Marshaller.PtrToByteArray(lInteropPluginData.puData, lInteropPluginData.puDataLen);
				}
				lPluginData.puDataFormat = lInteropPluginData.puDataFormat;
				lPluginData.puFeatureTypeID = lInteropPluginData.puFeatureTypeID;
				lPluginData.puTotalFeatures = lInteropPluginData.puTotalFeatures;
				lPluginData.puFeatureNum = lInteropPluginData.puFeatureNum;
				lPluginData.puFeatureRegion.puTopLeft.X = lInteropPluginData.puFeatureRegion.puTopLeft_X;
				lPluginData.puFeatureRegion.puTopLeft.Y = lInteropPluginData.puFeatureRegion.puTopLeft_Y;
				lPluginData.puFeatureRegion.puTopRight.X = lInteropPluginData.puFeatureRegion.puTopRight_X;
				lPluginData.puFeatureRegion.puTopRight.Y = lInteropPluginData.puFeatureRegion.puTopRight_Y;
				lPluginData.puFeatureRegion.puBottomLeft.X = lInteropPluginData.puFeatureRegion.puBottomLeft_X;
				lPluginData.puFeatureRegion.puBottomLeft.Y = lInteropPluginData.puFeatureRegion.puBottomLeft_Y;
				lPluginData.puFeatureRegion.puBottomRight.X = lInteropPluginData.puFeatureRegion.puBottomRight_X;
				lPluginData.puFeatureRegion.puBottomRight.Y = lInteropPluginData.puFeatureRegion.puBottomRight_Y;
				lPluginData.puPartNum = lInteropPluginData.puPartNum;
				lPluginData.puTotalParts = lInteropPluginData.puTotalParts;
				lPluginData.puECINumber = lInteropPluginData.puECINumber;
				// Feature and field names are separate pointers to null-terminated ANSI strings,
				// read with the system ANSI code page.
				lPluginData.puFeatureName = Marshal.PtrToStringAnsi(lInteropPluginData.puFeatureName);
				lPluginData.puFieldName = Marshal.PtrToStringAnsi(lInteropPluginData.puFieldName);
			}
			return lPluginData;
		}

		/// <summary>
		/// Reinterprets the 32-bit value as the enum. A zero pointer or length therefore gives the
		/// enum member with value 0.
		/// </summary>
		internal static ValidationCode PtrToValidationCode(IntPtr aDataPtr, int aDataLength)
		{
			int lInteger = PtrToInt32(aDataPtr, aDataLength);
			return (ValidationCode)lInteger;
		}

		internal static TriState PtrToTriState(IntPtr aDataPtr, int aDataLength)
		{
			int lInteger = PtrToInt32(aDataPtr, aDataLength);
			return (TriState)lInteger;
		}

		/// <summary>
		/// Unlike PtrToAsciiString, this returns null rather than empty when there is no data. The
		/// decoded text is trimmed of leading and trailing whitespace.
		/// </summary>
		internal static StringBuilder PtrToAsciiStringBuilder(IntPtr aDataPtr, int aDataLength)
		{
			StringBuilder lStringBuilder = null;
			if (aDataPtr != IntPtr.Zero
				&& aDataLength > 0)
			{
				string lString = PtrToAsciiString(aDataPtr, aDataLength);
				lString = lString.Trim();
				// The capacity is set to the native buffer length. This is valid because
				// Windows-1252 gives one character per byte, so the trimmed length never exceeds
				// it. For example, a 10-byte buffer holding " AB " followed by nulls gives "AB"
				// with capacity 10.
				lStringBuilder = new StringBuilder(lString, 0, lString.Length, aDataLength);
			}
			return lStringBuilder;
		}

		/// <summary>
		/// Converts Ptr to Generic Structure Type (aStructType) - Not used internally
		/// </summary>
		/// <param name="aDataPtr">IntPtr</param>
		/// <param name="aStructType">ex. typeof(StructName)</param>
		/// <returns>structure object </returns>
		internal static object PtrToGenericStruct(IntPtr aDataPtr, System.Type aStructType)
		{
			// Returns null for a zero pointer. Otherwise it returns a boxed structure of
			// aStructType, which the caller must cast.
			Object lObject = null;
			if (aDataPtr != IntPtr.Zero)
			{
				lObject = Marshal.PtrToStructure(aDataPtr, aStructType);
			}
			return lObject;
		}

		#endregion

		#region Marshalling from Managed to Unmanaged

		/// <summary>
		/// Converts managed ReaderSettings to unmanaged.
		/// </summary>
		/// <param name="aManagedSettings">Managed settings</param>
		/// <param name="aPinnedHandles">Output pinned GC handles that the caller must free.</param>
		/// <returns>The equivalent ReaderSettings for unmanaged code.</returns>
		internal static ReaderSettings ConvertReaderSettingsStruct(Readers.FullPage.ReaderSettings aManagedSettings, out GCHandle[] aPinnedHandles)
		{
			// There is one handle per directory string: seven in all, at fixed indices 0 to 6.
			// Every slot is allocated, even for null strings, which become empty strings. The
			// caller must free all seven, for example with FreeGCHandles, and only after the
			// native side has stopped using the addresses.
			int lNumGCHandles = 7;
			aPinnedHandles = new GCHandle[lNumGCHandles];

			ReaderSettings lDestSettings = new ReaderSettings();
			// Each address is taken from the handle just created. It stays valid only while that
			// handle remains allocated.
			aPinnedHandles[0] = Marshaller.CreatePinnedAnsiString(aManagedSettings.puBinDir);
			lDestSettings.puBinDir = aPinnedHandles[0].AddrOfPinnedObject();
			aPinnedHandles[1] = Marshaller.CreatePinnedAnsiString(aManagedSettings.puCfgDir);
			lDestSettings.puCfgDir = aPinnedHandles[1].AddrOfPinnedObject();
			aPinnedHandles[2] = Marshaller.CreatePinnedAnsiString(aManagedSettings.puDataDir);
			lDestSettings.puDataDir = aPinnedHandles[2].AddrOfPinnedObject();
			aPinnedHandles[3] = Marshaller.CreatePinnedAnsiString(aManagedSettings.puExeDir);
			lDestSettings.puExeDir = aPinnedHandles[3].AddrOfPinnedObject();
			aPinnedHandles[4] = Marshaller.CreatePinnedAnsiString(aManagedSettings.puPluginDir);
			lDestSettings.puPluginDir = aPinnedHandles[4].AddrOfPinnedObject();
			aPinnedHandles[5] = Marshaller.CreatePinnedAnsiString(aManagedSettings.puReaderDir);
			lDestSettings.puReaderDir = aPinnedHandles[5].AddrOfPinnedObject();
			aPinnedHandles[6] = Marshaller.CreatePinnedAnsiString(aManagedSettings.puLogDir);
			lDestSettings.puLogDir = aPinnedHandles[6].AddrOfPinnedObject();

			// The nested settings fields are assigned directly, without pinning; only the
			// directory strings need pinned buffers.
			lDestSettings.puCameraSettings = aManagedSettings.puCameraSettings;
			lDestSettings.puDataToSend = aManagedSettings.puDataToSend;
			lDestSettings.puDirtDetectSettings = aManagedSettings.puDirtDetectSettings;
			lDestSettings.puDocDetectSettings = aManagedSettings.puDocDetectSettings;
			lDestSettings.puDocumentPositionSettings = aManagedSettings.puDocumentPositionSettings;
			lDestSettings.puDocumentPositionSettingsSide2 = aManagedSettings.puDocumentPositionSettingsSide2;
			lDestSettings.puDocProcessingSettings = aManagedSettings.puDocProcessingSettings;
			lDestSettings.puImageSettings = aManagedSettings.puImageSettings;
			lDestSettings.puImgDebug = aManagedSettings.puImgDebug;
			lDestSettings.puLedSettings = aManagedSettings.puLedSettings;
			lDestSettings.puOcrSettings = aManagedSettings.puOcrSettings;
			lDestSettings.puOcrUserSettings = aManagedSettings.puOcrUserSettings;
			lDestSettings.puPhotoSettings = aManagedSettings.puPhotoSettings;
			lDestSettings.puRFIDSettings = aManagedSettings.puRFIDSettings;
			lDestSettings.puSoundSettings = aManagedSettings.puSoundSettings;
			lDestSettings.puLoggingSettings = aManagedSettings.puLoggingSettings;
			lDestSettings.puSwipeSettings = aManagedSettings.puSwipeSettings;
			lDestSettings.puUHFSettings = aManagedSettings.puUHFSettings;

			return lDestSettings;
		}

		/// <summary>
		/// Converts unmanaged to managed ReaderSettings.
		/// </summary>
		/// <param name="aUnmanagedSettings">Unmanaged settings</param>
		/// <returns>The equivalent ReaderSettings for managed code.</returns>
		internal static Readers.FullPage.ReaderSettings ConvertReaderSettingsStruct(ReaderSettings aUnmanagedSettings)
		{
			// The managed ReaderSettings constructor performs the whole conversion.
			Readers.FullPage.ReaderSettings lManagedSettings = new Readers.FullPage.ReaderSettings(aUnmanagedSettings);
			return lManagedSettings;
		}

		/// <summary>
		/// Like the other structure readers below, this marshals the native block straight into the
		/// structure and ignores aDataLength. A zero pointer yields a default-constructed value
		/// rather than null.
		/// </summary>
		internal static CodelineData PtrToCodelineData(IntPtr aDataPtr, int aDataLength)
		{
			CodelineData lCodelineData;
			if (aDataPtr != IntPtr.Zero)
			{
				lCodelineData = (CodelineData)Marshal.PtrToStructure(aDataPtr, typeof(CodelineData));
			}
			else
			{
				lCodelineData = new CodelineData();
			}
			return lCodelineData;
		}

		internal static MsrData PtrToMsrData(IntPtr aDataPtr, int aDataLength)
		{
			MsrData lMsrData;
			if (aDataPtr != IntPtr.Zero)
			{
				lMsrData = (MsrData)Marshal.PtrToStructure(aDataPtr, typeof(MsrData));
			}
			else
			{
				lMsrData = new MsrData();
			}
			return lMsrData;
		}

		internal static SwipeBarcodePDF417Data PtrToSwipeBarcodePDF417Data(IntPtr aDataPtr, int aDataLength)
		{
			SwipeBarcodePDF417Data lSwipeBarcodePDF417Data;
			if (aDataPtr != IntPtr.Zero)
			{
				lSwipeBarcodePDF417Data = (SwipeBarcodePDF417Data)Marshal.PtrToStructure(aDataPtr, typeof(SwipeBarcodePDF417Data));
			}
			else
			{
				lSwipeBarcodePDF417Data = new SwipeBarcodePDF417Data();
			}
			return lSwipeBarcodePDF417Data;
		}

		internal static SwipeBarcodeCode128Data PtrToSwipeBarcodeCode128Data(IntPtr aDataPtr, int aDataLength)
		{
			SwipeBarcodeCode128Data lSwipeBarcodeCode128Data;
			if (aDataPtr != IntPtr.Zero)
			{
				lSwipeBarcodeCode128Data = (SwipeBarcodeCode128Data)Marshal.PtrToStructure(aDataPtr, typeof(SwipeBarcodeCode128Data));
			}
			else
			{
				lSwipeBarcodeCode128Data = new SwipeBarcodeCode128Data();
			}
			return lSwipeBarcodeCode128Data;
		}

		internal static SwipeBarcodeCode39Data PtrToSwipeBarcodeCode39Data(IntPtr aDataPtr, int aDataLength)
		{
			SwipeBarcodeCode39Data lSwipeBarcodeCode39Data;
			if (aDataPtr != IntPtr.Zero)
			{
				lSwipeBarcodeCode39Data = (SwipeBarcodeCode39Data)Marshal.PtrToStructure(aDataPtr, typeof(SwipeBarcodeCode39Data));
			}
			else
			{
				lSwipeBarcodeCode39Data = new SwipeBarcodeCode39Data();
			}
			return lSwipeBarcodeCode39Data;
		}

		internal static AtbData PtrToAtbData(IntPtr aDataPtr, int aDataLength)
		{
			AtbData lAtbData;
			if (aDataPtr != IntPtr.Zero)
			{
				lAtbData = (AtbData)Marshal.PtrToStructure(aDataPtr, typeof(AtbData));
			}
			else
			{
				lAtbData = new AtbData();
			}
			return lAtbData;
		}

		#region ETD


		/// <summary>
		/// These swipe readers follow the same rule: a zero pointer gives a default structure, and
		/// the length is not consulted.
		/// </summary>
		internal static RTEQAData PtrToRTEQAData(IntPtr aDataPtr, int aDataLength)
		{
			RTEQAData lRTEQAData;
			if (aDataPtr != IntPtr.Zero)
			{
				lRTEQAData = (RTEQAData)Marshal.PtrToStructure(aDataPtr, typeof(RTEQAData));
			}
			else
			{
				lRTEQAData = new RTEQAData();
			}
			return lRTEQAData;
		}

		internal static RTESwipeData PtrToRTESwipeData(IntPtr aDataPtr, int aDataLength)
		{
			RTESwipeData lRTESwipeData;
			if (aDataPtr != IntPtr.Zero)
			{
				lRTESwipeData = (RTESwipeData)Marshal.PtrToStructure(aDataPtr, typeof(RTESwipeData));
			}
			else
			{
				lRTESwipeData = new RTESwipeData();
			}
			return lRTESwipeData;
		}

		internal static MuseSwipeData PtrToMuseSwipeData(IntPtr aDataPtr, int aDataLength)
		{
			MuseSwipeData lMuseSwipeData;
			if (aDataPtr != IntPtr.Zero)
			{
				lMuseSwipeData = (MuseSwipeData)Marshal.PtrToStructure(aDataPtr, typeof(MuseSwipeData));
			}
			else
			{
				lMuseSwipeData = new MuseSwipeData();
			}
			return lMuseSwipeData;
		}

		internal static CuteSwipeData PtrToCuteSwipeData(IntPtr aDataPtr, int aDataLength)
		{
			CuteSwipeData lCuteSwipeData;
			if (aDataPtr != IntPtr.Zero)
			{
				lCuteSwipeData = (CuteSwipeData)Marshal.PtrToStructure(aDataPtr, typeof(CuteSwipeData));
			}
			else
			{
				lCuteSwipeData = new CuteSwipeData();
			}
			return lCuteSwipeData;
		}

		internal static MagtekMsrSwipeData PtrToMagtekMsrSwipeData(IntPtr aDataPtr, int aDataLength)
		{
			MagtekMsrSwipeData lMagtekMsrSwipeData;
			if (aDataPtr != IntPtr.Zero)
			{
				lMagtekMsrSwipeData = (MagtekMsrSwipeData)Marshal.PtrToStructure(aDataPtr, typeof(MagtekMsrSwipeData));
			}
			else
			{
				lMagtekMsrSwipeData = new MagtekMsrSwipeData();
			}
			return lMagtekMsrSwipeData;
		}


		#endregion


		/// <summary>
		/// Reads the header structure, then walks its DataItems pointer as a contiguous array of
		/// DataItemCount item structures, copying ID, Name and Value into a new managed array. This
		/// method does not test aDataPtr for zero before reading.
		/// </summary>
		internal static TORRADOR.Readers.AAMVAData PtrToAAMVAData(IntPtr aDataPtr, int aDataLen)
		{
			TORRADOR.Readers.AAMVAData lManagedAAMVAData = new TORRADOR.Readers.AAMVAData();
			TORRADOR.Readers.Interop.AAMVAData lAAMVAData
				 = (TORRADOR.Readers.Interop.AAMVAData)Marshal.PtrToStructure(aDataPtr, typeof(TORRADOR.Readers.Interop.AAMVAData));

			lManagedAAMVAData.Parsed = lAAMVAData.Parsed;
			lManagedAAMVAData.Header = lAAMVAData.Header;
			lManagedAAMVAData.DataItemCount = lAAMVAData.DataItemCount;
			lManagedAAMVAData.DataItems = new TORRADOR.Readers.AAMVADataItem[lAAMVAData.DataItemCount];

			int lSizeOfDataItem = Marshal.SizeOf(typeof(TORRADOR.Readers.Interop.AAMVADataItem));
			for (int i = 0; i < lAAMVAData.DataItemCount; i++)
			{
				// Item i starts at base + i × structure size. For example, with a 24-byte item,
				// item 3 is at base + 72. The address is computed through ToInt64 so the
				// arithmetic works for both 32-bit and 64-bit pointers.
				IntPtr lPtrToDataItem = new IntPtr(lAAMVAData.DataItems.ToInt64() + (lSizeOfDataItem * i));

				TORRADOR.Readers.Interop.AAMVADataItem lAAMVADataItem
					 = (TORRADOR.Readers.Interop.AAMVADataItem)Marshal.PtrToStructure(lPtrToDataItem, typeof(TORRADOR.Readers.Interop.AAMVADataItem));


				lManagedAAMVAData.DataItems[i].ID = lAAMVADataItem.ID;
				lManagedAAMVAData.DataItems[i].Name = lAAMVADataItem.Name;
				lManagedAAMVAData.DataItems[i].Value = lAAMVADataItem.Value;
			}

			return lManagedAAMVAData;
		}

		/// <summary>
		/// Returns an empty UHFTagIDData for a zero pointer or non-positive length. Otherwise it
		/// copies the identifier fields and the first puRawDataBufferSize bytes of the raw buffer.
		/// </summary>
		internal static Readers.FullPage.UHFTagIDData PtrToUHFTagIDData(IntPtr aDataPtr, int aDataLen)
		{
			Readers.FullPage.UHFTagIDData lManagedUHFTagIDData = new Readers.FullPage.UHFTagIDData();

			if (aDataPtr != IntPtr.Zero
				&& aDataLen > 0)
			{
				TORRADOR.Readers.Interop.UHFTagIDData lUHFTagIDData
					 = (TORRADOR.Readers.Interop.UHFTagIDData)Marshal.PtrToStructure(aDataPtr, typeof(TORRADOR.Readers.Interop.UHFTagIDData));

				lManagedUHFTagIDData.puManufacturerID = lUHFTagIDData.puManufacturerID;
				lManagedUHFTagIDData.puMaskDesignerID = lUHFTagIDData.puMaskDesignerID;
				lManagedUHFTagIDData.puModelNumber = lUHFTagIDData.puModelNumber;

				lManagedUHFTagIDData.puRawDataBuffer = new byte[lUHFTagIDData.puRawDataBufferSize];
				// The copy length comes from the reported size, not from the length of the source
				// array field.
				for (int i = 0; i < lUHFTagIDData.puRawDataBufferSize; i++)
				{
					lManagedUHFTagIDData.puRawDataBuffer[i] = lUHFTagIDData.puRawDataBuffer[i];
				}

				lManagedUHFTagIDData.puSerialNumber = lUHFTagIDData.puSerialNumber;
			}
			return lManagedUHFTagIDData;
		}

		/// <summary>
		/// Returns an empty object for a zero pointer or non-positive length. Otherwise it copies
		/// only the first puUIDLen bytes of the UID and the first puDataBufferLen bytes of the data
		/// buffer, each into an array of exactly that size.
		/// </summary>
		internal static Readers.FullPage.UHFTagMemoryData PtrToUHFTagMemoryData(IntPtr aDataPtr, int aDataLen)
		{
			Readers.FullPage.UHFTagMemoryData lManagedUHFTagMemoryData = new Readers.FullPage.UHFTagMemoryData();

			if (aDataPtr != IntPtr.Zero
				&& aDataLen > 0)
			{
				TORRADOR.Readers.Interop.UHFTagMemoryData lUHFTagMemoryData
					 = (TORRADOR.Readers.Interop.UHFTagMemoryData)Marshal.PtrToStructure(aDataPtr, typeof(TORRADOR.Readers.Interop.UHFTagMemoryData));

				lManagedUHFTagMemoryData.puUID = new byte[lUHFTagMemoryData.puUIDLen];
				Array.Copy(lUHFTagMemoryData.puUID, lManagedUHFTagMemoryData.puUID, lUHFTagMemoryData.puUIDLen);

				lManagedUHFTagMemoryData.puDataBuffer = new byte[lUHFTagMemoryData.puDataBufferLen];
				Array.Copy(lUHFTagMemoryData.puDataBuffer, lManagedUHFTagMemoryData.puDataBuffer, lUHFTagMemoryData.puDataBufferLen);

				lManagedUHFTagMemoryData.puMemoryBank = lUHFTagMemoryData.puMemoryBank;
				lManagedUHFTagMemoryData.puBankOffset = lUHFTagMemoryData.puBankOffset;
			}
			return lManagedUHFTagMemoryData;
		}

		/// <summary>
		/// Marshals directly into the FullPage type without an interop intermediate, so that type's
		/// field layout must match the native structure. A zero pointer gives a default value.
		/// </summary>
		internal static Readers.FullPage.QaCodelineMeasurements PtrToQaCodelineMeasurements(IntPtr aDataPtr, int aDataLen)
		{
			Readers.FullPage.QaCodelineMeasurements lQaCodelineMeasurements;
			if (aDataPtr != IntPtr.Zero)
			{
				lQaCodelineMeasurements = (Readers.FullPage.QaCodelineMeasurements)Marshal.PtrToStructure(aDataPtr, typeof(Readers.FullPage.QaCodelineMeasurements));

			}
			else
			{
				lQaCodelineMeasurements = new Readers.FullPage.QaCodelineMeasurements();
			}
			return lQaCodelineMeasurements;
		}

		/// <summary>
		/// Copy a string into unmanaged memory.
		/// </summary>
		/// <param name="aString">String to copy into to memory.</param>
		/// <param name="aPtr">Pointer into which aString  will be copied.</param>
		/// <param name="aPtrLen">Max length of dest buffer.</param>
		internal static void CopyStringToPtrAsAscii(string aString, IntPtr aPtr, int aPtrLen)
		{
			// ASCIIEncoding replaces characters outside ASCII with '?'. No null terminator is
			// written, so only the string's own bytes reach the buffer.
			ASCIIEncoding lASCIIEncoding = new ASCIIEncoding();
			byte[] lBytes = lASCIIEncoding.GetBytes(aString);

			int lCopyLen = lBytes.Length;
			// A nonzero aPtrLen caps the copy, while zero means no cap. For example, "HELLO" with
			// aPtrLen 3 writes "HEL"; with aPtrLen 0 it writes all 5 bytes.
			if (aPtrLen != 0 && aPtrLen < lBytes.Length)
			{
				lCopyLen = aPtrLen;
			}
			Marshal.Copy(lBytes, 0, aPtr, lCopyLen);
		}

		#region Marchalling From Custom UHF Data Type Routines

		/// <summary>
		/// Converts one of our PtrToT routines into an appropriate object
		/// </summary>
		/// <param name="aDataType">The enumeration value for the data type</param>
		/// <param name="aDataLen">The number of bytes to convert</param>
		/// <param name="aDataPtr">The pointer</param>
		/// <returns>The managed object</returns>
		internal static object PtrToManagedObject(DataFormat aDataType, int aDataLen, IntPtr aDataPtr)
		{
			// Dispatches on the format tag to the matching PtrTo* reader and boxes the result. A
			// zero pointer gives 0, false, an empty string, or null, depending on the reader
			// chosen.
			object lManagedObject = null;

			switch (aDataType)
			{
				case DataFormat.DF_INT:
					{
						lManagedObject = Marshaller.PtrToInt32(aDataPtr, aDataLen);
						break;
					}
				case DataFormat.DF_BOOLEAN:
					{
						// A boolean is read as one byte; any nonzero byte becomes true.
						byte lByte = Marshaller.PtrToByte(aDataPtr, aDataLen);
						lManagedObject = Convert.ToBoolean(lByte);
						break;
					}
				case DataFormat.DF_FLOAT:
					{
						lManagedObject = Marshaller.PtrToFloat(aDataPtr, aDataLen);
						break;
					}
				case DataFormat.DF_STRING_ASCII:
					{
						lManagedObject = Marshaller.PtrToAsciiString(aDataPtr, aDataLen);
						break;
					}
				case DataFormat.DF_STRING_UNICODE:
					{
						lManagedObject = Marshaller.PtrToUnicodeString(aDataPtr, aDataLen);
						break;
					}
				case DataFormat.DF_IMAGE:
					{
						lManagedObject = Marshaller.PtrToBitmap(aDataPtr, aDataLen);
						break;
					}
				case DataFormat.DF_BYTE:
					{
						lManagedObject = Marshaller.PtrToByte(aDataPtr, aDataLen);
						break;
					}
				// Unrecognised formats fall through to the raw-byte case, so they come back as a
				// byte array rather than raising an error.
				case DataFormat.DF_BYTE_ARRAY:
				default:
					{
						lManagedObject = Marshaller.PtrToByteArray(aDataPtr, aDataLen);
						break;
					}
			}
			return lManagedObject;
		}

		#endregion
		#endregion
	}
}
