using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

using TORRADOR.Readers;
using TORRADOR.Readers.Interop;

namespace TORRADOR.Readers.FullPage
{
    /// <summary>
    /// API for using an TORRADOR document reader.
    /// </summary>
    /// <remarks>
    /// <p>Static wrapper around the native reader API. Callbacks registered by the application are
    /// kept here and invoked through internal delegates, which marshal the native data to managed types.
    /// Initialise must be called and return success before the other methods are used.</p>
    /// <p>The use of callbacks for managed language wrappers is outlined at: http://support.microsoft.com/kb/828736. Because of this
    /// static delegates must be used instead of one-time-use anonymous delegates.</p>
    /// </remarks>

    public class Reader
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public Reader()
        {
            //do nothing
        }

        private static TORRADOR.Readers.Interop.DataDelegate internalDataCallback
            = new TORRADOR.Readers.Interop.DataDelegate(MarshalledDataCallback); 
        private static TORRADOR.Readers.Interop.EventDelegate internalEventCallback 
            = new TORRADOR.Readers.Interop.EventDelegate(MarshalledEventCallback);
        private static TORRADOR.Readers.Interop.ErrorDelegate internalErrorCallback 
            = new TORRADOR.Readers.Interop.ErrorDelegate(MarshalledErrorCallback);
        private static TORRADOR.Readers.Interop.WarningDelegate internalWarningCallback
            = new TORRADOR.Readers.Interop.WarningDelegate(MarshalledWarningCallback);
        private static TORRADOR.Readers.Interop.CertificateDelegate internalCertificateCallback 
            = new TORRADOR.Readers.Interop.CertificateDelegate(MarshalledCertificateCallback);
        private static TORRADOR.Readers.Interop.MrzCorrectionDelegate internalMrzCorrectionCallback 
            = new TORRADOR.Readers.Interop.MrzCorrectionDelegate(MarshalledMrzCorrectionCallback);
        private static TORRADOR.Readers.Interop.SignRequestDelegate internalSignRequestCallback 
            = new TORRADOR.Readers.Interop.SignRequestDelegate(MarshalledSignRequestCallback);
        private static TORRADOR.Readers.Interop.RFPasswordDelegate internalRFPasswordCallback 
            = new TORRADOR.Readers.Interop.RFPasswordDelegate(MarshalledRFPasswordCallback);
        private static TORRADOR.Readers.Interop.SkipPluginDelegate internalSkipPluginCallback 
            = new TORRADOR.Readers.Interop.SkipPluginDelegate(MarshalledSkipPluginCallback);

        //keep reference to registered callback methods
        private static DataDelegate realDataCallback = null;
        private static EventDelegate realEventCallback = null;
        private static ErrorDelegate realErrorCallback = null;
        private static WarningDelegate realWarningCallback = null;
        private static CertificateDelegate realCertificateCallback = null;
        private static MrzCorrectionDelegate realMrzCorrectionCallback = null;
        private static SignRequestDelegate realSignRequestCallback = null;
        private static RFPasswordDelegate realRFPasswordCallback = null;
        private static SkipPluginDelegate realSkipPluginCallback = null;

        /// <summary>
        /// Registers the high level callback methods that are also called by the wrapper.
        /// </summary>
        /// <param name="aDataCallback"></param>
        /// <param name="aEventCallback"></param>
        /// <param name="aErrorCallback"></param>
        /// <param name="aCertificateCallback"></param>
        /// <param name="aMrzCorrectionCallback"></param>
        private static void SetInternalCallbacks(
            DataDelegate aDataCallback,
            EventDelegate aEventCallback,
            ErrorDelegate aErrorCallback,
            CertificateDelegate aCertificateCallback,
            MrzCorrectionDelegate aMrzCorrectionCallback
            )
        {
            realDataCallback = aDataCallback;
            realEventCallback = aEventCallback;
            realErrorCallback = aErrorCallback;
            realCertificateCallback = aCertificateCallback;
            realMrzCorrectionCallback = aMrzCorrectionCallback;
            realSkipPluginCallback = null; // not part of initialise
        }
        
        /// <summary>
        /// Registers callback methods that are also used in main registration
        /// </summary>
        /// <param name="dataCallback"></param>
        /// <param name="eventCallback"></param>
        /// <param name="errorCallback"></param>
        /// <param name="certificateCallback"></param>
        /// <param name="mrzCorrectionCallback"></param>
        private static void SetDelegateCallbacks(
            ref MulticastDelegate dataCallback,
            ref MulticastDelegate eventCallback,
            ref MulticastDelegate errorCallback,
            ref MulticastDelegate certificateCallback,
            ref MulticastDelegate mrzCorrectionCallback)
        {
            // Assign internal callbacks if necessary. This gives the wrapper an opportunity
            // to perform unmanaged-to-managed marshalling
            if (realDataCallback != null)
                dataCallback = internalDataCallback;
            if (realEventCallback != null)
                eventCallback = internalEventCallback;
            if (realErrorCallback != null)
                errorCallback = internalErrorCallback;
            if (realCertificateCallback != null)
                certificateCallback = internalCertificateCallback;
            if (realMrzCorrectionCallback != null)
                mrzCorrectionCallback = internalMrzCorrectionCallback;
        }

        /// <summary>
        /// Verify that enum sizes (lengths) reported by the reader match the number of entries for the same enums in the host code
        /// </summary>
        /// <returns></returns>
        private static ErrorCode VerifyEnumCounts()
        {
            ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;

            //// verify enum sizes between driver and host
            if (Marshaller.CheckEnumCount(HighLevelAPI.GetErrorCodeCount(), (int)ErrorCode.NUM_ERROR_CODES, "ErrorCode")
            && Marshaller.CheckEnumCount(HighLevelAPI.GetEventCodeCount(), System.Enum.GetValues(typeof(EventCode)).Length, "EventCode")
            && Marshaller.CheckEnumCount(HighLevelAPI.GetDataTypeCount(), (int)DataType.NUM_RTE_DATATYPES, "DataTypeCode")
            )
            {
                // all ok
            }
            else
            {
                result = ErrorCode.ERROR_MISMATCH_IN_AN_ENUM;
            }

            return result;
        }

        /// <summary>
        /// Initialises the Reader Manager system, must be called before other outcall functions are used.
        /// Initialise must not be called when the Manager is already Initialised.
        /// </summary>
        /// <param name="aDataCallback">Optional Data CallBack, null if not used</param>
        /// <param name="aEventCallback">Optional Event CallBack, null if not used</param>
        /// <param name="aErrorCallback">Optional Error CallBack, null if not used</param>
        /// <param name="aCertificateCallback">Optional Certificate CallBack, null if not used</param>
        /// <param name="aProcessMessages">Optional Message processing: false by default. true to use internal loop (for STA/UI applications which need to process windows message loops)</param>
        /// <param name="aProcessInputMessages">Passed on to the reader manager together with aProcessMessages</param>
        /// <returns></returns>
        public static ErrorCode Initialise(
            DataDelegate aDataCallback,
            EventDelegate aEventCallback,
            ErrorDelegate aErrorCallback,
            CertificateDelegate aCertificateCallback,
            bool aProcessMessages,
            bool aProcessInputMessages)
        {
            MulticastDelegate dataCallback = null;
            MulticastDelegate eventCallback = null;
            MulticastDelegate errorCallback = null;
            MulticastDelegate certificateCallback = null;
            MulticastDelegate mrzCorrectionCallback = null;

            // Keep references to registered callbacks and prepare to register proxies (because of limitations
            // in mixed mode managed/unmanaged code for .NET < 3.0)
            SetInternalCallbacks(aDataCallback, aEventCallback, aErrorCallback, aCertificateCallback, null);
            SetDelegateCallbacks(ref  dataCallback, ref eventCallback, ref errorCallback, ref certificateCallback, ref mrzCorrectionCallback);

            ErrorCode result = HighLevelAPI.Initialise(
                dataCallback, eventCallback, errorCallback, certificateCallback, aProcessMessages, aProcessInputMessages, IntPtr.Zero);
            
            if (result == ErrorCode.NO_ERROR_OCCURRED)
                result = VerifyEnumCounts();

            return result;
        }

        /// <summary>
        /// Shuts down the reader manager. This method should be called before the application exits.
        /// </summary>
        /// <returns></returns>
        public static ErrorCode Shutdown()
        {
            ErrorCode result = ErrorCode.UNKNOWN_ERROR_OCCURRED;
            try
            {
                result = HighLevelAPI.Shutdown();
            }
            catch (System.Exception)
            {
                //do nothing
            }

            realDataCallback = null;
            realEventCallback = null;
            realErrorCallback = null;
            realCertificateCallback = null;
            realSignRequestCallback = null;
            realRFPasswordCallback = null;
            realSkipPluginCallback = null;
            return result;
        }

        /// <summary>
        /// Resets the reader manager, shutting it down if active, and then restarting it.
        /// </summary>
        /// <returns></returns>
        public static ErrorCode Reset()
        {
            return HighLevelAPI.Reset();
        }

        /// <summary>
        /// Returns true if the Reader Manager has been Initialised successfully
        /// </summary>
        /// <returns></returns>
        public static bool IsInitialised()
        {
            return HighLevelAPI.IsInitialised();
        }

        /// <summary>
        /// Returns the current state of the Reader.
        /// </summary>
        /// <returns></returns>
        public static ReaderState GetState()
        {
            return HighLevelAPI.GetState();
        }


        /// <summary>
        /// Changes the state of the reader.
        /// </summary>
        /// <param name="aNewState">Next state for the reader. Depends on application requirements.</param>
        /// <param name="aForceRedetect">Usually False, True to force detection of port. If False, uses previously detected state</param>
        /// <returns></returns>
        public static ErrorCode SetState(ReaderState aNewState, bool aForceRedetect)
        {
            return HighLevelAPI.SetState(aNewState, aForceRedetect);
        }

        /// <summary>
        /// Begins the Reading operation. Must not be called while the reader is performing a manual control operation, or 
        /// is already reading a document.
        /// </summary>
        /// <returns></returns>
        public static ErrorCode ForceRead()
        {
            return HighLevelAPI.ForceRead();
        }

        /// <summary>
        /// Registers a callback method to be called by the Reader during the RF phase.
        /// </summary>
        /// <param name="aSignRequestCallback"></param>
        /// <returns></returns>
        public static ErrorCode SetSignRequestCallback(SignRequestDelegate aSignRequestCallback)
        {
            realSignRequestCallback = aSignRequestCallback;
            return HighLevelAPI.SetSignRequestCallback(internalSignRequestCallback);
        }

        /// <summary>
        /// The callback method will be called on the RF phase, when the reader needs the document access control passwords.
        /// </summary>
        /// <param name="aRFPasswordCallback"></param>
        public static ErrorCode SetRFPasswordCallback(RFPasswordDelegate aRFPasswordCallback)
        {
            realRFPasswordCallback = aRFPasswordCallback;
            return HighLevelAPI.SetRFPasswordCallback(internalRFPasswordCallback);
        }

        /// <summary>
        /// Registers a callback to be notified of warning conditions.
        /// </summary>
        /// <param name="aCallback"></param>
        /// <returns></returns>
        public static ErrorCode SetWarningCallback(WarningDelegate aCallback)
        {
            realWarningCallback = aCallback;
            return HighLevelAPI.SetWarningCallback(internalWarningCallback);
        }

        /// <summary>
        /// Returns true if the Document is on the Sensor, and waiting to be read.
        /// </summary>
        /// <returns></returns>
        public static bool IsDocumentOnWindow()
        {
            return HighLevelAPI.IsDocumentOnWindow();
        }

        /// <summary>
        /// Waits in a blocking fashion for the DocumentOnWindow sensor to be triggered.
        /// </summary>
        /// <param name="aTimeout"> Timeout in ms if document not detected in this time</param>
        /// <returns></returns>
        public static ErrorCode WaitForDocumentOnWindow(int aTimeout)
        {
            return HighLevelAPI.WaitForDocumentOnWindow(aTimeout);
        }

        /// <summary>
        /// Begins reading the document. Must not be called while the reader
        /// is performing a manual control operation, or is already reading a document. 
        /// </summary>
        /// <returns></returns>
        public static ErrorCode ReadDocument()
        {
            return HighLevelAPI.ReadDocument();
        }

        /// <summary>
        /// Gets the data of the specified type from the reader, using index 0.
        /// </summary>
        /// <param name="aDataType"></param>
        /// <param name="aData">Outparameter</param>
        /// <returns></returns>
        public static ErrorCode GetData(DataType aDataType, ref object aData)
        {
            return GetData(aDataType, ref aData, 0);
        }

        /// <summary>
        /// Gets the data from the reader for the specified data type, to the indexed value as appropriate
        /// </summary>
        /// <param name="aDataType">The required data type</param>
        /// <param name="aData">Receives the data marshalled to a managed type, or null if there is no data.</param>
        /// <param name="aIndex">Index for the specific data of the type required</param>
        /// <returns></returns>
        public static ErrorCode GetData(DataType aDataType, ref object aData, int aIndex)
        {
            ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;

            // defaults to 500000 for speed. 
            // if string buffer too small, we allocate buffer returned and 
            // retry the operation
            int dataLength = 500000;
            IntPtr dataPtr;

            // set to true if the per-call buffer size is not sufficient
            bool callagain = true;

            while (callagain)
            {
                callagain = false;
                dataPtr = Marshal.AllocHGlobal(dataLength);
                try
                {
                    result = HighLevelAPI.GetData(
                        aDataType, dataPtr, ref dataLength, aIndex
                        );
                    if (result == ErrorCode.NO_ERROR_OCCURRED)
                    {
                        if (dataLength > 0)
                        {
                            aData = MarshalReaderData(aDataType, dataLength, dataPtr);
                        }
                        else
                            aData = null;
                    }
                    else if (result == ErrorCode.ERROR_STRING_BUFFER_TOO_SMALL)
                        callagain = true;
                }
                finally
                {
                    Marshal.FreeHGlobal(dataPtr);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the number of items in aItemCount for the specified DataType aDataType
        /// </summary>
        /// <param name="aDataType">Data type to count</param>
        /// <param name="aItemCount">Number of items</param>
        /// <returns></returns>
        public static ErrorCode GetDataCount(DataType aDataType, ref int aItemCount)
        {
            return HighLevelAPI.GetDataCount(aDataType, ref aItemCount);
        }

        /// <summary>
        /// Gets plugin data for a speceific plugin.
        /// </summary>
        public static ErrorCode GetPluginData(string aPluginName, int aFeatureNumber, int aPartNumber, out PluginData aData)
        {
            ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
            IntPtr pluginDataPtr = IntPtr.Zero;
            GCHandle pinStringPtr = Marshaller.CreatePinnedAnsiString(aPluginName);
            try
            {
                result = HighLevelAPI.GetPluginData(
                    pinStringPtr.AddrOfPinnedObject(), aFeatureNumber, aPartNumber, ref pluginDataPtr
                    );
            }
            finally
            {
                Marshaller.FreeGCHandles(pinStringPtr);
            }

            if (result == ErrorCode.NO_ERROR_OCCURRED
                && pluginDataPtr != IntPtr.Zero)
            {
                aData = Marshaller.PtrToPluginData(pluginDataPtr, 0);
            }
            else
            {
                aData = default(PluginData);
            }

            return result;
        }
        /// <summary>
        /// Clears the previously returned data.
        /// </summary>
        /// <returns></returns>
        public static ErrorCode ClearData()
        {
            return HighLevelAPI.ClearData();
        }
        
        /// <summary>
        /// Registers a callback that is asked whether a plugin should be skipped.
        /// </summary>
        /// <param name="aSkipPluginCallback">Callback to be registered with the system</param>
        /// <returns>ErrorCode</returns>
        public static ErrorCode InitialiseSkipPlugin(SkipPluginDelegate aSkipPluginCallback)
        {
            realSkipPluginCallback = aSkipPluginCallback;
            return HighLevelAPI.InitialiseSkipPlugin(internalSkipPluginCallback);
        }

        /// <summary>
        /// Sends an abort request to the RF system. An operation may still be in progress 
        /// after sending an abort request, so waiting on the state to change may be neccessary.
        /// </summary>
        /// <returns></returns>
        public static ErrorCode RFAbort()
        {
            return HighLevelAPI.RFAbort();
        }

        /// <summary>
        /// Returns a box around the document edges.
        /// </summary>
        /// <param name="aPositionOut">Box object by reference</param>
        /// <returns></returns>
        public static ErrorCode GetDocumentPosition(ref Box aPositionOut)
        {
            return HighLevelAPI.GetDocumentPosition(ref aPositionOut);
        }

        /// <summary>
        /// Returns the reader manager settings structure.
        /// </summary>
        /// <param name="aSettings">Receives the reader settings</param>
        /// <returns></returns>
        public static ErrorCode GetSettings(out ReaderSettings aSettings)
        {
            TORRADOR.Readers.Interop.ReaderSettings interopSettings = new TORRADOR.Readers.Interop.ReaderSettings();
            int size = 0;
            ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
            try
            {
                size = Marshal.SizeOf(interopSettings);
                result = HighLevelAPI.GetSettings(ref interopSettings, ref size);
                if (result == ErrorCode.NO_ERROR_OCCURRED)
                    aSettings = Marshaller.ConvertReaderSettingsStruct(interopSettings);
                else
                    aSettings = new ReaderSettings();
            }
            catch (Exception e)
            {
                result = ErrorCode.UNKNOWN_ERROR_OCCURRED;
                LogMessage(1, -1, "Reader.cs GetSettings() - ", e.Message);
                aSettings = new ReaderSettings();
            }

            return result;
        }

        /// <summary>
        /// Updates the reader manager from a Settings Structure.
        /// </summary>
        /// <param name="aSettings">ReaderSettings structure</param>
        public static ErrorCode UpdateSettings(ReaderSettings aSettings)
        {
            ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
            // This will return a list of handles,
            // to be freed in the finally clause below
            GCHandle[] hMrzFormats;
            
            // Marshal the C# ReaderSettings to an S_Settings for use in the C++ API
            TORRADOR.Readers.Interop.ReaderSettings interopSettings =
                    Marshaller.ConvertReaderSettingsStruct(aSettings, out hMrzFormats);
            try
            {
                result = HighLevelAPI.UpdateSettings(ref interopSettings);
            }
            finally
            {
                Marshaller.FreeGCHandles(hMrzFormats);
            }

            return result;
        }

        /// <summary>
        /// Saves the current reader settings.
        /// </summary>
        /// <returns></returns>
        public static ErrorCode SaveSettings()
        {
            return HighLevelAPI.SaveSettings();
        }

        /// <summary>
        /// Writes out settings to the specified file.
        /// </summary>
        /// <param name="aSettings"></param>
        /// <param name="aPathFileName"></param>
        /// <returns></returns>
        public static ErrorCode WriteTextfileSettings(ReaderSettings aSettings, ref string aPathFileName)
        {
            ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
            // This will return a list of handles,
            // to be freed in the finally clause below
            GCHandle[] hMrzFormats;
            
            // Marshal the C# ReaderSettings to an S_Settings for use in the C++ API
            TORRADOR.Readers.Interop.ReaderSettings interopSettings =
                    Marshaller.ConvertReaderSettingsStruct(aSettings, out hMrzFormats);

            // Pin the filename during the write
            GCHandle pinFilename = Marshaller.CreatePinnedAnsiString(aPathFileName);
            try
            {
                result = HighLevelAPI.WriteTextfileSettings(ref interopSettings, pinFilename.AddrOfPinnedObject());
            }
            finally
            {
                Marshaller.FreeGCHandles(hMrzFormats);
                Marshaller.FreeGCHandles(pinFilename);
            }
            return result;
        }

        /// <summary>
        /// Enables/Disables a plugin using the name
        /// </summary>
        /// <param name="aPluginName"></param>
        /// <param name="aEnabled"></param>
        /// <returns></returns>
        public static ErrorCode EnablePlugin(string aPluginName, bool aEnabled)
        {
            ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
            GCHandle pinString = Marshaller.CreatePinnedAnsiString(aPluginName);
            try
            {
                result = HighLevelAPI.EnablePlugin(pinString.AddrOfPinnedObject(), aEnabled);
            }
            finally
            {
                Marshaller.FreeGCHandles(pinString);
            }

            return result;
        }

        /// <summary>
        /// Checks if a specified plugin has been enabled.
        /// </summary>
        /// <param name="aPluginName"></param>
        /// <param name="aEnabled">True if enabled</param>
        /// <returns></returns>
        public static ErrorCode IsPluginEnabled(string aPluginName, ref bool aEnabled)
        {
            ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
            GCHandle pinString = Marshaller.CreatePinnedAnsiString(aPluginName);
            try
            {
                result = HighLevelAPI.IsPluginEnabled
                                        (pinString.AddrOfPinnedObject(), ref aEnabled);
            }
            finally
            {
                Marshaller.FreeGCHandles(pinString);
            }

            return result;
        }

        /// <summary>
        /// Retrieves the name of the plugin at the given index.
        /// </summary>
        /// <param name="aPluginName"></param>
        /// <param name="aPluginIndex"></param>
        /// <returns></returns>
        public static ErrorCode GetPluginName(ref string aPluginName, int aPluginIndex)
        {
                StringBuilder pull = new StringBuilder(); //only provide a single string result, so do not need to specifically pin this
                int length = 0;
                ErrorCode result = HighLevelAPI.GetPluginName(pull, ref length, aPluginIndex);
                if (result == ErrorCode.ERROR_STRING_BUFFER_TOO_SMALL)
                {
                    pull.Length = length+1;
                    result = HighLevelAPI.GetPluginName(pull, ref length, aPluginIndex);
                } //length parameter will not change for second attempt
            // now update the actual situation
            if (result == ErrorCode.NO_ERROR_OCCURRED)
                aPluginName = pull.ToString();
            
            return result;
        }

        /// <summary>
        /// Sets the Plugin Processing Order
        /// </summary>
        /// <param name="aPluginName">Name of Plugin Object</param>
        /// <param name="aOrder">The Plugin Order</param>
        /// <returns></returns>
        public static ErrorCode SetPluginOrder(string aPluginName, Int32 aOrder)
        {
            ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
            GCHandle pinString = Marshaller.CreatePinnedAnsiString(aPluginName);
            try
            {
                result = HighLevelAPI.SetPluginOrder(pinString.AddrOfPinnedObject(), aOrder);
            }
            finally
            {
                Marshaller.FreeGCHandles(pinString);
            }

            return result;
        }

        /// <summary>
        /// Gets the serial numbers of all of the scanners connected, delimited by ";".
        /// In the event that the buffer is too small it will return the ERROR_STRING_BUFFER_TOO_SMALL
        /// error.
        /// </summary>
        /// <param name="aSerialNumbers"></param>
        /// <returns></returns>
        public static ErrorCode GetConnectedScanners(ref string[] aSerialNumbers)
        {
            StringBuilder sbSerials = new StringBuilder(1024);
            int sbLength = sbSerials.Capacity;
            int serialCount = 0;

            ErrorCode result = HighLevelAPI.GetConnectedScanners(sbSerials, sbLength, ref serialCount);
            if (result == ErrorCode.NO_ERROR_OCCURRED)
            {
                aSerialNumbers = sbSerials.ToString().Split(new char[] { ';' });
            }
            return result;
        }

        /// <summary>
        /// Selects the scanner with the corresponding serial number, returns
        /// ERROR_REQUESTED_SCANNER_NOT_CONNECTED if the requested scanner is not connected.
        /// </summary>
        /// <param name="aSerialNumber">The serial number of the required scanner</param>
        /// <returns></returns>
        public static ErrorCode SelectScanner(string aSerialNumber)
        {
            ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
            GCHandle pinString = Marshaller.CreatePinnedAnsiString(aSerialNumber);
            try
            {
                result = HighLevelAPI.SelectScanner(pinString.AddrOfPinnedObject());
            }
            finally
            {
                Marshaller.FreeGCHandles(pinString);
            }
            return result;
        }

        /// <summary>
        /// Enables the reader manager logging capabilities.
        /// </summary>
        /// <param name="aEnabled"></param>
        /// <param name="aLogLevel"></param>
        /// <param name="aLogMask"></param>
        /// <param name="aFileName"></param>
        public static ErrorCode EnableLogging(bool aEnabled, int aLogLevel, int aLogMask, string aFileName)
        {
            ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
            GCHandle pinString = Marshaller.CreatePinnedAnsiString(aFileName);
            try
            {
                result = HighLevelAPI.EnableLogging(aEnabled, aLogLevel, aLogMask, pinString.AddrOfPinnedObject());
            }
            finally
            {
                Marshaller.FreeGCHandles(pinString);
            }
            return result;
        }

        /// <summary>
        /// Provides the last error code and its error message.
        /// </summary>
        /// <param name="aErrorCode"></param>
        /// <param name="aErrorMessage"></param>
        /// <returns></returns>
        public static ErrorCode GetLastError(ref ErrorCode aErrorCode, ref string aErrorMessage)
        {
            StringBuilder messageBuffer;
            int minBuffer = 0; // Important! Initialise to 0 to request minimum buffer length from library
            int buflength = 0;

            bool arecalling;
            ErrorCode rescode = ErrorCode.NO_ERROR_OCCURRED;

            // repeat if we need to reallocate buffer and call driver again
            do
            {
                messageBuffer = new StringBuilder(buflength);
                arecalling = false;

                rescode = HighLevelAPI.GetLastError(ref aErrorCode, messageBuffer, ref minBuffer);
                if (rescode == ErrorCode.NO_ERROR_OCCURRED)
                    aErrorMessage = messageBuffer.ToString();
                else if (rescode == ErrorCode.ERROR_STRING_BUFFER_TOO_SMALL)
                {
                    // Repeat call only if the buflength actually increased (length finally chosen
                    // as "required length +1" )
                    arecalling = (buflength < minBuffer);
                    buflength = minBuffer + 1;
                }
            }
            while (arecalling); // repeat if length increased
            return rescode;
        }

        /// <summary>
        /// Logs a message to the log file (if logging is enabled)
        /// </summary>
        /// <param name="aLevel">Log level</param>
        /// <param name="aMask">Log mask</param>
        /// <param name="aLocation">Log location</param>
        /// <param name="aMessage">Log message</param>
        /// <returns></returns>
        public static ErrorCode LogMessage(int aLevel, int aMask, string aLocation, string aMessage)
        {
            ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
            GCHandle pinLocation = Marshaller.CreatePinnedAnsiString(aLocation);
            GCHandle pinMessage = Marshaller.CreatePinnedAnsiString(aMessage);
            try
            {
                result = HighLevelAPI.LogMessage(aLevel, aMask, pinLocation.AddrOfPinnedObject(), pinMessage.AddrOfPinnedObject());
            }
            finally
            {
                Marshaller.FreeGCHandles(pinLocation);
                Marshaller.FreeGCHandles(pinMessage);
            }
            return result;
        }

        /// <summary>
        /// Formats a message like String.Format and logs it to the log file (if logging is enabled)
        /// </summary>
        /// <param name="aLevel">Log level</param>
        /// <param name="aMask">Log mask</param>
        /// <param name="aLocation">Log location</param>
        /// <param name="aFormat">Format string</param>
        /// <param name="aValues">Format arguments</param>
        /// <returns></returns>
        public static ErrorCode LogFormatted(Int32 aLevel, int aMask, String aLocation, String aFormat, params Object[] aValues)
        {
            string message = String.Format(aFormat, aValues);
            return LogMessage(aLevel, aMask, aLocation, message);
        }

        /// <summary>
        /// Converts the error code to a message string, returned in aErrorMessage.
        /// </summary>
        /// <param name="aErrorCode"></param>
        /// <param name="aErrorMessage"></param>
        /// <returns></returns>
        public static ErrorCode GetErrorMessage(ErrorCode aErrorCode, ref string aErrorMessage)
        {
            bool recall;
            ErrorCode result = ErrorCode.NO_ERROR_OCCURRED;
            int length= 0; // Important! Initialise to 0 to request minimum buffer length from library
            int buflength = 0;
            StringBuilder pull;
            do
            {
                pull = new StringBuilder(buflength);
                recall = false;
                result = HighLevelAPI.GetErrorMessage(aErrorCode, pull, ref length);
                if (result == ErrorCode.NO_ERROR_OCCURRED)
                    aErrorMessage = pull.ToString();
                else if (result == ErrorCode.ERROR_STRING_BUFFER_TOO_SMALL)
                {
                    // Repeat call only if the buflength actually increased (length finally chosen
                    // as "required length +1")
                    recall = (buflength < length);
                    buflength = length + 1;
                }
            }
            while (recall); // repeat if length increased

            return result;
        }

        /// <summary>
        /// Performs the Insert action on the reader
        /// </summary>
        public static void InsertDocument()
        {
            LowLevelAPI.InsertDocument();
        }

        /// <summary>
        /// Performs the Eject action on the reader
        /// </summary>
        public static void EjectDocument()
        {
            LowLevelAPI.EjectDocument();
        }

        /// <summary>
        /// Clears the document counter
        /// </summary>
        public static void ClearDocumentCounter()
        {
            LowLevelAPI.ClearDocumentCounter();
        }

        /// <summary>
        /// Returns the number of documents counted by the reader.
        /// </summary>
        /// <returns></returns>
        public static int GetDocumentCount()
        {
            return LowLevelAPI.GetDocumentCount();
        }

        /// <summary>
        /// Signals that the host has completed processing on the current document and is ready for the
        /// next document.
        /// </summary>
        public static void DocumentProcessingComplete()
        {
            LowLevelAPI.DocumentProcessingComplete();
        }


        private enum DataMarshalType
        {
            Unknown,
            AsciiString,
            Int32,
            Float,
            RawImage,
            BinaryData,
            FingerprintData,
            PluginData,
            ValidationCode,
            TriState,
            AsciiStringBuilder,
            CodelineData,
            MsrData,
            SwipeBarcodeData,
            AAMVAData,
            UHFTagID,
            UHFMemoryData,
            IdentifyResult,
            CompletionResult,
            QAMeasurements,
            ProcessResultGeneral,
            ProcessResultIcaoMrz,
            ProcessResultIcaoMrzQA,
            ProcessResultTextCompare,
            ProcessResultTextZone,
            ProcessResultImageCompare,
            ProcessResultImageZone,
            ProcessResultBarcode,
            ProcessResultMagData,
            ProcessResultRF,
            VerifierResult
        };

        private static DataMarshalType GetDataMarshalType(DataType aDataType)
        {
            DataMarshalType rtype = DataMarshalType.Unknown;

            switch (aDataType)
            {
                case DataType.CD_CODELINE:
                    rtype = DataMarshalType.AsciiString;
                    break;
                case DataType.CD_CODELINE_DATA:
                    rtype = DataMarshalType.CodelineData;
                    break;
                case DataType.CD_CHECKSUM:
                    rtype = DataMarshalType.Int32;
                    break;
                case DataType.CD_CHECKSUMEXTENDED:
                    rtype = DataMarshalType.AsciiString;
                    break;
                case DataType.CD_IMAGEIR:
                    rtype = DataMarshalType.RawImage;
                    break;
                case DataType.CD_IMAGEIRREAR:
                    rtype = DataMarshalType.RawImage;
                    break;
                case DataType.CD_IMAGEVIS:
                    rtype = DataMarshalType.RawImage;
                    break;
                case DataType.CD_IMAGEVISREAR:
                    rtype = DataMarshalType.RawImage;
                    break;
                case DataType.CD_IMAGEVIS_OVD1:
                    rtype = DataMarshalType.RawImage;
                    break;
                case DataType.CD_IMAGEVIS_OVD2:
                    rtype = DataMarshalType.RawImage;
                    break;
                case DataType.CD_IMAGEPHOTO:
                    rtype = DataMarshalType.RawImage;
                    break;
                case DataType.CD_IMAGEUV:
                    rtype = DataMarshalType.RawImage;
                    break;
                case DataType.CD_IMAGEUVREAR:
                    rtype = DataMarshalType.RawImage;
                    break;
                case DataType.CD_IMAGECOAXVIS:
                    rtype = DataMarshalType.RawImage;
                    break;
                case DataType.CD_IMAGECOAXIR:
                    rtype = DataMarshalType.RawImage;
                    break;
                case DataType.CD_IMAGEBARCODE:
                    rtype = DataMarshalType.RawImage;
                    break;
                case DataType.CD_IMAGEBARCODEREAR:
                    rtype = DataMarshalType.RawImage;
                    break;

                case DataType.CD_SECURITYCHECK:
                    rtype = DataMarshalType.Int32;
                    break;

                case DataType.CD_SCDG1_CODELINE:
                    rtype = DataMarshalType.AsciiString;
                    break;
                case DataType.CD_SCDG1_CODELINE_DATA:
                    rtype = DataMarshalType.CodelineData;
                    break;
                case DataType.CD_SCDG2_PHOTO:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG3_FINGERPRINTS:
                    rtype = DataMarshalType.FingerprintData;
                    break;
                case DataType.CD_SCDG1_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG2_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG3_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG4_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG5_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG6_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG7_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG8_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG9_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG10_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG11_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG12_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG13_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG14_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG15_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCDG16_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCSIGNEDATTRS_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCSIGNATURE_VALIDATE:
                    rtype = DataMarshalType.ValidationCode;
                    break;

                case DataType.CD_SCAIRBAUD:
                    rtype = DataMarshalType.AsciiString;
                    break;
                    case DataType.CD_SCCHIPID:
                        rtype = DataMarshalType.AsciiString;
                        break;

                case DataType.CD_SCEF_COM_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCEF_SOD_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;

                case DataType.CD_SCDG1_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG2_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG3_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG4_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG5_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG6_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG7_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG8_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG9_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG10_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG11_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG12_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG13_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG14_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG15_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCDG16_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SCEF_CVCA_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;


                case DataType.CD_SCBAC_STATUS:
                    rtype = DataMarshalType.TriState;
                    break;
                case DataType.CD_BACKEY_CORRECTION:
                    rtype = DataMarshalType.AsciiStringBuilder;
                    break;
                case DataType.CD_ACTIVE_AUTHENTICATION:
                    rtype = DataMarshalType.TriState;
                    break;
                case DataType.CD_VALIDATE_DOC_SIGNER_CERT:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SCTERMINAL_AUTHENTICATION_STATUS:
                    rtype = DataMarshalType.TriState;
                    break;
                case DataType.CD_SCCHIP_AUTHENTICATION_STATUS:
                    rtype = DataMarshalType.TriState;
                    break;
                case DataType.CD_SCCROSSCHECK_EFCOM_EFSOD:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_PASSIVE_AUTHENTICATION:
                    rtype = DataMarshalType.ValidationCode;
                    break;
                case DataType.CD_SAC_STATUS:
                    rtype = DataMarshalType.TriState;
                    break;
                case DataType.CD_SCEF_CARD_ACCESS_FILE:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_EFCOM_DG_MAP:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_EFSOD_HASH_MAP:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_DOC_SIGNER_CERT:
                    rtype = DataMarshalType.BinaryData;
                    break;
                case DataType.CD_SWIPE_MSR_DATA:
                    rtype = DataMarshalType.MsrData;
                    break;
                case DataType.CD_AAMVA_DATA:
                case DataType.CD_SWIPE_AAMVA_DATA:
                    rtype = DataMarshalType.AAMVAData;
                    break;
                case DataType.CD_UHF_TAGID:
                    rtype = DataMarshalType.UHFTagID;
                    break;
                case DataType.CD_UHF_MEMORY:
                    rtype = DataMarshalType.UHFMemoryData;
                    break;
                case DataType.CD_QAINFO:
                    rtype = DataMarshalType.QAMeasurements;
                    break;
            case DataType.CD_READ_PROGRESS:
                rtype = DataMarshalType.Float;
                break;
            default:
                    if (aDataType >= DataType.CD_PLUGIN)
                        rtype = DataMarshalType.PluginData;
                    else
                        rtype = DataMarshalType.Unknown;
                    break;
            }
            return rtype;
        }

        private static object MarshalReaderData(DataType aDataType, int aDataLength, IntPtr aDataPtr)
        {
            object data = null;

            DataMarshalType dt = GetDataMarshalType(aDataType);
            switch (dt)
            {
                case DataMarshalType.AsciiString:
                    data = Marshaller.PtrToAsciiString(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.Int32:
                    data = Marshaller.PtrToInt32(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.Float:
                    data = Marshaller.PtrToFloat(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.RawImage:
                    data = Marshaller.PtrToBitmap(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.BinaryData:
                    data = Marshaller.PtrToByteArray(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.FingerprintData:
                    data = Marshaller.PtrToFingerprintData(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.PluginData:
                    data = Marshaller.PtrToPluginData(aDataPtr, aDataLength);                    
                    break;
                case DataMarshalType.ValidationCode:
                    data = Marshaller.PtrToValidationCode(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.TriState:
                    data = Marshaller.PtrToTriState(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.AsciiStringBuilder:
                    data = Marshaller.PtrToAsciiStringBuilder(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.CodelineData:
                    data = Marshaller.PtrToCodelineData(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.MsrData:
                    data = Marshaller.PtrToMsrData(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.SwipeBarcodeData:
                    data = Marshaller.PtrToMsrData(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.AAMVAData:
                    data = Marshaller.PtrToAAMVAData(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.UHFTagID:
                    data = Marshaller.PtrToUHFTagIDData(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.UHFMemoryData:
                    data = Marshaller.PtrToUHFTagMemoryData(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.QAMeasurements:
                    data = Marshaller.PtrToQaCodelineMeasurements(aDataPtr, aDataLength);
                    break;
                case DataMarshalType.Unknown:
                default:
                    data = Marshaller.PtrToByteArray(aDataPtr, aDataLength);
                    break;
            }
            return data;
        }

        /// <summary>
        /// Callback method registered with the native code for DataReceived. Marshalls the data to a
        /// managed type and then calls back to the registered managed callback method
        /// </summary>
        private static void MarshalledDataCallback(IntPtr aParam, DataType aDataType, int aDataLen, IntPtr aDataPtr)
        {
            if (realDataCallback != null)
            {
                object rdata = MarshalReaderData(aDataType, aDataLen, aDataPtr);
                realDataCallback(aDataType, rdata);

                // Copy a string the callback may have changed back into the native buffer, cut or
                // padded with terminators to the buffer's length
                if (rdata is StringBuilder)
                {
                    StringBuilder result = (StringBuilder)rdata;
                    ASCIIEncoding ae = new ASCIIEncoding();
                    byte[] data = ae.GetBytes(result.ToString());
                    Array.Resize(ref data, aDataLen);
                    Marshal.Copy(data, 0, aDataPtr, data.Length);
                }
            }
        }

        /// <summary>
        /// Callback method registered with native-code for EventReceived, which is wrapped
        /// by this static class method.
        /// </summary>
        /// <param name="aEventType"></param>
        private static void MarshalledEventCallback(IntPtr aParam, EventCode aEventType)
        {
            if (realEventCallback != null)
            {
                realEventCallback(aEventType);
            }
        }

        /// <summary>
        /// Callback method registered with the native code for errors.
        /// </summary>
        /// <param name="aErrorCode"></param>
        /// <param name="aErrorMsg"></param>
        private static void MarshalledErrorCallback(ErrorCode aErrorCode, String aErrorMsg)
        {
            if (realErrorCallback != null)
            {
                realErrorCallback(aErrorCode, aErrorMsg);
            }
        }

        private static void MarshalledWarningCallback(WarningCode aWarningCode, String aWarningMsg)
        {
            if (realWarningCallback != null)
            {
                realWarningCallback(aWarningCode, aWarningMsg);
            }
        }

        /// <summary>
        /// Callback method registered with the native code for certificate requests, which is wrapped
        /// by this static class method. This code handles memory marshalling for the call.
        /// </summary>
        /// <param name="aCertIdentifier"></param>
        /// <param name="aCertIdentifierLen"></param>
        /// <param name="aCertType"></param>
        /// <param name="aCertBuffer">Out-pointer to buffer. May be IntPtr.Zero if this is a request for max buffer length</param>
        /// <param name="aCertBufferLen">Out-pointer to buffer length; returns actual length (which can be 0 if specified cert
        /// identifier was not found). If this is a request for max buffer length, data will be unchanged</param>
        /// <returns></returns>
        private static bool MarshalledCertificateCallback(IntPtr aParam, 
            IntPtr aCertIdentifier, int aCertIdentifierLen, 
            TORRADOR.Readers.Modules.RF.CertType aCertType, 
            IntPtr aCertBuffer, ref int aCertBufferLen)
        {
            bool retrieved = false;
            if (realCertificateCallback != null)
            {
                byte[] certData = null;

                byte[] certIdentifier = Marshaller.PtrToByteArray(aCertIdentifier, aCertIdentifierLen);

                // may set certData to null
                retrieved = realCertificateCallback(certIdentifier, aCertType, out certData);
                // make copy of retrieved certificate, but only with IntPtr is not zero (otherwise simply
                // a request for maximum buffer length)
                if (retrieved && aCertBuffer != IntPtr.Zero && certData != null && certData.Length <= aCertBufferLen)
                {
                    Marshal.Copy(certData, 0, aCertBuffer, certData.Length);
                }
                // out param
                if (certData != null)
                {
                    if (retrieved)
                        retrieved = aCertBufferLen >= certData.Length;

                    aCertBufferLen = certData.Length;
                }
            }
            return retrieved;
        }

        private static bool MarshalledSignRequestCallback(IntPtr aParam,
            IntPtr aBufferToSign, int aBufferToSignLen,
            IntPtr aCertificateBuffer, int aCertificateBufferLen,
            TORRADOR.Readers.Modules.RF.CertType aCertType,
            IntPtr aSignature, ref int aSignatureLen)
        {
            bool retValue = false;
            if (realSignRequestCallback != null)
            {
                byte[] bufferToSign = Marshaller.PtrToByteArray(aBufferToSign, aBufferToSignLen);
                byte[] certificate = Marshaller.PtrToByteArray(aCertificateBuffer, aCertificateBufferLen);
                byte[] signature = null;

                // can fail on purpose here
                retValue = realSignRequestCallback(bufferToSign, certificate, aCertType, out signature);

                // copy int-out buffer in if available and length != 0
                if (retValue && aSignature != IntPtr.Zero && signature != null && signature.Length <= aSignatureLen)
                {
                    Marshal.Copy(signature, 0, aSignature, signature.Length);
                }
                // out param (retval result indicates the proposed length in either case)
                if (signature != null)
                {
                    if (retValue)
                        retValue = aSignatureLen >= signature.Length;

                    aSignatureLen = signature.Length;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Performs MRZ correction and returns the changed lines in InOut params.
        /// </summary>
        private static void MarshalledMrzCorrectionCallback(IntPtr aParam, IntPtr aMrzLine1, IntPtr aMrzLine2, IntPtr aMrzLine3, int aLineCount)
        {
            if (realMrzCorrectionCallback != null)
            {
                String line1 = Marshal.PtrToStringAnsi(aMrzLine1);
                String line2 = Marshal.PtrToStringAnsi(aMrzLine2);
                String line3 = Marshal.PtrToStringAnsi(aMrzLine3);

                realMrzCorrectionCallback(ref line1, ref line2, ref line3, aLineCount);

                // requires that input lengths are larger than output strings
                Marshaller.CopyStringToPtrAsAscii(line1, aMrzLine1, 0);
                if (aMrzLine2 != IntPtr.Zero)
                    Marshaller.CopyStringToPtrAsAscii(line2, aMrzLine2, 0);
                if (aMrzLine3 != IntPtr.Zero)
                    Marshaller.CopyStringToPtrAsAscii(line3, aMrzLine3, 0);
            }
        }


        /// <summary>
        /// Callback method registered with the native code for RF password requests, which is wrapped
        /// by this static class method.
        /// </summary>
        private static bool MarshalledRFPasswordCallback(IntPtr aParam,
            int aSequenceNum, ref TORRADOR.Readers.Modules.RF.RFAccessControlPasswords aPasswordsInOut, 
            bool aOnlyAcceptsMRZ, ref TORRADOR.Readers.Modules.RF.AccessControlPasswordMethod aPasswordMethodOut, 
            ref bool aChipRemovedFromFieldOut)
        {
            bool retVal = false;
            if (realRFPasswordCallback != null)
            {
                retVal = realRFPasswordCallback(ref aPasswordsInOut, aOnlyAcceptsMRZ, ref aPasswordMethodOut, ref aChipRemovedFromFieldOut);
            }
            return retVal;
        }

        private static bool MarshalledSkipPluginCallback(IntPtr aParam, String aPluginName)
        {
            bool retVal = false;
            if (realSkipPluginCallback != null)
            {
                retVal = realSkipPluginCallback(aPluginName);
            }
            return retVal;
        }
    }
}
