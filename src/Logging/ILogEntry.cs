namespace Sage.Logging
{
    /// <summary>
    /// A log entry that is filled in and then created.
    /// </summary>
    public interface ILogEntry
    {
        string Create();
        void SetLogDetails(string logId, string details, string detailsStyleSheetId);
        string Details { get; set; }
        string DetailsStyleSheetId { get; set; }
        string LogId { get; }
        LogType LogType { get; set; }
        string Message { get; set; }
        LogSeverity Severity { get; set; }
        string Task { get; set; }
    }
}
