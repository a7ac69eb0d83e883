/*
 * Shows a background picture for the panel of the given device and, on some systems, a warning
 * element. The constructor finds the device's picture name in the shared image list. When a name
 * is found, a background task shows the main window's loading overlay if it is not already up. It
 * then downloads the picture into a local cache folder unless it is already there, and returns to
 * the UI thread to load the cached file or a packaged default picture. When no name is found, the
 * default picture is set at once. A registry product name then decides whether ShowWarning is made
 * visible.
 */
using CS_CommonAPI;
using static UC_Mystic_Light.MainData;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using Windows.Data.Json;
using Windows.Globalization;
using Windows.Security.Cryptography;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D25_1_Z690.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D25_1_Z690 : UserControl
    {
        /// <summary>
        /// Remote address of the picture, built on the background task from the matched image name
        /// and a mirror choice.
        /// </summary>
        private string DownloadUrl = string.Empty;

        /// <summary>
        /// Local cache folder; SavePath + SaveName is the full path that is checked, downloaded to,
        /// loaded and deleted.
        /// </summary>
        private string SavePath = string.Empty;

        private string SaveName = string.Empty;

        public UC_Panel_7D25_1_Z690(string Device)
        {
            InitializeComponent();

            string ImageName = string.Empty;

            // Takes the first list entry whose first field equals Device and whose second field is
            // empty or is contained in MKT; its third field is the picture name. Example: Device
            // "A" and entry "A,,a.png" give "a.png", because the empty second field matches on any
            // system.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] TmpDeviceInfo = DataCenter.List_Device_Image_Define[i].Split(new char[2]
                {
                    ',',
                    ','
                });
                if (TmpDeviceInfo[0].Equals(Device) && (TmpDeviceInfo[1] == "" || DataCenter.PlatformInfo.MKT.Contains(TmpDeviceInfo[1])))
                {
                    ImageName = TmpDeviceInfo[2];
                    break;
                }
            }
            // An empty name means no entry matched, so the else branch sets the packaged default
            // without a download or a loading overlay.
            if (ImageName != string.Empty)
            {
                // The existence check and the download run off the UI thread so the window stays
                // responsive while the file is fetched.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Invoke waits for the answer. loadingisRun records whether another caller had
                    // already shown the overlay, and that decides who hides it at the end.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (loadingisRun == false)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    // Picks the cn mirror when either LCID equals 0x804 or the home region is
                    // "CN", and the other host in every other case.
                    if (DataCenter.PlatformInfo.OS_LCID == 0x804 || DataCenter.PlatformInfo.DisplayLCID == 0x804 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://cn.downloads.example/product_pic/MB/" + ImageName;
                    }
                    else
                    {
                        DownloadUrl = " https://downloads.example/product_pic/MB/" + ImageName;
                  }
                    

                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = ImageName;
                    // A cached file is reused, so only the first panel for a picture has to
                    // download it.
                    if (System.IO.File.Exists(SavePath + SaveName) == false)
                    {
                        // The result is only logged. In both cases the UI step below checks again
                        // whether the file exists.
                        if (C_Web.Download(DownloadUrl, SavePath, SaveName) == true)
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }

                    // bg and the overlay are UI elements, so the load and the cleanup are queued
                    // on the dispatcher.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (System.IO.File.Exists(SavePath + SaveName) == true)
                        {
                            try
                            {
                                var img = new BitmapImage();
                                img.BeginInit();
                                // OnLoad reads the whole file during EndInit, so the file is not
                                // held open afterwards and can be deleted or replaced.
                                img.CacheOption = BitmapCacheOption.OnLoad;
                                img.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                img.EndInit();
                                this.bg.Source = img;
                            }
                            catch
                            {
                                // A file that fails to decode is deleted, so the check below falls
                                // back to the default and a later panel downloads it again.
                                try { System.IO.File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This covers both a download that failed and a file that was just deleted
                        // above.
                        if (System.IO.File.Exists(SavePath + SaveName) == false)
                        {
                            try
                            {
                                var img = new BitmapImage();
                                img.BeginInit();
                                img.CacheOption = BitmapCacheOption.OnLoad;
                                img.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                img.EndInit();
                                this.bg.Source = img;
                            }
                            catch
                            {

                            }
                        }

                        // Only the task that showed the overlay stops the animation and hides it,
                        // so an overlay started elsewhere stays up.
                        if (loadingisRun == false)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                });
            }
            else
            {
                // Sets the default picture directly, since the constructor is already on the UI
                // thread.
                try
                {
                    var img = new BitmapImage();
                    img.BeginInit();
                    img.CacheOption = BitmapCacheOption.OnLoad;
                    img.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    img.EndInit();
                    this.bg.Source = img;
                }
                catch
                {

                }
            }

            try
            {
                // The warning is shown only when the product name equals one of the listed strings
                // exactly.
                string Device_Project = MainData.GetRegKey("LED", "App.System_Product");
                if (Device_Project.Equals("Desktop MAG H610 Infinite S3")
                    || Device_Project.Equals("Desktop MPG Z690 Infinite X2")
                    || Device_Project.Equals("Desktop MAG H610 Infinite S3 13")
                    || Device_Project.Equals("Desktop MAG H610 Infinite S3 13E")
                    || Device_Project.Equals("Desktop MPG Z790 Infinite X2")
                    || Device_Project.Equals("Desktop MAG H610 Infinite S3 14")
                    || Device_Project.Equals("Desktop MAG H610 Codex 6 13")
                    || Device_Project.Equals("Desktop MAG H610 Codex 6 14"))
                {
                    this.ShowWarning.Visibility = Visibility.Visible;
                }
            }
            catch
            {

            }
        }
    }
}
