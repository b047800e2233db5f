using System;
using System.Text;

namespace SelsaRen.Decrypt.Classes.Helpers
{
    /// <summary>
    /// Static helpers for file names and paths. Paths are split on backslash only, so forward
    /// slashes are treated as ordinary characters.
    /// </summary>
    public abstract class FileHelper
    {
        public static string Dequote(string s)
        {
            return s.Trim('"');
        }
        public static string EncodeFileName(string fileName)
        {
            StringBuilder stringBuilder = new StringBuilder(fileName);
            stringBuilder.Replace(":", "-");
            stringBuilder.Replace(">", "}");
            stringBuilder.Replace("<", "{");
            // Character 34 is the double quote.
            stringBuilder.Replace(Convert.ToChar(34).ToString(), "'");
            stringBuilder.Replace("\\", "@");
            stringBuilder.Replace("/", "&");
            stringBuilder.Replace("|", "^");
            stringBuilder.Replace("*", "%");
            stringBuilder.Replace("?", ";");
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Returns the text after the last backslash, or the whole input if no backslash is found.
        /// Null or empty input gives an empty string.
        /// </summary>
        public static string ExtractFileName(string fullFileName)
        {
            if (string.IsNullOrEmpty(fullFileName))
            {
                return string.Empty;
            }
            int num = fullFileName.Length - 1;
            int num2 = fullFileName.LastIndexOf("\\", num, num + 1);
            if (num2 == -1)
            {
                return fullFileName;
            }
            return fullFileName.Substring(num2 + 1, fullFileName.Length - num2 - 1);
        }
        /// <summary>
        /// Returns the text before the last backslash, without the trailing separator. Gives an
        /// empty string when no backslash is found.
        /// </summary>
        public static string ExtractFilePath(string fullFileName)
        {
            if (string.IsNullOrEmpty(fullFileName))
            {
                return string.Empty;
            }
            int num = fullFileName.Length - 1;
            int num2 = fullFileName.LastIndexOf("\\", num, num);
            if (num2 == -1)
            {
                return string.Empty;
            }
            return fullFileName.Substring(0, num2);
        }
        public static string GetFilePathForMenu(string filePath)
        {
            return FileHelper.GetFilePathForMenu(filePath, 50);
        }
        /// <summary>
        /// Shortens a path for a menu by keeping the leading segments, then "...", then as many
        /// trailing folders as fit, and always the file name. Example with maxLength 15:
        /// "C:\a\bb\cc\dd\file.txt" becomes "C:\...\file.txt".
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
            string[] array = filePath.Split(new char[]
            {
				'\\'
			});
            if (array.Length <= 1)
            {
                return filePath;
            }
            StringBuilder stringBuilder = new StringBuilder();
            int length = array[array.Length - 1].Length;
            stringBuilder.Append(array[0]);
            stringBuilder.Append('\\');
            int num = array.Length - 1;
            for (int i = 1; i < array.Length - 1; i++)
            {
                // The 5 reserves room for the "...\" marker and one separator.
                if (stringBuilder.Length + array[i].Length + 5 + length < maxLength)
                {
                    stringBuilder.Append(array[i]);
                    stringBuilder.Append('\\');
                }
                else
                {
                    num = i;
                    break;
                }
            }
            // Only true when the forward loop stopped early. If every middle folder fit, no
            // ellipsis is added.
            if (num <= array.Length - 2)
            {
                stringBuilder.Append("...\\");
                // Walks backwards from the folder nearest the file, inserting each folder after
                // the marker, so the folders added here keep their order in the real path.
                int insertAt = stringBuilder.Length;
                for (int j = array.Length - 2; j > num; j--)
                {
                    if (stringBuilder.Length + array[j].Length + 1 + length >= maxLength)
                    {
                        break;
                    }
                    stringBuilder.Insert(insertAt, array[j] + "\\");
                }
            }
            // The last segment is appended even if it alone exceeds maxLength.
            stringBuilder.Append(array[array.Length - 1]);
            return stringBuilder.ToString();
        }
    }
}
