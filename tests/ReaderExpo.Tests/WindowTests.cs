/*
 * Exercises the window layer of the program: floating windows kept by a FloatingWindowManager in a
 * panel the test adds, design-time support, dialogues shown in the form's container, hotkey
 * dispatch and error logging. Window and core calls run through prProgram.On, while waits on
 * visibility run through ProgramFixture.Until. Each test undoes what it adds to shared state, such
 * as the container panel, the dialogue or the ErrorManager listener, so later tests in the
 * collection start as before. Protected mouse handlers are reached with reflection through Raise.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ReaderExpoCore.Source.FloatingDialogue;
using ReaderExpoCore.Source.FloatingWindow;
using ReaderExpoCore.Source.Hotkey;
using ReaderExpoCore.Source.Utils;
using Xunit;
using ErrorEventArgs = ReaderExpoCore.Source.Utils.ErrorEventArgs;
using ErrorEventHandler = ReaderExpoCore.Source.Utils.ErrorEventHandler;

namespace ReaderExpo.Tests
{
    [Collection("Program")]
    public class WindowTests
    {
        private readonly ProgramFixture prProgram;

        public WindowTests(ProgramFixture aProgram) { prProgram = aProgram; }

        /// <summary>
        /// Gives DialogueIDContainer an enum type and value to identify the test dialogue.
        /// </summary>
        private enum Dialogues { Settings }

        [Fact]
        public void FloatingWindowsAreShownWhenActivatedAndTakenOutWhenDeactivated()
        {
            // A separate 800 by 600 panel on the main form holds only the test's window; the
            // finally block takes it off the form again.
            var lContainer = prProgram.On(() => { var p = new Panel { Size = new Size(800, 600) }; prProgram.Form.Controls.Add(p); return p; });
            var lManager = prProgram.On(() => new FloatingWindowManager(lContainer));
            var lWindow = prProgram.On(() => new FloatingWindow(7, "Caption", Capability.Resizable));
            try
            {
                prProgram.On(() =>
                {
                    lManager.AddFloatingWindow(lWindow, ZOrderPriority.Normal);
                    lManager.ActivateFloatingWindow(7);
                    lWindow.SubCaption = "sub";
                    lWindow.Location = new Point(15, 25);
                    lWindow.Width = 100;
                    // The window is given 100 as its width below MinWidth, so the check below
                    // expects it to end up at MinWidth, with the height following from that width.
                    lWindow.CreateBackBuffer();
                });
                ProgramFixture.Until(() => prProgram.On(() => lWindow.Visible));
                prProgram.On(() =>
                {
                    Assert.Same(lContainer, lWindow.Parent);
                    Assert.Equal(new Point(15, 25), lWindow.Location);
                    Assert.Equal(lWindow.MinWidth, lWindow.Width);
                    Assert.Equal(lWindow.CalculateHeightFromWidth(lWindow.MinWidth), lWindow.Height);
                    Assert.Equal("sub", lWindow.SubCaption);

                    // Deactivating hides the window and also takes it out of its parent, so the
                    // container's controls are empty.
                    lManager.DeactivateAllFloatingWindows();
                    Assert.False(lWindow.Visible);
                    Assert.Empty(lContainer.Controls);
                    lManager.ActivateFloatingWindow(7);
                });
                ProgramFixture.Until(() => prProgram.On(() => lWindow.Visible));
                prProgram.On(() =>
                {
                    // A resize drag on the frame's corner that the pointer leaves ends, and the content shows again.
                    var lFrame = (Panel)typeof(FloatingWindow).GetField("Main", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lWindow);
                    // (Width - 1, Height - 1) is the frame's bottom-right pixel; with a 200 by 150
                    // frame that is (199, 149).
                    var lCorner = new MouseEventArgs(MouseButtons.Left, 1, lFrame.Width - 1, lFrame.Height - 1, 0);
                    Raise(lFrame, "OnMouseMove", lCorner);
                    // The move comes first so the frame sees the pointer on the corner when the
                    // button goes down; the drag then hides the content.
                    Raise(lFrame, "OnMouseDown", lCorner);
                    Assert.False(lWindow.ContentContainer.Visible);
                    Raise(lFrame, "OnMouseLeave", EventArgs.Empty);
                    Assert.True(lWindow.ContentContainer.Visible);

                    // Removed while active, it is taken out of the container too.
                    lManager.RemoveFloatingWindow(7);
                    Assert.False(lManager.HasFloatingWindow(7));
                    Assert.Empty(lContainer.Controls);
                });
            }
            finally
            {
                prProgram.On(() => prProgram.Form.Controls.Remove(lContainer));
            }
        }

        private static void Raise(Control aControl, string aEvent, EventArgs aArgs)
        {
            // Looks up Control's protected handler by name, such as "OnMouseDown", and invokes it;
            // reflection calls the virtual method, so the control's own override runs as for a
            // real event.
            typeof(Control).GetMethod(aEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(aControl, new object[] { aArgs });
        }

        [Fact]
        public void FloatingWindowOpensInTheDesignerWithItsContentAndHeaderAreas()
        {
            prProgram.On(() =>
            {
                using (var lSurface = new DesignSurface())
                {
                    // The design surface needs a root component to be loaded before the host can
                    // create a FloatingWindow on it.
                    lSurface.BeginLoad(typeof(Form));
                    var lHost = (IDesignerHost)lSurface.GetService(typeof(IDesignerHost));
                    var lWindow = lHost.CreateComponent(typeof(FloatingWindow));
                    // GetDesigner returns the designer attached to the component, which is
                    // expected to be ContentAreaDesigner.
                    Assert.IsType<ContentAreaDesigner>(lHost.GetDesigner(lWindow));
                }
            });
        }

        [Fact]
        public void DialogueIsCentredWhenShownAndHiddenWithTheOthers()
        {
            var lID = new DialogueIDContainer(typeof(Dialogues), Dialogues.Settings);
            prProgram.On(() =>
            {
                FloatingDialogueManager lDialogues = prProgram.Core.DialogueManager;
                var lDialogue = new FloatingDialogue(lID, "Settings", Capability.ShowSubCaption);
                Assert.Equal(Capability.ShowSubCaption, lDialogue.Capabilities);
                lDialogues.AddDialogue(lDialogue);
                lDialogues.ActivateDialogue(lID);

                Panel lContainer = prProgram.Form.ContainerPanel;
                // Centring uses integer halves of the leftover space: a 300 by 200 dialogue in an
                // 800 by 600 container sits at (250, 200).
                Assert.Equal(new Point((lContainer.Width - lDialogue.Width) / 2, (lContainer.Height - lDialogue.Height) / 2), lDialogue.Location);
                Assert.Same(lDialogue, lDialogues.GetDialogue(lID));

                lDialogues.DeactivateAllDialogues();
                Assert.False(lDialogue.Visible);
                lDialogues.RemoveDialogue(lID);
                Assert.False(lDialogues.HasDialogue(lID));
            });
        }

        [Fact]
        public void HotkeysDispatchOnKeyDownToTheFirstCallbackRegistered()
        {
            var lPressed = new List<string>();
            prProgram.On(() =>
            {
                HotkeyManager lHotkeys = prProgram.Core.HotkeyManager;
                // Two callbacks are registered on the same combination; only the first one
                // registered is expected to run.
                lHotkeys.AddHotkey(Keys.Control | Keys.K, k => lPressed.Add("first " + k));
                lHotkeys.AddHotkey(Keys.Control | Keys.K, k => lPressed.Add("second"));
                // A bare K does not match Control+K, so nothing is added for this press.
                prProgram.Core.KeyDownEventHandler(prProgram.Form, new KeyEventArgs(Keys.K));
                prProgram.Core.KeyDownEventHandler(prProgram.Form, new KeyEventArgs(Keys.Control | Keys.K));
                lHotkeys.RemoveHotkey(Keys.Control | Keys.K);
                // After RemoveHotkey the same keys reach no callback, so lPressed ends with only
                // the one entry.
                prProgram.Core.KeyDownEventHandler(prProgram.Form, new KeyEventArgs(Keys.Control | Keys.K));
            });
            // The key value prints as "K, Control", the flag-enum text of Keys.Control | Keys.K.
            Assert.Equal(new[] { "first K, Control" }, lPressed);
        }

        [Fact]
        public void LoggingGoesToTheSdkAndCoreLogsAndWarningsToListeners()
        {
            var lHeard = new List<ErrorEventArgs>();
            ErrorEventHandler lListener = lHeard.Add;
            // ErrorManager is a single shared instance, so the listener is removed in the finally
            // block to keep it out of later tests.
            ErrorManager.Instance.ErrorEvent += lListener;
            try
            {
                prProgram.On(() =>
                {
                    prProgram.Core.ReaderManager.SetLoggingEnabled(true);
                    ErrorManager.Instance.FireError(MessageLevel.Warning, "first\r\nwarning", null);
                    ErrorManager.Instance.FireReaderError(TORRADOR.Readers.ErrorCode.ERROR_READING_FILE, "minor");
                    ErrorManager.Instance.FireInformation("information");
                    TORRADOR.Readers.FullPage.Reader.LogMessage(1, -1, "Test", "to the reader's log");
                    prProgram.Core.ReaderManager.SetLoggingEnabled(false);
                    ErrorManager.Instance.FireError(MessageLevel.Warning, "not logged", null);
                });

                // Listeners hear all four messages, even the one sent after logging was turned
                // off; the warning comes through with its line break removed.
                Assert.Equal(new[] { "firstwarning", "minor", "information", "not logged" }, lHeard.Select(e => e.ErrorMessage));
                // A reader error is raised to listeners as MinorError.
                Assert.Equal(MessageLevel.MinorError, lHeard[1].MessageLevel);
                string lCoreLog = File.ReadAllText(Path.Combine(prProgram.Folder, "log", "ReaderExpo", "ReaderExpo-App.log"));
                // The core log keeps the warning with its line break and leaves out the message
                // sent while logging was off.
                Assert.Contains("Warning: first\r\nwarning", lCoreLog);
                Assert.Contains("MinorError: minor", lCoreLog);
                Assert.DoesNotContain("not logged", lCoreLog);
                // The message passed to the reader's own LogMessage lands in a separate SDK log,
                // written as its source followed by its text.
                Assert.Contains("Test to the reader's log", File.ReadAllText(Path.Combine(prProgram.Folder, "data", "ReaderExpo", "ReaderExpo-SDK.log")));
            }
            finally
            {
                ErrorManager.Instance.ErrorEvent -= lListener;
            }
        }
    }
}
