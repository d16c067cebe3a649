using Sage.Business.AOF;
using System.Data;
using Sage.AOF;
using Sage.Diagnostics;

namespace Sage.Logging
{
	/// <summary>
	/// Handles generating a read only column value.
	/// </summary>
	class LogSetupService : IReadOnlyColumnCheck
    {
		/// <summary>
        /// Check if a column is read only at the column level or at the cell level.  For performance reasons, this method wil typically only be called
        /// once for each column and it is up to the client logic to determine of read-only state can change from cell (row) to cell (row).
		/// </summary>
        /// <param name="workingSet">Requestor's TaskSession.  Can be null.</param>
		/// <param name="column">The current Column being tested for read only state.</param>
        /// <returns>Returns true/false to indicate if column is read only.</returns>
		public bool IsColumnReadOnly(TaskSession workingSet, DataColumn column)
		{
			// Only column is required; workingSet is never read here and may be null.
			ArgumentValidator.ValidateNonNullReference(column, "column", this.GetType().FullName);

			// Description and help are read only in every row; the active flag is decided per row
			// in IsReadOnly.
			return column.ColumnName == "LTDESC" 
				|| column.ColumnName == "LTHELP";
		}

        /// <summary>
        /// Check if a cell is read only.
        /// </summary>
        /// <param name="workingSet">TaskSession, required for cell level checks.</param>
        /// <param name="row">DataRow, required for cell level checks.</param>
        /// <param name="column">DataColumn, required for cell level checks.</param>
        /// <returns>Returns true/false to indicate if column is read only.</returns>
		public bool IsReadOnly(TaskSession workingSet, DataRow row, DataColumn column)
		{
			// Row and column are both required, unlike workingSet.
			ArgumentValidator.ValidateNonNullReference(row, "row", this.GetType().FullName);
			// LTACTIV is locked in rows whose can-be-disabled field is false, so such a log type
			// cannot be switched off. That field is read only for the LTACTIV column, and the cast
			// throws if it holds DBNull.
			ArgumentValidator.ValidateNonNullReference(column, "column", this.GetType().FullName);

			// If the column is active and is not allowed to be disabled then ...
			return ((column.ColumnName == "LTACTIV") && 
				    !((bool)row[Constants.LogTypeTable.LogCanBeDisabled]));
		}
	}
}
