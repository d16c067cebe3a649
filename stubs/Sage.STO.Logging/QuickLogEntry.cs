// Stand-in for the suite's STO logger (Sage.STO.Logging.dll), which Sage.Logging loads from
// tspath://shared/Sage.STO.Logging.dll: it writes the log rows and reads the log types through the
// entity service.
using System;
using System.Collections;
using System.Data;
using Sage.AOF;
using Sage.Business.AOF;
using Sage.Log.ExtensionMethods;

namespace Sage.STO.Logging
{
    public class QuickLogEntry : IQuickLogEntry
    {
        /// <summary>
        /// Adds a Log row and returns its new id.
        /// </summary>
        public string Log(string task, string message, string details, int logType, int severity, string detailsStyleSheetId)
        {
            IEntityService es = EntityServiceFactory.Create(SessionFactoryLoader.GetSession());
            string logId = Guid.NewGuid().ToString("N");
            DateTime now = DateTime.Now;

            Hashtable entityParams = new Hashtable();
            entityParams.Add("@logId", logId);
            DataSet ds = es.GetEntity("Log", "Log_UI-Details-OneRow", entityParams, false);

            DataRow row = ds.Tables[0].NewRow();
            row["LLOGID"] = logId;
            row["LLOGTYP"] = NameOf(GetLogType(es, logType), "LTDESC");
            row["LLTYPID"] = logType;
            row["LLOGSEV"] = NameOf(es.GetEntity("LogSeverity", "AllLogSeverityValues", true).Tables[0].Rows.Find(severity), "LogSeverity");
            row["LLSEVID"] = severity;
            row["LTASK"] = task;
            row["LMSG"] = message;
            row["LDTLS"] = details;
            row["LDTLSS"] = detailsStyleSheetId;
            row["LCOMPTR"] = Environment.MachineName;
            row["LAPPL"] = AppDomain.CurrentDomain.FriendlyName;
            row["LCR8DT"] = now.Date;
            row["LCR8TM"] = now;
            row["LPID"] = Environment.ProcessId;
            row["LCR8USR"] = Environment.UserName;
            row["LWINUSR"] = Environment.UserName;
            ds.Tables[0].Rows.Add(row);

            es.UpdateEntity(ds);
            return logId;
        }

        /// <summary>
        /// True if the log type has a row and is active.
        /// </summary>
        public bool LogTypeSelected(int logType)
        {
            DataRow row = GetLogType(EntityServiceFactory.Create(SessionFactoryLoader.GetSession()), logType);
            return row != null && (bool)row["LTACTIV"];
        }

        private static DataRow GetLogType(IEntityService es, int logType)
        {
            Hashtable entityParams = new Hashtable();
            entityParams.Add("@LogTypeId", logType);
            DataTable table = es.GetEntity("Log", "LogType_GetOne", entityParams, true).Tables[0];
            return table.Rows.Count == 1 ? table.Rows[0] : null;
        }

        private static object NameOf(DataRow row, string column)
        {
            return row == null ? DBNull.Value : row[column];
        }
    }
}
