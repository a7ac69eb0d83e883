/*
 * Shows a board picture with a single lighting shape, Path_jrgb1, drawn over it. The constructor
 * picks a picture name for the device from comma-separated definitions. If a name is found, a
 * background task shows the loading overlay, fetches the picture into a local cache unless it is
 * already present, and then shows it on the dispatcher thread. If no name is found, the bundled
 * picture is shown at once. SetStyleEffect uses the cache path the task stored and ignores calls
 * until that file exists.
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
    /// UC_Panel_7A38_4_B450M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7A38_4_B450M : UserControl
    {
        /// <summary>
        /// Overwritten by each SetStyleEffect call before it is used.
        /// </summary>
        Style StyleResource;

        /// <summary>
        /// Used with the bundled picture: the lighting shape is hidden and the panel is revealed.
        /// </summary>
        void HiddenAnimation()
        {
            Path_jrgb1.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        void ShowAnimation()
        {
            Path_jrgb1.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        int SleepTime = 10;

        /// <summary>
        /// The same list as the other board panels except entry 7, which is Animation_MusicColor.
        /// Index 8 maps to the no-animation style with a white fill.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animation_Breathing", "Animation_Flashing",
                                    "Animation_Doubleflashing", "Animation_NoAnimation", "Animation_CPUTemp", "Animation_Random", "Animation_MusicColor", "Animations_Default" };

        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;
        #region Construct
        public UC_Panel_7A38_4_B450M(string Device)
        {
            InitializeComponent();
            LayoutRoot.Visibility = Visibility.Hidden;
            // Stays empty when no definition matches, and the bundled picture is then shown
            // synchronously.
            string imageName = string.Empty;

            /// Get img name (by device id) 
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // Field 0 is compared to Device, field 1 is a filter tested against
                // PlatformInfo.MKT, and field 2 is the file name. The first entry that passes both
                // checks ends the search.
                string[] DeivceKey = DataCenter.List_Device_Image_Define[i].Split(',');
                if (DeivceKey[0].Equals(Device))
                {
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
                    // Read synchronously on the dispatcher so that this task knows whether it is
                    // the one turning the overlay on.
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
                        // The mirror is chosen from the system and display locale IDs and the home
                        // region. The picture name is appended to the base path.
                        DownloadUrl = " https://liveupdate.cn-mirror.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.global-mirror.example/autobios/product_pic/MB/" + imageName;
                    }

                    /// Download File
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = imageName;

                    // A cached picture is reused, so later panels for the same device skip the
                    // network entirely.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // At most three tries, with a 100 ms wait after each failure. The worst
                        // case is three full download attempts plus 300 ms.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);

                                // Waits up to three times 100 ms for a reported download to show
                                // up on disk before moving on.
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
                        // Runs on the dispatcher because bg and the shape are UI elements. A file
                        // that loads leads to ShowAnimation; a missing or deleted file falls
                        // through to the bundled picture below.
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                // Load errors are logged and the cached file is removed, so it is
                                // fetched again and the default picture is shown.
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
                        // Also catches a file just deleted by the catch above. If that delete
                        // failed, the file remains and the panel stays hidden.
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

                        // Hides the overlay only if this task turned it on, so an overlay someone
                        // else raised is left alone.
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
        /// <summary>
        /// Applies the style at In_StyleIndex and the RGB colour in bytes 0 to 2 of In_ColorValue
        /// to Path_jrgb1. It sets UI properties and so must run on the dispatcher thread.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }

            // Throws for an index outside 0 to 8. If the name has no resource, the result is null,
            // and the old style stays with the Tag left at Stop.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            byte Alpha = 255;

            // Black means off: alpha 0 makes any fill fully transparent. For example, {0,0,0}
            // becomes #00000000, and {0,255,0} becomes #FF00FF00.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                Alpha = 0;

            // Tag goes to Stop, then the thread sleeps SleepTime (10 ms), and the Tag returns to
            // Start only after a style is set.
            Path_jrgb1.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            // The default entry shows no animation in white but keeps the computed alpha, so black
            // input still hides the shape.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 0xFF, 0xFF, 0xFF));
            }
            else
            {
                Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }

            if (StyleResource != null)
            {
                Path_jrgb1.Style = StyleResource;
                Path_jrgb1.Tag = "Start";
            }
        }
        #endregion
    }
}
