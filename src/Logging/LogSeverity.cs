namespace Sage.Logging
{
    /// <summary>
    /// The severities of log entries.
    /// </summary>
    public enum LogSeverity
    {
        UnKnown = 0,
        Information = 1
    }
}
