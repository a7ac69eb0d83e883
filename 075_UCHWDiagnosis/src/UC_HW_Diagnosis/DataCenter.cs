using CS_CommonAPI;
using System.Windows;

namespace UC_HW_Diagnosis
{
    internal static class DataCenter
    {
        #region ===Component Information===
        /// <summary>
        /// Must match the component name in the JSON, or the component is not matched.
        /// </summary>
        internal static string ComponentName = "HW Diagnosis";    //ComponentName需與JSON一致
        internal static string[] FeatureName = { "HW Diagnosis" };     //要更改String內容時只要更動此處
        internal static string[] DisplayName = { "Hardware Diagnosis" };    //要更改String內容時只要更動此處
        internal static int ComponentID;
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToUI = null;

        internal static UC_HD_Diag _HD_Diag = null;
        internal static ResourceDictionary mMultiLangDictionary = new ResourceDictionary();
        internal static ResourceDictionary resStyleDictionary = new ResourceDictionary();
        internal static UC_HW_Touchpad _HW_Touchpad = null;
        #endregion

        #region === Command Content ===
        /// <summary>
        /// Single-byte diagnosis command codes; each value must stay unique across all the HD_Diag
        /// arrays, so check the others before adding a code.
        /// </summary>
        internal static byte[] HD_Diag_AutoScan_Start = new byte[] { 0x01 };
        internal static byte[] HD_Diag_HDMI_Start = new byte[] { 0x08 };
        internal static byte[] HD_Diag_AutoScan_File = new byte[] { 0x0E };

        internal static byte[] HD_Diag_Battery_Skip_AC = new byte[] { 0x16 };
        internal static byte[] HD_Diag_Battery_Skip_Range = new byte[] { 0x17 };
        internal static byte[] HD_Diag_Battery_Skip_All = new byte[] { 0x18 };
        internal static byte[] HD_Diag_Battery_Pass = new byte[] { 0x10 };
        internal static byte[] HD_Diag_Battery_Fail = new byte[] { 0x11 };

        internal static byte[] HD_Diag_Sleep_Type = new byte[] { 0x09 };
        internal static byte[] HD_Diag_Sleep_S3_Start = new byte[] { 0x0A };
        internal static byte[] HD_Diag_Sleep_Modern_Check = new byte[] { 0x0B };
        internal static byte[] HD_Diag_Sleep_Modern_Install = new byte[] { 0x0C };
        internal static byte[] HD_Diag_Sleep_Modern_Start = new byte[] { 0x0D };
        internal static byte[] HD_Diag_Sleep_ReadFile = new byte[] { 0x15 };

        internal static byte[] HD_Diag_Audio_Type = new byte[] { 0x02 };
        internal static byte[] HD_Diag_Audio_Speaker_1 = new byte[] { 0x04 };
        internal static byte[] HD_Diag_Audio_Speaker_2 = new byte[] { 0x05 };
        internal static byte[] HD_Diag_Audio_Speaker_1_2 = new byte[] { 0x06 };
        internal static byte[] HD_Diag_Audio_Speaker_Nothing = new byte[] { 0x07 };


        /// <summary>
        /// Eight-byte commands share one layout; only the last byte differs between paired
        /// commands, such as the boost on/off pair or the show/hide mask pair.
        /// </summary>
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };//Send UWP_Version to ImController

        internal static byte[] CMD_GotoMyDevice = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0F }; //Go to MyDevice step 1 . Message to UI

        internal static byte[] CMD_Receive_My_Device_Login_Chrome = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0E }; //Go to MyDevice step 3 . Receive from UI
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 }; // Change UI Style and Language
        internal static byte[] CMD_ActionData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 }; // send GetReport to Action
        
        /// <summary>
        /// Boost on and boost off differ only in the final byte, 0x01 against 0x02.
        /// </summary>
        internal static byte[] CMD_FanCoolerBoostON = new byte[] { 0x02, 0x00, 0x00, 0x09, 0x01, 0x07, 0x00, 0x01 };//tell cooler boost on            
        internal static byte[] CMD_FanCoolerBoostOFF = new byte[] { 0x02, 0x00, 0x00, 0x09, 0x01, 0x07, 0x00, 0x02 };//tell cooler boost off

        internal static byte[] HD_Diag_Fan_Check = new byte[] { 0x20 };
        internal static byte[] HD_Diag_Fan_Again = new byte[] { 0x21 };

        /// <summary>
        /// The show and hide mask commands differ only in the final byte, 0x01 against 0x02.
        /// </summary>
        internal static byte[] CMD_Show_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_Hide_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };

        #endregion

        #region === Function Object API ===
        /// <summary>
        /// These objects start as null and are used as shared singletons, so each must be assigned
        /// before first use.
        /// </summary>
        internal static Call_API call_API = null;
        internal static Battery battery = null;
        internal static NB_Support nB_Test = null;
        internal static Check_File check_File = null;
        internal static Create_file create_File = null;
        internal static KeyboardHook keyboardHook = null;
        internal static Audio audio = null;
        internal static System_Info system_Info = null;
        internal static Data_Send DS = null;
        internal static GoToDevice GTD = null;
        #endregion

        #region === UIControl Status ===
        /// <summary>
        /// Shared UI state flags; both start false.
        /// </summary>
        internal static bool Working = false;
        internal static bool GoToMyDevice = false;
        #endregion

    }
}
