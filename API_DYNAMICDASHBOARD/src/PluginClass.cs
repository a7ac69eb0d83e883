using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using API_DYNAMIC_DASHBOARD;
using CS_CommonAPI;
using DashboardLCD;
using Microsoft.Win32;
using StandIn;

// The back end of both dashboard pages: 036 (DYNAMIC DASHBOARD) and 044 (M-VISION DASHBOARD) send
// the same commands in the same shape; what differs (the key the page reads, its screen and its
// watcher values) is in each assembly's DataCenter. API_MVISIONDASHBOARD compiles this file with
// M_VISION defined.
#if M_VISION
namespace API_M_VISION_DASHBOARD
#else
namespace API_DYNAMIC_DASHBOARD
#endif
{
    /// <summary>
    /// The dashboard page's back end: keeps the settings the page writes where it reads them back,
    /// tells the page whether its screen is there (a real search among the HID devices, written
    /// where the page's watcher reads it), writes the processor, graphics card and memory names the
    /// page draws on the screen, and hands the screen's commands to the screen's stand-in, which
    /// refuses them (the protocol is not in the repo).
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        // From the page: {02 01} + "path;name;value"; 04 04 08 03 + group + command + its values.
        private static readonly byte[] CMD_UI_Set_RegKey = { 0x02, 0x01 };
        private static readonly byte[] CMD_LCD = { 0x04, 0x04, 0x08, 0x03 };
        private const int CMD_GetDDRInfo = 0x050F;

        /// <summary>The screen's commands by group and command byte, named as the pages' MainData names them.</summary>
        private static readonly Dictionary<int, string> LCD_Commands = new Dictionary<int, string>
        {
            { 0x0500, "SetShowSHWMonitor" }, { 0x0501, "SetShowMultiHWMonitor" }, { 0x0502, "SetOLEDSBrightness" },
            { 0x0504, "SetOLEDSDirection" }, { 0x0505, "SetShowSDefImg" }, { 0x0507, "SUploadImg" },
            { 0x0508, "SUploadBanner" }, { 0x0509, "SetSClockStyle" }, { 0x050B, "SetSWeather" },
            { 0x050C, "SetOLEDSSoundEffectMute" }, { 0x050D, "SetUploadPCM" }, { 0x050E, "SetSAppShortcut" },
            { 0x0600, "SetMusicOn" }, { 0x0601, "SetMusicOff" }, { 0x0606, "DegreeUnit" },
        };

        /// <summary>The commands during which the page keeps its loading mask up.</summary>
        private static readonly int[] MaskedCommands = { 0x0500, 0x0501, 0x0505, 0x0507, 0x0508 };

        private static readonly byte[] Result_OK = { 0x01 };
        private static readonly byte[] Result_Fail = { 0x02 };
        private static readonly object DeviceLock = new object();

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
            RefreshDevices();
            C_SystemNames.Write(DataCenter.RegRoot, DataCenter.ComponentName);
            return 1;
        }

        public void Release()
        {
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
        }

        /// <summary>
        /// The registry write and the screen's commands answer 1 done, 2 not; other commands get
        /// null.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // A device plugged in or out (the central server's notice): the screens are looked for again.
            if (C_API.CompareBytes(SourceData, C_StandIn.CMD_USB_DeviceChange, 0, C_StandIn.CMD_USB_DeviceChange.Length) == 0)
            {
                RefreshDevices();
                return null;
            }
            if (C_API.CompareBytes(SourceData, CMD_UI_Set_RegKey, 0, CMD_UI_Set_RegKey.Length) == 0)
                return Result(SetRegKey(Text(SourceData, CMD_UI_Set_RegKey.Length)));
            if (C_API.CompareBytes(SourceData, CMD_LCD, 0, CMD_LCD.Length) != 0 || SourceData.Length < CMD_LCD.Length + 2)
                return null;

            int command = SourceData[4] << 8 | SourceData[5];
            if (command == CMD_GetDDRInfo)
                return Result(C_SystemNames.Write(DataCenter.RegRoot, DataCenter.ComponentName));
            if (!LCD_Commands.TryGetValue(command, out string name))
                return null;

            // The page's watcher takes its mask down when IsControlDone turns 1, done or refused.
            bool masked = DataCenter.SignalControlDone && MaskedCommands.Contains(command);
            if (masked)
                C_Registry.SetKeyValue(DataCenter.RegRoot + @"\LCD", "IsControlDone", 0, RegistryValueKind.DWord);
            bool done = C_DashboardLCD.Send(DataCenter.Devices[0].PID, name, SourceData.Skip(6).ToArray());
            if (masked)
                C_Registry.SetKeyValue(DataCenter.RegRoot + @"\LCD", "IsControlDone", 1, RegistryValueKind.DWord);
            return Result(done);
        }

        /// <summary>"path;name;value" (the value may hold ';'), written as text under RegRoot\path.</summary>
        private static bool SetRegKey(string Text)
        {
            string[] parts = Text.Split(new[] { ';' }, 3);
            if (parts.Length < 3 || parts[1] == "")
                return false;
            string path = parts[0].Trim('\\') == "" ? DataCenter.RegRoot : DataCenter.RegRoot + "\\" + parts[0].Trim('\\');
            return C_Registry.SetKeyValue(path, parts[1], parts[2], RegistryValueKind.String);
        }

        /// <summary>
        /// Each device's presence as the page's watcher reads it under RegRoot\LCD (1 or 0, written
        /// when it changes): connected when found, controllable when it also opens, ready once
        /// found and opened for control.
        /// </summary>
        private static void RefreshDevices()
        {
            lock (DeviceLock)
            {
                foreach (var device in DataCenter.Devices)
                {
                    bool connected = C_DashboardLCD.IsConnected(device.PID);
                    bool controllable = connected && device.Controllable != null && C_DashboardLCD.CanOpen(device.PID);
                    SetDeviceValue(device.Connected, connected);
                    SetDeviceValue(device.Controllable, controllable);
                    SetDeviceValue(device.Ready, connected);
                }
            }
        }

        private static void SetDeviceValue(string Name, bool Value)
        {
            string path = DataCenter.RegRoot + @"\LCD";
            if (Name != null && (C_Registry.GetKeyIntValue(path, Name) == 1) != Value)
                C_Registry.SetKeyValue(path, Name, Value ? 1 : 0, RegistryValueKind.DWord);
        }

        private static string Text(byte[] Data, int Start) => Data.Length > Start ? Encoding.UTF8.GetString(Data, Start, Data.Length - Start) : "";

        private static byte[] Result(bool Done) => Done ? Result_OK : Result_Fail;

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
        }

        /// <summary>A device plugged in or out: the screens are looked for again.</summary>
        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
            RefreshDevices();
        }

        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }

        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }
    }
}
