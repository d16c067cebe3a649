using System.Collections;
using System.Data;
using Sage.AOF;
using Sage.Business.AOF;

namespace Sage.Logging.UnitTest
{
    /// <summary>
    /// Reads the stored log rows through the entity service, as the log viewer does.
    /// </summary>
    internal static class LogStore
    {
        public static DataRow[] Where(string whereClause)
        {
            Hashtable entityParams = new Hashtable();
            entityParams.Add("@WhereClause", whereClause);
            return EntityServiceFactory.Create(SessionFactoryLoader.GetSession())
                .GetEntity("Log", "no builder", entityParams, true).Tables["Log"].Select();
        }

        public static DataRow Entry(string logId)
        {
            DataRow[] rows = Where("LLOGID = '" + logId + "'");
            return rows.Length == 1 ? rows[0] : null;
        }
    }
}
