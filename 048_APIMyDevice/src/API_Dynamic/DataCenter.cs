/*
 * Static state shared across the plugin. PluginClass stores the host's component ID, platform info
 * and feedback handler here. C_Feedback reads the motherboard fields and the 8-byte UWP version
 * command from it.
 */
using System;
using System.Collections.Generic;
using CS_CommonAPI;
using System.IO;

namespace API_My_Device
{
    static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "My Device";
        internal static String[] DisplayName = { "My Device"};
        internal static Struct_PlatformInfo PlatformInfo;
        internal static List<CS_CommonAPI.Struct_ProcessData> List_ProcessData = new List<Struct_ProcessData>();
        internal static CommandHandler Transfer_ToAPI = null;

        /// <summary>
        /// Matched against the first 8 bytes of a request; the bytes after them are version text.
        /// </summary>
        internal static Byte[] CMD_SendUWP_Version = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06, };
        internal static string countryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MyDevice_Location.dat");
        internal static string ProgramPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        internal static string sProductName;
        internal static string sMB_SerialNumber;
        internal static string sVGA_SerialNumber;
        internal static string VGA_SN = "";
        internal static bool isArm64 = false;

        internal static System.Text.StringBuilder sb;

    }
}
