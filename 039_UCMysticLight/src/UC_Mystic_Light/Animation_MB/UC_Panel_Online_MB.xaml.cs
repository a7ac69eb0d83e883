/*
 * Picks and shows the motherboard picture for a device name on the bg image. The constructor maps
 * the device through DataCenter.List_Device_Image_Define. With no match it loads the built-in
 * picture at once. Otherwise a background task fetches the mapped file into a ProgramData cache if
 * it is absent, then hands off to the UI dispatcher, which loads the cached file or falls back to
 * the built-in one. The three fields carry the address, folder and file name from the task into
 * that dispatcher callback. The main window's loading overlay is shown and hidden around this work
 * only when it was not already visible.
 */
namespace UC_Mystic_Light.Animation_MB
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using System.Threading;
    using System.Threading.Tasks;
    using static UC_Mystic_Light.MainData;
    using CS_CommonAPI;
    using DataCenter = UC_Mystic_Light.DataCenter;
    using Windows.System.UserProfile;
    using System.IO.Compression;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.Remoting;

    using System.Windows.Media.Imaging;
    using Microsoft.Win32;

    public partial class UC_Panel_Online_MB : UserControl 
    {
        /// <summary>
        /// Only the background task sets and reads this; it is rebuilt on every construction that
        /// finds a table match.
        /// </summary>
        private string DownloadUrl = string.Empty;
        /// <summary>
        /// SavePath + SaveName is the cache file that is checked, downloaded, loaded and, on a
        /// decode failure, deleted. The task sets both before it queues the dispatcher callback, so
        /// the callback sees their final values.
        /// </summary>
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
        /// <summary>
        /// Chooses the motherboard picture for Device. It downloads the picture once, caches it
        /// under ProgramData, and otherwise uses the built-in pelravel-MB picture.
        /// </summary>
        public UC_Panel_Online_MB(string Device)
        {
            this.InitializeComponent();
            string Name = string.Empty;

            // Each entry is a comma list of device, optional market filter and file name. The
            // first entry wins if its device equals Device and its filter is empty or a substring
            // of PlatformInfo.MKT. For example, "D,AB,x.png" with MKT "XABY" gives Name "x.png". A
            // matching entry needs at least three fields, or the indexing throws.
            for (int k = 0; k < DataCenter.List_Device_Image_Define.Count; k++)
            {
                string[] temp = DataCenter.List_Device_Image_Define[k].Split(',');
                if (temp[0].Equals(Device))
                {
                    if (temp[1] == "" || DataCenter.PlatformInfo.MKT.Contains(temp[1]))
                    {
                        Name = temp[2];
                        break;
                    }
                }
            }
            if (Name != string.Empty)
            {
                // Runs the download and its waits off the UI thread, and every UI access inside
                // goes through Application.Current.Dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // Invoke blocks until the UI thread reports whether the overlay is already up.
                    // If it is, this task leaves the overlay alone and neither starts nor stops
                    // it.
                    bool _bIsLoadingRuning = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!_bIsLoadingRuning)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {

                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();

                        }));
                    }
                    // Picks the download host from the OS or display LCID or the home region;
                    // either way the table's file name is appended.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + Name;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + Name;
                    }
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = Name;
                    // Downloads only when no cached copy exists, so a picture fetched once is
                    // reused by later instances.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Makes up to three attempts, 100 ms apart after each failure. If all
                        // three fail, nothing is cached and the callback falls back to the
                        // built-in picture.
                        for (int k = 0; k < 3; k++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                // After a reported success, polls up to three times at 100 ms for
                                // the file to appear, then moves on whether or not it did.
                                for (int z = 0; z < 3; z++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (z + 1).ToString() + "");
                                    }

                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                                Thread.Sleep(100);
                            }
                        }
                    }

                    // bg belongs to the UI thread, so loading and the overlay teardown are queued
                    // there, and BeginInvoke returns without waiting.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                System.Windows.Media.Imaging.BitmapImage logo = new System.Windows.Media.Imaging.BitmapImage();
                                logo.BeginInit();
                                // OnLoad reads the whole file during EndInit, so the file is not
                                // held afterwards and the catch below can delete it.
                                logo.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                                logo.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));

                                logo.EndInit();

                                bg.Source = logo;
                            }
                            catch(Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: "+ ex.Message + "");
                                // A cached file that cannot be decoded is removed so the next
                                // construction downloads it again; errors from the delete are
                                // ignored.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is a fresh check rather than an else, so a file deleted just above
                        // also gets the built-in picture.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                System.Windows.Media.Imaging.BitmapImage logo = new System.Windows.Media.Imaging.BitmapImage();
                                logo.BeginInit();
                                logo.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                                logo.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/" + "MiddleZone/Style_Button_MB/pelravel-MB"
                                    + ".png");

                                logo.EndInit();
                                bg.Source = logo;
                            }
                            catch
                            {

                            }
                        }
                        // Closes the overlay only if this task opened it.
                        if (!_bIsLoadingRuning)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                });
            }
            else
            {
                // With no table match, the built-in picture loads synchronously in the constructor
                // with no task or overlay, and load errors are swallowed.
                try
                {
                    System.Windows.Media.Imaging.BitmapImage logo = new System.Windows.Media.Imaging.BitmapImage();
                    logo.BeginInit();
                    logo.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    logo.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/" + "MiddleZone/Style_Button_MB/pelravel-MB"
                        + ".png");

                    logo.EndInit();
                    bg.Source = logo;
                }
                catch
                {

                }
            }
            
        }

            
    }
}
