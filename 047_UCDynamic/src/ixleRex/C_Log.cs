using Microsoft.Win32;
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace ixleRex
{
    /// <summary>
    /// Static file logger; Init must run before Print, or Print writes to an empty path and the
    /// failure is swallowed.
    /// </summary>
    public static class C_Log
    {
        private static string Log_FilePath = "";
        //封包Log最大大小
        private static int Log_MaxSize = 5242880;

        /// <summary>
        /// Initial parameter of logger
        /// </summary>
        /// <param name="Path_Root">The path which log file located</param>
        /// <param name="Path_Extend">The extend path which log file located</param>
        /// <param name="FileName">The log file name</param>
        public static void Init(string Path_Root, string Path_Extend, string FileName)
        {
            // One file per day of Init, e.g. root "C:\ProgramData", extend "\Logs", name "App"
            // gives "C:\ProgramData\Logs\App_2024_01_31.txt"; the date is fixed at Init, not per
            // write.
            Log_FilePath = string.Format("{0}{1}\\{2}_{3}.txt", Path_Root, Path_Extend, FileName, System.DateTime.Now.ToString("yyyy_MM_dd"));
            if (!Directory.Exists(string.Format("{0}{1}", Path_Root, Path_Extend)))
            {
                Directory.CreateDirectory(string.Format("{0}{1}", Path_Root, Path_Extend));
            }
        }

        /// <summary>
        /// Print the log without exception
        /// </summary>
        /// <param name="In_LogContent">The content which would show on log file</param>
        public static void Print(string In_LogContent)
        {
            // Null or empty content writes nothing, not even a timestamp line.
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    FileInfo aFileInfo = new FileInfo(Log_FilePath);
                    // Past 5 MB (5242880 bytes) the whole file is deleted rather than trimmed, so
                    // older lines are lost at once.
                    if (aFileInfo.Exists == true && aFileInfo.Length > Log_MaxSize)
                    {
                        aFileInfo.Delete();
                    }
                    using (StreamWriter sw = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        sw.WriteLine(string.Format("{0}      {1}", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        sw.Flush();
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Print the log with exception
        /// </summary>
        /// <param name="In_Explanation">The content which would show on log file</param>
        /// <param name="In_Exception">The exception</param>
        public static void Print(string In_Explanation, Exception In_Exception)
        {
            // This overload is keyed on the exception, so a null exception drops the explanation
            // too.
            if (In_Exception != null)
            {
                try
                {
                    FileInfo aFileInfo = new FileInfo(Log_FilePath);
                    if (aFileInfo.Exists == true && aFileInfo.Length > Log_MaxSize)
                    {
                        aFileInfo.Delete();
                    }
                    using (StreamWriter sw = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        sw.WriteLine(string.Format("{0}      {1} : {2}", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_Explanation, In_Exception.ToString()));
                        sw.Flush();
                    }
                }
                catch { }

            }
        }
    }
}
