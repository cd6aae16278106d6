using System;
using System.Threading;
using TORRADOR.Readers.FullPage;
using TORRADOR.Readers.FullPage.LowLevel;
using TORRADOR.Readers.Interop;
using DataDelegate = TORRADOR.Readers.FullPage.LowLevel.DataDelegate;

namespace TORRADOR.Readers.Modules
{
    public class QA
    {
        /// <summary>
        /// Collects quality measurements.
        /// </summary>
        /// <param name="aBlocking">If true this call does not return until the command is complete.</param>
        /// <param name="aInputImage">A pointer to an image or null. If null the last captured image is used. Must be set to null for blocking calls. </param>
        /// <param name="aOCRSettings">OCR settings.</param>
        /// <param name="aOCRUserSettings">OCR user settings.</param>
        /// <param name="aDocPosition">Position to detect doc within.</param>     
        /// <param name="aDataCallback">If not null use this callback to return your data. Blocking calls must not use this.</param>
        /// <param name="aParam">User parameter for callback. Can be null. Blocking calls must use IntPtr.Zero.</param>
        /// <param name="aSequenceNum">Non-blocking sequence number of data. Blocking calls should use 0.</param>
        /// <param name="aEvent">If not null this is set when your data is available.</param>
        /// <param name="aImgSettings">Image settings.</param>
        public static ErrorCode CollectMeasurements(
            bool aBlocking,
            IntPtr aInputImage,
            ref OCRSettings aOCRSettings,
            ref OCRUserSettings aOCRUserSettings,
            ref Box aDocPosition,
            DataDelegate aDataCallback,
            IntPtr aParam,
            Int32 aSequenceNum,
            WaitHandle aEvent,
            ref ImgSettings aImgSettings)
        {
            IntPtr eventHandle = IntPtr.Zero;
            if (aEvent != null)
            {
                eventHandle = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            MulticastDelegate dataCallback = null;
            if (aDataCallback != null)
            {
                dataCallback = aDataCallback;
            }

            return LowLevelAPI.CollectQAMeasurements(aBlocking, aInputImage, ref aOCRSettings, ref aOCRUserSettings, ref aDocPosition,
                                                     dataCallback, aParam, aSequenceNum, eventHandle, ref aImgSettings);
        }
    }

}
