using System;
using System.Collections.Generic;

namespace LocksmithBusinessLogic.ReportMgmt
{
    /// <summary>
    /// Orders access-control list keys of the form "Name-n" (IpAddress-1, MacAddress-1, ...) by
    /// name and then by the number n, so that entries with the same number line up.
    /// </summary>
    public class ACLDictionaryCompare<T> : IComparer<T>
    {
        public int Compare(T x, T y)
        {
            string[] left = x.ToString().Split('-');
            string[] right = y.ToString().Split('-');
            int result = string.CompareOrdinal(left[0], right[0]);
            int leftNumber, rightNumber;
            if (result == 0 && left.Length > 1 && right.Length > 1 && int.TryParse(left[1], out leftNumber) && int.TryParse(right[1], out rightNumber))
            {
                result = leftNumber.CompareTo(rightNumber);
            }
            return result == 0 ? string.CompareOrdinal(x.ToString(), y.ToString()) : result;
        }
    }
}
