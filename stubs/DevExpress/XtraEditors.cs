// Stand-in for DevExpress.XtraEditors (DevExpress WinForms, not served): forms, buttons, check
// boxes and file dialogs on top of System.Windows.Forms.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder,
        Simple
    }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        /// <summary>
        /// The window is created at once, as the skinned form does, so a form may queue work on it
        /// while it lays itself out.
        /// </summary>
        public XtraForm()
        {
            CreateHandle();
        }

        /// <summary>
        /// The look and feel the form is painted with.
        /// </summary>
        public UserLookAndFeel LookAndFeel => UserLookAndFeel.Default;
    }

    public class XtraUserControl : UserControl
    {
    }

    public class XtraScrollableControl : Panel
    {
        public XtraScrollableControl()
        {
            AutoScroll = true;
        }
    }

    public class ScrollBarBase : VScrollBar
    {
    }

    public class ButtonImageOptions
    {
        public Image Image { get; set; }
    }

    /// <summary>
    /// A push button that shows its image beside the text.
    /// </summary>
    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            ImageOptions = new ButtonImageOptions();
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public object StyleController { get; set; }
        public ButtonImageOptions ImageOptions { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHovered { get; } = new AppearanceObject();
        public AppearanceObject AppearancePressed { get; } = new AppearanceObject();
        public Controls.BorderStyles ButtonStyle { get; set; }
        public DefaultBoolean ShowFocusRectangle { get; set; }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            Image = ImageOptions.Image;
            base.OnPaint(pevent);
        }
    }

    public class CheckEditImageOptions
    {
        public int ImageIndexChecked { get; set; }
        public int ImageIndexGrayed { get; set; }
        public int ImageIndexUnchecked { get; set; }
        public ImageCollection Images { get; set; }
    }

    public class RepositoryItemCheckEdit : System.ComponentModel.ISupportInitialize
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public string Caption { get; set; }
        public CheckEditImageOptions ImageOptions { get; } = new CheckEditImageOptions();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// A check box whose value can be set through EditValue; every change of its value raises
    /// CheckStateChanged.
    /// </summary>
    public class CheckEdit : CheckBox
    {
        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();

        public new bool Checked
        {
            get { return base.Checked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        public object EditValue
        {
            get { return Checked; }
            set { Checked = value is bool isChecked && isChecked; }
        }
    }

    /// <summary>
    /// Common part of the file dialogs: a test may set TestFileName to answer the next dialog
    /// without showing it (an empty name cancels); otherwise the WinForms dialog is shown.
    /// </summary>
    public abstract class XtraFileDialog : System.IDisposable
    {
        public static string TestFileName { get; set; }

        public string InitialDirectory { get; set; }
        public string FileName { get; set; }
        public string Filter { get; set; }
        public string Title { get; set; }

        public DialogResult ShowDialog(IWin32Window owner = null)
        {
            if (TestFileName != null)
            {
                string answer = TestFileName;
                TestFileName = null;
                if (answer.Length == 0)
                {
                    return DialogResult.Cancel;
                }
                FileName = answer;
                return DialogResult.OK;
            }
            using (FileDialog dialog = CreateDialog())
            {
                dialog.InitialDirectory = InitialDirectory;
                dialog.FileName = FileName;
                dialog.Filter = Filter;
                dialog.Title = Title;
                DialogResult result = dialog.ShowDialog(owner);
                FileName = dialog.FileName;
                return result;
            }
        }

        protected abstract FileDialog CreateDialog();

        public void Dispose()
        {
        }
    }

    public class XtraOpenFileDialog : XtraFileDialog
    {
        protected override FileDialog CreateDialog() => new OpenFileDialog();
    }

    public class XtraSaveFileDialog : XtraFileDialog
    {
        protected override FileDialog CreateDialog() => new SaveFileDialog();
    }
}
