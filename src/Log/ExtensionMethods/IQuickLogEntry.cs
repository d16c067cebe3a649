namespace Sage.Log.ExtensionMethods
{
    /// <summary>
    /// The STO logger, which LogData loads from Sage.STO.Logging.dll: it writes log rows and knows
    /// which log types are selected.
    /// </summary>
    public interface IQuickLogEntry
    {
        /// <summary>
        /// Writes a log row and returns its id.
        /// </summary>
        string Log(string task, string message, string details, int logType, int severity, string detailsStyleSheetId);

        /// <summary>
        /// True if logging is enabled for the log type.
        /// </summary>
        bool LogTypeSelected(int logType);
    }
}
