/*
 * Shows a motherboard picture and plays lighting effects on three zones drawn over it. The
 * constructor runs once: it looks up an image name for the device, then on a worker thread
 * downloads the picture if it is not cached. It switches to the UI dispatcher to show that
 * picture, or a built-in fallback with the effect layers hidden. SetStyleEffect maps a style index
 * to a named Storyboard or Style resource and applies it with a colour to all zones or one. Across
 * calls it shares the stored storyboards, the Animations flag and the last looked-up style.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Threading.Tasks;
using System.Drawing.Imaging;
using System.Threading;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D08_1_Z590 : UserControl
    {
        /// <summary>
        /// Set to true when a whole-panel storyboard effect or a music style has been started. The
        /// next call to SetStyleEffect then stops every storyboard and resets the three zones to
        /// red with the Animation_NoAnimation style before applying anything new, and clears the
        /// flag.
        /// </summary>
        bool Animations = false;

        #region -- Style
        /// <summary>
        /// Holds the most recent Style looked up by name, so both the all-zone and single-zone
        /// steps of one call apply the same style; null when no resource of that name exists.
        /// </summary>
        Style StyleResource;
        #endregion

        #region -- Animation Func
        /// <summary>
        /// Used when no downloaded board picture is available. It hides both animation overlays,
        /// the top overlay and the three zone paths so only the fallback background remains. It
        /// also makes LayoutRoot visible, which the constructor had hidden.
        /// </summary>
        private void HiddenAnimation()
        {
            Animation1.Visibility = Visibility.Hidden;
            path_for_Velnefen.Visibility = Visibility.Hidden;
            top.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            path_for_Velnefen_JRGB_1.Visibility = Visibility.Hidden;
            path_for_Velnefen_JRGB_2.Visibility = Visibility.Hidden;

            LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Counterpart of HiddenAnimation for a successfully loaded board picture. It reveals every
        /// effect layer and LayoutRoot at once.
        /// </summary>
        private void ShowAnimation()
        {
            Animation1.Visibility = Visibility.Visible;
            path_for_Velnefen.Visibility = Visibility.Visible;
            top.Visibility = Visibility.Visible;
            Animation2.Visibility = Visibility.Visible;
            path_for_Velnefen_JRGB_1.Visibility = Visibility.Visible;
            path_for_Velnefen_JRGB_2.Visibility = Visibility.Visible;

            LayoutRoot.Visibility = Visibility.Visible;
        }
        #endregion

        #region -- Animation Storyboard
        /// <summary>
        /// One slot per zone (0 = path_for_Velnefen, 1 = JRGB_1, 2 = JRGB_2). Slot 0 also holds the
        /// single storyboard of whole-panel effects, so stopping all slots stops whatever is
        /// running.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3] { null, null, null };
        List<Rectangle> listRest = new List<Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Milliseconds the calling thread is blocked between stopping or retagging zones and
        /// restyling them in SetStyleEffect.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Indexed directly by the caller's style index, and the entry is used as a resource key.
        /// Several indices share one name: Animation_MusicPOP sits at 11, 12 and 14,
        /// Animation_Music at 13 and 15, and Animations_Rainbow at 1 and 29. So those indices
        /// produce identical effects.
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
            "Animations_Rainbow"
            };
        #endregion

        #region -- Variable
        /// <summary>
        /// Filled in by the constructor's worker thread and read later by SetStyleEffect on the UI
        /// thread; SavePath + SaveName is the cached picture whose existence gates every style
        /// change.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;
        #endregion

        /// <summary>
        /// Device is matched against the first field of each DataCenter.List_Device_Image_Define
        /// entry. With no match the fallback picture is set synchronously. With a match, all
        /// downloading and waiting happens on a Task, and UI changes are marshalled back through
        /// the dispatcher.
        /// </summary>
        public UC_Panel_7D08_1_Z590(string Device)
        {
            InitializeComponent();
            // Kept hidden until Show/HiddenAnimation runs, so the panel never appears before its
            // background has been decided.
            LayoutRoot.Visibility = Visibility.Hidden;
            /* UC Setting Area */
            string imageName = string.Empty;
            // Each entry is split on commas: field 0 is a device id, field 1 a market filter,
            // field 2 the image file name. The first matching entry wins and the loop stops.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] str = DataCenter.List_Device_Image_Define[i].Split(',');
                // An empty filter matches every platform; otherwise PlatformInfo.MKT must contain
                // it. For example, Device "A" against entry "A,,b.png" gives imageName "b.png"
                // whatever the market is.
                if (str[0].Equals(Device) && (str[1] == "" || DataCenter.PlatformInfo.MKT.Contains(str[1])))
                {
                    imageName = str[2];
                    break;
                }
            }
            // Only a non-empty image name triggers the asynchronous download path; the else branch
            // below handles devices with no entry.
            if (imageName != string.Empty)
            {
                // async
                Task.Factory.StartNew(new Action(() =>
                {
                    // Invoke blocks this worker thread until the UI thread reports whether the
                    // shared loading overlay is already showing. The result decides both whether
                    // to start it here and whether to stop it at the end.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (loadingisRun == false)
                    {
                        // Starts the loading overlay and its storyboard only if it was not already
                        // running, so this task owns it and is the one that hides it later.
                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    // 下載圖片
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        // The host is chosen from the OS or display LCID being 2052 or the home
                        // region being "CN"; either way the image name is appended as the last
                        // path segment.
                        DownloadUrl = " https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }
                    // The cache folder is fixed under PlatformInfo.Path_ProgramData; a file
                    // already there with this name is reused and no download happens.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"MSI Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // Download Not Exist Image
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Up to three attempts. Setting i to 3 after a success ends the loop,
                        // while a failure logs and waits 100 ms before retrying. Three failures
                        // therefore cost about 300 ms of sleeping plus the download time.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                // After a reported success the file is polled up to three times,
                                // 100 ms apart, before moving on; if it still does not exist the
                                // UI step below falls back to the built-in picture.
                                for (int j = 0; j < 3; j++)
                                {
                                    if (!File.Exists(SavePath + SaveName))
                                    {
                                        Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1));
                                    }
                                    else
                                    {
                                        // Forces the polling loop to end as soon as the file is
                                        // seen.
                                        j = 3;
                                    }
                                }
                                // end
                                i = 3;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                                Thread.Sleep(100);
                            }
                        }

                    }
                    // Update UI
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // Runs on the UI thread. The file is checked again here because the
                        // downloads above may all have failed.
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                #region -- Set BackGroundImage --
                                var bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                // OnLoad reads the whole image during EndInit and releases the
                                // file, which lets the catch below delete the file right away.
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bitmapImage.EndInit();
                                bg.Source = bitmapImage;
                                #endregion

                                #region -- Top Image --
                                // One device id selects a different top overlay; every other
                                // device gets the default one. These overlays come from the
                                // application's own resources, not the download folder.
                                if (Device == "MS-7D08_2")
                                {
                                    top.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mag_z590_torpedo_top.png"));
                                }
                                else
                                {
                                    top.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mag_z590_tomahawk_wifi_top.png"));
                                }

                                ShowAnimation();
                                #endregion
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // A picture that cannot be decoded is deleted so the next start
                                // downloads it again; a failed delete is ignored.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // A separate if rather than else: if the decode above failed and the file
                        // was deleted, this check now succeeds and the fallback picture is shown
                        // in the same pass. If the delete failed, neither branch sets a picture.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                #region -- Set BackGroundImage --
                                var bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitmapImage.EndInit();
                                bg.Source = bitmapImage;
                                #endregion

                                HiddenAnimation();
                            }
                            catch { }
                        }
                        // Stops the loading overlay only when this task started it, leaving an
                        // overlay started by someone else running.
                        if (loadingisRun == false)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden;
                        }
                    }));
                }));
            }
            else
            {
                // No image entry for this device: the built-in picture is shown at once on the
                // constructing thread, and no path is stored. As a result SetStyleEffect does
                // nothing for this panel.
                try
                {
                    #region -- Set BackGroundImage --
                    var bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmapImage.EndInit();
                    bg.Source = bitmapImage;
                    #endregion

                    HiddenAnimation();
                }
                catch { }
            }
        }

        /// <summary>
        /// In_StyleIndex picks a name from ItemStylesName. Names starting with "Animations" are
        /// played as Storyboard resources; the rest are applied as Style resources on the three
        /// zone paths. In_AllArea targets every zone, otherwise In_Area picks one. In_ColorValue
        /// must hold at least three bytes, read as red, green, blue.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Until the worker thread has stored the path and the downloaded picture exists, every
            // call returns without changing anything.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }
            // Area indices 0–2 map to path_for_Velnefen, path_for_Velnefen_JRGB_1 and
            // path_for_Velnefen_JRGB_2, and Array_Storyboard has exactly three slots. A larger area
            // is let through only when In_StyleIndex is 30. ItemStylesName has 30 entries (0–29),
            // so index 30 is outside the table and returns below.
            if (In_Area > 2 && In_StyleIndex != 30)
            {
                return;
            }
            // Guards the table lookups below; any index of 30 or more returns here.
            if (In_StyleIndex >= ItemStylesName.Length)
            {
                return;
            }
            byte FullA = 255;
            // The Velnefen zone is drawn at half alpha (127) while the two JRGB zones use full
            // alpha, so the same colour looks softer on the board picture than on the headers.
            byte ColdA = 127;
            // Black input is treated as "off": FullA becomes 0, making the full-alpha zones fully
            // transparent. ColdA is left unchanged.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                FullA = 0;
            }
            // Both overlays are hidden and all three zones shown on every call; only the generic
            // storyboard branch further down turns the overlays back on.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            path_for_Velnefen.Visibility = Visibility.Visible;
            path_for_Velnefen_JRGB_1.Visibility = Visibility.Visible;
            path_for_Velnefen_JRGB_2.Visibility = Visibility.Visible;
            // IndexOf returning 0 means the name starts with "Animations". For example, index 2
            // "Animations_Meteor" goes to the storyboard branch, while index 0 "Animation_Off" and
            // index 4 "Animation_Breathing" go to the style branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                System.Threading.Thread.Sleep(SleepTime);
                // The listed effects keep the colours their storyboards define and are never
                // recoloured. Of the names that get past this list, only Meteor, Stack, Energy and
                // Marquee have a case below. Others such as Animations_RainbowFlashing also get no
                // colour change.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") && !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") && !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {
                    // Set Color
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Meteor.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Stack.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            // Energy recolours its "_for_Velnefen" layers rather than the Energy
                            // paths themselves. The plain Energy paths keep whatever the
                            // storyboard gives them.
                            Energy_L1_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy_JRGB_1_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy_JRGB_2_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            break;
                        case "Animations_JCORSAIR_Marquee":
                            Marquee.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }

                }
                switch (ItemStylesName[In_StyleIndex])
                {
                    // Lighting is the only storyboard effect driven per zone: it looks up one
                    // storyboard per zone instead of one for the whole panel.
                    case "Animations_Lighting":
                        if (Animations)
                        {
                            for (int i = 0; i < Array_Storyboard.Length; i++)
                            {
                                if (Array_Storyboard[i] != null)
                                {
                                    Array_Storyboard[i].Stop();
                                }
                            }
                            // Tag is set to "Stop" before the fill and style are replaced and back
                            // to "Start" afterwards; every zone restyle in this method is
                            // bracketed the same way.
                            path_for_Velnefen.Tag = "Stop";
                            path_for_Velnefen_JRGB_1.Tag = "Stop";
                            path_for_Velnefen_JRGB_2.Tag = "Stop";
                            path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(ColdA, 255, 0, 0));
                            path_for_Velnefen_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                            path_for_Velnefen_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                            path_for_Velnefen.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                            path_for_Velnefen_JRGB_1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                            path_for_Velnefen_JRGB_2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                            path_for_Velnefen.Tag = "Start";
                            path_for_Velnefen_JRGB_1.Tag = "Start";
                            path_for_Velnefen_JRGB_2.Tag = "Start";
                            Animations = false;
                        }
                        // All zones: looks up Animations_Lighting_0, _1 and _2 and begins each one
                        // found. A missing resource leaves its slot null, so later stop loops skip
                        // it.
                        if (In_AllArea)
                        {
                            for (int i = 0; i < Array_Storyboard.Length; i++)
                            {
                                Array_Storyboard[i] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i) as Storyboard;
                                if (Array_Storyboard[i] != null)
                                {
                                    Array_Storyboard[i].Begin();
                                }
                            }
                        }
                        else if (In_Area > -1)
                        {
                            // Single zone: only that zone's Tag is set to "Stop"; unlike the
                            // all-zone path, nothing sets it back to "Start" here.
                            switch (In_Area)
                            {
                                case 0:
                                    path_for_Velnefen.Tag = "Stop";
                                    break;
                                case 1:
                                    path_for_Velnefen_JRGB_1.Tag = "Stop";
                                    break;
                                case 2:
                                    path_for_Velnefen_JRGB_2.Tag = "Stop";
                                    break;
                            }
                            // The key is the style name plus the zone number, e.g. area 1 gives
                            // "Animations_Lighting_1". The result replaces the slot without
                            // stopping what it held before.
                            Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
                            if (Array_Storyboard[In_Area] != null)
                            {
                                Array_Storyboard[In_Area].Begin();
                            }
                        }
                        break;
                    default:
                        if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                        {
                            for (int i = 0; i < Array_Storyboard.Length; i++)
                            {
                                Array_Storyboard[i] = this.TryFindResource("Animations_Rainbow_" + i) as Storyboard;
                                if (Array_Storyboard[i] != null)
                                {
                                    Array_Storyboard[i].Begin();
                                }
                            }
                            break;
                        }
                        else if (ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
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
                            StyleResource = this.TryFindResource("Animation_NoAnimation") as Style;
                            path_for_Velnefen.Tag = "Stop";
                            path_for_Velnefen_JRGB_1.Tag = "Stop";
                            path_for_Velnefen_JRGB_2.Tag = "Stop";
                            System.Threading.Thread.Sleep(SleepTime);
                            path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(ColdA, 255, 148, 18));
                            path_for_Velnefen_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(FullA, 255, 148, 18));
                            path_for_Velnefen_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(FullA, 255, 148, 18));
                            if (StyleResource != null)
                            {
                                path_for_Velnefen.Style = StyleResource;
                                path_for_Velnefen_JRGB_1.Style = StyleResource;
                                path_for_Velnefen_JRGB_2.Style = StyleResource;
                                path_for_Velnefen.Tag = "Start";
                                path_for_Velnefen_JRGB_1.Tag = "Start";
                                path_for_Velnefen_JRGB_2.Tag = "Start";
                            }
                        }
                        else
                        {
                            // Whole-panel storyboard effects: every running storyboard is stopped,
                            // both overlays are made visible and the Animations flag is set, so
                            // the next call resets the zones. In_Area and In_AllArea play no part.
                            Animations = true;
                            for (int i = 0; i < Array_Storyboard.Length; i++)
                            {
                                if (Array_Storyboard[i] != null)
                                {
                                    Array_Storyboard[i].Stop();
                                }
                            }
                            System.Threading.Thread.Sleep(SleepTime);
                            Animation1.Visibility = Visibility.Visible;
                            Animation2.Visibility = Visibility.Visible;
                            // The resource key is the bare style name with no zone suffix, e.g.
                            // "Animations_Meteor". It goes into slot 0 and is the only storyboard
                            // running afterwards.
                            Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                        }
                        break;
                }
            }
            else
            {
                // Style branch: the Style named exactly like the table entry is looked up once,
                // and both the all-zone and single-zone steps below use it.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // Undoes a whole-panel storyboard effect or a music style before applying a static
                // style. The zones return to red with Animation_NoAnimation, and the flag is
                // cleared.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    path_for_Velnefen.Tag = "Stop";
                    path_for_Velnefen_JRGB_1.Tag = "Stop";
                    path_for_Velnefen_JRGB_2.Tag = "Stop";
                    path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(ColdA, 255, 0, 0));
                    path_for_Velnefen_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    path_for_Velnefen_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    path_for_Velnefen.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Velnefen_JRGB_1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Velnefen_JRGB_2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Velnefen.Tag = "Start";
                    path_for_Velnefen_JRGB_1.Tag = "Start";
                    path_for_Velnefen_JRGB_2.Tag = "Start";
                    Animations = false;
                }
                // Music styles always apply to all zones, whatever the caller passed. They also
                // set the flag again, so the following call resets the zones first.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // Stops every stored storyboard, including per-zone Lighting ones, before
                // restyling all three zones together. path_for_Velnefen uses the half alpha ColdA
                // and the two JRGB zones use FullA.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    path_for_Velnefen.Tag = "Stop";
                    path_for_Velnefen_JRGB_1.Tag = "Stop";
                    path_for_Velnefen_JRGB_2.Tag = "Stop";

                    // The pause sits between setting the tags to "Stop" and changing fill and
                    // style.
                    System.Threading.Thread.Sleep(SleepTime);
                    path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(ColdA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Velnefen_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Velnefen_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    // If no style of that name exists, the fills still change but the three tags
                    // are left at "Stop".
                    if (StyleResource != null)
                    {
                        path_for_Velnefen.Style = StyleResource;
                        path_for_Velnefen_JRGB_1.Style = StyleResource;
                        path_for_Velnefen_JRGB_2.Style = StyleResource;
                        path_for_Velnefen.Tag = "Start";
                        path_for_Velnefen_JRGB_1.Tag = "Start";
                        path_for_Velnefen_JRGB_2.Tag = "Start";
                    }
                }
                else
                {
                    // A negative In_Area in single-zone mode does nothing. Only 0–2 can reach here
                    // because of the earlier checks.
                    if (In_Area > -1)
                    {
                        // Only this zone's storyboard is stopped; the other zones keep running.
                        // The zone then gets the colour at FullA and, if a style was found, the
                        // new style inside the Stop/Start bracket.
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Stop();
                        }
                        switch (In_Area)
                        {
                            case 0:
                                path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    path_for_Velnefen.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    path_for_Velnefen.Style = StyleResource;
                                    path_for_Velnefen.Tag = "Start";
                                }
                                break;
                            case 1:
                                path_for_Velnefen_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    path_for_Velnefen_JRGB_1.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    path_for_Velnefen_JRGB_1.Style = StyleResource;
                                    path_for_Velnefen_JRGB_1.Tag = "Start";
                                }
                                break;
                            case 2:
                                path_for_Velnefen_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(FullA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    path_for_Velnefen_JRGB_2.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    path_for_Velnefen_JRGB_2.Style = StyleResource;
                                    path_for_Velnefen_JRGB_2.Tag = "Start";
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
