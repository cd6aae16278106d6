using ReaderExpoCore.Source.Utils;
using Xunit;

namespace ReaderExpo.Tests
{
    [Collection("Program")]
    public class LabelTests
    {
        private enum Unlabelled
        {
            [LocalisedStringRef("NotAmongTheLabels")]
            Plain
        }

        public LabelTests(ProgramFixture aProgram) { }

        [Fact]
        public void EnumLabelsComeFromTheProgramsLabelsElseFromTheMemberName()
        {
            Assert.Equal("Visible image", new EnumContainer(typeof(PanelType), PanelType.VisibleImage).ToString());
            Assert.Equal("Visible image", new EnumContainer(typeof(FeatureType), FeatureType.VisibleImage).ToString());
            Assert.Equal("Plain", new EnumContainer(typeof(Unlabelled), Unlabelled.Plain).ToString());
        }
    }
}
