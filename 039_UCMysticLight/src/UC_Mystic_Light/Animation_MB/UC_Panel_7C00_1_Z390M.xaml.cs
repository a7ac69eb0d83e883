/*
 * Shows a board picture with three coloured shapes (JRGB1, JRGB2, MysticLight) drawn over it, and
 * drives their animation style and colour. The constructor finds the image file name for the given
 * device in DataCenter.List_Device_Image_Define. A background task then downloads that file into a
 * ProgramData cache folder if it is not there yet. Back on the UI thread it puts the image into bg
 * and shows the shapes. If no file can be loaded, it uses the packaged fallback image and hides
 * the shapes. SetStyleEffect works only once that task has set SavePath and SaveName and the
 * cached file exists.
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
    /// UC_Panel_7C00_1_Z390M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C00_1_Z390M : UserControl
    {
        /// <summary>
        /// The style last looked up by SetStyleEffect; it is null when the resource key is not
        /// found, and then the shapes keep their previous style.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// Pause in milliseconds between setting the shapes' Tag to "Stop" and giving them a new
        /// fill and style.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// In_StyleIndex indexes this array, and the chosen name is used as a resource key; for
        /// example index 1 looks up "Animation_Rainbow", and index 11 ("Animations_Default") is
        /// handled as a special case in SetStyleEffect.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animation_Rainbow", "Animation_Breathing_cycle", "Animation_Flashing_cycle", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animation_CPUTemp", "Animation_Random", "Animation_MusicColor", "Animations_Default" };
        /// <summary>
        /// These three fields are written only by the background task in the constructor, so they
        /// stay empty until it runs. File.Exists on the empty combined path returns false, which
        /// keeps SetStyleEffect inert until then.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        /// <summary>
        /// Used wherever the packaged fallback image is shown, because the shapes are placed for
        /// the downloaded board picture.
        /// </summary>
        private void HiddenAnimation()
        {
            JRGB1.Visibility = Visibility.Hidden;
            JRGB2.Visibility = Visibility.Hidden;
            MysticLight.Visibility = Visibility.Hidden;
        }
        private void ShowAnimation()
        {
            JRGB1.Visibility = Visibility.Visible;
            JRGB2.Visibility = Visibility.Visible;
            MysticLight.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Device is matched against the first comma-separated field of each image definition
        /// record.
        /// </summary>
        public UC_Panel_7C00_1_Z390M(string Device)
        {
            InitializeComponent();

            var imageName = string.Empty;
            // Each record is "device,MKT filter,image name". An empty filter matches any MKT, and
            // the first matching record wins; for example "X,,a.png" gives "a.png" for Device "X"
            // whatever MKT holds.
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
            // An empty name means no record matched, so the else branch shows the fallback image
            // at once and never sets SavePath.
            if (imageName != string.Empty)
            {
                // The lookup and download run off the UI thread; every touch of UI elements is
                // marshalled back through the dispatcher.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Read on the UI thread through the dispatcher. It records whether the loading overlay was
                    // already up, so only the panel that raised it takes it down again.
                    var loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            (MainData.main_window.story).Begin();
                        }));
                    }
                    // The first host is chosen when either the OS or the display LCID equals 2052
                    // or the home region is "CN"; otherwise the second host is used.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || (Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN"))
                    {
                        DownloadUrl = " https://images-cn.vendor.example/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://images.vendor.example/product_pic/MB/" + imageName;
                    }
                    // SavePath ends in a backslash, so SavePath + SaveName is the full file path;
                    // SetStyleEffect checks the same concatenation.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // A cached file is reused without being downloaded again. A failed download is
                    // only logged, and the UI step below then falls back to the packaged image.
                    if (!System.IO.File.Exists(SavePath + SaveName))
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
                    // Image loading and the visibility changes must run on the UI thread that owns
                    // bg and the shapes.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // If decoding the cached file throws, the file is deleted, so the next
                        // check falls through to the fallback and a later panel downloads it
                        // again.
                        if (System.IO.File.Exists(SavePath + SaveName))
                        {
                            try {
                                BitmapImage bi3 = new BitmapImage();
                                bi3.BeginInit();
                                // With OnLoad the whole file is read during EndInit, so the cached
                                // file is not kept open afterwards.
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bi3.EndInit();
                                bg.Source = bi3;
                                ShowAnimation();
                            } catch { try { System.IO.File.Delete(SavePath + SaveName); } catch { } }
                        }
                        // Also reached after a load failure deleted the file in the block above.
                        if (!System.IO.File.Exists(SavePath + SaveName))
                        {
                            try {
                                BitmapImage bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png", UriKind.Absolute);
                                bi3.EndInit();
                                bg.Source = bi3;
                                HiddenAnimation();
                            } catch { }
                        }
                        // Only the task that raised the loading overlay stops its storyboard and
                        // collapses it.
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
                // No matching record: the fallback image is applied synchronously in the
                // constructor.
                try {
                    BitmapImage bi3 = new BitmapImage();
                    bi3.BeginInit();
                    bi3.CacheOption = BitmapCacheOption.OnLoad;
                    bi3.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png", UriKind.Absolute);
                    bi3.EndInit();
                    bg.Source = bi3;
                    HiddenAnimation();
                } catch { }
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
            // Pure black turns into full transparency: (0,0,0) gives alpha 0x00, while any other
            // colour, such as (10,0,0), gives alpha 0xFF.
            byte value_Level = 0xFF;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                value_Level = 0x00;
            }
            // The Tags are set to "Stop" before the fill and style change. They are set back to
            // "Start" only when a style resource was found.
            MysticLight.Tag = "Stop";
            JRGB1.Tag = "Stop";
            JRGB2.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            // This entry uses the Animation_NoAnimation style and a fixed red fill. In_ColorValue
            // only decides the alpha, so (0,0,0) here gives a transparent red.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                MysticLight.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value_Level, 0xFF, 0x00, 0x00));
                JRGB1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value_Level, 0xFF, 0x00, 0x00));
                JRGB2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value_Level, 0xFF, 0x00, 0x00));
            }
            else
            {
                MysticLight.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value_Level, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                JRGB1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value_Level, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                JRGB2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value_Level, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }
            if (StyleResource != null)
            {
                MysticLight.Style = StyleResource;
                JRGB1.Style = StyleResource;
                JRGB2.Style = StyleResource;

                MysticLight.Tag = "Start";
                JRGB1.Tag = "Start";
                JRGB2.Tag = "Start";
            }
        }
    }
}
