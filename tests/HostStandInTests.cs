/*
 * Tests the machine identifiers from LicenceHelper and spreadsheet loading by ExcelHelper.LoadXLS.
 * Each licence test writes an XML file whose elements are WMI class instances, with attributes as
 * their properties, and points WMI_REPOSITORY at it. Dispose clears the variable after every test,
 * so no repository carries into the next one.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    /// <summary>
    /// LicenceHelper and ExcelHelper, run here on the WMI and OLE DB stand-ins from stubs/.
    /// </summary>
    public class HostStandInTests : IDisposable
    {
        static void Repository(string instances)
        {
            string path = Path.Combine(TestFiles.NewDir(), "wmi.xml");
            File.WriteAllText(path, "<wmi>" + instances + "</wmi>");
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", path);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
        }

        [Fact]
        public void GetWMI_ReadsFieldOfEveryInstance()
        {
            Repository("<Win32_NetworkAdapter MACAddress=' 00:11 '/><Win32_Processor ProcessorId='BFEB'/><Win32_NetworkAdapter MACAddress='00:22'/>");
            // Only instances of the named class count and each value is trimmed, while a query
            // with a WHERE clause matches nothing here.
            Assert.Equal(new[] { "00:11", "00:22" }, LicenceHelper.getWMI("Win32_NetworkAdapter", "MACAddress").ToArray());
            Assert.Empty(LicenceHelper.getWMI("Win32_NetworkAdapter WHERE 1=1", "MACAddress"));
            Assert.Equal("BFEB", LicenceHelper.getCPUSerialNumber());
        }

        [Fact]
        public void GetHDDSerialNumber_FallsBackAndCuts()
        {
            Repository("<Win32_PhysicalMedia SerialNumber=' WD-123 '/><Win32_OperatingSystem SerialNumber='OS-1' InstallDate='20200101'/>");
            // The disk serial is used when present, trimmed of spaces.
            Assert.Equal("WD-123", LicenceHelper.getHDDSerialNumber());
            Repository("<Win32_PhysicalMedia SerialNumber=''/><Win32_OperatingSystem SerialNumber='00330-80000-00000-AA123' InstallDate='20200101'/>");
            // With an empty disk serial the system serial is used, cut to 20 characters: the 23
            // given here keep their first 20.
            Assert.Equal("00330-80000-00000-AA", LicenceHelper.getHDDSerialNumber());
            Repository("<Win32_PhysicalMedia SerialNumber=''/><Win32_OperatingSystem SerialNumber='' InstallDate='20200101'/>");
            // With both serials empty, the install date is returned instead.
            Assert.Equal("20200101", LicenceHelper.getHDDSerialNumber());

            Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
            // With no repository at all, both identifiers read N/A instead of throwing.
            Assert.Equal("N/A", LicenceHelper.getHDDSerialNumber());
            Assert.Equal("N/A", LicenceHelper.getCPUSerialNumber());
        }

        [Fact]
        public void LoadXLS_ReadsFirstSheetWithAndWithoutHeaders()
        {
            string path = Path.Combine(TestFiles.Dir, "data", "two-sheets.xlsx");

            DataTable withHeaders = ExcelHelper.LoadXLS(path, true);
            Assert.Equal(new[] { "Jmeno", "Mesto", "Obrat" }, ColumnNames(withHeaders));
            Assert.Equal(2, withHeaders.Rows.Count);
            Assert.Equal("Brno", withHeaders.Rows[0]["Mesto"]);
            // With headers, the first row names the columns, numbers come back as double, and
            // empty cells read DBNull.
            Assert.Equal(1200.0, withHeaders.Rows[0]["Obrat"]);
            Assert.Equal(DBNull.Value, withHeaders.Rows[1]["Mesto"]);

            DataTable plain = ExcelHelper.LoadXLS(path, false);
            // Without headers, the columns are named F1 to F3 and the header line becomes the
            // first data row, which gives one row more.
            Assert.Equal(new[] { "F1", "F2", "F3" }, ColumnNames(plain));
            Assert.Equal(3, plain.Rows.Count);
            Assert.Equal("Jmeno", plain.Rows[0]["F1"]);
        }

        static string[] ColumnNames(DataTable table)
        {
            string[] names = new string[table.Columns.Count];
            for (int i = 0; i < names.Length; i++)
                names[i] = table.Columns[i].ColumnName;
            return names;
        }
    }
}
