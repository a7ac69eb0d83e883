// Stand-in for the host SDK's library and record logs: one file a day each under
// <ProgramData>\PELRAVEL\PELRAVEL Center\Log; a failed entry is marked [ERROR].
using System;
using System.IO;

namespace CS_CommonAPI
{
    public static class Log
    {
        private static readonly object Locker = new object();

        public static void LibLogWriter(string sMessage, bool bFailed = false)
        {
            Write("LibLog", sMessage, bFailed);
        }

        public static void RecordLogWriter(string sMessage, bool bFailed = false)
        {
            Write("RecordLog", sMessage, bFailed);
        }

        private static void Write(string Name, string Message, bool Failed)
        {
            try
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL", "PELRAVEL Center", "Log");
                Directory.CreateDirectory(folder);
                lock (Locker)
                {
                    File.AppendAllText(Path.Combine(folder, $"{Name}_{DateTime.Now:yyyy_MM_dd}.log"),
                        $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} | {(Failed ? "[ERROR] " : "")}{Message}{Environment.NewLine}");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
