using System;
using System.Collections.Generic;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_OLED_Care
{
    /// <summary>
    /// The OLED Care pages' back end (019, 053): keeps the care settings and has them done by
    /// Windows where it can (dim and turn off the idle display, dark mode, taskbar auto-hide) and by
    /// the devices otherwise (eye tracker, panel pixel shift, external OLED monitors).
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

        public int MainEntry() => 1;

        public void Release()
        {
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Text commands: "Get_All" answers the settings, "Set_*" keeps and applies one and answers
        /// "Succeed" or "Failed". A first byte below 0x20 is an external monitor command. Other
        /// commands get null.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData == null || SourceData.Length == 0)
                return null;
            if (SourceData[0] < 0x20)
                return Monitor_Command(SourceData[0], Encoding.UTF8.GetString(SourceData, 1, SourceData.Length - 1));

            string[] parts = Encoding.UTF8.GetString(SourceData).Split(';');
            if (parts[0] == DataCenter.Get_All)
                return Encoding.UTF8.GetBytes(Get_All());
            if (!parts[0].StartsWith(DataCenter.Set_) || parts.Length < 2)
                return null;

            string name = parts[0].Substring(DataCenter.Set_.Length);
            bool on = parts[1].Equals("On", StringComparison.OrdinalIgnoreCase);
            bool done;
            switch (name)
            {
                case DataCenter.Tobii:
                    done = C_EyeTracker.SetPresenceDimming(on);
                    break;
                case DataCenter.BrightnessDown:
                    done = C_Display.SetIdleTimeout(DataCenter.GUID_VIDEO_DIM_TIMEOUT, Idle_Seconds(on, Save_Minutes(name, parts, DataCenter.Default_BrightnessDown_Minutes)));
                    break;
                case DataCenter.ScreenOff:
                    done = C_Display.SetIdleTimeout(DataCenter.GUID_VIDEO_POWERDOWN_TIMEOUT, Idle_Seconds(on, Save_Minutes(name, parts, DataCenter.Default_ScreenOff_Minutes)));
                    break;
                case DataCenter.PixelShift:
                    done = C_OledPanel.SetPixelShift(on, Save_Minutes(name, parts, DataCenter.Default_PixelShift_Minutes));
                    break;
                case DataCenter.HideTaskbar:
                    done = C_Display.SetTaskbarAutoHide(on);
                    break;
                case DataCenter.DarkMode:
                    done = C_Display.SetDarkMode(on);
                    break;
                case DataCenter.AutoUpdate:
                    // The page polls Get_All while it is shown; nothing more to push.
                    done = true;
                    break;
                default:
                    return null;
            }
            C_Registry.SetKeyValue(DataCenter.RegPath, name, on ? 1 : 0, RegistryValueKind.DWord);
            return Encoding.UTF8.GetBytes(done ? DataCenter.ResultCode_Succeed : DataCenter.ResultCode_Failed);
        }

        /// <summary>
        /// The fields as the pages read them: eye tracker ("null" when there is none), brightness
        /// down and its minutes, screen off and its minutes, pixel shift and its minutes, hide
        /// taskbar, dark mode.
        /// </summary>
        private static string Get_All()
        {
            return string.Join(";",
                C_EyeTracker.IsPresent ? OnOff(DataCenter.Tobii) : "null",
                OnOff(DataCenter.BrightnessDown), Get_Minutes(DataCenter.BrightnessDown, DataCenter.Default_BrightnessDown_Minutes),
                OnOff(DataCenter.ScreenOff), Get_Minutes(DataCenter.ScreenOff, DataCenter.Default_ScreenOff_Minutes),
                OnOff(DataCenter.PixelShift), Get_Minutes(DataCenter.PixelShift, DataCenter.Default_PixelShift_Minutes),
                OnOff(DataCenter.HideTaskbar),
                OnOff(DataCenter.DarkMode));
        }

        private static string OnOff(string Name) => C_Registry.GetKeyIntValue(DataCenter.RegPath, Name) == 1 ? "On" : "Off";

        private static int Get_Minutes(string Name, int Default)
        {
            int minutes = C_Registry.GetKeyIntValue(DataCenter.RegPath, Name + DataCenter.Minutes);
            return minutes > 0 ? minutes : Default;
        }

        /// <summary>Off is never (0).</summary>
        private static int Idle_Seconds(bool On, int Minutes) => On ? 60 * Minutes : 0;

        /// <summary>Keeps the minutes the command carries (a positive number), and gives those now in force.</summary>
        private static int Save_Minutes(string Name, string[] Parts, int Default)
        {
            if (Parts.Length > 2 && int.TryParse(Parts[2], out int minutes) && minutes > 0)
                C_Registry.SetKeyValue(DataCenter.RegPath, Name + DataCenter.Minutes, minutes, RegistryValueKind.DWord);
            return Get_Minutes(Name, Default);
        }

        /// <summary>
        /// Queries answer the monitor's value as text ("" while none answers); settings answer
        /// "Succeed" or "Failed".
        /// </summary>
        private static byte[] Monitor_Command(byte Command, string DeviceName)
        {
            string reply;
            switch (Command)
            {
                case DataCenter.CMD_GetMonitor_ModelIndex:
                    reply = C_OledMonitor.ModelIndexes();
                    break;
                case DataCenter.CMD_Get_MNT_PixelShift:
                    reply = C_OledMonitor.GetPixelShift(DeviceName);
                    break;
                case DataCenter.CMD_Get_MNT_StaticScreenDetection:
                    reply = C_OledMonitor.GetStaticScreenDetection(DeviceName);
                    break;
                case byte speed when speed >= DataCenter.CMD_Set_MNT_PixelShift_Slow && speed <= DataCenter.CMD_Set_MNT_PixelShift_Fast:
                    reply = Result(C_OledMonitor.SetPixelShift(DeviceName, speed - DataCenter.CMD_Set_MNT_PixelShift_Slow));
                    break;
                case DataCenter.CMD_Set_MNT_StaticScreenDetection_On:
                case DataCenter.CMD_Set_MNT_StaticScreenDetection_Off:
                    reply = Result(C_OledMonitor.SetStaticScreenDetection(DeviceName, Command == DataCenter.CMD_Set_MNT_StaticScreenDetection_On));
                    break;
                case DataCenter.CMD_Set_MNT_PanelProtect_Short:
                case DataCenter.CMD_Set_MNT_PanelProtect_Long:
                    reply = Result(C_OledMonitor.PanelProtect(DeviceName, Command == DataCenter.CMD_Set_MNT_PanelProtect_Long));
                    break;
                default:
                    return null;
            }
            return Encoding.UTF8.GetBytes(reply);
        }

        private static string Result(bool Done) => Done ? DataCenter.ResultCode_Succeed : DataCenter.ResultCode_Failed;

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
