using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using CS_CommonAPI;

namespace API_WiFi_Analysis
{
    /// <summary>
    /// The answer to the Wi-Fi pages' "Display6E_Button" question (011 and 035 ask it): the
    /// interface GUIDs, braced and joined by '_', of the Wi-Fi adapters whose driver names the
    /// 6 GHz band, or "null" when none does. Read from netsh: "wlan show interfaces" gives the
    /// adapters' GUIDs and "wlan show drivers" their supported bands, both in the order of the
    /// Native Wifi API's interface list; only the GUIDs and the band names are read, so the
    /// labels' language does not matter. Compiled into API_LAN Manager too.
    /// </summary>
    internal static class C_Wifi6E
    {
        internal const string Command = "Display6E_Button";

        private static readonly Regex GuidPattern = new Regex(@"[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12}");

        internal static string Answer()
        {
            List<string> guids = GuidPattern.Matches(Netsh("wlan show interfaces")).Cast<Match>().Select(m => m.Value).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            List<string> drivers = DriverBlocks(Netsh("wlan show drivers"));
            var found = new List<string>();
            for (int i = 0; i < guids.Count && i < drivers.Count; i++)
            {
                if (Regex.IsMatch(drivers[i], @"(^|\s)6\s?GHz", RegexOptions.Multiline))
                    found.Add("{" + guids[i] + "}");
            }
            return found.Count == 0 ? "null" : string.Join("_", found);
        }

        /// <summary>
        /// One block an adapter: each starts at an unindented "name: value" line (its interface
        /// name); the driver's own lines are indented.
        /// </summary>
        private static List<string> DriverBlocks(string Output)
        {
            var blocks = new List<string>();
            foreach (string line in Output.Split('\n'))
            {
                if (line.Length > 0 && !char.IsWhiteSpace(line[0]) && line.Contains(":"))
                    blocks.Add("");
                else if (blocks.Count > 0)
                    blocks[blocks.Count - 1] += line + "\n";
            }
            return blocks;
        }

        private static string Netsh(string Arguments)
        {
            try
            {
                var info = new ProcessStartInfo("netsh", Arguments)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                };
                using (Process process = Process.Start(info))
                {
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit(10000);
                    return output;
                }
            }
            catch (Exception e)
            {
                C_Log.Print("netsh " + Arguments + ": " + e.Message);
                return "";
            }
        }
    }
}
