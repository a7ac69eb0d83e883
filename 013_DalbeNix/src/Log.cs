/*
 * Provides two static file writers. LibLogWriter appends timestamped lines to a daily log file
 * under a Log folder placed beside the application directory. DataWriter replaces a data file's
 * content with a single message. Both create missing folders and files first, serialize the write
 * itself with their own lock, and swallow every exception, so a failed write never reaches the
 * caller.
 */
using System;
using System.IO;

namespace DalbeNix
{
    public class Log
    {
        #region Log write
        private static Object Liblocker = new Object();
        /// <summary>
        /// Rebuilt on every write so the file name follows the current day.
        /// </summary>
        private static string sLibLogPath = string.Format("{0}\\Service_{1}.log", AppDomain.CurrentDomain.BaseDirectory.Replace(Program.ComponentName, "Log\\" + Program.ComponentName), DateTime.Now.ToString("MM_dd_yyyy"));
        public static void LibLogWriter(string sMessage, bool bFailed = false)
        {
            try
            {
                // Example: if BaseDirectory is "C:\App\Comp\" and ComponentName is "Comp", the
                // folder becomes "C:\App\Log\Comp\" and the file is "Service_MM_dd_yyyy.log" for
                // the current date. Replace changes every occurrence of ComponentName in the path.
                sLibLogPath = string.Format("{0}\\Service_{1}.log", AppDomain.CurrentDomain.BaseDirectory.Replace(Program.ComponentName, "Log\\" + Program.ComponentName), DateTime.Now.ToString("MM_dd_yyyy"));


                // The file is created outside the lock. The empty using block only closes the new
                // file so that AppendText can open it.
                if (!File.Exists(sLibLogPath))
                {
                    Directory.CreateDirectory(String.Format("{0}\\", AppDomain.CurrentDomain.BaseDirectory.Replace(Program.ComponentName, "Log\\" + Program.ComponentName)));
                    using (var _stream = File.Create(sLibLogPath))
                    {
                    }
                }
                lock (Liblocker)
                {
                    TextWriter tw = TextWriter.Synchronized(File.AppendText(sLibLogPath));
                    if (bFailed)
                    {
                        // bFailed only adds the "[ERROR]" marker; every line starts with a
                        // timestamp in milliseconds.
                        tw.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    else
                    {
                        tw.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    tw.Flush();
                    tw.Dispose();
                    tw.Close();
                }

            }
            catch(Exception)
            { }
        }
        #endregion

        #region Data write
        /// <summary>
        /// Candidate data file locations, resolved once when the class is first used. They are the
        /// user temp folder, the machine-wide TEMP variable, and a folder under common application
        /// data built from Program.CenterType and Program.ComponentName.
        /// </summary>
        public static readonly string sOverwolfVideoInfosPath = string.Format("{0}CaseInfos.db", System.IO.Path.GetTempPath());
        public static readonly string sOverwolfVideoInfosSystemPath = string.Format("{0}\\CaseInfos.db", Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine));
        public static readonly string sOverwolfVideoInfosProgramDataPath = string.Format("{0}\\PELRAVEL\\{1}\\{2}\\CaseInfos.db", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Program.CenterType, Program.ComponentName);
        public static readonly string sOverwolfSettingsPath = string.Format("{0}CaseSettings.db", System.IO.Path.GetTempPath());
        private static Object DBlocker = new Object();

        /// <summary>
        /// The file ends up holding only sMessage and a line break. An existing file is deleted
        /// first; for a missing file, the folder is taken up to the last backslash of sPath and
        /// created.
        /// </summary>
        public static void DataWriter(string sPath, string sMessage)
        {
            try
            {
                if (!File.Exists(sPath))
                {
                    Directory.CreateDirectory(String.Format("{0}", sPath.Substring(0, sPath.LastIndexOf("\\"))));
                    using (var _stream = File.Create(sPath))
                    {
                    }
                }
                else
                {
                    lock (DBlocker)
                    {
                        File.Delete(sPath);
                    }
                }
                lock (DBlocker)
                {
                    TextWriter tw = TextWriter.Synchronized(File.AppendText(sPath));
                    tw.WriteLine(sMessage);
                    tw.Flush();
                    tw.Dispose();
                    tw.Close();
                }
            }
            catch (Exception)
            { }
        }

        #endregion
    }
}
