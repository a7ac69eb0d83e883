/*
 * Shows a motherboard picture with five clickable zone overlays and plays lighting previews on
 * three of its areas. The constructor looks up the board's image name in DataCenter's device
 * table, downloads that image once into a ProgramData cache on a worker task, and then, on the UI
 * dispatcher, shows either the cached picture with its overlay shapes or a bundled fallback
 * picture without them. Five radio buttons report hover and selection by writing an index into
 * shared MainData fields and then calling a callback supplied by the host. The Set...Style methods
 * read those same fields, so they act on whichever index the last event wrote. SetStyleEffect
 * paints a chosen style and color onto one area or all three, and a flag records when a storyboard
 * effect must be torn down before the next one starts.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7C76_1_Z490M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C76_1_Z490M : UserControl
    {
        /// <summary>
        /// Used when only the bundled fallback picture is shown: hides the three area shapes, the
        /// storyboard layer and the radio group, but makes LayoutRoot visible so the picture itself
        /// appears.
        /// </summary>
        private void HiddenAnimation()
        {
            _76_PCH_BasicStyle.Visibility = Visibility.Hidden;
            Animation.Visibility = Visibility.Hidden;
            _76_JRGB_2_BasicStyle.Visibility = Visibility.Hidden;
            _76_JRGB_1_BasicStyle.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Used once the downloaded board image has loaded. Every overlay element is made visible
        /// together with LayoutRoot, which the constructor hid until a picture was chosen.
        /// </summary>
        private void ShowAnimation()
        {
            _76_PCH_BasicStyle.Visibility = Visibility.Visible;
            Animation.Visibility = Visibility.Visible;
            _76_JRGB_2_BasicStyle.Visibility = Visibility.Visible;
            _76_JRGB_1_BasicStyle.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Set to true after a storyboard-driven "Animations" style or a music style starts. The
        /// next SetStyleEffect call that reaches a reset block then stops all storyboards and puts
        /// the three area shapes back to a plain state.
        /// </summary>
        private Boolean Animations = false;
        /// <summary>
        /// Holds the style looked up by name in the non-storyboard branch of SetStyleEffect. It
        /// stays null when no resource matches, and then the area shapes keep their current style.
        /// </summary>
        private Style StyleResource = null;
        /// <summary>
        /// One slot per area, indexed like In_Area: 0 for PCH, 1 for JRGB_1 and 2 for JRGB_2. The
        /// branches for non-Lighting "Animations" styles use only slot 0.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// Highlight rectangles in the same order as listRadio, so one shared index addresses a
        /// button and its rectangle together.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Milliseconds that SetStyleEffect blocks the calling thread between stopping an effect
        /// and applying the next fill or style.
        /// </summary>
        private Int32 SleepTime = 10;
        /// <summary>
        /// Indexed directly by In_StyleIndex, which must therefore be 0 to 29. Names that start
        /// with "Animations" take the storyboard branch of SetStyleEffect, and the rest are looked
        /// up as Style resources. Several entries repeat, so more than one index can give the same
        /// effect.
        /// </summary>
        private String[] ItemStylesName = new String[]{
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

        /// <summary>
        /// Stay empty when no image name is found for the device. SetStyleEffect then checks
        /// File.Exists on an empty path, which is false, so it does nothing for such boards.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        public UC_Panel_7C76_1_Z490M(string Device)
        {
            InitializeComponent();
            // Hidden until an image has been chosen; ShowAnimation or HiddenAnimation makes it
            // visible again.
            LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;
            // Each table entry is a comma-separated line: field 0 is the device id, field 1 is a
            // market filter, where an empty filter matches any platform, and field 2 is the image
            // file name. The first line that matches wins, so an entry for a specific market must
            // come before a catch-all entry for the same device. A matching line needs at least
            // three fields.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] line = DataCenter.List_Device_Image_Define[i].Split(',');
                if (line[0].Equals(Device))
                {
                    if (line[1] == "" || DataCenter.PlatformInfo.MKT.Contains(line[1]))
                    {
                        imageName = line[2];
                        break;
                    }
                }
            }

            if (imageName != string.Empty)
            {
                // Downloading and waiting block for up to a few hundred milliseconds per try, so
                // this runs off the UI thread. Every touch of a control is sent back through the
                // dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // This check is read through the UI dispatcher. If another loader already showed the
                    // overlay, this control leaves it alone and does not hide it either.
                    bool loadingisRun = (bool)Application.Current.Dispatcher.Invoke(new Func<bool>(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin(); //Loading 
                        }));
                    }

                    // The download host is chosen once: when either the OS LCID or the display
                    // LCID equals 2052, or when the user's home region is "CN", the first host is
                    // used; otherwise the second.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate-cn.example/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    // The image is cached under ProgramData. If a file with that name already
                    // exists from an earlier run, the download loop below is skipped entirely.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;

                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Up to three download attempts, 100 ms apart after each failure. After a
                        // reported success, the code waits up to another 3 × 100 ms for the file
                        // to appear on disk before moving on.
                        for (int i = 0; i < 3; i++)
                        {
                            bool downloadCheck = C_Web.Download(DownloadUrl, SavePath, SaveName);
                            if (downloadCheck)
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                for (int ii = 0; ii < 3; ii++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (ii + 1));
                                    }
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

                    // Queued to the UI thread because the image control and the loading overlay
                    // belong to it. SavePath and SaveName were set on the worker thread before
                    // this is queued.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage b = new BitmapImage();
                                b.BeginInit();
                                // OnLoad reads the whole file during EndInit and keeps no handle
                                // open. This is what lets the catch block below delete a file that
                                // failed to decode.
                                b.CacheOption = BitmapCacheOption.OnLoad;
                                b.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                b.EndInit();

                                bg.Source = b;
                                ShowAnimation();     //Start Show Frame
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // Deleting an undecodable file makes the next File.Exists check
                                // false. The same dispatch then falls through to the bundled
                                // picture, and a later run will download the file again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is a second, separate check rather than an else branch. It covers
                        // both a file that never arrived and one that was just deleted after it
                        // failed to load.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage b = new BitmapImage();
                                b.BeginInit();
                                b.CacheOption = BitmapCacheOption.OnLoad;
                                b.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                b.EndInit();

                                bg.Source = b;
                                HiddenAnimation();
                            }
                            catch { };
                        }

                        // The overlay is stopped only when this control started it. If another
                        // loader had already shown it, that loader stays responsible for hiding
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
                // No table entry matched this device, so the bundled picture is shown immediately
                // and no task or download is started.
                try
                {
                    BitmapImage b = new BitmapImage();
                    b.BeginInit();
                    b.CacheOption = BitmapCacheOption.OnLoad;
                    b.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    b.EndInit();

                    bg.Source = b;
                    HiddenAnimation();
                }
                catch { };
            }

            // The order here must match listRadio and the indices used in the Checked handler: 0
            // PCH, 1 JRGB1, 2 JRGB2, 3 JRAINBOW1, 4 JRAINBOW2.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);

            listRadio.Add(PCH);
            listRadio.Add(JRGB1);
            listRadio.Add(JRGB2);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);

            // Each button's Tag holds its index as a string. The mouse handlers convert it back
            // with Convert.ToInt32, so the Tag must stay numeric.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7C76_1_Z490M_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7C76_1_Z490M_MouseLeave;
                listRadio[i].Checked += UC_Panel_7C76_1_Z490M_Checked;
            }
        }

        /// <summary>
        /// Maps the button name to the same index as its Tag and publishes it before invoking
        /// CheckedCallback. A button with an unlisted name is ignored. The callbacks must be
        /// assigned before the user can interact with the panel.
        /// </summary>
        private void UC_Panel_7C76_1_Z490M_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "PCH":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback();
                    break;
                case "JRGB1":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback();
                    break;
                case "JRGB2":
                    MainData.iCheckedCallBackIndex = 2;
                    CheckedCallback();
                    break;
                case "JRAINBOW1":
                    MainData.iCheckedCallBackIndex = 3;
                    CheckedCallback();
                    break;
                case "JRAINBOW2":
                    MainData.iCheckedCallBackIndex = 4;
                    CheckedCallback();
                    break;
            }
        }

        private void UC_Panel_7C76_1_Z490M_MouseLeave(object sender, MouseEventArgs e)
        {
            // The index is written to the shared MainData field before the callback runs, so
            // anything the callback calls, such as SetMouseLeaveStyle, sees this button.
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        private void UC_Panel_7C76_1_Z490M_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// Uses the index last stored by a MouseEnter handler. An index outside 0 to 4 would be out
        /// of range for listRest.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        /// <summary>
        /// A checked button keeps a faint 0.1 highlight after the pointer leaves; an unchecked one
        /// returns to 0. Example: hovering JRGB2 sets 0.2, and leaving it while it is unchecked
        /// sets 0.
        /// </summary>
        public void SetMouseLeaveStyle()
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

        /// <summary>
        /// Setting IsChecked on a button that is not yet checked raises its Checked event. That
        /// runs the Checked handler and CheckedCallback again with the same index. All highlight
        /// rectangles are then cleared, including the one for the selected button.
        /// </summary>
        public void SetCheckedStyle()
        {
            listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            foreach (var item in listRest)
            {
                item.Opacity = 0;
            }
        }

        /// <summary>
        /// Assigned by the owner of the panel and invoked without arguments. The return value is
        /// never read here.
        /// </summary>
        Func<Object> mouse_enter_Callback;
        Func<Object> mouse_leave_Callback;
        Func<Object> checked_Callback;
        public Func<Object> MouseEnterCallback
        {
            get { return mouse_enter_Callback; }
            set { mouse_enter_Callback = value; }
        }
        public Func<Object> MouseLeaveCallback
        {
            get { return mouse_leave_Callback; }
            set { mouse_leave_Callback = value; }
        }
        public Func<Object> CheckedCallback
        {
            get { return checked_Callback; }
            set { checked_Callback = value; }
        }

        /// <summary>
        /// Unchecking the buttons raises no Checked event, so none of the callbacks run from this
        /// reset.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (var item in listRest)
            {
                item.Opacity = 0;
            }

            foreach (var item in listRadio)
            {
                item.IsChecked = false;
            }
        }

        /// <summary>
        /// In_Area selects 0 PCH, 1 JRGB_1 or 2 JRGB_2; values above 2 return at once, and -1 means
        /// no single area. In_ColorValue supplies red, green and blue in its first three bytes. The
        /// method touches UI elements and calls Thread.Sleep, so it blocks whichever thread calls
        /// it.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, Int32 In_Area, Int32 In_StyleIndex, Byte[] In_ColorValue)
        {
            // Returns when no board image is on disk, including the fallback case where SavePath
            // and SaveName are empty.
            if (!File.Exists(SavePath + SaveName))
            { return; }

            if (In_Area > 2)
            { return; }

            Byte FullAlphaValue = 0xFF;
            Byte ColorAlphaValue = 0xCC;
            // Black is treated as off. Example: {0,0,0} sets both alphas to 0, making every fill
            // transparent, while {255,0,0} gives the PCH effect layer alpha 0xCC and the masks and
            // area shapes alpha 0xFF.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                FullAlphaValue = 0;
                ColorAlphaValue = 0;
            }

            Animation.Visibility = Visibility.Hidden;
            // IndexOf returning 0 means the name begins with "Animations". Names such as
            // "Animation_Breathing" fall through to the Style branch below.
            if (0 == ItemStylesName[In_StyleIndex].IndexOf("Animations"))
            {
                #region
                Thread.Sleep(SleepTime);

                // Only Meteor, Stack, Energy and Marquee reach the switch, and each colors its own
                // PCH layer plus both JRGB masks. Every other "Animations" name keeps its
                // storyboard's own colors.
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
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                        case "Animations_Stack":
                            _76_PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(ColorAlphaValue,
                                                                             In_ColorValue[0],
                                                                             In_ColorValue[1],
                                                                             In_ColorValue[2]));
                            _76_JRGB_2_Mask.Fill = new SolidColorBrush(Color.FromArgb(FullAlphaValue,
                                                                             In_ColorValue[0],
                                                                             In_ColorValue[1],
                                                                             In_ColorValue[2]));
                            _76_JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(FullAlphaValue,
                                                                             In_ColorValue[0],
                                                                             In_ColorValue[1],
                                                                             In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            _76_PCH_Energy_Mask.Fill = new SolidColorBrush(Color.FromArgb(ColorAlphaValue,
                                                                             In_ColorValue[0],
                                                                             In_ColorValue[1],
                                                                             In_ColorValue[2]));
                            _76_JRGB_2_Mask.Fill = new SolidColorBrush(Color.FromArgb(FullAlphaValue,
                                                                             In_ColorValue[0],
                                                                             In_ColorValue[1],
                                                                             In_ColorValue[2]));
                            _76_JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(FullAlphaValue,
                                                                             In_ColorValue[0],
                                                                             In_ColorValue[1],
                                                                             In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            _76_PCH_Marquee.Fill = new SolidColorBrush(Color.FromArgb(ColorAlphaValue,
                                                                             In_ColorValue[0],
                                                                             In_ColorValue[1],
                                                                             In_ColorValue[2]));
                            _76_JRGB_2_Mask.Fill = new SolidColorBrush(Color.FromArgb(FullAlphaValue,
                                                                             In_ColorValue[0],
                                                                             In_ColorValue[1],
                                                                             In_ColorValue[2]));
                            _76_JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(FullAlphaValue,
                                                                             In_ColorValue[0],
                                                                             In_ColorValue[1],
                                                                             In_ColorValue[2]));
                            break;
                    }
                }
                #endregion
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {    //一個色圓移動      
                    // Leaving a storyboard effect: all storyboards stop and each area shape goes
                    // back to opaque red with the "Animation_NoAnimation" style. Tag goes to
                    // "Stop" and back to "Start" around the swap, and the flag is cleared.
                    if (Animations == true)
                    {
                        for (Int32 i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }

                        _76_PCH_BasicStyle.Tag = "Stop";
                        _76_JRGB_2_BasicStyle.Tag = "Stop";
                        _76_JRGB_1_BasicStyle.Tag = "Stop";
                        _76_PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                        _76_JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                        _76_JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                        _76_PCH_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        _76_JRGB_2_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        _76_JRGB_1_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        _76_PCH_BasicStyle.Tag = "Start";
                        _76_JRGB_2_BasicStyle.Tag = "Start";
                        _76_JRGB_1_BasicStyle.Tag = "Start";
                        Animations = false;
                    };

                    // Lighting has one storyboard per area, named after the style plus "_0", "_1"
                    // or "_2". All three are looked up and started, or only the one for In_Area. A
                    // name with no matching resource leaves that slot null.
                    if (In_AllArea == true)
                    {
                        for (Int32 i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i) as Storyboard;
                            if (Array_Storyboard[i] != null) Array_Storyboard[i].Begin();
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Sets only the area's Tag to "Stop" before its storyboard starts. Tag is
                        // left at "Stop" here, unlike the Style branch, which sets it back to
                        // "Start".
                        switch (In_Area)
                        {
                            case 0:
                                _76_PCH_BasicStyle.Tag = "Stop";
                                break;
                            case 1:
                                _76_JRGB_1_BasicStyle.Tag = "Stop";
                                break;
                            case 2:
                                _76_JRGB_2_BasicStyle.Tag = "Stop";
                                break;
                        }

                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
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
                        for (Int32 i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource("Animations_Rainbow_" + i) as Storyboard;
                            if (Array_Storyboard[i] != null) Array_Storyboard[i].Begin();
                        }
                    }
                    else
                    {
                        // Every other "Animations" name is played by one full-panel storyboard,
                        // named exactly like the style, on the Animation layer, which is made
                        // visible again here. The flag marks it for teardown on the next call.
                        Animations = true;
                        for (Int32 i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }

                        Thread.Sleep(SleepTime);
                        Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                // Looked up before the reset below, which applies its own "Animation_NoAnimation"
                // style without touching StyleResource.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                if (Animations == true)
                {
                    for (Int32 i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }

                    _76_PCH_BasicStyle.Tag = "Stop";
                    _76_JRGB_2_BasicStyle.Tag = "Stop";
                    _76_JRGB_1_BasicStyle.Tag = "Stop";
                    _76_PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                    _76_JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                    _76_JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                    _76_PCH_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    _76_JRGB_2_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    _76_JRGB_1_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    _76_PCH_BasicStyle.Tag = "Start";
                    _76_JRGB_2_BasicStyle.Tag = "Start";
                    _76_JRGB_1_BasicStyle.Tag = "Start";
                    Animations = false;
                };

                // Music styles always apply to all three areas. They also set the flag, so the
                // next call passes through the reset block first.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    //One Color
                    Animations = true;
                    In_AllArea = true;
                }

                // All storyboards stop and the three area shapes receive the same color and style.
                // If no style resource was found, only the fill changes and the Tags stay at
                // "Stop".
                if (In_AllArea == true)
                {
                    for (Int32 i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop();
                    }

                    _76_PCH_BasicStyle.Tag = "Stop";
                    _76_JRGB_2_BasicStyle.Tag = "Stop";
                    _76_JRGB_1_BasicStyle.Tag = "Stop";
                    Thread.Sleep(SleepTime);
                    _76_PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(FullAlphaValue,
                                                                     In_ColorValue[0],
                                                                     In_ColorValue[1],
                                                                     In_ColorValue[2]));
                    _76_JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(FullAlphaValue,
                                                                         In_ColorValue[0],
                                                                         In_ColorValue[1],
                                                                         In_ColorValue[2]));
                    _76_JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(FullAlphaValue,
                                                                         In_ColorValue[0],
                                                                         In_ColorValue[1],
                                                                         In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        _76_PCH_BasicStyle.Style = StyleResource;
                        _76_JRGB_2_BasicStyle.Style = StyleResource;
                        _76_JRGB_1_BasicStyle.Style = StyleResource;
                        _76_PCH_BasicStyle.Tag = "Start";
                        _76_JRGB_2_BasicStyle.Tag = "Start";
                        _76_JRGB_1_BasicStyle.Tag = "Start";
                    };
                }
                else
                {
                    // A single area stops only its own storyboard slot and leaves the other two
                    // areas as they are. The index mapping matches the Lighting branch: 1 is
                    // JRGB_1 and 2 is JRGB_2.
                    if (In_Area > -1)
                    {
                        if (Array_Storyboard[In_Area] != null) Array_Storyboard[In_Area].Stop();
                        switch (In_Area)
                        {
                            case 0:
                                {
                                    _76_PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(FullAlphaValue,
                                                                                 In_ColorValue[0],
                                                                                 In_ColorValue[1],
                                                                                 In_ColorValue[2]));
                                    // The fill is applied even when no style is found. The Stop,
                                    // wait and Start sequence runs only when there is a style to
                                    // swap in.
                                    if (StyleResource != null)
                                    {
                                        _76_PCH_BasicStyle.Tag = "Stop";
                                        Thread.Sleep(SleepTime);
                                        _76_PCH_BasicStyle.Style = StyleResource;
                                        _76_PCH_BasicStyle.Tag = "Start";
                                    }
                                    break;
                                }
                            case 1:
                                {
                                    _76_JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(FullAlphaValue,
                                                                                       In_ColorValue[0],
                                                                                       In_ColorValue[1],
                                                                                       In_ColorValue[2]));

                                    if (StyleResource != null)
                                    {
                                        _76_JRGB_1_BasicStyle.Tag = "Stop";
                                        Thread.Sleep(SleepTime);
                                        _76_JRGB_1_BasicStyle.Style = StyleResource;
                                        _76_JRGB_1_BasicStyle.Tag = "Start";
                                    }
                                    break;
                                }
                            case 2:
                                {
                                    _76_JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(FullAlphaValue,
                                                                                       In_ColorValue[0],
                                                                                       In_ColorValue[1],
                                                                                       In_ColorValue[2]));

                                    if (StyleResource != null)
                                    {
                                        _76_JRGB_2_BasicStyle.Tag = "Stop";
                                        Thread.Sleep(SleepTime);
                                        _76_JRGB_2_BasicStyle.Style = StyleResource;
                                        _76_JRGB_2_BasicStyle.Tag = "Start";
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
        }

    }
}
