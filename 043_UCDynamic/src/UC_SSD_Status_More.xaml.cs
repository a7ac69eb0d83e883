/*
 * Builds a single-disk status panel from a C_SSD_Struct in the constructor. It trims the size
 * strings to whole numbers, fills in total, free and used, and feeds the used percentage to
 * Sys_Pie_1. It also derives a Fahrenheit reading and picks an image, brush and text resource for
 * the life-cycle band. The constructor writes UseSize and FTemperature back into the passed data
 * object. ThreadUpdateUI later refreshes only the two temperature fields through the Dispatcher,
 * so a worker thread can call it.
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
    /// UC_SSD_Status_More.xaml 的互動邏輯
    /// </summary>
    public partial class UC_SSD_Status_More : UserControl
    {
        public UC_SSD_Status_More(C_SSD_Struct data)
        {
            InitializeComponent();
            String[]  result;
            // Splitting on "." keeps only the integer part, so "476.9" becomes "476".
            // TotalDiskSize needs at least one character other than "." or result[0] throws.
            result=data.TotalDiskSize.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);

           
           
            C_Log.Print("More Total:" + result[0]);
            SSD_Total.Text = "Total:" + result[0] + "GB";
            String[] freeResult = data.FreeDiskSize.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
            // If the free size is unknown, the whole disk is shown as free and the used size is
            // forced to 0 below.
            if (freeResult[0]== "N/A")
            {
                SSD_Free.Text = result[0];
                C_Log.Print("More Free:" + result[0]);
            }
            else
            {
                SSD_Free.Text = freeResult[0];
                C_Log.Print("More Free:" + freeResult[0]);
            }
            int u = 0;
            // Example: total 500 and free 200 give used 300 and u = 30000/500 = 60. If a string
            // does not parse or the total is 0, the catch swallows the error, u stays 0, and any
            // text already set stays.
            try
            {
                if (freeResult[0] == "N/A")
                {
                    SSD_Used.Text = "0";
                    data.UseSize = "0";
                    u = 0;

                }
                else
                {
                    int _free = Convert.ToInt32(freeResult[0]);
                    int _total = Convert.ToInt32(result[0]);
                    int _used = _total - _free;
                    SSD_Used.Text = _used.ToString();
                    data.UseSize = _used.ToString();
                    u = (_used * 100) / _total;

                }
              
            }
            catch
            {

            }

            SSD_CTemp_Value.Text = data.CTemperature;
           
            try
            {
                // Celsius to Fahrenheit in integer math, so "40" gives 40*9/5+32 = 104. A
                // non-numeric value shows "N/A" and leaves data.FTemperature unchanged.
                int nTemp = Convert.ToInt32(Convert.ToInt32(data.CTemperature) * 9 / 5 + 32);
                data.FTemperature = nTemp.ToString();
                SSD_FTemp_Value.Text = nTemp.ToString();

            }
            catch
            {
                SSD_FTemp_Value.Text = "N/A";
            }

            SSD_Model.Text = data.Model;


            Sys_Pie_1.Update_Value(u);
            // Bands: 51 and above is healthy, 21–50 good, 11–20 warning, and -1 is also shown as
            // healthy. Everything else, including 0–10 and other negatives, falls to bad.
            if (data.LifeCycle >= 51)
            {
                LifeImage.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Healthy");
                SSD_Healthy.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Healthy");
                SSD_Healthy.Text =(string)TryFindResource("T_String_Healthy");
            }
            else if (data.LifeCycle >= 21 && data.LifeCycle <= 50 )
            {
                LifeImage.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Good");
                SSD_Healthy.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Good");
                SSD_Healthy.Text =(string)TryFindResource("T_String_Good");
            }
            else if (data.LifeCycle >= 11 && data.LifeCycle <= 20)
            {
                LifeImage.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Warning");
                SSD_Healthy.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Warning");
                SSD_Healthy.Text =(string)TryFindResource("T_String_Warning") ;
            }
            else if (data.LifeCycle == -1)
            {
                LifeImage.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Healthy");
                SSD_Healthy.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Healthy");
                SSD_Healthy.Text =(string)TryFindResource("T_String_Healthy");

            }
            else
            {
                LifeImage.Source = (ImageSource)TryFindResource("PNG_SSD_LifeCycle_Bad");
                SSD_Healthy.Foreground = (SolidColorBrush)TryFindResource("Style_Color_SysDiagnosis_LifeCycle_Bad");
                SSD_Healthy.Text = (string)TryFindResource("T_String_Bad");
            }

        }
        /// <summary>
        /// BeginInvoke queues the work on the UI thread and returns at once. Unlike the
        /// constructor, it does not store the Fahrenheit value back into any data object.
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
