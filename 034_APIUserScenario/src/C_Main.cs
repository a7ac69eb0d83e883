using System;
using System.Text;
using System.Collections.Generic;
using System.Management;
using CS_CommonAPI;
using Microsoft.Win32;
using System.Runtime.Serialization;

namespace API_User_Scenario
{
    /// <summary>
    /// Keeps per-day usage counters in an encrypted local file and uploads earlier days' counts to
    /// the kernel component.
    /// </summary>
    internal static class EX_DataEngine
    {
        #region 內部變數        
        /// <summary>
        /// The key is the hexadecimal text of this number, for example 255 would give "FF".
        /// </summary>
        internal static string CryptoKey = (232345599).ToString("X");

        private static readonly object                BalanceLock = new object();
        private static string                         CodeDataContent = "";
        private static List<CodeData>                 List_CodeData = null;
        private static string                         CollectFilePath = "";
        private static string                         CollectFileName = "";
        private static string                         _CollectFullPath;
        #endregion

        #region 外部變數
        /// <summary>
        /// Setting the path also splits it into directory (with a trailing backslash) and file
        /// name, which the write calls take separately.
        /// </summary>
        internal static string CollectFullPath
        {
            set
            {
                try
                {
                    _CollectFullPath = value;
                    CollectFilePath = System.IO.Path.GetDirectoryName(value) + @"\";
                    CollectFileName = System.IO.Path.GetFileName(value);
                }
                catch
                { }
            }
        }
        #endregion

        /// <summary>
        /// 讀取資料檔
        /// </summary>
        internal static void LoadData()
        {
            // A missing or unreadable file leaves the content empty, so an empty list is used
            // instead.
            try
            {
                //以文字讀取資料
                // The file is written encrypted (IncreaseGameModeOnData, PostData), so it is read back
                // through the same key.
                CodeDataContent = CS_CommonAPI.C_Encrypt.DecryptBase64(CS_CommonAPI.C_File.GetFileContent(_CollectFullPath), CryptoKey);
            }
            catch { }


            //序列化資料
            if (!string.IsNullOrWhiteSpace(CodeDataContent))
            {
                try
                {
                    List_CodeData = EX_JSON.JSONDeSerializer<List<CodeData>>(CodeDataContent);
                }
                catch
                { }
            }

            //判斷資料是否初始化
            if (List_CodeData == null)
            {
                List_CodeData = new List<CodeData>();
            }
        }

        /// <summary>
        /// 回傳資料
        /// </summary>
        internal static void PostData()
        {
            // Dates are truncated to midnight so every record of one day shares the same Ticks
            // value.
            if ((List_CodeData != null) && (List_CodeData.Count > 0))
            {
                //取得今日日期
                DateTime DateNow = DateTime.Now;
                DateNow = new DateTime(DateNow.Year, DateNow.Month, DateNow.Day);
                string DateStr = DateNow.ToString("yyyyMMdd");
                long DateTicks = DateNow.Ticks;
                DateTime DateOut = DateNow.AddMonths(-1);

                //移除今日、過期的資料
                List<CodeData> List_Post;
                lock (BalanceLock) { List_Post = new List<CodeData>(List_CodeData); }
                List_Post.RemoveAll(x => x.Ticks == DateNow.Ticks);
                List_Post.RemoveAll(x => x.Ticks < DateOut.Ticks);

                if (List_Post.Count > 0)
                {
                    //序列化資料
                    string CodeData = CS_CommonAPI.EX_JSON.JSONSerializer<List<CodeData>>(List_Post);
                    byte[] CodeDataBytes = Encoding.UTF8.GetBytes(CodeData);

                    //組合data
                    byte[] FeedbackData = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x02 };
                    Array.Resize(ref FeedbackData, 8 + CodeDataBytes.Length);
                    Array.Copy(CodeDataBytes, 0, FeedbackData, 8, CodeDataBytes.Length);

                    //送出傳輸
                    byte[] RequestData = DataCenter.Transfer_ToAPI("Kernel", FeedbackData);
                    // A one-byte 0x01 reply means the kernel accepted the upload.
                    if ((RequestData != null) && (RequestData.Length == 1) && (RequestData[0] == 0x01))
                    {
                        // Only today's records are kept in the list, so the uploaded days are
                        // removed from the file.
                        lock (BalanceLock)
                        {
                            List_CodeData.RemoveAll(x => x.Ticks < DateNow.Ticks);
                            CodeDataContent = CS_CommonAPI.EX_JSON.JSONSerializer<List<CodeData>>(List_CodeData);
                            CS_CommonAPI.C_File.WriteStrToFile(CollectFilePath, CollectFileName, CS_CommonAPI.C_Encrypt.EncryptBase64(CodeDataContent, CryptoKey));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one to today's counter for code "8a", creating the record at "1" if it does not
        /// exist yet, then rewrites the whole file.
        /// </summary>
        internal static void IncreaseGameModeOnData()
        {
            string Code = "8a";

            try
            {
                // Does nothing until LoadData has created the list.
                if (List_CodeData != null)
                {
                    lock (BalanceLock)
                    {
                        //取得今日日期
                        DateTime DateNow = DateTime.Now;
                        DateNow = new DateTime(DateNow.Year, DateNow.Month, DateNow.Day);
                        string DateStr = DateNow.ToString("yyyyMMdd");
                        long DateTicks = DateNow.Ticks;

                        //查詢資料是否存在
                        int Index = List_CodeData.FindIndex(x => (x.Ticks == DateNow.Ticks) && (x.Code.Equals(Code)));

                        //新增資料
                        if (Index == -1)
                        {
                            CodeData codeData = new CodeData { Date = DateStr, Ticks = DateTicks, Code = Code, Data = "1" };
                            List_CodeData.Add(codeData);
                        }
                        //累加資料
                        else
                        {
                            // Counts are stored as text, so each increment parses and reformats
                            // the number, for example "4" becomes "5".
                            List_CodeData[Index].Data = (Convert.ToInt32(List_CodeData[Index].Data) + 1).ToString();
                        }

                        //轉換資料並寫檔
                        string CodeData = CS_CommonAPI.EX_JSON.JSONSerializer<List<CodeData>>(List_CodeData);
                        CS_CommonAPI.C_File.WriteStrToFile(CollectFilePath, CollectFileName, CS_CommonAPI.C_Encrypt.EncryptBase64(CodeData, CryptoKey));
                    }
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Increase game mode on data : " + ex.ToString());
            }
        }

        #region 內部類別
        /// <summary>
        /// 取得傳送data的結構
        /// </summary>
        [DataContract]
        public class CodeData
        {
            [DataMember(Name = "Date")]
            public string Date { set; get; }

            [DataMember(Name = "Ticks")]
            public long Ticks { set; get; }

            [DataMember(Name = "Code")]
            public string Code { set; get; }

            [DataMember(Name = "Data")]
            public string Data { set; get; }
        }
        #endregion
    }

    // An older copy of C_User_Scenario. The copy built is the one in C_User_Scenario.cs, which
    // also restores Zero Frozr on resume and tells the companion of a mode change; this one
    // stays out of the build.
#if OLDER_C_USER_SCENARIO
    /// <summary>
    /// Applies a performance mode to the graphics engine, the engine and the speed-up component,
    /// and mirrors the result in the registry.
    /// </summary>
    static class C_User_Scenario
    {
        /// <summary>
        /// The mode currently applied; SetMode skips a request for this same mode unless it is
        /// forced.
        /// </summary>
        internal static string RealMode = "None";

        /// <summary>
        /// While game boost is on, Performance, Balanced and Silent are not forwarded to the
        /// engine; only speed-up is told.
        /// </summary>
        static bool IsGameBoostOn = false;

        /// <summary>
        /// This array is resized in place for every call, so its trailing bytes always hold the
        /// most recently sent mode name.
        /// </summary>
        static byte[] CMD_CC_Engine_TransferCMD = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };
        static byte[] CMD_CC_Engine_SyncEffect = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x01 };

        static byte[] CMD_VGA_Engine_EXCard = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x01, 0x01 };
        static byte[] CMD_VGA_Engine_None_Mode = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x00 };
        static byte[] CMD_VGA_Engine_GamingMode = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x01 };
        static byte[] CMD_VGA_Engine_UltraMode = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x02 };
        static byte[] CMD_VGA_Engine_BalancedMode = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x03 };
        static byte[] CMD_VGA_Engine_SilentMode = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x04 };
        static byte[] CMD_VGA_Engine_UserMode = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x05 };
        static byte[] CMD_VGA_Engine_CreatorMode = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x06 };
        static byte[] CMD_VGA_Engine_UnGamingMode = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x07 };

        static byte[] CMD_Scenario_ModeChange = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x03, 0x01 };

        /// <summary>
        /// Reads the game boost state from the engine, applies the saved mode, then starts the
        /// registry watcher.
        /// </summary>
        internal static void Process_Main()
        {
            //使用函數內變數將相關值攜出
            byte[] CMD_CC_Engine_FeatureCheck = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };
            byte[] RequestData = (byte[])DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_FeatureCheck);
            // A reply of one byte or less carries no status and leaves the game boost flag
            // unchanged.
            if ((RequestData != null) && (RequestData.Length > 1))
            {
                string StrResult = Encoding.Default.GetString(RequestData);
                try
                {
                    Struct_CC_Engine result = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(StrResult);
                    if ((result != null) && (result.GAME_BOOST_Item != null) && (result.GAME_BOOST_Item.Length != 0))
                    {
                        // Status 0 means the switch position is used; any other status falls back
                        // to the hardware position.
                        if (result.GAME_BOOST_Item[0].Status == 0)
                        {
                            int Section = result.GAME_BOOST_Item[0].Section;
                            int SW_Position;
                            switch (Section)
                            {
                                case (int)Enum_UI_Section.GV_Global:
                                case (int)Enum_UI_Section.GV_Fav:
                                    // The set of switch positions that count as "on" depends on
                                    // the UI section.
                                    IsGameBoostOn = (result.GAME_BOOST_Item[0].SW_Position > 0);
                                    break;

                                case (int)Enum_UI_Section.AI_Optimizer:
                                case (int)Enum_UI_Section.Power_Control:
                                case (int)Enum_UI_Section.Game_Launcher:
                                case (int)Enum_UI_Section.AI_VoiceControl:
                                case (int)Enum_UI_Section.AI_HiTune:
                                    SW_Position = result.GAME_BOOST_Item[0].SW_Position;
                                    IsGameBoostOn = ((SW_Position == 1) || (SW_Position == 4) || (SW_Position == 5));
                                    break;

                                default:
                                    SW_Position = result.GAME_BOOST_Item[0].SW_Position;
                                    IsGameBoostOn = ((SW_Position == 1) || (SW_Position == 3) || (SW_Position == 5) || (SW_Position == 7) || (SW_Position == 9) || (SW_Position == 11));
                                    break;
                            }
                        }
                        else
                        {
                            IsGameBoostOn = (result.GAME_BOOST_Item[0].HW_Position > 0);
                        }
                    }
                }
                catch(Exception ex)
                {
                    C_Log.Print(ex.Message);
                }
            }

            string Mode = C_Registry.GetKeyValue(@"Component\User Scenario\User Scenario", "Mode");
            if (!string.IsNullOrWhiteSpace(Mode))
            {
                // With game boost active, the saved Performance, Balanced or Silent mode is not
                // reapplied at startup.
                if (IsGameBoostOn && (Mode.Equals("Performance")
                                   || Mode.Equals("Balanced")
                                   || Mode.Equals("Silent")))
                {
                }
                else
                {
                    SetMode(Mode);
                }
            }

            C_WatcherHandler.StartWatcher(Mode_EventWatcher_EventArrived);
        }

        /// <summary>
        /// 設定模式
        /// </summary>
        internal static void ResumeMode()
        {
            // Reapplies the current mode with IsResume set, so the engine is told again even
            // though the mode name has not changed.
            if (!string.IsNullOrWhiteSpace(RealMode))
            {
                SetMode(RealMode, true);
            }
        }

        /// <summary>
        /// watcher event ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal static void Mode_EventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // When the change came from this plug-in (auto mode) the watcher event is skipped; the
            // flag is cleared afterwards so only one event is swallowed.
            if (!DataCenter.IsAutoMode)
            {
                string Mode = Convert.ToString(C_Registry.GetKeyValue("SyncData", "Mode_Scenario"));
                if (!string.IsNullOrWhiteSpace(Mode))
                {
                    // The sync list names the performance mode "Extreme Performance", while
                    // SetMode expects "Performance".
                    if (Mode.Equals("Extreme Performance"))
                    {
                        SetMode("Performance", false, true);
                    }
                    else
                    {
                        SetMode(Mode, false, true);
                    }
                }
            }

            DataCenter.IsAutoMode = false;
        }

        /// <summary>
        /// 設定模式
        /// </summary>
        /// <param name="mode"></param>
        internal static void SetMode(string Mode, bool IsResume = false, bool IsWatcher = false)
        {
            C_Log.Print("SetMode : " + Mode);

            //20240627--初次啟動強制使用IsResume=true
            if(DataCenter.IsFirstTime)
            {
                DataCenter.IsFirstTime = false;
                IsResume = true;
            }

            C_Log.Print("RealMode : " + RealMode);
            C_Log.Print("IsAutoMode : " + DataCenter.IsAutoMode.ToString());
            C_Log.Print("IsResume : " + IsResume.ToString());
            // Runs when the mode changes, when a command came in automatically, or on resume
            // unless the current mode is None.
            if ((!Mode.Equals(RealMode)) || DataCenter.IsAutoMode || (IsResume && (!RealMode.Equals("None", StringComparison.OrdinalIgnoreCase))))
            {
                string oldMode = C_Registry.GetKeyValue("Component\\User Scenario\\User Scenario", "Mode");
                // The previous registry Mode is kept under EngineerMode before it is overwritten.
                C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "EngineerMode", oldMode);//20231017--記錄模式切換前的模式名稱
                byte[] Data = null;

                // Gaming, Creator and their Un variants match no case here, so they do not change
                // RealMode or send engine commands; they only update the registry below.
                switch (Mode)
                {
                    case "None":
                        {
                            RealMode = "None";

                            if (!IsGameBoostOn)
                            {
                                //function : engine
                                DataCenter.Transfer_ToAPI("Engine", CMD_VGA_Engine_None_Mode);
                                
                                Data = Encoding.UTF8.GetBytes("None");

                                // The engine command is the eight-byte header followed by the
                                // UTF-8 mode name, for example 8 + 7 = 15 bytes for "Balance".
                                Array.Resize(ref CMD_CC_Engine_TransferCMD, 8 + Data.Length);
                                Array.Copy(Data, 0, CMD_CC_Engine_TransferCMD, 8, Data.Length);

                                DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_TransferCMD);
                            }
                            
                            //function : speed up
                            DataCenter.Transfer_ToAPI("Speed Up", CMD_Scenario_ModeChange);
                        }
                        break;

                    case "Performance":
                        {
                            RealMode = "Performance";

                            if (!IsGameBoostOn)
                            {
                                //function : engine
                                DataCenter.Transfer_ToAPI("Engine", CMD_VGA_Engine_UltraMode);

                                Data = Encoding.UTF8.GetBytes("Performance");

                                Array.Resize(ref CMD_CC_Engine_TransferCMD, 8 + Data.Length);
                                Array.Copy(Data, 0, CMD_CC_Engine_TransferCMD, 8, Data.Length);

                                DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_TransferCMD);
                            }


                            //function : speed up
                            DataCenter.Transfer_ToAPI("Speed Up", CMD_Scenario_ModeChange);
                        }
                        break;

                    case "Balanced":
                        {
                            RealMode = "Balanced";

                            if (!IsGameBoostOn)
                            {
                                //function : engine
                                DataCenter.Transfer_ToAPI("Engine", CMD_VGA_Engine_BalancedMode);

                                if (IsWatcher)
                                {
                                    // The ";1" suffix marks a Balanced change that came from the
                                    // registry watcher.
                                    Data = Encoding.UTF8.GetBytes("Balance;1");
                                }
                                else
                                {
                                    Data = Encoding.UTF8.GetBytes("Balance");
                                }

                                Array.Resize(ref CMD_CC_Engine_TransferCMD, 8 + Data.Length);
                                Array.Copy(Data, 0, CMD_CC_Engine_TransferCMD, 8, Data.Length);

                                DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_TransferCMD);
                            }


                            //function : speed up
                            DataCenter.Transfer_ToAPI("Speed Up", CMD_Scenario_ModeChange);
                        }
                        break;

                    case "Silent":
                        {
                            RealMode = "Silent";

                            if (!IsGameBoostOn)
                            {
                                //function : engine
                                DataCenter.Transfer_ToAPI("Engine", CMD_VGA_Engine_SilentMode);

                                Data = Encoding.UTF8.GetBytes("Silent");

                                Array.Resize(ref CMD_CC_Engine_TransferCMD, 8 + Data.Length);
                                Array.Copy(Data, 0, CMD_CC_Engine_TransferCMD, 8, Data.Length);

                                DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_TransferCMD);

                            }

                            //function : speed up
                            DataCenter.Transfer_ToAPI("Speed Up", CMD_Scenario_ModeChange);
                        }
                        break; 

                    // Customize is sent to the engine even while game boost is on, and is followed
                    // by a sync effect command.
                    case "Customize":
                        {
                            RealMode = "Customize";

                            //function : engine
                            DataCenter.Transfer_ToAPI("Engine", CMD_VGA_Engine_UserMode);

                            Data = Encoding.UTF8.GetBytes("Customize");

                            Array.Resize(ref CMD_CC_Engine_TransferCMD, 8 + Data.Length);
                            Array.Copy(Data, 0, CMD_CC_Engine_TransferCMD, 8, Data.Length);

                            DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_TransferCMD);
                            DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_SyncEffect);


                            //function : speed up
                            DataCenter.Transfer_ToAPI("Speed Up", CMD_Scenario_ModeChange);
                        }
                        break;
                }

                if (Mode.Equals("Gaming Mode", StringComparison.OrdinalIgnoreCase))
                {
                    // Gaming and Creator store a substitute mode in the registry without changing
                    // RealMode.
                    C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "Mode", "Performance", RegistryValueKind.String);
                }
                else if (Mode.Equals("Creator Mode", StringComparison.OrdinalIgnoreCase))
                {
                    C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "Mode", "Balanced", RegistryValueKind.String);
                }
                else if (Mode.Equals("UnGaming Mode", StringComparison.OrdinalIgnoreCase))
                {
                    // Leaving gaming or creator restores the real mode only when neither of the
                    // two is still on.
                    if (!DataCenter.IsGamingON && !DataCenter.IsCreatorON)
                    {
                        C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "Mode", RealMode, RegistryValueKind.String);
                    }
                }
                else if (Mode.Equals("UnCreator Mode", StringComparison.OrdinalIgnoreCase))
                {
                    if (!DataCenter.IsGamingON && !DataCenter.IsCreatorON)
                    {
                        C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "Mode", RealMode, RegistryValueKind.String);
                    }
                }
                else if(!IsResume)
                {
                    C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "Mode", RealMode, RegistryValueKind.String);
                }

                C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "RealMode", RealMode, RegistryValueKind.String);

                //切換為同步模式
                if (Mode.Equals("Performance") || Mode.Equals("Gaming Mode"))
                {
                    C_Registry.SetKeyValue("SyncData", "Mode_Scenario", "Extreme Performance", RegistryValueKind.String);
                }
                else
                {
                    C_Registry.SetKeyValue("SyncData", "Mode_Scenario", RealMode, RegistryValueKind.String);
                }
            }
        }
    }
#endif
}
