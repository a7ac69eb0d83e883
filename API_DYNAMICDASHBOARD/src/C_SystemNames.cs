using System;
using System.Collections.Generic;
using System.Linq;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_DYNAMIC_DASHBOARD
{
    /// <summary>
    /// The processor, graphics card and memory names that the dashboard and lighting pages draw on
    /// their screens. Compiled into API_DYNAMICDASHBOARD, API_MVISIONDASHBOARD and API_MysticLight.
    /// </summary>
    internal static class C_SystemNames
    {
        /// <summary>
        /// The names (the memory e.g. "DDR5 6000MHz 32GB") from WMI, under RegRoot\LED and the
        /// component's own key (App.CPU_Name, App.VGA_Name, App.DDR_Info); true when the memory was read.
        /// </summary>
        internal static bool Write(string RegRoot, string ComponentName)
        {
            var names = new Dictionary<string, string>
            {
                { "App.CPU_Name", First("SELECT Name FROM Win32_Processor") },
                { "App.VGA_Name", First("SELECT Name FROM Win32_VideoController") },
                { "App.DDR_Info", MemoryInfo() },
            };
            foreach (string path in new[] { RegRoot + @"\LED", @"Component\" + ComponentName })
            {
                foreach (KeyValuePair<string, string> name in names.Where(x => x.Value != ""))
                    C_Registry.SetKeyValue(path, name.Key, name.Value, RegistryValueKind.String);
            }
            return names["App.DDR_Info"] != "";
        }

        private static string First(string Query)
        {
            return EX_WMI.QueryCIMV2(Query).Select(x => Convert.ToString(x.DictData["Name"])?.Trim()).FirstOrDefault(x => !string.IsNullOrEmpty(x)) ?? "";
        }

        private static string MemoryInfo()
        {
            List<Struct_WMIData> modules = EX_WMI.QueryCIMV2("SELECT Capacity, Speed, SMBIOSMemoryType FROM Win32_PhysicalMemory");
            if (modules.Count == 0)
                return "";
            // SMBIOS memory types: 24 DDR3, 26 DDR4, 34 DDR5.
            uint type = Convert.ToUInt32(modules[0].DictData["SMBIOSMemoryType"] ?? 0u);
            string kind = type == 24 ? "DDR3" : type == 26 ? "DDR4" : type == 34 ? "DDR5" : "DDR";
            uint speed = modules.Max(x => Convert.ToUInt32(x.DictData["Speed"] ?? 0u));
            ulong size = (ulong)modules.Sum(x => (decimal)Convert.ToUInt64(x.DictData["Capacity"] ?? 0ul)) >> 30;
            return $"{kind} {speed}MHz {size}GB";
        }
    }
}
