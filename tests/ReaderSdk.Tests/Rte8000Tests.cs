/*
 * Tests the RTE8000 wrapper: its HighLevelAPI, Authentication and the low-level Camera,
 * ImageProcessing, RFID, Signalling and Misc classes. The TORRADOR_READER_API variable is set so
 * the reader answers in that generation's terms. The Initialise helper starts the high-level API
 * with callbacks that fill prData and prEvents, then asks for every item, so placed files are read
 * whole. Text reads string results through an unmanaged buffer, and low-level calls report data
 * through their own callback, tagged by sequence number.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using RTE8000;
using RTE8000.LowLevelAPI;
using TORRADOR.Readers.FullPage;
using Xunit;
using ReaderState = TORRADOR.Readers.FullPage.ReaderState;
using Authentication = RTE8000.Authentication;

namespace ReaderSdk.Tests
{
    /// <summary> The RTE8000 wrapper, against the stand-in answering the RTE8000 generation. </summary>
    public class Rte8000Tests
    {
        /// <summary>
        /// Holds "type length" entries from the high-level callback, or "sequence format text"
        /// entries from the low-level one.
        /// </summary>
        private readonly List<string> prData = new List<string>();
        private readonly List<EventCode> prEvents = new List<EventCode>();

        /// <summary>
        /// Sets the API variable before Initialise so the reader starts as RTE8000 and waits for
        /// READER_DISABLED. It then sets the send flags to -1 so every item is asked for, and
        /// returns Initialise's result.
        /// </summary>
        private RTE8000ErrorCode Initialise(StandIn aReader)
        {
            Environment.SetEnvironmentVariable("TORRADOR_READER_API", "RTE8000");
            RTE8000ErrorCode lResult = HighLevelAPI.Initialise((p, t, l, d) => prData.Add(t + " " + l), (p, e) => prEvents.Add(e), (c, m) => { }, null, 1, 0, 0);
            StandIn.Until(() => HighLevelAPI.GetState() == ReaderState.READER_DISABLED);
            var lSettings = new RTE8000Settings();
            // GetSettings takes the structure's marshalled size in bytes by ref.
            int lSize = Marshal.SizeOf(lSettings);
            HighLevelAPI.GetSettings(ref lSettings, ref lSize);
            lSettings.puDataToSend.send = -1;
            HighLevelAPI.UpdateSettings(ref lSettings);
            return lResult;
        }

        /// <summary>
        /// Allocates a 256-byte unmanaged buffer and lets the call write up to 256 bytes into it.
        /// It reads the buffer as a null-terminated ANSI string, then frees it.
        /// </summary>
        private static string Text(Func<IntPtr, int, RTE8000ErrorCode> aCall)
        {
            IntPtr lBuffer = Marshal.AllocHGlobal(256);
            aCall(lBuffer, 256);
            string lText = Marshal.PtrToStringAnsi(lBuffer);
            Marshal.FreeHGlobal(lBuffer);
            return lText;
        }

        [Fact]
        public void HighLevelReadsWithItsOwnNumberingAndKeepsSettingsPluginsAndErrors()
        {
            using (var lReader = new StandIn())
            {
                Directory.CreateDirectory(Path.Combine(lReader.Folder, "plugins"));
                File.WriteAllText(Path.Combine(lReader.Folder, "plugins", "Decoder.plugin"), "");
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, Initialise(lReader));
                // Once enabled, the reader reads by itself when files are placed, and the test
                // waits for END_OF_DOCUMENT_DATA.
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, HighLevelAPI.SetState(ReaderState.READER_ENABLED, false));

                byte[] lImage = DataTests.Png(20);
                lReader.Place("CD_CODELINE.txt", "P<UTO");
                lReader.Place("CD_IMAGEVIS.png", lImage);
                StandIn.Until(() => prEvents.Contains(EventCode.END_OF_DOCUMENT_DATA));
                // Each entry carries the item type and its byte length: 5 for "P<UTO", and the
                // PNG's length for the image.
                Assert.Equal(new[] { "CD_CODELINE 5", "CD_IMAGEVIS " + lImage.Length }, prData);

                byte[] lBuffer = new byte[100];
                int lLength = lBuffer.Length;
                // lLength goes in as the buffer capacity, 100, and comes back as the number of
                // bytes written, 5.
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, HighLevelAPI.GetData(HighLevelAPI.RTE8000DataType.CD_CODELINE, lBuffer, ref lLength));
                Assert.Equal("P<UTO", System.Text.Encoding.ASCII.GetString(lBuffer, 0, lLength));

                var lSettings = new RTE8000Settings();
                int lSize = Marshal.SizeOf(lSettings);
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, HighLevelAPI.GetSettings(ref lSettings, ref lSize));
                // In RTE8000 settings, directories are pointers to ANSI strings.
                Assert.Equal(Path.Combine(lReader.Folder, "config"), Marshal.PtrToStringAnsi(lSettings.puCfgDir));
                lSettings.puDataToSend.send = 5;
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, HighLevelAPI.UpdateSettings(ref lSettings));
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, HighLevelAPI.SaveSettings());
                var lLoaded = new RTE8000Settings();
                // Misc.LoadSettings returns an int, hence the cast; it reads back the 5 saved
                // above.
                Assert.Equal((int)RTE8000ErrorCode.NO_ERROR_OCCURRED, Misc.LoadSettings(ref lLoaded));
                Assert.Equal(5, lLoaded.puDataToSend.send);

                byte lEnabled = 1;
                // Booleans are bytes in this API: 0 disables the plugin, and IsPluginEnabled
                // writes 0 back.
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, HighLevelAPI.EnablePlugin("Decoder", 0));
                HighLevelAPI.IsPluginEnabled("Decoder", ref lEnabled);
                Assert.Equal(0, lEnabled);

                Assert.Equal(RTE8000ErrorCode.ERROR_NO_DOC_ON_WINDOW, HighLevelAPI.ReadDocument());
                RTE8000ErrorCode lLast = RTE8000ErrorCode.NO_ERROR_OCCURRED;
                // The message text is read and dropped; only the code in lLast is checked.
                Text((b, l) => HighLevelAPI.GetLastError(ref lLast, b, ref l));
                Assert.Equal(RTE8000ErrorCode.ERROR_NO_DOC_ON_WINDOW, lLast);

                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, HighLevelAPI.Shutdown());
            }
        }

        [Fact]
        public void AuthenticationSnippetsBecomeBitmapsAndResultsReachTheirCallback()
        {
            using (var lReader = new StandIn())
            {
                var lImages = new List<string>();
                // The image callback records the type, the first bitmap's width and whether the
                // second bitmap is null. The result callback records the result and its text.
                var lAuthentication = new Authentication((t, s1, th1, s2, th2) => lImages.Add(t + " " + s1.Width + " " + (s2 == null)),
                                                         (r, text) => lImages.Add(r + " " + text));
                Initialise(lReader);
                lReader.Place("AUTH_UV_PATTERN.png", DataTests.Png(16));
                lReader.Place("AUTH_RESULT_CONFIDENCE.txt", "0.93");
                // The read delivers the placed UV pattern to the image callback and the confidence
                // to the result callback.
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, HighLevelAPI.ReadDocument());
                lAuthentication.Shutdown();
                // The entries are sorted so the comparison does not depend on which callback ran
                // first.
                Assert.Equal(new[] { "CONFIDENCE 0.93", "UV_PATTERN 16 True" }, lImages.OrderBy(s => s));
            }
        }

        [Fact]
        public void LowLevelCameraImageProcessingRFIDSignallingAndMisc()
        {
            using (var lReader = new StandIn())
            {
                Initialise(lReader);
                // The low-level callback records the sequence, the format and l bytes read as ANSI
                // text.
                RTE8000DataCallback lData = (p, s, f, l, d) => prData.Add(s + " " + f + " " + Marshal.PtrToStringAnsi(d, l));
                lReader.Place("CD_IMAGEUV.bin", "UV");
                lReader.Place("CD_CODELINE.txt", "P<UTO");
                lReader.Place("CD_SCDG2_FILE.bin", "DG2");

                var lCamera = new CameraSettings();
                var lBrightness = new BrightnessSettings();
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, Camera.Initialise(ref lCamera, lReader.Folder, 0));
                // With sequence 1, the UV snapshot returns the placed UV file as binary data.
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, Camera.TakeSnapshot(1, Camera.LIGHT_UV, Camera.LIGHT_BANK_ALL, ref lBrightness, ref lCamera, lData, IntPtr.Zero, 1, IntPtr.Zero));

                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, ImageProcessing.Initialise(ref lCamera, lReader.Folder));
                OCRSettings lOcr = new OCRSettings(); OCRUserSettings lUser = new OCRUserSettings(); Box lBox = new Box();
                ImgSettings lImage = new ImgSettings(); DocPositionSettings lPosition = new DocPositionSettings();
                byte lTooLight = 0, lUpsideDown = 0, lRear = 0; int lThreshold = 0, lDirt = 0;
                // With sequence 2, the placed codeline comes back as ASCII text.
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, ImageProcessing.ReadCodeline(1, IntPtr.Zero, 1, ref lOcr, ref lUser, ref lBox, ref lTooLight, ref lUpsideDown,
                    ref lThreshold, lData, 0, 2, IntPtr.Zero, ref lImage, ref lPosition, ref lDirt, IntPtr.Zero, ref lRear));

                var lRf = new RFIDSettings();
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, RFID.Initialise(ref lRf, null, null, 0, 0, IntPtr.Zero));
                // DG2 was placed before Open, so the chip opens, and its file arrives with
                // sequence 3.
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, RFID.Open(true, "L898902C3", TORRADOR.Readers.Modules.RF.AntennaMode.AM_SINGLE, 3, 424, 1, null, IntPtr.Zero, IntPtr.Zero, 0));
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, RFID.GetFile(1, RTE8000_RFItem.RFID_DG2, lData, IntPtr.Zero, 3, IntPtr.Zero));
                Assert.Equal(new[] { "1 DF_BINARYDATA UV", "2 DF_STRING_ASCII P<UTO", "3 DF_BINARYDATA DG2" }, prData);

                string lLog = Path.Combine(lReader.Folder, "ll.log");
                // Logging at level 5 starts before Signalling, so the LED event is written to the
                // file.
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, Misc.InitialiseLogging(1, 5, -1, lLog));
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, Signalling.Initialise(lReader.Folder, lReader.Folder));
                Assert.Equal(RTE8000ErrorCode.NO_ERROR_OCCURRED, Signalling.LedEvent(Signalling.Signals.SIGNAL_READ));
                // Writes a line for the settings structure, which the second assertion below
                // checks.
                Misc.LogSettingsSize(new RTE8000Settings());
                Misc.ShutdownLogging();
                Signalling.Shutdown();
                RFID.Shutdown();
                ImageProcessing.Shutdown();
                Camera.Shutdown();
                // The log is read after all modules and logging have been shut down.
                string lLogged = File.ReadAllText(lLog);
                Assert.Contains("Signal led 0", lLogged);
                Assert.Contains("RTE8000.Settings: 4423", lLogged);
                // Keeps the delegate reachable until every low-level call that was given it has
                // finished.
                GC.KeepAlive(lData);
            }
        }
    }
}
