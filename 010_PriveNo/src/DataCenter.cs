/*
 * Holds process-wide static state shared by the control's classes. This covers component names,
 * the platform info that C_Localization reads for language and skin, UI flags such as IsDark that
 * ChangeUI_Color sets, references to other controls, and fixed 8-byte command arrays. USERData is
 * a data contract that pairs a mode number with a process name.
 */
using System;
using System.Runtime.Serialization;
using CS_CommonAPI;

namespace PriveNo
{
    /// <summary>
    /// The DataContract and DataMember names fix the serialized names, so renaming the C# class or
    /// properties does not change the format.
    /// </summary>
    [DataContract(Name = "USERData")]
    public class USERData
    {
        [DataMember(Name = "Mode")]
        public int Mode {  get; set; }

        [DataMember(Name = "ProcessName")]
        public string ProcessName { get; set; }
    }
    internal static class DataCenter
    {
        internal static string ComponentName = "AI Engine";
        internal static int ComponentID;
        internal static string[] FeatureName = { "AI Engine" };

        internal static string[] DisplayName = { "AI Engine" };


        /// <summary>
        /// User control send command to UI layer.
        /// </summary>
        internal static EventHandler EventHandler_Command = null;

        /// <summary>
        /// UI layer send command to PELRAVEL Center Pro.
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;

        /// <summary>
        /// C_Localization reads DisplayLCID for the language and UI_Platform for the skin, so this
        /// must be populated before those methods run.
        /// </summary>
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        internal static uint OS_LCID, OS_LCID_Current;

        internal static bool Running = false;
        internal static bool Loading = false;
        /// <summary>
        /// Written by ChangeUI_Color, together with IsHunter, each time a skin is applied.
        /// </summary>
        internal static bool IsDark = true;
        internal static bool CurrentDark = true;
        internal static bool IsHunter = false;

        internal static RENNEZO_Main MainEntry = null;
        /// <summary>
        /// AI_Item's close button forwards to this control's UxClose_Click, so it must be non-null
        /// before that button is used.
        /// </summary>
        internal static ScenarioIntelligentDetal_1 SID_UC = null;


        /// <summary>
        /// Fixed 8-byte command blocks stored as shared arrays, so code that sends them must not
        /// change their contents.
        /// </summary>
        internal static byte[] CMD_DCv2_Hide = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x08 };
        internal static byte[] CMD_DCv2_Show = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x09 };
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        internal static bool isGaming = false;
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        /// <summary>
        /// These share the same first four bytes as the header built in setRecordForPELRAVELCenter.
        /// </summary>
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };
        internal static byte[] CMD_Base_Init = new byte[] { 0x02, 0x00, 0x00, 0x02, 0x00, 0x09, 0x02, 0x08 };

        internal static byte[] CMD_Show_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_Hide_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };


    }
}
