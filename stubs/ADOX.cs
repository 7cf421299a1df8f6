// Stand-in for ADOX (Microsoft ADO Ext. for DDL and Security), which is Windows-only COM:
// Catalog.Create makes the new, empty database file by opening it through the OLE DB provider.
using System;
using System.Data.OleDb;

namespace ADOX
{
    public class Catalog
    {
        public void Create(String connectString)
        {
            OleDbConnection conn = new OleDbConnection(connectString);
            conn.Open();
            conn.Close();
        }
    }
}
