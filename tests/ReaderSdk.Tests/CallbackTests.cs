/*
 * Checks that reader callbacks receive the data carried by files placed in the StandIn before
 * ReadDocument. The first test registers callbacks for certificates, sign requests, warnings and
 * authentication. It then places one file of each kind and compares what each callback recorded;
 * it also checks that the certificate the callback returned can be read back with GetData. The
 * second test shows that the chip data group is read only when the RF password callback's access
 * number matches the placed password and the read is not aborted. The callbacks are set through
 * static members, so the first test unsets those it set before it ends.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TORRADOR.Readers;
using TORRADOR.Readers.FullPage;
using Xunit;
using RF = TORRADOR.Readers.Modules.RF;

namespace ReaderSdk.Tests
{
    public class CallbackTests
    {
        [Fact]
        public void CertificateSignRequestAuthenticationAndWarningCallbacksCarryTheirBuffers()
        {
            using (var lReader = new StandIn())
            {
                var lAsked = new List<string>();
                // The certificate callback answers each request with a two-byte buffer, which
                // GetData later gives back for CD_DOC_SIGNER_CERT.
                lReader.Initialise((t, d) => { }, null, (byte[] aId, RF.CertType aType, out byte[] aCert) =>
                {
                    lAsked.Add(System.Text.Encoding.ASCII.GetString(aId) + " " + aType);
                    aCert = new byte[] { 0x30, 0x82 };
                    return true;
                });
                Reader.SetSignRequestCallback((byte[] aToSign, byte[] aCert, RF.CertType aType, out byte[] aSignature) =>
                {
                    lAsked.Add(System.Text.Encoding.ASCII.GetString(aToSign) + " " + aType);
                    aSignature = new byte[] { 1 };
                    return true;
                });
                var lWarnings = new List<string>();
                Reader.SetWarningCallback((c, m) => lWarnings.Add("callback " + c + " " + m));
                TORRADOR.Readers.Modules.Reader.SetWarningHandler((c, m) => lWarnings.Add("handler " + c + " " + m), System.IntPtr.Zero);
                var lImages = new List<string>();
                // One delegate records authentication images by type and width and the other
                // records results with their text, so the expectations below read "AUTH_PATTERN1
                // 12" and "AUTH_RESULT_SUCCESS 0.97".
                Authentication.SetCallbacks((t, s1, th1, s2, th2) => lImages.Add(t + " " + s1.Width), (r, text) => lImages.Add(r + " " + text));

                lReader.Place("CERT_CT_DOC_SIGNER_CERT.bin", "issuer");
                lReader.Place("SIGN_CT_IS_CERT.bin", "challenge");
                lReader.Place("AUTH_PATTERN1.png", DataTests.Png(12));
                lReader.Place("AUTH_RESULT_SUCCESS.txt", "0.97");
                lReader.Place("WARNING_WARNING_CR5400_ARM_TIMEOUT.txt", "arm timed out");
                Assert.Equal(ErrorCode.NO_ERROR_OCCURRED, Reader.ReadDocument());

                // Both lists are sorted before they are compared, so the checks do not depend on
                // the order in which the callbacks ran.
                Assert.Equal(new[] { "challenge CT_IS_CERT", "issuer CT_DOC_SIGNER_CERT" }, lAsked.OrderBy(s => s));
                object lCertificate = null;
                Reader.GetData(DataType.CD_DOC_SIGNER_CERT, ref lCertificate);
                Assert.Equal(new byte[] { 0x30, 0x82 }, lCertificate);
                Assert.Equal(new[] { "AUTH_PATTERN1 12", "AUTH_RESULT_SUCCESS 0.97" }, lImages.OrderBy(s => s));
                // Each warning reaches both the FullPage callback and the Modules handler, in that
                // order, with the same code and text.
                Assert.Equal(new[] { "callback WARNING_CR5400_ARM_TIMEOUT arm timed out", "handler WARNING_CR5400_ARM_TIMEOUT arm timed out" }, lWarnings);
                // Setting the static callbacks back to null keeps later tests from calling into
                // this test's lists.
                Authentication.SetCallbacks(null, null);
                TORRADOR.Readers.Modules.Reader.SetWarningHandler(null, System.IntPtr.Zero);
            }
        }

        [Fact]
        public void ChipIsReadOnlyWhenTheRFPasswordCallbackGivesItsAccessNumberAndNotOnceAborted()
        {
            using (var lReader = new StandIn())
            {
                var lRead = new List<DataType>();
                bool lAbort = false;
                // Records every data type handed over; once lAbort is set, the arrival of the
                // codeline calls RFAbort from inside the callback.
                lReader.Initialise((t, d) => { lRead.Add(t); if (lAbort && t == DataType.CD_CODELINE) Reader.RFAbort(); });
                string lGiven = "123456";
                Reader.SetRFPasswordCallback((ref RF.RFAccessControlPasswords aPasswords, bool aOnlyMrz, ref RF.AccessControlPasswordMethod aMethod, ref bool aRemoved) =>
                {
                    aPasswords.puCardAccessNumber = lGiven;
                    aMethod = RF.AccessControlPasswordMethod.PASSWORD_CAN;
                    return true;
                });

                // With the callback giving "123456" and the same password placed, the chip file is
                // read after the codeline.
                lReader.Place("RF_PASSWORD.txt", "123456");
                lReader.Place("CD_SCDG1_FILE.bin", "DG1");
                lReader.Place("CD_CODELINE.txt", "P<UTO");
                Reader.ReadDocument();
                Assert.Equal(new[] { DataType.CD_CODELINE, DataType.CD_SCDG1_FILE }, lRead.ToArray());

                // A different access number from the callback means the chip file is skipped,
                // leaving only the codeline.
                lGiven = "654321";
                lRead.Clear();
                lReader.Place("RF_PASSWORD.txt", "123456");
                lReader.Place("CD_SCDG1_FILE.bin", "DG1");
                lReader.Place("CD_CODELINE.txt", "P<UTO");
                Reader.ReadDocument();
                Assert.Equal(new[] { DataType.CD_CODELINE }, lRead.ToArray());

                // Aborted during the read (at its codeline), the chip is not read either.
                lAbort = true;
                lRead.Clear();
                lReader.Place("CD_SCDG1_FILE.bin", "DG1");
                lReader.Place("CD_CODELINE.txt", "P<UTO");
                Reader.ReadDocument();
                Assert.Equal(new[] { DataType.CD_CODELINE }, lRead.ToArray());
            }
        }
    }
}
