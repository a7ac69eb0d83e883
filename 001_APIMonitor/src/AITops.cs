/*
 * Gathers AI-performance figures for the machine from two sources. The first is a set of
 * colon-separated text tables, looked up by processor name, which give an NPU TOPS value and GPU
 * TOPS and CUDA-core counts. The second is the NVChecker helper, reached over a named pipe, which
 * gives GPU TOPS plus the _sFlops/_dFlops values. StartClient launches the helper through a
 * service and then loops while _running. Each pass checks a registry OnOff flag, sends one request
 * per pipe connection and hands the reply to spilterReceivedData, which sets the public fields and
 * can end the loop. ReadNVClocksAndTemperature reads live clocks and temperature from nvml.dll
 * directly. Most failures are caught and logged through WriteLog.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using static API_Monitor.PerformanceMonitor;
using System.Diagnostics;
using NamedPipeClientLib;
using Microsoft.Win32;

namespace API_Monitor
{
    internal class AITops
    {
        /// <summary>
        /// Parsed from the pipe reply. Set to -1 on a "NoSupport" reply and to 0 when the helper
        /// reports nothing.
        /// </summary>
        public double _sFlops;
        public double _dFlops;
        /// <summary>
        /// Last result of ReadCPUAITopsDataFromTxtInFirstTime; 0 when no table line matches or
        /// reading fails.
        /// </summary>
        public int _npuAiTops;
        public int _gpuAiTops;
        /// <summary>
        /// Counts consecutive non-timeout failures in StartClient's loop and is reset after each
        /// received reply. Starting from 0, errors take it to 1, 2 and 3, and the fourth error in a
        /// row stops the loop.
        /// </summary>
        public int _getNVDataErrorCount;
        /// <summary>
        /// Set when pipe querying ends for good (repeated errors, an all-zero reply or a
        /// completed-without-match reply). A "NoSupport" reply stops the loop without setting it.
        /// </summary>
        public bool _noNeedToUpdateNVTops = false;
        /// <summary>
        /// Tested only at the top of each StartClient pass, so clearing it takes effect after the
        /// current pass and its sleeps finish.
        /// </summary>
        public bool _running;
        private int _queryLeavingCnt;
        private bool _inMonitorPage;
        /// <summary>
        /// Number of exceptions already logged by ReadCPUAITopsDataFromTxtInFirstTime; at most five
        /// are written, later failures just return 0.
        /// </summary>
        private int cPUAITopsWriteLog;
        /// <summary>
        /// Same five-entry log limit for ReadGPUAITopsAndGPUCUDACoreDataFromTxtInFirstTime.
        /// </summary>
        private int gPUAITopsAndGPUCUDACoreWriteLog;

        /// <summary>
        /// Appends one line to MonitorAIData.txt under the 32-bit Program Files log folder,
        /// creating the folder first if needed. Any I/O or permission error is swallowed, so
        /// logging never interrupts the caller.
        /// </summary>
        public static void WriteLog(string sLog)
        {
            try
            {
                string logDir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\MSI Center\Log\Monitor";
                
                // An empty message becomes "\n", and WriteLine adds its own newline, which leaves
                // an untimestamped blank separator line.
                if (sLog == "")
                {
                    sLog = "\n";
                }
                else
                {
                    sLog = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + sLog;
                }
                                
                if (!Directory.Exists(logDir))
                {
                    Directory.CreateDirectory(logDir);
                }

                // Opens the file in append mode and disposes the writer on every call, so the file
                // is not held open between messages.
                using (StreamWriter writer = new StreamWriter(logDir + @"\MonitorAIData.txt", true))
                {
                    writer.WriteLine(sLog);
                }
                
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Filled in place by nvmlDeviceGetUtilizationRates, so the two uint fields must keep this
        /// order and width to match the native layout.
        /// </summary>
        private struct Utilization
        {
            public uint gpu;  // GPU Utilization
            public uint memory;  // Memory Utilization
        };

        // nvmlClockType_t 列舉
        private enum nvmlClockType_t
        {
            NVML_CLOCK_GRAPHICS = 0, // 圖形時鐘
            NVML_CLOCK_SM = 1,       // 流處理器時鐘
            NVML_CLOCK_MEM = 2,      // 記憶體時鐘
            NVML_CLOCK_VIDEO = 3     // 視訊時鐘
        }

        /// <summary>
        /// P/Invoke bindings to nvml.dll. Each returns NVML's status code, where 0 means success.
        /// The library is loaded on the first call, so a missing DLL surfaces as an exception from
        /// that call.
        /// </summary>
        private class NVWarrper
        {
            private const string NVML_LIBRARY = "nvml.dll";

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.StdCall)]
            public static extern int nvmlInit();

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
            public static extern int nvmlDeviceGetCount(ref int deviceCount);

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
            public static extern int nvmlDeviceGetHandleByIndex(int index, ref IntPtr device);

            /// <summary>
            /// The caller supplies the byte buffer and its length, and NVML writes a
            /// null-terminated name into it.
            /// </summary>
            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
            public static extern int nvmlDeviceGetName(IntPtr device, byte[] name, uint length);

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
            public static extern int nvmlDeviceGetUtilizationRates(IntPtr device, ref Utilization utilization);

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
            public static extern int nvmlDeviceGetClockInfo(IntPtr device, nvmlClockType_t clockType, ref int clockMHz);

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
            public static extern int nvmlShutdown();

            /// <summary>
            /// sensorType 0 is NVML_TEMPERATURE_GPU, in degrees Celsius.
            /// </summary>
            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
            public static extern int nvmlDeviceGetTemperature(IntPtr device, int sensorType, ref uint temperature);
        }

        /// <summary>
        /// Set only after nvmlInit returns 0, so a failed init is retried on the next read; nothing
        /// in this class clears it.
        /// </summary>
        private bool _nvmlInitialized;

        /// <summary>
        /// The first NVIDIA card's graphics and memory clocks (MHz) and temperature (Celsius) through
        /// NVML; false when nvml.dll, an entry point or the card can't be reached.
        /// </summary>
        internal bool ReadNVClocksAndTemperature(out int gpuClock, out int memClock, out uint temperature)
        {
            // Out parameters must be assigned before any return. On a false result, values read
            // before the failing NVML call may remain in the earlier outs.
            gpuClock = 0;
            memClock = 0;
            temperature = 0;
            try
            {
                if (!_nvmlInitialized)
                {
                    if (NVWarrper.nvmlInit() != 0)
                        return false;
                    _nvmlInitialized = true;
                }
                IntPtr device = IntPtr.Zero;
                // The && chain stops at the first non-zero status, skipping the remaining reads.
                // Only device index 0 is queried, and sensor 0 is the GPU temperature described on
                // the binding.
                return NVWarrper.nvmlDeviceGetHandleByIndex(0, ref device) == 0
                    && NVWarrper.nvmlDeviceGetClockInfo(device, nvmlClockType_t.NVML_CLOCK_GRAPHICS, ref gpuClock) == 0
                    && NVWarrper.nvmlDeviceGetClockInfo(device, nvmlClockType_t.NVML_CLOCK_MEM, ref memClock) == 0
                    && NVWarrper.nvmlDeviceGetTemperature(device, 0, ref temperature) == 0;
            }
            catch (Exception)
            {
                // A missing nvml.dll or entry point throws DllNotFoundException or
                // EntryPointNotFoundException, which ends up here as a false result.
                return false;
            }
        }

        /// <summary>
        /// Starts NVChecker.exe from the platform's Monitor folder through the named-pipe service
        /// client. It is called before the polling loop and again on every active pass, so a helper
        /// killed after an error is relaunched on the next pass.
        /// </summary>
        private void ExecuteNVProgram()
        {
            WriteLog("ExecuteNVProgram");
            try
            {
                // If a process with that name is already running, the call returns immediately, so
                // repeated calls from the loop cost only a process lookup.
                bool checkResult = Process.GetProcessesByName("NVChecker").Length > 0;
                if (checkResult)
                    return;

                int processid = -1;
                bool isSuccess = false;
                ProcessStartInfo CreateProcessStartInfo = new ProcessStartInfo();
                CreateProcessStartInfo.FileName = DataCenter.PlatformInfo.Path_Root + @"Monitor\NVChecker.exe";
                WriteLog("RunExecutableByService FileName=" + CreateProcessStartInfo.FileName);
                CreateProcessStartInfo.WorkingDirectory = Path.GetDirectoryName(CreateProcessStartInfo.FileName);
                // Output and error redirection require UseShellExecute to be false.
                CreateProcessStartInfo.UseShellExecute = false;
                CreateProcessStartInfo.RedirectStandardOutput = true;
                CreateProcessStartInfo.RedirectStandardError = true;
                CreateProcessStartInfo.CreateNoWindow = true;
                string message = NamedPipeClientLib.NativeNamedPipeClient.RunExecutableByService(
                CreateProcessStartInfo,
                out processid,
                out isSuccess);
                // The pid and success flag are only logged; nothing here waits for the helper to
                // be ready.
                WriteLog(string.Format("RunExecutableByService result={0}, pid={1}, msg={2}", isSuccess, processid, message));

            }
            catch (Exception ex)
            {
                WriteLog("ExecuteNVProgram error:" + ex.Message);
            }
        }

        /// <summary>
        /// Blocks the calling thread until _running becomes false. gPUName is sent verbatim in
        /// every request. Pass timing: about 1 s while monitoring is off, 2 s after a reply, and
        /// 2.5 s after a timeout or error.
        /// </summary>
        public void StartClient(string gPUName = "123")
        {
            WriteLog("gpuname :" + gPUName);
            this._running = true;
            _getNVDataErrorCount = 0;
            
            ExecuteNVProgram();
            // Gives the newly launched helper 300 ms before the first pipe connection attempt.
            Thread.Sleep(300);
            while(_running)
            {
                try
                {
                    int onOff = 0;
                    // The value may be stored as a DWORD or as a numeric string. A missing key,
                    // any other type or unparsable text leaves onOff at 0, which counts as off.
                    object onOffValue = Registry.GetValue(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Monitor", 
                        "OnOff", 
                        null);
                    if (onOffValue is int intValue)
                    {
                        onOff = intValue;
                    }
                    else if (onOffValue is string strValue && int.TryParse(strValue, out int parsedIntValue))
                    {
                        onOff = parsedIntValue;
                    }
                    if (onOff != 1)
                    {
                        // The continue skips the rest of the pass, including the 2 s delay at its
                        // end, so the off state is re-checked about once a second.
                        Thread.Sleep(1000);
                        continue;
                    }

                    // Reads the same OnOff setting again through C_Registry. A result of 0, which
                    // includes a failed read, skips the pass the same way.
                    if (queryLeavingSignal() == 0)
                    {
                        Thread.Sleep(1000);
                        WriteLog("queryLeavingSignal() == 0, stopping loop...");
                        continue;
                    }

                    ExecuteNVProgram();

                    // A fresh connection is made on every pass and disposed at the end of the
                    // block, so each connection carries exactly one request and one reply.
                    using (var client = new NamedPipeClientStream(
                        ".",
                        "NVMLPipe1",
                        PipeDirection.InOut))
                    {
                        WriteLog($"Attempting to connect to server...");
                        
                        // Connect waits up to 5 s for the server side of NVMLPipe1 to exist,
                        // then throws TimeoutException.
                        client.Connect(5000);
                        WriteLog($"Connected to server.");

                        // AutoFlush pushes the request line into the pipe before ReadLine blocks;
                        // without it both ends could wait on a buffered request.
                        var sw = new StreamWriter(client, System.Text.Encoding.UTF8) { AutoFlush = true };
                        var sr = new StreamReader(client, System.Text.Encoding.UTF8);
                        string sRelyMsg = "Get NVML Status :" + gPUName;
                        sw.WriteLine(sRelyMsg);

                        // Blocks until the server sends a full line. If the pipe closes first,
                        // null is returned, and the Contains call in spilterReceivedData throws,
                        // which the general catch counts as an error.
                        var response = sr.ReadLine();
                        spilterReceivedData(response);
                        // Any reply resets the error count, including an unrecognised one.
                        _getNVDataErrorCount = 0;
                    }
                }
                catch (TimeoutException)
                {
                    // Connect timeouts neither count toward the error limit nor kill the helper;
                    // the loop simply retries.
                    WriteLog("Connection attempt timed out. Retrying...");
                    Thread.Sleep(500);
                }
                catch (Exception ex)
                {
                    WriteLog($"Unexpected error: {ex.Message}. Retrying...");
                    // Killing the helper lets the next pass's ExecuteNVProgram start a fresh
                    // instance.
                    KillProcessByName("NVChecker");
                    // The count goes 0→1→2→3 on the first three errors in a row. A fourth error
                    // with the count at 3 stops the loop and sets _noNeedToUpdateNVTops.
                    if (_getNVDataErrorCount < 3)
                    {
                        ++_getNVDataErrorCount;
                    }
                    else
                    {
                        _running = false;
                        _noNeedToUpdateNVTops = true;
                    }
                    Thread.Sleep(500);
                }

                // Runs only on passes that reach the end of the loop body; the continue paths
                // above skip it.
                Thread.Sleep(2000); // Delay between attempts
            }
        }

       
        

        /// <summary>
        /// Reads OnOff through C_Registry's relative key path. Any exception is logged and yields
        /// 0.
        /// </summary>
        private int queryLeavingSignal()
        {
            int iRet = 0;
            try
            {
                iRet = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Monitor\", "OnOff");
            }
            catch (Exception ex)
            {
                WriteLog("queryLeaving: " + ex.Message + ".");
            }
            return iRet;
        }

        /// <summary>
        /// Cases are tested top to bottom, so a reply containing "NoSupport" wins even if it also
        /// contains "_gpuAiTops". Every case except the data and default ones stops the loop.
        /// </summary>
        private void spilterReceivedData(string data)
        {
            switch (data)
            {
                case var _ when data.Contains("NoSupport"):
                    _sFlops = -1;
                    _dFlops = -1;
                    _gpuAiTops = 0;
                    _running = false;
                    WriteLog("_gpuAiTops NoSupport");
                    KillProcessByName("NVChecker");
                    break;
                // This exact text means both table values are zero. The loop stops, further
                // updates are marked unnecessary and the helper is killed.
                case "GPUAITopsAndGPUCUDACore[1] == 0 && GPUAITopsAndGPUCUDACore[0] == 0":
                    _sFlops = 0;
                    _dFlops = 0;
                    _gpuAiTops = 0;
                    _running = false;
                    _noNeedToUpdateNVTops = true;
                    KillProcessByName("NVChecker");
                    WriteLog("has not AITops And GPU CUDA Core");
                    break;
                // Expects three comma-separated "label:value" parts and ignores the labels. For
                // example, "_gpuAiTops:100,a:2.5,b:0.1" gives _gpuAiTops 100, _sFlops 2.5 and
                // _dFlops 0.1. If parsing fails partway, fields already parsed keep their new
                // values and the rest keep their old ones.
                case var _ when data.Contains("_gpuAiTops"):
                    try
                    {
                        string[] parts = data.Split(',');
                        _gpuAiTops = int.Parse(parts[0].Split(':')[1]);
                        _sFlops = double.Parse(parts[1].Split(':')[1]);
                        _dFlops = double.Parse(parts[2].Split(':')[1]);
                    }
                    catch (Exception ex)
                    {
                        WriteLog("Error parsing GPU details: " + ex.Message);
                    }
                    break;
                // Treated like the all-zero reply, except that the helper process is left running.
                case "Completed without matching conditions.":
                    _sFlops = 0;
                    _dFlops = 0;
                    _gpuAiTops = 0;
                    _running = false;
                    _noNeedToUpdateNVTops = true;
                    WriteLog("Completed without matching conditions.");
                    break;
                // Other replies are only logged, and polling continues.
                default:
                    if (data.StartsWith("fail NV Data"))
                    {
                        WriteLog("Error occurred: " + data);
                    }
                    else
                    {
                        WriteLog("Unexpected response: " + data);
                    }
                    break;
            }
        }

        /// <summary>
        /// Kills every process with that name and waits for each to exit. The first exception, for
        /// example when a process has already exited or access is denied, silently skips any
        /// remaining processes.
        /// </summary>
        private static void KillProcessByName(string processName)
        {
            try
            {
                Process[] processes = Process.GetProcessesByName(processName);
                foreach (Process process in processes)
                {
                    process.Kill();
                    process.WaitForExit(); // 等待進程完成終止動作
                    WriteLog("KillProcess " + processName + " Done.");
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reads Monitor\Data\CPUAITops.txt from the application base folder. Lines must be
        /// "key:integer" with exactly one colon; other lines are skipped. The first key found as a
        /// case-sensitive substring of the CPU name wins, so with the name "ABC 7 155H", the line
        /// "ABC 7 : 11" returns 11 and also stores it in _npuAiTops.
        /// </summary>
        internal int ReadCPUAITopsDataFromTxtInFirstTime()
        {
            try
            {
                string gPU_Name = DataCenter.PlatformInfo.CPUInfo.Name;
                WriteLog("CPU_Name :" + gPU_Name);

                string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Monitor\Data\CPUAITops.txt");
                if (!File.Exists(filePath))
                {
                    WriteLog("File not found: " + filePath);
                    return 0;
                }

                var lines = File.ReadAllLines(filePath);
                for (int i = 0; i < lines.Length; i++)
                {
                    var parts = lines[i].Split(':');
                    if (parts.Length != 2)
                        continue;

                    string key = parts[0].Trim();
                    if (int.TryParse(parts[1].Trim(), out int value))
                    {
                        if (gPU_Name.Contains(key))
                        {
                            return _npuAiTops = value;
                        }
                    }
                }

                Console.WriteLine("No matching key found in CPUAITopsData.");
                // No line matched, so the stored and returned value is 0.
                return _npuAiTops = 0;
            }
            catch (Exception ex)
            {
                // After five logged exceptions, later failures return 0 without writing to the
                // log.
                if (cPUAITopsWriteLog >= 5)
                    return _npuAiTops = 0;
                cPUAITopsWriteLog += 1;
                WriteLog("cPUAITopsFail :" + ex.Message + " stack :" + ex.StackTrace);
                return _npuAiTops = 0;
            }
        }

        /// <summary>
        /// Returns the pair [TOPS, CUDA cores], both 0 when a file is missing, nothing matches or
        /// an error occurs. Both tables are read from Data\ under the base folder, and both files
        /// must exist. Matching is a case-insensitive substring test, and later matching lines
        /// overwrite earlier ones. For example, with "X10:100" then "X10 Pro:200" and the name
        /// "Card X10 Pro", the TOPS result is 200.
        /// </summary>
        internal int[] ReadGPUAITopsAndGPUCUDACoreDataFromTxtInFirstTime(string gPU_Name)
        {
            int[] gPUAITopsAndGPUCUDACoreData = new int[2];

            try
            {
                WriteLog("GPU_Name :" + gPU_Name);
                string AITops_filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\GPUAITops.txt");
                string CUDACore_filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\GPUCUDACore.txt");
                if (!File.Exists(AITops_filePath) || !File.Exists(CUDACore_filePath))
                { 
                    WriteLog("GPUAITopsAndGPUCUDACoreData not found: ");
                    return gPUAITopsAndGPUCUDACoreData;
                }

                var AITopsLines = File.ReadAllLines(AITops_filePath);
                foreach (var line in AITopsLines)
                {
                    var parts = line.Split(':');
                    if (parts.Length != 2)
                        continue;

                    string key = parts[0].Trim();
                    if (int.TryParse(parts[1].Trim(), out var value) && gPU_Name.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        gPUAITopsAndGPUCUDACoreData[0] = value;
                        WriteLog("GPUAITops :" + gPUAITopsAndGPUCUDACoreData[0].ToString());
                    }
                }

                var CUDACoreLines = File.ReadAllLines(CUDACore_filePath);
                foreach (var line in CUDACoreLines)
                {
                    var parts = line.Split(':');
                    if (parts.Length != 2)
                        continue;

                    string key = parts[0].Trim();
                    if (int.TryParse(parts[1].Trim(), out var value) && gPU_Name.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        gPUAITopsAndGPUCUDACoreData[1] = value;
                        WriteLog("GPUCUDACore :" + gPUAITopsAndGPUCUDACoreData[1].ToString());
                    }
                }

                return gPUAITopsAndGPUCUDACoreData;
            }
            catch (Exception ex)
            {
                // Values filled before the exception are still returned; only the first five
                // failures are logged.
                if (gPUAITopsAndGPUCUDACoreWriteLog >= 5)
                    return gPUAITopsAndGPUCUDACoreData;
                gPUAITopsAndGPUCUDACoreWriteLog += 1;
                WriteLog("GPUAITopsAndGPUCUDACoreFail :" + ex.Message + " stack :" + ex.StackTrace);
                return gPUAITopsAndGPUCUDACoreData;
            }           
        }
    }
}
