/*
 * Checks that a reader request for an external certificate makes the program ask for a file and
 * pass that file's bytes to the reader. The test writes a certificate file and places a document
 * file named after the request. It waits for a second window to open, enters the path and clicks
 * Open. After the read ends, it compares the reader's CD_DOC_SIGNER_CERT data with the file.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TORRADOR.Readers;
using TORRADOR.Readers.FullPage;
using Xunit;

namespace ReaderExpo.Tests
{
    [Collection("Program")]
    public class CertificateTests
    {
        private readonly ProgramFixture prProgram;

        public CertificateTests(ProgramFixture aProgram) { prProgram = aProgram; }

        /// <summary>
        /// Searches depth-first, testing a control before its children, and returns the first
        /// match. It returns null when nothing matches.
        /// </summary>
        private static T Find<T>(Control aParent, System.Func<T, bool> aWhich) where T : Control
        {
            foreach (Control lChild in aParent.Controls)
            {
                if (lChild is T && aWhich((T)lChild)) return (T)lChild;
                T lFound = Find(lChild, aWhich);
                if (lFound != null) return lFound;
            }
            return null;
        }

        [Fact]
        public void CertificateRequestAsksTheUserForAFileAndHandsItsBytesToTheReader()
        {
            string lCertificate = Path.Combine(prProgram.Folder, "signer.cer");
            // The test only compares these bytes with what the reader returns, so their content
            // matters only as a comparison value.
            File.WriteAllBytes(lCertificate, new byte[] { 0x30, 0x82, 0x01, 0x0A, 0x02 });
            // Placing this file in document/ starts the read. Its name carries CT_DOC_SIGNER_CERT,
            // which the dialog title asserted below names.
            File.WriteAllText(Path.Combine(prProgram.Folder, "document", "CERT_CT_DOC_SIGNER_CERT.bin"), "issuer");

            Form lDialog = null;
            // Polls for up to the default 10 s until a form other than the main window is open,
            // and keeps it in lDialog.
            ProgramFixture.Until(() => (lDialog = prProgram.On(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != prProgram.Form))) != null);
            prProgram.On(() =>
            {
                Assert.Equal("Open external certificate: CT_DOC_SIGNER_CERT", lDialog.Text);
                Find<ComboBox>(lDialog, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = lCertificate;
                // Removes "&" because a mnemonic marker such as "&Open" would otherwise fail the
                // text comparison.
                Find<Button>(lDialog, b => b.Text.Replace("&", "") == "Open").PerformClick();
            });
            prProgram.ReadToTheEnd();

            object lReceived = null;
            // Polls because the certificate may reach the reader only some time after the read has
            // ended.
            ProgramFixture.Until(() => Reader.GetData(DataType.CD_DOC_SIGNER_CERT, ref lReceived) == ErrorCode.NO_ERROR_OCCURRED);
            Assert.Equal(File.ReadAllBytes(lCertificate), (byte[])lReceived);
        }
    }
}
