using CS_CommonAPI;

namespace API_AI_Cooling
{
    /// <summary>
    /// The plug-in's names, the host's data, where the AI Cooling page keeps its settings and the
    /// commands: the page's six-byte codes 05 03 02 00 00 nn with text after them, and the engine
    /// plug-in's (016) board and graphics commands that the fan sync reads and drives the fans with.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID;
        internal static string ComponentName = "AI Cooling";
        internal static string[] DisplayName = { "AI Cooling" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI;

        /// <summary>The page's settings under the suite's key: Mode, Control, Block1-4 and Block&lt;n&gt;\CPU|GPU.</summary>
        internal const string SettingPath = @"Setting\GPU Sync Fan";
        /// <summary>The profile list (JSON) per user, as the page's C_Json reads it.</summary>
        internal const string DataPath = @"Component\AI Cooling\Data";

        internal static readonly byte[] CMD_Header = { 0x05, 0x03, 0x02, 0x00, 0x00 };
        internal const byte Delete_Reg = 0;
        internal const byte Setkey_Reg = 1;
        internal const byte Setkey_Block_Reg = 2;
        internal const byte SetIntkey_Block_CPU_Reg = 3;
        internal const byte SetIntkey_Block_GPU_Reg = 4;
        internal const byte SetIntkey_Reg = 5;
        internal const byte Setkey_Setting = 6;
        internal const byte Setkey_Apply = 7;
        internal const byte Setkey_UpdateProfile = 8;

        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_CC_Engine_Data_Cur = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_CC_Engine_TransferCMD = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };
        internal static byte[] CMD_CoolingWizardUpdate = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x07, 0x01 };
        internal static byte[] CMD_VGA_Engine_GetCurDataV2 = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x04 };

        /// <summary>The page's fan modes, by the number its profiles keep (Enum_SmartFAN_Mode).</summary>
        internal static readonly string[] ModeName = { "Performance", "Silent", "Manual" };
    }
}
