namespace Sage.Logging
{
    /// <summary>
    /// The types of log entries; each has a row in the log type table but None.
    /// </summary>
    public enum LogType
    {
        None = 0,
        Runtime = 1
    }
}
