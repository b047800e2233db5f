using SelsaRen.Common.Logging;

namespace SelsaRen.Decrypt.Integration
{
    /// <summary>
    /// The add-ins' log: a file named per host in a folder the add-in sets.
    /// </summary>
    public static class DecryptLogger
    {
        public static string LogFileName
        {
            get { return Logger.LogFileName; }
            set { Logger.LogFileName = value; }
        }

        public static string LogFolder
        {
            get { return Logger.LogFolder; }
            set { Logger.LogFolder = value; }
        }

        public static void Info(string format, params object[] args)
        {
            Logger.Info(format, args);
        }

        public static void Error(string format, params object[] args)
        {
            Logger.Error(format, args);
        }
    }
}
