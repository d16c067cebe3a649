/*
 * Runs the logging library the way the suite's callers do: it creates entries through Log, through
 * the COM wrapper and through a LogEntry, switches the Runtime log type off and on, attaches
 * details to a created entry, builds audit XML for two changed rows and delivers a messaging
 * descriptor to LogTarget. It then lists every stored entry and the severities. StoredEntries
 * re-reads the whole log after each step, so each printed count reflects the store at that point.
 */
using System;
using System.Data;
using Sage.Logging.ComCallableWrappers;

namespace Sage.Logging.Example
{
    /// <summary>
    /// Uses the library as the suite's programs, its COM clients and its messaging do, and prints
    /// what each step gives back.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Reads all entries again on every call and counts the rows of the table named Log. If the
        /// returned data set had no such table, the indexer would give null and this would throw
        /// NullReferenceException.
        /// </summary>
        private static int StoredEntries()
        {
            return LogUIData.GetAllEntries().Tables["Log"].Rows.Count;
        }

        private static void Main()
        {
            Log.CreateEntry("Batch 12 posted", LogType.Runtime, LogSeverity.Information, "Posting");
            // Called without a task argument and with the UnKnown severity, next to the full call
            // above.
            Log.CreateEntry("Batch 13 not checked", LogType.Runtime, LogSeverity.UnKnown);
            Console.WriteLine("Entries: " + StoredEntries());
            LogEntryWrapper comEntry = new LogEntryWrapper();
            comEntry.Message = "Customers imported";
            comEntry.LogType = LogType.Runtime;
            comEntry.Severity = LogSeverity.Information;
            Console.WriteLine("COM client's entry: " + comEntry.Create());
            // An empty message; the count printed next shows whether it was stored.
            Log.CreateEntry("", LogType.Runtime, LogSeverity.Information);
            Console.WriteLine("Entries after an empty message: " + StoredEntries());

            // Turning Runtime off and back on brackets a single entry. The re-enable must come
            // before the Runtime entry created for order 1001, or that entry would also be created
            // while the type is disabled.
            Log.SetEnabledState(LogType.Runtime, false);
            Console.WriteLine("Runtime enabled: " + Log.GetEnabledState(LogType.Runtime));
            Log.CreateEntry("Not stored", LogType.Runtime, LogSeverity.Information);
            Console.WriteLine("Entries while disabled: " + StoredEntries());
            Log.SetEnabledState(LogType.Runtime, true);
            Console.WriteLine("Runtime enabled: " + Log.GetEnabledState(LogType.Runtime));

            string logId = new LogEntry("Order 1001 shipped", LogType.Runtime, LogSeverity.Information).Create();
            // The id returned by Create is needed to attach details after the entry exists; no
            // details style sheet id is given.
            LogEntry.SetDetailsForLog(logId, "Shipped by road, 3 parcels", null);
            Console.WriteLine("Details of " + logId + ": " + Log.GetDetails(logId));

            AuditRowChangeWrapper audit = new AuditRowChangeWrapper();
            audit.Table = "Customers";
            audit.ChangeType = "Update";
            // Each NewRow starts a row that the following AddKey and AddChangedColumn calls fill,
            // so this sequence builds two Row elements, keyed C001 and C002.
            audit.NewRow();
            audit.AddKey("CustomerId", "C001");
            audit.AddChangedColumn("Name", "Acme", "Acme Ltd");
            audit.NewRow();
            audit.AddKey("CustomerId", "C002");
            audit.AddChangedColumn("City", "Leeds", "York");
            Console.WriteLine("Audit XML: " + audit.CreateXml());

            // MessageId on the root element selects the CreateLogEntry handling, and the child
            // elements carry the message, severity and task. No argument object is passed.
            new LogTarget().ReceiveMessage("<Message MessageId='CreateLogEntry'><LogMessage>Sent by message</LogMessage>" +
                "<LogSeverity>Information</LogSeverity><LogTask>Messaging</LogTask></Message>", null);

            Console.WriteLine("Log viewer:");
            // Columns are read by the names in Constants.LogTable, not by position.
            foreach (DataRow row in LogUIData.GetAllEntries().Tables["Log"].Rows)
            {
                Console.WriteLine("  {0} | {1} | {2} | {3} | {4}", row[Constants.LogTable.LogId], row[Constants.LogTable.LogTypeId],
                    row[Constants.LogTable.LogSeverityId], row[Constants.LogTable.Message], row[Constants.LogTable.CreatedOn]);
            }

            Console.WriteLine("Severities:");
            foreach (DataRow row in new ListProviderLogSeverity().GetList().Rows)
            {
                Console.WriteLine("  {0} {1}", row[Constants.LogSeverityTable.LogSeverityId], row[Constants.LogSeverityTable.LogSeverity]);
            }
        }
    }
}
