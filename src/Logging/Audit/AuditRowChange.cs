using System;
using System.Xml;
using System.Collections.Generic;
using Sage.Logging.Internal;

namespace Sage.Logging.Audit
{
    using Constants = Sage.Logging.Internal.Constants;

    /// <summary>
    /// Use to create an XML string which can be used as the Details of a LogEntry.
    /// The XML is displayed  as an HTML grid similar to a spreadsheet.
    /// See the Log UI stylesheet "internal/HTML/log_details_grid.xslt"
    /// </summary>
    public class AuditRowChange : IAuditRowChange
    {
        #region Private Members

        string _fileName;
        string _table;
        string _changeType;
        string _summary;

        RowInfo _row;
        /// <summary>
        /// Completed rows in insertion order; the current row joins this queue only through NewRow
        /// or CreateXmlImpl.
        /// </summary>
        readonly Queue<RowInfo> _rows = new Queue<RowInfo>();

        #endregion

        #region Public Members

        /// <summary>
        /// Get or set the Name that is updated.
        /// </summary>
        public string Table
        {
            get { return _table; }
            set { _table = value; }
        }

        /// <summary>
        /// Get or set the file name that changed.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// Get or set the ChangeType.  Valid values are Update, Insert, Delete.
        /// </summary>
        public string ChangeType
        {
            get { return _changeType; }
            set { _changeType = value; }
        }

        /// <summary>
        /// Get or set the Summary field.
        /// </summary>
        public string Summary
        {
            get { return _summary; }
            set { _summary = value; }
        }

        #endregion

        #region Public Methods

        internal class RowInfo
        {
            /// <summary>
            /// True until a key or changed column is added; setting Reason alone leaves the row
            /// empty, and it is then dropped from the output.
            /// </summary>
            bool _empty;
            private string _reason = string.Empty;
            /// <summary>
            /// Gets or sets the reason.
            /// </summary>
            /// <value>The reason.</value>
            public string Reason
            {
                get { return _reason; }
                set { _reason = value; }
            }

            /// <summary>
            /// Queue to contain the keys of the modified row.
            /// </summary>
            public Queue<KeyValuePair<string, string>> _keyColumns = new Queue<KeyValuePair<string, string>>();

            /// <summary>
            /// List of the changed columns.
            /// </summary>
            public SortedList<string, ChangedColumnInfo> _changedColumns = new SortedList<string, ChangedColumnInfo>();

            /// <summary>
            /// Default Ctor.
            /// </summary>
            private RowInfo()
            {
                _empty = true;
            }

            /// <summary>
            /// Gets a value indicating whether this instance is empty.
            /// </summary>
            /// <returns>
            /// 	<c>true</c> if this instance is empty; otherwise, <c>false</c>.
            /// </returns>
            public bool IsEmpty()
            {
                return _empty;
            }


            /// <summary>
            /// Add the key value pair.
            /// </summary>
            /// <param name="colName">Key's column name.</param>
            /// <param name="colValue">Key's value.</param>
            public void AddKey(string colName, string colValue)
            {
                _empty = false;
                _keyColumns.Enqueue(new KeyValuePair<string, string>(colName, colValue));
            }

            /// <summary>
            /// Add a column and its old and new values to this change set. 
            /// </summary>
            /// <param name="colName">Name of the column changed</param>
            /// <param name="oldValue">Old value for the column</param>
            /// <param name="newValue">New value for the column</param>
            public void AddChangedColumn(string colName, string oldValue, string newValue)
            {
                _empty = false;
                var info = new ChangedColumnInfo(oldValue, newValue);

                // On a repeat column the first old value is kept and only the new value is
                // replaced: A→B then B→C is stored as A→C.
                if (_changedColumns.ContainsKey(colName))
                {
                    info.OldValue = _changedColumns[colName].OldValue;
                    _changedColumns[colName] = info;
                }
                else
                    _changedColumns.Add(colName, info);
            }

            /// <summary>
            /// Create an empty row.
            /// </summary>
            /// <returns>RowInfo class</returns>
            public static RowInfo NewRow()
            {
                return new RowInfo();
            }
        }

        internal class ChangedColumnInfo
        {
            string _oldValue;
            string _newValue;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="oldVal">Old value.</param>
            /// <param name="newVal">New value.</param>
            public ChangedColumnInfo(string oldVal, string newVal)
            {
                _oldValue = oldVal;
                _newValue = newVal;
            }

            /// <summary>
            /// Gets or sets the old value.
            /// </summary>
            /// <value>The old value.</value>
            public string OldValue
            {
                get { return _oldValue; }
                set { _oldValue = value; }
            }

            /// <summary>
            /// Gets or sets the new value.
            /// </summary>
            /// <value>The new value.</value>
            public string NewValue
            {
                get { return _newValue; }
                set { _newValue = value; }
            }
        }

        #endregion

        /// <summary>
        /// Create a new row.
        /// </summary>
        public void NewRow()
        {
            // Only a non-empty current row is queued; an empty one is discarded and replaced.
            if (!(null == _row) && !_row.IsEmpty())
                _rows.Enqueue(_row);
            _row = RowInfo.NewRow();
        }


        /// <summary>
        /// Add a key name value pair.
        /// </summary>
        /// <param name="colName">Name of the column changed</param>
        /// <param name="colValue">Value of the column</param>
        public void AddKey(string colName, string colValue)
        {
            // Throws NullReferenceException if NewRow was never called; the same applies to
            // AddReason and AddChangedColumn.
            _row.AddKey(colName, colValue);
        }

        /// <summary>
        /// Add a reason.
        /// </summary>
        /// <param name="reason">The reason</param>
        public void AddReason(string reason)
        {
            _row.Reason = reason;
        }

        /// <summary>
        /// Add a column and its old and new values to this change set. 
        /// This function is overloaded to add a single column or multiple columns to a single row.
        /// </summary>
        /// <param name="colName">Name of the column changed</param>
        /// <param name="oldValue">Old value for the column</param>
        /// <param name="newValue">New valus for the column</param>
        public void AddChangedColumn(string colName, string oldValue, string newValue)
        {
            _row.AddChangedColumn(colName, oldValue, newValue);
        }

        /// <summary>
        /// Created XML with reason included.
        /// </summary>
        /// <returns></returns>
        public string CreateXMLWithReason()
        {
            return CreateXmlImpl(true);
        }

        /// <summary>
        /// Create the XML output from all the parameters passed.
        /// </summary>
        /// <returns>The string.</returns>
        public string CreateXml()
        {
            return CreateXmlImpl(false);
        }

        string CreateXmlImpl(bool includeReason)
        {
            // The current row is queued once and a new row takes its place, so a second CreateXml
            // call gives the same XML.
            NewRow();

            // With no non-empty rows the result is an empty string, not an empty XML document.
            if (0 == _rows.Count)
                return string.Empty;

            var sw = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture);

            var xml = new XmlTextWriter(sw);
            // Writes a standalone="yes" declaration; the writer reports the StringWriter's UTF-16
            // encoding.
            xml.WriteStartDocument(true);

            xml.WriteStartElement(Constants.AuditRowChange);
            if (!string.IsNullOrEmpty(FileName))
            {
                xml.WriteElementString(Constants.File, FileName);
            }
            // Always written, even when Table is null, unlike File, ChangeType and Summary, which
            // are left out when empty.
            xml.WriteElementString(Constants.Table, Table);

            if (!string.IsNullOrEmpty(_changeType))
            {
                // include this element on updates, appending, deleting
                xml.WriteElementString(Constants.ChangeType, ChangeType);
            }

            if (!string.IsNullOrEmpty(_summary))
            {
                // include this element on complex changes (eg. insert and append)
                xml.WriteElementString(Constants.Summary, _summary);
            }


            foreach (RowInfo row in _rows)
            {
                xml.WriteStartElement(Constants.Row);

                // Written as an empty element when no reason was set, because Reason defaults to
                // an empty string.
                if (includeReason) xml.WriteElementString(Constants.Reason, row.Reason);

                xml.WriteStartElement(Constants.Keys);
                foreach (var key in row._keyColumns)
                {
                    xml.WriteStartElement(Constants.Key);
                    xml.WriteElementString(Constants.Column, key.Key);
                    xml.WriteElementString(Constants.Value, key.Value);
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();

                xml.WriteStartElement(Constants.ChangedColumns);
                foreach (var column in row._changedColumns)
                {
                    xml.WriteStartElement(Constants.Column);
                    xml.WriteElementString(Constants.Name, column.Key);
                    xml.WriteElementString(Constants.OldValue, column.Value.OldValue);
                    xml.WriteElementString(Constants.NewValue, column.Value.NewValue);
                    xml.WriteEndElement();
                }

                // The first of these two closes ChangedColumns and the second closes Row; the
                // order must mirror the start elements.
                xml.WriteEndElement();
                xml.WriteEndElement();
            }
            xml.WriteEndElement();
            xml.WriteEndDocument();
            xml.Close();
            return sw.ToString();
        }
    }
}
