/*
 * Runs a WPF fan-control panel that switches the selected fan between a temperature-driven curve
 * and fixed manual duty steps, and sends each change to an engine service as text commands through
 * C_Client.SendData on channel 9999. Fan and temperature data live in two shared engine snapshots
 * on DataCenter: SM_CC_Engine holds current readings and defaults, and SM_CC_Engine_Set holds the
 * values being edited and sent. UserControl_Loaded builds the fan list and layout.
 * ComboBox_FanID_SelectionChanged binds one fan's curve, dial buttons and mode, and the radio,
 * mouse and button handlers edit SM_CC_Engine_Set and end in ApplyFanControl. The flags
 * DataCenter.bFan_rdButton_IsCheck and bFan_Select_rdButton_IsCheck let code set radio buttons
 * without re-running their click logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CS_CommonAPI;
using System.Threading;
using static CS_CommonAPI.EX_JSON;

namespace UC_User_Scenario
{
    /// <summary>
    /// UC_CC_FanControl.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CC_FanControl : UserControl
    {
        /// <summary>
        /// Engine ID of the chosen fan. It is the number placed in the SetSmartFAN, SetManualFAN
        /// and SetSmartFANTemperatureSource commands, and the warning and manual-step switches key
        /// on it. It stays -1 until ComboBox_FanID_SelectionChanged picks a fan.
        /// </summary>
        internal int CurFanID = -1;
        /// <summary>
        /// Position of the chosen fan inside the engine's per-fan arrays (CurMode, SmartFAN_Info,
        /// CurManualDuty, CurFanSpeed and others). -1 means no fan is bound, and most methods then
        /// skip their work.
        /// </summary>
        internal int CurFanIndex = -1;
        /// <summary>
        /// Pairs of fan ID and array index shown in the fan combo, in the same order as its items.
        /// This reference is compared with the DataCenter lists for CPU, PUMP, Chipset and MOS to
        /// choose layout and behavior.
        /// </summary>
        internal List<Fan_IDIndex> List_Fan_IDIndex = null;
        /// <summary>
        /// Combo index written into ComboBox_FanID each time the control loads, which can raise
        /// ComboBox_FanID_SelectionChanged.
        /// </summary>
        internal int SelectedIndex = 0;

        /// <summary>
        /// Temperature ID that the chosen fan follows, read from DefFan_TempID. GetTempIDIndex is
        /// its position in CurTempID and TemperatureValue, found by linear search; when no match
        /// exists, the index keeps its earlier value.
        /// </summary>
        internal int GetTempID = -1;
        internal int GetTempIDIndex = -1;
        /// <summary>
        /// Combo position of the current temperature source. SetComboBox_TempSource sends a command
        /// only when the new selection differs from it, and RestoreComboBox_TempSource writes it
        /// back on rollback.
        /// </summary>
        internal int TempSelectedIndex = 0;

        internal int SYSFan1Index = 0;
        /// <summary>
        /// Base value that is added to the fan combo index to form FanTage, the tag passed to the
        /// cooling wizard page's SetCurrentMode.
        /// </summary>
        internal int SYSFan1Tag;
        internal int EXTFan1Index = 0;
        internal int FanTage;
        /// <summary>
        /// Number of manual dial buttons built for the current fan. It is four, or three when the
        /// engine's fan ID at CurFanIndex is above 3, and it bounds the loops over
        /// List_SelectButton.
        /// </summary>
        internal int FanControlCount = 4;
        /// <summary>
        /// Level whose tooltip is currently shown, so Show_FAN_Tip can skip redrawing while the
        /// pointer stays on the same ball.
        /// </summary>
        internal int FanTipIndex = -1;

        /// <summary>
        /// Index into Array_ManualNum and the angle arrays for the active manual step.
        /// ApplyFanControl turns it back into a duty value, and the dial click steps it downward.
        /// </summary>
        internal int CurManualIndex;
        internal bool GetBool = false;

        internal int GetIndex = -1;

        internal int CurSPDIndex = 0;

        /// <summary>
        /// Set while RestoreComboBox_TempSource moves the selection back, so the SelectionChanged
        /// event that this raises does not send another source change.
        /// </summary>
        internal bool bRestoreCombobox = false;

        internal int CurRows = 2;
        /// <summary>
        /// Curve editor hosted in Canvas_SmartMode. Its levels are set through SetSmartBall with
        /// 1-based numbers, while the arrays in this control use 0-based levels.
        /// </summary>
        internal View_SamrtFAN _View_SamrtFAN = new View_SamrtFAN();
        internal RadioButton RadioButtonBuffer;
        internal Point CurPoint = new Point();
        /// <summary>
        /// Pointer position converted to curve units, temperature and duty. The drag handler caps
        /// both at 100.
        /// </summary>
        internal byte MoveT = 0, MoveD = 0;
        internal int GetID = 0;
        /// <summary>
        /// Manual duty steps, indexed the same way as the angle and margin arrays: index 0 is 100,
        /// 1 is 75, 2 is 50 and 3 is 25. Four-button fans point the dial at 135, 45, 315 and 225
        /// degrees for those steps. Three-button fans use the first three steps with 135, 0 and 225
        /// degrees.
        /// </summary>
        internal string[] Array_ManualNum = (string[])new string[] { "100", "75", "50", "25" };
        internal string[] Array_Angle_4 = (string[])new string[] { "135", "45", "315", "225" };
        internal string[] Array_Angle_3 = (string[])new string[] { "135", "0", "225" };
        /// <summary>
        /// Canvas margins of the dial buttons, one per step in the same order as Array_ManualNum,
        /// for the four- and three-button layouts.
        /// </summary>
        internal Thickness[] Array_Thickness_4 = (Thickness[])new Thickness[] { new Thickness(600, 600, 0, 0), new Thickness(600, 149, 0, 0), new Thickness(155, 149, 0, 0), new Thickness(155, 600, 0, 0) };
        internal Thickness[] Array_Thickness_3 = (Thickness[])new Thickness[] { new Thickness(600, 595, 0, 0), new Thickness(385, 55, 0, 0), new Thickness(155, 595, 0, 0) };

        internal RotateTransform Rotate = new RotateTransform();
        /// <summary>
        /// Temperature IDs in the same order as the items of ComboBox_TempSource, so index i in one
        /// names item i in the other. UserControl_Loaded fills both in one loop, and
        /// SetTempSourceItemEnabledByTempID relies on that pairing.
        /// </summary>
        internal List<Temperature_ID> List_TempSource = new List<Temperature_ID>();
        /// <summary>
        /// Dial buttons of the current fan, rebuilt on every fan change. Button i carries
        /// Array_ManualNum[i] as content and the matching angle as Tag.
        /// </summary>
        internal List<RadioButton> List_SelectButton = new List<RadioButton>();

        /// <summary>
        /// Localized word for fan with a space on each side. It replaces the lowercase "fan" left
        /// in engine fan names.
        /// </summary>
        internal string MultiLang_Fan = "";
        /// <summary>
        /// Level currently being dragged in the curve editor, or -1 when the press did not land
        /// near a ball. Release and leave events commit only when it is set.
        /// </summary>
        internal int FocusIndex = -1;
        internal string StrBuffer = String.Empty;

        /// <summary>
        /// Hit box for each curve level as left, top, right and bottom in editor pixels, filled by
        /// CalculBallPoint. It has ten slots, matching the highest level count that
        /// UserControl_Loaded accepts.
        /// </summary>
        internal double[][] CurBorderPoint = new double[10][];
        /// <summary>
        /// Marks that the open message box is the game-boost reboot prompt. This changes what the
        /// right button does in MessageBox_Click.
        /// </summary>
        internal bool bDisableGameBoost = false;

        internal int count_Event = 0;

        private string RebootStrBuffer;
        private string RebootStr = "";

        internal int[] Lable_SW = { 100, 25, 50, 75 };

        internal Thickness[] Array_CPUFan_Thickness = (Thickness[])new Thickness[]
        {
                new Thickness(1783, 678, 0, 0),
                new Thickness(2120, 1013, 0, 0),
                new Thickness(1783, 1342, 0, 0),
                new Thickness(1450, 1013, 0, 0)
        };

        /// <summary>
        /// Fills the chipset mode list in the order that ComboBox_FanMode_SelectionChanged maps to
        /// modes 1 to 4. It then places the curve editor at a fixed offset and wires its mouse
        /// handlers for hover tips and ball dragging.
        /// </summary>
        public UC_CC_FanControl()
        {
            // Must run first, because the following lines touch named XAML elements that it
            // creates.
            InitializeComponent();

            //Set FanMode items by multi-language 
            ComboBox_FanMode.Items.Add(this.TryFindResource("T_BM_SilenceMode") as string);
            ComboBox_FanMode.Items.Add(this.TryFindResource("T_BM_BalanceMode") as string);
            ComboBox_FanMode.Items.Add(this.TryFindResource("T_BM_BoostMode") as string);
            ComboBox_FanMode.Items.Add(this.TryFindResource("T_BM_ManualMode") as string);

            _View_SamrtFAN.Margin = new Thickness(78, 69, 0, 0);
            _View_SamrtFAN.HorizontalAlignment = HorizontalAlignment.Left;
            _View_SamrtFAN.VerticalAlignment = VerticalAlignment.Top;
            _View_SamrtFAN.ClipToBounds = true;
            // Pressing picks a ball to drag, moving drags it or shows a hover tip, and releasing
            // or leaving the editor commits the drag through ApplyFanControl.
            _View_SamrtFAN.PreviewMouseLeftButtonDown += _View_SamrtFAN_PreviewMouseLeftButtonDown;
            _View_SamrtFAN.PreviewMouseLeftButtonUp += _View_SamrtFAN_PreviewMouseLeftButtonUp;
            _View_SamrtFAN.PreviewMouseMove += _View_SamrtFAN_PreviewMouseMove;
            _View_SamrtFAN.MouseLeave += _View_SamrtFAN_MouseLeave;

            Canvas_SmartMode.Children.Add(_View_SamrtFAN);
        }

        /// <summary>
        /// Prepares the panel each time it is shown. It sets the temperature unit, localizes and
        /// lists the fans of List_Fan_IDIndex, picks the layout for the fan group and saved mode,
        /// and fills the temperature-source list when that feature applies. The per-fan binding
        /// itself happens in ComboBox_FanID_SelectionChanged, which setting the fan combo's
        /// selection can raise.
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // In the cooling wizard the panel is set up only when iCW_FanMode is 3. Otherwise
            // nothing below runs, including the feature marker at the end.
            if (DataCenter.bCoolingWizard)
            {
                if (DataCenter.iCW_FanMode != 3)
                    return;
            }

            // TryFindResource may return null, and the null-conditional then yields just the two
            // spaces.
            MultiLang_Fan = " " + this.TryFindResource("T_Fan")?.ToString() + " ";

            //Set img by CurrentDegree_Temp 
            DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
            if (DataCenter.CurrentDegree_Temp == 1) //Fahrenheit
            {
                // The background art has a Fahrenheit variant; the same choice is made again when
                // the unit label is clicked.
                img_samrtfan.SetResourceReference(Image.SourceProperty, "PNG_pop_fan_bg_smart_f");
            }
            else
            {
                img_samrtfan.SetResourceReference(Image.SourceProperty, "PNG_pop_fan_bg_smart");
            }
            FAN_TempUnit.Text = (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C");

            // Inside the cooling wizard the save button stays and the back button is hidden.
            // Outside it, the save button is hidden and the default button is moved into its
            // place.
            if (DataCenter.bCoolingWizard)
            {
                //ICW Fan Control (Dark) - Fan Control
                this.Button_Save.Content = Convert.ToString(this.TryFindResource("T_US_Save"));

                Button_Back.Visibility = Visibility.Hidden;
                Canvas.SetLeft(_title, 90);
            }
            else
            {
                Button_Save.Visibility = Visibility.Hidden;
                Canvas.SetLeft(Button_Default, 2367);
            }

            // Level counts outside 4 to 10 leave the panel unbuilt. The upper bound keeps
            // CalculBallPoint within the ten slots of CurBorderPoint.
            if ((DataCenter.SM_CC_Engine.SmartFAN_Level_Count > 10) || (DataCenter.SM_CC_Engine.SmartFAN_Level_Count < 4))
                return;

            if (!DataCenter.bCoolingWizard)
            {
                // Outside the wizard the profile data is synced before the fan data below is read.
                DataCenter._Profile_Setting.SyncProfileData();
            }

            //引擎控制是否開放FAN選項
            RadioButton_Smart_Fan.IsEnabled = true;
            RadioButton_Manual_Fan.IsEnabled = true;

            // The fan combo is rebuilt from scratch on each load.
            ComboBox_FanID.Items.Clear();
            if (List_Fan_IDIndex != null)
            {
                for (int i = 0; i < List_Fan_IDIndex.Count; i++)
                {
                    // Engine fan names are raw bytes decoded with the system default code page and
                    // cut to FanNameLenth bytes.
                    StrBuffer = Encoding.Default.GetString(DataCenter.SM_CC_Engine_Set.FanName[List_Fan_IDIndex[i].Index].byFan_Name, 0, DataCenter.SM_CC_Engine_Set.FanName[List_Fan_IDIndex[i].Index].FanNameLenth);

                    // Only the first matching keyword branch runs, so a name containing "CPU" is
                    // never treated as a pump. For example, "SYS Fan 2" becomes the T_SYS_Fan
                    // resource followed by " 2". CHIPSET, MOS, JAF and EZ Conn names are replaced
                    // whole by their resource.
                    if (StrBuffer.Contains("CPU"))
                    {
                        string strCPUFanT = StrBuffer.Replace("CPU Fan", this.TryFindResource("T_CPU_Fan") as string);
                        StrBuffer = strCPUFanT;
                    }
                    else if (StrBuffer.Contains("PUMP"))
                    {
                        string strPmpFanT = "";
                        if (StrBuffer.Contains("SYS"))
                        {
                            strPmpFanT = StrBuffer.Replace("PUMP SYS Fan", this.TryFindResource("T_PUMP_SYS_Fan") as string);
                        }
                        else
                        {
                            strPmpFanT = StrBuffer.Replace("PUMP Fan", this.TryFindResource("T_PUMP_Fan") as string);
                        }
                        StrBuffer = strPmpFanT;
                    }
                    else if (StrBuffer.Contains("SYS"))
                    {
                        string strSysFanT = StrBuffer.Replace("SYS Fan", this.TryFindResource("T_SYS_Fan") as string);
                        StrBuffer = strSysFanT;
                    }
                    else if (StrBuffer.Contains("EXT"))
                    {
                        string strExtFanT = StrBuffer.Replace("EXT Fan", this.TryFindResource("T_EXT_Fan") as string);
                        StrBuffer = strExtFanT;
                    }
                    else if (StrBuffer.Contains("CHIPSET"))
                    {
                        StrBuffer = this.TryFindResource("T_Chipset_Fan") as string;
                    }
                    else if (StrBuffer.Contains("MOS"))
                    {
                        StrBuffer = this.TryFindResource("T_MOS_Fan") as string;
                    }
                    else if (StrBuffer.Contains("JAF"))
                    {
                        StrBuffer = this.TryFindResource("T_JAF_Fan") as string;
                    }
                    else if (StrBuffer.Contains("EZ Conn"))
                    {
                        StrBuffer = this.TryFindResource("T_EZ_Conn_Fan") as string;
                    }
          
                    // Case-sensitive, so only a lowercase "fan" left after the swaps above is
                    // replaced with MultiLang_Fan.
                    StrBuffer = StrBuffer.Replace("fan", MultiLang_Fan);

                    // A name that is already listed is not added again, so the combo can hold
                    // fewer items than List_Fan_IDIndex.
                    if (!ComboBox_FanID.Items.Contains(StrBuffer))
                    {
                        ComboBox_FanID.Items.Add(StrBuffer);
                    }
                }

                ComboBox_FanID.SelectedIndex = SelectedIndex;

                // With a single fan there is nothing to choose, so the combo is hidden.
                if (List_Fan_IDIndex.Count == 1)
                    ComboBox_FanID.Visibility = Visibility.Hidden;
                else
                    ComboBox_FanID.Visibility = Visibility.Visible;

                // Chipset and MOS fans get the four-mode combo instead of the manual button, fan
                // tune and default controls. Their stored ChipsetFanMode 1 to 4 maps to combo
                // index 0 to 3, and a value of 0 leaves the selection as it is.
                if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_MOS)
                {
                    if (DataCenter.ChipsetFanMode > 0)
                        ComboBox_FanMode.SelectedIndex = DataCenter.ChipsetFanMode - 1;

                    RadioButton_Manual_Fan.Visibility = Visibility.Hidden;
                    Button_FanTune.Visibility = Visibility.Hidden;
                    Button_Default.Visibility = Visibility.Hidden;
                    Text_Manual_Fan_Tip.Visibility = Visibility.Visible;
                    ComboBox_FanMode.Visibility = Visibility.Visible;

                    FAN_TempSource.Visibility = Visibility.Hidden;
                    ComboBox_TempSource.Visibility = Visibility.Hidden;
                    FAN_TempName.Visibility = Visibility.Hidden;
                    FAN_TempValue.Visibility = Visibility.Hidden;
                    FAN_TempUnit.Visibility = Visibility.Hidden;
                }
                else
                {
                    ComboBox_FanMode.Visibility = Visibility.Hidden;
                    Text_Manual_Fan_Tip.Visibility = Visibility.Hidden;

                    RadioButton_Manual_Fan.Visibility = Visibility.Visible;
                    Button_FanTune.Visibility = Visibility.Visible;
                    Button_Default.Visibility = Visibility.Visible;

                    // The temperature source picker applies only to fans outside the CPU, PUMP,
                    // Chipset and MOS lists, and only while the engine's OtherStatus[5] is 1.
                    if (DataCenter._CC_FanControl.List_Fan_IDIndex != DataCenter.List_CC_FanIDIndex_CPU 
                        && DataCenter._CC_FanControl.List_Fan_IDIndex != DataCenter.List_CC_FanIDIndex_PUMP 
                        && DataCenter._CC_FanControl.List_Fan_IDIndex != DataCenter.List_CC_FanIDIndex_Chipset 
                        && DataCenter._CC_FanControl.List_Fan_IDIndex != DataCenter.List_CC_FanIDIndex_MOS
                        && DataCenter.SM_CC_Engine.OtherStatus[5] == (byte)1)
                    {
                        // The temperature controls become visible here only in smart mode. The
                        // source list below is filled in either mode.
                        if (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] == 1) //Smart
                        {
                            FAN_TempSource.Visibility = Visibility.Visible;
                            ComboBox_TempSource.Visibility = Visibility.Visible;
                            FAN_TempName.Visibility = Visibility.Visible;
                            FAN_TempValue.Visibility = Visibility.Visible;
                            FAN_TempUnit.Visibility = Visibility.Visible;
                        }

                        // List and combo are cleared and refilled together, keeping their
                        // positions paired.
                        ComboBox_TempSource.Items.Clear();
                        List_TempSource.Clear();
                        for (int i = 0; i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
                        {
                            // Only IDs below 21 are listed. Each item's text is the resource whose
                            // key is the enum name of the ID.
                            if (DataCenter.SM_CC_Engine.CurTempID[i] < 21)
                            {
                                List_TempSource.Add((Temperature_ID)DataCenter.SM_CC_Engine.CurTempID[i]);
                                ComboBoxItem comboItemTemp = new ComboBoxItem
                                {
                                    Content = this.TryFindResource(Enum.GetName(typeof(Temperature_ID), DataCenter.SM_CC_Engine.CurTempID[i])) as string,
                                    IsEnabled = true
                                };
                                ComboBox_TempSource.Items.Add(comboItemTemp);
                            }
                        }

                        // The last match wins. Without a match, TempSelectedIndex keeps its
                        // previous value.
                        if (CurFanIndex > -1)
                        {
                            for (int i = 0; i < List_TempSource.Count; i++)
                            {
                                if ((int)List_TempSource[i] == (int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[CurFanIndex])
                                {
                                    TempSelectedIndex = i;
                                }
                            }
                        }
                        // A changed selection raises ComboBox_TempSource_SelectionChanged, which
                        // can send a source change to the engine.
                        ComboBox_TempSource.SelectedIndex = TempSelectedIndex;
                    }
                    else
                    {
                        // Without a temperature source, the layout follows the saved mode. Smart
                        // mode uses the compact curve layout, and manual mode shifts name and
                        // speed to the right and hides the range text.
                        switch (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex])
                        {
                            case 1: //Smart
                                if ((DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_CPU 
                                || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_PUMP 
                                || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset 
                                || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_MOS)
                                || DataCenter.SM_CC_Engine.OtherStatus[5] == (byte)0)
                                {
                                    // Compact smart layout with the temperature readout hidden.
                                    // The else arm moves the labels down to make room for the
                                    // source picker and its reading.
                                    FAN_Name.Margin = new Thickness(186, 702, 0, 0);
                                    FAN_Speed.Margin = new Thickness(186, 764, 0, 0);
                                    FAN_RPM.Margin = new Thickness(485, 824, 0, 0);
                                    TextBlock_FanRange.Margin = new Thickness(186, 909, 0, 0);
                                    TextBlock_TemperatureRange.Margin = new Thickness(186, 959, 0, 0);

                                    Border_Warning.Visibility = Visibility.Hidden;

                                    FAN_TempSource.Visibility = Visibility.Hidden;
                                    ComboBox_TempSource.Visibility = Visibility.Hidden;
                                    FAN_TempName.Visibility = Visibility.Hidden;
                                    FAN_TempValue.Visibility = Visibility.Hidden;
                                    FAN_TempUnit.Visibility = Visibility.Hidden;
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
                                break;
                            case 2: //Manual
                                // Manual layout, with the labels moved right beside the dial and
                                // the curve range text hidden.
                                FAN_Name.Margin = new Thickness(351, 702, 0, 0);
                                FAN_Speed.Margin = new Thickness(351, 764, 0, 0);
                                FAN_RPM.Margin = new Thickness(650, 824, 0, 0);
                                TextBlock_FanRange.Visibility = Visibility.Hidden;
                                TextBlock_TemperatureRange.Visibility = Visibility.Hidden;

                                Border_Warning.Visibility = Visibility.Hidden;

                                FAN_TempSource.Visibility = Visibility.Hidden;
                                ComboBox_TempSource.Visibility = Visibility.Hidden;
                                FAN_TempName.Visibility = Visibility.Hidden;
                                FAN_TempValue.Visibility = Visibility.Hidden;
                                FAN_TempUnit.Visibility = Visibility.Hidden;
                                break;
                        }
                    }
                }
            }

            // Refreshes the hit boxes from the edited curve so hover tips line up with the balls.
            CalculBallPoint();

            #region call by Main Menu Button
            //無論是單按方向鍵或是其他意外進入FAN Control Win,都要正確的設定DataCenter._CC_CurFeatures進行控制 
            DataCenter._CC_CurFeatures = EnumFeatures.FAN_Control;
            #endregion
        }
        //以 隱藏 方式離開 FAN CONTROL UC
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing both mode buttons means the next load's IsChecked = true is a real change
            // and raises Checked again. The flag makes RadioButton_Click ignore anything raised in
            // between.
            DataCenter.bFan_rdButton_IsCheck = true;
            RadioButton_Smart_Fan.IsChecked = false;
            RadioButton_Manual_Fan.IsChecked = false;
            DataCenter.bFan_rdButton_IsCheck = false;
        }

        /// <summary>
        /// Handles the mode radio buttons. It may first show the game-boost reboot prompt for the
        /// CPU fan, then lays out smart or manual mode and loads the curve or dial for the current
        /// fan. It switches CurMode and sends when needed, and ends by calling RadioButton_Click,
        /// which repeats the layout and, in the wizard, reports the mode to the wizard page.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Buttons without a Tag are ignored entirely.
            if ((sender as RadioButton).Tag == null)
                return;

            // In the wizard, the prompt appears only for the CPU fan while OCStatus is set and
            // iCW_FanMode is 3, using this control's own box. Outside the wizard, the prompt goes
            // through User_Scenario and is skipped while LockFan is set.
            if (DataCenter.bCoolingWizard)
            {
                if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_CPU && DataCenter.OCStatus)
                {
                    if (DataCenter.iCW_FanMode == 3)
                    {
                        ShowRebootMsg_DisableGameBoost();
                    }
                }
            }
            else
            {
                if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_CPU)
                {
                    if (DataCenter.OCStatus && !DataCenter.LockFan)
                    {
                        DataCenter.User_Scenario.ShowRebootMsg_DisableGameBoost();
                    }
                }
            }

            // Tag "Smart" selects the curve. Any other tag is treated as manual.
            if ((sender as RadioButton).Tag.Equals("Smart"))
            {
                if ((DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_CPU 
                    || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_PUMP 
                    || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset 
                    || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_MOS )
                    || DataCenter.SM_CC_Engine.OtherStatus[5] == (byte)0)
                {
                    FAN_Name.Margin = new Thickness(186, 702, 0, 0);
                    FAN_Speed.Margin = new Thickness(186, 764, 0, 0);
                    FAN_RPM.Margin = new Thickness(485, 824, 0, 0);
                    TextBlock_FanRange.Margin = new Thickness(186, 909, 0, 0);
                    TextBlock_TemperatureRange.Margin = new Thickness(186, 959, 0, 0);
                    TextBlock_FanRange.Visibility = Visibility.Visible;
                    TextBlock_TemperatureRange.Visibility = Visibility.Visible;

                    Border_Warning.Visibility = Visibility.Hidden;

                    FAN_TempSource.Visibility = Visibility.Hidden;
                    ComboBox_TempSource.Visibility = Visibility.Hidden;
                    FAN_TempName.Visibility = Visibility.Hidden;
                    FAN_TempValue.Visibility = Visibility.Hidden;
                    FAN_TempUnit.Visibility = Visibility.Hidden;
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

                // The range text is made visible on both layout paths.
                TextBlock_FanRange.Visibility = Visibility.Visible;
                TextBlock_TemperatureRange.Visibility = Visibility.Visible;

                Canvas_SmartMode.Visibility = Visibility.Visible;
                Canvas_ManualMode.Visibility = Visibility.Hidden;

                if (CurFanIndex > -1)
                {
                    // Finds where the fan's temperature source sits in CurTempID, so the live
                    // point can be placed at the current reading.
                    GetTempID = (int)DataCenter.SM_CC_Engine.DefFan_TempID[CurFanIndex];

                    for (int i = 0; i < DataCenter.SM_CC_Engine.CurTempID.Length; i++)
                    {
                        if (DataCenter.SM_CC_Engine.CurTempID[i] == GetTempID)
                        {
                            GetTempIDIndex = i;
                            break;
                        }
                    }

                    if (GetTempIDIndex > -1)
                    {
                        // A stopped fan (speed 0 or below) puts the live point at duty 0 instead
                        // of the reported duty.
                        _View_SamrtFAN.SetRealBallStartPoint(
                          DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex],
                          (DataCenter.SM_CC_Engine.CurFanSpeed[CurFanIndex] <= 0) ? 0 : DataCenter.SM_CC_Engine.CurFanDuty[CurFanIndex]);
                    }

                    // Level i is drawn as ball i + 1 from the edited curve.
                    for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                    {
                        _View_SamrtFAN.SetSmartBall(i + 1, DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i], DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i]);
                    }

                    // For these fan IDs, a first-level duty of 40 or less shows Border_Warning.
                    // For example, Level_D[0] of 40 shows it and 41 hides it. Any other ID hides
                    // it here.
                    switch (CurFanID)
                    {
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                        case 15:
                        case 16:
                            if (DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[0] <= 40)
                            {
                                Border_Warning.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                Border_Warning.Visibility = Visibility.Hidden;
                            }
                            break;
                        default:
                            Border_Warning.Visibility = Visibility.Hidden;
                            break;
                    }

                    // The chipset mode combo is shown again for Chipset and MOS in smart mode; the
                    // manual branch collapses it.
                    if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_MOS)
                    {
                        ComboBox_FanMode.Visibility = Visibility.Visible;
                    }
                    // In the wizard the current settings are always sent. Outside it they are sent
                    // only when the fan was in manual mode and is now switched to smart.
                    if (DataCenter.bCoolingWizard)
                    {
                        ApplyFanControl();
                    }
                    else if (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] == 2) //Manual
                    {
                        DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = 1; //Smart
                        ApplyFanControl();
                    }
                }
            }
            else //Manual
            {
                FAN_Name.Margin = new Thickness(351, 702, 0, 0);
                FAN_Speed.Margin = new Thickness(351, 764, 0, 0);
                FAN_RPM.Margin = new Thickness(650, 824, 0, 0);
                TextBlock_FanRange.Visibility = Visibility.Hidden;
                TextBlock_TemperatureRange.Visibility = Visibility.Hidden;

                Border_Warning.Visibility = Visibility.Hidden;

                FAN_TempSource.Visibility = Visibility.Hidden;
                ComboBox_TempSource.Visibility = Visibility.Hidden;
                FAN_TempName.Visibility = Visibility.Hidden;
                FAN_TempValue.Visibility = Visibility.Hidden;
                FAN_TempUnit.Visibility = Visibility.Hidden;

                // All dial buttons are cleared first, so checking the current step below is a
                // change and raises Checked.
                for (int i = 0; i < FanControlCount; i++)
                {
                    List_SelectButton[i].IsChecked = false;
                }

                Canvas_SmartMode.Visibility = Visibility.Hidden;
                Canvas_ManualMode.Visibility = Visibility.Visible;

                if (CurFanIndex > -1)
                {
                    // Duty to step: 100 gives 4 − 4 = 0, 75 gives 1, 50 gives 2 and 25 gives 3.
                    // Integer division drops remainders, so a duty of 60 also gives step 2.
                    CurManualIndex = (int)(4 - DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex] / 25);
                    // Checking raises SelectRadioButton_Click, which writes that step's duty into
                    // CurManualDuty and calls ApplyFanControl.
                    List_SelectButton[CurManualIndex].IsChecked = true;

                    ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                    // Engine fan IDs above 3 use the three-step dial angles, and the rest use the
                    // four-step ones.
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
                        ComboBox_FanMode.Visibility = Visibility.Collapsed;
                    }
                    // Same send rule as smart mode: always in the wizard, otherwise only on a real
                    // switch from smart to manual.
                    if (DataCenter.bCoolingWizard)
                    {
                        ApplyFanControl();
                    }
                    else if (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] == 1) //Smart
                    {
                        DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = 2; //Manual
                        ApplyFanControl();
                    }
                }
            }

            // RadioButton_Click does nothing while bFan_rdButton_IsCheck is set, which is how
            // programmatic checks avoid this second pass.
            RadioButton_Click(sender, e);
        }

        /// <summary>
        /// Public mode switch by number: 1 selects smart and any other value selects manual.
        /// Settings are sent only when the stored mode actually changes. The result of
        /// C_Json.CheckProfile(true) is then reported to the cooling wizard module as
        /// "ComponentName;1" or "ComponentName;0".
        /// </summary>
        public void SetFanMode(int imode)
        {
            if (CurFanIndex > -1)
            {
                if (imode == 1) //Smart
                {
                    if (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] == 2)
                    {
                        DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = 1;
                        ApplyFanControl();
                    }
                }
                else //Manual
                {
                    if (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] == 1)
                    {
                        DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = 2;
                        ApplyFanControl();
                    }
                }

                if (DataCenter.Transfer_ToModule != null)
                {
                    DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "AlertNotSaveStatus", string.Format("{0};{1}", DataCenter.ComponentName, (C_Json.CheckProfile(true) ? 1 : 0)));
                }
            }
        }

        /// <summary>
        /// Second half of a mode switch. It reports the mode to the wizard page, redoes the layout,
        /// shows or collapses the chipset mode combo, and flips CurMode with a send when it
        /// differs. It does nothing while bFan_rdButton_IsCheck is set.
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bFan_rdButton_IsCheck)
            {
                if ((sender as RadioButton).Tag.Equals("Smart"))
                {
                    if (DataCenter.bCoolingWizard && DataCenter._CoolingWizard_CC_FanControl != null)
                    {
                        // FanTage comes from ComboBox_FanID_SelectionChanged. The mode number 1
                        // for smart and 2 for manual matches CurMode.
                        DataCenter._CoolingWizard_CC_FanControl.SetCurrentMode(FanTage, 1);
                    }

                    if ((DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_CPU
                    || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_PUMP
                    || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset
                    || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_MOS)
                    || DataCenter.SM_CC_Engine.OtherStatus[5] == (byte)0)
                    {
                        FAN_Name.Margin = new Thickness(186, 702, 0, 0);
                        FAN_Speed.Margin = new Thickness(186, 764, 0, 0);
                        FAN_RPM.Margin = new Thickness(485, 824, 0, 0);
                        TextBlock_FanRange.Margin = new Thickness(186, 909, 0, 0);
                        TextBlock_TemperatureRange.Margin = new Thickness(186, 959, 0, 0);
                        TextBlock_FanRange.Visibility = Visibility.Visible;
                        TextBlock_TemperatureRange.Visibility = Visibility.Visible;

                        Border_Warning.Visibility = Visibility.Hidden;

                        FAN_TempSource.Visibility = Visibility.Hidden;
                        ComboBox_TempSource.Visibility = Visibility.Hidden;
                        FAN_TempName.Visibility = Visibility.Hidden;
                        FAN_TempValue.Visibility = Visibility.Hidden;
                        FAN_TempUnit.Visibility = Visibility.Hidden;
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

                    if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_MOS)
                    {
                        ComboBox_FanMode.Visibility = Visibility.Visible;
                    }

                    // The mode is flipped and sent only when it still differs, so a repeat of the
                    // same choice sends nothing.
                    if (CurFanIndex > -1)
                    {
                        if (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] == 2) //Manual
                        {
                            DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = 1; //Smart
                            ApplyFanControl();
                        }
                    }
                }
                else
                {
                    if (DataCenter.bCoolingWizard && DataCenter._CoolingWizard_CC_FanControl != null)
                    {
                        DataCenter._CoolingWizard_CC_FanControl.SetCurrentMode(FanTage, 2);
                    }

                    FAN_Name.Margin = new Thickness(351, 702, 0, 0);
                    FAN_Speed.Margin = new Thickness(351, 764, 0, 0);
                    FAN_RPM.Margin = new Thickness(650, 824, 0, 0);
                    TextBlock_FanRange.Visibility = Visibility.Hidden;
                    TextBlock_TemperatureRange.Visibility = Visibility.Hidden;

                    Border_Warning.Visibility = Visibility.Hidden;

                    FAN_TempSource.Visibility = Visibility.Hidden;
                    ComboBox_TempSource.Visibility = Visibility.Hidden;
                    FAN_TempName.Visibility = Visibility.Hidden;
                    FAN_TempValue.Visibility = Visibility.Hidden;
                    FAN_TempUnit.Visibility = Visibility.Hidden;

                    if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_MOS)
                    {
                        // Collapsed rather than Hidden, so the combo takes no layout space in
                        // manual mode.
                        ComboBox_FanMode.Visibility = Visibility.Collapsed;
                    }

                    if (CurFanIndex > -1)
                    {
                        if (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] == 1) //Smart
                        {
                            DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = 2; //Manual
                            ApplyFanControl();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Binds the panel to the fan picked in the combo. It resolves ID and index, shows name and
        /// speed, locates the temperature source, loads the curve and live point, and rebuilds the
        /// dial buttons. Finally it checks the mode button that matches the saved mode, which runs
        /// RadioButton_Checked for the remaining layout.
        /// </summary>
        public void ComboBox_FanID_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Unchecking both first makes the IsChecked = true at the end a real change, so
            // Checked is raised. The flag keeps RadioButton_Click out of it.
            DataCenter.bFan_rdButton_IsCheck = true;
            RadioButton_Smart_Fan.IsChecked = false;
            RadioButton_Manual_Fan.IsChecked = false;
            DataCenter.bFan_rdButton_IsCheck = false;

            if (ComboBox_FanID.SelectedIndex > -1 && List_Fan_IDIndex != null)
            {
                // The combo index doubles as an index into List_Fan_IDIndex.
                CurFanID = List_Fan_IDIndex[ComboBox_FanID.SelectedIndex].ID;
                CurFanIndex = List_Fan_IDIndex[ComboBox_FanID.SelectedIndex].Index;

                // FanTage is recomputed only for engine fan IDs 4 to 11; other fans keep the value
                // it already had.
                if (DataCenter.SM_CC_Engine.CurFanID[CurFanIndex] >= 4 && DataCenter.SM_CC_Engine.CurFanID[CurFanIndex] <= 11)
                {
                    FanTage = DataCenter._CC_FanControl.SYSFan1Tag + ComboBox_FanID.SelectedIndex;
                }

                // The combo's displayed text becomes both the page title and the fan label.
                _title.Text = ComboBox_FanID.SelectedValue.ToString();
                FAN_Name.Text = ComboBox_FanID.SelectedValue.ToString() + " ";
                FAN_Speed.Text = DataCenter.SM_CC_Engine.CurFanSpeed[CurFanIndex].ToString(DataCenter.TheCulture);

                //Temp ID Index
                GetTempID = (int)DataCenter.SM_CC_Engine.DefFan_TempID[CurFanIndex];

                for (int i = 0; i < DataCenter.SM_CC_Engine.CurTempID.Length; i++)
                {
                    if (DataCenter.SM_CC_Engine.CurTempID[i] == GetTempID)
                    {
                        GetTempIDIndex = i;
                        break;
                    }
                }

                // Looser than the check in UserControl_Loaded: only the CPU and PUMP lists are
                // excluded here.
                if (DataCenter._CC_FanControl.List_Fan_IDIndex != DataCenter.List_CC_FanIDIndex_CPU 
                    && DataCenter._CC_FanControl.List_Fan_IDIndex != DataCenter.List_CC_FanIDIndex_PUMP 
                    && DataCenter.SM_CC_Engine.OtherStatus[5] == (byte)1)
                {
                    for (int i = 0; i < List_TempSource.Count; i++)
                    {
                        if ((int)List_TempSource[i] == (int)DataCenter.SM_CC_Engine.DefFan_TempID[CurFanIndex])
                        {
                            TempSelectedIndex = i;
                        }
                    }

                    ComboBox_TempSource.SelectedIndex = TempSelectedIndex;
                }

                #region SmartFAN
                if (GetTempIDIndex > -1)
                {
                    _View_SamrtFAN.SetRealBallStartPoint(
                        DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex],
                        (DataCenter.SM_CC_Engine.CurFanSpeed[CurFanIndex] <= 0) ? 0 : DataCenter.SM_CC_Engine.CurFanDuty[CurFanIndex]);

                    // When a registry key Setting\FANn exists for this fan ID, the curve comes
                    // from the edit set SM_CC_Engine_Set. Otherwise it comes from the engine's
                    // current data. For example, fan ID 5 checks Setting\FAN5. The manual step
                    // below uses the same rule.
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

                    // Recomputed after the balls are set, so hover hit boxes follow the curve of
                    // the newly chosen fan.
                    CalculBallPoint();
                }
                #endregion

                #region ManualFAN
                // Dial buttons and their canvas are emptied, so a fan with a different step count
                // starts clean.
                List_SelectButton.Clear();
                Canvas_ManualMode_Control.Children.Clear();
                ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);

                if (C_Registry.IsKeyExist(string.Format(DataCenter.TheCulture, "Setting\\FAN{0}", CurFanID)))
                {
                    CurManualIndex = (int)(4 - DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex] / 25);
                }
                else
                {
                    CurManualIndex = (int)(4 - DataCenter.SM_CC_Engine.CurManualDuty[CurFanIndex] / 25);
                }

                // IDs 13 and 14 skip this block and keep the previous FanControlCount and dial
                // angle.
                if (CurFanID != 13 && CurFanID != 14) //Chipset, MOS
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

                // Each button shows its duty as content and carries its dial angle as Tag;
                // SelectRadioButton_Click reads both. The dial background switches between four-
                // and three-step art. Handlers are attached to Checked, so only a button that
                // becomes checked reports.
                for (int i = 0; i < FanControlCount; i++)
                {
                    RadioButtonBuffer = new RadioButton();
                    RadioButtonBuffer.SetResourceReference(RadioButton.StyleProperty, "Style_RadioButton_FanControl2");
                    RadioButtonBuffer.Content = Array_ManualNum[i];
                    if (FanControlCount == 4)
                    {
                        RadioButtonBuffer.Margin = Array_Thickness_4[i];
                        RadioButtonBuffer.Tag = Array_Angle_4[i];
                        ImageGameBoost_CPUFan.SetResourceReference(Image.SourceProperty, "PNG_GameBoost_CPUFan");
                    }
                    else if (FanControlCount == 3)
                    {
                        RadioButtonBuffer.Margin = Array_Thickness_3[i];
                        RadioButtonBuffer.Tag = Array_Angle_3[i];
                        ImageGameBoost_CPUFan.SetResourceReference(Image.SourceProperty, "PNG_pop_fan_bg_manual_3");
                    }
                    RadioButtonBuffer.Checked += SelectRadioButton_Click;

                    List_SelectButton.Add(RadioButtonBuffer);
                    Canvas_ManualMode_Control.Children.Add(List_SelectButton[i]);
                }
                #endregion

                // The mode button is checked under the flag, so RadioButton_Checked does layout
                // and curve loading while RadioButton_Click is skipped.
                DataCenter.bFan_rdButton_IsCheck = true;
                switch (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex])
                {
                    case 1: //Smart

                        if ((DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_CPU 
                            || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_PUMP 
                            || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset 
                            || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_MOS)
                            || DataCenter.SM_CC_Engine.OtherStatus[5] == (byte)0)
                        {
                            FAN_Name.Margin = new Thickness(186, 702, 0, 0);
                            FAN_Speed.Margin = new Thickness(186, 764, 0, 0);
                            FAN_RPM.Margin = new Thickness(485, 824, 0, 0);
                            TextBlock_FanRange.Margin = new Thickness(186, 909, 0, 0);
                            TextBlock_TemperatureRange.Margin = new Thickness(186, 959, 0, 0);

                            Border_Warning.Visibility = Visibility.Hidden;

                            FAN_TempSource.Visibility = Visibility.Hidden;
                            ComboBox_TempSource.Visibility = Visibility.Hidden;
                            FAN_TempName.Visibility = Visibility.Hidden;
                            FAN_TempValue.Visibility = Visibility.Hidden;
                            FAN_TempUnit.Visibility = Visibility.Hidden;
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
                        // Smart mode also refreshes speed, temperature and the live point at once.
                        ThreadUpdateUI();
                        break;

                    case 2: //Manual
                        FAN_Name.Margin = new Thickness(351, 702, 0, 0);
                        FAN_Speed.Margin = new Thickness(351, 764, 0, 0);
                        FAN_RPM.Margin = new Thickness(650, 824, 0, 0);
                        TextBlock_FanRange.Visibility = Visibility.Hidden;
                        TextBlock_TemperatureRange.Visibility = Visibility.Hidden;

                        Border_Warning.Visibility = Visibility.Hidden;

                        FAN_TempSource.Visibility = Visibility.Hidden;
                        ComboBox_TempSource.Visibility = Visibility.Hidden;
                        FAN_TempName.Visibility = Visibility.Hidden;
                        FAN_TempValue.Visibility = Visibility.Hidden;
                        FAN_TempUnit.Visibility = Visibility.Hidden;

                        RadioButton_Manual_Fan.IsChecked = true;
                        break;
                }
                DataCenter.bFan_rdButton_IsCheck = false;
            }
        }

        /// <summary>
        /// Maps the combo's index 0, 1 and 2 to ChipsetFanMode 1, 2 and 3, and anything else,
        /// including -1, to 4. It then syncs chipset data, redraws the curve from SM_CC_Engine_Set
        /// and sends it. ApplyFanControl appends ChipsetFanMode only for fan IDs 13 and 14.
        /// </summary>
        private void ComboBox_FanMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_FanMode.SelectedIndex == 0)//Silence
            {
                DataCenter.ChipsetFanMode = 1;
            }
            else if (ComboBox_FanMode.SelectedIndex == 1) //Balance
            {
                DataCenter.ChipsetFanMode = 2;
            }
            else if (ComboBox_FanMode.SelectedIndex == 2) //Boost
            {
                DataCenter.ChipsetFanMode = 3;
            }
            else //Manual
            {
                DataCenter.ChipsetFanMode = 4;
            }

            // Runs before the hit boxes and balls are recomputed from SM_CC_Engine_Set.
            DataCenter._ChipsetFAN.Sync_ChipsetFANData();
            CalculBallPoint();

            if (CurFanIndex > -1)
            {
                for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                {
                    _View_SamrtFAN.SetSmartBall(i + 1, DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i], DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i]);
                }
            }
            ApplyFanControl();
        }

        /// <summary>
        /// Sends a new temperature source for the current fan when the combo selection has moved.
        /// It then polls the engine for fresh current data and recomputes GetTempID and
        /// GetTempIDIndex from it. The label is updated even when nothing is sent.
        /// </summary>
        private void SetComboBox_TempSource()
        {
            DataCenter.Print("Old GetTempIDIndex : " + GetTempIDIndex.ToString());
            FAN_TempName.Text = (ComboBox_TempSource.SelectedItem as ComboBoxItem)?.Content?.ToString();

            if (ComboBox_TempSource.SelectedIndex != TempSelectedIndex)
            {
                // The command text is "SetSmartFANTemperatureSource;fanID;tempID", for example
                // "SetSmartFANTemperatureSource;5;3" for fan 5 and temperature ID 3.
                byte[] buffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetSmartFANTemperatureSource;{0};{1}", CurFanID, (int)List_TempSource[ComboBox_TempSource.SelectedIndex]));
                // The text goes after the first eight bytes of the shared transfer buffer.
                // Array.Resize keeps the existing leading bytes and sizes the buffer to fit the
                // text exactly, so no tail from a longer earlier command remains.
                Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + buffer.Length);
                Array.Copy(buffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, buffer.Length);
                Console.WriteLine(string.Format(DataCenter.TheCulture, "SetSmartFANTemperatureSource;"));
                byte[] ByteBuffer_Set_T = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                // Recorded before polling, so a later change is measured against the source just
                // sent.
                TempSelectedIndex = ComboBox_TempSource.SelectedIndex;

                // Up to ten reads. A reply is accepted once it parses and MBSupport is above zero,
                // which breaks out before the wait. Each failed try waits 200 ms on this thread,
                // so a silent engine costs about two seconds plus call time. A reply that does not
                // parse is replaced by an empty Struct_CC_Engine.
                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        ByteBuffer_Set_T = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                        if ((ByteBuffer_Set_T != null) && (ByteBuffer_Set_T.Length > 1))
                        {
                            DataCenter.SM_CC_Engine = JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer_Set_T));
                            if (DataCenter.SM_CC_Engine == null)
                            {
                                DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                            }
                            if (DataCenter.SM_CC_Engine.MBSupport > 0)
                                break;
                        }
                        else
                        {
                            DataCenter.Print("ByteBuffer.Length fail ");
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print($"PreLoading CC_Engine fail : {ex.Message}");
                    }

                    WaitRetry();
                }

                if (CurFanIndex > -1)
                {
                    GetTempID = (int)DataCenter.SM_CC_Engine.DefFan_TempID[CurFanIndex];
                }

                // Searches the refreshed current data. With no match, GetTempIDIndex keeps its old
                // value.
                for (int i = 0; i < DataCenter.SM_CC_Engine.CurTempID.Length; i++)
                {
                    if (DataCenter.SM_CC_Engine.CurTempID[i] == GetTempID)
                    {
                        GetTempIDIndex = i;
                        DataCenter.Print("New GetTempIDIndex : " + GetTempIDIndex.ToString());
                        break;
                    }
                }

                // Copies the new source IDs into the edit set, so later saves and sends use them.
                DataCenter.SM_CC_Engine.DefFan_TempID.CopyTo(DataCenter.SM_CC_Engine_Set.DefFan_TempID, 0);
            }
        }

        /// <summary>
        /// Blocks the calling thread for 200 ms between polls. An interrupt or abort is logged, and
        /// the finally block logs on every call.
        /// </summary>
        private void WaitRetry()
        {
            try
            {
                Thread.Sleep(200);
            }
            catch (ThreadInterruptedException)
            {
                Console.WriteLine("Thread '{0}' awoken.", Thread.CurrentThread.Name);
            }
            catch (ThreadAbortException)
            {
                Console.WriteLine("Thread '{0}' aborted.", Thread.CurrentThread.Name);
            }
            finally
            {
                Console.WriteLine("Thread '{0}' executing finally block.", Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Puts the temperature source combo back to OldSelectedValue, resends that source to the
        /// engine, and re-reads engine data the same way SetComboBox_TempSource does.
        /// bRestoreCombobox stays set for the whole run, so the selection change does not recurse
        /// into SetComboBox_TempSource.
        /// </summary>
        private void RestoreComboBox_TempSource(int OldSelectedValue = 0)
        {
            bRestoreCombobox = true;
            TempSelectedIndex = OldSelectedValue;
            ComboBox_TempSource.SelectedIndex = TempSelectedIndex;
            FAN_TempName.Text = (ComboBox_TempSource.SelectedItem as ComboBoxItem)?.Content?.ToString();
            // Sent every time, unlike SetComboBox_TempSource, so the engine is set back to the old
            // source.
            byte[] buffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetSmartFANTemperatureSource;{0};{1}", CurFanID, (int)List_TempSource[ComboBox_TempSource.SelectedIndex]));
            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + buffer.Length);
            Array.Copy(buffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, buffer.Length);
            Console.WriteLine(string.Format(DataCenter.TheCulture, "SetSmartFANTemperatureSource;"));
            byte[] ByteBuffer_Set_T = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

            for (int i = 0; i < 10; i++)
            {
                try
                {
                    ByteBuffer_Set_T = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                    if ((ByteBuffer_Set_T != null) && (ByteBuffer_Set_T.Length > 1))
                    {
                        DataCenter.SM_CC_Engine = JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer_Set_T));
                        if (DataCenter.SM_CC_Engine == null)
                        {
                            DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                        }
                        if (DataCenter.SM_CC_Engine.MBSupport > 0)
                            break;
                    }
                    else
                    {
                        DataCenter.Print("ByteBuffer.Length fail ");
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print($"PreLoading CC_Engine fail : {ex.Message}");
                }

                WaitRetry();
            }

            if (CurFanIndex > -1)
            {
                GetTempID = (int)DataCenter.SM_CC_Engine.DefFan_TempID[CurFanIndex];
            }

            for (int i = 0; i < DataCenter.SM_CC_Engine.CurTempID.Length; i++)
            {
                if (DataCenter.SM_CC_Engine.CurTempID[i] == GetTempID)
                {
                    GetTempIDIndex = i;
                    DataCenter.Print("Restore GetTempIDIndex : " + GetTempIDIndex.ToString());
                    break;
                }
            }
            DataCenter.SM_CC_Engine.DefFan_TempID.CopyTo(DataCenter.SM_CC_Engine_Set.DefFan_TempID, 0);
            // Cleared only at the end, after the engine data and source IDs are refreshed.
            bRestoreCombobox = false;

        }

        /// <summary>
        /// Enables or disables the combo item for one temperature ID, relying on List_TempSource
        /// and the items sharing positions. Disabling the selected item moves the selection to 0,
        /// which raises ComboBox_TempSource_SelectionChanged and may send a source change.
        /// </summary>
        private void SetTempSourceItemEnabledByTempID(Temperature_ID tempID, bool isEnabled)
        {
            for (int i = 0; i < List_TempSource.Count; i++)
            {
                if (List_TempSource[i] == tempID)
                {
                    // A non-ComboBoxItem entry ends the search without any change.
                    if (!(ComboBox_TempSource.Items[i] is ComboBoxItem comboBoxItem))
                    {
                        break;
                    }
                    comboBoxItem.IsEnabled = isEnabled;
                    if (!isEnabled && ComboBox_TempSource.SelectedIndex == i)
                    {
                        ComboBox_TempSource.SelectedIndex = 0;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Applies a source picked by the user. SetComboBox_TempSource sends it, then the new
        /// source's reading is checked. A negative reading shows the temperature-not-found popup on
        /// User_Scenario and rolls back to the previous selection, while a valid reading reports
        /// two action strings. The handler is ignored while the list is empty or a rollback is in
        /// progress.
        /// </summary>
        private void ComboBox_TempSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_TempSource.Items.Count > 0)
            {
                if (!bRestoreCombobox)
                {
                    int OldSelectedValue = TempSelectedIndex;
                    SetComboBox_TempSource();

                    // The bounds check keeps a stale or unfound GetTempIDIndex from indexing past
                    // TemperatureValue.
                    if (GetTempIDIndex > -1 && GetTempIDIndex < DataCenter.SM_CC_Engine.TemperatureValue.Length)
                    {
                        if (DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex] < 0)
                        {
                            DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Hidden;
                            DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
                            DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Hidden;
                            DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Hidden;
                            DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
                            DataCenter.User_Scenario.image_png.SetResourceReference(Image.SourceProperty, "PNG_pop_warn");
                            DataCenter.User_Scenario.text_Warning.Text = Convert.ToString(this.TryFindResource("T_BM_TempNotFound"));
                            DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;

                            RestoreComboBox_TempSource(OldSelectedValue);
                        }
                        else
                        {
                            // Action names come from enum names with "m_" and underscores removed,
                            // and the source name also loses "_T". For example, a name shaped like
                            // m_AB_T becomes AB. They are sent as
                            // "FeatureName[0]_FanTempSelect_name" and
                            // "FeatureName[0]_FanTempSource_name".
                            string FanName = Enum.GetName(typeof(Fan_ID), CurFanID);
                            FanName = FanName.Replace("m_", "");
                            FanName = FanName.Replace("_", "");
                            C_Client.SendActionData(string.Format(DataCenter.TheCulture, "{0}_FanTempSelect_{1}", DataCenter.FeatureName[0], FanName));

                            string TempSource = Enum.GetName(typeof(Temperature_ID), GetTempID);
                            TempSource = TempSource.Replace("m_", "");
                            TempSource = TempSource.Replace("_T", "");
                            TempSource = TempSource.Replace("_", "");
                            C_Client.SendActionData(string.Format(DataCenter.TheCulture, "{0}_FanTempSource_{1}", DataCenter.FeatureName[0], TempSource));
                        }

                        DataCenter.Print("Current GetTempIDIndex : " + GetTempIDIndex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Restores defaults for the current mode only. Smart mode copies the default curve from
        /// SM_CC_Engine into the edit set, redraws it and sends it. Manual mode checks the dial
        /// button whose duty equals DefManualDuty.
        /// </summary>
        private void Button_Default_Click(object sender, RoutedEventArgs e)
        {
            if (CurFanIndex > -1)
            {
                switch (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex])
                {
                    case 1: //Smart
                        for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                        {
                            DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i] = DataCenter.SM_CC_Engine.DefSmartFAN_Info[CurFanIndex].Level_T[i];
                            DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i] = DataCenter.SM_CC_Engine.DefSmartFAN_Info[CurFanIndex].Level_D[i];
                            _View_SamrtFAN.SetSmartBall(i + 1, DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i], DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i]);
                        }
                        CalculBallPoint();
                        ApplyFanControl();
                        // The warning is cleared without re-checking the default curve's first
                        // level.
                        Border_Warning.Visibility = Visibility.Hidden;
                        break;
                    case 2: //Manual
                        // Checking raises SelectRadioButton_Click, which records the duty and
                        // sends it. If the button is already checked, or no button matches and
                        // FindIndex returns -1, nothing is sent.
                        GetIndex = List_SelectButton.FindIndex(x => Convert.ToInt32(x.Content) == DataCenter.SM_CC_Engine_Set.DefManualDuty[CurFanIndex]);

                        if (GetIndex > -1)
                        {
                            List_SelectButton[GetIndex].IsChecked = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Full reset for the current fan. Chipset and MOS fans go to Balance, mode 2, by setting
        /// the combo, whose SelectionChanged handler sends it if the index changes. Other fans get
        /// the default curve, default manual step and default mode, followed by ApplyFanControl.
        /// </summary>
        public void Default()
        {
            if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_Chipset || DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_MOS)
            {
                DataCenter.ChipsetFanMode = 2; //Balance
                ComboBox_FanMode.SelectedIndex = DataCenter.ChipsetFanMode - 1;
            }
            else
            {
                if (CurFanIndex > -1)
                {
                    for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                    {
                        DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i] = DataCenter.SM_CC_Engine.DefSmartFAN_Info[CurFanIndex].Level_T[i];
                        DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i] = DataCenter.SM_CC_Engine.DefSmartFAN_Info[CurFanIndex].Level_D[i];
                        _View_SamrtFAN.SetSmartBall(i + 1, DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i], DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i]);
                    }

                    CalculBallPoint();
                    Border_Warning.Visibility = Visibility.Hidden;

                    // Checking a step may already send a manual command through
                    // SelectRadioButton_Click, before the mode is reset and sent below.
                    GetIndex = List_SelectButton.FindIndex(x => Convert.ToInt32(x.Content) == DataCenter.SM_CC_Engine_Set.DefManualDuty[CurFanIndex]);

                    if (GetIndex > -1)
                    {
                        List_SelectButton[GetIndex].IsChecked = true;
                    }

                    // The mode is restored last, so the closing ApplyFanControl sends the curve or
                    // duty that belongs to the default mode.
                    DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = DataCenter.SM_CC_Engine.DefMode[CurFanIndex];

                    ApplyFanControl();
                }
            }
        }

        /// <summary>
        /// Copies the edited state of all 15 fans into the profile entry at DataCenter.iCurIndex,
        /// creating the entry and its arrays when they are null. It saves with
        /// Save_SycFANData(false) and reports the profile check to the wizard. Any exception, such
        /// as a source array shorter than 15, is logged, and entries copied before it stay written.
        /// </summary>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataCenter.SM_CC_Engine_Set != null && C_Json.List_Profile_SycFAN != null)
                {
                    if (C_Json.List_Profile_SycFAN.Count > DataCenter.iCurIndex)
                    {
                        if (C_Json.List_Profile_SycFAN[DataCenter.iCurIndex] == null)
                        {
                            DataCenter.Print("current list is null.");
                            // A new entry takes iCW_FanMode and ChipsetFanMode as its mode fields.
                            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex] = new StructData_SyncFan.StructData_Content();
                            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._US_Mode = DataCenter.iCW_FanMode;
                            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._ChipsetFan_Mode_Mode = DataCenter.ChipsetFanMode;
                        }

                        if (C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurManualDuty == null)
                        {
                            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurManualDuty = new int[15];
                        }

                        if (C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info == null)
                        {
                            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info = new Struct_Info_SmartFAN[15];
                        }

                        // ChipsetFanMode is written again so an existing entry also gets the
                        // current value.
                        C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._ChipsetFan_Mode_Mode = DataCenter.ChipsetFanMode;
                        Array.Copy(DataCenter.SM_CC_Engine_Set.CurManualDuty, C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurManualDuty, 15);
                        Array.Copy(DataCenter.SM_CC_Engine_Set.SmartFAN_Info, C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].SmartFAN_Info, 15);

                        if (C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurFan_TempID == null)
                        {
                            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurFan_TempID = new int[15];
                        }

                        // Stores each fan's temperature source as a plain int.
                        for (int i = 0; i < 15; i++)
                        {
                            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex].CurFan_TempID[i] = (int)DataCenter.SM_CC_Engine_Set.DefFan_TempID[i];
                        }
                        C_Json.Save_SycFANData(false);

                        DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "AlertNotSaveStatus", string.Format("{0};{1}", DataCenter.ComponentName, (C_Json.CheckProfile(true) ? 1 : 0)));
                    }
                    else
                    {
                        DataCenter.Print($"iCurIndex Out of Range : {DataCenter.iCurIndex}");
                    }
                }
                else
                {
                    if (DataCenter.SM_CC_Engine_Set == null)
                    {
                        DataCenter.Print("SM_CC_Engine_Set is null");
                    }

                    if (C_Json.List_Profile_SycFAN == null)
                    {
                        DataCenter.Print("List_Profile_SycFAN is null");
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print($"Save button error : {ex.Message}");
            }
        }

        /// <summary>
        /// Recomputes each level's hit box from the edited curve. X is Level_T × 12.92 and Y is
        /// (100 − Level_D) × 6.73, each minus 32.5, giving a 65-pixel square centered on the ball.
        /// For example, T 50 and D 60 give left 613.5, top 236.7, right 678.5 and bottom 301.7.
        /// Nothing runs while no fan is bound.
        /// </summary>
        private void CalculBallPoint()
        {
            if (CurFanIndex > -1)
            {
                for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                {
                    CurBorderPoint[i] = new double[4];
                    CurBorderPoint[i][0] = DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i] * 12.92 - 32.5;
                    CurBorderPoint[i][1] = (100 - DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i]) * 6.73 - 32.5;
                    CurBorderPoint[i][2] = CurBorderPoint[i][0] + 65;
                    CurBorderPoint[i][3] = CurBorderPoint[i][1] + 65;
                }
            }
        }


        /// <summary>
        /// Shows the tooltip for level FanIndex, or hides it for -1. The text reads "D% T°C/F°F"
        /// with F = T × 9 / 5 + 32, so a level at T 50 and D 60 shows "60% 50°C/122°F".
        /// </summary>
        private void Show_FAN_Tip(int FanIndex)
        {
            if (FanIndex == -1)
            {
                if (Grid_Tip.Visibility != Visibility.Hidden && Grid_Tip.Visibility != Visibility.Collapsed)
                {
                    Grid_Tip.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // Skips work while the same tip is already showing, because mouse move calls this
                // on every event.
                if (Grid_Tip.Visibility != Visibility.Visible || FanIndex != FanTipIndex)
                {
                    FanTipIndex = FanIndex;
                    Grid_Tip.Visibility = Visibility.Visible;
                    if (CurFanIndex > -1)
                    {
                        Label_FAN_Tip.Text = string.Format(DataCenter.TheCulture, "{0}% {1}°C/{2}°F",
                            DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[FanTipIndex],
                            DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[FanTipIndex],
                            Convert.ToInt32(DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[FanTipIndex] * 9 / 5.0 + 32));
                    }

                    // The tip sits 110 px right of and 90 px below the hit box's bottom-right
                    // corner, plus the fixed offset 920, 364.
                    Grid_Tip.Margin = new Thickness(920 + CurBorderPoint[FanIndex][2] + 110, 364 + CurBorderPoint[FanIndex][3] + 90, 0, 0);
                }
            }
        }

        // Point Drag, if Focus!=-1 & mouse left button down.
        private void _View_SamrtFAN_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Converts the press to curve units with the inverse of CalculBallPoint's scale: X /
            // 12.92 and (673 − Y) / 6.73, floored at 0. A ball is grabbed when both temperature
            // and duty lie within 3 units of it, and the first match wins. For example, a press at
            // 646, 269 gives T 50 and D 60 and grabs a level at 50/60. Chipset and MOS curves
            // cannot be dragged.
            Grid_Tip.Visibility = Visibility.Collapsed;
            CurPoint = e.GetPosition(_View_SamrtFAN);
            MoveT = Convert.ToByte(CurPoint.X / 12.92);
            MoveD = Convert.ToByte(Math.Max(0d, (673 - CurPoint.Y) / 6.73));
            FocusIndex = -1;
            if (DataCenter._CC_FanControl.List_Fan_IDIndex != DataCenter.List_CC_FanIDIndex_Chipset && DataCenter._CC_FanControl.List_Fan_IDIndex != DataCenter.List_CC_FanIDIndex_MOS)
            {
                if (CurFanIndex > -1)
                {
                    for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                    {
                        if (Math.Abs(DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i] - MoveT) < 3 && Math.Abs(DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i] - MoveD) < 3)
                        {
                            FocusIndex = i;
                            break;
                        }
                    }
                }
            }
        }

        // Point Drag, if Focus = -1, skip set MB in SM_CC_SMART_FAN_INFO.
        private void _View_SamrtFAN_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Commits only if a ball was grabbed: the hit boxes are refreshed and the curve is
            // sent once per drag rather than on every move.
            if (FocusIndex > -1)
            {
                CalculBallPoint();
                ApplyFanControl();
            }
            FocusIndex = -1;

        }

        /// <summary>
        /// While a ball is grabbed, moves it to the pointer as long as the curve stays strictly
        /// increasing. Otherwise it hit-tests the pointer against CurBorderPoint to show the tip
        /// and highlight the ball underneath.
        /// </summary>
        private void _View_SamrtFAN_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (FocusIndex > -1)
            {
                CurPoint = e.GetPosition(_View_SamrtFAN);
                // Convert.ToByte rounds to the nearest whole number, and values above 100 are
                // capped.
                MoveT = Convert.ToByte(CurPoint.X / 12.92);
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
                    if (FocusIndex > -1 && CurFanIndex > -1)
                    {
                        // The first level must stay below the second on both axes, the last must
                        // stay above the one before, and a middle level must lie strictly between
                        // its neighbors on both axes. For example, with neighbors at 40/30 and
                        // 60/50, a move to 50/40 is taken and 60/40 is refused. A refused move
                        // leaves the ball where it was.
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
                            if (MoveT > DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[FocusIndex - 1] && MoveT < DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[FocusIndex + 1])
                            {
                                if (MoveD > DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[FocusIndex - 1] && MoveD < DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[FocusIndex + 1])
                                {
                                    DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[FocusIndex] = MoveT;
                                    DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[FocusIndex] = MoveD;

                                    _View_SamrtFAN.SetSmartBall(FocusIndex + 1, MoveT, MoveD);
                                }
                            }
                        }

                        // Re-evaluates the low-duty warning live as the first level moves, using
                        // the same ID list and 40 threshold as RadioButton_Checked.
                        switch (CurFanID)
                        {
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                            case 8:
                            case 9:
                            case 10:
                            case 11:
                            case 15:
                            case 16:
                                if (DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[0] <= 40)
                                {
                                    Border_Warning.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    Border_Warning.Visibility = Visibility.Hidden;
                                }
                                break;
                            default:
                                Border_Warning.Visibility = Visibility.Hidden;
                                break;
                        }
                    }
                }
            }
            else
            {
                CurPoint = e.GetPosition(_View_SamrtFAN);
                GetBool = false;
                for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                {
                    // Entries stay null until CalculBallPoint has filled them.
                    if (CurBorderPoint[i] != null)
                    {
                        if (CurPoint.X > CurBorderPoint[i][0] && CurPoint.X < CurBorderPoint[i][2] && CurPoint.Y > CurBorderPoint[i][1] && CurPoint.Y < CurBorderPoint[i][3])
                        {
                            GetBool = true;
                            Show_FAN_Tip(i);
                            _View_SamrtFAN.SetSmartBallColor(i, true);
                            break;
                        }
                    }
                }
                // No hit hides the tip and clears highlighting through SetSmartBallColor(0,
                // false).
                if (!GetBool)
                {
                    Show_FAN_Tip(-1);
                    _View_SamrtFAN.SetSmartBallColor(0, false);
                }
            }
        }

        // Point Drag, if Focus!=-1 & mouse left LEAVE.
        private void _View_SamrtFAN_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the editor mid-drag ends and commits the drag as a release would, so a drag
            // never stays active outside the editor.
            Grid_Tip.Visibility = Visibility.Collapsed;
            if (FocusIndex > -1)
            {
                CalculBallPoint();
                ApplyFanControl();
            }
            FocusIndex = -1;
        }

        /// <summary>
        /// Handles a dial button becoming checked. It rotates the dial to the button's Tag angle,
        /// stores its content as the manual duty, finds the matching step in Array_ManualNum and
        /// sends. It is skipped while bFan_Select_rdButton_IsCheck is set.
        /// </summary>
        private void SelectRadioButton_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bFan_Select_rdButton_IsCheck)
            {
                if (CurFanIndex > -1)
                {
                    ManualMode_Angle.RenderTransformOrigin = new Point(0.5, 0.5);
                    Rotate.Angle = Convert.ToDouble((sender as RadioButton).Tag, DataCenter.TheCulture);
                    ManualMode_Angle.RenderTransform = Rotate;

                    DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex] = Convert.ToInt32((sender as RadioButton).Content);

                    // Keeps CurManualIndex in step with the stored duty, because ApplyFanControl
                    // rebuilds the duty from that index.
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

        }

        /// <summary>
        /// Entry point for fan tune. When OCStatus is set and LockFan is not, the game-boost reboot
        /// prompt is shown instead; outside the wizard, that check applies only to the CPU fan
        /// group. Otherwise a yes/no confirmation is shown. ShowMessageBox replaces its text with
        /// the localized warning because it contains "Fan Tune".
        /// </summary>
        private void Button_FanTune_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.bCoolingWizard)
            {
                if (DataCenter.OCStatus && !DataCenter.LockFan)
                {
                    ShowRebootMsg_DisableGameBoost();
                }
                else
                {
                    ShowMessageBox("The Fan Tune function will take a moment to adjust to, so do you want to apply ?", true, MessageType.YesNo, this.TryFindResource("T_BM_Yes") as string, this.TryFindResource("T_No") as string);
                }
            }
            else
            {
                if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_CPU)
                {
                    if (DataCenter.OCStatus && !DataCenter.LockFan)
                    {
                        DataCenter.User_Scenario.ShowRebootMsg_DisableGameBoost();
                    }
                    else
                    {
                        DataCenter.User_Scenario.ShowMessageBox("The Fan Tune function will take a moment to adjust to, so do you want to apply ?", true, MessageType.YesNo, this.TryFindResource("T_BM_Yes") as string, this.TryFindResource("T_No") as string);
                    }
                }
                else
                {
                    DataCenter.User_Scenario.ShowMessageBox("The Fan Tune function will take a moment to adjust to, so do you want to apply ?", true, MessageType.YesNo, this.TryFindResource("T_BM_Yes") as string, this.TryFindResource("T_No") as string);
                }
            }
        }

        /// <summary>
        /// Starts fan tune. It shows the wizard loading mask or, outside the wizard, syncs the mode
        /// buttons and shows the wait grid, then sends "RunFANTune" in the transfer buffer.
        /// ApplyStatus is left at 0 and WaitUIApply at FANTune as the state of the pending apply.
        /// </summary>
        public void ApplyFanTune()
        {
            if (DataCenter.bCoolingWizard)
            {
                if (DataCenter.Transfer_ToModule != null)
                {
                    DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
                }
            }
            else
            {
                DataCenter.User_Scenario.SyncModeButton();
                DataCenter.User_Scenario.Grid_Wait.Visibility = Visibility.Visible;
            }

            byte[] buffer = Encoding.UTF8.GetBytes("RunFANTune");
            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + buffer.Length);
            Array.Copy(buffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, buffer.Length);
            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
            DataCenter.SM_CC_Engine.ApplyStatus = 0;
            DataCenter.WaitUIApply = EnumWaitUIApply.FANTune;
        }

        /// <summary>
        /// Sends the current fan's settings for its stored mode and logs a data-collection entry.
        /// Outside the wizard, it then asks the engine to sync and takes the reply as the new
        /// SM_CC_Engine_Set. A mode other than 1 or 2 sends no settings but still logs and syncs.
        /// </summary>
        public void ApplyFanControl()
        {
            if (CurFanIndex > -1)
            {
                byte[] buffer, ByteBuffer_Set;

                switch (DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex])
                {
                    case 1: //Smart
                        StrBuffer = "";
                        
                        if (DataCenter.SM_CC_Engine.SmartFAN_Level_Count > 0)
                        {
                            for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                            {
                                // Builds "T;D;" pairs. For example, levels 30/20, 50/40, 70/70 and
                                // 90/100 on fan 5 give "SetSmartFAN;5;30;20;50;40;70;70;90;100;".
                                // For fans 13 and 14, ChipsetFanMode follows the last semicolon,
                                // as in "...;90;100;2".
                                StrBuffer += DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i] + ";" + DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i] + ";";
                            }

                            if (CurFanID == 13 || CurFanID == 14) //Chipset, MOS
                            {
                                buffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetSmartFAN;{0};{1}{2}", CurFanID, StrBuffer, DataCenter.ChipsetFanMode));
                            }
                            else
                            {
                                buffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetSmartFAN;{0};{1}", CurFanID, StrBuffer));
                            }
                            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + buffer.Length);
                            Array.Copy(buffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, buffer.Length);
                            Console.WriteLine(string.Format(DataCenter.TheCulture, "SetSmartFAN;"));
                            ByteBuffer_Set = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                            Console.WriteLine(string.Format(DataCenter.TheCulture, "SetSmartFAN;End"));
                        }
                        break;

                    case 2: //Manual
                        
                        try
                        {
                            // Step index to duty: CurManualIndex 2 gives 50. If the index falls
                            // outside Array_ManualNum, the exception is swallowed and the stored
                            // duty is sent unchanged, for example "SetManualFAN;5;50;".
                            DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex] = Convert.ToInt32(Array_ManualNum[CurManualIndex]);
                            
                        }
                        catch (Exception)
                        {
                        }

                        buffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetManualFAN;{0};{1};", CurFanID, DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex]));
                        Console.WriteLine(string.Format(DataCenter.TheCulture, "SetManualFAN;{0};{1};", CurFanID, DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex]));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + buffer.Length);
                        Array.Copy(buffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, buffer.Length);
                        ByteBuffer_Set = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        break;
                }

                // Logged after either mode's command, and before the sync below.
                DataCollection.DataCollectionSave("4a", "");
                //COM ICW don't read the json file from uScenLib. so don't send to engine to run json
                if (!DataCenter.bCoolingWizard)
                {
                    
                    // The reply replaces the whole edit set only when it parses; otherwise
                    // SM_CC_Engine_Set is kept. The mode buttons on User_Scenario are then
                    // resynced.
                    ByteBuffer_Set = C_Client.SendData(9999, new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x02 }); //SYNC
                    if (ByteBuffer_Set != null && ByteBuffer_Set.Length > 1)
                    {
                        Struct_CC_Engine SetBuffer = JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer_Set));
                        if (SetBuffer != null)
                        {
                            DataCenter.SM_CC_Engine_Set = SetBuffer;
                        }
                    }
                    DataCenter.User_Scenario.SyncModeButton();
                }
            }
        }

        /// <summary>
        /// Sends a fixed command, then polls current data and then set data, up to ten tries each
        /// with 200 ms waits, keeping an empty struct when a reply does not parse. It then checks
        /// the current fan's mode button from the current mode, redraws the curve, and refreshes
        /// the wizard page with bFanTune_CW held true during UpdateUI.
        /// </summary>
        internal void ReLoadFanData()
        {
            C_Client.SendData(9999, new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x02 });

            for (int i = 0; i < 10; i++)
            {
                try
                {
                    byte[] ByteBuffer_Get_T = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                    if ((ByteBuffer_Get_T != null) && (ByteBuffer_Get_T.Length > 1))
                    {
                        DataCenter.SM_CC_Engine = JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer_Get_T));
                        if (DataCenter.SM_CC_Engine == null)
                        {
                            DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                        }
                        if (DataCenter.SM_CC_Engine.MBSupport > 0)
                            break;
                    }
                    else
                    {
                        DataCenter.Print("ByteBuffer.Length fail ");
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print($"PreLoading CC_Engine fail : {ex.Message}");
                }

                WaitRetry();
            }

            for (int i = 0; i < 10; i++)
            {
                try
                {
                    byte[] ByteBuffer_Get_S = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Set);
                    if ((ByteBuffer_Get_S != null) && (ByteBuffer_Get_S.Length > 1))
                    {
                        DataCenter.SM_CC_Engine_Set = JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer_Get_S));
                        if (DataCenter.SM_CC_Engine_Set == null)
                        {
                            DataCenter.SM_CC_Engine_Set = new Struct_CC_Engine();
                        }
                        if (DataCenter.SM_CC_Engine_Set.MBSupport > 0)
                            break;
                    }
                    else
                    {
                        DataCenter.Print("ByteBuffer.Length fail ");
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print($"PreLoading CC_Engine fail : {ex.Message}");
                }

                WaitRetry();
            }


            DataCenter.bFan_rdButton_IsCheck = true;//skip RadioButton_Click
            if (CurFanIndex > -1)
            {
                switch (DataCenter.SM_CC_Engine.CurMode[CurFanIndex])
                {
                    case 1: //Smart
                        // The edit set takes its mode from current data, so both snapshots agree
                        // before the button is checked.
                        DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = 1;
                        RadioButton_Smart_Fan.IsChecked = true;
                        for (int i = 0; i < DataCenter.SM_CC_Engine.SmartFAN_Level_Count; i++)
                        {
                            _View_SamrtFAN.SetSmartBall(i + 1, DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_T[i], DataCenter.SM_CC_Engine_Set.SmartFAN_Info[CurFanIndex].Level_D[i]);
                        }
                        break;

                    case 2: //Manual
                        DataCenter.SM_CC_Engine_Set.CurMode[CurFanIndex] = 2;
                        RadioButton_Manual_Fan.IsChecked = true;
                        break;
                }
            }
            DataCenter.bFan_rdButton_IsCheck = false;
            CalculBallPoint();

            if (DataCenter.bCoolingWizard && DataCenter._CoolingWizard_CC_FanControl != null)
            {
                DataCenter.bFanTune_CW = true;
                DataCenter._CoolingWizard_CC_FanControl.UpdateUI();
                DataCenter.bFanTune_CW = false;
            }
        }

        /// <summary>
        /// Refreshes the live readings for the bound fan: speed, temperature in the chosen unit,
        /// which temperature sources can be selected, and the live point. It does nothing until
        /// both GetTempIDIndex and CurFanIndex are set.
        /// </summary>
        public void ThreadUpdateUI()
        {
            if (GetTempIDIndex > -1)
            {
                if (CurFanIndex > -1)
                {
                    FAN_Speed.Text = DataCenter.SM_CC_Engine.CurFanSpeed[CurFanIndex].ToString(DataCenter.TheCulture);

                    // The integer Fahrenheit conversion truncates: 37 °C gives 333 / 5 = 66, plus
                    // 32, which is 98.
                    int iTempValue = DataCenter.CurrentDegree_Temp == 1
                        ? DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex] * 9 / 5 + 32
                        : DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex];
                    FAN_TempValue.Text = iTempValue.ToString();

                    for (int i = 0; i < List_TempSource.Count; i++)
                    {
                        // A source stays selectable only if its ID is in CurTempID and its reading
                        // is 0 or more. Disabling the selected one moves the selection to the
                        // first item.
                        if (Array.IndexOf(DataCenter.SM_CC_Engine.CurTempID, (int)List_TempSource[i]) >= 0 && DataCenter.SM_CC_Engine.TemperatureValue[Array.IndexOf(DataCenter.SM_CC_Engine.CurTempID, (int)List_TempSource[i])] >= 0)
                        {
                            SetTempSourceItemEnabledByTempID(List_TempSource[i], true);
                        }
                        else
                        {
                            SetTempSourceItemEnabledByTempID(List_TempSource[i], false);
                        }
                    }

                    // A negative temperature is drawn at 0, and a stopped fan is drawn at duty 0.
                    if (DataCenter.SM_CC_Engine.CurFanSpeed[CurFanIndex] == 0)
                    {
                        _View_SamrtFAN.SetRealBallPoint(
                            (DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex] < 0)
                                ? 0 : DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex], 0);
                    }
                    else
                    {
                        _View_SamrtFAN.SetRealBallPoint(
                            (DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex] < 0) ? 0 : DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex], DataCenter.SM_CC_Engine.CurFanDuty[CurFanIndex]);
                    }

                    this.InvalidateVisual();
                }
            }
        }

        /// <summary>
        /// Clicking the dial steps to the previous step index, wrapping from 0 to the last one. On
        /// a four-step fan the duty cycles 100, 25, 50, 75, 100; on a three-step fan it cycles 100,
        /// 50, 75, 100. Buttons are updated with bFan_Select_rdButton_IsCheck set so
        /// SelectRadioButton_Click does not send, and one ApplyFanControl sends the new duty.
        /// </summary>
        private void ManualMode_Angle_Click(object sender, RoutedEventArgs e)
        {
            if (CurFanIndex > -1)
            {
                CurManualIndex--;
                if (CurManualIndex < 0)
                {
                    if (DataCenter.SM_CC_Engine.CurFanID[CurFanIndex] > 3)
                        CurManualIndex = 2;
                    else
                        CurManualIndex = 3;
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
                        // Button i holds Array_ManualNum[i], so this lookup gives back i.
                        CurManualIndex = Array.IndexOf(Array_ManualNum, (List_SelectButton[i].Content.ToString()));
                    }
                    else
                    {
                        List_SelectButton[i].IsChecked = false;
                    }

                }
                DataCenter.bFan_Select_rdButton_IsCheck = false;

                // The duty is written before the send, so ApplyFanControl rebuilds the same value
                // from CurManualIndex.
                DataCenter.SM_CC_Engine_Set.CurManualDuty[CurFanIndex] = Convert.ToInt32(Array_ManualNum[CurManualIndex]);
                ApplyFanControl();
            }
        }

        //ICW Fan Control (Dark) - Fan Control
        private void BeginAnimateContentReplacement_BackToOriginal(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            // Slides both content controls in from the left, starting at minus the pop canvas
            // width and ending at 0.
            var originalContentTransform = new TranslateTransform();
            var newContentTransform = new TranslateTransform();

            _uc_profile_setting.RenderTransform = newContentTransform;
            _pop_content.RenderTransform = originalContentTransform;

            newContentTransform.BeginAnimation(TranslateTransform.XProperty,
              CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));

            originalContentTransform.BeginAnimation(TranslateTransform.XProperty,
                CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));
        }

        //ICW Fan Control (Dark) - Fan Control
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            // Increase Amplitude increase magnitude of the "back" motion
            IEasingFunction easing = new BackEase { Amplitude = 0.1, EasingMode = EasingMode.EaseOut };

            // Half-second slide with a slight overshoot. Freezing makes the animation
            // unmodifiable, so it can be handed to BeginAnimation and shared.
            var anim = new DoubleAnimation(from, to, new Duration(TimeSpan.FromSeconds(0.5)))
            {
                EasingFunction = easing
            };

            if (whenDone != null)
                anim.Completed += whenDone;
            anim.Freeze();
            return anim;
        }

        //ICW Fan Control (Dark) - Fan Control
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Inside the wizard, if C_Json.CheckProfile(false) returns true, the not-saved popup
            // is shown instead of closing. Otherwise the wizard page returns to its main canvas
            // and the module is told to close. Outside the wizard, the profile grid is hidden, the
            // content slides back and the main UI hides its mask.
            if (DataCenter.bCoolingWizard)
            {
                if (C_Json.CheckProfile(false))
                {
                    Grid_PopNotSaveMessage.Visibility = Visibility.Visible;
                }
                else
                {
                    DataCenter._CC_CurFeatures = EnumFeatures.Main;

                    DataCenter._CoolingWizard_CC_FanControl.Grid_UC_FanControl_Setting.Visibility = Visibility.Hidden;
                    DataCenter._CoolingWizard_CC_FanControl.Canvas_Main.Visibility = Visibility.Visible;

                    DataCenter.Transfer_ToModule("Cooling Wizard", "CloseFull", DataCenter.ComponentName);
                }
            }
            else
            {
                DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility = Visibility.Hidden;

                DataCenter._CC_CurFeatures = EnumFeatures.Main;

                DataCenter.User_Scenario.Grid_LockSmartFan.Visibility = Visibility.Hidden;

                //End Animate Content (CPU Optimization) replacement take about 1 second to finish
                BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);

                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
        }

        /// <summary>
        /// Toggles the unit: 0 becomes 1 and any other value becomes 0. It then redraws the
        /// reading, unit label and background image in the new unit. For example, 45 °C shows as
        /// 113 °F.
        /// </summary>
        private void FAN_TempUnit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //Check Temp Value
            if (DataCenter.CurrentDegree_Temp == 0) //Celsius
            {
                DataCenter.CurrentDegree_Temp = 1;
            }
            else
            {
                DataCenter.CurrentDegree_Temp = 0;
            }

            if (GetTempIDIndex > -1)
            {
                int iTempValue = DataCenter.CurrentDegree_Temp == 1
                    ? DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex] * 9 / 5 + 32
                    : DataCenter.SM_CC_Engine.TemperatureValue[GetTempIDIndex];
                FAN_TempValue.Text = iTempValue.ToString();
            }
            FAN_TempUnit.Text = (DataCenter.CurrentDegree_Temp == 1 ? "°F" : "°C");

            //Set img by CurrentDegree_Temp 
            if (DataCenter.CurrentDegree_Temp == 1)
            {
                img_samrtfan.SetResourceReference(Image.SourceProperty, "PNG_pop_fan_bg_smart_f");
            }
            else
            {
                img_samrtfan.SetResourceReference(Image.SourceProperty, "PNG_pop_fan_bg_smart");
            }
        }

        /// <summary>
        /// Fills this control's own message grid. Any message containing "Fan Tune" is replaced by
        /// the T_BM_FanTuneWarning resource with a warning icon, and other messages get the restart
        /// icon. Only the RebootCancel and YesNo types re-enable both buttons; other types leave
        /// the buttons as they were.
        /// </summary>
        public void ShowMessageBox(string _Message, bool _IsLockMainButton, MessageType _MessageType, string _LeftStr, string _RightStr)
        {
            if (_Message.Contains("Fan Tune"))
            {
                image_png2.SetResourceReference(Image.SourceProperty, "PNG_pop_warn");
                _Message = this.TryFindResource("T_BM_FanTuneWarning") as string;
            }
            else
            {
                image_png2.SetResourceReference(Image.SourceProperty, "PNG_pop_restart");
            }

            Grid_MessageContent.Visibility = Visibility.Visible;
            TextBlock_MessageBox_Str.Text = _Message;
            Button_MessageBox_Left.Content = _LeftStr;
            Button_MessageBox_Right.Content = _RightStr;
            switch (_MessageType)
            {
                case (MessageType.RebootCancel):
                case (MessageType.YesNo):
                    Button_MessageBox_Left.Visibility = Visibility.Visible;
                    Button_MessageBox_Right.Visibility = Visibility.Visible;
                    Button_MessageBox_Left.IsEnabled = true;
                    Button_MessageBox_Right.IsEnabled = true;
                    break;
            }
        }

        public void ClearMessageBox()
        {
            // Resets the wait cursor that the left button sets.
            Mouse.OverrideCursor = null;
            TextBlock_MessageBox_Str.Text = "";
        }

        public void CloseMessageBox(string sMsg)
        {
            Mouse.OverrideCursor = null;
            TextBlock_MessageBox_Str.Text = "";
            Grid_MessageContent.Visibility = Visibility.Hidden;
            // "Right" leaves the mask in place. Any other value hides the main UI mask, unless the
            // profile setting grid is still visible.
            if (sMsg.Equals("Right") == false)
            {
                if (DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility != Visibility.Visible)
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }
            }
        }

        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Grid_PopNotSaveMessage.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Drops unsaved changes with C_Json.RestoreProfile and then closes the wizard page the
        /// same way a normal close does.
        /// </summary>
        private void button_Discard_Click(object sender, RoutedEventArgs e)
        {
            Grid_PopNotSaveMessage.Visibility = Visibility.Hidden;
            C_Json.RestoreProfile();

            DataCenter._CC_CurFeatures = EnumFeatures.Main;

            DataCenter._CoolingWizard_CC_FanControl.Grid_UC_FanControl_Setting.Visibility = Visibility.Hidden;
            DataCenter._CoolingWizard_CC_FanControl.Canvas_Main.Visibility = Visibility.Visible;

            DataCenter.Transfer_ToModule("Cooling Wizard", "CloseFull", DataCenter.ComponentName);
        }

        /// <summary>
        /// Handles the message-box buttons by name. Right closes the box and, for the CPU fan while
        /// OCStatus is set, returns the wizard page to its main view, also closing the module when
        /// this was the game-boost prompt. Left, with OCStatus set, marks a pending game-boost
        /// disable and restarts the timer thread; otherwise, while on the fan page, it starts fan
        /// tune.
        /// </summary>
        private void MessageBox_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button).Name.Contains("Right"))
            {
                ClearMessageBox();
                // For the game-boost prompt an empty string is passed, so the mask is hidden as
                // well.
                CloseMessageBox((bDisableGameBoost) ? "" : "Right");

                if (DataCenter.OCStatus)
                {
                    if (DataCenter._CC_FanControl.List_Fan_IDIndex == DataCenter.List_CC_FanIDIndex_CPU)
                    {
                        DataCenter._CC_CurFeatures = EnumFeatures.Main;
                        DataCenter._CoolingWizard_CC_FanControl.Grid_UC_FanControl_Setting.Visibility = Visibility.Hidden;
                        DataCenter._CoolingWizard_CC_FanControl.Canvas_Main.Visibility = Visibility.Visible;

                        if (bDisableGameBoost)
                        {
                            DataCenter.Transfer_ToModule("Cooling Wizard", "CloseFull", DataCenter.ComponentName);
                        }
                    }
                }
                bDisableGameBoost = false;
            }
            else if ((sender as Button).Name.Contains("Left"))
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Both buttons are disabled so the action cannot be started twice while it runs.
                Button_MessageBox_Left.IsEnabled = false;
                Button_MessageBox_Right.IsEnabled = false;
                if (DataCenter.OCStatus)
                {
                    // The pending apply is recorded before the timer thread running
                    // CTimerUpdate.FunTimer is started below.
                    DataCenter.SM_CC_Engine.ApplyStatus = 0;
                    DataCenter.WaitUIApply = EnumWaitUIApply.DisableGAMEBOOST_CW;

                    try
                    {
                        // A running timer thread is aborted and replaced, and a finished one is
                        // simply replaced, so a fresh thread runs FunTimer afterward. Any failure
                        // here is logged.
                        if (DataCenter.Thread_Timer != null)
                        {
                            Console.WriteLine(DataCenter.Thread_Timer.ThreadState);
                            Console.WriteLine(DataCenter.Thread_Timer.IsAlive);

                            if (!DataCenter.Thread_Timer.IsAlive)
                            {
                                DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
                                DataCenter.Thread_Timer.Start();
                            }
                            else
                            {
                                DataCenter.Thread_Timer.Abort();
                                DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
                                DataCenter.Thread_Timer.Start();
                            }
                        }
                        else
                        {
                            DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
                            DataCenter.Thread_Timer.Start();
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print($"Thread_Timer : {ex.Message}");
                    }
                }
                else
                {
                    if (DataCenter._CC_CurFeatures == EnumFeatures.FAN_Control)
                    {
                        DataCenter._CC_FanControl.ApplyFanTune();
                        DataCenter._CC_FanControl.Border_Warning.Visibility = Visibility.Hidden;
                        ClearMessageBox();
                        CloseMessageBox("Left");
                    }
                }
            }
        }

        //ICW Fan Control (Dark) - Fan Control
        public void FanPage_Back()
        {
            //Sync ProfileData
            DataCenter._Profile_Setting.SyncProfileData();
            // Marks the main feature as current after the profile sync, then slides the content
            // back. The lock grid is hidden at ApplicationIdle priority, so that happens after
            // pending layout and rendering work.
            DataCenter._CC_CurFeatures = EnumFeatures.Main;

            //End Animate Content (CPU Optimization) replacement take about 1 second to finish
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
            DataCenter.User_Scenario.Dispatcher.BeginInvoke((Action)(() =>
            {
                DataCenter.User_Scenario.Grid_LockSmartFan.Visibility = Visibility.Hidden;

            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }

        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            FanPage_Back();
        }

        internal void ShowRebootMsg_DisableGameBoost()
        {
            // Flags the prompt as the game-boost one for MessageBox_Click, and fills the "***" in
            // the resource text with DataCenter.str_GAMEBOOST.
            bDisableGameBoost = true;
            RebootStr = (this.TryFindResource("M_String_DisableGameBoost") as string).Replace("***", DataCenter.str_GAMEBOOST);
            ShowMessageBox(RebootStr, true, MessageType.RebootCancel, this.TryFindResource("BM_String_RebootNow") as string, this.TryFindResource("T_Cancel") as string);
        }

        /// <summary>
        /// Runs on the dispatcher. It picks a SetGameBoost value from OCSection and
        /// FirstSelectSection and sends it, locks the main UI, sends the reboot command, dismisses
        /// the wizard mask and exits the process with code 0. The catch here covers only queuing
        /// the action, not failures inside it.
        /// </summary>
        public void DisableGameBoost_Reboot()
        {
            try
            {
                DataCenter._CC_FanControl.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // An OCSection of 1 or less, or 8, sends "SetGameBoost;0". In the first group,
                    // FirstSelectSection 1, 4 and 5 map to 0, 2 and 3. In the second group, the
                    // odd values 1 to 11 map to one less, so 7 gives "SetGameBoost;6".
                    // Combinations not listed send 0.
                    if (DataCenter.OCSection > 1 && DataCenter.OCSection != 8)
                    {
                        int setOCsetting = 0;
                        switch (DataCenter.OCSection)
                        {
                            case 2:
                            case 3:
                            case 4:
                            case 6:
                            case 7:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        setOCsetting = 0;
                                        break;
                                    case 4:
                                        setOCsetting = 2;
                                        break;
                                    case 5:
                                        setOCsetting = 3;
                                        break;
                                }
                                break;
                            case 16:
                            case 32:
                            case 48:
                            case 64:
                            case 80:
                            case 96:
                            case 112:
                            case 128:
                            case 144:
                            case 160:
                            case 176:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        setOCsetting = 0;
                                        break;
                                    case 3:
                                        setOCsetting = 2;
                                        break;
                                    case 5:
                                        setOCsetting = 4;
                                        break;
                                    case 7:
                                        setOCsetting = 6;
                                        break;
                                    case 9:
                                        setOCsetting = 8;
                                        break;
                                    case 11:
                                        setOCsetting = 10;
                                        break;
                                }
                                break;
                            default:
                                setOCsetting = 0;
                                break;
                        }

                        // Same buffer layout as the other commands: the text follows the first
                        // eight bytes of the shared transfer buffer.
                        byte[] buffer = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", setOCsetting));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + buffer.Length);
                        Array.Copy(buffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, buffer.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        
                    }
                    else
                    {
                        byte[] buffer = Encoding.UTF8.GetBytes("SetGameBoost;0");
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + buffer.Length);
                        Array.Copy(buffer, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, buffer.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        
                    }

                    // The UI is locked before the reboot request, so no further input is taken
                    // while the process ends.
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LockUI_SHOW);
                    C_Client.SendData(9999, DataCenter.CMD_Reboot);

                    if (DataCenter.Transfer_ToModule != null)
                    {
                        DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                    }

                    Mouse.OverrideCursor = null;
                    // The process ends here, right after the reboot request and mask dismissal.
                    Environment.Exit(0);

                }), new object[] { });
            }
            catch (Exception ex)
            {
                DataCenter.Print($"DisableGameBoost_Reboot : {ex.Message}");
            }
        }
    }
}
