using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace API_Monitor
{
    public class PluginClass : IPlugin_SDK
    {
        /// <summary>
        /// Go this path when WTS is responsed. 
        /// </summary>
        /// <param name="WTSSESSION"> Session status (Looked up in MSDN Windows Sdk) </param>
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
            // Only a session lock triggers the cleanup; every other session change returns at
            // once.
            if (WTSSESSION != WTSSESSION_CHANGE.WTS_SESSION_LOCK)
                return;

            //檢查是否有NV進程，如果有就關掉
            try
            {
                // GetProcessesByName matches the name without the ".exe" extension and returns an
                // empty array when nothing runs, so the loop is then skipped.
                Process[] proNVChecker = (Process.GetProcessesByName("NVChecker"));
                foreach (Process Pro in proNVChecker)
                {
                    // Kill throws if the process has already exited; the catch below swallows
                    // that, which also stops the remaining processes in the array from being
                    // handled.
                    Pro.Kill();
                    // Waiting for exit keeps this handler blocked until each process has actually
                    // gone.
                    Pro.WaitForExit();
                }
            }

            catch (Exception)
            {
                
            }

        }



        /// <summary>
        /// Go this path when the resolution have been changed. 
        /// </summary>
        /// <param name="List_MonitorInfo"> List of monitor info. </param>
        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
            // None 
            return;
        }



        /// <summary>
        /// Get current component id
        /// </summary>
        /// <param name="ID">The ID which is registered from CMI.</param>
        public void ComponentID(int ID)
        {
            // Stores the ID given by the host; other code reads it from DataCenter.
            DataCenter.ComponentID = ID;
        }



        /// <summary>
        /// To tell CSC the name of that component
        /// </summary>
        /// <returns>Component Name</returns>
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }



        /// <summary>
        /// Show the component information on dashboard.
        /// </summary>
        /// <returns>{Setting, Title, Description}</returns>
        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }



        /// <summary>
        /// When Searching the Component, the step1 is to ask component did he match the platform.
        /// </summary>
        /// <returns>Dispatch status of the component.</returns>
        public int MainEntry()
        {
            // A new monitor is built on every call, replacing any earlier one; the command
            // handlers below depend on it being set before they run.
            DataCenter._monitor = new C_Monitor();
            DataCenter._monitor.Process_Main();
            // The host reads 1004 as this component's dispatch status.
            return 1004;
        }



        /// <summary>
        /// Call from closing plugin process during service stops(ex: Restart CSC, Reinstall CSC)
        /// </summary>
        public void Release()
        {
            //檢查是否有NV進程，如果有就關掉
            try
            {
                // Same cleanup as on session lock, run when the service releases the plugin.
                Process[] proNVChecker = (Process.GetProcessesByName("NVChecker"));
                foreach (Process Pro in proNVChecker)
                {
                    Pro.Kill();
                    Pro.WaitForExit();
                }
            }

            catch (Exception)
            {

            }
        }



        /// <summary>
        /// Transfer the event json file to framework
        /// </summary>
        /// <param name="PlatformInfo">json file in struct data</param>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }




        /// <summary>
        /// Transfer data with CommandHandler format
        /// </summary>
        /// <param name="SourceData"> The data from the client </param>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Null or empty input falls through and returns null.
            if (SourceData != null && SourceData.Length > 0)
            {
                // Only the first 8 bytes are compared against the version command prefix; the rest
                // of the buffer is the version text.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    // Throws if SourceData is shorter than 8 bytes, e.g. a 5-byte buffer gives a
                    // length of -3.
                    byte[] Bytes_Version = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, Bytes_Version, 0, Bytes_Version.Length);

                    //--------------------------------
                    if (!Version.TryParse(System.Text.Encoding.UTF8.GetString(Bytes_Version), out _))
                        return null;

                    // The parsed Version is not kept; the reply is "1", and an unparsable string
                    // gets null, the reply to an unknown command.
                    return System.Text.Encoding.ASCII.GetBytes("1");
                }

                // Any other command is matched as a whole ASCII string, so the text must be exact,
                // with no trailing bytes or terminator.
                switch (System.Text.Encoding.ASCII.GetString(SourceData))
                {
                    case "GetFirstData":

                        // Each Get/Update command refreshes the monitor first and then reads the
                        // string field that call fills in, so the order of the two lines matters.
                        DataCenter._monitor.GetMonitoringData();
                        string _perfData = DataCenter._monitor._perfData;
                        return System.Text.Encoding.UTF8.GetBytes(_perfData);

                    case "GetTimeTicks":
                        return System.Text.Encoding.ASCII.GetBytes(DataCenter._monitor.CurCounts.ToString());


                    case "UpdateAll":
                        DataCenter._monitor.GetAllMonitoringData();
                        string _perfMonData = DataCenter._monitor._perfMonData;
                        return System.Text.Encoding.UTF8.GetBytes(_perfMonData);

                    case "UpdateAll_F":
                        // The "_F" variant fills the same _perfMonData field as "UpdateAll", so
                        // the reply holds whichever call ran last.
                        DataCenter._monitor.GetAllMonitoringData_F();
                        string _perfMonData_F = DataCenter._monitor._perfMonData;
                        return System.Text.Encoding.UTF8.GetBytes(_perfMonData_F);

                    case "XTU_ON":
                        // XTU_ON and XTU_OFF both write OC = 21; only OnOff differs between them.
                        C_Registry.SetKeyValue(@"Component\Monitor\", "OnOff", "1", Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "OC", "21", Microsoft.Win32.RegistryValueKind.DWord);
                        return System.Text.Encoding.UTF8.GetBytes("1");

                    case "XTU_OFF":
                        C_Registry.SetKeyValue(@"Component\Monitor\", "OnOff", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "OC", "21", Microsoft.Win32.RegistryValueKind.DWord);
                        return System.Text.Encoding.UTF8.GetBytes("1");

                    case "Ex_UpdateAll":
                        DataCenter._monitor.Get_ExAllMonitoringData();
                        string _perfExMonData = DataCenter._monitor._perfExMonData;
                        return System.Text.Encoding.UTF8.GetBytes(_perfExMonData);

                    case "GetExUpdateAll":
                        DataCenter._monitor.GetExAllMonitoringData();
                        string _perfSpMonData = DataCenter._monitor._perfSpMonData;
                        return System.Text.Encoding.UTF8.GetBytes(_perfSpMonData);

                    case "Set_KB_Led_0":
                        DataCenter._monitor.Set_KB_LedValue(0);
                        return System.Text.Encoding.UTF8.GetBytes("1");

                    case "Set_KB_Led_1":
                        DataCenter._monitor.Set_KB_LedValue(1);
                        return System.Text.Encoding.UTF8.GetBytes("1");

                    case "Set_KB_Led_2":
                        DataCenter._monitor.Set_KB_LedValue(2);
                        return System.Text.Encoding.UTF8.GetBytes("1");

                    case "Set_KB_Led_3":
                        DataCenter._monitor.Set_KB_LedValue(3);
                        return System.Text.Encoding.UTF8.GetBytes("1");


                    case "Set_DCAdapter_ON":
                        DataCenter._monitor.Set_DCAdapter(true);
                        return System.Text.Encoding.UTF8.GetBytes("1");

                    case "Set_DCAdapter_OFF":
                        DataCenter._monitor.Set_DCAdapter(false);
                        return System.Text.Encoding.UTF8.GetBytes("1");

                    // The NPU cases break rather than return, so the client gets null even though
                    // the setting was applied.
                    case "NPU_ON":
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "NPU", "1", Microsoft.Win32.RegistryValueKind.DWord);
                        DataCenter.NPU_on = true;
                        break;

                    case "NPU_OFF":
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "NPU", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        DataCenter.NPU_on = false;
                        break;




                }
            }


            // Null is also the reply for unknown commands and for the NPU commands.
            return null;
        }





        /// <summary>
        /// Transer api feedback handler to plugins as delegate.
        /// </summary>
        /// <param name="FeedBackHandler"> alert handler from api side. </param>
        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }




        /// <summary>
        /// Tell Plugins USB device has been changed.
        /// </summary>
        /// <param name="EventType">Device is arrived or removed.</param>
        /// <param name="DeviceID">Specific changed usb device id.</param>
        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
            return;
        }


        /// <summary>
        /// Tell Plugins power status has been changed. (Battery/AC/Suspend...)
        /// </summary>
        /// <param name="EventType"></param>
        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }


        /// <summary>
        /// Get specific process id and status(creation or deletion) when process has been executed or deleted. 
        /// </summary>
        /// <param name="Type">"Creation" or "Deletion"</param>
        /// <param name="Process_Name">Specfic process name.</param>
        /// <param name="Process_ID">Specfic process id.</param>
        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        { return; }
    }
}
