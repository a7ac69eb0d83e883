using CS_CommonAPI;

namespace API_Mystic_Light
{
    /// <summary>
    /// Shared state of the plug-in; the host's calls into PluginClass fill these fields.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "Mystic Light";
        internal static string[] DisplayName = { "Mystic Light" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI = null;

        /// <summary>The lighting page (039) reads its settings back under this key (GetRegKey).</summary>
        internal const string RegPath = @"Component\Mystic Light\";
        internal const string RegPath_LED = RegPath + "LED";
        internal const string RegPath_LCD = RegPath + "LCD";
        /// <summary>"1" asks the page to fetch the part list again (it writes "0" back).</summary>
        internal const string RegName_StackButton_Refresh = "StackButton_Refresh";
        /// <summary>The board MS-7D26's LED controller is present (1) or not (0); read by 044's device watcher.</summary>
        internal const string RegName_7D26Connected = "7D26Connected";

        /// <summary>The ambient-link keeper beside this plug-in, as 033 starts it.</summary>
        internal const string Keeper_ProcessName = "LEDKeeper2";
        internal const string Keeper_FileName = "LEDKeeper2.exe";

        // From the page (039 MainData, PluginClass).
        internal static byte[] CMD_Get_List_PartItem = { 0x01, 0x01 };
        internal static byte[] CMD_Send_List_PartItem = { 0x01, 0x02 };
        internal static byte[] CMD_Get_PartItem = { 0x01, 0x03 };
        internal static byte[] CMD_Get_GM6070_Current = { 0x01, 0x04 };
        internal static byte[] CMD_Get_NB_AmbientLink_Support = { 0x01, 0x05 };
        internal static byte[] CMD_Get_Verify_Support_Flag = { 0x01, 0x06 };
        internal static byte[] CMD_Get_DeviceIndex_AmbientLink_Support = { 0x01, 0x07 };
        internal static byte[] CMD_Set_RegKey = { 0x02, 0x01 };
        internal static byte[] CMD_Set_External_RegKey = { 0x02, 0x02 };
        internal static byte[] CMD_Set_Module_SaveData = { 0x02, 0x03 };
        internal static byte[] CMD_Set_Module_SetSubSyncStatus = { 0x02, 0x04 };
        internal static byte[] CMD_Set_External_RegKey_DWORD = { 0x02, 0x07 };
        internal static byte[] CMD_Run_Keeper = { 0x04, 0x01 };
        /// <summary>The screen commands (04 04 08 03 05 xx): HW monitor, brightness, direction, images, banner, clock ...</summary>
        internal static byte[] CMD_Screen = { 0x04, 0x04, 0x08, 0x03 };
        /// <summary>The central server's notice that the USB devices changed (its device list is handed in before it).</summary>
        internal static byte[] CMD_USB_DeviceChange = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x08 };

        internal static byte[] Result_OK = { 0x01 };
        internal static byte[] Result_Fail = { 0x02 };
        /// <summary>The part list upload's "not taken": the page sends it again.</summary>
        internal static byte[] Result_NotTaken = { 0x00 };
    }
}
