/*
 * Holds the column names, as strings, for the log severity, log type, log and details stylesheet
 * tables. Log uses them to index DataSet rows: SetEnabledState writes the enabled flag through
 * LogTypeTable.LogActive, and UpdateLogTypeTable writes the enum name through
 * LogTypeTable.LogType. Each nested class groups the names for one table, and nothing here holds
 * state.
 */
using System.Diagnostics.CodeAnalysis;

namespace Sage.Logging
{
    public static class Constants
    {
        public static class LogSeverityTable
        {
            public static string LogSeverityId
            {
                get
                {
                    return "LogSeverityId";
                }
            }

            public static string LogSeverity
            {
                get
                {
                    return "LogSeverity";
                }
            }

        }

        /// <summary>
        /// The const members are copied into calling assemblies at compile time, while the property
        /// members are read at run time, so changing a const value needs its callers rebuilt.
        /// </summary>
        public static class LogTypeTable
        {
            public const string LogTypeId = "LTID";
            /// <summary>
            /// Log.UpdateLogTypeTable stores LogType.ToString() in this column, and
            /// ListProviderLogType names the same column as literal text.
            /// </summary>
            public const string LogType = "LTDESC";
            /// <summary>
            /// Log.SetEnabledState writes the enabled bool into this column of row 0 of the
            /// selected log type.
            /// </summary>
            public const string LogActive = "LTACTIV";
            public const string HelpString = "LTHELP";
            public static string LogCanBeDisabled
            {
                get
                {
                    return "LTCANBE";
                }
            }
            public static string ShowInUI
            {
                get
                {
                    return "LTSHWUI";
                }
            }

        }

        public static class LogTable
        {
            public static string LogId { get { return "LLOGID"; } }
            /// <summary>
            /// Log.UpdateLogTable overwrites this column with the enum name on every row selected
            /// for one type key.
            /// </summary>
            public static string LogTypeId { get { return "LLOGTYP"; } }
            public static string LogTypeIdFK { get { return "LLTYPID"; } }
            public static string LogSeverityId { get { return "LLOGSEV"; } }
            public static string LogSeverityIdFK { get { return "LLSEVID"; } }
            public static string Task { get { return "LTASK"; } }
            public static string Message { get { return "LMSG"; } }
            public static string Details { get { return "LDTLS"; } }
            public static string DetailsStyleSheetId { get { return "LDTLSS"; } }
            public static string ClientMachine { get { return "LCOMPTR"; } }
            public static string ClientApplication { get { return "LAPPL"; } }
            public static string CreatedOn { get { return "CreatedOn"; } }
            public static string CreatedDate { get { return "LCR8DT"; } }
            public static string CreatedTime { get { return "LCR8TM"; } }
            public static string ProcessId { get { return "LPID"; } }
            public static string CreatedByUser { get { return "LCR8USR"; } }
            public static string WindowsUser { get { return "LWINUSR"; } }
            public static string DatabaseId { get { return "LDBID"; } }

        }

        public static class LogDetailsStyleSheetTable
        {
            public static string LogDetailsStyleSheetId { get { return "LogDetailsStyleSheetId"; } }
            public static string Description { get { return "Description"; } }
            public static string StyleSheet { get { return "StyleSheet"; } }
        }
    }
}
