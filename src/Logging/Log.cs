using System;
using System.Data;
using System.Runtime;
using Sage.Logging.Internal;


namespace Sage.Logging
{
    /// <summary>
    /// Main class of Sage.Logging namespace, provides high-level operations on logging.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Shared by the whole process; LogEntry.Create reads it too, so one caller's setting
        /// changes behaviour for every caller.
        /// </summary>
        private static bool _returnExceptionsToCaller;


        /// <summary>
        /// If true, exceptions are thrown to the caller.  If false, the caller does not see exceptions, and operations fail silently.
        /// </summary>
        public static bool ReturnExceptionsToCaller
        {
            get { return _returnExceptionsToCaller; }
            set { _returnExceptionsToCaller = value; }
        }

        /// <summary>
        ///  Add a simple log entry to the database.
        /// </summary>
        public static void CreateEntry(string logMessage, LogType logType, LogSeverity severity)
        {
            // A null task leaves the entry's task unset rather than writing an empty value.
            CreateEntry(logMessage, logType, severity, null);
        }

        /// <summary>
        /// Add an entry to the logging database
        /// </summary>
        /// <param name="logMessage">Content of the Log Entry</param>
        /// <param name="logType">Log Type for Entry</param>
        /// <param name="severity">Severity for Entry</param>
        /// <param name="task">Task for Entry</param>
        /// <remarks>
        ///    Options for handling error are determined by the
        /// accees method to this feature
        /// </remarks>
        public static void CreateEntry(string logMessage, LogType logType, LogSeverity severity, string task)
        {
            CreateEntry(logMessage, logType, severity, task, null, null);
        }

        /// <summary>
        /// Add an entry to the logging database
        /// </summary>
        /// <param name="logMessage">Content of the Log Entry</param>
        /// <param name="logType">Log Type for Entry</param>
        /// <param name="severity">Severity for Entry</param>
        /// <param name="task">Task for Entry</param>
        /// <param name="details">Details for the log entry.</param>
        /// <param name="detailsStyleSheetId">Style sheet identifier.</param>
        /// <remarks>
        ///    Options for handling error are determined by the
        /// accees method to this feature
        /// </remarks>
        public static void CreateEntry(string logMessage, LogType logType, LogSeverity severity, string task, string details, string detailsStyleSheetId)
        {
            try
            {
                LogEntry entry = new LogEntry(logMessage, logType, severity);
                // Null arguments are skipped so LogEntry keeps its defaults; the style sheet is
                // skipped when empty as well, which leaves DetailsStyleSheetIdWasSet false.
                if (task != null)
                    entry.Task = task;
                if (details != null)
                    entry.Details = details;
                if (!string.IsNullOrEmpty(detailsStyleSheetId))
                    entry.DetailsStyleSheetId = detailsStyleSheetId;

                // Silently does nothing when the log type is disabled.
                entry.Create();
            }
            catch (Exception)
            {
                // With ReturnExceptionsToCaller false every failure, including an empty message,
                // is dropped without trace.
                if (ReturnExceptionsToCaller)
                    throw;
            }

        }

        /// <summary>
        /// Get The enabled state for the specific LogType
        /// </summary>
        /// <param name="logType">The Log Type to check enable state of</param>
        public static bool GetEnabledState(LogType logType)
        {
            // default to false, this way, if an unexpected error
            // occurs the error will not go unnoticed
            bool enabledState = false;

            try
            {

                // Only LoggingException is caught; any other exception still reaches the caller.
                enabledState = LogTypes.LogTypeEnabled(logType);
            }
            catch (LoggingException)
            {
                // swallow the exeception, the default value will
                // be used. The exception could be logged but it may
                // be best to allow the triggering code to determine
                // how to handle failure
            }

            // False is returned both for a disabled type and for a lookup that failed.
            return enabledState;

        }


        /// <summary>
        /// Updates the log type of the existing log records with the specified log type.
        /// </summary>
        /// <param name="logType">The log type.</param>
        public static void UpdateLogTable(LogType logType)
        {
            int logTypeKey = (int)logType;
            // The result must contain a table named by Constants.LogEntityName; a null table
            // throws inside the using.
            System.Data.DataSet ds = Internal.LogData.LogSelectLogType(logTypeKey);
            using (System.Data.DataTable table = ds.Tables[Internal.Constants.LogEntityName])
            {
                int i = 0;
                foreach(DataRow r in table.Rows )
                {
                    // Rows are indexed through Tables[0], not through the named table that is
                    // being enumerated, so both must be the same table for rows to line up.
                    ds.Tables[0].Rows[i][Constants.LogTable.LogTypeId] = logType.ToString();
                    i++;
                }

                Internal.LogData.LogEntryUpdateOne(ds, logTypeKey);
            }

            return;
        }

        /// <summary>
        /// Set the Enabled state for the log type.
        /// </summary>
        /// <param name="logType">The log type.</param>
        /// <param name="enabled">true for enabled, false for disabled</param>
        public static void SetEnabledState(LogType logType, bool enabled)
        {
            try
            {
                // Assumes the lookup returns at least one row; an empty result throws, and the
                // catch rethrows it wrapped as LoggingException.
                System.Data.DataSet ds = Internal.LogData.LogTypeSelectOne(logType, true);
                ds.Tables[0].Rows[0][Constants.LogTypeTable.LogActive] = enabled;
                Internal.LogData.LogTypeUpdateOne(ds);
            }
            catch (Exception e)
            {
                throw new LoggingException(Strings.UpdateEnabledStateError, e);
            }
        }

        /// <summary>
        /// Updates the description for the existing log type record with the specified log type.
        /// </summary>
        /// <param name="logType">The log type.</param>
        public static void UpdateLogTypeTable(LogType logType)
        {
            // Unlike SetEnabledState this has no catch, so raw data exceptions reach the caller.
            System.Data.DataSet ds = Internal.LogData.LogTypeSelectOne(logType, true);
            ds.Tables[0].Rows[0][Constants.LogTypeTable.LogType] = logType.ToString();
            Internal.LogData.LogTypeUpdateOne(ds);
        }

        /// <summary>
        /// Gets the enabled states.
        /// </summary>
        public static System.Data.DataSet GetEnabledStates()
        {
            return Internal.LogData.LogTypeSelectAll();
        }

        /// <summary>
        /// The DataSet is expected to be the shape returned by GetEnabledStates; any failure is
        /// rethrown as LoggingException with the original as inner exception.
        /// </summary>
        public static void SetEnabledStates(System.Data.DataSet ds)
        {
            try
            {
                Internal.LogData.LogTypeUpdateAll(ds);
            }
            catch (Exception e)
            {
                throw new LoggingException(Strings.UpdateEnabledStateError, e);
            }
        }

        /// <summary>
        /// Returns whatever GetDetails writes to its out parameter; the empty-string initial value
        /// is always overwritten by that call.
        /// </summary>
        public static string GetDetails(string logId)
        {
            string details = string.Empty;
            Internal.LogData.GetDetails(logId, out details);
            return details;
        }

    }
}
