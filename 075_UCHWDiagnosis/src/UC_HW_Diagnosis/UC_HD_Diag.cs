/*
 * Drives a WPF hardware-diagnosis page with six interactive tests: an automatic scan (battery,
 * LAN, WLAN, device and fan), sleep, HDMI, keyboard, audio and touchpad, each shown as a chain of
 * popup panels. The flows share a pattern. A start handler shows the main window's mask and sets
 * DataCenter.Working, and later clicks switch panels. A closing click refreshes the test's detail
 * label through Check_File, calls Working_End and hides the mask; the keyboard and audio flows
 * also build a timestamped context log and save it with create_File. DispatcherTimers animate
 * progress lines and poll battery, sleep and microphone state, while looping instructional videos
 * are picked by UI_Platform. HD_Loaded must run before any test handler, because it creates the
 * DataCenter service objects those handlers call.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Forms = System.Windows.Forms;

namespace UC_HW_Diagnosis
{
    /// <summary>
    /// uc_hw_diagnosis.xaml 的互動邏輯
    /// </summary>
    public partial class UC_HD_Diag : UserControl
    {
        /// <summary>
        /// The native library is called with the cdecl convention and loaded from the application
        /// directory. The constructor calls these entry points only after File.Exists finds the
        /// library, so without it the touchpad probe is skipped and the button keeps its XAML
        /// state. AT_main is started on a worker task, and AT_exitProgram is called once the probe
        /// is done.
        /// </summary>
        [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static int AT_main();

        /// <summary>
        /// The device reply comes back as a BSTR. The interop marshaller turns it into a managed
        /// string for the out parameter and releases the native copy, so the caller only deals with
        /// an ordinary string that may be null.
        /// </summary>
        [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SystemInfoDetect(
        [param: MarshalAs(UnmanagedType.BStr)]
       out string str
            );

        /// <summary>
        /// Called by the constructor after both SystemInfoDetect queries, whatever they returned,
        /// to end the work that AT_main began.
        /// </summary>
        [DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static int AT_exitProgram();

        /// <summary>
        /// Drives the battery discharge check once per second after AutoScan_Start_Click sets its
        /// interval; battery_Tick stops it on pass, timeout or cancel, and AutoScan_Cancel_Click
        /// stops it too.
        /// </summary>
        private DispatcherTimer time_battery;
        /// <summary>
        /// One-second poll for the sleep test, started by Sleep_Start_Click and stopped by
        /// sleep_Tick once the result is known or 120 seconds have passed.
        /// </summary>
        private DispatcherTimer time_sleep;
        /// <summary>
        /// Samples the microphone every 0.1 seconds, so the 100-tick limit in mic_Tick is a
        /// ten-second listening window.
        /// </summary>
        private DispatcherTimer mic_test;
        /// <summary>
        /// line and line_2 animate the progress bars Line_1 (auto scan) and Line_2 (sleep) at a
        /// 0.01-second interval; each is stopped when its test finishes.
        /// </summary>
        private DispatcherTimer line;
        private DispatcherTimer line_2;
        /// <summary>
        /// One-shot timer: KeyboardHook_KeyDown starts it when the hook reports a key with no code,
        /// and KB_Tick stops it on its first tick.
        /// </summary>
        private DispatcherTimer KB;
        /// <summary>
        /// Holds the latest reply from C_Client.SendData. fan_test also writes it from inside its
        /// worker task, so UI handlers and that task share this field.
        /// </summary>
        private byte[] ByteBuffer;
        /// <summary>
        /// Battery test stage: 0 idle, 1 discharging and waiting for Check_Info(2) to fall below
        /// origin, 2 discharge off and waiting for it to return to origin or above. battery_time
        /// counts seconds since the start, and battery_time2 counts seconds spent in stage 2.
        /// </summary>
        internal int battery_work = 0;
        internal int battery_time = 0;
        /// <summary>
        /// When it holds 1, the next battery_Tick restores the saved EC battery mode, switches
        /// discharge off and stops the timer.
        /// </summary>
        internal int battery_cancel = 0;
        internal int battery_time2 = 0;
        /// <summary>
        /// EC battery mode read before discharge starts. Every exit from the battery test writes it
        /// back, because the start writes mode 0 to the EC.
        /// </summary>
        internal int battery_mode = 0;
        /// <summary>
        /// Seconds elapsed in the sleep test; sleep_Tick checks it against the 10-second start gate
        /// and the 120-second limit.
        /// </summary>
        internal int sleep_time = 0;
        /// <summary>
        /// Keyboard light value read by Keyboard() before the LED check forces level 3. It is
        /// written back when the LED step ends or the keyboard popup is closed.
        /// </summary>
        internal int KB_init = 0;
        /// <summary>
        /// Number of distinct key labels currently held. It mirrors the entries in
        /// lb_Keyboard_Press and decides which press/release image is shown.
        /// </summary>
        internal int KB_number = 0;
        /// <summary>
        /// KB_Result_1 is the LED check outcome (0 not run, as on per-key keyboards; 1 pass; 2
        /// fail). KB_Result_2 is the key check outcome (1 good, 2 fail); pop_KB_Back_Click combines
        /// the two.
        /// </summary>
        internal int KB_Result_1 = 0;
        internal int KB_Result_2 = 0;
        /// <summary>
        /// Result of Keyboard_per(). 0 selects the LED-then-keys flow; any other value goes
        /// straight to the key test.
        /// </summary>
        internal int KB_perkey = 0;
        /// <summary>
        /// Value of audio.Type(); only 1 lets the audio test continue past the ready panel.
        /// </summary>
        internal int Audio_Type = 0;
        /// <summary>
        /// Mic_Result becomes 1 the first time a sampled volume is above zero and then stays 1 for
        /// that run. Mic_time counts every sample, while mic_time counts only the samples after
        /// sound was first heard.
        /// </summary>
        internal int Mic_Result = 0;
        internal int Mic_time = 0;
        internal int speaker_task = 0;
        internal int speaker_result = 0;
        internal int mic_time = 0;
        /// <summary>
        /// start marks when the current test opened and is passed to File_Create; end_1 and end_2
        /// stamp the mic and final steps.
        /// </summary>
        internal DateTime start = new DateTime();
        internal DateTime end = new DateTime();
        internal DateTime end_1 = new DateTime();
        internal DateTime end_2 = new DateTime();
        /// <summary>
        /// task names the running test for File_Create, result carries "Pass" or "Failed", and
        /// context gathers the timestamped log lines that are saved with the record.
        /// </summary>
        internal string task = "";
        internal string result = "";
        internal string context = "";
        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();  // 所選語系之語系檔暫存區
        public ResourceDictionary resStyleDictionary = new ResourceDictionary();
        uint iSystemDefaultLangID = DataCenter.PlatformInfo.OS_LCID;
        /// <summary>
        /// Comma-separated auto-scan reply. Deal_Result and Load_Deal_Result read its odd positions
        /// 1, 3, 5, 7 and 9 as the battery, LAN, WLAN, device and fan outcomes.
        /// </summary>
        internal string AutoScan_result = "";
        internal string speaker_1 = "";
        internal string speaker_2 = "";
        internal string speaker_3 = "";
        internal string speaker_4 = "";
        /// <summary>
        /// "" while the sleep test runs, then "Pass" or "Failed"; Sleep_Ok_Click treats anything
        /// but "Failed" as a pass.
        /// </summary>
        internal string sleep_type = "";
        /// <summary>
        /// Source and destination of the log export. ori_file is captured before the save dialog
        /// opens, and save_file is the path the user chose.
        /// </summary>
        private string ori_file = "";
        private string save_file = "";

        /// <summary>
        /// Static, so every instance shares the current sub-page. It starts at PAGE_MAIN (0), and
        /// UpdateSubPage reacts only when a different index arrives.
        /// </summary>
        public static int iPageIndex;
        public const int PAGE_MAIN = 0;
        public const int PAGE_TOUCHPAD = 1;
        /// <summary>
        /// Reply from SystemInfoDetect; only an exact "1" on the second query reveals the touchpad
        /// button.
        /// </summary>
        public string str_devInfo = "";
        /// <summary>
        /// Single touchpad sub-page, created in the constructor, hosted in pop_Touchpad_Page and
        /// published through DataCenter._HW_Touchpad.
        /// </summary>
        public UC_HW_Touchpad _UC_HW_Touchpad_Page;

        /// <summary>
        /// Sets up language resources, timers, the touchpad page, the optional native touchpad
        /// probe and the default video sources. No timer is started here, and the DataCenter
        /// services used by the handlers are only created later in HD_Loaded.
        /// </summary>
        public UC_HD_Diag()
        {
            InitializeComponent();
            // The language file is chosen by the display LCID: for example, an LCID of 1033 loads
            // MultiLang/1033.xaml from this assembly's component resources.
            resLanguageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_HW Diagnosis;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
            DataCenter.mMultiLangDictionary = resLanguageDictionary;
            // Merging the dictionary into this control's resources is what lets every FindResource
            // key used by the handlers resolve to localized text.
            this.Resources.MergedDictionaries.Add(DataCenter.mMultiLangDictionary);
            if (resStyleDictionary.Source != null) { this.Resources.MergedDictionaries.Add(DataCenter.resStyleDictionary); }
            // Each timer gets its Tick handler now, but its interval is set only when its test
            // starts, just before Start is called.
            time_battery = new DispatcherTimer();
            time_battery.Tick += new EventHandler(battery_Tick);
            time_sleep = new DispatcherTimer();
            time_sleep.Tick += new EventHandler(sleep_Tick);
            mic_test = new DispatcherTimer();
            mic_test.Tick += new EventHandler(mic_Tick);
            line = new DispatcherTimer();
            line.Tick += new EventHandler(line_Tick);
            line_2 = new DispatcherTimer();
            line_2.Tick += new EventHandler(line_2_Tick);
            KB = new DispatcherTimer();
            KB.Tick += new EventHandler(KB_Tick);

            // The touchpad page is added as a child of pop_Touchpad_Page and stays there;
            // StartContent only changes whether that host is visible.
            if (_UC_HW_Touchpad_Page == null)
            {
                _UC_HW_Touchpad_Page = new UC_HW_Touchpad();
                DataCenter._HW_Touchpad = _UC_HW_Touchpad_Page;
                pop_Touchpad_Page.Children.Add(_UC_HW_Touchpad_Page);
            }

            if (File.Exists($@"{AppDomain.CurrentDomain.BaseDirectory}\PELRAVEL_Touchpad.dll"))
            {
                // AT_main runs on a worker task, and any exception it throws is swallowed there.
                // The task is not awaited, so the queries below run while AT_main is still
                // starting.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        AT_main();
                    }
                    catch
                    {
                    }
                });

                // The first query runs at once, then the UI thread pauses 200 ms before the second
                // query. Only the second reply is compared with "1". If the first reply is null,
                // the second query is skipped and the button keeps its XAML state.
                SystemInfoDetect(out str_devInfo);
                Thread.Sleep(200);

                if (str_devInfo != null)
                {
                    SystemInfoDetect(out str_devInfo);

                    // Only the exact reply "1" makes the touchpad button visible.
                    if (str_devInfo == "1")
                    {
                        // The button receives the control's current Visibility value instead of a
                        // fixed Visible, so it shows exactly when the control itself is visible.
                        btn_Touchpad.Visibility = this.Visibility;
                    }
                }

                // Runs after the probe whether or not the button was revealed, ending the AT_main
                // session for this construction.
                AT_exitProgram();
            }

            // Each video folder path is built under Program Files (x86). LoadedBehavior Manual
            // keeps the player idle until code calls Play, which the test handlers do after
            // MP4_Stop.
            Audio_Prepare.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_prepare_only play once_1.mp4"), UriKind.RelativeOrAbsolute);
            Audio_Prepare.LoadedBehavior = MediaState.Manual;

            Audio_MIC.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_mic_repeat.mp4"), UriKind.RelativeOrAbsolute);
            Audio_MIC.LoadedBehavior = MediaState.Manual;

            KB_Fn.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Keyboard_repeat.mp4"), UriKind.RelativeOrAbsolute);
            KB_Fn.LoadedBehavior = MediaState.Manual;

            // The last three sources sit in a try, so a failure there leaves those players without
            // a source but does not stop construction.
            try
            {
                Auto_Prepare.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_environment test_repeat.mp4"), UriKind.RelativeOrAbsolute);
                Auto_Prepare.LoadedBehavior = MediaState.Manual;

                HDMI_Prepare.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_hdmi test_repeat.mp4"), UriKind.RelativeOrAbsolute);
                HDMI_Prepare.LoadedBehavior = MediaState.Manual;

                Audio_Speaker.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_speaker_repeat.mp4"), UriKind.RelativeOrAbsolute);
                Audio_Speaker.LoadedBehavior = MediaState.Manual;
            }
            catch
            { }
        }

        /// <summary>
        /// Sizes, places and shows the title icon according to UI_Platform. Cases 3 and 4 share one
        /// layout and 13 to 16 share another, while any unlisted value collapses the icon.
        /// HD_Loaded calls this each time the control loads.
        /// </summary>
        private void Change_Title_Icon_Style(uint UI_Platform)
        {
            #region Change Style

            switch (UI_Platform)
            {
                case 4: // LL_Style_02                        
                case 3: // LL_Style_01                     
                    //title ic
                    Setting_icon_ic_title.Width = 50;
                    Setting_icon_ic_title.Height = 50;
                    Setting_icon_ic_title.Visibility = Visibility.Visible;
                    Setting_icon_ic_title.Margin = new Thickness(0, 10, 10, 0);
                    break;
                case 9: // STYLE5  
                        //title ic
                    Setting_icon_ic_title.Width = 145;
                    Setting_icon_ic_title.Height = 145;
                    Setting_icon_ic_title.Margin = new Thickness(0, -50, 10, 0);
                    Setting_icon_ic_title.Visibility = Visibility.Visible;
                    Setting_icon_ic_title.VerticalAlignment = VerticalAlignment.Top;
                    break;
                case 13: //panther
                case 14: //eiger
                case 15:
                case 16:
                    Setting_icon_ic_title.Width = 200;
                    Setting_icon_ic_title.Height = 200;
                    Setting_icon_ic_title.Margin = new Thickness(-50, -98, 10, 0);
                    Setting_icon_ic_title.Visibility = Visibility.Visible;
                    Setting_icon_ic_title.VerticalAlignment = VerticalAlignment.Top;
                    break;
                case 10: // STYLE6  
                         //title ic
                    Setting_icon_ic_title.Width = 200;
                    Setting_icon_ic_title.Height = 180;
                    Setting_icon_ic_title.Margin = new Thickness(0, -60, 10, 0);
                    Setting_icon_ic_title.Visibility = Visibility.Visible;
                    Setting_icon_ic_title.VerticalAlignment = VerticalAlignment.Top;
                    break;
                default:
                    Setting_icon_ic_title.Visibility = Visibility.Collapsed;
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Shows the stored-record label for one test. The string "Nothing" means no record exists
        /// and leaves the label untouched; any other text becomes the label content and makes its
        /// detail button visible. Unknown task names do nothing. This method never hides a label;
        /// HD_UnLoaded does that.
        /// </summary>
        internal void Check_File(string task, string result)
        {
            if (task == "HDMI")
            {
                if (result != "Nothing")
                {
                    HDMI_Detail.Visibility = Visibility.Visible;
                    HDMI_Detail_Date.Content = result;
                }
            }
            else if (task == "AutoScan")
            {
                if (result != "Nothing")
                {
                    AutoScan_Detail.Visibility = Visibility.Visible;
                    AutoScan_Detail_Date.Content = result;
                }
            }
            else if (task == "Suspend")
            {
                if (result != "Nothing")
                {
                    Sleep_Detail.Visibility = Visibility.Visible;
                    Sleep_Detail_Date.Content = result;
                }
            }
            else if (task == "Keyboard")
            {
                if (result != "Nothing")
                {
                    KB_Detail.Visibility = Visibility.Visible;
                    KB_Detail_Date.Content = result;
                }
            }
            else if (task == "Audio")
            {
                if (result != "Nothing")
                {
                    Audio_Detail.Visibility = Visibility.Visible;
                    Audio_Detail_Date.Content = result;
                }
            }
            else if (task == "Touchpad")
            {
                if (result != "Nothing")
                {
                    Touchpad_Detail.Visibility = Visibility.Visible;
                    Touchpad_Detail_Date.Content = result;
                }
            }
        }

        /// <summary>
        /// Switches the fan on, then waits on a worker task: 10 s, a fan check request, an optional
        /// retry with another 10 s wait, then fan off and 1 s more. Back on the UI thread it stops
        /// the progress line and shows the final auto-scan panel. A normal pass therefore takes
        /// about 11 s, and a retry about 21 s.
        /// </summary>
        internal async void fan_test()
        {
            DataCenter.nB_Test.Fan_On();
            // Awaiting from a UI event keeps the continuation below on the dispatcher thread,
            // which is required for touching line and the panels.
            await System.Threading.Tasks.Task.Run(() =>
            {
                System.Threading.Thread.Sleep(10000);
                try
                {
                    string speed = "1";
                    // A reply of one byte or less keeps the default "1". A longer reply is decoded
                    // as UTF-8, so only a reply that decodes to exactly "1Fan" skips the retry
                    // request.
                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Fan_Check);
                    if (ByteBuffer.Length > 1)
                    {
                        speed = Encoding.UTF8.GetString(ByteBuffer);
                    }

                    if (speed != "1Fan")
                    {
                        ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Fan_Again);
                        System.Threading.Thread.Sleep(10000);
                    }
                }
                catch
                { }

                // Fan_Off sits outside the try, so the fan is switched off even when a request
                // above throws.
                DataCenter.nB_Test.Fan_Off();
                System.Threading.Thread.Sleep(1000);
            });
            line.Stop();
            L_pop_AutoScan_2.Visibility = Visibility.Hidden;
            L_pop_AutoScan_3.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Each tick adds 9.58 to Line_1's width until it passes 958, then resets it to 0. Starting
        /// from 0, about 100 ticks reach 958, one more overshoots, and the next tick restarts the
        /// bar, giving a repeating sweep.
        /// </summary>
        private void line_Tick(object sender, EventArgs e)
        {
            if (Line_1.Width <= 958)
            {
                Line_1.Width = Line_1.Width + 9.58;
            }
            else
            {
                Line_1.Width = 0;
            }
        }

        /// <summary>
        /// Runs once per second during the battery test. The 600-second timeout and the cancel flag
        /// are checked first, then the current stage. Every finishing branch restores the saved EC
        /// mode and stops the timer; the timeout and stage-2 branches also report the outcome and
        /// hand over to fan_test.
        /// </summary>
        private void battery_Tick(object sender, EventArgs e)
        {
            //timer time
            battery_time++;
            // After 600 ticks (about ten minutes from the start) the test is reported as failed.
            // Because battery_work becomes 0 here, the stage checks later in this same tick do
            // nothing.
            if (battery_time > 600)
            {
                DataCenter.nB_Test.WriteBatteryModeToEC(battery_mode);
                DataCenter.nB_Test.DC_OFF();
                battery_work = 0;
                time_battery.Stop();

                ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Battery_Fail);
                DataCenter.nB_Test.DC_OFF();
                L_pop_AutoScan_2_T.Text = this.FindResource("T_HWDiag_AutoScan_Fan").ToString();
                fan_test();
            }

            // Cancel restores the EC mode and stops everything, but sends no result and does not
            // start the fan test.
            if (battery_cancel == 1)
            {
                DataCenter.nB_Test.WriteBatteryModeToEC(battery_mode);
                DataCenter.nB_Test.DC_OFF();
                battery_work = 0;
                time_battery.Stop();
            }

            // Stage 1: as soon as Check_Info(2) falls below the origin value captured by Battery,
            // discharge is switched off and stage 2 begins with its own seconds counter set to 0.
            if (battery_work == 1)
            {
                if (DataCenter.battery.origin > DataCenter.battery.Check_Info(2))
                {
                    DataCenter.nB_Test.DC_OFF();
                    battery_work = 2;
                    battery_time2 = 0;
                }
            }
            else if (battery_work == 2)
            {
                // Stage 2: a return of Check_Info(2) to origin or above is a pass. Otherwise,
                // after 300 seconds in this stage the test fails, unless the overall 600-second
                // limit has already ended it.
                battery_time2++;
                if (DataCenter.battery.origin <= DataCenter.battery.Check_Info(2))
                {
                    DataCenter.nB_Test.WriteBatteryModeToEC(battery_mode);
                    battery_work = 0;
                    time_battery.Stop();

                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Battery_Pass);
                    L_pop_AutoScan_2_T.Text = this.FindResource("T_HWDiag_AutoScan_Fan").ToString();
                    fan_test();
                }
                else if (battery_time2 >= 300)
                {
                    // Stage 2 timeout path: it restores the EC mode and reports failure, then
                    // moves on to the fan step exactly as the pass path does.
                    battery_work = 0;
                    time_battery.Stop();

                    DataCenter.nB_Test.WriteBatteryModeToEC(battery_mode);
                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Battery_Fail);
                    L_pop_AutoScan_2_T.Text = this.FindResource("T_HWDiag_AutoScan_Fan").ToString();
                    fan_test();
                }
            }
        }

        /// <summary>
        /// Turns AutoScan_result into the on-screen summary and usage events. Every failure row
        /// starts visible and is collapsed when its item passes or, for battery and LAN, is
        /// skipped. Passing items are joined into one line with " / " separators and a trailing " :
        /// " plus the localized pass text.
        /// </summary>
        internal void Deal_Result()
        {
            AutoScan_Result_Pass_0.Visibility = Visibility.Collapsed;
            AutoScan_Result_Battery.Visibility = Visibility.Visible;
            AutoScan_Result_Device.Visibility = Visibility.Visible;
            AutoScan_Result_Lan.Visibility = Visibility.Visible;
            AutoScan_Result_WLAN.Visibility = Visibility.Visible;
            AutoScan_Result_Fan.Visibility = Visibility.Visible;
            AutoScan_Result_Pass.Text = "●  ";
            // The reply must have at least 10 comma-separated fields; a shorter reply throws
            // IndexOutOfRangeException at the first index past its end.
            string[] str_low = AutoScan_result.Split(',');
            // Pass counts the items that passed, and Speed1 records whether text has already been
            // added, which decides the " / " separator. Each 1/0 flag is set to 0 when its item is
            // acceptable; lan tracks the battery field and lan_test tracks the LAN field.
            int Pass = 0;
            int Speed1 = 0;
            int lan = 1;
            int device = 1;
            int lan_test = 1;
            int wlan = 1;
            int fan = 1;

            // A battery "Pass" adds the first item text and sets lan to 0, but the next check also
            // runs for "Pass" and raises lan to 2.
            if (str_low[1] == "Pass")
            {
                AutoScan_Result_Pass.Text += this.FindResource("T_HWDiag_AutoScan_Battery_0").ToString(); //Battery
                Pass++;
                Speed1 = 1;
                lan = 0;
                AutoScan_Result_Battery.Visibility = Visibility.Collapsed;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Battery_Pass");
            }

            // Any battery value other than "Failed" collapses the battery row, sets lan to 2 and
            // reports the skip event, so lan keeps its failing value 1 only for an exact "Failed".
            if (str_low[1] != "Failed")
            {
                AutoScan_Result_Battery.Visibility = Visibility.Collapsed;
                lan = 2;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Battery_Skip");
            }

            if (str_low[1] == "Failed")
            {
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Battery_Fail");
            }

            // LAN is acceptable on an exact "Pass" or on any value containing "Skip"; only a pass
            // adds text and counts toward Pass.
            if (str_low[3] == "Pass")
            {
                if (Speed1 == 0)
                {
                    AutoScan_Result_Pass.Text += this.FindResource("T_HWDiag_AutoScan_Lantest").ToString(); //Lan
                }
                else
                {
                    AutoScan_Result_Pass.Text += " / " + this.FindResource("T_HWDiag_AutoScan_Lantest").ToString();  //Lan
                }
                Pass++;
                Speed1 = 1;
                lan_test = 0;
                AutoScan_Result_Lan.Visibility = Visibility.Collapsed;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Lan_Device_Pass");
            }
            else if (str_low[3].Contains("Skip"))
            {
                lan_test = 0;
                AutoScan_Result_Lan.Visibility = Visibility.Collapsed;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Lan_Skip");
            }
            else
            {
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Lan_Device_Fail");
            }

            if (str_low[5] == "Pass")
            {
                if (Speed1 == 0)
                {
                    AutoScan_Result_Pass.Text += this.FindResource("T_HWDiag_AutoScan_Wlan").ToString(); //Wlan
                }
                else
                {
                    AutoScan_Result_Pass.Text += " / " + this.FindResource("T_HWDiag_AutoScan_Wlan").ToString(); //Wlan
                }
                Pass++;
                Speed1 = 1;
                wlan = 0;
                AutoScan_Result_WLAN.Visibility = Visibility.Collapsed;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_WLAN_Device_Pass");
            }
            else
            {
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_WLAN_Device_Fail");
            }

            if (str_low[7] == "Pass")
            {
                if (Speed1 == 0)
                {
                    AutoScan_Result_Pass.Text += this.FindResource("T_HWDiag_AutoScan_Device").ToString(); //Device
                }
                else
                {
                    AutoScan_Result_Pass.Text += " / " + this.FindResource("T_HWDiag_AutoScan_Device").ToString(); //Device
                }
                Pass++;
                Speed1 = 1;
                device = 0;
                AutoScan_Result_Device.Visibility = Visibility.Collapsed;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Device_Pass");
            }
            else
            {
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Device_Fail");
            }

            // Fan is the last item, so it adds its separator as needed but does not update Speed1.
            if (str_low[9] == "Pass")
            {
                if (Speed1 == 0)
                {
                    AutoScan_Result_Pass.Text += this.FindResource("T_HWDiag_AutoScan_Fantest").ToString(); //Fan
                }
                else
                {
                    AutoScan_Result_Pass.Text += " / " + this.FindResource("T_HWDiag_AutoScan_Fantest").ToString(); //Fan
                }
                Pass++;
                fan = 0;
                AutoScan_Result_Fan.Visibility = Visibility.Collapsed;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Fan_Pass");
            }
            else
            {
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Fan_Fail");
            }

            // Example: with fields 1 to 9 set to "Pass", "Skip", "Pass", "Failed" and "Pass", lan
            // is 2, lan_test 0, wlan 0, device 1 and fan 0. Device alone makes Fail_info visible
            // and sends the scan-fail event.
            if (lan == 1 || device == 1 || lan_test == 1 || wlan == 1 || fan == 1)
            {
                Fail_info.Visibility = Visibility.Visible;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Auto_Scan_Fail");
            }
            else
            {
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Auto_Scan_Pass");
            }

            // With at least one pass the summary line and its container are shown and the panel
            // height is set to 285. With no passes the line stays collapsed, leaving only the
            // failure rows.
            if (Pass > 0)
            {
                AutoScan_Result_Pass.Text += " : " + this.FindResource("T_HWDiag_Pass").ToString();
                AutoScan_Result_Pass_0.Visibility = Visibility.Visible;
                AutoScan_Height.Height = 285;
            }

            AutoScan_Result.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Rebuilds the same summary as Deal_Result from the stored AutoScan_result without sending
        /// usage events. HD_Loaded calls it when the result panel is already visible, and it needs
        /// the same 10-field reply.
        /// </summary>
        internal void Load_Deal_Result()
        {
            AutoScan_Result_Pass_0.Visibility = Visibility.Collapsed;
            AutoScan_Result_Battery.Visibility = Visibility.Visible;
            AutoScan_Result_Device.Visibility = Visibility.Visible;
            AutoScan_Result_Lan.Visibility = Visibility.Visible;
            AutoScan_Result_WLAN.Visibility = Visibility.Visible;
            AutoScan_Result_Fan.Visibility = Visibility.Visible;
            AutoScan_Result_Pass.Text = "●  ";
            string[] str_low = AutoScan_result.Split(',');
            int Pass = 0;
            int Speed1 = 0;
            int lan = 1;
            int device = 1;
            int lan_test = 1;
            int wlan = 1;
            int fan = 1;

            if (str_low[1] == "Pass")
            {
                AutoScan_Result_Pass.Text += this.FindResource("T_HWDiag_AutoScan_Battery_0").ToString(); //Battery
                Pass++;
                Speed1 = 1;
                lan = 0;
                AutoScan_Result_Battery.Visibility = Visibility.Collapsed;
            }

            if (str_low[1] != "Failed")
            {
                AutoScan_Result_Battery.Visibility = Visibility.Collapsed;
                lan = 2;
            }

            if (str_low[3] == "Pass")
            {
                if (Speed1 == 0)
                {
                    AutoScan_Result_Pass.Text += this.FindResource("T_HWDiag_AutoScan_Lantest").ToString(); //Lan
                }
                else
                {
                    AutoScan_Result_Pass.Text += " / " + this.FindResource("T_HWDiag_AutoScan_Lantest").ToString();  //Lan
                }
                Pass++;
                Speed1 = 1;
                lan_test = 0;
                AutoScan_Result_Lan.Visibility = Visibility.Collapsed;
            }
            else if (str_low[3].Contains("Skip"))
            {
                lan_test = 0;
                AutoScan_Result_Lan.Visibility = Visibility.Collapsed;
            }

            if (str_low[5] == "Pass")
            {
                if (Speed1 == 0)
                {
                    AutoScan_Result_Pass.Text += this.FindResource("T_HWDiag_AutoScan_Wlan").ToString(); //Wlan
                }
                else
                {
                    AutoScan_Result_Pass.Text += " / " + this.FindResource("T_HWDiag_AutoScan_Wlan").ToString(); //Wlan
                }
                Pass++;
                Speed1 = 1;
                wlan = 0;
                AutoScan_Result_WLAN.Visibility = Visibility.Collapsed;
            }
            if (str_low[7] == "Pass")
            {
                if (Speed1 == 0)
                {
                    AutoScan_Result_Pass.Text += this.FindResource("T_HWDiag_AutoScan_Device").ToString(); //Device
                }
                else
                {
                    AutoScan_Result_Pass.Text += " / " + this.FindResource("T_HWDiag_AutoScan_Device").ToString(); //Device
                }
                Pass++;
                Speed1 = 1;
                device = 0;
                AutoScan_Result_Device.Visibility = Visibility.Collapsed;
            }
            if (str_low[9] == "Pass")
            {
                if (Speed1 == 0)
                {
                    AutoScan_Result_Pass.Text += this.FindResource("T_HWDiag_AutoScan_Fantest").ToString(); //Fan
                }
                else
                {
                    AutoScan_Result_Pass.Text += " / " + this.FindResource("T_HWDiag_AutoScan_Fantest").ToString();  //Fan
                }
                Pass++;
                fan = 0;
                AutoScan_Result_Fan.Visibility = Visibility.Collapsed;
            }

            if (lan == 1 || device == 1 || lan_test == 1 || wlan == 1 || fan == 1)
            {
                Fail_info.Visibility = Visibility.Visible;
            }

            if (Pass > 0)
            {
                AutoScan_Result_Pass.Text += " : " + this.FindResource("T_HWDiag_Pass").ToString();
                AutoScan_Result_Pass_0.Visibility = Visibility.Visible;
                AutoScan_Height.Height = 285;
            }

            AutoScan_Result.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Opens the auto-scan intro: it shows the mask and popup, focuses the start button, calls
        /// the AutoScan API, then picks and plays the intro video for the current UI_Platform.
        /// Nothing is measured until AutoScan_Start_Click.
        /// </summary>
        private async void AutoScan_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            L_pop_AutoScan.Visibility = Visibility.Visible;
            Btn_AutoScan_Start.Focus();
            DataCenter.call_API.AutoScan();
            try
            {
                // Platforms 1, 6, 8, 14, 16 and 21 get the dark clip and 7 the high-contrast clip.
                // 10 and 11 change the source only if their own file exists and otherwise keep the
                // previous source; all other values use the default clip.
                if (DataCenter.PlatformInfo.UI_Platform == 1 ||
                    DataCenter.PlatformInfo.UI_Platform == 6 ||
                    DataCenter.PlatformInfo.UI_Platform == 8 ||
                    DataCenter.PlatformInfo.UI_Platform == 21 ||
                    DataCenter.PlatformInfo.UI_Platform == 14 ||
                    DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    Auto_Prepare.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_environment test_repeat_dark.mp4"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    Auto_Prepare.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_environment test_repeat_High Contrast.mp4"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_environment test_repeat_mh.mp4");
                    if (File.Exists(path))
                    {
                        Auto_Prepare.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_environment test_repeat_stalker-2.mp4");
                    if (File.Exists(path))
                    {
                        Auto_Prepare.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                    }
                }
                else
                {
                    Auto_Prepare.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_environment test_repeat.mp4"), UriKind.RelativeOrAbsolute);
                }

                // The player is stopped with all the others, started while hidden, and shown one
                // second later.
                MP4_Stop();

                Auto_Prepare.Visibility = Visibility.Hidden;
                Auto_Prepare.Play();
                await System.Threading.Tasks.Task.Delay(1000);
                Auto_Prepare.Visibility = Visibility.Visible;
            }
            catch
            { }
            // Working is set after the video block, so it is set even if selecting or playing the
            // video threw.
            DataCenter.Working = true;
        }

        /// <summary>
        /// Cancelling at any stage of the automatic scan restores the saved EC battery mode while
        /// the battery step is running, switches discharge off and stops both timers, so the
        /// battery step cannot keep running in the background.
        /// </summary>
        private void AutoScan_Cancel_Click(object sender, RoutedEventArgs e)
        {
            L_pop_AutoScan.Visibility = Visibility.Hidden;
            L_pop_AutoScan_2.Visibility = Visibility.Hidden;
            L_pop_AutoScan_3.Visibility = Visibility.Hidden;

            if (battery_work != 0)
            {
                DataCenter.nB_Test.WriteBatteryModeToEC(battery_mode);
            }
            DataCenter.nB_Test.DC_OFF();
            battery_work = 0;
            time_battery.Stop();
            line.Stop();

            ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_AutoScan_File);
            MP4_Stop();

            DataCenter.GTD.Working_End();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Starts the measured part of the auto scan: the progress line, a fresh Battery object,
        /// one Battery_Test call and the Fan() call. A result of 2 runs the timed discharge test,
        /// and every other result goes straight to fan_test.
        /// </summary>
        private void AutoScan_Start_Click(object sender, RoutedEventArgs e)
        {
            MP4_Stop();

            Line_1.Width = 0;
            line.Interval = TimeSpan.FromSeconds(0.01);
            line.Start();
            L_pop_AutoScan_2_T.Text = this.FindResource("T_HWDiag_AutoScan_Battery").ToString();

            DataCenter.battery = new Battery();
            int result = DataCenter.battery.Battery_Test();
            DataCenter.nB_Test.Fan();

            // Results 1, 4 and 5 each send their own skip message before the fan test. Any other
            // value apart from 2 also goes to the fan test but sends no battery message.
            if (result != 2)
            {
                // Skip
                if (result == 1)
                {
                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Battery_Skip_AC);
                }
                else if (result == 4)
                {
                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Battery_Skip_Range);
                }
                else if (result == 5)
                {
                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Battery_Skip_All);
                }

                L_pop_AutoScan_2_T.Text = this.FindResource("T_HWDiag_AutoScan_Fan").ToString();
                fan_test();
            }
            else if (result == 2)
            {
                // The current EC battery mode is read and saved before discharge is switched on
                // and mode 0 is written. Every later exit path writes battery_mode back, so this
                // order must stay.
                DataCenter.nB_Test.GetBatteryModeInEC();
                battery_mode = DataCenter.nB_Test.Battery_Mode;
                DataCenter.nB_Test.DC_ON();// Discharge
                DataCenter.nB_Test.WriteBatteryModeToEC(0);
                battery_work = 1;
                battery_time = 0;
                // A one-second interval makes battery_time and battery_time2 count seconds, which
                // gives the 600 and 300 limits in battery_Tick their meaning.
                time_battery.Interval = new TimeSpan(0, 0, 1);
                time_battery.Start();
            }
            // The progress panel replaces the intro panel on both paths, before any battery or fan
            // result is known.
            L_pop_AutoScan_2.Visibility = Visibility.Visible;
            L_pop_AutoScan.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Closes the final scan panel. If the service reply is longer than one byte, it is stored
        /// and drawn by Deal_Result; otherwise the previous summary stays. The detail label is then
        /// refreshed and the scan ends.
        /// </summary>
        private void AutoScan_Ok_Click(object sender, RoutedEventArgs e)
        {
            L_pop_AutoScan_3.Visibility = Visibility.Hidden;

            ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_AutoScan_File);
            if (ByteBuffer.Length > 1)
            {
                AutoScan_result = Encoding.UTF8.GetString(ByteBuffer);
                Deal_Result();
            }

            // Clears the scan button's content once a scan has been completed.
            AutoScan_Btn.Content = "";

            string str_result = DataCenter.check_File.Get_File_Name("AutoScan");
            this.Check_File("AutoScan", str_result);

            DataCenter.DS.Data_ActionData("Hardware Diagnosis_Auto_Scan_Click");

            MP4_Stop();

            DataCenter.GTD.Working_End();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void AutoScan_Detail_Click(object sender, RoutedEventArgs e)
        {
            Pop_Detail("AutoScan");
        }

        /// <summary>
        /// Runs every 0.1 s while the mic test is active. Each tick reads the volume into the bar,
        /// latches a pass on the first non-zero reading, updates the countdown and checks the two
        /// stop conditions.
        /// </summary>
        private void mic_Tick(object sender, EventArgs e)
        {
            Mic_time++;
            DataCenter.audio.TimerObtainVolume();
            pop_Audio_2_bar.Value = DataCenter.audio.Volume;
            if (DataCenter.audio.Volume > 0)
            {
                Mic_Result = 1;
            }
            if (Mic_Result == 1)
            {
                mic_time++;
            }
            // The countdown uses integer division: at tick 1 it shows (100-1)/10 = 9, at tick 15
            // it shows 8, and at tick 101 it shows (100-101)/10 = 0, since C# truncates toward
            // zero.
            Audio_MIC_Time.Text = ((100 - Mic_time) / 10).ToString();
            // Stops at tick 101 without sound, or once 31 ticks have counted after sound was first
            // heard. For example, sound at tick 20 gives mic_time 31 at tick 50, so the test ends
            // there as a pass.
            if (Mic_time > 100 || mic_time > 30)
            {
                mic_test.Stop();
                DataCenter.audio.Mic_Close();
                pop_Audio_2_3.Visibility = Visibility.Visible;
                pop_Audio_2_2.Visibility = Visibility.Hidden;
                if (Mic_Result == 1)
                {
                    MIC_Pass.Visibility = Visibility.Visible;
                    MIC_Fail.Visibility = Visibility.Hidden;
                }
                else
                {
                    MIC_Pass.Visibility = Visibility.Hidden;
                    MIC_Fail.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Cancels the audio test from any panel: it hides every audio panel, closes the
        /// microphone, saves a "Cancelled" record with the context gathered so far, and stops the
        /// sampler.
        /// </summary>
        private void pop_Audio_Close_Click(object sender, RoutedEventArgs e)
        {
            pop_Audio_1.Visibility = Visibility.Hidden;
            pop_Audio_1_1.Visibility = Visibility.Hidden;
            pop_Audio_2_1.Visibility = Visibility.Hidden;
            pop_Audio_2_2.Visibility = Visibility.Hidden;
            pop_Audio_2_3.Visibility = Visibility.Hidden;
            pop_Audio_3_1.Visibility = Visibility.Hidden;
            pop_Audio_3_2.Visibility = Visibility.Hidden;

            DataCenter.audio.Mic_Close();
            DataCenter.create_File.File_Create("Audio", "Cancelled", context, start, DateTime.Now);
            mic_test.Stop();

            MP4_Stop();

            DataCenter.GTD.Working_End();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Opens the audio test. It selects the intro video, shows the first panel, clears context
        /// and both mic and speaker results, records start, and plays the intro hidden for its
        /// first second.
        /// </summary>
        private async void Audio_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            DataCenter.Working = true;
            try
            {
                // The dark and high-contrast branches fall back to the default intro when their
                // own file is missing. Platforms 10 and 11 instead keep whatever source was set
                // before.
                if (DataCenter.PlatformInfo.UI_Platform == 1 ||
                    DataCenter.PlatformInfo.UI_Platform == 6 ||
                    DataCenter.PlatformInfo.UI_Platform == 8 ||
                    DataCenter.PlatformInfo.UI_Platform == 21 ||
                    DataCenter.PlatformInfo.UI_Platform == 14 ||
                    DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_prepare_only play once_dark.mp4");
                    if (File.Exists(path))
                    {
                        Audio_Prepare.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                    }
                    else
                    {
                        Audio_Prepare.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_prepare_only play once_1.mp4"), UriKind.RelativeOrAbsolute);
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_prepare_only play once_High Contrast.mp4");
                    if (File.Exists(path))
                    {
                        Audio_Prepare.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                    }
                    else
                    {
                        Audio_Prepare.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_prepare_only play once_1.mp4"), UriKind.RelativeOrAbsolute);
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_prepare_only play once_mh.mp4");
                    if (File.Exists(path))
                    {
                        Audio_Prepare.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_prepare_only play once_stalker-2.mp4");
                    if (File.Exists(path))
                    {
                        Audio_Prepare.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                    }
                }
                else
                {
                    Audio_Prepare.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_prepare_only play once_1.mp4"), UriKind.RelativeOrAbsolute);
                }
            }
            catch
            {
            }

            pop_Audio_Close.Visibility = Visibility.Visible;
            pop_Audio_1.Visibility = Visibility.Visible;
            pop_Audio_1_1.Visibility = Visibility.Visible;
            pop_Audio_Ready.Focus();
            context = "";
            Mic_Result = 0;
            speaker_result = 0;
            task = "Audio";
            start = DateTime.Now;

            MP4_Stop();

            Audio_Prepare.Visibility = Visibility.Hidden;
            Audio_Prepare.Play();
            await System.Threading.Tasks.Task.Delay(1000);
            Audio_Prepare.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Checks the audio device type; only type 1 moves on to the microphone panel. Any other
        /// type shows the localized message and leaves the audio popup where it is.
        /// </summary>
        private void pop_Audio_Ready_Click(object sender, RoutedEventArgs e)
        {
            MP4_Stop();

            Audio_Type = DataCenter.audio.Type();
            if (Audio_Type == 1)
            {
                pop_Audio_1_1.Visibility = Visibility.Hidden;
                pop_Audio_2_1.Visibility = Visibility.Visible;
            }
            else
            {
                L_pop_Msg.Visibility = Visibility.Visible;
                L_pop_Msg_T.Text = this.FindResource("T_HWDiag_Audio_Info_1").ToString();
            }
        }

        /// <summary>
        /// Starts the ten-second microphone window and plays its video. The video source follows
        /// the same platform rules as the intro clip.
        /// </summary>
        private async void pop_Audio_Start_Click(object sender, RoutedEventArgs e)
        {
            pop_Audio_2_1.Visibility = Visibility.Hidden;
            pop_Audio_2_2.Visibility = Visibility.Visible;

            try
            {
                if (DataCenter.PlatformInfo.UI_Platform == 1 ||
                    DataCenter.PlatformInfo.UI_Platform == 6 ||
                    DataCenter.PlatformInfo.UI_Platform == 8 ||
                    DataCenter.PlatformInfo.UI_Platform == 21 ||
                    DataCenter.PlatformInfo.UI_Platform == 14 ||
                    DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_mic_repeat_dark.mp4");
                    if (File.Exists(path))
                    {
                        Audio_MIC.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                    }
                    else
                    {
                        Audio_MIC.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_mic_repeat.mp4"), UriKind.RelativeOrAbsolute);
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_mic_repeat_High Contrast.mp4");
                    if (File.Exists(path))
                    {
                        Audio_MIC.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                    }
                    else
                    {
                        Audio_MIC.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_mic_repeat.mp4"), UriKind.RelativeOrAbsolute);
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_mic_repeat_mh.mp4");
                    if (File.Exists(path))
                    {
                        Audio_MIC.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_mic_repeat_stalker-2.mp4");
                    if (File.Exists(path))
                    {
                        Audio_MIC.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                    }
                }
                else
                {
                    Audio_MIC.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_mic_repeat.mp4"), UriKind.RelativeOrAbsolute);
                }
            }
            catch
            {
            }

            // Both counters, the latch, the stored volume, the bar and the "10" countdown are
            // reset before Mic_Start and the timer start, so the first tick of a rerun begins from
            // zero.
            Mic_time = 0;
            Mic_Result = 0;
            mic_time = 0;
            DataCenter.audio.Volume = 0;
            pop_Audio_2_bar.Value = 0;
            Audio_MIC_Time.Text = "10";
            DataCenter.audio.Mic_Start();
            mic_test.Interval = TimeSpan.FromSeconds(0.1);
            mic_test.Start();

            MP4_Stop();

            Audio_MIC.Visibility = Visibility.Hidden;
            Audio_MIC.Play();
            await System.Threading.Tasks.Task.Delay(1000);
            Audio_MIC.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Moves from the mic result to the speaker step. It resets the confirm button, plays the
        /// speaker video, clears all four radio choices and adds a mic-pass line to context.
        /// </summary>
        private async void pop_Audio_Pass_Next_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                pop_Audio_2_3.Visibility = Visibility.Hidden;
                pop_Audio_3_1.Visibility = Visibility.Visible;
                pop_Audio_Confirm_1.Visibility = Visibility.Hidden;
                pop_Audio_No_Select.Visibility = Visibility.Visible;
                try
                {
                    if (DataCenter.PlatformInfo.UI_Platform == 1 ||
                        DataCenter.PlatformInfo.UI_Platform == 6 ||
                        DataCenter.PlatformInfo.UI_Platform == 8 ||
                        DataCenter.PlatformInfo.UI_Platform == 21 ||
                        DataCenter.PlatformInfo.UI_Platform == 14 ||
                        DataCenter.PlatformInfo.UI_Platform == 16)
                    {
                        Audio_Speaker.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_speaker_repeat_dark.mp4"), UriKind.RelativeOrAbsolute);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 7)
                    {
                        Audio_Speaker.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_speaker_repeat_High Contrast.mp4"), UriKind.RelativeOrAbsolute);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 10)
                    {
                        string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_speaker_repeat_mh.mp4");
                        if (File.Exists(path))
                        {
                            Audio_Speaker.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 11)
                    {
                        string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_speaker_repeat_stalker-2.mp4");
                        if (File.Exists(path))
                        {
                            Audio_Speaker.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                        }
                    }
                    else
                    {
                        Audio_Speaker.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_speaker_repeat.mp4"), UriKind.RelativeOrAbsolute);
                    }

                    MP4_Stop();

                    Audio_Speaker.Visibility = Visibility.Hidden;
                    Audio_Speaker.Play();
                    await System.Threading.Tasks.Task.Delay(1000);
                    Audio_Speaker.Visibility = Visibility.Visible;
                }
                catch
                {
                }

                RB_1.IsChecked = false;
                RB_2.IsChecked = false;
                RB_3.IsChecked = false;
                RB_4.IsChecked = false;
                speaker_1 = "";
                speaker_task = 0;
                end_1 = DateTime.Now;
                // The explicit format with en-US culture keeps the "/" date separator and the
                // 24-hour time the same in every log line, whatever the system locale.
                context = context + end_1.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Audio Mic check pass." + "\n";
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same move to the speaker step as the pass button, but it adds a mic-fail line. The final
        /// audio result still comes from Mic_Result, not from which of these two buttons was used.
        /// </summary>
        private async void pop_Audio_Fail_Next_Click(object sender, RoutedEventArgs e)
        {
            MP4_Stop();

            pop_Audio_2_3.Visibility = Visibility.Hidden;
            pop_Audio_3_1.Visibility = Visibility.Visible;
            pop_Audio_Confirm_1.Visibility = Visibility.Hidden;
            pop_Audio_No_Select.Visibility = Visibility.Visible;
            try
            {
                if (DataCenter.PlatformInfo.UI_Platform == 1 ||
                    DataCenter.PlatformInfo.UI_Platform == 6 ||
                    DataCenter.PlatformInfo.UI_Platform == 8 ||
                    DataCenter.PlatformInfo.UI_Platform == 21 ||
                    DataCenter.PlatformInfo.UI_Platform == 14 ||
                    DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    Audio_Speaker.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_speaker_repeat_dark.mp4"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    Audio_Speaker.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_speaker_repeat_High Contrast.mp4"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_speaker_repeat_mh.mp4");
                    if (File.Exists(path))
                    {
                        Audio_Speaker.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_speaker_repeat_stalker-2.mp4");
                    if (File.Exists(path))
                    {
                        Audio_Speaker.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                    }
                }
                else
                {
                    Audio_Speaker.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Audio_speaker_repeat.mp4"), UriKind.RelativeOrAbsolute);
                }

                MP4_Stop();

                Audio_Speaker.Visibility = Visibility.Hidden;
                Audio_Speaker.Play();
                await System.Threading.Tasks.Task.Delay(1000);
                Audio_Speaker.Visibility = Visibility.Visible;
            }
            catch
            {
            }
            RB_1.IsChecked = false;
            RB_2.IsChecked = false;
            RB_3.IsChecked = false;
            RB_4.IsChecked = false;
            speaker_1 = "";
            speaker_task = 0;

            end_1 = DateTime.Now;
            context = context + end_1.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Audio Mic check fail." + "\n";
        }

        /// <summary>
        /// Runs Speaker_C on a worker thread so the UI stays responsive while it plays; any
        /// exception it raises is swallowed.
        /// </summary>
        private async void pop_Audio_Play_1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await System.Threading.Tasks.Task.Run(() =>
                {
                    DataCenter.audio.Speaker_C();
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Records the speaker answer. RB_3 is a pass, RB_1 stores choice "1" and RB_2 stores "2",
        /// while anything else, including RB_4 or no selection, stores "4". The choice code is
        /// later appended to the speaker-fail event name.
        /// </summary>
        private void pop_Audio_Confirm_1_Click(object sender, RoutedEventArgs e)
        {
            if (RB_3.IsChecked == true)
            {
                context = context + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Audio Speaker pass." + "\n";
                speaker_result = 1;
            }
            else if (RB_1.IsChecked == true)
            {
                DataCenter.audio.speaker_choose = "1";
                context = context + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Speaker Right fail." + "\n";
                speaker_result = 0;
            }
            else if (RB_2.IsChecked == true)
            {
                DataCenter.audio.speaker_choose = "2";
                context = context + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Speaker Left fail." + "\n";
                speaker_result = 0;
            }
            else
            {
                DataCenter.audio.speaker_choose = "4";
                context = context + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " Speaker All fail." + "\n";
                speaker_result = 0;
            }
            // Clearing the radios after the answer means the next speaker step starts with nothing
            // selected.
            RB_1.IsChecked = false;
            RB_2.IsChecked = false;
            RB_3.IsChecked = false;
            RB_4.IsChecked = false;

            // Hiding the close button leaves Back as the only way out, so the result is always
            // saved through pop_Audio_Back_Click.
            pop_Audio_Close.Visibility = Visibility.Hidden;
            pop_Audio_3_1.Visibility = Visibility.Hidden;
            pop_Audio_3_2.Visibility = Visibility.Visible;
            if (speaker_result == 1)
            {
                Speaker_Pass.Visibility = Visibility.Visible;
                Speaker_Fail.Visibility = Visibility.Hidden;
            }
            else
            {
                Speaker_Pass.Visibility = Visibility.Hidden;
                Speaker_Fail.Visibility = Visibility.Visible;
            }
            pop_Audio_Confirm_1.Visibility = Visibility.Hidden;
            pop_Audio_No_Select.Visibility = Visibility.Visible;

            MP4_Stop();
        }

        /// <summary>
        /// Finishes the audio test. It picks one of four result panels from Mic_Result and
        /// speaker_result, sends matching events tagged with the device name and speaker choice,
        /// saves the record and refreshes the detail label.
        /// </summary>
        private void pop_Audio_Back_Click(object sender, RoutedEventArgs e)
        {
            pop_Audio_3_2.Visibility = Visibility.Hidden;
            pop_Audio_1.Visibility = Visibility.Hidden;
            Audio_Result_P.Visibility = Visibility.Hidden;
            Audio_Result_F_1.Visibility = Visibility.Hidden;
            Audio_Result_F_2.Visibility = Visibility.Hidden;
            Audio_Result_F_All.Visibility = Visibility.Hidden;

            end_2 = DateTime.Now;

            // result starts as "Failed" and becomes "Pass" only when both parts passed, so the
            // three mixed or failing cases leave it unchanged.
            result = "Failed";

            DataCenter.DS.Data_ActionData("Hardware Diagnosis_Audio_Click");
            if (Mic_Result == 1 && speaker_result == 1)
            {
                Audio_Result_P.Visibility = Visibility.Visible;
                result = "Pass";
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Audio_Pass");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Mic_Pass");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Speaker_Pass");
            }
            else if (Mic_Result != 1 && speaker_result == 1)
            {
                Audio_Result_F_1.Visibility = Visibility.Visible;
                Fail_info.Visibility = Visibility.Visible;

                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Audio_Fail");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Speaker_Pass");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Mic_Fail_" + DataCenter.audio.mic_device);
            }
            else if (Mic_Result == 1 && speaker_result != 1)
            {
                Audio_Result_F_2.Visibility = Visibility.Visible;
                Fail_info.Visibility = Visibility.Visible;

                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Audio_Fail");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Mic_Pass");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Speaker_Fail_" + DataCenter.audio.speaker_device + "_" + DataCenter.audio.speaker_choose);
            }
            else if (Mic_Result != 1 && speaker_result != 1)
            {
                Audio_Result_F_All.Visibility = Visibility.Visible;
                Fail_info.Visibility = Visibility.Visible;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Audio_Fail");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Mic_Fail_" + DataCenter.audio.mic_device);
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Speaker_Fail_" + DataCenter.audio.speaker_device + "_" + DataCenter.audio.speaker_choose);
            }

            // The saved record spans from the start captured in Audio_Click to this moment and
            // includes every context line added along the way.
            DataCenter.create_File.File_Create(task, result, context, start, DateTime.Now);

            string str_result = DataCenter.check_File.Get_File_Name("Audio");
            this.Check_File("Audio", str_result);

            MP4_Stop();

            DataCenter.GTD.Working_End();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void Audio_Detail_Click(object sender, RoutedEventArgs e)
        {
            Pop_Detail("Audio");
        }

        /// <summary>
        /// Any speaker radio choice reveals the confirm button and hides the placeholder in its
        /// place.
        /// </summary>
        private void Speaker_1(object sender, RoutedEventArgs e)
        {
            pop_Audio_Confirm_1.Visibility = Visibility.Visible;
            pop_Audio_No_Select.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Same sweep as line_Tick, applied to Line_2 for the sleep test.
        /// </summary>
        private void line_2_Tick(object sender, EventArgs e)
        {
            if (Line_2.Width <= 958)
            {
                Line_2.Width = Line_2.Width + 9.58;
            }
            else
            {
                Line_2.Width = 0;
            }
        }

        /// <summary>
        /// Polls the sleep test once per second. After 120 s it marks the test failed. From second
        /// 11 on, whenever no process named pwrtest is running, it reads the result file through
        /// the service, and a reply of "Pass" ends the test as passed.
        /// </summary>
        private void sleep_Tick(object sender, EventArgs e)
        {
            sleep_time++;
            // The timeout does not return early. If the same tick also reads "Pass", the later
            // branch overwrites sleep_type with "Pass".
            if (sleep_time > 120)
            {
                sleep_type = "Failed";
                L_pop_Sleep_3.Visibility = Visibility.Visible;
                L_pop_Sleep_2.Visibility = Visibility.Hidden;
                time_sleep.Stop();

                line_2.Stop();
            }
            string readfile = "";
            if (sleep_time > 10)
            {
                // While a pwrtest process exists, readfile stays "" and the tick cannot pass; the
                // file is read only after that process is gone.
                if (Process.GetProcessesByName("pwrtest").Length == 0)
                {
                    byte[] buffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Sleep_ReadFile);
                    readfile = Encoding.UTF8.GetString(buffer);
                }
                if (readfile == "Pass")
                {
                    sleep_type = "Pass";
                    L_pop_Sleep_3.Visibility = Visibility.Visible;
                    L_pop_Sleep_2.Visibility = Visibility.Hidden;
                    time_sleep.Stop();

                    line_2.Stop();
                }
            }
        }

        /// <summary>
        /// Opens the sleep intro, shows the mask and focuses the start button. start is recorded
        /// here, so cancel and the final record both measure from the popup opening.
        /// </summary>
        private void Sleep_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            DataCenter.Working = true;
            L_pop_Sleep.Visibility = Visibility.Visible;
            Btn_Sleep_Start.Focus();

            start = DateTime.Now;
        }

        /// <summary>
        /// Cancel saves a "Suspend" record with "Cancelled" and an empty context before ending the
        /// test.
        /// </summary>
        private void Sleep_Cancel_Click(object sender, RoutedEventArgs e)
        {
            L_pop_Sleep.Visibility = Visibility.Hidden;

            DataCenter.create_File.File_Create("Suspend", "Cancelled", "", start, DateTime.Now);
            DataCenter.GTD.Working_End();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Resets the counter, state and progress line, swaps panels, asks the API to start sleep,
        /// and only then starts the one-second poll that reads the outcome.
        /// </summary>
        private void Sleep_Start_Click(object sender, RoutedEventArgs e)
        {
            Line_2.Width = 0;
            sleep_time = 0;
            sleep_type = "";
            line_2.Interval = TimeSpan.FromSeconds(0.01);
            line_2.Start();
            L_pop_Sleep_2.Visibility = Visibility.Visible;
            L_pop_Sleep.Visibility = Visibility.Hidden;
            DataCenter.call_API.Sleep();
            time_sleep.Interval = new TimeSpan(0, 0, 1);
            time_sleep.Start();
        }

        /// <summary>
        /// The sleep test is shown and reported as failed when sleep_Tick timed out without a
        /// "Pass", and as passed otherwise.
        /// </summary>
        private void Sleep_Ok_Click(object sender, RoutedEventArgs e)
        {
            L_pop_Sleep_3.Visibility = Visibility.Hidden;

            // The stored-record label is refreshed before the result panel is chosen from
            // sleep_type.
            string str_result = DataCenter.check_File.Get_File_Name("Suspend");
            this.Check_File("Suspend", str_result);

            DataCenter.DS.Data_ActionData("Hardware Diagnosis_Sleep_Click");
            if (sleep_type == "Failed")
            {
                Sleep_Result_P.Visibility = Visibility.Hidden;
                Sleep_Result_F.Visibility = Visibility.Visible;
                Fail_info.Visibility = Visibility.Visible;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Sleep_Fail");
            }
            else
            {
                Sleep_Result_F.Visibility = Visibility.Hidden;
                Sleep_Result_P.Visibility = Visibility.Visible;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Sleep_Pass");
            }

            DataCenter.GTD.Working_End();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void Sleep_Detail_Click(object sender, RoutedEventArgs e)
        {
            Pop_Detail("Suspend");
        }

        /// <summary>
        /// Opens the HDMI intro: it shows the mask and popup, sets Working, then picks and plays
        /// the instruction video with the same platform rules as the auto-scan clip.
        /// </summary>
        private async void HDMI_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            L_pop_HDMI.Visibility = Visibility.Visible;
            Btn_HDMI_Start.Focus();
            DataCenter.Working = true;

            try
            {
                if (DataCenter.PlatformInfo.UI_Platform == 1 ||
                    DataCenter.PlatformInfo.UI_Platform == 6 ||
                    DataCenter.PlatformInfo.UI_Platform == 8 ||
                    DataCenter.PlatformInfo.UI_Platform == 21 ||
                    DataCenter.PlatformInfo.UI_Platform == 14 ||
                    DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    HDMI_Prepare.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_hdmi test_repeat_dark.mp4"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    HDMI_Prepare.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_hdmi test_repeat_High Contrast.mp4"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_hdmi test_repeat_mh.mp4");
                    if (File.Exists(path))
                    {
                        HDMI_Prepare.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_hdmi test_repeat_stalker-2.mp4");
                    if (File.Exists(path))
                    {
                        HDMI_Prepare.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                    }
                }
                else
                {
                    HDMI_Prepare.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_hdmi test_repeat.mp4"), UriKind.RelativeOrAbsolute);
                }

                MP4_Stop();

                HDMI_Prepare.Visibility = Visibility.Hidden;
                HDMI_Prepare.Play();
                await System.Threading.Tasks.Task.Delay(1000);
                HDMI_Prepare.Visibility = Visibility.Visible;
            }
            catch
            { }
        }

        /// <summary>
        /// Leaving before the test sends HDMI(3) and HDMI_File(0), the same pair the close button
        /// uses.
        /// </summary>
        private void HDMI_Cancel_Click(object sender, RoutedEventArgs e)
        {

            MP4_Stop();
            L_pop_HDMI.Visibility = Visibility.Hidden;
            DataCenter.call_API.HDMI(3);
            DataCenter.call_API.HDMI_File(0);
            DataCenter.GTD.Working_End();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Runs HDMI(1) and compares its reply with "Pass". An exact match shows the pass panel;
        /// any other reply, including null, shows the fail panel.
        /// </summary>
        private void HDMI_Start_Click(object sender, RoutedEventArgs e)
        {
            MP4_Stop();

            string check = DataCenter.call_API.HDMI(1);
            if (check == "Pass")
            {
                L_pop_HDMI_P.Visibility = Visibility.Visible;
            }
            else
            {
                L_pop_HDMI_F.Visibility = Visibility.Visible;
            }
            L_pop_HDMI.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Hides every HDMI panel, sends HDMI(3) and HDMI_File(0), and ends the test without
        /// changing the stored result display.
        /// </summary>
        private void HDMI_Close_Click(object sender, RoutedEventArgs e)
        {
            L_pop_HDMI.Visibility = Visibility.Hidden;
            L_pop_HDMI_P.Visibility = Visibility.Hidden;
            L_pop_HDMI_P2.Visibility = Visibility.Hidden;
            L_pop_HDMI_F.Visibility = Visibility.Hidden;

            DataCenter.call_API.HDMI(3);
            DataCenter.call_API.HDMI_File(0);

            MP4_Stop();

            DataCenter.GTD.Working_End();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// This answer on the pass panel records HDMI_File(0), shows the pass result, refreshes the
        /// detail label and reports the HDMI click and pass events.
        /// </summary>
        private void HDMI_No_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.call_API.HDMI_File(0);
            HDMI_Result_P.Visibility = Visibility.Visible;
            L_pop_HDMI_P.Visibility = Visibility.Hidden;
            HDMI_Result_F.Visibility = Visibility.Hidden;

            string str_result = DataCenter.check_File.Get_File_Name("HDMI");
            this.Check_File("HDMI", str_result);

            HDMI_Btn.Content = "";

            DataCenter.DS.Data_ActionData("Hardware Diagnosis_HDMI_Click");
            DataCenter.DS.Data_ActionData("Hardware Diagnosis_HDMI_Pass");

            MP4_Stop();

            DataCenter.GTD.Working_End();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// The other answer on the pass panel only moves to the second prompt; HDMI_Got_Click then
        /// records the outcome.
        /// </summary>
        private void HDMI_Yes_Click(object sender, RoutedEventArgs e)
        {
            L_pop_HDMI_P2.Visibility = Visibility.Visible;
            L_pop_HDMI_P.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Records HDMI_File(2), shows the fail result and Fail_info, and reports the fail event.
        /// Unlike the other exits it does not stop the videos.
        /// </summary>
        private void HDMI_Got_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.call_API.HDMI_File(2);
            HDMI_Result_F.Visibility = Visibility.Visible;
            L_pop_HDMI_P2.Visibility = Visibility.Hidden;
            HDMI_Result_P.Visibility = Visibility.Hidden;

            string str_result = DataCenter.check_File.Get_File_Name("HDMI");
            this.Check_File("HDMI", str_result);

            Fail_info.Visibility = Visibility.Visible;
            HDMI_Btn.Content = "";

            DataCenter.DS.Data_ActionData("Hardware Diagnosis_HDMI_Click");
            DataCenter.DS.Data_ActionData("Hardware Diagnosis_HDMI_Fail");


            DataCenter.GTD.Working_End();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Confirms a failed detection: it records HDMI_File(0), shows the fail result and
        /// Fail_info, and ends the test without sending usage events.
        /// </summary>
        private void HDMI_Ok_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.call_API.HDMI_File(0);
            HDMI_Result_F.Visibility = Visibility.Visible;
            L_pop_HDMI_F.Visibility = Visibility.Hidden;
            HDMI_Result_P.Visibility = Visibility.Hidden;

            string str_result = DataCenter.check_File.Get_File_Name("HDMI");
            this.Check_File("HDMI", str_result);

            Fail_info.Visibility = Visibility.Visible;
            HDMI_Btn.Content = "";

            MP4_Stop();

            DataCenter.GTD.Working_End();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void HDMI_Detail_Click(object sender, RoutedEventArgs e)
        {
            Pop_Detail("HDMI");
        }

        /// <summary>
        /// Runs once: it blocks the UI thread for 100 ms, shows the release image if no key is
        /// counted as held, and stops its own timer.
        /// </summary>
        private void KB_Tick(object sender, EventArgs e)
        {
            Thread.Sleep(100);
            if (KB_number == 0)
            {
                KB_Press.Visibility = Visibility.Hidden;
                KB_Release.Visibility = Visibility.Visible;
            }
            KB.Stop();
        }
        /// <summary>
        /// Loops the clip: when playback ends it seeks to 1 ms and plays again. The five handlers
        /// below do the same for the other players.
        /// </summary>
        private void Element_MediaEnded(object sender, RoutedEventArgs e)
        {
            Audio_Prepare.Position = new TimeSpan(0, 0, 0, 0, 1);
            Audio_Prepare.Play();
        }

        private void Element_MediaEnded_2(object sender, RoutedEventArgs e)
        {
            Audio_MIC.Position = new TimeSpan(0, 0, 0, 0, 1);
            Audio_MIC.Play();
        }

        private void Element_MediaEnded_3(object sender, RoutedEventArgs e)
        {
            KB_Fn.Position = new TimeSpan(0, 0, 0, 0, 1);
            KB_Fn.Play();
        }

        private void Element_MediaEnded_4(object sender, RoutedEventArgs e)
        {
            Auto_Prepare.Position = new TimeSpan(0, 0, 0, 0, 1);
            Auto_Prepare.Play();
        }

        private void Element_MediaEnded_5(object sender, RoutedEventArgs e)
        {
            Audio_Speaker.Position = new TimeSpan(0, 0, 0, 0, 1);
            Audio_Speaker.Play();
        }

        private void Element_MediaEnded_6(object sender, RoutedEventArgs e)
        {
            HDMI_Prepare.Position = new TimeSpan(0, 0, 0, 0, 1);
            HDMI_Prepare.Play();
        }
        /// <summary>
        /// Stops all six players. Every handler calls this before starting a clip, so at most one
        /// instructional video runs at a time.
        /// </summary>
        internal void MP4_Stop()
        {
            Audio_Prepare.Stop();
            Audio_MIC.Stop();
            KB_Fn.Stop();
            Auto_Prepare.Stop();
            Audio_Speaker.Stop();
            HDMI_Prepare.Stop();
        }

        /// <summary>
        /// Static, so the hook is shared by every instance; the start, good, fail and close
        /// handlers check it for null and stop and release it.
        /// </summary>
        internal static KeyboardHook keyboardHook;
        /// <summary>
        /// Turns a Keys name into the label shown in the held-keys list. Matching ignores case, and
        /// unmatched names come back unchanged: "D5" gives "5", "NumPad3" gives "NumPad 3", and
        /// "F5" stays "F5".
        /// </summary>
        internal static string GetHotKeyString(string str)
        {
            switch (str.ToLower())
            {
                case "d1":
                    str = "1";
                    break;
                case "d2":
                    str = "2";
                    break;
                case "d3":
                    str = "3";
                    break;
                case "d4":
                    str = "4";
                    break;
                case "d5":
                    str = "5";
                    break;
                case "d6":
                    str = "6";
                    break;
                case "d7":
                    str = "7";
                    break;
                case "d8":
                    str = "8";
                    break;
                case "d9":
                    str = "9";
                    break;
                case "d0":
                    str = "0";
                    break;
                case "numpad0":
                    str = "NumPad 0";
                    break;
                case "numpad1":
                    str = "NumPad 1";
                    break;
                case "numpad2":
                    str = "NumPad 2";
                    break;
                case "numpad3":
                    str = "NumPad 3";
                    break;
                case "numpad4":
                    str = "NumPad 4";
                    break;
                case "numpad5":
                    str = "NumPad 5";
                    break;
                case "numpad6":
                    str = "NumPad 6";
                    break;
                case "numpad7":
                    str = "NumPad 7";
                    break;
                case "numpad8":
                    str = "NumPad 8";
                    break;
                case "numpad9":
                    str = "NumPad 9";
                    break;
                case "oemminus":
                    str = "-";
                    break;
                case "oemplus":
                    str = "=";
                    break;
                case "oemsemicolon":
                case "oem1":
                    str = ";";
                    break;
                case "oem2":
                case "oemquestion":
                    str = "/";
                    break;
                case "oemtilde":
                case "oem3":
                    str = "`";
                    break;
                case "oem4":
                case "oemopenbrackets":
                    str = "[";
                    break;
                case "oempipe":
                case "oem5":
                    str = "\\";
                    break;
                case "oem6":
                case "oemclosebrackets":
                    str = "]";
                    break;
                case "oem7":
                case "oemquotes":
                    str = "\'";
                    break;
                case "oembackslash":
                case "oem102":
                    str = "\\";
                    break;
                case "oemcomma":
                    str = ",";
                    break;
                case "oemperiod":
                    str = ".";
                    break;
                case "divide":
                    str = "NumPad /";
                    break;
                case "multiply":
                    str = "NumPad *";
                    break;
                case "subtract":
                    str = "NumPad -";
                    break;
                case "add":
                    str = "NumPad +";
                    break;
                case "decimal":
                    str = "NumPad .";
                    break;
                case "pause":
                    str = "Break";
                    break;
                case "snapshot":
                    str = "PRINTSCREEN";
                    break;
                case "next":
                    str = "PageDown";
                    break;
                // Browser, mail, media and volume keys all map to an empty label, so they share
                // one list entry; the pipe key names and the backslash key names also share "\".
                case "browserhome":
                    str = String.Empty;
                    break;
                case "browsersearch":
                    str = String.Empty;
                    break;
                case "launchmail":
                    str = String.Empty;
                    break;
                case "mediastop":
                    str = String.Empty;
                    break;
                case "medianexttrack":
                    str = String.Empty;
                    break;
                case "mediaplaypause":
                    str = String.Empty;
                    break;
                case "mediaprevioustrack":
                    str = String.Empty;
                    break;
                case "volumemute":
                    str = String.Empty;
                    break;
                case "volumedown":
                    str = String.Empty;
                    break;
                case "volumeup":
                    str = String.Empty;
                    break;
                case "lwin":
                    str = "Left Win";
                    break;
                case "rwin":
                    str = "Right Win";
                    break;
                case "ctrl":
                    str = "Ctrl";
                    break;
                case "lcontrolkey":
                    str = "Left Ctrl";
                    break;
                case "rcontrolkey":
                    str = "Right Ctrl";
                    break;
                case "menu":
                    str = "Alt";
                    break;
                case "lmenu":
                    str = "Left Alt";
                    break;
                case "rmenu":
                    str = "Right Alt";
                    break;
                case "shift":
                    str = "Shift";
                    break;
                case "lshiftkey":
                    str = "Left Shift";
                    break;
                case "rshiftkey":
                    str = "Right Shift";
                    break;
                case "return":
                    str = "Enter";
                    break;
            }
            // For unmatched keys this returns the caller's original string with its casing, not
            // the lowercased copy used for matching.
            return str;
        }

        /// <summary>
        /// Adds a key's label the first time it goes down. Auto-repeat on a held key finds the
        /// label already listed and does not count it twice. A key reported as "None" only flashes
        /// the press image and starts the one-shot timer.
        /// </summary>
        internal void KeyboardHook_KeyDown(object sender, Forms.KeyEventArgs e)
        {
            if (lb_Keyboard_Press.Items.Contains(GetHotKeyString(e.KeyCode.ToString())) == false)
            {
                if (e.KeyCode.ToString() != "None")
                {
                    lb_Keyboard_Press.Items.Add(GetHotKeyString(e.KeyCode.ToString()));
                    KB_number++;
                }
                else
                {
                    KB_Press.Visibility = Visibility.Visible;
                    KB_Release.Visibility = Visibility.Hidden;
                    KB.Start();
                }
            }

            // While any key is held the press image stays, regardless of which branch above ran.
            if (KB_number > 0)
            {
                KB_Press.Visibility = Visibility.Visible;
                KB_Release.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Removes the released key's label and lowers the held count; a release for a label that
        /// was never listed changes nothing.
        /// </summary>
        internal void KeyboardHook_KeyUp(object sender, Forms.KeyEventArgs e)
        {
            if (lb_Keyboard_Press.Items.Contains(GetHotKeyString(e.KeyCode.ToString())))
            {
                lb_Keyboard_Press.Items.Remove(GetHotKeyString(e.KeyCode.ToString()));
                KB_number--;
            }

            if (KB_number > 0)
            {
                KB_Press.Visibility = Visibility.Visible;
                KB_Release.Visibility = Visibility.Hidden;
            }
            else
            {
                // The count is clamped to 0 here, so a count that goes negative is reset before
                // the release image is shown.
                KB_number = 0;
                KB_Press.Visibility = Visibility.Hidden;
                KB_Release.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Opens the keyboard test. When Keyboard_per() returns 0 it starts with the LED check: it
        /// saves the current light as KB_init and sets level 3. Any other value skips the LED step,
        /// hides the per-key notice and goes straight to the key panel with its video.
        /// </summary>
        private async void Keyboard_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            DataCenter.Working = true;
            KB_perkey = DataCenter.nB_Test.Keyboard_per();

            if (KB_perkey == 0)
            {
                pop_KB_Light_N.Visibility = Visibility.Hidden;
                pop_KB_Dark_N.Visibility = Visibility.Hidden;
                pop_Keyboard.Visibility = Visibility.Visible;
                pop_KB_Dark.Visibility = Visibility.Hidden;
                pop_KB_Light.Visibility = Visibility.Hidden;
                pop_KB_Confirm_Dark.Visibility = Visibility.Hidden;
                pop_KB_Confirm_Light.Visibility = Visibility.Hidden;
                pop_KB_T3.Visibility = Visibility.Visible;
                pop_KB_T_P.Visibility = Visibility.Hidden;
                pop_KB_T_F.Visibility = Visibility.Hidden;
                pop_KB_T5.Visibility = Visibility.Hidden;
                pop_KB_Next.Visibility = Visibility.Hidden;
                
                pop_Keyboard_Close.Visibility = Visibility.Visible;
                pop_KB_Dark_btn.Visibility = Visibility.Visible;
                pop_KB_Light_btn.Visibility = Visibility.Visible;
                pop_KB_Light_btn.Focus();
                KB_init = DataCenter.nB_Test.Keyboard();
                DataCenter.nB_Test.Keyboard_Light(3);
            }
            else
            {
                pop_Keyboard_Close.Visibility = Visibility.Visible;
                pop_Keyboard.Visibility = Visibility.Hidden;
                pop_Keyboard_2.Visibility = Visibility.Visible;
                pop_KB_2_1.Visibility = Visibility.Visible;
                pop_KB_Start.Focus();
                KB_isperkey.Visibility = Visibility.Collapsed;
                string path = "";
                try
                {
                    if (DataCenter.PlatformInfo.UI_Platform == 1 ||
                        DataCenter.PlatformInfo.UI_Platform == 6 ||
                        DataCenter.PlatformInfo.UI_Platform == 8 ||
                        DataCenter.PlatformInfo.UI_Platform == 21 ||
                        DataCenter.PlatformInfo.UI_Platform == 14 ||
                        DataCenter.PlatformInfo.UI_Platform == 16)
                    {
                        path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Keyboard_repeat_dark.mp4");
                        if (File.Exists(path))
                        {
                            KB_Fn.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                        }
                        else
                        {
                            KB_Fn.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Keyboard_repeat.mp4"), UriKind.RelativeOrAbsolute);
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 7)
                    {
                        path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Keyboard_repeat_High Contrast.mp4");
                        if (File.Exists(path))
                        {
                            KB_Fn.Source = new Uri(path, UriKind.RelativeOrAbsolute);
                        }
                        else
                        {
                            KB_Fn.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Keyboard_repeat.mp4"), UriKind.RelativeOrAbsolute);
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 10)
                    {
                        string pathh = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Keyboard_repeat_mh.mp4");
                        if (File.Exists(pathh))
                        {
                            KB_Fn.Source = new Uri(pathh, UriKind.RelativeOrAbsolute);
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 11)
                    {
                        string pathg = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Keyboard_repeat_stalker-2.mp4");
                        if (File.Exists(pathg))
                        {
                            KB_Fn.Source = new Uri(pathg, UriKind.RelativeOrAbsolute);
                        }
                    }
                    else
                    {
                        KB_Fn.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Keyboard_repeat.mp4"), UriKind.RelativeOrAbsolute);
                    }
                }
                catch
                {
                }

                MP4_Stop();

                KB_Fn.Visibility = Visibility.Hidden;
                KB_Fn.Play();
                await System.Threading.Tasks.Task.Delay(1000);
                KB_Fn.Visibility = Visibility.Visible;
            }
            // The results, task name, start time and context are reset at the end. On the per-key
            // path this runs only after the one-second video delay.
            KB_Result_1 = 0;
            KB_Result_2 = 0;
            task = "Keyboard";
            start = DateTime.Now;
            context = "";
        }

        /// <summary>
        /// Dark and Light only switch which preview and confirm button are shown; no result is
        /// recorded until a confirm button is clicked.
        /// </summary>
        private void pop_KB_Dark_Click(object sender, RoutedEventArgs e)
        {
            pop_KB_Dark.Visibility = Visibility.Visible;
            pop_KB_Light.Visibility = Visibility.Hidden;
            pop_KB_Confirm_Dark.Visibility = Visibility.Visible;
            pop_KB_Confirm_Light.Visibility = Visibility.Hidden;
            pop_KB_Dark_btn.Visibility = Visibility.Hidden;
            pop_KB_Light_btn.Visibility = Visibility.Visible;
        }

        private void pop_KB_Light_Click(object sender, RoutedEventArgs e)
        {
            pop_KB_Dark.Visibility = Visibility.Hidden;
            pop_KB_Light.Visibility = Visibility.Visible;
            pop_KB_Confirm_Dark.Visibility = Visibility.Hidden;
            pop_KB_Confirm_Light.Visibility = Visibility.Visible;
            pop_KB_Dark_btn.Visibility = Visibility.Visible;
            pop_KB_Light_btn.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Confirming dark records an LED failure. It restores the saved light level, sets
        /// KB_Result_1 to 2 and adds the fail line to context.
        /// </summary>
        private void pop_KB_Confirm_Dark_Click(object sender, RoutedEventArgs e)
        {
            pop_KB_Dark_btn.Visibility = Visibility.Hidden;
            pop_KB_Light_btn.Visibility = Visibility.Hidden;
            pop_KB_Dark_btn.Visibility = Visibility.Hidden;
            pop_KB_Light_N.Visibility = Visibility.Visible;
            pop_KB_T_F.Visibility = Visibility.Visible;
            pop_KB_T5.Visibility = Visibility.Visible;
            pop_KB_Next.Visibility = Visibility.Visible;
            pop_KB_T3.Visibility = Visibility.Hidden;
            DataCenter.nB_Test.Keyboard_Light(KB_init);
            KB_Result_1 = 2;
            context = context + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " KB LED check fail." + "\n";

            MP4_Stop();
        }

        /// <summary>
        /// Confirming lit records an LED pass. It restores the saved light level, sets KB_Result_1
        /// to 1 and adds the pass line.
        /// </summary>
        private void pop_KB_Confirm_Light_Click(object sender, RoutedEventArgs e)
        {
            pop_KB_Dark_btn.Visibility = Visibility.Hidden;
            pop_KB_Light_btn.Visibility = Visibility.Hidden;
            pop_KB_Dark_btn.Visibility = Visibility.Hidden;
            pop_KB_Dark_N.Visibility = Visibility.Visible;
            pop_KB_T_P.Visibility = Visibility.Visible;
            pop_KB_T5.Visibility = Visibility.Visible;
            pop_KB_Next.Visibility = Visibility.Visible;
            pop_KB_T3.Visibility = Visibility.Hidden;
            DataCenter.nB_Test.Keyboard_Light(KB_init);
            KB_Result_1 = 1;
            context = context + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " KB LED check pass." + "\n";

            MP4_Stop();
        }

        /// <summary>
        /// Cancels the keyboard test from either panel. The light is restored only on the LED flow,
        /// where it was changed; the hook is stopped and released, and a "Cancelled" record is
        /// saved with the current context.
        /// </summary>
        private void pop_Keyboard_Close_Click(object sender, RoutedEventArgs e)
        {
            pop_Keyboard.Visibility = Visibility.Hidden;
            pop_Keyboard_2.Visibility = Visibility.Hidden;
            pop_KB_2_1.Visibility = Visibility.Hidden;
            pop_KB_2_2.Visibility = Visibility.Hidden;
            pop_KB_2_3.Visibility = Visibility.Hidden;
            if (KB_perkey == 0)
            {
                DataCenter.nB_Test.Keyboard_Light(KB_init);
            }
            if (keyboardHook != null)
            {
                if (keyboardHook.IsStarted)
                    keyboardHook.Stop();
                keyboardHook = null;
            }

            DataCenter.create_File.File_Create(task, "Cancelled", context, start, DateTime.Now);

            MP4_Stop();

            DataCenter.GTD.Working_End();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Leaves the LED panel for the key panel and plays the key video. If choosing the source
        /// throws, the catch falls back to the default clip.
        /// </summary>
        private async void pop_KB_Next_Click(object sender, RoutedEventArgs e)
        {
            pop_Keyboard.Visibility = Visibility.Hidden;
            pop_Keyboard_2.Visibility = Visibility.Visible;
            pop_KB_2_1.Visibility = Visibility.Visible;
            try
            {
                if (DataCenter.PlatformInfo.UI_Platform == 1 ||
                    DataCenter.PlatformInfo.UI_Platform == 6 ||
                    DataCenter.PlatformInfo.UI_Platform == 8 ||
                    DataCenter.PlatformInfo.UI_Platform == 21 ||
                    DataCenter.PlatformInfo.UI_Platform == 14 ||
                    DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    KB_Fn.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Keyboard_repeat_dark.mp4"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    KB_Fn.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Keyboard_repeat_High Contrast.mp4"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    string pathh = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Keyboard_repeat_mh.mp4");
                    if (File.Exists(pathh))
                    {
                        KB_Fn.Source = new Uri(pathh, UriKind.RelativeOrAbsolute);
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    string pathg = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Keyboard_repeat_stalker-2.mp4");
                    if (File.Exists(pathg))
                    {
                        KB_Fn.Source = new Uri(pathg, UriKind.RelativeOrAbsolute);
                    }
                }
                else
                {
                    KB_Fn.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Keyboard_repeat.mp4"), UriKind.RelativeOrAbsolute);
                }
                
            }
            catch
            {
                KB_Fn.Source = new Uri(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\HW Diagnosis\MP4", "Hardware Diagnosis_Keyboard_repeat.mp4"), UriKind.RelativeOrAbsolute);
            }

            MP4_Stop();

            KB_Fn.Visibility = Visibility.Hidden;
            KB_Fn.Play();
            await System.Threading.Tasks.Task.Delay(1000);
            KB_Fn.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Creates and starts the global hook only if none exists, so pressing start twice does not
        /// add a second pair of handlers.
        /// </summary>
        private void pop_KB_Start_Click(object sender, RoutedEventArgs e)
        {
            if (keyboardHook == null)
            {
                keyboardHook = new KeyboardHook();
                keyboardHook.KeyDown += new Forms.KeyEventHandler(KeyboardHook_KeyDown);
                keyboardHook.KeyUp += new Forms.KeyEventHandler(KeyboardHook_KeyUp);
                keyboardHook.Start();
            }
            pop_KB_2_1.Visibility = Visibility.Hidden;
            pop_KB_2_2.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The hook is stopped before the result is recorded, so later key presses no longer change
        /// the list. Hiding close leaves Back as the only exit.
        /// </summary>
        private void pop_KB_Good_Click(object sender, RoutedEventArgs e)
        {
            if (keyboardHook != null)
            {
                if (keyboardHook.IsStarted)
                    keyboardHook.Stop();
                keyboardHook = null;
            }
            KB_Pass.Visibility = Visibility.Visible;
            KB_Fail.Visibility = Visibility.Hidden;
            pop_KB_2_2.Visibility = Visibility.Hidden;
            pop_KB_2_3.Visibility = Visibility.Visible;
            KB_Result_2 = 1;
            pop_Keyboard_Close.Visibility = Visibility.Hidden;

            MP4_Stop();
        }

        /// <summary>
        /// Same as the good button, but it records KB_Result_2 as 2 (fail).
        /// </summary>
        private void pop_KB_Fail_Click(object sender, RoutedEventArgs e)
        {
            if (keyboardHook != null)
            {
                if (keyboardHook.IsStarted)
                    keyboardHook.Stop();
                keyboardHook = null;
            }
            KB_Pass.Visibility = Visibility.Hidden;
            KB_Fail.Visibility = Visibility.Visible;
            pop_KB_2_2.Visibility = Visibility.Hidden;
            pop_KB_2_3.Visibility = Visibility.Visible;
            KB_Result_2 = 2;
            pop_Keyboard_Close.Visibility = Visibility.Hidden;

            MP4_Stop();
        }

        /// <summary>
        /// Finishes the keyboard test. It logs the key result, shows one of six result panels from
        /// the LED and key outcomes, sends matching events, saves the record and refreshes the
        /// detail label.
        /// </summary>
        private void pop_KB_Back_Click(object sender, RoutedEventArgs e)
        {
            pop_KB_2_3.Visibility = Visibility.Hidden;
            pop_Keyboard_2.Visibility = Visibility.Hidden;

            end_2 = DateTime.Now;
            if (KB_Result_2 == 1)
            {
                context = context + end_2.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " KB Function check pass." + "\n";
            }
            else
            {
                context = context + end_2.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " KB Function check fail." + "\n";
            }

            KB_Result_P.Visibility = Visibility.Hidden;
            KB_Result_F_1.Visibility = Visibility.Hidden;
            KB_Result_F_2.Visibility = Visibility.Hidden;
            KB_Result_F_All.Visibility = Visibility.Hidden;
            KB_Result1_P.Visibility = Visibility.Hidden;
            KB_Result1_F.Visibility = Visibility.Hidden;

            DataCenter.DS.Data_ActionData("Hardware Diagnosis_Keyboard_Click");
            // Example: LED 1 and key 1 is a full pass; LED 0 (per-key, no LED step) and key 1 is a
            // key-only pass. Every other combination, such as LED 2 with key 2, ends as "Failed"
            // with Fail_info shown.
            if (KB_Result_1 == 1 && KB_Result_2 == 1)
            {
                result = "Pass";
                KB_Result_P.Visibility = Visibility.Visible;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Keyboard_Pass");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_LED_Pass");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Key_Pass");
            }
            else if (KB_Result_1 == 1 && KB_Result_2 == 2)
            {
                result = "Failed";
                KB_Result_F_2.Visibility = Visibility.Visible;
                Fail_info.Visibility = Visibility.Visible;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Keyboard_Fail");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_LED_Pass");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Key_Fail");
            }
            else if (KB_Result_1 == 2 && KB_Result_2 == 1)
            {
                result = "Failed";
                KB_Result_F_1.Visibility = Visibility.Visible;
                Fail_info.Visibility = Visibility.Visible;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Keyboard_Fail");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_LED_Fail");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Key_Pass");
            }
            else if (KB_Result_1 == 0 && KB_Result_2 == 1)
            {
                result = "Pass";
                KB_Result1_P.Visibility = Visibility.Visible;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Keyboard_Pass");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Key_Pass");
            }
            else if (KB_Result_1 == 0 && KB_Result_2 == 2)
            {
                result = "Failed";
                KB_Result1_F.Visibility = Visibility.Visible;
                Fail_info.Visibility = Visibility.Visible;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Keyboard_Fail");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Key_Fail");
            }
            else
            {
                result = "Failed";
                KB_Result_F_All.Visibility = Visibility.Visible;
                Fail_info.Visibility = Visibility.Visible;
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Keyboard_Fail");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_LED_Fail");
                DataCenter.DS.Data_ActionData("Hardware Diagnosis_Key_Fail");
            }

            end = DateTime.Now;
            DataCenter.create_File.File_Create(task, result, context, start, end);

            string str_result = DataCenter.check_File.Get_File_Name("Keyboard");
            this.Check_File("Keyboard", str_result);

            MP4_Stop();

            DataCenter.GTD.Working_End();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void KB_Detail_Click(object sender, RoutedEventArgs e)
        {
            Pop_Detail("Keyboard");
        }

        /// <summary>
        /// Shows the mask, marks work as running and switches to the touchpad sub-page.
        /// </summary>
        private void Touchpad_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            DataCenter.Working = true;
            UpdateSubPage(PAGE_TOUCHPAD);
        }

        /// <summary>
        /// Returns to the main sub-page, which hides the touchpad host and the mask through
        /// StopContent.
        /// </summary>
        private void UpdateStatus()
        {
            UpdateSubPage(PAGE_MAIN);
        }

        /// <summary>
        /// Changes the static page index only when it differs, starting or stopping content for the
        /// new page. Asking again for the touchpad page while it is current just shows and focuses
        /// its host again.
        /// </summary>
        public void UpdateSubPage(int _iPageIndex)
        {

            if (iPageIndex != _iPageIndex)
            {
                iPageIndex = _iPageIndex;
                switch (iPageIndex)
                {
                    case PAGE_MAIN:
                        StopContent();
                        break;
                    default:
                        StartContent();
                        break;
                }
            }
            else
            {
                switch (iPageIndex)
                {
                    case PAGE_TOUCHPAD:
                        pop_Touchpad_Page.Visibility = Visibility.Visible;
                        pop_Touchpad_Page.Focus();
                        break;
                }
            }

        }

        //----------------------
        public void StartContent()
        {
            // Only the touchpad page has content to show; any other index does nothing here.
            switch (iPageIndex)
            {
                case PAGE_TOUCHPAD:
                    pop_Touchpad_Page.Visibility = Visibility.Visible;
                    pop_Touchpad_Page.Focus();
                    break;
            }
        }

        /// <summary>
        /// Collapses the touchpad canvas and hides the main window's mask.
        /// </summary>
        public void StopContent()
        {
            cv_Touchpad_Page.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
        private void Touchpad_Detail_Click(object sender, RoutedEventArgs e)
        {
            Pop_Detail("Touchpad");
        }

        /// <summary>
        /// Closes the record-detail popup and the mask.
        /// </summary>
        private void pop_Close_Click(object sender, RoutedEventArgs e)
        {
            pop.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Copies the current log file to a place the user chooses. While the dialog is open the
        /// message panel is shown with its text parts collapsed; after a copy, success or failure
        /// text appears with the OK button focused, and cancelling the dialog hides the panel.
        /// </summary>
        private async void pop_Export_Click(object sender, RoutedEventArgs e)
        {
            Forms.SaveFileDialog saveFileDialog1 = new Forms.SaveFileDialog();
            saveFileDialog1.Filter = "Text File | *.txt";
            saveFileDialog1.FileName = "SaveAs_log_format";
            saveFileDialog1.FilterIndex = 2;
            saveFileDialog1.RestoreDirectory = true;

            L_pop_Msg.Visibility = Visibility.Visible;
            Msg_warn.Visibility = Visibility.Collapsed;
            Msg_btn.Visibility = Visibility.Collapsed;
            Msg_Border.Visibility = Visibility.Collapsed;

            // The source path is read before the dialog opens, so the copy uses the file
            // check_File pointed at then.
            ori_file = DataCenter.check_File.file_path;
            if (saveFileDialog1.ShowDialog() == Forms.DialogResult.OK)
            {
                save_file = saveFileDialog1.FileName;
                try
                {
                    // File_Modify runs on a worker thread. Any exception it throws comes back
                    // through the await and selects the failure message.
                    await System.Threading.Tasks.Task.Run(() =>
                    {
                        DataCenter.system_Info.File_Modify(ori_file, save_file);
                    });
                    L_pop_Msg_T.Text = this.FindResource("T_HWDiag_Msg_Export_P").ToString();
                }
                catch
                {
                    L_pop_Msg_T.Text = this.FindResource("T_HWDiag_Msg_Export_F").ToString();
                }
                finally
                {
                    Msg_warn.Visibility = Visibility.Visible;
                    Msg_btn.Visibility = Visibility.Visible;
                    Msg_Border.Visibility = Visibility.Visible;
                    Msg_btn.Focus();
                }
            }
            else
            {
                L_pop_Msg.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Fills the detail popup for one test: title, test name, record name and the record's
        /// lines. The first line goes to pop_T4 and each remaining line to pop_T5 followed by a
        /// newline, so Get_Context must return at least one entry.
        /// </summary>
        internal void Pop_Detail(string input)
        {
            pop_T5.Text = "";
            string str_result = DataCenter.check_File.Get_File_Name(input);
            pop_T1.Text = this.FindResource("T_HW Diagnosis_Utility_Title").ToString();
            pop_T2.Text = input;
            pop_T3.Text = str_result;
            var context = DataCenter.check_File.Get_Context(input, str_result);
            pop_T4.Text = context[0];
            for (int i = 1; i < context.Count(); i++)
            {
                pop_T5.Text += context[i] + "\n";
            }
            pop.Visibility = Visibility.Visible;
            Btn_pop_Export.Focus();

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

        }

        private void L_pop_Msg_Ok_Click(object sender, RoutedEventArgs e)
        {
            L_pop_Msg_T.Text = "";
            L_pop_Msg.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Opens a fixed web address with Process.Start.
        /// </summary>
        private void Web_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(new ProcessStartInfo(@"https://register.vendor.example/home/login?ref=service/ocss"));
        }

        /// <summary>
        /// Opens the address stored in the clicked hyperlink's Tag. If the sender is not a
        /// Hyperlink or has no Tag, the exception is swallowed and nothing opens.
        /// </summary>
        private void FAQ_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo((sender as Hyperlink).Tag.ToString()));
            }
            catch
            {
            }
        }

        private void LiveUpdate_Click(object sender, RoutedEventArgs e)
        {
            StartupApp();
        }

        /// <summary>
        /// Starts explorer.exe with a protocol argument, so the handler registered for that
        /// protocol is launched without a console window.
        /// </summary>
        private async void StartupApp()
        {
            Process.Start(new ProcessStartInfo(@"explorer.exe", "pelravel-mc:update") { UseShellExecute = false, CreateNoWindow = true });
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // SingleOrDefault returns the single active window, or null when none is active, in
            // which case DragMove throws.
            Window thisWindows = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);//Get current screen window
            thisWindows.DragMove();
        }

        /// <summary>
        /// Runs on every load. It resets the language source, restyles the title icon and creates
        /// new DataCenter service objects, then refreshes the detail labels of all six tests. Test
        /// handlers depend on these objects, so this must run first.
        /// </summary>
        private void HD_Loaded(object sender, RoutedEventArgs e)
        {
            resLanguageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_HW Diagnosis;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
            DataCenter.mMultiLangDictionary = resLanguageDictionary;

            Change_Title_Icon_Style(DataCenter.PlatformInfo.UI_Platform);

            // The service objects are replaced on each load, so anything kept inside an earlier
            // instance (for example the audio or test state) does not carry over.
            DataCenter.DS = new Data_Send();
            DataCenter.DS.Data_ActionData("Hardware Diagnosis_MainPage_Click");
            DataCenter.call_API = new Call_API();
            DataCenter.create_File = new Create_file();
            DataCenter.check_File = new Check_File();
            DataCenter.nB_Test = new NB_Support();
            DataCenter.audio = new Audio();
            DataCenter.system_Info = new System_Info();
            DataCenter.GTD = new GoToDevice();
            DataCenter.nB_Test.Get_Model_ID();

            // Each of the six labels is refreshed from check_File, which exists only because it
            // was created just above.
            string str_result = DataCenter.check_File.Get_File_Name("HDMI");
            this.Check_File("HDMI", str_result);

            string str_result2 = DataCenter.check_File.Get_File_Name("AutoScan");
            this.Check_File("AutoScan", str_result2);
            
            string str_result3 = DataCenter.check_File.Get_File_Name("Suspend");
            this.Check_File("Suspend", str_result3);

            string str_result4 = DataCenter.check_File.Get_File_Name("Keyboard");
            this.Check_File("Keyboard", str_result4);

            string str_result5 = DataCenter.check_File.Get_File_Name("Audio");
            this.Check_File("Audio", str_result5);

            string str_result6 = DataCenter.check_File.Get_File_Name("Touchpad");
            this.Check_File("Touchpad", str_result6);

            // If the scan summary is still visible from an earlier run, it is redrawn from the
            // stored AutoScan_result without sending events again.
            if (AutoScan_Result.Visibility == Visibility.Visible)
            {
                Load_Deal_Result();
            }
        }

        /// <summary>
        /// Hides every detail button, which HD_Loaded shows again from the records, then stops and
        /// closes all six players to release their media.
        /// </summary>
        private void HD_UnLoaded(object sender, RoutedEventArgs e)
        {
            AutoScan_Detail.Visibility = Visibility.Collapsed;
            Sleep_Detail.Visibility = Visibility.Collapsed;
            HDMI_Detail.Visibility = Visibility.Collapsed;
            KB_Detail.Visibility = Visibility.Collapsed;
            Audio_Detail.Visibility = Visibility.Collapsed;
            Touchpad_Detail.Visibility = Visibility.Collapsed;

            MP4_Stop();

            Audio_Prepare.Close();
            Audio_MIC.Close();
            KB_Fn.Close();
            try
            {
                // The last three players are closed inside a try, matching the try that assigned
                // their sources in the constructor.
                Auto_Prepare.Close();
                Audio_Speaker.Close();
                HDMI_Prepare.Close();
            }
            catch
            {
            }
        }

        
    }
}
