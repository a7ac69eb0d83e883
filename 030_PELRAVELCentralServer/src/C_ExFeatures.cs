/*
 * Sends the shared platform information to the terminal process, and watches two app-package
 * folders so that deleting or adding a UI package raises a handler. It also checks for a running
 * PELRAVEL.TerminalServer process and, when needed, launches one under the current user. All of
 * this reads `DataCenter.PlatformInfo`, and the launch path also uses
 * `DataCenter.ReTryCheckUserName`. A process ID stored in the registry marks one TerminalServer
 * process that is ignored both by the existence check and by the launch check. The launch path
 * relies on the current user name already being detected; when it isn't, detection is retried.
 */
using CS_CommonAPI;
using System;
using System.IO;

namespace PELRAVEL.CentralServer
{
    static class C_ExFeatures
    {
        /// <summary>
        /// 更新Report到Terminal
        /// </summary>
        internal static void UpdatePlatformInfo()
        {
            // Holding the lock on `PlatformInfo` stops other code that locks the same object from
            // changing it between serialization and sending.
            lock (DataCenter.PlatformInfo)
            {
                string StrJson = EX_JSON.JSONSerializer(DataCenter.PlatformInfo);

                RequestData_Terminal GetData = new RequestData_Terminal();
                GetData.Type = "UpdatePlatformInfo";
                GetData.Content = StrJson;
                string json = EX_TerminalClient.SendContent(GetData);
            }
        }

        /// <summary>
        /// 縮減版 : 為了讓 Open-PELRAVEL UI解除權限才寫的.
        /// </summary>
        internal static void Watch_UI_Uninstall()
        {
            try
            {
                // The watchers are only created when the user's Packages folder exists, so
                // `CurUserProfilePath` must already be filled in before this runs.
                if (Directory.Exists(DataCenter.PlatformInfo.CurUserProfilePath + @"\AppData\Local\Packages"))
                {
                    C_Log.Print("Watch UI status.");

                    //↓↓↓↓↓ Open PELRAVEL
                    FileSystemWatcher w = new FileSystemWatcher(DataCenter.PlatformInfo.CurUserProfilePath + @"\AppData\Local\Packages");
                    // Only direct child folders of Packages are watched, and only for name
                    // changes, so removing a package folder raises the handler.
                    w.IncludeSubdirectories = false;
                    w.EnableRaisingEvents = true;
                    w.NotifyFilter = NotifyFilters.DirectoryName;
                    w.Deleted += C_WatcherHandler._FileSystemWatcher_UI_Event;
                    //↑↑↑↑↑ Open PELRAVEL

                    //↓↓↓↓↓ PELRAVEL Center
                    FileSystemWatcher c = new FileSystemWatcher();
                    // Builds the path from the root of the system directory; for example, a system
                    // directory of C:\Windows\System32 gives C:\Program Files\WindowsApps.
                    c.Path = System.IO.Path.Combine(System.IO.Path.GetPathRoot(System.Environment.SystemDirectory), @"Program Files", @"WindowsApps");
                    c.IncludeSubdirectories = false;
                    c.EnableRaisingEvents = true;
                    c.NotifyFilter = NotifyFilters.DirectoryName;
                    c.Created += new FileSystemEventHandler(C_WatcherHandler._FileSystemWatcher_WindowsApps_Event);
                    //↑↑↑↑↑ PELRAVEL Center
                }
                else
                {
                    C_Log.Print("PELRAVEL Center not install.");
                }
            }
            catch (Exception ex)
            {
                // Any exception while setting up the watchers is logged and not rethrown, so a
                // watcher created before the failure stays active.
                C_Log.Print("Watch UI Uninstall : " + ex.Message);
            }
        }

        /// <summary>
        /// ✈✈✈ for MDM Toast (Norton)
        /// </summary>
        internal static Boolean CheckExist_TerminalServer()
        {
            // A positive stored PID marks one process that does not count. For example, with PID
            // 1234 stored and only process 1234 running, the method returns false. When the value
            // is zero or less, any process with the name counts.
            int tsPID = C_Registry.GetKeyIntValue("", "Toast_Norton_PID");
            if (tsPID > 0)
            {
                var features_TerminalServer = System.Diagnostics.Process.GetProcessesByName("PELRAVEL.TerminalServer");
                for (int i = 0; i < features_TerminalServer.Length; i++)
                {
                    if (features_TerminalServer[i].Id != tsPID)
                    {
                        return true;
                    }
                }

                return false;
            }
            else
                return System.Diagnostics.Process.GetProcessesByName("PELRAVEL.TerminalServer").Length == 0 ? false : true;
        }

        internal static void Launch_TerminalServer()
        {
            C_Log.Print("Launch TerminalServer (Checking).");

            // This is the same excluded PID as in `CheckExist_TerminalServer`, so that process is
            // neither checked nor killed.
            int tsPID = C_Registry.GetKeyIntValue("", "Toast_Norton_PID");
            Boolean activeTS = false;
            string curTS_UserAccount = "";

            //↓↓↓ BackUp Condition #1 -- by Process List for TerminalServer.-------------------------------------
            var features_TerminalServer = System.Diagnostics.Process.GetProcessesByName("PELRAVEL.TerminalServer");
            for (int i = 0; i < features_TerminalServer.Length; i++)
            {
                if (features_TerminalServer[i].Id != tsPID)
                {
                    try
                    {
                        // Takes the text after the first backslash of the owner string as the
                        // account name. If there is no backslash, the indexing throws and the
                        // catch below logs it, leaving the process running.
                        curTS_UserAccount = EX_WMI.GetOwner(@"Win32_Process", @"ProcessId=" + features_TerminalServer[i].Id.ToString()).Split(new char[] { '\\' })[1];
                        if (curTS_UserAccount.Equals(DataCenter.PlatformInfo.CurUser, StringComparison.OrdinalIgnoreCase))
                        {
                            activeTS = true;
                            C_Log.Print("  TerminalServer is ready.");
                            break;
                        }
                        else
                        {
                            // A TerminalServer owned by another account is killed, and the loop
                            // goes on to look for one owned by the current user.
                            features_TerminalServer[i].Kill();
                            C_Log.Print("  TerminalServer is not ready.");
                        }
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("  Exception : " + ex.Message);
                    }
                }
            }
            //↑↑↑ BackUp Condition #1 -- by Process List for TerminalServer.-------------------------------------

            //↓↓↓ Recheck UserAccount.
            if (!activeTS)
            {
                // Each launch attempt without a ready server uses up one retry. Once the counter
                // reaches zero, the user name is no longer re-detected.
                if (DataCenter.ReTryCheckUserName > 0)
                {
                    DataCenter.ReTryCheckUserName--;
                    if (string.IsNullOrWhiteSpace(DataCenter.PlatformInfo.CurUser) || DataCenter.PlatformInfo.CurUser.Equals("defaultuser0", StringComparison.OrdinalIgnoreCase))// support Modern Powersetting
                    {
                        // Since TS is not ready... 
                        // Maybe detecting username failed before...
                        DataCenter._Common.DetectCurName();
                    }
                }
            }
            //↑↑↑ Recheck UserAccount.

            //↓↓↓ Launch TerminalServer.
            if (!activeTS)
            {
                // Launch is skipped when there is no user name. On Intel or Logo platforms it is
                // also skipped for defaultuser0, but other platform types still launch under that
                // name.
                if (string.IsNullOrWhiteSpace(DataCenter.PlatformInfo.CurUser))
                {
                    C_Log.Print("  Error user account.");
                }
                else
                    if (((DataCenter.PlatformInfo.PlatformType == Enum_Platform.Intel) || (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Logo))
                    && DataCenter.PlatformInfo.CurUser.Equals("defaultuser0", StringComparison.OrdinalIgnoreCase))
                {
                    C_Log.Print("  Not oobe.");
                }
                else
                {
                    C_Log.Print("  user account active counts : " + System.Diagnostics.Process.GetProcessesByName("explorer").Length.ToString());
                    // Starts the executable from the application's base directory, passing
                    // "Launch" and the current user's full name.
                    EX_Task.ExecuteTask(AppDomain.CurrentDomain.BaseDirectory + "PELRAVEL.TerminalServer.exe", "Launch", "", DataCenter.PlatformInfo.CurUserFullName, true);
                }
            }
            //↑↑↑ Launch TerminalServer.
        }
    }
}
