/*
 * Wraps the native image-processing functions of LowLevelAPI in static methods. Each method
 * converts managed arguments into the forms the native side takes and returns its ErrorCode
 * unchanged. Strings are pinned as ANSI buffers and released in finally blocks, a WaitHandle
 * becomes its raw OS handle, and data callbacks go across as delegates. The class keeps no state
 * of its own; initialisation and activity are queried from the native layer on every call.
 * PtrToBitmap and PtrToQaCodelineMeasurements turn native results back into managed objects.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using TORRADOR.Readers.FullPage;
using TORRADOR.Readers.FullPage.LowLevel;
using TORRADOR.Readers.Interop;
using DataDelegate = TORRADOR.Readers.FullPage.LowLevel.DataDelegate;

namespace TORRADOR.Readers.Modules
{
    /// <summary>
    /// Provide access to the image processing capabilities of TORRADOR.Readers
    /// </summary>
    public class Imaging
    {
        /// <summary>
        /// No post processing
        /// Do not perform any post processing on the image
        /// </summary>
        public const int PP_NONE = 0;

        /// <summary>Image post processing option to demosaic or decolourise an image</summary>
        public const int PP_DEMOSAIC = 1;
        /// <summary>Image post processing option to normalise an image</summary>
        public const int PP_NORMALISE = 2;
        /// <summary>Image post processing option to shrink an image</summary>
        public const int PP_SMALL = 4;
        /// <summary>Image post processing option to crop an image</summary>
        public const int PP_CROP = 8;
        /// <summary>Image post processing option to rotate an image</summary>
        public const int PP_ROTATE = 16;
        /// <summary>Image post processing option to debarrel an image</summary>
        public const int PP_DEBARREL = 32;
        /// <summary>Image post processing option to Perspective correct a document</summary>
        public const int PP_RELOCATEDOCUMENT = 64;
        /// <summary>Image post processing option to sharpen an image</summary>
        public const int PP_SHARPEN = 128;
        /// <summary>Image post processing option to create a full grey channel image</summary>
        public const int PP_FULLGREY = 256;
        /// <summary>Image post processing option to gamma correct an image</summary>
        public const int PP_GAMMA = 512;
        /// <summary>Image post processing option to contrast stretch an image</summary>
        public const int PP_CONTRAST = 1024;
        /// <summary>Image post processing option to auto adjust colour and hue of an image</summary>
        public const int PP_COLOURHUE = 2048;
        /// <summary>Image post processing option to edge enhance an image</summary>
        public const int PP_EDGE_ENHANCE = 4096;
        /// <summary>Image post processing option to produce a true colour image</summary>
        public const int PP_TRUE_COLOUR = 8192;
        /// <summary>Image post processing option to split camera line scan in half</summary>
        public const int PP_SPLIT = 16384;

        /// <summary>
        /// Builds a managed Bitmap by reading a BitmapUnmanaged structure at aPtr, copying its four
        /// fields into a GdiPlus Bitmap wrapper and handing that wrapper to ToManagedBitmap. aPtr
        /// must point at memory laid out as BitmapUnmanaged, because PtrToStructure reads it
        /// without any check.
        /// </summary>
        public static Bitmap PtrToBitmap(IntPtr aPtr)
        {
            BitmapUnmanaged bmpunm = (BitmapUnmanaged)Marshal.PtrToStructure(aPtr, typeof(BitmapUnmanaged));

            Microsoft.Interop.GdiPlus.Bitmap bitmap = new Microsoft.Interop.GdiPlus.Bitmap();

            bitmap.vTable = bmpunm.vTable;
            bitmap.nativeImage = bmpunm.nativeImage;
            bitmap.loadStatus = bmpunm.loadStatus;
            bitmap.lastResult = bmpunm.lastResult;

            // Running on Mono?
            if (System.Type.GetType("Mono.Runtime") != null)
            {
                // Under Mono, detected by the presence of the Mono.Runtime type, the pointer
                // passed in replaces the nativeImage value read from the structure, so the wrapper
                // refers to aPtr itself.
                bitmap.nativeImage = aPtr;
            }

            return Microsoft.Interop.GdiPlus.API.ToManagedBitmap(bitmap);
        }

        /// <summary>
        /// A null aReaderDir is sent as IntPtr.Zero; otherwise the directory is pinned as an ANSI
        /// string and its address is passed. Both settings structures go by ref, so values written
        /// by native code land in the caller's variables.
        /// </summary>
        public static ErrorCode Initialise(ref CameraSettings aCamSettings, string aReaderDir, ref DirtDetectSet aDirtDetectSettings)
        {
            ErrorCode errorCode = ErrorCode.NO_ERROR_OCCURRED;
            if (aReaderDir == null)
            {
                errorCode = LowLevelAPI.ImageProcessingInitialise(ref aCamSettings, IntPtr.Zero, ref aDirtDetectSettings);
            }
            else
            {
                // Pinning stops the garbage collector from moving the buffer while native code
                // holds its address. That address is valid only until FreeGCHandles runs.
                GCHandle gchReaderDir = Marshaller.CreatePinnedAnsiString(aReaderDir);

                try
                {
                    errorCode = LowLevelAPI.ImageProcessingInitialise(ref aCamSettings, gchReaderDir.AddrOfPinnedObject(), ref aDirtDetectSettings);
                }
                finally
                {
                    // Freeing in finally releases the pin even if the native call throws, for
                    // example when the library cannot be loaded.
                    Marshaller.FreeGCHandles(gchReaderDir);
                }
            }

            return errorCode;
        }

        /// <summary>
        /// Forwards straight to the native shutdown and returns its ErrorCode as is.
        /// </summary>
        public static ErrorCode Shutdown()
        {
            return LowLevelAPI.ImageProcessingShutdown();
        }

        public static bool IsInitialised()
        {
            // The flag is read from native code on every call; nothing is cached here.
            return LowLevelAPI.IsImageProcessingInitialised();
        }

        public static bool IsActive()
        {
            return LowLevelAPI.IsImageProcessingActive();
        }

        public static ErrorCode CancelQueue()
        {
            return LowLevelAPI.ImageProcessingCancelQueue();
        }

        /// <summary>
        /// Both images are raw native pointers. aOutputImage is by ref so native code can write the
        /// address of the cropped image into it.
        /// </summary>
        public static ErrorCode CropToCodeline(IntPtr aInputImage, ref IntPtr aOutputImage)
        {
            return LowLevelAPI.ImageCropToCodeline(aInputImage, ref aOutputImage);
        }

        /// <summary>
        /// Same as CropToCodeline, but also exchanges the codeline rectangle through
        /// aCodelineLocation.
        /// </summary>
        public static ErrorCode CropToCodelineEx(IntPtr aInputImage, ref IntPtr aOutputImage, ref Box aCodelineLocation)
        {
            return LowLevelAPI.ImageCropToCodelineEx(aInputImage, ref aOutputImage, ref aCodelineLocation);
        }

        public static ErrorCode CropToPhoto(IntPtr aInputImage, ref IntPtr aOutputImage, ref PhotoSettings aSettings)
        {
            return LowLevelAPI.ImageCropToPhoto(aInputImage, ref aOutputImage, ref aSettings);
        }

        /// <summary>
        /// Only two arguments are converted: a null aEvent becomes IntPtr.Zero and a null
        /// aDataCallback becomes a null delegate. Every other argument is forwarded unchanged.
        /// Flags and numbers such as aTooLight, aDocUpsideDown, aThresholdUsed and aDirtPosn are by
        /// ref, so values written by native code land in the caller's variables.
        /// </summary>
        public static ErrorCode ReadCodeline(bool aBlocking, IntPtr aInputImage, bool aVisibleLight, ref OCRSettings aOCRSettings, ref OCRUserSettings aOCRUserSettings, ref Box aDocPosition, ref bool aTooLight, ref bool aDocUpsideDown, ref int aThresholdUsed, DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent, ref ImgSettings aImgSettings, ref DocPositionSettings aDocPosSettings, ref int aDirtPosn)
        {
            IntPtr eventHandle = IntPtr.Zero;
            if (aEvent != null)
            {
                // DangerousGetHandle returns the raw handle without adding a reference. The caller
                // must therefore keep aEvent alive and undisposed for as long as native code may
                // use the handle.
                eventHandle = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            System.MulticastDelegate managedCallback = null;
            if (aDataCallback != null)
            {
                // A delegate passed to native code becomes a function pointer that does not keep
                // the delegate alive. If native code calls it after this method returns, the
                // caller must hold its own reference to aDataCallback.
                managedCallback = aDataCallback;
            }

            return LowLevelAPI.ImageReadCodeline(aBlocking, aInputImage, aVisibleLight, ref aOCRSettings, ref aOCRUserSettings, ref  aDocPosition, ref  aTooLight, ref  aDocUpsideDown, ref  aThresholdUsed, managedCallback, aParam, aSequenceNum, eventHandle, ref aImgSettings, ref  aDocPosSettings, ref  aDirtPosn);
        }

        /// <summary>
        /// Variant of ReadCodeline that also passes aCodelineLocation by ref. The event and
        /// callback are converted in the same way.
        /// </summary>
        public static ErrorCode ReadCodelineEx(bool aBlocking, IntPtr aInputImage, bool aVisibleLight, ref OCRSettings aOCRSettings, ref OCRUserSettings aOCRUserSettings, ref Box aDocPosition, ref bool aTooLight, ref bool aDocUpsideDown, ref int aThresholdUsed, DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent, ref ImgSettings aImgSettings, ref DocPositionSettings aDocPosSettings, ref int aDirtPosn, ref Box aCodelineLocation)
        {
            IntPtr eventHandle = IntPtr.Zero;
            if (aEvent != null)
            {
                eventHandle = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            System.MulticastDelegate managedCallback = null;
            if (aDataCallback != null)
            {
                managedCallback = aDataCallback;
            }

            return LowLevelAPI.ImageReadCodelineEx(aBlocking, aInputImage, aVisibleLight, ref aOCRSettings, ref aOCRUserSettings, ref  aDocPosition, ref  aTooLight, ref  aDocUpsideDown, ref  aThresholdUsed, managedCallback, aParam, aSequenceNum, eventHandle, ref aImgSettings, ref  aDocPosSettings, ref  aDirtPosn, ref  aCodelineLocation);
        }

        /// <summary>
        /// Two-sided variant that adds a rear image pointer, aInputImageRear, and a by-ref
        /// aDocRearSide flag; otherwise it matches ReadCodeline.
        /// </summary>
        public static ErrorCode ReadCodelineTwoSided(bool aBlocking, IntPtr aInputImage, bool aVisibleLight, ref OCRSettings aOCRSettings, ref OCRUserSettings aOCRUserSettings, ref Box aDocPosition, ref bool aTooLight, ref bool aDocUpsideDown, ref int aThresholdUsed, DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent, ref ImgSettings aImgSettings, ref  DocPositionSettings aDocPosSettings, ref int aDirtPosn, IntPtr aInputImageRear, ref bool aDocRearSide)
        {
            IntPtr eventHandle = IntPtr.Zero;
            if (aEvent != null)
            {
                eventHandle = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            System.MulticastDelegate managedCallback = null;
            if (aDataCallback != null)
            {
                managedCallback = aDataCallback;
            }

            return LowLevelAPI.ImageReadCodelineTwoSided(aBlocking, aInputImage, aVisibleLight, ref aOCRSettings, ref aOCRUserSettings, ref  aDocPosition, ref  aTooLight, ref  aDocUpsideDown, ref  aThresholdUsed, managedCallback, aParam, aSequenceNum, eventHandle, ref aImgSettings, ref  aDocPosSettings, ref  aDirtPosn, aInputImageRear, ref aDocRearSide);
        }

        /// <summary>
        /// Combines the two-sided arguments with the aCodelineLocation box of ReadCodelineEx.
        /// </summary>
        public static ErrorCode ReadCodelineTwoSidedEx(bool aBlocking, IntPtr aInputImage, bool aVisibleLight, ref OCRSettings aOCRSettings, ref OCRUserSettings aOCRUserSettings, ref Box aDocPosition, ref bool aTooLight, ref bool aDocUpsideDown, ref int aThresholdUsed, DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent, ref ImgSettings aImgSettings, ref  DocPositionSettings aDocPosSettings, ref int aDirtPosn, IntPtr aInputImageRear, ref bool aDocRearSide, ref Box aCodelineLocation)
        {
            IntPtr eventHandle = IntPtr.Zero;
            if (aEvent != null)
            {
                eventHandle = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            System.MulticastDelegate managedCallback = null;
            if (aDataCallback != null)
            {
                managedCallback = aDataCallback;
            }

            return LowLevelAPI.ImageReadCodelineTwoSidedEx(aBlocking, aInputImage, aVisibleLight, ref aOCRSettings, ref aOCRUserSettings, ref  aDocPosition, ref  aTooLight, ref  aDocUpsideDown, ref  aThresholdUsed, managedCallback, aParam, aSequenceNum, eventHandle, ref aImgSettings, ref  aDocPosSettings, ref  aDirtPosn, aInputImageRear, ref aDocRearSide, ref  aCodelineLocation);
        }

        /// <summary>
        /// Pins aCodeline as an ANSI string only for the length of the native call, and the result
        /// comes back through aResult. The pin is released in finally whatever the outcome.
        /// </summary>
        public static ErrorCode PerformSecurityCheck(IntPtr aBitmap, string aCodeline, ref int aResult)
        {
            ErrorCode errorCode = ErrorCode.NO_ERROR_OCCURRED;
            GCHandle gchCodeline = Marshaller.CreatePinnedAnsiString(aCodeline);

            try
            {
                errorCode = LowLevelAPI.ImagePerformSecurityCheck(aBitmap, gchCodeline.AddrOfPinnedObject(), ref aResult);
            }
            finally
            {
                Marshaller.FreeGCHandles(gchCodeline);
            }

            return errorCode;
        }

        /// <summary>
        /// Uses the same pinning pattern as PerformSecurityCheck with only the codeline passed;
        /// aResult receives the native outcome.
        /// </summary>
        public static ErrorCode ValidateCheckDigits(string aCodeline, ref int aResult)
        {
            ErrorCode errorCode = ErrorCode.NO_ERROR_OCCURRED;
            GCHandle gchCodeline = Marshaller.CreatePinnedAnsiString(aCodeline);

            try
            {
                errorCode = LowLevelAPI.ValidateCheckDigits(gchCodeline.AddrOfPinnedObject(), ref aResult);
            }
            finally
            {
                Marshaller.FreeGCHandles(gchCodeline);
            }

            return errorCode;
        }

        /// <summary>
        /// Works in two passes. The first native call gets a null output pointer and bufferSize 0
        /// and reports the size needed. An array of that size is then allocated and the conversion
        /// runs again. For example, if the first call sets bufferSize to 1200, aOutBuffer becomes a
        /// 1200-byte array filled by the second call.
        /// </summary>
        public static ErrorCode ConvertFormat(ImageFormats aDestinationFormat, byte[] aInBuffer, out byte[] aOutBuffer)
        {
            ErrorCode errorCode = ErrorCode.NO_ERROR_OCCURRED;
            int bufferSize = 0;
            // aInBuffer must not be null, since its Length is read for the native call.
            GCHandle gchInBuffer = GCHandle.Alloc(aInBuffer, GCHandleType.Pinned);

            try
            {
                errorCode = LowLevelAPI.ImageConvertFormat((int)aDestinationFormat, gchInBuffer.AddrOfPinnedObject(), aInBuffer.Length, IntPtr.Zero, ref bufferSize);
            }
            finally
            {
                Marshaller.FreeGCHandles(gchInBuffer);
            }

            if (errorCode == ErrorCode.NO_ERROR_OCCURRED)
            {
                aOutBuffer = new byte[bufferSize];
                // The input is pinned again because its first handle was freed after the size
                // query. Both pins last only for the second call.
                gchInBuffer = GCHandle.Alloc(aInBuffer, GCHandleType.Pinned);
                GCHandle gchOutBuffer = GCHandle.Alloc(aOutBuffer, GCHandleType.Pinned);
                try
                {
                    // If this second call fails, aOutBuffer still holds the allocated array and
                    // the error code is returned with it.
                    errorCode = LowLevelAPI.ImageConvertFormat((int)aDestinationFormat, gchInBuffer.AddrOfPinnedObject(), aInBuffer.Length, gchOutBuffer.AddrOfPinnedObject(), ref bufferSize);
                }
                finally
                {
                    Marshaller.FreeGCHandles(gchInBuffer);
                    Marshaller.FreeGCHandles(gchOutBuffer);
                }
            }
            else
            {
                // When the size query fails, no buffer is allocated, and the caller gets null
                // together with the error code.
                aOutBuffer = null;
            }

            return errorCode;
        }

        /// <summary>
        /// aOperations is a bit mask of the PP_ constants. Each constant is a distinct power of
        /// two, so PP_CROP | PP_ROTATE gives 8 + 16 = 24. The event and callback are converted as
        /// in ReadCodeline, and every other argument is forwarded unchanged.
        /// </summary>
        public static ErrorCode PostProcessImage(bool aBlocking, IntPtr aInputImage, int aLight, int aLightingBanks, bool aColour, int aOperations, int aDMQuality, int aCorrectionMatrix, float aGammaValue, ref CameraSettings aCamSettings, ref DocDetectSettings aDocDetectSettings, ref Box aDocPosition, DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent, ref  DocPositionSettings aDocPosSettings)
        {
            IntPtr eventHandle = IntPtr.Zero;
            if (aEvent != null)
            {
                eventHandle = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            System.MulticastDelegate managedCallback = null;
            if (aDataCallback != null)
            {
                managedCallback = aDataCallback;
            }

            return LowLevelAPI.ImagePostProcessImage(aBlocking, aInputImage, aLight, aLightingBanks, aColour, aOperations, aDMQuality, aCorrectionMatrix, aGammaValue, ref aCamSettings, ref aDocDetectSettings, ref aDocPosition, managedCallback, aParam, aSequenceNum, eventHandle, ref  aDocPosSettings);
        }

        /// <summary>
        /// Two-sided form of PostProcessImage. Each side has its own by-ref Box and
        /// DocPositionSettings: aDocPosition and aDocPosSettings for the first side, the Side2 pair
        /// for the second. Only a single input image pointer is passed.
        /// </summary>
        public static ErrorCode PostProcessImageTwoSided(bool aBlocking, IntPtr aInputImage, int aLight, int aLightingBanks, bool aColour, int aOperations, int aDMQuality, int aCorrectionMatrix, float aGammaValue, ref CameraSettings aCamSettings, ref DocDetectSettings aDocDetectSettings, ref Box aDocPosition, ref Box aDocPositionSide2, DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent, ref DocPositionSettings aDocPosSettings, ref DocPositionSettings aDocPosSettingsSide2)
        {
            IntPtr eventHandle = IntPtr.Zero;
            if (aEvent != null)
            {
                eventHandle = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            System.MulticastDelegate managedCallback = null;
            if (aDataCallback != null)
            {
                managedCallback = aDataCallback;
            }

            return LowLevelAPI.ImagePostProcessImageTwoSided(aBlocking, aInputImage, aLight, aLightingBanks, aColour, aOperations, aDMQuality, aCorrectionMatrix, aGammaValue, ref aCamSettings, ref aDocDetectSettings, ref aDocPosition, ref aDocPositionSide2, managedCallback, aParam, aSequenceNum, eventHandle, ref  aDocPosSettings, ref  aDocPosSettingsSide2);
        }

        /// <summary>
        /// Hands the native pointer and its given length to Marshaller, which performs the
        /// conversion.
        /// </summary>
        public static QaCodelineMeasurements PtrToQaCodelineMeasurements(IntPtr aDataHandle, int aDataLength)
        {
            return Marshaller.PtrToQaCodelineMeasurements(aDataHandle, aDataLength);
        }
    }
}
