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
        private readonly Panel prContainerPanel = new Panel();
        private readonly StatusStrip prStatusLine = new StatusStrip();
        private readonly ToolStripStatusLabel prReaderStatus = new ToolStripStatusLabel("Reader: Shutdown");
        private readonly ToolStripStatusLabel prReaderEvent = new ToolStripStatusLabel();
        private readonly ToolStripStatusLabel prReadProgress = new ToolStripStatusLabel();
        private readonly ToolStripStatusLabel prMessage = new ToolStripStatusLabel();

        public MainForm()
        {
            Text = "ReaderExpo";
            ClientSize = new Size(1024, 700);
            KeyPreview = true;

            prContainerPanel.Dock = DockStyle.Fill;
            prContainerPanel.AutoScroll = true;
            prStatusLine.Items.AddRange(new ToolStripItem[] { prReaderStatus, prReaderEvent, prReadProgress, prMessage });

            Controls.Add(prContainerPanel);
            Controls.Add(prStatusLine);
        }

        public Panel ContainerPanel { get { return prContainerPanel; } }
        public ToolStripStatusLabel ReaderStatus { get { return prReaderStatus; } }
        public ToolStripStatusLabel ReaderEvent { get { return prReaderEvent; } }
        public ToolStripStatusLabel ReadProgress { get { return prReadProgress; } }
        public ProgramSettings Settings { get { return prSettings; } }

        protected override void OnLoad(EventArgs aEventArgs)
        {
            base.OnLoad(aEventArgs);
            Utilities.SetResourceManager(new ResourceManager("ReaderExpo.Labels", typeof(MainForm).Assembly), CultureInfo.CurrentUICulture);
            ErrorManager.Instance.ErrorEvent += OnError;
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

        private void OnError(ErrorEventArgs aEventArgs)
        {
            ShowStatus(prMessage, aEventArgs.ErrorMessage);
        }

        private void OnInterface(InterfaceEventArgs aEventArgs)
        {
            switch (aEventArgs.Task)
            {
                case TaskType.ReaderStatus:
                    ShowStatus(prReaderStatus, "Reader: " + aEventArgs.Data);
                    break;
                case TaskType.ReaderEvent:
                    ShowStatus(prReaderEvent, aEventArgs.Data.ToString());
                    break;
                case TaskType.ReadProgress:
                    ShowStatus(prReadProgress, string.Format("Read {0:0}%", aEventArgs.Data));
                    break;
            }
        }

        /// <summary> The core calls from the reader's and its timers' threads too. </summary>
        private void ShowStatus(ToolStripStatusLabel aLabel, string aText)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<ToolStripStatusLabel, string>(ShowStatus), aLabel, aText);
            }
            else
            {
                aLabel.Text = aText;
            }
        }
    }
}
