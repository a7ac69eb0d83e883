using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ALRODEX_Manager;
using CS_CommonAPI;
using cfos_obj;
using Microsoft.Win32;

namespace API_LAN_Manager
{
    /// <summary>
    /// The per-program settings of the application page: kept as the page reads them back
    /// (the "Json" key of section [App] of profile_json.cfg in the LAN manager's Profile folder, a
    /// list of ProfileJson), the upload limits handed to the traffic-shaping service, and each
    /// change announced by setting Component\LAN Manager\NetTraffic LoadFile to 1, which the page
    /// watches to reload the file.
    /// </summary>
    internal static class C_LanProfile
    {
        internal const string RegPath_NetTraffic = @"Component\LAN Manager\NetTraffic";
        internal const string RegName_LoadFile = "LoadFile";

        /// <summary>The priority that stands for "automatic" (the page's last choice).</summary>
        private const int DSCP_Auto = -1;

        internal static string ProfilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "PELRAVEL", "PELRAVEL Center", "LAN Manager", "Profile", "profile_json.cfg");

        private static readonly object Locker = new object();

        /// <summary>
        /// One NetQos text: "Reset"; "name,DSCP" (-1 automatic); "name,TxLimit,bits per second"
        /// ("name,TxLimit," lifts the limit).
        /// </summary>
        internal static void SetQos(string Text)
        {
            lock (Locker)
            {
                List<ProfileJson> rules = Load();
                string[] parts = Text.Split(',');
                if (Text == "Reset")
                {
                    foreach (ProfileJson rule in rules.Where(r => r.bSpeed))
                        Shaping().c_remove_class_filter_limit(cfos.cTX, cfos.cType_PROG, rule.appPathName);
                    rules.Clear();
                }
                else if (parts.Length == 3 && parts[1] == "TxLimit" && parts[0] != "")
                {
                    ProfileJson rule = Rule(rules, parts[0]);
                    ulong limit;
                    rule.bSpeed = ulong.TryParse(parts[2], out limit);
                    rule.throttleRateActionBitsPerSecond = rule.bSpeed ? limit : 0;
                    if (rule.bSpeed)
                        Shaping().c_add_class_filter_limit(cfos.cTX, cfos.cType_PROG, rule.appPathName, (long)(limit / 8));
                    else
                        Shaping().c_remove_class_filter_limit(cfos.cTX, cfos.cType_PROG, rule.appPathName);
                }
                else if (parts.Length == 2 && parts[0] != "" && int.TryParse(parts[1], out int dscp))
                {
                    ProfileJson rule = Rule(rules, parts[0]);
                    rule.bAuto = dscp == DSCP_Auto;
                    rule.bDSCP = dscp > 0;
                    rule.dscpAction = dscp;
                }
                else
                {
                    C_Log.Print("LAN Manager: NetQos not understood: " + Text);
                    return;
                }
                Save(rules);
            }
        }

        /// <summary>Every program of the profile and every one now on the network set to automatic.</summary>
        internal static void SetAllAuto(IEnumerable<string> Programs)
        {
            lock (Locker)
            {
                List<ProfileJson> rules = Load();
                foreach (string name in Programs)
                    Rule(rules, name);
                foreach (ProfileJson rule in rules)
                {
                    rule.bAuto = true;
                    rule.bDSCP = false;
                    rule.dscpAction = DSCP_Auto;
                }
                Save(rules);
            }
        }

        private static ProfileJson Rule(List<ProfileJson> Rules, string Name)
        {
            ProfileJson rule = Rules.FirstOrDefault(r => string.Equals(r.appPathName, Name, StringComparison.OrdinalIgnoreCase));
            if (rule == null)
            {
                rule = new ProfileJson { appPathName = Name };
                Rules.Add(rule);
            }
            return rule;
        }

        /// <summary>The service's program settings; its transport is a stand-in that refuses.</summary>
        private static cfos_setting Shaping() => new cfos_setting();

        internal static List<ProfileJson> Load()
        {
            try
            {
                string line = File.ReadAllLines(ProfilePath).FirstOrDefault(l => l.StartsWith("Json="));
                return line == null ? new List<ProfileJson>() : EX_JSON.JSONDeSerializer<List<ProfileJson>>(line.Substring(5)) ?? new List<ProfileJson>();
            }
            catch (Exception)
            {
                return new List<ProfileJson>();
            }
        }

        private static void Save(List<ProfileJson> Rules)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ProfilePath));
            File.WriteAllText(ProfilePath, "[App]\r\nJson=" + EX_JSON.JSONSerializer(Rules) + "\r\n");
            // The page reloads on a change of the value that leaves it at 1.
            C_Registry.SetKeyValue(RegPath_NetTraffic, RegName_LoadFile, 0, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(RegPath_NetTraffic, RegName_LoadFile, 1, RegistryValueKind.DWord);
        }
    }
}
