using SelsaRen.Common.Extensibility.Enums;

namespace SelsaRen.Common.Extensibility
{
    /// <summary>
    /// A node of the host's Object Explorer.
    /// </summary>
    public class SQLNode
    {
        public string Name { get; set; }
        public string Schema { get; set; }

        /// <summary>
        /// The host's name of the node's kind, such as "StoredProcedure" or "Database".
        /// </summary>
        public string Type { get; set; }

        public ServerObjectType ObjType { get; set; }
        public SQLNode Parent { get; set; }
        public string ParentName { get; set; }
        public EFCurrentSession Session { get; set; }
    }
}
