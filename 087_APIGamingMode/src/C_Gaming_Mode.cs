using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using API_Base_Module;
using CS_CommonAPI;
using Microsoft.Win32;
using UC_Base_Module;

namespace API_Gaming_Mode
{
    /// <summary>
    /// The gaming page's game list (060, and 077's shortcuts), as the notebook base module keeps
    /// 094's: the online list (Data\GameData.dat under the suite folder) with each game marked
    /// installed when one of its entries' uninstall key leads to its file, the user's own games by
    /// path, and the choices kept under Component\Gaming Mode\GameData ("GameData" as JSON, and
    /// "Enabled", which the page watches).
    /// </summary>
    internal static class C_Gaming_Mode
    {
        private const string RegPath = @"Component\Gaming Mode\GameData";

        /// <summary>{00 04} (and 039's and 023's {00 01}): the whole list as the page parses it (UTF-8 JSON).</summary>
        internal static byte[] GetAllData()
        {
            return Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(Load()));
        }

        /// <summary>{00 02}+JSON: the page's edited list, stored with each game's installed state checked again.</summary>
        internal static byte[] SetData(string Data)
        {
            Online_GameData data = EX_JSON.JSONDeSerializer<Online_GameData>(Data);
            if (data == null || data.List_GameData == null)
            {
                return Encoding.ASCII.GetBytes("0");
            }
            Save(data);
            return Encoding.ASCII.GetBytes("1");
        }

        /// <summary>
        /// {00 03}+"Add,&lt;path&gt;" or "Delete,&lt;path&gt;": a user's game added or removed by its
        /// program path; 0x80 when the list changed (the page shows it again), 0x01 when it already
        /// held (or lacked) that game.
        /// </summary>
        internal static byte[] SetUserData(string Data)
        {
            int comma = Data.IndexOf(',');
            string action = comma < 0 ? Data : Data.Substring(0, comma);
            string path = comma < 0 ? "" : Data.Substring(comma + 1);
            Online_GameData list = Load();
            GameData found = list.List_GameData.FirstOrDefault(g => string.Equals(g.FullPath, path, StringComparison.OrdinalIgnoreCase));
            if (path.Length == 0 || (action == "Add") == (found != null))
            {
                return new byte[] { 0x01 };
            }
            if (action == "Add")
            {
                list.List_GameData.Add(C_UserGame.Create(path, list.List_Option.Count));
            }
            else
            {
                list.List_GameData.Remove(found);
            }
            Save(list);
            return new byte[] { 0x80 };
        }

        /// <summary>
        /// The online games, then the user's games and the choices as stored; each one's installed
        /// state as it is now.
        /// </summary>
        private static Online_GameData Load()
        {
            Online_GameData stored = EX_JSON.JSONDeSerializer<Online_GameData>(C_Registry.GetKeyValue(RegPath, "GameData"));
            GameDataV4 online = EX_JSON.JSONDeSerializer<GameDataV4>(C_File.GetFileContent(DataCenter.PlatformInfo.Path_Root + @"Data\GameData.dat"));
            var list = new Online_GameData
            {
                Enabled = stored != null && stored.Enabled,
                List_DefaultIcon = online?.List_DefaultIcon ?? stored?.List_DefaultIcon ?? new List<string>(),
                List_Option = online?.List_Option ?? stored?.List_Option ?? new List<CommonDefine>(),
                List_GameData = new List<GameData>()
            };
            foreach (GameDataV4.GameData_Main main in online?.List_GameData ?? new List<GameDataV4.GameData_Main>())
            {
                GameData saved = stored?.List_GameData?.FirstOrDefault(g => g.GUID == main.GUID);
                GameDataV4.GameData_Main.GameData_Sub entry = C_InstalledGame.FirstInstalled(main.List_GameData_Sub, e => e.RegName, e => e.File, out string fullPath)
                    ?? main.List_GameData_Sub?.FirstOrDefault() ?? new GameDataV4.GameData_Main.GameData_Sub();
                list.List_GameData.Add(new GameData
                {
                    GUID = main.GUID,
                    Display = main.Display,
                    Type = main.Type,
                    Description = main.Description,
                    SupportOption = main.SupportOption ?? new int[0],
                    File = entry.File,
                    RegName = entry.RegName,
                    Platform = entry.Platform,
                    FullPath = fullPath ?? "",
                    Icon = fullPath ?? "",
                    Installed = fullPath != null,
                    Enabled = saved?.Enabled ?? true,
                    Option = saved?.Option ?? new bool[list.List_Option.Count]
                });
            }
            foreach (GameData user in stored?.List_GameData?.Where(g => string.IsNullOrEmpty(g.GUID)) ?? new GameData[0])
            {
                user.Installed = File.Exists(user.FullPath);
                list.List_GameData.Add(user);
            }
            return list;
        }

        private static void Save(Online_GameData list)
        {
            foreach (GameData game in list.List_GameData.Where(g => string.IsNullOrEmpty(g.GUID)))
            {
                game.Installed = File.Exists(game.FullPath);
            }
            C_Registry.SetKeyValue(RegPath, "GameData", EX_JSON.JSONSerializer(list), RegistryValueKind.String);
            if (C_Registry.GetKeyIntValue(RegPath, "Enabled") != (list.Enabled ? 1 : 0))
            {
                C_Registry.SetKeyValue(RegPath, "Enabled", list.Enabled ? 1 : 0, RegistryValueKind.DWord);
            }
        }
    }
}
