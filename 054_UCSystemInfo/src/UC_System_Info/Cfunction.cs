using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace UC_System_Info
{
    /// <summary>
    /// What the System Info pages ask of their plug-in: theme, the back end's export state, the
    /// installed store apps and display facts for the report, and its column padding.
    /// </summary>
    internal static class Cfunction
    {
        /// <summary>
        /// The back end's registry key; it sets ExportInfoState there to "2" once the report file is
        /// written.
        /// </summary>
        internal const string reg_path_FoundationService = API_NB_System_Info.Cfunction.reg_path_FoundationService;
        internal const string reg_value_ExportInfoState = "ExportInfoState";

        internal static void ChangeUI_Color_New(FrameworkElement frameworkElement)
        {
            C_Localization.ChangeUI_Color(DataCenter.IsDark, frameworkElement);
        }

        /// <summary>
        /// The Windows installation date, given to the store apps whose own install date is not
        /// known (those that came with Windows).
        /// </summary>
        internal static DateTime UWPInstallDate
        {
            get
            {
                object seconds = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "InstallDate", null);
                return seconds == null ? DateTime.Now : new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(Convert.ToInt64(seconds)).ToLocalTime();
            }
        }

        /// <summary>
        /// The current user's installed store apps (frameworks left out).
        /// </summary>
        internal static List<Driver> GetInstalledUWPList()
        {
            List<Driver> list = new List<Driver>();
            foreach (Windows.ApplicationModel.Package package in new Windows.Management.Deployment.PackageManager().FindPackagesForUser(string.Empty))
            {
                if (package.IsFramework)
                {
                    continue;
                }
                Windows.ApplicationModel.PackageVersion version = package.Id.Version;
                Driver driver = new Driver();
                driver.DisplayName = package.DisplayName;
                driver.DisplayVersion = version.Major + "." + version.Minor + "." + version.Build + "." + version.Revision;
                try
                {
                    driver.InstallDate = package.InstalledDate.ToString("yyyy/MM/dd");
                }
                catch (Exception)
                {
                }
                list.Add(driver);
            }
            return list;
        }

        /// <summary>
        /// Pads the text to Width columns with PadChar, counting a Chinese character as two columns
        /// (its width in the Traditional Chinese code page): on the left when PadLeft, else on the right.
        /// </summary>
        internal static string CHT_WordPadLeftRight(string Text, bool PadLeft, int Width, char PadChar)
        {
            int columns = Encoding.GetEncoding(950).GetByteCount(Text);
            string padding = columns < Width ? new string(PadChar, Width - columns) : "";
            return PadLeft ? padding + Text : Text + padding;
        }

        /// <summary>
        /// Whether the primary screen runs in true colour (24 bits per pixel or more).
        /// </summary>
        internal static string GetTrueColor()
        {
            return (System.Windows.Forms.Screen.PrimaryScreen.BitsPerPixel >= 24).ToString();
        }
    }
}
