/*
 * Lets the user view and change one fan at a time, either as a smart curve of temperature/duty
 * points dragged on _View_SamrtFAN or as a fixed manual duty chosen from buttons or a rotating
 * dial. Live readings come from DataCenter.SM_CC_Engine and editable settings from
 * DataCenter.SM_CC_Engine_Set. Edits are written into SM_CC_Engine_Set first; ApplyFanControl then
 * turns them into a text command such as SetSmartFAN or SetManualFAN, sends it through
 * C_Client.SendData and reads the settings back. List_Fan_IDIndex and SelectedIndex must be set
 * before the Loaded handler runs, because selecting an entry in ComboBox_FanID is what sets
 * CurFanID and CurFanIndex, which the other handlers index with. The shared flag
 * DataCenter.bFan_rdButton_IsCheck is raised around code-driven changes of the Smart/Manual radio
 * buttons so RadioButton_Click does not resend settings, and bFan_Select_rdButton_IsCheck plays
 * the same role for the duty buttons.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using System.Net.Sockets;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Win32;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_CC_FanControl.xaml
    /// </summary>
    public partial class UC_CC_FanControl : UserControl
    {
        /// <summary>
        /// Fans offered in ComboBox_FanID, in the same order as its items. The Index of an entry
        /// selects the per-fan slot in the engine arrays, and the ID is what goes into the
        /// commands. It is assigned from outside; while it is null, Loaded leaves the fan list
        /// empty and the selection handler does nothing.
        /// </summary>
        internal List<Fan_IDIndex> List_Fan_IDIndex;
        /// <summary>
        /// SelectedIndex is the fan entry Loaded selects after refilling the list.
        /// TempSelectedIndex is the temperature-source position last taken as committed:
        /// SetComboBox_TempSource sends a change only when the combo box differs from it, and the
        /// selection handler saves it so it can restore the previous choice.
        /// </summary>
        internal int SelectedIndex, TempSelectedIndex;
        internal int SYSFan1Index, EXTFan1Index;

        /// <summary>
        /// Chart holding the smart curve points and the live point. It is created once here and
        /// placed on Canvas_SmartMode by the constructor, so the same instance is redrawn for every
        /// fan.
        /// </summary>
        internal View_SamrtFAN _View_SamrtFAN = new View_SamrtFAN();
        /// <summary>
        /// Both stay -1 until ComboBox_FanID_SelectionChanged picks a fan. CurFanID is the value
        /// written into SetSmartFAN, SetManualFAN and the registry key names; CurFanIndex is the
        /// position used in every per-fan array of SM_CC_Engine and SM_CC_Engine_Set.
        /// </summary>
        internal int CurFanID = -1, CurFanIndex = -1;
        /// <summary>
        /// Manual duty steps in descending order. Position i is also button i, and the angle and
        /// margin arrays below use the same positions. A stored duty maps back with 4 - duty / 25,
        /// so 100 gives 0, 75 gives 1, 50 gives 2 and 25 gives 3.
        /// </summary>
        String[] Array_ManualNum = new String[] { "100", "75", "50", "25" };
        /// <summary>
        /// Dial angles in degrees for each duty position. Array_Angle_3 has only three entries, so
        /// a three-step dial offers 100, 75 and 50 and never 25.
        /// </summary>
        String[] Array_Angle_4 = new String[] { "135", "45", "315", "225" };
        String[] Array_Angle_3 = new String[] { "135", "0", "225" };
        /// <summary>
        /// Button positions for the four-step and three-step layouts, matched by index to
        /// Array_ManualNum and the angle arrays.
        /// </summary>
        Thickness[] Array_Thickness_4 = new Thickness[] { new Thickness(600, 600, 0, 0), new Thickness(600, 149, 0, 0), new Thickness(155, 149, 0, 0), new Thickness(155, 600, 0, 0) };
        Thickness[] Array_Thickness_3 = new Thickness[] { new Thickness(600, 595, 0, 0), new Thickness(385, 55, 0, 0), new Thickness(155, 595, 0, 0) };
        /// <summary>
        /// One rotation shared by every dial update; each handler sets its Angle and assigns it to
        /// ManualMode_Angle again.
        /// </summary>
        RotateTransform Rotate = new RotateTransform();
        /// <summary>
        /// Temperature sources offered in ComboBox_TempSource. Position i in the combo box is the
        /// Temperature_ID at position i here, which is how a selection is turned into the ID sent
        /// to the engine.
        /// </summary>
        List<Temperature_ID> List_TempSource = new List<Temperature_ID>();
        /// <summary>
        /// Duty buttons for the current fan. They are rebuilt on each fan selection in
        /// Array_ManualNum order, so a button's position equals its duty index.
        /// </summary>
        List<RadioButton> List_SelectButton = new List<RadioButton>();
        /// <summary>
        /// Position in Array_ManualNum of the current manual duty; it stays -1 until a fan is shown
        /// in manual mode.
        /// </summary>
        int CurManualIndex = -1;
        /// <summary>
        /// GetTempID is the temperature source driving the current fan (its DefFan_TempID).
        /// GetTempIDIndex is its position in CurTempID, which is also the position of its reading
        /// in TemperatureValue. GetTempIDIndex stays -1 until a match is found, and ThreadUpdateUI
        /// shows nothing while it is -1.
        /// </summary>
        internal int GetTempID = -1, GetTempIDIndex = -1;
        /// <summary>
        /// Set during hover hit-testing when the pointer lies inside a curve point's box.
        /// </summary>
        bool GetBool = false;
        int CurSPDIndex = -1;
        /// <summary>
        /// True while RestoreComboBox_TempSource changes the combo box itself, so the selection
        /// handler does not treat that change as a new user choice.
        /// </summary>
        bool bRestoreCombobox = false;
        int GetID, count_Event;

        /// <summary>
        /// Number of duty buttons, 4 or 3, chosen from the fan's engine ID on each fan selection.
        /// Loops over List_SelectButton use it as their bound.
        /// </summary>
        int FanControlCount = 4;
        int CurRows = 2;
        RadioButton RadioButtonBuffer;
        /// <summary>
        /// Localized word for fan, padded with a space on each side. Loaded substitutes it for a
        /// lowercase fan in the decoded fan names.
        /// </summary>
        String MultiLang_Fan = "";
        /// <summary>
        /// FocusIndex is the curve point being dragged, -1 when none. FanTipIndex is the point
        /// whose tip is showing, so the tip text is rebuilt only when the hovered point changes.
        /// </summary>
        int FocusIndex = -1, FanTipIndex = -1, GetIndex = -1;
        /// <summary>
        /// Scratch string shared by Loaded (fan names) and ApplyFanControl (the level list); its
        /// value is not kept between calls.
        /// </summary>
        String StrBuffer = "";
        Point CurPoint;
        /// <summary>
        /// Hit boxes of the curve points in chart coordinates, one array of four values (left, top,
        /// right, bottom) per level. The ten slots match the largest level count Loaded accepts.
        /// </summary>
        Double[][] CurBorderPoint = new Double[10][];
        /// <summary>
        /// Temperature and duty under the pointer, converted from chart coordinates by the inverse
        /// of the scale used in CalculBallPoint.
        /// </summary>
        Byte MoveT, MoveD;

        internal int[] Lable_SW = new int[] { 100, 25, 50, 75 };
        Thickness[] Array_CPUFan_Thickness = new Thickness[] { new Thickness(1783, 678, 0, 0), new Thickness(2120, 1013, 0, 0), new Thickness(1783, 1342, 0, 0), new Thickness(1450, 1013, 0, 0) };
        /// <summary>
        /// Builds the parts that do not depend on a fan: the mode list, the chart with its mouse
        /// handlers, and the temperature unit taken from the platform setting. Nothing here selects
        /// a fan; that waits for Loaded.
        /// </summary>
        public UC_CC_FanControl()
        {
            InitializeComponent();
            // The order matters: ComboBox_FanMode_SelectionChanged maps positions 0 to 3 onto
            // ChipsetFanMode values 1 to 4.
            ComboBox_FanMode.Items.Add(this.TryFindResource("T_BM_SilenceMode") as string);
            ComboBox_FanMode.Items.Add(this.TryFindResource("T_BM_BalanceMode") as string);
            ComboBox_FanMode.Items.Add(this.TryFindResource("T_BM_BoostMode") as string);
            ComboBox_FanMode.Items.Add(this.TryFindResource("T_BM_ManualMode") as string);
            // Fixed offset of the chart within Canvas_SmartMode. Clipping keeps dragged points
            // from being drawn outside the chart's bounds.
            _View_SamrtFAN.Margin = new Thickness(78, 69, 0, 0);
            _View_SamrtFAN.HorizontalAlignment = HorizontalAlignment.Left;
            _View_SamrtFAN.VerticalAlignment = VerticalAlignment.Top;
            _View_SamrtFAN.ClipToBounds = true;
            // These four handlers implement dragging and hovering on the chart.
            _View_SamrtFAN.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(_View_SamrtFAN_PreviewMouseLeftButtonDown);
            _View_SamrtFAN.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(_View_SamrtFAN_PreviewMouseLeftButtonUp);
            _View_SamrtFAN.PreviewMouseMove += new MouseEventHandler(_View_SamrtFAN_PreviewMouseMove);
            _View_SamrtFAN.MouseLeave += new MouseEventHandler(_View_SamrtFAN_MouseLeave);
            Canvas_SmartMode.Children.Add(_View_SamrtFAN);

            // If the resource is missing, ?. yields null and concatenation treats it as empty,
            // leaving just the two spaces.
            MultiLang_Fan = " " + this.TryFindResource("T_Fan")?.ToString() + " ";

            // The unit starts from the platform default each time the control is built. A value of
            // 1 means Fahrenheit, matching the °F label and the _f chart background; any other
            // value shows Celsius.
            DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
            if (DataCenter.CurrentDegree_Temp == 1)
            {
                img_samrtfan.Source = this.TryFindResource("PNG_pop_fan_bg_smart_f") as ImageSource;
            }
            else
            {
                img_samrtfan.Source = this.TryFindResource("PNG_pop_fan_bg_smart") as ImageSource;
            }
            FAN_TempUnit.Text = DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C";
        }

        /// <summary>
        /// Refills the fan list and lays out the page for the fan group in List_Fan_IDIndex.
        /// Setting ComboBox_FanID.SelectedIndex after the list was cleared raises
        /// ComboBox_FanID_SelectionChanged, which sets CurFanIndex. The later reads of CurMode and
        /// DefFan_TempID at CurFanIndex depend on that having happened first.
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A level count outside 4 to 10 leaves the page unfilled; CurBorderPoint has room for
            // only ten levels.
            if (DataCenter.SM_CC_Engine.SmartFAN_Level_Count > 10 || DataCenter.SM_CC_Engine.SmartFAN_Level_Count < 4)
            {
                return;
            }

            DataCenter._Profile_Setting.SyncProfileData();
            // With LockFan set, neither mode can be picked, though the current one stays shown.
            if (DataCenter.LockFan)
            {
                RadioButton_Smart_Fan.IsEnabled = false;
                RadioButton_Manual_Fan.IsEnabled = false;
            }
            else
            {
                RadioButton_Smart_Fan.IsEnabled = true;
                RadioButton_Manual_Fan.IsEnabled = true;
            }
            ComboBox_FanID.Items.Clear();
            if (List_Fan_IDIndex != null)
            {
                for (int i = 0; i < List_Fan_IDIndex.Count; i++)
                {
                    // Fan names arrive as raw bytes with a separate length and are decoded with
                    // the system default code page.
                    StrBuffer = Encoding.Default.GetString(DataCenter.SM_CC_Engine_Set.FanName[List_Fan_IDIndex[i].Index].byFan_Name, 0, DataCenter.SM_CC_Engine_Set.FanName[List_Fan_IDIndex[i].Index].FanNameLenth);
                    // The first matching tag wins. CPU, CHIPSET and MOS names are replaced whole,
                    // while PUMP, SYS and EXT replace only their prefix, so anything after it,
                    // such as a number, is kept.
                    if (StrBuffer.Contains("CPU"))
                    {
                        StrBuffer = this.TryFindResource("T_CPU_Fan") as String;
                    }
                    else if (StrBuffer.Contains("PUMP"))
                    {
                        String ModifyStr = StrBuffer.Replace("PUMP Fan", this.TryFindResource("T_PUMP_Fan") as String);
                        StrBuffer = ModifyStr;
                    }
                    else if (StrBuffer.Contains("SYS"))
                    {
                        String ModifyStr = StrBuffer.Replace("SYS Fan", this.TryFindResource("T_SYS_Fan") as String);
                        StrBuffer = ModifyStr;
                    }
                    else if (StrBuffer.Contains("EXT"))
                    {
                        String ModifyStr = StrBuffer.Replace("EXT Fan", this.TryFindResource("T_EXT_Fan") as String);
                        StrBuffer = ModifyStr;
                    }
                    else if (StrBuffer.Contains("CHIPSET"))
                    {
                        StrBuffer = this.TryFindResource("T_Chipset_Fan") as String;
                    }
                    else if (StrBuffer.Contains("MOS"))
                    {
                        StrBuffer = this.TryFindResource("T_MOS_Fan") as String;
                    }
                    // Runs for every name, including ones no branch matched; only a lowercase fan
                    // is replaced.
                    StrBuffer = StrBuffer.Replace("fan", MultiLang_Fan);
                    ComboBox_FanID.Items.Add(StrBuffer);
                }
                // Items.Clear reset the selection to -1, so this assignment is a change and raises
                // ComboBox_FanID_SelectionChanged for the chosen fan.
                ComboBox_FanID.SelectedIndex = SelectedIndex;

                // A single fan needs no chooser. Hidden rather than Collapsed keeps the layout
                // from shifting.
                ComboBox_FanID.Visibility = List_Fan_IDIndex.Count == 1 ? Visibility.Hidden : Visibility.Visible;
                // The fan group is identified by which shared list instance was assigned (a
                // reference comparison), not by its contents.
                if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_MOS)
                {
                    // ChipsetFanMode runs from 1 to 4 and combo positions from 0 to 3, so mode 3
                    // selects position 2. A mode of 0 leaves the combo box as it is.
                    if(DataCenter.ChipsetFanMode > 0)
                    {
                        ComboBox_FanMode.SelectedIndex = DataCenter.ChipsetFanMode - 1;
                    }                    
                    
                    // Chipset and MOS fans offer only the preset mode list: no manual mode,
                    // tuning, defaults or temperature source.
                    RadioButton_Manual_Fan.Visibility = Visibility.Collapsed;
                    Button_FanTune.Visibility = Visibility.Collapsed;
                    Button_Default.Visibility = Visibility.Collapsed;

                    Text_Manual_Fan_Tip.Visibility = Visibility.Visible;
                    ComboBox_FanMode.Visibility = Visibility.Visible;

                    FAN_TempSource.Visibility = Visibility.Collapsed;
                    ComboBox_TempSource.Visibility = Visibility.Collapsed;
                    FAN_TempName.Visibility = Visibility.Collapsed;
                    FAN_TempValue.Visibility = Visibility.Collapsed;
                    FAN_TempUnit.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // All other groups get the two-mode radio buttons with tuning and defaults;
                    // whether the source controls appear is decided below.
                    ComboBox_FanMode.Visibility = Visibility.Collapsed;
                    Text_Manual_Fan_Tip.Visibility = Visibility.Collapsed;
                    RadioButton_Manual_Fan.Visibility = Visibility.Visible;
                    Button_FanTune.Visibility = Visibility.Visible;
                    Button_Default.Visibility = Visibility.Visible;

                    // Only fans outside the CPU and pump groups, and only when OtherStatus[5] is
                    // 1, get a choice of temperature source.
                    if (DataCenter._CC_FanControl.List_Fan_IDIndex != DataCenter.List_CC_FanIDIndex_CPU && DataCenter._CC_FanControl.List_Fan_IDIndex != DataCenter.List_CC_FanIDIndex_PUMP && DataCenter.SM_CC_Engine.OtherStatus[5] == 1)
                    {
                        // CurMode 1 is smart mode and 2 is manual, as in the switches below; the
                        // source controls are shown only in smart mode.
                        if (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] == 1)
                        {
                            FAN_TempSource.Visibility = Visibility.Visible;
                            ComboBox_TempSource.Visibility = Visibility.Visible;
                            FAN_TempName.Visibility = Visibility.Visible;
                            FAN_TempValue.Visibility = Visibility.Visible;
                            FAN_TempUnit.Visibility = Visibility.Visible;
                        }

                        // List_TempSource and the combo box are rebuilt together so their
                        // positions stay paired.
                        ComboBox_TempSource.Items.Clear();
                        List_TempSource.Clear();
                        for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                        {
                            // Only IDs below 21 are listed. Each ID's Temperature_ID enum name
                            // doubles as the resource key of its label.
                            if (DataCenter.SM_CC_Engine.CurTempID[i] < 21)
                            {
                                List_TempSource.Add((Temperature_ID)DataCenter.SM_CC_Engine.CurTempID[i]);
                                ComboBox_TempSource.Items.Add(this.TryFindResource(Enum.GetName(typeof(Temperature_ID), DataCenter.SM_CC_Engine.CurTempID[i])) as String);
                            }
                        }

                        // There is no break, so the last matching position wins; if nothing
                        // matches, TempSelectedIndex keeps its earlier value.
                        for (int i = 0; i < List_TempSource.Count; i++)
                        {
                            if ((Int32)List_TempSource[i] == (Int32)DataCenter.SM_CC_Engine.DefFan_TempID[CurFanIndex])
                            {
                                TempSelectedIndex = i;
                            }          
                        }
                        // TempSelectedIndex already equals the new position, so the selection
                        // handler this raises finds no change and SetComboBox_TempSource sends no
                        // source command.
                        ComboBox_TempSource.SelectedIndex = TempSelectedIndex;
                    }
                    else
                    {
                        // Without a source choice, the fan readout moves up into the space the
                        // source controls would take.
                        FAN_Name.Margin = new Thickness(186, 702, 0, 0);
                        FAN_Speed.Margin = new Thickness(186, 764, 0, 0);
                        FAN_RPM.Margin = new Thickness(485, 824, 0, 0);
                        TextBlock_FanRange.Margin = new Thickness(186, 909, 0, 0);
                        TextBlock_TemperatureRange.Margin = new Thickness(186, 959, 0, 0);
                        FAN_TempSource.Visibility = Visibility.Collapsed;
                        ComboBox_TempSource.Visibility = Visibility.Collapsed;
                        FAN_TempName.Visibility = Visibility.Collapsed;
                        FAN_TempValue.Visibility = Visibility.Collapsed;
                        FAN_TempUnit.Visibility = Visibility.Collapsed;
                    }
                }
            }
            // Hit boxes are rebuilt from SM_CC_Engine_Set for the current fan so hovering and
            // dragging match what is drawn.
            CalculBallPoint();
            DataCenter._CC_CurFeatures = EnumFeatures.FAN_Control;
        }

        /// <summary>
        /// Both radio buttons are cleared under the guard flag so that the next IsChecked = true
        /// raises Checked again; WPF raises Checked only on a change of state.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.bFan_rdButton_IsCheck = true;
            RadioButton_Smart_Fan.IsChecked = false;
            RadioButton_Manual_Fan.IsChecked = false;
            DataCenter.bFan_rdButton_IsCheck = false;
        }

        /// <summary>
        /// Handles a Smart or Manual radio button becoming checked, by the user or by code. It lays
        /// out the matching panel, redraws the curve or dial from SM_CC_Engine_Set, and switches
        /// CurMode and applies when the stored mode differs. It then calls RadioButton_Click, which
        /// returns at once under the guard flag and otherwise finds CurMode already switched, so no
        /// second apply happens.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Only buttons carrying a Tag are handled. Smart selects the smart path and any other
            // Tag the manual path.
            if ((sender as RadioButton).Tag == null)
            {
                return;
            }
            // For the CPU fan while OCStatus is set and the fan is not locked, the reboot message
            // is shown, and the mode change below still goes ahead.
            if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_CPU && DataCenter.OCStatus && !DataCenter.LockFan)
            {
                DataCenter.User_Scenario.ShowRebootMsg_DisableGameBoost();
            }
            if ((sender as RadioButton).Tag.Equals("Smart"))//Smart
            {
                // Same rule as in Loaded: without a source choice, the compact layout is used and
                // the source controls are hidden.
                if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_CPU || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_PUMP || DataCenter.SM_CC_Engine.OtherStatus[5] == 0)
                {
                    FAN_Name.Margin = new Thickness(186, 702, 0, 0);
                    FAN_Speed.Margin = new Thickness(186, 764, 0, 0);
                    FAN_RPM.Margin = new Thickness(485, 824, 0, 0);
                    TextBlock_FanRange.Margin = new Thickness(186, 909, 0, 0);
                    TextBlock_TemperatureRange.Margin = new Thickness(186, 959, 0, 0);

                    TextBlock_FanRange.Visibility = Visibility.Visible;
                    TextBlock_TemperatureRange.Visibility = Visibility.Visible;

                    Border_Warning.Visibility = Visibility.Collapsed;

                    FAN_TempSource.Visibility = Visibility.Collapsed;
                    ComboBox_TempSource.Visibility = Visibility.Collapsed;
                    FAN_TempName.Visibility = Visibility.Collapsed;
                    FAN_TempValue.Visibility = Visibility.Collapsed;
                    FAN_TempUnit.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // With a source choice, the source controls sit above the readout and the
                    // range texts move down to make room.
                    FAN_TempSource.Margin = new Thickness(186, 550, 0, 0);
                    ComboBox_TempSource.Margin = new Thickness(186, 614, 0, 0);
                    FAN_Name.Margin = new Thickness(186, 705, 0, 0);
                    FAN_Speed.Margin = new Thickness(186, 750, 0, 0);
                    FAN_RPM.Margin = new Thickness(485, 823, 0, 0);
                    FAN_TempName.Margin = new Thickness(186, 901, 0, 0);
                    FAN_TempValue.Margin = new Thickness(186, 946, 0, 0);
                    FAN_TempUnit.Margin = new Thickness(485, 1019, 0, 0);
                    TextBlock_FanRange.Margin = new Thickness(186, 1101, 0, 0);
                    TextBlock_TemperatureRange.Margin = new Thickness(186, 1151, 0, 0);

                    TextBlock_FanRange.Visibility = Visibility.Visible;
                    TextBlock_TemperatureRange.Visibility = Visibility.Visible;

                    FAN_TempSource.Visibility = Visibility.Visible;
                    ComboBox_TempSource.Visibility = Visibility.Visible;
                    FAN_TempName.Visibility = Visibility.Visible;
                    FAN_TempValue.Visibility = Visibility.Visible;
                    FAN_TempUnit.Visibility = Visibility.Visible;
                }


                TextBlock_FanRange.Visibility = Visibility.Visible;
                TextBlock_TemperatureRange.Visibility = Visibility.Visible;
                // Only the smart canvas is shown; the manual canvas collapses.
                Canvas_SmartMode.Visibility = Visibility.Visible;
                Canvas_ManualMode.Visibility = Visibility.Collapsed;

                // If no CurTempID entry matches, GetTempIDIndex keeps its earlier value rather
                // than going back to -1.
                GetTempID = (int)DataCenter.SM_CC_Engine.DefFan_TempID[CurFanIndex];
                for (int i = 0; i < DataCenter.SM_CC_Engine.CurTempID.Length; i++)
                {
                    if (DataCenter.SM_CC_Engine.CurTempID[i] == GetTempID)
                    {
                        GetTempIDIndex = i;
                        break;
                    }
                }

                // Without a known source position, the live point is left where it was.
                if (GetTempIDIndex > -1)
                {
                    // The live point starts at the current reading. A fan reporting a speed of 0
                    // or less is drawn at duty 0, whatever its duty value says.
                    _View_SamrtFAN.SetRealBallStartPoint(DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex], DataCenter.SM_CC_Engine.CurFanSpeed[CurFanIndex] <= 0 ? (byte)0 : DataCenter.SM_CC_Engine.CurFanDuty[CurFanIndex]);
                }
                // Chart points are numbered from 1, so level i is point i + 1.
                for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                {
                    _View_SamrtFAN.SetSmartBall(i + 1, DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i], DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i]);
                }

                // For CurFanID 4 to 11, the warning shows when the lowest point's duty is 40 or
                // less: 40 shows it and 41 hides it.
                if (CurFanID > 3 && CurFanID < 12)
                {
                    if (DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[0] <= 40)
                    {
                        Border_Warning.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Border_Warning.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    Border_Warning.Visibility = Visibility.Collapsed;
                }

                if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_MOS)
                {
                    ComboBox_FanMode.Visibility = Visibility.Visible;
                }
                // Applies only on a real switch. When code re-checks the button for a fan already
                // in smart mode, CurMode is 1 and nothing is sent.
                if (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] == 2)
                {
                    DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = 1;
                    ApplyFanControl();
                }
            }
            else//MAnual
            {
                // Manual layout: the readout shifts right and every smart-only element is hidden.
                FAN_Name.Margin = new Thickness(351, 702, 0, 0);
                FAN_Speed.Margin = new Thickness(351, 764, 0, 0);
                FAN_RPM.Margin = new Thickness(650, 824, 0, 0);
                TextBlock_FanRange.Visibility = Visibility.Collapsed;
                TextBlock_TemperatureRange.Visibility = Visibility.Collapsed;

                Border_Warning.Visibility = Visibility.Collapsed;

                FAN_TempSource.Visibility = Visibility.Collapsed;
                ComboBox_TempSource.Visibility = Visibility.Collapsed;
                FAN_TempName.Visibility = Visibility.Collapsed;
                FAN_TempValue.Visibility = Visibility.Collapsed;
                FAN_TempUnit.Visibility = Visibility.Collapsed;
                // Clearing first guarantees that checking the stored duty below is a change and
                // raises its Checked handler.
                for (int i = 0; i < FanControlCount; i++)
                {
                    List_SelectButton[i].IsChecked = false;
                }
                Canvas_SmartMode.Visibility = Visibility.Collapsed;
                Canvas_ManualMode.Visibility = Visibility.Visible;

                // Integer division maps the stored duty to a button: 75 gives 4 - 3 = 1 and 60
                // gives 4 - 2 = 2.
                CurManualIndex = 4 - DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex] / 25;
                // Raises SelectRadioButton_Click, which writes the duty back and applies it unless
                // bFan_Select_rdButton_IsCheck is set.
                List_SelectButton[CurManualIndex].IsChecked = true;

                ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                // Fans whose engine ID is above 3 use the three-step dial.
                if (DataCenter.SM_CC_Engine.CurFanID[CurFanIndex] > 3)
                {
                    Rotate.Angle = Convert.ToDouble(Array_Angle_3[CurManualIndex], DataCenter.TheCulture);
                    ManualMode_Angle.RenderTransform = Rotate;
                }
                else
                {
                    Rotate.Angle = Convert.ToDouble(Array_Angle_4[CurManualIndex], DataCenter.TheCulture);
                    ManualMode_Angle.RenderTransform = Rotate;
                }

                if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_MOS)
                {
                    ComboBox_FanMode.Visibility = Visibility.Hidden;
                }
                if (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] == 1)
                {
                    // ApplyFanControl branches on CurMode, so mode 2 is stored before the call and
                    // the manual command is sent.
                    DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = 2;
                    ApplyFanControl();
                }
            }
            RadioButton_Click(sender, e);
        }

        /// <summary>
        /// Runs only when the guard flag is clear, so code-driven checks are ignored. It repeats
        /// the layout of RadioButton_Checked without the canvas switch and the curve redraw. It
        /// sends settings only when CurMode differs from the clicked mode.
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bFan_rdButton_IsCheck)
            {
                if ((sender as RadioButton).Tag.Equals("Smart"))//Smart
                {
                    if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_CPU || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_PUMP || DataCenter.SM_CC_Engine.OtherStatus[5] == 0)
                    {
                        FAN_Name.Margin = new Thickness(186, 702, 0, 0);
                        FAN_Speed.Margin = new Thickness(186, 764, 0, 0);
                        FAN_RPM.Margin = new Thickness(485, 824, 0, 0);
                        TextBlock_FanRange.Margin = new Thickness(186, 909, 0, 0);
                        TextBlock_TemperatureRange.Margin = new Thickness(186, 959, 0, 0);

                        TextBlock_FanRange.Visibility = Visibility.Visible;
                        TextBlock_TemperatureRange.Visibility = Visibility.Visible;

                        Border_Warning.Visibility = Visibility.Collapsed;

                        FAN_TempSource.Visibility = Visibility.Collapsed;
                        ComboBox_TempSource.Visibility = Visibility.Collapsed;
                        FAN_TempName.Visibility = Visibility.Collapsed;
                        FAN_TempValue.Visibility = Visibility.Collapsed;
                        FAN_TempUnit.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        FAN_TempSource.Margin = new Thickness(186, 550, 0, 0);
                        ComboBox_TempSource.Margin = new Thickness(186, 614, 0, 0);
                        FAN_Name.Margin = new Thickness(186, 705, 0, 0);
                        FAN_Speed.Margin = new Thickness(186, 750, 0, 0);
                        FAN_RPM.Margin = new Thickness(485, 823, 0, 0);
                        FAN_TempName.Margin = new Thickness(186, 901, 0, 0);
                        FAN_TempValue.Margin = new Thickness(186, 946, 0, 0);
                        FAN_TempUnit.Margin = new Thickness(485, 1019, 0, 0);
                        TextBlock_FanRange.Margin = new Thickness(186, 1101, 0, 0);
                        TextBlock_TemperatureRange.Margin = new Thickness(186, 1151, 0, 0);

                        TextBlock_FanRange.Visibility = Visibility.Visible;
                        TextBlock_TemperatureRange.Visibility = Visibility.Visible;

                        FAN_TempSource.Visibility = Visibility.Visible;
                        ComboBox_TempSource.Visibility = Visibility.Visible;
                        FAN_TempName.Visibility = Visibility.Visible;
                        FAN_TempValue.Visibility = Visibility.Visible;
                        FAN_TempUnit.Visibility = Visibility.Visible;
                    }


                    // For Chipset and MOS fans, the preset list returns with smart mode; in manual
                    // mode it is hidden, not collapsed.
                    if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_MOS)
                    {
                        ComboBox_FanMode.Visibility = Visibility.Visible;
                    }
                    // Clicking the mode already in force sends nothing.
                    if (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] == 2)
                    {
                        DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = 1;
                        ApplyFanControl();
                    }
                }
                else//MAnual
                {
                    FAN_Name.Margin = new Thickness(351, 702, 0, 0);
                    FAN_Speed.Margin = new Thickness(351, 764, 0, 0);
                    FAN_RPM.Margin = new Thickness(650, 824, 0, 0);
                    TextBlock_FanRange.Visibility = Visibility.Collapsed;
                    TextBlock_TemperatureRange.Visibility = Visibility.Collapsed;

                    Border_Warning.Visibility = Visibility.Collapsed;

                    FAN_TempSource.Visibility = Visibility.Collapsed;
                    ComboBox_TempSource.Visibility = Visibility.Collapsed;
                    FAN_TempName.Visibility = Visibility.Collapsed;
                    FAN_TempValue.Visibility = Visibility.Collapsed;
                    FAN_TempUnit.Visibility = Visibility.Collapsed;

                    if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_MOS)
                    {
                        ComboBox_FanMode.Visibility = Visibility.Hidden;
                    }
                    if (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] == 1)
                    {
                        DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = 2;
                        ApplyFanControl();
                    }
                }
            }
        }

        /// <summary>
        /// Makes the chosen entry the current fan. It sets CurFanID and CurFanIndex, shows the
        /// fan's readings and curve, rebuilds the duty buttons and checks the radio button for its
        /// stored mode. Both radio buttons are cleared first so that this check raises
        /// RadioButton_Checked, which completes the panel.
        /// </summary>
        public void ComboBox_FanID_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter.bFan_rdButton_IsCheck = true;
            RadioButton_Smart_Fan.IsChecked = false;
            RadioButton_Manual_Fan.IsChecked = false;
            DataCenter.bFan_rdButton_IsCheck = false;
            // The event also fires when the list is cleared and the index becomes -1; that case is
            // skipped.
            if (ComboBox_FanID.SelectedIndex > -1 && List_Fan_IDIndex != null)
            {
                CurFanID = List_Fan_IDIndex[ComboBox_FanID.SelectedIndex].ID;
                CurFanIndex = List_Fan_IDIndex[ComboBox_FanID.SelectedIndex].Index;

                // The title, name and speed are filled from the list text and live readings before
                // the mode is known.
                _title.Text = ComboBox_FanID.SelectedValue.ToString();
                FAN_Name.Text = ComboBox_FanID.SelectedValue.ToString() + " ";
                FAN_Speed.Text = DataCenter.SM_CC_Engine.CurFanSpeed[CurFanIndex].ToString(DataCenter.TheCulture);

                GetTempID = (int)DataCenter.SM_CC_Engine.DefFan_TempID[CurFanIndex];
                for (int i = 0; i < DataCenter.SM_CC_Engine.CurTempID.Length; i++)
                {
                    if (DataCenter.SM_CC_Engine.CurTempID[i] == GetTempID)
                    {
                        GetTempIDIndex = i;
                        break;
                    }
                }
                // The source combo box follows the new fan's default source, using the pairing
                // with List_TempSource built in Loaded.
                if (DataCenter._CC_FanControl.List_Fan_IDIndex != DataCenter.List_CC_FanIDIndex_CPU && DataCenter._CC_FanControl.List_Fan_IDIndex != DataCenter.List_CC_FanIDIndex_PUMP && DataCenter.SM_CC_Engine.OtherStatus[5] == 1 )
                {
                    for (int i = 0; i < List_TempSource.Count; i++)
                    {
                        if ((Int32)List_TempSource[i] == (Int32)DataCenter.SM_CC_Engine.DefFan_TempID[CurFanIndex])
                        {
                            TempSelectedIndex = i;
                        }                    
                    }
                    ComboBox_TempSource.SelectedIndex = TempSelectedIndex;
                }

                if (GetTempIDIndex > -1)
                {
                    _View_SamrtFAN.SetRealBallStartPoint(DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex], DataCenter.SM_CC_Engine.CurFanSpeed[CurFanIndex] <= 0 ? (byte)0 : DataCenter.SM_CC_Engine.CurFanDuty[CurFanIndex]);
   
                    // Whether a registry key named Setting\FAN{ID} exists (Setting\FAN5 for fan 5)
                    // decides whose curve is drawn. With the key, the settings copy in
                    // SM_CC_Engine_Set is used; without it, the engine's current curve in
                    // SM_CC_Engine. CalculBallPoint below reads SM_CC_Engine_Set either way.
                    if (C_Registry.IsKeyExist(string.Format(DataCenter.TheCulture, "Setting\\FAN{0}", CurFanID)))
                    {
                        for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                        {
                            _View_SamrtFAN.SetSmartBall(i + 1, DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i], DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i]);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                        {
                            _View_SamrtFAN.SetSmartBall(i + 1, DataCenter.SM_CC_Engine.SmartFAN_Info[CurFanIndex].Level_T[i], DataCenter.SM_CC_Engine.SmartFAN_Info[CurFanIndex].Level_D[i]);
                        }
                    }
                    CalculBallPoint();
                }

                // The old buttons are discarded along with their handlers, and new ones are built
                // for this fan's step count.
                List_SelectButton.Clear();
                Canvas_ManualMode_Control.Children.Clear();
                ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                // The same registry rule picks whose stored manual duty sets the dial position.
                if (C_Registry.IsKeyExist(string.Format(DataCenter.TheCulture, "Setting\\FAN{0}", CurFanID)))
                {
                    CurManualIndex = 4 - DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex] / 25;
                }
                else
                {
                    CurManualIndex = 4 - DataCenter.SM_CC_Engine.CurManualDuty[CurFanIndex] / 25;
                }

                // CurFanID 13 and 14 skip this step, keeping FanControlCount and the dial angle
                // from the previous fan.
                if (CurFanID != 13 && CurFanID != 14)
                {
                    if (DataCenter.SM_CC_Engine.CurFanID[CurFanIndex] > 3)
                {
                    FanControlCount = 3;
                    Rotate.Angle = Convert.ToDouble(Array_Angle_3[CurManualIndex], DataCenter.TheCulture);
                    ManualMode_Angle.RenderTransform = Rotate;
                }
                else
                {
                    FanControlCount = 4;
                    Rotate.Angle = Convert.ToDouble(Array_Angle_4[CurManualIndex], DataCenter.TheCulture);
                    ManualMode_Angle.RenderTransform = Rotate;
                }
                }


                // Buttons are built in Array_ManualNum order so that List_SelectButton positions
                // match duty positions; the background image also depends on the count.
                for (int i = 0; i < FanControlCount; i++)
                {
                    RadioButtonBuffer = new RadioButton();
                    RadioButtonBuffer.Style = this.TryFindResource("Style_RadioButton_FanControl2") as Style;
                    RadioButtonBuffer.Content = Array_ManualNum[i];
                    if (FanControlCount == 4)
                    {
                        RadioButtonBuffer.Margin = Array_Thickness_4[i];
                        RadioButtonBuffer.Tag = Array_Angle_4[i];
                        ImageGameBoost_CPUFan.Source = this.TryFindResource("PNG_GameBoost_CPUFan") as ImageSource;
                    }
                    else if (FanControlCount == 3)
                    {
                        RadioButtonBuffer.Margin = Array_Thickness_3[i];
                        RadioButtonBuffer.Tag = Array_Angle_3[i];
                        ImageGameBoost_CPUFan.Source = this.TryFindResource("PNG_pop_fan_bg_manual_3") as ImageSource;
                    }
                    // The handler is attached before any button is checked, so every later check
                    // reaches SelectRadioButton_Click.
                    RadioButtonBuffer.Checked += new RoutedEventHandler(SelectRadioButton_Click);
                    List_SelectButton.Add(RadioButtonBuffer);
                    Canvas_ManualMode_Control.Children.Add(List_SelectButton[i]);
                }

                // With the guard raised, the check below runs RadioButton_Checked for layout and
                // drawing while its RadioButton_Click step does nothing. Since CurMode already
                // matches, nothing is sent.
                DataCenter.bFan_rdButton_IsCheck = true;

                // A CurMode other than 1 or 2 leaves both radio buttons unchecked and neither
                // panel updated.
                switch (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex])
                {
                    case 1:
                        if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_CPU || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_PUMP || DataCenter.SM_CC_Engine.OtherStatus[5] == 0)
                        {
                            FAN_Name.Margin = new Thickness(186, 702, 0, 0);
                            FAN_Speed.Margin = new Thickness(186, 764, 0, 0);
                            FAN_RPM.Margin = new Thickness(485, 824, 0, 0);
                            TextBlock_FanRange.Margin = new Thickness(186, 909, 0, 0);
                            TextBlock_TemperatureRange.Margin = new Thickness(186, 959, 0, 0);

                            Border_Warning.Visibility = Visibility.Collapsed;

                            FAN_TempSource.Visibility = Visibility.Collapsed;
                            ComboBox_TempSource.Visibility = Visibility.Collapsed;
                            FAN_TempName.Visibility = Visibility.Collapsed;
                            FAN_TempValue.Visibility = Visibility.Collapsed;
                            FAN_TempUnit.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            FAN_TempSource.Margin = new Thickness(186, 550, 0, 0);
                            ComboBox_TempSource.Margin = new Thickness(186, 614, 0, 0);
                            FAN_Name.Margin = new Thickness(186, 705, 0, 0);
                            FAN_Speed.Margin = new Thickness(186, 750, 0, 0);
                            FAN_RPM.Margin = new Thickness(485, 823, 0, 0);
                            FAN_TempName.Margin = new Thickness(186, 901, 0, 0);
                            FAN_TempValue.Margin = new Thickness(186, 946, 0, 0);
                            FAN_TempUnit.Margin = new Thickness(485, 1019, 0, 0);
                            TextBlock_FanRange.Margin = new Thickness(186, 1101, 0, 0);
                            TextBlock_TemperatureRange.Margin = new Thickness(186, 1151, 0, 0);

                            FAN_TempSource.Visibility = Visibility.Visible;
                            ComboBox_TempSource.Visibility = Visibility.Visible;
                            FAN_TempName.Visibility = Visibility.Visible;
                            FAN_TempValue.Visibility = Visibility.Visible;
                            FAN_TempUnit.Visibility = Visibility.Visible;
                        }

                        TextBlock_FanRange.Visibility = Visibility.Visible;
                        TextBlock_TemperatureRange.Visibility = Visibility.Visible;
                        RadioButton_Smart_Fan.IsChecked = true;
                        // Fills in the speed, temperature and live point at once instead of
                        // waiting for the next refresh.
                        ThreadUpdateUI();
                        break;
                    case 2:
                        FAN_Name.Margin = new Thickness(351, 702, 0, 0);
                        FAN_Speed.Margin = new Thickness(351, 764, 0, 0);
                        FAN_RPM.Margin = new Thickness(650, 824, 0, 0);
                        TextBlock_FanRange.Visibility = Visibility.Collapsed;
                        TextBlock_TemperatureRange.Visibility = Visibility.Collapsed;

                        Border_Warning.Visibility = Visibility.Collapsed;

                        FAN_TempSource.Visibility = Visibility.Collapsed;
                        ComboBox_TempSource.Visibility = Visibility.Collapsed;
                        FAN_TempName.Visibility = Visibility.Collapsed;
                        FAN_TempValue.Visibility = Visibility.Collapsed;
                        FAN_TempUnit.Visibility = Visibility.Collapsed;
                        RadioButton_Manual_Fan.IsChecked = true;
                        break;
                }
                // User clicks on the radio buttons are handled again from here on.
                DataCenter.bFan_rdButton_IsCheck = false;
            }
        }

        /// <summary>
        /// Maps the preset list to DataCenter.ChipsetFanMode: positions 0, 1 and 2 become 1, 2 and
        /// 3, and anything else, including -1, becomes 4. It then lets DataCenter._ChipsetFAN sync
        /// its data, redraws the curve from SM_CC_Engine_Set and applies it. Loaded raises this too
        /// when setting SelectedIndex changes the position.
        /// </summary>
        private void ComboBox_FanMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(ComboBox_FanMode.SelectedIndex == 0)
            {
                DataCenter.ChipsetFanMode = 1;
            }
            else if(ComboBox_FanMode.SelectedIndex == 1)
            {
                DataCenter.ChipsetFanMode = 2;
            }
            else if (ComboBox_FanMode.SelectedIndex == 2)
            {
                DataCenter.ChipsetFanMode = 3;
            }
            else
            {
                DataCenter.ChipsetFanMode = 4;
            }

            // The sync runs before the redraw, and the redraw reads SM_CC_Engine_Set for the
            // current fan.
            DataCenter._ChipsetFAN.Sync_ChipsetFANData();
            CalculBallPoint();
            for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
            {
                _View_SamrtFAN.SetSmartBall(i + 1, DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i], DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i]);
            }
            // For fans 13 and 14, ApplyFanControl appends ChipsetFanMode to the command.
            ApplyFanControl();
        }

        /// <summary>
        /// When the combo box differs from TempSelectedIndex, sends the new temperature source for
        /// the current fan. It then polls the engine data until it reports MBSupport above 0 and
        /// re-derives GetTempID and GetTempIDIndex from the refreshed DefFan_TempID. With no
        /// change, only the label is updated.
        /// </summary>
        private void SetComboBox_TempSource()
        {
            DataCenter._CC_Data.Print("Old GetTempIDIndex : " + GetTempIDIndex.ToString());

            FAN_TempName.Text = ComboBox_TempSource.SelectedValue as String;

            if (ComboBox_TempSource.SelectedIndex != TempSelectedIndex)
            {
                //設定溫度來源
                Byte[] byteBuffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetSmartFANTemperatureSource;{0};{1}", CurFanID, (int)List_TempSource[ComboBox_TempSource.SelectedIndex]));
                // Array.Resize keeps the existing first 8 bytes of the shared command buffer and
                // sizes it for the payload, which is copied in from offset 8.
                Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + byteBuffer.Length);

                Array.Copy(byteBuffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, byteBuffer.Length);
                Console.WriteLine(string.Format(DataCenter.TheCulture, "SetSmartFANTemperatureSource;"));
                byteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                // Committed before polling, so on its next run the selection handler saves this
                // position as the previous choice.
                TempSelectedIndex = ComboBox_TempSource.SelectedIndex;

                // Makes at most ten tries with a 200 ms pause after each unsuccessful one, all on
                // the calling thread, which is the UI thread when reached from the selection
                // handler. A parsed result replaces SM_CC_Engine on each try, and a null result is
                // replaced with a new Struct_CC_Engine.
                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        byteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                        if (byteBuffer != null && byteBuffer.Length > 1)
                        {
                            DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(byteBuffer));
                            if (DataCenter.SM_CC_Engine == null)
                            {
                                DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                            }
                            if (DataCenter.SM_CC_Engine.MBSupport > 0)
                            {
                                break;
                            }
                        }
                        else
                        {
                            DataCenter._CC_Data.Print("ByteBuffer.Length fail ");
                        }
                    }
                    catch (Exception PreLoadException)
                    {
                        DataCenter._CC_Data.Print("PreLoading CC_Engine fail : " + PreLoadException.Message);
                    }
                    try
                    {
                        Thread.Sleep(200);
                    }
                    catch (ThreadInterruptedException)
                    {
                        Console.WriteLine("Thread '{0}' awoken.",
                            Thread.CurrentThread.Name);
                    }
                    catch (ThreadAbortException)
                    {
                        Console.WriteLine("Thread '{0}' aborted.",
                            Thread.CurrentThread.Name);
                    }
                    finally
                    {
                        Console.WriteLine("Thread '{0}' executing finally block.",
                            Thread.CurrentThread.Name);
                    }
                }

                // If the refreshed data lists no match, GetTempIDIndex keeps its old value.
                GetTempID = (int)DataCenter.SM_CC_Engine.DefFan_TempID[CurFanIndex];
                for (int i = 0; i < DataCenter.SM_CC_Engine.CurTempID.Length; i++)
                {
                    if (DataCenter.SM_CC_Engine.CurTempID[i] == GetTempID)
                    {
                        GetTempIDIndex = i;
                        DataCenter._CC_Data.Print("New GetTempIDIndex : " + GetTempIDIndex.ToString());
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Puts the combo box back on OldSelectedValue and resends that source, with
        /// bRestoreCombobox raised so the selection handler ignores the change. Unlike
        /// SetComboBox_TempSource, it sends the command without checking for a difference, then
        /// polls and re-derives the index the same way.
        /// </summary>
        private void RestoreComboBox_TempSource(Int32 OldSelectedValue = 0)
        {
            bRestoreCombobox = true;
            TempSelectedIndex = OldSelectedValue;
            ComboBox_TempSource.SelectedIndex = TempSelectedIndex;
            FAN_TempName.Text = ComboBox_TempSource.SelectedValue as String;
            //設定溫度來源
            Byte[] byteBuffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetSmartFANTemperatureSource;{0};{1}", CurFanID, (int)List_TempSource[ComboBox_TempSource.SelectedIndex]));
            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + byteBuffer.Length);

            Array.Copy(byteBuffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, byteBuffer.Length);
            Console.WriteLine(string.Format(DataCenter.TheCulture, "SetSmartFANTemperatureSource;"));
            // The reply to the set command is not checked; the state is taken from the polling
            // below.
            byteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

            for (int i = 0; i < 10; i++)
            {
                try
                {
                    byteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                    if (byteBuffer != null && byteBuffer.Length > 1)
                    {
                        DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(byteBuffer));
                        if (DataCenter.SM_CC_Engine == null)
                        {
                            DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                        }
                        if (DataCenter.SM_CC_Engine.MBSupport > 0)
                        {
                            break;
                        }
                    }
                    else
                    {
                        DataCenter._CC_Data.Print("ByteBuffer.Length fail ");
                    }
                }
                catch (Exception PreLoadException)
                {
                    DataCenter._CC_Data.Print("PreLoading CC_Engine fail : " + PreLoadException.Message);
                }
                try
                {
                    Thread.Sleep(200);
                }
                catch (ThreadInterruptedException)
                {
                    Console.WriteLine("Thread '{0}' awoken.",
                        Thread.CurrentThread.Name);
                }
                catch (ThreadAbortException)
                {
                    Console.WriteLine("Thread '{0}' aborted.",
                        Thread.CurrentThread.Name);
                }
                finally
                {
                    Console.WriteLine("Thread '{0}' executing finally block.",
                        Thread.CurrentThread.Name);
                }
            }

            GetTempID = (int)DataCenter.SM_CC_Engine.DefFan_TempID[CurFanIndex];
            for (int i = 0; i < DataCenter.SM_CC_Engine.CurTempID.Length; i++)
            {
                if (DataCenter.SM_CC_Engine.CurTempID[i] == GetTempID)
                {
                    GetTempIDIndex = i;
                    DataCenter._CC_Data.Print("Restore GetTempIDIndex : " + GetTempIDIndex.ToString());
                    break;
                }
            }
            // Cleared only at the end, after polling, so the handler stays suppressed for the
            // whole restore.
            bRestoreCombobox = false;
        }
        /// <summary>
        /// Commits a user's choice of temperature source. If the new source reads below zero, a
        /// warning is shown and the previous choice is restored. Otherwise, on new enough SDK
        /// versions, the fan and source are also sent as user-scenario strings.
        /// </summary>
        private void ComboBox_TempSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skipped while the list is empty, as during the rebuild in Loaded.
            if (ComboBox_TempSource.Items.Count > 0)
            {
                if (!bRestoreCombobox)
                {
                    // Captured before SetComboBox_TempSource overwrites TempSelectedIndex, so the
                    // old choice can be restored.
                    int targetIndex = TempSelectedIndex;
                    SetComboBox_TempSource();
                    // A reading below zero rejects the choice: an OK-only message is shown and the
                    // previous source is put back.
                    if (DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex] < 0)
                    { 
                        // The shared message grid is set up as a warning with only the OK button
                        // before it is made visible.
                        DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Collapsed;
                        DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Collapsed;
                        DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Collapsed;
                        DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                        DataCenter.User_Scenario.image_png.Source = this.TryFindResource("PNG_pop_warn") as ImageSource;
                        DataCenter.User_Scenario.text_Warning.Text = Convert.ToString(this.TryFindResource("T_BM_TempNotFound"));
                        DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
                        RestoreComboBox_TempSource(targetIndex);
                    }
                    else if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
                    {
                        // Reached only when the SDK Minor is above 2021, or is 2021 with Build 502
                        // or more: 2021.502 and 2022.0 pass, 2021.501 does not. The enum name is
                        // shortened by removing m_ and then every underscore, so a name m_A_B1
                        // becomes AB1.
                        String GetFanID = Enum.GetName(typeof(Fan_ID), CurFanID);
                        GetFanID = GetFanID.Replace("m_", "");
                        GetFanID = GetFanID.Replace("_", "");
                        // DataCenter.FeatureName[0] prefixes the string, giving
                        // {feature}_FanTempSelect_{fan}.
                        Byte[] byteBuffer = Encoding.UTF8.GetBytes(String.Format(DataCenter.TheCulture, "{0}_FanTempSelect_{1}", DataCenter.FeatureName[0], GetFanID));
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + byteBuffer.Length);
                        Array.Copy(byteBuffer, 0, DataCenter.CMD_ActionData, 8, byteBuffer.Length);
                        Byte[] UserScenarioBuffer = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                        // Success is a one-byte reply of 1; any other reply is neither logged nor
                        // retried.
                        if (UserScenarioBuffer.Length == 1 && UserScenarioBuffer[0] == 1)
                        {
                            DataCenter._CC_Data.Print("User Scenario SendData OK.");
                        }

                        // The removal order matters: m_ first, then _T, then the remaining
                        // underscores, so m_A_T becomes A and m_A_B becomes AB.
                        String GetTempSource = Enum.GetName(typeof(Temperature_ID), GetTempID);
                        GetTempSource = GetTempSource.Replace("m_", "");
                        GetTempSource = GetTempSource.Replace("_T", "");
                        GetTempSource = GetTempSource.Replace("_", "");
                        byteBuffer = Encoding.UTF8.GetBytes(String.Format(DataCenter.TheCulture, "{0}_FanTempSource_{1}", DataCenter.FeatureName[0], GetTempSource));
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + byteBuffer.Length);
                        Array.Copy(byteBuffer, 0, DataCenter.CMD_ActionData, 8, byteBuffer.Length);
                        UserScenarioBuffer = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                        if (UserScenarioBuffer.Length == 1 && UserScenarioBuffer[0] == 1)
                        {
                            DataCenter._CC_Data.Print("User Scenario SendData OK.");
                        }
                    }
                    // Logged whether the choice was kept or restored.
                    DataCenter._CC_Data.Print("Current GetTempIDIndex : " + GetTempIDIndex.ToString());
                }
            }
        }

        /// <summary>
        /// Restores defaults for the mode currently stored for the fan. Smart mode copies the
        /// default curve from SM_CC_Engine into SM_CC_Engine_Set, redraws it and applies it. Manual
        /// mode checks the button for DefManualDuty, whose Checked handler applies it.
        /// </summary>
        private void Button_Default_Click(object sender, RoutedEventArgs e)
        {
            {
                switch (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex])
                {
                    case 1:
                        #region CurMode Smart
                        // Both the copy and the redraw cover only the first SmartFAN_Level_Count
                        // levels.
                        for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                        {
                            DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i] = DataCenter.SM_CC_Engine.DefSmartFAN_Info[CurFanIndex].Level_T[i];
                            DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i] = DataCenter.SM_CC_Engine.DefSmartFAN_Info[CurFanIndex].Level_D[i];
                            _View_SamrtFAN.SetSmartBall(i + 1, DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i], DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i]);
                        }
                        CalculBallPoint();
                        ApplyFanControl();
                        #endregion
                        // The warning is hidden here without rechecking the restored first point's
                        // duty.
                        Border_Warning.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        #region CurMode Manual
                        // The button is looked up by its text. If no button shows the default
                        // duty, such as 25 on a three-step dial, nothing changes. A button that is
                        // already checked raises no Checked event, so nothing is sent in that case
                        // either.
                        GetIndex = List_SelectButton.FindIndex(x => Convert.ToInt32(x.Content) == DataCenter.SM_CC_Engine_Set.DefManualDuty[CurFanIndex]);
                        if (GetIndex > -1)
                        { List_SelectButton[GetIndex].IsChecked = true; }

                        #endregion
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a 65 by 65 hit box centred on each curve point in chart coordinates, using the
        /// same scale as the mouse handlers: 12.92 per degree across, and 6.73 per duty percent
        /// down from duty 100 at the top. For T 50 and D 60, the box spans 613.5 to 678.5 across
        /// and 236.7 to 301.7 down. It must run after any change of fan or of SM_CC_Engine_Set
        /// levels; otherwise hovering and dragging hit outdated boxes.
        /// </summary>
        private void CalculBallPoint()
        {
            for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
            {
                // A fresh array is created per level on each call. Slots past the level count keep
                // whatever they held, but no loop reads them.
                CurBorderPoint[i] = new double[4];
                CurBorderPoint[i][0] = DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i] * 12.92 - 32.5;
                CurBorderPoint[i][1] = (100 - DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i]) * 6.73 - 32.5;
                CurBorderPoint[i][2] = CurBorderPoint[i][0] + 65;
                CurBorderPoint[i][3] = CurBorderPoint[i][1] + 65;
            }
        }
        /// <summary>
        /// Shows the tip for curve point FanIndex, or hides it for -1. Text and position are
        /// rebuilt only when the tip was hidden or a different point is hovered, so repeated moves
        /// over one point do no work. Fahrenheit is rounded here: T 37 gives 66.6, which rounds to
        /// 67, plus 32 makes 99.
        /// </summary>
        private void Show_FAN_Tip(int FanIndex)
        {
            if (FanIndex == -1)
            {
                if (Grid_Tip.Visibility != Visibility.Hidden)
                {
                    Grid_Tip.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                if (Grid_Tip.Visibility != Visibility.Visible || FanIndex != FanTipIndex)
                {
                    FanTipIndex = FanIndex;
                    Grid_Tip.Visibility = Visibility.Visible;
                    Label_FAN_Tip.Text = string.Format(DataCenter.TheCulture, "{0}% {1}°C/{2}°F", DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[FanIndex],
                                                                                                   DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[FanIndex],
                                                                                                   Convert.ToInt32(DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[FanIndex] * 9 / 5.0) + 32);
                    // Placed at fixed offsets from the box's bottom-right corner.
                    Grid_Tip.Margin = new Thickness(920 + CurBorderPoint[FanIndex][2] + 110, 364 + CurBorderPoint[FanIndex][3] + 90, 0, 0);
                }
            }
        }
        /// <summary>
        /// Starts a drag when the press lands within 3 units of a curve point on both axes. X 646
        /// and Y 269.2 give T 50 and D 60, since (673 - 269.2) / 6.73 = 60, inverting
        /// CalculBallPoint. Below the chart, D is held at 0, and Convert.ToByte rounds to the
        /// nearest whole number.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Grid_Tip.Visibility = Visibility.Hidden;
            CurPoint = e.GetPosition(_View_SamrtFAN);
            MoveT = Convert.ToByte(CurPoint.X / 12.92);
            MoveD = Convert.ToByte(Math.Max(0d, (673 - CurPoint.Y) / 6.73));

            FocusIndex = -1;
            // Chipset and MOS curves never get a focus point, so they cannot be dragged.
            if (DataCenter._CC_FanControl.List_Fan_IDIndex != DataCenter.List_CC_FanIDIndex_Chipset && DataCenter._CC_FanControl.List_Fan_IDIndex != DataCenter.List_CC_FanIDIndex_MOS)
            {
                for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                {
                    // When points are close together, the first one within reach wins.
                    if (Math.Abs(DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i] - MoveT) < 3 && Math.Abs(DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i] - MoveD) < 3)
                    {
                        FocusIndex = i;
                        break;
                    }
                }
            }                     
        }
        /// <summary>
        /// A drag is sent once, on release; while moving, only SM_CC_Engine_Set and the chart
        /// change.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (FocusIndex > -1)
            {
                CalculBallPoint();
                ApplyFanControl();
            }
            FocusIndex = -1;
        }
        /// <summary>
        /// While dragging, moves the focused point within the limits set by its neighbours.
        /// Otherwise it hit-tests the hover boxes to show a tip and highlight a point.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (FocusIndex > -1)
            {
                CurPoint = e.GetPosition(_View_SamrtFAN);
                MoveT = Convert.ToByte(CurPoint.X / 12.92);
                // Values are capped at 100 on both axes.
                if (MoveT > 100)
                {
                    MoveT = 100;
                }
                else if (MoveT < 0)
                {
                    MoveT = 0;
                }
                MoveD = Convert.ToByte(Math.Max(0d, (673 - CurPoint.Y) / 6.73));
                if (MoveD > 100)
                {
                    MoveD = 100;
                }
                else if (MoveD < 0)
                {
                    MoveD = 0;
                }

                if (FocusIndex > -1)
                {
                    // Each point must stay strictly between its neighbours on both axes, so the
                    // curve keeps rising. With neighbours at (30, 40) and (60, 70), a move to (45,
                    // 55) is taken and a move to (45, 75) is ignored, leaving the point where it
                    // was. The first point is bounded only by the next, and the last only by the
                    // previous.
                    if (FocusIndex == 0)
                    {
                        if (MoveT < DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[FocusIndex + 1] && MoveD < DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[FocusIndex + 1])
                        {
                            DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[FocusIndex] = MoveT;
                            DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[FocusIndex] = MoveD;
                            _View_SamrtFAN.SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                        }
                    }
                    else if (FocusIndex == DataCenter.SM_CC_Engine.SmartFAN_Level_Count - 1)
                    {
                        if (MoveT > DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[FocusIndex - 1] && MoveD > DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[FocusIndex - 1])
                        {
                            DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[FocusIndex] = MoveT;
                            DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[FocusIndex] = MoveD;
                            _View_SamrtFAN.SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                        }
                    }
                    else
                    {
                        if (MoveT > DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[FocusIndex - 1] && MoveT < DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[FocusIndex + 1]
                           && MoveD > DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[FocusIndex - 1] && MoveD < DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[FocusIndex + 1])
                        {
                            DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[FocusIndex] = MoveT;
                            DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[FocusIndex] = MoveD;
                            _View_SamrtFAN.SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                        }
                    }

                    // Same duty-40 warning rule as in RadioButton_Checked, rechecked as the first
                    // point moves.
                    if (CurFanID > 3 && CurFanID < 12)
                    {
                        if (DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[0] <= 40)
                        {
                            Border_Warning.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Border_Warning.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        Border_Warning.Visibility = Visibility.Collapsed;
                    }
                }
            }
            else
            {
                CurPoint = e.GetPosition(_View_SamrtFAN);
                GetBool = false;
                // Uses the boxes from the last CalculBallPoint; the first box containing the
                // pointer wins.
                for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                {
                    // The comparisons are strict, so a pointer exactly on a box edge counts as
                    // outside.
                    if (CurPoint.X > CurBorderPoint[i][0] && CurPoint.X < CurBorderPoint[i][2] && CurPoint.Y > CurBorderPoint[i][1] && CurPoint.Y < CurBorderPoint[i][3])
                    {
                        GetBool = true;
                        Show_FAN_Tip(i);
                        _View_SamrtFAN.SetSmartBallColor(i,true);
                        break;
                    }
                }
                // When the pointer is off every box, the tip is hidden and the highlighting is
                // cleared.
                if (!GetBool)
                {
                    Show_FAN_Tip(-1);
                    _View_SamrtFAN.SetSmartBallColor(0, false);
                }
            }

        }

        /// <summary>
        /// Leaving the chart ends a drag as a release would, committing the point where it stopped.
        /// </summary>
        private void _View_SamrtFAN_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid_Tip.Visibility = Visibility.Hidden;
            if (FocusIndex > -1)
            {
                CalculBallPoint();
                ApplyFanControl();
            }
            FocusIndex = -1;
        }

        /// <summary>
        /// Checked handler of each duty button. It turns the dial to the button's Tag angle, stores
        /// its duty and applies it. It is skipped while ManualMode_Angle_Click checks buttons
        /// itself.
        /// </summary>
        private void SelectRadioButton_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bFan_Select_rdButton_IsCheck)
            {
                ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                // Tag holds the angle as text, parsed with DataCenter.TheCulture; Content holds
                // the duty as text.
                Rotate.Angle = Convert.ToDouble((sender as RadioButton).Tag, DataCenter.TheCulture);
                ManualMode_Angle.RenderTransform = Rotate;
                DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex] = Convert.ToInt32((sender as RadioButton).Content);

                // CurManualIndex is recomputed from the duty value, so ApplyFanControl, which
                // reads Array_ManualNum[CurManualIndex], sends the same duty.
                for (int i = 0; i < Array_ManualNum.Length; i++)
                {
                    if (Convert.ToInt32(Array_ManualNum[i]) == DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex])
                    {
                        CurManualIndex = i;
                        break;
                    }
                }
                ApplyFanControl();
            }
        }

        /// <summary>
        /// Asks for confirmation before tuning. For the CPU fan while OCStatus is set and the fan
        /// is not locked, the reboot message replaces the question.
        /// </summary>
        private void Button_FanTune_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_CPU)
            {
                if (DataCenter.OCStatus && !DataCenter.LockFan)
                {
                    DataCenter.User_Scenario.ShowRebootMsg_DisableGameBoost();
                }
                else
                {
                    DataCenter.User_Scenario.ShowMessageBox("The Fan Tune function will take a moment to adjust to, so do you want to apply ?", true, MessageType.YesNo, this.TryFindResource("T_BM_Yes") as String, this.TryFindResource("T_No") as String);
                }
            }
            else
            {
                DataCenter.User_Scenario.ShowMessageBox("The Fan Tune function will take a moment to adjust to, so do you want to apply ?", true, MessageType.YesNo, this.TryFindResource("T_BM_Yes") as String, this.TryFindResource("T_No") as String);
            }
        }
        /// <summary>
        /// Starts a tune run: refreshes the mode buttons, shows the wait grid and sends RunFANTune.
        /// ApplyStatus is reset to 0 and WaitUIApply is set to FANTune; this method does not wait
        /// for the result or hide the grid.
        /// </summary>
        public void ApplyFanTune()
        {
            {
                DataCenter.User_Scenario.SyncModeButton();
                DataCenter.User_Scenario.Grid_Wait.Visibility = Visibility.Visible;
                Byte[] byteBuffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "RunFANTune"));
                Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + byteBuffer.Length);
                Array.Copy(byteBuffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, byteBuffer.Length);
                C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                DataCenter.SM_CC_Engine.ApplyStatus = 0;
                DataCenter.WaitUIApply = EnumWaitUIApply.FANTune;
            }
        }
        /// <summary>
        /// Sends the current fan's settings for its stored mode, then reads the settings back and
        /// refreshes the mode buttons. Callers update SM_CC_Engine_Set, and CurManualIndex for
        /// manual mode, first. A CurMode other than 1 or 2 sends nothing but still reads back.
        /// </summary>
        public void ApplyFanControl()
        {
            Byte[] byteBuffer;
            switch (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex])
            {
                case 1:
                    #region CurMode Smart
                    StrBuffer = "";
                    // With no levels, no smart command is sent.
                    if (DataCenter.SM_CC_Engine.SmartFAN_Level_Count > 0)
                    {
                        // Levels are joined as temperature;duty; pairs: (30, 20) and (60, 80) give
                        // 30;20;60;80;, and for fan 5 the command becomes
                        // SetSmartFAN;5;30;20;60;80;.
                        for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                        {
                            StrBuffer = StrBuffer + DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i].ToString() + ";" + DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i].ToString() + ";";
                        }
                        // Fans 13 and 14 get ChipsetFanMode after the last pair, for example
                        // ...;60;80;2 for mode 2.
                        if (CurFanID == 13 || CurFanID == 14)
                        {
                            byteBuffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetSmartFAN;{0};{1}{2}", CurFanID, StrBuffer, DataCenter.ChipsetFanMode));
                        }
                        else
                        {
                            byteBuffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetSmartFAN;{0};{1}", CurFanID, StrBuffer));
                        }
                        // The first 8 bytes of the shared command buffer are kept as they were;
                        // only the payload after them is replaced.
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + byteBuffer.Length);
                        Array.Copy(byteBuffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, byteBuffer.Length);
                        Console.WriteLine(string.Format(DataCenter.TheCulture, "SetSmartFAN;"));
                        byteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        Console.WriteLine(string.Format(DataCenter.TheCulture, "SetSmartFAN;End"));
                    }
                    #endregion
                    break;
                case 2:
                    #region CurMode Manual
                    // The duty is taken from the button position. If CurManualIndex is not a valid
                    // position, the exception is swallowed and the stored duty is sent unchanged.
                    try
                    {
                        DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex] = Convert.ToInt32(Array_ManualNum[CurManualIndex]);
                    }
                    catch(Exception)
                    {
                    }

                    // The command takes the form SetManualFAN;{fan};{duty};, for example
                    // SetManualFAN;5;75;.
                    byteBuffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetManualFAN;{0};{1};", CurFanID, DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex]));
                    Console.WriteLine(string.Format(DataCenter.TheCulture, "SetManualFAN;{0};{1};", CurFanID, DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex]));
                    Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + byteBuffer.Length);
                    Array.Copy(byteBuffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, byteBuffer.Length);
                    byteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    #endregion
                    break;
            }
            DataCollection.DataCollectionSave("4a", "");
            // The settings are read back from the service after every apply, so SM_CC_Engine_Set
            // holds what the service accepted. A missing, short or unparsable reply leaves the
            // local copy as it is.
            byteBuffer = C_Client.SendData(9999, new Byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x02 });
            if (byteBuffer != null && byteBuffer.Length > 1)
            {
                Struct_CC_Engine SetBuffer = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(byteBuffer));
                if (SetBuffer != null)
                {
                    DataCenter.SM_CC_Engine_Set = SetBuffer;
                }
            }

            #region User Scenario Apply
            // Runs after every apply, including when no fan command was sent.
            DataCenter.User_Scenario.SyncModeButton();
            #endregion
        }

        /// <summary>
        /// Reloads both engine snapshots, current data and then settings, each with up to ten tries
        /// 200 ms apart. It then re-checks the radio button for the engine's CurMode under the
        /// guard flag, so the panel is redrawn without anything being sent. Hit boxes are rebuilt
        /// last.
        /// </summary>
        internal void ReLoadFanData()
        {
            // A fixed request is sent first and its reply is not used; the polling below then
            // reads the snapshots.
            C_Client.SendData(9999, new Byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x02 });
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    Byte[] byteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                    if (byteBuffer != null && byteBuffer.Length > 1)
                    {
                        DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(byteBuffer));
                        if (DataCenter.SM_CC_Engine == null)
                        {
                            DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                        }
                        // A reply parsed with MBSupport above 0 ends the retries; otherwise the
                        // loop pauses 200 ms and asks again, at most ten times.
                        if (DataCenter.SM_CC_Engine.MBSupport > 0)
                        {
                            break;
                        }
                    }
                    else
                    {
                        DataCenter._CC_Data.Print("ByteBuffer.Length fail ");
                    }
                }
                catch (Exception PreLoadException)
                {
                    DataCenter._CC_Data.Print("PreLoading CC_Engine fail : " + PreLoadException.Message);
                }
                try
                {
                    Thread.Sleep(200);
                }
                catch (ThreadInterruptedException)
                {
                    Console.WriteLine("Thread '{0}' awoken.",
                        Thread.CurrentThread.Name);
                }
                catch (ThreadAbortException)
                {
                    Console.WriteLine("Thread '{0}' aborted.",
                        Thread.CurrentThread.Name);
                }
                finally
                {
                    Console.WriteLine("Thread '{0}' executing finally block.",
                        Thread.CurrentThread.Name);
                }
            }

            // Settings are polled the same way. A null parse is replaced with a new
            // Struct_CC_Engine, so the reads of SM_CC_Engine_Set below do not meet null.
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    Byte[] SetBuff = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Set);
                    if (SetBuff != null && SetBuff.Length > 1)
                    {
                        DataCenter.SM_CC_Engine_Set = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(SetBuff));
                        if (DataCenter.SM_CC_Engine_Set == null)
                        {
                            DataCenter.SM_CC_Engine_Set = new Struct_CC_Engine();
                        }
                        if (DataCenter.SM_CC_Engine_Set.MBSupport > 0)
                        {
                            break;
                        }
                    }
                    else
                    {
                        DataCenter._CC_Data.Print("ByteBuffer.Length fail ");
                    }
                }
                catch (Exception PreLoadException)
                {
                    DataCenter._CC_Data.Print("PreLoading CC_Engine fail : " + PreLoadException.Message);
                }
                try
                {
                    Thread.Sleep(200);
                }
                catch (ThreadInterruptedException)
                {
                    Console.WriteLine("Thread '{0}' awoken.",
                        Thread.CurrentThread.Name);
                }
                catch (ThreadAbortException)
                {
                    Console.WriteLine("Thread '{0}' aborted.",
                        Thread.CurrentThread.Name);
                }
                finally
                {
                    Console.WriteLine("Thread '{0}' executing finally block.",
                        Thread.CurrentThread.Name);
                }
            }

            DataCenter.bFan_rdButton_IsCheck = true;
            // The engine's mode is copied into the settings copy before the check, so
            // RadioButton_Checked sees no mode switch and sends nothing.
            switch (DataCenter.SM_CC_Engine.CurMode[CurFanIndex])
            {
                case 1:
                    DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = 1;
                    RadioButton_Smart_Fan.IsChecked = true;
                    // The curve is redrawn here as well, because a button that was already checked
                    // raises no Checked event.
                    for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                    {
                        _View_SamrtFAN.SetSmartBall(i + 1, DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i], DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i]);
                    }
                    break;
                case 2:
                    DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = 2;
                    RadioButton_Manual_Fan.IsChecked = true;
                    break;
            }
            // Released only after the redraw, so later user clicks are handled again.
            DataCenter.bFan_rdButton_IsCheck = false;
            CalculBallPoint();
        }
        /// <summary>
        /// Refreshes the speed, temperature and live chart point from SM_CC_Engine for the current
        /// fan. It touches WPF elements, so it must run on the control's UI thread. Nothing is
        /// shown until GetTempIDIndex has been found.
        /// </summary>
        public void ThreadUpdateUI()
        {
            if (GetTempIDIndex > -1)
            {
                FAN_Speed.Text = DataCenter.SM_CC_Engine.CurFanSpeed[CurFanIndex].ToString(DataCenter.TheCulture);
                // Fahrenheit uses integer arithmetic and truncates: 37 gives 333 / 5 = 66, plus 32
                // makes 98, while the tip shows 99 for the same value.
                int TempDisplayValue = DataCenter.CurrentDegree_Temp == 1 ? (DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex] * 9 / 5 + 32) : (DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex]);
                FAN_TempValue.Text = (TempDisplayValue).ToString();
                // A stopped fan is drawn at duty 0, and a negative temperature is drawn at 0.
                if (DataCenter.SM_CC_Engine.CurFanSpeed[CurFanIndex] == 0)
                {
                    _View_SamrtFAN.SetRealBallPoint(DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex] < 0 ? 0 : DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex], 0);
                }
                else
                {
                    _View_SamrtFAN.SetRealBallPoint(DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex] < 0 ? 0 : DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex], DataCenter.SM_CC_Engine.CurFanDuty[CurFanIndex]);
                }
                // Requests a redraw of the whole control after the values change.
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// Each click steps CurManualIndex down one position, raising the duty one step, and wraps
        /// from 100 to the lowest step: 25 on the four-step dial, 50 on the three-step one. The
        /// buttons are set with bFan_Select_rdButton_IsCheck raised so their Checked handler does
        /// not apply, and the single apply comes at the end.
        /// </summary>
        private void ManualMode_Angle_Click(object sender, RoutedEventArgs e)
        {
            CurManualIndex--;                
            if (CurManualIndex < 0)
            {
                if (DataCenter.SM_CC_Engine.CurFanID[CurFanIndex] > 3)
                {
                    CurManualIndex = 2;
                }
                else
                {
                    CurManualIndex = 3;
                }
            }
            ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
            if (DataCenter.SM_CC_Engine.CurFanID[CurFanIndex] > 3)
            {
                Rotate.Angle = Convert.ToDouble(Array_Angle_3[CurManualIndex], DataCenter.TheCulture);
                ManualMode_Angle.RenderTransform = Rotate;
            }
            else
            {
                Rotate.Angle = Convert.ToDouble(Array_Angle_4[CurManualIndex], DataCenter.TheCulture);
                ManualMode_Angle.RenderTransform = Rotate;
            }

            DataCenter.bFan_Select_rdButton_IsCheck = true;
            for (int i = 0; i < FanControlCount; i++)
            {
                if (i == CurManualIndex)
                {
                    List_SelectButton[i].IsChecked = true;
                    // Re-derived from the button text; because the buttons follow Array_ManualNum
                    // order, this gives the same position.
                    CurManualIndex = Array.IndexOf(Array_ManualNum, List_SelectButton[i].Content.ToString());
                }
                else
                {
                    List_SelectButton[i].IsChecked = false;
                }
            }
            DataCenter.bFan_Select_rdButton_IsCheck = false;
            // The duty is stored from the final position and applied once.
            DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex] = Convert.ToInt32(Array_ManualNum[CurManualIndex]);

            ApplyFanControl();
        }

        /// <summary>
        /// Slides both containers in from the left, by the width of Canvas_PopContent, to their
        /// rest position. Each has its own transform, so the two animations run independently.
        /// </summary>
        private void BeginAnimateContentReplacement_BackToOriginal(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            TranslateTransform translate1 = new TranslateTransform();
            TranslateTransform translate2 = new TranslateTransform();
            _uc_profile_setting.RenderTransform = translate2;//背景SETTING
            _pop_content.RenderTransform = translate1;//FAN等可視的內容
            translate2.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));//回到原位 使用者可看到
            translate1.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));
        }
        /// <summary>
        /// Half-second animation with a light overshoot (BackEase with amplitude 0.1, easing out).
        /// whenDone is attached before Freeze because a frozen timeline can no longer be changed;
        /// freezing also lets the same timeline be shared.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            IEasingFunction ease = new BackEase() { Amplitude = 0.1, EasingMode = EasingMode.EaseOut };
            Duration duration = new Duration(TimeSpan.FromSeconds(0.5));//動畫時間
            DoubleAnimation animation = new DoubleAnimation(from, to, duration) { EasingFunction = ease };  //路徑 終點等
            if (whenDone != null)
            {
                animation.Completed += whenDone;
            }
            animation.Freeze();
            return animation;
        }
        /// <summary>
        /// Leaves the fan page for the main view. Unlike FanPage_Back, it does not call
        /// SyncProfileData, and it hides Grid_UC_Profile_Setting and Grid_LockSmartFan at once.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility = Visibility.Collapsed;
            // Marks the main view as the current feature, replacing the FAN_Control value set by
            // Loaded.
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            DataCenter.User_Scenario.Grid_LockSmartFan.Visibility = Visibility.Collapsed;
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
        }
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            FanPage_Back();
        }

        /// <summary>
        /// Toggles the display unit shared in DataCenter.CurrentDegree_Temp: 0 becomes 1 and any
        /// other value becomes 0. It then updates the value, label and chart background;
        /// ThreadUpdateUI picks up the new unit on its next run.
        /// </summary>
        private void FAN_TempUnit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (DataCenter.CurrentDegree_Temp == 0)
            {
                DataCenter.CurrentDegree_Temp = 1;
            }
            else
            {
                DataCenter.CurrentDegree_Temp = 0;
            }
            if (GetTempIDIndex > -1)
            {
                int TempDisplayValue = DataCenter.CurrentDegree_Temp == 1 ? (DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex] * 9 / 5 + 32) : (DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex]);
                FAN_TempValue.Text = (TempDisplayValue).ToString();
            }
            FAN_TempUnit.Text = DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C";
            if (DataCenter.CurrentDegree_Temp == 1)
            {
                img_samrtfan.Source = this.TryFindResource("PNG_pop_fan_bg_smart_f") as ImageSource;
            }
            else
            {
                img_samrtfan.Source = this.TryFindResource("PNG_pop_fan_bg_smart") as ImageSource;
            }
        }
        /// <summary>
        /// Leaves the fan page for the main view, syncing profile data on the way out as Loaded
        /// does on the way in.
        /// </summary>
        public void FanPage_Back()
        {
            DataCenter._Profile_Setting.SyncProfileData();
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
            // Hiding Grid_LockSmartFan is queued at ApplicationIdle priority, so it runs only
            // after the dispatcher has finished higher-priority work already pending, such as
            // layout for the animation just started.
            DataCenter.User_Scenario.Dispatcher.BeginInvoke(
                new Action(() => {
                    DataCenter.User_Scenario.Grid_LockSmartFan.Visibility = Visibility.Collapsed;
                }), DispatcherPriority.ApplicationIdle, null);
        }
    }

}
