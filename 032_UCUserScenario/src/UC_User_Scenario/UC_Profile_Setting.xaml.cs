/*
 * Builds a profile-settings pop-up that lays out command items from DataCenter.List_CC_BindingData
 * on a canvas, refreshes their values from shared engine snapshots, and sends staged motherboard,
 * DRAM, IGP and graphics settings to a local service through C_Client.SendData. On load the
 * control pulls current values (SyncProfileData), builds the layout (GenerateUIData), runs one
 * ThreadUpdateUI pass, and starts a worker that sends a launch command and restarts
 * DataCenter.Thread_Timer; unloading sends a matching close command. Default only stages factory
 * values in DataCenter, while Apply turns staged values into text, JSON or binary commands and
 * collects reboot-only changes in List_CC_Reboot_Features. Nearly all state lives in static
 * DataCenter members shared with other controls, and most text commands reuse one buffer whose
 * first 8 bytes are kept while the tail is replaced.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CS_CommonAPI;

namespace UC_User_Scenario
{
    /// <summary>
    /// UC_Profile_Setting.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Profile_Setting : UserControl
    {
        /// <summary>
        /// Worker thread started by this control: it runs Process_Timer on load, and
        /// Button_Apply_Click later reassigns it to Process_Timer2. It is separate from
        /// DataCenter.Thread_Timer.
        /// </summary>
        private Thread Thread_Timer;
        /// <summary>
        /// Generated item controls, buffered during GenerateUIData and added to the canvas only
        /// after all group headers; it is cleared at the start of every rebuild.
        /// </summary>
        private List<UIElement> List_UIElement = new List<UIElement>();
        /// <summary>
        /// Set to true by Apply whenever List_CC_Reboot_Features is non-empty; nothing in this
        /// control sets it back to false.
        /// </summary>
        internal bool IsNeedReboot;
        /// <summary>
        /// Scratch indexes reused by SyncProfileData, Button_Default_Click and Apply. GetIndex is a
        /// position in AList_CC_BD_Voltage[0], and GetArrayIndex is that entry's TargetArrayIndex
        /// into the engine VoltageItem array; they only hold the last value written.
        /// </summary>
        private int GetIndex = -1;
        private int GetArrayIndex = -1;
        /// <summary>
        /// Binding item's TargetArrayIndex, used by the Voltage refresh case as a position in
        /// AList_CC_BD_Voltage[0].
        /// </summary>
        private int GetTArrayIndex = -1;
        private int GetTempC = -1;
        /// <summary>
        /// TextBox的光標所在位置區域 
        /// </summary>
        private Rect Rect_Caret;
        /// <summary>
        /// TextBox 0,0 在視窗的根Grid中的位置
        /// </summary>
        private Point Point_Caret;
        /// <summary>
        /// 獲取TextBox焦點來源
        /// </summary>
        private bool GetTextBoxFocus = false;
        /// <summary>
        /// The DRAM count is read from the registry when the control is constructed; a count of
        /// zero or below is replaced by 1, so DRAMCount is at least 1 afterwards.
        /// </summary>
        public UC_Profile_Setting()
        {
            InitializeComponent();

            DataCenter.DRAMCount = C_Registry.GetKeyIntValue("MB", "DRAM_Counts");
            if (DataCenter.DRAMCount <= 0)
            { DataCenter.DRAMCount = 1; }
        }

        /// <summary>
        /// Hides the pop-up grid on the shared User_Scenario view and asks the main UI to remove
        /// its mask; the close command to the service is sent from UserControl_Unloaded, not here.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Marks the main page as the current feature, then runs sync, layout and one refresh in
        /// that order: SyncProfileData fills DataCenter from the service, GenerateUIData builds
        /// controls from List_CC_BindingData, and ThreadUpdateUI runs with _CC_CurFeatures already
        /// Main, so its per-item loop is skipped and only bRefresh is flipped.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            SyncProfileData();
            GenerateUIData();
            ThreadUpdateUI();

            // Default and Apply are shown when there is an IGP clock, a FastBoot item or at least
            // one GPU. Otherwise, when the first voltage list has entries, they are shown only if
            // the DRAM or the MB voltage-ID list has two or fewer entries, the same limit the
            // Default and Apply handlers use; with no GPU, 3 MB IDs and 2 DRAM IDs they are
            // visible, and with 3 and 3 they are hidden.
            if (DataCenter.CC_HasIGPClock || DataCenter.CC_FastBoot_Index > -1 || DataCenter.GPU_TotalCounts > 0)
            {
                Button_CC_Main_Default.Visibility = Visibility.Visible;
                Button_CC_Main_Apply.Visibility = Visibility.Visible;
            }
            else
            if (DataCenter.AList_CC_BD_Voltage[0] != null && DataCenter.AList_CC_BD_Voltage[0].Count > 0)
            {
                if (DataCenter.List_CC_VolID_DRAM.Count <= 2 || DataCenter.List_CC_VolID_MB.Count <= 2)
                {
                    Button_CC_Main_Default.Visibility = Visibility.Visible;
                    Button_CC_Main_Apply.Visibility = Visibility.Visible;
                }
                else
                {
                    Button_CC_Main_Default.Visibility = Visibility.Hidden;
                    Button_CC_Main_Apply.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                Button_CC_Main_Default.Visibility = Visibility.Hidden;
                Button_CC_Main_Apply.Visibility = Visibility.Hidden;
            }

            // The launch command and timer restart run off the UI thread, and the Thread reference
            // is kept in the field.
            Thread_Timer = new Thread(new ThreadStart(Process_Timer));
            Thread_Timer.Start();
            Console.WriteLine("profile Process_Timer start");
        }
        /// <summary>
        /// Sends the launch command, then leaves DataCenter.Thread_Timer as a newly started
        /// CTimerUpdate.FunTimer thread.
        /// </summary>
        private void Process_Timer()
        {
            // Array.Resize keeps the bytes already in the shared buffer, so its first 8 bytes stay
            // as a header and the UTF-8 text is copied in from offset 8; the 9-byte "DC_Launch"
            // gives a 17-byte buffer. Every text command in this control is built this way, and
            // the reply to this one is not read.
            byte[] Temp_Resource = Encoding.UTF8.GetBytes("DC_Launch");
            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + Temp_Resource.Length);
            Array.Copy(Temp_Resource, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, Temp_Resource.Length);
            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

            // Exceptions from starting or aborting the thread are only printed through
            // DataCenter.Print, and the method then ends without a running FunTimer started from
            // here.
            try
            {
                // A missing or finished thread is replaced directly, and a live one is aborted
                // before its replacement starts, so this path starts one FunTimer loop per call.
                if (DataCenter.Thread_Timer != null)
                {
                    Console.WriteLine(DataCenter.Thread_Timer.ThreadState);
                    Console.WriteLine(DataCenter.Thread_Timer.IsAlive);
                    if (!DataCenter.Thread_Timer.IsAlive)
                    {
                        DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
                        DataCenter.Thread_Timer.Start();
                        Console.WriteLine("user FunTimer start");
                    }
                    else
                    {
                        DataCenter.Thread_Timer.Abort();
                        DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
                        DataCenter.Thread_Timer.Start();
                        Console.WriteLine("user FunTimer abort & start");
                    }
                }
                else
                {
                    DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
                    DataCenter.Thread_Timer.Start();
                    Console.WriteLine("user FunTimer start >> "+DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
                }
            }
            catch (Exception ex)
            { DataCenter.Print("Thread_Timer : " + ex.Message); }
        }
#region Generate UI
        /// <summary>
        /// Rebuilds the canvas from List_CC_BindingData in list order: consecutive items with the
        /// same CType share one header and a grid of up to four columns. GetSourceX_ChangeY holds
        /// the left margin of the next element, GetSourceY_ChangeX its top margin, and
        /// TempColumnCount the number of elements in the current row. Headers are added to the
        /// canvas at once, item controls are buffered and appended at the end, and the canvas
        /// height is taken from the final top margin.
        /// </summary>
        public void GenerateUIData()
        {
            List_UIElement.Clear();

            EnumCType GroupCType = EnumCType.None;
            double GetSourceX_ChangeY = 0;
            double GetSourceY_ChangeX = 0;
            int TempColumnCount = 0;
            int SpaceY_Distance = 0;

            UC_CC_ID_Voltage UC_CC_ID_Voltage_Temp = null;
            UC_CC_ID_GPU_Clock UC_CC_ID_GPU_Clock_Temp = null;
            UC_CC_ID_IGP_Clock UC_CC_ID_IGP_Clock_Temp = null;
            UC_CC_Switch UC_CC_Switch_Temp = null;
            UC_ID_CommandsItem_Setting_Icon UC_ID_CommandsItem_Setting_Icon_Temp = null;

            Button Button_Temp = null;
            // Clearing here drops the old headers and the old item controls, so repeated calls do
            // not stack duplicates.
            Canvas_Commands_MainItem.Children.Clear();
            foreach (BindingStruct_Commands Item in DataCenter.List_CC_BindingData)
            {
                //2025/06/13 統一所有的FAN版面轉向Cooling Wizard
                if (DataCenter.sSDK_Version != null)
                {
                    // With a known SDK version, Fan items are skipped when the version is past
                    // Minor 2025 with Build 613, or when bCoolingWizard is set. Without a version,
                    // only bCoolingWizard decides.
                    if ((Item.CType == EnumCType.Fan) &&
                        ((DataCenter.sSDK_Version.Minor > 2025) || ((DataCenter.sSDK_Version.Minor == 2025) && (DataCenter.sSDK_Version.Build > 613))))
                    {
                        continue;
                    }
                    else
                    if (((Item.CType == EnumCType.Fan) && (DataCenter.bCoolingWizard == true)))
                    { continue; }
                }
                else
                if (((Item.CType == EnumCType.Fan) && (DataCenter.bCoolingWizard == true)))
                { continue; }

                // A new header starts whenever the item's CType differs from the current group,
                // including every time GroupCType has been forced to None below.
                if (!GroupCType.Equals(Item.CType))
                {
                    GroupCType = Item.CType;
                    // Gap between groups: a group that ended mid-row adds 240 to the top margin,
                    // and a group that ended on a full row (which already added 260) takes back
                    // 20, so both cases leave 240 between rows. Example: first header at top 0,
                    // its items at 64; after two items the next header is at 304 and its items at
                    // 368.
                    if (TempColumnCount > 0)
                    {
                        GetSourceY_ChangeX += 240;
                        SpaceY_Distance++;
                    }
                    else
                    if (GetSourceY_ChangeX > 0)
                    { GetSourceY_ChangeX -= 20; }

                    // Each header starts at left margin 90 and resets the column count.
                    GetSourceX_ChangeY = 90;
                    TempColumnCount = 0;
                    TextBlock TempTextBlock = new TextBlock();

                    switch (GroupCType)
                    {
                        case EnumCType.Motherboard:
                            TempTextBlock.Text = TryFindResource("T_MotherBoard") as string;
                            break;
                        case EnumCType.VGA:
                            // VGA headers show the card's MKT string from Graphics_CardSettings at
                            // the item's TargetArrayIndex, so each card can carry its own title.
                            TempTextBlock.Text = DataCenter.PlatformInfo.Graphics_CardSettings[Item.TargetArrayIndex].MKT;
                            break;
                        case EnumCType.DRAM:
                            TempTextBlock.Text = TryFindResource("T_DRAM") as string;
                            break;
                        case EnumCType.IGP:
                            TempTextBlock.Text = TryFindResource("T_IGP") as string;
                            break;
                        case EnumCType.Fan:
                            TempTextBlock.Text = TryFindResource("T_Fan") as string;
                            break;
                        case EnumCType.Advance:
                            TempTextBlock.Text = TryFindResource("T_Advance") as string;
                            break;
                    }
                    TempTextBlock.Margin = new Thickness(GetSourceX_ChangeY, GetSourceY_ChangeX, 0, 0);
                    TempTextBlock.SetResourceReference(FrameworkElement.StyleProperty, "Style_UserScenarioPOP_Catalogs");

                    Canvas_Commands_MainItem.Children.Add(TempTextBlock);
                    // Rows of items start 64 below their header.
                    GetSourceY_ChangeX += 64;
                }

                EnumUIType EEnumUIType = Item.UIType;
                switch (EEnumUIType)
                {
                    case EnumUIType.IDButton:
                        switch (Item.TargetFeatures)
                        {
                            case EnumFeatures.Voltage:
                                UC_CC_ID_Voltage_Temp = new UC_CC_ID_Voltage(Item.TargetArrayIndex);
                                UC_CC_ID_Voltage_Temp.Margin = new Thickness(GetSourceX_ChangeY, GetSourceY_ChangeX, 0, 0);
                                // Voltage, IGP clock and GroupVoltage icon controls are created
                                // disabled when entry 29 of SM_CC_Engine.OtherStatus equals 1.
                                if (DataCenter.SM_CC_Engine.OtherStatus[29] == 1)
                                { UC_CC_ID_Voltage_Temp.IsEnabled = false; }
                                List_UIElement.Add(UC_CC_ID_Voltage_Temp);
                                TempColumnCount++;
                                break;
                            case EnumFeatures.VGA_Clock:
                            case EnumFeatures.VGA_MemoryClock:
                                // Core and memory clocks use the same control type, told apart by
                                // the TargetFeatures passed in.
                                UC_CC_ID_GPU_Clock_Temp = new UC_CC_ID_GPU_Clock(Item.TargetArrayIndex, Item.TargetFeatures);
                                UC_CC_ID_GPU_Clock_Temp.Margin = new Thickness(GetSourceX_ChangeY, GetSourceY_ChangeX, 0, 0);
                                List_UIElement.Add(UC_CC_ID_GPU_Clock_Temp);
                                // After a memory-clock item GroupCType becomes None, so the next
                                // item always opens a new header, even if it is another VGA item;
                                // a VGA Setting_StringT button does the same. This gives each card
                                // its own group.
                                if (Item.TargetFeatures == EnumFeatures.VGA_MemoryClock)
                                { GroupCType = EnumCType.None; }
                                TempColumnCount++;
                                break;
                            case EnumFeatures.IGP_Ratio:
                                UC_CC_ID_IGP_Clock_Temp = new UC_CC_ID_IGP_Clock(Item.TargetArrayIndex);
                                UC_CC_ID_IGP_Clock_Temp.Margin = new Thickness(GetSourceX_ChangeY, GetSourceY_ChangeX, 0, 0);
                                if (DataCenter.SM_CC_Engine.OtherStatus[29] == 1)
                                { UC_CC_ID_IGP_Clock_Temp.IsEnabled = false; }
                                List_UIElement.Add(UC_CC_ID_IGP_Clock_Temp);
                                TempColumnCount++;
                                break;
                        }
                        break;
                    case EnumUIType.Switch_Icon:
                        UC_CC_Switch_Temp = new UC_CC_Switch(Item.Index);
                        UC_CC_Switch_Temp.Margin = new Thickness(GetSourceX_ChangeY, GetSourceY_ChangeX, 0, 0);
                        List_UIElement.Add(UC_CC_Switch_Temp);
                        // The switch is stored back in the binding item found at Item.Index, which
                        // is how SyncProfileData and Button_Default_Click later reach it as
                        // TargetUserControl, cast to UC_CC_Switch for FastBoot. This requires
                        // Item.Index to be the item's own position in List_CC_BindingData.
                        DataCenter.List_CC_BindingData[Item.Index].TargetUserControl = List_UIElement[List_UIElement.Count - 1] as UserControl;
                        TempColumnCount++;
                        break;
                    case EnumUIType.OnlyString:
                        Button_Temp = new Button();
                        Button_Temp.Margin = new Thickness(GetSourceX_ChangeY, GetSourceY_ChangeX, 0, 0);
                        Button_Temp.SetResourceReference(FrameworkElement.StyleProperty, "Style_CommandsItem_OnlyString");
                        Button_Temp.DataContext = Item;
                        // The button's Tag keeps the binding index, which
                        // CommandsItem_Button_Click reads back to find the target control.
                        Button_Temp.Tag = Item.Index;
                        Button_Temp.Click += new RoutedEventHandler(CommandsItem_Button_Click);
                        List_UIElement.Add(Button_Temp);
                        TempColumnCount++;
                        break;
                    case EnumUIType.Setting_String:
                        // Setting_String items of VGA or Fan type produce no control and do not
                        // advance the column count, so the next item takes the same position.
                        if ((Item.CType != EnumCType.VGA) && (Item.CType != EnumCType.Fan))
                        {
                            UC_ID_CommandsItem_Setting_Icon_Temp = new UC_ID_CommandsItem_Setting_Icon(Item.Index);
                            UC_ID_CommandsItem_Setting_Icon_Temp.Margin = new Thickness(GetSourceX_ChangeY, GetSourceY_ChangeX, 0, 0);
                            UC_ID_CommandsItem_Setting_Icon_Temp.DataContext = Item;
                            UC_ID_CommandsItem_Setting_Icon_Temp.Tag = Item.Index;
                            UC_ID_CommandsItem_Setting_Icon_Temp.MouseLeftButtonDown += _ID_CommandsItem_Setting_Icon_MouseLeftButtonDown;
                            List_UIElement.Add(UC_ID_CommandsItem_Setting_Icon_Temp);
                            TempColumnCount++;
                        }
                        break;
                    case EnumUIType.Setting_StringT:
                        Button_Temp = new Button();
                        Button_Temp.Margin = new Thickness(GetSourceX_ChangeY, GetSourceY_ChangeX, 0, 0);
                        Button_Temp.SetResourceReference(FrameworkElement.StyleProperty, "Style_CommandsItem_String_T");
                        Button_Temp.DataContext = Item;
                        Button_Temp.Tag = Item.Index;
                        Button_Temp.Click += new RoutedEventHandler(CommandsItem_Button_Click);
                        List_UIElement.Add(Button_Temp);
                        TempColumnCount++;
                        if (Item.CType == EnumCType.VGA)
                        { GroupCType = EnumCType.None; }
                        break;
                    case EnumUIType.Setting_Icon:
                        // Setting_Icon items are built like Setting_String but for every CType,
                        // VGA and Fan included.
                        UC_ID_CommandsItem_Setting_Icon_Temp = new UC_ID_CommandsItem_Setting_Icon(Item.Index);
                        UC_ID_CommandsItem_Setting_Icon_Temp.Margin = new Thickness(GetSourceX_ChangeY, GetSourceY_ChangeX, 0, 0);
                        UC_ID_CommandsItem_Setting_Icon_Temp.DataContext = Item;
                        UC_ID_CommandsItem_Setting_Icon_Temp.Tag = Item.Index;
                        UC_ID_CommandsItem_Setting_Icon_Temp.MouseLeftButtonDown += _ID_CommandsItem_Setting_Icon_MouseLeftButtonDown;
                        if ((Item.TargetFeatures == EnumFeatures.GroupVoltage) && (DataCenter.SM_CC_Engine.OtherStatus[29] == 1))
                        { UC_ID_CommandsItem_Setting_Icon_Temp.IsEnabled = false; }
                        List_UIElement.Add(UC_ID_CommandsItem_Setting_Icon_Temp);
                        TempColumnCount++;
                        break;
                }

                // Four items fit in a row: after items 1 to 3 the left margin becomes 90 + n*664,
                // which is 754, 1418 and 2082. The fourth item raises the count to 4, which resets
                // it to 0, returns to left margin 90 and moves the next row 260 down.
                if (TempColumnCount > 3)
                {
                    TempColumnCount = 0;
                    SpaceY_Distance++;
                    GetSourceX_ChangeY = 90;
                    GetSourceY_ChangeX += 260;
                }
                else
                { GetSourceX_ChangeY = 90 + (TempColumnCount * 626) + (TempColumnCount * 38); }
            }


            // Canvas does no layout of its own, so positions come only from the margins set above;
            // items are added after all headers.
            foreach (UIElement Item in List_UIElement)
            {
                Canvas_Commands_MainItem.Children.Add(Item);
            }
            // Height is the last top margin plus 240, so the final row fits; one group with two
            // items leaves the top margin at 64 and gives a height of 304.
            Canvas_Commands_MainItem.Height = GetSourceY_ChangeX + 240;
        }
        /// <summary>
        /// Opens the item's detail control in the pop-up. The Tag holds the binding index set in
        /// GenerateUIData, and nothing happens for a negative index or a binding without
        /// TargetUserControl.
        /// </summary>
        private void _ID_CommandsItem_Setting_Icon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            int Tag = Convert.ToInt32((sender as UC_ID_CommandsItem_Setting_Icon).Tag);
            if ((Tag>-1)&&(DataCenter.List_CC_BindingData[Tag].TargetUserControl != null))
            {
                // For fan items the shared fan control is pointed at the ID-index list of the
                // chosen fan type. The target control's DataContext is then set to the binding
                // item, and UserControl_Loaded is called directly with null arguments so the
                // control reinitialises for that list before it is shown. Fan features not listed
                // leave the fan control unchanged.
                if (DataCenter.List_CC_BindingData[Tag].CType == EnumCType.Fan)
                {
                    switch (DataCenter.List_CC_BindingData[Tag].TargetFeatures)
                    {
                        case EnumFeatures.FAN_CPU:
                            DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_CPU;
                            
                            DataCenter.List_CC_BindingData[Tag].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Tag];
                            DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                            break;
                        case EnumFeatures.FAN_PUMP:
                            DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_PUMP;
                            
                            DataCenter.List_CC_BindingData[Tag].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Tag];
                            DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                            break;
                        case EnumFeatures.FAN_SYS:
                            DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_SYS;

                            DataCenter.List_CC_BindingData[Tag].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Tag];
                            DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                            break;
                        case EnumFeatures.FAN_EXT:
                            DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_EXT;

                            DataCenter.List_CC_BindingData[Tag].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Tag];
                            DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                            break;
                        case EnumFeatures.FAN_Chipset:
                            DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_Chipset;

                            DataCenter.List_CC_BindingData[Tag].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Tag];
                            DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                            break;
                        case EnumFeatures.FAN_MOS:
                            DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_MOS;

                            DataCenter.List_CC_BindingData[Tag].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Tag];
                            DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                            break;
                        case EnumFeatures.FAN_JAF:
                            DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_JAF;

                            DataCenter.List_CC_BindingData[Tag].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Tag];
                            DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                            break;
                    }
                }

                // The target control replaces the pop-up child content, then the main canvas and
                // the child slide left together.
                DataCenter.User_Scenario.Canvas_ChildContent.Content = DataCenter.List_CC_BindingData[Tag].TargetUserControl;
                BeginAnimateContentReplacement(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
            }
        }
        /// <summary>
        /// Same navigation as the icon handler, but for fan items it only switches
        /// List_Fan_IDIndex; it neither sets DataContext nor calls UserControl_Loaded on the fan
        /// control.
        /// </summary>
        private void CommandsItem_Button_Click(object sender, RoutedEventArgs e)
        {
            int Tag = Convert.ToInt32((sender as Button).Tag);
            if ((Tag > -1) && (DataCenter.List_CC_BindingData[Tag].TargetUserControl != null))
            {
                if (DataCenter.List_CC_BindingData[Tag].CType == EnumCType.Fan)
                {
                    switch (DataCenter.List_CC_BindingData[Tag].TargetFeatures)
                    {
                        case EnumFeatures.FAN_CPU:
                            DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_CPU;
                            break;
                        case EnumFeatures.FAN_PUMP:
                            DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_PUMP;
                            break;
                        case EnumFeatures.FAN_SYS:
                            DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_SYS;
                            break;
                        case EnumFeatures.FAN_EXT:
                            DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_EXT;
                            break;
                        case EnumFeatures.FAN_Chipset:
                            DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_Chipset;
                            break;
                        case EnumFeatures.FAN_MOS:
                            DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_MOS;
                            break;
                        case EnumFeatures.FAN_JAF:
                            DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_JAF;
                            break;
                    }
                }

                DataCenter.User_Scenario.Canvas_ChildContent.Content = DataCenter.List_CC_BindingData[Tag].TargetUserControl;
                BeginAnimateContentReplacement(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
            }
        }
        #endregion
        #region Sync Info
        /// <summary>
        /// Pulls the current graphics and motherboard settings from the service into the DataCenter
        /// structures that the item controls read. The Loaded handler calls it before
        /// GenerateUIData.
        /// </summary>
        internal void SyncProfileData()
        {
            #region VGA
            if (DataCenter.SupportVGA)
            {
                byte[] Get_Result;

                Get_Result = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
                // A reply of 0 or 1 bytes counts as no data and keeps the previous VGA_EngineV2
                // list; longer replies are parsed as UTF-8 JSON.
                if (Get_Result.Length > 1)
                { DataCenter.VGA_EngineV2 = EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(Encoding.UTF8.GetString(Get_Result)); }

                for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                {
                    // Intel graphics entries are skipped. For each other card, slot 0 of its
                    // DArray_CC_BD_GPU_Clock row gets the core clock and slot 1 the memory clock.
                    if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.Intel)
                    {
                        for (int j = 0; j < 2; j++)
                        {
                            if (j==0)
                            {
                                // For SDK versions below Minor 2023 with Build 308, Clock_Set is
                                // treated as an offset from Clock_Base and the shown value is
                                // their sum, so Base 1500 with Set 100 gives 1600. Newer versions
                                // treat Clock_Set as absolute with 0 meaning unset, so Set 0 shows
                                // 1500 and Set 1650 shows 1650. Apply converts back with the same
                                // version test.
                                if ((DataCenter.sSDK_Version.Minor < 2023) || ((DataCenter.sSDK_Version.Minor == 2023)&&(DataCenter.sSDK_Version.Build < 308)))
                                { DataCenter.DArray_CC_BD_GPU_Clock[i][j].SetValue = DataCenter.VGA_EngineV2[i].Clock_Base + DataCenter.VGA_EngineV2[i].Clock_Set; }
                                else
                                {
                                    if (DataCenter.VGA_EngineV2[i].Clock_Set == 0)
                                    { DataCenter.DArray_CC_BD_GPU_Clock[i][j].SetValue = DataCenter.VGA_EngineV2[i].Clock_Base; }
                                    else
                                    { DataCenter.DArray_CC_BD_GPU_Clock[i][j].SetValue = DataCenter.VGA_EngineV2[i].Clock_Set; }
                                }
                            }
                            else
                            {
                                // Memory clock follows the same version rule, using MemClock_Base
                                // and MemClock_Set.
                                if ((DataCenter.sSDK_Version.Minor < 2023) || ((DataCenter.sSDK_Version.Minor == 2023)&&(DataCenter.sSDK_Version.Build < 308)))
                                { DataCenter.DArray_CC_BD_GPU_Clock[i][j].SetValue = DataCenter.VGA_EngineV2[i].MemClock_Base + DataCenter.VGA_EngineV2[i].MemClock_Set; }
                                else
                                {
                                    if (DataCenter.VGA_EngineV2[i].MemClock_Set == 0)
                                    { DataCenter.DArray_CC_BD_GPU_Clock[i][j].SetValue = DataCenter.VGA_EngineV2[i].MemClock_Base; }
                                    else
                                    { DataCenter.DArray_CC_BD_GPU_Clock[i][j].SetValue = DataCenter.VGA_EngineV2[i].MemClock_Set; }
                                }
                            }
                        }
                    }
                }
            }
            #endregion
            #region MB
            if (DataCenter.SupportMB)
            {
                // The fixed request bytes are sent as they are. A reply longer than one byte is
                // parsed into SM_CC_Engine_Set; otherwise the previous SM_CC_Engine_Set is kept
                // and used below.
                byte[] MBShareData_Temp = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x02 };
                byte[] Get_Result = C_Client.SendData(9999, MBShareData_Temp);
                if (Get_Result.Length > 1)
                { DataCenter.SM_CC_Engine_Set = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(Get_Result)); }

                if (DataCenter.SM_CC_Engine_Set != null)
                {
                    // The ratio comes from FrequencyItem[1]. A current value of 0 falls back to
                    // that item's default in the other snapshot, SM_CC_Engine, so that snapshot
                    // must already be loaded. The base clock comes from FrequencyItem[2] with no
                    // fallback.
                    DataCenter.CC_CurRatio = DataCenter.SM_CC_Engine_Set.FrequencyItem[1].CurValue;
                    if (DataCenter.CC_CurRatio == 0)
                    { DataCenter.CC_CurRatio = DataCenter.SM_CC_Engine.FrequencyItem[1].DefValue; }
                    DataCenter.CC_CurBaseClock = DataCenter.SM_CC_Engine_Set.FrequencyItem[2].CurValue;
                    // Entry 0 of CC_SelectCore is overwritten with the entry for the current
                    // ProfileIndex; with ProfileIndex 0 it stays as it was.
                    DataCenter.CC_SelectCore[0] = DataCenter.CC_SelectCore[DataCenter.ProfileIndex];

                    // Each voltage binding takes its CurIndex from the engine item at its
                    // TargetArrayIndex, so the staged selection starts equal to the current
                    // setting.
                    for (int i =0;i < DataCenter.AList_CC_BD_Voltage[0].Count;i++)
                    {
                        GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][i].TargetArrayIndex;
                        DataCenter.AList_CC_BD_Voltage[0][i].CurIndex = DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex;
                    }

                    // FastBoot status goes into the binding's TargetData and, when a switch has
                    // been generated, into the switch itself. Before GenerateUIData has created
                    // the switch, only TargetData changes.
                    if (DataCenter.CC_FastBoot_Index > -1)
                    {
                        DataCenter.List_CC_BindingData[DataCenter.CC_FastBoot_Index].TargetData = DataCenter.CC_FastBoot_Status;
                        if (DataCenter.List_CC_BindingData[DataCenter.CC_FastBoot_Index].TargetUserControl!=null)
                        { (DataCenter.List_CC_BindingData[DataCenter.CC_FastBoot_Index].TargetUserControl as UC_CC_Switch).SwitchStatus = DataCenter.CC_FastBoot_Status; }
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Copies live readings from SM_CC_Engine and other DataCenter values into the binding
        /// items' display strings, and forwards refreshes to the CPU-frequency and fan sub-pages.
        /// Nothing happens while SM_CC_Engine is null.
        /// </summary>
        internal void ThreadUpdateUI()
        {
            if (DataCenter.SM_CC_Engine != null)
            {
                // Binding values are refreshed only while a sub-page is open (_CC_CurFeatures is
                // not Main) and bRefresh is true. Because bRefresh is flipped at the end of every
                // call, this loop and the fan-page refresh run on alternate calls: starting from
                // true, calls 1 and 3 refresh and calls 2 and 4 do not.
                if ((DataCenter._CC_CurFeatures !=EnumFeatures.Main) && (DataCenter.List_CC_BindingData != null) && (DataCenter.bRefresh))
                {
                    for (int i = 0; i < DataCenter.List_CC_BindingData.Count; i++)
                    {
                        EnumFeatures EFeatures = DataCenter.List_CC_BindingData[i].TargetFeatures;
                        switch (EFeatures)
                        {
                            // No reading is copied for these features.
                            case EnumFeatures.MB_Temperature:
                            case EnumFeatures.Game_Boost:
                            case EnumFeatures.DRAM_Information:
                            case EnumFeatures.DRAM_Temperature:
                            case EnumFeatures.DRAM_Timings:
                            case EnumFeatures.IGP_Ratio:
                            case EnumFeatures.FAN_Control:
                            case EnumFeatures.FAN:
                            case EnumFeatures.FAN_W_FLOW:
                                break;
                            // All voltage bindings are refreshed. Only readings above 0 are
                            // written, as four-decimal text in TheCulture, so a zero or negative
                            // reading leaves the previous text; a reading of 1.2 becomes "1.2000".
                            case EnumFeatures.GroupVoltage:
                                if (DataCenter.AList_CC_BD_Voltage == null || DataCenter.AList_CC_BD_Voltage[0] == null)
                                    break;

                                for (int j = 0; j < DataCenter.AList_CC_BD_Voltage[0].Count; j++)
                                {
                                    if (DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][j].TargetArrayIndex].CurVol > 0)
                                    { DataCenter.AList_CC_BD_Voltage[0][j].CurVoltage = DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][j].TargetArrayIndex].CurVol.ToString("0.0000", DataCenter.TheCulture); }
                                }
                                break;
                            case EnumFeatures.Voltage:
                                if (DataCenter.AList_CC_BD_Voltage == null || DataCenter.AList_CC_BD_Voltage[0] == null)
                                    break;

                                // Two-level lookup: the binding's TargetArrayIndex selects an
                                // entry in AList_CC_BD_Voltage[0], and that entry's own
                                // TargetArrayIndex selects the VoltageItem in the engine snapshot.
                                GetTArrayIndex = DataCenter.List_CC_BindingData[i].TargetArrayIndex;

                                if (DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][GetTArrayIndex].TargetArrayIndex].CurVol > 0)
                                { DataCenter.AList_CC_BD_Voltage[0][GetTArrayIndex].CurVoltage = DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][GetTArrayIndex].TargetArrayIndex].CurVol.ToString("0.0000", DataCenter.TheCulture); }
                                break;
                            case EnumFeatures.CPU_Frequency:
                                // The {0:0} format rounds to a whole number, so 4389.6 becomes
                                // "4390".
                                DataCenter.List_CC_BindingData[i].CurValue = string.Format(DataCenter.TheCulture, "{0:0}", DataCenter.SM_CC_Engine.CurFreqency);
                                break;
                            case EnumFeatures.CPU_Temperature:
                                // Celsius goes to CurValue and Fahrenheit to CurValue2.
                                DataCenter.List_CC_BindingData[i].CurValue = DataCenter.CPU_TempC.ToString(DataCenter.TheCulture);
                                DataCenter.List_CC_BindingData[i].CurValue2 = DataCenter.CPU_TempF.ToString(DataCenter.TheCulture);
                                break;
                            case EnumFeatures.DRAM_Frequency:
                                DataCenter.List_CC_BindingData[i].CurValue = string.Format(DataCenter.TheCulture, "{0:0}", DataCenter.SM_CC_Engine.DRAMFrequency);
                                break;
                            case EnumFeatures.IGP_Frequency:
                                DataCenter.List_CC_BindingData[i].CurValue = string.Format(DataCenter.TheCulture, "{0:0}", DataCenter.SM_CC_Engine.IGPFrequency);
                                break;
                            case EnumFeatures.FAN_CPU:
                            case EnumFeatures.FAN_PUMP:
                            case EnumFeatures.FAN_SYS:
                            case EnumFeatures.FAN_EXT:
                            case EnumFeatures.FAN_Chipset:
                            case EnumFeatures.FAN_MOS:
                            case EnumFeatures.FAN_JAF:
                                // Fan speed is indexed by the binding's TargetArrayIndex, rounded
                                // to a whole number and padded with one space on each side.
                                DataCenter.List_CC_BindingData[i].CurValue = string.Format(DataCenter.TheCulture, " {0:0} ", DataCenter.SM_CC_Engine.CurFanSpeed[DataCenter.List_CC_BindingData[i].TargetArrayIndex]);
                                break;
                            case EnumFeatures.VGA_Temperature:
                                // The first non-Intel GPU supplies both temperatures. The break
                                // leaves only the inner GPU loop, and the loop over bindings
                                // continues. With no non-Intel GPU the values stay as they were.
                                if (DataCenter.SupportVGA)
                                {
                                    for(int Index=0;Index<DataCenter.GPU_TotalCounts;Index++)
                                    {
                                        if (DataCenter.PlatformInfo.Graphics_CardSettings[Index].Manufacturer != Enum_Manufacturer.Intel)
                                        {
                                            DataCenter.List_CC_BindingData[i].CurValue = DataCenter.VGA_EngineV2[Index].Temp_C.ToString(DataCenter.TheCulture);
                                            DataCenter.List_CC_BindingData[i].CurValue2 = DataCenter.VGA_EngineV2[Index].Temp_F.ToString(DataCenter.TheCulture);
                                            break;
                                        }    
                                    }
                                }
                                break;
                        }
                    }
                }

                // The CPU frequency sub-page is refreshed on every call, while the fan page below
                // is tied to bRefresh.
                if (DataCenter._CC_CurFeatures == EnumFeatures.CPU_Frequency)
                {
                    if (DataCenter._CC_CPU_Frequency != null)
                    { DataCenter._CC_CPU_Frequency.ThreadUpdateUI(); }
                }

                if ((DataCenter.bRefresh) && (DataCenter._CC_CurFeatures == EnumFeatures.FAN_Control))
                {
                    if (DataCenter._CC_FanControl != null)
                    { DataCenter._CC_FanControl.ThreadUpdateUI(); }
                }

                // Flipped on every call while SM_CC_Engine is non-null, which gives the
                // alternating pattern described above.
                DataCenter.bRefresh = !DataCenter.bRefresh;
            }
            
        }
#endregion
#region TextBox Related
        /// <summary>
        /// 更新插入符的位置
        /// </summary>
        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }
        /// <summary>
        /// Moves DataCenter.border, drawn as a caret, to the caret of the given TextBox.
        /// GetRectFromCharacterIndex returns an empty rect with infinite coordinates when the text
        /// is not laid out yet, so those cases are skipped. The caret rect is relative to the
        /// TextBox, so it is added to the TextBox origin translated into DataCenter.uIElement.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            if (DataCenter.border != null)
            {
                Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
                if ((!double.IsInfinity(Rect_Caret.X)) && (!double.IsInfinity(Rect_Caret.Y)))
                {
                    // The border is made visible only while GetTextBoxFocus is set; otherwise it
                    // is still moved and keeps its current visibility.
                    if ((GetTextBoxFocus) && (DataCenter.border.Visibility != Visibility.Visible))
                    {
                        DataCenter.border.Visibility = Visibility.Visible;
                    }

                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter.uIElement);
                    // The border is 8 shorter than the caret and shifted 4 down, which trims 4
                    // from the top and the bottom; a caret 30 high gives a border 22 high starting
                    // 4 below the caret top.
                    DataCenter.border.Height = Rect_Caret.Height - 8;
                    DataCenter.border.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                }
            }
        }
        /// <summary>
        /// Set on focus so that the next selection change shows the caret border; the LostFocus
        /// handler clears it and hides the border.
        /// </summary>
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            if (DataCenter.border != null)
            {
                DataCenter.border.Visibility = Visibility.Hidden;
            }
        }
#endregion
        /// <summary>
        /// Sends "DC_Close", built the same way as "DC_Launch", only when DataCenter.Thread_Timer
        /// exists and has not stopped. The thread itself is neither aborted nor joined here.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DataCenter.Thread_Timer != null)
            {
                if (DataCenter.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
                {
                    byte[] Temp_Resource = Encoding.UTF8.GetBytes("DC_Close");
                    Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + Temp_Resource.Length);
                    Array.Copy(Temp_Resource, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, Temp_Resource.Length);
                    C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                }
            }
        }
#region Content Animation
        /// <summary>
        /// Both controls get new TranslateTransforms and slide left together by the current
        /// ActualWidth of Canvas_PopContent, each starting from 0. Because the transforms are new
        /// on every call, each slide starts from offset 0 rather than from where the last one
        /// ended.
        /// </summary>
        private void BeginAnimateContentReplacement(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            var _from_main = new TranslateTransform();
            var _new_main = new TranslateTransform();
            _uc_profile_setting.RenderTransform = _new_main;
            _pop_content.RenderTransform = _from_main;

            _new_main.BeginAnimation(TranslateTransform.XProperty,
                CreateAnimation(0, -DataCenter.User_Scenario.Canvas_PopContent.ActualWidth));
            _from_main.BeginAnimation(TranslateTransform.XProperty,
                CreateAnimation(0, -DataCenter.User_Scenario.Canvas_PopContent.ActualWidth));
        }
        /// <summary>
        /// Builds a half-second DoubleAnimation with a BackEase ease-out of amplitude 0.1, which
        /// overshoots slightly past the target before settling. The optional Completed handler must
        /// be attached before Freeze, because a frozen object can no longer be modified.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            var easingFunction = new BackEase() { Amplitude = .1, EasingMode = EasingMode.EaseOut };
            var duration = new Duration(TimeSpan.FromSeconds(.5));
            var translation = new DoubleAnimation(from, to, duration) { EasingFunction = easingFunction };

            if (whenDone != null)
                translation.Completed += whenDone;

            translation.Freeze();
            return translation;
        }
#endregion
        /// <summary>
        /// Stages default values only; nothing is sent to the service until Apply. For every GPU,
        /// entries 0 to 3 of its clock row get their Default as text through SetStrValue.
        /// </summary>
        private void Button_Default_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.SupportVGA)
            {
                for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        DataCenter.DArray_CC_BD_GPU_Clock[i][j].SetStrValue = DataCenter.DArray_CC_BD_GPU_Clock[i][j].Default.ToString(DataCenter.TheCulture);
                    }
                }
            }

            if (DataCenter.SupportMB)
            {
                // MB and DRAM voltages are reset only when their ID list has two or fewer entries.
                // Each reset copies DefIndex from the engine VoltageItem at the entry's
                // TargetArrayIndex into the binding's CurIndex.
                if (DataCenter.List_CC_VolID_MB.Count <= 2)
                {
                    for (int i = 0; i < DataCenter.List_CC_VolID_MB.Count; i++)
                    {
                        GetIndex = DataCenter.List_CC_VolID_MB[i];
                        GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][GetIndex].TargetArrayIndex;
                        DataCenter.AList_CC_BD_Voltage[0][GetIndex].CurIndex = DataCenter.SM_CC_Engine.VoltageItem[GetArrayIndex].DefIndex;
                    }
                }

                if (DataCenter.List_CC_VolID_DRAM.Count <= 2)
                {
                    for (int i = 0; i < DataCenter.List_CC_VolID_DRAM.Count; i++)
                    {
                        GetIndex = DataCenter.List_CC_VolID_DRAM[i];
                        GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][GetIndex].TargetArrayIndex;
                        DataCenter.AList_CC_BD_Voltage[0][GetIndex].CurIndex = DataCenter.SM_CC_Engine.VoltageItem[GetArrayIndex].DefIndex;
                    }
                }

                // IGP voltage IDs are used only when greater than 0, so position 0 is never reset
                // through this path.
                if (DataCenter.CC_VolID_IGP>0)
                {
                    GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].TargetArrayIndex;
                    DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].CurIndex = DataCenter.SM_CC_Engine.VoltageItem[GetArrayIndex].DefIndex;
                }

                if (DataCenter.CC_VolID_IGP2 > 0)
                {
                    GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP2].TargetArrayIndex;
                    DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP2].CurIndex = DataCenter.SM_CC_Engine.VoltageItem[GetArrayIndex].DefIndex;
                }

                // The IGP ratio default is written into the staged SM_CC_Engine_Set and also, as a
                // whole-number string, into the binding's CurValue so that the control shows it.
                if (DataCenter.CC_HasIGPClock && (DataCenter.CC_IGP_Ratio_Index>0))
                {
                    DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue = DataCenter.SM_CC_Engine.FrequencyItem[3].DefValue;
                    DataCenter.List_CC_BindingData[DataCenter.CC_IGP_Ratio_Index].CurValue = DataCenter.SM_CC_Engine.FrequencyItem[3].DefValue.ToString("0", DataCenter.TheCulture);
                }

                // FastBoot is reset to off in the binding data and in its switch.
                if (DataCenter.CC_FastBoot_Index > -1)
                {
                    DataCenter.List_CC_BindingData[DataCenter.CC_FastBoot_Index].TargetData = false;
                    (DataCenter.List_CC_BindingData[DataCenter.CC_FastBoot_Index].TargetUserControl as UC_CC_Switch).SwitchStatus = false;
                }
            }
        }

        /// <summary>
        /// Ignored while a pop-up message is showing. When OCStatus is false, SyncModeButton runs
        /// first. With a non-Intel CPU and motherboard support Apply is deferred to a worker that
        /// waits for a signal; otherwise it runs at once on the UI thread.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.User_Scenario.Grid_PopMessage.Visibility == Visibility.Visible)
                return;

            if (!DataCenter.OCStatus)
                DataCenter.User_Scenario.SyncModeButton();

            if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB)
            {
                // This overwrites the field that held the Process_Timer thread.
                Thread_Timer = new Thread(new ThreadStart(Process_Timer2));
                Thread_Timer.Start();
            }
            else
            {
                Apply();
            }
                
        }
#region Apply Related
        /// <summary>
        /// 透過Thread延遲後呼叫
        /// </summary>
        private void Process_Timer2()
        {
            // WaitOne blocks this worker until _AutoWati is signalled. Apply is then queued
            // through the Dispatcher so that it runs on the thread that owns this control, since
            // it calls into User_Scenario.
            DataCenter.User_Scenario._AutoWati.WaitOne();
            this.Dispatcher.BeginInvoke(new Action(() => { Apply(); }));
        }
        /// <summary>
        /// Sends one "SetVoltage;{engine index};{selected index}" command per MB voltage ID, so
        /// array index 5 with CurIndex 12 gives "SetVoltage;5;12". Apply calls it directly only
        /// when OCStatus is false; otherwise Apply records Prfile_Voltage as a reboot feature
        /// instead.
        /// </summary>
        internal void Apply_ProfileVoltage()
        {
            byte[] CMD_Temp = null;
            for (int i = 0; i < DataCenter.List_CC_VolID_MB.Count; i++)
            {
                GetIndex = DataCenter.List_CC_VolID_MB[i];
                GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][GetIndex].TargetArrayIndex;
                CMD_Temp = Encoding.UTF8.GetBytes(
                        string.Format(DataCenter.TheCulture,"SetVoltage;{0};{1}", GetArrayIndex, DataCenter.AList_CC_BD_Voltage[0][GetIndex].CurIndex));
                Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + CMD_Temp.Length);
                Array.Copy(CMD_Temp, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, CMD_Temp.Length);
                C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex = DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex;
            }
        }
        /// <summary>
        /// Sends the staged FastBoot state, "FastBoot;1" for on and "FastBoot;2" for off. The
        /// staged value is first copied into CC_FastBoot_Status, so afterwards Apply sees no
        /// FastBoot difference to record. Convert.ToBoolean turns a null TargetData into false.
        /// </summary>
        internal void Apply_FastBoot()
        {
            byte[] CMD_Temp = null;
            if (DataCenter.SupportMB)
            {
                if (DataCenter.CC_FastBoot_Index > -1)
                {
                    DataCenter.CC_FastBoot_Status = Convert.ToBoolean(DataCenter.List_CC_BindingData[DataCenter.CC_FastBoot_Index].TargetData);
                    if (DataCenter.CC_FastBoot_Status)
                    { CMD_Temp = Encoding.UTF8.GetBytes("FastBoot;1"); }
                    else
                    { CMD_Temp = Encoding.UTF8.GetBytes("FastBoot;2"); }
                    Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + CMD_Temp.Length);
                    Array.Copy(CMD_Temp, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, CMD_Temp.Length);
                    C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                }
            }
        }
        /// <summary>
        /// When an IGP clock exists, sends the staged IGP ratio from FrequencyItem[3] of
        /// SM_CC_Engine_Set, formatted with TheCulture.
        /// </summary>
        internal void Apply_IGPRatio()
        {
            byte[] CMD_Temp = null;
            if (DataCenter.CC_HasIGPClock)
            {
                CMD_Temp = Encoding.UTF8.GetBytes(
                    string.Format(DataCenter.TheCulture,"SetIGPRatio;{0}", DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue));
                Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + CMD_Temp.Length);
                Array.Copy(CMD_Temp, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, CMD_Temp.Length);
                C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
            }
        }
        /// <summary>
        /// Sends graphics clocks and motherboard voltages, and records in List_CC_Reboot_Features
        /// the settings that take effect only after a reboot. FastBoot and the IGP ratio are only
        /// recorded here, not sent.
        /// </summary>
        internal void Apply()
        {
            byte[] CMD_Temp = null;
            byte[] Get_Result = null;

            if (DataCenter.SupportVGA)
            {
                int CoreLock = 0, MemoryClock = 0;
                // Covers every entry of Graphics_CardSettings, Intel ones included.
                for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
                {
                    // Older SDKs get a binary packet. The buffer is resized to 18 bytes, byte 9
                    // holds the card index, and bytes 10-13 and 14-17 hold the core and memory
                    // offsets as 32-bit integers in BitConverter's byte order. Each offset is
                    // SetValue minus Default, so 1600 - 1500 gives 100. Convert.ToByte throws for
                    // an index above 255.
                    if ((DataCenter.sSDK_Version.Minor < 2023) || ((DataCenter.sSDK_Version.Minor == 2023) && (DataCenter.sSDK_Version.Build < 308)))
                    {
                        CoreLock = DataCenter.DArray_CC_BD_GPU_Clock[i][0].SetValue - DataCenter.DArray_CC_BD_GPU_Clock[i][0].Default;
                        MemoryClock = DataCenter.DArray_CC_BD_GPU_Clock[i][1].SetValue - DataCenter.DArray_CC_BD_GPU_Clock[i][1].Default;
                        Array.Resize(ref DataCenter.CMD_VGA_Engine_Transfer, 18);
                        DataCenter.CMD_VGA_Engine_Transfer[9] = Convert.ToByte(i);
                        Array.Copy(BitConverter.GetBytes(CoreLock), 0, DataCenter.CMD_VGA_Engine_Transfer, 10, 4);
                        Array.Copy(BitConverter.GetBytes(MemoryClock), 0, DataCenter.CMD_VGA_Engine_Transfer, 14, 4);
                        Get_Result = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_Transfer);
                    }
                    else
                    {
                        // Newer SDKs get absolute clocks as a JSON Class_GraphicsSettingData
                        // placed after the 8-byte header; both manufacturer branches take the same
                        // values.
                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer == Enum_Manufacturer.AMD)
                        {
                            CoreLock = DataCenter.DArray_CC_BD_GPU_Clock[i][0].SetValue;
                            MemoryClock = DataCenter.DArray_CC_BD_GPU_Clock[i][1].SetValue;
                        }
                        else
                        {
                            CoreLock = DataCenter.DArray_CC_BD_GPU_Clock[i][0].SetValue;
                            MemoryClock = DataCenter.DArray_CC_BD_GPU_Clock[i][1].SetValue;
                        }
                        var CFS = new Class_GraphicsSettingData() { iIndex = i, Clock_Set = CoreLock, MemClock_Set = MemoryClock };
                        string GPUData_Temp = EX_JSON.JSONSerializer(CFS);
                        CMD_Temp = Encoding.UTF8.GetBytes(GPUData_Temp);
                        Array.Resize(ref DataCenter.CMD_VGA_Engine_Transfer, 8 + CMD_Temp.Length);
                        Array.Copy(CMD_Temp, 0, DataCenter.CMD_VGA_Engine_Transfer, 8, CMD_Temp.Length);
                        Get_Result = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_Transfer);
                    }
                }

                //2024/03/22 add for check VGA Temp Status
                Get_Result = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
                // The current graphics data is read back after writing; as in SyncProfileData, a
                // reply of one byte or less keeps the previous list.
                if (Get_Result.Length > 1)
                { DataCenter.VGA_EngineV2 = EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(Encoding.UTF8.GetString(Get_Result)); }
            }

            // A FastBoot switch that differs from CC_FastBoot_Status adds PELRAVEL_Fast_Boot to
            // the reboot list. The Contains checks keep each feature in the list at most once.
            if (DataCenter.SupportMB)
            {
                //FastBoot
                if ((DataCenter.CC_FastBoot_Index>-1) && (DataCenter.CC_FastBoot_Status!=Convert.ToBoolean(DataCenter.List_CC_BindingData[DataCenter.CC_FastBoot_Index].TargetData)) 
                    && (!DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.PELRAVEL_Fast_Boot)))
                { DataCenter.List_CC_Reboot_Features.Add(EnumFeatures.PELRAVEL_Fast_Boot); }

                //Voltage
                if (DataCenter.List_CC_VolID_MB.Count <= 2)
                {
                    // When OCStatus is set, MB voltages are not sent: Prfile_Voltage becomes the
                    // current feature and is recorded for reboot. When it is not set, they are
                    // sent at once.
                    if (DataCenter.OCStatus)
                    {
                        DataCenter._CC_CurFeatures = EnumFeatures.Prfile_Voltage;
                        if (!DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.Prfile_Voltage))
                        { DataCenter.List_CC_Reboot_Features.Add(EnumFeatures.Prfile_Voltage); }
                    }
                    else
                    { Apply_ProfileVoltage(); }
                }
                // DRAM voltages are sent at once whatever the OC status, using the same SetVoltage
                // text and the same two-entry limit.
                if (DataCenter.List_CC_VolID_DRAM.Count <= 2)
                {
                    for (int i = 0; i < DataCenter.List_CC_VolID_DRAM.Count; i++)
                    {
                        GetIndex = DataCenter.List_CC_VolID_DRAM[i];
                        GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][GetIndex].TargetArrayIndex;
                        CMD_Temp = Encoding.UTF8.GetBytes(
                            string.Format(DataCenter.TheCulture,"SetVoltage;{0};{1}", GetArrayIndex, DataCenter.AList_CC_BD_Voltage[0][GetIndex].CurIndex));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + CMD_Temp.Length);
                        Array.Copy(CMD_Temp, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, CMD_Temp.Length);
                        Get_Result = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex = DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex;
                    }
                }

                // Each IGP voltage ID greater than 0 is sent with its selected index.
                if (DataCenter.CC_VolID_IGP > 0)
                {
                    GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].TargetArrayIndex;
                    CMD_Temp = Encoding.UTF8.GetBytes(
                            string.Format(DataCenter.TheCulture,"SetVoltage;{0};{1}", GetArrayIndex, DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].CurIndex));
                    Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + CMD_Temp.Length);
                    Array.Copy(CMD_Temp, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, CMD_Temp.Length);
                    Get_Result = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex = DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex;
                }

                if (DataCenter.CC_VolID_IGP2 > 0)
                {
                    GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP2].TargetArrayIndex;
                    CMD_Temp = Encoding.UTF8.GetBytes(
                            string.Format(DataCenter.TheCulture,"SetVoltage;{0};{1}", GetArrayIndex, DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP2].CurIndex));
                    Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + CMD_Temp.Length);
                    Array.Copy(CMD_Temp, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, CMD_Temp.Length);
                    Get_Result = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex = DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex;
                }
            }

            //<ReBoot Feature>
            if (DataCenter.CC_HasIGPClock && (DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue!=DataCenter.SM_CC_Engine.FrequencyItem[3].CurValue))
            {
                // The IGP ratio counts as a reboot feature when the staged value differs from the
                // engine's current one. This check runs even without motherboard support.
                if (!DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.IGP_Ratio))
                { DataCenter.List_CC_Reboot_Features.Add(EnumFeatures.IGP_Ratio); }
            }

            //<ReBoot Usage>
            if (DataCenter.List_CC_Reboot_Features.Count>0)
            {
                // Any entry in the list, including ones recorded before this call, sets
                // IsNeedReboot and shows the reboot message.
                IsNeedReboot = true;
                DataCenter.User_Scenario.ShowRebootMsg();
            }
        }
#endregion
        /// <summary>
        /// Moves keyboard focus to the Default button when it is visible, taking focus off any
        /// TextBox. At the inner ScrollViewer's top or bottom, the wheel also scrolls the nearest
        /// parent ScrollViewer; Delta is positive when the wheel rolls away from the user, so a
        /// Delta of 120 lowers the parent offset by 120. The event is not marked handled, and
        /// content that cannot scroll has ScrollableHeight 0, so then every wheel step goes to the
        /// parent.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Button_CC_Main_Default.Visibility == Visibility.Visible)
            { Button_CC_Main_Default.Focus(); }
                
            var scrollViewer = sender as ScrollViewer;
            if (scrollViewer != null)
            {
                if ((scrollViewer.VerticalOffset == 0) || (scrollViewer.VerticalOffset == scrollViewer.ScrollableHeight))
                {
                    var parent = DataCenter.FindParent<ScrollViewer>(scrollViewer);
                    if (parent != null)
                    {
                        parent.ScrollToVerticalOffset(parent.VerticalOffset - e.Delta);
                    }
                }
            }
        }
    }
}
