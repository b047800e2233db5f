namespace SelsaRen.Common.Extensibility
{
    /// <summary>
    /// Levels of the logging library's Logger.Level, as flags: All writes errors and information.
    /// </summary>
    [System.Flags]
    internal enum LoggerLevel
    {
        None = 0,
        Error = 1,
        Info = 2,
        All = Error | Info
    }
}
