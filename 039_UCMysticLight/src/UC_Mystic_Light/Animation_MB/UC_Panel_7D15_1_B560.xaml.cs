/*
 * Shows a motherboard picture for a device and plays lighting effects over it in three zones: the
 * main path path_for_Andy and the two paths path_for_Andy_JRGB_1 and path_for_Andy_JRGB_2. The
 * constructor looks up the device's image name. On a worker task it downloads that picture into a
 * ProgramData folder when it is not already there. Back on the UI thread it either shows the
 * picture with the effect layers or falls back to a packaged generic picture with the layers
 * hidden. SetStyleEffect acts only while that downloaded file exists, and it branches on the
 * style's name in ItemStylesName: names starting with "Animations" start storyboards kept in
 * Array_Storyboard, and the others apply a Style and a fill colour to the paths. The Animations
 * flag carries state between calls, so a later static or Lighting style first stops the running
 * storyboards and resets the paths.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;

using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

using UC_Mystic_Light;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D15_1_B560.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D15_1_B560 : UserControl
    {
        #region -- hidden and show control --
        /// <summary>
        /// Hides every effect layer but makes LayoutRoot visible, which the constructor hid at
        /// start, so the fallback picture appears without the zone paths, the top overlay or the
        /// animation layers.
        /// </summary>
        private void HiddenAnimation()
        {
            this.Animation1.Visibility = Visibility.Hidden;
            this.path_for_Andy.Visibility = Visibility.Hidden;
            this.top.Visibility = Visibility.Hidden;

            this.Animation2.Visibility = Visibility.Hidden;
            this.path_for_Andy_JRGB_1.Visibility = Visibility.Hidden;
            this.path_for_Andy_JRGB_2.Visibility = Visibility.Hidden;

            this.LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Counterpart of HiddenAnimation, used after the downloaded picture has loaded: shows both
        /// animation layers, the three zone paths and the top overlay, and also reveals LayoutRoot.
        /// </summary>
        private void ShowAnimation()
        {

            this.Animation1.Visibility = Visibility.Visible;
            this.path_for_Andy.Visibility = Visibility.Visible;
            this.top.Visibility = Visibility.Visible;

            this.Animation2.Visibility = Visibility.Visible;
            this.path_for_Andy_JRGB_1.Visibility = Visibility.Visible;
            this.path_for_Andy_JRGB_2.Visibility = Visibility.Visible;

            this.LayoutRoot.Visibility = Visibility.Visible;
        }
        #endregion

        #region -- storyboard mange --

        /// <summary>
        /// One slot per zone 0..2. Lighting stores its per-zone storyboards here, named after the
        /// style plus "_0", "_1" and "_2". Other storyboard effects use only slot 0. Any slot may
        /// be null, so every Stop or Begin checks for null first.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// Set to true after a storyboard-driven, Weather or music effect has started. The next
        /// static or Lighting call sees it, stops all storyboards, resets the three paths to red
        /// with the Animation_NoAnimation style, and clears it.
        /// </summary>
        bool Animations = false;
        /// <summary>
        /// Style most recently looked up by name for the static and Weather branches. It is null
        /// when no resource of that name is found; the fill still changes in that case, but the
        /// Style and the "Start" tag are not applied.
        /// </summary>
        Style StyleResource;
        List<Rectangle> listRest = new List<Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Milliseconds SetStyleEffect pauses between steps, for example after stopping
        /// storyboards, and between setting a path's Tag to "Stop" and assigning its new Style.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Indexed by the style index passed to SetStyleEffect. Names beginning with "Animations"
        /// go to the storyboard branch and names beginning with "Animation_" go to the Style
        /// branch. Indexes 11 to 15 all map onto the two music styles, and Animations_Rainbow sits
        /// at both 1 and 29, so different indexes can produce the same effect.
        /// </summary>
        string[] ItemStylesName = new string[]
        {
            "Animation_Off",
            "Animations_Rainbow",
            "Animations_Meteor",
            "Animations_Stack",
            "Animation_Breathing",
            "Animation_Flashing",
            "Animation_Doubleflashing",
            "Animation_NoAnimation",
            "Animations_Lighting",
            "Animation_CPUTemp",
            "Animation_Random",
            "Animation_MusicPOP",
            "Animation_MusicPOP",
            "Animation_Music",
            "Animation_MusicPOP",
            "Animation_Music",

            "Animations_ColorRing",
            "Animations_Planetary",
            "Animations_DoubleMeteor",
            "Animations_Energy",
            "Animations_JCORSAIR_Blink",
            "Animations_JCORSAIR_Clock",
            "Animations_JCORSAIR_ColorPulse",
            "Animations_JCORSAIR_ColorShift",
            "Animations_JCORSAIR_ColorWave",
            "Animations_JCORSAIR_Marquee",
            "Animations_JCORSAIR_Visor",
            "Animations_RainbowFlashing",
            "Animations_RainbowDoubleflashing",
            "Animations_Rainbow",
        };
        #endregion

        #region -- UI relative --

        /// <summary>
        /// Assigned by the constructor's background task, not by the constructor itself.
        /// SetStyleEffect checks SavePath + SaveName, so effects stay off until that task has run
        /// and the file is on disk.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;
        public UC_Panel_7D15_1_B560(string Device)
        {
            
            this.InitializeComponent();
            // Stays hidden until an image has been chosen; HiddenAnimation and ShowAnimation both
            // make it visible again.
            this.LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;

            // Each entry is split on commas into device, market filter and image file name. The
            // first entry wins whose device equals Device and whose filter is empty or contained
            // in PlatformInfo.MKT. For example, the entry "X,,b.png" with Device "X" yields
            // imageName "b.png" on any platform.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] templist = DataCenter.List_Device_Image_Define[i].Split(',');
                if (templist[0].Equals(Device))
                {
                    if (templist[1] == "" || DataCenter.PlatformInfo.MKT.Contains(templist[1]))
                    {
                        imageName = templist[2];
                        break;
                    }
                }
            }

            // With an image name, the rest runs on a worker task because the download can block.
            // Without one, no download is attempted and the packaged fallback is shown at once on
            // this thread.
            if (imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // Invoke blocks the worker until the UI thread has read whether the loading
                    // canvas is already visible. If it was not visible, this task shows it here
                    // and hides it again at the end. A loading screen that something else started
                    // is left running.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => 
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // The download host depends on locale: the alternate host is used when the OS
                    // or display LCID is 2052 or the home region is "CN", and the default host
                    // otherwise.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    }

                    // The picture is cached under ProgramData, and the File.Exists check below
                    // skips the download whenever a copy is already there.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Control Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;

                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Up to three download attempts, with 100 ms between failures. After a
                        // reported success the loop stops and waits up to three 100 ms intervals
                        // for the file to appear, because the UI step below decides by
                        // File.Exists.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1).ToString());
                                }
                                break;
                            }
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                            Thread.Sleep(100);
                        }
                    }

                    // Everything that touches bg, top and the loading canvas is queued to the UI
                    // thread. This block is queued after the BeginInvoke that showed the loading
                    // canvas.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi = new BitmapImage();

                                bi.BeginInit();
                                // With OnLoad the whole file is read during EndInit, so decode
                                // errors surface inside this try and the file is not kept open
                                // afterwards, which allows the catch to delete it.
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bi.EndInit();

                                bg.Source = bi;

                                // Device "MS-7D15_2" gets its own top overlay; every other device
                                // that reaches this point gets the other packaged overlay.
                                if (Device == "MS-7D15_2")
                                {
                                    top.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mag_B560_torpedo_top.png"));
                                }
                                else
                                {
                                    top.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mag_B560_tomahawk_wifi_top.png"));
                                }

                                ShowAnimation();
                            }
                            catch(Exception e)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + e.Message);
                                // Deleting an unreadable file makes the next check true, so the
                                // fallback is shown immediately and a later construction downloads
                                // the picture again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is not an else: it also runs after the catch above has removed a
                        // bad file. The fallback picture is shown with all effect layers hidden. A
                        // failure here is swallowed and leaves bg unchanged.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi = new BitmapImage();

                                bi.BeginInit();
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bi.EndInit();

                                bg.Source = bi;
                                HiddenAnimation();
                            }
                            catch
                            {
                                
                            }

                        }

                        // Undoes the loading screen only when this task was the one that showed
                        // it.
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
                // No matching entry: the packaged generic picture is shown synchronously with the
                // effect layers hidden, and any load failure is ignored.
                try
                {
                    BitmapImage bi = new BitmapImage();

                    bi.BeginInit();
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bi.EndInit();

                    bg.Source = bi;
                    HiddenAnimation();
                }
                catch
                {
                }
            }
        }

        #endregion

        #region --Methon--

        /// <summary>
        /// Applies style In_StyleIndex with colour In_ColorValue (R, G and B in elements 0, 1 and
        /// 2) to all three zones, or only to zone In_Area (0 is the main path, 1 and 2 are the JRGB
        /// paths). It touches WPF elements, so it must run on the thread that owns them, and each
        /// Thread.Sleep(SleepTime) pauses that thread.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Effects run only over the downloaded board picture. While the fallback picture is
            // shown, or before the background task has saved the file, the call is ignored.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }
            // Only zones 0, 1 and 2 exist (one storyboard slot each in Array_Storyboard), so a
            // higher area is dropped unless the style index is 30. Index 30 is one past the last
            // entry of ItemStylesName (30 entries, 0..29), so it returns here as well.
            if ((In_Area > 2 && In_StyleIndex != 30) || In_StyleIndex >= ItemStylesName.Length)
            {
                return;
            }

            // Brightness is used as the alpha. A black input such as {0, 0, 0} gives alpha 0, so
            // the zone becomes fully transparent rather than drawn black; any other colour, such
            // as {255, 0, 0}, is opaque. Saturation (127) is the alpha for the main path in
            // several branches, which draws it half transparent while the JRGB paths stay opaque.
            byte Brightness = 255;//亮度
            byte Saturation = 127;//飽和度
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                Brightness = 0;
            }

            #region --Jering_Dragon--
            // Every call starts from this layout, with both animation layers hidden and the three
            // zone paths shown. Only the generic storyboard branch below makes the animation
            // layers visible again.
            this.Animation1.Visibility = Visibility.Hidden;
            this.Animation2.Visibility = Visibility.Hidden;
            this.path_for_Andy.Visibility = Visibility.Visible;
            this.path_for_Andy_JRGB_1.Visibility = Visibility.Visible;
            this.path_for_Andy_JRGB_2.Visibility = Visibility.Visible;
            #endregion --Jering_Dragon--

            // IndexOf(...) == 0 works as a prefix test, so every "Animation_" name falls through
            // to the Style branch at the end.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                //Rainbow, Lighting -> = It will see in XAML.

                //Meteor build color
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
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {
                    // Only these four effects take the caller's colour, through the fills of their
                    // three shapes. For example, Animations_Meteor paints Meteor, Meteor_JRGB_1
                    // and Meteor_JRGB_2. Excluded names and the rainbow flashing ones keep their
                    // colours from XAML. The storyboard itself is started further down.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Meteor.Fill =new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Stack.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            Energy_L1_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy_JRGB_1_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy_JRGB_2_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            Marquee.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        default:
                            break;
                    }
                }

                //Lighting
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // Coming from a storyboard, Weather or music effect: every storyboard is
                    // stopped and the three paths go back to a red, non-animated state before the
                    // Lighting storyboards are loaded.
                    if (Animations)//old storyboard need clear
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        path_for_Andy.Tag = "Stop";
                        path_for_Andy_JRGB_1.Tag = "Stop";
                        path_for_Andy_JRGB_2.Tag = "Stop";

                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Saturation, 255, 0, 0));
                        path_for_Andy_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        path_for_Andy_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                        path_for_Andy.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Andy_JRGB_1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Andy_JRGB_2.Style = TryFindResource("Animation_NoAnimation") as Style;

                        path_for_Andy.Tag = "Start";
                        path_for_Andy_JRGB_1.Tag = "Start";
                        path_for_Andy_JRGB_2.Tag = "Start";
                        Animations = false;
                    }

                    // All zones: the storyboards "Animations_Lighting_0", "_1" and "_2" are looked
                    // up and started, and any missing one leaves its slot null.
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
                        return;
                    }
                    else if (In_Area > -1)
                    {
                        // Single zone, for example In_Area 1: path_for_Andy_JRGB_1 is tagged
                        // "Stop", and slot 1 receives and starts "Animations_Lighting_1" while the
                        // other zones keep running. In_Area is at most 2 here, because the guard
                        // at the top rejects larger areas for this index.
                        switch (In_Area)
                        { 
                            case 0:
                                path_for_Andy.Tag = "Stop";
                                break;
                            case 1:
                                path_for_Andy_JRGB_1.Tag = "Stop";
                                break;
                            case 2:
                                path_for_Andy_JRGB_2.Tag = "Stop";
                                break;
                        }

                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                            return;
                        }
                    }
                }
                else
                {
                    //Animation Default build
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        // Default effect: the per-zone rainbow storyboards "Animations_Rainbow_0"
                        // to "_2" are loaded into slots 0..2 and started.
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource("Animations_Rainbow" + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                        return;
                    }

                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
                    {
                        // Weather stops all storyboards, fills the three paths orange (the main
                        // path at alpha Saturation, the others at Brightness) and applies
                        // Animation_NoAnimation. Animations stays true, so the next static or
                        // Lighting call resets the paths.
                        Animations = true;
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        Thread.Sleep(SleepTime);

                        StyleResource = (TryFindResource("Animation_NoAnimation") as Style);

                        path_for_Andy.Tag = "Stop";
                        path_for_Andy_JRGB_1.Tag = "Stop";
                        path_for_Andy_JRGB_2.Tag = "Stop";
                        Thread.Sleep(SleepTime);

                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Saturation, 255, 148, 18));
                        path_for_Andy_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(Brightness, 255, 148, 18));
                        path_for_Andy_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, 255, 148, 18));

                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource;
                            path_for_Andy_JRGB_1.Style = StyleResource;
                            path_for_Andy_JRGB_2.Style = StyleResource;

                            path_for_Andy.Tag = "Start";
                            path_for_Andy_JRGB_1.Tag = "Start";
                            path_for_Andy_JRGB_2.Tag = "Start";
                            return;
                        }
                    }
                    else
                    {
                        // Every other storyboard effect covers the whole board, whatever In_Area
                        // says. All slots are stopped, the animation layers are shown, and the
                        // storyboard named exactly like the style goes into slot 0. Slots 1 and 2
                        // keep their stopped Lighting storyboards until they are overwritten.
                        Animations = true;

                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        Thread.Sleep(SleepTime);

                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                            return;
                        }
                    }
                }

            }
            #region --not animation--
            else
            {
                // Static styles are Style resources named as in ItemStylesName; for example, index
                // 4 looks up "Animation_Breathing".
                StyleResource = (TryFindResource(ItemStylesName[In_StyleIndex]) as Style);

                // Same reset as in the Lighting branch: the paths are left red and non-animated
                // before the new colour is applied.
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
                    path_for_Andy_JRGB_1.Tag = "Stop";
                    path_for_Andy_JRGB_2.Tag = "Stop";

                    path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Saturation, 255, 0, 0));
                    path_for_Andy_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    path_for_Andy_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                    path_for_Andy.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Andy_JRGB_1.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Andy_JRGB_2.Style = TryFindResource("Animation_NoAnimation") as Style;

                    path_for_Andy.Tag = "Start";
                    path_for_Andy_JRGB_1.Tag = "Start";
                    path_for_Andy_JRGB_2.Tag = "Start";
                    Animations = false;
                }

                // Music styles always apply to all three zones and set Animations, so the call
                // that follows them runs the reset above.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                #region --color--
                // Storyboards are stopped and the tags set to "Stop" before the new fills go on;
                // the main path takes alpha Saturation and the JRGB paths take Brightness. If the
                // style is not found, the fills still change but the tags stay "Stop".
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
                    path_for_Andy_JRGB_1.Tag = "Stop";
                    path_for_Andy_JRGB_2.Tag = "Stop";

                    Thread.Sleep(SleepTime);


                    path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Saturation, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Andy_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Andy_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        path_for_Andy.Style = StyleResource;
                        path_for_Andy_JRGB_1.Style = StyleResource;
                        path_for_Andy_JRGB_2.Style = StyleResource;

                        path_for_Andy.Tag = "Start";
                        path_for_Andy_JRGB_1.Tag = "Start";
                        path_for_Andy_JRGB_2.Tag = "Start";
                    }
                }
                else
                {
                    //every time only change 1 zone color
                    if (In_Area > -1)
                    {
                        // Single zone: only that zone's storyboard slot is stopped and only its
                        // path is repainted, and here the main path uses alpha Brightness, not
                        // Saturation. An In_Area below 0 changes nothing, and values above 2 never
                        // reach this point because of the guard at the top.
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Stop();
                        }

                        switch (In_Area)
                        {
                            case 0:
                                // The fill is set before the Stop/Start bracket, so it changes
                                // even when StyleResource is null; the bracket and the SleepTime
                                // pause surround only the Style swap.
                                path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    path_for_Andy.Tag = "Stop";
                                    Thread.Sleep(SleepTime);

                                    path_for_Andy.Style = StyleResource;
                                    path_for_Andy.Tag = "Start";
                                }
                                break;
                            case 1:
                                path_for_Andy_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    path_for_Andy_JRGB_1.Tag = "Stop";
                                    Thread.Sleep(SleepTime);

                                    path_for_Andy_JRGB_1.Style = StyleResource;
                                    path_for_Andy_JRGB_1.Tag = "Start";
                                }
                                break;
                            case 2:
                                path_for_Andy_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    path_for_Andy_JRGB_2.Tag = "Stop";
                                    Thread.Sleep(SleepTime);

                                    path_for_Andy_JRGB_2.Style = StyleResource;
                                    path_for_Andy_JRGB_2.Tag = "Start";
                                }
                                break;
                        }
                    }
                }
                #endregion
            }
            #endregion --not animation--

        }
        #endregion

    }
}
