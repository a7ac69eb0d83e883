/*
 * Shows a motherboard picture with overlay shapes for three lighting zones, and previews a chosen
 * lighting style on those zones. The constructor finds a picture name for the given device. It
 * fetches the picture on a background task into a local cache folder if it is not already there,
 * then, on the UI thread, shows it with the zone overlays or falls back to a built-in picture with
 * the overlays hidden. SetStyleEffect maps a style index to a resource key and then does one of
 * two things: it starts storyboards kept in Array_Storyboard, or it applies a Style and a fill
 * colour to the zone shapes. The Animations flag records whether storyboards must be stopped and
 * the zones reset before a static style is applied. SetStyleEffect does nothing until the cached
 * picture file exists, so it depends on the constructor having found and stored a device picture.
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
using System.Windows.Threading;
using System.Threading;
using System.Threading.Tasks;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D54_1_X570S.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D54_1_X570S : UserControl
    {
        /// <summary>
        /// True after a storyboard style, Weather or a music style has been applied. The next
        /// Lighting or static style then stops every storyboard slot and resets the three zone
        /// shapes to the no-animation style before applying its own, and clears this flag.
        /// </summary>
        bool Animations;
        /// <summary>
        /// Style for the current static style: the ItemStylesName entry in the Style branch, or the
        /// no-animation style for Weather. It is applied to the zone shapes only when the lookup
        /// found it; a missing key leaves it null.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Used whenever the built-in fallback picture is shown. It hides the three zone overlays
        /// and the animation layer but makes the layout visible, which the constructor hid at
        /// start.
        /// </summary>
        private void HiddenAnimation()
        {
            PCH_BasicStyle.Visibility = Visibility.Hidden;
            this.Animation.Visibility = Visibility.Hidden;

            JRGB_1_BasicStyle.Visibility = Visibility.Hidden;
            JRGB_2_BasicStyle.Visibility = Visibility.Hidden;

            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Counterpart of HiddenAnimation. It is called only after the device's own cached picture
        /// has loaded into bg.
        /// </summary>
        private void ShowAnimation()
        {
            PCH_BasicStyle.Visibility = Visibility.Visible;
            this.Animation.Visibility = Visibility.Visible;

            JRGB_1_BasicStyle.Visibility = Visibility.Visible;
            JRGB_2_BasicStyle.Visibility = Visibility.Visible;

            LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// One slot per zone: 0 is the PCH shape, 1 and 2 are the two JRGB shapes. Slot 0 also
        /// holds the single whole-board storyboard for generic animations. Slots stay null until a
        /// resource lookup succeeds, which is why every stop loop checks for null.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];
        List<System.Windows.Shapes.Rectangle> listRest = new List<System.Windows.Shapes.Rectangle>();
        List<System.Windows.Controls.RadioButton> listRadio = new List<System.Windows.Controls.RadioButton>();
        /// <summary>
        /// Milliseconds the calling thread sleeps between stopping one effect and applying the
        /// next. These sleeps run inside SetStyleEffect and block whatever thread calls it.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Maps the style index to a resource key. Keys beginning with "Animations" are looked up
        /// as Storyboards; the others are looked up as Styles. Some indexes share a key: 11, 12 and
        /// 14 all map to "Animation_MusicPOP", and 1 and 30 both map to "Animations_Rainbow".
        /// </summary>
        string[] ItemStylesName = new string[] {
        "Animation_Off",//0
        "Animations_Rainbow",//1
        "Animations_Meteor",//2
        "Animations_Stack",//3
        "Animation_Breathing",//4
        "Animation_Flashing",//5
        "Animation_Doubleflashing",//6
        "Animation_NoAnimation",//7
        "Animations_Lighting",//8
        "Animation_CPUTemp",//9
        "Animation_Random",//10
        "Animation_MusicPOP",//11
        "Animation_MusicPOP",//12
        "Animation_Music",//13
        "Animation_MusicPOP",//14
        "Animation_Music",//15
        "Animations_ColorRing",//16
        "Animations_Planetary",//17
        "Animations_DoubleMeteor",//18
        "Animations_Energy",//19
        "Animations_JCORSAIR_Blink",//20
        "Animations_JCORSAIR_Clock",//21
        "Animations_JCORSAIR_ColorPulse",//22
        "Animations_JCORSAIR_ColorShift",//23
        "Animations_JCORSAIR_ColorWave",//24
        "Animations_JCORSAIR_Marquee",//25
        "Animations_JCORSAIR_Visor",//26
	    "Animations_RainbowFlashing",//27
        "Animations_RainbowDoubleflashing",//28
	    "Animations_Weather",//29
        "Animations_Rainbow",//30
        };

        //Download
        string DownloadUrl = string.Empty;
        /// <summary>
        /// SavePath and SaveName stay empty until the background task sets them. SetStyleEffect
        /// tests their concatenation with File.Exists, and an empty path never exists, so styles
        /// are ignored when no picture was found.
        /// </summary>
        string SavePath = string.Empty;
        string SaveName = string.Empty;
        /// <summary>
        /// Device is compared with the first comma-separated field of each image definition entry.
        /// All picture loading after that match either runs on a background task or, when no entry
        /// matches, inline on the calling thread.
        /// </summary>
        public UC_Panel_7D54_1_X570S(string Device)
        {
            InitializeComponent();

            // Kept hidden until one of the picture branches calls HiddenAnimation or
            // ShowAnimation, so nothing shows before a picture has been chosen.
            LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;

            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // Each entry is read as device, an optional MKT filter and the picture file name.
                // For example, "X,,a.png" matches device "X" on any platform, while "X,ABC,b.png"
                // matches only when the platform MKT string contains "ABC". The loop stops at the
                // first entry that passes.
                string[] Define = DataCenter.List_Device_Image_Define[i].Split(',');
                if (Define[0].Equals(Device))
                {
                    if (Define[1] == "" || DataCenter.PlatformInfo.MKT.Contains(Define[1]))
                    {
                        imageName = Define[2];
                        break;
                    }


                }
            }

            if (imageName != string.Empty)
            {
                // The download and its sleeps run on a thread-pool task so the UI is not blocked.
                // Every access to window elements from this task is marshalled through the
                // application dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // Synchronous Invoke, so the overlay state is known before deciding. If the
                    // loading overlay is already visible, this task neither starts it nor hides it
                    // later.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();

                        }), null);
                    }

                    // Chooses between the two picture servers. The first is used when either the
                    // OS LCID or the display LCID equals 2052, or when the home geographic region
                    // is "CN"; otherwise the second is used. The picture file name is appended to
                    // either base.
                    if ((DataCenter.PlatformInfo.OS_LCID == 2052)
                        || (DataCenter.PlatformInfo.DisplayLCID == 2052)
                        || (Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN"))
                    {
                        DownloadUrl = " https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }


                    // Cache location under the platform's ProgramData path. The cached file keeps
                    // the picture name from the definition entry, so each distinct picture is
                    // downloaded once.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = imageName;
                    // A cached file is reused without contacting the server. Only a missing file
                    // triggers the download loop.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Up to three attempts, with a 100 ms pause after each failure. After a
                        // reported success, it checks up to three times, 100 ms apart, for the
                        // file to appear, then leaves the retry loop whether or not the file
                        // appeared.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName) == true)
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                for (int w = 0; w < 3; w++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (w + 1).ToString());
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

                    // Queued on the UI thread with BeginInvoke. The task ends without waiting for
                    // the picture to be shown.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                // OnLoad makes EndInit read the whole file into memory, so the
                                // file is not held open afterwards. That lets the catch below
                                // delete a file that failed to decode.
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bitmapImage.EndInit();
                                bg.Source = bitmapImage;
                                // The board's own picture is shown, so the zone overlays are shown
                                // with it. If loading throws, the cached file is removed so it is
                                // fetched again, and the built-in picture is shown instead.
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }

                        }
                        // Checked again rather than using else. A cached file that failed to load
                        // was deleted above, so this branch then shows the built-in picture. It
                        // also covers a download that never produced a file.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png", UriKind.Absolute);
                                bitmapImage.EndInit();
                                bg.Source = bitmapImage;
                                HiddenAnimation();
                            }
                            catch { }
                        }

                        // The loading overlay is stopped and collapsed only when this task was the
                        // one that showed it.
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
                // No definition matched the device, so the built-in picture is shown straight away
                // on the calling thread. SavePath and SaveName remain empty here, so later
                // SetStyleEffect calls return immediately.
                try
                {
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png", UriKind.Absolute);
                    bitmapImage.EndInit();
                    bg.Source = bitmapImage;
                    HiddenAnimation();
                }
                catch { }
            }

        }


        /// <summary>
        /// In_AllArea applies the style to all three zones. Otherwise In_Area picks the zone: 0 is
        /// PCH, 1 is JRGB_1, 2 is JRGB_2, and a negative value changes no zone in the Lighting and
        /// Style branches. In_StyleIndex indexes ItemStylesName, and In_ColorValue supplies red,
        /// green and blue in its first three bytes.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Previews are drawn only over the device's own cached picture. When the built-in
            // fallback is shown, no cached file exists and the call has no effect.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }

            // There are no zone shapes above index 2, so such areas are turned away. Style 30 is
            // let through: its key, "Animations_Rainbow", reaches the whole-board storyboard
            // branch, which never uses In_Area.
            if (In_Area > 2 && In_StyleIndex != 30)
            {
                return;
            }

            // Pure black is treated as off. For example, colour (0,0,0) gives alpha 0 and a fully
            // transparent fill, while (1,0,0) keeps alpha 0xff and stays visible.
            byte alpha = 0xff;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                alpha = 0x00;

            // Starting state for every style: the whole-board animation layer is hidden and all
            // zone shapes are visible. Only the generic storyboard branch turns the animation
            // layer back on.
            this.Animation.Visibility = Visibility.Hidden;
            PCH_BasicStyle.Visibility = Visibility.Visible;

            JRGB_1_BasicStyle.Visibility = Visibility.Visible;
            JRGB_2_BasicStyle.Visibility = Visibility.Visible;

            // True only when the key starts with "Animations". A key such as "Animation_Off" lacks
            // the "s", so it takes the Style branch at the end.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                System.Threading.Thread.Sleep(SleepTime);
                // Only storyboard styles missing from this list reach the switch, and only four of
                // them have a case there. Meteor, Stack, Energy and JCORSAIR_Marquee get the user
                // colour. Others, such as Weather or RainbowFlashing, match no case and set no
                // colour here.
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
                    // Each case paints one PCH layer and both JRGB masks with the user colour, at
                    // the black-derived alpha, before the storyboard is started further down.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            PCH_Meteor_Stack_Energy.Fill =
                                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha,
                                                In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_1_Mask.Fill =
                                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha,
                                                In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2_Mask.Fill =
                                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha,
                                                In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            PCH_Meteor_Stack_Energy.Fill =
                                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha,
                                                In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_1_Mask.Fill =
                                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha,
                                                In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2_Mask.Fill =
                                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha,
                                                In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            PCH_Energy_Mask.Fill =
                                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha,
                                                In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_1_Mask.Fill =
                                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha,
                                                In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2_Mask.Fill =
                                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha,
                                                In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            PCH_Marquee.Fill =
                                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha,
                                                In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_1_Mask.Fill =
                                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha,
                                                In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2_Mask.Fill =
                                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha,
                                                In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }

                }
                //Lighting
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // Coming from a storyboard, music or Weather style: every slot is stopped and
                    // each zone is reset to the no-animation style with a fixed red fill. PCH gets
                    // alpha 0x7f and the JRGB zones 0xff. This is the same reset used at the top
                    // of the Style branch.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        // The Tag is set to "Stop" before the style swap and to "Start" after it.
                        // This is the same order used everywhere a zone style is replaced in this
                        // method.
                        PCH_BasicStyle.Tag = "Stop";
                        JRGB_1_BasicStyle.Tag = "Stop";
                        JRGB_2_BasicStyle.Tag = "Stop";
                        PCH_BasicStyle.Fill = new SolidColorBrush(
                                                               System.Windows.Media.Color.FromArgb(0x7f,
                                                               0xff, 0x00, 0x00));
                        JRGB_1_BasicStyle.Fill = new SolidColorBrush(
                                                               System.Windows.Media.Color.FromArgb(0xff,
                                                               0xff, 0x00, 0x00));
                        JRGB_2_BasicStyle.Fill = new SolidColorBrush(
                                                               System.Windows.Media.Color.FromArgb(0xff,
                                                               0xff, 0x00, 0x00));
                        PCH_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        JRGB_1_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        JRGB_2_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        PCH_BasicStyle.Tag = "Start";
                        JRGB_1_BasicStyle.Tag = "Start";
                        JRGB_2_BasicStyle.Tag = "Start";
                        Animations = false;
                    }
                    if (In_AllArea == true)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            // Lighting uses one storyboard per zone, keyed as the style name, an
                            // underscore and the slot index. For example, slot 2 looks up
                            // "Animations_Lighting_2". A key that is not found leaves the slot
                            // null and nothing starts for that zone.
                            Array_Storyboard[i] = (Storyboard)TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Only the chosen zone's tag is set to "Stop", and only its slot is looked
                        // up and begun. The storyboards in the other two slots are left as they
                        // are.
                        switch (In_Area)
                        {
                            case 0: PCH_BasicStyle.Tag = "Stop"; break;
                            case 1: JRGB_1_BasicStyle.Tag = "Stop"; break;
                            case 2: JRGB_2_BasicStyle.Tag = "Stop"; break;
                        }
                        Array_Storyboard[In_Area] = (Storyboard)TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                    // Returns here so the Default, Weather and generic storyboard branches below
                    // never run for Lighting.
                    return;
                }
                else
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = (Storyboard)TryFindResource("Animations_Rainbow" + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
                    {
                        // Weather applies the no-animation style to all three zones with a fixed
                        // fill of 0xff, 0x94, 0x12. The alpha still comes from the user colour, so
                        // black makes the zones transparent. Setting Animations makes the next
                        // static style reset the zones first.
                        Animations = true;
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        System.Threading.Thread.Sleep(SleepTime);
                        StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                        PCH_BasicStyle.Tag = "Stop";
                        JRGB_1_BasicStyle.Tag = "Stop";
                        JRGB_2_BasicStyle.Tag = "Stop";

                        System.Threading.Thread.Sleep(SleepTime);
                        PCH_BasicStyle.Fill = new SolidColorBrush(
                                                               System.Windows.Media.Color.FromArgb(alpha,
                                                               0xff, 0x94, 0x12));
                        JRGB_1_BasicStyle.Fill = new SolidColorBrush(
                                                               System.Windows.Media.Color.FromArgb(alpha,
                                                               0xff, 0x94, 0x12));
                        JRGB_2_BasicStyle.Fill = new SolidColorBrush(
                                                               System.Windows.Media.Color.FromArgb(alpha,
                                                               0xff, 0x94, 0x12));

                        // If the no-animation style is not found, the zones keep their current
                        // style and only the fill changes.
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
                        // Generic storyboard styles, including style 30: stop every slot, show the
                        // whole-board animation layer and run a single storyboard, keyed by the
                        // plain style name, in slot 0. Slots 1 and 2 are stopped but not replaced.
                        Animations = true;
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        System.Threading.Thread.Sleep(SleepTime);
                        this.Animation.Visibility = Visibility.Visible;
                        // Slot 0 is overwritten by this lookup. A missing key stores null, so the
                        // next stop loop skips that slot.
                        Array_Storyboard[0] = (Storyboard)TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }

                    }
                }

            }
            else
            {
                // Looked up before the reset below, because the reset assigns the no-animation
                // style directly and does not touch this field. A missing key leaves it null, and
                // then only the fill colour is changed further down.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // 如果之前執行過動畫需要先停止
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
                    PCH_BasicStyle.Fill = new SolidColorBrush(
                                                           System.Windows.Media.Color.FromArgb(0x7f,
                                                           0xff, 0x00, 0x00));
                    JRGB_1_BasicStyle.Fill = new SolidColorBrush(
                                                           System.Windows.Media.Color.FromArgb(0xff,
                                                           0xff, 0x00, 0x00));
                    JRGB_2_BasicStyle.Fill = new SolidColorBrush(
                                                           System.Windows.Media.Color.FromArgb(0xff,
                                                           0xff, 0x00, 0x00));
                    PCH_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    JRGB_1_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    JRGB_2_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    PCH_BasicStyle.Tag = "Start";
                    JRGB_1_BasicStyle.Tag = "Start";
                    JRGB_2_BasicStyle.Tag = "Start";
                    Animations = false;
                }
                // Music 需要即時切換顏色(背景執行計數器)，所以暫時都不停止，只有換模式時才會需要停止
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    // Music styles always take the all-zone path, whatever In_AllArea was, and set
                    // Animations. The next non-music static style therefore runs the reset above
                    // before applying itself.
                    Animations = true;
                    In_AllArea = true;
                }

                // All-zone path: stop every slot, paint all three zones with the user colour, then
                // apply the style to each zone between "Stop" and "Start" tags. If the style was
                // not found, the tags stay at "Stop".
                if (In_AllArea == true)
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
                    PCH_BasicStyle.Fill = new SolidColorBrush(
                                                           System.Windows.Media.Color.FromArgb(alpha,
                                                           In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    JRGB_1_BasicStyle.Fill = new SolidColorBrush(
                                                           System.Windows.Media.Color.FromArgb(alpha,
                                                           In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    JRGB_2_BasicStyle.Fill = new SolidColorBrush(
                                                           System.Windows.Media.Color.FromArgb(alpha,
                                                           In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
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
                    // Single-zone path: stops only that zone's slot and always repaints its fill.
                    // The style swap and the Stop-to-Start tag change happen only when the style
                    // was found. Areas above 2 were already turned away at the top, so cases 0 to
                    // 2 cover every area that reaches here.
                    switch (In_Area)
                    {
                        case 0:
                            if (Array_Storyboard[In_Area] != null)
                            {
                                Array_Storyboard[In_Area].Stop();
                            }
                            PCH_BasicStyle.Fill = new SolidColorBrush(
                                                                   System.Windows.Media.Color.FromArgb(alpha,
                                                                   In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                PCH_BasicStyle.Tag = "Stop";

                                System.Threading.Thread.Sleep(SleepTime);
                                PCH_BasicStyle.Style = StyleResource;
                                PCH_BasicStyle.Tag = "Start";
                            }
                            break;

                        case 1:
                            if (Array_Storyboard[In_Area] != null)
                            {
                                Array_Storyboard[In_Area].Stop();
                            }
                            JRGB_1_BasicStyle.Fill = new SolidColorBrush(
                                                                   System.Windows.Media.Color.FromArgb(alpha,
                                                                   In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                JRGB_1_BasicStyle.Tag = "Stop";

                                System.Threading.Thread.Sleep(SleepTime);
                                JRGB_1_BasicStyle.Style = StyleResource;
                                JRGB_1_BasicStyle.Tag = "Start";
                            }
                            break;

                        case 2:
                            if (Array_Storyboard[In_Area] != null)
                            {
                                Array_Storyboard[In_Area].Stop();
                            }
                            JRGB_2_BasicStyle.Fill = new SolidColorBrush(
                                                                   System.Windows.Media.Color.FromArgb(alpha,
                                                                   In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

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
    }
}
