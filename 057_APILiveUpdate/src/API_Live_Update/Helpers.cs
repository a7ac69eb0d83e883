/*
 * Gives shared helpers: debug output, a timestamped log file in the application settings folder,
 * trimming of that log, and single-instance checks through global named mutexes. Log calls
 * FileProcess.AppDataFileExistence first so the log file and its folders exist before it appends.
 * The two instance checks each keep their mutex in a static field so it stays referenced while the
 * process runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;

namespace API_Live_Update
{
    public static class Helpers
    {
        static Mutex mutex;
        /// <summary>
        /// Writes to the debugger only when IsDebugging is true. Calls that leave out the flag
        /// produce no output.
        /// </summary>
        public static void ShowDebug(String debugMsg, bool IsDebugging = false)
        {
            if (IsDebugging)
                NativeMethods.OutputDebugString(string.Format("Debug: {0}", debugMsg));
        }
        public static void Log(string logContent)
        {
            try
            {
                FileProcess.AppDataFileExistence(FileProcess.CombinePath(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__, Constants.__FN_LOG__));

                try
                {
                    using (StreamWriter sw = File.AppendText(FileProcess.CombinePath(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__, Constants.__FN_LOG__)))
                    {
                        // The log tag is the entry program's file name without its extension, with
                        // a fixed prefix removed. Lines look like "2024-01-02 03:04:05.678 [app]
                        // text".
                        String appName = System.IO.Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName).Replace("PELRAVEL ", "");
                        String strLogTime = (DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", new CultureInfo("en-us")));
                        String strFinalLog = strLogTime + " [" + appName + "] " + logContent;
                        sw.WriteLine(strFinalLog);
                        sw.Flush();
                        sw.Close();
                    }
                }
                catch (System.Runtime.InteropServices.SEHException ex)
                {
                    Helpers.ShowDebug(ex.Message, true);
                }
            }
            catch (Exception ex) { Helpers.ShowDebug(ex.Message); }
        }
        /// <summary>
        /// When the log is longer than maxLineNum, it keeps only the newest lines, about three
        /// quarters of the limit. For example, with a limit of 100 and 130 lines, it removes 130 -
        /// 75 = 55 lines and keeps 75.
        /// </summary>
        public static void CleanLog(int maxLineNum)
        {
            try
            {
                if (File.ReadLines(FileProcess.CombinePath(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__, Constants.__FN_LOG__)).Count() > maxLineNum)
                {
                    List<String> lines = File.ReadAllLines(FileProcess.CombinePath(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__, Constants.__FN_LOG__)).ToList();
                    lines.RemoveRange(0, lines.Count - (int)(maxLineNum * 0.75));
                    while (lines.Count() > maxLineNum)
                        lines.RemoveAt(0);
                    File.WriteAllLines(FileProcess.CombinePath(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__, Constants.__FN_LOG__), lines.ToArray());
                }
            }
            catch (Exception ex) { Helpers.ShowDebug(ex.Message); }
        }
        public static bool IsAlreadyRunning
        {
            get
            {
                String mutexID = new FileInfo(Assembly.GetEntryAssembly().Location).Name;
                bool aIsNew = false;
                // Creates an owned mutex if none exists and releases it right away. A true result
                // therefore means another process already held this name.
                mutex = new Mutex(true, "Global\\" + mutexID, out aIsNew);
                if (aIsNew)
                    mutex.ReleaseMutex();
                return !aIsNew;
            }
        }

        /// <summary>
        /// OpenExisting throws when no mutex has this name, and only then does this process create
        /// and keep an owned mutex in _m and return true.
        /// </summary>
        internal static bool IsSingleInstance()
        {
            string assemblyName  = new FileInfo(Assembly.GetEntryAssembly().Location).Name;
            string mutexName     = "Global\\" + assemblyName;
            try
            {
                Mutex mtx = Mutex.OpenExisting(mutexName);
            }
            catch
            {
                _m = new Mutex(true, mutexName);
                return true;
            }
            return false;
        }
        static Mutex _m;
    }
}
