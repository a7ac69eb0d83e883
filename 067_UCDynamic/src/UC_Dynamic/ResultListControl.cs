/*
 * Orders result item controls by file name using the Windows natural string comparison, so digit
 * runs compare by numeric value and "file2" sorts before "file10".
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows;



namespace QuavaZa
{
    public class ResultListControl : IComparer<Helper.ResultItemUserControl>
    {
        [DllImport("Shlwapi.dll", CharSet = CharSet.Unicode)]
        static extern int StrCmpLogicalW(string param1, string param2);
		
        public int Compare(Helper.ResultItemUserControl x, Helper.ResultItemUserControl y)
        {
            // Two nulls are equal, and a lone null sorts before any item.
            if (x == null && y == null)
                return 0;
            else if (x == null)
                return -1;
            else if (y == null)
                return 1;
            else
                return StrCmpLogicalW(x.FileName, y.FileName);
        }
    }
}
