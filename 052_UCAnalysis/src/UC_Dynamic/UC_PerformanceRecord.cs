/*
 * Builds a performance-record view from recorded CPU, memory, disk, fan and discrete-GPU data, and
 * shows a tooltip for the sample under the mouse pointer on each chart. The constructor reads a
 * summary through Perf_Read. It fills the summary buttons, chooses which disk, fan and GPU panels
 * appear, and sizes the canvas and x-axis steps from the sample count in DataCenter.data_Input.
 * Each chart's mouse-move handler turns the pointer position into a sample index and builds that
 * chart's tooltip through a matching Set method. Left_Position places the tooltip and a Display
 * method shows it; when DataCenter.data_Input.sync is 1, Sync_Display does this for every visible
 * chart at once. The *_origin fields hold the last index each tooltip was built for; PerfRec_Load
 * and Not_Display set them to -1 so the next hover builds the tooltip again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using LiveCharts;
using LiveCharts.Wpf;
using System.Windows.Input;
using System.Windows.Media;
using UC_Dynamic;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_PerformanceRecord.xaml 的互動邏輯
    /// </summary>
    public partial class UC_PerformanceRecord : UserControl
    {
        /// <summary>
        /// Holds the control passed to the constructor.
        /// </summary>
        private UserControl ThisMainWindow;
        /// <summary>
        /// Total recording length as text, taken from data.time.total and shown followed by "min".
        /// </summary>
        internal string time_total = "";
        /// <summary>
        /// Set to 1 when the constructor's whole setup succeeds and to 2 when any step throws.
        /// </summary>
        internal int file_status;
        /// <summary>
        /// Number of disks in the summary; a value above 1 turns on the second disk panel, tooltip
        /// and layout.
        /// </summary>
        internal int disk_count;
        /// <summary>
        /// fan_count picks the 1-, 2- or 3-fan panel and tooltip; dGPU_exist is 1 only when the
        /// summary's dGPU name could be read and was not null.
        /// </summary>
        internal int fan_count, dGPU_exist;
        /// <summary>
        /// Vertical space taken by the fan panel: 338 for more than two fans, 250 for one or two, 0
        /// for none. The disk and GPU rows sit below it.
        /// </summary>
        private int fan_height;
        /// <summary>
        /// Last sample index each tooltip was built for, so repeated moves over the same sample
        /// skip the rebuild; -1 forces the next build.
        /// </summary>
        private int CPU_origin, RAM_origin, Disk1_origin, Disk2_origin, Fan1_origin, Fan2_origin, Fan3_origin, Fan4_origin, GPU_origin;
        /// <summary>
        /// Scratch values shared by all mouse-move handlers: choose is the pointer x in chart units
        /// times 2, select is that rounded to an index, select_2 is that rounded to two decimals.
        /// </summary>
        private double choose;
        private int select;
        private double select_2;
        /// <summary>
        /// Pixel positions set by Left_Position: left for the tooltip box and Sync_left for the
        /// vertical marker. Every *_ToolTip_Display reads them, so Left_Position must run first.
        /// </summary>
        private double left, Sync_left;
        public UC_PerformanceRecord(UserControl _perf)
        {
            // InitializeComponent must run first so that the named elements used below exist.
            InitializeComponent();
            
            // Points the shared language dictionary at the XAML file named by the display LCID.
            // Merging it here, before the try block, lets the FindResource calls for the T_ keys
            // resolve to the current language.
            DataCenter.mMultiLangDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Analysis;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
            Resources.MergedDictionaries.Add(DataCenter.mMultiLangDictionary);
            Resources.MergedDictionaries.Add(DataCenter.resStyleDictionary);

            // All of the data setup runs inside one try. An exception at any step, such as an
            // empty disk list or a badly shaped time string, ends setup with file_status 2 and
            // leaves the remaining controls unset.
            ThisMainWindow = _perf;
            try
            {
                DataCenter.perf_Read = new Perf_Read();
                var data = DataCenter.perf_Read.Get_Data();

                // Each time string is split on '_'. The first part is shown as the date text, and
                // the first five characters of the second part become the start and end shown in
                // brackets. Both need an underscore and at least five characters after it.
                string[] timeStart = data.time.start.Split('_');
                string[] timeEnd = data.time.end.Split('_');
                time_total = data.time.total;
                Perf_Data.Text = timeStart[0];
                Perf_Contin.Text = time_total + "min(" + timeStart[1].Substring(0, 5) + "-" + timeEnd[1].Substring(0, 5) + ")";

                PerformanceAnalysis_Type1 PA_1 = new PerformanceAnalysis_Type1()
                {
                    Content_1_1 = "CPU",
                    Content_1_2 = data.cpu.name,
                    Content_1_3 = FindResource("T_UsageRate").ToString(), //"使用率",
                    Content_1_4 = FindResource("T_Average").ToString(), //"平均值",
                    Content_1_5 = data.cpu.usage.avg.ToString(),
                    Content_1_6 = FindResource("T_Max").ToString(), //"最大值",
                    Content_1_7 = data.cpu.usage.max.ToString()
                };
                // Each summary button gets its own PerformanceAnalysis_Type1 as DataContext.
                // Content_1_1 to Content_1_7 hold the title, device name, label and
                // average/maximum pairs.
                Btn_CPU.DataContext = PA_1;

                PerformanceAnalysis_Type1 PA_2 = new PerformanceAnalysis_Type1()
                {
                    Content_1_1 = FindResource("T_RAM").ToString(), //"記憶體",
                    Content_1_2 = data.ram.size + "GB (" + data.ram.name + ")",
                    Content_1_3 = FindResource("T_UsageRate").ToString(), //"使用率",
                    Content_1_4 = FindResource("T_Average").ToString(), //"平均值",
                    Content_1_5 = data.ram.usage.avg.ToString(),
                    Content_1_6 = FindResource("T_Max").ToString(), //"最大值",
                    Content_1_7 = data.ram.usage.max.ToString()
                };
                Btn_RAM.DataContext = PA_2;

                // Only disk[0] is read unconditionally, so a summary with no disks throws here.
                disk_count = data.disk.Count;
                PerformanceAnalysis_Type1 PA_3 = new PerformanceAnalysis_Type1()
                {
                    Content_1_1 = FindResource("T_Disk").ToString(), //"硬碟",
                    Content_1_2 = FindResource("T_Disk").ToString() + "0 : " + data.disk[0].name,
                    Content_1_3 = FindResource("T_UsageTime").ToString(), //"磁碟使用率",
                    Content_1_4 = FindResource("T_Average").ToString(), //"平均值",
                    Content_1_5 = data.disk[0].usage.avg.ToString(),
                    Content_1_6 = FindResource("T_Max").ToString(), //"最大值",
                    Content_1_7 = data.disk[0].usage.max > 100 ? "100" : data.disk[0].usage.max.ToString()
                };
                Btn_Disk.DataContext = PA_3;

                // With two disks, the disk button grows to 525 so it can hold the second disk
                // panel; otherwise it stays at 250 and the panel is collapsed. The background
                // copies the height in both cases.
                if (disk_count > 1)
                {
                    Btn_Disk.Height = 525;
                    Disk2.Visibility = Visibility.Visible;
                    PerformanceAnalysis_Type1 PA_7 = new PerformanceAnalysis_Type1()
                    {
                        Content_1_2 = FindResource("T_Disk").ToString() + "1 : " + data.disk[1].name,
                        Content_1_3 = FindResource("T_UsageTime").ToString(), //"磁碟使用率",
                        Content_1_4 = FindResource("T_Average").ToString(), //"平均值",
                        Content_1_5 = data.disk[1].usage.avg.ToString(),
                        Content_1_6 = FindResource("T_Max").ToString(), //"最大值",
                        Content_1_7 = data.disk[1].usage.max > 100 ? "100" : data.disk[1].usage.max.ToString()
                    };
                    Btn_Disk2.DataContext = PA_7;
                }
                else
                {
                    Btn_Disk.Height = 250;
                    Disk2.Visibility = Visibility.Collapsed;
                }
                Btn_Disk_bg.Height = Btn_Disk.Height;

                // Any exception while reading the dGPU name is swallowed and leaves dGPU_exist at
                // 0, so the GPU item is collapsed below.
                try
                {
                    if (data.dgpu.name != null)
                    {
                        dGPU_exist = 1;
                    }
                }
                catch { }

                if (dGPU_exist == 1)
                {
                    PerformanceAnalysis_Type1 PA_4 = new PerformanceAnalysis_Type1()
                    {
                        Content_1_1 = "dGPU",
                        Content_1_2 = data.dgpu.name,
                        Content_1_3 = FindResource("T_UsageRate").ToString(), //"使用率",
                        Content_1_4 = FindResource("T_Average").ToString(), //"平均值",
                        Content_1_5 = data.dgpu.usage.avg.ToString(),
                        Content_1_6 = FindResource("T_Max").ToString(), //"最大值",
                        Content_1_7 = data.dgpu.usage.max.ToString()
                    };
                    Btn_GPU.DataContext = PA_4;
                }
                else
                {
                    Item_GPU.Visibility = Visibility.Collapsed;
                }

                // A fan list that can't be read counts as zero fans, which collapses the whole fan
                // item.
                try
                {
                    fan_count = data.fan.Count;
                }
                catch
                {
                    fan_count = 0;
                }

                if (fan_count == 0)
                {
                    Item_Fan.Visibility = Visibility.Collapsed;
                }
                // Only one of the three fan panels stays visible, and only it gets data. A fan
                // count above 3 matches no branch, so no fan data context is set.
                if (fan_count == 1)
                {
                    PerformanceAnalysis_Type1 PA_5 = new PerformanceAnalysis_Type1()
                    {
                        Content_1_1 = FindResource("T_Fan").ToString(), //"CPU風扇",
                        Content_1_2 = FindResource("T_Fan1").ToString(),
                        Content_1_3 = FindResource("T_Average").ToString(), //"平均值",
                        Content_1_4 = data.fan[0].usage.avg.ToString(),
                        Content_1_5 = FindResource("T_Max").ToString(), //"最大值",
                        Content_1_6 = data.fan[0].usage.max.ToString(),
                    };
                    Btn_Fan1.DataContext = PA_5;
                    Item_Fan1.Visibility = Visibility.Visible;
                    Item_Fan2.Visibility = Visibility.Collapsed;
                    Item_Fan3.Visibility = Visibility.Collapsed;
                }
                else if (fan_count == 2)
                {
                    // The 2-fan panel reuses Content_1_1 to Content_1_6 in the same layout as the
                    // 1-fan panel, then adds the second fan's label, average and maximum in
                    // Content_1_7 to Content_1_9.
                    PerformanceAnalysis_Type1 PA_6 = new PerformanceAnalysis_Type1()
                    {
                        Content_1_1 = FindResource("T_Fan").ToString(), //"CPU風扇",
                        Content_1_2 = FindResource("T_Fan1").ToString(),
                        Content_1_3 = FindResource("T_Average").ToString(), //"平均值",
                        Content_1_4 = data.fan[0].usage.avg.ToString(),
                        Content_1_5 = FindResource("T_Max").ToString(), //"最大值",
                        Content_1_6 = data.fan[0].usage.max.ToString(),
                        Content_1_7 = FindResource("T_Fan2").ToString(),
                        Content_1_8 = data.fan[1].usage.avg.ToString(),
                        Content_1_9 = data.fan[1].usage.max.ToString(),
                    };
                    Btn_Fan2.DataContext = PA_6;
                    Item_Fan1.Visibility = Visibility.Collapsed;
                    Item_Fan2.Visibility = Visibility.Visible;
                    Item_Fan3.Visibility = Visibility.Collapsed;
                }
                else if (fan_count == 3)
                {
                    PerformanceAnalysis_Type1 PA_7 = new PerformanceAnalysis_Type1()
                    {
                        Content_1_1 = FindResource("T_Fan").ToString(), //"CPU風扇",
                        Content_1_2 = FindResource("T_Fan1").ToString(),
                        Content_1_3 = FindResource("T_Average").ToString(), //"平均值",
                        Content_1_4 = data.fan[0].usage.avg.ToString(),
                        Content_1_5 = FindResource("T_Max").ToString(), //"最大值",
                        Content_1_6 = data.fan[0].usage.max.ToString(),
                        Content_1_7 = FindResource("T_Fan2").ToString(),
                        Content_1_8 = data.fan[1].usage.avg.ToString(),
                        Content_1_9 = data.fan[1].usage.max.ToString(),
                        Content_1_10 = FindResource("T_Fan3").ToString(),
                        Content_1_11 = data.fan[2].usage.avg.ToString(),
                        Content_1_12 = data.fan[2].usage.max.ToString(),
                    };
                    Btn_Fan3.DataContext = PA_7;
                    Item_Fan1.Visibility = Visibility.Collapsed;
                    Item_Fan2.Visibility = Visibility.Collapsed;
                    Item_Fan3.Visibility = Visibility.Visible;
                }

                // This replaces the control's own DataContext. The buttons set above keep their
                // own, because a locally set DataContext takes precedence over the inherited one.
                DataContext = new ViewModel();

                // When disk_temp is 0 the no-temperature disk styles are used and the Line_6
                // series is hidden. PerfRec_Load later sets Btn_Disk and the disk tooltip style
                // again from the temperature unit only when disk_temp is not 0.
                if (DataCenter.data_Input.disk_temp == 0)
                {
                    Btn_Disk.Style = FindResource("Style_Button_PA_Disk_NT") as Style;
                    ToolTip_Disk1_Button.Style = FindResource("Style_Button_ToolTip_Disk_NT") as Style;
                    Line_6.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Btn_Disk.Style = FindResource("Style_Button_PA_Disk") as Style;
                    ToolTip_Disk1_Button.Style = FindResource("Style_Button_ToolTip_Disk") as Style;
                    Line_6.Visibility = Visibility.Visible;
                }
                // Gives the even-numbered line series a translucent area fill.
                Line_2.Fill.Opacity = 0.2;
                Line_4.Fill.Opacity = 0.2;
                Line_6.Fill.Opacity = 0.2;
                Line_8.Fill.Opacity = 0.2;
                Line_10.Fill.Opacity = 0.2;
                Line_12.Fill.Opacity = 0.2;
                Line_14.Fill.Opacity = 0.2;

                // Line_15 is filled with the image tiled in fixed 40 by 20 pixel cells at 40%
                // opacity. Absolute viewport units keep the tile size the same whatever the size
                // of the series area.
                ImageBrush imageBrush = new ImageBrush();
                imageBrush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/UC_Analysis;Component/Images/performance_analysis_TEST.PNG",
                    UriKind.Absolute));
                imageBrush.Viewport = new Rect(0, 0, 40, 20);
                imageBrush.ViewportUnits = BrushMappingMode.Absolute;
                imageBrush.TileMode = TileMode.Tile;
                imageBrush.Opacity = 0.4;
                Line_15.Fill = imageBrush;


                // Layout runs top to bottom: fan panel, disk row at fan_height + 25, then the GPU
                // row, with each chart 54 pixels below its button.
                fan_height = 0;
                int Disk_fix_height = 0;
                if (fan_count > 2)
                {
                    fan_height = 338;
                }
                else if (fan_count > 0)
                {
                    // With one or two fans the disk speed blocks sit at top margin 362, and with
                    // no fans at 112. With three fans their margins are left as set in markup.
                    fan_height = 250;
                    Thickness disk1Margin = Disk1_Speed.Margin;
                    disk1Margin.Top = 362;
                    Disk1_Speed.Margin = disk1Margin;
                    Thickness disk2Margin = Disk2_Speed.Margin;
                    disk2Margin.Top = 362;
                    Disk2_Speed.Margin = disk2Margin;
                }
                else if (fan_count == 0)
                {
                    Thickness disk1Margin = Disk1_Speed.Margin;
                    disk1Margin.Top = 112;
                    Disk1_Speed.Margin = disk1Margin;
                    Thickness disk2Margin = Disk2_Speed.Margin;
                    disk2Margin.Top = 112;
                    Disk2_Speed.Margin = disk2Margin;
                }

                // Disk_fix_height mirrors the disk button height chosen above (525 or 250) and
                // pushes the GPU row down. Example: two disks and 250 of fans put both disk
                // buttons at 275 and the disk charts at 329.
                if (disk_count > 1)
                {
                    Disk_fix_height = 525;
                    Canvas.SetTop(Btn_Disk, fan_height + 25);
                    Canvas.SetTop(Btn_Disk_bg, fan_height + 25);
                    Canvas.SetTop(Btn_Disk2, fan_height + 25);
                    Canvas.SetTop(Chart_3, fan_height + 25 + 54);
                    Canvas.SetTop(Chart_4, fan_height + 25 + 54);
                }
                else
                {
                    Disk_fix_height = 250;
                    Canvas.SetTop(Btn_Disk, fan_height + 25);
                    Canvas.SetTop(Btn_Disk_bg, fan_height + 25);
                    Canvas.SetTop(Chart_3, fan_height + 25 + 54);
                }

                // Example: two disks, three fans and a dGPU give a GPU button top of 338+525+50 =
                // 913, a GPU chart top of 963 and a total height of 550+525+25+338+25+250+25+40 =
                // 1778. Without the dGPU, the 250+25 of the GPU row is left out.
                if (dGPU_exist == 1)
                {
                    Canvas.SetTop(Btn_GPU, fan_height + Disk_fix_height + 25 + 25);
                    Canvas.SetTop(Chart5, fan_height + Disk_fix_height + 25 + 25 + 25 + 25);
                    Total_Height.Height = (550 + Disk_fix_height + 25 + fan_height + 25 + 250 + 25 + 40);
                }
                else
                {
                    Total_Height.Height = (550 + Disk_fix_height + 25 + fan_height + 25 + 40);
                }

                int check_fix = 0;
                // Samples are plotted half an x unit apart, so the last x value is (count - 1) *
                // 0.5. The step aims at about ten labels. Example: count 121 gives check 60, 60 /
                // 10 = 6 and a step of 6; count 100 gives 49.5, ceiling of 4.95 = 5.
                double check = (DataCenter.data_Input.count - 1) * 0.5;
                check_fix = Convert.ToInt32(Math.Ceiling(check / 10));
                Time_Step.Step = check_fix;
                Time_Step_2.Step = check_fix;
                Time_Step_3.Step = check_fix;
                Time_Step_4.Step = check_fix;
                Time_Step_5.Step = check_fix;
                Time_Step_6.Step = check_fix;
                Time_Step_7.Step = check_fix;
                Time_Step_8.Step = check_fix;

                // The four RAM labels show 1 to 4 times scale_page, for evenly spaced gridlines.
                ram_page_1.Text = (DataCenter.data_Input.scale_page * 1).ToString();
                ram_page_2.Text = (DataCenter.data_Input.scale_page * 2).ToString();
                ram_page_3.Text = (DataCenter.data_Input.scale_page * 3).ToString();
                ram_page_4.Text = (DataCenter.data_Input.scale_page * 4).ToString();
                disk_speed_1.Text = (DataCenter.data_Input.scale_disk * 1).ToString();
                disk_speed_2.Text = (DataCenter.data_Input.scale_disk * 2).ToString();
                disk_speed_3.Text = (DataCenter.data_Input.scale_disk * 3).ToString();
                disk_speed_4.Text = (DataCenter.data_Input.scale_disk * 4).ToString();
                // The second disk's labels use scale_disk2, so each disk chart has its own scale.
                disk_speed_5.Text = (DataCenter.data_Input.scale_disk2 * 1).ToString();
                disk_speed_6.Text = (DataCenter.data_Input.scale_disk2 * 2).ToString();
                disk_speed_7.Text = (DataCenter.data_Input.scale_disk2 * 3).ToString();
                disk_speed_8.Text = (DataCenter.data_Input.scale_disk2 * 4).ToString();


                // Every chart's end value is set to the last x position computed above, whether or
                // not that chart is visible.
                CPU_end_value.Value = check; RAM_end_value.Value = check; Disk1_end_value.Value = check; Disk2_end_value.Value = check; GPU_end_value.Value = check;
                Fan1_end_value.Value = check; Fan2_end_value.Value = check; Fan3_end_value.Value = check;
                file_status = 1;
            }
            catch (Exception)
            {
                // The return does nothing more here; it only leaves the constructor after
                // file_status is set.
                file_status = 2;
                return;
            }
        }
        /// <summary>
        /// Handles mouse moves on the CPU chart; the other chart handlers follow the same steps
        /// with their own chart and tooltip.
        /// </summary>
        private void ChartMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                var chart = Chart;
                // ConvertToChartValues turns the pixel position into x in chart units, and
                // doubling it gives a sample index because samples are 0.5 apart. Example: x 10.26
                // gives choose 20.52, select 21 and select_2 20.52.
                var pos = chart.ConvertToChartValues(e.GetPosition(chart));
                choose = pos.X * 2;
                // Convert.ToInt16 rounds to the nearest whole number, with halves going to the
                // even one, so 20.5 selects 20 and 21.5 selects 22.
                select = Convert.ToInt16(choose);
                select_2 = Math.Round(choose, 2);
                // With sync 0 only this chart's tooltip moves; with sync 1 every visible chart
                // shows the same sample. Any other sync value shows nothing.
                if (DataCenter.data_Input.sync == 0)
                {
                    CPU_ToolTip_Set();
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
        /// The marker and tooltip overlay the chart, so moving onto them raises MouseLeave. The
        /// tooltips are hidden only when the pointer is over neither of them.
        /// </summary>
        private void CPUMouseLeave(object sender, MouseEventArgs e)
        {
            if (!CPU_Sync.IsMouseOver && !ToolTip_CPU_Button.IsMouseOver)
            {
                Not_Display();
            }
        }
        /// <summary>
        /// Rebuilds the CPU tooltip content only when the selected sample changed since the last
        /// build, and stores the new index in CPU_origin.
        /// </summary>
        private void CPU_ToolTip_Set()
        {
            if (CPU_origin != select)
            {
                CPU_origin = select;
                // The CPU tooltip is collapsed while its content is replaced, and
                // CPU_ToolTip_Display makes it visible again afterwards.
                ToolTip_CPU.Visibility = Visibility.Collapsed;
                PerformanceAnalysis_Type1 PA = new PerformanceAnalysis_Type1();
                PA.Content_1_1 = DataCenter.data_Input.CPU_Data[select].usage.ToString();
                // When Degree_Temperature is not 0, the stored temperature is multiplied by 2
                // before display; the disk and GPU tooltips do the same.
                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {
                    PA.Content_1_2 = DataCenter.data_Input.CPU_Data[select].temp.ToString();
                }
                else
                {
                    PA.Content_1_2 = (DataCenter.data_Input.CPU_Data[select].temp * 2).ToString();
                }
                // Each non-empty Top5 entry becomes a bulleted line. If the first entry is empty,
                // Content_1_3 stays null and the next += treats it as "", so the text then starts
                // with a line break.
                if (DataCenter.data_Input.CPU_Data[select].Top5[0] != "") { PA.Content_1_3 = "●   " + DataCenter.data_Input.CPU_Data[select].Top5[0]; }
                if (DataCenter.data_Input.CPU_Data[select].Top5[1] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.CPU_Data[select].Top5[1]; }
                if (DataCenter.data_Input.CPU_Data[select].Top5[2] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.CPU_Data[select].Top5[2]; }
                if (DataCenter.data_Input.CPU_Data[select].Top5[3] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.CPU_Data[select].Top5[3]; }
                if (DataCenter.data_Input.CPU_Data[select].Top5[4] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.CPU_Data[select].Top5[4]; }
                ToolTip_CPU_Button.DataContext = PA;
            }

        }
        /// <summary>
        /// Puts the CPU tooltip at a fixed top of -476 on its canvas and at the horizontal
        /// positions last computed by Left_Position, then shows the marker and the tooltip.
        /// </summary>
        private void CPU_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_CPU_Button, -476.0);
            Canvas.SetLeft(ToolTip_CPU_Button, left);
            Canvas.SetLeft(CPU_Sync, Sync_left);
            
            CPU_Sync.Visibility = Visibility.Visible;
            ToolTip_CPU.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Same steps as ChartMouseMove, for the memory chart.
        /// </summary>
        private void ChartMouseMove_2(object sender, MouseEventArgs e)
        {
            try
            {
                var chart = Chart_2;
                var pos = chart.ConvertToChartValues(e.GetPosition(chart));
                choose = pos.X * 2;
                select = Convert.ToInt16(choose);
                select_2 = Math.Round(choose, 2);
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
        private void RAMMouseLeave(object sender, MouseEventArgs e)
        {
            if (!RAM_Sync.IsMouseOver && !ToolTip_RAM_Button.IsMouseOver)
            {
                Not_Display();
            }
        }
        /// <summary>
        /// Like CPU_ToolTip_Set, but shows usage and paging values and has no temperature.
        /// </summary>
        private void RAM_ToolTip_Set()
        {
            if (RAM_origin != select)
            {
                RAM_origin = select;
                PerformanceAnalysis_Type1 PA = new PerformanceAnalysis_Type1();
                PA.Content_1_1 = DataCenter.data_Input.RAM_Data[RAM_origin].usage.ToString();
                PA.Content_1_2 = DataCenter.data_Input.RAM_Data[RAM_origin].page.ToString();
                if (DataCenter.data_Input.RAM_Data[RAM_origin].Top5[0] != "") { PA.Content_1_3 = "●   " + DataCenter.data_Input.RAM_Data[RAM_origin].Top5[0]; }
                if (DataCenter.data_Input.RAM_Data[RAM_origin].Top5[1] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.RAM_Data[RAM_origin].Top5[1]; }
                if (DataCenter.data_Input.RAM_Data[RAM_origin].Top5[2] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.RAM_Data[RAM_origin].Top5[2]; }
                if (DataCenter.data_Input.RAM_Data[RAM_origin].Top5[3] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.RAM_Data[RAM_origin].Top5[3]; }
                if (DataCenter.data_Input.RAM_Data[RAM_origin].Top5[4] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.RAM_Data[RAM_origin].Top5[4]; }
                ToolTip_RAM_Button.DataContext = PA;
            }
        }
        /// <summary>
        /// The memory tooltip uses a fixed top of -201.
        /// </summary>
        private void RAM_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_RAM_Button, -201.0);
            Canvas.SetLeft(ToolTip_RAM_Button, left);
            Canvas.SetLeft(RAM_Sync, Sync_left);
            RAM_Sync.Visibility = Visibility.Visible;
            ToolTip_RAM.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Same steps as ChartMouseMove, for the one-fan chart.
        /// </summary>
        private void ChartMouseMove_6(object sender, MouseEventArgs e)
        {
            try
            {
                var chart = Chart_6;
                var pos = chart.ConvertToChartValues(e.GetPosition(chart));
                choose = pos.X * 2;
                select = Convert.ToInt16(choose);
                select_2 = Math.Round(choose, 2);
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
            if (!Fan1_Sync.IsMouseOver && !ToolTip_Fan1_Button.IsMouseOver)
            {
                Not_Display();
            }
        }
        /// <summary>
        /// Shows only the first fan's speed1, with the T_Fan1 label.
        /// </summary>
        private void Fan1_ToolTip_Set()
        {
            if (Fan1_origin != select)
            {
                Fan1_origin = select;
                PerformanceAnalysis_Type1 PA = new PerformanceAnalysis_Type1();
                PA.Content_1_1 = FindResource("T_Fan1").ToString();
                PA.Content_1_2 = DataCenter.data_Input.Fan_Data[Fan1_origin].speed1.ToString();
                ToolTip_Fan1_Button.DataContext = PA;
            }
        }
        private void Fan1_ToolTip_Display()
        {
            // The one- and two-fan tooltips use top 74, and the three-fan tooltip uses 126.
            Canvas.SetTop(ToolTip_Fan1_Button, 74.0);
            Canvas.SetLeft(ToolTip_Fan1_Button, left);
            Canvas.SetLeft(Fan1_Sync, Sync_left);
            Fan1_Sync.Visibility = Visibility.Visible;
            ToolTip_Fan1.Visibility = Visibility.Visible;
        }
        private void ChartMouseMove_7(object sender, MouseEventArgs e)
        {
            try
            {
                var chart = Chart_7;
                var pos = chart.ConvertToChartValues(e.GetPosition(chart));
                choose = pos.X * 2;
                select = Convert.ToInt16(choose);
                select_2 = Math.Round(choose, 2);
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
            if (!Fan2_Sync.IsMouseOver && !ToolTip_Fan2_Button.IsMouseOver)
            {
                Not_Display();
            }
        }
        /// <summary>
        /// The two-fan tooltip lists speed1 and speed2 in label/value pairs in Content_1_1 to
        /// Content_1_4.
        /// </summary>
        private void Fan2_ToolTip_Set()
        {
            if (Fan2_origin != select)
            {
                Fan2_origin = select;
                PerformanceAnalysis_Type1 PA = new PerformanceAnalysis_Type1();
                PA.Content_1_1 = FindResource("T_Fan1").ToString();
                PA.Content_1_2 = DataCenter.data_Input.Fan_Data[Fan2_origin].speed1.ToString();
                PA.Content_1_3 = FindResource("T_Fan2").ToString();
                PA.Content_1_4 = DataCenter.data_Input.Fan_Data[Fan2_origin].speed2.ToString();
                ToolTip_Fan2_Button.DataContext = PA;
            }
        }
        private void Fan2_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_Fan2_Button, 74.0);
            Canvas.SetLeft(ToolTip_Fan2_Button, left);
            Canvas.SetLeft(Fan2_Sync, Sync_left);
            Fan2_Sync.Visibility = Visibility.Visible;
            ToolTip_Fan2.Visibility = Visibility.Visible;
        }
        private void ChartMouseMove_8(object sender, MouseEventArgs e)
        {
            try
            {
                var chart = Chart_8;
                var pos = chart.ConvertToChartValues(e.GetPosition(chart));
                choose = pos.X * 2;
                select = Convert.ToInt16(choose);
                select_2 = Math.Round(choose, 2);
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
            if (!Fan3_Sync.IsMouseOver && !ToolTip_Fan3_Button.IsMouseOver)
            {
                Not_Display();
            }
        }
        /// <summary>
        /// The three-fan tooltip adds speed3 as a third label/value pair in Content_1_5 and
        /// Content_1_6.
        /// </summary>
        private void Fan3_ToolTip_Set()
        {
            if (Fan3_origin != select)
            {
                Fan3_origin = select;
                PerformanceAnalysis_Type1 PA = new PerformanceAnalysis_Type1();
                PA.Content_1_1 = FindResource("T_Fan1").ToString();
                PA.Content_1_2 = DataCenter.data_Input.Fan_Data[Fan3_origin].speed1.ToString();
                PA.Content_1_3 = FindResource("T_Fan2").ToString();
                PA.Content_1_4 = DataCenter.data_Input.Fan_Data[Fan3_origin].speed2.ToString();
                PA.Content_1_5 = FindResource("T_Fan3").ToString();
                PA.Content_1_6 = DataCenter.data_Input.Fan_Data[Fan3_origin].speed3.ToString();
                ToolTip_Fan3_Button.DataContext = PA;
            }
        }
        private void Fan3_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_Fan3_Button, 126.0);
            Canvas.SetLeft(ToolTip_Fan3_Button, left);
            Canvas.SetLeft(Fan3_Sync, Sync_left);
            Fan3_Sync.Visibility = Visibility.Visible;
            ToolTip_Fan3.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Same steps as ChartMouseMove, for the first disk chart.
        /// </summary>
        private void ChartMouseMove_3(object sender, MouseEventArgs e)
        {
            try
            {
                var chart = Chart_3;
                var pos = chart.ConvertToChartValues(e.GetPosition(chart));
                choose = pos.X * 2;
                select = Convert.ToInt16(choose);
                select_2 = Math.Round(choose, 2);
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
            if (!Disk1_Sync.IsMouseOver && !ToolTip_Disk1_Button.IsMouseOver)
            {
                Not_Display();
            }
        }
        /// <summary>
        /// Builds the first disk's tooltip from usage, temp, read and write, showing usage above
        /// 100 as "100" as the summary button does.
        /// </summary>
        private void Disk1_ToolTip_Set()
        {
            if (Disk1_origin != select)
            {
                Disk1_origin = select;
                PerformanceAnalysis_Type1 PA = new PerformanceAnalysis_Type1();
                PA.Content_1_1 = DataCenter.data_Input.Disk_Data[select].usage > 100 ? "100" : DataCenter.data_Input.Disk_Data[select].usage.ToString();
                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {
                    PA.Content_1_2 = DataCenter.data_Input.Disk_Data[select].temp.ToString();
                }
                else
                {
                    PA.Content_1_2 = (DataCenter.data_Input.Disk_Data[select].temp * 2).ToString();
                }
                // Read and write go into Content_1_4 and Content_1_5, and the Top5 list into
                // Content_1_3, so the slot numbers don't follow the on-screen order of the code.
                PA.Content_1_4 = DataCenter.data_Input.Disk_Data[select].read.ToString();
                PA.Content_1_5 = DataCenter.data_Input.Disk_Data[select].write.ToString();
                if (DataCenter.data_Input.Disk_Data[select].Top5[0] != "") { PA.Content_1_3 = "●   " + DataCenter.data_Input.Disk_Data[select].Top5[0]; }
                if (DataCenter.data_Input.Disk_Data[select].Top5[1] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[1]; }
                if (DataCenter.data_Input.Disk_Data[select].Top5[2] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[2]; }
                if (DataCenter.data_Input.Disk_Data[select].Top5[3] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[3]; }
                if (DataCenter.data_Input.Disk_Data[select].Top5[4] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[4]; }
                ToolTip_Disk1_Button.DataContext = PA;
            }
        }
        /// <summary>
        /// The disk marker and tooltip follow the disk row down by fan_height. They sit 74 below
        /// the button top of fan_height + 25, for example 74 + 250 + 25 = 349 with one or two fans.
        /// </summary>
        private void Disk1_ToolTip_Display()
        {
            Canvas.SetTop(ToolTip_Disk1_Button, 74 + fan_height + 25);
            Canvas.SetLeft(ToolTip_Disk1_Button, left);
            Canvas.SetLeft(Disk1_Sync, Sync_left);
            Canvas.SetTop(Disk1_Sync, 74 + fan_height + 25);
            Disk1_Sync.Visibility = Visibility.Visible;
            ToolTip_Disk1.Visibility = Visibility.Visible;
        }
        private void ChartMouseMove_4(object sender, MouseEventArgs e)
        {
            try
            {
                var chart = Chart_4;
                var pos = chart.ConvertToChartValues(e.GetPosition(chart));
                choose = pos.X * 2;
                select = Convert.ToInt16(choose);
                select_2 = Math.Round(choose, 2);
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
        private void DiskMouseLeave2(object sender, MouseEventArgs e)
        {
            if (!Disk2_Sync.IsMouseOver && !ToolTip_Disk2_Button.IsMouseOver)
            {
                Not_Display();
            }
        }
        /// <summary>
        /// Same as Disk1_ToolTip_Set but with the usage2, temp2, read2 and write2 fields. It builds
        /// its list from the same Top5 array of the sample.
        /// </summary>
        private void Disk2_ToolTip_Set()
        {
            if (Disk2_origin != select)
            {
                Disk2_origin = select;
                PerformanceAnalysis_Type1 PA = new PerformanceAnalysis_Type1();
                PA.Content_1_1 = DataCenter.data_Input.Disk_Data[select].usage2 > 100 ? "100" : DataCenter.data_Input.Disk_Data[select].usage2.ToString();
                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {
                    PA.Content_1_2 = DataCenter.data_Input.Disk_Data[select].temp2.ToString();
                }
                else
                {
                    PA.Content_1_2 = (DataCenter.data_Input.Disk_Data[select].temp2 * 2).ToString();
                }
                PA.Content_1_4 = DataCenter.data_Input.Disk_Data[select].read2.ToString();
                PA.Content_1_5 = DataCenter.data_Input.Disk_Data[select].write2.ToString();
                if (DataCenter.data_Input.Disk_Data[select].Top5[0] != "") { PA.Content_1_3 = "●   " + DataCenter.data_Input.Disk_Data[select].Top5[0]; }
                if (DataCenter.data_Input.Disk_Data[select].Top5[1] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[1]; }
                if (DataCenter.data_Input.Disk_Data[select].Top5[2] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[2]; }
                if (DataCenter.data_Input.Disk_Data[select].Top5[3] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[3]; }
                if (DataCenter.data_Input.Disk_Data[select].Top5[4] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.Disk_Data[select].Top5[4]; }
                ToolTip_Disk2_Button.DataContext = PA;
            }
        }
        private void Disk2_ToolTip_Display()
        {
            // The second disk's tooltip sits 275 lower than the first disk's (349 against 74),
            // while its marker uses the same top as the first disk's marker.
            Canvas.SetTop(ToolTip_Disk2_Button, 349 + fan_height + 25);
            Canvas.SetLeft(ToolTip_Disk2_Button, left);
            Canvas.SetLeft(Disk2_Sync, Sync_left);
            Canvas.SetTop(Disk2_Sync, 74 + fan_height + 25);
            Disk2_Sync.Visibility = Visibility.Visible;
            ToolTip_Disk2.Visibility = Visibility.Visible;
        }
        private void ChartMouseMove5(object sender, MouseEventArgs e)
        {
            try
            {
                var chart = Chart5;
                var pos = chart.ConvertToChartValues(e.GetPosition(chart));
                choose = pos.X * 2;
                select = Convert.ToInt16(choose);
                select_2 = Math.Round(choose, 2);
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
            if (!GPU_Sync.IsMouseOver && !ToolTip_GPU_Button.IsMouseOver)
            {
                Not_Display();
            }
        }
        /// <summary>
        /// The GPU tooltip puts usage and memory in Content_1_1 and Content_1_2, the Top5 list in
        /// Content_1_3 and the temperature in Content_1_4.
        /// </summary>
        private void GPU_ToolTip_Set()
        {
            if (GPU_origin != select)
            {
                GPU_origin = select;
                PerformanceAnalysis_Type1 PA = new PerformanceAnalysis_Type1();
                PA.Content_1_1 = DataCenter.data_Input.GPU_Data[select].usage.ToString();
                PA.Content_1_2 = DataCenter.data_Input.GPU_Data[select].mem.ToString();
                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {
                    PA.Content_1_4 = DataCenter.data_Input.GPU_Data[select].temp.ToString();
                }
                else
                {
                    PA.Content_1_4 = (DataCenter.data_Input.GPU_Data[select].temp * 2).ToString();
                }
                if (DataCenter.data_Input.GPU_Data[select].Top5[0] != "") { PA.Content_1_3 = "●   " + DataCenter.data_Input.GPU_Data[select].Top5[0]; }
                if (DataCenter.data_Input.GPU_Data[select].Top5[1] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.GPU_Data[select].Top5[1]; }
                if (DataCenter.data_Input.GPU_Data[select].Top5[2] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.GPU_Data[select].Top5[2]; }
                if (DataCenter.data_Input.GPU_Data[select].Top5[3] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.GPU_Data[select].Top5[3]; }
                if (DataCenter.data_Input.GPU_Data[select].Top5[4] != "") { PA.Content_1_3 += "\n●   " + DataCenter.data_Input.GPU_Data[select].Top5[4]; }
                ToolTip_GPU_Button.DataContext = PA;
            }
        }
        private void GPU_ToolTip_Display()
        {
            // The GPU row moves down by 275 when the second disk panel is shown, which is the 525
            // - 250 difference in disk height. Both values are then lifted 5 pixels.
            if (disk_count > 1)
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
        /// Maps a fractional sample index to pixels and spreads the usable width of 1767 over count
        /// - 1 gaps from a base of 639.5. Example: count 121 gives 14.725 per sample, and input
        /// 20.52 gives 941.66.
        /// </summary>
        private void Left_Position(double input, double Width)
        {
            left = 0;
            double dis = (1767.0 / ((double)DataCenter.data_Input.count - 1));
            Sync_left = 639.5 + (dis * input);
            // Past 2000 pixels the tooltip flips to the left of the marker so it stays in view
            // (marker - 25 - Width + 70). Otherwise it sits 120 pixels to the right of the
            // unshifted position, as in 941.66 → 1061.66.
            if (Sync_left > 2000)
            {
                left = Sync_left - 25 - Width + 70;
            }
            else
            {
                left = Sync_left + 50 + 70;
            }
            // Then the marker itself moves 70 right, as in 941.66 → 1011.66. Sample 0 would give
            // 709.5, which the clamp below raises to 710.
            Sync_left += 70;

            // A negative index, from the pointer left of the first sample, pins the marker at 710.
            // The next check also keeps any position at or above 710.
            if (Math.Round(input, 1) < 0)
            {
                Sync_left = 710;
            }
            if (Sync_left < 710)
            {
                Sync_left = 710;
            }
        }
        /// <summary>
        /// Builds every visible tooltip for the same sample. It builds the second disk, fan and GPU
        /// tooltips only when the constructor showed those panels, and uses the same fan_count
        /// branches.
        /// </summary>
        private void Sync_Display(double input)
        {
            CPU_ToolTip_Set();
            RAM_ToolTip_Set();
            Disk1_ToolTip_Set();
            if (disk_count > 1)
            {
                Disk2_ToolTip_Set();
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
            if (dGPU_exist == 1)
            {
                GPU_ToolTip_Set();
            }

            // The widths are ActualWidth values from the last layout pass, so content set just
            // above may not be measured yet. Fan tooltips are not measured but get the same width.
            double[] maxWidth = { ToolTip_CPU_Button.ActualWidth, ToolTip_RAM_Button.ActualWidth, ToolTip_Disk1_Button.ActualWidth,
                ToolTip_Disk2_Button.ActualWidth, ToolTip_GPU_Button.ActualWidth};
            ToolTip_CPU_Button.Width = maxWidth.Max();
            ToolTip_RAM_Button.Width = maxWidth.Max();
            ToolTip_Disk1_Button.Width = maxWidth.Max();
            ToolTip_Disk2_Button.Width = maxWidth.Max();
            ToolTip_GPU_Button.Width = maxWidth.Max();

            // Placement uses the shared widest width, so every tooltip and marker lines up in one
            // column across the charts.
            Left_Position(input, maxWidth.Max());

            CPU_ToolTip_Display();
            RAM_ToolTip_Display();
            Disk1_ToolTip_Display();
            if (disk_count > 1)
            {
                Disk2_ToolTip_Display();
            }
            if (dGPU_exist == 1)
            {
                GPU_ToolTip_Display();
            }
            // Fan tooltips get the shared width only after being placed, unlike the others, which
            // are widened before Left_Position runs.
            if (fan_count == 1)
            {
                Fan1_ToolTip_Display();
                ToolTip_Fan1_Button.Width = maxWidth.Max();
            }
            else if (fan_count == 2)
            {
                Fan2_ToolTip_Display();
                ToolTip_Fan2_Button.Width = maxWidth.Max();
            }
            else if (fan_count == 3)
            {
                Fan3_ToolTip_Display();
                ToolTip_Fan3_Button.Width = maxWidth.Max();
            }
        }
        /// <summary>
        /// Hides every tooltip as soon as the pointer is over any tooltip box, so the boxes don't
        /// stay open under the pointer.
        /// </summary>
        private void MouseEnter(object sender, MouseEventArgs e)
        {
            if (ToolTip_CPU_Button.IsMouseOver || ToolTip_RAM_Button.IsMouseOver || ToolTip_Disk1_Button.IsMouseOver ||
                ToolTip_Disk2_Button.IsMouseOver || ToolTip_GPU_Button.IsMouseOver ||
                ToolTip_Fan1_Button.IsMouseOver || ToolTip_Fan2_Button.IsMouseOver || ToolTip_Fan3_Button.IsMouseOver)
            {
                Not_Display();
            }
        }
        /// <summary>
        /// Collapses all eight tooltips and markers and sets every *_origin to -1, so the next
        /// hover rebuilds the content even for the sample last shown.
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
        }
        /// <summary>
        /// Setting the origins to -1 here means index 0 also triggers a build on the first hover,
        /// since 0 is their default value.
        /// </summary>
        private void PerfRec_Load(object sender, RoutedEventArgs e)
        {
            CPU_origin = -1; RAM_origin = -1; Disk1_origin = -1; Disk2_origin = -1; GPU_origin = -1;
            Fan1_origin = -1; Fan2_origin = -1; Fan3_origin = -1;

            // Degree_Temperature 0 uses the plain style names and 1 the names ending in _F. Any
            // other value keeps the styles already set.
            if (DataCenter.PlatformInfo.Degree_Temperature == 0)
            {
                Btn_CPU.Style = FindResource("Style_Button_PA_CPU") as Style;
                if (DataCenter.data_Input.disk_temp != 0) Btn_Disk.Style = FindResource("Style_Button_PA_Disk") as Style;
                Btn_Disk2.Style = FindResource("Style_Button_PA_Disk2") as Style;
                Btn_GPU.Style = FindResource("Style_Button_PA_GPU") as Style;
                ToolTip_CPU_Button.Style = FindResource("Style_Button_ToolTip_CPU") as Style;
                if (DataCenter.data_Input.disk_temp != 0) ToolTip_Disk1_Button.Style = FindResource("Style_Button_ToolTip_Disk") as Style;
                ToolTip_Disk2_Button.Style = FindResource("Style_Button_ToolTip_Disk") as Style;
                ToolTip_GPU_Button.Style = FindResource("Style_Button_ToolTip_GPU") as Style;
            }
            else if (DataCenter.PlatformInfo.Degree_Temperature == 1)
            {
                // Same style swap as the branch above, using the names ending in _F.
                Btn_CPU.Style = FindResource("Style_Button_PA_CPU_F") as Style;
                if (DataCenter.data_Input.disk_temp != 0) Btn_Disk.Style = FindResource("Style_Button_PA_Disk_F") as Style;
                Btn_Disk2.Style = FindResource("Style_Button_PA_Disk2_F") as Style;
                Btn_GPU.Style = FindResource("Style_Button_PA_GPU_F") as Style;
                ToolTip_CPU_Button.Style = FindResource("Style_Button_ToolTip_CPU_F") as Style;
                if (DataCenter.data_Input.disk_temp != 0) ToolTip_Disk1_Button.Style = FindResource("Style_Button_ToolTip_Disk_F") as Style;
                ToolTip_Disk2_Button.Style = FindResource("Style_Button_ToolTip_Disk_F") as Style;
                ToolTip_GPU_Button.Style = FindResource("Style_Button_ToolTip_GPU_F") as Style;
            }
        }

        /// <summary>
        /// Nothing is done when the control unloads.
        /// </summary>
        private void PerfRec_UnLoad(object sender, RoutedEventArgs e)
        {
        }
    }
}
