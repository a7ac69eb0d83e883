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
        #endregion Variable
    }
}
