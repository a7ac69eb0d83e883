/*
 * Provides null-tolerant string helpers as extension methods. Word counting builds on splitting,
 * and the contains checks build on the case-insensitive index search. A null receiver yields -1,
 * false or an empty array rather than an exception.
 */
using System;

namespace ExtensionMethods{
	public static class StringExtensions{
		public static int WordCount(this string str){
			if(str==null){
				return -1;
			}
			// Only the space character separates words and empty pieces are dropped, so "a  b "
			// counts 2 and "" counts 0.
			return str.SplitRemoveEmptyEntries(' ').Length;
		}
		public static bool IgnoreCaseEquals(this string str, string strToCompare){
			if(str==null){
				return false;
			}

			//StringComparison
			//https://msdn.microsoft.com/ja-jp/library/system.stringcomparison(v=vs.110).aspx
			return str.Equals(strToCompare,StringComparison.OrdinalIgnoreCase);
		}
		public static int IgnoreCaseIndexOf(this string str, string strToSearch){
			if(str==null){
				return -1;
			}
			return str.IndexOf(strToSearch,StringComparison.InvariantCultureIgnoreCase);
		}
		public static string[] SplitRemoveEmptyEntries(this string str, params char[] separators) {
			if(str==null){
				return new string[]{};
			}
			return str.Split(separators,StringSplitOptions.RemoveEmptyEntries);
		}
		public static bool IgnoreCaseContains(this string str, params string[] strToSearch){
			if(str==null){
				return false;
			}
			// Every term must be found. The loop keeps scanning after a miss, and an empty term
			// list leaves true.
			bool retFl=true;
			foreach(string search in strToSearch){
				if(str.IgnoreCaseIndexOf(search)<0){
					retFl=false;
				}
			}
			return retFl;
		}
		public static bool IgnoreCaseContains(this string str, string strToSearch){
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
