/*
 * Shows a device picture with five radio buttons, each paired with a highlight rectangle, and
 * draws lighting effects on three Velnefen zone shapes. The constructor resolves an image name
 * from DataCenter. A background task then downloads the picture or reuses a cached copy, and
 * switches back to the dispatcher to set the background. When no file can be used, it shows a
 * packaged picture and hides the effect layers. Each radio button writes its index into a MainData
 * field and calls an externally assigned callback; the Set*Style methods read those same fields.
 * SetStyleEffect turns a style index into a Storyboard or Style resource name, and the shared
 * Animations flag and Array_Storyboard slots let each call stop what the previous one started.
 */
using CS_CommonAPI;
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
using Windows.Storage.Pickers;
using Windows.System;
using Windows.System.UserProfile;



namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// Interaction logic for UC_Panel_7C80_1_Z490.xaml
    /// </summary>
    public partial class UC_Panel_7C80_1_Z490 : UserControl
    {

        #region UI事件
        /// <summary>
        /// Keeps LayoutRoot visible but hides the effect overlay, the Velnefen zone group and the
        /// radio buttons; used whenever only the packaged fallback picture is shown.
        /// </summary>
        private void HiddenAnimation()
        {
            Animation.Visibility = Visibility.Hidden;
            for_Velnefen.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Reveals every layer once a downloaded or cached device picture has loaded into bg.
        /// </summary>
        private void ShowAnimation()
        {
            Animation.Visibility = Visibility.Visible;
            for_Velnefen.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Device is matched against the first field of each DataCenter.List_Device_Image_Define
        /// entry; when an image is found, the visible state is set later on the dispatcher, not in
        /// this constructor.
        /// </summary>
        public UC_Panel_7C80_1_Z490(string Device)
        {
            InitializeComponent();

            // Stays hidden until the picture choice is made, so the effect layers never appear
            // over an empty background.
            LayoutRoot.Visibility = Visibility.Hidden;

            //find image
            string imageName = string.Empty;
            // Each entry is split on commas into device, filter and image name, and the first
            // entry whose device matches and whose filter is empty or contained in
            // PlatformInfo.MKT wins. Example: "X,,a.png" matches device "X" for any MKT, while
            // "X,AB,b.png" needs MKT to contain "AB". A matching entry with fewer than three
            // fields throws IndexOutOfRangeException.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                var listTmp = DataCenter.List_Device_Image_Define[i].Split(',');
                if (listTmp[0].Equals(Device))
                {
                    if (listTmp[1] == "" || DataCenter.PlatformInfo.MKT.Contains(listTmp[1]))
                    {
                        imageName = listTmp[2];
                        break;
                    }
                }
            }

            // With no matching entry, the else branch below sets the packaged picture
            // synchronously; otherwise all file and network work moves off the UI thread.
            if (imageName != string.Empty)
            {

                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Reads the loading overlay's visibility synchronously on the dispatcher. The
                    // result records whether this task is the one that turns the overlay on, so
                    // only that task turns it off at the end.
                    bool loadingisRun = (bool)System.Windows.Application.Current.Dispatcher.Invoke(new Func<bool>(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)));
                    if (!loadingisRun)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // The download host is chosen from the OS and display LCIDs and the user's
                    // home region; both URLs end with the resolved image name.
                    if ((DataCenter.PlatformInfo.OS_LCID == 2052) || (DataCenter.PlatformInfo.DisplayLCID == 2052) || GlobalizationPreferences.HomeGeographicRegion == "CN")
                        DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;
                    else
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;

                    // The picture is cached under the ProgramData path, so a file saved by an
                    // earlier run is reused and no request is made.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = imageName;

                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Makes up to three download attempts, pausing 100 ms after each failure.
                        // Failures are only logged; if the file still does not exist, the
                        // dispatcher code below falls back to the packaged picture.
                        for (int i = 0; i < 3; i++)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName) == true )
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                // After a reported success, polls up to three times at 100 ms for
                                // the file to appear, then stops waiting either way.
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                        break;
                                    System.Threading.Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (j+1).ToString());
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


                    // UI work returns to the dispatcher asynchronously; SavePath and SaveName were
                    // assigned above on this task, so they already hold the cache location when
                    // this runs.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        //show
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                var logo = new BitmapImage();
                                logo.BeginInit();
                                // OnLoad reads the whole file during EndInit and releases it,
                                // which lets the catch below delete a file that failed to load.
                                logo.CacheOption = BitmapCacheOption.OnLoad;
                                logo.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                logo.EndInit();
                                this.bg.Source = logo;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                // A file that fails to decode is deleted, so the check below shows
                                // the packaged picture and a later start downloads the file again.
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message.ToString());
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Checked again rather than using else, so a file deleted by the catch
                        // above also gets the fallback picture.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                var logo = new BitmapImage();
                                logo.BeginInit();
                                logo.CacheOption = BitmapCacheOption.OnLoad;
                                logo.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                logo.EndInit();
                                this.bg.Source = logo;
                                HiddenAnimation();
                            }
                            catch
                            {

                            }
                        }

                        // Hides the overlay and stops its storyboard only if this task was the one
                        // that showed them.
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
                // No image name matched, so the packaged picture is shown at once and the effect
                // layers stay hidden.
                try
                {
                    var logo = new BitmapImage();
                    logo.BeginInit();
                    logo.CacheOption = BitmapCacheOption.OnLoad;
                    logo.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    logo.EndInit();
                    this.bg.Source = logo;
                    HiddenAnimation();
                }
                catch
                {

                }
            }

            #region 新增動畫內容
            // listRest and listRadio are parallel lists: the rectangle at index i highlights the
            // button at index i, and the MainData indices address both lists.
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

            // Tag holds the index as a string so the mouse handlers can recover it with
            // Convert.ToInt32.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7C80_1_Z490_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7C80_1_Z490_MouseLeave;
                listRadio[i].Checked += UC_Panel_7C80_1_Z490_Checked;
            }
            #endregion
        }

        /// <summary>
        /// Maps the button name to the same index the constructor stored in Tag (for example
        /// "JRGB2" gives 2), then calls CheckedCallback. The callback must be assigned before any
        /// button is checked, since invoking a null delegate throws NullReferenceException. A name
        /// not in the switch does nothing.
        /// </summary>
        private void UC_Panel_7C80_1_Z490_Checked(object sender, RoutedEventArgs e)
        {
            string radioName = ((RadioButton)sender).Name;
            switch (radioName)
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

        /// <summary>
        /// Stores the button's Tag index for SetMouseLeaveStyle, then calls MouseLeaveCallback,
        /// which must already be assigned.
        /// </summary>
        private void UC_Panel_7C80_1_Z490_MouseLeave(object sender, MouseEventArgs e)
        {

            MainData.iLeaveCallBackIndex = Convert.ToInt32(((RadioButton)sender).Tag);
            MouseLeaveCallback();
        }

        /// <summary>
        /// Same pattern as the leave handler, feeding SetMouseEnterStyle through
        /// MainData.iEnterCallBackIndex.
        /// </summary>
        private void UC_Panel_7C80_1_Z490_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32(((RadioButton)sender).Tag);

            MouseEnterCallback();
        }

        #endregion

        #region 功能
        /// <summary>
        /// Highlights the rectangle at MainData.iEnterCallBackIndex; the index must be 0 to 4, or
        /// the list access throws.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        /// <summary>
        /// Leaving a checked button keeps a faint 0.1 highlight, while leaving an unchecked one
        /// clears it to 0.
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
        /// Checks the button at MainData.iCheckedCallBackIndex and clears every highlight,
        /// including the checked one's; that rectangle gets 0.1 only after the pointer leaves the
        /// button.
        /// </summary>
        public void SetCheckedStyle()
        {
            listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            foreach (Shape rect in listRest)
            {
                rect.Opacity = 0;
            }
        }

        #endregion

        #region 訂閱事件
        /// <summary>
        /// The three callbacks are set by whoever hosts this control. The handlers above write the
        /// index first and then call them, ignoring the returned object.
        /// </summary>
        public Func<object> MouseEnterCallback { get; set; }

        public Func<object> MouseLeaveCallback { get; set; }

        public Func<object> CheckedCallback { get; set; }
        #endregion

        #region 介面實作
        /// <summary>
        /// Clears every highlight and unchecks all buttons, leaving no zone selected; unchecking
        /// raises Unchecked, not the Checked handler.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Shape rect in listRest)
            {
                rect.Opacity = 0;
            }

            foreach (RadioButton rButton in listRadio)
            {
                rButton.IsChecked = false;
            }
        }

        /// <summary>
        /// Applies style In_StyleIndex (0 to 29 in ItemStylesName) with color In_ColorValue to all
        /// three zones or to zone In_Area (0 to 2). In_ColorValue needs at least three bytes, read
        /// as red, green and blue. The method must run on the UI thread because it sets element
        /// properties, and it blocks that thread for SleepTime ms at several points.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Does nothing until the device picture exists in the cache, so no effect is drawn
            // over the fallback picture.
            if (!File.Exists(SavePath + SaveName))
                return;

            // Only zones 0 to 2 exist. A negative In_Area passes this check, but with In_AllArea
            // false it then changes no single zone.
            if (In_Area > 2)
                return;

            // Pure black becomes fully transparent: {0,0,0} gives alpha 0, while {0,0,1} or
            // {255,0,0} keeps alpha 255.
            byte bAlpha = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                bAlpha = 0;
            }
            // The whole-panel effect layer is hidden on every call; within this method only the
            // whole-panel storyboard branch below shows it again.
            Animation.Visibility = Visibility.Hidden;

            // Names that start with "Animations" are driven by Storyboard resources. The other
            // names are Styles applied to the three Velnefen zone paths.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Storyboard styles start with a pause of SleepTime ms on the calling thread.
                Thread.Sleep(SleepTime);

                // Styles in this list keep the colors defined in their storyboards. For the
                // others, the switch below recolors the shapes their storyboard animates, and a
                // name matched by neither changes no fill.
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
                            _1_Meteor.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _2_Meteor.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _3_Meteor.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Stack":
                            _1_Stack.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _2_Stack.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _3_Stack.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _1_Stack_Copy.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _1_Stack_Copy1.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _1_Stack_Copy2.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _1_Stack_Copy3.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _1_Stack_Copy4.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _1_Stack_Copy5.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _1_Stack_Copy6.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Energy":
                            _1_Energy_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _2_Energy_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _3_Energy_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_JCORSAIR_Marquee":
                            _1_Marquee.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _2_Marquee.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _3_Marquee.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                }


                // Lighting runs a separate storyboard for each zone, keyed by the style name plus
                // an underscore and the zone number.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // The flag shows that the last effect was a whole-panel storyboard or a music
                    // style. Here it is cleared after every storyboard stops and the three zones
                    // are reset to opaque red with the Animation_NoAnimation style.
                    if (Animations == true)
                    {
                        foreach (Storyboard sb in Array_Storyboard)
                        {
                            if (sb != null)
                            {
                                sb.Stop();
                            }
                        }

                        // Tag goes to "Stop" before Fill and Style change and back to "Start"
                        // afterward; every style swap on these paths uses this same bracket.
                        _1_Velnefen.Tag = "Stop";
                        _2_Velnefen.Tag = "Stop";
                        _3_Velnefen.Tag = "Stop";

                        _1_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        _2_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        _3_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        _1_Velnefen.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        _2_Velnefen.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        _3_Velnefen.Style = this.TryFindResource("Animation_NoAnimation") as Style;

                        _1_Velnefen.Tag = "Start";
                        _2_Velnefen.Tag = "Start";
                        _3_Velnefen.Tag = "Start";
                        Animations = false;
                    }

                    // For all zones, slot i is replaced by the storyboard with suffix i; a missing
                    // resource stores null in the slot and nothing starts for that zone.
                    if (In_AllArea == true)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Only the chosen zone's Tag is set to "Stop", and it stays there while
                        // the zone's Lighting storyboard runs; the other zones keep their current
                        // state.
                        switch (In_Area)
                        {
                            case 0:
                                _1_Velnefen.Tag = "Stop";
                                break;

                            case 1:
                                _2_Velnefen.Tag = "Stop";
                                break;

                            case 2:
                                _3_Velnefen.Tag = "Stop";
                                break;
                        }


                        // Replaces only this zone's slot; for example, zone 2 loads
                        // "Animations_Lighting_2".
                        Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        Array_Storyboard[i] = this.TryFindResource("Animations_Rainbow" + "_" + i.ToString()) as Storyboard;
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Begin();
                        }
                    }
                }
                else
                { 
                    // Every other "Animations" name is a single storyboard for the whole panel.
                    // All zone storyboards stop first, and the flag tells the next call to reset
                    // the zones.
                    Animations = true;
                    foreach (Storyboard sb in Array_Storyboard)
                    {
                        if (sb != null)
                        {
                            sb.Stop();
                        }
                    }

                    Thread.Sleep(SleepTime);
                    Animation.Visibility = Visibility.Visible;

                    // The whole-panel storyboard takes slot 0, so any later stop loop over
                    // Array_Storyboard stops it too.
                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;

                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {

                // Names without the "Animations" prefix are Style resources. StyleResource is null
                // when no such resource exists, and then only the fills change below.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // Same reset as in the Lighting branch, run before a Style is applied so a
                // leftover whole-panel animation does not keep running underneath it.
                if (Animations == true)
                        {
                            foreach (Storyboard sb in Array_Storyboard)
                            {
                                if (sb != null)
                                {
                                    sb.Stop();
                                }
                            }

                            _1_Velnefen.Tag = "Stop";
                            _2_Velnefen.Tag = "Stop";
                            _3_Velnefen.Tag = "Stop";

                            _1_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                            _2_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                            _3_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                            _1_Velnefen.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                            _2_Velnefen.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                            _3_Velnefen.Style = this.TryFindResource("Animation_NoAnimation") as Style;

                            _1_Velnefen.Tag = "Start";
                            _2_Velnefen.Tag = "Start";
                            _3_Velnefen.Tag = "Start";
                            Animations = false;
                        }
                
                // Music styles always cover all three zones and set the flag, so the next call
                // resets the zones before applying anything else.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") ||
                    ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // For all zones, stops every storyboard, including any started for a single zone,
                // then recolors and restyles all three paths.
                if (In_AllArea == true)
                {
                    foreach (Storyboard sb in Array_Storyboard)
                    {
                        if (sb != null)
                        {
                            sb.Stop();
                        }
                    }
                    _1_Velnefen.Tag = "Stop";
                    _2_Velnefen.Tag = "Stop";
                    _3_Velnefen.Tag = "Stop";
                    // Waits SleepTime ms after the "Stop" tags before changing fill and style, as
                    // each single-zone case below also does.
                    Thread.Sleep(SleepTime);

                    _1_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    _2_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    _3_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    // With no Style found, the Tags stay "Stop" and only the new fill shows.
                    if (StyleResource != null)
                    {
                        _1_Velnefen.Style = StyleResource;
                        _2_Velnefen.Style = StyleResource;
                        _3_Velnefen.Style = StyleResource;

                        _1_Velnefen.Tag = "Start";
                        _2_Velnefen.Tag = "Start";
                        _3_Velnefen.Tag = "Start";
                    }
                }
                else if(In_Area >-1)
                {
                    // For a single zone, only that zone's storyboard is stopped, so the
                    // storyboards in the other slots keep running.
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }

                    // Fill is always set; the Tag bracket and Style swap run only when a Style was
                    // found.
                    switch (In_Area)
                    {
                        case 0:
                            _1_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                _1_Velnefen.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                _1_Velnefen.Style = StyleResource;
                                _1_Velnefen.Tag = "Start";

                            }
                            break;

                        case 1:
                            _2_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                _2_Velnefen.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                _2_Velnefen.Style = StyleResource;
                                _2_Velnefen.Tag = "Start";
                            }
                            break;

                        case 2:
                            _3_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                _3_Velnefen.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                _3_Velnefen.Style = StyleResource;
                                _3_Velnefen.Tag = "Start";
                            }
                            break;
                    }
                }    
                        
            }
        }
        #endregion

        /// <summary>
        /// One slot per zone, with slot 0 also holding a whole-panel storyboard. Slots are
        /// overwritten by the next lookup, which may store null, and are otherwise never cleared.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// Highlight rectangles, index-aligned with listRadio.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Milliseconds for each Thread.Sleep in SetStyleEffect.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Indexed by In_StyleIndex, and each name is also a resource key: names starting with
        /// "Animations" are Storyboards, the others are Styles. Several indices share a name; for
        /// example, 11, 12 and 14 are all "Animation_MusicPOP", and both 1 and 29 are
        /// "Animations_Rainbow".
        /// </summary>
        private string[] ItemStylesName = { "Animation_Off", "Animations_Rainbow", "Animations_Meteor",
                                            "Animations_Stack", "Animation_Breathing", "Animation_Flashing",
                                            "Animation_Doubleflashing", "Animation_NoAnimation", "Animations_Lighting",
                                            "Animation_CPUTemp", "Animation_Random", "Animation_MusicPOP",
                                            "Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP",
                                            "Animation_Music", "Animations_ColorRing",
                                            "Animations_Planetary", "Animations_DoubleMeteor",
                                            "Animations_Energy",
                                            "Animations_JCORSAIR_Blink", "Animations_JCORSAIR_Clock",
                                            "Animations_JCORSAIR_ColorPulse", "Animations_JCORSAIR_ColorShift",
                                            "Animations_JCORSAIR_ColorWave", "Animations_JCORSAIR_Marquee", "Animations_JCORSAIR_Visor",
                                            "Animations_RainbowFlashing","Animations_RainbowDoubleflashing","Animations_Rainbow"
                                            };
        /// <summary>
        /// True after a whole-panel storyboard or a music style was applied; tells the next call to
        /// stop the storyboards and reset the three zones first.
        /// </summary>
        private bool Animations;
        /// <summary>
        /// The Style found for the latest non-storyboard name; it is read only within the same
        /// SetStyleEffect call.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Host URL followed by the image name, set on the constructor's background task.
        /// </summary>
        private string DownloadUrl = string.Empty;
        /// <summary>
        /// Set on the constructor's background task; SavePath + SaveName is the cache file that
        /// SetStyleEffect checks before doing anything.
        /// </summary>
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
    }
}
