using System.Collections.Generic;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_Speed_Up
{
    /// <summary>
    /// The speed-up page's back end: keeps the USB and storage switches and holds them in the
    /// active power plan, USB devices never suspended when idle and idle disks never turned off.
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

        /// <summary>
        /// Applies the saved switches (on until the user turns one off, as the page shows them).
        /// </summary>
        public int MainEntry()
        {
            C_Registry.SetKeyValue(DataCenter.RegPath, DataCenter.RegName_RunState, "open", RegistryValueKind.String);
            ApplyAll();
            return 1;
        }

        public void Release()
        {
            C_Registry.SetKeyValue(DataCenter.RegPath, DataCenter.RegName_RunState, "close", RegistryValueKind.String);
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// A switch command saves the switch (1 on, 0 off) and applies it: 1 applied, 2 not. The
        /// mode change applies both again. Other commands get null.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetUSB_On) == 0 || C_API.CompareBytes(SourceData, DataCenter.CMD_SetUSB_Off) == 0)
            {
                C_Registry.SetKeyValue(DataCenter.RegPath, DataCenter.RegName_USB, SourceData[1] == 1 ? 1 : 0, RegistryValueKind.DWord);
                return ApplyUSB() ? DataCenter.Result_OK : DataCenter.Result_Fail;
            }
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetStorage_On) == 0 || C_API.CompareBytes(SourceData, DataCenter.CMD_SetStorage_Off) == 0)
            {
                C_Registry.SetKeyValue(DataCenter.RegPath, DataCenter.RegName_Storage, SourceData[1] == 1 ? 1 : 0, RegistryValueKind.DWord);
                return ApplyStorage() ? DataCenter.Result_OK : DataCenter.Result_Fail;
            }
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_Scenario_ModeChange, DataCenter.CMD_Scenario_ModeChange.Length) == 0)
            {
                return ApplyAll() ? DataCenter.Result_OK : DataCenter.Result_Fail;
            }
            return null;
        }

        private static bool ApplyAll()
        {
            bool usb = ApplyUSB();
            return ApplyStorage() && usb;
        }

        /// <summary>As the page reads a switch: on when saved 1 or not saved yet.</summary>
        private static bool IsOn(string Name)
        {
            int value = C_Registry.GetKeyIntValue(DataCenter.RegPath, Name);
            return value == 1 || value == -1;
        }

        private static bool ApplyUSB() => C_PowerPlan.Set(DataCenter.GUID_USB_SUBGROUP, DataCenter.GUID_USB_SELECTIVE_SUSPEND, IsOn(DataCenter.RegName_USB), 0);

        private static bool ApplyStorage() => C_PowerPlan.Set(DataCenter.GUID_DISK_SUBGROUP, DataCenter.GUID_DISK_POWERDOWN_TIMEOUT, IsOn(DataCenter.RegName_Storage), 0);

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
