/*
 * Shows a board picture chosen for the given device. The constructor looks up the device's image
 * name; on a match, a background task shows the main window's loading indicator, downloads the
 * image once into a ProgramData folder if it is not cached, then loads it into bg on the UI
 * thread. An image that fails to load is deleted and replaced by a bundled fallback, which is also
 * used when no entry matches.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7E25_1_MH_Z790.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7E25_1_MH_Z790 : UserControl
    {
        /// <summary>
        /// Device is matched against the first comma-separated field of each image definition
        /// entry.
        /// </summary>
        public UC_Panel_7E25_1_MH_Z790(string Device)
        {
            InitializeComponent();
            string imageName = string.Empty;
            // The first entry with a matching device and a second field that is empty or contained
            // in PlatformInfo.MKT supplies the image name in its third field; for example,
            // "D,,a.png" matches device D in any market.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] list = DataCenter.List_Device_Image_Define[i].Split(',');
                if (list[0].Equals(Device))
                {
                    if (list[1] == "" || DataCenter.PlatformInfo.MKT.Contains(list[1]))
                    {
                        imageName = list[2];
                        break;
                    }
                }
            }
            if (imageName != string.Empty)
            {
                // Runs off the UI thread; controls are touched only through the dispatcher.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Invoke waits for the UI thread, so loadingisRun shows whether the indicator
                    // was already up; only a task that showed it hides it later.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        // 執行顯示Loading
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    // The alternate host is chosen when either LCID equals 2052 or the home region
                    // is "CN".
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 ||
                        Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    }
                    // SavePath ends in a backslash, so SavePath + SaveName forms the full file
                    // name.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"MSI Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // A single download attempt is made, and only when no cached copy exists.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }
                    // Queued after the show request above, so the indicator is hidden after it was
                    // shown.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                // OnLoad decodes the file during EndInit and releases it, allowing
                                // the delete in the catch.
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                bi.EndInit();
                                bg.Source = bi;
                            }
                            catch
                            {
                                // An undecodable file is removed so the fallback below is used and
                                // the next construction downloads it again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Covers both a failed download and a file deleted by the catch above.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bi.EndInit();
                                bg.Source = bi;
                            }
                            catch { }
                        }
                        // Hides the indicator only if this task showed it.
                        if (!loadingisRun)
                        {
                            // 執行隱藏Loading
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                });
            }
            else
            {
                // With no definition entry for this device, the bundled image is loaded
                // synchronously on the calling thread.
                try
                {
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bi.EndInit();
                    bg.Source = bi;
                }
                catch { }
            }
        }

        /// <summary>
        /// Set by the background task; SavePath and SaveName are read again on the UI thread to
        /// locate the cached file.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
    }
}
