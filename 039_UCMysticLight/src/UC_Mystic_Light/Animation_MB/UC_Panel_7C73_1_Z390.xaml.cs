/*
 * Shows a motherboard picture for one device, with clickable zone selectors and overlay shapes
 * that preview lighting styles on three board areas. The constructor finds an image name for the
 * device in a comma-separated define list. A background task downloads that image into a local
 * cache if needed, then the UI thread loads it; if no file results, a packaged fallback picture is
 * shown with the zone overlays hidden. Hovering or checking a zone writes an index into shared
 * MainData fields and invokes a host callback, and the host answers through SetMouseEnterStyle,
 * SetMouseLeaveStyle, SetCheckedStyle or ClearAllRect. SetStyleEffect maps a style index to a
 * named Storyboard or Style resource and applies it, with a color, to one area or to all three.
 */
using System;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using CS_CommonAPI;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7C73_1_Z490.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C73_1_Z490 : UserControl
    {

        /// <summary>
        /// True while a whole-board storyboard or a music style is running. The next style change
        /// checks it to reset the three basic shapes to a plain red, no-animation state before
        /// applying anything new.
        /// </summary>
        private Boolean Animations = false;
        /// <summary>
        /// Three slots, one per area: 0 for IO, 1 for PCH and 2 for JRGB1. A whole-board animation
        /// uses slot 0 alone. Slots keep their last storyboard so that later calls can stop it.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// The Style most recently looked up by name on the non-storyboard path. It is null when no
        /// resource of that name exists, and then only the fill changes.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Highlight rectangles, filled in the same order as listRadio, so index i names the same
        /// zone in both lists.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Milliseconds for the blocking pauses between stopping and restarting visuals. The pauses
        /// block whichever thread calls SetStyleEffect.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Indexed by the caller's style index, 0 to 29. Names that start with "Animations" are
        /// looked up as Storyboards, and every other name is looked up as a Style.
        /// </summary>
        private string[] ItemStylesName = new string[30] { "Animation_Off", "Animations_Rainbow", "Animations_Meteor", "Animations_Stack", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animations_Lighting", "Animation_CPUTemp", "Animation_Random", "Animation_MusicPOP", "Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP", "Animation_Music", "Animations_ColorRing", "Animations_Planetary", "Animations_DoubleMeteor", "Animations_Energy", "Animations_JCORSAIR_Blink", "Animations_JCORSAIR_Clock", "Animations_JCORSAIR_ColorPulse", "Animations_JCORSAIR_ColorShift", "Animations_JCORSAIR_ColorWave", "Animations_JCORSAIR_Marquee", "Animations_JCORSAIR_Visor", "Animations_RainbowFlashing", "Animations_RainbowDoubleflashing", "Animations_Rainbow" };
        /// <summary>
        /// Set by the background task in the constructor. When no image name matches, SavePath and
        /// SaveName stay empty, File.Exists fails, and SetStyleEffect returns at once.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
        /// <summary>
        /// Device is compared with the first column of each define row. A row applies when its
        /// second column is empty or is contained in PlatformInfo.MKT, and its third column is the
        /// image file name.
        /// </summary>
        public UC_Panel_7C73_1_Z490(string Device)
        {
            InitializeComponent();
            // The panel stays hidden until ShowAnimation or HiddenAnimation makes it visible,
            // after the picture has been resolved.
            LayoutRoot.Visibility = Visibility.Hidden;
            string imageName = string.Empty;
            // The first matching row wins. For example, a row "X,,a.png" with Device "X" gives
            // imageName "a.png", because the empty second column matches any market.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++) {
                string[] row = DataCenter.List_Device_Image_Define[i].Split(',');
                if (row[0].Equals(Device)) {
                    if (row[1] == "" || DataCenter.PlatformInfo.MKT.Contains(row[1])) {
                        imageName = row[2];
                        break;
                    }
                }
            }
             

            if (imageName != string.Empty)
            {
                
                // Runs on a worker so the download never blocks the UI. The constructor goes on to
                // wire the zone buttons while the task is still running.
                Task.Factory.StartNew(() =>
            {
                // Records whether the shared loading overlay was already up, so that this panel
                // takes it down only if it was the one that raised it. This property is read on
                // the UI thread.
                bool loadingisRun = Application.Current.Dispatcher.Invoke(new Func<bool>(() =>
                MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)));
                // BeginInvoke queues the overlay display without waiting. The download below
                // proceeds at the same time.
                if (!loadingisRun)
                {
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                        MainData.main_window.story.Begin();
                    }));
                }
                // LCID 2052 in either the OS or the display setting, or home region "CN", selects
                // the first host. Every other setting selects the second.
                if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052|| Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN") {
                    DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;
                }
                else {
                    DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                }

                // A file that is already cached skips the download, so later panels for the same
                // image load it straight from disk.
                SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"MSI Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                SaveName = imageName;
                if (!File.Exists(SavePath + SaveName))
                {
                    // At most three attempts, with a 100 ms pause after each failure. After a
                    // success it polls up to three times, 100 ms apart, for the file to appear,
                    // and then stops retrying whether or not it showed up.
                    for (int i = 0; i < 3; i++)
                    {
                        if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                            for (int timer = 0; timer < 3; timer++)
                            {
                                if (File.Exists(SavePath + SaveName))
                                {
                                    break;
                                }
                                System.Threading.Thread.Sleep(100);
                                MainData.LogMessage.WriteErrLog("wait image create: " + (timer + 1).ToString());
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

                // Marshals back to the UI thread, because bg, the visibility properties and the
                // loading overlay belong to it.
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    if (File.Exists(SavePath + SaveName))
                    {
                        try
                        {
                            BitmapImage bi3 = new BitmapImage();
                            bi3.BeginInit();
                            // OnLoad reads the whole file during EndInit, so the cached file is
                            // not held open afterwards. A decode failure is caught and logged, the
                            // file is removed so it is fetched again, and the fallback is shown.
                            bi3.CacheOption = BitmapCacheOption.OnLoad;
                            bi3.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                            bi3.EndInit();
                            this.bg.Source = bi3;
                            ShowAnimation();
                        }
                        catch (Exception ex)
                        {
                            MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                            try { File.Delete(SavePath + SaveName); } catch { }
                        }
                    }
                    // This is not an else. It also catches the case where the catch above deleted
                    // a file that would not decode, so a bad download still ends on the packaged
                    // picture.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        try
                        {
                            BitmapImage bi3 = new BitmapImage();
                            bi3.BeginInit();
                            bi3.CacheOption = BitmapCacheOption.OnLoad;
                            bi3.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                            bi3.EndInit();
                            this.bg.Source = bi3;
                            // With the fallback picture, the zone overlays and selectors are
                            // hidden, and only the picture is shown.
                            HiddenAnimation();
                        }
                        catch
                        {

                        }
                    }

                    // Uses the flag captured on the worker, so an overlay raised by someone else
                    // is left running.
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
                // No define row matched, so the packaged picture is loaded synchronously with no
                // download and no loading overlay.
                try
                {
                    BitmapImage bi3 = new BitmapImage();
                    bi3.BeginInit();
                    bi3.CacheOption = BitmapCacheOption.OnLoad;
                    bi3.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bi3.EndInit();
                    this.bg.Source = bi3;
                    HiddenAnimation();
                }
                catch
                {

                }
            }

           
            
            // The order must match listRadio below, because SetMouse*Style and SetCheckedStyle
            // index both lists with the same number.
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

            // Tag stores the list index as a string, which the mouse handlers parse back. The
            // Checked handler goes by Name instead.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += new MouseEventHandler(UC_Panel_7C73_1_Z490_MouseEnter);
                listRadio[i].MouseLeave += new MouseEventHandler(UC_Panel_7C73_1_Z490_MouseLeave);
                listRadio[i].Checked += new RoutedEventHandler(UC_Panel_7C73_1_Z490_Checked);
            }
        }
        /// <summary>
        /// Fallback layout: hides the three area shapes, the whole-board animation layer and the
        /// zone selectors, then reveals the panel.
        /// </summary>
        void HiddenAnimation()
        {
            IO_BasicStyle.Visibility = Visibility.Hidden;
            PCH_BasicStyle.Visibility = Visibility.Hidden;
            JRGB_1_BasicStyle.Visibility = Visibility.Hidden;
            Animation.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Normal layout once the downloaded picture has loaded: every layer is shown, together
        /// with the panel itself.
        /// </summary>
        void ShowAnimation()
        {
            IO_BasicStyle.Visibility = Visibility.Visible;
            PCH_BasicStyle.Visibility = Visibility.Visible;
            JRGB_1_BasicStyle.Visibility = Visibility.Visible;
            Animation.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Maps the checked button's name to the shared index 0–5 and notifies the host. Index 5
        /// covers the JCORSAIR zone.
        /// </summary>
        void UC_Panel_7C73_1_Z490_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback();
                    break;
                case "PCH":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback();
                    break;
                case "JRGB1":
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
                case "JCORSAIR":
                    // When the shared index is already 6, 7 or 8, a JCORSAIR check leaves it alone
                    // and does not call back. For example, 7 is neither at most 5 nor above 8, so
                    // nothing happens, while 3 is reset to 5 and the host is called.
                    if (MainData.iCheckedCallBackIndex <= 5 || MainData.iCheckedCallBackIndex > 8)
                    {
                        MainData.iCheckedCallBackIndex = 5;
                        CheckedCallback();
                    }
                    break;
                default:
                    MainData.iCheckedCallBackIndex = 5;
                    break;
            }
        }
        /// <summary>
        /// The callbacks are invoked without a null check, so the host must assign them before the
        /// first hover or check. Their return values are ignored.
        /// </summary>
        void UC_Panel_7C73_1_Z490_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        void UC_Panel_7C73_1_Z490_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }
        /// <summary>
        /// f		移至
        /// </summary>
        public void SetMouseEnterStyle()
        {
            // Shared indices above 8 are ignored. Every index from 5 to 8 maps to the JCORSAIR
            // rectangle, so 7 lights listRest[5].
            if (MainData.iEnterCallBackIndex > 8)
                return;
            if (MainData.iEnterCallBackIndex >= 5)
            {
                listRest[5].Opacity = 0.2;
            }
            else
            {
                listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
            }
        }

        /// <summary>
        /// f		移除
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            // The hover highlight is dropped to 0.1 when the zone is checked and to 0 when it is
            // not, so the selected zone keeps a faint mark.
            if (MainData.iLeaveCallBackIndex > 8)
                return;
            if (MainData.iLeaveCallBackIndex >= 5)
            {
                if (listRadio[5].IsChecked.Value)
                {
                    listRest[5].Opacity = 0.1;
                }
                else
                {
                    listRest[5].Opacity = 0;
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
        /// f		選取
        /// </summary>
        public void SetCheckedStyle()
        {
            // Setting IsChecked to true on a button that was unchecked raises
            // UC_Panel_7C73_1_Z490_Checked. That handler rewrites the shared index and can call
            // CheckedCallback again before this method finishes.
            if (MainData.iCheckedCallBackIndex > 8)
            {
                ClearAllRect();
            }
            else
            {
                if (MainData.iCheckedCallBackIndex >= 5)
                {
                    listRadio[5].IsChecked = true;
                }
                else
                {
                    listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
                }
                // All rectangles go to 0 after the check, including the one just selected, so
                // SetCheckedStyle leaves no highlight visible.
                foreach (Rectangle restOne in listRest)
                {
                    restOne.Opacity = 0;
                }
            }
        }

        /// <summary>
        /// The host-supplied hover notification. It reads MainData.iEnterCallBackIndex for the
        /// zone.
        /// </summary>
        private Func<object> mouse_enter_Callback;
        public Func<object> MouseEnterCallback
        {
            get
            {
                return mouse_enter_Callback;
            }
            set
            {
                mouse_enter_Callback = value;
            }
        }


        /// <summary>
        /// The host-supplied leave notification. It reads MainData.iLeaveCallBackIndex for the
        /// zone.
        /// </summary>
        private Func<object> mouse_leave_Callback;
        public Func<object> MouseLeaveCallback
        {
            get
            {
                return mouse_leave_Callback;
            }
            set
            {
                mouse_leave_Callback = value;
            }
        }

        /// <summary>
        /// The host-supplied selection notification. It reads MainData.iCheckedCallBackIndex for
        /// the zone.
        /// </summary>
        private Func<object> checked_Callback;

        public Func<object> CheckedCallback
        {
            get
            {
                return checked_Callback;
            }
            set
            {
                checked_Callback = value;
            }
        }


        #region Public Func

        /// <summary>
        /// Only the Checked event is wired, so clearing IsChecked here raises no callback.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Rectangle restOne in listRest)
            {
                restOne.Opacity = 0;
            }

            foreach (RadioButton radio in listRadio)
            {
                radio.IsChecked = false;
            }
        }

        /// <summary>
        /// In_Area picks a shape from 0 to 2; a negative value means no single area. In_ColorValue
        /// is read as red, green and blue at indices 0 to 2.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }
            // Style 14 on area 7 is remapped to 29, the last "Animations_Rainbow" entry, which
            // then passes the area gate below.
            if (In_Area == 7 && In_StyleIndex == 14)
                In_StyleIndex = 29;

            // Areas above 2 continue only with style 29. For example, area 4 with style 29
            // proceeds, and area 4 with style 5 returns.
            if (In_Area > 2)
            {
                if (In_StyleIndex != 29)
                    return;
            }
        
            // Pure black means off: {0,0,0} gives alpha 0 and a transparent fill, while {255,0,0}
            // gives alpha 255.
            byte bOpacity = (byte)(255);
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                bOpacity = 0;
            }
            // The whole-board animation layer is hidden on every call. Only the generic storyboard
            // branch further down shows it again.
            Animation.Visibility = Visibility.Hidden;
            // The test means the name starts with "Animations". Index 2, "Animations_Meteor",
            // takes this branch, and index 4, "Animation_Breathing", takes the Style branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                //change color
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
                    // Only these four names recolor shapes. Any other name that passes the
                    // exclusion list reaches the default case and keeps its current fills.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            //Meteor
                            this.IO_Meteor_Stack_Energy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.JRGB_1_Mask.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            //Stack
                            this.IO_Meteor_Stack_Energy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.JRGB_1_Mask.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            //Energy
                            this.IO_Meteor_Stack_Energy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.JRGB_1_Mask.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.IO_Energy_Mask.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PCH_Energy_Mask.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.JRGB_1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            //Marquee
                            this.IO_Marquee.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PCH_Marquee.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.JRGB_1_Mask.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        default:
                            break;
                    }
                }

                //stop large animation
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // Resets after a whole-board animation: stop every slot, then set Tag to Stop,
                    // swap in a red fill and the no-animation style, and set Tag back to Start.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        this.IO_BasicStyle.Tag = "Stop";
                        this.PCH_BasicStyle.Tag = "Stop";
                        this.JRGB_1_BasicStyle.Tag = "Stop";
                        this.IO_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        this.PCH_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        this.JRGB_1_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        this.IO_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        this.PCH_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        this.JRGB_1_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        this.IO_BasicStyle.Tag = "Start";
                        this.PCH_BasicStyle.Tag = "Start";
                        this.JRGB_1_BasicStyle.Tag = "Start";
                        Animations = false;
                    }

                    // Fills all three slots, for example "Animations_Lighting_1" into slot 1. A
                    // missing resource leaves that slot null and is skipped.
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
                        // Only the targeted area's basic shape is tagged Stop before its own
                        // storyboard starts. The other areas keep running.
                        switch (In_Area)
                        {
                            case 0:
                                this.IO_BasicStyle.Tag = "Stop";
                                break;
                            case 1:
                                this.PCH_BasicStyle.Tag = "Stop";
                                break;
                            case 2:
                                this.JRGB_1_BasicStyle.Tag = "Stop";
                                break;
                            default:
                                break;
                        }
                        // In_Area indexes the three storyboard slots, so values above 2 would
                        // throw here (a negative area skips this branch). The gate at the top
                        // only rejects areas above 2 when the style is not 29.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else
                {
                    // This name loads the three rainbow area storyboards and returns without
                    // setting Animations, so the next call does not reset the basic shapes.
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
                        return;
                    }
                    // Whole-board path: every area storyboard is stopped, the animation layer is
                    // shown, and the storyboard named exactly after the style goes into slot 0.
                    Animations = true;

                    //stop Small animation
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    Thread.Sleep(SleepTime);
                    this.Animation.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                // May be null when no Style has that name. The branches below then change only the
                // fill and leave the current style in place.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // Same reset as the Lighting path, so a whole-board animation never keeps running
                // under a static style.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    this.IO_BasicStyle.Tag = "Stop";
                    this.PCH_BasicStyle.Tag = "Stop";
                    this.JRGB_1_BasicStyle.Tag = "Stop";
                    this.IO_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    this.PCH_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    this.JRGB_1_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    this.IO_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    this.PCH_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    this.JRGB_1_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    this.IO_BasicStyle.Tag = "Start";
                    this.PCH_BasicStyle.Tag = "Start";
                    this.JRGB_1_BasicStyle.Tag = "Start";
                    Animations = false;
                }
                // Music styles are always applied to every area. The flag is set so that the next
                // style change triggers the reset.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") ||
                    ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // Every area storyboard is stopped and all three shapes get the same color. Tag
                // returns to Start only when a Style was found, and otherwise stays Stop.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    this.IO_BasicStyle.Tag = "Stop";
                    this.PCH_BasicStyle.Tag = "Stop";
                    this.JRGB_1_BasicStyle.Tag = "Stop";
                    Thread.Sleep(SleepTime);
                    this.IO_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.PCH_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.JRGB_1_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        this.IO_BasicStyle.Style = StyleResource;
                        this.PCH_BasicStyle.Style = StyleResource;
                        this.JRGB_1_BasicStyle.Style = StyleResource;
                        this.IO_BasicStyle.Tag = "Start";
                        this.PCH_BasicStyle.Tag = "Start";
                        this.JRGB_1_BasicStyle.Tag = "Start";
                    }
                }
                else
                {

                    // With no single area and no all-area request, the method ends here, after any
                    // reset above.
                    if (In_Area <= -1)
                    {
                        return;
                    }

                    // A style on this branch is never 29, because that name starts with
                    // "Animations", so the gate at the top has already rejected areas above 2.
                    // In_Area is therefore 0 to 2 here.
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }
                    // Only the targeted shape gets the color. The new style is applied between
                    // Stop and Start, with a pause in between.
                    switch (In_Area)
                    {
                        case 0:
                            this.IO_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                this.IO_BasicStyle.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                this.IO_BasicStyle.Style = StyleResource;
                                this.IO_BasicStyle.Tag = "Start";
                            }
                            break;
                        case 1:
                            this.PCH_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                this.PCH_BasicStyle.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                this.PCH_BasicStyle.Style = StyleResource;
                                this.PCH_BasicStyle.Tag = "Start";
                            }
                            break;
                        case 2:
                            this.JRGB_1_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                this.JRGB_1_BasicStyle.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                this.JRGB_1_BasicStyle.Style = StyleResource;
                                this.JRGB_1_BasicStyle.Tag = "Start";
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        #endregion
    }
}
