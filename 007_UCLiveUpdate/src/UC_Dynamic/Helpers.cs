/*
 * Writes timestamped lines to a log in the application settings folder, trims that log to a line
 * limit, and creates the company and application folders with access rules when they are missing.
 * Log first makes sure the file exists, which creates the folders if the settings folder is
 * absent, and then appends one line. Each operation catches its own exceptions and passes only the
 * message to ShowDebug, which writes nothing unless its flag is true.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.Linq;
using IO = System.IO;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Globalization;

namespace UC_Dynamic
{
    public static class Helpers
    {   
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);
        
        /// <summary>
        /// Debug Message
        /// </summary>
        /// <param name="debugMsg"></param>
        /// <param name="IsDebugging"></param>
        public static void ShowDebug(string debugMsg, bool IsDebugging = false)
        {            
            if (IsDebugging)
                OutputDebugString("Debug: " + debugMsg);
        }

        private static String PathToLogFile()
        {
            // Resolves to the settings folder plus the log name prefixed with UC_, giving
            // UC_LiveUpdate.log.
            return Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, "UC_" + Constants.__FN_LOG__);
        }

        public static void Log(String logContent)
        {
            try
            {
                AppDataFileExistence(PathToLogFile());

                using (IO.StreamWriter sw = IO.File.AppendText(PathToLogFile()))
                {
                    // The tag is the process file name without its extension and without the
                    // "PELRAVEL " prefix, so lines from different host programs can be told apart.
                    String process = IO.Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName).Replace("PELRAVEL ", "");
                    // Timestamps use a fixed en-US culture and a 24-hour format with milliseconds,
                    // so lines look the same under any system locale.
                    String content = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", new CultureInfo("en-us")) + " [" + process + "] " + logContent;
                    sw.WriteLine(content);
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                ShowDebug(ex.Message);
            }

        }

        public static void CleanLog(int maxLineNum)
        {
            try
            {
                // ReadLines counts the lines lazily without holding the whole file in memory; the
                // full read happens only when trimming is needed.
                if (File.ReadLines(PathToLogFile()).Count() > maxLineNum)
                {
                    var oLines = File.ReadAllLines(PathToLogFile()).ToList();

                    // Drops the oldest lines from the front. For example, 1200 lines with a limit
                    // of 1000 removes the first 200 and keeps the newest 1000.
                    while (oLines.Count() > maxLineNum)
                    {
                        oLines.RemoveAt(0);
                    }

                    File.WriteAllLines(PathToLogFile(), oLines.ToArray());
                }
            }
            catch (Exception ex)
            {
                ShowDebug(ex.Message);
            }
        }

        internal static void AppDataFileExistence(String filename)
        {
            if (!File.Exists(filename))
            {
                if (!Directory.Exists(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__))
                    CreateAppDataFolders(true);

                // File.Create returns an open stream; closing it at once frees the file for the
                // AppendText that follows.
                File.Create(filename).Close();
            }
        }

        internal static String CompanyFolderPath
        {
            // Combining with an empty string returns the base path unchanged.
            get { return IO.Path.Combine(Constants.__FOLDER_PATH_CommonApplicationData__, ""); }
        }

        internal static String ApplicationFolderPath
        {
            get { return IO.Path.Combine(CompanyFolderPath, Constants.__FOLDER_NAME_APPLICATION__); }
        }

        internal static void CreateAppDataFolders(bool allUsers)
        {
            try
            {
                // path to where app setting files will be saved
                var everyone = new
                    SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);

                // The company folder gets a Modify allow rule for built-in Users with no
                // inheritance flags, so the rule applies to that folder itself.
                if (!Directory.Exists(CompanyFolderPath))
                {
                    // Create company folder in ProgramData or AppData
                    var oDir = Directory.CreateDirectory(CompanyFolderPath);
                    var oAcl = oDir.GetAccessControl();
                    var oAccess =
                        new FileSystemAccessRule(everyone, FileSystemRights.Modify, AccessControlType.Allow);
                    bool modified = false;
                    oAcl.ModifyAccessRule(AccessControlModification.Add, oAccess, out modified);
                    oDir.SetAccessControl(oAcl);
                }

                if (!Directory.Exists(ApplicationFolderPath))
                {
                    // Create application setting folder inside company folder
                    var oDir = Directory.CreateDirectory(ApplicationFolderPath);

                    // This rule is added only when allUsers is true. With InheritOnly and
                    // container and object inheritance, it applies to subfolders and files created
                    // inside the folder, not to the folder itself.
                    if (allUsers)
                    {
                        var oAcl = oDir.GetAccessControl();
                        var oAccess =
                            new FileSystemAccessRule(everyone, FileSystemRights.Modify, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly, AccessControlType.Allow);
                        bool modified;
                        oAcl.ModifyAccessRule(AccessControlModification.Add, oAccess, out modified);
                        oDir.SetAccessControl(oAcl);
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
