/*
 * Shows a motherboard picture with clickable zones and colour overlays, and mirrors lighting
 * settings onto it. The constructor finds the board's image name for the device, downloads it into
 * a local cache on a background task if needed, and shows it on the UI thread. If there is no
 * image, it shows a bundled fallback and hides the overlays. Six radio buttons, paired by index
 * with six highlight rectangles, report hover and selection through shared MainData indices and
 * host callbacks; the host then calls the Set...Style methods, which read those indices back.
 * SetStyleEffect applies a style index and RGB colour to the three Andy shapes, either as
 * storyboards or as a Style.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Threading.Tasks;
using System.Threading;
using System.IO;
using System.Windows.Media.Animation;
using CS_CommonAPI;
using Windows.System.UserProfile;


namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7B10_1_Z390 : UserControl
    {
        /// <summary>
        /// True while a board-wide storyboard or music style is in effect, so the next Lighting or
        /// static call first stops all storyboards and resets Andy1-3 to red with the
        /// Animation_NoAnimation style.
        /// </summary>
        private bool Animations = false;
        /// <summary>
        /// Style found by name in the static branch of SetStyleEffect; it is applied only when the
        /// lookup found a Style.
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// Host-supplied delegates, run by the radio-button handlers without a null check, so each
        /// must be set before the user hovers over or checks a zone. Their return values are
        /// ignored.
        /// </summary>
        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;
        private Func<object> checked_Callback;

        /// <summary>
        /// Hides the overlays and zone buttons when the fallback picture is shown. Hidden, unlike
        /// Collapsed, keeps their layout space.
        /// </summary>
        private void HiddenAnimation()
        {
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Animation3.Visibility = Visibility.Hidden;
            Andy1.Visibility = Visibility.Hidden;
            Andy2.Visibility = Visibility.Hidden;
            Andy3.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shows the overlays again once the downloaded board picture has loaded.
        /// </summary>
        private void ShowAnimation()
        {
            Animation1.Visibility = Visibility.Visible;
            Animation2.Visibility = Visibility.Visible;
            Animation3.Visibility = Visibility.Visible;
            Andy1.Visibility = Visibility.Visible;
            Andy2.Visibility = Visibility.Visible;
            Andy3.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
        }

        //宣告Storyboard陣列
        Storyboard[] Array_Storyboard = new Storyboard[3];
        //宣告矩形Item串列
        List<Rectangle> listRest = new List<Rectangle>();
        //宣告RadioButton串列
        List<RadioButton> listRadio = new List<RadioButton>();
        //宣告每個動作延遲的時間(毫秒)
        int SleepTime = 10;
        //取得Resource裡面的名稱列表
        string[] ItemStylesName = new string[] { "Animation_Off",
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
                                                  "Animations_ColorRing" // Default動畫(因為怕名稱重複所以借用ColorRing做為Default)
        };
        /// <summary>
        /// Filled in by the constructor's background task; SetStyleEffect does nothing until
        /// SavePath + SaveName names a file that exists.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        /// <summary>
        /// Device is matched against the first field of each image definition entry. The picture
        /// work runs on a background task, so the constructor returns before the picture is shown;
        /// the zone lists and event hooks below are set up synchronously.
        /// </summary>
        public UC_Panel_7B10_1_Z390(string Device)
        {
            InitializeComponent();
            string imageName = string.Empty;
            // Entries are comma-separated as device, market filter, image file name, and the first
            // entry that passes both checks wins.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; ++i)
            {
                string[] splitdata = DataCenter.List_Device_Image_Define[i].Split(',');
                if (splitdata[0].Equals(Device))
                {
                    // An empty market field matches every platform; otherwise the platform's MKT
                    // text must contain it. For example, with MKT "ABC-X", a filter of "ABC"
                    // matches.
                    if (splitdata[1] == "" || DataCenter.PlatformInfo.MKT.Contains(splitdata[1]))
                    {
                        imageName = splitdata[2];
                        break;
                    }
                }
            }
            if (imageName != string.Empty)
            {
                // Runs the download off the UI thread; every control access inside goes back
                // through the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    bool loadingisRun = false;
                    // Invoke is synchronous, so loadingisRun is known before the next step decides
                    // whether this task owns the loading overlay.
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        if (MainData.main_window.Canvas_Loading.Visibility == Visibility.Visible)
                        {
                            loadingisRun = true;
                        }
                    }));
                    // The overlay is started only if no one else is showing it, and the same flag
                    // decides at the end whether this task stops it.
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // Language id 2052 on the OS or display, or home region "CN", picks the first
                    // host; every other case uses the second.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052u || DataCenter.PlatformInfo.DisplayLCID == 2052u || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    }
                    // Images are cached under ProgramData, keyed only by image file name, so a
                    // later run that finds the file skips the download.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = imageName;

                    // A failed download is only logged; the UI step below then finds no file and
                    // falls back to the bundled picture.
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

                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // A cached file that fails to decode is deleted in the catch, so the check
                        // that follows finds it missing and loads the fallback in the same pass.
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                // OnLoad reads the whole file during EndInit, so the file is not
                                // held open afterwards and the catch below can delete it.
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                bitmap.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bitmap.EndInit();
                                bg.Source = bitmap;
                                ShowAnimation();
                            }
                            catch
                            {
                                // Deleting also means the next run downloads the image again
                                // instead of reusing a broken cache.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Reached when the download failed or the cached file was just deleted;
                        // shows the bundled picture and hides the overlays.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                bitmap.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitmap.EndInit();
                                bg.Source = bitmap;
                                HiddenAnimation();
                            }
                            catch
                            {
                            }
                        }

                        // Only the task that showed the loading overlay stops it, so an overlay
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
                // No definition matched this device, so the bundled picture is loaded at once on
                // the UI thread. SavePath and SaveName are never set here, so SetStyleEffect
                // returns straight away.
                try
                {
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmap.EndInit();
                    bg.Source = bitmap;
                    HiddenAnimation();
                }
                catch
                {
                }
            }
            // Rectangle i is the highlight for radio button i, added below. The Set...Style
            // methods index both lists with the same number, so the two orders must stay aligned.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);

            listRadio.Add(IOCover);
            listRadio.Add(PCH);
            listRadio.Add(JRGB);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);
            listRadio.Add(JCORSAIR_STRIP);

            // The Tag holds the index as text, which the hover handlers convert back to an int for
            // MainData.
            for (int i = 0; i < listRadio.Count; ++i)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7B10_1_Z390_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7B10_1_Z390_MouseLeave;
                listRadio[i].Checked += UC_Panel_7B10_1_Z390_Checked;
            }
        }

        /// <summary>
        /// Turns the checked zone into MainData.iCheckedCallBackIndex (0-5) and notifies the host,
        /// which is expected to call SetCheckedStyle.
        /// </summary>
        private void UC_Panel_7B10_1_Z390_Checked(object sender, RoutedEventArgs e)
        {
            // Dispatches on the control's Name, so renaming a radio button in XAML changes which
            // branch runs.
            switch ((sender as RadioButton).Name)
            {
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback();
                    break;
                case "PCH":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback();
                    break;
                case "JRGB":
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
                // The strip zone writes index 5 unless the current index is 6 to 8. Such a value
                // is left as it is, and in that case no callback fires.
                case "JCORSAIR_STRIP":
                    if (MainData.iCheckedCallBackIndex <= 5 || MainData.iCheckedCallBackIndex > 8)
                    {
                        MainData.iCheckedCallBackIndex = 5;
                        CheckedCallback();
                    }
                    break;
                // Only the six buttons above are hooked, so this branch sets index 5 without
                // calling the host.
                default:
                    MainData.iCheckedCallBackIndex = 5;
                    break;
            }
        }

        /// <summary>
        /// Publishes the zone index from the Tag and lets the host call SetMouseLeaveStyle to
        /// restore the highlight.
        /// </summary>
        private void UC_Panel_7B10_1_Z390_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = System.Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        /// <summary>
        /// Publishes the zone index from the Tag and lets the host call SetMouseEnterStyle.
        /// </summary>
        private void UC_Panel_7B10_1_Z390_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = System.Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// Dims the hovered zone's rectangle to 0.2. Index values above 8 mean no zone on this
        /// panel, and nothing changes.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 8)
            {
                return;
            }
            else
            {
                // Indexes 5 to 8 all map to the sixth rectangle; for example, 7 highlights
                // listRest[5].
                if (MainData.iEnterCallBackIndex < 5)
                {
                    listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
                }
                else
                {
                    listRest[5].Opacity = 0.2;
                }
            }
        }

        /// <summary>
        /// Restores the left zone's rectangle to 0.1 if its button is checked or 0 if not, using
        /// the same 0-4 versus 5-8 mapping as SetMouseEnterStyle.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 8)
            {
                return;
            }
            else
            {
                if (MainData.iLeaveCallBackIndex < 5)
                {
                    // IsChecked is a nullable bool; .Value relies on these buttons never being in
                    // the indeterminate state.
                    if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
                    {
                        listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                    }
                    else
                    {
                        listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
                    }
                }
                else
                {
                    if (listRadio[5].IsChecked.Value)
                    {
                        listRest[5].Opacity = 0.1;
                    }
                    else
                    {
                        listRest[5].Opacity = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the shared checked index. Values above 8 clear every highlight and selection,
        /// and values 5 to 8 select the sixth button.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex > 8)
            {
                ClearAllRect();
                return;
            }
            else
            {
                if (MainData.iCheckedCallBackIndex < 5)
                {
                    // If the button was not checked, setting IsChecked raises its Checked event,
                    // so the handler above runs and may call CheckedCallback again. The sixth
                    // button keeps an index of 6 to 8 unchanged, as its handler's comment notes.
                    listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
                }
                else
                {
                    listRadio[5].IsChecked = true;
                }
                // All highlight rectangles go back to 0 after a selection, so no hover highlight
                // is left behind.
                foreach (Rectangle item in listRest)
                {
                    item.Opacity = 0;
                }
            }
        }

        /// <summary>
        /// Called by the MouseEnter handler after it writes MainData.iEnterCallBackIndex.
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
        /// Resets every highlight to 0 and unchecks every zone button.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Rectangle item in listRest)
            {
                item.Opacity = 0;
            }
            foreach (var item2 in listRadio)
            {
                item2.IsChecked = false;
            }
        }

        /// <summary>
        /// In_Area picks one of the three Andy shapes (0-2) unless In_AllArea is set. In_StyleIndex
        /// indexes ItemStylesName (0-29). In_ColorValue must hold at least three bytes, R, G, B.
        /// Styles whose names start with "Animations" run storyboards kept in Array_Storyboard; the
        /// others apply a Style to the Andy shapes.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // No cached board picture means the overlays are hidden, so there is nothing to
            // update.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }
            //舊Ａ卡Vcore的部位為7,需要特別判斷
            if (In_Area == 7 && In_StyleIndex == 14)
            {
                // Index 14 would otherwise be a music style; for area 7 it becomes the last entry,
                // which is the only style accepted for areas above 2.
                In_StyleIndex = 29;
            }
            // Keeps areas up to 2 for every style, and higher areas only for style 29. For
            // example, area 3 with style 5 returns here, and area 7 with style 14 continues as
            // style 29.
            if (In_Area > 2 && In_StyleIndex != 29)
                return;
            //Alpha
            byte temp_Alpha = 0xFF;
            //黑色時Alpha值設為0
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
            {
                // Pure black is shown as transparent; for example, {0,0,0} gives alpha 0, while
                // {0,0,1} keeps alpha 255.
                temp_Alpha = 0x00;
            }

            // The storyboard overlays start hidden on every call; only the general storyboard path
            // below shows them again.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Animation3.Visibility = Visibility.Hidden;

            //開始播放模式
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // SleepTime is 10 ms, and this blocks the calling thread before the storyboard is
                // swapped.
                Thread.Sleep(SleepTime);
                // Names on this list keep their colours from their storyboards or styles; only the
                // remaining animated names are recoloured in the switch below.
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
                        //Animations_Meteor
                        case "Animations_Meteor":
                            // Each animated style has its own set of named shapes, so only the
                            // shapes of the chosen style take the colour.
                            Meteor1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        //Animations_Stack
                        case "Animations_Stack":
                            Stack1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Energy":
                            Energy_all.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_JCORSAIR_Marquee":
                            MQ1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            MQ2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            MQ3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            MQ4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        default:
                            break;
                    }
                }

                //開始播放模式
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // A board-wide storyboard was running, so all slots are stopped and the Andy
                    // shapes are reset before per-area storyboards take over.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }
                        Andy1.Tag = "Stop";
                        Andy2.Tag = "Stop";
                        Andy3.Tag = "Stop";
                        Andy1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Andy2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0)); ;
                        Andy3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0)); ;
                        Andy1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Andy2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Andy3.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Andy1.Tag = "Start";
                        Andy2.Tag = "Start";
                        Andy3.Tag = "Start";
                        Animations = false;
                    }
                    // SDK
                    if (In_AllArea)
                    {
                        // Each area gets its own storyboard, named style plus "_" plus the area
                        // number, loaded into the matching slot.
                        for (int i = 0; i < 3; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    // Original
                    else if (In_Area > -1)
                    {
                        // In_Area is 0 to 2 here, because styles other than 29 were dropped above
                        // for higher areas. Negative values skip this block.
                        switch (In_Area)
                        {
                            case 0:
                                Andy1.Tag = "Stop";
                                break;
                            case 1:
                                Andy2.Tag = "Stop";
                                break;
                            case 2:
                                Andy3.Tag = "Stop";
                                break;
                        }
                        // For example, Animations_Lighting with area 1 loads the resource
                        // "Animations_Lighting_1" into slot 1 and starts it.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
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
                                Array_Storyboard[i].Stop();
                        }
                        // Marks a board-wide storyboard so that the next Lighting or static call
                        // resets the Andy shapes first.
                        Animations = true;
                        // Undoes the hiding done at the start of this method; this is the only
                        // path that shows these overlays again.
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        Animation3.Visibility = Visibility.Visible;
                        // A style storyboard found by name replaces whatever was in slot 0. Slots
                        // 1 and 2 keep their per-area storyboards, stopped above.
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                }
            }
            //切換不播放模式
            else
            {
                //判斷有無停止，有的話需要重新載入，
                //否則雖然會回復原始狀態，SDK在播放會變成會直接另參數
                //像是Andy1大三角形內呈現Meteor的白色，後面呈現紅色
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // Stops any board-wide storyboard and returns Andy1-3 to red with the no-animation
                // style, so the new style starts from a known state.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }
                    Andy1.Tag = "Stop";
                    Andy2.Tag = "Stop";
                    Andy3.Tag = "Stop";
                    Andy1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    Andy2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0)); ;
                    Andy3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0)); ;
                    Andy1.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Andy2.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Andy3.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Andy1.Tag = "Start";
                    Andy2.Tag = "Start";
                    Andy3.Tag = "Start";
                    Animations = false;
                }

                // Music styles always cover the whole board and set the flag, so the next call
                // resets the shapes again.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") ||
                    ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // Stops all three slots, then colours and styles the three shapes together.
                if (In_AllArea)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }
                    Andy1.Tag = "Stop";
                    Andy2.Tag = "Stop";
                    Andy3.Tag = "Stop";
                    // Blocks for SleepTime (10 ms) between setting the Tag to Stop and applying
                    // the new fill and style.
                    Thread.Sleep(SleepTime);
                    // Fill is a local value, which in WPF outranks style setters, so the chosen
                    // colour stays unless a storyboard animates Fill.
                    Andy1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Andy2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Andy3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    // If no Style has this name, the shapes keep their new colour and previous
                    // style, and the Tag stays at Stop.
                    if (StyleResource != null)
                    {
                        Andy1.Style = StyleResource;
                        Andy2.Style = StyleResource;
                        Andy3.Style = StyleResource;
                        Andy1.Tag = "Start";
                        Andy2.Tag = "Start";
                        Andy3.Tag = "Start";
                    }
                }
                else
                {
                    // Only the chosen area is changed; its slot's storyboard is stopped first so
                    // it does not keep animating the new colour.
                    if (In_Area > -1)
                    {
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Stop();
                        }
                        switch (In_Area)
                        {
                            case 0:
                                Andy1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                // Each area follows the same order: set Tag to Stop, wait
                                // SleepTime, swap the style, set Tag to Start.
                                if (StyleResource != null)
                                {
                                    Andy1.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Andy1.Style = StyleResource;
                                    Andy1.Tag = "Start";
                                }
                                break;
                            case 1:
                                Andy2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Andy2.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Andy2.Style = StyleResource;
                                    Andy2.Tag = "Start";
                                }
                                break;
                            case 2:
                                Andy3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Andy3.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Andy3.Style = StyleResource;
                                    Andy3.Tag = "Start";
                                }
                                break;
                            // Areas above 2 reach here only with style 29, which takes the
                            // storyboard path, so this branch leaves everything as it is.
                            default:
                                break;
                        }
                    }
                }
            }
        }
    }
}
