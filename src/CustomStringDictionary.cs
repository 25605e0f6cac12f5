/*
 * A string-to-object dictionary whose hiding indexer returns "" for a missing key and casts
 * present values to string, so a stored non-string throws InvalidCastException.
 */
using System.Collections.Generic;

namespace CYBEREL.Common.Lib.Helpers
{
    public class CustomStringDictionary : Dictionary<string, object>
    {
        public CustomStringDictionary() : base() { }
        public CustomStringDictionary(IDictionary<string, object> dictionary) : base(dictionary) { }
        new public string this[string key]
        {
            get
            {
                if (ContainsKey(key))
                    return (string)base[key];
                return "";
            }
        }
    }
}
