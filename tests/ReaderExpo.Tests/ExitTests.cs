using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ReaderExpoCore.Source.Utils;
using Xunit;

namespace ReaderExpo.Tests
{
    /// <summary>
    /// The program in a process of its own, which a serious error ends. Not beside the other
    /// program tests: both processes write the same configuration file.
    /// </summary>
    [Collection("Program")]
    public class ExitTests
    {
        /// <summary> That process: the program as it starts, with a serious error once the reader is enabled. </summary>
        public static void Main()
        {
            MainForm lForm = new MainForm();
            Timer lTimer = new Timer();
            lTimer.Tick += delegate
            {
                if (lForm.ReaderStatus.Text == "Reader: Enabled")
                {
                    lTimer.Stop();
                    ErrorManager.Instance.FireError(MessageLevel.SeriousError, "A serious error", null);
                }
            };
            lTimer.Start();
            Application.Run(lForm);
        }

        [Fact]
        public void SeriousErrorEndsTheProgramOnceConfirmed()
        {
            string lFolder = Path.Combine(Path.GetTempPath(), "reader-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(lFolder, "config"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "reader", "config", "DefaultSchemes.xml"),
                      Path.Combine(lFolder, "config", "DefaultSchemes.xml"));
            ProcessStartInfo lStart = new ProcessStartInfo("mono", "ReaderExpo.Tests.exe");
            lStart.UseShellExecute = false;
            lStart.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            lStart.EnvironmentVariables["TORRADOR_READER_DIR"] = lFolder;
            try
            {
                using (Process lProgram = Process.Start(lStart))
                {
                    // The box may take the key only a moment after it is shown: press until the program ends.
                    bool lEnded = false;
                    for (int i = 0; i < 5 && !lEnded; i++)
                    {
                        ProgramFixture.Press("Return", "Critical Error");
                        lEnded = lProgram.WaitForExit(2000);
                    }
                    if (!lEnded) lProgram.Kill();
                    Assert.True(lEnded);
                    Assert.Equal(1, lProgram.ExitCode);
                }
            }
            finally
            {
                Directory.Delete(lFolder, true);
            }
        }
    }
}
