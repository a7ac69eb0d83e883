/*
 * Hosts a WPF control that shows two temperature readings and the fan speed from a Class_Hub_B905D
 * device and lets the user choose how the fan is driven. A DispatcherTimer calls Timer_Fan every
 * second to refresh the readings and move the live marker on the chart. The user either drags four
 * points of a smart curve or picks one of four fixed duties. ApplyFanControl then writes the
 * setting to the device and also sends a text command through C_Client and an action string to the
 * main window. CurFanTemp, CurFanDuty, CurFanMode and CurFanSpeed are shared by every handler and
 * by the save and load code. CalculBallPoint must run after the curve changes so that hover and
 * drag hit-testing matches the drawn points.
 */
using CS_CommonAPI;
using IOPortAPI_NameSpace;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Forms = System.Windows.Forms;

namespace UC_Dynamic {
    /// <summary>
    /// UC_B905D.xaml 的互動邏輯
    /// </summary>
    public partial class UC_B905D : UserControl {
        Thread Thread_Timer;
        /// <summary>
        /// Supplies the MCU readings (temperatures, fan speeds, duties) and takes the selected
        /// sensor and the duty/temperature curve.
        /// </summary>
        Class_Hub_B905D Device_B905D;

        Byte[] ByteBuffer = null;
        public bool bSupportMB = false;
        B905D_View_SmartFan B905D_View_SmartFan = new B905D_View_SmartFan();
        /// <summary>
        /// Number of points on the smart curve; it bounds every loop over CurFanTemp, CurFanDuty
        /// and CurBorderPoint.
        /// </summary>
        int SmartFAN_Level_Count = 4;

        Rect Rect_Caret;
        Point Point_Caret;

        #region FAN Variable
        /// <summary>
        /// Latest sensor readings; a negative value means the sensor has no valid reading, shown as
        /// "N/A".
        /// </summary>
        Int32 iThermalA = 0, iThermalB = 0;
        Int32 iFanRPM = 0, iFanDuty = 0;
        Char degree = '\u00B0';
        String sThermalA = "ThermalA", sThermalB = "ThermalB";
        enum Thermal
        {
            TM_A = 1,
            TM_B = 2
        }
        /// <summary>
        /// Parallel arrays: index i holds the temperature and duty of curve point i+1, since
        /// SetSmartBall numbers points from 1.
        /// </summary>
        int[] CurFanDuty = new int[4], CurFanTemp = new int[4], NewFanDuty = new int[4], NewFanTemp = new int[4];
        /// <summary>
        /// Fallback curve used when the registry has no saved mode, when Default is pressed, and
        /// when a loaded value is out of range.
        /// </summary>
        int[] DefaultFanDuty = { 20, 40, 60, 100 }, DefaultFanTemp = { 37, 51, 72, 81 };
        int CurFanMode = 0, NewFanMode = 0, CurFanSpeed = 0, NewFanSpeed = 0;
        Thermal CurTemp = 0;
        /// <summary>
        /// Array_ManualNum, Array_Angle_4 and Array_Thickness_4 are parallel by index, so index 0
        /// pairs 100% with 135 degrees and index 3 pairs 25% with 225 degrees.
        /// </summary>
        string[] Array_ManualNum = { "100", "75", "50", "25" };
        string[] Array_Angle_4 = { "135", "45", "315", "225" };
        List<RadioButton> List_SelectButton = new List<RadioButton>();
        RadioButton RadioButtonBuffer = null;
        RotateTransform Rotate = new RotateTransform();
        Thickness[] Array_Thickness_4 = { new Thickness(665, 690, 0, 0), new Thickness(665, 220, 0, 0), new Thickness(200, 220, 0, 0), new Thickness(200, 690, 0, 0) };
        int CurManualIndex = 0, count_Event = 0;
        /// <summary>
        /// Each filled row is a hit box of [left, top, right, bottom] in chart pixels. Only the
        /// first SmartFAN_Level_Count rows are filled, by CalculBallPoint.
        /// </summary>
        double[][] CurBorderPoint = new double[10][];
        /// <summary>
        /// Index of the point whose tip is shown, so Show_FAN_Tip can skip rebuilding the tip while
        /// the mouse stays on the same point.
        /// </summary>
        int FanTipIndex = -1;
        int FanControlCount = 4;
        Point CurPoint = new Point();
        /// <summary>
        /// Chart position under the mouse, converted to temperature and duty units.
        /// </summary>
        Byte MoveT = 0, MoveD = 0;
        /// <summary>
        /// Point being dragged, or -1 when no drag is in progress; the move, up and leave handlers
        /// act only when it is above -1.
        /// </summary>
        int FocusIndex = -1;
        Boolean GetBool = false;
        String StrBuffer = "";
        String SendDataStrBuffer = "";
        int GetIndex = -1;
        /// <summary>
        /// bTempErrorReturn records that the saved curve has been re-sent after a sensor reading
        /// became valid, so Timer_Fan does not resend it every tick.
        /// </summary>
        Boolean bSyncMode = false, bTempErrorReturn = false;
        Object S3_4 = new object();
        /// <summary>
        /// Runs Tick on the UI dispatcher thread, so Timer_Fan can update controls directly.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer DT_Timer = new System.Windows.Threading.DispatcherTimer();

        #endregion
        Boolean GetTextBoxFocus = false;
        public UC_B905D(Class_Hub_B905D _Class_Hub_B905D) {
            InitializeComponent();

            Device_B905D = _Class_Hub_B905D;

            // A reply longer than one byte is taken as UTF-8 JSON engine data; MBSupport values 3
            // and 5 set bSupportMB.
            ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
            if (ByteBuffer.Length > 1) {
                DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(System.Text.Encoding.UTF8.GetString(ByteBuffer));
                if (DataCenter.SM_CC_Engine.MBSupport == 3 || DataCenter.SM_CC_Engine.MBSupport == 5)
                {
                    bSupportMB = true;
                }
            }

            B905D_View_SmartFan.Margin = new Thickness(124, 103, 0, 0);
            B905D_View_SmartFan.HorizontalAlignment = HorizontalAlignment.Left;
            B905D_View_SmartFan.VerticalAlignment = VerticalAlignment.Top;
            B905D_View_SmartFan.ClipToBounds = true;
            Canvas_SmartMode.Children.Add(B905D_View_SmartFan);


            // A stored SyncMode value turns sync on only when it equals "On". With no stored
            // value, sync defaults to on and "On" is sent at once.
            if (C_Registry.IsKeyNameExist(@"Component\Device\B905D", "SyncMode") == true) {
                bSyncMode = (C_Registry.GetKeyValue(@"Component\Device\B905D", "SyncMode").Equals("On"));
            }
            else {
                bSyncMode = true;
                Byte[] Data = Encoding.UTF8.GetBytes("On");
                // Array.Resize keeps the first two bytes of the command as its header, and the
                // text follows from offset 2, so "On" gives a 4-byte command.
                Array.Resize(ref DataCenter.CMD_SyncMode, 2 + Data.Length);
                Array.Copy(Data, 0, DataCenter.CMD_SyncMode, 2, Data.Length);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SyncMode);
            }

            // Fills the readings once before the first tick, so the display is not blank for the
            // first second.
            Timer_Fan();

            // Polls the device once per 1000 ms; UC_Thread_Stop and UC_Thread_Start pause and
            // resume this timer.
            DT_Timer.Interval = new TimeSpan(0, 0, 0, 0, 1000);
            DT_Timer.Tick += new EventHandler(ThreadUpdateUI);
            DT_Timer.Start();
        }

        /// <summary>
        /// 重啟UI更新Thread
        /// </summary>
        public void UC_Thread_Start() {
            DT_Timer.Start();
        }

        /// <summary>
        /// 停止UI更新Thread
        /// </summary>
        public void UC_Thread_Stop() {
            DT_Timer.Stop();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e) {
            // Puts the main window back as it was: it shows the description grid again if its Tag
            // is "1", removes this control, hides the pop-up, suspends device monitoring and stops
            // polling.
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1")) {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            Device_B905D.MonitorSuspend();
            this.UC_Thread_Stop();
        }

        /// <summary>
        /// Order matters: ThermalInitial sets CurTemp and the readings that FanModeInitial uses for
        /// the live marker, and CalculBallPoint needs the curve that FanModeInitial loads.
        /// SyncMode_Checking runs last because turning sync off applies the loaded fan settings.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            Console.WriteLine("profile Process_Timer start");
            ThermalInitial();
            FanModeInitial();

            RadioButton_Manual_Fan.Visibility = Visibility.Visible;

            CalculBallPoint();
            CheckBox_SyncMode.IsChecked = bSyncMode;
            SyncMode_Checking(bSyncMode);
        }

        /// <summary>
        /// Loads the user's sensor names and selected sensor from the registry, tells the MCU which
        /// sensor to follow, and shows the current readings. SelectThermal 0 means sensor A; any
        /// other value means B.
        /// </summary>
        private void ThermalInitial()
        {
            if (C_Registry.IsKeyNameExist(@"Component\Device\FAN", "ThermalA") == true) sThermalA = C_Registry.GetKeyValue(@"Component\Device\FAN", "ThermalA");
            if (C_Registry.IsKeyNameExist(@"Component\Device\FAN", "ThermalB") == true) sThermalB = C_Registry.GetKeyValue(@"Component\Device\FAN", "ThermalB");
            if (C_Registry.IsKeyNameExist(@"Component\Device\FAN", "SelectThermal") == true) Device_B905D.iSelectThermal = C_Registry.GetKeyIntValue(@"Component\Device\FAN", "SelectThermal");

            TextBox_TempA.Text = sThermalA;
            TextBox_TempB.Text = sThermalB;

            Device_B905D.SelectThermalForMCU(Device_B905D.iSelectThermal);
            CurTemp = (Device_B905D.iSelectThermal == 0) ? Thermal.TM_A : Thermal.TM_B;

            // The selected sensor's checkbox is disabled so it cannot be unchecked, which leaves
            // exactly one sensor selected; clicking the other checkbox switches the selection.
            if (CurTemp == Thermal.TM_A)
            {
                CheckBox_TempA.IsChecked = true;
                CheckBox_TempB.IsChecked = false;
                CheckBox_TempA.IsEnabled = false;
                CheckBox_TempB.IsEnabled = true;
                TextBox_TempA.Foreground = (SolidColorBrush)this.FindResource("B905D_TextBox_Select_Foreground");
                TextBox_TempB.Foreground = (SolidColorBrush)this.FindResource("B905D_TextBox_Default_Foreground");
            }
            else
            {
                CheckBox_TempA.IsChecked = false;
                CheckBox_TempB.IsChecked = true;
                CheckBox_TempA.IsEnabled = true;
                CheckBox_TempB.IsEnabled = false;
                TextBox_TempA.Foreground = (SolidColorBrush)this.FindResource("B905D_TextBox_Default_Foreground");
                TextBox_TempB.Foreground = (SolidColorBrush)this.FindResource("B905D_TextBox_Select_Foreground");
            }

            iThermalA = Device_B905D.MCUTemp1;
            iThermalB = Device_B905D.MCUTemp2;
            Text_TempA.Text = iThermalA < 0 ? "N/A" : iThermalA.ToString() + " " + degree.ToString() + "C";
            Text_TempB.Text = iThermalB < 0 ? "N/A" : iThermalB.ToString() + " " + degree.ToString() + "C";
        }
        /// <summary>
        /// Rebuilds the fan UI from the device and the registry: live speed and duty, the smart
        /// curve, the manual duty buttons and the chart's mouse handlers.
        /// </summary>
        private void FanModeInitial() {
            RadioButton_Smart_Fan.IsChecked = false;
            RadioButton_Manual_Fan.IsChecked = false;

            // The first non-zero of the three fan speeds is shown, and the first positive of the
            // three duties drives the live marker.
            if (Device_B905D.MCUFanSpeed1 != 0) iFanRPM = (int)Device_B905D.MCUFanSpeed1;
            else if (Device_B905D.MCUFanSpeed2 != 0) iFanRPM = (int)Device_B905D.MCUFanSpeed2;
            else if (Device_B905D.MCUFanSpeed3 != 0) iFanRPM = (int)Device_B905D.MCUFanSpeed3;
            else iFanRPM = 0;
            FAN_Speed.Text = iFanRPM.ToString();

            if (Device_B905D.MCUFanDuty1 > 0) iFanDuty = Device_B905D.MCUFanDuty1;
            else if (Device_B905D.MCUFanDuty2 > 0) iFanDuty = Device_B905D.MCUFanDuty2;
            else if (Device_B905D.MCUFanDuty3 > 0) iFanDuty = Device_B905D.MCUFanDuty3;
            else iFanDuty = 0;

            B905D_View_SmartFan.SetRealBallStartPoint(CurTemp == Thermal.TM_A ? iThermalA : iThermalB, iFanDuty);

            // The "Mode" key decides whether the four stored Level_n_T and Level_n_D values are
            // used; without it, the default curve and smart mode (1) apply.
            if (C_Registry.IsKeyNameExist(@"Component\Device\FAN", "Mode") == true) {
                for (int i = 0; i < SmartFAN_Level_Count; i++) {
                    CurFanDuty[i] = C_Registry.GetKeyIntValue(@"Component\Device\FAN", String.Format("Level_{0}_D", i + 1));
                    CurFanTemp[i] = C_Registry.GetKeyIntValue(@"Component\Device\FAN", String.Format("Level_{0}_T", i + 1));
                }
                CurFanMode = C_Registry.GetKeyIntValue(@"Component\Device\FAN", "Mode");
            }
            else {
                CurFanDuty.Initialize(); DefaultFanDuty.CopyTo(CurFanDuty, 0);
                CurFanTemp.Initialize(); DefaultFanTemp.CopyTo(CurFanTemp, 0);
                CurFanMode = 1; // Default: Smart FAN
            }

            for (int i = 0; i < SmartFAN_Level_Count; i++) {
                B905D_View_SmartFan.SetSmartBall(i + 1, CurFanTemp[i], CurFanDuty[i]);
            }

            List_SelectButton.Clear();
            Canvas_ManualMode_Control.Children.Clear();

            ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
            if (C_Registry.IsKeyNameExist(@"Component\Device\FAN", "Duty") == true) {
                CurFanSpeed = System.Convert.ToInt32(C_Registry.GetKeyIntValue(@"Component\Device\FAN", "Duty"));
            }
            else {
                CurFanSpeed = 100;
            }
            // Maps the manual duty to its button index: 100 gives 0, 75 gives 1, 50 gives 2 and 25
            // gives 3. With no stored Duty, 100 is used.
            CurManualIndex = 4 - (CurFanSpeed / 25);
            FanControlCount = 4;

            Rotate.Angle = Convert.ToDouble(Array_Angle_4[CurManualIndex]);
            ManualMode_Angle.RenderTransform = Rotate;

            #region Fan Control Radio Button
            // Builds one radio button per manual duty. Content holds the duty text and Tag holds
            // the dial angle, and SelectRadioButton_Click reads both back.
            for (Int32 k = 0; k < FanControlCount; k++) {
                RadioButtonBuffer = new RadioButton();
                RadioButtonBuffer.Style = TryFindResource("B905D_Style_RadioButton_FanControl") as Style;
                RadioButtonBuffer.Content = Array_ManualNum[k];
                if (FanControlCount == 4) {
                    RadioButtonBuffer.Margin = Array_Thickness_4[k];
                    RadioButtonBuffer.Tag = Array_Angle_4[k];
                    ImageGameBoost_CPUFan.Source = TryFindResource("B905D_PNG_GameBoost_CPUFan") as ImageSource;
                }
                RadioButtonBuffer.Click += new RoutedEventHandler(SelectRadioButton_Click);
                List_SelectButton.Add(RadioButtonBuffer);
                Canvas_ManualMode_Control.Children.Add(List_SelectButton[k]);
            }
            #endregion

            switch (CurFanMode) {
                case 1: RadioButton_Smart_Fan.IsChecked = true; break;
                case 2: RadioButton_Manual_Fan.IsChecked = true; break;
            }

            // These handlers are attached on each call; count_Event counts the calls.
            B905D_View_SmartFan.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(B905D_View_SmartFan_PreviewMouseLeftButtonDown);
            B905D_View_SmartFan.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(B905D_View_SmartFan_PreviewMouseLeftButtonUp);
            B905D_View_SmartFan.PreviewMouseMove += new MouseEventHandler(B905D_View_SmartFan_PreviewMouseMove);
            B905D_View_SmartFan.MouseLeave += new MouseEventHandler(B905D_View_SmartFan_MouseLeave);
            count_Event++;
        }

        internal void TextBox_SelectionChanged(Object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Draws a caret marker over the focused text box. GetRectFromCharacterIndex returns
        /// infinite coordinates when no layout is available, and then nothing moves. The marker is
        /// 8 px shorter than the caret rectangle and sits 4 px lower, positioned relative to
        /// Canvas_PopContent.
        /// </summary>
        void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                if (GetTextBoxFocus == true)
                {
                    if (Border_Caret.Visibility != Visibility.Visible)
                    {
                        Border_Caret.Visibility = Visibility.Visible;
                    }
                }
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._B905D.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }



        internal void TextBox_GotFocus(Object sender, RoutedEventArgs e) {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// On leaving a name box, a non-blank name is stored and sent with a 2-byte header. A blank
        /// name is replaced by the default "ThermalA" or "ThermalB" and is not sent.
        /// </summary>
        internal void TextBox_LostFocus(Object sender, RoutedEventArgs e) {
            GetTextBoxFocus = false;
            Byte[] Data;
            if ((sender as TextBox).Name.Equals("TextBox_TempA")) {
                String sBuffer = (sender as TextBox).Text;
                if (!String.IsNullOrWhiteSpace(sBuffer)) {
                    sThermalA = sBuffer;
                    Data = Encoding.UTF8.GetBytes(sThermalA);
                    Array.Resize(ref DataCenter.CMD_ThermalA, 2 + Data.Length);
                    Array.Copy(Data, 0, DataCenter.CMD_ThermalA, 2, Data.Length);
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ThermalA);
                }
                else {
                    sThermalA = "ThermalA";
                    (sender as TextBox).Text = sThermalA;
                }
            }
            if ((sender as TextBox).Name.Equals("TextBox_TempB")) {
                String sBuffer = (sender as TextBox).Text;
                if (!String.IsNullOrWhiteSpace(sBuffer)) {
                    sThermalB = sBuffer;
                    Data = Encoding.UTF8.GetBytes(sThermalB);
                    Array.Resize(ref DataCenter.CMD_ThermalB, 2 + Data.Length);
                    Array.Copy(Data, 0, DataCenter.CMD_ThermalB, 2, Data.Length);
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ThermalB);
                }
                else {
                    sThermalB = "ThermalB";
                    (sender as TextBox).Text = sThermalB;
                }
            }
            if (Border_Caret.Visibility != Visibility.Hidden)
            {
                Border_Caret.Visibility = Visibility.Hidden;
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e) {
            RadioButton_Smart_Fan.IsChecked = false;
            RadioButton_Manual_Fan.IsChecked = false;
        }
        /// <summary>
        /// Controls with no Tag are ignored. The Tag "Smart" shows the chart and redraws the live
        /// marker and curve. Any other Tag shows the manual dial, checks only the button that
        /// matches CurFanSpeed and turns the dial to its angle.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e) {
            if ((sender as RadioButton).Tag == null) return;
            if ((sender as RadioButton).Tag.Equals("Smart")) {
                Canvas_SmartMode.Visibility = Visibility.Visible;
                Canvas_ManualMode.Visibility = Visibility.Hidden;
                B905D_View_SmartFan.SetRealBallStartPoint(CurTemp == Thermal.TM_A ? iThermalA : iThermalB, iFanDuty);
                for (int i = 0; i < SmartFAN_Level_Count; i++) {
                    B905D_View_SmartFan.SetSmartBall(i + 1, CurFanTemp[i], CurFanDuty[i]);
                }
            }
            else {
                for (int i = 0; i < FanControlCount; i++) {
                    List_SelectButton[i].IsChecked = false;
                }
                Canvas_SmartMode.Visibility = Visibility.Hidden;
                Canvas_ManualMode.Visibility = Visibility.Visible;
                CurManualIndex = 4 - (CurFanSpeed / 25);
                List_SelectButton[CurManualIndex].IsChecked = true;
                ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                Rotate.Angle = Convert.ToDouble(Array_Angle_4[CurManualIndex]);
                ManualMode_Angle.RenderTransform = Rotate;
            }
        }

        /// <summary>
        /// Applies only when the mode actually changes, so clicking the mode that is already active
        /// sends nothing.
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e) {
            if ((sender as RadioButton).Tag.Equals("Smart")) {
                if (CurFanMode == 2) { CurFanMode = 1; ApplyFanControl(); }
            }
            else {
                if (CurFanMode == 1) { CurFanMode = 2; ApplyFanControl(); }
            }
        }

        /// <summary>
        /// Turns each curve point into a 66 px square centred on it, at 13.8 px per degree and 7.2
        /// px per duty percent. For 37 degrees and 20%, left = 510.6 - 33 = 477.6 and top = 80 *
        /// 7.2 - 33 = 543, giving right 543.6 and bottom 609.
        /// </summary>
        void CalculBallPoint() {
            for (int i = 0; i < SmartFAN_Level_Count; i++) {
                CurBorderPoint[i] = new double[4];
                CurBorderPoint[i][0] = CurFanTemp[i] * 13.8 - 33; //Left
                CurBorderPoint[i][1] = (100 - CurFanDuty[i]) * 7.2 - 33; // Top
                CurBorderPoint[i][2] = CurBorderPoint[i][0] + 66;
                CurBorderPoint[i][3] = CurBorderPoint[i][1] + 66;
            }
        }
        /// <summary>
        /// Passing -1 hides the tip. The text shows duty, Celsius and rounded Fahrenheit: 20% at 37
        /// degrees gives "20% 37°C/99°F", because 37 * 9 / 5.0 = 66.6 rounds to 67, plus 32. The
        /// tip is placed off the point's lower-right corner.
        /// </summary>
        void Show_FAN_Tip(Int32 FanIndex)
        {
            if (FanIndex == -1)
            {
                if (Border_Tip.Visibility != Visibility.Hidden)
                {
                    Border_Tip.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                if (Border_Tip.Visibility != Visibility.Visible || FanIndex != FanTipIndex)
                {
                    FanTipIndex = FanIndex;
                    Border_Tip.Visibility = Visibility.Visible;
                    Label_FAN_Tip.Text = CurFanDuty[FanIndex] + "% " + CurFanTemp[FanIndex] + "°C/" + (Convert.ToInt32(CurFanTemp[FanIndex] * 9 / 5.0) + 32) + "°F";
                    Border_Tip.Margin = new Thickness(930 + CurBorderPoint[FanIndex][2] + 110, 334 + CurBorderPoint[FanIndex][3] + 90, 0, 0);
                }
            }
        }

        private void B905D_View_SmartFan_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            Border_Tip.Visibility = Visibility.Hidden;
            CurPoint = e.GetPosition(B905D_View_SmartFan);
            // Inverts the chart scale from CalculBallPoint. X / 13.8 gives temperature, and (725 -
            // Y) / 7.2 gives duty, so 725 px is the duty-0 line. A point left of the chart or
            // below it is taken as 0.
            MoveT = Convert.ToByte(Math.Max(0d, CurPoint.X / 13.8));
            MoveD = Convert.ToByte(Math.Max(0d, (725 - CurPoint.Y) / 7.2));

            // A drag starts only when sync mode is off and the press is within 3 units of
            // temperature and duty of a point. The first matching point in index order wins.
            FocusIndex = -1;
            if (bSyncMode == false) {
                for (int i = 0; i < SmartFAN_Level_Count; i++) {
                    if (Math.Abs(CurFanTemp[i] - MoveT) < 3 && Math.Abs(CurFanDuty[i] - MoveD) < 3) {
                        FocusIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Releasing after a drag refreshes the hit boxes for the moved point and sends the new
        /// curve.
        /// </summary>
        private void B905D_View_SmartFan_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            if (FocusIndex > -1) {
                CalculBallPoint();
                ApplyFanControl();
            }
            FocusIndex = -1;
        }

        /// <summary>
        /// Sync mode greys out and disables every sensor, mode and file control, then sends "On".
        /// Turning it off enables them again, restores the selected-sensor colours, applies the
        /// current fan settings and then sends "Off" (a 5-byte command).
        /// </summary>
        private void SyncMode_Checking(bool bmode) {
            if (bmode == true)
            {
                Border_Gray.Visibility = Visibility.Visible;
                CheckBox_TempA.Visibility = Visibility.Hidden;
                CheckBox_TempB.Visibility = Visibility.Hidden;
                TextBox_TempA.IsEnabled = false;
                TextBox_TempB.IsEnabled = false;
                Button_TempA.IsEnabled = false;
                Button_TempB.IsEnabled = false;
                RadioButton_Smart_Fan.IsEnabled = false;
                RadioButton_Manual_Fan.IsEnabled = false;
                Button_Default.IsEnabled = false;
                Button_Save.IsEnabled = false;
                Button_Load.IsEnabled = false;
                TextBox_TempA.Foreground = (SolidColorBrush)this.FindResource("B905D_Gray");
                TextBox_TempB.Foreground = (SolidColorBrush)this.FindResource("B905D_Gray");
                bSyncMode = true;
                Byte[] Data = Encoding.UTF8.GetBytes("On");
                Array.Resize(ref DataCenter.CMD_SyncMode, 2 + Data.Length);
                Array.Copy(Data, 0, DataCenter.CMD_SyncMode, 2, Data.Length);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SyncMode);
                DataCenter._MainWindow.SendActionToSDK("FAN_SyncMode_On_B905D");
            }
            else
            {
                Border_Gray.Visibility = Visibility.Hidden;
                CheckBox_TempA.Visibility = Visibility.Visible;
                CheckBox_TempB.Visibility = Visibility.Visible;
                TextBox_TempA.IsEnabled = true;
                TextBox_TempB.IsEnabled = true;
                Button_TempA.IsEnabled = true;
                Button_TempB.IsEnabled = true;
                RadioButton_Smart_Fan.IsEnabled = true;
                RadioButton_Manual_Fan.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Save.IsEnabled = true;
                Button_Load.IsEnabled = true;

                if (CurTemp == Thermal.TM_A) {
                    TextBox_TempA.Foreground = (SolidColorBrush)this.FindResource("B905D_TextBox_Select_Foreground");
                    TextBox_TempB.Foreground = (SolidColorBrush)this.FindResource("B905D_TextBox_Default_Foreground");
                }
                else {
                    TextBox_TempA.Foreground = (SolidColorBrush)this.FindResource("B905D_TextBox_Default_Foreground");
                    TextBox_TempB.Foreground = (SolidColorBrush)this.FindResource("B905D_TextBox_Select_Foreground");
                }

                bSyncMode = false;
                ApplyFanControl();

                Byte[] Data = Encoding.UTF8.GetBytes("Off");
                Array.Resize(ref DataCenter.CMD_SyncMode, 2 + Data.Length);
                Array.Copy(Data, 0, DataCenter.CMD_SyncMode, 2, Data.Length);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SyncMode);
                DataCenter._MainWindow.SendActionToSDK("FAN_SyncMode_Off_B905D");
            }
        }

        private void CheckBox_SyncMode_Checked(object sender, RoutedEventArgs e) {
            SyncMode_Checking(true);
        }

        private void CheckBox_SyncMode_Unchecked(object sender, RoutedEventArgs e) {
            SyncMode_Checking(false);
        }

        /// <summary>
        /// Makes sensor A the control source in the UI and on the MCU. Button_Load_Click also calls
        /// this to sync both after loading.
        /// </summary>
        private void CheckBox_TempA_Click(object sender, RoutedEventArgs e) {
            CurTemp = Thermal.TM_A;
            CheckBox_TempA.IsEnabled = false;
            CheckBox_TempB.IsEnabled = true;
            CheckBox_TempB.IsChecked = false;
            TextBox_TempA.Foreground = (SolidColorBrush)this.FindResource("B905D_TextBox_Select_Foreground");
            TextBox_TempB.Foreground = (SolidColorBrush)this.FindResource("B905D_TextBox_Default_Foreground");

            Device_B905D.SelectThermalForMCU(0);
        }

        private void CheckBox_TempB_Click(object sender, RoutedEventArgs e) {
            CurTemp = Thermal.TM_B;
            CheckBox_TempA.IsEnabled = true;
            CheckBox_TempB.IsEnabled = false;
            CheckBox_TempA.IsChecked = false;
            TextBox_TempA.Foreground = (SolidColorBrush)this.FindResource("B905D_TextBox_Default_Foreground");
            TextBox_TempB.Foreground = (SolidColorBrush)this.FindResource("B905D_TextBox_Select_Foreground");

            Device_B905D.SelectThermalForMCU(1);
        }

        /// <summary>
        /// Allows only digits, letters, decimal, minus, Shift, Escape, Backspace, Delete and the
        /// left and right arrows in a sensor name box. Any other key, such as Space or other
        /// punctuation, is marked handled and ignored.
        /// </summary>
        private void TextBox_Temp_PreviewKeyDown(object sender, KeyEventArgs e) {
            if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) &&
                (e.ImeProcessedKey < Key.NumPad0 || e.ImeProcessedKey > Key.NumPad9) && (e.Key < Key.A || e.Key > Key.Z) &&
                e.Key != Key.Decimal && e.Key != Key.Escape && e.Key != Key.LeftShift && e.Key != Key.RightShift && e.Key != Key.OemMinus &&
                e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right) e.Handled = true;
        }

        /// <summary>
        /// While dragging, a point moves only if it stays strictly between its neighbours in both
        /// temperature and duty. This keeps the curve rising: the first point is bounded only above
        /// and the last only below. A position that breaks the order leaves the point where it was.
        /// </summary>
        private void B905D_View_SmartFan_PreviewMouseMove(object sender, MouseEventArgs e) {
            if (FocusIndex > -1) {
                CurPoint = e.GetPosition(B905D_View_SmartFan);
                MoveT = Convert.ToByte(Math.Max(0d, CurPoint.X / 13.8));
                MoveD = Convert.ToByte(Math.Max(0d, (725 - CurPoint.Y) / 7.2));

                if (FocusIndex > -1) {
                    if (FocusIndex == 0) {
                        if (MoveT < CurFanTemp[FocusIndex + 1] && MoveD < CurFanDuty[FocusIndex + 1]) {
                            CurFanTemp[FocusIndex] = MoveT; CurFanDuty[FocusIndex] = MoveD;
                            B905D_View_SmartFan.SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                        }
                    }
                    else if (FocusIndex == (SmartFAN_Level_Count - 1)) {
                        if (MoveT > CurFanTemp[FocusIndex - 1] && MoveD > CurFanDuty[FocusIndex - 1]) {
                            CurFanTemp[FocusIndex] = MoveT; CurFanDuty[FocusIndex] = MoveD;
                            B905D_View_SmartFan.SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                        }
                    }
                    else {
                        if (MoveT > CurFanTemp[FocusIndex - 1] && MoveT < CurFanTemp[FocusIndex + 1] && MoveD > CurFanDuty[FocusIndex - 1] && MoveD < CurFanDuty[FocusIndex + 1]) {
                            CurFanTemp[FocusIndex] = MoveT; CurFanDuty[FocusIndex] = MoveD;
                            B905D_View_SmartFan.SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                        }
                    }
                }
            }
            else {
                // With no drag in progress, the move shows the tip of the first point whose hit
                // box contains the mouse, or hides the tip when there is none.
                CurPoint = e.GetPosition(B905D_View_SmartFan);
                GetBool = false;
                for (int i = 0; i < SmartFAN_Level_Count; i++) {
                    if (CurPoint.X > CurBorderPoint[i][0] && CurPoint.X < CurBorderPoint[i][2] && CurPoint.Y > CurBorderPoint[i][1] && CurPoint.Y < CurBorderPoint[i][3]) {
                        GetBool = true;
                        Show_FAN_Tip(i);
                        break;
                    }
                }
                if (GetBool == false) {
                    Show_FAN_Tip(-1);
                }
            }
        }

        /// <summary>
        /// Leaving the chart mid-drag commits the drag just as a button release would, so the point
        /// does not stay captured.
        /// </summary>
        private void B905D_View_SmartFan_MouseLeave(object sender, MouseEventArgs e) {
            Border_Tip.Visibility = Visibility.Hidden;
            if (FocusIndex > -1) {
                CalculBallPoint();
                ApplyFanControl();
            }
            FocusIndex = -1;
        }

        /// <summary>
        /// The button's Tag gives the dial angle and its Content gives the duty, so the "75" button
        /// sets CurFanSpeed to 75 and turns the dial to 45 degrees.
        /// </summary>
        private void SelectRadioButton_Click(object sender, RoutedEventArgs e) {
            ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
            Rotate.Angle = Convert.ToDouble((sender as RadioButton).Tag);
            ManualMode_Angle.RenderTransform = Rotate;

            CurFanSpeed = Convert.ToInt32((sender as RadioButton).Content);
            ApplyFanControl();
        }

        /// <summary>
        /// Sends the active mode three ways: it writes the curve to the device, sends a semicolon
        /// text command after an 8-byte header through C_Client, and reports an action string to
        /// the main window. Any mode other than 1 or 2 sends nothing.
        /// </summary>
        private void ApplyFanControl() {
            Byte[] Data = null;
            int[] DataDuty;

            switch (CurFanMode) {
                case 1:
                    StrBuffer = ""; SendDataStrBuffer = "";
                    if (SmartFAN_Level_Count > 0) {
                        for (int i = 0; i < SmartFAN_Level_Count; i++) {
                            StrBuffer = StrBuffer + CurFanTemp[i] + ";" + CurFanDuty[i] + ";";
                            SendDataStrBuffer = SendDataStrBuffer + CurFanTemp[i] + "_" + CurFanDuty[i] + "_";
                        }
                        // With the defaults and a manual duty of 100, this gives
                        // "SetSmartFAN;100;37;20;51;40;72;60;81;100;". The action string drops the
                        // trailing underscore, giving
                        // "FAN_SmartSetting_B905D_37_20_51_40_72_60_81_100".
                        Data = Encoding.UTF8.GetBytes(String.Format("SetSmartFAN;{0};{1}", CurFanSpeed, StrBuffer));
                        Array.Resize(ref DataCenter.CMD_TransferCMD, 8 + Data.Length);
                        Array.Copy(Data, 0, DataCenter.CMD_TransferCMD, 8, Data.Length);
                        Console.WriteLine(String.Format("SetSmartFAN;"));
                        Device_B905D.Set7802YSmartFanForMCU(CurFanDuty, CurFanTemp);
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_TransferCMD);
                        DataCenter._MainWindow.SendActionToSDK(String.Format("FAN_SmartSetting_B905D_{0}", SendDataStrBuffer.Substring(0, SendDataStrBuffer.Length - 1)));
                        Console.WriteLine(String.Format("SetSmartFAN;End"));
                    }
                    break;
                case 2:
                    StrBuffer = "";
                    // Manual mode writes a flat curve: the chosen duty at all four points, with
                    // the stored temperatures kept, so the fan runs at that duty whatever the
                    // temperature.
                    DataDuty = new int[] { CurFanSpeed, CurFanSpeed, CurFanSpeed, CurFanSpeed };
                    for (int i = 0; i < SmartFAN_Level_Count; i++) {
                        StrBuffer = StrBuffer + CurFanTemp[i] + ";" + CurFanDuty[i] + ";";
                    }
                    Data = Encoding.UTF8.GetBytes(String.Format("SetManualFAN;{0};{1}", CurFanSpeed, StrBuffer));
                    Console.WriteLine(String.Format("SetManualFAN;{0}", CurFanSpeed));
                    Array.Resize(ref DataCenter.CMD_TransferCMD, 8 + Data.Length);
                    Array.Copy(Data, 0, DataCenter.CMD_TransferCMD, 8, Data.Length);

                    Device_B905D.Set7802YSmartFanForMCU(DataDuty, CurFanTemp);
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_TransferCMD);
                    DataCenter._MainWindow.SendActionToSDK(String.Format("FAN_ManualSetting_B905D_{0}", CurFanSpeed));
                    break;
            }
        }

        /// <summary>
        /// Runs each second. It refreshes the readings, then places the live marker at the selected
        /// sensor's temperature and current duty. In sync mode the marker is passed -10, -10
        /// instead.
        /// </summary>
        public void Timer_Fan()
        {
            if (Device_B905D.MCUFanSpeed1 != 0) iFanRPM = (int)Device_B905D.MCUFanSpeed1;
            else if (Device_B905D.MCUFanSpeed2 != 0) iFanRPM = (int)Device_B905D.MCUFanSpeed2;
            else if (Device_B905D.MCUFanSpeed3 != 0) iFanRPM = (int)Device_B905D.MCUFanSpeed3;
            else iFanRPM = 0;
            FAN_Speed.Text = iFanRPM.ToString();

            if (Device_B905D.MCUFanDuty1 > 0) iFanDuty = Device_B905D.MCUFanDuty1;
            else if (Device_B905D.MCUFanDuty2 > 0) iFanDuty = Device_B905D.MCUFanDuty2;
            else if (Device_B905D.MCUFanDuty3 > 0) iFanDuty = Device_B905D.MCUFanDuty3;
            else iFanDuty = 0;

            iThermalA = Device_B905D.MCUTemp1;
            iThermalB = Device_B905D.MCUTemp2;
            Text_TempA.Text = iThermalA < 0 ? "N/A" : iThermalA.ToString() + " " + degree.ToString() + "C";
            Text_TempB.Text = iThermalB < 0 ? "N/A" : iThermalB.ToString() + " " + degree.ToString() + "C";

            if (bSyncMode == true) {
                B905D_View_SmartFan.SetRealBallPoint(-10, -10);
            }
            else {
                // If the selected sensor reads negative in smart mode, 100% is written at all four
                // points on every tick. The first valid reading then writes the saved curve back
                // once. Because bTempErrorReturn starts false, the first valid tick in smart mode
                // also writes the curve once.
                if (CurTemp == Thermal.TM_A) {
                    if (iThermalA < 0) {
                        bTempErrorReturn = false; iFanRPM = 100;
                        if (CurFanMode == 1) {
                            int[] Duty100 = { 100, 100, 100, 100 };
                            Device_B905D.Set7802YSmartFanForMCU(Duty100, CurFanTemp);
                        }
                    }
                    else {
                        if (CurFanMode == 1 && bTempErrorReturn == false) {
                            bTempErrorReturn = true;
                            Device_B905D.Set7802YSmartFanForMCU(CurFanDuty, CurFanTemp);
                        }
                    }
                }
                else {
                    if (iThermalB < 0) {
                        bTempErrorReturn = false; iFanRPM = 100;
                        if (CurFanMode == 1) {
                            int[] Duty100 = { 100, 100, 100, 100 };
                            Device_B905D.Set7802YSmartFanForMCU(Duty100, CurFanTemp);
                        }
                    }
                    else {
                        if (CurFanMode == 1 && bTempErrorReturn == false) {
                            bTempErrorReturn = true;
                            Device_B905D.Set7802YSmartFanForMCU(CurFanDuty, CurFanTemp);
                        }
                    }
                }
                // The marker is drawn at duty 0 when no fan reports a speed. The sensor-error
                // branch sets iFanRPM to 100 so the marker uses iFanDuty instead.
                if (iFanRPM <= 0) {
                    B905D_View_SmartFan.SetRealBallPoint(CurTemp == Thermal.TM_A ? iThermalA : iThermalB, 0);
                }
                else {
                    B905D_View_SmartFan.SetRealBallPoint(CurTemp == Thermal.TM_A ? iThermalA : iThermalB, iFanDuty);
                }
            }
            this.InvalidateVisual();
        }

        public void ThreadUpdateUI(Object sender, EventArgs e)
        {
            Timer_Fan();
        }

        /// <summary>
        /// Each click steps the dial back one index with wraparound, so the duty cycles 100, 25,
        /// 50, 75, then 100 again. It checks the matching button, uncheks the others and applies
        /// the new duty.
        /// </summary>
        private void ManualMode_Angle_Click(object sender, RoutedEventArgs e) {
            CurManualIndex--;
            if (CurManualIndex < 0) {
                CurManualIndex = 3;
            }
            ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
            Rotate.Angle = Convert.ToDouble(Array_Angle_4[CurManualIndex]);
            ManualMode_Angle.RenderTransform = Rotate;
            for (int i = 0; i < FanControlCount; i++) {
                if (i == CurManualIndex) {
                    List_SelectButton[i].IsChecked = true;
                    CurManualIndex = Array.IndexOf(Array_ManualNum, List_SelectButton[i].Content.ToString());
                }
                else {
                    List_SelectButton[i].IsChecked = false;
                }
            }
            CurFanSpeed = Convert.ToInt32(Array_ManualNum[CurManualIndex]);
            ApplyFanControl();
        }

        /// <summary>
        /// Smart mode restores the default curve and sends it. Manual mode selects the 100% button
        /// through the same path a user click takes.
        /// </summary>
        private void Button_Default_Click(object sender, RoutedEventArgs e) {
            switch (CurFanMode) {
                case 1:
                    for (int i = 0; i < SmartFAN_Level_Count; i++) {
                        CurFanTemp[i] = DefaultFanTemp[i];
                        CurFanDuty[i] = DefaultFanDuty[i];
                        B905D_View_SmartFan.SetSmartBall(i + 1, CurFanTemp[i], CurFanDuty[i]);
                    }
                    CalculBallPoint();
                    ApplyFanControl();
                    break;
                case 2:
                    GetIndex = List_SelectButton.FindIndex(x => Convert.ToInt32(x.Content) == 100);
                    if (GetIndex > -1) {
                        List_SelectButton[GetIndex].IsChecked = true;
                        SelectRadioButton_Click(List_SelectButton[GetIndex], null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes the settings as thirteen "Key = value" lines in the order that Button_Load_Click
        /// can parse: selected sensor, both names, mode, manual duty, four temperatures, then four
        /// duties.
        /// </summary>
        private void Button_Save_Click(object sender, RoutedEventArgs e) {
            Forms.SaveFileDialog sfd = new Forms.SaveFileDialog();
            sfd.OverwritePrompt = true;
            sfd.DefaultExt = "MMA";
            sfd.FileName = "*.MMA";
            sfd.Filter = "MPG MAX iHUB Config File (*.MMA)|*.*";

            if (sfd.ShowDialog() == Forms.DialogResult.OK) {
                Stream streamWriter;
                if ((streamWriter = sfd.OpenFile()) != null) {
                    StreamWriter writer = new StreamWriter(streamWriter);
                    writer.WriteLine("SelectThermal = " + Device_B905D.iSelectThermal.ToString());
                    writer.WriteLine("ThermalA = " + sThermalA);
                    writer.WriteLine("ThermalB = " + sThermalB);
                    writer.WriteLine("FanMode = " + CurFanMode.ToString());
                    writer.WriteLine("FanDuty = " + CurFanSpeed.ToString());
                    writer.WriteLine("FanT1 = " + CurFanTemp[0].ToString());
                    writer.WriteLine("FanT2 = " + CurFanTemp[1].ToString());
                    writer.WriteLine("FanT3 = " + CurFanTemp[2].ToString());
                    writer.WriteLine("FanT4 = " + CurFanTemp[3].ToString());
                    writer.WriteLine("FanD1 = " + CurFanDuty[0].ToString());
                    writer.WriteLine("FanD2 = " + CurFanDuty[1].ToString());
                    writer.WriteLine("FanD3 = " + CurFanDuty[2].ToString());
                    writer.WriteLine("FanD4 = " + CurFanDuty[3].ToString());
                    writer.Close();
                    streamWriter.Close();
                }
            }
        }

        /// <summary>
        /// Reads "Key = value" lines, matching by substring. SelectThermal is tested before
        /// ThermalA and ThermalB, and a non-numeric value makes Convert.ToInt32 throw. An
        /// out-of-range value falls back: the sensor to 0, the mode to 1, a duty that is not one of
        /// the four steps to 100, and a point outside 0 to 100 to its default.
        /// </summary>
        private void Button_Load_Click(object sender, RoutedEventArgs e) {
            Forms.OpenFileDialog ofd = new Forms.OpenFileDialog();
            ofd.DefaultExt = "MMA";
            ofd.FileName = "*.MMA";
            ofd.Filter = "MPG MAX iHUB Config File (*.MMA)|*.*";

            if (ofd.ShowDialog() == Forms.DialogResult.OK) {
                Byte[] Data;
                StreamReader reader = File.OpenText(ofd.FileName);
                String s = "";
                while ((s = reader.ReadLine()) != null) {
                    if (s.Contains("SelectThermal = ")) {
                        Device_B905D.iSelectThermal = Convert.ToInt32(s.Replace("SelectThermal = ", ""));
                        if (Device_B905D.iSelectThermal < 0 || Device_B905D.iSelectThermal > 1) Device_B905D.iSelectThermal = 0;
                        if (Device_B905D.iSelectThermal == 0) { CheckBox_TempA.IsChecked = true; CheckBox_TempA_Click(CheckBox_TempA, null); }
                        else { CheckBox_TempB.IsChecked = true; CheckBox_TempB_Click(CheckBox_TempB, null); }
                    }
                    else if (s.Contains("ThermalA = ")) {
                        sThermalA = s.Replace("ThermalA = ", "");
                        if (String.IsNullOrWhiteSpace(sThermalA)) sThermalA = "ThermalA"; TextBox_TempA.Text = sThermalA;
                        Data = Encoding.UTF8.GetBytes(sThermalA);
                        Array.Resize(ref DataCenter.CMD_ThermalA, 2 + Data.Length);
                        Array.Copy(Data, 0, DataCenter.CMD_ThermalA, 2, Data.Length);
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ThermalA);
                    }
                    else if (s.Contains("ThermalB = ")) {
                        sThermalB = s.Replace("ThermalB = ", "");
                        if (String.IsNullOrWhiteSpace(sThermalB)) sThermalB = "ThermalB"; TextBox_TempB.Text = sThermalB;
                        Data = Encoding.UTF8.GetBytes(sThermalB);
                        Array.Resize(ref DataCenter.CMD_ThermalB, 2 + Data.Length);
                        Array.Copy(Data, 0, DataCenter.CMD_ThermalB, 2, Data.Length);
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ThermalB);
                    }
                    else if (s.Contains("FanMode = ")) {
                        CurFanMode = Convert.ToInt32(s.Replace("FanMode = ", ""));
                        if (CurFanMode < 1 || CurFanMode > 2) CurFanMode = 1;
                    }
                    else if (s.Contains("FanDuty = ")) {
                        CurFanSpeed = Convert.ToInt32(s.Replace("FanDuty = ", ""));
                        if (CurFanSpeed != 100 && CurFanSpeed != 75 && CurFanSpeed != 50 && CurFanSpeed != 25) CurFanSpeed = 100;
                    }
                    else if (s.Contains("FanT1 = ")) {
                        CurFanTemp[0] = Convert.ToInt32(s.Replace("FanT1 = ", "")); if (CurFanTemp[0] < 0 || CurFanTemp[0] > 100) CurFanTemp[0] = DefaultFanTemp[0];
                    }
                    else if (s.Contains("FanT2 = ")) {
                        CurFanTemp[1] = Convert.ToInt32(s.Replace("FanT2 = ", "")); if (CurFanTemp[1] < 0 || CurFanTemp[1] > 100) CurFanTemp[1] = DefaultFanTemp[1];
                    }
                    else if (s.Contains("FanT3 = ")) {
                        CurFanTemp[2] = Convert.ToInt32(s.Replace("FanT3 = ", "")); if (CurFanTemp[2] < 0 || CurFanTemp[2] > 100) CurFanTemp[2] = DefaultFanTemp[2];
                    }
                    else if (s.Contains("FanT4 = ")) {
                        CurFanTemp[3] = Convert.ToInt32(s.Replace("FanT4 = ", "")); if (CurFanTemp[3] < 0 || CurFanTemp[3] > 100) CurFanTemp[3] = DefaultFanTemp[3];
                    }
                    else if (s.Contains("FanD1 = ")) {
                        CurFanDuty[0] = Convert.ToInt32(s.Replace("FanD1 = ", "")); if (CurFanDuty[0] < 0 || CurFanDuty[0] > 100) CurFanDuty[0] = DefaultFanDuty[0];
                    }
                    else if (s.Contains("FanD2 = ")) {
                        CurFanDuty[1] = Convert.ToInt32(s.Replace("FanD2 = ", "")); if (CurFanDuty[1] < 0 || CurFanDuty[1] > 100) CurFanDuty[1] = DefaultFanDuty[1];
                    }
                    else if (s.Contains("FanD3 = ")) {
                        CurFanDuty[2] = Convert.ToInt32(s.Replace("FanD3 = ", "")); if (CurFanDuty[2] < 0 || CurFanDuty[2] > 100) CurFanDuty[2] = DefaultFanDuty[2];
                    }
                    else if (s.Contains("FanD4 = ")) {
                        CurFanDuty[3] = Convert.ToInt32(s.Replace("FanD4 = ", "")); if (CurFanDuty[3] < 0 || CurFanDuty[3] > 100) CurFanDuty[3] = DefaultFanDuty[3];
                    }
                }
                reader.Close();
            }
            // This runs even when the dialog is cancelled. Each point is lowered to its next
            // neighbour where it exceeds it, so temperatures {60, 51, 72, 81} become {51, 51, 72,
            // 81}.
            for (int i = 0; i < 3; i++) {
                if (CurFanTemp[i] > CurFanTemp[i + 1]) CurFanTemp[i] = CurFanTemp[i + 1];
                if (CurFanDuty[i] > CurFanDuty[i + 1]) CurFanDuty[i] = CurFanDuty[i + 1];
            }
            // Applies the loaded mode. Smart redraws and sends the curve, and manual goes through
            // the button that matches CurFanSpeed. A file without a FanMode line keeps the current
            // mode.
            switch (CurFanMode) {
                case 1:
                    RadioButton_Smart_Fan.IsChecked = true;
                    RadioButton_Manual_Fan.IsChecked = false;
                    for (int i = 0; i < SmartFAN_Level_Count; i++) {
                        B905D_View_SmartFan.SetSmartBall(i + 1, CurFanTemp[i], CurFanDuty[i]);
                    }
                    CalculBallPoint();
                    ApplyFanControl();
                    break;
                case 2:
                    RadioButton_Smart_Fan.IsChecked = false;
                    RadioButton_Manual_Fan.IsChecked = true;
                    GetIndex = List_SelectButton.FindIndex(x => Convert.ToInt32(x.Content) == CurFanSpeed);
                    if (GetIndex > -1) {
                        List_SelectButton[GetIndex].IsChecked = true;
                        SelectRadioButton_Click(List_SelectButton[GetIndex], null);
                    }
                    break;
            }
        }
    }
}
