/*
 * Writes library log lines to a dated file in Log\Case under the application's base directory. The
 * file is created when missing and recreated when it passes 5 MB. Errors are swallowed.
 */
using System;
using System.IO;

namespace API_Case
{
    class Log
    {
        private static Object Liblocker = new Object();
        /// <summary>
        /// The date is taken once, when the class is initialised, so the whole process writes to
        /// one file.
        /// </summary>
        private static String sLibLogPath = String.Format("{0}\\Log\\Case\\Library_{1}.log", AppDomain.CurrentDomain.BaseDirectory, DateTime.Now.ToString("MM_dd_yyyy"));
        private static int Log_MaxSize = 5 * 1024 * 1024;
        public static void LibLogWriter(String sMessage, Boolean bFailed = false)
        {
            try
            {
                // The existence and size checks run outside the lock, so only the append itself is
                // serialised.
                if (!(File.Exists(sLibLogPath)))
                {
                    Directory.CreateDirectory(String.Format("{0}\\Log\\Case\\", AppDomain.CurrentDomain.BaseDirectory));
                    using (FileStream fs = File.Create(sLibLogPath))
                    {
                    }
                }
                else
                {
                    FileInfo t = new FileInfo(sLibLogPath);
                    if (t.Exists && t.Length > Log_MaxSize)
                    {
                        t.Delete();
                        using (FileStream fs = File.Create(sLibLogPath))
                        {
                        }
                    }
                }
                lock (Liblocker)
                {
                    TextWriter tw = TextWriter.Synchronized(File.AppendText(sLibLogPath));
                    // Failures are tagged [ERROR] after the timestamp.
                    if (bFailed)
                    {
                        tw.WriteLine(String.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    else
                    {
                        tw.WriteLine(String.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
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
