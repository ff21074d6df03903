using System;
using System.Data;

using System.Data.SqlClient;
using System.Data.SqlTypes;

using CommonTools;

namespace DBManager
{
	/// <summary>
	/// General class for 'SELECT' and 'UPDATE' DB operations
	/// </summary>
	public static class DBService
	{
		public static void Select(IDbConnection     parConnection,
							      DataTable         parTargetDataTable,
							      System.Guid       rowId,
							      string            column)
		{
			// Only SqlConnection is handled. Any other connection type does nothing.
			if (parConnection is System.Data.SqlClient.SqlConnection)
				SelectSqlClient( (SqlConnection) parConnection, 
						 parTargetDataTable,
						 rowId,
						 column);
		}

		/// <summary>
		/// 'SELECT' all records from TARGET table
		/// </summary>
		/// <param name="parConnection">connection</param>
		/// <param name="parSourceTable">source table, which will be selected from</param>
		/// <param name="parTargetDataTable">target DataTable to select into</param>
		/// <returns></returns>
		public static int SelectFull(IDbConnection     parConnection,
									 string            parSourceTable,
									 DataTable         parTargetDataTable)
		{
			// -1 is returned when the connection is not a SqlConnection.
			int rowsAffected = -1;
			
			if (parConnection is System.Data.SqlClient.SqlConnection)
				rowsAffected = SelectFullSqlClient((SqlConnection)parConnection,
						 parSourceTable, 
						 parTargetDataTable);
	
			return rowsAffected;
		}


		/// <summary>
		/// 'SELECT' all records from each DB TABLE to the according DataTable
		/// </summary>
		/// <param name="parConnection"></param>
		/// <param name="parTargetDataSet">target DataSet to select into</param>
		/// <returns></returns>
		public static int SelectFull( IDbConnection     parConnection,
											DataSet           parTargetDataSet)
		{
			int rowsAffected = -1;
			
			if (parConnection is System.Data.SqlClient.SqlConnection)
				rowsAffected = SelectFullSqlClient((SqlConnection)parConnection,
												   parTargetDataSet);

			return rowsAffected;
		}


		public static void SelectSqlClient(SqlConnection    parSqlConnection,
										   DataTable        parTargetDataTable,
										   System.Guid      rowId,
										   string           column)
		{
			using (SqlCommand cmdGet = new SqlCommand())
			{
				cmdGet.CommandType = CommandType.Text;
				cmdGet.Connection = parSqlConnection;
				// Names are bracket-quoted and the key is passed as a parameter. The table needs a
				// primary key, and the row with rowId must already be in the local table because
				// the result of Find is indexed directly.
				cmdGet.CommandText = "select * from " + QuoteIdentifier(parTargetDataTable.TableName) + " where " + QuoteIdentifier(parTargetDataTable.PrimaryKey[0].ColumnName) + " = @rowId";
				cmdGet.Parameters.AddWithValue("@rowId", rowId);

				using (SqlConnectionDoorman doorman = new SqlConnectionDoorman( parSqlConnection ))
				{
					SqlDataReader sqlRead = cmdGet.ExecuteReader();
					sqlRead.Read();
					parTargetDataTable.Rows.Find(rowId)[column] = sqlRead.GetValue( sqlRead.GetOrdinal(column));
					sqlRead.Close();
				}
			}
		}



		/// <summary>
		/// 'SELECT' all records from SQL table
		/// </summary>
		/// <param name="parSqlConnection">Sql connection</param>
		/// <param name="parSourceTable">source table, which will be selected from</param>
		/// <param name="parTargetDataTable">target DataTable to select into</param>
		/// <returns></returns>
		public static int SelectFullSqlClient(SqlConnection   parSqlConnection,
											  string           parSourceTable, 
											  DataTable        parTargetDataTable)
		{
			// run query and fill dataset with the column(s) of a column set
			int rowsAffected = 0;
			// Clearing first makes the fill replace the local rows instead of merging into them.
			parTargetDataTable.Clear();

			// Read values into table
			using (SqlCommand cmdGet = new SqlCommand())
			{
				cmdGet.CommandType = CommandType.Text;
				cmdGet.Connection = parSqlConnection;
				cmdGet.CommandText = "Select * From " + QuoteIdentifier(parSourceTable);

				using (SqlDataAdapter da = new SqlDataAdapter())
				{
					// AddWithKey loads the primary key as well, which Rows.Find and FindByid need
					// later.
					da.MissingSchemaAction = MissingSchemaAction.AddWithKey;
					da.SelectCommand = cmdGet;
					rowsAffected = da.Fill(parTargetDataTable);

					using (SqlCommand getCount = new SqlCommand())
					{
						getCount.CommandType = CommandType.Text;
						getCount.CommandText = "Select Count(*) as RowsCount From " + QuoteIdentifier(parSourceTable);

						getCount.Connection = parSqlConnection;
						int sqlCount = 0;
						// The doorman opens the connection for the count query. Fill opens and
						// closes a closed connection by itself.
						using (SqlConnectionDoorman doorman = new SqlConnectionDoorman( parSqlConnection ))
						{
							sqlCount = (int)getCount.ExecuteScalar();
						
							// Fills again until the local row count equals the server count, so
							// rows inserted or deleted during a fill are picked up. The loop
							// continues for as long as the counts keep differing.
							while (sqlCount != parTargetDataTable.Rows.Count)
							{
								parTargetDataTable.Rows.Clear();
								rowsAffected = da.Fill(parTargetDataTable);
								using (SqlConnectionDoorman doorman2 = new SqlConnectionDoorman( parSqlConnection ))
								{
									sqlCount = (int)getCount.ExecuteScalar();
								}
							}							
						}
					}
				}
			}
			return rowsAffected;
		}


		/// <summary>
		/// 'SELECT' all records from SQL into target DataSet
		/// </summary>
		/// <param name="parSqlConnection"></param>
		/// <param name="parTargetDataSet">target DataSet to select into</param>
		/// <returns></returns>
		private static int SelectFullSqlClient(SqlConnection   parSqlConnection,
											   DataSet          parTargetDataSet)
		{
			// run query and fill dataset with the column(s) of a column set
			int rowsAffected = 0;
			// Tables are loaded one at a time in collection order, so child rows may arrive before
			// their parents. Constraints are off during loading, and restoring them checks all
			// rows at once.
			bool enforceConst = parTargetDataSet.EnforceConstraints;
			parTargetDataSet.EnforceConstraints = false;
			// Read values into table
			foreach (DataTable tbl in parTargetDataSet.Tables)
			{
				rowsAffected	+= SelectFullSqlClient(parSqlConnection, 
													   tbl.TableName, 
													   tbl);
			}
			try
			{
				parTargetDataSet.EnforceConstraints = enforceConst;
			}
			catch (Exception e)
			{
				// If the restore fails, each row with an error is logged and the exception is
				// rethrown. The tables remain filled.
				CCatcher.Write(e);
				// write log
				foreach (DataTable tbl in parTargetDataSet.Tables)
				{
					foreach (DataRow row in tbl.Rows)
						if (row.HasErrors)
							LogFile.AppendToLog(
								LogFile.Severity.Error,
								"Table \"{0}\", row \"{1}\", error \"{2}\"",
								tbl.TableName,
								"",
								row.RowError
								);

				}

				throw;
			}
			return rowsAffected;
		}


		/// <summary>
		/// 'UPDATE' table, identified by parDataTable, with records in the parDataTable
		/// </summary>
		/// <param name="parConnection"></param>
		/// <param name="parDataTable">table whith records to update</param>
		/// <returns></returns>
		public static int UpdateTable(IDbConnection      parConnection,
									  DataTable          parDataTable,
									  string			 parTargetTable, 
									  DataRowState		 rowState)
		{
			int rowsAffected = -1;
			
			if (parConnection is SqlConnection)
				rowsAffected = UpdateTableSqlClient((SqlConnection)parConnection,
                                                     parDataTable,
									                 parTargetTable, 
									                 rowState);

			return rowsAffected;
		}

		/// <summary>
		/// 'UPDATE' SQL table, identified by parDataTable, with records in the parDataTable
		/// </summary>
		/// <param name="parConnection">SQL connection</param>
		/// <param name="parDataTable">table whith records to update</param>
		/// <returns></returns>
		public static int UpdateTableSqlClient(SqlConnection  parSqlConnection,
											   DataTable      parDataTable,
											   string         parTargetTable, 
											   DataRowState	  rowState)
		{ 
			if (parDataTable == null)
				return 0;

			int totalRowsAffected = 0;

		    // rowState selects which kinds of changes are sent to the target table.
		    CylenoSqlCommandBuilder.Update( parDataTable, parTargetTable, parSqlConnection, rowState );

			return totalRowsAffected;
		}

		
		/// <summary>
		/// checks parDataTable for errors, throws CommonException on error
		/// </summary>
		/// <param name="parDataTable">table to check for errors</param>
		private static void CheckForErrors(DataTable      parDataTable)
		{
			// Gathers the errors of all rows into one exception message, one per line.
			if (parDataTable.HasErrors)
			{
				string errstr = String.Empty;
				DataRow[] errRows = parDataTable.GetErrors();
				foreach (DataRow row in errRows)
					errstr += row.RowError + System.Environment.NewLine;

				throw new CommonException(errstr);
			}
		}

		private static string QuoteIdentifier(string name)
		{
			// Doubling ] is the T-SQL escape, so "a]b" becomes "[a]]b]".
			return "[" + name.Replace("]", "]]") + "]";
		}

	    public static DataTable GetChanges(DataTable parTable)
	    {
	        return GetChanges(parTable, DataRowState.Added | DataRowState.Deleted | DataRowState.Modified);
	    }

	    public static DataTable GetChanges(DataTable parTable, DataRowState parRowState)
	    {
	        // Expression columns are emptied while the copy is made and then restored, so the
	        // returned table does not carry the expressions.
	        System.Collections.Generic.Dictionary<DataColumn, string> dictColTransformations = new System.Collections.Generic.Dictionary<DataColumn, string>();

	        foreach (DataColumn col in parTable.Columns)
	        {
	            if (col.Expression.Length > 0)
	            {
	                dictColTransformations.Add(col, col.Expression);
	                col.Expression = string.Empty;
	            }
	        }

	        // Returns null when no rows match the requested states.
	        DataTable ch = parTable.GetChanges(parRowState);

	        foreach (DataColumn col in dictColTransformations.Keys)
	        {
	            col.Expression = dictColTransformations[col];
	        }
	        if (ch != null && ch.Rows.Count > 0)
	        {
	           LogFile.AppendToLog(5, "got {0} {1} items", ch.Rows.Count, parRowState.ToString());

	        }
	        
	        return ch;
	    }
	}
}
