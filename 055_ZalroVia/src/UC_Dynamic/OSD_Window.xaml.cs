/*
 * Shows a short on-screen display for one of five modes, then closes itself. The constructor
 * applies localization, sizes the window and places it at the bottom-right of the primary screen
 * above the taskbar, then loads the "StoryboardON" resource and hooks its completion to Close.
 * StartStory reads the theme through NativeNamedPipeClient.ReadRegistry, swaps in light-theme
 * brushes and images when not dark, shows the panel for the requested mode and starts the
 * storyboard. changeText_PowerValue separately turns a registry power level into display text.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NamedPipeClientLib;

namespace UC_Dynamic
{
    public partial class OSD_Window : Window
    {
        /// <summary>
        /// Loaded in the constructor, and its Completed handler closes the window, so each Begin
        /// ends with the window closed.
        /// </summary>
        public Storyboard GameON_Storyboard;

        /// <summary>
        /// The isDark argument is overwritten by the registry value before it is read, so the
        /// caller's value has no effect. indexMode 0 to 4 picks a panel; any other value leaves
        /// every panel collapsed, but the storyboard still starts.
        /// </summary>
        public void StartStory(int indexMode, bool isDark)
        {
            // Collapse all five panels first so only the one chosen below is visible.
            uxPerON.Visibility = Visibility.Collapsed;
            UxPerOff.Visibility = Visibility.Collapsed;
            uxBatteryON.Visibility = Visibility.Collapsed;
            UxBatteryOff.Visibility = Visibility.Collapsed;
            UxBatteryOff_NoAC.Visibility = Visibility.Collapsed;

            Boolean result = false;
            String val = NativeNamedPipeClient.ReadRegistry(
                NativeNamedPipeClient.RegistryRoot.LOCALMACHINE,
                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB",
                "IsDark",
                out result);
            // Only the exact string "True" selects dark. Null, any other text or a failed read
            // gives light, since result is never checked.
            if (val == "True")
            {
                isDark = true;
            }
            else
            {
                isDark = false;
            }

            // Only the light theme changes anything here; in dark mode the foreground and images
            // are left as they are.
            if (!isDark)
            {
                uxForgroundIndex.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF131313"));
                BitmapImage uxBackImage_source_light = new BitmapImage(new Uri("Image/PELRAVELCenter/intelligent_osd_bg_light.png", UriKind.RelativeOrAbsolute));
                uxBackImage.Source = uxBackImage_source_light;
            }
            switch (indexMode)
            {
                case 0:
                    uxPerON.Visibility = Visibility.Visible;
                    if (!isDark)
                    {
                        BitmapImage UxBalancedImage_source_light = new BitmapImage(new Uri("Image/PELRAVELCenter/intelligent_osd_ic_highperformance_light.png", UriKind.RelativeOrAbsolute));
                        UxBalancedImage.Source = UxBalancedImage_source_light;
                    }
                    break;
                case 1:
                    UxPerOff.Visibility = Visibility.Visible;
                    if (!isDark)
                    {
                        BitmapImage UxBatteryImage_source_light = new BitmapImage(new Uri("Image/PELRAVELCenter/intelligent_osd_ic_highperformance_off_light.png", UriKind.RelativeOrAbsolute));
                        UxBatteryImage.Source = UxBatteryImage_source_light;
                    }
                    break;
                case 2:
                    uxBatteryON.Visibility = Visibility.Visible;
                    if (!isDark)
                    {
                        BitmapImage UxExtremeImage_light = new BitmapImage(new Uri("Image/PELRAVELCenter/intelligent_osd_ic_superbattery_light.png", UriKind.RelativeOrAbsolute));
                        UxExtremeImage.Source = UxExtremeImage_light;
                    }
                    break;
                case 3:
                    UxBatteryOff.Visibility = Visibility.Visible;
                    if (!isDark)
                    {
                        BitmapImage UxSilentImage_source_light = new BitmapImage(new Uri("Image/PELRAVELCenter/intelligent_osd_ic_superbattery_off_light.png", UriKind.RelativeOrAbsolute));
                        UxSilentImage.Source = UxSilentImage_source_light;
                    }
                    break;
                // Reuses UxExtremeImage and the same light image as case 2, so both panels show
                // that image.
                case 4: //BatteryOffNoAC
                    UxBatteryOff_NoAC.Visibility = Visibility.Visible;
                    if (!isDark)
                    {
                        BitmapImage UxExtremeImageNoAC_source_light = new BitmapImage(new Uri("Image/PELRAVELCenter/intelligent_osd_ic_superbattery_light.png", UriKind.RelativeOrAbsolute));
                        UxExtremeImage.Source = UxExtremeImageNoAC_source_light;
                    }
                    break;
            }

            GameON_Storyboard.Begin();
        }

        public OSD_Window()
        {
            InitializeComponent();
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            SizeChange();
            // Runs after InitializeComponent so the resource can be found. If it is not a
            // Storyboard, the cast gives null and the next line throws.
            GameON_Storyboard = FindResource("StoryboardON") as Storyboard;
            GameON_Storyboard.Completed += GameON_Storyboard_Completed;
        }

        void GameON_Storyboard_Completed(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Levels "0" to "4" map to "10" to "50", so level n shows (n+1)*10. Any other value,
        /// including null, leaves the text unchanged.
        /// </summary>
        public void changeText_PowerValue()
        {
            // power value
            Boolean result = false;
            // The connection status is not checked before the registry read.
            Boolean pipeStatus = NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            String Power = NativeNamedPipeClient.ReadRegistry(
                NativeNamedPipeClient.RegistryRoot.LOCALMACHINE,
                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario",
                "IntelligentPower",
                out result);
            if (Power == "0")
            {
                uxPowerTB.Text = "10";
            }
            else if (Power == "1")
            {
                uxPowerTB.Text = "20";
            }
            else if (Power == "2")
            {
                uxPowerTB.Text = "30";
            }
            else if (Power == "3")
            {
                uxPowerTB.Text = "40";
            }
            else if (Power == "4")
            {
                uxPowerTB.Text = "50";
            }
        }

        void SizeChange()
        {
            double RealScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            double RealScreenHeitht = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            double WPFScreenWidth = SystemParameters.PrimaryScreenWidth;
            double WPFScreenHeight = SystemParameters.PrimaryScreenHeight;
            // Physical pixels per WPF unit, e.g. 3840 / 1920 = 2.0 at 200% scaling.
            double Dpi_scale = RealScreenWidth / WPFScreenWidth;
            double Dpi_scale_h = RealScreenHeitht / WPFScreenHeight;

            double scale = 5.4;

            // The height is 200 physical pixels on a 2160-pixel-tall screen, scaled in proportion,
            // then converted to WPF units. At 3840x2160 and 200%: corrH 1, windowH 200 / 2 = 100,
            // windowW 540.
            double corrH = (double)(RealScreenHeitht / (double)2160);
            double windowH = 200 * corrH/Dpi_scale_h;
            double windowW = windowH * scale;

            this.Width = windowW;
            this.Height = windowH;

            byte[] val =
                Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\StuckRects3",
                    "Settings",
                    "0") as byte[];

            try
            {
                // Byte 20 of the Settings blob is taken as the taskbar height in physical pixels.
                // A missing or non-byte-array value gives null, and a short array fails the index.
                // Either failure lands in the catch.
                int TaskBarH = val[20];

                this.Left = WPFScreenWidth - windowW;
                // Divides by the vertical scale to turn pixels into WPF units, so the window sits
                // flush right directly above the taskbar.
                this.Top = WPFScreenHeight - windowH - TaskBarH / Dpi_scale_h;
            }
            catch
            {
                // Fallback assumes a 40-unit taskbar.
                this.Left = WPFScreenWidth - windowW;
                this.Top = WPFScreenHeight - windowH - 40;
                return;
            }
        }

        /// <summary>
        /// Only collapses the window. Unlike storyboard completion, it does not close it.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }
    }
}
