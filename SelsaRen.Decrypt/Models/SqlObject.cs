using SelsaRen.Common.Scripting;

namespace SelsaRen.Decrypt.Models
{
    /// <summary>
    /// A module of a database: a procedure, view, function or trigger.
    /// </summary>
    public class SqlObject
    {
        public string Schema { get; set; }
        public string Name { get; set; }
        public SqlObjClass Class { get; set; }
        public bool IsEncrypted { get; set; }

        /// <summary>
        /// The schema-qualified name; database DDL triggers have no schema.
        /// </summary>
        public string FullName => string.IsNullOrEmpty(Schema) ? Name : Schema + "." + Name;
    }
}
