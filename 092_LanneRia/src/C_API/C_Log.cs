/*
 * Appends timestamped lines to a daily text log, with any exception from the file system swallowed
 * so logging never throws. The shared path field is set once when the type loads and can be
 * replaced by Init. Each Print checks the target's size first and deletes a file past the limit,
 * so the log starts over rather than rotating.
 */
namespace C_API
{
    using System;
    using System.IO;
    using System.Text;

    public class C_Log
    {
        //=========================
        //Private
        internal static string Log_FilePath = string.Format(@"C:\ProgramData\PELRAVEL\PELRAVEL Center\Gaming Gear\LanneRia_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt");
        /// <summary>
        /// 5 * 1024 * 1024 = 5,242,880 bytes. A file is deleted only once it is already larger, so
        /// it can pass the limit by one entry.
        /// </summary>
        static int Log_MaxSize = 1024 * 1024 * 5;

        public static void Init(string Path_Root, string Path_Extend, string FileName)
        {
            // The date is fixed when Init runs, so a process that keeps running past midnight goes
            // on writing to the same file. Path_Extend is joined straight onto Path_Root, so it
            // should begin with a separator. For example, "C:\Data" plus "\Logs" and "App" gives
            // C:\Data\Logs\App_yyyy_MM_dd.txt.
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
                    FileInfo fi = new FileInfo(Log_FilePath);

                    //Size Limit
                    if (fi.Exists && (fi.Length > Log_MaxSize))
                    {
                        fi.Delete();
                    }

                    using (StreamWriter sw = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        // The timestamp has millisecond precision and is followed by six spaces
                        // before the text.
                        sw.WriteLine(string.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        sw.Flush();
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// A caller-given path gets the same size limit and line format, and Log_FilePath is not
        /// touched.
        /// </summary>
        public static void Print(string In_Log_FilePath, string In_LogContent)
        {
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    FileInfo fi = new FileInfo(In_Log_FilePath);

                    //Size Limit
                    if (fi.Exists && (fi.Length > Log_MaxSize))
                    {
                        fi.Delete();
                    }

                    using (StreamWriter sw = new StreamWriter(In_Log_FilePath, true, Encoding.UTF8))
                    {
                        sw.WriteLine(string.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        sw.Flush();
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Nothing is written when the exception is null. Exception.ToString adds the type, message
        /// and stack trace after the explanation.
        /// </summary>
        public static void Print(string In_Explanation, Exception In_Exception)
        {
            if (In_Exception != null)
            {
                try
                {
                    FileInfo fi = new FileInfo(Log_FilePath);

                    //Size Limit
                    if (fi.Exists && (fi.Length > Log_MaxSize))
                    {
                        fi.Delete();
                    }

                    using (StreamWriter sw = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        sw.WriteLine(string.Format("{0}      {1} : {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_Explanation, In_Exception.ToString()));
                        sw.Flush();
                    }
                }
                catch { }
            }
        }
    }
}
