/*
 * Shows a motherboard picture with six clickable zone radio buttons and hover highlights, and
 * previews lighting effects on it by recoloring four path shapes and starting storyboards or
 * styles. The constructor finds the image file for a device in DataCenter's definitions. A
 * background task downloads that file if it is not cached, then on the UI thread shows it, or
 * shows a packaged fallback and hides the animation layers. Radio hover and check events store an
 * index in MainData and invoke the assigned callbacks, and the public style methods read those
 * indices back to set rectangle opacity. SetStyleEffect maps a style index through ItemStylesName
 * to a storyboard or Style resource and applies it to one area or to all four.
 */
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
    /// UC_Panel_7B17_1_Z390.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B17_1_Z390 : UserControl
    {
        /// <summary>
        /// Set when a whole-panel storyboard or a music style was last applied. While it is true,
        /// the next Lighting call or non-storyboard call first stops every storyboard and resets
        /// the four paths to red with the Animation_NoAnimation style.
        /// </summary>
        bool Animations = false;
        /// <summary>
        /// Hides the three overlay layers. It is called when the packaged fallback picture is shown
        /// instead of the device image.
        /// </summary>
        private void HiddenAnimation()
        {
            All.Visibility = Visibility.Hidden;
            Animation.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
        }
        private void ShowAnimation()
        {
            All.Visibility = Visibility.Visible;
            Animation.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Style found by the last non-storyboard SetStyleEffect call. When the lookup finds
        /// nothing it is null, and the paths then get the new color but keep their current style.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// Four slots. The Lighting branch fills slots 0 to 3 with one storyboard per area, and a
        /// whole-panel storyboard uses only slot 0. Slots are stopped before they are overwritten.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[4];
        /// <summary>
        /// Highlight rectangles in the same order as listRadio, so rectangle i belongs to radio i.
        /// Indices 0 to 5 are valid.
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// The three callbacks are invoked with no arguments, and the relevant index is passed
        /// through MainData. They are called without a null check, so they must be assigned before
        /// the user can hover over or check a radio.
        /// </summary>
        private System.Func<object> mouse_enter_Callback;
        public System.Func<object> MouseEnterCallback
        {
            get { return mouse_enter_Callback; }
            set { mouse_enter_Callback = value; }
        }
        private System.Func<object> mouse_leave_Callback;
        public System.Func<object> MouseLeaveCallback
        {
            get { return mouse_leave_Callback; }
            set { mouse_leave_Callback = value; }
        }
        private System.Func<object> checked_Callback;
        public System.Func<object> CheckedCallback
        {
            get { return checked_Callback; }
            set { checked_Callback = value; }
        }
        /// <summary>
        /// Length in milliseconds of the blocking pauses that SetStyleEffect inserts between
        /// stopping and restarting effects.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Indexed by the style index passed to SetStyleEffect, so valid indices are 0 to 29. Names
        /// starting with "Animations" are looked up as storyboards, and the others as Style
        /// resources. Several indices share a name: 11, 12 and 14 are Animation_MusicPOP, 13 and 15
        /// are Animation_Music, and 1 and 29 are Animations_ColorRing.
        /// </summary>
        string[] ItemStylesName = {
                                      "Animation_Off",//de
                                      "Animations_ColorRing",//j
                                      "Animations_Meteor",//we
                                      "Animations_Stack",//wo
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
                                      "Animation_MusicPOP",//Ms1
                                      "Animation_Music",//Ms2
                                      "Animations_Planetary",//wo2
                                      "Animations_DoubleMeteor",//we2
                                      "Animations_Energy",//e
                                      "Animations_JCORSAIR_Blink",//CB
                                      "Animations_JCORSAIR_Clock",//CA
                                      "Animations_JCORSAIR_ColorPulse",//CP
                                      "Animations_JCORSAIR_ColorShift",//CH
                                      "Animations_JCORSAIR_ColorWave",//CW
                                      "Animations_JCORSAIR_Marquee",//CQ
                                      "Animations_JCORSAIR_RainbowWave",//CR
                                      "Animations_JCORSAIR_Visor",//CC
                                      "Animations_RainbowFlashing",//E
                                      "Animations_RainbowDoubleflashing",//R
                                      "Animations_ColorRing"//J1
        };
        /// <summary>
        /// Written by the constructor's background task and read by SetStyleEffect. That method
        /// does nothing until a file exists at SavePath plus SaveName.
        /// </summary>
        string DownloadUrl = String.Empty;
        string SavePath = String.Empty;
        string SaveName = String.Empty;
        /// <summary>
        /// Device is matched against the first comma field of each image definition. It must be
        /// constructed on the UI thread, because it touches named XAML elements both directly and
        /// through the dispatcher.
        /// </summary>
        public UC_Panel_7B17_1_Z390(string Device)
        {
            InitializeComponent();
            String imageName = String.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // Each definition is split as device, market, image file name. For example, an
                // entry whose second field is empty matches this device on any platform.
                String[] newStr = DataCenter.List_Device_Image_Define[i].Split(',');
                if (newStr[0].Equals(Device))
                {
                    // A non-empty market field matches only when PlatformInfo.MKT contains it. The
                    // first matching entry wins and ends the search.
                    if (newStr[1].Equals("") || DataCenter.PlatformInfo.MKT.Contains(newStr[1]))
                    {
                        imageName = newStr[2];
                        break;
                    }
                }
            }
            if (imageName != String.Empty)
            {
                // The download and file checks run off the UI thread. Every change to an element
                // is marshalled back through the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // The loading overlay state is read on the UI thread. It is shown and
                    // later hidden only if it was not already visible, so an overlay owned by
                    // another caller is left alone.
                    var loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    // The regional download host is chosen when the OS LCID or display LCID equals
                    // 2052, or the home region is CN; otherwise the default host is used.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 ||
                        DataCenter.PlatformInfo.DisplayLCID == 2052 ||
                        GlobalizationPreferences.HomeGeographicRegion == "CN")
                        DownloadUrl = @" https://liveupdate.cn.example/autobios/product_pic/MB/" + imageName;
                    else
                        DownloadUrl = @" https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    // The image is cached under ProgramData, so it is downloaded once and reused
                    // by later instances.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // A file that is already cached skips the download. A failed download is only
                    // logged, and the UI step below then shows the fallback.
                    if (!System.IO.File.Exists(SavePath + SaveName))
                    {
                        if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }
                    // Back on the UI thread. The bitmap is built and assigned here because WPF
                    // elements may only be touched by their owning thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi3 = new BitmapImage();
                                bi3.BeginInit();
                                // OnLoad reads the whole file during EndInit, so decode errors
                                // surface inside this try and the file is not held open
                                // afterwards. A file that fails to load is deleted, which lets the
                                // next check show the fallback now and a later instance download
                                // it again.
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bi3.EndInit();
                                bg.Source = bi3;
                                ShowAnimation();
                            }
                            catch
                            {
                                try { System.IO.File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Also runs after a corrupt file was just deleted above, so either the
                        // device image or the fallback ends up shown.
                        if (!System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bi3.EndInit();
                                bg.Source = bi3;
                                HiddenAnimation();
                            }
                            catch { }
                        }
                        // The overlay is hidden only if this task showed it, matching the
                        // visibility read at the start of the task.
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
                // With no matching definition, the packaged fallback is shown synchronously and
                // the animation layers are hidden. The save fields are never set, so
                // SetStyleEffect returns at once.
                try
                {
                    BitmapImage bi3 = new BitmapImage();
                    bi3.BeginInit();
                    bi3.CacheOption = BitmapCacheOption.OnLoad;
                    bi3.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bi3.EndInit();
                    bg.Source = bi3;
                    HiddenAnimation();
                }
                catch { }
            }
            // The order of these rectangles must match the radio order below, because the style
            // methods index both lists with the same number.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);

            listRadio.Add(IOCover);
            listRadio.Add(MysticLight);
            listRadio.Add(JRGB1);
            listRadio.Add(JRGB2);
            listRadio.Add(JRAINBOW);
            listRadio.Add(JCORSAIR);
            // Each radio's Tag holds its list index as a string, which the mouse handlers read
            // back with Convert.ToInt32. The handlers are attached while the background image task
            // may still be running.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += new MouseEventHandler(UC_Panel_7B17_1_Z390_MouseEnter);
                listRadio[i].MouseLeave += new MouseEventHandler(UC_Panel_7B17_1_Z390_MouseLeave);
                listRadio[i].Checked += new RoutedEventHandler(UC_Panel_7B17_1_Z390_Checked);
            }
        }

        /// <summary>
        /// Maps the checked radio's name to an index from 0 to 5 in MainData.iCheckedCallBackIndex,
        /// then calls CheckedCallback. SetCheckedStyle reads that index back.
        /// </summary>
        private void UC_Panel_7B17_1_Z390_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback();
                    break;
                case "MysticLight":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback();
                    break;
                case "JRGB1":
                    MainData.iCheckedCallBackIndex = 2;
                    CheckedCallback();
                    break;
                case "JRGB2":
                    MainData.iCheckedCallBackIndex = 3;
                    CheckedCallback();
                    break;
                case "JRAINBOW":
                    MainData.iCheckedCallBackIndex = 4;
                    CheckedCallback();
                    break;
                case "JCORSAIR":
                    // Once the checked index is 6 to 8 (set elsewhere), checking JCORSAIR leaves
                    // it alone and raises no callback, so that index is kept.
                    if (MainData.iCheckedCallBackIndex > 5 && MainData.iCheckedCallBackIndex <= 8)
                        break;
                    MainData.iCheckedCallBackIndex = 5;
                    CheckedCallback();
                    break;
                // A sender with any other name sets index 5 without invoking the callback.
                default:
                    MainData.iCheckedCallBackIndex = 5;
                    break;
            }
        }

        /// <summary>
        /// Stores the left radio's Tag index for SetMouseLeaveStyle to read, then notifies the
        /// owner.
        /// </summary>
        private void UC_Panel_7B17_1_Z390_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        /// <summary>
        /// Stores the hovered radio's Tag index for SetMouseEnterStyle to read, then notifies the
        /// owner.
        /// </summary>
        private void UC_Panel_7B17_1_Z390_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }
        /// <summary>
        /// Highlights the rectangle for MainData.iEnterCallBackIndex at opacity 0.2. Indices above
        /// 8 are ignored, and 5 to 8 all share rectangle 5; for example, index 7 brightens
        /// listRest[5].
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 8) return;
            if (MainData.iEnterCallBackIndex >= 5)
                listRest[5].Opacity = 0.2;
            else
                listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }
        /// <summary>
        /// Restores the rectangle after hover. It keeps a faint 0.1 when the matching radio is
        /// checked and clears it to 0.0 otherwise. Indices 5 to 8 use radio 5 and rectangle 5.
        /// IsChecked.Value assumes the radios are not left in an indeterminate state.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 8) return;
            if (MainData.iLeaveCallBackIndex >= 5)
            {
                if (listRadio[5].IsChecked.Value)
                    listRest[5].Opacity = 0.1;
                else
                    listRest[5].Opacity = 0.0;
            }
            else
            {
                if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                else
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0.0;
            }
        }
        /// <summary>
        /// An index above 8 clears every selection. Otherwise it checks the radio for that index,
        /// which raises the Checked handler again if that radio was not already checked. For
        /// indices 6 to 8 that handler's JCORSAIR guard keeps the index unchanged. All rectangles
        /// are then cleared, so the checked zone shows no highlight until a mouse leave sets 0.1.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex > 8)
            {
                ClearAllRect();
            }
            else
            {
                if (MainData.iCheckedCallBackIndex >= 5)
                    listRadio[5].IsChecked = true;
                else
                    listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
                foreach (var item in listRest)
                {
                    item.Opacity = 0.0;
                }
            }
        }
        /// <summary>
        /// Resets every highlight and unchecks all six radios. Unchecking raises no Checked event,
        /// so no callback runs.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (var item in listRest)
            {
                item.Opacity = 0.0;
            }
            foreach (var item in listRadio)
            {
                item.IsChecked = false;
            }
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes, used as red, green and blue. In_Area 0 to
        /// 3 picks one area, and -1 with In_AllArea false changes nothing per area. It must run on
        /// the UI thread, and its Thread.Sleep calls block that thread.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Effects are previewed only on the downloaded device image. While the fallback
            // picture is shown, this method returns at once.
            if (!File.Exists(SavePath + SaveName))
                return;
            // Area 7 with style 14 (Animation_MusicPOP) is rewritten to 29 (Animations_ColorRing),
            // which is the only style allowed past the area check below.
            if (In_Area == 7 && In_StyleIndex == 14)
                In_StyleIndex = 29;
            // Areas above 3 have no path shape here, so they are ignored unless the style is 29.
            if (In_Area > 3 && In_StyleIndex != 29)
                return;
            // The color's alpha is 255, except when the color is pure black, which becomes fully
            // transparent; for example, {0,0,0} draws nothing, while {0,0,1} is opaque.
            byte cr = 255;
            if (In_ColorValue[0] == 0 &&
                In_ColorValue[1] == 0 &&
                In_ColorValue[2] == 0)
                cr = 0;
            // The animation layer is hidden on every call and shown again only in the whole-panel
            // storyboard branch.
            Animation.Visibility = Visibility.Hidden;
            // This is a prefix test. "Animation_Breathing" fails it because the prefix needs the
            // trailing "s", so all "Animation_" names go to the Style branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                // Of the storyboard styles that pass this filter, only Meteor, Stack, Energy and
                // JCORSAIR_Marquee have a case below. The excluded styles keep the colors their
                // storyboards define.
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
                            Meteor1.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor2.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor3.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor4.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Stack1.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack2.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack3.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack4.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            Energy.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            C_Marquee1.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Marquee2.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Marquee3.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            C_Marquee4.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        default:
                            break;
                    }

                }
                // Lighting uses per-area storyboards named after the style with a suffix from 0 to
                // 3.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // Clears whatever a previous whole-panel or music effect left on the paths
                    // before the per-area storyboards start. The Tag goes to Stop before and to
                    // Start after the style change.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }

                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path4.Tag = "Stop";
                        Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                        Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path4.Style = TryFindResource("Animation_NoAnimation") as Style;
                        
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Animations = false;
                    }
                    // For example, index 8 with In_AllArea true loads and begins
                    // "Animations_Lighting_0" through "Animations_Lighting_3" into slots 0 to 3. A
                    // name that is not found leaves its slot null and skipped.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i) as Storyboard;
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Areas map to paths out of order: 0 to Path2, 1 to Path4, 2 to Path1 and
                        // 3 to Path3. The Style branch below uses the same mapping.
                        switch (In_Area)
                        {
                            case 0:
                                Path2.Tag = "Stop";
                                break;
                            case 1:
                                Path4.Tag = "Stop";
                                break;
                            case 2:
                                Path1.Tag = "Stop";
                                break;
                            case 3:
                                Path3.Tag = "Stop";
                                break;
                        }
                        // Only this area's slot is replaced, so storyboards already running in
                        // other slots keep playing.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Begin();
                    }
                }
                else if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        Array_Storyboard[i] = TryFindResource("Animations_Rainbow_" + i) as Storyboard;
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Begin();
                    }
                }
                else
                {
                    // The storyboards still in the slots are stopped before slot 0 is replaced.
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }
                    Animations = true;
                    Animation.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // Looked up before the reset below, so StyleResource refers to the requested
                // style.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }

                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    
                    Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path4.Style = TryFindResource("Animation_NoAnimation") as Style;
                    
                    Path1.Tag = "Start";
                    Path2.Tag = "Start";
                    Path3.Tag = "Start";
                    Path4.Tag = "Start";
                    Animations = false;
                }
                // Music styles always cover the whole panel and set Animations, so the next effect
                // starts from a reset.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") ||
                    ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                // Stops every storyboard and repaints all four paths with the same color. The
                // style is applied only when it was found, with the Tag set back to Start.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }
                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";
                    // Pauses between setting the Tag to Stop and applying the new fill and style.
                    Thread.Sleep(SleepTime);
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        Path3.Style = StyleResource;
                        Path4.Style = StyleResource;
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                    }
                }
                else if (In_Area > -1)
                {
                    // Stops only the storyboard in this area's slot, so storyboards in the other
                    // slots keep running.
                    if (Array_Storyboard[In_Area] != null)
                        Array_Storyboard[In_Area].Stop();
                    // Recolors only the path for this area, using the same mapping as the Lighting
                    // branch. An In_Area above 3 here can only come from the style 29 case and
                    // falls to default.
                    switch (In_Area)
                    {
                        case 0:
                            Path2.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path2.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path2.Style = StyleResource;
                                Path2.Tag = "Start";
                            }
                            break;
                        case 1:
                            Path4.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path4.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path4.Style = StyleResource;
                                Path4.Tag = "Start";
                            }
                            break;
                        case 2:
                            Path1.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path1.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path1.Style = StyleResource;
                                Path1.Tag = "Start";
                            }
                            break;
                        case 3:
                            Path3.Fill = new SolidColorBrush(Color.FromArgb(cr, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path3.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path3.Style = StyleResource;
                                Path3.Tag = "Start";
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
