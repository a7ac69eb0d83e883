/*
 * Shows a motherboard picture with three coloured light paths on top, and applies the lighting
 * effect chosen by the caller to those paths. The constructor looks up an image name for the
 * device and, on a background task, downloads the image into a local cache if it is missing. It
 * then goes back to the UI thread to show either that image with the paths or a bundled fallback
 * image without them, and manages the shared loading overlay along the way. SetStyleEffect later
 * recolours and restyles the paths, but does nothing until the cached image exists.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

using System.IO;
using System.Threading;
using System.Threading.Tasks;

using System.Windows.Threading;
using CS_CommonAPI;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7C02_1_B450_Max.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C02_1_B450_Max : UserControl
    {
        #region 隱藏中間顯示動畫，未避免動畫疊加特效UI所做
        /// <summary>
        /// Makes the root visible again after the constructor hid it, but keeps the three lit paths
        /// hidden; used whenever the bundled fallback picture is shown instead of the board image.
        /// </summary>
        private void HiddenAnimation()
        {
            Path1.Visibility = Visibility.Hidden;
            Path_jrgb1.Visibility = Visibility.Hidden;
            Path_jrgb2.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Used only after the downloaded board image has been decoded and assigned to bg, so the
        /// paths appear over the picture they belong to.
        /// </summary>
        private void ShowAnimation()
        {
            Path1.Visibility = Visibility.Visible;
            Path_jrgb1.Visibility = Visibility.Visible;
            Path_jrgb2.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }
        #endregion

        /// <summary>
        /// Holds the style found by the latest SetStyleEffect call and is overwritten on every
        /// call.
        /// </summary>
        Style StyleResource = null;
        int SleepTime = 10;
        /// <summary>
        /// Indexed by In_StyleIndex, so valid indices are 0 to 11; index 11, "Animations_Default",
        /// is remapped in SetStyleEffect rather than looked up directly.
        /// </summary>
        string[] ItemStylesName = new string[] { "Animation_Off",
                                                 "Animation_Rainbow", "Animation_Breathing_cycle", "Animation_Flashing_cycle","Animation_Breathing","Animation_Flashing","Animation_Doubleflashing",
                                                 "Animation_NoAnimation","Animation_CPUTemp","Animation_Random","Animation_MusicColor","Animations_Default"};

        /// <summary>
        /// These stay empty until the background task in the constructor sets them, so
        /// SetStyleEffect's file check fails and it returns early until then.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        #region UC_Panel_7C02_1
        public UC_Panel_7C02_1_B450_Max(string Device)
        {
            InitializeComponent();

            // Stays hidden until ShowAnimation or HiddenAnimation runs, both of which make it
            // visible again.
            LayoutRoot.Visibility = Visibility.Hidden;
            string imageName = string.Empty;
            // Each entry is comma-separated: field 0 is the device, field 1 an optional MKT
            // filter, field 2 the image name; the first entry that matches wins.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] strlist = DataCenter.List_Device_Image_Define[i].Split(',');
                if (strlist[0].Equals(Device))
                {
                    // An empty filter matches any platform; otherwise the filter must occur as a
                    // substring of PlatformInfo.MKT.
                    if (strlist[1] == "" || DataCenter.PlatformInfo.MKT.Contains(strlist[1]))
                    {
                        imageName = strlist[2]; break;
                    }
                }
            }

            if (imageName != string.Empty)
            {
                // Download and file checks run off the UI thread; every UI change below goes
                // through the application Dispatcher.
                Task.Factory.StartNew(() =>
                {
                    bool loadingisRun = false;
                    // Invoke blocks until the UI thread answers. If the overlay is already
                    // visible, something else owns it, so this task neither starts nor stops it.
                    if (Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)))
                        loadingisRun = true;
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }), null);
                    }

                    // Chooses the download host when either LCID equals 2052 or the home region is
                    // "CN".
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://cn.vendor-update.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://vendor-update.example/autobios/product_pic/MB/" + imageName;
                    }

                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Vendor Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;

                    // A cached file is reused as is; a download is attempted only when it is
                    // missing.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        String savefile = SavePath + SaveName;
                        // Up to three attempts with 100 ms between failures. After a success it
                        // checks for the file up to three more times, 100 ms apart, then stops
                        // retrying whether or not the file has appeared.
                        for (int i = 0; i < 3; i++)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + savefile);
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(savefile))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1).ToString());
                                    }
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + savefile);
                                Thread.Sleep(100);
                            }
                        }
                    }

                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            // With OnLoad the whole file is read at EndInit, so the file is not
                            // held open afterwards. If decoding throws, the cached file is deleted
                            // so a later construction downloads it again.
                            try
                            {
                                BitmapImage bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bi3.EndInit();
                                bg.Source = bi3;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is a separate if and not an else, so a file that the catch above
                        // has just deleted still gets the fallback image on this pass.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bi3.EndInit();
                                bg.Source = bi3;
                                HiddenAnimation();
                            }
                            catch { }
                        }

                        // The overlay is hidden only when this task was the one that showed it.
                        if (loadingisRun == false)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden;
                        }

                    }), null);
                });
            }
            else
            {
                // With no matching entry, the fallback image is set synchronously, and SavePath
                // stays empty, so SetStyleEffect always returns early for this control.
                try
                {
                    BitmapImage bi3 = new BitmapImage();
                    bi3.BeginInit();
                    bi3.CacheOption = BitmapCacheOption.OnLoad;
                    bi3.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bi3.EndInit();
                    bg.Source = bi3;
                    HiddenAnimation();
                }
                catch { }
            }
        }

        #endregion
        #region SetStyleEffect
        /// <summary>
        /// Applies the style at In_StyleIndex and the RGB colour in In_ColorValue[0..2] to all
        /// three paths. Each path's Tag is set to "Stop", the thread waits SleepTime ms, the fills
        /// are replaced, and then the style is assigned and the Tag set to "Start" only if a style
        /// was found.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            if (!File.Exists(SavePath + SaveName))
            { return; }

            // TryFindResource gives null for a missing key. In that case the fills still change,
            // but no style is assigned and the Tags stay "Stop". An index outside 0 to 11 throws.
            StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            //黑色背景
            byte Alpha = 255;
            // Pure black turns the fill fully transparent: {0,0,0} gives alpha 0, while {0,0,1}
            // gives alpha 255.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                Alpha = 0;

            Path_jrgb1.Tag = "Stop";
            Path_jrgb2.Tag = "Stop";
            Path1.Tag = "Stop";
            
            Thread.Sleep(SleepTime);
            // The default entry uses the no-animation style with a fixed red fill, and still
            // honours the alpha computed above, so black input makes it transparent.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = this.TryFindResource("Animation_NoAnimation") as Style;
                Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 255, 0, 0));
                Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 255, 0, 0));
                Path1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 255, 0, 0));
            }
            else
            {
                Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }

            if (StyleResource != null)
            {
                Path1.Style = StyleResource;
                Path_jrgb1.Style = StyleResource;
                Path_jrgb2.Style = StyleResource;

                Path_jrgb1.Tag = "Start";
                Path_jrgb2.Tag = "Start";
                Path1.Tag = "Start";
            }
        }

        #endregion
    }
}
