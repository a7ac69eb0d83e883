/*
 * Appends timestamped lines to one text file whose path, including the day's date, is fixed when
 * Init runs. Print calls made before Init write nothing, because the empty path throws inside a
 * swallowed try.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;

namespace ixleRex
{
    public static class C_Log
    {
        //Variable
        private static String Log_FilePath = "";
        private static int Log_MaxSize = 5*1024 * 1024;

        //Function
        public static void Init(String Path_Root,String Path_Extend,String FileName)
        {
            Log_FilePath = String.Format("{0}{1}\\{2}_{3}.txt", Path_Root, Path_Extend, FileName, DateTime.Now.ToString("yyyy_MM_dd"));
            if (!Directory.Exists(String.Format("{0}{1}", Path_Root, Path_Extend)))
            {
                Directory.CreateDirectory(String.Format("{0}{1}", Path_Root, Path_Extend));
            }
        }


        public static void Print(String In_LogContent)
        {

            if (!String.IsNullOrEmpty(In_LogContent))
            {
                // Any failure, such as an empty path or a locked file, is swallowed, so logging
                // never throws to its caller.
                try
                {

                    FileInfo Temp_FileInfo = new FileInfo(Log_FilePath);
                    // Past 5,242,880 bytes the whole file is deleted, not rotated, and this line
                    // starts a new one.
                    if (Temp_FileInfo.Exists&&Temp_FileInfo.Length>Log_MaxSize)
                    {
                        Temp_FileInfo.Delete();
                    }
                    using (StreamWriter LogFile_Writer = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        LogFile_Writer.WriteLine(String.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        LogFile_Writer.Flush();
                    }

                }
                catch
                {

                }

          }  
        }
        /// <summary>
        /// Writes nothing when the exception is null, even if an explanation is given.
        /// </summary>
        public static void Print(String In_Explanation,Exception In_Exception)
        {

            if (In_Exception!=null)
            {
                try
                {
                    FileInfo Temp_FileInfo = new FileInfo(Log_FilePath);
                    if (Temp_FileInfo.Exists && Temp_FileInfo.Length > Log_MaxSize)
                    {
                        Temp_FileInfo.Delete();
                    }
                    using (StreamWriter LogFile_Writer = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        LogFile_Writer.WriteLine(String.Format("{0}      {1} : {2}",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_Explanation,In_Exception.ToString()));
                        LogFile_Writer.Flush();
                    }
                }
                catch
                {

                }

          }  
        }

    }
}
