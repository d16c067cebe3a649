using System;
using System.Runtime.InteropServices;

namespace Sage.Logging.ComCallableWrappers
{
	/// <summary>
	/// COM clients create this class through its ProgId and GUID, so changing either breaks
	/// registered clients; with ClassInterfaceType.None only the ILogEntry members are exposed.
	/// </summary>
	[Guid("8F7EFCD2-8888-4234-8963-CDA57F72A145"), ProgId("Sage.Logging.LogEntry"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
	public sealed class LogEntryWrapper
		: ILogEntry
	{
		#region Private Members

		/// <summary>
		/// Every member delegates to this entry, so Create, validation and the enabled-type check
		/// behave exactly as in LogEntry.
		/// </summary>
		private LogEntry _logEntry;

		#endregion

		#region Constructors

		/// <summary>
		/// Default wrapper constructor.
		/// </summary>
		public LogEntryWrapper()
		{
			// Leaves the type as None and the severity as UnKnown until the COM client sets them
			// before calling Create.
			_logEntry = new LogEntry();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">The message describing what is being logged</param>
		/// <param name="logType">one of the logging types</param>
		/// <param name="severity">one of the logging severities</param>
		public LogEntryWrapper(string message, LogType logType, LogSeverity severity)
		{
			_logEntry = new LogEntry(message, logType, severity);
		}

		#endregion

		#region ILogEntry Members

		/// <summary>
		/// Create the log in the database, uses the current connection
		/// </summary>
		public string Create()
		{
			// Returns null when logging for the type is disabled or a failure was swallowed,
			// because LogId is then never assigned.
			return _logEntry.Create();
		}

		/// <summary>
		/// Update an existing log entry with details.
		/// </summary>
		/// <param name="logId">A log ID created by the <i>Create</i> method.</param>
		/// <param name="details">A string of details that is the payload of the log.</param>
		/// <param name="detailsStyleSheetId">A string that identifies the stylesheet to be used to render the details field.</param>
		public void SetLogDetails(string logId, string details, string detailsStyleSheetId)
		{
			// Calls the static method, so the details go to the given logId and not to this
			// wrapper's own entry.
			LogEntry.SetDetailsForLog(logId, details, detailsStyleSheetId);
		}

		/// <summary>
		/// Set the extended data to log with this entry.
		/// This data is displayed when viewing the log entry.
		/// </summary>
		public string Details
		{
			get { return _logEntry.Details; }
			set { _logEntry.Details = value; }
		}

		/// <summary>
		/// Detail's stylesheet, if Details are stored in XML
		/// </summary>
		public string DetailsStyleSheetId
		{
			get { return _logEntry.DetailsStyleSheetId; }
			set { _logEntry.DetailsStyleSheetId = value; }
		}

		/// <summary>
		/// The Log Id created with this log entry.
		/// </summary>
		public string LogId
		{
			// Read-only: it is set only by a successful Create.
			get { return _logEntry.LogId; }
		}

		/// <summary>
		/// Get or set the LogType this entry relates to
		/// Number that corresponds to type of log (debug, error, UI, .NET, VBA)
		/// </summary>
		public LogType LogType
		{
			get { return _logEntry.LogType; }
			set { _logEntry.LogType = value; }
		}
		/// <summary>
		/// Get or set the Message that represents the Log Entry
		/// </summary>
		public string Message
		{
			get { return _logEntry.Message; }
			set { _logEntry.Message = value; }
		}
		/// <summary>
		/// Get or set the Severity of the Log Entry
		/// </summary>
		public LogSeverity Severity
		{
			get { return _logEntry.Severity; }
			set { _logEntry.Severity = value; }
		}
		/// <summary>
		/// Get or set the Task this Log Entry is part of
		/// </summary>
		public string Task
		{
			get { return _logEntry.Task; }
			set { _logEntry.Task = value; }
		}

		#endregion
	}
}
