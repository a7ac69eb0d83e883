/*
 * Shows the running stage of a performance analysis and works through the shared DataCenter
 * statics, mainly perf_Fn, BDI and _UC_MainEntry._UC_Performance. On load it fills in the CPU,
 * RAM, dGPU and disk names from BDI. When Set_Current_Page names the performance page, it polls
 * perf_Fn.init once a second and starts a progress bar that animates on its own. Once init reports
 * "0", it counts seconds and displays them against chose_time. Recording ends through
 * Stop_Diagnosis, either when the count passes select_time or when the close button is clicked,
 * and that button only appears after the first minute.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Management;
using Microsoft.Win32;

namespace UC_Analysis
{
    /// <summary>
    /// Interaction logic for UC_Recording_Perf.xaml
    /// </summary>
    /// 
    public partial class UC_Recording_Perf : UserControl
    {
        /// <summary>
        /// One-second timer that displays elapsed time and ends recording; only init_status_Tick
        /// starts it.
        /// </summary>
        DispatcherTimer Time_Counter;
        /// <summary>
        /// Polls perf_Fn.init until it returns "0".
        /// </summary>
        DispatcherTimer Init_Status;
        /// <summary>
        /// Drives the Line_1 sweep every 10 ms; nothing in this file stops it.
        /// </summary>
        internal DispatcherTimer line;
        /// <summary>
        /// Seconds counted by Time_Counter; set back to 0 in Set_Current_Page.
        /// </summary>
        int time;
        string _current = "";


        public UC_Recording_Perf()
        {
            InitializeComponent();
            // The language file is chosen by DisplayLCID, so LCID 1033 loads MultiLang/1033.xaml;
            // this sets Source on the shared DataCenter instance rather than on a copy.
            DataCenter.mMultiLangDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Analysis;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
            // Both dictionaries are merged so that FindResource finds keys such as T_Initializing
            // and T_Summarizing.
            this.Resources.MergedDictionaries.Add(DataCenter.mMultiLangDictionary);
            this.Resources.MergedDictionaries.Add(DataCenter.resStyleDictionary);
            Time_Counter = new DispatcherTimer();
            Time_Counter.Tick += new EventHandler(time_counter_Tick);
            Init_Status = new DispatcherTimer();
            Init_Status.Tick += new EventHandler(init_status_Tick);
            line = new DispatcherTimer();
            line.Tick += new EventHandler(line_Tick);


            // Stays visible until time_counter_Tick reaches 60 seconds.
            Wait_min.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Manual stop: Time_Counter is halted before Stop_Diagnosis so that no later tick stops
        /// the diagnosis a second time; the line timer keeps running.
        /// </summary>
        private void Bt_Close_recordnig_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.perf_Fn.stop();
            bt_Close_recordnig_hidden.Visibility = Visibility.Visible;
            bt_Close_recordnig.Visibility = Visibility.Hidden;
            
              Time_Counter.Stop();
            DataCenter._UC_MainEntry._UC_Performance.Stop_Diagnosis();

            Time_Clock.Text = FindResource("T_Summarizing").ToString();
        }


        public void Set_Current_Page(string _Page)
        {
            _current = _Page;
            // Only DisplayName[0] ("Performance Analysis") starts the run; any other page name is
            // just recorded.
            if (_current == DataCenter.DisplayName[0])
            {
                // When turning to the Performance page, start reload data
                time = 0;
                Time_Clock.Text = FindResource("T_Initializing").ToString();

                // The first init poll happens one second after this call.
                Init_Status.Interval = new TimeSpan(0, 0, 1);

                Init_Status.Start();
                line.Interval = TimeSpan.FromSeconds(0.01);
                  line.Start();
                tb_DisplayStr.Text = FindResource("T_Working").ToString();
            }
        }
        private void line_Tick(object sender, EventArgs e)
        {
            // Each tick adds 9.58, so the width passes 958 after 101 ticks (about 1 s) and then
            // resets to 0 on the next tick.
            if (Line_1.Width <= 958)
            {
                Line_1.Width += 958 * 0.01;

            }
            else
            {
                Line_1.Width = 0;
            }
        }
        private void time_counter_Tick(object sender, EventArgs e)
        {
            // The branches below overwrite this; from 28800 seconds (8 hours) on, only the raw
            // seconds remain.
            Time_Clock.Text = time.ToString();
            if (time < 60)
            {
                // For example, time 45 shows "45 sec / " followed by chose_time, and time 5000
                // falls in the 1 HR branch as "1 HR 23 mins", because (5000 - 3600) / 60 = 23 in
                // integer division.
                Time_Clock.Text = time.ToString() + " sec / " + DataCenter.perf_Fn.chose_time;

            }
            else if (time == 60)
            {
                Time_Clock.Text = (time / 60).ToString() + " mins / " + DataCenter.perf_Fn.chose_time;
                Wait_min.Visibility = Visibility.Collapsed;

            }
            else if (time < 3600)
            {
                Time_Clock.Text = (time / 60).ToString() + " mins / " + DataCenter.perf_Fn.chose_time;
            }
            else if (time < 7200)
            {
                Time_Clock.Text = "1 HR " + ((time - 3600) / 60).ToString() + " mins / " + DataCenter.perf_Fn.chose_time;
            }
            else if (time < 10800)
            {
                Time_Clock.Text = "2 HR " + ((time - 7200) / 60).ToString() + " mins / " + DataCenter.perf_Fn.chose_time;
            }
            else if (time < 14400)
            {
                Time_Clock.Text = "3 HR " + ((time - 10800) / 60).ToString() + " mins / " + DataCenter.perf_Fn.chose_time;
            }
            else if (time < 18000)
            {
                Time_Clock.Text = "4 HR " + ((time - 14400) / 60).ToString() + " mins / " + DataCenter.perf_Fn.chose_time;
            }
            else if (time < 21600)
            {
                Time_Clock.Text = "5 HR " + ((time - 18000) / 60).ToString() + " mins / " + DataCenter.perf_Fn.chose_time;
            }
            else if (time < 25200)
            {
                Time_Clock.Text = "6 HR " + ((time - 21600) / 60).ToString() + " mins / " + DataCenter.perf_Fn.chose_time;
            }
            else if (time < 28800)
            {
                Time_Clock.Text = "7 HR " + ((time - 25200) / 60).ToString() + " mins / " + DataCenter.perf_Fn.chose_time;
            }

            // Incremented after display, so the first tick shows 0 and each tick shows the seconds
            // completed before it.
            time++;

            // Runs once, on the 61st tick, replacing the hidden placeholder with the usable close
            // button.
            if (time == 61)
            {
                bt_Close_recordnig_hidden.Visibility = Visibility.Hidden;
                bt_Close_recordnig.Visibility = Visibility.Visible;
            }
            // With select_time 1800, the tick that shows "30 mins" raises time to 1801 and stops
            // here.
            if (time > DataCenter.perf_Fn.select_time)
            {
                Time_Counter.Stop();
                DataCenter._UC_MainEntry._UC_Performance.Stop_Diagnosis();

                Time_Clock.Text = FindResource("T_Summarizing").ToString();
            }
        }

        private void init_status_Tick(object sender, EventArgs e)
        {
           
                // init() may be called twice per tick, once here and again below when the first
                // result isn't "0". A result of "2" shows "Init False" but leaves polling running,
                // and any other value simply retries on the next tick.
                if (DataCenter.perf_Fn.init() == "0")
                {
                    Init_Status.Stop();
                    Time_Counter.Interval = new TimeSpan(0, 0, 1);
                    Time_Counter.Start();
                }
                else if(DataCenter.perf_Fn.init() == "2")
                {
                    Time_Clock.Text = "Init False";
                }               
        }

        private void Perf_Loaded(object sender, RoutedEventArgs e)
        {
            Get_Device_Info();

            // Resets the status text, which Set_Current_Page also sets.
            tb_DisplayStr.Text = FindResource("T_Working").ToString();
        }

        /// <summary>
        /// Loads hardware details into BDI and chooses which disk panel to show; any exception is
        /// logged to a file instead of being thrown.
        /// </summary>
        internal void Get_Device_Info()
        {
            try
            {
                
                DataCenter.BDI.Get_Device_Info();
                
                DataCenter.BDI.Read_Disk();

                // When the first read finds no disks, the disk names are fetched and the read is
                // repeated.
                if(DataCenter.BDI.Disk_Name.Count == 0)
                {
                    DataCenter.BDI.Get_Disk_Name();

                    DataCenter.BDI.Read_Disk();
                }


                CPU_Name.Text = DataCenter.BDI.CPU_Name;
                RAM_Name.Text = DataCenter.BDI.RAM_Name;


                // An empty dGPU name hides both the dGPU row and its picture.
                if (DataCenter.BDI.dGPU_Name != "")
                {
                    dGPU_Name.Text = DataCenter.BDI.dGPU_Name;

                    dGPU.Visibility = Visibility.Visible;
                    dGPU_PIC.Visibility = Visibility.Visible;
                }
                else
                {
                    dGPU.Visibility = Visibility.Collapsed;
                    dGPU_PIC.Visibility = Visibility.Collapsed;
                }

                try
                {
                    // The panel matches the disk count, 1 to 4. Any other count, including 0 after
                    // the retry, leaves the panels unchanged.
                    if (DataCenter.BDI.Disk_Name.Count == 4)
                    {
                        Disk_Name_4_1.Text = DataCenter.BDI.Disk_Name[0];
                        Disk_Name_4_2.Text = DataCenter.BDI.Disk_Name[1];
                        Disk_Name_4_3.Text = DataCenter.BDI.Disk_Name[2];
                        Disk_Name_4_4.Text = DataCenter.BDI.Disk_Name[3];

                        Disk_1.Visibility = Visibility.Collapsed;
                        Disk_4.Visibility = Visibility.Visible;
                    }
                    else if (DataCenter.BDI.Disk_Name.Count == 3)
                    {
                        Disk_Name_3_1.Text = DataCenter.BDI.Disk_Name[0];
                        Disk_Name_3_2.Text = DataCenter.BDI.Disk_Name[1];
                        Disk_Name_3_3.Text = DataCenter.BDI.Disk_Name[2];
                        Disk_1.Visibility = Visibility.Collapsed;
                        Disk_3.Visibility = Visibility.Visible;
                    }
                    else if (DataCenter.BDI.Disk_Name.Count == 2)
                    {
                        Disk_Name_2_1.Text = DataCenter.BDI.Disk_Name[0];
                        Disk_Name_2_2.Text = DataCenter.BDI.Disk_Name[1];
                        Disk_1.Visibility = Visibility.Collapsed;
                        Disk_2.Visibility = Visibility.Visible;
                    }
                    else if (DataCenter.BDI.Disk_Name.Count == 1)
                    {
                        Disk_Name_1_1.Text = DataCenter.BDI.Disk_Name[0];
                        // Unlike the other branches, this one collapses Disk_2 rather than Disk_1.
                        Disk_2.Visibility = Visibility.Collapsed;
                        Disk_1.Visibility = Visibility.Visible;
                    }

                   

                }
                catch (System.Exception ex)
                {
                    try
                    {
                        // File.Create overwrites error.txt, so only the latest error is kept, and
                        // a failure to write it is ignored.
                        using (System.IO.FileStream temp_0xff = System.IO.File.Create(DataCenter.perf_file_path + "error.txt"))
                        {
                            Byte[] info = new System.Text.UTF8Encoding(true).GetBytes("Perf Anal Disk : " + ex.ToString());
                            temp_0xff.Write(info, 0, info.Length);
                        }
                    }
                    catch (Exception)
                    { }
                }
            }
            catch (System.Exception ex)
            {
                try
                {
                    // The outer handler uses a different prefix, so the log shows whether the
                    // failure came from reading the device or from filling the disk panels.
                    using (System.IO.FileStream temp_0xff = System.IO.File.Create(DataCenter.perf_file_path + "error.txt"))
                    {
                        Byte[] info = new System.Text.UTF8Encoding(true).GetBytes("Recording_Perf Get_Device_Info_Main : " + ex.ToString());
                        temp_0xff.Write(info, 0, info.Length);
                    }
                }
                catch (Exception)
                { }
            }
        }
    }
}
