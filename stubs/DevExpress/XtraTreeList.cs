// Stand-in for DevExpress.XtraTreeList (DevExpress WinForms, not served): a check-box tree whose
// nodes can be hidden, built on System.Windows.Forms.TreeView.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    public class TreeList : TreeView
    {
        private readonly List<TreeListNode> m_nodes = new List<TreeListNode>();

        public TreeList(object ignore)
        {
            CheckBoxes = true;
            ViewInfo = CreateViewInfo();
        }

        public TreeListViewInfo ViewInfo { get; }

        /// <summary>
        /// All nodes, shown or hidden, in the order they were appended.
        /// </summary>
        public IReadOnlyList<TreeListNode> AllNodes => m_nodes;

        protected virtual TreeListViewInfo CreateViewInfo()
        {
            return new TreeListViewInfo(this);
        }

        /// <summary>
        /// Every node goes in at the top level, because nodes have no children in this stub, and
        /// nodeData only supplies the node's text through ToString; DevExpress nodes can nest and
        /// hold a value per column.
        /// </summary>
        public TreeListNode AppendNode(object nodeData, object tag)
        {
            var node = new TreeListNode(this, nodeData?.ToString()) { Tag = tag };
            m_nodes.Add(node);
            Nodes.Add(node.ViewNode);
            return node;
        }

        public void ClearNodes()
        {
            m_nodes.Clear();
            Nodes.Clear();
        }

        public List<TreeListNode> GetAllCheckedNodes()
        {
            return m_nodes.Where(n => n.Visible && n.Checked).ToList();
        }

        internal void ShowNode(TreeListNode node, bool visible)
        {
            if (!visible)
            {
                Nodes.Remove(node.ViewNode);
                return;
            }
            int index = m_nodes.TakeWhile(n => n != node).Count(n => n.Visible);
            Nodes.Insert(index, node.ViewNode);
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly TreeList m_treeList;
        private bool m_visible = true;

        internal TreeListNode(TreeList treeList, string text)
        {
            m_treeList = treeList;
            ViewNode = new TreeNode(text) { Tag = this };
        }

        internal TreeNode ViewNode { get; }

        public object Tag { get; set; }

        public string Text => ViewNode.Text;

        public bool Checked
        {
            get { return ViewNode.Checked; }
            set { ViewNode.Checked = value; }
        }

        public bool Visible
        {
            get { return m_visible; }
            set
            {
                if (m_visible != value)
                {
                    m_visible = value;
                    m_treeList.ShowNode(this, value);
                }
            }
        }
    }
}

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class TreeListViewInfo
    {
        public TreeListViewInfo(TreeList treeList)
        {
            TreeList = treeList;
        }

        public TreeList TreeList { get; }
    }
}
