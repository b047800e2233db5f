/*
 * Subclasses the DevExpress TreeList so that it builds its view info from CustomTreeListViewInfo,
 * which as shown adds nothing beyond the base type.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.ViewInfo;

namespace SelsaRen.Decrypt.Controls
{
    public class CustomTreeList : TreeList
    {
        public CustomTreeList():base(null)
        {

        }
        /// <summary>
        /// The tree list uses this factory to get its view info, so any layout overrides added to
        /// CustomTreeListViewInfo take effect.
        /// </summary>
        protected override TreeListViewInfo CreateViewInfo()
        {
            return new CustomTreeListViewInfo(this);
        }
    }
    public class CustomTreeListViewInfo:TreeListViewInfo
    {
        public CustomTreeListViewInfo(TreeList treelist) : base(treelist)
        {

        }
    }
}
