using System;
using System.Collections.Generic;
using System.Data;

namespace CYBEREL.Common.Lib.Helpers
{
    /// <summary>
    /// Dictionary pro selectovany radek z tabulky
    /// </summary>
    public class TableRowDictionary : CustomDictionary<string, DataTable>
    {
        private Dictionary<string, int> actualIndex = new Dictionary<string, int>();
        public TableRowDictionary()
            : base()
        {
            // Only Adds that raise AddEvent create an index entry. A table added with callEvent
            // false makes every row method throw KeyNotFoundException.
            AddEvent += AddEmptyRow;
        }
        /// <summary>
        /// zajistuje primyrstup do tabulky a indexace
        /// </summary>
        private void AddEmptyRow(DictionaryEventArgs e)
        {
            // A duplicate key throws here, before the table is stored.
            actualIndex.Add(e.Key, 0);
            // A first argument converting to false sets the index to -1 and leaves the table
            // untouched. Otherwise an empty table gets one blank row so index 0 is valid.
            if (e.Arguments.Length > 0)
                if (!Convert.ToBoolean(e.Arguments[0]))
                {
                    actualIndex[e.Key]=-1;
                    return; 
                }
            if (e.Value.Rows.Count < 1)
            {
                e.Value.Rows.Add(e.Value.NewRow());

            }
        }

        public void ChangeTable(string key, DataTable newDataTable)
        {
            // Removing both entries and re-adding runs AddEvent again, so the index resets to 0
            // and an empty table gets a blank row.
            actualIndex.Remove(key);
            Remove(key);
            Add(key, newDataTable);
        }
        public DataTable GetTable(string key)
        {
            // base here is CustomDictionary's indexer, so every read in this class raises
            // ChangeEvent.
            return base[key];
        }
        /// <summary>
        /// otevre novy radek v tabulce pakliyz je k dispospici (inkrementuje index
        /// </summary>
        public bool SetNextRow(string key)
        {
            // With 3 rows the index stops at 2. From -1 it advances to 0 only if the table has
            // rows.
            if (actualIndex[key] < base[key].Rows.Count-1 && base[key].Rows.Count!=0)
            {
                actualIndex[key]++;
                return true;
            }
            return false;
        }
        /// <summary>
        /// otevre predchozi radek v tabulce pakliyz je k dispospici (dekrementuje index
        /// </summary>
        public bool SetPreviousRow(string key)
        {
            if (actualIndex[key] > 0)
            {
                actualIndex[key]--;
                return true;
            }
            return false;
        }
        /// <summary>
        /// vraci spocteni radku tabulky
        /// </summary>
        public int CountRow(string key)
        {
            return base[key].Rows.Count;
        }
        /// <summary>
        /// vraci selectovany radek
        /// </summary>
        public DataRow this[string key]
        {
            get
            {
                // Throws IndexOutOfRangeException while the index is -1.
                return this[key, actualIndex[key]];
                
            }

        }
        /// <summary>
        /// vraci radek na dane pozici
        /// </summary>
        public DataRow this[string key,int index]
        {
            get { return base[key].Rows[index]; }
        }
        /// <summary>
        /// vraci prvni radek, jehoz column (pokud existuje) je value
        /// </summary>
        public DataRow this[string key, string column, string value]
        {
            get
            {
                foreach (DataRow r in base[key].Rows)
                {
                    // Values are compared as strings, so DBNull matches "". A missing column
                    // throws ArgumentException.
                    if (r[column].ToString()==value)
                        return r;
                }
                return null;
            }
        }
    }
}
