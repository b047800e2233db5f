// Stand-in for DevExpress.LookAndFeel and the ribbon form (DevExpress WinForms, not served): the
// application-wide skin, and a form whose border painter decides the caption icon.
using System;
using System.Drawing;
using DevExpress.Skins;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.LookAndFeel
{
    /// <summary>
    /// The skin applied to the forms; setting another one raises StyleChanged.
    /// </summary>
    public class UserLookAndFeel : ISkinProvider
    {
        private string m_skinName = "Office 2013";

        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public event EventHandler StyleChanged;

        public string SkinName
        {
            get { return m_skinName; }
            set
            {
                m_skinName = value;
                StyleChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

namespace DevExpress.Skins
{
    public interface ISkinProvider
    {
        string SkinName { get; }
    }
}

namespace DevExpress.Skins.XtraForm
{
    /// <summary>
    /// Paints a ribbon form's border; the icon size decides whether the caption shows the icon.
    /// </summary>
    public class RibbonFormPainter
    {
        public RibbonFormPainter(RibbonForm form, ISkinProvider provider)
        {
            Form = form;
            Provider = provider;
        }

        public RibbonForm Form { get; }
        public ISkinProvider Provider { get; }

        public Size IconSize => GetIconSize();

        protected virtual Size GetIconSize()
        {
            return System.Windows.Forms.SystemInformation.SmallIconSize;
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>
    /// A form painted by a RibbonFormPainter: the caption shows no icon when the painter gives it
    /// no room.
    /// </summary>
    public class RibbonForm : XtraEditors.XtraForm
    {
        protected virtual Skins.XtraForm.RibbonFormPainter CreateFormBorderPainter()
        {
            return new Skins.XtraForm.RibbonFormPainter(this, LookAndFeel);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            ShowIcon = !CreateFormBorderPainter().IconSize.IsEmpty;
            base.OnHandleCreated(e);
        }
    }
}
