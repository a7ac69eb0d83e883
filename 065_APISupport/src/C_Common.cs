/*
 * Connects a support page to the live-update library and to helper processes. ParseData starts a
 * worker thread, guarded by DataCenter.IsParsing. The worker asks the Kernel endpoint for base
 * data and checks the network link. It then runs a full or base scan through Define_Dll and sorts
 * each scan entry into DataCenter.List_Package_LU and DataCenter.List_Package_SysInfo. Around the
 * scan it pauses the MCU engine and, when a matching graphics adapter is present, the display
 * service. IsParsing reads 1 while that worker runs and 2 once it has ended, whatever the outcome;
 * the other members launch the notify UI or a flash setup, report its state, send analytics and
 * action messages, and clone objects through XML.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

using CS_CommonAPI;

using Microsoft.Win32;
using System.Management;
using System.Xml.Serialization;

namespace API_Support
{
    /// <summary>
    /// Keeps only the parse thread and the flash-setup task as its own state; everything else it
    /// reads and writes sits in static members of DataCenter.
    /// </summary>
    class C_Common
    {
        //==============================
        // Internal Component
        //==============================
        private Thread Thread_LU_Parse;

        //==============================
        // Constructors
        //==============================
        internal C_Common()
        {
        }

        //==============================
        // Internal Function
        //==============================
        internal void Show_DC_UI()
        {
            // Launches the notify server executable from the platform root with the ShowUI
            // argument; Path_Root is joined by plain concatenation, so it must already end with a
            // path separator.
            EX_Task.ExecuteTask(DataCenter.PlatformInfo.Path_Root + "PELRAVEL.NotifyServer.exe", "ShowUI pelravel-mc:");
        }
        /// <summary>
        /// Turns size text such as "1.5 GB" into bytes: the first unit found, checked in the order
        /// GB, MB, KB, sets the multiplier and is removed, then the rest is parsed with
        /// DataCenter._CultureInfo. Trace: "1.5 GB" gives 1.5 × 1073741824 = 1610612736. Text with
        /// none of these units leaves Temp empty, so parsing fails and 0 is returned; an unparsable
        /// number also yields 0.
        /// </summary>
        private long StringToSize(string SizeStr)
        {
            long SizeValue = 0;
            int MagnificationValue = 1;
            string Temp = "";

            if (SizeStr.Contains("GB"))
            {
                MagnificationValue = 1024 * 1024 * 1024;
                Temp = SizeStr.Replace("GB", "");
            }
            else if(SizeStr.Contains("MB"))
            {
                MagnificationValue = 1024 * 1024;
                Temp = SizeStr.Replace("MB", "");
            }
            else if(SizeStr.Contains("KB"))
            {
                MagnificationValue = 1024;
                Temp = SizeStr.Replace("KB", "");
            }
            if (double.TryParse(Temp.Trim(), System.Globalization.NumberStyles.Any, DataCenter._CultureInfo, out double Buffer))
            {
                // Convert.ToInt64 rounds the product to the nearest whole byte, so "0.5 KB"
                // becomes 512.
                SizeValue = Convert.ToInt64(Buffer * MagnificationValue);
            }

            return SizeValue;
        }
        /// <summary>
        /// Starts the scan on a new thread and returns at once; results land in DataCenter lists
        /// rather than in a return value, and IsFullScan picks LU_Scan over LU_Common_Scan.
        /// </summary>
        internal void ParseData(bool IsFullScan)
        {
            // IsParsing is 1 only while a worker runs, so a call made during a scan does nothing;
            // it is set here, before the thread starts, so the guard takes effect immediately.
            if (DataCenter.IsParsing != 1)
            {
                DataCenter.IsParsing = 1;
                C_Log.Print("Support parse data : Start.");

                // The mode is refreshed on the calling thread before the worker starts, so IsTMode
                // stays fixed for the whole scan and selects the 1 or 0 passed to every Define_Dll
                // call.
                EX_ModeTool.RefreshWebUrl();
                DataCenter.PlatformInfo.IsTMode = EX_ModeTool.IsTMode;

                Thread_LU_Parse = new Thread(() =>
                {
                    try
                    {
                        byte[] Response = null;
                        // Reset first, so any failure before the link check leaves the network
                        // marked unavailable and skips the rest of the scan.
                        DataCenter.NetworkAvailable = false;

                        byte[] CMD_Data = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x01, 0x02 };
                        Response = DataCenter.Transfer_ToAPI("Kernel", CMD_Data);
                        // A reply of one byte or less counts as no data: _BaseData keeps its
                        // previous value and NetworkAvailable stays false.
                        if (Response.Length > 1)
                        {
                            DataCenter._BaseData = Encoding.UTF8.GetString(Response).JSONDeSerializer<Define_BaseData>();

                            // The network counts as available only when base data arrived and the
                            // link check also passes.
                            if (EX_Network.DetectLinkStatus())
                            {
                                DataCenter.NetworkAvailable = true;
                            }
                        }

                        if (DataCenter.NetworkAvailable)
                        {
                            // On each scan that gets past the network check, these registry values
                            // are removed and today's date is stored; in the format string '/' is
                            // the current culture's date separator, so the stored text follows
                            // that culture.
                            C_Registry.DeleteKey(@"Component\Support", "LU_Initialize");
                            C_Registry.DeleteKey(@"Component\Support", "LU_InitializeV2");
                            C_Registry.DeleteKey(@"Component\Support", "LU_Scan");
                            C_Registry.SetKeyValue(@"Component\Support", "LastScanDate", DateTime.Now.ToString("yyyy/MM/dd"), RegistryValueKind.String);

                            // Both lists are emptied only when a scan will run; when the network
                            // is unavailable, the lists from the previous scan are kept.
                            DataCenter.List_Package_LU.Clear();
                            DataCenter.List_Package_SysInfo.Clear();
                            // Without the type table no entry can be matched to a type, so the
                            // scan is skipped entirely.
                            if (DataCenter._BaseData.List_LU_Type == null)
                            {
                                C_Log.Print("  LU Type is null.");
                            }
                            else
                            {
                                int ListIndex = -1;
                                // A Support_Live_Update of 0 means the library is not initialized;
                                // the result is kept, so initialization repeats only if it
                                // returned 0, and only a positive value lets the scan proceed.
                                if (DataCenter.Support_Live_Update == 0)
                                {
                                    C_Log.Print("  LU initialize.");
                                    DataCenter.Support_Live_Update = Define_Dll.LU_InitializeV2((DataCenter.PlatformInfo.IsTMode) ? 1 : 0, DataCenter.PlatformInfo.PlatformType);
                                    C_Log.Print("  LU initialize : " + DataCenter.Support_Live_Update.ToString());
                                }
                                if (DataCenter.Support_Live_Update > 0)
                                {
                                    C_Log.Print("Notify CC_Engine : Suspend MCU");
                                    // The flag is raised before the suspend request is sent, so
                                    // the finally block sends resume even when the suspend request
                                    // itself throws.
                                    DataCenter.IsSuspendMCU = true;
                                    // Declared outside the try so the finally block re-enables the
                                    // display only when this run disabled it.
                                    bool IsNvidiaEnable = false;
                                    try
                                    {
                                    DataCenter.Transfer_ToAPI("Kernel", DataCenter.CMD_CC_Engine_SuspendMCU);

                                    // Checks each adapter's hardware ID for the substring 10DE; a
                                    // null or empty ID is skipped rather than searched.
                                    IsNvidiaEnable = DataCenter.PlatformInfo.VGAInfo.Any(x => !string.IsNullOrEmpty(x.HardwareID) && x.HardwareID.Contains("10DE"));
                                    if (IsNvidiaEnable)
                                    {
                                        C_Log.Print("Notify EZ Display : Disable PELRAVEL Display");
                                        DataCenter.Transfer_ToAPI("EZ Display", DataCenter.CMD_EZ_Display_Disable);
                                    }

                                    if (IsFullScan)
                                    {
                                        C_Log.Print("  LU full scanning.");
                                        // Either scan overwrites DataCenter.API_SupportList, whose
                                        // Counts bounds the loop below.
                                        Define_Dll.LU_Scan((DataCenter.PlatformInfo.IsTMode) ? 1 : 0, out DataCenter.API_SupportList);
                                    }
                                    else
                                    {
                                        C_Log.Print("  LU base scanning.");
                                        Define_Dll.LU_Common_Scan((DataCenter.PlatformInfo.IsTMode) ? 1 : 0, out DataCenter.API_SupportList);
                                    }
                                    C_Log.Print("  LU scan result found " + DataCenter.API_SupportList.Counts.ToString() + " data.");

                                    // One entry can feed both lists. The live-update list takes
                                    // Installed 1 or 4, or, in T mode, any entry not marked -1
                                    // whose type is MB_BIOS, LED_FW or eSIO_FW. The system-info
                                    // list takes Installed 2 or 4, or, in any mode, any entry not
                                    // marked -1 of type MB_BIOS, VGA_BIOS, LED_FW or eSIO_FW.
                                    // Example: a VGA_BIOS entry with Installed 0 goes only to
                                    // system info, while one with Installed 4 goes to both.
                                    for (int i = 0; i < DataCenter.API_SupportList.Counts; i++)
                                    {   
                                        //Add LU Package
                                        if ((DataCenter.API_SupportList.info[i].Installed == 1) || 
                                            (DataCenter.API_SupportList.info[i].Installed == 4) ||
                                            (DataCenter.PlatformInfo.IsTMode && DataCenter.API_SupportList.info[i].Installed != -1 && (DataCenter.API_SupportList.info[i].Type == Enum_ScanType.MB_BIOS || DataCenter.API_SupportList.info[i].Type == Enum_ScanType.LED_FW || DataCenter.API_SupportList.info[i].Type == Enum_ScanType.eSIO_FW))
                                           )
                                        {
                                            Define_Package PackageBuffer = new Define_Package();
                                            PackageBuffer.DisplayStr = DataCenter.API_SupportList.info[i].Name;

                                            PackageBuffer.TypeID = DataCenter.API_SupportList.info[i].iType;
                                            // Entries whose iType is missing from List_LU_Type are
                                            // dropped; a match supplies the type name and level.
                                            ListIndex = DataCenter._BaseData.List_LU_Type.FindIndex(x => x.TypeID == PackageBuffer.TypeID);
                                            if (ListIndex > -1)
                                            {
                                                PackageBuffer.TypeName = DataCenter._BaseData.List_LU_Type[ListIndex].TypeName;
                                                PackageBuffer.Level = DataCenter._BaseData.List_LU_Type[ListIndex].Level;

                                                PackageBuffer.LocalVer = DataCenter.API_SupportList.info[i].LocalVersion;
                                                PackageBuffer.OnlineVer = DataCenter.API_SupportList.info[i].OnlineVersion;

                                                if(!string.IsNullOrWhiteSpace(DataCenter.API_SupportList.info[i].InfVersion))
                                                {
                                                    // Parameter is set only for entries with an INF
                                                    // version, so version 1.2 gives "INF-1.2"; otherwise
                                                    // it stays as constructed and is normalized below.
                                                    PackageBuffer.Parameter = "INF-" + DataCenter.API_SupportList.info[i].InfVersion;
                                                }
                                                // Size arrives as text and is converted to bytes;
                                                // text without a recognized unit gives 0.
                                                PackageBuffer.Size = StringToSize(DataCenter.API_SupportList.info[i].Size);
                                                PackageBuffer.Description = DataCenter.API_SupportList.info[i].Description;
                                                PackageBuffer.HardwareId = DataCenter.API_SupportList.info[i].HardwareId;

                                                PackageBuffer.File = DataCenter.API_SupportList.info[i].URL_FileName;
                                                PackageBuffer.WebPath = DataCenter.API_SupportList.info[i].URL_FilePath;

                                                PackageBuffer.LocalPath = DataCenter.API_SupportList.info[i].InstallPath;
                                                PackageBuffer.Installed = DataCenter.API_SupportList.info[i].Installed;
                                                PackageBuffer.InstallReboot = DataCenter.API_SupportList.info[i].InstallReboot;

                                                PackageBuffer.SetupFile = DataCenter.API_SupportList.info[i].SetupFile;
                                                PackageBuffer.SetupParm = DataCenter.API_SupportList.info[i].SetupParm;
                                                PackageBuffer.ShowUI = DataCenter.API_SupportList.info[i].ShowUI;

                                                PackageBuffer.Component = DataCenter.API_SupportList.info[i].Component;

                                                //! Fix CS_CommonAPI NullException.
                                                if (PackageBuffer.Parameter == null)
                                                {
                                                    // Parameter and HardwareId are never null in
                                                    // live-update packages; the system-info packages
                                                    // built below get no such normalization.
                                                    PackageBuffer.Parameter = "";
                                                }
                                                if (PackageBuffer.HardwareId == null)
                                                {
                                                    PackageBuffer.HardwareId = "";
                                                }

                                                DataCenter.List_Package_LU.Add(PackageBuffer);
                                            }
                                        }
                                        //Add System Info And Firmware Package
                                        if ((DataCenter.API_SupportList.info[i].Installed == 2) ||
                                            (DataCenter.API_SupportList.info[i].Installed == 4) ||
                                            (DataCenter.API_SupportList.info[i].Installed != -1 && (DataCenter.API_SupportList.info[i].Type == Enum_ScanType.MB_BIOS || DataCenter.API_SupportList.info[i].Type == Enum_ScanType.VGA_BIOS || DataCenter.API_SupportList.info[i].Type == Enum_ScanType.LED_FW || DataCenter.API_SupportList.info[i].Type == Enum_ScanType.eSIO_FW))
                                           )
                                        {
                                            // System-info packages carry only name, type ID, type
                                            // name, local version and install state; the level is
                                            // not copied.
                                            Define_Package PackageBuffer = new Define_Package();
                                            PackageBuffer.DisplayStr = DataCenter.API_SupportList.info[i].Name;

                                            PackageBuffer.TypeID = DataCenter.API_SupportList.info[i].iType;
                                            ListIndex = DataCenter._BaseData.List_LU_Type.FindIndex(x => x.TypeID == PackageBuffer.TypeID);
                                            if (ListIndex > -1)
                                            {
                                                PackageBuffer.TypeName = DataCenter._BaseData.List_LU_Type[ListIndex].TypeName;

                                                PackageBuffer.LocalVer = DataCenter.API_SupportList.info[i].LocalVersion;

                                                PackageBuffer.Installed = DataCenter.API_SupportList.info[i].Installed;

                                                DataCenter.List_Package_SysInfo.Add(PackageBuffer);
                                            }
                                        }
                                    }

                                    }
                                    finally
                                    {
                                    // Runs whether the scan finished or threw, undoing the suspend
                                    // and the display disable before the outer catch logs any
                                    // error.
                                    if (DataCenter.IsSuspendMCU)
                                    {
                                        C_Log.Print("Notify CC_Engine : Resume MCU");
                                        DataCenter.IsSuspendMCU = false;
                                        DataCenter.Transfer_ToAPI("Kernel", DataCenter.CMD_CC_Engine_ResumeMCU);
                                    }

                                    if (IsNvidiaEnable)
                                    {
                                        C_Log.Print("Notify EZ Display : Enable PELRAVEL Display");
                                        IsNvidiaEnable = false;                                        
                                        DataCenter.Transfer_ToAPI("EZ Display", DataCenter.CMD_EZ_Display_Enable);
                                    }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including one from the library calls, is only logged; the
                        // lists may then be partly filled.
                        C_Log.Print(ex.Message);
                    }
                    
                    C_Log.Print("Support parse data : finish.");
                    // Set after the catch, so the state always reaches 2 once the worker ends,
                    // which lets the next ParseData call start a new scan.
                    DataCenter.IsParsing = 2;
                });
                Thread_LU_Parse.Start();
            }
        }

        /// <summary>
        /// Sends an analytics record through the terminal client: the type ID is looked up in
        /// List_LU_Type to get its name, which is joined with the API version, file name and
        /// version into the Content query string.
        /// </summary>
        internal void GA(string sName, int iType, string sVer)
        {            
            int Type = DataCenter._BaseData.List_LU_Type.FindIndex(x => x.TypeID == iType);

            CS_CommonAPI.RequestData_Terminal ReqData = new CS_CommonAPI.RequestData_Terminal();
            ReqData.Type = "GACollect";
            ReqData.Content = "app=PELRAVEL Center&apiver=" + DataCenter.API_Version + "&type=" + DataCenter._BaseData.List_LU_Type[Type].TypeName + "&file=" + sName + "&Ver=" + sVer;
            EX_TerminalClient.SendContent(ReqData);
        }

        /// <summary>
        /// Holds the last started setup so RunAMDVbFlashStatus can poll it; only the most recent
        /// launch is tracked.
        /// </summary>
        private System.Threading.Tasks.Task AMDVbFlash_Task = null;

        /// <summary>
        /// Starts the graphics-card flash tool's setup that the support page names (the suite's
        /// Support\AMDVbFlash\AMDVbFlash.exe) in the user's session, as the live update starts its
        /// installers (EX_Task, at the highest level, waited on in the background): 1 when it was
        /// started, 0 when it is missing.
        /// </summary>
        internal byte RunAMDVbFlashSetup(string SetupPath)
        {
            if (File.Exists(SetupPath))
            {
                // Task.Run keeps the caller from blocking while the setup runs; each new call
                // replaces the tracked task.
                AMDVbFlash_Task = System.Threading.Tasks.Task.Run(() => EX_Task.ExecuteTask(SetupPath, "", true, 0));
                return 1;
            }
            C_Log.Print("AMDVbFlash setup not found: " + SetupPath);
            // Cleared so the status call reports 2 instead of a previous run's state.
            AMDVbFlash_Task = null;
            return 0;
        }

        /// <summary>The setup's state as the support page polls it: 1 while it runs, 2 once it has ended or never started.</summary>
        internal byte RunAMDVbFlashStatus()
        {
            // A faulted or cancelled task also counts as completed, so it reads as 2.
            return AMDVbFlash_Task != null && !AMDVbFlash_Task.IsCompleted ? (byte)1 : (byte)2;
        }

        /// <summary>
        /// Packs ActionData as UTF-8 after the first 8 bytes of the shared
        /// DataCenter.CMD_ActionData buffer, which Array.Resize keeps, then passes 9999 and the
        /// buffer to C_Client.SendData. The buffer is resized to 8 plus the byte length on every
        /// call, so each call replaces the previous payload; for example, "abc" gives an 11-byte
        /// message.
        /// </summary>
        internal void SendAction(string ActionData)
        {
            byte[] Buffer = Encoding.UTF8.GetBytes(ActionData);
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + Buffer.Length);
            Array.Copy(Buffer, 0, DataCenter.CMD_ActionData, 8, Buffer.Length);
            byte[] Result = C_Client.SendData(9999, DataCenter.CMD_ActionData);
            if(Result.Length == 1)
            {
                int val = (int)Result[0];
            }
        }
        //Deep Copy
        internal T DeepCopy<T>(T RealObject)
        {
            // Clones through XML serialization, so only what XmlSerializer handles is copied:
            // public read-write properties and fields of a public type with a parameterless
            // constructor.
            using (Stream objectStream = new MemoryStream())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(objectStream, RealObject);
                // Rewinds to the start; without this, Deserialize would read from the end of the
                // stream and fail.
                objectStream.Seek(0, SeekOrigin.Begin);

                return (T)serializer.Deserialize(objectStream);
            }
        }
    }
}
