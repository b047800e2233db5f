namespace SelsaRen.Decrypt.Integration
{
    /// <summary>
    /// The Object Explorer node an add-in command works on.
    /// </summary>
    public class SqlNode
    {
        private const string DatabaseType = "Database";

        public SqlNode(string objectName, string schemaName, string parentName, string parentSchema, string type,
            string parentType, Session session)
        {
            ObjectName = objectName;
            SchemaName = schemaName;
            ParentName = parentName;
            ParentSchema = parentSchema;
            Type = type;
            ParentType = parentType;
            Session = session;
        }

        public string ObjectName { get; }
        public string SchemaName { get; }
        public string ParentName { get; }
        public string ParentSchema { get; }
        public string Type { get; }
        public string ParentType { get; }
        public Session Session { get; }

        /// <summary>
        /// The database of a database node or of an object directly under one.
        /// </summary>
        public string DatabaseName => Type == DatabaseType ? ObjectName : ParentType == DatabaseType ? ParentName : null;
    }
}
