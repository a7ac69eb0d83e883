/*
 * Chooses and shows a background picture for a device panel, then shows a warning for some system
 * products. The constructor finds the device in DataCenter.List_Device_Image_Define. With a match,
 * a background task shows the main window's loading overlay and fetches the image into a
 * ProgramData cache if it is not already there. It then hands off to the UI thread to load the
 * image, or a bundled picture if the file is missing or fails to decode. With no match, the
 * bundled picture is loaded at once.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7E06_4_Z790.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7E06_4_Z790 : UserControl
    {
        /// <summary>
        /// Written by the background task before it queues the UI callback that reads them, so the
        /// callback sees the final values.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        public UC_Panel_7E06_4_Z790(string Device)
        {
            InitializeComponent();

            string imageName = string.Empty;

            // Each entry is split on commas and read by position: field 0 is matched to Device,
            // field 1 is an optional filter and field 2 is the image name. The first entry that
            // qualifies wins. Example: for Device "A", the entry "A,,p.png" gives "p.png" at once.
            // The entry "A,k,q.png" is used only when PlatformInfo.MKT contains "k"; otherwise the
            // search goes on and imageName may stay empty.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] SearchArray = DataCenter.List_Device_Image_Define[i].Split(',');
                if (SearchArray[0].Equals(Device))
                {
                    if (SearchArray[1].Equals(""))
                    {
                        imageName = SearchArray[2];
                        break;
                    }
                    else
                    {
                        if (DataCenter.PlatformInfo.MKT.Contains(SearchArray[1]))
                        {
                            imageName = SearchArray[2];
                            break;
                        }
                    }
                }
            }


            if (imageName != string.Empty)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // The overlay is a UI element, so its visibility is read synchronously on the
                    // dispatcher. If it was already visible, other code owns it, and this control
                    // neither starts nor stops it.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // Picks the first host when either LCID equals 0x0804 or the home region is
                    // "CN", and the second host otherwise.
                    if (DataCenter.PlatformInfo.OS_LCID == 0x0804 || DataCenter.PlatformInfo.DisplayLCID == 0x0804 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Vendor Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // A cached file is reused without downloading. The download result is only
                    // logged, because the UI step below checks the disk itself.
                    if (System.IO.File.Exists(SavePath + SaveName))
                    {

                    }
                    else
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

                    // Queued without waiting, because bg and the overlay may only be touched on
                    // the UI thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi3 = new BitmapImage();
                                bi3.BeginInit();
                                // OnLoad reads the whole file during EndInit, so the file is not
                                // left open and can be deleted below.
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.UriSource = new System.Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bi3.EndInit();
                                bg.Source = bi3;
                            }
                            catch
                            {
                                // A cached file that will not decode is deleted. The next check
                                // then falls back to the bundled image, and a later panel
                                // downloads the file again. A failed delete is ignored.
                                try { System.IO.File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Deliberately not an else, so it covers both a download that produced no
                        // file and a file deleted just above.
                        if (!System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bi3.EndInit();
                                bg.Source = bi3;
                            }
                            catch { }
                        }

                        // Undoes the overlay only if this control showed it.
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
                // No matching entry: the bundled image is loaded synchronously, with no overlay
                // and no network use.
                try
                {
                    BitmapImage bi3 = new BitmapImage();
                    bi3.BeginInit();
                    bi3.CacheOption = BitmapCacheOption.OnLoad;
                    bi3.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bi3.EndInit();
                    bg.Source = bi3;
                }
                catch { }
            }

            try
            {
                // ShowWarning becomes visible only on an exact match with one of the listed
                // product strings. Any exception in the read or the comparisons is swallowed, and
                // the warning keeps its previous visibility.
                string board_string = MainData.GetRegKey("LED", "App.System_Product");
                if (board_string.Equals("Desktop MAG H610 Infinite S3") ||
                     board_string.Equals("Desktop MPG Z690 Infinite X2") ||
                     board_string.Equals("Desktop MAG H610 Infinite S3 13") ||
                     board_string.Equals("Desktop MAG H610 Infinite S3 13E") ||
                     board_string.Equals("Desktop MPG Z790 Infinite X2") ||
                     board_string.Equals("Desktop MAG H610 Infinite S3 14")||
                     board_string.Equals("Desktop MAG H610 Codex 6 13")||
                     board_string.Equals("Desktop MAG H610 Codex 6 14"))
                {
                    ShowWarning.Visibility = Visibility.Visible;
                }
            }
            catch { }

        }
    }
}
