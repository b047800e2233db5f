using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.Configuration;
using System.Net.Mail;
using System.Windows.Forms;
using SelsaRen.Common.Licensing;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Decrypt.Decryption;
using SelsaRen.Decrypt.Models;
using SelsaRen.Decrypt.Properties;
using SelsaRen.Decrypt.UI.Forms;

namespace SelsaRen.Decrypt.Integration
{
    /// <summary>
    /// What the add-ins' commands do, on behalf of the host's main window.
    /// </summary>
    public class AddinIntegrator
    {
        #region Fields

        private readonly IWin32Window m_owner;

        #endregion

        public AddinIntegrator(IWin32Window owner)
        {
            m_owner = owner;
        }

        #region Methods

        public bool IsActivationValid()
        {
            return Activation.IsValid(DecryptInfo.Instance.ProductName);
        }

        public void Activate()
        {
            Activation.Activate(m_owner, DecryptInfo.Instance.ProductName);
        }

        public void About()
        {
            DecryptInfo info = DecryptInfo.Instance;
            MetroMessage.Info(m_owner, string.Format("{0}\r\nVersion {1}\r\n{2}", info.ProductName, info.ProductVersion, info.CompanyName));
        }

        public void Help()
        {
            OpenPage(DecryptInfo.Instance.HelpUrl);
        }

        public void ProductPage()
        {
            OpenPage(DecryptInfo.Instance.ProductPageUrl);
        }

        public void SupportCenter()
        {
            OpenPage(DecryptInfo.Instance.SupportCenterUrl);
        }

        public void GetUpdates()
        {
            OpenPage(DecryptInfo.Instance.UpdatesUrl);
        }

        public void ContactUs()
        {
            OpenPage("mailto:" + DecryptInfo.Instance.SupportEmail);
        }

        /// <summary>
        /// Mails the log file, by default the one being written, to support after asking.
        /// </summary>
        public void SendLogs(string logFileName = null)
        {
            string logFile = Path.Combine(DecryptLogger.LogFolder, logFileName ?? DecryptLogger.LogFileName);
            if (!File.Exists(logFile) || new FileInfo(logFile).Length == 0)
            {
                MetroMessage.Info(m_owner, Resources.LogFilesEmpty);
                return;
            }
            if (MetroMessage.Question(m_owner, string.Format(Resources.SendLogsQuestion, logFile, DecryptInfo.Instance.SupportEmail),
                MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            try
            {
                using (var message = new MailMessage())
                using (var smtpClient = new SmtpClient())
                {
                    // The host's mail settings are applied explicitly: Mono's SmtpClient takes
                    // only the network part of them from the configuration.
                    var smtpSettings = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                    smtpClient.DeliveryMethod = smtpSettings.DeliveryMethod;
                    smtpClient.PickupDirectoryLocation = smtpSettings.SpecifiedPickupDirectory.PickupDirectoryLocation;
                    message.To.Add(DecryptInfo.Instance.SupportEmail);
                    message.Subject = string.Format("{0} {1} logs", DecryptInfo.Instance.ProductName, DecryptInfo.Instance.ProductVersion);
                    message.Body = Path.GetFileName(logFile);
                    message.Attachments.Add(new Attachment(new MemoryStream(File.ReadAllBytes(logFile)), Path.GetFileName(logFile)));
                    smtpClient.Send(message);
                }
            }
            catch (Exception exception)
            {
                DecryptLogger.Error("Cannot send the logs\r\n{0}", exception);
                MetroMessage.Warning(m_owner, exception.Message);
            }
        }

        /// <summary>
        /// Opens the decrypt window for the node's server and database; without a node, empty.
        /// </summary>
        public void Launch(SqlNode node)
        {
            var project = new Project { Server = node?.Session.Server, DatabaseName = node?.DatabaseName };
            new DecryptWindow(project).Show(m_owner);
        }

        /// <summary>
        /// Decrypts the node's object on its server and shows the script.
        /// </summary>
        public void DecryptObject(SqlNode node)
        {
            if (node == null)
            {
                return;
            }
            try
            {
                string script = ObjectDecryptor.Decrypt(node.Session.Server, node.DatabaseName, node.SchemaName, node.ObjectName);
                using (var resultsForm = new DecryptionResultsForm(script))
                {
                    resultsForm.ShowDialog(m_owner);
                }
            }
            catch (Exception exception)
            {
                DecryptLogger.Error("Cannot decrypt {0}\r\n{1}", node.ObjectName, exception);
                MetroMessage.Warning(m_owner, exception.Message);
            }
        }

        private void OpenPage(string address)
        {
            DecryptLogger.Info("Opening {0}", address);
            try
            {
                Process.Start(address);
            }
            catch (Exception exception)
            {
                DecryptLogger.Error("Cannot open {0}\r\n{1}", address, exception);
                MetroMessage.Warning(m_owner, exception.Message);
            }
        }

        #endregion
    }
}
