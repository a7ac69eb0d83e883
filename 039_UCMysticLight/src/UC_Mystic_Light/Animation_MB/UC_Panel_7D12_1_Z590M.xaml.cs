/*
 * Shows a motherboard picture in this panel and drives its lighting-effect overlays. The
 * constructor looks up the device's image file name in the image-definition list, then on a
 * background task downloads it into a local cache folder, showing the main window's loading
 * overlay meanwhile. Once back on the dispatcher it shows the cached picture and the effect
 * overlays, or a bundled fallback picture with the overlays hidden. SetStyleEffect then applies
 * one effect chosen by index in ItemStylesName, either by starting storyboards or by swapping
 * styles and fills on the two path overlays. It does nothing until the cached picture file exists.
 * The Animations flag and the Array_Storyboard slots carry running-effect state from one call to
 * the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CS_CommonAPI;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D12_1_Z590M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D12_1_Z590M : UserControl
    {
        /// <summary>
        /// Used when only the fallback picture is shown: the effect overlays are hidden, but
        /// LayoutRoot still becomes visible, because the constructor hides it until a picture has
        /// been chosen.
        /// </summary>
        private void HiddenAnimation()
        {
            Animation1.Visibility = System.Windows.Visibility.Hidden;
            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
            Animation2.Visibility = System.Windows.Visibility.Hidden;
            path_for_Andy_JRGB.Visibility = System.Windows.Visibility.Hidden;
            LayoutRoot.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Used once the downloaded picture has loaded, making the overlays and the root visible
        /// together.
        /// </summary>
        private void ShowAnimation()
        {
            Animation1.Visibility = System.Windows.Visibility.Visible;
            path_for_Andy.Visibility = System.Windows.Visibility.Visible;
            Animation2.Visibility = System.Windows.Visibility.Visible;
            path_for_Andy_JRGB.Visibility = System.Windows.Visibility.Visible;
            LayoutRoot.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// True while a storyboard-driven, weather or music effect is active. The static-style and
        /// Lighting branches check it to first stop every storyboard and put both paths back to a
        /// red no-animation style before applying their own effect.
        /// </summary>
        private bool Animations = false;
        /// <summary>
        /// One slot per area (0, 1, 2). Per-area storyboards are resources named after the style
        /// plus "_" and the slot index, for example "Animations_Lighting_1". The general dynamic
        /// branch fills only slot 0.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];      // 0: 內插, 1: 下插, 2: RGB
        /// <summary>
        /// Style last looked up by SetStyleEffect; it is null when no resource matches, and the
        /// callers then skip the style swap.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Device is compared with the first field of each image-definition entry; the result picks
        /// between the download path and the bundled fallback picture.
        /// </summary>
        public UC_Panel_7D12_1_Z590M(string Device)
        {
            this.InitializeComponent();
            // Kept hidden until HiddenAnimation or ShowAnimation decides what to show, so no empty
            // panel flashes up.
            LayoutRoot.Visibility = System.Windows.Visibility.Hidden;
            string imageName = string.Empty;
            // Each entry is read as "device,filter,image name". The first entry whose device
            // matches and whose filter is empty or contained in PlatformInfo.MKT wins. With
            // entries "X,,a.png" and "X,B,b.png", device X gets a.png whatever the MKT value.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] temp = DataCenter.List_Device_Image_Define[i].Split(',');
                if (temp[0].Equals(Device))
                {
                    // An entry with fewer than three comma-separated fields throws here or on the
                    // next line.
                    if ((temp[1] == "") || (DataCenter.PlatformInfo.MKT.Contains(temp[1])))
                    {
                        imageName = temp[2];
                        break;
                    }
                }
            }
            if (imageName != string.Empty)
            {
                // Download and file checks run off the UI thread. Every UI change goes back
                // through the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    bool loadingisRun = false;
                    // Read on the dispatcher thread, so the result only decides whether this
                    // control owns the loading overlay; if it was already showing, someone else
                    // started it and this control must not stop it later.
                    loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    // Only the task that turned the overlay on turns it off again at the end,
                    // through the same loadingisRun value.
                    if (!loadingisRun)
                    {
                        // BeginInvoke does not wait, so the download can start while the overlay
                        // is still being shown.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }), null);
                    }

                    // 開始下載當前接上的設備圖片
                    if ((DataCenter.PlatformInfo.OS_LCID == 2052) || (DataCenter.PlatformInfo.DisplayLCID == 2052) || (GlobalizationPreferences.HomeGeographicRegion == "CN"))
                    {
                        // Chosen when the OS or display LCID is 2052 (Simplified Chinese, PRC) or
                        // the home region is "CN"; every other case uses the URL below.
                        DownloadUrl = @" https://cn.images.example/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = @" https://images.example/product_pic/MB/" + imageName;
                    }

                    // The cache path is the ProgramData folder plus a fixed subfolder. SavePath
                    // and SaveName stay set on the instance, and SetStyleEffect checks the same
                    // path.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Control Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;

                    // A cached file from an earlier run is reused without downloading again.
                    if (!System.IO.File.Exists(SavePath + SaveName))
                    {
                        bool DownloadSuccess = false;
                        // At most three attempts, with a 100 ms pause after each failure. The loop
                        // stops at the first success.
                        for (int i = 0; i < 3; i++)
                        {
                            DownloadSuccess = CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName);
                            if (DownloadSuccess == true)
                            {
                                // A success is written through WriteErrLog as well; it is the only
                                // log call used here.
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);

                                // 確認圖片檔是否真的下載到指定位置
                                for (int j = 0; j < 3; j++)
                                {
                                    // A reported success may not yet show the file on disk. This
                                    // waits up to three times 100 ms for it to appear before
                                    // giving up quietly; the final check on the dispatcher decides
                                    // the outcome.
                                    if (System.IO.File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1));
                                    }
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                    }

                    // Runs on the UI thread after all download attempts. It decides between the
                    // cached picture and the fallback, then closes the loading overlay.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (System.IO.File.Exists(SavePath + SaveName))
                        {
                            // 1. 圖片確實下載成功
                            // 2. 從本機路徑讀取圖片
                            try
                            {
                                BitmapImage bmpImage = new BitmapImage();
                                bmpImage.BeginInit();
                                // OnLoad decodes the whole file during EndInit and releases it, so
                                // the cached file is not held open and can be deleted in the catch
                                // below.
                                bmpImage.CacheOption = BitmapCacheOption.OnLoad;
                                bmpImage.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                bmpImage.EndInit();
                                this.bg.Source = bmpImage;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // A file that cannot be decoded is removed. The following check
                                // then finds no file and shows the fallback, and a later run
                                // downloads the image again.
                                try { System.IO.File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is deliberately not an else: it catches both a failed download and
                        // a file just deleted by the catch above.
                        if (!System.IO.File.Exists(SavePath + SaveName))
                        {
                            // 下載失敗且本機端沒有圖片檔，改顯示原始圖片檔
                            try
                            {
                                BitmapImage bmpImage = new BitmapImage();
                                bmpImage.BeginInit();
                                bmpImage.CacheOption = BitmapCacheOption.OnLoad;
                                // Bundled fallback picture, read from the assembly's resources.
                                // Any error here is ignored and leaves the picture empty.
                                bmpImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bmpImage.EndInit();
                                this.bg.Source = bmpImage;
                                HiddenAnimation();
                            }
                            catch
                            {

                            }
                        }

                        // Closes the overlay only if this control opened it; an overlay started
                        // elsewhere stays on.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }), null);
                });
            }
            else
            {
                // 組態檔中沒有設備資訊
                try
                {
                    // No matching definition entry: nothing is downloaded, and the fallback
                    // picture and hidden overlays are set right away on the calling thread.
                    BitmapImage bmpImage = new BitmapImage();
                    bmpImage.BeginInit();
                    bmpImage.CacheOption = BitmapCacheOption.OnLoad;
                    bmpImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bmpImage.EndInit();
                    this.bg.Source = bmpImage;
                    HiddenAnimation();
                }
                catch
                {

                }
            }


        }

        private List<System.Windows.Shapes.Rectangle> listRest = new List<System.Windows.Shapes.Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Pause in milliseconds that SetStyleEffect inserts between stopping an effect and
        /// applying the next one.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// In_StyleIndex indexes this array, so it must lie in 0..30. Names that start with
        /// "Animations" take the storyboard path in SetStyleEffect, the rest the style path.
        /// Several indices share a name, for example 11, 12 and 14 are all "Animation_MusicPOP",
        /// and 1 and 29 are both "Animations_Rainbow".
        /// </summary>
        private string[] ItemStylesName = { "Animation_Off",// 0
                                            "Animations_Rainbow",
                                            "Animations_Meteor",
                                            "Animations_Stack",
                                            "Animation_Breathing",// 4

                                            "Animation_Flashing",
                                            "Animation_Doubleflashing",
                                            "Animation_NoAnimation",
                                            "Animations_Lighting",
                                            "Animation_CPUTemp",// 9

                                            "Animation_Random",
                                            "Animation_MusicPOP",
                                            "Animation_MusicPOP",
                                            "Animation_Music",
                                            "Animation_MusicPOP",// 14

                                            "Animation_Music",
                                            "Animations_ColorRing",
                                            "Animations_Planetary",
                                            "Animations_DoubleMeteor",
                                            "Animations_Energy",// 19

                                            "Animations_JCORSAIR_Blink",
                                            "Animations_JCORSAIR_Clock",
                                            "Animations_JCORSAIR_ColorPulse",
                                            "Animations_JCORSAIR_ColorShift",
                                            "Animations_JCORSAIR_ColorWave",// 24

                                            "Animations_JCORSAIR_Marquee",
                                            "Animations_JCORSAIR_Visor",
                                            "Animations_RainbowFlashing",
                                            "Animations_RainbowDoubleflashing",
                                            "Animations_Rainbow",// 29

                                            "Animations_Weather"};// 30

        // 下載 string
        string DownloadUrl = string.Empty;
        /// <summary>
        /// Cache folder and file name of the device picture; set only by the constructor's
        /// background task.
        /// </summary>
        string SavePath = string.Empty;
        string SaveName = string.Empty;



        /// <summary>
        /// In_ColorValue is read as red, green, blue in its first three bytes. In_Area selects 0
        /// for path_for_Andy and 1 for path_for_Andy_JRGB, and storyboard slots 0 to 2. In_AllArea
        /// applies the effect to every area and, for some branches, to both paths.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Effects are ignored until the device picture is cached locally, so the fallback
            // picture never gets effects.
            if (!System.IO.File.Exists(SavePath + SaveName))
            {
                return;
            }

            // Areas above 2 are allowed only for index 30 (weather), which never indexes
            // Array_Storyboard by area. Negative areas pass this check, and the per-area branches
            // below then skip them.
            if (In_Area > (Array_Storyboard.Length - 1))
            {
                if (!(In_StyleIndex == 30)) // 天氣為 In_area > 0,其他動態效果 In_area > (Array_Storyboard.Length - 1)
                {
                    return;
                }
            }

            // Pure black (0,0,0) makes the full-alpha fills transparent. Half_Alpha stays 127 for
            // the half-transparent path fill.
            byte Alpha = 255;
            byte Half_Alpha = 127;
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                Alpha = 0x00;
            }

            // Every call first hides Animation1 and Animation2 and shows both paths. Only the
            // general dynamic branch shows the two animations again.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            path_for_Andy.Visibility = Visibility.Visible;
            path_for_Andy_JRGB.Visibility = Visibility.Visible;
            // IndexOf(...) == 0 tests for a prefix. "Animation_Off" does not match, while
            // "Animations_Meteor" does.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                // Excluded styles get no colour here. Of the rest, only the four cases below get
                // the caller's colour on both of their shapes; weather and any other name reach
                // default and get none.
                if ((ItemStylesName[In_StyleIndex] != "Animations_Rainbow") &&
                    (ItemStylesName[In_StyleIndex] != "Animations_Lighting") &&
                    (ItemStylesName[In_StyleIndex] != "Animations_ColorRing") &&
                    (ItemStylesName[In_StyleIndex] != "Animations_Planetary") &&
                    (ItemStylesName[In_StyleIndex] != "Animations_DoubleMeteor") &&
                    (ItemStylesName[In_StyleIndex] != "Animations_JCORSAIR_Blink") &&
                    (ItemStylesName[In_StyleIndex] != "Animations_JCORSAIR_Clock") &&
                    (ItemStylesName[In_StyleIndex] != "Animations_JCORSAIR_ColorPulse") &&
                    (ItemStylesName[In_StyleIndex] != "Animations_JCORSAIR_ColorShift") &&
                    (ItemStylesName[In_StyleIndex] != "Animations_JCORSAIR_ColorWave") &&
                    (ItemStylesName[In_StyleIndex] != "Animations_JCORSAIR_RainbowWave") &&
                    (ItemStylesName[In_StyleIndex] != "Animations_JCORSAIR_Visor"))
                {
                    // Each case colours a shape and its _JRGB partner with the same full-alpha
                    // colour. For input (0,0,255) both get ARGB(255,0,0,255).
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Meteor.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_JRGB.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Stack.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_JRGB.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            Energy_L1_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy_JRGB_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            Marquee.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_JRGB.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        default:
                            break;
                    }
                }
                // Lighting runs per-area storyboards instead of the single storyboard used by
                // other dynamic effects.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // Undoes a running effect first: all storyboards stop and both paths go back
                    // to red (half alpha on path_for_Andy, full alpha on the JRGB path) with the
                    // no-animation style. The Tag is set to "Stop" before the swap and to "Start"
                    // after it.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        path_for_Andy.Tag = "Stop";
                        path_for_Andy_JRGB.Tag = "Stop";
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(0x7F, 0xFF, 0x00, 0x00));
                        path_for_Andy_JRGB.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                        path_for_Andy.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Andy_JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Andy.Tag = "Start";
                        path_for_Andy_JRGB.Tag = "Start";
                        Animations = false;
                    }
                    // All areas: slots 0 to 2 are reloaded from "Animations_Lighting_0" to "_2"
                    // and each one found is started. A missing resource leaves its slot null.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Only areas 0 and 1 have a path whose Tag is set to "Stop". Area 2 still
                        // gets its storyboard loaded and started below.
                        switch (In_Area)
                        {
                            case 0:
                                path_for_Andy.Tag = "Stop";
                                break;
                            case 1:
                                path_for_Andy_JRGB.Tag = "Stop";
                                break;
                            default:
                                break;
                        }
                        // In_Area lies in 0..2 here, because the entry check returns early for any
                        // other style with an area above 2.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource("Animations_Rainbow_" + i) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
                    {
                        // Weather counts as a running effect, so the next static or Lighting call
                        // resets both paths first.
                        Animations = true;
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        Thread.Sleep(SleepTime);

                        // Weather uses the no-animation style with a fixed colour (R 0xFF, G 0x94,
                        // B 0x12) instead of the caller's colour. The JRGB path uses Alpha, so a
                        // black input still makes that path transparent.
                        StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Andy.Tag = "Stop";
                        path_for_Andy_JRGB.Tag = "Stop";

                        Thread.Sleep(SleepTime);
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Half_Alpha, 0xFF, 0x94, 0x12));
                        path_for_Andy_JRGB.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 0xFF, 0x94, 0x12));
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource;
                            path_for_Andy_JRGB.Style = StyleResource;
                            path_for_Andy.Tag = "Start";
                            path_for_Andy_JRGB.Tag = "Start";
                        }
                    }
                    else
                    {
                        // General dynamic effect: stop whatever runs, then start the single
                        // storyboard whose resource key equals the style name.
                        Animations = true;
                        // 動態顏色
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        Thread.Sleep(SleepTime);



                        // These two overlays are shown again only here, after the hiding step at
                        // the top of the method.
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        // Only slot 0 is replaced. Slots 1 and 2 keep any storyboards from an
                        // earlier Lighting call, which are stopped above.
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }

                }
            }
            else
            {
                // 短暫
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // Static styles start from a clean state: any running effect is stopped and the
                // paths are reset to red with the no-animation style before the new style is
                // applied.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    path_for_Andy.Tag = "Stop";
                    path_for_Andy_JRGB.Tag = "Stop";
                    path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(0x7F, 0xFF, 0x00, 0x00));
                    path_for_Andy_JRGB.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                    path_for_Andy.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Andy_JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Andy.Tag = "Start";
                    path_for_Andy_JRGB.Tag = "Start";
                    Animations = false;
                }

                // Music styles always cover every area and mark themselves as running, so a later
                // static call resets them.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // Both paths get the caller's colour, path_for_Andy at half alpha and the JRGB
                // path at full alpha. For input (255,0,0) that is ARGB(127,255,0,0) and
                // ARGB(255,255,0,0).
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    path_for_Andy.Tag = "Stop";
                    path_for_Andy_JRGB.Tag = "Stop";
                    Thread.Sleep(SleepTime);

                    // If the style lookup failed, only the fills change and both Tags stay "Stop".
                    path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Half_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Andy_JRGB.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        path_for_Andy.Style = StyleResource;
                        path_for_Andy_JRGB.Style = StyleResource;
                        path_for_Andy.Tag = "Start";
                        path_for_Andy_JRGB.Tag = "Start";
                    }
                }
                else
                {
                    // A single area stops only its own storyboard slot, then recolours one path at
                    // full alpha. Area 2 stops its slot but changes no path.
                    if (In_Area > -1)
                    {
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Stop();
                        }

                        // The fill is set before the Tag flips to "Stop", and the style swap
                        // follows the SleepTime pause.
                        switch (In_Area)
                        {
                            case 0:
                                path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    path_for_Andy.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    path_for_Andy.Style = StyleResource;
                                    path_for_Andy.Tag = "Start";
                                }
                                break;
                            case 1:
                                path_for_Andy_JRGB.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    path_for_Andy_JRGB.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    path_for_Andy_JRGB.Style = StyleResource;
                                    path_for_Andy_JRGB.Tag = "Start";
                                }
                                break;
                            default:
                                break;
                        }


                    }
                }
            }
        }



    }
}
