/*
 * Shows a board preview whose background picture depends on the device, with one Path_extend shape
 * that carries the lighting style. The constructor looks up the device's image name in
 * DataCenter.List_Device_Image_Define. On a match a pool task fetches the image into a local
 * folder when absent, trying up to three times. On the UI thread it then loads that file and shows
 * the shape, or loads a packaged picture and hides the shape. Without a match the packaged picture
 * is set directly. SetStyleEffect acts only after the local file exists and ignores the passed
 * colour.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CS_CommonAPI;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// Interaction logic for UC_Panel_7B84_1_B450M.xaml
    /// </summary>
    public partial class UC_Panel_7B84_1_B450M : UserControl
    {
        /// <summary>
        /// Sleep timer
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// The array of style names
        /// </summary>
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animation_Random", "Animation_NoAnimation" };
        /// <summary>
        /// The resource of style
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// Hide Animation
        /// </summary>
        private void HiddenAnimation()
        {
            // Only the shape is hidden; LayoutRoot is made visible so the fallback picture is
            // shown.
            Path_extend.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;

        }


        /// <summary>
        /// Show Animation
        /// </summary>
        private void ShowAnimation()
        {
            Path_extend.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Set inside the constructor's pool task and read by its UI callback and by
        /// SetStyleEffect; SavePath plus SaveName forms the local file path.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        /// <summary>
        /// Initial UC_Panel_7B84_1_B450M
        /// </summary>
        public UC_Panel_7B84_1_B450M(string Device)
        {
            InitializeComponent();

            // Stays hidden until an image branch runs ShowAnimation or HiddenAnimation.
            LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;

            // Each row is split as device, MKT filter, image name, and the first row matching
            // Device whose filter is empty or found in PlatformInfo.MKT is used. For example,
            // "D3,,d3.png" gives "d3.png" on any platform. A matching row needs three fields.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] tempString = DataCenter.List_Device_Image_Define[i].Split(',');

                if (tempString[0].Equals(Device))
                {
                    if (tempString[1].Equals(string.Empty) || DataCenter.PlatformInfo.MKT.Contains(tempString[1]))
                    {
                        imageName = tempString[2];
                        break;
                    }
                }
            }

            if (!imageName.Equals(string.Empty))
            {
                // The constructor returns at once while this pool task downloads; UI work inside
                // it is queued on the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // This synchronous read on the UI thread records whether the overlay was
                    // already up. The task shows the overlay and later stops it only when it was
                    // not.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    #region Download or write bg image
                    // Either LCID equal to 2052 or home region "CN" selects the alternative host
                    // prefix; otherwise the default prefix is used.
                    if ((DataCenter.PlatformInfo.OS_LCID == 2052) || (DataCenter.PlatformInfo.DisplayLCID == 2052) || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    }

                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    /***** Download *****/
                    if (!System.IO.File.Exists(SavePath + SaveName))
                    {
                        // At most three attempts, with a 100 ms pause only after failures; if all
                        // three fail, the callback uses the packaged picture.
                        for (int cnt = 0; cnt < 3; cnt++)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                // After a success, the file is awaited for up to three 100 ms
                                // waits, each logged, before the loop is left.
                                for (int delay = 0; delay < 3; delay++)
                                {
                                    if (System.IO.File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (delay + 1).ToString());
                                    }
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                            }

                            System.Threading.Thread.Sleep(100);
                        }
                    }


                    /***** Write Image *****/
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Runs on the UI thread; a cached file that decodes becomes the background
                        // and the shape is shown.
                        if (System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {

                                BitmapImage bg_image = new BitmapImage();
                                bg_image.BeginInit();
                                // With OnLoad the file is read completely during EndInit, so
                                // failures land in this try and the file is not held open when the
                                // catch deletes it.
                                bg_image.CacheOption = BitmapCacheOption.OnLoad;
                                bg_image.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bg_image.EndInit();
                                bg.Source = bg_image;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // The delete makes the following check fall back to the packaged
                                // picture and causes a new download on the next construction.
                                try { System.IO.File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // A second independent check, so a file deleted in the catch above still
                        // gets the fallback picture.
                        if (!System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bg_image = new BitmapImage();
                                bg_image.BeginInit();
                                bg_image.CacheOption = BitmapCacheOption.OnLoad;
                                bg_image.UriSource = new Uri(@"pack://application:,,,/" + MainData.AssemblyName + ";Component/" +
                                                                 @"Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bg_image.EndInit();
                                bg.Source = bg_image;
                                HiddenAnimation();
                            }
                            catch { }
                        }

                        // Ends the overlay only if this task started it.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                    #endregion
                });

                // The default-image region below runs only when no row matched Device.
                return;
            }

            #region Write default image
            // No match: the packaged picture is applied synchronously and the shape hidden. An
            // exception here is swallowed, and an early one keeps LayoutRoot hidden.
            try
            {
                // Write Image
                BitmapImage bg_image = new BitmapImage();
                bg_image.BeginInit();
                bg_image.CacheOption = BitmapCacheOption.OnLoad;
                bg_image.UriSource = new Uri(@"pack://application:,,,/" + MainData.AssemblyName + ";Component/" +
                                                 @"Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                bg_image.EndInit();
                bg.Source = bg_image;
                HiddenAnimation();
            }
            catch { }
            #endregion
        }

        /// <summary>
        /// Set style and effect
        /// </summary>
        /// <param name="In_AllArea">The all area</param>
        /// <param name="In_Area">the settings areaid</param>
        /// <param name="In_StyleIndex">the settings StyleIndex</param>
        /// <param name="In_ColorValue">the settings Color Value</param>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Nothing changes until the cached file exists, which needs a device match and a
            // successful download.
            if (!System.IO.File.Exists(SavePath + SaveName))
                return;

            // Valid indexes are 0 to 6. Indexes 4 and 6 resolve to the same Animation_NoAnimation
            // style.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            // The Tag reads "Stop" during the change, and the calling thread is blocked for
            // SleepTime (10 ms) before the fill is set.
            Path_extend.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);
            // The fill is fixed opaque white, so In_ColorValue is never used and only the style
            // varies.
            Path_extend.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
            // Without a resource the old style stays and the Tag is left at "Stop".
            if (StyleResource != null)
            {
                Path_extend.Style = StyleResource;   // define style
                Path_extend.Tag = "Start";
            }
        }
    }
}
