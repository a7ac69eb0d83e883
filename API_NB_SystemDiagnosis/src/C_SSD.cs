using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace API_System_Diagnosis
{
    /// <summary>
    /// One physical drive, as C_Drive (API_System Diagnosis's scan, linked) reads it. The page's
    /// per-drive lists carry a "&lt;kind&gt;_" prefix, SSD or HDD.
    /// </summary>
    internal class C_SSD : C_Drive
    {
        /// <summary>"&lt;kind&gt;_&lt;value&gt;" for each drive, joined by ','; the separator is blanked in the values.</summary>
        internal static string List(IEnumerable<C_SSD> Drives, Func<C_SSD, object> Value)
        {
            return string.Join(",", Drives.Select(x => x.Kind + "_" + Convert.ToString(Value(x), CultureInfo.InvariantCulture).Replace(",", " ")));
        }
    }
}
