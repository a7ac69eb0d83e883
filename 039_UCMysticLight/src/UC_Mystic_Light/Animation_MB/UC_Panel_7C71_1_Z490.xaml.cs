/*
 * Shows a motherboard preview picture and previews lighting styles on it. The constructor looks up
 * an image name for the given device, downloads the picture on a worker task if no cached copy
 * exists, and then shows it, or a packaged fallback, on the UI thread. Six radio buttons, each
 * paired with a highlight rectangle, report hover and selection by writing shared MainData indexes
 * and invoking host-supplied callbacks; SetMouseEnterStyle, SetMouseLeaveStyle and SetCheckedStyle
 * read those same indexes to repaint the rectangles. SetStyleEffect maps a style index to named
 * XAML styles or storyboards and recolours the three zone shapes, keeping started storyboards in
 * Array_Storyboard and the Animations flag so that a later call can stop them first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// Interaction logic for UC_Panel_7C71_1_Z490.xaml
    /// </summary>
    public partial class UC_Panel_7C71_1_Z490 : System.Windows.Controls.UserControl
    {
        #region -----Define-----

        /// <summary>
        /// Used whenever the packaged fallback picture is shown: both animation layers are hidden,
        /// but LayoutRoot is made visible because the constructor hides it until an image has been
        /// chosen.
        /// </summary>
        private void HiddenAnimation()
        {
            All_Animation1.Visibility = Visibility.Hidden;
            All_Animation2.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Used only after the downloaded picture loads, so animation layers appear only over a
        /// device-specific image.
        /// </summary>
        private void ShowAnimation()
        {
            All_Animation1.Visibility = Visibility.Visible;
            All_Animation2.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Set true when a general storyboard or a music style starts. The next Lighting or
        /// plain-style call sees it, stops all storyboards and resets the three zone shapes to
        /// solid red with Animation_NoAnimation before applying its own style.
        /// </summary>
        private bool Animations = false;
        private System.Windows.Style StyleResource;
        /// <summary>
        /// One slot per zone, 0 for BasicStyle_IO, 1 for BasicStyle_PCH and 2 for BasicStyle_JRGB,
        /// used by the per-zone Lighting storyboards; general animations start only slot 0 and
        /// leave the other two stopped.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// Filled in the constructor in the same order as listRadio, so index i pairs rectangle i
        /// with radio button i.
        /// </summary>
        private List<System.Windows.Shapes.Rectangle> listRest = new List<System.Windows.Shapes.Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Milliseconds the calling thread is blocked between stopping one style and applying the
        /// next.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Indexed directly by the style index given to SetStyleEffect, so valid indexes are 0 to
        /// 29. Names starting with "Animations" are looked up as Storyboard keys, sometimes with a
        /// "_0" to "_2" suffix; the rest are looked up as Style keys. Indexes 11 to 15 all map to
        /// the two music styles.
        /// </summary>
        private string[] ItemStylesName = new string[30] {
                "Animation_Off", "Animations_Rainbow", "Animations_Meteor", "Animations_Stack", "Animation_Breathing", "Animation_Flashing",
                "Animation_Doubleflashing", "Animation_NoAnimation", "Animations_Lighting", "Animation_CPUTemp", "Animation_Random",

                "Animation_MusicPOP", "Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP", "Animation_Music",

                "Animations_ColorRing", "Animations_Planetary", "Animations_DoubleMeteor", "Animations_Energy",

                "Animations_JCORSAIR_Blink", "Animations_JCORSAIR_Clock", "Animations_JCORSAIR_ColorPulse", "Animations_JCORSAIR_ColorShift",
                "Animations_JCORSAIR_ColorWave", "Animations_JCORSAIR_Marquee", "Animations_JCORSAIR_Visor",

                "Animations_RainbowFlashing", "Animations_RainbowDoubleflashing", "Animations_Rainbow"
        };

        /// <summary>
        /// Written by the constructor's worker task. SetStyleEffect tests SavePath + SaveName for
        /// existence, so while these are still empty, or when the download failed, it does nothing.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        #endregion

        #region -----Constructor-----

        /// <summary>
        /// Device is matched against the first field of each image definition entry; the picture
        /// loads later unless no entry matches.
        /// </summary>
        public UC_Panel_7C71_1_Z490(string Device)
        {
            InitializeComponent();

            // Stays hidden until one of the image branches below calls ShowAnimation or
            // HiddenAnimation.
            LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;
            // Each entry is split on commas into device, filter and image name. The first entry
            // whose device equals Device and whose filter is empty or found in PlatformInfo.MKT
            // wins; for example "X,,a.png" picks a.png for device X on any platform.
            for (int index = 0; index < DataCenter.List_Device_Image_Define.Count; index++)
            {
                String[] partItems = DataCenter.List_Device_Image_Define[index].Split(',');
                if (partItems[0].Equals(Device))
                {
                    if (partItems[1] == "" || DataCenter.PlatformInfo.MKT.Contains(partItems[1]))
                    {
                        imageName = partItems[2];
                        break;
                    }
                }
            }

            if (imageName != string.Empty)
            {
                // Runs off the UI thread so download retries and sleeps do not freeze the window;
                // every UI access inside goes through the dispatcher.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Synchronous Invoke so the result is known before continuing. loadingisRun
                    // records whether the loading overlay was already showing, so this task only
                    // hides the overlay at the end if it was the one that showed it.
                    bool loadingisRun = (bool)System.Windows.Application.Current.Dispatcher.Invoke(new Func<bool>(() =>
                        MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)));
                    if (!loadingisRun)
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));

                    // Chooses between two download hosts from the OS locale ID, the display locale
                    // ID and the home region; the image name is appended unchanged.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://updates.cn-mirror.example/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://updates.global-mirror.example/product_pic/MB/" + imageName;
                    }

                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // Downloads only when no cached copy exists. Up to three attempts are made,
                    // 100 ms apart; after a reported success it polls up to three times, 100 ms
                    // each, for the file to appear, and stops retrying either way.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                for (int k = 0; k < 3; k++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                        break;

                                    System.Threading.Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (k + 1));
                                }

                                break;
                            }
                            else
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);

                            System.Threading.Thread.Sleep(100);
                        }
                    }

                    // Asynchronous hop back to the UI thread, so the task ends without waiting for
                    // the image to load.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                var BitmapImage = new BitmapImage();
                                BitmapImage.BeginInit();
                                // OnLoad reads the whole file during EndInit, so the file is not
                                // held open afterwards and the catch block below can delete it.
                                BitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                BitmapImage.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                BitmapImage.EndInit();

                                bg.Source = BitmapImage;

                                ShowAnimation();

                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // Removing an unreadable file lets the check below fall through to
                                // the fallback and makes the next construction download it again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // A separate check instead of else, so the fallback also covers a file the
                        // catch block has just deleted.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                var BitmapImage = new BitmapImage();
                                BitmapImage.BeginInit();
                                BitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                BitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png", UriKind.Absolute);
                                BitmapImage.EndInit();

                                bg.Source = BitmapImage;

                                HiddenAnimation();

                            }
                            catch { }
                        }

                        // Hides the loading overlay only when this task showed it, leaving an
                        // overlay started elsewhere alone.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden;
                        }
                    }));
                });
            }
            else
            {
                // No definition matched: load the packaged fallback straight away on the calling
                // thread, with no download and no animations.
                try
                {
                    var BitmapImage = new BitmapImage();
                    BitmapImage.BeginInit();
                    BitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    BitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png", UriKind.Absolute);
                    BitmapImage.EndInit();

                    bg.Source = BitmapImage;

                    HiddenAnimation();
                }
                catch { }
            }

            // Order matters: position i here must match the Tag index given to radio button i
            // below.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);

            listRadio.Add(IOCover);
            listRadio.Add(PCH);
            listRadio.Add(JRGB1);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);
            listRadio.Add(JCORSAIR);

            // Tag holds the index as text, which the mouse handlers read back with
            // Convert.ToInt32; the Checked handler uses the control Name instead.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();

                listRadio[i].MouseEnter += new System.Windows.Input.MouseEventHandler(UC_Panel_7C71_1_Z490_MouseEnter);
                listRadio[i].MouseLeave += new System.Windows.Input.MouseEventHandler(UC_Panel_7C71_1_Z490_MouseLeave);
                listRadio[i].Checked += new System.Windows.RoutedEventHandler(UC_Panel_7C71_1_Z490_Checked);
            }
        }

        #endregion

        #region -----Event Handler-----

        /// <summary>
        /// Maps the checked button's name to the shared MainData index before invoking
        /// CheckedCallback. A name not listed sets index 5 without invoking the callback.
        /// </summary>
        private void UC_Panel_7C71_1_Z490_Checked(object sender, RoutedEventArgs e)
        {
            switch (((System.Windows.Controls.RadioButton)sender).Name)
            {
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 0;
                    this.CheckedCallback();
                    break;
                case "PCH":
                    MainData.iCheckedCallBackIndex = 1;
                    this.CheckedCallback();
                    break;
                case "JRGB1":
                    MainData.iCheckedCallBackIndex = 2;
                    this.CheckedCallback();
                    break;
                case "JRAINBOW1":
                    MainData.iCheckedCallBackIndex = 3;
                    this.CheckedCallback();
                    break;
                case "JRAINBOW2":
                    MainData.iCheckedCallBackIndex = 4;
                    this.CheckedCallback();
                    break;
                case "JCORSAIR":
                    // JCORSAIR reports index 5 unless the shared index is 6 to 8, which
                    // SetCheckedStyle also shows on this button, so that index is kept.
                    if (MainData.iCheckedCallBackIndex <= 5 || MainData.iCheckedCallBackIndex > 8)
                    {
                        MainData.iCheckedCallBackIndex = 5;
                        this.CheckedCallback();
                    }
                    break;
                default:
                    MainData.iCheckedCallBackIndex = 5;
                    break;
            }
        }

        /// <summary>
        /// Publishes the left button's Tag index through MainData before invoking
        /// MouseLeaveCallback.
        /// </summary>
        private void UC_Panel_7C71_1_Z490_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32(((System.Windows.Controls.RadioButton)sender).Tag);
            this.MouseLeaveCallback();
        }

        /// <summary>
        /// Publishes the entered button's Tag index through MainData before invoking
        /// MouseEnterCallback.
        /// </summary>
        private void UC_Panel_7C71_1_Z490_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32(((System.Windows.Controls.RadioButton)sender).Tag);
            this.MouseEnterCallback();
        }

        /// <summary>
        /// Indexes above 8 are ignored, and 5 to 8 all use rectangle 5; for example index 7 sets
        /// listRest[5] to opacity 0.2.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 8)
                return;

            if (MainData.iEnterCallBackIndex >= 5)
                listRest[5].Opacity = 0.2;
            else
                listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        /// <summary>
        /// Restores the hover highlight: opacity 0.1 if the paired button is checked, so the
        /// selection stays faintly marked, otherwise 0.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 8)
                return;

            // Indexes 5 to 8 restore rectangle 5 and read radio button 5, matching
            // SetMouseEnterStyle for the same indexes.
            if (MainData.iLeaveCallBackIndex >= 5)
            {
                if (listRadio[5].IsChecked.Value)
                    listRest[5].Opacity = 0.1;
                else
                    listRest[5].Opacity = 0;
            }
            else
            {
                if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                else
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
            }
        }

        /// <summary>
        /// Indexes above 8 clear every selection. Otherwise the matching button is checked; if it
        /// was not already checked, WPF raises Checked, which runs the handler above and invokes
        /// CheckedCallback again.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex > 8)
            {
                ClearAllRect();
                return;
            }

            if (MainData.iCheckedCallBackIndex >= 5)
                listRadio[5].IsChecked = true;
            else
                listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;

            // All rectangles, including the checked one, return to opacity 0 so that no hover
            // highlight remains after a selection.
            foreach (System.Windows.Shapes.Rectangle item in listRest)
            {
                item.Opacity = 0;
            }
        }

        #endregion

        #region -----Public Object-----

        /// <summary>
        /// MouseEnter CallbackFunction
        /// </summary>
        private Func<object> mouse_enter_Callback;

        /// <summary>
        /// MouseEnter CallbackFunction
        /// </summary>
        public Func<object> MouseEnterCallback
        {
            // Func<object> whose return value is ignored at every call in this class.
            get { return mouse_enter_Callback; }
            set { mouse_enter_Callback = value; }
        }

        /// <summary>
        /// MouseLeave CallbackFunction
        /// </summary>
        private Func<object> mouse_leave_Callback;

        /// <summary>
        /// MouseLeave CallbackFunction
        /// </summary>
        public Func<object> MouseLeaveCallback
        {
            get { return mouse_leave_Callback; }
            set { mouse_leave_Callback = value; }
        }

        /// <summary>
        /// Checked CallbackFunction
        /// </summary>
        private Func<object> checked_Callback;

        /// <summary>
        /// Checked CallbackFunction
        /// </summary>
        public Func<object> CheckedCallback
        {
            get { return checked_Callback; }
            set { checked_Callback = value; }
        }

        #endregion

        #region -----Public Function-----

        /// <summary>
        /// Unchecking raises no Checked event, so clearing does not invoke CheckedCallback or
        /// change the shared index.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (System.Windows.Shapes.Rectangle item in listRest)
            {
                item.Opacity = 0;
            }

            foreach (RadioButton item in listRadio)
            {
                item.IsChecked = false;
            }
        }

        /// <summary>
        /// In_Area selects zone 0, 1 or 2 unless In_AllArea is true; In_StyleIndex indexes
        /// ItemStylesName; In_ColorValue supplies red, green and blue in its first three bytes. The
        /// method changes UI elements and sleeps, blocking the calling thread.
        /// </summary>
        public void SetStyleEffect(Boolean In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Without the downloaded picture the fallback has no animation layers in view, so
            // nothing is applied.
            if (!File.Exists(SavePath + SaveName))
                return;

            // Area 7 with style 14 is remapped to style 29, Animations_Rainbow. Areas above 2 get
            // through the next check only with style 29, so area 7 with style 14 proceeds while
            // area 3 with style 1 returns.
            if (In_Area == 7 && In_StyleIndex == 14)
                In_StyleIndex = 29;



            if (In_Area > 2 && In_StyleIndex != 29)
                return;

            // Pure black becomes fully transparent: alpha is 0 when red, green and blue are all 0,
            // otherwise 0xFF.
            byte colorByte = 0xFF;

            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                colorByte = 0x0;
            }

            // Both layers start hidden; only the general storyboard branch below makes them
            // visible again.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            // Position 0 means the name starts with "Animations", so "Animation_" names such as
            // Animation_Breathing take the Style branch further down.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                System.Threading.Thread.Sleep(SleepTime);

                // Names in this list skip recolouring. Of the others, Meteor, Stack, Energy and
                // JCORSAIR_Marquee tint their zone shapes and JRGB_Mask, while names such as
                // Animations_RainbowFlashing fall through the switch unchanged.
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
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                        case "Animations_Stack":
                            IO_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_Mask.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            IO_Energy2.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            PCH_Energy2.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_Mask.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            IO_Marquee.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            PCH_Marquee.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_Mask.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                }
                

                // Lighting uses per-zone storyboards keyed by the style name plus "_0", "_1" or
                // "_2".
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // Leaving a general animation: stop everything and return the zones to the red
                    // Animation_NoAnimation state. Tag is set to "Stop" before the style swap and
                    // "Start" after it, the same bracket used for every style change here.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }

                        BasicStyle_IO.Tag = "Stop";
                        BasicStyle_PCH.Tag = "Stop";
                        BasicStyle_JRGB.Tag = "Stop";

                        BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));
                        BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));
                        BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));

                        BasicStyle_IO.Style = TryFindResource("Animation_NoAnimation") as Style;
                        BasicStyle_PCH.Style = TryFindResource("Animation_NoAnimation") as Style;
                        BasicStyle_JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;

                        BasicStyle_IO.Tag = "Start";
                        BasicStyle_PCH.Tag = "Start";
                        BasicStyle_JRGB.Tag = "Start";

                        Animations = false;
                    }

                    // All zones start their own storyboards. For a single zone, the style index is
                    // 8 rather than 29, so the earlier area check has already kept In_Area between
                    // 0 and 2 for the slot index.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Only the chosen zone's Tag is set to "Stop", and this branch does not
                        // set it back to "Start".
                        switch (In_Area)
                        {
                            case 0:
                                BasicStyle_IO.Tag = "Stop";
                                break;
                            case 1:
                                BasicStyle_PCH.Tag = "Stop";
                                break;
                            case 2:
                                BasicStyle_JRGB.Tag = "Stop";
                                break;
                        }

                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Begin();
                    }
                }
                else if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        Array_Storyboard[i] = TryFindResource("Animations_Rainbow_" + i.ToString()) as Storyboard;
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Begin();
                    }
                }
                else
                {
                    // Marks a general animation as running so the next Lighting or plain-style
                    // call resets the zones first.
                    Animations = true;
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }

                    System.Threading.Thread.Sleep(SleepTime);

                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    // The general storyboard is keyed by the bare style name and kept in slot 0;
                    // slots 1 and 2 keep their stopped storyboards.
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // May be null when no Style has this key. Then the zone colours still change
                // below, but styles are left as they are.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }

                    BasicStyle_IO.Tag = "Stop";
                    BasicStyle_PCH.Tag = "Stop";
                    BasicStyle_JRGB.Tag = "Stop";

                    BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));
                    BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));
                    BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));

                    BasicStyle_IO.Style = TryFindResource("Animation_NoAnimation") as Style;
                    BasicStyle_PCH.Style = TryFindResource("Animation_NoAnimation") as Style;
                    BasicStyle_JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;

                    BasicStyle_IO.Tag = "Start";
                    BasicStyle_PCH.Tag = "Start";
                    BasicStyle_JRGB.Tag = "Start";
                    Animations = false;
                }

                // Music styles force every zone and set Animations, so the next call resets the
                // zones first.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // When no style was found, the Tags stay "Stop" after the recolour.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }

                    BasicStyle_IO.Tag = "Stop";
                    BasicStyle_PCH.Tag = "Stop";
                    BasicStyle_JRGB.Tag = "Stop";

                    System.Threading.Thread.Sleep(SleepTime);
                    
                    BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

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
                else if (In_Area > -1)
                {
                    if (Array_Storyboard[In_Area] != null)
                        Array_Storyboard[In_Area].Stop();

                    switch (In_Area)
                    {
                        case 0:
                            BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                BasicStyle_IO.Tag = "Stop";
                                System.Threading.Thread.Sleep(SleepTime);
                                BasicStyle_IO.Style = StyleResource;
                                BasicStyle_IO.Tag = "Start";
                            }
                            break;
                        case 1:
                            BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                BasicStyle_PCH.Tag = "Stop";
                                System.Threading.Thread.Sleep(SleepTime);
                                BasicStyle_PCH.Style = StyleResource;
                                BasicStyle_PCH.Tag = "Start";
                            }
                            break;
                        case 2:
                            BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(colorByte, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                BasicStyle_JRGB.Tag = "Stop";
                                System.Threading.Thread.Sleep(SleepTime);
                                BasicStyle_JRGB.Style = StyleResource;
                                BasicStyle_JRGB.Tag = "Start";
                            }
                            break;
                    }
                }
            }
        }

        #endregion
    }
}
