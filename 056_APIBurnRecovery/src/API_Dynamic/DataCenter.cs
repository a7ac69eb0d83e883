using CS_CommonAPI;
using Microsoft.Win32;

namespace API_Dynamic
{
    internal static class DataCenter
    {

        /* Application data structure Component part start */
        internal static int ComponentID = 0;
        internal static string ComponentName = "Burn Recovery";
        internal static string[] DisplayName = new string[1] { "Backup" };
        /// <summary>
        /// Filled by Transfer_StructData; MainEntry branches on its PlatformType and reads
        /// Path_Root from it.
        /// </summary>
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        internal static BurnRecovery _burnRecovery = null;


        /* Application data structure Component end */

        /* Variate declare part start */
        internal static bool Running = true;
        internal static CommandHandler Transfer_ToAPI = null;
        /* Variate declare part end */

        internal static byte[] CMD_SendUWP_Version = new byte[8] { 5, 3, 1, 8, 7, 0, 0, 6 };
    }
}
