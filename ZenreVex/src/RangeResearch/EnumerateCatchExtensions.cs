using System;
using System.Collections.Generic;
using Common;

namespace ZenreVex.RangeResearch
{
    public static class EnumerateCatchExtensions
    {
        /// <summary>
        /// The items of the sequence until it ends or fails: a failure is logged to the session
        /// and ends the sequence there, keeping the items already given.
        /// </summary>
        public static IEnumerable<T> EnumerateCatch<T>(this IEnumerable<T> items, SessionAdvanced log)
        {
            using (IEnumerator<T> enumerator = items.GetEnumerator())
            {
                while (true)
                {
                    bool hasItem;
                    try
                    {
                        hasItem = enumerator.MoveNext();
                    }
                    catch (Exception e)
                    {
                        log.LogException("in EnumerateCatch", e);
                        hasItem = false;
                    }

                    if (!hasItem)
                        yield break;

                    yield return enumerator.Current;
                }
            }
        }
    }
}
