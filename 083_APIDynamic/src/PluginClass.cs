/*
 * Implements a host plugin: the host supplies platform info, an ID and a feedback handler, calls
 * MainEntry to run start-up work, sends commands through Transfer_Command, and calls Release to
 * shut down. MainEntry reads the BIOS product name and the WMI computer model to decide which
 * helper executables to start, most of them on worker threads. It then starts two WMI watchers for
 * USB controller device creation and deletion, and fills the connected-device set from a one-off
 * WMI scan. The insert and remove handlers share that set, keyed by the VID/PID substring and
 * guarded by a lock, and they update shared DataCenter flags. Release stops the watchers and kills
 * the helper processes by name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Text;
using Microsoft.Win32;
using System.IO;
using System.Security;
using System.Threading;
using System.Text.RegularExpressions;
using System.Reflection;
using CS_CommonAPI;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Microsoft.Win32.SafeHandles;
using Struct_WMIData = CS_CommonAPI.Struct_WMIData;
using System.Threading.Tasks;

#region
using API_Dynamic.Class_API;
using static API_Dynamic.DataCenter;
using Microsoft.Win32.SafeHandles;
#endregion

namespace API_Dynamic
{
    public class PluginClass : IPlugin_SDK
    {
        #region
        /// <summary>
        /// Eight-byte command pattern. Transfer_Command compares the first 8 bytes of incoming data
        /// against it to recognise a USB change notification.
        /// </summary>
        static byte[] CMD_USB_DeviceChange = new byte[] { 0x05, 0x03, 0x1, 0x08, 0x07, 0x00, 0x00, 0x08 };
        /// <summary>
        /// Size cap for one daily log file, 5 * 1024 * 1024 = 5242880 bytes. LOGPrint deletes the
        /// file once it grows past this and starts it again.
        /// </summary>
        static int Log_MaxSize = 5242880;

        /// <summary>
        /// Accepts only uppercase hex digits. For example, "...\VID_1234&amp;PID_ABCD\..." yields
        /// "VID_1234&amp;PID_ABCD", while a lowercase "vid_1234&amp;pid_abcd" does not match and
        /// the device is skipped.
        /// </summary>
        private static readonly Regex VidPidRegex = new Regex(@"VID_[0-9A-F]{4}&PID_[0-9A-F]{4}", RegexOptions.Compiled);
        /// <summary>
        /// Tracks VID/PID strings, not full device paths, so two devices with the same pair share
        /// one entry. The start-up scan and both WMI event handlers read and change it, on
        /// different threads.
        /// </summary>
        private HashSet<string> connectedDevices = new HashSet<string>();
        /// <summary>
        /// Guards connectedDevices against concurrent use by MainEntry and the WMI event callbacks,
        /// which arrive on their own threads.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Created and started by USBWatcherStart, and stopped and disposed by Stop. Both fields
        /// stay null until USBWatcherStart runs.
        /// </summary>
        private ManagementEventWatcher insertWatcher;
        private ManagementEventWatcher removeWatcher;
        #endregion API
        //Session Change
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
            // Only a logon does anything here. Every other session change type falls through with
            // no effect.
            if (WTSSESSION == WTSSESSION_CHANGE.WTS_SESSION_LOGON)
            {
                // The BIOS product name decides whether this machine gets the HMI auto-start. The
                // same check is repeated in MainEntry.
                string SystemProductName = C_Registry.GetExternKeyValue("HARDWARE\\DESCRIPTION\\System\\BIOS", "SystemProductName");
                
                if (SystemProductName.Contains("MEG Z890 Vision X AI") || SystemProductName.Contains("MS-B921"))
                {
                    // Creates SendForExe with an empty value only if it is missing, so a value
                    // that is already stored is never overwritten.
                    if (!C_Registry.IsKeyNameExist("Component\\Gaming Gear\\MEG_VisionX", "SendForExe"))
                    {
                        C_Registry.SetKeyValue("Component\\Gaming Gear\\MEG_VisionX", "SendForExe", "");
                    }
                    // The HMI executable is launched at logon only when AutoStart is above zero. A
                    // missing value is treated as off, assuming the registry helper returns 0 for
                    // it.
                    int AutoStart = C_Registry.GetKeyIntValue("Component\\Gaming Gear\\MEG_VisionX", "AutoStart");
                    if (AutoStart > 0)
                    {
                        int X = EX_Task.ExecuteTask(DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\PELRAVEL HMI.exe", "", true, 2);
                        LOGPrint("WTS_SESSION_LOGON PELRAVEL HMI StartBoot Code = " + X.ToString());
                    }
                }
            }
            
            
        }

        //DisplayChange
        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }

        public void ComponentID(int ID)
        {
            // Stored globally in DataCenter, so other classes can read the ID the host assigned.
            DataCenter.ComponentID = ID;
        }

        //Return DLLName
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        //Return RuntimeName
        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }

        //Return Install Status
        public int MainEntry()
        {
            //0 : Install not complete or not execute, 1: Install and execute completely, 2:Manual Mode
            int returnCode = 1;
            // Clears the pending update list at each start. Transfer_Command appends to this same
            // value on "Update" commands.
            C_Registry.SetExternKeyValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\", "LiveUpdate", "");
            // The log is initialised before the first LOGPrint call below.
            C_Feedback.LOGInit(DataCenter.PlatformInfo.Path_Log, "Gaming Gear", "Gaming Gear");
            LOGPrint("Component Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString());

            #region MEG Aegis Ti5 Initialization
            // One product name is read once here and reused by both the knob-controller check and
            // the board check further down.
            string BaseBoardProduct = C_Registry.GetExternKeyValue("HARDWARE\\DESCRIPTION\\System\\BIOS", "SystemProductName");
            if (BaseBoardProduct.Contains("Aegis Ti5 (MS-B9"))
            {
                // The helper runs on its own thread so that MainEntry does not block while the
                // executable is launched.
                Thread worker = new Thread(() =>
                {
                    EX_Task.ExecuteTask(AppDomain.CurrentDomain.BaseDirectory + @"Gaming Gear\KnobController\KnobController.exe", "", "KnobController", true, 1);
                });
                worker.Start();
            }
            LOGPrint("Aegis Ti5 Initialization complete");
            #endregion MEG Aegis Ti5 Initialization

            #region MEG GKey Initialization
            // Stays empty when WMI returns no rows or no Model property. In that case the Contains
            // checks below simply fail and nothing is launched.
            string strModel = "";
            List<Struct_WMIData> list_WMIData_Computer = EX_WMI.QueryCIMV2("SELECT Model FROM Win32_ComputerSystem");
            if (list_WMIData_Computer.Count > 0)
            {
                if (list_WMIData_Computer[0].DictData.TryGetValue("Model", out object strModel01))
                {
                    strModel = strModel01.ToString();
                }
            }
            // Both launch conditions use substring matches on the WMI model, so the same model
            // string can start both helper groups.
            if (strModel.Contains("MAG B300 Trident S (MS-B936)"))
            {
                Thread worker = new Thread(() =>
                {
                    EX_Task.ExecuteTask(AppDomain.CurrentDomain.BaseDirectory + @"Gaming Gear\G_Key_Controller\G_Key_Controller.exe", "", "G_Key_Controller", true, 1);
                });
                worker.Start();
            }
            LOGPrint("G Key Initialization complete");
            #endregion MEG G Key Initialization

            #region MEG Trident X2 Initialization
            if (strModel.Contains("Trident X2"))
            {
                // The controller and the FPS helper run on separate threads, so one launch does
                // not wait for the other.
                Thread ControllerWorker = new Thread(() =>
                {
                    EX_Task.ExecuteTask(AppDomain.CurrentDomain.BaseDirectory + @"Gaming Gear\LanneRia\LanneRia.exe", "", "LanneRia", true, 1);
                });
                ControllerWorker.Start();

                Thread FPSWorker = new Thread(() =>
                {
                    EX_Task.ExecuteTask(AppDomain.CurrentDomain.BaseDirectory + @"Gaming Gear\LanneRia\MEG_HMI_FPS.exe", "", "MEG_HMI_FPS", true, 1);
                });
                FPSWorker.Start();
            }
            LOGPrint("MEG Trident X2 Initialization complete");
            #endregion MEG Trident X2 Initialization

            #region MEG381 Knob Initialization
            // The knob controller is started only when its Setting key has at least one subkey. A
            // missing key is assumed to yield an empty array.
            string[] sSubKeyNames = C_Registry.GetSubKeyNames("Component\\Gaming Gear\\MEG381CQR_Knob\\Setting");
            if (sSubKeyNames.Length > 0)
            {
                Thread ControllerWorker = new Thread(() =>
                {
                    EX_Task.ExecuteTask(AppDomain.CurrentDomain.BaseDirectory + @"Gaming Gear\MEG381_KC\MEG381_KC.exe", "", "MEG381_KC", true, 1);
                });
                ControllerWorker.Start();

            }
            LOGPrint("Low Battery OSD Initialization complete");
            #endregion MEG381 Knob Initialization

            #region Download image
            // The empty catch swallows download failures, so the board setup and the USB setup
            // below still run.
            try
            {
                EX_DefineImage eX_Define = new EX_DefineImage();
                // This download runs on the calling thread and finishes before the second download
                // is started.
                eX_Define.Download_HMI_ImageFile();
                LOGPrint("Download HMI 2.0 Image File complete");

                // The second download runs on a worker thread, so the log line after Start is
                // written as soon as the thread begins, not when the download ends.
                Thread Worker2 = new Thread(() =>
                {
                    EX_DefineImage eX_Define2 = new EX_DefineImage();
                    eX_Define2.Download_VisionX_InnoFile();
                });
                Worker2.Start();
                LOGPrint("Download VisionX Inno File complete");
            }
            catch
            {

            }

            if (BaseBoardProduct.Contains("MEG Z890 Vision X AI") || BaseBoardProduct.Contains("MS-B921"))
            {
                if (!C_Registry.IsKeyNameExist("Component\\Gaming Gear\\MEG_VisionX", "SendForExe"))
                {
                    C_Registry.SetKeyValue("Component\\Gaming Gear\\MEG_VisionX", "SendForExe", "");
                }
                // Fills Output_Path with the default install folder only when it is empty or
                // missing, so a path the user has set is kept.
                if (string.IsNullOrEmpty(C_Registry.GetKeyValue("Component\\Gaming Gear\\MEG_VisionX", "Output_Path")))
                {
                    C_Registry.SetKeyValue("Component\\Gaming Gear\\MEG_VisionX", "Output_Path", DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\");
                }
                int AutoStart = C_Registry.GetKeyIntValue("Component\\Gaming Gear\\MEG_VisionX", "AutoStart");
                if (AutoStart > 0)
                {
                    
                    // Status is read from the registry and is presumably written by another
                    // component. Any value below 1 counts as not ready.
                    int Status = C_Registry.GetKeyIntValue("Component\\Gaming Gear\\MEG_VisionX", "Status");
                    LOGPrint("PELRAVEL HMI Status Code = " + Status.ToString());
                    if (Status < 1)
                    {
                        int Times = 0;
                        // Polls up to 100 times with a 100 ms sleep, about 10 seconds in all.
                        // After that the loop breaks and the launch goes ahead whether or not
                        // Status has reached 1.
                        while (Status < 1)
                        {
                            Status = C_Registry.GetKeyIntValue("Component\\Gaming Gear\\MEG_VisionX", "Status");
                            Thread.Sleep(100);
                            Times = Times + 1;
                            if (Times >= 100)
                            {
                                break;
                            }
                        }
                        LOGPrint("PELRAVEL HMI Status Code = " + Status.ToString());
                    }

                    // This launch runs on the calling thread, unlike the helpers above, so
                    // MainEntry waits for it, including the polling time.
                    int X = EX_Task.ExecuteTask(DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\PELRAVEL HMI.exe", "", true, 2);
                    LOGPrint("PELRAVEL HMI StartBoot Code = " + X.ToString());
                }
                LOGPrint("MEG Z890 Vision X AI Initialization complete");
            }
            #endregion


            #region USB Event

            try
            {
                // Watchers are started before the device scan below, so a device plugged in during
                // the scan is still seen by the insert handler. A failure here is only logged.
                USBWatcherStart();
            }
            catch (Exception ex)
            {
                LOGPrint("USBWatcherStart Fail : " + ex.Message);
            }
            #endregion

            #region USB Device Check
            try
            {
                // A one-off snapshot of every USB controller association. Each DeviceID holds the
                // WMI "Dependent" object path, which contains the VID/PID text.
                var deviceList = GetUSBDevices();
                foreach (var device in deviceList)
                {
                    string platformID = device.DeviceID;
                    Match m = VidPidRegex.Match(platformID);
                    if (!m.Success)
                        continue;

                    string vidPid = m.Value;
                    switch (vidPid)
                    {
                        case "VID_0DB0&PID_DDD1":
                            LOGPrint("Init Check - ForcePro Connect");
                            DataCenter.IsForceProConnect = true;
                            // Runs without being awaited. It waits 5 seconds and then launches the
                            // version tool, and it logs its own failures because nothing observes
                            // the task.
                            _ = Task.Run(async () =>
                            {
                                try
                                {
                                    await Task.Delay(5000);
                                    EX_Task.ExecuteTask(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "PELRAVEL", "PELRAVEL Center", "Gaming Gear", "ForcePro", "GamingGear_ForcePro_Version.exe"), "", "GamingGear_ForcePro_Version", true, 1);
                                }
                                catch (Exception deviceex)
                                {
                                    LOGPrint("ForcePro Connect Fail : " + deviceex.Message);
                                }
                            });
                            break;
                        case "VID_0DB0&PID_8BA3":
                        case "VID_0DB0&PID_E77E":
                            // Only these two pairs are recorded in connectedDevices at start-up.
                            // This lets DeviceRemovedEvent later recognise their removal instead
                            // of ignoring it as unknown.
                            lock (_lock)
                            {
                                // Both pairs set the same flag, so the registry read and sync run
                                // only for the first of them found. The Contains check also skips
                                // a pair the insert handler has already added.
                                if (!connectedDevices.Contains(vidPid))
                                {
                                    LOGPrint("Init Check - VERSA 300 W 8K Connect");
                                    connectedDevices.Add(vidPid);
                                    // AiPolling counts as on only when the stored value is exactly
                                    // 1. SetVERSA300W8K_AiPolling is called only when the stored
                                    // setting and the DataCenter flag differ.
                                    bool isAiPolling = Class_Registry.GetKeyIntValue(C_Feedback.Path_Reg_VERSA300W8KController, "AiPolling") == 1;
                                    if (isAiPolling != DataCenter.IsVERSA300W8K_AiPolling)
                                        DataCenter.SetVERSA300W8K_AiPolling(isAiPolling);
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LOGPrint("USB Device Check Error: " + ex.Message);
            }
            #endregion

            // Always returns 1, because returnCode is never changed, even when earlier steps
            // failed and were only logged.
            return returnCode;
        }

        /// <summary>
        /// Returns true if any WMI device in the given class GUID has a DeviceID containing one of
        /// three tokens, matched without regard to case.
        /// </summary>
        private bool CheckNH3APOExist()
        {
            ManagementObjectSearcher ManagementObjectSearcher = null;
            // Tries to create the searcher at most 31 times (i = 0..30) and sleeps 1 second after
            // each exception. The loop stops as soon as a searcher exists.
            for (int i = 0; (ManagementObjectSearcher == null) && (i <= 30); i++)
            {
                try
                {
                    ManagementObjectSearcher = new ManagementObjectSearcher(@"root\CIMV2", @"SELECT DeviceID FROM Win32_PnPEntity WHERE ClassGuid='{5c4c3332-344d-483c-8739-259e934c9cc8}'");
                    if (ManagementObjectSearcher != null)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    ManagementObjectSearcher = null;
                    Thread.Sleep(1000);
                }
            }
            if (ManagementObjectSearcher == null)
            {
                return false;
            }

            // Returns at the first matching device. It returns false when the class has no devices
            // or none of them match.
            foreach (ManagementObject ManagementObject in ManagementObjectSearcher.Get())
            {
                string DeviceID = (string)ManagementObject.Properties["DeviceID"].Value;
                if ((DeviceID.IndexOf("AVOLUTE_NH3APO", StringComparison.InvariantCultureIgnoreCase) >= 0) || (DeviceID.IndexOf("AVOLUTE_APO4", StringComparison.InvariantCultureIgnoreCase) >= 0)|| (DeviceID.IndexOf("AVOLUTE_NH4APO", StringComparison.InvariantCultureIgnoreCase) >= 0))
                {
                    return true;
                }
            }
            return false;
        }

        //Release Device
        public void Release()
        {
            try
            {
                // The WMI watchers are stopped first, so no insert or remove handler runs while
                // the helper processes are being killed.
                Stop();

                // Every process with each name is killed, with a 500 ms pause before each kill. If
                // any step throws, the catch below ends the method and later processes in the
                // sequence are left running.
                foreach (Process P_Process in Process.GetProcessesByName("KnobController"))
                {
                    Thread.Sleep(500);
                    P_Process.Kill();
                }
                foreach (Process P_Process in Process.GetProcessesByName("G_Key_Controller"))
                {
                    Thread.Sleep(500);
                    P_Process.Kill();
                }
                foreach (Process P_Process in Process.GetProcessesByName("LanneRia"))
                {
                    // CloseDevice is set to 1 before this process is killed, giving the helper
                    // half a second to act on the flag.
                    C_Registry.SetKeyValue("Component\\Gaming Gear\\MEG_HMI\\MEG Trident X2 HMI", "CloseDevice", 1, RegistryValueKind.DWord);
                    Thread.Sleep(500);
                    P_Process.Kill();
                }
                foreach (Process P_Process in Process.GetProcessesByName("MEG_HMI_FPS"))
                {
                    Thread.Sleep(500);
                    P_Process.Kill();
                }
                foreach (Process P_Process in Process.GetProcessesByName("MEG381_KC"))
                {
                    Thread.Sleep(500);
                    P_Process.Kill();
                }
                foreach (Process P_Process in Process.GetProcessesByName("PELRAVEL HMI"))
                {
                    Thread.Sleep(500);
                    P_Process.Kill();
                }
                foreach (Process P_Process in Process.GetProcessesByName("TraceFPS_VisionX"))
                {
                    Thread.Sleep(500);
                    P_Process.Kill();
                }
            }
            catch (Exception ex)
            {
                return;
            }
        }

        //SDK Call For-Get Information
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // Stored globally. Transfer_Command later reads HIDInfo from this same
            // DataCenter.PlatformInfo.
            DataCenter.PlatformInfo = PlatformInfo;
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            try
            {
                // The data is treated as UTF-8 text made of comma-separated parts. Split always
                // returns at least one element, so commandParts[0] is always present.
                string[] commandParts = Encoding.UTF8.GetString(SourceData).Split(',');
                if (commandParts.Length != 0)
                {
                    // An "Update" command appends the whole raw text to LiveUpdate, separated by
                    // "|". For example, an existing "Update,A" followed by "Update,B" is stored as
                    // "Update,A|Update,B".
                    if (commandParts[0].Equals("Update"))
                    {
                        string strOutboundDevice = "";
                        if (C_Registry.GetKeyValue("Component\\Gaming Gear", "LiveUpdate") == "")
                        {
                            strOutboundDevice = Encoding.UTF8.GetString(SourceData);
                        }
                        else
                        {
                            strOutboundDevice = C_Registry.GetKeyValue("Component\\Gaming Gear", "LiveUpdate") + "|" + Encoding.UTF8.GetString(SourceData);
                        }
                        C_Registry.SetExternKeyValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\", "LiveUpdate", strOutboundDevice);
                    }
                    else if (commandParts[0].Equals("Resume"))
                    {
                        string strOutboundDevice = "";
                        C_Registry.SetExternKeyValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\", "LiveUpdate", strOutboundDevice);
                    }
                    else if (C_API.CompareBytes(SourceData, CMD_USB_DeviceChange, 0, 8) == 0)
                    {
                        bool foundForcePro = false;
                        // Checks the HID list the host last passed in through Transfer_StructData,
                        // matching on a substring of the hardware ID.
                        foreach (var device in PlatformInfo.HIDInfo)
                        {
                            if (device.HardwareID.Contains("VID_0DB0&PID_DDD1"))
                            {
                                LOGPrint("USB Event Check - ForcePro Connect");
                                foundForcePro = true;
                                break;
                            }
                        }

                        if (foundForcePro && !DataCenter.IsForceProConnect)
                        {
                            try
                            {
                                if (!DataCenter.IsForceProConnect)
                                {
                                    // The flag is set before the 5-second sleep. This lets the
                                    // outer check skip the launch for a repeat notification that
                                    // arrives during the wait, although this call itself blocks
                                    // for those 5 seconds.
                                    DataCenter.IsForceProConnect = true;
                                    Thread.Sleep(5000);

                                    EX_Task.ExecuteTask(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\ForcePro\\GamingGear_ForcePro_Version.exe", "", "GamingGear_ForcePro_Version", true, 1);
                                }
                            }
                            catch (Exception ex)
                            {
                                LOGPrint("ForcePro Connect Fail : " + ex.Message);
                            }
                        }
                        else if (!foundForcePro && DataCenter.IsForceProConnect)
                        {
                            // Clearing the flag when the device is gone lets its next arrival
                            // trigger the launch again.
                            DataCenter.IsForceProConnect = false;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                LOGPrint("Transfer_Command Fail : " + ex.Message);
            }
            //Return Data for Wait
            return C_Feedback.DataResponse(SourceData);
        }

        //SDK Call For- Report Function to WMI Framework
        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            // Stored in DataCenter so that other classes can report back to the host through this
            // handler.
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        //Report USB Event from PELRAVEL Function And Implement by Instance Class
        public void USB_Event_Arrived(USBEventType EventType, String DeviceID)
        {
        }

        //Report Power Event from PELRAVEL Function And Implement by Instance Class
        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }

        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }


        /// <summary>
        /// Null or empty content is skipped. Any I/O failure is swallowed, so logging never throws
        /// to the caller.
        /// </summary>
        public static void LOGPrint(string In_LogContent)
        {
            if (!String.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    // There is one file per day, named from yyyy_MM_dd, under a fixed Program
                    // Files (x86) path rather than the path passed to C_Feedback.LOGInit.
                    string strPathLog = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Log\\Gaming Gear\\Gaming Gear_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt";
                    FileInfo FileInfo = new FileInfo(strPathLog);

                    // When a file is over the cap, it is deleted and the line below starts a new
                    // file with the same name, so that day's earlier entries are lost.
                    if (FileInfo.Exists && FileInfo.Length > Log_MaxSize)
                    {
                        FileInfo.Delete();
                    }
                    TextWriter tw = TextWriter.Synchronized(File.AppendText(strPathLog));
                    tw.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss"), In_LogContent));
                    tw.Flush();
                    tw.Dispose();
                    tw.Close();
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Returns one entry for each Win32_USBControllerDevice association, keeping only its
        /// Dependent object path. The result is empty when WMI reports none.
        /// </summary>
        List<USBDeviceInfo> GetUSBDevices()
        {
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();
            ManagementObjectCollection collection;
            using (var searcher = new ManagementObjectSearcher(@"Select * From Win32_USBControllerDevice"))
                collection = searcher.Get();
            foreach (var device in collection)
                devices.Add(new USBDeviceInfo((string)device.GetPropertyValue("Dependent")));
            collection.Dispose();
            return devices;
        }


        /// <summary>
        /// Both queries poll WMI every 2 seconds (WITHIN 2), so an event can arrive up to about
        /// that long after the device changes. The handlers run on WMI callback threads.
        /// </summary>
        public void USBWatcherStart()
        {
            //insert USB
            WqlEventQuery insertQuery = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBControllerDevice'");
            insertWatcher = new ManagementEventWatcher(insertQuery);
            insertWatcher.EventArrived += DeviceInsertedEvent;
            insertWatcher.Start();

            //remove USB
            WqlEventQuery removeQuery = new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBControllerDevice'");
            removeWatcher = new ManagementEventWatcher(removeQuery);
            removeWatcher.EventArrived += DeviceRemovedEvent;
            removeWatcher.Start();
        }

        /// <summary>
        /// Escapes backslashes and single quotes so that the path can sit inside a quoted WQL
        /// string. For example, "USB\\X" inside the query becomes "USB\\\\X". It returns true if at
        /// least one association still has this exact Dependent.
        /// </summary>
        private bool IsDeviceStillConnected(string devicePath)
        {
            using (var searcher = new ManagementObjectSearcher(
                $"SELECT * FROM Win32_USBControllerDevice WHERE Dependent = '{devicePath.Replace("\\", "\\\\").Replace("'", "\\'")}'"))
            {
                return searcher.Get().Count > 0;
            }
        }

        private void DeviceInsertedEvent(object sender, EventArrivedEventArgs e)
        {
            // Throws if TargetInstance or Dependent is missing, because there is no null check
            // here, unlike in DeviceRemovedEvent.
            string path = ((ManagementBaseObject)e.NewEvent["TargetInstance"])["Dependent"].ToString();
            Match m = VidPidRegex.Match(path);
            if (!m.Success) return;

            string vidPid = m.Value;
            lock (_lock)
            {
                if (connectedDevices.Contains(vidPid))
                {
                    // double-check 這個 Dependent 現在是否真的連著
                    if (IsDeviceStillConnected(path))
                        return;            // Windows 又誤觸發：忽略

                    // 如果不是誤觸發，免得沒有卸載掉一直被忽略，所以有實際卸載的話，移除 Remove 要在下方讓兩個情況都可以運作
                    connectedDevices.Remove(vidPid);
                }
                // Both a first insert and a real re-insert after an unseen removal end here,
                // leaving exactly one entry for this VID/PID.
                connectedDevices.Add(vidPid);
                LOGPrint("USB Device Inserted - " + (string.IsNullOrEmpty(vidPid) ? "Unknown" : vidPid));
            }

            if (!String.IsNullOrEmpty(vidPid))
            {
                // vidPid always comes from a successful match, so this emptiness check never
                // fails. For the two paired IDs, the device handle is reset and AiPolling is
                // synced from the registry, outside the lock.
                if (vidPid == "VID_0DB0&PID_8BA3" || vidPid == "VID_0DB0&PID_E77E")
                {
                    DataCenter.Device_VERSA300W8K = IntPtr.Zero;
                    bool isAiPolling = Class_Registry.GetKeyIntValue(C_Feedback.Path_Reg_VERSA300W8KController, "AiPolling") == 1;
                    if (isAiPolling != DataCenter.IsVERSA300W8K_AiPolling)
                        DataCenter.SetVERSA300W8K_AiPolling(isAiPolling);
                }
            }
        }

        private void DeviceRemovedEvent(object sender, EventArrivedEventArgs e)
        {
            // This reads TargetInstance from the deletion event, which describes the association
            // that has just gone away.
            object o = ((ManagementBaseObject)e.NewEvent["TargetInstance"])["Dependent"];
            if (o == null) return;

            string path = o.ToString();
            Match m = VidPidRegex.Match(path);
            if (!m.Success) return;

            string vidPid = m.Value;
            var needCloseVERSA = false;
            lock (_lock)
            {
                // Remove returns false for a VID/PID that was never recorded, so untracked devices
                // and repeat removals stop here.
                if (!connectedDevices.Remove(vidPid)) { 
                    return; 
                } // 沒紀錄→忽略（含誤觸發或重複）

                LOGPrint("USB Device Removed - " + (string.IsNullOrEmpty(vidPid) ? "Unknown" : vidPid));
                if (vidPid == "VID_0DB0&PID_DDD1")
                { 
                    DataCenter.IsForceProConnect = false;
                }

                if (vidPid == "VID_0DB0&PID_8BA3" || vidPid == "VID_0DB0&PID_E77E")
                {
                    DataCenter.Device_VERSA300W8K = IntPtr.Zero;
                    // AiPolling is turned off only when neither of the two paired IDs is still
                    // recorded and the flag is currently on. This way, unplugging one of the two
                    // while the other stays leaves it on.
                    if (!connectedDevices.Contains("VID_0DB0&PID_8BA3") && !connectedDevices.Contains("VID_0DB0&PID_E77E") && DataCenter.IsVERSA300W8K_AiPolling)
                        needCloseVERSA = true;
                }
            }
            // The setter is called after the lock is released, so it does not run while holding
            // _lock.
            if (needCloseVERSA)
                DataCenter.SetVERSA300W8K_AiPolling(false);
        }

        /// <summary>
        /// Returns the hex digits after "PID_", accepting either case. For example,
        /// "...PID_abcd\..." gives "abcd". It returns an empty string when nothing matches or when
        /// reading the event throws.
        /// </summary>
        string GetDevicePID(EventArrivedEventArgs e)
        {
            try
            {
                // TargetInstance 物件路徑
                string path = ((ManagementBaseObject)e.NewEvent["TargetInstance"])["Dependent"].ToString();
                Regex pidRegex = new Regex(@"PID_([0-9A-Fa-f]+)");
                Match m = pidRegex.Match(path);
                if (m.Success)
                {
                    return m.Groups[1].Value;
                }
            }
            catch (Exception ex)
            {
                LOGPrint("解析 PID 時發生例外：" + ex.Message);
            }
            return String.Empty;
        }
        public void Stop()
        {
            // Each watcher is checked for null, so calling this before USBWatcherStart, or after
            // it failed partway, does nothing for a watcher that was never created.
            if (insertWatcher != null)
            {
                insertWatcher.Stop();
                insertWatcher.Dispose();
            }
            if (removeWatcher != null)
            {
                removeWatcher.Stop();
                removeWatcher.Dispose();
            }
        }
    }

    /// <summary>
    /// Wraps one WMI Dependent object path. MainEntry matches VidPidRegex against it to find the
    /// VID/PID.
    /// </summary>
    internal class USBDeviceInfo
    {
        public USBDeviceInfo(string deviceID)
        {
            this.DeviceID = deviceID;
        }
        public string DeviceID { get; private set; }
    }

}
