/*
 * Appends timestamped lines to two daily log files, a general one and one for the cooling wizard,
 * in a Log folder under the common application data folder. Before writing, each writer checks
 * that its file exists and creates it if not, and for an administrator it also adds read and write
 * rights to the new file. It then appends one line while holding a shared lock. If that append
 * fails, the same line goes to a matching fallback file with "_nor" in its name, and errors there
 * are swallowed.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace UC_Case
{
    class Log
    {
        /// <summary>
        /// Both writers share this one lock, so only one line is written at a time across all four
        /// files.
        /// </summary>
        static object Recordlocker = new object();
        /// <summary>
        /// The date in the file name is fixed when the type is initialized, so a process that runs
        /// past midnight keeps writing to the file of the day it started.
        /// </summary>
        private static string RecordLogPath = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Case\\Log\\Log_{1}.log", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));
        private static string RecordLogPath_nor = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Case\\Log\\Log_nor_{1}.log", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));
        private static string RecordCWLogPath = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Case\\Log\\Log_CoolingWizard_{1}.log", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));
        private static string RecordCWLogPath_nor = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Case\\Log\\Log_CoolingWizard_nor_{1}.log", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));
        private static int Log_MaxSize = 5 * 1024 * 1024; // 5M
        public static void RecordLogWriter(string sMessage, bool bFailed = false)
        {
            // Only a missing file triggers creation and the rights change, and an existing file is
            // appended to directly.
            if (!File.Exists(RecordLogPath))
            {
                JudgeAccessRights(RecordLogPath);
            }
            lock (Recordlocker)
            {
                try
                {
                    // File.AppendText creates the file if it is absent, so this can succeed even
                    // when the creation step above failed. It throws when, for example, the folder
                    // is missing or access is denied, and that sends the line to the fallback
                    // file.
                    TextWriter txt = TextWriter.Synchronized(File.AppendText(RecordLogPath));
                    if (bFailed == true)
                    {
                        // Lines look like "MM-dd-yyyy HH:mm:ss.fff | [ERROR] message", and the
                        // [ERROR] tag is left out when bFailed is false.
                        txt.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    else
                    {
                        txt.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    txt.Flush();
                    txt.Dispose();
                    txt.Close();
                }
                catch
                {
                    // Any failure of the fallback write is swallowed, so logging does not throw
                    // out of the locked block.
                    try
                    {
                        // The fallback file is created only when it is missing, and later
                        // fallbacks append to it.
                        if (!File.Exists(RecordLogPath_nor))
                        {
                            // The folder may not exist yet if JudgeAccessRights could not
                            // create it.
                            Directory.CreateDirectory(string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Case\\Log\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                            // The empty using block creates the file and closes its handle at
                            // once, so AppendText below can open it.
                            using (var fs = File.Create(RecordLogPath_nor))
                            {
                            }
                        }

                        TextWriter txt = TextWriter.Synchronized(File.AppendText(RecordLogPath_nor));
                        if (bFailed == true)
                        {
                            txt.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                        }
                        else
                        {
                            txt.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                        }
                        txt.Flush();
                        txt.Dispose();
                        txt.Close();
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Follows the same steps as RecordLogWriter, but with the cooling wizard file and its
        /// fallback.
        /// </summary>
        public static void RecordCWLogWriter(string sMessage, bool bFailed = false)
        {
            if (!File.Exists(RecordCWLogPath))
            {
                JudgeAccessRights(RecordCWLogPath);
            }
            lock (Recordlocker)
            {
                try
                {
                    TextWriter txt = TextWriter.Synchronized(File.AppendText(RecordCWLogPath));
                    if (bFailed == true)
                    {
                        txt.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    else
                    {
                        txt.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    txt.Flush();
                    txt.Dispose();
                    txt.Close();
                }
                catch
                {
                    try
                    {
                        if (!File.Exists(RecordCWLogPath_nor))
                        {
                            Directory.CreateDirectory(string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Case\\Log\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                            using (var fs = File.Create(RecordCWLogPath_nor))
                            {
                            }
                        }

                        TextWriter txt = TextWriter.Synchronized(File.AppendText(RecordCWLogPath_nor));
                        if (bFailed == true)
                        {
                            txt.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                        }
                        else
                        {
                            txt.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                        }
                        txt.Flush();
                        txt.Dispose();
                        txt.Close();
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Grants Everyone modify rights on an existing folder. Because of NoPropagateInherit, only
        /// its direct files and subfolders inherit the rule. Returns true when the folder is
        /// missing and false only on an exception.
        /// </summary>
        private static bool SetDirEveryoneAccess(string dirName)
        {
            try
            {
                if (Directory.Exists(dirName))
                {
                    System.IO.DirectoryInfo tDirInfo = new System.IO.DirectoryInfo(dirName);
                    System.Security.AccessControl.DirectorySecurity tDirSec = tDirInfo.GetAccessControl();

                    // WorldSid is the Everyone group, and ContainerInherit with ObjectInherit lets
                    // subfolders and files take the rule.
                    tDirSec.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(
                            new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null),
                            System.Security.AccessControl.FileSystemRights.Modify,
                            System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit,
                            System.Security.AccessControl.PropagationFlags.NoPropagateInherit,
                            System.Security.AccessControl.AccessControlType.Allow));

                    tDirInfo.SetAccessControl(tDirSec);
                }

                return true;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());
                return false;
            }
        }
        /// <summary>
        /// For each identity whose rule is not exactly FullControl, adds an Allow read and write rule
        /// for it. The file's security is read again before each change, so earlier additions are
        /// kept.
        /// </summary>
        public static void SetAccessRights(string fileName)
        {
            FileSystemAccessRule accessRule;

            // Rules are read with NTAccount identities, so each identity is an account name string
            // that can be passed straight back into a new rule.
            var fileSecurity = File.GetAccessControl(fileName);

            var accessRules = fileSecurity.GetAccessRules(true, true, typeof(NTAccount));
            string identities;

            foreach (FileSystemAccessRule rule in accessRules)
            {
                identities = rule.IdentityReference.Value;

                // The rule's Allow or Deny type is not checked, so an identity that only has a
                // Deny rule also gets an Allow rule added.
                if (rule.FileSystemRights != FileSystemRights.FullControl)
                {
                    var security = File.GetAccessControl(fileName);

                    accessRule = new FileSystemAccessRule(
                        identities,
                        FileSystemRights.Read | FileSystemRights.Write,
                        AccessControlType.Allow);

                    security.AddAccessRule(accessRule);

                    File.SetAccessControl(fileName, security);
                }
            }
        }
        /// <summary>
        /// Creates the Log folder and an empty file at dbpath. For an administrator,
        /// SetAccessRights then runs on the new file, and errors in that branch reach the caller.
        /// For other users, any creation error is swallowed, and the file may stay missing.
        /// </summary>
        public static void JudgeAccessRights(string dbpath)
        {
            // Directory.Exists returns false for a file path, so for the log files this holds
            // unless a folder has that exact name.
            if (Directory.Exists(dbpath) == false)
            {
                WindowsPrincipal pricipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                if (pricipal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    // CreateDirectory does nothing when the folder already exists, so it can run
                    // on every call.
                    Directory.CreateDirectory(string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Case\\Log\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                    // File.Create would empty an existing file, but callers reach this only after
                    // finding the file missing.
                    using (var fs = File.Create(dbpath))
                    {
                    }
                    SetAccessRights(dbpath);
                }
                else
                {
                    try
                    {
                        Directory.CreateDirectory(string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Case\\Log\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                        using (var fs = File.Create(dbpath))
                        {
                        }
                    }
                    catch
                    {
                    }
                    return;
                }
            }
        }
    }
}
