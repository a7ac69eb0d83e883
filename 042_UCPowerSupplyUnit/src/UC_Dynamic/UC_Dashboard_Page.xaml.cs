/*
 * Shows a live power-supply dashboard and records chosen readings to CSV. While the main window's
 * dashboard canvas is visible, a one-second timer reads values from the main window and pushes
 * each into a newest-first history of at most 60 samples. Each history becomes path markup scaled
 * to a fixed range, and on the dispatcher the Path shapes are swapped into the chart canvases and
 * the value labels move beside the newest point. Screenshots render the control to PNG and copy it
 * to a picked folder. CSV recording appends one row per minute to a daily temp file and copies it
 * out until the entered time has elapsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Media.Animation;
using System.Windows.Interop;

using System.Xml.Linq;
using System.IO;

using System.Globalization;
using Microsoft.Win32;

using PELRAVEL.Data;

using Path = System.Windows.Shapes.Path;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Dashboard_Page.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Dashboard_Page : UserControl
    {
        //-----------------
        private static object CSVlocker = new object();

        /// <summary>
        /// Histories for the nine charts, newest sample at index 0, capped at 60 entries by
        /// Instert_Index. They are cleared when the dashboard canvas is hidden and by SetDefault,
        /// so a chart starts empty again afterwards.
        /// </summary>
        List<double> dTemperature = new List<double>();
        List<double> dFanSpeed = new List<double>();
        List<double> dEfficiency = new List<double>();
        List<double> dVoltage_12 = new List<double>();
        List<double> dVoltage_5 = new List<double>();
        List<double> dVoltage_3 = new List<double>();
        List<double> dWattage_CPU = new List<double>();
        List<double> dWattage_GPU = new List<double>();
        List<double> dWattage_TTL = new List<double>();

        /// <summary>
        /// Source of every reading used here, and owner of cv_Dashboard_Page, whose visibility
        /// decides whether AppTimer runs.
        /// </summary>
        private UC_PSUMainWindow ThisMainWindow;

        /// <summary>
        /// One-second tick that runs OnTimedEvent. It is started and stopped by
        /// UserControl_IsVisibleChanged and stopped by the close button.
        /// </summary>
        public DispatcherTimer AppTimer = new DispatcherTimer();
        /// <summary>
        /// Fires once after five seconds to hide both the CSV and the screenshot hint, then stops
        /// itself.
        /// </summary>
        private DispatcherTimer _hint_timer = new DispatcherTimer();
        /// <summary>
        /// Fires once after one second to turn the screenshot button back on.
        /// </summary>
        private DispatcherTimer _enable_timer = new DispatcherTimer();
        /// <summary>
        /// One tick per minute while recording. Each tick adds a row and recopies the CSV, and the
        /// ticks are counted against target_CSV_saveTimes.
        /// </summary>
        public DispatcherTimer _saveCSV_timer = new DispatcherTimer();

        /// <summary>
        /// Delegate types that wrap parameterless methods for Dispatcher.Invoke.
        /// </summary>
        private delegate void TimerDispatcherDelegate();
        private delegate void UpdateUIDispatcher();

        /// <summary>
        /// The cast value of each member is the slot in posY that CreateGraphicPathDataCut writes
        /// for that chart. UpdateGraphicPathUI reads slots 0 to 5 for the small charts and 6 to 8
        /// for CPU, GPU and total, so this order must stay as it is.
        /// </summary>
        private enum MoniterItem
        {
            Tem,
            FanSpeed,
            Eff,
            OV12V,
            OV5V,
            OV3V,
            OVCPU,
            GPU,
            TTL
        }

        /// <summary>
        /// Path markup rebuilt on every tick. Setting_Path compares strings against sPath_CPU_W and
        /// sPath_GPU_W by value to pick the stroke colour.
        /// </summary>
        private String sPath_Tem = "";   // Chart of Temperature top view.
        private String sPath_Fan = "";
        private String sPath_Eff = "";

        private String sPath_12V = "";
        private String sPath_5V = "";
        private String sPath_3V = "";

        private String sPath_CPU_W = "";
        private String sPath_GPU_W = "";
        private String sPath_TTL_W = "";

        /// <summary>
        /// Next serial number tried when today's _001 screenshot already exists in the shared
        /// folder. It is set back to 1 after a serial-named save.
        /// </summary>
        private int index_png = 1;

        //-------------------
        private double iCount_Tem = 0;
        private double iCurrent_Tem_Index = 0;
        private double iCount_Fan = 0;
        private double iCurrent_Fan_Index = 0;
        private double iCount_Eff = 0;
        private double iCurrent_Eff_Index = 0;


        //------------------
        private double iCount_12V = 0;
        private double iCurrent_12V_Index = 0;
        private double iCount_5V = 0;
        private double iCurrent_5V_Index = 0;
        private double iCount_3V = 0;
        private double iCurrent_3V_Index = 0;

        //------------------
        private double iCount_CPU = 0;
        private double iCurrent_CPU_Index = 0;
        private double iCount_GPU = 0;
        private double iCurrent_GPU_Index = 0;
        private double iCount_TTL = 0;
        private double iCurrent_TTL_Index = 0;

        private bool bUpdateAxis = false;
        /// <summary>
        /// Update_Y_Axis only reacts when these hold exactly 500 or 1300. The starting value of 100
        /// matches neither branch, so the axis labels are left as they are.
        /// </summary>
        private int flag_Axis_CPU = 100;
        private int flag_Axis_GPU = 100;
        //-------------------
        private string sCustPath = "";
        /// <summary>
        /// Destination folder for the timed CSV copies. It is copied from sCustPath when recording
        /// starts because Save_as_CSV clears sCustPath on the first tick.
        /// </summary>
        private string sCSVPath = "";
        /// <summary>
        /// Ticks done so far compared with the ticks wanted, which is hours * 60 + minutes. Both
        /// are set back to 0 when recording finishes.
        /// </summary>
        private int count_CSV_saveTimes = 0;
        private int target_CSV_saveTimes = 0;
        /// <summary>
        /// Kept as a field because the screenshot code reads its SelectedPath after FolderBrowser
        /// has returned.
        /// </summary>
        System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;

        /// <summary>
        /// Picks the folder the dialog opens in: Documents for CSV recording, Pictures for
        /// screenshots.
        /// </summary>
        private bool bMyDocuments = false;

        // The record item check flag.
        private bool bOutputW_GPU = false;
        /// <summary>
        /// Snapshot of the item checkboxes taken by CheckRecordItem when recording starts. The CPU
        /// column has no flag; Get_CSV_Data reads its checkbox live on every row.
        /// </summary>
        private bool bOutput12V = false;
        private bool bOutput5V = false;
        private bool bOutput3V = false;
        private bool bTemperature = false;
        private bool bFanSpeed = false;
        private bool bEfficiency = false;

        /// <summary>
        /// Y coordinate of the newest point of each chart, indexed by MoniterItem.
        /// CreateGraphicPathDataCut writes it and UpdateGraphicPathUI uses it to place the value
        /// labels. A chart that is not redrawn keeps its previous value.
        /// </summary>
        double[] posY = new double[9];

        /// <summary>
        /// Wires the timers without starting them and hooks the hour and minute boxes so their
        /// custom caret borders follow the caret and show only while the box has focus.
        /// </summary>
        public UC_Dashboard_Page(UC_PSUMainWindow _MainWindow)
        {
            InitializeComponent();

            ThisMainWindow = _MainWindow;

            string fullPath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData));

            AppTimer.Interval = new TimeSpan(0, 0, 0, 1);
            AppTimer.Tick += OnTimedEvent;

            // SelectionChanged also fires when the caret moves without a selection, so typing and
            // arrow keys both reposition the custom caret.
            tb_input_hour.SelectionChanged += (object sender, RoutedEventArgs e) =>
            {
                MoveCustomCaret_H();
            };

            tb_input_hour.LostFocus += (object sender, RoutedEventArgs e) =>
            {
                this.bo_Caret_imput_h.Visibility = Visibility.Hidden;
            };

            tb_input_hour.GotFocus += (object sender, RoutedEventArgs e) =>
            {
                this.bo_Caret_imput_h.Visibility = Visibility.Visible;
            };

            tb_input_minute.SelectionChanged += (object sender, RoutedEventArgs e) =>
            {
                MoveCustomCaret_M();
            };

            tb_input_minute.LostFocus += (object sender, RoutedEventArgs e) =>
            {
                this.bo_Caret_imput_m.Visibility = Visibility.Hidden;
            };

            tb_input_minute.GotFocus += (object sender, RoutedEventArgs e) =>
            {
                this.bo_Caret_imput_m.Visibility = Visibility.Visible;
            };

            //-- Setting the hint timer.
            _hint_timer.Interval = new TimeSpan(0, 0, 0, 5);
            _hint_timer.Tick += _hint_timer_Tick;

            _enable_timer.Interval = new TimeSpan(0, 0, 0, 1);
            _enable_timer.Tick += _enable_timer_Tick;

            // One minute per tick, so the entered hours and minutes convert directly into a tick
            // count in Check_Save_Times.
            _saveCSV_timer.Interval = new TimeSpan(0, 0, 1, 0);
            _saveCSV_timer.Tick += _saveCSV_timer_Tick;
        }

        /// <summary>
        /// Reads the main window's canvas visibility rather than the event arguments. Hiding it
        /// stops sampling and throws away all nine histories.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            if (ThisMainWindow.cv_Dashboard_Page.Visibility == Visibility.Visible)
            {
                AppTimer.Start();
            }
            else
            {
                AppTimer.Stop();

                dTemperature.Clear();
                dFanSpeed.Clear();
                dEfficiency.Clear();
                dVoltage_12.Clear();
                dVoltage_5.Clear();
                dVoltage_3.Clear();
                dWattage_CPU.Clear();
                dWattage_GPU.Clear();
                dWattage_TTL.Clear();
            }
        }

        private void OnTimedEvent(object sender, EventArgs e)
        {
            iCount_Tem = Convert.ToDouble(ThisMainWindow.dTempValue_tfr);
            // Scales the fan reading against 2500 to put it on the same 0 to 100 chart scale as
            // temperature. The label and chart use this value, while the CSV stores the raw
            // reading.
            iCount_Fan = ThisMainWindow.dFanSpeed_tfr / 2500 * 100;        //The fan speed range is 0 to 2500
            iCount_Eff = Convert.ToDouble(Math.Round(ThisMainWindow.dEff_tfr, 2));

            iCount_12V = Convert.ToDouble(ThisMainWindow.dDCout12V);
            iCount_5V = Convert.ToDouble(ThisMainWindow.dDCout5V);
            iCount_3V = Convert.ToDouble(ThisMainWindow.dDCout3V);

            iCount_CPU = Convert.ToDouble( ThisMainWindow.dDCout12V2V * ThisMainWindow.dDCout12V2I);    // Wattage = V*I

			iCount_GPU = Convert.ToDouble((ThisMainWindow.dDCout12V3V * ThisMainWindow.dDCout12V3I) +
											(ThisMainWindow.dDCout12V4V * ThisMainWindow.dDCout12V4I) +
											(ThisMainWindow.dDCout12V5V * ThisMainWindow.dDCout12V5I));
			iCount_TTL = Convert.ToDouble(ThisMainWindow.dPowerOut_tfr);

            // Cleared first so that a wattage chart for a device model other than 0 or 1, which no
            // branch below handles, ends up with empty markup instead of the previous tick's path.
            sPath_Tem = "";
            sPath_Fan = "";
            sPath_Eff = "";
            sPath_12V = "";
            sPath_5V = "";
            sPath_3V = "";
            sPath_CPU_W = "";
            sPath_GPU_W = "";
            sPath_TTL_W = "";

            //Save iCount_Tem to  dTemperature at 0 position.
            this.Instert_Index(dTemperature, iCount_Tem, iCurrent_Tem_Index);
            this.Instert_Index(dFanSpeed, iCount_Fan, iCurrent_Fan_Index);
            this.Instert_Index(dEfficiency, iCount_Eff, iCurrent_Eff_Index);

            this.Instert_Index(dVoltage_12, iCount_12V, iCurrent_12V_Index);
            this.Instert_Index(dVoltage_5, iCount_5V, iCurrent_5V_Index);
            this.Instert_Index(dVoltage_3, iCount_3V, iCurrent_3V_Index);

            this.Instert_Index(dWattage_CPU, iCount_CPU, iCurrent_CPU_Index);
            this.Instert_Index(dWattage_GPU, iCount_GPU, iCurrent_GPU_Index);
            this.Instert_Index(dWattage_TTL, iCount_TTL, iCurrent_TTL_Index);

            // Chek how many list in list of Temperature.
            if (dTemperature.Count() > 0)
            {
                //Base is 780 wide and 175 height.
                sPath_Tem = this.CreateGraphicPathDataCut(dTemperature, sPath_Tem, 780, 175, 100, 0, (int)MoniterItem.Tem);
            }

            // Ranges passed as upper and lower limits: temperature and fan 0 to 100, efficiency 60
            // to 100. Values outside a range plot above the top or below the bottom of the
            // 175-high chart.
            if (dFanSpeed.Count() > 0)
            {
                //Base is 780 wide and 175 height.
                sPath_Fan = this.CreateGraphicPathDataCut(dFanSpeed, sPath_Fan, 780, 175, 100, 0, (int)MoniterItem.FanSpeed);
            }

            if (dEfficiency.Count() > 0)
            {
                //Base is 780 wide and 175 height.
                sPath_Eff = this.CreateGraphicPathDataCut(dEfficiency, sPath_Eff, 780, 175, 100, 60, (int)MoniterItem.Eff);
            }

            // The 12V chart spans 11 to 13. For example, 12.0 V gives Y = 175 / (13 - 11) * (13 -
            // 12) = 87.5, which is halfway down. The 5V chart spans 4.6 to 5.4 and the 3.3V chart
            // spans 2.9 to 3.7.
            if (dVoltage_12.Count() > 0)
            {
                //Base is 780 wide and 175 height.
                sPath_12V = this.CreateGraphicPathDataCut(dVoltage_12, sPath_12V, 780, 175, 13, 11, (int)MoniterItem.OV12V);
            }

            if (dVoltage_5.Count() > 0)
            {
                //Base is 780 wide and 175 height.
                sPath_5V = this.CreateGraphicPathDataCut(dVoltage_5, sPath_5V, 780, 175, 5.4, 4.6, (int)MoniterItem.OV5V);
            }

            if (dVoltage_3.Count() > 0)
            {
                //Base is 780 wide and 175 height.
                sPath_3V = this.CreateGraphicPathDataCut(dVoltage_3, sPath_3V, 780, 175, 3.7, 2.9, (int)MoniterItem.OV3V);
            }

            // Wattage charts are 928 high, with full scale 1000 W for model 0 and 1300 W for model
            // 1. For example, 500 W on model 0 plots at Y = 928 / 1000 * (1000 - 500) = 464.
            if (dWattage_CPU.Count() > 0)
            {
                // Model 1000, 1300W the Higher wattage easy but 800, 500 not easy.
                if (DataCenter.deviceModel == 0)
                {
                    //Base is 780 wide and 928 height.
                    sPath_CPU_W = this.CreateGraphicPathDataCut(dWattage_CPU, sPath_CPU_W, 780, 928, 1000, 0, (int)MoniterItem.OVCPU);
                }
                else if (DataCenter.deviceModel == 1)
                {
                    //Base is 780 wide and 928 height.
                    sPath_CPU_W = this.CreateGraphicPathDataCut(dWattage_CPU, sPath_CPU_W, 780, 928, 1300, 0, (int)MoniterItem.OVCPU);
                }

            }

            if (dWattage_GPU.Count() > 0)
            {
                // Model 1000, 1300W the Higher wattage easy but 800, 500 not easy.
                if (DataCenter.deviceModel == 0)
                {
                    //Base is 780 wide and 928 height.
                    sPath_GPU_W = this.CreateGraphicPathDataCut(dWattage_GPU, sPath_GPU_W, 780, 928, 1000, 0, (int)MoniterItem.GPU);
                }
                else if (DataCenter.deviceModel == 1)
                {
                    //Base is 780 wide and 928 height.
                    sPath_GPU_W = this.CreateGraphicPathDataCut(dWattage_GPU, sPath_GPU_W, 780, 928, 1300, 0, (int)MoniterItem.GPU);
                }
            }

            if (dWattage_TTL.Count() > 0)
            {
                // Model 1000, 1300W the Higher wattage easy but 800, 500 not easy.
                if (DataCenter.deviceModel == 0)
                {
                    //Base is 780 wide and 928 height.
                    sPath_TTL_W = this.CreateGraphicPathDataCut(dWattage_TTL, sPath_TTL_W, 780, 928, 1000, 0, (int)MoniterItem.TTL);
                }
                else if (DataCenter.deviceModel == 1)
                {
                    //Base is 780 wide and 928 height.
                    sPath_TTL_W = this.CreateGraphicPathDataCut(dWattage_TTL, sPath_TTL_W, 780, 928, 1300, 0, (int)MoniterItem.TTL);
                }
            }

            //Update path data by timer with ui dispatcher.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(UpdateGraphicPathUI));
        }

        /// <summary>
        /// Puts the new sample at the front, so index 0 is the newest and becomes the right-most
        /// point of the chart.
        /// </summary>
        private void Instert_Index(List<double> list, double item, double item_index)
        {
            // Count the item in list and store the index.
            list.Insert(0, item);

            // Once the 61st sample is inserted, the oldest one at index 60 is dropped, keeping
            // exactly one minute of one-second samples.
            if (list.Count() > 60)
            {
                list.RemoveAt(60);
            }

            for (int i = 0; i < dTemperature.Count(); i++)
            {
                if (item == dTemperature[i])
                {
                    item_index = i;
                }
            }
        }

        /// <summary>
        /// Builds path markup that Geometry.Parse can read: a move to the bottom-right corner, then
        /// one line segment per sample from right to left, then a closing segment below the chart.
        /// The sPath argument is overwritten, so only the return value matters. Numbers use en-US
        /// formatting so decimals are written with a dot whatever the user's culture.
        /// </summary>
        private String CreateGraphicPathDataCut(List<double> list, String sPath, int _width, int _height, double upper, double lower, int _iTem)
        {
            //Create the graphic by double list with width, height, upper and lower limit, store the graphic in string.																						

            System.Globalization.NumberFormatInfo numofinfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-US").NumberFormat;

            //Step by step.
            //*1 Start position is right bottom.
            sPath = "M " + _width.ToString() + " " + _height.ToString();

            //*2 For each double in list, draw by minus to set position.
            // Mark -1 then will add the value of bottom position.
            int iValue = _height + 20;
            // Y used for the end segment and for negative samples: 20 below the chart bottom, for
            // example 195 for a 175-high chart.
            string sBottom = " " + iValue.ToString();

            // _width / 60 is integer division. For 780 this gives 13 + 0.2 = 13.2 per sample, so
            // sample 59 sits at x = 780 - 59 * 13.2 = 1.2.
            double AxsisX = (_width / 60) + 0.2;
            double AxsisY = 0;

            // Y comes from (height / (upper - lower)) * (upper - value), so the upper limit maps
            // to 0 at the top and the lower limit maps to height. For example, temperature 40 on 0
            // to 100 and 175 high gives 1.75 * 60 = 105.
            for (int i = 0; i < list.Count(); i++)
            {
                if (i == 0)  // Draw start position.
                {
                    // Use ui height to cut value, value = height/(upper - lower).							
                    AxsisY = (Convert.ToDouble(_height) / (upper - lower)) * (upper - list[i]);

                    double subSPathX = (Convert.ToDouble(_width) - (i * AxsisX));
                    sPath = sPath + " L " + subSPathX.ToString(numofinfo) + " " + AxsisY.ToString(numofinfo);

                    // The newest point's Y is saved for label placement. It is computed even for a
                    // negative value, because index 0 does not take the negative branch.
                    posY[_iTem] = AxsisY;

                }
                else if (list[i] >= 0)
                {
                    AxsisY = (Convert.ToDouble(_height) / (upper - lower)) * (upper - list[i]);

                    double subSPathX = (Convert.ToDouble(_width) - (i * AxsisX));
                    sPath = sPath + " L " + subSPathX.ToString(numofinfo) + " " + AxsisY.ToString(numofinfo);

                }
                else    // Draw not exist point to concat dot line between.
                {
                    // Negative samples are drawn down at the bottom line, with x spaced by
                    // whole-number steps and shifted 10 to the left.
                    double subSPathX = _width - 10 - (i * (_width / 60));
                    sPath = sPath + " L " + subSPathX.ToString(numofinfo) + sBottom;
                }

            }

            //Go to last x to bottom then draw last one bottom straight line to end.							
            double AxsisX2 = Convert.ToDouble(_width) - (list.Count() * AxsisX) - 5;
            // The end point sits past the oldest sample and below the chart. With 60 samples it is
            // 780 - 60 * 13.2 - 5 = -17, so the line leaves the left edge.
            return sPath = sPath + " L " + AxsisX2.ToString(numofinfo) + sBottom;
        }

        /// <summary>
        /// Runs on the UI thread through Dispatcher.Invoke. It replaces the Path in each chart
        /// canvas, fills the value text blocks and moves them next to the newest point using posY.
        /// </summary>
        private void UpdateGraphicPathUI()
        {
            // Clear all children, if not it will be add mutiple children every refresh.
            this.cv_Temperature_Graphic.Children.Clear();
            // cv_Total_Graphic is cleared once here and then receives three paths: CPU, GPU and
            // total.
            this.cv_FanSpeed_Graphic.Children.Clear();
            this.cv_Efficiency_Graphic.Children.Clear();
            this.cv_Voltage_12V_Graphic.Children.Clear();
            this.cv_Voltage_5V_Graphic.Children.Clear();
            this.cv_Voltage_3V_Graphic.Children.Clear();
            this.cv_Total_Graphic.Children.Clear();

            Path pathToFill = new Path();
            this.Setting_Path(pathToFill, sPath_Tem);

            Path FanPathToFill = new Path();
            this.Setting_Path(FanPathToFill, sPath_Fan);

            Path EffPathToFill = new Path();
            this.Setting_Path(EffPathToFill, sPath_Eff);

            Path OV12VPathToFill = new Path();
            this.Setting_Path(OV12VPathToFill, sPath_12V);

            Path OV5VPathToFill = new Path();
            this.Setting_Path(OV5VPathToFill, sPath_5V);

            Path OV3VPathToFill = new Path();
            this.Setting_Path(OV3VPathToFill, sPath_3V);

            Path OVCPUPathToFill = new Path();
            this.Setting_Path(OVCPUPathToFill, sPath_CPU_W);

            Path OVGPUPathToFill = new Path();
            this.Setting_Path(OVGPUPathToFill, sPath_GPU_W);

            Path OVTTLPathToFill = new Path();
            this.Setting_Path(OVTTLPathToFill, sPath_TTL_W);

            // Add current graghic path by path to temperature view.
            this.cv_Temperature_Graphic.Children.Add(pathToFill);
            this.cv_FanSpeed_Graphic.Children.Add(FanPathToFill);
            this.cv_Efficiency_Graphic.Children.Add(EffPathToFill);

            this.cv_Voltage_12V_Graphic.Children.Add(OV12VPathToFill);
            this.cv_Voltage_5V_Graphic.Children.Add(OV5VPathToFill);
            this.cv_Voltage_3V_Graphic.Children.Add(OV3VPathToFill);

            this.cv_Total_Graphic.Children.Add(OVCPUPathToFill);
            this.cv_Total_Graphic.Children.Add(OVGPUPathToFill);
            this.cv_Total_Graphic.Children.Add(OVTTLPathToFill);

            // The temperature label copies text already shown on the PSU page instead of
            // formatting iCount_Tem. The other labels round with N0, N1 or N2.
            this.tb_TempValue.Text = DataCenter._PSU.tb_content_Value_Temperature.Text;
            this.tb_FanSpeedValue.Text = string.Format("{0:N0}", iCount_Fan);
            this.tb_EffValue.Text = string.Format("{0:N0}", iCount_Eff);

            this.tb_12VValue.Text = string.Format("{0:N1}", iCount_12V);
            this.tb_5VValue.Text = string.Format("{0:N2}", iCount_5V);
            this.tb_3VValue.Text = string.Format("{0:N2}", iCount_3V);

            this.tb_CPUValue.Text = string.Format("{0:N0}", iCount_CPU);
            this.tb_GPUValue.Text = string.Format("{0:N0}", iCount_GPU);
            this.tb_TotalValue.Text = string.Format("{0:N0}", iCount_TTL);

            // A label goes 38 above the newest point when there is room. Otherwise it goes 18
            // below, so it stays inside the chart. For example, posY 100 gives a top margin of 62,
            // and posY 20 gives 38.
            if (posY != null && posY[0] > 38)
            {
                this.tb_TempValue.Margin = new Thickness(0, posY[0] - 38, 0, 0);
            }
            else
            {
                this.tb_TempValue.Margin = new Thickness(0, posY[0] + 18, 0, 0);
            }

            if (posY != null && posY[1] > 38)
            {
                this.tb_FanSpeedValue.Margin = new Thickness(0, posY[1] - 38, 0, 0);
            }
            else
            {
                this.tb_FanSpeedValue.Margin = new Thickness(0, posY[1] + 18, 0, 0);
            }

            if (posY != null && posY[2] > 38)
            {
                this.tb_EffValue.Margin = new Thickness(0, posY[2] - 38, 0, 0);
            }
            else
            {
                this.tb_EffValue.Margin = new Thickness(0, posY[2] + 18, 0, 0);
            }

            if (posY != null && posY[3] > 38)
            {
                this.tb_12VValue.Margin = new Thickness(0, posY[3] - 38, 0, 0);
            }
            else
            {
                this.tb_12VValue.Margin = new Thickness(0, posY[3] + 18, 0, 0);
            }

            if (posY != null && posY[4] > 38)
            {
                this.tb_5VValue.Margin = new Thickness(0, posY[4] - 38, 0, 0);
            }
            else
            {
                this.tb_5VValue.Margin = new Thickness(0, posY[4] + 18, 0, 0);
            }

            if (posY != null && posY[5] > 38)
            {
                this.tb_3VValue.Margin = new Thickness(0, posY[5] - 38, 0, 0);
            }
            else
            {
                this.tb_3VValue.Margin = new Thickness(0, posY[5] + 18, 0, 0);
            }


            // The wattage labels share a left margin of 856 and sit below their newest point by a
            // fixed offset: 104 for CPU, 84 for GPU and total.
            this.tb_CPUValue.Margin = new Thickness(856, posY[6] + 104, 0, 0);
            this.tb_GPUValue.Margin = new Thickness(856, posY[7] + 84, 0, 0);
            this.tb_TotalValue.Margin = new Thickness(856, posY[8] + 84, 0, 0);
        }

        /// <summary>
        /// Gives the Path its stroke and geometry. CPU and GPU get their own brush resources, and
        /// every other chart, including total, gets the common line colour. If parsing fails, the
        /// error is logged and Data stays unset, so that chart draws nothing this tick.
        /// </summary>
        private void Setting_Path(Path _path, String spath)
        {
            //Setting the Path infomation, set the color by ResourceDictionary.

            if (spath == sPath_CPU_W)
            {
                _path.Stroke = (SolidColorBrush)ThisMainWindow.FindResource("pt_Value_Line_Color_CPU");
            }
            else if (spath == sPath_GPU_W)
            {
                _path.Stroke = (SolidColorBrush)ThisMainWindow.FindResource("pt_Value_Line_Color_GPU");
            }
            else
            {
                _path.Stroke = (SolidColorBrush)ThisMainWindow.FindResource("pt_Value_Line_Color");
            }

            _path.StrokeThickness = 3;
            _path.Margin = new Thickness(0, 0, 0, 0);

            try
            {
                _path.Data = Geometry.Parse(spath);
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter(ex.ToString(), true);
            }
        }

        /// <summary>
        /// Sets the CPU and GPU upper-limit labels from flag_Axis_CPU and flag_Axis_GPU, clearing
        /// bUpdateAxis whenever a flag matched.
        /// </summary>
        private void Update_Y_Axis()
        {
            // Update for CPU text turn large or small axis.	
            if (flag_Axis_CPU == 500)
            {
                this.tb_content_Mark_Wattage_CPU_Upper_Limit.Text = "500";
                bUpdateAxis = false;
            }
            else if (flag_Axis_CPU == 1300)
            {
                this.tb_content_Mark_Wattage_CPU_Upper_Limit.Text = "1300";
                bUpdateAxis = false;
            }

            // Update for GPU text turn large or small axis.	
            if (flag_Axis_GPU == 500)
            {
                this.tb_content_Mark_Wattage_GPU_Upper_Limit.Text = "500";
                bUpdateAxis = false;
            }
            else if (flag_Axis_GPU == 1300)
            {
                this.tb_content_Mark_Wattage_GPU_Upper_Limit.Text = "1300";
                bUpdateAxis = false;
            }
        }

        //*************** Handle Button Event ***************//
        private void bt_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            // The timer is stopped before the canvases are cleared so that a pending tick does not
            // repaint them; hiding the main window's dashboard canvas then closes the page.
            AppTimer.Stop();

            // Clear all children, ii not it will be add mutiple children every refresh.
            this.cv_Temperature_Graphic.Children.Clear();
            this.cv_FanSpeed_Graphic.Children.Clear();
            this.cv_Efficiency_Graphic.Children.Clear();
            this.cv_Voltage_12V_Graphic.Children.Clear();
            this.cv_Voltage_5V_Graphic.Children.Clear();
            this.cv_Voltage_3V_Graphic.Children.Clear();
            this.cv_Total_Graphic.Children.Clear();

            ThisMainWindow.cv_Dashboard_Page.Visibility = Visibility.Hidden;
        }

        //It is used for hyperlink.
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the shared application-data folder in the shell. File.Exists is false for a
            // directory path, so CreateDirectory runs every time, and it does nothing when the
            // folder already exists.
            string fullPath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\",
                                         System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData));

            if (!File.Exists(fullPath))
            {
                Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\",
                                           System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)));
            }

            System.Diagnostics.Process.Start(fullPath);
        }

        private void Bt_Save_CSV_Click(object sender, RoutedEventArgs e)
        {
            // Shows the panel where the recording time and items are chosen; recording itself
            // starts from Bt_Save_Click.
            this.cv_SaveCSV_Page.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Asks for a destination folder (starting in Pictures) and checks that it is writable
        /// before taking the screenshot. The button is then disabled for one second, and the hint
        /// shows for five once the screenshot is saved.
        /// </summary>
        private void Bt_Save_PNG_Click(object sender, RoutedEventArgs e)
        {
            //Use system image to save image file.

            bMyDocuments = false;
            // An empty sCustPath after this call means the dialog was cancelled, in which case
            // nothing else happens.
            FolderBrowser();

            if (sCustPath != string.Empty)
            {
                if (TestCreatFile())
                {
                    // Renders this whole control, not only the charts.
                    bool bScreenshotSaved = save_FrameworkElement_as_Screenshot_File(this);

                    // The button is disabled for a second whether or not the save succeeded; only
                    // the hint depends on the result.
                    bt_Save_Screenshot.IsEnabled = false;
                    _enable_timer.Start();

                    if (bScreenshotSaved)
                    {
                        tb_content_Save_Screenshot_Hint.Visibility = Visibility.Visible;
                        _hint_timer.Start();
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("Destination folder access denied. Please choose other folder.");
                }
            }
            
        }

        /// <summary>
        /// Renders the element at 96 DPI into a Pbgra32 bitmap of its actual size and encodes it as
        /// PNG. It writes the file into the shared Screenshot folder and then copies it into the
        /// folder picked in the dialog. Returns false and logs if any step throws.
        /// </summary>
        private bool save_FrameworkElement_as_Screenshot_File(FrameworkElement element)
        {
            try
            {
                string fullscreenPath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Screenshot\",
                                        System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData));

                string screenshotFile = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Screenshot\{1}",
                                           System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                                           @"PSU_Screen_" + string.Format(System.DateTime.Now.ToString("yyyyMMdd") + "_001.png"));

                // The folder path is never an existing file, so this always calls CreateDirectory,
                // which is harmless when the folder exists.
                if (!File.Exists(fullscreenPath))
                {
                    Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Screenshot\",
                                               System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)));
                }

                RenderTargetBitmap rtb = new RenderTargetBitmap((int)element.ActualWidth,
                            (int)element.ActualHeight, 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);
                rtb.Render(element);


                PngBitmapEncoder png = new PngBitmapEncoder();
                png.Frames.Add(BitmapFrame.Create(rtb));

                string screenImageName = string.Format(@"PSU_Screen_" + string.Format(System.DateTime.Now.ToString("yyyyMMdd") + "_001.png"));

                string screenTempName = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Screenshot\{1}",
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                    @"PSU_Screen_" + string.Format(System.DateTime.Now.ToString("yyyyMMdd") + "_001.png"));


                // Looks for a free daily name in the shared folder. With _001 present and
                // index_png at 1, the first pass tries _001 again, then _002. If _002 is free the
                // loop ends with index_png at 3.
                while (File.Exists(screenTempName))
                {
                    string sfileindex = index_png.ToString("D3");
                    screenImageName = string.Format(@"PSU_Screen_" + string.Format(System.DateTime.Now.ToString("yyyyMMdd") + "_" + sfileindex + ".png"));
                    screenTempName = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Screenshot\{1}",
                        System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                        @"PSU_Screen_" + string.Format(System.DateTime.Now.ToString("yyyyMMdd") + "_" + sfileindex + ".png"));
                    index_png++;
                }


                string path = System.IO.Path.Combine(folderBrowserDialog1.SelectedPath, screenImageName);

                // The else branch is taken only when _001 was free, so it writes _001; the serial
                // branch also sets index_png back to 1 for the next screenshot.
                if (screenTempName != screenshotFile)
                {
                    FileStream stream = new FileStream(screenTempName, System.IO.FileMode.Create);
                    png.Save(stream);
                    stream.Close();

                    // Because path is already rooted, combining it with SelectedPath again gives
                    // path itself. The copy overwrites a same-named file in the picked folder,
                    // since the free-name search only looked in the shared folder.
                    File.Copy(screenTempName, System.IO.Path.Combine(folderBrowserDialog1.SelectedPath, path), true);

                    index_png = 1;
                }
                else    // File index = 1 first time.
                {
                    FileStream stream = new FileStream(screenshotFile, System.IO.FileMode.Create);
                    png.Save(stream);
                    stream.Close();

                    File.Copy(screenshotFile, System.IO.Path.Combine(folderBrowserDialog1.SelectedPath, path), true);
                }

                // Cleared so the next save must pick a folder again.
                sCustPath = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter(ex.ToString(), true);
                return false;
            }
        }

        #region Timer Event

        private void _hint_timer_Tick(object sender, EventArgs e)
        {
            // Hides both hints because this one timer serves the screenshot hint and the CSV hint.
            this.tb_content_Save_CSV_Hint.Visibility = Visibility.Hidden;
            this.tb_content_Save_Screenshot_Hint.Visibility = Visibility.Hidden;
            _hint_timer.Stop();
        }

        private void _enable_timer_Tick(object sender, EventArgs e)
        {
            this.bt_Save_Screenshot.IsEnabled = true;
            _enable_timer.Stop();
        }
        #endregion

        #region Save_to_Custom_PATH
        /// <summary>
        /// Lets only single digit characters through, with codes 48 to 57 ('0' to '9'). Enter moves
        /// focus back instead of being typed. After that, the current text is clamped to 23 hours
        /// or to 1 to 59 minutes.
        /// </summary>
        private void Tb_input_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

            TextBox tb = sender as TextBox;

            // Only allow one and only one number to be inputted.
            if (e.Text != "")
            {
                if ((e.Text.Length > 1) || (char.Parse(e.Text) < 48 || char.Parse(e.Text) > 57))
                {
                    e.Handled = true;

                    // Any other rejected text is also removed from what the box already holds, for
                    // example a space.
                    if (e.Text == "\r")
                    {
                        (sender as TextBox).MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    }
                    else
                    {
                        if (tb.Name == "tb_input_hour")
                        {
                            this.tb_input_hour.Text = this.tb_input_hour.Text.Replace(e.Text, "");
                        }
                        else if (tb.Name == "tb_input_minute")
                        {
                            this.tb_input_minute.Text = this.tb_input_minute.Text.Replace(e.Text, "");
                        }
                    }

                }
            }

            int iValue;
            // PreviewTextInput runs before the pending character is inserted, so this clamps the
            // text as it stood before the key. For example, typing 7 after 9 in the minute box
            // passes, and the resulting 97 is clamped to 59 on the next key press.
            if (int.TryParse((sender as TextBox).Text, out iValue))
            {
                if (tb.Name == "tb_input_hour")
                {
                    if (iValue > 23)
                    {
                        iValue = 23;
                        (sender as TextBox).Text = "23";
                    }
                }

                else if (tb.Name == "tb_input_minute")
                {
                    if (iValue > 59)
                    {
                        iValue = 59;
                        (sender as TextBox).Text = "59";
                    }

                    // A minute value of 0 or 00 becomes 01, so a recording time is never shorter
                    // than one minute when only minutes are entered.
                    if (iValue <= 0)
                    {
                        iValue = 1;
                        (sender as TextBox).Text = "01";
                    }
                }

            }

        }

        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Paste is blocked because pasted text would bypass the per-character digit check.
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        private void Tb_input_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Removes spaces, which PreviewTextInput does not see, and re-checks whether Save can
            // be enabled. Setting Text raises this handler again, but the nested pass finds
            // nothing to strip.
            TextBox tb = sender as TextBox;

            if (tb.Name == "tb_input_hour")
            {
                this.tb_input_hour.Focus();
                this.tb_input_hour.Text = this.tb_input_hour.Text.Replace(" ", String.Empty);
            }
            else if (tb.Name == "tb_input_minute")
            {
                this.tb_input_minute.Focus();
                this.tb_input_minute.Text = this.tb_input_minute.Text.Replace(" ", String.Empty);
            }

            this.Check_SaveButton_enable();
        }
        private void Bt_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.cv_SaveCSV_Page.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// One recording minute. It appends the current readings to the daily temp file, then
        /// copies the whole temp file over the CSV in the chosen folder. The CSV is therefore a
        /// complete snapshot after every tick.
        /// </summary>
        private void _saveCSV_timer_Tick(object sender, EventArgs e)
        {
            // Record the selected items and save the temp file every 1 minute.
            Save_temp_File();

            // Save the temp file as .csv.
            bool bSaveCSV = false;
            try
            {

                Save_as_CSV();
                bSaveCSV = true;

            }
            catch (Exception ex)
            {
                bSaveCSV = false;
                Log.RecordLogWriter(ex.ToString(), true);


            }

            // For example, 1 hour 30 minutes gives a target of 90. The click wrote the first row,
            // so recording ends after 90 ticks with 91 data rows.
            count_CSV_saveTimes++;

            if (count_CSV_saveTimes >= target_CSV_saveTimes)
            {
                this.bt_Save_CSV.IsEnabled = true;
                this.bt_Save_CSV.Content = this.TryFindResource("Str_bt_Save") as string;
                this.cv_SaveCSV_Page.Visibility = Visibility.Hidden;
                this.tb_content_Save_CSV_Hint.Visibility = Visibility.Visible;
                _hint_timer.Start();
                count_CSV_saveTimes = 0;
                target_CSV_saveTimes = 0;

                // If save the csv file occur can't not access error, then save the temp file by sequential name.
                if (bSaveCSV == false)
                {
                    Save_CSV_withSerial();
                }

                _saveCSV_timer.Stop();
            }

        }

        /// <summary>
        /// Empty boxes count as zero. The text is digits only because of the input filter, so the
        /// conversion is expected to succeed. For example, 0 hours and 5 minutes gives 5 ticks.
        /// </summary>
        private void Check_Save_Times()
        {
            int iTargetHour = 0;
            int iTargetMinute = 0;

            if (tb_input_hour.Text != "")
            {
                iTargetHour = Convert.ToInt32(tb_input_hour.Text);
            }

            if (tb_input_minute.Text != "")
            {
                iTargetMinute = Convert.ToInt32(tb_input_minute.Text);
            }


            this.target_CSV_saveTimes = (iTargetHour * 60) + iTargetMinute;   // Save file every 1 minute.
        }

        /// <summary>
        /// Starts a recording in a fixed order. First it picks a folder (starting in Documents) and
        /// proves it is writable. It keeps the folder in sCSVPath before Save_as_CSV clears
        /// sCustPath, and snapshots the checkboxes before the first row so that row uses them. Then
        /// it computes the tick target and starts the minute timer. The CSV button stays disabled
        /// with its "Saving" text until the last tick.
        /// </summary>
        private void Bt_Save_Click(object sender, RoutedEventArgs e)
        {
            // Set the flag for select item and save the _temp every one minute.

            bMyDocuments = true;
            FolderBrowser();

            if (sCustPath != string.Empty)
            {
                if (TestCreatFile())
                {
                    sCSVPath = sCustPath;

                    // Save the temp item first.
                    CheckRecordItem();

                    Save_temp_File();

                    // Get count for save csv file.
                    Check_Save_Times();

                    _saveCSV_timer.Start();

                    this.bt_Save_CSV.IsEnabled = false;
                    this.bt_Save_CSV.Content = this.TryFindResource("Str_bt_Saving") as string;


                    // Hide the save time page.
                    this.cv_SaveCSV_Page.Visibility = Visibility.Hidden;
                }
                else
                {
                    // The button text goes back to its normal label when the folder check fails,
                    // and no recording starts.
                    this.bt_Save_CSV.Content = this.TryFindResource("Str_lb_SaveCSV") as string;
                    System.Windows.MessageBox.Show("Destination folder access denied. Please choose other folder.");

                }
            }
        }

        /// <summary>
        /// Entry point for other code. Dispatcher.Invoke runs SetDefault on this control's UI
        /// thread and waits for it to finish.
        /// </summary>
        public void SetDashboardPageAsDefault()
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(SetDefault));
        }

        /// <summary>
        /// Re-enables the CSV button and empties every chart history. The timers are left as they
        /// are.
        /// </summary>
        public void SetDefault()
        {
            this.bt_Save_CSV.IsEnabled = true;
            this.bt_Save_CSV.Content = this.TryFindResource("Str_lb_SaveCSV") as string;

            dTemperature.Clear();
            dFanSpeed.Clear();
            dEfficiency.Clear();
            dVoltage_12.Clear();
            dVoltage_5.Clear();
            dVoltage_3.Clear();
            dWattage_CPU.Clear();
            dWattage_GPU.Clear();
            dWattage_TTL.Clear();
        }

        /// <summary>
        /// Creates a new folder dialog on every call, without the new-folder button. It starts in
        /// Documents or Pictures depending on bMyDocuments. The chosen path is stored in sCustPath,
        /// which is empty on cancel.
        /// </summary>
        private void FolderBrowser()
        {
            folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog1.Description = "Select the directory that you want to use as the default.";
            folderBrowserDialog1.ShowNewFolderButton = false;

            if (bMyDocuments)
            {
                folderBrowserDialog1.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            else
            {
                folderBrowserDialog1.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }

            if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                sCustPath = folderBrowserDialog1.SelectedPath;
            }
            else
            {
                sCustPath = string.Empty;
            }
        }

        /// <summary>
        /// Checks write access by creating and deleting PSU.temp in sCustPath. Any exception is
        /// logged and reported as false.
        /// </summary>
        private bool TestCreatFile()
        {
            string sTest = string.Format(sCustPath + @"\{0}", "PSU.temp");

            try
            {

                File.AppendAllText(sTest, "");
                File.Delete(sTest);
                return true;
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter("Creat the test fail. \n" + ex.ToString(), true);
                return false;
            }
        }

        /// <summary>
        /// All flags are reset first so unticked items from an earlier recording do not carry over.
        /// IsChecked is nullable, and comparing with true treats an indeterminate box as unticked.
        /// </summary>
        private void CheckRecordItem()
        {
            bOutputW_GPU = false;
            bOutput12V = false;
            bOutput5V = false;
            bOutput3V = false;
            bTemperature = false;
            bFanSpeed = false;
            bEfficiency = false;

            if (this.cb_OutputWattage_GPU.IsChecked == true)
            {
                bOutputW_GPU = true;
            }

            if (this.cb_Output_12V.IsChecked == true)
            {
                bOutput12V = true;
            }

            if (this.cb_Output_5V.IsChecked == true)
            {
                bOutput5V = true;
            }

            if (this.cb_Output_3V.IsChecked == true)
            {
                bOutput3V = true;
            }

            if (this.cb_PSU_Temperature.IsChecked == true)
            {
                bTemperature = true;
            }

            if (this.cb_PSU_FanSpeed.IsChecked == true)
            {
                bFanSpeed = true;
            }

            if (this.cb_PSU_Efficiency.IsChecked == true)
            {
                bEfficiency = true;
            }

        }

        /// <summary>
        /// Builds one row in header order: local hour and minute, then eight value columns. An
        /// unticked item leaves an empty field so the columns stay aligned. For example, CPU 500
        /// and 12V 12.1 at 14:05 give "14, 05,500,,12.1,,,,,". Values use invariant culture so a
        /// decimal comma cannot split a field.
        /// </summary>
        private string Get_CSV_Data()
        {
            // The format string holds no placeholders, so the result is just the two-digit hour.
            string sHour = string.Format(System.DateTime.Now.ToString("HH"), "");
            string sMinute = string.Format(System.DateTime.Now.ToString("mm"), "");

            string sRecord = string.Format("{0}, {1}", sHour, sMinute);                

            // There are 8 items can select, any of them.
            if (this.cb_OutputWattage_CPU.IsChecked == true)
                sRecord += string.Format(CultureInfo.InvariantCulture, ",{0}", iCount_CPU);
            else
                sRecord += ",";

            if (bOutputW_GPU)
                sRecord += string.Format(CultureInfo.InvariantCulture, ",{0}", iCount_GPU);
            else
                sRecord += ",";

            if (bOutput12V)
                sRecord += string.Format(CultureInfo.InvariantCulture, ",{0}", iCount_12V);
            else
                sRecord += ",";

            if (bOutput5V)
                sRecord += string.Format(CultureInfo.InvariantCulture, ",{0}", iCount_5V);
            else
                sRecord += ",";

            if (bOutput3V)
                sRecord += string.Format(CultureInfo.InvariantCulture, ",{0}", iCount_3V);
            else
                sRecord += ",";

            if (bTemperature)
                sRecord += string.Format(CultureInfo.InvariantCulture, ",{0}", iCount_Tem);
            else
                sRecord += ",";

            if (bFanSpeed)
                sRecord += string.Format(CultureInfo.InvariantCulture, ",{0}", ThisMainWindow.dFanSpeed_tfr);
            else
                sRecord += ",";

            if (bEfficiency)
            {
                sRecord += string.Format(CultureInfo.InvariantCulture, ",{0}", iCount_Eff);
            }
            else
                sRecord += ",";

            return sRecord;
        }

        /// <summary>
        /// Appends the current row to PSU_yyyyMMdd.temp in the shared Record folder. The header row
        /// is written only when that file does not exist yet, so each new date starts a new file
        /// with its own header. Errors are logged and swallowed, so the timer tick still goes on to
        /// copy.
        /// </summary>
        public void Save_temp_File()
        {
            string sTempPath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Record\",
                                        System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData));

            string sTempName = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Record\{1}",
                                           System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                                           "PSU_" + System.DateTime.Now.ToString("yyyyMMdd") + ".temp");

            StringBuilder strResult = new StringBuilder();

            try
            {

                if (!File.Exists(sTempPath))
                {
                    Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Record\",
                                               System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)));
                }

                if (!File.Exists(sTempName))
                {
                    string sCPU = "Output Wattage(CPU)";
                    string sGPU = "Output Wattage(GPU)";
                    string sO12v = "12V Output";
                    string sO5V = "5V Output";
                    string sO3V = "3.3V Output";
                    string sPSU_T = "PSU Temperature";
                    string sPSU_F = "PSU Fan Speed";
                    string sPSU_E = "PSU Efficiency";

                    // Ten header fields, the same count and order as Get_CSV_Data produces.
                    string sContent = String.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}",
                                                     "hr",
                                                     "min",
                                                     sCPU,
                                                     sGPU,
                                                     sO12v,
                                                     sO5V,
                                                     sO3V,
                                                     sPSU_T,
                                                     sPSU_F,
                                                     sPSU_E);

                    strResult.AppendLine(sContent);
                }


                String sRecord = Get_CSV_Data();

                strResult.AppendLine(sRecord);

                Locker_file_writer(sTempName, strResult.ToString());

            }
            catch (Exception ex)
            {
                Log.RecordLogWriter(ex.ToString(), true);
            }
        }

        /// <summary>
        /// Copies today's temp file over PSU_yyyyMMdd.csv in sCSVPath. A missing temp file is only
        /// logged, while a failing copy throws to the timer tick, which catches it. sCustPath is
        /// cleared here, but sCSVPath stays for later ticks.
        /// </summary>
        public void Save_as_CSV()
        {
            // Copy temp file to csv file.

            string sPath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Record\",
                                          System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData));

            string sTempName = string.Format(@"PSU_" + System.DateTime.Now.ToString("yyyyMMdd") + ".temp");

            string TempSource = System.IO.Path.Combine(sPath, sTempName);

            string sCSVName = string.Format(@"PSU_" + System.DateTime.Now.ToString("yyyyMMdd") + ".csv");

            //Copy selected csv file to custom path.
            string CSVDest = System.IO.Path.Combine(sCSVPath, sCSVName);

            if (File.Exists(TempSource))
            {
                File.Copy(TempSource, CSVDest, true);

            }
            else
            {
                Log.RecordLogWriter("The source file does not exist!.", true);
            }

            sCustPath = string.Empty;
        }

        /// <summary>
        /// Used after a failed final copy. It picks the first name that does not exist in sCSVPath:
        /// the plain daily name first, then _001, _002 and so on. For example, with the plain name
        /// and _001 taken, the copy goes to _002.
        /// </summary>
        public void Save_CSV_withSerial()
        {
            // Copy the temp file to .csv with serial name by 3 digit.
            string sPath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Record\",
                              System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData));

            string sTempName = string.Format(@"PSU_" + System.DateTime.Now.ToString("yyyyMMdd") + ".temp");
            string sCSVName = string.Format(@"PSU_" + System.DateTime.Now.ToString("yyyyMMdd") + ".csv");

            int index = 1;
            while (File.Exists(System.IO.Path.Combine(sCSVPath, sCSVName)))
            {
                sCSVName = string.Format(@"PSU_" + System.DateTime.Now.ToString("yyyyMMdd") + "_" + index.ToString("D3") + ".csv");
                index++;
            }

            string TempSource = System.IO.Path.Combine(sPath, sTempName);
            string CSVDest = System.IO.Path.Combine(sCSVPath, sCSVName);

            File.Copy(TempSource, CSVDest, true);
        }

        private static void Locker_file_writer(String sPath, String sData)
        {
            // AppendAllText creates the file when it does not exist and appends otherwise.
            File.AppendAllText(sPath, sData);
        }

        private void MoveCustomCaret_H()
        {
            // GetRectFromCharacterIndex gives Rect.Empty, whose coordinates are infinite, before
            // the box has been laid out. Those coordinates are skipped so the caret border is not
            // sent off the canvas.
            Point p = this.tb_input_hour.GetRectFromCharacterIndex(this.tb_input_hour.CaretIndex).Location;
            if (!double.IsInfinity(p.X))
            {
                Canvas.SetLeft(((Border)this.bo_Caret_imput_h), p.X);
            }
            if (!double.IsInfinity(p.Y))
            {
                Canvas.SetTop(((Border)this.bo_Caret_imput_h), p.Y);
            }
        }

        private void MoveCustomCaret_M()
        {
            // Same placement as the hour caret, for the minute box and its own border.
            Point p = this.tb_input_minute.GetRectFromCharacterIndex(this.tb_input_minute.CaretIndex).Location;
            if (!double.IsInfinity(p.X))
            {
                Canvas.SetLeft(((Border)this.bo_Caret_imput_m), p.X);
            }
            if (!double.IsInfinity(p.Y))
            {
                Canvas.SetTop(((Border)this.bo_Caret_imput_m), p.Y);
            }
        }

        private void Cb_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Setting IsChecked from code does not raise Click, so Cb_Cancel_SelectAll_Click does
            // not run for these changes; the Save button is re-checked once below instead.
            if (this.cb_SelectAll.IsChecked == true)
            {
                this.cb_OutputWattage_CPU.IsChecked = true;
                this.cb_OutputWattage_GPU.IsChecked = true;
                this.cb_Output_12V.IsChecked = true;
                this.cb_Output_5V.IsChecked = true;
                this.cb_Output_3V.IsChecked = true;
                this.cb_PSU_Temperature.IsChecked = true;
                this.cb_PSU_FanSpeed.IsChecked = true;
                this.cb_PSU_Efficiency.IsChecked = true;
            }
            else
            {
                this.cb_OutputWattage_CPU.IsChecked = false;
                this.cb_OutputWattage_GPU.IsChecked = false;
                this.cb_Output_12V.IsChecked = false;
                this.cb_Output_5V.IsChecked = false;
                this.cb_Output_3V.IsChecked = false;
                this.cb_PSU_Temperature.IsChecked = false;
                this.cb_PSU_FanSpeed.IsChecked = false;
                this.cb_PSU_Efficiency.IsChecked = false;
            }

            this.Check_SaveButton_enable();

        }

        private void Cb_Cancel_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Unticking any single item unticks Select All. Ticking every item by hand does not
            // tick it again.
            if ((sender as CheckBox).IsChecked == false)
            {
                this.cb_SelectAll.IsChecked = false;
            }

            this.Check_SaveButton_enable();
        }

        /// <summary>
        /// Save is enabled only when at least one time box holds something other than empty or "0"
        /// and at least one of the eight items is ticked.
        /// </summary>
        private void Check_SaveButton_enable()
        {
            bool bTime = false;
            bool bSelect = false;

            if ((this.tb_input_hour.Text != "" && this.tb_input_hour.Text != "0") || (this.tb_input_minute.Text != "" && this.tb_input_minute.Text != "0"))
            {
                bTime = true;
            }
            else
            {
                bTime = false;
            }

            if ((this.cb_OutputWattage_CPU.IsChecked == false) &&
                (this.cb_OutputWattage_GPU.IsChecked == false) &&
                (this.cb_Output_12V.IsChecked == false) &&
                (this.cb_Output_5V.IsChecked == false) &&
                (this.cb_Output_3V.IsChecked == false) &&
                (this.cb_PSU_Temperature.IsChecked == false) &&
                (this.cb_PSU_FanSpeed.IsChecked == false) &&
                (this.cb_PSU_Efficiency.IsChecked == false)
                )
            {
                bSelect = false;
            }
            else
            {
                bSelect = true;
            }

            if (bTime == true && bSelect == true)
            {
                this.bt_Save.IsEnabled = true;
            }
            else
            {
                this.bt_Save.IsEnabled = false;
            }
        }
        #endregion


    }

}
