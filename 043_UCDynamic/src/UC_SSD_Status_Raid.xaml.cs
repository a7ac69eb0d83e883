/*
 * Builds a two-disk RAID status panel from a C_SSD_Raid_Struct. The total, free and used sizes and
 * the pie describe the array as a whole. Temperature, model and life cycle are shown per disk in
 * slots 1 and 2. Each step is logged through C_Log. The constructor reads entries 0 and 1 of
 * CTemperature and Model directly, so both arrays need at least two entries. It writes UseSize and
 * FTemperature back into the data. ThreadUpdateUI refreshes the temperatures on the UI thread for
 * as many disks as DataCenter.DiskCount reports.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Management;
using ixleRex;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_SSD_Status_Raid.xaml 的互動邏輯
    /// </summary>
    public partial class UC_SSD_Status_Raid : UserControl
    {
        public UC_SSD_Status_Raid(C_SSD_Raid_Struct data)
        {
            InitializeComponent();

            C_Log.Print("Raid UI");
            //Total
            String[] result = data.TotalDiskSize.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
            // The whole-number part of the combined size, for example "953.8" becomes "953". If
            // the split leaves no entries, this line throws before anything is shown.
            C_Log.Print("TotalSize :"+result[0]);
            SSD_Total.Text = "Total:" + result[0] + "GB";
            String[] freeResult = data.FreeDiskSize.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
            C_Log.Print("FreeSize:" + freeResult[0]);
            SSD_Free.Text = freeResult[0];
            int u = 0;
            try
            {
                int _free;
                int _total;
                int _used;
                _free = Convert.ToInt32(freeResult[0]);
                _total = Convert.ToInt32(result[0]);
                _used = _total - _free;
                C_Log.Print("UsedSize:" + _used.ToString());
                SSD_Used.Text = _used.ToString();
                data.UseSize =_used.ToString();
                // Example: total 1000 and free 250 give used 750 and u = 75. A parse failure or a
                // total of 0 ends in the empty catch, and u stays 0.
                u = (_used * 100) / _total;

            }
            catch
            {

            }
            // These reads sit outside any try, so fewer than two temperature entries make the
            // constructor throw.
            SSD_CTemp_Value1.Text = data.CTemperature[0];
            SSD_CTemp_Value2.Text = data.CTemperature[1];
            C_Log.Print("CTemperature1:" + data.CTemperature[0]);
            C_Log.Print("CTemperature2:" + data.CTemperature[1]);
            // One try covers both disks. If disk 1 fails after disk 0 succeeded, disk 0's
            // Fahrenheit text is also reset to "N/A", although data.FTemperature[0] has already
            // been written.
            try
            {
                int nTemp = Convert.ToInt32(Convert.ToInt32(data.CTemperature[0]) * 9 / 5 + 32);
                data.FTemperature[0] = nTemp.ToString();
                SSD_FTemp_Value1.Text = nTemp.ToString();
                C_Log.Print("FTemperature1:" + data.CTemperature[0]);
                nTemp = Convert.ToInt32(Convert.ToInt32(data.CTemperature[1]) * 9 / 5 + 32);
                data.FTemperature[1] = nTemp.ToString();
                SSD_FTemp_Value2.Text = nTemp.ToString();
                C_Log.Print("FTemperature2:" + data.CTemperature[1]);
            }
            catch
            {
                SSD_FTemp_Value1.Text = "N/A";
                SSD_FTemp_Value2.Text = "N/A";
            }

            SSD_Model1.Text = data.Model[0];
            C_Log.Print("Model1:" + data.Model[0]);
            SSD_Model2.Text = data.Model[1];
            C_Log.Print("Model2:" + data.Model[1]);

            Sys_Pie_1.Update_Value(u);


            // Every LifeCycle entry is logged, but only indexes 0 and 1 change the UI. The bands
            // match the single-disk panels, with no -1 case, so -1 shows as bad.
            for (int index = 0; index < data.LifeCycle.Length; index++)
            {
                C_Log.Print("Life"+index.ToString()+":"+data.LifeCycle[index].ToString());
                if (data.LifeCycle[index] >= 51)
                {
                    if (index == 0)
                    {
                        LifeImage1.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Healthy");
                        SSD_Healthy1.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Healthy");
                        SSD_Healthy1.Text = (string)TryFindResource("T_String_Healthy");
                    }
                    else if (index == 1)
                    {
                        LifeImage2.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Healthy");
                        SSD_Healthy2.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Healthy");
                        SSD_Healthy2.Text = (string)TryFindResource("T_String_Healthy");
                    }
                }
                else if (data.LifeCycle[index] >= 21 && data.LifeCycle[index] <= 50)
                {
                    if (index == 0)
                    {
                        LifeImage1.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Good");
                        SSD_Healthy1.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Good");
                        SSD_Healthy1.Text = (string)TryFindResource("T_String_Good");
                    }
                    else if (index == 1)
                    {
                        LifeImage2.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Good");
                        SSD_Healthy2.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Good");
                        SSD_Healthy2.Text = (string)TryFindResource("T_String_Good");
                    }
                }
                else if (data.LifeCycle[index] >= 11 && data.LifeCycle[index] <= 20)
                {
                    if (index == 0)
                    {
                        LifeImage1.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Warning");
                        SSD_Healthy1.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Warning");
                        SSD_Healthy1.Text = (string)TryFindResource("T_String_Warning");
                    }
                    else if (index == 1)
                    {
                        LifeImage2.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Warning");
                        SSD_Healthy2.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Warning");
                        SSD_Healthy2.Text = (string)TryFindResource("T_String_Warning");
                    }
                }
                else
                {
                    if (index == 0)
                    {
                        LifeImage1.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Bad");
                        SSD_Healthy1.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Bad");
                        SSD_Healthy1.Text = (string)TryFindResource("T_String_Bad");
                    }
                    else if (index == 1)
                    {
                        LifeImage2.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Bad");
                        SSD_Healthy2.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Bad");
                        SSD_Healthy2.Text = (string)TryFindResource("T_String_Bad");
                    }
                }
            }
        }
        /// <summary>
        /// The loop runs up to DataCenter.DiskCount, not temp.Length, so temp needs at least that
        /// many entries. The delegate reads the caller's array when it runs later, not when it is
        /// queued.
        /// </summary>
        public void ThreadUpdateUI(String[] temp)
        {
            this.Dispatcher.BeginInvoke(new Action(delegate
            {
                for (int index = 0; index < DataCenter.DiskCount; index++)
                {
                    // Drops the first four characters of each entry before use. Entries shorter
                    // than four characters throw here, outside the try. The trimmed string is
                    // written back into the caller's array.
                    temp[index] = temp[index].Substring(4, temp[index].Length - 4);
                    C_Log.Print("Thread UpdateTemp Raid:" + temp[index]);
                   
                   

                   
                    // Index 0 goes to the first slot, and any other index goes to the second, so
                    // with more than two disks the last one wins.
                    if (index ==0)
                    {

                        SSD_CTemp_Value1.Text = temp[index];

                    }
                    else
                    {
                        SSD_CTemp_Value2.Text = temp[index];
                    }

                    // Each disk has its own try, so a bad reading on one disk only sets that
                    // disk's Fahrenheit field to "N/A".
                    try
                    {
                        int nTemp = Convert.ToInt32(Convert.ToInt32(temp[index]) * 9 / 5 + 32);
                        if (index == 0)
                        {
                            SSD_FTemp_Value1.Text = nTemp.ToString();
                        }
                        else
                        {
                            SSD_FTemp_Value2.Text = nTemp.ToString();
                        }
                       


                    }
                    catch
                    {
                        if (index == 0)
                        {
                            SSD_FTemp_Value1.Text = "N/A";
                        }
                        else
                        {
                            SSD_FTemp_Value2.Text = "N/A";
                        }
                    }
                }
            }));

        }
    }
}
