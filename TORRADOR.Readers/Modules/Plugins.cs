////////////////////////////////////////////
//
// Module to send decoder plugin (.dll) requests from host application
//
////////////////////////////////////////////

using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

using TORRADOR.Readers.Interop;

namespace TORRADOR.Readers.Modules
{
    /// <summary>
    /// Wraps the native decoder plugin calls. Each static method turns managed arguments (strings
    /// pinned as ANSI buffers, delegates, a wait handle, an output buffer) into raw values, calls
    /// the matching LowLevelAPI entry point, and returns its ErrorCode unchanged. Pinned strings
    /// are freed in a finally block, so they stay fixed only for the length of the native call.
    /// Load fills an IntPtr decoder handle, which is the kind of handle Unload, Decode,
    /// GetImageSettings and GetRequiredImages take.
    /// </summary>
    public class Plugins
    {
        public static ErrorCode Load(string aFileName, string aIniFileDir, out System.IntPtr aDecoderHandle, string aMSDPath)
        {
            // The out parameter starts as zero, so it is assigned even if the native call does not
            // write through the ref.
            aDecoderHandle = System.IntPtr.Zero;
            ErrorCode lRetVal = ErrorCode.NO_ERROR_OCCURRED;

            GCHandle lPinnedFileName = Marshaller.CreatePinnedAnsiString(aFileName);
            GCHandle lPinnedIniFileDir = Marshaller.CreatePinnedAnsiString(aIniFileDir);
            GCHandle lPinnedMSDPath = Marshaller.CreatePinnedAnsiString(aMSDPath);
            try
            {
                lRetVal = LowLevelAPI.ImagePluginLoad(lPinnedFileName.AddrOfPinnedObject(), lPinnedIniFileDir.AddrOfPinnedObject(), ref aDecoderHandle, lPinnedMSDPath.AddrOfPinnedObject());
            }
            finally
            {
                // All three pins are released after the native call returns; any pointer the
                // plugin holds past this point no longer refers to pinned memory.
                Marshaller.FreeGCHandles(lPinnedFileName, lPinnedIniFileDir, lPinnedMSDPath);
            }
            return lRetVal;
        }



        public static ErrorCode Unload(System.IntPtr aDecoderHandle)
        {
            return LowLevelAPI.ImagePluginUnload(aDecoderHandle);
        }



        public static ErrorCode Decode(bool aBlocking, System.IntPtr aDecoderHandle, System.IntPtr aInputImage, string aDocumentCodeline, int aImageId, string aDecoderInfoName, FullPage.LowLevel.DataDelegate aDataCallback, System.IntPtr aParam, int aSequenceNum, WaitHandle aEvent, FullPage.LowLevel.SkipPluginDelegate aSkipCallback)
        {
            ErrorCode lRetVal = ErrorCode.NO_ERROR_OCCURRED;

            // With no event supplied, zero is passed to the native side.
            System.IntPtr lEvent = System.IntPtr.Zero;
            if (aEvent != null)
            {
                // DangerousGetHandle adds no reference to the handle, so the raw value is valid
                // only while the caller keeps aEvent undisposed.
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            // A null callback is passed on as null.
            System.MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            System.MulticastDelegate lSkipCallback = null;
            if (aSkipCallback != null)
            {
                lSkipCallback = aSkipCallback;
            }

            GCHandle lPinnedDecoderInfoName = Marshaller.CreatePinnedAnsiString(aDecoderInfoName);
            GCHandle lPinnedDocumentCodeline = Marshaller.CreatePinnedAnsiString(aDocumentCodeline);
            try
            {
                lRetVal = LowLevelAPI.ImagePluginDecode(aBlocking, aDecoderHandle, aInputImage, lPinnedDocumentCodeline.AddrOfPinnedObject(), aImageId, lPinnedDecoderInfoName.AddrOfPinnedObject(), lDataCallback, aParam, aSequenceNum, lEvent, lSkipCallback);
            }
            finally
            {
                // The two names are freed one at a time, after the native call in both the success
                // and the failure case.
                Marshaller.FreeGCHandles(lPinnedDecoderInfoName);
                Marshaller.FreeGCHandles(lPinnedDocumentCodeline);
            }
            return lRetVal;
        }



        public static ErrorCode GetImageSettings(System.IntPtr aDecoderHandle, out FullPage.ImageSettings aImageSettings, int aIndex)
        {
            // The struct is filled with default values before it is passed by ref, so the native
            // side receives initialized memory.
            aImageSettings = new FullPage.ImageSettings();
            return LowLevelAPI.ImagePluginGetImageSettings(aDecoderHandle, ref aImageSettings, aIndex);
        }



        public static ErrorCode GetRequiredImages(System.IntPtr aDecoderHandle, string aDecoderInfoName, out string aImageNames)
        {
            ErrorCode lRetVal = ErrorCode.NO_ERROR_OCCURRED;

            // The native call gets Capacity (512) as the buffer limit.
            StringBuilder lImageNamesBuff = new StringBuilder(512);
            GCHandle lPinnedDecoderInfoName = Marshaller.CreatePinnedAnsiString(aDecoderInfoName);

            try
            {
                lRetVal = LowLevelAPI.ImagePluginGetRequiredImages(aDecoderHandle, lPinnedDecoderInfoName.AddrOfPinnedObject(), lImageNamesBuff, lImageNamesBuff.Capacity);
            }
            finally
            {
                Marshaller.FreeGCHandles(lPinnedDecoderInfoName);
            }

            // The buffer is read only on success; on any error the caller gets an empty string
            // rather than null.
            if (lRetVal == ErrorCode.NO_ERROR_OCCURRED)
            {
                aImageNames = lImageNamesBuff.ToString();
            }
            else
            {
                aImageNames = string.Empty;
            }

            return lRetVal;
        }

        public static FullPage.PluginData PtrToPluginData(System.IntPtr aDataHandle, int aDataLength)
        {
            // Hands the pointer and length to Marshaller, which builds the managed PluginData.
            return Marshaller.PtrToPluginData(aDataHandle, aDataLength);
        }
    }
}
