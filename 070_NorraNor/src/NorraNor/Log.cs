/*
 * Appends timestamped lines to a per-day text log under the common application data folder,
 * creating the folder and file on first use. LibLogWriter holds one lock while it opens, writes
 * and closes the file for each message. If that fails, it writes the same line to a second file
 * whose name adds "nor". JudgeAccessRights creates the log file and, when the process runs as an
 * administrator, calls SetAccessRights to add read and write rules for identities already listed
 * on it. SetDirEveryoneAccess grants full control on a directory to the world SID.
 */
using CS_CommonAPI;
using System;
using System.Windows;
using System.IO;
using System.Windows.Threading;
using System.Threading;
using System.Security.Principal;
using System.Security.AccessControl;

namespace NorraNor
{
    public class Log
    {
        #region LibLog
        private static object Liblocker = new object();
        /// <summary>
        /// The date in both names is taken once, when the static fields are initialised, so a
        /// process running past midnight keeps writing to the first day's file.
        /// </summary>
        private static string sLibLogPath = (string.Format(@"{0}\MSI\{1}\{2}\UI_{3}.log", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL Center", "PELRAVEL Router", System.DateTime.Now.ToString("MM_dd_yyyy")));
        private static string sLibLogPath_nor = (string.Format(@"{0}\MSI\{1}\{2}\UI_nor_{3}.log", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL Center", "PELRAVEL Router", System.DateTime.Now.ToString("MM_dd_yyyy")));
        public static void LibLogWriter(string sMessage, bool bFailed = false)
        {

            // Only a missing file goes through JudgeAccessRights, which creates the folder and an
            // empty file and may add access rules; an existing file is appended to directly.
            if (!File.Exists(sLibLogPath))
            {
                JudgeAccessRights(sLibLogPath);
            }

            // The lock serialises writers within this process only. Each message opens the file,
            // appends one line and closes it, so no handle stays open between calls.
            lock (Liblocker)
            {
                try
                {
                    TextWriter tw = TextWriter.Synchronized(File.AppendText(sLibLogPath));
                    if (bFailed)
                    {
                        // A failed entry reads as the timestamp in MM-dd-yyyy HH:mm:ss.fff form,
                        // then " | [ERROR] ", then the message; the other branch leaves out the
                        // [ERROR] tag.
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
                catch (Exception)
                {
                    // Any exception while writing the main file, such as denied access, sends the
                    // line to the fallback file, which is created with its folder if missing. An
                    // exception raised here is not caught and reaches the caller.
                    if (!File.Exists(sLibLogPath_nor))
                    {
                        Directory.CreateDirectory(string.Format(@"{0}\MSI\{1}\{2}\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL Center", "PELRAVEL Router"));
                        using (File.Create(sLibLogPath_nor))
                        {
                        }
                    }

                    TextWriter tw = TextWriter.Synchronized(File.AppendText(sLibLogPath_nor));
                    if (bFailed) {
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
        }

        /// <summary>
        /// Adds an allow rule giving the world SID full control, inherited by subfolders and files;
        /// NoPropagateInherit limits that inheritance to the directory's direct children. A missing
        /// directory is left alone and still returns true, while false means an exception was
        /// caught and its message written to the console.
        /// </summary>
        private static bool SetDirEveryoneAccess(string dirName)
        {
            try
            {
                if (Directory.Exists(dirName))
                {
                    var dInfo = new DirectoryInfo(dirName);
                    DirectorySecurity dSecurity = dInfo.GetAccessControl();
                    dSecurity.AddAccessRule(
                        new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                                                 FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit,
                                                 AccessControlType.Allow));
                    dInfo.SetAccessControl(dSecurity);
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());
                return false;
            }
        }

        public static void SetAccessRights(string fileName)
        {

            // 抓出檔案目前的所有權
            foreach (FileSystemAccessRule rule in File.GetAccessControl(fileName).GetAccessRules(true, true, typeof(NTAccount)))
            {
                string user = rule.IdentityReference.Value;
                // Every listed identity that lacks full control, including inherited entries, is
                // given an explicit read and write allow rule on the file.
                if (rule.FileSystemRights != FileSystemRights.FullControl)
                {
                    // The ACL is read afresh for each rule, so rules added in earlier rounds are
                    // kept when it is written back.
                    FileSecurity security = File.GetAccessControl(fileName);
                    FileSystemAccessRule accessRule = new FileSystemAccessRule(user, FileSystemRights.Read | FileSystemRights.Write, AccessControlType.Allow);
                    security.AddAccessRule(accessRule);
                    File.SetAccessControl(fileName, security);
                }
            }
        }


        // 判斷是否有目前檔案夾的權限
        public static void JudgeAccessRights(string dbpath)
        {

            // 檢查脚本程序是否具有管理员访问权限，判斷資料夾是否存在
            if (!Directory.Exists(dbpath))
            {
                // Directory.Exists is false for a path naming a file, so this block runs whenever
                // dbpath is not a directory. Both branches create the fixed log folder and an
                // empty file at dbpath, and File.Create truncates any file already there. Only an
                // administrator also runs SetAccessRights on the new file.
                if (new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
                {
                    // 程序以管理员访问权限运行，建立LOG檔
                    Directory.CreateDirectory(string.Format(@"{0}\MSI\{1}\{2}\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL Center", "PELRAVEL Router"));
                    using (File.Create(dbpath))
                    {
                    }
                    SetAccessRights(dbpath);
                }
                else
                {
                    Directory.CreateDirectory(string.Format(@"{0}\MSI\{1}\{2}\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL Center", "PELRAVEL Router"));
                    using (File.Create(dbpath))
                    {

                    }
                }
            }

        }

        #endregion LibLog
    }
}
