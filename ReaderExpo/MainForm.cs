using System;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using ReaderExpoCore.Source;
using ReaderExpoCore.Source.FloatingPanel;
using ReaderExpoCore.Source.Interface;
using ReaderExpoCore.Source.Reader;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpo
{
    /// <summary>
    /// The main window: a container panel the core draws its floating panels into, and a status line.
    /// Once shown it creates the core, which starts the reader and calls OnInit when the reader is up.
    /// </summary>
    public class MainForm : Form
    {
        private readonly ProgramSettings prSettings = new ProgramSettings();

        public MainForm()
        {
            Text = "ReaderExpo";
            ClientSize = new Size(1024, 700);
            KeyPreview = true;

            ContainerPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            StatusLine = new StatusStrip();
            ReaderStatus = new ToolStripStatusLabel("Reader: Shutdown");
            ReaderEvent = new ToolStripStatusLabel();
            ReadProgress = new ToolStripStatusLabel();
            Message = new ToolStripStatusLabel();
            StatusLine.Items.AddRange(new ToolStripItem[] { ReaderStatus, ReaderEvent, ReadProgress, Message });

            Controls.Add(ContainerPanel);
            Controls.Add(StatusLine);
        }

        public Panel ContainerPanel { get; private set; }
        public StatusStrip StatusLine { get; private set; }
        public ToolStripStatusLabel ReaderStatus { get; private set; }
        public ToolStripStatusLabel ReaderEvent { get; private set; }
        public ToolStripStatusLabel ReadProgress { get; private set; }
        public ToolStripStatusLabel Message { get; private set; }
        public ProgramSettings Settings { get { return prSettings; } }

        protected override void OnLoad(EventArgs aEventArgs)
        {
            base.OnLoad(aEventArgs);
            Utilities.SetResourceManager(new ResourceManager("ReaderExpo.Labels", typeof(MainForm).Assembly), CultureInfo.CurrentUICulture);
            ErrorManager.Instance.ErrorEvent += e => ShowStatus(Message, e.ErrorMessage);
            CoreManager.CreateInstance(this, ContainerPanel, OnInterface, OnInit, prSettings.Get, prSettings.Set, OnSchemeInit);
        }

        protected override void OnFormClosing(FormClosingEventArgs aEventArgs)
        {
            CoreManager.Instance.Deinitialise();
            base.OnFormClosing(aEventArgs);
        }

        /// <summary>
        /// The reader is up and the core's managers exist: build the features, hand the settings to
        /// the core, load the schemes, show the last one used (else the first), then enable the reader.
        /// </summary>
        private void OnInit()
        {
            CoreManager lCore = CoreManager.Instance;
            KeyDown += lCore.KeyDownEventHandler;
            lCore.FeatureManager.BuildFeatures(typeof(FeatureType));

            lCore.ReaderManager.EnableSaveImages((SaveImages)prSettings.Get(ConfigSetting.SaveImages));
            lCore.ReaderManager.SetSaveImageLocation(prSettings.SaveLocation);
            lCore.ReaderManager.SetLoggingEnabled((bool)prSettings.Get(ConfigSetting.LoggingEnabled));

            lCore.SchemeManager.LoadSchemes(false);
            string lScheme = (string)prSettings.Get(ConfigSetting.LastUserScheme);
            if (!lCore.SchemeManager.HasScheme(lScheme) && lCore.SchemeManager.SchemeNames.Count > 0)
            {
                lScheme = lCore.SchemeManager.SchemeNames[0];
            }
            if (lCore.SchemeManager.ShowScheme(lScheme))
            {
                prSettings.Set(ConfigSetting.LastUserScheme, lScheme);
            }
            BeginInvoke(new Action(EnableReader));
        }

        /// <summary>
        /// Runs once the init callback has returned: the reader may raise its state change within
        /// the call, and the core would take it for the end of its start-up again.
        /// </summary>
        private void EnableReader()
        {
            CoreManager.Instance.ReaderManager.ChangeReaderState(ReaderExpoCore.Source.Reader.ReaderState.Enabled);
        }

        /// <summary> A scheme's panel managers exist: give each the program's panels, and take the keys. </summary>
        private void OnSchemeInit(string aSchemeName)
        {
            foreach (FloatingPanelManager lManager in CoreManager.Instance.PanelManager.Values)
            {
                foreach (FloatingPanel lPanel in FloatingPanelManager.BuildPanels(typeof(PanelType)))
                {
                    lManager.AddPanel(lPanel);
                }
            }
            // Under Mono a control that the last scheme removed (its tabs) keeps the keys: the main
            // window takes them back.
            Focus();
        }

        private void OnInterface(InterfaceEventArgs aEventArgs)
        {
            switch (aEventArgs.Task)
            {
                case TaskType.ReaderStatus:
                    ShowStatus(ReaderStatus, "Reader: " + aEventArgs.Data);
                    break;
                case TaskType.ReaderEvent:
                    ShowStatus(ReaderEvent, aEventArgs.Data.ToString());
                    break;
                case TaskType.ReadProgress:
                    ShowStatus(ReadProgress, string.Format("Read {0:0}%", aEventArgs.Data));
                    break;
            }
        }

        /// <summary> The core calls from the reader's and its timers' threads too. </summary>
        private void ShowStatus(ToolStripStatusLabel aLabel, string aText)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => aLabel.Text = aText));
            }
            else
            {
                aLabel.Text = aText;
            }
        }
    }
}
