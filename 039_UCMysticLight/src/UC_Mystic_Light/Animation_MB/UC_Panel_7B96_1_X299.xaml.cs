/*
 * Shows a device-specific background image in bg. The constructor looks up the first entry in
 * DataCenter.List_Device_Image_Define that fits the device and market. If none fits, an embedded
 * default is shown immediately. Otherwise a background task downloads the image into a local cache
 * if it is missing, then queues the image load onto the UI thread. During this, the main window's
 * loading overlay is made visible, unless it was visible already.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B96_1_X299.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B96_1_X299 : UserControl
    {
        /// <summary>
        /// Carry the chosen URL and cache location from the worker task to the UI-thread callback;
        /// empty when no entry matched.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        public UC_Panel_7B96_1_X299(string Device)
        {
            this.InitializeComponent();
            string imageName = string.Empty;
            // Entries read "device,filter,image"; the filter must be empty or contained in
            // PlatformInfo.MKT. With Device "C", "C,,d.png" selects "d.png", while "C,MN,e.png"
            // needs MKT to contain "MN". The first fitting entry is kept.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] strarray = DataCenter.List_Device_Image_Define[i].Split(',');
                if (strarray[0].Equals(Device))
                {
                    if ((strarray[1] == "") || (DataCenter.PlatformInfo.MKT.Contains(strarray[1])))
                    {
                        imageName = strarray[2];
                        break;
                    }
                }

            }
            if (imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // The synchronous Invoke reports whether the overlay is already up;
                    // loadingisRun makes this task show and hide it only when it was not.
                    bool loadingisRun = System.Windows.Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(System.Windows.Visibility.Visible));
                    if (!loadingisRun)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                            MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // An LCID of 2052 in either setting, or region "CN", chooses the first server,
                    // and otherwise the second.
                    if ((DataCenter.PlatformInfo.OS_LCID == 2052) || (DataCenter.PlatformInfo.DisplayLCID == 2052) || (Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN"))
                    {
                        DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    }

                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Device Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // An existing file is taken as cached; only a missing one is downloaded, and
                    // both results are logged.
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
                    // Queued to the UI thread that owns bg, after the show-overlay callback, so
                    // the overlay is shown before this hides it.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                // OnLoad decodes and releases the file at EndInit, so an
                                // undecodable file can be deleted in the catch.
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                bi.EndInit();
                                bg.Source = bi;
                            }
                            catch
                            {
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Checked separately from the branch above, so both a failed download and
                        // a deleted bad file end with the embedded image; the download is retried
                        // on the next construction.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bi.EndInit();
                                bg.Source = bi;
                            }
                            catch
                            {
                            }
                        }
                        // The overlay is hidden only by the task that made it visible.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }));
                });
            }
            else
            {
                // Without a matching entry the embedded default is loaded at once, with no
                // download and no overlay.
                try
                {
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bi.EndInit();
                    bg.Source = bi;
                }
                catch
                {
                }
            }

        }
    }
}
