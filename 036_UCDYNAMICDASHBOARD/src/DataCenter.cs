using CS_CommonAPI;
using System;
using System.Collections.Generic;

namespace UC_DYNAMIC_DASHBOARD
{
    /// <summary>
    /// Shared static state of the component: its names, the host's platform information and
    /// handler, the host commands it sends and answers, and the LCD state flags.
    /// </summary>
    public static class DataCenter
    {
        internal static int ComponentID;
        internal static Struct_PlatformInfo PlatformInfo;
        internal static String ComponentName = "DYNAMIC DASHBOARD";
        internal static String[] FeatureName = new String[] { "DYNAMIC DASHBOARD" };
        internal static String[] DisplayName = new String[] { "DYNAMIC DASHBOARD" };
        /// <summary>Set by the host through PluginClass.Transfer_ToUI.</summary>
        internal static CommandHandler Transfer_ToUI = null;

        internal static Byte[] CMD_Change_UIStyle_Language = new Byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        internal static Byte[] CMD_Show_M_Vision = new Byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x21 };
        internal static Byte[] CMD_Show_PopWindow_Mask = new Byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        internal static Byte[] CMD_Hide_PopWindow_Mask = new Byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };

        internal static MainWIndow _MainWindow = null;

        internal static bool Is4490Connected = false;
        internal static bool IsWaitProcessRunning = false;
        /// <summary>The host's temperature unit (Struct_PlatformInfo.Degree_Temperature).</summary>
        internal static int iDegreeUnit = 0;

        /// <summary>One downloadable LCD content package of the online list (list_4490_1p0.dat, JSON).</summary>
        public class Struct_4490
        {
            public string FileName { get; set; }
            public string VerifyDate { get; set; }
            public string DownloadPath { get; set; }
            public string InstallPath { get; set; }
        }

        public class OnlinePackage_4490
        {
            public List<Struct_4490> List_4490 { get; set; }
        }
    }
}
