/*
 * Turns Windows-style paths and names into display or file-safe forms, splitting only on
 * backslash. The extract methods cut a full path at its last backslash into name and folder.
 * EncodeFileName swaps characters Windows forbids in file names for printable ones.
 * GetFilePathForMenu shortens a long path by dropping middle folders behind a "...\" marker. All
 * members are static and share no state.
 */
using System;
using System.Text;

namespace SelsaRen.Decrypt.Classes.Helpers
{
    public abstract class FileHelper
    {
        public static string Dequote(string s)
        {
            // Trims every leading and trailing double quote, not just one pair, so ""a" becomes a.
            return s.Trim('"');
        }
        public static string EncodeFileName(string fileName)
        {
            StringBuilder stringBuilder = new StringBuilder(fileName);
            // No substitute is searched for by a later Replace, so the step order does not change
            // the result: "a:b?" becomes "a-b;".
            stringBuilder.Replace(":", "-");
            stringBuilder.Replace(">", "}");
            stringBuilder.Replace("<", "{");
            stringBuilder.Replace("\"", "'");
            stringBuilder.Replace("\\", "@");
            stringBuilder.Replace("/", "&");
            stringBuilder.Replace("|", "^");
            stringBuilder.Replace("*", "%");
            stringBuilder.Replace("?", ";");
            return stringBuilder.ToString();
        }
        public static string ExtractFileName(string fullFileName)
        {
            if (string.IsNullOrEmpty(fullFileName))
            {
                return string.Empty;
            }
            int lastIndex = fullFileName.Length - 1;
            // Start at the last character with count Length covers the whole string. "C:\a\b.txt"
            // yields "b.txt", and a trailing backslash yields an empty name.
            int separatorIndex = fullFileName.LastIndexOf("\\", lastIndex, lastIndex + 1);
            if (separatorIndex == -1)
            {
                return fullFileName;
            }
            return fullFileName.Substring(separatorIndex + 1, fullFileName.Length - separatorIndex - 1);
        }
        public static string ExtractFilePath(string fullFileName)
        {
            if (string.IsNullOrEmpty(fullFileName))
            {
                return string.Empty;
            }
            int lastIndex = fullFileName.Length - 1;
            // Count is one less than in ExtractFileName, so index 0 is never searched and "\x"
            // yields empty. "C:\a\b.txt" yields "C:\a", without the trailing backslash.
            int separatorIndex = fullFileName.LastIndexOf("\\", lastIndex, lastIndex);
            if (separatorIndex == -1)
            {
                return string.Empty;
            }
            return fullFileName.Substring(0, separatorIndex);
        }
        public static string GetFilePathForMenu(string filePath)
        {
            return FileHelper.GetFilePathForMenu(filePath, 50);
        }
        /// <summary>
        /// Only folders are dropped; the first part and the file name stay whole. A path with no
        /// backslash is returned unchanged even when too long.
        /// </summary>
        public static string GetFilePathForMenu(string filePath, int maxLength)
        {
            if (maxLength < 1)
            {
                throw new ArgumentException("Parameter must be greater than 0.", "maxLength");
            }
            if (string.IsNullOrEmpty(filePath))
            {
                return string.Empty;
            }
            if (filePath.Length <= maxLength)
            {
                return filePath;
            }
            string[] parts = filePath.Split(new char[]
            {
				'\\'
			});
            if (parts.Length <= 1)
            {
                return filePath;
            }
            StringBuilder stringBuilder = new StringBuilder();
            int fileNameLength = parts[parts.Length - 1].Length;
            stringBuilder.Append(parts[0]);
            stringBuilder.Append('\\');
            int firstSkipped = parts.Length - 1;
            for (int i = 1; i < parts.Length - 1; i++)
            {
                // The 5 reserves this folder's backslash plus the 4-character "...\" marker. For
                // maxLength 25 and "C:\aaaa\bbbb\cccc\dddd\file.sql" (file name 8), "C:\" is 3, so
                // 3+4+5+8=20 keeps aaaa; then 8+4+5+8=25 is not below 25, so bbbb is skipped
                // first.
                if (stringBuilder.Length + parts[i].Length + 5 + fileNameLength < maxLength)
                {
                    stringBuilder.Append(parts[i]);
                    stringBuilder.Append('\\');
                }
                else
                {
                    firstSkipped = i;
                    break;
                }
            }
            // False when every middle folder fitted, because firstSkipped then keeps parts.Length
            // - 1.
            if (firstSkipped <= parts.Length - 2)
            {
                stringBuilder.Append("...\\");
                // Walks backwards from the folder nearest the file, inserting each folder after
                // the marker, so the folders added here keep their order in the real path.
                int insertAt = stringBuilder.Length;
                for (int j = parts.Length - 2; j > firstSkipped; j--)
                {
                    // Only the backslash is reserved now, since the marker is already in. In the
                    // example, 12+4+1+8=25 fails for dddd, giving "C:\aaaa\...\file.sql".
                    if (stringBuilder.Length + parts[j].Length + 1 + fileNameLength >= maxLength)
                    {
                        break;
                    }
                    stringBuilder.Insert(insertAt, parts[j] + "\\");
                }
            }
            stringBuilder.Append(parts[parts.Length - 1]);
            return stringBuilder.ToString();
        }
    }
}
