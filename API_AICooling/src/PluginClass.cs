using System;
using System.Collections.Generic;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_AI_Cooling
{
    /// <summary>
    /// The AI Cooling page's SDK plug-in. The page stores its settings through it (the keys and
    /// values it names, under Setting\GPU Sync Fan), saves its profiles, applies a profile or a
    /// manual curve, and switches the fan sync (C_SyncFan) on and off with "Control". Replies are
    /// one byte, 1 done and 0 not.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        private static readonly byte[] Result_OK = { 0x01 };
        private static readonly byte[] Result_Fail = { 0x00 };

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

        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }

        /// <summary>Resumes the fan sync when the page left it on.</summary>
        public int MainEntry()
        {
            C_SyncFan.Update();
            return 1;
        }

        public void Release()
        {
            C_SyncFan.Stop();
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData == null || SourceData.Length < 6)
            {
                return null;
            }
            if (SourceData.Length >= 8 && C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
            {
                return Encoding.ASCII.GetBytes("1");
            }
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_Header, 0, 5) != 0)
            {
                return null;
            }
            // Some of the page's calls leave two zero bytes before the text.
            string Text = Encoding.UTF8.GetString(SourceData, 6, SourceData.Length - 6).TrimStart('\0');
            string[] Fields = Text.Split(',');
            try
            {
                switch (SourceData[5])
                {
                    case DataCenter.Delete_Reg:
                        C_Registry.DeleteSubKeyTree("Setting", "GPU Sync Fan");
                        // Control is gone with the key: the sync stops as for Control 0, and the
                        // engine takes the fans back.
                        C_SyncFan.Update();
                        return Result_OK;
                    case DataCenter.Setkey_Reg:
                        return Set(DataCenter.SettingPath, Fields[0], Fields[1], RegistryValueKind.String);
                    case DataCenter.SetIntkey_Reg:
                        byte[] Reply = Set(DataCenter.SettingPath, Fields[0], Fields[1], RegistryValueKind.DWord);
                        C_SyncFan.Update();
                        return Reply;
                    case DataCenter.Setkey_Block_Reg:
                        return Set(DataCenter.SettingPath + "\\Block" + Fields[0], Fields[1], Fields[2], RegistryValueKind.String);
                    case DataCenter.SetIntkey_Block_CPU_Reg:
                        return Set(DataCenter.SettingPath + "\\Block" + Fields[0] + "\\CPU", Fields[1], Fields[2], RegistryValueKind.DWord);
                    case DataCenter.SetIntkey_Block_GPU_Reg:
                        return Set(DataCenter.SettingPath + "\\Block" + Fields[0] + "\\GPU", Fields[1], Fields[2], RegistryValueKind.DWord);
                    case DataCenter.Setkey_Setting:
                        return C_Registry.SetKeyValue(DataCenter.DataPath, DataCenter.PlatformInfo.CurUser, Text, RegistryValueKind.String) ? Result_OK : Result_Fail;
                    case DataCenter.Setkey_Apply:
                        C_SyncFan.ManualGroup = C_SyncFan.ParseApply(Text);
                        C_SyncFan.Update();
                        return Result_OK;
                    case DataCenter.Setkey_UpdateProfile:
                        return UpdateProfile() ? Result_OK : Result_Fail;
                }
            }
            catch (Exception Exp)
            {
                C_Log.Print("AI Cooling command " + SourceData[5] + " : " + Exp.Message);
                return Result_Fail;
            }
            return null;
        }

        /// <summary>A value under the page's key; a DWord is given as decimal text.</summary>
        private static byte[] Set(string KeyPath, string Name, string Value, RegistryValueKind Kind)
        {
            object Data = Kind == RegistryValueKind.DWord ? (object)int.Parse(Value, System.Globalization.CultureInfo.InvariantCulture) : Value;
            return C_Registry.SetKeyValue(KeyPath, Name, Data, Kind) ? Result_OK : Result_Fail;
        }

        /// <summary>
        /// Applies the current profile of the user's saved list: its switch and mode become the
        /// page's Control and Mode, and in Manual mode its fans and curves the group the sync drives.
        /// </summary>
        private static bool UpdateProfile()
        {
            C_SyncFan.Profiles Saved = EX_JSON.JSONDeSerializer<C_SyncFan.Profiles>(C_Registry.GetKeyValue(DataCenter.DataPath, DataCenter.PlatformInfo.CurUser));
            if (Saved == null || Saved.List == null || Saved.Profile < 0 || Saved.Profile >= Saved.List.Count)
            {
                return false;
            }
            C_SyncFan.Content Current = Saved.List[Saved.Profile];
            if (Current.Mode >= 0 && Current.Mode < DataCenter.ModeName.Length)
            {
                C_Registry.SetKeyValue(DataCenter.SettingPath, "Mode", DataCenter.ModeName[Current.Mode], RegistryValueKind.String);
            }
            C_SyncFan.ManualGroup = C_SyncFan.FromProfile(Current);
            C_Registry.SetKeyValue(DataCenter.SettingPath, "Control", Current.Enabled == 1 ? 1 : 0, RegistryValueKind.DWord);
            C_SyncFan.Update();
            return true;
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
