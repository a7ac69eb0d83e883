using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using Microsoft.Win32;

namespace Overwolf_PELRAVEL_companion
{
    /// <summary>
    /// The games, matches and clips the companion app has recorded. The companion's service keeps
    /// them in a JSON file, game ID to match ID to match, in the order recorded; the registry value
    /// MatchList under &lt;root&gt;\Component\Game Highlights\Service names that file. Times in
    /// the file are UTC and are read as local time.
    /// </summary>
    public class OverwolfObj
    {
        private readonly string sServiceRegPath;

        public Dictionary<string, Dictionary<string, OverwolfGameMatch>> dOverwolfGameMatchList = new Dictionary<string, Dictionary<string, OverwolfGameMatch>>();

        public OverwolfObj(string sRegRoot)
        {
            sServiceRegPath = sRegRoot + "\\Component\\Game Highlights\\Service";
            updateOverwolfGameMatchList();
        }

        /// <summary>
        /// Reads the list again; a missing or unreadable file leaves it empty.
        /// </summary>
        public void updateOverwolfGameMatchList()
        {
            Dictionary<string, Dictionary<string, OverwolfGameMatch>> list = null;
            try
            {
                using (RegistryKey rootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey key = rootKey.OpenSubKey(sServiceRegPath))
                {
                    string sFile = key?.GetValue("MatchList") as string;
                    if (!string.IsNullOrEmpty(sFile) && File.Exists(sFile))
                    {
                        list = new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<Dictionary<string, Dictionary<string, OverwolfGameMatch>>>(File.ReadAllText(sFile));
                        foreach (OverwolfGameMatch match in list.Values.SelectMany(matches => matches.Values))
                        {
                            match.match_start_time = match.match_start_time.ToLocalTime();
                            match.match_end_time = match.match_end_time.ToLocalTime();
                        }
                    }
                }
            }
            catch (Exception)
            {
                list = null;
            }
            dOverwolfGameMatchList = list ?? new Dictionary<string, Dictionary<string, OverwolfGameMatch>>();
        }

        public static string JavaScriptSerialize<T>(T obj)
        {
            return new JavaScriptSerializer().Serialize(obj);
        }
    }
}
