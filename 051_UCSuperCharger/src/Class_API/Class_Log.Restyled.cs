/*
 * Appends timestamped lines to a single log file, creating its folder when missing and deleting
 * the file once it grows past a size cap so the next write starts a fresh one. Failures while
 * deleting or writing are caught and dropped, so a failed log line does not reach the caller.
 */
using System;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;

namespace Class_API
{
    public class Class_Log
    {
        private string Path_Log_File = string.Empty;
        /// <summary>
        /// Size cap in bytes: 5 × 1024 × 1024 = 5242880, so a file of 5242881 bytes or more is
        /// deleted on the next Print.
        /// </summary>
        private int Log_MaxSize = 5242880;
        public Class_Log(string _Path_Log_File)
        {
            Path_Log_File = _Path_Log_File;
        }

        /// <summary>
        /// 檢查Log是否過大，並新增時間戳
        /// </summary>
        /// <param name="Content"></param>
        public void Print(String Content)
        {
            if (!Directory.Exists(Directory.GetParent(Path_Log_File).FullName))                               //檢查是否有目錄
                Directory.CreateDirectory(Directory.GetParent(Path_Log_File).FullName);

            if (File.Exists(Path_Log_File) && new FileInfo(Path_Log_File).Length > (Log_MaxSize))             //檢查大小
            {
                try
                {
                    File.Delete(Path_Log_File);
                }
                catch (Exception) { }
            }
            try
            {
                using(StreamWriter Stream = new StreamWriter(Path_Log_File, true))
                    Stream.WriteLine(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss:fff tt") + "        " + Content + "\r");
            }
            catch (Exception) { }                               //Log Fail
        }
    }
}
