/*
 * Holds the component's shared static state: host callback handlers, a component ID, references to
 * the main-window and cooling-wizard views in standard and PCIE5 forms, the PSU_All reading set,
 * the OCP_State_12V2x6 block, fixed command byte arrays, profile and device fields, and two
 * helpers that swap a theme dictionary in Application.Current. Every member is static, so all code
 * in the plug-in reads and writes the same values. The reference and handler fields start null
 * until assigned. SetApplicationTheme always runs RemoveApplicationTheme before it merges, and the
 * removal matches by a pack path built from UC_ComponentName.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows;

namespace UC_Power_Supply_Unit
{
    internal static class DataCenter
    {
        internal static int ComponentID = 0;

        /// <summary>
        /// Starts null, so it has to be assigned before anything sends through it.
        /// </summary>
        internal static CS_CommonAPI.CommandHandler Transfer_ToUI = null;

        #region Struct

        /// <summary>
        /// One set of readings, all doubles that default to 0 in a new instance: a V_Out_/I_Out_
        /// pair per output, twelve I_Out_12V2x6_ fields in two groups of six, then P_Out, Eff, Temp
        /// and Fan_Speed. As a struct it is copied on assignment, so changing a copy leaves the
        /// source unchanged.
        /// </summary>
        internal struct PSU_All
        {
            public double V_Out_12;
            public double I_Out_12;

            public double V_Out_5;
            public double I_Out_5;

            public double V_Out_3_3;
            public double I_Out_3_3;

            public double V_Out_12V1;
            public double I_Out_12V1;

            public double V_Out_12V2;
            public double I_Out_12V2;

            public double V_Out_12V3;
            public double I_Out_12V3;

            public double V_Out_12V4;
            public double I_Out_12V4;

            public double V_Out_12V5;
            public double I_Out_12V5;

            // [12V_HPWR] v1.5
            public double I_Out_12V2x6_1_1;
            public double I_Out_12V2x6_1_2;
            public double I_Out_12V2x6_1_3;
            public double I_Out_12V2x6_1_4;
            public double I_Out_12V2x6_1_5;
            public double I_Out_12V2x6_1_6;

            public double I_Out_12V2x6_2_1;
            public double I_Out_12V2x6_2_2;
            public double I_Out_12V2x6_2_3;
            public double I_Out_12V2x6_2_4;
            public double I_Out_12V2x6_2_5;
            public double I_Out_12V2x6_2_6;

            public double P_Out;
            public double Eff;
            public double Temp;
            public double Fan_Speed;
        }

        /// <summary>
        /// Two mirrored halves, suffixed _1 and _2, each with a status, two UInt32 counters and six
        /// currents. A default instance has both statuses at Normal, because Normal is 0.
        /// </summary>
        public struct OCP_State_12V2x6
        {
            public OCP_12V2x6_Status Status_1;
            public UInt32 RunTime_1;
            public UInt32 TotalTime_1;
            public double I_Out_1_1;
            public double I_Out_1_2;
            public double I_Out_1_3;
            public double I_Out_1_4;
            public double I_Out_1_5;
            public double I_Out_1_6;

            public OCP_12V2x6_Status Status_2;
            public UInt32 RunTime_2;
            public UInt32 TotalTime_2;
            public double I_Out_2_1;
            public double I_Out_2_2;
            public double I_Out_2_3;
            public double I_Out_2_4;
            public double I_Out_2_5;
            public double I_Out_2_6;
        }

        /// <summary>
        /// Stored as a byte, and the unnamed members count up from Normal, so OCP_Point is 1,
        /// Current_Diff is 2 and OCP_18A is 3. A byte cast from any other value, such as 4, is
        /// still accepted but matches no name.
        /// </summary>
        public enum OCP_12V2x6_Status : byte
        {
            Normal = 0,
            OCP_Point,
            Current_Diff,
            OCP_18A
        }

        #endregion Struct

        /// <summary>
        /// View references for the standard and PCIE5 pages; all four start null and must be
        /// checked before use.
        /// </summary>
        internal static UC_CoolingWizard _UC_CoolingWizard = null;
        internal static UC_CoolingWizard_PCIE5 _UC_CoolingWizard_PCIE5 = null;

        internal static UC_PSUMainWindow _PSU = null;
        internal static UC_PSUMainWindow_PCIE5 _PSU_PCIE5 = null;

        internal static string ProfileData = "";
        internal static int deviceModel = 99;
        internal static int PELRAVELTempUnit = -1;
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;

        /// <summary>
        /// These command arrays are plain static byte arrays, not read-only ones, so a write into
        /// any element changes it for every later user of the same field.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        internal static byte[] CMD_Change_UIStyle_Language = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };

        internal static bool bSupportPlatform = false;
        internal static int iCurIndex = 0;


        internal static ResourceDictionary res_PSULangDictionary = null;

        internal static byte[] CMD_SendUWP_Version = new byte[8] { 0x05, 0x3, 0x1, 0x8, 0x7, 0x0, 0x0, 0x6 };
        internal static byte[] CMD_USB_CreationEvent = new byte[8] { 0x05, 0x3, 0x1, 0x8, 0x9, 0x9, 0x0, 0x1 };
        internal static byte[] CMD_USB_DeletionEvent = new byte[8] { 0x05, 0x3, 0x1, 0x8, 0x9, 0x9, 0x0, 0x2 };
        internal static byte[] CMD_USB_DeviceChange = new byte[8] { 0x05, 0x3, 0x1, 0x8, 0x7, 0x0, 0x0, 0x8 };
        internal static bool bUSBConnected = false;

        internal static byte[] CMD_Show_PSU = new byte[9] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x18, 0x01 };
        internal static byte[] CMD_Hide_PSU = new byte[9] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x18, 0x02 };
        internal static byte[] CMD_Notify_Other_ShowPSU = new byte[5]{0x00, 0x03, 0xFF, 0xFF, 0x01};
        internal static byte[] CMD_Notify_Other_HidePSU = new byte[5]{0x00, 0x03, 0xFF, 0xFF, 0x02};
        internal static byte[] CMD_WndProc_S3S4 = new byte[8] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0B };
        internal static byte[] CMD_Show_PopWindow_Mask = new byte[8] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01};
        internal static byte[] CMD_Hide_PopWindow_Mask = new byte[8] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };

        internal static byte[] CMD_GetProfileObj = new byte[2] { 0x06, 0x01 };
        internal static byte[] CMD_SetProfile = new byte[2] { 0x06, 0x02 };

        /// <summary>
        /// Null until a device list is assigned, not an empty list, so iterating it needs a null
        /// check first.
        /// </summary>
        internal static List<string> list_CurrentDevice = null;

        internal static byte[] CMD_SetWelcomeRegistry = new byte[2] { 0x06, 0x03 };
        internal static byte[] CMD_SetZeroFanModeRegistry = new byte[2] { 0x06, 0x04 };
        internal static byte[] CMD_SetOCPAlertRegistry = new byte[2] { 0x06, 0x05 };

        internal static byte[] CMD_Show_PSU_AlertPop = new byte[8] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x31 };

        internal static byte[] CMD_MKT_Name = new byte[4] { 0x03, 0xFF, 0x00, 0x01 };

        internal static byte[] CMD_ReleaseAllModule = new byte[8] { 0x05, 0x3, 0x1, 0x8, 0x7, 0x0, 0x0, 0x7 };
 
        internal static string sMKT_Name = "";

        internal static string ComponentName = "Power Supply Unit";
        /// <summary>
        /// UC_ComponentName is part of the pack path that RemoveApplicationTheme searches for, so
        /// renaming it changes which merged dictionaries get removed.
        /// </summary>
        internal static string UC_ComponentName = "UC_Power Supply Unit";

        /// <summary>
        /// The main page's fan view reads its pens as it is built, before the page joins the host, when
        /// only Application.Current's dictionaries reach it; MainEntry builds the wizard page first
        /// (CoolWizardInit), so the wizard page's theme file goes there too, in place of one merged before.
        /// </summary>
        internal static void SetApplicationTheme(Uri source)
        {
            // Matching is by the component's Resources/Img/ pack path, so a source outside that
            // path would not be removed by a later call and would stay merged next to the new one.
            RemoveApplicationTheme();
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = source });
        }

        /// <summary>
        /// Takes the theme file SetApplicationTheme merged out of Application.Current (PluginClass.Release).
        /// </summary>
        internal static void RemoveApplicationTheme()
        {
            // ToList takes a snapshot before the loop, because removing from MergedDictionaries
            // while enumerating the live Where query would throw. Dictionaries without a Source
            // are skipped. Contains is ordinal and case-sensitive, so a source matches only with
            // the exact casing, including ";Component/".
            foreach (ResourceDictionary RD in Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", UC_ComponentName))).ToList())
                Application.Current.Resources.MergedDictionaries.Remove(RD);
        }
        /// <summary>
        /// One-entry arrays, so any index other than 0 throws.
        /// </summary>
        internal static string[] FeatureName = new string[] { "Power Supply Unit" };
        internal static string[] DisplayName = new string[] { "Power Supply Unit" };

        /// <summary>
        /// Starts null, like Transfer_ToUI.
        /// </summary>
        internal static CS_CommonAPI.CoolingWizardHandler Transfer_ToModule = null;

        /// <summary>
        /// Null until set, so comparisons against it need a null check.
        /// </summary>
        internal static System.Version SDKVersion = null;
    }
}
