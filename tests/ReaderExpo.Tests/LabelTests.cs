/*
 * Checks how EnumContainer labels enum members. A member whose label is among the program's labels
 * shows that label, while one whose reference is not among them shows its member name. A container
 * built from a type name and a value string resolves to the member's name and keeps the enum type.
 */
using ReaderExpoCore.Source.Utils;
using Xunit;

namespace ReaderExpo.Tests
{
    [Collection("Program")]
    public class LabelTests
    {
        /// <summary>
        /// Its single member refers to a label key that is not among the labels, which tests the
        /// fallback to "Plain".
        /// </summary>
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

            // A member given by its value is looked up by name, and keeps its type.
            var lByValue = new EnumContainer(typeof(PanelType).AssemblyQualifiedName, "1", 1);
            lByValue.GetEnumValue();
            Assert.Equal("VisibleImage", lByValue.EnumValue);
            Assert.Equal(typeof(PanelType), lByValue.GetEnumType());
        }
    }
}
