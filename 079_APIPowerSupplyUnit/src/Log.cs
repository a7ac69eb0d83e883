/*
 * Appends timestamped lines to four daily log files. The library, profile and profile CW logs sit
 * under the application's base directory, and the alert log sits under the common application data
 * folder. Each writer makes sure its file exists and deletes and recreates it once it passes 5 MB.
 * It then appends one line under a lock that all four writers share. Failed messages carry an
 * [ERROR] marker after the timestamp.
 */
using System;
using System.IO;
namespace API_Power_Supply_Unit
{
    class Log
    {
        /// <summary>
        /// One lock covers all four files, so writes to different logs also wait on each other.
        /// </summary>
        private static object Liblocker = new object();
        /// <summary>
        /// The date in each file name is fixed when the class is first initialized, so a process
        /// that runs past midnight keeps writing to the earlier day's file.
        /// </summary>
        private static string sLibLogPath = string.Format("{0}\\Log\\Power Supply Unit\\Library_{1}.log", AppDomain.CurrentDomain.BaseDirectory, DateTime.Now.ToString("MM_dd_yyyy"));
        private static string sProLogPath = string.Format("{0}\\Log\\Power Supply Unit\\Profile_{1}.log", AppDomain.CurrentDomain.BaseDirectory, DateTime.Now.ToString("MM_dd_yyyy"));
        private static string sCWLogPath = string.Format("{0}\\Log\\Power Supply Unit\\Profile_CW_{1}.log", AppDomain.CurrentDomain.BaseDirectory, DateTime.Now.ToString("MM_dd_yyyy"));
        private static string AlertLogPath = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Log\\AlertLog\\AlertLog_{1}.log", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));
        /// <summary>
        /// 5 * 1024 * 1024 = 5,242,880 bytes. The test is strictly greater, so a file of exactly
        /// this size is kept.
        /// </summary>
        private static int Log_MaxSize = (5 * 1024 * 1024);

        /// <summary>
        /// Create Log path.
        /// </summary>
        public static void LibLogWriter(string sMessage, bool bFailed = false)
        {
            // The directory is created only when the file is missing; CreateDirectory also builds
            // any missing parent folders.
            if (!File.Exists(sLibLogPath))
            {
                Directory.CreateDirectory(string.Format("{0}\\Log\\Power Supply Unit\\", AppDomain.CurrentDomain.BaseDirectory));
                using (FileStream fs = File.Create(sLibLogPath)) { }
            }
            else
            {
                FileInfo fi = new FileInfo(sLibLogPath);
                // Rotation deletes the old content rather than archiving it. Because the size
                // check runs before the append, a file can end one line over the limit.
                if (fi.Exists && fi.Length > Log_MaxSize)
                {
                    fi.Delete();
                    using (FileStream fs = File.Create(sLibLogPath)) { }
                }

            }
            lock (Liblocker)
            {
                // AppendText opens the file on each call. Flushing and disposing right away
                // releases the handle, so the next call or a rotation can reopen it.
                TextWriter tw = TextWriter.Synchronized(File.AppendText(sLibLogPath));
                // Line format: the timestamp as MM-dd-yyyy HH:mm:ss.fff, then " | ", then "[ERROR]
                // " when bFailed is true, then the message.
                if (bFailed)
                    tw.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                else
                    tw.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                tw.Flush();
                tw.Dispose();
                tw.Close();
            }
        }

        /// <summary>
        /// Same steps as LibLogWriter, writing to the profile log path.
        /// </summary>
        public static void ProLogWriter(string sMessage, bool bFailed = false)
        {
            if (!File.Exists(sProLogPath))
            {
                Directory.CreateDirectory(string.Format("{0}\\Log\\Power Supply Unit\\", AppDomain.CurrentDomain.BaseDirectory));
                using (FileStream fs = File.Create(sProLogPath)) { }
            }
            else
            {
                FileInfo fi = new FileInfo(sProLogPath);
                if (fi.Exists && fi.Length > Log_MaxSize)
                {
                    fi.Delete();
                    using (FileStream fs = File.Create(sProLogPath)) { }
                }

            }
            lock (Liblocker)
            {
                TextWriter tw = TextWriter.Synchronized(File.AppendText(sProLogPath));
                if (bFailed)
                    tw.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                else
                    tw.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                tw.Flush();
                tw.Dispose();
                tw.Close();
            }
        }

        /// <summary>
        /// Same steps, writing to the Profile_CW log path.
        /// </summary>
        public static void CWLogWriter(string sMessage, bool bFailed = false)
        {
            if (!File.Exists(sCWLogPath))
            {
                Directory.CreateDirectory(string.Format("{0}\\Log\\Power Supply Unit\\", AppDomain.CurrentDomain.BaseDirectory));
                using (FileStream fs = File.Create(sCWLogPath)) { }
            }
            else
            {
                FileInfo fi = new FileInfo(sCWLogPath);
                if (fi.Exists && fi.Length > Log_MaxSize)
                {
                    fi.Delete();
                    using (FileStream fs = File.Create(sCWLogPath)) { }
                }

            }
            lock (Liblocker)
            {
                TextWriter tw = TextWriter.Synchronized(File.AppendText(sCWLogPath));
                if (bFailed)
                    tw.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                else
                    tw.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                tw.Flush();
                tw.Dispose();
                tw.Close();
            }
        }

        /// <summary>
        /// Same steps, but the file lives under the common application data folder rather than the
        /// base directory.
        /// </summary>
        public static void AlertLogWriter(string sMessage, bool bFailed = false)
        {
            if (!File.Exists(AlertLogPath))
            {
                // Creates only the AlertLog folder. The format string has no placeholder for the
                // date argument, so the folder path carries no date.
                Directory.CreateDirectory(string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Log\\AlertLog", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy")));
                using (FileStream fs = File.Create(AlertLogPath)) { }
            }
            else
            {
                FileInfo fi = new FileInfo(AlertLogPath);
                if (fi.Exists && fi.Length > Log_MaxSize)
                {
                    fi.Delete();
                    using (FileStream fs = File.Create(AlertLogPath)) { }
                }

            }
            lock (Liblocker)
            {
                TextWriter tw = TextWriter.Synchronized(File.AppendText(AlertLogPath));
                if (bFailed)
                    tw.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                else
                    tw.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                tw.Flush();
                tw.Dispose();
                tw.Close();
            }
        }
    }
}
