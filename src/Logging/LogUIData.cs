using System.Data;
using Sage.Logging.Internal;
using Sage.Diagnostics;
using Sage.AOF;
using System;

namespace Sage.Logging
{
	/// <summary>
	/// Helper class containing methods for viewing log data
	/// </summary>
	public static class LogUIData
	{
		/// <summary>
		/// Gets all rows in the log table.  This is used by the service assistant.
		/// </summary>
		/// <returns>Dataset of entries from the log</returns>
		public static DataSet GetAllEntries()
		{
			return LogData.LogSelectAllNoDetails();
		}
	
		/// <summary>
		/// Gets one row from the log without details. This is used by the log viewer without details
		/// </summary>
		/// <returns>Dataset of entries from the log</returns>
		public static DataSet GetOneRowWithDetails(string logId)
		{
			// This returns the entry without its details, whatever the method name says; details
			// come from GetDetailsForOneRow.
			return LogData.LogSelectOneRowNoDetails(logId);
		}

		/// <summary>
		/// Gets details for one log row. This is used by the log viewer without details
		/// </summary>
		/// <returns>Dataset with Log Details in the rows of the details column</returns>
		public static DataSet GetDetailsForOneRow(string logId)
		{
			return LogData.LogSelectDetailsForOneRow(logId);
		}

		/// <summary>Returns the details for a specific log entry</summary>
		/// <param name="logId">The Log ID string.</param>
		/// <param name="details">The details or empty string if error encountered</param>
		/// <returns>True if the details were obtained. False otherwise.</returns>
		public static bool GetDetails(string logId, out string details)
		{
			bool success = false;
			details = null;
			// Any exception is swallowed and reported as false, so callers must check the return
			// value before using details.
			try
			{
				success = LogData.GetDetails(logId, out details);
			}

			catch (Exception)
			{
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Returns a list of all logs and their enabling states.
		/// </summary>
		public static DataSet LogTypeSetupSelect(TaskSession taskSession)
		{
			return LogData.LogTypeSetupSelect(taskSession);
		}

		/// <summary>
		/// Updates the log enabling states within the table.
		/// </summary>
		public static void LogTypeSetupUpdate(DataSet ds)
		{
			try
			{
				LogData.LogTypeSetupUpdate(ds);
			}

			catch (Exception e)
			{
				// Any failure is rethrown as a LoggingException with a localized message and the
				// original as inner exception.
				throw new LoggingException(Strings.UpdateEnabledStateError, e);
			}
		}
	}
}
