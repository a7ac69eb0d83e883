/*
 * Shows a motherboard picture with three highlightable zones and plays lighting previews over it.
 * The constructor picks an image name for the device from DataCenter's image table. A background
 * task then downloads that picture once into a local folder and hands loading back to the
 * dispatcher. The dispatcher either shows the picture with its overlay paths or falls back to a
 * built-in image with the overlays hidden. SetStyleEffect then takes a style index into
 * ItemStylesName, an area and an RGB colour, and does nothing until the downloaded file exists.
 * Names starting with "Animations" run storyboards kept in Array_Storyboard, other names apply a
 * Style resource to the three path_for_Velnefen paths, and the Animations flag lets each kind
 * reset what the other kind left behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D06_2_Z590 : UserControl
    {
        /// <summary>
        /// Set once a storyboard-driven style runs; the next static or Lighting style then stops
        /// every storyboard and resets the three path_for_Velnefen paths before applying its own
        /// look.
        /// </summary>
        bool Animations = false;
        /// <summary>
        /// Style resource most recently looked up by SetStyleEffect. When TryFindResource returns
        /// null, the paths keep their current Style, although their Fill may already have been
        /// recoloured before the null check.
        /// </summary>
        Style StyleResource;

        /// <summary>
        /// Look used with the built-in fallback picture: hides the three zone paths, the three
        /// animation canvases and both bg_Top layers. It makes LayoutRoot visible again after the
        /// constructor hid it.
        /// </summary>
        void HiddenAnimation()
        {
            path_for_Velnefen_L1.Visibility = Visibility.Hidden;
            Animation1.Visibility = Visibility.Hidden;
            path_for_Velnefen_L2.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            bg_Top2.Visibility = Visibility.Hidden;
            bg_Top1.Visibility = Visibility.Hidden;
            path_for_Velnefen_JRGB.Visibility = Visibility.Hidden;
            Animation3.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Counterpart used once the downloaded picture has loaded. It makes the same eight
        /// elements visible plus LayoutRoot, so effects applied later by SetStyleEffect have their
        /// overlays on screen.
        /// </summary>
        void ShowAnimation()
        {
            path_for_Velnefen_L1.Visibility = Visibility.Visible;
            Animation1.Visibility = Visibility.Visible;
            path_for_Velnefen_L2.Visibility = Visibility.Visible;
            Animation2.Visibility = Visibility.Visible;
            bg_Top2.Visibility = Visibility.Visible;
            bg_Top1.Visibility = Visibility.Visible;
            path_for_Velnefen_JRGB.Visibility = Visibility.Visible;
            Animation3.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// One storyboard slot per zone. The Lighting style fills slots 0, 1 and 2 for L1, L2 and
        /// JRGB, while every other animated style uses slot 0 only. A slot keeps its last
        /// storyboard until overwritten, so each reset loop stops whatever the slots currently hold
        /// and skips nulls.
        /// </summary>
        System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[3];
        List<System.Windows.Shapes.Rectangle> listRest = new List<System.Windows.Shapes.Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Milliseconds the calling thread sleeps before storyboard work and between marking paths
        /// "Stop" and giving them new fills or styles.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Indexed by the caller's style number. SetStyleEffect looks up names beginning with
        /// "Animations" as storyboards and the rest as Style resources. Several numbers share a
        /// name: 11, 12 and 14 map to Animation_MusicPOP, 13 and 15 to Animation_Music, and 1 and
        /// 29 both to Animations_Rainbow. The table holds 30 names, so valid indices run from 0 to
        /// 29.
        /// </summary>
        string[] ItemStylesName = {
            "Animation_Off",
            "Animations_Rainbow" ,
            "Animations_Meteor",
            "Animations_Stack",
            "Animation_Breathing",
            "Animation_Flashing",
            "Animation_Doubleflashing",
            "Animation_NoAnimation",
            "Animations_Lighting" ,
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

            "Animations_Rainbow" };

        /// <summary>
        /// Filled in by the constructor's background task. SavePath plus SaveName is the cached
        /// picture whose presence SetStyleEffect checks before drawing anything.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        /// <summary>
        /// Device is compared with the first comma-separated field of each entry in
        /// DataCenter.List_Device_Image_Define to choose the background picture.
        /// </summary>
        public UC_Panel_7D06_2_Z590(string Device)
        {         
            InitializeComponent();
            // Kept hidden while the picture is chosen. HiddenAnimation and ShowAnimation both make
            // LayoutRoot visible again, so the control stays blank only while the image is
            // pending.
            LayoutRoot.Visibility = Visibility.Hidden;
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // Each entry is read as device, MKT filter and image file name. An empty filter
                // matches any platform; otherwise the filter text must appear within
                // PlatformInfo.MKT, and the first match wins. For example, entry "A,,a.png" with
                // Device "A" gives imageName "a.png" whatever MKT holds.
                string[] datasplit = DataCenter.List_Device_Image_Define[i].Split(',');
                if (datasplit[0].Equals(Device))
                {
                    if (datasplit[1] == "" || DataCenter.PlatformInfo.MKT.Contains(datasplit[1]))
                    {
                        imageName = datasplit[2];
                        break;
                    }
                }
            }
            // When no entry matches, the download is skipped entirely and the else branch applies
            // the built-in picture.
            if (imageName != string.Empty)
            {
                // Downloading runs off the UI thread, so every control access inside the task goes
                // through the application Dispatcher.
                Task.Factory.StartNew((System.Action)(() =>
                {
                    // Reads synchronously whether the main window's loading overlay is already
                    // showing. The overlay is started here, and stopped later, only when it was
                    // not showing on entry.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    // The download host is chosen from the OS locale identifier, the display
                    // locale identifier and the home region. Either host receives the same
                    // relative path with imageName appended.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || GlobalizationPreferences.HomeGeographicRegion == "CN")
                        DownloadUrl = " https://update-cn.example/autobios/product_pic/MB/" + imageName;
                    else
                        DownloadUrl = " https://update.example/autobios/product_pic/MB/" + imageName;                    
                          
                    // Pictures are cached under the ProgramData path, so a file already present
                    // from an earlier run skips the network entirely.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"MSI Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Makes up to three download attempts, logging each failure and pausing
                        // 100 ms after it. After a reported success, the loop checks up to three
                        // times, 100 ms apart, for the file and jumps to LoaderPic as soon as it
                        // appears. Otherwise it stops retrying and LoaderPic still runs, where the
                        // file check decides which picture is used.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                        goto LoaderPic;
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1).ToString());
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

                // Reached by every path through the task, whether the file was already cached,
                // freshly downloaded or never obtained.
                LoaderPic:
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        // With OnLoad caching, the whole file is decoded during EndInit, so the
                        // displayed image no longer depends on the file. If decoding fails, the
                        // error is logged and the file deleted, which sends the next check into
                        // the fallback and makes a later construction download the picture again.
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage imgMysticRight = new BitmapImage();
                                imgMysticRight.BeginInit();
                                imgMysticRight.CacheOption = BitmapCacheOption.OnLoad;
                                imgMysticRight.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                imgMysticRight.EndInit();

                                bg.Source = imgMysticRight;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is a second check rather than an else, so a bad file deleted by the
                        // catch above still ends with the built-in picture and hidden overlays.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitimg = new BitmapImage();
                                bitimg.BeginInit();
                                bitimg.CacheOption = BitmapCacheOption.OnLoad;
                                bitimg.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitimg.EndInit();

                                bg.Source = bitimg;
                                HiddenAnimation();
                            }
                            catch { }
                        }
                        // Stops and collapses the loading overlay only when this control turned it
                        // on at the start of the task.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }

                    }));
                }));
            }
            else
            {
                // Without an image name, the built-in picture is applied at once on the
                // constructing thread and the overlays are hidden.
                try
                {
                    BitmapImage bitimg = new BitmapImage();
                    bitimg.BeginInit();
                    bitimg.CacheOption = BitmapCacheOption.OnLoad;
                    bitimg.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitimg.EndInit();

                    bg.Source = bitimg;
                    HiddenAnimation();
                }
                catch { }
            }
        }

        /// <summary>
        /// In_Area selects a zone (0 for L1, 1 for L2, 2 for JRGB) unless In_AllArea is true. The
        /// first three bytes of In_ColorValue are read as red, green and blue. The method sleeps on
        /// the calling thread and sets control properties directly, so WPF requires it to run on
        /// the control's dispatcher thread.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            if (!File.Exists(SavePath + SaveName))
                return;
            // Area indices above 2 return here unless the style index is 30. The length check that
            // follows rejects any index at or beyond the number of names in the table.
            if (In_Area > 2 && In_StyleIndex != 30)
                return;
            if (In_StyleIndex >= ItemStylesName.Length)
                return;
            // An all-zero colour sets alpha255 to zero, making every fill built with it fully
            // transparent, while alpha110 stays at 127. For example, colour 0,0,0 in the all-area
            // static case gives transparent L2 and JRGB fills but a black L1 fill at alpha 127.
            byte alpha110 = 127; byte alpha255 = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                alpha255 = 0;
            // Every call starts by hiding the animation canvases and showing the three zone paths.
            // Only the generic storyboard route further down shows the canvases again.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Animation3.Visibility = Visibility.Hidden;
            path_for_Velnefen_L1.Visibility = Visibility.Visible;
            path_for_Velnefen_L2.Visibility = Visibility.Visible;
            path_for_Velnefen_JRGB.Visibility = Visibility.Visible;

            // IndexOf returning 0 means the name starts with "Animations". Names such as
            // "Animation_Off" lack the final s and go to the static Style branch instead.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                System.Threading.Thread.Sleep(SleepTime);
                // Styles in this exclusion list keep their storyboard colours. For every other
                // storyboard style, the switch recolours the Meteor, Stack, Energy or Marquee
                // pieces with alpha255. Names such as Animations_RainbowFlashing match no case and
                // pass through unchanged.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") 
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") && !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") 
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") 
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") 
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") 
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Meteor_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_L2_1.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_L2_2.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_JRGB.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Stack_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_L2_1.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_L2_2.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_JRGB.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            // Energy recolours its _for_Velnefen paths, not Energy_L1 and the zone
                            // canvases.
                            Energy_L1_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy_L2_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy_JRGB_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            Marquee_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_L2_1.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_L2_2.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_JRGB.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                }

                // Lighting is driven zone by zone through the three storyboard slots, unlike the
                // other storyboard styles, which use a single storyboard.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // A previous generic or music style leaves Animations true. In that case every
                    // slot is stopped, and the paths get red fills (alpha 127 on L1) and the
                    // NoAnimation style, the same reset the static branch performs.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }
                        // Tags go to "Stop" before fills and styles change and back to "Start"
                        // afterwards; every restyling of the paths in this method uses the same
                        // bracketing.
                        path_for_Velnefen_L1.Tag = "Stop";
                        path_for_Velnefen_L2.Tag = "Stop";
                        path_for_Velnefen_JRGB.Tag = "Stop";
                        path_for_Velnefen_L1.Fill = new SolidColorBrush(Color.FromArgb(127, 255, 0, 0));
                        path_for_Velnefen_L2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        path_for_Velnefen_JRGB.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        path_for_Velnefen_L1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Velnefen_L2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Velnefen_JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Velnefen_L1.Tag = "Start";
                        path_for_Velnefen_L2.Tag = "Start";
                        path_for_Velnefen_JRGB.Tag = "Start";
                        Animations = false;
                    }

                    // For all areas, storyboards named Animations_Lighting_0, _1 and _2 are loaded
                    // into slots 0 to 2 and each one found is started. A single area sets only its
                    // own path's Tag to "Stop", then replaces and starts only its own slot,
                    // leaving the other slots untouched.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                    }
                    else if (In_Area > -1)
                    {
                        switch (In_Area)
                        {
                            case 0: path_for_Velnefen_L1.Tag = "Stop"; break;
                            case 1: path_for_Velnefen_L2.Tag = "Stop"; break;
                            case 2: path_for_Velnefen_JRGB.Tag = "Stop"; break;
                        }
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Begin();
                    }
                }
                else
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource("Animations_Rainbow" + "_" + i.ToString()) as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
                    {
                        Animations = true;
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }
                        System.Threading.Thread.Sleep(SleepTime);
                        StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Velnefen_L1.Tag = "Stop";
                        path_for_Velnefen_L2.Tag = "Stop";
                        path_for_Velnefen_JRGB.Tag = "Stop";
                        System.Threading.Thread.Sleep(SleepTime);
                        path_for_Velnefen_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha110, 255, 148, 18));
                        path_for_Velnefen_L2.Fill = new SolidColorBrush(Color.FromArgb(alpha255, 255, 148, 18));
                        path_for_Velnefen_JRGB.Fill = new SolidColorBrush(Color.FromArgb(alpha255, 255, 148, 18));
                        if (StyleResource != null)
                        {
                            path_for_Velnefen_L1.Style = StyleResource;
                            path_for_Velnefen_L2.Style = StyleResource;
                            path_for_Velnefen_JRGB.Style = StyleResource;
                            path_for_Velnefen_L1.Tag = "Start";
                            path_for_Velnefen_L2.Tag = "Start";
                            path_for_Velnefen_JRGB.Tag = "Start";
                            return;
                        }
                    }
                    else
                    {
                        // Generic storyboard styles stop every slot, show the three animation
                        // canvases and start, in slot 0, the storyboard named exactly after the
                        // style. For example, index 2 recolours the Meteor pieces in the switch
                        // above and then begins the Animations_Meteor storyboard, which drives the
                        // whole board.
                        Animations = true;
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }
                        System.Threading.Thread.Sleep(SleepTime);                     
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        Animation3.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();                       
                    }
                }
            }
            else
            {
                // Static styles are Style resources applied to the path_for_Velnefen paths; Off and
                // NoAnimation take this route as well.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // When a storyboard style ran last, everything is reset first, as in the Lighting
                // branch, so no storyboard keeps running under the new static look.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }
                    path_for_Velnefen_L1.Tag = "Stop";
                    path_for_Velnefen_L2.Tag = "Stop";
                    path_for_Velnefen_JRGB.Tag = "Stop";
                    path_for_Velnefen_L1.Fill = new SolidColorBrush(Color.FromArgb(127, 255, 0, 0));
                    path_for_Velnefen_L2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    path_for_Velnefen_JRGB.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    path_for_Velnefen_L1.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Velnefen_L2.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Velnefen_JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Velnefen_L1.Tag = "Start";
                    path_for_Velnefen_L2.Tag = "Start";
                    path_for_Velnefen_JRGB.Tag = "Start";
                    Animations = false;
                }

                // Music styles always apply to all areas and set Animations, so the next static or
                // Lighting style resets the paths again.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                
                // For all areas, every slot is stopped and the paths marked "Stop". After a pause,
                // L1 is recoloured at alpha110 and L2 and JRGB at alpha255, then the style is
                // applied and the paths marked "Start". If the style lookup failed, the method
                // returns with the new fills under the old style.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }
                    path_for_Velnefen_L1.Tag = "Stop";
                    path_for_Velnefen_L2.Tag = "Stop";
                    path_for_Velnefen_JRGB.Tag = "Stop";
                    System.Threading.Thread.Sleep(SleepTime);
                    path_for_Velnefen_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha110, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Velnefen_L2.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Velnefen_JRGB.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        path_for_Velnefen_L1.Style = StyleResource;
                        path_for_Velnefen_L2.Style = StyleResource;
                        path_for_Velnefen_JRGB.Style = StyleResource;
                        path_for_Velnefen_L1.Tag = "Start";
                        path_for_Velnefen_L2.Tag = "Start";
                        path_for_Velnefen_JRGB.Tag = "Start";
                    }
                    else
                        return;

                }
                else if (In_Area > -1)
                {
                    // A single area stops only its own storyboard slot and recolours only its own
                    // path, at full alpha even for L1. For example, index 4 with area 1 and colour
                    // 0,255,0 fills L2 green, marks it "Stop", pauses SleepTime, applies the
                    // Animation_Breathing style and marks it "Start". An area below 0 with
                    // In_AllArea false changes nothing after the reset above.
                    if (Array_Storyboard[In_Area] != null)
                        Array_Storyboard[In_Area].Stop();
                    switch (In_Area)
                    {
                        case 0:
                            path_for_Velnefen_L1.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Velnefen_L1.Tag = "Stop";
                                System.Threading.Thread.Sleep(SleepTime);
                                path_for_Velnefen_L1.Style = StyleResource;
                                path_for_Velnefen_L1.Tag = "Start";
                            }
                            else
                                return;
                            break;
                        case 1:
                            path_for_Velnefen_L2.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Velnefen_L2.Tag = "Stop";
                                System.Threading.Thread.Sleep(SleepTime);
                                path_for_Velnefen_L2.Style = StyleResource;
                                path_for_Velnefen_L2.Tag = "Start";
                            }
                            else
                                return;
                            break;
                        case 2:
                            path_for_Velnefen_JRGB.Fill = new SolidColorBrush(Color.FromArgb(alpha255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Velnefen_JRGB.Tag = "Stop";
                                System.Threading.Thread.Sleep(SleepTime);
                                path_for_Velnefen_JRGB.Style = StyleResource;
                                path_for_Velnefen_JRGB.Tag = "Start";
                            }
                            break;
                    }
                }
            }
        }
    }
}
