/*
 * Saves SQL Server execution messages to a file whose extension picks the format: plain text,
 * Word, HTML or PDF. Message lists are joined into one string and loaded into a RichEditControl.
 * The writer registered for the extension then saves that control. m_formats drives both the
 * save-dialog filter and IsExtensionValid, so its keys must stay in step with the writers
 * dictionary.
 */
using SelsaRen.Common.MsSQL.Db;
using DevExpress.XtraRichEdit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SelsaRen.Decrypt.Helpers
{
    public class ExecutionResultsReporter
    {
        public static string GetSaveDialogFilter()
        {
            // Builds one "Description (*.ext)|*.ext" pair per entry, such as "PDF (*.pdf)|*.pdf",
            // joined by "|". Aggregate has no seed, so m_formats must not be empty.
            return (from f in m_formats
                    select f.Value + " (*" + f.Key + ")|*" + f.Key).Aggregate((x, y) => x + "|" + y);
        }
        public static bool IsExtensionValid(string filePath)
        {
            string extension = Path.GetExtension(filePath);
            // Lookup uses the dictionary's default comparer, so it is case-sensitive and ".TXT" is
            // rejected.
            return m_formats.ContainsKey(extension);
        }
        public static void SaveResults(IEnumerable<SqlServerMessage> msgs, string filePath)
        {
            // With no messages, no file is written at all, not even an empty one.
            if (!msgs.Any())
            {
                return;
            }
            ExecutionResultsReporter.SaveResults((from m in msgs
                                                  select m.Message).Aggregate((x, y) => x + Environment.NewLine + y), filePath);
        }
        public static void SaveResults(string messages, string filePath)
        {
            // The control exists only to hold the text for saving and is disposed as soon as the
            // save returns.
            using (RichEditControl richEditControl = new RichEditControl
            {
                ActiveViewType = RichEditViewType.Simple,
                Text = messages
            })
            {
                ExecutionResultsReporter.SaveResults(richEditControl, filePath);
            }
        }
        public static void SaveResults(RichEditControl richEditControl, string filePath)
        {
            Dictionary<string, Action<string>> writers = new Dictionary<string, Action<string>>();
            writers.Add(".txt", delegate (string s)
            {
                richEditControl.SaveDocument(s, DocumentFormat.PlainText);
            });
            writers.Add(".docx", delegate (string s)
            {
                richEditControl.SaveDocument(s, DocumentFormat.OpenXml);
            });
            writers.Add(".html", delegate (string s)
            {
                richEditControl.SaveDocument(s, DocumentFormat.Html);
            });
            writers.Add(".pdf", delegate (string s)
            {
                richEditControl.ExportToPdf(s);
            });
            string extension = Path.GetExtension(filePath);
            // An extension outside the four keys throws KeyNotFoundException, so it has to pass
            // IsExtensionValid before this call.
            writers[extension].Invoke(filePath);
        }
        private static Dictionary<string, string> m_formats = new Dictionary<string, string>
        {
            {
				".txt",
				"Text file"
			},
            {
				".docx",
				"Word document"
			},
            {
                ".html",
                "Web page"
            },
            {
				".pdf",
				"PDF"
			}
        };
    }
}
