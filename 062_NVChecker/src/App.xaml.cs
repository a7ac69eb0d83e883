/*
 * Runs a background named-pipe server that answers one-line text commands with GPU figures read
 * through NVML and two text lookup tables. Startup launches the server loop on a thread-pool task
 * and switches the application to explicit shutdown, so it keeps running without a window. Each
 * connection reads one UTF-8 line, and ProcessCommand splits it into a command and a parameter.
 * The GPU command goes to GetNVInfo, which matches the named device, loads its table values
 * through ReadGPUAITopsAndGPUCUDACoreDataFromTxtInFirstTime and fills the shared public fields.
 * The result goes back as a single response line, and each step appends to a timestamped log file
 * through WriteLog.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace NVChecker
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        #region Member
        /// <summary>
        /// Set by GetNVInfo: SM clock in MHz times the table core count times two, divided by one
        /// million and rounded to two places.
        /// </summary>
        public double _sFlops = 0;
        /// <summary>
        /// Set by GetNVInfo from _sFlops as _sFlops / 64 * 1000, rounded to two places.
        /// </summary>
        public double _dFlops = 0;
        public int _npuAiTops = 0;
        /// <summary>
        /// Copied by GetNVInfo from the first slot of the table lookup for the matched device.
        /// </summary>
        public int _gpuAiTops = 0;
        /// <summary>
        /// GetNVInfo sets this to true when NVML reports no device or when both table values for
        /// the matched device are zero; it never sets it back to false.
        /// </summary>
        public bool _noNeedToUpdateNVTops = false;
        /// <summary>
        /// Counts GetNVInfo failures that were logged; once it reaches 5, later failures return an
        /// empty string and write no log entry.
        /// </summary>
        private int nvDataWriteLog = 0;
        private int gPUAITopsAndGPUCUDACoreWriteLog = 0;
        #endregion

        #region Event
        /// <summary>
        /// The server is started before the shutdown mode changes, but it runs on its own task, so
        /// the order does not block startup.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {  
            StartNamedPipeServer();
            
            // change start up mode to manual
            App.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }
        #endregion

        private void StartNamedPipeServer()
        {
            // Each loop iteration creates a new pipe instance, serves exactly one request, and
            // disposes the instance before the next iteration begins.
            Task.Run(() =>
            {
                while (true) 
                {
                    try
                    {
                        // Message mode allows up to 10 instances, but each instance is disposed
                        // before the next is created, so clients are served one at a time.
                        using (var pipeServer = new NamedPipeServerStream("NVMLPipe1", PipeDirection.InOut, 10, PipeTransmissionMode.Message))
                        {
                            // Waiting for client connect
                            WriteLog("Waiting for client connection...");
                            // Blocks the background thread until a client opens the pipe.
                            pipeServer.WaitForConnection();
                            WriteLog("Client connected.");

                            // Read command from client
                            string command = string.Empty, response = string.Empty;
                            StreamReader reader = new StreamReader(pipeServer, Encoding.UTF8);
                            // Returns the text up to the first line break, or null if the client
                            // closes without sending anything; only this first line is read.
                            command = reader.ReadLine();

                            // An empty or missing command line is skipped, and the server goes
                            // back to waiting for the next client.
                            if (string.IsNullOrWhiteSpace(command))
                                continue;
                            WriteLog("Received command: " + command);

                            // Process request
                            response = ProcessCommand(command);

                            // Record command and response in log
                            WriteLog("Processed command: " + response);

                            // Send response
                            StreamWriter writer = new StreamWriter(pipeServer, Encoding.UTF8);
                            // AutoFlush makes WriteLine reach the client before the using block
                            // disposes the pipe.
                            writer.AutoFlush = true;
                            WriteLog("Sending response to client...");
                            writer.WriteLine(response);
                            WriteLog("Response sent.");
                        }
                    }
                    catch (IOException ex)
                    {
                        // A broken or closed pipe ends up here; the loop goes on and waits for the
                        // next client.
                        WriteLog($"Client disconnected: {ex.Message}");
                    }
                    catch (Exception ex)
                    {
                        // Any other error is logged and swallowed, so the server keeps listening.
                        WriteLog($"Unexpected error: {ex.Message}");
                    }
                }
            });
        }

        /// <summary>
        /// Initialises NVML, then looks for the first device whose reported name appears inside
        /// inputGPUName. It strips that name down to a model string, looks the model up in the
        /// tables, and returns a comma-separated status string. It also updates the shared public
        /// fields.
        /// </summary>
        private string GetNVInfo(string inputGPUName)
        {
            try
            {
                WriteLog("inputGPUName : " + inputGPUName);
                NVWarrper.nvmlInit();
                WriteLog("NVWarrper.nvmlInit();");

                int deviceCount = 0;
                NVWarrper.nvmlDeviceGetCount(ref deviceCount);

                if (deviceCount == 0)
                {
                    WriteLog("deviceCount == 0");
                    _noNeedToUpdateNVTops = true;
                    return $"NoSupport deviceCount == 0";
                }

                for (int i = 0; i < deviceCount; i++)
                {
                    IntPtr device = IntPtr.Zero;
                    NVWarrper.nvmlDeviceGetHandleByIndex(i, ref device);

                    byte[] nameBuffer = new byte[64];
                    // The device name is written into a fixed 64-byte buffer as NUL-terminated
                    // ASCII.
                    NVWarrper.nvmlDeviceGetName(device, nameBuffer, (uint)nameBuffer.Length);

                    // Trailing NUL padding is trimmed, so the unused tail of the buffer does not
                    // break the Contains check below.
                    string gpuName = System.Text.Encoding.ASCII.GetString(nameBuffer).TrimEnd('\0');

                    // Check for NVIDIA GPU series
                    if (inputGPUName.Contains(gpuName))
                    {
                        // Example: "NVIDIA GeForce X 100 Laptop GPU" becomes "X 100", which is the
                        // form the table model names are matched against.
                        gpuName = gpuName.Replace("NVIDIA ", "").Replace("GeForce ", "").Replace(" Laptop GPU", "").Trim();
                        // Check AI Tops data. If there is no data. NVML doesn't have to check.
                        gpuName = gpuName.Replace("NVIDIA RTX ", "").Replace("GeForce ", "").Replace(" Laptop GPU", "").Trim();
                        WriteLog("gpuName : " + gpuName);
                        int[] GPUAITopsAndGPUCUDACore = ReadGPUAITopsAndGPUCUDACoreDataFromTxtInFirstTime(gpuName);

                        // Both values are present, so throughput is computed from the live SM
                        // clock.
                        if (GPUAITopsAndGPUCUDACore[1] != 0 && GPUAITopsAndGPUCUDACore[0] != 0)
                        {
                            _gpuAiTops = GPUAITopsAndGPUCUDACore[0];
                            // Utilization
                            // GPU 使用率和內存使用率
                            Utilization utilization = new Utilization();
                            NVWarrper.nvmlDeviceGetUtilizationRates(device, ref utilization);

                            // Core Clock
                            int clockMHz = 0;
                            NVWarrper.nvmlDeviceGetClockInfo(device, nvmlClockType_t.NVML_CLOCK_SM, ref clockMHz);
                            WriteLog($"GPU {i} Core Clock: {clockMHz} MHz");

                            // Example: a clock of 1500 MHz and 1000 cores gives
                            // 1500*1000*2/1000000 = 3.0, and then _dFlops is 3.0/64*1000 = 46.875,
                            // which rounds to 46.88.
                            _sFlops = Math.Round(((double)clockMHz * GPUAITopsAndGPUCUDACore[1] * 2) / 1000000, 2);
                            _dFlops = Math.Round(_sFlops / 64 * 1000, 2);
                            return $"_gpuAiTops:{_gpuAiTops},_sFlops:{_sFlops},_dFlops:{_dFlops}";
                        }

                        // A tops value with no core count returns the tops value and zero
                        // throughput.
                        if (GPUAITopsAndGPUCUDACore[1] == 0 && GPUAITopsAndGPUCUDACore[0] != 0)
                        {
                            WriteLog("GPUAITopsAndGPUCUDACore[1] : 0");
                            _gpuAiTops = GPUAITopsAndGPUCUDACore[0];
                            return $"_gpuAiTops:{_gpuAiTops},_sFlops:0.0,_dFlops:0.0";
                        }

                        // Neither table value exists for this device, so the flag is set and the
                        // method returns.
                        if (GPUAITopsAndGPUCUDACore[1] == 0 && GPUAITopsAndGPUCUDACore[0] == 0)
                        {
                            _noNeedToUpdateNVTops = true;
                            return $"GPUAITopsAndGPUCUDACore[1] == 0 && GPUAITopsAndGPUCUDACore[0] == 0";
                        }
                    }
                }

                // This line is reached when no device name is contained in the input, or when a
                // matched device has a zero tops value and a non-zero core count.
                NVWarrper.nvmlShutdown();
                return "Completed without matching conditions.";
            }
            catch (Exception ex)
            {
                // After five logged failures, the method returns an empty string straight away,
                // without logging or calling nvmlShutdown.
                if (nvDataWriteLog >= 5)
                    return "";
                WriteLog("fail NV Data :" + ex.Message + " stack :" + ex.StackTrace);
                nvDataWriteLog += 1;
                NVWarrper.nvmlShutdown();
                return $"fail NV Data :" + ex.Message + " stack :" + ex.StackTrace;
            }
        }

        /// <summary>
        /// Matches the command text exactly and case-sensitively, and returns the reply that the
        /// pipe server sends back.
        /// </summary>
        private string ProcessCommand(string command)
        {
            string parameter = string.Empty;

            // Check if command has parameter
            if (command.Contains(":"))
            {
                // Example: "Get NVML Status: NVIDIA X 100" gives the command "Get NVML Status" and
                // the parameter " NVIDIA X 100". The parameter is not trimmed, and any text after
                // a second colon is dropped.
                string[] commandAry = command.Split(':');
                command = commandAry[0].Trim();
                parameter = commandAry[1];
            }

            switch (command)
            {
                case "Get NVML Status":
                    return GetNVInfo(parameter);
                case "Get GPU Info":
                    return "GPU: NVIDIA GeForce RTX 3080.";
                case "Clear Logs":
                    ClearLogs();
                    return "Logs cleared successfully.";
                default:
                    return "Unknown command: " + command;
            }
        }

        /// <summary>
        /// Returns a two-slot array: slot 0 is the tops value and slot 1 is the core count, both
        /// looked up by model name in files under the Data folder. A slot stays zero when its files
        /// are missing, no line matches, or reading throws.
        /// </summary>
        internal int[] ReadGPUAITopsAndGPUCUDACoreDataFromTxtInFirstTime(string gPU_Name)
        {
            int[] GPUAITopsAndGPUCUDACoreData = new int[2];

            try
            {
                WriteLog("GPU_Name :" + gPU_Name);
                // 檢查指定的檔案路徑是否存在。
                string GPUAITopsFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "GPUAITops.txt");
                string GPUCUDACoreFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "GPUCUDACore.txt");
                // Both files must exist; if either one is missing, both slots are returned as
                // zero.
                if (!File.Exists(GPUAITopsFilePath) ||!File.Exists(GPUCUDACoreFilePath))
                {
                    WriteLog("GPUAITopsAndGPUCUDACoreData not found: ");
                    return GPUAITopsAndGPUCUDACoreData;
                }

                var GPUAIOpsLines = File.ReadAllLines(GPUAITopsFilePath);
                // Each line is expected as "model:value". Lines that do not split into exactly two
                // parts, or whose value is not an integer, are skipped.
                foreach (var line in GPUAIOpsLines)
                {
                    var parts = line.Split(':');
                    if (parts.Length == 2)
                    {
                        string modelName = parts[0].Trim();
                        int value;
                        // A model matches when it appears anywhere in the GPU name, ignoring case.
                        // Every matching line overwrites slot 0, so the last match wins. For
                        // example, with the lines "X 10:5" and "X 100:7", the name "X 100" gives
                        // 7.
                        if (int.TryParse(parts[1].Trim(), out value) && gPU_Name.IndexOf(modelName, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            GPUAITopsAndGPUCUDACoreData[0] = value;
                            WriteLog("GPUAITops :" + GPUAITopsAndGPUCUDACoreData[0]);
                        }
                    }
                }

                // 讀取檔案內所有行
                var GPUCUDACoreLines = File.ReadAllLines(GPUCUDACoreFilePath);
                // This loop follows the same matching rules as above, and the last matching line
                // fills slot 1.
                foreach (var line in GPUCUDACoreLines)
                {
                    var parts = line.Split(':');
                    if (parts.Length == 2)
                    {
                        string modelName = parts[0].Trim();
                        int value;
                        if (int.TryParse(parts[1].Trim(), out value) && gPU_Name.IndexOf(modelName, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            GPUAITopsAndGPUCUDACoreData[1] = value;
                            WriteLog("GPUCUDACore :" + GPUAITopsAndGPUCUDACoreData[1]);
                        }
                    }
                }
                return GPUAITopsAndGPUCUDACoreData;
            }
            catch (Exception ex)
            {
                // At most five failures are logged; after that, the zero-filled array is returned
                // silently.
                if (gPUAITopsAndGPUCUDACoreWriteLog >= 5)
                    return GPUAITopsAndGPUCUDACoreData;
                gPUAITopsAndGPUCUDACoreWriteLog += 1;
                WriteLog("GPUAITopsAndGPUCUDACoreFail :" + ex.Message + " stack :" + ex.StackTrace);
                return GPUAITopsAndGPUCUDACoreData;
            }
        }

        /// <summary>
        /// Appends one timestamped line to the monitor log file and creates the folder if needed.
        /// Any error is swallowed, so logging can never throw to its callers.
        /// </summary>
        private static void WriteLog(string sLog)
        {
            try
            {
                String sPELRAVELPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Log\Monitor";
                // An empty message is written as a bare line break with no timestamp.
                if (sLog == "") { sLog = "\n"; }
                else { sLog = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + sLog; }

                if (!Directory.Exists(sPELRAVELPath))
                    Directory.CreateDirectory(sPELRAVELPath);
                // Opens the file in append mode and disposes it after each call, so no file handle
                // is held between log entries.
                using (StreamWriter sw = new StreamWriter(sPELRAVELPath + @"\MonitorNVData.txt", true))
                {
                    sw.WriteLine(sLog);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Only appends a "Logs cleared." entry; the existing log content stays in the file.
        /// </summary>
        private void ClearLogs()
        {
            WriteLog("Logs cleared.");
        }

        /// <summary>
        /// P/Invoke bindings into nvml.dll. Each function returns NVML's integer status code, and
        /// GetNVInfo calls nvmlInit before any device query.
        /// </summary>
        private class NVWarrper
        {
            private const string NVML_LIBRARY = "nvml.dll";

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.StdCall, EntryPoint = "nvmlInit")]
            public static extern int nvmlInit();

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl, EntryPoint = "nvmlDeviceGetCount")]
            public static extern int nvmlDeviceGetCount(ref int deviceCount);

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl, EntryPoint = "nvmlDeviceGetHandleByIndex")]
            public static extern int nvmlDeviceGetHandleByIndex(int index, ref IntPtr device);

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl, EntryPoint = "nvmlDeviceGetName")]
            public static extern int nvmlDeviceGetName(IntPtr device, byte[] name, uint length);

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl, EntryPoint = "nvmlDeviceGetUtilizationRates")]
            public static extern int nvmlDeviceGetUtilizationRates(IntPtr device, ref Utilization utilization);

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl, EntryPoint = "nvmlDeviceGetClockInfo")]
            public static extern int nvmlDeviceGetClockInfo(IntPtr device, nvmlClockType_t clockType, ref int clockMHz);

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl, EntryPoint = "nvmlShutdown")]
            public static extern int nvmlShutdown();
        }

        // GPU 使用率
        [StructLayout(LayoutKind.Sequential)]
        private struct Utilization
        {
            /// <summary>
            /// Sequential layout keeps the two fields in the native order, so
            /// nvmlDeviceGetUtilizationRates can fill the struct in place.
            /// </summary>
            public uint gpu;    // GPU 使用率 (%)
            public uint memory; // 內存使用率 (%)
        }

        // GPU 的核心時鐘
        private enum nvmlClockType_t
        {
            /// <summary>
            /// The values follow NVML's clock type numbering; GetNVInfo passes NVML_CLOCK_SM to
            /// read the core clock.
            /// </summary>
            NVML_CLOCK_GRAPHICS = 0, // GPU Graphics Clock
            NVML_CLOCK_SM = 1,       // SM Clock
            NVML_CLOCK_MEM = 2,      // Memory Clock
            NVML_CLOCK_VIDEO = 3     // Video Clock
        }
    }
}
