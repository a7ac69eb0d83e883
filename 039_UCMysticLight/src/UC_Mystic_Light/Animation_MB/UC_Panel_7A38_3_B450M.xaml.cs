/*
 * Shows a board picture and colours two lighting shapes drawn over it. The constructor looks up a
 * picture name for the device, then either shows the bundled picture at once or starts a
 * background task. That task raises the shared loading overlay, downloads the picture into a cache
 * folder if it is not already there, and hands back to the dispatcher to display it. The task sets
 * SavePath and SaveName, which SetStyleEffect reads later. SetStyleEffect does nothing until the
 * cached file exists, then applies one style and fill to Path1 and Path_extend together.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.IO;
using Microsoft.Win32;


namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7A38_3_B450M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7A38_3_B450M : UserControl
    {
        Style StyleResource;

        /// <summary>
        /// Used when the bundled picture is shown. It hides the lighting shapes but makes
        /// LayoutRoot visible; LayoutRoot has been hidden since the constructor.
        /// </summary>
        void HiddenAnimation()
        {
            Path1.Visibility = Visibility.Hidden;
            Path_extend.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        void ShowAnimation()
        {
            Path1.Visibility = Visibility.Visible;
            Path_extend.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Pause in milliseconds between setting the Tags to Stop and applying the new style. It
        /// blocks whichever thread calls SetStyleEffect.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Indexed by In_StyleIndex, so valid indexes are 0 to 8. Entry 8 is never looked up as it
        /// stands; SetStyleEffect swaps in Animation_NoAnimation with a white fill.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animation_Breathing", "Animation_Flashing",
                                    "Animation_Doubleflashing", "Animation_NoAnimation", "Animation_CPUTemp", "Animation_Random", "Animation_Music",  "Animations_Default" };

        /// <summary>
        /// These three fields are written on the background task and read on the dispatcher thread
        /// and by SetStyleEffect.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;
        #region Construct
        public UC_Panel_7A38_3_B450M(string Device)
        {
            InitializeComponent();
            LayoutRoot.Visibility = Visibility.Hidden;
            string imageName = string.Empty;

            /// Get img name (by device id) 
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // Each entry is split into comma fields: a device key, a filter checked against
                // PlatformInfo.MKT, and the file name. A matching entry with fewer fields throws
                // IndexOutOfRangeException.
                string[] DeivceKey = DataCenter.List_Device_Image_Define[i].Split(',');
                if (DeivceKey[0].Equals(Device))
                {
                    // An empty filter accepts any platform; otherwise MKT must contain the filter.
                    // The first accepted entry wins. For example, with entries "A,,x.png" and
                    // "A,Q,y.png" and Device "A", x.png is chosen.
                    if (DeivceKey[1] == "" || DataCenter.PlatformInfo.MKT.Contains(DeivceKey[1]))
                    {
                        imageName = DeivceKey[2];
                        break;
                    }
                }
            }

            /// Download + Show image of device
            if (imageName != string.Empty)
            {
                /// Async Download img
                Task.Factory.StartNew(() =>
                {
                    // Invoke blocks until the dispatcher answers. The result records whether the
                    // overlay was already showing, which decides whether this task must hide it
                    // again at the end.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));

                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                   
                    /// Set download url                
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 ||
                         Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN") /// use .cn web
                    {
                        DownloadUrl = " https://liveupdate.cn-mirror.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.global-mirror.example/autobios/product_pic/MB/" + imageName;
                    }

                    /// Download File
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = imageName;

                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Up to three download attempts, 100 ms apart after each failure. The
                        // first success ends the loop.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);

                                // After a reported success, the file is polled up to three times
                                // at 100 ms intervals. Polling stops silently after about 300 ms
                                // whether or not the file has appeared.
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1));
                                    }
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                    }

                    /// Show image
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                // If decoding fails, the error is logged and the cached file is
                                // removed, so it is fetched again and the default picture is shown.
                                BitmapImage bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad; /// load to memory not flock to file, release file
                                bi3.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName), UriKind.Absolute);
                                bi3.EndInit();
                                bg.Source = bi3;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Checked a second time so that a file just deleted by the catch above is
                        // also replaced by the bundled picture. If that delete failed, the file is
                        // still there, neither visibility method runs, and LayoutRoot stays
                        // hidden.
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
                            catch
                            {
                            }
                        }

                        // Only a task that found the overlay hidden stops the storyboard and
                        // collapses the overlay. An overlay that was already showing when the task
                        // began is left up.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                });
            }
            else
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
                catch
                {
                }
            }
        }
        #endregion

        #region SetStyleEffect
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Returns without any change while the picture is not in the cache, including before
            // the background task has set the path.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }

            // An index outside 0 to 8 throws here. A name with no matching resource gives null, so
            // the current style stays and both Tags remain Stop.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            byte Alpha = 255;

            // Pure black counts as off, so the fill becomes fully transparent. For example,
            // {0,0,0} gives #00000000, while {255,0,0} gives #FFFF0000.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                Alpha = 0;

            // Both Tags switch to Stop before the fill and style change, and back to Start only
            // after a style has been applied.
            Path_extend.Tag = "Stop";
            Path1.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            // The default entry uses the no-animation style with a white fill but keeps the alpha
            // from the input colour, so a black input gives a transparent white.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 0xFF, 0xFF, 0xFF));
                Path1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 0xFF, 0xFF, 0xFF));
            }
            else
            {
                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }

            if (StyleResource != null)
            {
                Path1.Style = StyleResource;
                Path_extend.Style = StyleResource;
                Path_extend.Tag = "Start";
                Path1.Tag = "Start";
            }
        }
        #endregion
    }
}
