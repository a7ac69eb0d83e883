/*
 * Adds two string helpers for version strings. ToIntVer turns a dotted version into four integers,
 * and CompareVersion orders two versions using System.Version.
 */
using System;

namespace UC_Utility
{
    public static class StringExtensions
    {
        /// <summary>
        /// Returns four parts with missing ones left at 0, so "3.2023.412" gives [3,2023,412,0].
        /// Null, empty, non-numeric input, or more than four parts (an index overflow, caught) all
        /// give [0,0,0,0].
        /// </summary>
        public static int[] ToIntVer(this string VersionStr)
        {
            int[] Result = new int[4];
            if (!string.IsNullOrEmpty(VersionStr))
            {
                try
                {
                    string[] items = VersionStr.Split('.');
                    for (int i = 0; i < items.Length; i++)
                    {
                        Result[i] = Convert.ToInt32(items[i]);
                    }
                }
                catch
                {
                    Result = new int[4];
                }
            }
            return Result;
        }

        /// <summary>
        /// Returns a negative number, zero or a positive number, like CompareTo. System.Version
        /// throws for null, a single part or malformed text, and ranks "1.2" below "1.2.0" because
        /// an undefined part sorts lower than zero.
        /// </summary>
        public static int CompareVersion(this string Ver_1, string Ver_2)
        {
            Version v1 = new Version(Ver_1);
            Version v2 = new Version(Ver_2);
            return v1.CompareTo(v2);
        }
    }
}
