using CS_CommonAPI;
using UC_Coreliquid;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_EZ_Display
{
    public partial class UC_ViewXpander : UserControl
    {
        private bool b_Loaded = true;
        /// <summary>
        /// Shared spinner storyboard. The serial-number constructor fills it, and the rotation,
        /// extend and PSU-watcher paths call Begin and Stop on it around their work.
        /// </summary>
        private Storyboard story = new Storyboard(); //Loanding Animation
        /// <summary>
        /// Index of the Off entry in every district combo box. It is 3 with only the four base
        /// items and goes up by one for each optional entry inserted (fan, PSU), so it ranges from
        /// 3 to 5. Get_Selection_Index, Get_Selection_Name and the duplicate check in
        /// UpdateComboBox all depend on it matching the lists that UserControl_Loaded last built.
        /// </summary>
        private int i_Off_Index = 3;

        #region 變數

        /// <summary>
        /// Profile snapshot taken at load. The rotation handler updates its Direction in memory,
        /// and the Update_ApplyBtn members use that Direction to choose which box set to validate.
        /// Most other handlers read a fresh copy from disk instead of this field.
        /// </summary>
        public VM_ViewXpander VM_Profile;//目前執行中的項目狀態

        #endregion

        #region 建構
        /// <summary>
        /// Only builds the XAML: Tag stays unset and story gets no animation. The profile path, the
        /// command payloads and the registry strings all read Tag, so those paths rely on the
        /// serial-number overload below.
        /// </summary>
        public UC_ViewXpander()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Tag is set before InitializeComponent, and every profile file name and command payload
        /// later reads the serial number back from it.
        /// </summary>
        public UC_ViewXpander(string SN, string str_DeviceName)
        {
            this.Tag = SN;
            this.InitializeComponent();

            //設定LodingImg轉圈圈動畫
            DoubleAnimation Rotate = new DoubleAnimation(0.0, 360 * 10.0, new Duration(TimeSpan.FromSeconds(20.0)));
            // A new RotateTransform is assigned so that the property path RenderTransform.Angle
            // resolves on the main window's LCD_Loading element. The animation above goes from 0
            // to 3600 degrees in 20 seconds, which is ten full turns at 180 degrees per second.
            RotateTransform rotateTransform1 = new RotateTransform();
            DataCenter._mainWindow.LCD_Loading.RenderTransform = rotateTransform1;
            // The target is an element owned by the main window, not by this control, so the
            // spinner shows over the whole window while this control drives it.
            Storyboard.SetTarget(Rotate, DataCenter._mainWindow.LCD_Loading);
            Storyboard.SetTargetProperty(Rotate, new PropertyPath("RenderTransform.Angle"));

            // Repeating forever means the spinner keeps turning until a finally block calls
            // story.Stop.
            Rotate.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(Rotate);
        }
        #endregion

        #region UserControl  方法

        /// <summary>
        /// Rebuilds the whole form from DataCenter and the saved profile. The PSU watcher callback
        /// runs it again at any time, which is why each combo box is cleared and i_Off_Index is
        /// reset before any item is inserted.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //顯示裝置名稱
            this.Tb_DeviceName.Text = DataCenter.str_SelectDeviceName;

            //取得此裝置狀態
            this.VM_Profile = Get_Current_Profile();

            // Base list for each district box: HW monitor at 0, system clock at 1, photo frame at
            // 2 and Off at 3. The same items go into all six boxes, so an index means the same
            // feature in every box.
            this.CBox_District1_V.Items.Clear();
            this.CBox_District1_V.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_HWMonitor") as string, IsEnabled = true });
            this.CBox_District1_V.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_SystemClock") as string, IsEnabled = true });
            this.CBox_District1_V.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_DigitalPhotoFrame") as string, IsEnabled = true });
            this.CBox_District1_V.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_Off") as string, IsEnabled = true });
            
            this.CBox_District2_V.Items.Clear();
            this.CBox_District2_V.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_HWMonitor") as string, IsEnabled = true });
            this.CBox_District2_V.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_SystemClock") as string, IsEnabled = true });
            this.CBox_District2_V.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_DigitalPhotoFrame") as string, IsEnabled = true });
            this.CBox_District2_V.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_Off") as string, IsEnabled = true });
            
            this.CBox_District3_V.Items.Clear();
            this.CBox_District3_V.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_HWMonitor") as string, IsEnabled = true });
            this.CBox_District3_V.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_SystemClock") as string, IsEnabled = true });
            this.CBox_District3_V.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_DigitalPhotoFrame") as string, IsEnabled = true });
            this.CBox_District3_V.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_Off") as string, IsEnabled = true });
            
            this.CBox_District1_H.Items.Clear();
            this.CBox_District1_H.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_HWMonitor") as string, IsEnabled = true });
            this.CBox_District1_H.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_SystemClock") as string, IsEnabled = true });
            this.CBox_District1_H.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_DigitalPhotoFrame") as string, IsEnabled = true });
            this.CBox_District1_H.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_Off") as string, IsEnabled = true });
            
            this.CBox_District2_H.Items.Clear();
            this.CBox_District2_H.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_HWMonitor") as string, IsEnabled = true });
            this.CBox_District2_H.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_SystemClock") as string, IsEnabled = true });
            this.CBox_District2_H.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_DigitalPhotoFrame") as string, IsEnabled = true });
            this.CBox_District2_H.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_Off") as string, IsEnabled = true });       
                                          
            this.CBox_District3_H.Items.Clear();
            this.CBox_District3_H.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_HWMonitor") as string, IsEnabled = true });
            this.CBox_District3_H.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_SystemClock") as string, IsEnabled = true });
            this.CBox_District3_H.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_DigitalPhotoFrame") as string, IsEnabled = true });
            this.CBox_District3_H.Items.Add(new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_Off") as string, IsEnabled = true });         
                
            // Reset before the conditional inserts, so a second run of this method does not count
            // up from the value the previous run left.
            i_Off_Index = 3;
            //檢查FAN_HWMonitor是否啟用 20250704 modify
            if (DataCenter.isSupportMB)
            {
                // The fan entry is inserted at index 1, which moves clock, photo frame and Off
                // down one place. With motherboard support alone the list is HW, FAN, Clock,
                // Photo, Off, with Off at 4.
                this.CBox_District1_V.Items.Insert(1, new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_FAN_HWMonitor") as string, IsEnabled = true });
                this.CBox_District2_V.Items.Insert(1, new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_FAN_HWMonitor") as string, IsEnabled = true });
                this.CBox_District3_V.Items.Insert(1, new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_FAN_HWMonitor") as string, IsEnabled = true });

                this.CBox_District1_H.Items.Insert(1, new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_FAN_HWMonitor") as string, IsEnabled = true });
                this.CBox_District2_H.Items.Insert(1, new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_FAN_HWMonitor") as string, IsEnabled = true });
                this.CBox_District3_H.Items.Insert(1, new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_FAN_HWMonitor") as string, IsEnabled = true });
                i_Off_Index++;

                // The fan item panel is shown only when its district entry exists, and collapsed
                // otherwise.
                this.uc_FANItems.Visibility = Visibility.Visible;
            }
            else
            {
                this.uc_FANItems.Visibility = Visibility.Collapsed;
            }

            //檢查PSU監控是否啟用
            if (CS_CommonAPI.C_Registry.IsKeyNameExist(@"Component\Power Supply Unit", "IsConnected"))
            {
                // The PSU entry is offered only for stored values 0 through 98. A value of -1 or
                // less, or 99 and above, collapses the PSU panel, but the watcher below is still
                // started because the key exists.
                var c_Psu_IsConnectd = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Power Supply Unit", "IsConnected");
                if (c_Psu_IsConnectd > -1 && c_Psu_IsConnectd < 99)
                {
                    // The PSU entry goes after the fan entry when that exists. With both, the list
                    // is HW, FAN, PSU, Clock, Photo, Off (Off at 5); with PSU alone it is HW, PSU,
                    // Clock, Photo, Off (Off at 4).
                    var i_Loc = DataCenter.isSupportMB ? 2 : 1;
                    this.CBox_District1_V.Items.Insert(i_Loc, new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_PSU_HWMonitor") as string, IsEnabled = true });
                    this.CBox_District2_V.Items.Insert(i_Loc, new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_PSU_HWMonitor") as string, IsEnabled = true });
                    this.CBox_District3_V.Items.Insert(i_Loc, new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_PSU_HWMonitor") as string, IsEnabled = true });
                    this.CBox_District1_H.Items.Insert(i_Loc, new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_PSU_HWMonitor") as string, IsEnabled = true });
                    this.CBox_District2_H.Items.Insert(i_Loc, new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_PSU_HWMonitor") as string, IsEnabled = true });
                    this.CBox_District3_H.Items.Insert(i_Loc, new ComboBoxItem { Content = this.TryFindResource("T_EZ Display_PSU_HWMonitor") as string, IsEnabled = true });
                    i_Off_Index++;

                    this.uc_PSU_Monitor.Visibility = Visibility.Visible;
                }
                else
                    this.uc_PSU_Monitor.Visibility = Visibility.Collapsed;

                // The watcher callback re-runs UserControl_Loaded, so the district lists and the
                // PSU panel follow the registry value as it changes while the control is open.
                C_WatcherHandler.StartWatcher(Reg_PSU_Connected_Watcher_Arrived);//動態插拔註冊檔監聽
            }
            else
                this.uc_PSU_Monitor.Visibility = Visibility.Collapsed;

            #region 讀取儲存狀態

            // Skipped only when the profile is null. In that case the controls keep their XAML
            // defaults and the stealth and sedentary change handlers are not attached.
            if (VM_Profile != null)
            {
                //亮度(亮度不能改變裝置方向)
                this.Slider_Brightness._slider.Value = VM_Profile.Brightness;
                // Updates only the brightness button label; nothing is sent to the device here.
                Cur_Brightness_DisplayChange(VM_Profile.Brightness.ToString());

                //螢幕方向
                if (VM_Profile.Direction == 0)
                {
                    // Direction 0 shows the vertical set and any other value the horizontal set.
                    // Only the visible set is loaded from the saved district names; the hidden set
                    // was emptied by Items.Clear above and is left unselected.
                    this.Canv_Set_Feature_V.Visibility = Visibility.Visible;
                    this.Canv_Set_Feature_H.Visibility = Visibility.Collapsed;
                    //第一功能區域
                    this.CBox_District1_V.SelectedIndex = Get_Selection_Index(VM_Profile.District_First);
                    //第二功能區域
                    this.CBox_District2_V.SelectedIndex = Get_Selection_Index(VM_Profile.District_Second);
                    //第三功能區域
                    this.CBox_District3_V.SelectedIndex = Get_Selection_Index(VM_Profile.District_Third);
                }
                else
                {                   
                    this.Canv_Set_Feature_H.Visibility = Visibility.Visible;
                    this.Canv_Set_Feature_V.Visibility = Visibility.Collapsed;
                    //第一功能區域
                    this.CBox_District1_H.SelectedIndex = Get_Selection_Index(VM_Profile.District_First);
                    //第二功能區域
                    this.CBox_District2_H.SelectedIndex = Get_Selection_Index(VM_Profile.District_Second);
                    //第三功能區域
                    this.CBox_District3_H.SelectedIndex = Get_Selection_Index(VM_Profile.District_Third);
                }

                //HW Monitor顯示項目
                this.uc_HWItems.CB_ShowMulti.IsChecked = VM_Profile.HW_Show != 0;
                // Each saved key string sets one flag on the HW item panel, and unknown keys match
                // nothing. Flags are only set here, never cleared, so a flag that was already true
                // stays true when this method runs again.
                VM_Profile.HW_Item.ForEach(x =>
                {
                    if (x.Equals("CPU_Temp"))
                        this.uc_HWItems.b_CPU_Temp = true;

                    if (x.Equals("CPU_Freq"))
                        this.uc_HWItems.b_CPU_Freq = true;

                    if (x.Equals("CPU_Usage"))
                        this.uc_HWItems.b_CPU_Usage = true;

                    if (x.Equals("GPU_Temp"))
                        this.uc_HWItems.b_GPU_Temp = true;

                    if (x.Equals("GPU_Freq"))
                        this.uc_HWItems.b_GPU_Freq = true;

                    if (x.Equals("GPU_Usage"))
                        this.uc_HWItems.b_GPU_Usage = true;

                    if (x.Equals("Memory_Temp"))
                        this.uc_HWItems.b_Memory_Temp = true;

                    if (x.Equals("Memory_Freq"))
                        this.uc_HWItems.b_Memory_Freq = true;

                    if (x.Equals("Memory_Usage"))
                        this.uc_HWItems.b_Memory_Usage = true;

                    if (x.Equals("NPU_Freq"))
                        this.uc_HWItems.b_NPU_Freq = true;

                    if (x.Equals("FPS"))
                        this.uc_HWItems.b_FPS = true;
                });

                //如果全部選取,設定全部選取狀態
                if (this.uc_HWItems.isSelectAll_Check())
                    this.uc_HWItems.CB_SelectAll.IsChecked = true;

                //切換速度
                switch (VM_Profile.HW_Time)
                {
                    // Saved intervals of 5, 10, 15, 20 and 30 seconds map to indexes 0 to 4. Any
                    // other value leaves the interval box as it was.
                    case 5:
                        this.uc_HWItems.CBox_ChangeSec.SelectedIndex = 0;
                        break;
                    case 10:
                        this.uc_HWItems.CBox_ChangeSec.SelectedIndex = 1;
                        break;
                    case 15:
                        this.uc_HWItems.CBox_ChangeSec.SelectedIndex = 2;
                        break;
                    case 20:
                        this.uc_HWItems.CBox_ChangeSec.SelectedIndex = 3;
                        break;
                    case 30:
                        this.uc_HWItems.CBox_ChangeSec.SelectedIndex = 4;
                        break;
                }

                //多功能選項
                this.uc_FANItems.CB_ShowMulti.IsChecked = VM_Profile.FAN_Show != 0;
                // Same pattern for the fan panel: each matching key sets its flag, and the
                // select-all box is checked only when every item ended up set.
                VM_Profile.FAN_Item.ForEach(x =>
                {
                    if (x.Equals("CPU_Fan"))
                        this.uc_FANItems.b_CPU_Fan = true;

                    if (x.Equals("PUMP_Fan"))
                        this.uc_FANItems.b_PUMP_Fan = true;

                    if (x.Equals("PUMP_Fan2"))
                        this.uc_FANItems.b_PUMP_Fan2 = true;

                    if (x.Equals("EZConn_Fan"))
                        this.uc_FANItems.b_EZConn_Fan = true;

                    if (x.Equals("System_Fan_1"))
                        this.uc_FANItems.b_System_Fan_1 = true;

                    if (x.Equals("System_Fan_2"))
                        this.uc_FANItems.b_System_Fan_2 = true;

                    if (x.Equals("System_Fan_3"))
                        this.uc_FANItems.b_System_Fan_3 = true;

                    if (x.Equals("System_Fan_4"))
                        this.uc_FANItems.b_System_Fan_4 = true;

                    if (x.Equals("System_Fan_5"))
                        this.uc_FANItems.b_System_Fan_5 = true;

                    if (x.Equals("System_Fan_6"))
                        this.uc_FANItems.b_System_Fan_6 = true;

                    if (x.Equals("System_Fan_7"))
                        this.uc_FANItems.b_System_Fan_7 = true;
                });

                //如果全部選取,設定全部選取狀態
                if (this.uc_FANItems.isSelectAll_Check())
                    this.uc_FANItems.CB_SelectAll.IsChecked = true;

                //切換速度
                switch (VM_Profile.FAN_Time)
                {
                    // Same interval mapping as the HW panel. An unmatched value leaves the fan
                    // interval box unchanged.
                    case 5:
                        this.uc_FANItems.CBox_ChangeSec.SelectedIndex = 0;
                        break;
                    case 10:
                        this.uc_FANItems.CBox_ChangeSec.SelectedIndex = 1;
                        break;
                    case 15:
                        this.uc_FANItems.CBox_ChangeSec.SelectedIndex = 2;
                        break;
                    case 20:
                        this.uc_FANItems.CBox_ChangeSec.SelectedIndex = 3;
                        break;
                    case 30:
                        this.uc_FANItems.CBox_ChangeSec.SelectedIndex = 4;
                        break;
                }

                //判斷是否有PSU監控
                if (VM_Profile.PSU_Item != null)
                {
                    //多功能選項
                    this.uc_PSU_Monitor.CB_ShowMulti.IsChecked = VM_Profile.PSU_Show != 0;

                    //舊版ViewXpander保護模式預設為勾選
                    this.uc_PSU_Monitor.CB_Safeguard.IsChecked = true;

                    // The 3.3 V reading is stored under the key "3.3VOutput" but its flag is
                    // b_3dot3VOutput. Btn_Apply_Click writes back the same key string, so the two
                    // must stay in step.
                    VM_Profile.PSU_Item.ForEach(x =>
                    {
                        if (x.Equals("Efficiency"))
                            this.uc_PSU_Monitor.b_Efficiency = true;

                        if (x.Equals("Temp"))
                            this.uc_PSU_Monitor.b_Temp = true;

                        if (x.Equals("FanSpeed"))
                            this.uc_PSU_Monitor.b_FanSpeed = true;

                        if (x.Equals("OutputWatt"))
                            this.uc_PSU_Monitor.b_OutputWatt = true;

                        if (x.Equals("12VOutput"))
                            this.uc_PSU_Monitor.b_12VOutput = true;

                        if (x.Equals("5VOutput"))
                            this.uc_PSU_Monitor.b_5VOutput = true;

                        if (x.Equals("3.3VOutput"))
                            this.uc_PSU_Monitor.b_3dot3VOutput = true;

                        if (x.Equals("TotalRuntime"))
                            this.uc_PSU_Monitor.b_TotalRuntime = true;
                    });

                    //如果全部選取,設定全部選取狀態
                    if (this.uc_PSU_Monitor.isSelectAll_Check())
                        this.uc_PSU_Monitor.CB_SelectAll.IsChecked = true;
                    else
                        this.uc_PSU_Monitor.CB_SelectAll.IsChecked = false;

                    //切換速度
                    switch (VM_Profile.PSU_Time)
                    {
                        // Unlike the HW and fan panels, an unmatched PSU interval, including 5,
                        // falls into the default branch and selects index 0. Btn_Apply_Click maps
                        // index 0 back to 5 seconds.
                        case 10:
                            this.uc_PSU_Monitor.CBox_ChangeSec.SelectedIndex = 1;
                            break;
                        case 15:
                            this.uc_PSU_Monitor.CBox_ChangeSec.SelectedIndex = 2;
                            break;
                        case 20:
                            this.uc_PSU_Monitor.CBox_ChangeSec.SelectedIndex = 3;
                            break;
                        case 30:
                            this.uc_PSU_Monitor.CBox_ChangeSec.SelectedIndex = 4;
                            break;
                        default:
                            this.uc_PSU_Monitor.CBox_ChangeSec.SelectedIndex = 0;
                            break;
                    }
                }


                //初始時間模式
                switch (VM_Profile.SystemClock)
                {
                    // Clock styles 1 to 6 check the matching button; any other value leaves all
                    // six buttons as they were.
                    case 1:
                        this.uc_SystemClock.Btn_Clock1.IsChecked = true;
                        break;
                    case 2:
                        this.uc_SystemClock.Btn_Clock2.IsChecked = true;
                        break;
                    case 3:
                        this.uc_SystemClock.Btn_Clock3.IsChecked = true;
                        break;
                    case 4:
                        this.uc_SystemClock.Btn_Clock4.IsChecked = true;
                        break;
                    case 5:
                        this.uc_SystemClock.Btn_Clock5.IsChecked = true;
                        break;
                    case 6:
                        this.uc_SystemClock.Btn_Clock6.IsChecked = true;
                        break;
                }

                //數位像框路徑
                this.uc_DigitalPhoto.tb_DigitalPath.Text = VM_Profile.DigitalPhoto;

                //縮放模式
                if (VM_Profile.ScaleType == 0)
                    this.uc_DigitalPhoto.RB_ScaleFit.IsChecked = true;
                else
                    this.uc_DigitalPhoto.RB_ScaleFill.IsChecked = true;

                //像框輪播時間
                switch (VM_Profile.DigitalTime)
                {
                    // Same 5/10/15/20/30-second mapping for the photo slideshow interval; other
                    // values leave the box unchanged.
                    case 5:
                        this.uc_DigitalPhoto.CBox_ChangeSec.SelectedIndex = 0;
                        break;
                    case 10:
                        this.uc_DigitalPhoto.CBox_ChangeSec.SelectedIndex = 1;
                        break;
                    case 15:
                        this.uc_DigitalPhoto.CBox_ChangeSec.SelectedIndex = 2;
                        break;
                    case 20:
                        this.uc_DigitalPhoto.CBox_ChangeSec.SelectedIndex = 3;
                        break;
                    case 30:
                        this.uc_DigitalPhoto.CBox_ChangeSec.SelectedIndex = 4;
                        break;
                }

                //隱私模式(解決[證照 的問題)
                if (VM_Profile.StealthMode > -1)
                    this.CBox_StealthMode.SelectedIndex = VM_Profile.StealthMode;
                else
                    this.CBox_StealthMode.SelectedIndex = 0;

                // The handler is attached only after the saved index has been set, so restoring
                // the value does not save the profile or send a command.
                this.CBox_StealthMode.SelectionChanged += CBox_StealthMode_SelectionChanged;

                // Values 0 to 6 select the same index in the sedentary box; any other value leaves
                // it unchanged.
                switch (VM_Profile.Sedentary)
                {
                    case 0:
                        this.CBox_Sedntary.SelectedIndex = 0;
                        break;
                    case 1:
                        this.CBox_Sedntary.SelectedIndex = 1;
                        break;
                    case 2:
                        this.CBox_Sedntary.SelectedIndex = 2;
                        break;
                    case 3:
                        this.CBox_Sedntary.SelectedIndex = 3;
                        break;
                    case 4:
                        this.CBox_Sedntary.SelectedIndex = 4;
                        break;
                    case 5:
                        this.CBox_Sedntary.SelectedIndex = 5;
                        break;
                    case 6:
                        this.CBox_Sedntary.SelectedIndex = 6;
                        break;
                }

                // Attached after the restore, for the same reason as the stealth handler above.
                this.CBox_Sedntary.SelectionChanged += CBox_Sedntary_SelectionChanged;
                // Extended profile: the controls that change display content are disabled and
                // dimmed to opacity 0.2. The LCD checkbox, the extend checkbox, the direction
                // button and the brightness button are not changed by this branch.
                if (VM_Profile.Extended == 1)
                {
                    this.CB_Extend.IsChecked = true;
                    this.tb_Stealth_Title.IsEnabled = false;
                    this.CBox_StealthMode.IsEnabled = false;
                    this.tb_Sedentary_Title.IsEnabled = false;
                    this.CBox_Sedntary.IsEnabled = false;
                    this.SC_MainFeatues.IsEnabled = false;
                    this.CBox_StealthMode.Opacity = 0.2;
                    this.CBox_Sedntary.Opacity = 0.2;
                    this.SC_MainFeatues.Opacity = 0.2;
                    this.CBox_District1_V.IsEnabled = false;
                    this.CBox_District1_V.Opacity = 0.2;
                    this.CBox_District2_V.IsEnabled = false;
                    this.CBox_District2_V.Opacity = 0.2;
                    this.CBox_District3_V.IsEnabled = false;
                    this.CBox_District3_V.Opacity = 0.2;
                    this.CBox_District1_H.IsEnabled = false;
                    this.CBox_District1_H.Opacity = 0.2;
                    this.CBox_District2_H.IsEnabled = false;
                    this.CBox_District2_H.Opacity = 0.2;
                    this.CBox_District3_H.IsEnabled = false;
                    this.CBox_District3_H.Opacity = 0.2;
                    this.Btn_Theme.IsEnabled = false;
                    this.Img_Stealth_Info.IsEnabled = false;
                    this.Img_Stealth_Info.Opacity = 0.2;
                    this.Btn_Apply.IsEnabled = false;
                    this.Btn_Apply.Opacity = 0.2;
                    // The LCD checkbox still reflects the saved LCD_Display value, where 1 means
                    // checked, while the other controls are locked.
                    CB_LCD_Display.IsChecked = VM_Profile.LCD_Display == 1 ? true : false;
                }
                else
                {
                    // Not extended: the district boxes and Apply are enabled. Brightness, theme,
                    // direction, sedentary and stealth controls follow LCD_Display and are enabled
                    // at full opacity only when it equals 1.
                    this.CB_Extend.IsChecked = false;
                    this.SC_MainFeatues.IsEnabled = true;
                    this.SC_MainFeatues.Opacity = 1;
                    this.CBox_District1_V.IsEnabled = true;
                    this.CBox_District1_V.Opacity = 1;
                    this.CBox_District2_V.IsEnabled = true;
                    this.CBox_District2_V.Opacity = 1;
                    this.CBox_District3_V.IsEnabled = true;
                    this.CBox_District3_V.Opacity = 1;
                    this.CBox_District1_H.IsEnabled = true;
                    this.CBox_District1_H.Opacity = 1;
                    this.CBox_District2_H.IsEnabled = true;
                    this.CBox_District2_H.Opacity = 1;
                    this.CBox_District3_H.IsEnabled = true;
                    this.CBox_District3_H.Opacity = 1;
                    CB_LCD_Display.IsChecked = VM_Profile.LCD_Display == 1 ? true : false;
                    // With the LCD off (LCD_Display not 1), these buttons stay disabled until
                    // CB_LCD_Display_Click turns the LCD back on.
                    this.Btn_Brightness.IsEnabled = VM_Profile.LCD_Display == 1 ? true : false;
                    this.Btn_Theme.IsEnabled = VM_Profile.LCD_Display == 1 ? true : false;
                    this.Btn_Direction.IsEnabled = VM_Profile.LCD_Display == 1 ? true : false;
                    this.tb_Sedentary_Title.IsEnabled = VM_Profile.LCD_Display == 1 ? true : false;
                    this.tb_Sedentary_Title.Opacity = VM_Profile.LCD_Display == 1 ? 1 : 0.2;
                    this.CBox_Sedntary.IsEnabled = VM_Profile.LCD_Display == 1 ? true : false;
                    this.CBox_Sedntary.Opacity = VM_Profile.LCD_Display == 1 ? 1 : 0.2;
                    this.tb_Stealth_Title.IsEnabled = VM_Profile.LCD_Display == 1 ? true : false;
                    this.tb_Stealth_Title.Opacity = VM_Profile.LCD_Display == 1 ? 1 : 0.2;
                    this.CBox_StealthMode.IsEnabled = VM_Profile.LCD_Display == 1 ? true : false;
                    this.CBox_StealthMode.Opacity = VM_Profile.LCD_Display == 1 ? 1 : 0.2;
                    this.Img_Stealth_Info.IsEnabled = VM_Profile.LCD_Display == 1 ? true : false;
                    this.Img_Stealth_Info.Opacity = VM_Profile.LCD_Display == 1 ? 1 : 0.2;
                    this.Btn_Apply.IsEnabled = true;
                    this.Btn_Apply.Opacity = 1;
                }
            }
            #endregion

            //啟動時先把練過來的所有狀態更新到服務
            //讓Device註冊檔  LCD_setting = 1
            //讓ViewXpander_App跨執行緒事件 可以找到對應的VM資料
            Set_Reg_Str("CMD;");
            b_Loaded = false;
        }

        /// <summary>
        /// 回饋PSU連線狀態
        /// </summary>
        private void Reg_PSU_Connected_Watcher_Arrived(object sender, EventArrivedEventArgs e)
        {
            var c_Psu_IsConnectd = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Power Supply Unit", "IsConnected");

            // WMI event callbacks run off the UI thread, so the rebuild is queued on the
            // dispatcher. The overlay and spinner start and stop inside the same callback, around
            // a synchronous re-run of UserControl_Loaded.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    DataCenter._mainWindow.Canvas_Loading.Visibility = Visibility.Visible;
                    story.Begin();
                    // Null sender and args are passed because UserControl_Loaded reads neither of
                    // them.
                    UserControl_Loaded(null, null);
                }
                catch (Exception ex)
                {
                    DataCenter.Print("Reg_PSU_Connected_Watcher_Arrived Error : " + ex.Message);
                }
                finally
                {
                    // Runs after the rebuild or after an exception, so the overlay never stays up
                    // after this callback.
                    story.Stop();
                    DataCenter._mainWindow.Canvas_Loading.Visibility = Visibility.Collapsed;
                }
            }));
        }

        #endregion

        #region UserControl 事件
        /// <summary>
        /// Loads a fresh copy from disk, changes only Sedentary, saves it, and then sends
        /// "CMD;Sedentary,&lt;serial&gt;" through Set_Reg_Str. Because the save comes first, the
        /// file already holds the new value when the command is sent.
        /// </summary>
        private void CBox_Sedntary_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            VM_ViewXpander Cur_PF = Get_Current_Profile();
            Cur_PF.Sedentary = CBox_Sedntary.SelectedIndex;
            Save_Profile(Cur_PF);

            //同步ViewXpander_App的VM資料更新狀態
            Set_Reg_Str("CMD;" + "Sedentary" + "," + this.Tag.ToString());
        }

        /// <summary>
        /// 隱私模式選擇
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CBox_StealthMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same sequence as the sedentary handler, for StealthMode, with the command text
            // "CMD;StealthMode,<serial>".
            VM_ViewXpander Cur_PF = Get_Current_Profile();
            Cur_PF.StealthMode = CBox_StealthMode.SelectedIndex;
            Save_Profile(Cur_PF);

            //同步ViewXpander_App的VM資料更新狀態
            Set_Reg_Str("CMD;" + "StealthMode" + "," + this.Tag.ToString());
        }

        private void Btn_UC_Close_Click1(object sender, RoutedEventArgs e)
        {
            // Clearing the host grid removes the theme control that Btn_Theme_Click created, so
            // the next open starts with a new one instead of stacking a second one.
            this.Grid_Pop_Theme.Visibility = Visibility.Collapsed;
            this.Grid_Pop_Theme_Inside.Children.Clear();
        }

        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            // Closing is handed to the main window, which owns this control.
            DataCenter._mainWindow.Close_Device_UC();
        }

        private void Btn_Cancel_Rotation_Click(object sender, RoutedEventArgs e)
        {
            // Hides the rotation dialog without touching the profile. Btn_Direction_Click resets
            // the radio buttons the next time the dialog opens.
            this.Grid_Pop_Rotation.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Applies the chosen orientation in one pass. It locks the direction, extend and Apply
        /// controls, switches the visible district set, saves the new direction, and sends the
        /// rotation command, then unlocks everything after a fixed delay in the finally block.
        /// </summary>
        private async void Btn_Apply_Rotation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter._mainWindow.Canvas_Loading.Visibility = Visibility.Visible;
                story.Begin();
                this.Grid_Pop_Rotation.Visibility = Visibility.Collapsed;
                //短時間內防止使用者不斷切換方向,直接磚塊將所有功能鎖死,
                this.Btn_Direction.IsEnabled = false;
                this.Btn_Direction.Opacity = 0.2;
                this.CB_Extend.IsEnabled = false;
                this.CB_Extend.Opacity = 0.2;
                this.Btn_Apply.IsEnabled = false;
                this.Btn_Apply.Opacity = 0.2;

                //直橫轉和下方功能區同時改
                int i_RotateAngle;
                // A fresh disk copy is loaded so the saved district names, not any unsaved picks
                // in the boxes, fill the newly visible set.
                VM_ViewXpander CurPf = Get_Current_Profile();
                // Horizontal sends angle 0 and stores Direction 1; vertical sends 90 and stores 0.
                // Both the VM_Profile field and the disk copy are updated, so the Update_ApplyBtn
                // members validate the box set that is now visible.
                if (this.Rbtn_Rotate_H.IsChecked == true)
                {
                    i_RotateAngle = 0;//橫向
                    this.VM_Profile.Direction = 1;
                    CurPf.Direction = 1;
                    this.Canv_Set_Feature_V.Visibility = Visibility.Collapsed;
                    this.Canv_Set_Feature_H.Visibility = Visibility.Visible;
                    //第一功能區域
                    this.CBox_District1_H.SelectedIndex = Get_Selection_Index(CurPf.District_First);
                    //第二功能區域
                    this.CBox_District2_H.SelectedIndex = Get_Selection_Index(CurPf.District_Second);
                    //第三功能區域
                    this.CBox_District3_H.SelectedIndex = Get_Selection_Index(CurPf.District_Third);
                }
                else
                {
                    i_RotateAngle = 90;//直式
                    this.VM_Profile.Direction = 0;
                    CurPf.Direction = 0;
                    this.Canv_Set_Feature_V.Visibility = Visibility.Visible;
                    this.Canv_Set_Feature_H.Visibility = Visibility.Collapsed;
                    //第一功能區域
                    this.CBox_District1_V.SelectedIndex = Get_Selection_Index(CurPf.District_First);
                    //第二功能區域
                    this.CBox_District2_V.SelectedIndex = Get_Selection_Index(CurPf.District_Second);
                    //第三功能區域
                    this.CBox_District3_V.SelectedIndex = Get_Selection_Index(CurPf.District_Third);
                }

                // Saved before either command is sent, so the file already holds the new
                // direction.
                Save_Profile(CurPf);

                //是否為延伸
                if (this.CB_Extend.IsChecked == false)
                {
                    //非延伸->依照一般旋轉
                    //同步ViewXpander_App的VM資料更新狀態
                    Set_Reg_Str("CMD;" + "DirectionChange" + "," + this.Tag.ToString() + "," + i_RotateAngle.ToString());                   
                }
                else
                {
                    //正為延伸->直接操作WPF控件
                    Send_CMD(DataCenter.CMD_SetDirection, this.Tag.ToString() + "," + i_RotateAngle.ToString());
                }

            }
            catch (Exception ex)
            {
                DataCenter.Print("Btn_Apply_Rotation_Click Exception : " + ex.Message);
            }
            finally
            {
                // The delay is inside finally, so the controls stay locked and the spinner turns
                // for 10 seconds after success or an exception alike.
                await Task.Delay(10000);
                // Apply is re-enabled here without running the district validation again.
                this.Btn_Direction.IsEnabled = true;
                this.Btn_Direction.Opacity = 1;
                this.CB_Extend.IsEnabled = true;
                this.CB_Extend.Opacity = 1;
                this.Btn_Apply.IsEnabled = true;
                this.Btn_Apply.Opacity = 1;
                DataCenter._mainWindow.Canvas_Loading.Visibility = Visibility.Collapsed;
                story.Stop();
            }
        }

        private void Btn_Direction_Click(object sender, RoutedEventArgs e)
        {
            // Each time the dialog opens, the radio button is pre-selected from the in-memory
            // Direction: 0 selects vertical, any other value horizontal.
            this.Grid_Pop_Rotation.Visibility = Visibility.Visible;
            if (this.VM_Profile.Direction == 0)
                this.Rbtn_Rotate_V.IsChecked = true;
            else
                this.Rbtn_Rotate_H.IsChecked = true;
        }

        private void Btn_Brightness_Click(object sender, RoutedEventArgs e)
        {
            // Acts as a toggle: the first click only shows the slider, and a second click closes
            // it the same way Cancel does.
            if (this.Grid_Pop_Slider_Brightness.Visibility == Visibility.Collapsed)
            {
                this.Grid_Pop_Slider_Brightness.Visibility = Visibility.Visible;
            }
            else
            {
                //離開亮度調整先把正在調整的狀態回覆原本的，以免使用者先更改亮度，再離開視窗
                //會導致同步到裝置但資料沒儲存
                this.Grid_Pop_Slider_Brightness.Visibility = Visibility.Collapsed;
                // Restores the slider and its label from the saved brightness, so a value dragged
                // but never confirmed is dropped.
                this.Slider_Brightness._slider.Value = Get_Current_Profile().Brightness;
                Cur_Brightness_DisplayChange(Get_Current_Profile().Brightness.ToString());
            }
        }

        private void Btn_Slider_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes the popup and restores the saved brightness, the same as the
            // toggle-close path in Btn_Brightness_Click.
            this.Grid_Pop_Slider_Brightness.Visibility = Visibility.Collapsed;
            //離開亮度調整先把正在調整的狀態回覆原本的，以免使用者先更改亮度，再離開視窗
            //會導致同步到裝置但資料沒儲存
            this.Slider_Brightness._slider.Value = Get_Current_Profile().Brightness;
            Cur_Brightness_DisplayChange(Get_Current_Profile().Brightness.ToString());
        }

        /// <summary>
        /// Sends "&lt;serial&gt;,&lt;slider value&gt;" with CMD_SetBrightness, then saves the value
        /// to the profile. The slider value is a double: the packet uses its ToString text while
        /// the profile stores the (int) cast, so for example 62.7 goes out as "62.7" and is saved
        /// as 62.
        /// </summary>
        private void Btn_Slider_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //把亮度設定傳給裝置服務
                Send_CMD(DataCenter.CMD_SetBrightness, this.Tag.ToString() + "," + this.Slider_Brightness._slider.Value.ToString());

                //修改亮度並記錄目前設定
                VM_ViewXpander CurPf = Get_Current_Profile();
                if (CurPf != null)
                {
                    CurPf.Brightness = (int)this.Slider_Brightness._slider.Value;
                }
                Save_Profile(CurPf);
            }
            catch (Exception ex)
            {
                DataCenter.Print("Btn_Slider_OK_Click : " + ex.Message);
            }
            finally
            {
                // The popup closes in finally, whether or not the send or the save threw.
                this.Grid_Pop_Slider_Brightness.Visibility = Visibility.Collapsed;
            }
        }

        private void Btn_Theme_Click(object sender, RoutedEventArgs e)
        {
            // Each open creates a new theme control and keeps it in DataCenter._UC_ThemeSetup_V.
            // Its Close button is hooked to Btn_UC_Close_Click1, so this control hides and clears
            // the popup.
            this.Grid_Pop_Theme.Visibility = Visibility.Visible;
            DataCenter._UC_ThemeSetup_V = new UC_ThemeSetup_V();
            DataCenter._UC_ThemeSetup_V.Btn_Close.Click += Btn_UC_Close_Click1;
            Grid_Pop_Theme_Inside.Children.Add(DataCenter._UC_ThemeSetup_V);
        }

        public void Close_ThemeSetup()
        {
            this.Grid_Pop_Theme.Visibility = Visibility.Collapsed;
            // Hides the popup and drops the shared reference. The children of
            // Grid_Pop_Theme_Inside are left as they are.
            DataCenter._UC_ThemeSetup_V = null;
        }

        /// <summary>
        /// Builds a packet from byte 0 of Byte_CMD followed by the UTF-8 text. For example, the
        /// data "A1,50" is 5 bytes, giving a 6-byte packet: the command byte, then
        /// 'A','1',',','5','0'. Array.Resize reassigns only the parameter here, so the DataCenter
        /// field keeps referring to its own array.
        /// </summary>
        private void Send_CMD(byte[] Byte_CMD, string str_SendData)
        {
            byte[] tmp_Byte = System.Text.Encoding.UTF8.GetBytes(str_SendData);
            Array.Resize(ref Byte_CMD, (1 + tmp_Byte.Length));
            Array.Copy(tmp_Byte, 0, Byte_CMD, 1, tmp_Byte.Length);
            // DataCenter.ComponentID selects the receiving component for every packet sent from
            // this control.
            C_Client.SendData(DataCenter.ComponentID, Byte_CMD);
        }

        #region District_Changed 功能下拉最多只能選取三項功能，不能相同

        /// <summary>
        /// All three vertical boxes share one rebuild, because a change in one box changes which
        /// items the other two may pick.
        /// </summary>
        private void CBox_District1_V_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateComboBoxSelections_V();
        }

        private void CBox_District2_V_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateComboBoxSelections_V();
        }

        private void CBox_District3_V_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateComboBoxSelections_V();
        }


        /// <summary>
        /// Horizontal boxes share the same rebuild logic through UpdateComboBoxSelections_H.
        /// </summary>
        private void CBox_District1_H_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateComboBoxSelections_H();
        }

        private void CBox_District2_H_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateComboBoxSelections_H();
        }

        private void CBox_District3_H_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateComboBoxSelections_H();
        }

        /// <summary>
        /// Keeps the three vertical picks distinct and decides whether Apply may be enabled. Worked
        /// case with Off at 3: picks 0, 1 and 3 give usedIndexes {0, 1}. Box 3 then has items 0 and
        /// 1 disabled and items 2 and 3 enabled, and boxes 1 and 2 each keep their own item
        /// enabled.
        /// </summary>
        private void UpdateComboBoxSelections_V()
        {
            bool b_IsApplyEnable = true;

            // 获取当前选中的索引值
            int selectedIndex1 = CBox_District1_V.SelectedIndex;
            int selectedIndex2 = CBox_District2_V.SelectedIndex;
            int selectedIndex3 = CBox_District3_V.SelectedIndex;

            // 准备存储已选中项的索引（排除 "Off" 选项）
            HashSet<int> usedIndexes = new HashSet<int>();
            // Off and an empty selection (-1) are left out of the set, so any number of boxes may
            // be Off at the same time.
            if (selectedIndex1 >= 0 && selectedIndex1 != i_Off_Index) usedIndexes.Add(selectedIndex1);
            if (selectedIndex2 >= 0 && selectedIndex2 != i_Off_Index) usedIndexes.Add(selectedIndex2);
            if (selectedIndex3 >= 0 && selectedIndex3 != i_Off_Index) usedIndexes.Add(selectedIndex3);

            // 更新每个 ComboBox 的选项
            UpdateComboBox(CBox_District1_V, selectedIndex1, usedIndexes);
            UpdateComboBox(CBox_District2_V, selectedIndex2, usedIndexes);
            UpdateComboBox(CBox_District3_V, selectedIndex3, usedIndexes);

            // 获取实际的选择项
            ComboBoxItem selectedItem1 = CBox_District1_V.SelectedItem as ComboBoxItem;
            ComboBoxItem selectedItem2 = CBox_District2_V.SelectedItem as ComboBoxItem;
            ComboBoxItem selectedItem3 = CBox_District3_V.SelectedItem as ComboBoxItem;

            // 以下请注意是dll的字串并非ComboBox里的字串
            string str_Select1 = string.Empty;
            string str_Select2 = string.Empty;
            string str_Select3 = string.Empty;
            // Picks are compared by their displayed, localized text against the same resource
            // strings used to build the lists, not by index, so the check works wherever the fan
            // or PSU entry was inserted.
            string HWMonitor = this.TryFindResource("T_EZ Display_HWMonitor") as string;
            if (selectedItem1 != null && selectedItem1.Content != null) str_Select1 = selectedItem1.Content.ToString();
            if (selectedItem2 != null && selectedItem2.Content != null) str_Select2 = selectedItem2.Content.ToString();
            if (selectedItem3 != null && selectedItem3.Content != null) str_Select3 = selectedItem3.Content.ToString();
            
            if (str_Select1.Equals(HWMonitor) || str_Select2.Equals(HWMonitor) || str_Select3.Equals(HWMonitor))
            {
                // When any box shows the HW monitor, Apply needs at least one HW item checked and,
                // with multi-show on, at least one multi item. The shared DataCenter flag records
                // whether the HW monitor is in use.
                DataCenter.b_7GZZ_isSelected_HWMonitor = true;
                //7GZZ模式  沒有項目勾選不能啟用選單 - 延伸已經封鎖不會有震動效果
                if (this.uc_HWItems.Check_All_NonSelect())
                    b_IsApplyEnable = false;

                //7GZZ模式  有勾選Multi但沒有其他項目勾選不能啟用選單 - 延伸已經封鎖不會有震動效果
                if (this.uc_HWItems.CB_ShowMulti.IsChecked.GetValueOrDefault() && !this.uc_HWItems.isSelected_MultiItem())
                    b_IsApplyEnable = false;
            }
            else
                DataCenter.b_7GZZ_isSelected_HWMonitor = false;

            // When the fan entry was never inserted, no box can show it, so the flag is cleared. A
            // missing resource gives null, and Equals(null) is false, so that also clears the
            // flag.
            string FAN_HWMonitor = this.TryFindResource("T_EZ Display_FAN_HWMonitor") as string;
            if (str_Select1.Equals(FAN_HWMonitor) || str_Select2.Equals(FAN_HWMonitor) || str_Select3.Equals(FAN_HWMonitor))
            {
                DataCenter.b_7GZZ_isSelected_FAN_Monitor = true;
                //7GZZ模式  沒有項目勾選不能啟用選單 - 延伸已經封鎖不會有震動效果
                if (this.uc_FANItems.Check_All_NonSelect())
                    b_IsApplyEnable = false;

                //7GZZ模式  有勾選Multi但沒有其他項目勾選不能啟用選單 - 延伸已經封鎖不會有震動效果
                if (this.uc_FANItems.CB_ShowMulti.IsChecked.GetValueOrDefault() && !this.uc_FANItems.isSelected_MultiItem())
                    b_IsApplyEnable = false;
            }
            else
                DataCenter.b_7GZZ_isSelected_FAN_Monitor = false;

            // PSU check with the same two rules, applied to the PSU item panel.
            string PSU_HWmonitor = this.TryFindResource("T_EZ Display_PSU_HWMonitor") as string;
            if (str_Select1.Equals(PSU_HWmonitor) || str_Select2.Equals(PSU_HWmonitor) || str_Select3.Equals(PSU_HWmonitor))
            {
                DataCenter.b_7GZZ_isSelected_PSU_HWMonitor = true;
                //7GZZ模式  沒有項目勾選不能啟用選單 - 延伸已經封鎖不會有震動效果
                if (this.uc_PSU_Monitor.Check_All_NonSelect())
                    b_IsApplyEnable = false;

                //7GZZ模式  有勾選Multi但沒有其他項目勾選不能啟用選單 - 延伸已經封鎖不會有震動效果
                if (this.uc_PSU_Monitor.CB_ShowMulti.IsChecked.GetValueOrDefault() && !this.uc_PSU_Monitor.isSelected_MultiItem())
                    b_IsApplyEnable = false;
            }
            else
                DataCenter.b_7GZZ_isSelected_PSU_HWMonitor = false;

            // Apply ends up enabled only if every monitor in use passes its item checks. With no
            // monitor chosen in any box, it is enabled.
            if (b_IsApplyEnable)
                this.Btn_Apply.IsEnabled = true;
            else
                this.Btn_Apply.IsEnabled = false;
        }

        /// <summary>
        /// Horizontal twin of UpdateComboBoxSelections_V with the same rules, run on the _H boxes;
        /// the two methods must be changed together.
        /// </summary>
        private void UpdateComboBoxSelections_H()
        {
            bool b_IsApplyEnable = true;

            // 获取当前选中的索引值
            int selectedIndex1 = CBox_District1_H.SelectedIndex;
            int selectedIndex2 = CBox_District2_H.SelectedIndex;
            int selectedIndex3 = CBox_District3_H.SelectedIndex;

            // 准备存储已选中项的索引（排除 "Off" 选项）
            HashSet<int> usedIndexes = new HashSet<int>();
            // The Off index and -1 are excluded here for the same reason as in the vertical
            // version.
            if (selectedIndex1 >= 0 && selectedIndex1 != i_Off_Index) usedIndexes.Add(selectedIndex1);
            if (selectedIndex2 >= 0 && selectedIndex2 != i_Off_Index) usedIndexes.Add(selectedIndex2);
            if (selectedIndex3 >= 0 && selectedIndex3 != i_Off_Index) usedIndexes.Add(selectedIndex3);

            // 更新每个 ComboBox 的选项
            UpdateComboBox(CBox_District1_H, selectedIndex1, usedIndexes);
            UpdateComboBox(CBox_District2_H, selectedIndex2, usedIndexes);
            UpdateComboBox(CBox_District3_H, selectedIndex3, usedIndexes);

            // 获取实际的选择项
            ComboBoxItem selectedItem1 = CBox_District1_H.SelectedItem as ComboBoxItem;
            ComboBoxItem selectedItem2 = CBox_District2_H.SelectedItem as ComboBoxItem;
            ComboBoxItem selectedItem3 = CBox_District3_H.SelectedItem as ComboBoxItem;

            // 以下请注意是dll的字串并非ComboBox里的字串
            string str_Select1 = string.Empty;
            string str_Select2 = string.Empty;
            string str_Select3 = string.Empty;
            string HWMonitor = this.TryFindResource("T_EZ Display_HWMonitor") as string;
            if (selectedItem1 != null && selectedItem1.Content != null) str_Select1 = selectedItem1.Content.ToString();
            if (selectedItem2 != null && selectedItem2.Content != null) str_Select2 = selectedItem2.Content.ToString();
            if (selectedItem3 != null && selectedItem3.Content != null) str_Select3 = selectedItem3.Content.ToString();

            if (str_Select1.Equals(HWMonitor) || str_Select2.Equals(HWMonitor) || str_Select3.Equals(HWMonitor))
            {
                DataCenter.b_7GZZ_isSelected_HWMonitor = true;
                //7GZZ模式  沒有項目勾選不能啟用選單 - 延伸已經封鎖不會有震動效果
                if (this.uc_HWItems.Check_All_NonSelect())
                    b_IsApplyEnable = false;

                //7GZZ模式  有勾選Multi但沒有其他項目勾選不能啟用選單 - 延伸已經封鎖不會有震動效果
                if (this.uc_HWItems.CB_ShowMulti.IsChecked.GetValueOrDefault() && !this.uc_HWItems.isSelected_MultiItem())
                    b_IsApplyEnable = false;
            }
            else
                DataCenter.b_7GZZ_isSelected_HWMonitor = false;

            string FAN_HWMonitor = this.TryFindResource("T_EZ Display_FAN_HWMonitor") as string;
            if (str_Select1.Equals(FAN_HWMonitor) || str_Select2.Equals(FAN_HWMonitor) || str_Select3.Equals(FAN_HWMonitor))
            {
                DataCenter.b_7GZZ_isSelected_FAN_Monitor = true;
                //7GZZ模式  沒有項目勾選不能啟用選單 - 延伸已經封鎖不會有震動效果
                if (this.uc_FANItems.Check_All_NonSelect())
                    b_IsApplyEnable = false;

                //7GZZ模式  有勾選Multi但沒有其他項目勾選不能啟用選單 - 延伸已經封鎖不會有震動效果
                if (this.uc_FANItems.CB_ShowMulti.IsChecked.GetValueOrDefault() && !this.uc_FANItems.isSelected_MultiItem())
                    b_IsApplyEnable = false;
            }
            else
                DataCenter.b_7GZZ_isSelected_FAN_Monitor = false;

            string PSU_HWmonitor = this.TryFindResource("T_EZ Display_PSU_HWMonitor") as string;
            if (str_Select1.Equals(PSU_HWmonitor) || str_Select2.Equals(PSU_HWmonitor) || str_Select3.Equals(PSU_HWmonitor))
            {
                DataCenter.b_7GZZ_isSelected_PSU_HWMonitor = true;
                //7GZZ模式  沒有項目勾選不能啟用選單 - 延伸已經封鎖不會有震動效果
                if (this.uc_PSU_Monitor.Check_All_NonSelect())
                    b_IsApplyEnable = false;

                //7GZZ模式  有勾選Multi但沒有其他項目勾選不能啟用選單 - 延伸已經封鎖不會有震動效果
                if (this.uc_PSU_Monitor.CB_ShowMulti.IsChecked.GetValueOrDefault() && !this.uc_PSU_Monitor.isSelected_MultiItem())
                    b_IsApplyEnable = false;
            }
            else
                DataCenter.b_7GZZ_isSelected_PSU_HWMonitor = false;

            if (b_IsApplyEnable)
                this.Btn_Apply.IsEnabled = true;
            else
                this.Btn_Apply.IsEnabled = false;
        }

        // 更新 ComboBox 的选项，禁用已选中的项
        private void UpdateComboBox(ComboBox comboBox, int selfIndex, HashSet<int> usedIndexes)
        {
            // For each item: the box's own current pick stays enabled, any index picked by another
            // box is disabled, and everything else, including Off, is enabled. Entries that are
            // not ComboBoxItem are skipped.
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                var item = comboBox.Items[i] as ComboBoxItem;
                if (item != null)
                {
                    // 保证自己归属的选项可以选中
                    if (i == selfIndex)
                    {
                        item.IsEnabled = true;
                    }
                    else
                    {
                        // 对于其他选项，启用它们，只有当它们没有被选中时才启用
                        item.IsEnabled = !usedIndexes.Contains(i);
                    }
                }
            }
        }

        #endregion

        #region 狀態互換
        /// <summary>
        /// Maps a saved feature name to its index in the list that UserControl_Loaded built.
        /// i_Off_Index shows which optional entries exist: 3 means none, 4 means one of fan or PSU
        /// (DataCenter.isSupportMB tells which), and 5 means both. A name whose entry is absent, or
        /// an unknown name, maps to Off.
        /// </summary>
        private int Get_Selection_Index(string FeatureName)
        {
            switch (FeatureName)
            {
                case "HW Monitor":
                    return 0;
                case "FAN Monitor":
                    // Without motherboard support there is no fan entry, so a saved fan district
                    // is shown as Off.
                    if (!DataCenter.isSupportMB)
                        return i_Off_Index;
                    return 1;

                // PSU is at index 2 when fan and PSU are both present (Off at 5) and at index 1
                // when only PSU is present (Off at 4). Otherwise the PSU entry is missing and Off
                // is returned.
                case "PSU Monitor":
                    if (DataCenter.isSupportMB)
                    {
                        //有開FAN Monitor
                        if (i_Off_Index == 5)
                            return 2;
                    }
                    else
                    {
                        //沒有開FAN monitor
                        if (i_Off_Index == 4)
                            return 1;
                    }

                    return i_Off_Index;

                // The clock moves down one place for each optional entry: 1, 2 or 3 for Off at 3,
                // 4 or 5. Example: with both extras, Off is at 5, so "System Clock" returns 3.
                case "System Clock":
                    if (i_Off_Index == 3)
                        return 1;

                    if (i_Off_Index == 4)
                        return 2;

                    return 3;

                // The photo frame comes right after the clock here: 2, 3 or 4 for Off at 3, 4 or
                // 5.
                case "Digital Photo Frame":
                    if (i_Off_Index == 3)
                        return 2;

                    if (i_Off_Index == 4)
                        return 3;

                    return 4;

                case "Off":
                    return i_Off_Index;

                // Null or unknown names land on Off, so a damaged profile still selects a valid
                // item.
                default:
                    return i_Off_Index;
            }
        }

        /// <summary>
        /// Inverse of Get_Selection_Index for the same list layout. Btn_Apply_Click uses it to
        /// store names rather than indexes, so saved districts keep their meaning when the optional
        /// entries come and go. An index of -1, or one past the list, falls through to Off.
        /// </summary>
        private string Get_Selection_Name(int i_Index)
        {
            switch (i_Index)
            {
                case 0:
                    return "HW Monitor";
                // Index 1 is the fan entry when supported; otherwise it is PSU when Off is at 4
                // (the PSU-only list), or the clock in the base list.
                case 1:
                    if (DataCenter.isSupportMB)
                        return "FAN Monitor";
                    else
                    {
                        if (i_Off_Index == 4)
                            return "PSU Monitor";
                    }
                    return "System Clock";
                // Index 2 is PSU when both extras exist, the photo frame in the base list, and the
                // clock in either one-extra list.
                case 2:
                    if (DataCenter.isSupportMB)
                    {
                        if (i_Off_Index == 5)
                            return "PSU Monitor";
                    }
                    else
                    {
                        if (i_Off_Index == 3)
                            return "Digital Photo Frame";
                    }

                    return "System Clock";
                // Index 3 is the clock when both extras exist, the photo frame with one extra, and
                // Off in the base list.
                case 3:
                    if (i_Off_Index == 5)
                        return "System Clock";

                    if (i_Off_Index == 4)
                        return "Digital Photo Frame";

                    return "Off";
                // Index 4 is the photo frame only when both extras exist; in a one-extra list it
                // is Off.
                case 4:
                    if (i_Off_Index == 5)
                        return "Digital Photo Frame";
                    return "Off";
                case 5:
                    return "Off";
                default:
                    return "Off";
            }
        }
        #endregion

        #region 狀態存放與讀取

        //取得Profile
        public VM_ViewXpander Get_Current_Profile()
        {
            //每次要跨執行緒連動 UC_EZ Display 資料
            //都到裝置對應檔案抓最新資料
            VM_ViewXpander VM_Profile = new VM_ViewXpander();

            //檢查存放檔案是否存在，不存在表示是裝置第一次連接PC
            if (File.Exists(DataCenter.str_XpanderPath + "Profile\\" + this.Tag.ToString() + ".txt"))
            {
                // Reads <XpanderPath>Profile\<serial>.txt and deserializes it as JSON. When the
                // file is missing or empty, the new VM_ViewXpander created above is returned
                // unchanged, which is how a first connection gets default settings.
                string str_Content = CS_CommonAPI.C_File.GetFileContent(DataCenter.str_XpanderPath + "Profile\\" + this.Tag.ToString() + ".txt");
                if (!string.IsNullOrEmpty(str_Content))
                    VM_Profile = CS_CommonAPI.EX_JSON.JSONDeSerializer<VM_ViewXpander>(str_Content);
            }

            return VM_Profile;
        }

        //儲存Profile
        public void Save_Profile(VM_ViewXpander profile)
        {
            //轉為JSON字串
            string JSON_Str = CS_CommonAPI.EX_JSON.JSONSerializer<VM_ViewXpander>(profile);
            //存為無副檔名的檔案，檔案名稱有SN方便後續編輯
            File.WriteAllText(DataCenter.str_XpanderPath + "Profile\\" + this.Tag.ToString() + ".txt", JSON_Str);
        }

        /// <summary>
        /// Turns the LCD on or off by sending a brightness value: the saved brightness when checked
        /// and 0 when unchecked. For example, tag "A1" with saved brightness 60 sends "A1,60", and
        /// turning it off sends "A1,0". LCD_Display is saved only after the send completes.
        /// </summary>
        private async void CB_LCD_Display_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            if (checkbox == null)
                return;

            // Starts as true, so if a step throws before the check state is read, the finally
            // block still re-enables the brightness button.
            var isOn = true;
            try
            {
                checkbox.IsEnabled = false;
                checkbox.Opacity = 0.2;
                Btn_Brightness.IsEnabled = false;
                // The slider popup is closed first, so a half-finished brightness edit cannot be
                // confirmed while the LCD state changes.
                this.Grid_Pop_Slider_Brightness.Visibility = Visibility.Collapsed;

                VM_ViewXpander Cur_PF = Get_Current_Profile();
                // Returning here still runs finally, which re-enables the checkbox and, because
                // isOn is still true, the brightness button.
                if (Cur_PF == null)
                    return;

                // WPF toggles IsChecked before raising Click, so this reads the new state.
                isOn = checkbox.IsChecked == true;
                Cur_PF.LCD_Display = isOn ? 1 : 0;
                // A null Tag becomes "0" in the payload instead of throwing.
                var tag = this.Tag?.ToString() ?? "0";
                var sendText = isOn ? $"{tag},{Cur_PF.Brightness}" : $"{tag},0";
                await Send_CMD_Async(DataCenter.CMD_SetBrightness, sendText);
                Save_Profile(Cur_PF);

                // When extended, these controls follow the extend state, so only the non-extended
                // case ties them to the LCD state.
                if (CB_Extend.IsChecked == false)
                {
                    Btn_Theme.IsEnabled = isOn;
                    Btn_Direction.IsEnabled = isOn;
                    tb_Sedentary_Title.IsEnabled = isOn;
                    tb_Sedentary_Title.Opacity = isOn ? 1 : 0.2;
                    CBox_Sedntary.IsEnabled = isOn;
                    CBox_Sedntary.Opacity = isOn ? 1 : 0.2;
                    tb_Stealth_Title.IsEnabled = isOn;
                    tb_Stealth_Title.Opacity = isOn ? 1 : 0.2;
                    CBox_StealthMode.IsEnabled = isOn;
                    CBox_StealthMode.Opacity = isOn ? 1 : 0.2;
                    Img_Stealth_Info.IsEnabled = isOn;
                    Img_Stealth_Info.Opacity = isOn ? 1 : 0.2;
                }

                // Keeps the checkbox disabled for two more seconds before finally re-enables it.
                await Task.Delay(2000);
            }
            catch (Exception ex)
            {
                DataCenter.Print("CB_LCD_Display_Click Exception : " + ex.Message);
            }
            finally
            {
                checkbox.IsEnabled = true;
                checkbox.Opacity = 1;
                // Brightness is re-enabled only when the LCD is on. Turning it off leaves the
                // button disabled from the start of this method until a later click turns the LCD
                // on.
                if (isOn)
                {
                    Btn_Brightness.IsEnabled = true;
                    Btn_Brightness.Opacity = 1;
                }
            }
        }

        /// <summary>
        /// 非同步發送文本
        /// </summary>
        /// <param name="Byte_CMD">指令前綴</param>
        /// <param name="str_SendData">需要傳輸的文本</param>
        private async Task Send_CMD_Async(byte[] Byte_CMD, string str_SendData)
        {
            // Same packet layout as Send_CMD, but run on a thread-pool thread, so the UI thread
            // stays free while C_Client.SendData runs.
            await Task.Run(() =>
            {
                byte[] tmp_Byte = System.Text.Encoding.UTF8.GetBytes(str_SendData);
                Array.Resize(ref Byte_CMD, 1 + tmp_Byte.Length);
                Array.Copy(tmp_Byte, 0, Byte_CMD, 1, tmp_Byte.Length);
                C_Client.SendData(DataCenter.ComponentID, Byte_CMD);
            });
        }

        private async void Btn_Apply_Click(object sender, RoutedEventArgs e)
        {
            // Starts from the saved copy, so fields not set below, such as Brightness, Direction,
            // Sedentary, StealthMode and LCD_Display, keep their saved values.
            VM_ViewXpander CurPf = Get_Current_Profile();

            #region HW Monitor
            //HW Monitor可選項目
            List<string> HW_Monitor = new List<string>();
            // The item keys are the same strings UserControl_Loaded matches on. The order here is
            // fixed, and loading checks each key by name, so the order does not affect restoring.
            if (uc_HWItems.b_CPU_Temp)
                HW_Monitor.Add("CPU_Temp");

            if (uc_HWItems.b_CPU_Freq)
                HW_Monitor.Add("CPU_Freq");

            if (uc_HWItems.b_CPU_Usage)
                HW_Monitor.Add("CPU_Usage");

            if (uc_HWItems.b_GPU_Temp)
                HW_Monitor.Add("GPU_Temp");

            if (uc_HWItems.b_GPU_Freq)
                HW_Monitor.Add("GPU_Freq");

            if (uc_HWItems.b_GPU_Usage)
                HW_Monitor.Add("GPU_Usage");

            if (uc_HWItems.b_Memory_Temp)
                HW_Monitor.Add("Memory_Temp");

            if (uc_HWItems.b_Memory_Freq)
                HW_Monitor.Add("Memory_Freq");

            if (uc_HWItems.b_Memory_Usage)
                HW_Monitor.Add("Memory_Usage");

            if (uc_HWItems.b_NPU_Freq)
                HW_Monitor.Add("NPU_Freq");

            if (uc_HWItems.b_FPS)
                HW_Monitor.Add("FPS");

            // The whole list is replaced, so unchecked items drop out of the saved profile.
            CurPf.HW_Item = HW_Monitor;

            //是否為Multi選項
            if (this.uc_HWItems.CB_ShowMulti.IsChecked.GetValueOrDefault())
                CurPf.HW_Show = 1;
            else
                CurPf.HW_Show = 0;

            //輪播時間
            switch (uc_HWItems.CBox_ChangeSec.SelectedIndex)
            {
                // Index 0 to 4 becomes 5, 10, 15, 20 or 30 seconds. No selection (-1) keeps the
                // interval already in the profile.
                case 0:
                    CurPf.HW_Time = 5;
                    break;

                case 1:
                    CurPf.HW_Time = 10;
                    break;

                case 2:
                    CurPf.HW_Time = 15;
                    break;

                case 3:
                    CurPf.HW_Time = 20;
                    break;

                case 4:
                    CurPf.HW_Time = 30;
                    break;

                default:
                    break;
            }
            #endregion

            #region FAN Monitor
            //FAN Monitor可選項目
            List<string> FAN_Monitor = new List<string>();
            if (uc_FANItems.b_CPU_Fan)
                FAN_Monitor.Add("CPU_Fan");

            if (uc_FANItems.b_PUMP_Fan)
                FAN_Monitor.Add("PUMP_Fan");

            if (uc_FANItems.b_PUMP_Fan2)
                FAN_Monitor.Add("PUMP_Fan2");

            if (uc_FANItems.b_System_Fan_1)
                FAN_Monitor.Add("System_Fan_1");

            if (uc_FANItems.b_System_Fan_2)
                FAN_Monitor.Add("System_Fan_2");

            if (uc_FANItems.b_System_Fan_3)
                FAN_Monitor.Add("System_Fan_3");

            if (uc_FANItems.b_System_Fan_4)
                FAN_Monitor.Add("System_Fan_4");

            if (uc_FANItems.b_System_Fan_5)
                FAN_Monitor.Add("System_Fan_5");

            if (uc_FANItems.b_System_Fan_6)
                FAN_Monitor.Add("System_Fan_6");

            if (uc_FANItems.b_System_Fan_7)
                FAN_Monitor.Add("System_Fan_7");

            // EZConn_Fan is added last here, though loading checks it fourth; only whether the key
            // is present matters to UserControl_Loaded.
            if (uc_FANItems.b_EZConn_Fan)
                FAN_Monitor.Add("EZConn_Fan");

            CurPf.FAN_Item = FAN_Monitor;

            //是否為Multi選項
            if (this.uc_FANItems.CB_ShowMulti.IsChecked.GetValueOrDefault())
                CurPf.FAN_Show = 1;
            else
                CurPf.FAN_Show = 0;

            switch (uc_FANItems.CBox_ChangeSec.SelectedIndex)
            {
                case 0:
                    CurPf.FAN_Time = 5;
                    break;

                case 1:
                    CurPf.FAN_Time = 10;
                    break;

                case 2:
                    CurPf.FAN_Time = 15;
                    break;

                case 3:
                    CurPf.FAN_Time = 20;
                    break;

                case 4:
                    CurPf.FAN_Time = 30;
                    break;

                default:
                    break;
            }
            #endregion

            #region PSU_Monitor
            //PSU Monitor可選項目
            List<string> PSU_Monitor = new List<string>();
            // PSU keys are collected even when the PSU entry is not in the district lists, so the
            // profile always gets a PSU_Item list from this method.
            if (uc_PSU_Monitor.b_Efficiency)
                PSU_Monitor.Add("Efficiency");

            if (uc_PSU_Monitor.b_Temp)
                PSU_Monitor.Add("Temp");

            if (uc_PSU_Monitor.b_FanSpeed)
                PSU_Monitor.Add("FanSpeed");

            if (uc_PSU_Monitor.b_OutputWatt)
                PSU_Monitor.Add("OutputWatt");

            if (uc_PSU_Monitor.b_12VOutput)
                PSU_Monitor.Add("12VOutput");

            if (uc_PSU_Monitor.b_5VOutput)
                PSU_Monitor.Add("5VOutput");

            if (uc_PSU_Monitor.b_3dot3VOutput)
                PSU_Monitor.Add("3.3VOutput");

            if (uc_PSU_Monitor.b_TotalRuntime)
                PSU_Monitor.Add("TotalRuntime");

            CurPf.PSU_Item = PSU_Monitor;

            //是否為Multi選項
            if (this.uc_PSU_Monitor.CB_ShowMulti.IsChecked.GetValueOrDefault())
                CurPf.PSU_Show = 1;
            else
                CurPf.PSU_Show = 0;

            // The same index-to-seconds mapping as the HW and fan panels.
            switch (uc_PSU_Monitor.CBox_ChangeSec.SelectedIndex)
            {
                case 0:
                    CurPf.PSU_Time = 5;
                    break;

                case 1:
                    CurPf.PSU_Time = 10;
                    break;

                case 2:
                    CurPf.PSU_Time = 15;
                    break;

                case 3:
                    CurPf.PSU_Time = 20;
                    break;

                case 4:
                    CurPf.PSU_Time = 30;
                    break;

                default:
                    break;
            }
            #endregion

            #region System Clock
            // The buttons are checked in order, so if several were checked the highest number
            // would win. With none checked, the saved clock style stays.
            if (uc_SystemClock.Btn_Clock1.IsChecked.GetValueOrDefault())
                CurPf.SystemClock = 1;

            if (uc_SystemClock.Btn_Clock2.IsChecked.GetValueOrDefault())
                CurPf.SystemClock = 2;

            if (uc_SystemClock.Btn_Clock3.IsChecked.GetValueOrDefault())
                CurPf.SystemClock = 3;

            if (uc_SystemClock.Btn_Clock4.IsChecked.GetValueOrDefault())
                CurPf.SystemClock = 4;

            if (uc_SystemClock.Btn_Clock5.IsChecked.GetValueOrDefault())
                CurPf.SystemClock = 5;

            if (uc_SystemClock.Btn_Clock6.IsChecked.GetValueOrDefault())
                CurPf.SystemClock = 6;
            #endregion

            #region DigitalPhoto
            // The path text is stored exactly as shown in the box.
            CurPf.DigitalPhoto = uc_DigitalPhoto.tb_DigitalPath.Text;

            //縮放模式
            if (uc_DigitalPhoto.RB_ScaleFit.IsChecked.GetValueOrDefault())
                CurPf.ScaleType = 0;
            else
                CurPf.ScaleType = 1;

            //輪播時間
            switch (uc_DigitalPhoto.CBox_ChangeSec.SelectedIndex)
            {
                // Same slideshow mapping; the default branch keeps the saved interval.
                case 0:
                    CurPf.DigitalTime = 5;
                    break;

                case 1:
                    CurPf.DigitalTime = 10;
                    break;

                case 2:
                    CurPf.DigitalTime = 15;
                    break;

                case 3:
                    CurPf.DigitalTime = 20;
                    break;

                case 4:
                    CurPf.DigitalTime = 30;
                    break;

                default:
                    break;
            }

            #endregion

            //是否為延伸狀態
            CurPf.Extended = 0;//一定為0，只有使用者按下[Extend 按鈕]才把此狀態設定為1

            //同時將功能下放依照方向記錄
            if (CurPf.Direction == 0)
            {
                //功能下放(直向)
                CurPf.District_First = Get_Selection_Name(this.CBox_District1_V.SelectedIndex);
                // District names come from whichever orientation the saved Direction marks as
                // active; picks in the hidden set are not saved.
                CurPf.District_Second = Get_Selection_Name(this.CBox_District2_V.SelectedIndex);
                CurPf.District_Third = Get_Selection_Name(this.CBox_District3_V.SelectedIndex);
            }
            else
            {
                //功能下放(橫向)
                CurPf.District_First = Get_Selection_Name(this.CBox_District1_H.SelectedIndex);
                CurPf.District_Second = Get_Selection_Name(this.CBox_District2_H.SelectedIndex);
                CurPf.District_Third = Get_Selection_Name(this.CBox_District3_H.SelectedIndex);
            }

            // Saved before the Update command, so the file already holds the new settings when the
            // command goes out.
            Save_Profile(CurPf);
            //同步ViewXpander_App的VM資料更新狀態
            Set_Reg_Str("CMD;" + "Update" + "," + this.Tag.ToString());

            //執行中偵測不到Lock
            Set_Reg_Int_ViewXPander("Cursor_Lock", "1");
            // Runs last, after the profile, the Update command and the Cursor_Lock registry value
            // have been sent. The values 3 and 1000 are passed to C_OnDemandPipeClient.SendAsync
            // as they are.
            await C_OnDemandPipeClient.SendAsync("PELRAVEL ViewXpander Service Pipe", "CursorLock", 3, 1000);
        }
        #endregion

        #region Registry
        /// <summary>
        /// Passes the DataCenter field itself by ref, so the shared CMD_SetReg_Str field is
        /// replaced by an array sized to this payload, and the next call resizes it again. Byte 0
        /// is kept and the text starts at byte 1; for example "CMD;Update,A1" is 13 bytes, giving a
        /// 14-byte packet.
        /// </summary>
        public void Set_Reg_Str(string Data)
        {
            byte[] tmp_Byte = null;
            tmp_Byte = System.Text.Encoding.UTF8.GetBytes(Data);
            Array.Resize(ref DataCenter.CMD_SetReg_Str, (1 + tmp_Byte.Length));
            Array.Copy(tmp_Byte, 0, DataCenter.CMD_SetReg_Str, 1, tmp_Byte.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetReg_Str);
        }

        /// <summary>
        /// Same layout as Set_Reg_Str, using the shared CMD_SetReg_Int field, which this call also
        /// resizes to fit the payload.
        /// </summary>
        public void Set_Reg_Int(string Data)
        {
            byte[] tmp_Byte = null;
            tmp_Byte = System.Text.Encoding.UTF8.GetBytes(Data);
            Array.Resize(ref DataCenter.CMD_SetReg_Int, (1 + tmp_Byte.Length));
            Array.Copy(tmp_Byte, 0, DataCenter.CMD_SetReg_Int, 1, tmp_Byte.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetReg_Int);
        }

        //ViewXpnader專屬，把值轉為文字並寫入註冊檔
        public void Set_Reg_Int_ViewXPander(string KeyName, string KeyValue)
        {
            // The payload is "<key>,<value>" placed after a two-byte header, and both header bytes
            // of the shared field are kept. For example, "Cursor_Lock,1" is 13 bytes, giving a
            // 15-byte packet.
            byte[] tmp_Byte = System.Text.Encoding.UTF8.GetBytes(KeyName + "," + KeyValue);
            Array.Resize(ref DataCenter.CMD_ViewXPander_SetToReg_Int, (2 + tmp_Byte.Length));
            Array.Copy(tmp_Byte, 0, DataCenter.CMD_ViewXPander_SetToReg_Int, 2, tmp_Byte.Length);
            // The resized shared field is sent as is, so its length always matches the last
            // payload.
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_ViewXPander_SetToReg_Int);
        }

        #endregion
        #endregion



        private void Img_Stealth_Info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The tip stays visible until MouseLeave collapses it again.
            this.grid_Stealth_Tips.Visibility = Visibility.Visible;
            //繁/簡中 語系 提示框對齊調整
            var DisplayLCID = DataCenter.PlatformInfo.DisplayLCID;
            // LCIDs 1028 and 2052 are Traditional Chinese (Taiwan) and Simplified Chinese (PRC).
            // Only these display languages get the shifted tip margin; others keep the margin set
            // in XAML.
            if (DisplayLCID == 1028 || DisplayLCID == 2052)
                this.border_Stealth_Tips.Margin = new Thickness(0, 300, 330, 0);
        }

        private void Img_Stealth_Info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.grid_Stealth_Tips.Visibility = Visibility.Collapsed;
        }

        private void Btn_Apply_HWMonitor_Tips_Click(object sender, RoutedEventArgs e)
        {
            this.Grid_Pop_HWMonitor_Tips.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 提供給HWItems畫面呼叫
        /// </summary>
        /// <param name="isEnabled"></param>
        public void Update_ApplyBtn(Boolean isEnabled)
        {
            // Called from the HW item panel. It re-runs the full duplicate and validity check for
            // the orientation in the in-memory Direction, so Apply reflects the new item state.
            if (this.VM_Profile.Direction == 0)
                UpdateComboBoxSelections_V();
            else
                UpdateComboBoxSelections_H();
            
        }

        /// <summary>
        /// 提供給FAN_HWItems畫面呼叫
        /// </summary>
        /// <param name="isEnabled"></param>
        public void Update_ApplyBtn_FAN(Boolean isEnabled)
        {
            // Same re-check, called from the fan item panel.
            if (this.VM_Profile.Direction == 0)
                UpdateComboBoxSelections_V();
            else
                UpdateComboBoxSelections_H();
        }

        /// <summary>
        /// 提供給PSU_HWItems畫面呼叫
        /// </summary>
        /// <param name="isEnabled"></param>
        public void Update_ApplyBtn_PSU(Boolean isEnabled)
        {
            // Same re-check, called from the PSU item panel.
            if (this.VM_Profile.Direction == 0)
                UpdateComboBoxSelections_V();
            else
                UpdateComboBoxSelections_H();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches the two handlers that UserControl_Loaded attached, so a later load does not
            // add them a second time.
            this.CBox_StealthMode.SelectionChanged -= CBox_StealthMode_SelectionChanged;
            this.CBox_Sedntary.SelectionChanged -= CBox_Sedntary_SelectionChanged;
            // Stops the watcher by the name "Reg_PSU_Connected_Watcher".
            C_WatcherHandler.StopWatcher("Reg_PSU_Connected_Watcher");
        }

        /// <summary>
        /// 亮度顯示調整
        /// </summary>
        /// <param name="Bri_Value"></param>
        public void Cur_Brightness_DisplayChange(string Bri_Value)
        {
            // The label is the localized brightness caption, then " : ", then the value; a value
            // of 60 appends " : 60".
            this.Btn_Brightness.Content = (this.TryFindResource("T_EZ Display_Brightness") as string) + " : " + Bri_Value;//亮度
        }

        /// <summary>
        /// The overlay and locks cover the whole switch. Finally re-enables direction and extend
        /// after the delay, and the other controls only when extend ended off.
        /// </summary>
        private async void CB_Extend_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            if (checkbox == null)
                return;

            // The overlay starts before the try block, so on every path after the null check the
            // finally block hides it again.
            DataCenter._mainWindow.Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();
            try
            {
                checkbox.IsEnabled = false;
                checkbox.Opacity = 0.2;
                this.Btn_Direction.IsEnabled = false;
                this.Btn_Direction.Opacity = 0.2;

                // CB_Extend.IsChecked already holds the new state when Click is raised, so the
                // branch below follows the user's choice.
                VM_ViewXpander Cur_PF = Get_Current_Profile();
                if (CB_Extend.IsChecked.GetValueOrDefault())
                {
                    // Checked: Extended becomes 1, every content control is locked and dimmed, the
                    // profile is saved, and "CMD;Extend,<serial>" is sent.
                    if (Cur_PF != null)
                        Cur_PF.Extended = 1;
                    //解除占用功能
                    this.tb_Stealth_Title.IsEnabled = false;
                    this.Img_Stealth_Info.IsEnabled = false;
                    this.CBox_StealthMode.IsEnabled = false;
                    this.tb_Sedentary_Title.IsEnabled = false;
                    this.CBox_Sedntary.IsEnabled = false;
                    this.SC_MainFeatues.IsEnabled = false;
                    this.Btn_Theme.IsEnabled = false;
                    this.Btn_Apply.IsEnabled = false;
                    this.CBox_StealthMode.Opacity = 0.2;
                    this.Img_Stealth_Info.Opacity = 0.2;
                    this.CBox_Sedntary.Opacity = 0.2;
                    this.SC_MainFeatues.Opacity = 0.2;
                    this.Btn_Apply.Opacity = 0.2;
                    this.CBox_District1_V.IsEnabled = false;
                    this.CBox_District1_V.Opacity = 0.2;
                    this.CBox_District2_V.IsEnabled = false;
                    this.CBox_District2_V.Opacity = 0.2;
                    this.CBox_District3_V.IsEnabled = false;
                    this.CBox_District3_V.Opacity = 0.2;
                    this.CBox_District1_H.IsEnabled = false;
                    this.CBox_District1_H.Opacity = 0.2;
                    this.CBox_District2_H.IsEnabled = false;
                    this.CBox_District2_H.Opacity = 0.2;
                    this.CBox_District3_H.IsEnabled = false;
                    this.CBox_District3_H.Opacity = 0.2;
                    // Saved before the Extend command, following the same save-then-notify order
                    // as the other handlers.
                    Save_Profile(Cur_PF);
                    Set_Reg_Str("CMD;Extend," + this.Tag.ToString());
                }
                else
                {
                    //檢查ViewXpander_App是否啟動且已經釋放持有的HDC handle
                    if (Process.GetProcessesByName("PELRAVEL ViewXpander").Length != 0)
                    {
                        // Polls once a second for up to 10 seconds until no process with that name
                        // remains. When the limit is reached it carries on anyway.
                        int timeout = 10;
                        int i = 0;
                        while (i < timeout && Process.GetProcessesByName("PELRAVEL ViewXpander").Length != 0)
                        {
                            await Task.Delay(1000);
                            i++;
                        }
                    }


                    //取消延伸要回到儲存的值
                    if (Cur_PF != null)
                        Cur_PF.Extended = 0;
                    // Extended goes back to 0, and the saved settings are announced again with the
                    // Update command.
                    Save_Profile(Cur_PF);
                    //同步ViewXpander_App的VM資料更新狀態
                    Set_Reg_Str("CMD;" + "Update" + "," + this.Tag.ToString());
                }

                // Keeps the locks and the overlay up for 18 seconds after either branch before
                // finally runs.
                await Task.Delay(18000);
            }
            catch (Exception ex)
            {
                DataCenter.Print("Btn_Apply_Extend_Click : " + ex.Message);
            }
            finally
            {
                // The extend checkbox and the direction button are unlocked on every path,
                // including after an exception.
                checkbox.IsEnabled = true;
                checkbox.Opacity = 1;
                this.Btn_Direction.IsEnabled = true;
                this.Btn_Direction.Opacity = 1;
                if (!CB_Extend.IsChecked.GetValueOrDefault())
                {
                this.tb_Stealth_Title.IsEnabled = true;
                this.Img_Stealth_Info.IsEnabled = true;
                this.CBox_StealthMode.IsEnabled = true;
                this.tb_Sedentary_Title.IsEnabled = true;
                this.CBox_Sedntary.IsEnabled = true;
                this.SC_MainFeatues.IsEnabled = true;
                this.Btn_Theme.IsEnabled = true;
                this.Btn_Apply.IsEnabled = true;
                this.CBox_StealthMode.Opacity = 1;
                this.Img_Stealth_Info.Opacity = 1;
                this.CBox_Sedntary.Opacity = 1;
                this.SC_MainFeatues.Opacity = 1;
                this.Btn_Apply.Opacity = 1;
                this.CBox_District1_V.IsEnabled = true;
                this.CBox_District1_V.Opacity = 1;
                this.CBox_District2_V.IsEnabled = true;
                this.CBox_District2_V.Opacity = 1;
                this.CBox_District3_V.IsEnabled = true;
                this.CBox_District3_V.Opacity = 1;
                this.CBox_District1_H.IsEnabled = true;
                this.CBox_District1_H.Opacity = 1;
                this.CBox_District2_H.IsEnabled = true;
                this.CBox_District2_H.Opacity = 1;
                this.CBox_District3_H.IsEnabled = true;
                this.CBox_District3_H.Opacity = 1;
                }
                // The overlay is hidden and the spinner stopped last, after every control has been
                // restored.
                DataCenter._mainWindow.Canvas_Loading.Visibility = Visibility.Collapsed;
                story.Stop();
            }            
        }
    }
}
