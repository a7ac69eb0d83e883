/*
 * Shows a motherboard picture for the given device with clickable lighting zones, and previews
 * lighting effects on it. The constructor finds the picture name for the device, downloads and
 * caches the file on a background task, then loads it on the UI dispatcher. If there is no
 * picture, it falls back to a built-in one with the effect layers hidden. Five radio buttons each
 * pair by index with a highlight rectangle; their events write that index into shared MainData
 * fields and then call host-supplied callbacks, which are expected to call SetMouseEnterStyle,
 * SetMouseLeaveStyle or SetCheckedStyle, and these read the same fields. SetStyleEffect maps a
 * style index to a resource name and either plays storyboards or applies a Style and fill to up to
 * three zones, using the Animations flag to undo a running storyboard effect before a basic style
 * is applied.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7C91_2_B550 : UserControl
    {
        /// <summary>
        /// Set when a storyboard effect or a music style has been started. The next basic-style or
        /// Lighting call sees it, stops every storyboard, resets the three zones to the
        /// Animation_NoAnimation style with an opaque red fill, and clears it.
        /// </summary>
        private bool Animations;
        /// <summary>
        /// One storyboard slot per zone: 0 for PCH, 1 for JRGB_1, 2 for JRGB_2. In_Area indexes it
        /// directly, so it must stay within 0–2. A slot keeps its last storyboard even after it is
        /// stopped, so later calls can stop it again.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// Highlight rectangles in the same order as listRadio, so index i in one list belongs to
        /// index i in the other.
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();
        private Style StyleResource;
        /// <summary>
        /// Pause in milliseconds used by SetStyleEffect between stopping one effect and applying
        /// the next; it blocks the calling thread.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Host-supplied delegates. The event handlers invoke them without a null check, so they
        /// must be assigned before the user can hover over or check a zone.
        /// </summary>
        Func<object> mouse_enter_Callback;
        Func<object> mouse_leave_Callback;
        Func<object> checked_Callback;
        /// <summary>
        /// Used when no downloaded picture is available: hides the zone layers and the radio group
        /// but still reveals LayoutRoot, which the constructor hid.
        /// </summary>
        private void HiddenAnimation()
        {
            PCH_BasicStyle.Visibility = Visibility.Hidden; Animation.Visibility = Visibility.Hidden;
            JRGB_2_BasicStyle.Visibility = Visibility.Hidden;
            JRGB_1_BasicStyle.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Used after a downloaded picture loads successfully. Both this and HiddenAnimation end
        /// with LayoutRoot visible, so whichever one runs ends the hidden state set in the
        /// constructor.
        /// </summary>
        private void ShowAnimation()
        {
            PCH_BasicStyle.Visibility = Visibility.Visible;
            Animation.Visibility = Visibility.Visible;
            JRGB_2_BasicStyle.Visibility = Visibility.Visible;
            JRGB_1_BasicStyle.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Resource names indexed by the style index passed to SetStyleEffect; valid indices are
        /// 0–29. Names may repeat, so several indices can share one resource; for example 11, 12
        /// and 14 all map to Animation_MusicPOP. A name starting with "Animations" selects the
        /// storyboard route, and any other name selects the Style route.
        /// </summary>
        private string[] ItemStylesName = new string[] {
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
        /// Filled in by the background task in the constructor and read by SetStyleEffect. They
        /// stay empty when the device has no picture entry; the file check in SetStyleEffect then
        /// fails, so that method does nothing.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        public UC_Panel_7C91_2_B550(string Device)
        {
            InitializeComponent();
            // Hidden until ShowAnimation or HiddenAnimation runs; both of them make it visible
            // again.
            this.LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;
            // Each entry has the form "device,market,image". The first entry whose device equals
            // Device and whose market is empty or contained in the platform MKT string wins; for
            // example "X,,x.png" matches on any platform. An entry with fewer than three fields
            // makes the index into temp throw.
            for (var i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] temp = DataCenter.List_Device_Image_Define[i].Split(',');
                if (temp[0].Equals(Device))
                {
                    if (temp[1] == "" || (DataCenter.PlatformInfo.MKT.Contains(temp[1])))
                    {
                        imageName = temp[2];
                        break;
                    }
                }
            }
            if (imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // Invoke blocks this worker until the UI thread answers. The result is kept so
                    // the loading overlay is hidden at the end only if this code was the one that
                    // showed it.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                            }));
                    }
                    // The download host depends on the OS or display LCID and the home region; the
                    // file name is the same for both hosts.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 ||
                        Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }
                    // The picture is cached under ProgramData. An existing file is reused and is
                    // not downloaded again.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Makes up to three download attempts, pausing 100 ms after each failure.
                        // After a success the file may not appear at once, so it polls up to three
                        // times at 100 ms and then stops retrying either way. Whether the file
                        // exists is checked again on the UI thread.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j+1).ToString());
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

                    // Image loading and control updates must run on the UI thread, so the rest of
                    // the work is queued there.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                // OnLoad reads the whole file during EndInit, so the cached file
                                // is not held open afterwards and can be deleted or replaced.
                                BitmapImage b_image = new BitmapImage();
                                b_image.BeginInit();
                                b_image.CacheOption = BitmapCacheOption.OnLoad;
                                b_image.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                b_image.EndInit();
                                bg.Source = b_image;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                // A file that cannot be decoded is deleted. The next check then
                                // falls back to the built-in picture, and a later run downloads
                                // the file again.
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        if (!File.Exists(SavePath + SaveName))//隐藏发光部分
                        {
                            try
                            {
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
                        // Hides the loading overlay only if it was not already showing when this
                        // task started; otherwise it is left as it was.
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
                // No picture entry exists for this device, so the built-in picture is loaded
                // synchronously and the zone layers are hidden; no download or loading overlay is
                // involved.
                try
                {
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

            // Rect1..Rect5 and the five radio buttons are added in matching order. This order also
            // defines indices 0–4, used by the Checked switch and by the MainData index fields.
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
            for (int i = 0; i < listRadio.Count; i++)
            {
                // The Tag carries the list index as text, and the mouse handlers parse it back to
                // an int.
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7C91_2_B550_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7C91_2_B550_MouseLeave;
                listRadio[i].Checked += UC_Panel_7C91_2_B550_Checked;
            }
        }

        /// <summary>
        /// Maps the button name to the same index its Tag holds, stores it in
        /// MainData.iCheckedCallBackIndex, then invokes the callback. The index must be written
        /// first because SetCheckedStyle reads it. Names not listed are ignored.
        /// </summary>
        private void UC_Panel_7C91_2_B550_Checked(object sender, RoutedEventArgs e)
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

        private void UC_Panel_7C91_2_B550_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The index comes from the Tag set in the constructor. It is stored before the
            // callback so that SetMouseLeaveStyle can read it.
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        private void UC_Panel_7C91_2_B550_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Same pattern as the leave handler, but it feeds SetMouseEnterStyle through
            // MainData.iEnterCallBackIndex.
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// Highlights the hovered zone at 0.2 opacity. The index comes from the shared MainData
        /// field, not from a parameter, so it reflects the last MouseEnter.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        /// <summary>
        /// On leave, a checked zone keeps a faint 0.1 highlight and an unchecked one returns to 0,
        /// so checked zones stay marked after hovering.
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
        /// Checks the button at the stored index and clears every highlight, including the checked
        /// zone's own, until the next mouse leave sets it to 0.1.
        /// </summary>
        public void SetCheckedStyle()
        {
            listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            foreach (Rectangle rt in listRest)
            {
                rt.Opacity = 0;
            }
        }

        public Func<object> MouseEnterCallback
        {
            set
            {
                mouse_enter_Callback = value;
            }
            get
            {
                return mouse_enter_Callback;
            }
        }

        public Func<object> MouseLeaveCallback
        {
            set
            {
                mouse_leave_Callback = value;
            }
            get
            {
                return mouse_leave_Callback;
            }
        }

        public Func<object> CheckedCallback
        {
            set
            {
                checked_Callback = value;
            }
            get
            {
                return checked_Callback;
            }
        }

        /// <summary>
        /// Resets all five zones to unhighlighted and unchecked. Setting IsChecked to false raises
        /// Unchecked, not Checked, so CheckedCallback is not invoked.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Rectangle rt in listRest)
            {
                rt.Opacity = 0.0;
            }
            foreach (RadioButton rb in listRadio)
            {
                rb.IsChecked = false;
            }
        }
        /// <summary>
        /// In_Area selects the zone: 0 is PCH, 1 is JRGB_1, 2 is JRGB_2 and -1 is none; it is not
        /// used to pick the zone when In_AllArea is true. In_StyleIndex indexes ItemStylesName, and
        /// In_ColorValue must hold at least three bytes, read as red, green and blue. The method
        /// changes WPF controls and sleeps, so it runs on the UI thread and blocks it for SleepTime
        /// at each pause.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Does nothing while only the built-in fallback picture is shown, or when the zone
            // number is above 2.
            if (!File.Exists(SavePath + SaveName) || In_Area > 2)
             {
                return;
            }

            // mask is full alpha for the zone fills, and blend (204 of 255, about 80 %) is the
            // alpha for the PCH effect overlays. Pure black sets both to 0, so a color of {0,0,0}
            // gives fully transparent fills rather than black ones.
            byte mask = 0b11111111;
            byte blend = 0b11001100;
            if (In_ColorValue[0] == 0x0 && In_ColorValue[1] == 0x0 && In_ColorValue[2] == 0x0)
            {
                mask = 0b00000000;
                blend = 0b00000000;
            }

            // The storyboard layer is hidden first; only the generic storyboard path below shows
            // it again.
            this.Animation.Visibility = Visibility.Hidden;

            // Prefix test: "Animations_Meteor" takes this branch, but "Animation_Breathing" (no s)
            // does not.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);

                // Only effects outside this list get a color here. Meteor, Stack, Energy and
                // Marquee color their PCH overlay with blend alpha and both JRGB masks with full
                // alpha. RainbowFlashing and RainbowDoubleflashing also pass the test but reach
                // the default case and stay uncolored. For example, color {0,0,255} with Meteor
                // gives PCH_Meteor_Stack_Energy the value ARGB(204,0,0,255).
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
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")
                )
                {
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                        case "Animations_Stack":
                            PCH_Meteor_Stack_Energy.Fill =
                                   new SolidColorBrush(Color.FromArgb(blend,
                                   In_ColorValue[0],
                                   In_ColorValue[1],
                                   In_ColorValue[2]));
                            JRGB_2_Mask.Fill =
                                new SolidColorBrush(Color.FromArgb(mask,
                                In_ColorValue[0],
                                In_ColorValue[1],
                                In_ColorValue[2]));
                            JRGB_1_Mask.Fill =
                                new SolidColorBrush(Color.FromArgb(mask,
                                In_ColorValue[0],
                                In_ColorValue[1],
                                In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            PCH_Energy_Mask.Fill =
                                   new SolidColorBrush(Color.FromArgb(blend,
                                   In_ColorValue[0],
                                   In_ColorValue[1],
                                   In_ColorValue[2]));
                            JRGB_2_Mask.Fill =
                                new SolidColorBrush(Color.FromArgb(mask,
                                In_ColorValue[0],
                                In_ColorValue[1],
                                In_ColorValue[2]));
                            JRGB_1_Mask.Fill =
                                new SolidColorBrush(Color.FromArgb(mask,
                                In_ColorValue[0],
                                In_ColorValue[1],
                                In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            PCH_Marquee.Fill =
                                   new SolidColorBrush(Color.FromArgb(blend,
                                   In_ColorValue[0],
                                   In_ColorValue[1],
                                   In_ColorValue[2]));
                            JRGB_2_Mask.Fill =
                                new SolidColorBrush(Color.FromArgb(mask,
                                In_ColorValue[0],
                                In_ColorValue[1],
                                In_ColorValue[2]));
                            JRGB_1_Mask.Fill =
                                new SolidColorBrush(Color.FromArgb(mask,
                                In_ColorValue[0],
                                In_ColorValue[1],
                                In_ColorValue[2]));
                            break;
                        default:
                            break;
                    }
                }


                // Lighting uses one storyboard per zone, named with a _0, _1 or _2 suffix, instead
                // of the single storyboard used by the generic path.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // Undoes a previous storyboard effect: stops every slot, returns all three
                    // zones to the no-animation style with opaque red, and clears the flag. The
                    // Tag is set to "Stop" before the style change and to "Start" after it, the
                    // same bracketing used wherever a zone's Style is swapped.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        PCH_BasicStyle.Tag = "Stop";
                        JRGB_2_BasicStyle.Tag = "Stop";
                        JRGB_1_BasicStyle.Tag = "Stop";
                        PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        PCH_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        JRGB_2_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        JRGB_1_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        PCH_BasicStyle.Tag = "Start";
                        JRGB_2_BasicStyle.Tag = "Start";
                        JRGB_1_BasicStyle.Tag = "Start";
                        Animations = false;
                    }

                    // For all zones, each slot is replaced by its Lighting storyboard; for example
                    // slot 1 gets "Animations_Lighting_1". A missing resource leaves that slot
                    // null, and nothing plays there.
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
                        // Only the chosen zone has its Tag set to "Stop" and its storyboard
                        // restarted. With In_Area of -1 and In_AllArea false, nothing is started.
                        switch (In_Area)
                        {
                            case 0:
                                PCH_BasicStyle.Tag = "Stop";
                                break;
                            case 1:
                                JRGB_1_BasicStyle.Tag = "Stop";
                                break;
                            case 2:
                                JRGB_2_BasicStyle.Tag = "Stop";
                                break;
                        }
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else
                {
                    // Plays the three per-zone Rainbow storyboards, in the same way as the
                    // all-zone Lighting case.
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
                    }
                    else
                    {
                        // Generic storyboard effects set the flag, so a later basic-style or
                        // Lighting call resets the zones.
                        Animations = true;

                        // Every slot is stopped before the new effect starts. Only slot 0 receives
                        // the new storyboard, looked up by the plain style name, and it covers the
                        // whole picture whatever In_AllArea and In_Area are. Slots 1 and 2 keep
                        // their stopped storyboards.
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
            }
            else 
            {
                // The Style resource is looked up by name. If none is found, StyleResource is null
                // and the zones keep their current style; only their fill changes.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // Same reset as in the Lighting branch, so a Style is never applied while a
                // storyboard effect is still playing.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    PCH_BasicStyle.Tag = "Stop";
                    JRGB_2_BasicStyle.Tag = "Stop";
                    JRGB_1_BasicStyle.Tag = "Stop";
                    PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    PCH_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    JRGB_2_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    JRGB_1_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    PCH_BasicStyle.Tag = "Start";
                    JRGB_2_BasicStyle.Tag = "Start";
                    JRGB_1_BasicStyle.Tag = "Start";
                    Animations = false;
                }

                // Music styles always cover all zones and set the flag, so the next call resets
                // them as it would a storyboard effect.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // For all zones: stop any storyboards, mark the three zones "Stop" and pause, then
                // give each one the full-alpha color and the new style. If StyleResource is null,
                // the Tags stay "Stop".
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }

                    PCH_BasicStyle.Tag = "Stop";
                    JRGB_2_BasicStyle.Tag = "Stop";
                    JRGB_1_BasicStyle.Tag = "Stop";
                    Thread.Sleep(SleepTime);

                    PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(mask,
                                In_ColorValue[0],
                                In_ColorValue[1],
                                In_ColorValue[2]));
                    JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(mask,
                                In_ColorValue[0],
                                In_ColorValue[1],
                                In_ColorValue[2]));
                    JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(mask,
                                In_ColorValue[0],
                                In_ColorValue[1],
                                In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        PCH_BasicStyle.Style = StyleResource;
                        JRGB_2_BasicStyle.Style = StyleResource;
                        JRGB_1_BasicStyle.Style = StyleResource;
                        PCH_BasicStyle.Tag = "Start";
                        JRGB_2_BasicStyle.Tag = "Start";
                        JRGB_1_BasicStyle.Tag = "Start";
                    }
                }
                else if (In_Area > -1)
                {
                    // For a single zone, only that zone's storyboard slot is stopped and only its
                    // fill and style change; the other zones keep what they had.
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }

                    switch (In_Area)
                    {
                        // For example, In_Area 0 with color {255,0,0} gives PCH_BasicStyle the
                        // value ARGB(255,255,0,0). The style swap is then bracketed by "Stop", a
                        // pause and "Start".
                        case 0:
                            PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(mask,
                                    In_ColorValue[0],
                                    In_ColorValue[1],
                                    In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                PCH_BasicStyle.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                PCH_BasicStyle.Style = StyleResource;
                                PCH_BasicStyle.Tag = "Start";
                            }
                            break;
                        // Zone 1 is JRGB_1 and zone 2 is JRGB_2, which matches the Lighting branch
                        // and the radio order.
                        case 1:
                            JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(mask,
                                    In_ColorValue[0],
                                    In_ColorValue[1],
                                    In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                JRGB_1_BasicStyle.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                JRGB_1_BasicStyle.Style = StyleResource;
                                JRGB_1_BasicStyle.Tag = "Start";
                            }
                            break;
                        case 2:
                            JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(mask,
                                    In_ColorValue[0],
                                    In_ColorValue[1],
                                    In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                JRGB_2_BasicStyle.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                JRGB_2_BasicStyle.Style = StyleResource;
                                JRGB_2_BasicStyle.Tag = "Start";
                            }
                            break;
                    }
                }
            }
        }
    }
}
