namespace Sage.Logging.Audit
{
    /// <summary>
    /// Builds the XML of the changed rows of a table, to be used as the details of a log entry.
    /// </summary>
    public interface IAuditRowChange
    {
        void AddChangedColumn(string colName, string oldValue, string newValue);
        void AddKey(string colName, string colValue);
        string ChangeType { get; set; }
        string CreateXml();
        string FileName { get; set; }
        void NewRow();
        string Summary { get; set; }
        string Table { get; set; }
    }
}
