/*
 * Builds the profile-settings popup: it lays out one control per entry of
 * DataCenter.List_CC_BindingData on a canvas, grouped under category titles, and slides an entry's
 * detail control into view when it is clicked. Loading follows a fixed order. Registry flags are
 * read, current VGA and motherboard engine state is pulled through C_Client.SendData, the layout
 * is built, Default/Apply visibility is decided, and a worker thread starts the shared
 * DataCenter.Thread_Timer. Default only rewrites bound values from engine defaults. Apply sends
 * the edited values, and features that need a restart are queued in List_CC_Reboot_Features. Text
 * commands are written into the shared DataCenter.CMD_CC_Engine_TransferCMD after its first 8
 * bytes.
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
using System.Diagnostics;
using System.Threading;
using System.Windows.Threading;
using CS_CommonAPI;
using CS_CommonAPI.BaseClass;
using System.Runtime.Serialization.Json;
using static CS_CommonAPI.DelegateHandlingSingleton;
using static CS_CommonAPI.Win32MsgService.InterProcessWin32API;
using CS_CommonAPI.NamedPipeIpc;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Profile_Setting.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Profile_Setting : UserControl
    {
        /// <summary>
        /// Controls created by GenerateUIData, in binding-data order; cleared and rebuilt on every
        /// call, then appended to the canvas after the title blocks.
        /// </summary>
        private List<UIElement> List_UIElement = new List<UIElement>();

        /// <summary>
        /// Holds the most recent local worker: Process_Timer from Loaded or Process_Timer2 from
        /// Apply. It is separate from the shared DataCenter.Thread_Timer.
        /// </summary>
        private Thread Thread_Timer;
        /// <summary>
        /// Set to true by Apply once any reboot feature is queued; nothing in this class sets it
        /// back to false.
        /// </summary>
        internal bool IsNeedReboot = false;

        /// <summary>
        /// Scratch indices shared by several methods and overwritten before each use. GetIndex is a
        /// position in the voltage binding list, and GetArrayIndex/GetTArrayIndex index VoltageItem
        /// or the voltage list.
        /// </summary>
        private int GetIndex = -1;
        private int GetArrayIndex = -1;
        private int GetTArrayIndex = -1;

        /// <summary>
        /// Last Celsius reading taken from VGA adapter 0 by ThreadUpdateUI.
        /// </summary>
        private int GetTempC = -1;
        private int TotalPages;

        /// <summary>
        /// Caret overlay state used by ChangeCaretPos; the overlay is shown only while
        /// GetTextBoxFocus is true.
        /// </summary>
        private Rect Rect_Caret;
        private Point Point_Caret;
        private  bool GetTextBoxFocus = false;

        public UC_Profile_Setting()
        {
            InitializeComponent();
            // A count of zero or below is raised to 1, so later code can rely on at least one DRAM
            // slot.
            DataCenter.DRAMCount = C_Registry.GetKeyIntValue("MB", "DRAM_Counts");
            if (DataCenter.DRAMCount <= 0)
            {
                DataCenter.DRAMCount = 1;
            }
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Only hides the popup grid on the host scenario; no command is sent and no thread is
            // stopped here.
            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility = Visibility.Collapsed;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Resetting to Main means the ThreadUpdateUI call below has no effect unless
            // _CC_CurFeatures changes in between, because that method only runs when the feature
            // is not Main.
            DataCenter._CC_CurFeatures = EnumFeatures.Main;

            if (C_Registry.IsKeyNameExist("Setting\\GPU Sync Fan", "Control"))
            {
                // The flag is true only when the stored value is exactly 1; a missing key also
                // leaves it false.
                DataCenter.ControlGPUSyncFan = (C_Registry.GetKeyIntValue("Setting\\GPU Sync Fan", "Control") == 1);
            }
            else
            {
                DataCenter.ControlGPUSyncFan = false;
            }

            // SyncProfileData runs before GenerateUIData because VGA titles read adapter names
            // from DataCenter.VGA_Engine, and voltage entries need their CurIndex filled before
            // controls are built.
            SyncProfileData();
            GenerateUIData();
            ThreadUpdateUI();

            // Default/Apply appear when there is an IGP clock, a fast-boot entry or any GPU.
            // Otherwise they appear only if the MB or DRAM voltage ID list has fewer than 3
            // entries, the same limit Default and Apply use before touching those lists. For
            // example, two MB voltage IDs with no GPU makes them visible.
            if (DataCenter.CC_HasIGPClock || DataCenter.CC_FastBoot_Index > -1 || DataCenter.GPU_TotalCounts > 0)
            {
                Button_CC_Main_Default.Visibility=Visibility.Visible;
                Button_CC_Main_Apply.Visibility=Visibility.Visible;
            }
            else if (DataCenter.AList_CC_BD_Voltage[0] != null && DataCenter.AList_CC_BD_Voltage[0].Count > 0)
            {
                if (DataCenter.List_CC_VolID_DRAM.Count < 3 || DataCenter.List_CC_VolID_MB.Count < 3)
                {
                    Button_CC_Main_Default.Visibility=Visibility.Visible;
                    Button_CC_Main_Apply.Visibility=Visibility.Visible;
                }
                else
                {
                    Button_CC_Main_Default.Visibility=Visibility.Hidden;
                    Button_CC_Main_Apply.Visibility=Visibility.Hidden;
                }
            }
            else
            {
                Button_CC_Main_Default.Visibility=Visibility.Hidden;
                Button_CC_Main_Apply.Visibility=Visibility.Hidden;
            }

            // Engine commands and timer management run off the UI thread; this field is later
            // overwritten by Apply's Process_Timer2 worker.
            Thread_Timer = new Thread(new ThreadStart(Process_Timer));
            Thread_Timer.Start();
            Console.WriteLine("profile Process_Timer start");
        }

        private void Process_Timer()
        {
            // Only the bytes from offset 8 onward are replaced. Array.Resize keeps the first 8
            // bytes already in the shared buffer, so "DC_Launch" (9 bytes) yields a 17-byte
            // command.
            byte[] A = System.Text.Encoding.UTF8.GetBytes("DC_Launch");
            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + A.Length);
            Array.Copy(A, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, A.Length);
            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
            // The shared timer is created only when none exists. Because execution falls through
            // to the next check, a timer started here is examined again at once.
            if (DataCenter.Thread_Timer == null)
            {
                DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
                DataCenter.Thread_Timer.Start();
                Console.WriteLine("user FunTimer start >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
            }
            if (DataCenter.Thread_Timer != null)
            {
                Console.WriteLine(DataCenter.Thread_Timer.ThreadState);
                Console.WriteLine(DataCenter.Thread_Timer.IsAlive);
                // A stopped timer is replaced with a new thread. In any state other than Stopped
                // or the WaitSleepJoin case, the else branch aborts the current timer and starts a
                // fresh one.
                if (DataCenter.Thread_Timer.ThreadState == System.Threading.ThreadState.Stopped)
                {
                    DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
                    DataCenter.Thread_Timer.Start();
                    Console.WriteLine("user FunTimer start");
                }
                else if (DataCenter.Thread_Timer.ThreadState == System.Threading.ThreadState.WaitSleepJoin && DataCenter.Thread_Timer.IsAlive == false)
                {
                    DataCenter.Thread_Timer.Resume();
                }
                else
                {
                    DataCenter.Thread_Timer.Abort();
                    DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
                    DataCenter.Thread_Timer.Start();
                }
            }
        }

        /// <summary>
        /// Lays out rows of up to four items starting at X 90, each column 664 wide (626 + 38), so
        /// X is 90, 754, 1418 or 2082. A fifth item wraps to a new row 260 lower. A change of CType
        /// inserts a title, and items start 64 below that title.
        /// </summary>
        public void GenerateUIData()
        {
            #region GenerateUIData
            UC_CC_ID_Voltage UC_CC_ID_Voltage_Item = null;
            UC_CC_ID_GPU_Clock UC_CC_ID_GPUClock_Item = null;
            UC_CC_ID_IGP_Clock UC_CC_ID_IGPClock_Item = null;
            UC_CC_Switch UC_CC_Switch_Item = null;
            UC_ID_CommandsItem_Setting_Icon UC_CommandsItem_Icon = null;
            Button btn_Item = null;
            double GetTopX = 0;
            double GetTopY = 0;
            int GetCounts = 0;
            EnumCType CTypeBuffer = EnumCType.None;
            int Render = 0;
            int GenerateItem = 0;

            // Rebuilds from scratch, so calling this again replaces every title and control
            // instead of appending to them.
            List_UIElement.Clear();

            Canvas_Commands_MainItem.Children.Clear();
            TextBlock GetTextBlock;
            foreach (BindingStruct_Commands item in DataCenter.List_CC_BindingData)
            {
                // Example with the first group starting at Y 0: the title goes at 0 and items at
                // 64. After five items, four sit at 64, the row wraps to 324 and the fifth sits at
                // 324 with Render 1. The next title then goes at 324 + 240 = 564 and its items at
                // 628.
                if (CTypeBuffer.Equals(item.CType) == false)
                {
                    CTypeBuffer = item.CType;
                    //20230825 Title換頁問題
                    if (Render > 0)
                    {
                        // A partly filled row is still open (Render > 0), so the title moves 240
                        // below it.
                        GetTopY = GetTopY + 240;
                        GetCounts++;
                    }
                    else if (GetTopY > 0)
                    {
                        // The previous row just wrapped and Y already moved 260, so the title is
                        // pulled up 20 to keep spacing even.
                        GetTopY = GetTopY - 20;
                    }
                    GetTopX = 90;
                    Render = 0;
                    GetTextBlock = new TextBlock();
                    switch (CTypeBuffer)
                    {
                        case EnumCType.Motherboard:
                            GetTextBlock.Text = TryFindResource("T_MotherBoard") as string;
                            break;
                        case EnumCType.VGA:
                            // The VGA heading is the adapter's own name. AdapterName_Lenth bytes
                            // of AdapterName for the item's TargetArrayIndex are decoded as UTF-8.
                            GetTextBlock.Text = Encoding.UTF8.GetString(DataCenter.VGA_Engine.VGA_Info[item.TargetArrayIndex].AdapterName, 0, DataCenter.VGA_Engine.VGA_Info[item.TargetArrayIndex].AdapterName_Lenth);
                            break;
                        case EnumCType.DRAM:
                            GetTextBlock.Text = TryFindResource("T_DRAM") as string;
                            break;
                        case EnumCType.IGP:
                            GetTextBlock.Text = TryFindResource("T_IGP") as string;
                            break;
                        case EnumCType.Fan:
                            GetTextBlock.Text = TryFindResource("T_Fan") as string;
                            break;
                        case EnumCType.Advance:
                            GetTextBlock.Text = TryFindResource("T_Advance") as string;
                            break;
                        default:
                            break;
                    }
                    GetTextBlock.Margin = new System.Windows.Thickness(GetTopX, GetTopY, 0, 0);
                    //20230825 Title換頁問題
                    GetTextBlock.Style = TryFindResource("Style_UserScenarioPOP_Catalogs") as Style;
                    Canvas_Commands_MainItem.Children.Add(GetTextBlock);
                    GetTopY = GetTopY + 64;
                }

                switch (item.UIType)
                {
                    case EnumUIType.IDButton:
                        switch (item.TargetFeatures)
                        {
                            case EnumFeatures.Voltage:
                                UC_CC_ID_Voltage_Item = new UC_CC_ID_Voltage(item.TargetArrayIndex);
                                UC_CC_ID_Voltage_Item.Margin = new System.Windows.Thickness(GetTopX, GetTopY, 0, 0);
                                List_UIElement.Add(UC_CC_ID_Voltage_Item);
                                Render++;
                                break;
                            case EnumFeatures.GPU_Clock:
                            case EnumFeatures.VGA_MemoryClock:
                                UC_CC_ID_GPUClock_Item = new UC_CC_ID_GPU_Clock(item.TargetArrayIndex,item.TargetFeatures);
                                UC_CC_ID_GPUClock_Item.Margin = new System.Windows.Thickness(GetTopX, GetTopY, 0, 0);
                                List_UIElement.Add(UC_CC_ID_GPUClock_Item);
                                // Clearing CTypeBuffer forces the next entry, even another VGA
                                // one, to start a new heading, so each adapter gets its own titled
                                // group.
                                if (item.TargetFeatures == EnumFeatures.VGA_MemoryClock)
                                {
                                    //20230825 Title換頁問題
                                    CTypeBuffer = EnumCType.None;
                                }
                                Render++;
                                break;
                            case EnumFeatures.IGP_Ratio:
                                UC_CC_ID_IGPClock_Item = new UC_CC_ID_IGP_Clock(item.TargetArrayIndex);
                                UC_CC_ID_IGPClock_Item.Margin = new System.Windows.Thickness(GetTopX, GetTopY, 0, 0);
                                List_UIElement.Add(UC_CC_ID_IGPClock_Item);
                                Render++;
                                break;
                            default:
                                break;
                        }

                        break;
                    case EnumUIType.Switch_Icon:
                        // item.Index is used as a position in List_CC_BindingData, so Index must
                        // match the entry's place in that list.
                        UC_CC_Switch_Item = new UC_CC_Switch(item.Index);
                        UC_CC_Switch_Item.Margin = new System.Windows.Thickness(GetTopX, GetTopY, 0, 0);
                        List_UIElement.Add(UC_CC_Switch_Item);
                        // The created switch is stored back on the binding entry so
                        // SyncProfileData and Button_Default_Click can set SwitchStatus on it
                        // later.
                        DataCenter.List_CC_BindingData[item.Index].TargetUserControl = List_UIElement[List_UIElement.Count - 1] as UserControl;
                        Render++;
                        break;
                    case EnumUIType.OnlyString:
                        btn_Item = new Button();
                        btn_Item.Margin = new System.Windows.Thickness(GetTopX, GetTopY, 0, 0);
                        btn_Item.Style = TryFindResource("Style_CommandsItem_OnlyString") as Style;
                        btn_Item.DataContext = item;
                        // Tag carries the binding index that CommandsItem_Button_Click reads back
                        // to find the entry.
                        btn_Item.Tag = item.Index;
                        btn_Item.Click += CommandsItem_Button_Click;
                        List_UIElement.Add(btn_Item);
                        Render++;
                        break;
                    case EnumUIType.Setting_String:
                        // VGA and Fan entries of this type create no control and leave Render
                        // unchanged, so they take no column.
                        if (item.CType != EnumCType.VGA && item.CType != EnumCType.Fan)
                        {
                            UC_CommandsItem_Icon = new UC_ID_CommandsItem_Setting_Icon(item.Index);
                            UC_CommandsItem_Icon.Margin = new System.Windows.Thickness(GetTopX, GetTopY, 0, 0);
                            UC_CommandsItem_Icon.DataContext = item;
                            UC_CommandsItem_Icon.Tag = item.Index;
                            UC_CommandsItem_Icon.MouseLeftButtonDown += _ID_CommandsItem_Setting_Icon_MouseLeftButtonDown;
                            List_UIElement.Add(UC_CommandsItem_Icon);
                            Render++;
                        }
                        break;
                    case EnumUIType.Setting_StringT:
                        btn_Item = new Button();
                        btn_Item.Margin = new System.Windows.Thickness(GetTopX, GetTopY, 0, 0);
                        btn_Item.Style = TryFindResource("Style_CommandsItem_String_T") as Style;
                        btn_Item.DataContext = item;
                        btn_Item.Tag = item.Index;
                        btn_Item.Click += CommandsItem_Button_Click;
                        List_UIElement.Add(btn_Item);
                        Render++;
                        // Resetting CTypeBuffer gives the next VGA adapter its own heading, the
                        // same as after a memory-clock item.
                        if (item.CType == EnumCType.VGA)
                        {
                            CTypeBuffer = EnumCType.None;
                        }
                        break;
                    case EnumUIType.Setting_Icon:
                        UC_CommandsItem_Icon = new UC_ID_CommandsItem_Setting_Icon(item.Index);
                        UC_CommandsItem_Icon.Margin = new System.Windows.Thickness(GetTopX, GetTopY, 0, 0);
                        UC_CommandsItem_Icon.DataContext = item;
                        UC_CommandsItem_Icon.Tag = item.Index;
                        UC_CommandsItem_Icon.MouseLeftButtonDown += _ID_CommandsItem_Setting_Icon_MouseLeftButtonDown;
                        List_UIElement.Add(UC_CommandsItem_Icon);
                        Render++;
                        break;
                    default:
                        break;
                }

                // Render reaching 4 means the row is full, so the next item wraps to the start of
                // a new row.
                if (Render > 3)
                {
                    Render = 0;
                    GetCounts++;
                    GetTopX = 90;
                    GetTopY = GetTopY + 260;
                }
                else
                {
                    GetTopX = 90 + (Render * 626) + (Render * 38);
                }
            }
            GenerateItem = 1;
            foreach (UIElement item in List_UIElement)
            {
                Canvas_Commands_MainItem.Children.Add(item);
            }
            // The extra 240 below the last row's Y gives the final row enough height inside the
            // scroll area.
            Canvas_Commands_MainItem.Height = GetTopY + 240;
            // GenerateItem is set to 1 above, so TotalPages ends at 1 after each build.
            TotalPages = GenerateItem;
            #endregion
        }

        private void _ID_CommandsItem_Setting_Icon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Tag holds the binding index set in GenerateUIData; a negative value or an entry
            // without a detail control does nothing.
            int GetSenderID = Convert.ToInt32((sender as UC_ID_CommandsItem_Setting_Icon).Tag);
            if (GetSenderID > -1)
            {
                if (DataCenter.List_CC_BindingData[GetSenderID].TargetUserControl != null)
                {
                    // The shared _CC_FanControl is reused for every fan group. It is pointed at
                    // the selected group's ID list and given the entry as DataContext, then its
                    // UserControl_Loaded is called directly with nulls so it reinitialises for
                    // that group.
                    if (DataCenter.List_CC_BindingData[GetSenderID].CType == EnumCType.Fan)
                    {
                        switch (DataCenter.List_CC_BindingData[GetSenderID].TargetFeatures)
                        {
                            case EnumFeatures.FAN_CPU:
                                DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_CPU;

                                DataCenter.List_CC_BindingData[GetSenderID].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[GetSenderID];
                                DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                break;
                            case EnumFeatures.FAN_PUMP:
                                DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_PUMP;

                                DataCenter.List_CC_BindingData[GetSenderID].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[GetSenderID];
                                DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                break;
                            case EnumFeatures.FAN_SYS:
                                DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_SYS;

                                DataCenter.List_CC_BindingData[GetSenderID].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[GetSenderID];
                                DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                break;
                            case EnumFeatures.FAN_EXT:
                                DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_EXT;

                                DataCenter.List_CC_BindingData[GetSenderID].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[GetSenderID];
                                DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                break;
                            case EnumFeatures.FAN_Chipset:
                                DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_Chipset;

                                DataCenter.List_CC_BindingData[GetSenderID].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[GetSenderID];
                                DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                break;
                            case EnumFeatures.FAN_MOS:
                                DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_MOS;

                                DataCenter.List_CC_BindingData[GetSenderID].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[GetSenderID];
                                DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                break;
                            default:
                                break;
                        }
                    }
                    // The detail control is placed before the slide starts, so both containers
                    // move together.
                    DataCenter.User_Scenario.Canvas_ChildContent.Content = DataCenter.List_CC_BindingData[GetSenderID].TargetUserControl;
                    BeginAnimateContentReplacement(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
                }
            }
        }

        /// <summary>
        /// Same lookup as the icon handler, but a fan entry here only gets its fan ID list
        /// switched: no DataContext is set and UserControl_Loaded is not called.
        /// </summary>
        private void CommandsItem_Button_Click(object sender, RoutedEventArgs e)
        {
            int GetSenderID = Convert.ToInt32((sender as Button).Tag);
            if (GetSenderID > -1)
            {
                if (DataCenter.List_CC_BindingData[GetSenderID].TargetUserControl != null)
                {
                    if (DataCenter.List_CC_BindingData[GetSenderID].CType == EnumCType.Fan)
                    {
                        switch (DataCenter.List_CC_BindingData[GetSenderID].TargetFeatures)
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
                            default:
                                break;
                        }
                    }
                    DataCenter.User_Scenario.Canvas_ChildContent.Content = DataCenter.List_CC_BindingData[GetSenderID].TargetUserControl;
                    BeginAnimateContentReplacement(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
                }
            }
        }

        /// <summary>
        /// Refreshes DataCenter from the engine. The VGA reply replaces VGA_Engine only when it is
        /// longer than one byte; otherwise the previous struct stays. The MB reply is UTF-8 JSON
        /// deserialized into SM_CC_Engine_Set.
        /// </summary>
        internal void SyncProfileData()
        {
            byte[] GetDate;
            if (DataCenter.SupportVGA)
            {
                GetDate = GetDate = C_Client.SendData(9999, new byte[] { 5, 3, 1, 8, 2, 0, 0, 1 });
                if (GetDate.Length > 1)
                {
                    DataCenter.VGA_Engine = C_TransferStructData.BytesToStructData<Struct_VGA_Engine>(GetDate);
                }
                // Builds absolute clocks from default plus stored offset; for example, Default
                // 1500 and Set 100 give 1600. Apply reverses this by subtracting Default.
                for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        //EngineInternal part is Int-OffSet data
                        DataCenter.DArray_CC_BD_GPU_Clock[i][j].SetValue = DataCenter.VGA_Engine.VGA_Info[i].Clock_Info[j].Default + DataCenter.VGA_Engine.VGA_Info[i].Clock_Info[j].Set;
                    }
                }
            }

            if(DataCenter.SupportMB)
            {
                GetDate = C_Client.SendData(9999, new byte[] { 5, 3, 1, 8, 1, 0, 0, 2 });
                if (GetDate.Length > 1)
                {
                    DataCenter.SM_CC_Engine_Set = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(GetDate));
                }

                if (DataCenter.SM_CC_Engine_Set != null)//取得寫入主機板的OC_KEY
                {
                    // A saved ratio of 0 falls back to the live engine's default ratio from
                    // SM_CC_Engine.
                    DataCenter.CC_CurRatio = DataCenter.SM_CC_Engine_Set.FrequencyItem[1].CurValue;
                    if (DataCenter.CC_CurRatio == 0)
                    {
                        DataCenter.CC_CurRatio = DataCenter.SM_CC_Engine.FrequencyItem[1].DefValue;
                    }
                    DataCenter.CC_CurBaseClock = DataCenter.SM_CC_Engine_Set.FrequencyItem[2].CurValue;

                    // Slot 0 of CC_SelectCore takes the value of the active profile's slot.
                    DataCenter.CC_SelectCore[0] = DataCenter.CC_SelectCore[DataCenter.ProfileIndex];

                    // Each voltage entry takes the saved CurIndex of the VoltageItem its
                    // TargetArrayIndex points to.
                    for (int i = 0; i < DataCenter.AList_CC_BD_Voltage[0].Count; i++)
                    {
                        GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][i].TargetArrayIndex;
                        DataCenter.AList_CC_BD_Voltage[0][i].CurIndex = DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex;
                    }

                    if (DataCenter.CC_FastBoot_Index > -1)
                    {
                        DataCenter.List_CC_BindingData[DataCenter.CC_FastBoot_Index].TargetData = DataCenter.CC_FastBoot_Status;
                        // The switch may not exist yet (Loaded calls this before GenerateUIData),
                        // so only the binding data is updated in that case.
                        if (DataCenter.List_CC_BindingData[DataCenter.CC_FastBoot_Index].TargetUserControl != null)
                        {
                            (DataCenter.List_CC_BindingData[DataCenter.CC_FastBoot_Index].TargetUserControl as UC_CC_Switch).SwitchStatus = DataCenter.CC_FastBoot_Status;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies live readings from SM_CC_Engine into binding-entry strings, then forwards the
        /// refresh to the active detail control. It does nothing while SM_CC_Engine is null or the
        /// current feature is Main.
        /// </summary>
        internal void ThreadUpdateUI()
        {
            if (DataCenter.SM_CC_Engine != null)//取得主機板的OC_KEY
            {
                if (DataCenter._CC_CurFeatures != EnumFeatures.Main)
                {
                    if (DataCenter.List_CC_BindingData != null)
                    {
                        for (int i = 0; i < DataCenter.List_CC_BindingData.Count; i++)
                        {
                            switch (DataCenter.List_CC_BindingData[i].TargetFeatures)
                            {
                                case EnumFeatures.MB_Temperature:
                                case EnumFeatures.Game_Boost:

                                case EnumFeatures.DRAM_Information:
                                case EnumFeatures.DRAM_Timings:

                                case EnumFeatures.IGP_Ratio:
                                    // These features have no value to refresh here and are
                                    // skipped.
                                    continue;
                                case EnumFeatures.FAN_Control:
                                case EnumFeatures.FAN:
                                case EnumFeatures.FAN_W_FLOW:
                                    continue;
                                case EnumFeatures.GroupVoltage:
                                    ///Update CurVoltage.
                                    if (DataCenter.AList_CC_BD_Voltage != null && DataCenter.AList_CC_BD_Voltage[0] != null)
                                    {
                                        for (int j = 0; j < DataCenter.AList_CC_BD_Voltage[0].Count; j++)
                                        {
                                            // A reading of zero or below leaves the previous
                                            // voltage string in place. Positive values get four
                                            // decimals, so 1.2 shows as "1.2000".
                                            if (DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][j].TargetArrayIndex].CurVol > 0)
                                            {
                                                DataCenter.AList_CC_BD_Voltage[0][j].CurVoltage = DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][j].TargetArrayIndex].CurVol.ToString("0.0000", DataCenter.TheCulture);
                                            }
                                        }
                                    }
                                    break;
                                case EnumFeatures.Voltage:
                                    ///Update CurVoltage.
                                    if (DataCenter.AList_CC_BD_Voltage != null && DataCenter.AList_CC_BD_Voltage[0] != null)
                                    {
                                        // Here TargetArrayIndex indexes the voltage binding list,
                                        // and that list entry's own TargetArrayIndex then indexes
                                        // VoltageItem.
                                        GetTArrayIndex = DataCenter.List_CC_BindingData[i].TargetArrayIndex;
                                        if (DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][GetTArrayIndex].TargetArrayIndex].CurVol > 0)
                                        {
                                            DataCenter.AList_CC_BD_Voltage[0][GetTArrayIndex].CurVoltage = DataCenter.SM_CC_Engine.VoltageItem[DataCenter.AList_CC_BD_Voltage[0][GetTArrayIndex].TargetArrayIndex].CurVol.ToString("0.0000", DataCenter.TheCulture);
                                        }
                                    }
                                    break;
                                case EnumFeatures.CPU_Frequency:
                                    // "{0:0}" rounds to a whole number with no decimals.
                                    DataCenter.List_CC_BindingData[i].CurValue = string.Format(DataCenter.TheCulture, "{0:0}", DataCenter.SM_CC_Engine.CurFreqency);
                                    break;
                                case EnumFeatures.CPU_Temperature:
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
                                    // The fan's TargetArrayIndex selects its slot in CurFanSpeed;
                                    // the value is padded with a space on each side.
                                    DataCenter.List_CC_BindingData[i].CurValue = string.Format(DataCenter.TheCulture, " {0:0} ", DataCenter.SM_CC_Engine.CurFanSpeed[DataCenter.List_CC_BindingData[i].TargetArrayIndex]);
                                    break;
                                case EnumFeatures.FAN_SYS:
                                case EnumFeatures.FAN_EXT:
                                    DataCenter.List_CC_BindingData[i].CurValue = string.Format(DataCenter.TheCulture, " {0:0} ", DataCenter.SM_CC_Engine.CurFanSpeed[DataCenter.List_CC_BindingData[i].TargetArrayIndex]);
                                    break;
                                case EnumFeatures.FAN_Chipset:
                                case EnumFeatures.FAN_MOS:
                                    DataCenter.List_CC_BindingData[i].CurValue = string.Format(DataCenter.TheCulture, " {0:0} ", DataCenter.SM_CC_Engine.CurFanSpeed[DataCenter.List_CC_BindingData[i].TargetArrayIndex]);
                                    break;
                                case EnumFeatures.VGA_Temperature:
                                    if (DataCenter.VGA_Engine.VGA_Info != null)
                                    {
                                        // Only adapter 0 is read, whatever the entry's
                                        // TargetArrayIndex. Fahrenheit is C*9/5+32 rounded by
                                        // Convert.ToInt32; for example, 65 gives 149.
                                        GetTempC = DataCenter.VGA_Engine.VGA_Info[0].Temperature_C;
                                        DataCenter.List_CC_BindingData[i].CurValue = GetTempC.ToString(DataCenter.TheCulture);
                                        DataCenter.List_CC_BindingData[i].CurValue2 = (Convert.ToInt32((GetTempC * 9 / 5d) + 32)).ToString(DataCenter.TheCulture);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // After the shared values are updated, the open detail control refreshes its
                    // own view.
                    if (DataCenter._CC_CurFeatures == EnumFeatures.CPU_Frequency)
                    {
                        if (DataCenter._CC_CPU_Frequency != null)
                        {
                            DataCenter._CC_CPU_Frequency.ThreadUpdateUI();
                        }
                    }
                    else if (DataCenter._CC_CurFeatures == EnumFeatures.FAN_Control)
                    {
                        if (DataCenter._CC_FanControl != null)
                        {
                            DataCenter._CC_FanControl.ThreadUpdateUI();
                        }
                    }
                }
            }
        }

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Moves the Border_Caret overlay to the text box caret. An infinite X or Y means there is
        /// no usable caret rectangle, so the overlay is left as it is.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if (!(double.IsInfinity(Rect_Caret.X) || double.IsInfinity(Rect_Caret.Y)))
            {
                if (GetTextBoxFocus)
                {
                    if (Border_Caret.Visibility != Visibility.Visible)
                    {
                        Border_Caret.Visibility = Visibility.Visible;
                    }
                }
                // The position is taken relative to Canvas_PopContent of
                // DataCenter._Profile_Setting, the space the overlay margin is measured in.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._Profile_Setting.Canvas_PopContent);
                // Shortening by 8 and offsetting by 4 centres the overlay; a 30-high caret gives a
                // 22-high border starting 4 below the caret top.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // Hiding here pairs with the focus check in ChangeCaretPos, so the overlay does not
            // reappear until focus returns.
            Border_Caret.Visibility = Visibility.Hidden;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // "DC_Close" is sent only while the shared timer exists and is not stopped; the timer
            // thread itself is not stopped here.
            if (DataCenter.Thread_Timer != null)
            {
                if (DataCenter.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
                {
                    byte[] A = System.Text.Encoding.UTF8.GetBytes("DC_Close");
                    Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + A.Length);
                    Array.Copy(A, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, A.Length);
                    C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                }
            }
        }

        /// <summary>
        /// The first argument receives the list container (Canvas_PopMain) and the second the
        /// detail container. Both slide left by the width of Canvas_PopContent over half a second,
        /// so the list leaves as the detail arrives. New transforms each run mean the slide starts
        /// from X 0 every time.
        /// </summary>
        private void BeginAnimateContentReplacement(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            TranslateTransform transform = new TranslateTransform();
            TranslateTransform transform2 = new TranslateTransform();
            _uc_profile_setting.RenderTransform = transform2;
            _pop_content.RenderTransform = transform;

            transform2.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(0, -DataCenter.User_Scenario.Canvas_PopContent.ActualWidth));
            transform.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(0, -DataCenter.User_Scenario.Canvas_PopContent.ActualWidth));
        }

        /// <summary>
        /// BackEase with amplitude 0.1 in ease-out overshoots the target slightly before settling.
        /// The optional Completed handler is attached before Freeze, because a frozen timeline
        /// cannot be changed.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            var easing = new BackEase { Amplitude = 0.1, EasingMode = EasingMode.EaseOut };
            var duration = new Duration(TimeSpan.FromSeconds(0.5));
            var animation = new DoubleAnimation(from, to, duration) { EasingFunction = easing };
            if (whenDone != null)
                animation.Completed += whenDone;
            animation.Freeze();
            return animation;
        }

        /// <summary>
        /// Only rewrites in-memory values from engine defaults; nothing is sent to an engine until
        /// Apply runs.
        /// </summary>
        private void Button_Default_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.SupportVGA)
            {
                for (int i = 0; i < DataCenter.GPU_TotalCounts; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        // Every adapter is reset to its own defaults, covering four clock
                        // entries per adapter.
                        DataCenter.DArray_CC_BD_GPU_Clock[i][j].SetStrValue = DataCenter.DArray_CC_BD_GPU_Clock[i][j].Default.ToString(DataCenter.TheCulture);
                    }
                }
            }

            if (DataCenter.SupportMB)
            {
                // MB and DRAM voltages are reset only when their list has fewer than 3 entries,
                // the same rule that decides whether the buttons are visible. Each entry's
                // CurIndex becomes the live engine's DefIndex.
                if (DataCenter.List_CC_VolID_MB.Count < 3)
                {
                    for (int i = 0; i < DataCenter.List_CC_VolID_MB.Count; i++)
                    {
                        GetIndex = DataCenter.List_CC_VolID_MB[i];
                        GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][GetIndex].TargetArrayIndex;
                        DataCenter.AList_CC_BD_Voltage[0][GetIndex].CurIndex = DataCenter.SM_CC_Engine.VoltageItem[GetArrayIndex].DefIndex;
                    }
                }
                if (DataCenter.List_CC_VolID_DRAM.Count < 3)
                {
                    for (int i = 0; i < DataCenter.List_CC_VolID_DRAM.Count; i++)
                    {
                        GetIndex = DataCenter.List_CC_VolID_DRAM[i];
                        GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][GetIndex].TargetArrayIndex;
                        DataCenter.AList_CC_BD_Voltage[0][GetIndex].CurIndex = DataCenter.SM_CC_Engine.VoltageItem[GetArrayIndex].DefIndex;
                    }
                }
                // The IGP voltage is handled only when its index is above 0, so an index of 0 is
                // never reset here.
                if (DataCenter.CC_VolID_IGP > 0)
                {
                    GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].TargetArrayIndex;
                    DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].CurIndex = DataCenter.SM_CC_Engine.VoltageItem[GetArrayIndex].DefIndex;
                }
                if (DataCenter.CC_HasIGPClock)
                {
                    if (DataCenter.CC_IGP_Ratio_Index > 0)
                    {
                        // The ratio default is written into the set struct that Apply_IGPRatio
                        // sends and Apply compares, and into the displayed string.
                        DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue = DataCenter.SM_CC_Engine.FrequencyItem[3].DefValue;
                        DataCenter.List_CC_BindingData[DataCenter.CC_IGP_Ratio_Index].CurValue = DataCenter.SM_CC_Engine.FrequencyItem[3].DefValue.ToString("0", DataCenter.TheCulture);
                    }
                }
                if (DataCenter.CC_FastBoot_Index > -1)
                {
                    // The binding value and the switch are both cleared so the UI matches the
                    // state Apply will compare against.
                    DataCenter.List_CC_BindingData[DataCenter.CC_FastBoot_Index].TargetData = false;
                    (DataCenter.List_CC_BindingData[DataCenter.CC_FastBoot_Index].TargetUserControl as UC_CC_Switch).SwitchStatus = false;
                }
            }
        }

        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // When overclock status is off, SyncModeButton runs before anything is applied.
            if (DataCenter.OCStatus == false)
            {
                DataCenter.User_Scenario.SyncModeButton();
            }
            if (!DataCenter.PlatformInfo.CPUInfo.IsIntel)
            {
                if (DataCenter.SupportMB)
                {
                    //初始尚未讀取過C9的PState時,要先讀取一次才能確保輸入的數值是正確的
                    Thread_Timer = new Thread(new ThreadStart(Process_Timer2));
                    Thread_Timer.Start();
                }
                else
                {
                    Apply();
                }
            }
            else
            {
                Apply();
            }
        }

        private void Process_Timer2()
        {
            // Blocks this worker until _AutoWati is signalled, then queues Apply on the UI thread,
            // because Apply updates controls and shows the reboot message.
            DataCenter.User_Scenario._AutoWati.WaitOne();
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Apply();
            }));
        }

        /// <summary>
        /// Sends "SetVoltage;{VoltageItem index};{CurIndex}" for each MB voltage ID, for example
        /// "SetVoltage;5;12". Apply calls it only while OCStatus is false; otherwise MB voltage is
        /// queued as a reboot feature.
        /// </summary>
        internal void Apply_ProfileVoltage()
        {
            byte[] Getdate = null;
            for (int i = 0; i < DataCenter.List_CC_VolID_MB.Count; i++)
            {
                #region Apply VID_MB
                GetIndex = DataCenter.List_CC_VolID_MB[i];
                GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][GetIndex].TargetArrayIndex;

                Getdate = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetVoltage;{0};{1}", GetArrayIndex, DataCenter.AList_CC_BD_Voltage[0][GetIndex].CurIndex));
                Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + Getdate.Length);
                Array.Copy(Getdate, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, Getdate.Length);
                C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex = DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex;
                #endregion
            }
        }

        /// <summary>
        /// Commits the edited switch value into CC_FastBoot_Status and sends "FastBoot;1" when
        /// enabled or "FastBoot;2" when disabled. Apply in this file only queues the reboot feature
        /// and does not call this method.
        /// </summary>
        internal void Apply_FastBoot()
        {
            byte[] Getdate = null;
            if (DataCenter.SupportMB)
            {
                if (DataCenter.CC_FastBoot_Index > -1)
                {
                    DataCenter.CC_FastBoot_Status = System.Convert.ToBoolean(DataCenter.List_CC_BindingData[DataCenter.CC_FastBoot_Index].TargetData);
                    if (DataCenter.CC_FastBoot_Status)
                    {
                        Getdate = Encoding.UTF8.GetBytes("FastBoot;1");//send a string value to dragon engine.(set/push value to hid)
                    }
                    else
                    {
                        Getdate = Encoding.UTF8.GetBytes("FastBoot;2");//send a string value to dragon engine.(set/push value to hid)
                    }
                    Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + Getdate.Length);
                    Array.Copy(Getdate, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, Getdate.Length);
                    C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                }
            }
        }

        /// <summary>
        /// Sends the ratio held in SM_CC_Engine_Set.FrequencyItem[3], the value that Default and
        /// the IGP editor change.
        /// </summary>
        internal void Apply_IGPRatio()
        {
            byte[] Getdate = null;
            ///Set IGPRatio
            if (DataCenter.CC_HasIGPClock)
            {
                Getdate = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetIGPRatio;{0}", DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue));
                Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + Getdate.Length);
                Array.Copy(Getdate, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, Getdate.Length);
                C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
            }
        }

        /// <summary>
        /// Sends GPU clock offsets and DRAM/IGP voltages, applies or defers MB voltages, and queues
        /// reboot features for changed fast boot and IGP ratio. The reboot list is not cleared
        /// here, so features queued earlier also trigger the message.
        /// </summary>
        internal void Apply()
        {
            byte[] Getdate = null;
            if (DataCenter.SupportVGA)
            {
                int GetCoreValue = 0, GetMemValue = 0;
                for (int i = 0; i < DataCenter.VGA_Engine.AdapterCounts; i++)
                {
                    // Offsets are absolute value minus default, undoing SyncProfileData: SetValue
                    // 1600 with Default 1500 sends 100.
                    GetCoreValue = DataCenter.DArray_CC_BD_GPU_Clock[i][0].SetValue - DataCenter.DArray_CC_BD_GPU_Clock[i][0].Default; ;
                    GetMemValue = DataCenter.DArray_CC_BD_GPU_Clock[i][1].SetValue - DataCenter.DArray_CC_BD_GPU_Clock[i][1].Default;

                    // The 18-byte command keeps its first 9 bytes from the shared buffer. Byte 9
                    // is the adapter index, bytes 10–13 the core offset and bytes 14–17 the memory
                    // offset, in BitConverter's machine byte order.
                    Array.Resize(ref DataCenter.CMD_VGA_Engine_Transfer, 18);
                    DataCenter.CMD_VGA_Engine_Transfer[9] = Convert.ToByte(i);
                    Array.Copy(BitConverter.GetBytes(GetCoreValue), 0, DataCenter.CMD_VGA_Engine_Transfer, 10, 4);
                    Array.Copy(BitConverter.GetBytes(GetMemValue), 0, DataCenter.CMD_VGA_Engine_Transfer, 14, 4);
                    Getdate = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_Transfer);
                }
                // VGA state is read back after sending so VGA_Engine reflects the new settings; a
                // one-byte or empty reply keeps the old struct.
                Getdate = C_Client.SendData(9999, new byte[] { 5, 3, 1, 8, 2, 0, 0, 1 });
                if (Getdate.Length > 1)
                {
                    DataCenter.VGA_Engine = C_TransferStructData.BytesToStructData<Struct_VGA_Engine>(Getdate);
                }
            }

            if (DataCenter.SupportMB)
            {
                if (DataCenter.CC_FastBoot_Index > -1)
                {
                    // Fast boot is queued for reboot only when the edited value differs from the
                    // committed status; the Contains check keeps each feature in the list once.
                    if (DataCenter.CC_FastBoot_Status != System.Convert.ToBoolean(DataCenter.List_CC_BindingData[DataCenter.CC_FastBoot_Index].TargetData) && !DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.PELRAVEL_Fast_Boot))
                    {
                        DataCenter.List_CC_Reboot_Features.Add(EnumFeatures.PELRAVEL_Fast_Boot);
                    }
                }

                #region ApplyVoltage
                if (DataCenter.List_CC_VolID_MB.Count < 3)
                {
                    // With overclocking active, MB voltages are not sent now; the current feature
                    // is set to Prfile_Voltage and a reboot is queued instead.
                    if (DataCenter.OCStatus)
                    {
                        DataCenter._CC_CurFeatures = EnumFeatures.Prfile_Voltage;
                        if (!DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.Prfile_Voltage))
                        {
                            DataCenter.List_CC_Reboot_Features.Add(EnumFeatures.Prfile_Voltage);
                        }
                    }
                    else
                    {
                        Apply_ProfileVoltage();
                    }
                }
                if (DataCenter.List_CC_VolID_DRAM.Count < 3)
                {
                    // DRAM voltages are sent immediately with the same "SetVoltage;index;CurIndex"
                    // text as MB voltages.
                    for (int i = 0; i < DataCenter.List_CC_VolID_DRAM.Count; i++)
                    {
                        #region Apply VID_DRAM
                        GetIndex = DataCenter.List_CC_VolID_DRAM[i];
                        GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][GetIndex].TargetArrayIndex;

                        Getdate = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetVoltage;{0};{1}", GetArrayIndex, DataCenter.AList_CC_BD_Voltage[0][GetIndex].CurIndex));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + Getdate.Length);
                        Array.Copy(Getdate, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, Getdate.Length);
                        Getdate = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex = DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex;
                        #endregion
                    }
                }
                if (DataCenter.CC_VolID_IGP > 0)
                {
                    #region Apply VID_IGP
                    GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].TargetArrayIndex;

                    Getdate = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetVoltage;{0};{1}", GetArrayIndex, DataCenter.AList_CC_BD_Voltage[0][DataCenter.CC_VolID_IGP].CurIndex));
                    Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + Getdate.Length);
                    Array.Copy(Getdate, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, Getdate.Length);
                    Getdate = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                    DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex = DataCenter.SM_CC_Engine_Set.VoltageItem[GetArrayIndex].CurIndex;
                    #endregion
                }
                #endregion
            }

            if (DataCenter.CC_HasIGPClock)
            {
                // The IGP ratio needs a reboot when the set value differs from the live engine's
                // current value.
                if (DataCenter.SM_CC_Engine_Set.FrequencyItem[3].CurValue != DataCenter.SM_CC_Engine.FrequencyItem[3].CurValue && !DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.IGP_Ratio))
                {
                    DataCenter.List_CC_Reboot_Features.Add(EnumFeatures.IGP_Ratio);
                }
            }

            // Any queued feature, including one from an earlier Apply, raises the flag and shows
            // the reboot message.
            if (DataCenter.List_CC_Reboot_Features.Count > 0)
            {
                IsNeedReboot = true;
                DataCenter.User_Scenario.ShowRebootMsg();
            }
        }



        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Focusing the Default button takes focus from any text box. If TextBox_LostFocus
            // handles that event, it hides the caret overlay, whose margin does not follow
            // scrolling.
            if (Button_CC_Main_Default.Visibility == Visibility.Visible)
            {
                Button_CC_Main_Default.Focus();
            }
        }
    }
}
