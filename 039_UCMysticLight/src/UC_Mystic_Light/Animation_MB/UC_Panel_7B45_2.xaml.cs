/*
 * Shows a board picture with seven selectable zones and recolors groups of overlay paths to
 * preview lighting effects. The constructor picks an image name for the device, then fetches and
 * caches the file on a worker thread. It shows that file with the overlays visible, or shows a
 * packaged picture with the overlays hidden. Radio buttons write a zone index into shared MainData
 * fields and invoke the host's callback properties; SetMouseEnterStyle, SetMouseLeaveStyle and
 * SetCheckedStyle read those same fields to set rectangle highlights. SetStyleEffect applies a
 * color plus a storyboard or style chosen by name, and does nothing until the cached image file
 * exists.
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
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices.WindowsRuntime;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7B45_2 : UserControl
    {

        /// <summary>
        /// Set when an "Animations" storyboard other than Lighting starts, or when CPUTemp or Music
        /// is applied. While it is true, the next SetStyleEffect call that takes the Lighting or
        /// style branch first resets every colored path to solid red with the Animation_NoAnimation
        /// style, then clears it.
        /// </summary>
        bool Animations = false;

        //StoryBoard Array
        private Storyboard[] Array_Storyboard = new Storyboard[5];
        //Mouse Enter->Leave判斷區域
        List<Rectangle> listRest = new List<Rectangle>();
        /// <summary>
        /// Both lists share one index per zone: listRadio[i] carries Tag i and its highlight is
        /// listRest[i], so the Add calls in the constructor must stay in step. Index 6, the seventh
        /// pair, also stands in for callback indexes 7 to 9 in the style methods.
        /// </summary>
        List<RadioButton> listRadio = new List<RadioButton>();

        //每個區塊必須相差的睡眠時間
        private int SleepTime = 10;

        /// <summary>
        /// Looked up by name on each non-"Animations" call to SetStyleEffect. When the lookup finds
        /// nothing it is null, and only the fills change.
        /// </summary>
        Style StyleResource;

        /// <summary>
        /// Indexed directly by SetStyleEffect's In_StyleIndex, so valid indexes are 0 to 17 and
        /// anything outside throws. Names starting with "Animations" take the storyboard route and
        /// the rest the style route. Several indexes share a name (12, 13 and 15; 14 and 16; 1 and
        /// 17) and therefore behave alike.
        /// </summary>
        private string[] ItemStylesName = new string[] {
            "Animation_Off", //0
            "Animations_Rainbow", //1
            "Animations_Marquee", //2
            "Animations_Meteor", //3
            "Animations_Stack", //4
            "Animation_Breathing", //5
            "Animation_Flashing",
            "Animation_Doubleflashing", 
            "Animation_NoAnimation", //8
            "Animations_Lighting", //9
            "Animation_CPUTemp", //10
            "Animation_Random", //11
            "Animation_MusicPOP", //12
            "Animation_MusicPOP", //13
            "Animation_Music",  //14
            "Animation_MusicPOP", 
            "Animation_Music", //16
            "Animations_Rainbow" }; //17

        /// <summary>
        /// Filled in by the constructor's worker task. SetStyleEffect tests SavePath + SaveName for
        /// an existing file, so effects stay off until that task has run and the image is on disk.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        /// <summary>
        /// Device is matched against the first comma-separated field of each
        /// List_Device_Image_Define entry. The first entry whose second field is empty or found
        /// inside PlatformInfo.MKT supplies its third field as the image name. For example, an
        /// entry "D,,board.png" with Device "D" yields "board.png" on any platform. A matching
        /// entry needs at least three fields.
        /// </summary>
        public UC_Panel_7B45_2(string Device)
        {
            // Must run first: every named element used below (bg, the Path overlays, Radio, Rect1
            // to Rect7 and the radio buttons) exists only after it.
            InitializeComponent();
            //**UI**//
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] s = DataCenter.List_Device_Image_Define[i].Split(',');
                if (s[0].Equals(Device))
                {
                    // Contains is a substring test, so a second field that is any part of the MKT
                    // string matches.
                    if (s[1] == "" || DataCenter.PlatformInfo.MKT.Contains(s[1]))
                    {
                        imageName = s[2];
                        break;
                    }
                }
            }
            // With no image name, the packaged picture is set at once on the calling thread.
            // Otherwise all loading happens in the task below, and the constructor returns before
            // bg has a source.
            if (imageName != string.Empty)
            {
                // The picture is fetched on a worker thread. Visibility is read through the
                // dispatcher; all UI changes are sent to the dispatcher.
                Task.Factory.StartNew(new Action(() =>
                {
                    // Invoke blocks this worker until the UI thread answers. loadingisRun records
                    // whether the loading canvas was already up, so this task starts and later
                    // stops the loading animation only when it raised the canvas itself.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility == System.Windows.Visibility.Visible);
                    if (!loadingisRun)
                    {
                        // BeginInvoke does not wait, so the download below can begin before the
                        // loading canvas is on screen.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // The download host is chosen from the OS or display LCID being 2052 or the
                    // user's home region being "CN"; any other case uses the second host. Only the
                    // host differs, and both URLs end in the image name.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://updates-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://updates.example/autobios/product_pic/MB/" + imageName;
                    }
                    // SavePath ends with a backslash, so plain concatenation with SaveName and the
                    // Path.Combine call below name the same file.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;

                    // A file already on disk is reused without any network access, so a picture is
                    // downloaded at most once until it is deleted.
                    if (!File.Exists(SavePath + SaveName)) //檔案不在，代表要下載
                    {

                        // Runs synchronously on the worker thread. Success and failure are both
                        // only logged; the display decision below rests on File.Exists, not on
                        // bResult.
                        bool bResult = CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName);
                        if (bResult)
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                            
                        }

                    }

                    // Queued only after the download attempt has returned, so the file check
                    // inside sees its result.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            // If the file cannot be decoded, the catch deletes it. The next
                            // File.Exists check then fails and the packaged picture is shown
                            // instead, and a later construction downloads the file again.
                            try
                            {
                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                // OnLoad reads the whole image during EndInit and releases the
                                // file, so the cached file is not held open afterwards.
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                bitmap.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bitmap.EndInit();
                                // bg is replaced and the overlays shown only after EndInit
                                // succeeds; an exception earlier in the block skips all of them.
                                bg.Source = bitmap;
                                Path1.Visibility = System.Windows.Visibility.Visible;
                                Path2.Visibility = System.Windows.Visibility.Visible;
                                Path3.Visibility = System.Windows.Visibility.Visible;
                                Path4.Visibility = System.Windows.Visibility.Visible;
                                Path5.Visibility = System.Windows.Visibility.Visible;
                                Path6.Visibility = System.Windows.Visibility.Visible;
                                Path7.Visibility = System.Windows.Visibility.Visible;
                                Path8.Visibility = System.Windows.Visibility.Visible;
                                Path9.Visibility = System.Windows.Visibility.Visible;
                                Path10.Visibility = System.Windows.Visibility.Visible;
                                Path_rainbow1.Visibility = System.Windows.Visibility.Visible;
                                Path_rainbow2.Visibility = System.Windows.Visibility.Visible;
                                Path_extend.Visibility = System.Windows.Visibility.Visible;
                                Path_extend_rainbow.Visibility = System.Windows.Visibility.Visible;
                                Radio.Visibility = System.Windows.Visibility.Visible;
                            }
                            catch
                            {
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Not an else: this also covers a file the catch above has just deleted,
                        // as well as a failed download.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                // Fallback picture packed into the application assembly. With it,
                                // the overlay paths and Radio are hidden.
                                bitmap.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitmap.EndInit();
                                bg.Source = bitmap;
                                Path1.Visibility = System.Windows.Visibility.Hidden;
                                Path2.Visibility = System.Windows.Visibility.Hidden;
                                Path3.Visibility = System.Windows.Visibility.Hidden;
                                Path4.Visibility = System.Windows.Visibility.Hidden;
                                Path5.Visibility = System.Windows.Visibility.Hidden;
                                Path6.Visibility = System.Windows.Visibility.Hidden;
                                Path7.Visibility = System.Windows.Visibility.Hidden;
                                Path8.Visibility = System.Windows.Visibility.Hidden;
                                Path9.Visibility = System.Windows.Visibility.Hidden;
                                Path10.Visibility = System.Windows.Visibility.Hidden;
                                Path_rainbow1.Visibility = System.Windows.Visibility.Hidden;
                                Path_rainbow2.Visibility = System.Windows.Visibility.Hidden;
                                Path_extend.Visibility = System.Windows.Visibility.Hidden;
                                Path_extend_rainbow.Visibility = System.Windows.Visibility.Hidden;
                                Radio.Visibility = System.Windows.Visibility.Hidden;
                            }
                            catch { }
                        }

                        // Closes the loading animation only if this task opened it, and leaves one
                        // started elsewhere running.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }));
                }));
            }
            else
            {
                // Same fallback as in the task, done synchronously on the calling thread.
                try
                {
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmap.EndInit();
                    bg.Source = bitmap;
                    Path1.Visibility = System.Windows.Visibility.Hidden;
                    Path2.Visibility = System.Windows.Visibility.Hidden;
                    Path3.Visibility = System.Windows.Visibility.Hidden;
                    Path4.Visibility = System.Windows.Visibility.Hidden;
                    Path5.Visibility = System.Windows.Visibility.Hidden;
                    Path6.Visibility = System.Windows.Visibility.Hidden;
                    Path7.Visibility = System.Windows.Visibility.Hidden;
                    Path8.Visibility = System.Windows.Visibility.Hidden;
                    Path9.Visibility = System.Windows.Visibility.Hidden;
                    Path10.Visibility = System.Windows.Visibility.Hidden;
                    Path_rainbow1.Visibility = System.Windows.Visibility.Hidden;
                    Path_rainbow2.Visibility = System.Windows.Visibility.Hidden;
                    Path_extend.Visibility = System.Windows.Visibility.Hidden;
                    Path_extend_rainbow.Visibility = System.Windows.Visibility.Hidden;
                    Radio.Visibility = System.Windows.Visibility.Hidden;
                }
                catch { }
            }
            //**UI**//

            listRest.Add(this.Rect1);
            // Continues the Rect1-first order, which ties listRest index i to the zone whose radio
            // gets Tag i below.
            listRest.Add(this.Rect2);
            listRest.Add(this.Rect3);
            listRest.Add(this.Rect4);
            listRest.Add(this.Rect5);
            listRest.Add(this.Rect6);
            listRest.Add(this.Rect7);

            // This order sets the Tag indexes: LOGO 0, IOCover 1, Right 2, Left 3, Extend 4,
            // JRAINBOW 5, JCORSAIR_STRIP 6. These must match the numbers in the Checked handler's
            // switch.
            listRadio.Add(this.LOGO);
            listRadio.Add(this.IOCover);
            listRadio.Add(this.Right);
            listRadio.Add(this.Left);
            listRadio.Add(this.Extend);
            listRadio.Add(this.JRAINBOW);
            listRadio.Add(this.JCORSAIR_STRIP);

            for (int i = 0; i < listRadio.Count; i++)
            {
                // Stored as a string; the mouse handlers parse it back with Convert.ToInt32 to get
                // the zone index.
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += new MouseEventHandler(UC_Panel_7B45_2_MouseEnter);
                listRadio[i].MouseLeave += new MouseEventHandler(UC_Panel_7B45_2_MouseLeave);
                // All seven buttons share these three handlers, which tell the buttons apart only
                // by Tag or Name.
                listRadio[i].Checked += new RoutedEventHandler(UC_Panel_7B45_2_Checked);
            }
        }

        /// <summary>
        /// Maps the button name to the same index its Tag holds and publishes it in
        /// MainData.iCheckedCallBackIndex before invoking CheckedCallback. The callback properties
        /// must be assigned before any button is used, since invoking an unset delegate throws
        /// NullReferenceException.
        /// </summary>
        void UC_Panel_7B45_2_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as System.Windows.Controls.RadioButton).Name)
            {
                case "LOGO":
                    MainData.iCheckedCallBackIndex = 0; CheckedCallback();
                    break;
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 1; CheckedCallback();
                    break;
                case "Right":
                    MainData.iCheckedCallBackIndex = 2; CheckedCallback();
                    break;
                case "Left":
                    MainData.iCheckedCallBackIndex = 3; CheckedCallback();
                    break;
                case "Extend":
                    MainData.iCheckedCallBackIndex = 4; CheckedCallback();
                    break;
                case "JRAINBOW":
                    MainData.iCheckedCallBackIndex = 5; CheckedCallback();
                    break;
                case "JCORSAIR_STRIP":
                    // JCORSAIR_STRIP reports itself unless the current index is 7 to 9, so such
                    // an index set elsewhere is not overwritten.
                    if (MainData.iCheckedCallBackIndex <= 6 || MainData.iCheckedCallBackIndex > 9) //如果第二區也只有這個jcorsair才賦予index&執行callback
                    { MainData.iCheckedCallBackIndex = 6; CheckedCallback(); }
                    break;
                // A button with a name outside the cases sets index 6 but invokes no callback.
                default: MainData.iCheckedCallBackIndex = 6;
                    break;
            }
        }

        /// <summary>
        /// Publishes the zone the pointer left, read from Tag, in MainData.iLeaveCallBackIndex,
        /// then invokes MouseLeaveCallback; SetMouseLeaveStyle reads that field back.
        /// </summary>
        void UC_Panel_7B45_2_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as System.Windows.Controls.RadioButton).Tag);
            MouseLeaveCallback();
        }

        /// <summary>
        /// Publishes the hovered zone index in MainData.iEnterCallBackIndex, then invokes
        /// MouseEnterCallback; SetMouseEnterStyle reads that field back.
        /// </summary>
        void UC_Panel_7B45_2_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as System.Windows.Controls.RadioButton).Tag);
            MouseEnterCallback();
        }
        /// <summary>
        /// 變更滑鼠移動特效
        /// </summary>
        public void SetMouseEnterStyle()
        {
            // Indexes above 9 are ignored, 6 to 9 all light the seventh rectangle, and 0 to 5
            // light their own. For example, index 8 sets listRest[6] to 0.2. A negative index
            // reaches the list indexer and throws.
            if (MainData.iEnterCallBackIndex > 9) return;
            if (MainData.iEnterCallBackIndex >= 6) //FUN3
            {
                listRest[6].Opacity = 0.2;
            }
            else
                listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }
        /// <summary>
        /// 變更滑鼠離開特效
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            // Restores the zone to 0.1 if its radio is checked and to 0 otherwise, so hover 0.2,
            // checked 0.1 and idle 0 stay distinct. For example, index 7 tests listRadio[6] and
            // dims listRest[6].
            if (MainData.iLeaveCallBackIndex > 9) return;
            if (MainData.iLeaveCallBackIndex >= 6) //FUN3
            {
                if (listRadio[6].IsChecked == true)
                    listRest[6].Opacity = 0.1;
                else
                    listRest[6].Opacity = 0;
            }
            else
            {
                if (listRadio[MainData.iLeaveCallBackIndex].IsChecked == true)
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                else
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
            }
        }
        /// <summary>
        /// 變更區塊被點選之特效顯示
        /// </summary>
        public void SetCheckedStyle()
        {
            // Any index above 9 means no zone is selected: every highlight is cleared and every
            // radio unchecked.
            if (MainData.iCheckedCallBackIndex > 9)
            {
                ClearAllRect();
                return;
            }
            // Setting IsChecked on an unchecked radio raises Checked, which re-enters the handler
            // above. For indexes 7 to 9, the JCORSAIR_STRIP guard there keeps the index as set and
            // calls no callback. For 0 to 6, the handler writes the same index back and invokes
            // CheckedCallback.
            if (MainData.iCheckedCallBackIndex >= 6) //FUN3
                listRadio[6].IsChecked = true;
            else
                listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;

            // All rectangles go to 0, even the checked zone's. The 0.1 checked tint returns only
            // after a later SetMouseLeaveStyle on that zone.
            foreach (Rectangle re in listRest) re.Opacity = 0;
        }

        /// <summary>
        /// 滑鼠移動到區塊上，顏色改變callback method
        /// </summary>
        public Func<object> MouseEnterCallback { set; get; }
        /// <summary>
        /// 滑鼠離開區塊callback method
        /// </summary>
        public Func<object> MouseLeaveCallback { set; get; }
        /// <summary>
        /// 滑鼠按下區塊button，區塊被點選callback method
        /// </summary>
        public Func<object> CheckedCallback { set; get; }

        /// <summary>
        /// 清除所有區塊特效顯示與Checked
        /// </summary>
        public void ClearAllRect()
        {
            // Only Checked is subscribed on these radios, so unchecking them raises no handler in
            // this control.
            foreach (Rectangle re in listRest)
            {
                re.Opacity = 0;
            }
            foreach (RadioButton ra in listRadio)
            {
                ra.IsChecked = false;
            }

        }

        /// <summary>
        /// Hides the same fifteen elements the fallback path hides: Path1 to Path10, the two
        /// rainbow paths, both extend paths and Radio.
        /// </summary>
        private void HiddenAnimation()
        {
            Path1.Visibility = System.Windows.Visibility.Hidden;
            Path2.Visibility = System.Windows.Visibility.Hidden;
            Path3.Visibility = System.Windows.Visibility.Hidden;
            Path4.Visibility = System.Windows.Visibility.Hidden;
            Path5.Visibility = System.Windows.Visibility.Hidden;
            Path6.Visibility = System.Windows.Visibility.Hidden;
            Path7.Visibility = System.Windows.Visibility.Hidden;
            Path8.Visibility = System.Windows.Visibility.Hidden;
            Path9.Visibility = System.Windows.Visibility.Hidden;
            Path10.Visibility = System.Windows.Visibility.Hidden;
            Path_rainbow1.Visibility = System.Windows.Visibility.Hidden;
            Path_rainbow2.Visibility = System.Windows.Visibility.Hidden;
            Path_extend.Visibility = System.Windows.Visibility.Hidden;
            Path_extend_rainbow.Visibility = System.Windows.Visibility.Hidden;
            Radio.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Shows the same fifteen elements the constructor shows after a successful image load.
        /// </summary>
        private void ShowAnimation()
        {
            Path1.Visibility = System.Windows.Visibility.Visible;
            Path2.Visibility = System.Windows.Visibility.Visible;
            Path3.Visibility = System.Windows.Visibility.Visible;
            Path4.Visibility = System.Windows.Visibility.Visible;
            Path5.Visibility = System.Windows.Visibility.Visible;
            Path6.Visibility = System.Windows.Visibility.Visible;
            Path7.Visibility = System.Windows.Visibility.Visible;
            Path8.Visibility = System.Windows.Visibility.Visible;
            Path9.Visibility = System.Windows.Visibility.Visible;
            Path10.Visibility = System.Windows.Visibility.Visible;
            Path_rainbow1.Visibility = System.Windows.Visibility.Visible;
            Path_rainbow2.Visibility = System.Windows.Visibility.Visible;
            Path_extend.Visibility = System.Windows.Visibility.Visible;
            Path_extend_rainbow.Visibility = System.Windows.Visibility.Visible;
            Radio.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// 更改底板特效顯示模式
        /// </summary>
        /// <param name="In_AllArea">True:底板所有區塊, False:單一區域</param>
        /// <param name="In_Area">區塊名稱-> [0]:LOGO [1]:I/O Cover [2]:RIGHT [3]:LEFT [4]:Extend</param>
        ///  如果[0],[2],[3],[4]->需搭配In_AllArea為False
        /// <param name="In_StyleIndex">特效名稱</param>
        /// <param name="In_ColorValue">紅綠藍加00</param>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Effects are applied only while the cached picture exists on disk. When the file is
            // missing, as it is whenever the worker fell back to the packaged picture, every call
            // returns here.
            if (!File.Exists(SavePath + SaveName)) //200902 強制檢查是否有顯示底圖，如果否就不改特效
            {
                return;
            }

            // Areas above 4 are ignored because Array_Storyboard has five slots, 0 to 4. A value
            // of -1 passes, but it only has an effect when In_AllArea is true or the chosen effect
            // ignores the area.
            if (In_Area > 4) return; //181022, 軟體9區VS韌體5組，超過範圍

            // Every stored storyboard is stopped before anything new is applied, so an earlier
            // effect does not keep running under the new one.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop();
            }

            // Alpha is 0xff unless red, green and blue are all zero. For example, {0,0,0,0} gives
            // a fully transparent fill, so black shows as off. The sum is computed as an int, so
            // it can be at most 765, and In_ColorValue needs at least three entries.
            byte _opacity = 0xff;//設定不透明度
            if ((In_ColorValue[0] + In_ColorValue[1] + In_ColorValue[2]) == 0) _opacity = 0x00;

            // True only when the name starts with "Animations" (indexes 1, 2, 3, 4, 9 and 17).
            // Names such as "Animation_Breathing" lack the s and take the style branch below.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Blocks the calling thread for SleepTime milliseconds before any path changes.
                Thread.Sleep(SleepTime);
                // Every "Animations" effect except Rainbow and Lighting gets the solid color on
                // all eleven colored paths; Rainbow leaves the current fills untouched here.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !ItemStylesName[In_StyleIndex].Equals("Animations_CPUTemp"))
                {
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path5.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path6.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path7.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path8.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path9.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path10.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_extend.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }

                // Lighting uses one storyboard per area, named with an area suffix; for example,
                // area 2 looks up "Animations_Lighting_2".
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // Undoes a previous storyboard or live style: each path is tagged "Stop",
                    // filled red, given Animation_NoAnimation and tagged "Start", then the flag is
                    // cleared. The same Stop, change, Start bracketing surrounds every style
                    // change in this method, so keep it when editing.
                    if (Animations)
                    {
                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path4.Tag = "Stop";
                        Path5.Tag = "Stop";
                        Path6.Tag = "Stop";
                        Path7.Tag = "Stop";
                        Path8.Tag = "Stop";
                        Path9.Tag = "Stop";
                        Path10.Tag = "Stop";
                        Path_extend.Tag = "Stop";
                        Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path5.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path6.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path7.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path8.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path9.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path10.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_extend.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                        Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path4.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path5.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path6.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path7.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path8.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path9.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path10.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_extend.Style = TryFindResource("Animation_NoAnimation") as Style;

                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Path5.Tag = "Start";
                        Path6.Tag = "Start";
                        Path7.Tag = "Start";
                        Path8.Tag = "Start";
                        Path9.Tag = "Start";
                        Path10.Tag = "Start";
                        Path_extend.Tag = "Start";
                        Animations = false;
                    }
                    if (In_AllArea)
                    {   // all area
                        // Tries all five suffixes, _0 to _4, and starts each one that exists; a
                        // missing one leaves a null slot.
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null) Array_Storyboard[i].Begin();
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Area-to-path mapping used throughout this method: 0 is Path6, 1 is
                        // Path1, 2 is Path7 to Path10, 3 is Path2 to Path5, and 4 is Path_extend.
                        // Here those tags are only set to "Stop" and not set back to "Start".
                        switch (In_Area)
                        {
                            case 0:
                                Path6.Tag = "Stop";
                                break;
                            case 1:
                                Path1.Tag = "Stop";
                                break;
                            case 2:
                                Path7.Tag = "Stop";
                                Path8.Tag = "Stop";
                                Path9.Tag = "Stop";
                                Path10.Tag = "Stop";
                                break;
                            case 3:
                                Path2.Tag = "Stop";
                                Path3.Tag = "Stop";
                                Path4.Tag = "Stop";
                                Path5.Tag = "Stop";
                                break;
                            case 4:
                                Path_extend.Tag = "Stop";
                                break;
                            default:
                                break;

                        }
                        // Only this area's slot is replaced; the other slots keep storyboards
                        // already stopped at the top of the call.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null) Array_Storyboard[In_Area].Begin();
                    }
                }
                else
                {
                    // Every other "Animations" effect runs one whole-board storyboard, named
                    // exactly like the effect, in slot 0 regardless of In_AllArea and In_Area. It
                    // also sets the flag, so the next Lighting or style call resets the paths
                    // first.
                    Animations = true;
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                }

            }//if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            else
            {
                // Style branch: the effect's Style is fetched once and shared by every path it is
                // applied to.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Style;

                // Same reset as in the Lighting branch, run before the new style is applied.
                if (Animations)
                {
                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";
                    Path5.Tag = "Stop";
                    Path6.Tag = "Stop";
                    Path7.Tag = "Stop";
                    Path8.Tag = "Stop";
                    Path9.Tag = "Stop";
                    Path10.Tag = "Stop";
                    Path_extend.Tag = "Stop";
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path5.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path6.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path7.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path8.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path9.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path10.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path_extend.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                    Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path4.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path5.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path6.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path7.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path8.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path9.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path10.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path_extend.Style = TryFindResource("Animation_NoAnimation") as Style;

                    Path1.Tag = "Start";
                    Path2.Tag = "Start";
                    Path3.Tag = "Start";
                    Path4.Tag = "Start";
                    Path5.Tag = "Start";
                    Path6.Tag = "Start";
                    Path7.Tag = "Start";
                    Path8.Tag = "Start";
                    Path9.Tag = "Start";
                    Path10.Tag = "Start";
                    Path_extend.Tag = "Start";
                    Animations = false;

                }

                // CPUTemp and Music always cover the whole board and set the flag.
                // "Animation_MusicPOP" is a different string, so it keeps the area the caller
                // gave.
                if ((ItemStylesName[In_StyleIndex].Equals("Animation_CPUTemp")) || (ItemStylesName[In_StyleIndex].Equals("Animation_Music")))
                {
                    Animations = true;
                    In_AllArea = true;
                }



                // Tags go to "Stop", the thread sleeps SleepTime milliseconds, and the color is
                // applied. Styles are set and tags returned to "Start" only when the style was
                // found; with no style, the paths stay tagged "Stop".
                if (In_AllArea)
                {
                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";
                    Path5.Tag = "Stop";
                    Path6.Tag = "Stop";
                    Path7.Tag = "Stop";
                    Path8.Tag = "Stop";
                    Path9.Tag = "Stop";
                    Path10.Tag = "Stop";
                    Path_extend.Tag = "Stop";

                    Thread.Sleep(SleepTime);
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path5.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path6.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path7.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path8.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path9.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path10.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_extend.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        Path3.Style = StyleResource;
                        Path4.Style = StyleResource;
                        Path5.Style = StyleResource;
                        Path6.Style = StyleResource;
                        Path7.Style = StyleResource;
                        Path8.Style = StyleResource;
                        Path9.Style = StyleResource;
                        Path10.Style = StyleResource;
                        Path_extend.Style = StyleResource;

                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Path5.Tag = "Start";
                        Path6.Tag = "Start";
                        Path7.Tag = "Start";
                        Path8.Tag = "Start";
                        Path9.Tag = "Start";
                        Path10.Tag = "Start";
                        Path_extend.Tag = "Start";
                    }
                }//if (In_AllArea)
                else if (In_Area > -1)
                {
                    // Repeats the stop for this area's slot, which was already stopped at the top
                    // of the call.
                    if (Array_Storyboard[In_Area] != null) Array_Storyboard[In_Area].Stop();
                    // Example: In_Area 3, color {0,255,0,0} and index 5 give alpha 0xff and a
                    // green fill on Path2 to Path5, then Animation_Breathing is applied to those
                    // four paths between Stop and Start.
                    switch (In_Area)
                    {
                        case 0:
                            Path6.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); if (StyleResource != null)
                            {
                                Path6.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path6.Style = StyleResource;
                                Path6.Tag = "Start";
                            }
                            break;
                        case 1:
                            Path1.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path1.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path1.Style = StyleResource;
                                Path1.Tag = "Start";
                            }
                            break;
                        case 2:
                            Path7.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path8.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path9.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path10.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path7.Tag = "Stop";
                                Path8.Tag = "Stop";
                                Path9.Tag = "Stop";
                                Path10.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path7.Style = StyleResource;
                                Path8.Style = StyleResource;
                                Path9.Style = StyleResource;
                                Path10.Style = StyleResource;
                                Path7.Tag = "Start";
                                Path8.Tag = "Start";
                                Path9.Tag = "Start";
                                Path10.Tag = "Start";
                            }
                            break;
                        case 3:
                            Path2.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path3.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path4.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path5.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path2.Tag = "Stop";
                                Path3.Tag = "Stop";
                                Path4.Tag = "Stop";
                                Path5.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path2.Style = StyleResource;
                                Path3.Style = StyleResource;
                                Path4.Style = StyleResource;
                                Path5.Style = StyleResource;
                                Path2.Tag = "Start";
                                Path3.Tag = "Start";
                                Path4.Tag = "Start";
                                Path5.Tag = "Start";
                            }
                            break;
                        // The Extend area recolors Path_extend only; Path_extend_rainbow and the
                        // two rainbow paths are never recolored anywhere in this method.
                        case 4:
                            Path_extend.Fill = new SolidColorBrush(Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path_extend.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path_extend.Style = StyleResource;
                                Path_extend.Tag = "Start";
                            }
                            break;
                    }
                }//else if (In_Area > -1)
            }//else//if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
        }
    }

}
