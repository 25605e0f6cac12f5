// Stand-in for the OLE DB provider for Excel (System.Data.OleDb with ACE), which Mono does
// not have. It takes Data Source and HDR from the connection string and reads the workbook
// (.xlsx or .xls) with the ExcelDataReader package. Sheets are listed as "Name$" in workbook
// order; with HDR=NO the columns are named F1, F2, ... as the ACE provider names them.
// Compiled into the library only where it is not built on Windows.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    internal static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    internal class OleDbConnection : IDisposable
    {
        private string _dataSource;
        private bool _header = true;

        public OleDbConnection(string connectionString)
        {
            foreach (string part in connectionString.Split(';', '"'))
            {
                string[] pair = part.Split(new char[] { '=' }, 2);
                if (pair.Length < 2)
                    continue;
                string key = pair[0].Trim();
                if (key.Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    _dataSource = pair[1].Trim();
                else if (key.Equals("HDR", StringComparison.OrdinalIgnoreCase))
                    _header = pair[1].Trim().Equals("YES", StringComparison.OrdinalIgnoreCase);
            }
        }

        public void Open()
        {
            if (!File.Exists(_dataSource))
                throw new FileNotFoundException("Workbook not found", _dataSource);
        }

        public void Close()
        {
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// A TABLE_NAME row per sheet.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            DataTable tables = new DataTable("Tables");
            tables.Columns.Add("TABLE_NAME", typeof(string));
            foreach (string sheet in ReadSheets().Keys)
                tables.Rows.Add(sheet + "$");
            return tables;
        }

        /// <summary>
        /// One table of rows of cell values for each sheet, in workbook order.
        /// </summary>
        internal Dictionary<string, List<object[]>> ReadSheets()
        {
            Dictionary<string, List<object[]>> sheets = new Dictionary<string, List<object[]>>();
            using (FileStream stream = File.OpenRead(_dataSource))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = reader.GetValue(i);
                        rows.Add(row);
                    }
                    sheets[reader.Name] = rows;
                } while (reader.NextResult());
            }
            return sheets;
        }

        internal bool Header
        {
            get { return _header; }
        }
    }

    internal class OleDbDataAdapter : IDisposable
    {
        private string _sheet;
        private OleDbConnection _connection;

        /// <summary>
        /// Takes the sheet from "select * from [Name$]".
        /// </summary>
        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
        {
            Match m = Regex.Match(selectCommandText, @"^\s*select\s+\*\s+from\s+\[(.+)\$\]\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new NotSupportedException("Only select * from [Sheet$] is supported: " + selectCommandText);
            _sheet = m.Groups[1].Value;
            _connection = connection;
        }

        public int Fill(DataTable dataTable)
        {
            List<object[]> rows;
            if (!_connection.ReadSheets().TryGetValue(_sheet, out rows))
                throw new InvalidOperationException("Sheet " + _sheet + "$ not found.");
            int width = 0;
            foreach (object[] row in rows)
                width = Math.Max(width, row.Length);
            for (int i = 0; i < width; i++)
            {
                object name = _connection.Header && rows.Count > 0 && i < rows[0].Length ? rows[0][i] : null;
                dataTable.Columns.Add(name == null ? "F" + (i + 1) : name.ToString(), typeof(object));
            }
            for (int r = _connection.Header ? 1 : 0; r < rows.Count; r++)
            {
                DataRow dr = dataTable.NewRow();
                for (int i = 0; i < rows[r].Length; i++)
                    dr[i] = rows[r][i] ?? DBNull.Value;
                dataTable.Rows.Add(dr);
            }
            return dataTable.Rows.Count;
        }

        public void Dispose()
        {
        }
    }
}
