using System;
using Sage.Diagnostics;
using Sage.Logging.Internal;

namespace Sage.Logging
{
	/// <summary>
	/// Class used to create a log entry.  This class may only be used when the caller
	/// does not know the log type, severity, task, or details stylesheet ID at build time.
	/// The caller may also set the log type, and severity, and other properties
	/// at any time before <b>Create</b> is called.  Once <b>Create</b> has
	/// been called, the instance is "used up", and a subsequent call to <b>Create</b>
	/// will fail.
	/// A call to <b>Create</b> will fail silently if the given <b>LogType</b> has disabled logging.
	/// </summary>
	public class LogEntry
		: ILogEntry
	{
		#region Private Members

		/// <summary>
		/// The LogType:- debug, error, UI, .NET, VBA
		/// </summary>
		private LogType _logType;
		/// <summary>
		/// The Severity of the LogEntry
		/// </summary>
		private LogSeverity _logSeverity;
		/// <summary>
		/// Used to track which Task this LogEntry is part of
		/// </summary>
		private string _task;
		/// <summary>
		/// The Message for the Log Entry
		/// </summary>
		private string _message;

        private string _details;
        private string _detailsStyleSheetId;
        private string _logId;
        private bool _detailsStyleSheetIdWasSet = false;

		#endregion

		#region Properties

		/// <summary>
		/// Get or set the LogType this entry relates to
		/// </summary>
		public LogType LogType
		{
			get 
			{
				return _logType;
			}
			set
			{
				_logType = value;
			}
		}

		/// <summary>
		/// Get or set the Severity of the Log Entry
		/// </summary>
		public LogSeverity Severity
		{
			get 
			{
				return _logSeverity;
			}
			set
			{
				_logSeverity = value;
			}
		}

		/// <summary>
		/// Get or set the Name of the Task
		/// </summary>
		public string Task
		{
			get 
			{
				return _task;
			}
			set
			{
				_task = value;
			}
		}

		/// <summary>
		/// Get or set the Message that represents the Log Entry
		/// </summary>
		public string Message
		{
			get 
			{
				// Trimmed on read, so length and emptiness checks ignore surrounding whitespace.
				return _message == null ? null : _message.Trim();
			}
			set
			{
				_message = value;
			}
		}

        /// <summary>
        /// Set the Details to log with this entry.
        /// </summary>
        public string Details
        {
            get { return _details; }
            set { _details = value; }
        }

        /// <summary>
        /// Detail's stylesheet, if Details are stored in XML
        /// </summary>
        public string DetailsStyleSheetId
        {
            get { return _detailsStyleSheetId; }
            set
            {
                // The flag is set even when the value is null, so the data layer can tell an
                // explicit null apart from never having been set.
                _detailsStyleSheetIdWasSet = true;
                _detailsStyleSheetId = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [details style sheet id was set].
        /// </summary>
        internal bool DetailsStyleSheetIdWasSet
        {
            get { return _detailsStyleSheetIdWasSet; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// Sets logType and severity to their default "unknown" values.
        /// </summary>
        public LogEntry()
		{
			_logType = LogType.None;
			_logSeverity = LogSeverity.UnKnown;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">The message describing what is being logged</param>
		/// <param name="logType">one of the logging types</param>
		/// <param name="severity">one of the logging severities</param>
		public LogEntry(string message, LogType logType, LogSeverity severity)
		{
			ArgumentValidator.ValidateNonEmptyString(message, "message", "LogEntry ctor");

			_logType = logType;
			_logSeverity = severity;

			_message = message;
		}
        #endregion
                
		/// <summary>
		/// Create the log in the database, uses the current connection
		/// </summary>
		public string Create()
		{
            // All failures, including the empty-message LoggingException, go to the catch below
            // and are rethrown only when Log.ReturnExceptionsToCaller is true.
            try
            {
				// We need to check if the logging for this type is enabled
				// if it isn't we don't log and just return without error
				// we still require the caller to call the method to make
				// logging record code simpler to use
				if ( ValidateProperties() )
				{
                    _logId = LogData.LogCreateEntry(this);
                }
            }
            catch (Exception e)
            {
                if ( Log.ReturnExceptionsToCaller )
                    throw new LoggingException(string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, Strings.CreateLogEntryErrorFormat, e.Message));
            }

        	// Null when the type is disabled or when creation failed and the exception was
        	// swallowed.
        	return LogId;

		}

        /// <summary>
        /// Sets the details for log entry. Use this method to append details to log entries created by older FIA modules or code that does not know
        /// how to log arbitrary details. Such an entry "takes over ownership" of the log entry. In other words, a second call to CreateLog is not valid.
        /// Create one entry per identifer. 
        /// </summary>
        /// <param name="logId">A log ID created by the <i>Create</i> method.</param>
        /// <param name="details">A string of details that is the payload of the log.</param>
        /// <param name="detailsStyleSheetId">A string that identifies the stylesheet to be used to render the details field.</param>
        public void SetLogDetails(string logId, string details, string detailsStyleSheetId)
        {
            SetDetailsForLog(logId, details, detailsStyleSheetId);
        }
        /// <summary>
        /// Sets the details for log entry. Use this method to append details to log entries created by older FIA modules or code that does not know
        /// how to log arbitrary details. Such an entry "takes over ownership" of the log entry. In other words, a second call to CreateLog is not valid.
        /// Create one entry per identifer. 
        /// </summary>
        /// <param name="logId">A log ID created by the <i>Create</i> method.</param>
        /// <param name="details">A string of details that is the payload of the log.</param>
        /// <param name="detailsStyleSheetId">A string that identifies the stylesheet to be used to render the details field.</param>
        public static void SetDetailsForLog(string logId, string details, string detailsStyleSheetId)
        {
            // Writes details against an existing log ID without touching this instance's own
            // fields.
            LogData.CreateDetails(logId, details, detailsStyleSheetId);
        }

		/// <summary>
		/// The Log Id created with this log entry.
		/// </summary>
		public string LogId
		{
			get { return _logId; }
		}

        private bool ValidateProperties()
        {
            // Checked before the message, so a disabled type never throws for an empty message.
            if (!LogTypes.LogTypeEnabled(_logType))
            {
                return false;
            }

            // Also fails for a whitespace-only message, because the getter trims it.
            if (String.IsNullOrEmpty(Message))
            {
                throw new LoggingException(Strings.CreateNoMessage);
            }

            const int maxMessageLength = 512;
            if (Message.Length > maxMessageLength)
            {
                // Keeps the first 512 characters of the trimmed message, so a 600-character
                // message is stored as 512 characters and the stored field is replaced by the
                // trimmed text.
                Message = Message.Substring(0, maxMessageLength);
            }
            return true;
        }
    }
}
