/*
 * Base panel for reader data displays that times each read from its first data to its end and
 * shows the elapsed seconds. The reader callbacks drive one start/stop pair. A document read
 * starts timing on OnDocFound and stops on OnEndOfDocumentData, while a swipe starts and stops on
 * its own start and end callbacks. ReceiveDataEvent can also stop timing early once a derived
 * panel reports that all data has arrived. A started flag shared by StartDataTimer and
 * StopDataTimer makes repeated starts or stops harmless. When the stop event has a subscriber,
 * that subscriber shows the time; otherwise the panel writes it into its own sub caption.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using TORRADOR.Readers.FullPage;
using ReaderExpoCore.Source.FloatingWindow;
using ReaderExpoCore.Source.Reader;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpoCore.Source.FloatingPanel
{
    /// <summary>
    /// The base reader callbacks are what start and stop the timer, so a derived override that does
    /// not call its base version leaves timing untouched for that step.
    /// </summary>
    public class FloatingPanel : FloatingWindow.FloatingWindow
    {
        #region Members
        /// <summary>
        /// Event handler for starting the data timer
        /// Starts when document or swipe data arrives
        /// </summary>
        public event EventHandler<DataTimerEventArgs> OnStartDataTimer;

        /// <summary>
        /// Event handler for stopping data timer
        /// </summary>
        public event EventHandler<DataTimerEventArgs> OnStopDataTimer;

        /// <summary>
        /// Designer container, never assigned here, so Dispose skips it while it is null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Kept as the whole container rather than an int so PanelID still exposes the member name
        /// and label; the base class receives only its integer value.
        /// </summary>
        private EnumContainer prPanelID;
        /// <summary>
        /// Holds a copy made from the constructor array, so later changes to that array do not
        /// reach this list; the setter instead stores the caller's own list object.
        /// </summary>
        private List<EnumContainer> prRequiredFeatures;
        /// <summary>
        /// One stopwatch is reused for every read: each start calls Reset before Start, so
        /// ElapsedMilliseconds covers only the latest read.
        /// </summary>
        private Stopwatch prDataStopwatch;

        /// <summary>
        /// Marks whether or not the data timer has already been started
        /// Prevents multiple timer starts
        /// </summary>
        private bool prDataTimerStarted;
        #endregion
        #region Constructors

        /// <summary>
        /// Managed components are released only when disposing is true, meaning a call from Dispose
        /// rather than from the finalizer; the base class then cleans up its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout of the base HeaderArea and Main areas and of the panel is suspended while scaling
        /// is set, then resumed without forcing a layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.HeaderArea.SuspendLayout();
            this.Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // FloatingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "FloatingPanel";
            this.HeaderArea.ResumeLayout(false);
            this.Main.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aPanelID">Panel ID for this FP, value typically obtained from FloatingPanelType.Panel ID</param>
        /// <param name="aCaption">The Caption of this FP</param>
        /// <param name="aCapabilities">Valid FP Capabilities</param>
        /// <param name="aFeatures">Feature requirements</param>
        public FloatingPanel(EnumContainer aPanelID, string aCaption, Capability aCapabilities, EnumContainer[] aFeatures)
            : base(aPanelID, aCaption, aCapabilities | Capability.ShowSubCaption)
        {
            // The base call above passes the ID through EnumContainer's implicit int conversion,
            // which gives 0 for null. It always adds ShowSubCaption, because the elapsed time is
            // shown in the sub caption.
            prPanelID = aPanelID;
            InitializeComponent();
            // aFeatures must not be null, because the List constructor throws
            // ArgumentNullException for a null array.
            prRequiredFeatures = new List<EnumContainer>(aFeatures);

            // The stopwatch is created only in this constructor; the parameterless one leaves it
            // null, so the timer methods need a panel built through this constructor.
            prDataStopwatch = new Stopwatch();
            prDataTimerStarted = false;
        }

        ///  <summary>
        ///  Constructor
        /// </summary>
        public FloatingPanel()
        {
            InitializeComponent();
        }
        #endregion
        #region Properties

        /// <summary>
        /// Get Floating Panel ID
        /// </summary>
        public EnumContainer PanelID
        {
            get
            {
                return prPanelID;
            }
        }

        /// <summary>
        /// Get/Set the Required Features
        /// </summary>
        public List<EnumContainer> RequiredFeatures
        {
            get
            {
                return prRequiredFeatures;
            }
            set
            {
                prRequiredFeatures = value;
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Executed when this FP is activated
        /// </summary>
        public override void OnActivation()
        {
            base.OnActivation();
            // Clears any elapsed-time text left from the previous read when the panel is activated
            // again.
            this.SubCaption = "";
        }
        
        /// <summary>
        /// Executed when the Reader Finds in Document Mode
        /// </summary>
        public virtual void OnDocFound()
        {
            // For documents, timing starts when the document is found, not when its data begins,
            // so the gap before the first data is part of the measured time.
            StartDataTimer();
        }

        /// <summary>
        /// Call when Reader Receives Start of Document Data
        /// </summary>
        public virtual void OnStartOfDocumentData()
        {
            ClearContent();
        }

        /// <summary>
        /// Call when Reader receives End of Document Data
        /// </summary>
        public virtual void OnEndOfDocumentData()
        {
            StopDataTimer();
        }

        /// <summary>
        /// Call when Reader receives Start of Swipe Data
        /// </summary>
        public virtual void OnStartOfSwipeData()
        {            
            // Swipes have no separate found callback, so the start of swipe data both clears the
            // panel and starts the timer.
            ClearContent();
            StartDataTimer();
        }

        /// <summary>
        /// Call when Reader receives End of Swipe Data
        /// </summary>
        public virtual void OnEndOfSwipeData()
        {
            StopDataTimer();
        }

        /// <summary>
        /// Call when Reader receives End of UHF Reader Data
        /// </summary>
        public virtual void OnUHFComplete()
        {
        }

        /// <summary>
        /// Returns a boolean indicating whether or not all the data has been received for this FP
        /// </summary>
        /// <returns>True/False - All Complete</returns>
        public virtual bool IsAllDataReceived()
        {
            // The base panel never reports completion, so unless a derived class overrides this,
            // only the end-of-data callbacks stop the timer.
            return false;
        }

        /// <summary>
        /// Call when this FP receives data from the reader
        /// </summary>
        /// <param name="aData">Data from Reader</param>
        public void ReceiveDataEvent(ReaderExpoCore.Source.Reader.ReaderData aData)
        {
            //Process incoming data
            ProcessData(aData);

            //If all data has been received Stop the timer
            if (IsAllDataReceived())
            {
                // Because stopping is guarded by the started flag, a later end-of-data callback
                // after this early stop does nothing.
                StopDataTimer();
            }            
        }

        /// <summary>
        /// Default implementation or calling derived to process incoming data from reader
        /// </summary>
        /// <param name="aData">Reader Data from Reader</param>
        public virtual void ProcessData(ReaderExpoCore.Source.Reader.ReaderData aData)
        {            
        }

        /// <summary>
        /// Default implementation for grabbing settings desired by this FP from the reader, 
        /// calls implementation on derived classes
        /// </summary>
        /// <param name="aSettings">Settings object which is populated by extract</param>
        public virtual void ExtractReaderSettings(ref ReaderSettings aSettings)
        {
        }
        
        /// <summary>
        /// Called when the FP must start the data timer        
        /// </summary>
        protected void StartDataTimer()
        {
            // A second start during the same read neither resets the stopwatch nor fires the event
            // again, so the time still counts from the first start.
            if (!prDataTimerStarted)
            {
                //Set the timer started boolean
                prDataTimerStarted = true;

                //Clear the sub caption
                this.SubCaption = "";

                //Reset and start the stopwatch
                prDataStopwatch.Reset();
                prDataStopwatch.Start();

                //Fire the OnStartDataTimer event
                if (this.OnStartDataTimer != null)
                {
                    DataTimerEventArgs eventData = new DataTimerEventArgs();
                    // The event carries the panel's own Stopwatch object rather than a snapshot,
                    // so a handler can read it while it runs and sees it stop later.
                    eventData.StopWatch = this.prDataStopwatch;
                    this.OnStartDataTimer(this, eventData);
                }
            }
        }

        /// <summary>
        /// Called when the FP must stop the data timer
        /// </summary>
        protected void StopDataTimer()
        {
            //Stop the timer if it is started
            if(prDataTimerStarted)
            {
                //Set the timer started boolea
                prDataTimerStarted = false;

                //Stop the stopwatch
                prDataStopwatch.Stop();

                //Fire the OnStopDataTimer event
                if (this.OnStopDataTimer != null)
                {
                    // With a stop subscriber, the handler owns the display and the sub caption
                    // keeps the empty text set at start. Without one, the else branch writes
                    // seconds rounded to two places: 1234 ms gives 1.234, and the text "1.23
                    // Seconds".
                    DataTimerEventArgs eventData = new DataTimerEventArgs();
                    eventData.StopWatch = this.prDataStopwatch;
                    this.OnStopDataTimer(this, eventData);
                }
                else
                {
                    //If no timer display preset
                    //update the sub caption manually
                    SubCaption = string.Format("{0} Seconds", Math.Round((double)prDataStopwatch.ElapsedMilliseconds / 1000, 2));
                }
            }
        }
        #endregion
    }
}
