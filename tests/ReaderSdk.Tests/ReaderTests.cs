/*
 * Drives the FullPage Reader through its lifecycle, document state, settings files, plugins,
 * logging and error reporting, each test against a fresh StandIn folder. Most tests start through
 * StandIn.Initialise, which waits for READER_DISABLED and asks for every item, so a document
 * placed as files is read whole. Calls then go through the static Reader, and through
 * TORRADOR.Readers.Modules.Reader for settings files, signal settings and the error handler.
 * Assertions compare error codes, delivered data types and events in order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TORRADOR.Readers;
using TORRADOR.Readers.FullPage;
using Xunit;

namespace ReaderSdk.Tests
{
    public class ReaderTests
    {
        /// <summary>
        /// A data callback that drops every item, for tests that look only at return codes and
        /// events.
        /// </summary>
        private static readonly DataDelegate Ignore = (t, d) => { };

        [Fact]
        public void LifecycleInitialiseResetShutdown()
        {
            using (var lReader = new StandIn())
            {
                var lEvents = new List<EventCode>();
                // StandIn.Initialise returns the result of Reader.Initialise and forwards each
                // event into lEvents.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, lReader.Initialise(Ignore, lEvents.Add));
                Assert.True(Reader.IsInitialised());

                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.Reset());
                // Reset reports completion through the event callback, so RESET_LOADED is the most
                // recent event.
                Assert.Equal(EventCode.RESET_LOADED, lEvents.Last());

                // A second Initialise without a Shutdown in between is refused.
                Assert.Equal(ErrorCode.ERROR_ALREADY_INITIALISED, Reader.Initialise(Ignore, e => { }, (c, m) => { }, null, true, false));

                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.Shutdown());
                Assert.False(Reader.IsInitialised());
                // After Shutdown, calls that need a running reader answer ERROR_NOT_INITIALISED;
                // Dispose then skips its own Shutdown because IsInitialised is false.
                Assert.Equal(ErrorCode.ERROR_NOT_INITIALISED, Reader.Reset());
            }
        }

        [Fact]
        public void InitialiseReportsALibraryWhoseEnumsDoNotMatch()
        {
            using (var lReader = new StandIn())
            {
                // The stand-in then answers the older RTE8000 generation's error and data type counts.
                System.Environment.SetEnvironmentVariable("TORRADOR_READER_API", "RTE8000");
                // Initialise is called directly rather than through StandIn.Initialise, so no wait
                // or settings change follows the refused start; Dispose clears the variable
                // afterwards.
                Assert.Equal(ErrorCode.ERROR_MISMATCH_IN_AN_ENUM, Reader.Initialise(Ignore, e => { }, (c, m) => { }, null, true, false));
            }
        }

        [Fact]
        public void StateAndReadingOnRequest()
        {
            using (var lReader = new StandIn())
            {
                var lData = new List<DataType>();
                // The callback keeps only the DataType of each item, so the order of delivery can
                // be asserted.
                lReader.Initialise((t, d) => lData.Add(t));
                // Starting the counter at zero makes the count of 2 below equal to the two reads
                // of this test.
                Reader.ClearDocumentCounter();
                Assert.Equal(ReaderState.READER_DISABLED, Reader.GetState());
                // From READER_DISABLED, the reader refuses to go straight to READER_READING.
                Assert.Equal(ErrorCode.ERROR_INVALID_STATE_CHANGE, Reader.SetState(ReaderState.READER_READING, false));
                Assert.False(Reader.IsDocumentOnWindow());
                // Runs on a task so that Wait(3000) still lets the test fail after three seconds
                // if the wait never returned. The folder is empty, so the 200 millisecond wait
                // times out.
                var lWait = System.Threading.Tasks.Task.Run(() => Reader.WaitForDocumentOnWindow(200)); // milliseconds
                Assert.True(lWait.Wait(3000));
                Assert.Equal(ErrorCode.ERROR_TIMED_OUT, lWait.Result);
                // With no document present, both ways of reading fail in the same way.
                Assert.Equal(ErrorCode.ERROR_NO_DOC_ON_WINDOW, Reader.ForceRead());
                Assert.Equal(ErrorCode.ERROR_NO_DOC_ON_WINDOW, Reader.ReadDocument());

                Box lPosition = new Box();
                Assert.Equal(ErrorCode.ERROR_NO_DOC_ON_WINDOW, Reader.GetDocumentPosition(ref lPosition));
                // Placing a codeline and a visible image puts a document on the window.
                lReader.Place("CD_CODELINE.txt", "FIRST");
                lReader.Place("CD_IMAGEVIS.png", DataTests.Png(30));
                Assert.True(Reader.IsDocumentOnWindow());
                // With a document already present, the wait succeeds even with a 1 millisecond
                // limit.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.WaitForDocumentOnWindow(1));
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.GetDocumentPosition(ref lPosition));
                // The position box starts at the origin and is 30 wide and 10 high.
                Assert.Equal(new[] { 0, 0, 30, 10 }, new[] { lPosition.left, lPosition.top, lPosition.wdt, lPosition.hgt });
                // ReadDocument delivers the codeline before the image and takes the document off
                // the window.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.ReadDocument());
                Assert.Equal(new[] { DataType.CD_CODELINE, DataType.CD_IMAGEVIS }, lData.ToArray());
                Assert.False(Reader.IsDocumentOnWindow());

                lReader.Place("CD_CODELINE.txt", "SECOND");
                // Until polls every 20 milliseconds, for up to five seconds, until the third item
                // has arrived from this read.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.ForceRead());
                StandIn.Until(() => lData.Count == 3);
                Assert.Equal(2, Reader.GetDocumentCount());
                Reader.ClearDocumentCounter();
                Assert.Equal(0, Reader.GetDocumentCount());
                // Reading on request leaves the reader in READER_DISABLED.
                Assert.Equal(ReaderState.READER_DISABLED, Reader.GetState());

                lReader.Place("CD_CODELINE.txt", "EJECTED");
                // Ejecting removes the placed document from the window.
                Reader.EjectDocument();
                Assert.False(Reader.IsDocumentOnWindow());
            }
        }

        [Fact]
        public void SettingsRoundTripThroughTheReaderAndItsFiles()
        {
            using (var lReader = new StandIn())
            {
                lReader.Initialise(Ignore);
                ReaderSettings lSettings;
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.GetSettings(out lSettings));
                // The configuration and log directories are derived from the StandIn folder.
                Assert.Equal(Path.Combine(lReader.Folder, "config"), lSettings.puCfgDir);
                Assert.Equal(Path.Combine(lReader.Folder, "log"), lSettings.puLogDir);

                // Changes are made in four different nested settings groups; the UHF and
                // dirt-detection values are read back below to show UpdateSettings keeps nested
                // structures.
                lSettings.puDataToSend.send = DataSendSet.Flags.CODELINE;
                lSettings.puSoundSettings.puFreqSignalRead = 440;
                lSettings.puUHFSettings.puCOMPort = 3;
                lSettings.puDirtDetectSettings.windowx = 7;
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.UpdateSettings(lSettings));
                ReaderSettings lUpdated;
                Reader.GetSettings(out lUpdated);
                Assert.Equal(3, lUpdated.puUHFSettings.puCOMPort);
                Assert.Equal(7, lUpdated.puDirtDetectSettings.windowx);
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.SaveSettings());
                string lText = Path.Combine(lReader.Folder, "settings.txt");
                // Writes the 440 Hz settings to settings.txt; the path is passed by ref.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.WriteTextfileSettings(lSettings, ref lText));

                var lSound = new SoundSettings();
                // Loads the signal settings stored by SaveSettings, hence 440.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, TORRADOR.Readers.Modules.Reader.LoadSignalSettings(ref lSound));
                Assert.Equal(440, lSound.puFreqSignalRead);
                // Resets the signal settings to their initial values, where the read frequency is
                // 0.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, TORRADOR.Readers.Modules.Reader.InitialiseSignalSettings(ref lSound));
                Assert.Equal(0, lSound.puFreqSignalRead);
                lSound.puFreqSignalRead = 880;
                // Saving 880 replaces the stored value that LoadSettings reads next, while
                // settings.txt still holds 440.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, TORRADOR.Readers.Modules.Reader.SaveSignalSettings(ref lSound));

                ReaderSettings lLoaded;
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, TORRADOR.Readers.Modules.Reader.LoadSettings(out lLoaded));
                Assert.Equal(880, lLoaded.puSoundSettings.puFreqSignalRead);
                // Loading from the text file gives back what WriteTextfileSettings wrote,
                // including the data-to-send flags and the configuration directory.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, TORRADOR.Readers.Modules.Reader.LoadSettingsFromIniFile(out lLoaded, lText));
                Assert.Equal(440, lLoaded.puSoundSettings.puFreqSignalRead);
                Assert.Equal(DataSendSet.Flags.CODELINE, lLoaded.puDataToSend.send);
                Assert.Equal(lSettings.puCfgDir, lLoaded.puCfgDir);

                // Once settings.txt is the root ini file, signal settings come from it: 440, not
                // the 880 saved before.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, TORRADOR.Readers.Modules.Reader.SetRootIniFile(lText));
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, TORRADOR.Readers.Modules.Reader.LoadSignalSettings(ref lSound));
                Assert.Equal(440, lSound.puFreqSignalRead);
                // A root ini path with no file behind it is refused.
                Assert.Equal(ErrorCode.ERROR_FILE_DOES_NOT_EXIST, TORRADOR.Readers.Modules.Reader.SetRootIniFile(lText + ".missing"));

                // Resetting the settings data clears the data-to-send flags in the live settings
                // to 0.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, TORRADOR.Readers.Modules.Reader.ResetSettingsData());
                Reader.GetSettings(out lSettings);
                Assert.Equal(0, lSettings.puDataToSend.send);
            }
        }

        [Fact]
        public void PluginsAreListedOrderedAndEnabledButNeverLicensedAndScannersListed()
        {
            using (var lReader = new StandIn())
            {
                // Both plugin files and the scanners list exist before Initialise, so they are
                // found at start-up.
                Directory.CreateDirectory(Path.Combine(lReader.Folder, "plugins"));
                File.WriteAllText(Path.Combine(lReader.Folder, "plugins", "Alpha.plugin"), "");
                File.WriteAllText(Path.Combine(lReader.Folder, "plugins", "Beta.plugin"), "");
                Directory.CreateDirectory(Path.Combine(lReader.Folder, "config"));
                File.WriteAllText(Path.Combine(lReader.Folder, "config", "scanners.txt"), "1234\n5678\n");
                var lEvents = new List<EventCode>();
                lReader.Initialise(Ignore, lEvents.Add);
                // Neither plugin has a licence, which start-up reports as PLUGIN_LICENSE_NO.
                Assert.Contains(EventCode.PLUGIN_LICENSE_NO, lEvents);

                string lName = null;
                // Before any reordering, Beta sits at index 1.
                Reader.GetPluginName(ref lName, 1);
                Assert.Equal("Beta", lName);
                // Moving Beta to position 0 puts it first.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.SetPluginOrder("Beta", 0));
                Reader.GetPluginName(ref lName, 0);
                Assert.Equal("Beta", lName);
                // An index past the last plugin gives an empty name.
                Reader.GetPluginName(ref lName, 2);
                Assert.Equal("", lName);

                bool lEnabled = true;
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.EnablePlugin("Alpha", false));
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.IsPluginEnabled("Alpha", ref lEnabled));
                Assert.False(lEnabled);
                // Enabling a plugin that was never found is refused.
                Assert.Equal(ErrorCode.ERROR_PARAMETER_INVALID, Reader.EnablePlugin("Gamma", true));

                var lAsked = new List<string>();
                // During the read the skip callback is asked about Beta only; Alpha was disabled
                // above.
                Reader.InitialiseSkipPlugin(n => { lAsked.Add(n); return true; });
                lReader.Place("CD_CODELINE.txt", "X");
                Reader.ReadDocument();
                Assert.Equal(new[] { "Beta" }, lAsked);

                PluginData lPluginData;
                // Plugin data needs a licence, and none is loaded here.
                Assert.Equal(ErrorCode.ERROR_NO_LICENSE_FILE_LOADED, Reader.GetPluginData("Beta", 0, 0, out lPluginData));

                string[] lSerials = null;
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.GetConnectedScanners(ref lSerials));
                // There is one serial per line, and the trailing newline yields no empty entry.
                Assert.Equal(new[] { "1234", "5678" }, lSerials);
            }
        }

        [Fact]
        public void LoggingAndErrors()
        {
            using (var lReader = new StandIn())
            {
                lReader.Initialise(Ignore);
                string lLog = Path.Combine(lReader.Folder, "sdk.log");
                // At level 3, messages at levels 1 and 2 are written and the level 4 message is
                // not.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.EnableLogging(true, 3, -1, lLog));
                Reader.LogMessage(1, -1, "Here", "logged");
                Reader.LogFormatted(2, -1, "There", "{0} {1}", "also", 2);
                Reader.LogMessage(4, -1, "Here", "above the level");
                // After logging is disabled, the level 1 message below is no longer written.
                Reader.EnableLogging(false, 3, -1, lLog);
                Reader.LogMessage(1, -1, "Here", "after");
                // The first 24 characters of each line are skipped so only the source and message
                // text are compared.
                Assert.Equal(new[] { "Here logged", "There also 2" }, File.ReadAllLines(lLog).Select(l => l.Substring(24)));

                Assert.Equal(ErrorCode.ERROR_NO_DOC_ON_WINDOW, Reader.ReadDocument());
                ErrorCode lLast = ErrorCode.NO_ERROR_OCCURRED;
                string lMessage = null;
                // GetLastError reports the failed ReadDocument, while the GetLastError call itself
                // succeeds.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.GetLastError(ref lLast, ref lMessage));
                Assert.Equal(ErrorCode.ERROR_NO_DOC_ON_WINDOW, lLast);

                var lHandled = new List<ErrorCode>();
                // The handler receives the error raised by the module call below; clearing it
                // afterwards keeps later errors out of lHandled.
                TORRADOR.Readers.Modules.Reader.SetErrorHandler((c, m) => lHandled.Add(c), System.IntPtr.Zero);
                TORRADOR.Readers.Modules.Reader.SetRootIniFile(Path.Combine(lReader.Folder, "missing.ini"));
                TORRADOR.Readers.Modules.Reader.SetErrorHandler(null, System.IntPtr.Zero);
                Assert.Equal(new[] { ErrorCode.ERROR_FILE_DOES_NOT_EXIST }, lHandled.ToArray());
            }
        }

        [Fact]
        public void SerialNumberComesWholeThroughTheGrowingBuffer()
        {
            using (var lReader = new StandIn())
            {
                Directory.CreateDirectory(Path.Combine(lReader.Folder, "config"));
                File.WriteAllText(Path.Combine(lReader.Folder, "config", "scanners.txt"), "4321\n");
                string lSerial;
                // The serial written in config/scanners.txt is returned whole.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, TORRADOR.Readers.Modules.Reader.GetSerialNumber(lReader.Folder, out lSerial));
                Assert.Equal("4321", lSerial);
            }
        }
    }
}
