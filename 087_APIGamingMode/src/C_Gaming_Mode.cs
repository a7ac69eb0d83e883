using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;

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
        private const string UninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        /// <summary>{00 04}: the whole list as the page parses it (UTF-8 JSON).</summary>
        internal static byte[] GetAllData()
        {
            return Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(Load()));
        }

        /// <summary>{00 02}+JSON: the page's edited list, stored with each game's installed state checked again.</summary>
        internal static byte[] SetData(string Data)
        {
            GameList data = EX_JSON.JSONDeSerializer<GameList>(Data);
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
            GameList list = Load();
            GameItem found = list.List_GameData.FirstOrDefault(g => string.Equals(g.FullPath, path, StringComparison.OrdinalIgnoreCase));
            if (path.Length == 0 || (action == "Add") == (found != null))
            {
                return new byte[] { 0x01 };
            }
            if (action == "Add")
            {
                list.List_GameData.Add(new GameItem
                {
                    GUID = "",
                    Display = Path.GetFileNameWithoutExtension(path),
                    File = Path.GetFileName(path),
                    FullPath = path,
                    Icon = path,
                    RegName = "",
                    Description = "",
                    Enabled = true,
                    SupportOption = new int[0],
                    Option = new bool[list.List_Option.Count]
                });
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
        private static GameList Load()
        {
            GameList stored = EX_JSON.JSONDeSerializer<GameList>(C_Registry.GetKeyValue(RegPath, "GameData"));
            OnlineList online = EX_JSON.JSONDeSerializer<OnlineList>(C_File.GetFileContent(DataCenter.PlatformInfo.Path_Root + @"Data\GameData.dat"));
            var list = new GameList
            {
                Enabled = stored != null && stored.Enabled,
                List_DefaultIcon = online?.List_DefaultIcon ?? stored?.List_DefaultIcon ?? new List<string>(),
                List_Option = online?.List_Option ?? stored?.List_Option ?? new List<OptionItem>(),
                List_GameData = new List<GameItem>()
            };
            foreach (OnlineList.Game main in online?.List_GameData ?? new List<OnlineList.Game>())
            {
                GameItem saved = stored?.List_GameData?.FirstOrDefault(g => g.GUID == main.GUID);
                OnlineList.Entry entry = main.List_Entry?.FirstOrDefault(e => InstallPath(e) != null) ?? main.List_Entry?.FirstOrDefault() ?? new OnlineList.Entry();
                string fullPath = InstallPath(entry);
                list.List_GameData.Add(new GameItem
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
            foreach (GameItem user in stored?.List_GameData?.Where(g => string.IsNullOrEmpty(g.GUID)) ?? new GameItem[0])
            {
                user.Installed = File.Exists(user.FullPath);
                list.List_GameData.Add(user);
            }
            return list;
        }

        private static void Save(GameList list)
        {
            foreach (GameItem game in list.List_GameData.Where(g => string.IsNullOrEmpty(g.GUID)))
            {
                game.Installed = File.Exists(game.FullPath);
            }
            C_Registry.SetKeyValue(RegPath, "GameData", EX_JSON.JSONSerializer(list), RegistryValueKind.String);
            if (C_Registry.GetKeyIntValue(RegPath, "Enabled") != (list.Enabled ? 1 : 0))
            {
                C_Registry.SetKeyValue(RegPath, "Enabled", list.Enabled ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        /// <summary>The entry's program under its uninstall key's InstallLocation, when it is there.</summary>
        private static string InstallPath(OnlineList.Entry entry)
        {
            if (string.IsNullOrEmpty(entry.RegName) || string.IsNullOrEmpty(entry.File))
            {
                return null;
            }
            string location = C_Registry.GetExternKeyValue(UninstallPath + entry.RegName, "InstallLocation");
            return !string.IsNullOrEmpty(location) && File.Exists(Path.Combine(location, entry.File)) ? Path.Combine(location, entry.File) : null;
        }
    }

    /// <summary>The page's list (060's Online_GameDataV2 on the wire).</summary>
    [DataContract(Name = "Online_GameData")]
    internal class GameList
    {
        [DataMember(Name = "Enabled")] public bool Enabled { get; set; }
        [DataMember(Name = "DefaultIcon")] public List<string> List_DefaultIcon { get; set; }
        [DataMember(Name = "Option")] public List<OptionItem> List_Option { get; set; }
        [DataMember(Name = "Data")] public List<GameItem> List_GameData { get; set; }
    }

    [DataContract(Name = "CommonDefine")]
    internal class OptionItem
    {
        [DataMember(Name = "Title")] public string Title { get; set; }
        [DataMember(Name = "Description")] public string Description { get; set; }
    }

    [DataContract(Name = "GameData")]
    internal class GameItem
    {
        [DataMember(Name = "GUID")] public string GUID { get; set; }
        [DataMember(Name = "Platform")] public int Platform { get; set; }
        [DataMember(Name = "RegName")] public string RegName { get; set; }
        [DataMember(Name = "FullPath")] public string FullPath { get; set; }
        [DataMember(Name = "File")] public string File { get; set; }
        [DataMember(Name = "Display")] public string Display { get; set; }
        [DataMember(Name = "Icon")] public string Icon { get; set; }
        [DataMember(Name = "Description")] public string Description { get; set; }
        [DataMember(Name = "Type")] public int Type { get; set; }
        [DataMember(Name = "SOption")] public int[] SupportOption { get; set; }
        [DataMember(Name = "Enabled")] public bool Enabled { get; set; }
        [DataMember(Name = "Installed")] public bool Installed { get; set; }
        [DataMember(Name = "Option")] public bool[] Option { get; set; }
    }

    /// <summary>The online game list file (GameDataV4 on the wire): each game with its entries per platform.</summary>
    [DataContract(Name = "GameDataV4")]
    internal class OnlineList
    {
        [DataMember(Name = "Data")] public List<Game> List_GameData { get; set; }
        [DataMember(Name = "DefaultIcon")] public List<string> List_DefaultIcon { get; set; }
        [DataMember(Name = "Option")] public List<OptionItem> List_Option { get; set; }

        [DataContract(Name = "GameData_Main")]
        internal class Game
        {
            [DataMember(Name = "GUID")] public string GUID { get; set; }
            [DataMember(Name = "Display")] public string Display { get; set; }
            [DataMember(Name = "Type")] public int Type { get; set; }
            [DataMember(Name = "Description")] public string Description { get; set; }
            [DataMember(Name = "Data")] public List<Entry> List_Entry { get; set; }
            [DataMember(Name = "SOption")] public int[] SupportOption { get; set; }
        }

        [DataContract(Name = "GameData_Sub")]
        internal class Entry
        {
            [DataMember(Name = "File")] public string File { get; set; }
            [DataMember(Name = "RegName")] public string RegName { get; set; }
            [DataMember(Name = "Platform")] public int Platform { get; set; }
        }
    }
}
