/*
 * A WPF user control that shows a motherboard picture for a given device string, highlights
 * clickable zones over it, and paints colors, styles and storyboards onto twelve path shapes. The
 * constructor finds the picture name in DataCenter.List_Device_Image_Define. A background task
 * downloads the picture into a local cache unless it is already there, then switches to the UI
 * thread to display it; if there is no file, a bundled default picture is shown and the zone
 * buttons are hidden. Each zone radio button carries its index in Tag, and its mouse and checked
 * handlers store that index in a MainData field before calling a host-supplied callback;
 * SetMouseEnterStyle, SetMouseLeaveStyle and SetCheckedStyle read those same MainData fields.
 * SetStyleEffect does nothing until the cached picture file exists, and it keeps its storyboards
 * and the Animations flag between calls, so each call first undoes what the previous one started.
 */
using System.Collections.Generic;
using System.Windows;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Threading;
using CS_CommonAPI;
using System.IO;
using System.Threading.Tasks;
using System.IO.Compression;
using System.Drawing;
using UC_Mystic_Light;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    ///  UC_Panel_7B77 專用的介面
    /// </summary>                
    public partial class UC_Panel_7B77_1_X470 : UserControl
    {
        /// <summary>
        /// Set to true when a storyboard-driven effect, CPUTemp or Music starts. The next
        /// SetStyleEffect call sees it, resets all twelve paths to opaque red with the
        /// Animation_NoAnimation style, and clears it before applying its own effect.
        /// </summary>
        private bool Animations = false; //儲存停止動畫
        /// <summary>
        /// Holds the Style found for the requested effect name. When it is null, the style branches
        /// still change fills but leave each path's Style and its "Stop" Tag as they are.
        /// </summary>
        private Style StyleResource;        //儲存樣式
        /// <summary>
        /// The three callbacks are called by the radio handlers with no null check, so the host
        /// must assign all of them before the user can hover over or click a zone.
        /// </summary>
        private Func<Object> mouse_enter_Callback; //rb滑鼠移入 callback
        private Func<Object> mouse_leave_Callback; //rb滑鼠移出 callback
        private Func<Object> checked_Callback; //rb點擊 callback

        /// <summary>
        /// UC_Panel_7B77 ctor
        /// </summary>                 
        public UC_Panel_7B77_1_X470(string Device)
        {
            // Must run first: every named element used below (LayoutRoot, bg, Rect1..Rect12, the
            // radio buttons and the paths) is created here.
            InitializeComponent(); //初始化          

            // Kept hidden until a picture is chosen. Both ShowAnimation and HiddenAnimation make
            // LayoutRoot visible again, so the panel appears only after bg has an image.
            LayoutRoot.Visibility = Visibility.Hidden;


            #region 顯示中間圖片

            // 尋找device與imageName對應關係
            string imageName = string.Empty;

            // Each entry is comma-separated: field 0 is matched against Device, field 1 is a
            // filter checked against PlatformInfo.MKT, and field 2 is the image file name. The
            // first entry that passes both checks wins; for example "X,,a.png" with Device "X"
            // gives imageName "a.png" on any platform.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] FileStringSplit = DataCenter.List_Device_Image_Define[i].Split(',');
                if (FileStringSplit[0].Equals(Device))
                {
                    // An empty filter field matches every platform. Otherwise the entry applies
                    // only when MKT contains the field's text, and the search moves on to later
                    // entries.
                    if (FileStringSplit[1] == "" || DataCenter.PlatformInfo.MKT.Contains(FileStringSplit[1]))
                    {
                        imageName = FileStringSplit[2];
                        break;
                    }
                }
            }

            //有找到對應圖檔
            if (imageName != string.Empty)
            {
                // The cache check, the download retries and their sleeps run on a thread-pool task
                // so the UI thread is not blocked. Every UI access from here goes through the
                // application Dispatcher.
                Task.Factory.StartNew(() => {
                    // 檢查Loading是否被啟用
                    // case 1.非被啟用 (main中要求profile)
                    // case 2.已經啟用 (被tray或animation要求)
                    bool loadingisRun = System.Windows.Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility == Visibility.Visible);
                    if (!loadingisRun)
                    {
                        //show loading
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // BeginInvoke only queues this work and does not wait, so the download
                            // starts while the overlay and its storyboard are still being shown.
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    #region 依圖片名稱準備下載圖片路徑與儲存路徑

                    // Selects the download host. If the OS LCID or the display LCID equals 2052,
                    // or the home geographic region is "CN", the first source is used; otherwise
                    // the second.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 ||
                        DataCenter.PlatformInfo.DisplayLCID == 2052 ||
                        Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN"
                        )
                    {
                        // The same image name is appended to either host, so both sources must
                        // publish it under the same file name.
                        DownloadUrl = " https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + imageName; //中國下載來源                    
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName; //WEB下載來源                    
                    }

                    // SavePath ends with a backslash, so the plain concatenation SavePath +
                    // SaveName used below forms the full file path. SetStyleEffect later checks
                    // this same path before doing anything.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Vendor Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    #endregion

                    // 檢查資料夾中是否已存在目標圖檔
                    if (!System.IO.File.Exists(SavePath + SaveName))
                    {
                        //最多下載三次
                        for (int i = 0; i < 3; i++)
                        {
                            // Up to three download attempts. A success ends the loop after the
                            // short wait below. A failure is logged and followed by a 100 ms
                            // pause, and after three failures the file is still missing and the
                            // default picture is shown.
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                // 下載紀錄
                                MainData.LogMessage.WriteErrLog(@"Download Image Success: " + SavePath + SaveName);

                                // wait 300ms TimeOut
                                for (int j = 0; j < 3; j++)
                                {
                                    // After a reported success, checks for the file up to three
                                    // times with 100 ms between checks, about 300 ms at most. The
                                    // loop gives up silently; the File.Exists check on the UI
                                    // thread then decides which picture to show.
                                    if (System.IO.File.Exists(SavePath + SaveName))
                                        break;
                                    else
                                    {
                                        // 等待下載完成 100 ms
                                        Thread.Sleep(100);
                                        // Logs the attempt count starting from 1, for example
                                        // "wait image create: 1" after the first 100 ms pause.
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1).ToString());
                                    }
                                }
                                // Leaves the retry loop after the first successful download,
                                // whether or not the wait above saw the file.
                                break;
                            }
                            else
                            {
                                // 下載紀錄
                                MainData.LogMessage.WriteErrLog(@"Download Image Fail: " + SavePath + SaveName);

                                // 下載失敗，等待100毫秒後重試
                                Thread.Sleep(100);
                            }
                        }
                    }


                    // 更新中央圖片
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // 下載成功顯示下載圖片
                        if (System.IO.File.Exists(SavePath + SaveName))
                        {
                            // Any failure while decoding or assigning the downloaded file lands in
                            // the catch, which deletes the file so that the check below falls back
                            // to the default picture.
                            try
                            {
                                BitmapImage bitmapimage = new BitmapImage();
                                bitmapimage.BeginInit();
                                // OnLoad reads the whole image during EndInit and keeps no hold on
                                // the file afterwards. Without it the file could stay in use, and
                                // the Delete in the catch or a later re-download could fail.
                                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapimage.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bitmapimage.EndInit();

                                // The downloaded picture goes into bg, and ShowAnimation then
                                // reveals the animation layers and the zone radio buttons on top
                                // of it.
                                bg.Source = bitmapimage;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                // A corrupt or unreadable file is logged and removed, so it is
                                // fetched again, and the default picture below is shown instead.
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { System.IO.File.Delete(SavePath + SaveName); } catch { }
                            }

                        }
                        // This is a second File.Exists check rather than an else, so a file
                        // deleted by the catch above also falls through to the default picture.
                        if (!System.IO.File.Exists(SavePath + SaveName))//失敗則顯示預設圖片
                        {
                            // Any exception while loading the bundled picture is swallowed,
                            // leaving bg and the layer visibility unchanged.
                            try
                            {
                                // 更新中央圖片
                                BitmapImage bitmapimage = new BitmapImage();
                                bitmapimage.BeginInit();
                                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                                // A pack URI that loads the default picture from this
                                // application's embedded resources, so no file or network access
                                // is needed.
                                bitmapimage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitmapimage.EndInit();

                                // 更新
                                bg.Source = bitmapimage;
                                // With the default picture, HiddenAnimation hides both animation
                                // layers and the radio buttons, so no zones can be hovered over or
                                // selected.
                                HiddenAnimation();
                            }
                            catch (Exception ex)
                            {

                            }
                        }

                        #region 關閉Loading

                        // The overlay is closed only if this task opened it, according to the
                        // loadingisRun value captured before the download.
                        if (!loadingisRun)
                        {
                            //hide loading
                            MainData.main_window.story.Stop();
                            // Collapsed, unlike Hidden, also takes the overlay out of the layout.
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                        #endregion

                    }));
                });
            }
            else//沒有定義圖檔
            {
                // No entry matched the device, so the default picture is set synchronously in the
                // constructor with no task and no loading overlay. SavePath and SaveName keep
                // their initial values, and SetStyleEffect's file check returns early.
                try
                {
                    // 更新中央圖片
                    BitmapImage bitmapimage = new BitmapImage();
                    bitmapimage.BeginInit();
                    bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapimage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmapimage.EndInit();

                    // 更新
                    bg.Source = bitmapimage;
                    HiddenAnimation();
                }
                catch (Exception ex)
                {

                }
            }
            #endregion

            //收集背景特效與按鈕
            listRest.Add(Rect1);
            // listRest index n holds Rect(n+1), twelve rectangles in all. The highlight methods
            // index this list with the same number as the radio button's Tag.
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);
            listRest.Add(Rect7);
            listRest.Add(Rect8);
            listRest.Add(Rect9);
            listRest.Add(Rect10);
            listRest.Add(Rect11);
            listRest.Add(Rect12);

            // The order of this list sets each button's Tag index: IOCover1 is 0, IOCover2 is 1,
            // MysticLight1 is 2, and so on up to Extend at 10, eleven buttons in all.
            listRadio.Add(IOCover1);
            listRadio.Add(IOCover2);
            listRadio.Add(MysticLight1);
            listRadio.Add(MysticLight2);
            listRadio.Add(UC_Mystic_LightRb);
            listRadio.Add(MysticLight4);
            listRadio.Add(MysticLight5);
            listRadio.Add(MysticLight6);
            listRadio.Add(MysticLight7);
            listRadio.Add(MysticLight8);
            listRadio.Add(Extend);

            // Each button's Tag gets its list index as a string, which the handlers turn back into
            // an int with Convert.ToInt32. Every button is wired to all three handlers.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7B77_1_X470_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7B77_1_X470_MouseLeave;
                listRadio[i].Checked += UC_Panel_7B77_1_X470_Checked;
            }
        }

        /// <summary>
        /// Shows the panel with the picture only: both animation layers and the radio container are
        /// hidden, and LayoutRoot becomes visible.
        /// </summary>
        private void HiddenAnimation()
        {
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the picture together with both animation layers and the radio container. It is
        /// called only after a downloaded picture has loaded successfully.
        /// </summary>
        private void ShowAnimation()
        {
            Animation1.Visibility = Visibility.Visible;
            Animation2.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Stores the button's index in MainData.iCheckedCallBackIndex before calling
        /// CheckedCallback. SetCheckedStyle reads that same field, so the order of these two lines
        /// matters.
        /// </summary>
        private void UC_Panel_7B77_1_X470_Checked(object sender, RoutedEventArgs e)
        {
            MainData.iCheckedCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            CheckedCallback();
        }

        /// <summary>
        /// Stores the index in MainData.iLeaveCallBackIndex and then calls the host's leave
        /// callback; SetMouseLeaveStyle reads that field.
        /// </summary>
        private void UC_Panel_7B77_1_X470_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        /// <summary>
        /// Stores the index in MainData.iEnterCallBackIndex and then calls the host's enter
        /// callback; SetMouseEnterStyle reads that field.
        /// </summary>
        private void UC_Panel_7B77_1_X470_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// 設置滑鼠移入特效
        /// </summary>        
        public void SetMouseEnterStyle()
        {
            // Only indices 0 to 6 get a hover highlight. For example, hovering MysticLight6 (index
            // 7) or Extend (index 10) returns without changing anything.
            if (MainData.iEnterCallBackIndex > 6)
            {
                return;
            }

            // Hover opacity is 0.2. The leave handler lowers it to 0.1 for the checked zone and to
            // 0 for the others. Example: hovering IOCover2 sets Rect2 to 0.2.
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;

            if (MainData.iEnterCallBackIndex == 10)
            {
                listRest[11].Opacity = 0.2;
            }

            if (MainData.iEnterCallBackIndex == 11)
            {
                listRest[10].Opacity = 0.2;
            }
        }

        /// <summary>
        /// 設置滑鼠移出特效
        /// </summary>        
        public void SetMouseLeaveStyle()
        {
            // Uses the same 0 to 6 range as the enter style, so every zone highlighted on enter is
            // restored here.
            if (MainData.iLeaveCallBackIndex > 6)
            {
                return;
            }

            // A checked zone keeps a faint 0.1 highlight after the pointer leaves, so the
            // selection stays visible. An unchecked zone goes back to 0.
            if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;

                if (MainData.iLeaveCallBackIndex == 10)
                {
                    listRest[11].Opacity = 0.1;
                }

                if (MainData.iLeaveCallBackIndex == 11)
                {
                    listRest[10].Opacity = 0.1;
                }
            }
            else
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0;

                if (MainData.iLeaveCallBackIndex == 10)
                {
                    listRest[11].Opacity = 0;
                }

                if (MainData.iLeaveCallBackIndex == 11)
                {
                    listRest[10].Opacity = 0;
                }
            }
        }

        /// <summary>
        /// 設置點擊選中特效
        /// </summary>        
        public void SetCheckedStyle()
        {
            // Uses the same 0 to 6 range as the hover styles; for indices above 6 nothing is
            // checked or cleared.
            if (MainData.iCheckedCallBackIndex > 6)
            {
                return;
            }

            // If the button was not already checked, setting IsChecked to true raises its Checked
            // event, which runs the handler and CheckedCallback again.
            listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            // Every rectangle is cleared, including the one for the button just checked. Its 0.1
            // mark comes back only when SetMouseLeaveStyle runs for it.
            foreach (var k in listRest)
            {
                k.Opacity = 0;
            }
        }

        /// <summary>
        /// Mouse enter callback function
        /// </summary>
        public Func<Object> MouseEnterCallback
        {
            // Backing field for the enter callback, which is called with no null check from the
            // MouseEnter handler.
            get { return mouse_enter_Callback; }
            set { mouse_enter_Callback = value; }
        }

        /// <summary>
        /// Mouse leave callback function
        /// </summary>
        public Func<Object> MouseLeaveCallback
        {
            get { return mouse_leave_Callback; }
            set { mouse_leave_Callback = value; }
        }

        /// <summary>
        /// checked callback function
        /// </summary>
        public Func<Object> CheckedCallback
        {
            get { return checked_Callback; }
            set { checked_Callback = value; }
        }

        /// <summary>
        /// 清除所有選中特效
        /// </summary>
        public void ClearAllRect()
        {
            // Resets every highlight to 0 and unchecks all eleven buttons. Unchecking raises
            // Unchecked, which has no handler here, so no callbacks run.
            foreach (var k in listRest)
            {
                k.Opacity = 0;
            }
            foreach (var r in listRadio)
            {
                r.IsChecked = false;
            }
        }

        //儲存各區域的特效動畫
        private Storyboard[] Array_Storyboard = new Storyboard[11];

        /// <summary>
        /// Indexed by the radio Tag value. Index 11 has no matching radio button.
        /// </summary>
        private List<System.Windows.Shapes.Rectangle> listRest = new List<System.Windows.Shapes.Rectangle>(); //RestImgae的特效
        /// <summary>
        /// Filled in the constructor. The Tag index of each button is its position in this list.
        /// </summary>
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// The delay in milliseconds between tagging paths "Stop" and restyling them in
        /// SetStyleEffect. Each Thread.Sleep blocks whichever thread called SetStyleEffect.
        /// </summary>
        private int SleepTime = 10; //暫停時間(毫秒)
        /// <summary>
        /// 特效列表 特效QA_ID & 名稱 
        /// </summary>
        private string[] ItemStylesName = new string[]
            {
                "Animation_Off",
                "Animations_Rainbow",
                "Animations_Marquee",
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
                "Animations_Rainbow" 

            };
        /// <summary>
        /// Written by the constructor's background task and not read after that task completes.
        /// </summary>
        private string DownloadUrl = string.Empty; //下載路徑
        /// <summary>
        /// Folder under PlatformInfo.Path_ProgramData, ending in a backslash. Written by the
        /// background task and read again by SetStyleEffect's file check.
        /// </summary>
        private string SavePath = string.Empty;    //儲存資料夾
        /// <summary>
        /// The image name from the device table. Together with SavePath it forms the cached file
        /// path that gates SetStyleEffect.
        /// </summary>
        private string SaveName = string.Empty;    //儲存檔名


        /// <summary>
        /// 設置選中後特效
        /// </summary>
        /// <param name="In_AllArea">區域全部更改</param>
        /// <param name="In_Area">區域</param>
        /// <param name="In_StyleIndex">選中特效</param>
        /// <param name="In_ColorValue">顏色</param>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            //檔案不存在,不load
            if (!File.Exists(SavePath + SaveName))
                return;
            //塞選超過區域範圍
            if (In_Area > 10)
            {
                // Areas above 10 are ignored. In_Area indexes the eleven-slot Array_Storyboard, so
                // 10 is the highest valid area. A negative area with In_AllArea false changes no
                // path in the Lighting or per-area branches.
                return;
            }
            //停止動畫
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    // Stops every storyboard left by earlier calls, whether per-area Lighting
                    // boards or the single board in slot 0, so only the effect started by this
                    // call runs.
                    Array_Storyboard[i].Stop();
                }
            }
            //預設顏色為255
            Byte ByteNum;
            // The alpha for every fill below is fully opaque unless the color is pure black.
            ByteNum = 255;
            //設置RGB 0-0-0
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                // An all-zero RGB gives alpha 0, so black is drawn as fully transparent. For
                // example, {0,0,0} gives ARGB(0,0,0,0), while {0,0,1} stays opaque.
                ByteNum = 0;
            }
            //設置Animations類特效
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Names that begin with "Animations" (indices 1, 2, 3, 4, 9 and 17) take this
                // storyboard branch; "Animation_…" names fall through to the Style path below. For
                // example, index 2 "Animations_Marquee" comes here, while index 5
                // "Animation_Breathing" does not.
                Thread.Sleep(SleepTime);
                //設置顏色不等於Rainbow Lighting
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_CPUTemp"))
                {
                    // For Marquee, Meteor and Stack, all twelve paths are filled with the
                    // requested color before the storyboard starts. Rainbow and Lighting keep
                    // their current fills.
                    Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path10.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_extend1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_extend2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                }
                // Lighting is driven per area by storyboards named "Animations_Lighting_<area>",
                // and it is the only effect that honours In_AllArea and In_Area in this branch.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // The previous call left a whole-panel effect running, so every path is reset
                    // to opaque red with Animation_NoAnimation and tagged "Start" again before
                    // Lighting boards begin.
                    if (Animations) //把其他停止動畫的控制項的動畫先停起來
                    {
                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path4.Tag = "Stop";
                        Path5.Tag = "Stop";
                        Path6.Tag = "Stop";
                        Path7.Tag = "Stop";
                        Path8.Tag = "Stop";
                        path9.Tag = "Stop";
                        path10.Tag = "Stop";
                        Path_extend1.Tag = "Stop";
                        Path_extend2.Tag = "Stop";
                        //停止動畫後,設置顏色紅
                        Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        path9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        path10.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path_extend1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path_extend2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));      //停止動畫後,設置樣式    
                        Path1.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        Path2.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        Path3.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        Path4.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        Path5.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        Path6.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        Path7.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        Path8.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        path9.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        path10.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        Path_extend1.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        Path_extend2.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                        //重新打開
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Path5.Tag = "Start";
                        Path6.Tag = "Start";
                        Path7.Tag = "Start";
                        Path8.Tag = "Start";
                        path9.Tag = "Start";
                        path10.Tag = "Start";
                        Path_extend1.Tag = "Start";
                        Path_extend2.Tag = "Start";
                        Animations = false;
                    }
                    if (In_AllArea)//整個面板的動畫
                    {
                        // Looks up all eleven boards, "Animations_Lighting_0" to "_10", and stores
                        // each in its slot. Names with no resource store null and are skipped, and
                        // the stored boards are stopped by the next call.
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Tags the single path for this area "Stop" before its board begins. Area
                        // 0 is path10 and area 9 is Path1, and area 10 covers both extend paths.
                        switch (In_Area)
                        {
                            case 0:
                                path10.Tag = "Stop";
                                break;
                            case 1:
                                path9.Tag = "Stop";
                                break;
                            case 2:
                                Path8.Tag = "Stop";
                                break;
                            case 3:
                                Path7.Tag = "Stop";
                                break;
                            case 4:
                                Path6.Tag = "Stop";
                                break;
                            case 5:
                                Path5.Tag = "Stop";
                                break;
                            case 6:
                                Path4.Tag = "Stop";
                                break;
                            case 7:
                                Path3.Tag = "Stop";
                                break;
                            case 8:
                                Path2.Tag = "Stop";
                                break;
                            case 9:
                                Path1.Tag = "Stop";
                                break;
                            case 10:
                                Path_extend1.Tag = "Stop";
                                Path_extend2.Tag = "Stop";
                                break;
                        }
                        // Example: In_Area 3 tags Path7 "Stop", stores "Animations_Lighting_3" in
                        // slot 3 and starts it; the other slots stay as they were.
                        Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else//其他控制項的動畫
                {
                    // Rainbow, Marquee, Meteor and Stack each use one board named exactly after
                    // the effect, kept in slot 0, and ignore In_AllArea and In_Area. The flag
                    // makes the next call reset all paths first.
                    Animations = true;
                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    return;
                }
                // Lighting also ends here, so none of the Style path below runs for any
                // "Animations" effect.
                return;
            }

            //選擇加入特效到控制項
            StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            // Same reset as in the Lighting branch: undo a running whole-panel effect before
            // applying a Style.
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
                path9.Tag = "Stop";
                path10.Tag = "Stop";
                Path_extend1.Tag = "Stop";
                Path_extend2.Tag = "Stop";
                Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                Path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                Path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                Path7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                Path8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                path9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                path10.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                Path_extend1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                Path_extend2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));

                Path1.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                Path2.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                Path3.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                Path4.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                Path5.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                Path6.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                Path7.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                Path8.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                path9.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                path10.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                Path_extend1.Style = (Style)this.TryFindResource("Animation_NoAnimation");
                Path_extend2.Style = (Style)this.TryFindResource("Animation_NoAnimation");

                Path1.Tag = "Start";
                Path2.Tag = "Start";
                Path3.Tag = "Start";
                Path4.Tag = "Start";
                Path5.Tag = "Start";
                Path6.Tag = "Start";
                Path7.Tag = "Start";
                Path8.Tag = "Start";
                path9.Tag = "Start";
                path10.Tag = "Start";
                Path_extend1.Tag = "Start";
                Path_extend2.Tag = "Start";
                Animations = false;
            }
            // CPUTemp and Music always apply to the whole panel and set the flag, so the next call
            // resets all paths. "Animation_MusicPOP" (indices 12, 13 and 15) is a different string
            // and is not forced here.
            if (ItemStylesName[In_StyleIndex].Equals("Animation_CPUTemp")||
                ItemStylesName[In_StyleIndex].Equals("Animation_Music"))
            {
                Animations = true;
                In_AllArea = true;
            }
            if (In_AllArea)
            {
                //避免開啟rainbow嫌太多次,一次關不掉
                Path1.Tag = "Stop";
                Path2.Tag = "Stop";
                Path3.Tag = "Stop";
                Path4.Tag = "Stop";
                Path5.Tag = "Stop";
                Path6.Tag = "Stop";
                Path7.Tag = "Stop";
                Path8.Tag = "Stop";
                path9.Tag = "Stop";
                path10.Tag = "Stop";
                Path_extend1.Tag = "Stop";
                Path_extend2.Tag = "Stop";
                Thread.Sleep(SleepTime);


                // All twelve paths get the same ARGB color, with alpha 0 for black as computed
                // above.
                Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                path9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                path10.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_extend1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_extend2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                // With no Style found, the paths keep their previous Style and stay tagged "Stop";
                // only their fills change.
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
                    path9.Style = StyleResource;
                    path10.Style = StyleResource;
                    Path_extend1.Style = StyleResource;
                    Path_extend2.Style = StyleResource;

                    Path1.Tag = "Start";
                    Path2.Tag = "Start";
                    Path3.Tag = "Start";
                    Path4.Tag = "Start";
                    Path5.Tag = "Start";
                    Path6.Tag = "Start";
                    Path7.Tag = "Start";
                    Path8.Tag = "Start";
                    path9.Tag = "Start";
                    path10.Tag = "Start";
                    Path_extend1.Tag = "Start";
                    Path_extend2.Tag = "Start";
                }
            }
            else
            {
                // A negative area with In_AllArea false changes nothing.
                if (In_Area > -1)//有點的時候
                {
                    //在Lighting使用到此段,為了停止設置顏色
                    if (Array_Storyboard[In_Area] != null)
                    {
                        // Stops the Lighting board for this area, if one was stored, before the
                        // static color is applied.
                        Array_Storyboard[In_Area].Stop();
                    }
                    switch (In_Area)
                    {
                        // In this branch, as in the Lighting branch, area 0 maps to path10 and
                        // area 1 to path9, then Path8 down to Path1, and area 10 covers both
                        // extend paths.
                        case 1:
                            // Each case fills one path and, only when a Style was found, runs the
                            // "Stop", sleep, set Style, "Start" sequence on that path alone.
                            // Example: area 1 recolors and restyles path9 only.
                            path9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path9.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                path9.Style = StyleResource;
                                path9.Tag = "Start";
                            }
                            break;
                        case 0:
                            // Area 0 is the last path, path10, matching the Lighting mapping
                            // above.
                            path10.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path10.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                path10.Style = StyleResource;
                                path10.Tag = "Start";
                            }
                            break;
                        case 2:
                            Path8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path8.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path8.Style = StyleResource;
                                Path8.Tag = "Start";
                            }
                            break;
                        case 3:
                            Path7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path7.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path7.Style = StyleResource;
                                Path7.Tag = "Start";
                            }
                            break;
                        case 4:
                            Path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path6.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path6.Style = StyleResource;
                                Path6.Tag = "Start";
                            }
                            break;
                        case 5:
                            Path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path5.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path5.Style = StyleResource;
                                Path5.Tag = "Start";
                            }
                            break;
                        case 6:
                            Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path4.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path4.Style = StyleResource;
                                Path4.Tag = "Start";
                            }
                            break;
                        case 7:
                            Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path3.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path3.Style = StyleResource;
                                Path3.Tag = "Start";
                            }
                            break;
                        case 8:
                            Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path2.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path2.Style = StyleResource;
                                Path2.Tag = "Start";
                            }
                            break;
                        case 9:
                            Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path1.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path1.Style = StyleResource;
                                Path1.Tag = "Start";
                            }
                            break;
                        case 10:
                            // Area 10 is the one area that drives two shapes; both extend paths
                            // get the same fill and Style together.
                            Path_extend1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path_extend2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ByteNum, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path_extend1.Tag = "Stop";
                                Path_extend2.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path_extend1.Style = StyleResource;
                                Path_extend2.Style = StyleResource;
                                Path_extend1.Tag = "Start";
                                Path_extend2.Tag = "Start";
                            }
                            break;
                    }//end switch in Area
                }//end if in Area
            }
        }
    }
}
