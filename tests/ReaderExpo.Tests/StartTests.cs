using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ReaderExpo.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowHoldsTheContainerPanelTheCoreDrawsInto()
        {
            using (var lForm = new MainForm())
            {
                Assert.Same(lForm, lForm.ContainerPanel.Parent);
                Assert.Equal(DockStyle.Fill, lForm.ContainerPanel.Dock);
                Assert.Contains(lForm.StatusLine, lForm.Controls.Cast<Control>());
            }
        }
    }
}
