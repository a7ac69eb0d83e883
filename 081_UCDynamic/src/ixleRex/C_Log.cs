/*
 * Writes timestamped debug lines to a text file whose name includes the date. Init must run first:
 * it fixes the path from a root, a subfolder, a base name and the current date, and creates the
 * folder. The two Print overloads then append one line each, one for a plain message and one for a
 * message with an exception. Before each write, a file over Log_MaxSize is deleted, and any write
 * error is swallowed.
 */
using System;
using System.IO;
using System.Text;

namespace ixleRex
{
    public static class C_Log
    {
        //  描述：             與 Log 相關的內部處理函式
        //========================================================================================

        // -===================================================================================-
        // *                                                                                   *
        // *                                       Define                                      *
        // *                                                                                   *
        // -===================================================================================-
        // Path and name
        static String Log_FilePath = "";
        /// <summary>
        /// 5242880 bytes is 5 × 1024 × 1024, that is 5 MiB.
        /// </summary>
        static int Log_MaxSize = 5242880;

        public static void Init(string Path_Root, string Path_Extend, string FileName)
        {
            // Root and extension are joined with no separator, so one of them must supply the
            // backslash. For example, Init(@"C:\Logs", @"\App", "Svc") gives
            // C:\Logs\App\Svc_yyyy_MM_dd.txt. The date is fixed at this call, not per write.
            Log_FilePath = String.Format("{0}{1}\\{2}_{3}.txt", Path_Root, Path_Extend, FileName, DateTime.Now.ToString("yyyy_MM_dd"));

            if (!Directory.Exists(String.Format("{0}{1}", Path_Root,Path_Extend)))
            {
                Directory.CreateDirectory(String.Format("{0}{1}", Path_Root, Path_Extend));
            }
        }

        //=============================================================================
        // Description : 除錯用。印出 DLL 內部資料。
        //=============================================================================   
        public static void Print(String In_LogContent)
        {
            //For Debug
            if (!String.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    // Before Init, Log_FilePath is "", so this constructor throws
                    // ArgumentException; the catch then discards the line.
                    FileInfo logFile = new FileInfo(Log_FilePath);
                    // The size is checked before writing, so the file can grow past the limit by
                    // one line. Deleting it drops every earlier line rather than keeping a backup.
                    if (logFile.Exists && (logFile.Length > Log_MaxSize))
                    {
                        logFile.Delete();
                    }
                    using (StreamWriter wt = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        wt.WriteLine(String.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        wt.Flush();
                    }
                }
                catch
                {
                    //Log : 寫入 Log 時發生錯誤
                }
            }
        }

        //=============================================================================
        // Description : 除錯用。印出 DLL 內部資料。
        //=============================================================================   
        public static void Print(String In_Explanation, Exception In_Exception)
        {
            //For Debug
            if (In_Exception != null)
            {
                try
                {
                    FileInfo logFile = new FileInfo(Log_FilePath);
                    if (logFile.Exists && (logFile.Length > Log_MaxSize))
                    {
                        logFile.Delete();
                    }
                    using (StreamWriter wt = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        wt.WriteLine(String.Format("{0}      {1} : {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_Explanation, In_Exception.ToString()));
                        wt.Flush();
                    }
                }
                catch
                {
                    //Log : 寫入 Log 時發生錯誤
                }
            }
        }
    }
}
