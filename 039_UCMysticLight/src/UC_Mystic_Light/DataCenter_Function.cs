/*
 * Holds the component's fixed identity, its UI theme ids, the byte commands it sends, its registry
 * key paths, and shared static flags and lists that other parts of the component read and write.
 * Two fields are filled when the type is first initialized: one reads the SDK WorkDir registry
 * value, and the next loads Data\Device.dat beneath that directory. Static initializers within one
 * file run top to bottom, so InstallPath is set before List_FileContent, and ComponentName is set
 * before the registry paths built from it.
 */
using System;
using System.Collections.Generic;

namespace UC_Mystic_Light
{
    internal static partial class DataCenter
    {
        /// <summary>
        /// Theme ids are explicit numbers with a gap after 16, and the two system themes are 21 and
        /// 22, so code must not assume the values are contiguous.
        /// </summary>
        internal enum Enum_UI_Platform
        {
            Dark = 1,
            Light = 2,
            EVA_Dark = 3,
            EVA_Light = 4,
            Pink = 5,
            Star = 6,
            HighContrast = 7,
            NORDEVEX = 8,
            MLG = 9,
            MonsterHunter = 10,
            Stalker = 11,
            ToyStory = 12,
            MLG_S_Light = 13,
            MLG_S_Dark = 14,
            MLG_S_Light_NB = 15,
            MLG_S_Dark_NB = 16,
            SystemDark = 21,
            SystemLight = 22,
        }

        #region Variables
        internal static int ComponentID = 0;
        internal static string ComponentName = "Mystic Light";
        internal static string[] FeatureName = new string[] { "Mystic Light" };
        internal static string[] DisplayName = new string[] { "Mystic Light" };
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        internal static CS_CommonAPI.CommandHandler Transfer_ToUI = null;
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 9, 9, 9, 9, 255, 255, 255, 7 };
        internal static byte[] CMD_SendUWP_Version = new byte[] { 5, 3, 1, 8, 7, 0, 0, 6 };
        internal static byte[] CMD_Show_ML_AB = new byte[] { 3, 0, 0, 1, 255, 255, 255, 1 };
        internal static UC_Mystic_LightClass _Mystic_Light = null;
        internal static AmbiWindow _W_AmbiWindow = null;
        internal static List<String> List_CurrentDevice = null;
        internal static List<Struct_PartItem> List_Struct_PartItem = null;
        internal static String[] Array_StrValue = null;
        /// <summary>
        /// Read once when DataCenter is initialized, always from the fixed Wow6432Node path. The
        /// value is used below as a directory prefix.
        /// </summary>
        internal static string InstallPath = CS_CommonAPI.C_Registry.GetExternKeyValue(@"SOFTWARE\Wow6432Node\MSI\MSI Center\Component\SDK\", "WorkDir");
        /// <summary>
        /// The path is built by plain concatenation, so WorkDir must end with a backslash. For
        /// example, "C:\X\" gives "C:\X\Data\Device.dat".
        /// </summary>
        internal static List<string> List_FileContent = CS_CommonAPI.C_File.GetFileContent_List(InstallPath + @"Data\Device.dat");
        internal static List<string> List_FileUI_Define = new List<string>();
        internal static List<string> List_Device_Image_Define = new List<string>();
        internal static List<string> List_GameSync_Define = new List<string>();

        #region Reg_Path
        /// <summary>
        /// Chooses the Wow6432Node view only on a 64-bit OS. A 64-bit OS gives
        /// SOFTWARE\Wow6432Node\MSI\MSI Center, and a 32-bit OS gives SOFTWARE\MSI\MSI Center.
        /// </summary>
        internal static readonly string Path_Reg_MSI_Center = String.Format(@"SOFTWARE{0}\MSI{1}", (Environment.Is64BitOperatingSystem ? @"\Wow6432Node" : ""), @"\MSI Center");
        /// <summary>
        /// Built from ComponentName, which is declared earlier and so is already set. With "Mystic
        /// Light" this path ends in \Component\Mystic Light, the same as Path_Reg_MysticLight
        /// below.
        /// </summary>
        internal static readonly string Path_Reg_ML = Path_Reg_MSI_Center + @"\Component\" + ComponentName;
        internal static readonly string Path_Reg_ML_LED = Path_Reg_ML + @"\LED";
        internal static readonly string Path_Reg_ML_Control = Path_Reg_ML + @"\ML Control";
        internal static readonly string Path_Reg_AIEngine = Path_Reg_MSI_Center + @"\Component\AI Engine";
        internal static readonly string Path_Reg_MysticLight = Path_Reg_MSI_Center + @"\Component\Mystic Light";
        #endregion

        #region For_RefreshUI variables
        internal static string str_device = "";
        internal static bool bPELRAVEL = true;
        internal static bool bEnter = false;
        internal static bool b7D62_4483 = false;
        #endregion

        #region For_PerKey variables
        internal static bool bModified_PerKey = false;//設定是否有變更
        internal static bool bModified_PerKey_Profile = false;
        internal static bool bModified_PerKey_AllSync = false;
        internal static bool bModified_PerKey_Tbtn = false;
        internal static bool bModified_PerKey_OtherFeature = false;
        internal static bool bModified_PerKey_Close = false;
        internal static bool bModified_PerKey_Exit = false;
        internal static bool bModified_PerKey_Port = false;
        internal static bool PerKey_IsAllSync = false;
        #endregion

        /// <summary>
        /// The lock and unlock commands share their first seven bytes. The four nine-byte variants
        /// below append one more byte to an eight-byte command, so each is told apart by its
        /// trailing bytes.
        /// </summary>
        internal static byte[] CMD_MysticLight_LockUI = new byte[] { 5, 3, 1, 8, 7, 1, 1, 6 };//鎖UI
        internal static byte[] CMD_MysticLight_UnLockUI = new byte[] { 5, 3, 1, 8, 7, 1, 1, 7 };//解鎖UI[關閉視窗]
        internal static byte[] CMD_MysticLight_UnLockUI_ML = new byte[] { 5, 3, 1, 8, 7, 1, 1, 7, 1 };//解鎖UI[回ML功能頁]
        internal static byte[] CMD_MysticLight_UnLockUI_Close = new byte[] { 5, 3, 1, 8, 7, 1, 1, 7, 2 };//解鎖UI[按下X]
        internal static byte[] CMD_MysticLight_UnLockUI_Exit = new byte[] { 5, 3, 1, 8, 7, 1, 1, 7, 3 };//解鎖UI[按下Exit]
        internal static byte[] CMD_MysticLight_LockUI_ML = new byte[] { 5, 3, 1, 8, 7, 1, 1, 7, 4 };//鎖UI[因為按下ML功能]
        #endregion
    }
}
