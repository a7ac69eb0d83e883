/*
 * Shows a board picture with one Path shape over it and applies an animation style to that shape.
 * The constructor picks the image name for the device from DataCenter.List_Device_Image_Define. A
 * background task then downloads the file into a ProgramData cache folder when it is not already
 * there. Back on the UI thread it loads the file into bg and shows Path, or it shows the packaged
 * fallback image and hides Path. SetStyleEffect does nothing until that task has set SavePath and
 * SaveName and the cached file exists.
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
    /// UC_Panel_7C01_1_H310M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C01_1_H310M : UserControl
    {
        /// <summary>
        /// The style last looked up by SetStyleEffect; it is null when the key is not found, and
        /// then Path keeps its previous style.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// Pause in milliseconds between setting Path.Tag to "Stop" and giving it a new fill and
        /// style.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// In_StyleIndex indexes these seven names, which are used as resource keys; indexes 4 and
        /// 6 both resolve to "Animation_NoAnimation".
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animation_Random", "Animation_NoAnimation" };
        /// <summary>
        /// Empty until the background task runs. File.Exists on the empty combined path returns
        /// false, so SetStyleEffect returns early before then.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        /// <summary>
        /// Used whenever the packaged fallback image is shown instead of the downloaded board
        /// picture.
        /// </summary>
        private void HiddenAnimation()
        {
            Path.Visibility = Visibility.Hidden;
        }
        private void ShowAnimation()
        {
            Path.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Device is compared with the first comma-separated field of each image definition record.
        /// </summary>
        public UC_Panel_7C01_1_H310M(string Device)
        {
            InitializeComponent();

            var imageName = string.Empty;
            // Records read "device,MKT filter,image name". An empty filter matches any MKT, and
            // the first match ends the search.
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

            // An empty name means no record matched, and the fallback image is applied
            // synchronously in the else branch.
            if (imageName != string.Empty)
            {
                // The network and disk work runs off the UI thread; UI elements are touched only
                // through the dispatcher.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Read on the UI thread, so that only the panel that showed the loading
                    // overlay hides it again.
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
                    // SavePath ends in a backslash, so SavePath + SaveName is the full path that
                    // SetStyleEffect also checks.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // An existing cached file is reused. A download failure is only logged, and
                    // the UI step below shows the fallback.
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
                    // Runs on the UI thread because bg and Path belong to it.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // If the cached file cannot be decoded, it is deleted so that the fallback
                        // branch below runs and a later panel downloads it again.
                        if (System.IO.File.Exists(SavePath + SaveName))
                        {
                            try {
                                BitmapImage bi3 = new BitmapImage();
                                bi3.BeginInit();
                                // OnLoad reads the file completely during EndInit, so the file is
                                // not kept open.
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bi3.EndInit();
                                bg.Source = bi3;
                                ShowAnimation();
                            } catch { try { System.IO.File.Delete(SavePath + SaveName); } catch { } }
                        }
                        // Also reached right after a failed load deleted the cached file.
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
                        // Only the task that showed the loading overlay hides it.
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
        /// Gives the single Path the style named by In_StyleIndex.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            if (!System.IO.File.Exists(SavePath + SaveName))
            {
                return;
            }
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            // The Tag goes to "Stop" before the change and back to "Start" only when the style was
            // found.
            Path.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            // The fill here is always opaque white, whatever colour the caller passes.
            Path.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));

            if (StyleResource != null)
            {
                Path.Style = StyleResource;
                Path.Tag = "Start";
            }
        }
    }
}
