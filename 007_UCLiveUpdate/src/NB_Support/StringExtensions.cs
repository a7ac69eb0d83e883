/*
 * Provides string helpers for word counting, case-insensitive comparison and search, splitting
 * without empty entries, and regex replacement. Every helper except RegexReplace returns a fixed
 * result for a null receiver instead of throwing: -1, false or an empty array.
 */
using System;
using System.Text.RegularExpressions;

namespace NB_Support
{
    public static class StringExtensions
    {
        public static int WordCount(this string str)
        {
            if (str == null) return -1;
            // Only spaces separate words, so "a  b\tc" counts as 2.
            return SplitRemoveEmptyEntries(str, ' ').Length;
        }
        public static bool IgnoreCaseEquals(this string str, string strToCompare)
        {
            if (str == null) return false;
            return str.Equals(strToCompare, StringComparison.OrdinalIgnoreCase);
        }
        public static int IgnoreCaseIndexOf(this string str, string strToSearch)
        {
            if (str == null) return -1;
            // This uses culture-invariant comparison, unlike the ordinal IgnoreCaseEquals, so some
            // characters can compare differently between the two.
            return str.IndexOf(strToSearch, StringComparison.InvariantCultureIgnoreCase);
        }
        public static string[] SplitRemoveEmptyEntries(this string str, params char[] separators)
        {
            // Array will be empty if string is null
            if (str == null) return new string[] { };
            return str.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        }
        public static bool IgnoreCaseContains(this string str, string[] strToSearch)
        {
            if (str == null) return false;
            var contain = true;
            // Every term must occur for the result to be true, and an empty array yields true. The
            // loop keeps checking after the first miss.
            foreach (var i in strToSearch)
            {
                if (str.IgnoreCaseIndexOf(i) < 0)
                {
                    contain = false;
                }
            }
            return contain;
        }
        public static bool IgnoreCaseContains(this string str, string strToSearch)
        {
            if (str == null) return false;
            if (str.IgnoreCaseIndexOf(strToSearch) >= 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The default ignores case; pass other options to change that.
        /// </summary>
        public static string RegexReplace(this string str, string pattern, string replacement, RegexOptions opt = RegexOptions.IgnoreCase)
        {
            return Regex.Replace(str, pattern, replacement, opt);
        }

    }
}
