/*
 * Checks the decrypt window and the static decryptor against an address where no server answers,
 * so every connection attempt ends in a reported failure. The window test shows the form, lets it
 * handle queued messages once and then reads its controls. The decryptor tests check the
 * connection error text first. They then check the cipher path with no server: Rc4 alone against a
 * fixed answer, then DecryptImageValue against a value built with Rc4 under a SHA-1 key.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using SelsaRen.Common.MsSQL.Db;
using SelsaRen.Decrypt.Controls;
using SelsaRen.Decrypt.Decryption;
using SelsaRen.Decrypt.Models;
using SelsaRen.Decrypt.UI.Forms;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>
    /// The decrypt window and decryption, against a server address on this machine that does not
    /// answer.
    /// </summary>
    public class DecryptWindowTests
    {
        /// <summary>
        /// Shared by every test here; Connect Timeout=5 caps how long each failed connection
        /// attempt can wait.
        /// </summary>
        public static readonly MsSQLConnectionInfo UnreachableServer =
            new MsSQLConnectionInfo("Data Source=localhost,1;User ID=sa;Password=unused;Connect Timeout=5");

        [Fact]
        public void WindowOpensWithFilterTreeAndTheConnectionMessage()
        {
            using (var window = new DecryptWindow(new Project { Server = UnreachableServer, DatabaseName = "Sales" }))
            {
                window.Show();
                // DoEvents lets the window process messages queued after Show, so the connection
                // message is in the label before the controls are read.
                Application.DoEvents();

                Assert.False(window.ShowIcon);
                Assert.Single(window.Controls.OfType<ObjectFilter>());
                Assert.Empty(window.Controls.OfType<TreeList>().Single().AllNodes);
                Assert.StartsWith("Cannot reach the server localhost,1", window.Controls.OfType<Label>().Single().Text);
            }
        }

        [Fact]
        public void DecryptingOnAnUnreachableServerReportsTheConnectionError()
        {
            // Decrypt wraps the connection failure in InvalidOperationException. The server name
            // in its message carries the ADMIN: prefix, the name form of the dedicated
            // administrator connection, unlike the plain localhost,1 the window reports.
            var error = Assert.Throws<InvalidOperationException>(() => ObjectDecryptor.Decrypt(UnreachableServer, "Sales", "dbo", "Secret"));

            Assert.StartsWith("Cannot reach the server ADMIN:localhost,1", error.Message);
        }

        [Fact]
        public void EncryptedTextIsRc4KeyedWithFamilyGuidObjectIdAndSubObjectId()
        {
            // Known-answer check of Rc4 by itself: key "Key" with plaintext "Plaintext" must give
            // these nine bytes. A failure further down can then be told apart from a fault in the
            // cipher.
            Assert.Equal("BBF316E8D940AF0AD3", BitConverter.ToString(ObjectDecryptor.Rc4(
                System.Text.Encoding.ASCII.GetBytes("Key"), System.Text.Encoding.ASCII.GetBytes("Plaintext"))).Replace("-", ""));

            var familyGuid = new Guid("00112233-4455-6677-8899-aabbccddeeff");
            // The expected key is the SHA-1 of bytes written out by hand, so the test pins the
            // exact byte layout DecryptImageValue must build from its GUID, object id and
            // sub-object id.
            byte[] key = System.Security.Cryptography.SHA1.Create().ComputeHash(new byte[]
            {
                0x33, 0x22, 0x11, 0x00, 0x55, 0x44, 0x77, 0x66, 0x88, 0x99, 0xaa, 0xbb, 0xcc, 0xdd, 0xee, 0xff,
                0x04, 0x03, 0x02, 0x01, 0x01, 0x00
            });
            // RC4 is symmetric, so encrypting the UTF-16 text under that key yields the stored
            // value that decryption must turn back into the same text.
            byte[] imageValue = ObjectDecryptor.Rc4(key, System.Text.Encoding.Unicode.GetBytes("CREATE VIEW v AS SELECT 1"));

            Assert.Equal("CREATE VIEW v AS SELECT 1", ObjectDecryptor.DecryptImageValue(familyGuid, 0x01020304, 1, imageValue));
        }
    }
}
