// *******************************************
// Module to deal with RF communication and data
// *******************************************

using System;
using System.Runtime.InteropServices;
using System.Threading;

using TORRADOR.Readers.Interop;

namespace TORRADOR.Readers.Modules
{
    /// <summary>
    /// A static wrapper over the LowLevelAPI RF calls. It holds no fields, so nothing here tracks
    /// initialisation, suspension or callbacks between calls. IsInitialised, IsSuspended and
    /// IsActive ask the native side on every call.
    /// </summary>
    public class RF
    {
        /// <summary>
        /// Items are numbered from 0 in declaration order, so each data group sits one above its
        /// own number: RFID_DG1 is 2, RFID_DG16 is 17 and RFID_EF_CVCA is 18. GetFile,
        /// ValidateDataGroup and DecodeDataGroup pass the value to native code unchanged, so
        /// inserting or reordering a member shifts every later value.
        /// </summary>
        public enum RFItem
        {
            RFID_EF_COM     = 0,
            RFID_EF_SOD,
            RFID_DG1,
            RFID_DG2,
            RFID_DG3,
            RFID_DG4,
            RFID_DG5,
            RFID_DG6,
            RFID_DG7,
            RFID_DG8,
            RFID_DG9,
            RFID_DG10,
            RFID_DG11,
            RFID_DG12,
            RFID_DG13,
            RFID_DG14,
            RFID_DG15,
            RFID_DG16,
            RFID_EF_CVCA,

            /// <summary>
            /// Equals 19, one past RFID_EF_CVCA, so it can size an array indexed by RFItem without
            /// naming an item itself.
            /// </summary>
            NUM_RF_ITEMS            // Number of recognised data groups
        }

        // Tri-state type used for some RF operations
        public enum TriState
        {
            /// <summary>
            /// Failure is negative and success positive, so the sign alone separates the three
            /// outcomes, with 0 meaning the step did not run.
            /// </summary>
            TS_FAILURE              = -1,
            TS_NOT_PERFORMED        = 0,
            TS_SUCCESS              = 1
        }

        // RF files validation status
        public enum ValidationCode
        {
            /// <summary>
            /// Here not performed is -1 and 0 means invalid. TriState uses the reverse, where -1 is
            /// failure and 0 is not performed, so raw values from the two enums can't be compared
            /// with each other.
            /// </summary>
            RFID_VC_NOT_PERFORMED   = -1,
            RFID_VC_INVALID         = 0,
            RFID_VC_VALID           = 1,
            /// <summary>
            /// Values 2 to 4 are outcomes beyond plain validity, so a test for RFID_VC_VALID alone
            /// treats a result of 2 as not valid.
            /// </summary>
            RFID_VC_VALID_WITH_REVOKED_CERT = 2,
            RFID_VC_NO_DSC_LOADED   = 3,
            RFID_VC_NO_CSC_LOADED   = 4
        }

        /// <summary>
        /// Values are explicit and reach RFOpen and RFWaitForOpen unchanged. AM_SINGLE is 0, which
        /// is also the value of an unset field.
        /// </summary>
        public enum AntennaMode
        {
            AM_SINGLE                       = 0,
            AM_DUAL_USE_DATA_PAGE           = 1,
            AM_DUAL_USE_NON_DATA_PAGE       = 2,
            AM_DUAL_USE_DATA_PAGE_THEN_NON_DATA_PAGE = 3,
            AM_DUAL_USE_NON_DATA_PAGE_THEN_DATA_PAGE = 4,
            AM_DUAL_USE_LAST_FOUND_FIRST    = 5
        }

        /// <summary>
        /// Numbering starts at 1, so default(ExternalCertMode), which is 0, is not a named member.
        /// </summary>
        public enum ExternalCertMode
        {
            ECM_CERT_FILE_STORE             = 1,
            ECM_CERT_CALLBACK               = 2,
            ECM_SIGN_REQUEST                = 3,
            ECM_USE_3M_ISS                  = 4
        }

        /// <summary>
        /// CT_INVALID is 0 and is therefore the value of an unset CertType.
        /// </summary>
        public enum CertType
        {
            CT_INVALID                      = 0,
            CT_DOC_SIGNER_CERT              = 1,
            CT_COUNTRY_SIGNER_CERT          = 2,
            CT_CERTIFICATE_REVOCATION_LIST  = 3,
            CT_CVCA_CERT                    = 4,

            // These are the Extended Access Control Certificate modes
            CT_DV_CERT                      = 5,
            CT_IS_CERT                      = 6,
            CT_IS_PRIVATE_KEY               = 7
        }

        /// <summary>
        /// PASSWORD_MRZ_REQUIRED_FIELDS_ONLY is 0 and so is the default of an unset field.
        /// </summary>
        public enum AccessControlPasswordMethod
        {
            PASSWORD_MRZ_REQUIRED_FIELDS_ONLY   = 0,
            PASSWORD_MRZ                        = 1,
            PASSWORD_CAN                        = 2
        }

        /// <summary>
        /// Like ExternalCertMode it starts at 1, leaving the default value 0 without a named
        /// member.
        /// </summary>
        public enum DocSignerCertMode
        {
            DSCM_ON_CHIP_ONLY               = 1,
            DSCM_EXTERNAL_ONLY              = 2,
            DSCM_ON_CHIP_THEN_EXTERNAL      = 3,
            DSCM_EXTERNAL_THEN_ON_CHIP      = 4,
            DSCM_USE_3M_ISS                 = 5
        }

        /// <summary>
        /// Pack = 1 together with ByValTStr lays the strings out back to back as fixed inline
        /// character arrays with no padding. The native size is therefore MAX_CODELINE_LENGTH plus
        /// three times MAX_CODELINE_FIELD_LENGTH plus 10 bytes. The marshaller truncates a longer
        /// string so that SizeConst minus one characters fit, followed by a terminating null.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct RFAccessControlPasswords
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_LENGTH)]
            public string puFullMRZ;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_FIELD_LENGTH)]
            public string puDocNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_FIELD_LENGTH)]
            public string puDateOfBirth;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Interop.Constants.MAX_CODELINE_FIELD_LENGTH)]
            public string puDateOfExpiry;
            /// <summary>
            /// SizeConst is the literal 10 rather than a value from Interop.Constants, so at most 9
            /// characters fit before the terminating null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string puCardAccessNumber;
        }
   
        /////////////////////////////////////////////////////////////////////////
        //
        // Function definitions
        //
        /////////////////////////////////////////////////////////////////////////
              
        public static ErrorCode Initialise(FullPage.RFIDSettings aSettings, FullPage.LowLevel.BacDelegate aBacStringCallback, FullPage.LowLevel.DataDelegate aRFProgressCallback, bool aMRZDataRequiredFieldsOnly, bool aStartSuspended, IntPtr aParam)
        {
            // The RFInitialise result below always overwrites this, so the starting value is only
            // a placeholder until that call returns.
            ErrorCode lRetVal = ErrorCode.NO_ERROR_OCCURRED;

            // The typed callback is widened to the MulticastDelegate the native signature takes. A
            // null callback stays null and is marshalled as a null function pointer.
            MulticastDelegate lBacStringCallback = null;
            if (aBacStringCallback != null)
            {
                lBacStringCallback = aBacStringCallback;
            }

            // The same widening applies to the progress callback. Native code can only call back
            // through it while the caller keeps the delegate reachable, because nothing in this
            // class stores a reference to it.
            MulticastDelegate lRfProgressCallback = null;
            if (aRFProgressCallback != null)
            {
                lRfProgressCallback = aRFProgressCallback;
            }

            // aSettings is a by-value parameter, so ref passes the address of this method's own
            // copy. Anything the native call writes into it is not seen by the caller.
            lRetVal = LowLevelAPI.RFInitialise(ref aSettings, lBacStringCallback, lRfProgressCallback, aMRZDataRequiredFieldsOnly, aStartSuspended, aParam);

            return lRetVal;
        }
        


        /// <summary>
        /// The call is forwarded with no managed clean-up, since this class holds no callbacks or
        /// handles of its own.
        /// </summary>
        public static ErrorCode Shutdown()
        {
            return LowLevelAPI.RFShutdown();
        }
        


        /// <summary>
        /// This is a pass-through: the ErrorCode comes unchanged from the native call.
        /// </summary>
        public static ErrorCode CancelQueue()
        {
            return LowLevelAPI.RFCancelQueue();
        }
        


        /// <summary>
        /// This is a pass-through with no arguments; the result is the native call's ErrorCode.
        /// </summary>
        public static ErrorCode Abort()
        {
            return LowLevelAPI.RFAbort();
        }
        


        /// <summary>
        /// Each call asks the native side again; no result is cached here.
        /// </summary>
        public static bool IsInitialised()
        {
            return LowLevelAPI.IsRFInitialised();
        }
        


        public static bool IsSuspended()
        {
            return LowLevelAPI.IsRFSuspended();
        }
        


        /// <summary>
        /// This is forwarded unchanged. Whether the RF process begins suspended is chosen earlier
        /// by aStartSuspended in Initialise.
        /// </summary>
        public static ErrorCode Resume()
        {
            return LowLevelAPI.RFResume();
        }
        


        public static ErrorCode Suspend()
        {
            return LowLevelAPI.RFSuspend();
        }
        


        public static bool IsActive()
        {
            return LowLevelAPI.IsRFActive();
        }
        


        /// <summary>
        /// Returns a bare int rather than an ErrorCode, so the value is handed back exactly as the
        /// native call gives it.
        /// </summary>
        public static int GetReaderCount()
        {
            return LowLevelAPI.RFGetReaderCount();
        }
        


        /// <summary>
        /// This method and the data methods below share one shape. The optional callback and wait
        /// handle are turned into raw values, while aBlocking, aParam and aSequenceNum pass
        /// untouched to the matching LowLevelAPI call.
        /// </summary>
        public static ErrorCode GetReaderInfo(bool aBlocking, int aReaderIndex, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            // DangerousGetHandle returns the raw handle without taking a reference on the
            // SafeWaitHandle. The value therefore stays meaningful only while aEvent is not
            // disposed. A null aEvent becomes IntPtr.Zero.
            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            // aReaderIndex reaches the native call exactly as given.
            return LowLevelAPI.RFGetReaderInfo(aBlocking, aReaderIndex, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        /// <summary>
        /// aSettings is passed by ref, so any change the native call makes reaches the caller. This
        /// differs from Initialise, where the settings struct is a copy.
        /// </summary>
        public static ErrorCode UpdateSettings(ref FullPage.RFProcessSettings aSettings)
        {
            return LowLevelAPI.RFUpdateSettings(ref aSettings);
        }
        


        /// <summary>
        /// Open and WaitForOpen pass the address of a pinned string built from aBacString by
        /// Marshaller.CreatePinnedAnsiString; every other argument goes through as given.
        /// </summary>
        public static ErrorCode Open(bool aBlocking, string aBacString, AntennaMode aAntennaMode, int aMaxAPDUAttempts, int aDefaultChipBaudRate, bool aSelectLDSApplication, FullPage.LowLevel.EventDelegate aChipOpenedCallback, IntPtr aParam, WaitHandle aEvent, int aReaderIndex)
        {
            // This is replaced by the RFOpen result unless that call throws.
            ErrorCode lRetVal = ErrorCode.NO_ERROR_OCCURRED;

            MulticastDelegate lChipOpenedCallback = null;
            if (aChipOpenedCallback != null)
            {
                lChipOpenedCallback = aChipOpenedCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            // The pinned handle keeps the converted string at a fixed address, so
            // AddrOfPinnedObject can be handed to native code.
            GCHandle lPinnedBacString = Marshaller.CreatePinnedAnsiString(aBacString);
            try
            {
                lRetVal = LowLevelAPI.RFOpen(aBlocking, lPinnedBacString.AddrOfPinnedObject(), aAntennaMode, aMaxAPDUAttempts, aDefaultChipBaudRate, aSelectLDSApplication, lChipOpenedCallback, aParam, lEvent, aReaderIndex);
            }
            finally
            {
                // The handle is freed in finally, so the address given to RFOpen is valid only
                // until RFOpen returns, whether it returns normally or throws.
                Marshaller.FreeGCHandles(lPinnedBacString);
            }

            return lRetVal;
        }
        


        /// <summary>
        /// Differs from Open only in aTimeoutMillisecs, which is passed between
        /// aSelectLDSApplication and the callback. The string is pinned and released the same way.
        /// </summary>
        public static ErrorCode WaitForOpen(bool aBlocking, string aBacString, AntennaMode aAntennaMode, int aMaxAPDUAttempts, int aDefaultChipBaudRate, bool aSelectLDSApplication, int aTimeoutMillisecs, FullPage.LowLevel.EventDelegate aChipOpenedCallback, IntPtr aParam, WaitHandle aEvent, int aReaderIndex)
        {
            ErrorCode lRetVal = ErrorCode.NO_ERROR_OCCURRED;

            MulticastDelegate lChipOpenedCallback = null;
            if (aChipOpenedCallback != null)
            {
                lChipOpenedCallback = aChipOpenedCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            GCHandle lPinnedBacString = Marshaller.CreatePinnedAnsiString(aBacString);
            try
            {
                lRetVal = LowLevelAPI.RFWaitForOpen(aBlocking, lPinnedBacString.AddrOfPinnedObject(), aAntennaMode, aMaxAPDUAttempts, aDefaultChipBaudRate, aSelectLDSApplication, aTimeoutMillisecs, lChipOpenedCallback, aParam, lEvent, aReaderIndex);
            }
            finally
            {
                // The pin is released whether RFWaitForOpen returns or throws.
                Marshaller.FreeGCHandles(lPinnedBacString);
            }

            return lRetVal;
        }
        


        // Needed to wait for document to be removed before scanning a page containing an e-chip to allow MRZ to be read again
        public static ErrorCode WaitForRemoval(bool aBlocking, int aTimeoutMillisecs, FullPage.LowLevel.EventDelegate aChipRemovedCallback, IntPtr aParam, WaitHandle aEvent, int aReaderIndex)
        {
            // No string is passed here, so nothing is pinned; only the callback and the wait
            // handle are converted.
            ErrorCode lRetVal = ErrorCode.NO_ERROR_OCCURRED;

            MulticastDelegate lChipRemovedCallback = null;
            if (aChipRemovedCallback != null)
            {
                lChipRemovedCallback = aChipRemovedCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            lRetVal = LowLevelAPI.RFWaitForRemoval(aBlocking, aTimeoutMillisecs, lChipRemovedCallback, aParam, lEvent, aReaderIndex);

            return lRetVal;
        }
        


        /// <summary>
        /// aItem reaches RFGetFile as its enum value, so RFID_DG2 arrives as 3. Callback and handle
        /// are converted as in GetReaderInfo.
        /// </summary>
        public static ErrorCode GetFile(bool aBlocking, RFItem aItem, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFGetFile(aBlocking, aItem, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        /// <summary>
        /// The conversion is the same as in GetFile, but the item goes to RFValidateDataGroup.
        /// </summary>
        public static ErrorCode ValidateDataGroup(bool aBlocking, RFItem aItem, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFValidateDataGroup(aBlocking, aItem, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        /// <summary>
        /// The conversion is the same as in GetFile, forwarded to RFDecodeDataGroup.
        /// </summary>
        public static ErrorCode DecodeDataGroup(bool aBlocking, RFItem aItem, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFDecodeDataGroup(aBlocking, aItem, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        /// <summary>
        /// No RFItem is passed. Only the callback and wait handle are converted before
        /// RFValidateSignature.
        /// </summary>
        public static ErrorCode ValidateSignature(bool aBlocking, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFValidateSignature(aBlocking, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        /// <summary>
        /// This has the same shape as ValidateSignature, forwarded to RFValidateSignedAttributes.
        /// </summary>
        public static ErrorCode ValidateSignedAttributes(bool aBlocking, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFValidateSignedAttributes(aBlocking, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        /// <summary>
        /// This has the same shape as ValidateSignature, forwarded to RFGetAirBaudRate.
        /// </summary>
        public static ErrorCode GetAirBaudRate(bool aBlocking, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFGetAirBaudRate(aBlocking, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        /// <summary>
        /// This has the same shape as ValidateSignature, forwarded to RFGetBACStatus.
        /// </summary>
        public static ErrorCode GetBacStatus(bool aBlocking, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFGetBACStatus(aBlocking, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        /// <summary>
        /// This has the same shape as ValidateSignature, forwarded to RFGetChipId.
        /// </summary>
        public static ErrorCode GetChipId(bool aBlocking, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFGetChipId(aBlocking, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        // Reset loaded chip data or close doc and ready for re-scanning doc
        public static ErrorCode ResetPassport()
        {
            // The call is forwarded with no arguments. No managed data is cleared here, because
            // this class holds none.
            return LowLevelAPI.RFResetPassport();
        }
        


        /// <summary>
        /// Unlike the other calls, this method has no aBlocking parameter. aResponseBuffer serves
        /// both as the input capacity and as the output, and on return the caller's reference
        /// points to a resized array.
        /// </summary>
        public static ErrorCode SendAPDU(byte [] aAPDU, ref byte [] aResponseBuffer, WaitHandle aEvent)
        {
            ErrorCode lRetVal = ErrorCode.NO_ERROR_OCCURRED;

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            // This starts as the buffer capacity and is passed by ref, so the native call can set
            // how many bytes it wrote. For example, a 256-byte buffer for which the native call
            // reports 2 leaves this at 2. aResponseBuffer must not be null, since its Length is
            // read here.
            int lResponseBufferLength = aResponseBuffer.Length;

            // Both arrays are pinned so the native call can read and write them in place at fixed
            // addresses for the duration of RFSendAPDU.
            GCHandle lPinnedSendBuffer = GCHandle.Alloc(aAPDU, GCHandleType.Pinned);  
            GCHandle lPinnedReceiveBuffer = GCHandle.Alloc(aResponseBuffer, GCHandleType.Pinned);
            try
            {
                // The first argument is fixed at true, so this call is always made in blocking
                // form, and aEvent is the only completion signal passed on.
                lRetVal = LowLevelAPI.RFSendAPDU(true, lPinnedSendBuffer.AddrOfPinnedObject(), aAPDU.Length, lPinnedReceiveBuffer.AddrOfPinnedObject(), ref lResponseBufferLength, lEvent);            
            }
            finally
            {
                // Both pins are released before the resize that follows, and that resize runs
                // whatever lRetVal is. Array.Resize makes a new array of lResponseBufferLength
                // bytes and copies the leading bytes, so the 2-byte example returns a 2-byte
                // array. A larger length pads with zeros, and a negative length throws
                // ArgumentOutOfRangeException.
                Marshaller.FreeGCHandles(lPinnedSendBuffer, lPinnedReceiveBuffer);
            }

            // Resize the received buffer as necessary
            Array.Resize(ref aResponseBuffer, lResponseBufferLength);
            
            return lRetVal;
        }
        


        /// <summary>
        /// Callback and wait handle are converted as above and forwarded to
        /// RFCheckActiveAuthentication.
        /// </summary>
        public static ErrorCode CheckActiveAuthentication(bool aBlocking, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFCheckActiveAuthentication(aBlocking, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        /// <summary>
        /// Callback and wait handle are converted as above and forwarded to
        /// RFValidateDocSignerCert.
        /// </summary>
        public static ErrorCode ValidateDocSignerCert(bool aBlocking, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFValidateDocSignerCert(aBlocking, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        ///////////////////////////////////////////////////////////////////////
        // Processing information functions
        ///////////////////////////////////////////////////////////////////////

        public static ErrorCode GetChipApduTime(bool aBlocking, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            // Each processing-information call below converts the callback and handle and forwards
            // to the matching RF call in LowLevelAPI.
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFGetChipApduTime(aBlocking, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        public static ErrorCode GetChipBytesRead(bool aBlocking, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFGetChipBytesRead(aBlocking, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        /// <summary>
        /// This has the same shape, forwarded to RFGetChipAuthenticationStatus.
        /// </summary>
        public static ErrorCode GetChipAuthenticationStatus(bool aBlocking, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFGetChipAuthenticationStatus(aBlocking, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        /// <summary>
        /// This has the same shape, forwarded to RFGetTerminalAuthenticationStatus.
        /// </summary>
        public static ErrorCode GetTerminalAuthenticationStatus(bool aBlocking, FullPage.LowLevel.DataDelegate aDataCallback, IntPtr aParam, int aSequenceNum, WaitHandle aEvent)
        {
            MulticastDelegate lDataCallback = null;
            if (aDataCallback != null)
            {
                lDataCallback = aDataCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFGetTerminalAuthenticationStatus(aBlocking, lDataCallback, aParam, aSequenceNum, lEvent);
        }
        


        // Register a callback to handle sign requests if this sign mode was set when RF process was
        // initialised
        public static ErrorCode SetSignRequestCallback(MulticastDelegate aSignRequestCallback)
        {
            // The parameter is a plain MulticastDelegate, so any delegate type compiles here, and
            // the null check leaves the value unchanged either way. The delegate is not stored, so
            // the caller must keep it reachable for as long as native code may call it.
            MulticastDelegate lSignRequestCallback = null;
            if (aSignRequestCallback != null)
            {
                lSignRequestCallback = aSignRequestCallback;
            }

            return LowLevelAPI.RFSetSignRequestCallback(lSignRequestCallback);
        }
        


        // Turns off power to chip reader, data files will be invalidated if chip is removed,
        // this operation should otherwise have no effect on the ISO chip and can be used to allow
        // a disconnect/connect operation needed by some Windows versions such as Vista to communicate
        // with the chip in the future
        public static ErrorCode PowerOff(bool aBlocking, FullPage.LowLevel.EventDelegate aEventCallback, IntPtr aParam, WaitHandle aEvent)
        {
            // No sequence number or data callback is passed; only the event callback, aParam and
            // the raw handle reach RFPowerOff.
            MulticastDelegate lEventCallback = null;
            if (aEventCallback != null)
            {
                lEventCallback = aEventCallback;
            }

            IntPtr lEvent = IntPtr.Zero;
            if (aEvent != null)
            {
                lEvent = aEvent.SafeWaitHandle.DangerousGetHandle();
            }

            return LowLevelAPI.RFPowerOff(aBlocking, lEventCallback, aParam, lEvent);
        }
        
    }


}
