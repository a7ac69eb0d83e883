/*
 * Sets this control's background to a per-device board image. The constructor finds the device in
 * comma-separated define entries (device, market filter, file name). On a match, a background task
 * downloads the file into a local cache folder if it is absent. Then, on the UI thread, it loads
 * the file, or an embedded default image if the file is missing or fails to decode. The main
 * window's loading overlay is shown for this work only if it was not already visible, and only
 * then hidden again.
 */
using CS_CommonAPI;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.IO;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7A94_2.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7A94_2 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set by the background task and read afterwards by the dispatcher callback; together they
        /// form the cache file path.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        public UC_Panel_7A94_2(string Device)
        {
            InitializeComponent();

            string imageName = string.Empty;
            // The first entry that matches both the device and the market filter wins; each
            // matching entry is read up to its third field.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] Devices = DataCenter.List_Device_Image_Define[i].Split(',');
                if (Devices[0].Equals(Device))
                {
                    // An empty market field matches every platform. For example, "X,,a.png"
                    // applies to any market, while "X,EU,a.png" applies only when MKT contains
                    // "EU".
                    if (Devices[1] == string.Empty || DataCenter.PlatformInfo.MKT.Contains(Devices[1]))
                    {
                        imageName = Devices[2];
                        break;
                    }
                }
            }

            //Search Device image in Define
            if (imageName != string.Empty)
            {
                // The overlay state is captured before the task starts, so this control stops and
                // hides the overlay only if it showed it, leaving an overlay started elsewhere
                // untouched.
                bool loadingisRun = MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible);

                Task.Factory.StartNew(() => {
                    if (!loadingisRun)
                    {
                        // UI elements may only be touched on the dispatcher thread, so the overlay
                        // is shown through BeginInvoke rather than directly from the task.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    //Prepare Parameter
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 ||
                        Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        // The first host is chosen when either language ID equals 2052 or the home
                        // region is "CN"; otherwise the second host is used.
                        DownloadUrl = @" https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = @" https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }

                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"MSI Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;

                    //Load Device Image
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // The download is attempted only when no cached copy exists, so a file
                        // saved once is reused on later constructions; both outcomes are written
                        // to the error log.
                        if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The file is checked again here because the download may have failed.
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                // OnLoad reads the whole file during EndInit, so the file stays
                                // unlocked and the Delete in the catch block can remove it.
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                bitmap.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bitmap.EndInit();
                                bg.Source = bitmap;
                            }
                            catch
                            {
                                // A file that cannot be decoded is removed, so the next check
                                // falls through to the default image and the next run downloads it
                                // again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This covers a failed download and a file just deleted above.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitmapImage.EndInit();
                                bg.Source = bitmapImage;
                            }
                            catch { }
                        }

                        // The overlay is stopped only here, after the image is set, because the
                        // callback runs after the download has finished.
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
                // With no matching define entry, no download is attempted and the embedded default
                // image is loaded synchronously.
                try
                {
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmapImage.EndInit();
                    bg.Source = bitmapImage;
                }
                catch { }
            }
        }
    }
}
