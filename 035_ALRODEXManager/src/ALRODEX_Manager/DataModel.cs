/*
 * Writes timestamped log lines to date-named files in a shared folder under CommonApplicationData,
 * reads and writes INI profile values through the Win32 profile API, and declares plain data
 * shapes for traffic counters. Each log writer makes sure its file exists, then under a lock
 * appends one line stamped with local time and an optional [ERROR] tag. The library and Wi-Fi list
 * writers fall back to a second "_nor" file when the main append fails. They create the main file
 * through JudgeAccessRights, which also widens its ACL when running as administrator. Only the
 * service log is size-capped.
 */
using System;
using System.Collections.Generic;

namespace ALRODEX_Manager {
    public class Log {
        //這是lock locker物件
        static object Liblocker = new object();
        static object Userlocker = new object();
        static object Servicelocker = new object();

        /// <summary>
        /// All paths are computed once, when the type is first used, so the date in each file name
        /// is the day of first use. A process that keeps running past midnight keeps writing to the
        /// earlier day's files.
        /// </summary>
        private static string sLibLogPath = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\LAN Manager\\Library_{1}.log", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));
        private static string sLibLogPath_nor = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\LAN Manager\\Library_nor_{1}.log", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));
        private static string sUserLogPath = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\LAN Manager\\User_{1}.log", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));
        private static string sServiceLogPath = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\LAN Manager\\Service_{1}.log", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));
        private static string sWiFiListLogPath = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\LAN Manager\\WiFi_List_{1}.log", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));
        private static string sWiFiListLogPath_nor = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\LAN Manager\\WiFi_List_nor_{1}.log", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), DateTime.Now.ToString("MM_dd_yyyy"));

        /// <summary>
        /// 5242880 bytes is 5 x 1024 x 1024. Only ServiceLogWriter checks it.
        /// </summary>
        private static int Log_MaxSize = 5242880;  //檔案大小上限為5M
        /// <summary>
        /// Creates the file through JudgeAccessRights when it is missing. The write takes
        /// Liblocker, which WiFiListLogWriter also takes, so within this process those two writers
        /// never append at the same time.
        /// </summary>
        public static void LibLogWriter(string sMessage, bool bFailed = false) {
            if (!System.IO.File.Exists(sLibLogPath)) {
                JudgeAccessRights(sLibLogPath);
            } else {
                System.IO.FileInfo fif = new System.IO.FileInfo(sLibLogPath);
            }

            //這是使 FileStream 同步的寫法
            lock (Liblocker) {
                try {
                    // File.AppendText creates the file if needed and opens it for appending. The
                    // writer is opened and disposed for each line, so no handle stays open between
                    // calls.
                    System.IO.TextWriter currLogWriter = System.IO.TextWriter.Synchronized(System.IO.File.AppendText(sLibLogPath));
                    if (bFailed) {
                        currLogWriter.WriteLine(string.Format("{0} | [ERROR] {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    } else {
                        currLogWriter.WriteLine(string.Format("{0} | {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    currLogWriter.Flush();
                    currLogWriter.Dispose();
                    currLogWriter.Close();
                } catch {
                    try {
                        if (!System.IO.File.Exists(sLibLogPath_nor)) {
                            System.IO.Directory.CreateDirectory(string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\LAN Manager\\", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)));
                            using (System.IO.File.Create(sLibLogPath_nor)) { }
                        }

                        System.IO.TextWriter currLogWriter = System.IO.TextWriter.Synchronized(System.IO.File.AppendText(sLibLogPath_nor));
                        if (bFailed) {
                            currLogWriter.WriteLine(string.Format("{0} | [ERROR] {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                        } else {
                            currLogWriter.WriteLine(string.Format("{0} | {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                        }
                        currLogWriter.Flush();
                        currLogWriter.Dispose();
                        currLogWriter.Close();
                    } catch {
                        //do nothing
                    }
                }
            }
        }

        /// <summary>
        /// The folder and file are created outside the lock and outside the try, so an error there
        /// reaches the caller. Errors during the append itself are swallowed.
        /// </summary>
        public static void UserLogWriter(string sMessage, bool bFailed = false) {
            if (!System.IO.File.Exists(sUserLogPath)) {
                System.IO.Directory.CreateDirectory(string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\LAN Manager\\", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)));
                using (System.IO.File.Create(sUserLogPath)) { }
            }

            try {
                lock (Userlocker) {
                    System.IO.TextWriter currLogWriter = System.IO.TextWriter.Synchronized(System.IO.File.AppendText(sUserLogPath));
                    if (bFailed) {
                        currLogWriter.WriteLine(string.Format("{0} | [ERROR] {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    } else {
                        currLogWriter.WriteLine(string.Format("{0} | {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }

                    currLogWriter.Flush();
                    currLogWriter.Dispose();
                    currLogWriter.Close();
                }
            } catch {

            }
        }

        /// <summary>
        /// bFailed has no default here. When the file exceeds Log_MaxSize, it is deleted and
        /// recreated empty before the append, so all earlier lines are dropped; a 5,300,000-byte
        /// file is wiped on the next call. There is no catch in this method, so IO errors reach the
        /// caller.
        /// </summary>
        public static void ServiceLogWriter(string sMessage, bool bFailed) {
            if (!System.IO.File.Exists(sServiceLogPath)) {
                System.IO.Directory.CreateDirectory(string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\LAN Manager\\", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)));
                using (System.IO.File.Create(sServiceLogPath)) {
                }
                    
            } else {
                //計算檔案大小
                System.IO.FileInfo fif = new System.IO.FileInfo(sServiceLogPath);
                if (fif.Exists) {
                    if (fif.Length > Log_MaxSize) {
                        fif.Delete();
                        using (System.IO.File.Create(sServiceLogPath)) {
                        }
                    }
                }
            }
            //這是使 FileStream 同步的寫法
            lock (Servicelocker) {
                // The lock covers only the append; the size check and the recreation above run
                // without it.
                System.IO.TextWriter currLogWriter = System.IO.TextWriter.Synchronized(System.IO.File.AppendText(sServiceLogPath));
                if (bFailed) {
                    currLogWriter.WriteLine(string.Format("{0} | [ERROR] {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                } else {
                    currLogWriter.WriteLine(string.Format("{0} | {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                }

                currLogWriter.Flush();
                currLogWriter.Dispose();
                currLogWriter.Close();
            }
        }

        /// <summary>
        /// Same flow as LibLogWriter, but for the Wi-Fi list files, and it shares Liblocker with
        /// that writer.
        /// </summary>
        public static void WiFiListLogWriter(string sMessage, bool bFailed = false) {
            if (!System.IO.File.Exists(sWiFiListLogPath)) {
                JudgeAccessRights(sWiFiListLogPath);
            }

            //這是使 FileStream 同步的寫法
            lock (Liblocker) {
                try {
                    System.IO.TextWriter currLogWriter = System.IO.TextWriter.Synchronized(System.IO.File.AppendText(sWiFiListLogPath));
                    if (bFailed) {
                        currLogWriter.WriteLine(string.Format("{0} | [ERROR] {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    } else {
                        currLogWriter.WriteLine(string.Format("{0} | {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                    }
                    currLogWriter.Flush();
                    currLogWriter.Dispose();
                    currLogWriter.Close();
                } catch {
                    try {
                        if (!System.IO.File.Exists(sWiFiListLogPath_nor)) {
                            System.IO.Directory.CreateDirectory(string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\LAN Manager\\", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)));
                            using (System.IO.File.Create(sWiFiListLogPath_nor)) {
                            }
                        }

                        System.IO.TextWriter currLogWriter = System.IO.TextWriter.Synchronized(System.IO.File.AppendText(sWiFiListLogPath_nor));
                        if (bFailed) {
                            currLogWriter.WriteLine(string.Format("{0} | [ERROR] {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                        } else {
                            currLogWriter.WriteLine(string.Format("{0} | {1}", System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"), sMessage));
                        }
                        currLogWriter.Flush();
                        currLogWriter.Dispose();
                        currLogWriter.Close();
                    } catch {
                        //do nothing
                    }
                }
            }
        }

        /// <summary>
        /// Grants the world SID (Everyone) full control on an existing directory, inherited by its
        /// subfolders and files. NoPropagateInherit stops that inheritance at the directory's
        /// direct children. Returns true also when the directory does not exist, and false only on
        /// an exception, whose message goes to the console.
        /// </summary>
        static bool SetDirEveryoneAccess(string dirName) {
            try {
                if (System.IO.Directory.Exists(dirName)) {
                    System.IO.DirectoryInfo dInfo = new System.IO.DirectoryInfo(dirName);
                    System.Security.AccessControl.DirectorySecurity dSecurity = dInfo.GetAccessControl();
                    dSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(
                        new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null),
                        System.Security.AccessControl.FileSystemRights.FullControl,
                        System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit,
                        System.Security.AccessControl.PropagationFlags.NoPropagateInherit,
                        System.Security.AccessControl.AccessControlType.Allow));
                    dInfo.SetAccessControl(dSecurity);
                }
                return true;
            } catch (Exception ex) {
                System.Console.WriteLine(ex.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// For every rule that is not already FullControl, adds a read and write allow rule for that
        /// same identity. Rules include inherited ones; each add re-reads and rewrites the file's
        /// ACL.
        /// </summary>
        public static void SetAccessRights(string fileName) {
            // GetAccessRules(true, true, ...) returns both explicit and inherited rules, with
            // identities resolved to NTAccount names.
            foreach (System.Security.AccessControl.AuthorizationRule identity in System.IO.File.GetAccessControl(fileName).GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount))) {
                var rule = identity as System.Security.AccessControl.FileSystemAccessRule;
                String user = identity.IdentityReference.Value;
                if (rule.FileSystemRights != System.Security.AccessControl.FileSystemRights.FullControl) {
                    // Identities without full control get a read and write allow rule.
                    System.Security.AccessControl.FileSecurity fsecurity = System.IO.File.GetAccessControl(fileName);
                    System.Security.AccessControl.FileSystemAccessRule accessRule = new System.Security.AccessControl.FileSystemAccessRule(user, System.Security.AccessControl.FileSystemRights.Read | System.Security.AccessControl.FileSystemRights.Write, System.Security.AccessControl.AccessControlType.Allow);
                    fsecurity.AddAccessRule(accessRule);
                    System.IO.File.SetAccessControl(fileName, fsecurity);
                }
            }
        }

        /// <summary>
        /// Callers pass a file path and call this only when the file is missing. As administrator,
        /// it creates the folder and an empty file, then calls SetAccessRights on that file, with
        /// no catch. Otherwise it tries the same creation, ignores any error, and leaves the ACL
        /// unchanged.
        /// </summary>
        public static void JudgeAccessRights(string dbpath) {
            if (!System.IO.Directory.Exists(dbpath)) {
                bool bIsElevated = new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent()).IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
                if (bIsElevated) {
                    System.IO.Directory.CreateDirectory(string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\LAN Manager\\", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)));
                    using (System.IO.File.Create(dbpath)) {
                    }
                    SetAccessRights(dbpath);
                    return;
                } else {
                    try {
                        System.IO.Directory.CreateDirectory(string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\LAN Manager\\", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)));
                        using (System.IO.File.Create(dbpath)) {

                        }
                    } catch {
                    }
                }
            }
        }
    }
    /// <summary>
    /// Profile files live in a Profile subfolder of the log folder; the constructor creates that
    /// subfolder if needed.
    /// </summary>
    class INI {
        public string path;
        private static string DirPath = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\LAN Manager\\Profile\\", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData));

        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "ReleaseMutex")]
        private static extern bool ReleaseMutex(IntPtr hMutex);


        public INI(string INIPath) {
            if (!System.IO.Directory.Exists(INI.DirPath)) {
                System.IO.Directory.CreateDirectory(INI.DirPath);
            }
            // INIPath is a file name joined onto DirPath, which already ends with a backslash;
            // "a.ini" becomes the Profile folder path plus "a.ini".
            path = INI.DirPath + INIPath;
        }

        public void IniWriteValue(string Section, string Key, string Value) {
            // Under the Win32 API, a null Value deletes the key and a null Key deletes the whole
            // section.
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        public string IniReadValue(string Section, string Key) {
            // The buffer holds 40960 chars (4096 * 10), and the API truncates longer values to
            // fit. A missing key returns an empty string.
            System.Text.StringBuilder temp = new System.Text.StringBuilder(4096 * 10);
            GetPrivateProfileString(Section, Key, "", temp, 4096 * 10, this.path);
            return temp.ToString();
        }

        /// <summary>
        /// Returns DefaultValue when the read is empty, which covers both a missing key and a key
        /// set to an empty value. If the read throws, it returns string.Empty, not DefaultValue.
        /// </summary>
        public string IniReadValue(string Section, string Key, string DefaultValue) {
            System.Text.StringBuilder temp = null;
            try {
                temp = new System.Text.StringBuilder(4096 * 10);
                GetPrivateProfileString(Section, Key, "", temp, 4096 * 10, this.path);

                //如果temp長度大於0，則回傳temp值，否則回傳預設值
                return temp.Length > 0 ? temp.ToString() : DefaultValue;
            } catch {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// data maps a string key to its Counters, and counters holds a single set. Neither property is
    /// filled by anything in this file.
    /// </summary>
    public class DataObj {
        public DataObj() { }
        public DataObj(Dictionary<string, Counters> _data) {
            data = _data;
        }
        public Dictionary<string, Counters> data { get; set; }
        public Counters counters { get; set; }

    }
    public class Counters {
        public long Received { get; set; }
        public long Sent { get; set; }

        public double calReceived { get; set; }
        public double calSent { get; set; }
        public int ReceivedSpeed { get; set; }
        public int SentSpeed { get; set; }
    }
    public class DataThroughput {
        public long Total_Rx { get; set; }
        public long Total_Tx { get; set; }
    }

}
