/*
 * Shows a picture of the given device, lets the user hover over and pick five lighting zones, and
 * paints lighting effects on the IO and JRGB shapes. The constructor matches the device to a
 * comma-separated image definition. If the picture is not cached on disk, a background task
 * downloads it, then hands back to the UI dispatcher. The dispatcher shows that picture with the
 * animation overlays, or a packaged fallback picture with the overlays hidden. Radio-button events
 * write a zone index into shared MainData fields and call the host's callbacks, and the public
 * Set*Style methods read those same fields to set highlight opacities. SetStyleEffect maps a style
 * index to a named storyboard or Style resource and applies it with the given colour, keeping
 * running storyboards in a two-slot array and in the Animations flag so that the next call can
 * stop and reset them.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Threading.Tasks;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7C35_1_X570.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C35_1_X570 : UserControl
    {
        /// <summary>
        /// Set when a single-storyboard effect or a music style was last applied. The next
        /// SetStyleEffect call that sees it stops every storyboard, resets IO and JRGB to red with
        /// the no-animation style, and clears it.
        /// </summary>
        bool Animations;
        /// <summary>
        /// Filled by name in the style path of SetStyleEffect. TryFindResource yields null when no
        /// resource has that key, and then the shapes get only the new colour and no new style.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// Used when only the packaged fallback picture is shown: the overlays are hidden, and
        /// LayoutRoot, which the constructor hid, becomes visible.
        /// </summary>
        private void HiddenAnimation()
        {
            All.Visibility = System.Windows.Visibility.Hidden;
            Animation.Visibility = System.Windows.Visibility.Hidden;
            Radio.Visibility = System.Windows.Visibility.Hidden;
            LayoutRoot.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Used once the downloaded picture has loaded. Both this method and HiddenAnimation make
        /// LayoutRoot visible, so the panel stays hidden until one of them runs.
        /// </summary>
        private void ShowAnimation()
        {
            All.Visibility = System.Windows.Visibility.Visible;
            Animation.Visibility = System.Windows.Visibility.Visible;
            Radio.Visibility = System.Windows.Visibility.Visible;
            LayoutRoot.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// In the per-area code, slot 0 drives the IO shape and slot 1 the JRGB shape. A slot stays
        /// null until a storyboard is found for it, which is why every use checks for null.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[2];
        /// <summary>
        /// The five highlight rectangles, in the same order as listRadio, so one index selects both
        /// a zone's radio button and its rectangle.
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Milliseconds the calling thread pauses between tagging a shape Stop and giving it a new
        /// colour or style.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// SetStyleEffect indexes this array directly with In_StyleIndex, so valid indexes are 0 to
        /// 29. Several indexes share a name: 11, 12 and 14 all give Animation_MusicPOP. Names
        /// starting with Animations take the storyboard path and the others take the style path.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animations_ColorRing", "Animations_Meteor", "Animations_Stack", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animations_Lighting","Animation_CPUTemp", "Animation_Random", "Animation_MusicPOP", "Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP", "Animation_Music", "Animations_Planetary", "Animations_DoubleMeteor", "Animations_Energy", "Animations_JCORSAIR_Blink", "Animations_JCORSAIR_Clock", "Animations_JCORSAIR_ColorPulse", "Animations_JCORSAIR_ColorShift", "Animations_JCORSAIR_ColorWave", "Animations_JCORSAIR_Marquee", "Animations_JCORSAIR_RainbowWave",  "Animations_JCORSAIR_Visor", "Animations_RainbowFlashing", "Animations_RainbowDoubleflashing", "Animations_ColorRing" };


        private string DownloadUrl = string.Empty;
        /// <summary>
        /// The background task in the constructor sets SavePath and SaveName. SetStyleEffect tests
        /// the combined path to decide whether the downloaded picture is in use.
        /// </summary>
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
        public UC_Panel_7C35_1_X570(string Device)
        {
            InitializeComponent();

            // Stays hidden until a picture is chosen; ShowAnimation or HiddenAnimation makes it
            // visible again.
            LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;

            // Each definition is read as device, market filter and image file name. The first
            // entry wins if its device matches and its filter is empty or is contained in
            // PlatformInfo.MKT; that entry's third field becomes imageName.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] aDevice = DataCenter.List_Device_Image_Define[i].Split(',');
                if (aDevice[0].Equals(Device))
                {
                    if (aDevice[1].Equals("") || DataCenter.PlatformInfo.MKT.Contains(aDevice[1]))
                    {
                        imageName = aDevice[2];
                        break;
                    }
                }
            }

            // With no matching definition, the packaged fallback picture is used at once and no
            // background work starts.
            if(imageName != string.Empty)
            {
                // Download and file checks run off the UI thread. Every access to controls goes
                // back through the application dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // Records whether the main window's loading canvas was already showing. Only
                    // when it was not does this task show it here and hide it again at the end, so
                    // a loading screen started elsewhere is left alone.
                    bool loadingisRun = System.Windows.Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(System.Windows.Visibility.Visible));

                    if (!loadingisRun)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    // An OS or display LCID of 2052, or a home region of CN, selects the first
                    // download host; any other setting uses the second.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://images-cn.example/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://images.example/product_pic/MB/" + imageName;
                    }

                    // Downloaded pictures are cached under ProgramData, so a later construction
                    // with the same image name finds the file and skips the download.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";

                    SaveName = imageName;
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Makes up to three download attempts, with a 100 ms pause after each
                        // failure; the first success ends the loop.
                        for (int k = 0; k < 3; k++)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                // After a reported success, the file is polled up to three times,
                                // 100 ms apart. The dispatcher step below checks again whether the
                                // file exists either way.
                                for (int retry= 0; retry < 3; retry++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                        break;
                                    Thread.Sleep(100);                                    
                                    MainData.LogMessage.WriteErrLog("wait image create: "+ (retry + 1).ToString());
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
                    // Queued to the UI thread, where the picture swap, the overlay visibility and
                    // the loading screen are handled.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The cached file is tried first. If it fails to decode, it is deleted, so
                        // the fallback block below runs and the next construction downloads the
                        // file again.
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {

                                BitmapImage BitmapSource = new BitmapImage();
                                BitmapSource.BeginInit();
                                // OnLoad reads the whole file during EndInit, so the file is not
                                // held open afterwards and can later be deleted or replaced.
                                BitmapSource.CacheOption = BitmapCacheOption.OnLoad;
                                BitmapSource.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                BitmapSource.EndInit();
                                bg.Source = BitmapSource;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Reached when the download never produced a file or the cached file was
                        // just deleted. The packaged picture is shown and the animation overlays
                        // are hidden.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage BitmapSource = new BitmapImage();
                                BitmapSource.BeginInit();
                                BitmapSource.CacheOption = BitmapCacheOption.OnLoad;
                                BitmapSource.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                BitmapSource.EndInit();
                                bg.Source = BitmapSource;

                                HiddenAnimation();
                            }
                            catch
                            {
                            }
                        }
                        // Stops and collapses the loading screen only if this task started it.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }));                    
                });
            }
            else
            {
                try
                {
                    BitmapImage BitmapSource = new BitmapImage();
                    BitmapSource.BeginInit();
                    BitmapSource.CacheOption = BitmapCacheOption.OnLoad;
                    BitmapSource.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    BitmapSource.EndInit();
                    bg.Source = BitmapSource;
                    HiddenAnimation();
                }
                catch
                {
                }
            }

            // Rectangles and radio buttons are added in matching order: index 0 is IOCover, 1 is
            // JRGB_, 2 is JRAINBOW1, 3 is JRAINBOW2 and 4 is JCORSAIR.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);

            listRadio.Add(IOCover);
            listRadio.Add(JRGB_);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);
            listRadio.Add(JCORSAIR);

            for (int i = 0; i < listRadio.Count; i++)
            {
                // The index stored in Tag is the value the mouse handlers report to MainData.
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7C35_1_X570_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7C35_1_X570_MouseLeave;
                listRadio[i].Checked += UC_Panel_7C35_1_X570_Checked; ;
            }

        }
        /// <summary>
        /// Maps the checked radio button's name to a zone index in MainData.iCheckedCallBackIndex,
        /// then calls CheckedCallback; a name outside the list sets 4 without a callback. This
        /// handler also runs when SetCheckedStyle checks a button that was unchecked, because
        /// setting IsChecked to true raises Checked.
        /// </summary>
        private void UC_Panel_7C35_1_X570_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "IOCover":
                    {
                        MainData.iCheckedCallBackIndex = 0;
                        CheckedCallback();
                    }
                    break;
                case "JRGB_":
                    {
                        MainData.iCheckedCallBackIndex = 1;
                        CheckedCallback();
                    }
                    break;
                case "JRAINBOW1":
                    {
                        MainData.iCheckedCallBackIndex = 2;
                        CheckedCallback();
                    }
                    break;
                case "JRAINBOW2":
                    {
                        MainData.iCheckedCallBackIndex = 3;
                        CheckedCallback();
                    }
                    break;
                case "JCORSAIR":
                    {
                        // Indices 5 to 7 also map to the fifth zone. A JCORSAIR check leaves such
                        // an index as it is and does not call back again.
                        if (MainData.iCheckedCallBackIndex > 4 && MainData.iCheckedCallBackIndex <= 7)
                            break;

                        MainData.iCheckedCallBackIndex = 4;
                        CheckedCallback();
                    }
                    break;

                default:
                    MainData.iCheckedCallBackIndex = 4;
                    break;
            }
        }
        /// <summary>
        /// Stores the zone index from the button's Tag in the shared leave index before calling the
        /// host's callback, so the callback can read which zone was left.
        /// </summary>
        private void UC_Panel_7C35_1_X570_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        /// <summary>
        /// Stores the zone index from the button's Tag in the shared enter index before calling the
        /// host's callback.
        /// </summary>
        private void UC_Panel_7C35_1_X570_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// Ignores indexes above 7. Indexes 4 to 7 all highlight the fifth rectangle, and 0 to 3
        /// highlight their own, at opacity 0.2. For example, an index of 6 sets listRest[4] to 0.2.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 7)
                return;

            if (MainData.iEnterCallBackIndex >= 4)
            {
                listRest[4].Opacity = 0.2;
                return;
            }

            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        /// <summary>
        /// Removes the hover highlight for the stored leave index, using the same mapping as
        /// SetMouseEnterStyle. A zone whose radio button is checked keeps a faint 0.1 opacity; any
        /// other zone drops to 0.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 7)
                return;

            if (MainData.iLeaveCallBackIndex >= 4)
            {
                if (listRadio[4].IsChecked.Value)
                {
                    listRest[4].Opacity = 0.1;
                    return;
                }

                listRest[4].Opacity = 0.0;
                return;
            }
            if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                return;
            }

            listRest[MainData.iLeaveCallBackIndex].Opacity = 0.0;
        }
        /// <summary>
        /// An index above 7 clears every highlight and every check. Otherwise the matching radio
        /// button is checked, with 4 to 7 sharing the fifth button. All rectangles then go to
        /// opacity 0, so the checked zone shows nothing until SetMouseLeaveStyle gives it 0.1.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex > 7)
            {
                ClearAllRect();
                return;
            }

            if (MainData.iCheckedCallBackIndex >= 4)
            {
                // Checking a button that was unchecked raises Checked, and its handler stores the
                // index again. For indexes 5 to 7, the JCORSAIR case keeps the stored value.
                listRadio[4].IsChecked = true;
            }
            else
            {
                listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            }

            foreach (var rec in listRest)
            {
                rec.Opacity = 0;
            }
        }


        /// <summary>
        /// Hooks supplied by the host. The handlers call them right after storing a zone index in
        /// MainData and ignore the returned object.
        /// </summary>
        public Func<object> MouseEnterCallback
        {
            get { return mouse_enter_Callback; }
            set { mouse_enter_Callback = value; }
        }
        public Func<object> MouseLeaveCallback
        {
            get { return mouse_leave_Callback; }
            set { mouse_leave_Callback = value; }
        }
        public Func<object> CheckedCallback
        {
            get { return checked_Callback; }
            set { checked_Callback = value; }
        }
        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;
        private Func<object> checked_Callback;

        /// <summary>
        /// Setting IsChecked to false raises no Checked event, so this leaves every callback index
        /// unchanged.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (var rec in listRest)
            {
                rec.Opacity = 0;
            }
            foreach (var rad in listRadio)
            {
                rad.IsChecked = false;
            }
        }
        /// <summary>
        /// Applies style In_StyleIndex with the colour in In_ColorValue, read as red, green and
        /// blue from the first three bytes. It affects both areas when In_AllArea is true, or else
        /// area 0 (IO) or area 1 (JRGB). Styles whose names start with Animations are played as
        /// storyboards; the rest are set as a Style on the IO and JRGB shapes.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Does nothing unless the downloaded picture exists, so no effect is drawn over the
            // packaged fallback picture.
            if (!File.Exists(SavePath + SaveName))
                return;

            // Area 6 with style 14 is treated as style 29, and any other area above 1 returns
            // unless the style is 29. So the area-indexed code below only sees 0, 1 or a negative
            // area. For example, area 6 with style 14 becomes Animations_ColorRing and plays
            // through the single-storyboard branch, which ignores the area.
            if (In_Area == 6 && In_StyleIndex == 14)
            {
                In_StyleIndex = 29;
            }
            if (In_Area > 1 && In_StyleIndex != 29)
                return;


            int iAlpha_JC;
            int iAlpha_IO;
            // Default alphas: the JRGB shapes are opaque and the IO shapes use 153 of 255, which
            // is 60 percent.
            iAlpha_JC = 255;  //Jcorsair
            iAlpha_IO = 153;  //IO cover

            // An all-black colour makes both shapes fully transparent instead of painting them
            // black.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                iAlpha_JC = 0;
                iAlpha_IO = 0;
            }



            // Hidden on every call; only the single-storyboard branch shows it again.
            Animation.Visibility = System.Windows.Visibility.Hidden;
            // An IndexOf result of 0 is a prefix test: Animations_Meteor matches, while
            // Animation_Breathing does not because it has no s after Animation.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                // Names outside this exclusion list have their colour painted on numbered IO and
                // JRGB shapes below. Only four names have shapes assigned, so a name such as
                // Animations_RainbowFlashing passes through without any fill change.
                if ((!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow")) && (!ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")) && (!ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing")) && (!ItemStylesName[In_StyleIndex].Equals("Animations_Planetary")) && (!ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor")) && (!ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink")) && (!ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock")) && (!ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse")) && (!ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift")) && (!ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave")) && (!ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave")) && (!ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")))
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Meteor"))
                    {
                        IO2.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(iAlpha_IO), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        JRGB2.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(iAlpha_JC), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Stack"))
                    {
                        IO3.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(iAlpha_IO), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        JRGB3.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(iAlpha_JC), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Energy"))
                    {
                        IO7.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(iAlpha_IO), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        JRGB7.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(iAlpha_JC), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Marquee"))
                    {
                        IO14.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(iAlpha_IO), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        JRGB14.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(iAlpha_JC), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    }
                }
                // Lighting plays two storyboards, named after the style with a _0 or _1 suffix,
                // one for each area.
                if ((ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")) || (ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow")))
                {
                    // Undoes a previous single-storyboard or music effect first: every storyboard
                    // stops, and both shapes go back to red with the no-animation style.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if ((Storyboard)Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        // Tag goes to Stop before the style swap and back to Start after it, so
                        // anything that reads Tag sees the change.
                        IO.Tag = "Stop";
                        JRGB.Tag = "Stop";
                        IO.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)153, (byte)255, (byte)0, (byte)0));
                        JRGB.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, (byte)255, (byte)0, (byte)0));
                        IO.Style = TryFindResource("Animation_NoAnimation") as Style;
                        JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;
                        IO.Tag = "Start";
                        JRGB.Tag = "Start";
                        Animations = false;
                    }
                    // For all areas, both slots are refilled and started; Lighting with In_AllArea
                    // true looks up Animations_Lighting_0 and Animations_Lighting_1.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if ((Storyboard)Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // For one area, only that area's shape is tagged Stop and only its slot is
                        // replaced; a negative area changes nothing.
                        switch (In_Area)
                        {
                            case 0:
                                IO.Tag = "Stop";
                                break;
                            case 1:
                                JRGB.Tag = "Stop";
                                break;
                            default:
                                break;
                        }
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if ((Storyboard)Array_Storyboard[In_Area] != null)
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
                            if ((Storyboard)Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else
                    {
                        // The storyboards still in the slots are stopped before slot 0 is replaced.
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if ((Storyboard)Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        // Marks that the next call must reset the shapes, and shows the Animation
                        // overlay that every call hides at the start.
                        Animations = true;
                        Animation.Visibility = System.Windows.Visibility.Visible;
                        // Only slot 0 is replaced here. Slot 1 keeps its storyboard, stopped above.
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if ((Storyboard)Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }

                }

            }
            else
            {
                // Style path. If the style is missing, the shapes below get only the new colour.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // The same reset as in the storyboard path, undoing the last single-storyboard or
                // music effect before the new style is set.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if ((Storyboard)Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    IO.Tag = "Stop";
                    JRGB.Tag = "Stop";
                    IO.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)153, (byte)255, (byte)0, (byte)0));
                    JRGB.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, (byte)255, (byte)0, (byte)0));
                    IO.Style = TryFindResource("Animation_NoAnimation") as Style;
                    JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;
                    IO.Tag = "Start";
                    JRGB.Tag = "Start";
                    Animations = false;
                }
                // Music styles (indexes 11 to 15) always cover both areas and set Animations, so
                // the next call of any kind starts by resetting both shapes.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                // For both areas, every storyboard stops, then each shape gets the colour with its
                // own alpha. When the style was found, each shape also gets it, with the Tag going
                // from Stop to Start.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if ((Storyboard)Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    IO.Tag = "Stop";
                    JRGB.Tag = "Stop";

                    Thread.Sleep(SleepTime);

                    IO.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(iAlpha_IO), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    JRGB.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(iAlpha_JC), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {

                        IO.Style = StyleResource;
                        JRGB.Style = StyleResource;
                        IO.Tag = "Start";
                        JRGB.Tag = "Start";
                    }
                }
                else
                {
                    // For one area, only that area's storyboard slot stops. In_Area is 0 or 1
                    // here, because larger areas returned at the top of the method.
                    if (In_Area > -1)
                    {
                        if ((Storyboard)Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Stop();
                        }
                        // Area 0 paints IO and area 1 paints JRGB. When the style was found, each
                        // gets it after a Stop Tag and a SleepTime pause, then its Tag returns to
                        // Start.
                        switch (In_Area)
                        {
                            case 0:
                                IO.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(iAlpha_JC), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    IO.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    IO.Style = StyleResource;
                                    IO.Tag = "Start";
                                }
                                break;
                            case 1:
                                JRGB.Fill = (Brush)new SolidColorBrush(System.Windows.Media.Color.FromArgb(Convert.ToByte(iAlpha_JC), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    JRGB.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    JRGB.Style = StyleResource;
                                    JRGB.Tag = "Start";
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
