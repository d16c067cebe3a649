/*
 * Gives the ListProvider base fixed settings for a list of log types. Every display, value and
 * visible column is LTDESC, the column that Constants.LogTypeTable.LogType names, so the shown
 * text and the returned value are the same description. The list draws without a vertical
 * scrollbar or column header.
 */
using Sage.Business.AOF;

namespace Sage.Logging
{
    class ListProviderLogType
        : ListProvider
    {
        public override bool ShowVScrollbar
        {
            get
            {
                return false;
            }
        }

        public override bool ShowColumnHeader
        {
            get
            {
                return false;
            }
        }

        public override string DisplayMember
        {
            get
            {
                return "LTDESC";
            }
        }

        public override string DisplayMemberVerbose
        {
            get
            {
                return "LTDESC";
            }
        }

        protected override string EntityName
        {
            get
            {
                return "Log";
            }
        }

        public override string MetaDataTableName
        {
            get
            {
                return "QLM_MASTER_LOG_TYPE";
            }
        }

        protected override string OperationSet
        {
            get
            {
                return "LogType";
            }
        }

        /// <summary>
        /// Returning the description means callers get the text that Log.UpdateLogTypeTable wrote,
        /// not the LTID key.
        /// </summary>
        public override string ValueMember
        {
            get
            {
                return "LTDESC";
            }
        }

        protected override string VisibleColumns
        {
            get
            {
                return "LTDESC";
            }
        }
    }
}
