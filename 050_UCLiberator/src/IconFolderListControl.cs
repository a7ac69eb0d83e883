/*
 * Sorts icon folders by name the way Windows Explorer does, so runs of digits count as numbers.
 * The order can optionally be reversed.
 */
using System.Collections.Generic;

namespace UC_Liberator
{
    public class IconFolderListControl : IComparer<Liberator_IconFolder>
    {
        private bool _reverse;

        [System.Runtime.InteropServices.DllImport("Shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int StrCmpLogicalW(string param1, string param2);

        public IconFolderListControl(bool reverse = false)
        {
            _reverse = reverse;
        }

        public int Compare(Liberator_IconFolder x, Liberator_IconFolder y)
        {
            if (x == null && y == null) return 0;
            if (x == null) return -1;
            if (y == null)
                return 1;
            else
            {
                // StrCmpLogicalW puts "Icons2" before "Icons10", and negating its result reverses
                // the order. Null folders are handled before this point, so they come first in
                // both orders.
                var comp = StrCmpLogicalW(x.Name, y.Name);
                return _reverse ? -comp : comp;
            }
        }
    }
}
