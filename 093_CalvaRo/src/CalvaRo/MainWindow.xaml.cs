/*
 * Shows a small window sized to the primary screen and placed near its lower-right corner, with
 * its language and light/dark theme read from registry values under str__NB_registry. WMI watchers
 * re-apply those values through the dispatcher when they change, and C_Localization does the
 * dictionary swaps. The window closes on a button click, or when a power change finds line power
 * Online.
 */
using Microsoft.Win32;
using System;
using System.Management;
using System.Security.Principal;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using UC_Dynamic;
using System.Runtime.CompilerServices;

namespace CalvaRo
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Shared with C_Localization, which reads LCID from the same key.
        /// </summary>
        public static string str__NB_registry = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB";

        public MainWindow()
        {
            // InitializeComponent runs first because the sizing and the dictionary swaps below
            // work on what the XAML loads.
            this.InitializeComponent();
            sizeChange();
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);

            // Only the exact text "True" counts as dark, and a missing value keeps the default of
            // true.
            if (Registry.GetValue(str__NB_registry, "IsDark", null) != null)
            {
                bool_IsDark = Registry.GetValue(str__NB_registry, "IsDark", "False").ToString().Equals("True");


            }
            // Nothing is called for dark, so the XAML's theme stays unless the registry says
            // light.
            if (!bool_IsDark)
            {
                C_Localization.ChangeUI_Color(bool_IsDark, this);
            }

            SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;
            Microsoft.Win32.SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
         

            // A failure to build or start a watcher is swallowed, and the window then just misses
            // live updates.
            try
            {
                //Language
                var watcherWolf = new ManagementEventWatcher(
                                 new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'AND KeyPath = " +
                             "'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\NB' AND ValueName='LCID'"));
                watcherWolf.EventArrived += WatcherWolf_EventArrived;
                watcherWolf.Start();
            }
            catch { }

            try
            {
                //IsDark
                var watcherWolf = new ManagementEventWatcher(
                                 new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'AND KeyPath = " +
                             "'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\NB' AND ValueName='IsDark'"));
                watcherWolf.EventArrived += WatcherIsDark_EventArrived;
                watcherWolf.Start();
            }
            catch { }
        }

        private bool bool_IsDark = true;

        private void changeColor()
        {
            if (Registry.GetValue(str__NB_registry, "IsDark", null) != null)
            {
                bool_IsDark = Registry.GetValue(str__NB_registry, "IsDark", "False").ToString().Equals("True");


            }
            C_Localization.ChangeUI_Color(bool_IsDark, this);
        }

        private void WatcherIsDark_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // EventArrived comes on a worker thread, so the change is queued to the UI thread.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                changeColor();

            }));
        }

        private void WatcherWolf_EventArrived(object sender, EventArrivedEventArgs e)
        {

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);

            }));
        }

        private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            // This fires on any power mode change, so a resume or a status change also closes the
            // window while it is on line power.
            if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Online)
            {
                Close();
            }
        }

        private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            sizeChange();
        }

        /// <summary>
        /// Scales a 900 by 420 size designed for a 3840-pixel-wide screen into WPF units: at 3840
        /// by 2160 with 150% scaling, dpi is 3840 / 2560 = 1.5, width is 900 × 1 / 1.5 = 600 and
        /// height is 420 × 600 / 900 = 280.
        /// </summary>
        private void sizeChange()
        {
            double WidthReal;
            double HeightReal;
            double WidthDisplay;
            double HeightDisplay;
            double dpi;
            double dpiHeight;
            double popWinWidth;
            double popWinHeight;

            WidthReal = Screen.PrimaryScreen.Bounds.Width;
            HeightReal = Screen.PrimaryScreen.Bounds.Height;

            WidthDisplay = SystemParameters.PrimaryScreenWidth;
            HeightDisplay = SystemParameters.PrimaryScreenHeight;

            dpi = WidthReal / WidthDisplay;
            dpiHeight = dpi;

            popWinWidth = 900.0 * (WidthReal / 3840) / dpi;
            popWinHeight = 420.0 * (popWinWidth / 900.0);


            // A non-binary value makes the cast null, so indexing throws and the catch takes over.
            var LastKnownStateBytes = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\StuckRects3", "Settings", "0") as byte[];
            try
            {
                int rectInx = LastKnownStateBytes[20];
                // The margins are 40 pixels at 3840 by 2160, scaled to the screen; in the example,
                // Left is 2560 - 600 - 40 = 1920.
                Left = WidthDisplay - popWinWidth - ((WidthReal / 3840) * 40);
                Top = HeightDisplay - popWinHeight - (rectInx / dpiHeight) - ((HeightReal / 2160) * 40);
            }
            catch
            {
                // With no readable settings, a fixed 40 replaces the byte-based offset.
                Left = WidthDisplay - popWinWidth - ((WidthReal / 3840) * 40);
                Top = HeightDisplay - popWinHeight - 40 - ((HeightReal / 2160) * 40);
            }


            this.Width = popWinWidth;
            this.Height = popWinHeight;

        }

        private void UxSaveBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();

        }

        private void UxClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
