using System;
using System.Collections.Generic;
using System.IO;
using CS_CommonAPI;

namespace API_Base_Module
{
    /// <summary>
    /// A listed game is installed when the InstallLocation of its uninstall key, 64-bit or 32-bit
    /// (WOW6432Node, as 033's scan reads both), holds its file. Also built in 087, API_DuetDisplay.
    /// </summary>
    internal static class C_InstalledGame
    {
        private static readonly string[] UninstallPaths =
        {
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\",
            @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\"
        };

        /// <summary>The game's program; null when it is not there.</summary>
        internal static string InstallPath(string RegName, string File)
        {
            if (string.IsNullOrEmpty(RegName) || string.IsNullOrEmpty(File))
            {
                return null;
            }
            foreach (string key in UninstallPaths)
            {
                string location = C_Registry.GetExternKeyValue(key + RegName, "InstallLocation");
                if (!string.IsNullOrEmpty(location) && System.IO.File.Exists(Path.Combine(location, File)))
                {
                    return Path.Combine(location, File);
                }
            }
            return null;
        }

        /// <summary>
        /// The first of a game's entries (each a RegName and a File) whose program is there, and
        /// that program; null and null when none is.
        /// </summary>
        internal static T FirstInstalled<T>(IEnumerable<T> entries, Func<T, string> RegName, Func<T, string> File, out string FullPath) where T : class
        {
            foreach (T entry in entries ?? new T[0])
            {
                FullPath = InstallPath(RegName(entry), File(entry));
                if (FullPath != null)
                {
                    return entry;
                }
            }
            FullPath = null;
            return null;
        }
    }
}
