/*
 * Shows a motherboard picture with three lighting zones and previews a chosen lighting effect on
 * them, with five radio buttons that pick a zone and mark it with a translucent rectangle. The
 * constructor finds the picture name for the given device in DataCenter's definitions. A worker
 * thread downloads the picture when it is not already saved, with retries, and hands the bitmap
 * loading back to the UI thread. Without a match or a saved file, a built-in picture is shown and
 * the zones stay hidden. SetStyleEffect reads the saved path that worker sets and does nothing
 * until that file exists. Radio events write the zone index into MainData before running the
 * assigned callbacks, and the three Set…Style methods read those MainData indices back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;
using CS_CommonAPI;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7C79_1_Z490.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C79_1_Z490 : UserControl
    {
        /// <summary>
        /// True while a full-panel storyboard or a music style is running; the next Lighting or
        /// style call then first stops every storyboard and resets the three zones to red with
        /// Animation_NoAnimation before applying its own effect.
        /// </summary>
        private bool Animations = false;
        /// <summary>
        /// One storyboard slot per zone: 0 is PCH, 1 is JRGB_1, 2 is JRGB_2. Slot 0 also holds the
        /// single storyboard of a whole-board animation.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// The style last looked up by SetStyleEffect for a style name; it stays null when the
        /// resource is not found, and the zones then keep their old Style.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Highlight rectangles, kept in the same order as listRadio so that one index addresses
        /// both a radio and its rectangle.
        /// </summary>
        private List<System.Windows.Shapes.Rectangle> listRest = new List<System.Windows.Shapes.Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Hides the three zone shapes, the animation layer and the radio group but still makes
        /// LayoutRoot visible, so the fallback picture appears on its own.
        /// </summary>
        private void HiddenAnimation()
        {
            _79_PCH_BasicStyle.Visibility = Visibility.Hidden;
            Animation.Visibility = Visibility.Hidden;
            _79_JRGB_1_BasicStyle.Visibility = Visibility.Hidden;
            _79_JRGB_2_BasicStyle.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;

            LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Counterpart of HiddenAnimation, used once the real board picture has loaded: zones,
        /// animation layer and radios all become visible together with LayoutRoot.
        /// </summary>
        private void ShowAnimation()
        {
            _79_PCH_BasicStyle.Visibility = Visibility.Visible;
            Animation.Visibility = Visibility.Visible;
            _79_JRGB_1_BasicStyle.Visibility = Visibility.Visible;
            _79_JRGB_2_BasicStyle.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;

            LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Indexed by In_StyleIndex. Several numbers share a name: 1 and 29 give
        /// Animations_Rainbow; 11, 12 and 14 give Animation_MusicPOP; 13 and 15 give
        /// Animation_Music. Names starting with "Animations" take the storyboard path in
        /// SetStyleEffect. Names starting with "Animation_" do not match that prefix and take the
        /// style path.
        /// </summary>
        private string[] ItemStylesName =new string[]{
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
            "Animations_ColorRing",//16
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
        /// Pause in milliseconds between stopping an effect and starting the next one; it blocks
        /// the thread that calls SetStyleEffect.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Works on the index that the MouseEnter handler stored in MainData, so it must run after
        /// that handler has set it. Opacity 0.2 is the hover highlight.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            listRest[MainData.iEnterCallBackIndex].Opacity = .2;
        }

        /// <summary>
        /// A zone whose radio is checked keeps a faint 0.1 highlight when the pointer leaves; an
        /// unchecked zone is cleared to 0.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value == true)
                listRest[MainData.iLeaveCallBackIndex].Opacity = .1;
            else
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0f;
        }

        /// <summary>
        /// Checks the radio at the stored index and then clears every rectangle, the selected one
        /// included, so no hover highlight remains after a selection.
        /// </summary>
        public void SetCheckedStyle()
        {
            // When this radio is not yet checked, setting IsChecked raises its Checked event,
            // which goes through the Checked handler of this control.
            listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            foreach (System.Windows.Shapes.Rectangle rectangle in listRest)
            {
                rectangle.Opacity = 0f;
            }
        }
		/// <summary>
		/// These callbacks are invoked from the radio event handlers without a null check, so they
		/// must be assigned before the user can hover or check a radio. Their return values are
		/// ignored.
		/// </summary>
		public System.Func<object> MouseEnterCallback { get { return this.mouse_enter_Callback; } set { this.mouse_enter_Callback = value; } }
		private System.Func<object> mouse_enter_Callback;
		public System.Func<object> MouseLeaveCallback { get { return this.mouse_leave_Callback; } set { this.mouse_leave_Callback = value; } }
		private System.Func<object> mouse_leave_Callback;
		public System.Func<object> CheckedCallback { get { return this.checked_Callback; } set { this.checked_Callback = value; } }
		private System.Func<object> checked_Callback;

        /// <summary>
        /// Resets the selection UI: all rectangles transparent and no radio checked.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (System.Windows.Shapes.Rectangle rectangle in listRest)
            {
                rectangle.Opacity = 0f;
            }
            foreach (RadioButton radioButton in listRadio)
            {
                radioButton.IsChecked = false;
            }
        }
        /// <summary>
        /// SavePath and SaveName are written by the constructor's worker thread. They stay empty
        /// when no picture name matched, which keeps SetStyleEffect returning early.
        /// </summary>
        string DownloadUrl = string.Empty, SavePath = string.Empty, SaveName = string.Empty;
        /// <summary>
        /// Device is compared with the first comma-separated field of each
        /// DataCenter.List_Device_Image_Define entry to choose the board picture.
        /// </summary>
        public UC_Panel_7C79_1_Z490(string Device)
        {
            InitializeComponent();
            // Kept hidden until a picture has been chosen; each picture path later makes
            // LayoutRoot visible again through ShowAnimation or HiddenAnimation.
            LayoutRoot.Visibility = Visibility.Hidden;

            {
                string imageName = string.Empty;
                // Each entry is split into device, market and picture name. The first entry whose
                // device equals Device and whose market field is empty or found in
                // PlatformInfo.MKT wins. For example, "X,,board.png" matches device X on any
                // market.
                for (int iIndex = 0; iIndex < DataCenter.List_Device_Image_Define.Count; iIndex++)
                {
                    string[] test = DataCenter.List_Device_Image_Define[iIndex].Split(',');
                    if (test[0].Equals(Device))
                    {
                        if (test[1] == "" || DataCenter.PlatformInfo.MKT.Contains(test[1]))
                        {
                            imageName = test[2];
                            break;
                        }
                    }
                }
                if (imageName != string.Empty)
                {
                    // The download and its waits run off the UI thread; all controls are touched
                    // only through the dispatcher.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        // Invoke waits for the UI thread, so loadingisRun reflects whether a
                        // loading overlay was already showing before this control started.
                        bool loadingisRun = (bool)Application.Current.Dispatcher.Invoke(new Func<bool>(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible) ? true : false));

                        // The overlay is started here only when nobody else had it running; the
                        // same flag later decides whether this control stops it again.
                        if (!loadingisRun)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                                MainData.main_window.story.Begin();
                            }));
                        }
                        // When either LCID equals 2052 or the home region is "CN", the first host
                        // is used; otherwise the second. The picture name is appended to either
                        // address.
                        if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                        {
                            DownloadUrl = " https://update-cn.vendor.example/images/product_pic/MB/" + imageName;
                        }
                        else
                        {
                            DownloadUrl = " https://update.vendor.example/images/product_pic/MB/" + imageName;
                        }
                        SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Vendor Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                        SaveName = imageName;
                        // A file saved by an earlier run is reused as is, with no new download.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            // Up to three download attempts with 100 ms between failures. After a
                            // reported success, the loop waits up to 3 × 100 ms for the file to
                            // show up on disk, then stops retrying whether or not it appeared.
                            for (int i = 0; i < 3; i++)
                            {
                                if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                                {
                                    MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                    for (int j = 0; j < 3; j++)
                                    {
                                        if (File.Exists(SavePath + SaveName))
                                        {
                                            break;
                                        }
                                        System.Threading.Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1));
                                    }
                                    break;
                                }
                                else
                                {
                                    MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                                }
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                        // Back on the UI thread: the saved file is tried first, and the second
                        // check below covers both a missing file and one deleted after a failed
                        // decode.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (File.Exists(SavePath + SaveName))
                            {
                                try
                                {
                                    BitmapImage bi = new BitmapImage();
                                    bi.BeginInit();
                                    // OnLoad decodes the whole file during EndInit and releases it
                                    // afterwards, which lets the catch block delete a bad file.
                                    bi.CacheOption = BitmapCacheOption.OnLoad;
                                    bi.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                    bi.EndInit();
                                    bg.Source = bi;
                                    // The zones are shown only when the real board picture loaded.
                                    // An exception here removes the file, so it is fetched
                                    // again, and shows the fallback picture.
                                    ShowAnimation();
                                }
                                catch (Exception ex)
                                {
                                    MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                    try { File.Delete(SavePath + SaveName); } catch { }
                                }
                            }
                            // Reached when no file was ever saved or the decode above failed and
                            // removed it; the built-in picture is then shown with the zones
                            // hidden.
                            if (!File.Exists(SavePath + SaveName))
                            {
                                try
                                {
                                    BitmapImage bi = new BitmapImage();
                                    bi.BeginInit();
                                    bi.CacheOption = BitmapCacheOption.OnLoad;
                                    bi.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                    bi.EndInit();
                                    bg.Source = bi;
                                    HiddenAnimation();
                                }
                                catch
                                {
                                }
                            }
                            // Stops the overlay only if this control started it, so an overlay
                            // begun by other code keeps running.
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
                    // No definition matched this device, so no download is tried and the built-in
                    // picture is shown at once.
                    try
                    {
                        BitmapImage bi = new BitmapImage();
                        bi.BeginInit();
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                        bi.EndInit();
                        bg.Source = bi;
                        HiddenAnimation();
                    }
                    catch
                    {
                    }
                }
            }
            // Rect1..Rect5 pair with PCH, JRGB1, JRGB2, JRAINBOW1, JRAINBOW2 at indices 0..4.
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

            for (int index = 0; index < listRadio.Count; index++)
            {
                // The Tag holds the list index as text; the mouse handlers turn it back into the
                // index they store in MainData.
                listRadio[index].Tag = index.ToString();
                listRadio[index].MouseEnter += UC_Panel_7C79_1_Z490_MouseEnter;
                listRadio[index].MouseLeave += UC_Panel_7C79_1_Z490_MouseLeave;
                listRadio[index].Checked += UC_Panel_7C79_1_Z490_Checked;
            }
        }
        /// <summary>
        /// Maps the radio name to the same 0..4 index that the Tag holds, stores it in
        /// MainData.iCheckedCallBackIndex and runs CheckedCallback. A radio with any other name
        /// does nothing.
        /// </summary>
        private void UC_Panel_7C79_1_Z490_Checked(object sender, RoutedEventArgs e)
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
                default:
                    break;
            }
        }
        /// <summary>
        /// Converts the Tag back to the radio's index (for example "2" for JRGB2) and stores it
        /// before calling MouseLeaveCallback, so code reached from the callback can read it.
        /// </summary>
        private void UC_Panel_7C79_1_Z490_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }
        private void UC_Panel_7C79_1_Z490_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// Previews style number In_StyleIndex with the color in In_ColorValue (red, green, blue in
        /// elements 0..2) on zone In_Area (0 PCH, 1 JRGB_1, 2 JRGB_2) or on all zones when
        /// In_AllArea is true. In_StyleIndex must lie inside ItemStylesName, and In_ColorValue
        /// needs at least three elements.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Nothing is previewed until the downloaded board picture exists; with the built-in
            // picture the zones are hidden anyway.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }
            // Only zones 0 to 2 have shapes here, so JRAINBOW1 and JRAINBOW2 (indices 3 and 4) are
            // ignored.
            if (In_Area > 2)//Style Panel 最多三區
                return;
            // Pure black means off: alpha 0 makes every fill transparent. Any other color gets
            // alpha 0xFF on the JRGB masks and 0xCC on the PCH fill; for example {255, 0, 0} gives
            // red at alpha 0xFF and 0xCC.
            byte alpha_color = 0xFF, alpha_black = 0xCC;
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
            {
                alpha_color = 0x00;
                alpha_black = 0x00;
            }
            Animation.Visibility = Visibility.Hidden;
            // The animation layer is hidden first; only the whole-board animation branch further
            // down shows it again.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0) //Animations Style
            {
                System.Threading.Thread.Sleep(SleepTime);

                // The listed animations keep the colors in their own resources. Meteor, Stack,
                // Energy and Marquee get the chosen color tinted into their PCH shape and both
                // JRGB masks before the storyboard starts.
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
                            _79_PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(alpha_black, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _79_JRGB_2_Mask.Fill = new SolidColorBrush(Color.FromArgb(alpha_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _79_JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(alpha_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            _79_PCH_Energy_Mask.Fill = new SolidColorBrush(Color.FromArgb(alpha_black, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _79_JRGB_2_Mask.Fill = new SolidColorBrush(Color.FromArgb(alpha_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _79_JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(alpha_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            _79_PCH_Marquee.Fill = new SolidColorBrush(Color.FromArgb(alpha_black, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _79_JRGB_2_Mask.Fill = new SolidColorBrush(Color.FromArgb(alpha_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            _79_JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(alpha_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        default:
                            break;
                    }

                }
                // Lighting runs one storyboard per zone, named after the style plus "_" and the
                // zone number; for zone 1 that is "Animations_Lighting_1".
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // A whole-board animation was running: stop every storyboard and put all zones
                    // back to the red Animation_NoAnimation style before per-zone Lighting starts.
                    if (Animations == true)
                    {
                        for (int index = 0; index < Array_Storyboard.Length; index++)
                        {
                            if (Array_Storyboard[index] != null)
                                Array_Storyboard[index].Stop();
                        }
                        _79_PCH_BasicStyle.Tag = "Stop";
                        _79_JRGB_2_BasicStyle.Tag = "Stop";
                        _79_JRGB_1_BasicStyle.Tag = "Stop";
                        _79_PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        _79_JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        _79_JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        _79_PCH_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        _79_JRGB_2_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        _79_JRGB_1_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        _79_PCH_BasicStyle.Tag = "Start";
                        _79_JRGB_2_BasicStyle.Tag = "Start";
                        _79_JRGB_1_BasicStyle.Tag = "Start";
                        Animations = false;
                    }
                    // All three slots are refilled and started; a slot whose resource is missing
                    // becomes null and is skipped.
                    if (In_AllArea == true)
                    {
                        for (int index = 0; index < Array_Storyboard.Length; index++)
                        {
                            Array_Storyboard[index] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + index.ToString()) as Storyboard;
                            if (Array_Storyboard[index] != null)
                                Array_Storyboard[index].Begin();
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // The Tag of the affected zone goes to "Stop" before its storyboard
                        // starts, and it is not set back to "Start" in this branch.
                        switch (In_Area)
                        {
                            case 0:
                                _79_PCH_BasicStyle.Tag = "Stop";
                                break;
                            case 1:
                                _79_JRGB_1_BasicStyle.Tag = "Stop";
                                break;
                            case 2:
                                _79_JRGB_2_BasicStyle.Tag = "Stop";
                                break;

                        }
                        // Only this zone's slot is replaced, so the other zones keep whatever
                        // storyboards they were running.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Begin();
                    }

                }
                else if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    // Uses the per-zone Rainbow storyboards "Animations_Rainbow_0" to "_2" on all
                    // three slots.
                    for (int index = 0; index < Array_Storyboard.Length; index++)
                    {
                        Array_Storyboard[index] = TryFindResource("Animations_Rainbow" + "_" + index.ToString()) as Storyboard;
                        if (Array_Storyboard[index] != null)
                            Array_Storyboard[index].Begin();
                    }
                }
                else //Animations other than Lighting
                {
                    // Whole-board animations replace all per-zone effects: every slot is stopped,
                    // and one storyboard named exactly like the style goes into slot 0 on the now
                    // visible animation layer. Animations is set so the next call resets the zones
                    // first.
                    Animations = true;
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }
                    System.Threading.Thread.Sleep(SleepTime);
                    Animation.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                }
            }
            else //Honeycomb Style
            {
                // Non-"Animations" names are looked up as a Style, which is applied to the zone
                // shapes in place of a storyboard.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // Same reset as in the Lighting branch: leaving a whole-board animation first
                // returns all three zones to the red no-animation style.
                if (Animations ==true)
                {
                    for (int index = 0; index < Array_Storyboard.Length; index++)
                    {
                        if (Array_Storyboard[index] != null)
                            Array_Storyboard[index].Stop();
                    }
                    _79_PCH_BasicStyle.Tag = "Stop";
                    _79_JRGB_2_BasicStyle.Tag = "Stop";
                    _79_JRGB_1_BasicStyle.Tag = "Stop";

                    _79_PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    _79_JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    _79_JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    _79_PCH_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    _79_JRGB_2_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    _79_JRGB_1_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    _79_PCH_BasicStyle.Tag = "Start";
                    _79_JRGB_2_BasicStyle.Tag = "Start";
                    _79_JRGB_1_BasicStyle.Tag = "Start";
                    Animations = false;
                }
                // Music styles always cover all three zones whatever In_AllArea was, and they set
                // Animations so the next call resets the zones first.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                // Order per zone: Tag "Stop", pause, new Fill, new Style, Tag "Start". The Tag
                // only returns to "Start" when a Style was found.
                if (In_AllArea == true)
                {
                    for (int index = 0; index < Array_Storyboard.Length; index++)
                    {
                        if (Array_Storyboard[index] != null)
                            Array_Storyboard[index].Stop();
                    }
                    _79_PCH_BasicStyle.Tag = "Stop";
                    _79_JRGB_2_BasicStyle.Tag = "Stop";
                    _79_JRGB_1_BasicStyle.Tag = "Stop";
                    // Every storyboard is stopped before the new fill and style go onto all three
                    // zones.
                    System.Threading.Thread.Sleep(SleepTime);
                    _79_PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    _79_JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    _79_JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        _79_PCH_BasicStyle.Style = StyleResource;
                        _79_JRGB_2_BasicStyle.Style = StyleResource;
                        _79_JRGB_1_BasicStyle.Style = StyleResource;
                        _79_PCH_BasicStyle.Tag = "Start";
                        _79_JRGB_2_BasicStyle.Tag = "Start";
                        _79_JRGB_1_BasicStyle.Tag = "Start";
                    }
                }
                else
                {
                    // A single zone: only that zone's storyboard is stopped, then it gets the new
                    // color and, when found, the new style between "Stop" and "Start" tags.
                    if (In_Area > -1)
                    {
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Stop();
                        switch (In_Area)
                        {
                            case 0:
                                _79_PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    _79_PCH_BasicStyle.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    _79_PCH_BasicStyle.Style = StyleResource;
                                    _79_PCH_BasicStyle.Tag = "Start";
                                }
                                break;
                            case 1:
                                _79_JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    _79_JRGB_1_BasicStyle.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    _79_JRGB_1_BasicStyle.Style = StyleResource;
                                    _79_JRGB_1_BasicStyle.Tag = "Start";
                                }
                                break;
                            case 2:
                                _79_JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    _79_JRGB_2_BasicStyle.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    _79_JRGB_2_BasicStyle.Style = StyleResource;
                                    _79_JRGB_2_BasicStyle.Tag = "Start";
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
