// Stand-in for the host SDK's log writer: one file a day,
// <Path_Root><Path_Extend>\<FileName>_yyyy_MM_dd.txt, deleted and started again past 5 MiB.
using System;
using System.IO;
using System.Text;

namespace CS_CommonAPI
{
    public class EX_Log
    {
        private const long Log_MaxSize = 5 * 1024 * 1024;
        private readonly object Locker = new object();
        private string Log_Folder = "";
        private string Log_Name = "";

        public void Init(string Path_Root, string Path_Extend, string FileName)
        {
            Log_Folder = (Path_Root ?? "") + (Path_Extend ?? "");
            Log_Name = FileName;
            try
            {
                Directory.CreateDirectory(Log_Folder);
            }
            catch (Exception)
            {
            }
        }

        public void Print(string In_LogContent)
        {
            if (string.IsNullOrEmpty(Log_Name) || string.IsNullOrEmpty(In_LogContent))
                return;
            try
            {
                string path = Path.Combine(Log_Folder, $"{Log_Name}_{DateTime.Now:yyyy_MM_dd}.txt");
                lock (Locker)
                {
                    var file = new FileInfo(path);
                    if (file.Exists && file.Length > Log_MaxSize)
                        file.Delete();
                    File.AppendAllText(path, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}      {In_LogContent}{Environment.NewLine}", Encoding.UTF8);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
