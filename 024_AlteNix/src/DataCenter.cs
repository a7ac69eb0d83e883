/*
 * Holds the component's process-wide shared state as static fields: identity strings, the handlers
 * that carry values to the UI and to the module, the current view, feature flags, fixed command
 * byte arrays and per-user file paths. Other code reads and writes these fields directly, and
 * nothing here synchronizes that access. Static field initializers run in textual order, and the
 * per-user paths depend on that order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Threading;
using CS_CommonAPI;

namespace AlteNix
{
    static class DataCenter
    {
        //Common Definition ...................................................
        internal static int ComponentID = 0;
        internal static string ComponentName = "Graphics Fan Tool";
        internal static string[] FeatureName = new string[] { "Graphics Fan Tool" };
        internal static string[] DisplayName = new string[] { "Graphics Fan Tool" };
        internal static CommandHandler Transfer_ToUI = null;     ///傳值給UI
        internal static CoolingWizardHandler Transfer_ToModule = null;     ///傳值給Module
        internal static Struct_PlatformInfo PlatformInfo;  //Platform Information
        //Common Definition ...................................................

        internal static string ProfileData = "";
        internal static UserControl_CoolingWizard CoolingWizardView = null;

        internal static int iCurIndex = 0;

        internal static bool IsSupport_ZeroFrozr = true;

        internal static bool IsHorizontal = true;
        internal static bool Pre_IsHorizontal = true;

        internal static string ST_URL = "";

        //VGA_Engine
        internal static byte[] CMD_SetZeroFrozrOn = new byte[2] { 0x00, 0x01 };
        /// <summary>
        /// The on and off commands share their first byte and differ only in the second byte.
        /// </summary>
        internal static byte[] CMD_SetZeroFrozrOff = new byte[2] { 0x00, 0x02 };
        internal static byte[] CMD_SetCoolerBoost = new byte[2] { 0x02, 0x01 };
        //------------------NEW------------------------------------------------------
        internal static byte[] CMD_VGA_Engine_GetZeroFrozr = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x00 };
        /// <summary>
        /// Each command in this group repeats the first seven bytes of the get command above it and
        /// differs only in the final byte.
        /// </summary>
        internal static byte[] CMD_VGA_Engine_ZeroFrozr_ON = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x01 };
        internal static byte[] CMD_VGA_Engine_ZeroFrozr_OFF = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x02 };
        internal static byte[] CMD_VGA_Engine_GetFanToolSupport = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x03 };
        internal static byte[] CMD_VGA_Engine_GetSnow = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x04 };
        internal static byte[] CMD_VGA_Engine_LaunchSnow = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x05 };

        //Common Definition ...................................................
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        /// <summary>
        /// The UI style commands likewise share a fixed seven-byte prefix and differ only in the
        /// last byte.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Light = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        internal static byte[] CMD_Change_UIStyle_Language = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };

        internal static byte[] CMD_SendUWP_Version = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_ActionData = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
        //Common Definition ...................................................

        internal static string s_Current_User_SID = get_current_User_SID();
        /// <summary>
        /// Built from s_Current_User_SID, which must stay declared above this field because
        /// initializers run in order. A null SID would concatenate as an empty string and drop the
        /// per-user subfolder from the path. As written, each account gets its own subfolder under
        /// the common application data directory.
        /// </summary>
        internal static string _CoolingWizard_Notify_Flag = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData).ToString() +
                            @"\MSI\PELRAVEL Center\Graphics Fan Tool\" + s_Current_User_SID + @"\CW_Notify.dat";
        internal static string _CoolingWizad_Profile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData).ToString() +
                            @"\MSI\PELRAVEL Center\Graphics Fan Tool\" + s_Current_User_SID + @"\CW_Profile.dat";

        internal static AlteNix__ _Graphics_Fan_Tool = null;
        /// <summary>
        /// Starts false, unlike IsSupport_ZeroFrozr, which starts true, so anything that reads this
        /// before it is set treats the tool as unsupported.
        /// </summary>
        internal static bool IsSupport_FanTool = false;

        internal static Thread Thread_Timer = null;
        internal static bool IsRunning = false;

        internal static bool IsSnowOn = false;

        public static string get_current_User_SID()
        {
            // Returns the SID string of the account the process runs under. It is called once,
            // during static initialization, to build the per-user paths.
            return WindowsIdentity.GetCurrent().User.Value;
        }
    }
}
