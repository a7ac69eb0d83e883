/*
 * Shows a motherboard picture with six clickable hotspot radio buttons, and once a device-specific
 * image is on disk, previews colours and animations on three zones: IO, PCH and JRGB. The
 * constructor finds the image name for the device. When a name is found, a background task
 * downloads any missing image and then, on the dispatcher, loads it into bg and shows or hides the
 * animation layers. Hotspot enter, leave and check events write an index into shared MainData
 * fields and invoke a caller-supplied callback. The Set...Style methods read those same fields
 * back. SetStyleEffect turns a style index into a resource name and applies storyboards, or a
 * Style plus fills, to the zones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7C34_1_X570.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C34_1_X570 : UserControl
    {
        /// <summary>
        /// Becomes true after a storyboard effect or a music style starts. The next Style-based or
        /// Lighting call sees it and first resets all three zones to red fills and
        /// Animation_NoAnimation.
        /// </summary>
        private bool Animations;
        /// <summary>
        /// The Style found for the latest non-storyboard index in SetStyleEffect. When it is null
        /// the zone fills still change, but the zone styles are left as they were.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Each of the three callbacks is invoked by its event handler right after the matching
        /// MainData index is written, so the callback can read the new index. Return values are
        /// ignored.
        /// </summary>
        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;
        private Func<object> checked_Callback;
        /// <summary>
        ///  關閉動畫
        /// </summary>
        private void HiddenAnimation()
        {
            // LayoutRoot is made visible here as well as in ShowAnimation, because the constructor
            // hides it until one of the two picture paths has run.
            All.Visibility = Visibility.Hidden;
            this.Animation.Visibility = Visibility.Hidden;
            this.bg_Cover.Visibility = Visibility.Hidden;
            this.Radio.Visibility = Visibility.Hidden;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 顯示動畫
        /// </summary>
        private void ShowAnimation()
        {
            All.Visibility = Visibility.Visible;
            this.Animation.Visibility = Visibility.Visible;
            this.bg_Cover.Visibility = Visibility.Visible;
            this.Radio.Visibility = Visibility.Visible;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 紀錄Animations 
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// 裝飾區 
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();
        /// <summary>
        /// MouseLeave後的區域
        /// </summary>
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// 顯示動畫延遲時間
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Indexed directly by In_StyleIndex, with valid indexes 0 to 29. Names starting with
        /// "Animations" are used as storyboard keys and the rest as Style keys. Some indexes share
        /// a name: 11, 12 and 14 are Animation_MusicPOP, 13 and 15 are Animation_Music, and 1 and
        /// 29 are Animations_ColorRing.
        /// </summary>
        private string[] ItemStylesName = new string[]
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
            "Animations_ColorRing"
        };
        /// <summary>
        /// 圖片url
        /// </summary>
        private string DownloadUrl = string.Empty;
        /// <summary>
        /// 圖片儲存路徑
        /// </summary>
        private string SavePath = string.Empty;
        /// <summary>
        /// 圖片名字
        /// </summary>
        private string SaveName = string.Empty;
        /// <summary>
        /// Device is compared with the first comma-separated field of each image definition entry.
        /// </summary>
        public UC_Panel_7C34_1_X570(string Device)
        {
            InitializeComponent();
            // Stays hidden until HiddenAnimation or ShowAnimation runs. On the download path that
            // happens later, in the dispatcher callback.
            this.LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;

            // Each entry is read as device, market and image name. The first entry whose device
            // matches and whose market is empty, or is a substring of PlatformInfo.MKT, supplies
            // the image. Example: "D,,p.png" matches device D in any market.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] strArr = DataCenter.List_Device_Image_Define[i].Split(',');
                if (strArr[0].Equals(Device))
                {
                    if (strArr[1] == "" || DataCenter.PlatformInfo.MKT.Contains(strArr[1]))
                    {
                        imageName = strArr[2];
                        break;
                    }
                }
            }

            // When no entry matched, the bundled default picture is shown synchronously and the
            // animation layers stay hidden.
            if (imageName != string.Empty)
            {
                // Runs off the UI thread so the download and the 100 ms sleeps do not block the
                // window.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    bool loadingisRun = false;

                    //設置Loading畫面
                    loadingisRun = (bool)Application.Current.Dispatcher.Invoke(new Func<bool>(() => (MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)) ? true : false));
                    // loadingisRun was read synchronously through Invoke. If the loading canvas
                    // was already visible, something else owns it, so this task neither starts it
                    // here nor stops it at the end.
                    if (loadingisRun == false)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    //判斷伺服器位置
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        this.DownloadUrl = " https://update-cn.example/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        this.DownloadUrl = " https://update.example/product_pic/MB/" + imageName;
                    }

                    //依操作系統取得圖片存放位置
                    this.SavePath = string.Concat(DataCenter.PlatformInfo.Path_ProgramData, "MSI Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\");
                    this.SaveName = imageName;

                    //檢查圖片是否存在，不存在則下載
                    if (!File.Exists(this.SavePath + this.SaveName))
                    {
                        // Tries up to three downloads, sleeping 100 ms after each failure. After a
                        // reported success it waits up to 3 × 100 ms for the file to appear, then
                        // stops retrying whether or not the file showed up.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName) == true)
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);

                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(this.SavePath + this.SaveName))
                                    {
                                        break;
                                    }
                                    System.Threading.Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1).ToString());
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
                    // bg, the layer visibilities and the loading canvas belong to the UI thread,
                    // so this work is marshalled back through the dispatcher.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        //檢查圖片是否存在，若存在顯示動畫，反之給預設圖片
                        if (File.Exists(this.SavePath + this.SaveName) == true)
                        {
                            try
                            {
                                BitmapImage bit = new BitmapImage();
                                bit.BeginInit();
                                // OnLoad decodes the whole file during EndInit and does not keep
                                // it open. That lets the catch below delete the file, and it makes
                                // decode errors surface inside this try.
                                bit.CacheOption = BitmapCacheOption.OnLoad;
                                bit.UriSource = new Uri(System.IO.Path.Combine(this.SavePath, this.SaveName));
                                bit.EndInit();
                                bg.Source = bit;
                                //開啟動畫
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // Removing an unreadable file makes the check below fall back to
                                // the default picture, and a later construction downloads the
                                // image again.
                                try { File.Delete(this.SavePath + this.SaveName); } catch { }
                            }
                        }
                        // This is a separate check and not an else, so it also covers a file that
                        // was just deleted after failing to load.
                        if (!File.Exists(this.SavePath + this.SaveName))
                        {
                            try
                            {
                                BitmapImage bit = new BitmapImage();
                                bit.BeginInit();
                                bit.CacheOption = BitmapCacheOption.OnLoad;
                                bit.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bit.EndInit();
                                bg.Source = bit;
                                //關閉動畫
                                HiddenAnimation();
                            }
                            catch
                            {

                            }

                        }
                        // The overlay is stopped only when this task was the one that started it.
                        if (loadingisRun == false)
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
                    BitmapImage bit = new BitmapImage();
                    bit.BeginInit();
                    bit.CacheOption = BitmapCacheOption.OnLoad;
                    bit.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bit.EndInit();
                    bg.Source = bit;
                    //關閉動畫
                    HiddenAnimation();
                }
                catch
                {

                }
            }

            // listRest and listRadio are filled in the same order. Rectangle i decorates radio
            // button i, and the Set...Style methods pair them by that shared index.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);
            listRadio.Add(IOCover);
            listRadio.Add(PCH_);
            listRadio.Add(JRGB_);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);
            listRadio.Add(JCORSAIR);
            for (int i = 0; i < listRadio.Count; i++)
            {
                // The position is stored as a string Tag and converted back to an int by the mouse
                // handlers.
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7C34_1_X570_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7C34_1_X570_MouseLeave;
                listRadio[i].Checked += UC_Panel_7C34_1_X570_Checked;
            }
        }
        /// <summary>
        /// Maps each hotspot name to an index from 0 to 5 and stores it in
        /// MainData.iCheckedCallBackIndex before invoking CheckedCallback. A name not listed gets
        /// index 5 and fires no callback.
        /// </summary>
        private void UC_Panel_7C34_1_X570_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback.Invoke();
                    break;
                case "PCH_":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback.Invoke();
                    break;
                case "JRGB_":
                    MainData.iCheckedCallBackIndex = 2;
                    CheckedCallback.Invoke();
                    break;
                case "JRAINBOW1":
                    MainData.iCheckedCallBackIndex = 3;
                    CheckedCallback.Invoke();
                    break;
                case "JRAINBOW2":
                    MainData.iCheckedCallBackIndex = 4;
                    CheckedCallback.Invoke();
                    break;
                case "JCORSAIR":
                    // An index of 6 to 8 is left untouched and no callback fires. This keeps
                    // such an index set elsewhere from being replaced by this button.
                    if (MainData.iCheckedCallBackIndex > 5 && MainData.iCheckedCallBackIndex <= 8)
                    {
                        break;
                    }
                    MainData.iCheckedCallBackIndex = 5;
                    CheckedCallback.Invoke();
                    break;
                default:
                    MainData.iCheckedCallBackIndex = 5;
                    break;
            }
        }
        /// <summary>
        /// Reads the hotspot's position back from its Tag, so leaving PCH_ records 1 before
        /// MouseLeaveCallback runs.
        /// </summary>
        private void UC_Panel_7C34_1_X570_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback.Invoke();
        }
        private void UC_Panel_7C34_1_X570_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback.Invoke();
        }
        /// <summary>
        /// Indexes above 8 are ignored, and 5 through 8 all highlight the sixth rectangle. Example:
        /// an index of 7 sets listRest[5] to 0.2, while 2 sets listRest[2] to 0.2.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 8)
                return;
            if (MainData.iEnterCallBackIndex >= 5)
            {
                listRest[5].Opacity = 0.2;
                return;
            }
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }
        /// <summary>
        /// Restores the hover highlight to 0.1 if the paired radio button is checked, or to 0 if it
        /// is not. Indexes 5 to 8 are checked against the sixth button.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 8)
            {
                return;
            }
            if (MainData.iLeaveCallBackIndex >= 5)
            {
                if (listRadio[5].IsChecked == true)
                {
                    listRest[5].Opacity = 0.1;
                }
                else
                {
                    listRest[5].Opacity = 0;
                }
                return;
            }
            if (listRadio[MainData.iLeaveCallBackIndex].IsChecked == true)
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
            }
            else
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
            }
        }
        /// <summary>
        /// Setting IsChecked raises Checked when the value changes, which runs the Checked handler
        /// and CheckedCallback again. For the sixth button with an index of 6 to 8, that handler
        /// breaks early and keeps the index.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex > 8)
            {
                ClearAllRect();
                return;
            }
            if (MainData.iCheckedCallBackIndex >= 5)
            {
                listRadio[5].IsChecked = true;
            }
            else
            {
                listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            }
            // After a check, every decoration rectangle goes back to fully transparent, hover
            // highlights included.
            foreach (Rectangle item in listRest)
            {
                item.Opacity = 0;
            }
        }
        public Func<object> MouseEnterCallback
        {
            get
            {
                return this.mouse_enter_Callback;
            }

            set
            {
                this.mouse_enter_Callback = value;
            }
        }
        public Func<object> MouseLeaveCallback
        {
            get
            {
                return this.mouse_leave_Callback;
            }

            set
            {
                this.mouse_leave_Callback = value;
            }
        }
        public Func<object> CheckedCallback
        {
            get
            {
                return this.checked_Callback;
            }

            set
            {
                this.checked_Callback = value;
            }
        }
        /// <summary>
        /// Unchecks every hotspot and clears all decoration. SetCheckedStyle also uses it for
        /// indexes above 8.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Rectangle item in listRest)
            {
                item.Opacity = 0;
            }
            foreach (var item in listRadio)
            {
                item.IsChecked = false;
            }
        }
        /// <summary>
        /// In_Area 0, 1 and 2 select the IO, PCH and JRGB zones, In_StyleIndex indexes
        /// ItemStylesName, and the first three bytes of In_ColorValue are read as red, green and
        /// blue.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {

            // Nothing changes until the downloaded image exists, so a control showing the bundled
            // default picture ignores every effect request.
            if (!File.Exists(this.SavePath + this.SaveName))
            {
                return;
            }

            //天星線 跟音樂共用Style
            if (In_Area == 7 && In_StyleIndex == 14)
            {
                // Example: area 7 with style 14 becomes index 29, Animations_ColorRing, which lets
                // the area check below pass.
                In_StyleIndex = 29;
            }
            // Areas above 2 are dropped unless the index is 29, so area 7 continues only through
            // the remap above or a direct 29.
            if (In_Area > 2 && In_StyleIndex != 29)
            {
                return;
            }
            byte isAlpha = 0xFF;
            byte isAlpha2 = 0x99;
            // Pure black is shown as a transparent fill. Otherwise the IO zone uses alpha 0x99 on
            // the all-area and storyboard paths, and the other zones use 0xFF.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                isAlpha = 0;
                isAlpha2 = 0;
            }
            // The Animation layer is hidden first. Only the single-storyboard path further down
            // shows it again.
            this.Animation.Visibility = Visibility.Hidden;
            // IndexOf returning 0 means the name starts with "Animations". The "Animation_" names
            // take the Style branch instead.
            if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {

                System.Threading.Thread.Sleep(this.SleepTime);
                // Of the storyboard names in the table, only Meteor, Stack, Energy,
                // JCORSAIR_Marquee, RainbowFlashing and RainbowDoubleflashing get past this
                // filter. The last two match no case below, so their colours are left unchanged.
                if (!this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") &&
                    !this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {
                    // Each effect recolours its own numbered copies of the three zones, and the
                    // suffix number picks the set. Example: Stack fills IO3, PCH_up3 and JRGB3.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            this.IO2.Fill = new SolidColorBrush(Color.FromArgb(isAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PCH_up2.Fill = new SolidColorBrush(Color.FromArgb(isAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.JRGB2.Fill = new SolidColorBrush(Color.FromArgb(isAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            this.IO3.Fill = new SolidColorBrush(Color.FromArgb(isAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PCH_up3.Fill = new SolidColorBrush(Color.FromArgb(isAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.JRGB3.Fill = new SolidColorBrush(Color.FromArgb(isAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            this.IO7.Fill = new SolidColorBrush(Color.FromArgb(isAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PCH_up7.Fill = new SolidColorBrush(Color.FromArgb(isAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.JRGB7.Fill = new SolidColorBrush(Color.FromArgb(isAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            this.IO14.Fill = new SolidColorBrush(Color.FromArgb(isAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PCH_up14.Fill = new SolidColorBrush(Color.FromArgb(isAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.JRGB14.Fill = new SolidColorBrush(Color.FromArgb(isAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }


                }

                // These effects use one storyboard per zone, looked up as the name plus "_0", "_1"
                // or "_2".
                if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") ||
                    this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // Leaving a running storyboard effect first stops every stored storyboard.
                    // Each zone's Tag is set to "Stop", then its fill is set to red and its style
                    // to Animation_NoAnimation, then its Tag is set back to "Start".
                    if (this.Animations == true)
                    {
                        //單區塊情況切換全區域情況
                        for (int i = 0; this.Array_Storyboard.Length > i; i++)
                        {
                            if (this.Array_Storyboard[i] != null)
                            {
                                this.Array_Storyboard[i].Stop();
                            }
                        }

                        //解除Style
                        this.IO.Tag = "Stop";
                        this.PCH.Tag = "Stop";
                        this.JRGB.Tag = "Stop";
                        this.IO.Fill = new SolidColorBrush(Color.FromArgb(0x99, 0xFF, 0, 0));
                        this.PCH.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0, 0));
                        this.JRGB.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0, 0));
                        this.IO.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        this.PCH.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        this.JRGB.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        this.IO.Tag = "Start";
                        this.PCH.Tag = "Start";
                        this.JRGB.Tag = "Start";
                        this.Animations = false;
                    }
                    // All three slots are reloaded. Example: the slot 1 key is
                    // "Animations_Lighting_1", and a slot whose key is missing stays null and is
                    // skipped.
                    if (In_AllArea == true)
                    {

                        //改結束全區域动画
                        for (int i = 0; this.Array_Storyboard.Length > i; i++)
                        {
                            this.Array_Storyboard[i] = this.TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + i) as Storyboard;
                            if (this.Array_Storyboard[i] != null)
                            {
                                this.Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        switch (In_Area)
                        {
                            case 0:
                                this.IO.Tag = "Stop";
                                break;
                            case 1:
                                this.PCH.Tag = "Stop";
                                break;
                            case 2:
                                this.JRGB.Tag = "Stop";
                                break;
                        }
                        //改結束區域動画
                        this.Array_Storyboard[In_Area] =
                        this.TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
                        if (this.Array_Storyboard[In_Area] != null)
                        {
                            this.Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else
                {

                    // Starts the three Animations_Rainbow storyboards and returns before the
                    // Animations flag or the Animation layer are touched, so that layer stays
                    // hidden.
                    if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {

                        for (int i = 0; this.Array_Storyboard.Length > i; i++)
                        {
                            this.Array_Storyboard[i] =
                                this.TryFindResource("Animations_Rainbow" + "_" + i) as Storyboard;
                            if (this.Array_Storyboard[i] != null)
                            {
                                this.Array_Storyboard[i].Begin();
                            }
                        }
                        return;
                    }
                    // The storyboards still in the slots are stopped before slot 0 is replaced.
                    for (int i = 0; this.Array_Storyboard.Length > i; i++)
                    {
                        if (this.Array_Storyboard[i] != null)
                        {
                            this.Array_Storyboard[i].Stop();
                        }
                    }
                    //開啟動畫
                    this.Animations = true;
                    this.Animation.Visibility = Visibility.Visible;
                    this.Array_Storyboard[0] =
                        this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                // Style branch: the Style is looked up by name here, and it is applied only if the
                // lookup returns a value.
                this.StyleResource = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style;
                if (this.Animations == true)
                {

                    //單區塊情況切換全區域情況
                    for (int i = 0; this.Array_Storyboard.Length > i; i++)
                    {
                        if (this.Array_Storyboard[i] != null)
                        {
                            this.Array_Storyboard[i].Stop();
                        }
                    }

                    //解除Style
                    this.IO.Tag = "Stop";
                    this.PCH.Tag = "Stop";
                    this.JRGB.Tag = "Stop";
                    this.IO.Fill = new SolidColorBrush(Color.FromArgb(0x99, 0xFF, 0, 0));
                    this.PCH.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0, 0));
                    this.JRGB.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0, 0));
                    this.IO.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    this.PCH.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    this.JRGB.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    this.IO.Tag = "Start";
                    this.PCH.Tag = "Start";
                    this.JRGB.Tag = "Start";
                    this.Animations = false;
                }
                // Music styles always apply to all three zones. Setting Animations here makes the
                // following request reset the zones before it applies its own effect.
                if (this.ItemStylesName[In_StyleIndex].Equals("Animation_Music") ||
                    this.ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    // 保持同步
                    this.Animations = true;
                    In_AllArea = true;
                }
                // The Tags go to "Stop", the fills are replaced, and the shared Style is applied
                // to all three zones. The Tags return to "Start" only when a Style was found, so a
                // missing style leaves them at "Stop".
                if (In_AllArea == true)
                {
                    //單區塊情況切換全區域情況
                    for (int i = 0; this.Array_Storyboard.Length > i; i++)
                    {
                        if (this.Array_Storyboard[i] != null)
                        {
                            this.Array_Storyboard[i].Stop();
                        }
                    }

                    //解除Style
                    this.IO.Tag = "Stop";
                    this.PCH.Tag = "Stop";
                    this.JRGB.Tag = "Stop";
                    System.Threading.Thread.Sleep(this.SleepTime); // 中斷Storyboard要不然會有錯亂
                    //改變顏色
                    this.IO.Fill = new SolidColorBrush(Color.FromArgb(isAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.PCH.Fill = new SolidColorBrush(Color.FromArgb(isAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.JRGB.Fill = new SolidColorBrush(Color.FromArgb(isAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    //改結束全區域Style
                    if (this.StyleResource != null)
                    {
                        this.IO.Style = this.StyleResource;
                        this.PCH.Style = this.StyleResource;
                        this.JRGB.Style = this.StyleResource;
                        this.IO.Tag = "Start";
                        this.PCH.Tag = "Start";
                        this.JRGB.Tag = "Start";
                    }
                }
                else
                {
                    // Only In_Area 0 to 2 reaches this point, because larger areas returned
                    // earlier. A negative area with In_AllArea false changes nothing.
                    if (In_Area > -1)
                    {
                        //停止優先改結束區域動画
                        if (this.Array_Storyboard[In_Area] != null)
                        {
                            // The zone's old storyboard is stopped before its fill and Style
                            // change. In this single-zone path the IO zone uses full alpha, not
                            // 0x99.
                            this.Array_Storyboard[In_Area].Stop();
                        }
                        switch (In_Area)
                        {
                            case 0:
                                this.IO.Fill = new SolidColorBrush(Color.FromArgb(isAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (this.StyleResource != null)
                                {

                                    this.IO.Tag = "Stop";
                                    System.Threading.Thread.Sleep(this.SleepTime); // 中斷Storyboard要不然會有錯亂
                                    this.IO.Style = this.StyleResource;
                                    this.IO.Tag = "Start";
                                }
                                break;
                            case 1:
                                this.PCH.Fill = new SolidColorBrush(Color.FromArgb(isAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (this.StyleResource != null)
                                {

                                    this.PCH.Tag = "Stop";
                                    System.Threading.Thread.Sleep(this.SleepTime); // 中斷Storyboard要不然會有錯亂
                                    this.PCH.Style = this.StyleResource;
                                    this.PCH.Tag = "Start";
                                }
                                break;
                            case 2:
                                this.JRGB.Fill = new SolidColorBrush(Color.FromArgb(isAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (this.StyleResource != null)
                                {
                                    // 控制開始

                                    this.JRGB.Tag = "Stop";
                                    System.Threading.Thread.Sleep(this.SleepTime); // 中斷Storyboard要不然會有錯亂
                                                                                   // 更改Style
                                    this.JRGB.Style = this.StyleResource;
                                    this.JRGB.Tag = "Start";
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
