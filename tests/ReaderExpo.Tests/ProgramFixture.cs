using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ReaderExpoCore.Source;
using Xunit;

namespace ReaderExpo.Tests
{
    /// <summary>
    /// The program as its start runs it, against the stand-in: one per process, because the core is
    /// a process-wide singleton. The main window runs on a UI thread of its own; tests act on it
    /// through On().
    /// </summary>
    public sealed class ProgramFixture : IDisposable
    {
        public ProgramFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "reader-" + Guid.NewGuid().ToString("N"));
            foreach (string lDir in new[] { "config", "plugins", "document" })
            {
                Directory.CreateDirectory(Path.Combine(Folder, lDir));
            }
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "reader", "config", "DefaultSchemes.xml"),
                      Path.Combine(Folder, "config", "DefaultSchemes.xml"));
            File.WriteAllText(Path.Combine(Folder, "plugins", "BarcodeDecoder.plugin"), "");
            File.WriteAllText(Path.Combine(Folder, "plugins", "TextDecoder.plugin"), "");
            Environment.SetEnvironmentVariable("TORRADOR_READER_DIR", Folder);

            var lShown = new ManualResetEvent(false);
            Exception lFailure = null;
            var lThread = new Thread(() =>
            {
                try
                {
                    Form = new MainForm();
                    Form.Shown += (s, e) => lShown.Set();
                    Application.Run(Form);
                }
                catch (Exception lException)
                {
                    lFailure = lException;
                    lShown.Set();
                }
            });
            lThread.SetApartmentState(ApartmentState.STA);
            lThread.IsBackground = true;
            lThread.Start();
            lShown.WaitOne();
            if (lFailure != null) throw new InvalidOperationException("The program did not start", lFailure);
            Until(() => On(() => Core.SchemeManager != null && Core.SchemeManager.ActiveSchemeName == "Document"
                                 && TORRADOR.Readers.FullPage.Reader.GetState() == TORRADOR.Readers.FullPage.ReaderState.READER_ENABLED));
        }

        public string Folder { get; private set; }
        public MainForm Form { get; private set; }
        public CoreManager Core { get { return CoreManager.Instance; } }

        public T On<T>(Func<T> aFunction) { return (T)Form.Invoke(aFunction); }
        public void On(Action aAction) { Form.Invoke(aAction); }

        public static void Until(Func<bool> aCondition, int aMilliseconds = 10000)
        {
            for (int i = 0; i < aMilliseconds / 20 && !aCondition(); i++)
            {
                Thread.Sleep(20);
            }
            Assert.True(aCondition());
        }

        /// <summary> Places a document and waits until the reader has read it (taken its files). </summary>
        public void Read(params string[] aFilesAndContents)
        {
            for (int i = 0; i < aFilesAndContents.Length; i += 2)
            {
                string lPath = Path.Combine(Folder, "document", aFilesAndContents[i]);
                if (File.Exists(aFilesAndContents[i + 1])) File.Copy(aFilesAndContents[i + 1], lPath);
                else File.WriteAllText(lPath, aFilesAndContents[i + 1]);
            }
            ReadToTheEnd();
        }

        /// <summary> Waits until the reader has read the document on it, to its last event. </summary>
        public void ReadToTheEnd()
        {
            Until(() => Directory.GetFiles(Path.Combine(Folder, "document")).Length == 0);
            Until(() => On(() => Form.ReaderEvent.Text == "READER_STATE_CHANGED" && Form.ReaderStatus.Text == "Reader: Enabled"));
        }

        /// <summary> Presses a key on a window once it is shown (within 10 s), as the user does: through the X server (xdotool). </summary>
        public static void Press(string aKey, string aWindow = "^ReaderExpo$")
        {
            using (var lXdotool = System.Diagnostics.Process.Start("xdotool", "search --sync --name \"" + aWindow + "\" windowfocus --sync key " + aKey))
            {
                if (!lXdotool.WaitForExit(10000)) lXdotool.Kill();
            }
        }

        public static string Sample(string aName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleDocument", aName);
        }

        public void Dispose()
        {
            On(() => Form.Close());
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture> { }
}
