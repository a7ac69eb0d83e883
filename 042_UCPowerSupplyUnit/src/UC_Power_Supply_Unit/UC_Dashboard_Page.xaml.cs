/*
 * Drives a live power-supply dashboard page. A one-second timer reads values from the main window,
 * keeps the newest 60 samples of each reading, turns each series into chart path markup and then
 * redraws the charts and value labels. The wattage charts share one y-axis scale, picked from
 * whichever wattage series holds the largest value. The series are cleared when the page is hidden
 * or reset. Users can save a PNG of the page, or record chosen readings: a one-minute timer
 * appends a row to a dated temp file under the common application-data folder and copies that file
 * to the chosen folder until the entered hours and minutes have passed.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Path = System.Windows.Shapes.Path;

namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// UC_Dashboard_Page.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Dashboard_Page : UserControl
    {
        #region Model.

        /// <summary>
        /// Each value is an index into posY. CreateGraphicPathDataCut stores the y of a chart's
        /// newest point at posY[(int)item], and UpdateGraphicPathUI reads positions 0 to 8 back to
        /// place the value labels, so the order here must match the length of posY and the indexes
        /// used there.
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
            TTL,
        };

        #endregion

        #region Self project's variable.

        /// <summary>
        /// The owner window supplies the raw readings, brush resources and the canvas whose
        /// visibility starts and stops sampling.
        /// </summary>
        private UC_PSUMainWindow ThisMainWindow = null;
        /// <summary>
        /// Used with Dispatcher.Invoke so that UpdateGraphicPathUI and SetDefault run on the UI
        /// thread and the call returns only after they finish.
        /// </summary>
        private delegate void TimerDispatcherDelegate();
        private delegate void UpdateUIDispatcher();
        private static object CSVlocker = new object(); //LOCKER FLAG

        #endregion

        #region Flag.

        /// <summary>
        /// Each reading has the same set of fields: iCount_* holds the sample taken on the latest
        /// tick, iCurrent_*_Index is passed to Instert_Index, and the list keeps samples
        /// newest-first with at most 60 entries.
        /// </summary>
        private double iCount_Tem = 0;
        private double iCurrent_Tem_Index = 0;
        List<double> dTemperature = new List<double>();

        private double iCount_Fan = 0;
        private double iCurrent_Fan_Index = 0;
        List<double> dFanSpeed = new List<double>();

        private double iCount_Eff = 0;
        private double iCurrent_Eff_Index = 0;
        List<double> dEfficiency = new List<double>();

        private double iCount_12V = 0;
        private double iCurrent_12V_Index = 0;
        List<double> dVoltage_12 = new List<double>();

        private double iCount_5V = 0;
        private double iCurrent_5V_Index = 0;
        List<double> dVoltage_5 = new List<double>();

        private double iCount_3V = 0;
        private double iCurrent_3V_Index = 0;
        List<double> dVoltage_3 = new List<double>();

        private double iCount_CPU = 0;
        private double iCurrent_CPU_Index = 0;
        List<double> dWattage_CPU = new List<double>();
        /// <summary>
        /// Rebuilt on every tick. Setting_Path also compares path text against it to choose the CPU
        /// line colour.
        /// </summary>
        string sPath_CPU_W = "";
        /// <summary>
        /// Read only by Update_Y_Axis. The starting value of 100 matches neither 500 nor 1300, so
        /// the label keeps its text until the flag changes.
        /// </summary>
        private int flag_Axis_CPU = 100;

        private double iCount_GPU = 0;
        private double iCurrent_GPU_Index = 0;
        List<double> dWattage_GPU = new List<double>();
        string sPath_GPU_W = "";
        private int flag_Axis_GPU = 100;

        private double iCount_TTL = 0;
        private double iCurrent_TTL_Index = 0;
        List<double> dWattage_TTL = new List<double>();

        private bool bUpdateAxis = false;
        /// <summary>
        /// Counts the one-minute CSV ticks. Recording ends when this count equals
        /// target_CSV_saveTimes, which Check_Save_Times sets to hours * 60 + minutes.
        /// </summary>
        private int count_CSV_saveTimes = 0;
        private int target_CSV_saveTimes = 0;
        /// <summary>
        /// Holds a dialog from an earlier FolderBrowser call. Save_as_CSV, Save_CSV_withSerial and
        /// the screenshot copy read its SelectedPath, so it must be set before any of them run.
        /// </summary>
        System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        /// <summary>
        /// True in the CSV flow and false in the screenshot flow. It picks the dialog's start
        /// folder and decides whether FolderBrowser replaces folderBrowserDialog1.
        /// </summary>
        bool bMyDocuments = false;

        /// <summary>
        /// Copied from the checkboxes by CheckRecordItem when a recording starts. Get_CSV_Data
        /// reads these flags on every tick, so ticking a box during a recording does not change the
        /// columns written.
        /// </summary>
        bool bOutputW_GPU = false;
        bool bOutput12V = false;
        bool bOutput5V = false;
        bool bOutput3V = false;
        bool bTemperature = false;
        bool bFanSpeed = false;
        bool bEfficiency = false;

        /// <summary>
        /// The largest value in the wattage series chosen by CheckWattageUnit.
        /// </summary>
        double dMaxValue = 0.0;
        string sPath_Tem = "";
        string sPath_Fan = "";
        string sPath_Eff = "";
        string sPath_12V = "";
        string sPath_5V = "";
        string sPath_3V = "";
        string sPath_TTL_W = "";

        #endregion

        /// <summary>
        /// Sampling clock, started and stopped by the page's visibility handler and stopped by
        /// HideDashboardPop.
        /// </summary>
        public DispatcherTimer AppTimer = new DispatcherTimer();
        /// <summary>
        /// One-shot timer that hides the saved hints 5 seconds after they appear.
        /// </summary>
        public DispatcherTimer _hint_timer = new DispatcherTimer();
        /// <summary>
        /// One-shot timer that re-enables the screenshot button one second after a capture.
        /// </summary>
        public DispatcherTimer _enable_timer = new DispatcherTimer();
        /// <summary>
        /// Ticks once a minute while a recording runs.
        /// </summary>
        public DispatcherTimer _saveCSV_timer = new DispatcherTimer();

        #region Screen Shot.

        /// <summary>
        /// Starting number for the screenshot serial-suffix search. It is reset to 1 after a file
        /// is saved under a serial name.
        /// </summary>
        int index_png = 1;
        /// <summary>
        /// Folder picked in the last dialog. It is emptied on cancel and after each save, so every
        /// save needs a new pick.
        /// </summary>
        string sCustPath = "";

        #endregion

        #region Y-axis updating.

        /// <summary>
        /// Y coordinate of the newest point on each chart, indexed by MoniterItem, used to place
        /// the value labels next to the line ends.
        /// </summary>
        private double[] posY = new double[9];
        /// <summary>
        /// Full-scale value of the wattage charts. CheckWattageUnit sets it to 100, 500, 1000, 1500
        /// or 2000 before the paths are built.
        /// </summary>
        private double dCurrent_Level = 100.0;
        /// <summary>
        /// Refers to the same list object as the chosen wattage series, not to a copy.
        /// </summary>
        List<double> lMaxList = new List<double>();

        #endregion

        /// <summary>
        /// Wires up the timers and caret handlers without starting any timer. Sampling begins only
        /// when the visibility handler sees the page shown.
        /// </summary>
        public UC_Dashboard_Page(UC_PSUMainWindow _MainWindow)
        {
            InitializeComponent();
            this.ThisMainWindow = _MainWindow;

            String DirPath = String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\",
                                                     Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

            // With one sample a second and 60 samples kept, each chart covers about the last
            // minute.
            AppTimer.Interval = new TimeSpan(0, 0, 0, 1);
            AppTimer.Tick += OnTimedEvent;

            // A custom caret element follows the text selection and is shown only while the box
            // has focus.
            tb_input_hour.SelectionChanged += (sender, e) => { MoveCustomCaret_H(); };
            tb_input_hour.LostFocus += (sender, e) => { bo_Caret_imput_h.Visibility = Visibility.Collapsed; };
            tb_input_hour.GotFocus += (sender, e) => { bo_Caret_imput_h.Visibility = Visibility.Visible; };

            tb_input_minute.SelectionChanged += (sender, e) => { MoveCustomCaret_M(); };
            tb_input_minute.LostFocus += (sender, e) => { bo_Caret_imput_m.Visibility = Visibility.Collapsed; };
            tb_input_minute.GotFocus += (sender, e) => { bo_Caret_imput_m.Visibility = Visibility.Visible; };

            _hint_timer.Interval = new TimeSpan(0, 0, 0, 5);
            _hint_timer.Tick += _hint_timer_Tick;
            _enable_timer.Interval = new TimeSpan(0, 0, 0, 1);
            _enable_timer.Tick += _enable_timer_Tick;
            // One-minute interval, so the entered duration in minutes equals the number of ticks
            // needed.
            _saveCSV_timer.Interval = new TimeSpan(0, 0, 1, 0);
            _saveCSV_timer.Tick += _saveCSV_timer_Tick;
        }

        #region Self Event/Fuction.

        /// <summary>
        /// Checks the owner's dashboard canvas rather than this control's own visibility. Clearing
        /// the lists on hide means every chart starts over with empty history the next time the
        /// page is shown.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ThisMainWindow.cv_Dashboard_Page.Visibility == Visibility.Visible)
            {
                if (AppTimer != null)
                    AppTimer.Start();
            }
            else
            {
                if (AppTimer != null)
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

        /// <summary>
        /// One sampling step: read the current values, derive the wattages, push each value into
        /// its series, pick the wattage scale, build the path markup for every chart and then
        /// redraw the charts on the UI thread.
        /// </summary>
        private void OnTimedEvent(object sender, EventArgs e)
        {
            //iCount_* = 這次 Timer tick 到的數值
            iCount_Tem = Convert.ToDouble(ThisMainWindow.dTempValue_tfr);
            // Scales the raw fan value to a percent of 2500. For example, 1250 gives 1250 / 2500 *
            // 100 = 50.
            iCount_Fan = ((ThisMainWindow.dFanSpeed_tfr / 2500) * 100);
            iCount_Eff = Convert.ToDouble(Math.Round(ThisMainWindow.dEff_tfr, 2));
            iCount_12V = Convert.ToDouble(ThisMainWindow.dDCout12V);
            iCount_5V = Convert.ToDouble(ThisMainWindow.dDCout5V);
            iCount_3V = Convert.ToDouble(ThisMainWindow.dDCout3V);

            //計算 CPU 的功率值
            iCount_CPU = Convert.ToDouble(ThisMainWindow.dDCout12V2V * ThisMainWindow.dDCout12V2I);
            //計算 GPU 的功率值 3V + 4V + 5V
            iCount_GPU = Convert.ToDouble(ThisMainWindow.dDCout12V3V * ThisMainWindow.dDCout12V3I +
                                            ThisMainWindow.dDCout12V4V * ThisMainWindow.dDCout12V4I +
                                            ThisMainWindow.dDCout12V5V * ThisMainWindow.dDCout12V5I);


            // Models below 2 add up the per-rail products: CPU + GPU + the 12V1 rail + 5V * I + 3V
            // * I. Higher models take the reported output power directly.
            if (DataCenter.deviceModel < 2)
            {
                //計算 Total 的功率值
                //CPU + GPU + 1V + 5V + 3V
                iCount_TTL = iCount_CPU + iCount_GPU +
                    Convert.ToDouble(ThisMainWindow.dDCout12V1V * ThisMainWindow.dDCout12V1I) +
                    (iCount_5V * ThisMainWindow.dDCout5I) +
                    (iCount_3V * ThisMainWindow.dDCout3I);
            }
            else
            {
                iCount_TTL = Convert.ToDouble(ThisMainWindow.dPowerOut_tfr);
            }


            // New Path init.
            sPath_Tem = ""; sPath_Fan = ""; sPath_Eff = "";
            sPath_12V = ""; sPath_5V = ""; sPath_3V = "";
            sPath_CPU_W = ""; sPath_GPU_W = ""; sPath_TTL_W = "";

            //取出當次 timer tick 功率的迭代值
            Instert_Index(dTemperature, iCount_Tem, iCurrent_Tem_Index);
            Instert_Index(dFanSpeed, iCount_Fan, iCurrent_Fan_Index);
            Instert_Index(dEfficiency, iCount_Eff, iCurrent_Eff_Index);
            Instert_Index(dVoltage_12, iCount_12V, iCurrent_12V_Index);
            Instert_Index(dVoltage_5, iCount_5V, iCurrent_5V_Index);
            Instert_Index(dVoltage_3, iCount_3V, iCurrent_3V_Index);
            Instert_Index(dWattage_CPU, iCount_CPU, iCurrent_CPU_Index);
            Instert_Index(dWattage_GPU, iCount_GPU, iCurrent_GPU_Index);
            Instert_Index(dWattage_TTL, iCount_TTL, iCurrent_TTL_Index);

            // Get larslt unit.
            CheckWattageUnit();

            #region 開始繪圖 prepare.

            if (dTemperature.Count() > 0)
            {
                //建立 Pata 資料
                sPath_Tem = CreateGraphicPathDataCut(dTemperature, sPath_Tem, 780, 175, 100, 0, (int)MoniterItem.Tem);

            }

            if (dFanSpeed.Count() > 0)
            {
                sPath_Fan = CreateGraphicPathDataCut(dFanSpeed, sPath_Fan, 780, 175, 100, 0, (int)MoniterItem.FanSpeed);
            }

            if (dEfficiency.Count() > 0)
            {
                // The efficiency chart spans 60 to 100. For example, 80 maps to y = 175 / 40 *
                // (100 - 80) = 87.5.
                sPath_Eff = CreateGraphicPathDataCut(dEfficiency, sPath_Eff, 780, 175, 100, 60, (int)MoniterItem.Eff);
            }

            if (dVoltage_12.Count() > 0)
            {
                // The 12V chart spans 11 to 13. For example, 12.0 maps to y = 175 / 2 * (13 - 12)
                // = 87.5, the vertical middle.
                sPath_12V = CreateGraphicPathDataCut(dVoltage_12, sPath_12V, 780, 175, 13, 11, (int)MoniterItem.OV12V);
            }

            if (dVoltage_5.Count() > 0)
            {
                // The 5V chart spans 4.6 to 5.4. For example, 5.0 maps to y = 175 / 0.8 * 0.4 =
                // 87.5.
                sPath_5V = CreateGraphicPathDataCut(dVoltage_5, sPath_5V, 780, 175, 5.4, 4.6, (int)MoniterItem.OV5V);
            }

            if (dVoltage_3.Count() > 0)
            {
                sPath_3V = CreateGraphicPathDataCut(dVoltage_3, sPath_3V, 780, 175, 3.7, 2.9, (int)MoniterItem.OV3V);
            }

            if (DataCenter.deviceModel < 2)
            {
                if (dWattage_CPU.Count() > 0)
                {
                    if (DataCenter.deviceModel == 0) //BC1.1
                    {
                        // Both 1000 and 1300 are at least 1000, so the builder ignores them and
                        // scales by dCurrent_Level on a 928-high chart. For example, at level 500
                        // a value of 250 W maps to y = 928 / 500 * 250 = 464.
                        sPath_CPU_W = CreateGraphicPathDataCut(dWattage_CPU, sPath_CPU_W, 780, 928, 1000, 0, (int)MoniterItem.OVCPU);
                    }
                    else if (DataCenter.deviceModel == 1) //BC1.2
                    {
                        sPath_CPU_W = CreateGraphicPathDataCut(dWattage_CPU, sPath_CPU_W, 780, 928, 1300, 0, (int)MoniterItem.OVCPU);
                    }
                }

                if (dWattage_GPU.Count() > 0)
                {
                    if (DataCenter.deviceModel == 0) //BC1.1
                    {
                        sPath_GPU_W = CreateGraphicPathDataCut(dWattage_GPU, sPath_GPU_W, 780, 928, 1000, 0, (int)MoniterItem.GPU);
                    }
                    else if (DataCenter.deviceModel == 1) //BC1.2
                    {
                        sPath_GPU_W = CreateGraphicPathDataCut(dWattage_GPU, sPath_GPU_W, 780, 928, 1300, 0, (int)MoniterItem.GPU);
                    }
                }
            }

            if (dWattage_TTL.Count() > 0)
            {
                // Total wattage uses the same shared level scaling as the CPU and GPU series, so
                // all three lines sit on one axis.
                sPath_TTL_W = CreateGraphicPathDataCut(dWattage_TTL, sPath_TTL_W, 780, 928, 1000, 0, (int)MoniterItem.TTL);
            }

            #endregion

            // Transfer to UI thread & gen control.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(UpdateGraphicPathUI));
        }

        /// <summary>
        /// Keeps the series newest-first and capped at 60 items. When a 61st value is inserted, the
        /// oldest item, now at index 60, is removed.
        /// </summary>
        private void Instert_Index(List<double> list, double item, double item_index)
        {
            list.Insert(0, item);
            if (list.Count() > 60) //The max count of measurement collection is 60. Weired data need to delete.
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
        /// Picks the wattage series with the largest peak (CPU, GPU or total for models below 2,
        /// only total otherwise), raises the full-scale level to the smallest step that fits every
        /// value in it and writes the matching axis tick labels.
        /// </summary>
        private void CheckWattageUnit()
        {
            // Start with initialization.
            // First value = Base.
            // Base = 100W, 500W or 1000W.
            dCurrent_Level = 100.0;

            if (DataCenter.deviceModel < 2)
            {
                dMaxValue = dWattage_CPU.Max();
                lMaxList = dWattage_CPU;
                if (dWattage_GPU.Max() > dMaxValue) { dMaxValue = dWattage_GPU.Max(); lMaxList = dWattage_GPU; }
                if (dWattage_TTL.Max() > dMaxValue) { dMaxValue = dWattage_TTL.Max(); lMaxList = dWattage_TTL; }
            }
            else
            {
                dMaxValue = dWattage_TTL.Max();
                lMaxList = dWattage_TTL;
            }

            // The level only ever rises. Each value moves it to the first step above that value,
            // among the steps at or above the current level. For example, values 80, 420, 60 give
            // 100, then 500, then 500. A value of exactly 100 gives 500 because the tests are
            // strict. A value of 2000 or more leaves the level where it was.
            for (int i = 0; i < lMaxList.Count(); i++)
            {
                if (dCurrent_Level <= 100.0 && lMaxList[i] < 100.0) { dCurrent_Level = 100.0; }
                else if (dCurrent_Level <= 500.0 && lMaxList[i] < 500.0) { dCurrent_Level = 500.0; }
                else if (dCurrent_Level <= 1000.0 && lMaxList[i] < 1000.0) { dCurrent_Level = 1000.0; }
                else if (dCurrent_Level <= 1500.0 && lMaxList[i] < 1500.0) { dCurrent_Level = 1500.0; }
                else if (dCurrent_Level <= 2000.0 && lMaxList[i] < 2000.0) { dCurrent_Level = 2000.0; }
            }

            // Writes ten tick labels at tenths of the level. A level of 100 falls through to the
            // default case.
            switch (dCurrent_Level)
            {
                case 500.0:
                    this.tb_scale_1.Text = "50";
                    this.tb_scale_2.Text = "100";
                    this.tb_scale_3.Text = "150";
                    this.tb_scale_4.Text = "200";
                    this.tb_scale_5.Text = "250";
                    this.tb_scale_6.Text = "300";
                    this.tb_scale_7.Text = "350";
                    this.tb_scale_8.Text = "400";
                    this.tb_scale_9.Text = "450";
                    this.tb_scale_10.Text = "500";
                    break;
                case 1000.0:
                    this.tb_scale_1.Text = "100";
                    this.tb_scale_2.Text = "200";
                    this.tb_scale_3.Text = "300";
                    this.tb_scale_4.Text = "400";
                    this.tb_scale_5.Text = "500";
                    this.tb_scale_6.Text = "600";
                    this.tb_scale_7.Text = "700";
                    this.tb_scale_8.Text = "800";
                    this.tb_scale_9.Text = "900";
                    this.tb_scale_10.Text = "1000";
                    break;
                case 1500.0:
                    this.tb_scale_0.Text = "0";
                    this.tb_scale_1.Text = "150";
                    this.tb_scale_2.Text = "300";
                    this.tb_scale_3.Text = "450";
                    this.tb_scale_4.Text = "600";
                    this.tb_scale_5.Text = "750";
                    this.tb_scale_6.Text = "900";
                    this.tb_scale_7.Text = "1050";
                    this.tb_scale_8.Text = "1200";
                    this.tb_scale_9.Text = "1350";
                    this.tb_scale_10.Text = "1500";
                    break;
                case 2000.0:
                    this.tb_scale_1.Text = "200";
                    this.tb_scale_2.Text = "400";
                    this.tb_scale_3.Text = "600";
                    this.tb_scale_4.Text = "800";
                    this.tb_scale_5.Text = "1000";
                    this.tb_scale_6.Text = "1200";
                    this.tb_scale_7.Text = "1400";
                    this.tb_scale_8.Text = "1600";
                    this.tb_scale_9.Text = "1800";
                    this.tb_scale_10.Text = "2000";
                    break;
                default:
                    this.tb_scale_1.Text = "10";
                    this.tb_scale_2.Text = "20";
                    this.tb_scale_3.Text = "30";
                    this.tb_scale_4.Text = "40";
                    this.tb_scale_5.Text = "50";
                    this.tb_scale_6.Text = "60";
                    this.tb_scale_7.Text = "70";
                    this.tb_scale_8.Text = "80";
                    this.tb_scale_9.Text = "90";
                    this.tb_scale_10.Text = "100";
                    break;
            }
        }

        /// <summary>
        /// Builds path markup that starts at (width, height) and draws a line point for each sample
        /// from right to left, stepping width / 60 + 0.2 per sample (13.2 for a width of 780). The
        /// vertical coordinate is kept in the variable x. The incoming sPath is overwritten, not
        /// appended to.
        /// </summary>
        private string CreateGraphicPathDataCut(List<double> list, string sPath, int _width, int _height, double upper, double lower, int _iTem)
        {
            double x = 0.0;
            // A fixed en-US culture writes decimals with a dot. The path syntax uses commas as
            // separators, so a comma decimal would split one number into two.
            IFormatProvider culture = CultureInfo.CreateSpecificCulture("en-US");

            #region Generate Path data.
            sPath = "M " + _width.ToString() + " " + _height.ToString(); //Initliaztion.

            // Y of the bottom edge of the path.
            string sBottom = " " + (_height + 20).ToString();

            // Tops of 1000 or more mark a wattage chart, which scales by the shared dCurrent_Level
            // instead of by upper and lower.
            if (upper >= 1000.0)
            {
                for (int i = 0; i < list.Count(); i++)
                {
                    if (i == 0)
                    {
                        x = Convert.ToDouble(_height) / dCurrent_Level * (dCurrent_Level - list[i]);
                        // For example, the point at i = 2 lands at 780 - 2 * 13.2 = 753.6.
                        sPath = sPath + " L " + (_width - (i * (_width / 60.0 + 0.2))).ToString(culture) + " " + x.ToString(culture);
                        // Only the newest point's y is kept, for placing that chart's value label.
                        posY[_iTem] = x;
                    }
                    else if (list[i] >= 0)
                    {
                        x = Convert.ToDouble(_height) / (dCurrent_Level) * (dCurrent_Level - list[i]);
                        sPath = sPath + " L " + (_width - (i * (_width / 60.0 + 0.2))).ToString(culture) + " " + x.ToString(culture);
                    }
                    else //Negative value is drawn at the bottom edge.
                    {
                        // This branch uses integer division (780 / 60 = 13) and a 10-pixel offset.
                        // For example, i = 3 lands at 780 - 10 - 39 = 731, pinned to the bottom
                        // edge at height + 20.
                        sPath = sPath + " L " + (_width - 10 - (i * (_width / 60))).ToString(culture) + sBottom;
                    }
                }
            }
            else
            {
                for (int i = 0; i < list.Count(); i++)
                {
                    if (i == 0)
                    {
                        // Inverts the value into screen y: the top value maps to 0 and the bottom
                        // value maps to height. Values below the bottom value give y greater than
                        // height, and values above the top value give a negative y.
                        x = Convert.ToDouble(_height) / (upper - lower) * (upper - list[i]);
                        sPath = sPath + " L " + (_width - (i * (_width / 60.0 + 0.2))).ToString(culture) + " " + x.ToString(culture);
                        posY[_iTem] = x;
                    }
                    else if (list[i] >= 0)
                    {
                        x = Convert.ToDouble(_height) / (upper - lower) * (upper - list[i]);
                        sPath = sPath + " L " + (_width - (i * (_width / 60.0 + 0.2))).ToString(culture) + " " + x.ToString(culture);
                    }
                    else //Negative value is drawn at the bottom edge.
                    {
                        sPath = sPath + " L " + (_width - 10 - (i * (_width / 60))).ToString(culture) + sBottom;
                    }
                }
            }

            // Adds a closing point past the last sample at the bottom edge. With 60 samples, its x
            // is 780 - 60 * 13.2 - 5 = -17.
            sPath = sPath + " L " + (Convert.ToDouble(_width) - ((list.Count() * (_width / 60.0 + 0.2)))- 5.0).ToString(culture) + sBottom; //1. Ender of X,2. Endpoint of Ｙ.

            #endregion

            return sPath;
        }

        /// <summary>
        /// Replaces every chart's path with a new Path on each tick, rather than updating the
        /// existing ones, then refreshes the value texts and moves each label next to its line end.
        /// </summary>
        private void UpdateGraphicPathUI()
        {
            cv_Temperature_Graphic.Children.Clear();
            cv_FanSpeed_Graphic.Children.Clear();
            cv_Efficiency_Graphic.Children.Clear();
            cv_Voltage_12V_Graphic.Children.Clear();
            cv_Voltage_5V_Graphic.Children.Clear();
            cv_Voltage_3V_Graphic.Children.Clear();
            cv_Total_Graphic.Children.Clear();

            Path myPath_Tem = new Path();
            Setting_Path(myPath_Tem, sPath_Tem);

            Path myPath_Fan = new Path();
            Setting_Path(myPath_Fan, sPath_Fan);

            Path myPath_Eff = new Path();
            Setting_Path(myPath_Eff, sPath_Eff);

            Path myPath_12V = new Path();
            Setting_Path(myPath_12V, sPath_12V);

            Path myPath_5V = new Path();
            Setting_Path(myPath_5V, sPath_5V);

            Path myPath_3V = new Path();
            Setting_Path(myPath_3V, sPath_3V);

            Path myPath_TTL_W = new Path();
            Setting_Path(myPath_TTL_W, sPath_TTL_W);


            cv_Temperature_Graphic.Children.Add(myPath_Tem);
            cv_FanSpeed_Graphic.Children.Add(myPath_Fan);
            cv_Efficiency_Graphic.Children.Add(myPath_Eff);
            cv_Voltage_12V_Graphic.Children.Add(myPath_12V);
            cv_Voltage_5V_Graphic.Children.Add(myPath_5V);
            cv_Voltage_3V_Graphic.Children.Add(myPath_3V);
            cv_Total_Graphic.Children.Add(myPath_TTL_W);

            // The temperature text is copied from another page's control instead of being
            // formatted from iCount_Tem.
            this.tb_TempValue.Text = DataCenter._PSU.tb_content_Value_Temperature.Text;
            // Invariant N formats round and group digits. For example, N0 turns 1234.6 into
            // "1,235", and N2 turns 5.0312 into "5.03".
            this.tb_FanSpeedValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N0}", this.iCount_Fan);
            this.tb_EffValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N0}", this.iCount_Eff);
            this.tb_12VValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N1}", this.iCount_12V);
            this.tb_5VValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N2}", this.iCount_5V);
            this.tb_3VValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N2}", this.iCount_3V);
            this.tb_TotalValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N0}", this.iCount_TTL);

            // Puts the label 38 above the line end when there is room, otherwise 18 below it. For
            // example, posY 100 gives a top margin of 62, and posY 30 gives 48.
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



            // The total label sits at a fixed left position of 856, at the total line's height
            // plus 84.
            tb_TotalValue.Margin = new Thickness(856.0, posY[8] + 84, 0.0, 0.0);


            // Only models below 2 get CPU and GPU lines, and these are drawn on the same canvas as
            // the total line.
            if (DataCenter.deviceModel < 2)
            {
                Path myPath_CPU_W = new Path();
                Setting_Path(myPath_CPU_W, sPath_CPU_W);

                Path myPath_GPU_W = new Path();
                Setting_Path(myPath_GPU_W, sPath_GPU_W);

                cv_Total_Graphic.Children.Add(myPath_CPU_W);
                cv_Total_Graphic.Children.Add(myPath_GPU_W);

                this.tb_CPUValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N0}", this.iCount_CPU);
                this.tb_GPUValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N0}", this.iCount_GPU);

                tb_CPUValue.Margin = new Thickness(856.0, posY[6] + 104, 0.0, 0.0);
                tb_GPUValue.Margin = new Thickness(856.0, posY[7] + 84, 0.0, 0.0);
            }
        }

        /// <summary>
        /// Chooses the brush by comparing the path text with the current CPU and GPU path strings.
        /// If parsing fails, the error is logged and Data stays unset, so that path draws nothing.
        /// </summary>
        private void Setting_Path(Path _path, string spath)
        {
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
            catch (Exception _ex)
            {
                Log.RecordLogWriter("Setting_Path Exception: " + _ex.ToString(), true);
            }
        }


        /// <summary>
        /// Sets the CPU and GPU upper-limit labels to 500 or 1300 to match the axis flags. Any
        /// other flag value leaves the text unchanged.
        /// </summary>
        private void Update_Y_Axis()
        {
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

        #endregion

        #region Other Event.

        private void bt_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            HideDashboardPop();
        }

        /// <summary>
        /// Stops sampling, empties the chart canvases, hides the page canvas and tells the main UI
        /// to remove its pop-up mask.
        /// </summary>
        public void HideDashboardPop()
        {
            if (AppTimer != null)
                AppTimer.Stop();

            cv_Temperature_Graphic.Children.Clear();
            cv_FanSpeed_Graphic.Children.Clear();
            cv_Efficiency_Graphic.Children.Clear();
            cv_Voltage_12V_Graphic.Children.Clear();
            cv_Voltage_5V_Graphic.Children.Clear();
            cv_Voltage_3V_Graphic.Children.Clear();
            cv_Total_Graphic.Children.Clear();

            ThisMainWindow.cv_Dashboard_Page.Visibility = Visibility.Hidden;

            //Back to MainUI.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// File.Exists returns false for a directory path, so CreateDirectory runs on every click.
        /// It does nothing if the folder already exists. The folder is then opened through the
        /// shell.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            string dir_Path = String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\",
                                                         Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

            if (!File.Exists(dir_Path))
            {
                Directory.CreateDirectory(String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\",
                                                         Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
            }

            Process.Start(dir_Path);
        }

        /// <summary>
        /// Only opens the recording setup panel. The recording itself starts from Bt_Save_Click.
        /// </summary>
        private void Bt_Save_CSV_Click(object sender, RoutedEventArgs e)
        {
            cv_SaveCSV_Page.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Asks for a folder, starting in Pictures, then captures the page. While a recording runs,
        /// TestCreatFile is skipped, because it can delete today's temp record file.
        /// </summary>
        private void Bt_Save_PNG_Click(object sender, RoutedEventArgs e)
        {
            bMyDocuments = false;
            // Sow folder picker
            FolderBrowser();

            if (sCustPath != string.Empty)
            {
                // TestCreatFile is skipped when _saveCSV_timer is enabled, because the || check
                // stops at the first true test.
                if (_saveCSV_timer.IsEnabled || TestCreatFile())
                {
                    // save image to file
                    bool bScreenshotSaved = save_FrameworkElement_as_Screenshot_File(this);
                    // Disabled save btn 1 sec, or it will save picture duplicately.
                    bt_Save_Screenshot.IsEnabled = false;
                    if (_enable_timer != null)
                        _enable_timer.Start();
                    // file saved hint.
                    if (bScreenshotSaved)
                    {
                        tb_content_Save_Screenshot_Hint.Visibility = Visibility.Visible;
                        if (_hint_timer != null)
                            _hint_timer.Start();
                    }
                }
                else
                { MessageBox.Show("Destination folder access denied. Please choose other folder."); }
            }
        }

        /// <summary>
        /// Renders the element to a PNG at 96 DPI. It writes the file to the ProgramData Screenshot
        /// folder and then copies it into the folder chosen in the picker, overwriting any file of
        /// the same name there. Any failure is only logged, and no saved hint is shown.
        /// </summary>
        private bool save_FrameworkElement_as_Screenshot_File(FrameworkElement element)
        {
            try
            {
                // Check target Floder.
                string dir_Path = String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Screenshot\",
                                                         Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

                // The default name for today's screenshot, with the suffix _001. The serial search
                // below compares its result against this name.
                string src_filepath = String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Screenshot\{1}",
                                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                "PSU_Screen_" + String.Format("{0}{1}", DateTime.Now.ToString("yyyyMMdd"), "_001.png"));

                if (!File.Exists(dir_Path))
                {
                    Directory.CreateDirectory(String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Screenshot\",
                                                             Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                }

                String imgName = string.Empty;
                String imgPath = string.Empty;

                // Convert to PNG picture.
                RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)element.ActualWidth, (int)element.ActualHeight, 96, 96, PixelFormats.Pbgra32);
                renderBitmap.Render(element);
                PngBitmapEncoder pngImage = new PngBitmapEncoder();
                pngImage.Frames.Add(BitmapFrame.Create(renderBitmap));

                imgName = String.Format(@"{0}{1}{2}", "PSU_Screen_", DateTime.Now.ToString("yyyyMMdd"), "_001.png");
                imgPath = String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Screenshot\{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PSU_Screen_" + String.Format("{0}{1}", DateTime.Now.ToString("yyyyMMdd"), "_001.png"));

                // Searches for a free name. The first pass tries _001 again, then the suffix
                // climbs. For example, if _001 and _002 exist, the loop stops at _003 with
                // index_png left at 4.
                while (File.Exists(imgPath))
                {
                    String _num = index_png.ToString("D3");

                    imgName = String.Format(@"{0}{1}{2}{3}", "PSU_Screen_", DateTime.Now.ToString("yyyyMMdd"), "_" + _num, ".png");
                    imgPath = String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Screenshot\{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PSU_Screen_" + String.Format("{0}{1}{2}{3}", DateTime.Now.ToString("yyyyMMdd"), "_" + _num, ".png"));

                    index_png++;
                }
                // filePath2 is already a full path, so Path.Combine below returns it unchanged as
                // the copy destination.
                string filePath2 = System.IO.Path.Combine(sCustPath, imgName);


                // A serial name was needed, so the file is written under that name and the counter
                // is reset for the next capture. Both branches overwrite any same-named file in
                // the chosen folder.
                if (imgPath != src_filepath)
                {
                    // Write file at PELRAVEL Floder.
                    FileStream fileStream = new FileStream(imgPath, FileMode.Create);
                    pngImage.Save(fileStream);
                    fileStream.Close();

                    // Save to Local Picture Floder.
                    File.Copy(imgPath, System.IO.Path.Combine(folderBrowserDialog1.SelectedPath, filePath2), true);
                    index_png = 1;
                }
                else
                {
                    FileStream fileStream = new FileStream(src_filepath, FileMode.Create);
                    pngImage.Save(fileStream);
                    fileStream.Close();

                    // Save to Local Picture Floder.
                    File.Copy(src_filepath, System.IO.Path.Combine(folderBrowserDialog1.SelectedPath, filePath2), true);
                }

                // Clears the pick so the next save has to ask for a folder again.
                sCustPath = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter("save as File Exception: " + ex.ToString(), true);
                return false;
            }
        }

        /// <summary>
        /// Hides both the CSV and the screenshot hint, then stops itself, so each Start gives
        /// exactly one delayed hide.
        /// </summary>
        private void _hint_timer_Tick(object sender, EventArgs e)
        {
            tb_content_Save_CSV_Hint.Visibility = Visibility.Hidden;
            tb_content_Save_Screenshot_Hint.Visibility = Visibility.Hidden;

            if (_hint_timer != null)
                _hint_timer.Stop();
        }

        /// <summary>
        /// One-shot: re-enables the screenshot button after the one-second pause, then stops.
        /// </summary>
        private void _enable_timer_Tick(object sender, EventArgs e)
        {
            bt_Save_Screenshot.IsEnabled = true;
            if (_enable_timer != null)
                _enable_timer.Stop();
        }

        /// <summary>
        /// Strips spaces that got past the key filter, then re-checks whether the Save button may
        /// be enabled.
        /// </summary>
        private void Tb_input_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox Var = sender as TextBox;
            if (Var.Name == "tb_input_hour")
            {
                tb_input_hour.Focus();
                tb_input_hour.Text = tb_input_hour.Text.Replace(" ", string.Empty);
            }
            else if (Var.Name == "tb_input_minute")
            {
                tb_input_minute.Focus();
                tb_input_minute.Text = tb_input_minute.Text.Replace(" ", string.Empty);
            }

            Check_SaveButton_enable();
        }


        private void Bt_Cancel_Click(object sender, RoutedEventArgs e)
        {
            cv_SaveCSV_Page.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// One recording step: append a row to the temp file, then copy the whole file to the
        /// chosen folder. On the final tick it restores the button, hides the panel and resets the
        /// counters. The saved hint depends only on the last copy. If that copy failed, it retries
        /// under a serial file name before stopping.
        /// </summary>
        private void _saveCSV_timer_Tick(object sender, EventArgs e)
        {
            Save_temp_File();
            bool bSavedSucceed = false;
            try
            {
                bSavedSucceed = Save_as_CSV();
            }
            catch (Exception ex)
            {
                bSavedSucceed = false;
                Log.RecordLogWriter("saveCSV exception: " + ex.ToString(), true);
            }

            // For example, a duration of 1 hour 30 minutes sets the target to 90, so recording
            // ends on the 90th tick.
            count_CSV_saveTimes++;
            if (count_CSV_saveTimes == target_CSV_saveTimes)
            {
                bt_Save_CSV.IsEnabled = true;
                bt_Save_CSV.Content = TryFindResource("Str_bt_Das_Saved_CSV") as string;
                cv_SaveCSV_Page.Visibility = Visibility.Hidden;
                if (bSavedSucceed) { tb_content_Save_CSV_Hint.Visibility = Visibility.Visible; }

                if (_hint_timer != null)
                    _hint_timer.Start();

                count_CSV_saveTimes = 0;
                target_CSV_saveTimes = 0;

                if (!bSavedSucceed)
                {
                    Save_CSV_withSerial();
                }
                
                if (_saveCSV_timer != null)
                    _saveCSV_timer.Stop();
            }
        }

        /// <summary>
        /// Turns the two boxes into a total number of minutes. Empty or unparsable boxes count as
        /// 0. For example, "1" and "30" give 90, and "" and "5" give 5. A total of 0 becomes 1
        /// minute and is written back to the boxes.
        /// </summary>
        private void Check_Save_Times()
        {
            int _tempInt_hour = 00;
            int _tempInt_min = 00;

            if (tb_input_hour.Text != "")
            {
                if (int.TryParse(tb_input_hour.Text, out _tempInt_hour) == false)
                    _tempInt_hour = 0;
            }

            if (tb_input_minute.Text != "")
            {
                if (int.TryParse(tb_input_minute.Text, out _tempInt_min) == false)
                    _tempInt_min = 0;
            }

            target_CSV_saveTimes = (_tempInt_hour * 60) + _tempInt_min;

            if (target_CSV_saveTimes == 0)
            {
                _tempInt_hour = 00;
                _tempInt_min = 01;
                tb_input_hour.Text = "0";
                tb_input_minute.Text = "1";
                target_CSV_saveTimes = 1;
            }
        }


        /// <summary>
        /// The order matters. Pick the folder, clear a stale temp file, record which columns are
        /// checked, write the first row at once, then compute the tick count and start the timer.
        /// With a target of 2, the file gets three data rows: one now and one on each tick.
        /// </summary>
        private void Bt_Save_Click(object sender, RoutedEventArgs e)
        {
            bMyDocuments = true;
            // Sow folder picker
            FolderBrowser();

            if (sCustPath != string.Empty)
            {
                if (TestCreatFile())
                {
                    CheckRecordItem();
                    Save_temp_File();

                    Check_Save_Times();

                    if (_saveCSV_timer != null)
                        _saveCSV_timer.Start();
                    bt_Save_CSV.IsEnabled = false;
                    bt_Save_CSV.Content = TryFindResource("Str_bt_Saving") as string;
                    cv_SaveCSV_Page.Visibility = Visibility.Hidden;
                }
                else
                {
                    bt_Save_CSV.Content = TryFindResource("Str_bt_Das_Saved_CSV") as string;
                    MessageBox.Show("Destination folder access denied. Please choose other folder.");
                }
            }
        }

        /// <summary>
        /// Wraps SetDefault in a synchronous Dispatcher.Invoke, so callers on any thread reset the
        /// page on the UI thread.
        /// </summary>
        public void SetDashboardPageAsDefault()
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(SetDefault));
        }

        /// <summary>
        /// Re-enables the CSV button with its idle caption and empties all nine series, so the
        /// charts restart from no history.
        /// </summary>
        public void SetDefault()
        {
            bt_Save_CSV.IsEnabled = true;
            bt_Save_CSV.Content = TryFindResource("Str_bt_Das_Saved_CSV") as string;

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
        /// Re-reads the caption resource that matches the button's current state, so the text
        /// follows whichever resources are loaded now.
        /// </summary>
        public void UpdateTextContent()
        {
            if (bt_Save_CSV.IsEnabled)
            {
                bt_Save_CSV.Content = TryFindResource("Str_bt_Das_Saved_CSV") as string;
            }
            else
            {
                bt_Save_CSV.Content = TryFindResource("Str_bt_Saving") as string;
            }
        }

        // Sow folder picker.
        private void FolderBrowser()
        {
            // A new dialog is created on each call. Its SelectedPath is read later through
            // folderBrowserDialog1, not through sCustPath.
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = "Select the directory that you want to use as the default.";
            dialog.ShowNewFolderButton = false;
            // Starts in Documents for CSV saves and in Pictures for screenshots.
            if (bMyDocuments)
                dialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            else
                dialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

            // On cancel, sCustPath is emptied. folderBrowserDialog1 still takes the dialog unless a
            // recording is running, and the later CSV copy steps read its SelectedPath.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                sCustPath = dialog.SelectedPath;
            }
            else
            {
                sCustPath = string.Empty;
            }

            if (bMyDocuments || !_saveCSV_timer.IsEnabled)
                folderBrowserDialog1 = dialog;

        }

        /// <summary>
        /// If today's CSV is not yet in the chosen folder, deletes today's temp file so that the
        /// next write starts a new file with a header. If the CSV already exists, the temp file is
        /// kept, and new rows are added to today's earlier data. Errors from the delete are
        /// swallowed.
        /// </summary>
        private bool TestCreatFile()
        {
            try
            {
                // Check target Floder.
                String dir_Path = String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Record\",
                                                         Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                string src_filepath = String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Record\{1}",
                                                             Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                             "PSU_" + DateTime.Now.ToString("yyyyMMdd") + ".temp");
                string end_filepath = String.Format(@"{0}\{1}", sCustPath, "PSU_" + DateTime.Now.ToString("yyyyMMdd") + ".csv");

                try

                {
                    if (!File.Exists(end_filepath))
                    {
                        if (File.Exists(src_filepath))
                        {
                            File.Delete(src_filepath);
                        }
                    }
                }
                catch
                {
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter("TestCreateFile Exception: " + ex.ToString(), true);
                return false;
            }
        }

        #region Save CSV.

        /// <summary>
        /// Copies the checkbox states into the bOutput* flags when a recording starts. The CPU
        /// column has no flag here, and Get_CSV_Data reads its checkbox on every tick.
        /// </summary>
        private void CheckRecordItem()
        {
            //Check record score item.
            bOutputW_GPU = false; bOutput12V = false;
            bOutput5V = false; bOutput3V = false;
            bTemperature = false; bFanSpeed = false; bEfficiency = false;

            if (cb_OutputWattage_GPU.IsChecked == true)
                bOutputW_GPU = true;

            if (cb_Output_12V.IsChecked == true)
                bOutput12V = true;

            if (cb_Output_5V.IsChecked == true)
                bOutput5V = true;

            if (cb_Output_3V.IsChecked == true)
                bOutput3V = true;

            if (cb_PSU_Temperature.IsChecked == true)
                bTemperature = true;

            if (cb_PSU_FanSpeed.IsChecked == true)
                bFanSpeed = true;

            if (cb_PSU_Efficiency.IsChecked == true)
                bEfficiency = true;
        }

        /// <summary>
        /// Builds one row that starts with "HH, mm" and adds one field per header column. Unchecked
        /// columns still add an empty field to keep the columns lined up. CPU and GPU fields are
        /// added only for models below 2, which matches the header. For example, model 2 with only
        /// 12V checked at 14:05 gives "14, 05,12.03,,,,,".
        /// </summary>
        private string Get_CSV_Data()
        {
            // Get time data.
            string str_hr = String.Format(System.DateTime.Now.ToString("HH"));
            string str_min = String.Format(System.DateTime.Now.ToString("mm"));
            string str_data = String.Format(CultureInfo.InvariantCulture, "{0}, {1}", str_hr, str_min);

            // check list and save data.
            if (cb_OutputWattage_CPU.IsChecked == true)
            {
                // Invariant formatting keeps a dot decimal separator, so a value never adds an
                // extra comma to the row.
                str_data += String.Format(CultureInfo.InvariantCulture, ",{0}", this.iCount_CPU);
            }
            else if (DataCenter.deviceModel < 2)
            {
                str_data += ",";
            }

            if (bOutputW_GPU)
            {
                str_data += String.Format(CultureInfo.InvariantCulture, ",{0}", this.iCount_GPU);
            }
            else if (DataCenter.deviceModel < 2)
            {
                str_data += ",";
            }

            if (bOutput12V)
            {
                str_data += String.Format(CultureInfo.InvariantCulture, ",{0}", this.iCount_12V);
            }
            else
            {
                str_data += ",";
            }

            if (bOutput5V)
            {
                str_data += String.Format(CultureInfo.InvariantCulture, ",{0}", this.iCount_5V);
            }
            else
            {
                str_data += ",";
            }

            if (bOutput3V)
            {
                str_data += String.Format(CultureInfo.InvariantCulture, ",{0}", this.iCount_3V);
            }
            else
            {
                str_data += ",";
            }

            if (bTemperature)
            {
                str_data += String.Format(CultureInfo.InvariantCulture, ",{0}", this.iCount_Tem);
            }
            else
            {
                str_data += ",";
            }

            if (bFanSpeed)
            {
                // Writes the raw fan value, not the percent used for the chart.
                str_data += String.Format(CultureInfo.InvariantCulture, ",{0}", ThisMainWindow.dFanSpeed_tfr);
            }
            else
            {
                str_data += ",";
            }

            if (bEfficiency)
            {
                str_data += String.Format(CultureInfo.InvariantCulture, ",{0}", this.iCount_Eff);
            }
            else
            {
                str_data += ",";
            }

            return str_data;
        }

        /// <summary>
        /// Appends the current row to today's temp file under the Record folder. A header row is
        /// written first only when the file does not exist yet, so a file restarted by
        /// TestCreatFile gets a new header. Failures are only logged.
        /// </summary>
        public void Save_temp_File()
        {
            String dir_Path = String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Record\",
                                                         Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            string temp_file = String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Record\{1}",
                                                         Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                         "PSU_" + DateTime.Now.ToString("yyyyMMdd") + ".temp");


            StringBuilder sb = new StringBuilder();

            try
            {
                // Check Floder path be exsit.
                if (!File.Exists(dir_Path))
                {
                    Directory.CreateDirectory(String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Record\",
                                                                 Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                }

                // Check file be exsit or create a new temp file.
                if (!File.Exists(temp_file))
                {
                    // Models below 2 get a 10-column header that includes CPU and GPU wattage.
                    // Other models get the 8-column header without them.
                    if ( DataCenter.deviceModel < 2)
                    {
                        Log.RecordLogWriter(">>>> Save CSV: Title has CPU and GPU.", false);

                        string lsTitle_hr = "hr";
                        string lsTitle_min = "min";
                        string lsTitle_Output_WattageCPU = "Output Wattage(CPU)";
                        string lsTitle_WattageGPU = "Output Wattage(GPU)";
                        string lsTitle_12V_Output = "12V Output";
                        string lsTitle_5V_Output = "5V Output";
                        string lsTitle_3_3V_Output = "3.3V Output";
                        string lsTitle_PSU_Temperature = "PSU Temperature";
                        string lsTitle_PSU_FanSpeed = "PSU Fan Speed";
                        string lsTitle_PSU_Efficiency = "PSU Efficiency";
                        string lsData = String.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}",
                                                                                    lsTitle_hr,
                                                                                    lsTitle_min,
                                                                                    lsTitle_Output_WattageCPU,
                                                                                    lsTitle_WattageGPU,
                                                                                    lsTitle_12V_Output,
                                                                                    lsTitle_5V_Output,
                                                                                    lsTitle_3_3V_Output,
                                                                                    lsTitle_PSU_Temperature,
                                                                                    lsTitle_PSU_FanSpeed,
                                                                                    lsTitle_PSU_Efficiency);
                        sb.AppendLine(lsData);
                    }
                    else
                    {
                        Log.RecordLogWriter(">>>> Save CSV: Title without CPU and GPU.", false);
                        string lsTitle_hr = "hr";
                        string lsTitle_min = "min";
                        string lsTitle_12V_Output = "12V Output";
                        string lsTitle_5V_Output = "5V Output";
                        string lsTitle_3_3V_Output = "3.3V Output";
                        string lsTitle_PSU_Temperature = "PSU Temperature";
                        string lsTitle_PSU_FanSpeed = "PSU Fan Speed";
                        string lsTitle_PSU_Efficiency = "PSU Efficiency";
                        string lsData = String.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}",
                                                        lsTitle_hr,
                                                        lsTitle_min,
                                                        lsTitle_12V_Output,
                                                        lsTitle_5V_Output,
                                                        lsTitle_3_3V_Output,
                                                        lsTitle_PSU_Temperature,
                                                        lsTitle_PSU_FanSpeed,
                                                        lsTitle_PSU_Efficiency);
                        sb.AppendLine(lsData);
                    }
                }

                // Get file data.
                string str_data = Get_CSV_Data();

                // save file data.
                sb.AppendLine(str_data);

                //Save along with current value
                Locker_file_writer(temp_file, sb.ToString());
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter("Save_temp_File Exception: " + ex.ToString(), true);
            }

        }

        /// <summary>
        /// Copies the whole temp file over the dated CSV in the chosen folder on every call, so
        /// that CSV always holds the full recording so far. Returns false if the temp file is
        /// missing or the copy throws. It also clears the picked path.
        /// </summary>
        public bool Save_as_CSV()
        {
            bool bSaved_copy = false;
            // copy Floders's file to destination floder.
            try
            {
                // Check target Floder with filename.
                String dir_Path = String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Record\",
                                                             Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

                string filename = String.Format(@"{0}{1}", "PSU_" + DateTime.Now.ToString("yyyyMMdd"), ".temp");

                string sourcePath = System.IO.Path.Combine(dir_Path, filename);
                string sFileName = String.Format(@"{0}{1}", "PSU_" + DateTime.Now.ToString("yyyyMMdd"), ".csv");

                string destPath = System.IO.Path.Combine(folderBrowserDialog1.SelectedPath, sFileName);

                if (File.Exists(sourcePath))
                {
                    File.Copy(sourcePath, destPath, true);
                    bSaved_copy = true;
                }
                else
                {
                    Log.RecordLogWriter("The source file does not exist!.", true);
                }
            }
            catch (Exception ex) { Log.RecordLogWriter("Save_as_CSV() Exception : " + ex.ToString(), true); }

            sCustPath = string.Empty;

            return bSaved_copy;
        }

        // Temp Save As solution.
        public bool Save_CSV_withSerial()
        {

            // Used after a failed final copy. It looks for a free name and copies the temp file
            // there. For example, if PSU_date.csv exists it tries PSU_date_001.csv, then _002 and
            // so on. Returns false and logs if the copy fails.
            bool bSaved_ok = false;

            try
            {

                String dir_Path = String.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Record\",

                                                             Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

                string filename = String.Format(@"{0}{1}", "PSU_" + DateTime.Now.ToString("yyyyMMdd"), ".temp");

                string sFileName = String.Format(@"{0}{1}", "PSU_" + DateTime.Now.ToString("yyyyMMdd"), ".csv");

                int number = 1;
                while (File.Exists(System.IO.Path.Combine(folderBrowserDialog1.SelectedPath, sFileName)))
                {
                    sFileName = String.Format(@"{0}{1}",
                                             "PSU_" + DateTime.Now.ToString("yyyyMMdd") + "_" + number.ToString("D3"),
                                             ".csv");
                    number++;
                }

                string sourcePath = System.IO.Path.Combine(dir_Path, filename);
                string destPath = System.IO.Path.Combine(folderBrowserDialog1.SelectedPath, sFileName);

                File.Copy(sourcePath, destPath, true);

                bSaved_ok = true;
            }
            catch (Exception ex) { Log.RecordLogWriter("Save_CSV_withSerial Exception: " + ex.ToString(), true); }

            return bSaved_ok;
        }

        /// <summary>
        /// AppendAllText creates the file when it is missing. A failed write is only logged, so
        /// that row is lost.
        /// </summary>
        private static void Locker_file_writer(string sPath, string sData)
        {
            try
            {
                File.AppendAllText(sPath, sData);
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter("Locker_file_writer Exception: " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Moves the custom caret to the text caret's position. Infinite coordinates are skipped,
        /// so the caret keeps its last position.
        /// </summary>
        private void MoveCustomCaret_H()
        {
            Point characterLocation = tb_input_hour.GetRectFromCharacterIndex(tb_input_hour.CaretIndex).Location;
            if (double.IsInfinity(characterLocation.X) == false)
                Canvas.SetLeft(bo_Caret_imput_h, characterLocation.X);
            if (double.IsInfinity(characterLocation.Y) == false)
                Canvas.SetTop(bo_Caret_imput_h, characterLocation.Y);
        }

        private void MoveCustomCaret_M()
        {
            Point characterLocation = tb_input_minute.GetRectFromCharacterIndex(tb_input_minute.CaretIndex).Location;
            if (double.IsInfinity(characterLocation.X) == false)
                Canvas.SetLeft(bo_Caret_imput_m, characterLocation.X);
            if (double.IsInfinity(characterLocation.Y) == false)
                Canvas.SetTop(bo_Caret_imput_m, characterLocation.Y);
        }


        #endregion

        #endregion

        #region Input text & CheckButton enable.

        /// <summary>
        /// Models 2 and up have no CPU or GPU columns, so Select All leaves those two boxes
        /// unchecked there.
        /// </summary>
        private void Cb_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (cb_SelectAll.IsChecked == true)
            {
                if (DataCenter.deviceModel < 2)
                {
                    cb_OutputWattage_CPU.IsChecked = true;
                    cb_OutputWattage_GPU.IsChecked = true;
                }
                else
                {
                    cb_OutputWattage_CPU.IsChecked = false;
                    cb_OutputWattage_GPU.IsChecked = false;
                }

                cb_Output_12V.IsChecked = true;
                cb_Output_5V.IsChecked = true;
                cb_Output_3V.IsChecked = true;
                cb_PSU_Temperature.IsChecked = true;
                cb_PSU_FanSpeed.IsChecked = true;
                cb_PSU_Efficiency.IsChecked = true;
            }
            else
            {
                cb_OutputWattage_CPU.IsChecked = false;
                cb_OutputWattage_GPU.IsChecked = false;
                cb_Output_12V.IsChecked = false;
                cb_Output_5V.IsChecked = false;
                cb_Output_3V.IsChecked = false;
                cb_PSU_Temperature.IsChecked = false;
                cb_PSU_FanSpeed.IsChecked = false;
                cb_PSU_Efficiency.IsChecked = false;
            }

            Check_SaveButton_enable();
        }

        /// <summary>
        /// Unchecking any single item also clears Select All, so Select All never shows checked
        /// while an item is off.
        /// </summary>
        private void Cb_Cancel_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as CheckBox).IsChecked == false)
            {
                cb_SelectAll.IsChecked = false;
            }

            Check_SaveButton_enable();
        }

        /// <summary>
        /// The Save button is enabled only when the duration is over 0 minutes and at least one
        /// item is checked. Empty boxes pass the validity test but total 0, so the button stays
        /// disabled. For example, "" and "5" enable it, while "0" and "" do not.
        /// </summary>
        private void Check_SaveButton_enable()
        {
            bool bCheckStage_1 = false;
            bool bCheckStage_2 = false;
            int _inputHr = 00;
            int _inputMin = 00;

            if (IsValid_hour(tb_input_hour.Text) || IsValid_minute(tb_input_minute.Text))
            {
                // Get int in text box.
                try
                {
                    if (int.TryParse(tb_input_hour.Text, out _inputHr) == false)
                    {
                        _inputHr = 00;
                    }

                    if (int.TryParse(tb_input_minute.Text, out _inputMin) == false)
                    {
                        if (_inputHr == 00)
                        { bCheckStage_1 = false; }
                    }

                    if ((_inputHr * 60) + _inputMin > 0)
                    {
                        bCheckStage_1 = true;
                    }
                    else
                    {
                        bCheckStage_1 = false;
                    }
                }
                catch (Exception ex)
                {
                    bCheckStage_1 = false;
                    Log.RecordLogWriter("Check_SaveButton_enable Exception: " + ex.ToString(), true);
                }
            }
            else
            {
                bCheckStage_1 = false;
            }

            // record item.
            if (cb_OutputWattage_CPU.IsChecked == false &&
                cb_OutputWattage_GPU.IsChecked == false &&
                cb_Output_12V.IsChecked == false &&
                cb_Output_5V.IsChecked == false &&
                cb_Output_3V.IsChecked == false &&
                cb_PSU_Temperature.IsChecked == false &&
                cb_PSU_FanSpeed.IsChecked == false &&
                cb_PSU_Efficiency.IsChecked == false)
            {
                bCheckStage_2 = false;

                if (bCheckStage_1 == true && bCheckStage_2 == true)
                {
                    bt_Save.IsEnabled = true;
                }
                else
                {
                    bt_Save.IsEnabled = false;
                }
            }
            else
            {
                if (bCheckStage_1 == true)
                {
                    bt_Save.IsEnabled = true;
                }
                else
                {
                    bt_Save.IsEnabled = false;
                }
            }
        }

        #endregion

        #region Input rule.

        /// <summary>
        /// Rejects a keystroke if the text it would produce is not a valid hour.
        /// </summary>
        private void Tb_input_hour_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            string proposedText = GetProposedText(tb, e.Text);

            e.Handled = !IsValid_hour(proposedText);
        }

        // Deny paste.
        private void Tb_input_hour_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Cancels pastes that carry no text, and pastes whose result would be an invalid
            // value. A paste that leaves the box empty is allowed.
            if (e.DataObject.GetDataPresent(DataFormats.Text) == false)
            {
                e.CancelCommand();
                return;
            }
            string pasted = (string)e.DataObject.GetData(DataFormats.Text);
            TextBox tb = (TextBox)sender;
            string proposedText = GetProposedText(tb, pasted);

            if (proposedText != "" && !IsValid_hour(proposedText))
                e.CancelCommand();
        }

        private void Tb_input_hour_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space is blocked at key level, and TextChanged also strips any spaces that get in.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
                return;
            }
        }

        private void Tb_input_minute_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            string proposedText = GetProposedText(tb, e.Text);

            e.Handled = !IsValid_minute(proposedText);
        }



        // Deny paste.
        private void Tb_input_minute_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(DataFormats.Text) == false)
            {
                e.CancelCommand();
                return;
            }
            string pasted = (string)e.DataObject.GetData(DataFormats.Text);
            TextBox tb = (TextBox)sender;
            string proposedText = GetProposedText(tb, pasted);

            if (proposedText != "" && !IsValid_minute(proposedText))
                e.CancelCommand();
        }

        private void Tb_input_minute_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
                return;
            }
        }

        // Get TextInput String.
        private string GetProposedText(TextBox tb, string incoming)
        {
            // Builds the text as it would be after the selection is replaced by the incoming text.
            // For example, "12" with the caret at 1 and "3" typed gives "132", which fails the
            // length check. Selecting the "2" and typing "0" gives "10".
            string currentText = tb.Text ?? "";

            // selection removal/replacement
            int selStart = tb.SelectionStart;
            int selLen = tb.SelectionLength;

            string prefix = selStart > 0 ? currentText.Substring(0, selStart) : "";
            string suffix = (selStart + selLen) < currentText.Length ? currentText.Substring(selStart + selLen) : "";

            return prefix + incoming + suffix;
        }

        /// <summary>
        /// \d also matches non-ASCII Unicode digits. Those fail int.TryParse in the validators and
        /// are rejected there.
        /// </summary>
        private readonly Regex _digits = new Regex("^\\d+$");

        /// <summary>
        /// Empty text passes so that the user can clear the box. Otherwise the text must be one or
        /// two digits with a value of at most 23. For example, "07" passes, while "24" and "123"
        /// fail.
        /// </summary>
        private bool IsValid_hour(string text)
        {
            // allow empty string while user is doing edits (optional)
            if (string.IsNullOrEmpty(text)) return true;

            // must be all digits
            if (!_digits.IsMatch(text)) return false;

            // limit long numbers
            if (text.Length > 2) return false;

            // allow up to 23 hr
            int val;
            if (!int.TryParse(text, out val)) return false;
            return val <= 23;
        }

        /// <summary>
        /// Same rules as IsValid_hour, with a limit of 59. For example, "59" passes and "60" fails.
        /// </summary>
        private bool IsValid_minute(string text)
        {
            // allow empty string while user is doing edits (optional)
            if (string.IsNullOrEmpty(text)) return true;

            // must be all digits
            if (!_digits.IsMatch(text)) return false;

            // limit long numbers
            if (text.Length > 2) return false;

            // allow up to 59 Min
            int val;
            if (!int.TryParse(text, out val)) return false;
            return val <= 59;
        }

        #endregion
    }
}
