/*
 * Shows a board picture with three coloured shapes (Path1, Path_jrgb1, Path_jrgb2) over it and
 * drives their animation style and colour. LayoutRoot stays hidden until the constructor has
 * decided which image to show. The device's image name comes from
 * DataCenter.List_Device_Image_Define. A background task downloads the file into a ProgramData
 * cache with up to three attempts, then waits briefly for the file to appear on disk. On the UI
 * thread it then shows the downloaded picture with the shapes, or the packaged fallback without
 * them. SetStyleEffect works only once the cached file exists at the path that task stored.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;
using CS_CommonAPI;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7C02_1_B450.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C02_1_B450 : UserControl
    {
        /// <summary>
        /// The style last looked up by SetStyleEffect; it is null when the key is not found, and
        /// then the shapes keep their previous style.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// Pause in milliseconds between setting the shapes' Tag to "Stop" and giving them a new
        /// fill and style.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// In_StyleIndex indexes this array; for example index 4 looks up "Animation_Breathing",
        /// and index 11 ("Animations_Default") gets special handling in SetStyleEffect.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animation_Rainbow", "Animation_Breathing_cycle", "Animation_Flashing_cycle", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animation_CPUTemp", "Animation_Random", "Animation_MusicColor", "Animations_Default" };
        /// <summary>
        /// Set only by the background task. Until then the combined path is empty, File.Exists
        /// returns false, and SetStyleEffect returns early.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
        /// <summary>
        /// Both this and ShowAnimation make LayoutRoot visible, so whichever image wins also ends
        /// the initial hidden state.
        /// </summary>
        private void HiddenAnimation()
        {
            Path1.Visibility = Visibility.Hidden;
            Path_jrgb1.Visibility = Visibility.Hidden;
            Path_jrgb2.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }
        private void ShowAnimation()
        {
            Path1.Visibility = Visibility.Visible;
            Path_jrgb1.Visibility = Visibility.Visible;
            Path_jrgb2.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Device is matched against the first comma-separated field of each image definition
        /// record.
        /// </summary>
        public UC_Panel_7C02_1_B450(string Device)
        {
            InitializeComponent();

            // Hidden here so the layout is not seen before bg has its image. HiddenAnimation or
            // ShowAnimation shows it again.
            this.LayoutRoot.Visibility = Visibility.Hidden;

            var imageName = string.Empty;
            // Records read "device,MKT filter,image name". An empty filter matches any MKT, and
            // the first match wins; for example "X,,a.png" gives "a.png" for Device "X".
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; ++i)
            {
                var fields = DataCenter.List_Device_Image_Define[i].Split(',');
                if (fields[0].Equals(Device))
                {
                    if (fields[1] == "" || DataCenter.PlatformInfo.MKT.Contains(fields[1]))
                    {
                        imageName = fields[2];
                        break;
                    }
                }
            }
            // No match leaves the name empty, and the else branch applies the fallback at once.
            if (imageName != string.Empty)
            {
                // Downloading and waiting happen off the UI thread; all UI work goes back through
                // the dispatcher.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Read on the UI thread so that the overlay is hidden only by the panel
                    // that showed it.
                    var loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            (MainData.main_window.story).Begin();
                        }));
                    }

                    // The first host is used when either LCID equals 2052 or the home region is
                    // "CN"; otherwise the second host is used.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || (Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN"))
                    {
                        DownloadUrl = " https://images-cn.vendor.example/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://images.vendor.example/product_pic/MB/" + imageName;
                    }
                    // SavePath ends in a backslash, so SavePath + SaveName is the full file path,
                    // the same one SetStyleEffect checks.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    if (!System.IO.File.Exists(SavePath + SaveName))
                    {
                        // Up to three download attempts, each followed by a 100 ms pause. If all
                        // three fail, three failures are logged and the fallback is shown.
                        for (int x = 0; x < 3; ++x)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                // After a reported success, the file is checked up to three times,
                                // 100 ms apart. For example, missing on the first check and
                                // present on the second means one pause and one "wait image
                                // create: 1" log line.
                                for (int i = 0; i < 3; ++i)
                                {
                                    if (System.IO.File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (i + 1).ToString());
                                    }
                                }
                                // Leaves the retry loop after a reported success, whether or not
                                // the file has appeared yet.
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                            }
                            System.Threading.Thread.Sleep(100);
                        }
                    }

                    // Runs on the UI thread, which owns bg, the shapes and LayoutRoot.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // If decoding throws, the exception message is logged and the file is
                        // deleted. The next check then shows the fallback, and a later panel
                        // downloads the file again.
                        if (System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi3 = new BitmapImage();
                                bi3.BeginInit();
                                // OnLoad reads the whole file during EndInit, so the cached file
                                // is not held open.
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bi3.EndInit();

                                bg.Source = bi3;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { System.IO.File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Also reached after the block above deleted a file that could not be
                        // decoded.
                        if (!System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png", UriKind.Absolute);
                                bi3.EndInit();

                                bg.Source = bi3;
                                HiddenAnimation();
                            }
                            catch { }
                        }
                        // Only the task that showed the loading overlay stops and collapses it.
                        if (!loadingisRun)
                        {
                            (MainData.main_window.story).Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                });
            }
            else
            {
                // Without a matching record the fallback is shown synchronously; HiddenAnimation
                // also makes LayoutRoot visible again.
                try
                {
                    BitmapImage bi3 = new BitmapImage();
                    bi3.BeginInit();
                    bi3.CacheOption = BitmapCacheOption.OnLoad;
                    bi3.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png", UriKind.Absolute);
                    bi3.EndInit();

                    bg.Source = bi3;
                    HiddenAnimation();
                }
                catch { }
            }
        }
        /// <summary>
        /// Sets the same style and fill on all three shapes. In_ColorValue holds red, green and
        /// blue at indexes 0 to 2.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            if (!System.IO.File.Exists(SavePath + SaveName))
            {
                return;
            }
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            // Alpha is 0x00 only for pure black; for example (0,0,0) becomes fully transparent and
            // (0,0,1) stays opaque.
            byte value_Level = 0xFF;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                value_Level = 0x00;
            }
            // The Tags are set to "Stop" before the change and set back to "Start" only when a
            // style resource was found.
            Path_jrgb1.Tag = "Stop";
            Path_jrgb2.Tag = "Stop";
            Path1.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            // This entry uses the Animation_NoAnimation style and a fixed red fill, with
            // In_ColorValue deciding only the alpha.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                Path_jrgb1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value_Level, 0xFF, 0x00, 0x00));
                Path_jrgb2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value_Level, 0xFF, 0x00, 0x00));
                Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value_Level, 0xFF, 0x00, 0x00));
            }
            else
            {
                Path_jrgb1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value_Level, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_jrgb2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value_Level, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value_Level, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }
            // When no style was found, the previous styles stay on the shapes and their Tags
            // remain "Stop".
            if (StyleResource != null)
            {
                Path1.Style = StyleResource;
                Path_jrgb1.Style = StyleResource;
                Path_jrgb2.Style = StyleResource;

                Path_jrgb1.Tag = "Start";
                Path_jrgb2.Tag = "Start";
                Path1.Tag = "Start";
            }
        }
    }
}
