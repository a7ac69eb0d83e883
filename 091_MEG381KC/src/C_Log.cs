/*
 * Appends timestamped lines to one UTF-8 text log file. Init sets the path once in static state
 * that both Print overloads share. Until Init runs, the path is empty, so each Print fails inside
 * its catch and logs nothing. Before each write, a file over the size limit is deleted and the log
 * starts again rather than rotating. All I/O errors are swallowed.
 */
using CS_CommonAPI;
using System;
using System.Drawing.Printing;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Xml.Serialization;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace MEG381_KC
{
    public class C_Log
    {
        private static string Log_FilePath = "";
        /// <summary>
        /// 5 MiB, i.e. 5,242,880 bytes.
        /// </summary>
        private static int Log_MaxSize = 1024 * 1024 * 5;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="Path_Root"></param>
        /// <param name="FileName"></param>
        public static void Init(string Path_Root, string FileName)
        {
            try
            {
                // Example: Init(@"D:\Logs", "run") gives D:\Logs\run.txt; the path is kept even if
                // creating the directory fails.
                Log_FilePath = string.Format(@"{0}\{1}.txt", Path_Root, FileName);

                if (!Directory.Exists(string.Format(@"{0}", Path_Root)))
                {
                    Directory.CreateDirectory(string.Format(@"{0}", Path_Root));
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// 打印日志
        /// </summary>
        /// <param name="In_LogContent"></param>
        public static void Print(string In_LogContent)
        {
            // Null or empty content writes nothing.
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(Log_FilePath);

                    if (fileInfo.Exists)
                    {
                        // The size is checked before writing, so the file may pass the limit by
                        // one entry; the next call then deletes it, losing all earlier entries.
                        if (fileInfo.Length > Log_MaxSize)
                        {
                            fileInfo.Delete();
                        }
                    }

                    // Append mode creates the file if it is missing, including right after a
                    // deletion; the file is opened and closed for every entry.
                    using (StreamWriter sw = new StreamWriter(Log_FilePath, true, System.Text.Encoding.UTF8))
                    {
                        sw.WriteLine(string.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        sw.Flush();
                    }
                }
                catch
                {

                }

            }
        }

        /// <summary>
        /// 打印日志
        /// </summary>
        /// <param name="In_Explanation"></param>
        /// <param name="In_Exception"></param>
        public static void Print(string In_Explanation, Exception In_Exception)
        {
            // Only a null exception skips logging; a null explanation is written as empty text.
            if (In_Exception != null)
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(Log_FilePath);

                    if (fileInfo.Exists)
                    {
                        if (fileInfo.Length > Log_MaxSize)
                        {
                            fileInfo.Delete();
                        }
                    }

                    using (StreamWriter sw = new StreamWriter(Log_FilePath, true, System.Text.Encoding.UTF8))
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
