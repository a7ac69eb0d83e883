/*
 * String helpers for case-insensitive comparison and search, splitting, word counting and regex
 * replacement. On a null receiver, most of them return false, -1 or an empty array instead of
 * throwing.
 */
using System;
using System.Text.RegularExpressions;

namespace API_Live_Update
{
	public static class StringExtensions
	{
		public static int WordCount(this String str)
		{
			if(str == null)
				return -1;
			// Splits only on spaces and drops empty pieces, so "  a  b " counts 2; tabs and
			// newlines do not separate words.
			return str.SplitRemoveEmptyEntries(' ').Length;
		}

		public static bool IgnoreCaseEquals(this String str, String strToCompare)
		{
			if(str == null)
				return false;
			return str.Equals(strToCompare, StringComparison.OrdinalIgnoreCase);
		}

		public static int IgnoreCaseIndexOf(this String str, String strToSearch)
		{
			if(str == null)
				return -1;
			// Compares with the invariant culture, unlike the ordinal IgnoreCaseEquals; an empty
			// search string matches at index 0.
			return str.IndexOf(strToSearch, StringComparison.InvariantCultureIgnoreCase);
		}

		public static string[] SplitRemoveEmptyEntries(this String str, params char[] separators)
		{
			if(str == null)
				return new string[] {};

			return str.Split(separators, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// Returns true only when every string in the array occurs in str, and an empty array gives
		/// true. A search that throws, such as one for a null element, is shown as debug output and
		/// leaves the result unchanged.
		/// </summary>
		public static bool IgnoreCaseContains(this String str, String[] strToSearch)
		{
			if(str == null)
				return false;

			Boolean pass = true;
			foreach(string s in strToSearch) {
				try {
					if(str.IgnoreCaseIndexOf(s) >= 0)
						continue;
					else {
						pass = false;
						continue;
					}
				} catch (Exception e) {
					Helpers.ShowDebug(e.Message, false);
				}
			}
			return pass;
		}

		public static bool IgnoreCaseContains(this String str, String strToSearch)
		{
			if(str == null)
				return false;

			if(str.IgnoreCaseIndexOf(strToSearch) >= 0)
				return true;

			return false;
		}

		public static string RegexReplace(this String str, string pattern, string replacement, RegexOptions opts = RegexOptions.IgnoreCase)
		{
			return Regex.Replace(str, pattern, replacement, RegexOptions.IgnoreCase);
		}
	}
}
