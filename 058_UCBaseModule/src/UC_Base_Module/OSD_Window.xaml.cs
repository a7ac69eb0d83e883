/*
 * Shows a borderless on-screen popup for a mode change near the bottom-right of the primary
 * screen, then closes it when its animation ends. The constructor sizes and places the window and
 * takes the StoryboardON resource. StartStory then shows one of four mode indicators, with
 * light-theme images if needed, and starts that storyboard. Its Completed handler closes the
 * window. Four BackgroundWorker handler sets step through 30-frame image lists by reporting
 * progress 0 to 29. Each ProgressChanged shows that frame, and Completed shows frame 29.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Media.Animation;
using System.Windows.Forms;
using Microsoft.Win32;

namespace UC_Base_Module
{

    public partial class OSD_Window
    {

        public Storyboard GameON_Storyboard;
        private BackgroundWorker Battery_bw = new BackgroundWorker();
        private BackgroundWorker Performance_bw = new BackgroundWorker();
        private BackgroundWorker Silent_bw = new BackgroundWorker();
        private BackgroundWorker Balanced_bw = new BackgroundWorker();
        private ObservableCollection<BitmapImage> Balance_bmList;
        private ObservableCollection<BitmapImage> Battery_bmList;
        private ObservableCollection<BitmapImage> Performance_bmList;
        private ObservableCollection<BitmapImage> Silent_bmList;


        /// <summary>
        /// Hides all four indicators first so only the one picked by indexMode stays visible. An
        /// indexMode outside 0 to 3 shows none but still plays the animation and closes.
        /// </summary>
        public void StartStory(int indexMode,bool isDark)
        {
            uxPerON.Visibility = Visibility.Collapsed;
            UxPerOff.Visibility = Visibility.Collapsed;
            uxBatteryON.Visibility = Visibility.Collapsed;
            UxBatteryOff.Visibility = Visibility.Collapsed;
            if (!isDark)
            {
                this.uxForgroundIndex.Foreground = (Brush)new BrushConverter().ConvertFromString("#FF131313");
                BitmapImage BackImage = new BitmapImage(new Uri("Image/PELRAVELCenter/intelligent_osd_bg_light.png", UriKind.RelativeOrAbsolute));
                this.uxBackImage.Source = BackImage;
            }
            switch (indexMode)
            {
                case 0:
                    uxPerON.Visibility = Visibility.Visible;
                    if (!isDark)
                    {
                        BitmapImage Balanced_Image = new BitmapImage(new Uri("Image/PELRAVELCenter/intelligent_osd_ic_highperformance_light.png", UriKind.RelativeOrAbsolute));
                        this.UxBalancedImage.Source = Balanced_Image;
                    }
                    break;
                case 1:
                    UxPerOff.Visibility = Visibility.Visible;
                    if (!isDark)
                    {
                        BitmapImage Battery_Image = new BitmapImage(new Uri("Image/PELRAVELCenter/intelligent_osd_ic_highperformance_off_light.png", UriKind.RelativeOrAbsolute));
                        this.UxBatteryImage.Source = Battery_Image;
                    }
                    break;
                case 2:
                    uxBatteryON.Visibility = Visibility.Visible;
                    if (!isDark)
                    {
                        BitmapImage Extreme_Image = new BitmapImage(new Uri("Image/PELRAVELCenter/intelligent_osd_ic_superbattery_light.png", UriKind.RelativeOrAbsolute));
                        this.UxExtremeImage.Source = Extreme_Image;
                    }
                        break;
                case 3:
                    UxBatteryOff.Visibility = Visibility.Visible;
                    if (!isDark)
                    {
                        BitmapImage Silent_Image = new BitmapImage(new Uri("Image/PELRAVELCenter/intelligent_osd_ic_superbattery_off_light.png", UriKind.RelativeOrAbsolute));
                        this.UxSilentImage.Source = Silent_Image;
                    }
                    break;
            }
             // The storyboard must already be set by the constructor. Its Completed event closes
             // the window, so each call to StartStory ends the popup's life.
             GameON_Storyboard.Begin();
        }
        public OSD_Window()
        {
            InitializeComponent();
            
            SizeChange();

            //gameOn_Storyboard. 
            GameON_Storyboard = (this.FindResource("StoryboardON") as Storyboard);
            // Closing on completion makes the popup go away by itself after one run.
            GameON_Storyboard.Completed += GameON_Storyboard_Completed;
        }

        private void GameON_Storyboard_Completed(object sender, EventArgs e)
        {
            Close();
        }


        #region private function
        //Battery BW
        private void Battery_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UxBatteryImage.Source = Battery_bmList[29];
        }
        private void Battery_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxBatteryImage.Source = Battery_bmList[e.ProgressPercentage];
        }
        //Performance BW
        private void Performance_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UxExtremeImage.Source = Performance_bmList[29];
        }
        private void Performance_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxExtremeImage.Source = Performance_bmList[e.ProgressPercentage];
        }
        //Silent BW
        private void Silent_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UxSilentImage.Source = Silent_bmList[29];
        }
        private void Silent_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxSilentImage.Source = Silent_bmList[e.ProgressPercentage];
        }

        //User BW
        private void User_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UxBalancedImage.Source = Balance_bmList[29];
        }
        private void User_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxBalancedImage.Source = Balance_bmList[e.ProgressPercentage];
        }

        //battery
        private void Battery_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 29; i++)
            {
                if (Battery_bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                Battery_bw.ReportProgress(i);
                if (i == 0)
                {
                    SpinWait.SpinUntil(() => false, 1000);

                }
                else
                {
                    SpinWait.SpinUntil(() => false, 36);
                }
            }
        }
        //performance
        private void Performance_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 29; i++)
            {
                if (Performance_bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                Performance_bw.ReportProgress(i);
                if (i == 0)
                {
                    SpinWait.SpinUntil(() => false, 500);

                }
                else
                {
                    SpinWait.SpinUntil(() => false, 36);
                }
            }
        }
        //silent
        private void Silent_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 29; i++)
            {
                if (Silent_bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                Silent_bw.ReportProgress(i);
                if (i == 0)
                {
                    SpinWait.SpinUntil(() => false, 500);
                }
                else
                {
                    SpinWait.SpinUntil(() => false, 36);
                }
            }
        }
        //user
        private void User_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 29; i++)
            {
                if (Balanced_bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                Balanced_bw.ReportProgress(i);
                if (i == 0)
                {
                    SpinWait.SpinUntil(() => false, 500);
                }
                else
                {
                    SpinWait.SpinUntil(() => false, 36);
                }
            }
        }

        /// <summary>
        /// Fits the popup to screen resolution, scaling from a 1085×200 size at 3840×2160 and
        /// converting back to WPF logical units. At 1920×1080 with 150% scaling, the logical width
        /// is 1280 and the ratio is 1.5, so Width = 1085 × 0.5 / 1.5 ≈ 361.7 and Height = 200 × 0.5
        /// / 1.5 ≈ 66.7.
        /// </summary>
        private void SizeChange()
        {
            double Width_ = Screen.PrimaryScreen.Bounds.Width; //解析度寬度
            double Height_ = Screen.PrimaryScreen.Bounds.Height; //解析度高度
            double WPFWidth_ = System.Windows.SystemParameters.PrimaryScreenWidth; //邏輯坐標寬度
            double WPFHeight_ = System.Windows.SystemParameters.PrimaryScreenHeight; //邏輯坐標高度

            // The ratio of physical pixels to logical units turns the pixel-based sizes below into
            // WPF coordinates.
            double RatioX_ = Width_ / WPFWidth_;
            double RatioY_ = Height_ / WPFHeight_;

            double WPFPlatteWidth_ = 1085 * (Width_ / 3840) / RatioX_;
            double WPFPlatteHeight_ = 200 * (Height_ / 2160) / RatioY_;

            Width = WPFPlatteWidth_;
            Height = WPFPlatteHeight_;
            const string sub_key = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\StuckRects3";
            // Registry.GetValue returns the default "0" string when the value is missing and null
            // when the key is missing. Either way the `as` cast gives null, and the index below
            // throws into the catch.
            byte[] stuckrects_byte = Registry.GetValue(sub_key, "Settings", "0") as byte[];
            try
            {
                // The byte at index 20 is read as a pixel offset and divided by RatioY to lift the
                // popup above the bottom edge by that amount in logical units.
                int height = stuckrects_byte[20];
                Left = WPFWidth_ - WPFPlatteWidth_;
                Top = WPFHeight_ - WPFPlatteHeight_ - height / RatioY_;
            }
            catch
            {
                // When the byte is not available, a fixed offset of 40 logical units is used
                // instead.
                Left = WPFWidth_ - WPFPlatteWidth_;
                Top = WPFHeight_ - WPFPlatteHeight_ - 40;
            }


        }

        /// <summary>
        /// Collapses the popup without closing it, so the window stays open until the storyboard
        /// completes.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }
        #endregion
    }

}
