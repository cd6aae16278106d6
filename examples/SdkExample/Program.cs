/*
 * Reads one document through two reader APIs in turn and prints what each of them reports. Main
 * copies the document folder's files into memory first, because reading a document takes its
 * files, and writes them back between the two reads. Each read initialises its API with data,
 * event and error callbacks and asks for only the codeline and the visible image. It then enables
 * the reader and waits up to 10 s for the end-of-document event. Afterwards it fetches each data
 * type seen in the callbacks once more and shuts the API down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using TORRADOR.Readers;
using TORRADOR.Readers.FullPage;
using RTE8000;

namespace SdkExample
{
    /// <summary>
    /// Reads the document placed in the reader folder's document/ through FullPage.Reader, then the
    /// same document through the RTE8000 wrapper.
    /// </summary>
    static class Program
    {
        static int Main()
        {
            // Falls back to the current directory when TORRADOR_READER_DIR is unset, which gives
            // "./document".
            string lDocumentFolder = Path.Combine(Environment.GetEnvironmentVariable("TORRADOR_READER_DIR") ?? ".", "document");
            // The reader takes the document's files when it reads it: keep them to place it again.
            Dictionary<string, byte[]> lDocument = Directory.Exists(lDocumentFolder)
                ? Directory.GetFiles(lDocumentFolder).ToDictionary(f => f, File.ReadAllBytes) : new Dictionary<string, byte[]>();

            // Runs first and takes the document's files, so they have to be restored before the
            // second read.
            ReadThroughFullPage();
            // Keys are the full paths returned by Directory.GetFiles, so each file goes back
            // exactly where it was. If the folder did not exist, the dictionary is empty and
            // nothing is written.
            foreach (KeyValuePair<string, byte[]> lFile in lDocument)
            {
                File.WriteAllBytes(lFile.Key, lFile.Value);
            }
            ReadThroughRTE8000();
            return 0;
        }

        /// <summary>
        /// Uses the FullPage API: initialise, narrow the data to send, enable, wait, fetch again,
        /// shut down.
        /// </summary>
        static void ReadThroughFullPage()
        {
            // Only the END_OF_DOCUMENT_DATA event sets this. Once set, it stays set for the rest
            // of the method.
            var lRead = new ManualResetEvent(false);
            // Records every data callback in arrival order, so a type can appear more than once.
            // Distinct below removes the repeats.
            var lTypes = new List<DataType>();
            ErrorCode lResult = Reader.Initialise(
                (t, d) => { lTypes.Add(t); Console.WriteLine("FullPage data callback: {0} = {1}", t, Describe(d)); },
                e => { if (e == EventCode.END_OF_DOCUMENT_DATA) lRead.Set(); },
                (c, m) => Console.WriteLine("FullPage error: {0} {1}", c, m), null, true, false);
            Console.WriteLine("FullPage Initialise: " + lResult);
            ReaderSettings lSettings;
            // The changed flags reach the reader only through the UpdateSettings call two lines
            // down.
            Reader.GetSettings(out lSettings);
            // Assigns the whole flag set rather than OR-ing, so any other data types that were
            // enabled are turned off.
            lSettings.puDataToSend.send = TORRADOR.Readers.FullPage.DataSendSet.Flags.CODELINE | TORRADOR.Readers.FullPage.DataSendSet.Flags.VISIBLEIMAGE;
            Console.WriteLine("FullPage UpdateSettings (send the codeline and the visible image): " + Reader.UpdateSettings(lSettings));
            Console.WriteLine("FullPage SetState: " + Reader.SetState(TORRADOR.Readers.FullPage.ReaderState.READER_ENABLED, false));
            // WaitOne returns false after 10000 ms. The method still goes on to GetData and
            // Shutdown either way.
            Console.WriteLine(lRead.WaitOne(10000) ? "FullPage read the document" : "FullPage: no document was read");

            foreach (DataType lType in lTypes.Distinct())
            {
                object lData = null;
                // The result code is printed, not checked, so a failed fetch still prints a line
                // with a null value.
                ErrorCode lGot = Reader.GetData(lType, ref lData);
                Console.WriteLine("FullPage GetData: {0} = {1} ({2})", lType, Describe(lData), lGot);
            }
            Console.WriteLine("FullPage Shutdown: " + Reader.Shutdown());
        }

        /// <summary>
        /// Repeats the FullPage sequence through the RTE8000 wrapper, which passes data as raw
        /// bytes with lengths.
        /// </summary>
        static void ReadThroughRTE8000()
        {
            // The stand-in answers the RTE8000 generation of the API that this wrapper was written against.
            Environment.SetEnvironmentVariable("TORRADOR_READER_API", "RTE8000");
            var lRead = new ManualResetEvent(false);
            var lTypes = new List<HighLevelAPI.RTE8000DataType>();
            // This data callback receives the length in l and prints only that length, not the
            // data.
            RTE8000ErrorCode lResult = HighLevelAPI.Initialise(
                (p, t, l, d) => { lTypes.Add(t); Console.WriteLine("RTE8000 data callback: {0} = {1} bytes", t, l); },
                (p, e) => { if (e == EventCode.END_OF_DOCUMENT_DATA) lRead.Set(); },
                (c, m) => Console.WriteLine("RTE8000 error: {0} {1}", c, m), null, 1, 0, 0);
            Console.WriteLine("RTE8000 Initialise: " + lResult);
            var lSettings = new RTE8000Settings();
            // Starts lSize at the marshalled size of the settings, which GetSettings takes by
            // reference.
            int lSize = Marshal.SizeOf(lSettings);
            HighLevelAPI.GetSettings(ref lSettings, ref lSize);
            lSettings.puDataToSend.send = RTE8000.DataSendSet.Flags.CODELINE | RTE8000.DataSendSet.Flags.VISIBLEIMAGE;
            Console.WriteLine("RTE8000 UpdateSettings (send the codeline and the visible image): " + HighLevelAPI.UpdateSettings(ref lSettings));
            // The wrapper's SetState takes the FullPage ReaderState enum.
            Console.WriteLine("RTE8000 SetState: " + HighLevelAPI.SetState(TORRADOR.Readers.FullPage.ReaderState.READER_ENABLED, false));
            Console.WriteLine(lRead.WaitOne(10000) ? "RTE8000 read the document" : "RTE8000: no document was read");

            foreach (HighLevelAPI.RTE8000DataType lType in lTypes.Distinct())
            {
                // Uses a fresh 1,000,000-byte buffer for each type. lLength goes in as the
                // buffer's capacity and is used afterwards as the number of bytes to print or
                // decode.
                byte[] lBuffer = new byte[1000000];
                int lLength = lBuffer.Length;
                RTE8000ErrorCode lGot = HighLevelAPI.GetData(lType, lBuffer, ref lLength);
                // Decodes only the codeline as ASCII from its first lLength bytes. Every other
                // type prints its length only.
                Console.WriteLine("RTE8000 GetData: {0} = {1} ({2})", lType,
                    lType == HighLevelAPI.RTE8000DataType.CD_CODELINE ? System.Text.Encoding.ASCII.GetString(lBuffer, 0, lLength) : lLength + " bytes", lGot);
            }
            Console.WriteLine("RTE8000 Shutdown: " + HighLevelAPI.Shutdown());
        }

        /// <summary>
        /// Formats callback and fetched objects: "Bitmap 640x480" for a bitmap, "5 bytes" for a
        /// 5-byte array, "null" for null, otherwise ToString().
        /// </summary>
        static string Describe(object aData)
        {
            if (aData is Bitmap) return string.Format("Bitmap {0}x{1}", ((Bitmap)aData).Width, ((Bitmap)aData).Height);
            if (aData is byte[]) return ((byte[])aData).Length + " bytes";
            return aData == null ? "null" : aData.ToString();
        }
    }
}
