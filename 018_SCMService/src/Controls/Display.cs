using System;
using System.Drawing;
using System.Management;
using System.Windows.Forms;

namespace SCM_Service.Controls
{
    /// <summary>
    /// The primary display as text: its device name, "width x height", refresh rate in Hz, DPI,
    /// brightness in percent and gamma. A value that cannot be read stays empty.
    /// </summary>
    public class MonitorInfo
    {
        public string DeviceName { get; set; } = "";
        public string Resolution { get; set; } = "";
        public string RefreshRate { get; set; } = "";
        public string DPI { get; set; } = "";
        public string Brightness { get; set; } = "";
        /// <summary>
        /// The panel's gamma is known only to the maker's display tool, so it stays empty.
        /// </summary>
        public string Gamma { get; set; } = "";
    }

    public static class Display
    {
        public static MonitorInfo GetDisplayInfo()
        {
            MonitorInfo info = new MonitorInfo();
            try
            {
                Screen screen = Screen.PrimaryScreen;
                info.DeviceName = screen.DeviceName;
                info.Resolution = screen.Bounds.Width + "x" + screen.Bounds.Height;
            }
            catch (Exception)
            {
            }
            try
            {
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    info.DPI = ((int)graphics.DpiX).ToString();
                }
            }
            catch (Exception)
            {
            }
            info.RefreshRate = FirstValue(@"root\cimv2", "SELECT CurrentRefreshRate FROM Win32_VideoController", "CurrentRefreshRate");
            info.Brightness = FirstValue(@"root\WMI", "SELECT CurrentBrightness FROM WmiMonitorBrightness", "CurrentBrightness");
            return info;
        }

        private static string FirstValue(string scope, string query, string property)
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        if (mo[property] != null)
                            return Convert.ToString(mo[property]);
                    }
                }
            }
            catch (Exception)
            {
            }
            return "";
        }
    }
}
