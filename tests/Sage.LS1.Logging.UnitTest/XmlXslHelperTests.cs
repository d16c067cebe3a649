/*
 * Tests XmlXslHelper's transform forms with one XML document and one style sheet, given as strings
 * or as a file path, with the result returned as a string or written to a file. It also checks the
 * well-formed XML test and the rejection of empty arguments.
 */
using System;
using System.IO;
using Xunit;

namespace Sage.Logging.UnitTest
{
    public class XmlXslHelperTests
    {
        private const string Xml = "<a><b>World</b></a>";
        private const string Xsl =
            "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>" +
            "<xsl:template match='/'><p>Hello <xsl:value-of select='/a/b'/></p></xsl:template>" +
            "</xsl:stylesheet>";
        /// <summary>
        /// The sheet places the /a/b text, World, after Hello, and Contains allows for any text the
        /// transform writes around this paragraph.
        /// </summary>
        private const string Expected = "<p>Hello World</p>";

        [Fact]
        public void EachTransformForm_AppliesTheStyleSheet()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string xslPath = Path.Combine(folder, "hello.xslt");
            File.WriteAllText(xslPath, Xsl);

            Assert.Contains(Expected, XmlXslHelper.TransformStringWithStringToString(Xml, Xsl));
            Assert.Contains(Expected, XmlXslHelper.TransformStringWithFileToString(Xml, xslPath));
            // TransformToString takes the sheet as text, like TransformStringWithStringToString.
            Assert.Contains(Expected, XmlXslHelper.TransformToString(Xml, Xsl));

            XmlXslHelper.TransformStringWithFileToFile(Xml, xslPath, Path.Combine(folder, "1.xml"));
            Assert.Contains(Expected, File.ReadAllText(Path.Combine(folder, "1.xml")));
            XmlXslHelper.TransformToFile(Xml, Xsl, Path.Combine(folder, "2.xml"));
            Assert.Contains(Expected, File.ReadAllText(Path.Combine(folder, "2.xml")));
        }

        [Fact]
        public void StringIsValidXml_TellsWellFormedXmlFromOtherText()
        {
            Assert.True(XmlXslHelper.StringIsValidXml(Xml));
            // Unclosed tags, plain text, an empty string and null all return false rather than
            // throwing.
            Assert.False(XmlXslHelper.StringIsValidXml("<a><b></a>"));
            Assert.False(XmlXslHelper.StringIsValidXml("plain text"));
            Assert.False(XmlXslHelper.StringIsValidXml(""));
            Assert.False(XmlXslHelper.StringIsValidXml(null));
        }

        [Fact]
        public void Transform_RejectsAnEmptyArgumentByName()
        {
            // An empty argument raises ArgumentException whose ParamName is xmlData or
            // xslStylesheet.
            ArgumentException e = Assert.Throws<ArgumentException>(() => XmlXslHelper.TransformToString("", Xsl));
            Assert.Equal("xmlData", e.ParamName);
            e = Assert.Throws<ArgumentException>(() => XmlXslHelper.TransformStringWithFileToString(Xml, ""));
            Assert.Equal("xslStylesheet", e.ParamName);
        }
    }
}
