/*
 * Holds the plug-in's shared static state and the fixed byte command headers it sends to the host,
 * plus helpers that build and send those commands. Each send helper copies a header into a new or
 * resized array, appends a UTF-8 payload, and passes the result to C_Client.SendData. SetRegKey
 * and the language update send to ComponentID, which is read at each send, so it has to hold the
 * host-given id before they run. Action data goes to id 9999 instead. RegistryReadValue is a
 * separate read helper that turns every failure into null.
 */
using System;
using CS_CommonAPI;
using Microsoft.Win32;

namespace ALRODEX_Manager
{
    internal static class DataCenter
    {
        /// <summary>
        /// Main window reference. CallAIEngineUpdateLanaguage sends nothing while this is null;
        /// once it is set, that method reads a localized string from it.
        /// </summary>
        internal static AlroDexMainWindow _LanManager = null;

        internal static bool bCFOS = false;

        //For WebApi
        internal static int ComponentID;

        internal static string ComponentName = "ALRODEX Manager";

        //For Display on Init page
        internal static string[] FeatureName = new string[] { "LAN Manager" };
        /// <summary>
        /// Only element 0 is read in this file, as the text before '@' in the language update
        /// payload.
        /// </summary>
        internal static string[] DisplayName = new string[] { "LAN Manager" };

        //Save Platform Info
        internal static Struct_PlatformInfo PlatformInfo;

        internal static CommandHandler Transfer_ToUI = null;

        /// <summary>
        /// Names of the UI_Platform numbers the host hands in, by the numbered branches of
        /// PluginClass.Transfer_StructData that load the same images: 6, 8, 21 with 1 the gaming
        /// images, 5, 9, 22 with 2 the prestige ones, then one number a theme.
        /// </summary>
        internal enum EnumUI_Platform : uint
        {
            EVA_2b = 3,
            EVA_1 = 4,
            NORMAL = 5,
            SHARPSHOT_NI = 6,
            HIGH_CONTRAST1 = 7,
            CFOS2 = 8,
            DEFAULT_NI = 9,
            MONSTERHUNTER1 = 10,
            STALKER2 = 11,
            TOYSTORY = 12,
            MLG_S_Light = 13,
            MLG_S_Dark = 14,
            MLG_753_LIGHT = 15,
            MLG_753_DARK = 16,
            SHARPSHOT_KV = 21,
            CFOS1 = 22
        }

        /// <summary>
        /// The dark UI_Platform numbers whose text caret is white: the dark theme, EVA (purple) and
        /// the navy theme.
        /// </summary>
        internal enum UIPlatform : uint
        {
            DARK = 1,
            PURPLE = 3,
            BLUE = 6
        }

        internal enum ThemeSkinType
        {
            WHITE,
            BLACK
        }

        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 9, 9, 9, 9, 255, 255, 255, 5 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 9, 9, 9, 9, 255, 255, 255, 6 };
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 9, 9, 9, 9, 255, 255, 255, 7 };

        internal static byte[] CMD_SendUWP_Version = new byte[] { 5, 3, 1, 8, 7, 0, 0, 6 };

        internal static System.Windows.ResourceDictionary res_LANLangDictionary = null;

        /// <summary>
        /// CMD_REG_SetNetTraffic, CMD_REG_SetNetQos and CMD_REG_SetNetQos_FullAuto_On are the
        /// headers SetRegKey puts in front of its payload. The payload starts right after each
        /// header, at offsets 2, 2 and 3, so changing a header's length moves where the payload
        /// begins.
        /// </summary>
        internal static byte[] CMD_REG_SetKeyValue = new byte[] { 78, 125, 69, 88, 71, 106, 115, 105 }; //Test Id
        internal static byte[] CMD_REG_SetNetTraffic = new byte[] { 0, 0 }; //Test Id
        internal static byte[] CMD_REG_SetNetQos = new byte[] { 0, 1 }; //Test Id
        internal static byte[] CMD_REG_SetNetQos_FullAuto_On = new byte[] { 0, 4, 1 };//SetFullAutoParam
        /// <summary>
        /// SendToActionData resizes this shared array in place. The first 8 bytes stay, and
        /// everything after them is replaced by the latest key, so the array's length changes from
        /// call to call.
        /// </summary>
        internal static byte[] CMD_ActionData = new byte[] { 5, 3, 1, 8, 0, 0, 8, 1 };  //Add Action Data
        internal static byte[] CMD_LanManager_CallDCv2_LoadingPage_On = new byte[] { 5, 3, 1, 8, 7, 1, 0, 1 }; //CMD_DCv2_Call_ModernStandby_LoadingPage_On
        internal static byte[] CMD_LanManager_CallDCv2_LoadingPage_Off = new byte[] { 5, 3, 1, 8, 7, 1, 0, 2 }; //CMD_DCv2_Call_ModernStandby_LoadingPage_Off

        internal static byte[] CMD_REG_SetLangName = new byte[] { 0, 5, 1 };
        /// <summary>
        /// Header used by CallAIEngineUpdateLanaguage; its payload starts at offset 3.
        /// </summary>
        internal static byte[] CMD_REG_SetLangType = new byte[] { 0, 5, 2 };

        internal static byte[] CMD_UpdateLanguage = { 1, 0, 1, 3 }; //CMD_LanManager_Call_UpdateLanguage

        //HardWare Data
        internal static byte[] CMD_Data_GetTotalProcess = new byte[] { 3, 14, 15, 1 };    //CMD_GetPerf_CPU_Usage

        //Call Draw Mask
        internal static byte[] CMD_Show_PopWindow_Mask = new byte[] { 7, 1, 1, 1, 1, 0, 0, 1 };
        internal static byte[] CMD_Hide_PopWindow_Mask = new byte[] { 7, 1, 1, 1, 1, 0, 0, 2 };

        /// <summary>
        /// Picks a header by an exact, case-sensitive match on path: "NetQos", "NetTraffic" or
        /// "SetAllAI". Any other path sends nothing. The frame is the header followed by data
        /// encoded as UTF-8, sent to ComponentID, and the reply is ignored. Example: path "NetQos"
        /// with data "1" gives {0, 1, 0x31}, 3 bytes.
        /// </summary>
        public static void SetRegKey(string path, string data)
        {
            String strdata = "";
            strdata = data;

            if (path == "NetQos")
            {
                // Encoding.GetBytes throws ArgumentNullException for null data, and this method
                // has no catch, so that exception reaches the caller.
                byte[] bArr = System.Text.Encoding.UTF8.GetBytes(strdata);
                //CSWUI_REG_CMDHandler
                byte[] newCMD_REG_SetCheckUpdate = new byte[CMD_REG_SetNetQos.Length + bArr.Length];
                System.Buffer.BlockCopy(CMD_REG_SetNetQos, 0, newCMD_REG_SetCheckUpdate, 0, CMD_REG_SetNetQos.Length);
                System.Buffer.BlockCopy(bArr, 0, newCMD_REG_SetCheckUpdate, CMD_REG_SetNetQos.Length, bArr.Length);
                CS_CommonAPI.C_Client.SendData(ComponentID, newCMD_REG_SetCheckUpdate);
            }

            if (path == "NetTraffic")
            {
                byte[] bArr = System.Text.Encoding.UTF8.GetBytes(strdata);
                //CSWUI_REG_CMDHandler
                byte[] newCMD_REG_SetCheckUpdate = new byte[CMD_REG_SetNetTraffic.Length + bArr.Length];
                System.Buffer.BlockCopy(CMD_REG_SetNetTraffic, 0, newCMD_REG_SetCheckUpdate, 0, CMD_REG_SetNetTraffic.Length);
                System.Buffer.BlockCopy(bArr, 0, newCMD_REG_SetCheckUpdate, CMD_REG_SetNetTraffic.Length, bArr.Length);
                CS_CommonAPI.C_Client.SendData(ComponentID, newCMD_REG_SetCheckUpdate);
            }

            //Set Full Auto Params
            if (path == "SetAllAI")
            {
                byte[] bArr = System.Text.Encoding.UTF8.GetBytes(strdata);
                //CSWUI_REG_CMDHandler
                byte[] newCMD_REG_SetCheckUpdate = new byte[CMD_REG_SetNetQos_FullAuto_On.Length + bArr.Length];
                System.Buffer.BlockCopy(CMD_REG_SetNetQos_FullAuto_On, 0, newCMD_REG_SetCheckUpdate, 0, CMD_REG_SetNetQos_FullAuto_On.Length);
                System.Buffer.BlockCopy(bArr, 0, newCMD_REG_SetCheckUpdate, CMD_REG_SetNetQos_FullAuto_On.Length, bArr.Length);
                CS_CommonAPI.C_Client.SendData(ComponentID, newCMD_REG_SetCheckUpdate);
            }
        }

        /// <summary>
        /// Opens hKey in the requested registry view, 32-bit by default, so on 64-bit Windows paths
        /// under HKLM\Software resolve through WOW6432Node. Returns the raw value. A missing
        /// subkey, a missing value and any exception all return null, so callers cannot tell these
        /// cases apart.
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey regKey_Hklm = RegistryKey.OpenBaseKey(hKey, hKeyView);
                regKey_Hklm = regKey_Hklm.OpenSubKey(sRegPath);
                if (regKey_Hklm != null)
                {
                    return regKey_Hklm.GetValue(sValueName, null);
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void SendToActionData(string sActionDataKey)
        {
            try
            {
                byte[] actionDataIDCommand = System.Text.Encoding.UTF8.GetBytes(sActionDataKey);
                // Array.Resize keeps the 8 header bytes and sizes the array to fit the key
                // exactly. Example: key "ab" gives a 10-byte command with 'a' and 'b' at offsets 8
                // and 9.
                System.Array.Resize(ref CMD_ActionData, 8 + actionDataIDCommand.Length);
                Array.Copy(actionDataIDCommand, 0, CMD_ActionData, 8, actionDataIDCommand.Length);

                // Sent to id 9999, not to ComponentID.
                byte[] byteArr_Return = CS_CommonAPI.C_Client.SendData(9999, CMD_ActionData);

                // Only a one-byte reply equal to 1 counts as success; any other reply writes an
                // [ERROR] line.
                if (byteArr_Return.Length == 1 && byteArr_Return[0] == 1)
                {
                    Log.LibLogWriter(String.Format("ActionData [{0}] success!", sActionDataKey));
                }
                else
                {
                    Log.LibLogWriter(String.Format("ActionData [{0}] failed!", sActionDataKey), true);
                }
            }
            catch (Exception e)
            {
                // A null reply also ends up here, through the Length access. Only the stack trace
                // is logged, not the exception message.
                Log.LibLogWriter("SendToActionData Func failed! Error log:" + e.StackTrace);
            }

        }

        public static void CallAIEngineUpdateLanaguage(string LangName = "LAN Manager")
        {
            if (_LanManager != null)
            {
                byte[] appName = System.Text.Encoding.UTF8.GetBytes($"{DisplayName[0]}@{_LanManager.TryFindResource("Str_bt_App_ON")}");
                byte[] cmd_UpdataLang = new byte[CMD_REG_SetLangType.Length + appName.Length];
                System.Buffer.BlockCopy(CMD_REG_SetLangType, 0, cmd_UpdataLang, 0, CMD_REG_SetLangType.Length);
                System.Buffer.BlockCopy(appName, 0, cmd_UpdataLang, CMD_REG_SetLangType.Length, appName.Length);
                C_Client.SendData(ComponentID, cmd_UpdataLang);
            }
        }
    }
}
