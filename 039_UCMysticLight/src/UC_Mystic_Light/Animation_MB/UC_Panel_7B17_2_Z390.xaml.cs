/*
 * Shows a motherboard picture with three lit paths and a row of five header radio buttons, and
 * replays lighting effects on those paths. The constructor looks up which picture belongs to the
 * device, fetches it on a worker task into a local cache when it is missing, and then, on the UI
 * thread, either shows it with the effect layers or falls back to a packaged picture with those
 * layers collapsed. Radio button events write the button position into shared MainData fields and
 * call callbacks supplied by the caller; the public style setters read those same fields to
 * restyle the highlight rectangles. SetStyleEffect maps a style number to a named Style or
 * Storyboard resource and applies it to one area or all three. It keeps running storyboards in a
 * three-slot array so they can be stopped before the next effect.
 */
namespace UC_Mystic_Light.Animation_MB
{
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

    public partial class UC_Panel_7B17_2_Z390 : UserControl
    {
        /// <summary>
        /// Set when a whole-board storyboard or a music style was last applied. The next Lighting
        /// or Style call then first stops the storyboards and puts Path1 to Path3 back to solid red
        /// with the Animation_NoAnimation style.
        /// </summary>
        private bool Animations = false;
        /// <summary>
        /// One storyboard slot per area: slot i holds the storyboard begun for area i, and slot 0
        /// also holds the single whole-board storyboard.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// Style last looked up in the non-storyboard branch of SetStyleEffect; null when no
        /// resource has that name, in which case the paths keep their old style.
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// Highlight rectangles, matched by position to listRadio; entry 4 also serves indices 5 to
        /// 7.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        Func<object> mouse_enter_Callback = null;
        Func<object> mouse_leave_Callback = null;
        Func<object> checked_Callback = null;

        /// <summary>
        /// Pause in milliseconds taken on the calling thread between stopping an effect and
        /// applying the next.
        /// </summary>
        private Int32 SleepTime = 10;

        /// <summary>
        /// Indexed by the style number given to SetStyleEffect. Names starting with Animations are
        /// storyboard effects, and the others are Style resources. Several numbers share a
        /// resource: 11, 12 and 14 give Animation_MusicPOP, 13 and 15 give Animation_Music, and 1
        /// and 29 both give Animations_ColorRing.
        /// </summary>
        string[] ItemStylesName = new string[]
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
            "Animations_ColorRing",
        };

        /// <summary>
        /// The image work is started before the buttons are wired, and the wiring does not wait for
        /// it, so the buttons respond whether or not the picture has loaded.
        /// </summary>
        public UC_Panel_7B17_2_Z390(string Device)
        {
            InitializeComponent();
            string ImageName = string.Empty;
            // Each table entry is read as device, market filter and image file name, separated by
            // commas. The first entry whose device matches and whose filter is empty or found in
            // the platform's MKT string wins. For example, an entry with device X, an empty filter
            // and a.png gives a.png for device X on any platform.
            for (int iList = 0; iList < UC_Mystic_Light.DataCenter.List_Device_Image_Define.Count; iList++)
            {
                var value = UC_Mystic_Light.DataCenter.List_Device_Image_Define[iList].Split(',');
                if (value[0].Equals(Device))
                {
                    if (value[1] == string.Empty || UC_Mystic_Light.DataCenter.PlatformInfo.MKT.Contains(value[1]))
                    {
                        ImageName = value[2];
                        break;
                    }
                }
            }

            // With no matching entry the packaged picture is used at once and no worker task runs.
            if (ImageName != string.Empty)
            {
                // Download and file checks run off the UI thread; each control access inside is
                // sent back through the dispatcher.
                Task.Factory.StartNew(() =>
                {

                    // Visibility is read on the UI thread. The overlay is only hidden at the
                    // end if this panel was the one that showed it, so an overlay started by
                    // someone else is left running.
                    Boolean bLoadingIsRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));

                    if (bLoadingIsRun == false)
                    {
                        // BeginInvoke returns without waiting, so the download below can start
                        // before the overlay is drawn.
                        Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // The alternate download host is used when either locale id equals 2052 or the
                    // home region is CN; otherwise the default host is used.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = @" https://updates-cn.example/autobios/pelravel_product_pic/MB/" + ImageName;
                    }
                    else
                    {
                        DownloadUrl = @" https://updates.example/autobios/pelravel_product_pic/MB/" + ImageName;
                    }

                    // The cache folder sits under the platform's ProgramData path; a file already
                    // there is reused and not downloaded again.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = ImageName;
                    if (System.IO.File.Exists(SavePath + SaveName) == false)
                    {
                        // The result is only logged; whether the file exists is checked again on
                        // the UI thread below.
                        if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + (SavePath + SaveName));
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + (SavePath + SaveName));
                        }
                    }
                    Application.Current.Dispatcher.BeginInvoke(
                    new System.Action(() =>
                    {

                        // The two checks are separate ifs rather than if/else. When the cached
                        // file fails to decode it is deleted in the catch, and the second check
                        // then finds it gone and falls back to the packaged picture.
                        if (File.Exists(SavePath + SaveName))
                        {

                            try
                            {
                                BitmapImage bi = new BitmapImage();
                                // BitmapImage.UriSource must be in a BeginInit/EndInit block.
                                bi.BeginInit();
                                // OnLoad reads the whole file at EndInit and releases it, so the
                                // cached file is not held open and can still be deleted.
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bi.EndInit();

                                bg.Source = bi;
                                // Effect layers are shown only when the downloaded picture is in
                                // place.
                                ShowAnimation();
                            }
                            catch
                            {
                                // A file that fails to decode is removed, so a later construction
                                // of this panel downloads it again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        if (File.Exists(SavePath + SaveName) == false)
                        {
                            try
                            {
                                BitmapImage bi = new BitmapImage();
                                // BitmapImage.UriSource must be in a BeginInit/EndInit block.
                                bi.BeginInit();
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bi.EndInit();

                                bg.Source = bi;
                                // With the packaged picture the effect layers and radio row stay
                                // hidden, matching SetStyleEffect, which also draws nothing
                                // without the cached file.
                                HiddenAnimation();
                            }
                            catch { }
                        }
                     
                        if (!bLoadingIsRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;                        
                        }
                            
                    }));

                });
            }
            else
            {

                // Same fallback as on the worker path, done directly on the constructing thread.
                try
                {

                    BitmapImage bi = new BitmapImage();

                    // BitmapImage.UriSource must be in a BeginInit/EndInit block.

                    bi.BeginInit();
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");

                    bi.EndInit();

                    bg.Source = bi;
                    HiddenAnimation();
                }
                catch { }
            }

            // Order matters: position i in listRest and listRadio is the same header, and the
            // radio Tag set below is that position.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);

            listRadio.Add(MysticLight);
            listRadio.Add(JRGB1);
            listRadio.Add(JRGB2);
            listRadio.Add(JRAINBOW);
            listRadio.Add(JCORSAIR);

            for (int iList = 0; iList < listRadio.Count; iList++)
            {
                // Tag carries the position as text, which the mouse handlers turn back into the
                // MainData index.
                listRadio[iList].Tag = iList.ToString();
                listRadio[iList].MouseEnter += UC_Panel_7B17_2_Z390_MouseEnter;
                listRadio[iList].MouseLeave += UC_Panel_7B17_2_Z390_MouseLeave;
                listRadio[iList].Checked += UC_Panel_7B17_2_Z390_Checked;
            }
        }

        /// <summary>
        /// Filled in by the worker task; SetStyleEffect joins SavePath and SaveName to test for the
        /// cached image.
        /// </summary>
        private String DownloadUrl = String.Empty;
        private String SavePath = String.Empty;
        private String SaveName = String.Empty;

        /// <summary>
        /// Collapses the effect overlays and the radio row together; ShowAnimation is its exact
        /// reverse.
        /// </summary>
        private void HiddenAnimation()
        {
            All.Visibility = Visibility.Collapsed;
            Animation.Visibility = Visibility.Collapsed;
            Radio.Visibility = Visibility.Collapsed;
        }

        private void ShowAnimation()
        {
            All.Visibility = Visibility.Visible;
            Animation.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Writes the header index for the checked button into MainData and raises CheckedCallback;
        /// MysticLight to JCORSAIR map to 0 to 4.
        /// </summary>
        private void UC_Panel_7B17_2_Z390_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "MysticLight":
                    UC_Mystic_Light.MainData.iCheckedCallBackIndex = 0;
                    // CheckedCallback is called without a null check, so it has to be assigned
                    // before any button can be checked.
                    CheckedCallback.Invoke();
                    break;
                case "JRGB1":
                    UC_Mystic_Light.MainData.iCheckedCallBackIndex = 1; 
                    CheckedCallback.Invoke();
                    break;
                case "JRGB2":
                    UC_Mystic_Light.MainData.iCheckedCallBackIndex = 2; 
                    CheckedCallback.Invoke();
                    break;
                case "JRAINBOW":
                    UC_Mystic_Light.MainData.iCheckedCallBackIndex = 3; 
                    CheckedCallback.Invoke();
                    break;
                case "JCORSAIR":
                    // An index of 5 to 7 is kept as it stands, so the shared JCORSAIR button can
                    // stand for the higher headers without being reset to 4 or raising the
                    // callback again.
                    if (UC_Mystic_Light.MainData.iCheckedCallBackIndex > 4 && UC_Mystic_Light.MainData.iCheckedCallBackIndex <= 7)
                        break;
                    UC_Mystic_Light.MainData.iCheckedCallBackIndex = 4; 
                    CheckedCallback.Invoke();
                    break;
                default:
                    // A name outside the five buttons only records 4 and raises no callback.
                    UC_Mystic_Light.MainData.iCheckedCallBackIndex = 4;
                    break;


            }
        }

        /// <summary>
        /// Records the button position from its Tag and calls MouseLeaveCallback;
        /// SetMouseLeaveStyle reads the same MainData field.
        /// </summary>
        private void UC_Panel_7B17_2_Z390_MouseLeave(object sender, MouseEventArgs e)
        {
            UC_Mystic_Light.MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback.Invoke();
        }

        /// <summary>
        /// Records the button position from its Tag and calls MouseEnterCallback;
        /// SetMouseEnterStyle reads the same MainData field.
        /// </summary>
        private void UC_Panel_7B17_2_Z390_MouseEnter(object sender, MouseEventArgs e)
        {
            UC_Mystic_Light.MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback.Invoke();
        }

        /// <summary>
        /// Dims the hovered header's rectangle to 0.2 opacity. Indices above 7 are ignored, and 4
        /// to 7 all share rectangle 4; for example, index 6 sets listRest[4] to 0.2.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (UC_Mystic_Light.MainData.iEnterCallBackIndex > 7)
                return;
            else if (UC_Mystic_Light.MainData.iEnterCallBackIndex >= 4)
            {
                listRest[4].Opacity = 0.2;
                return;
            }
            else
            {
                listRest[UC_Mystic_Light.MainData.iEnterCallBackIndex].Opacity = 0.2;
                return;
            }
        }

        /// <summary>
        /// Restores a rectangle after hover: 0.1 when its button is checked, so the selection stays
        /// marked, otherwise 0. Indices 4 to 7 use button and rectangle 4, and above 7 nothing
        /// changes.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (UC_Mystic_Light.MainData.iLeaveCallBackIndex > 7)
                return;

            if (UC_Mystic_Light.MainData.iLeaveCallBackIndex >= 4)
            {
                if (listRadio[4].IsChecked.Value)
                {
                    listRest[4].Opacity = 0.1;
                    return;
                }
                else
                {
                    listRest[4].Opacity = 0;
                    return;
                }
            }

            if (listRadio[UC_Mystic_Light.MainData.iLeaveCallBackIndex].IsChecked.Value)
            {
                listRest[UC_Mystic_Light.MainData.iLeaveCallBackIndex].Opacity = 0.1;
                return;
            }
            else
            {
                listRest[UC_Mystic_Light.MainData.iLeaveCallBackIndex].Opacity = 0;
                return;
            }
        }

        /// <summary>
        /// Checks the button for the MainData checked index and then sets every rectangle to 0.
        /// Above 7 it instead clears all rectangles and unchecks all buttons. Setting IsChecked can
        /// raise the Checked handler, which for button 4 keeps an index of 5 to 7 rather than
        /// overwriting it.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (UC_Mystic_Light.MainData.iCheckedCallBackIndex > 7)
            {
                ClearAllRect();
                return;
            }
            else if (UC_Mystic_Light.MainData.iCheckedCallBackIndex >= 4)
            {
                // Indices 5 to 7 are shown on the shared button 4.
                listRadio[4].IsChecked = true;
            }
            else
            {
                listRadio[UC_Mystic_Light.MainData.iCheckedCallBackIndex].IsChecked = true;
            }

            foreach (var item in listRest)
            {
                item.Opacity = 0;
            }
        }

        /// <summary>
        /// The three callbacks are set by the owner of this panel; their return values are ignored
        /// here.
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
        /// Resets every highlight to 0 and unchecks all five buttons.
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
        /// In_Area picks one zone (0, 1 or 2) unless In_AllArea is set, In_StyleIndex indexes
        /// ItemStylesName, and In_ColorValue gives red, green and blue in its first three bytes. It
        /// touches controls directly and sleeps on the calling thread, so it has to run on the UI
        /// thread.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Without the cached picture the effect layers are hidden, so nothing is drawn.
            if (File.Exists(SavePath + SaveName) == false)
                return;

            // Area 6 with style 14 (Animation_MusicPOP) becomes style 29, Animations_ColorRing,
            // which also lets it past the area check below. Area 6 with style 14 therefore runs
            // the ColorRing storyboard in slot 0, while area 6 with any other style returns.
            if (In_Area == 6 && In_StyleIndex == 14)
                In_StyleIndex = 29;
            if (In_Area > 2 && In_StyleIndex != 29)
                return;
            byte ColorAlpha = 255;

            // Pure black is drawn fully transparent: (0,0,0) gives alpha 0, while (0,0,1) keeps
            // alpha 255.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                ColorAlpha = 0;

            // The overlay is hidden first and only made visible again by the single-storyboard
            // branch below.
            Animation.Visibility = Visibility.Collapsed;
            // Names starting with Animations take this storyboard branch, and Animation_ names
            // fall to the Style branch further down. For example, style 2, Animations_Meteor,
            // comes here, and style 4, Animation_Breathing, does not.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                // Names in this list keep the fills set by their storyboards; only the styles in
                // the switch below are recoloured with the given color first.
                if(ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {

                }
                else
                {
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Path7.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path8.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path9.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Path7.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path8.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path9.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            Energy1.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            Path20.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path21.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path22.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                }

                // This branch starts per-area storyboards, named after the style plus _0, _1 or
                // _2, one per slot.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // A previous whole-board or music effect is torn down first: all slots are
                    // stopped and the three paths are reset to red with the no-animation style.
                    if (Animations == true)
                    {
                        for (Int32 i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null) {
                                Array_Storyboard[i].Stop();
                            }
                        }

                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";

                        Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                        Path1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path3.Style = this.TryFindResource("Animation_NoAnimation") as Style;

                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";

                        Animations = false;
                    }

                    // All areas: each of the three slots is refilled from its own resource, and a
                    // missing resource leaves that slot null.
                    if (In_AllArea == true)
                    {
                        for (Int32 i = 0; i < Array_Storyboard.Length; i++)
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
                        // Area 0 drives Path3, area 1 Path1 and area 2 Path2; that path's Tag is
                        // set to Stop before its storyboard starts.
                        switch (In_Area)
                        {
                            case 0:
                                Path3.Tag = "Stop";
                                break;
                            case 1:
                                Path1.Tag = "Stop";
                                break;
                            case 2:
                                Path2.Tag = "Stop";
                                break;
                        }

                        // In_Area is 0 to 2 at this point, because larger areas returned early and
                        // a negative one skips this branch, so it is a valid index into the
                        // three-slot array.
                        Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                    
                }
                else if (ItemStylesName[In_StyleIndex].Equals("Animations_Default")) {

                    for (Int32 i = 0; i < Array_Storyboard.Length; i++)
                    {
                            Array_Storyboard[i] = this.TryFindResource("Animations_Rainbow" + "_" + i) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                    }
                }
                else
                {
                    
                   
                    // The storyboards still in the slots are stopped before slot 0 is replaced.
                    for (Int32 i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null) {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    // Marks that a whole-board storyboard runs, so the next Lighting or Style call
                    // resets the paths first.
                    Animations = true;

                    // Only this branch shows the overlay again. The storyboard comes from a
                    // resource named exactly like the style and goes into slot 0.
                    Animation.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                // Style branch: the Style resource named after the entry is looked up once and
                // reused for every path below; it may be null.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                if (Animations == true)
                {
                    for (Int32 i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }

                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";

                    Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                    Path1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path3.Style = this.TryFindResource("Animation_NoAnimation") as Style;

                    Path1.Tag = "Start";
                    Path2.Tag = "Start";
                    Path3.Tag = "Start";

                    Animations = false;
                }

                // Music styles always cover all three areas and set Animations, so the next call
                // resets the paths before drawing.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") ||
                    ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // All areas: every slot is stopped, the paths are marked Stop and recoloured, and
                // when the style exists they are given it and marked Start. If the style is
                // missing, the paths keep the new color but their Tag stays Stop.
                if (In_AllArea == true)
                {
                    for (Int32 i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }

                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";

                    // The pause sits between marking the paths Stop and giving them the new fill
                    // and style.
                    Thread.Sleep(SleepTime);
                    
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        Path3.Style = StyleResource;

                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                    }
                }
                else if (In_Area > -1)
                {
                    // Only this area's storyboard is stopped, and the other areas keep running.
                    // In_Area is 0 to 2 here, because larger areas returned at the top and
                    // negative ones skip this branch.
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }

                    // Same area-to-path order as the storyboard branch: 0 is Path3, 1 is Path1 and
                    // 2 is Path2. The Stop, pause, style, Start order matches the all-area case.
                    switch (In_Area)
                    {
                        case 0:
                            Path3.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {

                                Path3.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path3.Style = StyleResource;
                                Path3.Tag = "Start";

                            }
                            break;
                        case 1:
                            Path1.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path1.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path1.Style = StyleResource;
                                Path1.Tag = "Start";
                            }
                            break;
                        case 2:
                            Path2.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path2.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path2.Style = StyleResource;
                                Path2.Tag = "Start";
                            }
                            break;
                    }
                }
            }
        }
    }
}
