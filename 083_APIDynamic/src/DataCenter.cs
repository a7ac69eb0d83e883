/*
 * Keeps a HID mouse's polling rate in step with a PowerMode DWORD under HKLM, and restores the
 * rate the device had before when the feature is turned off. SetVERSA300W8K_AiPolling drives the
 * whole flow. Enabling makes sure the registry value exists, starts a helper executable, waits up
 * to 3000 ms for the value, and subscribes a WMI RegistryValueChangeEvent watcher. It then applies
 * the current mode at once. Watcher events are debounced through one shared one-shot timer, whose
 * callback maps the mode to a rate and writes it via SetVERSA300W8K_PollingRate. All state lives
 * in static fields; the debounce timer and the device handle each have their own lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Reflection;
using System.Threading;
using CS_CommonAPI;
using PelravelHid;
using Microsoft.Win32;

namespace API_Dynamic
{
    /// <summary>
    /// Static holder for the component's shared state and for device I/O, so every caller sees the
    /// same handle, watcher and timer.
    /// </summary>
    static class DataCenter
    {
        #region★ VERSA300W8K : AiPolling via Windows WMI registry watcher
        private const string Versa300W8KSubKey = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\VERSA300W8K";
        private const string VersaPowerModeValueName = "PowerMode";
        private const int VersaPowerModeDefaultValue = 0;   // not Gaming Mode
        private const int VersaPowerModeValue = 0;
        /// <summary>
        /// Serves both as the debounce quiet period and as the timeout for waiting on the registry
        /// value during enable.
        /// </summary>
        private const int PowerModeDebounceDelayMs = 3000;

        /// <summary>
        /// Opens or creates the key, needing write access to HKLM, and returns the stored mode. If
        /// the value is missing, it writes the default as a DWORD first. On any exception,
        /// including a stored value Convert.ToInt32 cannot parse, it logs and returns false,
        /// leaving powerMode at the default.
        /// </summary>
        private static bool EnsureVersaPowerModeRegistry(out int powerMode)
        {
            powerMode = VersaPowerModeDefaultValue;

            try
            {
                using (RegistryKey ModeRegKey = Registry.LocalMachine.CreateSubKey(Versa300W8KSubKey))
                {
                    if (ModeRegKey == null)
                    {
                        PluginClass.LOGPrint("EnsureVersaPowerModeRegistry Fail : CreateSubKey returned null.");
                        return false;
                    }

                    object existing = ModeRegKey.GetValue(VersaPowerModeValueName, null);

                    if (existing == null)
                    {
                        ModeRegKey.SetValue(VersaPowerModeValueName, VersaPowerModeDefaultValue, RegistryValueKind.DWord);
                        powerMode = VersaPowerModeDefaultValue;
                    }
                    else
                    {
                        powerMode = Convert.ToInt32(existing);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                PluginClass.LOGPrint("EnsureVersaPowerModeRegistry Fail : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs on the WMI watcher's thread. A burst of change events collapses into one callback
        /// that fires 3000 ms after the last event.
        /// </summary>
        private static void PowerModeChanged(object sender, EventArrivedEventArgs e)
        {
            lock (_powerModeDebouncelock)
            {
                // A pending timer is pushed back by another full delay instead of a second timer
                // being created. Three events 1 s apart therefore fire the callback once, 3 s
                // after the third.
                if (_powerModeDebounceTimer != null)
                {
                    _powerModeDebounceTimer.Change(PowerModeDebounceDelayMs, Timeout.Infinite);
                    return;
                }

                _powerModeDebounceTimer = new System.Threading.Timer(
                    PowerModeDebounceCallback,
                    null,
                    PowerModeDebounceDelayMs,
                    Timeout.Infinite);
            }
        }

        /// <summary>
        /// Runs from the timer, or directly from enable with a null state.
        /// </summary>
        private static void PowerModeDebounceCallback(object state)
        {
            // The timer is released under the lock before the slow registry and device work. Any
            // event arriving during that work starts a fresh timer.
            lock (_powerModeDebouncelock)
            {
                if (_powerModeDebounceTimer != null)
                {
                    _powerModeDebounceTimer.Dispose();
                    _powerModeDebounceTimer = null;
                }
            }

            int powerMode;
            if (!EnsureVersaPowerModeRegistry(out powerMode))
            {
                return;
            }

            // A mode of 5 selects 0x06, which the log below labels 8K. Every other value,
            // including the default 0, selects 0x03.
            byte nExpectedPollingRate = (powerMode == 5) ? (byte)0x06 : (byte)0x03;
            // Skips the write only when this mode was already applied and the device reports the
            // matching rate. A failed read returns 0xFF, which never matches, so the write is
            // attempted.
            if (LastPowerMode == powerMode && GetPollingRate() == nExpectedPollingRate)
            {
                return;
            }

            PluginClass.LOGPrint("Set VERSA300W8K Polling Rate - " + ((nExpectedPollingRate == 0x06) ? "8K" : "1K"));
            // LastPowerMode advances only on a verified write, so a failed attempt is retried on
            // the next event.
            if (SetVERSA300W8K_PollingRate(nExpectedPollingRate))
            {
                LastPowerMode = powerMode;
            }
        }

        /// <summary>
        /// Kills any running trigger process by name, then launches the executable found under the
        /// registry WorkDir on a separate thread so the caller does not block on it.
        /// </summary>
        private static void StartPelravelPerfTrigger()
        {
            string strWorkDir = C_Registry.GetKeyValue(@"Component\Gaming Gear\", "WorkDir");
            string strExePath = strWorkDir + @"\MSI_Perf_Trigger.exe";

            if (!string.IsNullOrEmpty(strWorkDir) && File.Exists(strExePath))
            {
                C_Feedback.Taskkill("PELRAVEL_Perf_Trigger.exe");
                System.Threading.Thread thread = new System.Threading.Thread(() =>
                {
                    EX_Task.ExecuteTask(strExePath, "", "PELRAVEL_Perf_Trigger", true, 2);
                });
                thread.Start();
                return;
            }

            PluginClass.LOGPrint("StartPelravelPerfTrigger Fail : PELRAVEL_Perf_Trigger.exe not found.");
        }

        /// <summary>
        /// Polls every 100 ms. A 3000 ms timeout gives at most 30 checks. Elapsed time counts only
        /// the sleeps, so real time can run longer. Read errors are logged and polling continues.
        /// </summary>
        private static bool WaitForVersaPowerModeValue(int timeoutMs)
        {
            for (int elapsed = 0; elapsed < timeoutMs; elapsed += 100)
            {
                try
                {
                    using (RegistryKey modeRegKey = Registry.LocalMachine.OpenSubKey(Versa300W8KSubKey, false))
                    {
                        if (modeRegKey != null && modeRegKey.GetValue(VersaPowerModeValueName, null) != null)
                        {
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    PluginClass.LOGPrint("WaitForVersaPowerModeValue Exception : " + ex.Message);
                }

                System.Threading.Thread.Sleep(100);
            }

            return false;
        }

        /// <summary>
        /// Calling this again does nothing while a watcher exists.
        /// </summary>
        private static bool StartPowerModeWatcher()
        {
            if (PowerModeWatcher != null)
            {
                return true;
            }

            try
            {
                // Backslashes are doubled because WQL string literals treat a backslash as an
                // escape; for example, SOFTWARE\WOW6432Node becomes SOFTWARE\\WOW6432Node.
                string escapedSubKey = Versa300W8KSubKey.Replace(@"\", @"\\");
                PowerModeWatcher = new ManagementEventWatcher(new WqlEventQuery(
                    string.Format("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '{0}' AND ValueName = '{1}'",
                    escapedSubKey, VersaPowerModeValueName)));
                PowerModeWatcher.EventArrived += new EventArrivedEventHandler(PowerModeChanged);
                PowerModeWatcher.Start();
                return true;
            }
            catch (Exception ex)
            {
                PluginClass.LOGPrint("Start PowerModeWatcher Fail : " + ex.Message);
                // After a failed start, the half-built watcher is unhooked and cleared so a later
                // enable can try again.
                if (PowerModeWatcher != null)
                {
                    try { PowerModeWatcher.EventArrived -= new EventArrivedEventHandler(PowerModeChanged); PowerModeWatcher.Dispose(); } catch { }
                    PowerModeWatcher = null;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the flag, which holds the requested value even when a step of enabling fails and
        /// the method returns early.
        /// </summary>
        internal static bool SetVERSA300W8K_AiPolling(bool value)
        {
            IsVERSA300W8K_AiPolling = value;
            if (value)
            {
                // The -1 sentinel matches no mode, so the first callback always writes a rate.
                LastPowerMode = -1;
                int initialState;
                if (!EnsureVersaPowerModeRegistry(out initialState))
                {
                    PluginClass.LOGPrint("AiPolling enable fail: registry initialization failed.");
                    return IsVERSA300W8K_AiPolling;
                }

                StartPelravelPerfTrigger();
                if (!WaitForVersaPowerModeValue(PowerModeDebounceDelayMs))
                {
                    PluginClass.LOGPrint("PowerMode value not ready within timeout, continue to start watcher.");
                }

                if (!StartPowerModeWatcher())
                {
                    return IsVERSA300W8K_AiPolling;
                }

                // Applies the current mode immediately rather than waiting for a registry change.
                PowerModeDebounceCallback(null);
            }
            else
            {
                // Cancels a pending debounced apply before the original rate is restored.
                lock (_powerModeDebouncelock)
                {
                    if (_powerModeDebounceTimer != null)
                    {
                        _powerModeDebounceTimer.Dispose();
                        _powerModeDebounceTimer = null;
                    }
                }

                // A value of 6 or less means a real rate was captured on the first write. 0xFF
                // means none was captured, so there is nothing to restore.
                if (DataCenter.Default_VERSA300W8K_PollingRate <= 0x06)
                {
                    SetVERSA300W8K_PollingRate(Default_VERSA300W8K_PollingRate);
                }
                // Resetting the sentinel lets the next enable capture the device's rate anew.
                Default_VERSA300W8K_PollingRate = 0xFF;
                if (PowerModeWatcher != null)
                {
                    PowerModeWatcher.Stop();
                    PowerModeWatcher.EventArrived -= new EventArrivedEventHandler(PowerModeChanged);
                    PowerModeWatcher.Dispose();
                    PowerModeWatcher = null;
                }

                C_Feedback.Taskkill("PELRAVEL_Perf_Trigger.exe");

                LastPowerMode = -1;
            }

            return IsVERSA300W8K_AiPolling;
        }

        /// <summary>
        /// Rates above 6 are rejected before the device is touched. The lock serialises handle
        /// replacement and the write-then-verify sequence.
        /// </summary>
        internal static bool SetVERSA300W8K_PollingRate(byte level)
        {
            if (level > 6)
            {
                return false;
            }

            lock (Versa300W8KLock)
            {
                try
                {
                    // Probes an existing handle and drops it if the probe fails.
                    if (Device_VERSA300W8K != IntPtr.Zero)
                    {
                        try
                        {
                            // A 0xFF reading means all three query attempts failed, so the handle
                            // is treated as stale and reopened.
                            if (GetPollingRate() == 0xFF)
                            {
                                Device_VERSA300W8K = IntPtr.Zero;
                            }
                        }
                        catch { Device_VERSA300W8K = IntPtr.Zero; }
                    }

                    if (Device_VERSA300W8K == IntPtr.Zero)
                    {
                        Device_VERSA300W8K = TryOpenDevice();
                    }

                    if (Device_VERSA300W8K == IntPtr.Zero)
                    {
                        return false;
                    }

                    byte currentRate = GetPollingRate();
                    // Captures the pre-feature rate only once, while the sentinel is 0xFF. Later
                    // writes therefore never overwrite the value that disable restores.
                    if (DataCenter.Default_VERSA300W8K_PollingRate == 0xFF && currentRate <= 0x06)
                    {
                        Default_VERSA300W8K_PollingRate = currentRate;
                    }

                    SetPollingRate(level);

                    // SetPollingRate reports nothing, so the rate is read back. It is mirrored to
                    // the registry only when it matches.
                    currentRate = GetPollingRate();
                    if (currentRate == level)
                    {
                        C_Registry.SetKeyValue(@"Component\Gaming Gear\VERSA300W8K", "PollingRate", currentRate, RegistryValueKind.DWord);
                        return true;
                    }

                    return false;
                }
                catch (Exception ex)
                {
                    // Any exception drops the handle so the next call reopens the device.
                    Device_VERSA300W8K = IntPtr.Zero;
                    PluginClass.LOGPrint("Set VERSA300W8K Polling Rate Fail : " + ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Tries the first product ID at instance 1. If that fails, it walks instances 1 through
        /// the connected count of the second product ID. A count of 0 or less skips the loop.
        /// </summary>
        private static IntPtr TryOpenDevice()
        {
            IntPtr dev = HID_Basic.openMyDevice_Read(0x0DB0, 0x8BA3, 0x02, 0x01, 0x01);
            if (dev != IntPtr.Zero)
            {
                return dev;
            }

            int devNum = HID_Basic.IsDeviceConnect_Number(0x0DB0, 0xE77E, 0x02, 0x01);
            for (int j = 1; j <= devNum; j++)
            {
                dev = HID_Basic.openMyDevice_Read(0x0DB0, 0xE77E, 0x02, 0x01, (ushort)j);
                if (dev != IntPtr.Zero)
                {
                    return dev;
                }
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Makes up to 5 request/read rounds of 61-byte feature reports. It stops early once the
        /// reply echoes the six header bytes and any of bytes 8 to 11 is nonzero. Errors are
        /// swallowed and the next round runs after a jittered pause.
        /// </summary>
        public static void GetBatteryandFWVersion()
        {
            byte[] send = new byte[61];
            byte[] read = new byte[61];

            int retries = 5;
            while (retries-- > 0)
            {   
                try
                {
                    Array.Clear(send, 0, send.Length);
                    Array.Clear(read, 0, read.Length);

                    send[0] = 0x2b; send[1] = 0xAA; send[2] = 0x55; send[3] = 0xCC;
                    send[4] = 0x33; send[5] = 0x0a;

                    read[0] = 0x2B; read[1] = 0xAA; read[2] = 0x55; read[3] = 0xCC;
                    read[4] = 0x33; read[5] = 0x0a;

                    HID_Basic.SetFeature(Device_VERSA300W8K, send, (ulong)send.Length);
                    // Gives the device 250 ms to prepare the reply before it is fetched.
                    System.Threading.Thread.Sleep(250);
                    HID_Basic.GetFeature(Device_VERSA300W8K, read, (ulong)read.Length);
                    System.Threading.Thread.Sleep(10 + rnd.Next(10, 50));

                    if (read[0] == 0x2B && read[1] == 0xAA && read[2] == 0x55 && read[3] == 0xCC && read[4] == 0x33 && read[5] == 0x0a)
                    {
                        if (read[8] > 0 || read[9] > 0 || read[10] > 0 || read[11] > 0)
                            break;
                    }
                }
                catch (Exception)
                {
                }
                System.Threading.Thread.Sleep(100 + rnd.Next(0, 50));
            }
        }

        /// <summary>
        /// Sends a query with 0xff in byte 6 and takes the rate from byte 6 of the reply, trying up
        /// to 3 times. A successful round takes about 130 to 208 ms of sleeps. A failed round adds
        /// another 50 to 79 ms.
        /// </summary>
        public static byte GetPollingRate()
        {
            byte[] send = new byte[61];
            byte[] read = new byte[61];
            byte output = 0xFF;

            int retries = 3;
            while (retries-- > 0)
            {
                try
                {
                    Array.Clear(send, 0, send.Length);
                    Array.Clear(read, 0, read.Length);

                    send[0] = 0x2b; send[1] = 0xAA; send[2] = 0x55; send[3] = 0xCC;
                    send[4] = 0x33; send[5] = 0x02; send[6] = 0xff;

                    read[0] = 0x2B; read[1] = 0xAA; read[2] = 0x55; read[3] = 0xCC;
                    read[4] = 0x33; read[5] = 0x02;

                    HID_Basic.SetFeature(Device_VERSA300W8K, send, (ulong)send.Length);
                    System.Threading.Thread.Sleep(100 + rnd.Next(20, 60));

                    HID_Basic.GetFeature(Device_VERSA300W8K, read, (ulong)read.Length);
                    System.Threading.Thread.Sleep(10 + rnd.Next(0, 40));
                    output = read[6];
                    // The lower bound always holds for a byte, so only values up to 6 end the
                    // loop.
                    if (output >= 0x00 && output <= 0x06)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    // An exception resets the result so a stale value from an earlier round is not
                    // returned.
                    output = 0xFF;
                }
                System.Threading.Thread.Sleep(50 + rnd.Next(0, 30));
            }

            // Any out-of-range reading, including 0xFF after all three attempts fail, is reported
            // as 0xFF, so callers can tell a failed read from a real rate.
            if (output > 0x06)
            {
                output = 0xFF;
            }

            return output;
        }

        /// <summary>
        /// Uses the same command byte as the query, with the rate in byte 6. Each of up to 5 rounds
        /// is confirmed by a full GetPollingRate call. It gives up silently, and
        /// SetVERSA300W8K_PollingRate reads the rate again to learn the outcome.
        /// </summary>
        public static void SetPollingRate(byte PollingRate)
        {
            byte[] send = new byte[61];
            byte[] read = new byte[61];

            int retries = 5;
            while (retries-- > 0)
            {
                try
                {
                    Array.Clear(send, 0, send.Length);
                    Array.Clear(read, 0, read.Length);

                    send[0] = 0x2b; send[1] = 0xAA; send[2] = 0x55; send[3] = 0xCC;
                    send[4] = 0x33; send[5] = 0x02; send[6] = PollingRate;

                    read[0] = 0x2B; read[1] = 0xAA; read[2] = 0x55; read[3] = 0xCC;
                    read[4] = 0x33; read[5] = 0x02;

                    HID_Basic.SetFeature(Device_VERSA300W8K, send, (ulong)send.Length);
                    System.Threading.Thread.Sleep(100 + rnd.Next(20, 60));

                    if (GetPollingRate() == PollingRate)
                        break;
                }
                catch (Exception)
                {
                }
                System.Threading.Thread.Sleep(50 + rnd.Next(0, 50));
            }
        }
        #endregion

        #region ★ Declare
        internal static string ComponentName = "Gaming Gear";
        internal static string[] DisplayName = { "Gaming Gear" };
        internal static int ComponentID;
        internal static Struct_PlatformInfo PlatformInfo;
        internal static readonly string AppName = Assembly.GetExecutingAssembly().GetName().Name;
        internal static readonly string AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        internal static readonly string AppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        internal static List<Struct_ProcessData> List_ProcessData = new List<Struct_ProcessData>();
        internal static CommandHandler Transfer_ToAPI = null;
        
        internal static readonly string MainProjectName = "PELRAVEL Center";
        /// <summary>
        /// On a 64-bit OS a Wow6432Node segment follows SOFTWARE; on 32-bit it is left out.
        /// </summary>
        internal static readonly string Path_Reg_MC = string.Format(@"SOFTWARE{0}\MSI\{1}", Environment.Is64BitOperatingSystem ? @"\Wow6432Node" : "", MainProjectName);
        /// <summary>
        /// Appends Component and the component name to the main path.
        /// </summary>
        internal static readonly string Path_Reg_GamingGear = Path_Reg_MC + @"\Component\" + ComponentName;
        internal static readonly string Path_Reg_SDK = Path_Reg_MC + @"\Component\SDK";

        internal static List<string> List_Monitor_Process = new List<string>();
        internal static System.Collections.Generic.Dictionary<string, int> Dictionary_Trigger_Process = new Dictionary<string, int>();
        internal static int TriggerIndex = 0;

        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static bool IsForceProConnect = false;

        // VERSA300W8K (PELRAVEL Polling Rate)
        internal static bool IsVERSA300W8K_DongleConnected = false;
        internal static bool IsVERSA300W8K_AiPolling = false;
        /// <summary>
        /// Not read by the polling logic above, which decides from the registry value alone.
        /// </summary>
        internal static byte IsPowerGameMode = 0;
        /// <summary>
        /// Non-null only between a successful start and disable. StartPowerModeWatcher uses it as
        /// its already-running check.
        /// </summary>
        internal static ManagementEventWatcher PowerModeWatcher;
        internal static IntPtr Device_VERSA300W8K = IntPtr.Zero;
        /// <summary>
        /// 0xFF is the sentinel for no captured rate. Otherwise it holds the device's rate from
        /// before the first write.
        /// </summary>
        internal static byte Default_VERSA300W8K_PollingRate = 0xFF;
        /// <summary>
        /// Null whenever no debounced apply is pending. Read and written only under
        /// _powerModeDebouncelock.
        /// </summary>
        private static System.Threading.Timer _powerModeDebounceTimer;
        private static readonly object _powerModeDebouncelock = new object();
        /// <summary>
        /// Records the mode last applied successfully. -1 forces the next callback to write.
        /// </summary>
        internal static int LastPowerMode = -1;
        private static readonly object Versa300W8KLock = new object();
        /// <summary>
        /// Supplies random jitter for the sleeps between feature-report exchanges.
        /// </summary>
        private static readonly Random rnd = new Random();
        #endregion
    }
}
