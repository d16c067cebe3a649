using System.Data;
using System.Globalization;
using Sage.Logging.Internal;

namespace Sage.Logging
{
	/// <summary>
	/// Provides methods for working with log information and log types.
	/// </summary>
	static class LogTypes
	{
        /// <summary>
        /// Given a log type, returns its name.
        /// </summary>
        /// <param name="logType">Type of log to lookup name for</param>
        /// <returns>Name associated with the log type or an unknown-type text if the type isn't known</returns>
		public static string Name(LogType logType)
		{
			string logName;

			DataSet logs = LogData.LogTypeSelectOne(logType, false);

			// Exactly one row is needed; zero or several rows give the unknown-type text.
			if (logs.Tables[0] != null && logs.Tables[0].Rows.Count == 1)
			{
				// If LTDESC holds DBNull, the as cast yields null.
				logName = logs.Tables[0].Rows[0]["LTDESC"] as string;
			}

			else
			{
				// The text carries the enum's integer value, so type 7 is reported with 7.
				logName = string.Format(CultureInfo.CurrentCulture, Strings.LogTypeUnknownFormat, (int) logType);
			}

			return logName;
		}


		/// <summary>
		/// Determines if the given type of log is known and therefore valid.
		/// </summary>
		/// <param name="logType"></param>
		/// <returns>True, if the type of log is valid.  Otherwise, false</returns>
		internal static bool ValidType(LogType logType)
		{
			bool valid = false;

			try
			{
			    // The returned data is discarded. Only a LoggingException marks the type invalid;
			    // other exceptions propagate.
			    LogData.LogTypeSelectOne(logType, true);
				valid = true;
			}

			catch (LoggingException)
			{
			    // do nothing
			}

			return valid;
		}

		/// <summary>
		/// Determines if the given type of log is enabled.
		/// </summary>
		/// <param name="logType"></param>
		/// <returns>True, if the type of log is enabled .  Otherwise, false</returns>
		internal static bool LogTypeEnabled(LogType logType)
		{
			// Request information from the database about the log.
			return (LogData.LogTypeSelected(logType));
		}
	}
}
