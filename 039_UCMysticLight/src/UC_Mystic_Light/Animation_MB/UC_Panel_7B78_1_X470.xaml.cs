/*
 * Shows a board picture with clickable zones and draws lighting effects over it. The constructor
 * picks the picture for the given device, downloads and caches it on a worker task, and shows it
 * with the effect overlay, or falls back to a built-in picture with the overlay hidden. Ten radio
 * buttons map zones to indexes 0 to 9, which pass through shared MainData fields and
 * owner-supplied callbacks. The owner then calls the Set*Style methods to update highlight
 * rectangles. SetStyleEffect turns an area, a style index and an RGB colour into a storyboard or a
 * Style on eight overlay paths, stopping running storyboards first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Threading.Tasks;
using System.IO;
using CS_CommonAPI;
using UC_Mystic_Light;
using System.IO.Compression;
using System.ComponentModel;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// Interaction logic for UC_Panel_7B78_1_X470.xaml
    /// </summary>
    public partial class UC_Panel_7B78_1_X470 : UserControl
    {
        /// <summary>
        /// True while a whole-board effect owns the paths: a storyboard from slot 0, or the
        /// CPU-temperature or music style. The next effect that is not a whole-board storyboard
        /// resets all paths to red with no animation before applying itself.
        /// </summary>
        bool Animations;
        /// <summary>
        /// Style looked up by the last non-storyboard call to SetStyleEffect; it may be null if no
        /// resource has that key, and then fills change but styles do not.
        /// </summary>
        Style StyleResource;

        /// <summary>
        /// Used when only the fallback picture is available: the effect overlays and radio buttons
        /// are hidden, but the root stays visible so the picture still shows.
        /// </summary>
        void HiddenAnimation()
        {
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Used once the downloaded picture has loaded; makes the overlays and zone buttons visible
        /// and reveals the root, which the constructor hid.
        /// </summary>
        void ShowAnimation()
        {
            Animation1.Visibility = Visibility.Visible;
            Animation2.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// One storyboard slot per lighting area 0 to 7. Slot 0 also holds the single whole-board
        /// storyboard, so starting one replaces whatever area 0 held.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[8];

        /// <summary>
        /// Highlight rectangles, filled in the same order as listRadio so that one index addresses
        /// a button and its rectangle.
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();
        /// <summary>
        /// Zone buttons; the position of each button is also its Tag and the index sent to the
        /// callbacks.
        /// </summary>
        List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Milliseconds the calling thread blocks between marking a path "Stop" and giving it a new
        /// fill or style.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Indexed by In_StyleIndex; each entry is also a resource key. Names that start with
        /// "Animations" resolve to Storyboards, and the rest resolve to Styles. Several indexes
        /// share a key: 1 and 17 both run the rainbow storyboard, and 12, 13 and 15 share one music
        /// key.
        /// </summary>
        string[] ItemStylesName = new string[] { "Animation_Off", "Animations_Rainbow", "Animations_Marquee", "Animations_Meteor", "Animations_Stack",
                                                 "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animations_Lighting",
                                                 "Animation_CPUTemp", "Animation_Random", "Animation_MusicPOP",  "Animation_MusicPOP",  "Animation_Music", 
                                                 "Animation_MusicPOP", "Animation_Music", "Animations_Rainbow" };

        /// <summary>
        /// Filled in by the download task; SetStyleEffect checks SavePath + SaveName to decide
        /// whether the overlay picture is in use.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;
        /// <summary>
        /// Device is matched against the first field of each image definition. The constructor
        /// never waits for the download, so bg.Source and the overlay visibility may be set after
        /// it returns.
        /// </summary>
        public UC_Panel_7B78_1_X470(string Device)
        {
            InitializeComponent();

            // Stays hidden until ShowAnimation or HiddenAnimation runs, so no half-set-up panel is
            // shown.
            LayoutRoot.Visibility = Visibility.Hidden;
            //view
            string imageName = string.Empty;
            // Each definition is "device,market,image". The first entry for this device whose
            // market field is empty or appears in the platform's market string wins. If a board
            // has two entries, the one listed first takes priority.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // Split without a length check, so every definition must have at least three
                // comma-separated fields.
                string[] a = DataCenter.List_Device_Image_Define[i].Split(',');
                if (a[0].Equals(Device))
                {
                    if ((a[1] == "") || (DataCenter.PlatformInfo.MKT.Contains(a[1])))
                    {
                        imageName = a[2];
                        break;
                    }
                }
            }


            // Without a matching definition, the else branch shows the built-in picture at once,
            // with no task.
            if (imageName != string.Empty)
            {
                // Runs off the UI thread so the download and its Thread.Sleep waits do not freeze
                // the window; every control access is marshalled through the Dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // A synchronous Invoke, so the answer is known before deciding. If a loading
                    // overlay is already showing, this task neither starts nor later stops it.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // Locale IDs from the platform info and the Windows home region choose between
                    // the two download hosts; either matching condition picks the first.
                    if ((DataCenter.PlatformInfo.OS_LCID == 2052) || (DataCenter.PlatformInfo.DisplayLCID == 2052) || (Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN"))
                    {
                        DownloadUrl = @" https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = @" https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }
                    // The cache folder lives under ProgramData. A file already there is reused, so
                    // a picture is downloaded only once per machine until it is deleted.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;

                    // Skips the network entirely when the cached file is present.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // At most three attempts, with a 100 ms pause after each failed one. A
                        // successful download breaks out at once.
                        for (int i = 0; i < 3; i++)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                // Download success does not prove the file is visible yet, so
                                // existence is polled up to three times at 100 ms intervals, about
                                // 300 ms in all. If it still is not there, the UI step below uses
                                // the fallback.
                                for (int r = 0; r < 3; r++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (r + 1).ToString());
                                    }
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                            }
                            Thread.Sleep(100);
                        }
                    }

                    // BeginInvoke queues the picture load on the UI thread without blocking this
                    // worker task.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // A file that exists but fails to decode is logged and deleted. The second
                        // check below then sees it missing and shows the fallback, and the next
                        // run will download it again.
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                // OnLoad reads the whole image during EndInit and releases the
                                // file. Without it, the delete in the catch block and later
                                // downloads could find the file still open.
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;//OnLoad
                                bitmap.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bitmap.EndInit();
                                bg.Source = bitmap;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Deliberately a separate if rather than else: it also catches a file
                        // deleted by the failed load just above.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                bitmap.UriSource = new Uri(@"pack://application:,,,/" + MainData.GetAssemblyDynamicName + ";Component/" + "Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitmap.EndInit();
                                bg.Source = bitmap;
                                HiddenAnimation();
                            }
                            catch(Exception)
                            {
                            }
                        }

                        // Only hides the loading overlay if this task showed it, so an overlay
                        // started elsewhere keeps running.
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
                // Same fallback as the task path: the packaged picture, loaded from the assembly's
                // resources, with the effect overlay hidden.
                try
                {
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.UriSource = new Uri(@"pack://application:,,,/" + MainData.GetAssemblyDynamicName + ";Component/" + "Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmap.EndInit();
                    bg.Source = bitmap;
                    HiddenAnimation();
                }
                catch (Exception)
                {
                }
            }

            //start
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);
            listRest.Add(Rect7);
            listRest.Add(Rect8);
            listRest.Add(Rect9);
            listRest.Add(Rect10);

            // Adding order defines the zone indexes 0 to 9, which must match listRest and the
            // areas used by the owner.
            listRadio.Add(IOCover);
            listRadio.Add(MysticLight1);
            listRadio.Add(MysticLight2);
            listRadio.Add(UC_Mystic_LightRb);
            listRadio.Add(MysticLight4);
            listRadio.Add(LOGO1);
            listRadio.Add(LOGO2);
            listRadio.Add(Extend);
            listRadio.Add(JRAINBOW);
            listRadio.Add(JCORSAIR_STRIP);

            // Tags are index strings that the handlers parse back with Convert.ToInt32. Each
            // callback must be assigned before a button raises an event, because the handlers call
            // Invoke directly.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += new MouseEventHandler(UC_Panel_7B78_1_X470_MouseEnter);
                listRadio[i].MouseLeave += new MouseEventHandler(UC_Panel_7B78_1_X470_MouseLeave);
                listRadio[i].Checked += new RoutedEventHandler(UC_Panel_7B78_1_X470_Checked);
            }
        }

        /// <summary>
        /// Publishes the checked zone through MainData.iCheckedCallBackIndex before each
        /// CheckedCallback call, so the receiver reads the index from the shared field rather than
        /// from an argument.
        /// </summary>
        private void UC_Panel_7B78_1_X470_Checked(object sender, RoutedEventArgs e)
        {
            // The first invoke uses the index parsed from the Tag. The switch below may set the
            // index and invoke again for the same click.
            MainData.iCheckedCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            CheckedCallback.Invoke();
            // Matched names get a fixed index matching their list position. The last zone only
            // invokes if the current index is at most 9, and any unmatched name sets index 9
            // without invoking.
            switch ((sender as RadioButton).Name)
            {
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback.Invoke();
                    break;
                case "MysticLight1":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback.Invoke();
                    break;
                case "MysticLight2":
                    MainData.iCheckedCallBackIndex = 2;
                    CheckedCallback.Invoke();
                    break;
                case "UC_Mystic Light":
                    MainData.iCheckedCallBackIndex = 3;
                    CheckedCallback.Invoke();
                    break;
                case "MysticLight4":
                    MainData.iCheckedCallBackIndex = 4;
                    CheckedCallback.Invoke();
                    break;
                case "LOGO1":
                    MainData.iCheckedCallBackIndex = 5;
                    CheckedCallback.Invoke();
                    break;
                case "LOGO2":
                    MainData.iCheckedCallBackIndex = 6;
                    CheckedCallback.Invoke();
                    break;
                case "Extend":
                    MainData.iCheckedCallBackIndex = 7;
                    CheckedCallback.Invoke();
                    break;
                case "JRAINBOW":
                    MainData.iCheckedCallBackIndex = 8;
                    CheckedCallback.Invoke();
                    break;
                case "JCORSAIR_STRIP":
                    if (MainData.iCheckedCallBackIndex <= 9)
                    {
                        MainData.iCheckedCallBackIndex = 9;
                        CheckedCallback.Invoke();
                    }
                    break;
                default:
                    MainData.iCheckedCallBackIndex = 9;
                    break;
            }
        }

        /// <summary>
        /// Mirror of the enter handler; the receiver reads MainData.iLeaveCallBackIndex, which
        /// SetMouseLeaveStyle also uses.
        /// </summary>
        private void UC_Panel_7B78_1_X470_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback.Invoke();
        }

        /// <summary>
        /// Stores the hovered zone index in MainData.iEnterCallBackIndex and notifies the owner;
        /// SetMouseEnterStyle reads the same field.
        /// </summary>
        private void UC_Panel_7B78_1_X470_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback.Invoke();
        }

        /// <summary>
        /// Makes the hovered zone's rectangle visible at opacity 0.2. Indexes above 12 are ignored,
        /// and 9 to 12 all use the last rectangle. For example, index 11 lights listRest[9].
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 12)
                return;

            if (MainData.iEnterCallBackIndex >= 9)
            {
                listRest[9].Opacity = 0.2;
            }
            else
            {
                listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
            }
        }
        /// <summary>
        /// Restores the rectangle after hover: 0.1 if its button is checked, otherwise 0
        /// (invisible). Indexes 9 to 12 again share slot 9, and indexes above 12 change nothing.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 12)
                return;

            if (MainData.iLeaveCallBackIndex >= 9)
            {
                if (listRadio[9].IsChecked.Value)
                {
                    listRest[9].Opacity = 0.1;
                }
                else
                {
                    listRest[9].Opacity = 0;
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
        /// Checks the zone named by MainData.iCheckedCallBackIndex and then zeroes every
        /// rectangle's opacity. Checking a radio button can raise Checked, which calls back into
        /// the owner.
        /// </summary>
        public void SetCheckedStyle()
        {
            // An index above 12 means no zone applies: all highlights and checks are cleared
            // instead.
            if (MainData.iCheckedCallBackIndex > 12)
            {
                ClearAllRect();
                return;
            }
            if (MainData.iCheckedCallBackIndex >= 9)
            {
                listRadio[9].IsChecked = true;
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

        /// <summary>
        /// Owner-supplied notifications. The handlers invoke them with no null check, and their
        /// return values are ignored.
        /// </summary>
        Func<object> mouse_enter_Callback = null;
        Func<object> mouse_leave_Callback = null;
        Func<object> checked_Callback = null;
        public Func<object> MouseEnterCallback { get => mouse_enter_Callback; set => mouse_enter_Callback = value; }
        public Func<object> MouseLeaveCallback { get => mouse_leave_Callback; set => mouse_leave_Callback = value; }
        public Func<object> CheckedCallback { get => checked_Callback; set => checked_Callback = value; }
        /// <summary>
        /// Resets every highlight to invisible and unchecks every zone button. Unchecking does not
        /// raise Checked, so no callbacks fire.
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
        /// Applies style In_StyleIndex in colour In_ColorValue (R, G, B; at least three bytes) to
        /// one area 0 to 7 or, with In_AllArea, to the whole board. Area -1 with In_AllArea false
        /// applies no area-specific change. Area indexes map to paths in reverse: 0 is Path7, 6 is
        /// Path1 and 7 is Path_extend.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Does nothing unless the downloaded picture exists on disk, because the overlay paths
            // belong to that picture.
            if (!File.Exists(SavePath + SaveName))
                return;

            // Rejects areas past the eight storyboard slots before any of them is indexed.
            if (In_Area > 7)
                return;

            Byte MinBrightness;
            // Running storyboards are stopped before any change. A single-area effect only stops
            // that area's storyboard; a whole-board effect stops them all.
            bool wholeBoard = In_AllArea || Animations
                || (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0 && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                || ItemStylesName[In_StyleIndex].Equals("Animation_CPUTemp") || ItemStylesName[In_StyleIndex].Equals("Animation_Music");
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null && (wholeBoard || i == In_Area))
                    Array_Storyboard[i].Stop();
            }
            // Black is treated as "off": colour {0,0,0} gives alpha 0, a fully transparent fill.
            // Any other colour, for example {255,0,0}, gives an opaque fill.
            MinBrightness = 255;
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                MinBrightness = 0;
            }

            // An ordinal prefix test: "Animations_Meteor" matches, but singular names such as
            // "Animation_Breathing" do not and take the Style branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Blocks the calling thread for SleepTime after the storyboards were stopped
                // above.
                Thread.Sleep(SleepTime);
                // Every storyboard effect except rainbow and lighting first gets all eight paths
                // filled with the chosen colour.
                if ((!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow")) && (!ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")) && (!ItemStylesName[In_StyleIndex].Equals("Animations_CPUTemp")))
                {
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path5.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path6.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path7.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_extend.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }

                // Lighting is the only storyboard effect that can run per area. Its keys are the
                // style name plus "_" and the area number, for example "Animations_Lighting_3".
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // Leaving a whole-board effect: every path is marked "Stop", set to opaque red
                    // with the no-animation style, then marked "Start", and the flag clears. Only
                    // then do per-area storyboards begin.
                    if (Animations)
                    {
                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path4.Tag = "Stop";
                        Path5.Tag = "Stop";
                        Path6.Tag = "Stop";
                        Path7.Tag = "Stop";
                        Path_extend.Tag = "Stop";

                        Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path5.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path6.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path7.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_extend.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                        Path1.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                        Path2.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                        Path3.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                        Path4.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                        Path5.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                        Path6.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                        Path7.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                        Path_extend.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Path5.Tag = "Start";
                        Path6.Tag = "Start";
                        Path7.Tag = "Start";
                        Path_extend.Tag = "Start";
                        Animations = false;
                    }


                    // Looks up and starts all eight area storyboards. Slots with no matching
                    // resource become null and are skipped, here and by later stop loops.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            /* Animations_Lighting_{0~7} */
                            Array_Storyboard[i] = (this).TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Marks only the path for this area as "Stop", using the reversed mapping
                        // (area 0 is Path7), before its storyboard is replaced.
                        switch (In_Area)
                        {
                            case 0:
                                Path7.Tag = "Stop";
                                break;
                            case 1:
                                Path6.Tag = "Stop";
                                break;
                            case 2:
                                Path5.Tag = "Stop";
                                break;
                            case 3:
                                Path4.Tag = "Stop";
                                break;
                            case 4:
                                Path3.Tag = "Stop";
                                break;
                            case 5:
                                Path2.Tag = "Stop";
                                break;
                            case 6:
                                Path1.Tag = "Stop";
                                break;
                            case 7:
                                Path_extend.Tag = "Stop";
                                break;
                        }

                        /* Animations_Lighting_{0~7} */
                        Array_Storyboard[In_Area] = (this).TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        // TryFindResource returns null for a missing key, so a missing storyboard
                        // leaves the area untouched instead of throwing.
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else
                {
                    // Any other storyboard effect is whole-board: the flag is set so that the next
                    // non-storyboard effect resets the paths, and the storyboard is kept in slot
                    // 0.
                    Animations = true;
                    Array_Storyboard[0] = (this).TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                // Style branch: the style is looked up once here and reused for every path changed
                // below.
                StyleResource = (this).TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // Same reset as in the lighting branch, for when the previous effect owned the
                // whole board.
                if (Animations)
                {
                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";
                    Path5.Tag = "Stop";
                    Path6.Tag = "Stop";
                    Path7.Tag = "Stop";
                    Path_extend.Tag = "Stop";

                    Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path5.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path6.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path7.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path_extend.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                    Path1.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                    Path2.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                    Path3.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                    Path4.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                    Path5.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                    Path6.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                    Path7.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                    Path_extend.Style = (this).TryFindResource("Animation_NoAnimation") as Style;
                    Path1.Tag = "Start";
                    Path2.Tag = "Start";
                    Path3.Tag = "Start";
                    Path4.Tag = "Start";
                    Path5.Tag = "Start";
                    Path6.Tag = "Start";
                    Path7.Tag = "Start";
                    Path_extend.Tag = "Start";
                    Animations = false;
                }


                // CPU-temperature and music styles are always whole-board. They set the flag, so
                // the next call resets the paths before applying itself.
                if ((ItemStylesName[In_StyleIndex].Equals("Animation_CPUTemp")) || (ItemStylesName[In_StyleIndex].Equals("Animation_Music")))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                // Whole-board style: every path gets the new fill. The style and the "Start" marks
                // follow only when the style resource was found; otherwise the paths stay marked
                // "Stop".
                if (In_AllArea)
                {
                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";
                    Path5.Tag = "Stop";
                    Path6.Tag = "Stop";
                    Path7.Tag = "Stop";
                    Path_extend.Tag = "Stop";
                    // The pause comes after the "Stop" marks and before the new fills and style
                    // are set.
                    Thread.Sleep(SleepTime);
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path5.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path6.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path7.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_extend.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        Path3.Style = StyleResource;
                        Path4.Style = StyleResource;
                        Path5.Style = StyleResource;
                        Path6.Style = StyleResource;
                        Path7.Style = StyleResource;
                        Path_extend.Style = StyleResource;
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Path5.Tag = "Start";
                        Path6.Tag = "Start";
                        Path7.Tag = "Start";
                        Path_extend.Tag = "Start";

                    }
                }
                else
                {
                    // Area -1 with In_AllArea false falls through without changes.
                    if (In_Area > -1)
                    {
                        // Stops any lighting storyboard left on this area so it does not keep
                        // animating over the new style.
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Stop();
                        }
                        // Worked case: area 2, index 6 ("Animation_Flashing"), colour {0,128,255}.
                        // Only storyboard slot 2 is stopped, Path5 gets opaque fill
                        // (255,0,128,255), is marked "Stop", waits 10 ms, receives the flashing
                        // style and is marked "Start". Each case differs only in which path it
                        // targets.
                        switch (In_Area)
                        {
                            case 0:
                                Path7.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path7.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path7.Style = StyleResource;
                                    Path7.Tag = "Start";
                                }
                                break;
                            case 1:
                                Path6.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path6.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path6.Style = StyleResource;
                                    Path6.Tag = "Start";
                                }
                                break;
                            case 2:
                                Path5.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path5.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path5.Style = StyleResource;
                                    Path5.Tag = "Start";
                                }
                                break;
                            case 3:
                                Path4.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path4.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path4.Style = StyleResource;
                                    Path4.Tag = "Start";
                                }
                                break;
                            case 4:
                                Path3.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path3.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path3.Style = StyleResource;
                                    Path3.Tag = "Start";
                                }
                                break;
                            case 5:
                                Path2.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path2.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path2.Style = StyleResource;
                                    Path2.Tag = "Start";
                                }
                                break;
                            case 6:
                                Path1.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path1.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path1.Style = StyleResource;
                                    Path1.Tag = "Start";
                                }
                                break;
                            case 7:
                                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(MinBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path_extend.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path_extend.Style = StyleResource;
                                    Path_extend.Tag = "Start";
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
