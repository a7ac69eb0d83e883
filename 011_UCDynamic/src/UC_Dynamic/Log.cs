/*
 * Appends timestamped lines to per-day log files under the common application data folder, one
 * file for general records and one for WiFi list output. Both writers serialize appends through
 * one shared lock, and if writing to the primary file throws, they retry once against a matching
 * "_nor" file and swallow any further failure. Before the first write, JudgeAccessRights creates a
 * missing file and, for an administrator process, SetAccessRights adds read and write rules. The
 * paths are built once when the type initializes, so their date is the day the class was first
 * used, not the day of each write.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace UC_Dynamic
{
    class Log
    {
        /// <summary>
        /// Shared by both writers, so record and WiFi list appends from this process never
        /// interleave.
        /// </summary>
        static Object Recordlocker = new object();
        static String RecordLogPath = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\WiFi Analysis\\Log_{1}.log", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));

        /// <summary>
        /// Fallback target used only when appending to RecordLogPath throws.
        /// </summary>
        static String RecordLogPath_nor = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\WiFi Analysis\\Log_nor_{1}.log", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));

        static String sWiFiListLogPath = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\WiFi Analysis\\WiFi_List_{1}.log", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));
        static String sWiFiListLogPath_nor = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\WiFi Analysis\\WiFi_List_nor_{1}.log", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));

        static int Log_MaxSize = 5 * 1024 * 1024;

        /// <summary>
        /// bFailed adds an "[ERROR]" tag after the timestamp. Any failure while creating the file
        /// or setting its rights is ignored, so the append below is still tried.
        /// </summary>
        public static void RecordLogWriter(string sMessage, bool bFailed = false)
        {
            try
            {
                if (!File.Exists(RecordLogPath))
                {
                    JudgeAccessRights(RecordLogPath);
                }
            }
            catch
            {
            }

            lock (Recordlocker)
            {
                try
                {
                    // The timestamp format uses hh, a 12-hour hour, and has no AM/PM field.
                    var sw = TextWriter.Synchronized(File.AppendText(RecordLogPath));
                    if (bFailed)
                        sw.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), sMessage));
                    else
                        sw.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), sMessage));
                    sw.Flush();
                    sw.Dispose();
                    sw.Close();
                }
                catch
                {
                    try
                    {
                        // The fallback creates the folder and an empty file before appending; any
                        // exception in this path is dropped and the message is lost.
                        if (!File.Exists(RecordLogPath_nor))
                        {
                            Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\WiFi Analysis\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                            using (File.Create(RecordLogPath_nor)) { };
                        }
                        var sw2 = TextWriter.Synchronized(File.AppendText(RecordLogPath_nor));
                        if (bFailed)
                            sw2.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), sMessage));
                        else
                            sw2.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), sMessage));
                        sw2.Flush();
                        sw2.Dispose();
                        sw2.Close();
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Unlike RecordLogWriter, the creation step runs outside any try, so an exception from
        /// JudgeAccessRights, CreateDirectory or File.Create reaches the caller.
        /// </summary>
        public static void WiFiListLogWriter(string sMessage, bool bFailed)
        {
            if (!File.Exists(sWiFiListLogPath))
            {
                JudgeAccessRights(sWiFiListLogPath);
                Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\WiFi Analysis\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                using (File.Create(sWiFiListLogPath)) { }
            }
            lock (Recordlocker)
            {
                try
                {
                    var sw = TextWriter.Synchronized(File.AppendText(sWiFiListLogPath));
                    if (bFailed)
                        sw.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), sMessage));
                    else
                        sw.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), sMessage));
                    sw.Flush();
                    sw.Dispose();
                    sw.Close();
                }
                catch
                {
                    try
                    {
                        if (!File.Exists(sWiFiListLogPath_nor))
                        {
                            Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\WiFi Analysis\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                            using (File.Create(sWiFiListLogPath_nor)) { };
                        }
                        var sw2 = TextWriter.Synchronized(File.AppendText(sWiFiListLogPath_nor));
                        if (bFailed)
                            sw2.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), sMessage));
                        else
                            sw2.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), sMessage));
                        sw2.Flush();
                        sw2.Dispose();
                        sw2.Close();
                    }
                    catch
                    {

                    }
                    return;
                }
            }
        }



        /// <summary>
        /// Grants the Everyone SID (WorldSid) FullControl on an existing directory. The rule is
        /// inherited by files and subfolders, but NoPropagateInherit limits it to the directory's
        /// immediate children. Returns true when the directory does not exist. On any exception it
        /// prints the message and returns false.
        /// </summary>
        static bool SetDirEveryoneAccess(String dirName)
        {
            try
            {
                if (Directory.Exists(dirName))
                {
                    DirectoryInfo dInfo = new DirectoryInfo(dirName);
                    DirectorySecurity dSecurity = dInfo.GetAccessControl();
                    dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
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
            //Get filerule all account
            AuthorizationRuleCollection rules = File.GetAccessControl(fileName).GetAccessRules(true, true, typeof(NTAccount));
            // Both explicit and inherited rules are read. Each account whose rule is not exactly
            // FullControl gets an added Allow read and write rule.
            foreach (FileSystemAccessRule accessItem in rules)
            {
                // account
                var account = accessItem.IdentityReference.Value;
                // accessrights not full control
                if (accessItem.FileSystemRights != FileSystemRights.FullControl)
                {
                    // The security descriptor is read again on each pass, so each added rule is
                    // applied on top of the ACL already saved by earlier passes.
                    FileSecurity fileSecurity = File.GetAccessControl(fileName);
                    // add read and write
                    FileSystemAccessRule newItem = new FileSystemAccessRule(account, FileSystemRights.Read | FileSystemRights.Write, AccessControlType.Allow);
                    // set rules
                    fileSecurity.AddAccessRule(newItem);
                    // Writing once per matching rule means an account that has several entries
                    // without FullControl gets the read and write rule added once for each.
                    File.SetAccessControl(fileName, fileSecurity);
                }
            }
        }

        /// <summary>
        /// Callers reach this only after File.Exists is false for the same path. Directory.Exists
        /// is true here only when a folder has that exact name, and File.Create would truncate any
        /// file already present.
        /// </summary>
        public static void JudgeAccessRights(string dbpath)
        {
            if (!Directory.Exists(dbpath))
            {
                // Only an administrator process adjusts the file's rules. Other processes just
                // create the file, which takes its rules from the folder.
                if (new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
                {
                    //管理員權限
                     Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\WiFi Analysis\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                    using (File.Create(dbpath)) { };
                    SetAccessRights(dbpath);
                    return;
                }
                else
                {
                    Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\WiFi Analysis\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                    using (File.Create(dbpath)) { };

                }
            }
        }
    }
}
