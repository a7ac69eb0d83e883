/*
 * Shows a live dashboard of power-supply readings and can record chosen readings to CSV. While the
 * dashboard page is visible, a one-second timer copies the newest values from the main window into
 * histories kept newest-first and capped at 60 entries. It then picks a wattage scale, turns each
 * history into a path-geometry string, and redraws the canvases and value labels from those
 * strings. A separate one-minute timer adds one row per tick to a dated temporary file under the
 * application-data Record folder and copies it over a dated CSV in a folder the user picks, until
 * the requested number of minutes has passed. A screenshot button renders the control to PNG and
 * copies it to a chosen folder, while the hour and minute boxes are filtered on typing and
 * pasting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Linq;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Color = System.Windows.Media.Color;
using Path = System.Windows.Shapes.Path;
using FontFamily = System.Windows.Media.FontFamily;
using System.Windows.Media.Imaging;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using PixelFormat = System.Windows.Media.PixelFormats;



namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// UC_Dashboard.xaml 的互動邏輯
    /// </summary>

    public partial class UC_Dashboard_Page_PCIE5 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Owning window, which supplies every live reading (temperature, fan speed, efficiency,
        /// rail voltages and currents, total output), the line brushes and the dashboard page whose
        /// visibility starts and stops sampling.
        /// </summary>
        UC_PSUMainWindow_PCIE5 ThisMainWindow;

        // device models
        const int Model_SFX_12V_3_2 = 0;
        /// <summary>
        /// These codes are compared with DataCenter.deviceModel; Model_SFX_12V_3_1 and Model_Unknow
        /// are the two cases with no separate CPU/GPU wattage charts, labels or CSV columns.
        /// </summary>
        const int Model_Lite_12V_3_1 = 1;
        const int Model_SFX_12V_3_1 = 2;
        const int Model_Lite_12V_4_1 = 3;
        const int Model_ATX_12V_3_1 = 4;
        const int Model_Unknow = 99;

        //-------------
        List<double> dTemperature = new List<double>();

        /// <summary>
        /// Each history list holds its newest sample at index 0 and is trimmed to 60 entries by
        /// Instert_Index, so at the one-second tick it spans the last minute; it is emptied
        /// whenever the page is hidden or SetDefault runs.
        /// </summary>
        List<double> dFanSpeed = new List<double>();

        List<double> dEfficiency = new List<double>();

        List<double> dVoltage_12 = new List<double>();

        List<double> dVoltage_5 = new List<double>();

        List<double> dVoltage_3 = new List<double>();

        List<double> dWattage_CPU = new List<double>();

        List<double> dWattage_GPU = new List<double>();

        List<double> dWattage_TTL = new List<double>();

        //-------------

        enum MoniterItem
        {
            /// <summary>
            /// Member values double as indexes into posY, so Tem..TTL map to slots 0..8 and the
            /// order must stay in step with the label placement in UpdateGraphicPathUI.
            /// </summary>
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
        /// iCount_* holds the newest reading of each series; each tick overwrites it, and the CSV
        /// rows and value labels both read it.
        /// </summary>
        double iCount_Tem = 0;
        double iCurrent_Tem_Index = 0;

        double iCount_Fan = 0;
        double iCurrent_Fan_Index = 0;

        double iCount_Eff = 0;
        double iCurrent_Eff_Index = 0;

        double iCount_12V = 0;
        double iCurrent_12V_Index = 0;

        double iCount_5V = 0;
        double iCurrent_5V_Index = 0;

        double iCount_3V = 0;
        double iCurrent_3V_Index = 0;

        double iCount_CPU = 0;
        double iCurrent_CPU_Index = 0;

        double iCount_GPU = 0;
        double iCurrent_GPU_Index = 0;

        double iCount_TTL = 0;
        double iCurrent_TTL_Index = 0;

        /// <summary>
        /// Path mini-language strings for each chart, cleared and rebuilt every tick; a series with
        /// no samples keeps an empty string.
        /// </summary>
        string sPath_Tem = "";
        string sPath_Fan = "";
        string sPath_Eff = "";
        string sPath_12V = "";
        string sPath_5V = "";
        string sPath_3V = "";
        string sPath_CPU_W = "";
        string sPath_GPU_W = "";
        string sPath_TTL_W = "";

        /// <summary>
        /// Read only by Update_Y_Axis, which writes an upper-limit label only when a flag equals
        /// 500 or 1300.
        /// </summary>
        int flag_Axis_CPU = 100;
        int flag_Axis_GPU = 100;
        /// <summary>
        /// AppTimer drives the chart refresh; _hint_timer hides the save hints after 5 s;
        /// _enable_timer re-enables the screenshot button after 1 s; _saveCSV_timer writes one CSV
        /// row per minute.
        /// </summary>
        public DispatcherTimer AppTimer = new DispatcherTimer();
        public DispatcherTimer _hint_timer = new DispatcherTimer();
        public DispatcherTimer _enable_timer = new DispatcherTimer();
        public DispatcherTimer _saveCSV_timer = new DispatcherTimer();
        /// <summary>
        /// Next three-digit suffix to try when today's screenshot name is taken; it keeps its value
        /// between calls and goes back to 1 after a suffixed save.
        /// </summary>
        int index_png = 1;
        private delegate void TimerDispatcherDelegate();
        private delegate void UpdateUIDispatcher();

        bool bUpdateAxis = false;

        private static Object CSVlocker = new Object();
        /// <summary>
        /// Number of one-minute CSV ticks done so far and the number wanted (hours*60 + minutes);
        /// both reset to 0 when the run ends.
        /// </summary>
        int count_CSV_saveTimes = 0;
        int target_CSV_saveTimes = 0;
        /// <summary>
        /// Kept as a field because the screenshot code reads its SelectedPath after FolderBrowser
        /// returns.
        /// </summary>
        FolderBrowserDialog folderBrowserDialog1;
        /// <summary>
        /// Set just before FolderBrowser: true opens the dialog in Documents (CSV), false in
        /// Pictures (screenshot).
        /// </summary>
        bool bMyDocuments;
        /// <summary>
        /// Snapshot of the CSV checkboxes taken by CheckRecordItem when recording starts, so later
        /// checkbox changes do not alter the columns of a run in progress.
        /// </summary>
        bool bOutputW_GPU = false;
        bool bOutput12V = false;
        bool bOutput5V = false; 
        bool bOutput3V = false;
        bool bTemperature = false;
        bool bFanSpeed = false;
        bool bEfficiency = false;

        //Camera
        string sCustPath = "";
        /// <summary>
        /// sCustPath is the folder chosen in the last dialog, emptied after each save; sCsvPath
        /// keeps the CSV destination for the whole recording run.
        /// </summary>
        string sCsvPath = "";

        /// <summary>
        /// Y pixel of the newest point of each chart, indexed by MoniterItem, used to move the
        /// value labels next to the line end.
        /// </summary>
        double[] posY = new double[9];

        // new add
        double dCurrent_Level = 100;
        /// <summary>
        /// Together with dCurrent_Level (the wattage axis top: 100, 500, 1000, 1500 or 2000), these
        /// record the largest wattage sample and the history that holds it, as found by
        /// CheckWattageUnit.
        /// </summary>
        double dMaxValue = 0;
        List<double> lMaxList = new List<double>();

        // camera end

        readonly Regex _digits = new Regex(@"^\d+$");

        /// <summary>
        /// Takes the owning window, then sets up timer intervals and handlers and the custom caret
        /// for the hour and minute boxes; no timer is started here.
        /// </summary>
        public UC_Dashboard_Page_PCIE5(UC_PSUMainWindow_PCIE5 _MainWindow)
        {
            this.InitializeComponent();
            this.ThisMainWindow = _MainWindow;
            _ = String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

            //DashBoard
            AppTimer.Interval = new TimeSpan(0, 0, 0, 1);
            // One sample per second, which with the 60-entry cap gives a one-minute chart window.
            AppTimer.Tick += OnTimedEvent;

            // The hour and minute boxes use a separate caret element (bo_Caret_imput_h / _m) that
            // follows the selection and shows only while the box has focus.
            tb_input_hour.SelectionChanged += delegate
            {
                MoveCustomCaret_H();
            };
            tb_input_hour.LostFocus += delegate
            {
                bo_Caret_imput_h.Visibility = Visibility.Collapsed;
            };
            tb_input_hour.GotFocus += delegate
            {
                bo_Caret_imput_h.Visibility = Visibility.Visible;
            };

            tb_input_minute.SelectionChanged += delegate
            {
                MoveCustomCaret_M();
            };
            tb_input_minute.LostFocus += delegate
            {
                bo_Caret_imput_m.Visibility = Visibility.Collapsed;
            };
            tb_input_minute.GotFocus += delegate
            {
                bo_Caret_imput_m.Visibility = Visibility.Visible;
            };

            // Hint 5 s, button re-enable 1 s, CSV row every 60 s.
            _hint_timer.Interval = new TimeSpan(0, 0, 0, 5);
            _hint_timer.Tick += _hint_timer_Tick;
            _enable_timer.Interval = new TimeSpan(0, 0, 0, 1);
            _enable_timer.Tick += _enable_timer_Tick;
            _saveCSV_timer.Interval = new TimeSpan(0, 0, 1, 0);
            _saveCSV_timer.Tick += _saveCSV_timer_Tick;


        }

        /// <summary>
        /// Starts sampling when the main window's dashboard page is visible; otherwise stops the
        /// timer and empties every history, so the next showing starts with empty charts instead of
        /// a gap.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ThisMainWindow.cv_Dashboard_Page.Visibility == System.Windows.Visibility.Visible)
            {
                if (AppTimer != null)
                {
                    AppTimer.Start();
                }
            }
            else
            {
                if (AppTimer != null)
                    AppTimer.Stop();

                // All nine lists are cleared together so the histories stay the same length and
                // index i refers to the same tick in each.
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
        /// Per-tick pipeline: read the newest values, push them into the histories, choose the
        /// wattage scale, build one path per visible chart, then redraw. CheckWattageUnit must run
        /// before the wattage paths are built, since they scale by the dCurrent_Level it sets.
        /// </summary>
        private void OnTimedEvent(object sender, EventArgs e)
        {
            // Add new value to the chart            

            iCount_Tem = Convert.ToDouble(ThisMainWindow.dTempValue_tfr);
            // Fan speed is plotted as a percentage of 2500; for example 1250 gives (1250 / 2500) *
            // 100 = 50.
            iCount_Fan = ((ThisMainWindow.dFanSpeed_tfr / 2500.0) * 100.0);
            // Rounded to two decimals, so the chart, the label and the CSV share the same
            // efficiency value.
            iCount_Eff = Convert.ToDouble(Math.Round((ThisMainWindow.dEff_tfr), 2));
            iCount_12V = Convert.ToDouble(ThisMainWindow.dDCout12V);
            iCount_5V = Convert.ToDouble(ThisMainWindow.dDCout5V);
            iCount_3V = Convert.ToDouble(ThisMainWindow.dDCout3V);
            // CPU wattage is voltage times current on the 12V2 rail, e.g. 12.0 V * 10 A = 120 W.
            iCount_CPU = Convert.ToDouble(ThisMainWindow.dDCout12V2V * ThisMainWindow.dDCout12V2I);
            iCount_GPU = Convert.ToDouble(ThisMainWindow.dDCout12V3V * ThisMainWindow.dDCout12V3I 
                                        + ThisMainWindow.dDCout12V4V * ThisMainWindow.dDCout12V4I
                                        + ThisMainWindow.dDCout12V5V * ThisMainWindow.dDCout12V5I);
            iCount_TTL = Convert.ToDouble(ThisMainWindow.dPowerOut_tfr);

            // Reset first so that a series with no samples, or one skipped for this model, hands
            // an empty string to Setting_Path instead of last tick's path.
            sPath_Tem = "";
            sPath_Fan = "";
            sPath_Eff = "";
            sPath_12V = "";
            sPath_5V = "";
            sPath_3V = "";
            sPath_CPU_W = "";
            sPath_GPU_W = "";
            sPath_TTL_W = "";

            // Every history gets exactly one sample per tick, including CPU/GPU on models that
            // never draw them, which keeps the lists aligned and lets CheckWattageUnit take their
            // maximum.
            Instert_Index(dTemperature, iCount_Tem, iCurrent_Tem_Index);
            Instert_Index(dFanSpeed, iCount_Fan, iCurrent_Fan_Index);
            Instert_Index(dEfficiency, iCount_Eff, iCurrent_Eff_Index);
            Instert_Index(dVoltage_12, iCount_12V, iCurrent_12V_Index);
            Instert_Index(dVoltage_5, iCount_5V, iCurrent_5V_Index);
            Instert_Index(dVoltage_3, iCount_3V, iCurrent_3V_Index);
            Instert_Index(dWattage_CPU, iCount_CPU, iCurrent_CPU_Index);
            Instert_Index(dWattage_GPU, iCount_GPU, iCurrent_GPU_Index);
            Instert_Index(dWattage_TTL, iCount_TTL, iCurrent_TTL_Index);
            CheckWattageUnit();

            if (dTemperature.Count() > 0)
            {
                // Temperature and fan charts use a 780×175 area with the range 0..100; the last
                // argument chooses which posY slot gets the newest point's height.
                sPath_Tem = CreateGraphicPathDataCut(dTemperature, sPath_Tem, 780, 175, 100, 0, (int)MoniterItem.Tem);
            }

            if (dFanSpeed.Count() > 0)
            {
                sPath_Fan = CreateGraphicPathDataCut(dFanSpeed, sPath_Fan, 780, 175, 100, 0, (int)MoniterItem.FanSpeed);
            }

            if (dEfficiency.Count() > 0)
            {
                // Efficiency axis runs 60..100, so 60 sits on the baseline (y = 175) and 100 at
                // the top (y = 0).
                sPath_Eff = CreateGraphicPathDataCut(dEfficiency, sPath_Eff, 780, 175, 100, 60, (int)MoniterItem.Eff);
            }

            if (dVoltage_12.Count() > 0)
            {
                // Voltage charts zoom in on a narrow band: 11..13 V, 4.6..5.4 V and 2.9..3.7 V.
                sPath_12V = CreateGraphicPathDataCut(dVoltage_12, sPath_12V, 780, 175, 13, 11, (int)MoniterItem.OV12V);
            }

            if (dVoltage_5.Count() > 0)
            {
                sPath_5V = CreateGraphicPathDataCut(dVoltage_5, sPath_5V, 780, 175, 5.4, 4.6, (int)MoniterItem.OV5V);
            }

            if (dVoltage_3.Count() > 0)
            {
                sPath_3V = CreateGraphicPathDataCut(dVoltage_3, sPath_3V, 780, 175, 3.7, 2.9, (int)MoniterItem.OV3V);
            }


            // CPU and GPU wattage paths are built only for models with those charts; the upper
            // value (1000, 1300, 1600) only needs to be at least 1000 to choose the scaling branch
            // that uses dCurrent_Level.
            if (DataCenter.deviceModel != Model_SFX_12V_3_1 && DataCenter.deviceModel != Model_Unknow && dWattage_CPU.Count() > 0)
            {
                if (DataCenter.deviceModel == Model_SFX_12V_3_2)
                {
                    sPath_CPU_W = CreateGraphicPathDataCut(dWattage_CPU, sPath_CPU_W, 780, 928, 1000, 0, (int)MoniterItem.OVCPU);
                }
                else if (DataCenter.deviceModel == Model_Lite_12V_3_1)
                {
                    sPath_CPU_W = CreateGraphicPathDataCut(dWattage_CPU, sPath_CPU_W, 780, 928, 1300, 0, (int)MoniterItem.OVCPU);
                }
                else if (DataCenter.deviceModel == Model_Lite_12V_4_1)
                {
                    sPath_CPU_W = CreateGraphicPathDataCut(dWattage_CPU, sPath_CPU_W, 780, 928, 1300, 0, (int)MoniterItem.OVCPU);
                }
                else if (DataCenter.deviceModel == Model_ATX_12V_3_1)
                {
                    sPath_CPU_W = CreateGraphicPathDataCut(dWattage_CPU, sPath_CPU_W, 780, 928, 1600, 0, (int)MoniterItem.OVCPU);
                }
            }

            if (DataCenter.deviceModel != Model_SFX_12V_3_1 && DataCenter.deviceModel != Model_Unknow && dWattage_GPU.Count() > 0)
            {
                if (DataCenter.deviceModel == Model_SFX_12V_3_2)
                {
                    sPath_GPU_W = CreateGraphicPathDataCut(dWattage_GPU, sPath_GPU_W, 780, 928, 1000, 0, (int)MoniterItem.GPU);
                }
                else if (DataCenter.deviceModel == Model_Lite_12V_3_1)
                {
                    sPath_GPU_W = CreateGraphicPathDataCut(dWattage_GPU, sPath_GPU_W, 780, 928, 1300, 0, (int)MoniterItem.GPU);
                }
                else if (DataCenter.deviceModel == Model_Lite_12V_4_1)
                {
                    sPath_GPU_W = CreateGraphicPathDataCut(dWattage_GPU, sPath_GPU_W, 780, 928, 1300, 0, (int)MoniterItem.GPU);
                }
                else if (DataCenter.deviceModel == Model_ATX_12V_3_1)
                {
                    sPath_GPU_W = CreateGraphicPathDataCut(dWattage_GPU, sPath_GPU_W, 780, 928, 1600, 0, (int)MoniterItem.GPU);
                }
            }

            if (dWattage_TTL.Count() > 0)
            {
                // Total wattage is drawn for every model and, with upper 1000, also scales by
                // dCurrent_Level, so all wattage lines share one axis.
                sPath_TTL_W = CreateGraphicPathDataCut(dWattage_TTL, sPath_TTL_W, 780, 928, 1000, 0, (int)MoniterItem.TTL);
            }

            // Runs UpdateGraphicPathUI synchronously through the control's dispatcher, so the
            // canvases are redrawn from the strings just built before this tick returns.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(this.UpdateGraphicPathUI));
        }

        /// <summary>
        /// Puts the new sample at the front and drops the one at index 60, so the list never holds
        /// more than 60 values and the oldest falls off.
        /// </summary>
        private void Instert_Index(List<double> list, double item, double item_index)
        {
            list.Insert(0, item);

            // Only one value is added per call, so removing the single entry at index 60 is enough
            // to restore the 60 cap.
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
        /// Chooses the wattage axis top (dCurrent_Level) from the history whose peak is highest,
        /// then writes the ten tick labels for that scale. On SFX_12V_3_1 and unknown models only
        /// the total history counts, since the CPU and GPU lines are not drawn.
        /// </summary>
        private void CheckWattageUnit()
        {
            // Starts from the smallest scale every tick, so the axis shrinks back once the large
            // values have left the 60-sample window.
            dCurrent_Level = 100;

            // check max value
            if (DataCenter.deviceModel != Model_SFX_12V_3_1 && DataCenter.deviceModel != Model_Unknow)
            {
                // Max() is taken over histories that OnTimedEvent has just added a sample to; ties
                // keep the earlier list (CPU, then GPU, then total).
                dMaxValue = dWattage_CPU.Max();
                lMaxList = dWattage_CPU;


                if (dWattage_GPU.Max() > dMaxValue)
                {
                    dMaxValue = dWattage_GPU.Max();
                    lMaxList = dWattage_GPU;
                }

                if (dWattage_TTL.Max() > dMaxValue)
                {
                    dMaxValue = dWattage_TTL.Max();
                    lMaxList = dWattage_TTL;
                }
            }
            else
            {
                dMaxValue = dWattage_TTL.Max();
                lMaxList = dWattage_TTL;
            }

            // check unit
            for (int j = 0; j < lMaxList.Count(); j++)
            {
                // Each value can only raise the level, because every branch needs the current
                // level to be at or below its bracket. Example: [50, 320, 80] gives 100, then 500,
                // then stays 500. A value of 2000 or more matches no branch and leaves the level
                // where it was.
                if (dCurrent_Level <= 100 && lMaxList[j] < 100)
                {
                    dCurrent_Level = 100;
                }
                else if (dCurrent_Level <= 500 && lMaxList[j] < 500)
                {
                    dCurrent_Level = 500;
                }
                else if (dCurrent_Level <= 1000 && lMaxList[j] < 1000)
                {
                    dCurrent_Level = 1000;
                }
                else if (dCurrent_Level <= 1500 && lMaxList[j] < 1500)
                {
                    dCurrent_Level = 1500;
                }
                else if (dCurrent_Level <= 2000 && lMaxList[j] < 2000)
                {
                    dCurrent_Level = 2000;
                }
            }

            // update ui
            switch (dCurrent_Level)
            {
                // Ten evenly spaced labels, each a tenth of the level, e.g. 500 gives 50, 100,
                // ..., 500; the 1500 case also resets tb_scale_0 to "0".
                case 500:
                    tb_scale_1.Text = "50";
                    tb_scale_2.Text = "100";
                    tb_scale_3.Text = "150";
                    tb_scale_4.Text = "200";
                    tb_scale_5.Text = "250";
                    tb_scale_6.Text = "300";
                    tb_scale_7.Text = "350";
                    tb_scale_8.Text = "400";
                    tb_scale_9.Text = "450";
                    tb_scale_10.Text = "500";
                    break;
                case 1000:
                    tb_scale_1.Text = "100";
                    tb_scale_2.Text = "200";
                    tb_scale_3.Text = "300";
                    tb_scale_4.Text = "400";
                    tb_scale_5.Text = "500";
                    tb_scale_6.Text = "600";
                    tb_scale_7.Text = "700";
                    tb_scale_8.Text = "800";
                    tb_scale_9.Text = "900";
                    tb_scale_10.Text = "1000";
                    break;
                case 1500:
                    tb_scale_0.Text = "0";
                    tb_scale_1.Text = "150";
                    tb_scale_2.Text = "300";
                    tb_scale_3.Text = "450";
                    tb_scale_4.Text = "600";
                    tb_scale_5.Text = "750";
                    tb_scale_6.Text = "900";
                    tb_scale_7.Text = "1050";
                    tb_scale_8.Text = "1200";
                    tb_scale_9.Text = "1350";
                    tb_scale_10.Text = "1500";
                    break;
                case 2000:
                    tb_scale_1.Text = "200";
                    tb_scale_2.Text = "400";
                    tb_scale_3.Text = "600";
                    tb_scale_4.Text = "800";
                    tb_scale_5.Text = "1000";
                    tb_scale_6.Text = "1200";
                    tb_scale_7.Text = "1400";
                    tb_scale_8.Text = "1600";
                    tb_scale_9.Text = "1800";
                    tb_scale_10.Text = "2000";
                    break;
                // Any level not listed above, which in practice is 100, uses steps of 10.
                default://100
                    tb_scale_1.Text = "10";
                    tb_scale_2.Text = "20";
                    tb_scale_3.Text = "30";
                    tb_scale_4.Text = "40";
                    tb_scale_5.Text = "50";
                    tb_scale_6.Text = "60";
                    tb_scale_7.Text = "70";
                    tb_scale_8.Text = "80";
                    tb_scale_9.Text = "90";
                    tb_scale_10.Text = "100";
                    break;
            }
        }

        // ---- Chart graphic ----
        private string CreateGraphicPathDataCut(List<double> list, string sPath, int _width, int _height, double upper, double lower, int _iTem) // upper & lower is Axis max
        {
            // Builds an SVG-style path string ("M x y L x y ... L x y") for one history. The
            // newest sample sits at the right edge (x = _width) and older ones step left by unit;
            // the shape starts at the bottom-right corner and ends below the baseline at the left.
            // A value v maps to y = _height / (upper - lower) * (upper - v), or with upper >=
            // 1000, y = _height / dCurrent_Level * (dCurrent_Level - v). The en-US format keeps
            // '.' as the decimal mark, which Geometry.Parse needs.
            System.IFormatProvider format = CultureInfo.CreateSpecificCulture("en-US");
            // Start at the bottom-right corner so the first segment rises straight up to the
            // newest sample.
            sPath = "M " + _width.ToString() + " " + _height.ToString();
            // 20 px below the chart height, used for points beyond the chart bottom such as
            // negative samples and the closing point.
            string strHeight = " " + (_height + 20).ToString();
            // _width / 60 is integer division: 780 / 60 = 13, so unit = 13.2 and the 60th sample
            // (i = 59) lands at 780 - 59 * 13.2 = 1.2.
            double unit = _width / 60 + 0.2;
            double y = 0;

            // The parameter `upper` only selects this branch for wattage charts; their y scale
            // comes from dCurrent_Level, shared by CPU, GPU and total.
            if (upper >= 1000)
            {
                for (int i = 0; i < list.Count(); i++)
                {
                    if (i == 0)
                    {
                        // Example with height 928 and level 1000: 250 W gives 928 / 1000 * 750 =
                        // 696, three quarters of the way down.
                        y = (double)_height / (double)dCurrent_Level * ((double)dCurrent_Level - list[i]);
                        double Px = (double)_width - (double)i * unit;
                        sPath += " L " + Px.ToString(format) + " " + y.ToString(format);
                        // Only the newest sample's height is stored; UpdateGraphicPathUI uses it
                        // to place this chart's value label.
                        posY[_iTem] = y;
                    }
                    else
                    {
                        // Negative samples after the first are drawn below the baseline
                        // (strHeight) at x = _width - 10 - i * 13 instead of being scaled.
                        if (list[i] >= 0)
                        {
                            y = (double)_height / (double)dCurrent_Level * ((double)dCurrent_Level - list[i]);
                            double Px = (double)_width - (double)i * unit;
                            sPath += " L " + Px.ToString(format) + " " + y.ToString(format);
                        }
                        else
                        {
                            double Px = _width - 10 - i * (_width / 60);
                            sPath += " L " + Px.ToString(format) + strHeight;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < list.Count(); i++)
                {
                    if (i == 0)
                    {
                        // Example for efficiency (upper 100, lower 60, height 175): 90 gives 175 /
                        // 40 * 10 = 43.75.
                        y = (double)_height / (double)(upper - lower) * ((double)upper - list[i]);
                        double Px = (double)_width - (double)i * unit;
                        sPath += " L " + Px.ToString(format) + " " + y.ToString(format);
                        posY[_iTem] = y;
                    }
                    else
                    {
                        if (list[i] >= 0)
                        {
                            y = (double)_height / (double)(upper - lower) * ((double)upper - list[i]);
                            double Px = (double)_width - (double)i * unit;
                            sPath += " L " + Px.ToString(format) + " " + y.ToString(format);
                        }
                        else
                        {
                            double Px = _width - 10 - i * (_width / 60);
                            sPath += " L " + Px.ToString(format) + strHeight;
                        }
                    }
                }
            }

            // Closing point just left of the oldest sample and below the baseline; for 60 samples
            // it is 780 - 60 * 13.2 - 5 = -17.
            double MarkPX = (double)_width - (double)list.Count() * unit - 5;
            sPath += " L " + MarkPX.ToString(format) + strHeight;

            return sPath;
        }

        // It can solve the update conflict
        private void UpdateGraphicPathUI()
        {
            //Clear path
            cv_Temperature_Graphic.Children.Clear();
            // Rebuilds every chart from the current sPath_* strings: it empties the canvases, adds
            // fresh Path elements, then writes the value labels and moves them beside each line's
            // newest point using posY. CPU and GPU lines and labels are added only for models that
            // have them, on the same canvas as the total line.
            cv_FanSpeed_Graphic.Children.Clear();
            cv_Efficiency_Graphic.Children.Clear();
            cv_Voltage_12V_Graphic.Children.Clear();
            cv_Voltage_5V_Graphic.Children.Clear();
            cv_Voltage_3V_Graphic.Children.Clear();
            cv_Total_Graphic.Children.Clear();

            // Each Path gets its stroke from Setting_Path, which compares the string it is given
            // with sPath_CPU_W and sPath_GPU_W.
            Path pt_Temperature = new Path();
            Setting_Path(pt_Temperature, sPath_Tem);

            Path pt_FanSpeed = new Path();
            Setting_Path(pt_FanSpeed, sPath_Fan);

            Path pt_Efficiency = new Path();
            Setting_Path(pt_Efficiency, sPath_Eff);

            Path pt_Voltage_12V = new Path();
            Setting_Path(pt_Voltage_12V, sPath_12V);

            Path pt_Voltage_5V = new Path();
            Setting_Path(pt_Voltage_5V, sPath_5V);

            Path pt_Voltage_3V = new Path();
            Setting_Path(pt_Voltage_3V, sPath_3V);

            Path pt_Wattage_TTL = new Path();
            Setting_Path(pt_Wattage_TTL, sPath_TTL_W);

            // Add paths to ui.
            cv_Temperature_Graphic.Children.Add(pt_Temperature);
            // Clearing before adding keeps exactly one Path per canvas (three on the total canvas)
            // rather than one per tick.
            cv_FanSpeed_Graphic.Children.Add(pt_FanSpeed);
            cv_Efficiency_Graphic.Children.Add(pt_Efficiency);

            cv_Voltage_12V_Graphic.Children.Add(pt_Voltage_12V);
            cv_Voltage_5V_Graphic.Children.Add(pt_Voltage_5V);
            cv_Voltage_3V_Graphic.Children.Add(pt_Voltage_3V);

            cv_Total_Graphic.Children.Add(pt_Wattage_TTL);

            // update ui
            tb_TempValue.Text = DataCenter._PSU_PCIE5.tb_content_Value_Temperature.Text;
            // Fan and efficiency labels show whole numbers, 12V one decimal, 5V and 3.3V two
            // decimals; the temperature label copies text already formatted elsewhere.
            tb_FanSpeedValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N0}", iCount_Fan);
            tb_EffValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N0}", iCount_Eff);
            tb_12VValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N1}", iCount_12V);
            tb_5VValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N2}", iCount_5V);
            tb_3VValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N2}", iCount_3V);
            tb_TotalValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N0}", iCount_TTL); 

            // A label goes 38 px above the line end when that leaves it inside the canvas (posY >
            // 38); otherwise it goes 18 px below. Example: posY 100 gives top margin 62, posY 20
            // gives 38.
            if (posY != null && posY[0] > 38)
            {
                tb_TempValue.Margin = new Thickness(0, posY[0] - 38, 0, 0);
            }
            else
            {
                tb_TempValue.Margin = new Thickness(0, posY[0] + 18, 0, 0);
            }

            if (posY != null && posY[1] > 38)
            {
                tb_FanSpeedValue.Margin = new Thickness(0, posY[1] - 38, 0, 0);
            }
            else
            {
                tb_FanSpeedValue.Margin = new Thickness(0, posY[1] + 18, 0, 0);
            }

            if (posY != null && posY[2] > 38)
            {
                tb_EffValue.Margin = new Thickness(0, posY[2] - 38, 0, 0);
            }
            else
            {
                tb_EffValue.Margin = new Thickness(0, posY[2] + 18, 0, 0);
            }

            if (posY != null && posY[3] > 38)
            {
                tb_12VValue.Margin = new Thickness(0, posY[3] - 38, 0, 0);
            }
            else
            {
                tb_12VValue.Margin = new Thickness(0, posY[3] + 18, 0, 0);
            }

            if (posY != null && posY[4] > 38)
            {
                tb_5VValue.Margin = new Thickness(0, posY[4] - 38, 0, 0);
            }
            else
            {
                tb_5VValue.Margin = new Thickness(0, posY[4] + 18, 0, 0);
            }

            if (posY != null && posY[5] > 38)
            {
                tb_3VValue.Margin = new Thickness(0, posY[5] - 38, 0, 0);
            }
            else
            {
                tb_3VValue.Margin = new Thickness(0, posY[5] + 18, 0, 0);
            }

            // The total label is always offset below the line end at a fixed left of 856, without
            // the above/below choice used for the small charts.
            tb_TotalValue.Margin = new Thickness(856, posY[8] + 84, 0, 0);

            // Same model test as in OnTimedEvent, so CPU and GPU paths are only added when their
            // strings were built this tick.
            if (DataCenter.deviceModel != Model_SFX_12V_3_1 && DataCenter.deviceModel != Model_Unknow)
            {
                Path pt_Wattage_CPU = new Path();
                Setting_Path(pt_Wattage_CPU, sPath_CPU_W);

                Path pt_Wattage_GPU = new Path();
                Setting_Path(pt_Wattage_GPU, sPath_GPU_W);

                cv_Total_Graphic.Children.Add(pt_Wattage_CPU);
                cv_Total_Graphic.Children.Add(pt_Wattage_GPU);

                tb_CPUValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N0}", iCount_CPU);
                tb_GPUValue.Text = String.Format(CultureInfo.InvariantCulture, "{0:N0}", iCount_GPU);

                // CPU label is offset 20 px more than the GPU and total labels.
                tb_CPUValue.Margin = new Thickness(856, posY[6] + 104, 0, 0);
                tb_GPUValue.Margin = new Thickness(856, posY[7] + 84, 0, 0);
            }
        }

        /// <summary>
        /// Styles a chart line and parses its path data. The brush is chosen by comparing string
        /// contents: a string equal to sPath_CPU_W gets the CPU brush, one equal to sPath_GPU_W
        /// gets the GPU brush, anything else the shared line brush.
        /// </summary>
        private void Setting_Path(Path _path, string spath)
        {
            if (spath == sPath_CPU_W)
            {
                _path.Stroke = (SolidColorBrush)ThisMainWindow.FindResource("pt_Value_Line_Color_CPU");
            }
            else
            {
                if (spath == sPath_GPU_W)
                {
                    _path.Stroke = (SolidColorBrush)ThisMainWindow.FindResource("pt_Value_Line_Color_GPU");
                }
                else
                {
                    _path.Stroke = (SolidColorBrush)ThisMainWindow.FindResource("pt_Value_Line_Color");
                }
            }

            // Fixed 3 px stroke and zero margin so the path coordinates map straight onto the
            // canvas.
            _path.StrokeThickness = 3;
            _path.Margin = new Thickness(0, 0, 0, 0);
            try
            {
                // A string that does not parse is logged, and the Path stays on the canvas with no
                // geometry, drawing nothing, rather than stopping the redraw.
                _path.Data = Geometry.Parse(spath);
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter("Setting_Path Exception: " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Writes the CPU and GPU upper-limit marks from flag_Axis_CPU/GPU; only 500 and 1300 are
        /// handled, and any other value leaves both the text and bUpdateAxis as they are.
        /// </summary>
        private void Update_Y_Axis()
        {
            if (flag_Axis_CPU == 500)
            {
                tb_content_Mark_Wattage_CPU_Upper_Limit.Text = "500";
                bUpdateAxis = false;
            }
            else if (flag_Axis_CPU == 1300)
            {
                tb_content_Mark_Wattage_CPU_Upper_Limit.Text = "1300";
                bUpdateAxis = false;
            }

            if (flag_Axis_GPU == 500)
            {
                tb_content_Mark_Wattage_GPU_Upper_Limit.Text = "500";
                bUpdateAxis = false;
            }
            else if (flag_Axis_GPU == 1300)
            {
                tb_content_Mark_Wattage_GPU_Upper_Limit.Text = "1300";
                bUpdateAxis = false;
            }
        }

        // ---- Close button ----
        private void bt_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            HideDashboardPop();
        }

        /// <summary>
        /// Closes the dashboard: stops sampling, drops the drawn paths, collapses the page in the
        /// main window and sends CMD_Hide_PopWindow_Mask to the "MainUI" target. The histories
        /// themselves are not cleared here.
        /// </summary>
        public void HideDashboardPop()
        {
            if (AppTimer != null)
            {
                AppTimer.Stop();
            }

            cv_Temperature_Graphic.Children.Clear();
            cv_FanSpeed_Graphic.Children.Clear();
            cv_Efficiency_Graphic.Children.Clear();
            cv_Voltage_12V_Graphic.Children.Clear();
            cv_Voltage_5V_Graphic.Children.Clear();
            cv_Voltage_3V_Graphic.Children.Clear();
            cv_Total_Graphic.Children.Clear();

            ThisMainWindow.cv_Dashboard_Page.Visibility = Visibility.Collapsed;

            // Sent after collapsing the page so the main window can remove its overlay.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        // ---- CSV ----

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Makes sure the application-data output folder exists, then hands its path to
            // Process.Start.
            string CMD_OpenFolder_PSU = String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

            if (!File.Exists(CMD_OpenFolder_PSU))
            {
                Directory.CreateDirectory(String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
            }

            Process.Start(CMD_OpenFolder_PSU);
        }

        /// <summary>
        /// Only opens the CSV options panel; recording starts from Bt_Save_Click.
        /// </summary>
        private void Bt_Save_CSV_Click(object sender, RoutedEventArgs e)
        {
            cv_SaveCSV_Page.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Picks a folder starting in Pictures; an empty sCustPath means the dialog was cancelled
        /// and nothing happens.
        /// </summary>
        private void Bt_Save_PNG_Click(object sender, RoutedEventArgs e)
        {
            bMyDocuments = false;
            FolderBrowser();

            if (sCustPath != string.Empty)
            {
                // While a CSV run is active the screenshot skips TestCreatFile, since that call
                // may delete today's temporary record file.
                if (_saveCSV_timer.IsEnabled || TestCreatFile())
                {
                    bool bScreenshotSaved = save_FrameworkElement_as_Screenshot_File(this);
                    // The button stays disabled until _enable_timer ticks one second later, which
                    // spaces out repeated screenshots.
                    bt_Save_Screenshot.IsEnabled = false;
                    if (_enable_timer != null)
                    {
                        _enable_timer.Start();
                    }

                    if (bScreenshotSaved)
                    {
                        tb_content_Save_Screenshot_Hint.Visibility = Visibility.Visible;
                        if (_hint_timer != null)
                        {
                            _hint_timer.Start();
                        }
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("Destination folder access denied. Please choose other folder.");
                }
            }
        }

        // Save Screenshot
        private bool save_FrameworkElement_as_Screenshot_File(FrameworkElement element)
        {
            // Renders this control to a 96 DPI PNG of its current size, writes it to the
            // application-data Screenshot folder as PSU_Screen_<yyyyMMdd>_NNN.png on the first
            // free suffix, and copies it, overwriting, into the folder chosen in the dialog. Any
            // exception is logged and returns false, so the caller shows no hint.
            try
            {
                string CMD_OpenFolder_PSU = String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Screenshot\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                string sPath = String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Screenshot\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PSU_Screen_" + String.Format(DateTime.Now.ToString("yyyyMMdd") + "_001.png"));
                if (!File.Exists(CMD_OpenFolder_PSU))
                {
                    Directory.CreateDirectory(String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Screenshot\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                }

                // Pbgra32 at 96 DPI makes the bitmap's pixel size equal to the element's
                // ActualWidth and ActualHeight, truncated to whole pixels.
                RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)element.ActualWidth, (int)element.ActualHeight, 96d, 96d, PixelFormat.Pbgra32);
                renderBitmap.Render(element);
                PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
                pngEncoder.Frames.Add(BitmapFrame.Create(renderBitmap));

                string nameText = String.Format("PSU_Screen_" + String.Format(DateTime.Now.ToString("yyyyMMdd") + "_001.png"));
                string bsPath = String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Screenshot\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PSU_Screen_" + String.Format(DateTime.Now.ToString("yyyyMMdd") + "_001.png"));
                // Tries suffixes until a free one is found. If _001 exists and index_png is 1, the
                // first try is _001 again, then _002 and so on, and index_png ends one past the
                // suffix that was used.
                while (File.Exists(bsPath))
                {
                    string index = index_png.ToString("D3");
                    nameText = String.Format("PSU_Screen_" + String.Format(DateTime.Now.ToString("yyyyMMdd") + "_" + index + ".png"));
                    bsPath = String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Screenshot\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PSU_Screen_" + String.Format(DateTime.Now.ToString("yyyyMMdd") + "_" + index + ".png"));
                    index_png += 1;
                }

                // nameText is a bare file name, so this is a full path in the chosen folder;
                // combining it again with SelectedPath below gives back the same path, because
                // Path.Combine returns its second argument when that argument is rooted.
                string csvFilePath = System.IO.Path.Combine(folderBrowserDialog1.SelectedPath, nameText);
                if (bsPath != sPath)
                {
                    // A suffixed name was needed, so it is saved under bsPath and the suffix
                    // counter goes back to 1 for next time.
                    FileStream fs = new FileStream(bsPath, FileMode.Create);
                    pngEncoder.Save(fs);
                    fs.Close();
                    System.IO.File.Copy(bsPath, System.IO.Path.Combine(folderBrowserDialog1.SelectedPath, csvFilePath), true);
                    index_png = 1;
                }
                else
                {
                    FileStream fs = new FileStream(sPath, FileMode.Create);
                    pngEncoder.Save(fs);
                    fs.Close();
                    System.IO.File.Copy(sPath, System.IO.Path.Combine(folderBrowserDialog1.SelectedPath, csvFilePath), true);
                }
                // Clearing the chosen folder means the next save has to ask for a folder again.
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
        /// Hides both save hints together after the 5-second interval and stops, so each start
        /// shows a hint once.
        /// </summary>
        private void _hint_timer_Tick(object sender, EventArgs e)
        {
            tb_content_Save_CSV_Hint.Visibility = Visibility.Collapsed;
            tb_content_Save_Screenshot_Hint.Visibility = Visibility.Collapsed;

            if (_hint_timer != null)
            {
                _hint_timer.Stop();
            }
        }

        /// <summary>
        /// One-shot: re-enables the screenshot button and stops the timer.
        /// </summary>
        private void _enable_timer_Tick(object sender, EventArgs e)
        {
            bt_Save_Screenshot.IsEnabled = true;
            if (_enable_timer != null)
            {
                _enable_timer.Stop();
            }
        }

        /// <summary>
        /// Removes any spaces that got past the key filters, puts focus back in the edited box, and
        /// re-checks whether Save may be enabled.
        /// </summary>
        private void Tb_input_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tb_change = sender as System.Windows.Controls.TextBox;
            if (tb_change.Name == "tb_input_hour")
            {
                tb_input_hour.Focus();
                tb_input_hour.Text = tb_input_hour.Text.Replace(" ", string.Empty);

            }
            else if (tb_change.Name == "tb_input_minute")
            {
                tb_input_minute.Focus();
                tb_input_minute.Text = tb_input_minute.Text.Replace(" ", string.Empty);

            }


            Check_SaveButton_enable();
        }

        /// <summary>
        /// Closes the CSV options without starting a run; the checkbox states are kept.
        /// </summary>
        private void Bt_Cancel_Click(object sender, RoutedEventArgs e)
        {
            cv_SaveCSV_Page.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Runs once a minute during a recording: appends a row to the temporary file, then copies
        /// the whole file over the dated CSV in the chosen folder. After target_CSV_saveTimes ticks
        /// it restores the button, shows the hint if the last copy worked, resets the counters and
        /// stops itself.
        /// </summary>
        private void _saveCSV_timer_Tick(object sender, EventArgs e)
        {
            // The row is appended before the copy, so each CSV copy includes this minute's data.
            Save_temp_File();

            bool bSaveFromDesktop = false;
            try
            {
                bSaveFromDesktop = Save_as_CSV();
            }
            catch (Exception ex)
            {
                bSaveFromDesktop = false;
                Log.RecordLogWriter("saveCSV exception: " + ex.ToString(), true);
            }

            // Counted even when the copy fails, so the run always ends after the requested number
            // of minutes.
            count_CSV_saveTimes += 1;
            if (count_CSV_saveTimes == target_CSV_saveTimes)
            {
                bt_Save_CSV.IsEnabled = true;
                bt_Save_CSV.Content = TryFindResource("Str_bt_Das_Saved_CSV") as string;
                cv_SaveCSV_Page.Visibility = Visibility.Collapsed;
                if (bSaveFromDesktop)
                {
                    tb_content_Save_CSV_Hint.Visibility = Visibility.Visible;
                }
                if (_hint_timer != null)
                {
                    _hint_timer.Start();
                }
                count_CSV_saveTimes = 0;
                target_CSV_saveTimes = 0;

                // When the final copy over the dated name failed, the temporary file is copied to
                // a fresh serial name (PSU_<date>_001.csv, ...) instead.
                if (!bSaveFromDesktop)
                {
                    Save_CSV_withSerial();
                }

                if (_saveCSV_timer != null)
                {
                    _saveCSV_timer.Stop();
                }
            }
        }

        /// <summary>
        /// Turns the hour and minute boxes into a number of one-minute ticks. Empty or non-numeric
        /// fields count as 0, and a total of 0 is raised to one minute and written back into the
        /// boxes. Example: "1" and "30" give 90.
        /// </summary>
        private void Check_Save_Times()
        {
            int hNum = 0;
            int mNum = 0;

            if (tb_input_hour.Text != "")
            {
                if (!int.TryParse(tb_input_hour.Text, out hNum))
                {
                    hNum = 0;
                }
            }

            if (tb_input_minute.Text != "")
            {
                if (!int.TryParse(tb_input_minute.Text, out mNum))
                {
                    mNum = 0;
                }
            }

            // Example: hour 2, minute 5 gives 125 ticks; together with the row written when
            // recording starts, that is 126 data rows.
            target_CSV_saveTimes = hNum * 60 + mNum;

            // Save minute least one minute. 
            if (target_CSV_saveTimes == 0)
            {
                // Zero minutes would never equal the tick counter, which begins at 1 on the first
                // tick, so at least one tick is required.
                hNum = 0;
                mNum = 1;
                tb_input_hour.Text = "0";
                tb_input_minute.Text = "1";
                target_CSV_saveTimes = 1;
            }
        }

        /// <summary>
        /// Starts a CSV recording: pick a folder (starting in Documents), check the target,
        /// snapshot the checkboxes, write the first row at once, work out how many minutes to run,
        /// and start the one-minute timer.
        /// </summary>
        private void Bt_Save_Click(object sender, RoutedEventArgs e)
        {
            bMyDocuments = true;
            FolderBrowser();

            if (sCustPath != string.Empty)
            {
                if (TestCreatFile())
                {
                    // Copied because Save_as_CSV empties sCustPath after its first copy, while
                    // later ticks still need the destination.
                    sCsvPath = sCustPath;
                    // Must run before Save_temp_File, since Get_CSV_Data reads these flags for the
                    // very first row.
                    CheckRecordItem();
                    Save_temp_File();
                    // Sets target_CSV_saveTimes before the timer starts; the tick compares against
                    // it.
                    Check_Save_Times();
                    if (_saveCSV_timer != null)
                    {
                        _saveCSV_timer.Start();
                    }
                    // While a run is active the CSV button shows the "saving" text and stays
                    // disabled; _saveCSV_timer_Tick and SetDefault turn it back on.
                    bt_Save_CSV.IsEnabled = false;
                    bt_Save_CSV.Content = TryFindResource("Str_bt_Saving") as string;
                    cv_SaveCSV_Page.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Reached only when TestCreatFile reports a failure.
                    bt_Save_CSV.Content = TryFindResource("Str_bt_Das_Saved_CSV") as string;
                    System.Windows.MessageBox.Show("Destination folder access denied. Please choose other folder.");
                }
            }
        }

        /// <summary>
        /// Runs SetDefault synchronously on this control's dispatcher thread, so callers on other
        /// threads can reset the page.
        /// </summary>
        public void SetDashboardPageAsDefault()
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(this.SetDefault));
        }

        /// <summary>
        /// Puts the CSV button back to its idle state and empties all histories; the timers and any
        /// temporary file are left as they are.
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
        /// Reloads the CSV button caption from resources to match its current enabled state, using
        /// the same keys as the save flow.
        /// </summary>
        public void UpdateTextContent()
        {
            if (!bt_Save_CSV.IsEnabled)
            {
                bt_Save_CSV.Content = TryFindResource("Str_bt_Saving") as string;
            }
            else
            {
                bt_Save_CSV.Content = TryFindResource("Str_bt_Das_Saved_CSV") as string;
            }
        }

        /// <summary>
        /// Shows a folder picker with no "new folder" button; on OK the path goes to sCustPath,
        /// otherwise sCustPath is emptied, which callers treat as cancel.
        /// </summary>
        private void FolderBrowser()
        {
            folderBrowserDialog1 = new FolderBrowserDialog();
            folderBrowserDialog1.Description = "Select the directory that you want to use as the default.";
            folderBrowserDialog1.ShowNewFolderButton = false;
            if (bMyDocuments)
            {
                // Personal(My Document) Path
                folderBrowserDialog1.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            else
            {
                // Picture Path & not Create New Folder Button
                folderBrowserDialog1.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }
            // Anything other than OK, including closing the dialog, counts as cancel.
            if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                sCustPath = folderBrowserDialog1.SelectedPath; // remenber path
            }
            else
            {
                sCustPath = string.Empty;
            }
        }

        /// <summary>
        /// Prepares today's record: when the dated CSV does not exist yet in the chosen folder,
        /// today's temporary file is deleted so a new run starts with a fresh header. Errors while
        /// deleting are ignored; false comes back only if building the paths throws.
        /// </summary>
        private bool TestCreatFile()
        {
            try
            {
                // fix access to directory in C:\\Program files
                _ = String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Record\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                // Temporary and CSV names share the PSU_<yyyyMMdd> stem, so one file per day
                // builds up for each folder.
                string sPath = String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Record\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PSU_" + DateTime.Now.ToString("yyyyMMdd") + ".temp");

                // The destination save file is same name, if the temp is still saving, the CSV will change content as the input time.
                string csvFilePath = string.Format("{0}\\{1}", sCustPath, "PSU_" + DateTime.Now.ToString("yyyyMMdd") + ".csv");

                try
                {
                    // If the CSV already exists, the temporary file is kept and new rows are added
                    // to it, so the next copy carries both old and new rows.
                    if (!File.Exists(csvFilePath))
                    {
                        if (File.Exists(sPath))
                        {
                            File.Delete(sPath);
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

        /// <summary>
        /// Copies the checkbox states into the b* flags, with indeterminate or unchecked both
        /// reading as false; the CPU box is not copied and Get_CSV_Data reads it directly.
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

            if (cb_OutputWattage_GPU.IsChecked == true)
            {
                bOutputW_GPU = true;
            }

            if (cb_Output_12V.IsChecked == true)
            {
                bOutput12V = true;
            }

            if (cb_Output_5V.IsChecked == true)
            {
                bOutput5V = true;
            }

            if (cb_Output_3V.IsChecked == true)
            {
                bOutput3V = true;
            }

            if (cb_PSU_Temperature.IsChecked == true)
            {
                bTemperature = true;
            }

            if (cb_PSU_FanSpeed.IsChecked == true)
            {
                bFanSpeed = true;
            }

            if (cb_PSU_Efficiency.IsChecked == true)
            {
                bEfficiency = true;
            }
        }

        /// <summary>
        /// Builds one CSV row from the latest tick values: hour and minute, then one field per
        /// selected column, empty for unselected ones, so rows stay aligned with the header.
        /// Numbers use the invariant culture so the decimal mark is always '.' and cannot be read
        /// as a field separator.
        /// </summary>
        private string Get_CSV_Data()
        {
            // Hour and minute come from the wall clock when the row is written, not from the
            // sample time.
            string sHour = string.Format(DateTime.Now.ToString("HH"));
            string sMinute = string.Format(DateTime.Now.ToString("mm"));
            string sData = string.Format(CultureInfo.InvariantCulture, "{0}, {1}", sHour, sMinute);

            // The CPU column reads the checkbox live, unlike the snapshot flags used for the other
            // columns.
            if (cb_OutputWattage_CPU.IsChecked == true)
            {
                sData += string.Format(CultureInfo.InvariantCulture, ",{0}", iCount_CPU);
            }
            else
            {
                // On SFX_12V_3_1 and unknown models an unchecked CPU or GPU box adds nothing,
                // matching the eight-column header that has no CPU/GPU columns.
                if (DataCenter.deviceModel != Model_SFX_12V_3_1 && DataCenter.deviceModel != Model_Unknow)
                {
                    sData += ","; // Can not save file for index8
                }
            }

            if (bOutputW_GPU)
            {
                sData += string.Format(CultureInfo.InvariantCulture, ",{0}", iCount_GPU);
            }
            else
            {
                if (DataCenter.deviceModel != Model_SFX_12V_3_1 && DataCenter.deviceModel != Model_Unknow)
                {
                    sData += ","; // Can not save file for index8
                }
            }

            if (bOutput12V)
            {
                sData += string.Format(CultureInfo.InvariantCulture, ",{0}", iCount_12V);
            }
            else
            {
                sData += ",";
            }

            if (bOutput5V)
            {
                sData += string.Format(CultureInfo.InvariantCulture, ",{0}", iCount_5V);
            }
            else
            {
                sData += ",";
            }

            if (bOutput3V)
            {
                sData += string.Format(CultureInfo.InvariantCulture, ",{0}", iCount_3V);
            }
            else
            {
                sData += ",";
            }

            if (bTemperature)
            {
                sData += string.Format(CultureInfo.InvariantCulture, ",{0}", iCount_Tem);
            }
            else
            {
                sData += ",";
            }

            if (bFanSpeed)
            {
                // The fan column stores the raw reading from the main window, not the percentage
                // shown on the chart.
                sData += string.Format(CultureInfo.InvariantCulture, ",{0}", ThisMainWindow.dFanSpeed_tfr);
            }
            else
            {
                sData += ",";
            }

            if (bEfficiency)
            {
                sData += string.Format(CultureInfo.InvariantCulture, ",{0}", iCount_Eff);
            }
            else
            {
                sData += ",";
            }

            return sData;
        }

        /// <summary>
        /// Creates the Record folder when needed, writes the header when today's temporary file is
        /// new, and appends one data row. Failures are logged and the row is lost without any error
        /// shown to the user.
        /// </summary>
        public void Save_temp_File()
        {
            // Create Folder
            string sPath1 = String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Record\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            string sPath = String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Record\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PSU_" + DateTime.Now.ToString("yyyyMMdd") + ".temp");
            StringBuilder sb = new StringBuilder();
            try
            {
                if (!File.Exists(sPath1))
                {
                    Directory.CreateDirectory(String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Record\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                }

                // First line, we need CPU/GPU only for nongame model.(CPU/GPU max output wattage is 600W)
                if (!File.Exists(sPath))
                {
                    // The header's column set depends on the model: ten columns with CPU and GPU
                    // wattage, or eight without them, matching the rows built by Get_CSV_Data.
                    if (DataCenter.deviceModel != Model_SFX_12V_3_1 && DataCenter.deviceModel != Model_Unknow) // Game model
                    {
                        Log.RecordLogWriter(">>>> Save CSV: Title has CPU and GPU.", false);
                        string hr = "hr";
                        string min = "min";
                        string cpu = "Output Wattage(CPU)";
                        string gpu = "Output Wattage(GPU)";
                        string V12 = "12V Output";
                        string V5 = "5V Output";
                        string V3 = "3.3V Output";
                        string temp = "PSU Temperature";
                        string fanSpedd = "PSU Fan Speed";
                        string eff = "PSU Efficiency";

                        // Header fields are separated by ", " (comma and space), as are hour and
                        // minute in the data rows.
                        string line = string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}", hr, min, cpu, gpu, V12, V5, V3, temp, fanSpedd, eff);
                        sb.AppendLine(line);
                    }
                    else // Normal model
                    {
                        Log.RecordLogWriter(">>>> Save CSV: Title without CPU and GPU.", false);
                        string hr = "hr";
                        string min = "min";
                        string V12 = "12V Output";
                        string V5 = "5V Output";
                        string V3 = "3.3V Output";
                        string temp = "PSU Temperature";
                        string fanSpedd = "PSU Fan Speed";
                        string eff = "PSU Efficiency";

                        string line = string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}", hr, min, V12, V5, V3, temp, fanSpedd, eff);
                        sb.AppendLine(line);
                    }
                }

                // The others after first line.
                string item = Get_CSV_Data();
                // Header (if any) and row go out in a single append, so a new file never holds a
                // row without its header.
                sb.AppendLine(item);
                Locker_file_writer(sPath, sb.ToString());
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter("Save_temp_File Exception: " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Copies today's temporary file over PSU_&lt;yyyyMMdd&gt;.csv in sCsvPath, overwriting,
        /// and returns true only when the copy happened. A missing source or an exception is logged
        /// and returns false.
        /// </summary>
        public bool Save_as_CSV()
        {
            bool bSaveFromDesktop = false;
            try
            {
                // create default temp file
                _ = String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Record\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                string nameText = String.Format("PSU_" + DateTime.Now.ToString("yyyyMMdd") + ".temp");
                string filePath = System.IO.Path.Combine(String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Record\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)), nameText);

                // save as .CSV 
                string nameTextCsv = String.Format("PSU_" + DateTime.Now.ToString("yyyyMMdd") + ".csv");
                string csvFilePath = System.IO.Path.Combine(sCsvPath, nameTextCsv);

                // The copy overwrites, so the CSV always holds the full record so far, not only
                // the rows from this run.
                if (File.Exists(filePath))
                {
                    File.Copy(filePath, csvFilePath, true);
                    bSaveFromDesktop = true;
                }
                else
                {
                    Log.RecordLogWriter("The source file does not exist!.", true);
                }
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter("Save_as_CSV() Exception : " + ex.ToString(), true);
            }
            finally
            {
                // Runs whether or not the copy succeeded; later ticks use sCsvPath, which is left
                // untouched.
                sCustPath = string.Empty;
            }

            return bSaveFromDesktop;
        }

        /// <summary>
        /// Used when the final overwrite failed: copies today's temporary file to the first free
        /// name among PSU_&lt;date&gt;.csv, PSU_&lt;date&gt;_001.csv, _002 and so on in sCsvPath.
        /// Returns true on success; exceptions are logged.
        /// </summary>
        public bool Save_CSV_withSerial()
        {
            bool bSaveFromDesktop = false;
            try
            {
                _ = String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Record\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                string nameText = String.Format("PSU_" + DateTime.Now.ToString("yyyyMMdd") + ".temp");

                string nameTextCsv = String.Format("PSU_" + DateTime.Now.ToString("yyyyMMdd") + ".csv");
                int dex = 1;

                // Example: if both PSU_<date>.csv and PSU_<date>_001.csv exist, the loop ends at
                // _002.
                while (File.Exists(System.IO.Path.Combine(sCsvPath, nameTextCsv)))
                {
                    nameTextCsv = String.Format("PSU_" + DateTime.Now.ToString("yyyyMMdd") + "_" + dex.ToString("D3") + ".csv");
                    dex += 1;
                }

                string filePath = System.IO.Path.Combine(String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Power Supply Unit\\Record\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)), nameText);
                string csvFilePath = System.IO.Path.Combine(sCsvPath, nameTextCsv);

                File.Copy(filePath, csvFilePath, true);
                bSaveFromDesktop = true;

            }
            catch (Exception ex)
            {
                Log.RecordLogWriter("Save_CSV_withSerial Exception: " + ex.ToString(), true);
            }

            return bSaveFromDesktop;
        }

        /// <summary>
        /// Appends text to the file, creating it if it does not exist; failures are logged and not
        /// passed on, so callers cannot tell that the row was dropped.
        /// </summary>
        private static void Locker_file_writer(String sPath, String sData)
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

        // 加入文字輸入框的輸入控制
        private void MoveCustomCaret_H()
        {
            // When the box has no layout yet, GetRectFromCharacterIndex can return Rect.Empty,
            // whose coordinates are infinite; those values are skipped so the caret keeps its last
            // position.
            Point p = tb_input_hour.GetRectFromCharacterIndex(tb_input_hour.CaretIndex).Location;
            if (!double.IsInfinity(p.X))
            {
                Canvas.SetLeft(bo_Caret_imput_h, p.X);
            }

            if (!double.IsInfinity(p.Y))
            {
                Canvas.SetTop(bo_Caret_imput_h, p.Y);
            }
        }
        private void MoveCustomCaret_M()
        {
            Point p = tb_input_minute.GetRectFromCharacterIndex(tb_input_minute.CaretIndex).Location;
            if (!double.IsInfinity(p.X))
            {
                Canvas.SetLeft(bo_Caret_imput_m, p.X);
            }

            if (!double.IsInfinity(p.Y))
            {
                Canvas.SetTop(bo_Caret_imput_m, p.Y);
            }
        }

        /// <summary>
        /// "Select all" ticks every field except CPU and GPU wattage on models without those
        /// columns, where they are forced off; unticking it clears every box. Either way the Save
        /// button is re-checked.
        /// </summary>
        private void Cb_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (cb_SelectAll.IsChecked == true)
            {
                if (DataCenter.deviceModel != Model_SFX_12V_3_1 && DataCenter.deviceModel != Model_Unknow)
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
        /// Any single box being unticked also unticks "select all" so it no longer looks fully
        /// selected; ticking a box never ticks it.
        /// </summary>
        private void Cb_Cancel_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // The cast assumes a two-state checkbox; an indeterminate (null) state would throw
            // here.
            bool bcheck = (bool)(sender as System.Windows.Controls.CheckBox).IsChecked;
            if (bcheck == false)
            {
                cb_SelectAll.IsChecked = false;
            }

            Check_SaveButton_enable();
        }

        // Save button not usable when all checkboxes are unchecked.
        private void Check_SaveButton_enable()
        {
            // Save is enabled only when the hour and minute boxes add up to at least one minute
            // and at least one checkbox is ticked.
            bool bInputNumber = false;
            bool bCheckStatus = false;

            // check input hour & minute
            if (IsValid_hour(tb_input_hour.Text) == true || IsValid_minute(tb_input_minute.Text) == true)
            {
                // A failed TryParse sets its out value to 0. Examples: "" and "" give 0 and keep
                // Save disabled, "2" and "" give 120, "0" and "5" give 5.
                int hours = 0;
                int minutes = 1;

                try
                {
                    if (int.TryParse(tb_input_hour.Text, out hours) == false)
                    {
                        hours = 0;
                    }

                    if (int.TryParse(tb_input_minute.Text, out minutes) == false && hours == 0)
                    {
                        bInputNumber = false;
                    }

                    // The decision rests only on the total in minutes, so e.g. hour "1" with an
                    // empty minute box counts as valid.
                    if (hours * 60 + minutes > 0)
                    {
                        bInputNumber = true;
                    }
                    else
                    {
                        bInputNumber = false;
                    }
                }
                catch (Exception ex)
                {
                    bInputNumber = false;
                    Log.RecordLogWriter("Check_SaveButton_enable Exception: " + ex.ToString(), true);
                }
            }
            else
            {
                bInputNumber = false;
            }

            // check checkbox
            if (cb_OutputWattage_CPU.IsChecked == false && cb_OutputWattage_GPU.IsChecked == false && cb_Output_12V.IsChecked == false
                && cb_Output_5V.IsChecked == false && cb_Output_3V.IsChecked == false && cb_PSU_Temperature.IsChecked == false
                && cb_PSU_FanSpeed.IsChecked == false && cb_PSU_Efficiency.IsChecked == false)
            {
                // Only explicit false counts as unticked, so an indeterminate (null) box counts as
                // ticked.
                bCheckStatus = false;
            }
            else
            {
                bCheckStatus = true;
            }

            // Both conditions are needed; otherwise the Save button stays disabled.
            if (bInputNumber == true && bCheckStatus == true)
            {
                bt_Save.IsEnabled = true;
            }
            else
            {
                bt_Save.IsEnabled = false;
            }
        }

        /// <summary>
        /// Judges the text as it would be after typing, so replacing a selection is checked
        /// correctly; invalid input is dropped by marking the event handled.
        /// </summary>
        private void Tb_input_hour_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            var textBox = (System.Windows.Controls.TextBox)sender;
            string proposed = GetProposedText(textBox, e.Text);

            // Example: box "12", caret at the end, typing "3" gives "123", which is longer than 2
            // and is rejected.
            e.Handled = !IsValid_hour(proposed);
        }

        /// <summary>
        /// Cancels pastes that are not text or would make an invalid hour.
        /// </summary>
        private void Tb_input_hour_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Non-text clipboard data such as files or images is rejected outright.
            if (!e.DataObject.GetDataPresent(System.Windows.DataFormats.Text))
            {
                e.CancelCommand();
                return;
            }

            string pasteText = (string)e.DataObject.GetData(System.Windows.DataFormats.Text);
            var textBox = (System.Windows.Controls.TextBox)sender;
            string proposed = GetProposedText(textBox, pasteText);

            // 避免回車為空字串被擋掉按TEST
            if (proposed != "")
            {
                // An empty proposal is let through here, since IsValid_hour already treats empty
                // as valid.
                if (!IsValid_hour(proposed))
                {
                    e.CancelCommand();
                }
            }


        }

        /// <summary>
        /// Space is blocked at key level so it never reaches the hour text.
        /// </summary>
        private void Tb_input_hour_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Same check as the hour box, with the 0–59 minute range.
        /// </summary>
        private void Tb_input_minute_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            var textBox = (System.Windows.Controls.TextBox)sender;
            string proposed = GetProposedText(textBox, e.Text);

            e.Handled = !IsValid_minute(proposed);
        }

        /// <summary>
        /// Same paste rules as the hour box, using the minute range.
        /// </summary>
        private void Tb_input_minute_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (!e.DataObject.GetDataPresent(System.Windows.DataFormats.Text))
            {
                e.CancelCommand();
                return;
            }

            string pasteText = (string)e.DataObject.GetData(System.Windows.DataFormats.Text);
            var textBox = (System.Windows.Controls.TextBox)sender;
            string proposed = GetProposedText(textBox, pasteText);

            // 避免回車為空字串被擋掉按TEST
            if (proposed != "")
            {
                if (!IsValid_minute(proposed))
                {
                    e.CancelCommand();
                }
            }   
        }

        /// <summary>
        /// Space is blocked at key level so it never reaches the minute text.
        /// </summary>
        private void Tb_input_minute_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Returns the text the box would hold if `incoming` replaced the current selection.
        /// Example: "45" with the "4" selected (start 0, length 1) and incoming "1" gives "15".
        /// </summary>
        private string GetProposedText(System.Windows.Controls.TextBox tb, string incoming)
        {
            string existing = tb.Text ?? "";

            int selStart = tb.SelectionStart;
            int selLen = tb.SelectionLength;

            // The bounds checks keep Substring inside the string when the selection sits at either
            // end.
            string before = selStart > 0 ? existing.Substring(0, selStart) : "";
            string after = (selStart + selLen) < existing.Length ? existing.Substring(selStart + selLen) : "";

            return before + incoming + after;
        }

        /// <summary>
        /// Empty is allowed so the user can clear the box; otherwise one or two digits with a value
        /// of at most 23 are required, e.g. "07" passes and "24" fails.
        /// </summary>
        private bool IsValid_hour(string text)
        {
            // Empty is OK
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }

            // Digits only (no space/letters/symbols)
            if (!_digits.IsMatch(text))
            {
                // _digits matches one or more digits filling the whole string, which rejects
                // signs, spaces and decimal points.
                return false;
            }

            // Restrict length to 2 (0~23)
            if (text.Length > 2)
            {
                return false;
            }

            // Range 0~23
            if (!int.TryParse(text, out var val))
            {
                // .NET's \d also matches non-ASCII Unicode digits, which int.TryParse may refuse,
                // so this check can still fail after the regex passes.
                return false;
            }

            return val <= 23;
        }

        /// <summary>
        /// Same rules as IsValid_hour with a limit of 59; "60" and "123" fail.
        /// </summary>
        private bool IsValid_minute(string text)
        {
            // Empty is OK
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }

            // Digits only (no space/letters/symbols)
            if (!_digits.IsMatch(text))
            {
                return false;
            }

            // Restrict length to 2 (0~59)
            if (text.Length > 2)
            {
                return false;
            }

            // Range 0~59
            if (!int.TryParse(text, out var val))
            {
                return false;
            }

            // Negative values cannot reach this point because the digits-only check rejects '-'.
            return val <= 59;
        }

    }
}
