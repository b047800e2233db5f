/*
 * Shows a block of message text in a read-only rich edit control and lets the user save, copy or
 * close it. Both constructors end in the string constructor, which fills the control. The Save
 * button builds a timestamped default name, shows a save dialog and hands the control itself to
 * ExecutionResultsReporter to write the chosen file. The resize handler defers a scroll bar check
 * until the resize has been processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelsaRen.Decrypt.Helpers;
using SelsaRen.Common.MsSQL.Db;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Decrypt.UI.Forms
{
    public partial class DecryptionResultsForm : DevExpress.XtraEditors.XtraForm
    {
        #region Fields

        private readonly Dictionary<string, string> m_formats = new Dictionary<string, string>
            {
                { ".txt", "Text file" },
                { ".docx", "Document" },
                { ".html", "HTML" },
                { ".pdf", "PDF" },
            };

        private string m_messages;
        #endregion

        public DecryptionResultsForm(string messages)
        {
            InitializeComponent();
            m_messages = messages;
            // The control holds the displayed copy; copy and save read from reMessages, not from
            // m_messages.
            reMessages.Text = m_messages;
        }

        /// <summary>
        /// Joins the message texts with Environment.NewLine, so "A" and "B" become "A", a line
        /// break, then "B". The sequence must not be empty, because Aggregate without a seed throws
        /// InvalidOperationException on an empty sequence.
        /// </summary>
        public DecryptionResultsForm(IEnumerable<SqlServerMessage> messages)
        : this(messages.Select(m => m.Message)
                .Aggregate((x, y) => x + Environment.NewLine + y))
        { }       

        /// <summary>
        /// The fixed-width, year-first pattern makes default names sort in time order within a
        /// folder.
        /// </summary>
        internal static string GetFormattedDateTimeStamp
        {
            // The HH pattern is a 24-hour clock, so 03:00 and 15:00 give different stamps.
            get { return DateTime.Now.ToString("yyyyMMdd_HH-mm-ss"); }
        }

        public void SaveResults()
        {
            // The default name has no extension.
            var fileName = $"Execution_results_{GetFormattedDateTimeStamp}";
            SaveResults(fileName);
        }

        public void SaveResults(string filePath)
        {
            var saveResultsDialog = new DevExpress.XtraEditors.XtraSaveFileDialog
            {
                InitialDirectory = Settings.DocumentsExportFolder,
                Filter = ExecutionResultsReporter.GetSaveDialogFilter()
            };

            // The argument only pre-fills the dialog; whatever the user finally picks in the
            // dialog's FileName is what gets written and reported.
            saveResultsDialog.FileName = filePath;


            // Cancelling the dialog returns before anything is written; the success message
            // follows the write.
            if (saveResultsDialog.ShowDialog() == DialogResult.OK)
            {
                ExecutionResultsReporter.SaveResults(reMessages, saveResultsDialog.FileName);
                MetroMessage.Info(this,
                    string.Format(Properties.Resources.FileCreatedSuccessfully, saveResultsDialog.FileName));
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnCopyToClipboard_Click(object sender, EventArgs e)
        {
            // The selection is saved and restored so that copying the whole text doesn't leave
            // everything highlighted.
            var previousSelection = reMessages.Document.Selection;
            reMessages.SelectAll();
            reMessages.Copy();
            reMessages.Document.Selection = previousSelection;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveResults();
        }

        private void reMessages_Resize(object sender, System.EventArgs e)
        {
            // BeginInvoke queues the check to run after the current resize is handled, so the
            // scroll bar state it reads reflects the new size.
            this.BeginInvoke(new MethodInvoker(delegate ()
            {
                // Reads the control's non-public VerticalScrollBar by reflection; the as cast
                // yields null if the value is not a ScrollBarBase, which the next check guards.
                var verticalScrollBar = typeof(DevExpress.XtraRichEdit.RichEditControl).GetProperty("VerticalScrollBar",
                        BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sender, null) as
                    DevExpress.XtraEditors.ScrollBarBase;
                if (verticalScrollBar != null)
                {
                    // The option is set to mirror the inner bar's Enabled state.
                    if (verticalScrollBar.Enabled)
                    {
                        reMessages.Options.VerticalScrollbar.Visibility =
                            DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Visible;
                    }
                    else
                    {
                        reMessages.Options.VerticalScrollbar.Visibility =
                            DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Hidden;
                    }
                }
            }));
        }
    }
}
