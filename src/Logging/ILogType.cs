namespace Sage.Logging
{
    /// <summary>
    /// Tells whether logging is enabled for a log type.
    /// </summary>
    public interface ILogType
    {
        bool IsEnabled(LogType logType);
    }
}
