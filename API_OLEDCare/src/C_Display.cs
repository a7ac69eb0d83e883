using System;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_OLED_Care
{
    /// <summary>
    /// What Windows itself does for the panel's care: the display timeouts of the active power
    /// plan (through Speed Up's C_PowerPlan), and the signed-in user's dark mode and taskbar
    /// auto-hide (the user's registry hive, as the service running the plug-in sees it). Each
    /// returns false when the setting could not be written.
    /// </summary>
    internal static class C_Display
    {
        /// <summary>
        /// Idle seconds after which the active plan dims or turns off the display (Setting), on
        /// mains and battery alike; 0 never. The plan is activated again so that it takes effect.
        /// </summary>
        internal static bool SetIdleTimeout(Guid Setting, int Seconds)
        {
            return C_PowerPlan.Set(DataCenter.GUID_VIDEO_SUBGROUP, Setting, true, (uint)Seconds);
        }

        /// <summary>Apps and Windows in dark colours (light theme values 0) or light ones (1).</summary>
        internal static bool SetDarkMode(bool On)
        {
            return WriteUserKey(DataCenter.RegPath_Personalize, true, key =>
            {
                key.SetValue("AppsUseLightTheme", On ? 0 : 1, RegistryValueKind.DWord);
                key.SetValue("SystemUsesLightTheme", On ? 0 : 1, RegistryValueKind.DWord);
                return true;
            });
        }

        /// <summary>
        /// Bit 0 of byte 8 of the taskbar state that Explorer keeps ("Settings") is auto-hide;
        /// Explorer takes it when it starts again. Without that state there is nothing to change.
        /// </summary>
        internal static bool SetTaskbarAutoHide(bool On)
        {
            return WriteUserKey(DataCenter.RegPath_Taskbar, false, key =>
            {
                if (!(key.GetValue("Settings") is byte[] settings) || settings.Length < 9)
                    return false;
                settings[8] = (byte)(On ? settings[8] | 0x01 : settings[8] & ~0x01);
                key.SetValue("Settings", settings, RegistryValueKind.Binary);
                return true;
            });
        }

        private static bool WriteUserKey(string KeyPath, bool Create, Func<RegistryKey, bool> Write)
        {
            string sid = DataCenter.PlatformInfo?.CurUserSID;
            if (string.IsNullOrEmpty(sid))
                return false;
            try
            {
                string path = sid + "\\" + KeyPath;
                using (RegistryKey key = Create ? Registry.Users.CreateSubKey(path) : Registry.Users.OpenSubKey(path, true))
                {
                    return key != null && Write(key);
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("OLED Care user setting : " + ex.Message);
                return false;
            }
        }
    }
}
