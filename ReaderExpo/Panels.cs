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

    /// <summary>
    /// Shows the data of one feature in one control that fills the panel; cleared with the panel.
    /// </summary>
    public abstract class ReaderDataPanel<TContent> : FloatingPanel where TContent : Control, new()
    {
        private readonly TContent prContent = new TContent();

        protected ReaderDataPanel(PanelType aPanel, string aCaption, FeatureType aFeature)
            : base(new EnumContainer(typeof(PanelType), aPanel), aCaption, Capability.Resizable,
                   new EnumContainer[] { new EnumContainer(typeof(FeatureType), aFeature) })
        {
            prContent.Dock = DockStyle.Fill;
            ContentArea.Controls.Add(prContent);
        }

        protected TContent Content { get { return prContent; } }

        /// <summary> Shows the data, or nothing for null. </summary>
        protected abstract void Show(object aData);

        public override void ProcessData(ReaderData aData)
        {
            Show(aData.Data);
        }

        public override void ClearContent()
        {
            base.ClearContent();
            Show(null);
        }
    }

    /// <summary> Shows the codeline read. </summary>
    public class CodelinePanel : ReaderDataPanel<Label>
    {
        public CodelinePanel() : base(PanelType.Codeline, "Codeline", FeatureType.Codeline)
        {
            Content.Font = new Font(FontFamily.GenericMonospace, 9F);
        }

        public string Codeline { get { return Content.Text; } }

        protected override void Show(object aData)
        {
            Content.Text = aData as string;
        }
    }

    /// <summary> Shows the visible image read. </summary>
    public class VisibleImagePanel : ReaderDataPanel<PictureBox>
    {
        public VisibleImagePanel() : base(PanelType.VisibleImage, "Visible image", FeatureType.VisibleImage)
        {
            Content.SizeMode = PictureBoxSizeMode.Zoom;
        }

        public Image Image { get { return Content.Image; } }

        protected override void Show(object aData)
        {
            Content.Image = aData as Image;
        }
    }
}
