/*
 * Drives the running program's scheme manager through its fixture: each test adds, shows, exports,
 * rebuilds or reloads schemes, then checks the scheme list, the panel managers and the form's
 * controls. Calls on the core are wrapped in prProgram.On, which also hands back the lambda's
 * value. After a hotkey press through ProgramFixture.Press, each test waits with Until on the
 * active scheme name before it checks anything. Every test that alters the schemes ends with
 * Revert in a finally block, so the next test in the shared collection finds the single "Document"
 * scheme again.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ReaderExpoCore.Source.FloatingPanel;
using ReaderExpoCore.Source.Scheme;
using ReaderExpoCore.Source.Utils;
using Xunit;

namespace ReaderExpo.Tests
{
    /// <summary>
    /// Tests in the xUnit collection "Program" share one ProgramFixture instance and do not run in
    /// parallel with each other, so program state left by one test is seen by the next.
    /// </summary>
    [Collection("Program")]
    public class SchemeTests
    {
        private readonly ProgramFixture prProgram;

        public SchemeTests(ProgramFixture aProgram) { prProgram = aProgram; }

        private SchemeManager Schemes { get { return prProgram.Core.SchemeManager; } }

        /// <summary>
        /// Wraps a PanelType in the EnumContainer that panel groups and PanelManager.GetPanel take
        /// as a panel's ID.
        /// </summary>
        private static EnumContainer Panel(PanelType aPanel) { return new EnumContainer(typeof(PanelType), aPanel); }

        private static PanelDetails Group(string aName, PanelType aPanel, Point aPosition)
        {
            // Builds a group that holds one panel at the given position with a fixed 400 by 300
            // size; a position of (50, 60) becomes the bounds (50, 60, 400, 300) asserted below.
            return new PanelDetails(aName, new List<EnumContainer> { Panel(aPanel) }, new List<Point> { aPosition }, new List<Size> { new Size(400, 300) });
        }

        /// <summary> Back to the shipped template, shown. </summary>
        private void Revert()
        {
            // Reloads and shows "Document" after a test has added, renamed or rebuilt schemes, so
            // no later test sees them.
            prProgram.On(() => { Schemes.LoadSchemes(true); Schemes.ShowScheme("Document"); });
        }

        [Fact]
        public void SchemeWithTwoPanelGroupsIsShownInTabsAndItsHotkeyShowsIt()
        {
            try
            {
                prProgram.On(() =>
                {
                    // Two groups make the scheme appear as tabs; F2 is its hotkey and
                    // "TextDecoder" is the plugin it turns on.
                    Schemes.AddScheme(new Scheme("Tabs", "", new List<PanelDetails> { Group("Front", PanelType.Codeline, new Point(30, 40)), Group("Image", PanelType.VisibleImage, new Point(50, 60)) },
                                                 Keys.F2, new List<EnumContainer>(), new List<string> { "TextDecoder" }, true));
                });
                ProgramFixture.Press("F2");
                // The press is handled through the program's key path, so the test waits until the
                // active name has changed rather than checking at once.
                ProgramFixture.Until(() => prProgram.On(() => Schemes.ActiveSchemeName) == "Tabs");
                prProgram.On(() =>
                {
                    // Single throws unless the container holds exactly one TabControl.
                    var lTabs = prProgram.Form.ContainerPanel.Controls.OfType<TabControl>().Single();
                    Assert.Equal(new[] { "Front", "Image" }, lTabs.TabPages.Cast<TabPage>().Select(p => p.Text));
                    FloatingPanel lImage = prProgram.Core.PanelManager["Image"].GetPanel(Panel(PanelType.VisibleImage));
                    Assert.Equal(new Rectangle(50, 60, 400, 300), lImage.Bounds);
                    Assert.Equal(new[] { "VisibleImage" }, prProgram.Core.PanelManager["Image"].ActivePanels.Select(p => p.EnumValue));
                    bool lEnabled = false;
                    // IsPluginEnabled reports through its ref argument, so lEnabled starts as
                    // false and is true only if the scheme switched the plugin on.
                    TORRADOR.Readers.FullPage.Reader.IsPluginEnabled("TextDecoder", ref lEnabled);
                    Assert.True(lEnabled);

                    // Moving the panel alone leaves the stored scheme as it was;
                    // UpdatePanelPositions copies the live position back, so X becomes 70 and Y
                    // stays 60.
                    lImage.Left = 70;
                    Schemes.UpdatePanelPositions();
                    Assert.Equal(new Point(70, 60), Schemes.GetScheme("Tabs").GetPanelDetailsByName("Image").PanelPositions[0]);
                });

                // The tabs, which held the keys, are gone with the one-group scheme: the main window takes them back.
                ProgramFixture.Press("F1");
                ProgramFixture.Until(() => prProgram.On(() => Schemes.ActiveSchemeName) == "Document");
                // A second F2 after going back to "Document" shows that hotkeys still reach the
                // handler once the tab control is gone.
                ProgramFixture.Press("F2");
                ProgramFixture.Until(() => prProgram.On(() => Schemes.ActiveSchemeName) == "Tabs");
            }
            finally
            {
                Revert();
            }
        }

        [Fact]
        public void SpaceClearsThePanelsOfTheActiveScheme()
        {
            // Feeds a codeline file with the given text through the fixture, so the Document
            // group's codeline panel shows it.
            prProgram.Read("CD_CODELINE.txt", "P<UTOSPACE");
            prProgram.On(() =>
            {
                var lCodeline = (CodelinePanel)prProgram.Core.PanelManager["Document"].GetPanel(Panel(PanelType.Codeline));
                Assert.Equal("P<UTOSPACE", lCodeline.Codeline);
                // Sends Space straight into the core's key handler rather than through a simulated
                // press, so the result can be checked in the same call.
                prProgram.Core.KeyDownEventHandler(prProgram.Form, new KeyEventArgs(Keys.Space));
                Assert.Equal("", lCodeline.Codeline);
            });
        }

        [Fact]
        public void SchemeWhoseOnlyGroupIsNamedApartIsShownSavedAndCleared()
        {
            try
            {
                prProgram.On(() =>
                {
                    // Its group stores no sizes yet.
                    var lGroup = new PanelDetails("Front", new List<EnumContainer> { Panel(PanelType.Codeline) }, new List<Point> { new Point(5, 5) }, new List<Size>());
                    // A scheme with one group whose name differs from the scheme's own name, with
                    // F4 as its hotkey and no plugins.
                    Schemes.AddScheme(new Scheme("Single", "", new List<PanelDetails> { lGroup }, Keys.F4, new List<EnumContainer>(), new List<string>(), true));
                    Assert.True(Schemes.ShowScheme("Single"));
                    Assert.Equal(new[] { "Codeline" }, prProgram.Core.PanelManager["Front"].ActivePanels.Select(p => p.EnumValue));

                    FloatingPanel lCodeline = prProgram.Core.PanelManager["Front"].GetPanel(Panel(PanelType.Codeline));
                    Schemes.SaveSchemes();
                    // Because lGroup is the object held by the scheme, this shows that SaveSchemes
                    // filled its empty size list with the panel's current size.
                    Assert.Equal(new[] { lCodeline.Size }, lGroup.PanelSizes);

                    lCodeline.SubCaption = "0.1 Seconds";
                    // Clearing the active scheme resets the panel's sub-caption text, as well as
                    // its data, to an empty string.
                    Schemes.ClearContentOnActiveScheme();
                    Assert.Equal("", lCodeline.SubCaption);
                });
            }
            finally
            {
                Revert();
            }
        }

        [Fact]
        public void ExportedSchemesImportBackAndRemoveReplaceKeepTheList()
        {
            string lFile = Path.Combine(prProgram.Folder, "exported.xml");
            try
            {
                prProgram.On(() =>
                {
                    Schemes.AddScheme(new Scheme("Codeline only", "", new List<PanelDetails> { Group("Codeline only", PanelType.Codeline, new Point(1, 2)) },
                                                 Keys.F3, new List<EnumContainer>(), new List<string>(), true));
                    // The file is written before the scheme is removed, so importing it later
                    // restores the scheme from disk and not from memory.
                    Schemes.ExportSchemes(lFile);
                    Schemes.RemoveScheme("Codeline only");
                    Assert.Equal(new[] { "Document" }, Schemes.SchemeNames);

                    Schemes.ImportSchemes(lFile);
                    Assert.Equal(new[] { "Document", "Codeline only" }, Schemes.SchemeNames);
                    // Importing a file that does not exist leaves the list as it was, without
                    // throwing.
                    Schemes.ImportSchemes(Path.Combine(prProgram.Folder, "missing.xml"));
                    Assert.Equal(new[] { "Document", "Codeline only" }, Schemes.SchemeNames);
                    Assert.Equal(Keys.F3, Schemes.GetScheme("Codeline only").Hotkey);
                    Assert.Equal(new Point(1, 2), Schemes.GetScheme("Codeline only").PanelDetails[0].PanelPositions[0]);

                    Scheme lReplacement = Schemes.GetScheme("Document");
                    // ReplaceScheme puts the given object in place of "Codeline only", keeping its
                    // index 1 in the list, so Assert.Same checks for the very same reference.
                    Schemes.ReplaceScheme("Codeline only", lReplacement);
                    Assert.Same(lReplacement, Schemes.GetAllSchemes()[1]);
                });
            }
            finally
            {
                Revert();
            }
        }

        [Fact]
        public void RebuildKeepsTheSelectedPanelsAndPlacesNewOnesBelow()
        {
            try
            {
                prProgram.On(() =>
                {
                    Scheme lScheme = Schemes.GetScheme("Document");
                    PanelDetails lGroup = lScheme.GetPanelDetailsByName("Document");
                    var lParams = new ReaderExpoCore.Source.Feature.FeatureParams();

                    // The dictionary maps a group name to the panels it should hold; here
                    // "Document" is cut down to Codeline, "TextDecoder" is enabled, and F5 becomes
                    // the hotkey.
                    lScheme.Rebuild(800, new Dictionary<string, List<EnumContainer>> { { "Document", new List<EnumContainer> { Panel(PanelType.Codeline) } } },
                                    new List<string> { "TextDecoder" }, lParams, Keys.F5);
                    Assert.Equal(new[] { "Codeline" }, lGroup.PanelIDs.Select(p => p.EnumValue));
                    Assert.Equal(Keys.F5, lScheme.Hotkey);

                    // The second rebuild keeps Codeline and adds VisibleImage, which has to be
                    // placed because the group has no position stored for it.
                    lScheme.Rebuild(800, new Dictionary<string, List<EnumContainer>> { { "Document", new List<EnumContainer> { Panel(PanelType.Codeline), Panel(PanelType.VisibleImage) } } },
                                    new List<string>(), lParams, Keys.F1);
                    int lCodelineHeight = prProgram.Core.PanelManager["Document"].GetPanel(Panel(PanelType.Codeline)).Height;
                    Assert.Equal(new[] { "Codeline", "VisibleImage" }, lGroup.PanelIDs.Select(p => p.EnumValue));
                    // The new panel sits below the codeline: X is 20 and Y is 20 + 20 + codeline
                    // height, so a codeline 100 high puts it at (20, 140).
                    Assert.Equal(new Point(20, 20 + 20 + lCodelineHeight), lGroup.PanelPositions[1]);
                });
            }
            finally
            {
                Revert();
            }
        }

        [Fact]
        public void Version1_2SchemeFileIsUpgradedTo1_3WhenLoaded()
        {
            // The user file is the one LoadSchemes(false) reads; the template is only copied into
            // it when the user file is missing.
            string lUser = Path.Combine(prProgram.Folder, "config", "UserSchemes.xml");
            string lTemplatePath = Path.Combine(prProgram.Folder, "config", "DefaultSchemes.xml");
            string lTemplate = File.ReadAllText(lTemplatePath);
            // The version number is lowered to 2 and the scheme renamed, so the loaded name shows
            // which file was read and the file's text shows whether it was upgraded.
            File.WriteAllText(lUser, lTemplate.Replace("<Minor>3</Minor>", "<Minor>2</Minor>").Replace("<puName>Document</puName>", "<puName>Barcodes</puName>"));
            try
            {
                prProgram.On(() => Schemes.LoadSchemes(false));

                Assert.Equal(new[] { "Barcodes" }, prProgram.On(() => Schemes.SchemeNames));
                string lUpgraded = File.ReadAllText(lUser);
                // Loading a 1.2 user file rewrites that file with version 3 and leaves no version
                // 2 marker in it.
                Assert.Contains("<Minor>3</Minor>", lUpgraded);
                Assert.DoesNotContain("<Minor>2</Minor>", lUpgraded);

                // With no user file, a 1.2 template is upgraded into the user file and left as it is.
                File.Delete(lUser);
                // A 1.2 template with a third name, so "Template" can only come from this file
                // once the user file is gone.
                File.WriteAllText(lTemplatePath, lTemplate.Replace("<Minor>3</Minor>", "<Minor>2</Minor>").Replace("<puName>Document</puName>", "<puName>Template</puName>"));
                prProgram.On(() => Schemes.LoadSchemes(false));

                Assert.Equal(new[] { "Template" }, prProgram.On(() => Schemes.SchemeNames));
                Assert.Contains("<Minor>3</Minor>", File.ReadAllText(lUser));
                // The template keeps its version 2 text; only the user file made from it is
                // upgraded.
                Assert.Contains("<Minor>2</Minor>", File.ReadAllText(lTemplatePath));
            }
            finally
            {
                // The template is written back before Revert, since Revert loads it.
                File.WriteAllText(lTemplatePath, lTemplate);
                Revert();
            }
        }
    }
}
