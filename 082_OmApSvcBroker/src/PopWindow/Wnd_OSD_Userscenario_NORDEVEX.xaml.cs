/*
 * Shows a click-through on-screen display that selects the current user-scenario item in lv_tabs
 * and restarts its show storyboard. When the key-frame animation completes, it hides again and
 * calls Cfunction.ReleaseMemory. It reads no registry values: SetUserScenario_Count hides items by
 * scenario count, and SetAIOSD swaps the style of the new smart-auto item. Size and position
 * follow the primary screen and are recomputed on display changes.
 */
using OmApSvcBroker.CS;

using System;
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
    /// Wnd_OSD_Userscenario_NORDEVEX.xaml 的互動邏輯
    /// </summary>
    public partial class Wnd_OSD_Userscenario_NORDEVEX : Window
    {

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
        IntPtr hwnd = IntPtr.Zero;
        public Wnd_OSD_Userscenario_NORDEVEX()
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
        /// Stopping and hiding first lets each call restart the animation. Modes 4, 6, 0, 1 and 3
        /// select indexes 0 to 4 in that order, and other values, including 2, keep the previous
        /// selection.
        /// </summary>
        public void ShowOSD(Int32 OSD_mode)
        {
            sbShow.Stop();
            Visibility = Visibility.Hidden;
            switch (OSD_mode)
            {
                case 0:
                    lv_tabs.SelectedIndex = 2;
                    break;
                case 1:
                    lv_tabs.SelectedIndex = 3;
                    break;
                case 3:
                    lv_tabs.SelectedIndex = 4;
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
        /// Gives the new smart-auto item the ListBoxItemStyle_ADL_aiengine style; nothing in this
        /// class restores its earlier style.
        /// </summary>
        public void SetAIOSD()
        {
            Object set_balanced = this.FindResource("ListBoxItemStyle_ADL_aiengine");
            if (set_balanced != null)
            {
                ListBoxItem_smartauto_new.Style = (Style)set_balanced;
            }
        }
        /// <summary>
        /// Count 4 collapses and disables both the new smart-auto and aca items, count 5 only aca,
        /// and other counts change nothing. Items hidden here are not shown again by this class.
        /// </summary>
        public void SetUserScenario_Count(Int32 Count)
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

        }

        /// <summary>
        /// Besides hiding the window, this handler calls ReleaseMemory after each display.
        /// </summary>
        private void DoubleAnimationUsingKeyFrames_Completed(object sender, EventArgs e)
        {
            sbShow.Stop();
            Visibility = Visibility.Hidden;
            Cfunction.ReleaseMemory();
        }
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            SizeChange();
        }
        /// <summary>
        /// Takes 1765/3840 of the physical width and 300/2160 of the height, divided by the DPI
        /// scale. The window is centred horizontally, with its top 1.77 heights above the bottom
        /// edge; at 1920x1080 and 100% scaling, that gives 882.5 by 150 at Left 518.75, Top 814.5.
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
        /// replacement, stopping after the first match. A dictionary whose Source is null throws
        /// and is skipped by the outer catch.
        /// </summary>
        private void ChangeUI(bool IsDark)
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
