/*
 * Null-tolerant string helpers: a null receiver yields -1, false or an empty array instead of
 * throwing, while null arguments are passed straight on to the framework methods.
 */
using System;

namespace NB_Support
{
    public static class StringExtensions
    {
        public static int WordCount(this string str)
        {
            if (str == null)
                return - 1;

            // Counts runs of non-space text; for example, " two  words " gives 2. Tabs and line
            // breaks are not separators.
            return str.SplitRemoveEmptyEntries(' ').Length;
        }

        public static bool IgnoreCaseEquals(this string str, string strToCompare)
        {
            if (str == null)
                return false;

            return str.Equals(strToCompare, StringComparison.OrdinalIgnoreCase);
        }

        public static int IgnoreCaseIndexOf(this string str, string strToSearch)
        {
            if (str == null)
                return -1;

            // Uses an invariant-culture comparison, unlike the ordinal comparison in
            // IgnoreCaseEquals, so the two helpers can disagree on culture-sensitive characters.
            return str.IndexOf(strToSearch, StringComparison.InvariantCultureIgnoreCase);
        }

        public static string[] SplitRemoveEmptyEntries(this string str, params char[] separators)
        {
            if (str == null)
                return new string[0];

            return str.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Returns true only when every entry is found, and an empty array returns true. The loop
        /// keeps checking after a miss.
        /// </summary>
        public static bool IgnoreCaseContains(this string str, string[] strToSearch)
        {
            if (str == null)
                return false;
            
            bool IsStringValuesFind = true;

            foreach (string value in strToSearch)
            {
                if (str.IgnoreCaseIndexOf(value) < 0)
                    IsStringValuesFind = false;    
            }

            return IsStringValuesFind;
        }

        public static bool IgnoreCaseContains(this string str, string strToSearch)
        {
            if(str == null)
                return false;

            if (str.IgnoreCaseIndexOf(strToSearch) >= 0)
                return true;

            return false;
        }
    }
}
