/*
 * Drives a WPF settings panel for an OLED display whose state lives in registry values under the
 * "LED" key: the constructor restores the checked items, the chosen profile GIF and the message,
 * and Apply writes them back with command "3". After Apply or turning the switch on, a background
 * thread steps a 256 by 64 preview through four GIF categories and holds each one shown for 5
 * seconds. Uploading writes a file path with command "5", disables the buttons, and polls
 * "UPLOAD_GIF" until it reads "FINISH", then previews that file. Positions in checkList are the
 * numbers saved to the registry, and gifList matches rdbList index for index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO.Ports;
using System.Media;
using System.Net.NetworkInformation;
using System.Management;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Panel_OLED2.xaml 的互動邏輯
    /// </summary> 
    public partial class UC_Panel_OLED2 : UserControl
    {

        #region Values 
        //儲存要讀取的GIF名單
        private List<CheckBox> checkList = new List<CheckBox>();//儲存要處裡的checkbox
        private List<RadioButton> rdbList = new List<RadioButton>();//儲存要處裡的rdb        
        /// <summary>
        /// Index into gifList and rdbList; set from a radio button's Tag and saved as
        /// OLED_GIF_Select. Valid values are 0 to 13.
        /// </summary>
        private int iGIF_selected = 0;
        //顯示gif
        private int gif_num;
        /// <summary>
        /// The running preview animation; each preview step stops it and replaces it with a new
        /// instance rather than reusing it.
        /// </summary>
        private CGIFParse _CGIFParse0 = new CGIFParse();
        /// <summary>
        /// Category GIFs for preview steps 0 to 2; step 3 takes its GIF from gifList instead.
        /// </summary>
        private string HardwareShow = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/Hardware.gif";
        private string GameBoostShow = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/GameBoost.gif";
        private string SystemShow = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/System.gif";
        private string ProfileUserShow = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/Profile.gif";
        /// <summary>
        /// Replaced by a board-specific path in the constructor before gifList is built from it.
        /// </summary>
        private string ProfileDefShow = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/0.gif";
        /// <summary>
        /// Set by ShowHWGIF when it started an animation, so the cycle thread knows to hold that
        /// step for 5 seconds instead of moving straight on.
        /// </summary>
        private bool bGif_Start;

        private string Profile1Show = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/1.gif";
        private string Profile2Show = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/2.gif";
        private string Profile3Show = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/3.gif";
        private string Profile4Show = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/4.gif";
        private string Profile5Show = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/5.gif";
        private string Profile6Show = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/6.gif";
        private string Profile7Show = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/7.gif";
        private string Profile8Show = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/8.gif";
        private string Profile9Show = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/9.gif";
        private string Profile10Show = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/10.gif";
        private string Profile11Show = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/11.gif";
        private string Profile12Show = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/12.gif";

        //切換gif
        private List<string> gifList = new List<string>();
        /// <summary>
        /// Drags the first window in Application.Current.Windows; DragMove requires the left mouse
        /// button to be held down when it is called.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            Window window = (from x in Application.Current.Windows.OfType<Window>()
                                              select x).FirstOrDefault();
            window.DragMove();
        }
        //上傳動畫
        private ThreadStart ThreadStart_UPLOAD;
        private Thread Thread_UPLOAD;
        private UC_Panel_Progress Panel_Progress;
        /// <summary>
        /// Animated label text: TimerUpload appends a dot on every 11th poll until the text reaches
        /// 14 characters, then resets it to the 9-character base, so it runs from no dots to five.
        /// </summary>
        private string strUploading = "Uploading";
        /// <summary>
        /// Path of the GIF last accepted for upload; UploadFinish previews this file from disk.
        /// </summary>
        private string filename;

        //Info文字編輯器
        private Rect Rect_Caret;
        private Point Point_Caret;
        /// <summary>
        /// True while Text_Message has focus; ChangeCaretPos only reveals the custom caret when
        /// this is set.
        /// </summary>
        private bool GetTextBoxFocus = false;
        private bool bShift = false;
        #endregion

        /// <summary>
        /// mkt is searched for a board model name; the rest of the constructor restores the saved
        /// state from the registry.
        /// </summary>
        public UC_Panel_OLED2(string mkt)
        {
            this.InitializeComponent();
            this.ThreadStart_UPLOAD = new ThreadStart(TimerUpload);
            this.ThreadStart_ShowHW = new ThreadStart(TimerShowHW);

            #region 判斷各款MB顯示不同圖片
            // Z590 boards get their own default profile GIF and pictures. The default path has to
            // change here, before gifList is filled below, or index 0 would keep the generic GIF.
            if (mkt.IndexOf("Z590") > -1)
            {
                //Profile圖片
                ProfileDefShow = @"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/GIF/Z590/0.gif";                
                imgProfileDefShow.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/Z590/0.jpg"));

                //MB圖片
                MB.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/OLED II/Z590/MB.png"));               
            }            
            #endregion

            #region Value    
            //儲存要讀取的GIF名單
            gifList.Add(ProfileDefShow);
            // gifList index 0 is the default GIF, 1 to 12 the numbered ones and 13 the user
            // profile, matching rdb0 to rdb13.
            gifList.Add(Profile1Show);
            gifList.Add(Profile2Show);
            gifList.Add(Profile3Show);
            gifList.Add(Profile4Show);
            gifList.Add(Profile5Show);
            gifList.Add(Profile6Show);
            gifList.Add(Profile7Show);
            gifList.Add(Profile8Show);
            gifList.Add(Profile9Show);
            gifList.Add(Profile10Show);
            gifList.Add(Profile11Show);
            gifList.Add(Profile12Show);
            gifList.Add(ProfileUserShow);

            rdbList.Add(rdb0);
            rdbList.Add(rdb1);
            rdbList.Add(rdb2);
            rdbList.Add(rdb3);
            rdbList.Add(rdb4);
            rdbList.Add(rdb5);
            rdbList.Add(rdb6);
            rdbList.Add(rdb7);
            rdbList.Add(rdb8);
            rdbList.Add(rdb9);
            rdbList.Add(rdb10);
            rdbList.Add(rdb11);
            rdbList.Add(rdb12);
            rdbList.Add(rdb13);

            // Each checkbox's position here is the number saved in OLED_Data and OLED_Data2, so
            // inserting or reordering entries changes the meaning of stored settings. Indexes 0 to
            // 29 are the speed, temperature and voltage boxes; ckbUserProfile is 33, ckbSystemMsg
            // 34 and ckbGameBoost 36.
            checkList.Add(ckbSpeedCPU);
            checkList.Add(ckbSpeedPUMP);
            checkList.Add(ckbSpeedSYS1);
            checkList.Add(ckbSpeedSYS2);
            checkList.Add(ckbSpeedSYS3);
            checkList.Add(ckbSpeedSYS4);
            checkList.Add(ckbSpeedSYS5);
            checkList.Add(ckbSpeedSYS6);
            checkList.Add(ckbSpeedSYS7);
            checkList.Add(ckbSpeedSYS8);
            checkList.Add(ckbSpeedMOS);
            checkList.Add(ckbSpeedWFLOW);
            checkList.Add(ckbSpeedVGA);
            checkList.Add(ckbSpeedSMART1);
            checkList.Add(ckbSpeedSMART2);
            checkList.Add(ckbSpeedSMART3);
            checkList.Add(ckbTempCPUCORE);
            checkList.Add(ckbTempCPU);
            checkList.Add(ckbTempSYS);
            checkList.Add(ckbTempMOS);
            checkList.Add(ckbTempPCH);
            checkList.Add(ckbTempPCIE1);
            checkList.Add(ckbTempPCIE2);
            checkList.Add(ckbTempM2);
            checkList.Add(ckbTempSensor1);
            checkList.Add(ckbTempSensor2);
            checkList.Add(ckbTempVGA);
            checkList.Add(ckbVolCPU);
            checkList.Add(ckbVolDDR);
            checkList.Add(ckbVolVGA);
            checkList.Add(ckbClock);
            checkList.Add(ckbWeather);
            checkList.Add(ckbMSILOGO);
            checkList.Add(ckbUserProfile);
            checkList.Add(ckbSystemMsg);
            checkList.Add(ckbUserMsg);
            checkList.Add(ckbGameBoost);

            foreach (CheckBox ckb in checkList)
            {
                ckb.Checked += ckb_Checked;
                ckb.Unchecked += ckb_Unchecked;
            }

            //Get Regedits
            if (MainData.GetRegKey("LED", "OLED_Cammand") == "0")
            {
                // A stored command of "0" means the display was switched off; any other value,
                // such as "3" or "5", leaves the switch on.
                CheckBox_Switch.IsChecked = false;
            }
            else
            {
                CheckBox_Switch.IsChecked = true;
            }

            // OLED_Data2 holds indexes such as "0,3,5," with a trailing comma. Splitting gives
            // "0", "3", "5" and ""; boxes 0, 3 and 5 get checked, then the empty string throws a
            // FormatException that the empty catch swallows, so the checks already made stay. An
            // index outside checkList stops the loop the same way.
            string[] strSrc = MainData.GetRegKey("LED", "OLED_Data2").Split(',');
            try
            {
                foreach (string str in strSrc) { checkList[Convert.ToInt32(str)].IsChecked = true; }
            }
            catch { }

            string strTemp = "";
            try
            {
                // A non-numeric or out-of-range stored value throws and is ignored by the catch
                // below.
                strTemp = MainData.GetRegKey("LED", "OLED_GIF_Select");
                if (!String.IsNullOrEmpty(strTemp))
                {
                    iGIF_selected = Convert.ToInt32(strTemp);
                    rdbList[iGIF_selected].IsChecked = true;
                }
            }
            catch { }

            try
            {
                // An empty saved message leaves the text from the XAML in place.
                strTemp = MainData.GetRegKey("LED", "OLED_Message");
                if (!String.IsNullOrEmpty(strTemp))
                {
                    this.Text_Message.Text = strTemp;
                }
            }
            catch { }

            Text_Message.TextAlignment = TextAlignment.Left;

            #endregion

        }

        private void ckb_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void ckb_Checked(object sender, RoutedEventArgs e)
        {
        }

        //退出
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            // Interrupt makes the preview thread's next blocking wait throw, and its catch then
            // ends the thread; the panel itself is only collapsed, not removed.
            if (Thread_ShowHW != null)
            {
                Thread_ShowHW.Interrupt();
            }
            MainData.main_window.grid_oled.Visibility = Visibility.Collapsed;
            return;
        }

        //確認
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
                // The old preview thread is interrupted and the animation cleared before the
                // settings are saved; a fresh thread then restarts the cycle from step 0.
                if (Thread_ShowHW != null)
                {
                    Thread_ShowHW.Interrupt();
                }
                this._CGIFParse0.Stop();
                Canvas_CGIFParse.Children.Clear();
                Canvas_CGIFParse.Background = System.Windows.Media.Brushes.Transparent;
                #region 整合CheckBox資訊            
                // Example: with boxes 0, 16 and 30 checked this builds "0,16,30,"; with none
                // checked it stays empty.
                string setdata = "";
                for (int i = 0; i < checkList.Count; i++)
                {
                    if (checkList[i].IsChecked == true)
                    {
                        setdata = setdata + i.ToString() + ",";
                    }
                }
                #endregion
                #region 傳資訊到Lib_USB_Uart.cs
                // The same list goes to OLED_Data and OLED_Data2. Button_Upload_Click also stores
                // a file path in OLED_Data, so the command written to OLED_Cammand ("3" here, "5"
                // there) tells which meaning applies. OLED_Data2 is the value the constructor
                // reads back.
                MainData.SetRegKey("LED", "OLED_GIF_Select", this.iGIF_selected.ToString(), Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "OLED_Message", this.Text_Message.Text, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "OLED_Data", setdata, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "OLED_Data2", setdata, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "OLED_Cammand", "3", Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "OLED_Function", "Set", Microsoft.Win32.RegistryValueKind.String);
                #endregion

                Thread_ShowHW = new Thread(ThreadStart_ShowHW);
                Thread_ShowHW.IsBackground = true;
                Thread_ShowHW.Start();

            return;
        }

        #region 顯示GIF檔
        private ThreadStart ThreadStart_ShowHW;
        private Thread Thread_ShowHW;
        private delegate void Show_HW();    //CGIF方式
        /// <summary>
        /// Runs on a background thread and moves gif_num through 0, 1, 2, 3, 0 and so on.
        /// Dispatcher.Invoke blocks until ShowHWGIF finishes on the UI thread, so the bGif_Start
        /// value it set is seen right after the call. A step that started a GIF is held for 5
        /// seconds; a step whose checkbox is off passes at once. The loop only ends through an
        /// exception, such as the ThreadInterruptedException from Interrupt, caught below.
        /// </summary>
        private void TimerShowHW()
        {            
            try
            {
                gif_num = 0;
                bGif_Start = false;
                while (true)
                {
                    this.Dispatcher.Invoke(new Show_HW(this.ShowHWGIF));
                    if (bGif_Start == true)
                    {
                        Thread.Sleep(5000);
                    }
                    bGif_Start = false;
                    gif_num++;
                    if (gif_num >= 4)
                    { gif_num = 0; }
                }
            }
            catch { }
        }

        private void ShowHWGIF()
        {           
            // Each case replaces the animation only when its category is enabled; otherwise the
            // previous GIF keeps playing while the thread moves to the next step.
            switch (gif_num)
            {
                case 0:
                    // Hardware counts as enabled when any of checkList entries 0 to 29 (speeds,
                    // temperatures, voltages) is checked; the clock, weather, logo and message
                    // boxes at index 30 and up are not part of this test.
                    bool brr = false;
                    for (int i = 0; i < 30; i++)
                    {
                        if (checkList[i].IsChecked == true)
                        {
                            brr = true;
                            break;
                        }
                    }
                    //1.Hardware            
                    if (brr)
                    {
                        this._CGIFParse0.Stop();
                        Canvas_CGIFParse.Children.Clear();
                        _CGIFParse0 = new CGIFParse();
                        _CGIFParse0.SetGIFAnimation(HardwareShow, Canvas_CGIFParse, false, true, 10);
                        Canvas_CGIFParse.Width = 256;
                        Canvas_CGIFParse.Height = 64;
                        _CGIFParse0.Start();
                        this.bGif_Start = true;
                    }
                    break;
                case 1:
                    // ckbGameBoost...
                    if (ckbGameBoost.IsChecked == true)
                    {
                        this._CGIFParse0.Stop();
                        Canvas_CGIFParse.Children.Clear();
                        _CGIFParse0 = new CGIFParse();
                        _CGIFParse0.SetGIFAnimation(GameBoostShow, Canvas_CGIFParse, false, true, 10);
                        Canvas_CGIFParse.Width = 256;
                        Canvas_CGIFParse.Height = 64;
                        _CGIFParse0.Start();
                        this.bGif_Start = true;
                    }
                    break;
                case 2:
                    // ckbSystemMsg
                    if (ckbSystemMsg.IsChecked == true)
                    {
                        this._CGIFParse0.Stop();
                        Canvas_CGIFParse.Children.Clear();
                        _CGIFParse0 = new CGIFParse();
                        _CGIFParse0.SetGIFAnimation(SystemShow, Canvas_CGIFParse, false, true, 10);
                        Canvas_CGIFParse.Width = 256;
                        Canvas_CGIFParse.Height = 64;
                        _CGIFParse0.Start();
                        this.bGif_Start = true;
                    }
                    break;
                case 3:
                    if (ckbUserProfile.IsChecked == true)
                    {
                        this._CGIFParse0.Stop();
                        Canvas_CGIFParse.Children.Clear();
                        _CGIFParse0 = new CGIFParse();
                        // Uses the saved profile choice; index 13 picks the user profile GIF.
                        _CGIFParse0.SetGIFAnimation(gifList[iGIF_selected], Canvas_CGIFParse, false, true, 10);
                        Canvas_CGIFParse.Width = 256;
                        Canvas_CGIFParse.Height = 64;
                        _CGIFParse0.Start();
                        this.bGif_Start = true;
                    }
                    break;
            }
        }
        #endregion

        #region 上傳自行設計
        /// <summary>
        /// Files of 1048576 bytes (1 MiB) or more are refused with a message; a 1048575-byte file
        /// is accepted.
        /// </summary>
        private void Button_Upload_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show((string)TryFindResource("StringSentenceFileFormat2"));
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".gif";
            dlg.Filter = "GIF Files (*.gif)|*.gif";
            dlg.InitialDirectory = System.IO.Path.GetPathRoot(Environment.SystemDirectory);
            if (dlg.ShowDialog() == true)
            {
                FileInfo fileInfo = new FileInfo(dlg.FileName);
                if (fileInfo.Length < 1048576)
                {
                    this._CGIFParse0.Stop();
                    Canvas_CGIFParse.Children.Clear();
                    Canvas_CGIFParse.Background = System.Windows.Media.Brushes.Transparent;
                    this.filename = dlg.FileName;
                    // Writing the path together with command "5" requests the upload; TimerUpload
                    // then waits for its result.
                    MainData.SetRegKey("LED", "OLED_Data", filename, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("LED", "OLED_Cammand", "5", Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("LED", "OLED_Function", "Set", Microsoft.Win32.RegistryValueKind.String);
                    // The buttons and the switch stay disabled until UploadFinish runs, so Apply,
                    // Back or the switch can't start or stop the preview in the middle of an
                    // upload.
                    SetBtnState(false);
                    //上傳中lblUpload....
                    if (this.Thread_ShowHW != null)
                    {
                        // The preview cycle is stopped so it can't replace the upload preview;
                        // nothing here restarts it afterwards.
                        this.Thread_ShowHW.Interrupt();
                    }
                    if (this.Thread_UPLOAD != null)
                    {
                        this.Thread_UPLOAD.Interrupt();
                    }
                    this.Thread_UPLOAD = new Thread(this.ThreadStart_UPLOAD);
                    Thread_UPLOAD.Start();
                    // The progress panel is created once and reused; initial() resets it for each
                    // upload.
                    if (this.Panel_Progress == null)
                    {
                        this.Panel_Progress = new UC_Panel_Progress();
                        Canvas_Upload.Children.Clear();
                        Canvas_Upload.Children.Add(this.Panel_Progress);
                    }
                    Panel_Progress.initial();
                    Panel_Progress.Visibility = System.Windows.Visibility.Visible;
                    Canvas_Upload.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    MessageBox.Show((string)TryFindResource("StringSentenceFileNotMatch"));
                }
            }
        }

        /// <summary>
        /// Polls UPLOAD_GIF every 10 ms until it reads "FINISH", a value written outside this
        /// class; there is no timeout. The key is cleared afterwards so the next upload waits again
        /// instead of finishing at once.
        /// </summary>
        private void TimerUpload()
        {
            try
            {
                int i = 0;
                while (MainData.GetRegKey("LED", "UPLOAD_GIF") != "FINISH")
                {
                    Thread.Sleep(10);
                    // i counts from 0 to 10, so every 11th poll, about 110 ms plus the registry
                    // reads, advances the dot animation.
                    if (i == 10)
                    {
                        i = 0;
                        if (this.strUploading.Length >= 14)
                        {
                            this.strUploading = "Uploading";
                        }
                        else
                        {
                            this.strUploading = this.strUploading + ".";
                        }
                    }
                    else
                    {
                        i++;
                    }
                }
                MainData.SetRegKey("LED", "UPLOAD_GIF", "", Microsoft.Win32.RegistryValueKind.String);
                // UploadFinish changes controls, so it has to run on the UI thread through the
                // Dispatcher.
                this.Dispatcher.Invoke(new Upload_Finish(this.UploadFinish));
            }
            catch { }
        }

        private delegate void Uploading();

        private void UploadingAnimation()
        {
            this.lblUploading.Visibility = System.Windows.Visibility.Visible;
            this.lblUploading.Content = this.strUploading;
        }

        private delegate void Upload_Finish();
        /// <summary>
        /// Hides the progress panel, previews the uploaded file from its disk path with
        /// SetGIFAnimation_out instead of a pack URI, then re-enables the buttons.
        /// </summary>
        private void UploadFinish()
        {
            if (this.Panel_Progress != null)
            {
                this.Panel_Progress.Close();
                this.Panel_Progress.Visibility = System.Windows.Visibility.Collapsed;
            }
            Canvas_Upload.Visibility = System.Windows.Visibility.Collapsed;
            this._CGIFParse0.Stop();
            Canvas_CGIFParse.Children.Clear();            
            _CGIFParse0 = new CGIFParse();
            _CGIFParse0.SetGIFAnimation_out(filename, Canvas_CGIFParse, false, true);
            Canvas_CGIFParse.Width = 256;
            Canvas_CGIFParse.Height = 64;
            _CGIFParse0.Start();
            SetBtnState(true);

        }
        /// <summary>
        /// Turns every control that could send another command on or off together during an upload.
        /// </summary>
        private void SetBtnState(bool state)
        {
            this.Button_Upload.IsEnabled = state;
            this.Button_Back.IsEnabled = state;
            this.Button_Apply.IsEnabled = state;
            this.CheckBox_Switch.IsEnabled = state;            
        }
        #endregion

        #region Info 文字輸入區 
        /// <summary>
        /// Draws a custom caret over CanvasMain. GetRectFromCharacterIndex returns Rect.Empty,
        /// whose coordinates are infinite, when no position is available, so such positions are
        /// skipped. Example: a text box origin at (100,50) in CanvasMain and a caret rect at (20,2)
        /// with height 24 give a margin of (120,56) and a height of 16, trimmed 4 at top and
        /// bottom.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!(double.IsInfinity(Rect_Caret.X) || double.IsInfinity(Rect_Caret.Y)))
            {
                //Show Caret( 只有上述文字框顯示時，才能在某些狀態時，再次讓Caret顯示
                if (GetTextBoxFocus && Caret.Visibility != System.Windows.Visibility.Visible)
                {
                    Caret.Visibility = System.Windows.Visibility.Visible;
                }

                //Get TextBox In CanvasMain Location
                Point_Caret = TextBoxBuffer.TranslatePoint(new System.Windows.Point(0, 0), CanvasMain);

                //Change Caret Height
                Caret.Height = Rect_Caret.Height - 8;

                //Change Caret Location
                Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }
        #endregion

        /// <summary>
        /// Checks every box that isn't Collapsed and forces collapsed ones off, so boxes hidden on
        /// a board are never saved as selected; boxes that are only Hidden still get checked.
        /// </summary>
        private void ckbAll_Checked(object sender, RoutedEventArgs e)
        {
            foreach (CheckBox ckb in checkList)
            {
                if (ckb.Visibility == System.Windows.Visibility.Collapsed) ckb.IsChecked = false;
                else ckb.IsChecked = true;
            }
        }

        private void ckbAll_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (CheckBox ckb in checkList)
            {
                ckb.IsChecked = false;
            }
        }
        /// <summary>
        /// Tag must hold the button's gifList index as a number; the choice is saved only when
        /// Apply is pressed.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rdb = sender as RadioButton;
            iGIF_selected = Convert.ToInt32(rdb.Tag);

        }
        
        private void TextBox_Message_PreviewKeyDown(object sender, KeyEventArgs e)
        {                     
        }
        
        private void TextBox_Message_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        private void TextBox_Message_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Whitespace-only text becomes empty, so Apply saves an empty message and the
            // constructor then keeps the XAML default.
            if (string.IsNullOrWhiteSpace((sender as TextBox).Text)) (sender as TextBox).Text = "";
        }

        private void Text_Message_GotFocus(object sender, RoutedEventArgs e)
        {
            this.GetTextBoxFocus = true;
        }

        private void Text_Message_LostFocus(object sender, RoutedEventArgs e)
        {
            this.GetTextBoxFocus = false;
            // The caret shows again through ChangeCaretPos on the next selection change while the
            // box has focus.
            Caret.Visibility = System.Windows.Visibility.Hidden;
            return;
        }

        private void Text_Message_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
            return;
        }
        #region Change Switch Status
        /// <summary>
        /// Turning the switch on removes the rect overlay, writes command "3" with the settings
        /// already saved, and starts a new preview cycle.
        /// </summary>
        private void CheckBox_Switch_Checked(object sender, RoutedEventArgs e)
        {
            rect.Visibility = System.Windows.Visibility.Hidden;
            MainData.SetRegKey("LED", "OLED_Cammand", "3", Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LED", "OLED_Function", "Set", Microsoft.Win32.RegistryValueKind.String);
            Thread_ShowHW = new Thread(this.ThreadStart_ShowHW);
            Thread_ShowHW.IsBackground = true;
            Thread_ShowHW.Start();
        }

        private void CheckBox_Switch_Unchecked(object sender, RoutedEventArgs e)
        {
            rect.Visibility = System.Windows.Visibility.Visible;
            // Command "0" is the off state that the constructor reads back to uncheck the switch.
            MainData.SetRegKey("LED", "OLED_Cammand", "0", Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LED", "OLED_Function", "Set", Microsoft.Win32.RegistryValueKind.String);
            if (Thread_ShowHW != null)
            {
                Thread_ShowHW.Interrupt();
            }
            this._CGIFParse0.Stop();            
            Canvas_CGIFParse.Children.Clear();
            Canvas_CGIFParse.Background = System.Windows.Media.Brushes.Transparent;
        }
        #endregion
    }
}
