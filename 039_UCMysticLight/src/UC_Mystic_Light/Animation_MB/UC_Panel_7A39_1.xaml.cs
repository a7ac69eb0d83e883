/*
 * Looks up a board image for the given device in a comma-separated definition list. When one
 * matches, a background task downloads it into a local cache folder if it is not already there,
 * then shows it behind three lighting paths; otherwise a packaged image is shown and the paths are
 * hidden. The task fills DownloadUrl, SavePath and SaveName, and SetStyleEffect checks these.
 * Until the cached file exists, SetStyleEffect returns without doing anything. Once it exists,
 * SetStyleEffect maps a style index to a named Style resource and recolours the paths. The main
 * window's loading overlay is hidden at the end only if this control was the one that showed it.
 */
#region INCLUDE
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Threading.Tasks;
using CS_CommonAPI;
#endregion

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7A39_1.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7A39_1_A320M : UserControl
    {
        /// <summary>
        /// Holds the style found by the latest SetStyleEffect call and is replaced on each call.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Milliseconds that SetStyleEffect blocks its calling thread between tagging the paths
        /// "Stop" and restyling them.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Indexed by SetStyleEffect's In_StyleIndex, so valid indexes are 0 to 8 and any other
        /// index throws IndexOutOfRangeException. Each entry is used as a resource key for
        /// TryFindResource, and SetStyleEffect matches entry 8 by its exact spelling.
        /// </summary>
        private string[] ItemStylesName = new string[9] { 
            "Animation_Off",            //0                        
            "Animation_Breathing",      //1
            "Animation_Flashing",       //2
            "Animation_Doubleflashing", //3
            "Animation_NoAnimation",    //4
            "Animation_CPUTemp",        //5
            "Animation_Random",         //6
            "Animation_Music",          //7
            "Animations_Default"        //8
        };

        /// <summary>
        /// Used when only the packaged image is shown: the three lit paths are hidden, but the root
        /// the constructor hid is made visible.
        /// </summary>
        private void HiddenAnimation()
        {
            Path_audio.Visibility = Visibility.Hidden;
            Path_bot.Visibility = Visibility.Hidden;
            Path_JLED1.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Used after the cached board image loads, so the lit paths appear over it.
        /// </summary>
        private void ShowAnimation()
        {
            Path_audio.Visibility = Visibility.Visible;
            Path_bot.Visibility = Visibility.Visible;
            Path_JLED1.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Stay empty until the background task sets them, and stay empty for good when no image
        /// name matched; in that state the File.Exists check in SetStyleEffect fails.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public UC_Panel_7A39_1_A320M(string Device)
        {
            // Generated XAML setup runs first so that LayoutRoot, bg and the paths exist before
            // they are used.
            InitializeComponent();
            // The root stays hidden until HiddenAnimation or ShowAnimation runs; if both image
            // loads throw, it stays hidden.
            LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;
            // Each entry is split into device, marker and image name, and the first entry whose
            // device equals Device and whose marker is empty or found in the MKT string wins. For
            // example, "X,,a.png" matches device X on any platform.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] temp = DataCenter.List_Device_Image_Define[i].Split(',');
                if (temp[0].Equals(Device))
                {
                    if ((string.IsNullOrEmpty(temp[1])) || (DataCenter.PlatformInfo.MKT.Contains(temp[1])))
                    {
                        imageName = temp[2];
                        break;
                    }                    
                }
            }

            // A matched name leads to network and file work, so that work runs on a background
            // task instead of the UI thread.
            if (imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // Invoke reads the overlay state synchronously on the UI thread; loadingisRun
                    // remembers whether the overlay was already on, so only an overlay started
                    // here is stopped later.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // LCID 2052 in either the OS or display setting, or the home region "CN",
                    // selects the first host; every other case selects the second.
                    if ((DataCenter.PlatformInfo.OS_LCID == 2052) || (DataCenter.PlatformInfo.DisplayLCID == 2052) || ("CN".Equals(Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion)))
                    {
                        DownloadUrl = " https://updates-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://updates.example/autobios/product_pic/MB/" + imageName;
                    }

                    // Path_ProgramData is joined by plain concatenation, so it must end with a
                    // separator.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = imageName;

                    //local    C:\ProgramData\PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Makes up to three download attempts. After a reported success, it waits
                        // up to three times for 100 ms each for the file to appear; a failed
                        // attempt is followed by a 100 ms pause before the next try.
                        for (int i = 0; i < 3; i++)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                // check the image file must be created
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1));
                                    }
                                }
                                // Retrying stops after the first reported success, even if the
                                // file never appeared during the waits.
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                            }
                            // Only failed attempts reach this pause, because a success breaks out
                            // of the loop above.
                            Thread.Sleep(100);
                        }
                    }

                    // Setting bg and changing visibility require the UI thread, so the result is
                    // posted back to the dispatcher.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        //讀取圖片
                        if (File.Exists(SavePath + SaveName))
                        {
                            // With OnLoad the whole file is decoded at EndInit. A corrupt file
                            // throws here; the error is logged and the file is deleted, so a later
                            // construction downloads it again.
                            try
                            {
                                BitmapImage bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                bitmapImage.EndInit();
                                bg.Source = bitmapImage;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }                           
                        }
                        // This is a fresh check rather than an else branch, so both a failed
                        // download and a file just deleted by the catch fall back to the packaged
                        // image.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitmapImage.EndInit();
                                bg.Source = bitmapImage;
                                //隱藏燈條動畫或圖片
                                HiddenAnimation();
                            }
                            catch { }
                        }
                        // The overlay is closed only when this control opened it, which leaves an
                        // overlay started elsewhere running.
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
                // No definition matched, so the packaged image is loaded synchronously; any
                // failure is swallowed and the root stays hidden.
                try
                {
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmapImage.EndInit();
                    bg.Source = bitmapImage;
                    //隱藏燈條動畫或圖片
                    HiddenAnimation();
                }
                catch { }
            }
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue. In_StyleIndex
        /// selects the entry in ItemStylesName.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, Byte[] In_ColorValue)
        {
            // Nothing happens until a downloaded image exists, so controls left on the packaged
            // image ignore effect changes.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }

            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            // An all-zero colour is treated as off: alpha 0 makes the fills transparent rather
            // than black. For example, {0,0,0} gives alpha 0, and {0,0,1} keeps alpha 255.
            byte alpha = 255;
            if ((In_ColorValue[0] == 0) &&
                (In_ColorValue[1] == 0) &&
                (In_ColorValue[2] == 0))
            {
                alpha = 0;
            }

            // Tags are set to "Stop" first and to "Start" only after a style is applied, so they
            // stay "Stop" when the style lookup fails.
            Path_audio.Tag = "Stop";
            Path_bot.Tag = "Stop";
            Path_JLED1.Tag = "Stop";

            Thread.Sleep(SleepTime);

            // The default entry gives JLED1 a fixed red fill and swaps in the NoAnimation style in
            // place of the looked-up one.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                Path_JLED1.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
            }
            else
            {
                Path_JLED1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }
            // The audio and bot paths are always red; only their alpha follows the requested
            // colour.
            Path_audio.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
            Path_bot.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));

            // A failed lookup leaves every style unchanged, although the fills above have already
            // been applied.
            if (StyleResource != null)
            {
                // Only the listed styles are copied to audio and bot. CPUTemp, Music and the
                // default entry give those two paths NoAnimation, while JLED1 still receives
                // StyleResource.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animation_Off":
                    case "Animation_Breathing":
                    case "Animation_Flashing":
                    case "Animation_Doubleflashing":
                    case "Animation_NoAnimation":
                    case "Animation_Random":
                        Path_audio.Style = StyleResource;
                        Path_bot.Style = StyleResource;
                        break;
                    default:
                        Path_audio.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_bot.Style = TryFindResource("Animation_NoAnimation") as Style;
                        break;
                }
                Path_JLED1.Style = StyleResource;
                Path_audio.Tag = "Start";
                Path_bot.Tag = "Start";
                Path_JLED1.Tag = "Start";
            }
        }
    }
}
