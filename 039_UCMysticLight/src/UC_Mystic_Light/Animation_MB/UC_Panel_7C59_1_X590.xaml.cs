/*
 * Builds a motherboard panel whose background comes from an image picked for the given device name
 * and the platform's MKT value. The image is downloaded once into a folder under ProgramData; the
 * embedded picture is used when no image matches or the file can't be loaded. Five radio buttons
 * and five highlight rectangles share the indices 0 to 4, and their hover and check events are
 * passed to the host through three callbacks, which report the index in MainData. The host calls
 * back into the Set…Style methods to redraw the highlights. SetStyleEffect maps a style index to a
 * named Style or Storyboard resource and applies it to the two lit areas, All and JRGB_All.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.IO;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7C59_1_X590.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C59_1_X590 : UserControl
    {
        /// <summary>
        /// Device is matched against the first field of each List_Device_Image_Define entry. The
        /// image loads in the background, so the panel stays hidden until HiddenAnimation or
        /// ShowAnimation makes LayoutRoot visible.
        /// </summary>
        public UC_Panel_7C59_1_X590(string Device)
        {
            InitializeComponent();
            // Kept hidden so nothing shows before a background image has been chosen.
            LayoutRoot.Visibility = Visibility.Hidden;
            String imageName = String.Empty;
            // Each entry is split on commas as device, MKT filter and image file name. The first
            // entry that matches wins, so entry order matters when several match the same device.
            for(int i=0; i<DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] sValue = DataCenter.List_Device_Image_Define[i].Split(',');
                if(sValue[0].Equals(Device))
                {
                    // An empty second field matches any platform; otherwise the MKT string only
                    // has to contain it. For example, an entry with filter "AB" matches an MKT of
                    // "XABY".
                    if(sValue[1].Equals("")||DataCenter.PlatformInfo.MKT.Contains(sValue[1]))
                    {
                        imageName = sValue[2];
                        break;
                    }
                    
                }
            }
            if(imageName!=String.Empty)
            {
                // Download and file checks run on a pool thread so the constructor returns at
                // once. Every UI change from here goes back through the dispatcher.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // This visibility is read through the dispatcher thread. Only the call that turns the
                    // loading overlay on will turn it off again at the end.
                    bool loadingisRun = (bool)Application.Current.Dispatcher.Invoke(new Func<bool>(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)));
                    // Starts the shared overlay and its storyboard only when no other caller
                    // already has them running.
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    // The download host depends on locale. If either LCID is 2052 or the home
                    // region is "CN", the first host is used; otherwise the second is used.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion.Equals("CN"))
                    {
                        DownloadUrl = " https://liveupdate.vendor-cn.example/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.vendor.example/product_pic/MB/" + imageName;
                    }
                    // SavePath and SaveName are fields, not locals, because SetStyleEffect checks
                    // later that this same file exists before it applies any effect.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // A file already on disk is reused and never downloaded again. A file deleted
                    // after a failed load is fetched anew the next time a panel is built.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // At most three attempts, with a 100 ms pause after each failure. After
                        // three failures the file is still missing, and the fallback below takes
                        // over.
                        for (int x = 0; x < 3; x++)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                // Even after a reported success, the file's existence is polled up
                                // to three times, 100 ms apart, before moving on. The result is
                                // only logged; the existence check on the UI thread decides what
                                // is shown.
                                for (int i = 0; i < 3; i++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (i + 1).ToString());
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
                    // Image loading and overlay cleanup run on the UI thread, because bg and the
                    // main window's overlay belong to it.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // OnLoad caching reads the whole file during EndInit. A bad file therefore
                        // fails inside this try, and the file is not kept open afterwards.
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                // create bitmap instance
                                var bitImage = new BitmapImage();
                                // start init
                                bitImage.BeginInit();
                                // set cache option
                                bitImage.CacheOption = BitmapCacheOption.OnLoad;
                                // set path
                                bitImage.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                // end init
                                bitImage.EndInit();
                                // set image source
                                bg.Source = bitImage;
                                ShowAnimation();
                            }
                            catch(Exception ex)
                            {
                                // A file that can't be decoded is deleted. The following existence
                                // check then falls through to the embedded picture, and the next
                                // panel will download it again.
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: "+ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is a separate check, not an else. It also catches the case where
                        // the try above deleted the file.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                //Load EmbeddedPicture
                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                // The embedded fallback hides every animation layer, so only the
                                // plain picture shows.
                                bi.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bi.EndInit();
                                bg.Source = bi;
                                HiddenAnimation();
                            }
                            catch
                            {

                            }
                        }
                        // loadingisRun was captured before the overlay was turned on, so only the
                        // call that started the overlay stops it here.
                        if(!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                });
            }
            else
            {
                try
                {
                    //Load EmbeddedPicture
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
            // The list order fixes the index for each area. Rect1 to Rect5 line up with IOCover,
            // JRGB1, JRAINBOW1, JRAINBOW2 and JCORSAIR as 0 to 4.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRadio.Add(IOCover);
            listRadio.Add(JRGB1);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);
            listRadio.Add(JCORSAIR);
            // Each radio's Tag holds its list index as a string. The hover handlers turn it back
            // into the number they report to the host.
            for(int i=0; i<listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7C59_1_X590_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7C59_1_X590_MouseLeave;
                listRadio[i].Checked += UC_Panel_7C59_1_X590_Checked;
            }
        }

        /// <summary>
        /// Used with the embedded picture. It hides the lit areas, the animation layers and the
        /// radios, then reveals LayoutRoot.
        /// </summary>
        private void HiddenAnimation()
        {
            All.Visibility = Visibility.Hidden;
            Animation1.Visibility = Visibility.Hidden;
            JRGB_All.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Used once the downloaded image is shown. It reveals all layers and LayoutRoot, so
        /// effects and area selection become available.
        /// </summary>
        private void ShowAnimation()
        {
            All.Visibility = Visibility.Visible;
            Animation1.Visibility = Visibility.Visible;
            JRGB_All.Visibility = Visibility.Visible;
            Animation2.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Each radio is matched by its name, not its Tag, and writes the index the host reads in
        /// the callback. The first four map straight to 0 to 3.
        /// </summary>
        private void UC_Panel_7C59_1_X590_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback();
                    break;
                case "JRGB1":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback();
                    break;
                case "JRAINBOW1":
                    MainData.iCheckedCallBackIndex = 2;
                    CheckedCallback();
                    break;
                case "JRAINBOW2":
                    MainData.iCheckedCallBackIndex = 3;
                    CheckedCallback();
                    break;
                case "JCORSAIR":
                    // JCORSAIR reports unless the current index is 5 to 7. Such a stored index
                    // is left unchanged and the host is not called.
                    if (MainData.iCheckedCallBackIndex <= 4 || MainData.iCheckedCallBackIndex > 7)
                    {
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
        /// The Tag set in the constructor becomes MainData.iLeaveCallBackIndex before the host
        /// callback runs. The host can then call SetMouseLeaveStyle, which reads that value.
        /// </summary>
        private void UC_Panel_7C59_1_X590_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }


        /// <summary>
        /// Works like the leave handler but writes iEnterCallBackIndex. The callbacks are called
        /// without a null check, so the host must assign them before any radio is hovered.
        /// </summary>
        private void UC_Panel_7C59_1_X590_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// Index 0 to 3 highlights its own rectangle at 0.2 opacity. Any index from 4 to 7 uses
        /// rectangle 4, and an index above 7 changes nothing. For example, index 6 dims Rect5.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 7)
            {
                
            }
            else if (MainData.iEnterCallBackIndex >= 4)
            {
                listRest[4].Opacity = 0.2;
            }
            else
            {
                listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
            }
        }

        /// <summary>
        /// Restores the hover highlight. A checked area keeps a faint 0.1 opacity and an unchecked
        /// one returns to 0. Index 4 to 7 again maps to slot 4, and an index above 7 is ignored.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 7)
            {

            }
            else if (MainData.iLeaveCallBackIndex >= 4)
            {
                if (listRadio[4].IsChecked.Value)
                {
                    listRest[4].Opacity = 0.1;
                }
                else
                {
                    listRest[4].Opacity = 0;
                }
            }
            else
            {
                if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
                {
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                }
                else
                {
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
                }
            }
        }

        /// <summary>
        /// Checks the radio for the stored index, using slot 4 for indices 4 to 7, or clears every
        /// radio when the index is above 7. After that, every highlight rectangle goes back to
        /// opacity 0, whatever the index.
        /// </summary>
        public void SetCheckedStyle()
        {
            if(MainData.iCheckedCallBackIndex > 7 )
            {
                ClearAllRect();
            }
            else if(MainData.iCheckedCallBackIndex >= 4 )
            {
                listRadio[4].IsChecked = true;
            }
            else
            {
                listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            }

            foreach (Rectangle rectangle in listRest)
            {
                rectangle.Opacity = 0;
            }
        }

        /// <summary>
        /// The host assigns this callback. Both the MouseEnter handler and nothing else in this
        /// class call it, after setting iEnterCallBackIndex.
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

        /// <summary>
        /// Resets both the highlights and the check state of all five radios.
        /// </summary>
        public void ClearAllRect()
        {
            foreach(Rectangle rectangle in listRest)
            {
                rectangle.Opacity = 0;
            }
            foreach(RadioButton radioButton in listRadio)
            {
                radioButton.IsChecked = false;
            }
        }

        /// <summary>
        /// In_Area 0 is All and 1 is JRGB_All, and the same numbers index Array_Storyboard.
        /// In_StyleIndex indexes ItemStylesName, and In_ColorValue is read as red, green and blue
        /// at positions 0, 1 and 2.
        /// </summary>
        public void SetStyleEffect(Boolean In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Effects apply only when the downloaded background exists. A panel showing the
            // embedded picture ignores every call.
            if(!File.Exists(SavePath+SaveName))
            {
                return;
            }
            // Area 6 with style 14 is turned into style 29. Traced through: 29 names
            // "Animations_ColorRing", which is not Lighting, Rainbow or Default. So the other
            // Storyboards stop, the layers show, and that Storyboard starts in slot 0.
            if(In_Area==6&&In_StyleIndex==14)
            {
                In_StyleIndex = 29;
            }
            // Any area above 1 is dropped unless the style is 29. For example, area 2 with style 4
            // returns here with no change.
            if(In_Area>1&&In_StyleIndex!=29)
            {
                return;
            }
            // Pure black is drawn fully transparent rather than black. For example, (0,0,0) gives
            // alpha 0, while (0,0,1) keeps alpha 255.
            byte opacity = 255;
            if(In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                opacity = 0;
            }
            // Both animation layers are hidden first. Only the storyboard branch that starts a
            // single named Storyboard shows them again.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            // Names starting with "Animations" drive Storyboards. All other names are looked up as
            // a Style in the else branch below.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                System.Threading.Thread.Sleep(SleepTime);
                // Styles in this list need no colour. For the rest, the switch below tints the
                // named shape and JRGB_2 with the requested colour; names not in the switch get no
                // tint.
                if(!(ItemStylesName[In_StyleIndex]== "Animations_Rainbow"
                    || ItemStylesName[In_StyleIndex] == "Animations_Lighting"
                    || ItemStylesName[In_StyleIndex] == "Animations_ColorRing"
                    || ItemStylesName[In_StyleIndex] == "Animations_Planetary"
                    || ItemStylesName[In_StyleIndex] == "Animations_DoubleMeteor"
                    || ItemStylesName[In_StyleIndex] == "Animations_JCORSAIR_Blink"
                    || ItemStylesName[In_StyleIndex] == "Animations_JCORSAIR_Clock"
                    || ItemStylesName[In_StyleIndex] == "Animations_JCORSAIR_ColorPulse"
                    || ItemStylesName[In_StyleIndex] == "Animations_JCORSAIR_ColorShift"
                    || ItemStylesName[In_StyleIndex] == "Animations_JCORSAIR_ColorWave"
                    || ItemStylesName[In_StyleIndex] == "Animations_JCORSAIR_RainbowWave"
                    || ItemStylesName[In_StyleIndex] == "Animations_JCORSAIR_Visor"))
                {
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Meteor.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Stack.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            Energy.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            Marquee.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }    
                }
                // These styles use one Storyboard per area, named with the suffix "_0" or "_1".
                // Any running animation is first reset to a solid red no-animation state.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") || ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // Animations is true while a single-Storyboard or music effect is active.
                    // Resetting here keeps its Storyboards and style from running alongside the
                    // per-area ones.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        All.Tag = "Stop";
                        JRGB_All.Tag = "Stop";
                        All.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        JRGB_All.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        All.Style = TryFindResource("Animation_NoAnimation") as Style;
                        JRGB_All.Style = TryFindResource("Animation_NoAnimation") as Style;
                        All.Tag = "Start";
                        JRGB_All.Tag = "Start";
                        Animations = false;
                    }
                    // With all areas selected, both slots are reloaded and started. Otherwise only
                    // the slot for In_Area is replaced, and its area's Tag is set to "Stop" first.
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
                        switch (In_Area)
                        {
                            case 0:
                                All.Tag = "Stop";
                                break;
                            case 1:
                                JRGB_All.Tag = "Stop";
                                break;
                        }
                        // Only areas 0 and 1 reach this point, since the earlier check returned
                        // for any larger area that didn't have style 29.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else
                {
                    // Default reuses the per-area Rainbow Storyboards and leaves the Animations
                    // flag unchanged.
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource("Animations_Rainbow" + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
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
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        Animations = true;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        // The resource is looked up under the bare style name with no area suffix.
                        // Slot 0 holds it and slot 1 keeps its stopped Storyboard.
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                }
            }
            else
            {
                // Looked up before the reset below, which replaces the styles of All and JRGB_All
                // with the no-animation style.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // This is the same reset as in the Lighting and Rainbow path. Both areas go solid
                // red with no animation, and the flag is cleared.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    All.Tag = "Stop";
                    JRGB_All.Tag = "Stop";
                    All.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    JRGB_All.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    All.Style = TryFindResource("Animation_NoAnimation") as Style;
                    JRGB_All.Style = TryFindResource("Animation_NoAnimation") as Style;
                    All.Tag = "Start";
                    JRGB_All.Tag = "Start";
                    Animations = false;
                }
                // Music styles always cover both areas and set the flag, so the next style change
                // resets them first.
                if(ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                // For every area, Storyboards are stopped and the Tag is set to "Stop" before the
                // fill and style change, and set back to "Start" after. If the Style resource is
                // missing, the Tag stays "Stop".
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    All.Tag = "Stop";
                    JRGB_All.Tag = "Stop";
                    System.Threading.Thread.Sleep(SleepTime);
                    All.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    JRGB_All.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        All.Style = StyleResource;
                        JRGB_All.Style = StyleResource;
                        All.Tag = "Start";
                        JRGB_All.Tag = "Start";
                    }
                }
                else if (In_Area > -1)
                {
                    // Only the Storyboard of the chosen area is stopped, so the other area keeps
                    // its effect.
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }
                    // Areas other than 0 and 1 match no case here, so they change nothing in this
                    // branch.
                    switch (In_Area)
                    {
                        case 0:
                            All.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                All.Tag = "Stop";
                                System.Threading.Thread.Sleep(SleepTime);
                                All.Style = StyleResource;
                                All.Tag = "Start";
                            }
                            break;
                        case 1:
                            JRGB_All.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                JRGB_All.Tag = "Stop";
                                System.Threading.Thread.Sleep(SleepTime);
                                JRGB_All.Style = StyleResource;
                                JRGB_All.Tag = "Start";
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// False at start. It becomes true when a music style or a single-Storyboard effect starts,
        /// and goes back to false when the next style change resets both areas.
        /// </summary>
        private bool Animations;//Init for no_animation;
        Style StyleResource = null;
        /// <summary>
        /// Two slots, indexed by area: 0 for All and 1 for JRGB_All. The single-Storyboard path
        /// uses only slot 0.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[2];
        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;
        private Func<object> checked_Callback;
        /// <summary>
        /// Highlight rectangles, filled in the constructor and indexed 0 to 4 in the same order as
        /// listRadio.
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();
        /// <summary>
        /// The five area radios. Their list index is also their Tag and the index reported on
        /// hover.
        /// </summary>
        List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Milliseconds that SetStyleEffect sleeps on its calling thread between stopping and
        /// restarting an effect.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Indexed by the style index passed to SetStyleEffect. Several indices share a name: 11,
        /// 12 and 14 are MusicPOP, 13 and 15 are Music, and 1 and 29 are both ColorRing.
        /// </summary>
        String[] ItemStylesName = new String[] {
            //0
            "Animation_Off",
            //1 
            "Animations_ColorRing",
            //2
            "Animations_Meteor",
            //3
            "Animations_Stack",
            //4
            "Animation_Breathing",
            //5
            "Animation_Flashing",
            //6
            "Animation_Doubleflashing",
            //7
            "Animation_NoAnimation",
            //8
            "Animations_Lighting",
            //9
            "Animation_CPUTemp",
            //10
            "Animation_Random",
            //11
            "Animation_MusicPOP",
            //12
            "Animation_MusicPOP",
            //13
            "Animation_Music",
            //14
            "Animation_MusicPOP",
            //15
            "Animation_Music",

            //16
            "Animations_Planetary",
            //17
            "Animations_DoubleMeteor",
            //18
            "Animations_Energy",

            //JCORSAIR

            //19
            "Animations_JCORSAIR_Blink",
            //20
            "Animations_JCORSAIR_Clock",
            //21
            "Animations_JCORSAIR_ColorPulse",
            //22
            "Animations_JCORSAIR_ColorShift",
            //23
            "Animations_JCORSAIR_ColorWave",
            //24
            "Animations_JCORSAIR_Marquee",
            //25
            "Animations_JCORSAIR_RainbowWave",
            //26
            "Animations_JCORSAIR_Visor",
            //27
            "Animations_RainbowFlashing",
            //28
            "Animations_RainbowDoubleflashing",

            //29
            "Animations_ColorRing"
        };

        /// <summary>
        /// Set by the background task in the constructor and read again by SetStyleEffect to check
        /// that the image file exists.
        /// </summary>
        string DownloadUrl = String.Empty;
        string SavePath = String.Empty;
        string SaveName = String.Empty;
    }
}
