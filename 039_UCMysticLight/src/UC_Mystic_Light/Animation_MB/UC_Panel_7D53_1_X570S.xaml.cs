/*
 * Shows a board picture for the device, with three lighting areas over it: area 0 is
 * PCH_BasicStyle, area 1 is JRGB_1_BasicStyle and area 2 is JRGB_2_BasicStyle. The constructor
 * looks up the picture file name for the device. A background task downloads the picture if it is
 * not cached, then goes back to the UI thread to load it, or a built-in fallback picture.
 * SetStyleEffect then applies effects to all areas or to one area by picking a named Storyboard or
 * Style resource from ItemStylesName. The Animations flag and the Array_Storyboard slots carry
 * state between calls, so each call first stops what the previous one started.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D53_1_X570S.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D53_1_X570S : UserControl
    {
        #region  -- Local variable declaration --

        /// <summary>
        /// One storyboard slot per lighting area, indexed by area number. Slot 0 also holds the
        /// single storyboard used by whole-board animations, so every effect change stops all three
        /// slots before starting a new one.
        /// </summary>
        private readonly Storyboard[] Array_Storyboard = new Storyboard[3];
        private readonly List<Rectangle> listRest = new List<Rectangle>();
        private readonly List<System.Windows.Controls.RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Delay in milliseconds between stopping an effect and applying the next one. It runs with
        /// Thread.Sleep on the thread that calls SetStyleEffect.
        /// </summary>
        private readonly int SleepTime = 10;
        /// <summary>
        /// Maps the caller's style index to a resource key. Names starting with "Animations" are
        /// looked up as Storyboards, and the rest as Styles. Several indexes share a key: 11, 12
        /// and 14 are all MusicPOP, and 13 and 15 are both Music.
        /// </summary>
        private readonly string[] ItemStylesName = new string[] { "Animation_Off", "Animations_Rainbow", "Animations_Meteor", "Animations_Stack", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animations_Lighting", "Animation_CPUTemp", "Animation_Random", "Animation_MusicPOP", "Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP", "Animation_Music", "Animations_ColorRing", "Animations_Planetary", "Animations_DoubleMeteor", "Animations_Energy", "Animations_JCORSAIR_Blink", "Animations_JCORSAIR_Clock", "Animations_JCORSAIR_ColorPulse", "Animations_JCORSAIR_ColorShift", "Animations_JCORSAIR_ColorWave", "Animations_JCORSAIR_Marquee", "Animations_JCORSAIR_Visor", "Animations_RainbowFlashing", "Animations_RainbowDoubleflashing", "Animations_Weather", "Animations_Rainbow" };
        /// <summary>
        /// Set when a storyboard, weather or music effect is running. The next lighting or style
        /// effect first resets every area to the NoAnimation style and clears this flag.
        /// </summary>
        private bool Animations = false;
        /// <summary>
        /// Style found for the current call; it stays null when the key has no Style resource, and
        /// then the area styles are left unchanged.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// These three are written by the constructor's background task, and SetStyleEffect reads
        /// SavePath plus SaveName to decide whether it may act at all.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
        #endregion


        #region  -- Local function declaration --

        /// <summary>
        /// 隱藏動畫區
        /// </summary>
        private void HiddenAnimation()
        {
            // Used with the fallback picture: the area overlays are hidden, but LayoutRoot is made
            // visible so the plain picture still shows.
            PCH_BasicStyle.Visibility = Visibility.Hidden;
            Animation.Visibility = Visibility.Hidden;
            JRGB_2_BasicStyle.Visibility = Visibility.Hidden;
            JRGB_1_BasicStyle.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 顯示動畫區
        /// </summary>
        private void ShowAnimation()
        {
            // Used once the device's own picture has loaded: all area overlays and the root become
            // visible.
            PCH_BasicStyle.Visibility = Visibility.Visible;
            Animation.Visibility = Visibility.Visible;
            JRGB_2_BasicStyle.Visibility = Visibility.Visible;
            JRGB_1_BasicStyle.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }
        #endregion

        /// <summary>
        /// Device is matched against the first comma-separated field of each entry in
        /// DataCenter.List_Device_Image_Define.
        /// </summary>
        public UC_Panel_7D53_1_X570S(string Device)
        {
            InitializeComponent();

            // The root stays hidden until either ShowAnimation or HiddenAnimation runs, so nothing
            // is drawn before the picture is chosen.
            LayoutRoot.Visibility = Visibility.Hidden;
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // Each entry is read as "device,market,image". For example, "X,,a.png" matches
                // device X on any platform, because the market field is empty. "X,M,a.png" matches
                // only when PlatformInfo.MKT contains "M". The first matching entry wins.
                string[] value = DataCenter.List_Device_Image_Define[i].Split(',');
                if (value[0].Equals(Device))
                {
                    if (value[1] == "" || DataCenter.PlatformInfo.MKT.Contains(value[1]))
                    {
                        imageName = value[2];
                        break;
                    }
                }
            }

            // With no matching entry, the fallback picture is loaded at once and no download is
            // attempted.
            if (imageName != string.Empty)
            {
                // The download runs on a thread-pool task so the UI thread is not blocked. Every
                // UI change inside the task is marshalled back through the Dispatcher.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Invoke blocks until the UI thread answers. The task therefore knows whether
                    // a loading overlay was already showing before this control started its own.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    // The overlay and its storyboard are started only if nothing else had shown
                    // them. The same flag later decides whether this control hides the overlay
                    // again.
                    if (!loadingisRun)
                    { Application.Current.Dispatcher.BeginInvoke(new Action(() => { MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible; MainData.main_window.story.Begin(); }), null); }

                    // The download host is chosen by locale: a locale ID of 2052 in either the OS
                    // or display setting, or a home region of "CN", picks the first host.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    { DownloadUrl = " https://update-cn.example/autobios/product_pic/MB/" + imageName; }
                    else
                    { DownloadUrl = " https://update.example/autobios/product_pic/MB/" + imageName; }

                    // The picture is cached under the program data path. If a file with this name
                    // already exists there, the download is skipped entirely.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "Vendor Suite\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = imageName;

                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Up to three download attempts are made, 100 ms apart. A successful
                        // attempt ends the loop before the trailing sleep.
                        for (int j = 0; j < 3; j++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                // After a reported success, the code waits up to three times 100
                                // ms for the file to appear on disk before moving on.
                                for (int i = 0; i < 3; i++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (i + 1));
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

                    // All picture loading and visibility changes happen on the UI thread.
                    // BeginInvoke queues them without making the background task wait.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            //如果有下載完成，就直接使用下載的圖示
                            try
                            {
                                // OnLoad reads the whole image during EndInit, so the cached file
                                // is not held open afterwards.
                                BitmapImage bgImg = new BitmapImage();
                                bgImg.BeginInit();
                                bgImg.CacheOption = BitmapCacheOption.OnLoad;
                                bgImg.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bgImg.EndInit();
                                bg.Source = bgImg;

                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                // A file that cannot be decoded is deleted. The existence check
                                // that follows then fails, and the fallback picture is used
                                // instead. That second check has to re-test the disk rather than
                                // reuse the first result.
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bgImg = new BitmapImage();
                                bgImg.BeginInit();
                                bgImg.CacheOption = BitmapCacheOption.OnLoad;
                                // The fallback picture is embedded in the application assembly, so
                                // loading it does not depend on the download.
                                bgImg.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bgImg.EndInit();
                                bg.Source = bgImg;
                                HiddenAnimation();
                            }
                            catch
                            {
                            }
                        }
                        // The loading overlay is hidden only if this control was the one that
                        // showed it.
                        if (!loadingisRun)
                        { MainData.main_window.story.Stop(); MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed; }

                    }), null);
                });
            }
            else
            {
                //抓不到資料
                try
                {
                    // Same fallback as in the download path: the embedded picture is shown and the
                    // area overlays are hidden.
                    BitmapImage bgImg = new BitmapImage();
                    bgImg.BeginInit();
                    bgImg.CacheOption = BitmapCacheOption.OnLoad;
                    bgImg.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bgImg.EndInit();
                    bg.Source = bgImg;
                    HiddenAnimation();
                }
                catch
                {
                }
            }
        }

        #region  -- Public function declaration --
        /// <summary>
        /// 設定區域效果(全區/分區)
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Until the background task has stored the path and the file exists, every call
            // returns here. This also covers the fallback case, where no device picture was found.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }

            // Only areas 0 to 2 exist. A larger area number is accepted only with style index 30,
            // which maps to "Animations_Rainbow" and takes the whole-board storyboard path.
            // In_Area of -1 with In_AllArea false changes visibility but applies no effect.
            if (In_Area > 2 && In_StyleIndex != 30)
            {
                return;
            }

            // In_ColorValue needs at least three bytes, read as R, G, B. Pure black (0,0,0) is
            // shown as fully transparent (alpha 0) rather than drawn as black, and any other
            // colour is fully opaque.
            byte a = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                a = 0;
            }

            // The whole-board animation layer is hidden by default. Only the generic storyboard
            // branch below shows it again.
            Animation.Visibility = Visibility.Hidden;
            PCH_BasicStyle.Visibility = Visibility.Visible;
            JRGB_1_BasicStyle.Visibility = Visibility.Visible;
            JRGB_2_BasicStyle.Visibility = Visibility.Visible;

            // IndexOf == 0 means the key starts with "Animations". For example,
            // "Animations_Meteor" (index 2) goes down this branch, while "Animation_Breathing"
            // (index 4) does not, because its tenth character is "_" rather than "s".
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                System.Threading.Thread.Sleep(SleepTime);
                // Only Meteor, Stack, Energy and Marquee reach the switch below. The effects named
                // in this list do not take a colour, so their mask fills are left as they are.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {
                    // Each case tints the PCH shape that its storyboard animates, plus both JRGB
                    // masks, with the caller's colour and the alpha chosen above.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2_Mask.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Stack":
                            PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2_Mask.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Energy":
                            PCH_Energy_Mask.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2_Mask.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_JCORSAIR_Marquee":
                            PCH_Marquee.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2_Mask.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                }

                // Lighting is the only storyboard effect that can target a single area. It uses
                // per-area storyboards named "<key>_0" to "<key>_2".
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // If a whole-board or weather effect was running, every storyboard is stopped
                    // and all three areas are reset to the NoAnimation style with red fills. The
                    // PCH fill is at half alpha (127). The Tag is set to "Stop" before and "Start"
                    // after the style swap.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }

                        PCH_BasicStyle.Tag = "Stop";
                        JRGB_1_BasicStyle.Tag = "Stop";
                        JRGB_2_BasicStyle.Tag = "Stop";

                        PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(127, 255, 0, 0));
                        JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        PCH_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        JRGB_1_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        JRGB_2_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        PCH_BasicStyle.Tag = "Start";
                        JRGB_1_BasicStyle.Tag = "Start";
                        JRGB_2_BasicStyle.Tag = "Start";
                        Animations = false;
                    }

                    // For all areas, each slot is refilled from "Animations_Lighting_0".."_2". Any
                    // missing resource leaves a null slot that is simply skipped.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;

                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // For one area, only that area's tag and storyboard slot are touched, so
                        // the other two areas keep whatever they were showing.
                        switch (In_Area)
                        {
                            case 0:
                                PCH_BasicStyle.Tag = "Stop";
                                break;

                            case 1:
                                JRGB_1_BasicStyle.Tag = "Stop";
                                break;

                            case 2:
                                JRGB_2_BasicStyle.Tag = "Stop";
                                break;
                        }
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;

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
                            Array_Storyboard[i] = TryFindResource("Animations_Rainbow_" + i.ToString()) as Storyboard;

                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else
                    {//天氣
                        // The weather effect uses no storyboard: all storyboards are stopped, and
                        // the three areas get the NoAnimation style with a fixed colour. Only the
                        // alpha follows the caller's colour.
                        if (ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
                        {
                            Animations = true;

                            for (int i = 0; i < Array_Storyboard.Length; i++)
                            {
                                if (Array_Storyboard[i] != null)
                                {
                                    Array_Storyboard[i].Stop();
                                }
                            }

                            System.Threading.Thread.Sleep(SleepTime);

                            // If "Animation_NoAnimation" is not found, the fills change but the
                            // styles and tags stay at "Stop".
                            StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                            PCH_BasicStyle.Tag = "Stop";
                            JRGB_1_BasicStyle.Tag = "Stop";
                            JRGB_2_BasicStyle.Tag = "Stop";
                            System.Threading.Thread.Sleep(SleepTime);
                            PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(a, 255, 148, 18));
                            JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(a, 255, 148, 18));
                            JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(a, 255, 148, 18));

                            if (StyleResource != null)
                            {
                                PCH_BasicStyle.Style = StyleResource;
                                JRGB_1_BasicStyle.Style = StyleResource;
                                JRGB_2_BasicStyle.Style = StyleResource;
                                PCH_BasicStyle.Tag = "Start";
                                JRGB_1_BasicStyle.Tag = "Start";
                                JRGB_2_BasicStyle.Tag = "Start";
                            }
                        }
                        else
                        {
                            // Any other "Animations" key, for example Meteor or index 30 Rainbow,
                            // is played as one whole-board storyboard. The stored key itself is
                            // used as the resource name, and the storyboard runs in slot 0 after
                            // every slot has been stopped.
                            Animations = true;

                            for (int i = 0; i < Array_Storyboard.Length; i++)
                            {
                                if (Array_Storyboard[i] != null)
                                {
                                    Array_Storyboard[i].Stop();
                                }
                            }

                            System.Threading.Thread.Sleep(SleepTime);
                            // The animation layer is made visible before the storyboard begins,
                            // undoing the hide at the top of the method.
                            Animation.Visibility = Visibility.Visible;
                            Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;

                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                    }
                }
            }
            else
            {
                // From here, the key names a Style. A missing resource leaves StyleResource null,
                // and then only fills are updated.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // Leaving an animated effect for a style needs the same reset as the Lighting
                // path, so that no storyboard keeps driving the areas.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }

                    PCH_BasicStyle.Tag = "Stop";
                    JRGB_1_BasicStyle.Tag = "Stop";
                    JRGB_2_BasicStyle.Tag = "Stop";
                    PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(127, 255, 0, 0));
                    JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    PCH_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    JRGB_1_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    JRGB_2_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    PCH_BasicStyle.Tag = "Start";
                    JRGB_1_BasicStyle.Tag = "Start";
                    JRGB_2_BasicStyle.Tag = "Start";
                    Animations = false;
                }

                // Music styles are always applied to the whole board, whatever area was requested,
                // and they mark the board as animated. The next change therefore resets all areas
                // first.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // All three areas are stopped, recoloured and given the same style. The short
                // sleep separates the "Stop" tag from the new fill and style.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }

                    PCH_BasicStyle.Tag = "Stop";
                    JRGB_1_BasicStyle.Tag = "Stop";
                    JRGB_2_BasicStyle.Tag = "Stop";

                    System.Threading.Thread.Sleep(SleepTime);
                    PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        PCH_BasicStyle.Style = StyleResource;
                        JRGB_1_BasicStyle.Style = StyleResource;
                        JRGB_2_BasicStyle.Style = StyleResource;
                        PCH_BasicStyle.Tag = "Start";
                        JRGB_1_BasicStyle.Tag = "Start";
                        JRGB_2_BasicStyle.Tag = "Start";
                    }
                }
                else if (In_Area > -1)
                {
                    // For a single area, only that area's storyboard slot is stopped. This matters
                    // when it was started by a per-area Lighting effect.
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }

                    // The area number selects the shape: 0 is PCH, and 1 and 2 are the JRGB
                    // shapes. The fill is always updated, but the style and the Stop/Start tags
                    // change only when a Style was found.
                    switch (In_Area)
                    {
                        case 0:
                            PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                PCH_BasicStyle.Tag = "Stop";
                                System.Threading.Thread.Sleep(SleepTime);
                                PCH_BasicStyle.Style = StyleResource;
                                PCH_BasicStyle.Tag = "Start";
                            }
                            break;

                        case 1:
                            JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                JRGB_1_BasicStyle.Tag = "Stop";
                                System.Threading.Thread.Sleep(SleepTime);
                                JRGB_1_BasicStyle.Style = StyleResource;
                                JRGB_1_BasicStyle.Tag = "Start";
                            }
                            break;

                        case 2:
                            JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                JRGB_2_BasicStyle.Tag = "Stop";
                                System.Threading.Thread.Sleep(SleepTime);
                                JRGB_2_BasicStyle.Style = StyleResource;
                                JRGB_2_BasicStyle.Tag = "Start";
                            }
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
