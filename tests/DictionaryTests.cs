/*
 * Tests three dictionaries. CustomDictionary lets an add handler rewrite or cancel an entry.
 * CustomStringDictionary reads missing keys as empty. TableRowDictionary keeps a row cursor for
 * each named DataTable.
 */
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    public class DictionaryTests
    {
        [Fact]
        public void CustomDictionary_EventsChangeCancelAndObserve()
        {
            CustomDictionary<string, int> dict = new CustomDictionary<string, int>();
            // The handler cancels the key skip, and for every other key upper-cases it and
            // multiplies the value by ten before it is stored.
            dict.AddEvent += delegate(CustomDictionary<string, int>.DictionaryEventArgs e)
            {
                e.Cancel = e.Key == "skip";
                e.Key = e.Key.ToUpper();
                e.Value *= 10;
            };
            List<string> read = new List<string>();
            // The expected list shows that ChangeEvent fires only for the indexer read with events
            // on, and not for adds.
            dict.ChangeEvent += delegate(CustomDictionary<string, int>.DictionaryEventArgs e) { read.Add(e.Key + "=" + e.Value); };

            dict.Add("a", 1);
            dict.Add("skip", 2);
            // Passing false adds without raising AddEvent, so this key and value are stored
            // unchanged.
            dict.Add("raw", 3, false);

            // The result is that a,1 became A,10, skip was dropped, and raw,3 was stored as given.
            Assert.Equal(new[] { "A", "raw" }, new List<string>(dict.Keys).ToArray());
            Assert.Equal(10, dict["A"]);
            Assert.Equal(3, dict["raw", false]);
            Assert.Equal(new[] { "A=10" }, read.ToArray());
        }

        [Fact]
        public void CustomStringDictionary_MissingKeyReadsEmpty()
        {
            CustomStringDictionary dict = new CustomStringDictionary();
            dict.Add("jmeno", "Eva");
            Assert.Equal("Eva", dict["jmeno"]);
            Assert.Equal("", dict["prijmeni"]);
        }

        static DataTable Table(params string[] names)
        {
            DataTable table = new DataTable();
            table.Columns.Add("name");
            foreach (string name in names)
                table.Rows.Add(name);
            return table;
        }

        [Fact]
        public void TableRowDictionary_CursorOverRows()
        {
            TableRowDictionary rows = new TableRowDictionary();
            rows.Add("people", Table("Eva", "Jan", "Ota"));
            rows.Add("empty", Table());

            // An empty table still counts as one row whose field reads DBNull, instead of failing.
            Assert.Equal(1, rows.CountRow("empty"));
            Assert.Equal(System.DBNull.Value, rows["empty"]["name"]);

            Assert.Equal("Eva", rows["people"]["name"]);
            // The cursor starts on the first row; stepping before the first or past the last
            // returns false and leaves the cursor where it was.
            Assert.False(rows.SetPreviousRow("people"));
            Assert.True(rows.SetNextRow("people"));
            Assert.True(rows.SetNextRow("people"));
            Assert.False(rows.SetNextRow("people"));
            Assert.Equal("Ota", rows["people"]["name"]);
            Assert.True(rows.SetPreviousRow("people"));
            Assert.Equal("Jan", rows["people"]["name"]);
            // An index reads that row directly, and a column with a value finds the first row that
            // matches, or null when none does.
            Assert.Equal("Ota", rows["people", 2]["name"]);
            Assert.Equal("Jan", rows["people", "name", "Jan"]["name"]);
            Assert.Null(rows["people", "name", "Petr"]);

            // ChangeTable swaps in the new table and puts the cursor on its first row.
            rows.ChangeTable("people", Table("Iva", "Ema"));
            Assert.Equal("Iva", rows["people"]["name"]);
            Assert.Equal(2, rows.GetTable("people").Rows.Count);
        }

        [Fact]
        public void TableRowDictionary_FalseArgumentStartsBeforeFirstRow()
        {
            TableRowDictionary rows = new TableRowDictionary();
            DataTable empty = Table();
            // The argument false starts the cursor before the first row, so rows must be entered
            // with SetNextRow.
            rows.Add("lazy", empty, new object[] { false });

            Assert.Equal(0, empty.Rows.Count);
            Assert.False(rows.SetNextRow("lazy"));
            empty.Rows.Add("Eva");
            // A row added later is not current yet, so reading throws until SetNextRow moves onto
            // it.
            Assert.Throws<System.IndexOutOfRangeException>(() => rows["lazy"]);
            Assert.True(rows.SetNextRow("lazy"));
            Assert.Equal("Eva", rows["lazy"]["name"]);
        }
    }
}
