/*
 * Sets this control's background picture by matching the device string against comma-separated
 * image definitions. When a definition names an image, a background task shows the shared loading
 * overlay if it is not already visible. The task then downloads the image into a local cache
 * folder, but only if the file is missing. Finally it posts back to the UI thread to load the
 * image, falling back to a packaged default picture and hiding the overlay only if it showed it.
 * With no match, the default picture is set directly in the constructor.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;
using CS_CommonAPI;
using System.Net.NetworkInformation;
using Windows.System.UserProfile;


namespace UC_Mystic_Light.Animation_MB
{    
    public partial class UC_Panel_7C67_1_B365M : UserControl
    {
        /// <summary>
        /// These three are set by the background task before it queues the UI callback, which then
        /// reads them to build the file path.
        /// </summary>
        private string DownloadUrl= string.Empty;
        private string SavePath= string.Empty;
        private string SaveName = string.Empty;
        public UC_Panel_7C67_1_B365M(string Device)
        {

            InitializeComponent();

            string imageName = string.Empty;
            // Each definition is split into device, market filter and image file. The first entry
            // whose device equals the argument and whose filter is empty or contained in the
            // platform MKT string wins. For example, "D,,p.png" selects p.png for device "D" in
            // any market.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] Data = DataCenter.List_Device_Image_Define[i].Split(',');
                if (Data[0].Equals(Device))
                {
                    if (Data[1] == "" || DataCenter.PlatformInfo.MKT.Contains(Data[1]))
                    {
                        imageName = Data[2];
                        break;
                    }
                }
            }

            if (imageName != string.Empty)
            {
               
                Task.Factory.StartNew(() => {
                    // Visibility is read synchronously on the UI thread. Remembering whether the
                    // overlay was already running lets this control stop only an overlay it
                    // started itself.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke<bool>(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));

                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();


                        }));
                    }



                    // Picks one of two download hosts: the first when either LCID is 2052 or the
                    // home region is "CN", the second otherwise. The image name is appended in
                    // both cases.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = @" https://liveupdate-cn.example/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = @" https://liveupdate.example/autobios/pelravel_product_pic/MB/" + imageName;
                    }

                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // A cached file is reused without downloading. The download result is only
                    // logged, and the existence checks in the callback decide what is shown.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        bool result = C_Web.Download(DownloadUrl, SavePath, SaveName);
                        if (result)
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        else
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                    }

                    //SetImage
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                // OnLoad decodes the whole file during EndInit, so the file is not
                                // held open afterwards.
                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;   // ← 關鍵
                                bitmap.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bitmap.EndInit();
                                bg.Source = bitmap;
                            }
                            catch
                            {
                                // A file that fails to load is deleted so the next check falls
                                // back to the default picture, and a later construction downloads
                                // it again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This runs when the file was never downloaded and also when it was just
                        // deleted above.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;   // ← 關鍵
                                bitmap.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitmap.EndInit();
                                bg.Source = bitmap;
                            }
                            catch { }
                        }

                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden;
                        }
                    }));
                });

                // Returning skips the immediate default assignment below; the picture arrives
                // later through the dispatcher.
                return;
            }

            // No definition matched, so the packaged default is set right away on the constructing
            // thread.
            try
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;   // ← 關鍵
                bitmap.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                bitmap.EndInit();
                bg.Source = bitmap;
            }
            catch { }
        }
    }
}
