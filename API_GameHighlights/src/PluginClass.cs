using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_Game_Highlights
{
    /// <summary>
    /// The Game Highlights page's back end (its "Service"): marks itself running so the page shows,
    /// keeps the page's settings where it reads them back and hands them to the companion app,
    /// deletes recorded clips and measures their storage.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
        }

        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }

        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName() => DataCenter.ComponentName;

        public string[] DisplayName() => DataCenter.DisplayName;

        public int MainEntry()
        {
            C_Registry.SetKeyValue(DataCenter.RegPath_Service, "IsRunning", 1, RegistryValueKind.DWord);
            if (string.IsNullOrEmpty(C_MatchList.FilePath))
            {
                C_Registry.SetKeyValue(DataCenter.RegPath_Service, "MatchList", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL", "PELRAVEL Center", "Game Highlights", "MatchList.json"));
            }
            InitSettings();
            return 1;
        }

        public void Release()
        {
            C_Registry.SetKeyValue(DataCenter.RegPath_Service, "IsRunning", 0, RegistryValueKind.DWord);
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Each game the page offers gets its settings key, enabled until the user turns it off,
        /// and the storage starts managed automatically at the page's 2 GB; values already set stay.
        /// </summary>
        private static void InitSettings()
        {
            foreach (string game in DataCenter.SupportGames.Keys)
            {
                string key = DataCenter.RegPath_Games + "\\" + game;
                if (!C_Registry.IsKeyNameExist(key, "IsEnable"))
                {
                    C_Registry.SetKeyValue(key, "IsEnable", 1, RegistryValueKind.DWord);
                }
            }
            if (!C_Registry.IsKeyNameExist(DataCenter.RegPath_Storage, "ManageMode"))
            {
                C_Registry.SetKeyValue(DataCenter.RegPath_Storage, "ManageMode", "Auto");
                C_Registry.SetKeyValue(DataCenter.RegPath_Storage, "FolderSize", 2, RegistryValueKind.DWord);
            }
        }

        /// <summary>Tells the page what to read again.</summary>
        private static void Output(string Text)
        {
            C_Registry.SetKeyValue(DataCenter.RegPath_Service, "Output", Text);
        }

        /// <summary>
        /// Settings are kept where the page reads them and handed to the companion app: 1 when it
        /// took them, 2 when not. A deletion or the storage size: 1 done, 2 not. A JSON request
        /// (deletion or share) is told by its messageType. Other commands get null.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData == null || SourceData.Length == 0)
            {
                return null;
            }
            try
            {
                if (SourceData[0] == (byte)'{')
                {
                    return JsonCommand(Encoding.ASCII.GetString(SourceData));
                }
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Init) == 0)
                {
                    InitSettings();
                    Output("update-games");
                    return DataCenter.Result_OK;
                }
                if (SourceData.Length > 2 && (C_API.CompareBytes(SourceData, DataCenter.CMD_SetGamesEnable, 2) == 0 || C_API.CompareBytes(SourceData, DataCenter.CMD_SetGamesDisable, 2) == 0))
                {
                    string id = Encoding.ASCII.GetString(SourceData, 2, SourceData.Length - 2);
                    string key = DataCenter.SupportGames.FirstOrDefault(g => g.Value == id).Key;
                    if (key == null)
                    {
                        return DataCenter.Result_Fail;
                    }
                    int enable = SourceData[1] == 0x01 ? 1 : 0;
                    C_Registry.SetKeyValue(DataCenter.RegPath_Games + "\\" + key, "IsEnable", enable, RegistryValueKind.DWord);
                    Output("update-games");
                    return Result(C_Companion.Send("game capture", id + "=" + enable));
                }
                if (SourceData.Length == 2 && C_API.CompareBytes(SourceData, DataCenter.CMD_OpenHotkeySettings, 1) == 0)
                {
                    return Result(C_Companion.Send("hotkey settings", SourceData[1] == 0x01 ? "manual capture" : "show/hide HUD"));
                }
                if (SourceData.Length == 4 && C_API.CompareBytes(SourceData, DataCenter.CMD_SetStorageAutoManageMode, 2) == 0)
                {
                    C_Registry.SetKeyValue(DataCenter.RegPath_Storage, "ManageMode", "Auto");
                    C_Registry.SetKeyValue(DataCenter.RegPath_Storage, "FolderSize", (int)SourceData[3], RegistryValueKind.DWord);
                    Output("update-storage");
                    return Result(C_Companion.Send("storage", "Auto " + SourceData[3] + " GB"));
                }
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetStorageManualManageMode) == 0)
                {
                    C_Registry.SetKeyValue(DataCenter.RegPath_Storage, "ManageMode", "Manual");
                    Output("update-storage");
                    return Result(C_Companion.Send("storage", "Manual"));
                }
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_GetStorageCurrentFolderSize) == 0)
                {
                    C_Registry.SetKeyValue(DataCenter.RegPath_Storage, "CurrentFolderSize", C_MatchList.SizeGB());
                    Output("update-storage");
                    return DataCenter.Result_OK;
                }
            }
            catch (Exception e)
            {
                C_Log.Print("Game Highlights: " + e.Message);
                return DataCenter.Result_Fail;
            }
            return null;
        }

        private static byte[] Result(bool OK) => OK ? DataCenter.Result_OK : DataCenter.Result_Fail;

        /// <summary>
        /// DELETE_GAME_MATCH_INFO, DELETE_MATCH_INFO and DELETE_VIDEO are done here; a SHARE_*
        /// request (the clip's path with the site to share it to) goes to the companion app.
        /// </summary>
        private static byte[] JsonCommand(string Json)
        {
            var message = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(Json);
            string type = message.TryGetValue("messageType", out object value) ? value as string : null;
            string game = message.TryGetValue("game_id", out value) ? Convert.ToString(value) : null;
            string match = message.TryGetValue("match_id", out value) ? Convert.ToString(value) : null;
            switch (type)
            {
                case "DELETE_GAME_MATCH_INFO":
                    return Deleted(C_MatchList.Delete(game, null, -1), "update-video_" + game);
                case "DELETE_MATCH_INFO":
                    return Deleted(C_MatchList.Delete(game, match, -1), "update-video_" + game);
                case "DELETE_VIDEO":
                    int index = message.TryGetValue("video_index", out value) ? Convert.ToInt32(value) : -1;
                    return Deleted(index >= 0 && C_MatchList.Delete(game, match, index), "update-video_" + game + "_" + match);
            }
            if (type != null && type.StartsWith("SHARE_"))
            {
                return Result(C_Companion.Send("share", Json));
            }
            return null;
        }

        private static byte[] Deleted(bool OK, string Update)
        {
            if (OK)
            {
                Output(Update);
            }
            return Result(OK);
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
        }

        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }

        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }
    }
}
