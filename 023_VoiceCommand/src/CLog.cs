/*
 * Appends timestamped lines to daily text files in a Log folder beside the application's base
 * directory. Plain messages go to a subfolder per app token, and exceptions go to the top folder.
 * Both overloads create the folder and the file on first use. Once a day's file is over 5 MB they
 * delete it, so the next append starts it afresh. They swallow every I/O error, so logging never
 * throws to callers.
 */
using System;
using System.IO;
using System.Text;

namespace VoiceCommand
{
    internal static class CLog
    {
        /// <summary>
        /// 檔案存放位置(有寫檔權限區域)
        /// </summary>
        private static string Log_FilePath = string.Format(@"{0}..\Log\Voice Control",AppDomain.CurrentDomain.BaseDirectory);

        /// <summary>
        /// Log 最大存放量5M
        /// </summary>
        private static int Log_MaxSize = 5 * 1024 * 1024;

        /// <summary>
        /// 寫入訊息
        /// </summary>
        /// <param name="In_LogContent"></param>
        internal static void Print(string sAppToken, string In_LogContent)
        {
            // Null or empty content writes nothing; sAppToken is not checked and is used as a
            // folder name as given.
            if (!String.IsNullOrEmpty(In_LogContent))
            {
                string sLog = Log_FilePath + "\\"+ sAppToken +"\\Lib_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt";
                try
                {
                    if (!File.Exists(sLog))
                    {
                        Directory.CreateDirectory(Log_FilePath+ "\\" + sAppToken);
                        // File.Create returns an open stream, and disposing it at once releases
                        // the handle before the size check and append below.
                        using (File.Create(sLog))
                        {
                        }
                    }
                    FileInfo oFileInfo = new FileInfo(sLog);
                    // The limit is 5,242,880 bytes. A file of 5,242,881 bytes is deleted here, and
                    // the append below recreates it empty, so that day's earlier lines are lost.
                    if (oFileInfo.Exists) if (oFileInfo.Length > Log_MaxSize) oFileInfo.Delete();
                    using (StreamWriter sw = new StreamWriter(sLog, true, Encoding.UTF8))
                    {
                        sw.WriteLine(DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff") + "   " + In_LogContent);
                        sw.Flush();
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// 寫入錯誤訊息
        /// </summary>
        /// <param name="In_Explanation"></param>
        /// <param name="In_Exception"></param>
        internal static void Print(string In_Explanation, Exception In_Exception)
        {
            // Only a non-null exception is logged; its ToString output carries the message and
            // stack trace after the explanation text.
            if (In_Exception != null)
            {
                try
                {
                    // Error entries go to one file per day directly inside the Log_FilePath folder.
                    string sLog = Log_FilePath + "\\Lib_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt";
                    if (!File.Exists(sLog))
                    {
                        Directory.CreateDirectory(Log_FilePath);
                        using (File.Create(sLog))
                        {
                        }
                    }
                    FileInfo oFileInfo = new FileInfo(sLog);
                    if (oFileInfo.Exists) if (oFileInfo.Length > Log_MaxSize) oFileInfo.Delete();
                    using (StreamWriter sw = new StreamWriter(sLog, true, Encoding.UTF8))
                    {
                        sw.WriteLine($"{DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff")}      {In_Explanation} : {In_Exception.ToString()}");
                        sw.Flush();
                    }
                }
                catch { }
            }
        }
    }
}
