/*
 * Runs a timed performance recording and then shows, captures and exports its result. The Create
 * button starts a run through DataCenter.perf_Fn with the chosen duration and shows a recording
 * view. Stop_Diagnosis starts a one-second timer that polls perf_Fn.check() until it returns "0",
 * then builds a UC_PerformanceRecord view. On load, a readable record file is shown; otherwise
 * device information fills the empty page. Catch_PNG renders the record view to a PNG under
 * perf_file_path, and the export popup copies the file path returned by perf_Fn.Get_File() to a
 * place the user picks.
 */
#region "Library"
#pragma warning disable CA1001, CS0169, CS1591, 0168

using CommonAPI;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Wpf;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Button = System.Windows.Controls.Button;
using Binding = System.Windows.Data.Binding;
using System.Runtime.CompilerServices;

#endregion

namespace UC_Dynamic
{
    public partial class UC_PerformanceAnalysis : System.Windows.Controls.UserControl
    {
        #region "Object"
        /// <summary>
        /// Filled by Bt_ExportReport_Click from perf_Fn.Get_File(). Index 0 is an image path used
        /// for the preview and for the copy, and indexes 1 and 2 fill the popup text.
        /// </summary>
        List<string> file_info = new List<string>();
        private string strQry = "";
        #endregion
        #region "Initial"
        UC_MainEntry ThisMainWindow;
        public UC_PerformanceRecord _UC_PerformanceRecord;
        public UC_Recording_Perf _UC_Recording_Perf;
        /// <summary>
        /// Polls for the end of a recording once Stop_Diagnosis sets its one-second interval and
        /// starts it.
        /// </summary>
        private DispatcherTimer Check_Status;
        /// <summary>
        /// Each tick captures the PNG and then stops the timer, so it acts as a one-shot delay
        /// before the capture.
        /// </summary>
        private DispatcherTimer Catch_Status;
        private int catch_png;
        int right;
        /// <summary>
        /// Set to 1 from Bt_Create_Click until check_status_Tick sees the run finish. While it is
        /// 1, Perf_Loaded leaves the recording view in place instead of rebuilding the page.
        /// </summary>
        int analysis;

        public UC_PerformanceAnalysis(UC_MainEntry _Mainwindow)
        {
            InitializeComponent();
            ThisMainWindow = _Mainwindow;
            // The language dictionary is chosen by display LCID. For example, LCID 1033 loads
            // MultiLang/1033.xaml from the UC_Analysis assembly.
            DataCenter.mMultiLangDictionary.Source = new System.Uri(String.Format("pack://application:,,,/UC_Analysis;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
            Resources.MergedDictionaries.Add(DataCenter.mMultiLangDictionary);
            Resources.MergedDictionaries.Add(DataCenter.resStyleDictionary);
            Resources.MergedDictionaries.Add(ThisMainWindow.resImageDictionary);
            Check_Status = new DispatcherTimer();
            Check_Status.Tick += check_status_Tick;
            Catch_Status = new DispatcherTimer();
            Catch_Status.Tick += catch_status_Tick;
            // Any failure to create the output folder or read disk names is caught here, so the
            // control can still be constructed.
            try
            {
                Directory.CreateDirectory(DataCenter.perf_file_path);
                DataCenter.BDI.Get_Disk_Name();
            }
            catch
            {

            }
        }

        #endregion
        #region "Page Action"
        private void Bt_Close_Click(object sender, RoutedEventArgs e)
        {
            Grid_NewAdd.Visibility = Visibility.Hidden;
        }
        private void Bt_NewDiagnosis_Click(object sender, RoutedEventArgs e)
        {
            Grid_NewAdd.Visibility = Visibility.Visible;
        }
        private void Bt_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Grid_NewAdd.Visibility = Visibility.Hidden;
        }
        private void Bt_Create_Click(object sender, RoutedEventArgs e)
        {
            // Marks a run as active before the views are swapped, so a Loaded event during
            // recording does not replace them.
            analysis = 1;
            Grid_Recording.Children.Clear();
            _UC_Recording_Perf = new UC_Recording_Perf();
            _UC_Recording_Perf.Set_Current_Page(DataCenter.DisplayName[0]);
            Grid_Recording.Children.Add(_UC_Recording_Perf);
            Grid_NewAdd.Visibility = Visibility.Hidden;
            Grid_RecordContent.Visibility = Visibility.Hidden;
            Grid_Empty.Visibility = Visibility.Hidden;
            Grid_Recording.Visibility = Visibility.Visible;
            bt_Main.Visibility = Visibility.Hidden;

            // During a run, the hidden-variant close button is shown and the normal close button
            // is collapsed.
            _UC_Recording_Perf.bt_Close_recordnig_hidden.Visibility = Visibility.Visible;
            _UC_Recording_Perf.bt_Close_recordnig.Visibility = Visibility.Collapsed;

            // Each run gets a fresh Perf_Fn, and the duration text from chk_Time is passed to it
            // as is.
            DataCenter.perf_Fn = new Perf_Fn();
            DataCenter.perf_Fn.start(chk_Time.Text);
            // Only the checkbox is cleared here. DataCenter.data_Input.sync keeps its previous
            // value until Cb_Sync_Click or Perf_Loaded writes it.
            cb_Sync.IsChecked = false;
        }
        private void Bt_Diagnosis_Click(object sender, RoutedEventArgs e)
        {
            Grid_NewAdd.Visibility = Visibility.Visible;
        }
        internal void Stop_Diagnosis()
        {
            // Starts polling rather than acting at once. The results view is only built after
            // check_status_Tick sees perf_Fn report completion.
            Check_Status.Interval = new TimeSpan(0, 0, 1);
            Check_Status.Start();
        }
        private void Cb_Sync_Click(object sender, RoutedEventArgs e)
        {
            // The checkbox state is copied into the shared data_Input.sync flag (1 or 0), and a
            // matching on or off event is logged.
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
        private void check_status_Tick(object sender, EventArgs e)
        {
            // A result of "0" means the run is finished. Any other value leaves the timer running,
            // so the check repeats each second.
            if (DataCenter.perf_Fn.check() == "0")
            {
                Check_Status.Stop();
                Grid_RecordContent.Children.Clear();
                _UC_PerformanceRecord = new UC_PerformanceRecord(this);
                Grid_RecordContent.Children.Add(_UC_PerformanceRecord);
                // The logged test length is the first character of chk_Time.Text times 60. For
                // example, "5 min" gives 5 * 60 = 300, followed by the record's time_total.
                DataCenter.DS.Data_send("Performance Analysis_Test_" + ((Convert.ToInt32(chk_Time.Text.Substring(0,1)) * 60)) + "_" +_UC_PerformanceRecord.time_total);
                Grid_RecordContent.Visibility = Visibility.Visible;
                Grid_NewAdd.Visibility = Visibility.Hidden;
                Grid_Empty.Visibility = Visibility.Hidden;
                Grid_Recording.Visibility = Visibility.Hidden;
                // The recording grid on the main entry's performance control is hidden as well, so
                // neither control keeps showing the recording state.
                DataCenter._UC_MainEntry._UC_Performance.Grid_Recording.Visibility = Visibility.Hidden;
                bt_Main.Visibility = Visibility.Visible;
                _UC_Recording_Perf.line.Stop();
                // Clearing the flag lets later Loaded events rebuild the page from the saved
                // record.
                analysis = 0;
            }
        }
        private void catch_status_Tick(object sender, EventArgs e)
        {
            Catch_PNG();
            Catch_Status.Stop();
        }
        /// <summary>
        /// Requires _UC_PerformanceRecord to exist. If it does not, or any drawing or file step
        /// throws, the exception is swallowed and no PNG is written.
        /// </summary>
        internal void Catch_PNG()
        {
            try
            {
                DrawingVisual dv = new DrawingVisual();
                // Each tooltip and sync marker of the record view is collapsed so none of them
                // appears in the captured image. They are not made visible again here.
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

                using (DrawingContext dc = dv.RenderOpen())
                {
                    // With Stretch.None, the brush paints Total_Height at its natural size into a
                    // rectangle 2620 wide and as tall as the element. Content wider than 2620 is
                    // cut off.
                    VisualBrush dg = new VisualBrush(_UC_PerformanceRecord.Total_Height) { Stretch = Stretch.None };
                    dc.DrawRectangle(dg, null, new System.Windows.Rect(new System.Windows.Point(0, 0), new System.Windows.Point(2620, _UC_PerformanceRecord.Total_Height.ActualHeight)));
                    dc.Close();
                }

                // The height is rounded to whole pixels. At 96 dpi one pixel equals one
                // device-independent unit, so the bitmap matches the drawn rectangle.
                int n = Convert.ToInt32(_UC_PerformanceRecord.Total_Height.ActualHeight);
                RenderTargetBitmap rtb = new RenderTargetBitmap(2620, n, 96, 96, PixelFormats.Pbgra32);
                rtb.Render(dv);
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(rtb));
                string time_stame = DataCenter.perf_Read.Perf_Data.time.total + "_" + DataCenter.perf_Read.Perf_Data.time.start;
                // Slashes, colons and spaces are removed so the record's total and start times can
                // be used inside a file name.
                time_stame = time_stame.Replace("/", "").Replace(":", "").Replace(" ", "");
                // The en-US culture keeps the yyyyMMddHHmmss suffix in plain digits, which makes
                // each capture's name differ by the second it was taken.
                string filename = "PerfAnal_FullScan_" + time_stame + "_" + DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                // The folder path and file name are joined directly, so perf_file_path must end
                // with a separator. File.Create overwrites a file of the same name.
                using (var stream = File.Create(DataCenter.perf_file_path + filename + ".png"))
                {
                    encoder.Save(stream);
                }
            }
            catch (Exception ex)
            {

            }
        }
        private void Bt_ExportReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The PNG is captured before Get_File is read, and the popup is shown before its
                // texts are set. An error in any step is swallowed by the catch below.
                Catch_PNG();
                pop.Visibility = Visibility.Visible;
                file_info = DataCenter.perf_Fn.Get_File();
                pop_T1.Text = this.FindResource("T_PA_Pop_Title").ToString();
                pop_T2.Text = file_info[1];
                pop_T3.Text = file_info[2];
                string img_Name = file_info[0];
                // Uri(string) is given file_info[0] as is, so that entry must be an absolute path
                // for the preview to load.
                pop_Detail_image.Source = new BitmapImage(new Uri(img_Name));
                DataCenter.DS.Data_send("Performance Analysis_Watch_Export_Click");
            }
            catch
            {

            }
        }
        private void pop_Close_Click(object sender, RoutedEventArgs e)
        {
            pop.Visibility = Visibility.Collapsed;
        }
        private void pop_Export_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // The export click is logged before the dialog opens, so it is recorded even if
                // the user cancels.
                DataCenter.DS.Data_send("Performance Analysis_Output_Export_Click");

                System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                saveFileDialog.Filter = "PNG Image|*.png";
                saveFileDialog.FileName = "SaveAs_log_format";
                saveFileDialog.FilterIndex = 2;
                saveFileDialog.RestoreDirectory = true;
                // If the report popup was never filled, file_info is empty. This index then
                // throws, and the outer catch ends the method silently.
                string filePath = file_info[0];
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string pathSave = saveFileDialog.FileName;
                    try
                    {
                        // Overwrites any file already at the chosen path. Success or failure shows
                        // a localized message in the same message panel.
                        File.Copy(filePath, pathSave, true);
                        L_pop_Msg.Visibility = Visibility.Visible;
                        L_pop_Msg_T.Text = this.FindResource("T_HWDiag_Msg_Export_P").ToString();
                    }
                    catch
                    {
                        L_pop_Msg.Visibility = Visibility.Visible;
                        L_pop_Msg_T.Text = this.FindResource("T_HWDiag_Msg_Export_F").ToString();
                    }
                    // Moves focus to the message button so the result can be dismissed from the
                    // keyboard.
                    MSG_btn.Focus();
                }
            }
            catch
            {

            }
        }
        private void L_pop_Msg_Ok_Click(object sender, RoutedEventArgs e)
        {
            L_pop_Msg.Visibility = Visibility.Hidden;
        }
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Drags whichever application window is active, because the control holds no reference
            // to its host window.
            Window win = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            win.DragMove();
        }
        private void Perf_Loaded(object sender, RoutedEventArgs e)
        {
            // The language dictionary is reloaded on every load, so a change in display LCID takes
            // effect the next time the page appears.
            DataCenter.mMultiLangDictionary.Source = new System.Uri(String.Format("pack://application:,,,/UC_Analysis;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
            // A new Data_Send replaces the shared DataCenter.DS each time the page loads, before
            // the main-page event is logged.
            DataCenter.DS = new Data_Send();
            DataCenter.DS.Data_send("Performance Analysis_MainPage_Click");
            if (analysis != 1)
            {
                if (System.IO.File.Exists(DataCenter.perf_file_path + DataCenter.perf_file_name) == true)
                {
                    Grid_RecordContent.Children.Clear();
                    _UC_PerformanceRecord = new UC_PerformanceRecord(this);
                    // A file_status of 1 means the saved record loaded, so it is shown. Otherwise
                    // the page falls back to device information, as it does when no record file
                    // exists.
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


            // The sync flag is written again from the checkbox on each load, so
            // DataCenter.data_Input.sync matches what the user sees.
            if (cb_Sync.IsChecked == true)
            {
                DataCenter.data_Input.sync = 1;
            }
            else
            {
                DataCenter.data_Input.sync = 0;
            }
        }
        private void Perf_UnLoaded(object sender, RoutedEventArgs e)
        {
            right = 0;
        }

        #endregion
        #region "Function"
        /// <summary>
        /// Fills the device summary: CPU, RAM, an optional discrete GPU and up to two disks.
        /// Failures are written to small text files in perf_file_path instead of being shown.
        /// </summary>
        internal void Get_Device_Info_Main()
        {
            try
            {
                DataCenter.BDI.Get_Device_Info();
                DataCenter.BDI.Read_Disk();
                // If no disks were read, the disk names are fetched again and read once more
                // before the page is filled.
                if (DataCenter.BDI.Disk_Name.Count==0)
                {
                    DataCenter.BDI.Get_Disk_Name();
                    DataCenter.BDI.Read_Disk();
                }
                CPU_Name.Text = DataCenter.BDI.CPU_Name;
                RAM_Name.Text = DataCenter.BDI.RAM_Name;
                // The discrete GPU row appears only when a non-empty name was found.
                if (DataCenter.BDI.dGPU_Name!="")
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
                    // With two or more disks, the first two names go into the two-disk layout.
                    // With exactly one, the single-disk layout is used. Any further disks are not
                    // shown.
                    if (DataCenter.BDI.Disk_Name.Count > 1)
                    {
                        Disk_Name_2_1.Text = DataCenter.BDI.Disk_Name[0];
                        Disk_Name_2_2.Text = DataCenter.BDI.Disk_Name[1];
                        Disk_1.Visibility = Visibility.Hidden;
                        Disk_2.Visibility = Visibility.Visible;
                    }
                    else if (DataCenter.BDI.Disk_Name.Count>0)
                    {
                        Disk_Name_1_1.Text = DataCenter.BDI.Disk_Name[0];
                        Disk_2.Visibility = Visibility.Hidden;
                        Disk_1.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // With no disks, the count (0) is written to a text file. A failure while
                        // writing this file is ignored.
                        try
                        {
                            using (var fileStream = File.Create(DataCenter.perf_file_path + "error_Disk_Name.txt"))
                            {
                                // The BOM flag does not affect GetBytes, so the written file has
                                // no byte order mark.
                                Byte[] title = new UTF8Encoding(true).GetBytes("Disk_Name : " + DataCenter.BDI.Disk_Name.Count);
                                fileStream.Write(title, 0, title.Length);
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
                        // Each log uses File.Create, so a new error overwrites the previous text
                        // in that file instead of adding to it.
                        using (var fileStream = File.Create(DataCenter.perf_file_path + "error_Disk_Name_Main.txt"))
                        {
                            Byte[] title = new UTF8Encoding(true).GetBytes("Perf Anal Disk : " + ex.ToString());
                            fileStream.Write(title, 0, title.Length);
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
                    // Errors from reading device information, or from setting the CPU, RAM or GPU
                    // fields, end up here. The page then keeps whatever text it had before.
                    using (var fileStream = File.Create(DataCenter.perf_file_path + "error_Get_Device_Info_Main.txt"))
                    {
                        Byte[] title = new UTF8Encoding(true).GetBytes("Perf Anal Get_Device_Info_Main : " + ex.ToString());
                        fileStream.Write(title, 0, title.Length);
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
