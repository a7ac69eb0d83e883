/*
 * Drives a 256×64 OLED preview panel for one graphics adapter (chosen by iAdapter) and writes the
 * chosen OLED mode to settings through MainData. Mode "0" turns the display off. Mode "2" stores a
 * list of enabled animations, which a background thread cycles through on the preview canvas. Mode
 * "5" stores a GIF path, then a second background thread waits for the VGA_UPLOAD_GIF key to read
 * "FINISH" before previewing that GIF. Both threads reach the UI only through Dispatcher.Invoke.
 * Every action stops the current CGIFParse and clears Canvas_CGIFParse before it shows anything
 * new.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

namespace UC_Mystic_Light
{
    public partial class UC_Panel_VGA_OLED : UserControl
    {
        /// <summary>
        /// Delegates are built once in the constructor; a new Thread is made from them each time
        /// because a started Thread cannot be restarted.
        /// </summary>
        private ThreadStart ThreadStart_UPLOAD;
        private Thread Thread_UPLOAD;

        /// <summary>
        /// Drives TimerShowHW, the slideshow loop; it is stopped with Interrupt, which ends the
        /// loop through its catch.
        /// </summary>
        private ThreadStart ThreadStart_ShowHW;
        private Thread Thread_ShowHW;

        /// <summary>
        /// These child panels are created lazily on first use and then reused.
        /// </summary>
        private UC_Panel_Progress Panel_Progress;
        private UC_Panel_LuckyInfo Panel_LuckyInfo;
        private UC_Panel_ProfileInfo Panel_ProfileInfo;


        /// <summary>
        /// Replaced with a fresh instance each time a new GIF is shown; the old one is stopped
        /// first.
        /// </summary>
        private CGIFParse _CGIFParse0 = new CGIFParse();

        /// <summary>
        /// Pack URIs of GIFs built into the assembly, used by the hardware slideshow.
        /// </summary>
        private string LIGHTNING = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/LIGHTNING.gif";
        private string GameOn = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/GameOn.gif";
        private string GameSleep = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/GameSleep.gif";
        private string FanSpeed = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/FanSpeed.gif";
        private string Frequency = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/Frequency.gif";
        private string GPUTemperature = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/GPUTemperature.gif";
        private string MemoryUsage = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/MemoryUsage.gif";
        private string ProfileShow = "pack://application:,,,/UC_Mystic Light;Component/Images/OLED/GIF/Profile.gif";


        /// <summary>
        /// Path of the GIF being uploaded; set before the upload thread starts and read by
        /// UploadFinish when it ends.
        /// </summary>
        private string filename = "";
        /// <summary>
        /// Index of the adapter; it is prefixed to most per-adapter keys, e.g. adapter 1 reads
        /// "1VGA_OLED_Cammand".
        /// </summary>
        public int iAdapter = 0;
        /// <summary>
        /// Current slideshow slot, 0 to 6, which TimerShowHW advances and ShowHWGIF reads.
        /// </summary>
        private int gif_num = 0;
        /// <summary>
        /// Set by ShowHWGIF when it started an animation for the current slot; TimerShowHW sleeps
        /// only when it is true.
        /// </summary>
        private bool bGif_Start = false;

        /// <summary>
        /// Marks the temperature animation, which stays up for 12 s instead of 5 s.
        /// </summary>
        private bool bLonger = false;

        public UC_Panel_VGA_OLED()
        {

            this.InitializeComponent();

            ThreadStart_UPLOAD = new ThreadStart(TimerUpload);

            ThreadStart_ShowHW = new ThreadStart(TimerShowHW);
        }

        /// <summary>
        /// Restores the radio buttons and checkboxes from stored settings, then starts the
        /// slideshow or clears the preview. It must run after iAdapter is set.
        /// </summary>
        public void initial()
        {
            // Only "0" selects Disable; any other value, including "5" from an upload or an empty
            // string, selects Hardware.
            if (MainData.GetRegKey("LED", iAdapter + "VGA_OLED_Cammand") == "0")
            {
                rdbDisable.IsChecked = true;
            }
            else
            {
                rdbHardware.IsChecked = true;
            }

            ckbLIGHTNING.IsChecked = false;
            ckbTempAnima.IsChecked = false;
            ckbGPUTemp.IsChecked = false;
            ckbGPUFreq.IsChecked = false;
            ckbFanSpeed.IsChecked = false;
            ckbMemUsage.IsChecked = false;
            ckbUserProfile.IsChecked = false;


            // Data2 holds the list saved by Apply, e.g. "2,8,". Uploads overwrite only
            // VGA_OLED_Data, so this list survives them.
            string[] str_Fans = MainData.GetRegKey("LED", iAdapter + "VGA_OLED_Data2").Split(',');

            // A trailing comma yields an empty last entry, and Convert.ToInt32("") throws. The
            // catch ends the loop only after every real entry has been applied. An empty setting
            // checks nothing.
            try
            {
                foreach (string str_Fan in str_Fans)
                {
                    // Each value is a distinct power of two naming one checkbox; unknown numbers
                    // are ignored.
                    int i_Index = Convert.ToInt32(str_Fan);
                    switch (i_Index)
                    {
                        case 2:
                            ckbLIGHTNING.IsChecked = true;
                            break;
                        case 4:
                            ckbTempAnima.IsChecked = true;
                            break;
                        case 8:
                            ckbGPUTemp.IsChecked = true;
                            break;
                        case 16:
                            ckbGPUFreq.IsChecked = true;
                            break;
                        case 32:
                            ckbFanSpeed.IsChecked = true;
                            break;
                        case 64:
                            ckbMemUsage.IsChecked = true;
                            break;
                        case 128:
                            ckbUserProfile.IsChecked = true;
                            break;
                    }
                }
            }
            catch
            { }

            // The starting radio state follows the stored command read above.
            if (rdbHardware.IsChecked == true)
            {
                Thread_ShowHW = new Thread(ThreadStart_ShowHW);
                Thread_ShowHW.IsBackground = true;
                Thread_ShowHW.Start();
            }
            else if (rdbDisable.IsChecked == true)
            {
                _CGIFParse0.Stop();
                Canvas_CGIFParse.Children.Clear();
                Canvas_CGIFParse.Background = Brushes.Transparent;
            }


        }

        /// <summary>
        /// Lets the user drag the application's first open window by this thumb.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Windows.OfType<Window>().FirstOrDefault().DragMove();
        }

        /// <summary>
        /// Stops the slideshow and clears the preview before hiding the OLED grid, so no animation
        /// keeps running behind it.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            if (Thread_ShowHW != null)
                Thread_ShowHW.Interrupt();

            _CGIFParse0.Stop();
            Canvas_CGIFParse.Children.Clear();
            Canvas_CGIFParse.Background = Brushes.Transparent;


            MainData.main_window.grid_oled.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Saves the radio/checkbox state for this adapter and sets VGA_OLED_Function to "Set".
        /// With Hardware selected, it also restarts the slideshow with the new selection.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (Thread_ShowHW != null)
                Thread_ShowHW.Interrupt();

            // VGA_OLED_Data3 carries no adapter prefix; it names the adapter the following
            // per-adapter keys belong to.
            MainData.SetRegKey("LED", "VGA_OLED_Data3", iAdapter.ToString(), RegistryValueKind.String);

            _CGIFParse0.Stop();
            Canvas_CGIFParse.Children.Clear();
            Canvas_CGIFParse.Background = Brushes.Transparent;

            // Builds the list in fixed order with a trailing comma; e.g. Lightning plus Memory
            // Usage gives "2,64,".
            if (rdbHardware.IsChecked == true)
            {
                string strTemp = "";
                if (ckbLIGHTNING.IsChecked == true)
                {
                    strTemp += "2,";
                }
                if (ckbTempAnima.IsChecked == true)
                {
                    strTemp += "4,";
                }
                if (ckbGPUTemp.IsChecked == true)
                {
                    strTemp += "8,";
                }
                if (ckbGPUFreq.IsChecked == true)
                {
                    strTemp += "16,";
                }
                if (ckbFanSpeed.IsChecked == true)
                {
                    strTemp += "32,";
                }
                if (ckbMemUsage.IsChecked == true)
                {
                    strTemp += "64,";
                }
                if (ckbUserProfile.IsChecked == true)
                {
                    strTemp += "128,";
                }

                // The same list goes to Data, which uploads reuse for a path, and to Data2, which
                // initial reads back.
                MainData.SetRegKey("LED", iAdapter + "VGA_OLED_Data", strTemp, RegistryValueKind.String);

                MainData.SetRegKey("LED", iAdapter + "VGA_OLED_Data2", strTemp, RegistryValueKind.String);

                // "Set" is written after the per-adapter keys, so the data is already in place
                // when the request flag appears.
                MainData.SetRegKey("LED", iAdapter + "VGA_OLED_Cammand", "2", RegistryValueKind.String);

                MainData.SetRegKey("LED", "VGA_OLED_Function", "Set", RegistryValueKind.String);

                // Interrupt was requested above; the old thread ends when it sleeps or is already
                // sleeping, and a new one starts with gif_num reset.
                Thread_ShowHW = new Thread(ThreadStart_ShowHW);
                Thread_ShowHW.IsBackground = true;
                Thread_ShowHW.Start();
            }
            else if (rdbDisable.IsChecked == true)
            {
                // Disable writes only the command and the request flag, and leaves the saved
                // animation list untouched.
                MainData.SetRegKey("LED", iAdapter + "VGA_OLED_Cammand", "0", RegistryValueKind.String);

                MainData.SetRegKey("LED", "VGA_OLED_Function", "Set", RegistryValueKind.String);

                _CGIFParse0.Stop();
                Canvas_CGIFParse.Children.Clear();
                Canvas_CGIFParse.Background = Brushes.Transparent;
            }
        }

        /// <summary>
        /// Background loop that steps through slots 0 to 6 and wraps to 0. Each step shows one slot
        /// on the UI thread and waits only when that slot's checkbox started an animation.
        /// Thread.Interrupt wakes Thread.Sleep with an exception, and the empty catch then ends the
        /// thread.
        /// </summary>
        private void TimerShowHW()
        {
            try
            {
                gif_num = 0;
                bGif_Start = false;
                while (true)
                {

                    // Invoke is synchronous, so bGif_Start and bLonger are already set by
                    // ShowHWGIF when the lines below read them.
                    Dispatcher.Invoke(new Show_HW(ShowHWGIF));

                    // A disabled slot is skipped with no delay, e.g. if only slot 3 is checked,
                    // slots 4 to 2 pass through at once.
                    if (bGif_Start)
                    {
                        if (bLonger)
                        {
                            Thread.Sleep(12000);
                        }
                        else
                        {
                            Thread.Sleep(5000);
                        }
                    }
                    // Cleared here so the next slot starts from false even if ShowHWGIF sets
                    // nothing.
                    bGif_Start = false;

                    gif_num++;
                    if (gif_num >= 7)
                    {
                        gif_num = 0;
                    }
                }
            }
            catch
            {
            }
        }
        private delegate void Show_HW();
        /// <summary>
        /// Runs on the UI thread. It swaps the preview to the GIF for gif_num if that slot's
        /// checkbox is checked, and leaves the canvas empty otherwise.
        /// </summary>
        private void ShowHWGIF()
        {
            bLonger = false;

            // The previous parser is stopped before it is discarded, so two animations never draw
            // on the canvas at once.
            _CGIFParse0.Stop();
            Canvas_CGIFParse.Children.Clear();

            _CGIFParse0 = new CGIFParse();
            // Slot order (temperature, lightning, fan, temperature reading, frequency, memory,
            // profile) differs from the order of the stored values.
            switch (gif_num)
            {
                case 0:
                    if (ckbTempAnima.IsChecked == true)
                    {
                        // This key puts the adapter index at the end, not the front.
                        string strTemp = MainData.GetRegKey("LED", "GPU_Temperature_Current" + iAdapter.ToString());
                        bool bTemp = false;
                        try
                        {
                            // E.g. "72" gives GameOn and "45" gives GameSleep; an empty or
                            // non-numeric value throws and leaves false, which also gives
                            // GameSleep.
                            bTemp = (Convert.ToInt32(strTemp) >= 60);
                        }
                        catch
                        { }
                        if (bTemp == true)
                        {
                            _CGIFParse0.SetGIFAnimation(GameOn, Canvas_CGIFParse, false, true, 10);
                        }
                        else
                        {
                            _CGIFParse0.SetGIFAnimation(GameSleep, Canvas_CGIFParse, false, true, 10);
                        }

                        bGif_Start = true;
                        bLonger = true;
                    }
                    break;
                case 1:
                    if (ckbLIGHTNING.IsChecked == true)
                    {
                        _CGIFParse0.SetGIFAnimation(LIGHTNING, Canvas_CGIFParse, false, true, 10);
                        bGif_Start = true;
                    }
                    break;
                case 2:
                    if (ckbFanSpeed.IsChecked == true)
                    {
                        _CGIFParse0.SetGIFAnimation(FanSpeed, Canvas_CGIFParse, false, true, 10);
                        bGif_Start = true;
                    }
                    break;
                case 3:
                    if (ckbGPUTemp.IsChecked == true)
                    {
                        _CGIFParse0.SetGIFAnimation(GPUTemperature, Canvas_CGIFParse, false, true, 10);
                        bGif_Start = true;
                    }
                    break;
                case 4:
                    if (ckbGPUFreq.IsChecked == true)
                    {
                        _CGIFParse0.SetGIFAnimation(Frequency, Canvas_CGIFParse, false, true, 10);
                        bGif_Start = true;
                    }
                    break;
                case 5:
                    if (ckbMemUsage.IsChecked == true)
                    {
                        _CGIFParse0.SetGIFAnimation(MemoryUsage, Canvas_CGIFParse, false, true, 10);
                        bGif_Start = true;
                    }
                    break;
                case 6:
                    if (ckbUserProfile.IsChecked == true)
                    {
                        _CGIFParse0.SetGIFAnimation(ProfileShow, Canvas_CGIFParse, false, true, 10);
                        bGif_Start = true;
                    }
                    break;
            }


            // The canvas is fixed at 256×64 on every pass, whether or not a GIF was set.
            Canvas_CGIFParse.Width = 256;
            Canvas_CGIFParse.Height = 64;

            _CGIFParse0.Start();
        }




        /// <summary>
        /// Shows the LuckyInfo panel alone in Canvas_Info, creating it on first use.
        /// </summary>
        private void Button_LuckyInfo_Click(object sender, RoutedEventArgs e)
        {
            if (Panel_LuckyInfo == null)
            {
                Panel_LuckyInfo = new UC_Panel_LuckyInfo();
            }
            Canvas_Info.Children.Clear();
            Canvas_Info.Children.Add(Panel_LuckyInfo);

            Panel_LuckyInfo.Visibility = Visibility.Visible;
            Canvas_Info.Visibility = Visibility.Visible;
        }
        private void Button_ProfileInfo_Click(object sender, RoutedEventArgs e)
        {
            if (Panel_ProfileInfo == null)
            {
                Panel_ProfileInfo = new UC_Panel_ProfileInfo();
            }
            Canvas_Info.Children.Clear();
            Canvas_Info.Children.Add(Panel_ProfileInfo);

            Panel_ProfileInfo.Visibility = Visibility.Visible;
            Canvas_Info.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides only the host canvas; the panel objects are kept for reuse.
        /// </summary>
        public void Info_Close()
        {
            Canvas_Info.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Lets the user pick a GIF under 131072 bytes (128 KiB). It stores the path with command
        /// "5", locks the buttons and stops the slideshow. An upload watcher and the progress panel
        /// then run until the upload finishes.
        /// </summary>
        private void Button_Upload_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show((string)TryFindResource("StringSentenceFileFormat"));
            Microsoft.Win32.OpenFileDialog Openfile = new Microsoft.Win32.OpenFileDialog { DefaultExt = ".gif" };

            Openfile.Filter = "GIF Files (*.gif)|*.gif";

            // The dialog opens at the root of the drive that holds the system directory.
            Openfile.InitialDirectory = Path.GetPathRoot(Environment.SystemDirectory);

            if (Openfile.ShowDialog() == true)
            {
                FileInfo fileInfo = new FileInfo(Openfile.FileName);
                // Larger files only get the "file not match" message, and no settings are written.
                if (fileInfo.Length < 131072)
                {
                    _CGIFParse0.Stop();
                    Canvas_CGIFParse.Children.Clear();
                    Canvas_CGIFParse.Background = Brushes.Transparent;

                    filename = Openfile.FileName;

                    // Same key order as Apply: adapter, path, command "5", then the "Set" flag
                    // last.
                    MainData.SetRegKey("LED", "VGA_OLED_Data3", iAdapter.ToString(), RegistryValueKind.String);

                    MainData.SetRegKey("LED", iAdapter + "VGA_OLED_Data", filename, RegistryValueKind.String);

                    MainData.SetRegKey("LED", iAdapter + "VGA_OLED_Cammand", "5", RegistryValueKind.String);

                    MainData.SetRegKey("LED", "VGA_OLED_Function", "Set", RegistryValueKind.String);

                    // Buttons stay disabled until UploadFinish re-enables them.
                    SetBtnState(false);

                    // Stops the slideshow so it cannot replace the preview while the upload is
                    // running.
                    if (Thread_ShowHW != null)
                        Thread_ShowHW.Interrupt();


                    if (Thread_UPLOAD != null)
                        Thread_UPLOAD.Interrupt();

                    // A still-waiting earlier watcher is interrupted first, so only the new one
                    // acts on FINISH.
                    Thread_UPLOAD = new Thread(ThreadStart_UPLOAD);
                    Thread_UPLOAD.IsBackground = true;
                    Thread_UPLOAD.Start();

                    // The panel is added to Canvas_Upload only once, when it is created; later
                    // uploads only reset and show it.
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
                    MessageBox.Show((string)TryFindResource("StringSentenceFileNotMatch"));
                }
            }
        }

        /// <summary>
        /// After a Yes confirmation, it uploads the LIGHTNING.gif bundled under the application
        /// folder's "Mystic Light" directory, using the same steps as Button_Upload_Click.
        /// </summary>
        private void Button_MSILOGO_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to remove previous “user profile ” settings?", "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                _CGIFParse0.Stop();
                Canvas_CGIFParse.Children.Clear();
                Canvas_CGIFParse.Background = Brushes.Transparent;

                // The preview is already cleared at this point, even if the file turns out to be
                // missing.
                filename = AppDomain.CurrentDomain.BaseDirectory + "Mystic Light\\LIGHTNING.gif";


                // If the file is absent, no setting is written and no thread is started.
                if (File.Exists(filename))
                {
                    MainData.SetRegKey("LED", "VGA_OLED_Data3", iAdapter.ToString(), RegistryValueKind.String);

                    MainData.SetRegKey("LED", iAdapter + "VGA_OLED_Data", filename, RegistryValueKind.String);

                    MainData.SetRegKey("LED", iAdapter + "VGA_OLED_Cammand", "5", RegistryValueKind.String);

                    MainData.SetRegKey("LED", "VGA_OLED_Function", "Set", RegistryValueKind.String);

                    SetBtnState(false);

                    if (Thread_ShowHW != null)
                        Thread_ShowHW.Interrupt();


                    if (Thread_UPLOAD != null)
                        Thread_UPLOAD.Interrupt();

                    Thread_UPLOAD = new Thread(ThreadStart_UPLOAD);
                    Thread_UPLOAD.IsBackground = true;
                    Thread_UPLOAD.Start();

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
            }
        }

        /// <summary>
        /// Polls every 10 ms until VGA_UPLOAD_GIF reads "FINISH", then hands off to UploadFinish on
        /// the UI thread. Interrupt throws inside Thread.Sleep, so the empty catch ends a watcher
        /// that is being replaced.
        /// </summary>
        private void TimerUpload()
        {
            try
            {
                while (MainData.GetRegKey("LED", "VGA_UPLOAD_GIF") != "FINISH")
                {
                    Thread.Sleep(10);
                }

                // Clears the marker so the next upload waits for a new "FINISH" and does not see
                // this one.
                MainData.SetRegKey("LED", "VGA_UPLOAD_GIF", "", RegistryValueKind.String);


                Dispatcher.Invoke(new Upload_Finish(UploadFinish));
            }
            catch
            { }
        }
        private delegate void Upload_Finish();
        /// <summary>
        /// UI-thread end of an upload: it hides the progress panel, previews the uploaded file from
        /// filename, and re-enables the buttons. The slideshow is not restarted here.
        /// </summary>
        private void UploadFinish()
        {
            if (Panel_Progress != null)
            {
                Panel_Progress.Close();
                Panel_Progress.Visibility = Visibility.Hidden;
            }
            Canvas_Upload.Visibility = Visibility.Hidden;

            _CGIFParse0.Stop();
            Canvas_CGIFParse.Children.Clear();

            _CGIFParse0 = new CGIFParse();
            // The uploaded file is loaded by path through SetGIFAnimation_out, not through the
            // pack-URI SetGIFAnimation used for the built-in GIFs.
            _CGIFParse0.SetGIFAnimation_out(filename, Canvas_CGIFParse, false, true);

            Canvas_CGIFParse.Width = 256;
            Canvas_CGIFParse.Height = 64;

            _CGIFParse0.Start();

            SetBtnState(true);
        }
        /// <summary>
        /// Enables or disables all five buttons together; false blocks other actions during an
        /// upload.
        /// </summary>
        private void SetBtnState(bool state)
        {
            Button_Upload.IsEnabled = state;
            Button_Back.IsEnabled = state;
            Button_Apply.IsEnabled = state;

            Button_LuckyInfo.IsEnabled = state;
            Button_ProfileInfo.IsEnabled = state;
        }

        /// <summary>
        /// rect is shown while Disable is selected and hidden while Hardware is selected.
        /// </summary>
        private void rdbHardware_Checked(object sender, RoutedEventArgs e)
        {
            rect.Visibility = Visibility.Hidden;
        }

        private void rdbDisable_Checked(object sender, RoutedEventArgs e)
        {
            rect.Visibility = Visibility.Visible;
        }
    }
}
