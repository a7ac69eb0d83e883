/*
 * Code-behind for the settings page of a small LCD panel. On load it reads stored values from
 * registry keys under one component path and uses them to set the controls, to show or hide
 * monitor items for the board's capabilities, and to check the radio button of the active mode.
 * User actions write settings back by sending "name,value" command packets through C_Client
 * (Set_IntReg and Set_StringReg). Each mode's Apply then either starts the companion process
 * through the service pipe or sends that process a mode word over its own pipe. DisplayCheck
 * mirrors the hardware-monitor check boxes, and a shared storyboard spins the loading icon during
 * long steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using CS_CommonAPI;
using UC_Coreliquid;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using Panel = System.Windows.Controls.Panel;
using RadioButton = System.Windows.Controls.RadioButton;

namespace UC_EZ_Display;

public partial class UC_P13
{
    /// <summary>
    /// Win32 FindWindow: returns the handle of the first top-level window whose class name matches;
    /// a null window name matches any title, and IntPtr.Zero is returned when there is no match.
    /// </summary>
    [DllImport( "user32.dll", SetLastError = true )]
    private static extern IntPtr FindWindow( string lpClassName, string lpWindowName );

    /// <summary>
    /// Brings the shell's Progman desktop window to the foreground so the desktop takes focus
    /// again. Direction_Close calls it in live-video mode, and the Extended Apply handler calls it
    /// once the companion process has gone. If no Progman window is found, nothing happens.
    /// </summary>
    public void SimulateClickDesktop()
    {
        var progman = FindWindow( "Progman", null );
        if (progman != IntPtr.Zero)
        {
            SetForegroundWindow( progman );
        }
    }

    /// <summary>
    /// Win32 SetForegroundWindow; its bool result is ignored by SimulateClickDesktop, so a refused
    /// focus change goes unnoticed.
    /// </summary>
    [DllImport( "user32.dll", SetLastError = true )]
    private static extern bool SetForegroundWindow( IntPtr hWnd );

    /// <summary> 亮度 </summary>
    public int TempBright = 10;

    /// <summary> 旋轉鍵再細分一層 </summary>
    public UC_Panel_DirectionSetting_P Panel_DirectionSetting = new UC_Panel_DirectionSetting_P();

    /// <summary>
    /// One flag per hardware-monitor item, indexed by DisaplyENUM. Only slots 0–21 are ever
    /// touched; slots 22–29 stay false. The flags are set by the item check-box handlers, by Select
    /// all and by the registry list in Rdb_MainFeature_Checked. IsAnyDisplayCheckTrue and
    /// CheckItmeNumber read these flags rather than the check boxes, so the two must be kept in
    /// step.
    /// </summary>
    internal bool[] DisplayCheck = new bool[30];
    /// <summary>
    /// Number of fan IDs from the engine data that fall in the accepted ranges. It is counted only
    /// when the board-support flag is set and stays 0 otherwise. Btn_Dropdown_Click uses it to pick
    /// how tall the expanded fan group is.
    /// </summary>
    private int    FanCount;

    /// <summary>
    /// Each of these three fields holds the state string of the last full Apply for its mode. They
    /// start null, so the first Apply of each mode in a session always takes the full path. A later
    /// Apply with the same string and the same stored style only makes sure the companion process
    /// is running.
    /// </summary>
    private string _lastAppliedHWMonitorState;
    private string _lastAppliedClockState;
    private string _lastAppliedLiveVideoState;
    /// <summary>
    /// Rect_Caret and Point_Caret hold the caret rectangle and the text box origin that
    /// ChangeCaretPos uses to place Border_Caret. GetTextBoxFocus decides whether that border may
    /// be made visible.
    /// </summary>
    private Rect   Rect_Caret;
    private Point  Point_Caret;
    private bool   GetTextBoxFocus;

    /// <summary>
    /// One storyboard is shared by every long operation. Each Begin is paired with showing
    /// Canvas_Loading and each Stop with hiding it, including on the early-return error paths in
    /// the live-video Apply.
    /// </summary>
    private Storyboard story = new Storyboard();

    /// <summary>
    /// Builds the loading spinner without starting it. The DoubleAnimation runs from 0 to 3600
    /// degrees in 20 s, which is ten turns, one every 2 s. It repeats forever and targets the Angle
    /// of a new RotateTransform on LCD_Loading.
    /// </summary>
    public UC_P13()
    {
        // Must run first: LCD_Loading and every other named element exist only after the XAML has
        // loaded.
        InitializeComponent();

        // load動畫

        var myDoubleAnimation = new DoubleAnimation(
                                                    0,
                                                    3600,
                                                    new Duration( TimeSpan.FromSeconds( 20 ) )
                                                   );

        var myRotateTransform = new RotateTransform();

        // The RotateTransform has to be assigned before the storyboard starts, or the
        // "RenderTransform.Angle" path would resolve against the control's default transform,
        // which has no Angle.
        LCD_Loading.RenderTransform = myRotateTransform;

        Storyboard.SetTarget( myDoubleAnimation, LCD_Loading );

        Storyboard.SetTargetProperty( myDoubleAnimation, new PropertyPath( "RenderTransform.Angle" ) );

        myDoubleAnimation.RepeatBehavior = RepeatBehavior.Forever;

        // Only added to the storyboard here; each caller later shows Canvas_Loading and calls
        // story.Begin().
        story.Children.Add( myDoubleAnimation );
    }

    /// <summary>
    /// Fills the page from stored settings in a fixed order. It sets the title, style radio
    /// buttons, sedentary combo, LCD switch, brightness, direction, cursor lock, sample interval,
    /// and which item groups and fans are visible. It then asks for the engine data if it is
    /// missing and sets the mute, privacy, video and Select all controls. Checking the mode radio
    /// button is done last, so anything that reacts to it sees the other controls already set.
    /// </summary>
    private void UserControl_Loaded( object sender, RoutedEventArgs e )
    {
        // Style values used below: 1 or less is hardware monitor, 2 is clock, 3 is live video and
        // 4 is extended display. The final switch treats anything other than 2, 3 or 4 as hardware
        // monitor.
        var current_Style = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "Current_Style" );

        /* 初始化 */

        //title 改為Coreliquid_Title

        Coreliquid_Title.Text = "MPG CORELIQUID P13";

        // True only when the stored flag equals 1. It decides whether the memory temperature and
        // frequency items and the whole fan group can be shown.
        var isSupportMB = C_Registry.GetKeyIntValue( @"Component\EZ Display", "IsSupportMB" ) == 1;
        CheckTitleIcon();

        /* 硬體監控樣式 */
        //硬體監控
        if (current_Style <= 1)
        {
            // Read only while the stored style is hardware monitor (or lower). A missing or
            // unknown style name falls back to style 1.
            var hwMoniStyle = C_Registry.GetKeyValue( @"Component\EZ Display\P_System", "HW_MonitorStyle" );
            switch (hwMoniStyle)
            {
                case "HWMonitor-1":
                    rbd_HWMonitor_Style1.IsChecked = true;
                    break;
                case "HWMonitor-2":
                    rbd_HWMonitor_Style2.IsChecked = true;
                    break;
                case "HWMonitor-3":
                    rbd_HWMonitor_Style3.IsChecked = true;
                    break;
                case "HWMonitor-4":
                    rbd_HWMonitor_Style4.IsChecked = true;
                    break;
                default:
                    rbd_HWMonitor_Style1.IsChecked = true;
                    break;
            }
        }

        //久坐提醒
        ////先關閉內部處理 SelectionChanged 事件
        CBox_Sedntary.SelectionChanged -= CBox_Sedntary_SelectionChanged;
        // The SelectionChanged handler was detached just above so that setting the index here does
        // not write the value back and signal the pipe. Values 1–6 map to the same index and
        // anything else to 0; the handler is reattached after the switch.
        var SedntaryMode = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "SedntaryMode" );
        switch (SedntaryMode)
        {
            case 1:
                CBox_Sedntary.SelectedIndex = 1;
                break;
            case 2:
                CBox_Sedntary.SelectedIndex = 2;
                break;
            case 3:
                CBox_Sedntary.SelectedIndex = 3;
                break;
            case 4:
                CBox_Sedntary.SelectedIndex = 4;
                break;
            case 5:
                CBox_Sedntary.SelectedIndex = 5;
                break;
            case 6:
                CBox_Sedntary.SelectedIndex = 6;
                break;
            default:
                CBox_Sedntary.SelectedIndex = 0;
                break;
        }

        //恢復事件
        CBox_Sedntary.SelectionChanged += CBox_Sedntary_SelectionChanged;


        /* 畫面亮度 */
        //亮度自訂
        var lcdDisplay = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "LCD_Display" );
        // Any positive value counts as on. When off, the brightness and direction buttons are
        // disabled and the content grid is dimmed to 0.4 and disabled, which is the same state
        // CkbLCD_Click sets when the box is unticked.
        if (lcdDisplay > 0)
        {
            ckbLCD.IsChecked = true;
        }
        else
        {
            ckbLCD.IsChecked = false;
            Button_Brightness.IsEnabled = false;
            Button_Direction.IsEnabled  = false;
            grid_LCD_Content.Opacity    = 0.4;
            grid_LCD_Content.IsEnabled  = false;
        }

        //預設值
        var brightness = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "Brightness" );
        // Negative values fall back to 100 percent.
        if (brightness < 0)
        {
            brightness = 100; //預設亮度是 100
        }

        // DataCenter.iBrightness keeps the percentage, while the slider works in tenths. Integer
        // division truncates, so 100 gives 10 and 75 gives 7.
        DataCenter.iBrightness          = brightness;
        Button_Brightness.Content       = (TryFindResource( "T_EZ Display_Brightness" ) as string) + ": " + brightness + "%";
        Slider_Brightness._slider.Value = brightness / 10;

        /* 旋轉方向 */
        var degree = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "Degree" );

        // Stored degrees map to direction indices: 0 to 2, 90 to 1, 180 to 0, 270 to 3, and
        // anything else to 0. Direction_Close maps back: 1 to 90, 2 to 0, 3 to 270, and any other
        // index to 180.
        switch (degree)
        {
            case 0: //垂直 正的
                Panel_DirectionSetting.CurrentDirection = 2; //以 0 為原始
                break;
            case 90: //水平 往左轉
                Panel_DirectionSetting.CurrentDirection = 1;
                break;
            case 180: //垂直 倒的
                Panel_DirectionSetting.CurrentDirection = 0;
                break;
            case 270: //水平 往右轉
                Panel_DirectionSetting.CurrentDirection = 3;
                break;
            default:
                Panel_DirectionSetting.CurrentDirection = 0;
                break;
        }

        /* 游標鎖定 */
        if (current_Style == 1)
        {
            // Each mode keeps its own lock key: style 1 uses HW_Cursor_Lock, 2 uses CL_Cursor_Lock
            // and 3 uses Cursor_Lock. Style 4 or any other value leaves ckbLock untouched.
            if (C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "HW_Cursor_Lock" ) > 0)
            {
                ckbLock.IsChecked = true;
            }
            else
            {
                ckbLock.IsChecked = false;
            }
        }
        else if (current_Style == 2)
        {
            if (C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "CL_Cursor_Lock" ) > 0)
            {
                ckbLock.IsChecked = true;
            }
            else
            {
                ckbLock.IsChecked = false;
            }
        }
        else if (current_Style == 3)
        {
            if (C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "Cursor_Lock" ) > 0)
            {
                ckbLock.IsChecked = true;
            }
            else
            {
                ckbLock.IsChecked = false;
            }
        }

        // A positive error flag overrides whatever lock state was read above, so this check has to
        // stay after the per-style reads.
        if (C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "Cursor_Lock Error" ) > 0)
        {
            ckbLock.IsChecked = false;
        }

        /* 監控設定 */
        var HWMnoitorSecIndex = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "HW_Sec" );
        // The stored value is a combo index, not a number of seconds; Apply writes SelectedIndex
        // back under the same name. A negative value falls back to index 1.
        if (HWMnoitorSecIndex < 0)
        {
            HWMnoitorSecIndex = 1;
        }

        ComboBox_Sec.SelectedIndex = HWMnoitorSecIndex;

        // The CPU group is always shown; the GPU group only when IsSupportVGA equals 1.
        Bor_CPU_Items.Visibility = Visibility.Visible;
        if (C_Registry.GetKeyIntValue( @"Component\EZ Display", "IsSupportVGA" ) == 1)
        {
            Bor_GPU_Items.Visibility = Visibility.Visible;
        }
        else
        {
            Bor_GPU_Items.Visibility = Visibility.Collapsed;
        }

        // HW Monitor - NPU 顯示條件
        if (C_Registry.GetKeyIntValue( @"Component\EZ Display", "SupportNPU" ) == 1)
        {
            // When NPU is not supported, the frame-rate box drops its margin so that it takes the
            // NPU box's place.
            CB_NPU_Freq.Visibility = Visibility.Visible;
        }
        else
        {
            CB_FrameRate.Margin    = new Thickness( 0, 0, 0, 0 );
            CB_NPU_Freq.Visibility = Visibility.Collapsed;
        }

        // Engine data is kept in a static DataCenter field and requested only while it is still
        // null. A reply of one byte or less, or JSON that does not deserialize, leaves it null. In
        // that case the memory-temperature scan and the fan count below find nothing.
        if (DataCenter.SM_CC_Engine == null)
        {
            var rev_D = new byte[1];

            rev_D = C_Client.SendData( 9999, DataCenter.CMD_CC_Engine_Data_Cur );
            if (rev_D.Length > 1)
            {
                // The reply bytes are read as UTF-8 JSON for Struct_CC_Engine.
                var ccEngineData = EX_JSON.JSONDeSerializer<Struct_CC_Engine>( System.Text.Encoding.UTF8.GetString( rev_D ) );

                if (ccEngineData != null)
                {
                    DataCenter.SM_CC_Engine = ccEngineData;
                }
            }
        }

        //隱藏記憶體溫度、記憶體頻率、顯示內容 by 板型是否支援
        if (!isSupportMB)
        {
            // Without board support, both memory temperature and frequency are hidden and the
            // usage box drops its margin to move into their place.
            CB_Memory_Usage.Margin     = new Thickness( 0, 0, 0, 0 );
            CB_Memory_Temp.Visibility  = Visibility.Collapsed;
            CB_Memory_Freq.Visibility  = Visibility.Collapsed;
        }
        else
        {
            #region 解決 Ryzen 5 7640HS 型號不支援記憶體溫度，但丟入內容中。

            // Scans CurTempID in order, bounded by both TemperatureCounts and the array length. An
            // ID of 0 ends the scan, and the first ID from 21 to 28 keeps the memory-temperature
            // box visible. For example, IDs [5, 22, 0] give true at index 1, while [5, 0, 22] give
            // false because the 0 stops the scan first.
            var bCanChange = false;
            for (var i = 0; DataCenter.SM_CC_Engine != null && i < DataCenter.SM_CC_Engine.TemperatureCounts; i++)
            {
                //Ryzen 5 7640HS 型號溫度: CPU \SMTSensor Ryzen 5 7640HS with Radeon Graphics; DIMM0 Temperature;
                if (i < DataCenter.SM_CC_Engine.CurTempID.Length)
                {
                    var tempID = DataCenter.SM_CC_Engine.CurTempID[i];
                    if (tempID == 0)
                    {
                        break;
                    }

                    if (tempID >= 21 && tempID <= 28)
                    {
                        bCanChange = true;
                        break;
                    }
                }
            }

            // If no ID in that range was found, the temperature box is hidden, the frequency box
            // takes its slot and the usage box is given a left margin of 50.
            if (!bCanChange)
            {
                CB_Memory_Temp.Visibility = Visibility.Collapsed;
                CB_Memory_Freq.Margin  = new Thickness( 0, 0, 0, 0 );
                CB_Memory_Usage.Margin = new Thickness( 50, 0, 0, 0 );
            }

            #endregion
        }

        //如果為Normal模式，隱藏風扇項目 by 板型是否支援
        if (isSupportMB)
        {
            // Counts fan IDs from 1 to 10 or from 15 to 16; && binds tighter than ||, so these are
            // the two ranges. For example, IDs [1, 12, 15] give FanCount 2.
            FanCount = 0;
            for (var i = 0; DataCenter.SM_CC_Engine != null && i < DataCenter.SM_CC_Engine.FanCounts; i++)
            {
                var current = DataCenter.SM_CC_Engine.CurFanID[i];
                if (current >= 1 && current <= 10 || current >= 15 && current <= 16)
                {
                    FanCount++;
                }
            }

            // The fan group is shown whenever the board is supported, even if the count is 0 or no
            // names come back below.
            Bor_Fan_Items.Visibility = Visibility.Visible;

            // The reply is a comma-separated list of fan names. Each recognised name makes its
            // check box visible and gives it a localised label in Tag, with a number where several
            // boxes share a label.
            var rev_D     = C_Client.SendData( DataCenter.ComponentID, DataCenter.CMD_P_SupportFan ); //P跟H不相容，特別區分
            var fanSource = new string[] { };
            var fanCnt    = 0;
            if (rev_D != null && rev_D.Length > 1) //解碼
            {
                var rcv_string = System.Text.Encoding.UTF8.GetString( rev_D );

                // Distinct removes only exact duplicates, and nothing is trimmed, so a name with
                // surrounding spaces matches no case and its box stays hidden.
                fanSource = rcv_string.Split( new[] { ',' } ).Distinct().ToArray();

                // count is how many fan boxes have been placed so far. EZ_Conn and system fans set
                // fanCnt = count / 3, and any nonzero result adds a top margin of 30, which pushes
                // the fourth and later boxes down. For example, CPU_Fan, PUMP_Fan and PUMP_Fan2
                // make count 3, so System_Fan_1 then gets fanCnt 1 and margin 30. CPU and pump
                // boxes never get this offset.
                var count = 0;
                for (var ii = 0; ii < fanSource.Length; ii++)
                {
                    switch (fanSource[ii])
                    {
                        //CPU FAN
                        case "CPU_Fan":
                            CB_Fan_CPU.Visibility = Visibility.Visible;
                            CB_Fan_CPU.Tag        = Convert.ToString( Application.Current.TryFindResource( "T_CPU_Fan" ) );
                            count++;
                            break;

                        //PUMP
                        case "PUMP_Fan":
                        case "PUMP_SYS_Fan1":
                            CB_Fan_PUMP.Visibility = Visibility.Visible;
                            CB_Fan_PUMP.Margin     = new Thickness( 0, 0, 0, 0 );
                            CB_Fan_PUMP.Tag        = Convert.ToString( Application.Current.TryFindResource( "T_EZ Display_PUMPFan" ) ) + " 1";
                            count++;
                            break;

                        case "PUMP_SYS_Fan2":
                        case "PUMP_Fan2":
                            CB_Fan_PUMP2.Visibility = Visibility.Visible;
                            CB_Fan_PUMP2.Margin     = new Thickness( 0, 0, 0, 0 );
                            CB_Fan_PUMP2.Tag        = Convert.ToString( Application.Current.TryFindResource( "T_EZ Display_PUMPFan" ) ) + " 2";
                            count++;
                            break;

                        //EZ_Conn
                        case "JAF_Fan":
                        case "EZ_Conn":
                            CB_Fan_EZConn.Visibility = Visibility.Visible;
                            fanCnt                   = count / 3;
                            CB_Fan_EZConn.Margin     = fanCnt > 0 ? new Thickness( 0, 30, 0, 0 ) : new Thickness( 0, 0, 0, 0 );

                            CB_Fan_EZConn.Tag = Convert.ToString( Application.Current.TryFindResource( "T_EZ_Conn_Fan" ) );
                            count++;
                            break;

                        //System_Fan
                        case "System_Fan_1":
                            CB_Fan_SystemFan1.Visibility = Visibility.Visible;
                            fanCnt                       = count / 3;
                            CB_Fan_SystemFan1.Margin     = fanCnt > 0 ? new Thickness( 0, 30, 0, 0 ) : new Thickness( 0, 0, 0, 0 );

                            CB_Fan_SystemFan1.Tag = Convert.ToString( Application.Current.TryFindResource( "T_SYS_Fan" ) ) + " 1";
                            count++;
                            break;

                        case "System_Fan_2":
                            CB_Fan_SystemFan2.Visibility = Visibility.Visible;
                            fanCnt                       = count / 3;
                            CB_Fan_SystemFan2.Margin     = fanCnt > 0 ? new Thickness( 0, 30, 0, 0 ) : new Thickness( 0, 0, 0, 0 );

                            CB_Fan_SystemFan2.Tag = Convert.ToString( Application.Current.TryFindResource( "T_SYS_Fan" ) ) + " 2";
                            count++;
                            break;

                        case "System_Fan_3":
                            CB_Fan_SystemFan3.Visibility = Visibility.Visible;
                            fanCnt                       = count / 3;
                            CB_Fan_SystemFan3.Margin     = fanCnt > 0 ? new Thickness( 0, 30, 0, 0 ) : new Thickness( 0, 0, 0, 0 );

                            CB_Fan_SystemFan3.Tag = Convert.ToString( Application.Current.TryFindResource( "T_SYS_Fan" ) ) + " 3";
                            count++;
                            break;

                        case "System_Fan_4":
                            CB_Fan_SystemFan4.Visibility = Visibility.Visible;
                            fanCnt                       = count / 3;
                            CB_Fan_SystemFan4.Margin     = fanCnt > 0 ? new Thickness( 0, 30, 0, 0 ) : new Thickness( 0, 0, 0, 0 );

                            CB_Fan_SystemFan4.Tag = Convert.ToString( Application.Current.TryFindResource( "T_SYS_Fan" ) ) + " 4";
                            count++;
                            break;

                        case "System_Fan_5":
                            CB_Fan_SystemFan5.Visibility = Visibility.Visible;
                            fanCnt                       = count / 3;
                            CB_Fan_SystemFan5.Margin     = fanCnt > 0 ? new Thickness( 0, 30, 0, 0 ) : new Thickness( 0, 0, 0, 0 );

                            CB_Fan_SystemFan5.Tag = Convert.ToString( Application.Current.TryFindResource( "T_SYS_Fan" ) ) + " 5";
                            count++;
                            break;

                        case "System_Fan_6":
                            CB_Fan_SystemFan6.Visibility = Visibility.Visible;
                            fanCnt                       = count / 3;
                            CB_Fan_SystemFan6.Margin     = fanCnt > 0 ? new Thickness( 0, 30, 0, 0 ) : new Thickness( 0, 0, 0, 0 );

                            CB_Fan_SystemFan6.Tag = Convert.ToString( Application.Current.TryFindResource( "T_SYS_Fan" ) ) + " 6";
                            count++;
                            break;

                        case "System_Fan_7":
                            CB_Fan_SystemFan7.Visibility = Visibility.Visible;
                            fanCnt                       = count / 3;
                            CB_Fan_SystemFan7.Margin     = fanCnt > 0 ? new Thickness( 0, 30, 0, 0 ) : new Thickness( 0, 0, 0, 0 );

                            CB_Fan_SystemFan7.Tag = Convert.ToString( Application.Current.TryFindResource( "T_SYS_Fan" ) ) + " 7";
                            count++;
                            break;
                    }
                }
            }
        }
        else
        {
            // Without board support the whole fan group is collapsed, and FanCount keeps its
            // initial 0.
            Bor_Fan_Items.Visibility = Visibility.Collapsed;
        }


        /* 聲音*/
        if (C_Registry.IsKeyNameExist( @"Component\EZ Display\P_System", "Muted" ))
        {
            // Muted is checked only when the stored value equals 1. A missing key defaults to
            // checked.
            cb_Muted.IsChecked = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "Muted" ) == 1;
        }
        else
        {
            cb_Muted.IsChecked = true; //預設值
        }


        /* 隱私模式*/
        var StealthMode = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "StealthMode" );
        // Stored values 30 to 90 in steps of 10 map to indices 1 to 7; anything else maps to index
        // 0. Combo_StealthMode_SelectionChanged writes index 0 as 101, so once the value has been
        // written back any unlisted value becomes 101.
        switch (StealthMode)
        {
            case 30:
                Combo_StealthMode.SelectedIndex = 1;
                break;
            case 40:
                Combo_StealthMode.SelectedIndex = 2;
                break;
            case 50:
                Combo_StealthMode.SelectedIndex = 3;
                break;
            case 60:
                Combo_StealthMode.SelectedIndex = 4;
                break;
            case 70:
                Combo_StealthMode.SelectedIndex = 5;
                break;
            case 80:
                Combo_StealthMode.SelectedIndex = 6;
                break;
            case 90:
                Combo_StealthMode.SelectedIndex = 7;
                break;
            default:
                Combo_StealthMode.SelectedIndex = 0;
                break;
        }

        /* 影片路徑*/
        var    Video   = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "Video" );
        string VideoURL1 = C_Registry.GetKeyValue( @"Component\EZ Display\P_System", "VideoURL1" );
        string VideoURL2 = C_Registry.GetKeyValue( @"Component\EZ Display\P_System", "VideoURL2" );
        // 1 selects the local video file and 2 the web address. Any other value leaves both boxes
        // unchecked, which Rdb_MainFeature_Checked shows as the general preview.
        if (Video == 1) //影片
        {
            CB_MediaPlayer.IsChecked = true;
        }
        else if (Video == 2) //網址
        {
            CB_Embed_Link.IsChecked = true;
        }

        if (!string.IsNullOrEmpty( VideoURL1 ))
        {
            // The file path is kept in Tag, not Text. Both the live-video preview check and Apply
            // read the path from Tag.
            TBox_VideoPath.Tag = VideoURL1; //要另外儲存
        }

        if (!string.IsNullOrEmpty( VideoURL2 ))
        {
            TBox_URLPath.Text = VideoURL2;
        }

        /* 偏移值 */
        Point stealthTipsPosition = img_Show_Stealth_Tips.TranslatePoint( new Point( img_Show_Stealth_Tips.ActualWidth, img_Show_Stealth_Tips.ActualHeight ), gridLCD );
        // The tip's right margin is 2800 minus the X of the image's bottom-right corner in gridLCD
        // coordinates; a corner at X 2300 gives a margin of 500. It relies on ActualWidth and
        // ActualHeight, which are set only after layout has run.
        var   stealthTipsMargin   = border_Stealth_Tips.Margin;

        stealthTipsMargin.Right     = 2800 - stealthTipsPosition.X; // border_Stealth_Tips 的最大長度 - 圖的長度
        border_Stealth_Tips.Margin  = stealthTipsMargin;

        /* 顯示內容 */
        if (C_Registry.IsKeyNameExist( @"Component\EZ Display\P_System", "ShowHWMnoitor_Item_SelectAll" ))
        {
            // Missing key defaults to checked; otherwise it is checked only when the value equals
            // 1.
            CB_HWMonitor_SelectAll.IsChecked = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "ShowHWMnoitor_Item_SelectAll" ) == 1;
        }
        else
        {
            CB_HWMonitor_SelectAll.IsChecked = true; //預設值
        }

        //根據當前模式渲染主介面
        switch (current_Style)
        {
            // Only extended display (4) disables and dims the privacy panel. Styles 2 and 3 check
            // their own mode button, and any other value checks hardware monitor.
            case 2:
                sp_StealthMode.IsEnabled  = true;
                sp_StealthMode.Opacity    = 1;
                rdb_Clock.IsChecked       = true;
                break;
            case 3:
                sp_StealthMode.IsEnabled  = true;
                sp_StealthMode.Opacity    = 1;
                rdb_LiveVideo.IsChecked   = true;
                break;
            case 4:
                sp_StealthMode.IsEnabled  = false;
                sp_StealthMode.Opacity    = 0.2;
                rdb_ExtendedDisplay.IsChecked = true;
                break;
            default:
                sp_StealthMode.IsEnabled = true;
                sp_StealthMode.Opacity   = 1;
                rdb_HardwareMonitor.IsChecked = true;
                break;
        }
    }

    /// <summary>
    /// Platforms 3, 4, 9, 10, 13 and 14 show the same title image at a platform-specific size and
    /// margin. For example, 13 and 14 use 200×200 with a negative left margin. Any other platform
    /// value hides the image.
    /// </summary>
    private void CheckTitleIcon()
    {
        switch (DataCenter.PlatformInfo.UI_Platform)
        {
            case 3:
                img_EZ_Display_title_icon.Width  = 50;
                img_EZ_Display_title_icon.Height = 50;
                img_EZ_Display_title_icon.Margin = new Thickness( 0, 115, 10, 0 );
                img_EZ_Display_title_icon.Visibility = Visibility.Visible;
                img_EZ_Display_title_icon.SetResourceReference( Image.SourceProperty, "PNG_DCv2_title_icon" );
                break;
            case 4:
                img_EZ_Display_title_icon.Width  = 50;
                img_EZ_Display_title_icon.Height = 50;
                img_EZ_Display_title_icon.Margin = new Thickness( 0, 115, 10, 0 );
                img_EZ_Display_title_icon.Visibility = Visibility.Visible;
                img_EZ_Display_title_icon.SetResourceReference( Image.SourceProperty, "PNG_DCv2_title_icon" );
                break;
            case 9:
                img_EZ_Display_title_icon.Width  = 145;
                img_EZ_Display_title_icon.Height = 145;
                img_EZ_Display_title_icon.Margin = new Thickness( 0, 55, 10, 0 );
                img_EZ_Display_title_icon.Visibility = Visibility.Visible;
                img_EZ_Display_title_icon.SetResourceReference( Image.SourceProperty, "PNG_DCv2_title_icon" );
                break;
            case 13:
            case 14:
                img_EZ_Display_title_icon.Width  = 200;
                img_EZ_Display_title_icon.Height = 200;
                img_EZ_Display_title_icon.Margin = new Thickness( -50, 6, 10, 0 );
                img_EZ_Display_title_icon.Visibility = Visibility.Visible;
                img_EZ_Display_title_icon.SetResourceReference( Image.SourceProperty, "PNG_DCv2_title_icon" );
                break;
            case 10:
                img_EZ_Display_title_icon.Width  = 145;
                img_EZ_Display_title_icon.Height = 145;
                img_EZ_Display_title_icon.Margin = new Thickness( 0, 44, 10, 0 );
                img_EZ_Display_title_icon.Visibility = Visibility.Visible;
                img_EZ_Display_title_icon.SetResourceReference( Image.SourceProperty, "PNG_DCv2_title_icon" );
                break;
            default:
                img_EZ_Display_title_icon.Visibility = Visibility.Collapsed;
                break;
        }
    }

    /// <summary> 螢幕方向設定完成 </summary>
    private void btn_OK( object sender, RoutedEventArgs e )
    {
    }

    /// <summary>
    /// Shared Checked handler for the four mode radio buttons, told apart by sender name. The null
    /// checks return while any settings grid is not yet created, as can happen when IsChecked is
    /// set during XAML loading. Each branch collapses the other grids, reloads that mode's
    /// cursor-lock key and sets the preview image.
    /// </summary>
    private void Rdb_MainFeature_Checked( object sender, RoutedEventArgs e )
    {
        var rd_Current = sender as RadioButton;

        if (grid_Set_HardwareMonitor == null)
        {
            return;
        }

        if (grid_Set_LiveVideo == null)
        {
            return;
        }

        if (grid_Set_Clock == null)
        {
            return;
        }

        if (grid_Set_Extended == null)
        {
            return;
        }

        //預設全關閉
        grid_Set_HardwareMonitor.Visibility = Visibility.Collapsed;
        grid_Set_LiveVideo.Visibility       = Visibility.Collapsed;
        grid_Set_Clock.Visibility           = Visibility.Collapsed;
        grid_Set_Extended.Visibility        = Visibility.Collapsed;

        /* Cursor Lock功能，選擇到Extended Display時disable該功能 */
        switch (rd_Current.Name)
        {
            //硬體監控
            case "rdb_HardwareMonitor":
                // Hardware monitor: enables the privacy panel, shows its grid and the lock switch,
                // and restores the lock state from HW_Cursor_Lock.
                sp_StealthMode.IsEnabled = true;
                sp_StealthMode.Opacity   = 1;

                grid_Set_HardwareMonitor.Visibility = Visibility.Visible;

                CursorLock_Switch.Visibility = Visibility.Visible;
                if (C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "HW_Cursor_Lock" ) > 0)
                {
                    ckbLock.IsChecked = true;
                }
                else
                {
                    ckbLock.IsChecked = false;
                }

                ckbLock.Visibility        = Visibility.Visible;
                // The preview image is set here as well as by Rbd_HWMonitor_Style_Checked, because
                // checking a radio button that is already checked raises no Checked event. Unknown
                // or missing style names fall back to style 1.
                var hwMoniStyle = C_Registry.GetKeyValue( @"Component\EZ Display\P_System", "HW_MonitorStyle" );
                switch (hwMoniStyle)
                {
                    case "HWMonitor-1":
                        rbd_HWMonitor_Style1.IsChecked = true;
                        img_P13_Preview.Source         = (TryFindResource( "EZ_Display_PNG_P_preview_HWMonitor_1" ) as BitmapImage);
                        break;
                    case "HWMonitor-2":
                        rbd_HWMonitor_Style2.IsChecked = true;
                        img_P13_Preview.Source         = (TryFindResource( "EZ_Display_PNG_P_preview_HWMonitor_2" ) as BitmapImage);
                        break;
                    case "HWMonitor-3":
                        rbd_HWMonitor_Style3.IsChecked = true;
                        img_P13_Preview.Source         = (TryFindResource( "EZ_Display_PNG_P_preview_HWMonitor_3" ) as BitmapImage);
                        break;
                    case "HWMonitor-4":
                        rbd_HWMonitor_Style4.IsChecked = true;
                        img_P13_Preview.Source         = (TryFindResource( "EZ_Display_PNG_P_preview_HWMonitor_4" ) as BitmapImage);
                        break;
                    default:
                        rbd_HWMonitor_Style1.IsChecked = true;
                        img_P13_Preview.Source         = (TryFindResource( "EZ_Display_PNG_P_preview_HWMonitor_1" ) as BitmapImage);
                        break;
                }

                //檢查全選按鈕的狀態
                if (C_Registry.IsKeyNameExist( @"Component\EZ Display\P_System", "ShowHWMnoitor_Item_SelectAll" ))
                {
                    CB_HWMonitor_SelectAll.IsChecked = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "ShowHWMnoitor_Item_SelectAll" ) == 1;
                }
                else
                {
                    CB_HWMonitor_SelectAll.IsChecked = true; //預設值
                }

                //CPU
                if (!string.IsNullOrEmpty( C_Registry.GetKeyValue( @"Component\EZ Display\P_System", "ShowHWMnoitor_Item" ) ))
                {
                    // The stored list is comma-separated and matched with Contains. Boxes are only
                    // ever ticked here and never unticked, so an item missing from the list keeps
                    // its current state, and its DisplayCheck slot is set even if its box is
                    // hidden.
                    var itemList = C_Registry.GetKeyValue( @"Component\EZ Display\P_System", "ShowHWMnoitor_Item" )
                                             .Split( new[] { ',' } ).ToList();

                    //cpu temp
                    if (itemList.Any( x => x.Contains( "CPU_Temp" ) ))
                    {
                        CB_CPU_Temp.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.CPU_Temp] = true;
                    }

                    //cpu freq
                    if (itemList.Any( x => x.Contains( "CPU_Freq" ) ))
                    {
                        CB_CPU_Freq.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.CPU_Freq] = true;
                    }

                    //cpu usage
                    if (itemList.Any( x => x.Contains( "CPU_Usage" ) ))
                    {
                        CB_CPU_Usage.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.CPU_Usage] = true;
                    }

                    //gpu temp
                    if (itemList.Any( x => x.Contains( "GPU_Temp" ) ))
                    {
                        CB_GPU_Temp.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.GPU_Temp] = true;
                    }

                    //gpu freq
                    if (itemList.Any( x => x.Contains( "GPU_Freq" ) ))
                    {
                        CB_GPU_Freq.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.GPU_Freq] = true;
                    }

                    // gpu usage
                    if (itemList.Any( x => x.Contains( "GPU_Usage" ) ))
                    {
                        CB_GPU_Usage.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.GPU_Usage] = true;
                    }

                    // memory temp
                    if (itemList.Any( x => x.Contains( "Memory_Temp" ) ))
                    {
                        CB_Memory_Temp.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.Memory_Temp] = true;
                    }

                    // memory freq
                    if (itemList.Any( x => x.Contains( "Memory_Freq" ) ))
                    {
                        CB_Memory_Freq.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.Memory_Freq] = true;
                    }

                    // memory usage
                    if (itemList.Any( x => x.Contains( "Memory_Usage" ) ))
                    {
                        CB_Memory_Usage.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.Memory_Usage] = true;
                    }

                    // NPU frequency
                    if (itemList.Any( x => x.Contains( "NPU_Freq" ) ))
                    {
                        CB_NPU_Freq.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.NPU_Freq] = true;
                    }

                    // Frame rate
                    if (itemList.Any( x => x.Contains( "Frame_Rate" ) ))
                    {
                        CB_FrameRate.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.FrameRate] = true;
                    }

                    // cpu fan
                    if (itemList.Any( x => x.Contains( "CPU_Fan" ) ))
                    {
                        //cpu fan
                        CB_Fan_CPU.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.Fan_CPU] = true;
                    }

                    //pump fan 2
                    if (itemList.Any( x => x.Contains( "PUMP_Fan2" ) ) || itemList.Any( x => x.Contains( "PUMP_SYS_Fan2" ) ))
                    {
                        //pump fan
                        CB_Fan_PUMP2.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.Fan_PUMP2] = true;
                    }

                    //pump fan
                    if (itemList.Any( x => x.Trim() == "PUMP_Fan" || x.Trim() == "PUMP_SYS_Fan" ) || itemList.Any( x => x.Contains( "PUMP_SYS_Fan1" ) ))
                    {
                        //pump fan
                        CB_Fan_PUMP.IsChecked = true;
                        // Reached only by an exact trimmed PUMP_Fan or PUMP_SYS_Fan entry, or by
                        // an entry containing PUMP_SYS_Fan1. Exact matching keeps PUMP_Fan2
                        // entries, which contain "PUMP_Fan", from ticking this box.
                        DisplayCheck[(int)DisaplyENUM.Fan_PUMP] = true;
                    }

                    //精微機殼 ez_conn
                    if (itemList.Any( x => x.Contains( "EZ_Conn" ) ) || itemList.Any( x => x.Contains( "JAF_Fan" ) ))
                    {
                        //ez_conn_fan
                        CB_Fan_EZConn.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.Fan_EZConn] = true;
                    }

                    // system fan 1
                    if (itemList.Any( x => x.Contains( "System_Fan_1" ) ))
                    {
                        CB_Fan_SystemFan1.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.Fan_SystemFan1] = true;
                    }

                    // system fan 2
                    if (itemList.Any( x => x.Contains( "System_Fan_2" ) ))
                    {
                        CB_Fan_SystemFan2.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.Fan_SystemFan2] = true;
                    }

                    // system fan 3
                    if (itemList.Any( x => x.Contains( "System_Fan_3" ) ))
                    {
                        CB_Fan_SystemFan3.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.Fan_SystemFan3] = true;
                    }

                    // system fan 4
                    if (itemList.Any( x => x.Contains( "System_Fan_4" ) ))
                    {
                        CB_Fan_SystemFan4.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.Fan_SystemFan4] = true;
                    }

                    // system fan 5
                    if (itemList.Any( x => x.Contains( "System_Fan_5" ) ))
                    {
                        CB_Fan_SystemFan5.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.Fan_SystemFan5] = true;
                    }

                    // system fan 6
                    if (itemList.Any( x => x.Contains( "System_Fan_6" ) ))
                    {
                        CB_Fan_SystemFan6.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.Fan_SystemFan6] = true;
                    }

                    // system fan 7
                    if (itemList.Any( x => x.Contains( "System_Fan_7" ) ))
                    {
                        CB_Fan_SystemFan7.IsChecked = true;
                        DisplayCheck[(int)DisaplyENUM.Fan_SystemFan7] = true;
                    }
                }

                //預覽
                img_P13_Preview.Visibility     = Visibility.Visible;
                // Hardware monitor previews use the still image; the live-video image is hidden.
                img_P13_LiveVideo.Visibility   = Visibility.Collapsed;

                break;

            //影片播放
            case "rdb_LiveVideo":
                // Live video: shows the video preview image instead of the still preview and
                // restores the lock state from Cursor_Lock.
                sp_StealthMode.IsEnabled = true;
                sp_StealthMode.Opacity   = 1;

                grid_Set_LiveVideo.Visibility  = Visibility.Visible;

                img_P13_Preview.Visibility     = Visibility.Collapsed;
                img_P13_LiveVideo.Visibility   = Visibility.Visible;

                CursorLock_Switch.Visibility = Visibility.Visible;
                if (C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "Cursor_Lock" ) > 0)
                {
                    ckbLock.IsChecked = true;
                }
                else
                {
                    ckbLock.IsChecked = false;
                }

                ckbLock.Visibility        = Visibility.Visible;

                // The error image is shown when the URL text is blank or the chosen file is
                // missing. In the valid cases the source is left as it was.
                if (CB_Embed_Link.IsChecked == true) //網址
                {
                    if (string.IsNullOrWhiteSpace( TBox_URLPath.Text ))
                    {
                        img_P13_LiveVideo.Source = TryFindResource( "EZ_Display_PNG_P_Livevideo_Selected_Error" ) as BitmapImage;
                    }
                }
                else if (CB_MediaPlayer.IsChecked == true) //影片
                {
                    // Convert.ToString of a null Tag returns an empty string, so a file path that
                    // was never chosen reaches the empty check instead of failing on Trim.
                    var   filePath        = Convert.ToString( TBox_VideoPath.Tag ).Trim();
                    if (string.IsNullOrEmpty( filePath ) || !File.Exists( filePath ))
                    {
                        img_P13_LiveVideo.Source = TryFindResource( "EZ_Display_PNG_P_Livevideo_Selected_Error" ) as BitmapImage;
                    }
                }
                else // 啥都沒選
                {
                    img_P13_LiveVideo.Source = TryFindResource( "EZ_Display_PNG_P_Livevideo_Selected_General" ) as BitmapImage;
                }

                break;

            //時鐘
            case "rdb_Clock":
                // Clock: restores the lock state from CL_Cursor_Lock and the clock style; a
                // missing or unknown style falls back to clock-1 and its preview.
                sp_StealthMode.IsEnabled = true;
                sp_StealthMode.Opacity   = 1;

                grid_Set_Clock.Visibility = Visibility.Visible;

                CursorLock_Switch.Visibility = Visibility.Visible;
                if (C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "CL_Cursor_Lock" ) > 0)
                {
                    ckbLock.IsChecked = true;
                }
                else
                {
                    ckbLock.IsChecked = false;
                }

                ckbLock.Visibility        = Visibility.Visible;

                var clockStyle = C_Registry.GetKeyValue( @"Component\EZ Display\P_System", "Clock_Style" );
                switch (clockStyle)
                {
                    case "clock-1":
                        rbd_Clock_1.IsChecked   = true;
                        img_P13_Preview.Source  = (TryFindResource( "EZ_Display_PNG_P_preview_Clock_1" ) as BitmapImage);
                        break;
                    case "clock-2":
                        rbd_Clock_2.IsChecked   = true;
                        img_P13_Preview.Source  = (TryFindResource( "EZ_Display_PNG_P_preview_Clock_2" ) as BitmapImage);
                        break;
                    case "clock-3":
                        rbd_Clock_3.IsChecked   = true;
                        img_P13_Preview.Source  = (TryFindResource( "EZ_Display_PNG_P_preview_Clock_3" ) as BitmapImage);
                        break;
                    case "clock-4":
                        rbd_Clock_4.IsChecked   = true;
                        img_P13_Preview.Source  = (TryFindResource( "EZ_Display_PNG_P_preview_Clock_4" ) as BitmapImage);
                        break;
                    case "clock-5":
                        rbd_Clock_5.IsChecked   = true;
                        img_P13_Preview.Source  = (TryFindResource( "EZ_Display_PNG_P_preview_Clock_5" ) as BitmapImage);
                        break;
                    case "clock-6":
                        rbd_Clock_6.IsChecked   = true;
                        img_P13_Preview.Source  = (TryFindResource( "EZ_Display_PNG_P_preview_Clock_6" ) as BitmapImage);
                        break;
                    default:
                        rbd_Clock_1.IsChecked   = true;
                        img_P13_Preview.Source  = (TryFindResource( "EZ_Display_PNG_P_preview_Clock_1" ) as BitmapImage);
                        break;
                }

                //預覽
                img_P13_Preview.Visibility     = Visibility.Visible;
                img_P13_LiveVideo.Visibility   = Visibility.Collapsed;

                break;

            case "rdb_ExtendedDisplay":
                // Extended display: disables and dims the privacy panel and collapses both
                // cursor-lock controls, since this mode has no lock key of its own.
                img_P13_Preview.Source         = (TryFindResource( "EZ_Display_PNG_P_preview_Extended" ) as BitmapImage);
                img_P13_Preview.Visibility     = Visibility.Visible;
                img_P13_LiveVideo.Visibility   = Visibility.Collapsed;

                sp_StealthMode.IsEnabled = false;
                sp_StealthMode.Opacity   = 0.2;

                grid_Set_Extended.Visibility = Visibility.Visible;

                CursorLock_Switch.Visibility = Visibility.Collapsed;
                ckbLock.Visibility        = Visibility.Collapsed;
                break;
        }
    }

    /// <summary>
    /// Clears the preview, then sets the image that matches the checked clock button; a sender with
    /// any other name leaves the preview empty.
    /// </summary>
    private void rbd_Clock_Checked( object sender, RoutedEventArgs e )
    {
        var rd_Current = sender as RadioButton;

        //預設圖片
        img_P13_Preview.Source = null;

        switch (rd_Current.Name)
        {
            case "rbd_Clock_1":
                img_P13_Preview.Source = (TryFindResource( "EZ_Display_PNG_P_preview_Clock_1" ) as BitmapImage);
                break;
            case "rbd_Clock_2":
                img_P13_Preview.Source = (TryFindResource( "EZ_Display_PNG_P_preview_Clock_2" ) as BitmapImage);
                break;
            case "rbd_Clock_3":
                img_P13_Preview.Source = (TryFindResource( "EZ_Display_PNG_P_preview_Clock_3" ) as BitmapImage);
                break;
            case "rbd_Clock_4":
                img_P13_Preview.Source = (TryFindResource( "EZ_Display_PNG_P_preview_Clock_4" ) as BitmapImage);
                break;
            case "rbd_Clock_5":
                img_P13_Preview.Source = (TryFindResource( "EZ_Display_PNG_P_preview_Clock_5" ) as BitmapImage);
                break;
            case "rbd_Clock_6":
                img_P13_Preview.Source = (TryFindResource( "EZ_Display_PNG_P_preview_Clock_6" ) as BitmapImage);
                break;
        }
    }

    /// <summary>
    /// Same pattern as rbd_Clock_Checked for the four hardware-monitor styles.
    /// </summary>
    private void Rbd_HWMonitor_Style_Checked( object sender, RoutedEventArgs e )
    {
        var rd_Current = sender as RadioButton;

        //預設圖片
        img_P13_Preview.Source = null;

        switch (rd_Current.Name)
        {
            case "rbd_HWMonitor_Style1":
                img_P13_Preview.Source = (TryFindResource( "EZ_Display_PNG_P_preview_HWMonitor_1" ) as BitmapImage);
                break;
            case "rbd_HWMonitor_Style2":
                img_P13_Preview.Source = (TryFindResource( "EZ_Display_PNG_P_preview_HWMonitor_2" ) as BitmapImage);
                break;
            case "rbd_HWMonitor_Style3":
                img_P13_Preview.Source = (TryFindResource( "EZ_Display_PNG_P_preview_HWMonitor_3" ) as BitmapImage);
                break;
            case "rbd_HWMonitor_Style4":
                img_P13_Preview.Source = (TryFindResource( "EZ_Display_PNG_P_preview_HWMonitor_4" ) as BitmapImage);
                break;
        }
    }

    /// <summary>
    /// Opens the direction panel and closes the brightness slider. The slider and label are reset
    /// to the saved iBrightness, so any slider move that was not confirmed is dropped.
    /// </summary>
    private void Button_Direction_Click( object sender, RoutedEventArgs e )
    {
        gridSlider_Brightness.Visibility = Visibility.Collapsed;

        Slider_Brightness._slider.Value = DataCenter.iBrightness / 10;
        Button_Brightness.Content       = (TryFindResource( "T_EZ Display_Brightness" ) as string) + ": " + DataCenter.iBrightness + "%";

        // initial() is called each time the panel opens. Clear runs before Add because the same
        // panel instance is re-added on every open and can have only one parent.
        Panel_DirectionSetting.initial();
        Canvas_Direction.Children.Clear();
        Canvas_Direction.Children.Add( Panel_DirectionSetting );
        Panel_DirectionSetting.Visibility = Visibility.Visible;
        Canvas_Direction.Visibility       = Visibility.Visible;

        DataCenter.Transfer_ToUI( "MainUI", DataCenter.CMD_Show_PopWindow_Mask );
    }

    /// <summary>
    /// Handles the direction panel closing. When the panel's bSave is set, it writes the chosen
    /// degree, sends the direction command, returns focus to the desktop in live-video mode and
    /// refreshes the display. The canvas is hidden either way.
    /// </summary>
    public void Direction_Close()
    {
        if (Panel_DirectionSetting.bSave) //處理 2023.11.21
        {
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                    Set_IntReg( "Degree", "90" );
                    break;
                case 2:
                    Set_IntReg( "Degree", "0" );
                    break;
                case 3:
                    Set_IntReg( "Degree", "270" );
                    break;
                default:
                    Set_IntReg( "Degree", "180" );
                    break;
            }
            
            // Array.Resize keeps the first byte of the shared buffer and cuts it to 1 + payload
            // length. With the empty payload here the command goes out as that first byte alone.
            var bytes = new byte[] { };
            bytes = System.Text.Encoding.UTF8.GetBytes( "" );
            Array.Resize( ref DataCenter.CMD_SetDirection_P13, 1 + bytes.Length );
            Array.Copy( bytes, 0, DataCenter.CMD_SetDirection_P13, 1, bytes.Length );
            C_Client.SendData( DataCenter.ComponentID, DataCenter.CMD_SetDirection_P13 );

            Canvas_Loading.Visibility = Visibility.Collapsed;
            story.Stop();

            //視訊模式再導回桌面
            if (rdb_LiveVideo.IsChecked == true)
            {
                SimulateClickDesktop();
            }
                        
            // 當方向變更後，刷新USB顯示器畫面
            RefreshUSBDisplay();
        }

        Canvas_Direction.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// Toggles the slider. Closing it this way reverts the slider and label to the saved
    /// iBrightness, which drops an unconfirmed change.
    /// </summary>
    private void Button_Brightness_Click( object sender, RoutedEventArgs e )
    {
        if (gridSlider_Brightness.Visibility == Visibility.Visible)
        {
            gridSlider_Brightness.Visibility = Visibility.Collapsed;

            Slider_Brightness._slider.Value = DataCenter.iBrightness / 10;
            Button_Brightness.Content       = (TryFindResource( "T_EZ Display_Brightness" ) as string) + ": " + DataCenter.iBrightness + "%";
        }
        else
        {
            gridSlider_Brightness.Visibility = Visibility.Visible;
        }
    }

    /// <summary> 設定連線程式的亮度值。 </summary>
    public void SetButtonBrightness( int value )
    {
        // The value is kept in slider units, and the label shows ten times that as a percentage; 7
        // reads 70%.
        TempBright               = value;
        Button_Brightness.Content = (TryFindResource( "T_EZ Display_Brightness" ) as string) + ": " + (value * 10) + "%";
    }

    /// <summary> 設定滑桿改變時，亮度百分比同步更改。 </summary>
    public void SetButtonBrightnessShowValue( int value )
    {
        // The label is built from the slider's current Value and not from the value argument; a
        // Value of 6 shows 60%.
        Button_Brightness.Content = (TryFindResource( "T_EZ Display_Brightness" ) as string) + ": " + (Slider_Brightness._slider.Value * 10) + "%";
    }

    private void Img_Show_Stealth_Tips_MouseEnter( object sender, System.Windows.Input.MouseEventArgs e )
    {
        grid_Stealth_Tips.Visibility = Visibility.Visible;
    }

    private void Img_Show_Stealth_Tips_MouseLeave( object sender, System.Windows.Input.MouseEventArgs e )
    {
        grid_Stealth_Tips.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Toggles a group between a collapsed height of 80 and its expanded height. The test is exact,
    /// so any height other than 80 collapses.
    /// </summary>
    private void Btn_Dropdown_Click( object sender, RoutedEventArgs e )
    {
        var tag = (sender as Button).Name;
        switch (tag)
        {
            case "Btn_Dropdown_CPU":
                if (Bor_CPU_Items.Height.Equals( 80 ))
                {
                    Bor_CPU_Items.Height = 144;
                }
                else
                {
                    Bor_CPU_Items.Height = 80;
                }

                break;

            case "Btn_Dropdown_GPU":
                if (Bor_GPU_Items.Height.Equals( 80 ))
                {
                    Bor_GPU_Items.Height = 144; //最大是兩排
                }
                else
                {
                    Bor_GPU_Items.Height = 80;
                }

                break;

            case "Btn_Dropdown_Memory":
                if (Bor_Memory_Items.Height.Equals( 80 ))
                {
                    Bor_Memory_Items.Height = 144; //最大是兩排
                }
                else
                {
                    Bor_Memory_Items.Height = 80;
                }

                break;

            case "Btn_Dropdown_More":
                if (Bor_More_Items.Height.Equals( 80 ))
                {
                    Bor_More_Items.Height = 154; //最大是兩排
                }
                else
                {
                    Bor_More_Items.Height = 80;
                }

                break;

            case "Btn_Dropdown_Fan":
                if (Bor_Fan_Items.Height.Equals( 80 ))
                {
                    // The fan group's expanded height follows FanCount: above 9 gives 404, above 6
                    // gives 324, above 3 gives 244, and otherwise 144. For example, FanCount 7
                    // gives 324.
                    if (FanCount > 9)
                    {
                        Bor_Fan_Items.Height = 404; //最大是四排
                    }
                    else if (FanCount > 6)
                    {
                        Bor_Fan_Items.Height = 324; //最大是三排
                    }
                    else if (FanCount > 3)
                    {
                        Bor_Fan_Items.Height = 244; //最大是兩排
                    }
                    else
                    {
                        Bor_Fan_Items.Height = 144; //最大是兩排
                    }
                }
                else
                {
                    Bor_Fan_Items.Height = 80;
                }

                break;
        }
    }

    private void CB_HWMonitor_SelectAll_Checked( object sender, RoutedEventArgs e )
    {
        // bLockSelectAllButton is raised by CB_HW_Itme_Unchecked while it unticks this box, so
        // both Select all handlers return at once.
        if (DataCenter.bLockSelectAllButton) // Do not execute the checked script, if any unchecked script is executed.
        {
            return;
        }

        // Only boxes in visible groups that are themselves visible get ticked, so items the board
        // does not support stay unticked and are not counted.
        if (Bor_CPU_Items.Visibility == Visibility.Visible)
        {
            if (CB_CPU_Temp.Visibility == Visibility.Visible)
            {
                CB_CPU_Temp.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.CPU_Temp] = true;
            }

            if (CB_CPU_Freq.Visibility == Visibility.Visible)
            {
                CB_CPU_Freq.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.CPU_Freq] = true;
            }

            if (CB_CPU_Usage.Visibility == Visibility.Visible)
            {
                CB_CPU_Usage.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.CPU_Usage] = true;
            }
        }

        if (Bor_GPU_Items.Visibility == Visibility.Visible)
        {
            if (CB_GPU_Temp.Visibility == Visibility.Visible)
            {
                CB_GPU_Temp.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.GPU_Temp] = true;
            }

            if (CB_GPU_Freq.Visibility == Visibility.Visible)
            {
                CB_GPU_Freq.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.GPU_Freq] = true;
            }

            if (CB_GPU_Usage.Visibility == Visibility.Visible)
            {
                CB_GPU_Usage.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.GPU_Usage] = true;
            }
        }

        if (Bor_Memory_Items.Visibility == Visibility.Visible)
        {
            if (CB_Memory_Temp.Visibility == Visibility.Visible)
            {
                CB_Memory_Temp.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.Memory_Temp] = true;
            }

            if (CB_Memory_Freq.Visibility == Visibility.Visible)
            {
                CB_Memory_Freq.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.Memory_Freq] = true;
            }

            if (CB_Memory_Usage.Visibility == Visibility.Visible)
            {
                CB_Memory_Usage.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.Memory_Usage] = true;
            }
        }

        if (Bor_More_Items.Visibility == Visibility.Visible)
        {
            if (CB_NPU_Freq.Visibility == Visibility.Visible)
            {
                CB_NPU_Freq.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.NPU_Freq] = true;
            }

            if (CB_FrameRate.Visibility == Visibility.Visible)
            {
                CB_FrameRate.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.FrameRate] = true;
            }
        }

        if (Bor_Fan_Items.Visibility == Visibility.Visible)
        {
            if (CB_Fan_CPU.Visibility == Visibility.Visible)
            {
                CB_Fan_CPU.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.Fan_CPU] = true;
            }

            //pump fan
            if (CB_Fan_PUMP.Visibility == Visibility.Visible)
            {
                CB_Fan_PUMP.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.Fan_PUMP] = true;
            }

            //pump fan2
            if (CB_Fan_PUMP2.Visibility == Visibility.Visible)
            {
                CB_Fan_PUMP2.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.Fan_PUMP2] = true;
            }

            //精微機殼 EZ Conn
            if (CB_Fan_EZConn.Visibility == Visibility.Visible)
            {
                CB_Fan_EZConn.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.Fan_EZConn] = true;
            }

            //sys fan1
            if (CB_Fan_SystemFan1.Visibility == Visibility.Visible)
            {
                CB_Fan_SystemFan1.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.Fan_SystemFan1] = true;
            }

            if (CB_Fan_SystemFan2.Visibility == Visibility.Visible)
            {
                CB_Fan_SystemFan2.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.Fan_SystemFan2] = true;
            }

            if (CB_Fan_SystemFan3.Visibility == Visibility.Visible)
            {
                CB_Fan_SystemFan3.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.Fan_SystemFan3] = true;
            }

            if (CB_Fan_SystemFan4.Visibility == Visibility.Visible)
            {
                CB_Fan_SystemFan4.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.Fan_SystemFan4] = true;
            }

            if (CB_Fan_SystemFan5.Visibility == Visibility.Visible)
            {
                CB_Fan_SystemFan5.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.Fan_SystemFan5] = true;
            }

            if (CB_Fan_SystemFan6.Visibility == Visibility.Visible)
            {
                CB_Fan_SystemFan6.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.Fan_SystemFan6] = true;
            }

            if (CB_Fan_SystemFan7.Visibility == Visibility.Visible)
            {
                CB_Fan_SystemFan7.IsChecked                         = true;
                DisplayCheck[(int)DisaplyENUM.Fan_SystemFan7] = true;
            }
        }

        //監控設定 全選或全部取消則為關閉
        Button_HardwareMonitor_Apply.IsEnabled = true;
        // Apply is enabled, and the group labels are recounted from DisplayCheck.
        CheckItmeNumber();
    }

    /// <summary>
    /// Mirror of the Checked handler: unticks every visible item in a visible group, clears its
    /// slot, then disables Apply because nothing visible is left selected.
    /// </summary>
    private void CB_HWMonitor_SelectAll_Unchecked( object sender, RoutedEventArgs e )
    {
        if (DataCenter.bLockSelectAllButton)// Do not execute the unchecked script, if any checked script is executed.
        {
            return;
        }

        // 應用 Child Checkbox 選項的 visibility 狀態
        if (Bor_CPU_Items.Visibility == Visibility.Visible)
        {
            if (CB_CPU_Temp.Visibility == Visibility.Visible)
            {
                CB_CPU_Temp.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.CPU_Temp] = false;
            }

            if (CB_CPU_Freq.Visibility == Visibility.Visible)
            {
                CB_CPU_Freq.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.CPU_Freq] = false;
            }

            if (CB_CPU_Usage.Visibility == Visibility.Visible)
            {
                CB_CPU_Usage.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.CPU_Usage] = false;
            }
        }

        if (Bor_GPU_Items.Visibility == Visibility.Visible)
        {
            if (CB_GPU_Temp.Visibility == Visibility.Visible)
            {
                CB_GPU_Temp.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.GPU_Temp] = false;
            }

            if (CB_GPU_Freq.Visibility == Visibility.Visible)
            {
                CB_GPU_Freq.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.GPU_Freq] = false;
            }

            if (CB_GPU_Usage.Visibility == Visibility.Visible)
            {
                CB_GPU_Usage.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.GPU_Usage] = false;
            }
        }

        if (Bor_Memory_Items.Visibility == Visibility.Visible)
        {
            if (CB_Memory_Temp.Visibility == Visibility.Visible)
            {
                CB_Memory_Temp.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.Memory_Temp] = false;
            }

            if (CB_Memory_Freq.Visibility == Visibility.Visible)
            {
                CB_Memory_Freq.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.Memory_Freq] = false;
            }

            if (CB_Memory_Usage.Visibility == Visibility.Visible)
            {
                CB_Memory_Usage.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.Memory_Usage] = false;
            }
        }

        if (Bor_More_Items.Visibility == Visibility.Visible)
        {
            if (CB_NPU_Freq.Visibility == Visibility.Visible)
            {
                CB_NPU_Freq.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.NPU_Freq] = false;
            }

            if (CB_FrameRate.Visibility == Visibility.Visible)
            {
                CB_FrameRate.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.FrameRate] = false;
            }
        }

        if (Bor_Fan_Items.Visibility == Visibility.Visible)
        {
            if (CB_Fan_CPU.Visibility == Visibility.Visible)
            {
                CB_Fan_CPU.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.Fan_CPU] = false;
            }

            //pump fan
            if (CB_Fan_PUMP.Visibility == Visibility.Visible)
            {
                CB_Fan_PUMP.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.Fan_PUMP] = false;
            }

            //pump fan2
            if (CB_Fan_PUMP2.Visibility == Visibility.Visible)
            {
                CB_Fan_PUMP2.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.Fan_PUMP2] = false;
            }

            //精微機殼 EZ Conn
            if (CB_Fan_EZConn.Visibility == Visibility.Visible)
            {
                CB_Fan_EZConn.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.Fan_EZConn] = false;
            }

            //sys fan1
            if (CB_Fan_SystemFan1.Visibility == Visibility.Visible)
            {
                CB_Fan_SystemFan1.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.Fan_SystemFan1] = false;
            }

            if (CB_Fan_SystemFan2.Visibility == Visibility.Visible)
            {
                CB_Fan_SystemFan2.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.Fan_SystemFan2] = false;
            }

            if (CB_Fan_SystemFan3.Visibility == Visibility.Visible)
            {
                CB_Fan_SystemFan3.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.Fan_SystemFan3] = false;
            }

            if (CB_Fan_SystemFan4.Visibility == Visibility.Visible)
            {
                CB_Fan_SystemFan4.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.Fan_SystemFan4] = false;
            }

            if (CB_Fan_SystemFan5.Visibility == Visibility.Visible)
            {
                CB_Fan_SystemFan5.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.Fan_SystemFan5] = false;
            }

            if (CB_Fan_SystemFan6.Visibility == Visibility.Visible)
            {
                CB_Fan_SystemFan6.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.Fan_SystemFan6] = false;
            }

            if (CB_Fan_SystemFan7.Visibility == Visibility.Visible)
            {
                CB_Fan_SystemFan7.IsChecked                         = false;
                DisplayCheck[(int)DisaplyENUM.Fan_SystemFan7] = false;
            }
        }

        Button_HardwareMonitor_Apply.IsEnabled = false;
        CheckItmeNumber();
    }

    /// <summary>
    /// Handler for a single item being unticked. It first unticks Select all under the lock flag so
    /// that doing so does not also untick every other item. It then clears the item's slot and
    /// enables Apply only while some slot is still set.
    /// </summary>
    private void CB_HW_Itme_Unchecked( object sender, RoutedEventArgs e )
    {
        DataCenter.bLockSelectAllButton = true;
        CB_HWMonitor_SelectAll.IsChecked      = false;
        DataCenter.bLockSelectAllButton = false;

        var c = sender as CheckBox;

        // The slot comes from the check box name minus "CB_", so names must match DisaplyENUM
        // members: CB_CPU_Temp gives CPU_Temp (0), and CB_Fan_SystemFan3 gives Fan_SystemFan3
        // (17).
        var count = c.Name.Replace( "CB_", "" );

        if (Enum.TryParse( count, out DisaplyENUM result ))
        {
            var iCount = (int)result;
            DisplayCheck[iCount] = c.IsChecked.GetValueOrDefault();
        }
        else
        {
            // A box whose name matches no member only logs, and DisplayCheck is left unchanged.
            DataCenter.Print( "找不到對應的 enum: " + count );
        }

        Button_HardwareMonitor_Apply.IsEnabled = IsAnyDisplayCheckTrue();

        CheckItmeNumber();
    }

    /// <summary>
    /// Same name-to-slot mapping as the Unchecked handler. Apply is always enabled, and Select all
    /// is not re-ticked, even when every item ends up ticked.
    /// </summary>
    private void CB_HW_Itme_Checked( object sender, RoutedEventArgs e )
    {
        var c = sender as CheckBox;

        var count = c.Name.Replace( "CB_", "" );

        if (Enum.TryParse( count, out DisaplyENUM result ))
        {
            var iCount = (int)result;
            DisplayCheck[iCount] = c.IsChecked.GetValueOrDefault();
        }
        else
        {
            DataCenter.Print( "找不到對應的 enum: " + count );
        }

        Button_HardwareMonitor_Apply.IsEnabled = true;

        CheckItmeNumber();
    }

    private void Btn_Close_Click( object sender, RoutedEventArgs e )
    {
        DataCenter._mainWindow.Close_Device_UC();
    }

    internal void TextBox_SelectionChanged( object sender, RoutedEventArgs e )
    {
        ChangeCaretPos( sender as TextBox );
    }

    /// <summary>
    /// Draws a custom caret border on CanvasMain at the text box's caret. An infinite X or Y (as in
    /// Rect.Empty) means no position is known, and the border is left as it is.
    /// </summary>
    private void ChangeCaretPos( TextBox TextBoxBuffer )
    {
        Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex( TextBoxBuffer.CaretIndex );
        if (!double.IsInfinity( Rect_Caret.X ) && !double.IsInfinity( Rect_Caret.Y ))
        {
            // The border is shown only while a text box has focus; gaining focus alone does not
            // show it, and the next selection change does.
            if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
            {
                Border_Caret.Visibility = Visibility.Visible;
            }

            Point_Caret                 = TextBoxBuffer.TranslatePoint( new Point( 0, 0 ), CanvasMain );
            // The border is 8 shorter than the caret rectangle and starts 4 lower, so a 30-high
            // caret gives a 22-high border centred on it.
            Border_Caret.Height         = Rect_Caret.Height - 8;
            Border_Caret.Margin         = new Thickness( Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0 );
        }
    }

    internal void TextBox_GotFocus( object sender, RoutedEventArgs e )
    {
        GetTextBoxFocus = true;
    }

    /// <summary>
    /// Losing focus hides the border, and it stays hidden until focus returns and the selection
    /// changes again.
    /// </summary>
    internal void TextBox_LostFocus( object sender, RoutedEventArgs e )
    {
        GetTextBoxFocus         = false;
        Border_Caret.Visibility = Visibility.Hidden;
    }

    private void TextBox_PreviewKeyDown( object sender, System.Windows.Input.KeyEventArgs e )
    {
    }

    private void TextBox_PreviewMouseRightButtonUp( object sender, System.Windows.Input.MouseButtonEventArgs e )
    {
    }

    private void TextBox_PreviewExecuted( object sender, System.Windows.Input.ExecutedRoutedEventArgs e )
    {
    }

    private void TextBox_PreviewMouseLeftButtonDown( object sender, System.Windows.Input.MouseButtonEventArgs e )
    {
    }

    /// <summary>
    /// Apply for hardware monitor. Builds the style token and item list, compares the result with
    /// the last applied state and either only makes sure the companion process is running or sends
    /// the full settings. The button is disabled for the whole operation and re-enabled in finally,
    /// including when an exception ends it.
    /// </summary>
    private async void Button_HardwareMonitor_Apply_Click( object sender, RoutedEventArgs e )
    {
        Button_HardwareMonitor_Apply.IsEnabled = false;

        try
        {
            var current_Style = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "Current_Style" );
            var cb_SelectAll  = CB_HWMonitor_SelectAll.IsChecked.GetValueOrDefault();
            // SelectedIndex is stored as is, so HW_Sec holds a combo index rather than a number of
            // seconds.
            var Monitor_Sec   = ComboBox_Sec.SelectedIndex;

            //EZ Display-% 模式只有硬體監控模式才會使用，動態判斷是使用哪個檔案
            var StrStyle = string.Empty;
            var strmsg   = string.Empty;

            // The styles are radio buttons, so at most one of these matches; with none checked
            // StrStyle stays empty. The token ends in ';', which separates it from the item list
            // in the command.
            if (rbd_HWMonitor_Style1.IsChecked == true)
            {
                StrStyle = "HWMonitor-1;";
            }

            if (rbd_HWMonitor_Style2.IsChecked == true)
            {
                StrStyle = "HWMonitor-2;";
            }

            if (rbd_HWMonitor_Style3.IsChecked == true)
            {
                StrStyle = "HWMonitor-3;";
            }

            if (rbd_HWMonitor_Style4.IsChecked == true)
            {
                StrStyle = "HWMonitor-4;";
            }

            //CPU
            if (CB_CPU_Temp.IsChecked.GetValueOrDefault())
            {
                // Items are appended in a fixed order, with a comma before every item except the
                // first; CPU_Temp and GPU_Usage checked give "CPU_Temp,GPU_Usage".
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "CPU_Temp";
                }
                else
                {
                    strmsg += ",CPU_Temp";
                }
            }

            if (CB_CPU_Freq.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "CPU_Freq";
                }
                else
                {
                    strmsg += ",CPU_Freq";
                }
            }

            if (CB_CPU_Usage.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "CPU_Usage";
                }
                else
                {
                    strmsg += ",CPU_Usage";
                }
            }

            //GPU
            if (CB_GPU_Temp.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "GPU_Temp";
                }
                else
                {
                    strmsg += ",GPU_Temp";
                }
            }

            if (CB_GPU_Freq.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "GPU_Freq";
                }
                else
                {
                    strmsg += ",GPU_Freq";
                }
            }

            if (CB_GPU_Usage.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "GPU_Usage";
                }
                else
                {
                    strmsg += ",GPU_Usage";
                }
            }

            //Memory
            if (CB_Memory_Temp.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "Memory_Temp";
                }
                else
                {
                    strmsg += ",Memory_Temp";
                }
            }

            if (CB_Memory_Freq.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "Memory_Freq";
                }
                else
                {
                    strmsg += ",Memory_Freq";
                }
            }

            if (CB_Memory_Usage.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "Memory_Usage";
                }
                else
                {
                    strmsg += ",Memory_Usage";
                }
            }

            //More
            if (CB_NPU_Freq.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "NPU_Freq";
                }
                else
                {
                    strmsg += ",NPU_Freq";
                }
            }

            if (CB_FrameRate.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    // The token is "Frame_Rate" while the enum member is FrameRate;
                    // Rdb_MainFeature_Checked reads back "Frame_Rate".
                    strmsg += "Frame_Rate";
                }
                else
                {
                    strmsg += ",Frame_Rate";
                }
            }

            ////FAN SPEED
            //CPU FAN
            if (CB_Fan_CPU.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "CPU_Fan";
                }
                else
                {
                    strmsg += ",CPU_Fan";
                }
            }

            //PUMP FAN
            if (CB_Fan_PUMP.IsChecked.GetValueOrDefault())
            {
                // Apply always writes PUMP_Fan and PUMP_Fan2, while the loader also accepts the
                // PUMP_SYS names for these boxes.
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "PUMP_Fan";
                }
                else
                {
                    strmsg += ",PUMP_Fan";
                }
            }

            //PUMP FAN2
            if (CB_Fan_PUMP2.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "PUMP_Fan2";
                }
                else
                {
                    strmsg += ",PUMP_Fan2";
                }
            }

            //精微機殼 EZ Conn FAN
            if (CB_Fan_EZConn.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "EZ_Conn";
                }
                else
                {
                    strmsg += ",EZ_Conn";
                }
            }

            //system fan
            if (CB_Fan_SystemFan1.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "System_Fan_1";
                }
                else
                {
                    strmsg += ",System_Fan_1";
                }
            }

            if (CB_Fan_SystemFan2.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "System_Fan_2";
                }
                else
                {
                    strmsg += ",System_Fan_2";
                }
            }

            if (CB_Fan_SystemFan3.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "System_Fan_3";
                }
                else
                {
                    strmsg += ",System_Fan_3";
                }
            }

            if (CB_Fan_SystemFan4.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "System_Fan_4";
                }
                else
                {
                    strmsg += ",System_Fan_4";
                }
            }

            if (CB_Fan_SystemFan5.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "System_Fan_5";
                }
                else
                {
                    strmsg += ",System_Fan_5";
                }
            }

            if (CB_Fan_SystemFan6.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "System_Fan_6";
                }
                else
                {
                    strmsg += ",System_Fan_6";
                }
            }

            if (CB_Fan_SystemFan7.IsChecked.GetValueOrDefault())
            {
                if (string.IsNullOrEmpty( strmsg ))
                {
                    strmsg += "System_Fan_7";
                }
                else
                {
                    strmsg += ",System_Fan_7";
                }
            }

            // Style 2 with CPU_Temp and CPU_Usage, Select all off and index 1 gives
            // "HWMonitor-2;CPU_Temp,CPU_Usage|0|1".
            var newHWMonitorState = StrStyle + strmsg + '|' + (cb_SelectAll ? "1" : "0") + '|' + Monitor_Sec.ToString();

            // The same state while the stored style is already 1 sends nothing again and only
            // starts the process if it is not running.
            if (current_Style == 1 && newHWMonitorState == _lastAppliedHWMonitorState)
            {
                if (!Process.GetProcessesByName( PROCESS_NAME ).Any())
                {
                    // Runs on the thread pool so the UI stays responsive while the button stays
                    // disabled. RunP13 returns before its pipe send finishes, so this loop is what
                    // waits: it polls every 100 ms for up to 10 s, logs on timeout, and then
                    // sleeps one more second.
                    await Task.Run( () =>
                                    {
                                        RunP13();

                                        var stopwatch = Stopwatch.StartNew();

                                        while (Process.GetProcessesByName( PROCESS_NAME ).Length == 0)
                                        {
                                            if (stopwatch.ElapsedMilliseconds >= 10 * 1000)
                                            {
                                                DataCenter.Print( "Error: Launch P13 Timeout." );
                                                break;
                                            }

                                            // A condition that is never true makes SpinUntil
                                            // simply wait the full 100 ms.
                                            SpinWait.SpinUntil( () => false, 100 );
                                        }

                                        Thread.Sleep( 1000 );
                                    }
                                  );
                }
            }
            else
            {
                #region

                //Loading Animation
                Canvas_Loading.Visibility = Visibility.Visible;
                story.Begin();

                //是否全選
                if (cb_SelectAll)
                {
                    Set_IntReg( "ShowHWMnoitor_Item_SelectAll", "1" );
                }
                else
                {
                    Set_IntReg( "ShowHWMnoitor_Item_SelectAll", "0" );
                }

                //動態設定顯示內容
                var combineByteArray = System.Text.Encoding.UTF8.GetBytes( StrStyle + strmsg );

                // Keeps the two header bytes of the shared buffer and puts the payload after them;
                // "HWMonitor-1;CPU_Temp" is 20 bytes, so the buffer becomes 22. Select all and the
                // interval are not part of this payload.
                Array.Resize( ref DataCenter.CMD_P_SetWMonitor, 2 + combineByteArray.Length );
                Array.Copy( combineByteArray, 0, DataCenter.CMD_P_SetWMonitor, 2, combineByteArray.Length );
                //送給後端
                C_Client.SendData( DataCenter.ComponentID, DataCenter.CMD_P_SetWMonitor );

                //更新秒數
                Set_IntReg( "HW_Sec", Monitor_Sec.ToString() );

                #endregion

                // If the process is not running it is started; otherwise it is told over its pipe
                // to switch to monitor mode, given 500 ms, and the display is refreshed.
                if (!Process.GetProcessesByName( PROCESS_NAME ).Any())
                {
                    await Task.Run( () =>
                                    {
                                        RunP13();

                                        var stopwatch = Stopwatch.StartNew();

                                        while (Process.GetProcessesByName( PROCESS_NAME ).Length == 0)
                                        {
                                            if (stopwatch.ElapsedMilliseconds >= 10 * 1000)
                                            {
                                                DataCenter.Print( "Error: Launch P13 Timeout." );
                                                break;
                                            }

                                            SpinWait.SpinUntil( () => false, 100 );
                                        }

                                        Thread.Sleep( 1000 );
                                    }
                                  );
                }
                else
                {
                    DataCenter.Print( "Pipe Send : Monitor" );
                    await C_OnDemandPipeClient.SendAsync( PIPE_NAME, PIPE_MONITOR, ReadWriteAttempts, ReadWriteTimeOut );

                    await Task.Delay( 500 );

                    // 模式切換完成後，刷新USB顯示器畫面
                    RefreshUSBDisplay();
                }

                // The state is cached only after the commands went out. The refresh here runs on
                // both branches, so the pipe branch sends Refresh twice.
                _lastAppliedHWMonitorState = newHWMonitorState;
                UpdateCursorLock(); // 更新游標鎖定
                RefreshUSBDisplay();

                //Loading Animation
                Canvas_Loading.Visibility = Visibility.Collapsed;
                story.Stop();
            }
        }
        finally
        {
            Button_HardwareMonitor_Apply.IsEnabled = true;
        }
    }

    /// <summary>
    /// Opens a file picker in place of the text box's own click handling; e.Handled stops the box
    /// from taking the click. Only a confirmed choice replaces Tag, and any exception is logged.
    /// </summary>
    private void FilePathTextBox_PreviewMouseLeftButtonDown( object sender, System.Windows.Input.MouseButtonEventArgs e )
    {
        try
        {
            e.Handled = true;

            // 创建 OpenFileDialog 对象
            var openFileDialog = new OpenFileDialog
            {
                Title       = "Select video file",
                Filter      = "Video Archives (*.wmv, *.mp4, *.m4v, *.avi, *.asf, *.mpg, *.mpeg)|*.wmv;*.mp4;*.m4v;*.avi;*.asf;*.mpg;*.mpeg",
                Multiselect = false
            };

            // 显示对话框
            var result = openFileDialog.ShowDialog();

            // 检查用户是否选择了文件
            if (result == true)
            {
                // 获取选择的文件路径
                TBox_VideoPath.Tag = openFileDialog.FileName;
            }
        }
        catch (Exception ex)
        {
            DataCenter.Print( "Open File Error : " + ex.Message );
        }
    }

    /// <summary>
    /// Apply for live video. Validates the chosen source, saves it, sets the stored style to 3,
    /// then starts the process or signals it over the pipe. On a failed check it shows an error,
    /// stops the spinner and returns; finally still re-enables the button.
    /// </summary>
    private async void Button_LiveVideo_Apply_Click( object sender, RoutedEventArgs e )
    {
        Button_LiveVideo_Apply.IsEnabled = false;

        try
        {
            var current_Style = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "Current_Style" );

            bool    when_mute    = cb_Muted.IsChecked.GetValueOrDefault();
            string strVideoPath = string.Empty;

            // With neither source box checked the path stays empty, and the state becomes just the
            // mute flag and "|".
            if (CB_Embed_Link.IsChecked == true) //網址
            {
                strVideoPath = "url:" + TBox_URLPath.Text;
            }
            else if (CB_MediaPlayer.IsChecked == true) //影片
            {
                strVideoPath = "file:" + (TBox_VideoPath.Tag?.ToString() ?? string.Empty);
            }

            // A muted file source gives "1|file:" followed by the path.
            var newLiveVideoState = (when_mute ? "1" : "0") + "|" + strVideoPath;

            // The same state while the stored style is already 3 only starts the process if it is
            // not running.
            if (current_Style == 3 && newLiveVideoState == _lastAppliedLiveVideoState)
            {
                if (!Process.GetProcessesByName( PROCESS_NAME ).Any())
                {
                    await Task.Run( () =>
                                    {
                                        RunP13();

                                        var stopwatch = Stopwatch.StartNew();

                                        while (Process.GetProcessesByName( PROCESS_NAME ).Length == 0)
                                        {
                                            if (stopwatch.ElapsedMilliseconds >= 10 * 1000)
                                            {
                                                DataCenter.Print( "Error: Launch P13 Timeout." );
                                                break;
                                            }

                                            SpinWait.SpinUntil( () => false, 100 );
                                        }

                                        Thread.Sleep( 1000 );
                                    }
                                  );
                }
            }
            else
            {
                #region Loading Animation

                Canvas_Loading.Visibility = Visibility.Visible;
                story.Begin();

                #endregion

                #region Muted

                // Mute is written before the source is validated, so it is saved even when the
                // source is then rejected.
                if (cb_Muted.IsChecked.GetValueOrDefault())
                {
                    Set_IntReg( "Muted", "1" );
                }
                else
                {
                    Set_IntReg( "Muted", "0" );
                }

                #endregion

                #region 檢查是否選擇的是網址，查看網址是否有效？是：設定為啟動、否：顯示錯誤訊息，及退回初始狀態

                // The URL must be non-blank and must contain one of two video-site host names. It
                // is also rejected if it carries a second scheme, if the GET fails or throws, or
                // if the body is empty or contains "404 Not Found".
                if (CB_Embed_Link.IsChecked == true) //網址
                {
                    if (string.IsNullOrWhiteSpace( TBox_URLPath.Text ) == true)
                    {
                        TB_LaunchURLFail.Visibility = Visibility.Visible;
                        img_P13_LiveVideo.Source    = TryFindResource( "EZ_Display_PNG_P_Livevideo_Selected_Error" ) as BitmapImage;
                        Canvas_Loading.Visibility   = Visibility.Collapsed;
                        story.Stop();
                        return;
                    }

                    bool isUrl = true;
                    if (TBox_URLPath.Text.Contains( "youtube.com" ) || TBox_URLPath.Text.Contains( "bilibili.com" ))
                    {
                        var url = TBox_URLPath.Text.Trim();
                        if (url.LastIndexOf( "http://" ) > 0 || url.LastIndexOf( "https://" ) > 0) //是否有兩個網址
                        {
                            isUrl = false;
                        }

                        if (isUrl)
                        {
                            using (var client = new HttpClient())
                            {
                                try
                                {
                                    // The await resumes on the UI thread, so the controls can be
                                    // updated directly afterwards.
                                    var response = await client.GetAsync( TBox_URLPath.Text );
                                    if (response.IsSuccessStatusCode)
                                    {
                                        var content = await response.Content.ReadAsStringAsync();
                                        var validUrl1 = !string.IsNullOrEmpty( content ); //是否是空白
                                        var validUrl2 = !content.Contains( "404 Not Found" );

                                        isUrl = validUrl1 && validUrl2;
                                    }
                                    else
                                    {
                                        isUrl = false;
                                    }
                                }
                                catch
                                {
                                    isUrl = false;
                                }
                            }
                        }

                        if (isUrl)
                        {
                            //動態設定顯示內容

                            var combineByteArray = System.Text.Encoding.UTF8.GetBytes( "VideoURL2," + TBox_URLPath.Text );

                            // Same packet as Set_StringReg("VideoURL2", text): two header bytes,
                            // then UTF-8 "VideoURL2,<text>".
                            Array.Resize( ref DataCenter.CMD_P_SetToReg_String, 2 + combineByteArray.Length );
                            Array.Copy( combineByteArray, 0, DataCenter.CMD_P_SetToReg_String, 2, combineByteArray.Length );
                            //送給後端
                            C_Client.SendData( DataCenter.ComponentID, DataCenter.CMD_P_SetToReg_String );
                            TB_LaunchURLFail.Visibility = Visibility.Collapsed;
                            img_P13_LiveVideo.Source    = TryFindResource( "EZ_Display_PNG_P_Livevideo_Selected_General" ) as BitmapImage;

                            //啟動網址的情況，因為已經經過啟動網址前的確認才會到我這一步，所以只要在這邊將Current_Style設定等於3後才啟動網址即可
                            Set_IntReg( "Current_Style", "3" );
                            // Style 3 is written first, then DisplayChange, a 10 ms pause and
                            // finally Video = 2.
                            Set_StringReg( "DisplayChange", "1" );
                            SpinWait.SpinUntil( () => false, 10 );
                            Set_IntReg( "Video", "2" );
                        }
                        else
                        {
                            // Failed validation of a video-site address.
                            TB_LaunchURLFail.Visibility = Visibility.Visible;
                            img_P13_LiveVideo.Source    = TryFindResource( "EZ_Display_PNG_P_Livevideo_Selected_Error" ) as BitmapImage;
                            Canvas_Loading.Visibility   = Visibility.Collapsed;
                            story.Stop();
                            return;
                        }
                    }
                    else
                    {
                        // Text that contains neither accepted host name is rejected without any
                        // request being made.
                        TB_LaunchURLFail.Visibility = Visibility.Visible;
                        img_P13_LiveVideo.Source    = TryFindResource( "EZ_Display_PNG_P_Livevideo_Selected_Error" ) as BitmapImage;
                        Canvas_Loading.Visibility   = Visibility.Collapsed;
                        story.Stop();
                        return;
                    }
                }


                #endregion

                #region 檢查是否選擇的是影片，是否影片檔案存在？是：設定為啟動、否：顯示錯誤訊息，及退回初始狀態

                //影片

                else if (CB_MediaPlayer.IsChecked == true)
                {
                    // The file must exist. VideoURL1 is written before Current_Style and Video =
                    // 1, in the same order as the URL path.
                    var   filePath        = Convert.ToString( TBox_VideoPath.Tag ).Trim();
                    if (string.IsNullOrEmpty( filePath ) || !File.Exists( filePath ))
                    {
                        TB_LaunchVideoFail.Visibility = Visibility.Visible;
                        img_P13_LiveVideo.Source      = TryFindResource( "EZ_Display_PNG_P_Livevideo_Selected_Error" ) as BitmapImage;
                        Canvas_Loading.Visibility     = Visibility.Collapsed;
                        story.Stop();
                        return;
                    }

                    TB_LaunchVideoFail.Visibility = Visibility.Collapsed;
                    img_P13_LiveVideo.Source      = TryFindResource( "EZ_Display_PNG_P_Livevideo_Selected_General" ) as BitmapImage;

                    //啟動檔案的情況，因為已經經過啟動影片前的確認才會到我這一步，所以只要在這邊將Current_Style設定等於3後才啟動影片即可
                    Set_StringReg( "VideoURL1", filePath ); //要先把VideoURL1寫到登入檔裡面 
                    Set_IntReg( "Current_Style", "3" );
                    Set_StringReg( "DisplayChange", "1" );
                    SpinWait.SpinUntil( () => false, 10 );
                    Set_IntReg( "Video", "1" );
                }

                #endregion

                #region 啟動 Coreliqiud 程式 or 發送模式切換 Pipe

                // If the process is not running it is started; otherwise the LiveVideo word is
                // sent on a worker thread.
                if (!Process.GetProcessesByName( PROCESS_NAME ).Any())
                {
                    await Task.Run( () =>
                                    {
                                        RunP13();

                                        var stopwatch = Stopwatch.StartNew();

                                        while (Process.GetProcessesByName( PROCESS_NAME ).Length == 0)
                                        {
                                            if (stopwatch.ElapsedMilliseconds >= 10 * 1000)
                                            {
                                                DataCenter.Print( "Error: Launch P13 Timeout." );
                                                break;
                                            }

                                            SpinWait.SpinUntil( () => false, 100 );
                                        }

                                        Thread.Sleep( 1000 );
                                    }
                                  );
                }
                else
                {
                    DataCenter.Print( "Pipe Send : LiveVideo" );
                    await Task.Run( () =>
                                    {
                                        // SendAsync is started without being awaited, so the 3 s
                                        // sleep is the wait before the refresh, which then runs
                                        // from the worker thread.
                                        C_OnDemandPipeClient.SendAsync( PIPE_NAME, PIPE_LIVEVIDEO, ReadWriteAttempts, ReadWriteTimeOut );
                                        Thread.Sleep( 3 * 1000 );

                                        // 模式切換完成後，刷新USB顯示器畫面
                                        RefreshUSBDisplay();
                                    }
                                  );
                }

                #endregion

                #region 游標鎖定及刷新USB顯示器

                // Both run whichever branch was taken above, so the pipe branch also ends with two
                // Refresh messages.
                UpdateCursorLock();
                RefreshUSBDisplay();

                #endregion

                // Cached only after a successful source check; the early returns above leave the
                // previous state in place.
                _lastAppliedLiveVideoState = newLiveVideoState;

                #region Loading Animation

                Canvas_Loading.Visibility = Visibility.Collapsed;
                story.Stop();

                #endregion
            }
        }
        finally
        {
            Button_LiveVideo_Apply.IsEnabled = true;
        }
    }

    /// <summary>
    /// Apply for the clock. The same clock style while the stored style is already 2 only makes
    /// sure the process is running. Otherwise it sends the style in the clock command and then
    /// starts the process or signals it over the pipe.
    /// </summary>
    private async void Button_System_Clock_Apply_Click( object sender, RoutedEventArgs e )
    {
        Button_System_Clock_Apply.IsEnabled = false;

        try
        {
            var current_Style = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "Current_Style" );

            var  str_SetToReg = string.Empty;

            // Radio buttons, so one matches at most; with none checked an empty style is sent.
            if (rbd_Clock_1.IsChecked == true)
            {
                str_SetToReg = @"clock-1";
            }

            if (rbd_Clock_2.IsChecked == true)
            {
                str_SetToReg = @"clock-2";
            }

            if (rbd_Clock_3.IsChecked == true)
            {
                str_SetToReg = @"clock-3";
            }

            if (rbd_Clock_4.IsChecked == true)
            {
                str_SetToReg = @"clock-4";
            }

            if (rbd_Clock_5.IsChecked == true)
            {
                str_SetToReg = @"clock-5";
            }

            if (rbd_Clock_6.IsChecked == true)
            {
                str_SetToReg = @"clock-6";
            }

            if (current_Style == 2 && str_SetToReg == _lastAppliedClockState)
            {
                if (!Process.GetProcessesByName( PROCESS_NAME ).Any())
                {
                    await Task.Run( () =>
                                    {
                                        RunP13();

                                        var stopwatch = Stopwatch.StartNew();

                                        while (Process.GetProcessesByName( PROCESS_NAME ).Length == 0)
                                        {
                                            if (stopwatch.ElapsedMilliseconds >= 10 * 1000)
                                            {
                                                DataCenter.Print( "Error: Launch P13 Timeout." );
                                                break;
                                            }

                                            SpinWait.SpinUntil( () => false, 100 );
                                        }

                                        Thread.Sleep( 1000 );
                                    }
                                  );
                }
            }
            else
            {
                #region

                Canvas_Loading.Visibility = Visibility.Visible;
                story.Begin();

                // "clock-3" is 7 UTF-8 bytes after the two kept header bytes, so the buffer
                // becomes 9.
                var cmd = System.Text.Encoding.UTF8.GetBytes( str_SetToReg );
                Array.Resize( ref DataCenter.CMD_P_SetClock, 2 + cmd.Length );
                Array.Copy( cmd, 0, DataCenter.CMD_P_SetClock, 2, cmd.Length );
                C_Client.SendData( DataCenter.ComponentID, DataCenter.CMD_P_SetClock );

                if (!Process.GetProcessesByName( PROCESS_NAME ).Any())
                {
                    await Task.Run( () =>
                                    {
                                        RunP13();

                                        var stopwatch = Stopwatch.StartNew();

                                        while (Process.GetProcessesByName( PROCESS_NAME ).Length == 0)
                                        {
                                            if (stopwatch.ElapsedMilliseconds >= 10 * 1000)
                                            {
                                                DataCenter.Print( "Error: Launch P13 Timeout." );
                                                break;
                                            }

                                            SpinWait.SpinUntil( () => false, 100 );
                                        }

                                        Thread.Sleep( 1000 );
                                    }
                                  );
                }
                else
                {
                    DataCenter.Print( "Pipe Send : Clock" );
                    await C_OnDemandPipeClient.SendAsync( PIPE_NAME, PIPE_CLOCK, ReadWriteAttempts, ReadWriteTimeOut );

                    await Task.Delay( 500 );

                    // 模式切換完成後，刷新USB顯示器畫面
                    RefreshUSBDisplay();
                }

                #endregion

                // The clock state is cached, then the lock and the display are updated.
                _lastAppliedClockState = str_SetToReg;
                UpdateCursorLock(); // 更新游標鎖定
                RefreshUSBDisplay();

                Canvas_Loading.Visibility = Visibility.Collapsed;
                story.Stop();
            }
        }
        finally
        {
            Button_System_Clock_Apply.IsEnabled = true;
        }
    }

    /// <summary>
    /// This handler and the next keep the two source boxes mutually exclusive, though both may be
    /// unchecked.
    /// </summary>
    private void CB_MediaPlayer_Checked( object sender, RoutedEventArgs e )
    {
        if (CB_Embed_Link.IsChecked == true)
        {
            CB_Embed_Link.IsChecked = false;
        }
    }

    private void CB_Embed_Link_Checked( object sender, RoutedEventArgs e )
    {
        if (CB_MediaPlayer.IsChecked == true)
        {
            CB_MediaPlayer.IsChecked = false;
        }
    }

    /// <summary>
    /// Apply for extended display. It writes style 4, signals the process over the pipe if it is
    /// running, then waits up to 100 × 100 ms = 10 s for the process to exit. On exit it returns
    /// focus to the desktop and refreshes; after the time runs out it continues without doing
    /// either.
    /// </summary>
    private async void Button_Extended_Apply_Click( object sender, RoutedEventArgs e )
    {
        Button_Extended_Apply.IsEnabled = false;

        try
        {
            var current_Style = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "Current_Style" );
            // When style 4 is already stored, nothing beyond the button toggle happens unless the
            // process is still running; in that case the Extended word is sent again.
            if (current_Style == 4)
            {
                if (Process.GetProcessesByName( PROCESS_NAME ).Length > 0)
                {
                    #region Loading Animation

                    Canvas_Loading.Visibility = Visibility.Visible;
                    story.Begin();

                    #endregion

                    Set_IntReg( "Current_Style", "4" );
                    SpinWait.SpinUntil( () => false, 10 );

                    DataCenter.Print( "Pipe Send : Extended" );
                    await C_OnDemandPipeClient.SendAsync( PIPE_NAME, PIPE_EXTENDED, ReadWriteAttempts, ReadWriteTimeOut );

                    //P13會自動關掉，等到P13消失再跳回桌面
                    for (var i = 0; i < 100; i++)
                    {
                        if (Process.GetProcessesByName( PROCESS_NAME ).Length == 0)
                        {
                            //關掉P13畫面後，桌面會被遮掉
                            SimulateClickDesktop();

                            // 模式切換完成後，刷新USB顯示器畫面
                            RefreshUSBDisplay();
                            break;
                        }

                        // The await keeps the UI responsive between checks.
                        await Task.Delay( 100 );
                    }

                    UpdateCursorLock(); // 更新游標鎖定

                    #region Loading Animation

                    Canvas_Loading.Visibility = Visibility.Collapsed;
                    story.Stop();

                    #endregion
                }
            }
            else
            {
                #region Loading Animation

                Canvas_Loading.Visibility = Visibility.Visible;
                story.Begin();

                #endregion

                //先在登錄檔設定Extended顯示
                Set_IntReg( "Current_Style", "4" );
                // Style 4 is written before the process is signalled.
                SpinWait.SpinUntil( () => false, 10 );

                //P13延伸模式，激活程式
                if (Process.GetProcessesByName( PROCESS_NAME ).Length > 0)
                {
                    DataCenter.Print( "Pipe Send : Extended" );
                    await C_OnDemandPipeClient.SendAsync( PIPE_NAME, PIPE_EXTENDED, ReadWriteAttempts, ReadWriteTimeOut );
                }

                //P13會自動關掉，等到P13消失再跳回桌面
                for (var i = 0; i < 100; i++)
                {
                    // Also reached when the process was not running at all; it then matches on the
                    // first pass.
                    if (Process.GetProcessesByName( PROCESS_NAME ).Length == 0)
                    {
                        //關掉P13畫面後，桌面會被遮掉
                        SimulateClickDesktop();

                        // 模式切換完成後，刷新USB顯示器畫面
                        RefreshUSBDisplay();

                        break;
                    }

                    await Task.Delay( 100 );
                }

                UpdateCursorLock(); // 更新游標鎖定

                #region Loading Animation

                Canvas_Loading.Visibility = Visibility.Collapsed;
                story.Stop();

                #endregion
            }
        }
        finally
        {
            Button_Extended_Apply.IsEnabled = true;
        }
    }

    /// <summary>
    /// Payload is the UTF-8 bytes of "name,value" placed after the two header bytes of the shared
    /// static buffer; "HW_Sec,1" is 8 bytes, so the buffer becomes 10. The buffer is resized in
    /// place for every call, so these calls rely on running one at a time on the UI thread.
    /// </summary>
    private void Set_StringReg( string KeyName, string KeyValue )
    {
        var cmd = System.Text.Encoding.UTF8.GetBytes( KeyName + "," + KeyValue );
        Array.Resize( ref DataCenter.CMD_P_SetToReg_String, 2 + cmd.Length );
        Array.Copy( cmd, 0, DataCenter.CMD_P_SetToReg_String, 2, cmd.Length );
        C_Client.SendData( DataCenter.ComponentID, DataCenter.CMD_P_SetToReg_String );
    }

    /// <summary>
    /// Same layout as Set_StringReg but on the integer command buffer. The value is passed as text,
    /// and every caller here passes digits.
    /// </summary>
    private void Set_IntReg( string KeyName, string KeyValue )
    {
        var cmd = System.Text.Encoding.UTF8.GetBytes( KeyName + "," + KeyValue );
        Array.Resize( ref DataCenter.CMD_P_SetToReg_Int, 2 + cmd.Length );
        Array.Copy( cmd, 0, DataCenter.CMD_P_SetToReg_Int, 2, cmd.Length );
        C_Client.SendData( DataCenter.ComponentID, DataCenter.CMD_P_SetToReg_Int );
    }

    /// <summary>
    /// async void: the call returns at the first await, so callers cannot wait for it. The Refresh
    /// word goes to the service pipe with 3 attempts and a timeout of 1000.
    /// </summary>
    private async void RefreshUSBDisplay( )
    {
        DataCenter.Print( "Pipe Send : Refresh" );
        await C_OnDemandPipeClient.SendAsync( PIPE_NAME_SERVICE, PIPE_REFRESH, ReadWriteAttempts, ReadWriteTimeOut );
    }

    /// <summary>
    /// Asks the service pipe to start the companion process; callers poll for the process
    /// themselves.
    /// </summary>
    private async void RunP13( )
    {
        DataCenter.Print( "Pipe Send : RunP13" );
        await C_OnDemandPipeClient.SendAsync( PIPE_NAME_SERVICE, PIPE_RUNP13, ReadWriteAttempts, ReadWriteTimeOut );
    }

    /// <summary>
    /// Tells the service pipe to re-read the stored cursor-lock state; callers write that state
    /// before calling.
    /// </summary>
    private async void UpdateCursorLock( )
    {
        DataCenter.Print( "Pipe Send : CursorLock" );
        await C_OnDemandPipeClient.SendAsync( PIPE_NAME_SERVICE, PIPE_CURSORLOCK, ReadWriteAttempts, ReadWriteTimeOut );
    }

    /// <summary>
    /// Discards the slider change: hides it and resets slider and label from the saved iBrightness.
    /// </summary>
    private void Btn_Slider_Cancel_Click( object sender, RoutedEventArgs e )
    {
        gridSlider_Brightness.Visibility = Visibility.Collapsed;

        Slider_Brightness._slider.Value = DataCenter.iBrightness / 10;
        Button_Brightness.Content       = (TryFindResource( "T_EZ Display_Brightness" ) as string) + ": " + DataCenter.iBrightness + "%";
    }

    /// <summary>
    /// Confirms the slider value: saves it as both Brightness and Temp_Brightness, then sends the
    /// brightness command with a one-byte header.
    /// </summary>
    private void Btn_Slider_OK_Click( object sender, RoutedEventArgs e )
    {
        // 按下OK後才調整亮度

        Canvas_Loading.Visibility = Visibility.Visible;
        story.Begin();

        // The cast truncates while newValue rounds, so a slider at 6.96 gives iBrightness 69 but a
        // stored "70".
        DataCenter.iBrightness = (int)(Slider_Brightness._slider.Value * 10);

        //字串格式寫回reg
        var newValue = Math.Round( Slider_Brightness._slider.Value * 10, 0 ).ToString();

        Set_IntReg( "Brightness", newValue );
        Set_IntReg( "Temp_Brightness", newValue );
        SpinWait.SpinUntil( () => false, 10 );

        //字串格式寫回reg
        var bytes = new byte[] { };
        bytes = System.Text.Encoding.UTF8.GetBytes( newValue );
        // Array.Resize keeps byte 0 of the shared buffer, and the digits follow it: "70" makes a
        // 3-byte buffer.
        Array.Resize( ref DataCenter.CMD_SetBrightness_P13, 1 + bytes.Length );
        Array.Copy( bytes, 0, DataCenter.CMD_SetBrightness_P13, 1, bytes.Length );
        C_Client.SendData( DataCenter.ComponentID, DataCenter.CMD_SetBrightness_P13 );

        Canvas_Loading.Visibility = Visibility.Collapsed;
        story.Stop();

        gridSlider_Brightness.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Turning the LCD off sends brightness 0 but does not change the stored Brightness, so turning
    /// it on again resends the saved value. If the key is missing, 100 is sent.
    /// </summary>
    private void CkbLCD_Click( object sender, RoutedEventArgs e )
    {
        gridSlider_Brightness.Visibility = Visibility.Collapsed;

        Canvas_Loading.Visibility = Visibility.Visible;
        story.Begin();

        //預設亮度100
        var Brightness = 100;
        if (C_Registry.IsKeyNameExist( @"Component\EZ Display\P_System", "Brightness" ))
        {
            Brightness = C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "Brightness" );
        }

        if (ckbLCD.IsChecked == true)
        {
            Set_IntReg( "LCD_Display", "1" );

            Button_Brightness.IsEnabled = true;
            Button_Direction.IsEnabled  = true;
            grid_LCD_Content.Opacity    = 1;
            grid_LCD_Content.IsEnabled  = true;
        }
        else
        {
            Brightness = 0;
            Set_IntReg( "LCD_Display", "0" );
            gridSlider_Brightness.Visibility = Visibility.Collapsed;

            Button_Brightness.IsEnabled = false;
            Button_Direction.IsEnabled  = false;
            grid_LCD_Content.Opacity    = 0.4;
            grid_LCD_Content.IsEnabled  = false;
        }

        //變更亮度實現
        var bytes = new byte[] { };
        bytes = System.Text.Encoding.UTF8.GetBytes( Brightness.ToString() );
        Array.Resize( ref DataCenter.CMD_SetBrightness_P13, 1 + bytes.Length );
        Array.Copy( bytes, 0, DataCenter.CMD_SetBrightness_P13, 1, bytes.Length );
        C_Client.SendData( DataCenter.ComponentID, DataCenter.CMD_SetBrightness_P13 );

        // 當亮度調整後，刷新USB顯示器畫面
        if (rdb_ExtendedDisplay.IsChecked == true)
        {
            RefreshUSBDisplay();
        }
        UpdateCursorLock(); // 更新游標鎖定

        // 當亮度調整後，刷新USB顯示器畫面
        RefreshUSBDisplay();

        Canvas_Loading.Visibility = Visibility.Collapsed;
        story.Stop();
    }

    /// <summary>
    /// Writes the lock state under the key of the current mode. In extended mode no branch matches
    /// and the key name stays empty; the lock controls are hidden there. It then notifies the
    /// service and checks the stored error flag.
    /// </summary>
    private void CkbCursorLock_Click( object sender, RoutedEventArgs e )
    {
        var cursorLockReg = string.Empty;

        if (rdb_HardwareMonitor.IsChecked == true)
        {
            cursorLockReg = @"HW_Cursor_Lock";
        }
        else if (rdb_Clock.IsChecked == true)
        {
            cursorLockReg = @"CL_Cursor_Lock";
        }
        else if (rdb_LiveVideo.IsChecked == true)
        {
            cursorLockReg = @"Cursor_Lock";
        }

        if (ckbLock.IsChecked == true)
        {
            Set_IntReg( cursorLockReg, "1" );
        }
        else
        {
            Set_IntReg( cursorLockReg, "0" );
        }

        // 通知服務更新游標鎖定
        UpdateCursorLock();
        // Blocks the UI thread for 100 ms so that the service has time to set the error flag
        // before it is read.
        Thread.Sleep( 100 );

        if (C_Registry.GetKeyIntValue( @"Component\EZ Display\P_System", "Cursor_Lock Error" ) > 0)
        {
            DataCenter.Transfer_ToUI( "MainUI", DataCenter.CMD_Show_PopWindow_Mask );
            DataCenter._mainWindow.Grid_Pop_Error.Visibility = Visibility.Visible;
            // Only the box is unticked; the value written above stays. Because the error flag is
            // set, UserControl_Loaded also clears the box on the next load.
            ckbLock.IsChecked                                = false;
        }
    }

    /// <summary>
    /// Index 0 is stored as 101 and indices 1–7 as 30 to 90. The change word is sent whether or not
    /// the process is running. An index outside 0–7, such as -1, writes nothing but is still
    /// signalled.
    /// </summary>
    private async void Combo_StealthMode_SelectionChanged( object sender, System.Windows.Controls.SelectionChangedEventArgs e )
    {
        switch (Combo_StealthMode.SelectedIndex)
        {
            case 0:
                Set_IntReg( @"StealthMode", "101" );
                break;
            case 1:
                Set_IntReg( @"StealthMode", "30" );
                break;
            case 2:
                Set_IntReg( @"StealthMode", "40" );
                break;
            case 3:
                Set_IntReg( @"StealthMode", "50" );
                break;
            case 4:
                Set_IntReg( @"StealthMode", "60" );
                break;
            case 5:
                Set_IntReg( @"StealthMode", "70" );
                break;
            case 6:
                Set_IntReg( @"StealthMode", "80" );
                break;
            case 7:
                Set_IntReg( @"StealthMode", "90" );
                break;
        }

        await C_OnDemandPipeClient.SendAsync( PIPE_NAME, PIPE_STEALTHMODE, ReadWriteAttempts, ReadWriteTimeOut );
    }

    /// <summary>
    /// The index is stored as the value (0–6). The reminder word is always sent, and an index of -1
    /// writes nothing.
    /// </summary>
    private async void CBox_Sedntary_SelectionChanged( object sender, System.Windows.Controls.SelectionChangedEventArgs e )
    {
        switch (CBox_Sedntary.SelectedIndex)
        {
            case 0:
                Set_IntReg( "SedntaryMode", "0" );
                break;
            case 1:
                Set_IntReg( "SedntaryMode", "1" );
                break;
            case 2:
                Set_IntReg( "SedntaryMode", "2" );
                break;
            case 3:
                Set_IntReg( "SedntaryMode", "3" );
                break;
            case 4:
                Set_IntReg( "SedntaryMode", "4" );
                break;
            case 5:
                Set_IntReg( "SedntaryMode", "5" );
                break;
            case 6:
                Set_IntReg( "SedntaryMode", "6" );
                break;
        }

        await C_OnDemandPipeClient.SendAsync( PIPE_NAME, PIPE_REMINDER, ReadWriteAttempts, ReadWriteTimeOut );
    }

    /// <summary>
    /// A DataCenter unit flag of 1 is stored as 1 and any other value as 0. A running process is
    /// told over its pipe; otherwise the process is started and picks up the stored value.
    /// </summary>
    internal async void SetTemperatureUnits()
    {
        DataCenter.Print( "Pipe Send : TemperatureUnits" );

        var Mode = DataCenter.PELRAVELTempUnit == 1 ? 1 : 0;
        Set_IntReg( "TemperatureUnits", Mode.ToString() );

        if (Process.GetProcessesByName( PROCESS_NAME ).Length == 0)
        {
            await Task.Run( () =>
                            {
                                RunP13();

                                var stopwatch = Stopwatch.StartNew();

                                while (Process.GetProcessesByName( PROCESS_NAME ).Length == 0)
                                {
                                    if (stopwatch.ElapsedMilliseconds >= 10 * 1000)
                                    {
                                        DataCenter.Print( "Error: Launch P13 Timeout." );
                                        break;
                                    }

                                    SpinWait.SpinUntil( () => false, 100 );
                                }

                                Thread.Sleep( 1000 );
                            }
                          );
        }
        else
        {
            await C_OnDemandPipeClient.SendAsync( PIPE_NAME, PIPE_TEMPERATUREUNITS, ReadWriteAttempts, ReadWriteTimeOut );
        }
    }

    /// <summary>
    /// Scans slots 0–21, one per DisaplyENUM member; the unused slots 22–29 are not checked.
    /// </summary>
    private bool IsAnyDisplayCheckTrue( )
    {
        for (var i = 0; i <= 21; i++)
        {
            if (DisplayCheck[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Refreshes the group button labels from DisplayCheck. Slots 0–2 are CPU, 3–5 GPU, 6–8 memory,
    /// 9–10 more, and 11–21 fans; CPU_Temp and CPU_Usage set gives "CPU (2)". A hidden item whose
    /// slot is set is counted too.
    /// </summary>
    private void CheckItmeNumber( )
    {
        var iCount = 0;

        for (var i = 0; i <= 2; i++)
        {
            if (DisplayCheck[i])
            {
                iCount++;
            }
        }

        Btn_Dropdown_CPU.Content = $"CPU ({iCount})";

        iCount = 0;
        for (var i = 3; i <= 5; i++)
        {
            if (DisplayCheck[i])
            {
                iCount++;
            }
        }

        Btn_Dropdown_GPU.Content = $"GPU ({iCount})";

        iCount = 0;
        for (var i = 6; i <= 8; i++)
        {
            if (DisplayCheck[i])
            {
                iCount++;
            }
        }

        var memory = Convert.ToString( TryFindResource( "T_EZ Display_Memory" ) );
        Btn_Dropdown_Memory.Content = $"{memory} ({iCount})";

        iCount = 0;
        for (var i = 9; i <= 10; i++)
        {
            if (DisplayCheck[i])
            {
                iCount++;
            }
        }

        var more = Convert.ToString( TryFindResource( "T_EZ Display_More" ) );
        Btn_Dropdown_More.Content = $"{more} ({iCount})";

        iCount = 0;
        for (var i = 11; i <= 21; i++)
        {
            if (DisplayCheck[i])
            {
                iCount++;
            }
        }

        var fanSpeed = Convert.ToString( TryFindResource( "T_EZ Display_FanSpeed" ) );
        Btn_Dropdown_Fan.Content = $"{fanSpeed} ({iCount})";
    }
}
