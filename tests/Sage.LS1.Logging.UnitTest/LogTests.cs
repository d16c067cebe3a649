/*
 * Tests writing log entries through the static Log methods, LogEntry and the COM wrappers, and
 * reads rows back with LogStore by a unique message or by the returned id. It covers the
 * CreateEntry overloads, disabled and None types, empty messages, truncation to 512 characters,
 * and the per-type enabled flag, set singly or as a DataSet. The enabled state and
 * ReturnExceptionsToCaller are shared by every test, so tests that change them restore them in
 * finally blocks.
 */
using System;
using System.Data;
using Sage.Logging.ComCallableWrappers;
using Xunit;

namespace Sage.Logging.UnitTest
{
    public class LogTests
    {
        private static string NewMessage()
        {
            // A GUID makes each message unique, so LMSG lookups find only this test's rows.
            return "Message " + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void CreateEntry_EachOverload_StoresOneEntryWithItsFields()
        {
            string message = NewMessage();

            Log.CreateEntry(message + " 1", LogType.Runtime, LogSeverity.Information);
            Log.CreateEntry(message + " 2", LogType.Runtime, LogSeverity.UnKnown, "Task 2");
            Log.CreateEntry(message + " 3", LogType.Runtime, LogSeverity.Information, "Task 3", "<d>3</d>", "Sheet003");

            DataRow first = Assert.Single(LogStore.Where("LMSG = '" + message + " 1'"));
            // Each enum is stored both as its name and as its number: Runtime with 1 and
            // Information with 1.
            Assert.Equal("Runtime|1|Information|1", first["LLOGTYP"] + "|" + first["LLTYPID"] + "|" + first["LLOGSEV"] + "|" + first["LLSEVID"]);
            // The overload without a task leaves LTASK as database null.
            Assert.Equal(DBNull.Value, first["LTASK"]);
            DataRow second = Assert.Single(LogStore.Where("LMSG = '" + message + " 2'"));
            Assert.Equal("Task 2|UnKnown|0", second["LTASK"] + "|" + second["LLOGSEV"] + "|" + second["LLSEVID"]);
            DataRow third = Assert.Single(LogStore.Where("LMSG = '" + message + " 3'"));
            Assert.Equal("Task 3|<d>3</d>|Sheet003", third["LTASK"] + "|" + third["LDTLS"] + "|" + third["LDTLSS"]);
        }

        [Fact]
        public void Create_OfLogEntryAndWrapper_StoresEachEntryUnderItsId()
        {
            string message = NewMessage();
            LogEntry entry = new LogEntry(message, LogType.Runtime, LogSeverity.Information);
            entry.Task = "Entry task";
            LogEntryWrapper wrapper = new LogEntryWrapper();
            wrapper.Message = message + " wrapped";
            wrapper.LogType = LogType.Runtime;
            wrapper.Severity = LogSeverity.Information;
            wrapper.Details = "Wrapper details";

            string entryId = entry.Create();
            string wrapperId = wrapper.Create();

            // Each Create returns a new id, and the wrapper also keeps its id in LogId.
            Assert.NotEqual(entryId, wrapperId);
            Assert.Equal(wrapperId, wrapper.LogId);
            Assert.True(entryId.Length >= 8);
            Assert.Equal(message + "|Entry task", LogStore.Entry(entryId)["LMSG"] + "|" + LogStore.Entry(entryId)["LTASK"]);
            Assert.Equal(message + " wrapped|Wrapper details", LogStore.Entry(wrapperId)["LMSG"] + "|" + LogStore.Entry(wrapperId)["LDTLS"]);
        }

        [Fact]
        public void Create_ForADisabledTypeOrNone_StoresNothing()
        {
            string message = NewMessage();
            Log.SetEnabledState(LogType.Runtime, false);
            try
            {
                Log.CreateEntry(message, LogType.Runtime, LogSeverity.Information);
                // While the type is disabled, CreateEntry returns without storing anything and
                // Create returns null instead of an id.
                Assert.Null(new LogEntry(message, LogType.Runtime, LogSeverity.Information).Create());
            }
            finally
            {
                Log.SetEnabledState(LogType.Runtime, true);
            }
            // LogType.None stores nothing, even though nothing disabled it.
            Assert.Null(new LogEntryWrapper(message, LogType.None, LogSeverity.Information).Create());

            Assert.Empty(LogStore.Where("LMSG = '" + message + "'"));
        }

        [Fact]
        public void CreateEntry_WithAnEmptyOrBlankMessage_RaisesOnlyWhenAsked()
        {
            // By default an empty or blank message is dropped without an error, and Create returns
            // null.
            Log.CreateEntry("", LogType.Runtime, LogSeverity.Information);
            Log.CreateEntry("   ", LogType.Runtime, LogSeverity.Information);
            Assert.Null(new LogEntry("  ", LogType.Runtime, LogSeverity.Information).Create());

            Log.ReturnExceptionsToCaller = true;
            try
            {
                // With ReturnExceptionsToCaller set, an empty message raises ArgumentException,
                // while a blank one comes back wrapped as a LoggingException.
                Assert.Throws<ArgumentException>(() => Log.CreateEntry("", LogType.Runtime, LogSeverity.Information));
                Assert.Throws<LoggingException>(() => Log.CreateEntry("   ", LogType.Runtime, LogSeverity.Information));
            }
            finally
            {
                // The flag is static, so it is cleared again for the other tests.
                Log.ReturnExceptionsToCaller = false;
            }
        }

        [Fact]
        public void CreateEntry_OfALongMessage_Stores512Characters()
        {
            string message = NewMessage();

            // A message padded to 600 characters is stored as its first 512.
            Log.CreateEntry(message.PadRight(600, 'x'), LogType.Runtime, LogSeverity.Information);

            // LIKE on the unique prefix finds the row even though its text was cut.
            DataRow row = Assert.Single(LogStore.Where("LMSG LIKE '" + message + "%'"));
            Assert.Equal(message.PadRight(512, 'x'), row["LMSG"]);
        }

        [Fact]
        public void EnabledState_IsSetAndReadPerTypeAndAsATable()
        {
            LogStateWrapper state = new LogStateWrapper();
            Assert.True(Log.GetEnabledState(LogType.Runtime));
            // None is never reported as enabled.
            Assert.False(state.IsEnabled(LogType.None));

            Log.SetEnabledState(LogType.Runtime, false);
            Assert.False(state.IsEnabled(LogType.Runtime));

            // GetEnabledStates returns a table keyed by type. Changing LogActive there and passing
            // the set to SetEnabledStates writes the change back.
            DataSet states = Log.GetEnabledStates();
            DataRow runtime = states.Tables[0].Rows.Find((int)LogType.Runtime);
            Assert.False((bool)runtime[Constants.LogTypeTable.LogActive]);
            runtime[Constants.LogTypeTable.LogActive] = true;
            Log.SetEnabledStates(states);
            Assert.True(Log.GetEnabledState(LogType.Runtime));

            // A value outside the enum, 7, is rejected, and the inner exception's message names
            // it.
            LoggingException e = Assert.Throws<LoggingException>(() => Log.SetEnabledState((LogType)7, true));
            Assert.Contains("7", e.InnerException.Message);
        }

        [Fact]
        public void UpdateTables_WriteTheLogTypesEnumName()
        {
            DataSet states = Log.GetEnabledStates();
            // After the type row is renamed, new entries copy the renamed text into their log type
            // column.
            states.Tables[0].Rows.Find((int)LogType.Runtime)[Constants.LogTypeTable.LogType] = "Old name";
            Log.SetEnabledStates(states);
            string logId = new LogEntry(NewMessage(), LogType.Runtime, LogSeverity.Information).Create();
            Assert.Equal("Old name", LogStore.Entry(logId)[Constants.LogTable.LogTypeId]);

            // UpdateLogTable rewrites stored log rows of the type with the enum name, and
            // UpdateLogTypeTable does the same for the type row, which also undoes the rename.
            Log.UpdateLogTable(LogType.Runtime);
            Log.UpdateLogTypeTable(LogType.Runtime);

            Assert.Equal("Runtime", LogStore.Entry(logId)[Constants.LogTable.LogTypeId]);
            Assert.Equal("Runtime", Log.GetEnabledStates().Tables[0].Rows.Find((int)LogType.Runtime)[Constants.LogTypeTable.LogType]);
        }
    }
}
