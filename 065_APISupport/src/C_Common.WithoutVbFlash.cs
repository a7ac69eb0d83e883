/*
 * Runs the support scan on a background thread and turns its results into two package lists in the
 * shared DataCenter: one of updates to offer and one of system information entries. ParseData
 * first asks the Kernel channel for base data as JSON. Only when that reply arrives and the link
 * check passes does it initialize the scan library once, suspend the MCU, optionally disable a
 * display, scan, and then restore both in a finally block. StringToSize converts the scan's size
 * strings to bytes for each package. The other methods send analytics and action messages, start
 * an external UI, and copy objects through XML serialization.
 */
using CS_CommonAPI;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace API_Support
{
    internal class C_Common
    {
        /// <summary>
        /// Holds the thread started by the latest ParseData call; each call that gets past the
        /// running check replaces it, and nothing here joins or stops it.
        /// </summary>
        private Thread Thread_LU_Parse = null;

        internal C_Common()
        {
        }
        internal void Show_DC_UI()
        {
            // Starts an executable from the platform root folder with a fixed argument string; the
            // path is built by plain concatenation, so Path_Root has to end with a directory
            // separator.
            EX_Task.ExecuteTask(DataCenter.PlatformInfo.Path_Root + "PELRAVEL.NotifyServer.exe", "ShowUI pelravel-mc:", false);
        }
        /// <summary>
        /// Converts a size string such as "1.5 MB" into bytes. The first unit found, checked in the
        /// order GB, MB, KB, picks the multiplier and is removed; the rest is trimmed and parsed
        /// with the shared culture. Example: "1.5 MB" gives 1.5 * 1048576 = 1572864. A string with
        /// none of these units leaves the value empty, so parsing fails and 0 is returned, as for
        /// any unparsable number.
        /// </summary>
        private long StringToSize(string SizeStr)
        {
            int Counter = 1;
            string SizeValue = "";
            if (SizeStr.Contains("GB"))
            {
                Counter = 1073741824;
                SizeValue = SizeStr.Replace("GB", "");
            }
            else if (SizeStr.Contains("MB"))
            {
                Counter = 1048576;
                SizeValue = SizeStr.Replace("MB", "");
            }
            else if (SizeStr.Contains("KB"))
            {
                Counter = 1024;
                SizeValue = SizeStr.Replace("KB", "");
            }
            if (double.TryParse(SizeValue.Trim(), System.Globalization.NumberStyles.Any, DataCenter._CultureInfo, out double SizeVar))
            {
                // Convert.ToInt64 rounds the product to the nearest integer rather than truncating
                // it, so fractional byte counts are rounded.
                return Convert.ToInt64(SizeVar * Counter);
            }
            else
                return 0;
        }

        /// <summary>
        /// Starts the scan unless one is already running. IsParsing is set to Is_Running before the
        /// thread starts and to Was_Completed when the thread body ends, so callers can poll it.
        /// IsFullScan chooses the full scan over the common scan.
        /// </summary>
        internal void ParseData(bool IsFullScan)
        {
            if (DataCenter.IsParsing == Enum_IsParsing.Is_Running)
                return;
            DataCenter.IsParsing = Enum_IsParsing.Is_Running;
            C_Log.Print("Support parse data : Start.");
            // The mode is refreshed and copied into PlatformInfo before the thread starts; the
            // thread reads IsTMode from PlatformInfo for initialization, both scan calls and the
            // update filter.
            EX_ModeTool.RefreshWebUrl();
            DataCenter.PlatformInfo.IsTMode = EX_ModeTool.IsTMode;

            Thread_LU_Parse = new Thread(() =>
            {
                try
                {
                    byte[] BufferData = null;
                    // Cleared first so that a failed or too short base data reply leaves the
                    // network marked unavailable and skips the whole scan.
                    DataCenter.NetworkAvailable = false;

                    byte[] buf = { 5, 3, 1, 8, 0, 0, 1, 2 };

                    // Requests base data with a fixed command; a reply of one byte or less counts
                    // as no data, otherwise it is decoded as UTF-8 JSON into _BaseData.
                    BufferData = DataCenter.Transfer_ToAPI("Kernel", buf);
                    if (BufferData.Length > 1)
                    {
                        string JSONString = Encoding.UTF8.GetString(BufferData);
                        DataCenter._BaseData = EX_JSON.JSONDeSerializer<Define_BaseData>(JSONString);
                        if (EX_Network.DetectLinkStatus())
                        {
                            DataCenter.NetworkAvailable = true;
                        }
                    }
                    if (DataCenter.NetworkAvailable)
                    {
                        // Only once base data and a live link are confirmed are the scan's
                        // registry values removed, the scan date stored as yyyy/MM/dd, and both
                        // package lists emptied; otherwise the previous lists are kept.
                        C_Registry.DeleteKey("Component\\Support", "LU_Initialize");
                        C_Registry.DeleteKey("Component\\Support", "LU_InitializeV2");
                        C_Registry.DeleteKey("Component\\Support", "LU_Scan");
                        C_Registry.SetKeyValue("Component\\Support", "LastScanDate", DateTime.Now.ToString("yyyy/MM/dd"), Microsoft.Win32.RegistryValueKind.String);
                        DataCenter.List_Package_LU.Clear();
                        DataCenter.List_Package_SysInfo.Clear();

                        // Without the type table no entry can be matched, so both lists stay empty
                        // for this run.
                        if (DataCenter._BaseData.List_LU_Type == null)
                        {
                            C_Log.Print("  LU Type is null.");
                        }
                        else
                        {
                            int iIndex = -1;

                            // Support_Live_Update holds the init result: 0 means not yet
                            // initialized and a positive value allows scanning. Any other result
                            // is kept, so later calls neither retry the initialization nor scan.
                            if (DataCenter.Support_Live_Update == 0)
                            {
                                C_Log.Print("  LU initialize.");
                                DataCenter.Support_Live_Update = Define_Dll.LU_InitializeV2(DataCenter.PlatformInfo.IsTMode ? 1 : 0, DataCenter.PlatformInfo.PlatformType);
                                C_Log.Print("  LU initialize : " + DataCenter.Support_Live_Update.ToString());
                            }
                            if (DataCenter.Support_Live_Update > 0)
                            {
                                C_Log.Print("Notify CC_Engine : Suspend MCU");
                                // The flag is set before the try block so the finally block sends
                                // the resume command even if the suspend command itself throws;
                                // IsDisableDisplay is declared outside the try for the same
                                // reason.
                                DataCenter.IsSuspendMCU = true;
                                bool IsDisableDisplay = false;
                                try
                                {
                                DataCenter.Transfer_ToAPI("Kernel", DataCenter.CMD_CC_Engine_SuspendMCU);
                                // The display is disabled only when some VGA entry has a hardware
                                // ID containing the fixed marker; entries with null or empty IDs
                                // are skipped.
                                IsDisableDisplay = DataCenter.PlatformInfo.VGAInfo.Any(x => !String.IsNullOrEmpty(x.HardwareID) && x.HardwareID.Contains("10DE"));
                                if (IsDisableDisplay)
                                {
                                    C_Log.Print("Notify EZ Display : Disable PELRAVEL Display");
                                    DataCenter.Transfer_ToAPI("EZ Display", DataCenter.CMD_EZ_Display_Disable);
                                }
                                if (IsFullScan)
                                {
                                    C_Log.Print("  LU full scanning.");
                                    // Both scans fill API_SupportList through an out parameter;
                                    // Counts, not an array length, bounds the loop below.
                                    Define_Dll.LU_Scan(DataCenter.PlatformInfo.IsTMode ? 1 : 0, out DataCenter.API_SupportList);
                                }
                                else
                                {
                                    C_Log.Print("  LU base scanning.");
                                    Define_Dll.LU_Common_Scan(DataCenter.PlatformInfo.IsTMode ? 1 : 0, out DataCenter.API_SupportList);
                                }
                                C_Log.Print("    Found " + DataCenter.API_SupportList.Counts.ToString() + " data.");

                                for (int i = 0; i < DataCenter.API_SupportList.Counts; i++)
                                {
                                    // Because && binds tighter than ||, an entry is offered as an
                                    // update when it is Installed or Repair. In T mode only, it is
                                    // also offered when it is not marked TMode and is an MB_BIOS,
                                    // LED_FW or eSIO_FW entry.
                                    if (DataCenter.API_SupportList.info[i].Installed == Enum_LU_Installed.Installed
                                        || DataCenter.API_SupportList.info[i].Installed == Enum_LU_Installed.Repair
                                        || DataCenter.PlatformInfo.IsTMode && DataCenter.API_SupportList.info[i].Installed != Enum_LU_Installed.TMode
                                        && (DataCenter.API_SupportList.info[i].Type == Enum_ScanType.MB_BIOS || DataCenter.API_SupportList.info[i].Type == Enum_ScanType.LED_FW
                                        || DataCenter.API_SupportList.info[i].Type == Enum_ScanType.eSIO_FW))
                                    {
                                        Define_Package PackageBuffer = new Define_Package
                                        {
                                            DisplayStr = DataCenter.API_SupportList.info[i].Name,
                                            TypeID = DataCenter.API_SupportList.info[i].iType
                                        };

                                        // Entries whose type ID has no match in the base data type
                                        // table are dropped; a match supplies the type name and
                                        // level.
                                        iIndex = DataCenter._BaseData.List_LU_Type.FindIndex(x => x.TypeID == PackageBuffer.TypeID);
                                        if (iIndex > -1)
                                        {
                                            PackageBuffer.TypeName = DataCenter._BaseData.List_LU_Type[iIndex].TypeName;
                                            PackageBuffer.Level = DataCenter._BaseData.List_LU_Type[iIndex].Level;
                                            PackageBuffer.LocalVer = DataCenter.API_SupportList.info[i].LocalVersion;
                                            PackageBuffer.OnlineVer = DataCenter.API_SupportList.info[i].OnlineVersion;
                                            if (!string.IsNullOrWhiteSpace(DataCenter.API_SupportList.info[i].InfVersion))
                                            {
                                                // A non-blank INF version is stored as "INF-" plus
                                                // the version, so "10.1" becomes "INF-10.1";
                                                // otherwise Parameter stays null until the check
                                                // below.
                                                PackageBuffer.Parameter = "INF-" + DataCenter.API_SupportList.info[i].InfVersion;
                                            }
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
                                            // Parameter and HardwareId are changed from null to
                                            // empty, so every package added to the list carries
                                            // non-null strings in these two fields.
                                            if (PackageBuffer.Parameter == null)
                                            {
                                                PackageBuffer.Parameter = String.Empty;
                                            }
                                            if (PackageBuffer.HardwareId == null)
                                            {
                                                PackageBuffer.HardwareId = String.Empty;
                                            }
                                            DataCenter.List_Package_LU.Add(PackageBuffer);
                                        }
                                    }

                                    //Output Log
                                    C_Log.Print(string.Format("  Installed={0}", DataCenter.API_SupportList.info[i].Installed));
                                    C_Log.Print(string.Format("  Type={0}", DataCenter.API_SupportList.info[i].Type));

                                    // System Information
                                    if (DataCenter.API_SupportList.info[i].Installed == Enum_LU_Installed.Uninstalled
                                        || DataCenter.API_SupportList.info[i].Installed == Enum_LU_Installed.Repair
                                        || DataCenter.API_SupportList.info[i].Installed != Enum_LU_Installed.TMode
                                        && (DataCenter.API_SupportList.info[i].Type == Enum_ScanType.MB_BIOS
                                        || DataCenter.API_SupportList.info[i].Type == Enum_ScanType.VGA_BIOS
                                        || DataCenter.API_SupportList.info[i].Type == Enum_ScanType.LED_FW
                                        || DataCenter.API_SupportList.info[i].Type == Enum_ScanType.eSIO_FW))
                                    {
                                        // Reached when an entry passes the system information
                                        // filter. By the same precedence rule, it is Uninstalled
                                        // or Repair, or it is not marked TMode and is MB_BIOS,
                                        // VGA_BIOS, LED_FW or eSIO_FW, with no T mode check. A
                                        // Repair entry therefore lands in both lists.
                                        Define_Package PackageBuffer = new Define_Package
                                        {
                                            DisplayStr = DataCenter.API_SupportList.info[i].Name,
                                            TypeID = DataCenter.API_SupportList.info[i].iType
                                        };
                                        // Only matched types are kept, and system information
                                        // packages carry just the name, type ID, type name, local
                                        // version and install state.
                                        iIndex = DataCenter._BaseData.List_LU_Type.FindIndex(x => x.TypeID == PackageBuffer.TypeID);
                                        if (iIndex > -1)
                                        {
                                            PackageBuffer.TypeName = DataCenter._BaseData.List_LU_Type[iIndex].TypeName;
                                            PackageBuffer.LocalVer = DataCenter.API_SupportList.info[i].LocalVersion;
                                            PackageBuffer.Installed = DataCenter.API_SupportList.info[i].Installed;
                                            DataCenter.List_Package_SysInfo.Add(PackageBuffer);
                                        }
                                    }
                                }
                                }
                                finally
                                {
                                // The scan steps above run only while the MCU is suspended and,
                                // when needed, the display is disabled. Both are restored here,
                                // even when the scan throws.
                                if (DataCenter.IsSuspendMCU)
                                {
                                    C_Log.Print("Notify CC_Engine : Resume MCU");
                                    DataCenter.IsSuspendMCU = false;
                                    DataCenter.Transfer_ToAPI("Kernel", DataCenter.CMD_CC_Engine_ResumeMCU);
                                }
                                if (IsDisableDisplay)
                                {
                                    C_Log.Print("Notify EZ Display : Enable PELRAVEL Display");
                                    IsDisableDisplay = false;
                                    DataCenter.Transfer_ToAPI("EZ Display", DataCenter.CMD_EZ_Display_Enable);
                                }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the thread body is logged by its message only, and the
                    // completion steps below still run.
                    C_Log.Print(ex.Message);
                }
                C_Log.Print("Support parse data : finish.");
                // Set on every exit from the thread body, including when the network was
                // unavailable or an exception was caught, so Was_Completed does not mean that
                // packages were found.
                DataCenter.IsParsing = Enum_IsParsing.Was_Completed;
            });
            Thread_LU_Parse.Start();
        }

        /// <summary>
        /// Sends a GACollect request through the terminal client with app, API version, type name,
        /// file name and version joined as name=value pairs separated by &amp;. The type name is
        /// looked up by iType in the base data type table, so that table must be loaded and contain
        /// the type.
        /// </summary>
        internal void GA(string sName, int iType, string sVer)
        {
            int iIndex = DataCenter._BaseData.List_LU_Type.FindIndex(x => x.TypeID == iType);
            RequestData_Terminal SendObject = new RequestData_Terminal
            {
                Type = "GACollect",
                Content = "app=PELRAVEL Center&apiver=" + DataCenter.API_Version + "&type=" + DataCenter._BaseData.List_LU_Type[iIndex].TypeName + "&file=" + sName + "&Ver=" + sVer
            };
            EX_TerminalClient.SendContent(SendObject);
        }
        /// <summary>
        /// Reuses the shared CMD_ActionData buffer. Array.Resize keeps its first 8 bytes as the
        /// header and sets the length to 8 plus the payload, so "abc" gives 11 bytes and any longer
        /// earlier payload is cut off. The UTF-8 payload is then copied in from offset 8 before
        /// sending.
        /// </summary>
        internal void SendAction(string ActionData)
        {
            byte[] SendBuf = Encoding.UTF8.GetBytes(ActionData);
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + SendBuf.Length);
            Array.Copy(SendBuf, 0, DataCenter.CMD_ActionData, 8, SendBuf.Length);
            C_Client.SendData(9999, DataCenter.CMD_ActionData);
        }
        /// <summary>
        /// Copies an object by serializing it to XML in memory and reading it back, so only what
        /// XmlSerializer handles is copied: public read/write members of a public type with a
        /// parameterless constructor. Seeking back to the start is needed, or Deserialize would
        /// read from the end of the stream.
        /// </summary>
        internal T DeepCopy<T>(T RealObject)
        {
            using (Stream stream = new MemoryStream())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(stream, RealObject);
                stream.Seek(0, SeekOrigin.Begin);
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
