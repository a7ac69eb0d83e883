/*
 * Implements the host's plug-in interface for the User Scenario component. The host hands in the
 * component ID, platform information and a command handler, which are stored in DataCenter.
 * MainEntry uses them, so those calls have to come first. MainEntry uploads stored usage data,
 * decides whether the platform supports the feature and, if so, prepares the registry and starts
 * C_User_Scenario; it returns 1 for supported and 0 otherwise. Incoming commands are passed to
 * C_Feedback, and resume events reapply the current mode.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace API_User_Scenario
{
    public class PluginClass : IPlugin_SDK
    {
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }

        public int MainEntry()
        {
            int Result = 0;
            try
            {
                // Boot time is estimated as now minus the milliseconds since start-up; it is only
                // written to the console.
                DateTime startTime = DateTime.Now.AddMilliseconds(0 - Environment.TickCount);
                System.Console.WriteLine("開機時間 :" + startTime.ToString());
                // Only the start time of the first explorer process found is kept, because
                // StartTicks is set only while it is still 0.
                foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcessesByName("explorer"))
                {
                    if (DataCenter.StartTicks == 0)
                    {
                        DataCenter.StartTicks = process.StartTime.Ticks;
                    }
                }

                //載入資料檔
                EX_DataEngine.CollectFullPath = DataCenter.PlatformInfo.Path_Root + DataCenter.ComponentName + @"\CodeData.dat";
                // The file must be loaded before PostData, which does nothing while the list is
                // null or empty.
                EX_DataEngine.LoadData();

                //送出資料檔
                EX_DataEngine.PostData();

                //取得 AI Engine Component ID
                foreach (Struct_ModuleInfo mInfo in DataCenter.PlatformInfo.ModuleInfo)
                {
                    // Same lookup as in C_Feedback; it stops at the first AI Engine module, and an
                    // ID of 0 or less leaves iAPI_Engine_ID at 0 so C_Feedback tries again later.
                    if (mInfo.Component.Equals("AI Engine"))
                    {
                        if (mInfo.ID <= 0)
                            break;

                        DataCenter.iAPI_Engine_ID = mInfo.ID;
                        break;
                    }
                }

                //Support Profile
                try
                {
                    // The support profile decides whether the rest of setup runs.
                    Result = (new EX_Support(DataCenter.PlatformInfo).ParseIsSupport(DataCenter.ComponentName)) ? 1 : 0;
                }
                catch (Exception ex)
                {
                    // If the profile check throws, the feature is treated as supported rather than
                    // switched off.
                    Result = 1;
                    C_Log.Print("EX_Support error : " + ex.Message);
                }

                if (Result > 0)
                {
                    byte[] RequestData = null;


                    bool IsPELRAVEL_SupportEngine = false;


                    byte[] CMD_CC_Engine_CheckMBSupport = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };
                    // The reply is parsed as JSON only when it has more than one byte; a shorter
                    // or missing reply leaves engine support false.
                    RequestData = (byte[])DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_CheckMBSupport);
                    // The reply is read only when it is present and longer than one byte.
                    if ((RequestData != null) && (RequestData.Length > 1))
                    {
                        Struct_CC_Engine SM_CC_Engine = null;
                        try
                        {
                            SM_CC_Engine = CS_CommonAPI.EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(RequestData));
                        }
                        catch (Exception ex)
                        {
                            C_Log.Print("SM_CC_Engine Exception : " + ex.Message);
                        }

                        // MBSupport values 0 and 2 mean no engine support; any other value, for
                        // example 1, counts as support.
                        IsPELRAVEL_SupportEngine = (SM_CC_Engine != null) && ((SM_CC_Engine.MBSupport != 0) && (SM_CC_Engine.MBSupport != 2));
                    }


                    bool IsPELRAVEL_SupportVGASchema = false;

                    //判斷是否支援切換VGA or MSHybrid
                    if ((DataCenter.PlatformInfo.Graphics_CardSettings.Count < 100) && (DataCenter.PlatformInfo.Graphics_CardSettings.Count != 0))
                    {
                        // This loop runs only when the card list has between 1 and 99 entries. Any
                        // card whose manufacturer is not None enables the graphics path.
                        for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
                        {
                            if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.None)
                            {
                                IsPELRAVEL_SupportVGASchema = true;
                                break;
                            }
                        }
                    }

                    //如果主機板有支援 or GraphicSchema有支援，才開啟功能
                    //20230518 Add IsPELRAVEL_SupportVGASchema to activate User Scenario
                    if (IsPELRAVEL_SupportEngine || IsPELRAVEL_SupportVGASchema)
                    {
                        // Either engine support or a supported graphics card is enough to turn the
                        // feature on.
                        Result = 1;
                        //20220817--確認VGA卡是否支援CreatorMode
                        byte[] CMD_VGA_Engine_CCStatus = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x00, 0x02 };
                        RequestData = (byte[])DataCenter.Transfer_ToAPI("Engine", CMD_VGA_Engine_CCStatus);
                        if ((RequestData != null) && (RequestData.Length > 1))
                        {
                            // A reply whose first byte is 0x02 marks creator mode as supported; a
                            // reply of one byte or less leaves the flag false.
                            DataCenter.IsVGA_SupportCreatorMode = (RequestData[0] == 0x02);
                        }

                        // Sync core is allowed up to 64 logical processors; 64 passes, 128 does
                        // not.
                        DataCenter.IsSupportSyncCore = (DataCenter.PlatformInfo.CPUInfo.LogicalProcessors <= 64);

                        //20220921--寫入Registry告知User Scenario的SyncModeList
                        string StrData = "Extreme Performance,Balanced,Silent,Customize";

                        // Publishes the list of modes offered for sync; performance appears there
                        // as Extreme Performance.
                        C_Registry.SetKeyValue(@"SyncData", "Data_Scenario", StrData);

                        // The last applied mode is restored from the registry, and None is used
                        // when it is missing or blank.
                        C_User_Scenario.RealMode = C_Registry.GetKeyValue(@"Component\User Scenario\User Scenario", "RealMode");
                        if (string.IsNullOrWhiteSpace(C_User_Scenario.RealMode))
                        {
                            C_User_Scenario.RealMode = "None";
                        }
                        // Mode is overwritten with RealMode, so the read that follows returns the
                        // value just written, and Mode_Scenario is set from it.
                        C_Registry.SetKeyValue(@"Component\User Scenario\User Scenario", "Mode", C_User_Scenario.RealMode);

                        string Mode = C_Registry.GetKeyValue(@"Component\User Scenario\User Scenario", "Mode");

                        if (!string.IsNullOrWhiteSpace(Mode))
                        {
                            C_Registry.SetKeyValue(@"SyncData", "Mode_Scenario", Mode);
                        }

                        //啟動...
                        C_User_Scenario.Process_Main();
                    }
                    else
                    {
                        // When neither the engine nor the graphics path is supported, the sync
                        // list and sync mode are cleared to empty strings.
                        C_Registry.SetKeyValue(@"SyncData", "Data_Scenario", "");
                        C_Registry.SetKeyValue(@"SyncData", "Mode_Scenario", "");
                    }
                }
                else
                {

                    //20230511 Add--仿照C_JSON_Ver3.SendCommand，當User Scenario不支援時，若Registry存在，則刪除
                    try
                    {
                        // When the profile says unsupported, the component's registry subtree is
                        // deleted only if it exists and the SDK Version value is not blank. Errors
                        // here are ignored.
                        if (C_Registry.IsKeyExist(@"Component\User Scenario"))
                        {
                            if (!string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\SDK", "Version")))
                            {
                                C_Registry.DeleteSubKeyTree("Component", "User Scenario");
                            }
                        }
                    }
                    catch { }

                }
            }
            catch (System.Exception ex)
            {
                C_Log.Print("Exception : " + ex.Message);
            }

            // Any exception caught above leaves Result at its last assigned value.
            return Result;
        }

        public void Release()
        {
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Every command is answered by C_Feedback, whose reply is always the single byte 0x00.
            return C_Feedback.DataResponse(SourceData);
        }

        public void Transfer_ToAPI(CS_CommonAPI.CommandHandler FeedBackHandler)
        {
            // Until this runs, DataCenter.Transfer_ToAPI is null.
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
        }

        public void Power_Event_Arrived(PowerEventType EventType)
        {
            // Either resume event reapplies the mode. IsResumeMode makes sure that when both
            // events arrive, only the first one calls ResumeMode.
            if ((EventType == PowerEventType.ResumeSuspend) || (EventType == PowerEventType.ResumeAutomatic))
            {
                if (!DataCenter.IsResumeMode)
                {
                    DataCenter.IsResumeMode = true;
                    C_User_Scenario.ResumeMode();
                }
            }
            else if (EventType == PowerEventType.Suspend)
            {
                // Clearing the flag on Suspend lets the next resume reapply the mode.
                DataCenter.IsResumeMode = false;
            }
        }

        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }

        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
        }
        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }
    }
}
