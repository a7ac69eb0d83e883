/*
 * A WPF control that shows a board picture overlaid with radio buttons, highlight rectangles and
 * animated paths for lighting areas. The constructor picks an image file name from a device table.
 * A background task then downloads that image into a local cache, and back on the dispatcher it
 * shows the image with the animation layers visible, or shows a built-in picture with those layers
 * hidden. Pointer and check events on the six radio buttons write an index into shared MainData
 * fields and call host-supplied callbacks, and the Set...Style methods read those same fields back
 * to change highlights. SetStyleEffect turns a style index into a storyboard or style resource and
 * applies colours and animations to one area or all areas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using CS_CommonAPI;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7C36_1_X570 : UserControl
    {
        /// <summary>
        /// Used when only the built-in fallback picture is shown: the overlay layers are hidden,
        /// but LayoutRoot is made visible because the constructor starts with it hidden.
        /// </summary>
        private void HiddenAnimation()
        {
            this.All.Visibility = Visibility.Hidden;
            this.Animation.Visibility = Visibility.Hidden;
            this.Radio.Visibility = Visibility.Hidden;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Used once the downloaded picture has loaded, so the radio buttons and animation layers
        /// appear only over a real board image.
        /// </summary>
        private void ShowAnimation()
        {
            this.All.Visibility = Visibility.Visible;
            this.Animation.Visibility = Visibility.Visible;
            this.Radio.Visibility = Visibility.Visible;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Device is matched against the first field of each DataCenter.List_Device_Image_Define
        /// entry. The radio and rectangle wiring at the end runs synchronously, but the picture may
        /// arrive later from the background task, so LayoutRoot stays hidden until one of the two
        /// show/hide helpers runs.
        /// </summary>
        public UC_Panel_7C36_1_X570(string Device)
        {
            this.InitializeComponent();
            LayoutRoot.Visibility = Visibility.Hidden;
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // Each entry is read as comma-separated fields: device id, an optional filter
                // tested against PlatformInfo.MKT, and the image file name. For example,
                // "X,,a.png" matches device X on any platform. The first match wins.
                string[] array = DataCenter.List_Device_Image_Define[i].Split(new char[]
                {
                    ','
                });
                if (array[0].Equals(Device) && (array[1] == "" || DataCenter.PlatformInfo.MKT.Contains(array[1])))
                {
                    imageName = array[2];
                    break;
                }
            }
            // With no matching entry, nothing is downloaded and the built-in picture is used at
            // once in the else branch.
            bool flag = imageName != string.Empty;
            if (flag)
            {
                Task.Factory.StartNew(delegate ()
                {
                    // Dispatcher.Invoke blocks this worker until the UI thread answers. flag2 is
                    // true only when the loading canvas was not already showing, so this control
                    // shows and later hides it only when it was the one that started it.
                    bool flag2 = (bool)Application.Current.Dispatcher.Invoke(new Func<bool>(() => !MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)));
                    if (flag2)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(delegate ()
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }), new object[0]);
                    }
                    // The download host is chosen by locale: the first mirror is used when the OS
                    // or display LCID equals 2052 or the home region is "CN", and the second
                    // mirror otherwise.
                    bool flag3 = DataCenter.PlatformInfo.OS_LCID == 2052U || DataCenter.PlatformInfo.DisplayLCID == 2052U || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN";
                    if (flag3)
                    {
                        this.DownloadUrl = " https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        this.DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }
                    // The segments are joined with no separator before the first one, so
                    // PlatformInfo.Path_ProgramData must already end with a backslash for the
                    // cache folder to land under it.
                    this.SavePath = string.Concat(new string[]
                    {
                        DataCenter.PlatformInfo.Path_ProgramData,
                        "Vendor Center",
                        "\\",
                        "Mystic Light",
                        "\\",
                        "images",
                        "\\",
                        "MiddleZone",
                        "\\",
                        "Style_Button_MB",
                        "\\"
                    });
                    this.SaveName = imageName;
                    // A cached file is reused, so the picture is downloaded only once per install.
                    // A partial or corrupt file is removed when it fails to load below.
                    bool flag4 = !File.Exists(this.SavePath + this.SaveName);
                    if (flag4)
                    {
                        // Up to three download attempts are made, 100 ms apart. After a reported
                        // success, the loop waits up to another 3 × 100 ms for the file to appear
                        // on disk before it continues.
                        for (int j = 0; j < 3; j++)
                        {
                            bool flag5 = C_Web.Download(this.DownloadUrl, this.SavePath, this.SaveName);
                            if (flag5)
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + this.SavePath + this.SaveName);
                                for (int k = 0; k < 3; k++)
                                {
                                    bool flag6 = File.Exists(this.SavePath + this.SaveName);
                                    if (flag6)
                                    {
                                        break;
                                    }
                                    Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (k + 1).ToString());
                                }
                                // This break ends the retry loop after the first reported success,
                                // even if the file never appeared; the File.Exists check on the UI
                                // thread decides what is shown.
                                break;
                            }
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + this.SavePath + this.SaveName);
                            Thread.Sleep(100);
                        }
                    }
                    // Image and visibility changes touch UI elements, so they are queued to the
                    // dispatcher rather than made on this worker thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        bool flag8 = File.Exists(this.SavePath + this.SaveName);
                        if (flag8)
                        {
                            try
                            {
                                BitmapImage source = new BitmapImage();
                                source.BeginInit();
                                // With OnLoad caching the whole file is read during EndInit, so
                                // the file is not held open afterwards and can still be deleted in
                                // the catch block.
                                source.CacheOption = BitmapCacheOption.OnLoad;
                                source.UriSource = new Uri(System.IO.Path.Combine(this.SavePath, this.SaveName));
                                source.EndInit();
                                this.bg.Source = source;
                                this.ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // The unreadable file is removed so the next construction
                                // downloads it again. Removing it also makes the check that
                                // follows true, so this same pass falls back to the built-in
                                // picture.
                                try { File.Delete(this.SavePath + this.SaveName); } catch { }
                            }
                        }
                        // This is reached both when the download failed and when the cached file
                        // was just deleted as unreadable. In either case the packaged picture is
                        // shown with the overlays hidden.
                        if (!File.Exists(this.SavePath + this.SaveName))
                        {
                            try
                            {
                                BitmapImage source2 = new BitmapImage();
                                source2.BeginInit();
                                source2.CacheOption = BitmapCacheOption.OnLoad;
                                source2.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                source2.EndInit();
                                this.bg.Source = source2;
                                this.HiddenAnimation();
                            }
                            catch
                            {
                            }
                        }
                        // The loading canvas is hidden only if this task showed it (flag2), so a
                        // loading display started elsewhere is left running.
                        bool flag7 = flag2;
                        if (flag7)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }), new object[0]);
                });
            }
            else
            {
                try
                {
                    BitmapImage source3 = new BitmapImage();
                    source3.BeginInit();
                    source3.CacheOption = BitmapCacheOption.OnLoad;
                    source3.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    source3.EndInit();
                    this.bg.Source = source3;
                    this.HiddenAnimation();
                }
                catch
                {
                }
            }
            // listRest and listRadio are kept index-aligned: rectangle i is the highlight for
            // radio button i, 0 to 5. The Set...Style methods rely on this order, so both lists
            // must keep the same order.
            listRest.Add(this.Rect1);
            listRest.Add(this.Rect2);
            listRest.Add(this.Rect3);
            listRest.Add(this.Rect4);
            listRest.Add(this.Rect5);
            listRest.Add(this.Rect6);
            listRadio.Add(this.IOCover);
            listRadio.Add(this.MysticLight);
            listRadio.Add(this.JRGB1);
            listRadio.Add(this.JRAINBOW1);
            listRadio.Add(this.JRAINBOW2);
            listRadio.Add(this.JCORSAIR);
            for (int i = 0; i < this.listRadio.Count; i++)
            {
                // The Tag holds the button's list position as a string; the mouse handlers convert
                // it back to the index they store in MainData.
                this.listRadio[i].Tag = i.ToString();
                this.listRadio[i].MouseEnter += this.UC_Panel_7C36_1_X570_MouseEnter;
                this.listRadio[i].MouseLeave += this.UC_Panel_7C36_1_X570_MouseLeave;
                this.listRadio[i].Checked += this.UC_Panel_7C36_1_X570_Checked;
            }
        }

        /// <summary>
        /// Each button writes its own index into MainData.iCheckedCallBackIndex before calling
        /// CheckedCallback, so the callback reads the index from that shared field rather than from
        /// an argument. CheckedCallback must be assigned before any button can be checked.
        /// </summary>
        private void UC_Panel_7C36_1_X570_Checked(object sender, RoutedEventArgs e)
        {
            string name = (sender as RadioButton).Name;
            switch (name)
            {
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 0;
                    this.CheckedCallback();
                    break;
                case "MysticLight":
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
                    // JCORSAIR fires the callback unless the stored index is 6 to 8, which
                    // SetCheckedStyle also shows on this button.
                    if (MainData.iCheckedCallBackIndex <= 5 || MainData.iCheckedCallBackIndex > 8)
                    {
                        MainData.iCheckedCallBackIndex = 5;
                        this.CheckedCallback();
                    }
                    break;
                // Any other name only stores 5 and raises no callback.
                default:
                    MainData.iCheckedCallBackIndex = 5;
                    break;
            }
        }

        /// <summary>
        /// The leaving button's Tag index is stored before the callback, so MouseLeaveCallback must
        /// be assigned before the pointer reaches any button.
        /// </summary>
        private void UC_Panel_7C36_1_X570_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            this.MouseLeaveCallback();
        }

        private void UC_Panel_7C36_1_X570_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            this.MouseEnterCallback();
        }

        /// <summary>
        /// Indices above 8 are ignored. Indices 5 to 8 all share the last rectangle, so for example
        /// index 7 sets listRest[5] to 0.2 opacity, and 0 to 4 light their own rectangle.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            bool flag = MainData.iEnterCallBackIndex > 8;
            if (!flag)
            {
                bool flag2 = MainData.iEnterCallBackIndex >= 5;
                if (flag2)
                {
                    this.listRest[5].Opacity = 0.2;
                }
                else
                {
                    this.listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
                }
            }
        }

        /// <summary>
        /// The hover highlight is dropped to 0.1 if the button is checked, so a checked button
        /// keeps a faint mark, and to 0 otherwise. Indices 5 to 8 read and set button and rectangle
        /// 5, and indices above 8 do nothing.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            bool flag = MainData.iLeaveCallBackIndex > 8;
            if (!flag)
            {
                bool flag2 = MainData.iLeaveCallBackIndex >= 5;
                if (flag2)
                {
                    bool value = this.listRadio[5].IsChecked.Value;
                    if (value)
                    {
                        this.listRest[5].Opacity = 0.1;
                    }
                    else
                    {
                        this.listRest[5].Opacity = 0.0;
                    }
                }
                else
                {
                    bool value2 = this.listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value;
                    if (value2)
                    {
                        this.listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                    }
                    else
                    {
                        this.listRest[MainData.iLeaveCallBackIndex].Opacity = 0.0;
                    }
                }
            }
        }

        /// <summary>
        /// An index above 8 clears every highlight and check. Otherwise the matching button is
        /// checked, with 5 to 8 mapped to button 5, and all hover rectangles are reset to 0.
        /// </summary>
        public void SetCheckedStyle()
        {
            bool flag = MainData.iCheckedCallBackIndex > 8;
            if (flag)
            {
                this.ClearAllRect();
            }
            else
            {
                bool flag2 = MainData.iCheckedCallBackIndex >= 5;
                if (flag2)
                {
                    // Setting IsChecked on an unchecked button raises its Checked event, which
                    // runs UC_Panel_7C36_1_X570_Checked. For indices 6 to 8 that handler skips the
                    // callback, so the stored index is kept.
                    this.listRadio[5].IsChecked = new bool?(true);
                }
                else
                {
                    // If this button was not checked yet, the Checked event fires and calls
                    // CheckedCallback again with the same index.
                    this.listRadio[MainData.iCheckedCallBackIndex].IsChecked = new bool?(true);
                }
                foreach (Rectangle item in this.listRest)
                {
                    item.Opacity = 0.0;
                }
            }
        }

        /// <summary>
        /// The three callback properties are set by the host and called with no arguments; their
        /// return values are ignored here.
        /// </summary>
        public Func<object> MouseEnterCallback
        {
            get
            {
                return this.mouse_enter_Callback;
            }
            set
            {
                this.mouse_enter_Callback = value;
            }
        }

        public Func<object> MouseLeaveCallback
        {
            get
            {
                return this.mouse_leave_Callback;
            }
            set
            {
                this.mouse_leave_Callback = value;
            }
        }

        public Func<object> CheckedCallback
        {
            get
            {
                return this.checked_Callback;
            }
            set
            {
                this.checked_Callback = value;
            }
        }

        /// <summary>
        /// Unchecking every radio button leaves the group with no selection; IsChecked = false
        /// raises Unchecked, not Checked, so no callback runs here.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Rectangle item in this.listRest)
            {
                item.Opacity = 0.0;
            }
            foreach (RadioButton item2 in this.listRadio)
            {
                item2.IsChecked = new bool?(false);
            }
        }

        /// <summary>
        /// The method does nothing unless the downloaded picture exists in the cache, so the
        /// built-in fallback state ignores effects. In_StyleIndex indexes ItemStylesName (0 to 29),
        /// In_Area selects a storyboard slot and path (0 to 2), and In_ColorValue must hold at
        /// least three bytes read as red, green and blue.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            bool flag = !File.Exists(this.SavePath + this.SaveName);
            if (!flag)
            {
                // Area 7 with style 14 is remapped to style 29, an "Animations_ColorRing" entry,
                // so that combination passes the area check that follows.
                bool flag2 = In_Area == 7 && In_StyleIndex == 14;
                if (flag2)
                {
                    In_StyleIndex = 29;
                }
                // Only areas 0 to 2 are handled, unless the style is 29, which is let through for
                // any area.
                bool flag3 = In_Area > 2 && In_StyleIndex != 29;
                if (!flag3)
                {
                    byte b = byte.MaxValue;
                    // A pure black colour gets alpha 0, so black is drawn fully transparent. For
                    // example {0,0,0} gives ARGB(0,0,0,0), while {255,0,0} gives opaque red
                    // ARGB(255,255,0,0).
                    bool flag4 = In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0;
                    if (flag4)
                    {
                        b = 0;
                    }
                    this.Animation.Visibility = Visibility.Hidden;
                    // Names that start with "Animations" (plural) are driven by Storyboard
                    // resources in the first branch. All others, such as "Animation_Breathing",
                    // are applied as Style resources in the else branch.
                    bool flag5 = this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0;
                    if (flag5)
                    {
                        Thread.Sleep(SleepTime);
                        // Styles in this exclusion list keep their storyboard's own colours. Every
                        // other "Animations" style is checked in the switch below, and only four
                        // of them recolour a fixed trio of paths.
                        bool flag6 = !this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor");
                        if (flag6)
                        {
                            // Meteor colours Path10 to 12, Stack colours Path14 to 16, Energy
                            // colours Path30 to 32, and JCORSAIR_Marquee colours Path58 to 60. Any
                            // other name falls through with no recolouring.
                            string key = this.ItemStylesName[In_StyleIndex];
                            if (key != null)
                            {
                                if (!(key == "Animations_Meteor"))
                                {
                                    if (!(key == "Animations_Stack"))
                                    {
                                        if (!(key == "Animations_Energy"))
                                        {
                                            if (key == "Animations_JCORSAIR_Marquee")
                                            {
                                                this.Path58.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                                this.Path59.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                                this.Path60.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                            }
                                        }
                                        else
                                        {
                                            this.Path30.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                            this.Path31.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                            this.Path32.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        }
                                    }
                                    else
                                    {
                                        this.Path14.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        this.Path15.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        this.Path16.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    }
                                }
                                else
                                {
                                    this.Path10.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    this.Path11.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    this.Path12.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                }
                            }
                        }
                        // Lighting and Rainbow run one storyboard per area, named "<style>_0" to
                        // "<style>_2", stored in the matching slot of Array_Storyboard.
                        bool flag7 = this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") || this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow");
                        if (flag7)
                        {
                            // Animations is true while a whole-panel storyboard or music style was
                            // last applied. In that case all storyboards are stopped and the three
                            // area paths are reset to opaque red with the "Animation_NoAnimation"
                            // style before the per-area storyboards start.
                            bool animations = this.Animations;
                            if (animations)
                            {
                                for (int i = 0; i < this.Array_Storyboard.Length; i++)
                                {
                                    bool flag8 = this.Array_Storyboard[i] != null;
                                    if (flag8)
                                    {
                                        this.Array_Storyboard[i].Stop();
                                    }
                                }
                                // Tag is set to "Stop" before the style swap and to "Start" after
                                // it; every branch in this method keeps that order around Path2 to
                                // Path4 style changes.
                                this.Path2.Tag = "Stop";
                                this.Path3.Tag = "Stop";
                                this.Path4.Tag = "Stop";
                                this.Path2.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
                                this.Path3.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
                                this.Path4.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
                                this.Path2.Style = (base.TryFindResource("Animation_NoAnimation") as Style);
                                this.Path3.Style = (base.TryFindResource("Animation_NoAnimation") as Style);
                                this.Path4.Style = (base.TryFindResource("Animation_NoAnimation") as Style);
                                this.Path2.Tag = "Start";
                                this.Path3.Tag = "Start";
                                this.Path4.Tag = "Start";
                                this.Animations = false;
                            }
                            bool flag9 = In_AllArea;
                            if (flag9)
                            {
                                // All three per-area storyboards are looked up and started; a
                                // missing resource leaves a null slot that is skipped.
                                for (int j = 0; j < this.Array_Storyboard.Length; j++)
                                {
                                    this.Array_Storyboard[j] = (base.TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + j.ToString()) as Storyboard);
                                    bool flag10 = this.Array_Storyboard[j] != null;
                                    if (flag10)
                                    {
                                        this.Array_Storyboard[j].Begin();
                                    }
                                }
                            }
                            else if (In_Area > -1)
                            {
                                // The area-to-path mapping is not in order: area 0 is Path2, area
                                // 1 is Path4 and area 2 is Path3. The chosen path's Tag is set to
                                // "Stop" before that area's storyboard is replaced.
                                int num = In_Area;
                                if (num != 0)
                                {
                                    if (num != 1)
                                    {
                                        if (num == 2)
                                        {
                                            this.Path3.Tag = "Stop";
                                        }
                                    }
                                    else
                                    {
                                        this.Path4.Tag = "Stop";
                                    }
                                }
                                else
                                {
                                    this.Path2.Tag = "Stop";
                                }
                                // For example, style 8 in area 2 loads "Animations_Lighting_2"
                                // into slot 2 and starts it, leaving the other slots running.
                                this.Array_Storyboard[In_Area] = (base.TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard);
                                bool flag11 = this.Array_Storyboard[In_Area] != null;
                                if (flag11)
                                {
                                    this.Array_Storyboard[In_Area].Begin();
                                }
                            }
                        }
                        else
                        {
                            // The Default name reuses the Rainbow per-area storyboards for all
                            // three slots.
                            bool flag12 = this.ItemStylesName[In_StyleIndex].Equals("Animations_Default");
                            if (flag12)
                            {
                                for (int k = 0; k < this.Array_Storyboard.Length; k++)
                                {
                                    this.Array_Storyboard[k] = (base.TryFindResource("Animations_Rainbow" + "_" + k.ToString()) as Storyboard);
                                    bool flag13 = this.Array_Storyboard[k] != null;
                                    if (flag13)
                                    {
                                        this.Array_Storyboard[k].Begin();
                                    }
                                }
                            }
                            else
                            {
                                // Other "Animations" styles use a single whole-panel storyboard
                                // named exactly as the style, kept in slot 0. Animations is set to
                                // true so the next effect resets the area paths first, and the
                                // Animation layer is shown for it.
                                for (int l = 0; l < this.Array_Storyboard.Length; l++)
                                {
                                    if (this.Array_Storyboard[l] != null)
                                    {
                                        this.Array_Storyboard[l].Stop();
                                    }
                                }
                                this.Animations = true;
                                this.Animation.Visibility = Visibility.Visible;
                                this.Array_Storyboard[0] = (base.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Storyboard);
                                bool flag14 = this.Array_Storyboard[0] != null;
                                if (flag14)
                                {
                                    this.Array_Storyboard[0].Begin();
                                }
                            }
                        }
                    }
                    else
                    {
                        // The style is looked up before the reset below; if the resource is
                        // missing, StyleResource becomes null and the later style assignments are
                        // skipped.
                        this.StyleResource = (base.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style);
                        bool animations2 = this.Animations;
                        if (animations2)
                        {
                            for (int l = 0; l < this.Array_Storyboard.Length; l++)
                            {
                                bool flag15 = this.Array_Storyboard[l] != null;
                                if (flag15)
                                {
                                    this.Array_Storyboard[l].Stop();
                                }
                            }
                            this.Path2.Tag = "Stop";
                            this.Path3.Tag = "Stop";
                            this.Path4.Tag = "Stop";
                            this.Path2.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
                            this.Path3.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
                            this.Path4.Fill = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
                            this.Path2.Style = (base.TryFindResource("Animation_NoAnimation") as Style);
                            this.Path3.Style = (base.TryFindResource("Animation_NoAnimation") as Style);
                            this.Path4.Style = (base.TryFindResource("Animation_NoAnimation") as Style);
                            this.Path2.Tag = "Start";
                            this.Path3.Tag = "Start";
                            this.Path4.Tag = "Start";
                            this.Animations = false;
                        }
                        // Music styles always apply to all areas, whatever In_AllArea says. They
                        // also set Animations so that the next effect resets the paths.
                        bool flag16 = this.ItemStylesName[In_StyleIndex].Equals("Animation_Music") || this.ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP");
                        if (flag16)
                        {
                            this.Animations = true;
                            In_AllArea = true;
                        }
                        bool flag17 = In_AllArea;
                        if (flag17)
                        {
                            // Every storyboard is stopped before the style is applied, so no
                            // per-area animation keeps running under the new style. The fill is
                            // set after a SleepTime pause, and only then is the style applied.
                            for (int m = 0; m < this.Array_Storyboard.Length; m++)
                            {
                                bool flag18 = this.Array_Storyboard[m] != null;
                                if (flag18)
                                {
                                    this.Array_Storyboard[m].Stop();
                                }
                            }
                            this.Path2.Tag = "Stop";
                            this.Path3.Tag = "Stop";
                            this.Path4.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            this.Path2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path3.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path4.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            // If the style resource was not found, the paths keep their new fill
                            // but stay tagged "Stop" with their previous style.
                            bool flag19 = this.StyleResource != null;
                            if (flag19)
                            {
                                this.Path2.Style = this.StyleResource;
                                this.Path3.Style = this.StyleResource;
                                this.Path4.Style = this.StyleResource;
                                this.Path2.Tag = "Start";
                                this.Path3.Tag = "Start";
                                this.Path4.Tag = "Start";
                            }
                        }
                        else
                        {
                            // A single area stops only its own storyboard slot, then sets the fill
                            // and style of that area's path, using the same 0 → Path2, 1 → Path4,
                            // 2 → Path3 mapping as above.
                            bool flag20 = In_Area > -1;
                            if (flag20)
                            {
                                bool flag21 = this.Array_Storyboard[In_Area] != null;
                                if (flag21)
                                {
                                    this.Array_Storyboard[In_Area].Stop();
                                }
                                int num = In_Area;
                                if (num != 0)
                                {
                                    if (num != 1)
                                    {
                                        if (num == 2)
                                        {
                                            this.Path3.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                            bool flag22 = this.StyleResource != null;
                                            if (flag22)
                                            {
                                                this.Path3.Tag = "Stop";
                                                Thread.Sleep(SleepTime);
                                                this.Path3.Style = this.StyleResource;
                                                this.Path3.Tag = "Start";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        this.Path4.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        bool flag23 = this.StyleResource != null;
                                        if (flag23)
                                        {
                                            this.Path4.Tag = "Stop";
                                            Thread.Sleep(SleepTime);
                                            this.Path4.Style = this.StyleResource;
                                            this.Path4.Tag = "Start";
                                        }
                                    }
                                }
                                else
                                {
                                    this.Path2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    bool flag24 = this.StyleResource != null;
                                    if (flag24)
                                    {
                                        this.Path2.Tag = "Stop";
                                        Thread.Sleep(SleepTime);
                                        this.Path2.Style = this.StyleResource;
                                        this.Path2.Tag = "Start";
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set while a whole-panel animation or music style is active, and cleared once Path2 to
        /// Path4 have been reset to the no-animation style.
        /// </summary>
        private bool Animations = false;

        /// <summary>
        /// One slot per area, 0 to 2. In the single whole-panel storyboard case slot 0 holds that
        /// storyboard instead.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];

        /// <summary>
        /// The Style most recently looked up by SetStyleEffect, shared by all three area paths.
        /// </summary>
        private Style StyleResource = null;

        private Func<object> mouse_enter_Callback = null;

        private Func<object> mouse_leave_Callback = null;

        private Func<object> checked_Callback = null;

        /// <summary>
        /// The hover/check highlight rectangles, in the same order as listRadio.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();

        private List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Milliseconds that SetStyleEffect blocks the calling thread between stopping and
        /// restarting an effect.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Indexed by SetStyleEffect's In_StyleIndex. Several indices share a name: 11, 12 and 14
        /// are MusicPOP, 13 and 15 are Music, and 1 and 29 are both ColorRing. The index, not the
        /// name, is what callers pass, so entries must not be reordered.
        /// </summary>
        private string[] ItemStylesName = new string[]
        {
            "Animation_Off",
            "Animations_ColorRing",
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
            "Animations_Planetary",
            "Animations_DoubleMeteor",
            "Animations_Energy",
            "Animations_JCORSAIR_Blink",
            "Animations_JCORSAIR_Clock",
            "Animations_JCORSAIR_ColorPulse",
            "Animations_JCORSAIR_ColorShift",
            "Animations_JCORSAIR_ColorWave",
            "Animations_JCORSAIR_Marquee",
            "Animations_JCORSAIR_RainbowWave",
            "Animations_JCORSAIR_Visor",
            "Animations_RainbowFlashing",
            "Animations_RainbowDoubleflashing",
            "Animations_ColorRing"
        };

        /// <summary>
        /// DownloadUrl, SavePath and SaveName are written by the constructor's background task.
        /// SavePath and SaveName together form the cache file path that SetStyleEffect checks
        /// before doing anything.
        /// </summary>
        private string DownloadUrl = string.Empty;

        private string SavePath = string.Empty;

        private string SaveName = string.Empty;
    }
}
