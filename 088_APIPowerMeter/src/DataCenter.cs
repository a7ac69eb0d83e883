/*
 * Static state shared by the plugin: host identity, the host callback, the single C_PowerMeter,
 * the latest engine snapshot and the power-saving values C_Feedback reports, plus Print for
 * logging.
 */
using CS_CommonAPI;
using System;
using System.IO;
using System.Text;

namespace API_Power_Meter
{   
    internal static class DataCenter
    {
        internal static int ComponentID = 0;

        internal static string ComponentName = "Power Meter";

        internal static string[] DisplayName = new string[] { "Power Meter" };

        internal static Struct_PlatformInfo PlatformInfo;
        
        internal static CS_CommonAPI.CommandHandler Transfer_ToAPI = null;

        internal static C_PowerMeter _PowerMeter = null;

        internal static Struct_CC_Engine SM_Cur = null;

        internal static bool IsSupport = false;

        internal static uint cpuUsageLimit_Min = 5;

        internal static uint cpuUsageLimit_Max = 100;

        internal static uint displayTimeout = 5;

        internal static uint sleepTimeout = 15;

        internal static uint brightness = 50;

        internal static bool bS0ix = false;

        /// <summary>
        /// The file name carries the date from when the class is first used, so a long-running
        /// process keeps appending to that one file after midnight.
        /// </summary>
        private static string Log_FilePath = string.Format("{0}{1}\\{2}_{3}.txt", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "\\PELRAVEL\\PELRAVEL Center\\Log\\Power Meter", "Power Meter", DateTime.Now.ToString("yyyy_MM_dd"));

        /// <summary>
        /// Appends one timestamped line, creating the log folder if needed; null or empty text is
        /// ignored, and any I/O error is swallowed so a logging failure does not reach the caller.
        /// </summary>
        internal static void Print(string In_LogContent)
        {
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    if (!Directory.Exists($"{Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)}{"\\PELRAVEL\\PELRAVEL Center\\Log\\Power Meter"}"))
                    {
                        Directory.CreateDirectory($"{Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)}{"\\PELRAVEL\\PELRAVEL Center\\Log\\Power Meter"}");
                    }
                    new FileInfo(Log_FilePath);
                    using (StreamWriter str = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        str.WriteLine($"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")}{"      "}{In_LogContent}");
                        str.Flush();
                    }
                }
                catch
                {

                }
            }
        }
    }
}
