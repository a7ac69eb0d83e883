/*
 * Shows a click-through on-screen display that highlights the current user-scenario item in
 * lv_tabs, then hides again when its show storyboard's key-frame animation completes.
 * SetUserScenario_Count should run before the first show: it hides the list items the device
 * lacks, records which smart-auto item it kept, and reads the model and registry flags that decide
 * whether ShowOSD raises a toast. Each ShowOSD call re-reads SurgeControl to choose between the
 * Boost and extreme items, maps the mode number to a tab index and restarts the animation. Size
 * and position follow the primary screen and are recomputed on display changes, and ChangeUI swaps
 * the Light and Dark resource dictionaries.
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
    /// Wnd_OSD_Userscenario_ADL.xaml 的互動邏輯
    /// </summary>
    public partial class Wnd_OSD_Userscenario_ADL : Window
    {
        /// <summary>
        /// Records which smart-auto list item SetUserScenario_Count left visible.
        /// </summary>
        Boolean bool_New_SmartAuto = false;
        private bool m_IsSupportBoostMode = false;
        /// <summary>
        /// Becomes true only for models matched in CheckIsSupportBoostMode, and gates the
        /// performance-mode toast in ShowOSD mode 0.
        /// </summary>
        private bool m_IsShowPerformancemodeToast = false;

        /// <summary>
        /// The native handle only exists from this point on, so it is fetched here and passed to
        /// Cfunction.SetWindowExTransparent.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            Cfunction.SetWindowExTransparent(hwnd);

        }
        Storyboard sbShow = new Storyboard();
        IntPtr hwnd = new IntPtr(0);
        /// <summary>
        /// Read once at construction; CheckIsSupportBoostMode matches substrings of it.
        /// </summary>
        string model = Cfunction.GetModelName();
        public Wnd_OSD_Userscenario_ADL()
        {
            InitializeComponent();


            // Replaces the placeholder storyboard with the one from resources; FindResource throws
            // if the key cannot be found.
            sbShow = this.FindResource("ShowOSD_SB") as Storyboard;

            // Display-setting changes trigger a recomputed size and position; the call below
            // covers the settings at construction.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            SizeChange();
            Cfunction.ReleaseMemory();
        }
        /// <summary>
        /// Stopping and hiding first means a repeated call restarts the animation from its
        /// beginning instead of continuing a running one.
        /// </summary>
        public void ShowOSD(Int32 OSD_mode)
        {
            sbShow.Stop();
            Visibility = Visibility.Hidden;
            // SurgeControl is re-read on every call, so a registry change takes effect the next
            // time the OSD shows; the inner checks skip rewriting visibility when the right item
            // is already shown.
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
            // Mode numbers map to list positions in this window's XAML; values without a case keep
            // the previous selection.
            switch (OSD_mode)
            {
                case 0:
                    // Mode 0 selects index 3 when the extreme item is shown, or index 4 when
                    // SurgeControl switched to Boost; the boost toast is always attempted, the
                    // performance toast only for matched models.
                    if (ListBoxItem_extreme.Visibility == Visibility.Visible)
                    {
                        lv_tabs.SelectedIndex = 3;
                        // Toast failures are logged and swallowed so the OSD still appears.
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
                        lv_tabs.SelectedIndex = 4;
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
                    lv_tabs.SelectedIndex = 5;
                    break;
                case 2:
                    lv_tabs.SelectedIndex = 7;
                    break;
                case 3:
                    lv_tabs.SelectedIndex = 6;
                    break;
                case 4:
                    // Picks whichever smart-auto item SetUserScenario_Count kept: index 1 for the
                    // new one, index 0 for the old one.
                    lv_tabs.SelectedIndex = bool_New_SmartAuto ? 1 : 0;
                    break;
                case 6:
                    lv_tabs.SelectedIndex = 2;
                    break;
            }
            Visibility = Visibility.Visible;
            sbShow.Begin();
        }
        /// <summary>
        /// For models containing either substring, enables the performance toast, and flags boost
        /// support when the UI culture LCID is 2052 and powerSurgeLevel is not empty.
        /// </summary>
        public void CheckIsSupportBoostMode()
        {
            if (model.Contains("15M3") || model.Contains("17S3"))
            {
                m_IsShowPerformancemodeToast = true;
                // With a default of "0", a missing value or key still yields a non-empty string.
                // The check then fails only for a stored empty string.
                if (CultureInfo.CurrentUICulture.LCID.ToString() == "2052" && (Registry.GetValue(MainWindow.str__GeneralSetting_registry, "powerSurgeLevel", "0")?.ToString() ?? "0") != "")
                {
                    m_IsSupportBoostMode = true;
                }
            }
        }
        /// <summary>
        /// True only when SurgeControl reads exactly "1"; a missing value yields the default "0"
        /// and a missing key yields null, both giving false.
        /// </summary>
        public bool CheckIsShowDragon()
        {
            if (Registry.GetValue(MainWindow.str__GeneralSetting_registry, "SurgeControl", "0")?.ToString() == "1")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Unconditionally collapses and disables the aca item, keeps one of the two smart-auto
        /// items, drops Manual when unsupported, and resets the list to show extreme rather than
        /// Boost.
        /// </summary>
        public void SetUserScenario_Count(Boolean New_SmartAuto, bool IsSupportMauel)
        {

            ListBoxItem_aca.Visibility = Visibility.Collapsed;
            ListBoxItem_aca.IsEnabled = false;
            if (New_SmartAuto)
            {
                ListBoxItem_smartauto.Visibility = Visibility.Collapsed;
                ListBoxItem_smartauto.IsEnabled = false;
            }
            else
            {
                ListBoxItem_smartauto_new.Visibility = Visibility.Collapsed;
                ListBoxItem_smartauto_new.IsEnabled = false;
            }
            if (!IsSupportMauel)
            {
                ListBoxItem_Manual.Visibility = Visibility.Collapsed; ListBoxItem_Manual.IsEnabled = false;
            }
            bool_New_SmartAuto = New_SmartAuto;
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
        /// Takes 1765/3840 of the physical width and 300/2160 of the height, then divides by the
        /// DPI scale to get device-independent units. On a 3840x2160 screen at 150% scaling,
        /// SystemParameters reports 2560x1440, so the scale is 1.5, Width ≈ 1176.7, Height = 200,
        /// Left ≈ 691.7 and Top = 1440 - 354 = 1086.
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
            // The top edge sits 1.77 window heights above the bottom, leaving a gap of 0.77
            // heights below the window.
            Top = pPixelHeight - Height * 1.77;
        }
        /// <summary>
        /// Rewrites the Source of the first merged dictionary whose URI contains the opposite
        /// theme's file name, and the break stops after that one; a dictionary with a null Source
        /// throws and is skipped by the outer catch.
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
        }
    }
}
