using Sage.Business.AOF;
using System.Data;
using Sage.AOF;
using System;
using System.Collections;
using Sage.Diagnostics;
using Sage.Logging.Internal;

namespace Sage.Logging
{
	/// <summary>
	/// Builds a log date/time aggregation objects.
	/// </summary>
	class LogDateTimeAggregateBuilder : IEntityBuilder
	{
        /// <summary>
        /// BuildEntityData handles the construction of any operationSet that needs multiple calls to the database to build the results.
        /// </summary>
        /// <param name="entityService"></param>
        /// <param name="entityName">Name of the entity, typically a table.</param>
        /// <param name="operationSet">The operation set to fetch</param>
        /// <param name="parameters">Usually this is a HashTable of strings: the parameter is the name of the value, value is the value.  For strongly typed values this should be the name of the field prefaced with a @
        /// For generic values there are a set of special named values that can be passed.</param>
        /// <param name="sessionState">State object that represents the session.</param>
        /// <param name="readOnly">Flags request as readonly or read/write.  Use readonly if you do not intend to update information.</param>
        /// <param name="useLocks">Flags request to use/ignore locking, will always return boolean locked state of requested related record.  Check function comments for the affected entity.</param>
        /// <returns>DataSet containing result of the operationSet request.</returns>
		public DataSet BuildEntityData(IEntityService entityService, string entityName, string operationSet, Hashtable parameters, WorkingSet sessionState, bool readOnly, bool useLocks)
		{
            // A stored viewer filter replaces any @WhereClause the caller passed.
            if(sessionState.Contains("LogViewerPastFilter"))
            {
                parameters["@WhereClause"] = (string)sessionState.GetValue("LogViewerPastFilter");
            }


			ArgumentValidator.ValidateNonNullReference(entityService, "entityService", "LogDataTimeAggregateBuilder.BuildEntityData");

			DataSet ds = entityService.GetEntity(
                Internal.Constants.LogEntityName,
                Internal.Constants.Log_UI_Grid_NoBuilder, 
                parameters,
                sessionState,
                readOnly, 
                useLocks);
            // Clearing the sort keeps rows in the order the query returned them.
            ds.Tables[0].DefaultView.Sort = "";

            bool excessRecords = false;

		    // The grid limit is read from the session and must be stored as an int, or the cast
		    // below throws.
		    if(sessionState.Contains("MAX_RECORDS_FOR_GRID"))
		    {
                int maxRecords = (int)sessionState.GetValue("MAX_RECORDS_FOR_GRID");

                // A result of exactly the limit may be truncated. A second query built from the
                // unpaged filter with an _RNF_ clause probes for more rows; with a limit of 500 it
                // appends " and _RNF_ = 500,500". Any row it returns marks the result as
                // excessive. This leaves the caller's parameters holding the probe clause.
                if (ds.Tables[0].Rows.Count == maxRecords && sessionState.Contains("NoRNFPastFilter"))
                {
                    string whereClause = (string)sessionState.GetValue("NoRNFPastFilter");
                    whereClause += " and _RNF_ = ";
                    whereClause += maxRecords.ToString();
                    whereClause += ",";
                    whereClause += maxRecords.ToString();
                    parameters["@WhereClause"] = whereClause;

                    DataSet ds1 = entityService.GetEntity(
                        Internal.Constants.LogEntityName,
                        Internal.Constants.Log_UI_Grid_NoBuilder,
                        parameters,
                        sessionState,
                        readOnly,
                        useLocks);

                    if (ds1.Tables[0].Rows.Count > 0)
                    {
                        excessRecords = true;
                    }
                }
            }

                // The warning is set or cleared on every call, so a previous query's warning does
                // not linger.
                if (excessRecords)
                {
                    sessionState.SetValue("ExcessRecords", "Can not display all records for query");
                }
                else
                {
                    if (sessionState.Contains("ExcessRecords"))
                    {
                        sessionState.RemoveValue("ExcessRecords");
                    }
                }
             

			using (DataTable t = ds.Tables[Internal.Constants.LogEntityName])
			{
				// CreatedOn is added to the fresh result so the grid can show and sort one
				// timestamp.
				DataColumn col = t.Columns.Add(Constants.LogTable.CreatedOn, typeof(DateTime));
				col.Caption = Strings.CreatedOnColumnCaption;

				foreach (DataRow row in t.Rows)
				{
					// A row missing either part gets DBNull rather than a partial timestamp.
					if (row[Constants.LogTable.CreatedDate] != DBNull.Value &&
						!row.IsNull(Constants.LogTable.CreatedDate) &&
						row[Constants.LogTable.CreatedTime] != DBNull.Value &&
						!row.IsNull(Constants.LogTable.CreatedTime)
						)
					{
						DateTime date = (DateTime)row[Constants.LogTable.CreatedDate];
						DateTime time = (DateTime)row[Constants.LogTable.CreatedTime];
						// The date comes from CreatedDate and the time of day from CreatedTime, to
						// the millisecond. A time of 14:05:09.250 gives 14:05:09.250 on the
						// created date, and any date part stored in CreatedTime is ignored.
						row[Constants.LogTable.CreatedOn] = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second, time.Millisecond);
                    }
                    else
                    {
                        row[Constants.LogTable.CreatedOn] = DBNull.Value;
                    }
				}
			}

			return ds;
		}
	}
}
