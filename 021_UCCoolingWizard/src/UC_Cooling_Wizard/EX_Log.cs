/*
 * Appends timestamped lines to one log file per day. Init fixes the base path and creates the
 * folder. Each Print call then derives the dated file name, deletes the file if it has passed the
 * size limit, and appends one line. It swallows any I/O error, so logging never throws to the
 * caller.
 */
using System;
using System.IO;
using System.Text;

namespace UC_Cooling_Wizard {
    public class EX_Log {
        private static string Log_FilePath = "";
        /// <summary>
        /// 5 * 1024 * 1024 = 5,242,880 bytes. The check runs before each write, so a file can
        /// exceed the limit by one entry before it is deleted.
        /// </summary>
        private static int Log_MaxSize = 5 * 1024 * 1024;
        private static string Log_FilePath_Base = "";

        public static void Init(string Path_Root, string Path_Extend, string FileName) //Initializing log locate.(初始化日志输出位置)
        {
            // Root and Extend are joined with no separator, so Path_Root must end in one. Example:
            // "C:\\Logs\\", "CW", "Main" gives a base of "C:\\Logs\\CW\\Main_" and files named
            // Main_<yyyy_MM_dd>.txt.
            Log_FilePath_Base = string.Format("{0}{1}\\{2}_", Path_Root, Path_Extend, FileName);
            if (!Directory.Exists(string.Format("{0}{1}", Path_Root, Path_Extend))) Directory.CreateDirectory(string.Format("{0}{1}", Path_Root, Path_Extend));
        }

        public static void Print(string In_LogContent) //Write to log file and automatically manage contents.(写入日志并自动管理内容)
        {
            //Validation.(验证)
            if (string.IsNullOrWhiteSpace(Log_FilePath_Base) || string.IsNullOrEmpty(In_LogContent)) return;

            try {
                Log_FilePath = string.Format("{0}{1}.txt", Log_FilePath_Base, DateTime.Now.ToString("yyyy_MM_dd"));

                //Delete overstepping file.(删除超出大小的文件)
                FileInfo File_Info = new FileInfo(Log_FilePath);
                if (File_Info.Exists) {
                    if (File_Info.Length > Log_MaxSize) File_Info.Delete();
                }

                //Write log entries.(写入日志条目)
                using (StreamWriter Log_SW_Content = new StreamWriter(Log_FilePath, true, Encoding.UTF8)) {
                    Log_SW_Content.WriteLine(string.Format(@"{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                    Log_SW_Content.Flush();
                }
            }
            catch { }
        }

        public static void Print(string In_Explanation, Exception In_Exception) //Exception logger.(异常记录器)
        {
            // Unlike the text overload, this one does not check that Init ran. With an empty base,
            // the file name is just the date plus .txt, relative to the working directory.
            if (In_Exception == null) return;

            try {
                Log_FilePath = string.Format("{0}{1}.txt", Log_FilePath_Base, DateTime.Now.ToString("yyyy_MM_dd"));

                //Delete overstepping file.(删除超出大小的文件)
                FileInfo File_Info = new FileInfo(Log_FilePath);
                if (File_Info.Exists) {
                    if (File_Info.Length > Log_MaxSize) File_Info.Delete();
                }

                //Write log entries.(写入日志条目)
                using (StreamWriter Log_SW_Content = new StreamWriter(Log_FilePath, true, Encoding.UTF8)) {
                    Log_SW_Content.WriteLine(string.Format(@"{0}      {1} : {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_Explanation, In_Exception.ToString()));
                    Log_SW_Content.Flush();
                }
            }
            catch { }
        }
    }
}
