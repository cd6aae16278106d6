using System.Globalization;
using System.Resources;
using ReaderExpoCore.Source.Utils;
using Xunit;

namespace ReaderExpo.Tests
{
    [Collection("Program")]
    public class LabelTests
    {
        private class Labels : ResourceManager
        {
            public override string GetString(string aName, CultureInfo aCulture)
            {
                return aName == "CodelinePanel" ? "Codeline panel" : null;
            }
        }

        [Fact]
        public void EnumLabelsComeFromTheResourceManagerElseFromTheMemberName()
        {
            Assert.Equal("Codeline", new EnumContainer(typeof(PanelType), PanelType.Codeline).ToString());
            Utilities.SetResourceManager(new Labels(), CultureInfo.InvariantCulture);
            try
            {
                Assert.Equal("Codeline panel", new EnumContainer(typeof(PanelType), PanelType.Codeline).ToString());
                Assert.Equal("VisibleImage", new EnumContainer(typeof(PanelType), PanelType.VisibleImage).ToString());
            }
            finally
            {
                Utilities.SetResourceManager(null, null);
            }
        }
    }
}
