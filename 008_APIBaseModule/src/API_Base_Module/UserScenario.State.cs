/*
 * Declares the static state of the UserScenario partial class. This covers a GUID struct laid out
 * like the native GUID, three stored GUID values, and flags, strings, counters, threads and a
 * timer held in static fields. All of it is initialized once, when the type is first used, and is
 * shared by every caller in the process.
 */
using Microsoft.Win32;
using NB_Support;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceProcess;
using System.Threading;
using static NB_Support.Features;

namespace API_Base_Module
{
    /// <summary>
    /// User Scenario API
    /// All the exceptional case should be throw / catched by Main Control
    /// </summary>
    /// 

    internal static partial class UserScenario
    {
        #region WMI - WmiMonitorID

        // Identifying Windows Power Plans
        // powerprofile.h - Device Data Structures
        // http://msdn.microsoft.com/en-us/library/aa373214.aspx
        [StructLayout(LayoutKind.Sequential)]
        public struct GUID
        {
            /// <summary>
            /// Sequential layout with one 4-byte field, two 2-byte fields and an inline 8-byte
            /// array gives the 16-byte native GUID layout, so the struct can be marshalled as a
            /// native GUID.
            /// </summary>
            public uint Data1;
            public ushort Data2;
            public ushort Data3;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] Data4;

            /// <summary>
            /// Check if another GUID is same as current
            /// </summary>
            public bool Equals(GUID input)
            {
                // Data4 is compared element by element, because comparing the arrays directly
                // would only test reference identity. This is an overload that takes a GUID, so ==
                // and object.Equals are not affected.
                return (Data1 == input.Data1 && Data2 == input.Data2 && Data3 == input.Data3 &&
                        Data4.SequenceEqual(input.Data4));
            }
        }
        private static GUID Balanced_GUID = new GUID() { Data1 = 0, Data2 = (0), Data3 = (0), Data4 = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 } };
        /// <summary>
        /// Each part spells out the braced GUID in the trailing comment, with Data4 holding its
        /// last eight bytes in order.
        /// </summary>
        private static GUID Performance_GUID = new GUID() { Data1 = 0xDED574B5, Data2 = (0x45A0), Data3 = (0x4F42), Data4 = new byte[] { (0x87), (0x37), (0x46), (0x34), (0x5C), (0x09), (0xC2), (0x38) } };// {DED574B5-45A0-4F42-8737-46345C09C238}
        private static GUID Effective_GUID = new GUID() { Data1 = 0x961CC777, Data2 = (0x2547), Data3 = (0x4F9D), Data4 = new byte[] { (0x81), (0x74), (0x7D), (0x86), (0x18), (0x1B), (0x8A), (0x7A) } };// {961CC777-2547-4F9D-8174-7D86181B8A7A}
        public static string BaseBoardProduct = string.Empty;
        public static string SystemProductName = string.Empty;
        internal static Scenario_Index Scenario_Info = new Scenario_Index();
        internal static Shift Shift_Data = new Shift();
        internal static DefalutData DefalutInfo = new DefalutData();
        internal static User_DefalutData User_Data = new User_DefalutData();
        private static Dictionary<string, int> SpecialMKT_OC = new Dictionary<string, int>();
        public static bool Is_G_Mode = false;

        public static bool Support_TDP = false;
        public static bool Support_PRC = false;
        public static bool seting_UserScenarioMode = false;
        public static int seting_UserScenarioForNull_index = -1;
        public static string userSetStorage = string.Empty;
        public static bool setScanCode = false;
        public static bool isSupportXTU = false;
        internal static Thread Thread_Brightness = null;
        internal static bool P_userScearoioIsLoad = false;

        internal static bool curretnSetValue = false;
        private static bool userCurrentSetBrightness = false;
        private static Thread checkIntelServiceInitialized_timer = null;

        #endregion WMI - WmiMonitorID

        public static string MKT_Name = string.Empty;

        /// <summary>
        /// Null until assigned, so any use must check for null first.
        /// </summary>
        public static System.Timers.Timer shiftTimer = null;

        /// <summary>
        /// Registry path in the 32-bit view of HKLM, written in the full-hive form that
        /// Registry.GetValue and Registry.SetValue take.
        /// </summary>
        private static string sDir = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB";
        private static int PL_1_Current = 10;
        private static int PL_2_Current = 10;
        private static bool reset_OC = false;
        private static bool isReCheckFan = false;
        private static int index_powerMode = 9;
        private static bool isCoolerBoost = false;
    }
}
