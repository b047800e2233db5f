using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using SelsaRen.Common.Logging;
using SelsaRen.Common.Scripting;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Decrypt.Controls;
using SelsaRen.Decrypt.Decryption;
using SelsaRen.Decrypt.Helpers;
using SelsaRen.Decrypt.Models;
using SelsaRen.Decrypt.Properties;
using ObjectFilter = SelsaRen.Decrypt.Controls.ObjectFilter;

namespace SelsaRen.Decrypt.UI.Forms
{
    /// <summary>
    /// The decrypt tool's window: the object filter beside the tree of the project's objects, and
    /// a command that decrypts the checked ones.
    /// </summary>
    public class DecryptWindow : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        #region Fields

        private readonly Project m_project;
        private readonly ObjectFilter m_objectFilter;
        private readonly CustomTreeList m_treeList;
        private readonly SimpleButton m_btnDecrypt;
        private readonly Label m_lblStatus;

        #endregion

        public DecryptWindow(Project project)
        {
            m_project = project;
            Text = project.Server == null ? Resources.NewProjectTitle : string.Format("{0} - {1}", Resources.NewProjectTitle, project.DatabaseName);
            ClientSize = new System.Drawing.Size(640, 480);

            m_objectFilter = new ObjectFilter { Dock = DockStyle.Left };
            m_treeList = new CustomTreeList { Dock = DockStyle.Fill };
            m_btnDecrypt = new SimpleButton { Text = "Decrypt", Dock = DockStyle.Top };
            m_lblStatus = new Label { Dock = DockStyle.Bottom, AutoSize = false, Height = 40 };
            Controls.Add(m_treeList);
            Controls.Add(m_btnDecrypt);
            Controls.Add(m_objectFilter);
            Controls.Add(m_lblStatus);

            m_objectFilter.SetNewProjectValues(project);
            m_objectFilter.FilterStateChanged += (sender, e) => ApplyFilter(e.ObjectFilterValues);
            m_project.ProjectChanged += (sender, e) => LoadObjects();
            m_btnDecrypt.Click += (sender, e) => DecryptCheckedObjects();
        }

        #region Methods

        protected override DevExpress.Skins.XtraForm.RibbonFormPainter CreateFormBorderPainter()
        {
            return new RibbonFormPainterEx(this, LookAndFeel);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            LoadObjects();
        }

        /// <summary>
        /// Fills the tree with the project's objects, as its flags ask.
        /// </summary>
        public void LoadObjects()
        {
            m_treeList.ClearNodes();
            if (m_project.Server == null)
            {
                m_lblStatus.Text = Resources.NoServerSelected;
                return;
            }
            try
            {
                foreach (SqlObject sqlObject in ObjectDecryptor.LoadObjects(m_project.Server, m_project.DatabaseName, m_project))
                {
                    m_treeList.AppendNode(sqlObject.FullName, sqlObject);
                }
                ApplyFilter(m_objectFilter.ObjectFilterEventArgs.ObjectFilterValues);
                m_lblStatus.Text = m_treeList.AllNodes.Count == 0 ? Resources.NoObjectsFound : string.Empty;
            }
            catch (Exception exception)
            {
                Logger.Error("Cannot load the objects of {0}\r\n{1}", m_project.DatabaseName, exception);
                m_lblStatus.Text = exception.Message;
            }
        }

        private void ApplyFilter(ObjectFilterValues values)
        {
            foreach (TreeListNode node in m_treeList.AllNodes)
            {
                var sqlObject = (SqlObject)node.Tag;
                node.Visible = (sqlObject.IsEncrypted ? values.Encrypted : values.NotEncrypted) && IsShown(sqlObject.Class, values);
            }
        }

        private static bool IsShown(SqlObjClass objClass, ObjectFilterValues values)
        {
            switch (objClass)
            {
                case SqlObjClass.Procedure:
                    return values.Procedures;
                case SqlObjClass.View:
                    return values.Views;
                case SqlObjClass.Function:
                    return values.Functions;
                case SqlObjClass.DmlTrigger:
                    return values.DmlTriggers;
                default:
                    return values.DdlTriggers;
            }
        }

        private void DecryptCheckedObjects()
        {
            List<SqlObject> sqlObjects = m_treeList.GetAllCheckedNodes().Select(n => (SqlObject)n.Tag).ToList();
            if (sqlObjects.Count == 0)
            {
                MetroMessage.Info(this, Resources.CheckObjectToDecrypt);
                return;
            }
            var scripts = new StringBuilder();
            foreach (SqlObject sqlObject in sqlObjects)
            {
                try
                {
                    scripts.Append(ObjectDecryptor.Decrypt(m_project.Server, m_project.DatabaseName, sqlObject.Schema, sqlObject.Name));
                }
                catch (Exception exception)
                {
                    Logger.Error("Cannot decrypt {0}\r\n{1}", sqlObject.FullName, exception);
                    scripts.Append(CommentsHelper.GetComment(sqlObject.FullName + ": " + exception.Message));
                }
                scripts.Append(SqlHelper.Delimiter);
            }
            using (var resultsForm = new DecryptionResultsForm(scripts.ToString()))
            {
                resultsForm.ShowDialog(this);
            }
        }

        #endregion
    }
}
