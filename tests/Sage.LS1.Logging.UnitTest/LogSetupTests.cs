/*
 * Tests the log type setup. The DataSet from LogUIData.LogTypeSetupSelect is keyed by the numeric
 * log type; it is edited, written back with LogTypeSetupUpdate and checked through Log's enabled
 * state. LogSetupService and ListProviderLogType are created by assembly-qualified name, then used
 * to check which setup columns are locked and what the severity and log type lists hold.
 */
using System;
using System.Data;
using System.Linq;
using Sage.AOF;
using Sage.Business.AOF;
using Xunit;

namespace Sage.Logging.UnitTest
{
    public class LogSetupTests
    {
        [Fact]
        public void LogTypeSetupUpdate_StoresTheChange()
        {
            DataSet setup = LogUIData.LogTypeSetupSelect(new TaskSession());
            // Rows.Find works because the table's primary key is the numeric log type value.
            DataRow runtime = setup.Tables[0].Rows.Find((int)LogType.Runtime);
            runtime[Constants.LogTypeTable.LogActive] = false;

            LogUIData.LogTypeSetupUpdate(setup);

            Assert.False(Log.GetEnabledState(LogType.Runtime));
            // Turns Runtime back on, because the enabled state is stored and other tests log
            // Runtime entries.
            Log.SetEnabledState(LogType.Runtime, true);
        }

        [Fact]
        public void LogTypeSetupUpdate_ThatFails_GivesLoggingException()
        {
            DataSet setup = LogUIData.LogTypeSetupSelect(new TaskSession());
            DataTable table = setup.Tables[0];
            // Dropping the primary key lets a duplicate row be added. The update then breaks a
            // constraint, and LogTypeSetupUpdate hands this back as a LoggingException that wraps
            // the ConstraintException.
            table.PrimaryKey = null;
            table.Rows.Add(table.Rows[0].ItemArray);

            LoggingException e = Assert.Throws<LoggingException>(() => LogUIData.LogTypeSetupUpdate(setup));
            Assert.IsType<ConstraintException>(e.InnerException);
        }

        [Fact]
        public void LogSetupService_LocksDescriptionHelpAndActiveWhereItCannotBeDisabled()
        {
            IReadOnlyColumnCheck check = (IReadOnlyColumnCheck)Activator.CreateInstance(Type.GetType("Sage.Logging.LogSetupService, Sage.Logging"));
            DataTable table = LogUIData.LogTypeSetupSelect(new TaskSession()).Tables[0];
            DataRow row = table.Rows[0];
            DataColumn active = table.Columns[Constants.LogTypeTable.LogActive];

            // The LogType and HelpString columns are read-only for any row, while LogActive is
            // open at column level and is decided row by row.
            Assert.True(check.IsColumnReadOnly(null, table.Columns[Constants.LogTypeTable.LogType]));
            Assert.True(check.IsColumnReadOnly(null, table.Columns[Constants.LogTypeTable.HelpString]));
            Assert.False(check.IsColumnReadOnly(null, active));
            // LogActive is editable when the row's LogCanBeDisabled is true and locked when it is
            // false.
            row[Constants.LogTypeTable.LogCanBeDisabled] = true;
            Assert.False(check.IsReadOnly(null, row, active));
            row[Constants.LogTypeTable.LogCanBeDisabled] = false;
            Assert.True(check.IsReadOnly(null, row, active));
            Assert.False(check.IsReadOnly(null, row, table.Columns[Constants.LogTypeTable.HelpString]));
        }

        [Fact]
        public void ListProviders_ListSeveritiesAndLogTypes()
        {
            ListProvider severities = new ListProviderLogSeverity();
            ListProvider logTypes = (ListProvider)Activator.CreateInstance(Type.GetType("Sage.Logging.ListProviderLogType, Sage.Logging"));

            DataTable severityList = severities.GetList();
            DataTable logTypeList = logTypes.GetList();

            // The severity list pairs each severity name with its number. The log type list uses
            // the type name for both display and value and holds only Runtime.
            Assert.Equal("LogSeverity", severityList.TableName);
            Assert.Equal(new[] { "UnKnown=0", "Information=1" },
                severityList.Select().Select(r => r[severities.DisplayMember] + "=" + r[severities.ValueMember]));
            Assert.Equal("QLM_MASTER_LOG_TYPE", logTypeList.TableName);
            Assert.Equal(new[] { "Runtime=Runtime" },
                logTypeList.Select().Select(r => r[logTypes.DisplayMember] + "=" + r[logTypes.ValueMember]));
        }
    }
}
