using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using NamedPipeClientLib;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using Windows.Management.Deployment;

namespace OmApSvcBroker.CS
{
    /// <summary>
    /// The broker's shared helpers: its log, registry writes, the suite's store app and series, the
    /// machine's model, window styles, memory trimming, the touchpad and tablet-mode switches and the
    /// AI charger timing.
    /// </summary>
    public static class Cfunction
    {
        /// <summary>
        /// Store packages of the suite share this publisher prefix in their family names.
        /// </summary>
        private const string StorePublisherPrefix = "9426TELLAREL.";

        /// <summary>
        /// The vendor key under which each series of the suite keeps its own key.
        /// </summary>
        private const string VendorKey = @"SOFTWARE\WOW6432Node\PELRAVEL";

        /// <summary>
        /// Days the AI charger mode must have been on before the broker reports it.
        /// </summary>
        private const int AIChargerThresholdDays = 14;

        private const string AIChargerEnableDateValue = "AIChargerEnableDate";

        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TRANSPARENT = 0x00000020;
        private const byte VK_LWIN = 0x5B;
        private const byte VK_LCONTROL = 0xA2;
        private const byte VK_F24 = 0x87;
        private const uint KEYEVENTF_KEYUP = 0x0002;

        private static readonly object LogLocker = new object();

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        private static extern bool SetProcessWorkingSetSize(IntPtr hProcess, IntPtr dwMinimumWorkingSetSize, IntPtr dwMaximumWorkingSetSize);

        /// <summary>
        /// The broker's log: one file a day under ProgramData; a failed write is dropped.
        /// </summary>
        public static readonly string LogFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL", "OmApSvcBroker");

        public static void Log(string message)
        {
            try
            {
                lock (LogLocker)
                {
                    Directory.CreateDirectory(LogFolder);
                    File.AppendAllText(Path.Combine(LogFolder, "OmApSvcBroker_" + DateTime.Now.ToString("yyyy_MM_dd") + ".log"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + Thread.CurrentThread.ManagedThreadId + "] " + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes a string value under a full key path ("HKEY_LOCAL_MACHINE\..."). A process without
        /// the rights to write HKLM asks the foundation service to write it.
        /// </summary>
        public static void SetRegister(string keyName, string valueName, string value)
        {
            try
            {
                Registry.SetValue(keyName, valueName, value ?? "");
            }
            catch (Exception ex)
            {
                const string hklm = @"HKEY_LOCAL_MACHINE\";
                if (keyName.StartsWith(hklm, StringComparison.OrdinalIgnoreCase) &&
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, keyName.Substring(hklm.Length), valueName, value ?? ""))
                {
                    return;
                }
                Log("[Error] SetRegister " + keyName + " " + valueName + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Makes sure the keys the broker and the suite's UI exchange values under exist (the NB and
        /// general-setting keys), so the values written and watched there have a place.
        /// </summary>
        public static void ValidateRegister()
        {
            foreach (string keyName in new[] { MainWindow.str__NB_registry, MainWindow.str__GeneralSetting_registry })
            {
                if (!string.IsNullOrEmpty(keyName) && !KeyExists(keyName))
                {
                    Log("ValidateRegister: create " + keyName);
                    SetRegister(keyName, "", "");
                }
            }
        }

        private static bool KeyExists(string keyName)
        {
            int split = keyName.IndexOf('\\');
            if (split < 0)
            {
                return false;
            }
            RegistryKey root = keyName.StartsWith("HKEY_CURRENT_USER", StringComparison.OrdinalIgnoreCase) ? Registry.CurrentUser : Registry.LocalMachine;
            using (RegistryKey key = root.OpenSubKey(keyName.Substring(split + 1)))
            {
                return key != null;
            }
        }

        /// <summary>
        /// Collects garbage and trims the working set, after a window has done its work.
        /// </summary>
        public static void ReleaseMemory()
        {
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, new IntPtr(-1), new IntPtr(-1));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lets mouse input pass through the window (WS_EX_TRANSPARENT), as the on-screen displays and
        /// the hidden broker window need.
        /// </summary>
        public static void SetWindowExTransparent(IntPtr hwnd)
        {
            int extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
            SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle | WS_EX_TRANSPARENT);
        }

        /// <summary>
        /// The family name of the suite's store app installed for this user, or "" when there is
        /// none or the package list cannot be read.
        /// </summary>
        public static string CheckUWPExists()
        {
            try
            {
                var package = new PackageManager().FindPackagesForUser(string.Empty)
                    .FirstOrDefault(p => p.Id.FamilyName.StartsWith(StorePublisherPrefix, StringComparison.OrdinalIgnoreCase));
                return package != null ? package.Id.FamilyName : "";
            }
            catch (Exception ex)
            {
                Log("CheckUWPExists fail: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// The series of the suite installed here: the first key under the vendor key that holds the
        /// broker's NB key; "" when none does.
        /// </summary>
        public static string CheckUWPSeriesFromRegistry()
        {
            try
            {
                using (RegistryKey vendor = Registry.LocalMachine.OpenSubKey(VendorKey))
                {
                    if (vendor != null)
                    {
                        foreach (string series in vendor.GetSubKeyNames())
                        {
                            using (RegistryKey nb = vendor.OpenSubKey(series + @"\NB"))
                            {
                                if (nb != null)
                                {
                                    return series;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("CheckUWPSeriesFromRegistry fail: " + ex.Message);
            }
            return "";
        }

        /// <summary>
        /// The board's product name from the firmware description (the model number the broker's
        /// per-model choices look for); "" when it is not there.
        /// </summary>
        public static string GetModelName()
        {
            try
            {
                return Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "BaseBoardProduct", "")?.ToString() ?? "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static bool IsCurrentProcessAdmin()
        {
            try
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Turns the precision touchpad on or off with the touchpad toggle key of Windows
        /// (Ctrl+Win+F24).
        /// </summary>
        public static void SwitchTouchpadStatus()
        {
            keybd_event(VK_LWIN, 0, 0, UIntPtr.Zero);
            keybd_event(VK_LCONTROL, 0, 0, UIntPtr.Zero);
            keybd_event(VK_F24, 0, 0, UIntPtr.Zero);
            keybd_event(VK_F24, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
            keybd_event(VK_LCONTROL, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
            keybd_event(VK_LWIN, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
        }

        /// <summary>
        /// Swaps the window's Light/Dark skin dictionaries, as the on-screen displays do.
        /// </summary>
        public static void ChangeUI_Color(bool isDark, Window window)
        {
            foreach (ResourceDictionary dictionary in window.Resources.MergedDictionaries)
            {
                if (dictionary.Source != null && dictionary.Source.OriginalString.Contains(isDark ? "Light.xaml" : "Dark.xaml"))
                {
                    dictionary.Source = isDark ? new Uri(dictionary.Source.OriginalString.Replace("Light.xaml", "Dark.xaml"), UriKind.RelativeOrAbsolute)
                        : new Uri(dictionary.Source.OriginalString.Replace("Dark.xaml", "Light.xaml"), UriKind.RelativeOrAbsolute);
                }
            }
        }

        /// <summary>
        /// True once the AI charger mode has been on for two weeks. The day the broker first sees it
        /// on is kept in the battery component's key (HKLM subkey path) and counted from.
        /// </summary>
        public static bool AIChargerEnableOver2Weeks(string subKey)
        {
            string keyName = @"HKEY_LOCAL_MACHINE\" + subKey;
            string since = Registry.GetValue(keyName, AIChargerEnableDateValue, null)?.ToString();
            DateTime enabledSince;
            if (string.IsNullOrEmpty(since) || !DateTime.TryParseExact(since, "yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out enabledSince))
            {
                SetRegister(keyName, AIChargerEnableDateValue, DateTime.Now.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture));
                return false;
            }
            return (DateTime.Now.Date - enabledSince.Date).TotalDays >= AIChargerThresholdDays;
        }

        /// <summary>
        /// The firmware left tablet mode: the keyboard is used again, so the EC's tablet flag is set
        /// back and the touch keyboard is toggled away.
        /// </summary>
        public static void TabletMode_recover()
        {
            Log("TabletMode_recover");
            WinAndFnChange.Set_TableMode_for_EC(false);
            TabTip.ShowHideTapTip();
        }

        /// <summary>
        /// The firmware entered tablet mode (keyboard off): the EC's tablet flag is set and the touch
        /// keyboard is brought up.
        /// </summary>
        public static void TabletMode_off()
        {
            Log("TabletMode_off");
            WinAndFnChange.Set_TableMode_for_EC(true);
            TabTip.ShowHideTapTip();
        }

        /// <summary>
        /// Opens the suite's store app through its protocol, when it is installed (uwpId not empty).
        /// The NB key is not needed to open it.
        /// </summary>
        public static void LaunchDCv2(string nbRegistry, string uwpId)
        {
            if (string.IsNullOrEmpty(uwpId))
            {
                Log("LaunchDCv2: no store app");
                return;
            }
            try
            {
                Process.Start("pelravel-mc:");
            }
            catch (Exception ex)
            {
                Log("LaunchDCv2 fail: " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes the AI battery logs (the AIBattery folder beside the broker's log) at start-up.
        /// </summary>
        public static void DeleteAIBatteryLog()
        {
            string folder = Path.Combine(LogFolder, "AIBattery");
            if (Directory.Exists(folder) && !FileProcess.DeleteFolder(folder))
            {
                Log("DeleteAIBatteryLog fail: " + folder);
            }
        }

        /// <summary>
        /// Keeps the log-on task that starts the broker for this series pointed at this executable:
        /// after an update moved it, the task's action is rewritten. A series without the task is
        /// left alone.
        /// </summary>
        public static void CheckUpdateForTaskScheduler(string series)
        {
            try
            {
                string exePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                using (TaskService service = new TaskService())
                {
                    Microsoft.Win32.TaskScheduler.Task task = service.GetTask(series + " OmApSvcBroker");
                    if (task == null)
                    {
                        return;
                    }
                    ExecAction action = task.Definition.Actions.OfType<ExecAction>().FirstOrDefault();
                    if (action != null && !string.Equals(action.Path, exePath, StringComparison.OrdinalIgnoreCase))
                    {
                        Log("CheckUpdateForTaskScheduler: " + action.Path + " -> " + exePath);
                        action.Path = exePath;
                        action.WorkingDirectory = Path.GetDirectoryName(exePath);
                        task.RegisterChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                Log("CheckUpdateForTaskScheduler fail: " + ex.Message);
            }
        }
    }
}
