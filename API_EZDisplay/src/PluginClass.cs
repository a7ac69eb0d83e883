using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_EZ_Display
{
    /// <summary>
    /// The EZ Display page's back end: lists the attached small displays and passes the page's
    /// settings to them, keeps the values the displays' apps read in the registry, and tells the
    /// page what the board offers (fans and sensors through the engine 016).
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
            Refresh();
            return 1;
        }

        public void Release()
        {
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// The board's support as the page reads it, and the displays attached now; a new count
        /// wakes the page's watcher.
        /// </summary>
        private static void Refresh()
        {
            bool supportMB = DataCenter.MB_Support_Enabled.Contains(C_Registry.GetKeyIntValue(@"Component\SDK", "IsSupport_MB"));
            C_Registry.SetKeyValue(DataCenter.RegPath, "IsSupportMB", supportMB ? 1 : 0, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(DataCenter.RegPath, "IsSupportVGA", DataCenter.PlatformInfo != null && DataCenter.PlatformInfo.IsSupportGraphics ? 1 : 0, RegistryValueKind.DWord);
            C_Registry.SetKeyValue(DataCenter.RegPath, "SupportNPU", C_Registry.GetKeyIntValue(@"Component\Engine", "NPUInitial") == 1 ? 1 : 0, RegistryValueKind.DWord);

            DataCenter.Devices = C_DisplayDevices.Find();
            if (C_Registry.GetKeyIntValue(DataCenter.RegPath, "Now_DeviceCount") != DataCenter.Devices.Count)
                C_Registry.SetKeyValue(DataCenter.RegPath, "Now_DeviceCount", DataCenter.Devices.Count, RegistryValueKind.DWord);
        }

        /// <summary>
        /// The device list answers as JSON; the fan query as the fans' names, comma separated;
        /// settings and registry writes 1 done, 2 not. Other commands get null.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData == null || SourceData.Length == 0)
                return null;
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_EZ_Display_Enable) == 0 || C_API.CompareBytes(SourceData, DataCenter.CMD_EZ_Display_Disable) == 0)
                return Result(C_DisplayDevices.SetAllEnabled(SourceData[7] == DataCenter.CMD_EZ_Display_Enable[7]));

            switch (SourceData[0])
            {
                case DataCenter.CMD_GetAllDeviceInfo:
                    Refresh();
                    return Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(DataCenter.Devices));
                case DataCenter.CMD_SetBrightness:
                case DataCenter.CMD_SetDirection:
                    {
                        // "<serial number>,<brightness or degrees>"
                        string[] parts = Text(SourceData, 1).Split(',');
                        if (parts.Length < 2 || !double.TryParse(parts[1], out double value))
                            return DataCenter.Result_Fail;
                        return Result(SourceData[0] == DataCenter.CMD_SetBrightness ? C_DisplayDevices.SetBrightness(parts[0], (int)value) : C_DisplayDevices.SetDirection(parts[0], (int)value));
                    }
                case DataCenter.CMD_SetReg_Str:
                    return SetReg(DataCenter.RegPath_ViewXPander, Text(SourceData, 1), ';', RegistryValueKind.String);
                case DataCenter.CMD_Download_ViewXPander:
                    return Result(C_DisplayDevices.DownloadApps());
                case DataCenter.CMD_SetBrightness_P13:
                    {
                        // The brightness in percent, as the page also keeps it (P_System Brightness).
                        C_DeviceInfo cooler = CoolerLCD();
                        return Result(cooler != null && int.TryParse(Text(SourceData, 1), out int brightness) && C_DisplayDevices.SetBrightness(cooler.SN, brightness));
                    }
                case DataCenter.CMD_SetDirection_P13:
                    {
                        // The page has written the new rotation (P_System Degree) before it sends this.
                        C_DeviceInfo cooler = CoolerLCD();
                        return Result(cooler != null && C_DisplayDevices.SetDirection(cooler.SN, C_Registry.GetKeyIntValue(DataCenter.RegPath_P_System, "Degree")));
                    }
                case DataCenter.CMD_P_ when SourceData.Length > 1:
                    return P_Command(SourceData[1], Text(SourceData, 2));
                case DataCenter.CMD_ViewXPander_ when SourceData.Length > 1 && SourceData[1] == DataCenter.CMD_ViewXPander_SetToReg_Int:
                    return SetReg(DataCenter.RegPath_ViewXPander, Text(SourceData, 2), ',', RegistryValueKind.DWord);
            }
            return null;
        }

        /// <summary>The cooler LCD's commands: its display mode and the values its app reads.</summary>
        private static byte[] P_Command(byte Command, string Text)
        {
            switch (Command)
            {
                case DataCenter.CMD_P_SetWMonitor:
                    {
                        // "<style>;<item>,<item>,..."
                        int split = Text.IndexOf(';');
                        C_Registry.SetKeyValue(DataCenter.RegPath_P_System, "HW_MonitorStyle", split < 0 ? Text : Text.Substring(0, split), RegistryValueKind.String);
                        C_Registry.SetKeyValue(DataCenter.RegPath_P_System, "ShowHWMnoitor_Item", split < 0 ? "" : Text.Substring(split + 1), RegistryValueKind.String);
                        return Result(C_Registry.SetKeyValue(DataCenter.RegPath_P_System, "Current_Style", DataCenter.Style_HardwareMonitor, RegistryValueKind.DWord));
                    }
                case DataCenter.CMD_P_SetClock:
                    C_Registry.SetKeyValue(DataCenter.RegPath_P_System, "Clock_Style", Text, RegistryValueKind.String);
                    return Result(C_Registry.SetKeyValue(DataCenter.RegPath_P_System, "Current_Style", DataCenter.Style_Clock, RegistryValueKind.DWord));
                case DataCenter.CMD_P_SetToReg_String:
                    return SetReg(DataCenter.RegPath_P_System, Text, ',', RegistryValueKind.String);
                case DataCenter.CMD_P_SetToReg_Int:
                    return SetReg(DataCenter.RegPath_P_System, Text, ',', RegistryValueKind.DWord);
                case DataCenter.CMD_P_SupportFan:
                    return Encoding.UTF8.GetBytes(string.Join(",", BoardFans()));
            }
            return null;
        }

        /// <summary>
        /// "<name><Separator><value>"; the value may hold the separator again. A number that does
        /// not parse is not written.
        /// </summary>
        private static byte[] SetReg(string KeyPath, string Text, char Separator, RegistryValueKind Kind)
        {
            int split = Text.IndexOf(Separator);
            if (split < 1)
                return DataCenter.Result_Fail;
            string name = Text.Substring(0, split), value = Text.Substring(split + 1);
            if (Kind == RegistryValueKind.DWord)
                return Result(int.TryParse(value, out int number) && C_Registry.SetKeyValue(KeyPath, name, number, Kind));
            return Result(C_Registry.SetKeyValue(KeyPath, name, value, Kind));
        }

        /// <summary>
        /// The board's fans, by the names the page lists, from the engine's current data; none
        /// without the engine.
        /// </summary>
        private static IEnumerable<string> BoardFans()
        {
            byte[] reply = DataCenter.Transfer_ToAPI?.Invoke("Engine", DataCenter.CMD_CC_Engine_Data_Cur);
            Struct_CC_Engine data = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(reply);
            if (data?.CurFanID == null)
                yield break;
            for (int i = 0; i < data.FanCounts && i < data.CurFanID.Length; i++)
            {
                Fan_ID fan = (Fan_ID)data.CurFanID[i];
                switch (fan)
                {
                    case Fan_ID.m_CPU1: yield return "CPU_Fan"; break;
                    case Fan_ID.m_PUMP: yield return "PUMP_Fan"; break;
                    case Fan_ID.m_PUMP_2: yield return "PUMP_Fan2"; break;
                    case Fan_ID.m_JAF1:
                    case Fan_ID.m_JAF2: yield return "JAF_Fan"; break;
                    case Fan_ID f when f >= Fan_ID.m_SYS1 && f <= Fan_ID.m_SYS7:
                        yield return "System_Fan_" + (f - Fan_ID.m_SYS1 + 1);
                        break;
                }
            }
        }

        private static C_DeviceInfo CoolerLCD() => DataCenter.Devices.FirstOrDefault(x => x.Model != null && (x.Model.Contains("P13") || x.Model.Contains("P11")));

        private static string Text(byte[] Data, int Start) => Data.Length > Start ? Encoding.UTF8.GetString(Data, Start, Data.Length - Start) : "";

        private static byte[] Result(bool Done) => Done ? DataCenter.Result_OK : DataCenter.Result_Fail;

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        /// <summary>A display plugged in or out: the list and the count are read again.</summary>
        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
            Refresh();
        }

        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }

        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }
    }
}
