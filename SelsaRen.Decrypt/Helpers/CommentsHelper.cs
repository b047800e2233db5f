using System.Text;

namespace SelsaRen.Decrypt.Helpers
{
    internal class CommentsHelper
    {
        /// <summary>
        /// Emits a single-line T-SQL "--" comment. Every CR and LF is removed so the text cannot run
        /// onto an uncommented line.
        /// </summary>
        public static string GetComment(string commentText)
        {
            if (commentText == null)
            {
                throw new System.ArgumentNullException("commentText");
            }
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("-- {0}\r\n", commentText.Replace("\r", string.Empty).Replace("\n", string.Empty));
            return stringBuilder.ToString();
        }
        public static string GetCommentAndPrint(string text)
        {
            return GetComment(text) + GetPrint(text);
        }
        /// <summary>
        /// The text is passed through SqlQuoted, so embedded apostrophes are doubled and do not end
        /// the literal.
        /// </summary>
        public static string GetPrint(string printText)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("Print {0}\r\n", SqlHelper.SqlQuoted(printText));
            return stringBuilder.ToString();
        }
    }
}
