using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GalreLio;
using CS_CommonAPI;
using Microsoft.Win32;

namespace NorraNor
{
    internal static class DataCenter
    {
        #region Variable
        internal static int ComponentID = 0;
        internal static Struct_PlatformInfo PlatformInfo;
        internal static NorraNor_MainWindow _PELRAVEL_Router = null;
        internal static GalreLio.GalreLio _PELRAVEL_RouterAPI = null;
        internal static string ComponentName = "FENRAVIK Router";
        internal static string[] FeatureName = new string[]
        {
            "PELRAVEL Router"
        };
        internal static string[] DisplayName = new string[]
        {
            "PELRAVEL Router"
        };
        internal static CommandHandler Transfer_ToUI = null;
        //Change UI Style
        internal static byte[] CMD_Change_UIStyle_Dark = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        internal static byte[] CMD_Change_UIStyle_Language = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        //System
        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        //PELRAVELRouter Lang
        internal static ResourceDictionary resPELRAVELRouterLangDictionary = null;
        //Window Controller
        internal static byte[] CMD_DCv2_Hide = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x08 };
        internal static byte[] CMD_DCv2_Show = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x09 };
        //PELRAVELRouter Window Show
        internal static byte[] CMD_Show_PELRAVEL_Router = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x23 };

        /// <summary>
        /// These byte arrays are command codes shared with the host app, and both sides must use
        /// the same values. The arrays are mutable, so changing an element changes the command for
        /// every user of the field.
        /// </summary>
        internal static byte[] CMD_ActionData = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
        
        /// <summary>
        /// Unlike the other command codes, this one is two bytes long, not eight.
        /// </summary>
        internal static byte[] CMD_CallSSDP = { 0x00, 0x20 };
        //First time
        internal static byte[] CMD_Main_LoadingPage_On = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        internal static byte[] CMD_Main_LoadingPage_Off = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };

        /// <summary>
        /// The show and hide codes differ only in their last byte, 0x01 versus 0x02. The
        /// loading-page codes follow the same pattern.
        /// </summary>
        internal static byte[] CMD_Show_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_Hide_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };

        /// <summary>
        /// Asks the host for its Yes/No confirmation (restore defaults, reboot); the same family
        /// as the pop-window mask commands.
        /// </summary>
        internal static byte[] CMD_Show_Confirm_YesNo = { 0x07, 0x01, 0x01, 0x01, 0x02, 0x00, 0x00, 0x01 };
        #endregion Variable

        #region UI platforms
        /// <summary>
        /// Other hosts' UI platform numbers that the caret colour checks compare with
        /// PlatformInfo.UI_Platform. Their numbers are not in this code: they are numbered from 100,
        /// clear of the platforms this plug-in themes (1 to 22).
        /// </summary>
        internal enum Platform : uint
        {
            MSIR3 = 100, MSIR3P, MSIR3Pv2, MAG_RipPro, MAG_RipCruise, MAG_E271, RPR304, RPR404, RPR433, RPR433_mu,
            MAG_EAP_1, MAG_EAP_2, MAG_EAP_3, MAG_EAP_4, MAG_EAP_5
        }

        /// <summary>As Platform, for the guest network page's caret colour; numbered from 200.</summary>
        internal enum UI_PlatformType : uint
        {
            UI_OnWatchDog_version_RTKCOMMON_360MP = 200, UI_OnWatchDog_version_RTKCOMMON_370MP, UI_OnWatchDog_version_RTKCOMMON_430MP,
            UI_OnWatchDog_version_RTKCOMMON_430BE, UI_OnWatchDog_version_RTKCOMMON_530BE, UI_OnWatchDog_version_RTKCOMMON_570BE,
            UI_OnWatchDog_version_RTKCOMMON_610MP_Max, UI_OnWatchDog_version_RTKCOMMON_2_5G_A2700, UI_OnWatchDog_version_RTKCOMMON_A95,
            UI_OnWatchDog_version_RTKCOMMON_A55_160E_MT7903_7902, UI_OnWatchDog_version_RTKCOMMON_A55_2GHZ_160E_MT7992,
            UI_OnWatchDog_version_RTKCOMMON_A55_2GHZ_160E_MT7903_7902, UI_OnWatchDog_version_RTKCOMMON_A55_2GHZ_160E_MT7903_7992,
            UI_OnWatchDog_version_RTKCOMMON_A55_560E_MT7904_7902, UI_OnWatchDog_version_RTKCOMMON_A55_620E_MT7904_7902
        }
        #endregion UI platforms
    }

    /// <summary>
    /// The hosts whose title icon the main page sizes (UserControl_Loaded). Their UI platform
    /// numbers are not in this code: they are numbered from 300, clear of the platforms this
    /// plug-in themes (1 to 22); any other platform hides the icon.
    /// </summary>
    internal enum UCPlatformType
    {
        DC_MAIN_AUTO = 300, DC_MAIN_SIGN_STATIC, DC_Big_Mothership, DC_MEG_Z890_ACE_LNL, DC_MEG_Z790_ACE_AURA_Gen3,
        DC_MEG_Z690_ACE_AURA_Gen3, DC_MEG_Z890_ACE_AURA_Gen3, DC_MEG_Z890_Unify_X_AURA_Gen3
    }
}
