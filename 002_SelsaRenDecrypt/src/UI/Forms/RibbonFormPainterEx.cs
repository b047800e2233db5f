using System.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Drawing;
using DevExpress.XtraBars.Ribbon.Gallery.Drawing;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;

namespace SelsaRen.Decrypt.UI.Forms
{
    /// <summary>
    /// Ribbon form painter used to suppress the title-bar icon.
    /// </summary>
    public class RibbonFormPainterEx : DevExpress.Skins.XtraForm.RibbonFormPainter
    {
        public RibbonFormPainterEx(RibbonForm form, ISkinProvider provider) : base(form, provider)
        {
        }

        /// <summary>
        /// A zero size leaves no room for the icon in the caption.
        /// </summary>
        protected override Size GetIconSize()
        {
            // empty icon, meaning, icon is hidden
            return Size.Empty;
        }
    }
}
