/*
 * Writes log entries through a logging object loaded from a separate assembly at runtime, stores
 * each entry's details as an encrypted file named after the log id, and reads or updates log and
 * log-type records through an entity service. Details may first be run through an XSL stylesheet
 * that is itself stored encrypted, and GetDetails reverses the storage step with the same key and
 * the same IV rule. Every entity-service call builds its service on the session from GetSession.
 * Select methods tag the returned DataSet's extended properties with a marker key, and the
 * matching update methods write only a DataSet carrying that marker, so an update expects a
 * DataSet from its paired select.
 */
using System;
using System.Data;
using System.Collections;
using System.IO;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.Threading;

using Sage.Log.ExtensionMethods;
using Sage.Configuration;
using Sage.LinkedSourceCodeFiles;
using Sage.Diagnostics;
using Sage.AOF;
using Sage.Business.AOF;

namespace Sage.Logging.Internal
{
    internal static class LogData
    {
        /// <summary>
        /// The one cipher used to encrypt details and to decrypt both details and stylesheets;
        /// files written under one setting can only be read back under the same one.
        /// </summary>
        private static readonly CryptoAlgorithm cryptoAlg = CryptoAlgorithm.DES;

        /// <summary>
        /// Marker keys and, for two of them, entity query names; a select adds a marker to a
        /// DataSet's ExtendedProperties and the paired update checks for it.
        /// </summary>
        private const string _logUpdate = "Log_Update";
        private const string _logTypeGetOne = "LogTypeGetOne";
        private const string _logTypeSetup = "LogTypeSetup";

        /// <summary>
        /// Cached logging object, null until LoadLogger succeeds; this class never clears it once
        /// set.
        /// </summary>
        private static IQuickLogEntry logger = null;
        /// <summary>
        /// Loads the logging assembly from the path PathRegistrar resolves and creates its
        /// QuickLogEntry type once; later calls return at once. The as-cast gives null when the
        /// type isn't found or doesn't implement IQuickLogEntry, and that is turned into an
        /// ApplicationException so callers never go on with a null logger.
        /// </summary>
        private static void LoadLogger()
        {
            if (logger == null)
            {
                string path = PathRegistrar.ResolveUrl("tspath://shared/Sage.STO.Logging.dll");
                Assembly loggingAssembly = Assembly.LoadFrom(path);
                if (loggingAssembly == null)
                {
                    throw new ApplicationException("Failed to load Sage.STO.Logging");
                }
                logger = loggingAssembly.CreateInstance("Sage.STO.Logging.QuickLogEntry") as IQuickLogEntry;
                if (logger == null)
                {
                    throw new ApplicationException("Failed to load Sage.STO.Logging Log Entry object.");
                }
            }
        }

        /// <summary>
        /// Prefers the main session of a new TaskSession and falls back to SessionFactoryLoader
        /// only when that is null.
        /// </summary>
        private static ISession GetSession()
        {
            TaskSession taskSession = new TaskSession();
            ISession session = taskSession.MainSession;
            return (session != null)
                ? session
                : SessionFactoryLoader.GetSession()
                ;
        }

        //
        // Log PART
        //
        public static string LogCreateEntry(LogEntry le)
        {
            // Ensures the logger exists, then passes the entry's fields, sending an empty string
            // for missing details and for a stylesheet id that was never set, and returns whatever
            // string the logger returns.
            LoadLogger();
            return logger.Log
                (
                le.Task,
                le.Message,
                (!String.IsNullOrEmpty(le.Details)) ? le.Details : "",
                (int)le.LogType,
                (int)le.Severity,
                (le.DetailsStyleSheetIdWasSet)  ? le.DetailsStyleSheetId : ""
                );
        }


        /// <summary>
        /// Stores details only when they are non-empty. If a stylesheet id is given the details are
        /// transformed first; if that throws, the error goes to the event log and is prepended to
        /// the untransformed details, so the text is kept rather than lost.
        /// </summary>
        public static void CreateDetails(string logId, string details, string detailsStyleSheetId)
        {
            if (!String.IsNullOrEmpty(details))
            {
                string detailsToStore = details;

                //
                // Apply style sheet to details (if any)
                //
                if (!String.IsNullOrEmpty(detailsStyleSheetId))
                {
                    try
                    {
                        detailsToStore = ApplyStyleSheet(details, detailsStyleSheetId);
                    }
                    catch (Exception exc)
                    {
                        string transFormFailedMessage = String.Format(
                            CultureInfo.CurrentCulture
                            , Strings.CreateLogEntryStyleSheetErrorFormat
                            , Environment.NewLine, exc.Message
                            );
                        EventLogger.WriteMessage(Strings.Logging, transFormFailedMessage, MessageType.Error);

                        // prepend error message
                        detailsToStore = String.Format
                            (
                             CultureInfo.InvariantCulture
                             , "{0}{1}{2}"
                             , transFormFailedMessage, Environment.NewLine, detailsToStore
                            );
                    }
                }

                //
                // store
                //
                byte[] keyBytes = Encoding.ASCII.GetBytes(Constants.ekb);
                // The IV is the first eight ASCII characters of the log id, eight bytes as DES
                // needs; e.g. id "1A2B3C4D-99" gives the bytes of "1A2B3C4D". A log id shorter
                // than eight characters makes Substring throw, and GetDetails must derive the same
                // IV to read the file back.
                byte[] ivBytes = Encoding.ASCII.GetBytes(logId.Substring(0, 8));
                // Creates the details folder if it does not exist yet.
                string detailsFilePath = DetailsFilePath(logId);
                CryptoSerializer.EncryptStringToBinaryFile(detailsToStore, cryptoAlg, keyBytes, ivBytes, detailsFilePath);
            }
        }

        /// <summary>
        /// Returns the details unchanged unless they parse as XML and a stylesheet id is given;
        /// otherwise decrypts the stylesheet file with an IV from the first eight characters of its
        /// id and applies it. Any exception here propagates to the catch in CreateDetails.
        /// </summary>
        private static string ApplyStyleSheet(string details, string styleSheetId)
        {
            string transformedDetails = details;
            if (XmlXslHelper.StringIsValidXml(details) && !String.IsNullOrEmpty(styleSheetId))
            {
                string styleSheetPath = StyleSheetFilePath(styleSheetId);
                byte[] keyBytes = Encoding.ASCII.GetBytes(Constants.ekb);
                byte[] ivBytes = Encoding.ASCII.GetBytes(styleSheetId.Substring(0, 8));
                string styleSheet = 
                    CryptoSerializer.DecryptBinaryFileToString(styleSheetPath, cryptoAlg, keyBytes, ivBytes);

                transformedDetails = XmlXslHelper.TransformStringWithStringToString(details, styleSheet);
            }
            return transformedDetails;
        }
        
        //
        // Log UI PART
        //
        public static DataSet LogSelectAllNoDetails()
        {
            // Tagged with the same setup marker that LogTypeUpdateAll and LogTypeSetupUpdate look
            // for.
            IEntityService es = EntityServiceFactory.Create(GetSession());
            DataSet ds = es.GetEntity(Constants.LogEntityName, "Log_UI-Grid", false);
            ds.ExtendedProperties.Add(_logTypeSetup, _logTypeSetup);
            return ds;
        }

        public static DataSet LogSelectOneRowNoDetails(string logId)
        {
            IEntityService es = EntityServiceFactory.Create(GetSession());
            Hashtable entityParams = new Hashtable();
            entityParams.Add("@logId", logId);
            return es.GetEntity(Constants.LogEntityName, "Log_UI-Details-OneRow", entityParams, false);
        }

        public static DataSet LogSelectDetailsForOneRow(string logId)
        {
            IEntityService es = EntityServiceFactory.Create(GetSession());
            Hashtable entityParams = new Hashtable();
            entityParams.Add("@LogId", logId);
            return es.GetEntity(Constants.LogEntityName, "Log_UI-Details-StyleSheet", entityParams, false);
        }

        public static DataSet LogSelectLogType(int logTypeId)
        {
            IEntityService es = EntityServiceFactory.Create(GetSession());
            Hashtable entityParams = new Hashtable();
            entityParams.Add("@LogTypeIdFK", logTypeId);
            return es.GetEntity(Constants.LogEntityName, _logUpdate, entityParams, false);
        }

        public static void LogEntryUpdateOne(DataSet ds, int logTypeId)
        {
            Hashtable entityParams = new Hashtable();
            entityParams.Add("@LogTypeIdFK", logTypeId);
            // Tags the DataSet itself just before updating; ExtendedProperties.Add throws on a key
            // already present, so a DataSet that already carries the Log_Update marker fails here.
            ds.ExtendedProperties.Add(_logUpdate, _logUpdate);

            IEntityService es = EntityServiceFactory.Create(GetSession());
            es.UpdateEntity(ds, entityParams);
        }

        #region Reporting

        /// <summary>
        /// Reads back what CreateDetails stored, using the same key, the same IV from the first
        /// eight characters of the log id and the same file path, and returns true only when the
        /// decrypted text is non-empty.
        /// </summary>
        internal static bool GetDetails(string logId, out string details)
        {
            byte[] keyBytes = Encoding.ASCII.GetBytes(Constants.ekb);
            byte[] ivBytes = Encoding.ASCII.GetBytes(logId.Substring(0, 8));

            string detailsFilePath = DetailsFilePath(logId);
            details = CryptoSerializer.DecryptBinaryFileToString(detailsFilePath, cryptoAlg, keyBytes, ivBytes);

            return details.Length > 0;
        }

        private static string DetailsFilePath(string logId)
        {
            // The path is the details folder, then the log id plus the details extension; e.g. id
            // ABCDEFGH42 gives DetailsFolder\ABCDEFGH42 followed by FileExtensionDetails. The
            // folder is created on demand, so reads create it too.
            string fileName = logId + Constants.FileExtensionDetails;

            string fileFolder = DetailsInfo.DetailsFolder;

            if (!Directory.Exists(fileFolder))
            {
                Directory.CreateDirectory(fileFolder);
            }

            return Path.Combine(fileFolder, fileName);
        }

        private static string StyleSheetFilePath(string styleSheetId)
        {
            // Unlike DetailsFilePath, this does not create the folder.
            string fileName = styleSheetId + Constants.FileExtensionStyleSheet;

            string styleSheetFolder = DetailsInfo.StyleSheetFolder;

            return Path.Combine(styleSheetFolder, fileName);
        }

        #endregion
        #region Setup

        //
        // UpdateType
        //
        public static DataSet LogTypeSelectOne(LogType logType, bool validate)
        {
            // Loads one log-type row keyed by the enum's integer value and tags the DataSet for
            // LogTypeUpdateOne.
            Hashtable entityParams = new Hashtable();
            entityParams.Add("@LogTypeId", (int)logType);

            IEntityService es = EntityServiceFactory.Create(GetSession());
            DataSet ds = es.GetEntity("Log", "LogType_GetOne", entityParams, false);
            ds.ExtendedProperties.Add(LogData._logTypeGetOne, LogData._logTypeGetOne);

            // With validate set, any row count in the first table other than exactly one,
            // including zero for an unknown type, throws a LoggingException naming the numeric
            // type.
            if (validate)
            {
                DataTable dt = ds.Tables[0];
                if (dt != null)
                {
                    if (dt.Rows.Count != 1)
                    {
                        throw new LoggingException(String.Format(
                            Thread.CurrentThread.CurrentCulture
                            , Strings.LogTypeInvalidFormat
                            , (int)logType
                            ));
                    }
                }
            }
            return ds;
        }

        public static bool LogTypeSelected(LogType logType)
        {
            // Asks the loaded logger, not the entity service, whether the type is selected.
            LoadLogger();
            return logger.LogTypeSelected((int)logType);
        }

        internal static void LogTypeUpdateOne(DataSet ds)
        {
            // A DataSet without the GetOne marker gives null here, the comparison is non-zero, and
            // the update is skipped without error.
            string extProp = (string)ds.ExtendedProperties[LogData._logTypeGetOne];
            if (String.Compare(extProp, LogData._logTypeGetOne) == 0)
            {
                IEntityService es = EntityServiceFactory.Create(GetSession());
                es.UpdateEntity(ds);
            }
        }


        //
        // UpdateType
        //
        internal static DataSet LogTypeSelectAll()
        {
            // Loads all log types and tags the DataSet with the setup marker checked by both
            // LogTypeUpdateAll and LogTypeSetupUpdate.
            IEntityService es = EntityServiceFactory.Create(GetSession());
            DataSet ds = es.GetEntity("Log", "LogType", false);
            ds.ExtendedProperties.Add(_logTypeSetup, _logTypeSetup);
            return ds;
        }

        internal static void LogTypeUpdateAll(DataSet ds)
        {
            // Writes only a DataSet carrying the setup marker; any other is ignored without error.
            string extProp = (string)ds.ExtendedProperties[LogData._logTypeSetup];
            if (String.Compare(extProp, LogData._logTypeSetup) == 0)
            {
                IEntityService es = EntityServiceFactory.Create(GetSession());
                es.UpdateEntity(ds);
            }
        }


        //
        // Setup
        //
        internal static DataSet LogTypeSetupSelect(TaskSession taskSession)
        {
            IEntityService es = EntityServiceFactory.Create(GetSession());
            // Passes the caller's task session to the query, while the service itself still uses
            // the session from GetSession.
            DataSet ds = es.GetEntity("Log", _logTypeSetup, taskSession, false);
            ds.ExtendedProperties.Add(_logTypeSetup, _logTypeSetup);
            return ds;
        }

        internal static void LogTypeSetupUpdate(DataSet ds)
        {
            // Same marker check as LogTypeUpdateAll, so a DataSet from either setup select is
            // accepted.
            string extProp = (string)ds.ExtendedProperties[LogData._logTypeSetup];
            if (String.Compare(extProp, LogData._logTypeSetup) == 0)
            {
                IEntityService es = EntityServiceFactory.Create(GetSession());
                es.UpdateEntity(ds);
            }
        }

        #endregion
    }
}
