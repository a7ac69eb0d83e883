/*
 * Shows a motherboard preview panel and lights its zones to match a chosen lighting style. The
 * constructor looks up the board image for the device and fetches it on a background task if it is
 * not already on disk. It then shows that image with the LED and animation layers, or a bundled
 * fallback image with those layers hidden. Nine radio buttons report hover and selection by
 * writing an index into shared MainData fields and then calling owner-supplied callbacks; the
 * public Set*Style methods read those same fields back. SetStyleEffect turns a style index into a
 * named XAML Style or Storyboard and recolours the zone paths. The Animations flag records when
 * storyboards must be torn down before a static style is applied.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using CS_CommonAPI;
using System.Threading;
using System.Linq;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Runtime.Remoting.Messaging;
using System.Management;
using System.Threading.Tasks;
using System.IO;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B16_1_B360.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B16_1_B360 : UserControl
    {
        /// <summary>
        /// True after a whole-panel storyboard or a music style has started. While it is true, the
        /// next Lighting or non-"Animations" style first stops every storyboard and resets the
        /// seven zone paths to opaque red with the "Animation_NoAnimation" style, then clears the
        /// flag.
        /// </summary>
        private bool Animations;
        /// <summary>
        /// Style found for the current non-"Animations" entry. When the lookup yields null, fills
        /// still change but the zone paths keep whatever Style they already had.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// The three callbacks are invoked without a null check, so a hover or selection raises
        /// NullReferenceException if its callback was never assigned.
        /// </summary>
        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;
        private Func<object> checked_Callback;

        /// <summary>
        /// Used whenever the fallback image is shown, so the LED, animation and radio layers never
        /// sit over a board picture they were not laid out for.
        /// </summary>
        private void HiddenAnimation()
        {
            LED.Visibility = Visibility.Hidden;
            Animation.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
        }

        private void ShowAnimation()
        {
            LED.Visibility = Visibility.Visible;
            Animation.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Seven storyboard slots, one per zone: slots 0 to 5 go with Path1 to Path6 and slot 6
        /// with Path_extend. Per-zone storyboards are looked up as "&lt;style&gt;_&lt;slot&gt;",
        /// while a single whole-panel storyboard always lives in slot 0.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[7];
        /// <summary>
        /// Highlight rectangles. Index i in this list is paired with index i in listRadio; the
        /// constructor's Add order fixes the pairing.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Milliseconds that the calling thread blocks between stopping a style and applying the
        /// next one.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Indexed by In_StyleIndex, valid indexes 0 to 27. Names starting with "Animations" are
        /// storyboard keys; the rest are Style keys. Several indexes repeat a name (11, 12 and 14
        /// are all "Animation_MusicPOP", 13 and 15 are "Animation_Music"), so those indexes give
        /// the same effect.
        /// </summary>
        private string[] ItemStylesName = new string[] {
                                                        "Animation_Off", "Animations_ColorRing", "Animations_Meteor", "Animations_Stack" , "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation",
                                                        "Animations_Lighting", "Animation_CPUTemp", "Animation_Random", "Animation_MusicPOP", "Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP", "Animation_Music" ,
                                                        "Animations_Planetary" , "Animations_DoubleMeteor" , "Animations_Energy" ,
                                                        "Animations_JCORSAIR_Blink", "Animations_JCORSAIR_Clock" , "Animations_JCORSAIR_ColorPulse" , "Animations_JCORSAIR_ColorShift" , "Animations_JCORSAIR_ColorWave", "Animations_JCORSAIR_Marquee","Animations_JCORSAIR_RainbowWave" , "Animations_JCORSAIR_Visor", "Animations_ColorRing"};

        /// <summary>
        /// Set on the constructor's background task and read later by SetStyleEffect. They stay
        /// unset when the device has no image entry.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
        /// <summary>
        /// Device is matched against the first comma field of each row in
        /// DataCenter.List_Device_Image_Define.
        /// </summary>
        public UC_Panel_7B16_1_B360(string Device)
        {
            InitializeComponent();

            string imageName = string.Empty;
            // Each row is "device,filter,image". The first row whose device matches and whose
            // filter is blank or contained in PlatformInfo.MKT wins. For example, a row
            // "DEV,,board.png" picks board.png on any platform.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                var item = DataCenter.List_Device_Image_Define[i].Split(',');
                if (item[0].Equals(Device))
                {
                    if (item[1] == "" || DataCenter.PlatformInfo.MKT.Contains(item[1]))
                    {
                        imageName = item[2];
                        break;
                    }
                }
            }

            if (imageName != string.Empty)
            {
                // Download and file I/O run off the UI thread; every UI access inside goes through
                // the Dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // Invoke blocks this task until the UI thread answers. If the loading overlay
                    // is already visible, something else owns it, and this task neither shows nor
                    // hides it.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                	// 中國的OS_LCID = 2052
                	if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")

                    {
                       // The host is chosen by region; the existing comment gives the locale test.
                       DownloadUrl = " https://updates-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://updates.example/autobios/product_pic/MB/" + imageName;
                    }

                    // SavePath ends in a backslash, so the SavePath + SaveName concatenation used
                    // by every existence check forms the full file path.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;

                    // A cached copy is reused; the download runs only when the file is missing.
                    // Both outcomes are logged through WriteErrLog.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }

                    // Queued back onto the UI thread after the download attempt, because the Image
                    // and the overlays are UI elements.
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                                bitmapImage.BeginInit();
                                // OnLoad makes WPF read the whole file into memory at EndInit
                                // rather than keeping it open. That lets the catch below delete a
                                // bad file.
                                bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bitmapImage.EndInit();
                                this.bg.Source = bitmapImage;

                                ShowAnimation();
                            }
                            catch
                            {
                                // A file that fails to decode is removed. The check that follows
                                // then falls through to the fallback image, and a later
                                // construction downloads it again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is deliberately not an else. It also catches the case where the
                        // file was just deleted by the decode failure above.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                System.Windows.Media.Imaging.BitmapImage b = new System.Windows.Media.Imaging.BitmapImage();
                                b.BeginInit();
                                b.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                                b.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                b.EndInit();
                                this.bg.Source = b;

                                HiddenAnimation();
                            }
                            catch
                            {
                            }
                         }

                        // Hides the overlay only if this task was the one that showed it.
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

                // No image entry for this device, so the fallback is loaded synchronously and
                // nothing is downloaded.
                try
                {
                    System.Windows.Media.Imaging.BitmapImage b = new System.Windows.Media.Imaging.BitmapImage();
                    b.BeginInit();
                    b.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    b.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    b.EndInit();
                    this.bg.Source = b;

                    HiddenAnimation();
                }
                catch
                {
                }

            }


            // The Add order defines each index: index 0 pairs Rect1 with PCHLEFT, and so on up to
            // index 8, which pairs Rect9 with JCORSAIR_STRIP.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);
            listRest.Add(Rect7);
            listRest.Add(Rect8);
            listRest.Add(Rect9);

            listRadio.Add(PCHLEFT);
            listRadio.Add(PCHRIGHT);
            listRadio.Add(BOTTOMRIGHT);
            listRadio.Add(TOPRIGHT);
            listRadio.Add(BOTTOMLEFT);
            listRadio.Add(TOPLEFT);
            listRadio.Add(JRGB);
            listRadio.Add(JRAINBOW);
            listRadio.Add(JCORSAIR_STRIP);

            // Tag stores the list index as a string; the enter and leave handlers convert it back
            // with Convert.ToInt32.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7B16_1_B360_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7B16_1_B360_MouseLeave;
                listRadio[i].Checked += UC_Panel_7B16_1_B360_Checked;
            }
        }

        /// <summary>
        /// Maps each button name to the same index it has in listRadio. The index is stored in
        /// MainData before the callback runs, so the callback sees this button.
        /// </summary>
        private void UC_Panel_7B16_1_B360_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton RadioButton = (RadioButton)sender;
            switch (RadioButton.Name)
            {
                case "PCHLEFT":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback.Invoke();
                    break;
                case "PCHRIGHT":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback.Invoke();
                    break;
                case "BOTTOMRIGHT":
                    MainData.iCheckedCallBackIndex = 2;
                    CheckedCallback.Invoke();
                    break;
                case "TOPRIGHT":
                    MainData.iCheckedCallBackIndex = 3;
                    CheckedCallback.Invoke();
                    break;
                case "BOTTOMLEFT":
                    MainData.iCheckedCallBackIndex = 4;
                    CheckedCallback.Invoke();
                    break;
                case "TOPLEFT":
                    MainData.iCheckedCallBackIndex = 5;
                    CheckedCallback.Invoke();
                    break;
                case "JRGB":
                    MainData.iCheckedCallBackIndex = 6;
                    CheckedCallback.Invoke();
                    break;
                case "JRAINBOW":
                    MainData.iCheckedCallBackIndex = 7;
                    CheckedCallback.Invoke();
                    break;
                case "JCORSAIR_STRIP":
                    // JCORSAIR_STRIP sets index 8 unless the current index is 9 to 11. Such an
                    // index already set elsewhere is kept, and the callback is then not
                    // invoked.
                    if (MainData.iCheckedCallBackIndex <= 8 || MainData.iCheckedCallBackIndex > 11)
                    {
                        MainData.iCheckedCallBackIndex = 8;
                        CheckedCallback.Invoke();
                    }
                    break;
                default:
                    // A name outside the nine subscribed buttons sets index 8 without invoking the
                    // callback.
                    MainData.iCheckedCallBackIndex = 8;
                    break;
            }
        }

        /// <summary>
        /// The index comes from Tag, not from Name, so it always equals the button's position in
        /// listRadio.
        /// </summary>
        private void UC_Panel_7B16_1_B360_MouseLeave(object sender, MouseEventArgs e)
        {
            RadioButton RadioButton = (RadioButton)sender;
            MainData.iLeaveCallBackIndex = Convert.ToInt32(RadioButton.Tag);
            MouseLeaveCallback.Invoke();
        }

        private void UC_Panel_7B16_1_B360_MouseEnter(object sender, MouseEventArgs e)
        {
            RadioButton RadioButton = (RadioButton)sender;
            MainData.iEnterCallBackIndex = Convert.ToInt32(RadioButton.Tag);
            MouseEnterCallback.Invoke();
        }

        /// <summary>
        /// Highlights the rectangle under the pointer at opacity 0.2. Indexes above 11 are ignored,
        /// and 8 to 11 all collapse onto rectangle 8; for example, index 10 dims listRest[8].
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 11)
                return;

            if (MainData.iEnterCallBackIndex >= 8)
            {
                listRest[8].Opacity = 0.2;
            }
            else
            {
                listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
            }
        }

        /// <summary>
        /// Restores the rectangle the pointer left: opacity 0.1 if its paired radio is checked,
        /// otherwise 0. The same 8-to-11 collapse as on enter applies.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 11)
                return;

            if (MainData.iLeaveCallBackIndex >= 8)
            {
                // IsChecked is a nullable bool and .Value is read directly, which relies on these
                // radios never being in the indeterminate state.
                if (listRadio[8].IsChecked.Value)
                {
                   listRest[8].Opacity = 0.1;
                }
                else
                {
                    listRest[8].Opacity = 0;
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
        /// Indexes above 11 clear every rectangle and radio. Otherwise the matching radio is
        /// checked and every rectangle is reset to 0, which also wipes any hover highlight.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex > 11)
            {
                ClearAllRect();
                return;
            }

            if (MainData.iCheckedCallBackIndex >= 8)
            {
                // Setting IsChecked to true on an unchecked radio raises Checked again. That
                // re-enters the Checked handler, which rewrites the index and invokes
                // CheckedCallback a second time. For radio 8, an index of 9 to 11 is left alone by
                // that handler's guard.
                listRadio[8].IsChecked = true;
            }
            else
            {
                listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            }

            foreach (Rectangle item in listRest)
            {
                item.Opacity = 0;
            }
        }

        #region CallBack
        /// <summary>
        /// Plain wrappers over the private callback fields; assigning one replaces any earlier
        /// callback rather than adding to it.
        /// </summary>
        public Func<object> MouseEnterCallback
        {
            set { mouse_enter_Callback = value; }
            get { return mouse_enter_Callback; }
        }

        public Func<object> MouseLeaveCallback
        {
            set { mouse_leave_Callback = value; }
            get { return mouse_leave_Callback; }
        }

        public Func<object> CheckedCallback
        {
            set { checked_Callback = value; }
            get { return checked_Callback; }
        }
        #endregion CallBack

        /// <summary>
        /// Only Checked is subscribed, not Unchecked, so clearing the radios here fires no
        /// callbacks.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Rectangle item in listRest)
            {
                item.Opacity = 0;
            }

            foreach (RadioButton item in listRadio)
            {
                item.IsChecked = false;
            }
        }

        /// <summary>
        /// In_AllArea applies the style to every zone; otherwise In_Area picks one zone from 0 to
        /// 6. In_StyleIndex indexes ItemStylesName. Only the first three bytes of In_ColorValue,
        /// read as red, green and blue, are used.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Without the downloaded board image only the fallback is shown, so no effect is
            // drawn.
            if (!File.Exists(SavePath + SaveName))
                return;

            // Area 10 with style 14 is remapped to index 27, "Animations_ColorRing". Index 27 is
            // the only style that lets an area above 6 through the next check.
            if (In_Area == 10 && In_StyleIndex == 14)
                In_StyleIndex = 27;

            if (In_Area > 6 && In_StyleIndex != 27)
                return;

            // Pure black (0,0,0) is drawn fully transparent instead of as a black fill; any other
            // colour is opaque.
            byte alpha = 255;
            if ((In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0))
                alpha = 0;

            // The four listed styles draw on the Animation layer and hide the LED layer; every
            // other style does the reverse.
            switch (ItemStylesName[In_StyleIndex])
            {
                case "Animations_Stack":
                case "Animations_Planetary":
                case "Animations_DoubleMeteor":
                case "Animations_Energy":
                    Animation.Visibility = Visibility.Visible;
                    LED.Visibility = Visibility.Hidden;
                    break;
                default:
                    Animation.Visibility = Visibility.Hidden;
                    LED.Visibility = Visibility.Visible;
                    break;
            }

            // Only names beginning with "Animations" take the storyboard path. The singular
            // "Animation_" names go to the Style branch further down.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                // Of the names actually in ItemStylesName, this lets through only Meteor (2),
                // Stack (3), Energy (18) and the Marquee entry (24). Those are recoloured before
                // their storyboard starts.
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
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_Default")
                    )
                {
                    // Stack and Energy colour their own path sets. Meteor and Marquee fall to the
                    // default and colour the six zone paths, Path_extend and the shared marquee
                    // path.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Stack":
                            rPath1.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            rPath2.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            rPath3.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB1.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            rPath9.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB5.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        default:
                            Path1.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path2.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path3.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path4.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path5.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path6.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path_extend.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path_marquee_colorwave_visor_doublemeteor_planetary.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                }

                // Lighting is played as one storyboard per zone, keyed "Animations_Lighting_0" to
                // "Animations_Lighting_6".
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")
          || ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // A whole-panel storyboard or music style was running, so it is torn down
                    // first. Every slot is stopped, the paths are filled opaque red and given the
                    // no-animation style, and Tag is set to "Stop" before the style swap and
                    // "Start" after it.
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
                        Path5.Tag = "Stop";
                        Path6.Tag = "Stop";
                        Path_extend.Tag = "Stop";

                        Path1.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                        Path2.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                        Path3.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                        Path4.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                        Path5.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                        Path6.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                        Path_extend.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));

                        Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path4.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path5.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path6.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_extend.Style = TryFindResource("Animation_NoAnimation") as Style;

                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Path5.Tag = "Start";
                        Path6.Tag = "Start";
                        Path_extend.Tag = "Start";

                        Animations = false;
                    }

                    // A key with no Storyboard resource leaves that slot null, and the slot is
                    // skipped when storyboards are stopped later.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + (i).ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Area n maps to Path(n+1), and area 6 maps to Path_extend. Only that
                        // path's Tag is set to "Stop"; this branch does not set it back to
                        // "Start".
                        switch (In_Area)
                        {
                            case 0:
                                Path1.Tag = "Stop";
                                break;
                            case 1:
                                Path2.Tag = "Stop";
                                break;
                            case 3:
                                Path4.Tag = "Stop";
                                break;
                            case 2:
                                Path3.Tag = "Stop";
                                break;
                            case 4:
                                Path5.Tag = "Stop";
                                break;
                            case 5:
                                Path6.Tag = "Stop";
                                break;
                            case 6:
                                Path_extend.Tag = "Stop";
                                break;
                            default:
                                break;
                        }

                        // Only this zone's slot is replaced, so storyboards started earlier in
                        // other zones keep running.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + (In_Area).ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Begin();
                    }
                }
                else
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource("Animations_Rainbow" + "_" + (i).ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }

                        return;
                    }

                    // The storyboards still in the slots are stopped before slot 0 is replaced.
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }
                    // Set here so the next Lighting or Style-based call knows it must tear this
                    // storyboard down.
                    Animations = true;
                    // The key is the bare style name with no slot suffix; for example, index 2
                    // looks up "Animations_Meteor".
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // Looked up before the tear-down below, so a null result still lets the old
                // storyboards be stopped.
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
                    Path5.Tag = "Stop";
                    Path6.Tag = "Stop";
                    Path_extend.Tag = "Stop";

                    Path1.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                    Path2.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                    Path3.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                    Path4.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                    Path5.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                    Path6.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                    Path_extend.Fill = (Brush)new SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));

                    Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path4.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path5.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path6.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path_extend.Style = TryFindResource("Animation_NoAnimation") as Style;

                    Path1.Tag = "Start";
                    Path2.Tag = "Start";
                    Path3.Tag = "Start";
                    Path4.Tag = "Start";
                    Path5.Tag = "Start";
                    Path6.Tag = "Start";
                    Path_extend.Tag = "Start";

                    Animations = false;
                }

                // Music styles always cover the whole panel. They also set Animations, so the next
                // call resets the paths before applying anything else.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music")
                    || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // Every slot is stopped, including per-zone Lighting storyboards, and all seven
                // Tags are set to "Stop" before the new fill and Style are applied.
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
                    Path5.Tag = "Stop";
                    Path6.Tag = "Stop";
                    Path_extend.Tag = "Stop";

                    // Blocks the calling thread between stopping the old style and applying the
                    // new one.
                    Thread.Sleep(SleepTime);

                    Path1.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path5.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path6.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_extend.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // If no Style resource was found, the paths take the new colour but keep their
                    // old Style, and their Tag stays "Stop".
                    if (StyleResource != null)
                    {
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        Path3.Style = StyleResource;
                        Path4.Style = StyleResource;
                        Path5.Style = StyleResource;
                        Path6.Style = StyleResource;
                        Path_extend.Style = StyleResource;
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Path5.Tag = "Start";
                        Path6.Tag = "Start";
                        Path_extend.Tag = "Start";
                    }
                }
                else if (In_Area > -1)
                {
                    // Only this zone's storyboard is stopped; the other zones are left running.
                    if (Array_Storyboard[In_Area] != null)
                        Array_Storyboard[In_Area].Stop();

                    // Cases run 0, 1, 3, 2, but the mapping is the same as above: area n goes to
                    // Path(n+1), and area 6 goes to Path_extend. Each path is recoloured and its
                    // Tag moves from "Stop" to "Start" around the style swap.
                    switch (In_Area)
                    {
                        case 0:
                            Path1.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path1.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path1.Style = StyleResource;
                                Path1.Tag = "Start";
                            }
                            break;
                        case 1:
                            Path2.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path2.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path2.Style = StyleResource;
                                Path2.Tag = "Start";
                            }
                            break;
                        case 3:
                            Path4.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path4.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path4.Style = StyleResource;
                                Path4.Tag = "Start";
                            }
                            break;
                        case 2:
                            Path3.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path3.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path3.Style = StyleResource;
                                Path3.Tag = "Start";
                            }
                            break;
                        case 4:
                            Path5.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path5.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path5.Style = StyleResource;
                                Path5.Tag = "Start";
                            }
                            break;
                        case 5:
                            Path6.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path6.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path6.Style = StyleResource;
                                Path6.Tag = "Start";
                            }
                            break;
                        case 6:
                            Path_extend.Fill = (Brush)new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path_extend.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path_extend.Style = StyleResource;
                                Path_extend.Tag = "Start";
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
