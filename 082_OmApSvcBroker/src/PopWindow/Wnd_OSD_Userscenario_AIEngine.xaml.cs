/*
 * Shows a click-through on-screen display that selects the current user-scenario item in lv_tabs
 * using this window's item order, then hides again when its show storyboard's key-frame animation
 * completes. SetUserScenario_Count hides items by scenario count and reads the model and registry
 * flags used for toasts. ShowOSD then re-reads SurgeControl to choose the Boost or extreme item,
 * maps the mode to a tab index and restarts the animation. The balanced item takes a quiet style
 * from the IsQuietMode registry value, which SetquieOSD reads on each ShowOSD until the value is
 * found, and again on each ChangeUI.
 */
using OmApSvcBroker.CS;

using System;
using System.Globalization;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Newtonsoft.Json;
using FontFamily = System.Windows.Media.FontFamily;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using Cursors = System.Windows.Input.Cursors;
using Microsoft.Win32;


namespace OmApSvcBroker.PopWindow
{
    /// <summary>
    /// Wnd_OSD_Userscenario_AIEngine.xaml 的互動邏輯
    /// </summary>
    public partial class Wnd_OSD_Userscenario_AIEngine : Window
    {
        private bool m_IsSupportBoostMode = false;
        private bool m_IsShowPerformancemodeToast = false;
        /// <summary>
        /// Set by SetquieOSD once IsQuietMode holds a non-empty value; until then ShowOSD repeats
        /// the read on each call.
        /// </summary>
        private bool isCenterReady = false;

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The native handle only exists from this point on, so it is fetched here and passed
            // to Cfunction.SetWindowExTransparent.
            hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            Cfunction.SetWindowExTransparent(hwnd);

        }
        Storyboard sbShow = new Storyboard();
        IntPtr hwnd = IntPtr.Zero;
        /// <summary>
        /// Read once at construction; CheckIsSupportBoostMode matches substrings of it.
        /// </summary>
        string model = Cfunction.GetModelName();
        public Wnd_OSD_Userscenario_AIEngine()
        {
            InitializeComponent();
            sbShow = this.FindResource("ShowOSD_SB") as Storyboard;

            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            SizeChange();
            Cfunction.ReleaseMemory();
        }
        public void ShowOSD(Int32 OSD_mode)
        {
            // Until IsQuietMode has been found, each show re-reads it; after that only ChangeUI
            // refreshes the balanced item's style.
            if (!this.isCenterReady)
            {
                this.SetquieOSD();
            }
            sbShow.Stop();
            Visibility = Visibility.Hidden;
            // SurgeControl is re-read on each show, so a registry change applies the next time;
            // visibility is only rewritten when the wrong item is shown.
            if (CheckIsShowDragon())
            {
                if (ListBoxItem_Boost.Visibility != Visibility.Visible)
                {
                    ListBoxItem_Boost.Visibility = Visibility.Visible; ListBoxItem_extreme.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                if (ListBoxItem_extreme.Visibility != Visibility.Visible)
                {
                    ListBoxItem_extreme.Visibility = Visibility.Visible; ListBoxItem_Boost.Visibility = Visibility.Collapsed;
                }
            }
            // Modes map to list positions in this window's XAML: 4→0, 6→1, 0→2 or 3, 1→4, 3→5 and
            // 2→6; other values keep the previous selection.
            switch (OSD_mode)
            {
                case 0:
                    // Mode 0 picks index 2 when extreme is shown, or 3 when SurgeControl switched
                    // to Boost; toast errors are logged so the OSD still appears.
                    if (ListBoxItem_extreme.Visibility == Visibility.Visible)
                    {
                        lv_tabs.SelectedIndex = 2;
                        try
                        {
                            if (m_IsShowPerformancemodeToast)
                                Toast.ShowPerformancemodeToast(Cfunction.CheckUWPExists());
                        }
                        catch (Exception ex)
                        {
                            Cfunction.Log("Error: ShowPerformancemodeToast: " + ex.ToString());
                        }
                    }
                    else
                    {
                        lv_tabs.SelectedIndex = 3;
                        try
                        {
                            Toast.ShowBoostModeToast(Cfunction.CheckUWPExists());
                        }
                        catch (Exception ex)
                        {
                            Cfunction.Log("Error: ShowBoostModeToast: " + ex.ToString());
                        }

                    }
                    break;
                case 1:
                    lv_tabs.SelectedIndex = 4;
                    break;
                case 2:
                    lv_tabs.SelectedIndex = 6;
                    break;
                case 3:
                    lv_tabs.SelectedIndex = 5;
                    break;
                case 4:
                    lv_tabs.SelectedIndex = 0;
                    break;
                case 6:
                    lv_tabs.SelectedIndex = 1;
                    break;
            }
            Visibility = Visibility.Visible;
            sbShow.Begin();
        }
        /// <summary>
        /// Flags boost support when powerSurgeLevel is not empty. For models containing either
        /// substring, this also requires the UI culture LCID 2052, and those models also enable the
        /// performance toast.
        /// </summary>
        public void CheckIsSupportBoostMode()
        {
            if (model.Contains("15M3") || model.Contains("17S3"))
            {
                m_IsShowPerformancemodeToast = true;
                // Registry.GetValue returns null when the key itself is missing, which is treated
                // here as an empty value.
                if (CultureInfo.CurrentUICulture.LCID.ToString() == "2052" && (Registry.GetValue(MainWindow.str__GeneralSetting_registry, "powerSurgeLevel", "")?.ToString() ?? "") != "")
                {
                    m_IsSupportBoostMode = true;
                }
            }
            else
            {
                // Other models skip the culture check and depend only on powerSurgeLevel.
                if ((Registry.GetValue(MainWindow.str__GeneralSetting_registry, "powerSurgeLevel", "")?.ToString() ?? "") != "")
                {
                    m_IsSupportBoostMode = true;
                }
            }
        }
        /// <summary>
        /// With an empty default, a missing value reads as "" and a missing key as null, so only an
        /// exact "1" shows the Boost item.
        /// </summary>
        public bool CheckIsShowDragon()
        {
            if (Registry.GetValue(MainWindow.str__GeneralSetting_registry, "SurgeControl", "")?.ToString() == "1")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Count 4 hides both the new smart-auto and aca items, count 5 hides only aca, and other
        /// counts leave them. Manual is dropped when unsupported, and the list resets to extreme
        /// before the boost flags are read.
        /// </summary>
        public void SetUserScenario_Count(Int32 Count, bool IsSupportMauel)
        {
            switch (Count)
            {
                case 4:
                    ListBoxItem_smartauto_new.Visibility = Visibility.Collapsed;
                    ListBoxItem_smartauto_new.IsEnabled = false;
                    ListBoxItem_aca.Visibility = Visibility.Collapsed;
                    ListBoxItem_aca.IsEnabled = false;
                    break;
                case 5:
                    ListBoxItem_aca.Visibility = Visibility.Collapsed;
                    ListBoxItem_aca.IsEnabled = false;
                    break;

            }
            if (!IsSupportMauel)
            {
                ListBoxItem_Manual.Visibility = Visibility.Collapsed; ListBoxItem_Manual.IsEnabled = false;
            }
            ListBoxItem_extreme.Visibility = Visibility.Visible;
            ListBoxItem_Boost.Visibility = Visibility.Collapsed;
            CheckIsSupportBoostMode();
        }
        /// <summary>
        /// Stopping the storyboard removes its animated values, then the window stays hidden until
        /// the next ShowOSD.
        /// </summary>
        private void DoubleAnimationUsingKeyFrames_Completed(object sender, EventArgs e)
        {
            sbShow.Stop();
            Visibility = Visibility.Hidden;
        }
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            SizeChange();
        }
        /// <summary>
        /// Width and height are fixed fractions of the physical screen divided by the DPI scale. On
        /// a 1920x1080 screen at 100% scaling, Width = 882.5, Height = 150, Left = 518.75 and Top =
        /// 1080 - 265.5 = 814.5.
        /// </summary>
        private void SizeChange()
        {
            double pScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            double pScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            double pPixelWidth = SystemParameters.PrimaryScreenWidth;
            double pPixelHeight = SystemParameters.PrimaryScreenHeight;

            var getScale = pScreenWidth / pPixelWidth;
            var getScaleHeight = pScreenHeight / pPixelHeight;

            Width = (1765d / 3840 * pScreenWidth) / getScale;
            Height = (300d / 2160 * pScreenHeight) / getScaleHeight;
            Left = (pPixelWidth - Width) / 2;
            Top = pPixelHeight - Height * 1.77;
        }
        /// <summary>
        /// Swaps at most one merged dictionary between Light.xaml and Dark.xaml by URI text
        /// replacement; a dictionary with a null Source throws and is skipped by the outer catch.
        /// </summary>
        public void ChangeUI(bool IsDark)
        {
            foreach (ResourceDictionary rd in Resources.MergedDictionaries)
            {
                try
                {
                    if (rd.Source.AbsoluteUri.Contains(IsDark ? "Light.xaml" : "Dark.xaml"))
                    {
                        var oldpath = rd.Source.AbsoluteUri;
                        try
                        {
                            if (IsDark)
                            {
                                rd.Source = new Uri(rd.Source.AbsoluteUri.Replace("Light.xaml", "Dark.xaml"));
                            }
                            else
                            {
                                rd.Source = new Uri(rd.Source.AbsoluteUri.Replace("Dark.xaml", "Light.xaml"));
                            }
                            break;
                        }
                        catch
                        {
                            rd.Source = new Uri(oldpath, UriKind.Relative);
                        }
                        break;
                    }
                }
                catch
                {

                }
            }
            // Runs whether or not any dictionary matched, so the quiet style and isCenterReady are
            // refreshed on every theme change.
            this.SetquieOSD();
        }

        /// <summary>
        /// Reads IsQuietMode with a null default, so a missing key or value becomes empty. Any
        /// non-empty value marks the read as done, and only "1" switches the balanced item to the
        /// quiet style; nothing here restores the previous style for other values.
        /// </summary>
        public void SetquieOSD()
        {
            string is_quiet_mode = Registry.GetValue(MainWindow.str__GeneralSetting_registry, "IsQuietMode", null)?.ToString() ?? string.Empty;
            if (is_quiet_mode != "")
            {
                this.isCenterReady = true;
            }

            if (is_quiet_mode == "1")
            {
                Object set_balanced = this.FindResource("ListBoxItemStyle_ADL_quie");
                if (set_balanced != null)
                {
                    ListBoxItem_balanced.Style = (Style)set_balanced;
                }
            }
        }
    }
}
