/*
 * Holds the module's shared static state. This covers its identity and platform and locale values,
 * and the per-variant feature and display name arrays. It also holds the UI flags, the byte
 * command arrays, two command delegates and references to the UI controls. Every field is a
 * mutable internal static, so any code in the assembly reads and changes the same copy. The arrays
 * can also be changed in place.
 */
using System;
using UC_Gaming_Mode;

namespace UC_Base_Module
{
    static class DataCenter
    {
        internal static Int32 ComponentID = 0;
        internal static String ComponentName = "Base Module";
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        internal static uint OS_LCID = 0;
        internal static uint OS_LCID_Current = 0;
        internal static String MKT_name;
        /// <summary>
        /// Each feature array has the same length as its display array of the same variant, and
        /// entries at the same index match or differ only in wording. For example,
        /// FeatureName_AMD[3] is "General Setting" while DisplayName_AMD[3] is "General Settings".
        /// </summary>
        internal static String[] FeatureName = { "Gaming Mode", "User Scenario", "General Setting" };
        internal static String[] FeatureName_AMD = { "Gaming Mode", "Creator Mode", "User Scenario", "General Setting" };


        internal static String[] Creator_FeatureName = { "Creator Mode", "User Scenario", "General Setting" };
        /// <summary>
        /// The Business arrays list "User Scenario" first. The matching display arrays show
        /// "Creator Mode" under the name "Application Optimizer", at index 1 in both.
        /// </summary>
        internal static String[] BusinessV1_FeatureName = { "User Scenario", "Creator Mode" };
        internal static String[] Business_FeatureName = { "User Scenario", "Creator Mode", "General Setting" };


        /// <summary>
        /// The PELRAVEL_Center variants name their last entry "General Setting" in both the feature
        /// and display arrays, unlike the other variants, which display "General Settings".
        /// </summary>
        internal static String[] FeatureName_PELRAVEL_Center = { "User Scenario", "General Setting" };
        internal static String[] FeatureName_PELRAVEL_Center_DC_CC = { "Gaming Mode", "Creator Mode", "User Scenario", "General Setting" };
        internal static String[] FeatureName_PELRAVEL_Center_CC = { "Creator Mode", "User Scenario", "General Setting" };

        /// <summary>
        /// Dark style starts on, NORDEVEX starts off and the layout starts at 0 until something
        /// assigns them.
        /// </summary>
        internal static bool IsDark = true;
        internal static bool IsNORDEVEX = false;
        internal static UInt32 UI_Layout = 0;

        internal static String[] DisplayName = { "Gaming Mode", "User Scenario", "General Settings" };
        internal static String[] DisplayName_AMD = { "Gaming Mode", "Creator Mode", "User Scenario", "General Settings" };
        internal static String[] Creator_DisplayName = { "Creator Mode", "User Scenario", "General Settings" };
        internal static String[] BusinessV1_DisplayName = { "User Scenario", "Application Optimizer" };
        internal static String[] Business_DisplayName = { "User Scenario", "Application Optimizer", "General Settings" };


        internal static String[] PELRAVEL_Center_DisplayName = { "User Scenario", "General Setting" };
        internal static String[] PELRAVEL_Center_DC_CC_DisplayName = { "Gaming Mode", "Creator Mode", "User Scenario", "General Setting" };
        internal static String[] PELRAVEL_Center_CC_DisplayName = { "Creator Mode", "User Scenario", "General Setting" };

        /// <summary>
        /// Both delegates start null, so they must be checked before being invoked or a
        /// NullReferenceException follows.
        /// </summary>
        internal static EventHandler EventHandler_Command = null;
        internal static CS_CommonAPI.CommandHandler Transfer_ToUI = null;
        /// <summary>
        /// The two-byte mode commands share the first byte 0x01 and differ only in the second,
        /// which runs 0x01 to 0x05.
        /// </summary>
        internal static byte[] CMD_SetExtremeMode = { 0x01, 0x01 };
        internal static byte[] CMD_SetBalancedMode = { 0x01, 0x02 };
        internal static byte[] CMD_SetSlientMode = { 0x01, 0x03 };
        internal static byte[] CMD_SetUserMode = { 0x01, 0x04 };
        internal static byte[] CMD_SetBatteryMode = { 0x01, 0x05 };
        internal static byte[] CMD_Get_Mystic_Highlight_Voice = { 0x03, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x02 };
        /// <summary>
        /// The dark, light and language style commands share the prefix 09 09 09 09 FF FF FF and
        /// end in 05, 06 and 07 respectively.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Dark = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        internal static byte[] CMD_Change_UIStyle_Language = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        
        /// <summary>
        /// The version, show, hide and USB commands all begin 05 03 01 08 07. Show and hide differ
        /// only in the last byte, 01 versus 02.
        /// </summary>
        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_Release_UWP = { 0x00, 0x24 };
        internal static byte[] CMD_UPDATE_UI_SHOW = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        internal static byte[] CMD_UPDATE_UI_HIDE = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };
        /// <summary>
        /// Init and Load are identical except for the last byte, 08 versus 09.
        /// </summary>
        internal static byte[] CMD_Base_Init = { 0x02, 0x00, 0x00, 0x02, 0x00, 0x09, 0x02, 0x08 };
        internal static byte[] CMD_Base_Load = { 0x02, 0x00, 0x00, 0x02, 0x00, 0x09, 0x02, 0x09 };


        internal static byte[] CMD_General_Load = { 0x02, 0x00, 0x00, 0x02, 0x01, 0x00, 0x01, 0x07 };
        internal static byte[] CMD_USB_DeviceChange = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x08 };
        internal static byte[] CMD_WndProc_S3S4 = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0B };

        /// <summary>
        /// Uses the same prefix as the UI-style commands, with 08 as its final byte.
        /// </summary>
        internal static byte[] CMD_NB_OneButton_Reset = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x08 };

        internal static byte[] CMD_ResetCommand = { 0x02, 0x00, 0x02, 0x04, 0x06, 0x03, 0x00, 0x01 };
        /// <summary>
        /// Show and hide mask differ only in the final byte, 01 versus 02.
        /// </summary>
        internal static byte[] CMD_Show_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_Hide_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };
        internal static byte[] CMD_RemindSystemDiagnosisInstallationShown = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x32 };

        internal static Boolean Running = true;
        /// <summary>
        /// The control references start null, so code reading them has to handle null until they
        /// are assigned.
        /// </summary>
        internal static UC_User_Scenario User_Scenario = null;
        internal static UC_User_P_Scenario User_Scenario_P = null;
        internal static UC_General_Setting General_Setting = null;
        internal static UC_General_P_Setting General_Setting_P = null;
        internal static UC_CreatorModeAMD Creator_Mode_AMD = null;
        internal static UC_CreatorMode_New Creator_Mode_New = null;
        internal static UC_New_Gaming_Mode Gaming_Mode_New = null;
        internal static Boolean IsADL = true;
        internal static UC_User_P_ScenarioIntelligent User_P_ScenarioIntelligent = null;

        /// <summary>
        /// Starts true, so the first-load state holds until something clears it.
        /// </summary>
        internal static Boolean isFistLoad = true;
        internal static Boolean isGaming = false;

        /// <summary>
        /// Both PELRAVEL_Center flags start false.
        /// </summary>
        internal static Boolean isPELRAVEL_Center_Creator = false;
        internal static Boolean isPELRAVEL_Center_Gaming = false;

    }
}
