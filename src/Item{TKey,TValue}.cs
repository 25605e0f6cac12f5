/*
 * Holds one key and one value of any types in two fields behind read-write properties, and is
 * marked serializable. The parameterless constructor leaves both at their type's default value.
 */
using System;

namespace CYBEREL.Common.Lib.Helpers
{
    /// <summary>
    /// Serializovatelna dvojice klic - hodnota.
    /// </summary>
    [Serializable()]
    public class Item<TKey, TValue>
    {
        private TKey _key;
        private TValue _value;

        public Item() { }
        public Item(TKey key, TValue value)
        {
            _key = key;
            _value = value;
        }

        public TKey Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public TValue Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
