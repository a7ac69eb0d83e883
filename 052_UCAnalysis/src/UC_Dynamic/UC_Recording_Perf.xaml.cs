/*
 * Drives the recording screen of a performance analysis run through three dispatcher timers.
 * Set_Current_Page starts a one-second poll of perf_Fn.init() together with a fast progress-bar
 * animation; once init reports "0", the poll stops and the elapsed-time counter takes over,
 * updating the clock text until the selected duration passes or the user closes the recording, and
 * both of these call Stop_Diagnosis. On load, the control fills the device panel from
 * DataCenter.BDI and writes any failure to error.txt under the performance history folder.
 */
using System;
using System.IO;
using System.Management;
using System.Management.Instrumentation;
using System.Net.Sockets;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
namespace UC_Dynamic
{
    /// <summary>
    /// UC_Recording_Perf.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Recording_Perf : UserControl
    {
        /// <summary>
        /// Ticks once per second after initialization succeeds and advances the time field.
        /// </summary>
        DispatcherTimer Time_Counter = null;
        /// <summary>
        /// Polls perf_Fn.init() once per second until it reports "0".
        /// </summary>
        DispatcherTimer Init_Status = null;
        /// <summary>
        /// Animates Line_1 every 10 ms; it is internal, so other code can reach it as well.
        /// </summary>
        internal DispatcherTimer line = null;
        /// <summary>
        /// Elapsed seconds of recording; reset to 0 each time Set_Current_Page starts a run.
        /// </summary>
        int time = 0;
        String _current = "";
        public UC_Recording_Perf()
        {
            InitializeComponent();

            // The language file is chosen from the current DisplayLCID, so PlatformInfo must
            // already be set when the control is built; unlike Transfer_MultiLang, there is no
            // fallback to 1033 here.
            DataCenter.mMultiLangDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Analysis;Component/MultiLang/{0}.xaml",
                DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
            this.Resources.MergedDictionaries.Add(DataCenter.mMultiLangDictionary);

            // Added after the language dictionary, so for any duplicate key the style dictionary's
            // value wins in lookups.
            this.Resources.MergedDictionaries.Add(DataCenter.resStyleDictionary);

            Time_Counter = new DispatcherTimer();
            Time_Counter.Tick += time_counter_Tick;


            Init_Status = new DispatcherTimer();
            Init_Status.Tick += init_status_Tick;

            line = new DispatcherTimer();
            line.Tick += line_Tick;

            // The waiting hint stays visible until the counter reaches 60 seconds.
            Wait_min.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Stops the measurement, swaps in the inactive close button, halts the counter, and then
        /// asks the performance view to stop diagnosis, which is the same end sequence a timeout
        /// uses.
        /// </summary>
        private void Bt_Close_recordnig_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.perf_Fn.stop();
            bt_Close_recordnig_hidden.Visibility = Visibility.Visible;
            bt_Close_recordnig.Visibility = Visibility.Hidden;
            Time_Counter.Stop();
            DataCenter._UC_MainEntry._UC_Performance.Stop_Diagnosis();

            Time_Clock.Text = this.FindResource("T_Summarizing").ToString();
        }
        //切換Content
        public void Set_Current_Page(string _Page)
        {
            _current = _Page;
            // The page name is compared with DisplayName[0], so it must match the localized name
            // that PluginClass.DisplayName set.
            if (_current == DataCenter.DisplayName[0])
            {
                time = 0;
                Time_Clock.Text = this.FindResource("T_Initializing").ToString();
                Init_Status.Interval = new TimeSpan(0, 0, 1);
                Init_Status.Start();

                // At 10 ms per tick and 9.58 per step, the bar sweeps its 958-unit width in about
                // 100 ticks, roughly one second.
                line.Interval = TimeSpan.FromSeconds(0.01);
                line.Start();

                tb_DisplayStr.Text = this.FindResource("T_Working").ToString();
            }
        }
        private void time_counter_Tick(object sender, EventArgs e)
        {
            // The raw seconds set here remain visible only from 8 hours on, since every earlier
            // range overwrites the text.
            Time_Clock.Text = time.ToString();

            if (time < 60)
            {
                Time_Clock.Text = time + " sec / " + DataCenter.perf_Fn.chose_time;
            }
            else if (time == 60)
            {
                // At exactly 60 seconds, the text reads "1 mins" and the waiting hint is
                // collapsed.
                Time_Clock.Text = (time / 60) + " mins / " + DataCenter.perf_Fn.chose_time;
                Wait_min.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (time < 3600)
                {
                    Time_Clock.Text = (time / 60) + " mins / " + DataCenter.perf_Fn.chose_time;
                }
                else if (time < 3600 * 2)
                {
                    // Hours are taken from the range and minutes from the remainder; for example,
                    // time 3725 gives (3725 - 3600) / 60 = 2, which is shown as "1 HR 2 mins".
                    Time_Clock.Text = "1 HR " + ((time - 3600) / 60) + " mins / " + DataCenter.perf_Fn.chose_time;
                }
                else if (time < 3600 * 3)
                {
                    Time_Clock.Text = "2 HR " + ((time - 3600 * 2) / 60) + " mins / " + DataCenter.perf_Fn.chose_time;
                }
                else if (time < 3600 * 4)
                {
                    Time_Clock.Text = "3 HR " + ((time - 3600 * 3) / 60) + " mins / " + DataCenter.perf_Fn.chose_time;
                }
                else if (time < 3600 * 5)
                {
                    Time_Clock.Text = "4 HR " + ((time - 3600 * 4) / 60) + " mins / " + DataCenter.perf_Fn.chose_time;
                }
                else if (time < 3600 * 6)
                {
                    Time_Clock.Text = "5 HR " + ((time - 3600 * 5) / 60) + " mins / " + DataCenter.perf_Fn.chose_time;
                }
                else if (time < 3600 * 7)
                {
                    Time_Clock.Text = "6 HR " + ((time - 3600 * 6) / 60) + " mins / " + DataCenter.perf_Fn.chose_time;
                }
                else if (time < 3600 * 8)
                {
                    Time_Clock.Text = "7 HR " + ((time - 3600 * 7) / 60) + " mins / " + DataCenter.perf_Fn.chose_time;
                }
            }
            // The increment comes after the display, so the clock shows the count of seconds
            // completed before this tick.
            time++;

            // After 60 seconds have been displayed, the active close button replaces the disabled
            // one, so a recording can only be closed after its first minute.
            if (time == 60 + 1)
            {
                bt_Close_recordnig_hidden.Visibility = Visibility.Hidden;
                bt_Close_recordnig.Visibility = Visibility.Visible;
            }

            // With select_time 300, the tick that shows 300 raises time to 301, which stops the
            // counter and shows the summarizing text.
            if (time > DataCenter.perf_Fn.select_time)
            {
                Time_Counter.Stop();
                DataCenter._UC_MainEntry._UC_Performance.Stop_Diagnosis();
                Time_Clock.Text = this.FindResource("T_Summarizing").ToString();
            }
        }
        private void init_status_Tick(object sender, EventArgs e)
        {
            // "0" moves to counting; "2" shows an init failure but keeps polling; any other value
            // simply waits for the next tick.
            if (DataCenter.perf_Fn.init() == "0")
            {
                Init_Status.Stop();
                Time_Counter.Interval = new TimeSpan(0, 0, 1);
                Time_Counter.Start();
            }
            else if (DataCenter.perf_Fn.init() == "2")
            {
                Time_Clock.Text = "Init False";
            }
        }

        //記錄界面進度條 trun waiting...
        private void line_Tick(object sender, EventArgs e)
        {
            // The bar grows until it exceeds 958 and then restarts from zero, giving a looping
            // waiting animation.
            if (Line_1.Width <= 958)
            {
                Line_1.Width = Line_1.Width + 9.58;
            }
            else
            {
                Line_1.Width = 0;
            }
        }

        private void Perf_Loaded(object sender, RoutedEventArgs e)
        {
            // Device info is read each time the control loads, before the working text is set.
            Get_Device_Info();
            tb_DisplayStr.Text = this.FindResource("T_Working").ToString();
        }


        internal void Get_Device_Info()
        {
            try
            {
                //獲取產品型號
                DataCenter.BDI.Get_Device_Info();
                DataCenter.BDI.Read_Disk();

                // When the first read finds no disks, the disk names are fetched and read once
                // more; if the list is still empty, neither disk panel is changed.
                if (DataCenter.BDI.Disk_Name.Count == 0)
                {
                    DataCenter.BDI.Get_Disk_Name();
                    DataCenter.BDI.Read_Disk();
                }

                CPU_Name.Text = DataCenter.BDI.CPU_Name;
                RAM_Name.Text = DataCenter.BDI.RAM_Name;

                // An empty discrete GPU name hides both the label and its picture.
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

                // Disk display errors are caught separately, so the CPU, RAM and GPU text set
                // above stays in place.
                try
                {
                    // Two or more disks show the first two in the two-disk panel, and a single
                    // disk uses the one-disk panel; any further disks are not shown.
                    if (DataCenter.BDI.Disk_Name.Count > 1)
                    {
                        Disk_Name_2_1.Text = DataCenter.BDI.Disk_Name[0];
                        Disk_Name_2_2.Text = DataCenter.BDI.Disk_Name[1];
                        Disk_1.Visibility = Visibility.Collapsed;
                        Disk_2.Visibility = Visibility.Visible;
                    }
                    else if (DataCenter.BDI.Disk_Name.Count > 0)
                    {
                        Disk_Name_1_1.Text = DataCenter.BDI.Disk_Name[0];
                        Disk_2.Visibility = Visibility.Collapsed;
                        Disk_1.Visibility = Visibility.Visible;
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        // File.Create overwrites any earlier error.txt, so only the latest failure
                        // is kept, and any failure while writing the log is ignored.
                        using (FileStream File = System.IO.File.Create(DataCenter.perf_file_path + "error.txt"))
                        {
                            Byte[] info = new UTF8Encoding(true).GetBytes("Perf Anal Disk : " + ex.ToString());
                            File.Write(info, 0, info.Length);
                        }
                    }
                    catch
                    { }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // This outer handler logs failures from the device queries and the name
                    // display under its own prefix in the same error.txt file.
                    using (FileStream File = System.IO.File.Create(DataCenter.perf_file_path + "error.txt"))
                    {
                        Byte[] info = new UTF8Encoding(true).GetBytes("Recording_Perf Get_Device_Info_Main : " + ex.ToString());
                        File.Write(info, 0, info.Length);
                    }
                }
                catch
                { }
            }
        }
    }
}
