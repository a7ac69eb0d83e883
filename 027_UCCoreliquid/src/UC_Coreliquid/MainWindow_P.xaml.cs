/*
 * Settings panel for a small attached display. It switches between hardware-monitor, clock,
 * live-video and extended-display modes, chooses which sensor readings appear, and sets
 * brightness, rotation, stealth timing, mute and a sedentary reminder. On load it rebuilds the
 * controls from registry values and a data service, or stops behind a notice when a version check
 * matches. Each apply handler writes settings through Set_IntReg/Set_StringReg, which send
 * "key,value" byte commands through C_Client. It then either starts the display helper with
 * RunP13, when no process with the expected name is running, or sends a topic string to the
 * running one over a named pipe. The DisplayCheck array mirrors the item checkboxes so Apply can
 * follow whether anything is selected.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CS_CommonAPI;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow_P.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow_P : UserControl
    {
        /// <summary>
        /// Win32 lookup of a top-level window by class name and/or title; it returns IntPtr.Zero
        /// when no window matches, which SimulateClickDesktop checks for.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Win32 call that brings the given window to the foreground; the bool result is ignored by
        /// the caller.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow", SetLastError = true)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Moves focus away from this UI by bringing the "Progman" class window, the shell's
        /// desktop window, to the front. Direction_Close and Button_Extended_Apply_Click call it
        /// after their work finishes. Nothing happens when the window is not found.
        /// </summary>
        public void SimulateClickDesktop()
        {
            IntPtr hWnd_Drektop = FindWindow("Progman", null);
            if (hWnd_Drektop != IntPtr.Zero)
            {
                SetForegroundWindow(hWnd_Drektop);
            }
        }
        /// <summary>
        /// Publishes this instance through the shared static DataCenter.main_window_p so other code
        /// can reach the panel, and clears DataCenter.bSseries at the same time.
        /// </summary>
        public MainWindow_P()
        {           
            InitializeComponent();

            DataCenter.main_window_p = this;
            DataCenter.bSseries = false;
        }

        /// <summary>
        /// Last brightness step given to SetButtonBrightness, on the same scale as the slider. The
        /// label shows it times ten with a percent sign, so the default 10 reads as 100%.
        /// </summary>
        public int TempBright = 10;
        /// <summary>
        /// Created once and reused. Button_Direction_Click re-hosts it in Canvas_Direction each
        /// time. UserControl_Loaded maps the stored Degree into its CurrentDirection, and
        /// Direction_Close maps CurrentDirection back to a Degree when the panel reports bSave.
        /// </summary>
        public UC_Panel_DirectionSetting_P Panel_DirectionSetting = new UC_Panel_DirectionSetting_P();

        /// <summary>
        /// Each value indexes DisplayCheck. The member names must equal the item checkbox names
        /// without the "CB_" prefix, because the check handlers map a box to its slot with
        /// Enum.TryParse on that name. Renaming either side means the box is only logged and never
        /// tracked. FrameRate pairs with CB_FrameRate, but its registry token is "Frame_Rate".
        /// </summary>
        internal enum DisaplyENUM
        {
            CPU_Temp = 0,
            CPU_Freq = 1,
            CPU_Usage = 2,
            GPU_Temp = 3,
            GPU_Freq = 4,
            GPU_Usage = 5,
            Memory_Temp = 6,
            Memory_Freq = 7,
            Memory_Usage = 8,
            NPU_Freq = 9,
            FrameRate = 10,
            Fan_CPU = 11,
            Fan_PUMP = 12,
            Fan_EZConn = 13,
            Fan_SystemFan1 = 14,
            Fan_SystemFan2 = 15,
            Fan_SystemFan3 = 16,
            Fan_SystemFan4 = 17,
            Fan_SystemFan5 = 18,
            Fan_SystemFan6 = 19,
        };

        /// <summary>
        /// One flag per DisaplyENUM value (20 slots), kept in step with the item checkboxes. It
        /// only decides whether Button_HardwareMonitor_Apply is enabled. The apply handler reads
        /// the checkboxes themselves, not this array.
        /// </summary>
        internal bool[] DisplayCheck = new bool[20];
        /// <summary>
        /// Restores the whole panel from stored settings each time the control is loaded. The steps
        /// run in order: version gate, mode radio, title icon, optional sensor groups, fan list,
        /// mute, stealth, video paths, tip placement, select-all, and finally the extended-display
        /// fallback.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Splits the SDK version on '.' and treats the second and third fields as numbers.
            // Because && binds tighter than ||, the gate matches when field 2 exceeds 2025, or
            // when it equals 2025 and field 3 is at least 1218. For example, "1.2025.1218" matches
            // and "1.2025.1217" does not.
            string[] vs = C_Registry.GetKeyValue(@"Component\SDK", "Version").Split('.');
            if (Convert.ToInt16(vs[1]) > 2025 || Convert.ToInt16(vs[1]) == 2025 && Convert.ToInt16(vs[2]) >= 1218)
            {
                // On a match, the main UI mask and the notice grid are shown and loading stops
                // here, so the other controls keep their markup defaults until btn_OK is pressed.
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                Grid_PopNotifyMessage.Visibility = Visibility.Visible;
                return;
            }
            // The same gate is then applied to this component's own version, taken from the first
            // PlatformInfo.ModuleInfo entry whose Component equals DataCenter.ComponentName.
            string Version = string.Empty;
            foreach (Struct_ModuleInfo info in DataCenter.PlatformInfo.ModuleInfo)
            {
                if (info.Component.Equals(DataCenter.ComponentName))
                {
                    Version = info.Version;
                    break;
                }
            }
            string[] vs2 = Version.Split('.');
            if (Convert.ToInt16(vs2[1]) > 2025 || Convert.ToInt16(vs2[1]) == 2025 && Convert.ToInt16(vs2[2]) >= 1218)
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                Grid_PopNotifyMessage.Visibility = Visibility.Visible;
                return;
            }
            // Current_Style selects the mode radio: 2 is clock, 3 is live video, 4 is extended
            // display, and any other value (including 0, 1 or negative) is hardware monitor.
            // Rdb_MainFeature_Checked switches on these same radio names to show the matching
            // settings grid. Extended display greys out and disables the stealth-mode panel
            // (opacity 0.2).
            int Current_Style = C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "Current_Style");
            Coreliquid_Title.Text = DataCenter._MainUI.sTitleSeries;
            switch (Current_Style)
            {
                case 2:
                    sp_StealthMode.IsEnabled = true;
                    sp_StealthMode.Opacity = 1d;
                    rdb_Clock.IsChecked = true;
                    break;
                case 3:
                    sp_StealthMode.IsEnabled = true;
                    sp_StealthMode.Opacity = 1d;
                    rdb_LiveVideo.IsChecked = true;
                    break;
                case 4:
                    sp_StealthMode.IsEnabled = false;
                    sp_StealthMode.Opacity = 0.2d;
                    rdb_ExtendedDisplay.IsChecked = true;
                    break;
                default:
                    sp_StealthMode.IsEnabled = true;
                    sp_StealthMode.Opacity = 1d;
                    rdb_HardwareMonitor.IsChecked = true;
                    break;
            }
            // SupportMB gates the CPU group, the memory temperature and frequency boxes, the
            // engine-data request and the whole fan group below.
            bool bSupportMB = C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "SupportMB") == 1;

            CheckTitleIcon();

            #region //HW
            // The monitor style radio is restored only when the stored mode is hardware monitor or
            // unset (Current_Style ≤ 1). In other modes Rdb_MainFeature_Checked restores it later,
            // when the user switches to that mode.
            if (Current_Style <= 1)
            {
                string hw_Monitorstyle = C_Registry.GetKeyValue(@"Component\Coreliquid\P_System", "HW_MonitorStyle");
                switch (hw_Monitorstyle)
                {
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

            #endregion

            // Any positive stored value counts as on; zero or negative leaves the box unchecked.
            if (C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "SedentaryReminder") > 0)
                CB_SedentaryReminder.IsChecked = true;
            else
                CB_SedentaryReminder.IsChecked = false;

            // With the LCD off, the brightness and direction buttons start disabled. CkbLCD_Click
            // enables or disables them again when the box is toggled.
            if (C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "LCD_Display") > 0)
            {
                ckbLCD.IsChecked = true;
            }
            else
            {
                ckbLCD.IsChecked = false;
                Button_Brightness.IsEnabled = false;
                Button_Direction.IsEnabled = false;

            }
            // A negative stored brightness is treated as 100. The slider gets the value divided by
            // ten with integer division, so 100 gives 10 and 45 gives 4. The button text at this
            // point shows the raw stored number.
            int brightness = C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "Brightness");
            if (brightness < 0)
                brightness = 100;

            Button_Brightness.Content = (TryFindResource("CoreliquidStringBrightness") as string) + brightness;
            Slider_Brightness._slider.Value = brightness / 10;
            // Maps the stored rotation to a direction index: 90 gives 1, 180 gives 0, 270 gives 3,
            // and anything else (including 0) gives 2. Direction_Close uses the inverse mapping
            // (1→90, 2→0, 3→270, other→180), so a saved value round-trips.
            var ss = C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "Degree");
            switch (ss)
            {
                case 90:
                    Panel_DirectionSetting.CurrentDirection = 1;
                    break;
                case 180:
                    Panel_DirectionSetting.CurrentDirection = 0;
                    break;
                case 270:
                    Panel_DirectionSetting.CurrentDirection = 3;
                    break;
                default:
                    Panel_DirectionSetting.CurrentDirection = 2;
                    break;
            }

            // HW_Sec is stored as the combo box index itself; a negative value falls back to index
            // 1. Button_HardwareMonitor_Apply_Click writes SelectedIndex back to the same key.
            int HWSecond = C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "HW_Sec");
            if (HWSecond < 0)
                HWSecond = 1;

            ComboBox_Sec.SelectedIndex = HWSecond;
            if (bSupportMB)
            {
                Bor_CPU_Items.Visibility = Visibility.Visible;
            }
            else
            {
                Bor_CPU_Items.Visibility = Visibility.Collapsed;
            }
            if (C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "SupportVGA") == 1)
            {
                Bor_GPU_Items.Visibility = Visibility.Visible;
            }
            else
            {
                Bor_GPU_Items.Visibility = Visibility.Collapsed;
            }
            // Without motherboard support, only memory usage stays visible. Its margin is zeroed
            // so it moves to the first slot, and the group title reports one item.
            if (!bSupportMB)
            {
                CB_Memory_Usage.Margin = new Thickness(0, 0, 0, 0);
                CB_Memory_Temp.Visibility = Visibility.Collapsed;
                CB_Memory_Freq.Visibility = Visibility.Collapsed;
                tb_Memory_Title.Text = @"Memory (1)";
            }
            // When NPU is unsupported, the frame-rate box takes the first slot in the "More" group
            // and the title reports one item.
            if (C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "SupportNPU") == 1)
            {
                CB_NPU_Freq.Visibility = Visibility.Visible;
            }
            else
            {
                CB_FrameRate.Margin = new Thickness(0, 0, 0, 0);
                CB_NPU_Freq.Visibility = Visibility.Collapsed;
                tb_More_Title.Text = @"More (1)";
            }
            if (bSupportMB)
            {
                // Engine data is fetched only once and cached in the shared
                // DataCenter.SM_CC_Engine. A reply of one byte or less counts as no data, and a
                // null deserialization result leaves the cache empty.
                byte[] rc = new byte[1];
                if (DataCenter.SM_CC_Engine == null)
                {
                    rc = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                    if (rc.Length > 1)
                    {
                        Struct_CC_Engine sce = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(rc));
                        if (sce != null)
                            DataCenter.SM_CC_Engine = sce;
                    }
                }

                //SupportFan           
                Bor_Fan_Items.Visibility = Visibility.Visible;
                // The reply is a comma-separated list of fan names. Distinct removes repeats so a
                // fan is not counted twice, and names not listed below are ignored. extendSign
                // counts the fans shown and becomes the number in the group title.
                rc = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_P_SupportFan);
                if (rc != null && rc.Length > 1)
                {
                    string[] names = Encoding.UTF8.GetString(rc).Split(',').Distinct().ToArray();
                    int extendSign = 0;
                    int childrenFlag = 0;
                    for (int i = 0; i < names.Length; i++)
                    {
                        switch (names[i])
                        {
                            case "CPU_Fan":
                                CB_Fan_CPU.Visibility = Visibility.Visible;
                                CB_Fan_CPU.Tag = Convert.ToString(Application.Current.TryFindResource("T_CPU_Fan"));
                                extendSign++;
                                break;
                            case "PUMP_Fan":
                                CB_Fan_PUMP.Visibility = Visibility.Visible;
                                CB_Fan_PUMP.Margin = new Thickness(0, 0, 0, 0);
                                if (DataCenter.SM_CC_Engine != null)
                                {
                                    // The second engine fan name is decoded with the system
                                    // default encoding over FanNameLenth bytes. If it contains
                                    // "SYS", the pump box gets the combined pump/system label.
                                    // That label has each '_' doubled, which keeps it literal
                                    // wherever the Tag is rendered as WPF access-key text.
                                    if (Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[1].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[1].FanNameLenth).Contains("SYS"))
                                    {
                                        string tag = Convert.ToString(Application.Current.TryFindResource("T_PUMP_SYS_Fan")) + " 1";
                                        tag = tag.Replace("_", "__");
                                        CB_Fan_PUMP.Tag = tag;
                                    }
                                    else
                                        CB_Fan_PUMP.Tag = Convert.ToString(Application.Current.TryFindResource("T_PUMP_Fan")) + " 1";
                                }
                                else
                                    CB_Fan_PUMP.Tag = Convert.ToString(Application.Current.TryFindResource("T_PUMP_SYS_Fan")) + " 1";
                                extendSign++;
                                break;
                            case "EZ_Conn":
                                CB_Fan_EZConn.Visibility = Visibility.Visible;
                                CB_Fan_EZConn.Margin = new Thickness(0, 0, 0, 0);
                                CB_Fan_EZConn.Tag = Convert.ToString(Application.Current.TryFindResource("T_EZ_Conn_Fan")) + " 1";
                                extendSign++;
                                break;
                            case "System_Fan_1":
                                CB_Fan_SystemFan1.Visibility = Visibility.Visible;
                                // System fans get a 30-unit top margin once three fans have
                                // already been placed (extendSign / 3 ≥ 1). For example, with CPU,
                                // PUMP and EZ_Conn before it, System_Fan_1 sees 3 / 3 = 1 and is
                                // pushed down, while with only CPU before it, 1 / 3 = 0 and no
                                // margin is added. The result depends on the order of names in the
                                // reply.
                                childrenFlag = extendSign / 3;
                                CB_Fan_SystemFan1.Margin = new Thickness(0, childrenFlag > 0 ? 30 : 0, 0, 0);
                                CB_Fan_SystemFan1.Tag = Convert.ToString(Application.Current.TryFindResource("T_SYS_Fan")) + " 1";
                                extendSign++;
                                break;
                            case "System_Fan_2":
                                CB_Fan_SystemFan2.Visibility = Visibility.Visible;
                                childrenFlag = extendSign / 3;
                                CB_Fan_SystemFan2.Margin = new Thickness(0, childrenFlag > 0 ? 30 : 0, 0, 0);
                                CB_Fan_SystemFan2.Tag = Convert.ToString(Application.Current.TryFindResource("T_SYS_Fan")) + " 2";
                                extendSign++;
                                break;
                            case "System_Fan_3":
                                CB_Fan_SystemFan3.Visibility = Visibility.Visible;
                                childrenFlag = extendSign / 3;
                                CB_Fan_SystemFan3.Margin = new Thickness(0, childrenFlag > 0 ? 30 : 0, 0, 0);
                                CB_Fan_SystemFan3.Tag = Convert.ToString(Application.Current.TryFindResource("T_SYS_Fan")) + " 3";
                                extendSign++;
                                break;
                            case "System_Fan_4":
                                CB_Fan_SystemFan4.Visibility = Visibility.Visible;
                                childrenFlag = extendSign / 3;
                                CB_Fan_SystemFan4.Margin = new Thickness(0, childrenFlag > 0 ? 30 : 0, 0, 0);
                                CB_Fan_SystemFan4.Tag = Convert.ToString(Application.Current.TryFindResource("T_SYS_Fan")) + " 4";
                                extendSign++;
                                break;
                            case "System_Fan_5":
                                CB_Fan_SystemFan5.Visibility = Visibility.Visible;
                                childrenFlag = extendSign / 3;
                                CB_Fan_SystemFan5.Margin = new Thickness(0, childrenFlag > 0 ? 30 : 0, 0, 0);
                                CB_Fan_SystemFan5.Tag = Convert.ToString(Application.Current.TryFindResource("T_SYS_Fan")) + " 5";
                                extendSign++;
                                break;
                            case "System_Fan_6":
                                CB_Fan_SystemFan6.Visibility = Visibility.Visible;
                                childrenFlag = extendSign / 3;
                                CB_Fan_SystemFan6.Margin = new Thickness(0, childrenFlag > 0 ? 30 : 0, 0, 0);
                                CB_Fan_SystemFan6.Tag = Convert.ToString(Application.Current.TryFindResource("T_SYS_Fan")) + " 6";
                                extendSign++;
                                break;
                        }
                    }
                    tb_Fan_Title.Text = string.Format("Fan Speed ({0})", extendSign);
                }
            }
            else
                Bor_Fan_Items.Visibility = Visibility.Collapsed;

            // When the Muted value has never been written, the box defaults to checked (muted).
            if (C_Registry.IsKeyNameExist(@"Component\Coreliquid\P_System", "Muted"))
                cb_Muted.IsChecked = (C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "Muted") == 1);
            else
                cb_Muted.IsChecked = true;

            // Stored stealth values 30 through 90, in steps of 10, map to combo indexes 1 through
            // 7. Any other value, including the 101 that Combo_StealthMode_SelectionChanged writes
            // for index 0, selects index 0.
            int scrStealthMode = C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "StealthMode");

            switch (scrStealthMode)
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

            // Video 1 checks the media-player box and 2 checks the embed-link box; any other value
            // leaves both unchecked. The local file path is kept in TBox_VideoPath.Tag, which is
            // where Button_LiveVideo_Apply_Click reads it from.
            int Video = C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "Video");
            string VideoURL1 = C_Registry.GetKeyValue(@"Component\Coreliquid\P_System", "VideoURL1");
            string VideoURL2 = C_Registry.GetKeyValue(@"Component\Coreliquid\P_System", "VideoURL2");

            if (Video == 1)
                CB_MediaPlayer.IsChecked = true;
            else if (Video == 2)
                CB_Embed_Link.IsChecked = true;

            if (!string.IsNullOrEmpty(VideoURL1))
                TBox_VideoPath.Tag = VideoURL1;

            if (!string.IsNullOrEmpty(VideoURL2))
                TBox_URLPath.Text = VideoURL2;

            // Lines the stealth tip box up with its icon. The icon's bottom-right corner is
            // converted into gridLCD coordinates, and the tip's right margin becomes 2800 minus
            // that X; for example, X = 2500 gives Right = 300. The result depends on the icon's
            // ActualWidth and ActualHeight at load time.
            Point p = img_Show_Stealth_Tips.TranslatePoint(new Point(img_Show_Stealth_Tips.ActualWidth, img_Show_Stealth_Tips.ActualHeight), gridLCD);
            Thickness t = border_Stealth_Tips.Margin;
            t.Right = 2800 - p.X;
            border_Stealth_Tips.Margin = t;

            // Select-all defaults to checked when its stored value has never been written.
            if (C_Registry.IsKeyNameExist(@"Component\Coreliquid\P_System", "ShowHWMnoitor_Item_SelectAll"))
                CB_HWMonitor_SelectAll.IsChecked = C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "ShowHWMnoitor_Item_SelectAll") == 1;
            else
                CB_HWMonitor_SelectAll.IsChecked = true;

            // If another mode is selected but no helper process with that name is running, the UI
            // is switched to extended display.
            if (rdb_ExtendedDisplay.IsChecked != true && Process.GetProcessesByName("PELRAVEL Coreliquid_P").Length == 0)
                rdb_ExtendedDisplay.IsChecked = true;
        }
        /// <summary>
        /// Sizes and places the title icon by UI_Platform: 3 and 4 use 50 px, 9 and 10 use 145 px,
        /// and 13 and 14 use 200 px with a negative left margin. Every other value hides the icon.
        /// All visible cases load the same image resource by reference.
        /// </summary>
        private void CheckTitleIcon()
        {
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 3://P8 
                    img_Coreliquid_title_icon.Width = 50;
                    img_Coreliquid_title_icon.Height = 50;
                    img_Coreliquid_title_icon.Margin = new Thickness(0, 115, 10, 0);
                    img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                    img_Coreliquid_title_icon.SetResourceReference(Image.SourceProperty, "PNG_DCv2_title_icon");
                    break;
                case 4://P11
                    img_Coreliquid_title_icon.Width = 50;
                    img_Coreliquid_title_icon.Height = 50;
                    img_Coreliquid_title_icon.Margin = new Thickness(0, 115, 10, 0);
                    img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                    img_Coreliquid_title_icon.SetResourceReference(Image.SourceProperty, "PNG_DCv2_title_icon");
                    break;
                case 9://P13 U
                    img_Coreliquid_title_icon.Width = 145;
                    img_Coreliquid_title_icon.Height = 145;
                    img_Coreliquid_title_icon.Margin = new Thickness(0, 55, 10, 0);
                    img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                    img_Coreliquid_title_icon.SetResourceReference(Image.SourceProperty, "PNG_DCv2_title_icon");
                    break;
                case 13://E300
                case 14://E300
                    img_Coreliquid_title_icon.Width = 200;
                    img_Coreliquid_title_icon.Height = 200;
                    img_Coreliquid_title_icon.Margin = new Thickness(-50, 6, 10, 0);
                    img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                    img_Coreliquid_title_icon.SetResourceReference(Image.SourceProperty, "PNG_DCv2_title_icon");
                    break;
                case 10://E400
                    img_Coreliquid_title_icon.Width = 145;
                    img_Coreliquid_title_icon.Height = 145;
                    img_Coreliquid_title_icon.Margin = new Thickness(0, 44, 10, 0);
                    img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                    img_Coreliquid_title_icon.SetResourceReference(Image.SourceProperty, "PNG_DCv2_title_icon");
                    break;
                default://P13
                    img_Coreliquid_title_icon.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Dismisses the version notice and its mask, then sends the main UI a byte command. It is
        /// a fixed 8-byte prefix followed by a UTF-8 name. "Utility" is used when the Version value
        /// under the other component's registry key is blank or missing, giving 8 + 7 = 15 bytes.
        /// </summary>
        private void btn_OK(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            Grid_PopNotifyMessage.Visibility = Visibility.Collapsed;

            byte[] Command = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x05 };

            byte[] btName = string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\EZ Display", "Version")) ?
                Encoding.UTF8.GetBytes("Utility") : Encoding.UTF8.GetBytes("EZ Display");
            Array.Resize(ref Command, 8 + btName.Length);
            Array.Copy(btName, 0, Command, 8, btName.Length);

            DataCenter.Transfer_ToUI("MainUI", Command);
        }

        /// <summary>
        /// Shows the settings grid for the checked mode and sets stealth-panel availability. The
        /// null guards return while the named grids are not yet assigned, which happens if a radio
        /// is checked during InitializeComponent. All four grids are collapsed first, so exactly
        /// one is visible afterwards. Switching modes does not store Current_Style; the apply
        /// handlers do that.
        /// </summary>
        private void Rdb_MainFeature_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rdb = sender as RadioButton;

            if (grid_Set_HardwareMonitor == null)
                return;

            if (grid_Set_LiveVideo == null)
                return;

            if (grid_Set_Clock == null)
                return;

            if (grid_Set_Extended == null)
                return;

            grid_Set_HardwareMonitor.Visibility = Visibility.Collapsed;
            grid_Set_LiveVideo.Visibility = Visibility.Collapsed;
            grid_Set_Clock.Visibility = Visibility.Collapsed;
            grid_Set_Extended.Visibility = Visibility.Collapsed;

            switch (rdb.Name)
            {
                //HardwareMonitor
                case "rdb_HardwareMonitor":
                    sp_StealthMode.IsEnabled = true;
                    sp_StealthMode.Opacity = 1d;

                    grid_Set_HardwareMonitor.Visibility = Visibility.Visible;

                    //set ui select status
                    string hw_Monitorstyle = C_Registry.GetKeyValue(@"Component\Coreliquid\P_System", "HW_MonitorStyle");
                    switch (hw_Monitorstyle)
                    {
                        case "HWMonitor-2":
                            rbd_HWMonitor_Style2.IsChecked = true;
                            img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_HWMonitor_2") as BitmapImage;
                            break;
                        case "HWMonitor-3":
                            rbd_HWMonitor_Style3.IsChecked = true;
                            img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_HWMonitor_3") as BitmapImage;
                            break;
                        case "HWMonitor-4":
                            rbd_HWMonitor_Style4.IsChecked = true;
                            img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_HWMonitor_4") as BitmapImage;
                            break;
                        default:
                            rbd_HWMonitor_Style1.IsChecked = true;
                            img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_HWMonitor_1") as BitmapImage;
                            break;
                    }

                    // Unless select-all is stored as 1, the item boxes are restored from the
                    // comma-separated ShowHWMnoitor_Item value, using the tokens
                    // Button_HardwareMonitor_Apply_Click writes. Matching uses Contains on each
                    // token, and this block only turns boxes and flags on; items not listed keep
                    // whatever state they already had.
                    if (C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "ShowHWMnoitor_Item_SelectAll") != 1)
                    {
                        List<string> select_item = C_Registry.GetKeyValue(@"Component\Coreliquid\P_System", "ShowHWMnoitor_Item").Split(',').ToList();
                        if (select_item.Any(x => x.Contains("CPU_Temp")))
                        {
                            CB_CPU_Temp.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.CPU_Temp] = true;
                        }
                        if (select_item.Any(x => x.Contains("CPU_Freq")))
                        {
                            CB_CPU_Freq.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.CPU_Freq] = true;
                        }
                        if (select_item.Any(x => x.Contains("CPU_Usage")))
                        {
                            CB_CPU_Usage.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.CPU_Usage] = true;
                        }
                        if (select_item.Any(x => x.Contains("GPU_Temp")))
                        {
                            CB_GPU_Temp.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.GPU_Temp] = true;
                        }
                        if (select_item.Any(x => x.Contains("GPU_Freq")))
                        {
                            CB_GPU_Freq.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.GPU_Freq] = true;
                        }
                        if (select_item.Any(x => x.Contains("GPU_Usage")))
                        {
                            CB_GPU_Usage.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.GPU_Usage] = true;
                        }
                        if (select_item.Any(x => x.Contains("Memory_Temp")))
                        {
                            CB_Memory_Temp.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.Memory_Temp] = true;
                        }
                        if (select_item.Any(x => x.Contains("Memory_Freq")))
                        {
                            CB_Memory_Freq.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.Memory_Freq] = true;
                        }
                        if (select_item.Any(x => x.Contains("Memory_Usage")))
                        {
                            CB_Memory_Usage.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.Memory_Usage] = true;
                        }
                        if (select_item.Any(x => x.Contains("NPU_Freq")))
                        {
                            CB_NPU_Freq.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.NPU_Freq] = true;
                        }
                        if (select_item.Any(x => x.Contains("Frame_Rate")))
                        {
                            CB_FrameRate.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.FrameRate] = true;
                        }
                        if (select_item.Any(x => x.Contains("CPU_Fan")))
                        {
                            CB_Fan_CPU.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.Fan_CPU] = true;
                        }
                        if (select_item.Any(x => x.Contains("PUMP_Fan")))
                        {
                            CB_Fan_PUMP.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.Fan_PUMP] = true;
                        }
                        if (select_item.Any(x => x.Contains("EZ_Conn")))
                        {
                            CB_Fan_EZConn.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.Fan_EZConn] = true;
                        }
                        if (select_item.Any(x => x.Contains("System_Fan_1")))
                        {
                            CB_Fan_SystemFan1.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.Fan_SystemFan1] = true;
                        }
                        if (select_item.Any(x => x.Contains("System_Fan_2")))
                        {
                            CB_Fan_SystemFan2.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.Fan_SystemFan2] = true;
                        }
                        if (select_item.Any(x => x.Contains("System_Fan_3")))
                        {
                            CB_Fan_SystemFan3.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.Fan_SystemFan3] = true;
                        }
                        if (select_item.Any(x => x.Contains("System_Fan_4")))
                        {
                            CB_Fan_SystemFan4.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.Fan_SystemFan4] = true;
                        }
                        if (select_item.Any(x => x.Contains("System_Fan_5")))
                        {
                            CB_Fan_SystemFan5.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.Fan_SystemFan5] = true;
                        }
                        if (select_item.Any(x => x.Contains("System_Fan_6")))
                        {
                            CB_Fan_SystemFan6.IsChecked = true;
                            DisplayCheck[(int)DisaplyENUM.Fan_SystemFan6] = true;
                        }
                    }
                    //img status
                    img_P13_Preview.Visibility = Visibility.Visible;
                    img_P13_LiveVideo.Visibility = Visibility.Collapsed;
                    break;
                //Live video
                case "rdb_LiveVideo":
                    sp_StealthMode.IsEnabled = true;
                    sp_StealthMode.Opacity = 1d;

                    grid_Set_LiveVideo.Visibility = Visibility.Visible;
                    img_P13_Preview.Visibility = Visibility.Collapsed;
                    img_P13_LiveVideo.Visibility = Visibility.Visible;
                    if (CB_Embed_Link.IsChecked == true)
                    {
                        if (string.IsNullOrWhiteSpace(TBox_URLPath.Text))
                            img_P13_LiveVideo.Source = TryFindResource("Coreliquid_PNG_P_Livevideo_Selected_Error") as BitmapImage;
                    }
                    else if (CB_MediaPlayer.IsChecked == true)
                    {
                        string fileName = TBox_VideoPath.Text.Trim();
                        if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                            img_P13_LiveVideo.Source = TryFindResource("Coreliquid_PNG_P_Livevideo_Selected_Error") as BitmapImage;
                    }
                    else
                        img_P13_LiveVideo.Source = TryFindResource("Coreliquid_PNG_P_Livevideo_Selected_General") as BitmapImage;
                    break;
                //Clock
                case "rdb_Clock":
                    sp_StealthMode.IsEnabled = true;
                    sp_StealthMode.Opacity = 1d;

                    grid_Set_Clock.Visibility = Visibility.Visible;
                    img_P13_Preview.Visibility = Visibility.Visible;
                    img_P13_LiveVideo.Visibility = Visibility.Collapsed;

                    //set ui select status
                    string clock_style = C_Registry.GetKeyValue(@"Component\Coreliquid\P_System", "Clock_Style");
                    switch (clock_style)
                    {
                        case "clock-2":
                            rbd_Clock_2.IsChecked = true;
                            img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_Clock_2") as BitmapImage;
                            break;
                        case "clock-3":
                            rbd_Clock_3.IsChecked = true;
                            img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_Clock_3") as BitmapImage;
                            break;
                        case "clock-4":
                            rbd_Clock_4.IsChecked = true;
                            img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_Clock_4") as BitmapImage;
                            break;
                        case "clock-5":
                            rbd_Clock_5.IsChecked = true;
                            img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_Clock_5") as BitmapImage;
                            break;
                        case "clock-6":
                            rbd_Clock_6.IsChecked = true;
                            img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_Clock_6") as BitmapImage;
                            break;
                        default:
                            rbd_Clock_1.IsChecked = true;
                            img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_Clock_1") as BitmapImage;
                            break;
                    }
                    break;

                // Extended display greys out and disables the stealth panel, matching the
                // Current_Style 4 case on load.
                case "rdb_ExtendedDisplay":
                    {
                        img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_Extended") as BitmapImage;
  
                        //img status
                        img_P13_Preview.Visibility = Visibility.Visible;
                        img_P13_LiveVideo.Visibility = Visibility.Collapsed;

                        sp_StealthMode.IsEnabled = false;
                        sp_StealthMode.Opacity = 0.2d;

                        grid_Set_Extended.Visibility = Visibility.Visible;
                    }
                    break;
            }
        }

        /// <summary>
        /// The preview is cleared first, so a sender whose name matches no case leaves it empty
        /// instead of showing the previous style.
        /// </summary>
        private void rbd_Clock_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rdb = sender as RadioButton;
            //set ui status
            img_P13_Preview.Source = null;
            //image source
            switch (rdb.Name)
            {
                case "rbd_Clock_1":
                    img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_Clock_1") as BitmapImage;
                    break;
                case "rbd_Clock_2":
                    img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_Clock_2") as BitmapImage;
                    break;
                case "rbd_Clock_3":
                    img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_Clock_3") as BitmapImage;
                    break;
                case "rbd_Clock_4":
                    img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_Clock_4") as BitmapImage;
                    break;
                case "rbd_Clock_5":
                    img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_Clock_5") as BitmapImage;
                    break;
                case "rbd_Clock_6":
                    img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_Clock_6") as BitmapImage;
                    break;
            }
        }

        /// <summary>
        /// Same pattern as rbd_Clock_Checked, for the four monitor styles.
        /// </summary>
        private void Rbd_HWMonitor_Style_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rbd = sender as RadioButton;
            //set ui status
            img_P13_Preview.Source = null;
            //image source
            switch (rbd.Name)
            {
                case "rbd_HWMonitor_Style1":
                    img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_HWMonitor_1") as BitmapImage;
                    break;
                case "rbd_HWMonitor_Style2":
                    img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_HWMonitor_2") as BitmapImage;
                    break;
                case "rbd_HWMonitor_Style3":
                    img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_HWMonitor_3") as BitmapImage;
                    break;
                case "rbd_HWMonitor_Style4":
                    img_P13_Preview.Source = TryFindResource("Coreliquid_PNG_P_preview_HWMonitor_4") as BitmapImage;
                    break;
            }
        }

        /// <summary>
        /// initial() resets the direction panel before it is shown. Children are cleared before the
        /// panel is added because a WPF element that already has a parent cannot be added again,
        /// which would make a second opening throw. The mask shown here stays up until other code
        /// hides it.
        /// </summary>
        private void Button_Direction_Click(object sender, RoutedEventArgs e)
        {
            Panel_DirectionSetting.initial();
            Canvas_Direction.Children.Clear();
            Canvas_Direction.Children.Add(Panel_DirectionSetting);
            Panel_DirectionSetting.Visibility = Visibility.Visible;
            Canvas_Direction.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
        }
        /// <summary>
        /// Sends the temperature unit as 1 or 0. Any value of PELRAVELTempUnit other than 1 is sent
        /// as 0.
        /// </summary>
        internal async void SetTemperatureUnits()
        {
            DataCenter.Print("Pipe Send : TemperatureUnits");
            int TempUnitCode = MainData.PELRAVELTempUnit == 1 ? 1 : 0;
            Set_IntReg("TemperatureUnits", TempUnitCode.ToString());
            // If no helper process with that name exists, the helper is started via RunP13 on a
            // pool thread. Otherwise the running instance is notified over the named pipe with the
            // topic string; SendAsync also receives the arguments 3 and 1000.
            if (Process.GetProcessesByName("PELRAVEL Coreliquid_P").Length == 0)
                await Task.Run(() => RunP13());
            else
                await C_OnDemandPipeClient.SendAsync("PELRAVEL Coreliquid_P Pipe", "TemperatureUnits", 3, 1000);
        }


        /// <summary>
        /// Runs when the direction panel closes. Only when the panel's bSave flag is set is the
        /// rotation stored and the helper started or notified, bracketed by the update-UI show and
        /// hide commands, with focus then handed to the desktop. The canvas is hidden in every
        /// case.
        /// </summary>
        public async void Direction_Close()
        {
            if (Panel_DirectionSetting.bSave)
            {
                DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_SHOW);
                switch (Panel_DirectionSetting.CurrentDirection)
                {
                    case 1:
                        Set_IntReg("Degree", "90");
                        break;
                    case 2:
                        Set_IntReg("Degree", "0");
                        break;
                    case 3:
                        Set_IntReg("Degree", "270");
                        break;
                    default:
                        Set_IntReg("Degree", "180");
                        break;
                }
                if (Process.GetProcessesByName("PELRAVEL Coreliquid_P").Length == 0)
                    await Task.Run(() => RunP13());
                else
                {
                    DataCenter.Print("Pipe Send : Degree");
                    await C_OnDemandPipeClient.SendAsync("PELRAVEL Coreliquid_P Pipe", "Degree", 3, 1000);
                }

                DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_HIDE);
                SimulateClickDesktop();
            }
            Canvas_Direction.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Toggles the brightness slider popup. The slider is only hidden, not reset, by the cancel
        /// button.
        /// </summary>
        private void Button_Brightness_Click(object sender, RoutedEventArgs e)
        {
            if (gridSlider_Brightness.Visibility == Visibility.Visible)
                gridSlider_Brightness.Visibility = Visibility.Collapsed;
            else
                gridSlider_Brightness.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Stores the step in TempBright and shows it times ten as a percentage; for example, 7
        /// shows as 70%.
        /// </summary>
        public void SetButtonBrightness(int value)
        {
            TempBright = value;
            Button_Brightness.Content = (TryFindResource("CoreliquidStringBrightness") as string) + (value * 10) + "%";
        }
        /// <summary>
        /// Builds the label from the slider's current value times ten, so it reflects the live
        /// slider position.
        /// </summary>
        public void SetButtonBrightnessShowValue(int value)
        {
            Button_Brightness.Content = (TryFindResource("CoreliquidStringBrightness") as string) + (Slider_Brightness._slider.Value * 10) + "%";
        }
        private void Img_Show_Stealth_Tips_MouseEnter(object sender, MouseEventArgs e)
        {
            grid_Stealth_Tips.Visibility = Visibility.Visible;
        }

        private void Img_Show_Stealth_Tips_MouseLeave(object sender, MouseEventArgs e)
        {
            grid_Stealth_Tips.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Each group toggles between a collapsed height of 80 and an expanded height of 134, or
        /// 294 for the fan group, which holds up to nine boxes. The check is an exact Equals(80d),
        /// so any other height, including an unset Auto (NaN), goes to 80 first.
        /// </summary>
        private void Btn_Dropdown_Click(object sender, RoutedEventArgs e)
        {
            string name = (sender as Button).Name;
            switch (name)
            {
                case "Btn_Dropdown_CPU":
                    if (Bor_CPU_Items.Height.Equals(80d))
                        Bor_CPU_Items.Height = 134;
                    else
                        Bor_CPU_Items.Height = 80d;
                    break;
                case "Btn_Dropdown_GPU":
                    if (Bor_GPU_Items.Height.Equals(80d))
                        Bor_GPU_Items.Height = 134;
                    else
                        Bor_GPU_Items.Height = 80d;
                    break;
                case "Btn_Dropdown_Memory":
                    if (Bor_Memory_Items.Height.Equals(80d))
                        Bor_Memory_Items.Height = 134;
                    else
                        Bor_Memory_Items.Height = 80d;
                    break;
                case "Btn_Dropdown_More":
                    if (Bor_More_Items.Height.Equals(80d))
                        Bor_More_Items.Height = 134;
                    else
                        Bor_More_Items.Height = 80d;
                    break;
                case "Btn_Dropdown_Fan":
                    if (Bor_Fan_Items.Height.Equals(80d))
                        Bor_Fan_Items.Height = 294;
                    else
                        Bor_Fan_Items.Height = 80d;
                    break;
            }
        }
        #region HW_ITem_CheckChange
        /// <summary>
        /// Inclusive range check over DisplayCheck from start to end, returning at the first set
        /// flag. The callers pass the whole range CPU_Temp through Fan_SystemFan6.
        /// </summary>
        private bool IsAnyDisplayCheckTrue(DisaplyENUM start, DisaplyENUM end)
        {
            for (int i = (int)start; i <= (int)end; i++)
            {
                if (DisplayCheck[i])
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Unchecking any item first unchecks select-all while bLockSelectAllButton is set, so the
        /// select-all handler stores "0" and clears its flags but does not uncheck the other boxes.
        /// The flag is released before this item's own slot is updated.
        /// </summary>
        private void CB_HW_Itme_Unchecked(object sender, RoutedEventArgs e)
        {
            MainData.bLockSelectAllButton = true;
            CB_HWMonitor_SelectAll.IsChecked = false;
            MainData.bLockSelectAllButton = false;
            CheckBox rdb = sender as CheckBox;
            // The box name minus "CB_" must parse as a DisaplyENUM name; for example,
            // "CB_Fan_PUMP" gives Fan_PUMP, index 12. Names that do not parse are only logged.
            string enumPart = rdb.Name.Replace("CB_", "");
            if (Enum.TryParse(enumPart, out DisaplyENUM disaplyEnum))
            {
                int index = (int)disaplyEnum;
                DisplayCheck[index] = rdb.IsChecked == true;
            }
            else
                DataCenter.Print($"找不到對應的 enum: {enumPart}");
            // This recomputation runs after the select-all handler has cleared the flags. Apply
            // therefore ends enabled only if some slot is set again afterwards.
            Button_HardwareMonitor_Apply.IsEnabled = IsAnyDisplayCheckTrue(DisaplyENUM.CPU_Temp, DisaplyENUM.Fan_SystemFan6);
        }
        /// <summary>
        /// Checking an item records its flag and always enables Apply. It does not re-check
        /// select-all, even when every item ends up checked.
        /// </summary>
        private void CB_HW_Itme_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox rdb = sender as CheckBox;
            string enumPart = rdb.Name.Replace("CB_", "");
            if (Enum.TryParse(enumPart, out DisaplyENUM disaplyEnum))
            {
                int index = (int)disaplyEnum;
                DisplayCheck[index] = rdb.IsChecked == true;
            }
            else
                DataCenter.Print($"找不到對應的 enum: {enumPart}");
            Button_HardwareMonitor_Apply.IsEnabled = true;
        }

        //Select all
        private void CB_HWMonitor_SelectAll_Checked(object sender, RoutedEventArgs e)
        {
            Set_IntReg("ShowHWMnoitor_Item_SelectAll", "1");
            if (!MainData.bLockSelectAllButton)
            {
                if (Bor_CPU_Items.Visibility == Visibility.Visible)
                {
                    if (CB_CPU_Temp.Visibility == Visibility.Visible)
                        CB_CPU_Temp.IsChecked = true;
                    if (CB_CPU_Freq.Visibility == Visibility.Visible)
                        CB_CPU_Freq.IsChecked = true;
                    if (CB_CPU_Usage.Visibility == Visibility.Visible)
                        CB_CPU_Usage.IsChecked = true;
                }
                if (Bor_GPU_Items.Visibility == Visibility.Visible)
                {
                    if (CB_GPU_Temp.Visibility == Visibility.Visible)
                        CB_GPU_Temp.IsChecked = true;
                    if (CB_GPU_Freq.Visibility == Visibility.Visible)
                        CB_GPU_Freq.IsChecked = true;
                    if (CB_GPU_Usage.Visibility == Visibility.Visible)
                        CB_GPU_Usage.IsChecked = true;
                }
                if (Bor_Memory_Items.Visibility == Visibility.Visible)
                {
                    if (CB_Memory_Temp.Visibility == Visibility.Visible)
                        CB_Memory_Temp.IsChecked = true;
                    if (CB_Memory_Freq.Visibility == Visibility.Visible)
                        CB_Memory_Freq.IsChecked = true;
                    if (CB_Memory_Usage.Visibility == Visibility.Visible)
                        CB_Memory_Usage.IsChecked = true;
                }
                if (Bor_More_Items.Visibility == Visibility.Visible)
                {
                    if (CB_NPU_Freq.Visibility == Visibility.Visible)
                        CB_NPU_Freq.IsChecked = true;                   
                    if (CB_FrameRate.Visibility == Visibility.Visible)
                        CB_FrameRate.IsChecked = true;
                }
                if (Bor_Fan_Items.Visibility == Visibility.Visible)
                {
                    if (CB_Fan_CPU.Visibility == Visibility.Visible)
                        CB_Fan_CPU.IsChecked = true;
                    if (CB_Fan_PUMP.Visibility == Visibility.Visible)
                        CB_Fan_PUMP.IsChecked = true;
                    if (CB_Fan_EZConn.Visibility == Visibility.Visible)
                        CB_Fan_EZConn.IsChecked = true;
                    if (CB_Fan_SystemFan1.Visibility == Visibility.Visible)
                        CB_Fan_SystemFan1.IsChecked = true;
                    if (CB_Fan_SystemFan2.Visibility == Visibility.Visible)
                        CB_Fan_SystemFan2.IsChecked = true;
                    if (CB_Fan_SystemFan3.Visibility == Visibility.Visible)
                        CB_Fan_SystemFan3.IsChecked = true;
                    if (CB_Fan_SystemFan4.Visibility == Visibility.Visible)
                        CB_Fan_SystemFan4.IsChecked = true;
                    if (CB_Fan_SystemFan5.Visibility == Visibility.Visible)
                        CB_Fan_SystemFan5.IsChecked = true;
                    if (CB_Fan_SystemFan6.Visibility == Visibility.Visible)
                        CB_Fan_SystemFan6.IsChecked = true;
                }
            }
            for (int i = 0; i < 19; i++)
            {
                DisplayCheck[i] = true;
            }
            Button_HardwareMonitor_Apply.IsEnabled = true;
        }

        /// <summary>
        /// Mirror of the checked handler. It stores 0 and, when not locked, unchecks the visible
        /// boxes. It then clears the flags in the loop and disables Apply even when reached from
        /// CB_HW_Itme_Unchecked, where the caller re-evaluates Apply afterwards.
        /// </summary>
        private void CB_HWMonitor_SelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            Set_IntReg("ShowHWMnoitor_Item_SelectAll", "0");
            if (!MainData.bLockSelectAllButton)
            {
                if (Bor_CPU_Items.Visibility == Visibility.Visible)
                {
                    if (CB_CPU_Temp.Visibility == Visibility.Visible)
                        CB_CPU_Temp.IsChecked = false;
                    if (CB_CPU_Freq.Visibility == Visibility.Visible)
                        CB_CPU_Freq.IsChecked = false;
                    if (CB_CPU_Usage.Visibility == Visibility.Visible)
                        CB_CPU_Usage.IsChecked = false;
                }
                if (Bor_GPU_Items.Visibility == Visibility.Visible)
                {
                    if (CB_GPU_Temp.Visibility == Visibility.Visible)
                        CB_GPU_Temp.IsChecked = false;
                    if (CB_GPU_Freq.Visibility == Visibility.Visible)
                        CB_GPU_Freq.IsChecked = false;
                    if (CB_GPU_Usage.Visibility == Visibility.Visible)
                        CB_GPU_Usage.IsChecked = false;
                }
                if (Bor_Memory_Items.Visibility == Visibility.Visible)
                {
                    if (CB_Memory_Temp.Visibility == Visibility.Visible)
                        CB_Memory_Temp.IsChecked = false;
                    if (CB_Memory_Freq.Visibility == Visibility.Visible)
                        CB_Memory_Freq.IsChecked = false;
                    if (CB_Memory_Usage.Visibility == Visibility.Visible)
                        CB_Memory_Usage.IsChecked = false;
                }
                if (Bor_More_Items.Visibility == Visibility.Visible)
                {
                    if (CB_NPU_Freq.Visibility == Visibility.Visible)
                        CB_NPU_Freq.IsChecked = false;
                    if (CB_FrameRate.Visibility == Visibility.Visible)
                        CB_FrameRate.IsChecked = false;
                }
                if (Bor_Fan_Items.Visibility == Visibility.Visible)
                {
                    if (CB_Fan_CPU.Visibility == Visibility.Visible)
                        CB_Fan_CPU.IsChecked = false;
                    if (CB_Fan_PUMP.Visibility == Visibility.Visible)
                        CB_Fan_PUMP.IsChecked = false;
                    if (CB_Fan_EZConn.Visibility == Visibility.Visible)
                        CB_Fan_EZConn.IsChecked = false;
                    if (CB_Fan_SystemFan1.Visibility == Visibility.Visible)
                        CB_Fan_SystemFan1.IsChecked = false;
                    if (CB_Fan_SystemFan2.Visibility == Visibility.Visible)
                        CB_Fan_SystemFan2.IsChecked = false;
                    if (CB_Fan_SystemFan3.Visibility == Visibility.Visible)
                        CB_Fan_SystemFan3.IsChecked = false;
                    if (CB_Fan_SystemFan4.Visibility == Visibility.Visible)
                        CB_Fan_SystemFan4.IsChecked = false;
                    if (CB_Fan_SystemFan5.Visibility == Visibility.Visible)
                        CB_Fan_SystemFan5.IsChecked = false;
                    if (CB_Fan_SystemFan6.Visibility == Visibility.Visible)
                        CB_Fan_SystemFan6.IsChecked = false;
                }
            }
            for (int i = 0; i < 19; i++)
            {
                DisplayCheck[i] = false;
            }
            Button_HardwareMonitor_Apply.IsEnabled = false;
        }
        /// <summary>
        /// Builds "HWMonitor-N;" followed by a comma-joined list of the checked items. For example,
        /// style 2 with CPU temperature and frame rate checked gives
        /// "HWMonitor-2;CPU_Temp,Frame_Rate". If several style radios were somehow checked, the
        /// last one wins; if none is, the prefix is empty. The tokens must match those parsed when
        /// the mode is restored.
        /// </summary>
        private async void Button_HardwareMonitor_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_SHOW);
            string Style = string.Empty;
            string SelectItem = string.Empty;
      
            if (rbd_HWMonitor_Style1.IsChecked == true)
                Style = "HWMonitor-1;";
            if (rbd_HWMonitor_Style2.IsChecked == true)
                Style = "HWMonitor-2;";
            if (rbd_HWMonitor_Style3.IsChecked == true)
                Style = "HWMonitor-3;";
            if (rbd_HWMonitor_Style4.IsChecked == true)
                Style = "HWMonitor-4;";
            //CPU_Temp
            if (CB_CPU_Temp.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "CPU_Temp";
                else
                    SelectItem += ",CPU_Temp";
            }
            //CPU_Freq
            if (CB_CPU_Freq.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "CPU_Freq";
                else
                    SelectItem += ",CPU_Freq";
            }
            //CPU_Usage
            if (CB_CPU_Usage.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "CPU_Usage";
                else
                    SelectItem += ",CPU_Usage";
            }
            //GPU_Temp
            if (CB_GPU_Temp.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "GPU_Temp";
                else
                    SelectItem += ",GPU_Temp";
            }
            //GPU_Freq
            if (CB_GPU_Freq.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "GPU_Freq";
                else
                    SelectItem += ",GPU_Freq";
            }
            //GPU_Usage
            if (CB_GPU_Usage.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "GPU_Usage";
                else
                    SelectItem += ",GPU_Usage";
            }
            //Memory_Temp
            if (CB_Memory_Temp.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "Memory_Temp";
                else
                    SelectItem += ",Memory_Temp";
            }
            //Memory_Freq
            if (CB_Memory_Freq.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "Memory_Freq";
                else
                    SelectItem += ",Memory_Freq";
            }
            //Memory_Usage
            if (CB_Memory_Usage.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "Memory_Usage";
                else
                    SelectItem += ",Memory_Usage";
            }
            //NPU_Freq
            if (CB_NPU_Freq.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "NPU_Freq";
                else
                    SelectItem += ",NPU_Freq";
            }
            //FrameRate
            if (CB_FrameRate.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "Frame_Rate";
                else
                    SelectItem += ",Frame_Rate";
            }
            //Fan_CPU
            if (CB_Fan_CPU.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "CPU_Fan";
                else
                    SelectItem += ",CPU_Fan";
            }
            //Fan_PUMP
            if (CB_Fan_PUMP.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "PUMP_Fan";
                else
                    SelectItem += ",PUMP_Fan";
            }
            //Fan_EZConn
            if (CB_Fan_EZConn.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "EZ_Conn";
                else
                    SelectItem += ",EZ_Conn";
            }
            //Fan_SystemFan1
            if (CB_Fan_SystemFan1.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "System_Fan_1";
                else
                    SelectItem += ",System_Fan_1";
            }
            //Fan_SystemFan2
            if (CB_Fan_SystemFan2.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "System_Fan_2";
                else
                    SelectItem += ",System_Fan_2";
            }
            //Fan_SystemFan3
            if (CB_Fan_SystemFan3.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "System_Fan_3";
                else
                    SelectItem += ",System_Fan_3";
            }
            //Fan_SystemFan4
            if (CB_Fan_SystemFan4.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "System_Fan_4";
                else
                    SelectItem += ",System_Fan_4";
            }
            //Fan_SystemFan5
            if (CB_Fan_SystemFan5.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "System_Fan_5";
                else
                    SelectItem += ",System_Fan_5";
            }
            //Fan_SystemFan6
            if (CB_Fan_SystemFan6.IsChecked == true)
            {
                if (string.IsNullOrEmpty(SelectItem))
                    SelectItem += "System_Fan_6";
                else
                    SelectItem += ",System_Fan_6";
            }

            // The payload is UTF-8 bytes placed after the two leading header bytes of the shared
            // static CMD_P_SetWMonitor. Array.Resize sets the length to 2 + payload, so a shorter
            // payload leaves no bytes from an earlier, longer one.
            byte[] rStyleSelectItem = Encoding.UTF8.GetBytes(Style + SelectItem);
            Array.Resize(ref MainData.CMD_P_SetWMonitor, 2 + rStyleSelectItem.Length);
            Array.Copy(rStyleSelectItem, 0, MainData.CMD_P_SetWMonitor, 2, rStyleSelectItem.Length);
            C_Client.SendData(DataCenter.ComponentID, MainData.CMD_P_SetWMonitor);

            // The update interval is sent separately as the combo index; UserControl_Loaded reads
            // the same key back into SelectedIndex.
            Set_IntReg("HW_Sec", ComboBox_Sec.SelectedIndex.ToString());

            if (Process.GetProcessesByName("PELRAVEL Coreliquid_P").Length == 0)
                await Task.Run(() => RunP13());
            else
            {
                DataCenter.Print("Pipe Send : Monitor");
                await C_OnDemandPipeClient.SendAsync("PELRAVEL Coreliquid_P Pipe", "Monitor", 3, 1000);
            }
            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_HIDE);
        }
      
        #endregion

        #region LiveVideo

        /// <summary>
        /// Marking the preview event handled stops the click from reaching the text box, so the box
        /// acts as a button that opens a single-file video picker. The chosen path is stored in
        /// Tag, not Text. Cancelling changes nothing, and dialog errors are only logged.
        /// </summary>
        private void FilePathTextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                e.Handled = true;
                // 開啟檔案選擇對話框
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog
                {
                    Title = "選擇影片檔案",
                    Filter = "影片檔案 (*.wmv, *.mp4, *.m4v, *.avi, *.asf, *.mpg, *.mpeg)|*.wmv;*.mp4;*.m4v;*.avi;*.asf;*.mpg;*.mpeg",
                    Multiselect = false
                };

                bool? result = openFileDialog.ShowDialog();

                // 如果用戶選擇 OK
                if (result == true)
                {
                    TBox_VideoPath.Tag = openFileDialog.FileName;
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("Open File Error : " + ex.Message);
            }

        }


        /// <summary>
        /// Applies live-video settings. Mute is stored first. Then the embed-link or media-player
        /// branch validates its source and, on failure, shows the error image, hides the update
        /// overlay and returns early. On success it stores the source and mode, and finally the
        /// helper is started or notified. If neither box is checked, only mute is stored before the
        /// helper step.
        /// </summary>
        private async void Button_LiveVideo_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_SHOW);
            if (cb_Muted.IsChecked == true)
                Set_IntReg("Muted", "1");
            else
                Set_IntReg("Muted", "0");

            if (CB_Embed_Link.IsChecked == true)
            {
                //Youtube,Bilibili temporary not support

                if (string.IsNullOrWhiteSpace(TBox_URLPath.Text))
                {
                    TB_LaunchURLFail.Visibility = Visibility.Visible;
                    img_P13_LiveVideo.Source = TryFindResource("Coreliquid_PNG_P_Livevideo_Selected_Error") as BitmapImage;
                    DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_HIDE);
                    return;
                }
                else
                {
                    bool isValidUrl = false;
                    // The URL text must contain one of the two supported host names; anything else
                    // takes the error path. A scheme string found again past position 0 forces
                    // isValidUrl to false.
                    if (TBox_URLPath.Text.Contains("youtube.com") || TBox_URLPath.Text.Contains("bilibili.com"))
                    {
                        string url = TBox_URLPath.Text.Trim();
                        if (url.LastIndexOf("http://") > 0 || url.LastIndexOf("https://") > 0)
                        {
                            isValidUrl = false;
                        }


                        // isValidUrl starts false here, and the HTTP probe and the save step below
                        // run only when it is true; otherwise the error state is shown and the
                        // method returns.
                        if (isValidUrl)
                        {
                            using (HttpClient client = new HttpClient())
                            {
                                try
                                {
                                    // The probe counts the URL as usable only with a success
                                    // status and a non-empty body that lacks the text "404 Not
                                    // Found". Any exception, such as a DNS or TLS failure, counts
                                    // as unusable.
                                    HttpResponseMessage response = await client.GetAsync(TBox_URLPath.Text);
                                    if (response.IsSuccessStatusCode)
                                    {
                                        string content = await response.Content.ReadAsStringAsync();
                                        bool condition1 = !string.IsNullOrEmpty(content);
                                        bool condition2 = !content.Contains("404 Not Found");

                                        isValidUrl = condition1 && condition2;
                                    }
                                    else
                                    {
                                        isValidUrl = false;
                                    }
                                }
                                catch
                                {
                                    isValidUrl = false;
                                }
                            }
                        }

                        if (isValidUrl)
                        {
                            // VideoURL2 is sent with the same "key,value" layout Set_StringReg
                            // builds, written here directly into CMD_P_SetToReg_String.
                            byte[] rStyleSelectItem = Encoding.UTF8.GetBytes(@"VideoURL2," + TBox_URLPath.Text);
                            Array.Resize(ref MainData.CMD_P_SetToReg_String, 2 + rStyleSelectItem.Length);
                            Array.Copy(rStyleSelectItem, 0, MainData.CMD_P_SetToReg_String, 2, rStyleSelectItem.Length);
                            C_Client.SendData(DataCenter.ComponentID, MainData.CMD_P_SetToReg_String);

                            TB_LaunchURLFail.Visibility = Visibility.Collapsed;
                            img_P13_LiveVideo.Source = TryFindResource("Coreliquid_PNG_P_Livevideo_Selected_General") as BitmapImage;

                            //wait server got data         
                            Set_IntReg("Current_Style", "3");
                            Set_StringReg("DisplayChange", "1");
                            // The condition never becomes true, so this blocks the UI thread for
                            // about 10 ms between the DisplayChange write and the Video write.
                            SpinWait.SpinUntil(() => false, 10);

                            Set_IntReg("Video", "2");
                        }
                        else
                        {
                            TB_LaunchURLFail.Visibility = Visibility.Visible;
                            img_P13_LiveVideo.Source = TryFindResource("Coreliquid_PNG_P_Livevideo_Selected_Error") as BitmapImage;
                            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_HIDE);
                            return;
                        }
                    }
                    else
                    {
                        TB_LaunchURLFail.Visibility = Visibility.Visible;
                        img_P13_LiveVideo.Source = TryFindResource("Coreliquid_PNG_P_Livevideo_Selected_Error") as BitmapImage;
                        DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_HIDE);
                        return;
                    }
                }
            }
            else if (CB_MediaPlayer.IsChecked == true)
            {
                // The path comes from Tag, set by the file picker or restored on load. A null Tag
                // becomes an empty string, which fails the existence check.
                string fileName = (TBox_VideoPath.Tag?.ToString() ?? string.Empty).Trim();

                if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                {
                    TB_LaunchVideoFail.Visibility = Visibility.Visible;
                    img_P13_LiveVideo.Source = TryFindResource("Coreliquid_PNG_P_Livevideo_Selected_Error") as BitmapImage;
                    DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_HIDE);
                    return;
                }
                else
                {
                    TB_LaunchVideoFail.Visibility = Visibility.Collapsed;
                    img_P13_LiveVideo.Source = TryFindResource("Coreliquid_PNG_P_Livevideo_Selected_General") as BitmapImage;

                    Set_StringReg("VideoURL1", fileName);
                    //wait server got data         
                    Set_IntReg("Current_Style", "3");
                    Set_StringReg("DisplayChange", "1");
                    SpinWait.SpinUntil(() => false, 10);

                    Set_IntReg("Video", "1");
                }
            }

            // Same start-or-notify step as the other apply handlers, with topic "LiveVideo"; the
            // update overlay is hidden once it completes.
            if (Process.GetProcessesByName("PELRAVEL Coreliquid_P").Length == 0)
                await Task.Run(() => RunP13());
            else
            {
                DataCenter.Print("Pipe Send : LiveVideo");
                await C_OnDemandPipeClient.SendAsync("PELRAVEL Coreliquid_P Pipe", "LiveVideo", 3, 1000);
            }
            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_HIDE);
        }
        #endregion

        #region Clock
        /// <summary>
        /// Sends the selected clock style through the shared CMD_P_SetClock command, in the same
        /// two-byte-header layout as the other commands. If no radio is checked, the payload is
        /// empty. Unlike the live-video and extended handlers, this one writes no Current_Style
        /// here.
        /// </summary>
        private async void Button_System_Clock_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_SHOW);
            string Style = string.Empty;
            if (rbd_Clock_1.IsChecked == true)
                Style = "clock-1";
            if (rbd_Clock_2.IsChecked == true)
                Style = "clock-2";
            if (rbd_Clock_3.IsChecked == true)
                Style = "clock-3";
            if (rbd_Clock_4.IsChecked == true)
                Style = "clock-4";
            if (rbd_Clock_5.IsChecked == true)
                Style = "clock-5";
            if (rbd_Clock_6.IsChecked == true)
                Style = "clock-6";

            //HW_Clock
            byte[] rStyleSelectItem = Encoding.UTF8.GetBytes(Style);
            Array.Resize(ref MainData.CMD_P_SetClock, 2 + rStyleSelectItem.Length);
            Array.Copy(rStyleSelectItem, 0, MainData.CMD_P_SetClock, 2, rStyleSelectItem.Length);
            C_Client.SendData(DataCenter.ComponentID, MainData.CMD_P_SetClock);

            if (Process.GetProcessesByName("PELRAVEL Coreliquid_P").Length == 0)
                await Task.Run(() => RunP13());
            else
            {
                DataCenter.Print("Pipe Send : Clock");
                await C_OnDemandPipeClient.SendAsync("PELRAVEL Coreliquid_P Pipe", "Clock", 3, 1000);
            }

            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_HIDE);
        }
        #endregion
               
        /// <summary>
        /// The two source checkboxes act like a radio pair. Checking one unchecks the other, but
        /// both can be left unchecked, which the live-video handlers treat as "no source".
        /// </summary>
        private void CB_MediaPlayer_Checked(object sender, RoutedEventArgs e)
        {
            if (CB_Embed_Link.IsChecked == true)
                CB_Embed_Link.IsChecked = false;
        }

        private void CB_Embed_Link_Checked(object sender, RoutedEventArgs e)
        {
            if (CB_MediaPlayer.IsChecked == true)
                CB_MediaPlayer.IsChecked = false;
        }

        /// <summary>
        /// Stores mode 4 and a display-change flag, pauses about 10 ms, and then notifies the
        /// helper only if it is already running. Unlike the other apply handlers, it does not start
        /// the helper when it is absent. Focus is handed to the desktop at the end.
        /// </summary>
        private async void Button_Extended_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_SHOW);
            Set_IntReg("Current_Style", "4");
            Set_StringReg("DisplayChange", "1");
            SpinWait.SpinUntil(() => false, 10);
            if (Process.GetProcessesByName("PELRAVEL Coreliquid_P").Length != 0)
            {
                DataCenter.Print("Pipe Send : Extended");
                await C_OnDemandPipeClient.SendAsync("PELRAVEL Coreliquid_P Pipe", "Extended", 3, 1000);
            }
            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_HIDE);
            SimulateClickDesktop();
        }
        /// <summary>
        /// Stores the reminder as 1 or 0 from the box state after the click, then starts or
        /// notifies the helper with topic "SedentaryReminder".
        /// </summary>
        private async void CB_SedentaryReminder_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_SHOW);
            if (CB_SedentaryReminder.IsChecked == true)
                Set_IntReg("SedentaryReminder", "1");
            else
                Set_IntReg("SedentaryReminder", "0");

            if (Process.GetProcessesByName("PELRAVEL Coreliquid_P").Length == 0)
                await Task.Run(() => RunP13());
            else
            {
                DataCenter.Print("Pipe Send : SedentaryReminder");
                await C_OnDemandPipeClient.SendAsync("PELRAVEL Coreliquid_P Pipe", "SedentaryReminder", 3, 1000);
            }

            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_HIDE);
        }

        /// <summary>
        /// Both setters send "KeyName,KeyValue" as UTF-8 after the two header bytes of a shared
        /// static command array, resized to fit each call. For example, ("Degree", "90") gives 2 +
        /// 9 = 11 bytes. They differ only in which command array they use.
        /// </summary>
        private void Set_StringReg(string KeyName, string KeyValue)
        {
            byte[] rStyleSelectItem = Encoding.UTF8.GetBytes(KeyName + "," + KeyValue);
            Array.Resize(ref MainData.CMD_P_SetToReg_String, 2 + rStyleSelectItem.Length);
            Array.Copy(rStyleSelectItem, 0, MainData.CMD_P_SetToReg_String, 2, rStyleSelectItem.Length);
            C_Client.SendData(DataCenter.ComponentID, MainData.CMD_P_SetToReg_String);
        }
        private void Set_IntReg(string KeyName, string KeyValue)
        {
            byte[] rStyleSelectItem = Encoding.UTF8.GetBytes(KeyName + "," + KeyValue);
            Array.Resize(ref MainData.CMD_P_SetToReg_Int, 2 + rStyleSelectItem.Length);
            Array.Copy(rStyleSelectItem, 0, MainData.CMD_P_SetToReg_Int, 2, rStyleSelectItem.Length);
            C_Client.SendData(DataCenter.ComponentID, MainData.CMD_P_SetToReg_Int);
        }
        /// <summary>
        /// Asks the service to launch the helper executable. Callers wrap it in Task.Run so the
        /// send happens on a pool thread.
        /// </summary>
        private void RunP13()
        {
            C_Client.SendData(DataCenter.ComponentID, MainData.CMD_P_RunEXE);
        }

        /// <summary>
        /// Only hides the popup. The slider keeps its moved value, which Btn_Slider_OK_Click would
        /// store later.
        /// </summary>
        private void Btn_Slider_Cancel_Click(object sender, RoutedEventArgs e)
        {
            gridSlider_Brightness.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Writes the slider value times ten, rounded to a whole number, to both Brightness and
        /// Temp_Brightness; for example, 7 becomes "70". Math.Round defaults to round-half-to-even,
        /// so 64.5 becomes 64. A ~10 ms pause follows before the helper is started or notified.
        /// </summary>
        private async void Btn_Slider_OK_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_SHOW);
            //Set Value
            Set_IntReg("Brightness", Math.Round(Slider_Brightness._slider.Value * 10, 0).ToString());
            Set_IntReg("Temp_Brightness", Math.Round(Slider_Brightness._slider.Value * 10, 0).ToString());
            SpinWait.SpinUntil(() => false, 10);

            if (Process.GetProcessesByName("PELRAVEL Coreliquid_P").Length == 0)
                await Task.Run(() => RunP13());
            else
            {
                DataCenter.Print("Pipe Send : Brightness");
                await C_OnDemandPipeClient.SendAsync("PELRAVEL Coreliquid_P Pipe", "Brightness", 3, 1000);

            }
            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_HIDE);
        }

        /// <summary>
        /// Stores the LCD switch state and toggles the brightness and direction buttons. Turning
        /// the LCD off also closes the brightness popup. The helper is then started or notified
        /// with topic "LCD".
        /// </summary>
        private async void CkbLCD_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_SHOW);
            int p13_brightness = C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "Brightness");
            int p13_temp_brightness = C_Registry.GetKeyIntValue(@"Component\Coreliquid\P_System", "Temp_Brightness");
            if (ckbLCD.IsChecked == true)
            {
                Set_IntReg("LCD_Display", "1");

                Button_Brightness.IsEnabled = true;
                Button_Direction.IsEnabled = true;
            }
            else
            {
                Set_IntReg("LCD_Display", "0");
                gridSlider_Brightness.Visibility = Visibility.Collapsed;

                Button_Brightness.IsEnabled = false;
                Button_Direction.IsEnabled = false;
            }

            if (Process.GetProcessesByName("PELRAVEL Coreliquid_P").Length == 0)
                await Task.Run(() => RunP13());
            else
            {
                DataCenter.Print("Pipe Send : LCD");
                await C_OnDemandPipeClient.SendAsync("PELRAVEL Coreliquid_P Pipe", "LCD", 3, 1000);

            }

            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_UPDATE_UI_HIDE);
        }

        /// <summary>
        /// Index 0 stores 101 and indexes 1 through 7 store 30 through 90 in steps of 10;
        /// UserControl_Loaded applies the reverse mapping. An index outside 0 to 7, such as -1 when
        /// nothing is selected, stores nothing.
        /// </summary>
        private void Combo_StealthMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (Combo_StealthMode.SelectedIndex)
            {
                case 0:
                    Set_IntReg("StealthMode", "101");
                    break;
                case 1:
                    Set_IntReg("StealthMode", "30");
                    break;
                case 2:
                    Set_IntReg("StealthMode", "40");
                    break;
                case 3:
                    Set_IntReg("StealthMode", "50");
                    break;
                case 4:
                    Set_IntReg("StealthMode", "60");
                    break;
                case 5:
                    Set_IntReg("StealthMode", "70");
                    break;
                case 6:
                    Set_IntReg("StealthMode", "80");
                    break;
                case 7:
                    Set_IntReg("StealthMode", "90");
                    break;
            }
        }
    }
}
