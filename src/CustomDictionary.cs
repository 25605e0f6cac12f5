/*
 * A dictionary that raises events around additions and reads so that subscribers can inspect,
 * change or veto them. Every Add overload leads into the four-argument Add. That Add passes a
 * DictionaryEventArgs to AddEvent, then stores the key and value as the handler left them, unless
 * Cancel was set. The hiding indexer sends reads through the two-argument indexer, which raises
 * ChangeEvent before returning the value. These members hide the base ones rather than override
 * them, so calls made through a Dictionary or IDictionary reference skip every event.
 */
using System.Collections.Generic;
using System.ComponentModel;
namespace CYBEREL.Common.Lib.Helpers
{
    public class CustomDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
         #region events

        public delegate void AddEventHandler(DictionaryEventArgs pAddEventArgs);
        public delegate void ChangeEventHandler(DictionaryEventArgs pAddEventArgs);

        public event AddEventHandler AddEvent;
        public event ChangeEventHandler ChangeEvent;
        
        #endregion

        #region eventArgs
        /// <summary>
        /// Cancel comes from CancelEventArgs, and Key and Value are settable, so an AddEvent
        /// handler can rewrite the entry or drop it.
        /// </summary>
        public class DictionaryEventArgs : CancelEventArgs
        {
            private TKey _key;
            private TValue _value;
            private object[] _args;
            /// <summary>
            /// argumenty, ktere x posilas (helpery nevyuzivaji, jsou zde kvuli unifikaci)
            /// </summary>
            public object[] Arguments
            {
                get { return _args; }
                set { _args = value; }
            }
            public DictionaryEventArgs(TKey key,TValue value, object[] arguments)
            {
                _key = key;
                _value = value;
                _args = arguments;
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
        #endregion

        #region construtors
        public CustomDictionary()
            : base() { }
        public CustomDictionary(IDictionary<TKey, TValue> dictionary)
            : base(dictionary) { }
        #endregion

        #region this

        public new TValue this[TKey key]
        {
            get
            {
                return this[key, true];
            }
        }
        /// <summary>
        /// Hleda a ridi zda odeslat event 
        /// </summary>
        public TValue this[TKey key,bool callEvent]
        {
            get
            {
                // base[key] is read before any handler runs, so a missing key throws
                // KeyNotFoundException and no event is raised.
                DictionaryEventArgs eventArgs = new DictionaryEventArgs(key, base[key],new object[]{});
                if (ChangeEvent != null)
                    if (callEvent)
                        ChangeEvent(eventArgs);
                // The value is read again from the base, so changes a ChangeEvent handler makes to
                // Value or Cancel have no effect on the result.
                return base[key];
            }
        }
        #endregion
        #region Add override

        new public void Add(TKey pKey, TValue pValue)
        {
            Add(pKey, pValue, true, new object[0]);
        }
        public void Add(TKey pKey, TValue pValue, bool callEvent)
        {
            Add(pKey, pValue, callEvent, new object[0]);
        }
        /// <summary>
        /// A call such as Add(k, v, true) binds to the bool overload, not this one, so a single
        /// bool is never received here as an argument.
        /// </summary>
        public void Add(TKey pKey, TValue pValue, params object[] args)
        {
            Add(pKey, pValue, true, args);
        }
        /// <summary>
        /// Voleni zmeneneo eventu, tady lze i upravit hodnotu pridavaneho radku
        /// </summary>
        /// <param name="pKey">klic pridavaneho radku</param>
        /// <param name="pValue">hodnota pridavaneho radku</param>
        public void Add(TKey pKey, TValue pValue, bool callEvent,params object[] args)
        {
            DictionaryEventArgs eventArgs = new DictionaryEventArgs(pKey, pValue, args);
            if (AddEvent != null)
                if (callEvent)
                    AddEvent(eventArgs);
            // A duplicate key makes base.Add throw ArgumentException, but only after the AddEvent
            // handlers have already run.
            if (!eventArgs.Cancel)
                base.Add(eventArgs.Key, eventArgs.Value);
        }
        #endregion
    }
}
