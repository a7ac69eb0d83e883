/*
 * Debug output and a shared log file for this component. Log appends one timestamped line per call
 * to "UC_" plus the log file name, inside the application settings folder. Before writing, it
 * creates the file, and if needed the folders, through AppDataFileExistence and
 * CreateAppDataFolders. CleanLog trims that file to its newest lines. Every failure is caught and
 * passed to ShowDebug, which prints only when its flag is true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UC_Dynamic
{
    public static class Helpers
    {
        #region Debugging

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);

        /// <summary>
        /// Output goes to an attached debugger through OutputDebugString. With IsDebugging left at
        /// false, as in every call in this file, nothing is sent.
        /// </summary>
        public static void ShowDebug(string debugMsg, Boolean IsDebugging = false)
        {
            if (IsDebugging)
            {
                OutputDebugString("Debug: " + debugMsg);
            }
        }

        private static string PathToLogFile()
        {
            return System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, "UC_" + Constants.__FN_LOG__);
        }

        public static void Log(string logContent)
        {
            try
            {
                var path = PathToLogFile();
                // Creates the missing folders and an empty file, since File.AppendText does not
                // create folders.
                AppDataFileExistence(path);

                using (StreamWriter streamWriter = File.AppendText(path))
                {
                    // Uses the process's friendly name without its extension and with a fixed
                    // prefix removed, so "Tool.exe" gives "Tool".
                    var callerName = System.IO.Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName).Replace("PELRAVEL ", "");

                    var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", new CultureInfo("en-us"));
                    timestamp += " [" + callerName + "]";
                    // The finished line reads "yyyy-MM-dd HH:mm:ss.fff [Tool][Thrd:5] text".
                    timestamp += "[Thrd:" + System.Threading.Thread.CurrentThread.ManagedThreadId + "] ";
                    timestamp += logContent;
                    // Write a line of text to the file
                    streamWriter.WriteLine(timestamp);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
            }
            catch (Exception ex)
            {
                // The line is lost, and with the flag false the message is not shown either.
                ShowDebug(ex.Message);
            }
        }

        /// <summary>
        /// Keeps the newest maxLineNum lines by dropping lines from the top. The file is rewritten
        /// only when ReadLines counts more lines than the limit. A missing file throws inside the
        /// try and leaves everything unchanged.
        /// </summary>
        public static void CleanLog(int maxLineNum = 20000)
        {
            try
            {
                string fn = PathToLogFile();
                if (File.ReadLines(fn).Count() > maxLineNum)
                {
                    List<string> lines = File.ReadAllLines(fn).ToList();
                    while (lines.Count() > maxLineNum)
                    {
                        lines.RemoveAt(0);
                    }
                    File.WriteAllLines(fn, lines.ToArray());
                }
            }
            catch (Exception ex)
            {
                ShowDebug(ex.Message);
            }
        }

        internal static void AppDataFileExistence(string filename)
        {
            if (!File.Exists(filename))
            {
                // Folders are created only when the application folder is missing; an existing
                // folder is reused with its current rights.
                if (!Directory.Exists(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__))
                {
                    CreateAppDataFolders(true);
                }
                // File.Create returns an open stream, and closing it at once frees the file for
                // the append that follows.
                File.Create(filename).Close();
            }
        }

        internal static string CompanyFolderPath
        {
            get
            {
                // Combining with an empty string returns the company path unchanged.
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

        internal static void CreateAppDataFolders(bool allUsers)
        {
            try
            {
                // This SID is the built-in Users group, the account that both rules below grant
                // Modify to.
                System.Security.Principal.SecurityIdentifier everyone = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinUsersSid, null);

                if (!Directory.Exists(CompanyFolderPath))
                {
                    var di = Directory.CreateDirectory(CompanyFolderPath);
                    var ds = di.GetAccessControl();

                    // Has no inheritance flags, so this rule covers the company folder itself and
                    // not its contents.
                    var fsa = new System.Security.AccessControl.FileSystemAccessRule(everyone,
                                     System.Security.AccessControl.FileSystemRights.Modify,
                                     System.Security.AccessControl.AccessControlType.Allow);

                    bool modified;
                    ds.ModifyAccessRule(System.Security.AccessControl.AccessControlModification.Add, fsa, out modified);
                    di.SetAccessControl(ds);
                }

                if (!Directory.Exists(ApplicationFolderPath))
                {
                    var di = Directory.CreateDirectory(ApplicationFolderPath);

                    if (allUsers)
                    {
                        var ds = di.GetAccessControl();

                        // ContainerInherit plus ObjectInherit with InheritOnly makes the rule
                        // apply to subfolders and files created inside, but not to the application
                        // folder itself.
                        var fsa = new System.Security.AccessControl.FileSystemAccessRule(everyone,
                            System.Security.AccessControl.FileSystemRights.Modify,
                            System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit,
                            System.Security.AccessControl.PropagationFlags.InheritOnly,
                            System.Security.AccessControl.AccessControlType.Allow);

                        bool modified;
                        ds.ModifyAccessRule(System.Security.AccessControl.AccessControlModification.Add, fsa, out modified);
                        di.SetAccessControl(ds);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one after a folder was created but before its rule was
                // set, leaves the folder as it is.
                ShowDebug(ex.Message);
            }
        }
        #endregion //Debugging
    }
}
