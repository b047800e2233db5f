/*
 * Shared lookup tables: date and time format strings, and text encodings to choose from.
 */
using System.Text;

namespace SelsaRen.Decrypt.Helpers
{
    internal static class HelpersArrays
    {
        /// <summary>
        /// Custom DateTime patterns. Text in single quotes, such as 'GMT' or 'T', is copied
        /// literally instead of being read as a specifier.
        /// </summary>
        public static readonly string[] DatesFormats = new string[]
        {
			"M/dd/yyyy",
			"dddd, dd MMMM yyyy",
			"dddd, dd MMMM yyyy H:mm",
			"dddd, dd MMMM yyyy h:mm tt",
			"dddd, dd MMMM yyyy HH:mm:ss",
			"MM/dd/yyyy H:mm",
			"MM/dd/yyyy h:mm tt",
			"MM/dd/yyyy HH:mm:ss",
			"MMMM dd",
			"ddd, dd MMM yyyy HH':'mm':'ss 'GMT'",
			"yyyy'-'MM'-'dd'T'HH':'mm':'ss",
			"HH:mm",
			"hh:mm tt",
			"HH:mm:ss",
			"yyyy'-'MM'-'dd HH':'mm':'ss'Z'",
			"dddd, dd MMMM yyyy HH:mm:ss",
			"yyyy MMMM"
        };
        public static readonly Encoding[] Encodings = new Encoding[]
        {
			Encoding.Unicode,
			Encoding.Default,
			Encoding.ASCII,
			Encoding.BigEndianUnicode,
			Encoding.UTF32,
			Encoding.UTF7,
			Encoding.UTF8
        };
    }
}
