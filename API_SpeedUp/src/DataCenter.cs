using System;
using CS_CommonAPI;

namespace API_Speed_Up
{
    /// <summary>
    /// Shared state of the plug-in; the host's calls into PluginClass fill these fields.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "Speed Up";
        internal static string[] DisplayName = { "Devices Speed Up" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI = null;

        /// <summary>
        /// The page (097) reads the switches here: 1 on, 0 off, missing (-1) on. RunState tells the
        /// engine (016) whether the plug-in runs.
        /// </summary>
        internal const string RegPath = @"Component\Speed Up";
        internal const string RegName_USB = "USB_Boost";
        internal const string RegName_Storage = "Storage_Boost";
        internal const string RegName_RunState = "RunState";

        // From the page (097).
        internal static byte[] CMD_SetUSB_On = { 0, 1 };
        internal static byte[] CMD_SetUSB_Off = { 0, 2 };
        internal static byte[] CMD_SetStorage_On = { 2, 1 };
        internal static byte[] CMD_SetStorage_Off = { 2, 2 };
        /// <summary>
        /// From the user scenario plug-in (034) after each mode change, which may switch the power
        /// plan: the switches are applied to the plan now active.
        /// </summary>
        internal static byte[] CMD_Scenario_ModeChange = { 0x05, 0x03, 0x01, 0x08, 0x03, 0x01 };

        internal static byte[] Result_OK = { 0x01 };
        internal static byte[] Result_Fail = { 0x02 };

        // The power plan settings the switches hold: USB selective suspend (0 off, so USB devices
        // are not suspended when idle) and the time after which idle disks are turned off (0 never).
        internal static Guid GUID_USB_SUBGROUP = new Guid("2a737441-1930-4402-8d77-b2bebba308a3");
        internal static Guid GUID_USB_SELECTIVE_SUSPEND = new Guid("48e6b7a6-50f5-4782-a5d4-53bb8f07e226");
        internal static Guid GUID_DISK_SUBGROUP = new Guid("0012ee47-9041-4b5d-9b77-535fba8b1442");
        internal static Guid GUID_DISK_POWERDOWN_TIMEOUT = new Guid("6738e2c4-e8a5-4a42-b16a-e040e769756e");
    }
}
