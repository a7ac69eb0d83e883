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
        /// <summary>"1" asks the page to fetch the part list again (it writes "0" back).</summary>
        internal const string RegName_StackButton_Refresh = "StackButton_Refresh";
        /// <summary>The component whose loading on this board the AI-engine support follows (as 041 reads it).</summary>
        internal const string AIEngine_Component = "AI Engine";
        /// <summary>The screen of the page's OLED 3 panel (the 4483, whose packages the page installs).</summary>
        internal const ushort PID_Screen = 0x4483;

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
        internal static byte[] CMD_Get_AIEngine_Support = { 0x06, 0x01 };
        /// <summary>The screen commands (04 04 08 03 05 xx): HW monitor, brightness, direction, images, banner, clock ...</summary>
        internal static byte[] CMD_Screen = { 0x04, 0x04, 0x08, 0x03 };
        /// <summary>The screen command that asks for the processor, graphics card and memory names (05 0F).</summary>
        internal const byte Screen_GetDDRInfo = 0x0F;

        internal static byte[] Result_OK = { 0x01 };
        internal static byte[] Result_Fail = { 0x02 };
        /// <summary>The part list upload's "not taken": the page sends it again.</summary>
        internal static byte[] Result_NotTaken = { 0x00 };
    }
}
