/*
 * Runs an action on each element of a snapshot copy, so the action may change the list without
 * breaking the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvoLin.Client
{
    //Enumerator cannot seem to have elements removed.
    public static class IListExtensions
    {
        public static void ForEach<T>(this IList<T> list, Action<T> func)
        {
            foreach (var item in list.ToList())
            {
                func(item);
            }
        }
    }
}
