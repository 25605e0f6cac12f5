/*
 * Reads the first worksheet of an Excel workbook into a DataTable through the ACE OLE DB provider;
 * withHeaders sets HDR, which decides whether the first row supplies column names or is read as
 * data.
 */
using System.Data;
using System.Data.OleDb;

namespace CYBEREL.Common.Lib.Helpers
{
    public class ExcelHelper
    {
        public static DataTable LoadXLS(string path, bool withHeaders)
        {
            OleDbConnection oConn = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + ";Extended Properties=\"Excel 12.0;HDR=" + (withHeaders ? "YES" : "NO") + "\"");
            oConn.Open();
            DataTable schemaTable = oConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
            if (schemaTable.Rows.Count > 0)
            {
                string sheet1 = schemaTable.Rows[0]["TABLE_NAME"].ToString();
                OleDbDataAdapter oda = new OleDbDataAdapter("select * from [" + sheet1 + "]", oConn);
                DataTable rData = new DataTable();
                oda.Fill(rData);
                oda.Dispose();
                oConn.Close();
                oConn.Dispose();
                return rData;
            }
            oConn.Close();
            oConn.Dispose();
            // With no tables in the schema, the empty schema table itself is returned, so callers
            // get a DataTable either way.
            return schemaTable;
        }
    }

}
