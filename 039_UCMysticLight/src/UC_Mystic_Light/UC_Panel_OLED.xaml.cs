/*
 * Configures an OLED display by writing command values under the "LED" registry section through
 * MainData, and previews the chosen mode as GIF animation on Canvas_CGIFParse. Apply in hardware
 * mode saves the indices of the checked boxes, then starts a background thread that cycles through
 * four preview GIFs by calling back to the UI dispatcher. Upload writes a GIF path and command,
 * then a second thread polls the UPLOAD_GIF key until it reads FINISH and restores the panel. Each
 * new preview or upload first calls Interrupt on the previous thread. The threads and the
 * dispatcher share gif_num, bGif_Start, strUploading, filename and _CGIFParse0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.Threading;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Panel_OLED.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_OLED : UserControl
    {
        ThreadStart ThreadStart_UPLOAD;
        Thread Thread_UPLOAD;
        ThreadStart ThreadStart_ShowHW;
        Thread Thread_ShowHW;
        UC_Panel_Progress Panel_Progress;

        /// <summary>
        /// Current preview animator; each new preview stops it, clears the canvas and replaces it
        /// with a fresh instance.
        /// </summary>
        CGIFParse _CGIFParse0 = new CGIFParse();
        /// <summary>
        /// Path of the last accepted upload; UploadFinish reads it later to preview the same file.
        /// </summary>
        string filename = "";
        /// <summary>
        /// Default hardware preview; the constructor swaps it for the X570 variant when the
        /// platform name contains "X570".
        /// </summary>
        String HardwareShow = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/Hardware.gif";
        string GameBoostShow = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/GameBoost.gif";
        string SystemShow = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/System.gif";
        string ProfileShow = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/Profile.gif";
        string GameOn = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/GameOn.gif";

        /// <summary>
        /// Position 0 to 3 in the preview cycle: hardware, game boost, system message, user
        /// profile.
        /// </summary>
        private int gif_num = 0;
        /// <summary>
        /// Set by ShowHWGIF when a step actually started a GIF, so TimerShowHW knows whether to
        /// hold that step for five seconds.
        /// </summary>
        private bool bGif_Start = false;

        /// <summary>
        /// Progress text that grows one dot at a time. "Uploading" has 9 characters, so it runs up
        /// to five dots (14 characters) before resetting.
        /// </summary>
        String strUploading = "Uploading";

        /// <summary>
        /// Delegate types used to marshal work onto the UI thread with Dispatcher.Invoke.
        /// </summary>
        private delegate void Show_HW();
        private delegate void Uploading();
        private delegate void Upload_Finish();

        /// <summary>
        /// Order matters: a box's index in this list is the number saved to and restored from the
        /// registry. Indices 0–9 are fan speeds, 10–19 temperatures, 20–21 voltages, and 22–25 are
        /// the logo, profile, system message and game boost boxes.
        /// </summary>
        List<CheckBox> checkList = new List<CheckBox>();

        public UC_Panel_OLED()
        {
            InitializeComponent();
            ThreadStart_UPLOAD = TimerUpload;
            ThreadStart_ShowHW = TimerShowHW;

            // On X570 boards the game boost option is hidden and several sensor labels are
            // renamed; the checkbox indices stay unchanged.
            if (DataCenter.PlatformInfo.MKT.IndexOf("X570") > -1)
            {
                HardwareShow = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/Hardware_X570.gif";

                lblGame.Visibility = Visibility.Hidden;
                ckbGameBoost.Visibility = Visibility.Hidden;

                lblCPU1.Text = "CPU CORE";
                lblCPU2.Content = "CPU";
                lblPCH.Content = "CHIPSET";
                lblPCIE4.Content = "PCIE3";

                lblSYS5.Content = "CHIPSET";
                lblSYS6.Content = "SYS5";
                lblSYS7.Content = "SYS6";
                lblSYS8.Content = "SYS7";
            }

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

            checkList.Add(ckbTempCPU1);
            checkList.Add(ckbTempCPU2);
            checkList.Add(ckbTempSYS);
            checkList.Add(ckbTempMOS);
            checkList.Add(ckbTempPCH);
            checkList.Add(ckbTempPCIE1);
            checkList.Add(ckbTempPCIE4);
            checkList.Add(ckbTempM2);
            checkList.Add(ckbTempSensor1);
            checkList.Add(ckbTempSensor2);

            checkList.Add(ckbVolCPU);
            checkList.Add(ckbVolDDR);

            checkList.Add(ckbMSILOGO);
            checkList.Add(ckbUserProfile);
            checkList.Add(ckbSystemMsg);
            checkList.Add(ckbGameBoost);

            // The attached handlers are empty, so the many Checked events fired by restoring or
            // select-all do nothing extra.
            foreach (CheckBox item in checkList)
            {
                item.Checked += ckb_Checked;
                item.Unchecked += ckb_Unchecked;
            }
            // Only an exact "0" selects Disable; any other stored value, including an empty one,
            // falls back to Hardware.
            if (MainData.GetRegKey("LED", "OLED_Cammand") == "0")
            {
                rdbDisable.IsChecked = true;
            }
            else
            {
                rdbHardware.IsChecked = true;//預設case1
            }
            // OLED_Data2 holds a list such as "0,3,24,". The trailing comma leaves an empty last
            // element, so Convert.ToInt32 throws on it and the empty catch ends the loop after
            // boxes 0, 3 and 24 are checked. An out-of-range index also stops the loop there.
            string[] strCheckbox_All = MainData.GetRegKey("LED", "OLED_Data2").Split(',');
            try
            {
                foreach (string item in strCheckbox_All)
                {
                    checkList[Convert.ToInt32(item)].IsChecked = true;
                }
            }
            catch
            {
            }

        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // Drags the first window listed by the application, not necessarily the one hosting
            // this panel.
            var mw = Application.Current.Windows.OfType<Window>().FirstOrDefault();
            mw.DragMove();
        }

        private void ckb_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void ckb_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Stops the preview cycle before hiding the OLED grid on the main window.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            if (Thread_ShowHW != null)
            {
                Thread_ShowHW.Interrupt();
            }
            MainData.main_window.grid_oled.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Clears any running preview first, so both branches start from an empty transparent
        /// canvas.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (Thread_ShowHW != null)
            {
                Thread_ShowHW.Interrupt();
            }
            _CGIFParse0.Stop();
            Canvas_CGIFParse.Children.Clear();
            Canvas_CGIFParse.Background = Brushes.Transparent;
            if (rdbHardware.IsChecked == true)
            {
                string temp = "";

                // Builds the saved list from checked positions, e.g. boxes 0, 3 and 24 give
                // "0,3,24,". OLED_Data2 gets the same text because the constructor reads it back.
                for (int i = 0; i < checkList.Count; i++)
                {
                    if (checkList[i].IsChecked == true)
                    {
                        temp += i + ",";
                    }
                }

                MainData.SetRegKey("LED", "OLED_Data", temp);
                MainData.SetRegKey("LED", "OLED_Data2", temp);
                MainData.SetRegKey("LED", "OLED_Cammand", "2");
                MainData.SetRegKey("LED", "OLED_Function", "Set");
                // A new background thread each time, so the endless preview loop does not keep the
                // process alive on exit. The interrupted predecessor is not waited for.
                Thread_ShowHW = new Thread(ThreadStart_ShowHW);
                Thread_ShowHW.IsBackground = true;
                Thread_ShowHW.Start();
            }
            else if (rdbDisable.IsChecked == true)
            {
                MainData.SetRegKey("LED", "OLED_Cammand", "0");
                MainData.SetRegKey("LED", "OLED_Function", "Set");

                _CGIFParse0.Stop();
                Canvas_CGIFParse.Children.Clear();
                Canvas_CGIFParse.Background = Brushes.Transparent;
            }
        }
        /// <summary>
        /// Runs the preview cycle off the UI thread. ShowHWGIF runs synchronously through the
        /// dispatcher, and a step that showed a GIF holds it for 5 seconds. Interrupt ends the loop
        /// by throwing into the Sleep, and the empty catch lets the thread exit quietly.
        /// </summary>
        private void TimerShowHW()
        {
            try
            {
                gif_num = 0;
                bGif_Start = false;



                while (true)
                {
                    this.Dispatcher.Invoke(new Show_HW(ShowHWGIF), null);
                    if (bGif_Start)
                    {
                        Thread.Sleep(5000);
                    }
                    bGif_Start = false;
                    gif_num++;
                    // Wraps the step index, e.g. 3 → 4 → 0. If only System Message is checked,
                    // steps 0, 1 and 3 pass immediately and the system GIF restarts every five
                    // seconds.
                    if (gif_num >= 4)
                    {
                        gif_num = 0;
                    }

                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Runs on the UI thread. Each case shows its GIF only when its checkbox allows it and sets
        /// bGif_Start so the caller waits. An unchecked case leaves the previous animation running
        /// and bGif_Start false.
        /// </summary>
        private void ShowHWGIF()
        {
            Boolean chk;
            switch (gif_num)
            {
                case 0:
                    chk = false;
                    // The hardware GIF needs at least one of the 22 sensor boxes (indices 0–21);
                    // the four mode boxes do not count.
                    for (int i = 0; i < 22; i++)
                    {
                        if (checkList[i].IsChecked == true)
                        {
                            chk = true;
                            break;
                        }
                    }
                    if (chk)
                    {
                        _CGIFParse0.Stop();
                        Canvas_CGIFParse.Children.Clear();
                        _CGIFParse0 = new CGIFParse();
                        _CGIFParse0.SetGIFAnimation(HardwareShow, Canvas_CGIFParse, false, true, 10);
                        // Each preview resizes the canvas to 256 by 64 after loading.
                        Canvas_CGIFParse.Width = 256;
                        Canvas_CGIFParse.Height = 64;
                        _CGIFParse0.Start();
                        bGif_Start = true;
                    }
                    break;

                case 1:
                    if (ckbGameBoost.IsChecked == true)
                    {
                        _CGIFParse0.Stop();
                        Canvas_CGIFParse.Children.Clear();
                        _CGIFParse0 = new CGIFParse();
                        _CGIFParse0.SetGIFAnimation(GameBoostShow, Canvas_CGIFParse, false, true, 10);
                        Canvas_CGIFParse.Width = 256;
                        Canvas_CGIFParse.Height = 64;
                        _CGIFParse0.Start();
                        bGif_Start = true;
                    }
                    break;
                case 2:
                    if (ckbSystemMsg.IsChecked == true)
                    {
                        _CGIFParse0.Stop();
                        Canvas_CGIFParse.Children.Clear();
                        _CGIFParse0 = new CGIFParse();
                        _CGIFParse0.SetGIFAnimation(SystemShow, Canvas_CGIFParse, false, true, 100);
                        Canvas_CGIFParse.Width = 256;
                        Canvas_CGIFParse.Height = 64;
                        _CGIFParse0.Start();
                        bGif_Start = true;
                    }
                    break;
                case 3:
                    if (ckbUserProfile.IsChecked == true)
                    {
                        _CGIFParse0.Stop();
                        Canvas_CGIFParse.Children.Clear();
                        _CGIFParse0 = new CGIFParse();
                        _CGIFParse0.SetGIFAnimation(ProfileShow, Canvas_CGIFParse, false, true, 10);
                        Canvas_CGIFParse.Width = 256;
                        Canvas_CGIFParse.Height = 64;
                        _CGIFParse0.Start();
                        bGif_Start = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// After the user confirms, stops the preview cycle, sends command "6" and shows the GameOn
        /// animation. The cycle is not restarted here.
        /// </summary>
        private void Button_MSILOGO_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("After press OK, USER GIF will be replaced by PELRAVEL GIF, do you want to continue?", "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                if (Thread_ShowHW != null)
                {
                    Thread_ShowHW.Interrupt();
                }
                MainData.SetRegKey("LED", "OLED_Cammand", "6");
                MainData.SetRegKey("LED", "OLED_Function", "Set");
                _CGIFParse0.Stop();
                Canvas_CGIFParse.Children.Clear();
                _CGIFParse0 = new CGIFParse();
                _CGIFParse0.SetGIFAnimation(GameOn, Canvas_CGIFParse, false, true, 10);
                Canvas_CGIFParse.Width = 256;
                Canvas_CGIFParse.Height = 64;
                _CGIFParse0.Start();
            }
        }
        /// <summary>
        /// Lets the user pick a GIF. It is accepted only if smaller than 131072 bytes (128 KiB);
        /// otherwise a message is shown and nothing is written.
        /// </summary>
        private void Button_Upload_Click(object sender, RoutedEventArgs e)
        {

            MessageBox.Show((string)this.TryFindResource("StringSentenceFileFormat"));
            OpenFileDialog OpenFileDialog_Picture = new OpenFileDialog();
            OpenFileDialog_Picture.DefaultExt = ".gif";
            OpenFileDialog_Picture.Filter = "GIF Files (*.gif)|*.gif";
            OpenFileDialog_Picture.InitialDirectory = System.IO.Path.GetPathRoot(Environment.SystemDirectory);

            if (OpenFileDialog_Picture.ShowDialog() == true)
            {
                if (new FileInfo(OpenFileDialog_Picture.FileName).Length < 131072)
                {
                    _CGIFParse0.Stop();
                    Canvas_CGIFParse.Children.Clear();
                    Canvas_CGIFParse.Background = Brushes.Transparent;

                    filename = OpenFileDialog_Picture.FileName;

                    // The file path goes into OLED_Data with command "5". The poll thread then
                    // waits for the UPLOAD_GIF key to read FINISH.
                    MainData.SetRegKey("LED", "OLED_Data", filename);
                    MainData.SetRegKey("LED", "OLED_Cammand", "5");
                    MainData.SetRegKey("LED", "OLED_Function", "Set");

                    // Disables all four action buttons until UploadFinish re-enables them, so no
                    // other command can be written mid-upload.
                    SetBtnState(false);

                    if (Thread_ShowHW != null)
                    {
                        Thread_ShowHW.Interrupt();
                    }

                    if (Thread_UPLOAD != null)
                    {
                        Thread_UPLOAD.Interrupt();
                    }
                    // Unlike the preview thread, this one is not marked background.
                    Thread_UPLOAD = new Thread(ThreadStart_UPLOAD);
                    Thread_UPLOAD.Start();

                    // The progress panel is created once and reused; initial() resets it for every
                    // upload.
                    if (Panel_Progress == null)
                    {
                        Panel_Progress = new UC_Panel_Progress();
                        Canvas_Upload.Children.Clear();
                        Canvas_Upload.Children.Add(Panel_Progress);

                    }
                    Panel_Progress.initial();
                    Panel_Progress.Visibility = Visibility.Visible;
                    Canvas_Upload.Visibility = Visibility.Visible;
                }
                else
                {
                    MessageBox.Show((string)this.TryFindResource("StringSentenceFileNotMatch"));
                }
            }
        }
        /// <summary>
        /// Polls every 10 ms until UPLOAD_GIF reads FINISH. Counter t climbs 0 to 10 and resets on
        /// the next pass, so the dot text changes once every 11 polls (about 110 ms plus read
        /// time).
        /// </summary>
        private void TimerUpload()
        {
            try
            {
                int t = 0;
                while (MainData.GetRegKey("LED", "UPLOAD_GIF") != "FINISH")
                {
                    Thread.Sleep(10);
                    if (t == 10)
                    {
                        t = 0;
                        if (strUploading.Length >= 14)
                        {
                            strUploading = "Uploading";
                        }
                        else
                        {
                            strUploading += ".";
                        }
                    }
                    else
                    {
                        t++;
                    }
                }
                // Clears the key so the next upload waits for a fresh FINISH instead of returning
                // at once. An Interrupt during Sleep leaves through the catch and skips this and
                // UploadFinish.
                MainData.SetRegKey("LED", "UPLOAD_GIF", "");
                this.Dispatcher.Invoke(new Upload_Finish(UploadFinish), null);

            }
            catch
            {

            }
        }
        /// <summary>
        /// Shows the current dotted progress text in lblUploading.
        /// </summary>
        private void UploadingAnimation()
        {
            lblUploading.Visibility = Visibility.Visible;
            lblUploading.Content = strUploading;
        }

        /// <summary>
        /// Runs on the UI thread after the upload. It closes and hides the progress panel, previews
        /// the uploaded file with SetGIFAnimation_out and re-enables the buttons.
        /// </summary>
        private void UploadFinish()
        {
            if (Panel_Progress != null)
            {
                Panel_Progress.Close();
                Panel_Progress.Visibility = Visibility.Collapsed;
            }
            Canvas_Upload.Visibility = Visibility.Collapsed;

            _CGIFParse0.Stop();
            Canvas_CGIFParse.Children.Clear();
            _CGIFParse0 = new CGIFParse();
            _CGIFParse0.SetGIFAnimation_out(filename, Canvas_CGIFParse, false, true);
            Canvas_CGIFParse.Width = 256;
            Canvas_CGIFParse.Height = 64;
            _CGIFParse0.Start();
            SetBtnState(true);
        }

        /// <summary>
        /// One switch for the four buttons that start or leave an operation.
        /// </summary>
        private void SetBtnState(Boolean state)
        {
            Button_Upload.IsEnabled = state;
            Button_MSILOGO.IsEnabled = state;
            Button_Back.IsEnabled = state;
            Button_Apply.IsEnabled = state;
        }

        /// <summary>
        /// rect appears only while Disable is chosen; Hardware hides it.
        /// </summary>
        private void rdbHardware_Checked(object sender, RoutedEventArgs e)
        {
            rect.Visibility = Visibility.Hidden;
        }

        private void rdbDisable_Checked(object sender, RoutedEventArgs e)
        {
            rect.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Sets every box in checkList, including the four mode boxes and the game boost box hidden
        /// on X570.
        /// </summary>
        private void ckbAll_Checked(object sender, RoutedEventArgs e)
        {
            foreach (CheckBox ckb in checkList)
            {
                ckb.IsChecked = true;
            }
        }
        private void ckbAll_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (CheckBox ckb in checkList)
            {
                ckb.IsChecked = false;
            }
        }
    }
}
