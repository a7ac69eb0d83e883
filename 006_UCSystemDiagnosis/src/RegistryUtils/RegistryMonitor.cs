using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

namespace RegistryUtils
{
    /// <summary>
    /// Raises RegChanged whenever a registry key or anything below it changes, watched on a
    /// background thread with RegNotifyChangeKeyValue. The watch ends when the key cannot be
    /// opened or watched.
    /// </summary>
    public class RegistryMonitor
    {
        private static readonly IntPtr HKEY_CURRENT_USER = new IntPtr(unchecked((int)0x80000001));
        private static readonly IntPtr HKEY_LOCAL_MACHINE = new IntPtr(unchecked((int)0x80000002));
        private const int KEY_QUERY_VALUE = 0x0001;
        private const int KEY_NOTIFY = 0x0010;
        private const int STANDARD_RIGHTS_READ = 0x00020000;

        private readonly IntPtr registryHive;
        private readonly string registrySubName;
        private readonly RegChangeNotifyFilter regFilter = RegChangeNotifyFilter.Key | RegChangeNotifyFilter.Attribute | RegChangeNotifyFilter.Value | RegChangeNotifyFilter.Security;

        public event EventHandler RegChanged;

        public RegistryMonitor(RegistryHive registryHive, string subKey)
        {
            switch (registryHive)
            {
                case RegistryHive.CurrentUser:
                    this.registryHive = HKEY_CURRENT_USER;
                    break;
                case RegistryHive.LocalMachine:
                    this.registryHive = HKEY_LOCAL_MACHINE;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("registryHive");
            }
            registrySubName = subKey;
        }

        public void Start()
        {
            Thread thread = new Thread(MonitorThread);
            thread.IsBackground = true;
            thread.Name = "Registry Monitor";
            thread.Start();
        }

        private void MonitorThread()
        {
            IntPtr registryKey;
            int result = RegOpenKeyEx(registryHive, registrySubName, 0, STANDARD_RIGHTS_READ | KEY_QUERY_VALUE | KEY_NOTIFY, out registryKey);
            if (result != 0)
            {
                return;
            }
            try
            {
                using (AutoResetEvent changed = new AutoResetEvent(false))
                {
                    while (true)
                    {
                        result = RegNotifyChangeKeyValue(registryKey, true, regFilter, changed.SafeWaitHandle.DangerousGetHandle(), true);
                        if (result != 0)
                        {
                            return;
                        }
                        changed.WaitOne();
                        RegChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            finally
            {
                RegCloseKey(registryKey);
            }
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int RegOpenKeyEx(IntPtr hKey, string subKey, uint options, int samDesired, out IntPtr phkResult);

        [DllImport("advapi32.dll")]
        private static extern int RegNotifyChangeKeyValue(IntPtr hKey, bool bWatchSubtree, RegChangeNotifyFilter dwNotifyFilter, IntPtr hEvent, bool fAsynchronous);

        [DllImport("advapi32.dll")]
        private static extern int RegCloseKey(IntPtr hKey);
    }
}
