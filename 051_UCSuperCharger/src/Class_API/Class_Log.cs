/*
 * Appends timestamped lines to a single log file. Print creates the parent folder when it is
 * missing and deletes the file once it grows past Log_MaxSize. It then opens, appends to and
 * closes the file on every call, and it swallows any I/O error.
 */
using System;
using System.IO;

namespace Class_API
{
    public class Class_Log
    {
        private string Path_Log_File = string.Empty;
        /// <summary>
        /// 5242880 bytes is 5 × 1024 × 1024, so the file is dropped and started again once it
        /// exceeds 5 MiB; a failed delete is ignored and writing carries on.
        /// </summary>
        private int Log_MaxSize = 5242880;

        public Class_Log(string _Path_Log_File)
        {
            Path_Log_File = _Path_Log_File;
        }

        public void Print(string Content)
        {
            if (!Directory.Exists(Directory.GetParent(Path_Log_File).FullName))
            {
                Directory.CreateDirectory(Directory.GetParent(Path_Log_File).FullName);
            }

            //--log over max size is deleted--
            if (File.Exists(Path_Log_File) && new FileInfo(Path_Log_File).Length > Log_MaxSize)
            {
                try
                {
                    File.Delete(Path_Log_File);
                }
                catch (Exception)
                {
                }
            }

            try
            {
                using (StreamWriter Writer = new StreamWriter(Path_Log_File, true))
                {
                    Writer.WriteLine(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss:fff tt") + "        " + Content + "\r");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
