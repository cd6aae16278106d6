/*
 * Wraps the reader SDK's static Reader API for the rest of the core. The constructor schedules SDK
 * start-up on a one-shot timer and registers four thread-helper callbacks, which move SDK data,
 * events, errors and certificate requests onto the thread that created prThreadHelper. Each data
 * item can be written to the save folder as an image, text or binary file, then goes to the
 * interface or the feature manager. Events become public ReaderState values and panel
 * notifications. Settings edits are queued and applied in one batch by CommitSettingChanges. A
 * serious error or Deinitialise makes most entry points return early, and power events suspend the
 * reader before sleep and restore its earlier state on resume.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Timers;
using System.Windows.Forms;
using Microsoft.Win32;
using TORRADOR.Readers.FullPage;
using ReaderExpoCore.Source.Interface;
using ReaderExpoCore.Source.Utils;
using Task = System.Threading.Tasks.Task;
using TORRADOR.Readers;
using static TORRADOR.Readers.Modules.RF;

using Timer = System.Timers.Timer;
using ReaderExpoCore.Source.FloatingPanel;

namespace ReaderExpoCore.Source.Reader
{
    using System.Drawing;
    using System.Threading;
    using Reader = TORRADOR.Readers.FullPage.Reader;

    /// <summary>
    /// Holds the only routing between the SDK callbacks and the core; every SDK callback registered
    /// in DoInitialise points at one of the ThreadHelper methods below.
    /// </summary>
    public sealed class ReaderManager
    {
        #region PRIVATE_MEMBERS

        // first time read flag
        bool prFirstTime = true;

        /// <summary>
        /// Set once by Deinitialise. After that, state changes, settings requests and incoming
        /// callbacks are ignored, and a second Deinitialise call does nothing.
        /// </summary>
        bool prIsDestructing;

        /// <summary>
        /// Set by ErrorEventHandler when any SeriousError is fired, and nothing in this class
        /// clears it. While it is set, state changes only report Error, commits are refused, and
        /// the store and clear done on RESET_LOADED are skipped.
        /// </summary>
        bool prHasSeriousError;

        /// <summary>
        /// Hidden control whose thread is the one that constructed the manager. The thread helpers
        /// use its InvokeRequired and Invoke so that callbacks, panel calls and the certificate
        /// dialog all run on that thread.
        /// </summary>
        Control prThreadHelper;

        /// <summary>
        /// Pending edits to the reader settings. CommitSettingChanges applies them in FIFO order
        /// and empties the queue.
        /// </summary>
        Queue<SettingsChangeCallback> prSettingsChangeQueue;

        /// <summary>
        /// Last public status passed to SendReaderStatus. EventCallback compares it with Shutdown
        /// to detect that start-up has finished.
        /// </summary>
        ReaderState prLastReaderState;

        /// <summary>
        /// SDK state captured on Suspend and reapplied on Resume. It starts as Enabled, so a resume
        /// with no earlier suspend enables the reader.
        /// </summary>
        TORRADOR.Readers.FullPage.ReaderState prPreviousState = TORRADOR.Readers.FullPage.ReaderState.READER_ENABLED;

        /// <summary>
        /// Snapshot taken by StoreSettings on each RESET_LOADED event, before ClearSettings resets
        /// the data-to-send fields.
        /// </summary>
        ReaderSettings prSavedSettings;

        /// <summary>
        /// True from Initialise until the first qualifying READER_STATE_CHANGED event invokes
        /// prInitCallback, so the callback fires at most once per Initialise call.
        /// </summary>
        bool prInitialising;

        /// <summary>
        /// Invoked on the helper thread once the SDK first reports a usable state after start-up.
        /// </summary>
        InitCallback prInitCallback;

        /// <summary>
        /// Save mode set by EnableSaveImages. SaveNone turns off all file output, SaveLast
        /// overwrites fixed file names, and any other value writes files prefixed with an index.
        /// </summary>
        SaveImages prSaveImages;

        /// <summary>
        /// Folder for all saved files, set by SetSaveImageLocation. The Save methods create it if
        /// it does not exist before each write.
        /// </summary>
        string prSaveImagesPath;

        #endregion

        #region PUBLIC_MEMBERS

        /// <summary>
        /// Event which gets fired when the reader has succesfully processed the settings update request.
        /// </summary>
        public Action<ReaderSettings> OnSettingsCommitted { get; set; }

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// The order of steps matters. SendReaderStatus(Shutdown) records Shutdown as the last
        /// state before any SDK callback can arrive, and the helper control must exist before
        /// Initialise's timer fires.
        /// </summary>
        public ReaderManager(InitCallback aInitCallback)
        {
            prSettingsChangeQueue = new Queue<SettingsChangeCallback>();

            prInitCallback = aInitCallback;

            // attach to error event
            ErrorManager.Instance.ErrorEvent += ErrorEventHandler;
            prHasSeriousError = false;

            // The core may not be up yet; for Shutdown, SendReaderStatus swallows
            // CoreNotInitialisedException without a warning.
            SendReaderStatus(ReaderState.Shutdown);

            prIsDestructing = false;

            prThreadHelper = new Control();
            // CreateControl forces the window handle to be created now, on this thread. Without a
            // handle, InvokeRequired returns false and the helpers would call straight through on
            // the SDK's thread.
            prThreadHelper.CreateControl();

            // trigger core initialisation
            Initialise();
        }

        /// <summary>
        /// Finalizer that runs Deinitialise if it was never called explicitly; it runs on the
        /// finalizer thread.
        /// </summary>
        ~ReaderManager()
        {
            this.Deinitialise();
        }

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Returns at once. The SDK is started in DoInitialise on a thread-pool thread about one
        /// second later, and callers learn that it is ready only through the init callback.
        /// </summary>
        public void Initialise()
        {
            prInitialising = true;

            var lTimer = new System.Timers.Timer(1000);
            // AutoReset false makes the timer fire exactly once.
            lTimer.AutoReset = false;
            lTimer.Elapsed += DoInitialise;
            lTimer.Enabled = true;
        } // Initialise

        /// <summary>
        /// Timer handler. It announces Initialising, hooks power events, puts the SDK into Asleep,
        /// and starts it with the four thread-helper callbacks. Failures go to the ErrorManager
        /// rather than being thrown, since nothing on this timer thread would catch them.
        /// </summary>
        void DoInitialise(object aSender, ElapsedEventArgs aEventArgs)
        {
            try
            {
                // This overwrites the Shutdown recorded by the constructor, which affects the
                // start-up check in EventCallback.
                this.SendReaderStatus(ReaderState.Initialising);

                // attach to power state change events, once
                SystemEvents.PowerModeChanged -= OnPowerModeChanged;
                SystemEvents.PowerModeChanged += OnPowerModeChanged;

                // set the reader to asleep
                Reader.SetState(TORRADOR.Readers.FullPage.ReaderState.READER_ASLEEP, true);

                // attempt to initialise the reader
                ErrorCode lErr = Reader.Initialise(DataCallbackThreadHelper, EventCallbackThreadHelper,
                                                         ErrorCallbackThreadHelper, CertificateCallbackThreadHelper, true, false);

                // Success here only means the call was accepted. Readiness is signalled later by a
                // READER_STATE_CHANGED event.
                if (lErr != ErrorCode.NO_ERROR_OCCURRED)
                {
                    ErrorManager.Instance.FireReaderError(lErr, lErr.ToString());
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the SDK calls above, is raised as a
                // SeriousError, which ErrorEventHandler turns into prHasSeriousError.
                ErrorManager.Instance.FireError(MessageLevel.SeriousError, ex.Message, ex);
            }
        }

        /// <summary>
        /// Shuts the SDK down and unsubscribes from errors once. The flag makes repeated calls,
        /// including the one from the finalizer, do nothing.
        /// </summary>
        public void Deinitialise()
        {
            if (!prIsDestructing)
            {
                Reader.Shutdown(); 
                ErrorManager.Instance.ErrorEvent -= ErrorEventHandler;
                SystemEvents.PowerModeChanged -= OnPowerModeChanged;

                // Set after shutdown so that callbacks still arriving are dropped by their
                // prIsDestructing checks.
                prIsDestructing = true;
            }
        } // Deinitialise

        public void MrzCorrection(ref string aMrzLine1, ref string aMrzLine2, ref string aMrzLine3, int aLineCount)
        {
        } // MrzCorrection

        /// <summary>
        /// Disables all plugins in the reader
        /// </summary>
        public void DisableAllPlugins()
        {
            // Walks the SDK plugin list by index, disabling each plugin found, until GetPluginName
            // yields an empty name.
            int lInd = 0;
            string lPluginName = "";
            bool lContinue = true;

            while (lContinue)
            {
                Reader.GetPluginName(ref lPluginName, lInd);
                lInd++;

                // An empty name ends the walk; the index has already been advanced but is not used
                // again.
                if (lPluginName == "")
                {
                    lContinue = false; // reached the end
                }
                else
                {
                    Reader.EnablePlugin(lPluginName, false);
                }
            } // while
        } // DisableAllPlugins

        /// <summary>
        /// Calls the SDK directly, so it skips the destructing and serious-error checks that
        /// ChangeReaderState applies.
        /// </summary>
        public void ForceRead()
        {
            Reader.SetState(TORRADOR.Readers.FullPage.ReaderState.READER_ENABLED, true);
        }

        public void EnableSaveImages(SaveImages aSaveImages)
        {
            // Read by each Handle* method for every data item, so a change takes effect from the
            // next item.
            prSaveImages = aSaveImages;
        } // EnableSaveImages

        public void SetSaveImageLocation(string aPath)
        {
            // Not checked here. An invalid path later causes an ArgumentException from
            // Path.Combine, which the Save methods catch and report as a warning.
            prSaveImagesPath = aPath;
        } // SetSaveImageLocation

        #endregion

        #region PRIVATE_METHODS

        /// <summary>
        /// Subscribed in the constructor; only the SeriousError level sets the flag.
        /// </summary>
        public void ErrorEventHandler(ReaderExpoCore.Source.Utils.ErrorEventArgs errorEventArgs)
        {
            MessageLevel lErrLevel = errorEventArgs.MessageLevel;

            if (lErrLevel == MessageLevel.SeriousError)
                prHasSeriousError = true;
        } // ErrorEventHandler

        public void SendReaderStatus(ReaderState pStatus)
        {
            // Recorded before forwarding, so prLastReaderState changes even when the interface
            // callback throws.
            prLastReaderState = pStatus;
            try
            {
                CoreManager.Instance.InterfaceCallback(new InterfaceEventArgs(TaskType.ReaderStatus, pStatus));
            }
            catch (CoreNotInitialisedException ex)
            {
                // The constructor sends Shutdown possibly before the core exists, so only other
                // states raise a warning.
                if (pStatus != ReaderState.Shutdown)
                {
                    ErrorManager.Instance.FireError(MessageLevel.Warning, "Unable to set status because the core is not initialised", ex);
                }
            }
        } // SendReaderStatus

        /// <summary>
        /// Maps a public ReaderState onto the SDK enum and applies it. Only Enabled, Disabled,
        /// Asleep and Suspended are accepted; any other value raises a warning and leaves the
        /// reader as it is.
        /// </summary>
        public void ChangeReaderState(ReaderState pState)
        {
            if (prIsDestructing)
                return;

            // if in serious error state, don't take notice of outside changes
            if (prHasSeriousError)
            {
                // Reports Error instead of acting. For example, a request for Enabled after a
                // serious error sends an Error status and makes no SDK call.
                this.SendReaderStatus(ReaderState.Error);
                return;
            }

            // convert state arg
            var lState = TORRADOR.Readers.FullPage.ReaderState.READER_ENABLED;

            // The Enabled value above is only an initial value; every path that reaches SetState
            // assigns lState in this chain.
            if (pState == ReaderState.Enabled)
                lState = TORRADOR.Readers.FullPage.ReaderState.READER_ENABLED;
            else if (pState == ReaderState.Disabled)
                lState = TORRADOR.Readers.FullPage.ReaderState.READER_DISABLED;
            else if (pState == ReaderState.Asleep)
                lState = TORRADOR.Readers.FullPage.ReaderState.READER_ASLEEP;
            else if (pState == ReaderState.Suspended)
                lState = TORRADOR.Readers.FullPage.ReaderState.READER_SUSPENDED;
            else
            {
                ErrorManager.Instance.FireError(MessageLevel.Warning,
                                                "Unable to change reader to requested state.", 
                                                (pState).ToString());
                return;
            }

            // set the reader state
            var lErr = Reader.SetState(lState, true);

            // A failed SetState is a MinorError only. No status is sent from here; status updates
            // to the interface come from the READER_STATE_CHANGED branch of EventCallback.
            if (lErr != ErrorCode.NO_ERROR_OCCURRED)
            {
                ErrorManager.Instance.FireError(MessageLevel.MinorError,
                                                "An error has occured while trying to set the reader state.", 
                                                lErr.ToString());
            }
        } // ChangeReaderState

        /// <summary>
        /// Callbacks are only stored here; nothing reaches the reader until CommitSettingChanges
        /// runs them. Requests made after Deinitialise are dropped.
        /// </summary>
        public void EnqueueSettingsChangeRequest(SettingsChangeCallback aCallback)
        {
            if (prIsDestructing)
                return;

            prSettingsChangeQueue.Enqueue(aCallback);
        } // EnqueueSettingsChangeRequest

        public void SaveCurrentSettings()
        {
            if (prIsDestructing)
                return;

            // Persists the reader's current settings. Queued edits that have not been committed
            // are still in the queue and so are not part of them.
            Reader.SaveSettings(); // save the settings to the reader
        }

        /// <summary>
        /// Fetches the current settings and lets each queued callback edit the same struct by ref,
        /// in the order they were enqueued. It then sends the result with one UpdateSettings call
        /// and fires OnSettingsCommitted on success. Returns false when destructing, after a
        /// serious error, or when GetSettings or UpdateSettings fails.
        /// </summary>
        public bool CommitSettingChanges()
        {
            bool lSuccess = true;

            if (prIsDestructing || prHasSeriousError)
            {
                ErrorManager.Instance.FireError(MessageLevel.MinorError,
                                                "Could not commit setting changes to the reader.", null);

                // On refusal the queue is left untouched, so its callbacks run on a later
                // successful commit.
                lSuccess = false;
            }
            else
            {
                // get the latest value of the reader settings
                ReaderSettings lSettings;
                // Starting from the reader's live settings means fields that no callback touches
                // keep their current values.
                var lErr = Reader.GetSettings(out lSettings);
                // Settings that could not be read are not edited or sent; the queue is kept.
                lSuccess = lErr == ErrorCode.NO_ERROR_OCCURRED;

                // process any config changes
                while (lSuccess && prSettingsChangeQueue.Count > 0)
                {
                    // The queue is emptied before the update, so if UpdateSettings fails these
                    // edits are not retried.
                    SettingsChangeCallback lCallback = prSettingsChangeQueue.Dequeue();
                    // Each callback sees the edits of earlier ones; if two callbacks set the same
                    // field, the later one wins.
                    lCallback(ref lSettings);
                }

                // update the reader settings
                if (lSuccess)
                {
                    lErr = Reader.UpdateSettings(lSettings);
                    lSuccess = lErr == ErrorCode.NO_ERROR_OCCURRED;
                }

                if (lSuccess && this.OnSettingsCommitted != null)
                {
                    // Listeners get the struct exactly as it was sent, and only after a successful
                    // update.
                    this.OnSettingsCommitted(lSettings);
                }
            } // else

            return lSuccess;
        } // CommitSettingChanges

        /// <summary>
        /// Called by the SDK with scan data, possibly on its own thread. It re-dispatches
        /// synchronously onto the helper control's thread and turns any exception from that call
        /// into a MinorError.
        /// </summary>
        public void DataCallbackThreadHelper(DataType pDataType, object pData)
        {
            // make sure on the correct thread
            if (prThreadHelper.InvokeRequired)
            {
                try
                {
                    // Invoke blocks until DataCallback has run, so the SDK thread waits for saving
                    // and forwarding to finish. Exceptions thrown inside DataCallback come back
                    // out of Invoke and are caught below.
                    prThreadHelper.Invoke(new DataDelegate(DataCallback), new[] { pDataType, pData });
                }
                catch (Exception ex)
                {
                    ErrorManager.Instance.FireError(MessageLevel.MinorError, ex.Message, ex);
                }
            }
            else
            {
                // Already on the helper thread: this direct call has no try/catch, so exceptions
                // propagate to the caller.
                this.DataCallback(pDataType, pData);
            }
        } // DataCallbackThreadHelper

        /// <summary>
        /// Saves the item to disk according to prSaveImages, then routes it. Image progress goes to
        /// the interface, CD_SC_EXTERNAL_AUTH_DATA is dropped, and every other type goes to the
        /// feature manager.
        /// </summary>
        public void DataCallback(DataType aDataType, object aData)
        {
            // return if about to destruct
            if (prIsDestructing)
            {
                return;
            }

            // The three handlers accept disjoint data types and ignore the rest, so at most one of
            // them writes a file for any item.
            this.HandleSaveImages(aDataType, aData);
            this.HandleSaveTextFiles(aDataType, aData);
            this.HandleSaveBinaryFiles(aDataType, aData);

            // Output the image progress completed when this datatype
            if (aDataType == DataType.CD_READ_PROGRESS)
            {
                // Progress items go only to the interface and never to the feature manager.
                CoreManager.Instance.InterfaceCallback(new InterfaceEventArgs(TaskType.ReadProgress, aData));
            }

            // Contactless external auth data type is not processed
            else if (aDataType == DataType.CD_SC_EXTERNAL_AUTH_DATA)
            {
            }

            else
            {
                // queue up the data to be handled by the feature manager
                CoreManager.Instance.FeatureManager.ProcessData(new ReaderData(aDataType, aData));
            }
        } // DataCallback

        /// <summary>
        /// Same marshalling as for data, but without a try/catch, so an exception from
        /// EventCallback propagates through Invoke back to the SDK's calling thread.
        /// </summary>
        public void EventCallbackThreadHelper(EventCode pEventType)
        {
            // make sure on the correct thread
            if (prThreadHelper.InvokeRequired)
            {
                prThreadHelper.Invoke(new EventDelegate(EventCallback), new object[] { pEventType });
            }
            else
            {
                EventCallback(pEventType);
            }
        } // EventCallbackThreadHelper

        /// <summary>
        /// Handles SDK events on the helper thread. Some events update settings or plugins,
        /// READER_STATE_CHANGED converts the SDK state, and document and swipe events notify every
        /// panel. Every event code that is not dropped by the destructing check is then forwarded
        /// to the interface.
        /// </summary>
        public void EventCallback(EventCode aEventType)
        {
            if (prIsDestructing)
            {
                return;
            }

            // handle event types
            switch (aEventType)
            {
                case EventCode.RESET_LOADED:
                    // save the settings and clear fields for next page
                    this.StoreSettings();
                    // The snapshot is taken first, so prSavedSettings holds the settings as they
                    // were before the data-to-send fields are reset.
                    this.ClearSettings();
                    break;

                case EventCode.PLUGIN_LICENSE_NO:
                    // all plugins enabled by default - disable anything that's not licensed
                    this.DisableAllPlugins();
                    // The whole plugin list is walked each time this event arrives.
                    break;

                case EventCode.READER_STATE_CHANGED:
                    // check for initialisation/status update
                    var lStatus = Reader.GetState();

                    // Start-up counts as finished when the last sent status is Shutdown and the
                    // SDK reports Asleep, Disabled, Enabled or Suspended. Because DoInitialise has
                    // already sent Initialising, this needs an earlier READER_STATE_CHANGED event
                    // reporting READER_TERMINATED or READER_NOT_INITIALISED (both mapped to
                    // Shutdown below). The check runs before the switch below updates
                    // prLastReaderState.
                    if (prLastReaderState == ReaderState.Shutdown)
                    {
                        if (lStatus == TORRADOR.Readers.FullPage.ReaderState.READER_ASLEEP ||
                            lStatus == TORRADOR.Readers.FullPage.ReaderState.READER_DISABLED ||
                            lStatus == TORRADOR.Readers.FullPage.ReaderState.READER_ENABLED ||
                            lStatus == TORRADOR.Readers.FullPage.ReaderState.READER_SUSPENDED)
                        {
                            // Cleared right after the call, so later returns to Shutdown do not
                            // fire the init callback again.
                            if (prInitialising)
                            {
                                // The callback runs before the new status is sent below, while
                                // prLastReaderState still holds Shutdown.
                                prInitCallback.Invoke();
                                prInitialising = false;
                            }
                        }
                    }

                    // convert the reader status to the public version
                    switch (lStatus)
                    {
                        // READER_READING becomes ReadingData, READER_FATAL_ERRORED is folded into
                        // Error, and READER_NOT_INITIALISED into Shutdown. Any SDK state not listed
                        // sends nothing.
                        case TORRADOR.Readers.FullPage.ReaderState.READER_TERMINATED:
                            SendReaderStatus(ReaderState.Shutdown);
                            break;

                        case TORRADOR.Readers.FullPage.ReaderState.READER_ENABLED:
                            SendReaderStatus(ReaderState.Enabled);
                            break;

                        case TORRADOR.Readers.FullPage.ReaderState.READER_DISABLED:
                            SendReaderStatus(ReaderState.Disabled);
                            break;

                        case TORRADOR.Readers.FullPage.ReaderState.READER_ASLEEP:
                            SendReaderStatus(ReaderState.Asleep);
                            break;

                        case TORRADOR.Readers.FullPage.ReaderState.READER_READING:
                            SendReaderStatus(ReaderState.ReadingData);
                            break;

                        case TORRADOR.Readers.FullPage.ReaderState.READER_ERRORED:
                            SendReaderStatus(ReaderState.Error);
                            break;

                        case TORRADOR.Readers.FullPage.ReaderState.READER_FATAL_ERRORED:
                            SendReaderStatus(ReaderState.Error);
                            break;

                        case TORRADOR.Readers.FullPage.ReaderState.READER_NOT_INITIALISED:
                            SendReaderStatus(ReaderState.Shutdown);
                            break;

                        case TORRADOR.Readers.FullPage.ReaderState.READER_SUSPENDED:
                            SendReaderStatus(ReaderState.Suspended);
                            break;
                    }
                    break;

                case EventCode.DOC_ON_WINDOW:
                    // Panels are notified in PanelManager enumeration order; the event reaches the
                    // interface only after all of them return.
                    foreach (var kvp in CoreManager.Instance.PanelManager)
                    {
                        kvp.Value.OnDocFound();
                    }
                    break;

                case EventCode.START_OF_DOCUMENT_DATA:
                    {
                        // Scoped in braces so lCM stays local to this case.
                        var lCM = CoreManager.Instance;
                        foreach (var kvp in CoreManager.Instance.PanelManager)
                        {
                            kvp.Value.OnStartOfDocumentData();
                        }

                        // increment the image index
                        if ((SaveImages)lCM.GetConfig(ConfigSetting.SaveImages) == SaveImages.SaveAll)
                        {
                            // This runs once per document when the configured mode is SaveAll.
                            // For example, index 4 becomes 5 before this document's data
                            // arrives, and the SaveIterative methods then prefix its files with
                            // 005.
                            lCM.SetConfig(ConfigSetting.LastSaveImagesIndex, (int)lCM.GetConfig(ConfigSetting.LastSaveImagesIndex) + 1);
                        }
                    }
                    break;

                case EventCode.END_OF_DOCUMENT_DATA:
                    foreach (var kvp in CoreManager.Instance.PanelManager)
                    {
                        kvp.Value.OnEndOfDocumentData();
                    }
                    break;

                case EventCode.START_OF_SWIPE_DATA:
                    foreach (var kvp in CoreManager.Instance.PanelManager)
                    {
                        kvp.Value.OnStartOfSwipeData();
                    }
                    break;

                case EventCode.END_OF_SWIPE_DATA:
                    foreach (var kvp in CoreManager.Instance.PanelManager)
                    {
                        kvp.Value.OnEndOfSwipeData();
                    }
                    break;

                case EventCode.UHF_READ_COMPLETE:
                    foreach (var kvp in CoreManager.Instance.PanelManager)
                    {
                        kvp.Value.OnUHFComplete();
                    }
                    break;

                case EventCode.RFID_COMPLETE:
                    foreach (var kvp in CoreManager.Instance.PanelManager)
                    {
                        kvp.Value.OnUHFComplete();
                    }
                    break;
            } // switch

            // Send callback to interface
            CoreManager.Instance.InterfaceCallback(new InterfaceEventArgs(TaskType.ReaderEvent, aEventType));
        } // EventCallback

        /// <summary>
        /// Same marshalling as the event helper, again with no try/catch around Invoke.
        /// </summary>
        public void ErrorCallbackThreadHelper(ErrorCode aErrorCode, string aErrorMessage)
        {
            // make sure on the correct thread
            if (prThreadHelper.InvokeRequired)
            {
                prThreadHelper.Invoke(new ErrorDelegate(ErrorCallback), new object[] { aErrorCode, aErrorMessage });
            }
            else
            {
                ErrorCallback(aErrorCode, aErrorMessage);
            }
        } // ErrorCallbackThreadHelper

        /// <summary>
        /// Passes SDK errors on to the ErrorManager. ERROR_READER_NOT_CONNECTED gets a user-facing
        /// message instead of the SDK text, other codes keep their message, and errors arriving
        /// after Deinitialise are dropped.
        /// </summary>
        public void ErrorCallback(ErrorCode aErrorCode, string aErrorMessage)
        {
            // return if about to destruct
            if (prIsDestructing)
                return;

            // scan for any errors we should intercept
            switch (aErrorCode)
            {
                case ErrorCode.ERROR_READER_NOT_CONNECTED:
                    aErrorMessage = "No 3M Reader was detected, if one is attached to your system, please check it has been powered on.";
                    break;
            }

            ErrorManager.Instance.FireReaderError(aErrorCode, aErrorMessage);
        } // ErrorCallback

        /// <summary>
        /// The out buffer cannot cross Invoke directly. It is placed in an object array, Invoke
        /// passes that array to CertificateCallback, and the third element, updated by the by-ref
        /// call, is read back afterwards.
        /// </summary>
        public bool CertificateCallbackThreadHelper(byte[] aCertIdentifier, CertType aCertType, out byte[] aCertBuffer)
        {
            // make sure on the correct thread
            if (prThreadHelper.InvokeRequired)
            {
                // Starts as null in the array; the slot is replaced by whatever
                // CertificateCallback assigns.
                aCertBuffer = null;
                object[] lParams = new object[] { aCertIdentifier, aCertType, aCertBuffer };

                // call the GUI-thread version of this function to get the user input
                bool lRes = (bool)prThreadHelper.Invoke(new CertificateDelegate(CertificateCallback), lParams);

                // convert the cert buffer
                aCertBuffer = (byte[])lParams[2];

                // Returns false, normally with a null buffer, when the user cancels or the file
                // cannot be read.
                return lRes;
            }

            return CertificateCallback(aCertIdentifier, aCertType, out aCertBuffer);
        } // CertificateCallbackThreadHelper

        /// <summary>
        /// Asks the user for a certificate file in a modal dialog and returns its raw bytes. It
        /// runs on the helper control's thread, which the helper above ensures when the SDK calls
        /// from elsewhere.
        /// </summary>
        public bool CertificateCallback(byte[] aCertIdentifier, CertType aCertType, out byte[] aCertBuffer)
        {
            bool lFoundCert = false;

            // open a dialog box to ask the user for the location of this certificate
            OpenFileDialog lOpenFileDialog = new OpenFileDialog();

            // init certificate buffer
            aCertBuffer = null;

            // populate file dialog parameters
            lOpenFileDialog.Title = "Open external certificate: " + aCertType;
            // Starting folder for the dialog; RestoreDirectory puts the process's current
            // directory back after the dialog closes.
            lOpenFileDialog.InitialDirectory = "c:\\certs\\";
            // Two filters: certificate and key extensions first, selected by FilterIndex 1 because
            // the index is 1-based, then all files.
            lOpenFileDialog.Filter = "Certs and keys|*.cer;*.der;*.cvcert;*.pkcs8;*.bin|All files (*.*)|*.*";
            lOpenFileDialog.FilterIndex = 1;
            lOpenFileDialog.RestoreDirectory = true;

            if (lOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                //Get the path of specified file
                try
                {
                    Stream lSourceStream = null;

                    // OpenFile opens the chosen file for reading, and the buffer is sized to the
                    // stream's length so the whole file is read in one call.
                    if ((lSourceStream = lOpenFileDialog.OpenFile()) != null)
                    {
                        using (lSourceStream)
                        {
                            // Read the contents of the file into a stream
                            aCertBuffer = new byte[lSourceStream.Length];
                            lSourceStream.Read(aCertBuffer, 0, aCertBuffer.Length);
                        }

                        lFoundCert = true;
                    }
                }
                catch (Exception ex)
                {
                    // Read failures are shown to the user and give false rather than throwing back
                    // into the SDK.
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }

            lOpenFileDialog.Dispose();
            return lFoundCert;
        } // CertificateCallback

        public void EnablePlugins(List<string> aPluginList)
        {
            // Enables each named plugin in list order; the names are passed to the SDK as given.
            foreach (var lPlugin in aPluginList)
            {
                Reader.EnablePlugin(lPlugin, true);
            }
        } // EnablePlugins

        /// <summary>
        /// Same index walk as DisableAllPlugins, but it collects the names. An empty name at index
        /// 0 gives an empty list.
        /// </summary>
        public List<string> GetPluginList()
        {
            List<string> lPluginNameList = new List<string>();

            int lInd = 0;
            string lPluginName = "";
            // The first name is read before the loop so the condition can test it. With plugins A
            // and B, indexes 0 and 1 are added, and if index 2 yields an empty name the loop ends
            // with two entries.
            Reader.GetPluginName(ref lPluginName, lInd);

            while (lPluginName.Length > 0)
            {
                lInd++;
                lPluginNameList.Add(lPluginName);
                Reader.GetPluginName(ref lPluginName, lInd);
            }

            return lPluginNameList;
        } // GetPluginList

        public void ResetReader()
        {
            // Calls the SDK directly, with none of the destructing or serious-error checks used
            // elsewhere.
            Reader.Reset();
        }

        public void SetLoggingEnabled(bool aEnabled)
        {
            // The SDK log goes into the application's save area, separate from the folder used for
            // saved images.
            string lLogFilepath = Path.Combine(Utilities.GetSaveAreaLocation(), "ReaderExpo-SDK.log");
            Reader.EnableLogging(aEnabled, 5, -1, lLogFilepath);
            // The same flag switches both the SDK log and the core's LogManager, so the two are on
            // or off together.
            LogManager.Instance.SetEnabled(aEnabled);
        }

        /// <summary>
        /// Saves the current settings to the reader
        /// </summary>
        public void SaveReaderSettings()
        {
            // Same SDK call as SaveCurrentSettings, but without the prIsDestructing check.
            Reader.SaveSettings();
        }

        /// <summary>
        /// Resets the data-to-send part of the reader settings after each RESET_LOADED event. It
        /// does nothing after a serious error or when the settings cannot be read.
        /// </summary>
        private void ClearSettings()
        {
            // return if in serious error state
            if (prHasSeriousError)
                return;

            // get the current settings
            ReaderSettings lSettings;
            var lErr = Reader.GetSettings(out lSettings);

            if (lErr != ErrorCode.NO_ERROR_OCCURRED)
                return;

            // enable default features: send only data which is required (returns closest visual doc match index and progress %)
            lSettings.puDataToSend.send = DataSendSet.Flags.DOCMARKERS;
            lSettings.puDataToSend.special = 0;
            lSettings.puDataToSend.progress = 1;              // image progress data to be returned
            lSettings.puDataToSend.sendRear = 0;              // send front doc data
            lSettings.puDataToSend.imageFormat = ImageFormats.RTE_BMP;       // default image format is bgr

            // update the reader
            Reader.UpdateSettings(lSettings);
        } // ClearSettings

        /// <summary>
        /// Copies the current reader settings into prSavedSettings. Unlike ClearSettings, a read
        /// failure is reported as a reader error.
        /// </summary>
        private void StoreSettings()
        {
            // return if in serious error state
            if (prHasSeriousError)
                return;

            // get the settings from the reader
            var lErr = Reader.GetSettings(out prSavedSettings);

            if (lErr != ErrorCode.NO_ERROR_OCCURRED)
            {
                ErrorManager.Instance.FireReaderError(lErr, "Error while retrieving settings");
            }
        } // StoreSettings

        /// <summary>
        /// Writes contactless data as .BIN files: CD_SCDG1_FILE as SCDG1 and CD_SCDG2_FILE as SCDG2.
        /// Other data types, and SaveNone, write nothing. aData is cast to byte[], so these types
        /// must carry a byte array.
        /// </summary>
        private void HandleSaveBinaryFiles(DataType aDataType, object aData)
        {
            string lTempFileName = "";
            byte[] lBinaryData = null;

            bool nIsValidBinaryOutput = (prSaveImages != SaveImages.SaveNone);

            // if valid, check data type
            if (nIsValidBinaryOutput)
            {
                // check if this type of RFID data should be saved
                switch (aDataType)
                {
                    case DataType.CD_SCDG1_FILE:
                        lBinaryData = (byte[])aData;
                        lTempFileName = "SCDG1";

                        break;

                    case DataType.CD_SCDG2_FILE:
                        lBinaryData = (byte[])aData;
                        lTempFileName = "SCDG2";

                        break;

                    default:
                        // Any other data type clears the flag so the save step below is skipped.
                        nIsValidBinaryOutput = false;
                        break;
                }
            }

            // save data
            if (nIsValidBinaryOutput)
            {
                // do the save
                if (prSaveImages == SaveImages.SaveLast)
                    SaveLastBinary(lTempFileName, lBinaryData);
                else
                    SaveIterativeBinary(lTempFileName, lBinaryData);
            }
        } // HandleSaveBinaryFiles

        /// <summary>
        /// Writes the Codeline string to CODELINE.TXT, or to a file with an index prefix; other
        /// data types are ignored.
        /// </summary>
        private void HandleSaveTextFiles(DataType aDataType, object aData)
        {
            string lTempFileName = "";
            string lTempData = "";

            bool nIsValidTextOutput = (prSaveImages != SaveImages.SaveNone);

            // if valid, check data type
            if (nIsValidTextOutput)
            {
                    // check data type
                    switch (aDataType)
                    {
                        case DataType.CD_CODELINE:
                            lTempFileName = "CODELINE";
                            // A payload that is not a string becomes null here.
                            lTempData = aData as string;

                            break;

                        default:
                            nIsValidTextOutput = false;
                            break;
                    }
            }

            // save data
            if (nIsValidTextOutput)
            {
                // do the save
                if (prSaveImages == SaveImages.SaveLast)
                    SaveLastText(lTempFileName, lTempData);
                else
                    SaveIterativeText(lTempFileName, lTempData);
            }
        } // HandleSaveTextFiles

        /// <summary>
        /// Maps each image data type to a fixed base name and saves it as a bitmap. Null data and
        /// types not listed are skipped.
        /// </summary>
        private void HandleSaveImages(DataType aDataType, object aData)
        {
            string lTempFileName = "";

            bool nIsValidImageOutput = (prSaveImages != SaveImages.SaveNone);

            // data is not null
            nIsValidImageOutput = nIsValidImageOutput && (aData != null);

            // if valid, check data type
            if (nIsValidImageOutput)
            {
                // check if this image type should be saved
                switch (aDataType)
                {
                    case DataType.CD_IMAGEIR:
                        lTempFileName = "IMAGEIR";
                        break;

                    case DataType.CD_IMAGEIRREAR:
                        lTempFileName = "IMAGEIRREAR";
                        break;

                    case DataType.CD_IMAGEVIS:
                        lTempFileName = "IMAGEVIS";
                        break;

                    case DataType.CD_IMAGEVISREAR:
                        lTempFileName = "IMAGEVISREAR";
                        break;

                    case DataType.CD_IMAGEVIS_OVD1:
                        lTempFileName = "IMAGEVIS_OVD1";
                        break;

                    case DataType.CD_IMAGEVIS_OVD2:
                        lTempFileName = "IMAGEVIS_OVD2";
                        break;

                    case DataType.CD_IMAGEPHOTO:
                        lTempFileName = "IMAGEPHOTO";
                        break;

                    case DataType.CD_IMAGEUV:
                        lTempFileName = "IMAGEUV";
                        break;

                    case DataType.CD_IMAGEUVREAR:
                        lTempFileName = "IMAGEUVREAR";
                        break;

                    case DataType.CD_IMAGECOAXVIS:
                        lTempFileName = "IMAGECOAXVIS";
                        break;

                    case DataType.CD_IMAGECOAXIR:
                        lTempFileName = "IMAGECOAXIR";
                        break;

                    case DataType.CD_IMAGEBARCODE:
                        lTempFileName = "IMAGEBARCODE";
                        break;

                    case DataType.CD_IMAGEBARCODEREAR:
                        lTempFileName = "IMAGEBARCODEREAR";
                        break;

                    // CD_SCDG2_PHOTO is the only listed type whose data arrives as bytes
                    // rather than a Bitmap.
                    case DataType.CD_SCDG2_PHOTO:
                        lTempFileName = "SCDG2_PHOTO";
                        break;

                    default:
                        nIsValidImageOutput = false;
                        break;
                }
            }

            // save image
            if (nIsValidImageOutput)
            {
                // do the save
                if (prSaveImages == SaveImages.SaveLast)
                {
                    // This type carries raw JPEG bytes, so Utilities.ConvertBitmap turns it into a
                    // Bitmap first. The return skips the Bitmap cast below, which cannot cast a
                    // byte array.
                    if (aDataType == DataType.CD_SCDG2_PHOTO)
                    {
                        using (Bitmap lPhoto = Utilities.ConvertBitmap(aData as byte[]))
                        {
                            SaveLastImage(lTempFileName, lPhoto);
                        }
                        return;
                    }

                    // All other listed types are cast directly; a payload that is not a Bitmap
                    // throws InvalidCastException here.
                    SaveLastImage(lTempFileName, (Bitmap)aData);
                }
                else
                {
                    // SC2 Photo is a raw jpeg but we want a Bitmap
                    if (aDataType == DataType.CD_SCDG2_PHOTO)
                    {
                        using (Bitmap lPhoto = Utilities.ConvertBitmap(aData as byte[]))
                        {
                            SaveIterativeImage(lTempFileName, lPhoto);
                        }
                        return;
                    }

                    SaveIterativeImage(lTempFileName, (Bitmap)aData);
                }
            }
        } // HandleSaveImages

        /// <summary>
        /// Overwrites &lt;name&gt;.BIN in the save folder, for example SCDG1.BIN. If Path.Combine
        /// throws, a warning is raised and nothing is written.
        /// </summary>
        private void SaveLastBinary(object aFileName, byte[] aData)
        {
            string lPath = "";
            string lFilename = string.Format("{0}.BIN", aFileName);

            try
            {
                lPath = Path.Combine(prSaveImagesPath, lFilename);
            }
            catch (ArgumentException ex)
            {
                ErrorManager.Instance.FireError(MessageLevel.Warning, "Failed when seting path to save last text file", ex);
                return;
            }

            // Checking on every call recreates the folder if it was deleted or changed between
            // scans.
            if (!Directory.Exists(prSaveImagesPath))
            {
                Directory.CreateDirectory(prSaveImagesPath);
            }

            // FileMode.Create truncates any earlier file of the same name, so SaveLast keeps only
            // the latest read.
            using (var bw = new BinaryWriter(File.Open(lPath, FileMode.Create)))
            {
                // Write bytes from index 0 to the length of the byte array
                bw.Write(aData, 0, aData.Length);
            }
        } // SaveLastBinary

        /// <summary>
        /// Prefixes the file with the current LastSaveImagesIndex padded to three digits, so index
        /// 7 with SCDG2 gives 007-SCDG2.BIN. Indexes of 1000 or more print all their digits.
        /// </summary>
        private void SaveIterativeBinary(object aFileName, byte[] aData)
        {
            int lTempIndex = (int)CoreManager.Instance.GetConfig(ConfigSetting.LastSaveImagesIndex);

            // create file name & path
            string lFilename = string.Format("{0:000}-{1}.BIN", lTempIndex, aFileName);
            string lPath = "";

            try
            {
                lPath = Path.Combine(prSaveImagesPath, lFilename);
            }
            catch (ArgumentException ex)
            {
                // Unlike SaveLastBinary there is no return here: lPath stays empty, and the length
                // check below then skips the write.
                ErrorManager.Instance.FireError(MessageLevel.Warning, "Failed when setting path to save next text file", ex);
            }

            // if save area location doesn't exist, create it
            if (!Directory.Exists(prSaveImagesPath))
            {
                Directory.CreateDirectory(prSaveImagesPath);
            }

            // save the file
            if ((lPath.Length > 0) && (aData.Length > 0))
            {
                // Reached only with a non-empty path and data, so an empty payload creates no
                // file.
                using (var lBinaryWriter = new BinaryWriter(File.Open(lPath, FileMode.Create)))
                {
                    // Write bytes from index 0 to the length of the byte array
                    lBinaryWriter.Write(aData, 0, aData.Length);
                }
            }
        } // SaveIterativeBinary

        /// <summary>
        /// Text counterpart of SaveLastBinary, for example CODELINE.TXT, overwritten on each read.
        /// </summary>
        private void SaveLastText(object aTextFileName, string aTextData)
        {
            string lPath = "";
            string lFilename = string.Format("{0}.TXT", aTextFileName);

            try
            {
                lPath = Path.Combine(prSaveImagesPath, lFilename);
            }
            catch (ArgumentException ex)
            {
                ErrorManager.Instance.FireError(MessageLevel.Warning, "Failed when seting path to save last text file", ex);
                return;
            }

            if (!Directory.Exists(prSaveImagesPath))
            {
                Directory.CreateDirectory(prSaveImagesPath);
            }

            // StreamWriter(path) creates or overwrites the file and writes UTF-8 without a byte
            // order mark.
            using (StreamWriter sw = new StreamWriter(lPath))
            {
                sw.Write(aTextData);
            }
        } // SaveLastText

        /// <summary>
        /// Indexed text save. With index 12 the codeline goes to 012-CODELINE.TXT; empty text or a
        /// failed path writes nothing.
        /// </summary>
        private void SaveIterativeText(object aTextFileName, string aTextData)
        {
            int lTempIndex = (int)CoreManager.Instance.GetConfig(ConfigSetting.LastSaveImagesIndex);

            // create file name & path
            string lFilename = string.Format("{0:000}-{1}.TXT", lTempIndex, aTextFileName);
            string lPath = "";

            try
            {
                lPath = Path.Combine(prSaveImagesPath, lFilename);
            }
            catch (ArgumentException ex)
            {
                ErrorManager.Instance.FireError(MessageLevel.Warning, "Failed when setting path to save next text file", ex);
            }

            // if save area location doesn't exist, create it
            if (!Directory.Exists(prSaveImagesPath))
            {
                Directory.CreateDirectory(prSaveImagesPath);
            }

            // save the file
            if ((lPath.Length > 0) && (aTextData.Length > 0))
            {
                using (var lTextWriter = new StreamWriter(lPath))
                {
                    // Write text
                    lTextWriter.Write(aTextData);
                }
            }
        } // SaveIterativeText

        private void SaveLastImage(object aImageFileName, Bitmap aBitmap)
        {
            string lPath = "";

            // Both the extension and the format follow SaveImagesEncoding. JPEG gives .JPG, and
            // every other encoding gives .PNG, for example IMAGEVIS.PNG.
            var lImageEncoding = (ImageEncoding)CoreManager.Instance.GetConfig(ConfigSetting.SaveImagesEncoding);

            // create a filename with the extension based on encoding
            var lTempExt = lImageEncoding == ImageEncoding.JPEG ? "JPG" : "PNG";
            string lFilename = string.Format("{0}.{1}", aImageFileName, lTempExt);

            try
            {
                lPath = Path.Combine(prSaveImagesPath, lFilename);
            }
            catch (ArgumentException ex)
            {
                ErrorManager.Instance.FireError(MessageLevel.Warning, "Failed when seting path to save last image", ex);
                return;
            }

            if (!Directory.Exists(prSaveImagesPath))
            {
                Directory.CreateDirectory(prSaveImagesPath);
            }

            // Chosen by the same test as the extension, so the file's content matches its name.
            ImageFormat lFormat = lImageEncoding == ImageEncoding.JPEG ? ImageFormat.Jpeg : ImageFormat.Png;

            // Save replaces any earlier file of the same name.
            aBitmap.Save(lPath, lFormat);
        } // SaveLastImage

        /// <summary>
        /// Indexed image save. Index 3 with JPEG encoding turns IMAGEUV into 003-IMAGEUV.JPG. The
        /// index is read from config here; it is changed only on START_OF_DOCUMENT_DATA in
        /// EventCallback.
        /// </summary>
        private void SaveIterativeImage(object aImageFileName, Bitmap aBitmap)
        {
            int lTempIndex = (int)CoreManager.Instance.GetConfig(ConfigSetting.LastSaveImagesIndex);
            ImageEncoding lImageEncoding = (ImageEncoding)CoreManager.Instance.GetConfig(ConfigSetting.SaveImagesEncoding);

            // create a filename with the extension based on encoding
            string lTempExt = lImageEncoding == ImageEncoding.JPEG ? "JPG" : "PNG";

            // create file name & path
            string lFilename = string.Format("{0:000}-{1}.{2}", lTempIndex, aImageFileName, lTempExt);
            string lPath = "";

            try
            {
                lPath = Path.Combine(prSaveImagesPath, lFilename);
            }
            catch (ArgumentException ex)
            {
                ErrorManager.Instance.FireError(MessageLevel.Warning, "Failed when setting path to save next image", ex);
            }

            // if save area location doesn't exist, create it
            if (!Directory.Exists(prSaveImagesPath))
            {
                Directory.CreateDirectory(prSaveImagesPath);
            }

            // save the file
            if (lPath.Length > 0)
            {
                // Chosen by the same test as the extension, so the content matches the .JPG or
                // .PNG name.
                ImageFormat lFormat = lImageEncoding == ImageEncoding.JPEG ? ImageFormat.Jpeg : ImageFormat.Png;

                aBitmap.Save(lPath, lFormat);
            }
        } // SaveIterativeImage

        /// <summary>
        /// Saves the SDK state before the system suspends and restores it after resume, so a reader
        /// that was Enabled before sleep is Enabled again.
        /// </summary>
        void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    // wait five seconds to give reader a chance to initialise
                    Thread.Sleep(5000);
                    // Restores the state captured at Suspend, or Enabled if no Suspend was seen
                    // since start-up.
                    Reader.SetState(prPreviousState, true);
                    break;
                case PowerModes.Suspend:
                    // get the current state so we can restore it
                    var lState = Reader.GetState();
                    // Stored before any change so that Resume can put it back.
                    prPreviousState = lState;

                    switch (lState)
                    {
                        // States in which the reader is not running, or is already suspended, are
                        // left alone.
                        case TORRADOR.Readers.FullPage.ReaderState.READER_TERMINATED:
                        case TORRADOR.Readers.FullPage.ReaderState.READER_ERRORED:
                        case TORRADOR.Readers.FullPage.ReaderState.READER_NOT_INITIALISED:
                        case TORRADOR.Readers.FullPage.ReaderState.READER_SUSPENDED:
                            // do nothing
                            break;
                        default:
                            // suspend the reader so it's responsive when we come back
                            var lErr = Reader.SetState(TORRADOR.Readers.FullPage.ReaderState.READER_SUSPENDED, true);

                            // Polls every 10 ms until the SDK reports a state different from the
                            // one captured. This holds this handler until the reader has reacted
                            // to the Suspended request, unless the reader refused it.
                            while (lErr == ErrorCode.NO_ERROR_OCCURRED && lState == prPreviousState)
                            {
                                Thread.Sleep(10);
                                lState = Reader.GetState();
                            }
                            break;
                    }
                    break;
            } // switch
        } // OnPowerModeChanged

        #endregion
    } // ReaderManager
} // ReaderExpoCore.Source.Reader
