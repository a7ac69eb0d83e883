/*
 * Finds the device's image name in a comma-separated definition list, where each entry holds a
 * device, an optional filter on the platform's MKT string, and a file name. On a match, a
 * background task shows the shared loading overlay unless it is already visible, picks a download
 * host by locale and region, and downloads the image into a cache folder under ProgramData if it
 * is not there yet. It then goes back to the UI thread to load the image into bg. A cached file
 * that fails to decode is deleted, and the packaged default image is used instead. The three
 * fields are written by the task and read later by the UI callback that the task queues.
 */
using CS_CommonAPI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;
using System.IO;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7C39_1_B365M : UserControl
    {
        /// <summary>
        /// These stay empty until the background task sets them, and they are read only in the
        /// dispatcher callback that the task queues after setting them.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        public UC_Panel_7C39_1_B365M(string Device)
        {
            InitializeComponent();

            string imageName = string.Empty;

            /* permitted to load image from define*/
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // An entry needs at least three fields: device, filter, image name.
                string[] deviceinfo = DataCenter.List_Device_Image_Define[i].Split(',');

                if (deviceinfo[0].Equals(Device))
                {
                    // An empty filter matches any platform; otherwise it is a substring test, so
                    // filter "AB" matches MKT "XABY". The first qualifying entry wins.
                    if (deviceinfo[1] == string.Empty || DataCenter.PlatformInfo.MKT.Contains(deviceinfo[1]))
                    {
                        imageName = deviceinfo[2];
                        break;
                    }
                }
            }

            // An empty name means no entry qualified, so the default image is loaded synchronously
            // below.
            if (imageName != string.Empty)
            {
                /* Use the thread to prevent it from getting stuck */
                Task.Factory.StartNew(() =>
                {
                    // Invoke blocks until the UI thread answers, and it records whether someone
                    // else already showed the overlay, so this control only hides an overlay it
                    // showed itself.
                    bool loadingisRun = (bool)Application.Current.Dispatcher.Invoke(new Func<bool>(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)));

                    if (!loadingisRun)
                    {
                        /* Loading UI Display */
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    /* Initializing Download Paths and File Names */
                    if (DataCenter.PlatformInfo.OS_LCID == 0x804 || DataCenter.PlatformInfo.DisplayLCID == 0x804 || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        // This host is chosen when either LCID equals 0x804 or the home region is
                        // "CN"; otherwise the host below is used.
                        DownloadUrl = @" https://liveupdate.pelravel.cn/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = @" https://liveupdate.pelravel.com/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    // Path_ProgramData is concatenated directly, so it must already end with a
                    // separator.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;

                    // An existing file serves as the cache. A failed download is only logged,
                    // because the UI callback falls back to the default image when the file is
                    // missing.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog(@"Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog(@"Download Image Fail: " + SavePath + SaveName);
                        }
                    }

                    /* Set image file */
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        /* Check image file exists */
                        if (File.Exists(SavePath + SaveName))
                        {
                            // If the cached file cannot be decoded, it is deleted so that a later
                            // construction downloads it again, and the check below shows the
                            // default image this time.
                            try
                            {
                                BitmapImage bmi = new BitmapImage();
                                bmi.BeginInit();
                                // OnLoad reads the whole file during EndInit and releases it,
                                // which lets the delete in the catch succeed.
                                bmi.CacheOption = BitmapCacheOption.OnLoad;
                                bmi.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                bmi.EndInit();
                                bg.Source = bmi;
                            }
                            catch
                            {
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // The file is checked again after a possible delete, so this covers both a
                        // failed download and a corrupt file.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bmi = new BitmapImage();
                                bmi.BeginInit();
                                bmi.CacheOption = BitmapCacheOption.OnLoad;
                                bmi.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bmi.EndInit();
                                bg.Source = bmi;
                            }
                            catch { }
                        }

                        /* If loading is run, it will not be closed */
                        if (!loadingisRun)
                        {
                            /* Loading UI Hide */
                            MainData.main_window.story.Stop();
                            // This runs only when the overlay was hidden at the start, leaving an
                            // overlay someone else showed untouched.
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden;
                        }
                    }));
                });
            }
            else
            {
                /* Load default image */
                try
                {
                    BitmapImage bmi = new BitmapImage();
                    bmi.BeginInit();
                    bmi.CacheOption = BitmapCacheOption.OnLoad;
                    bmi.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bmi.EndInit();
                    bg.Source = bmi;
                }
                catch { }
            }
        }
    }
}
