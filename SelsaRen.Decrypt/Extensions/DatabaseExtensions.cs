/*
 * Identifies SQL Server's four built-in system databases by exact, case-sensitive name, and treats
 * a null description as not being a system database.
 */
using System;
using SelsaRen.Common.Scripting;

namespace SelsaRen.Decrypt.Extensions
{
    public static class DatabaseExtensions
    {
        public static bool IsSystemDatabase(this DbDescription dbDescription)
        {
            return dbDescription != null && (dbDescription.Name.Equals("master") || dbDescription.Name.Equals("msdb") || dbDescription.Name.Equals("model") || dbDescription.Name.Equals("tempdb"));
        }
    }
}
