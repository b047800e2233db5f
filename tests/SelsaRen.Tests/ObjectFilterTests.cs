/*
 * Hosts the object filter panel in a plain form and drives its check boxes and buttons by control
 * name. The project starts with procedures not loaded and only encrypted objects loaded. Message
 * boxes are answered through the shared hook, which records each question, and file dialogs take a
 * preset file name. Handlers subscribe after SetNewProjectValues, so the counts of project changes
 * and filter events start at zero. Tests then read back the boxes, the project's flags and the
 * last filter values the panel raised.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Decrypt.Controls;
using SelsaRen.Decrypt.Helpers;
using ObjectFilter = SelsaRen.Decrypt.Controls.ObjectFilter;
using SelsaRen.Decrypt.Models;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>
    /// The object filter panel in a plain form, dialogs answered through the stand-ins.
    /// </summary>
    public class ObjectFilterTests : System.IDisposable
    {
        private readonly Form m_form = new Form();
        private readonly ObjectFilter m_filter = new ObjectFilter();
        /// <summary>
        /// These settings mark procedures and unencrypted objects as not loaded, so checking either
        /// box must ask before loading.
        /// </summary>
        private readonly Project m_project = new Project { Procedures = false, LoadEncryptedOnly = true };
        private readonly List<string> m_questions = new List<string>();
        private readonly List<ObjectFilterValues> m_changes = new List<ObjectFilterValues>();
        private int m_projectChanges;
        private DialogResult m_answer = DialogResult.Yes;

        public ObjectFilterTests()
        {
            MetroMessage.TestAnswer = text =>
            {
                m_questions.Add(text);
                return m_answer;
            };
            m_form.Controls.Add(m_filter);
            m_form.Show();
            // Bound before the handlers below subscribe, so binding the project is not counted as
            // a change.
            m_filter.SetNewProjectValues(m_project);
            m_project.ProjectChanged += (s, e) => m_projectChanges++;
            m_filter.FilterStateChanged += (s, e) => m_changes.Add(e.ObjectFilterValues);
        }

        public void Dispose()
        {
            MetroMessage.TestAnswer = null;
            m_form.Dispose();
        }

        /// <summary>
        /// Find searches nested containers; [0] throws if no control has that name.
        /// </summary>
        private CheckEdit Box(string name) => (CheckEdit)m_filter.Controls.Find(name, true)[0];

        private void Click(string button) => ((Button)m_filter.Controls.Find(button, true)[0]).PerformClick();

        [Fact]
        public void CheckingAKindNotLoadedLoadsItOnYesAndRevertsOnNo()
        {
            Box("cbProcedures").Checked = false;
            m_answer = DialogResult.No;
            // Checking a kind the project has not loaded asks first. No puts the box back
            // unchecked and leaves the project unchanged.
            Box("cbProcedures").Checked = true;

            Assert.False(Box("cbProcedures").Checked);
            Assert.False(m_project.Procedures);

            m_answer = DialogResult.Yes;
            // With Yes, the project gets Procedures set and raises one change, the last filter
            // event has procedures on, and two questions were asked in all.
            Box("cbProcedures").Checked = true;

            Assert.True(m_project.Procedures);
            Assert.Equal(1, m_projectChanges);
            Assert.True(m_changes[m_changes.Count - 1].Procedures);
            Assert.Equal(2, m_questions.Count);
        }

        [Fact]
        public void LoadingUnencryptedObjectsOnYesReloadsTheProjectOnce()
        {
            // Yes to loading unencrypted objects clears LoadEncryptedOnly and reloads the project
            // once.
            Box("cbNotEncrypted").Checked = false;
            Box("cbNotEncrypted").Checked = true;

            Assert.False(m_project.LoadEncryptedOnly);
            Assert.Equal(1, m_projectChanges);
            Assert.True(m_changes[m_changes.Count - 1].NotEncrypted);
        }

        [Fact]
        public void LastKindAndLastEncryptionStateStayChecked()
        {
            foreach (string box in new[] { "cbDdlTriggers", "cbDmlTriggers", "cbFunctions", "cbProcedures" })
            {
                // After four kinds are cleared, views is the only kind left and encrypted the only
                // state, so both unchecks below are undone. The test expects two questions from
                // these steps in all.
                Box(box).Checked = false;
            }
            Box("cbViews").Checked = false;
            Box("cbEncrypted").Checked = false;

            Assert.True(Box("cbViews").Checked);
            Assert.True(Box("cbEncrypted").Checked);
            Assert.Equal(2, m_questions.Count);
            ObjectFilterValues last = m_changes[m_changes.Count - 1];
            Assert.True(last.Views && last.Encrypted && !last.Functions && !last.NotEncrypted);
        }

        [Fact]
        public void SavedFilterOpensBackLimitedToWhatIsLoadedAfterOfferingToSave()
        {
            string file = Path.Combine(TestFiles.NewFolder(), "filter.xml");
            Box("cbViews").Checked = false;
            // The file dialog returns this preset name, for the save here and the open below.
            XtraFileDialog.TestFileName = file;
            Click("btnSaveFilter");
            Box("cbViews").Checked = true;
            Box("cbFunctions").Checked = false;
            m_questions.Clear();

            m_answer = DialogResult.No;
            XtraFileDialog.TestFileName = file;
            // The saved filter had views off. Opening it after the boxes changed asks once about
            // the current filter, and that question is answered No.
            Click("btnOpenFilter");

            Assert.Single(m_questions);
            Assert.False(Box("cbViews").Checked);
            Assert.True(Box("cbFunctions").Checked);
            // Procedures stays unchecked and NotEncrypted off because the project has not loaded
            // them, whatever the file holds.
            Assert.False(Box("cbProcedures").Checked);
            Assert.False(m_changes[m_changes.Count - 1].NotEncrypted);
        }

        [Fact]
        public void RestoredFilterReplacesTheOnlyCheckedKindWithALaterOne()
        {
            string file = Path.Combine(TestFiles.NewFolder(), "filter.xml");
            foreach (string box in new[] { "cbDdlTriggers", "cbDmlTriggers", "cbFunctions", "cbProcedures" })
            {
                Box(box).Checked = false;
            }
            XtraFileDialog.TestFileName = file;
            // The filter saved here has views as its only kind.
            Click("btnSaveFilter");
            Box("cbDdlTriggers").Checked = true;
            Box("cbViews").Checked = false;

            m_answer = DialogResult.No;
            XtraFileDialog.TestFileName = file;
            // On opening, the file's only kind, views, replaces DDL triggers, the only kind
            // checked before.
            Click("btnOpenFilter");

            Assert.True(Box("cbViews").Checked);
            Assert.False(Box("cbDdlTriggers").Checked);

            Box("cbDdlTriggers").Checked = true;
            Box("cbViews").Checked = false;
            // A project file with the same four kinds off gives the same boxes without a question,
            // so only the one question from opening has been asked.
            m_filter.SetNewProjectValues(new Project
            {
                IsProjectFile = true,
                ObjectFilterValues = new ObjectFilterValues { DdlTriggers = false, DmlTriggers = false, Functions = false, Procedures = false }
            });

            Assert.True(Box("cbViews").Checked);
            Assert.False(Box("cbDdlTriggers").Checked);
            Assert.Single(m_questions);
        }

        [Fact]
        public void ClearResetsTheBoxesToWhatIsLoaded()
        {
            Box("cbViews").Checked = false;
            m_answer = DialogResult.No;

            // Clear sets the boxes back from what the project has loaded: views and encrypted on,
            // procedures and unencrypted off. With No as the answer, the project does not change.
            Click("btnClearFilter");

            Assert.True(Box("cbViews").Checked);
            Assert.False(Box("cbProcedures").Checked);
            Assert.False(Box("cbNotEncrypted").Checked);
            Assert.True(Box("cbEncrypted").Checked);
            Assert.Equal(0, m_projectChanges);
        }
    }
}
