/*
 * Plain data shapes with no logic: a root object holds a version string, a list of MB_Data
 * entries, and a FullSpeedLimitsMBlist string array; each MB_Data entry is a PCI and a STYLE
 * string.
 */
using System.Collections.Generic;
using System.Media;
using System.Runtime.Serialization.Json;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace ALRODEX_Manager
{
    public class LANManagerData
    {
        //版本號
        public string VERSION { get; set; }

        //清單
        public List<MB_Data> LIST { get; set; }

        public string[] FullSpeedLimitsMBlist { get; set; }
    }

    public class MB_Data
    {
        public string PCI { get; set; }

        public string STYLE { get; set; }
    }
}
