/*
 * Finds the first array element that matches a key. The compared value is read through a chain of
 * fields or properties, each step starting from the previous result. The two-parameter class
 * returns the element itself, compared with boxed Equals through Find. The one-parameter class
 * returns the element's index, compared as strings, and turns any exception during the scan into
 * null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CYBEREL.Common.Lib.Helpers
{
    public static class SearchHelper<T, K> where T : class
        where K : IComparable
    {
        /// <summary>
        /// Key.Equals compares boxed values, so the types must match exactly: an int key 5 does not
        /// equal a long field holding 5. A null chain array, or any null entry in it, matches
        /// nothing and gives null.
        /// </summary>
        public static T SearchField(T[] items, K key, params FieldInfo[] field)
        {
            return SearchHelper<T>.Find(items, delegate(T target)
                {
                    if (field == null) return false;
                    object obj = target;
                    foreach (var item in field)
                    {
                        if (item == null) return false;
                        obj = item.GetValue(obj);
                    }
                    return key.Equals(obj);
                });
        }

        public static T SearchProperty(T[] items, K key, params PropertyInfo[] property)
        {
            return SearchHelper<T>.Find(items, delegate(T target)
                {
                    if (property == null) return false;
                    object obj = target;
                    foreach (var item in property)
                    {
                        if (item == null) return false;
                        obj = item.GetValue(obj, null);
                    }
                    return key.Equals(obj);
                });
        }
    }

    public static class SearchHelper<T> where T : class
    {
        /// <summary>
        /// Compares the ToString of the chain's end value with key, case-sensitively. With an empty
        /// chain, the element's own ToString is compared. A null element, or a null value before a
        /// match, throws inside the try and returns null, even if a later element would match.
        /// </summary>
        public static Int32? SearchField(T[] list, string key, params FieldInfo[] field)
        {
            if (field == null)
            {
                return null;
            }
            else
            {
                Int32 index;
                object objField;
                try
                {
                    for (index = 0; index < list.Length; index++)
                    {
                        objField = list[index];
                        foreach (var item in field)
                        {
                            if(item == null) return null;
                            objField = item.GetValue(objField);
                        }
                        if (objField.ToString() == key)
                        {
                            //vraci index
                            return index;
                        }
                    }
                }
                catch 
                {
                    return null;
                }
            }
            //nejsou shody
            return null;
        }

        public static Int32? SearchProperty(T[] list, string key, params PropertyInfo[] property)
        {
            if (property == null)
            {
                return null;
            }
            else
            {
                Int32 index;
                object objProperty;
                try
                {

                    for (index = 0; index < list.Length; index++)
                    {
                        objProperty = list[index];
                        foreach (var item in property)
                        {
                            if (item == null) return null;
                            objProperty = item.GetValue(objProperty, null);
                        }
                        // Both sides are upper-cased with the current culture, so unlike
                        // SearchField this comparison ignores case.
                        if (objProperty.ToString().ToUpper() == key.ToUpper())
                        {
                            //vraci index
                            return index;
                        }
                    }
                }
                catch 
                {
                    return null;
                }
            }
            //nejsou shody
            return null;
        }

        public static T Find(T[] Items, Predicate<T> Match)
        {
            // List.Find returns the first match in array order, or null when none matches.
            List<T> converted = new List<T>(Items);
            return converted.Find(Match);
        }
    }
}
