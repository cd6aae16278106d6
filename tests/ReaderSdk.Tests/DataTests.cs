/*
 * Checks how the reader's data reaches the program: placed files become typed objects in the data
 * callback and in GetData. The tests cover the data-to-send flags, strings changed inside the
 * callback, and items that hold offsets to other parts of their own buffer. Bytes packs ints,
 * longs, byte arrays and marshalled structures end to end into the raw buffers placed in the
 * StandIn. Png makes small images whose width can be checked after they have been decoded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using TORRADOR.Readers;
using TORRADOR.Readers.FullPage;
using RF = TORRADOR.Readers.Modules.RF;
using Xunit;

namespace ReaderSdk.Tests
{
    public class DataTests
    {
        public static byte[] Bytes(params object[] aParts)
        {
            var lBytes = new List<byte>();
            foreach (object lPart in aParts)
            {
                // Ints take 4 bytes and longs 8, in the byte order of BitConverter; byte arrays
                // are copied as they are.
                if (lPart is int) lBytes.AddRange(BitConverter.GetBytes((int)lPart));
                else if (lPart is long) lBytes.AddRange(BitConverter.GetBytes((long)lPart));
                else if (lPart is byte[]) lBytes.AddRange((byte[])lPart);
                else
                {
                    // Anything else is taken as a marshallable structure: it is copied into
                    // unmanaged memory and read back as its marshalled bytes.
                    IntPtr lMemory = Marshal.AllocHGlobal(Marshal.SizeOf(lPart));
                    Marshal.StructureToPtr(lPart, lMemory, false);
                    byte[] lStruct = new byte[Marshal.SizeOf(lPart)];
                    Marshal.Copy(lMemory, lStruct, 0, lStruct.Length);
                    Marshal.FreeHGlobal(lMemory);
                    lBytes.AddRange(lStruct);
                }
            }
            return lBytes.ToArray();
        }

        public static byte[] Png(int aWidth)
        {
            // A 24-bit image 10 pixels high, so only the width given tells one test image from
            // another.
            using (var lImage = new Bitmap(aWidth, 10, PixelFormat.Format24bppRgb))
            using (var lStream = new MemoryStream())
            {
                lImage.Save(lStream, ImageFormat.Png);
                return lStream.ToArray();
            }
        }

        [Fact]
        public void EachDataTypeReachesTheCallbackAndGetDataInItsManagedForm()
        {
            using (var lReader = new StandIn())
            {
                var lData = new List<KeyValuePair<DataType, object>>();
                lReader.Initialise((t, d) => lData.Add(new KeyValuePair<DataType, object>(t, d)));
                ReaderSettings lSettings;
                Reader.GetSettings(out lSettings);
                // Progress is turned on so that CD_READ_PROGRESS items reach the callback; the
                // last of them is expected to be 100.
                lSettings.puDataToSend.progress = 1;
                Reader.UpdateSettings(lSettings);

                lReader.Place("CD_CODELINE.txt", "P<UTOERIKSSON");
                lReader.Place("CD_CODELINE_DATA.bin", Bytes(new CodelineData { Surname = "ERIKSSON", LineCount = 2 }));
                lReader.Place("CD_CHECKSUM.bin", Bytes(1));
                lReader.Place("CD_IMAGEVIS.png", Png(30));
                // The ".2" file is a second CD_IMAGEVIS item, read with index 1 below.
                lReader.Place("CD_IMAGEVIS.2.png", Png(40));
                lReader.Place("CD_SCDG1_VALIDATE.bin", Bytes(1));
                lReader.Place("CD_SCDG2_FILE.bin", new byte[] { 7, 8, 9 });
                // A raw value of -1 is expected to come through as TS_FAILURE.
                lReader.Place("CD_SCBAC_STATUS.bin", Bytes(-1));
                // The layout is three ints, a long, a 40-byte buffer and a final int of 2; the
                // assertion expects the buffer cut to its first two bytes, E2 80.
                lReader.Place("CD_UHF_TAGID.bin", Bytes(3, 4, 5, 6L, new byte[] { 0xE2, 0x80 }.Concat(new byte[38]).ToArray(), 2));
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.ReadDocument());

                // Takes the first item of a type in the order it reached the callback.
                Func<DataType, object> lFirst = t => lData.First(p => p.Key == t).Value;
                Assert.Equal("P<UTOERIKSSON", lFirst(DataType.CD_CODELINE));
                Assert.Equal("ERIKSSON", ((CodelineData)lFirst(DataType.CD_CODELINE_DATA)).Surname);
                Assert.Equal(1, lFirst(DataType.CD_CHECKSUM));
                Assert.Equal(30, ((Bitmap)lFirst(DataType.CD_IMAGEVIS)).Width);
                Assert.Equal(RF.ValidationCode.RFID_VC_VALID, lFirst(DataType.CD_SCDG1_VALIDATE));
                Assert.Equal(new byte[] { 7, 8, 9 }, lFirst(DataType.CD_SCDG2_FILE));
                Assert.Equal(RF.TriState.TS_FAILURE, lFirst(DataType.CD_SCBAC_STATUS));
                var lTag = (UHFTagIDData)lFirst(DataType.CD_UHF_TAGID);
                Assert.Equal(new[] { 3, 4, 5 }, new[] { lTag.puManufacturerID, lTag.puMaskDesignerID, lTag.puModelNumber });
                Assert.Equal(new byte[] { 0xE2, 0x80 }, lTag.puRawDataBuffer);
                Assert.Equal(100f, lData.Last(p => p.Key == DataType.CD_READ_PROGRESS).Value);

                int lCount = 0;
                Reader.GetDataCount(DataType.CD_IMAGEVIS, ref lCount);
                Assert.Equal(2, lCount);
                object lSecond = null;
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.GetData(DataType.CD_IMAGEVIS, ref lSecond, 1));
                Assert.Equal(40, ((Bitmap)lSecond).Width);
                // Index 2 is past the two images held, so GetData returns
                // ERROR_INDEX_OUT_OF_BOUNDS rather than throwing.
                Assert.Equal(ErrorCode.ERROR_INDEX_OUT_OF_BOUNDS, Reader.GetData(DataType.CD_IMAGEVIS, ref lSecond, 2));

                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.ClearData());
                // After ClearData no codeline is held, so even index 0 is out of bounds.
                Assert.Equal(ErrorCode.ERROR_INDEX_OUT_OF_BOUNDS, Reader.GetData(DataType.CD_CODELINE, ref lSecond));
            }
        }

        [Fact]
        public void AStringTheDataCallbackChangesIsCopiedBackWithinItsBuffer()
        {
            using (var lReader = new StandIn())
            {
                // The callback gets the string as a StringBuilder and overwrites it with a shorter
                // key; GetData then returns the changed text.
                lReader.Initialise((t, d) => { var lKey = d as System.Text.StringBuilder; if (lKey != null) lKey.Clear().Append("L898"); });
                lReader.Place("CD_BACKEY_CORRECTION.txt", "L898902C3");
                Reader.ReadDocument();

                object lKeyRead = null;
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.GetData(DataType.CD_BACKEY_CORRECTION, ref lKeyRead));
                Assert.Equal("L898", lKeyRead.ToString());
            }
        }

        [Fact]
        public void OnlyTheItemsTheDataToSendAsksForAreHandedOver()
        {
            using (var lReader = new StandIn())
            {
                var lData = new List<DataType>();
                lReader.Initialise((t, d) => lData.Add(t));
                ReaderSettings lSettings;
                Reader.GetSettings(out lSettings);
                // The front flags ask only for the codeline and the rear flags only for the rear
                // image, so the front image and the chip file are left out.
                lSettings.puDataToSend.send = DataSendSet.Flags.CODELINE;
                lSettings.puDataToSend.sendRear = DataSendSet.Flags.VISIBLEIMAGE;
                Reader.UpdateSettings(lSettings);

                lReader.Place("CD_CODELINE.txt", "P<UTO");
                lReader.Place("CD_IMAGEVIS.png", Png(30));
                lReader.Place("CD_IMAGEVISREAR.png", Png(30));
                lReader.Place("CD_SCDG1_FILE.bin", "DG1");
                lReader.Place("CD_INSPECTION.bin", "no flag governs it");
                Reader.ReadDocument();

                // CD_INSPECTION comes through although neither flag set names it, as the text of
                // its placed file says.
                Assert.Equal(new[] { DataType.CD_CODELINE, DataType.CD_IMAGEVISREAR, DataType.CD_INSPECTION }, lData.ToArray());
            }
        }

        [Fact]
        public void AamvaItemsAndFingerprintImagesFollowTheirPointers()
        {
            using (var lReader = new StandIn())
            {
                lReader.Initialise((t, d) => { });
                // The AAMVA buffer is the parsed data, the header, an item count of 2, a long of 0
                // and then the two items that the result's DataItems list follows.
                lReader.Place("CD_AAMVA_DATA.bin", Bytes(new AAMVAParsedData { Surname = "ERIKSSON" }, new AAMVAHeader { IIN = "636000" }, 2, 0L,
                                                         new AAMVADataItem { ID = "DCS", Name = "Surname", Value = "ERIKSSON" },
                                                         new AAMVADataItem { ID = "DAC", Name = "First name", Value = "ANNA" }));
                // Header, two finger image pointers, two images whose data buffers are offsets into the item, their data.
                int lImages = 76 + 2 * 8, lData = lImages + 2 * 32;
                // 44 + 4 + 28 + 8 + 8 bytes make up the 92 before the first record, and each
                // record is 4 + 4 + 4 + 4 + 4 + 8 + 4 = 32 bytes.
                lReader.Place("CD_SCDG3_FINGERPRINTS.bin", Bytes(new byte[44], 2, new byte[28], 0L, 0L,
                    40, 1, new byte[4], 2, 2, (long)lData, 4,
                    40, 2, new byte[4], 2, 2, (long)lData + 4, 4,
                    new byte[] { 1, 1, 1, 1, 2, 2, 2, 2 }));
                Reader.ReadDocument();

                object lAamva = null, lFingerprints = null;
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.GetData(DataType.CD_AAMVA_DATA, ref lAamva));
                var lLicence = (AAMVAData)lAamva;
                Assert.Equal("ERIKSSON", lLicence.Parsed.Surname);
                Assert.Equal("636000", lLicence.Header.IIN);
                Assert.Equal(new[] { "ERIKSSON", "ANNA" }, lLicence.DataItems.Select(i => i.Value));

                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.GetData(DataType.CD_SCDG3_FINGERPRINTS, ref lFingerprints));
                var lFingers = (DG3FingerprintData)lFingerprints;
                // Each image's four bytes are read from the offset in its record, so the ones and
                // the twos come back in record order.
                Assert.Equal(new[] { new byte[] { 1, 1, 1, 1 }, new byte[] { 2, 2, 2, 2 } }, lFingers.puFingerImages.Select(i => i.puDataBuffer));
            }
        }
    }
}
