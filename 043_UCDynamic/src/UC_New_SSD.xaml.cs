/*
 * Fills a disk card from a C_SSD_Struct. The constructor parses the size strings into GB values
 * and a used percentage, converts the Celsius temperature into a second Fahrenheit gauge, picks a
 * health image, colour and label from LifeCycle, and hides the backup and restore buttons. The
 * struct is kept in _data so the Loaded handler can redo the health mapping and apply the saved
 * temperature unit. Later readings arrive through UpdateTemperature on the UI thread, or through
 * ThreadUpdateUI from any thread. The backup and restore handlers copy this card's model name,
 * index and tag onto the shared DataCenter._SystemDiagnosis before calling its handlers.
 */
using static UC_Dynamic.DataCenter;
using ixleRex;
using System;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public partial class UC_New_SSD : UserControl
    {
        /// <summary>
        /// Passed on as str_Sector when backup or restore is clicked; this control only reads it.
        /// </summary>
        public int SSD_Index { get; set; }

        private C_SSD_Struct _data;

        public UC_New_SSD(C_SSD_Struct data)
        {
            InitializeComponent();
            C_Log.Print("Data:"+ data.Model);
            _data = data;
            // The info line is firmware and transfer mode, with MaxTransferMode appended only when
            // it is not empty.
            Info.Text = data.FirmwareRev + " / " + data.TransferMode;
            if (!string.IsNullOrEmpty(data.MaxTransferMode))
            {
                Info.Text = Info.Text + " / " + data.MaxTransferMode;
                C_Log.Print("Info:"+ data.FirmwareRev + data.TransferMode+" / " + data.MaxTransferMode);
            }
            else
            {
                C_Log.Print("Info:" + data.FirmwareRev +" / "+ data.TransferMode);
            }
            Sys_Pie_C.UI_CTemp();
            Sys_Pie_F.UI_FTemp();

            // Only the text before the first dot is kept, so "488386.5" yields 488386. An empty
            // string leaves no parts, so indexing throws and the total stays 0.
            string[] tempdiskdata = data.TotalDiskSize.Split(new string[] { ".", },
                StringSplitOptions.RemoveEmptyEntries);

            int SSD_Total_number = 0;

            try
            {
                 SSD_Total_number = Convert.ToInt32(tempdiskdata[0]);
            }
            catch { }

            // Divided by 1024 and rounded to two places for display as GB; for example, 488386
            // becomes 476.94.
            decimal TotalSize = Math.Round((decimal)SSD_Total_number / 1024, 2);
            SSD_Total.Text = "Total : " + TotalSize + " GB";
            C_Log.Print("Total : " + TotalSize + " GB");

            // Free size is parsed the same way. If parsing fails, free stays 0, which makes used
            // equal to the total.
            string[] tempfreediskdata = data.FreeDiskSize.Split(new string[] { ".", },
                                        StringSplitOptions.RemoveEmptyEntries);

            int Freesize_number = 0;

            try
            {
                Freesize_number = Convert.ToInt32(tempfreediskdata[0]);
            }
            catch { }

            decimal Freesize = Math.Round((decimal)Freesize_number / 1024, 2);
            // SSD_Free shows only the number, without the GB suffix the total carries.
            SSD_Free.Text = Freesize.ToString();
            
            C_Log.Print("Free:" + Freesize + "GB");

            int UsageSize = 0;

            try
            {
                // Used space is total minus free, in the input's units. data.UseSize receives this
                // raw difference, not the GB figure.
                int _temp = SSD_Total_number - Freesize_number;
                decimal _use = Math.Round((decimal)_temp / 1024, 2);
                SSD_Used.Text = _use.ToString();
                data.UseSize = _temp.ToString();
                // Integer percentage for the pie: 256000 used of 512000 gives 50. A zero total
                // throws here, which leaves UsageSize at 0 after the used text and UseSize have
                // already been set.
                UsageSize = _temp * 100 / SSD_Total_number;
            }
            catch { }

            try
            {
                // A CTemperature that does not parse skips both gauges and leaves FTemperature
                // unset.
                int C_Temperature = Convert.ToInt32(data.CTemperature);
                Sys_Pie_C.Update_CTempValue(C_Temperature);
                // Integer arithmetic truncates: 37 gives 333 / 5 = 66, plus 32 = 98.
                int FTemperature = Convert.ToInt32(C_Temperature * 9 / 5 + 32);
                Sys_Pie_F.Update_FTempValue(FTemperature);
                data.FTemperature = FTemperature.ToString();
            }
            catch { }

            Model.Text = data.Model;
            Sys_Pie_Size.Update_Value(UsageSize);
            Sys_Pie_Size.Tag = "Used";
            C_Log.Print("LifeCycle:" + data.LifeCycle);

            // Without OverOneYear, every disk shows Healthy whatever its LifeCycle. With it, 51
            // and up is Healthy, 21 to 50 is Good, and 11 to 20 is Warning. 10 or below, including
            // negatives, gets the Bad image and colour with the Warning text.
            if (DataCenter.OverOneYear)
            {
                if (data.LifeCycle >= 51)
                {
                    LifeImage.Source = (System.Windows.Media.ImageSource)TryFindResource("PNG_SSD_LifeCycle_Healthy");
                    SSD_Healthy.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Healthy");
                    SSD_Healthy.Text = (string)TryFindResource("T_String_Healthy");
                }
                else if (data.LifeCycle >= 21 && data.LifeCycle <= 50)
                {
                    LifeImage.Source = (System.Windows.Media.ImageSource)TryFindResource("PNG_SSD_LifeCycle_Good");
                    SSD_Healthy.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Good");
                    SSD_Healthy.Text = (string)TryFindResource("T_String_Good");
                }
                else if (data.LifeCycle >= 11 && data.LifeCycle <= 20)
                {
                    LifeImage.Source = (System.Windows.Media.ImageSource)TryFindResource("PNG_SSD_LifeCycle_Warning");
                    SSD_Healthy.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Warning");
                    SSD_Healthy.Text = (string)TryFindResource("T_String_Warning");
                }
                else
                {
                    LifeImage.Source = (System.Windows.Media.ImageSource)TryFindResource("PNG_SSD_LifeCycle_Bad");
                    SSD_Healthy.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Bad");
                    SSD_Healthy.Text = (string)TryFindResource("T_String_Warning");
                }
            }
            else
            {
                LifeImage.Source = (System.Windows.Media.ImageSource)TryFindResource("PNG_SSD_LifeCycle_Healthy");
                SSD_Healthy.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Healthy");
                SSD_Healthy.Text = (string)TryFindResource("T_String_Healthy");
            }

            C_Log.Print("Support_BackupRestore:False");

            // With both buttons hidden, Backup_Click and Restore_Click only run once the buttons
            // are made visible again.
            Btn_Backup.Visibility = System.Windows.Visibility.Hidden;
            Btn_Restore.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Same conversion as the constructor, for a caller already on the UI thread; unlike the
        /// constructor, it does not write data.FTemperature.
        /// </summary>
        public void UpdateTemperature(string temp)
        {
            try
            {
                int C_Temperature = Convert.ToInt32(temp);
                Sys_Pie_C.Update_CTempValue(C_Temperature);
                int FTemperature = Convert.ToInt32(C_Temperature * 9 / 5 + 32);
                Sys_Pie_F.Update_FTempValue(FTemperature);
                
            }
            catch { }
        }

        public void ThreadUpdateUI(string temp)
        {
            // Queues the update on the control's dispatcher so a worker thread can call it;
            // BeginInvoke returns before the gauges change.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // The -1000 value goes to both gauges unchanged; converting it would give
                    // -1768 on the Fahrenheit gauge.
                    if(temp == "-1000")
                    {
                        Sys_Pie_C.Update_CTempValue(-1000);
                        Sys_Pie_F.Update_FTempValue(-1000);
                    }
                    else
                    {
                        int C_Temperature = Convert.ToInt32(temp);
                        Sys_Pie_C.Update_CTempValue(C_Temperature);
                        int FTemperature = Convert.ToInt32(C_Temperature * 9 / 5 + 32);
                        Sys_Pie_F.Update_FTempValue(FTemperature);
                    }
                }
                catch { }
            }), System.Array.Empty<object>());
        }

        /// <summary>
        /// Makes the two checkboxes act as a pair: whichever is checked shows its gauge and clears
        /// the other.
        /// </summary>
        private void Check_Tempture_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Check_Celsius.IsChecked == true)
            {
                try
                {      
                    Sys_Pie_C.Visibility = System.Windows.Visibility.Visible;
                    Sys_Pie_F.Visibility = System.Windows.Visibility.Hidden;

                    // Checked can fire while InitializeComponent is still loading the XAML, before
                    // Check_Fahren has been assigned, which is why it is null-checked here.
                    if(Check_Fahren != null)
                        Check_Fahren.IsChecked = false;
                }
                catch { }
            }
            else if (Check_Fahren.IsChecked == true)
            {
                try
                {
                    Sys_Pie_C.Visibility = System.Windows.Visibility.Hidden;
                    Sys_Pie_F.Visibility = System.Windows.Visibility.Visible;
                    Check_Celsius.IsChecked = false;
                }
                catch { }
            }
        }

        private void Restore_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The shared fields are set before the handler is called, so it sees this disk's model
            // and index. A null Tag leaves the previous str_SectorTag in place.
            DataCenter._SystemDiagnosis.DiskModelName = Model.Text;
            DataCenter._SystemDiagnosis.str_Sector = SSD_Index.ToString();

            if (Tag != null)
                DataCenter._SystemDiagnosis.str_SectorTag = Tag.ToString();
            DataCenter._SystemDiagnosis.Btn_Restore_Click(sender, e);
        }

        private void Backup_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same hand-off as Restore_Click, ending in the backup handler.
            DataCenter._SystemDiagnosis.DiskModelName = Model.Text;

            DataCenter._SystemDiagnosis.str_Sector = SSD_Index.ToString();

            if (Tag != null)
                DataCenter._SystemDiagnosis.str_SectorTag = Tag.ToString();
            DataCenter._SystemDiagnosis.Btn_Backup_Click(sender, e);
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Repeats the constructor's health mapping from _data. Once the control is loaded,
            // TryFindResource also searches the resources of the elements it now sits in.
            if (DataCenter.OverOneYear)
            {
                if (_data.LifeCycle >= 51)
                {
                    LifeImage.Source = (System.Windows.Media.ImageSource)TryFindResource("PNG_SSD_LifeCycle_Healthy");
                    SSD_Healthy.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Healthy");
                    SSD_Healthy.Text = (string)TryFindResource("T_String_Healthy");
                }
                else if (_data.LifeCycle >= 21 && _data.LifeCycle <= 50)
                {
                    LifeImage.Source = (System.Windows.Media.ImageSource)TryFindResource("PNG_SSD_LifeCycle_Good");
                    SSD_Healthy.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Good");
                    SSD_Healthy.Text = (string)TryFindResource("T_String_Good");
                }
                else if (_data.LifeCycle >= 11 && _data.LifeCycle <= 20)
                {
                    LifeImage.Source = (System.Windows.Media.ImageSource)TryFindResource("PNG_SSD_LifeCycle_Warning");
                    SSD_Healthy.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Warning");
                    SSD_Healthy.Text = (string)TryFindResource("T_String_Warning");
                }
                else
                {
                    LifeImage.Source = (System.Windows.Media.ImageSource)TryFindResource("PNG_SSD_LifeCycle_Bad");
                    SSD_Healthy.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Bad");
                    SSD_Healthy.Text = (string)TryFindResource("T_String_Warning");
                }
            }
            else
            {
                LifeImage.Source = (System.Windows.Media.ImageSource)TryFindResource("PNG_SSD_LifeCycle_Healthy");
                SSD_Healthy.Foreground = (System.Windows.Media.SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Healthy");
                SSD_Healthy.Text = (string)TryFindResource("T_String_Healthy");
            }

            //Temperature unit setting.
            if (PlatformInfo.Degree_Temperature == 0)
            {
                Sys_Pie_C.Visibility = System.Windows.Visibility.Visible;
                Sys_Pie_F.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                Sys_Pie_C.Visibility = System.Windows.Visibility.Hidden;
                Sys_Pie_F.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }
}
