/*
 * Sorts strings in descending order by negating CompareTo, so "b" comes before "a".
 */
using System;
using System.Collections.Generic;

namespace SyraVo
{
    public class VrbStringComparer : IComparer<string>
    {
        #region IComparer<string> Members

        public int Compare(string x, string y)
        {
            return -x.CompareTo(y);
        }

        #endregion
    }
}
