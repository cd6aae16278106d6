/*
 * Checks the program's state right after the fixture has started it, and after a sample document
 * has been read. The first test expects one scheme named "Document", whose group shows Codeline
 * and VisibleImage panels, an enabled reader and a saved user scheme file. The second feeds the
 * fixture's sample codeline and image and expects them in those two panels.
 */
using System.IO;
using System.Linq;
using ReaderExpoCore.Source.FloatingPanel;
using TORRADOR.Readers.FullPage;
using Xunit;

namespace ReaderExpo.Tests
{
    [Collection("Program")]
    public class StartTests
    {
        private readonly ProgramFixture prProgram;

        public StartTests(ProgramFixture aProgram) { prProgram = aProgram; }

        [Fact]
        public void StartShowsTheDefaultSchemeWithItsPanelsAndEnablesTheReader()
        {
            prProgram.On(() =>
            {
                Assert.Equal(new[] { "Document" }, prProgram.Core.SchemeManager.SchemeNames);
                FloatingPanelManager lPanels = prProgram.Core.PanelManager["Document"];
                Assert.Equal(new[] { "Codeline", "VisibleImage" }, lPanels.ActivePanels.Select(p => p.EnumValue));
                Assert.True(lPanels.GetPanel(lPanels.ActivePanels[0]).Visible);
                Assert.Equal("Reader: Enabled", prProgram.Form.ReaderStatus.Text);
                // Both active panels of the one group are placed directly in the container panel,
                // not in tabs.
                Assert.Equal(2, prProgram.Form.ContainerPanel.Controls.OfType<FloatingPanel>().Count());
            });
            // The user scheme file is checked outside On, because it is a plain file read once
            // start-up has written it.
            Assert.True(File.Exists(Path.Combine(prProgram.Folder, "config", "UserSchemes.xml")));
        }

        [Fact]
        public void ReadDocumentShowsItsCodelineAndVisibleImageInThePanels()
        {
            prProgram.Read("CD_CODELINE.txt", ProgramFixture.Sample("CD_CODELINE.txt"),
                           "CD_IMAGEVIS.png", ProgramFixture.Sample("CD_IMAGEVIS.png"));

            prProgram.On(() =>
            {
                FloatingPanelManager lPanels = prProgram.Core.PanelManager["Document"];
                // ActivePanels keeps the scheme's order, so index 0 is the codeline panel and
                // index 1 is the image panel, as the first test shows.
                var lCodeline = (CodelinePanel)lPanels.GetPanel(lPanels.ActivePanels[0]);
                var lImage = (VisibleImagePanel)lPanels.GetPanel(lPanels.ActivePanels[1]);
                Assert.Equal(File.ReadAllText(ProgramFixture.Sample("CD_CODELINE.txt")), lCodeline.Codeline);
                Assert.Equal(420, lImage.Image.Width);
                // After a read, the codeline panel's sub-caption ends with " Seconds"; only that
                // ending is checked, since the figure before it varies.
                Assert.EndsWith(" Seconds", lCodeline.SubCaption);
            });
        }
    }
}
