/*
 * Shows a device picture with one overlay path, Path1, and restyles it on request. The constructor
 * picks an image file name from DataCenter.List_Device_Image_Define by device and market. A
 * background task downloads that image into a ProgramData folder if it is missing, and the UI
 * thread loads it into bg or falls back to a packaged picture with Path1 hidden. SetStyleEffect
 * only acts once that cached file exists.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using v = Windows.System;
using Windows.System;
using System.Windows.Threading;
using System.IO;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B53_1_B360M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B53_1_B360M : UserControl
    {
        /// <summary>This is StyleResource.</summary>
        private Style StyleResource;
        /// <summary>This is set ContentLoad is Sleep Time.</summary>
        private int SleepTime = 10;
        /// <summary>This is SetStyleEffect ActionList String.</summary>
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing",
            "Animation_NoAnimation", "Animation_Random", "Animation_NoAnimation"};

        /// <summary>
        /// Empty until the constructor's task fills them; an empty combined path reads as missing
        /// in File.Exists.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        /// <summary>
        /// Initializes an instance of the UC_Panel_7B53_1_B360M class.
        /// </summary>
        public UC_Panel_7B53_1_B360M(string Device)
        {
            this.InitializeComponent();

            //查找影像檔
            string imageName = string.Empty;
            // Entries are comma-separated as id, market filter, image name. The first entry whose
            // id equals Device and whose filter is empty or found in PlatformInfo.MKT supplies the
            // name.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] model = DataCenter.List_Device_Image_Define[i].Split(',');
                if (model[0].Equals(Device))
                {
                    if (model[1] == "" || DataCenter.PlatformInfo.MKT.Contains(model[1]))
                    {
                        imageName = model[2];
                        break;
                    }
                }
            }
            //Find Result
            if (imageName != string.Empty)
            {
                // Download work runs off the UI thread; control access goes through the
                // dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // The worker thread reads Visibility through the dispatcher. Remembering it
                    // means only an overlay this panel started gets stopped below.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        // Queued without waiting, so the download can start immediately.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    //確認地區
                    if ((DataCenter.PlatformInfo.OS_LCID == 2052) || (DataCenter.PlatformInfo.DisplayLCID == 2052) || (v.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN"))
                    {
                        // A locale id of 2052 or home region "CN" selects the first host, any
                        // other setting the second.
                        DownloadUrl = " https://liveupdate.pelravel.cn/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.pelravel.com/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    // The trailing backslash lets SavePath + SaveName form the file path directly.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // A cached file skips the download; success or failure is only logged, and the
                    // UI step decides from the file's presence.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName) == true)
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }

                    // Presence of the file, not the download result, decides which picture is
                    // shown.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                var uriSource = new BitmapImage();
                                uriSource.BeginInit();
                                uriSource.CacheOption = BitmapCacheOption.OnLoad;
                                uriSource.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                uriSource.EndInit();
                                bg.Source = uriSource;
                                // Path1 is shown only when the board's picture loaded. On a decode
                                // error the cached file is removed, so it is fetched again, and the
                                // default picture is shown.
                                ShowAnimation();
                            }
                            catch
                            {
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Runs after the delete above, so both a missing download and a bad cached
                        // file show the packaged picture with Path1 hidden.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                var uriSource = new BitmapImage();
                                uriSource.BeginInit();
                                uriSource.CacheOption = BitmapCacheOption.OnLoad;
                                uriSource.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                uriSource.EndInit();
                                bg.Source = uriSource;
                                HiddenAnimation();
                            }
                            catch
                            { }
                        }

                        // Stops only the overlay this task started, leaving one that was already
                        // visible running.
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
                // No entry for the device: the packaged picture appears at once and SetStyleEffect
                // will always return early.
                try
                {
                    var uriSource = new BitmapImage();
                    uriSource.BeginInit();
                    uriSource.CacheOption = BitmapCacheOption.OnLoad;
                    uriSource.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    uriSource.EndInit();
                    bg.Source = uriSource;
                    HiddenAnimation();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Used only by the image-loading code to match Path1 to which picture is shown.
        /// </summary>
        private void HiddenAnimation()
        {
            Path1.Visibility = Visibility.Collapsed;
        }
        private void ShowAnimation()
        {
            Path1.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The set style effect.
        /// </summary>
        /// <param name="In_AllArea">The in_ all area.</param>
        /// <param name="In_Area">The in_ area.</param>
        /// <param name="In_StyleIndex">The in_ style index.</param>
        /// <param name="In_ColorValue">The in_ color value.</param>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Does nothing until the device's own picture is cached.
            if (File.Exists(SavePath + SaveName) == false)
            {
                return;
            }

            // In_StyleIndex must be 0 to 6; indexes 4 and 6 both resolve to Animation_NoAnimation,
            // and a missing resource yields null.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            // Set to "Stop" before restyling, with a SleepTime (10 ms) pause on the calling
            // thread.
            Path1.Tag = "Stop";

            System.Threading.Thread.Sleep(SleepTime);

            // The fill is always opaque white; In_ColorValue and the area arguments do not affect
            // it.
            Path1.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));

            // Without a style Path1 keeps its previous style and its tag stays "Stop".
            if (StyleResource != null)
            {
                Path1.Style = StyleResource;
                Path1.Tag = "Start";
            }
        }
    }
}
