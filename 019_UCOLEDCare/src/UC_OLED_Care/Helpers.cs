/*
 * Writes timestamped lines to a log file in the application settings folder, trims that file to a
 * line limit, and creates the shared data folders when they are missing. New folders grant the
 * built-in Users group Modify rights. Log first calls AppDataFileExistence, which calls
 * CreateAppDataFolders only when the settings folder is absent. Failures in Log, CleanLog and
 * CreateAppDataFolders are caught and passed to ShowDebug, which emits nothing unless its flag is
 * true.
 */
using System;
using System.Linq;

namespace UC_OLED_Care
{
    public static class Helpers
    {
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern void OutputDebugString(string message);
        /// <summary>
        /// Writes to the debugger output only when IsDebugging is true. Every caller in these files
        /// passes false, so the exception messages they catch are dropped.
        /// </summary>
        public static void ShowDebug(string debugMsg, bool IsDebugging = false)
        {
            if (IsDebugging)
            {
                OutputDebugString("Debug: " + debugMsg);
            }
        }

        /// <summary>
        /// Log and CleanLog both use this, so both act on the same file.
        /// </summary>
        private static string PathToLogFile()
        {
            return System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, "UC_" + Constants.__FN_LOG__);
        }
        public static void Log(string logContent)
        {
            try
            {
                string logFile = PathToLogFile();
                // Makes sure the file exists before AppendText opens it. If the folder cannot be
                // made, the exception lands in the catch below.
                AppDataFileExistence(logFile);
                using (System.IO.StreamWriter sw = System.IO.File.AppendText(logFile))
                {
                    string Cur_Proc_Name = System.IO.Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
                    // Removes the "PELRAVEL " prefix from the process name so the bracketed tag
                    // stays short.
                    Cur_Proc_Name = Cur_Proc_Name.Replace("PELRAVEL ", "");
                    // The fixed en-US culture keeps the timestamp the same on any system locale.
                    // Each line is the timestamp, then [process][Thrd:id], then the content.
                    string str_LogContent = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", new System.Globalization.CultureInfo("en-us")) + " [" + Cur_Proc_Name + "][Thrd:" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString() + "] " + logContent;
                    sw.WriteLine(str_LogContent);
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                // A logging failure never reaches the caller.
                ShowDebug(ex.Message, false);
            }
        }

        /// <summary>
        /// Keeps only the newest maxLineNum lines. ReadLines counts lazily first, so a file within
        /// the limit is never fully loaded or rewritten. A missing file throws, which is caught
        /// below.
        /// </summary>
        public static void CleanLog(int maxLineNum = 20000)
        {
            try
            {
                string logFile = PathToLogFile();
                if (System.IO.File.ReadLines(logFile).Count() > maxLineNum)
                {
                    var allLine = System.IO.File.ReadAllLines(logFile).ToList();
                    // Removes from the front, where the oldest entries are. With 20005 lines and
                    // the default limit, five RemoveAt(0) calls leave 20000.
                    while (allLine.Count() > maxLineNum)
                    {
                        allLine.RemoveAt(0);
                    }
                    System.IO.File.WriteAllLines(logFile, allLine.ToArray());
                }
            }
            catch (Exception ex)
            {
                ShowDebug(ex.Message, false);
            }
        }

        /// <summary>
        /// An existing file is left untouched. Otherwise an empty file is created, and
        /// CreateAppDataFolders(true) is called first if the settings folder is absent. This method
        /// has no catch of its own, so errors go to the caller.
        /// </summary>
        internal static void AppDataFileExistence(string filename)
        {
            if (!System.IO.File.Exists(filename))
            {
                if (!System.IO.Directory.Exists(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__))
                {
                    Helpers.CreateAppDataFolders(true);
                }

                // Close releases the handle at once, so the caller can then open the file for
                // appending.
                System.IO.File.Create(filename).Close();
            }
        }

        internal static string CompanyFolderPath
        {
            get
            {
                // Combining with an empty string gives back the CommonApplicationData constant
                // unchanged.
                return System.IO.Path.Combine(Constants.__FOLDER_PATH_CommonApplicationData__, "");
            }
        }
        internal static string ApplicationFolderPath
        {
            get
            {
                return System.IO.Path.Combine(CompanyFolderPath, Constants.__FOLDER_NAME_APPLICATION__);
            }
        }

        /// <summary>
        /// Creates the company folder, then the application folder inside it. A folder that already
        /// exists is skipped, so access rules are added only when a folder is first created.
        /// </summary>
        internal static void CreateAppDataFolders(bool allUsers)
        {
            try
            {
                System.Security.Principal.SecurityIdentifier users = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinUsersSid, null);

                if (!System.IO.Directory.Exists(CompanyFolderPath))
                {
                    System.IO.DirectoryInfo new_folder = System.IO.Directory.CreateDirectory(CompanyFolderPath);
                    System.Security.AccessControl.DirectorySecurity set_access_control_bag = new_folder.GetAccessControl();

                    // This rule has no inheritance flags, so Users get Modify on the company
                    // folder itself only.
                    System.Security.AccessControl.FileSystemAccessRule access_rule_1 = new System.Security.AccessControl.FileSystemAccessRule(users, System.Security.AccessControl.FileSystemRights.Modify, System.Security.AccessControl.AccessControlType.Allow);

                    bool modified;
                    set_access_control_bag.ModifyAccessRule(System.Security.AccessControl.AccessControlModification.Add, access_rule_1, out modified);
                    new_folder.SetAccessControl(set_access_control_bag);
                }

                if (!System.IO.Directory.Exists(ApplicationFolderPath))
                {
                    System.IO.DirectoryInfo new_folder = System.IO.Directory.CreateDirectory(ApplicationFolderPath);
                    // allUsers controls the rule only for the application folder; the company
                    // folder gets its rule either way.
                    if (allUsers)
                    {
                        System.Security.AccessControl.DirectorySecurity set_access_control_bag = new_folder.GetAccessControl();

                        // InheritOnly with container and object inheritance gives Users Modify on
                        // the subfolders and files created inside, not on the application folder
                        // itself.
                        System.Security.AccessControl.FileSystemAccessRule access_rule_1 = new System.Security.AccessControl.FileSystemAccessRule(users, System.Security.AccessControl.FileSystemRights.Modify, System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit, System.Security.AccessControl.PropagationFlags.InheritOnly, System.Security.AccessControl.AccessControlType.Allow);

                        bool modified;
                        set_access_control_bag.ModifyAccessRule(System.Security.AccessControl.AccessControlModification.Add, access_rule_1, out modified);
                        new_folder.SetAccessControl(set_access_control_bag);
                    }
                }
            }
            catch (Exception ex)
            {
                Helpers.ShowDebug(ex.Message, false);
            }
        }
    }
}
