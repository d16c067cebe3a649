/*
 * Feeds XML messages to LogTarget through IMessageTarget.ReceiveMessage and reads the stored rows
 * back by a unique LogTask value. The MessageId attribute chooses the operation, and child
 * elements carry the entry's fields.
 */
using System;
using System.Data;
using Sage.Messaging;
using Xunit;

namespace Sage.Logging.UnitTest
{
    public class LogTargetTests
    {
        private static DataRow[] Send(string messageId, string fields)
        {
            // A GUID in the task keeps rows from other tests and runs out of the lookup.
            string task = "Message " + Guid.NewGuid().ToString("N");
            IMessageTarget target = new LogTarget();
            target.ReceiveMessage("<Message MessageId='" + messageId + "'><LogTask>" + task + "</LogTask>" + fields + "</Message>", null);
            return LogStore.Where("LTASK = '" + task + "'");
        }

        [Fact]
        public void CreateLogEntry_StoresTheGivenFields()
        {
            DataRow row = Assert.Single(Send("CreateLogEntry",
                "<LogMessage>Sent</LogMessage><LogType>runtime</LogType><LogSeverity>UNKNOWN</LogSeverity>" +
                "<LogDetails>Sent details</LogDetails><LogDetailsStyleSheetId>Sheet001</LogDetailsStyleSheetId>"));

            // Type and severity names are matched regardless of case: runtime is stored as id 1
            // and UNKNOWN as 0, while the details and style sheet id are stored as sent.
            Assert.Equal("Sent|1|0|Sent details|Sheet001", row["LMSG"] + "|" + row["LLTYPID"] + "|" + row["LLSEVID"] + "|" + row["LDTLS"] + "|" + row["LDTLSS"]);
        }

        [Fact]
        public void CreateCoreDataLogEntry_StoresAMessageOf512Characters()
        {
            // A 600-character message is cut to its first 512 characters.
            DataRow row = Assert.Single(Send("CreateCoreDataLogEntry", "<LogMessage>" + new string('m', 600) + "</LogMessage>"));

            Assert.Equal(new string('m', 512), row["LMSG"]);
            // The core data entry always gets type Runtime and severity Information.
            Assert.Equal("Runtime|Information", row["LLOGTYP"] + "|" + row["LLOGSEV"]);
        }

        [Fact]
        public void Messages_WithoutMessageOrWithUnknownTypeOrMethod_StoreNothing()
        {
            // A message with no LogMessage, a type the target does not accept, or an unknown
            // MessageId stores no row.
            Assert.Empty(Send("CreateLogEntry", "<LogType>Runtime</LogType>"));
            Assert.Empty(Send("CreateLogEntry", "<LogMessage>Sent</LogMessage><LogType>Audit</LogType>"));
            Assert.Empty(Send("DeleteLogEntry", "<LogMessage>Sent</LogMessage>"));
        }
    }
}
