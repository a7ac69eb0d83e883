/*
 * Shows a motherboard picture for one device and overlays lighting effects on three zones named
 * IO, PCH and JRGB. The constructor finds the device's picture name and starts a background task
 * that downloads the picture into a local cache if needed. Back on the UI dispatcher, it shows
 * either the cached picture with the effect overlays or a built-in default picture without them.
 * SetStyleEffect then maps an effect index and an RGB color onto Storyboard resources for names
 * starting with "Animations", or onto Style resources on the three BasicStyle shapes for the rest.
 * The Animations flag carries state between calls, and effects are ignored until the cached
 * picture file exists.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D50_1_X570S.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D50_1_X570S : UserControl
    {
        // Variable
        private bool Animations; // 是否有使用動畫

        /// <summary>
        /// Last Style looked up by SetStyleEffect. The Weather branch and the style path both set
        /// it, and it is applied only when the lookup found a resource.
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// One slot per zone: 0 = IO, 1 = PCH, 2 = JRGB. The Lighting effect fills all three with
        /// resources named "&lt;effect&gt;_0" to "&lt;effect&gt;_2", while single-storyboard
        /// effects use only slot 0. Every effect switch stops whatever the slots still hold.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Pause in milliseconds taken on the calling thread between stopping an effect and
        /// applying the next one.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Indexed directly by In_StyleIndex, so indexes 0 to 30 are valid and any other index
        /// throws IndexOutOfRangeException. A name that starts with "Animations" picks the
        /// storyboard path in SetStyleEffect; every other name is looked up as a Style resource
        /// key. Several indexes share a name; for example, 11, 12 and 14 all map to
        /// "Animation_MusicPOP", and 1 and 30 both map to "Animations_Rainbow".
        /// </summary>
        private string[] ItemStylesName = new string[] {"Animation_Off"
                                                        ,"Animations_Rainbow"
                                                        ,"Animations_Meteor"
                                                        ,"Animations_Stack"
                                                        ,"Animation_Breathing"
                                                        ,"Animation_Flashing"
                                                        ,"Animation_Doubleflashing"
                                                        ,"Animation_NoAnimation"
                                                        ,"Animations_Lighting"
                                                        ,"Animation_CPUTemp"
                                                        ,"Animation_Random"
                                                        ,"Animation_MusicPOP"
                                                        ,"Animation_MusicPOP"
                                                        ,"Animation_Music"
                                                        ,"Animation_MusicPOP"
                                                        ,"Animation_Music"
                                                        ,"Animations_ColorRing"
                                                        ,"Animations_Planetary"
                                                        ,"Animations_DoubleMeteor"
                                                        ,"Animations_Energy"
                                                        ,"Animations_JCORSAIR_Blink"
                                                        ,"Animations_JCORSAIR_Clock"
                                                        ,"Animations_JCORSAIR_ColorPulse"
                                                        ,"Animations_JCORSAIR_ColorShift"
                                                        ,"Animations_JCORSAIR_ColorWave"
                                                        ,"Animations_JCORSAIR_Marquee"
                                                        ,"Animations_JCORSAIR_Visor"
                                                        ,"Animations_RainbowFlashing"
                                                        ,"Animations_RainbowDoubleflashing"
                                                        ,"Animations_Weather"
                                                        ,"Animations_Rainbow"};

        #region 影像相關
        /// <summary>
        /// Set by the constructor's background task and read by SetStyleEffect, which applies no
        /// effect until the file at SavePath + SaveName exists.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty; //存檔路徑
        private string SaveName = string.Empty;  //存檔名稱
        #endregion 影像相關


        /// <summary>
        /// 初始化 UC_Panel_7D50_1_X570S
        /// </summary>
        public UC_Panel_7D50_1_X570S(string Device)
        {
            InitializeComponent();

            // Kept hidden until HiddenAnimation or ShowAnimation runs, so nothing shows before a
            // picture has been chosen.
            LayoutRoot.Visibility = Visibility.Hidden;

            #region 影像設定

            // Stays empty when no entry matches the device, and that sends control to the
            // default-picture branch below.
            string imageName = string.Empty;

            // Each entry is a comma-separated line whose first field is the device, whose second
            // field is a filter checked against PlatformInfo.MKT, and whose third field is the
            // picture file name. The first matching entry wins.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] data = DataCenter.List_Device_Image_Define[i].Split(',');

                if (data[0].Equals(Device))
                {
                    // An empty filter matches any platform. Otherwise PlatformInfo.MKT must
                    // contain the filter text; for example, a filter "AB" matches an MKT of
                    // "XAB1".
                    if (data[1] == "" || DataCenter.PlatformInfo.MKT.Contains(data[1]))
                    {
                        imageName = data[2];
                        break;
                    }
                }
            }

            if (imageName != string.Empty)
            {
                // Download and file polling run off the UI thread, so the sleeps below do not
                // freeze the window. Every UI access goes through the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // Invoke blocks until the UI thread answers. The result records whether
                    // someone else already showed the loading overlay, so this task only hides an
                    // overlay it started itself.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));

                    if (loadingisRun == false)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }), null);
                    }

                    // Chooses between two download hosts using the OS locale id, the display
                    // locale id, or the user's home region.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 ||
                    DataCenter.PlatformInfo.DisplayLCID == 2052 ||
                    GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://update-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://update.example/autobios/product_pic/MB/" + imageName;
                    }

                    // Picture files are cached under ProgramData by name, so a file downloaded
                    // once is reused by later instances and the download is skipped.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Control Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;

                    if (File.Exists(SavePath + SaveName) == false)
                    {
                        // Up to three download attempts, with a 100 ms pause after each failure.
                        // If all three fail, no file exists and the default picture is used below.
                        for (int i = 0; i < 3; i++)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);

                                // After a reported success, polls up to three times at 100 ms for
                                // the file to appear on disk before moving on.
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                    {
                                        //save ok
                                        break;
                                    }
                                    Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1));
                                }

                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                                Thread.Sleep(100);
                            }
                        }
                    }

                    // BeginInvoke queues the picture update on the UI thread without waiting, and
                    // the task ends after queuing it.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                // OnLoad reads the whole image during EndInit and releases the
                                // file. This lets the catch below delete a bad file.
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bi.EndInit();
                                bg.Source = bi;

                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                // A corrupt or unreadable cached file is logged and removed, so it
                                // is fetched again, and the built-in picture is shown instead.
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // A separate check rather than an else, so it also runs after the catch
                        // above has deleted a corrupt file. In that case the default picture is
                        // shown in the same pass.
                        if (File.Exists(SavePath + SaveName) == false)
                        {
                            try
                            {
                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/default-MB.png");
                                bi.EndInit();
                                bg.Source = bi;

                                HiddenAnimation();
                            }
                            catch
                            {

                            }

                        }

                        // Undoes the overlay only when this task turned it on, and leaves alone an
                        // overlay already running for other work.
                        if (loadingisRun == false)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }), null);
                });
            }
            else
            {
                // No picture is defined for this device, so the built-in picture is shown at once
                // without any download. SavePath stays unset, which means SetStyleEffect later
                // returns without doing anything.
                try
                {
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/default-MB.png");
                    bi.EndInit();
                    bg.Source = bi;

                    HiddenAnimation();
                }
                catch
                {


                }
            }

            #endregion 影像設定
        }

        /// <summary>
        /// Used with the default picture. It hides every zone overlay so that only the background
        /// picture shows, then reveals the layout.
        /// </summary>
        private void HiddenAnimation()
        {
            IO_bg.Visibility = Visibility.Hidden;
            BasicStyle_IO.Visibility = Visibility.Hidden;
            Animation1.Visibility = Visibility.Hidden;
            BasicStyle_PCH.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            BasicStyle_JRGB.Visibility = Visibility.Hidden;

            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Used once the device picture has loaded. It makes the zone overlays and both animation
        /// layers visible, then reveals the layout.
        /// </summary>
        private void ShowAnimation()
        {
            IO_bg.Visibility = Visibility.Visible;
            BasicStyle_IO.Visibility = Visibility.Visible;
            Animation1.Visibility = Visibility.Visible;
            BasicStyle_PCH.Visibility = Visibility.Visible;
            Animation2.Visibility = Visibility.Visible;
            BasicStyle_JRGB.Visibility = Visibility.Visible;

            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 設定 特效
        /// </summary>
        /// <param name="In_AllArea"> 是否在所有區域顯示 </param>
        /// <param name="In_Area"> 要顯示的區域 </param>
        /// <param name="In_StyleIndex"> 特效Index </param>
        /// <param name="In_ColorValue"> 顏色值 </param>
        public void SetStyleEffect(bool In_AllArea, Int32 In_Area, Int32 In_StyleIndex, Byte[] In_ColorValue)
        {
            // Effects need the device picture. Calls made before the background download finishes,
            // or after it failed, are dropped.
            if (File.Exists(SavePath + SaveName) == false)
            {
                return;
            }

            // Areas above 2 are accepted only for index 30 ("Animations_Rainbow"). That index
            // reaches the single-storyboard branch, which ignores In_Area, so no array slot is
            // indexed with it.
            if (In_Area > 2 && In_StyleIndex != 30)
            {
                return;
            }

            // Pure black (0,0,0) is treated as off, so every brush built below becomes fully
            // transparent instead of drawing black.
            Byte Alpha = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                Alpha = 0;
            }

            // Every effect starts from the plain zone shapes. The storyboard branches turn the
            // animation layers back on only when needed.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            BasicStyle_IO.Visibility = Visibility.Visible;
            BasicStyle_PCH.Visibility = Visibility.Visible;
            BasicStyle_JRGB.Visibility = Visibility.Visible;

            // IndexOf returns 0 only for names beginning with "Animations". A name such as
            // "Animation_Breathing" returns -1 and takes the Style path further down.
            if ((ItemStylesName[In_StyleIndex]).IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);

                // Only these four effects take the user's color, painted on their own mask shapes
                // before the storyboard starts. Other storyboard effects keep the colors defined
                // in their resources. For example, index 2 ("Animations_Meteor") colors the IO,
                // PCH and JRGB masks, then falls to the single-storyboard branch below.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Meteor":
                        {
                            IO_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_Mask.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        }
                        break;

                    case "Animations_Stack":
                        {
                            IO_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_Mask.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        }
                        break;

                    case "Animations_Energy":
                        {
                            IO_Energy_Mask.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            PCH_Energy_Mask.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_Mask.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        }
                        break;

                    case "Animations_JCORSAIR_Marquee":
                        {
                            IO_Marquee.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            PCH_Marquee.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_Mask.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        }
                        break;
                }

                // Lighting is the only storyboard effect driven per zone, with resources
                // "Animations_Lighting_0" to "_2". Index 8 with In_AllArea true starts all three.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // Coming from an earlier storyboard, Weather or Music effect, all storyboards
                    // are stopped and the shapes are reset to the NoAnimation style. IO is reset
                    // at half alpha (127), and PCH and JRGB at full red.
                    if (Animations)
                    {
                        for (int j = 0; j < Array_Storyboard.Length; j++)
                        {
                            if ((Storyboard)Array_Storyboard[j] != null)
                            {
                                ((Storyboard)Array_Storyboard[j]).Stop();
                            }
                        }

                        BasicStyle_IO.Tag = "Stop";
                        BasicStyle_PCH.Tag = "Stop";
                        BasicStyle_JRGB.Tag = "Stop";
                        BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(127, 255, 0, 0));
                        BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        BasicStyle_IO.Style = TryFindResource("Animation_NoAnimation") as Style;
                        BasicStyle_PCH.Style = TryFindResource("Animation_NoAnimation") as Style;
                        BasicStyle_JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;

                        BasicStyle_IO.Tag = "Start";
                        BasicStyle_PCH.Tag = "Start";
                        BasicStyle_JRGB.Tag = "Start";
                        Animations = false;
                    }

                    #region 由Thread 所有區域特效

                    // All zones at once: each slot is reloaded from its own resource and started.
                    // Earlier Lighting storyboards in the slots are replaced without being stopped
                    // here.
                    if (In_AllArea)
                    {
                        for (int j = 0; j < Array_Storyboard.Length; j++)
                        {
                            Array_Storyboard[j] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + j) as Storyboard;
                            if ((Storyboard)Array_Storyboard[j] != null)
                            {
                                ((Storyboard)Array_Storyboard[j]).Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Marks only the chosen zone's shape as stopped before its Lighting
                        // storyboard is loaded into the matching slot.
                        switch (In_Area)
                        {
                            case 0:
                                {
                                    BasicStyle_IO.Tag = "Stop";
                                }
                                break;

                            case 1:
                                {
                                    BasicStyle_PCH.Tag = "Stop";
                                }
                                break;

                            case 2:
                                {
                                    BasicStyle_JRGB.Tag = "Stop";
                                }
                                break;
                        }

                        // In_Area must be 0 to 2 here. A negative area, with all-area off, skips
                        // this branch.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
                        if ((Storyboard)Array_Storyboard[In_Area] != null)
                        {
                            ((Storyboard)Array_Storyboard[In_Area]).Begin();
                        }
                    }

                    #endregion 由Thread 所有區域特效
                }
                else
                {
                    #region １個Storyboard 所有區域特效

                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        for (int j = 0; j < Array_Storyboard.Length; j++)
                        {
                            Array_Storyboard[j] = TryFindResource("Animations_Rainbow_" + j) as Storyboard;
                            if ((Storyboard)Array_Storyboard[j] != null)
                            {
                                ((Storyboard)Array_Storyboard[j]).Begin();
                            }
                        }
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
                    {
                        // Sets the flag so that a later style-based effect resets the shapes
                        // first. Weather ignores the user's color and paints all zones the fixed
                        // orange (255,148,18) with the NoAnimation style. A black color still
                        // makes it transparent through Alpha.
                        Animations = true;

                        for (int j = 0; j < Array_Storyboard.Length; j++)
                        {
                            if ((Storyboard)Array_Storyboard[j] != null)
                            {
                                ((Storyboard)Array_Storyboard[j]).Stop();
                            }
                        }

                        Thread.Sleep(SleepTime);
                        StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                        BasicStyle_IO.Tag = "Stop";
                        BasicStyle_PCH.Tag = "Stop";
                        BasicStyle_JRGB.Tag = "Stop";

                        Thread.Sleep(SleepTime);
                        BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 255, 148, 18));
                        BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 255, 148, 18));
                        BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 255, 148, 18));

                        if (StyleResource != null)
                        {
                            BasicStyle_IO.Style = StyleResource;
                            BasicStyle_PCH.Style = StyleResource;
                            BasicStyle_JRGB.Style = StyleResource;

                            BasicStyle_IO.Tag = "Start";
                            BasicStyle_PCH.Tag = "Start";
                            BasicStyle_JRGB.Tag = "Start";
                        }
                    }
                    else
                    {
                        // Every other storyboard effect plays one storyboard named exactly like
                        // the effect, kept in slot 0, with both animation layers visible. The flag
                        // is set so the next style-based effect resets the shapes.
                        Animations = true;

                        for (int j = 0; j < Array_Storyboard.Length; j++)
                        {
                            if ((Storyboard)Array_Storyboard[j] != null)
                            {
                                ((Storyboard)Array_Storyboard[j]).Stop();
                            }
                        }

                        Thread.Sleep(SleepTime);

                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if ((Storyboard)Array_Storyboard[0] != null)
                        {
                            ((Storyboard)Array_Storyboard[0]).Begin();
                        }
                    }

                    #endregion １個Storyboard 所有區域特效
                }
            }
            else
            {
                // Style path: the effect name is the Style key. When the key is missing,
                // StyleResource becomes null and only the Fill changes below.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // Leaving a storyboard or Music effect: stops every slot and puts the shapes back
                // on the red NoAnimation style before the new style is applied, then clears the
                // flag.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if ((Storyboard)Array_Storyboard[i] != null)
                        {
                            ((Storyboard)Array_Storyboard[i]).Stop();
                        }
                    }

                    BasicStyle_IO.Tag = "Stop";
                    BasicStyle_PCH.Tag = "Stop";
                    BasicStyle_JRGB.Tag = "Stop";
                    BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(127, 255, 0, 0));
                    BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    BasicStyle_IO.Style = TryFindResource("Animation_NoAnimation") as Style;
                    BasicStyle_PCH.Style = TryFindResource("Animation_NoAnimation") as Style;
                    BasicStyle_JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;

                    BasicStyle_IO.Tag = "Start";
                    BasicStyle_PCH.Tag = "Start";
                    BasicStyle_JRGB.Tag = "Start";
                    Animations = false;
                }

                // Music styles always cover all zones, whatever the caller passed. They also set
                // the flag, so the next style-based call runs the reset above.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // All zones get the same color and style. Any storyboards are stopped and the Tags
                // go to "Stop" before the Fill and Style change, then to "Start" once the new
                // style is in place.
                if (In_AllArea)
                {
                    for (int j = 0; j < Array_Storyboard.Length; j++)
                    {
                        if ((Storyboard)Array_Storyboard[j] != null)
                        {
                            ((Storyboard)Array_Storyboard[j]).Stop();
                        }
                    }

                    BasicStyle_IO.Tag = "Stop";
                    BasicStyle_PCH.Tag = "Stop";
                    BasicStyle_JRGB.Tag = "Stop";

                    // Short pause between the stop and the new fill or style, using SleepTime.
                    Thread.Sleep(SleepTime);
                    BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        BasicStyle_IO.Style = StyleResource;
                        BasicStyle_PCH.Style = StyleResource;
                        BasicStyle_JRGB.Style = StyleResource;

                        BasicStyle_IO.Tag = "Start";
                        BasicStyle_PCH.Tag = "Start";
                        BasicStyle_JRGB.Tag = "Start";
                    }
                }
                else
                {
                    // One zone only, with 0 = IO, 1 = PCH and 2 = JRGB. Any storyboard in that
                    // zone's slot is stopped first. A negative area with all-area off changes
                    // nothing.
                    if (In_Area > -1)
                    {
                        if ((Storyboard)Array_Storyboard[In_Area] != null)
                        {
                            ((Storyboard)Array_Storyboard[In_Area]).Stop();
                        }

                        switch (In_Area)
                        {
                            case 0:
                                {
                                    // The color is applied even when the Style lookup failed. The
                                    // Tag goes to "Stop", then the style is swapped, then the Tag
                                    // goes to "Start", only when a style was found.
                                    BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    if (StyleResource != null)
                                    {
                                        BasicStyle_IO.Tag = "Stop";
                                        Thread.Sleep(SleepTime);
                                        BasicStyle_IO.Style = StyleResource;
                                        BasicStyle_IO.Tag = "Start";
                                    }
                                }
                                break;

                            case 1:
                                {
                                    BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    if (StyleResource != null)
                                    {
                                        BasicStyle_PCH.Tag = "Stop";
                                        Thread.Sleep(SleepTime);
                                        BasicStyle_PCH.Style = StyleResource;
                                        BasicStyle_PCH.Tag = "Start";
                                    }
                                }
                                break;

                            case 2:
                                {
                                    BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    if (StyleResource != null)
                                    {
                                        BasicStyle_JRGB.Tag = "Stop";
                                        Thread.Sleep(SleepTime);
                                        BasicStyle_JRGB.Style = StyleResource;
                                        BasicStyle_JRGB.Tag = "Start";
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
