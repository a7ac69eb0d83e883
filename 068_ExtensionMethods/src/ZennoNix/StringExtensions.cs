/*
 * Gives the same null-tolerant string helpers as assembly-internal extension methods, with word
 * counting built on splitting and the contains checks built on the invariant-culture
 * case-insensitive index search.
 */
using System;

namespace ZennoNix{
	static class StringExtensions{
		internal static int WordCount(this string str){
			if(str==null){
				return -1;
			}
			return str.SplitRemoveEmptyEntries(' ').Length;
		}
		internal static bool IgnoreCaseEquals(this string str, string strToCompare){
			if(str==null){
				return false;
			}

			//StringComparison
			//https://msdn.microsoft.com/ja-jp/library/system.stringcomparison(v=vs.110).aspx
			return str.Equals(strToCompare,StringComparison.OrdinalIgnoreCase);
		}
		internal static int IgnoreCaseIndexOf(this string str, string strToSearch){
			if(str==null){
				return -1;
			}
			// Matching uses invariant-culture rules while IgnoreCaseEquals uses ordinal ones, so
			// the two can disagree on some characters; an empty search string matches at index 0.
			return str.IndexOf(strToSearch,StringComparison.InvariantCultureIgnoreCase);
		}
		internal static string[] SplitRemoveEmptyEntries(this string str, params char[] separators) {
			if(str==null){
				return new string[]{};
			}
			return str.Split(separators,StringSplitOptions.RemoveEmptyEntries);
		}
		/// <summary>
		/// Returns true only when every term occurs; an empty array gives true.
		/// </summary>
		internal static bool IgnoreCaseContains(this string str, string[] strToSearch){
			if(str==null){
				return false;
			}
			bool retFl=true;
			foreach(string search in strToSearch){
				if(str.IgnoreCaseIndexOf(search)<0){
					retFl=false;
				}
			}
			return retFl;
		}
		internal static bool IgnoreCaseContains(this string str, string strToSearch){
			if(str==null){
				return false;
			}
			if(str.IgnoreCaseIndexOf(strToSearch)>=0){
				return true;
			}
			return false;
		}
	}
}
