/*
 * Holds the Base Module's shared state as static fields: identity strings, settings and mode
 * objects, platform and board details, process-name lists, int-keyed process dictionaries, status
 * flags and fixed eight-byte command arrays. None of the fields is readonly, so any code in the
 * assembly can read or replace them, and the lists, dictionaries and byte arrays can also be
 * changed in place. Nothing here sets values beyond the initializers.
 */
using CS_CommonAPI;
using IXTERIO;
using System.Collections.Generic;
using System.Threading;

namespace API_Base_Module
{
    static class DataCenter
    {
        internal static string ComponentName = "Base Module";
        internal static string[] DisplayName = { "Base Module" };
        /// <summary>
        /// Stays 0 until some other code assigns it.
        /// </summary>
        internal static int ComponentID;

        /// <summary>
        /// Null until assigned, so code must set it before it is used.
        /// </summary>
        internal static C_GeneralSettings _generalSettings = null;

        internal static bool IsThreadBusy = false;
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        internal static IXTERIO.WmiAcpiLib2 _wmiAcpiLib2;

        internal static string ResultCode = "";
        internal static bool isSupportXTU = false;
        internal static bool exists_UWP = true;
        internal static bool isGaming = false;

        internal static bool isPELRAVEL_Center_Creator = false;
        internal static string BaseBoardProduct;

        /// <summary>
        /// Every list and dictionary starts empty rather than null, so callers can enumerate or add
        /// to it without a null check.
        /// </summary>
        internal static List<string> specialListISV = new List<string>();

        internal static List<string> List_Monitor_Process_ForGamingMode = new List<string>();

        internal static Dictionary<int, string> Dictionary_Trigger_Process_ForGamingMode = new Dictionary<int, string>();

        internal static Dictionary<int, string> Dictionary_Trigger_Special_Process = new Dictionary<int, string>();

        internal static List<string> List_Monitor_Process = new List<string>();

        internal static List<string> List_ExtMonitor_Process = new List<string>();

        internal static List<string> List_AIMonitor_Process = new List<string>();

        internal static List<string> List_Dismiss_Process = new List<string>();

        internal static Dictionary<int, string> Dictionary_Trigger_Process = new Dictionary<int, string>();

        /// <summary>
        /// Null until a handler is assigned; invoking it earlier throws NullReferenceException.
        /// </summary>
        internal static CS_CommonAPI.CommandHandler Transfer_ToAPI = null;

        #region major
        internal static C_New_Creator _New_Creator = null;
        #endregion

        #region Gaming Mode
        internal static C_Gaming_Mode _Gaming_Mode = null;
        #endregion

        #region old
        /// <summary>
        /// Fixed eight-byte commands shared by reference, so a change to an element is seen by
        /// every user of that field.
        /// </summary>
        internal static byte[] CMD_SendUWP_Version = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };

        /// <summary>
        /// The six AI commands share their first seven bytes and differ only in the last byte,
        /// which runs from 1 to 6.
        /// </summary>
        internal static byte[] CMD_AI_Gaming = new byte[8] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x01 };
        internal static byte[] CMD_AI_Work = new byte[8] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x02 };
        internal static byte[] CMD_AI_Meeting = new byte[8] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x03 };
        internal static byte[] CMD_AI_Enterainment = new byte[8] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x04 };
        internal static byte[] CMD_AI_Non = new byte[8] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x05 };
        internal static byte[] CMD_AI_Special = new byte[8] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x06 };

        internal static byte[] CMD_SetSurge = new byte[8] { 0x02, 0x00, 0x02, 0x04, 0x04, 0x12, 0x00, 0x01 };
        internal static byte[] CMD_ResetCommand = new byte[8] { 0x02, 0x00, 0x02, 0x04, 0x06, 0x03, 0x00, 0x01 };

        internal static byte[] CMD_ManualONCommand = new byte[8] { 0x02, 0x00, 0x02, 0x05, 0x00, 0x01, 0x01, 0x16 };
        internal static byte[] CMD_ManualOFCommand = new byte[8] { 0x02, 0x00, 0x02, 0x05, 0x00, 0x01, 0x01, 0x17 };

        /// <summary>
        /// Null until a thread is assigned here.
        /// </summary>
        internal static Thread Thread_AI = null;

        internal static bool IsRunning = false;
        internal static long StartTicks = 0;

        /// <summary>
        /// Starts as the integer value of eMethod_Index.GetReady.
        /// </summary>
        internal static int Creator_iMode = (int)eMethod_Index.GetReady;
        /// <summary>
        /// Starts at -1, which is not a valid array index, until a scenario index is assigned.
        /// </summary>
        internal static int scenarioIndex = -1;

        internal static bool IsADL = false;
        internal static bool supportAi = false;
        internal static bool PowerLineStatus_AC = false;

        internal static bool isRunApp = false;

        /// <summary>
        /// Unlike most flags here, this one and exists_UWP start as true.
        /// </summary>
        internal static bool IsGaming_SystemFamily = true;
        internal static bool runAI_Mode = false;

        internal static bool supportAI_Engine = false;
        #endregion
    }
}
