using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Data.SqlClient;
using SelsaRen.Common.MsSQL.Db;
using SelsaRen.Common.Scripting;
using SelsaRen.Decrypt.Extensions;
using SelsaRen.Decrypt.Helpers;
using SelsaRen.Decrypt.Models;
using SelsaRen.Decrypt.Properties;

namespace SelsaRen.Decrypt.Decryption
{
    /// <summary>
    /// Lists a database's modules and decrypts those created WITH ENCRYPTION. The encrypted text
    /// is sys.sysobjvalues.imageval, readable only over the dedicated admin connection: RC4 over
    /// the UTF-16 text, keyed with the SHA-1 of the database's family_guid, the object id and the
    /// subobjid. Connections go through the framework's System.Data.SqlClient, whose managed
    /// network layer runs everywhere the product does (Microsoft.Data.SqlClient on .NET Framework
    /// needs its native Windows library).
    /// </summary>
    public static class ObjectDecryptor
    {
        #region Constants

        private const string ObjectsQuery =
            "SELECT SCHEMA_NAME(o.schema_id), COALESCE(o.name, t.name), COALESCE(o.type, 'DT'), " +
            "CAST(CASE WHEN m.definition IS NULL THEN 1 ELSE 0 END AS bit) " +
            "FROM sys.sql_modules m " +
            "LEFT JOIN sys.objects o ON o.object_id = m.object_id " +
            "LEFT JOIN sys.triggers t ON t.object_id = m.object_id AND t.parent_class = 0 " +
            "WHERE (@encryptedOnly = 0 OR m.definition IS NULL) AND (o.object_id IS NULL OR o.is_ms_shipped = 0) " +
            "ORDER BY 1, 2";

        private const string ObjectIdQuery =
            "SELECT m.object_id, CAST(CASE WHEN m.definition IS NULL THEN 1 ELSE 0 END AS bit) FROM sys.sql_modules m " +
            "WHERE m.object_id = COALESCE(OBJECT_ID(@qualifiedName), " +
            "(SELECT t.object_id FROM sys.triggers t WHERE t.parent_class = 0 AND t.name = @name))";

        private const string FamilyGuidQuery =
            "SELECT family_guid FROM sys.database_recovery_status WHERE database_id = DB_ID()";

        private const string ImageValueQuery =
            "SELECT subobjid, imageval FROM sys.sysobjvalues WHERE valclass = 1 AND objid = @objectId ORDER BY subobjid";

        #endregion

        #region Methods

        /// <summary>
        /// Lists the database's modules of the classes the filter asks for.
        /// </summary>
        public static List<SqlObject> LoadObjects(MsSQLConnectionInfo server, string database, ISqlObjectFilter filter)
        {
            var objects = new List<SqlObject>();
            SqlObjClass[] classes = filter.Classes;
            using (var connection = new SqlConnection(server.GetConnectionString(database)))
            using (var command = new SqlCommand(ObjectsQuery, connection))
            {
                command.Parameters.Add("@encryptedOnly", SqlDbType.Bit).Value = filter.LoadEncryptedOnly;
                Open(connection);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        SqlObjClass? objClass = ClassOf(reader.GetString(2).Trim());
                        if (objClass.HasValue && classes.Contains(objClass.Value))
                        {
                            objects.Add(new SqlObject
                            {
                                Schema = reader.IsDBNull(0) ? null : reader.GetString(0),
                                Name = reader.GetString(1),
                                Class = objClass.Value,
                                IsEncrypted = reader.GetBoolean(3)
                            });
                        }
                    }
                }
            }
            return objects;
        }

        /// <summary>
        /// Decrypts an encrypted module and gives its script. Throws when the server cannot be
        /// reached, or the object is not found or not encrypted.
        /// </summary>
        public static string Decrypt(MsSQLConnectionInfo server, string database, string schema, string name)
        {
            var builder = new SqlConnectionStringBuilder(server.GetConnectionString(database));
            if (!builder.DataSource.StartsWith("ADMIN:", StringComparison.OrdinalIgnoreCase))
            {
                builder.DataSource = "ADMIN:" + builder.DataSource;
            }
            string fullName = string.IsNullOrEmpty(schema) ? name : schema + "." + name;
            using (var connection = new SqlConnection(builder.ConnectionString))
            {
                Open(connection);

                int objectId;
                using (var command = new SqlCommand(ObjectIdQuery, connection))
                {
                    command.Parameters.Add("@qualifiedName", SqlDbType.NVarChar, 1000).Value =
                        string.IsNullOrEmpty(schema) ? SqlHelper.SquareQuoted(name) : SqlHelper.SquareQuoted(schema) + "." + SqlHelper.SquareQuoted(name);
                    command.Parameters.Add("@name", SqlDbType.NVarChar, 128).Value = name;
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        if (!reader.Read())
                        {
                            throw new InvalidOperationException(string.Format("The object {0} was not found in {1}.", fullName, database));
                        }
                        if (!reader.GetBoolean(1))
                        {
                            throw new InvalidOperationException(string.Format("The object {0} is not encrypted.", fullName));
                        }
                        objectId = reader.GetInt32(0);
                    }
                }

                Guid familyGuid;
                using (var command = new SqlCommand(FamilyGuidQuery, connection))
                {
                    familyGuid = (Guid)command.ExecuteScalar();
                }

                var script = new StringBuilder();
                using (var command = new SqlCommand(ImageValueQuery, connection))
                {
                    command.Parameters.Add("@objectId", SqlDbType.Int).Value = objectId;
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            if (script.Length > 0)
                            {
                                script.Append(SqlHelper.Delimiter);
                            }
                            script.Append(DecryptImageValue(familyGuid, objectId, reader.GetInt16(0), (byte[])reader[1]));
                        }
                    }
                }
                if (script.Length == 0)
                {
                    throw new InvalidOperationException(string.Format("The encrypted text of {0} could not be read.", fullName));
                }
                return script.ToString();
            }
        }

        private static void Open(SqlConnection connection)
        {
            try
            {
                connection.Open();
            }
            catch (SqlException exception)
            {
                throw new InvalidOperationException(string.Format(Resources.ServerNotReachable, connection.DataSource, exception.Message), exception);
            }
        }

        /// <summary>
        /// Decrypts one encrypted text value of an object.
        /// </summary>
        internal static string DecryptImageValue(Guid familyGuid, int objectId, short subObjectId, byte[] imageValue)
        {
            byte[] keySource = familyGuid.ToByteArray()
                .Concat(BitConverter.GetBytes(objectId))
                .Concat(BitConverter.GetBytes(subObjectId))
                .ToArray();
            using (SHA1 sha1 = SHA1.Create())
            {
                return Encoding.Unicode.GetString(Rc4(sha1.ComputeHash(keySource), imageValue));
            }
        }

        /// <summary>
        /// RC4 over the data with the key; the same call encrypts and decrypts.
        /// </summary>
        internal static byte[] Rc4(byte[] key, byte[] data)
        {
            byte[] state = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
            for (int i = 0, j = 0; i < 256; i++)
            {
                j = (j + state[i] + key[i % key.Length]) & 0xFF;
                (state[i], state[j]) = (state[j], state[i]);
            }
            var result = new byte[data.Length];
            for (int n = 0, i = 0, j = 0; n < data.Length; n++)
            {
                i = (i + 1) & 0xFF;
                j = (j + state[i]) & 0xFF;
                (state[i], state[j]) = (state[j], state[i]);
                result[n] = (byte)(data[n] ^ state[(state[i] + state[j]) & 0xFF]);
            }
            return result;
        }

        private static SqlObjClass? ClassOf(string type)
        {
            switch (type)
            {
                case "P":
                    return SqlObjClass.Procedure;
                case "V":
                    return SqlObjClass.View;
                case "FN":
                case "IF":
                case "TF":
                    return SqlObjClass.Function;
                case "TR":
                    return SqlObjClass.DmlTrigger;
                case "DT":
                    return SqlObjClass.DdlTrigger;
                default:
                    return null;
            }
        }

        #endregion
    }
}
