/*
 * Loads a device-specific board picture and drives the colour and animation style of two overlay
 * shapes, Path1 and Path_extend. Construction chooses a picture from the device definitions. When
 * one is found, a background task manages the loading overlay, downloads the file into a cache
 * folder if it is missing, and then shows it on the dispatcher thread; otherwise the bundled
 * picture is shown directly. The cache path the task records is the gate for SetStyleEffect, which
 * restyles both shapes as one.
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
    /// UC_Panel_7A38_5_B450M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7A38_5_B450M : UserControl
    {
        /// <summary>
        /// Holds the style resolved by the latest SetStyleEffect call.
        /// </summary>
        Style StyleResource;

        void HiddenAnimation()
        {
            Path1.Visibility = Visibility.Hidden;
            Path_extend.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Called after the device picture loads: both shapes and the panel become visible.
        /// </summary>
        void ShowAnimation()
        {
            Path1.Visibility = Visibility.Visible;
            Path_extend.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Milliseconds slept between stopping the shapes and restyling them. The sleep happens on
        /// the caller's thread.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Positions 0 to 8 are the only valid values of In_StyleIndex. Position 8 is handled
        /// specially and resolves to Animation_NoAnimation.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animation_Breathing", "Animation_Flashing",
                                    "Animation_Doubleflashing", "Animation_NoAnimation", "Animation_CPUTemp", "Animation_Random", "Animation_Music",  "Animations_Default" };

        /// <summary>
        /// The background task writes these fields; the dispatcher callback and SetStyleEffect read
        /// them.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;
        #region Construct
        public UC_Panel_7A38_5_B450M(string Device)
        {
            InitializeComponent();
            // The panel stays invisible until a picture branch reveals it through ShowAnimation or
            // HiddenAnimation.
            LayoutRoot.Visibility = Visibility.Hidden;
            string imageName = string.Empty;

            /// Get img name (by device id) 
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] DeivceKey = DataCenter.List_Device_Image_Define[i].Split(',');
                if (DeivceKey[0].Equals(Device))
                {
                    // A definition with an empty second field applies to every platform; otherwise
                    // PlatformInfo.MKT must contain that field. For Device "B" with entries
                    // "B,Z,p.png" and "B,,q.png", q.png is chosen unless MKT contains Z.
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
                    // The overlay check waits for the dispatcher. It decides whether this task
                    // shows the overlay and must later remove it.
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
                        // The mirror depends on the locale IDs and home region checked above. The
                        // picture file name is appended to it.
                        DownloadUrl = " https://liveupdate.cn-mirror.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.global-mirror.example/autobios/product_pic/MB/" + imageName;
                    }

                    /// Download File
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = imageName;

                    // Skips downloading when the picture is already cached.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Three attempts at most; a failed attempt is logged and followed by a 100
                        // ms pause.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);

                                // Gives a successful download up to about 300 ms to appear on
                                // disk, checking every 100 ms.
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
                        // On the dispatcher thread, a cached file that loads makes the shapes
                        // visible. A file that fails to load is deleted, so the next check takes
                        // the bundled path.
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                // If loading throws, the error is logged and the cached file is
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
                        // Reached when no file was cached or when the catch above deleted it. A
                        // failed delete leaves the file in place, so the panel stays hidden.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                // If the bundled picture also fails to load, the empty catch
                                // leaves LayoutRoot hidden.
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
                        // Only the task that raised the overlay takes it down again.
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
                /// no image defined for device, show default image
                try
                {
                    // Set synchronously in the constructor. No background task or loading overlay
                    // is used on this path.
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
        /// Gives Path1 and Path_extend the style at In_StyleIndex and the RGB colour from the first
        /// three bytes of In_ColorValue. In_ColorValue needs at least three bytes. The method
        /// touches UI elements, so it must be called on the dispatcher thread.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Ignores every call until the picture sits in the cache folder.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }

            // Throws when the index is outside 0 to 8. A missing resource yields null and leaves
            // both shapes stopped with their old style.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            byte Alpha = 255;

            // All-zero RGB is drawn fully transparent. For example, {0,0,0} gives #00000000, while
            // {0,0,255} gives #FF0000FF.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                Alpha = 0;

            // Both Tags are set to Stop first; Start is restored only after a new style is set.
            Path_extend.Tag = "Stop";
            Path1.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            // The default entry gives white with no animation, still using the alpha computed from
            // the input.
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

            // Both shapes always take the same style and Tag, so they animate together.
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
