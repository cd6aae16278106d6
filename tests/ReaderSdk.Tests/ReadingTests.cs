using System.Collections.Generic;
using TORRADOR.Readers;
using TORRADOR.Readers.FullPage;
using Xunit;

namespace ReaderSdk.Tests
{
    public class ReadingTests
    {
        [Fact]
        public void EnabledReaderReadsAPlacedDocumentsCodelineIntoTheDataCallback()
        {
            using (var lReader = new StandIn())
            {
                var lData = new List<KeyValuePair<DataType, object>>();
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, lReader.Initialise((t, d) => { lock (lData) lData.Add(new KeyValuePair<DataType, object>(t, d)); }));
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.SetState(ReaderState.READER_ENABLED, false));

                lReader.Place("CD_CODELINE.txt", "P<UTOERIKSSON<<ANNA<MARIA<<<<<<<<<<<<<<<<<<<");

                StandIn.Until(() => { lock (lData) return lData.Count > 0; });
                Assert.Equal(DataType.CD_CODELINE, lData[0].Key);
                Assert.Equal("P<UTOERIKSSON<<ANNA<MARIA<<<<<<<<<<<<<<<<<<<", lData[0].Value);
            }
        }
    }
}
