/*
 * Builds the single-disk status panel from a C_SSD_Struct. It follows the same size, temperature
 * and life-cycle steps as UC_SSD_Status_More, except that it has no special handling for an "N/A"
 * free size or a life cycle of -1. The constructor writes UseSize and FTemperature back into the
 * data. Temperature refreshes come in two forms: UpdateTemperature for callers already on the UI
 * thread, and ThreadUpdateUI, which queues the same work through the Dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Management;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_SSD_Status_One.xaml 的互動邏輯
    /// </summary>
    public partial class UC_SSD_Status_One : UserControl
    {
        public UC_SSD_Status_One(C_SSD_Struct data)
        {
            InitializeComponent();
            //Total
            String[] result = data.TotalDiskSize.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
            SSD_Total.Text = "Total:" + result[0]+"GB";
            String[] freeResult = data.FreeDiskSize.Split(new string[] { "."}, StringSplitOptions.RemoveEmptyEntries);
            // No "N/A" check here. Such a value is shown as-is, then fails to convert below, so u
            // stays 0 and the used text is not set.
            SSD_Free.Text = freeResult[0];
            int u = 0;
            try
            {
                int _free = Convert.ToInt32(freeResult[0]);
                int _total = Convert.ToInt32(result[0]);
                int _used = _total - _free;
                SSD_Used.Text = _used.ToString();
                data.UseSize = _used.ToString();
                // Integer percentage: used 120 of total 240 gives 50.
                u = (_used * 100) / _total;

            }
            catch
            {

            }

            SSD_CTemp_Value.Text = data.CTemperature;  
           
            try
            {
                // Integer Fahrenheit conversion, for example 35 gives 35*9/5+32 = 95.
                int nTemp = Convert.ToInt32(Convert.ToInt32(data.CTemperature ) * 9 / 5 + 32);
                data.FTemperature = nTemp.ToString();
                SSD_FTemp_Value.Text=nTemp.ToString();

            }
            catch
            {
                SSD_FTemp_Value.Text = "N/A";
            }
           
            SSD_Model.Text = data.Model;


            Sys_Pie_1.Update_Value(u);
            // With no -1 case here, a life cycle of -1 falls to the bad band, as does anything
            // from 0 to 10.
            if (data.LifeCycle >= 51)
            {
                LifeImage.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Healthy");
                SSD_Healthy.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Healthy");
                SSD_Healthy.Text =(string)TryFindResource("T_String_Healthy");
            }
            else if (data.LifeCycle >= 21 && data.LifeCycle <= 50)
            {
                LifeImage.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Good");
                SSD_Healthy.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Good");
                SSD_Healthy.Text = (string)TryFindResource("T_String_Good");
            }
            else if (data.LifeCycle >= 11 && data.LifeCycle <= 20)
            {
                LifeImage.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Warning");
                SSD_Healthy.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Warning");
                SSD_Healthy.Text = (string)TryFindResource("T_String_Warning");
            }
            else
            {
                LifeImage.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Bad");
                SSD_Healthy.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Bad");
                SSD_Healthy.Text = (string)TryFindResource("T_String_Bad");
            }
           

        }
        /// <summary>
        /// Touches the controls directly, so it has to run on the UI thread. ThreadUpdateUI is the
        /// variant for other threads.
        /// </summary>
        public void UpdateTemperature(String temp)
        {
            SSD_CTemp_Value.Text = temp;

            try
            {
                int nTemp = Convert.ToInt32(Convert.ToInt32(temp) * 9 / 5 + 32);
                SSD_FTemp_Value.Text = nTemp.ToString();
            }
            catch
            {
                SSD_FTemp_Value.Text = "N/A";
            }


        }
        /// <summary>
        /// Queues the same Celsius and Fahrenheit refresh as UpdateTemperature onto the UI thread
        /// without waiting for it to run.
        /// </summary>
        public void ThreadUpdateUI(String temp)
        {
            this.Dispatcher.BeginInvoke(new Action(delegate
            {
                SSD_CTemp_Value.Text = temp;

                try
                {
                    int nTemp = Convert.ToInt32(Convert.ToInt32(temp) * 9 / 5 + 32);
                    SSD_FTemp_Value.Text = nTemp.ToString();

                }
                catch
                {
                    SSD_FTemp_Value.Text = "N/A";
                }
          }));

        }
    }
}
