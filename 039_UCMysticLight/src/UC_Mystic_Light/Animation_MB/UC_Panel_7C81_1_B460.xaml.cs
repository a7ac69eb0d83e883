/*
 * Shows a motherboard picture with five selectable zones (PCH, JRGB1, JRGB2, JRAINBOW1, JRAINBOW2)
 * and draws lighting effects over three of them. The constructor finds the image name for the
 * given device and loads the image on a background task. The task downloads the image into a local
 * cache if it is missing, then switches back to the UI thread to show it, or shows a built-in
 * fallback picture and hides the effect shapes. The radio-button handlers only store an index in
 * MainData and call the host's callbacks, and the host then calls the public Set…Style methods,
 * which read that same index back. SetStyleEffect sets colours, styles and storyboards, and does
 * nothing unless the cached image file exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using CS_CommonAPI;
using Windows.System;


namespace UC_Mystic_Light.Animation_MB
{

    /// <summary>
    /// UC_Panel_7C81_1_B460.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C81_1_B460 : UserControl
    {
        /// <summary>
        /// Set to true when a storyboard effect or a music style has been started. The next
        /// Lighting or general effect checks it so it can stop those storyboards and reset the
        /// three base shapes before applying itself.
        /// </summary>
        bool Animations;

        /// <summary>
        /// Holds the Style looked up by the most recent general (non-"Animations") effect. It is
        /// reassigned on every such call and may be null when the resource is not found.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// The three callbacks are invoked with no null check, so the host must assign them before
        /// the user can hover over or check a zone button.
        /// </summary>
        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;
        private Func<object> checked_Callback;

        //
        // 摘要:
        //     //取得或設定滑鼠移進時回呼方法參照值
        public Func<object> MouseEnterCallback { get => mouse_enter_Callback; set => mouse_enter_Callback = value; }
        // 摘要:
        //     //取得或設定滑鼠移出時回呼方法參照值
        public Func<object> MouseLeaveCallback { get => mouse_leave_Callback; set => mouse_leave_Callback = value; }
        // 摘要:
        //     //取得或設定Checked時回呼方法參照值
        public Func<object> CheckedCallback { get => checked_Callback; set => checked_Callback = value; }

        // 摘要:
        //     //初始化 UC_Panel_7C81_1_B460 類別的新執行個體
        public UC_Panel_7C81_1_B460(string Device)
        {
            // InitializeComponent must run first, because every named element used below
            // (LayoutRoot, bg, Rect1…, PCH…) is created by it.
            InitializeComponent();

            // The whole panel stays hidden until ShowAnimation or HiddenAnimation makes LayoutRoot
            // visible, so the user never sees a half-loaded picture.
            LayoutRoot.Visibility = Visibility.Hidden;

            // An empty imageName means no matching entry was found, and the code below then takes
            // the fallback-image branch.
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // Each entry is comma-separated: field 0 is the device id, field 1 is an MKT
                // filter, and field 2 is the image file name.
                string[] arrDevice = DataCenter.List_Device_Image_Define[i].Split(',');
                //Checking MKT
                if (arrDevice[0].Equals(Device))
                {
                    // An empty filter matches any platform; otherwise PlatformInfo.MKT must
                    // contain it. The first matching entry wins because of the break.
                    if (arrDevice[1] == "" || DataCenter.PlatformInfo.MKT.Contains(arrDevice[1]))
                    {
                        imageName = arrDevice[2];
                        break;
                    }
                }
            }

            // When a name was found, the slow work (download and file checks) runs on a
            // thread-pool task so the constructor returns at once.
            if (imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // Invoke is synchronous, so the task learns whether the loading overlay was
                    // already visible before deciding to show it. The panel hides the overlay
                    // later only if it was the one that showed it.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        // BeginInvoke queues the overlay start on the UI thread without blocking
                        // the task.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    // When the OS or display LCID is 2052, or the home geographic region is "CN",
                    // the first download host is used; otherwise the second one is used.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate.cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    }
                    // SavePath and SaveName are fields, not locals, because SetStyleEffect later
                    // tests the same file to decide whether effects may be drawn.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;


                    // A file already in the cache is reused, so the network is touched only on the
                    // first load for that image name.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Up to three download attempts are made, with 100 ms between failures.
                        // After three failures the file is still absent and the fallback branch
                        // below handles it.
                        for (int i = 0; i < 3; i++)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + (SavePath + SaveName));

                                // After a reported success, the code polls up to three times at
                                // 100 ms intervals for the file to appear before moving on.
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName)) break;
                                    Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1));
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + (SavePath + SaveName));
                                Thread.Sleep(100);
                            }
                        }
                    }

                    // Image loading and element changes must run on the UI thread, so the task
                    // hands the rest of the work to the dispatcher.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage MyImage = new BitmapImage();
                                MyImage.BeginInit();
                                // OnLoad makes the bitmap read the whole file during EndInit, so
                                // the cached file is not held open afterwards.
                                MyImage.CacheOption = BitmapCacheOption.OnLoad;
                                MyImage.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                MyImage.EndInit();
                                bg.Source = MyImage;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                // A file that cannot be decoded is deleted, so the next load
                                // downloads it again. The check that follows then finds no file
                                // and shows the fallback instead.
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is a separate if, not an else, so that it also catches the case
                        // where the block above has just deleted a file that would not decode.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage MyImage = new BitmapImage();
                                MyImage.BeginInit();
                                MyImage.CacheOption = BitmapCacheOption.OnLoad;
                                MyImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                MyImage.EndInit();
                                bg.Source = MyImage;
                                // With only the built-in picture available, the effect shapes and
                                // zone buttons are hidden but the panel itself becomes visible.
                                HiddenAnimation();
                            }
                            catch
                            { }
                        }
                        // The overlay is stopped only when this panel started it. An overlay that
                        // was already running stays under its owner's control.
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
                try
                {
                    // No image is defined for this device, so the built-in picture is loaded right
                    // away on the UI thread without starting a task.
                    BitmapImage MyImage = new BitmapImage();
                    MyImage.BeginInit();
                    MyImage.CacheOption = BitmapCacheOption.OnLoad;
                    MyImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    MyImage.EndInit();
                    bg.Source = MyImage;
                    HiddenAnimation();
                }
                catch
                { }
            }


            #region UI排版初始化

            //# 各按鈕停留處理用
            listRest.Add(Rect1);
            // listRest and listRadio are filled in the same order, so index i refers to one zone
            // in both lists. The Set…Style methods rely on this pairing.
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);

            //# 記錄各按鈕陣列
            listRadio.Add(PCH);
            listRadio.Add(JRGB1);
            listRadio.Add(JRGB2);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);


            //# 註冊事件
            for (int i = 0; i < listRadio.Count; i++)
            {
                // The Tag holds the list index as a string. The MouseEnter and MouseLeave handlers
                // parse it back to find the matching highlight rectangle.
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7C81_1_Z490_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7C81_1_Z490_MouseLeave;
                listRadio[i].Checked += UC_Panel_7C81_1_Z490_Checked;
            }
            #endregion
        }
        //RadioButton Checked 回應事件處理
        private void UC_Panel_7C81_1_Z490_Checked(object sender, RoutedEventArgs e)
        {
            // Checked maps by name rather than by Tag, but it yields the same indices 0–4, for
            // example JRGB2 gives 2, matching the order in listRadio.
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
        //設定RadioButton的MouseLeave的回應事件處理
        private void UC_Panel_7C81_1_Z490_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // MainData.iLeaveCallBackIndex is shared state. The host's callback is expected to
            // call SetMouseLeaveStyle, which reads this index back.
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }
        //設定RadioButton的MouseEnter的回應事件處理
        private void UC_Panel_7C81_1_Z490_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The enter index is stored before the callback runs, so SetMouseEnterStyle highlights
            // the rectangle of the zone under the mouse.
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }




        /// <summary>
        /// 設定滑鼠停留在選單按鈕時的樣式
        /// </summary>
        public void SetMouseEnterStyle()
        {
            // Hover raises the zone's highlight rectangle to opacity 0.2.
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        /// <summary>
        /// 設定滑鼠離開選單按鈕時的樣式
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            // On leave, a checked zone keeps a faint 0.1 highlight and an unchecked zone returns
            // to 0.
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
        /// 設定Radio Checked時的樣式
        /// </summary>
        public void SetCheckedStyle()
        {
            // Checking the radio button for the stored index also clears every highlight
            // rectangle.
            listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            foreach (Rectangle item in listRest)
            {
                item.Opacity = 0;
            }
        }

        /// <summary>
        /// 清除RadioButton樣式圖形與狀態
        /// </summary>
        public void ClearAllRect()
        {
            // Resets all five zones: no highlight and no checked button.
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
        /// Hides the effect shapes, the Animation layer and the Radio buttons, but still makes
        /// LayoutRoot visible to show the fallback picture.
        /// </summary>
        private void HiddenAnimation()
        {
            PCH_BasicStyle.Visibility = Visibility.Hidden;
            Animation.Visibility = Visibility.Hidden;
            JRGB_1_BasicStyle.Visibility = Visibility.Hidden;
            JRGB_2_BasicStyle.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Used once the downloaded picture is shown, so the effect shapes and zone buttons can be
        /// displayed over it.
        /// </summary>
        private void ShowAnimation()
        {
            PCH_BasicStyle.Visibility = Visibility.Visible;
            Animation.Visibility = Visibility.Visible;
            JRGB_1_BasicStyle.Visibility = Visibility.Visible;
            JRGB_2_BasicStyle.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// One storyboard slot per effect area: 0 is PCH, 1 is JRGB_1 and 2 is JRGB_2. Full-panel
        /// storyboards use slot 0 only.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];
        List<Rectangle> listRest = new List<Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Delay in milliseconds used between stopping and restarting effects. These sleeps run on
        /// the calling thread.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// In_StyleIndex indexes this table directly. Several indices share one resource: 11, 12
        /// and 14 are Animation_MusicPOP, 13 and 15 are Animation_Music, and 1 and 29 are both
        /// Animations_Rainbow. Names that start with "Animations" take the special-effect path.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animations_Rainbow", "Animations_Meteor", "Animations_Stack", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animations_Lighting", "Animation_CPUTemp", "Animation_Random", "Animation_MusicPOP", "Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP", "Animation_Music", "Animations_ColorRing", "Animations_Planetary", "Animations_DoubleMeteor", "Animations_Energy", "Animations_JCORSAIR_Blink", "Animations_JCORSAIR_Clock", "Animations_JCORSAIR_ColorPulse", "Animations_JCORSAIR_ColorShift", "Animations_JCORSAIR_ColorWave", "Animations_JCORSAIR_Marquee", "Animations_JCORSAIR_Visor", "Animations_RainbowFlashing", "Animations_RainbowDoubleflashing", "Animations_Rainbow", };

        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        /// <summary>
        /// 設定光圈動畫
        /// </summary>
        /// <param name="In_AllArea">是否套用至全區</param>
        /// <param name="In_Area">設定區域索引值(0~2)</param>
        /// <param name="In_StyleIndex">光效index</param>
        /// <param name="In_ColorValue">RGB值</param>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Effects are drawn only over the downloaded picture. With the fallback image the call
            // returns at once.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }
            // Only areas 0–2 exist. A negative area is allowed and falls through to the all-area
            // handling or to no area work.
            if (In_Area > 2)
            {
                return;
            }
            // A visible colour gets mask alpha 0xFF and energy/stack alpha 0xCC (204). Pure black
            // (0,0,0) sets both to 0, which turns the fills fully transparent.
            byte Color_Mask_Opacity = 0xff;
            byte Color_Energy_Stack_Opacity = 0xcc;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                Color_Mask_Opacity = 0x0;
                Color_Energy_Stack_Opacity = 0x0;
            }

            // The Animation layer is hidden at the start of every call. Only the full-panel
            // storyboard branch makes it visible again.
            Animation.Visibility = Visibility.Hidden;
            // IndexOf returns 0 only for names that start with "Animations". For example, index 2
            // "Animations_Meteor" takes this branch, while index 4 "Animation_Breathing" returns
            // -1 and goes to the general branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)   //特殊效果
            {
                Thread.Sleep(SleepTime);
                // Styles in this exclusion list get no colour here. Only the three cases in the
                // switch below apply In_ColorValue.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") && !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") && !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {
                    // Each case colours its own PCH shape at energy/stack alpha and both JRGB
                    // masks at mask alpha. For example, Meteor with red (255,0,0) fills
                    // PCH_Meteor_Stack_Energy with ARGB (204,255,0,0).
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                        case "Animations_Stack":
                            PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Energy_Stack_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2_Mask.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Mask_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_1_Mask.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Mask_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            PCH_Energy_Mask.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Energy_Stack_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2_Mask.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Mask_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_1_Mask.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Mask_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            PCH_Marquee.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Energy_Stack_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2_Mask.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Mask_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_1_Mask.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Mask_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                }
                //#Lighting#

                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // Leaving a storyboard effect first stops every slot and resets all three base
                    // shapes to opaque red with Animation_NoAnimation, in the order Tag "Stop",
                    // change, Tag "Start".
                    if (Animations == true)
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
                        PCH_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0, 0));
                        JRGB_2_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0, 0));
                        JRGB_1_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0, 0));
                        PCH_BasicStyle.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        JRGB_2_BasicStyle.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        JRGB_1_BasicStyle.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        PCH_BasicStyle.Tag = "Start";
                        JRGB_2_BasicStyle.Tag = "Start";
                        JRGB_1_BasicStyle.Tag = "Start";
                        Animations = false;
                    }
                    // Lighting uses per-area storyboard resources named style + "_" + area. For
                    // all areas, slots 0–2 load Animations_Lighting_0 through
                    // Animations_Lighting_2, and each one found is started.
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
                        // For a single area, only that area's shape is tagged "Stop": 1 is JRGB_1
                        // and 2 is JRGB_2. Only its storyboard slot is replaced.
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
                        Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    // This branch starts the per-area Animations_Rainbow_0…2 storyboards in slots
                    // 0–2.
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
                    // The remaining "Animations" styles, for example Rainbow or ColorRing, run one
                    // full-panel storyboard: all slots are stopped, the Animation layer is shown
                    // and slot 0 gets the storyboard named exactly like the style.
                    Animations = true;
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    Thread.Sleep(SleepTime);
                    Animation.Visibility = Visibility.Visible;

                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                }
            }
            else    //一般效果
            {
                // General effects are XAML Styles rather than storyboards. The lookup happens
                // before the reset below and is used only when it is not null.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                if (Animations == true)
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
                    PCH_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0, 0));
                    JRGB_2_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0, 0));
                    JRGB_1_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0, 0));
                    PCH_BasicStyle.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    JRGB_2_BasicStyle.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    JRGB_1_BasicStyle.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    PCH_BasicStyle.Tag = "Start";
                    JRGB_2_BasicStyle.Tag = "Start";
                    JRGB_1_BasicStyle.Tag = "Start";
                    Animations = false;
                }
                // Music styles always cover all areas and set Animations, so the next effect
                // resets them first.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                // All areas: stop every storyboard, then colour all three base shapes and apply
                // the style. The shapes keep Tag "Stop" if no style was found.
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
                    // The fill uses mask alpha, so a black colour leaves the shape transparent
                    // while its style still applies.
                    PCH_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Mask_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    JRGB_2_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Mask_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    JRGB_1_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Mask_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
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
                else
                {
                    // Only the chosen area's storyboard is stopped and only its shape is
                    // recoloured and restyled. The other areas keep their current effect.
                    if (In_Area > -1)
                    {
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Stop();
                        }
                        // Area numbers map as 0 to PCH, 1 to JRGB_1 and 2 to JRGB_2, the same
                        // mapping as the storyboard slots and the Lighting branch.
                        switch (In_Area)
                        {
                            case 0:
                                PCH_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Mask_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    PCH_BasicStyle.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    PCH_BasicStyle.Style = StyleResource;
                                    PCH_BasicStyle.Tag = "Start";
                                }
                                break;
                            case 1:
                                JRGB_1_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Mask_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    JRGB_1_BasicStyle.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    JRGB_1_BasicStyle.Style = StyleResource;
                                    JRGB_1_BasicStyle.Tag = "Start";
                                }
                                break;
                            case 2:
                                JRGB_2_BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Color_Mask_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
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
}
