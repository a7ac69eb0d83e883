/*
 * Lets the user pick one of three fan modes (Silent, GameMode shown as Performance, or Customize),
 * draws the matching curve charts, and moves a live point on them from monitor data polled once a
 * second. Mode state lives in MainData.sFanMode and MainData.ModelIndex (0 Silent, 2 GameMode, 3
 * Customize), while the four custom curves live in row 0 of _Struct_Coreliquid, one entry per fan
 * with four points each. The Loaded handler must build all charts before CheckMode checks a radio
 * button and before the timer starts, because both the Checked handler and the poll use those
 * charts. Saving copies the curves to the main window and its profile. FanSetting sends the chosen
 * mode, and for Customize each fan's curve, to the service on a background task.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using System.Timers;
using CS_CommonAPI;

namespace UC_Case
{
    /// <summary>
    /// UC_FanSetting.xaml 的互動邏輯
    /// </summary>
    public partial class UC_FanSetting : UserControl
    {
        /// <summary>
        /// Main window handed to every customize chart it creates.
        /// </summary>
        UC_CoolingWizard ThisMainWindow_CW;

        /// <summary>
        /// Performance chart, created by Init_GameMode and driven by SetStartPoint while the mode
        /// is GameMode.
        /// </summary>
        SmartFAN _SmartFAN;
        /// <summary>
        /// Silent chart, created by Init_SilentMode and driven by SetStartPoint while the mode is
        /// Silent.
        /// </summary>
        SmartFAN_Silent _SmartFAN_Silent;

        /// <summary>
        /// Only row 0 is used in this control, and its index is the fan number 0 to 3. Entries
        /// created here get ten-byte Level_T and Level_D arrays, of which only indexes 0 to 3 are
        /// read or written.
        /// </summary>
        public Struct_Info_SmartFAN[][] _Struct_Coreliquid = new Struct_Info_SmartFAN[4][]
        {
            new Struct_Info_SmartFAN[4],
            new Struct_Info_SmartFAN[4],
            new Struct_Info_SmartFAN[4],
            new Struct_Info_SmartFAN[4],

        };

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the tick handler must
        /// marshal to the dispatcher before touching any element.
        /// </summary>
        public System.Timers.Timer _timer;
        /// <summary>
        /// Set on every mode change, so that the next poll places the chart's start point once
        /// before the regular point updates resume.
        /// </summary>
        private bool bRestart = false;
        public double tempDuty = 0;
        public double tempTemp = 0;
        public int tempBall = -1;
        /// <summary>
        /// Fan index that ApplyFanControl reads; FanSetting sets it before each call.
        /// </summary>
        public int tempCureve = -1;
        public Thickness tempThickness;

        /// <summary>
        /// One editable chart per fan; the array index matches the _Struct_Coreliquid row-0 index
        /// and the chart's cv_Main.Tag.
        /// </summary>
        SmartFAN_Customize[] _SmartFAN_Customize = new SmartFAN_Customize[4];

        /// <summary>
        /// Spinner animation for LCD_Loading, built in the constructor and started and stopped by
        /// FanSetting.
        /// </summary>
        public Storyboard story = new System.Windows.Media.Animation.Storyboard();

        /// <summary>
        /// Scratch buffers for the command payloads built in ApplyFanControl and FanSetting.
        /// </summary>
        byte[] JSON_Bytes;
        byte[] ByteBuffer;
        string StrBuffer = "";
        /// <summary>
        /// Set only at the end of the constructor, so Checked events raised while
        /// InitializeComponent builds the radio buttons are ignored by the mode handler.
        /// </summary>
        bool bInit = false;

        /// <summary>
        /// Also reused by CheckResetBtShow as a per-fan "still default" flag, so after that method
        /// runs it holds the result for fan 3.
        /// </summary>
        public bool bSave = false;

        /// <summary>
        /// Builds the spinner: 0 to 3600 degrees over 20 seconds is ten turns, 180 degrees per
        /// second, repeated forever. It runs only while FanSetting has started it.
        /// </summary>
        public UC_FanSetting(UC_CoolingWizard _MainWindo)
        {
            this.InitializeComponent();

            this.ThisMainWindow_CW = _MainWindo;

            // == LCD_Loading ==
            DoubleAnimation rotate = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            // The transform must be assigned before the animation can target
            // "RenderTransform.Angle" on LCD_Loading.
            RotateTransform rotateTrans = new RotateTransform();
            LCD_Loading.RenderTransform = rotateTrans;
            Storyboard.SetTarget(rotate, LCD_Loading);
            Storyboard.SetTargetProperty(rotate, new PropertyPath("RenderTransform.Angle"));
            rotate.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(rotate);

            this.bInit = true;
        }

        /// <summary>
        /// Creates a 1000 ms timer and hooks the tick handler, but does not start it. Loaded calls
        /// this only while _timer is null, so the handler is attached once even if the control
        /// loads again.
        /// </summary>
        public void SetTimer()
        {
            this._timer = new System.Timers.Timer(1000);
            this._timer.Elapsed += new System.Timers.ElapsedEventHandler(this._timer_Tick);
            this._timer.Interval = 1000;
        }

        /// <summary>
        /// Maps the stored mode string to ModelIndex and checks the matching radio button; an empty
        /// or unknown string falls back to Silent and is written back as "Silent".
        /// </summary>
        public void CheckMode()
        {
            Log.RecordCWLogWriter($"Check Fan mode: {MainData.sFanMode}", false);
            switch(MainData.sFanMode)
            {
                case "Customize":
                    MainData.ModelIndex = 3;
                    // Unchecking first forces a Checked event even when the button is already
                    // checked, so Bt_RadioButton_FanMode_Checked always runs and applies the panel
                    // visibility.
                    this.bt_RadioButton_Customize.IsChecked = false;
                    this.bt_RadioButton_Customize.IsChecked = true;
                    Log.RecordCWLogWriter("Setting Fan mode as Customize mode", false);

                    break;

                case "GameMode":
                    MainData.ModelIndex = 2;

                    this.bt_RadioButton_Performance.IsChecked = false;
                    this.bt_RadioButton_Performance.IsChecked = true;
                    Log.RecordCWLogWriter("Setting Fan mode as Geme mode.", false);

                    break;

                default:
                    MainData.sFanMode = "Silent";
                    MainData.ModelIndex = 0;
                    this.bt_RadioButton_Silent.IsChecked = false;
                    this.bt_RadioButton_Silent.IsChecked = true;
                    Log.RecordCWLogWriter("Setting mode. Set as Silent mode.", false);

                    break;
            }

        }

        /// <summary>
        /// Builds a fresh Performance chart with fixed balls 1 to 3. The second and third
        /// SetSmartBall arguments follow the Level_T, Level_D order used by the customize charts:
        /// (65,40), (80,60), (90,100). On the fourth pass no branch matches, so no ball 4 is set.
        /// </summary>
        public void Init_GameMode()
        {
            _SmartFAN = new SmartFAN();
           
            for (int i = 0; i < 4; i++)
            {
                if (i == 0)
                {
                    _SmartFAN.SetSmartBall(i + 1, 65, 40);
                }
                else if (i == 1)
                {
                    _SmartFAN.SetSmartBall(i + 1, 80, 60);
                }
                else if (i == 2)
                {
                    _SmartFAN.SetSmartBall(i + 1, 90, 100);
                }
            }
            // Clearing first keeps repeated Loaded events from stacking several charts on the
            // canvas.
            cv_CurveChart_Performance.Children.Clear();
            _SmartFAN.HorizontalAlignment = HorizontalAlignment.Left;
            _SmartFAN.VerticalAlignment = VerticalAlignment.Top;
            _SmartFAN.ClipToBounds = true;
            cv_CurveChart_Performance.Children.Add(_SmartFAN);

            Log.RecordCWLogWriter("Init Fan curve (Performance mode).", false);
        }

        /// <summary>
        /// Builds a fresh Silent chart with balls (85,25), (95,35) and (100,50), the same points
        /// used as the customize defaults.
        /// </summary>
        public void Init_SilentMode()
        {
            _SmartFAN_Silent = new SmartFAN_Silent();

            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    _SmartFAN_Silent.SetSmartBall(i + 1, 85, 25);
                }
                else if (i == 1)
                {
                    _SmartFAN_Silent.SetSmartBall(i + 1, 95, 35);
                }
                else if (i == 2)
                {
                    _SmartFAN_Silent.SetSmartBall(i + 1, 100, 50);
                }
            }

            cv_CurveChart_Silent.Children.Clear();
            _SmartFAN_Silent.HorizontalAlignment = HorizontalAlignment.Left;
            _SmartFAN_Silent.VerticalAlignment = VerticalAlignment.Top;
            _SmartFAN_Silent.ClipToBounds = true;
            cv_CurveChart_Silent.Children.Add(_SmartFAN_Silent);

            Log.RecordCWLogWriter("Init Fan curve (Silent mode).", false);
        }

        /// <summary>
        /// For each fan it creates a chart and fills its four points from the first source that
        /// exists: the main window's stored curve, then the registry key Component\Case\Fan\Fan{i},
        /// then the defaults. The Reset buttons are then refreshed and the charts are placed on
        /// their canvases.
        /// </summary>
        public void Init_CustomizeMode()
        {
            for (int i = 0; i < 4; i++)
            {
                _SmartFAN_Customize[i] = new SmartFAN_Customize(this.ThisMainWindow_CW);
                _SmartFAN_Customize[i].HorizontalAlignment = HorizontalAlignment.Left;
                _SmartFAN_Customize[i].VerticalAlignment = VerticalAlignment.Top;
                _SmartFAN_Customize[i].ClipToBounds = true;
                _SmartFAN_Customize[i].cv_Main.Tag = i;

                // Ensures every fan has an entry before the registry or default branches write
                // into its arrays.
                if(_Struct_Coreliquid[0][i] == null)
                {
                    _Struct_Coreliquid[0][i] = new Struct_Info_SmartFAN {
                        Level_D = new byte[10],
                        Level_T = new byte[10] };
                }

                // The main window's curve wins over the registry, so unsaved edits already pushed
                // there survive a rebuild.
                if (MainData.main_window_CW != null
                    && MainData.main_window_CW._Struct_Coreliquid != null 
                    && MainData.main_window_CW._Struct_Coreliquid[0][i] != null)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        this._Struct_Coreliquid[0][i] = MainData.main_window_CW._Struct_Coreliquid[0][i];

                        _SmartFAN_Customize[i].SetSmartBall(j + 1,
                                                             this._Struct_Coreliquid[0][i].Level_T[j],
                                                             this._Struct_Coreliquid[0][i].Level_D[j]
                                                            );

                    }
                }
                else if (C_Registry.IsKeyExist($@"Component\Case\Fan\Fan{i}"))
                {
                    for (int j = 0; j < 4; j++)
                    {
                        // Registry values T1..T4 and D1..D4 are read as ints and cast to byte,
                        // which in the default unchecked context keeps only the low 8 bits, for
                        // example 300 becomes 44.
                        this._Struct_Coreliquid[0][i].Level_T[j] = (byte)C_Registry.GetKeyIntValue($@"Component\Case\Fan\Fan{i}", $"T{j + 1}");
                        this._Struct_Coreliquid[0][i].Level_D[j] = (byte)C_Registry.GetKeyIntValue($@"Component\Case\Fan\Fan{i}", $"D{j + 1}");

                        _SmartFAN_Customize[i].SetSmartBall(j + 1,
                                                             this._Struct_Coreliquid[0][i].Level_T[j],
                                                             this._Struct_Coreliquid[0][i].Level_D[j]
                                                            );
                    }
                }
                else
                {
                    // Defaults are 85/25, 95/35 and 100/50. Ball 4 is stored as 100/50 without a
                    // SetSmartBall call.
                    for (int j = 0; j < 4; j++)
                    {
                        if (j == 0)
                        {
                            _SmartFAN_Customize[i].SetSmartBall(j + 1, 85, 25);   
                            _Struct_Coreliquid[0][i].Level_T[j] = Convert.ToByte(85);
                            _Struct_Coreliquid[0][i].Level_D[j] = Convert.ToByte(25);
                        }
                        else if (j == 1)
                        {
                            _SmartFAN_Customize[i].SetSmartBall(j + 1, 95, 35);  
                            _Struct_Coreliquid[0][i].Level_T[j] = Convert.ToByte(95);
                            _Struct_Coreliquid[0][i].Level_D[j] = Convert.ToByte(35);
                        }
                        else if (j == 2)
                        {
                            _SmartFAN_Customize[i].SetSmartBall(j + 1, 100, 50);
                            _Struct_Coreliquid[0][i].Level_T[j] = Convert.ToByte(100);
                            _Struct_Coreliquid[0][i].Level_D[j] = Convert.ToByte(50);
                        }
                        else if (j == 3)
                        {
                            _Struct_Coreliquid[0][i].Level_T[j] = Convert.ToByte(100);
                            _Struct_Coreliquid[0][i].Level_D[j] = Convert.ToByte(50);
                        }
                    }
                }
            }

            // Must run after the loop because it compares every fan's filled arrays against the
            // defaults.
            this.CheckResetBtShow();

            // Old charts are cleared so each canvas holds only the chart just built for its fan.
            cv_CurveChart_Cust0.Children.Clear();
            cv_CurveChart_Cust1.Children.Clear();
            cv_CurveChart_Cust2.Children.Clear();
            cv_CurveChart_Cust3.Children.Clear();

            cv_CurveChart_Cust0.Children.Add(_SmartFAN_Customize[0]);
            cv_CurveChart_Cust1.Children.Add(_SmartFAN_Customize[1]);
            cv_CurveChart_Cust2.Children.Add(_SmartFAN_Customize[2]);
            cv_CurveChart_Cust3.Children.Add(_SmartFAN_Customize[3]);

            Log.RecordCWLogWriter("Init Fan curve (Customize mode).", false);
        }

        /// <summary>
        /// Runs on a thread-pool thread. Invoke blocks until SetStartPoint, which includes the
        /// network request, has finished on the UI thread.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Update_Curve_UI_DispatcherDelegate(this.SetStartPoint));
        }
        private delegate void Update_Curve_UI_DispatcherDelegate();

        /// <summary>
        /// Requests monitor data, decodes it as UTF-8 text split on ';', and needs at least 11
        /// bytes and 12 fields. Fields 4 to 11 form four pairs, (4,5), (6,7), (8,9) and (10,11),
        /// one per fan. The odd field is passed second and the even field third, both after a fixed
        /// 100. A non-numeric field makes Convert.ToInt32 throw, and nothing here catches it.
        /// </summary>
        private void SetStartPoint()
        {
            byte[] resp = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_GetMonitor);
            if (resp.Length > 10)
            {
                string[] temper = Encoding.UTF8.GetString(resp).Split(';');
                if (temper.Length >= 12)
                {


                    // Performance and Silent show one live point, taken from the first pair whose
                    // even field is not "0". For example, fields 4..7 of "0","30","55","42" give
                    // (100, 42, 55); if all four even fields are "0", (100, 0, 0) is used.
                    if (MainData.sFanMode == "GameMode")
                    {
                        if (bRestart)
                        {
                            // Check Current Ball
                            if (temper[4] != "0")
                            {
                                _SmartFAN.SetRealBallStartPoint(100, Convert.ToInt32(temper[5]), Convert.ToInt32(temper[4]));

                            }
                            else if (temper[6] != "0")
                                _SmartFAN.SetRealBallStartPoint(100, Convert.ToInt32(temper[7]), Convert.ToInt32(temper[6]));
                            else if (temper[8] != "0")
                                _SmartFAN.SetRealBallStartPoint(100, Convert.ToInt32(temper[9]), Convert.ToInt32(temper[8]));
                            else if (temper[10] != "0")
                                _SmartFAN.SetRealBallStartPoint(100, Convert.ToInt32(temper[11]), Convert.ToInt32(temper[10]));
                            else
                                _SmartFAN.SetRealBallStartPoint(100, 0, 0);

                            // Cleared so the start point is placed only on the first poll after a
                            // mode change.
                            bRestart = false;
                        }

                        if (temper[4] != "0")
                        {
                            _SmartFAN.SetRealBallPoint(100, Convert.ToInt32(temper[5]), Convert.ToInt32(temper[4]));

                        }
                        else if (temper[6] != "0")
                            _SmartFAN.SetRealBallPoint(100, Convert.ToInt32(temper[7]), Convert.ToInt32(temper[6]));
                        else if (temper[8] != "0")
                            _SmartFAN.SetRealBallPoint(100, Convert.ToInt32(temper[9]), Convert.ToInt32(temper[8]));
                        else if (temper[10] != "0")
                            _SmartFAN.SetRealBallPoint(100, Convert.ToInt32(temper[11]), Convert.ToInt32(temper[10]));
                        else
                            _SmartFAN.SetRealBallPoint(100, 0, 0);


                    }
                    else if (MainData.sFanMode == "Silent")
                    {
                        if (bRestart)
                        {
                            // Check Current Ball
                            if (temper[4] != "0")
                            {
                                _SmartFAN_Silent.SetRealBallStartPoint(100, Convert.ToInt32(temper[5]), Convert.ToInt32(temper[4]));
                            }
                            else if (temper[6] != "0")
                                _SmartFAN_Silent.SetRealBallStartPoint(100, Convert.ToInt32(temper[7]), Convert.ToInt32(temper[6]));
                            else if (temper[8] != "0")
                                _SmartFAN_Silent.SetRealBallStartPoint(100, Convert.ToInt32(temper[9]), Convert.ToInt32(temper[8]));
                            else if (temper[10] != "0")
                                _SmartFAN_Silent.SetRealBallStartPoint(100, Convert.ToInt32(temper[11]), Convert.ToInt32(temper[10]));
                            else
                                _SmartFAN_Silent.SetRealBallStartPoint(100, 0, 0);

                            bRestart = false;
                        }

                        if (temper[4] != "0")
                        {
                            _SmartFAN_Silent.SetRealBallPoint(100, Convert.ToInt32(temper[5]), Convert.ToInt32(temper[4]));
                        }
                        else if (temper[6] != "0")
                            _SmartFAN_Silent.SetRealBallPoint(100, Convert.ToInt32(temper[7]), Convert.ToInt32(temper[6]));
                        else if (temper[8] != "0")
                            _SmartFAN_Silent.SetRealBallPoint(100, Convert.ToInt32(temper[9]), Convert.ToInt32(temper[8]));
                        else if (temper[10] != "0")
                            _SmartFAN_Silent.SetRealBallPoint(100, Convert.ToInt32(temper[11]), Convert.ToInt32(temper[10]));
                        else
                            _SmartFAN_Silent.SetRealBallPoint(100, 0, 0);
                    }
                    else if (MainData.sFanMode == "Customize")
                    {
                        if (bRestart)
                        {
                            // Check Current Ball
                            _SmartFAN_Customize[0].SetRealBallStartPoint(100, Convert.ToInt32(temper[5]), Convert.ToInt32(temper[4]));
                            _SmartFAN_Customize[1].SetRealBallStartPoint(100, Convert.ToInt32(temper[7]), Convert.ToInt32(temper[6]));
                            _SmartFAN_Customize[2].SetRealBallStartPoint(100, Convert.ToInt32(temper[9]), Convert.ToInt32(temper[8]));
                            _SmartFAN_Customize[3].SetRealBallStartPoint(100, Convert.ToInt32(temper[11]), Convert.ToInt32(temper[10]));

                            bRestart = false;
                        }

                        _SmartFAN_Customize[0].SetRealBallPoint(100, Convert.ToInt32(temper[5]), Convert.ToInt32(temper[4]));
                        _SmartFAN_Customize[1].SetRealBallPoint(100, Convert.ToInt32(temper[7]), Convert.ToInt32(temper[6]));
                        _SmartFAN_Customize[2].SetRealBallPoint(100, Convert.ToInt32(temper[9]), Convert.ToInt32(temper[8]));
                        _SmartFAN_Customize[3].SetRealBallPoint(100, Convert.ToInt32(temper[11]), Convert.ToInt32(temper[10]));
                    }

                }
            }

        }

        /// <summary>
        /// Shows a fan's Reset button when any of its four stored points differs from the default,
        /// and hides it when all four match.
        /// </summary>
        private void CheckResetBtShow()
        {
            // These must stay equal to the defaults written in Init_CustomizeMode and
            // ResetCustomizeCurve. Otherwise Reset visibility no longer matches the curve.
            List<int> defPoints_T = new List<int>() { 85, 95, 100, 100 };
            List<int> defPoints_D = new List<int>() { 25, 35, 50, 50 };

            // For example, if fan 1 has ball 2 at 95/40, the D value 40 differs from 35, so
            // bt_Reset1 becomes visible and the flag for that fan is cleared.
            for (int j = 0; j < 4; j++)
            {
                this.bSave = true;
                for (int i = 0; i < 4; i++)
                {
                    if (_Struct_Coreliquid[0][j].Level_T[i] != Convert.ToByte(defPoints_T.ElementAt(i))
                        || _Struct_Coreliquid[0][j].Level_D[i] != Convert.ToByte(defPoints_D.ElementAt(i)))
                    {
                        if (j == 0)
                            bt_Reset0.Visibility = Visibility.Visible;
                        else if (j == 1)
                            bt_Reset1.Visibility = Visibility.Visible;
                        else if (j == 2)
                            bt_Reset2.Visibility = Visibility.Visible;
                        else if (j == 3)
                            bt_Reset3.Visibility = Visibility.Visible;

                        this.bSave = false;
                    }
                }

                if (this.bSave)
                {
                    if (j == 0)
                        bt_Reset0.Visibility = Visibility.Hidden;
                    else if (j == 1)
                        bt_Reset1.Visibility = Visibility.Hidden;
                    else if (j == 2)
                        bt_Reset2.Visibility = Visibility.Hidden;
                    else if (j == 3)
                        bt_Reset3.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Applies the chosen mode to MainData and shows the matching panel. The Default and Save
        /// buttons are visible only in Customize, the one mode with editable curves. A sender name
        /// that matches no case is treated as Performance.
        /// </summary>
        private void Bt_RadioButton_FanMode_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.bInit)
                return;

            // Lets the next poll reset the live chart's start point for the new mode.
            this.bRestart = true;

            switch ((sender as RadioButton).Name)
            {
                case "bt_RadioButton_Silent":
                    MainData.sFanMode = "Silent";
                    MainData.ModelIndex = 0;
                    this.gr_Fan_Introduction_Bg.Visibility = Visibility.Visible;
                    this.gr_Fan_Performance.Visibility = Visibility.Hidden;
                    this.gr_Fan_Silent.Visibility = Visibility.Visible;
                    this.gr_Fan_Customize.Visibility = Visibility.Hidden;
                    this.bt_Fan_Default.Visibility = Visibility.Hidden;
                    this.bt_Fan_Default.Visibility = Visibility.Hidden;
                    this.bt_Fan_Save.Visibility = Visibility.Hidden;
                    break;

                case "bt_RadioButton_Customize":
                    MainData.sFanMode = "Customize";
                    MainData.ModelIndex = 3;
                    // Rebuilds all four customize charts and reloads their points every time this
                    // radio button is checked.
                    this.Init_CustomizeMode();

                    this.gr_Fan_Introduction_Bg.Visibility = Visibility.Hidden;
                    this.gr_Fan_Performance.Visibility = Visibility.Hidden;
                    this.gr_Fan_Silent.Visibility = Visibility.Hidden;
                    this.gr_Fan_Customize.Visibility = Visibility.Visible;
                    this.bt_Fan_Default.Visibility = Visibility.Visible;
                    this.bt_Fan_Default.Visibility = Visibility.Visible;
                    this.bt_Fan_Save.Visibility = Visibility.Visible;
                    break;

                case "bt_RadioButton_Performance":
                default:
                    MainData.sFanMode = "GameMode";
                    MainData.ModelIndex = 2;
                    this.gr_Fan_Introduction_Bg.Visibility = Visibility.Visible;
                    this.gr_Fan_Performance.Visibility = Visibility.Visible;
                    this.gr_Fan_Silent.Visibility = Visibility.Hidden;
                    this.gr_Fan_Customize.Visibility = Visibility.Hidden;
                    this.bt_Fan_Default.Visibility = Visibility.Hidden;
                    this.bt_Fan_Default.Visibility = Visibility.Hidden;
                    this.bt_Fan_Save.Visibility = Visibility.Hidden;
                    break;
            }



        }

        /// <summary>
        /// The button's Tag holds the fan index, and a missing Tag resets fan 0. Only the clicked
        /// button is hidden, since that fan now matches the defaults.
        /// </summary>
        private void Bt_Reset_Click(object sender, RoutedEventArgs e)
        {
            var bt = sender as Button;

            int i = 0;
            if (bt.Tag != null)
                i = Convert.ToInt32(bt.Tag);

            ResetCustomizeCurve(i);

            bt.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Puts fan i's custom curve back to 85/25, 95/35 and 100/50. Ball 4 is set together with
        /// ball 3 because it holds the same point.
        /// </summary>
        private void ResetCustomizeCurve(int i)
        {
            // j is the 1-based ball number, and j - 1 is the array index.
            for (int j = 3; j > 0; j--)
            {
                // Example: when j is 3, array indexes 2 and 3 become 100/50, and balls 3 and 4 are
                // moved there.
                if (j == 1)
                {
                    _SmartFAN_Customize[i].SetSmartBall(j, 85, 25);
                    _Struct_Coreliquid[0][i].Level_T[j-1] = Convert.ToByte(85);
                    _Struct_Coreliquid[0][i].Level_D[j-1] = Convert.ToByte(25);
                }
                else if (j == 2)
                {
                    _SmartFAN_Customize[i].SetSmartBall(j, 95, 35);
                    _Struct_Coreliquid[0][i].Level_T[j-1] = Convert.ToByte(95);
                    _Struct_Coreliquid[0][i].Level_D[j-1] = Convert.ToByte(35);
                }
                else if (j == 3)
                {
                    _SmartFAN_Customize[i].SetSmartBall(j, 100, 50);
                    _Struct_Coreliquid[0][i].Level_T[j-1] = Convert.ToByte(100);
                    _Struct_Coreliquid[0][i].Level_D[j-1] = Convert.ToByte(50);

                    _SmartFAN_Customize[i].SetSmartBall(j + 1, 100, 50);
                    _Struct_Coreliquid[0][i].Level_T[j] = Convert.ToByte(100);
                    _Struct_Coreliquid[0][i].Level_D[j] = Convert.ToByte(50);
                }
            }
        }

        /// <summary>
        /// Hides every Reset button and restores all four fans to the defaults. The change stays in
        /// this control's array until it is saved or applied.
        /// </summary>
        public void RestCustomizePoint()
        {
            bt_Reset0.Visibility = Visibility.Hidden;
            bt_Reset1.Visibility = Visibility.Hidden;
            bt_Reset2.Visibility = Visibility.Hidden;
            bt_Reset3.Visibility = Visibility.Hidden;

            for (int i = 0; i < 4; i++)
                ResetCustomizeCurve(i);
        }

        /// <summary>
        /// Writes one fixed string into fan0 to fan3 of the main window's current object, which the
        /// close check compares against the saved profile. It does nothing while the main window or
        /// its current object is null.
        /// </summary>
        private void SetCurrentObjAsDefault()
        {
            if(MainData.main_window_CW != null && MainData.main_window_CW._currentObj != null)
            {
                string value = $@"19@23@32@32@55@5F@64@64";

                MainData.main_window_CW._currentObj.fan0 = value;
                MainData.main_window_CW._currentObj.fan1 = value;
                MainData.main_window_CW._currentObj.fan2 = value;
                MainData.main_window_CW._currentObj.fan3 = value;
            }
        }

        /// <summary>
        /// Resets the local curves and the current object's fan strings. Nothing is sent to the
        /// device until FanSetting runs.
        /// </summary>
        private void Bt_Fan_Default_Click(object sender, RoutedEventArgs e)
        {
            RestCustomizePoint();
            SetCurrentObjAsDefault();

        }

        /// <summary>
        /// The curve array must reach the main window before UpdateCurrentProfileData and
        /// SetProfileValueAsCurrent rebuild the profile from it. After that the main window's radio
        /// button is synced, the profile is stored, and the Cooling Wizard module is told the state
        /// is saved (";0"). This method assumes main_window_CW is not null.
        /// </summary>
        private void Bt_Fan_Save_Click(object sender, RoutedEventArgs e)
        {
            bSave = true;
            MainData.main_window_CW._Struct_Coreliquid = this._Struct_Coreliquid;
            MainData.main_window_CW.UpdateCurrentProfileData();
            MainData.main_window_CW.SetProfileValueAsCurrent();


            switch (MainData.sFanMode)
            {
                case "Silent":
                    MainData.main_window_CW.rb_Case_CW_Silent.IsChecked = true;
                    break;

                case "Customize":
                    MainData.main_window_CW._Struct_Coreliquid = this._Struct_Coreliquid;
                    MainData.main_window_CW.rb_Case_CW_Customize.IsChecked = true;
                    break;

                case "GameMode":
                default:
                    MainData.main_window_CW.rb_Case_CW_Performance.IsChecked = true;
                    break;
            }


            MainData.SetProfile();
            DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", $"{DataCenter.ComponentName};0");
        }

        /// <summary>
        /// Shows the spinner, then sends commands on a background task. ModelIndex 2 and 0 each
        /// send one mode command. Index 3 first sends every fan's curve through ApplyFanControl and
        /// then the Customize command. Any other index sends no mode command. After that the mode
        /// is stored in the registry, an action record is sent to ID 9999, and the UI thread is
        /// asked to hide the spinner.
        /// </summary>
        public void FanSetting()
        {
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            Task.Factory.StartNew(() =>
            {
                switch (MainData.ModelIndex)
                {
                    case 2:
                        C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetGameMode);
                        break;
                    case 0:
                        C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSilent);

                        break;
                    case 3:
                        for (int j = 0; j < 4; j++)
                        {
                            // tempCureve is written from the task thread and read by
                            // ApplyFanControl, so it must be set before each call.
                            tempCureve = j;
                            ApplyFanControl();
                        }

                        C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetCustomize);
                        break;
                }

                MainData.SetRegKey_Fan("Mode", $"{MainData.sFanMode}");

                // Array.Resize keeps the first eight bytes of CMD_ActionData and copies
                // "FeatureName[0]_mode" after them. For example, a three-byte name with "Silent"
                // gives 8 + 3 + 1 + 6 = 18 bytes.
                byte[] inputBytes = Encoding.UTF8.GetBytes($"{DataCenter.FeatureName[0]}_{MainData.sFanMode}");
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + inputBytes.Length);
                Array.Copy(inputBytes, 0, DataCenter.CMD_ActionData, 8, inputBytes.Length);
                this.ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_ActionData);


                // Spinner elements belong to the UI thread, so they are stopped through the
                // dispatcher rather than from the task.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Hidden;
                }));
            });

        }

        /// <summary>
        /// Sends the curve of fan tempCureve as text "fan;T1;D1;T2;D2;T3;D3;T4;D4;". For fan 2 with
        /// the defaults this is "2;85;25;95;35;100;50;100;50;", 28 bytes, placed after the first
        /// two bytes of CMD_SetSmartFanValue, which is resized to 30.
        /// </summary>
        public void ApplyFanControl()
        {
            this.StrBuffer = "";

            for (int j = 0; j < 4; j++)
            {
                this.StrBuffer += $@"{_Struct_Coreliquid[0][tempCureve].Level_T[j]};{_Struct_Coreliquid[0][tempCureve].Level_D[j]};";
            }


            this.JSON_Bytes = Encoding.UTF8.GetBytes($@"{tempCureve};{this.StrBuffer}");

            Array.Resize(ref MainData.CMD_SetSmartFanValue, 2 + JSON_Bytes.Length);
            Array.Copy(JSON_Bytes, 0, MainData.CMD_SetSmartFanValue, 2, JSON_Bytes.Length);
            this.ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSmartFanValue);
        }

        /// <summary>
        /// Shows the tips popup only while the pointer is over the icon; the leave handler hides it
        /// again.
        /// </summary>
        private void Img_Fan_Tips_icon_MouseEnter(object sender, MouseEventArgs e)
        {
            this.bd_Fan_Tips_Pop.Visibility = Visibility.Visible;
        }

        private void Img_FAN_Tips_icon_MouseLeave(object sender, MouseEventArgs e)
        {
            this.bd_Fan_Tips_Pop.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Pushes the local curves into the main window's current profile, then compares fan0 to
        /// fan3 with the saved profile at DataCenter.iCurIndex, in dictionary order. If all four
        /// match, the popup closes and the module is told the state is saved. Otherwise the save
        /// prompt is shown. ElementAt throws if the index is past the end of the dictionary.
        /// </summary>
        private void Bt_Case_Fan_Close_Click(object sender, RoutedEventArgs e)
        {
            MainData.main_window_CW._Struct_Coreliquid = this._Struct_Coreliquid;
            MainData.main_window_CW.UpdateCurrentProfileData();
            ProfileData _dicProfileSaving = MainData.main_window_CW._ProfileObj.dic_profileData.ElementAt(DataCenter.iCurIndex).Value;
            if (       _dicProfileSaving.fan0 == MainData.main_window_CW._currentObj.fan0
                    && _dicProfileSaving.fan1 == MainData.main_window_CW._currentObj.fan1
                    && _dicProfileSaving.fan2 == MainData.main_window_CW._currentObj.fan2
                    && _dicProfileSaving.fan3 == MainData.main_window_CW._currentObj.fan3)
            {
                MainData.main_window_CW.cv_Case_CW_PopSetting.Visibility = Visibility.Hidden;


                Bt_Case_FanSettint_SyncCWOption();
                DataCenter.Transfer_ToModule("Cooling Wizard", "CloseFull", DataCenter.ComponentName);
                DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", $"{DataCenter.ComponentName};0");
            }
            else
            {
                this.gr_Pop_MessageBox.Visibility = Visibility.Visible;
                this.PopMessage.gr_SaveSetting.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Mirrors ModelIndex onto the main window's radio buttons: 0 is Silent, 3 is Customize,
        /// and any other value, including 2, is Performance.
        /// </summary>
        public void Bt_Case_FanSettint_SyncCWOption()
        {
            switch (MainData.ModelIndex)
            {
                case 0:
                    MainData.main_window_CW.rb_Case_CW_Silent.IsChecked = true;
                    break;

                case 3:
                    MainData.main_window_CW.rb_Case_CW_Customize.IsChecked = true;
                    break;

                default:
                    MainData.main_window_CW.rb_Case_CW_Performance.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Charts are built before CheckMode, because checking a radio button runs the mode
        /// handler, and before the timer starts, because each poll drives the charts. The timer is
        /// created once and restarted on every load.
        /// </summary>
        private void UC_Case_CW_FanSetting_Loaded(object sender, RoutedEventArgs e)
        {
            Init_SilentMode();
            Init_GameMode();
            this.Init_CustomizeMode();
            this.CheckMode();

            if (this._timer == null)
            {
                this.SetTimer();
            }

            this._timer.Start();

                  
            // MainData.PELRAVELTempUnit is 0 for Celsius and 1 for Fahrenheit. Only the backgrounds
            // change; the curve values are not converted.
            if (MainData.PELRAVELTempUnit == 1) //C = 0 , F = 1
            {
                // TryFindResource returns null for a missing key, which would leave that image
                // empty.
                img_FanCurve_Performance_bg.Source = TryFindResource("img_FanCurve_F") as ImageSource;
                img_FanCurve_cust0.Source = TryFindResource("img_FanCurve_small_F") as ImageSource;
                img_FanCurve_cust1.Source = TryFindResource("img_FanCurve_small_F") as ImageSource;
                img_FanCurve_cust2.Source = TryFindResource("img_FanCurve_small_F") as ImageSource;
                img_FanCurve_cust3.Source = TryFindResource("img_FanCurve_small_F") as ImageSource;
            }
            else
            {
                img_FanCurve_Performance_bg.Source = TryFindResource("img_FanCurve") as ImageSource;
                img_FanCurve_cust0.Source = TryFindResource("img_FanCurve_small") as ImageSource;
                img_FanCurve_cust1.Source = TryFindResource("img_FanCurve_small") as ImageSource;
                img_FanCurve_cust2.Source = TryFindResource("img_FanCurve_small") as ImageSource;
                img_FanCurve_cust3.Source = TryFindResource("img_FanCurve_small") as ImageSource;
            }
        }

        /// <summary>
        /// Stops polling while the control is off-screen; the next Loaded starts the same timer
        /// again.
        /// </summary>
        private void UC_Case_CW_FanSetting_Unloaded(object sender, RoutedEventArgs e)
        {
            this._timer.Stop();
        }
    }
}
