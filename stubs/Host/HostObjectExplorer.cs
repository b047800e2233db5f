// Part of the IDE host stand-in: its Object Explorer, a tree of servers, databases and modules.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Common.Extensibility;
using SelsaRen.Common.Extensibility.Enums;

namespace SelsaRen.Stubs.Host
{
    public class HostObjectExplorer : ObjectExplorer
    {
        public HostObjectExplorer(TreeView tree)
        {
            Tree = tree;
        }

        public TreeView Tree { get; }

        public override SQLNode SelectedSQLNode
        {
            get { return Tree.SelectedNode?.Tag as SQLNode; }
            set { Tree.SelectedNode = AllTreeNodes(Tree.Nodes).FirstOrDefault(n => n.Tag == value); }
        }

        public override ServerObjectType SelectedNodeType => SelectedSQLNode?.ObjType ?? ServerObjectType.Unknown;

        public override SQLNode GetNode(EFCurrentSession session, string type, string schema, string name, string parentName)
        {
            return AllTreeNodes(Tree.Nodes).Select(n => n.Tag as SQLNode).FirstOrDefault(n => n != null
                && n.Type == type && n.Schema == schema && n.Name == name && (n.Parent?.Name ?? n.ParentName) == parentName);
        }

        /// <summary>
        /// Shows a node under its parent's node, or at the top.
        /// </summary>
        public SQLNode AddNode(SQLNode node)
        {
            TreeNodeCollection nodes = node.Parent == null ? Tree.Nodes : AllTreeNodes(Tree.Nodes).First(n => n.Tag == node.Parent).Nodes;
            nodes.Add(new TreeNode(string.IsNullOrEmpty(node.Schema) ? node.Name : node.Schema + "." + node.Name) { Tag = node });
            return node;
        }

        private static IEnumerable<TreeNode> AllTreeNodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(AllTreeNodes(n.Nodes)));
        }
    }
}
