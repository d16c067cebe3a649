/*
 * Tests how log details are stored and read back. Each test writes its own DetailsInformation.xml
 * settings into a fresh configuration folder and clears DetailsInfo's cached settings by
 * reflection. It then creates entries and attaches details through LogEntry, the static
 * SetDetailsForLog or the COM wrapper, and reads them with Log.GetDetails or LogUIData.GetDetails.
 * Settings sit in a static field and in a process-wide environment variable, so UseSettings must
 * run before any details call in a test.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Sage.LinkedSourceCodeFiles;
using Sage.Logging.ComCallableWrappers;
using Sage.Logging.Internal;
using Xunit;

namespace Sage.Logging.UnitTest
{
    public class LogDetailsTests
    {
        /// <summary>
        /// Well-formed XML whose /a/b text, World, the test style sheet copies into its output.
        /// </summary>
        private const string Xml = "<a><b>World</b></a>";

        /// <summary>
        /// Writes DetailsInformation.xml (none when settings is null) to a new configuration folder
        /// and lets DetailsInfo read it again.
        /// </summary>
        private static void UseSettings(string settings)
        {
            string folder = ConfigFolder.New();
            if (settings != null)
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "DetailsInformation.xml"), settings);
            }
            // Sets the private static _settings to null so that the next details call reads the
            // file just written.
            typeof(DetailsInfo).GetField("_settings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Uses a new details folder and a style sheet folder given as a URL, and returns both.
        /// </summary>
        private static string[] UseNewFolders()
        {
            string detailsFolder = Directory.CreateTempSubdirectory().FullName;
            UseSettings("<DetailsInformationSettings><DetailsFolder>" + detailsFolder + "</DetailsFolder>" +
                "<StyleSheetFolder>specialpath://sheets</StyleSheetFolder></DetailsInformationSettings>");
            // Builds the folder that the URL should resolve to, reading the root back from the
            // environment variable that ConfigFolder.New set.
            string styleSheetFolder = Path.Combine(Environment.GetEnvironmentVariable("SAGE_PATH_SPECIALPATH"), "sheets");
            return new[] { detailsFolder, Directory.CreateDirectory(styleSheetFolder).FullName };
        }

        private static string NewLogId()
        {
            // Create returns the new entry's id, and that id also names the entry's details file.
            return new LogEntry("Entry with details", LogType.Runtime, LogSeverity.Information).Create();
        }

        [Fact]
        public void Details_AreStoredEncryptedInTheDetailsFolderAndReadBack()
        {
            string detailsFolder = UseNewFolders()[0];
            string first = NewLogId();
            string second = NewLogId();
            string third = NewLogId();
            string details;

            // Each of the three ways of attaching details is used once; a null or empty style
            // sheet id keeps the text as it is.
            new LogEntry().SetLogDetails(first, "First details", null);
            LogEntry.SetDetailsForLog(second, "Second details", "");
            new LogEntryWrapper().SetLogDetails(third, "Third details", null);

            // A details file is named by the log id followed directly by details, with no dot in
            // between.
            string file = Path.Combine(detailsFolder, first + "details");
            Assert.DoesNotContain("First", File.ReadAllText(file));
            Assert.Equal("First details", Log.GetDetails(first));
            Assert.True(LogUIData.GetDetails(second, out details));
            Assert.Equal("Second details", details);
            Assert.Equal("Third details", Log.GetDetails(third));
            // A fresh entry that never got details makes GetDetails return false.
            Assert.False(LogUIData.GetDetails(NewLogId(), out details));
        }

        [Fact]
        public void Details_WithoutTheSettingsFile_GoToTheDefaultFolder()
        {
            // With no settings file, the details go to the fixed default folder that this test
            // checks.
            UseSettings(null);
            string logId = NewLogId();

            LogEntry.SetDetailsForLog(logId, "Default folder details", null);

            Assert.True(File.Exists(Path.Combine(@"\LEDF", logId + "details")));
            Assert.Equal("Default folder details", Log.GetDetails(logId));
        }

        [Fact]
        public void XmlDetails_AreTransformedByTheirInstalledStyleSheet()
        {
            string styleSheetFolder = UseNewFolders()[1];
            string styleSheetId = "HelloSheet";
            // Installs the style sheet the way the library reads it: DES-encrypted with the key
            // from Internal.Constants.ekb, an IV made of the first eight characters of the sheet
            // id (HelloShe), and a file named by the id followed by xslt.
            CryptoSerializer.EncryptStringToBinaryFile(
                "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>" +
                "<xsl:template match='/'><p>Hello <xsl:value-of select='/a/b'/></p></xsl:template></xsl:stylesheet>",
                CryptoAlgorithm.DES, Encoding.ASCII.GetBytes(Internal.Constants.ekb), Encoding.ASCII.GetBytes(styleSheetId.Substring(0, 8)),
                Path.Combine(styleSheetFolder, styleSheetId + "xslt"));
            string xmlId = NewLogId();
            string textId = NewLogId();

            LogEntry.SetDetailsForLog(xmlId, Xml, styleSheetId);
            // Text that is not XML is stored unchanged even though a style sheet id is given.
            LogEntry.SetDetailsForLog(textId, "Plain text", styleSheetId);

            Assert.Contains("<p>Hello World</p>", Log.GetDetails(xmlId));
            Assert.Equal("Plain text", Log.GetDetails(textId));
        }

        [Fact]
        public void XmlDetails_WithAMissingStyleSheet_AreStoredAfterTheErrorWhichIsLogged()
        {
            UseNewFolders();
            string logId = NewLogId();
            // Standard error is swapped for a StringWriter to capture the error the library
            // reports, and the finally block restores it even if the call throws.
            StringWriter eventLog = new StringWriter();
            TextWriter standardError = Console.Error;
            Console.SetError(eventLog);
            try
            {
                LogEntry.SetDetailsForLog(logId, Xml, "MissingSheet");
            }
            finally
            {
                Console.SetError(standardError);
            }

            string details = Log.GetDetails(logId);
            // The stored details are the error text, a newline, and then the original XML, so the
            // transform failure does not lose the data.
            Assert.StartsWith("Create Log Entry failed", details);
            Assert.EndsWith(Environment.NewLine + Xml, details);
            // Cuts off the XML (19 characters) and the newline to leave only the error text, which
            // must also appear in the captured standard error.
            Assert.Contains(details.Substring(0, details.Length - Xml.Length - Environment.NewLine.Length), eventLog.ToString());
        }
    }
}
