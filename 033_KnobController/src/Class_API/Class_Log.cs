/*
 * Appends timestamped lines to one log file whose path is set once by Class_Log_Init. Print must
 * not run before that call, because the parent-directory lookup on the empty path throws and sits
 * outside any try. Once the file exceeds 5 MiB it is deleted, so the next line starts a new file.
 */
using System;
using System.Text;
using System.IO;

namespace Class_API
{
    public static class Class_Log
    {
        /// <summary>
        /// 5 × 1024 × 1024 = 5,242,880 bytes.
        /// </summary>
        static int Log_MaxSize = 1024 * 1024 * 5;
        static string Path_Log_File = string.Empty;
        public static void Class_Log_Init(string _Path_Log_File)
        {
            Path_Log_File = _Path_Log_File;
        }

        public static void Print(string message)
        {
            if (!Directory.Exists(Directory.GetParent(Path_Log_File).FullName))
            {
                Directory.CreateDirectory(Directory.GetParent(Path_Log_File).FullName);
            }

            if (File.Exists(Path_Log_File))
            {
                if (new FileInfo(Path_Log_File).Length > Log_MaxSize)
                {
                    try
                    {
                        File.Delete(Path_Log_File);
                    }
                    catch
                    {

                    }
                }
            }

            try
            {
                // The file is opened in append mode on each call, so every line is flushed and
                // closed at once; write failures are dropped silently.
                using (StreamWriter LogWriter = new StreamWriter(Path_Log_File, true, System.Text.Encoding.UTF8))
                {
                    LogWriter.WriteLine($"{DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss:fff tt")}        {message}\r");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
