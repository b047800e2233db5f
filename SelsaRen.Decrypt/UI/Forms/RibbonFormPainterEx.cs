/*
 * Paints ribbon forms as the base RibbonFormPainter does, except that it reports an empty icon
 * size, so no space is set aside for the form icon.
 */
using System.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;

namespace SelsaRen.Decrypt.UI.Forms
{
    public class RibbonFormPainterEx : DevExpress.Skins.XtraForm.RibbonFormPainter
    {
        public RibbonFormPainterEx(RibbonForm form, ISkinProvider provider) : base(form, provider)
        {
        }

        protected override Size GetIconSize()
        {
            // empty icon, meaning, icon is hidden
            return Size.Empty;
        }
    }
}
