/*
 * Shows a motherboard picture with a single light path on top, and applies the caller's lighting
 * effect to it. The constructor finds the image name for the device and, on a background task,
 * downloads the picture once into a local cache if it is missing. Back on the UI thread it shows
 * either that image with the path or a bundled fallback without it, and it shows and hides the
 * shared loading overlay only if it started it. SetStyleEffect does nothing until the cached image
 * exists, and then recolours and restyles the path.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

using System.IO;
using System.Threading;
using System.Threading.Tasks;

using System.Windows.Threading;
using CS_CommonAPI;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7C04_1_Z390I.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C04_1_Z390I : UserControl
    {
        #region 隱藏中間顯示動畫，未避免動畫疊加特效UI所做
        /// <summary>
        /// Used whenever the bundled fallback picture is shown, so the light path is not drawn over
        /// it.
        /// </summary>
        private void HiddenAnimation()
        {
            Path.Visibility = Visibility.Hidden;
        }

        private void ShowAnimation()
        {
            Path.Visibility = Visibility.Visible;
        }
        #endregion

        /// <summary>
        /// Overwritten on every SetStyleEffect call.
        /// </summary>
        Style StyleResource = null;
        int SleepTime = 10;
        /// <summary>
        /// In_StyleIndex indexes this array, so 0 to 11 are valid; "Animations_Default" at 11 is
        /// remapped in SetStyleEffect.
        /// </summary>
        string[] ItemStylesName = new string[] { "Animation_Off",
                                            "Animation_Rainbow", "Animation_Breathing_cycle", "Animation_Flashing_cycle","Animation_Breathing","Animation_Flashing","Animation_Doubleflashing",
                                             "Animation_NoAnimation","Animation_CPUTemp","Animation_Random","Animation_MusicColor","Animations_Default"};


        /// <summary>
        /// Set only by the background task; while they are empty, SetStyleEffect returns early.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;
        #region UC_Panel_7C04_1
        public UC_Panel_7C04_1_Z390I(string Device)
        {
            InitializeComponent();

            string imageName = string.Empty;
            // Entries are "device,filter,image"; an empty filter matches any platform, otherwise
            // it must be a substring of PlatformInfo.MKT. The first match wins.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] strlist = DataCenter.List_Device_Image_Define[i].Split(',');
                if (strlist[0].Equals(Device))
                {
                    if (strlist[1] == "" || DataCenter.PlatformInfo.MKT.Contains(strlist[1]))
                    {
                        imageName = strlist[2]; break;
                    }
                }
            }

            if (imageName != string.Empty)
            {

                // Runs off the UI thread; UI changes are posted through the application
                // Dispatcher.
                Task.Factory.StartNew(() =>
                {
                    bool loadingisRun = false;
                    // If the overlay is already visible, its owner is left to hide it; otherwise
                    // this task shows it and starts the storyboard.
                    if (Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)))
                        loadingisRun = true;
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }), null);
                    }


                    // Selects the host when either LCID equals 2052 or the home region is "CN".
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://cn.vendor-update.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://vendor-update.example/autobios/product_pic/MB/" + imageName;
                    }


                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Vendor Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;

                    // Only one download attempt is made, and only when no cached copy exists; its
                    // result is just logged.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }

                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            // OnLoad decodes the file fully at EndInit. Any failure deletes the
                            // cached file without logging, so the next construction downloads it
                            // again.
                            try
                            {
                                BitmapImage bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bi3.EndInit();
                                bg.Source = bi3;
                                ShowAnimation();
                            }
                            catch { try { File.Delete(SavePath + SaveName); } catch { } }
                        }
                        // Kept as a separate check so that a file deleted in the catch above falls
                        // through to the fallback image.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bi3.EndInit();
                                bg.Source = bi3;
                                HiddenAnimation();
                            }
                            catch { }
                        }

                        // The overlay is stopped and hidden only if this task was the one that
                        // showed it.
                        if (loadingisRun == false)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden;
                        }

                    }), null);
                });
            }
            else
            {
                // No matching entry: the fallback is shown at once and SavePath stays empty, so
                // SetStyleEffect never acts on this control.
                try
                {
                    BitmapImage bi3 = new BitmapImage();
                    bi3.BeginInit();
                    bi3.CacheOption = BitmapCacheOption.OnLoad;
                    bi3.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bi3.EndInit();
                    bg.Source = bi3;
                    HiddenAnimation();
                }
                catch { }
            }
        }

        #endregion
        #region SetStyleEffect
        /// <summary>
        /// The Tag is set to "Stop", the thread waits SleepTime ms, and the fill is replaced. The
        /// style and the "Start" Tag are applied only when the style lookup succeeds; an index
        /// outside 0 to 11 throws.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            if (!File.Exists(SavePath + SaveName))
            { return; }

            StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            //黑色背景

            byte Alpha = 255;
            // Black input means a transparent fill: {0,0,0} gives alpha 0, and any nonzero channel
            // gives 255.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                Alpha = 0;

            Path.Tag = "Stop";

            Thread.Sleep(SleepTime);
            // The default entry switches to the no-animation style with a fixed red fill, still
            // using the alpha computed above.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = this.TryFindResource("Animation_NoAnimation") as Style;
                Path.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 255, 0, 0));
            }
            else
            {
                Path.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }

            if (StyleResource != null)
            {
                Path.Style = StyleResource;

                Path.Tag = "Start";
            }
        }
        #endregion
    }
}
