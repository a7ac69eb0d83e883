/*
 * Collects hardware details into the shared DataCenter.PlatformInfo and keeps track of which
 * plugin components want process-watch data. EX_HWInfo fills PlatformInfo lists from WMI rows, a
 * kernel info struct, the registry and a native DLL. It also writes monitor data to the registry
 * under HWInfo\Monitor and turns a comma-separated define string into DataCenter byte arrays for
 * DLL.DefineDataV1. EX_ProcessWatcher sends ProcessWatcher_Start or ProcessWatcher_Stop through
 * EX_TerminalClient as its component list changes, and passes each process info buffer to the
 * matching plugins. QueryDevice with CPU or ALL sets CPUInfo.Name, which QueryCPUInfo reads, so
 * that call has to come first.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Diagnostics;
using System.ServiceProcess;
using System.Net.Sockets;
using System.Threading;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Management;
using System.Threading.Tasks;
using CS_CommonAPI;
using Newtonsoft;
using Newtonsoft.Json;

namespace PELRAVEL.CentralServer
{
    /// <summary>
    /// Static helpers that fill DataCenter.PlatformInfo in place. Callers read the results from
    /// there; only QueryCPUInfo returns data directly.
    /// </summary>
    internal static class EX_HWInfo
    {
        /// <summary>
        /// Looks up _Name in the WMI row's DictData and converts the value with Convert.ToString.
        /// It returns "" when the name is blank or the key is missing, and also when conversion
        /// throws, after printing the message to the console.
        /// </summary>
        static string QueryPropertyStr(Struct_WMIData _WMIData, string _Name)
        {
            if (!String.IsNullOrWhiteSpace(_Name))
            {
                try
                {
                    object _value;
                    if (_WMIData.DictData.TryGetValue(_Name, out _value))
                    {
                        return Convert.ToString(_value);                        
                    }
                }
                catch (Exception OutEx)
                {
                    Console.WriteLine(OutEx.Message);
                }
            }
            return "";
        }
        /// <summary>
        /// Works like QueryPropertyStr but returns 0 for a blank name, a missing key or a failed
        /// conversion. For example, a non-numeric string or a value above Int32.MaxValue throws
        /// inside Convert.ToInt32, is caught, and gives 0. The Long, UInt and ULong variants below
        /// follow the same pattern with their own ranges.
        /// </summary>
        static int QueryPropertyInt(Struct_WMIData _WMIData, string _Name)
        {
            if (!String.IsNullOrWhiteSpace(_Name))
            {
                try
                {
                    object _value;
                    if (_WMIData.DictData.TryGetValue(_Name, out _value))
                    {
                        return Convert.ToInt32(_value);
                    }
                }
                catch (Exception OutEx)
                {
                    Console.WriteLine(OutEx.Message);
                }
            }
            return 0;
        }
        static long QueryPropertyLong(Struct_WMIData _WMIData, string _Name)
        {
            if (!String.IsNullOrWhiteSpace(_Name))
            {
                try
                {
                    object _value;
                    if (_WMIData.DictData.TryGetValue(_Name, out _value))
                    {
                        return Convert.ToInt64(_value);
                    }
                }
                catch (Exception OutEx)
                {
                    Console.WriteLine(OutEx.Message);
                }
            }
            return 0;
        }
        static uint QueryPropertyUInt(Struct_WMIData _WMIData, string _Name)
        {
            if (!String.IsNullOrWhiteSpace(_Name))
            {
                try
                {
                    object _value;
                    if (_WMIData.DictData.TryGetValue(_Name, out _value))
                    {
                        return Convert.ToUInt32(_value);
                    }
                }
                catch (Exception OutEx)
                {
                    Console.WriteLine(OutEx.Message);
                }
            }
            return 0;
        }
        static ulong QueryPropertyULong(Struct_WMIData _WMIData, string _Name)
        {
            if (!String.IsNullOrWhiteSpace(_Name))
            {
                try
                {
                    object _value;
                    if (_WMIData.DictData.TryGetValue(_Name, out _value))
                    {
                        return Convert.ToUInt64(_value);
                    }
                }
                catch (Exception OutEx)
                {
                    Console.WriteLine(OutEx.Message);
                }
            }
            return 0;
        }        
        /// <summary>
        /// Returns the Win32_Processor rows from WMI and copies core and logical processor counts
        /// from the first row into CPUInfo. A null query result is returned as null. Any exception
        /// gives an empty list instead.
        /// </summary>
        internal static List<Struct_WMIData> QueryCPUInfo()
        {
            List<Struct_WMIData> _Lits_WMIData = null;                     

            try
            {
                _Lits_WMIData = EX_WMI.QueryCIMV2("SELECT * FROM Win32_Processor");
                if (_Lits_WMIData != null && _Lits_WMIData.Count > 0)
                {
                    // Reads the CPU name that QueryDevice stored from the registry. If Name is
                    // still null, ToUpper throws and the catch below runs, leaving Cores and
                    // LogicalProcessors unchanged. Only row 0 is used, so on a machine with
                    // several processor rows the counts come from the first one only.
                    DataCenter.PlatformInfo.CPUInfo.IsIntel = (DataCenter.PlatformInfo.CPUInfo.Name.ToUpper().Contains("INTEL")) ? true : false;                   
                    DataCenter.PlatformInfo.CPUInfo.Cores = QueryPropertyInt(_Lits_WMIData[0], "NumberOfCores");                    
                    DataCenter.PlatformInfo.CPUInfo.LogicalProcessors = QueryPropertyInt(_Lits_WMIData[0], "NumberOfLogicalProcessors");                    
                }
                return _Lits_WMIData;
            }
            catch (Exception OutEx)
            {
                _Lits_WMIData = new List<Struct_WMIData>();
                C_Log.Print("Query CPU info error : " + OutEx.Message);
            }
            return _Lits_WMIData;
        }
        /// <summary>
        /// Copies the kernel info arrays into PlatformInfo lists, choosing branches by _QueryType;
        /// ALL runs every branch. The VGA list is built only while it is null, so later calls keep
        /// it. The Audio, LAN, HID and disk lists are replaced on every matching call.
        /// </summary>
        internal static void QueryDevice(Struct_KernelInfo _KernelInfo, QueryType _QueryType)
        {
			if (_QueryType==QueryType.ALL||_QueryType==QueryType.VGA)
            {
				if (DataCenter.PlatformInfo.VGAInfo == null)
				{
					DataCenter.PlatformInfo.VGAInfo = new List<Struct_VGAInfo>();
					string[] _vga_deviceID_serialNumber = null;
					try
					{
						// The DLL returns a flat comma list read as device ID and serial pairs,
						// for example "A,1,B,2" gives pairs (A,1) and (B,2). An odd count means
						// the pairs cannot be aligned, so the whole list is dropped and no serials
						// are applied.
						_vga_deviceID_serialNumber = DLL.Get_VGA_DeviceID_SerialNumber().Split(',');
						if (_vga_deviceID_serialNumber.Length % 2 != 0)
						{
							_vga_deviceID_serialNumber = new string[0];
						}
					}
					catch
					{
						_vga_deviceID_serialNumber = new string[0]; C_Log.Print("  Get VGA deviceID SerialNumber error");
					}
					if (_vga_deviceID_serialNumber == null)
					{
						_vga_deviceID_serialNumber = new string[0];
					}
					for (int i = 0; i < _KernelInfo.VGAInfo_Len; i++)
					{
						Struct_VGAInfo _VGAInfo = new Struct_VGAInfo();
						_VGAInfo.HardwareID = _KernelInfo.VGAInfo[i].HardwareID;
						_VGAInfo.Chipset = _KernelInfo.VGAInfo[i].Chipset;
						_VGAInfo.DriverVer = _KernelInfo.VGAInfo[i].DriverVer;
						_VGAInfo.VBIOSVer = _KernelInfo.VGAInfo[i].VBIOSVer;
						_VGAInfo.Provider = _KernelInfo.VGAInfo[i].Provider;
						_VGAInfo.Manufacturer = _KernelInfo.VGAInfo[i].Manufacturer;
						// Steps through the pairs two entries at a time. The first device ID that
						// contains this adapter's HardwareID replaces Manufacturer with "*" plus
						// the serial. An empty HardwareID is contained in any string, so it
						// matches the first pair.
						for (int j = 0; j < _vga_deviceID_serialNumber.Length; j = j + 2)
						{
							if (_vga_deviceID_serialNumber[j].Contains(_KernelInfo.VGAInfo[i].HardwareID))
							{
								if (j + 1 < _vga_deviceID_serialNumber.Length)
								{
									_VGAInfo.Manufacturer = "*" + _vga_deviceID_serialNumber[j + 1];
									break;
								}
							}
						}
						DataCenter.PlatformInfo.VGAInfo.Add(_VGAInfo);
					}
				}                
            }			
            // Each loop runs to the matching _Len field rather than to the array's length, so only
            // the first _Len entries of the kernel arrays are copied.
            if (_QueryType == QueryType.ALL || _QueryType == QueryType.Audio)
            {
                DataCenter.PlatformInfo.AudioInfo = new List<Struct_DriverInfo>();
                for (int i = 0; i < _KernelInfo.AudioInfo_Len; i++)
                {
                    Struct_DriverInfo _AudioInfo = new Struct_DriverInfo();
                    _AudioInfo.HardwareID = _KernelInfo.AudioInfo[i].HardwareID;
                    _AudioInfo.Chipset = _KernelInfo.AudioInfo[i].Chipset;
                    _AudioInfo.DriverVer = _KernelInfo.AudioInfo[i].DriverVer;
                    _AudioInfo.Manufacturer = _KernelInfo.AudioInfo[i].Manufacturer;
                    _AudioInfo.Provider = _KernelInfo.AudioInfo[i].Provider;
                    _AudioInfo.DisplayName = _KernelInfo.AudioInfo[i].DisplayName;
                    DataCenter.PlatformInfo.AudioInfo.Add(_AudioInfo);
                }
            }
            if (_QueryType == QueryType.ALL || _QueryType == QueryType.LAN)
            {
                DataCenter.PlatformInfo.LANInfo = new List<Struct_DriverInfo>();
                for (int i = 0; i < _KernelInfo.LANInfo_Len; i++)
                {
                    Struct_DriverInfo _LANInfo = new Struct_DriverInfo();
                    _LANInfo.HardwareID = _KernelInfo.LANInfo[i].HardwareID;
                    _LANInfo.Chipset = _KernelInfo.LANInfo[i].Chipset;
                    _LANInfo.DriverVer = _KernelInfo.LANInfo[i].DriverVer;
                    _LANInfo.Manufacturer = _KernelInfo.LANInfo[i].Manufacturer;
                    _LANInfo.Provider = _KernelInfo.LANInfo[i].Provider;
                    _LANInfo.DisplayName = _KernelInfo.LANInfo[i].DisplayName;
                    DataCenter.PlatformInfo.LANInfo.Add(_LANInfo);
                }
            }
            if (_QueryType == QueryType.ALL || _QueryType == QueryType.HID)
            {
                DataCenter.PlatformInfo.HIDInfo = new List<Struct_DriverInfo>();
                for (int i = 0; i < _KernelInfo.HIDInfo_Len; i++)
                {
                    Struct_DriverInfo _HIDInfo = new Struct_DriverInfo();
                    _HIDInfo.HardwareID = _KernelInfo.HIDInfo[i].HardwareID;
                    _HIDInfo.Chipset = _KernelInfo.HIDInfo[i].Chipset;
                    _HIDInfo.DriverVer = _KernelInfo.HIDInfo[i].DriverVer;
                    _HIDInfo.Manufacturer = _KernelInfo.HIDInfo[i].Manufacturer;
                    _HIDInfo.Provider = _KernelInfo.HIDInfo[i].Provider;
                    _HIDInfo.DisplayName = _KernelInfo.HIDInfo[i].DisplayName;
                    DataCenter.PlatformInfo.HIDInfo.Add(_HIDInfo);
                }
            }
            if (_QueryType == QueryType.ALL || _QueryType == QueryType.DISKDRIVE)
            {
                DataCenter.PlatformInfo.DISKInfo = new List<Struct_DriverInfo>();
                for (int i = 0; i < _KernelInfo.DISKInfo_Len; i++)
                {
                    Struct_DriverInfo _DISKInfo = new Struct_DriverInfo();
                    _DISKInfo.HardwareID = _KernelInfo.DISKInfo[i].HardwareID;
                    _DISKInfo.Chipset = _KernelInfo.DISKInfo[i].Chipset;
                    _DISKInfo.DriverVer = _KernelInfo.DISKInfo[i].DriverVer;
                    _DISKInfo.Manufacturer = _KernelInfo.DISKInfo[i].Manufacturer;
                    _DISKInfo.Provider = _KernelInfo.DISKInfo[i].Provider;
                    _DISKInfo.DisplayName = _KernelInfo.DISKInfo[i].DisplayName;
                    DataCenter.PlatformInfo.DISKInfo.Add(_DISKInfo);
                }
            }
            if (_QueryType == QueryType.ALL || _QueryType == QueryType.CPU)
            {
                // Sets the CPU name from the registry value HWInfo\CPU "CPU Model". QueryCPUInfo
                // derives IsIntel from this name.
                DataCenter.PlatformInfo.CPUInfo.Name = C_Registry.GetKeyValue("HWInfo\\CPU", "CPU Model");
            }
            // Monitors are re-read for ALL, for Monitor and also for HID, so an HID refresh
            // rebuilds the monitor list and its registry copy.
            if (_QueryType==QueryType.ALL||_QueryType == QueryType.HID||_QueryType==QueryType.Monitor)
            {
                QueryMonitorInfo();
            }
        }
        /// <summary>
        /// Rebuilds the monitor list from the monitor service's Enum key. It deletes the
        /// HWInfo\Monitor registry subtree first, so no entries from an earlier, larger count
        /// remain. It then writes back the count and one DeviceID_n value per monitor. Any
        /// exception is logged and leaves the list partly filled.
        /// </summary>
        internal static void QueryMonitorInfo()
		{
			try
			{
				C_Registry.DeleteSubKeyTree("HWInfo", "Monitor");

				if (DataCenter.PlatformInfo.MonitorInfo == null) DataCenter.PlatformInfo.MonitorInfo = new List<Struct_MonitorInfo>();
				else DataCenter.PlatformInfo.MonitorInfo.Clear();
				// Count says how many values named "0", "1" and so on exist under the Enum key,
				// each holding a device instance path.
				int iMonitorCounts = C_Registry.GetExternKeyIntValue(@"SYSTEM\CurrentControlSet\Services\monitor\Enum", "Count");
				C_Registry.SetKeyValue("HWInfo\\Monitor", "Counts", iMonitorCounts, Microsoft.Win32.RegistryValueKind.DWord);
				C_Log.Print("  iMonitorCounts : " + iMonitorCounts.ToString());
				for (int i = 0; i < iMonitorCounts; i++)
				{
					Struct_MonitorInfo _MonitorInfo = new Struct_MonitorInfo();
					// DisplayID is assigned by position rather than read from the system: i = 0
					// gives \\.\DISPLAY1 and i = 1 gives \\.\DISPLAY2.
					_MonitorInfo.DisplayID = string.Format(@"\\.\DISPLAY{0}", i + 1);
					_MonitorInfo.Position = new POINTL();
					string _device = C_Registry.GetExternKeyValue(@"SYSTEM\CurrentControlSet\Services\monitor\Enum", i.ToString());
					if (!string.IsNullOrWhiteSpace(_device))
					{
						// Only a path with exactly three backslash-separated parts yields a
						// DeviceID, taken from the middle part: "A\B\C" gives "B". Any other shape
						// leaves DeviceID unset.
						string[] _arrdevice = _device.Split(new char[] { '\\' });
						if (_arrdevice != null && _arrdevice.Length == 3) _MonitorInfo.DeviceID = _arrdevice[1];
						_device = string.Format(@"SYSTEM\CurrentControlSet\Enum\{0}\Device Parameters", _device);
						_MonitorInfo.Model = "";
					}
					DataCenter.PlatformInfo.MonitorInfo.Add(_MonitorInfo);

					C_Log.Print(string.Format("  Query monitorinfo [{0}] >> DisplayID : {1}, DeviceID : {2}", i, _MonitorInfo.DisplayID, _MonitorInfo.DeviceID));

					// Indexing MonitorInfo by i matches _MonitorInfo because the list was emptied
					// before the loop and gets exactly one entry per pass.
					C_Registry.SetKeyValue("HWInfo\\Monitor", "DeviceID_" + i.ToString(), DataCenter.PlatformInfo.MonitorInfo[i].DeviceID, Microsoft.Win32.RegistryValueKind.String);
				}
			}
			catch (Exception OutEx)
			{ 
				C_Log.Print("Query monitor info error : " + OutEx.Message); 
			}
        }
        /// <summary>
        /// Rebuilds the monitor read/write define bytes from Define_Device_RWData and hands them to
        /// the DLL. The arrays are cleared first so bytes from an earlier definition do not carry
        /// over. ArrByte_FWVer and ArrByte_ModelIndex keep their current size and are filled in
        /// place, so hex longer than the array throws an index error, which this method does not
        /// catch.
        /// </summary>
        internal static void DefineData()
        {
            C_Log.Print("Parse monitor define data.");
            Array.Clear(DataCenter.ArrByte_FWVer, 0, DataCenter.ArrByte_FWVer.Length);
            Array.Clear(DataCenter.ArrByte_FWVer_Deny, 0, DataCenter.ArrByte_FWVer_Deny.Length);
            Array.Clear(DataCenter.ArrByte_ModelIndex, 0, DataCenter.ArrByte_ModelIndex.Length);
            if (!String.IsNullOrWhiteSpace(DataCenter._BaseData._DefineData.Define_Device_RWData))
            {
                string[] _DefineDataSet = DataCenter._BaseData._DefineData.Define_Device_RWData.Split(new char[] { ',' });
                // Only a string with exactly five comma fields is parsed. Any other count leaves
                // the arrays cleared and skips the DLL call.
                if (_DefineDataSet.Length == 5)
                {
                    // The first field holds one or more device paths separated by semicolons.
                    string[] _DevicePath = _DefineDataSet[0].Split(';');
                    if (_DefineDataSet[1].Length % 2 == 0)
                    {
                        // Reads two hex characters per byte: "0A1B" gives 0x0A at index 0 and 0x1B
                        // at index 1. An odd-length field is skipped and the array stays all zero.
                        for (int i = 0; i < _DefineDataSet[1].Length; i = i + 2) DataCenter.ArrByte_FWVer[i / 2] = Convert.ToByte(_DefineDataSet[1].Substring(i, 2), 16);
                    }
                    if (_DefineDataSet[2].Length % 2 == 0)
                    {
                        // The deny list is resized to exactly the number of parsed bytes. When its
                        // field has odd length it keeps its old size, but its contents are already
                        // cleared.
                        Array.Resize(ref DataCenter.ArrByte_FWVer_Deny, _DefineDataSet[2].Length / 2);
                        for (int i = 0; i < _DefineDataSet[2].Length; i = i + 2) DataCenter.ArrByte_FWVer_Deny[i / 2] = Convert.ToByte(_DefineDataSet[2].Substring(i, 2), 16);
                    }
                    if (_DefineDataSet[3].Length % 2 == 0)
                    {
                        for (int i = 0; i < _DefineDataSet[3].Length; i = i + 2) DataCenter.ArrByte_ModelIndex[i / 2] = Convert.ToByte(_DefineDataSet[3].Substring(i, 2), 16);
                    }
                    // Each verify entry is four hex characters, an offset byte followed by a data
                    // byte: "0310" gives offset 0x03 and data 0x10. Both arrays are sized to the
                    // number of entries.
                    if (_DefineDataSet[4].Length % 4 == 0)
                    {
                        Array.Resize(ref DataCenter.ArrByte_ModelIndex_VerfiyOffset, _DefineDataSet[4].Length / 4);
                        Array.Resize(ref DataCenter.ArrByte_ModelIndex_VerfiyData, _DefineDataSet[4].Length / 4);
                        for (int i = 0; i < _DefineDataSet[4].Length; i = i + 4)
                        {
                            DataCenter.ArrByte_ModelIndex_VerfiyOffset[i / 4] = Convert.ToByte(_DefineDataSet[4].Substring(i, 2), 16);
                            DataCenter.ArrByte_ModelIndex_VerfiyData[i / 4] = Convert.ToByte(_DefineDataSet[4].Substring(i + 2, 2), 16);
                        }
                    }
                    // The lengths passed come from the arrays themselves. For FW_Ver and
                    // ModelIndex this is the full buffer size, not the number of bytes parsed.
                    DLL.DefineDataV1(_DevicePath, _DevicePath.Length, DataCenter.ArrByte_FWVer, DataCenter.ArrByte_FWVer.Length, DataCenter.ArrByte_FWVer_Deny, DataCenter.ArrByte_FWVer_Deny.Length, DataCenter.ArrByte_ModelIndex, DataCenter.ArrByte_ModelIndex.Length, DataCenter.ArrByte_ModelIndex_VerfiyOffset, DataCenter.ArrByte_ModelIndex_VerfiyData, DataCenter.ArrByte_ModelIndex_VerfiyOffset.Length);
                }
            }
        }
        /// <summary>
        /// Rebuilds HIDInfo_Ext from a DLL string whose records are separated by ';' and whose
        /// fields are separated by ','. Records with fewer than four fields are skipped. Fields are
        /// read as decimal bytes: "path,1,2,3" gives FW_HighVersion 1, FW_LowVersion 2 and
        /// ModelIndex 3. A value outside 0 to 255 or a non-number throws into the outer catch,
        /// which ends parsing but keeps the entries already added.
        /// </summary>
        internal static void QueryHIDInfo_Ext()
        {
            try
            {
                if (DataCenter.PlatformInfo.HIDInfo_Ext == null) DataCenter.PlatformInfo.HIDInfo_Ext = new List<Struct_Ext_HIDInfo_V1>();
                else DataCenter.PlatformInfo.HIDInfo_Ext.Clear();
				// While any process named WinISPTool is running, the query is skipped and the list
				// is left empty. The early return below also skips the "End" log line.
				if(Process.GetProcessesByName("WinISPTool").Length == 0)
                {
                    C_Log.Print("Parse HID Info ext data (Start).");
                    string strResult = DLL.GetExt_HIDInfo();
                    if (!String.IsNullOrWhiteSpace(strResult))
                    {
                        string[] _Arrstr = strResult.Split(';');
                        for (int i = 0; i < _Arrstr.Length; i++)
                        {
                            string[] _arrstr_sec = _Arrstr[i].Split(new char[] { ',' });
                            if (_arrstr_sec.Length > 3)
                            {
                                Struct_Ext_HIDInfo_V1 _HIDInfo_Ext = new Struct_Ext_HIDInfo_V1
                                {
                                    DevicePath = _arrstr_sec[0],
                                        FW_HighVersion = Convert.ToByte(_arrstr_sec[1]),
                                        FW_LowVersion = Convert.ToByte(_arrstr_sec[2]),
                                        ModelIndex = Convert.ToByte(_arrstr_sec[3])
                                };
                                DataCenter.PlatformInfo.HIDInfo_Ext.Add(_HIDInfo_Ext);
                            }
                        }
                    }
                }
                else
                {
                    C_Log.Print("Parse HID Info ext data (operation skipped due to WinISPTool).");
                    return;
                }
                C_Log.Print("Parse HID Info ext data (End).");
            }
            catch(Exception OutEx){C_Log.Print("Query HID Info extend error : " + OutEx.Message);}
        }
        /// <summary>
        /// Selects branches in QueryDevice. ALL runs every branch, while Monitor only triggers
        /// QueryMonitorInfo.
        /// </summary>
        internal enum QueryType
        {
            ALL = 0,
            VGA = 1,
            Audio = 2,
            LAN = 3,
            HID = 4,
            DISKDRIVE = 5,
            CPU = 6,
            Monitor = 7
        }        
    }
    /// <summary>
    /// Keeps per-instance state: the names of components that asked for process-watch data, and the
    /// last process info buffer received.
    /// </summary>
    class EX_ProcessWatcher
    {
        /// <summary>
        /// Starts as an empty array, so QueryFocusPInfo returns zero bytes until the first
        /// TransferPInfo call.
        /// </summary>
        byte[] ArrPInfo = new byte[0];
        /// <summary>
        /// Names are stored at most once; RegisterComponent checks before adding.
        /// </summary>
        List<string> ArrComponent = new List<string>();                    
        internal EX_ProcessWatcher()
        {
        }
        /// <summary>
        /// After the add the count is always above zero, so every call sends ProcessWatcher_Start,
        /// even for a name that was already registered. The terminal's reply is not checked.
        /// </summary>
        internal void RegisterComponent(string ComponentName)
        {
            C_Log.Print("Register component : " + ComponentName);
            if (!ArrComponent.Contains(ComponentName)) ArrComponent.Add(ComponentName);
            if (ArrComponent.Count > 0)
            {
                RequestData_Terminal _RequestData_Terminal = new RequestData_Terminal();
                _RequestData_Terminal.Type = "ProcessWatcher_Start";
                _RequestData_Terminal.Content = "";
                string strResult = EX_TerminalClient.SendContent(_RequestData_Terminal);
            }
        }
        /// <summary>
        /// Removing an absent name changes nothing. ProcessWatcher_Stop is sent whenever the list
        /// is empty afterwards, which includes unregistering from a list that was already empty.
        /// </summary>
        internal void UnRegisterComponent(string ComponentName)
        {
            C_Log.Print("UnRegister component : " + ComponentName);
            ArrComponent.Remove(ComponentName);
            if (ArrComponent.Count == 0)
            {
                RequestData_Terminal _RequestData_Terminal = new RequestData_Terminal();
                _RequestData_Terminal.Type = "ProcessWatcher_Stop";
                _RequestData_Terminal.Content = "";
                string strResult = EX_TerminalClient.SendContent(_RequestData_Terminal);
            }
        }
        /// <summary>
        /// Re-sends ProcessWatcher_Start for the current components, up to 15 tries one second
        /// apart, stopping early when the terminal replies "OK". The task is stored in DataCenter
        /// so that a second call while it is Running does not start another retry loop.
        /// </summary>
        internal void ResumeRegisterComponent()
        {
            C_Log.Print("Resume register component [" + String.Join(",", ArrComponent) + "].");
            if (ArrComponent.Count > 0)
            {
                if (DataCenter.Task_ResumeRegisterComponent!=null && DataCenter.Task_ResumeRegisterComponent.Status==TaskStatus.Running)
                {
                    C_Log.Print("Resume register is already running. Skip.");
                }
                else
                {
                    DataCenter.Task_ResumeRegisterComponent = new Task(() =>
                    {
                        for (int i = 1; i <= 15; i++)
                        {
                            RequestData_Terminal _RequestData_Terminal = new RequestData_Terminal() { Type = "ProcessWatcher_Start", Content = "" };
                            string strResult_Terminal = EX_TerminalClient.SendContent(_RequestData_Terminal);
                            C_Log.Print(String.Format("  Resume register [{0}] >> {1}.", i, strResult_Terminal));
                            if (strResult_Terminal.Equals("OK")) return;
                            System.Threading.Thread.Sleep(1000);
                        }
                    });
                    DataCenter.Task_ResumeRegisterComponent.Start();
                }
            }
        }
        /// <summary>
        /// Copies the buffer into ArrPInfo, then into C_Features.CMD_ProcessWatcher_Response
        /// starting at offset 8. Array.Resize keeps the first 8 bytes as they were, so only the
        /// part after them changes: a 20-byte buffer makes the response 28 bytes and fills bytes 8
        /// to 27. Only plugins whose ComponentName is registered receive the shared response array.
        /// An exception from one plugin is ignored so the rest still receive it.
        /// </summary>
        internal void TransferPInfo(byte[] PInfo)
        {
            if (!(ArrPInfo.Length == PInfo.Length)) Array.Resize(ref ArrPInfo, PInfo.Length);
            Array.Copy(PInfo, ArrPInfo, PInfo.Length);
            Array.Resize(ref C_Features.CMD_ProcessWatcher_Response, 8 + ArrPInfo.Length);
            Array.Copy(ArrPInfo, 0, C_Features.CMD_ProcessWatcher_Response, 8, ArrPInfo.Length);
            for (int i = 0; i < DataCenter.DynamicLoading.List_IPlugin_SDK.Count; i++)
            {
                if (ArrComponent.Contains(DataCenter.DynamicLoading.List_IPlugin_SDK[i].ComponentName))
                {
                    if (DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin != null)
                    {
                        try
                        {
                            DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin.Transfer_Command(C_Features.CMD_ProcessWatcher_Response);
                        }
                        catch { }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the internal array itself. Its contents change when a later TransferPInfo call
        /// has the same length. A call with a different length resizes into a new array, so a
        /// reference taken earlier no longer sees new data.
        /// </summary>
        internal byte[] QueryFocusPInfo()
        {
            C_Log.Print("QueryFocusPInfo");
            return ArrPInfo;
        }
    }
}
