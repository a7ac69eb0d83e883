/*
 * Appends timestamped lines to a text log whose path Init fixes, with the date of the Init call in
 * the file name. Both Print overloads delete the file when it has grown past the size limit, then
 * reopen it in append mode, so the log starts over rather than rotating. Every file error is
 * swallowed.
 */
using System;
using System.IO;
using System.Text;

namespace ixleRex
{
    public static class C_Log
    {
        /// <summary>
        /// Stays empty until Init runs. new FileInfo("") then throws, the catch takes it, and
        /// nothing is logged.
        /// </summary>
        private static string Log_FilePath = "";
        /// <summary>
        /// 5 × 1024 × 1024 bytes, that is 5 MB.
        /// </summary>
        private static int Log_MaxSize = 5242880;

        public static void Init(string Path_Root, string Path_Extend, string FileName)
        {
            // Root and extension are joined with no separator, so Path_Extend must begin with '\'.
            // The date is fixed here, so later days keep writing to the same file until Init is
            // called again.
            Log_FilePath = string.Format("{0}{1}\\{2}_{3}.txt", Path_Root, Path_Extend, FileName, DateTime.Now.ToString("yyyy_MM_dd"));

            if (!Directory.Exists(string.Format("{0}{1}", Path_Root, Path_Extend)))
            {
                Directory.CreateDirectory(string.Format("{0}{1}", Path_Root, Path_Extend));
            }
        }
        public static void Print(string In_LogContent)
        {
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    FileInfo FileCheck = new FileInfo(Log_FilePath);
                    if (FileCheck.Exists)
                    {
                        // Checked before each write, so the file can pass the limit by one entry
                        // before the next call deletes it.
                        if (FileCheck.Length > Log_MaxSize)
                        {
                            FileCheck.Delete();
                        }
                    }
                    using (StreamWriter sw = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        sw.WriteLine(string.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        sw.Flush();
                    }
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// Writes the explanation and the full exception text on one line. A null exception writes
        /// nothing, whatever the explanation.
        /// </summary>
        public static void Print(string In_Explanation, Exception In_Exception)
        {
            if (In_Exception != null)
            {
                try
                {
                    FileInfo FileCheck = new FileInfo(Log_FilePath);
                    if (FileCheck.Exists)
                    {
                        if (FileCheck.Length > Log_MaxSize)
                        {
                            FileCheck.Delete();
                        }
                    }
                    using (StreamWriter sw = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        sw.WriteLine(string.Format("{0}      {1} : {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_Explanation, In_Exception.ToString()));
                        sw.Flush();
                    }
                }
                catch
                {

                }
            }
        }
    }
}
