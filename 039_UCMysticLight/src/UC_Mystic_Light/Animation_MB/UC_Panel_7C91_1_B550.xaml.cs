/*
 * Drives a motherboard preview panel: it picks a per-device background image, downloads and caches
 * it on a worker thread or falls back to a packaged picture, and then tints and animates three
 * overlay shapes to preview a chosen lighting style. The constructor looks up the image name,
 * starts the image work, and wires five radio buttons. Their hover and check events write an index
 * into shared MainData fields and then invoke callbacks supplied by the caller.
 * SetMouseEnterStyle, SetMouseLeaveStyle and SetCheckedStyle read those same shared indices, so
 * the matching MainData field must hold the intended index when each is called. SetStyleEffect
 * does nothing until the downloaded image exists on disk; otherwise it swaps fills, styles and
 * storyboards, and uses the Animations flag to remember whether a storyboard effect must be torn
 * down first.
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
using CS_CommonAPI;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7C91_1_B550
    {
        /// <summary>
        /// Set to true after SetStyleEffect starts a storyboard-driven effect or a music style. The
        /// next Lighting or Animation_ call sees it, stops all storyboards, resets the three shapes
        /// to red with Animation_NoAnimation, and clears it.
        /// </summary>
        bool Animations;
        /// <summary>
        /// Style found by name in the latest Animation_ call of SetStyleEffect; it is null when no
        /// resource has that name, and then fills still change but shape styles are not reassigned.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// The three callbacks are invoked by the hover and check handlers without a null check, so
        /// each must be assigned before the user can interact, or the handler throws
        /// NullReferenceException.
        /// </summary>
        Func<object> mouse_enter_Callback = null;
        private Func<object> mouse_leave_Callback = null;
        private Func<object> checked_Callback = null;

        /// <summary>
        /// Used whenever the packaged fallback picture is shown: hides every overlay shape and the
        /// radio area, and makes LayoutRoot visible because the constructor hid it until an image
        /// was chosen.
        /// </summary>
        void HiddenAnimation()
        {
            path_for_Andy.Visibility = Visibility.Hidden;
            Animation1.Visibility = Visibility.Hidden;
            bg_Cover.Visibility = Visibility.Hidden;
            J1_for_Andy.Visibility = Visibility.Hidden;
            J2_for_Andy.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;            
        }
        /// <summary>
        /// Used once the downloaded picture has loaded: shows every overlay together with
        /// LayoutRoot.
        /// </summary>
        void ShowAnimation()
        {
            path_for_Andy.Visibility = Visibility.Visible;
            Animation1.Visibility = Visibility.Visible;
            bg_Cover.Visibility = Visibility.Visible;
            J1_for_Andy.Visibility = Visibility.Visible;
            J2_for_Andy.Visibility = Visibility.Visible;
            Animation2.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// One storyboard slot per area: slot 0 goes with path_for_Andy, 1 with J2_for_Andy and 2
        /// with J1_for_Andy, matching the In_Area switches in SetStyleEffect. A slot stays null
        /// when its resource lookup fails.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];

        /// <summary>
        /// listRest and listRadio are parallel: the rectangle at index i highlights the radio at
        /// index i, and that index is also the radio's Tag and the value written to the MainData
        /// callback indices.
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Milliseconds the calling thread blocks between stopping and restarting effects in
        /// SetStyleEffect.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Indexed by In_StyleIndex from 0 to 29, and each entry is both a resource key and the
        /// selector for the SetStyleEffect branch. Names starting with Animations take the
        /// storyboard path and names starting with Animation_ take the style path. Several indices
        /// share a name; for example 11, 12 and 14 all map to Animation_MusicPOP.
        /// </summary>
        string[] ItemStylesName = new string[] {
          "Animation_Off",//0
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
          "Animations_Rainbow",
        };
        /// <summary>
        /// These stay empty until the background task in the constructor sets them. While both are
        /// empty the combined path is empty, File.Exists returns false, and SetStyleEffect returns
        /// at once.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        /// <summary>
        /// Device is compared with the first field of each image definition to choose the
        /// background picture.
        /// </summary>
        public UC_Panel_7C91_1_B550(string Device)
        {
            InitializeComponent();

            // Kept hidden until ShowAnimation or HiddenAnimation runs, so nothing appears before
            // the background is decided.
            LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;
            // Each definition is a comma-separated line read as device, filter, image file. The
            // first entry wins whose device matches and whose filter is empty or contained in
            // PlatformInfo.MKT; for example 'X,,x.png' matches device X on any platform. An entry
            // with fewer than three fields makes the indexing throw.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] map_set = DataCenter.List_Device_Image_Define[i].Split(',');
                if (map_set[0].Equals(Device))
                {
                    if (map_set[1] == "" || DataCenter.PlatformInfo.MKT.Contains(map_set[1]))
                    {
                        imageName = map_set[2];
                        break;
                    }
                }
            }
            if (imageName != string.Empty)
            {
                // The file check, download retries and sleeps run on a worker thread, so the
                // constructor returns at once and the radio wiring below does not wait. Every UI
                // change is marshalled back through the dispatcher.
                _ = Task.Factory.StartNew(() =>
                {
                    // Synchronously reads whether the loading overlay is already up. The final
                    // step uses this to hide the overlay only when this task was the one that
                    // showed it.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        _ = Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // Uses the first host when either LCID is 2052 or the home region is CN, and
                    // the second host otherwise; both append the image name to the same path.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 ||
                       DataCenter.PlatformInfo.DisplayLCID == 2052 ||
                       Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN"
                       )
                    {
                        DownloadUrl = " https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }
                    // The cache sits in a fixed folder under ProgramData, so a picture downloaded
                    // once is reused on later runs and the download block is skipped.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Vendor Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // download Image
                        for (int i = 0; i < 3; i++)
                        {
                            // Up to three download attempts, 100 ms apart on failure. After a
                            // reported success the file is polled up to three times at 100 ms; if
                            // it still has not appeared, the later check falls back to the
                            // packaged picture.
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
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
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1).ToString());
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
                    // The two File.Exists checks are separate rather than if/else. When loading
                    // the downloaded file fails and the catch deletes it, the second check sees it
                    // gone and shows the packaged picture in the same pass.
                    _ = Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                // With OnLoad the whole image is read during EndInit, so the file
                                // is not held open afterwards and can be deleted or replaced.
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                bitmap.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bitmap.EndInit();
                                bg.Source = bitmap;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // Removing an unreadable file makes the next construction download
                                // it again instead of failing on the same cached copy; errors from
                                // the delete are ignored.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                // The overlay shapes are hidden whenever this packaged fallback is
                                // shown.
                                var MB_Image_Filename = "pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png";
                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                bitmap.UriSource = new Uri(MB_Image_Filename);
                                bitmap.EndInit();
                                bg.Source = bitmap;
                                HiddenAnimation();
                            }
                            catch
                            {
                            }
                        }
                        // Only undoes an overlay this task turned on; if the overlay was already
                        // visible, it is left as it was.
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
                // No matching definition: the packaged picture is shown directly on the calling
                // thread. SavePath and SaveName stay empty, so SetStyleEffect returns early for
                // this instance.
                try
                {
                    var MB_Image_Filename = "pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png";
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.UriSource = new Uri(MB_Image_Filename);
                    bitmap.EndInit();
                    bg.Source = bitmap;
                    HiddenAnimation();
                }
                catch
                {
                }
            }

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
            // Tag stores the list index as a string, which the hover handlers turn back into an
            // int with Convert.ToInt32; for example JRGB2 gets '2' and its highlight is Rect3.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7C91_1_B550_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7C91_1_B550_MouseLeave;
                listRadio[i].Checked += UC_Panel_7C91_1_B550_Checked;
            }
        }

        /// <summary>
        /// Maps the radio's Name, not its Tag, to the index; the numbers match the Tag order set in
        /// the constructor. A name outside the five cases does nothing and calls no callback.
        /// </summary>
        private void UC_Panel_7C91_1_B550_Checked(object sender, RoutedEventArgs e)
        {
            var cc = (sender as RadioButton).Name;
            switch (cc)
            {
                case "PCH":
                    {
                        MainData.iCheckedCallBackIndex = 0;
                        CheckedCallback();
                        break;
                    }
                case "JRGB1":
                    {
                        MainData.iCheckedCallBackIndex = 1;
                        CheckedCallback();
                        break;
                    }
                case "JRGB2":
                    {
                        MainData.iCheckedCallBackIndex = 2;
                        CheckedCallback();
                        break;
                    }
                case "JRAINBOW1":
                    {
                        MainData.iCheckedCallBackIndex = 3;
                        CheckedCallback();
                        break;
                    }
                case "JRAINBOW2":
                    {
                        MainData.iCheckedCallBackIndex = 4;
                        CheckedCallback();
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes the hovered radio's index to a shared MainData field before calling the callback,
        /// so a callback that calls SetMouseLeaveStyle acts on this radio.
        /// </summary>
        private void UC_Panel_7C91_1_B550_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32(((RadioButton)sender).Tag);
            MouseLeaveCallback();
        }

        /// <summary>
        /// Same pattern as the leave handler, but writes MainData.iEnterCallBackIndex, which
        /// SetMouseEnterStyle reads.
        /// </summary>
        private void UC_Panel_7C91_1_B550_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32(((RadioButton)sender).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// Reads the shared enter index rather than taking an argument; an index outside 0 to 4
        /// makes the list throw ArgumentOutOfRangeException.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        /// <summary>
        /// Leaves a faint 0.1 highlight if the radio is checked and clears it to 0 otherwise, so a
        /// checked area stays marked after the pointer leaves.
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
        /// Checks the radio at the shared checked index, then clears every highlight to 0. If that
        /// radio was not yet checked, setting IsChecked raises Checked, which runs the Checked
        /// handler and CheckedCallback again; if it was already checked, no event fires.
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
        /// Plain get/set wrapper with no null check; the handlers invoke whatever delegate is
        /// stored here at the time of the event.
        /// </summary>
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


        /// <summary>
        /// Resets every highlight and unchecks every radio. The panel subscribes to no Unchecked
        /// event, so no callbacks run.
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
        /// In_StyleIndex selects an ItemStylesName entry and must be 0 to 29. In_ColorValue gives
        /// red, green and blue in its first three bytes. In_Area picks one shape (0, 1 or 2) when
        /// In_AllArea is false. The method returns unchanged when the downloaded picture is absent
        /// or In_Area is above 2, and a negative In_Area with In_AllArea false skips the per-area
        /// steps.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)//for Animation & Radio Control
        {
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }
            if (In_Area > 2)
            {
                return;
            }
            // Alpha values for the fills: 255 for the main shapes and 204 for the secondary ones.
            // Pure black (0,0,0) sets both to 0, so off is shown as fully transparent rather than
            // as black.
            byte new_opacity = 255;
            byte xiaodui_brightness = 204;
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
            {
                new_opacity = 0x00;
                xiaodui_brightness = 0x00;
            }
            // Both Animation containers are hidden first; only the generic storyboard branch below
            // makes them visible again.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;

            // IndexOf == 0 is a prefix test: Animations_Meteor takes this storyboard path, while
            // Animation_Music goes to the style path in the else branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)//need to dynamic stop and start
            {
                Thread.Sleep(SleepTime);
                // Only styles outside this list get a colour on their own shapes; listed ones get
                // no fill change here. Animations_RainbowFlashing and
                // Animations_RainbowDoubleflashing pass the filter but have no case below, so no
                // fill is set for them.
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
                        // Example with colour (0, 128, 255): Meteor1 and Meteor2 get ARGB (204, 0,
                        // 128, 255) and the J1/J2 meteor shapes get (255, 0, 128, 255). Energy and
                        // Marquee below use the 204 alpha for all four shapes.
                        case "Animations_Meteor":
                            {
                                Meteor1.Fill = new SolidColorBrush(
                                    Color.FromArgb(xiaodui_brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Meteor2.Fill = new SolidColorBrush(
                                    Color.FromArgb(xiaodui_brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                J1_Meteor.Fill = new SolidColorBrush(
                                    Color.FromArgb(new_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                J2_Meteor.Fill = new SolidColorBrush(
                                    Color.FromArgb(new_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                break;
                            }
                        case "Animations_Stack":
                            {
                                Stack1.Fill = new SolidColorBrush(
                                    Color.FromArgb(xiaodui_brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Stack2.Fill = new SolidColorBrush(
                                    Color.FromArgb(xiaodui_brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                J1_Stack.Fill = new SolidColorBrush(
                                    Color.FromArgb(new_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                J2_Stack.Fill = new SolidColorBrush(
                                    Color.FromArgb(new_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                break;
                            }
                        case "Animations_Energy":
                            {
                                Energy1_Andy.Fill = new SolidColorBrush(
                                    Color.FromArgb(xiaodui_brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Energy2_Andy.Fill = new SolidColorBrush(
                                    Color.FromArgb(xiaodui_brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                J1_Energy_Andy.Fill = new SolidColorBrush(
                                    Color.FromArgb(xiaodui_brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                J2_Energy_Andy.Fill = new SolidColorBrush(
                                    Color.FromArgb(xiaodui_brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                break;
                            }
                        case "Animations_JCORSAIR_Marquee":
                            {
                                Marquee1.Fill = new SolidColorBrush(
                                    Color.FromArgb(xiaodui_brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Marquee2.Fill = new SolidColorBrush(
                                    Color.FromArgb(xiaodui_brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                J1_Marquee_Andy.Fill = new SolidColorBrush(
                                    Color.FromArgb(xiaodui_brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                J2_Marquee_Andy.Fill = new SolidColorBrush(
                                    Color.FromArgb(xiaodui_brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                break;
                            }
                    }
                }
                // Lighting uses one storyboard per area, named with an index suffix
                // (Animations_Lighting_0 to _2), so the areas can run independently.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // Tears down an earlier storyboard effect: stops every slot, then resets the
                    // three shapes to red with Animation_NoAnimation, wrapped in a Stop and Start
                    // Tag pair.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }

                        path_for_Andy.Tag = "Stop";
                        J1_for_Andy.Tag = "Stop";
                        J2_for_Andy.Tag = "Stop";

                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        J1_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        J2_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                        path_for_Andy.Style = TryFindResource("Animation_NoAnimation") as Style;
                        J1_for_Andy.Style = TryFindResource("Animation_NoAnimation") as Style;
                        J2_for_Andy.Style = TryFindResource("Animation_NoAnimation") as Style;

                        path_for_Andy.Tag = "Start";
                        J1_for_Andy.Tag = "Start";
                        J2_for_Andy.Tag = "Start";

                        Animations = false;
                    }

                    // All areas: each slot is replaced by a fresh lookup and begun; a missing
                    // resource leaves that slot null.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Only the chosen shape's Tag is set to Stop, and this branch does not set
                        // it back to Start. Area 1 maps to J2_for_Andy and area 2 to J1_for_Andy.
                        switch (In_Area)
                        {
                            case 0:
                                path_for_Andy.Tag = "Stop";
                                break;
                            case 1:
                                J2_for_Andy.Tag = "Stop";
                                break;
                            case 2:
                                J1_for_Andy.Tag = "Stop";
                                break;
                        }

                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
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
                            Array_Storyboard[i] = TryFindResource("Animations_Rainbow" + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                    }
                    else
                    {
                        // Any other Animations style sets the flag so a later call tears it down.
                        // It stops all three slots, shows the containers, and runs one storyboard
                        // named exactly after the style in slot 0; slots 1 and 2 keep their
                        // stopped storyboards.
                        Animations = true;

                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }
                        Thread.Sleep(SleepTime);
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = TryFindResource(
                            ItemStylesName[In_StyleIndex]) as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                }
            }
            else//Setting fill and start animation
            {
                // On the style path the Animation_ name is looked up as a Style and applied
                // directly to the shapes, not as a storyboard.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // Same teardown as in the Lighting branch, so an earlier storyboard effect does
                // not keep running under the new style.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }

                    path_for_Andy.Tag = "Stop";
                    J1_for_Andy.Tag = "Stop";
                    J2_for_Andy.Tag = "Stop";
                    path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    J1_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    J2_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                    path_for_Andy.Style = TryFindResource("Animation_NoAnimation") as Style;
                    J1_for_Andy.Style = TryFindResource("Animation_NoAnimation") as Style;
                    J2_for_Andy.Style = TryFindResource("Animation_NoAnimation") as Style;

                    path_for_Andy.Tag = "Start";
                    J1_for_Andy.Tag = "Start";
                    J2_for_Andy.Tag = "Start";

                    Animations = false;
                }
                // Music styles always apply to every area whatever the caller passed, and they set
                // Animations so the next style change runs the teardown above.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") ||
                    ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                // All areas: stops every storyboard, sets the Tags to Stop, pauses, recolours the
                // three shapes, then applies the style and sets the Tags to Start. If no style was
                // found, the Tags stay at Stop.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }
                    path_for_Andy.Tag = "Stop";
                    J1_for_Andy.Tag = "Stop";
                    J2_for_Andy.Tag = "Stop";
                    Thread.Sleep(SleepTime);
                    path_for_Andy.Fill = new SolidColorBrush(
                        Color.FromArgb(new_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    J1_for_Andy.Fill = new SolidColorBrush(
                        Color.FromArgb(new_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    J2_for_Andy.Fill = new SolidColorBrush(
                        Color.FromArgb(new_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        path_for_Andy.Style = StyleResource;
                        J1_for_Andy.Style = StyleResource;
                        J2_for_Andy.Style = StyleResource;
                        path_for_Andy.Tag = "Start";
                        J1_for_Andy.Tag = "Start";
                        J2_for_Andy.Tag = "Start";
                    }
                }
                else
                {
                    // Single area: only that slot's storyboard is stopped and only its shape is
                    // recoloured and restyled, so the other two areas keep their current effect.
                    // For example, In_Area 2 with Animation_Breathing recolours J1_for_Andy and
                    // gives it the Breathing style.
                    if (In_Area > -1)
                    {
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Stop();
                        switch (In_Area)
                        {
                            case 0:
                                path_for_Andy.Fill = new SolidColorBrush(
                                    Color.FromArgb(new_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    path_for_Andy.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    path_for_Andy.Style = StyleResource;
                                    path_for_Andy.Tag = "Start";
                                }
                                break;
                            case 1:
                                J2_for_Andy.Fill = new SolidColorBrush(
                                    Color.FromArgb(new_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    J2_for_Andy.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    J2_for_Andy.Style = StyleResource;
                                    J2_for_Andy.Tag = "Start";
                                }
                                break;
                            case 2:
                                J1_for_Andy.Fill = new SolidColorBrush(
                                    Color.FromArgb(new_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    J1_for_Andy.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    J1_for_Andy.Style = StyleResource;
                                    J1_for_Andy.Tag = "Start";
                                }
                                break;
                        }

                    }
                }
            }
        }
    }
}
