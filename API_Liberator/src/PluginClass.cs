using System;
using System.Collections.Generic;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_Liberator
{
    /// <summary>
    /// The Liberator page's (050) SDK plug-in. It switches the first keypad's profile by the
    /// program in the foreground (C_ProgramMonitor, through TargetProfileID), keeps each keypad's
    /// folder and profile in use under Data_Sync, clears the requests the page reports done, and
    /// hands the LED/DPI sync to the keypad, whose stand-in refuses it. Replies are one byte, 1 done
    /// and 0 not.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        private static readonly byte[] Result_OK = { 0x01 };
        private static readonly byte[] Result_Fail = { 0x00 };
        /// <summary>The keypads as the page names them (D1-D4), and the suffix of their Data_Sync values.</summary>
        private static readonly string[] Devices = { "D1", "D2", "D3", "D4" };
        private static readonly string[] Suffix = { "", "_2", "_3", "_4" };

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

        /// <summary>
        /// The page starts its watchers only on values that exist: both are created (empty) when
        /// missing. Then the program monitor starts on the saved folders.
        /// </summary>
        public int MainEntry()
        {
            if (!C_Registry.IsKeyNameExist(DataCenter.RegPath_Data, DataCenter.TargetProfileID))
                C_Registry.SetKeyValue(DataCenter.RegPath_Data, DataCenter.TargetProfileID, "", RegistryValueKind.String);
            if (!C_Registry.IsKeyNameExist(DataCenter.RegPath_Sync, DataCenter.ProfileDateChange))
                C_Registry.SetKeyValue(DataCenter.RegPath_Sync, DataCenter.ProfileDateChange, "", RegistryValueKind.String);
            C_ProgramMonitor.Update();
            return 1;
        }

        public void Release()
        {
            C_ProgramMonitor.Stop();
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData == null || SourceData.Length < 2)
                return null;
            string text = Encoding.UTF8.GetString(SourceData, 2, SourceData.Length - 2);
            bool done;
            if (SourceData[0] == DataCenter.CMD_Sync && SourceData[1] == DataCenter.SetLED_DPISync)
            {
                done = C_LiberatorDevice.SetLedDpiSync(text);
            }
            else if (SourceData[0] != DataCenter.CMD_Profile)
            {
                return null;
            }
            else
            {
                switch (SourceData[1])
                {
                    case DataCenter.UpdateProgramMonitorList:
                        C_ProgramMonitor.Update();
                        done = true;
                        break;
                    case DataCenter.ProfileChange_Finish:
                        // The page took TargetProfileID: the request is cleared.
                        done = C_Registry.SetKeyValue(DataCenter.RegPath_Data, DataCenter.TargetProfileID, "", RegistryValueKind.String);
                        break;
                    case DataCenter.CurrentProfileChange:
                        done = SetCurrent(text);
                        break;
                    case DataCenter.ProfileSync_Finish:
                        // The page took the Data_Sync request: it no longer stands.
                        done = C_Registry.SetKeyValue(DataCenter.RegPath_Sync, DataCenter.ProfileGameBarChange, "False", RegistryValueKind.String);
                        break;
                    default:
                        return null;
                }
            }
            return done ? Result_OK : Result_Fail;
        }

        /// <summary>"&lt;D1-D4&gt;_&lt;folder ID&gt;_&lt;profile ID&gt;": that keypad's folder and profile in use.</summary>
        private static bool SetCurrent(string Text)
        {
            string[] parts = Text.Split('_');
            int device = parts.Length == 3 ? Array.IndexOf(Devices, parts[0]) : -1;
            if (device < 0 || !Guid.TryParse(parts[1], out Guid folder) || !Guid.TryParse(parts[2], out Guid profile))
                return false;
            return C_Registry.SetKeyValue(DataCenter.RegPath_Sync, DataCenter.CurrentFolderID + Suffix[device], folder.ToString(), RegistryValueKind.String)
                && C_Registry.SetKeyValue(DataCenter.RegPath_Sync, DataCenter.CurrentProfileID + Suffix[device], profile.ToString(), RegistryValueKind.String);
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
