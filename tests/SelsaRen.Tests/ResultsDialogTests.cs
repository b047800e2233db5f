/*
 * Drives DecryptionResultsForm through its buttons and checks the text it shows, saves in four
 * formats, copies and closes. The constructor sets the static MetroMessage.TestAnswer hook to
 * record the message text and answer OK. Dispose clears that hook again so it does not stay set
 * for later tests. SaveAs sets XtraFileDialog.TestFileName before clicking Save, so the file name
 * comes from the test.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Decrypt.UI.Forms;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>
    /// The results dialog, its file dialog and message answered through the stand-ins.
    /// </summary>
    public class ResultsDialogTests : System.IDisposable
    {
        /// <summary>
        /// The script contains &lt; and &amp;, so the HTML and docx checks can look for &amp;lt;
        /// and &amp;amp;, and it has two lines for the docx line checks.
        /// </summary>
        private const string Script = "CREATE PROCEDURE dbo.Secret AS\r\nSELECT 'x < y & z'";
        private readonly DecryptionResultsForm m_form = new DecryptionResultsForm(Script);
        private string m_message;

        public ResultsDialogTests()
        {
            MetroMessage.TestAnswer = text =>
            {
                m_message = text;
                return DialogResult.OK;
            };
            m_form.Show();
        }

        public void Dispose()
        {
            MetroMessage.TestAnswer = null;
            m_form.Dispose();
        }

        /// <summary>
        /// Find searches nested controls too; it indexes the first match, so a missing button
        /// throws IndexOutOfRangeException.
        /// </summary>
        private void Click(string button) => ((Button)m_form.Controls.Find(button, true)[0]).PerformClick();

        private string SaveAs(string extension)
        {
            string file = Path.Combine(TestFiles.NewFolder(), "results" + extension);
            XtraFileDialog.TestFileName = file;
            Click("btnSave");
            // The success message must name the saved path; that is how a save is confirmed.
            Assert.Contains(file, m_message);
            return file;
        }

        [Fact]
        public void ShowsTheMessagesAndSavesThemInEveryFormat()
        {
            Assert.Equal(Script, m_form.Controls.Find("reMessages", true)[0].Text);

            Assert.Equal(Script, File.ReadAllText(SaveAs(".txt")));
            Assert.Contains("x &lt; y &amp; z", File.ReadAllText(SaveAs(".html")));
            using (ZipArchive docx = ZipFile.OpenRead(SaveAs(".docx")))
            using (var reader = new StreamReader(docx.GetEntry("word/document.xml").Open()))
            {
                string xml = reader.ReadToEnd();
                Assert.Contains("CREATE PROCEDURE dbo.Secret AS", xml);
                Assert.Contains("SELECT 'x &lt; y &amp; z'", xml);
            }
            string pdf = Encoding.GetEncoding("iso-8859-1").GetString(File.ReadAllBytes(SaveAs(".pdf")));
            Assert.StartsWith("%PDF", pdf);
            // PDF page text is compressed, so the literal PDF string "(CREATE PROCEDURE dbo.Secret
            // AS)" is searched in each inflated stream.
            Assert.Contains(PdfStreams(pdf), text => text.Contains("(CREATE PROCEDURE dbo.Secret AS)"));
        }

        /// <summary>
        /// Finds each "stream\n" and the next "endstream" and inflates the bytes in between.
        /// Skipping 9 characters passes the 7-character keyword and the 2-byte zlib header, which
        /// DeflateStream does not read. Streams that fail to inflate are dropped by the catch.
        /// </summary>
        private static string[] PdfStreams(string pdf)
        {
            var streams = new System.Collections.Generic.List<string>();
            for (int start = pdf.IndexOf("stream\n"); start >= 0; start = pdf.IndexOf("stream\n", start + 1))
            {
                int end = pdf.IndexOf("endstream", start);
                byte[] data = Encoding.GetEncoding("iso-8859-1").GetBytes(pdf.Substring(start + 9, end - start - 9));
                using (var inflate = new DeflateStream(new MemoryStream(data), CompressionMode.Decompress))
                using (var reader = new StreamReader(inflate, Encoding.GetEncoding("iso-8859-1")))
                {
                    try
                    {
                        streams.Add(reader.ReadToEnd());
                    }
                    catch (Exception e) when (e is IOException || e is InvalidDataException)
                    {
                    }
                }
                // "endstream" is 9 characters, so the next search starts after it.
                start = end + 9;
            }
            return streams.ToArray();
        }

        [Fact]
        public void CancelledOrFailedSaveReportsNoFile()
        {
            // An empty file name acts as a cancelled dialog: nothing is saved and no message
            // appears.
            XtraFileDialog.TestFileName = string.Empty;

            Click("btnSave");

            Assert.Null(m_message);

            // The "missing" subfolder is never created, so the write throws an IOException out of
            // the click and no success message is shown.
            XtraFileDialog.TestFileName = Path.Combine(TestFiles.NewFolder(), "missing", "results.txt");

            Assert.ThrowsAny<IOException>(() => Click("btnSave"));
            Assert.Null(m_message);
        }

        [Fact]
        public void CopiesToClipboardAndCloses()
        {
            Click("btnCopyToClipboard");
            Assert.Equal(Script, Clipboard.GetText());

            Click("btnClose");
            // Closing disposes the form; the later Dispose call runs on an already disposed form.
            Assert.True(m_form.IsDisposed);
        }
    }
}
