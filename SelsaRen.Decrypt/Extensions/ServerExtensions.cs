/*
 * Builds connection strings by copying the server's connection string and setting its initial
 * catalog to the chosen database.
 */
using System.Data.Common;
using SelsaRen.Common.MsSQL.Db;
using SelsaRen.Common.Scripting;
using Microsoft.Data.SqlClient;

namespace SelsaRen.Decrypt.Extensions
{
    static class ServerExtensions
    {
        public static string GetConnectionString(this MsSQLConnectionInfo server, string dbName = "")
        {
            // A null name becomes empty, leaving no specific initial catalog, so the login's
            // default database applies.
            return new SqlConnectionStringBuilder(server.ConnectionString)
            {
                InitialCatalog = dbName ?? ""
            }.ConnectionString;
        }
        public static string GetConnectionString(this MsSQLConnectionInfo server, DbDescription db=null)
        {
            // A null description becomes an empty name, which gives the same catalog-less
            // connection string.
            return server.GetConnectionString(db != null ? db.Name : "");
        }
    }
}
