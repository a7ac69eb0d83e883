/*
 * Reports whether any uninstall entry has a DisplayName that contains "NVIDIA App", compared
 * without regard to case. It searches the native and WOW6432Node uninstall keys under
 * HKEY_LOCAL_MACHINE, then the current user's uninstall key, and returns at the first match.
 */
using System;
using Microsoft.Win32;

namespace UC_Live_Update
{
    /// <summary>
    /// Nvidia graphics application detection helper
    /// </summary>
    public static class NvidiaChecker
    {
        /// <summary>
        /// Check Nvidia App is installed
        /// </summary>
        /// <returns></returns>
        public static bool IsNvidiaAppInstalled()
        {
            string[] paths = new[]
            {
                @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
                @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"
            };

            foreach (var path in paths)
            {
                // OpenSubKey returns null when the key is missing, and the helper counts null as
                // no match.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
                {
                    if (CheckNvidiaAppFromRegistry(key))
                        return true;
                }
            }

            // Under the current user, only the first (non-WOW6432Node) path is checked.
            using (RegistryKey keyHKCU = Registry.CurrentUser.OpenSubKey(paths[0]))
            {
                if (CheckNvidiaAppFromRegistry(keyHKCU))
                    return true;
            }
            return false;

        }

        /// <summary>
        /// Check Nvidia App is exist by registry
        /// </summary>
        private static bool CheckNvidiaAppFromRegistry(RegistryKey key)
        {
            if (key == null) return false;

            // Any registry error ends the scan of this key with false, even if a later subkey
            // would have matched.
            try
            {
                foreach (var subKeyName in key.GetSubKeyNames())
                {
                    using (RegistryKey subKey = key.OpenSubKey(subKeyName))
                    {
                        if (subKey == null) continue;
                        // The "as string" cast gives null for a missing or non-string value, so
                        // such entries are skipped.
                        string displayName = subKey.GetValue("DisplayName") as string;

                        if (displayName != null &&
                            displayName.IndexOf("NVIDIA App", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }
    }
}
