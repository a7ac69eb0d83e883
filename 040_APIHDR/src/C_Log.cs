/*
 * Appends timestamped lines to a single text log whose path Init fixes, and creates the log's
 * folder. Init must run before any Print: until then the path is empty, so every write fails
 * inside the swallowed exception. Both Print overloads check the file size before each append and
 * delete a file over the limit. Logging then starts again in a new file, with no rotation, and no
 * I/O error ever reaches the caller.
 */
using System;
using System.IO;
using System.Text;


namespace API_HDR
{
    public static class C_Log
    {
        private static String Log_FilePath = "";

        /// <summary>
        /// The limit is 5 * 1024 * 1024 = 5,242,880 bytes. The check runs before each write, so a
        /// file can pass this size by one entry before it is deleted.
        /// </summary>
        private static int Log_MaxSize = 5 * 1024 * 1024;   //大小為5MB


        /// <summary>
        /// 初始化紀錄器
        /// </summary>
        public static void Init(string Path_Root, string Path_Extend, string FileName)
        {
            // Root and extension are joined with no separator, so Path_Extend must supply its own
            // leading backslash. For example, root C:\App, extension \Log and name HDR give
            // C:\App\Log\HDR_ followed by the yyyy_MM_dd date. The date is read once here, so a
            // process that runs past midnight keeps writing to the first day's file.
            Log_FilePath = string.Format(@"{0}{1}\{2}_{3}.txt", Path_Root, Path_Extend, FileName, DateTime.Now.ToString("yyyy_MM_dd"));     // Log的檔案位置

            if (!Directory.Exists(string.Format(@"{0}{1}", Path_Root, Path_Extend)))
            {
                Directory.CreateDirectory(string.Format(@"{0}{1}", Path_Root, Path_Extend));
            }
        }


        /// <summary>
        /// 紀錄Log
        /// </summary>
        public static void Print(string In_LogContent)
        {
            // An empty or null message writes nothing. The exception overload below instead skips
            // only when the exception is null, and accepts an empty explanation.
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    FileInfo _fileInfo = new FileInfo(Log_FilePath);

                    if (_fileInfo.Exists == true && _fileInfo.Length > Log_MaxSize)
                        _fileInfo.Delete();

                    using (StreamWriter writer = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        writer.WriteLine("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent);
                        writer.Flush();
                    }
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// 紀錄Log(Exception)
        /// </summary>
        public static void Print(string In_Explanation, Exception In_Exception)
        {
            if (In_Exception != null)
            {
                try
                {
                    FileInfo _fileInfo = new FileInfo(Log_FilePath);

                    if (_fileInfo.Exists == true && _fileInfo.Length > Log_MaxSize)
                        _fileInfo.Delete();

                    using (StreamWriter writer = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        // Exception.ToString includes the type, message and stack trace, so one
                        // entry can span many lines of the file.
                        writer.WriteLine("{0}      {1} : {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_Explanation, In_Exception.ToString());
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
