/*
 * Shows a motherboard picture with lighting-effect overlays and applies the chosen LED effect to
 * its three zones, L1, L2 and JRGB. The constructor looks up an image name for the device and
 * market code. It downloads that image to a local folder on a background task, with a loading
 * overlay shown meanwhile, and falls back to a bundled picture with the overlays hidden.
 * SetStyleEffect works only once the downloaded file exists. It maps a style index to a resource
 * name; names starting with "Animations" run Storyboards kept in Array_Storyboard, and the other
 * names are applied as a Style on the three zone paths. The Animations flag records whether the
 * previous effect needs tearing down before a Style-based one is applied.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_MB
{
    /// Interaction logic for UC_Panel_7D06_1_Z590.xaml
    public partial class UC_Panel_7D06_1_Z590 : UserControl
    {
        /// <summary>
        /// Set true when a Storyboard-driven or music effect is started, and cleared once
        /// SetStyleEffect has stopped the Storyboards and put the zones back on the
        /// Animation_NoAnimation style with red fills. It starts false, so the first Style-based
        /// call skips that reset.
        /// </summary>
        private bool Animations;
        /// <summary>
        /// Last Style looked up by SetStyleEffect; it is kept in a field and reused by the per-zone
        /// branch, which applies it to one zone only.
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// Used when only the bundled fallback picture is shown: the three zone paths and their
        /// Animation overlays are hidden, so no effect is drawn over that picture.
        /// </summary>
        private void HiddenAnimation()
        {
            path_for_Andy_L1.Visibility = Visibility.Hidden;
            Animation1.Visibility = Visibility.Hidden;

            path_for_Andy_L2.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;

            path_for_Andy_JRGB.Visibility = Visibility.Hidden;
            Animation3.Visibility = Visibility.Hidden;

            // The constructor hides LayoutRoot at the start, so the control becomes visible only
            // when one of these two methods has run after an image was chosen.
            LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Used after the downloaded device picture loads; it makes the three zone paths and their
        /// Animation overlays visible over it.
        /// </summary>
        private void ShowAnimation()
        {
            path_for_Andy_L1.Visibility = Visibility.Visible;
            Animation1.Visibility = Visibility.Visible;

            path_for_Andy_L2.Visibility = Visibility.Visible;
            Animation2.Visibility = Visibility.Visible;

            path_for_Andy_JRGB.Visibility = Visibility.Visible;
            Animation3.Visibility = Visibility.Visible;

            LayoutRoot.Visibility = Visibility.Visible;
        }
        #region Flags

        /// <summary>
        /// 存放3組Sorthboard
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];

        /// <summary>
        /// 儲存特效集合
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();

        /// <summary>
        /// 控制特效集合物件
        /// </summary>
        List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// 延遲Storyboard 時間
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// 儲存Resource特效名稱
        /// </summary>
        private string[] ItemStylesName = new string[]
        {
                        "Animation_Off",// index 0
                        "Animations_Rainbow",// 1 6
                        "Animations_Meteor", // 2 7
                        "Animations_Stack", //3 8
                        "Animation_Breathing", //4 9
                        "Animation_Flashing", //5 10
                        "Animation_Doubleflashing", //6 11
                        "Animation_NoAnimation", //7 12
                        "Animations_Lighting", //8
                        "Animation_CPUTemp", //9
                        "Animation_Random", //10
                        "Animation_MusicPOP", //11
                        "Animation_MusicPOP", //12
                        "Animation_Music", //13
                        "Animation_MusicPOP", //14
                        "Animation_Music", //15
                        "Animations_ColorRing", //16
                        "Animations_Planetary", // 17
                        "Animations_DoubleMeteor", // 18
                        "Animations_Energy", //19
                        "Animations_JCORSAIR_Blink", //20
                        "Animations_JCORSAIR_Clock", //21
                        "Animations_JCORSAIR_ColorPulse", //22
                        "Animations_JCORSAIR_ColorShift", //23
                        "Animations_JCORSAIR_ColorWave", //24
                        "Animations_JCORSAIR_Marquee", //25
                        "Animations_JCORSAIR_Visor", //26
                        "Animations_RainbowFlashing", //27
                        "Animations_RainbowDoubleflashing", //28
                        "Animations_Rainbow", //29
        };

        /// <summary>
        /// The save path and name are set only on the download path of the constructor and stay
        /// empty otherwise, so SetStyleEffect's File.Exists check fails and every effect request is
        /// ignored.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
        #endregion Flags
        /// <summary>
        /// Device is matched against the first field of each entry in
        /// DataCenter.List_Device_Image_Define; the image name taken from the matching entry
        /// decides between the download path and the bundled picture.
        /// </summary>
        public UC_Panel_7D06_1_Z590(string Device)
        {
            InitializeComponent();
            // Kept hidden until HiddenAnimation or ShowAnimation runs, so a half-loaded picture is
            // never shown.
            LayoutRoot.Visibility = Visibility.Hidden;
            /* 抓ImageUrl */
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // Each entry is comma-separated: device, market code filter, image file name. For
                // example "X,,a.png" matches device X on any market, because the filter field is
                // empty.
                string[] arrData = DataCenter.List_Device_Image_Define[i].Split(',');
                if (arrData[0].Equals(Device))
                {
                    /* 判斷要抓的Image名稱是否有區分MKT Code */
                    if (arrData[1] == "" || (DataCenter.PlatformInfo.MKT.Contains(arrData[1]))) 
                    {
                        // The first entry whose device and market filter both match wins; later
                        // matches are ignored. If none match, imageName stays empty and the
                        // bundled picture is used.
                        imageName = arrData[2];
                        break;
                    }

                }

            }
            if (imageName != string.Empty)
            {
                // Downloading and waiting run off the UI thread so the constructor returns at
                // once; all UI work inside is routed back through the Dispatcher.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Invoke is synchronous, so loadingisRun holds the overlay state at this
                    // moment. If another caller already has the overlay visible, this task neither
                    // starts nor later closes it.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));//若為 TRUE 代表已經執行中
                    if (!loadingisRun)
                    {
                        // BeginInvoke queues the overlay start without waiting, so the download
                        // below proceeds while it is shown.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // The download host is chosen by region: either LCID equal to 2052, or a home
                    // region of "CN", selects the first host; everything else uses the second.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        this.DownloadUrl = " https://liveupdate-cn.vendor.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        this.DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }

                    // Images are cached under ProgramData, so a file present from an earlier run
                    // is reused without any network access.
                    this.SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    this.SaveName = imageName;

                    if (!System.IO.File.Exists(this.SavePath + this.SaveName))
                    {
                        // Up to three download attempts, with 100 ms between failures. If all
                        // three fail, no file exists and the fallback picture is used below.
                        for (int i = 0; i < 3; i++)
                        {
                            if (C_Web.Download(this.DownloadUrl, this.SavePath, this.SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + this.SavePath + this.SaveName);
                                // After a reported success the file may not be visible yet;
                                // existence is polled up to three times, 100 ms apart, before
                                // continuing either way.
                                for (int i2 = 0; i2 < 3; i2++)
                                {
                                    if (System.IO.File.Exists(this.SavePath + this.SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (i2 + 1));
                                    }
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + this.SavePath + this.SaveName);
                                Thread.Sleep(100);
                            }
                        }
                    }

                    // Image loading and visibility changes must happen on the UI thread, so the
                    // rest of the work is queued there.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (System.IO.File.Exists(this.SavePath + this.SaveName))
                        {
                            try
                            {
                                BitmapImage path_Image = new BitmapImage();
                                path_Image.BeginInit();
                                // OnLoad reads the whole file during EndInit and does not keep it
                                // open, which lets the catch below delete the file if decoding
                                // fails.
                                path_Image.CacheOption = BitmapCacheOption.OnLoad;
                                path_Image.UriSource = new Uri(System.IO.Path.Combine(this.SavePath, this.SaveName));
                                path_Image.EndInit();
                                bg.Source = path_Image;
                                ShowAnimation();//正常方块mb圖片

                            }
                            catch (Exception e)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + e.Message);
                                // A file that cannot be decoded is deleted, so the next
                                // construction downloads it again. The existence check that
                                // follows then sees no file and shows the fallback.
                                try { System.IO.File.Delete(this.SavePath + this.SaveName); } catch { }
                            }
                        }
                        // A separate check rather than else: it also catches the case where the
                        // block above just deleted a corrupt file.
                        if (!System.IO.File.Exists(this.SavePath + this.SaveName))
                        {
                            try
                            {
                                BitmapImage path_Image = new BitmapImage();
                                path_Image.BeginInit();
                                path_Image.CacheOption = BitmapCacheOption.OnLoad;
                                path_Image.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                path_Image.EndInit();
                                bg.Source = path_Image;
                                HiddenAnimation();//方块mb圖片
                            }
                            catch
                            {
                            }
                        }
                        // The overlay is stopped and collapsed only if this task was the one that
                        // opened it.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }

                    }));
                });
                // The constructor ends here; the picture and visibility are filled in later by the
                // queued Dispatcher action.
                return;
            }
            else
            {
                // No image entry matched the device, so the bundled picture is shown at once on
                // the calling thread, with the overlays hidden.
                try
                {
                    BitmapImage path_Image = new BitmapImage();
                    path_Image.BeginInit();
                    path_Image.CacheOption = BitmapCacheOption.OnLoad;
                    path_Image.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    path_Image.EndInit();
                    bg.Source = path_Image;
                    HiddenAnimation();//方块mb圖片
                }
                catch
                {
                }
            }
        }
        
        /// <summary>
        /// 設定特效
        /// </summary>
        /// <param name="In_AllArea">FALE單獨設定分區特效--TURE一次所有分區</param>
        /// <param name="In_Area">LED分區index</param>
        /// <param name="In_StyleIndex">MB特效index</param>
        /// <param name="In_ColorValue">設定的顏色值</param>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Requires the downloaded device picture; with the fallback picture, or before the
            // download finishes, the call does nothing. In_ColorValue must hold at least three
            // bytes, read as R, G, B.
            if (!System.IO.File.Exists(this.SavePath + this.SaveName))
            {
                return;
            }
            // Zones above 2 are rejected unless the style index is 30, and any index at or past
            // the end of ItemStylesName is rejected. This keeps the array lookups below in range.
            if ((In_Area > 2 && In_StyleIndex != 30) || In_StyleIndex >= this.ItemStylesName.Length)//外圍mb
                return;

            // AlphaControl becomes 0 only for pure black, so black makes a zone transparent. For
            // example {0,0,0} gives alpha 0, while {0,0,1} keeps 255.
            byte AlphaControl = 255;//RGB效果 用來控制透明度
            // Fixed half alpha, used for the L1 zone when all zones are set at once, whatever
            // color is given.
            byte AlphaControl_rgb = 127;//RGB效果 用來控制RGB燈
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)//全為0時變成 alpha==0 rgb為0
                AlphaControl = 0;

            // Every call starts from the same state: zone paths visible and Animation overlays
            // hidden. Only the generic Storyboard branch turns the overlays back on.
            Animation1.Visibility = Visibility.Hidden;//rainbow
            Animation2.Visibility = Visibility.Hidden;
            Animation3.Visibility = Visibility.Hidden;
            path_for_Andy_L1.Visibility = Visibility.Visible;
            path_for_Andy_L2.Visibility = Visibility.Visible;
            path_for_Andy_JRGB.Visibility = Visibility.Visible;
            
            // Names beginning with "Animations" are driven by Storyboards; the "Animation_" names,
            // such as Animation_Off or Animation_Breathing, fail this test and go to the Style
            // branch.
            if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {              
                // Short pause of SleepTime milliseconds before the Storyboard work below.
                Thread.Sleep(SleepTime);

                // The listed effects keep their fixed colors from the resources; every other
                // Storyboard effect gets the requested color on its own shapes first. For example
                // index 2, Animations_Meteor, is not listed, so the four Meteor shapes are filled
                // before its Storyboard starts.
                if (!(this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow")//Rainbow
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")//Lighting
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing")//ColorRing
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_Planetary")//Planetary
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor")//DoubleMeteor
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")
                    ))
                {
                    // Only these four effects have colorable shapes; any other name that reaches
                    // here, such as Animations_RainbowFlashing, matches no case and is left
                    // unchanged.
                    switch (this.ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Meteor_L1.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_L2_1.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_L2_2.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_JRGB.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Stack_L1.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_L2_1.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_L2_2.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_JRGB.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy"://能量
                            Energy_L1_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy_L2_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy_JRGB_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        /* 一掛車燈專有SytleResource定義 */
                        case "Animations_JCORSAIR_Marquee":
                            Marquee_L1.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_L2_1.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_L2_2.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_JRGB.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                }
                // Lighting is the only Storyboard effect that can run per zone; its Storyboards
                // are looked up by name plus a zone suffix.
                if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // If a previous effect left Storyboards running, they are stopped and all
                    // zones are reset to the Animation_NoAnimation style with red fills before the
                    // Lighting Storyboards start.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }
                        // Each zone's Tag is set to "Stop" before its Fill and Style are replaced,
                        // and to "Start" afterwards; every Style change in this method follows
                        // that order.
                        path_for_Andy_L1.Tag = "Stop";
                        path_for_Andy_L2.Tag = "Stop";
                        path_for_Andy_JRGB.Tag = "Stop";

                        path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(127, 255, 0, 0));
                        path_for_Andy_L2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        path_for_Andy_JRGB.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                        path_for_Andy_L1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Andy_L2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Andy_JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;

                        path_for_Andy_L1.Tag = "Start";
                        path_for_Andy_L2.Tag = "Start";
                        path_for_Andy_JRGB.Tag = "Start";
                        Animations = false;
                    }

                    if (In_AllArea)
                    {
                        // All three slots are refilled from "Animations_Lighting_0" to "_2"; a
                        // missing resource leaves its slot null and is skipped.
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Only the chosen zone is tagged "Stop" here, and only that zone's slot in
                        // Array_Storyboard is replaced and started; the other zones keep what they
                        // were running.
                        switch (In_Area)
                        {
                            case 0:
                                path_for_Andy_L1.Tag = "Stop";
                                break;
                            case 1:
                                path_for_Andy_L2.Tag = "Stop";
                                break;
                            case 2:
                                path_for_Andy_JRGB.Tag = "Stop";
                                break;
                        }
                        Array_Storyboard[In_Area] = TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Begin();

                    }
                }
                else if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    // Starts the per-zone Rainbow Storyboards "Animations_Rainbow_0" to "_2" in
                    // all three slots.
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        Array_Storyboard[i] = TryFindResource("Animations_Rainbow" + "_" + i.ToString()) as Storyboard;
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Begin();
                        }
                    }
                }
                else if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
                {
                    // Stops any running Storyboards, then applies Animation_NoAnimation to all
                    // zones with a fixed amber color (255, 148, 18). L1 uses the half alpha, and
                    // the other zones use the black-dependent alpha.
                    Animations = true;
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }
                    Thread.Sleep(SleepTime);

                    // If the style is not found, fills are still set, but the Tags stay "Stop" and
                    // the Styles are not changed.
                    this.StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Andy_L1.Tag = "Stop";
                    path_for_Andy_L2.Tag = "Stop";
                    path_for_Andy_JRGB.Tag = "Stop";

                    Thread.Sleep(SleepTime);

                    path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl_rgb, 255, 148, 18));
                    path_for_Andy_L2.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, 255, 148, 18));
                    path_for_Andy_JRGB.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, 255, 148, 18));
                    if (StyleResource != null)
                    {
                        path_for_Andy_L1.Style = StyleResource;
                        path_for_Andy_L2.Style = StyleResource;
                        path_for_Andy_JRGB.Style = StyleResource;
                        path_for_Andy_L1.Tag = "Start";
                        path_for_Andy_L2.Tag = "Start";
                        path_for_Andy_JRGB.Tag = "Start";
                    }
                }
                else
                {
                    // Generic Storyboard effect: everything running is stopped first, so only one
                    // whole-board Storyboard plays at a time.
                    Animations = true;
                    // 先停止所有特效                    
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }
                    Thread.Sleep(SleepTime);

                    // The overlays hidden at the top are shown again here, because these
                    // Storyboards animate the overlay elements.
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    Animation3.Visibility = Visibility.Visible;

                    // The Storyboard is stored in slot 0 under the effect's plain name, with no
                    // zone suffix, so a later call can stop it through the same array.
                    Array_Storyboard[0] = TryFindResource(this.ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                // Style-based effects: the resource with the effect's name is looked up as a
                // Style; it is null if missing or of another type, and the branches below then
                // skip the Style swap.
                StyleResource = TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style;

                // Tears down a previous Storyboard or music effect first, leaving all zones red on
                // Animation_NoAnimation, so the new Style starts from a known state.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }
                    path_for_Andy_L1.Tag = "Stop";
                    path_for_Andy_L2.Tag = "Stop";
                    path_for_Andy_JRGB.Tag = "Stop";

                    path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(127, 255, 0, 0));
                    path_for_Andy_L2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    path_for_Andy_JRGB.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                    path_for_Andy_L1.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Andy_L2.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Andy_JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;


                    path_for_Andy_L1.Tag = "Start";
                    path_for_Andy_L2.Tag = "Start";
                    path_for_Andy_JRGB.Tag = "Start";
                    Animations = false;
                }

                // Music styles always cover the whole board, whatever zone was asked for, and they
                // set Animations so the next Style-based call resets the zones first.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                // All three zones are stopped, recolored and given the same Style. L1 uses the
                // fixed half alpha, so for L1 even black gives alpha 127 rather than 0.
                if (In_AllArea)
                {

                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }
                    path_for_Andy_L1.Tag = "Stop";
                    path_for_Andy_L2.Tag = "Stop";
                    path_for_Andy_JRGB.Tag = "Stop";

                    Thread.Sleep(SleepTime);
                    // The Fill is replaced before the Style is applied.
                    path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl_rgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); ;
                    path_for_Andy_L2.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); ;
                    path_for_Andy_JRGB.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (this.StyleResource != null)
                    {
                        path_for_Andy_L1.Style = StyleResource;
                        path_for_Andy_L2.Style = StyleResource;
                        path_for_Andy_JRGB.Style = StyleResource;
                        path_for_Andy_L1.Tag = "Start";
                        path_for_Andy_L2.Tag = "Start";
                        path_for_Andy_JRGB.Tag = "Start";
                    }
                }
                else if (In_Area > -1)
                {
                    // Only the slot for this zone is stopped. In_Area must be 0 to 2 to index the
                    // three-slot array, which the earlier guard ensures except for style index 30.
                    if (Array_Storyboard[In_Area] != null)
                        Array_Storyboard[In_Area].Stop();
                    // Per-zone update: the zone always gets the new color. Its Style is swapped,
                    // with the Stop, pause, Start sequence, only when the Style lookup succeeded.
                    switch (In_Area)
                    {
                        case 0:
                            path_for_Andy_L1.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Andy_L1.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                path_for_Andy_L1.Style = StyleResource;
                                path_for_Andy_L1.Tag = "Start";
                            }
                            break;
                        case 1:
                            path_for_Andy_L2.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Andy_L2.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                path_for_Andy_L2.Style = StyleResource;
                                path_for_Andy_L2.Tag = "Start";
                            }
                            break;
                        case 2:
                            path_for_Andy_JRGB.Fill = new SolidColorBrush(Color.FromArgb(AlphaControl, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Andy_JRGB.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                path_for_Andy_JRGB.Style = StyleResource;
                                path_for_Andy_JRGB.Tag = "Start";
                            }
                            break;

                    }
                }
            }
        }
    }
}
