/*
 * Tests the audit XML that AuditRowChange and its COM wrapper build. The tests cover how calls are
 * grouped into Row elements, where keys go, how repeated changes to one column merge, when Reason
 * elements appear, and when the output is an empty string. Each test parses the result with
 * XmlDocument and checks it through XPath.
 */
using System.Linq;
using System.Xml;
using Sage.Logging.Audit;
using Sage.Logging.ComCallableWrappers;
using Xunit;

namespace Sage.Logging.UnitTest
{
    public class AuditRowChangeTests
    {
        [Fact]
        public void CreateXml_WritesEachRowWithKeysAndFirstOldAndLastNewValue()
        {
            AuditRowChangeWrapper audit = new AuditRowChangeWrapper();
            audit.Table = "Customers";
            audit.ChangeType = "Update";
            audit.NewRow();
            audit.AddKey("Id", "1");
            audit.AddChangedColumn("Name", "A", "B");
            // A second change to the same column: the expected output keeps the first old value
            // (A) and the last new value (C) in a single Column element.
            audit.AddChangedColumn("Name", "B", "C");
            audit.NewRow();
            // Two NewRow calls in a row leave an empty row between them. Only two Row elements are
            // expected, holding keys 1 and 2, so a row with no keys or changes is not written.
            audit.NewRow();
            audit.AddKey("Id", "2");
            audit.AddChangedColumn("City", "X", "Y");

            string xml = audit.CreateXml();

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            Assert.Equal("Customers", doc.SelectSingleNode("/AuditRowChange/Table").InnerText);
            Assert.Equal("Update", doc.SelectSingleNode("/AuditRowChange/ChangeType").InnerText);
            // Plain CreateXml writes no Reason element, even under a row.
            Assert.Null(doc.SelectSingleNode("//Reason"));
            XmlNodeList rows = doc.SelectNodes("/AuditRowChange/Row");
            Assert.Equal(2, rows.Count);
            Assert.Equal("1", rows[0].SelectSingleNode("Keys/Key[Column='Id']/Value").InnerText);
            XmlNode name = Assert.Single(rows[0].SelectNodes("ChangedColumns/Column").Cast<XmlNode>());
            Assert.Equal("Name|A|C", name["Name"].InnerText + "|" + name["OldValue"].InnerText + "|" + name["NewValue"].InnerText);
            Assert.Equal("2", rows[1].SelectSingleNode("Keys/Key/Value").InnerText);

            // A second call returns the identical string, so building the XML neither consumes nor
            // resets the rows.
            Assert.Equal(xml, audit.CreateXml());
        }

        [Fact]
        public void CreateXmlWithReason_WritesTheReasonOfEachRow()
        {
            AuditRowChange audit = new AuditRowChange();
            audit.NewRow();
            audit.AddKey("Id", "1");
            audit.AddReason("Price change");
            audit.NewRow();
            // This row gets no AddReason call, yet CreateXMLWithReason still writes an empty
            // Reason element for it.
            audit.AddKey("Id", "2");

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(audit.CreateXMLWithReason());

            XmlNodeList reasons = doc.SelectNodes("/AuditRowChange/Row/Reason");
            Assert.Equal("Price change", reasons[0].InnerText);
            Assert.Equal("", reasons[1].InnerText);
        }

        [Fact]
        public void CreateXml_WithoutKeysOrChangedColumns_IsEmpty()
        {
            AuditRowChange audit = new AuditRowChange();
            // With no rows, and again with a row holding only a reason, CreateXml returns an empty
            // string rather than an empty AuditRowChange element.
            Assert.Equal("", audit.CreateXml());

            audit.NewRow();
            audit.AddReason("Only a reason");
            Assert.Equal("", audit.CreateXml());
        }
    }
}
