/*
 * Builds the mainboard preview panel and picks its background picture from a device-to-image
 * table. The constructor finds an image name for the given device; with none, it loads a picture
 * bundled with the application at once. With a name, it starts a background task. That task raises
 * the main window's loading overlay unless the overlay is already visible, and downloads the image
 * into a local folder when no copy exists there. It then marshals back to the UI thread to load
 * the file, falling back to the bundled picture, and hides the overlay it raised.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
using System.IO;
using System.Drawing;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_MB : UserControl
    {

        /// <summary>
        /// These three fields are written on the background task and read by the UI-thread
        /// callback. That callback is queued after the writes, so it sees the final values.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        public UC_Panel_MB(string Device)
        {
            InitializeComponent();

            #region 動態載入mainboard圖示
            // image change
            string imageName = string.Empty;
            // Each entry is split on commas and read as device, filter and image name. The first
            // entry whose device matches and whose filter is empty or found by
            // PlatformInfo.MKT.Contains wins. For example, "D1,,img.png" splits to
            // ["D1","","img.png"] and matches device "D1" on any platform. A matching entry must
            // have at least three fields.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] ImageMkt = DataCenter.List_Device_Image_Define[i].Split(',');
                if (ImageMkt[0].Equals(Device))
                {
                    if (ImageMkt[1] == "" || DataCenter.PlatformInfo.MKT.Contains(ImageMkt[1]))
                    {
                        imageName = ImageMkt[2];
                        break;
                    }
                }
            }

            if (imageName != string.Empty)
            {
                // Network and file work runs off the UI thread; each UI access inside goes through
                // the application dispatcher.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Reads a UI element through the dispatcher. Its result decides whether this
                    // panel owns showing and later hiding the loading overlay, so an overlay that
                    // is already running is left alone.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));

                    if (!loadingisRun)
                    {
                        // BeginInvoke only queues the overlay, so the download below starts
                        // without waiting for the overlay to appear.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // 下載圖片
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;

                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    }
                    // The cache folder is under the program data path and is the same for every
                    // device, so images are kept apart only by file name.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;

                    // Acts as a local cache: an existing file is never downloaded again, so a
                    // stale file stays until it is deleted. A corrupt one is deleted below.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // A failed download is only logged. The UI step then finds no file and
                        // shows the bundled picture.
                        if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }

                    // 顯示圖片
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // With OnLoad, EndInit reads the whole file into memory, so the file is
                        // not held open afterwards and the catch below can delete it.
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                var bmp = new System.Windows.Media.Imaging.BitmapImage();
                                bmp.BeginInit();
                                bmp.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                                bmp.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bmp.EndInit();
                                bg.Source = bmp;
                            }
                            catch
                            {
                                // A file that fails to decode is deleted. The check below then
                                // passes and shows the bundled picture, and the next construction
                                // tries a fresh download.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                var bmp = new System.Windows.Media.Imaging.BitmapImage();
                                bmp.BeginInit();
                                bmp.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                                bmp.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bmp.EndInit();
                                bg.Source = bmp;
                            }
                            catch { }
                        }

                        // Only the panel that raised the overlay hides it, so the show and hide
                        // calls stay paired.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        }

                    }));
                });
            }
            else
            {
                // Without a matching table entry, nothing is downloaded and no overlay is shown.
                try
                {
                    var bmp = new System.Windows.Media.Imaging.BitmapImage();
                    bmp.BeginInit();
                    bmp.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    bmp.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bmp.EndInit();
                    bg.Source = bmp;
                }
                catch { }
            }
            #endregion

        }




    }
}
