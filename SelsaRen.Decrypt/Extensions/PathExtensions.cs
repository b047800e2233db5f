/*
 * Accepts a path only when Path.GetPathRoot succeeds and returns a non-empty root, so only rooted
 * paths pass.
 */
using System;
using System.IO;

namespace SelsaRen.Decrypt.Extensions
{
    static class PathExtensions
    {
        public static bool IsValid(this string path)
        {
            var exception = default(Exception);
            var root = string.Empty;
            try
            {
                root = Path.GetPathRoot(path);
            }
            catch (Exception e)
            {
                exception = e;
            }
            // For example, "C:\temp" has the root "C:\" and passes, while the relative
            // "temp\a.txt" has an empty root and fails.
            return !String.IsNullOrEmpty(root) && exception == null;
        }
    }
}
