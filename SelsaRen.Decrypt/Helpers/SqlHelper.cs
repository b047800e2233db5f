/*
 * Text pieces for building T-SQL scripts, plus quoting helpers. The error-handling pieces share
 * the temp table #error_status: Begin recreates it, Check tests it for rows, End drops it.
 */
using System.Security.Cryptography;

namespace SelsaRen.Decrypt.Helpers
{
    public static class SqlHelper
    {
        public const string CR = "\r\n";
        internal const string CR2 = "\r\n\r\n";
        public const string Delimiter = "\r\nGO\r\n\r\n";
        internal const string ErrorHandlingBegin = "\r\nIF EXISTS(SELECT * FROM tempdb..sysobjects WHERE id=OBJECT_ID('tempdb..#error_status'))\r\nBEGIN\r\n\tDROP TABLE #error_status\r\nEND\r\nGO\r\nCREATE TABLE #error_status (has_error int)\r\nGO\r\n";
        internal const string ErrorHandlingCheck = "IF EXISTS(SELECT * FROM #error_status)\r\n";
        internal const string ErrorHandlingEnd = "DROP TABLE #error_status\r\n";
        internal const string Go = "GO\r\n";
        internal static string SqlQuoted(string value)
        {
            // Doubles every single quote, so it's becomes 'it''s'; a null value throws.
            return "'" + value.Replace("'", "''") + "'";
        }
        internal static string SquareQuoted(string value)
        {
            // Doubles each closing bracket, so a]b becomes [a]]b].
            return "[" + value.Replace("]", "]]") + "]";
        }
    }
}
