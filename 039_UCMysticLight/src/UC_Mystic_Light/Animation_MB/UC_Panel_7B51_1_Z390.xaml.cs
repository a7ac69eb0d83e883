/*
 * Shows a device picture with three overlay paths (Path_extend, Path1, Path2) and restyles and
 * recolors those paths on request. The constructor picks an image file name from
 * DataCenter.List_Device_Image_Define by device and market. A background task then downloads that
 * image into a ProgramData folder if it is absent, and the UI thread loads it into bg, falling
 * back to a packaged picture with the paths hidden. SavePath and SaveName are set only by that
 * task, and SetStyleEffect does nothing until the cached file exists. Calls made before the
 * download finishes, or for a device with no entry, are therefore ignored.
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
    /// UC_Panel_7B51_1_Z390.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B51_1_Z390 : UserControl
    {
        /// <summary>This is StyleResource.</summary>
        private Style StyleResource;
        /// <summary>This is set ContentLoad is Sleep Time.</summary>
        private int SleepTime = 10;
        /// <summary>This is SetStyleEffect ActionList String.</summary>
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animation_Rainbow", "Animation_Breathing_cycle", "Animation_Flashing_cycle",
            "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animation_CPUTemp",
            "Animation_Random", "Animation_MusicColor", "Animations_Default"};

        /// <summary>
        /// These stay empty until the constructor's task fills them; SavePath + SaveName is then an
        /// empty path, which File.Exists reports as missing.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        /// <summary>
        /// Initializes an instance of the UC_Panel_7B51_1_Z390 class.
        /// </summary>
        public UC_Panel_7B51_1_Z390(string Device)
        {
            this.InitializeComponent();

            //查找影像檔
            string imageName = string.Empty;
            // Each entry is comma-separated: field 0 is the device id, field 1 a market filter and
            // field 2 the image name. The first entry whose id equals Device and whose filter is
            // empty or contained in PlatformInfo.MKT wins, so a matching entry needs at least
            // three fields.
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
                // The download runs off the UI thread, so every control access inside goes through
                // Application.Current.Dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // Visibility is read through the dispatcher on the UI thread. The value
                    // is kept so that only a loading overlay started by this panel is later
                    // stopped.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        // BeginInvoke queues the overlay start without waiting, so the download
                        // below begins at once.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    //確認地區
                    if ((DataCenter.PlatformInfo.OS_LCID == 2052) || (DataCenter.PlatformInfo.DisplayLCID == 2052) || (v.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN"))
                    {
                        // Either locale id equal to 2052 or a home region of "CN" selects the
                        // first host, otherwise the second; both end with the image name.
                        DownloadUrl = " https://liveupdate.pelravel.cn/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.pelravel.com/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    // SavePath ends with a backslash, so plain concatenation with SaveName gives
                    // the full path used by every File.Exists check here.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // A file already on disk is reused and never fetched again; both download
                    // outcomes are only logged.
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

                    // The UI step checks the file itself rather than the download result, so a
                    // file left from an earlier run also counts.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                var uriSource = new BitmapImage();
                                uriSource.BeginInit();
                                // OnLoad decodes the whole file during EndInit, so a bad image
                                // throws inside this try block.
                                uriSource.CacheOption = BitmapCacheOption.OnLoad;
                                uriSource.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                uriSource.EndInit();
                                bg.Source = uriSource;
                                // The overlay paths are shown only when the board's own picture
                                // loaded. If decoding throws, the cached file is removed, so it is
                                // fetched again, and the built-in image is shown.
                                ShowAnimation();
                            }
                            catch
                            {
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Checked again after the delete above, so a failed download and an
                        // undecodable cached file both end here with the packaged picture and the
                        // paths hidden.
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

                        // Only an overlay started by this task is stopped; one that was already
                        // visible when the task began is left running.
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
                // No matching entry: the packaged picture is shown at once and no task runs, so
                // SavePath and SaveName stay empty and SetStyleEffect always returns early.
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
        /// The two helpers toggle the same three paths together and are called only from the
        /// image-loading code on the UI thread.
        /// </summary>
        private void HiddenAnimation()
        {
            Path_extend.Visibility = Visibility.Collapsed;
            Path1.Visibility = Visibility.Collapsed;
            Path2.Visibility = Visibility.Collapsed;
        }
        private void ShowAnimation()
        {
            Path_extend.Visibility = Visibility.Visible;
            Path1.Visibility = Visibility.Visible;
            Path2.Visibility = Visibility.Visible;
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
            // Returns until the device's own picture is on disk, so effects are not applied over
            // the packaged fallback picture.
            if (File.Exists(SavePath + SaveName) == false)
            {
                return;
            }

            // In_StyleIndex must be 0 to 11 or the array read throws; a name with no resource
            // gives null, which skips the restyle below but still changes the fills.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            // Pure black means off: for {0,0,0} alpha is 0 and all three paths turn transparent,
            // while any other color such as {0,128,255} keeps alpha 0xFF.
            byte Alpha = 0xFF;
            if ((In_ColorValue[0] == 0x00) && (In_ColorValue[1] == 0x00) && (In_ColorValue[2] == 0x00))
            {
                Alpha = 0x00;
            }

            // Tags go to "Stop" before the style changes, then the calling thread sleeps SleepTime
            // (10 ms).
            Path_extend.Tag = "Stop";
            Path1.Tag = "Stop";
            Path2.Tag = "Stop";

            System.Threading.Thread.Sleep(SleepTime);

            // Animations_Default is shown as static red: its resource is swapped for
            // Animation_NoAnimation and Path_extend ignores the requested color.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 0xff, 0x00, 0x00));
            }
            else
            {
                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }
            // Path1 and Path2 stay red whatever color is passed; only Path_extend takes
            // In_ColorValue.
            Path1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 0xff, 0x00, 0x00));
            Path2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 0xff, 0x00, 0x00));

            if (StyleResource != null)
            {
                // For the cycling, temperature and music styles only Path_extend animates while
                // Path1 and Path2 are held static; every other style goes to all three paths.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animation_Rainbow":
                    case "Animation_Breathing_cycle":
                    case "Animation_Flashing_cycle":
                    case "Animation_CPUTemp":
                    case "Animation_MusicColor":
                        Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        break;
                    default:
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        break;
                }

                Path_extend.Style = StyleResource;

                // Reached only when a style was found; otherwise all three tags stay "Stop".
                Path_extend.Tag = "Start";
                Path1.Tag = "Start";
                Path2.Tag = "Start";
            }
        }
    }
}
