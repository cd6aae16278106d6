/*
 * Exercises the module-level RF, Imaging, QA, UHF, Signals and Plugins calls against files placed
 * in a fresh StandIn document folder. Every data callback goes to Received, which turns the
 * sequence number, format and payload into one string in prReceived. Each test can then check the
 * exact order and content of its data items with a single comparison. Events are collected in a
 * local list in the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using TORRADOR.Readers;
using TORRADOR.Readers.FullPage;
using TORRADOR.Readers.FullPage.LowLevel;
using TORRADOR.Readers.Modules;
using Xunit;
using DataDelegate = TORRADOR.Readers.FullPage.LowLevel.DataDelegate;
using EventDelegate = TORRADOR.Readers.FullPage.LowLevel.EventDelegate;

namespace ReaderSdk.Tests
{
    public class ModuleTests
    {
        /// <summary>
        /// Filled by Received during one test; xUnit makes a new ModuleTests instance for each
        /// test, so the list starts empty every time.
        /// </summary>
        private readonly List<string> prReceived = new List<string>();

        /// <summary>
        /// Builds "sequence format value": for DF_INT the payload pointer is read as a 32-bit
        /// integer, and for any other format aLength bytes are read as an ANSI string. For example,
        /// sequence 2 with DF_INT and a pointer to 1 gives "2 DF_INT 1".
        /// </summary>
        private void Received(IntPtr aParam, int aSequence, DataFormat aFormat, int aLength, IntPtr aData)
        {
            prReceived.Add(aSequence + " " + aFormat + " " + (aFormat == DataFormat.DF_INT ? Marshal.ReadInt32(aData).ToString() : Marshal.PtrToStringAnsi(aData, aLength)));
        }

        [Fact]
        public void RFModuleReadsTheChipItemsOfTheDocumentOnceOpened()
        {
            using (var lReader = new StandIn())
            {
                DataDelegate lData = Received;
                var lEvents = new List<EventCode>();
                EventDelegate lChip = (p, e) => lEvents.Add(e);
                // Initialise with default settings and no callbacks must succeed before Open.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, RF.Initialise(new RFIDSettings(), null, null, false, false, IntPtr.Zero));
                // The document folder is still empty, so no chip is found and the event callback
                // gets RF_CHIP_OPEN_FAILED.
                Assert.Equal(ErrorCode.ERROR_RF_APDU_NO_TAG_IN_FIELD, RF.Open(true, "L898902C3", RF.AntennaMode.AM_SINGLE, 3, 424, true, lChip, IntPtr.Zero, null, 0));

                // Placing the DG1 file, its validation result and its decoded codeline puts a chip
                // in the field, so the second Open succeeds.
                lReader.Place("CD_SCDG1_FILE.bin", "DG1");
                lReader.Place("CD_SCDG1_VALIDATE.bin", DataTests.Bytes(1));
                lReader.Place("CD_SCDG1_CODELINE.txt", "P<UTOERIKSSON");
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, RF.Open(true, "L898902C3", RF.AntennaMode.AM_SINGLE, 3, 424, true, lChip, IntPtr.Zero, null, 0));
                Assert.Equal(new[] { EventCode.RF_CHIP_OPEN_FAILED, EventCode.RF_CHIP_OPENED_SUCCESSFULLY }, lEvents.ToArray());
                Assert.Equal(1, RF.GetReaderCount());

                // The sequence numbers 1, 2 and 3 passed here are the prefixes of the three
                // entries checked below, which ties each entry to its call.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, RF.GetFile(true, RF.RFItem.RFID_DG1, lData, IntPtr.Zero, 1, null));
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, RF.ValidateDataGroup(true, RF.RFItem.RFID_DG1, lData, IntPtr.Zero, 2, null));
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, RF.DecodeDataGroup(true, RF.RFItem.RFID_DG1, lData, IntPtr.Zero, 3, null));
                // DG5 was never placed; the failing call delivers nothing, which is why the list
                // below has only three entries.
                Assert.Equal(ErrorCode.ERROR_RF_DG_NOT_PRESENT, RF.GetFile(true, RF.RFItem.RFID_DG5, lData, IntPtr.Zero, 4, null));
                Assert.Equal(new[] { "1 DF_BINARYDATA DG1", "2 DF_INT 1", "3 DF_STRING_ASCII P<UTOERIKSSON" }, prReceived);

                // After ResetPassport no chip is selected, so even DG1, which was readable before,
                // is refused.
                RF.ResetPassport();
                Assert.Equal(ErrorCode.ERROR_RF_NO_CHIP_SELECTED, RF.GetFile(true, RF.RFItem.RFID_DG1, lData, IntPtr.Zero, 5, null));
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, RF.Shutdown());
                // Keeps the delegate reachable until here, so it cannot be collected while the RF
                // calls above may still invoke it.
                GC.KeepAlive(lData);
            }
        }

        [Fact]
        public void ImagingQAAndUHFAnswerFromTheDocument()
        {
            using (var lReader = new StandIn())
            {
                DataDelegate lData = Received;
                var lEvents = new List<EventCode>();
                EventDelegate lTag = (p, e) => lEvents.Add(e);
                lReader.Place("CD_CODELINE.txt", "P<UTOERIKSSON");
                lReader.Place("CD_UHF_EPC.bin", "EPC");
                lReader.Place("CD_QAINFO.bin", "QA");

                var lCamera = new CameraSettings();
                var lDirt = new DirtDetectSet();
                // Imaging is initialised on the test folder; ReadCodeline then delivers the placed
                // codeline as an ASCII string with sequence 1.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Imaging.Initialise(ref lCamera, lReader.Folder, ref lDirt));
                OCRSettings lOcr = new OCRSettings(); OCRUserSettings lUser = new OCRUserSettings(); Box lBox = new Box();
                ImgSettings lImage = new ImgSettings(); DocPositionSettings lPosition = new DocPositionSettings();
                bool lTooLight = false, lUpsideDown = false; int lThreshold = 0, lDirtAt = 0;
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Imaging.ReadCodeline(true, IntPtr.Zero, true, ref lOcr, ref lUser, ref lBox, ref lTooLight, ref lUpsideDown,
                                                                               ref lThreshold, lData, IntPtr.Zero, 1, null, ref lImage, ref lPosition, ref lDirtAt));
                // QA hands the placed QA file back as DF_STRUCT with sequence 2.
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, QA.CollectMeasurements(true, IntPtr.Zero, ref lOcr, ref lUser, ref lBox, lData, IntPtr.Zero, 2, null, ref lImage));

                // UHF calls made before UHF.Initialise fail and deliver neither data nor events,
                // as the two lists below show.
                Assert.Equal(ErrorCode.ERROR_NOT_INITIALISED, UHF.GetEPC(true, lData, IntPtr.Zero, 3, null, lTag));
                var lUhf = new UHFSettings();
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, UHF.Initialise(ref lUhf));
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, UHF.GetEPC(true, lData, IntPtr.Zero, 3, null, lTag));
                // This read fails; only the EPC read adds data and the single UHF_READ_COMPLETE
                // event.
                Assert.Equal(ErrorCode.ERROR_UHF_READ_TAGID, UHF.GetTagID(true, lData, IntPtr.Zero, 4, null, lTag, null));
                Assert.Equal(new[] { "1 DF_STRING_ASCII P<UTOERIKSSON", "2 DF_STRUCT QA", "3 DF_BINARYDATA EPC" }, prReceived);
                Assert.Equal(new[] { EventCode.UHF_READ_COMPLETE }, lEvents.ToArray());
                UHF.Shutdown();
                Imaging.Shutdown();
                GC.KeepAlive(lData);
            }
        }

        [Fact]
        public void SignalsAreLoggedAndPluginsAreFoundButNotLicensed()
        {
            using (var lReader = new StandIn())
            {
                string lLog = Path.Combine(lReader.Folder, "signals.log");
                // Logging at level 5 goes to a file in the test folder and is opened before
                // Signals, so its lines are captured.
                TORRADOR.Readers.Modules.Reader.InitialiseLogging(true, 5, -1, lLog);
                // Signals must be initialised first; this failed LED call leaves no line, since
                // only two lines appear below.
                Assert.Equal(ErrorCode.ERROR_NOT_INITIALISED, Signals.LedEvent(Signal.SIGNAL_SUCCESS));
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Signals.Initialise(lReader.Folder, lReader.Folder));
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Signals.SignalEvent(new SoundSettings(), Signal.SIGNAL_READ));
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Signals.LedEvent(Signal.SIGNAL_SUCCESS));
                Signals.Shutdown();
                TORRADOR.Readers.Modules.Reader.ShutdownLogging();
                // Skips the first 24 characters of each line so only the message text is compared;
                // the file is read only after ShutdownLogging.
                Assert.Equal(new[] { "Signal signal 0", "Signal led 4" }, Array.ConvertAll(File.ReadAllLines(lLog), l => l.Substring(24)));

                string lPlugin = Path.Combine(lReader.Folder, "decoder.plugin");
                // An empty file is enough for the plugin to be found; loading then stops at the
                // missing licence.
                File.WriteAllText(lPlugin, "");
                IntPtr lHandle;
                Assert.Equal(ErrorCode.ERROR_NO_LICENSE_FILE_LOADED, Plugins.Load(lPlugin, lReader.Folder, out lHandle, ""));
                // A path with no file behind it is refused with ERROR_FILE_DOES_NOT_EXIST instead.
                Assert.Equal(ErrorCode.ERROR_FILE_DOES_NOT_EXIST, Plugins.Load(lPlugin + ".missing", lReader.Folder, out lHandle, ""));
            }
        }
    }
}
