/*
 * Appends timestamped lines to a per-day text file under the platform's ProgramData path, creating
 * the folder and file when missing and starting the file afresh once it passes a size cap. Every
 * exception, I/O errors included, is swallowed by the outer catch, so logging never throws to its
 * callers.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace UC_General_Settings
{
    class Log
    {
        static object Liblocker = new object();

        static string sLibLogPath = String.Format(@"{0}\MSI Center\General Settings\General Settings{1}.txt", DataCenter.PlatformInfo.Path_ProgramData, DateTime.Now.ToString("yyyy_MM_dd"));

        /// <summary>
        /// 5242880 bytes is 5 × 1024 × 1024; the size is checked before each write, so a file can
        /// pass the cap by one message and is reset on the next call.
        /// </summary>
        static int Log_MaxSize = 5242880; // 5M

        public static void LibLogWriter(string sMessage, bool bFailed = false)
        {
            try
            {
                // Rebuilt on every call from the current date, so messages written after midnight
                // go to a new file; this value replaces the one set by the field initializer.
                sLibLogPath = String.Format(@"{0}PELRAVEL Center\General Settings\General Settings_{1}.txt", DataCenter.PlatformInfo.Path_ProgramData, DateTime.Now.ToString("yyyy_MM_dd"));
                if (!File.Exists(sLibLogPath))
                {
                    Directory.CreateDirectory(String.Format(@"{0}PELRAVEL Center\General Settings\", DataCenter.PlatformInfo.Path_ProgramData));
                    using (FileStream fs = File.Create(sLibLogPath))
                    {

                    }
                }
                else
                {
                    FileInfo pFile = new FileInfo(sLibLogPath);
                    // An oversized file is deleted and recreated empty rather than rotated, so its
                    // earlier contents are lost.
                    if (pFile.Exists && pFile.Length > Log_MaxSize)
                    {
                        pFile.Delete();
                        using (FileStream fs = File.Create(sLibLogPath))
                        {

                        }
                    }

                }

                // The lock serializes writers within this process; the writer is opened and
                // disposed for each message, so no file handle stays open between calls.
                lock (Liblocker)
                {
                    // Threadsafe Access
                    TextWriter pLog = TextWriter.Synchronized(File.AppendText(sLibLogPath)); 

                  
                    if (bFailed)
                    {
                        pLog.WriteLine(String.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), sMessage));
                    }
                    else
                    {
                        pLog.WriteLine(String.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), sMessage));
                    }

                    pLog.Flush();
                    pLog.Dispose();
                    pLog.Close();
                }
            }
            catch
            {

            }
        }
    }
}
