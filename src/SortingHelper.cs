/*
 * Sorts a list in place with insertion sort, using the order given by the caller's comparison.
 */
using System;
using System.Collections.Generic;

namespace CYBEREL.Common.Lib.Helpers
{
    public class SortingHelper
    {
        public static void InsertionSort<T>(IList<T> list, Comparison<T> comparison)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            } 
            if (comparison == null)
            { 
                throw new ArgumentNullException("comparison");
            }
            int count = list.Count;
            for (int i = 1; i < count; i++)
            {
                T key = list[i];
                int j = i - 1;
                // The strict > 0 keeps equal items in their order. For [3,1,2]: key 1 shifts 3
                // right, giving [1,3,2]; then key 2 shifts 3, giving [1,2,3].
                while (j >= 0 && comparison(list[j], key) > 0)
                {
                    list[j + 1] = list[j];
                    j--;
                }
                list[j + 1] = key;
            }
        } 
    }
}
