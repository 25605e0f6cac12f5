/*
 * A serializable Item<string, object> whose two constructors just forward to the base.
 */
using System;

namespace CYBEREL.Common.Lib.Helpers
{
    [Serializable()]
    public class Item : Item<string, object>
    {
        public Item() : base() { }
        public Item(string key, object value) : base(key, value) { }
    }
}
