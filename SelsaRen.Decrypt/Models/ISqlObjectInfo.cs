/*
 * Bundles a commented SQL object with the database description and server connection it belongs
 * to.
 */
using SelsaRen.Common.MsSQL.Db;
using SelsaRen.Common.Scripting;

namespace SelsaRen.Decrypt.Models
{
    public interface ISqlObjectInfo
    {
        DbDescription Db { get; }
        MsSQLConnectionInfo Server { get; }
        ISqlCommentedObject SqlObject { get; }
    }
}
