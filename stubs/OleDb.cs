// Stand-in for the Jet 4.0 OLE DB provider (System.Data.OleDb), which is Windows-only: it hands the
// work on to SQLite through Microsoft.Data.Sqlite, on the file that Data Source names.
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal readonly SqliteConnection inner;

        public OleDbConnection(String connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
            sqlite.DataSource = (String)builder["Data Source"];
            inner = new SqliteConnection(sqlite.ToString());
        }

        public void Open() { inner.Open(); }

        public void Close() { inner.Close(); }

        /// <summary>
        /// "Tables" only, with the table types as Jet names them.
        /// </summary>
        public DataTable GetSchema(String collectionName)
        {
            DataTable dt = new DataTable();
            new OleDbDataAdapter("SELECT name AS TABLE_NAME, CASE WHEN type = 'view' THEN 'VIEW' " +
                "WHEN name LIKE 'sqlite%' THEN 'SYSTEM TABLE' ELSE 'TABLE' END AS TABLE_TYPE " +
                "FROM sqlite_master WHERE type IN ('table', 'view') ORDER BY name", this).Fill(dt);
            return dt;
        }
    }

    public class OleDbCommand
    {
        readonly SqliteCommand inner;

        public OleDbCommand(String cmdText, OleDbConnection connection)
        {
            inner = new SqliteCommand(cmdText, connection.inner);
        }

        public int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
    }

    // Microsoft.Data.Sqlite has no data adapter; DbDataAdapter's own Fill does the work on its command.
    public class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter(String selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new SqliteCommand(selectCommandText, selectConnection.inner);
        }
    }
}
