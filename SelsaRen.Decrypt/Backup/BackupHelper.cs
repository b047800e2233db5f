/*
 * Generates a pair of T-SQL scripts for one database: one backs it up and the other restores it
 * from that same backup. BackupScript drives the work. It joins optional sections that kill
 * connections and switch user mode, a backup-device section from GetDiskScript, and the BACKUP and
 * RESTORE statements, then returns both texts through out parameters. BackupPath is shared state
 * read by both BackupScript and GetDiskScript. When it is non-empty, a named dump device pointing
 * into that folder is registered and used; when it is empty, a bare .bak file name is used
 * instead. BackupPath must be assigned before scripts are built, because its Length is read
 * without a null check.
 */
using System;
using System.Globalization;
using System.Text;
using SelsaRen.Common.Scripting;
using SelsaRen.Decrypt.Helpers;

namespace SelsaRen.Decrypt.Backup
{
    public class BackupHelper
    {
        /// <summary>
        /// Static flags shared by every instance; when false, GetKillScript,
        /// GetSwitchToSingleUserScript and GetSwitchToMultiUserScript return empty strings and add
        /// nothing to the scripts.
        /// </summary>
        private static bool m_appendKillStatement;
        private static bool m_appendSwitchToSingleUser;
        private const string m_CommentBackup = @"Backing up database ";
        private const string m_CommentKillUsers = @"Killing all active connections";
        private const string m_CommentRestore = @"Restoring database ";
        private const string m_CommentSwitchToMultiUser = @"Switching database to multi user state";
        private readonly DbDescription m_databaseDescription;
        public BackupHelper(DbDescription databaseDescription)
        {
            m_databaseDescription = databaseDescription;
        }
        public string BackupPath { get; set; }
        /// <summary>
        /// Chooses the catalog GetDiskScript queries for existing devices; only a ServerVersion of
        /// exactly 2005 selects sys.backup_devices, and any other value selects master..sysdevices.
        /// </summary>
        internal string SysDevicesTableName
        {
            get
            {
                if (m_databaseDescription.ServerVersion != 2005)
                {
                    return @"master..sysdevices";
                }
                return @"sys.backup_devices";
            }
        }
        /// <summary>
        /// Returns true once both scripts are built.
        /// </summary>
        public bool BackupScript(DbDescription database, out string scriptBackup, out string scriptRestore)
        {
            StringBuilder backup = new StringBuilder(string.Empty);
            StringBuilder restore = new StringBuilder(string.Empty);
            // Scripts are built from this parameter, while SysDevicesTableName reads the
            // description passed to the constructor.
            string dbName = database.Name;
            backup.Append(SqlHelper.ErrorHandlingBegin);

            // Sessions are killed and the database set to single user before the backup so no
            // other connection holds it; the restore script later switches it back to multi-user.
            backup.Append(GetKillScript(dbName));
            backup.Append(GetSwitchToSingleUserScript(dbName));
            backup.Append(CommentsHelper.GetCommentAndPrint(@"Backing up database [" + dbName + @"]"));

            string diskName;
            // diskName is filled here and reused by both the BACKUP TO and RESTORE FROM clauses,
            // so the restore reads exactly the device or file this backup writes.
            backup.Append(GetDiskScript(dbName, out diskName));

            backup.AppendFormat("BACKUP DATABASE {0}\r\n", SqlHelper.SquareQuoted(dbName));

            // With a path, diskName is the logical device registered by GetDiskScript; without
            // one, it becomes a plain file name with a .bak extension and no directory.
            if (BackupPath.Length > 0)
            {
                backup.AppendFormat("\tTO {0}\r\n", diskName);
            }
            else
            {
                backup.AppendFormat("\tTO DISK = '{0}.bak'\r\n", diskName);
            }

            // COPY_ONLY keeps this backup out of the regular backup sequence, so existing
            // differential and log chains are not disturbed.
            if (database.ServerVersion >= 90)
            {
                backup.AppendFormat(CultureInfo.InvariantCulture,
                    "\tWITH COPY_ONLY\r\n");
            }
            backup.Append("GO\r\n\r\n");


            // On a reported error, NOEXEC makes the server compile but not run the remaining
            // batches, including the restore script that follows.
            backup.Append("IF @@ERROR <> 0\r\n\tSET NOEXEC ON\r\n");
            backup.Append(SqlHelper.Go);
            // Switching to master first means this connection is not using the database being
            // restored.
            restore.AppendFormat(@"USE master{0}{1}", SqlHelper.CR, SqlHelper.Go);
            restore.Append(SqlHelper.ErrorHandlingCheck);
            restore.Append("BEGIN\r\n");
            restore.Append(CommentsHelper.GetCommentAndPrint(@"Restoring database [" + dbName + @"]"));
            restore.AppendFormat("\tRESTORE DATABASE {0}\r\n", SqlHelper.SquareQuoted(dbName));

            if (BackupPath.Length > 0)
            {
                restore.AppendFormat("\t\tFROM {0}\r\n", diskName);
            }
            else
            {
                restore.AppendFormat("\t\tFROM DISK = '{0}.bak'\r\n", diskName);
            }

            restore.Append("END\r\n");
            restore.Append(SqlHelper.Go);
            restore.Append(GetSwitchToMultiUserScript(dbName));

            restore.Append(SqlHelper.ErrorHandlingEnd);
            restore.Append(SqlHelper.Go);

            scriptBackup = backup.ToString();
            scriptRestore = restore.ToString();

            return true;
        }

        /// <summary>
        /// Builds a unique device name from the database name and the local time, for example db
        /// "Sales" at 2024-03-05 14:07:09.123 gives ZenvoLiaBackup_Sales_2024_3_5_14_7_9_123.
        /// </summary>
        private string GetDiskScript(string dbName, out string diskName)
        {
            StringBuilder script = new StringBuilder(string.Empty);
            StringBuilder diskSB = new StringBuilder(string.Empty);
            DateTime now = DateTime.Now;

            diskSB.AppendFormat(CultureInfo.InvariantCulture, @"ZenvoLiaBackup_{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", dbName,
                now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, now.Millisecond);

            // Characters that would break the quoted device name or file name are removed; for
            // example, a database named "Sales.EU 1" contributes SalesEU1 to the name.
            diskSB.Replace(@"/", string.Empty);
            diskSB.Replace(@"\", string.Empty);
            diskSB.Replace(@".", string.Empty);
            diskSB.Replace(@"<", string.Empty);
            diskSB.Replace(@">", string.Empty);
            diskSB.Replace(@"&", string.Empty);
            diskSB.Replace(@"#", string.Empty);
            diskSB.Replace(@"@", string.Empty);
            diskSB.Replace(@"!", string.Empty);
            diskSB.Replace(@",", string.Empty);
            diskSB.Replace(@"$", string.Empty);
            diskSB.Replace(@"%", string.Empty);
            diskSB.Replace(@"^", string.Empty);
            diskSB.Replace(@"*", string.Empty);
            diskSB.Replace(@"+", string.Empty);
            diskSB.Replace(@"?", string.Empty);
            diskSB.Replace(@"|", string.Empty);
            diskSB.Replace(@":", string.Empty);
            diskSB.Replace(@";", string.Empty);
            diskSB.Replace(@"'", string.Empty);
            diskSB.Replace(@"""", string.Empty);
            diskSB.Replace(@"~", string.Empty);
            diskSB.Replace(@");", string.Empty);
            diskSB.Replace(@"(", string.Empty);
            diskSB.Replace(@")", string.Empty);
            diskSB.Replace(@"-", string.Empty);
            diskSB.Replace(@" ", string.Empty);

            diskName = diskSB.ToString();
            // A device is registered only when a folder is given; otherwise an empty script is
            // returned and BackupScript writes straight to a file.
            if (BackupPath.Length > 0)
            {
                // Any device already registered under this name is dropped first, with DELFILE
                // also removing its file, so sp_addumpdevice does not fail on a duplicate name.
                script.AppendFormat("IF (SELECT Count(*) FROM {0} WHERE name = '{1}') > 0\r\n",
                    SysDevicesTableName, diskName);
                script.AppendLine(@"BEGIN");
                script.AppendLine(string.Format("\tEXEC sp_dropdevice '{0}', 'DELFILE'", diskName));
                script.AppendLine(@"END");
                script.AppendFormat(
                    "EXEC sp_addumpdevice @devtype = 'disk', @logicalname = '{0}', @physicalname = '{1}\\{0}.bak'\r\n",
                    diskName, BackupPath.TrimEnd(@"\".ToCharArray()).Replace("'", "''"));

                script.Append(SqlHelper.Delimiter);
            }

            return script.ToString();
        }

        private string GetKillScript(string dbName)
        {
            if (!m_appendKillStatement)
            {
                return string.Empty;
            }

            StringBuilder script = new StringBuilder(string.Empty);
            script.Append(CommentsHelper.GetCommentAndPrint(m_CommentKillUsers));
            // The whole cursor batch is passed to sp_executesql as one N'...' literal, so every
            // quote inside it is written doubled.
            script.Append("EXEC sp_executesql N'\r\n");
            script.Append("DECLARE @spid smallint;\r\n");
            script.Append("DECLARE @sql_string nvarchar(100);\r\n");
            script.Append("DECLARE CRSPIDS CURSOR LOCAL FAST_FORWARD READ_ONLY FOR\r\n");
            // Each row is a ready-made KILL statement for one process attached to the named
            // database, and the loop below runs them in turn.
            script.Append("\tSELECT N''KILL ''+CAST(p.spid AS varchar(10)) AS sql_string\r\n");
            script.Append("\t\tFROM sysprocesses p INNER JOIN sysdatabases d ON p.dbid = d.dbid\r\n");
            // Quotes in the name are quadrupled because the text sits two literals deep: O'Brien
            // becomes O''''Brien, which the outer literal reads as O''Brien and the inner
            // comparison as O'Brien.
            script.AppendFormat("\t\tWHERE d.name = ''{0}'';\r\n", dbName.Replace("'", "''''"));

            script.Append("OPEN CRSPIDS\r\n");
            script.Append("FETCH CRSPIDS INTO @sql_string\r\n");
            script.Append("WHILE @@FETCH_STATUS=0\r\n");
            script.Append("BEGIN\r\n");
            script.Append("\tEXEC sp_executesql @sql_string\r\n");
            script.Append("\tFETCH CRSPIDS INTO @sql_string\r\n");
            script.Append("END\r\n");
            script.Append("'\r\n");

            script.Append(SqlHelper.Delimiter);
            return script.ToString();
        }

        private string GetSwitchToMultiUserScript(string dbName)
        {
            if (!m_appendSwitchToSingleUser)
            {
                return string.Empty;
            }

            StringBuilder script = new StringBuilder(string.Empty);
            script.Append(
                CommentsHelper.GetCommentAndPrint(
                    m_CommentSwitchToMultiUser));
            // Undoes the single-user switch made in the backup script, so it is guarded by the
            // same flag.
            script.AppendFormat("ALTER DATABASE {0}\r\n", SqlHelper.SquareQuoted(dbName));
            script.Append("\tSET MULTI_USER\r\n");
            script.Append("\tWITH ROLLBACK IMMEDIATE\r\n");

            script.Append(SqlHelper.Delimiter);
            return script.ToString();
        }

        private static string GetSwitchToSingleUserScript(string dbName)
        {
            if (!m_appendSwitchToSingleUser)
            {
                return string.Empty;
            }

            StringBuilder script = new StringBuilder(string.Empty);
            // ROLLBACK IMMEDIATE rolls back other sessions' open transactions instead of waiting
            // for them, so the switch does not block.
            script.AppendFormat("ALTER DATABASE {0}\r\n", SqlHelper.SquareQuoted(dbName));
            script.Append("\tSET SINGLE_USER\r\n");
            script.Append("\tWITH ROLLBACK IMMEDIATE\r\n");

            script.Append(SqlHelper.Delimiter);
            return script.ToString();
        }
    }
}
