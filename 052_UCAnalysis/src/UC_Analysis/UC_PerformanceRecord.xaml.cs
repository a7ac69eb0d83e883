/*
 * Loads one recorded performance session through Perf_Read.Get_Data and fills summary cards for
 * CPU, RAM, one to four disks, an optional discrete GPU and up to four fans. It then stacks those
 * cards on a canvas whose offsets depend on how many disks and fans the recording holds. Each
 * chart's mouse-move handler turns the pointer position into a sample index into the
 * DataCenter.data_Input lists, at two samples per chart x-unit. The handler then rebuilds the
 * matching tooltip model with a *_ToolTip_Set method, places it with Left_Position and shows it
 * with a *_ToolTip_Display method. When data_Input.sync is 1, a move over any chart runs
 * Sync_Display instead, which updates every present tooltip for the same index and gives them one
 * shared width. The *_origin fields remember the index each tooltip last showed, so its model is
 * rebuilt only when that index changes; Not_Display and PerfRec_Load reset them to -1 so the next
 * hover rebuilds.
 */
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Analysis
{
    /// <summary>
    /// UC_PerformanceRecord.xaml 的互動邏輯
    /// </summary>
    public partial class UC_PerformanceRecord : UserControl
    {
        /// <summary>
        /// Holds the control passed to the constructor; in this code it is only assigned.
        /// </summary>
        private UserControl ThisMainWindow;
        /// <summary>
        /// Load result read by other code: 0 until the guarded setup in the constructor ends, then
        /// 1 when every step succeeded or 2 when any step threw and the catch ran.
        /// </summary>
        internal int file_status = 0;
        /// <summary>
        /// Total recording length exactly as the recording's time section gives it; it is shown
        /// followed by "min" in Perf_Contin.
        /// </summary>
        internal string time_total = "";
        /// <summary>
        /// Number of entries in the recording's disk list. Values 2, 3 and 4 select multi-disk
        /// layouts; any other value, including counts above four, uses the single-disk layout
        /// everywhere it is tested.
        /// </summary>
        internal int disk_count = 0;
        /// <summary>
        /// Number of fans in the recording, or 0 when reading the fan list throws. It picks which
        /// of the four fan item layouts is visible, the fan section height and which fan tooltip
        /// Sync_Display updates.
        /// </summary>
        internal int fan_count = 0;
        /// <summary>
        /// 1 when the recording's dgpu section has a non-null name, otherwise 0; it gates the GPU
        /// card, its layout space and its tooltip in Sync_Display.
        /// </summary>
        internal int dGPU_exist = 0;
        /// <summary>
        /// Vertical space taken by the fan section above the disks; every disk card, disk tooltip
        /// and the GPU card is pushed down by this amount.
        /// </summary>
        private int fan_height;
        /// <summary>
        /// These *_origin fields each hold the sample index the tooltip of one chart was last built
        /// for. A *_ToolTip_Set call skips rebuilding while the index is unchanged. Not_Display and
        /// PerfRec_Load reset them to -1, which matches no usable index, so the next hover always
        /// rebuilds; the initial 0 here would otherwise skip a first hover at sample 0.
        /// </summary>
        private int CPU_origin = 0;
        private int RAM_origin = 0;
        private int Disk1_origin = 0;
        private int Disk2_origin = 0;
        private int Disk3_origin = 0;
        private int Disk4_origin = 0;
        private int Fan1_origin = 0;
        private int Fan2_origin = 0;
        private int Fan3_origin = 0;
        private int Fan4_origin = 0;
        private int GPU_origin = 0;
        /// <summary>
        /// Fractional sample position: the chart x value times two, because samples sit 0.5 apart
        /// on the x axis (see time2 in the constructor).
        /// </summary>
        private double choose = 0;
        /// <summary>
        /// choose rounded to the nearest integer by Convert.ToInt16, which rounds halves to even
        /// (2.5 gives 2, 3.5 gives 4). It is the index into the data lists, and every tooltip
        /// setter reads this shared field.
        /// </summary>
        private int select = 0;
        /// <summary>
        /// choose rounded to two decimals; it is used only for horizontal placement, so the marker
        /// follows the pointer between samples instead of jumping from sample to sample.
        /// </summary>
        private double select_2 = 0;
        /// <summary>
        /// X position for the tooltip boxes, computed by Left_Position from the current pointer
        /// position and a tooltip width.
        /// </summary>
        private double left = 0;
        /// <summary>
        /// X position for the vertical marker shapes (the *_Sync elements), computed by
        /// Left_Position and clamped to at least 710.
        /// </summary>
        private double Sync_left = 0;
        /// <summary>
        /// Merges the language and style dictionaries before anything calls FindResource, then does
        /// all data-dependent setup inside one try block. A malformed recording therefore leaves
        /// file_status at 2 instead of throwing out of the constructor, but any step after the
        /// failing one is not done.
        /// </summary>
        public UC_PerformanceRecord(UserControl _perf)
        {
            InitializeComponent();

            // Points the shared language dictionary at the file named by the platform's display
            // LCID. It must be merged before the T_ keys are looked up below, because FindResource
            // throws when a key cannot be found.
            DataCenter.mMultiLangDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Analysis;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID));
            this.Resources.MergedDictionaries.Add(DataCenter.mMultiLangDictionary);
            this.Resources.MergedDictionaries.Add(DataCenter.resStyleDictionary);
            ThisMainWindow = _perf;

            // Any exception in here lands in the catch below: for example a missing JSON field, a
            // disk index past the list end, a time string too short for Substring, or a resource
            // key that is not found.
            try
            {
                // The new reader is stored on DataCenter rather than in a local, and Get_Data
                // returns the parsed recording that every card below reads.
                DataCenter.perf_Read = new Perf_Read();
                var json = DataCenter.perf_Read.Get_Data();

                // Each timestamp is split on '_'. The piece before the first '_' of the start
                // becomes the date text, and the first five characters of the second piece become
                // the clock. A start or end with no '_', or a second piece shorter than five
                // characters, throws and ends setup with file_status 2.
                string[] timeStart = json.time.start.Split('_');
                string[] timeEnd = json.time.end.Split('_');
                time_total = json.time.total;

                Perf_Data.Text = timeStart[0];
                // Example: total "30", start piece "10:00:00" and end piece "10:30:00" give
                // "30min(10:00-10:30)".
                Perf_Contin.Text = time_total + "min(" + timeStart[1].Substring(0,5) + "-" + timeEnd[1].Substring(0, 5) + ")";

                // Each summary card is a PerformanceAnalysis_Type1 used as the button's
                // DataContext. For CPU, RAM, disk and GPU, slots 1_1 to 1_7 carry title, device
                // name, metric label, average label, average value, maximum label and maximum
                // value in that order.
                var Btn_CPU_PA = new PerformanceAnalysis_Type1();
                Btn_CPU_PA.Content_1_1 = "CPU";
                Btn_CPU_PA.Content_1_2 = json.cpu.name;
                Btn_CPU_PA.Content_1_3 = this.FindResource("T_UsageRate").ToString();
                Btn_CPU_PA.Content_1_4 = this.FindResource("T_Average").ToString();
                Btn_CPU_PA.Content_1_5 = json.cpu.usage.avg.ToString();
                Btn_CPU_PA.Content_1_6 = this.FindResource("T_Max").ToString();
                Btn_CPU_PA.Content_1_7 = json.cpu.usage.max.ToString();
                Btn_CPU.DataContext = Btn_CPU_PA;

                var Btn_RAM_PA = new PerformanceAnalysis_Type1();
                Btn_RAM_PA.Content_1_1 = this.FindResource("T_RAM").ToString();
                // Device line joins size and name, for example size 16 and name "DDR4" give "16GB
                // (DDR4)".
                Btn_RAM_PA.Content_1_2 = json.ram.size.ToString() + "GB (" + json.ram.name + ")";
                Btn_RAM_PA.Content_1_3 = this.FindResource("T_UsageRate").ToString();
                Btn_RAM_PA.Content_1_4 = this.FindResource("T_Average").ToString();
                Btn_RAM_PA.Content_1_5 = json.ram.usage.avg.ToString();
                Btn_RAM_PA.Content_1_6 = this.FindResource("T_Max").ToString();
                Btn_RAM_PA.Content_1_7 = json.ram.usage.max.ToString();
                Btn_RAM.DataContext = Btn_RAM_PA;

                // disk[0] is read unconditionally below, so an empty disk list throws there and
                // the recording loads with file_status 2.
                disk_count = json.disk.Count;

                var Btn_Disk_PA = new PerformanceAnalysis_Type1();
                Btn_Disk_PA.Content_1_1 = this.FindResource("T_Disk").ToString();
                // Disk labels append a zero-based index after the localized word, so the first
                // disk reads as the T_Disk text followed by "0 : " and its name.
                Btn_Disk_PA.Content_1_2 = this.FindResource("T_Disk").ToString() + "0 : " + json.disk[0].name;
                Btn_Disk_PA.Content_1_3 = this.FindResource("T_UsageTime").ToString();
                Btn_Disk_PA.Content_1_4 = this.FindResource("T_Average").ToString();
                Btn_Disk_PA.Content_1_5 = json.disk[0].usage.avg.ToString();

                Btn_Disk_PA.Content_1_6 = this.FindResource("T_Max").ToString();
                // Only the displayed maximum is capped at 100; the average is shown as stored. A
                // maximum of 130 shows "100", and 87 shows "87".
                if (json.disk[0].usage.max>100)
                {
                    Btn_Disk_PA.Content_1_7 = "100";
                }
                else
                {
                    Btn_Disk_PA.Content_1_7 = json.disk[0].usage.max.ToString();
                }

                Btn_Disk.DataContext = Btn_Disk_PA;

                // The first disk button grows by one 250-unit card plus a 25-unit gap for each
                // extra disk: 4 disks give 1075, 3 give 800, 2 give 525. The extra disk cards fill
                // slots from 1_2 on and leave 1_1 empty, so only the first card carries the
                // section title.
                if (disk_count == 4)
                {
                    Btn_Disk.Height = 250 + 25 + 250 + 25 + 250 + 25 + 250;
                    Disk2.Visibility = Visibility.Visible;
                    Disk3.Visibility = Visibility.Visible;
                    Disk4.Visibility = Visibility.Visible;

                    // Second disk (index 1); the same steps repeat for indices 2 and 3, each with
                    // the same cap of 100 on its maximum.
                    var Btn_Disk2_PA = new PerformanceAnalysis_Type1();
                    Btn_Disk2_PA.Content_1_2 = this.FindResource("T_Disk").ToString() + "1 : " + json.disk[1].name;
                    Btn_Disk2_PA.Content_1_3 = this.FindResource("T_UsageTime").ToString();
                    Btn_Disk2_PA.Content_1_4 = this.FindResource("T_Average").ToString();
                    Btn_Disk2_PA.Content_1_5 = json.disk[1].usage.avg.ToString();

                    Btn_Disk2_PA.Content_1_6 = this.FindResource("T_Max").ToString();
                    if (json.disk[1].usage.max > 100)
                    {
                        Btn_Disk2_PA.Content_1_7 = "100";
                    }
                    else
                    {
                        Btn_Disk2_PA.Content_1_7 = json.disk[1].usage.max.ToString();
                    }

                    Btn_Disk2.DataContext = Btn_Disk2_PA;

                    var Btn_Disk3_PA = new PerformanceAnalysis_Type1();
                    Btn_Disk3_PA.Content_1_2 = this.FindResource("T_Disk").ToString() + "2 : " + json.disk[2].name;
                    Btn_Disk3_PA.Content_1_3 = this.FindResource("T_UsageTime").ToString();
                    Btn_Disk3_PA.Content_1_4 = this.FindResource("T_Average").ToString();
                    Btn_Disk3_PA.Content_1_5 = json.disk[2].usage.avg.ToString();

                    Btn_Disk3_PA.Content_1_6 = this.FindResource("T_Max").ToString();
                    if (json.disk[2].usage.max > 100)
                    {
                        Btn_Disk3_PA.Content_1_7 = "100";
                    }
                    else
                    {
                        Btn_Disk3_PA.Content_1_7 = json.disk[2].usage.max.ToString();
                    }

                    Btn_Disk3.DataContext = Btn_Disk3_PA;

                    var Btn_Disk4_PA = new PerformanceAnalysis_Type1();
                    Btn_Disk4_PA.Content_1_2 = this.FindResource("T_Disk").ToString() + "3 : " + json.disk[3].name;
                    Btn_Disk4_PA.Content_1_3 = this.FindResource("T_UsageTime").ToString();
                    Btn_Disk4_PA.Content_1_4 = this.FindResource("T_Average").ToString();
                    Btn_Disk4_PA.Content_1_5 = json.disk[3].usage.avg.ToString();

                    Btn_Disk4_PA.Content_1_6 = this.FindResource("T_Max").ToString();
                    if (json.disk[3].usage.max > 100)
                    {
                        Btn_Disk4_PA.Content_1_7 = "100";
                    }
                    else
                    {
                        Btn_Disk4_PA.Content_1_7 = json.disk[3].usage.max.ToString();
                    }
                    Btn_Disk4.DataContext = Btn_Disk4_PA;
                }
                else if (disk_count==3)
                {
                    // Three disks: the fourth card is collapsed and only indices 1 and 2 are read,
                    // so a three-entry list is enough.
                    Btn_Disk.Height = 250 + 25 + 250 + 25 + 250;
                    Disk2.Visibility = Visibility.Visible;
                    Disk3.Visibility = Visibility.Visible;
                    Disk4.Visibility = Visibility.Collapsed;

                    var Btn_Disk2_PA = new PerformanceAnalysis_Type1();
                    Btn_Disk2_PA.Content_1_2 = this.FindResource("T_Disk").ToString() + "1 : " + json.disk[1].name;
                    Btn_Disk2_PA.Content_1_3 = this.FindResource("T_UsageTime").ToString();
                    Btn_Disk2_PA.Content_1_4 = this.FindResource("T_Average").ToString();
                    Btn_Disk2_PA.Content_1_5 = json.disk[1].usage.avg.ToString();

                    Btn_Disk2_PA.Content_1_6 = this.FindResource("T_Max").ToString();
                    if (json.disk[1].usage.max > 100)
                    {
                        Btn_Disk2_PA.Content_1_7 = "100";
                    }
                    else
                    {
                        Btn_Disk2_PA.Content_1_7 = json.disk[1].usage.max.ToString();
                    }

                    Btn_Disk2.DataContext = Btn_Disk2_PA;

                    var Btn_Disk3_PA = new PerformanceAnalysis_Type1();
                    Btn_Disk3_PA.Content_1_2 = this.FindResource("T_Disk").ToString() + "2 : " + json.disk[2].name;
                    Btn_Disk3_PA.Content_1_3 = this.FindResource("T_UsageTime").ToString();
                    Btn_Disk3_PA.Content_1_4 = this.FindResource("T_Average").ToString();
                    Btn_Disk3_PA.Content_1_5 = json.disk[2].usage.avg.ToString();

                    Btn_Disk3_PA.Content_1_6 = this.FindResource("T_Max").ToString();
                    if (json.disk[2].usage.max > 100)
                    {
                        Btn_Disk3_PA.Content_1_7 = "100";
                    }
                    else
                    {
                        Btn_Disk3_PA.Content_1_7 = json.disk[2].usage.max.ToString();
                    }
                    Btn_Disk3.DataContext = Btn_Disk3_PA;
                }
                else if (disk_count==2)
                {
                    // Two disks: cards three and four are collapsed and only index 1 is read.
                    Btn_Disk.Height = 250 + 25 + 250;
                    Disk2.Visibility = Visibility.Visible;
                    Disk3.Visibility = Visibility.Collapsed;
                    Disk4.Visibility = Visibility.Collapsed;

                    var Btn_Disk2_PA = new PerformanceAnalysis_Type1();
                    Btn_Disk2_PA.Content_1_2 = this.FindResource("T_Disk").ToString() + "1 : " + json.disk[1].name;
                    Btn_Disk2_PA.Content_1_3 = this.FindResource("T_UsageTime").ToString();
                    Btn_Disk2_PA.Content_1_4 = this.FindResource("T_Average").ToString();
                    Btn_Disk2_PA.Content_1_5 = json.disk[1].usage.avg.ToString();

                    Btn_Disk2_PA.Content_1_6 = this.FindResource("T_Max").ToString();
                    if (json.disk[1].usage.max > 100)
                    {
                        Btn_Disk2_PA.Content_1_7 = "100";
                    }
                    else
                    {
                        Btn_Disk2_PA.Content_1_7 = json.disk[1].usage.max.ToString();
                    }
                    Btn_Disk2.DataContext = Btn_Disk2_PA;
                }
                else
                {
                    // Counts of 1 or above 4 use a single card. A count of 0 never reaches here
                    // because disk[0] already threw.
                    Btn_Disk.Height = 250;
                    Disk2.Visibility = Visibility.Collapsed;
                    Disk3.Visibility = Visibility.Collapsed;
                    Disk4.Visibility = Visibility.Collapsed;
                }
                // The background panel copies the height chosen above, so it must run after the
                // branch that sets it.
                Btn_Disk_bg.Height = Btn_Disk.Height;

                // Reading the GPU name throws when the recording has no usable dgpu section; the
                // catch treats that as no discrete GPU instead of failing the whole load.
                try
                {
                    if (json.dgpu.name != null)
                        dGPU_exist = 1;
                    else
                        dGPU_exist = 0;
                }
                catch
                {
                    dGPU_exist = 0;
                }
               
                if (dGPU_exist == 1)
                {
                    var Btn_GPU_PA = new PerformanceAnalysis_Type1();
                    Btn_GPU_PA.Content_1_1 = "dGPU";
                    Btn_GPU_PA.Content_1_2 = json.dgpu.name;
                    Btn_GPU_PA.Content_1_3 = this.FindResource("T_UsageRate").ToString();
                    Btn_GPU_PA.Content_1_4 = this.FindResource("T_Average").ToString();
                    Btn_GPU_PA.Content_1_5 = json.dgpu.usage.avg.ToString();
                    Btn_GPU_PA.Content_1_6 = this.FindResource("T_Max").ToString();
                    Btn_GPU_PA.Content_1_7 = json.dgpu.usage.max.ToString();
                    Btn_GPU.DataContext = Btn_GPU_PA;
                }
                else
                {
                    // With no discrete GPU the GPU item is collapsed; dGPU_exist also keeps
                    // Sync_Display from updating or showing its tooltip and drops the GPU space
                    // from Total_Height.
                    Item_GPU.Visibility = Visibility.Collapsed;
                }

                // A fan list that cannot be counted throws; that case is taken as zero fans.
                try 
                { 
                    fan_count = json.fan.Count; 
                } 
                catch
                { 
                    fan_count = 0; 
                }
                
                // Zero fans hides the whole fan section. The branches below then skip, and the
                // layout further down gives the section no height.
                if (fan_count == 0)
                {
                    Item_Fan.Visibility = Visibility.Collapsed;
                }
               
                // Exactly one of the four fan item layouts is made visible, each holding all fans
                // in one card. Fan cards shift their slots: 1_3 to 1_6 are average label, average,
                // maximum label and maximum for fan 1. Each further fan adds a name, average and
                // maximum triple (1_7 to 1_9, 1_10 to 1_12, 1_13 to 1_15). A count above four runs
                // none of these branches, so the item visibilities stay as the markup sets them.
                if (fan_count == 1)
                {
                    var Btn_Fan1_PA = new PerformanceAnalysis_Type1();
                    Btn_Fan1_PA.Content_1_1 = this.FindResource("T_Fan").ToString();
                    Btn_Fan1_PA.Content_1_2 = this.FindResource("T_Fan1").ToString();
                    Btn_Fan1_PA.Content_1_3 = this.FindResource("T_Average").ToString();
                    Btn_Fan1_PA.Content_1_4 = json.fan[0].usage.avg.ToString();
                    Btn_Fan1_PA.Content_1_5 = this.FindResource("T_Max").ToString();
                    Btn_Fan1_PA.Content_1_6 = json.fan[0].usage.max.ToString();
                    Btn_Fan1.DataContext = Btn_Fan1_PA;

                    Item_Fan1.Visibility = Visibility.Visible;
                    Item_Fan2.Visibility = Visibility.Collapsed;
                    Item_Fan3.Visibility = Visibility.Collapsed;
                    Item_Fan4.Visibility = Visibility.Collapsed;
                }
                else if (fan_count == 2)
                {
                    // Two-fan card: fan 1 values as in the one-fan card, plus fan 2 name, average
                    // and maximum in slots 1_7 to 1_9.
                    var Btn_Fan2_PA = new PerformanceAnalysis_Type1();
                    Btn_Fan2_PA.Content_1_1 = this.FindResource("T_Fan").ToString();
                    Btn_Fan2_PA.Content_1_2 = this.FindResource("T_Fan1").ToString();
                    Btn_Fan2_PA.Content_1_3 = this.FindResource("T_Average").ToString();
                    Btn_Fan2_PA.Content_1_4 = json.fan[0].usage.avg.ToString();
                    Btn_Fan2_PA.Content_1_5 = this.FindResource("T_Max").ToString();
                    Btn_Fan2_PA.Content_1_6 = json.fan[0].usage.max.ToString();
                    Btn_Fan2_PA.Content_1_7 = this.FindResource("T_Fan2").ToString();
                    Btn_Fan2_PA.Content_1_8 = json.fan[1].usage.avg.ToString();
                    Btn_Fan2_PA.Content_1_9 = json.fan[1].usage.max.ToString();
                    Btn_Fan2.DataContext = Btn_Fan2_PA;

                    Item_Fan1.Visibility = Visibility.Collapsed;
                    Item_Fan2.Visibility = Visibility.Visible;
                    Item_Fan3.Visibility = Visibility.Collapsed;
                    Item_Fan4.Visibility = Visibility.Collapsed;
                }
                else if (fan_count == 3)
                {
                    // Three-fan card: adds the fan 3 triple in slots 1_10 to 1_12.
                    var Btn_Fan3_PA = new PerformanceAnalysis_Type1();
                    Btn_Fan3_PA.Content_1_1 = this.FindResource("T_Fan").ToString();
                    Btn_Fan3_PA.Content_1_2 = this.FindResource("T_Fan1").ToString();
                    Btn_Fan3_PA.Content_1_3 = this.FindResource("T_Average").ToString();
                    Btn_Fan3_PA.Content_1_4 = json.fan[0].usage.avg.ToString();
                    Btn_Fan3_PA.Content_1_5 = this.FindResource("T_Max").ToString();
                    Btn_Fan3_PA.Content_1_6 = json.fan[0].usage.max.ToString();
                    Btn_Fan3_PA.Content_1_7 = this.FindResource("T_Fan2").ToString();
                    Btn_Fan3_PA.Content_1_8 = json.fan[1].usage.avg.ToString();
                    Btn_Fan3_PA.Content_1_9 = json.fan[1].usage.max.ToString();
                    Btn_Fan3_PA.Content_1_10 = this.FindResource("T_Fan3").ToString();
                    Btn_Fan3_PA.Content_1_11 = json.fan[2].usage.avg.ToString();
                    Btn_Fan3_PA.Content_1_12 = json.fan[2].usage.max.ToString();
                    Btn_Fan3.DataContext = Btn_Fan3_PA;

                    Item_Fan1.Visibility = Visibility.Collapsed;
                    Item_Fan2.Visibility = Visibility.Collapsed;
                    Item_Fan3.Visibility = Visibility.Visible;
                    Item_Fan4.Visibility = Visibility.Collapsed;
                }
                else if (fan_count == 4)
                {
                    // Four-fan card: adds the fan 4 triple in slots 1_13 to 1_15; indices 0 to 3
                    // must all exist.
                    var Btn_Fan4_PA = new PerformanceAnalysis_Type1();
                    Btn_Fan4_PA.Content_1_1 = this.FindResource("T_Fan").ToString();
                    Btn_Fan4_PA.Content_1_2 = this.FindResource("T_Fan1").ToString();
                    Btn_Fan4_PA.Content_1_3 = this.FindResource("T_Average").ToString();
                    Btn_Fan4_PA.Content_1_4 = json.fan[0].usage.avg.ToString();
                    Btn_Fan4_PA.Content_1_5 = this.FindResource("T_Max").ToString();
                    Btn_Fan4_PA.Content_1_6 = json.fan[0].usage.max.ToString();
                    Btn_Fan4_PA.Content_1_7 = this.FindResource("T_Fan2").ToString();
                    Btn_Fan4_PA.Content_1_8 = json.fan[1].usage.avg.ToString();
                    Btn_Fan4_PA.Content_1_9 = json.fan[1].usage.max.ToString();
                    Btn_Fan4_PA.Content_1_10 = this.FindResource("T_Fan3").ToString();
                    Btn_Fan4_PA.Content_1_11 = json.fan[2].usage.avg.ToString();
                    Btn_Fan4_PA.Content_1_12 = json.fan[2].usage.max.ToString();
                    Btn_Fan4_PA.Content_1_13 = this.FindResource("T_Fan4").ToString();
                    Btn_Fan4_PA.Content_1_14 = json.fan[3].usage.avg.ToString();
                    Btn_Fan4_PA.Content_1_15 = json.fan[3].usage.max.ToString();
                    Btn_Fan4.DataContext = Btn_Fan4_PA;

                    Item_Fan1.Visibility = Visibility.Collapsed;
                    Item_Fan2.Visibility = Visibility.Collapsed;
                    Item_Fan3.Visibility = Visibility.Collapsed;
                    Item_Fan4.Visibility = Visibility.Visible;
                }

                // The cards above keep their own DataContext, which overrides the value inherited
                // from the control, so setting the ViewModel here does not replace their models.
                this.DataContext = new ViewModel();

                // A recording whose disk_temp is 0 gets the first-disk card and tooltip styles
                // ending in _NT, and Line_6 is hidden. PerfRec_Load later keeps these styles for
                // the first disk.
                if (DataCenter.data_Input.disk_temp == 0)
                {
                    Btn_Disk.Style = this.FindResource("Style_Button_PA_Disk_NT") as Style;
                    ToolTip_Disk1_Button.Style = this.FindResource("Style_Button_ToolTip_Disk_NT") as Style;
                    Line_6.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Btn_Disk.Style = this.FindResource("Style_Button_PA_Disk") as Style;
                    ToolTip_Disk1_Button.Style = this.FindResource("Style_Button_ToolTip_Disk") as Style;
                    Line_6.Visibility = Visibility.Visible;
                }

                // Each of these shapes needs a Fill brush that can be changed here. A null or
                // frozen brush throws, and the catch then records the load as failed.
                Line_2.Fill.Opacity = 0.2;
                Line_4.Fill.Opacity = 0.2;

                Line_6.Fill.Opacity = 0.2;
                Line_8.Fill.Opacity = 0.2;

                Line_10.Fill.Opacity = 0.2;
                Line_10_3.Fill.Opacity = 0.2;
                Line_10_4.Fill.Opacity = 0.2;

                Line_12.Fill.Opacity = 0.2;
                Line_12_3.Fill.Opacity = 0.2;
                Line_12_4.Fill.Opacity = 0.2;
                Line_14.Fill.Opacity = 0.2;

                // Tiled image brush: each tile is 40 by 20 units in absolute coordinates, repeated
                // across Line_15 at 40 percent opacity.
                var TransparentBackground = new ImageBrush();
                TransparentBackground.ImageSource = new BitmapImage(new Uri("pack://application:,,,/UC_Analysis;Component/Images/performance_analysis_TEST.PNG", UriKind.Absolute));
                TransparentBackground.Viewport = new Rect(0, 0, 40, 20);
                TransparentBackground.ViewportUnits = BrushMappingMode.Absolute;
                TransparentBackground.TileMode = TileMode.Tile;
                TransparentBackground.Opacity = 0.4;
                Line_15.Fill = TransparentBackground;

                // Fan section height and disk speed label offsets by fan count: 4 fans give 436
                // and a top margin of 548 (99 + 449); 3 fans give 338 and leave the margins as
                // they are; 1, 2 or more than 4 give 250 and margin 362; 0 gives height 0 and
                // margin 112.
                fan_height = 0;
                int perf_height = 0;
                if (fan_count == 4)
                {
                    fan_height = 436;
                    Disk1_Speed.Margin = new Thickness(Disk1_Speed.Margin.Left, 99 + 449, Disk1_Speed.Margin.Right, Disk1_Speed.Margin.Bottom);
                    Disk2_Speed.Margin = new Thickness(Disk2_Speed.Margin.Left, 99 + 449, Disk2_Speed.Margin.Right, Disk2_Speed.Margin.Bottom);
                    Disk3_Speed.Margin = new Thickness(Disk3_Speed.Margin.Left, 99 + 449, Disk3_Speed.Margin.Right, Disk3_Speed.Margin.Bottom);
                    Disk4_Speed.Margin = new Thickness(Disk4_Speed.Margin.Left, 99 + 449, Disk4_Speed.Margin.Right, Disk4_Speed.Margin.Bottom);
                }
                else if (fan_count == 3)
                {
                    fan_height = 338;
                }
                else if (fan_count > 0)
                {
                    fan_height = 250;
                    Disk1_Speed.Margin = new Thickness(Disk1_Speed.Margin.Left, 362, Disk1_Speed.Margin.Right, Disk1_Speed.Margin.Bottom);
                    Disk2_Speed.Margin = new Thickness(Disk2_Speed.Margin.Left, 362, Disk2_Speed.Margin.Right, Disk2_Speed.Margin.Bottom);
                    Disk3_Speed.Margin = new Thickness(Disk3_Speed.Margin.Left, 362, Disk3_Speed.Margin.Right, Disk3_Speed.Margin.Bottom);
                    Disk4_Speed.Margin = new Thickness(Disk4_Speed.Margin.Left, 362, Disk4_Speed.Margin.Right, Disk4_Speed.Margin.Bottom);
                }
                else if (fan_count == 0)
                {
                    Disk1_Speed.Margin = new Thickness(Disk1_Speed.Margin.Left, 112, Disk1_Speed.Margin.Right, Disk1_Speed.Margin.Bottom);
                    Disk2_Speed.Margin = new Thickness(Disk2_Speed.Margin.Left, 112, Disk2_Speed.Margin.Right, Disk2_Speed.Margin.Bottom);
                    Disk3_Speed.Margin = new Thickness(Disk3_Speed.Margin.Left, 112, Disk3_Speed.Margin.Right, Disk3_Speed.Margin.Bottom);
                    Disk4_Speed.Margin = new Thickness(Disk4_Speed.Margin.Left, 112, Disk4_Speed.Margin.Right, Disk4_Speed.Margin.Bottom);
                }

                // Item Disk
                if (disk_count == 4)
                {
                    // perf_height equals the disk button height set earlier. Disk cards start 25
                    // below the fan section and their charts 54 below that. Example: 2 fans and 3
                    // disks give fan_height 250, cards at 275, charts at 329 and perf_height 800.
                    perf_height = 250 + 25 + 250 + 25 + 250 + 25 + 250;
                    Canvas.SetTop(Btn_Disk, fan_height + 25);
                    Canvas.SetTop(Btn_Disk_bg, fan_height + 25);
                    Canvas.SetTop(Btn_Disk2, fan_height + 25);
                    Canvas.SetTop(Btn_Disk3, fan_height + 25);
                    Canvas.SetTop(Btn_Disk4, fan_height + 25);
                    Canvas.SetTop(Chart_3, fan_height + 25 + 54);
                    Canvas.SetTop(Chart_4, fan_height + 25 + 54);
                    Canvas.SetTop(Chart_4_3, fan_height + 25 + 54);
                    Canvas.SetTop(Chart_4_4, fan_height + 25 + 54);
                }
                else if (disk_count == 3)
                {
                    perf_height = 250 + 25 + 250 + 25 + 250;
                    Canvas.SetTop(Btn_Disk, fan_height + 25);
                    Canvas.SetTop(Btn_Disk_bg, fan_height + 25);
                    Canvas.SetTop(Btn_Disk2, fan_height + 25);
                    Canvas.SetTop(Btn_Disk3, fan_height + 25);
                    Canvas.SetTop(Chart_3, fan_height + 25 + 54);
                    Canvas.SetTop(Chart_4, fan_height + 25 + 54);
                    Canvas.SetTop(Chart_4_3, fan_height + 25 + 54);
                }
                else if (disk_count == 2)
                {
                    perf_height = 250 + 25 + 250;
                    Canvas.SetTop(Btn_Disk, fan_height + 25);
                    Canvas.SetTop(Btn_Disk_bg, fan_height + 25);
                    Canvas.SetTop(Btn_Disk2, fan_height + 25);
                    Canvas.SetTop(Chart_3, fan_height + 25 + 54);
                    Canvas.SetTop(Chart_4, fan_height + 25 + 54);
                }
                else
                {
                    perf_height = 250;
                    Canvas.SetTop(Btn_Disk, fan_height + 25);
                    Canvas.SetTop(Btn_Disk_bg, fan_height + 25);
                    Canvas.SetTop(Chart_3, fan_height + 25 + 54);
                }               



                if (dGPU_exist == 1)
                {
                    // The GPU card sits 50 below the disk cards and the fan section, and its chart
                    // sits 50 below the card. Total height is a fixed 550, plus disks, fans and
                    // gaps, plus 275 for the GPU card and its gap. Example: one disk, no fans and
                    // a GPU give card top 300, chart top 350 and total 1165; the same without a
                    // GPU gives 890.
                    Canvas.SetTop(Btn_GPU, perf_height + fan_height + 25 + 25);
                    Canvas.SetTop(Chart5, perf_height + fan_height + 25 + 25 + 25 + 25);
                    Total_Height.Height = 550 + perf_height + 25 + fan_height + 25 + 250 + 25 + 40;
                }
                else
                { 
                    Total_Height.Height = 550 + perf_height + 25 + fan_height + 25 + 40;
                }

                

                // Samples are 0.5 x-units apart, so the axis spans (count - 1) * 0.5. Example:
                // count 121 gives time2 60 and a label step of ceiling(60 / 10) = 6, which is
                // about ten labels per axis.
                int timeStep = 0;
                double time2 = (DataCenter.data_Input.count - 1) * 0.5;

                timeStep = Convert.ToInt32(Math.Ceiling(time2 / 10));

                Time_Step.Step = timeStep;
                Time_Step_2.Step = timeStep;
                Time_Step_3.Step = timeStep;
                Time_Step_4.Step = timeStep;
                Time_Step_4_3.Step = timeStep;
                Time_Step_4_4.Step = timeStep;
                Time_Step_5.Step = timeStep;
                Time_Step_6.Step = timeStep;
                Time_Step_7.Step = timeStep;
                Time_Step_8.Step = timeStep;

                // Each axis shows four ticks at one to four times its scale; scale_page 25 labels
                // 25, 50, 75 and 100. Each disk has its own scale field.
                ram_page_1.Text = (DataCenter.data_Input.scale_page * 1).ToString();
                ram_page_2.Text = (DataCenter.data_Input.scale_page * 2).ToString();
                ram_page_3.Text = (DataCenter.data_Input.scale_page * 3).ToString();
                ram_page_4.Text = (DataCenter.data_Input.scale_page * 4).ToString();

                disk_speed_1.Text = (DataCenter.data_Input.scale_disk * 1).ToString();
                disk_speed_2.Text = (DataCenter.data_Input.scale_disk * 2).ToString();
                disk_speed_3.Text = (DataCenter.data_Input.scale_disk * 3).ToString();
                disk_speed_4.Text = (DataCenter.data_Input.scale_disk * 4).ToString();

                disk_speed_5.Text = (DataCenter.data_Input.scale_disk2 * 1).ToString();
                disk_speed_6.Text = (DataCenter.data_Input.scale_disk2 * 2).ToString();
                disk_speed_7.Text = (DataCenter.data_Input.scale_disk2 * 3).ToString();
                disk_speed_8.Text = (DataCenter.data_Input.scale_disk2 * 4).ToString();

                disk_speed_9.Text = (DataCenter.data_Input.scale_disk3 * 1).ToString();
                disk_speed_10.Text = (DataCenter.data_Input.scale_disk3 * 2).ToString();
                disk_speed_11.Text = (DataCenter.data_Input.scale_disk3 * 3).ToString();
                disk_speed_12.Text = (DataCenter.data_Input.scale_disk3 * 4).ToString();

                disk_speed_13.Text = (DataCenter.data_Input.scale_disk4 * 1).ToString();
                disk_speed_14.Text = (DataCenter.data_Input.scale_disk4 * 2).ToString();
                disk_speed_15.Text = (DataCenter.data_Input.scale_disk4 * 3).ToString();
                disk_speed_16.Text = (DataCenter.data_Input.scale_disk4 * 4).ToString();

                // Every one of the eleven charts, hidden or not, ends its x axis at time2. The
                // same pointer x therefore maps to the same sample index on every chart, which
                // Sync_Display relies on.
                CPU_end_value.Value = time2;
                RAM_end_value.Value = time2;
                Disk1_end_value.Value = time2;
                Disk2_end_value.Value = time2;
                Disk3_end_value.Value = time2;
                Disk4_end_value.Value = time2;
                GPU_end_value.Value = time2;
                Fan1_end_value.Value = time2;
                Fan2_end_value.Value = time2;
                Fan3_end_value.Value = time2;
                Fan4_end_value.Value = time2;

                // Reached only when every step above succeeded.
                file_status = 1;
            }
            catch (Exception)
            {
                // Whatever was set before the failing step stays on screen; only file_status
                // reports the failure.
                file_status = 2;
            }
        }

        /// <summary>
        /// Mouse move over the CPU chart. The pixel position is converted to chart values and x
        /// times two becomes the sample index: x 12.3 gives choose 24.6, select 25 and select_2
        /// 24.6. sync 0 updates only the CPU tooltip, sync 1 updates all tooltips, and other sync
        /// values do nothing. Any exception, such as an index past the data when the pointer is
        /// beyond the last sample, is swallowed and the tooltip stays as it was.
        /// </summary>
        private void ChartMouseMove(object sender, MouseEventArgs e)
        {
            try
            { 
            Point point = Extentions.ConvertToChartValues(Chart, e.GetPosition(Chart));
            choose = point.X * 2;
            select = Convert.ToInt16(choose);
            select_2 =System.Math.Round(choose, 2);

            if (DataCenter.data_Input.sync == 0)
            {
                CPU_ToolTip_Set();
                // ActualWidth is the width from the last layout pass, so a tooltip whose text was
                // just changed by the setter is placed using its previous width.
                Left_Position(select_2, ToolTip_CPU_Button.ActualWidth);
                CPU_ToolTip_Display();
            }
            else if (DataCenter.data_Input.sync == 1)
            {
                Sync_Display(select_2);
            }
           
            }
            catch { }
        }
        /// <summary>
        /// Leaving the chart hides the tooltips only when the pointer did not move onto the CPU
        /// marker or the CPU tooltip. Not_Display then hides all tooltips, not just the CPU one.
        /// </summary>
        private void CPUMouseLeave(object sender, MouseEventArgs e)
        {
            if (CPU_Sync.IsMouseOver==false && ToolTip_CPU_Button.IsMouseOver == false)
                Not_Display();
        }
        /// <summary>
        /// Builds the CPU tooltip model for the sample in select, skipping the work when that index
        /// is already shown. Slot 1_1 is usage, 1_2 temperature, shown as stored when
        /// Degree_Temperature is 0 and doubled for any other value, and 1_3 the Top5 list.
        /// </summary>
        private void CPU_ToolTip_Set()
        {
            if (CPU_origin != select)
            {
                CPU_origin = select;
                // Collapsed while the model is replaced; CPU_ToolTip_Display makes it visible
                // again.
                ToolTip_CPU.Visibility = Visibility.Collapsed;

                var CPU_ToolTip = new PerformanceAnalysis_Type1();
                CPU_ToolTip.Content_1_1 = DataCenter.data_Input.CPU_Data[select].usage.ToString();
                
                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                    CPU_ToolTip.Content_1_2 = DataCenter.data_Input.CPU_Data[select].temp.ToString();
                else
                {
                    CPU_ToolTip.Content_1_2 = (DataCenter.data_Input.CPU_Data[select].temp * 2).ToString();
                }

                // Non-empty Top5 entries are joined, each prefixed by a bullet and separated by
                // newlines. When entry 0 is empty the null slot concatenates as empty, so ["",
                // "a", "", "b", ""] gives "\n●   a\n●   b". Top5 needs at least five entries, or
                // the lookup throws into the handler's catch.
                if (DataCenter.data_Input.CPU_Data[select].Top5[0] != "")
                {
                    CPU_ToolTip.Content_1_3 = "●   " + DataCenter.data_Input.CPU_Data[select].Top5[0];
                }
                if (DataCenter.data_Input.CPU_Data[select].Top5[1] != "")
                {
                    CPU_ToolTip.Content_1_3 = CPU_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.CPU_Data[select].Top5[1];
                }
                if (DataCenter.data_Input.CPU_Data[select].Top5[2] != "")
                {
                    CPU_ToolTip.Content_1_3 = CPU_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.CPU_Data[select].Top5[2];
                }
                if (DataCenter.data_Input.CPU_Data[select].Top5[3] != "")
                {
                    CPU_ToolTip.Content_1_3 = CPU_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.CPU_Data[select].Top5[3];
                }
                if (DataCenter.data_Input.CPU_Data[select].Top5[4] != "")
                {
                    CPU_ToolTip.Content_1_3 = CPU_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.CPU_Data[select].Top5[4];
                }

                // Assigning a new model as DataContext is what refreshes the bound tooltip text.
                ToolTip_CPU_Button.DataContext = CPU_ToolTip;
            }
        }
        /// <summary>
        /// Places the CPU tooltip at a fixed top of -476 and both tooltip and marker at the x
        /// values from the last Left_Position call, so Left_Position must run first.
        /// </summary>
        private void CPU_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_CPU_Button, -476);
            Canvas.SetLeft(ToolTip_CPU_Button, left);
            Canvas.SetLeft(CPU_Sync, Sync_left);
            CPU_Sync.Visibility = Visibility.Visible;
            ToolTip_CPU.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Same flow as the CPU handler, for the RAM chart (Chart_2) and the RAM tooltip.
        /// </summary>
        private void ChartMouseMove_2(object sender, MouseEventArgs e)
        {
            try
            { 
            Point point = Extentions.ConvertToChartValues(Chart_2, e.GetPosition(Chart_2));
            choose = point.X * 2;
            select = Convert.ToInt16(choose);
            select_2 = System.Math.Round(choose, 2);

            if (DataCenter.data_Input.sync == 0)
            {
                RAM_ToolTip_Set();
                Left_Position(select_2, ToolTip_RAM_Button.ActualWidth);
                RAM_ToolTip_Display();
            }
            else if (DataCenter.data_Input.sync == 1)
            {
                Sync_Display(select_2);
            }
            }
            catch { }
        }
        /// <summary>
        /// Same rule as CPUMouseLeave, for the RAM marker and tooltip.
        /// </summary>
        private void RAMMouseLeave(object sender, MouseEventArgs e)
        {
            if (RAM_Sync.IsMouseOver == false && ToolTip_RAM_Button.IsMouseOver == false)
                Not_Display();
        }
        /// <summary>
        /// RAM tooltip: usage in 1_1, page value in 1_2 shown as stored, and the Top5 list in 1_3
        /// built the same way as for CPU. Unlike the CPU setter, it does not collapse the tooltip
        /// while rebuilding.
        /// </summary>
        private void RAM_ToolTip_Set()
        {
            if (RAM_origin != select)
            {
                RAM_origin = select;

                var RAM_ToolTip = new PerformanceAnalysis_Type1();
                RAM_ToolTip.Content_1_1 = DataCenter.data_Input.RAM_Data[RAM_origin].usage.ToString();
                RAM_ToolTip.Content_1_2 = DataCenter.data_Input.RAM_Data[RAM_origin].page.ToString();

                if (DataCenter.data_Input.RAM_Data[RAM_origin].Top5[0] != "")
                {
                    RAM_ToolTip.Content_1_3 = "●   " + DataCenter.data_Input.RAM_Data[RAM_origin].Top5[0];
                }
                if (DataCenter.data_Input.RAM_Data[RAM_origin].Top5[1] != "")
                {
                    RAM_ToolTip.Content_1_3 = RAM_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.RAM_Data[RAM_origin].Top5[1];
                }
                if (DataCenter.data_Input.RAM_Data[RAM_origin].Top5[2] != "")
                {
                    RAM_ToolTip.Content_1_3 = RAM_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.RAM_Data[RAM_origin].Top5[2];
                }
                if (DataCenter.data_Input.RAM_Data[RAM_origin].Top5[3] != "")
                {
                    RAM_ToolTip.Content_1_3 = RAM_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.RAM_Data[RAM_origin].Top5[3];
                }
                if (DataCenter.data_Input.RAM_Data[RAM_origin].Top5[4] != "")
                {
                    RAM_ToolTip.Content_1_3 = RAM_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.RAM_Data[RAM_origin].Top5[4];
                }

                ToolTip_RAM_Button.DataContext = RAM_ToolTip;
            }
        }
        /// <summary>
        /// RAM tooltip sits at a fixed top of -201; the x values come from Left_Position.
        /// </summary>
        private void RAM_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_RAM_Button, -201);
            Canvas.SetLeft(ToolTip_RAM_Button, left);
            Canvas.SetLeft(RAM_Sync, Sync_left);
            RAM_Sync.Visibility = Visibility.Visible;
            ToolTip_RAM.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hover handler for Chart_6, which goes with the one-fan layout; it drives the Fan1
        /// tooltip.
        /// </summary>
        private void ChartMouseMove_6(object sender, MouseEventArgs e)
        {
            try
            { 
            Point point = Extentions.ConvertToChartValues(Chart_6, e.GetPosition(Chart_6));
            choose = point.X * 2;
            select = Convert.ToInt16(choose);
            select_2 = System.Math.Round(choose, 2);

            if (DataCenter.data_Input.sync == 0)
            {
                Fan1_ToolTip_Set();
                Left_Position(select_2, ToolTip_Fan1_Button.ActualWidth);
                Fan1_ToolTip_Display();
            }
            else if (DataCenter.data_Input.sync == 1)
            {
                Sync_Display(select_2);
            }
            }
            catch { }
        }
        private void Fan1MouseLeave(object sender, MouseEventArgs e)
        {
            if (Fan1_Sync.IsMouseOver == false && ToolTip_Fan1_Button.IsMouseOver == false)
                Not_Display();
        }
        /// <summary>
        /// One-fan tooltip: the localized fan name and speed1 for the current sample.
        /// </summary>
        private void Fan1_ToolTip_Set()
        {
            if (Fan1_origin != select)
            {
                Fan1_origin = select;

                var Fan1_ToolTip = new PerformanceAnalysis_Type1();
                Fan1_ToolTip.Content_1_1 = this.FindResource("T_Fan1").ToString();
                Fan1_ToolTip.Content_1_2 = DataCenter.data_Input.Fan_Data[Fan1_origin].speed1.ToString();

                ToolTip_Fan1_Button.DataContext = Fan1_ToolTip;
            }
        }
        /// <summary>
        /// Fan tooltips use fixed tops (74 for one or two fans, 126 for three or four) with no
        /// fan_height offset, because the fan section is placed above the disks.
        /// </summary>
        private void Fan1_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_Fan1_Button, 74);
            Canvas.SetLeft(ToolTip_Fan1_Button, left);
            Canvas.SetLeft(Fan1_Sync, Sync_left);
            Fan1_Sync.Visibility = Visibility.Visible;
            ToolTip_Fan1.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hover handler for Chart_7, which goes with the two-fan layout.
        /// </summary>
        private void ChartMouseMove_7(object sender, MouseEventArgs e)
        {
            try
            { 
            Point point = Extentions.ConvertToChartValues(Chart_7, e.GetPosition(Chart_7));
            choose = point.X * 2;
            select = Convert.ToInt16(choose);
            select_2 = System.Math.Round(choose, 2);

            if (DataCenter.data_Input.sync == 0)
            {
                Fan2_ToolTip_Set();
                Left_Position(select_2, ToolTip_Fan2_Button.ActualWidth);
                Fan2_ToolTip_Display();
            }
            else if (DataCenter.data_Input.sync == 1)
            {
                Sync_Display(select_2);
            }
            }
            catch { }
        }
        private void Fan2MouseLeave(object sender, MouseEventArgs e)
        {
            if (Fan2_Sync.IsMouseOver == false && ToolTip_Fan2_Button.IsMouseOver == false)
                Not_Display();
        }
        /// <summary>
        /// Two-fan tooltip: name and speed pairs for fans 1 and 2 from the same Fan_Data sample.
        /// </summary>
        private void Fan2_ToolTip_Set()
        {
            if (Fan2_origin != select)
            {
                Fan2_origin = select;

                var Fan2_ToolTip = new PerformanceAnalysis_Type1();
                Fan2_ToolTip.Content_1_1= this.FindResource("T_Fan1").ToString();
                Fan2_ToolTip.Content_1_2 = DataCenter.data_Input.Fan_Data[Fan2_origin].speed1.ToString();
                Fan2_ToolTip.Content_1_3 = this.FindResource("T_Fan2").ToString();
                Fan2_ToolTip.Content_1_4 = DataCenter.data_Input.Fan_Data[Fan2_origin].speed2.ToString();

                ToolTip_Fan2_Button.DataContext = Fan2_ToolTip;
            }
        }
        private void Fan2_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_Fan2_Button, 74);
            Canvas.SetLeft(ToolTip_Fan2_Button, left);
            Canvas.SetLeft(Fan2_Sync, Sync_left);
            Fan2_Sync.Visibility = Visibility.Visible;
            ToolTip_Fan2.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hover handler for Chart_8, which goes with the three-fan layout.
        /// </summary>
        private void ChartMouseMove_8(object sender, MouseEventArgs e)
        {
            try
            { 
            Point point = Extentions.ConvertToChartValues(Chart_8, e.GetPosition(Chart_8));
            choose = point.X * 2;
            select = Convert.ToInt16(choose);
            select_2 = System.Math.Round(choose, 2);

            if (DataCenter.data_Input.sync == 0)
            {
                Fan3_ToolTip_Set();
                Left_Position(select_2, ToolTip_Fan3_Button.ActualWidth);
                Fan3_ToolTip_Display();
            }
            else if (DataCenter.data_Input.sync == 1)
            {
                Sync_Display(select_2);
            }
            }
            catch { }
        }
        private void Fan3MouseLeave(object sender, MouseEventArgs e)
        {
            if (Fan3_Sync.IsMouseOver == false && ToolTip_Fan3_Button.IsMouseOver == false)
                Not_Display();
        }
        /// <summary>
        /// Three-fan tooltip: speeds 1 to 3 with their names in slots 1_1 to 1_6.
        /// </summary>
        private void Fan3_ToolTip_Set()
        {
            if (Fan3_origin != select)
            {
                Fan3_origin = select;

                var Fan3_ToolTip = new PerformanceAnalysis_Type1();
                Fan3_ToolTip.Content_1_1 = this.FindResource("T_Fan1").ToString();
                Fan3_ToolTip.Content_1_2 = DataCenter.data_Input.Fan_Data[Fan3_origin].speed1.ToString();
                Fan3_ToolTip.Content_1_3 = this.FindResource("T_Fan2").ToString();
                Fan3_ToolTip.Content_1_4 = DataCenter.data_Input.Fan_Data[Fan3_origin].speed2.ToString();
                Fan3_ToolTip.Content_1_5 = this.FindResource("T_Fan3").ToString();
                Fan3_ToolTip.Content_1_6 = DataCenter.data_Input.Fan_Data[Fan3_origin].speed3.ToString();

                ToolTip_Fan3_Button.DataContext = Fan3_ToolTip;
            }
        }
        private void Fan3_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_Fan3_Button, 126);
            Canvas.SetLeft(ToolTip_Fan3_Button, left);
            Canvas.SetLeft(Fan3_Sync, Sync_left);
            Fan3_Sync.Visibility = Visibility.Visible;
            ToolTip_Fan3.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hover handler for Chart_9, which goes with the four-fan layout.
        /// </summary>
        private void ChartMouseMove_9(object sender, MouseEventArgs e)
        {
            try
            { 
            Point point = Extentions.ConvertToChartValues(Chart_9, e.GetPosition(Chart_9));
            choose = point.X * 2;
            select = Convert.ToInt16(choose);
            select_2 = System.Math.Round(choose, 2);

            if (DataCenter.data_Input.sync == 0)
            {
                Fan4_ToolTip_Set();
                Left_Position(select_2, ToolTip_Fan4_Button.ActualWidth);
                Fan4_ToolTip_Display();
            }
            else if (DataCenter.data_Input.sync == 1)
            {
                Sync_Display(select_2);
            }
            }
            catch { }
        }
        private void Fan4MouseLeave(object sender, MouseEventArgs e)
        {
            if (Fan4_Sync.IsMouseOver == false && ToolTip_Fan4_Button.IsMouseOver == false)
                Not_Display();
        }
        /// <summary>
        /// Four-fan tooltip: speeds 1 to 4 with their names in slots 1_1 to 1_8.
        /// </summary>
        private void Fan4_ToolTip_Set()
        {
            if (Fan4_origin != select)
            {
                Fan4_origin = select;

                var Fan4_ToolTip = new PerformanceAnalysis_Type1();
                Fan4_ToolTip.Content_1_1 = this.FindResource("T_Fan1").ToString();
                Fan4_ToolTip.Content_1_2 = DataCenter.data_Input.Fan_Data[Fan4_origin].speed1.ToString();
                Fan4_ToolTip.Content_1_3 = this.FindResource("T_Fan2").ToString();
                Fan4_ToolTip.Content_1_4 = DataCenter.data_Input.Fan_Data[Fan4_origin].speed2.ToString();
                Fan4_ToolTip.Content_1_5 = this.FindResource("T_Fan3").ToString();
                Fan4_ToolTip.Content_1_6 = DataCenter.data_Input.Fan_Data[Fan4_origin].speed3.ToString();
                Fan4_ToolTip.Content_1_7 = this.FindResource("T_Fan4").ToString();
                Fan4_ToolTip.Content_1_8 = DataCenter.data_Input.Fan_Data[Fan4_origin].speed4.ToString();


                ToolTip_Fan4_Button.DataContext = Fan4_ToolTip;
            }
        }
        private void Fan4_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_Fan4_Button, 126);
            Canvas.SetLeft(ToolTip_Fan4_Button, left);
            Canvas.SetLeft(Fan4_Sync, Sync_left);
            Fan4_Sync.Visibility = Visibility.Visible;
            ToolTip_Fan4.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hover handler for the first disk's chart (Chart_3).
        /// </summary>
        private void ChartMouseMove_3(object sender, MouseEventArgs e)
        {
            try
            { 
            Point point = Extentions.ConvertToChartValues(Chart_3, e.GetPosition(Chart_3));
            choose = point.X * 2;
            select = Convert.ToInt16(choose);
            select_2 = System.Math.Round(choose, 2);

            if (DataCenter.data_Input.sync == 0)
            {
                Disk1_ToolTip_Set();
                Left_Position(select_2, ToolTip_Disk1_Button.ActualWidth);
                Disk1_ToolTip_Display();
            }
            else if (DataCenter.data_Input.sync == 1)
            {
                Sync_Display(select_2);
            }
            }
            catch { }
        }
        private void DiskMouseLeave(object sender, MouseEventArgs e)
        {
            if (Disk1_Sync.IsMouseOver == false && ToolTip_Disk1_Button.IsMouseOver == false)
                Not_Display();
        }
        /// <summary>
        /// First-disk tooltip: usage capped at 100 in 1_1, temperature in 1_2 (doubled when
        /// Degree_Temperature is not 0), read and write in 1_4 and 1_5, and Top5 in 1_3. All four
        /// disk tooltips read one Disk_Data entry per sample: suffixed fields (usage2, temp2 and so
        /// on) hold the other disks, and the Top5 list is shared.
        /// </summary>
        private void Disk1_ToolTip_Set()
        {
            if (Disk1_origin != select)
            {
                Disk1_origin = select;

                var Disk1_ToolTip = new PerformanceAnalysis_Type1();

                if (DataCenter.data_Input.Disk_Data[select].usage > 100)
                    Disk1_ToolTip.Content_1_1 = "100";
                else
                    Disk1_ToolTip.Content_1_1 = DataCenter.data_Input.Disk_Data[select].usage.ToString();


                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                    Disk1_ToolTip.Content_1_2 = DataCenter.data_Input.Disk_Data[select].temp.ToString();
                else
                {
                    Disk1_ToolTip.Content_1_2 = (DataCenter.data_Input.Disk_Data[select].temp * 2).ToString();
                }
                Disk1_ToolTip.Content_1_4 = DataCenter.data_Input.Disk_Data[select].read.ToString();
                Disk1_ToolTip.Content_1_5 = DataCenter.data_Input.Disk_Data[select].write.ToString();

                if (DataCenter.data_Input.Disk_Data[select].Top5[0] != "")
                {
                    Disk1_ToolTip.Content_1_3 = "●   " + DataCenter.data_Input.Disk_Data[select].Top5[0];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[1] != "")
                {
                    Disk1_ToolTip.Content_1_3 = Disk1_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[1];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[2] != "")
                {
                    Disk1_ToolTip.Content_1_3 = Disk1_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[2];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[3] != "")
                {
                    Disk1_ToolTip.Content_1_3 = Disk1_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[3];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[4] != "")
                {
                    Disk1_ToolTip.Content_1_3 = Disk1_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[4];
                }

                ToolTip_Disk1_Button.DataContext = Disk1_ToolTip;
            }
        }
        /// <summary>
        /// Tooltip and marker share the top 74 + fan_height + 25, which is 74 below the top of the
        /// disk cards; with fan_height 250 that is 349.
        /// </summary>
        private void Disk1_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_Disk1_Button, 74 + fan_height + 25);
            Canvas.SetLeft(ToolTip_Disk1_Button, left);
            Canvas.SetLeft(Disk1_Sync, Sync_left);
            Canvas.SetTop(Disk1_Sync, 74 + fan_height+25);
            Disk1_Sync.Visibility = Visibility.Visible;
            ToolTip_Disk1.Visibility = Visibility.Visible;
        }

        private void ChartMouseMove_4(object sender, MouseEventArgs e)
        {
            try
            { 
            Point point = Extentions.ConvertToChartValues(Chart_4, e.GetPosition(Chart_4));
            choose = point.X * 2;
            select = Convert.ToInt16(choose);
            select_2 = System.Math.Round(choose, 2);

            if (DataCenter.data_Input.sync == 0)
            {
                Disk2_ToolTip_Set();
                Left_Position(select_2, ToolTip_Disk2_Button.ActualWidth);
                Disk2_ToolTip_Display();
            }
            else if (DataCenter.data_Input.sync == 1)
            {
                Sync_Display(select_2);
            }
            }
            catch { }
        }
        /// <summary>
        /// Same rule as DiskMouseLeave, for the second disk's marker and tooltip.
        /// </summary>
        private void DiskMouseLeave2(object sender, MouseEventArgs e)
        {
            if (Disk2_Sync.IsMouseOver == false  && ToolTip_Disk2_Button.IsMouseOver == false)
                Not_Display();
        }
        /// <summary>
        /// Second-disk tooltip built from the usage2, temp2, read2 and write2 fields of the same
        /// sample, with the same cap and temperature rule as the first disk.
        /// </summary>
        private void Disk2_ToolTip_Set()
        {
            if (Disk2_origin != select)
            {
                Disk2_origin = select;

                var Disk2_ToolTip = new PerformanceAnalysis_Type1();


                if (DataCenter.data_Input.Disk_Data[select].usage2 > 100)
                    Disk2_ToolTip.Content_1_1 = "100";
                else
                    Disk2_ToolTip.Content_1_1 = DataCenter.data_Input.Disk_Data[select].usage2.ToString();

                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                    Disk2_ToolTip.Content_1_2 = DataCenter.data_Input.Disk_Data[select].temp2.ToString();
                else
                {
                    Disk2_ToolTip.Content_1_2 = (DataCenter.data_Input.Disk_Data[select].temp2 * 2).ToString();
                }
                Disk2_ToolTip.Content_1_4 = DataCenter.data_Input.Disk_Data[select].read2.ToString();
                Disk2_ToolTip.Content_1_5 = DataCenter.data_Input.Disk_Data[select].write2.ToString();

                if (DataCenter.data_Input.Disk_Data[select].Top5[0] != "")
                {
                    Disk2_ToolTip.Content_1_3 = "●   " + DataCenter.data_Input.Disk_Data[select].Top5[0];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[1] != "")
                {
                    Disk2_ToolTip.Content_1_3 = Disk2_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[1];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[2] != "")
                {
                    Disk2_ToolTip.Content_1_3 = Disk2_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[2];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[3] != "")
                {
                    Disk2_ToolTip.Content_1_3 = Disk2_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[3];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[4] != "")
                {
                    Disk2_ToolTip.Content_1_3 = Disk2_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[4];
                }

                ToolTip_Disk2_Button.DataContext = Disk2_ToolTip;
            }
        }
        /// <summary>
        /// Each further disk tooltip sits 275 lower (one 250 card plus a 25 gap): 349, 624 and 899,
        /// plus fan_height + 25. The markers of all disks keep the first disk's top.
        /// </summary>
        private void Disk2_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_Disk2_Button, 349 + fan_height + 25);
            Canvas.SetLeft(ToolTip_Disk2_Button, left);
            Canvas.SetLeft(Disk2_Sync, Sync_left);
            Canvas.SetTop(Disk2_Sync, 74 + fan_height + 25);
            Disk2_Sync.Visibility = Visibility.Visible;
            ToolTip_Disk2.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hover handler for the third disk's chart (Chart_4_3).
        /// </summary>
        private void ChartMouseMove_4_3(object sender, MouseEventArgs e)
        {
            try
            {
                Point point = Extentions.ConvertToChartValues(Chart_4_3, e.GetPosition(Chart_4_3));
            choose = point.X * 2;
            select = Convert.ToInt16(choose);
            select_2 = System.Math.Round(choose, 2);

            if (DataCenter.data_Input.sync == 0)
            {
                Disk3_ToolTip_Set();
                Left_Position(select_2, ToolTip_Disk3_Button.ActualWidth);
                Disk3_ToolTip_Display();
            }
            else if (DataCenter.data_Input.sync == 1)
            {
                Sync_Display(select_2);
            }
            }
            catch { }
        }
        private void DiskMouseLeave3(object sender, MouseEventArgs e)
        {
            if (Disk3_Sync.IsMouseOver == false && ToolTip_Disk3_Button.IsMouseOver == false)
                Not_Display();
        }
        /// <summary>
        /// Third-disk tooltip built from the usage3, temp3, read3 and write3 fields.
        /// </summary>
        private void Disk3_ToolTip_Set()
        {
            if (Disk3_origin != select)
            {
                Disk3_origin = select;

                var Disk3_ToolTip = new PerformanceAnalysis_Type1();

                if (DataCenter.data_Input.Disk_Data[select].usage3 > 100)
                    Disk3_ToolTip.Content_1_1 = "100";
                else
                    Disk3_ToolTip.Content_1_1 = DataCenter.data_Input.Disk_Data[select].usage3.ToString();

                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                    Disk3_ToolTip.Content_1_2 = DataCenter.data_Input.Disk_Data[select].temp3.ToString();
                else
                {
                    Disk3_ToolTip.Content_1_2 = (DataCenter.data_Input.Disk_Data[select].temp3 * 2).ToString();
                }
                Disk3_ToolTip.Content_1_4 = DataCenter.data_Input.Disk_Data[select].read3.ToString();
                Disk3_ToolTip.Content_1_5 = DataCenter.data_Input.Disk_Data[select].write3.ToString();

                if (DataCenter.data_Input.Disk_Data[select].Top5[0] != "")
                {
                    Disk3_ToolTip.Content_1_3 = "●   " + DataCenter.data_Input.Disk_Data[select].Top5[0];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[1] != "")
                {
                    Disk3_ToolTip.Content_1_3 = Disk3_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[1];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[2] !="")
                {
                    Disk3_ToolTip.Content_1_3 = Disk3_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[2];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[3] != "")
                {
                    Disk3_ToolTip.Content_1_3 = Disk3_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[3];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[4] != "")
                {
                    Disk3_ToolTip.Content_1_3 = Disk3_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[4];
                }

                ToolTip_Disk3_Button.DataContext = Disk3_ToolTip;
            }
        }
        private void Disk3_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_Disk3_Button, 624 + fan_height + 25);
            Canvas.SetLeft(ToolTip_Disk3_Button, left);
            Canvas.SetLeft(Disk3_Sync, Sync_left);
            Canvas.SetTop(Disk3_Sync, 74 + fan_height + 25);
            Disk3_Sync.Visibility = Visibility.Visible;
            ToolTip_Disk3.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hover handler for the fourth disk's chart (Chart_4_4).
        /// </summary>
        private void ChartMouseMove_4_4(object sender, MouseEventArgs e)
        {
            try
            { 
            Point point = Extentions.ConvertToChartValues(Chart_4_4, e.GetPosition(Chart_4_4));
            choose = point.X * 2;
            select = Convert.ToInt16(choose);
            select_2 = System.Math.Round(choose, 2);

            if (DataCenter.data_Input.sync == 0)
            {
                Disk4_ToolTip_Set();
                Left_Position(select_2, ToolTip_Disk4_Button.ActualWidth);
                Disk4_ToolTip_Display();
            }
            else if (DataCenter.data_Input.sync == 1)
            {
                Sync_Display(select_2);
            }
            }
            catch { }
        }
        private void DiskMouseLeave4(object sender, MouseEventArgs e)
        {
            if (Disk4_Sync.IsMouseOver == false && ToolTip_Disk4_Button.IsMouseOver == false)
                Not_Display();
        }
        /// <summary>
        /// Fourth-disk tooltip built from the usage4, temp4, read4 and write4 fields.
        /// </summary>
        private void Disk4_ToolTip_Set()
        {
            if (Disk4_origin != select)
            {
                Disk4_origin = select;

                var Disk4_ToolTip = new PerformanceAnalysis_Type1();

                if (DataCenter.data_Input.Disk_Data[select].usage4 > 100)
                    Disk4_ToolTip.Content_1_1 = "100";
                else
                    Disk4_ToolTip.Content_1_1 = DataCenter.data_Input.Disk_Data[select].usage4.ToString();

                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                    Disk4_ToolTip.Content_1_2 = DataCenter.data_Input.Disk_Data[select].temp4.ToString();
                else
                {
                    Disk4_ToolTip.Content_1_2 = (DataCenter.data_Input.Disk_Data[select].temp4 * 2).ToString();
                }
                Disk4_ToolTip.Content_1_4 = DataCenter.data_Input.Disk_Data[select].read4.ToString();
                Disk4_ToolTip.Content_1_5 = DataCenter.data_Input.Disk_Data[select].write4.ToString();

                if (DataCenter.data_Input.Disk_Data[select].Top5[0] != "")
                {
                    Disk4_ToolTip.Content_1_3 = "●   " + DataCenter.data_Input.Disk_Data[select].Top5[0];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[1] != "")
                {
                    Disk4_ToolTip.Content_1_3 = Disk4_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[1];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[2] != "")
                {
                    Disk4_ToolTip.Content_1_3 = Disk4_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[2];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[3] != "")
                {
                    Disk4_ToolTip.Content_1_3 = Disk4_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[3];
                }
                if (DataCenter.data_Input.Disk_Data[select].Top5[4] != "")
                {
                    Disk4_ToolTip.Content_1_3 = Disk4_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[4];
                }

                ToolTip_Disk4_Button.DataContext = Disk4_ToolTip;
            }
        }
        private void Disk4_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_Disk4_Button, 899 + fan_height + 25);
            Canvas.SetLeft(ToolTip_Disk4_Button, left);
            Canvas.SetLeft(Disk4_Sync, Sync_left);
            Canvas.SetTop(Disk4_Sync, 74 + fan_height + 25);
            Disk4_Sync.Visibility = Visibility.Visible;
            ToolTip_Disk4.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hover handler for the GPU chart (Chart5).
        /// </summary>
        private void ChartMouseMove5(object sender, MouseEventArgs e)
        {
            try
            { 
            Point point = Extentions.ConvertToChartValues(Chart5, e.GetPosition(Chart5));
            choose = point.X * 2;
            select = Convert.ToInt16(choose);
            select_2 = System.Math.Round(choose, 2);

            if (DataCenter.data_Input.sync == 0)
            {
                GPU_ToolTip_Set();
                Left_Position(select_2, ToolTip_GPU_Button.ActualWidth);
                GPU_ToolTip_Display();
            }
            else if (DataCenter.data_Input.sync == 1)
            {
                Sync_Display(select_2);
            }
            }
            catch { }
        }
        private void GPUMouseLeave(object sender, MouseEventArgs e)
        {
            if (GPU_Sync.IsMouseOver == false && ToolTip_GPU_Button.IsMouseOver == false)
                Not_Display();
        }
        /// <summary>
        /// GPU tooltip: usage in 1_1 and memory in 1_2. The temperature goes into 1_4 rather than
        /// 1_2 as in the CPU and disk tooltips, and Top5 goes into 1_3.
        /// </summary>
        private void GPU_ToolTip_Set()
        {
            if (GPU_origin != select)
            {
                GPU_origin = select;

                var GPU_ToolTip = new PerformanceAnalysis_Type1();
                GPU_ToolTip.Content_1_1 = DataCenter.data_Input.GPU_Data[select].usage.ToString();
                GPU_ToolTip.Content_1_2 = DataCenter.data_Input.GPU_Data[select].mem.ToString();

                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                    GPU_ToolTip.Content_1_4 = DataCenter.data_Input.GPU_Data[select].temp.ToString();
                else
                {
                    GPU_ToolTip.Content_1_4 = (DataCenter.data_Input.GPU_Data[select].temp * 2).ToString();
                }

                if (DataCenter.data_Input.GPU_Data[select].Top5[0] != "")
                {
                    GPU_ToolTip.Content_1_3 = "●   " + DataCenter.data_Input.GPU_Data[select].Top5[0];
                }
                if (DataCenter.data_Input.GPU_Data[select].Top5[1] != "")
                {
                    GPU_ToolTip.Content_1_3 = GPU_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.GPU_Data[select].Top5[1];
                }
                if (DataCenter.data_Input.GPU_Data[select].Top5[2] !="")
                {
                    GPU_ToolTip.Content_1_3 = GPU_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.GPU_Data[select].Top5[2];
                }
                if (DataCenter.data_Input.GPU_Data[select].Top5[3] != "")
                {
                    GPU_ToolTip.Content_1_3 = GPU_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.GPU_Data[select].Top5[3];
                }
                if (DataCenter.data_Input.GPU_Data[select].Top5[4] != "")
                {
                    GPU_ToolTip.Content_1_3 = GPU_ToolTip.Content_1_3 + "\n●   " + DataCenter.data_Input.GPU_Data[select].Top5[4];
                }

                ToolTip_GPU_Button.DataContext = GPU_ToolTip;
            }
        }
        /// <summary>
        /// The GPU tooltip top follows the disk stack: 74 + 275 * disk_count for 2 to 4 disks and
        /// 349 otherwise, then + fan_height + 20. Example: 2 disks and no fans give 644, which is
        /// 69 below the GPU card top of 575.
        /// </summary>
        private void GPU_ToolTip_Display()
        {
            if (disk_count==4)
            {
                Canvas.SetTop(ToolTip_GPU_Button, 1174 + fan_height + 25 - 5);
                Canvas.SetTop(GPU_Sync, 1174 + fan_height + 25 - 5);
            }
            else if (disk_count == 3)
            {
                Canvas.SetTop(ToolTip_GPU_Button, 899 + fan_height + 25 - 5);
                Canvas.SetTop(GPU_Sync, 899 + fan_height + 25 - 5);
            }
            else if (disk_count == 2)
            {
                Canvas.SetTop(ToolTip_GPU_Button, 624 + fan_height + 25 - 5);
                Canvas.SetTop(GPU_Sync, 624 + fan_height + 25 - 5);
            }
            else
            {
                Canvas.SetTop(ToolTip_GPU_Button, 349 + fan_height + 25 - 5);
                Canvas.SetTop(GPU_Sync, 349 + fan_height + 25 - 5);
            }
            Canvas.SetLeft(ToolTip_GPU_Button, left);
            Canvas.SetLeft(GPU_Sync, Sync_left);
            GPU_Sync.Visibility = Visibility.Visible;
            ToolTip_GPU.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Maps a fractional sample index to canvas x: 1767 units spread over count - 1 intervals
        /// from 639.5, then shifted by 70 for the marker. The tooltip opens 50 right of the marker,
        /// or, once the unshifted x passes 2000, ends 25 left of it. Example: count 121 and input
        /// 60 give 14.725 per sample, base 1523, marker 1593 and tooltip left 1643. The marker is
        /// kept at 710 or more, including when the input rounds below 0; the tooltip x is not
        /// clamped.
        /// </summary>
        private void Left_Position(double input, double Width)
        {
            left = 0;
            double temp;
            temp = 1767.0 / (DataCenter.data_Input.count - 1);
            Sync_left = 640 - 0.5 + temp * input;
            
            if (Sync_left > 2000)
            {
                left = Sync_left - 25 - Width + 70;
            }
            else
            {
                left = Sync_left + 25 * 2 + 70;
            }
            Sync_left = Sync_left + 70;
            if (System.Math.Round(input, 1) < 0)
            {
                Sync_left = 710;
            }
            if (Sync_left<710)
            {
                Sync_left = 710;
            }
        }
        /// <summary>
        /// Synchronised hover. The order matters: all setters run first so the tooltip contents
        /// match the index, then one width is taken, then Left_Position runs with that width, then
        /// every present tooltip is shown. Disks 2 to 4 follow disk_count, fans follow fan_count,
        /// and the GPU follows dGPU_exist.
        /// </summary>
        private void Sync_Display(double input)
        {
            CPU_ToolTip_Set();
            RAM_ToolTip_Set();

            Disk1_ToolTip_Set();
            if(disk_count == 2)
            {
                Disk2_ToolTip_Set();
            }
            if (disk_count == 3)
            {
                Disk2_ToolTip_Set();
                Disk3_ToolTip_Set();
            }
            if (disk_count == 4)
            {
                Disk2_ToolTip_Set();
                Disk3_ToolTip_Set();
                Disk4_ToolTip_Set();
            }

            if (fan_count == 1)
            {
                Fan1_ToolTip_Set();
            }
            else if (fan_count == 2)
            {
                Fan2_ToolTip_Set();
            }
            else if (fan_count == 3)
            {
                Fan3_ToolTip_Set();
            }
            else if (fan_count == 4)
            {
                Fan4_ToolTip_Set();
            }

            if (dGPU_exist == 1)
            {
                GPU_ToolTip_Set();
            }

            // The width is the largest ActualWidth of the CPU, RAM, four disk and GPU tooltips,
            // whether shown or not, so the stacked boxes line up; the fan tooltips only receive
            // it. Once a box has an explicit Width, its later ActualWidth reads report that width.
            double[] check = { ToolTip_CPU_Button.ActualWidth, ToolTip_RAM_Button.ActualWidth, ToolTip_Disk1_Button.ActualWidth, ToolTip_Disk2_Button.ActualWidth, ToolTip_Disk3_Button.ActualWidth, ToolTip_Disk4_Button.ActualWidth, ToolTip_GPU_Button.ActualWidth };
            ToolTip_CPU_Button.Width = check.Max();
            ToolTip_RAM_Button.Width = check.Max();
            ToolTip_Disk1_Button.Width = check.Max();
            ToolTip_Disk2_Button.Width = check.Max();
            ToolTip_Disk3_Button.Width = check.Max();
            ToolTip_Disk4_Button.Width = check.Max();
            ToolTip_GPU_Button.Width = check.Max();
            Left_Position(input, check.Max());

            CPU_ToolTip_Display();
            RAM_ToolTip_Display();

            Disk1_ToolTip_Display();
            if (disk_count == 2)
            {
                Disk2_ToolTip_Display();
            }
            if (disk_count == 3)
            {
                Disk2_ToolTip_Display();
                Disk3_ToolTip_Display();
            }
            if (disk_count == 4)
            {
                Disk2_ToolTip_Display();
                Disk3_ToolTip_Display();
                Disk4_ToolTip_Display();
            }

            if (dGPU_exist == 1)
            {
                GPU_ToolTip_Display();
            }

            if (fan_count == 1)
            {
                Fan1_ToolTip_Display();
                ToolTip_Fan1_Button.Width = check.Max();
            }
            else if (fan_count == 2)
            {
                Fan2_ToolTip_Display();
                ToolTip_Fan2_Button.Width = check.Max();
            }
            else if (fan_count == 3)
            {
                Fan3_ToolTip_Display();
                ToolTip_Fan3_Button.Width = check.Max();
            }
            else if (fan_count == 4)
            {
                Fan4_ToolTip_Display();
                ToolTip_Fan4_Button.Width = check.Max();
            }
        }



        /// <summary>
        /// When this handler fires while the pointer is over any tooltip box, every tooltip closes,
        /// so a box the pointer runs into does not stay open.
        /// </summary>
        private void MouseEnter(object sender, MouseEventArgs e)
        {
            if (ToolTip_CPU_Button.IsMouseOver ||
                ToolTip_RAM_Button.IsMouseOver ||
                ToolTip_Disk1_Button.IsMouseOver ||
                ToolTip_Disk2_Button.IsMouseOver ||
                ToolTip_Disk3_Button.IsMouseOver ||
                ToolTip_Disk4_Button.IsMouseOver ||
                ToolTip_GPU_Button.IsMouseOver ||
                ToolTip_Fan1_Button.IsMouseOver ||
                ToolTip_Fan2_Button.IsMouseOver ||
                ToolTip_Fan3_Button.IsMouseOver ||
                ToolTip_Fan4_Button.IsMouseOver)
                Not_Display();
        }
        /// <summary>
        /// Hides all eleven tooltip and marker pairs whatever the recording contains, and resets
        /// every cached index to -1 so the next hover rebuilds the text even at the same sample.
        /// </summary>
        private void Not_Display()
        {
            ToolTip_CPU.Visibility = Visibility.Collapsed;
            CPU_Sync.Visibility = Visibility.Collapsed;
            CPU_origin = -1;

            ToolTip_RAM.Visibility = Visibility.Collapsed;
            RAM_Sync.Visibility = Visibility.Collapsed;
            RAM_origin = -1;

            ToolTip_Disk1.Visibility = Visibility.Collapsed;
            Disk1_Sync.Visibility = Visibility.Collapsed;
            Disk1_origin = -1;

            ToolTip_Disk2.Visibility = Visibility.Collapsed;
            Disk2_Sync.Visibility = Visibility.Collapsed;
            Disk2_origin = -1;

            ToolTip_Disk3.Visibility = Visibility.Collapsed;
            Disk3_Sync.Visibility = Visibility.Collapsed;
            Disk3_origin = -1;

            ToolTip_Disk4.Visibility = Visibility.Collapsed;
            Disk4_Sync.Visibility = Visibility.Collapsed;
            Disk4_origin = -1;

            ToolTip_GPU.Visibility = Visibility.Collapsed;
            GPU_Sync.Visibility = Visibility.Collapsed;
            GPU_origin = -1;

            ToolTip_Fan1.Visibility = Visibility.Collapsed;
            Fan1_Sync.Visibility = Visibility.Collapsed;
            Fan1_origin = -1;

            ToolTip_Fan2.Visibility = Visibility.Collapsed;
            Fan2_Sync.Visibility = Visibility.Collapsed;
            Fan2_origin = -1;

            ToolTip_Fan3.Visibility = Visibility.Collapsed;
            Fan3_Sync.Visibility = Visibility.Collapsed;
            Fan3_origin = -1;

            ToolTip_Fan4.Visibility = Visibility.Collapsed;
            Fan4_Sync.Visibility = Visibility.Collapsed;
            Fan4_origin = -1;
        }

        #region UC - 主程式初始化
        /// <summary>
        /// Runs after the constructor. It resets the cached indices to -1 so the first hover, even
        /// at sample 0, builds its tooltip, then applies the temperature-unit styles.
        /// </summary>
        private void PerfRec_Load(object sender, RoutedEventArgs e)
        {
            CPU_origin = -1;
            RAM_origin = -1;
            Disk1_origin = -1;
            Disk2_origin = -1;
            Disk3_origin = -1;
            Disk4_origin = -1;
            GPU_origin = -1;
            Fan1_origin = -1;
            Fan2_origin = -1;
            Fan3_origin = -1;
            Fan4_origin = -1;

            // Picks Celsius (0) or Fahrenheit (1) styles. Other values keep the styles set
            // earlier. This runs after the constructor; the disk styles set there for a recording
            // with no disk temperature are kept.
            if (DataCenter.PlatformInfo.Degree_Temperature == 0)
            {
                Btn_CPU.Style = this.FindResource("Style_Button_PA_CPU") as Style;
                if (DataCenter.data_Input.disk_temp != 0) Btn_Disk.Style = this.FindResource("Style_Button_PA_Disk") as Style;
                // Disks 2 to 4 get the temperature styles whatever disk_temp holds; only the first
                // disk's card and tooltip check it.
                Btn_Disk2.Style = this.FindResource("Style_Button_PA_Disk2") as Style;
                Btn_Disk3.Style = this.FindResource("Style_Button_PA_Disk2") as Style;
                Btn_Disk4.Style = this.FindResource("Style_Button_PA_Disk2") as Style;
                Btn_GPU.Style = this.FindResource("Style_Button_PA_GPU") as Style;

                ToolTip_CPU_Button.Style = this.FindResource("Style_Button_ToolTip_CPU") as Style;
                if (DataCenter.data_Input.disk_temp != 0) ToolTip_Disk1_Button.Style = this.FindResource("Style_Button_ToolTip_Disk") as Style;
                ToolTip_Disk2_Button.Style = this.FindResource("Style_Button_ToolTip_Disk") as Style;
                ToolTip_Disk3_Button.Style = this.FindResource("Style_Button_ToolTip_Disk") as Style;
                ToolTip_Disk4_Button.Style = this.FindResource("Style_Button_ToolTip_Disk") as Style;
                ToolTip_GPU_Button.Style = this.FindResource("Style_Button_ToolTip_GPU") as Style;
            }
            else if (DataCenter.PlatformInfo.Degree_Temperature == 1)
            {
                Btn_CPU.Style = this.FindResource("Style_Button_PA_CPU_F") as Style;
                if (DataCenter.data_Input.disk_temp != 0) Btn_Disk.Style = this.FindResource("Style_Button_PA_Disk_F") as Style;
                Btn_Disk2.Style = this.FindResource("Style_Button_PA_Disk2_F") as Style;
                Btn_Disk3.Style = this.FindResource("Style_Button_PA_Disk2_F") as Style;
                Btn_Disk4.Style = this.FindResource("Style_Button_PA_Disk2_F") as Style;
                Btn_GPU.Style = this.FindResource("Style_Button_PA_GPU_F") as Style;

                ToolTip_CPU_Button.Style = this.FindResource("Style_Button_ToolTip_CPU_F") as Style;
                if (DataCenter.data_Input.disk_temp != 0) ToolTip_Disk1_Button.Style = this.FindResource("Style_Button_ToolTip_Disk_F") as Style;
                ToolTip_Disk2_Button.Style = this.FindResource("Style_Button_ToolTip_Disk_F") as Style;
                ToolTip_Disk3_Button.Style = this.FindResource("Style_Button_ToolTip_Disk_F") as Style;
                ToolTip_Disk4_Button.Style = this.FindResource("Style_Button_ToolTip_Disk_F") as Style;
                ToolTip_GPU_Button.Style = this.FindResource("Style_Button_ToolTip_GPU_F") as Style;
            }
        }
        #endregion

        #region UC - 釋放記憶體
        private void PerfRec_UnLoad(object sender, RoutedEventArgs e)
        {
        }
        #endregion
    }
}
