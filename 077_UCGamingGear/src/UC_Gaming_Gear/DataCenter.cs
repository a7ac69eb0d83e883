/*
 * Holds the component's process-wide state as static members of a partial class. This covers
 * identity strings, registry and file paths, a reference slot for each device user control, fixed
 * command byte arrays, counters, power-saving flags, cached bitmaps, and a map from controller
 * button codes to image file names. Field initializers run in textual order the first time
 * DataCenter is touched, and they include a registry read of the SDK work directory and a read of
 * Data\Device.dat beneath it. Other code, such as C_WatcherHandler's power handler, reads and
 * writes these fields directly. Three helpers pad name arrays and turn display-time text into a
 * bounded number of seconds.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    internal static partial class DataCenter
    {
        // Feature id for display name and feature name. this id belong to tool.
        internal static int ComponentID;

        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;

        /// <summary>
        /// These are the standard Win32 values for WM_SYSCOMMAND with SC_KEYMENU, WM_POWERBROADCAST
        /// with its PBT_* event codes, and WM_QUERYENDSESSION.
        /// </summary>
        internal const int SC_KEYMENU = 0xF100;
        internal const int WM_SYSCOMMAND = 0x0112;
        internal const int WM_POWERBROADCAST = 0x0218;
        /// <summary>
        /// 7 and 18 are the same codes that C_WatcherHandler.powerValues maps to "Resume from
        /// Suspend" and "Resume Automatic".
        /// </summary>
        internal const int PBT_APMRESUMESUSPEND = 7;
        internal const int PBT_APMRESUMEAUTOMATIC = 18;
        /// <summary>
        /// 0x8013 arrives in wParam of WM_POWERBROADCAST when a registered power setting changes.
        /// </summary>
        internal const int PBT_POWERSETTINGCHANGE = 0x8013;
        internal const int WM_QUERYENDSESSION = 0x0011;

        // api parameter begin
        internal static string ComponentName = "Gaming Gear";  // equal to folder name
        /// <summary>
        /// Single-element arrays, so index 0 is the only valid entry.
        /// </summary>
        internal static string[] FeatureName = { "Gaming Gear" };    //multabbtime A3 use  [0] 
        internal static string[] DisplayName = { "Gaming Gear" };

        internal static CommandHandler Transfer_ToUI = null;  // handle method for main window

        internal static readonly string AppName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        internal static readonly string AppVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        internal static readonly string AppPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

        internal static readonly string MainProjectName = "PELRAVEL Center";
        /// <summary>
        /// On a 64-bit OS this inserts "\Wow6432Node", giving for example
        /// "SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center"; on 32-bit it gives
        /// "SOFTWARE\PELRAVEL\PELRAVEL Center". This prefix differs from the hard-coded PELRAVEL paths
        /// used for InstallPath and in the watcher queries.
        /// </summary>
        internal static readonly string Path_Reg_MC = string.Format(@"SOFTWARE{0}\MSI\{1}", Environment.Is64BitOperatingSystem ? @"\Wow6432Node" : "", MainProjectName);
        /// <summary>
        /// Built from Path_Reg_MC and ComponentName, so on a 64-bit OS it starts with
        /// SOFTWARE\Wow6432Node\ and ends with \Component\Gaming Gear. Both must stay declared
        /// above it: static initializers run in textual order, and a field declared later would
        /// still be null here.
        /// </summary>
        internal static readonly string Path_Reg_GamingGear = Path_Reg_MC + @"\Component\" + ComponentName;       //HKLM/SOFTWARE/Wow6432Node/PELRAVEL/PELRAVEL Center/Component/Gaming Gear
        internal static readonly string Path_Reg_GamingGear_MainData = Path_Reg_GamingGear + @"\MainData"; //HKLM/SOFTWARE/Wow6432Node/PELRAVEL/PELRAVEL Center/Component/Gaming Gear/MainData
        /// <summary>
        /// Uses the same Path_Reg_MC prefix with \Component\SDK appended, which is not the fixed
        /// key that InstallPath reads.
        /// </summary>
        internal static readonly string Path_Reg_SDK = Path_Reg_MC + @"\Component" + @"\SDK";

        // Button Model Extern View
        internal static System.Collections.Generic.Stack<UserControl> _PopWindow_Stack = null;

        /// <summary>
        /// Each device control field starts null and holds one reference to its control type, so
        /// code that reaches one must check it for null first.
        /// </summary>
        internal static UC_GH5070 _GH5070 = null;
        internal static UC_GH61 _GH61 = null;
        internal static UC_GH50W _GH50W = null;
        internal static UC_GH40_ENC _GH40ENC = null;
        internal static UC_Maestro300 _Maestro300 = null;

        internal static UC_GM6070 _GM6070 = null;
        internal static UC_GM50 _GM50 = null;
        internal static UC_GM30 _GM30 = null;
        internal static UC_GM20 _GM20 = null;
        internal static UC_GM11 _GM11 = null;
        internal static UC_GM08 _GM08 = null;
        internal static UC_GM20Elite _GM20Elite = null;
        internal static UC_GM41_New _GM41 = null;
        internal static UC_GM41W_New _GM41W = null;
        internal static UC_GM31_GM31W_New _GM31_GM31W = null;
        internal static UC_GM51_New _GM51 = null;
        internal static UC_GM51W_New _GM51W = null;
        internal static UC_GM41W_New_STALKER2 _GM41W_STALKER2 = null;

        internal static UC_VERSA300Elite _VERSA300Elite = null;
        internal static UC_VERSA300Elite_MLG _VERSA300Elite_MLG = null;
        internal static UC_VERSA3008K _VERSA300_8K = null;
        internal static UC_VERSA5008K _VERSA500_8K = null;
        internal static UC_VERSAPRO _VERSAPRO = null;

        internal static UC_Slider_Style_MouseDPI _Slider_Style_MouseDPI = null;

        internal static UC_GK7080 _GK7080 = null;
        internal static UC_GK50 _GK50 = null;
        internal static UC_GK50LP_All _GK50LP_All = null;
        internal static UC_Keyboard_Strike _Keyboard_Strike = null;
        internal static UC_Keyboard_STRIKE700 _STRIKE700 = null;
        internal static UC_Keyboard_STRIKE700_UK _STRIKE700_UK = null;

        internal static UC_GamePad_ForceProW _ForceProW = null;

        internal static UC_GC300W _GC300W = null;
        /// <summary>
        /// Volatile, so a write made on one thread is seen by reads on other threads without
        /// caching; it does not make a read-then-write pair atomic.
        /// </summary>
        internal static volatile bool IsGC300CalibrationGuardActive = false;
        internal static UC_B905D _B905D = null;
        internal static UC_KC013 _KC013 = null;
        internal static UC_MEG381CQR _MEG381 = null;
        internal static UC_G_Key _G_Key = null;
        internal static UC_MEG_HMI _MEG_HMI = null;
        internal static UC_AIHMI _AIHMI = null;
        // 這個是G_KEY的字串陣列
        internal static string[] Array_StrValue = null;
        /// <summary>
        /// Read once, during type initialization, from the WorkDir value of a fixed SDK key; it
        /// must stay above List_FileContent, which uses it in its own initializer.
        /// </summary>
        internal static string InstallPath = CS_CommonAPI.C_Registry.GetExternKeyValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\SDK\", "WorkDir");
        /// <summary>
        /// The path is joined without a separator, so WorkDir must end in a backslash: "X:\Work\"
        /// gives "X:\Work\Data\Device.dat". The list is filled once and not read again here.
        /// </summary>
        internal static List<string> List_FileContent = C_File.GetFileContent_List(InstallPath + @"Data\Device.dat");
        /// <summary>
        /// Ends in a backslash, so image file names can be appended directly; it is built under the
        /// x86 Program Files folder.
        /// </summary>
        internal static string APIImagePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Gaming Gear\Image\";

        internal static List<string> List_CurrentDevice = new List<string>();

        // Pop Window Extern
        internal static UC_Device _Device = null;

        /// <summary>
        /// Must be set before C_WatcherHandler.InitPowerEvents, because the power handler calls its
        /// WriteLog and Dispatcher, including from its catch block.
        /// </summary>
        internal static MainWindow _MainWindow = null;


        #region ==== 裝置外觀命令 ====

        /// <summary>
        /// These command arrays are static, not readonly, and arrays are mutable, so changing an
        /// element or reassigning a field changes the command for every later sender in the
        /// process.
        /// </summary>
        internal static byte[] CMD_ShowDevice = new byte[8] { 2, 0, 0, 1, 255, 255, 255, 5 };

        /// <summary>
        /// The 8-byte commands in this group share their first seven bytes and differ only in the
        /// last one; CMD_ShowDevice_VisionX and its ThemeSetup variant use the same prefix.
        /// </summary>
        internal static byte[] CMD_GotoLiveUpdate = new byte[8] { 2, 0, 0, 1, 255, 255, 255, 7 };
        //-- Begin ## PELRAVEL_Center_SDK_20.0.xxxxx.x ##
        internal static byte[] CMD_WndProc_S3S4 = new byte[8] { 2, 0, 0, 1, 255, 255, 255, 11 }; //--## PELRAVEL_Center_SDK_20.0.14184.1
        //-- End ## PELRAVEL_Center_SDK_20.0.xxxxx.x ##
        internal static byte[] CMD_Gear_GM70Detect = new byte[8] { 2, 0, 0, 1, 255, 255, 255, 17 };

        /// <summary>
        /// Show and hide differ only in the final byte, 1 versus 2.
        /// </summary>
        internal static byte[] CMD_Show_PopWindow_Mask = new byte[8] { 7, 1, 1, 1, 1, 0, 0, 1 };
        internal static byte[] CMD_Hide_PopWindow_Mask = new byte[8] { 7, 1, 1, 1, 1, 0, 0, 2 };

        internal static byte[] CMD_Set_Gaming_ModeOn = new byte[8] { 5, 5, 5, 5, 5, 0x55, 0x44, 9 };          // Gaming mode on
        internal static byte[] CMD_Set_Performance_On = new byte[8] { 5, 5, 5, 5, 5, 0x55, 0x44, 10 };  // Performance on
        internal static byte[] CMD_Set_Silent_On = new byte[8] { 5, 5, 5, 5, 5, 0x55, 0x44, 11 };         // Slient on

        //PELRAVEL Afterburner
        internal static byte[] CMD_PELRAVELAfterburner = { 0x02, 0x00 }; // from Afterburner plugin
        internal static byte[] CMD_CC_Engine_Data_Cur = new byte[8] { 5, 3, 1, 8, 1, 0, 0, 1 };
        /// <summary>
        /// Differs from CMD_CC_Engine_Data_Cur only in the seventh byte.
        /// </summary>
        internal static byte[] CMD_TransferCMD = new byte[8] { 5, 3, 1, 8, 1, 0, 1, 1 };

        /// <summary>
        /// Two-byte commands are grouped by a shared first byte, 0x10 here and 0x03 in the knob
        /// group below.
        /// </summary>
        internal static byte[] CMD_Temperature = { 0x10, 0x00 };
        internal static byte[] CMD_ThermalA = { 0x10, 0x01 };
        internal static byte[] CMD_ThermalB = { 0x10, 0x02 };
        internal static byte[] CMD_SelectThermal = { 0x10, 0x03 };
        internal static byte[] CMD_SyncMode = { 0x10, 0x04 };

        //knob控制器
        internal static byte[] CMD_KnobController = { 0x03, 0x01 };// from 皇組轉子控制器
        internal static byte[] CMD_MEG381_KC = { 0x03, 0x02 };// from MEG381 轉子控制器
        internal static byte[] CMD_G_Key_Controller = { 0x03, 0x03 };
        internal static byte[] CMD_LanneRia = { 0x03, 0x04 };

        //--## PELRAVEL_Center_SDK_20.0.09196.1
        internal static byte[] CMD_DownloadImage = { 0x09, 0x02 };
        internal static byte[] CMD_GM08InatallDriver = { 0x02, 0x01 };
        internal static byte[] CMD_GM08SetDPILevel = { 0x02, 0x02 };
        internal static byte[] CMD_GM08SetDPIData = { 0x02, 0x03 };
        internal static byte[] CMD_DM07SetDPILevel = { 0x02, 0x04 };
        internal static byte[] CMD_DM07SetDPIData = { 0x02, 0x05 };
        //--## PELRAVEL_Center_SDK_20.0.10041.1
        internal static byte[] CMD_SetLowbatteryTemp = { 0x04, 0x01 };
        internal static byte[] CMD_SetLowbatteryProfile = { 0x04, 0x02 };
        //--## PELRAVEL_Center_SDK_20.0.10041.1-C1
        internal static byte[] CMD_ForcePRO_ReturnColorCode = { 0x04, 0x03 };
        //--## PELRAVEL_Center_SDK_20.0.10130.1
        internal static Struct_CC_Engine SM_CC_Engine = new Struct_CC_Engine();
        //--## PELRAVEL_Center_SDK_20.0.10145.1
        internal static byte[] CheckBox_ExpandSwitch_Checked = new byte[8] { 9, 9, 9, 9, 255, 255, 255, 3 };
        internal static byte[] CheckBox_ExpandSwitch_Unchecked = new byte[8] { 9, 9, 9, 9, 255, 255, 255, 4 };
        //--## PELRAVEL_Center_SDK_20.0.10241.1
        internal static byte[] CMD_Change_UIStyle_Language = new byte[8] { 9, 9, 9, 9, 255, 255, 255, 7 };
        internal static byte[] CMD_USB_CreationEvent = new byte[8] { 5, 3, 1, 8, 9, 9, 0, 1 };
        internal static byte[] CMD_USB_DeletionEvent = new byte[8] { 5, 3, 1, 8, 9, 9, 0, 2 };
        internal static byte[] CMD_USB_DeviceChange = new byte[8] { 5, 3, 1, 8, 7, 0x00, 0x00, 8 };
        //--## PELRAVEL_Center_SDK_20.0.11170.1     
        internal static byte[] CMD_SetLED_DPISync = new byte[2] { 0, 1 };
        internal static byte[] CMD_SetLED_PreSync = new byte[2] { 0, 3 };
        internal static byte[] CMD_SetDevice_Sync = new byte[2] { 0, 6 };
        //--## PELRAVEL_Center_SDK_20.0.12114.1     
        internal static byte[] CMD_UpdateFW = new byte[2] { 0x01, 0x01 };
        //-- Begin ## PELRAVEL_Center_SDK_20.0.xxxxx.x ##
        internal static byte[] CMD_ExeZip = new byte[3] { 0x01, 0x02, 0x00 }; //--## PELRAVEL_Center_SDK_20.0.12200.1
        //-- End ## PELRAVEL_Center_SDK_20.0.xxxxx.x ##
        internal static byte[] CMD_ExeB922Zip = new byte[2] { 0x01, 0x03 };
        internal static byte[] CMD_GetVersionB922 = new byte[2] { 0x01, 0x04 };
        internal static byte[] CMD_SetVersionB922 = new byte[2] { 0x01, 0x05 };
        internal static byte[] CMD_ResetB922TouchPanel = new byte[2] { 0x01, 0x06 };
        internal static byte[] CMD_SetRegKey = new byte[2] { 0x01, 0x07 };
        internal static byte[] CMD_SendUWP_Version = new byte[8] { 5, 3, 1, 8, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_ActionData = new byte[8] { 5, 3, 1, 8, 0, 0x00, 8, 1 };
        internal static byte[] CMD_Download_MEG_VisionX = new byte[] { 9, 3 };
        internal static byte[] CMD_Launch_Exe = new byte[] { 17, 1 };
        internal static byte[] CMD_Set_MainProfile = new byte[] { 17, 2 };
        internal static byte[] CMD_DeleteProfile = new byte[] { 17, 3 };
        internal static byte[] CMD_Get_Brightness = new byte[] { 17, 4 };
        internal static byte[] CMD_Set_Brightness = new byte[8] { 5, 3, 1, 8, 1, 0, 4, 3 };
        internal static byte[] CMD_Set_CopyVideo = new byte[] { 17, 6 };
        internal static byte[] CMD_Set_WallpaperProfile = new byte[] { 17, 7 };
        internal static byte[] CMD_Set_Vision_Reg_Str = new byte[] { 17, 8 };
        internal static byte[] CMD_Set_Vision_Reg_Int = new byte[] { 17, 9 };
        internal static byte[] CMD_ShowDevice_VisionX = new byte[8] { 2, 0, 0, 1, 255, 255, 255, 39 };
        internal static byte[] CMD_ShowDevice_VisionX_ThemeSetup = new byte[8] { 2, 0, 0, 1, 255, 255, 255, 40 };
        /// <summary>
        /// In these four, the middle byte is 1 for the mouse pair and 2 for the keyboard pair, and
        /// the last byte is 1 for Set and 2 for Get.
        /// </summary>
        internal static byte[] CMD_PELRAVELProtocol_Mouse_SetCommand = new byte[3] { 6, 1, 1 };  // for PELRAVELProtocol_GL43,GL63
        internal static byte[] CMD_PELRAVELProtocol_Mouse_GetCommand = new byte[3] { 6, 1, 2 };  // for PELRAVELProtocol_GL43,GL63
        internal static byte[] CMD_PELRAVELProtocol_Keyboard_SetCommand = new byte[3] { 6, 2, 1 };  // for PELRAVELProtocol_GK75
        internal static byte[] CMD_PELRAVELProtocol_Keyboard_GetCommand = new byte[3] { 6, 2, 2 };  // for PELRAVELProtocol_GK75
        internal static byte[] SKin_FeedBack_DeviceInfo = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x02, 0x01 };
        

        /// <summary>
        /// On and Off differ only in the last byte.
        /// </summary>
        internal static byte[] CMD_LoadingPage_On = new byte[8] { 5, 3, 1, 8, 7, 1, 0, 1 };
        internal static byte[] CMD_LoadingPage_Off = new byte[8] { 5, 3, 1, 8, 7, 1, 0, 2 };
        #endregion
        /// <summary>
        /// Each counter starts at zero and is shared across the process: one general counter and
        /// one per listed device.
        /// </summary>
        internal static int IntLoop = 0;
        internal static int IntLoop_GM51W = 0;
        internal static int IntLoop_VERSA300ELITE = 0;
        internal static int IntLoop_VERSA300ELITE_MLG = 0;
        internal static int IntLoop_VERSA300_8K = 0;
        internal static int IntLoop_VERSA500_8K = 0;
        internal static int IntLoop_STRIKEPRO = 0;
        internal static int IntLoop_VERSAPRO = 0;

        internal static bool OSD_VERSAPRO_Check = false;
        internal static bool OSD_STRIKEPRO_Check = false;

        /// <summary>
        /// Cached bitmaps start null. A System.Drawing.Bitmap holds GDI+ resources until it is
        /// disposed, so replacing one without Dispose keeps the old resources until finalization.
        /// </summary>
        internal static System.Drawing.Bitmap image = null;
        internal static System.Drawing.Bitmap image_M_10 = null;
        internal static System.Drawing.Bitmap image_M_20 = null;
        internal static System.Drawing.Bitmap image_M_30 = null;
        internal static System.Drawing.Bitmap Headset_image = null;
        internal static System.Drawing.Bitmap Headset_image_M_10 = null;
        internal static System.Drawing.Bitmap Headset_image_M_20 = null;
        internal static System.Drawing.Bitmap Headset_image_M_30 = null;
        internal static System.Drawing.Bitmap Headset_image_M_40 = null;

        // For Show OSD Engine - Low Battery
        // 在close UC 時會重新 Invoke C3
        internal static bool LowBatteryOSDShow = false;

        /// <summary>
        /// Both start at 0; as doubles, dividing by either before it is set gives infinity or NaN
        /// instead of throwing.
        /// </summary>
        internal static double WorkAreaWidth = 0;
        internal static double WorkAreaHeight = 0;

        // 首先做出來然後實際裁掉不要的東西
        internal static List<string> _ListDevice = new List<string>();
        // GM51W 亮度
        internal static byte Alpha = 0;

        /// <summary>
        /// PowerSavingMode_GM31W is the flag C_WatcherHandler sets on "Entering Suspend" and clears
        /// on "Resume Automatic", except while its checked process is running; the other flags
        /// start false.
        /// </summary>
        internal static bool PowerSavingMode_GM31W = false;
        internal static bool PowerSavingMode_GM51W = false;
        internal static bool PowerSavingMode_VERSA300ELITE = false;
        internal static bool PowerSavingMode_VERSA300ELITE_MLG = false;
        internal static bool PowerSavingMode_VERSA300_8K = false;
        internal static bool PowerSavingMode_VERSA500_8K = false;
        internal static bool PowerSavingMode_VERSAPROW = false;



        internal static bool SDKInit_GH50 = false;

        /// <summary>
        /// Declared public, but the class is internal, so it is still reachable only inside this
        /// assembly.
        /// </summary>
        public static bool GC300_isRecording = false;

        internal static List<string> OSDStack = new List<string>();

        /// <summary>
        /// Starts as the empty string rather than null.
        /// </summary>
        internal static string CurrentLowBatteryDevice = "";

        /// <summary>
        /// A one-element array, so index 0 is its only valid position.
        /// </summary>
        internal static byte[] GG_WRITE_LOG = new byte[] { 1 };

        // 統一memory命名方式，更易於control
        public static readonly Dictionary<object, string> KeyImageMaps = new Dictionary<object, string>
        {
            //XInputButtonsGamePad
            { "CRO", "ic_key_A.png" },
            { "CIR", "ic_key_B.png" },
            { "SQU",    "ic_key_X.png" },
            { "TRI",   "ic_key_Y.png" },
            { "L1", "ic_key_L1.png" },
            { "R1", "ic_key_R1.png" },
            { "L3", "ic_key_stick_click_L.png" },
            { "R3", "ic_key_stick_click_R.png" },
            { "Up", "ic_key_dpad_up.png" },
            { "Down", "ic_key_dpad_down.png" },
            { "Left", "ic_key_dpad_left.png" },
            { "Right", "ic_key_dpad_right.png" },
            { "LSUp",   "ic_key_stick_L_up.png" },
            { "LSDown", "ic_key_stick_L_down.png" },
            { "LSLeft",    "ic_key_stick_L_left.png" },
            { "LSRight",   "ic_key_stick_L_right.png" },
            { "LSUpLeft",  "ic_key_stick_L_up_left.png" },
            { "LSUpRight",  "ic_key_stick_L_up_right.png" },
            { "LSDownLeft",  "ic_key_stick_L_down_left.png" },
            { "LSDownRight",  "ic_key_stick_L_down_right.png" },
            { "RSUp",   "ic_key_stick_R_up.png" },
            { "RSDown", "ic_key_stick_R_down.png" },
            { "RSLeft",    "ic_key_stick_R_left.png" },
            { "RSRight",   "ic_key_stick_R_right.png" },
            { "RSUpLeft",  "ic_key_stick_R_up_left.png" },
            { "RSUpRight",  "ic_key_stick_R_up_right.png" },
            { "RSDownLeft",  "ic_key_stick_R_down_left.png" },
            { "RSDownRight",  "ic_key_stick_R_down_right.png" },
            { "L2", "ic_key_L2.png" },
            { "R2", "ic_key_R2.png" },
            { "STA",   "ic_key_menu.png" },
            { "SEL", "ic_key_viewkey.png" },
        };

        /// <summary>
        /// The macro names read from a names file, padded with empty names up to count entries.
        /// An array that already has count or more entries is returned as it is.
        /// </summary>
        internal static string[] PadNames(string[] names, int count)
        {
            // Concat appends count - names.Length empty strings: 3 names with count 8 gain 5 and
            // come back as a new 8-element array. When no padding is needed the same array
            // instance is returned, so writes to the result also change the input. A null names
            // throws.
            return names.Length >= count ? names : names.Concat(Enumerable.Repeat("", count - names.Length)).ToArray();
        }

        /// <summary>
        /// A display-time box's seconds: its number, int.MaxValue for digits too long for an int, 0 otherwise.
        /// </summary>
        internal static int ParseShowtime(string text)
        {
            int value;
            // TryParse with default integer rules accepts a leading sign and surrounding white
            // space, so "-3" returns -3 and " 7 " returns 7.
            if (int.TryParse(text, out value))
                return value;
            // Reached only after parsing fails: "99999999999" is all digits but too large for an
            // int, so it becomes int.MaxValue, while "", null or "12a" become 0.
            return (!string.IsNullOrEmpty(text) && text.All(char.IsDigit)) ? int.MaxValue : 0;
        }

        // Clamps a display-time box to 5–60 s; an out-of-range box is rewritten with the bound
        // before the bound is returned.
        internal static int ClampShowtime(TextBox box)
        {
            // "abc" parses to 0 and is rewritten to "5"; "99999999999" parses to int.MaxValue and
            // is rewritten to "60"; "30" returns 30 with its text left as typed.
            int value = ParseShowtime(box.Text);
            if (value < 5)
            {
                // Text is set on a WPF TextBox, so this must run on the thread that owns the box,
                // and any TextChanged handler on it fires again with the bound.
                box.Text = "5";
                return 5;
            }
            // Tested after the lower bound, so values from 5 to 60 inclusive pass through
            // unchanged.
            if (value > 60)
            {
                box.Text = "60";
                return 60;
            }
            return value;
        }
    }
}
