/*
 * Entry point the host calls through IPlugin_SDK. The host passes platform info and the feedback
 * callback before MainEntry, which checks support and builds the shared C_PowerMeter; afterwards
 * commands are routed to C_Feedback, and suspend or resume events stop or restart the meter's
 * timers.
 */
using System;
using System.Collections.Generic;
using CS_CommonAPI;
using System.Windows.Markup;
using System.Security.Cryptography;


namespace API_Power_Meter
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

        /// <summary>
        /// Returns 1 only when the platform check passes and the meter's first engine poll sets
        /// bInit; an exception from the check counts as unsupported. The C_PowerMeter constructor
        /// calls DataCenter.Transfer_ToAPI, so that callback must already be set.
        /// </summary>
        public int MainEntry()
        {
            int result = 1;
            try
            {
                DataCenter.IsSupport = new EX_Support(DataCenter.PlatformInfo).ParseIsSupport(DataCenter.ComponentName);
            }
            catch
            {
                DataCenter.IsSupport = false;
            }
            result = DataCenter.IsSupport ? 1 : 0;
            DataCenter.Print($"EX_Support : {(DataCenter.IsSupport ? "true" : "false")}");
            if (DataCenter.IsSupport)
            {
                DataCenter._PowerMeter = new C_PowerMeter();
                if (!DataCenter._PowerMeter.bInit)
                {
                    DataCenter.Print("PowerMeter Init : false");
                    result = 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Only an initialized meter started timers, so only then is there anything to stop; the
        /// instance itself stays in DataCenter.
        /// </summary>
        public void Release()
        {
            if(DataCenter._PowerMeter != null && DataCenter._PowerMeter.bInit)
            {
                DataCenter._PowerMeter.StopCleanTimer();
            }
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Every reply comes from C_Feedback.DataResponse, which returns a single zero byte for
        /// unknown commands.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            return C_Feedback.DataResponse(SourceData);
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
            
        }

        /// <summary>
        /// On resume, CheckTimer re-enables or rebuilds the timers, and on suspend StopCleanTimer
        /// drops them; both act only on an initialized meter, and other events only write the
        /// separator lines.
        /// </summary>
        public void Power_Event_Arrived(PowerEventType EventType)
        {
            DataCenter.Print("************************************************");
            if (EventType == PowerEventType.PBT_APMRESUMESUSPEND || EventType == PowerEventType.PBT_APMRESUMEAUTOMATIC)
            {
                DataCenter.Print($"Send ResumeFromSuspend");
                if(DataCenter._PowerMeter != null && DataCenter._PowerMeter.bInit)
                {
                    DataCenter._PowerMeter.CheckTimer();
                }
            }
            else if (EventType == PowerEventType.PBT_APMSUSPEND)
            {
                DataCenter.Print($"Send PBT_APMSUSPEND");
                if (DataCenter._PowerMeter != null && DataCenter._PowerMeter.bInit)
                {
                    DataCenter._PowerMeter.StopCleanTimer();
                }
            }
            DataCenter.Print("************************************************");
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
