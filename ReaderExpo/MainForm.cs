using System.Drawing;
using System.Windows.Forms;

namespace ReaderExpo
{
    /// <summary>
    /// The main window: a container panel the core draws its floating panels into, and a status line.
    /// </summary>
    public class MainForm : Form
    {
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
            StatusLine.Items.AddRange(new ToolStripItem[] { ReaderStatus, ReaderEvent, ReadProgress });

            Controls.Add(ContainerPanel);
            Controls.Add(StatusLine);
        }

        public Panel ContainerPanel { get; private set; }
        public StatusStrip StatusLine { get; private set; }
        public ToolStripStatusLabel ReaderStatus { get; private set; }
        public ToolStripStatusLabel ReaderEvent { get; private set; }
        public ToolStripStatusLabel ReadProgress { get; private set; }
    }
}
