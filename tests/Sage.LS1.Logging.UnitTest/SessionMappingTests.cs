/*
 * Tests SessionMappingInformationSet reading suite field maps from SessionInformation.xml in a
 * fresh configuration folder, and a mapping's lookup of a field through its session key.
 */
using System.IO;
using Sage.AOF;
using Sage.Logging.Internal;
using Xunit;

namespace Sage.Logging.UnitTest
{
    public class SessionMappingTests
    {
        [Fact]
        public void GetSessionMappings_ReadsTheSuitesFieldMaps()
        {
            string folder = ConfigFolder.New();
            ISession session = SessionFactoryLoader.GetSession();
            ((WorkingSet)session).SetValue("CompanyID", "SAMLTD");
            // Before the file exists, the AR suite still gives a mapping, and that mapping returns
            // an empty string.
            Assert.Equal("", SessionMappingInformationSet.GetSessionMappings("AR").GetSessionInfo(session, "Company"));

            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "SessionInformation.xml"),
                "<SessionMappingInformationSet><SessionMappingInformationSets><SessionMappingInformation>" +
                "<Suite>AR</Suite><FieldMaps><FieldMap><Field>Company</Field><SessionKey>CompanyID</SessionKey></FieldMap></FieldMaps>" +
                "</SessionMappingInformation></SessionMappingInformationSets></SessionMappingInformationSet>");
            // Read after the file is written, so the new map is picked up.
            SessionMappingInformation mapping = SessionMappingInformationSet.GetSessionMappings("AR");

            // Field names match regardless of case. An unmapped field gives an empty string, and a
            // suite not in the file gives null.
            Assert.Equal("SAMLTD", mapping.GetSessionInfo(session, "COMPANY"));
            Assert.Equal("", mapping.GetSessionInfo(session, "User"));
            Assert.Null(SessionMappingInformationSet.GetSessionMappings("GL"));
        }
    }
}
