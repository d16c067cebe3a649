using System.Collections.ObjectModel;
using Sage.AOF;
using Sage.Configuration;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System;

namespace Sage.Logging.Internal
{
    /// <summary>
    /// SessionMappingInformationSet maintains a collection of SessionMappingInformation and methods for working with the collection
    /// </summary>
	public class SessionMappingInformationSet
	{
		/// <summary>
		/// The collection is created here and exposed without a setter; XmlSerializer fills such a
		/// collection by adding items to it.
		/// </summary>
		Collection<SessionMappingInformation> _sessionMappingInformationSets = new Collection<SessionMappingInformation>();

        /// <summary>
        /// Property returns a collection of SessionMappingInformation
        /// </summary>
		public Collection<SessionMappingInformation> SessionMappingInformationSets
		{
			get { return _sessionMappingInformationSets; }
		}

        /// <summary>
        /// Returns the SessionMappingInformation object for the suite passed in.
        /// </summary>
        /// <param name="suite">The suite string</param>
        /// <returns>The SessionMappingInformation object for the suite.</returns>
		public SessionMappingInformation GetSuiteInformation(string suite)
		{
			// Suites are compared with ordinal, case-sensitive equality. The first match wins,
			// later duplicates are ignored, and null is returned when none matches.
			foreach (SessionMappingInformation sessionMappingInfo in SessionMappingInformationSets)
			{
				if (sessionMappingInfo.Suite == suite)
				{
					return sessionMappingInfo;
				}
			}

			return null;
		}

        /// <summary>
        /// Deserializes the SessionInformation.xml containing all the session mappings for the suite.
        /// </summary>
        /// <param name="suite">The name of the suite</param>
        /// <returns>The SessionMappingInformation for the suite.</returns>
		public static SessionMappingInformation GetSessionMappings(string suite)
		{
            string path = PathRegistrar.ResolveUrl("specialpath://librarymanager.SharedConfigLocation/LS1/LoggingService/SessionInformation.xml");
			if (File.Exists(path))
			{
                // The file's root element must match the class name, since no root attribute
                // overrides it.
                XmlSerializer serializer = new XmlSerializer(typeof(SessionMappingInformationSet));
                using XmlTextReader reader = new XmlTextReader(path);
                SessionMappingInformationSet sessionMappingSetInfo = (SessionMappingInformationSet) serializer.Deserialize(reader);
                reader.Close();

                // This can return null when the file lacks the suite, while a missing file gives
                // an empty mapping, so callers must handle both.
                return sessionMappingSetInfo.GetSuiteInformation(suite);
			}
			else
			{
				// An empty mapping makes GetSessionInfo return an empty string for every field.
				return new SessionMappingInformation();
			}
		}
	}

    /// <summary>
    /// SessionMappingInformation contains a Collection of FieldMaps for the suite.
    /// </summary>
    public class SessionMappingInformation
    {
        /// <summary>
        /// FieldMaps follows the same rule: created here and filled by the serializer through the
        /// getter.
        /// </summary>
        Collection<FieldMap> _fieldMaps = new Collection<FieldMap>();
        string _suite;

        /// <summary>
        /// Returns the value stored for the given key in the given session state.
        /// </summary>
        /// <param name="session">Session state object</param>
        /// <param name="field">Key to lookup</param>
        /// <returns></returns>
        public string GetSessionInfo(ISession session, string field)
        {
            foreach (FieldMap fieldMap in FieldMaps)
            {
                // Fields match case-insensitively under the invariant culture, unlike suites, and
                // the first match wins.
                if (string.Compare(fieldMap.Field, field, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    // The session is dereferenced only when a field matches, and then it must not
                    // be null.
                    return session.GetString(fieldMap.SessionKey);
                }
            }
            // An unmapped field gives an empty string, never null.
            return "";
        }

        /// <summary>
        /// Gets or sets the suite string for the SessionMappings.
        /// </summary>
        public string Suite
        {
            get { return _suite; }
            set { _suite = value; }
        }

        /// <summary>
        /// Gets maps for deserialization
        /// </summary>
        public Collection<FieldMap> FieldMaps
        {
            get { return _fieldMaps; }
        }

    }

    /// <summary>
    /// FieldMap contains the session key and a session value.
    /// </summary>
    public class FieldMap
    {
        string _field;
        string _sessionKey;
        /// <summary>
        /// The value to store in a log.
        /// </summary>
        public string Field
        {
            get { return _field; }
            set { _field = value; }
        }
        /// <summary>
        /// The key of the value in the session
        /// </summary>
        public string SessionKey
        {
            get { return _sessionKey; }
            set { _sessionKey = value; }
        }
    }
}
