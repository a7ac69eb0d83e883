/*
 * Drives the fan panel for a device reached through Class_Hub_B905D: it shows sensor temperatures,
 * fan speed and duty, and lets the user edit either a four-point temperature-to-duty curve or pick
 * one of four fixed duties. A one-second DispatcherTimer calls Timer_Fan, which polls the hub's
 * MCU properties, plots the live point on B905D_View_SmartFan and forces full duty when the
 * selected sensor reads negative in smart mode. User edits change the shared CurFanTemp,
 * CurFanDuty, CurFanSpeed and CurFanMode fields, and ApplyFanControl pushes them to the hub, to
 * C_Client as a text command and to SendActionToSDK. UserControl_Loaded must run before the mouse
 * and mode handlers act, because it fills the curve, the hit boxes and the manual buttons they
 * index. While sync mode is on, the editing controls are disabled and the live point is parked.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using System.Text;
using System.Windows.Media.Animation;

using System.Windows.Threading;

using CS_CommonAPI;

namespace UC_Gaming_Gear
{
    public partial class UC_B905D : UserControl
    {
        /// <summary>
        /// The chart control placed into Canvas_SmartMode by the constructor; every SetSmartBall
        /// and SetRealBall call in this class targets this one instance.
        /// </summary>
        private B905D_View_SmartFan B905D_View_SmartFan = new B905D_View_SmartFan();

        /// <summary>
        /// Scratch buffer reused by every send in this class: it holds the C_Client reply in the
        /// constructor and then the UTF-8 text of each outgoing command, so its contents are only
        /// meaningful until the next send.
        /// </summary>
        private byte[] ByteBuffer;
        /// <summary>
        /// Set in the constructor when the engine data reports MBSupport 3 or 5, otherwise left
        /// false.
        /// </summary>
        public bool bSupportMB = false;

        //data
        private System.Threading.Thread Thread_Timer;
        /// <summary>
        /// Last readings from MCUTemp1 and MCUTemp2; a negative value is shown as "N/A" and, for
        /// the selected sensor, triggers the full-duty fallback in Timer_Fan.
        /// </summary>
        private int iThermalA;
        private int iThermalB;
        /// <summary>
        /// Taken from the first of the three fan speed readings above zero, or 0 if none is;
        /// Timer_Fan also sets it to 100 when the selected sensor fails, which only decides whether
        /// the live point is drawn at iFanDuty or at 0.
        /// </summary>
        private int iFanRPM;
        private int iFanDuty;
        /// <summary>
        /// 1 means smart curve and 2 means manual fixed duty; ApplyFanControl and Button_Default do
        /// nothing for any other value, and Button_Load_Click forces values outside 1–2 to 1.
        /// </summary>
        private int CurFanMode;
        private int NewFanMode;
        /// <summary>
        /// Manual duty in percent, expected to be 25, 50, 75 or 100: CurManualIndex = 4 -
        /// CurFanSpeed / 25 maps these to indices 0 to 3 of the four-element manual arrays.
        /// </summary>
        private int CurFanSpeed;
        private int NewFanSpeed;
        /// <summary>
        /// Sensor that drives the live point; ThermalInitial sets it from iSelectThermal, where 0
        /// maps to TM_A and anything else to TM_B.
        /// </summary>
        private Thermal CurTemp;

        /// <summary>
        /// Number of curve points; every curve loop, the drag limits and the tip hit test use it,
        /// and the four-element arrays below are sized for 4.
        /// </summary>
        private int SmartFAN_Level_Count = 4;
        /// <summary>
        /// CurFanDuty and CurFanTemp form the curve, point i being (CurFanTemp[i] °C, CurFanDuty[i]
        /// %); the drag rules require each point to stay between its neighbours, and these arrays
        /// are what ApplyFanControl sends and Save writes.
        /// </summary>
        private int[] CurFanDuty = new int[4];
        private int[] CurFanTemp = new int[4];
        private int[] NewFanDuty = new int[4];
        private int[] NewFanTemp = new int[4];

        /// <summary>
        /// Factory curve used when the registry has no Mode key, by Button_Default, and per point
        /// by Load for out-of-range values; point i pairs DefaultFanTemp[i] with DefaultFanDuty[i],
        /// e.g. 37 °C at 20 %.
        /// </summary>
        private int[] DefaultFanDuty = new int[] { 20, 40, 60, 100 };
        private int[] DefaultFanTemp = new int[] { 37, 51, 72, 81 };
        private char degree = (char)0x00B0;
        private string sThermalA = "ThermalA";
        private string sThermalB = "ThermalB";
        private RadioButton RadioButtonBuffer;
        /// <summary>
        /// Index shared by Array_ManualNum, Array_Angle_4, Array_Thickness_4 and List_SelectButton
        /// for the selected manual duty: 0 is 100 % and 3 is 25 %.
        /// </summary>
        private int CurManualIndex;
        private int count_Event = 0;
        /// <summary>
        /// The four manual-duty buttons built by FanModeInitial in the order of Array_ManualNum, so
        /// List_SelectButton[i] carries Content Array_ManualNum[i] and Tag Array_Angle_4[i].
        /// </summary>
        private List<RadioButton> List_SelectButton = new List<RadioButton>();
        private string[] Array_ManualNum = new string[] { "100", "75", "50", "25" };
        /// <summary>
        /// Dial rotation in degrees per manual index: 100 % gives 135, 75 % gives 45, 50 % gives
        /// 315 and 25 % gives 225.
        /// </summary>
        private string[] Array_Angle_4 = new string[] { "135", "45", "315", "225" };
        /// <summary>
        /// One RotateTransform shared by every rotation of ManualMode_Angle; each handler changes
        /// its Angle and assigns it as the RenderTransform again.
        /// </summary>
        private RotateTransform Rotate = new RotateTransform();
        /// <summary>
        /// Canvas margins for the four manual buttons, matched by index with Array_ManualNum.
        /// </summary>
        private Thickness[] Array_Thickness_4 = new Thickness[] { new Thickness(665, 690, 0, 0), new Thickness(665, 220, 0, 0), new Thickness(200, 220, 0, 0), new Thickness(200, 690, 0, 0) };
        /// <summary>
        /// Hit boxes for the curve points as [left, top, right, bottom] in chart coordinates,
        /// filled by CalculBallPoint; ten slots exist but only the first SmartFAN_Level_Count are
        /// filled and read.
        /// </summary>
        private double[][] CurBorderPoint = new double[10][];
        /// <summary>
        /// Curve index the tooltip currently describes, so Show_FAN_Tip rewrites the tip only when
        /// the hovered point changes; -1 before any tip is shown.
        /// </summary>
        private int FanTipIndex = -1;
        private int FanControlCount = 4;

        private System.Windows.Point CurPoint;
        /// <summary>
        /// Pointer position as whole degrees and duty percent; Convert.ToByte rounds to the nearest
        /// value and throws OverflowException above 255.
        /// </summary>
        private byte MoveT;
        private byte MoveD;
        /// <summary>
        /// Curve point being dragged, or -1 when none; set by a press near a point, used by mouse
        /// move, and cleared on release or leave.
        /// </summary>
        private int FocusIndex = -1;
        private string StrBuffer = "";
        private string SendDataStrBuffer = "";
        private bool GetBool;
        private int GetIndex = -1;
        /// <summary>
        /// Mirrors the SyncMode setting "On"/"Off"; while true no curve point can be grabbed, the
        /// editing controls are disabled and Timer_Fan parks the live point.
        /// </summary>
        private bool bSyncMode;
        /// <summary>
        /// Latch for the sensor-failure fallback: cleared while a negative reading forces full
        /// duty, and set once the user curve has been re-sent on recovery, so the recovery push
        /// happens once and not every tick.
        /// </summary>
        private bool bTempErrorReturn;
        private object S3_4 = new object();

        /// <summary>
        /// A DispatcherTimer ticks on the UI thread, so Timer_Fan can touch controls directly; it
        /// runs once per second from the constructor until UC_Thread_Stop.
        /// </summary>
        private DispatcherTimer DT_Timer = new DispatcherTimer();
        private Class_Hub_B905D Device_B905D;            

        /// <summary>
        /// The members start at 1, so a Thermal field still holding its default 0 equals neither
        /// until ThermalInitial assigns it.
        /// </summary>
        private enum Thermal : int
        {
            TM_A = 1,
            TM_B = 2,
        }

        /// <summary>
        /// The hub object must already exist: the constructor reads device values from it through
        /// Timer_Fan before UserControl_Loaded runs.
        /// </summary>
        public UC_B905D(Class_Hub_B905D _Class_Hub_B905D)
        {
            InitializeComponent();

            Device_B905D = _Class_Hub_B905D;

            // Get DataCenter value
            ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
            // The reply is UTF-8 JSON; a reply of one byte or less counts as no data and leaves
            // SM_CC_Engine and bSupportMB unchanged.
            if (ByteBuffer.Length > 1)
            {
                DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer));

                if (DataCenter.SM_CC_Engine.MBSupport == 3 || DataCenter.SM_CC_Engine.MBSupport == 5)
                {
                    bSupportMB = true;
                }
            }

            //Add B905D_View_SmartFan uc
            B905D_View_SmartFan.Margin = new Thickness(124, 103, 0, 0);
            // The chart is pinned to the top-left of Canvas_SmartMode at offset (124, 103) and
            // clipped so points dragged past its edge are not drawn outside it.
            B905D_View_SmartFan.HorizontalAlignment = HorizontalAlignment.Left;
            B905D_View_SmartFan.VerticalAlignment = VerticalAlignment.Top;            
            B905D_View_SmartFan.ClipToBounds = true;
            Canvas_SmartMode.Children.Add(B905D_View_SmartFan);

            //Get SyncMode and default
            if (C_Registry.IsKeyNameExist("Component\\Device\\B905D", "SyncMode"))
            {
                // Any stored value other than "On" turns sync mode off.
                bSyncMode = C_Registry.GetKeyValue(@"Component\Device\B905D", "SyncMode").Equals("On") ? true : false;
            }
            else
            {
                // Set default
                bSyncMode = true;
                // The first two bytes of CMD_SyncMode are left as they are, since Array.Resize
                // keeps existing elements, and the text is copied from offset 2; "On" gives a
                // four-byte command. CMD_ThermalA and CMD_ThermalB use the same layout.
                ByteBuffer = Encoding.UTF8.GetBytes("On");
                Array.Resize(ref DataCenter.CMD_SyncMode, 2 + ByteBuffer.Length);
                Array.Copy(ByteBuffer, 0, DataCenter.CMD_SyncMode, 2, ByteBuffer.Length);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SyncMode);
            }

            //LED Fan State / Speed / RPM
            Timer_Fan();

            // Timer Start
            DT_Timer.Interval = new TimeSpan(0, 0, 0, 1, 0);
            // Tick runs ThreadUpdateUI, which only calls Timer_Fan; the direct Timer_Fan call just
            // before fills the readouts without waiting a second.
            DT_Timer.Tick += ThreadUpdateUI;
            DT_Timer.Start();
        }

        /// <summary>
        /// Restarts polling after UC_Thread_Stop; calling Start on a running DispatcherTimer leaves
        /// it running.
        /// </summary>
        public void UC_Thread_Start()
        {
            DT_Timer.Start();
        }

        public void UC_Thread_Stop()
        {
            DT_Timer.Stop();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Closing clears the main window's pop canvas, collapses the pop grid and resets its
            // device type, then suspends the hub's monitoring and stops the poll timer so
            // Timer_Fan no longer reads the device.
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;

            Device_B905D.MonitorSuspend();

            UC_Thread_Stop();
        }

        /// <summary>
        /// Order matters: ThermalInitial sets CurTemp and the sensor readings that FanModeInitial
        /// uses for the live point, and CalculBallPoint must follow FanModeInitial because it reads
        /// the curve loaded there.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("profile Process_Timer start");

            ThermalInitial();
            FanModeInitial();
            RadioButton_Manual_Fan.Visibility = Visibility.Visible;           
            CalculBallPoint();

            // If this changes IsChecked, WPF raises Checked or Unchecked, whose handlers also call
            // SyncMode_Checking, so it can run twice; each run re-sends the sync command and, when
            // off, the fan settings.
            CheckBox_SyncMode.IsChecked = bSyncMode;
            SyncMode_Checking(bSyncMode);
        }

        /// <summary>
        /// Reads the sensor labels and the selection from the registry under Component\Device\FAN,
        /// keeping "ThermalA", "ThermalB" and the hub's current iSelectThermal when keys are
        /// missing, then tells the hub which sensor to use and shows both readings.
        /// </summary>
        private void ThermalInitial()
        {
            //Get txt default
            if (C_Registry.IsKeyNameExist("Component\\Device\\FAN", "ThermalA"))
            {
                sThermalA = C_Registry.GetKeyValue(@"Component\Device\FAN", "ThermalA");
            }

            if (C_Registry.IsKeyNameExist("Component\\Device\\FAN", "ThermalB"))
            {
                sThermalB = C_Registry.GetKeyValue(@"Component\Device\FAN", "ThermalB");
            }

            if (C_Registry.IsKeyNameExist("Component\\Device\\FAN", "SelectThermal"))
            {
                Device_B905D.iSelectThermal = C_Registry.GetKeyIntValue(@"Component\Device\FAN", "SelectThermal");
            }

            TextBox_TempA.Text = sThermalA;
            TextBox_TempB.Text = sThermalB;

            // The hub is told the stored selection on every load, even when it has not changed.
            Device_B905D.SelectThermalForMCU(Device_B905D.iSelectThermal);
            CurTemp = Device_B905D.iSelectThermal == 0 ? Thermal.TM_A : Thermal.TM_B;

            //Thermal Type
            if (CurTemp == Thermal.TM_A)
            {
                CheckBox_TempA.IsChecked = true;
                CheckBox_TempB.IsChecked = false;
                // The checked box is disabled so a click cannot clear it; only the other box can
                // change the selection.
                CheckBox_TempA.IsEnabled = false;
                CheckBox_TempB.IsEnabled = true;
                TextBox_TempA.Foreground = (SolidColorBrush)FindResource("B905D_TextBox_Select_Foreground");
                TextBox_TempB.Foreground = (SolidColorBrush)FindResource("B905D_TextBox_Default_Foreground");
            }
            else
            {
                CheckBox_TempA.IsChecked = false;
                CheckBox_TempB.IsChecked = true;
                CheckBox_TempA.IsEnabled = true;
                CheckBox_TempB.IsEnabled = false;
                TextBox_TempA.Foreground = (SolidColorBrush)FindResource("B905D_TextBox_Default_Foreground");
                TextBox_TempB.Foreground = (SolidColorBrush)FindResource("B905D_TextBox_Select_Foreground");
            }

            //Temp Value
            iThermalA = Device_B905D.MCUTemp1;
            iThermalB = Device_B905D.MCUTemp2;
            // Negative readings show "N/A"; otherwise a reading of 45 shows as "45 °C".
            Text_TempA.Text = iThermalA < 0 ? "N/A" : iThermalA.ToString() + " " + degree.ToString() + "C";
            Text_TempB.Text = iThermalB < 0 ? "N/A" : iThermalB.ToString() + " " + degree.ToString() + "C";
        }

        /// <summary>
        /// Builds the smart curve and the manual dial from the registry or the defaults, then
        /// checks the mode button, which lets RadioButton_Checked show the matching canvas.
        /// </summary>
        private void FanModeInitial()
        {
            //RadioButton initial
            RadioButton_Smart_Fan.IsChecked = false;
            RadioButton_Manual_Fan.IsChecked = false;

            //現在溫度圖表起始位置
            if (Device_B905D.MCUFanSpeed1 > 0)
            {
                // Same first-positive rule as Timer_Fan: fan 1, then fan 2, then fan 3, else 0.
                iFanRPM = (int)Device_B905D.MCUFanSpeed1;
            }
            else if (Device_B905D.MCUFanSpeed2 > 0)
            {
                iFanRPM = (int)Device_B905D.MCUFanSpeed2;
            }
            else if (Device_B905D.MCUFanSpeed3 > 0)
            {
                iFanRPM = (int)Device_B905D.MCUFanSpeed3;
            }
            else
            { iFanRPM = 0; }

            FAN_Speed.Text = iFanRPM.ToString();

            if (Device_B905D.MCUFanDuty1 > 0)
            {
                iFanDuty = Device_B905D.MCUFanDuty1;
            }
            else if (Device_B905D.MCUFanDuty2 > 0)
            {
                iFanDuty = Device_B905D.MCUFanDuty2;
            }
            else if (Device_B905D.MCUFanDuty3 > 0)
            {
                iFanDuty = Device_B905D.MCUFanDuty3;
            }
            else
            { iFanDuty = 0; }

            // The live point is placed before the curve is loaded, from the selected sensor's
            // reading and the duty found above.
            B905D_View_SmartFan.SetRealBallStartPoint(CurTemp == Thermal.TM_A ? iThermalA : iThermalB, iFanDuty);

            // The Mode key alone gates reading Level_1_D through Level_4_T; the level keys are not
            // checked one by one.
            if (C_Registry.IsKeyNameExist("Component\\Device\\FAN", "Mode"))
            {
                for (int i = 0; i < SmartFAN_Level_Count; i++)
                {
                    CurFanDuty[i] = C_Registry.GetKeyIntValue(@"Component\Device\FAN", string.Format("Level_{0}_D", i + 1));
                    CurFanTemp[i] = C_Registry.GetKeyIntValue(@"Component\Device\FAN", string.Format("Level_{0}_T", i + 1));
                }
                CurFanMode = C_Registry.GetKeyIntValue(@"Component\Device\FAN", "Mode");
            }
            else
            {
                CurFanDuty.Initialize();
                DefaultFanDuty.CopyTo(CurFanDuty, 0);
                CurFanTemp.Initialize();
                DefaultFanTemp.CopyTo(CurFanTemp, 0);
                // Defaults start in smart mode.
                CurFanMode = 1;
            }

            for (int i = 0; i < SmartFAN_Level_Count; i++)
            {
                B905D_View_SmartFan.SetSmartBall(i + 1, CurFanTemp[i], CurFanDuty[i]);
            }

            // The list and canvas are cleared first, so a second Loaded does not add another four
            // buttons beside the old ones.
            List_SelectButton.Clear();
            Canvas_ManualMode_Control.Children.Clear();
            ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);

            //Get FAN 4 settings
            if (C_Registry.IsKeyNameExist("Component\\Device\\FAN", "Duty"))
            {
                CurFanSpeed = C_Registry.GetKeyIntValue(@"Component\Device\FAN", "Duty");
            }
            else
            {
                // With no stored duty, manual mode starts at 100 %.
                CurFanSpeed = 100;
            }

            // Example: 75 gives 4 - 3 = 1, so the dial angle is Array_Angle_4[1] = 45; 100 gives
            // index 0 and 25 gives index 3.
            CurManualIndex = 4 - CurFanSpeed / 25;
            FanControlCount = 4;
            Rotate.Angle = Convert.ToDouble(Array_Angle_4[CurManualIndex]);
            ManualMode_Angle.RenderTransform = Rotate;
            for (int i = 0; i < FanControlCount; ++i)
            {
                RadioButtonBuffer = new RadioButton();
                RadioButtonBuffer.Style = TryFindResource("B905D_Style_RadioButton_FanControl") as Style;
                RadioButtonBuffer.Content = Array_ManualNum[i];
                // FanControlCount is set to 4 just above, so this branch runs on every pass,
                // setting the fan image again each time.
                if (FanControlCount == 4)
                {
                    RadioButtonBuffer.Margin = Array_Thickness_4[i];
                    RadioButtonBuffer.Tag = Array_Angle_4[i];
                    ImageGameBoost_CPUFan.Source = TryFindResource("B905D_PNG_GameBoost_CPUFan") as ImageSource;
                }
                // Each button's Click runs SelectRadioButton_Click, which reads the dial angle
                // from Tag and the duty from Content.
                RadioButtonBuffer.Click += new RoutedEventHandler(SelectRadioButton_Click);

                List_SelectButton.Add(RadioButtonBuffer);
                Canvas_ManualMode_Control.Children.Add(List_SelectButton[i]);
            }

            //Fan Mode 
            switch (CurFanMode)
            {
                case 1:
                    RadioButton_Smart_Fan.IsChecked = true;
                    break;
                case 2:
                    RadioButton_Manual_Fan.IsChecked = true;
                    break;
            }

            //smart mode event
            B905D_View_SmartFan.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(B905D_View_SmartFan_PreviewMouseLeftButtonDown);
            B905D_View_SmartFan.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(B905D_View_SmartFan_PreviewMouseLeftButtonUp);
            B905D_View_SmartFan.PreviewMouseMove += new MouseEventHandler(B905D_View_SmartFan_PreviewMouseMove);
            B905D_View_SmartFan.MouseLeave += new MouseEventHandler(B905D_View_SmartFan_MouseLeave);

            // Counts the runs of FanModeInitial.
            count_Event++;
        }

        #region Temp value edit caret
        /// <summary>
        /// Scratch values for ChangeCaretPos, overwritten on every selection change.
        /// </summary>
        private Rect Rect_Caret;
        private Point Point_Caret;
        // 畫面更新時會觸發此Event，拿來即時調整游標位置。
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The custom Border_Caret is repositioned on every selection change, so it follows
            // typing, arrow keys and clicks.
            ChangeCaretPos(sender as TextBox);
        }

        // 改變游標位置
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // Caret的位置 (相對於TextBox)
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            //當游標無消失時
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                // Caret的位置且有Focus，要顯示Caret (因為Caret有消失的時候)。
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    // The infinity check above skips positioning when no caret rectangle is
                    // available; otherwise a focused box shows the caret again if LostFocus had
                    // hidden it.
                    Border_Caret.Visibility = Visibility.Visible;
                }

                // 取得TextBox的座標 (相對於mainwindow)
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._B905D.Canvas_PopContent);

                // 設定Caret坐標與高度。
                Border_Caret.Height = Rect_Caret.Height - 8;    // 微調10 => 8
                // The border is placed in Canvas_PopContent coordinates by adding the text box
                // origin to the caret offset, 8 px shorter than the caret and 4 px lower. Example:
                // box at (100, 50) and caret rect at (20, 0) with height 30 give height 22 and
                // margin (120, 54).
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0); // 微調4
            }           
        }

        /// <summary>
        /// True between GotFocus and LostFocus; ChangeCaretPos only shows the caret again while it
        /// is set.
        /// </summary>
        private bool GetTextBoxFocus = false;
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e) { GetTextBoxFocus = true; }

        /// <summary>
        /// On leaving a label box, non-blank text becomes the new label and is sent to C_Client in
        /// CMD_ThermalA or CMD_ThermalB after the two leading bytes; blank text restores the
        /// default label and sends nothing. The caret is hidden either way.
        /// </summary>
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // The sender's Name picks which label is edited; a sender with any other name only
            // hides the caret.
            if ((sender as TextBox).Name.Equals("TextBox_TempA"))
            {
                string TextBuffer = ((TextBox)sender).Text;
                if (!String.IsNullOrWhiteSpace(TextBuffer))
                {
                    sThermalA = TextBuffer;
                    ByteBuffer = Encoding.UTF8.GetBytes(sThermalA);
                    Array.Resize(ref DataCenter.CMD_ThermalA, 2 + ByteBuffer.Length);
                    Array.Copy(ByteBuffer, 0, DataCenter.CMD_ThermalA, 2, ByteBuffer.Length);
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ThermalA);
                }
                else
                {
                    sThermalA = "ThermalA";
                    ((TextBox)sender).Text = sThermalA;
                }
            }
            if ((sender as TextBox).Name.Equals("TextBox_TempB"))
            {
                string TextBuffer = ((TextBox)sender).Text;
                if (!String.IsNullOrWhiteSpace(TextBuffer))
                {
                    sThermalB = TextBuffer;
                    ByteBuffer = Encoding.UTF8.GetBytes(sThermalB);
                    Array.Resize(ref DataCenter.CMD_ThermalB, 2 + ByteBuffer.Length);
                    Array.Copy(ByteBuffer, 0, DataCenter.CMD_ThermalB, 2, ByteBuffer.Length);
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ThermalB);
                }
                else
                {
                    sThermalB = "ThermalB";
                    ((TextBox)sender).Text = sThermalB;
                }
            }
            Border_Caret.Visibility = Visibility.Hidden;
        }
        #endregion

        /// <summary>
        /// Both mode buttons are cleared, so the next FanModeInitial sets one from false to true
        /// and RadioButton_Checked runs again.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            RadioButton_Smart_Fan.IsChecked = false;
            RadioButton_Manual_Fan.IsChecked = false;
        }

        /// <summary>
        /// Shared Checked handler for the two mode buttons: Tag "Smart" shows the curve canvas, any
        /// other non-null Tag shows the manual dial, and a null Tag returns at once.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if ((sender as RadioButton).Tag == null)
                return;

            if ((sender as RadioButton).Tag.Equals("Smart"))
            {
                Canvas_SmartMode.Visibility = Visibility.Visible;
                Canvas_ManualMode.Visibility = Visibility.Collapsed;

                //現在溫度圖表起始位置
                B905D_View_SmartFan.SetRealBallStartPoint(CurTemp == Thermal.TM_A ? iThermalA : iThermalB, iFanDuty);
                // The live point and all curve points are redrawn each time smart mode is shown.
                for (int i = 0; i < SmartFAN_Level_Count; i++)
                {
                    B905D_View_SmartFan.SetSmartBall(i + 1, CurFanTemp[i], CurFanDuty[i]);
                }
            }
            else
            {
                // All manual buttons are cleared first, then only the one matching CurFanSpeed is
                // checked and the dial rotated to its angle; List_SelectButton must already be
                // filled.
                for (int i = 0; i < FanControlCount; ++i)
                {
                    List_SelectButton[i].IsChecked = false;
                }
                Canvas_SmartMode.Visibility = Visibility.Collapsed;
                Canvas_ManualMode.Visibility = Visibility.Visible;

                CurManualIndex = 4 - CurFanSpeed / 25;
                List_SelectButton[CurManualIndex].IsChecked = true;
                ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                Rotate.Angle = Convert.ToDouble(Array_Angle_4[CurManualIndex]);
                ManualMode_Angle.RenderTransform = Rotate;
            }
        }

        /// <summary>
        /// Only a change of mode is applied: clicking the mode that is already active does nothing,
        /// so the device is not written again.
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as RadioButton).Tag.Equals("Smart"))
            {
                if (CurFanMode == 2)
                {
                    CurFanMode = 1;
                    ApplyFanControl();
                    return;
                }
            }
            else
            {
                if (CurFanMode == 1)
                {
                    CurFanMode = 2;
                    ApplyFanControl();
                    return;
                }
            }
        }

        /// <summary>
        /// Builds a 66-unit square hit box around each curve point, with 13.8 units per degree on X
        /// and 7.2 per duty percent down from the top on Y. Example: 37 °C at 20 % gives left 37 ×
        /// 13.8 − 33 = 477.6, top 80 × 7.2 − 33 = 543, right 543.6, bottom 609. It must run again
        /// whenever the curve changes, or tips use old positions.
        /// </summary>
        private void CalculBallPoint()
        {
            double[] Buffer;
            for (int i = 0; i < SmartFAN_Level_Count; i++)
            {
                Buffer = new double[4];
                Buffer[0] = CurFanTemp[i] * 13.8 - 33;
                Buffer[1] = (100 - CurFanDuty[i]) * 7.2 - 33;
                Buffer[2] = Buffer[0] + 66;
                Buffer[3] = Buffer[1] + 66;
                CurBorderPoint[i] = Buffer;
            }
        }

        /// <summary>
        /// -1 hides the tip; a valid index shows duty, °C and °F for that point beside its hit box,
        /// rewritten only when the tip was hidden or the point changed.
        /// </summary>
        private void Show_FAN_Tip(int FanIndex)
        {
            if (FanIndex == -1)
            {
                if (Border_Tip.Visibility != Visibility.Hidden)
                {
                    Border_Tip.Visibility = Visibility.Hidden;
                    return;
                }
            }
            else
            {
                if (Border_Tip.Visibility != Visibility.Visible || FanIndex != FanTipIndex)
                {
                    FanTipIndex = FanIndex;
                    Border_Tip.Visibility = Visibility.Visible;
                    // °F is °C × 9/5 rounded, plus 32: for 37 °C, 333 / 5 = 66.6 rounds to 67 and
                    // gives 99, so the default first point reads "20% 37°C/99°F".
                    Label_FAN_Tip.Text = String.Format("{0}% {1}°C/{2}°F", CurFanDuty[FanIndex], CurFanTemp[FanIndex], (Convert.ToInt32(CurFanTemp[FanIndex] * 9 / 5d) + 32d));
                    // The tip is set from the hit box's bottom-right corner: right 543.6 and
                    // bottom 609 give a margin of (930 + 543.6 + 110, 334 + 609 + 90) = (1583.6,
                    // 1033).
                    Border_Tip.Margin = new Thickness(930 + CurBorderPoint[FanIndex][2] + 110, 334 + CurBorderPoint[FanIndex][3] + 90, 0, 0);
                }
            }
        }

        /// <summary>
        /// A press only picks a point to drag and hides the tip; nothing is applied until release
        /// or leave.
        /// </summary>
        private void B905D_View_SmartFan_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border_Tip.Visibility = Visibility.Hidden;

            CurPoint = e.GetPosition(B905D_View_SmartFan);
            // Inverts the chart scale from the hit boxes: X / 13.8 gives degrees and (725 - Y) /
            // 7.2 gives duty percent. Example: X 690 and Y 293 give 50°C and 60%. A point left
            // of the chart or below Y 725 is taken as 0.
            MoveT = Convert.ToByte(Math.Max(0d, CurPoint.X / 13.8));
            MoveD = Convert.ToByte(Math.Max(0d, (725 - CurPoint.Y) / 7.2));

            // FocusIndex is reset on every press, so a press away from all points starts no drag;
            // in sync mode the search is skipped and no point can be grabbed.
            FocusIndex = -1;
            if (!bSyncMode)
            {
                for (int i = 0; i < SmartFAN_Level_Count; i++)
                {
                    // A point is grabbed when the pointer is less than 3 from both its degree and
                    // its duty, the lowest index winning on overlap. Example: MoveT 50 and MoveD
                    // 41 grab the point at 51 °C, 40 %.
                    if (Math.Abs(CurFanTemp[i] - MoveT) < 3 && Math.Abs(CurFanDuty[i] - MoveD) < 3)
                    {
                        FocusIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Releasing after a drag rebuilds the hit boxes for the moved point and sends the new
        /// curve; a press that grabbed nothing sends nothing.
        /// </summary>
        private void B905D_View_SmartFan_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (FocusIndex > -1)
            {
                CalculBallPoint();
                ApplyFanControl();
            }
            FocusIndex = -1;
        }

        /// <summary>
        /// Applies sync mode on or off: disables or enables each editing control, writes "On" or
        /// "Off" into CMD_SyncMode after its two leading bytes, sends it through C_Client and
        /// reports the change through SendActionToSDK.
        /// </summary>
        private void SyncMode_Checking(bool bmode)
        {
            if (bmode)
            {
                Border_Gray.Visibility = Visibility.Visible;
                CheckBox_TempA.Visibility = Visibility.Collapsed;
                CheckBox_TempB.Visibility = Visibility.Collapsed;
                TextBox_TempA.IsEnabled = false;
                TextBox_TempB.IsEnabled = false;
                Button_TempA.IsEnabled = false;
                Button_TempB.IsEnabled = false;
                RadioButton_Smart_Fan.IsEnabled = false;
                RadioButton_Manual_Fan.IsEnabled = false;
                Button_Default.IsEnabled = false;
                Button_Save.IsEnabled = false;
                Button_Load.IsEnabled = false;

                TextBox_TempA.Foreground = (SolidColorBrush)FindResource("B905D_Gray");
                TextBox_TempB.Foreground = (SolidColorBrush)FindResource("B905D_Gray");

                bSyncMode = true;
                ByteBuffer = Encoding.UTF8.GetBytes("On");
                Array.Resize(ref DataCenter.CMD_SyncMode, 2 + ByteBuffer.Length);
                Array.Copy(ByteBuffer, 0, DataCenter.CMD_SyncMode, 2, ByteBuffer.Length);
                // This send happens on each call with true, also when sync mode was already on.
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SyncMode);

                DataCenter._MainWindow.SendActionToSDK("FAN_SyncMode_On_B905D");
            }
            else
            {
                Border_Gray.Visibility = Visibility.Collapsed;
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
                if (CurTemp == Thermal.TM_A)
                {
                    TextBox_TempA.Foreground = (SolidColorBrush)FindResource("B905D_TextBox_Select_Foreground");
                    TextBox_TempB.Foreground = (SolidColorBrush)FindResource("B905D_TextBox_Default_Foreground");
                }
                else
                {
                    TextBox_TempA.Foreground = (SolidColorBrush)FindResource("B905D_TextBox_Default_Foreground");
                    TextBox_TempB.Foreground = (SolidColorBrush)FindResource("B905D_TextBox_Select_Foreground");
                }

                bSyncMode = false;
                // Before "Off" is sent, the current curve or manual duty is pushed to the hub and
                // reported.
                ApplyFanControl();

                ByteBuffer = Encoding.UTF8.GetBytes("Off");
                Array.Resize(ref DataCenter.CMD_SyncMode, 2 + ByteBuffer.Length);
                Array.Copy(ByteBuffer, 0, DataCenter.CMD_SyncMode, 2, ByteBuffer.Length);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SyncMode);

                DataCenter._MainWindow.SendActionToSDK("FAN_SyncMode_Off_B905D");
            }
        }

        /// <summary>
        /// Both handlers also run when code sets CheckBox_SyncMode.IsChecked, as UserControl_Loaded
        /// does.
        /// </summary>
        private void CheckBox_SyncMode_Checked(object sender, RoutedEventArgs e)
        {
            SyncMode_Checking(true);
        }

        private void CheckBox_SyncMode_Unchecked(object sender, RoutedEventArgs e)
        {
            SyncMode_Checking(false);
        }

        /// <summary>
        /// Selects sensor A: the B box is cleared and enabled and the A box disabled, then the hub
        /// is switched with index 0 (sensor B uses 1). The new CurTemp takes effect on the next
        /// Timer_Fan tick.
        /// </summary>
        private void CheckBox_TempA_Click(object sender, RoutedEventArgs e)
        {
            CurTemp = Thermal.TM_A;
            CheckBox_TempA.IsEnabled = false;
            CheckBox_TempB.IsEnabled = true;
            CheckBox_TempB.IsChecked = false;
            TextBox_TempA.Foreground = (SolidColorBrush)FindResource("B905D_TextBox_Select_Foreground");
            TextBox_TempB.Foreground = (SolidColorBrush)FindResource("B905D_TextBox_Default_Foreground");

            Device_B905D.SelectThermalForMCU(0);
        }

        private void CheckBox_TempB_Click(object sender, RoutedEventArgs e)
        {
            CurTemp = Thermal.TM_B;
            CheckBox_TempA.IsEnabled = true;
            CheckBox_TempB.IsEnabled = false;
            CheckBox_TempA.IsChecked = false;
            TextBox_TempA.Foreground = (SolidColorBrush)FindResource("B905D_TextBox_Default_Foreground");
            TextBox_TempB.Foreground = (SolidColorBrush)FindResource("B905D_TextBox_Select_Foreground");

            Device_B905D.SelectThermalForMCU(1);
        }

        //取消KeyDown不需要的Event
        private void TextBox_Temp_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Allowed keys for the label boxes: digits, numpad digits, letters, decimal point,
            // minus, Shift, Escape, Backspace, Delete and the left and right arrows; any other
            // key, such as Space or Enter, is marked handled and never reaches the TextBox.
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) ||
                (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) ||
                (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9) ||
                (e.Key >= Key.A && e.Key <= Key.Z) ||
                e.Key == Key.Decimal || e.Key == Key.Escape || e.Key == Key.LeftShift || e.Key == Key.RightShift || e.Key == Key.OemMinus ||
                e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right)
            { }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Two roles: while a point is grabbed the pointer moves it; otherwise the pointer is
        /// hit-tested against CurBorderPoint to show or hide the tooltip.
        /// </summary>
        private void B905D_View_SmartFan_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (FocusIndex > -1)
            {
                //temp quick do for gui
                CurPoint = e.GetPosition(B905D_View_SmartFan);
                // Same pointer-to-value mapping as in the press handler.
                MoveT = Convert.ToByte(Math.Max(0d, CurPoint.X / 13.8));
                MoveD = Convert.ToByte(Math.Max(0d, (725 - CurPoint.Y) / 7.2));

                if (FocusIndex > -1)
                {
                    // A move is kept only if the point stays strictly between its neighbours in
                    // both temperature and duty; the first point is bounded only above and the
                    // last only below, and a rejected move leaves the point where it was. Example
                    // on the default curve: dragging point 2 to 60 °C, 50 % passes 37 < 60 < 72
                    // and 20 < 50 < 60.
                    if (FocusIndex == 0)
                    {
                        if (MoveT < CurFanTemp[FocusIndex + 1] && MoveD < CurFanDuty[FocusIndex + 1])
                        {
                            CurFanTemp[FocusIndex] = MoveT;
                            CurFanDuty[FocusIndex] = MoveD;
                            B905D_View_SmartFan.SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                        }
                    }
                    else if (FocusIndex == SmartFAN_Level_Count - 1)
                    {
                        if (MoveT > CurFanTemp[FocusIndex - 1] && MoveD > CurFanDuty[FocusIndex - 1])
                        {
                            CurFanTemp[FocusIndex] = MoveT;
                            CurFanDuty[FocusIndex] = MoveD;
                            B905D_View_SmartFan.SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                        }
                    }
                    else
                    {
                        if (MoveT > CurFanTemp[FocusIndex - 1] && MoveT < CurFanTemp[FocusIndex + 1] &&
                            MoveD > CurFanDuty[FocusIndex - 1] && MoveD < CurFanDuty[FocusIndex + 1])
                        {
                            CurFanTemp[FocusIndex] = MoveT;
                            CurFanDuty[FocusIndex] = MoveD;
                            B905D_View_SmartFan.SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                        }
                    }
                }
            }
            else
            {
                // The hit boxes reflect the curve as of the last CalculBallPoint; the first box
                // containing the pointer shows its tip, and if none does the tip is hidden.
                CurPoint = e.GetPosition(B905D_View_SmartFan);
                GetBool = false;
                for (int i = 0; i < SmartFAN_Level_Count; i++)
                {
                    if (CurPoint.X > CurBorderPoint[i][0] && CurPoint.X < CurBorderPoint[i][2] &&
                        CurPoint.Y > CurBorderPoint[i][1] && CurPoint.Y < CurBorderPoint[i][3])
                    {
                        GetBool = true;
                        Show_FAN_Tip(i);
                        break;
                    }
                }
                if (!GetBool)
                {
                    Show_FAN_Tip(-1);
                }
            }
        }

        /// <summary>
        /// Leaving the chart ends any drag just as a release does, applying the moved curve, so a
        /// drag cannot continue outside the chart.
        /// </summary>
        private void B905D_View_SmartFan_MouseLeave(object sender, MouseEventArgs e)
        {
            Border_Tip.Visibility = Visibility.Hidden;
            if (FocusIndex > -1)
            {
                CalculBallPoint();
                ApplyFanControl();
            }
            FocusIndex = -1;
        }

        /// <summary>
        /// Used by the four manual buttons and called directly by Button_Default and Load with null
        /// event args, since only sender is read. Tag gives the dial angle and Content the duty:
        /// the "50" button turns the dial to 315 and sets CurFanSpeed to 50 before sending.
        /// CurManualIndex is not changed here.
        /// </summary>
        private void SelectRadioButton_Click(object sender, RoutedEventArgs e)
        {
            ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
            Rotate.Angle = Convert.ToDouble((sender as RadioButton).Tag);
            ManualMode_Angle.RenderTransform = Rotate;

            CurFanSpeed = Convert.ToInt32((sender as RadioButton).Content);
            ApplyFanControl();
        }

        /// <summary>
        /// Sends the current mode's settings three ways: Set7802YSmartFanForMCU on the hub, a text
        /// command in CMD_TransferCMD through C_Client, and an action string through
        /// SendActionToSDK. A CurFanMode other than 1 or 2 sends nothing.
        /// </summary>
        private void ApplyFanControl()
        {
            switch (CurFanMode)
            {
                case 1:
                    //Smart
                    StrBuffer = ""; 
                    SendDataStrBuffer = "";
                    if (SmartFAN_Level_Count > 0)
                    {
                        for (int i = 0; i < SmartFAN_Level_Count; i++)
                        {
                            // StrBuffer uses ';' and SendDataStrBuffer '_'. With the default curve
                            // and CurFanSpeed 100 the command is
                            // "SetSmartFAN;100;37;20;51;40;72;60;81;100;" and the action is
                            // "FAN_SmartSetting_B905D_37_20_51_40_72_60_81_100", the Substring
                            // dropping the trailing '_'.
                            StrBuffer += CurFanTemp[i].ToString() + ";" + CurFanDuty[i].ToString() + ";";
                            SendDataStrBuffer += CurFanTemp[i].ToString() + "_" + CurFanDuty[i].ToString() + "_";
                        }
                        ByteBuffer = Encoding.UTF8.GetBytes(
                            string.Format("SetSmartFAN;{0};{1}", CurFanSpeed, StrBuffer));
                        // The text starts at offset 8; Array.Resize keeps the first eight bytes
                        // CMD_TransferCMD already holds, so only the part after them is replaced.
                        Array.Resize(ref DataCenter.CMD_TransferCMD, 8 + ByteBuffer.Length);
                        Array.Copy(ByteBuffer, 0, DataCenter.CMD_TransferCMD, 8, ByteBuffer.Length);
                        Console.WriteLine(string.Format("SetSmartFAN;"));
                        Device_B905D.Set7802YSmartFanForMCU(CurFanDuty, CurFanTemp);
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_TransferCMD);
                        DataCenter._MainWindow.SendActionToSDK(String.Format("FAN_SmartSetting_B905D_{0}", SendDataStrBuffer.Substring(0, SendDataStrBuffer.Length - 1)));
                        Console.WriteLine(string.Format("SetSmartFAN;End"));
                    }
                    break;
                case 2:
                    StrBuffer = "";
                    // Manual mode hands the hub a flat curve: all four duties equal CurFanSpeed
                    // over the current temperatures, e.g. 50 gives {50, 50, 50, 50}. The text
                    // command still lists the smart curve after the duty.
                    int[] ManualMode_4 = new int[] { CurFanSpeed, CurFanSpeed, CurFanSpeed, CurFanSpeed };
                    for (int i = 0; i < SmartFAN_Level_Count; i++)
                    {
                        StrBuffer += CurFanTemp[i].ToString() + ";" + CurFanDuty[i].ToString() + ";";
                    }
                    ByteBuffer = Encoding.UTF8.GetBytes(
                        string.Format("SetManualFAN;{0};{1}", CurFanSpeed, StrBuffer));
                    Console.WriteLine(string.Format("SetManualFAN;{0}", CurFanSpeed));
                    Array.Resize(ref DataCenter.CMD_TransferCMD, 8 + ByteBuffer.Length);
                    Array.Copy(ByteBuffer, 0, DataCenter.CMD_TransferCMD, 8, ByteBuffer.Length);
                    Device_B905D.Set7802YSmartFanForMCU(ManualMode_4, CurFanTemp);
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_TransferCMD);
                    DataCenter._MainWindow.SendActionToSDK(String.Format("FAN_ManualSetting_B905D_{0}", CurFanSpeed));
                    break;
            }
        }

        /// <summary>
        /// Polls the hub once per tick: refreshes RPM, duty and both temperatures, handles a
        /// failing selected sensor, and moves the live point. It runs on the UI thread through
        /// DT_Timer and once from the constructor.
        /// </summary>
        public void Timer_Fan()
        {
            //RPM
            if (Device_B905D.MCUFanSpeed1 > 0)
            {
                iFanRPM = (int)Device_B905D.MCUFanSpeed1;
            }
            else if (Device_B905D.MCUFanSpeed2 > 0)
            {
                iFanRPM = (int)Device_B905D.MCUFanSpeed2;
            }
            else if (Device_B905D.MCUFanSpeed3 > 0)
            {
                iFanRPM = (int)Device_B905D.MCUFanSpeed3;
            }
            else
            { iFanRPM = 0; }
            FAN_Speed.Text = iFanRPM.ToString();
            //Duty
            if (Device_B905D.MCUFanDuty1 > 0)
            {
                iFanDuty = Device_B905D.MCUFanDuty1;
            }
            else if (Device_B905D.MCUFanDuty2 > 0)
            {
                iFanDuty = Device_B905D.MCUFanDuty2;
            }
            else if (Device_B905D.MCUFanDuty3 > 0)
            {
                iFanDuty = Device_B905D.MCUFanDuty3;
            }
            else
            { iFanDuty = 0; }
            //Temp
            iThermalA = Device_B905D.MCUTemp1;
            iThermalB = Device_B905D.MCUTemp2;
            Text_TempA.Text = iThermalA < 0 ? "N/A" : iThermalA.ToString() + " " + degree.ToString() + "C";
            Text_TempB.Text = iThermalB < 0 ? "N/A" : iThermalB.ToString() + " " + degree.ToString() + "C";
            //Temp Pointer
            if (bSyncMode)
            {
                // In sync mode the live point is set to (-10, -10) and the sensor fallback below
                // is skipped.
                B905D_View_SmartFan.SetRealBallPoint(-10, -10);
            }
            else
            {
                // When this runs from the constructor, CurTemp still holds 0, which is not TM_A,
                // so the TM_B branch handles that first call.
                if (CurTemp == Thermal.TM_A)
                {
                    // A negative reading from the selected sensor counts as failure: in smart mode
                    // each tick sends the hub a curve with all four duties at 100 and clears
                    // bTempErrorReturn; manual mode gets no override.
                    if (iThermalA < 0)
                    {
                        bTempErrorReturn = false;
                        iFanRPM = 100;
                        if (CurFanMode == 1)
                        {
                            int[] NewFanDuty = new int[] { 100, 100, 100, 100 };
                            Device_B905D.Set7802YSmartFanForMCU(NewFanDuty, CurFanTemp);
                        }
                    }
                    else
                    {
                        // Recovery: the first valid reading in smart mode while the latch is clear
                        // re-sends the user curve once. The latch starts false, so this also
                        // pushes the curve on the first valid tick after start-up.
                        if (CurFanMode == 1 && !bTempErrorReturn)
                        {
                            bTempErrorReturn = true;
                            Device_B905D.Set7802YSmartFanForMCU(CurFanDuty, CurFanTemp);
                        }
                    }
                }
                else
                {
                    if (iThermalB < 0)
                    {
                        bTempErrorReturn = false;
                        iFanRPM = 100;
                        if (CurFanMode == 1)
                        {
                            int[] NewFanDuty = new int[] { 100, 100, 100, 100 };
                            Device_B905D.Set7802YSmartFanForMCU(NewFanDuty, CurFanTemp);
                        }
                    }
                    else
                    {
                        if (CurFanMode == 1 && !bTempErrorReturn)
                        {
                            bTempErrorReturn = true;
                            Device_B905D.Set7802YSmartFanForMCU(CurFanDuty, CurFanTemp);
                        }
                    }
                }

                // The live point sits at duty 0 when the fan reports no RPM and at the measured
                // duty otherwise; a failed sensor sets iFanRPM to 100, so its point uses iFanDuty.
                if (iFanRPM <= 0)
                {
                    B905D_View_SmartFan.SetRealBallPoint(CurTemp == Thermal.TM_A ? iThermalA : iThermalB, 0);
                }
                else
                {
                    B905D_View_SmartFan.SetRealBallPoint(CurTemp == Thermal.TM_A ? iThermalA : iThermalB, iFanDuty);
                }
            }

            // Requests a new render pass for the control after the readouts change.
            this.InvalidateVisual();
        }

        /// <summary>
        /// Tick handler for DT_Timer; sender and args are ignored.
        /// </summary>
        public void ThreadUpdateUI(object sender, EventArgs e)
        {
            Timer_Fan();
        }

        /// <summary>
        /// Steps the dial to the next higher duty, wrapping from 100 % back to 25 %: index 1 (75)
        /// becomes 0 (100) at 135 degrees, and index 0 becomes 3 (25) at 225. The matching button
        /// is checked, the others cleared, and the new duty applied.
        /// </summary>
        private void ManualMode_Angle_Click(object sender, RoutedEventArgs e)
        {
            CurManualIndex--;
            if (CurManualIndex < 0)
            {
                CurManualIndex = 3;
            }
            ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
            Rotate.Angle = Convert.ToDouble(Array_Angle_4[CurManualIndex]);
            ManualMode_Angle.RenderTransform = Rotate;
            for (int i = 0; i < FanControlCount; i++)
            {
                if (i == CurManualIndex)
                {
                    List_SelectButton[i].IsChecked = true;
                    // Content equals Array_ManualNum[i], so IndexOf returns i and CurManualIndex
                    // keeps its value.
                    CurManualIndex = Array.IndexOf(Array_ManualNum, List_SelectButton[i].Content.ToString());
                }
                else
                {
                    List_SelectButton[i].IsChecked = false;
                }
            }
            CurFanSpeed = Convert.ToInt32(Array_ManualNum[CurManualIndex]);
            ApplyFanControl();
        }

        /// <summary>
        /// Resets only the active mode: smart restores DefaultFanTemp and DefaultFanDuty, redraws
        /// the points, rebuilds the hit boxes and applies; manual selects the 100 button and
        /// applies it through SelectRadioButton_Click.
        /// </summary>
        private void Button_Default_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            switch (CurFanMode)
            {
                case 1:
                    //reset fan curve
                    for (int i = 0; i < SmartFAN_Level_Count; i++)
                    {
                        CurFanTemp[i] = DefaultFanTemp[i];
                        CurFanDuty[i] = DefaultFanDuty[i];
                        B905D_View_SmartFan.SetSmartBall(i + 1, CurFanTemp[i], CurFanDuty[i]);
                    }

                    CalculBallPoint();
                    ApplyFanControl();
                    break;

                case 2:
                    //reset fan 100%
                    GetIndex = List_SelectButton.FindIndex(x => Convert.ToInt32(x.Content) == 100);
                    if (GetIndex > -1)
                    {
                        List_SelectButton[GetIndex].IsChecked = true;
                        SelectRadioButton_Click(List_SelectButton[GetIndex], null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes thirteen "Key = value" lines: sensor index, both labels, mode, manual duty, then
        /// the four temperatures and the four duties; Button_Load_Click parses the same keys. The
        /// filter pattern is *.*, so every file is listed.
        /// </summary>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            var saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog1.OverwritePrompt = true;
            saveFileDialog1.DefaultExt = "MMA";
            saveFileDialog1.FileName = "*.MMA";
            saveFileDialog1.Filter = "MPG MAX iHUB Config File (*.MMA)|*.*";

            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                using (Stream saveStream = saveFileDialog1.OpenFile())
                using (StreamWriter sw = new StreamWriter(saveStream))
                {
                    sw.WriteLine("SelectThermal = " + Device_B905D.iSelectThermal.ToString());
                    sw.WriteLine("ThermalA = " + sThermalA);
                    sw.WriteLine("ThermalB = " + sThermalB);
                    sw.WriteLine("FanMode = " + CurFanMode.ToString());
                    sw.WriteLine("FanDuty = " + CurFanSpeed.ToString());
                    sw.WriteLine("FanT1 = " + CurFanTemp[0].ToString());
                    sw.WriteLine("FanT2 = " + CurFanTemp[1].ToString());
                    sw.WriteLine("FanT3 = " + CurFanTemp[2].ToString());
                    sw.WriteLine("FanT4 = " + CurFanTemp[3].ToString());
                    sw.WriteLine("FanD1 = " + CurFanDuty[0].ToString());
                    sw.WriteLine("FanD2 = " + CurFanDuty[1].ToString());
                    sw.WriteLine("FanD3 = " + CurFanDuty[2].ToString());
                    sw.WriteLine("FanD4 = " + CurFanDuty[3].ToString());
                    sw.Close();
                    saveStream.Close();
                }
            }
        }

        /// <summary>
        /// Reads a file in the Button_Save_Click format line by line: each recognised key replaces
        /// the current value, out-of-range values fall back to a default, and other lines are
        /// ignored. Labels and the sensor are applied and sent as they are read; the curve and mode
        /// are applied after the loop.
        /// </summary>
        private void Button_Load_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.DefaultExt = "MMA";
            openFileDialog1.FileName = "*.MMA";
            openFileDialog1.Filter = "MPG MAX iHUB Config File (*.MMA)|*.*";

            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                StreamReader reader = File.OpenText(openFileDialog1.FileName);
                String Buffer = "";
                while ((Buffer = reader.ReadLine()) != null)
                {
                    // Keys are tested with Contains in this order, so a line is handled by the
                    // first key it contains. A non-numeric value makes Convert.ToInt32 throw
                    // FormatException out of this handler.
                    if (Buffer.Contains("SelectThermal = "))
                    {
                        // Values other than 0 and 1 select sensor A; the checkbox is set and its
                        // click handler called directly, so the UI and hub follow the same path as
                        // a user click.
                        Device_B905D.iSelectThermal = Convert.ToInt32(Buffer.Replace("SelectThermal = ", ""));
                        if (Device_B905D.iSelectThermal < 0 || Device_B905D.iSelectThermal > 1)
                        {
                            Device_B905D.iSelectThermal = 0;
                        }

                        if (Device_B905D.iSelectThermal == 0)
                        {
                            CheckBox_TempA.IsChecked = true;
                            CheckBox_TempA_Click(CheckBox_TempA, null);
                        }
                        else
                        {
                            CheckBox_TempB.IsChecked = true;
                            CheckBox_TempB_Click(CheckBox_TempB, null);
                        }
                    }
                    else if (Buffer.Contains("ThermalA = "))
                    {
                        // A blank label restores the default; the label is then shown and sent as
                        // in TextBox_LostFocus.
                        sThermalA = Buffer.Replace("ThermalA = ", "");
                        if (string.IsNullOrWhiteSpace(sThermalA))
                        {
                            sThermalA = "ThermalA";
                        }

                        TextBox_TempA.Text = sThermalA;
                        ByteBuffer = Encoding.UTF8.GetBytes(sThermalA);
                        Array.Resize(ref DataCenter.CMD_ThermalA, 2 + ByteBuffer.Length);
                        Array.Copy(ByteBuffer, 0, DataCenter.CMD_ThermalA, 2, ByteBuffer.Length);
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ThermalA);
                    }
                    else if (Buffer.Contains("ThermalB = "))
                    {
                        sThermalB = Buffer.Replace("ThermalB = ", "");
                        if (string.IsNullOrWhiteSpace(sThermalB))
                        {
                            sThermalB = "ThermalB";
                        }
                        
                        TextBox_TempB.Text = sThermalB;
                        ByteBuffer = Encoding.UTF8.GetBytes(sThermalB);
                        Array.Resize(ref DataCenter.CMD_ThermalB, 2 + ByteBuffer.Length);
                        Array.Copy(ByteBuffer, 0, DataCenter.CMD_ThermalB, 2, ByteBuffer.Length);
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ThermalB);
                    }
                    else if (Buffer.Contains("FanMode = "))
                    {
                        // Out-of-range modes become 1 (smart).
                        CurFanMode = Convert.ToInt32(Buffer.Replace("FanMode = ", ""));
                        if (CurFanMode < 1 || CurFanMode > 2)
                        {
                            CurFanMode = 1;
                        }
                    }
                    else if (Buffer.Contains("FanDuty = "))
                    {
                        // Only 25, 50, 75 and 100 are kept, matching the four manual buttons;
                        // anything else becomes 100.
                        CurFanSpeed = Convert.ToInt32(Buffer.Replace("FanDuty = ", ""));
                        if (CurFanSpeed != 100 && CurFanSpeed != 75 && CurFanSpeed != 50 && CurFanSpeed != 25)
                        {
                            CurFanSpeed = 100;
                        }
                    }
                    else if (Buffer.Contains("FanT1 = "))
                    {
                        // Each temperature or duty outside 0–100 is replaced by the default for
                        // that point only, e.g. "FanT2 = 150" becomes 51.
                        CurFanTemp[0] = Convert.ToInt32(Buffer.Replace("FanT1 = ", ""));
                        if (CurFanTemp[0] < 0 || CurFanTemp[0] > 100)
                        {
                            CurFanTemp[0] = DefaultFanTemp[0];
                        }
                    }
                    else if (Buffer.Contains("FanT2 = "))
                    {
                        CurFanTemp[1] = Convert.ToInt32(Buffer.Replace("FanT2 = ", ""));
                        if (CurFanTemp[1] < 0 || CurFanTemp[1] > 100)
                        {
                            CurFanTemp[1] = DefaultFanTemp[1];
                        }
                    }
                    else if (Buffer.Contains("FanT3 = "))
                    {
                        CurFanTemp[2] = Convert.ToInt32(Buffer.Replace("FanT3 = ", ""));
                        if (CurFanTemp[2] < 0 || CurFanTemp[2] > 100)
                        {
                            CurFanTemp[2] = DefaultFanTemp[2];
                        }
                    }
                    else if (Buffer.Contains("FanT4 = "))
                    {
                        CurFanTemp[3] = Convert.ToInt32(Buffer.Replace("FanT4 = ", ""));
                        if (CurFanTemp[3] < 0 || CurFanTemp[3] > 100)
                        {
                            CurFanTemp[3] = DefaultFanTemp[3];
                        }
                    }
                    else if (Buffer.Contains("FanD1 = "))
                    {
                        CurFanDuty[0] = Convert.ToInt32(Buffer.Replace("FanD1 = ", ""));
                        if (CurFanDuty[0] < 0 || CurFanDuty[0] > 100)
                        {
                            CurFanDuty[0] = DefaultFanDuty[0];
                        }
                    }
                    else if (Buffer.Contains("FanD2 = "))
                    {
                        CurFanDuty[1] = Convert.ToInt32(Buffer.Replace("FanD2 = ", ""));
                        if (CurFanDuty[1] < 0 || CurFanDuty[1] > 100)
                        {
                            CurFanDuty[1] = DefaultFanDuty[1];
                        }
                    }
                    else if (Buffer.Contains("FanD3 = "))
                    {
                        CurFanDuty[2] = Convert.ToInt32(Buffer.Replace("FanD3 = ", ""));
                        if (CurFanDuty[2] < 0 || CurFanDuty[2] > 100)
                        {
                            CurFanDuty[2] = DefaultFanDuty[2];
                        }
                    }
                    else if (Buffer.Contains("FanD4 = "))
                    {
                        CurFanDuty[3] = Convert.ToInt32(Buffer.Replace("FanD4 = ", ""));
                        if (CurFanDuty[3] < 0 || CurFanDuty[3] > 100)
                        {
                            CurFanDuty[3] = DefaultFanDuty[3];
                        }
                    }
                }
                // The reader is closed only after the whole file has been read.
                reader.Close();
            }

            // One forward pass lowers a point to its successor whenever it is larger, for
            // temperature and duty separately. Example: temperatures 60, 50, 70, 80 become 50, 50,
            // 70, 80. This pass and the rebuild below also run when the dialog is cancelled,
            // sending the current settings again.
            for (int j = 0; j < SmartFAN_Level_Count - 1; j++)
            {
                if (CurFanTemp[j] > CurFanTemp[j + 1])
                {
                    CurFanTemp[j] = CurFanTemp[j + 1];
                }

                if (CurFanDuty[j] > CurFanDuty[j + 1])
                {
                    CurFanDuty[j] = CurFanDuty[j + 1];
                }
            }

            // 重建mode
            switch (CurFanMode)
            {
                // Smart: checking the Smart button runs RadioButton_Checked if the state changes,
                // then the chart points and hit boxes are rebuilt before ApplyFanControl sends the
                // loaded curve.
                case 1:
                    //Smart
                    RadioButton_Smart_Fan.IsChecked = true;
                    RadioButton_Manual_Fan.IsChecked = false;
                    for (int i = 0; i < SmartFAN_Level_Count; i++)
                    {
                        B905D_View_SmartFan.SetSmartBall(i + 1, CurFanTemp[i], CurFanDuty[i]);
                    }
                    CalculBallPoint();
                    ApplyFanControl();
                    break;

                case 2:
                    //Manual
                    RadioButton_Smart_Fan.IsChecked = false;
                    RadioButton_Manual_Fan.IsChecked = true;
                    // Manual: the button whose Content equals the loaded duty is checked and
                    // clicked in code, which turns the dial and sends the duty; after the check
                    // above, a loaded FanDuty always matches one of the four buttons.
                    GetIndex = List_SelectButton.FindIndex(x => Convert.ToInt32(x.Content) == CurFanSpeed);
                    if (GetIndex > -1)
                    {
                        List_SelectButton[GetIndex].IsChecked = true;
                        SelectRadioButton_Click(List_SelectButton[GetIndex], null);
                    }

                    break;
            }
        }
    }
}
