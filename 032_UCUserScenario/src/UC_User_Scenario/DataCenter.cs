using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Pipes;
using System.Management;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using static UC_User_Scenario.DataCenter;

using CS_CommonAPI;
using Microsoft.Win32;
using System.Linq.Expressions;

namespace UC_User_Scenario
{
    static class DataCenter
    {
        /// <summary>
        /// Everything in this class is static and shared across the whole process. The fields have
        /// no locking, so updates from the timer thread and the UI thread can interleave.
        /// </summary>
        internal static int ComponentID = 0;
        internal static string ComponentName = "User Scenario";
        internal static string[] FeatureName = { "User Scenario" };
        internal static string[] DisplayName = { "User Scenario" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToUI = null;
        internal static CoolingWizardHandler Transfer_ToModule = null;
        /// <summary>
        /// 初始值為100，代表SDK有支援ControlCenter只做OCCode同步，且沒有支援自動超頻如果212有支援則設定200，且向前相容，認定沒有更新才為100
        /// 212 #embedded factory
        /// 213 #開啟發送200⇔100，切換及顯示字串
        /// 214 #修改為302，FrameworkPackage = 213，#支援ControlCenter自動超頻及超頻同步
        /// 219 #GPU 
        /// 221 #CUV區分AM5
        /// 229 #兩顆風扇30ms
        /// 301 #迭代升級+Core,Mem Voltage Off,
        /// 302 #修改CPU&MEM Voltage 新增一個現行值選項,修改DDR4風扇同步，將282的兩個flag結合判斷改為一個flag判斷
        /// 303 #修改Engine重新撈值使用方式，減少高CPU的狀況，請搭配212
        /// 305 #支援Auto killnorton，增加fan資訊，調整scan fan速度
        /// 308 #支援新ProfileName指令及發送字串改為SaveData3
        /// 309 #修改2顆CPUFan Scan方式
        /// 310 #Auto Killnorton B166可用
        /// 311 #修改CPUFan Scan速度 #iLevel_MB_Fan =======> i_Duty2 ,i_Duty3,o_Duty2,o_Duty3
        /// 312 #修改UI顯示字串可自訂義WaitingTitle、WaitingContent    
        /// 315 #個別設定模式  NewMode = 0x81/82/83/84 ##embedded factory #評價模式發送超頻到Module 
        /// 315 #修改兩顆CPU Fan顯示，for 315 platform #修改兩顆CPU Scan狀況，for 315 platform  
        /// 316 #vccgt voltage display 
        /// 317 #FanTeamplateSitePath
        /// 323 #DDR4傳遞風扇 
        /// 325 #UI文字修改Auto要在位置中間 
        /// 331 #DDR4設定全off時不寫入profile(i_Offset) check with 212
        /// 332 #fix DDR UI選擇沒有check mark and 字串沒切過來 
        /// 333 #AC51 SPB#
        /// 334 #Extra Count 2#
        /// 335 #NewArch
        /// 338 # 手動FanControl UI變更 #AC53 SPB 
        /// 339 # 支援HWInfo讀溫度 for 3G40 MB会使用第二组风扇曲线50~99%而不是0~99% 
        /// 340 #sendCMD and 213 PIPE #AC53 SPB 
        /// 343 #support new structure 
        /// 345 #current 
        /// 348 #支援HWMonitor
        /// 351 #OCAutoSync Ver
        /// 352 佐证
        /// 354 #eFuse 显示
        /// 355 #fix 345后，error
        /// 351 fix303 Apply crash
        /// 359 g466gs 优化 需搭配211sp1,216sp3,232sp2
        /// 360 g466gs 支持5个NPU
        /// 361 g466gs 修改8086，9086风扇逻辑 不需要搭配，已经2025年了
        /// 362 g466gs 支持CPU-Z GPU超频, PELRAVEL GPU会先切到200，然后驱动需要支持CPU-Z超频
        /// 363 G833LR LP1 230901 驱动支持
        /// 364 400U/410U 通路确认,只有使用228sp6 Driver才能生效，8086 和9086不能生效
        /// 365 G633LR LP2 231018 驱动支持,只有使用228sp8驱动，8086和9086风扇能生效,但是其他的驱动不会生效
        /// 367 G833LR LP4 231110 驱动支持,只有使用228sp9 Driver才能生效，8086 和9086不能生效
        /// 369 不需要搭配
        /// 370 不需要搭配
        /// 371 不需要搭配
        /// 372 支持sdk与driver gp67 check with 212
        /// eFuse(372以後 XTU支援後會要request FmCore_6_0(ID=251).AdditionalValue判斷是否要顯示eFuse 
        /// 373 不需要搭配
        /// 374 support ray tracing
        /// 375 F15 30, 40 系列 dual mask
        ///           
        /// 274 舊系列部分機種需要使用新指令顯示LB^M100D30上出現的設定值
        /// 366 G433 LR N0 231027 驱动支持，只有使用228sp8驱动，8086和9086风扇能生效,但是其他的驱动不会生效
        /// 376 增加接收340命令的ID
        /// </summary>
        internal static int SupportVer = 1; //Com:308, RD:315
        internal static bool bSupport_MysticLight = false;
        internal static bool bSupport_GameHighlight = false;
        internal static bool bSupport_VoiceCommand = false;
        internal static bool bSupport_Obnenex = false;
                    
        internal static int Get_CMode = 0;  
        /// <summary>
        /// This is a non-zero starting value. The trailing comment points at a different value, but
        /// the code uses 4444.
        /// </summary>
        internal static int i_Engineer_Mode = 4444;  //=> 1111
        /// <summary>
        /// WM_SYSCOMMAND together with SC_KEYMENU is the standard Win32 pair for the system menu
        /// that Alt or F10 opens, usually caught in a window hook.
        /// </summary>
        internal const int SC_KEYMENU = 0xF100;
        internal const int WM_SYSCOMMAND = 0x0112;
                    
        /// <summary>
        /// The first four bytes of these eight-byte commands are the target ID, and 9, 9, 9, 9 is
        /// the broadcast ID. The last byte selects the action, so entries that differ only there
        /// must keep the same prefix.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = { 9, 9, 9, 9, 255, 255, 255, 0x07 }; // 9, 9, 9, 9, --Broadcast ID, 255, 255, 255, UIStyle_Language = 0x07
        internal static byte[] CMD_Change_UIStyle_Dark = { 9, 9, 9, 9, 255, 255, 255, 0x05 };  // 9, 9, 9, 9, --Broadcast ID, 255, 255, 255, UIStyle_Dark = 0x05
        internal static byte[] CMD_Change_UIStyle_Light = { 9, 9, 9, 9, 255, 255, 255, 0x06 }; // 9, 9, 9, 9, --Broadcast ID, 255, 255, 255, UIStyle_Light = 0x06
        internal static byte[] CheckBox_ExpandSwitch_Checked = { 9, 9, 9, 9, 255, 255, 255, 0x03 }; // 9, 9, 9, 9,  --Broardcast ID, 255, 255, 255, CheckBox_ExpandSwitch_Checked = 0x03
        internal static byte[] CheckBox_ExpandSwitch_Unchecked = { 9, 9, 9, 9, 255, 255, 255, 0x04 }; // 9, 9, 9, 9,  --Broardcast ID, 255, 255, 255, CheckBox_ExpandSwitch_Unchecked = 0x04
        /// <summary>
        /// The target prefix here is 0x07, 0, 0, 0x01, not a broadcast, so only that receiver
        /// handles this show request.
        /// </summary>
        internal static byte[] CMD_Show_UserScenario = { 0x07, 0, 0, 0x01, 255, 255, 255, 0x06 }; // 0x07, 0, 0, 0x01,  --Thunderbolt, 0, 0, Class, D3DWindow = 255, 255, 255, Cmd_ThunderbolttoD3D_Show_UserScenario = 0x06
        internal static byte[] CMD_Hide_UserScenario_Monitor = { 2, 0, 0, 0x01, 255, 255, 255, 0x0c }; // 2, 0, 0, 0x01, --Broadcast(2DWindow), 0, 0, Class, D3DWindow = 255, 255, 255, Cmd_2DtoD3D_Hide_UserScenario_Monitor = 0x0C
        /// <summary>
        /// Both AI cooling commands share the prefix 7, 0, 0, 7 and 127, 127, 0. Only the last byte
        /// tells on (1) from off (2).
        /// </summary>
        internal static byte[] CMD_Control_AI_Cooling_On = { 7, 0, 0, 7, 127, 127, 0, 1 }; // 7, 0, 0, 7,  --71DWindow, 0, 0, Class, D3DWindow = 127,127, 0, AI_Cooling_On = 1
        internal static byte[] CMD_Control_AI_Cooling_Off = { 7, 0, 0, 7, 127, 127, 0, 2 }; // 7, 0, 0, 7,  --71Window, 0, 0, Class, D3DWindow = 127,127, 0, AI_Cooling_Off = 2
        internal static byte[] CMD_SendUWP_Version = { 5, 3, 1, 8, 7, 0, 0, 6 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 7, 0, 0, All_SendMSIUI_Version = 6
        /// <summary>
        /// The commands with prefix 5, 3, 1, 8 go to one codec handler. Bytes five to seven pick
        /// the area (1 for the CC engine, 2 for VGA, 3 for common, 0 for registry) and the last
        /// byte is the operation.
        /// </summary>
        internal static byte[] CMD_CC_Engine_Data_Cur = { 5, 3, 1, 8, 1, 0, 0, 1 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 1, 0, 0, Codec_CCEngineData_Cur = 1
        internal static byte[] CMD_CC_Engine_Data_Set = { 5, 3, 1, 8, 1, 0, 0, 2 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 1, 0, 0, Codec_CCEngineData_Set = 2
        /// <summary>
        /// This has the same bytes as CMD_CC_Engine_TransferCMD below, so the receiver cannot tell
        /// the two apart.
        /// </summary>
        internal static byte[] CMD_CC_Engine_Transfer = { 5, 3, 1, 8, 1, 0, 1, 1 }; // 5, 3, 1, 8, --Wmi32DWindow, 3, 1, Codec, D3DWindow = 1, 0, 1, Codec_CCEngine_Transfer =  1
        internal static byte[] CMD_VGA_Engine_Transfer = { 5, 3, 1, 8, 2, 0, 1, 1 }; // 5, 3, 1, 8, --Wmi32DWindow, 3, 1, Codec, D3DWindow = 2, 0, 1, Codec_OCEngine_Transfer =  1
        internal static byte[] CMD_VGA_Engine_GetNavi_Switch = { 5, 3, 1, 8, 2, 0, 3, 7 }; // 5, 3, 1, 8, --Wmi32DWindow, 3, 1, Codec, D3DWindow = 2, 0, 3, Codec_GetNaviSwitch =  7
        internal static byte[] CMD_VGA_Engine_GetCurDataV2 = { 5, 3, 1, 8, 2, 0, 0, 4 }; //Add Get98
        /// <summary>
        /// The mode commands are two bytes long. The second byte runs 0 to 4 for none, performance,
        /// balanced, silent and custom, so any mode indexing has to keep that order.
        /// </summary>
        internal static byte[] CMD_SetCancelMode = { 0x01, 0x00 }; //None
        internal static byte[] CMD_SetExtremeMode = { 0x01, 0x01 }; //Performance
        internal static byte[] CMD_SetBalancedMode = { 0x01, 0x02 }; //Standard
        internal static byte[] CMD_SetSlientMode = { 0x01, 0x03 }; //Silent
        internal static byte[] CMD_SetUserMode = { 0x01, 0x04 }; //Custuom
               
        /// <summary>
        /// The third byte is 0x00 to enable and 0x01 to disable, which is the reverse of the usual
        /// boolean sense.
        /// </summary>
        internal static byte[] CMD_Enabled_combo_Scenario = { 0x01, 0x06, 0x00 }; //0x01, 0x06, Function_Enable = 0x00 
        internal static byte[] CMD_Disabled_combo_Scenario = { 0x01, 0x06, 0x01 }; //0x01, 0x06, Function_Disabled = 0x01 
        internal static byte[] CMD_Restore_DCv2 = { 2, 0, 0, 0x01, 255, 255, 255, 0x0a }; //2, 0, 0, 0x01, -Broadcast (2DWindow), 0, 0, Class, D3DWindow = 255, 255, 255, Cmd_2DtoD3D_RestoreMSIUI = 0x0a  
               
        internal static byte[] CMD_CC_Engine_TransferCMD = { 5, 3, 1, 8, 1, 0, 1, 1 }; // 5, 3, 1, 8, --Wmi32DWindow, 3, 1, Codec, D3DWindow =  Codec_CCEngine_Transfer =  1
        private static readonly object _cmdBufferLock = new object();

        // Sends one engine command: the shared buffer keeps its 8-byte header and takes the text
        // from offset 8. It is resized to exactly 8 + text length, so no tail from a longer
        // earlier command survives. The lock keeps callers of this method from filling the buffer
        // at the same time; writers that still fill CMD_CC_Engine_TransferCMD themselves do not
        // take it.
        internal static byte[] SendEngineCommand(byte[] text)
        {
            lock (_cmdBufferLock)
            {
                Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + text.Length);
                Array.Copy(text, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, text.Length);
                return C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
            }
        }

        internal static byte[] CMD_Common_Engine_FreeMemory = { 5, 3, 1, 8, 3, 0, 0, 1 }; // D3DWindow(1071) - Common(3) - Codec - Common_Engine_FreeMemory(1)           
        /// <summary>
        /// Unlike the other 255, 255, 255 commands, this one starts with 0x04 rather than the 2, 0,
        /// 0, 0x01 broadcast prefix.
        /// </summary>
        internal static byte[] CMD_Get_Scenario = { 0x04, 0x00, 0x00, 0x01, 0xff, 0xff, 0xff, 0x01 }; //0x04, 0x00, 0x00, 0x01, --Broadcast (2DWindow), 0, 0, Class, D3DWindow = 255, 255, 255, Cmd_2DtoD3D_SendCurrentMode = 0x01

        internal static byte[] CMD_Reboot = new byte[] { 5, 3, 1, 8, 0xff, 0, 0, 1 };//5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 255 Global,0, 0,ExeEntry  =1

        //USB Komobo
        internal static byte[] CMD_Set_Gaming_ModeOn = { 5, 5, 5, 5, 5, 0x55, 0X44, 9 }; // this is sending to all, may used for other nearby components
        /// <summary>
        /// These seven commands share the prefix 5, 5, 5, 5, 5, 0x55, 0x44 and differ only in the
        /// last byte, 9 to 15. As the comments on them say, every listener receives them.
        /// </summary>
        internal static byte[] CMD_Set_Performance_On = { 5, 5, 5, 5, 5, 0x55, 0X44, 10 }; // this is sending to all, may used for other nearby components
        internal static byte[] CMD_Set_Silent_On = { 5, 5, 5, 5, 5, 0x55, 0X44, 11 }; // this is sending to all, may used for other nearby components
        internal static byte[] CMD_Set_LockCPU_OnOff = { 5, 5, 5, 5, 5, 0x55, 0X44, 12 }; // this is sending to all, may used for other nearby components
        internal static byte[] CMD_Set_LockFan_OnOff = { 5, 5, 5, 5, 5, 0x55, 0X44, 13 }; // this is sending to all, may used for other nearby components
        internal static byte[] CMD_CloseSafeMessage = { 5, 5, 5, 5, 5, 0x55, 0X44, 14 }; // this is sending to all, may used for other nearby components
        internal static byte[] CMD_Set_UnLockFan = { 5, 5, 5, 5, 5, 0x55, 0X44, 15 }; // this is sending to all, may used for other nearby components
        /// <summary>
        /// This is a single byte, so it cannot be routed through the eight-byte target prefix the
        /// other commands use.
        /// </summary>
        internal static byte[] CMD_Set_Scenario = { 0x99 };


        internal static byte[] CMD_LockUI_SHOW = { 5, 3, 1, 8, 7, 0x01, 0x00, 0x03 }; // 716UI 1 0 3  //New POWERBY
        internal static byte[] CMD_GotoFROZR_AI_Cooling = { 2, 0, 0, 0x01, 255, 255, 255, 21 }; //2,   0,   0,   1, 255, 255, 255,  21
        internal static byte[] CMD_DCv2_Hide = { 2, 0, 0, 0x01, 255, 255, 255, 0x08 };//        2, 0, 0, 0x01,--Broadcast(2DWindow), 0, 0, Class, D3DWindow = 255, 255, 255, Cmd_2DtoD3D_HideMSIUI
        internal static byte[] CMD_DCv2_Show = { 2, 0, 0, 0x01, 255, 255, 255, 0x09 };// --2, 0, 0, 0x01,  --Broadcast(2DWindow), 0, 0, Class, D3DWindow = 255, 255, 255, Cmd_2DtoD3D_ShowMSIUI
        internal static byte[] CMD_WndProc_S3S4 = { 2, 0, 0, 0x01, 255, 255, 255, 0x0b }; // 2, 0, 0, 0x01, --Broadcast (2DWindow), 0, 0, Class, D3DWindow = 255, 255, 255, Cmd_2DtoD3D_WndProc_S3S4 = 0x0B
        internal static byte[] CMD_ReleaseAllModule = { 5, 3, 1, 8, 7, 0x00, 0x00, 0x07 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 7, 0, 0, AllReleaseModule = 7
        internal static byte[] CMD_HW_Monitor_InitData = { 5, 3, 1, 8, 1, 0, 5, 1 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 1, 0, 5, HW_Monitor_InitData = 1
        internal static byte[] CMD_HW_Monitor_GetData = { 5, 3, 1, 8, 1, 0, 5, 2 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 1, 0, 5, HW_Monitor_GetData =  2
        internal static byte[] CMD_HW_Monitor_SetData = { 5, 3, 1, 8, 1, 0, 5, 3 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 1, 0, 5, HW_Monitor_SetData = 3
        internal static byte[] CMD_HW_Monitor_TopData = { 5, 3, 1, 8, 1, 0, 5, 4 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 1, 0, 5, HW_Monitor_TopData = 4
        internal static byte[] CMD_REG_SetKeyIntValue = { 5, 3, 1, 8, 0, 0, 9, 17 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 0, 0, 9, Reg_SetKeyIntValue = 17
        internal static byte[] CMD_REG_SetKeyBinaryValue = { 5, 3, 1, 8, 0, 0, 9, 18 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 0, 0, 9, Reg_SetKeyBinaryValue = 18
        internal static byte[] CMD_REG_SetKeyValue = { 5, 3, 1, 8, 0, 0, 9, 19 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 0, 0, 9, Reg_SetKeyValue = 19
        internal static byte[] CMD_REG_SetExternKeyIntValue = { 5, 3, 1, 8, 0, 0, 9, 33 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 0, 0, 9, Reg_SetExternKeyIntValue = 33
        internal static byte[] CMD_REG_SetExternKeyValue = { 5, 3, 1, 8, 0, 0, 9, 34 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 0, 0, 9, Reg_SetExternKeyValue = 34
        internal static byte[] CMD_REG_DeleteKey = { 5, 3, 1, 8, 0, 0, 9, 49 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 0, 0, 9, Reg_DeleteKey = 49
        internal static byte[] CMD_REG_DeleteSubKeyTree = { 5, 3, 1, 8, 0, 0, 9, 50 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 0, 0, 9, Reg_DeleteSubKeyTree = 50
        /// <summary>
        /// These three registry commands are six bytes long, not eight. Any code that expects
        /// eight-byte commands has to handle them separately.
        /// </summary>
        internal static byte[] CMD_Delete_UserScenario_Reg = { 5, 3, 2, 0, 0, 0 }; //UI透過SDK呼叫寫APP UserScenario Reg Ex:[Coding]5 3 2 0 0 0
        internal static byte[] CMD_Set_UserScenario_StrProfile = { 5, 3, 3, 0, 0, 1 }; //UI透過SDK呼叫寫APP UserScenario StrProfile Ex:[Coding]5 3 3 0 0 1
        internal static byte[] CMD_Set_UserScenario_DisplayString = { 5, 3, 3, 0, 0, 2 }; //UI透過SDK呼叫寫APP UserScenario DisplayString Ex:[Coding]5 3 3 0 0 2

        internal static byte[] CMD_ActionData = { 5, 3, 1, 8, 0, 0, 8, 1 };//5, 3, 1, 8, 0, 0, 8, 1

        //20230203 716UI to IO UserScenario Reg	 	5 3 2 0 0 0
        //20230203 716UI to IO UserScenario StrProfile 	               5 3 3 0 0 1
        //20230203 716UI to IO UserScenario DisplayString         5 3 3 0 0 2
        
        internal static byte[] CMD_CheckMB_VGASupport = { 5, 3, 1, 8, 3, 1 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 3(Common), 1(CheckMB_VGASupport)
        internal static byte[] CMD_Set_Engine_Setting = { 5, 3, 1, 8, 4, 1 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 4(grephics), 1(Set_Engine_Setting)
        internal static byte[] CMD_CoolingWizardUpdate = { 5, 3, 1, 8, 1, 0, 7, 1 }; // 5, 3, 1, 8,  --Wmi32DWindow, 3, 1, Codec, D3DWindow = 1, 0, 7, Codec_CoolingWizardUpdate = 1
        /// <summary>
        /// The show and hide commands for the pop-up mask differ only in their last byte (1 to
        /// show, 2 to hide). Hiding needs the same prefix that was used to show.
        /// </summary>
        internal static byte[] CMD_Show_PopWindow_Mask = new byte[] { 7, 1, 1, 1, 1, 0, 0, 1 }; // 7, 1, 1, 1,  --Wmi64DWindow, 1, 1, Class(80), D3DWindow = 1, 0, 0, Show Popup Windows to Cover Top windows and Taskbar=
        internal static byte[] CMD_Hide_PopWindow_Mask = new byte[] { 7, 1, 1, 1, 1, 0, 0, 2 }; // 7, 1, 1, 1,  --Wmi64DWindow, 1, 1, Class(80), D3DWindow = 1, 0, 0, Hide Popup Windows to Cover Top windows and Taskbar=

        /// <summary>
        /// Running and IsRunning below are separate flags. Setting one does not change the other.
        /// </summary>
        internal static bool Running = true;
        internal static bool AlwaysTop = true;
        internal static bool IsNaviControl = false;
        internal static bool IsSupportNewCMD = false; //CBM警示還是使用以前的方式
        internal static bool bRefresh = false;

        internal static bool DCv2_WindowStatus = false; //710雷電恢復命令DCv2   true表示展開 Show    false表示隱藏  Hide

        internal static bool DCv2_CheckBox_ExpandSwitch_CheckStatus = false; //True表示勾中 CheckBox_ExpandSwitch_Checked   false表示沒有勾中 CheckBox_ExpandSwitch_Unchecked

        internal static UIElement uIElement = null;
        internal static System.Windows.Controls.Border border = null; 

        internal static UC_User_Scenario_Main User_Scenario = null; //new一個main extreme balance User_Scenario
        internal static UC_Profile_Setting _Profile_Setting = null; //Profile 切換視窗
        //圖表介面
        internal static UC_CC_CPU_Frequency _CC_CPU_Frequency = null; //圖表介面CPU Frequency
        internal static UC_CC_DRAM_Info _CC_DRAM_Info = null; //圖表介面DRAM Info
        internal static UC_CC_Voltage _CC_MB_Voltage = null; //圖表介面MB Voltage
        internal static UC_CC_Voltage _CC_DRAM_Voltage = null; //圖表介面DRAM Voltage
        internal static UC_CC_DRAM_Timings _CC_DRAM_Timings = null; //圖表介面DRAM Timings
        internal static UC_CC_GameBoost _GameBoost = null; //# 圖表介面 Game Boost 顯示刷新頻率
        internal static UC_CC_FanControl _CC_FanControl = null;//# 圖表介面Fan_Control 
        internal static Version sUWP_Version = null;   //記錄UWP的版本
        internal static Version sSDK_Version = null;   //記錄版本
        internal static string ProfileData = ""; //紀錄Profile
        internal static int iCurIndex = 0; //紀錄目前Fancontrol Index狀態
        /// <summary>
        /// As its comment says, this flag stands in for a version number. A bool only keeps whether
        /// a version was sent, not which one.
        /// </summary>
        internal static bool bCoolingWizard = false; //After 3.5 傳 3.5, Before 3.5傳0, 沒傳當0
        internal static int iCW_FanMode = 2;

        internal static UC_CoolingWizard_CC_FanControl _CoolingWizard_CC_FanControl = null;

        internal static EnumWaitUIApply WaitUIApply = EnumWaitUIApply.None;

        internal static string CPUName = ""; //判斷機種是否為AMD SPB 機種
        internal static int CPU_TempC = 0; //顯示CPU C
        internal static int CPU_TempF = 0; //顯示CPU F
        internal static int GPU_TempC = 0; //顯示GPU C
        internal static int GPU_TempF = 0; //顯示GPU F
        internal static int CurrentDegree_Temp = 0;
        internal static Thread Thread_Timer = null; //# 
        internal static EnumFeatures _CC_CurFeatures = EnumFeatures.None;
        internal static bool IsRunning = true;
        internal static bool IsPELRAVEL_MB = false;
        internal static bool IsPELRAVEL_VGA = false;
        internal static bool Server_Ready = false;
        internal static bool bEnter = false;
        internal static bool bFanEnter = false;
        internal static bool SupportMB = false;
        internal static bool SupportVGA = false;
        internal static bool SupportLANManager = false;
        internal static bool SupportMysticLight = false;
        internal static bool SupportDevice = false;
        internal static bool SupportExDevice = false;
        internal static bool SupportGPUSyncFan = false;
        internal static bool ControlGPUSyncFan = false;
        internal static bool bAICooling = false;
        /// <summary>
        /// -1 marks "not set yet", which 0 cannot do because 0 is itself a valid mode value. Code
        /// that reads this has to test for -1 first.
        /// </summary>
        internal static int StartMode = -1;
        internal static int ChipsetFanMode = -1;
        internal static int LastStartMode = 0;
        internal static int ProfileIndex = 0;
        internal static int ActiveIndex = 0;
        /// <summary>
        /// As with ChipsetFanMode, -1 means no table has been chosen yet.
        /// </summary>
        internal static int ChipsetFanTable = -1;
        internal static bool LockCPU = false;
        internal static bool LockFan = false;
        internal static bool ShowUC = false;
        /// <summary>
        /// Starts at 1, not 0, so code that divides by or loops over the DRAM count still works
        /// before the real count is known.
        /// </summary>
        internal static int DRAMCount = 1;
        internal static bool bByModule = false; //# 是否透過條件模組被導入(ExportXML)
        internal static bool bLockEven = false;  //# CPU & Fan window 鎖定

        //BF5 tune
        internal static bool bFanTune_CW = false;
        internal static bool bDRAMInitEnd = false;

        // CC3
        #region CC

        internal static bool bDisableCustomize = false;

        //20221205 Assemble address
        //CC issue:meet problem when no operation over 5 mintues.
        //1.Add delay 10ms before sending 71D command until return is 0x0A --0x0A is new applied   //20230426 Modify Send71D Delay means wait this command completed 
        internal static bool SM_CC_Engine_Ready = false;  //這只表示OC Code是否Ready
        /// <summary>
        /// The current engine state and the state to be set are kept in two separate instances, so
        /// an edit can be staged without changing what is shown as current.
        /// </summary>
        internal static CS_CommonAPI.Struct_CC_Engine SM_CC_Engine = new CS_CommonAPI.Struct_CC_Engine();
        internal static CS_CommonAPI.Struct_CC_Engine SM_CC_Engine_Set = new CS_CommonAPI.Struct_CC_Engine();  //Widow VGA_Set
        internal static List<Struct_VGA_EngineV2> VGA_EngineV2 = new List<Struct_VGA_EngineV2>(); //20230621 新增VGA data

        internal static bool SetGameBoost = false;  //Set GameBoost First Enter, if true don't set GameBoost again.
        internal static bool SW_Mode = false;  // // Assemble状态下，为true,为切换状态，为false.
        internal static int FirstSelectSection = 0; // Fan页情景   
        internal static int OCSection = 0;  // OCSection CPU & BUS page 页

        internal static bool OCStatus = false;
        internal static bool OC_ChangeMode = false; // From 侦测到UWP(3.0 UI/ Driver) 才为True.
        internal static CC_Data _CC_Data = null;

        //Fan Control
        internal static int CC_ArrayCounts = 2;
        // 程式进来会先初始化此四笔array data, 若需再增加则由此array累加
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_CPU = new List<Fan_IDIndex>(); //切換Mode時會從此Array找是否有對應FAN
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_PUMP = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_SYS = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_EXT = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_Chipset = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_MOS = new List<Fan_IDIndex>();
        internal static List<Fan_IDIndex> List_CC_FanIDIndex_JAF = new List<Fan_IDIndex>();

        internal static C_ChipsetFAN _ChipsetFAN;// 

        internal static bool CC_HasRatio = false;
        internal static bool CC_HasBaseClock = false;
        internal static bool CC_HasIGPClock = false;
        internal static float CC_CurRatio = 0;
        internal static float CC_Ratio_Offset = 0;
        internal static float CC_Ratio_Min = 0;
        internal static float CC_Ratio_Max = 0;
        internal static float CC_CurBaseClock = 0;
        internal static float CC_BaseClock_Offset = 0;
        internal static float CC_BaseClock_Min = 0;
        internal static float CC_BaseClock_Max = 0;
        internal static float CC_IGP_Ratio_Cur = 0;
        internal static float CC_IGP_Ratio_Offset = 0;
        internal static float CC_IGP_Ratio_Min = 0;
        internal static float CC_IGP_Ratio_Max = 0;
        internal static int CC_IGP_Ratio_Index = 0;
        // The selected Memory Try It entry (UC_CC_ID_MemoryTryIt).
        internal static int CC_MemoryTryIt_Value_Index = 0;

        internal static float CC_MaxTruboRatio = 0;
        /// <summary>
        /// Holds three slots. Any index used with it must stay between 0 and 2.
        /// </summary>
        internal static int[] CC_SelectCore = new int[3];
        internal static List<BindingStruct_Commands> List_CC_BindingData = new List<BindingStruct_Commands>(); //Ratio,BaseClock, etc...

        /// <summary>
        /// Only the outer array of three is created here. Each list inside is null until it is
        /// assigned somewhere, so reading one before that throws.
        /// </summary>
        internal static List<BindingStruct_Voltage>[] AList_CC_BD_Voltage = new List<BindingStruct_Voltage>[3]; //3陣列分別代表Mode, Voltage GUIData
        internal static List<int> List_CC_VolID_MB = new List<int>(); //Voltage在MB Class ID,並且放在Array A
        internal static List<int> List_CC_VolID_DRAM = new List<int>(); //Voltage在DRAM Class ID,並且放在B
        internal static int CC_VolID_IGP = 0;//Engine沒有使用
        internal static int CC_VolID_IGP2 = 0;//Engine沒有使用

        /// <summary>
        /// -1 means FastBoot has no index, which means it is not supported. Any index of 0 or more
        /// is a valid position.
        /// </summary>
        internal static int CC_FastBoot_Index = -1; //是否有支援FastBoot
        internal static bool CC_FastBoot_Support = false; //FastBoot是否被勾選
        internal static bool CC_FastBoot_Status = false; //紀錄FastBoot Check狀態. 從Profile Start產生 --> 預設勾選後與Driver 維持一致

        /// <summary>
        /// As with the voltage lists, the three warning lists start out null until they are filled.
        /// </summary>
        internal static List<BindingStruct_Warning>[] AList_CC_BD_Warning = new List<BindingStruct_Warning>[3]; //Warning
        internal static int CC_WarningCounts = 0; //紀錄CC WarningCounts to 71D CMD
        /// <summary>
        /// These arrays are indexed the same way as the three-slot lists above. All three need to
        /// stay the same length.
        /// </summary>
        internal static bool[] CC_Warning_IsSelectAll = new bool[3] { false, false, false };   //Profile Mode,紀錄SDK Array 此怎麼資料被Engine傳過來是 SelectAll 
        /// <summary>
        /// Every element starts as false because that is the default value for bool arrays.
        /// </summary>
        internal static bool[] CC_Warning_IsAlertSound = new bool[3];  //Profile Mode,紀錄SDK Array 此怎麼資料被Engine傳過來是否有打開AlertSound 

        /// <summary>
        /// The invariant culture keeps the log timestamps and path formatting the same on every
        /// system locale.
        /// </summary>
        internal static System.Globalization.CultureInfo TheCulture = System.Globalization.CultureInfo.InvariantCulture;  //Storage開啟WebURL

        internal static bool ProcessIdleStatus = false; //SpecialMode = CmdWindow/UWP/Web 都設為false, else 訂為True

        internal static int GPU_TotalCounts = 0;
        /// <summary>
        /// Only the outer array of three is created. Each inner array is null until it is set, and
        /// each can have a different length.
        /// </summary>
        internal static BindingStruct_GPU_Clock[][] DArray_CC_BD_GPU_Clock = new BindingStruct_GPU_Clock[3][]; //3陣列分別代表Mode, Voltage GUIData     

        internal static List<EnumFeatures> List_CC_Reboot_Features = new List<EnumFeatures>();

        /// <summary>
        /// There is one shared token source for the whole process. Once it is cancelled it cannot
        /// be reset, so any work that runs afterwards needs a new instance.
        /// </summary>
        internal static CancellationTokenSource cts = new CancellationTokenSource();

        //20230424 Fixing data missing after switching drivers
        internal static bool LoopCheck = true; //是否需要ADD loop檢查
        internal static bool bSPBPro = false;

        // Checked Status After first Enter
        internal static bool bMode_IsCheck = false;
        internal static bool bLock_IsCheck = false;
        internal static bool bFan_rdButton_IsCheck = false;
        internal static bool bFan_Select_rdButton_IsCheck = false;

        internal static bool bGameBoost_CheckBox_IsCheck = false;
        internal static bool bGameBoost_Select_rdButton_IsCheck = false;
        internal static bool bGameBoost_chk_CPU_IsCheck = false;
        internal static bool bGameBoost_chk_XMP1_IsCheck = false;
        internal static bool bGameBoost_chk_XMP2_IsCheck = false;
        internal static bool bGameBoost_chk_XMP3_IsCheck = false;
        internal static bool bGameBoost_chk_XMP4_IsCheck = false;
        internal static bool bGameBoost_chk_XMP5_IsCheck = false;
        internal static bool bGameBoost_chk_NPU1_IsCheck = false;
        internal static bool bGameBoost_chk_NPU2_IsCheck = false;
        internal static bool bGameBoost_chk_NPU3_IsCheck = false;

        // 轉場狀態處理

        internal static string str_Performance = "";
        internal static string str_Balanced = "";
        internal static string str_Silent = "";
        internal static string str_Customize = "";
        internal static string str_GAMEBOOST = "";
        internal static bool bAM5 = false; //521

        #endregion
        // Log輸出路徑
        private static string Log_FilePath = string.Format(TheCulture, "{0}{1}\\{2}_{3}.txt", Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\User Scenario", "User Scenario", DateTime.Now.ToString("yyyy_MM_dd"));
        internal static bool bSwitch_rdButton_IsCheck = false; //CC是否檢查到切換Mode,佔存狀態處理
        internal static bool bSendActionData_Mode = false; //紀錄SDK自己內部換Mode, 傳ActionData, pack to ui
        internal static bool bChange_ImportProfile = false; //是否有匯入Profile
        internal static bool bIntel_13_14 = false;

        /// <summary>
        /// This enum starts at 1, so its default value of 0 is not one of the defined types and
        /// shows a type that was never set.
        /// </summary>
        internal enum Fan_Type // Service啟動是從Json抓的Data
        {
            //此處枚舉與Service無關
            m_CPU_Type = 1,
            m_SYS_Type = 2,
            m_EXT_Type = 3,
            m_CHIPSET_Type = 4,
            m_W_Flow_Type = 5
        };

        #region Function

        /// <summary>
        /// Null or empty text is skipped before any file access. Each call opens the file in append
        /// mode as UTF-8, writes one line with a millisecond timestamp and closes it again, so
        /// nothing stays locked between calls.
        /// </summary>
        internal static void Print(string In_LogContent)
        {
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    // The folder is checked on every call so logging still works if the folder is
                    // removed while the program runs. CreateDirectory also builds any missing
                    // parent folders.
                    if (!Directory.Exists(string.Format(TheCulture, "{0}{1}", Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\User Scenario")))
                    {
                        Directory.CreateDirectory(string.Format(TheCulture, "{0}{1}", Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\User Scenario"));
                    }
                    System.IO.FileInfo file = new System.IO.FileInfo(Log_FilePath);
                    // Delete the log file if it is larger than 5MB 
                    if (file.Exists && (file.Length > 5 * 1024 * 1024)) // == File size is larger than 5 MB
                    {
                        file.Delete();
                    }
                    // The writer opens the file with no sharing lock across calls, so writes from
                    // several threads at once may collide. Any exception from that lands in the
                    // empty catch below.
                    using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(Log_FilePath, true, Encoding.UTF8))
                    {
                        outputFile.WriteLine(string.Format(TheCulture, "{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", TheCulture), In_LogContent));
                        outputFile.Flush();
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Walks up the visual tree from the child and returns the nearest ancestor of type T. The
        /// child itself is never tested. Returns null when no ancestor matches.
        /// </summary>
        internal static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            // VisualTreeHelper only accepts Visual or Visual3D elements, so passing a non-visual
            // element such as a Run throws here.
            DependencyObject parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }

        #endregion // Function

    }
}
