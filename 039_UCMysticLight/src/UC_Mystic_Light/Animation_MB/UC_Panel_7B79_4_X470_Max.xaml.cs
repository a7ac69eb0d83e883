/*
 * Builds a board preview panel whose background picture is chosen per device and whose two JRGB
 * shapes show the lighting style and colour. The constructor looks up the device in
 * DataCenter.List_Device_Image_Define. On a match it starts a pool task that fetches the picture
 * into a local folder if it is not already there. Back on the UI thread, that task then shows
 * either the file with the shapes visible or a packaged picture with the shapes hidden. With no
 * match the packaged picture is applied at once. SetStyleEffect acts only once the local file
 * exists, and the path fields it checks are assigned only by that task.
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
    /// Interaction logic for UC_Panel_7B79_4_X470_Max.xaml
    /// </summary>
    public partial class UC_Panel_7B79_4_X470_Max : UserControl
    {
        /// <summary>
        /// Sleep timer
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// The array of style names
        /// </summary>
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animation_CPUTemp", "Animation_Random", "Animation_Music", "Animations_Default" };
        /// <summary>
        /// The resource of style
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// Hide Animation
        /// </summary>
        private void HiddenAnimation()
        {
            // Only the two colour shapes are hidden; LayoutRoot is made visible so the packaged
            // fallback picture still appears.
            JRGB1.Visibility = Visibility.Hidden;
            JRGB2.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// Show Animation
        /// </summary>
        private void ShowAnimation()
        {
            // Runs once the downloaded picture has loaded; besides showing the shapes it reveals
            // LayoutRoot, which has been hidden since the constructor began.
            JRGB1.Visibility = Visibility.Visible;
            JRGB2.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// These fields are written by the pool task in the constructor and read by its UI callback
        /// and by SetStyleEffect; SavePath followed by SaveName is the full local file path.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        /// <summary>
        /// Initial UC_Panel_7B79_4_X470_Max
        /// </summary>
        public UC_Panel_7B79_4_X470_Max(string Device)
        {
            InitializeComponent();

            // LayoutRoot stays hidden until ShowAnimation or HiddenAnimation runs, so the panel
            // does not appear before a background has been chosen.
            LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;

            // Each row is comma separated as device, MKT filter, image file name, and the first
            // row whose device matches and whose filter is empty or contained in PlatformInfo.MKT
            // wins. For example, the row "D1,,d1.png" matches device "D1" on any platform and
            // gives imageName "d1.png". A matching row needs at least three fields, because
            // indexes 1 and 2 are read.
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
                // The download and the file waits run on a pool thread so the constructor returns
                // at once; every UI change inside the task goes through the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // The UI property is read on the UI thread through the dispatcher. If the overlay was already
                    // visible, this task neither starts nor stops it, so another owner keeps
                    // control of it.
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
                    // The alternative host is used when either the OS LCID or the display LCID
                    // equals 2052, or when the home geographic region is "CN"; in every other case
                    // the default host is used. Only the URL prefix differs between the two.
                    if ((DataCenter.PlatformInfo.OS_LCID == 2052) || (DataCenter.PlatformInfo.DisplayLCID == 2052) || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    }

                    // The folder path is built by plain concatenation, so Path_ProgramData must
                    // end with a separator for the result to be a valid path.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    /***** Download *****/
                    if (!System.IO.File.Exists(SavePath + SaveName))
                    {
                        // Up to three attempts are made, with a 100 ms pause after each failed
                        // one, and a successful Download leaves the loop without that pause. If
                        // all three attempts fail, about 300 ms of pauses are added and the UI
                        // callback falls back to the packaged picture.
                        for (int cnt = 0; cnt < 3; cnt++)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                // After a reported success the code polls for the file up to three
                                // times at 100 ms intervals, logging each wait. The loop ends
                                // either way, and the callback checks the file again.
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
                        // Runs on the UI thread after the download step; if the cached file
                        // decodes, it becomes the background and the shapes are shown.
                        if (System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {

                                BitmapImage bg_image = new BitmapImage();
                                bg_image.BeginInit();
                                // OnLoad reads the whole file during EndInit, so decode errors are
                                // raised inside this try and the file is not kept open, which lets
                                // the catch delete it.
                                bg_image.CacheOption = BitmapCacheOption.OnLoad;
                                bg_image.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bg_image.EndInit();
                                bg.Source = bg_image;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // Removing a file that failed to load sends the next check into
                                // the fallback branch, and the next construction downloads the
                                // file again.
                                try { System.IO.File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is a fresh check rather than an else, so a file removed by the
                        // catch above also gets the packaged picture. If that delete failed, the
                        // file remains and this branch is skipped.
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

                        // Only a task that found the overlay hidden, and therefore showed it,
                        // stops the storyboard and collapses the overlay here.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                    #endregion
                });

                // Returning here means the default-image region below runs only when no row
                // matched Device.
                return;
            }

            #region Write default image
            // With no device match, the packaged picture is set synchronously and the shapes are
            // hidden. Any exception is swallowed, and an early one leaves LayoutRoot hidden.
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
            // Nothing happens until the cached picture exists; with no device match or a failed
            // download this check never passes, so the shapes keep their XAML look.
            if (!System.IO.File.Exists(SavePath + SaveName))
                return;

            // In_StyleIndex indexes ItemStylesName directly, so it must be 0 to 8 here. A name
            // with no matching resource gives null, and then only the fill changes while both Tags
            // stay "Stop".
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            byte alpha = 255;

            // Pure black is treated as off: alpha becomes 0, so the fill is fully transparent. For
            // example, {0,0,0} gives ARGB(0,0,0,0), while {0,0,1} stays opaque with alpha 255.
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
                alpha = 0;

            // Both Tags are set to "Stop" before the fill and style change and set back to "Start"
            // only after a style was found; in between, SleepTime blocks the calling thread for 10
            // ms.
            JRGB1.Tag = "Stop";
            JRGB2.Tag = "Stop";

            System.Threading.Thread.Sleep(SleepTime);

            // Index 8 is drawn with the static style and a fixed red fill, so the passed colour
            // counts only for the black test. For example, {0,0,0} with index 8 gives transparent
            // red.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                JRGB1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, 255, 0, 0));
                JRGB2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, 255, 0, 0));
            }
            else
            {
                JRGB1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                JRGB2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }

            if (StyleResource != null)
            {
                JRGB1.Style = StyleResource;
                JRGB2.Style = StyleResource;

                JRGB1.Tag = "Start";
                JRGB2.Tag = "Start";
            }
        }
    }
}
