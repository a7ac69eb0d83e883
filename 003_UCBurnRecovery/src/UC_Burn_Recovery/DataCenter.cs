/*
 * Process-wide static state shared by the burn recovery controls: the component identity, platform
 * information, the current UI style number, the callback that reaches the main UI, and fixed byte
 * command payloads. The Success and Warning constructors read iUIStyle and
 * PlatformInfo.DisplayLCID, so both must hold their final values before either control is created.
 * Transfer_ToUI must be assigned before any of their buttons is clicked, since they call it
 * without a null check.
 */
using System;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CS_CommonAPI;
using NamedPipeClientLib;
using Microsoft.Win32;

namespace UC_Burn_Recovery
{
    internal static class DataCenter
    {
        /// <summary>
        /// Passed as the first argument of C_Client.SendData when the Warning control sends a Yes
        /// or No answer.
        /// </summary>
        static internal int ComponentID = 0;
        static internal string ComponentName = "Burn Recovery";
        static internal string[] FeatureName = new string[1] { "Burn Recovery" };
        static internal string[] DisplayName = new string[1] { "PELRAVEL Recovery" };
        static internal CS_CommonAPI.Struct_PlatformInfo PlatformInfo;

        static internal EventHandler EventHandler_Command = null;
        static internal UC_BurnRecovery _burnRecovery = null;
        static internal int iUIStyle = 0;
        static internal bool bSupportWinRE2 = false;
        static internal bool bFor24H2OlderVersion = false;

        static internal int iReturn = 0;

        static internal CommandHandler Transfer_ToUI = null;
        static internal bool Running = true;

        /// <summary>
        /// These are shared array instances, so writing into one changes it for every later user.
        /// </summary>
        static internal byte[] CMD_SetExtremeMode = new byte[2] { 1, 1 };
        static internal byte[] CMD_SetBalancedMode = new byte[2] { 1, 2 };
        static internal byte[] CMD_SetSlientMode = new byte[2] { 1, 3 };
        static internal byte[] CMD_SetUserMode = new byte[2] { 1, 4 };
        static internal byte[] CMD_SetBatteryMode = new byte[2] { 1, 5 };
        static internal byte[] CMD_Change_UIStyle_Dark = new byte[8] { 9, 9, 9, 9, 0xFF, 0xFF, 0xFF, 5 };
        static internal byte[] CMD_Change_UIStyle_Light = new byte[8] { 9, 9, 9, 9, 0xFF, 0xFF, 0xFF, 6 };
        static internal byte[] CMD_Change_UIStyle_Language = new byte[8] { 9, 9, 9, 9, 0xFF, 0xFF, 0xFF, 7 };
        static internal byte[] CMD_SendUWP_Version = new byte[8] { 5, 3, 1, 8, 7, 0, 0, 6 };
        static internal byte[] CMD_Disable_Startup = new byte[8] { 2, 0, 0, 1, 0xFF, 0xFF, 0xFF, 22 };
        static internal byte[] CMD_BuildRecovery_End = new byte[8] { 2, 0, 0, 1, 0xFF, 0xFF, 0xFF, 23 };
    }
}
