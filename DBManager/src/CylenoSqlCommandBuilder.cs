/*
 * Writes the pending changes of a DataTable to a SQL Server table by building one parameterized
 * insert, update or delete command per changed row. Column types and sizes come from sp_columns
 * the first time a table name is used. They are cached in a static dictionary shared by all calls,
 * so later schema changes are not picked up. Update opens the given connection, applies rows in
 * ascending id order filtered by the requested row states, and closes the connection in finally,
 * even when a command fails.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;

namespace DBManager {
  public class CylenoSqlCommandBuilder {
    /// <summary>
    /// Holds the name, type name and size of one database column as read from sp_columns; these are
    /// used to type command parameters.
    /// </summary>
    public struct ColumnInfo {
      private string name;

      public string Name {
        get { return name; }
        set { name = value; }
      }
      private string type;

      public string Type {
        get { return type; }
        set { type = value; }
      }
      private int size;

      public int Size {
        get { return size; }
        set { size = value; }
      }
    }

    public struct TableInfo {
      private string name;

      public string Name {
        get { return name; }
        set { name = value; }
      }
      private Dictionary<string, ColumnInfo> columns;

      public Dictionary<string, ColumnInfo> Columns {
        get { return columns; }
        set { columns = value; }
      }
    }

    public static Dictionary<string, TableInfo> _tables = null;

    private static string Quote(string name) {
      // Wraps an identifier in brackets and doubles any closing bracket, so "a]b" becomes
      // "[a]]b]".
      return "[" + name.Replace("]", "]]") + "]";
    }

    /// <summary>
    /// The connection must be closed on entry, because it is opened here and closed in finally.
    /// rowState is a mask: a row is applied only when its state flag is contained in it, so passing
    /// Added | Modified runs inserts and updates but skips deletes.
    /// </summary>
    public static void Update(DataTable table, string tableName, SqlConnection conn, DataRowState rowState) {
      try {
        conn.Open();

        // получаем информацию о столбцах таблицы
        if (_tables == null) _tables = new Dictionary<string, TableInfo>();

        if (!_tables.ContainsKey(tableName)) {
          SqlCommand spColumnsCmd = new SqlCommand("sp_columns " + Quote(tableName), conn);
          SqlDataReader r = spColumnsCmd.ExecuteReader();

          Dictionary<string, ColumnInfo> columns = new Dictionary<string, ColumnInfo>();
          while (r.Read()) {
            ColumnInfo ci = new ColumnInfo();
            // Reads ordinal 3 as the column name, 5 as the type name and 7 as the size; identity
            // columns report a type such as "int identity", which GetSqlDbType also maps.
            ci.Name = r.GetString(3);
            ci.Type = r.GetString(5);
            ci.Size = r.GetInt32(7);
            columns.Add(ci.Name, ci);
          }
          r.Close();

          TableInfo ti = new TableInfo();
          ti.Name = tableName;
          ti.Columns = columns;
          _tables.Add(tableName, ti);
        }

        // подготавливаем команды для изменения в таблице
        SqlCommand updateCmd, deleteCmd, insertCmd;
        // The view-state filter returns added, modified and deleted rows, and the sort requires
        // the DataTable to have an id column.
        foreach (DataRow row in table.Select("1=1", "id ASC", DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent | DataViewRowState.ModifiedOriginal)) {
          // выполняем команды
          if (row.RowState == DataRowState.Modified && (row.RowState & rowState) == row.RowState) {
            TableInfo ti = _tables[tableName];
            updateCmd = GetUpdateCommand(ti.Columns, row, tableName, conn);
            // An update with no changed columns comes back with empty text and is skipped.
            if (updateCmd.CommandText != string.Empty) updateCmd.ExecuteNonQuery();
          }
          if (row.RowState == DataRowState.Deleted && (row.RowState&rowState) == row.RowState) {
            TableInfo ti = _tables[tableName];
            deleteCmd = GetDeleteCommand(ti.Columns, row, tableName, conn);
            deleteCmd.ExecuteNonQuery();
          }
          if (row.RowState == DataRowState.Added && (row.RowState & rowState) == row.RowState) {
            insertCmd = GetInsertCommand(_tables[tableName].Columns, row, tableName, conn);
            insertCmd.ExecuteNonQuery();
          }
        }
      } catch (Exception) {
        throw;
      } finally {
        conn.Close();
      }
    }

    private static SqlCommand GetDeleteCommand(Dictionary<string, ColumnInfo> columns, DataRow row, string tableName, SqlConnection conn) {
      // создание SqlCommand для удаления
      SqlCommand deleteCmd = new SqlCommand();
      // Only the first primary-key column is matched, and its Original value is used because the
      // current version of a deleted row cannot be read.
      DataColumn key = row.Table.PrimaryKey[0];
      string deleteSql = "delete from " + Quote(tableName) + " where " + Quote(key.ColumnName) + " = @p1";
      deleteCmd.CommandText = deleteSql;

      ColumnInfo ci = columns[key.ColumnName];
      deleteCmd.Parameters.Add("@p1", GetSqlDbType(ci.Type), ci.Size, ci.Name).Value = row[key, DataRowVersion.Original];

      deleteCmd.CommandType = CommandType.Text;
      deleteCmd.Connection = conn;
      return deleteCmd;
    }

    private static SqlCommand GetInsertCommand(Dictionary<string, ColumnInfo> columns, DataRow row, string tableName, SqlConnection conn) {
      // создание SqlCommand для вставки
      SqlCommand insertCmd = new SqlCommand();
      string insertSql = "insert into " + Quote(tableName) + " (";
      int i = 1;
      string insertSqlValues = ")";
      // Read-only and auto-increment columns are left out. Both loops use the same test, so the
      // column names and the @p placeholders line up. For columns id (auto-increment), name and
      // size, this yields insert into [T] ([name],[size]) values (@p1,@p2).
      foreach (DataColumn column in row.Table.Columns) {
        if (!column.ReadOnly && !column.AutoIncrement) {
          insertSql += Quote(column.ColumnName) + ",";
        }
      }
      insertSql = insertSql.Remove(insertSql.Length - 1);
      insertSql += ") values (";
      foreach (DataColumn column in row.Table.Columns) {
        if (!column.ReadOnly && !column.AutoIncrement) {
          ColumnInfo ci = columns[column.ColumnName];
          insertSql += "@p" + i + ",";
          insertCmd.Parameters.Add("@p" + i, GetSqlDbType(ci.Type), ci.Size, ci.Name).Value = row[column];
          ++i;
        }
      }
      insertSql = insertSql.Remove(insertSql.Length - 1);
      insertSql += insertSqlValues;
      insertCmd.CommandText = insertSql;
      insertCmd.CommandType = CommandType.Text;
      insertCmd.Connection = conn;
      return insertCmd;
    }

    private static SqlCommand GetUpdateCommand(Dictionary<string, ColumnInfo> columns, DataRow row, string tableName, SqlConnection conn) {
      // формируем SqlCommand для обновлений в таблице        
      SqlCommand updateCmd = new SqlCommand();
      string updateSql = "update " + Quote(tableName) + " set";
      int i = 1;
      string updateSqlKey = " where";
      foreach (DataColumn column in row.Table.Columns) {
        if (!column.ReadOnly || column == row.Table.PrimaryKey[0]) {
          if (column != row.Table.PrimaryKey[0] && !row[column, DataRowVersion.Current].Equals(row[column, DataRowVersion.Original])) {
            ColumnInfo ci = columns[column.ColumnName];
            updateSql += " " + Quote(column.ColumnName) + " = @p" + i + ",";
            updateCmd.Parameters.Add("@p" + i, GetSqlDbType(ci.Type), ci.Size, ci.Name).Value = row[column];
            ++i;
          } else if (column == row.Table.PrimaryKey[0]) {
            // The parameter number is appended later, once the count of changed columns is known.
            updateSqlKey += " " + Quote(column.ColumnName) + " = @p";
          }
        }
      }
      if (i == 1) return updateCmd;

      // устанавливает параметры команды
      ColumnInfo ci2 = columns[row.Table.PrimaryKey[0].ColumnName];
      // The key value uses the row's default version, which for a modified row is its current
      // value.
      updateCmd.Parameters.Add("@p" + i, GetSqlDbType(ci2.Type), ci2.Size, ci2.Name).Value = row[row.Table.PrimaryKey[0]];
      updateSql = updateSql.Remove(updateSql.Length - 1);
      updateSql = updateSql + updateSqlKey + i;
      updateCmd.CommandText = updateSql;
      updateCmd.CommandType = CommandType.Text;
      updateCmd.Connection = conn;
      return updateCmd;
    }

    /// <summary>
    /// Maps a type name from sp_columns to SqlDbType; any name not listed, such as smallint, throws
    /// CommonException.
    /// </summary>
    private static SqlDbType GetSqlDbType(string type) {
      switch (type) {
        case "int identity":
        case "int":
          return SqlDbType.Int;
        case "nvarchar":
          return SqlDbType.NVarChar;
        case "uniqueidentifier":
          return SqlDbType.UniqueIdentifier;
        case "bit":
          return SqlDbType.Bit;
        case "xml":
          return SqlDbType.Xml;
        case "datetime":
          return SqlDbType.DateTime;
        case "text":
          return SqlDbType.Text;
        case "ntext":
          return SqlDbType.NText;
        case "varchar":
          return SqlDbType.VarChar;
        case "float":
          return SqlDbType.Float;
        case "decimal":
          return SqlDbType.Decimal;
        case "real":
          return SqlDbType.Real;
        case "binary":
          return SqlDbType.Binary;
        case "bigint":
          return SqlDbType.BigInt;
        case "char":
          return SqlDbType.Char;
        case "smalldatetime":
          return SqlDbType.SmallDateTime;
      }
      throw new CommonTools.CommonException("Type '{0}' not found", type);
    }
  }
}
