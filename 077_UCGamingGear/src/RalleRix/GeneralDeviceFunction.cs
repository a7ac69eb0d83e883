/*
 * Starts external applications on request and reports success as a bool. Chrome and Skype are
 * found through their registered executable paths in the machine-wide registry, Edge is opened
 * through its protocol URI, and a caller-supplied path is started directly. A missing path gives
 * false, and any exception is logged through the main window and also gives false, so callers
 * never see an exception from these launchers.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace RalleRix
{
    class GeneralDeviceFunction
    {
        /// <summary>
        /// Shortcut targets for the enum overload; None has no case in the switch, so it starts
        /// nothing and still returns true.
        /// </summary>
        public enum Appshortcuts { None, GoogleChrome, Skype, Windows_Edge };
        public static bool LaunchApplication(Appshortcuts App)
        {
            try
            {
                switch (App)
                {
                    // Chrome and Skype follow the same pattern: an empty path from the registry
                    // lookup means the application is not registered, so false is returned before
                    // anything is started.
                    case Appshortcuts.GoogleChrome:
                        string strChromePath = GetChromePath();
                        if (!string.IsNullOrEmpty(strChromePath))
                        {
                            new Process { StartInfo = { FileName = strChromePath } }.Start();
                        }
                        else
                        {
                            return false;
                        }
                        break;
                    case Appshortcuts.Skype:
                        string strSkypePath = GetSkypePath();
                        if (!string.IsNullOrEmpty(strSkypePath))
                        {
                            new Process { StartInfo = { FileName = strSkypePath } }.Start();
                        }
                        else
                        {
                            return false;
                        }
                        break;
                    case Appshortcuts.Windows_Edge:
                        // Started by URI scheme, so no path lookup happens and this case fails
                        // only by throwing.
                        Process.Start("microsoft-edge:");
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Logs the shortcut name, inner exception, source and message in one block, then
                // reports failure.
                DataCenter._MainWindow.WriteLog(
                        "\n\n\t[ ERROR ]\n\tFunction : LaunchApplication : " + App.ToString() +
                        "\n\tInnerException : " + ex.InnerException +
                        "\n\tSource : " + ex.Source +
                        "\n\tMessage : " + ex.Message +
                        "\n");
                return false;
            }
        }
        /// <summary>
        /// Starts an arbitrary executable path; a null or empty path returns false before any
        /// process call, so the log message below never receives a null path.
        /// </summary>
        public static bool LaunchApplication(string AppPath)
        {
            try
            {
                if (!string.IsNullOrEmpty(AppPath))
                {
                    new Process { StartInfo = { FileName = AppPath } }.Start();
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(
                        "\n\n\t[ ERROR ]\n\tFunction : LaunchApplication : " + AppPath.ToString() +
                        "\n\tInnerException : " + ex.InnerException +
                        "\n\tSource : " + ex.Source +
                        "\n\tMessage : " + ex.Message +
                        "\n");
                return false;
            }
        }
        /// <summary>
        /// 取得Chrome執行路徑
        /// </summary>
        /// <returns></returns>
        public static string GetChromePath()
        {
            try
            {
                // Reads the unnamed default value of the chrome.exe App Paths key under
                // HKEY_LOCAL_MACHINE, opened read-only. Only a REG_SZ value counts; any other
                // kind, such as REG_EXPAND_SZ, gives an empty string. Any exception along the way,
                // for instance when the key is absent, is caught and also gives an empty string.
                var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe", false);
                var path = key.GetValue(string.Empty);
                if (key.GetValueKind(string.Empty) == RegistryValueKind.String)
                {
                    return path.ToString();
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 取得Skype執行路徑
        /// </summary>
        /// <returns></returns>
        public static string GetSkypePath()
        {
            try
            {
                // Same lookup and fallbacks as GetChromePath, for the Skype.exe App Paths key.
                var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\Skype.exe", false);
                var path = key.GetValue(string.Empty);
                if (key.GetValueKind(string.Empty) == RegistryValueKind.String)
                {
                    return path.ToString();
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }
    }
}//namespace RalleRix
