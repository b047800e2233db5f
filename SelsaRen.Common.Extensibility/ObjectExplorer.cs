using SelsaRen.Common.Extensibility.Enums;

namespace SelsaRen.Common.Extensibility
{
    /// <summary>
    /// The host's Object Explorer, as the add-ins see it.
    /// </summary>
    public abstract class ObjectExplorer
    {
        public abstract SQLNode SelectedSQLNode { get; set; }

        public abstract ServerObjectType SelectedNodeType { get; }

        /// <summary>
        /// Finds a node of the session's server, or gives null.
        /// </summary>
        public abstract SQLNode GetNode(EFCurrentSession session, string type, string schema, string name, string parentName);
    }
}
