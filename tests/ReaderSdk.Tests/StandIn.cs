using System;
using System.IO;
using System.Threading;
using TORRADOR.Readers;
using TORRADOR.Readers.FullPage;
using Xunit;

// The reader (the stand-in's state) is one per process: its tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReaderSdk.Tests
{
    /// <summary>
    /// A reader folder of its own for each test; the reader is shut down afterwards.
    /// </summary>
    public class StandIn : IDisposable
    {
        public StandIn()
        {
            Folder = Path.Combine(Path.GetTempPath(), "reader-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Folder, "document"));
            Environment.SetEnvironmentVariable("TORRADOR_READER_DIR", Folder);
        }

        public string Folder { get; private set; }

        public string Document(string aName) { return Path.Combine(Folder, "document", aName); }

        public void Place(string aName, byte[] aData) { File.WriteAllBytes(Document(aName), aData); }

        public void Place(string aName, string aText) { File.WriteAllText(Document(aName), aText); }

        /// <summary> Initialises FullPage.Reader, waits until the reader has come up and asks for every item. </summary>
        public ErrorCode Initialise(DataDelegate aData, EventDelegate aEvent = null, CertificateDelegate aCertificate = null)
        {
            ErrorCode lResult = Reader.Initialise(aData, e => { if (aEvent != null) aEvent(e); },
                                                  (c, m) => Errors.Add(c), aCertificate, true, false);
            Until(() => Reader.GetState() == ReaderState.READER_DISABLED);
            // Every item of a document is asked for (front and rear); the data-to-send test asks for fewer.
            ReaderSettings lSettings;
            Reader.GetSettings(out lSettings);
            lSettings.puDataToSend.send = lSettings.puDataToSend.sendRear = -1;
            Reader.UpdateSettings(lSettings);
            return lResult;
        }

        public readonly System.Collections.Generic.List<ErrorCode> Errors = new System.Collections.Generic.List<ErrorCode>();

        public static void Until(Func<bool> aCondition, int aMilliseconds = 5000)
        {
            for (int i = 0; i < aMilliseconds / 20 && !aCondition(); i++)
            {
                Thread.Sleep(20);
            }
            Assert.True(aCondition());
        }

        public void Dispose()
        {
            if (Reader.IsInitialised())
            {
                Reader.Shutdown();
            }
            Environment.SetEnvironmentVariable("TORRADOR_READER_API", null);
            Directory.Delete(Folder, true);
        }
    }
}
