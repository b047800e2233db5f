/*
 * Drives the single-IDE SSMS add-in through the host form as a user would. Each test starts the
 * add-in, selects Object Explorer nodes, rebuilds menus and clicks items. It then checks menu
 * text, open windows, recorded message-box texts, log lines and mail files. Results are read right
 * after PerformClick, with no waiting. Every connection targets the unreachable address, so the
 * server paths tested are the failure reports.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Configuration;
using System.Windows.Forms;
using SelsaRen.Common.Extensibility;
using SelsaRen.Common.Extensibility.Enums;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Decrypt.Integration;
using SelsaRen.Decrypt.UI.Forms;
using SelsaRen.Stubs.Host;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>
    /// The SSMS add-in loaded by the host stand-in through the loader, as the VS package loads it.
    /// </summary>
    public class HostTests : HostTestBase
    {
        [Fact]
        public void MenusShowTheAddinsItems()
        {
            Start(IDE.SSMS, typeof(SelsaRen.Decrypt.Ssms.Addin.Addin));
            // Built with nothing selected in Object Explorer, so the node command is present but
            // hidden.
            m_host.BuildMenu(m_host.NodeMenu.Items, "NodeMenu");

            Assert.Equal("Launch,-,Resources[Help,Send logs,Support center,Product page,-,About,-,Contact us,Get updates]", Describe(MainMenu()));
            Assert.Equal("Decrypt object(hidden)", Describe(m_host.NodeMenu.Items));
        }

        [Fact]
        public void DecryptObjectIsHiddenOnTheServerNodeAndShownOnAProcedure()
        {
            Start(IDE.SSMS, typeof(SelsaRen.Decrypt.Ssms.Addin.Addin));
            SQLNode procedure = AddProcedure();

            // Parent.Parent is the server node above the database. The command is hidden there and
            // shown once the procedure is selected, so Available follows the selected node's type.
            m_host.Explorer.SelectedSQLNode = procedure.Parent.Parent;
            m_host.BuildMenu(m_host.NodeMenu.Items, "NodeMenu");
            Assert.Equal("Decrypt object(hidden)", Describe(m_host.NodeMenu.Items));

            m_host.Explorer.SelectedSQLNode = procedure;
            m_host.BuildMenu(m_host.NodeMenu.Items, "NodeMenu");
            Assert.Equal("Decrypt object", Describe(m_host.NodeMenu.Items));
        }

        [Fact]
        public void LaunchOpensTheDecryptWindowForTheSelectedDatabase()
        {
            Start(IDE.SSMS, typeof(SelsaRen.Decrypt.Ssms.Addin.Addin));
            // The database node is selected, so the window opens on that database and its title
            // ends in Sales.
            m_host.Explorer.SelectedSQLNode = AddProcedure().Parent;

            MenuItem("Launch").PerformClick();

            DecryptWindow window = Application.OpenForms.OfType<DecryptWindow>().Single();
            Assert.EndsWith("Sales", window.Text);
            // The window is owned by the host form, so in WinForms it stays above it.
            Assert.Same(m_host, window.Owner);
        }

        [Fact]
        public void LaunchOnTheServerNodeOpensTheWindowOnTheDefaultDatabase()
        {
            Start(IDE.SSMS, typeof(SelsaRen.Decrypt.Ssms.Addin.Addin));
            m_host.Explorer.SelectedSQLNode = AddProcedure().Parent.Parent;

            MenuItem("Launch").PerformClick();
            DecryptWindow window = Application.OpenForms.OfType<DecryptWindow>().Single();
            // With the server node selected no database is named, yet the window still opens and
            // tries the server. After queued messages run, it shows the same unreachable message.
            Application.DoEvents();

            Assert.StartsWith("Cannot reach the server localhost,1", window.Controls.OfType<Label>().Single().Text);
        }

        [Fact]
        public void DecryptObjectReportsTheServersError()
        {
            Start(IDE.SSMS, typeof(SelsaRen.Decrypt.Ssms.Addin.Addin));
            m_host.Explorer.SelectedSQLNode = AddProcedure();
            m_host.BuildMenu(m_host.NodeMenu.Items, "NodeMenu");

            // Items[0] is Decrypt object, the only item in the node menu.
            m_host.NodeMenu.Items[0].PerformClick();

            // The error reaches the user in exactly one message box, and the log gets an entry
            // naming the object Secret.
            Assert.StartsWith("Cannot reach the server ADMIN:localhost,1", m_messages.Single());
            Assert.Contains("Cannot decrypt Secret", LogText());
        }

        [Fact]
        public void AboutShowsNameVersionAndCompany()
        {
            Start(IDE.SSMS, typeof(SelsaRen.Decrypt.Ssms.Addin.Addin));

            MenuItem("Resources/About").PerformClick();

            // The expected text is built from the add-in assembly's own version, so it matches
            // whatever version is built.
            Assert.Equal("SelsaRen Decrypt\r\nVersion " + typeof(DecryptInfo).Assembly.GetName().Version + "\r\nSelsaRen", m_messages.Single());
        }

        [Fact]
        public void SendLogsMailsTheLogAfterAskingAndSaysWhenThereIsNone()
        {
            Start(IDE.SSMS, typeof(SelsaRen.Decrypt.Ssms.Addin.Addin));
            string log = Path.Combine(DecryptLogger.LogFolder, DecryptLogger.LogFileName);
            // Deleting the log first makes the first click reach the empty-log branch.
            File.Delete(log);
            // Mail is written as files to the SMTP pickup directory from the test configuration.
            // Counting the files first lets the test expect exactly one new file.
            var smtp = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            string mailFolder = smtp.SpecifiedPickupDirectory.PickupDirectoryLocation;
            Directory.CreateDirectory(mailFolder);
            int mails = Directory.GetFiles(mailFolder).Length;

            MenuItem("Resources/Send logs").PerformClick();
            DecryptLogger.Info("a line to send");
            // This second click finds the logged line and asks before sending. With m_answer at
            // Yes, it writes one mail.
            MenuItem("Resources/Send logs").PerformClick();

            Assert.Equal("The log file is empty; there is nothing to send.", m_messages[0]);
            Assert.Equal($"The log file {log} will be mailed to support@selsaren.com. Send it?", m_messages[1]);
            // The newest file by write time is the mail just sent.
            string mail = File.ReadAllText(Directory.GetFiles(mailFolder).OrderBy(File.GetLastWriteTime).Last());
            Assert.Equal(mails + 1, Directory.GetFiles(mailFolder).Length);
            Assert.Contains("To: support@selsaren.com", mail);
            // The mail carries the log file, named from the IDE and its version.
            Assert.Contains("SSMS14.0.log", mail);
        }

        [Fact]
        public void PagesAreHandedToTheSystem()
        {
            Start(IDE.SSMS, typeof(SelsaRen.Decrypt.Ssms.Addin.Addin));

            foreach (string item in new[] { "Help", "Product page", "Support center", "Get updates", "Contact us" })
            {
                MenuItem("Resources/" + item).PerformClick();
            }

            // Each click leaves an "Opening" line with its target in the log; the log is read once
            // after all five clicks.
            string log = LogText();
            foreach (string address in new[] { "https://www.selsaren.com/decrypt/help", "https://www.selsaren.com/decrypt",
                "https://www.selsaren.com/support", "https://www.selsaren.com/decrypt/updates", "mailto:support@selsaren.com" })
            {
                Assert.Contains("Opening " + address, log);
            }
        }

        [Fact]
        public void LogFileIsNamedFromTheIdeAndVersion()
        {
            Start(IDE.SSMS, typeof(SelsaRen.Decrypt.Ssms.Addin.Addin));

            // IDE SSMS and the host's version 14.0 give SSMS14.0.log; the folder sits under the
            // user's local application data.
            Assert.Equal("SSMS14.0.log", DecryptLogger.LogFileName);
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SelsaRen\\SelsaRenAddinsLogs"),
                DecryptLogger.LogFolder);
        }
    }
}
