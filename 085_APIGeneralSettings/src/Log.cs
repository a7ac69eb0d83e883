/*
 * Appends timestamped lines to a per-day log file under Program Files (x86). A file that grows
 * past a size cap is started over empty. Any error is swallowed, so logging never throws to its
 * caller.
 */
using System;
using System.IO;

namespace API_General_Settings
{
    class Log
    {
        static private object Liblocker = new object();
        static private string sLibLogPath = $@"{Environment.ExpandEnvironmentVariables(@"%ProgramFiles(x86)%")}\MSI\PELRAVEL Center\Log\API General Settings\Log_{DateTime.Now.ToString("yyyy_MM_dd")}.log";
        /// <summary>
        /// Size cap in bytes: 5242880 = 5 × 1024 × 1024, which is 5 MiB.
        /// </summary>
        private static int Log_MaxSize = 5242880;

        /// <summary>
        /// This function is for LibLog writer.
        /// </summary>
        /// <param name="sMessage">The message of the log.</param>
        /// <param name="bFailed">If you want to record failed, the line is marked [ERROR], default value is false.</param>
        public static void LibLogWriter(string sMessage, bool bFailed = false)
        {
            // Everything sits in the try, so failures such as missing write rights are dropped
            // silently and the message is lost.
            try
            {
                // The path is rebuilt from the current date on each call, so the first write on a
                // new day goes to a new file.
                sLibLogPath = $@"{Environment.ExpandEnvironmentVariables(@"%ProgramFiles(x86)%")}\MSI\PELRAVEL Center\Log\API General Settings\Log_{DateTime.Now.ToString("yyyy_MM_dd")}.log";
                if (!File.Exists(sLibLogPath))
                {
                    Directory.CreateDirectory($@"{Environment.ExpandEnvironmentVariables(@"%ProgramFiles(x86)%")}\MSI\PELRAVEL Center\Log\API General Settings\");
                    using (File.Create(sLibLogPath)) { }
                }
                else
                {
                    FileInfo fileInfo = new FileInfo(sLibLogPath);
                    // A file over the cap is deleted and recreated empty, so the earlier lines of
                    // that day are lost.
                    if (fileInfo.Exists && fileInfo.Length > Log_MaxSize)
                    {
                        fileInfo.Delete();
                        using (File.Create(sLibLogPath)) { }
                    }
                }
                // Serializes writers within this process so lines from different threads don't
                // interleave.
                lock (Liblocker)
                {
                    TextWriter tw = TextWriter.Synchronized(File.AppendText(sLibLogPath));
                    // Failed entries get an [ERROR] tag between the timestamp and the message.
                    if (bFailed == true)
                    {
                        tw.WriteLine($"{DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff")} | [ERROR] {sMessage}");
                    }
                    else
                    {
                        tw.WriteLine($"{DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff")} | {sMessage}");
                    }
                    tw.Flush();
                    tw.Dispose();
                    tw.Close();
                }
            }
            catch
            {

            }
        }
    }
}
