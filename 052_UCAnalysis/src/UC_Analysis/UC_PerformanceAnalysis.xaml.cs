/*
 * Runs the performance-analysis page as a WPF user control that shows one of three views: device
 * information when no saved record exists, a live recording view while a run is active, or the
 * finished record. State is shared through the static DataCenter members: perf_Fn runs the
 * collection, DS sends usage events, BDI reads the hardware, and perf_file_path holds output
 * files. Bt_Create_Click starts a run and sets analysis to 1. Stop_Diagnosis then polls
 * perf_Fn.check once a second until it returns "0", and the finished record replaces the recording
 * view. Export first renders the record to a PNG with Catch_PNG, then previews it and saves a
 * re-drawn copy.
 */
namespace UC_Analysis
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using System.Windows.Media.Imaging;
    using System.Collections.Generic;

    /// <summary>
    /// UC_PerformanceAnalysis.xaml 的互動邏輯
    /// </summary>
    public partial class UC_PerformanceAnalysis : UserControl
    {

        #region --- Parameter ---
        /// <summary>
        /// Main entry control passed to the constructor; only its image resource dictionary is used
        /// here.
        /// </summary>
        private UC_MainEntry ThisMainWindow;
        /// <summary>
        /// Finished-record view, rebuilt whenever a saved record is shown; Catch_PNG reads its
        /// chart and tooltip elements, so it must be set before a capture.
        /// </summary>
        public UC_PerformanceRecord _UC_PerformanceRecord;
        /// <summary>
        /// Recording view created by Bt_Create_Click; check_status_Tick later calls its
        /// line.Stop(), so a run must have been created before polling finishes.
        /// </summary>
        public UC_Recording_Perf _UC_Recording_Perf;
        /// <summary>
        /// One-second poll started by Stop_Diagnosis; it stops itself once perf_Fn.check reports
        /// "0".
        /// </summary>
        DispatcherTimer Check_Status;
        /// <summary>
        /// Each tick runs one PNG capture and then stops the timer, so every start yields a single
        /// capture.
        /// </summary>
        DispatcherTimer Catch_Status;
        private int catch_png;
        private int right;
        /// <summary>
        /// 1 while a run is in progress (set in Bt_Create_Click, cleared in check_status_Tick);
        /// Perf_Loaded leaves the page untouched while it is 1, so revisiting the page does not
        /// discard the recording view.
        /// </summary>
        private int analysis;
        /// <summary>
        /// Filled by perf_Fn.Get_File when the export popup opens: index 0 is the image path,
        /// indexes 1 and 2 are caption texts; pop_Export_Click reads index 0, so the popup must be
        /// opened first.
        /// </summary>
        private List<string> file_info = new List<string>();
        private string strQry = "";
        #endregion

        #region --- Equipment Setting ---
        /// <summary>
        /// Loads the language dictionary, merges the language, style and image dictionaries into
        /// this control, wires both timers, then makes sure the output folder exists and reads disk
        /// names; failures in that last step are swallowed so the control is still built.
        /// </summary>
        public UC_PerformanceAnalysis(UC_MainEntry _Mainwindow)
        {
            InitializeComponent();

            ThisMainWindow = _Mainwindow;
            // The dictionary file is named after the display LCID number, so LCID 1033 resolves to
            // MultiLang/1033.xaml; it must load before FindResource looks up captions such as
            // T_Analysis_Utility_Title.
            DataCenter.mMultiLangDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Analysis;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
            this.Resources.MergedDictionaries.Add(DataCenter.mMultiLangDictionary);
            this.Resources.MergedDictionaries.Add(DataCenter.resStyleDictionary);
            this.Resources.MergedDictionaries.Add(ThisMainWindow.resImageDictionary);

            Check_Status = new DispatcherTimer();
            Check_Status.Tick += new EventHandler(check_status_Tick);

            Catch_Status = new DispatcherTimer();
            Catch_Status.Tick += new EventHandler(catch_status_Tick);

            try
            {
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(DataCenter.perf_file_path);
                DataCenter.BDI.Get_Disk_Name();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sizes and places the title icon per UI platform stage, in device-independent units;
        /// stages not listed hide it. For example, Stage_3_A gets a 145 by 145 icon with a -50 top
        /// margin that lifts it above its row.
        /// </summary>
        private void Change_Title_Icon_Style(UInt32 UI_Platform)
        {
            switch (UI_Platform)
            {
                case (UInt32)PlatformInfo.CALConfig.UI_PLATFORM.UI_Platform_Stage_1_A:
                case (UInt32)PlatformInfo.CALConfig.UI_PLATFORM.UI_Platform_Stage_2_A:
                    Setting_icon_ic_title.Width = 50;
                    Setting_icon_ic_title.Height = 50;
                    Setting_icon_ic_title.Visibility = Visibility.Visible;
                    Setting_icon_ic_title.Margin = new Thickness(0, 10, 10, 0);
                    break;
                case (UInt32)PlatformInfo.CALConfig.UI_PLATFORM.UI_Platform_Stage_3_A:
                    Setting_icon_ic_title.Width = 145;
                    Setting_icon_ic_title.Height = 145;
                    Setting_icon_ic_title.Margin = new Thickness(0, -50, 10, 0);
                    Setting_icon_ic_title.Visibility = Visibility.Visible;
                    Setting_icon_ic_title.VerticalAlignment = VerticalAlignment.Top;
                    break;
                case (UInt32)PlatformInfo.CALConfig.UI_PLATFORM.UI_Platform_Stage_7_Rock:
                case (UInt32)PlatformInfo.CALConfig.UI_PLATFORM.UI_Platform_Stage_EVT1:
                case (UInt32)PlatformInfo.CALConfig.UI_PLATFORM.UI_Platform_Stage_EVT2:
                case (UInt32)PlatformInfo.CALConfig.UI_PLATFORM.UI_Platform_Stage_DVT1:
                    Setting_icon_ic_title.Width = 200;
                    Setting_icon_ic_title.Height = 200;
                    Setting_icon_ic_title.Margin = new Thickness(-50, -98, 10, 0);
                    Setting_icon_ic_title.Visibility = Visibility.Visible;
                    Setting_icon_ic_title.VerticalAlignment = VerticalAlignment.Top;
                    break;
                case (UInt32)PlatformInfo.CALConfig.UI_PLATFORM.UI_Platform_Stage_5_Comet:
                    Setting_icon_ic_title.Width = 200;
                    Setting_icon_ic_title.Height = 180;
                    Setting_icon_ic_title.Margin = new Thickness(0, -60, 10, 0);
                    Setting_icon_ic_title.Visibility = Visibility.Visible;
                    Setting_icon_ic_title.VerticalAlignment = VerticalAlignment.Top;
                    break;
                default:
                    Setting_icon_ic_title.Visibility = Visibility.Hidden;
                    break;
            }
        }
        #endregion

        #region --- Event ---
        /// <summary>
        /// Hides the new-diagnosis panel and asks the main UI to remove its pop-up mask, the
        /// reverse of Bt_NewDiagnosis_Click.
        /// </summary>
        private void Bt_Close_Click(object sender, RoutedEventArgs e)
        {
            Grid_NewAdd.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
        private void Bt_NewDiagnosis_Click(object sender, RoutedEventArgs e)
        {
            Grid_NewAdd.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
        }

        private void Bt_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Grid_NewAdd.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Starts a run. It marks the run active, swaps in a new recording view, shows only the
        /// recording grid, starts a fresh collector and resets the sync box before dropping the
        /// mask.
        /// </summary>
        private void Bt_Create_Click(object sender, RoutedEventArgs e)
        {
            analysis = 1;
            // Clearing first keeps exactly one recording view in the grid.
            Grid_Recording.Children.Clear();
            _UC_Recording_Perf = new UC_Recording_Perf();
            _UC_Recording_Perf.Set_Current_Page(DataCenter.DisplayName[0]);
            Grid_Recording.Children.Add(_UC_Recording_Perf);

            Grid_NewAdd.Visibility = Visibility.Hidden;
            Grid_RecordContent.Visibility = Visibility.Hidden;
            Grid_Empty.Visibility = Visibility.Hidden;
            Grid_Recording.Visibility = Visibility.Visible;
            bt_Main.Visibility = Visibility.Hidden;
            // Shows the alternate close button and collapses the normal one while recording.
            _UC_Recording_Perf.bt_Close_recordnig_hidden.Visibility = Visibility.Visible;
            _UC_Recording_Perf.bt_Close_recordnig.Visibility = Visibility.Collapsed;

            // A new Perf_Fn replaces any earlier one in DataCenter; polling and export later use
            // this instance.
            DataCenter.perf_Fn = new Perf_Fn();
            // chk_Time.Text is the selected item's label, for example "1 HR", and is passed on
            // unchanged.
            DataCenter.perf_Fn.start(chk_Time.Text);
            // Setting IsChecked from code does not raise Click, so Cb_Sync_Click does not run and
            // data_Input.sync is only refreshed on the next click or Perf_Loaded.
            cb_Sync.IsChecked = false;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void Bt_Diagnosis_Click(object sender, RoutedEventArgs e)
        {
            Grid_NewAdd.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
        }

        /// <summary>
        /// Despite its name, it only starts the one-second poll; the page changes in
        /// check_status_Tick once the collector reports completion.
        /// </summary>
        internal void Stop_Diagnosis()
        {
            Check_Status.Interval = new TimeSpan(0, 0, 1);
            Check_Status.Start();
        }

        /// <summary>
        /// Mirrors the checkbox into data_Input.sync as 1 or 0 and sends a matching usage event.
        /// </summary>
        private void Cb_Sync_Click(object sender, RoutedEventArgs e)
        {
            if (cb_Sync.IsChecked == true)
            {
                DataCenter.data_Input.sync = 1;
                DataCenter.DS.Data_send("Performance Analysis_Sync_On");
            }
            else
            {
                DataCenter.data_Input.sync = 0;
                DataCenter.DS.Data_send("Performance Analysis_Sync_Off");
            }
        }

        /// <summary>
        /// Each tick asks the collector for its state. Any value other than "0" leaves the timer
        /// running. On "0" it stops the timer before rebuilding, so no later tick repeats the work.
        /// It then loads the record view, sends the test event and switches to the record grid.
        /// </summary>
        private void check_status_Tick(object sender, EventArgs e)
        {
            if (DataCenter.perf_Fn.check() == "0")
            {
                Check_Status.Stop();

                Grid_RecordContent.Children.Clear();
                _UC_PerformanceRecord = new UC_PerformanceRecord(this);
                Grid_RecordContent.Children.Add(_UC_PerformanceRecord);
                // Convert.ToInt32 reads only the first character of the selected item, so "2
                // HR" becomes 2, times 60, which gives 120 minutes. This depends on every
                // option starting with a single digit.
                DataCenter.DS.Data_send("Performance Analysis_Test_" + (Convert.ToInt32(chk_Time.Text.Substring(0, 1)) * 60).ToString() + "_" + _UC_PerformanceRecord.time_total);

                Grid_RecordContent.Visibility = Visibility.Visible;
                Grid_NewAdd.Visibility = Visibility.Hidden;
                Grid_Empty.Visibility = Visibility.Hidden;
                Grid_Recording.Visibility = Visibility.Hidden;
                // Also hides the recording grid on the main entry's performance control, which is
                // a separate instance from this one.
                DataCenter._UC_MainEntry._UC_Performance.Grid_Recording.Visibility = Visibility.Hidden;
                bt_Main.Visibility = Visibility.Visible;
                // Stops the line in the recording view, which is now hidden.
                _UC_Recording_Perf.line.Stop();
                // Clearing the flag lets the next Perf_Loaded rebuild the page from the saved
                // file.
                analysis = 0;
            }
        }

        private void catch_status_Tick(object sender, EventArgs e)
        {
            Catch_PNG();
            Catch_Status.Stop();
        }

        /// <summary>
        /// Hides every tooltip and sync marker so the image holds only the charts. It then paints
        /// the Total_Height element into a 2620-pixel-wide bitmap at its current height and writes
        /// a PNG into perf_file_path. Any exception, such as a missing record view, is swallowed,
        /// and in that case no file is written.
        /// </summary>
        internal void Catch_PNG()
        {
            try
            {
                // The collapsed tooltips and markers are not restored afterwards.
                _UC_PerformanceRecord.ToolTip_CPU.Visibility = Visibility.Collapsed;
                _UC_PerformanceRecord.ToolTip_RAM.Visibility = Visibility.Collapsed;
                _UC_PerformanceRecord.ToolTip_Fan1.Visibility = Visibility.Collapsed;
                _UC_PerformanceRecord.ToolTip_Fan2.Visibility = Visibility.Collapsed;
                _UC_PerformanceRecord.ToolTip_Fan3.Visibility = Visibility.Collapsed;
                _UC_PerformanceRecord.ToolTip_Disk1.Visibility = Visibility.Collapsed;
                _UC_PerformanceRecord.ToolTip_Disk2.Visibility = Visibility.Collapsed;
                _UC_PerformanceRecord.ToolTip_GPU.Visibility = Visibility.Collapsed;

                _UC_PerformanceRecord.CPU_Sync.Visibility = Visibility.Collapsed;
                _UC_PerformanceRecord.RAM_Sync.Visibility = Visibility.Collapsed;
                _UC_PerformanceRecord.Fan1_Sync.Visibility = Visibility.Collapsed;
                _UC_PerformanceRecord.Fan2_Sync.Visibility = Visibility.Collapsed;
                _UC_PerformanceRecord.Fan3_Sync.Visibility = Visibility.Collapsed;
                _UC_PerformanceRecord.Disk1_Sync.Visibility = Visibility.Collapsed;
                _UC_PerformanceRecord.Disk2_Sync.Visibility = Visibility.Collapsed;
                _UC_PerformanceRecord.GPU_Sync.Visibility = Visibility.Collapsed;

                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    // Stretch.None draws the element at its natural size, so content wider than
                    // 2620 units is cut off rather than scaled.
                    var visualBrush = new VisualBrush(_UC_PerformanceRecord.Total_Height)
                    {
                        Stretch = Stretch.None
                    };

                    drawingContext.DrawRectangle(visualBrush, null,
                                   new Rect(0, 0, 2620, _UC_PerformanceRecord.Total_Height.ActualHeight));
                    drawingContext.Close();
                }

                // Convert.ToInt32 rounds to the nearest integer, so an ActualHeight of 1840.6
                // becomes 1841 pixels.
                int heigth = Convert.ToInt32(_UC_PerformanceRecord.Total_Height.ActualHeight);
                // At 96 DPI one device-independent unit is one pixel, so the bitmap size matches
                // the layout size.
                RenderTargetBitmap _screenShot = new RenderTargetBitmap(2620, heigth, 96, 96, PixelFormats.Pbgra32);
                _screenShot.Render(drawingVisual);
                PngBitmapEncoder pngBe = new PngBitmapEncoder();
                pngBe.Frames.Add(BitmapFrame.Create(_screenShot));

                // Joins the record's total and start values, then strips slashes, colons and
                // spaces; a total of "1 HR" and a start of "12:30:00" give "1HR_123000".
                string _time = DataCenter.perf_Read.Perf_Data.time.total + "_" + DataCenter.perf_Read.Perf_Data.time.start;
                _time = _time.Replace("/", "").Replace(":", "").Replace(" ", "");

                var cultureEnUs = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                // Formatting with en-US keeps the 14-digit timestamp in Gregorian digits whatever
                // the user's culture is.
                String perfanal_file_name = "PerfAnal_FullScan_" + _time + "_" + DateTime.Now.ToString("yyyyMMddHHmmss", cultureEnUs);
                // File.Create overwrites an existing file; perf_file_path is joined without a
                // separator, so it must already end with one.
                using (Stream output_png = File.Create(DataCenter.perf_file_path + perfanal_file_name + ".png"))
                {
                    pngBe.Save(output_png);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Takes a fresh capture, then asks the collector for the image path and two captions and
        /// shows them in the popup with the image as preview. Any exception ends the handler
        /// silently, skipping the usage event and the mask.
        /// </summary>
        private void Bt_ExportReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Catch_PNG();

                pop.Visibility = Visibility.Visible;
                file_info = DataCenter.perf_Fn.Get_File();
                pop_T1.Text = this.FindResource("T_Analysis_Utility_Title").ToString();
                pop_T2.Text = file_info[1];
                pop_T3.Text = file_info[2];
                string filePath = file_info[0];

                // Uri needs an absolute path here, so Get_File must return a full file path at
                // index 0.
                pop_Detail_image.Source = new BitmapImage(new System.Uri(filePath));
                DataCenter.DS.Data_send("Performance Analysis_Watch_Export_Click");
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                return;
            }
            catch
            {
                //do nothing
            }
        }

        /// <summary>
        /// Closes the export popup and removes the main UI mask.
        /// </summary>
        private void pop_Close_Click(object sender, RoutedEventArgs e)
        {
            pop.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Asks for a target file and, rather than copying bytes, redraws the captured PNG onto a
        /// new 96-DPI bitmap filled with the popup's background colour. Transparent areas from the
        /// Pbgra32 capture therefore become opaque in the saved file.
        /// </summary>
        private void pop_Export_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter.DS.Data_send("Performance Analysis_Output_Export_Click");
                System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                saveFileDialog.Filter = "PNG Image|*.png";
                saveFileDialog.FileName = "SaveAs_log_format";
                saveFileDialog.FilterIndex = 2;
                saveFileDialog.RestoreDirectory = true;

                // Read before the dialog opens; if file_info has no entries, the outer catch ends
                // the handler without showing a message.
                string SourceFilePath = file_info[0];

                //若使用者開啟保存視窗，並且選擇確定要保存後，才執行儲存檔案位置與檔名
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Bitmap.Save overwrites the chosen file if it already exists.
                    string targetFilePath = saveFileDialog.FileName;
                    try
                    {
                        // 複製檔案
                        using (System.Drawing.Image originalImage = System.Drawing.Image.FromFile(SourceFilePath))
                        {
                            // 確保 DPI 設置正確
                            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(originalImage.Width, originalImage.Height))
                            {
                                // 設置 DPI 為 96
                                bmp.SetResolution(96, 96);

                                // The Graphics object is disposed before bmp.Save, so all drawing
                                // is complete when the file is written.
                                using (var graphics = System.Drawing.Graphics.FromImage(bmp))
                                {
                                    // 讀取 POP_Background 背景顏色
                                    System.Windows.Media.Color bgColor = (POP_Background.Background as System.Windows.Media.SolidColorBrush)?.Color ?? System.Windows.Media.Colors.White;
                                    // Copies the WPF colour into a GDI+ colour channel by channel,
                                    // keeping alpha.
                                    System.Drawing.Color backgroundColor = System.Drawing.Color.FromArgb(bgColor.A, bgColor.R, bgColor.G, bgColor.B);
                                    graphics.Clear(backgroundColor);

                                    // 繪製原始圖片
                                    graphics.DrawImage(originalImage, 0, 0);
                                }

                                // 保存並覆蓋目標檔案
                                bmp.Save(targetFilePath, System.Drawing.Imaging.ImageFormat.Png);
                            }
                        }

                        // 顯示成功訊息
                        L_pop_Msg.Visibility = Visibility.Visible;
                        // The success text comes from the merged language dictionary.
                        L_pop_Msg_T.Text = this.FindResource("T_HWDiag_Msg_Export_P").ToString();
                    }
                    catch
                    {
                        // 顯示失敗訊息
                        L_pop_Msg.Visibility = Visibility.Visible;
                        // Any exception while loading, drawing or saving shows the failure text
                        // instead.
                        L_pop_Msg_T.Text = this.FindResource("T_HWDiag_Msg_Export_F").ToString();
                    }

                    // 確保 MSG_btn 獲得焦點
                    MSG_btn.Focus();
                }


            }
            catch
            {
            }
        }

        /// <summary>
        /// Dismisses the export result message.
        /// </summary>
        private void L_pop_Msg_Ok_Click(object sender, RoutedEventArgs e)
        {
            L_pop_Msg.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Drags whichever window is active when the control is pressed; DragMove needs the left
        /// button held, which holds inside this handler.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // begin dragging the window
            Window mainWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            mainWindow.DragMove();
        }

        /// <summary>
        /// Runs on every load. It reapplies the language source and icon style, creates a new event
        /// sender and logs the visit. Unless a run is active, it shows the saved record when the
        /// file exists and loads correctly, and otherwise the device-information view.
        /// </summary>
        private void Perf_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter.mMultiLangDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Analysis;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
            Change_Title_Icon_Style(DataCenter.PlatformInfo.UI_Platform);

            // Replaces DataCenter.DS on every load; all later events in this control go through
            // the newest sender.
            DataCenter.DS = new Data_Send();
            DataCenter.DS.Data_send("Performance Analysis_MainPage_Click");

            if (analysis != 1)
            {
                if (File.Exists(DataCenter.perf_file_path + DataCenter.perf_file_name))
                {
                    Grid_RecordContent.Children.Clear();
                    _UC_PerformanceRecord = new UC_PerformanceRecord(this);

                    // file_status 1 means the record view read the file; any other value falls
                    // back to device information.
                    if (_UC_PerformanceRecord.file_status == 1)
                    {
                        Grid_RecordContent.Children.Add(_UC_PerformanceRecord);

                        Grid_RecordContent.Visibility = Visibility.Visible;
                        Grid_NewAdd.Visibility = Visibility.Hidden;
                        Grid_Empty.Visibility = Visibility.Hidden;
                        Grid_Recording.Visibility = Visibility.Hidden;

                        bt_Main.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Get_Device_Info_Main();
                    }
                }
                else
                {
                    Get_Device_Info_Main();
                }
            }

            // Re-syncs data_Input.sync with the checkbox, since code may have changed IsChecked
            // without raising Click.
            if (cb_Sync.IsChecked == true)
                DataCenter.data_Input.sync = 1;
            else
                DataCenter.data_Input.sync = 0;
        }
        
        private void Perf_UnLoaded(object sender, RoutedEventArgs e)
        {
            right = 0;
        }

        /// <summary>
        /// Reads device and disk information and fills the labels. If no disk is found it retries
        /// once after re-reading disk names. The discrete GPU row is shown only for a non-empty
        /// name, and the disk panel is picked by disk count. Exceptions are written to error files
        /// under perf_file_path, and failures while writing those files are ignored.
        /// </summary>
        internal void Get_Device_Info_Main()
        {
            try
            {
                DataCenter.BDI.Get_Device_Info();
                DataCenter.BDI.Read_Disk();

                // A second name query and read is attempted when the first read returns no disks.
                if (DataCenter.BDI.Disk_Name.Count == 0)
                {
                    DataCenter.BDI.Get_Disk_Name();
                    DataCenter.BDI.Read_Disk();
                }

                CPU_Name.Text = DataCenter.BDI.CPU_Name;
                RAM_Name.Text = DataCenter.BDI.RAM_Name;
                if (DataCenter.BDI.dGPU_Name != "")
                {
                    dGPU_Name.Text = DataCenter.BDI.dGPU_Name;
                    dGPU.Visibility = Visibility.Visible;
                    dGPU_PIC.Visibility = Visibility.Visible;
                }
                else
                {
                    dGPU.Visibility = Visibility.Hidden;
                    dGPU_PIC.Visibility = Visibility.Hidden;
                }

                try
                {
                    // Chooses the panel matching the count; for example three disks fill
                    // Disk_Name_3_1 to 3_3, hide Disk_1 and show Disk_3.
                    if (DataCenter.BDI.Disk_Name.Count == 4)
                    {
                        Disk_Name_4_1.Text = DataCenter.BDI.Disk_Name[0];
                        Disk_Name_4_2.Text = DataCenter.BDI.Disk_Name[1];
                        Disk_Name_4_3.Text = DataCenter.BDI.Disk_Name[2];
                        Disk_Name_4_4.Text = DataCenter.BDI.Disk_Name[3];
                        Disk_1.Visibility = Visibility.Hidden;
                        Disk_4.Visibility = Visibility.Visible;
                    }
                    else if (DataCenter.BDI.Disk_Name.Count == 3)
                    {
                        Disk_Name_3_1.Text = DataCenter.BDI.Disk_Name[0];
                        Disk_Name_3_2.Text = DataCenter.BDI.Disk_Name[1];
                        Disk_Name_3_3.Text = DataCenter.BDI.Disk_Name[2];
                        Disk_1.Visibility = Visibility.Hidden;
                        Disk_3.Visibility = Visibility.Visible;
                    }
                    else if (DataCenter.BDI.Disk_Name.Count == 2)
                    {
                        Disk_Name_2_1.Text = DataCenter.BDI.Disk_Name[0];
                        Disk_Name_2_2.Text = DataCenter.BDI.Disk_Name[1];

                        Disk_1.Visibility = Visibility.Hidden;
                        Disk_2.Visibility = Visibility.Visible;
                    }
                    else if (DataCenter.BDI.Disk_Name.Count == 1)
                    {
                        Disk_Name_1_1.Text = DataCenter.BDI.Disk_Name[0];
                        Disk_2.Visibility = Visibility.Hidden;
                        Disk_1.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // With zero disks or more than four, no panel changes, and the count is
                        // written out, for example "Disk_Name : 5".
                        try
                        {
                            using (FileStream fs3 = File.Create(DataCenter.perf_file_path + "error_Disk_Name.txt"))
                            {
                                // GetBytes returns only the encoded text; the byte-order-mark flag
                                // does not add a mark to these bytes.
                                Byte[] Disk_Number = new UTF8Encoding(true).GetBytes("Disk_Name : " + DataCenter.BDI.Disk_Name.Count.ToString());
                                fs3.Write(Disk_Number, 0, Disk_Number.Length);
                            }
                        }
                        catch
                        {

                        }
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        // Concatenating the exception writes its full ToString text, and
                        // File.Create overwrites, so only the latest error is kept.
                        using (FileStream fs3 = File.Create(DataCenter.perf_file_path + "error_Disk_Name_Main.txt"))
                        {
                            Byte[] Disk_Number = new UTF8Encoding(true).GetBytes("Perf Anal Disk : " + ex);
                            fs3.Write(Disk_Number, 0, Disk_Number.Length);
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception rr)
            {
                try
                {
                    // Catches failures in the device or disk reads themselves and records them in
                    // a separate file.
                    using (FileStream fs3 = File.Create(DataCenter.perf_file_path + "error_Get_Device_Info_Main.txt"))
                    {
                        Byte[] Disk_Number = new UTF8Encoding(true).GetBytes("Perf Anal Get_Device_Info_Main : " + rr);
                        fs3.Write(Disk_Number, 0, Disk_Number.Length);
                    }
                }
                catch
                {

                }
            }

        }
        #endregion
    }
}
