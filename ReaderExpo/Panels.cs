using System.Drawing;
using System.Windows.Forms;
using ReaderExpoCore.Source.FloatingPanel;
using ReaderExpoCore.Source.FloatingWindow;
using ReaderExpoCore.Source.Reader;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpo
{
    /// <summary>
    /// The panels the program offers; FloatingPanelManager.BuildPanels creates one of each.
    /// </summary>
    public enum PanelType
    {
        [InstanceData(typeof(CodelinePanel)), LocalisedStringRef("CodelinePanel")]
        Codeline,
        [InstanceData(typeof(VisibleImagePanel)), LocalisedStringRef("VisibleImagePanel")]
        VisibleImage
    }

    /// <summary> Shows the codeline read. </summary>
    public class CodelinePanel : FloatingPanel
    {
        private readonly Label prCodeline = new Label { Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9F) };

        public CodelinePanel()
            : base(new EnumContainer(typeof(PanelType), PanelType.Codeline), "Codeline", Capability.Resizable,
                   new[] { new EnumContainer(typeof(FeatureType), FeatureType.Codeline) })
        {
            ContentArea.Controls.Add(prCodeline);
        }

        public string Codeline { get { return prCodeline.Text; } }

        public override void ProcessData(ReaderData aData)
        {
            prCodeline.Text = aData.Data as string;
        }

        public override void ClearContent()
        {
            base.ClearContent();
            prCodeline.Text = "";
        }
    }

    /// <summary> Shows the visible image read. </summary>
    public class VisibleImagePanel : FloatingPanel
    {
        private readonly PictureBox prImage = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

        public VisibleImagePanel()
            : base(new EnumContainer(typeof(PanelType), PanelType.VisibleImage), "Visible image", Capability.Resizable,
                   new[] { new EnumContainer(typeof(FeatureType), FeatureType.VisibleImage) })
        {
            ContentArea.Controls.Add(prImage);
        }

        public Image Image { get { return prImage.Image; } }

        public override void ProcessData(ReaderData aData)
        {
            prImage.Image = aData.Data as Image;
        }

        public override void ClearContent()
        {
            base.ClearContent();
            prImage.Image = null;
        }
    }
}
