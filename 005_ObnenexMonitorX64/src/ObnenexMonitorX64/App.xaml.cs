/*
 * Keeps one instance running and picks a registry key under one of three layouts. It stops unless
 * a WMI query finds a matching PnP device and a COM object created by CLSID can be wrapped in
 * ObnenexControl. On success it writes APIVer 3, mirrors the global effect state, current profile
 * and profile list into values under sKeyPath, then registers itself for callbacks that keep those
 * values current. The static App setters, which MainWindow calls, do nothing unless startup
 * succeeded, and exit resets APIVer to 0 and drops the registration.
 */
using System;
using System.Windows;
using System.Management;
using Microsoft.Win32;
using ObnenexAPILib;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Threading;

namespace ObnenexMonitorX64
{
    public partial class App : Application, IObnenexNotifierClient
    {
        /// <summary>
        /// APIVer is reset first, then the callback registration is removed; if NH3Controller was
        /// never created the call throws and the empty catch absorbs it.
        /// </summary>
        void Application_Exit(object sender, ExitEventArgs e)
        {
            RegistryWriteValue(RegistryHive.LocalMachine, sKeyPath, "APIVer", 0, RegistryView.Registry32);

            try
            {
                IObnenexNotifierClient client = this;
                NH3Controller.UnregisterNotifierClient(ref client);
            }
            catch { }
        }

        Mutex _mutex;
        void Application_Startup(object sender, StartupEventArgs e)
        {
            // OpenExisting succeeds only when another process already created the named mutex, and
            // then this process quits; otherwise it throws WaitHandleCannotBeOpenedException and
            // this instance creates the mutex with initial ownership.
            try
            {
                // check, if another instance of this app is running
                _mutex = Mutex.OpenExisting("ObnenexMonitor");
                // close this instance
                Environment.Exit(0);
            }
            catch (WaitHandleCannotBeOpenedException ex)
            {
                // create an own mutex
                _mutex = new Mutex(true, "ObnenexMonitor");
            }

            RegistryKey rkey = null;
            // sKeyPath uses single backslashes for the Registry API, while sQueryPath holds the
            // same path with doubled backslashes because MainWindow embeds it in WQL string
            // literals, where a backslash must be escaped.
            if (Environment.Is64BitOperatingSystem == true)
            {
                rkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                sKeyPath = @"SOFTWARE\WOW6432Node\PELRAVEL\";
                sQueryPath = @"SOFTWARE\\WOW6432Node\\PELRAVEL\\";
            }
            else
            {
                rkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                sKeyPath = @"SOFTWARE\PELRAVEL\";
                sQueryPath = @"SOFTWARE\\PELRAVEL\\";
            }

            // The first layout found wins. For the last layout only the parent key is checked; the
            // Obnenex subkey is created by CreateSubKey on the first write.
            if (rkey.OpenSubKey(sKeyPath + @"PELRAVEL Center\Component\Obnenex", false) != null)
            {
                sKeyPath = sKeyPath + @"PELRAVEL Center\Component\Obnenex";
                sQueryPath = sQueryPath + @"PELRAVEL Center\\Component\\Obnenex";
            }
            else if (rkey.OpenSubKey(sKeyPath + @"One Dragon Center\Component\Obnenex", false) != null)
            {
                sKeyPath = sKeyPath + @"One Dragon Center\Component\Obnenex";
                sQueryPath = sQueryPath + @"One Dragon Center\\Component\\Obnenex";
            }
            else if (rkey.OpenSubKey(sKeyPath + @"DragonCenter", false) != null)
            {
                sKeyPath = sKeyPath + @"DragonCenter\Obnenex";
                sQueryPath = sQueryPath + @"DragonCenter\\Obnenex";
            }
            else
            {
                Environment.Exit(0);
                return;
            }

            bool bCheckAPOStatus = CheckNH3APOExist();
            if (bCheckAPOStatus)
            {
                try
                {
                    // Set before creation so the catch can reset it if the COM instance can't be
                    // created; AppStartNH3ProfileMonitor reports failure only through its return
                    // value, which is ignored here.
                    bInitObnenex3 = true;

                    // Late-bound creation: the class is looked up by CLSID and instantiated, and
                    // the object is handed to the ObnenexControl wrapper that all static members
                    // share.
                    NH3Controller = new ObnenexControl(Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("683E7DCE-B813-4A2C-9EB8-DE0BC9442E25"))));
                    //Obnenex API version is 3.
                    RegistryWriteValue(RegistryHive.LocalMachine, sKeyPath, "APIVer", 3, RegistryView.Registry32);
                    AppStartNH3ProfileMonitor();
                }
                catch
                {
                    bInitObnenex3 = false;
                }
            }

            if (bInitObnenex3 == false)
            {
                Environment.Exit(0);
                return;
            }
        }

        /// <summary>
        /// Returns the raw value, or null when the key or value is missing or anything throws;
        /// callers pass it through Convert, so a missing DWORD reads as 0 and a missing string as
        /// "".
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Default)
        {
            try
            {
                RegistryKey oRegKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                oRegKey = oRegKey.OpenSubKey(sRegPath, false);

                if (oRegKey != null)
                {
                    return oRegKey.GetValue(sValueName, null);
                }
            }
            catch { }

            return null;
        }
        /// <summary>
        /// CreateSubKey opens the key or creates the whole missing path, so the first write creates
        /// the key. SetValue stores an int as a DWORD and a string as a string value. Exceptions
        /// are swallowed, so callers can't see a failed write.
        /// </summary>
        public static void RegistryWriteValue(RegistryHive hKey, string sRegPath, string sValueName, object sResult, RegistryView hKeyView = RegistryView.Default)
        {
            try
            {
                RegistryKey oRegKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                oRegKey = oRegKey.CreateSubKey(sRegPath);
                if (oRegKey != null)
                {
                    oRegKey.SetValue(sValueName, sResult);
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns true whether or not anything was applied. An empty name re-applies
        /// sNH3DefaultProfile, the last known current profile.
        /// </summary>
        public static bool AppSetCurrentProfileName(string sProfileName)
        {
            if (bInitObnenex3 == true)
            {
                if (sProfileName != "")
                {
                    SetNH3ProfileName(sProfileName);
                }
                else
                {
                    SetNH3ProfileName(sNH3DefaultProfile);
                }
            }

            return true;
        }

        public static bool AppSetVRState(bool IsEnable)
        {
            if (bInitObnenex3 == true)
            {
                SetNH3VRState(IsEnable);
            }

            return true;
        }

        public static bool AppSetGlobalFx(bool IsEnable)
        {
            if (bInitObnenex3 == true)
            {
                SetNH3GlobalFx(IsEnable);
            }

            return true;
        }

        /// <summary>
        /// Writes the initial state into the registry before registering for callbacks; the Get
        /// results are ignored, and false comes only from an exception here, such as a failed
        /// registration.
        /// </summary>
        public bool AppStartNH3ProfileMonitor()
        {
            try
            {
                GetNH3GlobalFx();
                GetNH3ProfileName();
                GetNH3ProfileList();
                IObnenexNotifierClient client = this;
                NH3Controller.RegisterNotifierClient(ref client);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static bool GetNH3ProfileList()
        {
            int uNumProfiles = 0;
            Array sProfileNames = Array.CreateInstance(typeof(int), 0);

            try
            {
                NH3Controller.GetAllProfiles(out sProfileNames, out uNumProfiles);
            }
            catch
            {
                return false;
            }

            // Joins non-empty names with commas: "Music", "" and "Game" build "Music,Game,",
            // trimmed to "Music,Game" before the write.
            string sProfileList = "";
            for (int i = 0; i < uNumProfiles; i++)
            {
                string sProfile = sProfileNames.GetValue(i) as string;
                if (string.IsNullOrEmpty(sProfile) == false)
                {
                    sProfileList = sProfileList + sProfile + ",";
                }
            }

            RegistryWriteValue(RegistryHive.LocalMachine, sKeyPath, "ProfileList", sProfileList.TrimEnd(','), RegistryView.Registry32);

            return true;
        }

        /// <summary>
        /// Returns false when the list can't be read or no name matches case-insensitively. On a
        /// match it refreshes sNH3DefaultProfile and calls SetCurrentProfile only if the current
        /// differs: "game" against current "Music" sets "game" in the caller's casing, while
        /// against "Game" nothing changes. A match returns true even if those calls throw.
        /// </summary>
        public static bool SetNH3ProfileName(string sProfileName)
        {
            int uNumProfiles = 0;
            Array sProfileNames = Array.CreateInstance(typeof(int), 0);

            try
            {
                NH3Controller.GetAllProfiles(out sProfileNames, out uNumProfiles);
            }
            catch
            {
                return false;
            }

            for (int i = 0; i < uNumProfiles; i++)
            {
                string sProfile = sProfileNames.GetValue(i) as string;
                if (string.Compare(sProfile, sProfileName, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    try
                    {
                        NH3Controller.GetCurrentProfile(out sNH3DefaultProfile);
                        if (string.Compare(App.sNH3DefaultProfile, sProfileName, StringComparison.InvariantCultureIgnoreCase) != 0)
                        {
                            NH3Controller.SetCurrentProfile(sProfileName);
                        }
                    }
                    catch { }
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Updates both sNH3DefaultProfile and the CurrentProfile value; false only when the
        /// controller call throws.
        /// </summary>
        public static bool GetNH3ProfileName()
        {
            try
            {
                NH3Controller.GetCurrentProfile(out sNH3DefaultProfile);
                RegistryWriteValue(RegistryHive.LocalMachine, sKeyPath, "CurrentProfile", sNH3DefaultProfile, RegistryView.Registry32);

                return true;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// The only effect is SetGlobalFx(IsEnable), applied just when the controller's
        /// optimization check reports true; otherwise it returns true unchanged. Unlike
        /// SetNH3GlobalFx, it doesn't refresh CurrentGlobalFx.
        /// </summary>
        public static bool SetNH3VRState(bool IsEnable)
        {
            bool IsViveOptimized = false;
            try
            {
                NH3Controller.IsHTCViveOptimized(out IsViveOptimized);
                if (IsViveOptimized == true)
                {
                    NH3Controller.SetGlobalFx(IsEnable);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// CurrentGlobalFx holds the strings "Enable" or "Disable", the same form OnGlobalFxChanged
        /// writes.
        /// </summary>
        public static bool GetNH3GlobalFx()
        {
            try
            {
                NH3Controller.GetGlobalFx(out sNH3GlobalState);
                RegistryWriteValue(RegistryHive.LocalMachine, sKeyPath, "CurrentGlobalFx", sNH3GlobalState ? "Enable" : "Disable", RegistryView.Registry32);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The state is read back so CurrentGlobalFx shows what the controller reports, not just
        /// the request.
        /// </summary>
        public static bool SetNH3GlobalFx(bool bFxOnOff)
        {
            try
            {
                NH3Controller.SetGlobalFx(bFxOnOff);
                GetNH3GlobalFx();
            }
            catch
            {
                return false;
            }

            return true;
        }

        private bool CheckNH3APOExist()
        {
            ManagementObjectSearcher searcher = null;
            ManagementObjectCollection queryCollection = null;
            // Up to 31 attempts with a one-second sleep after each one that throws; searcher is
            // non-null once constructed, so the first attempt whose query doesn't throw ends the
            // loop. If every attempt throws, searcher is null and false is returned.
            for (int loopCount = 0; loopCount <= 30; loopCount++)
            {
                try
                {
                    searcher = new ManagementObjectSearcher(@"root\CIMV2", @"SELECT DeviceID FROM Win32_PnPEntity WHERE ClassGuid='{5c4c3332-344d-483c-8739-259e934c9cc8}'");
                    queryCollection = searcher.Get();
                    if (searcher != null)
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    searcher = null;
                    Thread.Sleep(1000);
                }
            }

            if (searcher == null)
            {
                return false;
            }

            string sDeviceID = null;

            foreach (ManagementObject m in queryCollection)
            {
                sDeviceID = (string)m.Properties["DeviceID"].Value;

                // Any of the three marker substrings, compared case-insensitively, anywhere in a
                // DeviceID is enough.
                if (sDeviceID.IndexOf(@"AVOLUTE_NH3APO", StringComparison.InvariantCultureIgnoreCase) >=0 ||
                    sDeviceID.IndexOf(@"AVOLUTE_APO4", StringComparison.InvariantCultureIgnoreCase) >=0 ||
                    sDeviceID.IndexOf(@"AVOLUTE_NH4APO", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// COM callback: updates the cached profile that empty requests fall back to, and the
        /// CurrentProfile value.
        /// </summary>
        public void OnProfileChanged(string sName)
        {
            sNH3DefaultProfile = sName;

            RegistryWriteValue(RegistryHive.LocalMachine, sKeyPath, "CurrentProfile", sName, RegistryView.Registry32);
        }

        public void OnGlobalFxChanged(bool bState)
        {
            sNH3GlobalState = bState;

            RegistryWriteValue(RegistryHive.LocalMachine, sKeyPath, "CurrentGlobalFx", bState ? "Enable" : "Disable", RegistryView.Registry32);
        }

        /// <summary>
        /// Set only by Application_Startup; the three App setters return true without acting while
        /// it is false.
        /// </summary>
        private static bool bInitObnenex3 = false;
        public static string sObnenexRegPath = "";
        public static string sObnenexVRRegPath = "";

        /// <summary>
        /// Stays null if startup failed, so calls on it throw and are caught by the callers' try
        /// blocks.
        /// </summary>
        public static ObnenexControl NH3Controller = null;
        public static string sNH3DefaultProfile = "";
        public static bool sNH3GlobalState = false;

        public static string sKeyPath = "";
        public static string sQueryPath = "";
    }
}
