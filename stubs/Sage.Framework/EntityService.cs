// Stand-in for the suite's entity service (Sage.Business.AOF): a database held in memory, loaded
// on first use from LogDatabase.xml in the application's folder (Sage.Logging ships that file).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Sage.AOF;

namespace Sage.Business.AOF
{
    /// <summary>
    /// Runs the operation sets of the OperationSet table against the tables of the store.
    /// </summary>
    internal class EntityService : IEntityService
    {
        private const string StoreFileName = "LogDatabase.xml";
        private const string WhereClause = "@WhereClause";

        /// <summary>
        /// The "_RNF_ = skip,take" part of a where clause, which asks for a range of rows.
        /// </summary>
        private static readonly Regex RowRange = new Regex(@"(\band\s+)?_RNF_\s*=\s*(\d+)\s*,\s*(\d+)", RegexOptions.IgnoreCase);

        private static DataSet _store;

        private static DataSet Store
        {
            get
            {
                if (_store == null)
                {
                    DataSet store = new DataSet();
                    store.ReadXml(Path.Combine(AppContext.BaseDirectory, StoreFileName));
                    store.AcceptChanges();
                    _store = store;
                }
                return _store;
            }
        }

        public DataSet GetEntity(string entityName, string operationSet, bool readOnly)
        {
            return GetEntity(entityName, operationSet, new Hashtable(), null, readOnly, false);
        }

        public DataSet GetEntity(string entityName, string operationSet, Hashtable parameters, bool readOnly)
        {
            return GetEntity(entityName, operationSet, parameters, null, readOnly, false);
        }

        public DataSet GetEntity(string entityName, string operationSet, TaskSession taskSession, bool readOnly)
        {
            return GetEntity(entityName, operationSet, new Hashtable(), taskSession, readOnly, false);
        }

        public DataSet GetEntity(string entityName, string operationSet, Hashtable parameters, WorkingSet sessionState, bool readOnly, bool useLocks)
        {
            DataRow set = Store.Tables["OperationSet"].Rows.Cast<DataRow>()
                .Single(r => (string)r["Entity"] == entityName && (string)r["Name"] == operationSet);

            string builder = set["Builder"] as string;
            if (builder != null)
            {
                IEntityBuilder entityBuilder = (IEntityBuilder)Activator.CreateInstance(Type.GetType(builder, true));
                return entityBuilder.BuildEntityData(this, entityName, operationSet, parameters, sessionState ?? new TaskSession(), readOnly, useLocks);
            }

            DataTable source = Store.Tables[(string)set["Table"]];
            string filter = set["Filter"] as string;
            int skip = 0;
            int take = int.MaxValue;

            string whereClause = parameters[WhereClause] as string;
            if (whereClause != null)
            {
                Match range = RowRange.Match(whereClause);
                if (range.Success)
                {
                    skip = int.Parse(range.Groups[2].Value, CultureInfo.InvariantCulture);
                    take = int.Parse(range.Groups[3].Value, CultureInfo.InvariantCulture);
                    whereClause = whereClause.Remove(range.Index, range.Length);
                }
                if (whereClause.Trim().Length > 0)
                {
                    filter = filter == null ? whereClause : "(" + filter + ") and (" + whereClause + ")";
                }
            }

            IEnumerable<DataRow> rows = source.Select(filter);
            string parameter = set["Parameter"] as string;
            if (parameter != null)
            {
                DataColumn column = source.Columns[(string)set["Column"]];
                object value = Convert.ChangeType(parameters[parameter], column.DataType, CultureInfo.InvariantCulture);
                rows = rows.Where(r => value.Equals(r[column]));
            }

            DataTable result = source.Clone();
            foreach (DataRow row in rows.Skip(skip).Take(take))
            {
                result.ImportRow(row);
            }

            string columns = set["Columns"] as string;
            if (columns != null)
            {
                foreach (DataColumn column in result.Columns.Cast<DataColumn>().ToList())
                {
                    if (!columns.Split(',').Contains(column.ColumnName))
                    {
                        result.Columns.Remove(column);
                    }
                }
            }

            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(result);
            return dataSet;
        }

        public void UpdateEntity(DataSet dataSet, Hashtable parameters)
        {
            UpdateEntity(dataSet);
        }

        /// <summary>
        /// Writes the added, changed and deleted rows of each table back to the store table of the
        /// same name, by key; nothing is written when one of them fails.
        /// </summary>
        public void UpdateEntity(DataSet dataSet)
        {
            try
            {
                foreach (DataTable table in dataSet.Tables)
                {
                    DataTable target = Store.Tables[table.TableName];
                    foreach (DataRow row in table.Rows)
                    {
                        switch (row.RowState)
                        {
                            case DataRowState.Added:
                                DataRow added = target.NewRow();
                                CopyValues(row, added);
                                target.Rows.Add(added);
                                break;
                            case DataRowState.Modified:
                                CopyValues(row, target.Rows.Find(KeyOf(row, target)));
                                break;
                            case DataRowState.Deleted:
                                target.Rows.Find(KeyOf(row, target)).Delete();
                                break;
                        }
                    }
                }
                Store.AcceptChanges();
                dataSet.AcceptChanges();
            }
            catch
            {
                Store.RejectChanges();
                throw;
            }
        }

        private static object[] KeyOf(DataRow row, DataTable target)
        {
            return target.PrimaryKey.Select(c => row[c.ColumnName, DataRowVersion.Original]).ToArray();
        }

        private static void CopyValues(DataRow from, DataRow to)
        {
            foreach (DataColumn column in from.Table.Columns)
            {
                if (to.Table.Columns.Contains(column.ColumnName))
                {
                    to[column.ColumnName] = from[column];
                }
            }
        }
    }
}
