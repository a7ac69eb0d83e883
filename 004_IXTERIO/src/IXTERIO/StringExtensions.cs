/*
 * Null-tolerant string helpers for counting words, comparing and searching without regard to case,
 * and replacing by regex. A null receiver returns a sentinel (-1, false or an empty array) instead
 * of calling into null. WordCount builds on SplitRemoveEmptyEntries, and both IgnoreCaseContains
 * overloads build on IgnoreCaseIndexOf.
 */
using System.Text.RegularExpressions;

namespace IXTERIO
{
    public static class StringExtensions
    {
        public static int WordCount(this string str)
        {
            if (str == null)
            {
                return -1;
            }

            // Only spaces separate words, and runs of spaces produce no empty entries, so "a  b "
            // counts 2; tabs and newlines do not split words.
            return str.SplitRemoveEmptyEntries(' ').Length;
        }

        public static bool IgnoreCaseEquals(this string str, string strToCompare)
        {
            if (str == null)
            {
                return false;
            }

            return str.Equals(strToCompare, System.StringComparison.OrdinalIgnoreCase);
        }

        public static int IgnoreCaseIndexOf(this string str, string strToSearch)
        {
            if (str == null)
            {
                return -1;
            }

            // This uses invariant-culture matching, while IgnoreCaseEquals compares ordinally.
            return str.IndexOf(strToSearch, System.StringComparison.InvariantCultureIgnoreCase);
        }

        public static string[] SplitRemoveEmptyEntries(this string str, params char[] separators)
        {
            if (str == null)
            {
                return new string[0];
            }

            return str.Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
        }

        public static bool IgnoreCaseContains(this string str, string[] strToSearch)
        {
            if (str == null)
            {
                return false;
            }

            var exist = true;

            // Every target must occur. The loop keeps going after a miss, but the result stays
            // false, and an empty array returns true.
            foreach (var target in strToSearch)
            {
                if (str.IgnoreCaseIndexOf(target) < 0)
                {
                    exist = false;
                }
            }

            return exist;

        }


        public static bool IgnoreCaseContains(this string str, string strToSearch)
        {
            if (str == null)
            {
                return false;
            }

            if (str.IgnoreCaseIndexOf(strToSearch) >= 0)
            {
                return true;
            }

            return false;

        }


        public static string RegexReplace(this string str, string pattern, string replacement, RegexOptions opt = RegexOptions.IgnoreCase)
        {
            // Case is ignored unless the caller passes other options.
            return Regex.Replace(str, pattern, replacement, opt);
        }

    }
}
