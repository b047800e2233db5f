// Stand-in for the maker's SelsaRen.Common.Scripting and SelsaRen.Common.MsSQL.Db libraries (not
// served): the database, object and connection descriptions the product passes around.
namespace SelsaRen.Common.Scripting
{
    public class DbDescription
    {
        public string Name { get; set; }

        public int ServerVersion { get; set; }
    }

    public enum SqlObjClass
    {
        Procedure,
        View,
        Function,
        DmlTrigger,
        DdlTrigger
    }

    public interface ISqlCommentedObject
    {
    }
}

namespace SelsaRen.Common.MsSQL.Db
{
    public class MsSQLConnectionInfo
    {
        public MsSQLConnectionInfo(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; }
    }

    public class SqlServerMessage
    {
        public string Message { get; set; }
    }
}
