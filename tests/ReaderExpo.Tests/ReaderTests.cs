/*
 * Exercises the core's ReaderManager against the reader SDK through the shared program fixture. It
 * covers image saving, reader state changes, serious errors, power events, batched settings
 * commits, resetting and plugins. Calls into the manager and reads of the form go through On,
 * which runs them on the window's thread, while the SDK's state is read directly with
 * Reader.GetState. Each test changes state that later tests share, so it restores that state in a
 * finally block or at its end. Two private members, a field and a power handler, are reached
 * through reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using ReaderExpoCore.Source;
using ReaderExpoCore.Source.Reader;
using ReaderExpoCore.Source.Utils;
using TORRADOR.Readers;
using TORRADOR.Readers.FullPage;
using Xunit;
using CoreState = ReaderExpoCore.Source.Reader.ReaderState;
using SdkState = TORRADOR.Readers.FullPage.ReaderState;
using ErrorEventArgs = ReaderExpoCore.Source.Utils.ErrorEventArgs;
using ErrorEventHandler = ReaderExpoCore.Source.Utils.ErrorEventHandler;

namespace ReaderExpo.Tests
{
    /// <summary>
    /// Sharing the "Program" collection gives these tests the one ProgramFixture and stops xUnit
    /// from running them in parallel with each other.
    /// </summary>
    [Collection("Program")]
    public class ReaderTests
    {
        private readonly ProgramFixture prProgram;

        public ReaderTests(ProgramFixture aProgram) { prProgram = aProgram; }

        private ReaderManager Manager { get { return prProgram.Core.ReaderManager; } }

        /// <summary>
        /// Sets the save mode, encoding and last used index, then points saving at a folder named
        /// after the mode, such as "saved-SaveAll". The next document saves under index aIndex + 1.
        /// </summary>
        private string SaveTo(SaveImages aMode, ImageEncoding aEncoding, int aIndex)
        {
            string lFolder = Path.Combine(prProgram.Folder, "saved-" + aMode);
            prProgram.On(() =>
            {
                prProgram.Form.Settings.Set(ConfigSetting.SaveImages, aMode);
                prProgram.Form.Settings.Set(ConfigSetting.SaveImagesEncoding, aEncoding);
                prProgram.Form.Settings.Set(ConfigSetting.LastSaveImagesIndex, aIndex);
                Manager.EnableSaveImages(aMode);
                Manager.SetSaveImageLocation(lFolder);
            });
            return lFolder;
        }

        private void SaveNothing()
        {
            // Turns saving off again so that later reads in other tests write no files.
            prProgram.On(() => { prProgram.Form.Settings.Set(ConfigSetting.SaveImages, SaveImages.SaveNone); Manager.EnableSaveImages(SaveImages.SaveNone); });
        }

        [Fact]
        public void SaveAllWritesTheReadsFilesPrefixedWithTheRunningIndex()
        {
            string lFolder = SaveTo(SaveImages.SaveAll, ImageEncoding.PNG, 4);
            try
            {
                // Read takes name/content pairs. The second value here is an existing sample path,
                // so that file is copied rather than written as text.
                prProgram.Read("CD_CODELINE.txt", "P<UTOCODELINE", "CD_IMAGEVIS.png", ProgramFixture.Sample("CD_IMAGEVIS.png"));

                // The index moves on once at the start of the document's data.
                Assert.Equal(5, prProgram.On(() => prProgram.Form.Settings.Get(ConfigSetting.LastSaveImagesIndex)));
                // Reads the configuration back from disk to show that the new index was persisted,
                // not just held in memory.
                var lConfig = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
                Assert.Equal("5", lConfig.AppSettings.Settings["LastSaveImagesIndex"].Value); // where the next start reads it
                // Names drop the "CD_" prefix, are upper-cased and take the index padded to three
                // digits, so index 5 gives "005-CODELINE.TXT".
                Assert.Equal(new[] { "005-CODELINE.TXT", "005-IMAGEVIS.PNG" }, Directory.GetFiles(lFolder).Select(Path.GetFileName).OrderBy(n => n));
                Assert.Equal("P<UTOCODELINE", File.ReadAllText(Path.Combine(lFolder, "005-CODELINE.TXT")));
                Assert.Equal(ImageFormat.Png, Image.FromFile(Path.Combine(lFolder, "005-IMAGEVIS.PNG")).RawFormat);
            }
            finally
            {
                SaveNothing();
            }
        }

        [Fact]
        public void SaveLastOverwritesFixedNamesWithJpegImagesAndContactlessBinaries()
        {
            // SaveLast with JPEG: files have no index and are overwritten by each later document.
            string lFolder = SaveTo(SaveImages.SaveLast, ImageEncoding.JPEG, 0);
            string lPhoto = Path.Combine(prProgram.Folder, "photo.jpg");
            // Writes a real JPEG so the chip photo file holds a valid image.
            using (var lBitmap = new Bitmap(ProgramFixture.Sample("CD_IMAGEVIS.png")))
            {
                lBitmap.Save(lPhoto, ImageFormat.Jpeg);
            }
            // As a contactless feature would, ask the reader for the chip's data.
            prProgram.On(() => { Manager.EnqueueSettingsChangeRequest((ref ReaderSettings s) => s.puDataToSend.send |= DataSendSet.Flags.SMARTCARD); Manager.CommitSettingChanges(); });
            try
            {
                // The first document brings DG1 and the second brings DG2 and a photo. SCDG1.BIN
                // therefore survives from the first read, while CODELINE.TXT is overwritten with
                // "SECOND".
                prProgram.Read("CD_CODELINE.txt", "FIRST", "CD_SCDG1_FILE.bin", "DG1");
                prProgram.Read("CD_CODELINE.txt", "SECOND", "CD_IMAGEVIS.png", ProgramFixture.Sample("CD_IMAGEVIS.png"),
                               "CD_SCDG2_FILE.bin", "DG2", "CD_SCDG2_PHOTO.jpg", lPhoto);

                // IMAGEVIS comes in as PNG but is saved as .JPG because of the JPEG encoding,
                // while the chip data groups keep .BIN.
                Assert.Equal(new[] { "CODELINE.TXT", "IMAGEVIS.JPG", "SCDG1.BIN", "SCDG2.BIN", "SCDG2_PHOTO.JPG" },
                             Directory.GetFiles(lFolder).Select(Path.GetFileName).OrderBy(n => n));
                Assert.Equal("SECOND", File.ReadAllText(Path.Combine(lFolder, "CODELINE.TXT")));
                Assert.Equal("DG1", File.ReadAllText(Path.Combine(lFolder, "SCDG1.BIN")));
                Assert.Equal(ImageFormat.Jpeg, Image.FromFile(Path.Combine(lFolder, "SCDG2_PHOTO.JPG")).RawFormat);
            }
            finally
            {
                // Clears only the SMARTCARD flag and leaves the scheme's other flags as they were.
                prProgram.On(() => { Manager.EnqueueSettingsChangeRequest((ref ReaderSettings s) => s.puDataToSend.send &= ~DataSendSet.Flags.SMARTCARD); Manager.CommitSettingChanges(); });
                SaveNothing();
            }
        }

        [Fact]
        public void ReaderStateChangesReachTheReaderAndComeBackAsStatus()
        {
            var lWarnings = new List<string>();
            // Collects only warning-level messages from the global ErrorManager.
            ErrorEventHandler lListener = e => { if (e.MessageLevel == MessageLevel.Warning) lWarnings.Add(e.ErrorMessage); };
            ErrorManager.Instance.ErrorEvent += lListener;
            try
            {
                prProgram.On(() => Manager.ChangeReaderState(CoreState.Asleep));
                ProgramFixture.Until(() => Reader.GetState() == SdkState.READER_ASLEEP);
                ProgramFixture.Until(() => prProgram.On(() => prProgram.Form.ReaderStatus.Text) == "Reader: Asleep");

                // ReadingData cannot be requested from Asleep: the request raises a warning and
                // the SDK state stays READER_ASLEEP.
                prProgram.On(() => Manager.ChangeReaderState(CoreState.ReadingData));
                Assert.Contains("Unable to change reader to requested state.", lWarnings);
                Assert.Equal(SdkState.READER_ASLEEP, Reader.GetState());

                // ForceRead brings the reader from Asleep back to an enabled status, so later
                // tests start enabled.
                prProgram.On(() => Manager.ForceRead());
                ProgramFixture.Until(() => prProgram.On(() => prProgram.Form.ReaderStatus.Text) == "Reader: Enabled");
            }
            finally
            {
                // The ErrorManager is a singleton, so the listener must be removed or it would
                // outlive this test.
                ErrorManager.Instance.ErrorEvent -= lListener;
            }
        }

        [Fact]
        public void SeriousErrorBlocksStateChanges()
        {
            // There is no setter for this flag, so the finally block clears it through reflection.
            var lSeriousError = typeof(ReaderManager).GetField("prHasSeriousError", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            try
            {
                // Passes a serious error straight to the manager's handler instead of raising one
                // through the reader.
                prProgram.On(() => Manager.ErrorEventHandler(new ErrorEventArgs { MessageLevel = MessageLevel.SeriousError }));
                // Once the flag is set, this request is dropped: the status shows "Reader: Error",
                // the SDK stays enabled and commits return false.
                prProgram.On(() => Manager.ChangeReaderState(CoreState.Disabled));

                Assert.Equal("Reader: Error", prProgram.On(() => prProgram.Form.ReaderStatus.Text));
                Assert.Equal(SdkState.READER_ENABLED, Reader.GetState());
                Assert.False(prProgram.On(() => Manager.CommitSettingChanges()));
            }
            finally
            {
                lSeriousError.SetValue(Manager, false);
                // Re-enables the reader after clearing the flag so that the shared program is
                // usable again.
                prProgram.On(() => Manager.ChangeReaderState(CoreState.Enabled));
            }
        }

        [Fact]
        public void PowerSuspendSuspendsTheReaderAndResumeRestoresItsState()
        {
            // Calls the private power handler directly with a null sender, so no real system
            // suspend is needed.
            var lPowerHandler = typeof(ReaderManager).GetMethod("OnPowerModeChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            lPowerHandler.Invoke(Manager, new object[] { null, new PowerModeChangedEventArgs(PowerModes.Suspend) });
            Assert.Equal(SdkState.READER_SUSPENDED, Reader.GetState());

            // Resume brings back the state held before the suspend, here READER_ENABLED.
            lPowerHandler.Invoke(Manager, new object[] { null, new PowerModeChangedEventArgs(PowerModes.Resume) });
            Assert.Equal(SdkState.READER_ENABLED, Reader.GetState());
            ProgramFixture.Until(() => prProgram.On(() => prProgram.Form.ReaderStatus.Text) == "Reader: Enabled");
        }

        [Fact]
        public void FeatureSettingsAreCommittedInOneUpdateAndResetLoadedClearsTheDataToSend()
        {
            ReaderSettings lSettings;
            Reader.GetSettings(out lSettings);
            // The baseline comes from the "Document" scheme's features, which ask for the codeline
            // and the visible image.
            Assert.Equal(DataSendSet.Flags.CODELINE | DataSendSet.Flags.VISIBLEIMAGE, lSettings.puDataToSend.send);

            var lCommitted = new List<ReaderSettings>();
            prProgram.On(() =>
            {
                // Receives each committed settings object. The Single() below proves that two
                // queued requests produced only one commit.
                Manager.OnSettingsCommitted = lCommitted.Add;
                Manager.EnqueueSettingsChangeRequest((ref ReaderSettings s) => s.puDataToSend.progress = 1);
                // Queued requests are applied in order to the same settings: progress is 1 when
                // this runs, so sendRear becomes 1 + 1 = 2.
                Manager.EnqueueSettingsChangeRequest((ref ReaderSettings s) => s.puDataToSend.sendRear = s.puDataToSend.progress + 1);
                Assert.True(Manager.CommitSettingChanges());
                Manager.OnSettingsCommitted = null;
                Manager.SaveCurrentSettings();
            });
            Assert.Equal(2, lCommitted.Single().puDataToSend.sendRear);
            Assert.True(File.Exists(Path.Combine(prProgram.Folder, "config", "TORRADORReader.ini")));

            prProgram.Read("CD_CODELINE.txt", "P<UTO");
            // With progress turned on, the progress label reports completion after the read.
            Assert.Equal("Read 100%", prProgram.On(() => prProgram.Form.ReadProgress.Text));

            // Resetting reduces the data to send to DOCMARKERS, clears sendRear and sets the image
            // format back to RTE_BMP.
            prProgram.On(() => Manager.ResetReader());
            Reader.GetSettings(out lSettings);
            Assert.Equal(DataSendSet.Flags.DOCMARKERS, lSettings.puDataToSend.send);
            Assert.Equal(0, lSettings.puDataToSend.sendRear);
            Assert.Equal(ImageFormats.RTE_BMP, lSettings.puDataToSend.imageFormat);
            // Showing the scheme again makes its features request codeline and visible image once
            // more for later tests.
            prProgram.On(() => prProgram.Core.SchemeManager.ShowScheme("Document")); // its features ask for their data again
        }

        [Fact]
        public void PluginsReportedUnlicensedAreDisabledAndASchemesPluginsEnabled()
        {
            bool lEnabled = true;
            prProgram.On(() =>
            {
                // The list matches the two .plugin files the fixture creates in its plugins
                // folder.
                Assert.Equal(new[] { "BarcodeDecoder", "TextDecoder" }, Manager.GetPluginList());
                // lEnabled starts true, so reading false proves the call wrote it.
                Reader.IsPluginEnabled("BarcodeDecoder", ref lEnabled);
                Assert.False(lEnabled);

                Manager.EnablePlugins(new List<string> { "TextDecoder" });
                Reader.IsPluginEnabled("TextDecoder", ref lEnabled);
                Assert.True(lEnabled);

                Manager.DisableAllPlugins();
                Reader.IsPluginEnabled("TextDecoder", ref lEnabled);
                Assert.False(lEnabled);
            });
        }
    }
}
