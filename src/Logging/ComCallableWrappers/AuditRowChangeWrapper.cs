using System;
using System.Runtime.InteropServices;
using Sage.Logging.Audit;

namespace Sage.Logging.ComCallableWrappers
{
    /// <summary>
    /// COM identity; changing the ProgId or GUID breaks registered clients. Only IAuditRowChange
    /// members are visible over COM.
    /// </summary>
    [ComVisible(true), ProgId("Sage.Logging.AuditRowChange"), ClassInterface(ClassInterfaceType.None), Guid("312354D4-8D65-4d4f-AC84-DB50FC1C4B08")]
    public class AuditRowChangeWrapper
        : Audit.IAuditRowChange
    {
        #region Private Members

        /// <summary>
        /// Readonly, so a wrapper always builds one change set; rows build up until CreateXml runs.
        /// </summary>
        private readonly AuditRowChange _audit;
        #endregion

        #region Constructor

        public AuditRowChangeWrapper()
        {
            _audit = new AuditRowChange();
        }
        #endregion

        #region IAuditRowChange Members

        /// <summary>
        /// Add a column and its old and new values to this change set. 
        /// This function is overloaded to add a single column or multiple columns to a single row.
        /// </summary>
        /// <param name="colName">Name of the column changed</param>
        /// <param name="oldValue">Old value for the column</param>
        /// <param name="newValue">New value for the column</param>
        public void AddChangedColumn(string colName, string oldValue, string newValue)
        {
            // NewRow must be called first, because the inner row is null until then.
            _audit.AddChangedColumn(colName, oldValue, newValue);
        }

        /// <summary>
        /// Add the key value pair.
        /// </summary>
        /// <param name="colName">Key's column name.</param>
        /// <param name="colValue">Key's value.</param>
        public void AddKey(string colName, string colValue)
        {
            // Keys are kept in call order, duplicates included.
            _audit.AddKey(colName, colValue);
        }

        /// <summary>
        /// Get or set the ChangeType.  Valid values are Update, Insert, Delete.
        /// </summary>
        public string ChangeType
        {
            get
            {
                return _audit.ChangeType;
            }
            set
            {
                _audit.ChangeType = value;
            }
        }

        /// <summary>
        /// Create the XML from the values that were set.
        /// </summary>
        public string CreateXml()
        {
            // Returns an empty string when no row has keys or changed columns. Calling it twice
            // gives the same XML.
            return _audit.CreateXml();
        }

        /// <summary>
        /// Get or set the file name that changed, if applicable.
        /// </summary>
        public string FileName
        {
            get
            {
                return _audit.FileName;
            }
            set
            {
                _audit.FileName = value;
            }
        }

        /// <summary>
        /// Create a new row.
        /// </summary>
        public void NewRow()
        {
            // Queues the current row only when it is non-empty, so consecutive calls do not add
            // blank rows.
            _audit.NewRow();
        }

        /// <summary>
        /// Get or set the summary field.
        /// </summary>
        public string Summary
        {
            get
            {
                return _audit.Summary;
            }
            set
            {
                _audit.Summary = value;
            }
        }

        /// <summary>
        /// Get or set the table name that changed.
        /// </summary>
        public string Table
        {
            get
            {
                return _audit.Table;
            }
            set
            {
                _audit.Table = value;
            }
        }
        #endregion
    }
}
