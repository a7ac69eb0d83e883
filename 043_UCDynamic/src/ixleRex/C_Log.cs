/*
 * Appends timestamped lines to one text file named with the date. Init must run first to set the
 * path and create its folder; until then the path is empty, every write throws inside Print, and
 * the line is silently dropped. Both Print overloads delete the file once it passes the size limit
 * and then append, swallowing any I/O error so logging never throws to the caller.
 */
namespace ixleRex
{
    using System;
    using System.IO;
    using System.Text;

    public static class C_Log
    {
        private static string Log_FilePath = "";
        /// <summary>
        /// 0x500000 bytes is 5,242,880 bytes, or 5 MB. Past this size the whole file is deleted
        /// rather than trimmed.
        /// </summary>
        private static int Log_MaxSize = 0x500000;

        public static void Init(string Path_Root, string Path_Extend, string FileName)
        {
            // Path_Extend is joined to Path_Root with no separator, so it must bring its own:
            // Init(@"C:\Logs", @"\App", "Run") gives C:\Logs\App\Run_yyyy_MM_dd.txt with that
            // day's date. The date is fixed here, so a long run keeps writing to the file for the
            // day Init ran.
            Log_FilePath = string.Format("{0}{1}\\{2}_{3}.txt", new object[] { Path_Root, Path_Extend, FileName, DateTime.Now.ToString("yyyy_MM_dd") });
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
                    FileInfo info = new FileInfo(Log_FilePath);
                    // The size is checked before the write, so the file can go a little over the
                    // limit until the next call removes it.
                    if (info.Exists && (info.Length > Log_MaxSize))
                    {
                        info.Delete();
                    }
                    using (StreamWriter writer = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        writer.WriteLine(string.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        writer.Flush();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public static void Print(string In_Explanation, Exception In_Exception)
        {
            // Only a null exception skips logging; a null or empty explanation still writes a
            // line, and the exception's ToString includes its stack trace.
            if (In_Exception != null)
            {
                try
                {
                    FileInfo info = new FileInfo(Log_FilePath);
                    if (info.Exists && (info.Length > Log_MaxSize))
                    {
                        info.Delete();
                    }
                    using (StreamWriter writer = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        writer.WriteLine(string.Format("{0}      {1} : {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_Explanation, In_Exception.ToString()));
                        writer.Flush();
                    }
                }
                catch
                {
                }
            }
        }
    }
}
