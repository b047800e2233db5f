using SelsaRen.Common.Logging;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Decrypt.Helpers;
using SelsaRen.Decrypt.Models;
using SelsaRen.Decrypt.Properties;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SelsaRen.Decrypt.Controls
{
	/// <summary>
	///     Contains filters
	/// </summary>
	public partial class ObjectFilter : XtraUserControl
	{
		/// <summary>
		///     Object ddl trigger node index
		/// </summary>
		private const int DDL_NODE_INDEX = 0;

		/// <summary>
		///     Object dml trigger node index
		/// </summary>
		private const int DML_NODE_INDEX = 1;
 
		/// <summary>
		///     Object function node index
		/// </summary>
		private const int FUNCTIONS_NODE_INDEX = 2;
 
		/// <summary>
		/// Not encrypted node index 
		/// </summary>
		private const int NOT_ENCRYPTED_NODE_INDEX = 5;
 
		/// <summary>
		///     Object procedure node index
		/// </summary>
		private const int PROCEDURES_NODE_INDEX = 3;
 
		/// <summary>
		///     Object views node index
		/// </summary>
		private const int VIEWS_NODE_INDEX = 4;

        /// <summary>
        /// Project
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Project Project {get;set;}

        /// <summary>
        ///     Occurs when any filter is checked or unchecked
        /// </summary>
        public event EventHandler<ObjectFilterEventArgs> FilterStateChanged;
        
        public ObjectFilter()
        {
            InitializeComponent();
            Project = new Project();

			// Clearing the style controller lets each button use the hover and pressed colors set
			// on it in the designer instead of a shared style.
			btnClearFilter.StyleController = btnOpenFilter.StyleController = btnSaveFilter.StyleController = null;
            SetIcons();
        }

        /// <summary>
        /// Sets new project values
        /// </summary>
        public void SetNewProjectValues(Project project)
        {
            // This must run before the user touches any check box. The check handlers index
            // m_objectsStatuses, which stays null until SetObjectStatuses runs.
            Project = project;
            SetNewProjectValues();
        }

        /// <summary>
        ///     Gets the object filter event args
        /// </summary>
        public ObjectFilterEventArgs ObjectFilterEventArgs => new ObjectFilterEventArgs
		{
			ObjectFilterValues = new ObjectFilterValues
			{
				DdlTriggers = DdlTriggersChecked,
				DmlTriggers = DmlTriggersChecked,
				Views = ViewsChecked,
				Procedures = ProceduresChecked,
				Encrypted = EncryptedChecked,
				NotEncrypted = !Project.LoadEncryptedOnly && NotEncryptedChecked,
				Functions = FunctionsChecked
			}
		};

        /// <summary>
        ///     Gets or sets if ddl trigger nodes are is loaded
        /// </summary>
        private bool DdlTriggersIsLoaded
        {
            // The *IsLoaded properties say whether the project has loaded that object kind. The
            // *Checked properties are only the visible check boxes.
            get => Project.DdlTriggers;
            set => Project.DdlTriggers = value;
        }

        /// <summary>
        ///     Gets or sets whether DDL triggers are checked
        /// </summary>
        private bool DdlTriggersChecked
        {
            get => cbDdlTriggers.Checked;
            set => cbDdlTriggers.Checked = value;
        }

        /// <summary>
        ///     Gets or sets if dml trigger nodes are is loaded
        /// </summary>
        private bool DmlTriggersIsLoaded
        {
            get => Project.DmlTriggers;
            set => Project.DmlTriggers = value;
        }

        /// <summary>
        ///     Gets or sets whether DML triggers are checked
        /// </summary>
        private bool DmlTriggersChecked
        {
            get => cbDmlTriggers.Checked;
            set => cbDmlTriggers.Checked = value;
        }

        /// <summary>
        ///     Gets or sert the value for the encrypted option
        /// </summary>
        private bool EncryptedChecked
        {
            get => cbEncrypted.Checked;
            set => cbEncrypted.Checked = value;
        }

        /// <summary>
        ///     Gets or sets if functions nodes are is loaded
        /// </summary>
        private bool FunctionsIsLoaded
        {
            get => Project.Functions;
            set => Project.Functions = value;
        }

        /// <summary>
        ///     Gets or sets whether functions are checked
        /// </summary>
        private bool FunctionsChecked
        {
            get => cbFunctions.Checked;
            set => cbFunctions.Checked = value;
        }
 
        /// <summary> 
        ///   Gets or sert the value for the not encrypted option
        /// </summary> 
        private bool NotEncryptedChecked 
        { 
            get => cbNotEncrypted.Checked; 
            set => cbNotEncrypted.Checked = value; 
        } 
 
        /// <summary> 
        ///     Gets or sets if not encrypted nodes are is loaded 
        /// </summary> 
        private bool NotEncryptedIsLoaded 
        { 
            // This is the inverse of LoadEncryptedOnly. Setting it to true clears that flag on the
            // project.
            get => !Project.LoadEncryptedOnly; 
            set => Project.LoadEncryptedOnly = !value; 
        } 

        /// <summary>
        ///     Gets or sets if procedure nodes are is loaded
        /// </summary>
        private bool ProceduresIsLoaded
        {
            get => Project.Procedures;
            set => Project.Procedures = value;
        }

        /// <summary>
        ///     Gets or sets whether procedures are checked
        /// </summary>
        private bool ProceduresChecked
        {
            get => cbProcedures.Checked;
            set => cbProcedures.Checked = value;
        }

        /// <summary>
        ///     Gets or sets if views nodes are is loaded
        /// </summary>
        private bool ViewsIsLoaded
        {
            get => Project.Views;
            set => Project.Views = value;
        }

        /// <summary>
        ///     Gets or sets whether views are checked
        /// </summary>
        private bool ViewsChecked
        {
            get => cbViews.Checked;
            set => cbViews.Checked = value;
        }

        /// <summary>
        ///     Called when <see cref="FilterStateChanged" /> event is called
        /// </summary>
        protected virtual void OnFilterStateChanged(ObjectFilterEventArgs e)
        {
            FilterStateChanged?.Invoke(this, e);
        }

		/// <summary>
        ///     Object types status
        /// </summary>
        private Dictionary<int, bool> m_objectsStatuses;
        /// <summary>
        /// Set by user filter changes and cleared after saving, discarding or resetting. When it is
        /// set, opening a file first asks whether to save.
        /// </summary>
        private bool m_edited;
        /// <summary>
        /// Set while a whole filter is put into the boxes, so the at-least-one rules don't act on
        /// the half-set state between two boxes.
        /// </summary>
        private bool m_restoring;

		#region Methods

		private void btnOpenFilter_Click(object sender, EventArgs e)
        {
            if (m_edited)
            {
                // Cancel leaves the current filter and aborts the open, and so does a save that is
                // cancelled or fails. Yes saves without recording the save path, because the
                // default argument is false.
                DialogResult result = MetroMessage.Question(this, Resources.SaveFilterChangesQuestion, MessageBoxButtons.YesNoCancel);
                switch (result)
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        if (!SaveFilter())
                        {
                            return;
                        }
                        m_edited = false;
                        break;
                    case DialogResult.No:
                        m_edited = false;
                        break;
                }
            }

            using var openDialog = new XtraOpenFileDialog
            {
                InitialDirectory = Settings.DocumentsFiltersFolder,
                FileName = Resources.ObjectFilterDefaultFileName,
                Filter = Resources.DecryptObjectFilterMask
            };

            if (openDialog.ShowDialog(this) != DialogResult.OK)
            {
				return;
			}

			ObjectFilterSettings objectFilterSettings = new ObjectFilterSettings();

			try
			{
				objectFilterSettings.Load(openDialog.FileName);

				m_restoring = true;
				EncryptedChecked = objectFilterSettings.ObjectFilterValues.Encrypted;
                // Each loaded value is ANDed with the loaded state. A filter file therefore never
                // checks a kind the project has not loaded. For example, a file with Views true
                // opened while ViewsIsLoaded is false leaves Views unchecked.
                NotEncryptedChecked = objectFilterSettings.ObjectFilterValues.NotEncrypted && NotEncryptedIsLoaded;
                DdlTriggersChecked = DdlTriggersIsLoaded && objectFilterSettings.ObjectFilterValues.DdlTriggers;
				DmlTriggersChecked = DmlTriggersIsLoaded && objectFilterSettings.ObjectFilterValues.DmlTriggers;
				ProceduresChecked = ProceduresIsLoaded && objectFilterSettings.ObjectFilterValues.Procedures;
				FunctionsChecked = FunctionsIsLoaded && objectFilterSettings.ObjectFilterValues.Functions;
				ViewsChecked = ViewsIsLoaded && objectFilterSettings.ObjectFilterValues.Views;
				m_restoring = false;

				// One final event sends the combined state after all the boxes are set.
				OnFilterStateChanged(ObjectFilterEventArgs);
			}
			catch (Exception exception)
			{
				Logger.Error("Cannot load object filter settings\r\n{0}", exception);
				MetroMessage.Warning(this, string.Format(Resources.CantLoadFilter, exception.Message));
			}
		}

		private void btnSaveFilter_Click(object sender, EventArgs e)
		{
            // Only the explicit Save button stores the folder in the settings. A save made from
            // the Open prompt does not.
            if (SaveFilter(true))
            {
                m_edited = false;
            }
        }

		/// <summary>
		/// Returns true once the filter is written; false when the dialog is cancelled or the
		/// write fails.
		/// </summary>
		private bool SaveFilter(bool savePath = false)
        {
            using var saveFileDialog = new XtraSaveFileDialog
            {
                InitialDirectory = Settings.DocumentsFiltersFolder,
                FileName = Resources.ObjectFilterDefaultFileName,
                Filter = Resources.DecryptObjectFilterMask,
                Title = "Save as"
            };

            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return false;
            }

            ObjectFilterValues objectFilterValues = new ObjectFilterValues
            {
                Encrypted = EncryptedChecked,
                NotEncrypted = NotEncryptedChecked,
                DdlTriggers = DdlTriggersChecked,
                DmlTriggers = DmlTriggersChecked,
                Functions = FunctionsChecked,
                Procedures = ProceduresChecked,
                Views = ViewsChecked
            };

            ObjectFilterSettings objectFilterSettings =
                new ObjectFilterSettings { ObjectFilterValues = objectFilterValues };

            try
            {
                objectFilterSettings.Save(saveFileDialog.FileName);
            }
            catch (Exception exception)
            {
                Logger.Error("Cannot save object filter settings\r\n{0}", exception);
                MetroMessage.Warning(this, string.Format(Resources.CantSaveFilter, exception.Message));
                return false;
            }

            if (savePath)
            {
                Settings.Instance.LastObjectFilterSavePath = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);
                Settings.Instance.Save();
            }
            return true;
		}

		private void btnClearFilter_Click(object sender, EventArgs e)
		{
			// The prompt appears only when some kind is not loaded yet. Answering No still resets
			// the boxes below to what is currently loaded.
			if (m_objectsStatuses.Any(s => !s.Value) &&
				MetroMessage.Warning(this, Resources.LoadAllObjectsQuestion, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// NotEncryptedIsLoaded is included here, so accepting also clears
				// LoadEncryptedOnly.
				ViewsIsLoaded = NotEncryptedIsLoaded = FunctionsIsLoaded = ProceduresIsLoaded = DmlTriggersIsLoaded = DdlTriggersIsLoaded = true;
                // The dictionary is rebuilt after the flags change so later checks see every kind
                // as loaded.
                SetObjectStatuses();
                Project.OnProjectChanged();
            }

            DdlTriggersChecked = DdlTriggersIsLoaded;
            DmlTriggersChecked = DmlTriggersIsLoaded;
            ProceduresChecked = ProceduresIsLoaded;
            FunctionsChecked = FunctionsIsLoaded;
            ViewsChecked = ViewsIsLoaded;
            // Encrypted is always rechecked, so the reset never leaves both encryption states off.
            EncryptedChecked = true;
            NotEncryptedChecked = NotEncryptedIsLoaded;

            m_edited = false;
            OnFilterStateChanged(ObjectFilterEventArgs);
		}

		/// <summary>
		/// This handles the five object-type boxes. Their designer tags run from 1 to 5, each one
		/// more than its *_NODE_INDEX constant, and m_objectsStatuses is keyed by the zero-based
		/// index.
		/// </summary>
		private void ObjectTypesStateChanged(object sender, EventArgs eventArgs)
		{
			CheckEdit checkEdit = sender as CheckEdit;

			if (checkEdit == null)
			{
				return;
			}

			// A missing or non-numeric tag makes Convert throw or yield 0. A 0 falls to the else
			// branch below.
			int tag = Convert.ToInt32(checkEdit.Tag);

			if (tag > 0 && tag < 6)
			{
				// Checking a kind that is not loaded asks the user to load it. Unchecking a kind,
				// or checking one already loaded, goes through the branches below.
				if (!m_objectsStatuses[tag - 1] && checkEdit.Checked)
				{
					if (MetroMessage.Warning(this, Resources.LoadObjectsQuestion, MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						// The status entry is updated together with the Project flag so both stay
						// in step. NOT_ENCRYPTED + 1 is 6, which is outside the 1 to 5 range
						// above.
						m_objectsStatuses[tag - 1] = true;
						switch (tag)
						{
							case DDL_NODE_INDEX + 1:
								DdlTriggersIsLoaded = true;
								break;
							case DML_NODE_INDEX + 1:
								DmlTriggersIsLoaded = true;
								break;
							case FUNCTIONS_NODE_INDEX + 1:
								FunctionsIsLoaded = true;
								break;
							case PROCEDURES_NODE_INDEX + 1:
								ProceduresIsLoaded = true;
								break;
							case VIEWS_NODE_INDEX + 1:
								ViewsIsLoaded = true;
                                break;
                            case NOT_ENCRYPTED_NODE_INDEX + 1:
                                NotEncryptedIsLoaded = true;
                                break;
						}

						Project.OnProjectChanged();
                        OnFilterStateChanged(ObjectFilterEventArgs);
                        m_edited = true;
                    }
                    else
					{
						// Reverting the box raises CheckStateChanged again and re-enters this
						// handler in the unchecked state.
						checkEdit.Checked = false;
					}
				}
				else if (!m_restoring && !DdlTriggersChecked && !DmlTriggersChecked && !ViewsChecked && !ProceduresChecked && !FunctionsChecked)
                {
                    // Rechecking re-enters the handler. The kind is already loaded, so that pass
                    // goes to the final branch and raises FilterStateChanged.
                    checkEdit.CheckState = CheckState.Checked;
                    MetroMessage.Info(this, string.Format(Resources.AtLeastOneObjectMustBeChecked, "\r\n"));
                }
                else
				{
                    OnFilterStateChanged(ObjectFilterEventArgs);
                    m_edited = true;
                }
			}
			else
			{
				// Reached only for tags outside 1 to 5. None of the five type boxes has such a
				// tag.
				if (m_objectsStatuses.Any(s => !s.Value))
				{
					if (MetroMessage.Warning(this, Resources.LoadAllObjectsQuestion, MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						FunctionsIsLoaded = ViewsIsLoaded = ProceduresIsLoaded = DmlTriggersIsLoaded = DdlTriggersIsLoaded = true;
                        SetObjectStatuses();
                        Project.OnProjectChanged();
                        OnFilterStateChanged(ObjectFilterEventArgs);
                        m_edited = true;
                    }
                    else
					{
						checkEdit.Checked = false;
					}
				}
                else if (!DdlTriggersChecked && !DmlTriggersChecked && !ViewsChecked && !ProceduresChecked && !FunctionsChecked)
                {
                    MetroMessage.Info(this, Resources.AtLeastOneObjectMustBeChecked);
                    checkEdit.Checked = true;
                }
                else
				{
					m_edited = true;
					OnFilterStateChanged(ObjectFilterEventArgs);
				}
			}
		}

		private void SetIcons()
		{
			btnOpenFilter.ImageOptions.Image = SelsaRen.Common.UI.Icons.OpenBlackBackground.Small();
			btnClearFilter.ImageOptions.Image = SelsaRen.Common.UI.Icons.CirclesCircleCancel.Small();
			btnSaveFilter.ImageOptions.Image = SelsaRen.Common.UI.Icons.Save.Small(SelsaRen.Common.UI.Overlays.layer_17);

			pboxEncrypted.Image = SelsaRen.Common.UI.Icons.Key.Small();
			pboxUnencrypted.Image = SelsaRen.Common.UI.Icons.SecurityUnknown.Small();
			pboxDDLTriggers.Image = SelsaRen.Common.UI.Icons.ApplicationAddhighlightedTableJoin02.Small();
			pboxDMLTriggers.Image = SelsaRen.Common.UI.Icons.ForeignKey.Small();
			pboxFunctions.Image = SelsaRen.Common.UI.Icons.ToolsFxCalculator.Small();
			pboxProcedures.Image = SelsaRen.Common.UI.Icons.FrameStoredProcedure.Small();
			pboxViews.Image = SelsaRen.Common.UI.Icons.FrameToolboxView.Small();
		}

        /// <summary>
        /// Sets values for objects when creating new project
        /// </summary>
        private void SetNewProjectValues()
        {
            // A project opened from a file restores its saved filter. Otherwise the defaults
            // stored in Settings are used.
            m_restoring = true;
            if (Project is { IsProjectFile: true })
            {
                // This must come before the check box assignments. Each assignment can fire a
                // handler that reads m_objectsStatuses.
                SetObjectStatuses();

                DdlTriggersChecked = Project.ObjectFilterValues.DdlTriggers;
                DmlTriggersChecked = Project.ObjectFilterValues.DmlTriggers;
                ProceduresChecked = Project.ObjectFilterValues.Procedures;
                FunctionsChecked = Project.ObjectFilterValues.Functions;
                ViewsChecked = Project.ObjectFilterValues.Views;
                NotEncryptedChecked = Project.ObjectFilterValues.NotEncrypted;
                EncryptedChecked = Project.ObjectFilterValues.Encrypted;
            }
            else
            {
                SetObjectStatuses();

                DdlTriggersChecked = Settings.Instance.Project.ObjectFilterValues.DdlTriggers;
                DmlTriggersChecked = Settings.Instance.Project.ObjectFilterValues.DmlTriggers;
                ProceduresChecked = Settings.Instance.Project.ObjectFilterValues.Procedures;
                FunctionsChecked = Settings.Instance.Project.ObjectFilterValues.Functions;
                ViewsChecked = Settings.Instance.Project.ObjectFilterValues.Views;
                NotEncryptedChecked = Settings.Instance.Project.ObjectFilterValues.NotEncrypted;
                EncryptedChecked = Settings.Instance.Project.ObjectFilterValues.Encrypted;
            }
            m_restoring = false;
        }

        /// <summary>
        ///     Sets object statuses
        /// </summary>
        private void SetObjectStatuses() 
		{ 
			// A new dictionary is built each time, taking a snapshot of the current *IsLoaded
			// flags under the zero-based checkEdit indexes 0 to 5.
			m_objectsStatuses = new Dictionary<int, bool>
			{
				{ DDL_NODE_INDEX, DdlTriggersIsLoaded},
				{ DML_NODE_INDEX, DmlTriggersIsLoaded },
				{ FUNCTIONS_NODE_INDEX, FunctionsIsLoaded},
				{ PROCEDURES_NODE_INDEX, ProceduresIsLoaded },
				{ VIEWS_NODE_INDEX, ViewsIsLoaded},
				{ NOT_ENCRYPTED_NODE_INDEX , NotEncryptedIsLoaded}
			};
		}

		/// <summary>
		/// This handles the two encryption-state boxes. In the designer, Encrypted has tag 1 and
		/// Not encrypted has tag 2.
		/// </summary>
		private void EncryptionStatesStateChanged(object sender, EventArgs eventArgs)
		{
			CheckEdit checkEdit = sender as CheckEdit;

			if (checkEdit == null)
			{
				return;
			}

			// Checking Not encrypted while only encrypted objects are loaded asks the user to load
			// the unencrypted ones first.
			if (Convert.ToInt32(checkEdit.Tag) == 2 && !m_objectsStatuses[NOT_ENCRYPTED_NODE_INDEX] &&
				checkEdit.CheckState == CheckState.Checked)
			{
				if (MetroMessage.Warning(this, Resources.LoadDecryptedObjectsQuestion, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					m_objectsStatuses[NOT_ENCRYPTED_NODE_INDEX] = true;
					NotEncryptedIsLoaded = true;
					Project.OnProjectChanged();
					m_edited = true;
					OnFilterStateChanged(ObjectFilterEventArgs);
				}
				else
				{
					// Reverting re-enters this handler with the box unchecked, so it falls to the
					// checks below.
					checkEdit.Checked = false;
				}
			}
            else if (!m_restoring && !EncryptedChecked && (Project.LoadEncryptedOnly || !NotEncryptedChecked))
            {
                MetroMessage.Info(this, Resources.AtLeastOneEncryptionStateMustBeChecked);
                // Rechecking re-enters the handler, which then raises FilterStateChanged through
                // the last branch.
                checkEdit.Checked = true;
            }
            else
            {
                m_edited = true;
                OnFilterStateChanged(ObjectFilterEventArgs);
            }
        }

		#endregion
	}
}
