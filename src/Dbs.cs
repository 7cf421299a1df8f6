using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Windows;

namespace AccessDBDesigner
{
    /// <summary>
    /// The open Access database, reached through the Jet 4.0 OLE DB provider. Errors of the user's
    /// SQL are shown in a MessageBox and never reach the caller.
    /// </summary>
    public class Dbs
    {
        private static Dbs instance = null;
        OleDbConnection conn = null;

        public static Dbs getDbsInstance()
        {
            if (instance == null) instance = new Dbs();
            return instance;
        }

        private static String connectionString(String filename)
        {
            return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filename;
        }

        public void createDatabase(String filename)
        {
            ADOX.Catalog cat = new ADOX.Catalog();
            cat.Create(connectionString(filename));
        }

        public void close()
        {
            if (conn != null)
            {
                conn.Close();
                conn = null;
            }
        }

        public void setDbs(String filename)
        {
            conn = new OleDbConnection(connectionString(filename));
            conn.Open();
        }

        /// <summary>
        /// Only the user tables: Jet lists system tables as "SYSTEM TABLE" and queries as "VIEW".
        /// </summary>
        public List<String> getTables()
        {
            List<String> tables = new List<String>();
            foreach (DataRow row in conn.GetSchema("Tables").Rows)
            {
                if (row["TABLE_TYPE"].ToString() == "TABLE") tables.Add(row["TABLE_NAME"].ToString());
            }
            return tables;
        }

        /// <summary>
        /// Read from the table's empty result, each entry as "Name (Type)".
        /// </summary>
        public List<String> GetFields(String table)
        {
            List<String> fields = new List<String>();
            DataTable dt = selectDBS("SELECT * FROM [" + table + "] WHERE 1=0");
            if (dt == null) return fields;
            foreach (DataColumn c in dt.Columns)
            {
                fields.Add(c.ColumnName + " (" + c.DataType.Name + ")");
            }
            return fields;
        }

        public void changeDBS(String sql)
        {
            try
            {
                new OleDbCommand(sql, conn).ExecuteNonQuery();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Fehler");
            }
        }

        public DataTable selectDBS(String sql)
        {
            try
            {
                DataTable dt = new DataTable();
                new OleDbDataAdapter(sql, conn).Fill(dt);
                return dt;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Fehler");
                return null;
            }
        }
    }
}
