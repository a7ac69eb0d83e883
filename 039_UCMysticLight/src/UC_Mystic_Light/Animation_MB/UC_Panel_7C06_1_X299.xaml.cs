/*
 * Drives a motherboard lighting preview panel that shows a board picture and highlights or
 * animates its light zones. The constructor finds an image name for the given device, then fetches
 * and caches the image on a background task, and marshals all UI changes back to the dispatcher.
 * Six radio buttons stand for the zones, and six rectangles sit at the same list positions. Mouse
 * and check events only write an index into shared MainData fields and call the matching callback.
 * The host then calls SetMouseEnterStyle, SetMouseLeaveStyle or SetCheckedStyle, which read those
 * same fields. SetStyleEffect recolours the paths and swaps their styles or storyboards for the
 * chosen effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Windows.Storage;
using CS_CommonAPI;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Effects;
using Windows.System;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7C06_1_X299.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C06_1_X299 : UserControl
    {
        /// <summary>
        /// Becomes true when a storyboard effect or a music style is started. The reset blocks in
        /// SetStyleEffect run only while it is true, and they set it back to false.
        /// </summary>
        private bool Animations = false;
        /// <summary>
        /// Holds the Style that SetStyleEffect last looked up by name. It is null when no resource
        /// with that name exists, and then the style swap is skipped.
        /// </summary>
        private Style StyleResource = null;
        /// <summary>
        /// These delegates are set through the public properties below, and each event handler
        /// calls one of them without a null check. They must be assigned before the user can hover
        /// or check a zone.
        /// </summary>
        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;
        private Func<object> checked_Callback;
        #region 隱藏動畫預覽區外面部分
        /// <summary>
        /// 隱藏動畫預覽區外面部分
        /// </summary>
        private void HiddenAnimation()
        {
            // Used when only the built-in fallback picture is shown, so no overlay, preview or
            // zone buttons appear over it.
            this.All.Visibility = Visibility.Hidden;
            this.Animation.Visibility = Visibility.Hidden;
            this.Radio.Visibility = Visibility.Hidden;            
        }
        #endregion
        #region 顯示動畫預覽區外面部分
        /// <summary>
        /// 顯示動畫預覽區外面部分
        /// </summary>
        private void ShowAnimation()
        {
            // Used only after the downloaded or cached board image has loaded.
            this.All.Visibility = Visibility.Visible;
            this.Animation.Visibility = Visibility.Visible;
            this.Radio.Visibility = Visibility.Visible;
        }
        #endregion
        #region 全域變數定義
        /// <summary>
        /// Has one storyboard slot per area 0 to 2. Single-storyboard effects use slot 0 only.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// listRest[i] is the highlight rectangle for listRadio[i]. Indexes 5 to 8 all map to the
        /// sixth entry.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Milliseconds that SetStyleEffect sleeps on the calling thread between stopping and
        /// restyling paths.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Is indexed by style index 0 to 29, and each entry is a resource key. A prefix of
        /// "Animations" selects the storyboard path in SetStyleEffect, and any other name selects
        /// the Style path. Index 29 is a copy of index 1.
        /// </summary>
        private string[] ItemStylesName = new string[]
        {"Animation_Off","Animations_ColorRing","Animations_Meteor","Animations_Stack",
        "Animation_Breathing","Animation_Flashing","Animation_Doubleflashing","Animation_NoAnimation",
        "Animations_Lighting","Animation_CPUTemp","Animation_Random","Animation_MusicPOP",
        "Animation_MusicPOP","Animation_Music","Animation_MusicPOP","Animation_Music",
        "Animations_Planetary","Animations_DoubleMeteor","Animations_Energy","Animations_JCORSAIR_Blink",
        "Animations_JCORSAIR_Clock","Animations_JCORSAIR_ColorPulse","Animations_JCORSAIR_ColorShift","Animations_JCORSAIR_ColorWave",
        "Animations_JCORSAIR_Marquee","Animations_JCORSAIR_RainbowWave","Animations_JCORSAIR_Visor","Animations_RainbowFlashing",
        "Animations_RainbowDoubleflashing","Animations_ColorRing"};
        #endregion

        /// <summary>
        /// These three fields are written by the background task in the constructor. SetStyleEffect
        /// does nothing until SavePath + SaveName names an existing file.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        /// <summary>
        /// Device is matched against the first comma field of each image definition entry.
        /// </summary>
        public UC_Panel_7C06_1_X299(string Device)
        {
            InitializeComponent();
            string imageName = string.Empty;
            // Each entry is split on commas into device, market filter and image name. The first
            // entry whose device matches, and whose filter is empty or contained in the platform
            // MKT string, wins.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] _data = DataCenter.List_Device_Image_Define[i].Split(',');
                if (_data[0].Equals(Device))
                {
                    // For example, the entry "X,,a.png" matches any market, while "X,K,b.png"
                    // matches only when MKT contains "K".
                    if (_data[1] == "" || (DataCenter.PlatformInfo.MKT.Contains(_data[1])))
                    {
                        imageName = _data[2];
                        break;
                    }
                }
            }

            if (imageName != string.Empty)
            {
                // The file check and the download run off the UI thread, and every control access
                // is sent through the Dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // The synchronous Invoke reads the loading overlay state before anything
                    // changes. The overlay is shown, and later hidden, only if this task found it
                    // hidden. This leaves an overlay that another caller already owns untouched.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    //判斷當前語系環境
                    if ((DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || GlobalizationPreferences.HomeGeographicRegion == "CN"))
                    { DownloadUrl = " https://updates.cn.example/autobios/product_pic/MB/" + imageName; }
                    else
                    { DownloadUrl = " https://updates.example/autobios/product_pic/MB/" + imageName; }

                    // Path_ProgramData is simply concatenated, so it has to end with a separator
                    // for this path to be well formed.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Hub Studio\Mystic Light\images\MiddleZone\Style_Button_MB\";

                    SaveName = imageName;

                    // A file that is already cached skips the download. Success and failure are
                    // both only logged, and the UI step below decides what happens next by
                    // checking the file again.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        //下載檔案
                        if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                        { MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName); }
                        else
                        { MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName); }
                    };

                    // BeginInvoke queues this work, so the constructor may return before the
                    // background is set.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // When a cached file fails to decode, the catch deletes it. The next check
                        // then finds no file, falls back to the built-in picture and hides the
                        // overlays, and the next construction downloads it again.
                        if (File.Exists(SavePath + SaveName))
                        {
                            //圖片存在 顯示主機板動畫預覽背板
                            try
                            {
                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                // OnLoad reads the whole file during EndInit, so the file is not
                                // kept open and the Delete in the catch can remove it.
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                bitmap.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bitmap.EndInit();
                                this.bg.Source = bitmap;

                                ShowAnimation();
                            }
                            catch
                            { try { File.Delete(SavePath + SaveName); } catch { } }
                        }
                        // This runs after the first block as well, so it also covers a file that
                        // the block above just deleted.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            //沒有下載到圖片
                            try
                            {
                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                bitmap.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitmap.EndInit();
                                this.bg.Source = bitmap;

                                HiddenAnimation();
                            }
                            catch
                            { }
                        }

                        // This closes only the loading overlay that this task opened.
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
                //沒有任何圖片
                try
                {
                    // No definition matched this device, so only the built-in picture is shown,
                    // and the file stays unset.
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmap.EndInit();
                    this.bg.Source = bitmap;

                    HiddenAnimation();
                }
                catch
                { }
            }
            //設定矩型動畫外框
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);

            // The buttons are added in the same order as the rectangles, so a button's list index
            // also picks its highlight rectangle.
            listRadio.Add(PCH);
            listRadio.Add(IOCover);
            listRadio.Add(JRGB);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);
            listRadio.Add(JCORSAIR_STRIP);
            // Tag holds the list index as a string, and the mouse handlers convert it back with
            // Convert.ToInt32.
            for (int i=0; i<listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7C06_1_X299_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7C06_1_X299_MouseLeave;
                listRadio[i].Checked += UC_Panel_7C06_1_X299_Checked;
            }
        }

        /// <summary>
        /// Maps the button name to a zone index 0 to 5 in the shared MainData field, then calls
        /// CheckedCallback so the host can apply SetCheckedStyle.
        /// </summary>
        private void UC_Panel_7C06_1_X299_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "PCH":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback();
                    break;
                case "IOCover":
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
                case "JCORSAIR_STRIP":
                    // For JCORSAIR_STRIP, the index is set to 5 and the callback raised unless
                    // the current index is 6 to 8. If such an index is already set, it is
                    // kept and the callback is not raised.
                    if (MainData.iCheckedCallBackIndex <= 5 || MainData.iCheckedCallBackIndex > 8)
                    {
                        MainData.iCheckedCallBackIndex = 5;
                        CheckedCallback();
                    }
                    break;
                // Any other name sets the index to 5 without calling the callback.
                default:
                    MainData.iCheckedCallBackIndex = 5;
                    break;
            }
        }

        /// <summary>
        /// Stores the button's list index for SetMouseLeaveStyle to read, then calls the host
        /// callback.
        /// </summary>
        private void UC_Panel_7C06_1_X299_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
            return;
        }

        /// <summary>
        /// Stores the button's list index for SetMouseEnterStyle to read, then calls the host
        /// callback.
        /// </summary>
        private void UC_Panel_7C06_1_X299_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
            return;
        }

        /// <summary>
        /// Indexes above 8 are ignored. Indexes 0 to 4 highlight their own rectangle, and 5 to 8
        /// share rectangle 5. For example, index 7 sets listRest[5] to opacity 0.2.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex <= 8)
            {
                if (MainData.iEnterCallBackIndex < 5)
                {
                    listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
                }
                else if (MainData.iEnterCallBackIndex >= 5)
                {
                    listRest[5].Opacity = 0.2;
                }
            }
        }

        /// <summary>
        /// Restores the hover highlight to 0.1 if the zone's button is checked and to 0 if it is
        /// not. Indexes 5 to 8 map to button and rectangle 5, and indexes above 8 are ignored.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex <= 8)
            {
                if (MainData.iLeaveCallBackIndex < 5)
                {
                    // The cast to bool throws if IsChecked is null, which can only happen with a
                    // three-state button.
                    if ((bool)listRadio[MainData.iLeaveCallBackIndex].IsChecked)
                    {
                        listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                    }
                    else {
                        listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
                    }
                }
                else if (MainData.iLeaveCallBackIndex >= 5)
                {
                    if ((bool)listRadio[5].IsChecked)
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
        /// Checks the button for the current index (5 to 8 map to button 5), then clears every
        /// rectangle's highlight. Indexes above 8 uncheck all buttons instead.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex <= 8)
            {
                if (MainData.iCheckedCallBackIndex < 5)
                {
                    // Setting IsChecked to true on an unchecked button raises Checked, which runs
                    // the Checked handler and CheckedCallback again.
                    listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
                }
                else if (MainData.iCheckedCallBackIndex >= 5)
                {
                    listRadio[5].IsChecked = true;
                }

                // All highlights are cleared, including the checked zone's rectangle.
                foreach (Rectangle Rect in listRest)
                {
                    Rect.Opacity = 0;
                }
            }
            else
            {
                ClearAllRect();
            }
        }

        /// <summary>
        /// Plain get/set wrappers around the callback fields, which the host assigns.
        /// </summary>
        public Func<object> MouseEnterCallback
        {
            get { return mouse_enter_Callback; }
            set { this.mouse_enter_Callback = value; }
        }
        public Func<object> MouseLeaveCallback
        {
            get { return mouse_leave_Callback; }
            set { this.mouse_leave_Callback = value; }
        }
        public Func<object> CheckedCallback
        {
            get { return checked_Callback; }
            set { this.checked_Callback = value; }
        }

        /// <summary>
        /// Resets every highlight to 0 and unchecks all six buttons. Unchecking does not raise
        /// Checked.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Rectangle Rect in listRest)
            {
                Rect.Opacity = 0;
            }
            foreach (RadioButton Rect in listRadio)
            {
                Rect.IsChecked = false;
            }
        }

        #region 切換動畫風格
        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as R, G and B. In_Area 0 to 2 picks
        /// one part of the preview, and In_AllArea applies the effect to all five paths. The method
        /// runs on the caller's thread, so it sleeps SleepTime on that thread.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            //判斷高彩度文件是否存在，如高彩度文件不存在返回
            if (!File.Exists(SavePath + SaveName)) { return; }

            // Area 7 with style 14 becomes style 29. Style 29 is the only style that the next
            // check lets through for areas above 2.
            if (In_Area == 7 && In_StyleIndex == 14)
            { In_StyleIndex = 29; }

            // After this check, any call that reaches the Style branch has In_Area of 2 or less,
            // because style 29 takes the storyboard branch.
            if ((In_Area > 2) && (In_StyleIndex != 29))
            { return; }

            // Pure black makes the fill fully transparent. For example, {0,0,0} gives alpha 0,
            // while {255,0,0} gives an opaque red.
            byte opacity = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            { opacity = 0; }

            //設定動畫預覽窗口隱藏
            this.Animation.Visibility = Visibility.Hidden;

            // Names that start with "Animations" are driven by storyboards. All other names are
            // Styles applied to Path to Path4.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);

                //設定單色
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") && !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {
                    // Only these four effects recolour their own shapes. The other "Animations"
                    // names keep the colours set in their resources.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            this.Path6.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path11.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            this.Path6.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path11.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            this.Energy.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            this.Path22.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path23.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path24.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path25.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path26.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        default:
                            break;
                    }
                }

                // The area storyboards are keyed as name + "_" + area index, for example
                // "Animations_Lighting_1" for area 1.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") || ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    //停止動畫
                    if (Animations)
                    {
                        // This reset stops all slots, paints the five paths red with the
                        // no-animation style, and clears the flag. The Tags go to "Stop" before
                        // the change and to "Start" after it.
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            { Array_Storyboard[i].Stop(); }
                        };

                        Path.Tag = "Stop";
                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path4.Tag = "Stop";

                        this.Path.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        this.Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        this.Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        this.Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        this.Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                        this.Path.Style = TryFindResource("Animation_NoAnimation") as Style;
                        this.Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        this.Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        this.Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                        this.Path4.Style = TryFindResource("Animation_NoAnimation") as Style;

                        Path.Tag = "Start";
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";

                        Animations = false;
                    }

                    //設定動畫
                    if (In_AllArea)
                    {
                        // Loads and starts one storyboard per slot. A missing key leaves a null
                        // slot that later loops skip.
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            { Array_Storyboard[i].Begin(); }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Only the paths of the chosen area get "Stop". Area 1 covers Path1 to
                        // Path3.
                        switch (In_Area)
                        {
                            case 0:
                                Path.Tag = "Stop";
                                break;
                            case 1:
                                Path1.Tag = "Stop";
                                Path2.Tag = "Stop";
                                Path3.Tag = "Stop";
                                break;
                            case 2:
                                Path4.Tag = "Stop";
                                break;
                        }

                        // Here In_Area must be 0, 1 or 2, which the earlier check ensures unless
                        // the style was remapped to 29 (a negative area skips this branch). The
                        // Tag switch only stops the paths of that area.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        { Array_Storyboard[In_Area].Begin(); }
                    }
                }
                else
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        //動畫從預設轉彩虹
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource("Animations_Rainbow" + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            { Array_Storyboard[i].Begin(); }
                        }
                    }
                    else
                    {
                        // The storyboards still in the slots are stopped before slot 0 is replaced.
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            { Array_Storyboard[i].Stop(); }
                        }

                        //設定為動畫
                        Animations = true;

                        //設定動畫預覽窗口可見
                        this.Animation.Visibility = Visibility.Visible;

                        // The whole effect runs from a single storyboard whose key is the style
                        // name itself. Style 29 reaches this point for any area, so area 7 never
                        // indexes the array.
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        { Array_Storyboard[0].Begin(); }
                    }
                }
            }
            else
            {
                // The lookup runs before the reset, and a missing key yields null, which skips the
                // style assignment below.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                //停止動畫
                if (Animations)
                {
                    // Does the same reset as in the storyboard branch, so a running storyboard is
                    // stopped before a static style is applied.
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        { Array_Storyboard[i].Stop(); }
                    };

                    Path.Tag = "Stop";
                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";

                    this.Path.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    this.Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    this.Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    this.Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    this.Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                    this.Path.Style = TryFindResource("Animation_NoAnimation") as Style;
                    this.Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                    this.Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                    this.Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                    this.Path4.Style = TryFindResource("Animation_NoAnimation") as Style;

                    Path.Tag = "Start";
                    Path1.Tag = "Start";
                    Path2.Tag = "Start";
                    Path3.Tag = "Start";
                    Path4.Tag = "Start";

                    Animations = false;
                }

                // Music styles always apply to the whole board and set the flag, so the next style
                // change resets the paths first.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // Stops every slot, not only running ones. Then it recolours all five paths and
                // applies the style between the "Stop" and "Start" tags.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        { Array_Storyboard[i].Stop(); }
                    }

                    Path.Tag = "Stop";
                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";

                    // Waits SleepTime after the tags are set to "Stop" and before the new fill and
                    // style.
                    Thread.Sleep(SleepTime);

                    //設定顏色
                    this.Path.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path1.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path2.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path3.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path4.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    //設定效果
                    if (StyleResource != null)
                    {
                        // When StyleResource is null, the Tags stay "Stop" and only the colour
                        // changes.
                        this.Path.Style = StyleResource;
                        this.Path1.Style = StyleResource;
                        this.Path2.Style = StyleResource;
                        this.Path3.Style = StyleResource;
                        this.Path4.Style = StyleResource;

                        Path.Tag = "Start";
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                    }
                }
                else if (In_Area > -1)
                {
                    // Here In_Area is 0, 1 or 2, so only that area's storyboard slot is stopped
                    // before it is restyled.
                    if (Array_Storyboard[In_Area] != null)
                    { Array_Storyboard[In_Area].Stop(); }

                    // Area 0 is Path, area 1 is Path1 to Path3, and area 2 is Path4. Each follows
                    // the same steps: fill, then "Stop", sleep, style and "Start".
                    switch (In_Area)
                    {
                        case 0:
                            this.Path.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                Path.Tag = "Stop";

                                Thread.Sleep(SleepTime);

                                this.Path.Style = StyleResource;

                                Path.Tag = "Start";
                            }
                            break;
                        case 1:
                            this.Path1.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path2.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path3.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                Path1.Tag = "Stop";
                                Path2.Tag = "Stop";
                                Path3.Tag = "Stop";

                                Thread.Sleep(SleepTime);

                                this.Path1.Style = StyleResource;
                                this.Path2.Style = StyleResource;
                                this.Path3.Style = StyleResource;

                                Path1.Tag = "Start";
                                Path2.Tag = "Start";
                                Path3.Tag = "Start";
                            }
                            break;
                        case 2:
                            this.Path4.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                Path4.Tag = "Stop";

                                Thread.Sleep(SleepTime);

                                this.Path4.Style = StyleResource;

                                Path4.Tag = "Start";
                            }
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
