using Sage.Business.AOF;

namespace Sage.Logging
{
	/// <summary>
	/// Replacement for old log severity object.
	/// </summary>
	public class ListProviderLogSeverity : ListProvider
	{
        /// <summary>Name of the column displayed for the log severity.</summary>
		public override string DisplayMember
		{
			get { return "LogSeverity"; }
		}
        /// <summary>Name of the column displayed verbosely for the log severity.</summary>
        public override string DisplayMemberVerbose
		{
			get { return "LogSeverity"; }
        }
        /// <summary>Name of the entity that contains the log severity information.</summary>
		protected override string EntityName
		{
			get { return "LogSeverity"; }
		}
        /// <summary>
        /// Name of the DataTable that contains the log severity information.
        /// Cannot be underlying table because multiple list providers can't use same table.
        /// </summary>
        public override string MetaDataTableName
		{
			get { return "LogSeverity"; }
		}
        /// <summary>Name of the operation set that returns all log severity values.</summary>
        protected override string OperationSet
		{
			// DisplayMember, VisibleColumns and ValueMember name columns expected in the rows this
			// operation set returns.
			get { return "AllLogSeverityValues"; }
		}
        /// <summary>Name of the column that holds the log severity id.</summary>
        public override string ValueMember
		{
			// The list shows the LogSeverity text but binds LogSeverityId, so selections are
			// stored as ids.
			get { return "LogSeverityId"; }
		}
        /// <summary>Columns that are visible in the list.</summary>
        protected override string VisibleColumns
		{
            // Only the text column is shown; the id stays hidden.
            get { return "LogSeverity"; }
		}
	}
}
