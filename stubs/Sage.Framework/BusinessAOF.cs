// Stand-in for the suite's Sage.Business.AOF assembly (entity service, builders, list providers):
// only the members that Sage.Logging uses.
using System.Collections;
using System.Data;
using Sage.AOF;

namespace Sage.Business.AOF
{
    /// <summary>
    /// Reads and writes the entities of the suite's database by operation set.
    /// </summary>
    public interface IEntityService
    {
        DataSet GetEntity(string entityName, string operationSet, bool readOnly);
        DataSet GetEntity(string entityName, string operationSet, Hashtable parameters, bool readOnly);
        DataSet GetEntity(string entityName, string operationSet, TaskSession taskSession, bool readOnly);
        DataSet GetEntity(string entityName, string operationSet, Hashtable parameters, WorkingSet sessionState, bool readOnly, bool useLocks);
        void UpdateEntity(DataSet dataSet);
        void UpdateEntity(DataSet dataSet, Hashtable parameters);
    }

    /// <summary>
    /// Builds the result of an operation set that needs more than one query.
    /// </summary>
    public interface IEntityBuilder
    {
        DataSet BuildEntityData(IEntityService entityService, string entityName, string operationSet, Hashtable parameters, WorkingSet sessionState, bool readOnly, bool useLocks);
    }

    /// <summary>
    /// Tells a grid which columns and cells are read only.
    /// </summary>
    public interface IReadOnlyColumnCheck
    {
        bool IsColumnReadOnly(TaskSession workingSet, DataColumn column);
        bool IsReadOnly(TaskSession workingSet, DataRow row, DataColumn column);
    }

    /// <summary>
    /// Makes the entity service of a session.
    /// </summary>
    public static class EntityServiceFactory
    {
        public static IEntityService Create(ISession session)
        {
            return new EntityService();
        }
    }

    /// <summary>
    /// Describes a list that the suite's list controls fill from an operation set.
    /// </summary>
    public abstract class ListProvider
    {
        public virtual bool ShowVScrollbar
        {
            get { return true; }
        }

        public virtual bool ShowColumnHeader
        {
            get { return true; }
        }

        public abstract string DisplayMember { get; }
        public abstract string DisplayMemberVerbose { get; }
        public abstract string MetaDataTableName { get; }
        public abstract string ValueMember { get; }
        protected abstract string EntityName { get; }
        protected abstract string OperationSet { get; }
        protected abstract string VisibleColumns { get; }

        /// <summary>
        /// Fetches the list as the suite's list controls do: the entity's operation set, in a table
        /// named MetaDataTableName.
        /// </summary>
        public DataTable GetList()
        {
            IEntityService entityService = EntityServiceFactory.Create(SessionFactoryLoader.GetSession());
            DataTable list = entityService.GetEntity(EntityName, OperationSet, true).Tables[0];
            list.TableName = MetaDataTableName;
            return list;
        }
    }
}
