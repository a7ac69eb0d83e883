using System.Collections.Generic;
using CS_CommonAPI;

namespace API_System_Diagnosis
{
    /// <summary>
    /// The plug-in's names, the host's data, the disks of the last scan and the two-byte codes the
    /// desktop System Diagnosis page (043) sends, some followed by text.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID;
        internal static string ComponentName = "System Diagnosis";
        internal static string[] DisplayName = { "System Diagnosis" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI;
        internal const string RegPath = @"Component\System Diagnosis";

        /// <summary>The disks of the last scan; null before it ends or after a release.</summary>
        internal static List<C_Disk> Disks;

        internal const byte SSD_InitDLL = 0x01;
        internal const byte SSD_ReleaseDLL = 0x02;
        internal const byte SSD_GetData = 0x03;
        internal const byte SSD_GetTemperature = 0x04;
        internal const byte SSD_GetDiskCount = 0x05;
        internal const byte GetPerformance_Init = 0x06;
        internal const byte GetPerformance_Data = 0x07;
        internal const byte SSD_DriveMap = 0x09;
        internal const byte Start_Backup = 0x12;
        internal const byte Start_Restore = 0x13;
        internal const byte DirectStorage = 0x14;
        internal const byte CloseProcess = 0x16;
        internal const byte DirectStorage_Log = 0x17;
        internal const byte Get_SSDList = 0x18;
        internal const byte DirectStorageRead = 0x20;
        internal const byte FreeUpMemory = 0x22;

        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_Common_Engine_FreeMemory = { 0x05, 0x03, 0x01, 0x08, 0x03, 0x00, 0x00, 0x01 };

        /// <summary>Where the page reads the storage report for a RAID volume's size.</summary>
        internal static string Path_StorageLog = @"C:\PELRAVEL\SystemDiagnosis\StorDiag\PSLogs.txt";
    }
}
