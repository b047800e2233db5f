/*
 * Contract for per-node tree list behaviour: expand, collapse, cancellable asynchronous refresh,
 * and an identifying key.
 */
using DevExpress.XtraTreeList.Nodes;
using System.Threading.Tasks;

namespace SelsaRen.Decrypt.Controls
{
    internal interface INodeController
    {
        void CancelRefresh(TreeListNode node);
        void Collapse(TreeListNode node);
        void Expand(TreeListNode node);
        Task RefreshAsync(TreeListNode node);
        string Key { get; }
    }
}
