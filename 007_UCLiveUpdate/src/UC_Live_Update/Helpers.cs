/*
 * Writes timestamped log lines, trims log files, and creates folders that give the built-in Users
 * group Modify rights. Log tries the CommonApplicationData settings folder first, then
 * ProgramFilesX86, then LocalApplicationData, moving on only when a write fails. CleanLog trims
 * all three locations independently. The private Log overload creates a missing folder through
 * CreateAppDataFolders before it creates the file. No exception leaves these methods: each failure
 * goes to ShowDebug, which prints only when its flag is true, so with the calls made here failures
 * are silent.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Interop;

namespace UC_Live_Update
{
    public static class Helpers
    {
        /// <summary>
        /// Win32 call that sends text to an attached debugger or debug output viewer.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);

        /// <summary>
        /// Show Debug, true then show debug string
        /// </summary>
        /// <param name="debugMsg"></param>
        /// <param name="IsDebugging"></param>
        public static void ShowDebug(string debugMsg, bool IsDebugging = false)
        {
            // if IsDebugging is true
            if (IsDebugging == true)
            {
                // use outputdebugstring, let tools show debug info
                OutputDebugString("Debug: " + debugMsg);
            }
        }

        /// <summary>
        /// get path to log file by location
        /// </summary>
        /// <param name="location"></param>
        private static string PathToLogFile(string location)
        {
            // Any unknown location name falls through to the CommonApplicationData path, the same
            // path its own case returns.
            switch (location)
            {
                case "CommonApplicationData":
                    return Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__, "UC_" + Constants.__FN_LOG__);
                case "ProgramFilesX86":
                    return Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__, "UC_" + Constants.__FN_LOG__);
                case "LocalApplicationData":
                    return Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__, "UC_" + Constants.__FN_LOG__);
            }

            return Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__, "UC_" + Constants.__FN_LOG__);
        }

        /// <summary>
        /// log function
        /// </summary>
        /// <param name="logContent"></param>
        public static void Log(string logContent)
        {
            try
            {
                // Each fallback runs only when the previous location returned false. If all three
                // fail, the message is dropped.
                if (!Log(logContent, PathToLogFile("CommonApplicationData")))
                {
                    if (!Log(logContent, PathToLogFile("ProgramFilesX86")))
                    {
                        Log(logContent, PathToLogFile("LocalApplicationData"));
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDebug(ex.Message);
            }
        }
        /// <summary>
        /// Returns false instead of throwing, so the public Log can try the next location.
        /// </summary>
        private static bool Log(string logContent, string logfilename)
        {
            try
            {
                if (!File.Exists(logfilename))
                {
                    string directory = Path.GetDirectoryName(logfilename);
                    if (!Directory.Exists(directory))
                    {
                        // The log folder's parent is passed as the company folder, so both folders
                        // get the Users rule if they are created here. A failure in that call is
                        // swallowed, File.Create then throws, and this method returns false.
                        CreateAppDataFolders(true, Directory.GetParent(directory).FullName, directory);
                    }

                    // Close releases the handle that File.Create opened, so AppendText below can
                    // open the file.
                    File.Create(logfilename).Close();
                }
                using (StreamWriter w = File.AppendText(logfilename))
                {
                    string appName = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName).Replace("PELRAVEL ", "");
                    // The timestamp uses en-US culture so its format does not follow the user
                    // locale. Lines look like "yyyy-MM-dd HH:mm:ss.fff [AppName] message", where
                    // AppName has "PELRAVEL " removed.
                    string logLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", new System.Globalization.CultureInfo("en-us")) + " [" + appName + "] " + logContent;
                    w.WriteLine(logLine);
                    w.Flush();
                    w.Close();
                }
            }
            catch (Exception ex)
            {
                ShowDebug(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// clean log file
        /// </summary>
        /// <param name="maxLineNum"></param>
        public static void CleanLog(int maxLineNum)
        {
            // Each location is trimmed inside its own try. A missing file in one location makes
            // ReadLines throw, and this keeps that from stopping the other two.
            try
            {
                CleanLog(maxLineNum, PathToLogFile("CommonApplicationData"));
            }
            catch (Exception ex)
            {
                ShowDebug(ex.Message);
            }

            try
            {
                CleanLog(maxLineNum, PathToLogFile("ProgramFilesX86"));
            }
            catch (Exception ex)
            {
                ShowDebug(ex.Message);
            }

            try
            {
                CleanLog(maxLineNum, PathToLogFile("LocalApplicationData"));
            }
            catch (Exception ex)
            {
                ShowDebug(ex.Message);
            }
        }
        /// <summary>
        /// Keeps only the newest maxLineNum lines by dropping lines from the front. For example, a
        /// 1200-line file with maxLineNum 1000 loses its oldest 200 lines, and maxLineNum 0 empties
        /// the file. The first count streams the file, so a file under the limit is never fully
        /// loaded or rewritten.
        /// </summary>
        private static void CleanLog(int maxLineNum, string logfilename)
        {
            if (File.ReadLines(logfilename).Count() > maxLineNum)
            {
                List<string> logs = File.ReadAllLines(logfilename).ToList();
                while (logs.Count() > maxLineNum)
                {
                    logs.RemoveAt(0);
                }
                File.WriteAllLines(logfilename, logs.ToArray());
            }

        }

        /// <summary>
        /// Path.Combine with an empty second part returns the first part unchanged, so this is just
        /// the CommonApplicationData base folder.
        /// </summary>
        internal static string CompanyFolderPath
        {
            get { return Path.Combine(Constants.__FOLDER_PATH_CommonApplicationData__, ""); }
        }

        internal static string ApplicationFolderPath
        {
            get { return Path.Combine(CompanyFolderPath, Constants.__FOLDER_NAME_APPLICATION__); }
        }

        /// <summary>
        /// The company folder gets a Modify rule for Users with no inheritance flags. When allUsers
        /// is true, the application folder gets an inherit-only rule: files and subfolders created
        /// inside it inherit Modify, while the folder itself is not affected. A folder that already
        /// exists is left as it is, so rules are applied only when the folder is first created.
        /// </summary>
        internal static void CreateAppDataFolders(bool allUsers, string companyFolderPath, string applicationFolderPath)
        {
            try
            {
                SecurityIdentifier allUserId = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);

                if (!Directory.Exists(companyFolderPath))
                {
                    DirectoryInfo drctInfo = Directory.CreateDirectory(companyFolderPath);
                    DirectorySecurity drctSecurity = drctInfo.GetAccessControl();

                    // Built-in users get modify rights
                    AccessRule accessRule = new FileSystemAccessRule(
                        allUserId,
                        FileSystemRights.Modify,
                        AccessControlType.Allow);

                    bool modified;
                    // ModifyAccessRule only changes the descriptor in memory. Nothing changes on
                    // disk until SetAccessControl is called.
                    drctSecurity.ModifyAccessRule(AccessControlModification.Add, accessRule, out modified);

                    // Save the security permission changes
                    drctInfo.SetAccessControl(drctSecurity);
                }

                if (!Directory.Exists(applicationFolderPath))
                {
                    DirectoryInfo drctInfo = Directory.CreateDirectory(applicationFolderPath);

                    if (allUsers)
                    {
                        DirectorySecurity drctSecurity = drctInfo.GetAccessControl();

                        AccessRule accessRule = new FileSystemAccessRule(
                            allUserId,
                            FileSystemRights.Modify,
                            InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                            PropagationFlags.InheritOnly,
                            AccessControlType.Allow);

                        bool modified;
                        drctSecurity.ModifyAccessRule(AccessControlModification.Add, accessRule, out modified);

                        // Save the security permission changes
                        drctInfo.SetAccessControl(drctSecurity);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDebug(ex.Message);
            }
        }
    }
}
