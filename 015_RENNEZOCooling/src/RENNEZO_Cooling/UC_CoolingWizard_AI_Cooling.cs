/*
 * Runs a WPF panel that reports, configures and switches the syncing of system fans with the GPU.
 * MainEntry runs PreLoading on a worker thread, which fills DataCenter with the cooling engine's
 * fan data and the VGA engine's adapter data, then turns those results into the feature mask it
 * returns. On load the saved profile list is parsed, the radio buttons and switch are set from it,
 * and a timer thread kept in DataCenter is started; unload aborts that thread. Mode changes,
 * Apply, ApplyAndSave and SetAICooling all build commands the same way: a UTF-8 payload is copied
 * after a fixed-size prefix in a shared DataCenter byte array and sent through C_Client.SendData.
 * Monitor and the registry watcher callback update the switch on the dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Windows.Media.Effects;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using System.Windows.Annotations;
using System.Windows.Controls.Primitives;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// UC_CoolingWizard_AI_Cooling.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CoolingWizard_AI_Cooling : System.Windows.Controls.UserControl
    {
        System.Boolean bLoaded = false;
        /// <summary>
        /// Reply buffer reused by PreLoading on its worker thread and by the mode-change handler on
        /// the UI thread.
        /// </summary>
        Byte[] ByteBuffer;
        Byte[] JSON_Bytes;
        System.Threading.Thread Thread_Timer;
        /// <summary>
        /// Filled by InitPanelInfo and then stored in Tag.
        /// </summary>
        public CS_CommonAPI.CoolingWizard_PanelInfo _PanelInfo;

        /// <summary>
        /// Three-point curve paired index by index with Array_CPUDuty: ApplyAndSave copies both
        /// into the current profile's _CPU_Level_T and _CPU_Level_D in Manual mode, so entry 0
        /// pairs 85 with 25.
        /// </summary>
        public int[] Array_CPUTemp = new int[3] {85, 95, 100};
        public int[] Array_CPUDuty = new int[3] {25, 35, 50};
        /// <summary>
        /// Same pairing for the GPU curve: ApplyAndSave copies these into _GPU_Level_T and
        /// _GPU_Level_D, so entry 1 pairs 70 with 50.
        /// </summary>
        public int[] Array_GPUTemp = new int[3] {60, 70, 75};
        public int[] Array_GPUDuty = new int[3] {30, 50, 65};
        /// <summary>
        /// MainEntry writes a 1 into slots 0, 1, 2 … in the order SYS-named fans are found, up to
        /// 10, so a slot reflects a count of fans found, not the position of a fan in the engine
        /// data.
        /// </summary>
        public int[] SysFanCheck = new int[10];
        /// <summary>
        /// Starts all true; MainEntry overwrites it from SysFanCheck only when both engines report
        /// support. ApplyManual sends the indices of true entries, Monitor uses them in Manual mode
        /// to pick fans, and ApplyAndSave stores them as 1 or 0.
        /// </summary>
        public bool[] SysFanGroup = new bool[10]
        {
            true, true, true, true, true, true, true, true, true, true
        };
        /// <summary>
        /// Returned by MainEntry: kept at this initial value only when every support check passes,
        /// otherwise cleared to zero.
        /// </summary>
        private int InitFeatures = 0b_11_1000_0101;

        /// <summary>
        /// Maps group slot i to the fan ID that Monitor compares against CurFanID: slot 0 to 4 up
        /// to slot 7 to 11. Slots 8 and 9 hold 0, and Monitor only collects IDs 4 to 11, so those
        /// slots never match a fan.
        /// </summary>
        public int[] Array_FanID_Group = new int[10]{
            4, 5, 6, 7 ,8, 9, 10, 11, 0, 0
        };
        /// <summary>
        /// InitializeComponent has to run before InitPanelInfo because the panel size is read from
        /// Canvas_Main; EnableEventWatcher is then registered as the watcher's callback.
        /// </summary>
        public UC_CoolingWizard_AI_Cooling()
        {
            InitializeComponent();
            InitPanelInfo();
            C_WatcherHandler.StartWatcher(new C_WatcherHandler.Delegate_EventWatcher(EnableEventWatcher));
        }

        /// <summary>
        /// The support flag is true only when the registry Version value under the Cooling Wizard
        /// component is non-blank; the filled panel info is published through Tag.
        /// </summary>
        public void InitPanelInfo()
        {
            DataCenter.bCoolingWizard = !String.IsNullOrWhiteSpace(CS_CommonAPI.C_Registry.GetKeyValue("Component\\Cooling Wizard", "Version"));
            _PanelInfo.Component = DataCenter.ComponentName;
            _PanelInfo.dblWidth = Canvas_Main.Width;
            _PanelInfo.dblHeight = Canvas_Main.Height;
            _PanelInfo.IsSupport = DataCenter.bCoolingWizard;
            Tag = _PanelInfo;
        }

        /// <summary>
        /// Compared with the engine's FanType entries in MainEntry; only the SYS and EXT values
        /// select fans there.
        /// </summary>
        enum Fan_Type : Int32
        {
            m_CPU_Type = 0x01,
            m_SYS_Type = 0x02,
            m_EXT_Type = 0x03,
            m_CHIPSET_Type = 0x04,
        }
        /// <summary>
        /// Blocks the caller until PreLoading finishes so that the support flags it sets in
        /// DataCenter are final before the mask is computed.
        /// </summary>
        public int MainEntry()
        {
            DataCenter.IsRunning = true;
            DataCenter._CC_Data = new CC_Data();

            Thread pre_load = new Thread(new ThreadStart(PreLoading));
            pre_load.Start();
            DataCenter.Print("AI_Cooling PreLoading start  >> " + DateTime.Now.Ticks.ToString());

            // Polls the worker's state every 100 ms rather than continuing, because everything
            // below reads what PreLoading wrote.
            while (pre_load.ThreadState != System.Threading.ThreadState.Stopped)
            {
                System.Threading.Thread.Sleep(100);
            }

            if (DataCenter.SupportMB == false || DataCenter.SupportVGA == false)
            {
                // For GetData, MB Engine not Supported Fan Control or VGA Engine not Supported Adapter.
                InitFeatures = 0b_0000_0000_0000;
            }
            else
            {
                // Scans 15 fan slots; a fan counts only when its type is SYS or EXT and its
                // decoded name contains "SYS". For example, if slots 2 and 5 qualify,
                // SysFanCheck[0] and [1] become 1 and SysFanGroup ends as two trues followed by
                // eight falses.
                int[] FanTypeArr = new int[15];
                int iSYSFanCounts = 0;
                for (int i = 0; i < 15; i++)
                {
                    FanTypeArr[i] = DataCenter.SM_CC_Engine.FanType[i];
                    if (FanTypeArr[i] == (int)Fan_Type.m_SYS_Type || FanTypeArr[i] == (int)Fan_Type.m_EXT_Type)
                    {
                        string sFanName;
                        // The name is decoded with the system default encoding over exactly
                        // FanNameLenth bytes of byFan_Name.
                        sFanName = System.Text.Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                        if (sFanName.Contains("SYS") && iSYSFanCounts < 10)
                        {
                            SysFanCheck[iSYSFanCounts] = 1;
                            iSYSFanCounts++;
                        }
                    }
                }

                // Slots left at 0 become false, replacing the all-true default, so unfound fans
                // are excluded from group selection.
                for (int i = 0; i < 10; i++)
                {
                    SysFanGroup[i] = (SysFanCheck[i] > 0);
                }



                if (DataCenter.SupportVGA)
                {
                    // The platform parse is the primary source; only when it throws does the
                    // registry fallback below decide the flag.
                    try
                    {
                        //獲取GPU Sync Fan Prouct Support
                        DataCenter.SupportGPUSyncFan = new CS_CommonAPI.EX_Support(DataCenter.PlatformInfo).ParseIsSupport(DataCenter.ComponentName);
                        DataCenter.Print("SupportGPUSyncFan : " + DataCenter.SupportGPUSyncFan.ToString());
                    }
                    catch (Exception) 
                    {
                        // Fallback: walks the VGA indices and stops at the first
                        // IsSupportSyncFAN_i equal to 1. Then the MB IsSupportGPUSync value must
                        // be 1, or, when that is 0 or less, the engine's IsSupportAICooling value.
                        // Example: Counts 2, index 0 gives 0, index 1 gives 1, MB value 0, engine
                        // value 1, so the flag ends true.
                        if (CS_CommonAPI.C_Registry.IsKeyExist("HWInfo\\VGA"))
                        { 
                            int VGACounts = CS_CommonAPI.C_Registry.GetKeyIntValue("HWInfo\\VGA", "Counts");
                            if (VGACounts > 0)
                            {
                                for (int i = 0; i < VGACounts; i++)
                                {
                                    DataCenter.SupportGPUSyncFan = CS_CommonAPI.C_Registry.GetKeyIntValue("HWInfo\\VGA", string.Format("IsSupportSyncFAN_{0}", i)) == 1 ? true : false;
                                    if (DataCenter.SupportGPUSyncFan)
                                        break;
                                }
                                if (DataCenter.SupportGPUSyncFan) //If Support GPUSyncFan && Gfx exist, then check feature support by MB/Component/Engine/IsSupportAICooling
                                {
                                    int iGpuSync = CS_CommonAPI.C_Registry.GetKeyIntValue(@"MB\", "IsSupportGPUSync");
                                    if (iGpuSync <= 0)
                                    {                                       
                                        iGpuSync = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Engine\", "IsSupportAICooling");
                                    }
                                    DataCenter.SupportGPUSyncFan = iGpuSync == 1; //By MB/Component/Engine/IsSupportAICooling
                                }

                            }
                        }
                    }                    
                }

                DataCenter.Print("SupportVGA : " + DataCenter.SupportVGA.ToString());
                DataCenter.Print("SupportGPUSyncFan : " + DataCenter.SupportGPUSyncFan.ToString());

                // MB Supported, but VGA not Supported GPU Sync Fan
                if (DataCenter.SupportVGA == false || DataCenter.SupportGPUSyncFan == false)
                {
                    // Without GPU sync the feature mask becomes zero, and an existing GPU Sync Fan
                    // setting key is removed through the component command.
                    InitFeatures = 0b_0000_0000_0000;

                    //Clear CoolingWizard_AI_Cooling Reg.

                    if (CS_CommonAPI.C_Registry.IsKeyExist(@"Setting\GPU Sync Fan"))
                    {
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Delete_AI_Cooling_Reg);
                    }
                }
            }

            DataCenter.Print("InitFeatures : " + InitFeatures.ToString());
            DataCenter.Print("AI_Cooling - 完成 >> " + DateTime.Now.Ticks.ToString());

            return InitFeatures;
        }

        /// <summary>
        /// Runs on MainEntry's worker thread. Polls the cooling engine until it reports a positive
        /// MBSupport or the attempts run out, then asks the VGA engine once for adapter data and
        /// sets SupportVGA and GPU_TotalCounts.
        /// </summary>
        private void PreLoading()
        {
            int iTimes = 0;
            Boolean Loading = true;
            while (Loading)
            {
                ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                DataCenter.Print("ByteBuffer.Length : " + (ByteBuffer == null ? 0 : ByteBuffer.Length).ToString());
                // A reply is only parsed when it is longer than one byte; null or single-byte
                // replies just count as a failed attempt.
                if (ByteBuffer != null && ByteBuffer.Length > 1)
                {
                    DataCenter.SM_CC_Engine = CS_CommonAPI.EX_JSON.JSONDeSerializer<CS_CommonAPI.Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer, 0, ByteBuffer.Length));
                    if (DataCenter.SM_CC_Engine == null)
                    {
                        // A failed deserialization is replaced with an empty struct so the
                        // MBSupport read below has an object to read.
                        DataCenter.SM_CC_Engine = new CS_CommonAPI.Struct_CC_Engine();
                    }
                    else
                    {
                        if (DataCenter.SM_CC_Engine != null)
                        {
                            // Records the first fan position whose current ID is at or above
                            // System_Fan1; if none qualifies isysfanindex keeps its previous
                            // value.
                            for (int iCount = 0; iCount < DataCenter.SM_CC_Engine.FanCounts; iCount++)
                            {
                                if (((int)DataCenter.SM_CC_Engine.CurFanID[iCount]) >= (int)CS_CommonAPI.Enum_Fan_Name.System_Fan1)
                                {
                                    DataCenter.isysfanindex = iCount;
                                    break;
                                }
                            }
                        }
                    }

                    DataCenter.Print("MBSupport : " + DataCenter.SM_CC_Engine.MBSupport.ToString());
                    // MBSupport 2 marks the engine data ready without setting SupportMB, so
                    // MainEntry still treats the board as unsupported; any other positive value
                    // sets both.
                    if (DataCenter.SM_CC_Engine.MBSupport == 2)
                    {
                        DataCenter.SM_CC_Engine_Ready = true;
                        Loading = false;
                    }
                    else if (DataCenter.SM_CC_Engine.MBSupport > 0)
                    {
                        DataCenter.SupportMB = true;
                        DataCenter.SM_CC_Engine_Ready = true;
                        Loading = false;
                    }
                }

                // Each pass sleeps 200 ms, including the successful one, and the loop ends once
                // iTimes exceeds 10, so at most 11 requests over roughly 2.2 seconds.
                iTimes++;

                System.Threading.Thread.Sleep(200);
                if (iTimes > 10)
                {
                    Loading = false;
                    break;
                }
            }

            // Sent once whatever the cooling engine result was.
            ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
            if (ByteBuffer != null && ByteBuffer.Length > 1)
            {
                DataCenter.VGA_EngineV2 = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<CS_CommonAPI.Struct_VGA_EngineV2>>(Encoding.UTF8.GetString(ByteBuffer, 0, ByteBuffer.Length));
                // SupportVGA is recomputed only when the platform reports between 1 and 99
                // adapters, becoming true if any adapter's manufacturer differs from
                // Manufacturer_Null; outside that range it keeps its earlier value.
                if (DataCenter.PlatformInfo.Graphics_CardSettings.Count < 100 && (DataCenter.PlatformInfo.Graphics_CardSettings.Count != 0)) //Check if device has GPUs
                {
                    DataCenter.SupportVGA = false;
                    for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
                    {
                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != CS_CommonAPI.Enum_Manufacturer.Manufacturer_Null)
                        {
                            DataCenter.SupportVGA = true;
                            break;
                        }
                    }
                }

                DataCenter.GPU_TotalCounts = DataCenter.SupportVGA == true ? DataCenter.PlatformInfo.Graphics_CardSettings.Count : 0;
                DataCenter.Print("AdapterCounts : " + DataCenter.PlatformInfo.Graphics_CardSettings.Count.ToString());
            }
            else
            {
                // A null or single-byte reply from the VGA engine marks VGA as unsupported.
                DataCenter.Print("VGA Engine Get Data Fail.");
                DataCenter.SupportVGA = false;
            }
        }

        /// <summary>
        /// The profile list must be parsed before CurrentMode is read from it at iCurIndex, and
        /// UpdateUI must follow so the radio buttons reflect that mode; the unsaved alert is reset
        /// to 0 first.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter.bCoolingWizard = !String.IsNullOrWhiteSpace(CS_CommonAPI.C_Registry.GetKeyValue("Component\\Cooling Wizard", "Version"));
            DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");            
            C_Json.Parse_SycFANData();

            DataCenter.CurrentMode = C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._Mode;

            UpdateUI();

            DataCenter.IsRunning = true;
            Byte[] bytemessage = Encoding.UTF8.GetBytes("DC_Launch");
            // Array.Resize keeps the array's existing first 8 bytes and the payload goes after
            // them; "DC_Launch" is 9 bytes, so the command becomes 17 bytes long.
            Array.Resize<Byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + bytemessage.Length);
            Array.Copy(bytemessage, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, bytemessage.Length);
            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

            // Only starts a timer thread when none exists or the previous one has ended, so
            // repeated loads do not run two.
            if (DataCenter.Thread_Timer == null || DataCenter.Thread_Timer.IsAlive == false)
            {
                DataCenter.Thread_Timer = new System.Threading.Thread(new ThreadStart(CTimerUpdate.FunTimer));
                DataCenter.Thread_Timer.Start();
                Console.WriteLine("user FunTimer start >> " + DateTime.Now.Ticks.ToString());
            }
        }

        /// <summary>
        /// Clears IsRunning, aborts the timer thread and drops the reference so the next Loaded
        /// creates a fresh one.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            bLoaded = false;
            DataCenter.IsRunning = false;
            if (DataCenter.Thread_Timer != null && DataCenter.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
            {
                DataCenter.Thread_Timer.Abort();
                DataCenter.Thread_Timer = null;
                Console.WriteLine("user FunTimer stop >> " + DateTime.Now.Ticks.ToString());
            }
        }

        /// <summary>
        /// Wired to both Checked and Unchecked, so it also runs when a button loses its check; the
        /// mode always comes from whichever button is checked at that moment.
        /// </summary>
        private void RadioButton_FanMode_Checked(object sender, RoutedEventArgs e)
        {
            if (RadioButton_Performance.IsChecked == true)
            {
                DataCenter.CurrentMode = (int)CS_CommonAPI.Enum_SmartFAN_Mode.Performance;
            }
            else if (RadioButton_Silent.IsChecked == true)
            {
                DataCenter.CurrentMode = (int)CS_CommonAPI.Enum_SmartFAN_Mode.Silent;
            }
            else if (RadioButton_Customize.IsChecked == true)
            {
                DataCenter.CurrentMode = (int)CS_CommonAPI.Enum_SmartFAN_Mode.Manual;
            }

            // Falls back to "Performance" when CurrentMode matches none of the three modes.
            string sActionMode = "Performance";
            if (DataCenter.CurrentMode == (int)CS_CommonAPI.Enum_SmartFAN_Mode.Performance)
                sActionMode = "Performance";
            else if (DataCenter.CurrentMode == (int)CS_CommonAPI.Enum_SmartFAN_Mode.Silent)
                sActionMode = "Silent";
            else if (DataCenter.CurrentMode == (int)CS_CommonAPI.Enum_SmartFAN_Mode.Manual)
                sActionMode = "Manual";

            if (DataCenter._CW_Customize != null)
            {
                DataCenter._CW_Customize.SetFanMode();
            }

            // The unsaved alert carries 1 when CheckProfile(true) returns true, otherwise 0.
            DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", string.Format("{0};{1}", DataCenter.ComponentName, C_Json.CheckProfile(true)==true?1:0));

            // The action payload is FeatureName[0], an underscore and the mode text, for example
            // FeatureName[0] followed by "_Silent", placed after the 8-byte prefix.
            Byte[] bytemessage = Encoding.UTF8.GetBytes(String.Format("{0}_{1}", DataCenter.FeatureName[0], sActionMode));
            Array.Resize<Byte>(ref DataCenter.CMD_ActionData, 8 + bytemessage.Length);
            Array.Copy(bytemessage, 0, DataCenter.CMD_ActionData, 8, bytemessage.Length);

            ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
            // Only a single-byte reply of 0x01 is logged; any other reply is ignored without
            // retry.
            if (ByteBuffer != null && ByteBuffer.Length == 1)
            {
                if (ByteBuffer[0] == 0x01)
                {
                    DataCenter.Print("AI_Cooling SendData OK.");
                }
            }
        }

        private void Canvas_ChildContent_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Does nothing unless GPU sync control is on. The display is first reset to 0, so it stays
        /// 0 when no qualifying fan has a nonzero speed; speeds and slot positions are collected
        /// together for fans whose current ID is 4 to 11.
        /// </summary>
        public void Monitor()
        {
            if (DataCenter.ControlGPUSyncFan)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    uc_CW_Switch.UpdateFanSpeed(0);

                    List<int> iSysFanSpeed = new List<int>();
                    List<int> iSysFanIndex = new List<int>();
                    for (int i = 0; i < 15; i++)
                    {
                        switch (DataCenter.SM_CC_Engine.CurFanID[i])
                        {
                            //(From MB_Engine #define)
                            //#define SystemFan1 4
                            //#define SystemFan2 5
                            //#define SystemFan3 6
                            //#define SystemFan4 7
                            //#define SystemFan5 8
                            //#define SystemFan6 9
                            //#define SystemFan7 10
                            //#define SystemFan8 11
                            case 4:
                                iSysFanSpeed.Add((int)DataCenter.SM_CC_Engine.CurFanSpeed[i]);
                                iSysFanIndex.Add(i);
                                break;
                            case 5:
                                iSysFanSpeed.Add((int)DataCenter.SM_CC_Engine.CurFanSpeed[i]);
                                iSysFanIndex.Add(i);
                                break;
                            case 6:
                                iSysFanSpeed.Add((int)DataCenter.SM_CC_Engine.CurFanSpeed[i]);
                                iSysFanIndex.Add(i);
                                break;
                            case 7:
                                iSysFanSpeed.Add((int)DataCenter.SM_CC_Engine.CurFanSpeed[i]);
                                iSysFanIndex.Add(i);
                                break;
                            case 8:
                                iSysFanSpeed.Add((int)DataCenter.SM_CC_Engine.CurFanSpeed[i]);
                                iSysFanIndex.Add(i);
                                break;
                            case 9:
                                iSysFanSpeed.Add((int)DataCenter.SM_CC_Engine.CurFanSpeed[i]);
                                iSysFanIndex.Add(i);
                                break;
                            case 10:
                                iSysFanSpeed.Add((int)DataCenter.SM_CC_Engine.CurFanSpeed[i]);
                                iSysFanIndex.Add(i);
                                break;
                            case 11:
                                iSysFanSpeed.Add((int)DataCenter.SM_CC_Engine.CurFanSpeed[i]);
                                iSysFanIndex.Add(i);
                                break;
                            default:
                                break;
                        }
                    }
                    // In Manual mode every selected group overwrites the display with its first
                    // matching nonzero fan, so the last selected group wins. Example: groups 0 and
                    // 2 selected, ID 4 at 1200 and ID 6 at 900, the display ends at 900.
                    if (DataCenter.CurrentMode == (int)CS_CommonAPI.Enum_SmartFAN_Mode.Manual)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            if (DataCenter._CoolingWizard_AI_Cooling.SysFanGroup[i])
                            {

                                for (int j = 0; j < iSysFanIndex.Count; j++)
                                {
                                    if (Array_FanID_Group[i] == DataCenter.SM_CC_Engine.CurFanID[iSysFanIndex[j]])
                                    {
                                        if (iSysFanSpeed[j] > 0)
                                        {
                                        uc_CW_Switch.UpdateFanSpeed(iSysFanSpeed[j]);
                                        break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // In other modes the first collected fan with a nonzero speed is shown, in
                        // slot order.
                        for(int i = 0; i < iSysFanSpeed.Count;i++)
                        {
                            if (iSysFanSpeed[i] > 0)
                            {
                                DataCenter._CoolingWizard_AI_Cooling.uc_CW_Switch.UpdateFanSpeed(iSysFanSpeed[i]);
                                break;
                            }
                        }
                    }
                    // The customize panel is refreshed inside the same dispatcher call, after the
                    // switch has been updated.
                    if (DataCenter._CW_Customize != null)
                    {
                        DataCenter._CW_Customize.Monitor();
                    }

                }));
            }
        }
        /// <summary>
        /// Handlers are detached while the buttons are set so that restoring the saved mode does
        /// not send mode commands or alerts, then reattached.
        /// </summary>
        public void UpdateUI()
        {
            RadioButton_Performance.Checked -= RadioButton_FanMode_Checked;
            RadioButton_Silent.Checked -= RadioButton_FanMode_Checked;
            RadioButton_Customize.Checked -= RadioButton_FanMode_Checked;
            RadioButton_Performance.Unchecked -= RadioButton_FanMode_Checked;
            RadioButton_Silent.Unchecked -= RadioButton_FanMode_Checked;
            RadioButton_Customize.Unchecked -= RadioButton_FanMode_Checked;
            if (DataCenter.CurrentMode == (int)CS_CommonAPI.Enum_SmartFAN_Mode.Performance)
                RadioButton_Performance.IsChecked = true;
            if (DataCenter.CurrentMode == (int)CS_CommonAPI.Enum_SmartFAN_Mode.Silent)
                RadioButton_Silent.IsChecked = true;
            if (DataCenter.CurrentMode == (int)CS_CommonAPI.Enum_SmartFAN_Mode.Manual)
                RadioButton_Customize.IsChecked = true;

            // The switch is on when the current profile's _Enabled is above zero.
            uc_CW_Switch.CheckBox_Switch.IsChecked = C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._Enabled > 0;

            RadioButton_Performance.Checked += RadioButton_FanMode_Checked;
            RadioButton_Silent.Checked += RadioButton_FanMode_Checked;
            RadioButton_Customize.Checked += RadioButton_FanMode_Checked;
            RadioButton_Performance.Unchecked += RadioButton_FanMode_Checked;
            RadioButton_Silent.Unchecked += RadioButton_FanMode_Checked;
            RadioButton_Customize.Unchecked += RadioButton_FanMode_Checked;
        }

        /// <summary>
        /// Only resets in-memory state: the customize panel is created if missing, the mode becomes
        /// Silent and the switch is turned off; nothing is sent or saved.
        /// </summary>
        public void Default()
        {

            if (DataCenter._CW_Customize == null)
            {
                DataCenter._CW_Customize = new UC_CW_Customize();
            }
            DataCenter.CurrentMode = (int)CS_CommonAPI.Enum_SmartFAN_Mode.Silent;
            DataCenter._CoolingWizard_AI_Cooling.uc_CW_Switch.CheckBox_Switch.IsChecked = false;
        }

        /// <summary>
        /// Builds "FanGroup;" with the selected indices, then CPU and GPU curves as interleaved
        /// level and duty values from the saved profile, not from Array_CPUTemp. Example with
        /// groups 0 and 1 and the default arrays saved:
        /// "FanGroup;0;1;CPU;85,25,95,35,100,50,GPU;60,30,70,50,75,65,". The payload follows a
        /// 6-byte prefix.
        /// </summary>
        public void ApplyManual()
        {
            string sFanGroup = string.Empty;
            for (int i = 0; i < 10; i++)
            {
                if (SysFanGroup[i])
                {
                    sFanGroup += string.Format("{0};", i);
                }
            }
            string sCPU = "CPU;";
            string sGPU = "GPU;";
            for (int i = 0; i < 3; i++)
            {
                sCPU += string.Format("{0},", C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._CPU_Level_T[i]);
                sCPU += string.Format("{0},", C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._CPU_Level_D[i]);
                sGPU += string.Format("{0},", C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._GPU_Level_T[i]);
                sGPU += string.Format("{0},", C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._GPU_Level_D[i]);
            }
            string sKeystr = "FanGroup;" + sFanGroup + sCPU + sGPU;
            Byte[] bytemessage = Encoding.UTF8.GetBytes(sKeystr);
            Array.Resize<Byte>(ref DataCenter.CMD_Setkey_AI_Cooling_Apply, 6 + bytemessage.Length);
            Array.Copy(bytemessage, 0, DataCenter.CMD_Setkey_AI_Cooling_Apply, 6, bytemessage.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Setkey_AI_Cooling_Apply);
        }

        /// <summary>
        /// SetAICooling always runs first; the manual curve is sent only when the saved profile's
        /// mode, not CurrentMode, is Manual.
        /// </summary>
        public void Apply()
        {
            SetAICooling();
            if (C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._Mode == (int)CS_CommonAPI.Enum_SmartFAN_Mode.Manual)
            {
                ApplyManual();
            }
        }


        /// <summary>
        /// When the saved mode is Manual, the curves and group selection from the DataCenter
        /// instance are copied into the profile before _Mode and _Enabled are overwritten from the
        /// current state and the profile list is saved; the count check guards only the copy step.
        /// </summary>
        public void ApplyAndSave()
        {
            SetAICooling();
            if (C_Json.List_Profile_SycFAN.Count > DataCenter.iCurIndex)
            {
                if (C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._Mode == (int)CS_CommonAPI.Enum_SmartFAN_Mode.Manual)
                {
                    Array.Copy(DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp, C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._CPU_Level_T, 3);
                    Array.Copy(DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty, C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._CPU_Level_D, 3);
                    Array.Copy(DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp, C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._GPU_Level_T, 3);
                    Array.Copy(DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty, C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._GPU_Level_D, 3);
                    for (int i = 0; i < 10; i++)
                    {
                        C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._SYSFan[i] = (SysFanGroup[i] == true ? 1 : 0);
                    }
                }
            }
            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._Mode = DataCenter.CurrentMode;
            C_Json.List_Profile_SycFAN[DataCenter.iCurIndex]._Enabled = (DataCenter.ControlGPUSyncFan == true ? 1 : 0);

            C_Json.Save_SycFANData(true);
        }

        /// <summary>
        /// Called from the watcher, so the registry read and switch update are marshalled onto the
        /// dispatcher; the switch is on only when Control equals 1, and any exception is only
        /// written to the console.
        /// </summary>
        internal void EnableEventWatcher(object sender, EventArrivedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    int iDisableGPUSync = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Setting\GPU Sync Fan", "Control");
                    DataCenter._CoolingWizard_AI_Cooling.uc_CW_Switch.CheckBox_Switch.IsChecked = (iDisableGPUSync == 1);
                }
                catch (Exception ee)
                {
                    Console.WriteLine(ee.Message);
                }
            }));
        }

        /// <summary>
        /// Sends three things in order: "Control,1" or "Control,0" after a 6-byte prefix to the
        /// component, the action "FeatureName[0]_On" or "_Off" after an 8-byte prefix, then the
        /// enable or disable command. Only the action reply is checked, and only for logging.
        /// </summary>
        internal void SetAICooling()
        {
            Byte[] bytemessage = Encoding.UTF8.GetBytes(string.Format("Control,{0}", DataCenter.ControlGPUSyncFan == true ? 1 : 0));
            Array.Resize<Byte>(ref DataCenter.CMD_SetIntkey_AI_Cooling_Reg, 6 + bytemessage.Length);
            Array.Copy(bytemessage, 0, DataCenter.CMD_SetIntkey_AI_Cooling_Reg, 6, bytemessage.Length);
            Byte[] byteResult = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetIntkey_AI_Cooling_Reg);
            DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", string.Format("{0};{1}", DataCenter.ComponentName, C_Json.CheckProfile(true) == true ? 1 : 0));
            // Act
            Byte[] bytemessage1 = Encoding.UTF8.GetBytes(String.Format("{0}_{1}", DataCenter.FeatureName[0], DataCenter.ControlGPUSyncFan ? "On" : "Off")); 
            Array.Resize<Byte>(ref DataCenter.CMD_ActionData, 8 + bytemessage1.Length);
            Array.Copy(bytemessage1, 0, DataCenter.CMD_ActionData, 8, bytemessage1.Length);
            byteResult = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
            if (byteResult != null && byteResult.Length == 1)
            {
                if (byteResult[0] == 0x01)
                {
                    DataCenter.Print("AI_Cooling SendData OK.");
                }
            }
            CS_CommonAPI.C_Client.SendData(9999, DataCenter.ControlGPUSyncFan ? DataCenter.CMD_AICooling_Enabled : DataCenter.CMD_AICooling_Disabled);
        }
    }
}
