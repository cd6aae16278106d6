using System;
using System.Runtime.InteropServices;
using System.Threading;
using TORRADOR.Readers.FullPage;
using TORRADOR.Readers.FullPage.LowLevel;
using TORRADOR.Readers.Interop;
using DataDelegate = TORRADOR.Readers.FullPage.LowLevel.DataDelegate;
using EventDelegate = TORRADOR.Readers.FullPage.LowLevel.EventDelegate;

namespace TORRADOR.Readers.Modules
{
    public class UHF
    {
        public enum MemoryBank
        {
            MB_RESERVED,
            MB_EPC,
            MB_TID,
            MB_USER
        }

        /// <summary>
        /// Initialises the UHF subsystem.
        /// </summary>
        /// <param name="aUHFSettings"></param>
        /// <returns>ERR_NO_ERROR or ERR_FATAL.</returns>
        public static ErrorCode Initialise(ref UHFSettings aUHFSettings)
        {
            return LowLevelAPI.UHFInitialise(ref aUHFSettings);
        }

        /// <summary>
        /// Shuts down the UHF subsystem.
        /// </summary>
        /// <returns>ERR_NO_ERROR or ERR_NOT_INITIALISED.</returns>
        public static ErrorCode Shutdown()
        {
            return LowLevelAPI.UHFShutdown();
        }

        /// <summary>
        /// Is the UHF subsystem initialised.
        /// </summary>
        /// <returns></returns>
        public static bool IsInitialised()
        {
            return LowLevelAPI.UHFIsInitialised();
        }

        /// <summary>
        /// Gets the electronic product code (EPC) for the tag that has the strongest RSSI.
        /// </summary>
        /// <param name="aBlocking">If true this call does not return until the command is complete.</param>
        /// <param name="aDataCallback">If not null use this callback to return your data. Blocking calls must not use this.</param>
        /// <param name="aParam">User parameter for callback. Can be null. Blocking calls must use IntPtr.Zero.</param>
        /// <param name="aSequenceNumber">Non-blocking sequence number of data. Blocking calls should use 0.</param>
        /// <param name="aEvent">If not null this is set when your data is available.</param>
        /// <param name="aEventCallback">Internal callback for event support.</param>
        /// <returns>ERR_NO_ERROR, ERR_EVENT_ALREADY_SET, ERR_INTERNAL_ERROR, ERR_NOT_INITIALISED, ERR_INTERNAL_ERROR, ERR_FATAL.</returns>
        public static ErrorCode GetEPC(
            bool aBlocking,
            DataDelegate aDataCallback,
            IntPtr aParam,
            int aSequenceNumber,
            WaitHandle aEvent,
            EventDelegate aEventCallback)
        {
            MulticastDelegate dataCallback = null;
            MulticastDelegate eventCallback = null;

            if (aDataCallback != null)
            {
                dataCallback = aDataCallback;
            }
            if (aEventCallback != null)
            {
                eventCallback = aEventCallback;
            }

            IntPtr eventHandle = IntPtr.Zero;
            if (aEvent != null)
            {
                eventHandle = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.UHFGetEPC(aBlocking, dataCallback, aParam, aSequenceNumber, eventHandle, eventCallback);
        }

        /// <summary>
        /// Gets the unique tag identifier (UID).
        /// 
        /// Pass a buffer into aUID to match the tag with that UID. If aUID is null or empty no UID is matched.
        /// </summary>
        /// <param name="aBlocking">If true this call does not return until the command is complete.</param>
        /// <param name="aDataCallback">If not null use this callback to return your data. Blocking calls must not use this.</param>
        /// <param name="aParam">User parameter for callback. Can be null. Blocking calls must use IntPtr.Zero.</param>
        /// <param name="aSequenceNumber">Non-blocking sequence number of data. Blocking calls should use 0.</param>
        /// <param name="aEvent">If not null this is set when your data is available.</param>
        /// <param name="aEventCallback">Internal callback for event support.</param>
        /// <param name="aUID">If not null match on this UID. Set the byte size appropriately.</param>
        /// <returns>ERR_NO_ERROR, ERR_EVENT_ALREADY_SET, ERR_INTERNAL_ERROR, ERR_NOT_INITIALISED, ERR_INTERNAL_ERROR, ERR_FATAL.</returns>
        public static ErrorCode GetTagID(
            bool aBlocking,
            DataDelegate aDataCallback,
            IntPtr aParam,
            int aSequenceNumber,
            WaitHandle aEvent,
            EventDelegate aEventCallback,
            Byte[] aUID)
        {
            MulticastDelegate dataCallback = null;
            MulticastDelegate eventCallback = null;
            if (aDataCallback != null)
            {
                dataCallback = aDataCallback;
            }

            if (aEventCallback != null)
            {
                eventCallback = aEventCallback;
            }

            IntPtr eventHandle = IntPtr.Zero;
            if (aEvent != null)
            {
                eventHandle = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            IntPtr uidPtr = IntPtr.Zero;
            UInt32 uidLength = 0;
            var uidHandle = new GCHandle();
            if ((aUID != null) && (aUID.Length > 0))
            {
                uidHandle = GCHandle.Alloc(aUID, GCHandleType.Pinned);
                uidPtr = uidHandle.AddrOfPinnedObject();
                uidLength = (UInt32)aUID.Length;
            }

            ErrorCode res = LowLevelAPI.UHFGetTagID(aBlocking, dataCallback, aParam, aSequenceNumber, eventHandle, eventCallback, uidPtr, uidLength);
            if (uidHandle.IsAllocated)
            {
                uidHandle.Free();
            }
            return res;
        }

        /// <summary>
        /// This function allows the host app to read a memory bank for a tag. Pass in null for aUID to match this to
        /// the tag with the strongest RSSI, otherwise pass in a buffer to match the UID (byte size has to be set correctly).
        /// </summary>
        /// <param name="aBlocking">If true this call does not return until the command is complete.</param>
        /// <param name="aMemoryBank">The memory bank to read.</param>
        /// <param name="aOffset">Offset within the memory bank.</param>
        /// <param name="aByteCount">Number of bytes to read.</param>
        /// <param name="aDataCallback">If not null use this callback to return your data. Blocking calls must not use this.</param>
        /// <param name="aParam">User parameter for callback. Can be null. Blocking calls must use IntPtr.Zero.</param>
        /// <param name="aSequenceNumber">Non-blocking sequence number of data. Blocking calls should use 0.</param>
        /// <param name="aEvent">If not null this is set when your data is available.</param>
        /// <param name="aEventCallback">Internal callback for event support.</param>
        /// <param name="aUID">If not null match on this UID. Set the byte length appropriately.</param>
        /// <returns>ERR_NO_ERROR, ERR_EVENT_ALREADY_SET, ERR_INTERNAL_ERROR, ERR_NOT_INITIALISED, ERR_INTERNAL_ERROR, ERR_FATAL.</returns>
        public static ErrorCode GetMemoryBankData(
            bool aBlocking,
            MemoryBank aMemoryBank,
            UInt32 aOffset,
            UInt32 aByteCount,
            DataDelegate aDataCallback,
            IntPtr aParam,
            int aSequenceNumber,
            WaitHandle aEvent,
            EventDelegate aEventCallback,
            Byte[] aUID)
        {
            MulticastDelegate dataCallback = null;
            MulticastDelegate eventCallback = null;
            if (aDataCallback != null)
            {
                dataCallback = aDataCallback;
            }

            if (aEventCallback != null)
            {
                eventCallback = aEventCallback;
            }

            IntPtr eventHandle = IntPtr.Zero;
            if (aEvent != null)
            {
                eventHandle = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            IntPtr uidPtr = IntPtr.Zero;
            UInt32 uidLength = 0;
            var uidHandle = new GCHandle();
            if ((aUID != null) && (aUID.Length > 0))
            {
                uidHandle = GCHandle.Alloc(aUID, GCHandleType.Pinned);
                uidPtr = uidHandle.AddrOfPinnedObject();
                uidLength = (UInt32)aUID.Length;
            }

            ErrorCode res = LowLevelAPI.UHFGetMemoryBankData(aBlocking, aMemoryBank, aOffset, aByteCount, dataCallback, aParam, aSequenceNumber, eventHandle,
                eventCallback, uidPtr, uidLength);
            if (uidHandle.IsAllocated)
            {
                uidHandle.Free();
            }
            return res;
        }

        /// <summary>
        /// Return the list of UID's in the field.
        /// </summary>
        /// <param name="aBlocking">If true this call does not return until the command is complete.</param>
        /// <param name="aDataCallback">If not null use this callback to return your data. Blocking calls must not use this.</param>
        /// <param name="aParam">User parameter for callback. Can be null. Blocking calls must use IntPtr.Zero.</param>
        /// <param name="aSequenceNumber">Non-blocking sequence number of data. Blocking calls should use 0.</param>
        /// <param name="aEvent">If not null this is set when your data is available.</param>
        /// <param name="aEventCallback">Internal callback for event support.</param>
        /// <returns>ERR_NO_ERROR, ERR_EVENT_ALREADY_SET, ERR_INTERNAL_ERROR, ERR_NOT_INITIALISED, ERR_INTERNAL_ERROR, ERR_FATAL.</returns>
        public static ErrorCode GetTagsInField(
            bool aBlocking,
            DataDelegate aDataCallback,
            IntPtr aParam,
            int aSequenceNumber,
            WaitHandle aEvent,
            EventDelegate aEventCallback)
        {
            MulticastDelegate dataCallback = null;
            MulticastDelegate eventCallback = null;
            if (aDataCallback != null)
            {
                dataCallback = aDataCallback;
            }

            if (aEventCallback != null)
            {
                eventCallback = aEventCallback;
            }

            IntPtr eventHandle = IntPtr.Zero;
            if (aEvent != null)
            {
                eventHandle = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            ErrorCode res = LowLevelAPI.UHFGetTagsInField(aBlocking, dataCallback, aParam, aSequenceNumber, eventHandle, eventCallback);
            return res;
        }

        /// <summary>
        /// This function allows the host app to read tag memory from the internal UHF tag inventory if enabled.
        /// </summary>
        /// <param name="aBlocking">If true this call does not return until the command is complete.</param>
        /// <param name="aUID">Match on this UID. Set the byte length appropriately.</param>
        /// <param name="aDataCallback">If not null use this callback to return your data. Blocking calls must not use this.</param>
        /// <param name="aParam">User parameter for callback. Can be null. Blocking calls must use IntPtr.Zero.</param>
        /// <param name="aSequenceNumber">Non-blocking sequence number of data. Blocking calls should use 0.</param>
        /// <param name="aEvent">If not null this is set when your data is available.</param>
        /// <param name="aEventCallback">Internal callback for event support.</param>
        /// <returns>ERR_NO_ERROR, ERR_EVENT_ALREADY_SET, ERR_INTERNAL_ERROR, ERR_NOT_INITIALISED, ERR_INTERNAL_ERROR, ERR_FATAL.</returns>
        public static ErrorCode GetTagMemoryFromMap(
            bool aBlocking,
            Byte[] aUID,
            DataDelegate aDataCallback,
            IntPtr aParam,
            int aSequenceNumber,
            WaitHandle aEvent,
            EventDelegate aEventCallback)
        {
            MulticastDelegate dataCallback = null;
            MulticastDelegate eventCallback = null;
            if (aDataCallback != null)
            {
                dataCallback = aDataCallback;
            }

            if (aEventCallback != null)
            {
                eventCallback = aEventCallback;
            }

            IntPtr eventHandle = IntPtr.Zero;
            if (aEvent != null)
            {
                eventHandle = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            IntPtr uidPtr = IntPtr.Zero;
            UInt32 uidLength = 0;
            var uidHandle = new GCHandle();
            if ((aUID != null) && (aUID.Length > 0))
            {
                uidHandle = GCHandle.Alloc(aUID, GCHandleType.Pinned);
                uidPtr = uidHandle.AddrOfPinnedObject();
                uidLength = (UInt32)aUID.Length;
            }

            ErrorCode res = LowLevelAPI.UHFGetMemoryFromMap(aBlocking, uidPtr, uidLength, dataCallback, aParam, aSequenceNumber, eventHandle,
                eventCallback);
            if (uidHandle.IsAllocated)
            {
                uidHandle.Free();
            }
            return res;
        }

    }

}
