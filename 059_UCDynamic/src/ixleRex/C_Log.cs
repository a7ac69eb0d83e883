/*
 * Writes timestamped lines to a text log whose file name carries a date. Init must run first to
 * set the file path and create its folder. After that, both Print overloads delete the file once
 * it exceeds the size cap, then append one UTF-8 line, ignoring any I/O error.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ixleRex
{
    public static class C_Log
    {
        private static String Log_FilePath = "";
        /// <summary>
        /// 0x500000 bytes is 5 MiB, or 5,242,880 bytes.
        /// </summary>
        private static int Log_MaxSize = 0x500000;
        public static void Init(String Path_Root,String Path_Extend,String FileName)
        {
            // The path is Path_Root, then Path_Extend, a backslash, FileName and _yyyy_MM_dd.txt.
            // The date is fixed at Init, so a run that lasts past midnight keeps writing to the
            // same file.
            Log_FilePath = String.Format("{0}{1}\\{2}_{3}.txt",Path_Root,Path_Extend,FileName,DateTime.Now.ToString("yyyy_MM_dd"));
            if(!Directory.Exists(String.Format("{0}{1}",Path_Root,Path_Extend)))
            {
                DirectoryInfo directory = Directory.CreateDirectory(String.Format("{0}{1}",Path_Root,Path_Extend));
            }
        }

        public static void Print(String In_LogContent)
        {
            if(!String.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    FileInfo csharpFileInfo = new FileInfo(Log_FilePath);
                    // An oversized file is deleted rather than trimmed, so the log restarts empty.
                    // Without Init the path is empty, FileInfo throws, and the catch drops the
                    // line.
                    if(csharpFileInfo.Exists && csharpFileInfo.Length > Log_MaxSize)
                    {
                        csharpFileInfo.Delete();
                    }
                    using(StreamWriter writer = new StreamWriter(Log_FilePath,true,Encoding.UTF8))
                    {
                        writer.WriteLine(String.Format("{0}      {1}",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),In_LogContent));
                        writer.Flush();
                    }
                } catch { }
            }
        }

        /// <summary>
        /// Writes only when an exception is given: the explanation, a colon and the exception's
        /// full ToString text.
        /// </summary>
        public static void Print(String In_Explanation,Exception In_Exception)
        {
            if(In_Exception != null)
            {
                try
                {
                    FileInfo csharpFileInfo = new FileInfo(Log_FilePath);
                    if(csharpFileInfo.Exists && csharpFileInfo.Length > Log_MaxSize)
                    {
                        csharpFileInfo.Delete();
                    }
                    using(StreamWriter writer = new StreamWriter(Log_FilePath,true,Encoding.UTF8))
                    {
                        writer.WriteLine(String.Format("{0}      {1} : {2}",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),In_Explanation,In_Exception.ToString()));
                        writer.Flush();
                    }
                } catch { }
            }
        }
    }
}
