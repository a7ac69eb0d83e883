/*
 * Holds the component's shared static state: identity strings, the connection flag, the C_PSU
 * instance that C_Feedback.DataResponse creates on demand, and the marketing-name data. It also
 * holds the byte-array command prefixes that DataResponse matches requests against. A registry
 * read helper returns null on any failure.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Runtime.Serialization;

using CS_CommonAPI;

namespace API_Power_Supply_Unit
{
    static class DataCenter
    {
        #region RegistryReadValue
        /// <summary>
        /// Opens the hive in the requested view (32-bit by default), then opens the subkey
        /// read-only and returns the named value. A missing key, a missing value or any thrown
        /// exception gives null.
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey hRegKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                hRegKey = hRegKey.OpenSubKey(sRegPath, false);
                if (hRegKey != null)
                    return hRegKey.GetValue(sValueName, null);
            }
            catch (Exception) { }

            return null;

        }
        #endregion
        #region Parameter
        internal static int ComponentID = 0;
        internal static string ComponentName = "Power Supply Unit";
        /// <summary>
        /// Built from ComponentName during static initialization, so reassigning ComponentName
        /// later does not change this array.
        /// </summary>
        internal static string[] DisplayName = new string[] { ComponentName };

        internal static CommandHandler Transfer_ToAPI = null; //Interface Parameter
        internal static Struct_PlatformInfo PlatformInfo;

        internal static C_PSU _C_PSU = null;

        internal static string sAdmins = "";

        /// <summary>
        /// Returned as a single byte for the connection query, so it must stay within 0 to 255.
        /// </summary>
        internal static int isConnected = 0;
        internal static List<string> list_CurrentDevice = null;
        internal static bool bSupportPlatform = false;

        public static byte[] CMD_IsConnected = new byte[2];

        static internal byte[] CMD_USB_CreationEvent = { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x01 };
        static internal byte[] CMD_USB_DeletionEvent = { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x02 };
        static internal byte[] CMD_USB_DeviceChange = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x08 };
        /// <summary>
        /// DataResponse compares these prefixes on their first two bytes; CMD_MKT_Name below is
        /// compared on all four.
        /// </summary>
        static internal byte[] CMD_GetProfileObj = new byte[] { 6, 1 };
        static internal byte[] CMD_SetProfile = new byte[] { 6, 2 };
        static internal byte[] CMD_SetWelcomeRegistry = new byte[] { 6, 3 };
        static internal byte[] CMD_SetZeroFanModeRegistry = new byte[] { 6, 4 };
        static internal byte[] CMD_SetOCPAlertRegistry = new byte[] { 6, 5 };
        static internal byte[] CMD_MKT_Name = new byte[] { 0x03, 0xff, 0x00, 0x01 };

        /// <summary>
        /// The JSON keys LIST and VERSION map to the models and Version fields through their
        /// DataMember names.
        /// </summary>
        [DataContract()]
        public class SupportList
        {
            [DataMember(Name = "LIST")]
            public List<ModelList> models =null;
            [DataMember(Name = "VERSION")]
            public string Version = "0.0.0.0";
        }

        [DataContract()]
        public class ModelList
        {
            [DataMember(Name = "PID")]
            public string pid = "";
            [DataMember(Name = "MKTName")]
            public string mkt = "";
            [DataMember(Name = "Type")]
            public string type = "";
        }


        internal static Version SDKVersion = null;

        /// <summary>
        /// An empty value means the name is not resolved yet, and DataResponse then calls
        /// CheckTitleName before replying.
        /// </summary>
        internal static string sMKT_Name = "";

        internal static SupportList MKT_List = null;
        internal static bool isArm64 = false;
        #endregion
    }

}
