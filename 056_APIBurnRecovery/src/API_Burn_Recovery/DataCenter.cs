/*
 * Static state shared across the component: its ID, name, display names, platform info, the single
 * BurnRecovery instance, a running flag, the outbound command handler, a fixed command byte
 * sequence and base data.
 */
namespace API_Burn_Recovery
{
    static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        
        internal static string ComponentName = "Burn Recovery";
        internal static string[] DisplayName = new string[] { "Backup" };
        internal static BurnRecovery _burnRecovery = null;

        internal static bool Running = true;

        internal static CS_CommonAPI.CommandHandler Transfer_ToAPI = null;
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };

        internal static EX_BaseData _BaseData = null;
    }
}
