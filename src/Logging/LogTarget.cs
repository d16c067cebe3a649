/*
 * Receives messages from the messaging layer and dispatches each one by reflection to the public
 * method whose name equals the message id, passing the descriptor reader as the only argument.
 * Both message methods share one routine that reads optional log fields from the XML descriptor
 * and, when a message is present and the type is valid, creates a log entry through
 * Log.CreateEntry. Ids with no matching method are ignored, and errors while building an entry are
 * not passed back to the caller.
 */
using System;
using System.Security;
using System.Reflection;

using Sage.Messaging;
using Sage.Diagnostics;

namespace Sage.Logging
{
    public class LogTarget : IMessageTarget
    {
        #region IMessageTarget Members

        public void ReceiveMessage(string xmlTypeDescriptor, object argument)
        {
            IMessageTypeDescriptorReader reader = 
                new MessageTypeDescriptorReader(xmlTypeDescriptor);
            string messageMethodName = reader.MessageId;

            object[] arguments = new object[1] { reader };

            // GetMethod matches public methods by exact, case-sensitive name; an id such as
            // CreateLogEntry reaches the method below, and an unknown id leaves target null.
            MethodInfo target =
                this.GetType().GetMethod(messageMethodName);

            if (target != null)
            {
                target.Invoke(this, arguments);
            }
        }

        public void CreateLogEntry(IMessageTypeDescriptorReader reader)
        {
            DoCreateLogEntry(reader);
        }

        public void CreateCoreDataLogEntry(IMessageTypeDescriptorReader reader)
        {
            DoCreateLogEntry(reader);
        }

        /// <summary>
        /// Starts from defaults of Runtime, Information and empty strings, and overrides each one
        /// only when its element is found, taking the first match. Enum.Parse ignores case; a value
        /// naming no member throws, and the empty catch drops the whole entry.
        /// </summary>
        private void DoCreateLogEntry(IMessageTypeDescriptorReader reader)
        {
            try
            {
                string logMessage = "";
                LogType logType = LogType.Runtime;
                LogSeverity logSeverity = LogSeverity.Information;
                string logTask = "";
                string logDetails = "";
                string logDetailsStyleSheetId = "";

                IMessageTypeDescriptorIterator iter = reader.Select("//LogMessage");
                if (iter.MoveNext())
                {
                    logMessage = iter.Value;
                }
                
                iter = reader.Select("//LogType");
                if (iter.MoveNext())
                {
                    logType = (LogType)Enum.Parse(typeof(LogType), iter.Value, true);
                }

                iter = reader.Select("//LogSeverity");
                if (iter.MoveNext())
                {
                    logSeverity = (LogSeverity)Enum.Parse(typeof(LogSeverity), iter.Value, true);
                }

                iter = reader.Select("//LogTask");
                if (iter.MoveNext())
                {
                    logTask = iter.Value;
                }
                
                iter = reader.Select("//LogDetails");
                if (iter.MoveNext())
                {
                    logDetails = iter.Value;
                }
                
                iter = reader.Select("//LogDetailsStyleSheetId");
                if (iter.MoveNext())
                {
                    logDetailsStyleSheetId = iter.Value;
                }
                

                if (!String.IsNullOrEmpty(logMessage) && LogTypes.ValidType(logType))
                {
                    // Messages longer than 512 characters are cut to the first 512; e.g. a
                    // 600-character message keeps characters 0 to 511.
                    if (logMessage.Length > 512)
                    {
                        logMessage = logMessage.Substring(0, 512);
                    }
                    Log.CreateEntry(logMessage, logType, logSeverity, logTask, logDetails, logDetailsStyleSheetId);
                }
            }
            catch (Exception)
            {
            }

        }
        #endregion
    }
}
