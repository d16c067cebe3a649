/*
 * Tests the data behind the log viewer: LogUIData's entry reads and the entity service's
 * Log_UI-Grid builder. Entries are created through LogEntry. Where a test needs particular stored
 * values, it edits the rows through the same entity service before reading them. The grid test
 * steers the builder with TaskSession values, a filter with a row window and a maximum record
 * count, and reads back whether ExcessRecords was set.
 */
using System;
using System.Data;
using System.Linq;
using Sage.AOF;
using Sage.Business.AOF;
using Xunit;

namespace Sage.Logging.UnitTest
{
    public class LogViewerTests
    {
        private static string NewEntry(string task, string details)
        {
            LogEntry entry = new LogEntry("Viewer entry", LogType.Runtime, LogSeverity.Information);
            entry.Task = task;
            entry.Details = details;
            return entry.Create();
        }

        [Fact]
        public void GetAllEntries_JoinsCreatedDateAndTimeIntoCreatedOn()
        {
            string withTime = NewEntry("Grid", null);
            string withoutTime = NewEntry("Grid", null);
            // The rows LogStore returns share one DataSet, so the first row's table leads to the
            // whole set to edit and save.
            DataSet stored = LogStore.Where("LLOGID IN ('" + withTime + "', '" + withoutTime + "')").First().Table.DataSet;
            stored.Tables[0].Rows.Find(withTime)["LCR8DT"] = new DateTime(2026, 1, 2);
            stored.Tables[0].Rows.Find(withTime)["LCR8TM"] = new DateTime(1999, 12, 31, 14, 5, 9, 250);
            // CreatedOn is the date from LCR8DT joined with the time of day from LCR8TM, here
            // 14:05:09.250; the time column's own date is ignored, and a null time gives a null
            // CreatedOn.
            stored.Tables[0].Rows.Find(withoutTime)["LCR8TM"] = DBNull.Value;
            EntityServiceFactory.Create(SessionFactoryLoader.GetSession()).UpdateEntity(stored);

            DataTable grid = LogUIData.GetAllEntries().Tables["Log"];

            Assert.Equal(new DateTime(2026, 1, 2, 14, 5, 9, 250), grid.Rows.Find(withTime)["CreatedOn"]);
            Assert.Equal(DBNull.Value, grid.Rows.Find(withoutTime)["CreatedOn"]);
        }

        [Fact]
        public void GridBuilder_FiltersByTheViewerFilterAndFlagsExcessRecords()
        {
            string task = "Paging " + Guid.NewGuid().ToString("N");
            NewEntry(task, null);
            NewEntry(task, null);
            NewEntry(task, null);
            IEntityService service = EntityServiceFactory.Create(SessionFactoryLoader.GetSession());
            TaskSession session = new TaskSession();
            // MAX_RECORDS_FOR_GRID caps a page, and NoRNFPastFilter is the same filter without the
            // row window.
            session.SetValue("MAX_RECORDS_FOR_GRID", 2);
            session.SetValue("NoRNFPastFilter", "LTASK = '" + task + "'");

            // _RNF_ = 0,2 takes two rows from offset 0; three rows match and the maximum is two,
            // so ExcessRecords is set.
            session.SetValue("LogViewerPastFilter", "LTASK = '" + task + "' and _RNF_ = 0,2");
            DataTable page = service.GetEntity("Log", "Log_UI-Grid", session, true).Tables[0];
            Assert.Equal(2, page.Rows.Count);
            Assert.All(page.Select(), row => Assert.Equal(task, row["LTASK"]));
            Assert.True(session.Contains("ExcessRecords"));

            // Offset 2 leaves one of the three rows, and the flag is removed again.
            session.SetValue("LogViewerPastFilter", "LTASK = '" + task + "' and _RNF_ = 2,2");
            Assert.Single(service.GetEntity("Log", "Log_UI-Grid", session, true).Tables[0].Rows);
            Assert.False(session.Contains("ExcessRecords"));

            // With a maximum of three, all rows fit, so no flag is set.
            session.SetValue("MAX_RECORDS_FOR_GRID", 3);
            session.SetValue("LogViewerPastFilter", "LTASK = '" + task + "' and _RNF_ = 0,3");
            Assert.Equal(3, service.GetEntity("Log", "Log_UI-Grid", session, true).Tables[0].Rows.Count);
            Assert.False(session.Contains("ExcessRecords"));
        }

        [Fact]
        public void OneRowAndItsDetails_AreThoseOfTheGivenId()
        {
            string first = NewEntry("One row", "First details");
            string second = NewEntry("One row", "Second details");

            // Each call returns only the row for the id it is given, not the rows of other entries
            // created alongside.
            DataRow row = Assert.Single(LogUIData.GetOneRowWithDetails(first).Tables[0].Select());
            DataRow details = Assert.Single(LogUIData.GetDetailsForOneRow(second).Tables[0].Select());

            Assert.Equal(first, row["LLOGID"]);
            Assert.Equal("Second details", details[Constants.LogTable.Details]);
        }
    }
}
