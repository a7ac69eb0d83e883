/*
 * Loads a board picture for the given device and draws hover, selection and lighting-effect
 * overlays on top of it. The constructor finds an image name in the device image table and
 * downloads the file if it is not cached. It then shows that picture with its effect overlays, or
 * a bundled picture with the overlays hidden. The five radio buttons report hover and check
 * through shared MainData indexes and callbacks set from outside. SetMouseEnterStyle,
 * SetMouseLeaveStyle and SetCheckedStyle read those same indexes back, so they act on whatever the
 * last event stored. SetStyleEffect maps a style index to a named resource and either starts
 * storyboards or gives the three area paths a colour and style. The Animations flag and the
 * storyboard slots carry state from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Linq;
using System.Windows;
using CS_CommonAPI;
using System.IO;
using System.Threading.Tasks;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B12_1_Z390.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B12_1_Z390 : UserControl
    {
        /// <summary>
        /// True once the area paths have been taken over by a storyboard or a music style. The next
        /// static or Lighting style checks it and first resets the three paths to opaque red with
        /// the Animation_NoAnimation style, then clears it.
        /// </summary>
        private bool Animations;
        /// <summary>
        /// Style found for the latest non-"Animations" style name, or null when no resource has
        /// that key; it is applied to the area paths in SetStyleEffect.
        /// </summary>
        private System.Windows.Style StyleResource;
        /// <summary>
        /// The three callbacks are invoked by the radio handlers with no null check, so they must
        /// be assigned before any radio is hovered or checked, since invoking a null delegate
        /// throws.
        /// </summary>
        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;
        private Func<object> checked_Callback;

        /// <summary>
        /// Used when only the bundled fallback picture is shown: every effect canvas, the three
        /// area paths and the Radio element are hidden, so no overlay is drawn over a picture it
        /// was not made for.
        /// </summary>
        private void HiddenAnimation()
        {
            Rainbow.Visibility = Visibility.Hidden;
            Meteor.Visibility = Visibility.Hidden;
            Stack.Visibility = Visibility.Hidden;
            Planetary.Visibility = Visibility.Hidden;
            Double_Meteor.Visibility = Visibility.Hidden;
            Energy.Visibility = Visibility.Hidden;
            Blink.Visibility = Visibility.Hidden;
            Clock.Visibility = Visibility.Hidden;
            Color_Pulse.Visibility = Visibility.Hidden;
            Color_Shift.Visibility = Visibility.Hidden;
            Color_Wave.Visibility = Visibility.Hidden;
            Marquee.Visibility = Visibility.Hidden;
            Rainbow_Wave.Visibility = Visibility.Hidden;
            Visor.Visibility = Visibility.Hidden;
            Rainbow_Flashing.Visibility = Visibility.Hidden;
            Path_IO_Cover.Visibility = Visibility.Hidden;
            Path_JRGB1.Visibility = Visibility.Hidden;
            Path_JRGB2.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Used after the downloaded picture loads: makes every overlay visible at once;
        /// SetStyleEffect later hides all but the one the chosen style needs.
        /// </summary>
        private void ShowAnimation()
        {
            Rainbow.Visibility = Visibility.Visible;
            Meteor.Visibility = Visibility.Visible;
            Stack.Visibility = Visibility.Visible;
            Planetary.Visibility = Visibility.Visible;
            Double_Meteor.Visibility = Visibility.Visible;
            Energy.Visibility = Visibility.Visible;
            Blink.Visibility = Visibility.Visible;
            Clock.Visibility = Visibility.Visible;
            Color_Pulse.Visibility = Visibility.Visible;
            Color_Shift.Visibility = Visibility.Visible;
            Color_Wave.Visibility = Visibility.Visible;
            Marquee.Visibility = Visibility.Visible;
            Rainbow_Wave.Visibility = Visibility.Visible;
            Visor.Visibility = Visibility.Visible;
            Rainbow_Flashing.Visibility = Visibility.Visible;
            Path_IO_Cover.Visibility = Visibility.Visible;
            Path_JRGB1.Visibility = Visibility.Visible;
            Path_JRGB2.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// One storyboard slot per area: index 0 IO cover, 1 JRGB1, 2 JRGB2, matching In_Area in
        /// SetStyleEffect. Whole-board animations use slot 0 only.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// Highlight rectangles, index-aligned with listRadio: entry i is the overlay for radio i,
        /// and entry 4 is shared by all indexes 4 to 7.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Pause in milliseconds between stopping an area's old effect and applying the new fill or
        /// style.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Style index to resource key. Names starting with "Animations" are storyboard or canvas
        /// effects; the others are Style keys. Several indexes share one key, for example 11, 12
        /// and 14 all map to Animation_MusicPOP, and 29 repeats index 1.
        /// </summary>
        private string[] ItemStylesName = new string[] {
            "Animation_Off", //0
            "Animations_ColorRing", //1
            "Animations_Meteor", //2
            "Animations_Stack", //3
            "Animation_Breathing", //4
            "Animation_Flashing", //5
            "Animation_Doubleflashing", //6
            "Animation_NoAnimation", //7
            "Animations_Lighting", //8
            "Animation_CPUTemp", //9
            "Animation_Random", //10
            "Animation_MusicPOP", //11
            "Animation_MusicPOP", //12
            "Animation_Music", //13
            "Animation_MusicPOP", //14
            "Animation_Music", //15
            "Animations_Planetary", //16
            "Animations_DoubleMeteor", //17
            "Animations_Energy", //18
            "Animations_JCORSAIR_Blink", //19
            "Animations_JCORSAIR_Clock", //20
            "Animations_JCORSAIR_ColorPulse", //21
            "Animations_JCORSAIR_ColorShift", //22
            "Animations_JCORSAIR_ColorWave", //23
            "Animations_JCORSAIR_Marquee", //24
            "Animations_JCORSAIR_RainbowWave", //25
            "Animations_JCORSAIR_Visor", //26
            "Animations_RainbowFlashing",//27
            "Animations_RainbowDoubleflashing",//28
            "Animations_ColorRing"};//29
        /// <summary>
        /// Filled in by the background task in the constructor; SetStyleEffect checks SavePath +
        /// SaveName and does nothing until a file exists there.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        /// <summary>
        /// Device must match the first comma field of an entry in
        /// DataCenter.List_Device_Image_Define. When none matches, the bundled picture is shown at
        /// once; otherwise picture loading runs on a background task and the constructor returns
        /// before it ends.
        /// </summary>
        public UC_Panel_7B12_1_Z390(string Device)
        {
            InitializeComponent();
            string imageName = string.Empty;
            // Each entry is "device,marketing-filter,image". The first entry whose device matches
            // and whose filter is empty or is contained in PlatformInfo.MKT wins. For example
            // "X,,a.png" matches any platform, while "X,B1,b.png" matches only when MKT contains
            // "B1".
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] temp = DataCenter.List_Device_Image_Define[i].Split(',');
                if (temp[0].Equals(Device))
                {
                    if (temp[1] == "" || DataCenter.PlatformInfo.MKT.Contains(temp[1]))
                    {
                        imageName = temp[2];
                        break;
                    }
                }
            }
            if (imageName != string.Empty)
            {
                // Runs off the UI thread so the download does not block it. Every change to
                // controls is marshalled back through the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // This reads a dependency property of the main window on the UI thread. The
                    // result decides whether this panel owns the loading overlay. If another
                    // caller already showed it, this panel neither starts nor stops it.
                    bool loadingisRun = System.Windows.Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                                MainData.main_window.story.Begin();
                            })
                        );
                    }
                    // The download host is picked from the OS or display LCID (2052) or a home
                    // region of "CN"; any other setting uses the second host.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052
                       || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = @" https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = @" https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    }
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // A file already saved under this name is reused and never downloaded again,
                    // so a cached picture stays in use until it is deleted.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // The download result is only logged. Whether it succeeded or failed, the
                        // UI step below decides from whether the file exists.
                        var download = CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName);
                        if (download)
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }
                    // Queued on the UI thread because the image source and overlay visibility are
                    // dependency properties owned by that thread.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            if (File.Exists(SavePath + SaveName))
                            {
                                try
                                {
                                    BitmapImage tempSE_BM = new BitmapImage();
                                    tempSE_BM.BeginInit();
                                    // OnLoad reads the whole picture during EndInit and releases
                                    // the file, so the cached file is not held open and can still
                                    // be deleted below.
                                    tempSE_BM.CacheOption = BitmapCacheOption.OnLoad;
                                    tempSE_BM.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                    tempSE_BM.EndInit();
                                    bg.Source = tempSE_BM;
                                    ShowAnimation();
                                }
                                catch
                                {
                                    // A file that exists but cannot be decoded is deleted, so the
                                    // check just below sees it as missing and shows the fallback,
                                    // and the next construction downloads it again.
                                    try { File.Delete(SavePath + SaveName); } catch { }
                                }
                            }
                            // Checked again rather than with else, so the decode-failure case
                            // above also falls through to the bundled picture.
                            if (!File.Exists(SavePath + SaveName))
                            {
                                try
                                {
                                    BitmapImage tempSE_BM = new BitmapImage();
                                    tempSE_BM.BeginInit();
                                    tempSE_BM.CacheOption = BitmapCacheOption.OnLoad;
                                    tempSE_BM.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                    tempSE_BM.EndInit();
                                    bg.Source = tempSE_BM;
                                    HiddenAnimation();
                                }
                                catch
                                {
                                }
                            }
                            // Hides the loading overlay only when this panel showed it, so a
                            // loading overlay started elsewhere keeps running.
                            if (!loadingisRun)
                            {
                                MainData.main_window.story.Stop();
                                MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                            }
                        }
                    ));
                });
            }
            else
            {
                // No device entry matched, so the bundled picture is shown without any download
                // and the effect overlays are hidden.
                try
                {
                    BitmapImage tempSE_BM = new BitmapImage();
                    tempSE_BM.BeginInit();
                    tempSE_BM.CacheOption = BitmapCacheOption.OnLoad;
                    tempSE_BM.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    tempSE_BM.EndInit();
                    bg.Source = tempSE_BM;
                    HiddenAnimation();
                }
                catch
                {
                }
            }
            // The order here fixes the index every other method relies on: 0 IO cover, 1 JRGB1, 2
            // JRGB2, 3 JRAINBOW, 4 JCORSAIR.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRadio.Add(IOCover);
            listRadio.Add(JRGB1);
            listRadio.Add(JRGB2);

            listRadio.Add(JRAINBOW);

            listRadio.Add(JCORSAIR);

            for (int i = 0; i < listRadio.Count; i++)
            {
                // The Tag holds the list index as text; the mouse handlers turn it back into a
                // number for the shared enter and leave indexes.
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7B12_1_Z390_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7B12_1_Z390_MouseLeave;
                listRadio[i].Checked += UC_Panel_7B12_1_Z390_Checked;
            }
        }

        /// <summary>
        /// Maps the checked radio's name to a shared index and notifies the owner. Checked is
        /// raised only on a change to true, so clicking a radio that is already checked does
        /// nothing here.
        /// </summary>
        private void UC_Panel_7B12_1_Z390_Checked(object sender, System.Windows.RoutedEventArgs e)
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
                case "JRGB2":
                    MainData.iCheckedCallBackIndex = 2;
                    CheckedCallback();
                    break;
                case "JRAINBOW":
                    MainData.iCheckedCallBackIndex = 3;
                    CheckedCallback();
                    break;
                case "JCORSAIR":
                    // Here the shared index moves unless it is 5 to 7. Such an index,
                    // perhaps set by another panel, is left unchanged.
                    if (MainData.iCheckedCallBackIndex <= 4 || MainData.iCheckedCallBackIndex > 7)
                    {
                        MainData.iCheckedCallBackIndex = 4;
                        CheckedCallback();
                    }
                    break;
                default:
                    // Only reached for a radio whose name is not listed; the index is set but no
                    // callback is invoked.
                    MainData.iCheckedCallBackIndex = 4;
                    break;
            }
        }

        private void UC_Panel_7B12_1_Z390_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Stores 0 to 4 from the Tag, so SetMouseLeaveStyle can find the matching rectangle
            // and radio.
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        private void UC_Panel_7B12_1_Z390_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// Indexes above 7 are ignored. 0 to 3 highlight their own rectangle, and 4 to 7 all share
        /// rectangle 4; for example index 6 sets Rect5 to 0.2 opacity.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 7) return;
            if (MainData.iEnterCallBackIndex < 4)
            {
                listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
            }
            else
            {
                listRest[4].Opacity = 0.2;
            }
        }

        /// <summary>
        /// Restores the hover highlight to 0.1 when the radio is still checked and to 0.0 when it
        /// is not, using the same 4-to-7 folding as SetMouseEnterStyle.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 7) return;
            if (MainData.iLeaveCallBackIndex < 4)
            {
                if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
                {
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                }
                else
                {
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0.0;
                }
            }
            else
            {
                if (listRadio[4].IsChecked.Value)
                {
                    listRest[4].Opacity = 0.1;
                }
                else
                {
                    listRest[4].Opacity = 0.0;
                }
            }
        }

        /// <summary>
        /// Checking a radio that was unchecked raises Checked, which runs the handler above and can
        /// invoke CheckedCallback again. For indexes 5 to 7 the JCORSAIR handler leaves the index
        /// alone and skips the callback.
        /// </summary>
        public void SetCheckedStyle()
        {
            // Any index above 7 means none of this panel's areas is selected, so every highlight
            // is cleared and every radio is unchecked.
            if (MainData.iCheckedCallBackIndex > 7)
            {
                ClearAllRect();
            }
            else
            {
                if (MainData.iCheckedCallBackIndex < 4)
                {
                    listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
                }
                else
                {
                    listRadio[4].IsChecked = true;
                }
                // All highlights go to 0.0 even for the chosen radio, so a selected area shows no
                // overlay until the mouse leaves it and SetMouseLeaveStyle sets 0.1.
                foreach (Rectangle item in listRest)
                {
                    item.Opacity = 0.0;
                }
            }
        }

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
        /// Setting IsChecked to false raises Unchecked, not Checked, so clearing does not start the
        /// check callbacks.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Rectangle item in listRest)
            {
                item.Opacity = 0.0;
            }
            foreach (RadioButton item in listRadio)
            {
                item.IsChecked = false;
            }
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes (red, green, blue), and In_StyleIndex must
        /// lie in 0 to 29 to index ItemStylesName. In_Area picks a storyboard slot and path (0 to
        /// 2) or none (-1). In_AllArea applies the effect to all three paths.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // With only the bundled fallback picture shown, no effect is drawn at all.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }
            // Area 6 with style 14 (Animation_MusicPOP) is turned into style 29
            // (Animations_ColorRing). That is the only way an area above 2 gets past the next
            // check.
            if (In_Area == 6 && In_StyleIndex == 14)
            {
                In_StyleIndex = 29;
            }
            // For example area 3 with style 4 returns here, while area 6 with style 14 has already
            // become style 29 and goes on. Because of this check, In_Area is at most 2 in every
            // branch below that indexes Array_Storyboard with it.
            if (In_Area > 2 && In_StyleIndex != 29) //只支援主機板 IO, JRGB1, JRGB2 顏色
            {
                return;
            }
            byte tempA = 0xFF;
            // Pure black is drawn as fully transparent instead of as an opaque black fill: (0,0,0)
            // gives alpha 0, while (255,0,0) gives alpha 0xFF.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                tempA = 0x00;
            }

            // Every effect canvas is hidden and the three area paths shown before the new style
            // picks what to show, so only one effect is visible after each call.
            Rainbow.Visibility = Visibility.Hidden;
            Meteor.Visibility = Visibility.Hidden;
            Stack.Visibility = Visibility.Hidden;
            Planetary.Visibility = Visibility.Hidden;
            Double_Meteor.Visibility = Visibility.Hidden;
            Energy.Visibility = Visibility.Hidden;
            Blink.Visibility = Visibility.Hidden;
            Clock.Visibility = Visibility.Hidden;
            Color_Pulse.Visibility = Visibility.Hidden;
            Color_Shift.Visibility = Visibility.Hidden;
            Color_Wave.Visibility = Visibility.Hidden;
            Marquee.Visibility = Visibility.Hidden;
            Rainbow_Wave.Visibility = Visibility.Hidden;
            Visor.Visibility = Visibility.Hidden;
            Rainbow_Flashing.Visibility = Visibility.Hidden;
            Path_IO_Cover.Visibility = Visibility.Visible;
            Path_JRGB1.Visibility = Visibility.Visible;
            Path_JRGB2.Visibility = Visibility.Visible;

            // The prefix test tells storyboard effects from Style keys: "Animations_Meteor" starts
            // at 0, while "Animation_Off" lacks the "s" and goes to the else branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                // Shows the canvas for the chosen effect. Meteor, Stack, Energy and Marquee also
                // take the caller's colour, and both rainbow flashing variants share the same
                // canvas.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_ColorRing":
                        Rainbow.Visibility = Visibility.Visible;
                        break;
                    case "Animations_Planetary":
                        Planetary.Visibility = Visibility.Visible;
                        break;
                    case "Animations_DoubleMeteor":
                        Double_Meteor.Visibility = Visibility.Visible;
                        break;
                    case "Animations_JCORSAIR_Blink":
                        Blink.Visibility = Visibility.Visible;
                        break;
                    case "Animations_JCORSAIR_Clock":
                        Clock.Visibility = Visibility.Visible;
                        break;
                    case "Animations_JCORSAIR_ColorPulse":
                        Color_Pulse.Visibility = Visibility.Visible;
                        break;
                    case "Animations_JCORSAIR_ColorShift":
                        Color_Shift.Visibility = Visibility.Visible;
                        break;
                    case "Animations_JCORSAIR_ColorWave":
                        Color_Wave.Visibility = Visibility.Visible;
                        break;
                    case "Animations_JCORSAIR_RainbowWave":
                        Rainbow_Wave.Visibility = Visibility.Visible;
                        break;
                    case "Animations_JCORSAIR_Visor":
                        Visor.Visibility = Visibility.Visible;
                        break;
                    case "Animations_RainbowFlashing":
                        Rainbow_Flashing.Visibility = Visibility.Visible;
                        break;
                    case "Animations_RainbowDoubleflashing":
                        Rainbow_Flashing.Visibility = Visibility.Visible;
                        break;
                    case "Animations_Meteor":
                        Path1.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path2.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path3.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Meteor.Visibility = Visibility.Visible;
                        break;
                    case "Animations_Stack":
                        Path4.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path5.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path6.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Stack.Visibility = Visibility.Visible;
                        break;
                    case "Animations_Energy":
                        Planetary_Copy.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Energy.Visibility = Visibility.Visible;
                        break;
                    case "Animations_JCORSAIR_Marquee":
                        Path19.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path20.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path21.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee.Visibility = Visibility.Visible;
                        break;
                }

                // Lighting drives each area path with its own storyboard named "<style>_<slot>".
                // If the paths were taken over before, they are first reset to opaque red with the
                // no-animation style.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        Path_IO_Cover.Tag = "Stop";
                        Path_JRGB1.Tag = "Stop";
                        Path_JRGB2.Tag = "Stop";
                        Path_IO_Cover.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xff, 0x00, 0x00));
                        Path_JRGB1.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xff, 0x00, 0x00));
                        Path_JRGB2.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xff, 0x00, 0x00));
                        Path_IO_Cover.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                        Path_JRGB1.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                        Path_JRGB2.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                        Path_IO_Cover.Tag = "Start";
                        Path_JRGB1.Tag = "Start";
                        Path_JRGB2.Tag = "Start";
                        Animations = false;
                    }
                    // For Animations_Lighting this looks up Animations_Lighting_0, _1 and _2 and
                    // starts each one that exists. A missing key leaves null in its slot, and the
                    // stop loops skip null.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Only the chosen path's Tag is set to Stop, and only that slot is
                        // replaced. The storyboards in the other two slots keep running.
                        switch (In_Area)
                        {
                            case 0:
                                Path_IO_Cover.Tag = "Stop";
                                break;
                            case 1:
                                Path_JRGB1.Tag = "Stop";
                                break;
                            case 2:
                                Path_JRGB2.Tag = "Stop";
                                break;
                        }
                        Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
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
                        Array_Storyboard[i] = this.TryFindResource("Animations_Rainbow_" + i) as Storyboard;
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
                    // Set so that the next Lighting or Style-based call resets the three paths,
                    // which are hidden here while the whole-board storyboard in slot 0 runs.
                    Animations = true;
                    Path_IO_Cover.Visibility = Visibility.Hidden;
                    Path_JRGB1.Visibility = Visibility.Hidden;
                    Path_JRGB2.Visibility = Visibility.Hidden;
                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                // Looked up before the reset below; null when there is no Style with that key, in
                // which case the paths get the colour but keep their current style.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Style;

                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    Path_IO_Cover.Tag = "Stop";
                    Path_JRGB1.Tag = "Stop";
                    Path_JRGB2.Tag = "Stop";
                    Path_IO_Cover.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xff, 0x00, 0x00));
                    Path_JRGB1.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xff, 0x00, 0x00));
                    Path_JRGB2.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xff, 0x00, 0x00));
                    Path_IO_Cover.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                    Path_JRGB1.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                    Path_JRGB2.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                    Path_IO_Cover.Tag = "Start";
                    Path_JRGB1.Tag = "Start";
                    Path_JRGB2.Tag = "Start";
                    Animations = false;
                }

                // Music styles always cover all three paths, whatever In_AllArea was. Setting
                // Animations makes the next static style reset the paths first.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") ||
                   ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // Stops every slot, then recolours all three paths and applies the style to them.
                // Tags go to Start only when a style was found.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    Path_IO_Cover.Tag = "Stop";
                    Path_JRGB1.Tag = "Stop";
                    Path_JRGB2.Tag = "Stop";
                    Thread.Sleep(SleepTime);
                    Path_IO_Cover.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_JRGB1.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_JRGB2.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        Path_IO_Cover.Style = StyleResource;
                        Path_JRGB1.Style = StyleResource;
                        Path_JRGB2.Style = StyleResource;
                        Path_IO_Cover.Tag = "Start";
                        Path_JRGB1.Tag = "Start";
                        Path_JRGB2.Tag = "Start";
                    }
                }
                else
                {
                    // Only the chosen area's storyboard is stopped and its path restyled. For
                    // example style 4 on area 1 with (0,255,0) stops slot 1, fills Path_JRGB1
                    // opaque green and gives it the Animation_Breathing style.
                    if (In_Area > -1)
                    {
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Stop();
                        }
                        switch (In_Area)
                        {
                            case 0:
                                Path_IO_Cover.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path_IO_Cover.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path_IO_Cover.Style = StyleResource;
                                    Path_IO_Cover.Tag = "Start";
                                }
                                break;
                            case 1:
                                Path_JRGB1.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path_JRGB1.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path_JRGB1.Style = StyleResource;
                                    Path_JRGB1.Tag = "Start";
                                }
                                break;
                            case 2:
                                Path_JRGB2.Fill = new SolidColorBrush(Color.FromArgb(tempA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path_JRGB2.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path_JRGB2.Style = StyleResource;
                                    Path_JRGB2.Tag = "Start";
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
