/*
 * Appends timestamped lines to one log file under the common application data folder, and starts
 * the file afresh once it grows past a size limit. A static lock serializes the writes. Each
 * caller chooses between a plain line and one tagged as an error.
 */
using System;
using System.IO;

namespace cfos_obj
{
    class cfosLog
    {
        private static Object Cfosloker = new Object();
        /// <summary>
        /// Evaluated once when the type is first used, so the date in the file name stays fixed for
        /// the rest of the process.
        /// </summary>
        private static string sCfosLogPath = string.Format(@"{0}\MSI\PELRAVEL Center\LAN Manager\cfos{1}.log", 
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), 
            DateTime.Now.ToString("MM_dd_yyyy"));
        /// <summary>
        /// Size limit in bytes, 5 × 1024 × 1024.
        /// </summary>
        private static int Log_MaxSize = 5242880; //5M

        public static void CfosLogWriter(string sMessage, bool bFailed)
        {
            if (!System.IO.File.Exists(sCfosLogPath))
            {
                Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\LAN Manager\", 
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                using (var fs = System.IO.File.Create(sCfosLogPath))
                {
                }
            }
            else
            {
                System.IO.FileInfo sFileInfo = new System.IO.FileInfo(sCfosLogPath);
                if (sFileInfo.Exists)
                {
                    // A file over the limit is deleted and recreated empty, so earlier entries are
                    // discarded rather than kept in a second file.
                    if (sFileInfo.Length > Log_MaxSize)
                    {
                        sFileInfo.Delete();
                        using (var fs = System.IO.File.Create(sCfosLogPath))
                        {
                        }
                    }
                }
            }

            lock (Cfosloker)
            {
                System.IO.TextWriter tw = System.IO.TextWriter.Synchronized(System.IO.File.AppendText(sCfosLogPath));
                if (bFailed)
                {
                    // The timestamp has millisecond precision, and error lines get "[ERROR] "
                    // after the separator.
                    tw.WriteLine(string.Format("{0} | [ERROR] {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                }
                else
                {
                    tw.WriteLine(string.Format("{0} | {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                }
                tw.Flush();
                tw.Dispose();
                tw.Close();
            }
        }
    }
}
