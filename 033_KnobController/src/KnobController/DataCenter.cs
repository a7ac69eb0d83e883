using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace KnobController
{
    /// <summary>
    /// The knob controller's settings: its name, folders and registry keys (full paths under
    /// HKLM, as Common_API takes them), the components it commands and their command bytes, and
    /// the readings last taken from the engines.
    /// </summary>
    internal static class DataCenter
    {
        internal static readonly string AppName = Assembly.GetExecutingAssembly().GetName().Name;
        internal static readonly string AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        internal static readonly string AppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        internal static readonly string Path_Log = AppPath + "\\Log\\" + AppName + ".log";
        internal static readonly string Path_Profille = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\KnobController\\Profile.json";
        internal static readonly string Path_MysticLight_LedKeeper = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light";

        // Registry keys: the centre's root and its components.
        internal static readonly string Path_Reg_MC = CRegistry.PELRAVEL_Project_Path;
        internal static readonly string Path_Reg_KnobController = CRegistry.KnobController_Path;
        internal static readonly string Path_Reg_KC013 = CRegistry.KC013_Path;
        internal static readonly string Path_Reg_ActionData = CRegistry.ActionData_Path;
        internal static readonly string Path_Reg_MysticLightSync = CRegistry.MysticLightSync_Path;
        internal static readonly string Path_Reg_MysticLight_LED = CRegistry.MysticLightData_Path;
        internal static readonly string Path_Reg_GamingGear_MainData = Path_Reg_MC + "\\Component\\Gaming Gear\\MainData";
        internal static readonly string Path_Reg_Obnenex = Path_Reg_MC + "\\Component\\Obnenex";
        internal static readonly string Path_Reg_UserScenario = Path_Reg_MC + "\\Component\\User Scenario";
        internal static readonly string Path_Reg_GamingMode = Path_Reg_MC + "\\Component\\Gaming Mode";
        internal static readonly string Path_Reg_SDK = Path_Reg_MC + "\\Component\\SDK";
        internal static readonly string Path_Reg_SyncData = Path_Reg_MC + "\\SyncData";

        /// <summary>The model name from WMI (Win32_ComputerSystem), read at start.</summary>
        internal static string MKT_T1
        {
            get { return Class_API.Class_WMI_Information.System_Product_T1; }
        }

        /// <summary>The language of the knob's images, as the settings window stores it.</summary>
        internal static int LCID_UI
        {
            get { return Common_API.GetRegKey_Int(Path_Reg_KnobController, "LCID_UI"); }
        }

        internal static bool bIsInstalled_MysticLight
        {
            get { return Common_API.GetRegKey_String(Path_Reg_MC + "\\Component\\Mystic Light", "Version") != ""; }
        }

        private static readonly Dictionary<string, string> FestivalDate = new Dictionary<string, string>
        {
            { "0401", "aprilfool" }, { "1225", "christmas" }, { "1031", "halloween" }, { "0101", "newyear" }, { "0214", "valentine" }
        };

        /// <summary>
        /// Today's festival animation ("None" on other days), by the date rule of the touch panel's
        /// host (092): fixed dates, and Thanksgiving (second Monday of October in Canada, fourth
        /// Thursday of November elsewhere).
        /// </summary>
        internal static string CurrentFestival
        {
            get
            {
                DateTime today = DateTime.Today;
                if (FestivalDate.ContainsKey(today.ToString("MMdd")))
                {
                    return FestivalDate[today.ToString("MMdd")];
                }
                int week = (today.Day - 1) / 7 + 1;
                if (RegionInfo.CurrentRegion.TwoLetterISORegionName == "CA")
                {
                    return (today.Month == 10 && week == 2 && today.DayOfWeek == DayOfWeek.Monday) ? "thanksgiving" : "None";
                }
                return (today.Month == 11 && week == 4 && today.DayOfWeek == DayOfWeek.Thursday) ? "thanksgiving" : "None";
            }
        }

        // The components the knob commands, by the IDs they register under Component\<name>.
        internal static int ComponentID_AIEngine
        {
            get { return Common_API.GetRegKey_Int(Path_Reg_MC + "\\Component\\AI Engine", "ID"); }
        }

        internal static int ComponentID_GamingMode
        {
            get { return Common_API.GetRegKey_Int(Path_Reg_GamingMode, "ID"); }
        }

        internal static int ComponentID_UserScenario
        {
            get { return Common_API.GetRegKey_Int(Path_Reg_UserScenario, "ID"); }
        }

        internal static int ComponentID_TrueColor
        {
            get { return Common_API.GetRegKey_Int(Path_Reg_MC + "\\Component\\True Color", "ID"); }
        }

        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo = null;
        internal static CS_CommonAPI.Struct_CC_Engine CC_Engine = null;
        internal static List<CS_CommonAPI.Struct_VGA_EngineV2> List_VGA_Engine = null;

        // Engine commands (to 9999): board and graphics readings, and the hardware monitor on/off.
        internal static byte[] CMD_PlatformInfo = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x02 };
        internal static byte[] CMD_CC_Engine = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_VGA_Engine_GetCurDataV2 = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x04 };
        internal static byte[] CMD_Device_Start = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x05, 0x06 };
        internal static byte[] CMD_Device_Stop = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x05, 0x07 };
        internal static byte[] CMD_Common_Engine_FreeMemory = { 0x05, 0x03, 0x01, 0x08, 0x03, 0x00, 0x00, 0x01 };

        // AI Engine master switch, user scenario modes.
        internal static byte[] CMD_Master_Enabled = { 0x01, 0x01, 0x01, 0x01 };
        internal static byte[] CMD_Master_Disabled = { 0x01, 0x01, 0x01, 0x02 };
        internal static byte[] CMD_UserScenario_SetCancelMode = { 0x01, 0x00 };
        internal static byte[] CMD_UserScenario_SetExtremeMode = { 0x01, 0x01 };
        internal static byte[] CMD_UserScenario_SetBalancedMode = { 0x01, 0x02 };
        internal static byte[] CMD_UserScenario_SetSlientMode = { 0x01, 0x03 };
        internal static byte[] CMD_UserScenario_SetUserMode = { 0x01, 0x04 };

        // The colour-profile component's refresh: that component and its command bytes are not in
        // the repo, so an empty command is sent, which no handler acts on.
        internal static byte[] CMD_TrueColor_RefreshUI = new byte[0];
    }
}
