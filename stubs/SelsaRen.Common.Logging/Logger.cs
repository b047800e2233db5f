// Stand-in for the maker's logging library SelsaRen.Common.Logging (not served): a static logger
// that appends lines to LogFolder\LogFileName. The Registrator finds Error and Info by reflection,
// so each has exactly one overload.
using System;
using System.IO;

namespace SelsaRen.Common.Logging
{
    /// <summary>
    /// Writes timestamped lines to a log file, keeping it under MaxLogSize bytes.
    /// </summary>
    public static class Logger
    {
        #region Fields

        private static readonly object m_lock = new object();
        private static string m_logFileName = "SelsaRen.Common.log";

        #endregion

        #region Properties

        /// <summary>
        /// Folder of the log file; created on the first write.
        /// </summary>
        public static string LogFolder { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SelsaRen");

        /// <summary>
        /// Name of the log file; never null.
        /// </summary>
        public static string LogFileName
        {
            get { return m_logFileName; }
            set { m_logFileName = value ?? string.Empty; }
        }

        /// <summary>
        /// A log that reaches this size is started again.
        /// </summary>
        public static int MaxLogSize { get; set; } = 1024 * 1024 * 10;

        /// <summary>
        /// Flags of what is written: 1 errors, 2 information, 3 both.
        /// </summary>
        public static int Level { get; set; } = 3;

        #endregion

        #region Methods

        public static void Error(string format, params object[] args)
        {
            Write(1, "ERROR", format, args);
        }

        public static void Info(string format, params object[] args)
        {
            Write(2, "INFO", format, args);
        }

        private static void Write(int level, string kind, string format, object[] args)
        {
            if ((Level & level) == 0)
            {
                return;
            }
            string filePath = Path.Combine(LogFolder, LogFileName);
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, kind,
                args == null || args.Length == 0 ? format : string.Format(format, args), Environment.NewLine);
            lock (m_lock)
            {
                Directory.CreateDirectory(LogFolder);
                if (File.Exists(filePath) && new FileInfo(filePath).Length >= MaxLogSize)
                {
                    File.Delete(filePath);
                }
                File.AppendAllText(filePath, line);
            }
        }

        #endregion
    }
}
