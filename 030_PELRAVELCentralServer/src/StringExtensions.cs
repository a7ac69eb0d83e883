using System;

namespace PELRAVEL.CentralServer
{
    /// <summary>
    /// String Extension Methods.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Convert version string to integer array. Example : Assuming that 'this' is "1.2.3", returns [ 1, 2,3, 0 ]
        /// </summary>
        /// <param name="VersionStr">
        /// Ex : "1.2.3"
        /// </param>
        public static Int32[] ToIntVer(this string VersionStr)
        {
            // Four slots are always returned, so callers can index [0] to [3] without a length
            // check; missing segments stay 0.
            Int32[] Ints = new Int32[4];
            if (!string.IsNullOrEmpty(VersionStr))
            {
                // Any non-numeric segment, or more than four segments, resets the whole result to
                // zeros instead of returning a partial version. For example, "1.x.3" and
                // "1.2.3.4.5" both give [0, 0, 0, 0].
                try
                {
                    string[] Segs = VersionStr.Split(new char[] { '.' });
                    for (int i = 0; i < Segs.Length; i++)
                    {
                        // Convert.ToInt32 accepts surrounding whitespace, so "1. 2" reads as [1,
                        // 2, 0, 0].
                        Ints[i] = Convert.ToInt32(Segs[i]);
                    }
                }
                catch
                {
                    Ints = new Int32[4];
                }
            }
            return Ints;
        }

        /// <summary>
        /// Returns Total word count in a string.
        /// </summary>
        /// <param name="str">String to count the words</param>
        /// <returns>Returns the total number of words in the specified string.</returns>
        public static int WordCount(this string str)
        {
            // Runs of spaces count as one separator, so "a  b " gives 2. Only the space character
            // separates words; tabs and newlines do not.
            var sr = str.SplitRemoveEmptyEntries(' ');
            return sr.Length;
        }

        /// <summary>
        /// Determines whether the specified System.String object is equal to another
        /// specified System.String object. The comparison is case-insensitive.
        /// </summary>        
        /// <param name="str">        
        /// The string being compared.        
        /// </param>        
        /// <param name="strToCompare">        
        ///     The string comparing to <c cref="str">this</c>.        
        /// </param>        
        /// <returns>        
        ///     <c cref="true">True</c> if the value of the <c cref="strToCompare">strToCompare</c>        
        ///     parameter is equal to the <c cref="str">this</c>        
        ///     parameter otherwise, <c cref="false">False</c>.
        /// </returns>
        public static bool IgnoreCaseEquals(this string str, string strToCompare)
        {
            // Ordinal comparison, so the result does not depend on the current culture.
            return str.Equals(strToCompare, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reports the zero-based index of the first occurrence of the specified
        /// <seealso cref="string"/> within this instance. The search is
        /// case-insensitive and uses the invariant culture for comparison.
        /// </summary>
        /// <param name="str">The string to search inside.</param>
        /// <param name="strToSearch">The string to seek.</param>
        /// <returns>
        /// The zero-based index position of the value parameter if that string is found, or -1 if it is not. 
        /// </returns>
        public static int IgnoreCaseIndexOf(this string str, string strToSearch)
        {                     
            // Unlike IgnoreCaseEquals, this uses invariant-culture rules rather than ordinal ones.
            return str.IndexOf(strToSearch, StringComparison.InvariantCultureIgnoreCase)                                    ;
        }

        public static string[] SplitRemoveEmptyEntries(this string str, params char[] separators)
        {
            return str.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Reports if the string contains every one of the specified strings.
        /// </summary>
        /// <param name="str">The string to search inside.</param>
        /// <param name="strToSearch">The strings to seek.</param>
        /// <returns>
        /// True if all of the specified strings are found.
        /// </returns>
        public static bool IgnoreCaseContains(this string str, string[] strToSearch)
        {
            // An empty strToSearch array yields true, because no term can fail.
            bool IsContains = true;
            // The terms may appear in any order and may overlap. {"Xeon", "E-2276M"} matches
            // "Intel(R) Xeon(R) E-2276M".
            foreach (var checkStr in strToSearch)
            {
                if (IgnoreCaseIndexOf(str, checkStr) < 0)
                {
                    IsContains = false;
                }                
            }
            return IsContains;
        }
    }
}
