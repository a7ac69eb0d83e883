using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace API_System_Diagnosis
{
    /// <summary>
    /// The machine's physical disks, as C_Drive scans them. Each disk's values go to the page with a
    /// four-character kind prefix, "SSD_", "HDD_" or, for a RAID volume, "RAD_" (the page takes a kind
    /// beginning with "R" for RAID and reads its size from the storage report).
    /// </summary>
    internal class C_Disk : C_Drive
    {
        internal string Prefix
        {
            get { return Kind + "_"; }
        }

        internal double UsedMB
        {
            get { return Math.Max(0, TotalMB - FreeMB); }
        }

        /// <summary>Each volume's free space counts in whole MB.</summary>
        protected override double VolumeMB(double Bytes)
        {
            return Math.Round(Bytes / 1048576);
        }

        /// <summary>The disks as C_Drive scans them; a RAID volume (bus type 8) is of kind "RAD".</summary>
        internal static List<C_Disk> Scan()
        {
            List<C_Disk> Disks = Scan<C_Disk>();
            foreach (C_Disk Disk in Disks.Where(x => x.BusType == 8))
            {
                Disk.Kind = "RAD";
            }
            return Disks;
        }

        /// <summary>
        /// "&lt;prefix&gt;&lt;value&gt;," for each disk, the form of the page's per-disk lists; the
        /// separators are blanked in the values.
        /// </summary>
        internal static string List(IEnumerable<C_Disk> Disks, Func<C_Disk, object> Value)
        {
            return string.Concat(Disks.Select(x => x.Prefix + Convert.ToString(Value(x), CultureInfo.InvariantCulture).Replace(",", " ").Replace(";", " ") + ","));
        }
    }
}
