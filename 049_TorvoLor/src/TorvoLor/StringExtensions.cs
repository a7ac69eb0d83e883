using System;

namespace TorvoLor
{
    /// <summary>
    /// String Extension Class
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Return the WordCount in sentence
        /// </summary>
        /// <param name="str">sentence</param>
        /// <returns></returns>
        public static int WordCount(this string str)
        {
            // Null gives -1 so it stays distinct from an empty string's 0. Only spaces separate
            // words: "  a  b " counts 2, "a\tb" counts 1.
            if (str == null) return -1;
            return str.SplitRemoveEmptyEntries(' ').Length;
        }

        /// <summary>
        /// String.Equals with Ignore Case
        /// </summary>
        /// <param name="str"></param>
        /// <param name="strToCompare"></param>
        /// <returns></returns>
        public static bool IgnoreCaseEquals(this string str, string strToCompare)
        {
            // Null on the left is always false, even when strToCompare is also null. Comparison is
            // ordinal, unlike IgnoreCaseIndexOf.
            if (str == null) return false;

            return str.Equals(strToCompare, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// string.IndexOf with Ignore Case
        /// </summary>
        /// <param name="str"></param>
        /// <param name="strToSearch"></param>
        /// <returns></returns>
        public static int IgnoreCaseIndexOf(this string str,string strToSearch)
        {
            if (str == null) return -1;

            return str.IndexOf(strToSearch, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// String.Split with Remove Empty Entries
        /// </summary>
        /// <param name="str"></param>
        /// <param name="separators"></param>
        /// <returns></returns>
        public static string[] SplitRemoveEmptyEntries(this string str, params char[] separators)
        {
            // Returns an empty array, never null. With no separators given, String.Split splits on
            // whitespace.
            if (str == null) return new string[] { };

            return str.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        }
        /// <summary>
        /// String.Contains with Ignore Case
        /// </summary>
        /// <param name="str"></param>
        /// <param name="strToSearch"></param>
        /// <returns></returns>
        public static bool IgnoreCaseContains(this string str, string[] strToSearch)
        {
            if (str == null) return false;

            // True only if every term is found. An empty array yields true.
            bool bContain = true;

            foreach (var item in strToSearch)
            {
                if (str.IgnoreCaseIndexOf(item) < 0)
                {
                    bContain = false;
                }
            }

            return bContain;
        }
        /// <summary>
        /// String.Contains with Ignore Case
        /// </summary>
        /// <param name="str"></param>
        /// <param name="strToSearch"></param>
        /// <returns></returns>
        public static bool IgnoreCaseContains(this string str, string strToSearch)
        {


            if (str == null) return false;

            // An empty strToSearch matches at index 0, so this returns true.
            if (str.IgnoreCaseIndexOf(strToSearch) < 0)
            {
                return false;
            }

            return true;
        }

    }
}
