/*
 * Shows a device picture in a WPF user control with overlay shapes that preview lighting effects.
 * The constructor maps a device id to an image file name through DataCenter's definition list. A
 * background task then downloads that image into a ProgramData folder if it is absent. Back on the
 * dispatcher it shows the image with the effect overlays, or falls back to a packaged picture with
 * the overlays hidden. SetStyleEffect maps a style index through ItemStylesName to a storyboard or
 * a Style resource and applies it to three shapes, areas 0 to 2. Successive calls share the
 * Array_Storyboard slots and the Animations flag.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Windows.System.UserProfile;
using UC_Mystic_Light;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D52_1_X570S : UserControl
    {
        /// <summary>
        /// Lookup table indexed directly by In_StyleIndex, so index 0 is Animation_Off and index 30
        /// is the final Animations_Rainbow, while the trailing comments count from 1. A name
        /// beginning with "Animations" is played as a storyboard resource; any other name is
        /// applied as a Style resource. Several indices repeat a name, for example 11, 12 and 14
        /// are all Animation_MusicPOP, so they resolve to the same resource.
        /// </summary>
        private string[] ItemStylesName = {
        "Animation_Off", // 1
        "Animations_Rainbow",
        "Animations_Meteor",
        "Animations_Stack",
        "Animation_Breathing",
        "Animation_Flashing",
        "Animation_Doubleflashing",
        "Animation_NoAnimation", // 8
        "Animations_Lighting",
        "Animation_CPUTemp",
        "Animation_Random",
        "Animation_MusicPOP",
        "Animation_MusicPOP",
        "Animation_Music",
        "Animation_MusicPOP",
        "Animation_Music", // 16
        "Animations_ColorRing",
        "Animations_Planetary",
        "Animations_DoubleMeteor",
        "Animations_Energy",
        "Animations_JCORSAIR_Blink",
        "Animations_JCORSAIR_Clock",
        "Animations_JCORSAIR_ColorPulse",
        "Animations_JCORSAIR_ColorShift",
        "Animations_JCORSAIR_ColorWave",  // 25
        "Animations_JCORSAIR_Marquee", 
        "Animations_JCORSAIR_Visor", 
        "Animations_RainbowFlashing",  //28
        "Animations_RainbowDoubleflashing",
        "Animations_Weather",
        "Animations_Rainbow" // 31
        };
        // 顯示 透明 版
        private void HiddenAnimation()
        {
            // Only the effect overlays are hidden here; LayoutRoot is made visible so the fallback
            // picture set just before this call can be seen.
            BasicStyle_IO_bg.Visibility = Visibility.Hidden;
            BasicStyle_IO.Visibility = Visibility.Hidden;
            BasicStyle_PCH_bg.Visibility = Visibility.Hidden;
            BasicStyle_PCH.Visibility = Visibility.Hidden;
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            BasicStyle_JRGB.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        // 顯示 動畫 版
        private void ShowAnimation()
        {
            // Counterpart used after the downloaded picture loads. It turns on every overlay, both
            // animation layers included, plus the root that the constructor hid at start.
            BasicStyle_IO_bg.Visibility = Visibility.Visible;
            BasicStyle_IO.Visibility = Visibility.Visible;
            BasicStyle_PCH_bg.Visibility = Visibility.Visible;
            BasicStyle_PCH.Visibility = Visibility.Visible;
            Animation1.Visibility = Visibility.Visible;
            Animation2.Visibility = Visibility.Visible;
            BasicStyle_JRGB.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// One slot per area: 0 is the IO shape, 1 the PCH shape and 2 the JRGB shape, matching the
        /// area switches below. Slot 0 also holds the single storyboard started for whole-board
        /// animations, and stopped storyboards stay in their slots until replaced.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Set to true after an animated, weather or music effect starts. The next Lighting or
        /// static-style call sees it and first stops all storyboards and resets the three shapes to
        /// Animation_NoAnimation before applying its own effect.
        /// </summary>
        private Boolean Animations;
        /// <summary>
        /// Last Style resolved by name. It may be null when no resource matches, in which case the
        /// fill still changes but the shape keeps its previous style.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Pause in milliseconds taken on the calling thread between stopping, refilling and
        /// restyling steps.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Written by the constructor's background task and read later by SetStyleEffect, whose
        /// first check depends on the full saved path.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        public UC_Panel_7D52_1_X570S(string Device)
        {
            InitializeComponent();
            // The root stays hidden until an image, downloaded or fallback, has been assigned, so
            // no empty frame is shown.
            LayoutRoot.Visibility = Visibility.Hidden;
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // Each entry is comma separated: field 0 is a device id, field 1 a filter that
                // must be empty or contained in PlatformInfo.MKT, field 2 the image file name. For
                // example, "dev,,pic.png" matches Device "dev" on any platform and yields
                // "pic.png"; the first matching entry wins.
                string[] templateName = DataCenter.List_Device_Image_Define[i].Split(',');

                if (templateName[0].Equals(Device))
                {
                    if (templateName[1] == "" || DataCenter.PlatformInfo.MKT.Contains(templateName[1]))
                    {
                     imageName = templateName[2];
                     break;
                    }
                }
            }

            if (imageName != String.Empty)
            {
                // Download and file checks run off the UI thread. Every touch of main_window or of
                // this control's elements is marshalled through the dispatcher, since WPF elements
                // may only be changed on their owning thread.
                Task.Factory.StartNew(action: () =>
                {
                    // The synchronous Invoke records whether a loading overlay was already
                    // showing. This task only starts and later stops the overlay when it was the
                    // one to show it, so an overlay owned by other work is left alone.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // The download host is chosen from the OS LCID, the display LCID or the user's
                    // home region; any one of the three matching selects the first host.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052
                                || DataCenter.PlatformInfo.DisplayLCID == 2052
                                || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = @" https://liveupdate-cn.vendor.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = @" https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }

                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Vendor Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // A cached file from an earlier run is reused without any network access.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Up to three download attempts with a 100 ms pause after each failure.
                        // After a successful call, the loop polls up to three more times, 100 ms
                        // apart, for the file to appear before giving up waiting.
                        for (int i = 0; i < 3; i++)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog(@"Download Image Success: " + SavePath + SaveName);
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                        break;
                                    Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog(@"wait image create: " + (j + 1));
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog(@"Download Image Fail: " + SavePath + SaveName);
                                Thread.Sleep(100);
                            }
                        }
                    }

                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // OnLoad decodes the whole file during EndInit, so the bitmap does not
                        // keep the file open. That lets the catch below delete a file that fails
                        // to decode.
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bmp = new BitmapImage();
                                bmp.BeginInit();
                                bmp.CacheOption = BitmapCacheOption.OnLoad;
                                bmp.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bmp.EndInit();
                                bg.Source = bmp;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog(@"Update Middle Image ex: " + ex.Message);
                                // Deleting an unreadable file makes the next check find nothing,
                                // so the packaged fallback is shown now. A later construction of
                                // this control will also download it again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is a separate check rather than an else, so it also catches the
                        // case where the decode above failed and the file was just deleted, or
                        // where every download attempt failed.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bmp = new BitmapImage();
                                bmp.BeginInit();
                                bmp.CacheOption = BitmapCacheOption.OnLoad;
                                bmp.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bmp.EndInit();
                                bg.Source = bmp;
                                HiddenAnimation();
                            }
                            catch
                            {

                            }

                        }
                       
                        // Uses the flag captured at the start of the task, so the overlay is
                        // hidden only if this task showed it.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                });

                // The rest of the constructor is the synchronous fallback, reached only when no
                // definition entry matched Device.
                return;
            }

            // Loads the picture packaged with the application and leaves the effect overlays
            // hidden.
            try
            {
                BitmapImage bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                bmp.EndInit();
                bg.Source = bmp;
                HiddenAnimation();
            }
            catch
            {

            }

        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Effects are applied only once the downloaded image exists at the saved path. Until
            // the background task has set the path fields and the file is in place, every call
            // returns without changing anything.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }

            // Areas above 2 are accepted only for style index 30. That index is
            // Animations_Rainbow, which goes down the storyboard branch that never uses In_Area as
            // an index.
            if (In_Area > 2 && In_StyleIndex != 30)
                return;

            // Pure black (0,0,0) is drawn with alpha 0, fully transparent; any other colour is
            // fully opaque. For example, (0,0,1) keeps alpha 0xFF.
            byte TransparentColor = 0xFF;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                TransparentColor = 0x00;

            // Every call starts by hiding both animation layers and showing the three area shapes.
            // Only the generic storyboard branch makes the animation layers visible again.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            BasicStyle_IO.Visibility = Visibility.Visible;
            BasicStyle_PCH.Visibility = Visibility.Visible;
            BasicStyle_JRGB.Visibility = Visibility.Visible;
            // A match at position 0 means the name starts with "Animations" (plural). A singular
            // "Animation_" name such as Animation_Breathing fails this test and takes the
            // static-style branch at the end.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);

                // Only Meteor, Stack, Energy and Marquee are recoloured with the requested colour,
                // each on its own mask shapes plus JRGB_Mask. Names passing this filter without a
                // case, such as Animations_RainbowFlashing or Animations_Weather, recolour nothing
                // here.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")
                    )
                {
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            IO_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_Mask.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            IO_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_Mask.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            IO_Energy2.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            PCH_Energy2.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_Mask.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            {
                                IO_Marquee.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                PCH_Marquee.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                JRGB_Mask.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            }
                            break;
                    }
                }

                // Lighting is the one storyboard effect driven per area. It looks up resources
                // named "Animations_Lighting_0" to "_2" and returns before the shared storyboard
                // and weather handling below.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // Resets after an earlier animated effect: the storyboards are stopped and the
                    // shapes are set to the no-animation style with a red fill, IO at alpha 127
                    // and the others opaque. The flag is then cleared, so the reset happens once.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop();
                        }
                        BasicStyle_IO.Tag = @"Stop";
                        BasicStyle_PCH.Tag = @"Stop";
                        BasicStyle_JRGB.Tag = @"Stop";
                        BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb((byte)127, (byte)255, (byte)0, (byte)0));
                        BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)0, (byte)0));
                        BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)0, (byte)0));
                        BasicStyle_IO.Style = TryFindResource("Animation_NoAnimation") as Style;
                        BasicStyle_PCH.Style = TryFindResource("Animation_NoAnimation") as Style;
                        BasicStyle_JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;
                        BasicStyle_IO.Tag = @"Start";
                        BasicStyle_PCH.Tag = @"Start";
                        BasicStyle_JRGB.Tag = @"Start";
                        Animations = false;
                    }

                    // When all areas are requested, each of the three slots is refilled with its
                    // numbered storyboard and started. A slot whose resource is missing becomes
                    // null and is skipped.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i) as Storyboard;
                            if (Array_Storyboard[i] != null) Array_Storyboard[i].Begin();
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Only the chosen shape's Tag is set to Stop before its storyboard is
                        // replaced; the other two keep running.
                        switch (In_Area)
                        {
                            case 0:
                                BasicStyle_IO.Tag = @"Stop";
                                break;
                            case 1:
                                BasicStyle_PCH.Tag = @"Stop";
                                break;
                            case 2:
                                BasicStyle_JRGB.Tag = @"Stop";
                                break;
                        }

                        // In_Area is used as an array index here behind the same area > -1 guard
                        // that the static path has. Only areas 0 to 2 reach this point through it
                        // and the check at the top.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
                        if (Array_Storyboard[In_Area] != null) Array_Storyboard[In_Area].Begin();
                    }
                    // Animations is deliberately left as it is here, so a Lighting effect alone
                    // does not trigger the reset on the next call.
                    return;
                }

                if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        Array_Storyboard[i] = TryFindResource("Animations_Rainbow_" + i) as Storyboard;
                        if (Array_Storyboard[i] != null) Array_Storyboard[i].Begin();
                    }
                    return;
                }

                // Weather ignores In_ColorValue except for its alpha, painting all three shapes a
                // fixed orange (255,148,18) under the no-animation style. Because Animations
                // becomes true, the next static or Lighting call resets them first.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
                {
                    Animations = true;
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop();
                    }
                    Thread.Sleep(SleepTime);
                    StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                    BasicStyle_IO.Tag = @"Stop";
                    BasicStyle_PCH.Tag = @"Stop";
                    BasicStyle_JRGB.Tag = @"Stop";
                    Thread.Sleep(SleepTime);
                    BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, 255, 148, 18));
                    BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, 255, 148, 18));
                    BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, 255, 148, 18));
                    // If the no-animation style cannot be found, the Tags stay at Stop and the
                    // shapes keep their old style with the new fill.
                    if (StyleResource != null)
                    {
                        BasicStyle_IO.Style = StyleResource;
                        BasicStyle_PCH.Style = StyleResource;
                        BasicStyle_JRGB.Style = StyleResource;
                        BasicStyle_IO.Tag = @"Start";
                        BasicStyle_PCH.Tag = @"Start";
                        BasicStyle_JRGB.Tag = @"Start";
                    }
                }
                else
                {
                    // Generic storyboard path: every slot is stopped, the animation layers are
                    // shown and one storyboard named exactly after the style is started in slot 0.
                    // For index 30 with area 5, this is where the call ends, using
                    // "Animations_Rainbow".
                    Animations = true;
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop();
                    }
                    Thread.Sleep(SleepTime);
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // Static branch: the style name itself is looked up as a Style, not a Storyboard.
                // For index 4 this is Animation_Breathing.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // Same one-time reset as in the Lighting branch, so that leftovers of a storyboard
                // effect do not mix with the static style.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop();
                    }
                    BasicStyle_IO.Tag = @"Stop";
                    BasicStyle_PCH.Tag = @"Stop";
                    BasicStyle_JRGB.Tag = @"Stop";
                    BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb((byte)127, (byte)255, (byte)0, (byte)0));
                    BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)0, (byte)0));
                    BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)0, (byte)0));
                    BasicStyle_IO.Style = TryFindResource("Animation_NoAnimation") as Style;
                    BasicStyle_PCH.Style = TryFindResource("Animation_NoAnimation") as Style;
                    BasicStyle_JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;
                    BasicStyle_IO.Tag = @"Start";
                    BasicStyle_PCH.Tag = @"Start";
                    BasicStyle_JRGB.Tag = @"Start";
                    Animations = false;
                }

                // Music styles are always applied to all three areas whatever In_AllArea says.
                // They also set Animations so the next call resets the shapes before applying its
                // own effect.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // All areas get the same fill and, when found, the same style, with the Tags set
                // to Stop around the change.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop();
                    }

                    BasicStyle_IO.Tag = @"Stop";
                    BasicStyle_PCH.Tag = @"Stop";
                    BasicStyle_JRGB.Tag = @"Stop";
                    Thread.Sleep(SleepTime);
                    BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        BasicStyle_IO.Style = StyleResource;
                        BasicStyle_PCH.Style = StyleResource;
                        BasicStyle_JRGB.Style = StyleResource;
                        BasicStyle_IO.Tag = @"Start";
                        BasicStyle_PCH.Tag = @"Start";
                        BasicStyle_JRGB.Tag = @"Start";
                    }
                }
                else
                {
                    // A single area gets its own storyboard stopped and then only its shape
                    // refilled and restyled. A negative area changes nothing in this branch.
                    if (In_Area > -1)
                    {
                        if (Array_Storyboard[In_Area] != null) Array_Storyboard[In_Area].Stop();
                        switch (In_Area)
                        {
                            case 0:
                                BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                // With no matching style, only the fill changes and the Tag is
                                // left as it was.
                                if (StyleResource != null)
                                {
                                    BasicStyle_IO.Tag = @"Stop";
                                    Thread.Sleep(SleepTime);
                                    BasicStyle_IO.Style = StyleResource;
                                    BasicStyle_IO.Tag = @"Start";
                                }
                                break;
                            case 1:
                                BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    BasicStyle_PCH.Tag = @"Stop";
                                    Thread.Sleep(SleepTime);
                                    BasicStyle_PCH.Style = StyleResource;
                                    BasicStyle_PCH.Tag = @"Start";
                                }
                                break;
                            case 2:
                                BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(TransparentColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    BasicStyle_JRGB.Tag = @"Stop";
                                    Thread.Sleep(SleepTime);
                                    BasicStyle_JRGB.Style = StyleResource;
                                    BasicStyle_JRGB.Tag = @"Start";
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
