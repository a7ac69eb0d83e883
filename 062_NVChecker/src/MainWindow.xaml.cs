/*
 * Reads graphics hardware details through native vendor libraries from a WPF window and reports
 * them to the console, a text box (tb) or an appended log file. GetNVInfo starts an NVML session
 * through NVWarrper and cleans up a device name. It looks that name up in two colon-separated text
 * files under the Data folder beside the executable to get an AI TOPS figure and a core count,
 * then combines the core count with the SM clock to fill _sFlops and _dFlops. The window's flag
 * and counters persist across calls: once no device or no data is found, later calls stop early,
 * and each catch block stops logging after five failures. Other button handlers list ADL adapter
 * activity into tb, print NVAPI clocks to the console, and clear tb. NvAPIWrapper resolves NVAPI
 * functions by interface ID in its static constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;



namespace NVChecker
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// These NVML imports belong to the window itself. GetNVInfo calls the NVWarrper copies
        /// instead, so changing these does not affect that path.
        /// </summary>
        private const string NVML_LIBRARY = "nvml.dll";
        [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
        public static extern int nvmlInit();

        [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
        public static extern int nvmlShutdown();

        [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
        public static extern int nvmlDeviceGetCount(ref int deviceCount);

        [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
        public static extern int nvmlDeviceGetHandleByIndex(int index, ref IntPtr device);

        [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
        public static extern int nvmlDeviceGetUtilizationRates(IntPtr device, ref Utilization utilization);

        [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
        public static extern int nvmlDeviceGetClockInfo(IntPtr device, nvmlClockType_t clockType, ref int clockMHz);

        [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
        public static extern int nvmlDeviceGetName(IntPtr device, byte[] name, uint length);

        /// <summary>
        /// The ADL imports below are called only from Button_Click_1.
        /// </summary>
        private const string ADL_DLL = "atiadlxx.dll";
        [DllImport(ADL_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ADL_Main_Control_Create(Delegate callback, int iEnumConnectedAdapters);

        [DllImport(ADL_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ADL_Adapter_NumberOfAdapters_Get(ref int numAdapters);

        [DllImport(ADL_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ADL_Adapter_AdapterInfo_Get(IntPtr info, int inputSize);

        [DllImport(ADL_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ADL_Adapter_ID_Get(int adapterIndex, ref int adapterID);

        [DllImport(ADL_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ADL_Overdrive5_CurrentActivity_Get(int adapterIndex, ref ADLPMActivity activity);

        /// <summary>
        /// Its signature matches ADLMain_Memory_Allocate, which is how Button_Click_1 hands it to
        /// ADL as the callback that supplies unmanaged memory from AllocHGlobal.
        /// </summary>
        public static IntPtr MemoryAllocate(int size)
        {
            return Marshal.AllocHGlobal(size);
        }

        private List<KeyValuePair<string, int>> gpuList = new List<KeyValuePair<string, int>>();

        public delegate IntPtr ADLMain_Memory_Allocate(int size);
        /// <summary>
        /// _sFlops and _dFlops are written only in GetNVInfo. That happens when a device has both a
        /// nonzero TOPS value and a nonzero core count, and its TOPS exceed the stored _gpuAiTops.
        /// </summary>
        public double _sFlops = 0.0;
        public  double _dFlops = 0.0;  
        public int _npuAiTops = 0;
        /// <summary>
        /// Set in GetNVInfo from the data files. It only rises when a core count was also found,
        /// but it is overwritten unconditionally when only TOPS matched.
        /// </summary>
        public int _gpuAiTops = 0;
        public string _gpuName = string.Empty;
        /// <summary>
        /// Once true, GetNVInfo returns "NoSupport" right after nvmlInit. It is set when no device
        /// is reported or neither value is found, and nothing shown resets it.
        /// </summary>
        public bool _noNeedToUpdateNVTops = false;
        /// <summary>
        /// Counts failures logged by GetNVInfo's catch block. After five, that block returns ""
        /// without writing to the log.
        /// </summary>
        private int nvDataWriteLog = 0;
        /// <summary>
        /// Same five-entry cap for exceptions logged while reading the two data files.
        /// </summary>
        private int gPUAITopsAndGPUCUDACoreWriteLog = 0;

        /// <summary>
        /// Ten sequential ints give a 40-byte struct. ADL expects iSize to hold that size before
        /// the call, which Button_Click_1 sets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ADLPMActivity
        {
            public int iSize;
            public int iEngineClock;
            public int iMemoryClock;
            public int iVddc;
            public int iActivityPercent;
            public int iCurrentPerformanceLevel;
            public int iCurrentBusSpeed;
            public int iCurrentBusLanes;
            public int iMaximumBusLanes;
            public int iReserved;
        }
        /// <summary>
        /// GetNVInfo runs synchronously here on the UI thread. Its effect is the fields it updates
        /// and the status string it returns.
        /// </summary>
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            var co = GetNVInfo();
            
        }


        public MainWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The numeric values are passed as-is to nvmlDeviceGetClockInfo. GetNVInfo asks for
        /// NVML_CLOCK_SM.
        /// </summary>
        public enum nvmlClockType_t
        {
            NVML_CLOCK_GRAPHICS = 0,
            NVML_CLOCK_SM = 1,
            NVML_CLOCK_MEM = 2,
            NVML_CLOCK_VIDEO = 3
        }

        /// <summary>
        /// Two uints in the order the NVML utilization call fills them. C# structs are laid out
        /// sequentially by default, so no attribute is needed.
        /// </summary>
        public struct Utilization
        {
            public uint gpu;
            public uint memory;
        }

        /// <summary>
        /// Returns "NoSupport" when the flag is already set or no device is counted, "" once a
        /// device's data has been applied, and the message plus stack trace when an exception is
        /// caught within the log cap.
        /// </summary>
        private string GetNVInfo()
        {
            try
            {
                NVWarrper.nvmlInit();
                if (_noNeedToUpdateNVTops == true)
                {
                    return "NoSupport";
                }
                // Holds the device count despite its name. The call's return code is not checked,
                // so a failed call leaves 0 and takes the NoSupport branch.
                int isNVDevice = 0;

                //---------------------GetDeviceCount-----------------------------
                NVWarrper.nvmlDeviceGetCount(ref isNVDevice);
                if (isNVDevice == 0)
                {
                    _noNeedToUpdateNVTops = true;
                    return "NoSupport";
                }
                else
                {
                    WriteLog($"NV deviceCount: {isNVDevice}");
                }
                //---------------------GetDeviceCount-----------------------------

                for (int i = 0; i < isNVDevice; i++)
                {

                    // Starts as Zero and is filled by NVML with the handle used by the later name,
                    // utilization and clock calls.
                    IntPtr device = IntPtr.Zero;
                    NVWarrper.nvmlDeviceGetHandleByIndex(i, ref device);
     
                    // Get GPU name
                    byte[] nameBytes = new byte[64];
                    NVWarrper.nvmlDeviceGetName(device, nameBytes, (uint)nameBytes.Length);
                    // The new array is zero-filled, so everything after the name is NUL padding,
                    // which TrimEnd removes.
                    string gpuName = System.Text.Encoding.ASCII.GetString(nameBytes).TrimEnd('\0');
                    // Strips vendor and series prefixes and the laptop suffix so the shorter model
                    // text can match the keys in the data files, which are found by substring
                    // containment.
                    gpuName = gpuName.Replace("NVIDIA ", "").Replace("GeForce ", "").Replace(" Laptop GPU", "").Trim();
                    gpuName = gpuName.Replace("NVIDIA RTX ", "").Replace("GeForce ", "").Replace(" Laptop GPU", "").Trim();
                    Console.WriteLine("gpuName : " + gpuName);

                    // Result is [TOPS, core count], with 0 for any value not found or when a file
                    // is missing.
                    int[] dataResult = ReadGPUAITopsAndGPUCUDACoreDataFromTxtInFirstTime(gpuName);

                    // Both values found updates FLOPS, only TOPS found stores TOPS, and neither
                    // found disables later runs. A core count without TOPS changes nothing.
                    if (dataResult[1] != 0 && dataResult[0] != 0)
                    {
                        // With several qualifying devices, only one with higher TOPS than the
                        // current value replaces the FLOPS figures.
                        if (dataResult[0] > _gpuAiTops)
                        {
                            _gpuAiTops = dataResult[0];

                            // Get utilization
                            Utilization utilization = new Utilization();
                            NVWarrper.nvmlDeviceGetUtilizationRates(device, ref utilization);

                            // Get core clock speed
                            int clock = 0;
                            // The SM clock in MHz feeds the FLOPS formula below.
                            NVWarrper.nvmlDeviceGetClockInfo(device, nvmlClockType_t.NVML_CLOCK_SM, ref clock);
                            Console.WriteLine($"GPU {i} Core Clock: {clock} MHz");

                            // Clock times cores times two, divided by one million. For example,
                            // 1500 MHz and 4096 cores give 12,288,000 / 1e6 = 12.288, which rounds
                            // to 12.29.
                            _sFlops = Math.Round(((double)(clock) * (double)(dataResult[1]) * 2) / 1000000.0, 2);
                            // Continuing the example: 12.29 / 64 * 1000 = 192.03125, which rounds
                            // to 192.03.
                            _dFlops = Math.Round((_sFlops / 64) * 1000, 2);
                        }

                    }
                    else if (dataResult[1] == 0 && dataResult[0] != 0)
                    {
                        _gpuAiTops = dataResult[0];
                    }
                    else if (dataResult[1] == 0 && dataResult[0] == 0)
                    {
                        // Neither file had a matching model, so later calls return early after
                        // nvmlInit.
                        _noNeedToUpdateNVTops = true;
                    }

                    return "";

                }
       
                NVWarrper.nvmlShutdown();
                return $"Completed without matching conditions.";
 
            }
            catch (Exception ex)
            {
                // After five logged failures the catch returns "" instead of the error text.
                if (nvDataWriteLog >= 5)
                {
                    return "";
                }
                WriteLog("fail NV Data :" + ex.Message + " stack :" + ex.StackTrace);
                nvDataWriteLog++;
                NVWarrper.nvmlShutdown();
                return "fail NV Data :" + ex.Message + " stack :" + ex.StackTrace;
            }
        }

        /// <summary>
        /// A second set of NVML imports used by GetNVInfo. Here nvmlInit is declared StdCall while
        /// the others are Cdecl.
        /// </summary>
        private class NVWarrper
        {
        private const string NVML_LIBRARY = "nvml.dll";

        [DllImport("nvml.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int nvmlInit();

        [DllImport("nvml.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int nvmlDeviceGetCount(ref int deviceCount);

        [DllImport("nvml.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int nvmlDeviceGetHandleByIndex(int index, ref IntPtr device);

        [DllImport("nvml.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int nvmlDeviceGetName(IntPtr device, byte[] name, uint length);

        [DllImport("nvml.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int nvmlDeviceGetUtilizationRates(IntPtr device, ref Utilization utilization);

        [DllImport("nvml.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int nvmlDeviceGetClockInfo(IntPtr device, nvmlClockType_t clockType, ref int clockMHz);

        [DllImport("nvml.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int nvmlShutdown();
        }


        #region Get CUDACore
        /// <summary>
        /// NVAPI success code compared against the results of the NvAPI calls in this class.
        /// </summary>
        public const int NVAPI_OK = 0;

        // 定義結構


        [StructLayout(LayoutKind.Sequential)]
        public  struct NV_GPU_CLOCKS
        {
            public uint version;
            /// <summary>
            /// SizeConst fixes the marshalled array at 32 ints. Button_Click_2 constructs the
            /// struct with 32 to match.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] clock;

            public NV_GPU_CLOCKS(int clockCount)
            {
                // Packs the struct size with version 1 in the high word: 4 + 32 * 4 = 132 bytes,
                // and 132 | 65536 = 65668.
                version = (uint)(Marshal.SizeOf(typeof(NV_GPU_CLOCKS)) | (1 << 16)); // 設置版本
                clock = new int[clockCount]; // 初始化時鐘數組
            }
        }

     /// <summary>
     /// Top-level NVAPI imports used by Button_Click_2, separate from the NvAPIWrapper delegates.
     /// </summary>
     [DllImport("nvapi64.dll", EntryPoint = "NvAPI_Unload", CallingConvention = CallingConvention.Cdecl)]
     public static extern int NvAPI_Unload();

            [DllImport("nvapi64.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern int NvAPI_GPU_GetAllClocks(IntPtr hPhysicalGpu, ref NV_GPU_CLOCKS pClocks);

            [DllImport("nvapi64.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern int NvAPI_EnumPhysicalGPUs([Out] IntPtr[] pGpuHandles, out int pGpuCount);

        /// <summary>
        /// Resolves NVAPI entry points through nvapi_QueryInterface by function ID rather than by
        /// exported name. Each public method wraps one call, catches exceptions, and reports
        /// success as a bool.
        /// </summary>
        public class NvAPIWrapper
        {
            // DLL 名稱
            private const string NVAPI_DLL = "nvapi64.dll";

            // 函數 ID（從 nvapi_interface.h 硬編碼）
            private const uint NVAPI_INITIALIZE_FUNCTION_ID = 0x0150E828;
            private const uint NVAPI_ENUM_PHYSICAL_GPUS_FUNCTION_ID = 0xE5AC921F;
            private const uint NVAPI_GPU_GET_FULLNAME_FUNCTION_ID = 0xCEEE8E9F;
            private const uint NVAPI_GPU_GET_ALL_CLOCK_FREQUENCIES_ID = 0xDCB616C3;
            private const uint NVAPI_GPU_GET_CUDA_CORES_ID = 0x1BE0B8E5;

            // 時鐘類型
            private const int NVAPI_GPU_PUBLIC_CLOCK_GRAPHICS = 0;
            /// <summary>
            /// Indices into Domain: 0 for graphics and 4 for memory, both inside its 32 entries.
            /// </summary>
            private const int NVAPI_GPU_PUBLIC_CLOCK_MEMORY = 4;

            // --- Structures and Delegates for API Calls ---

            /// <summary>
            /// Represents the domain info for a single clock type (e.g., Graphics, Memory).
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public struct NV_GPU_CLOCK_FREQUENCIES_DOMAIN_INFO
            {
                // 0 = Invalid, 1 = Valid
                public uint IsPresent;
                // The frequency in kHz.
                public uint Frequency;
            }

            /// <summary>
            /// Structure to receive GPU clock frequencies.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public struct NV_GPU_CLOCK_FREQUENCIES_V2
            {
                public uint Version;
                public uint ClockType; // bits 0-3: clock type, 0 = current clocks; the rest reserved
                /// <summary>
                /// Thirty-two 8-byte entries make the struct 4 + 4 + 256 = 264 bytes, the size that
                /// GetGPUClockFrequencies puts in Version.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)] // NVAPI_MAX_GPU_PUBLIC_CLOCKS
                public NV_GPU_CLOCK_FREQUENCIES_DOMAIN_INFO[] Domain;
            }

            /// <summary>
            /// These delegate signatures must match the native functions, because the pointers from
            /// nvapi_QueryInterface are called through them. The [Out] StringBuilder receives the
            /// GPU name.
            /// </summary>
            private delegate int NvAPI_InitializeDelegate();
            private delegate int NvAPI_EnumPhysicalGPUsDelegate([Out] IntPtr[] gpuHandles, out int gpuCount);
            private delegate int NvAPI_GPU_GetFullNameDelegate(IntPtr gpuHandle, [Out] StringBuilder szName);

            // 函數獲取
            private static NvAPI_GPU_GetAllClockFrequenciesDelegate NvAPI_GPU_GetAllClockFrequencies;
            private static NvAPI_GPU_GetGPUCoreCountDelegate NvAPI_GPU_GetGPUCoreCount;
            private static NvAPI_InitializeDelegate NvAPI_Initialize;
            private static NvAPI_EnumPhysicalGPUsDelegate NvAPI_EnumPhysicalGPUs;
            private static NvAPI_GPU_GetFullNameDelegate NvAPI_GPU_GetFullName;



            private delegate int NvAPI_GPU_GetAllClockFrequenciesDelegate(IntPtr gpuHandle, ref NV_GPU_CLOCK_FREQUENCIES_V2 clockFreqs);
            private delegate int NvAPI_GPU_GetGPUCoreCountDelegate(IntPtr gpuHandle, out int cudaCores);

            private delegate IntPtr NvAPI_QueryInterfaceDelegate();

            // 從nvapi_interface.h API ID轉換到函數導出。
            [DllImport(NVAPI_DLL, EntryPoint = "nvapi_QueryInterface")]
            private static extern IntPtr nvapi_QueryInterface(uint interfaceId);

            /// <summary>
            /// Runs once, before the first use of NvAPIWrapper. It does not call NvAPI_Initialize,
            /// so callers call Initialize themselves. If any lookup returns a zero pointer,
            /// GetDelegateForFunctionPointer throws, and every later use of the class then throws
            /// TypeInitializationException.
            /// </summary>
            static NvAPIWrapper()
            {
                NvAPI_Initialize = Marshal.GetDelegateForFunctionPointer<NvAPI_InitializeDelegate>(nvapi_QueryInterface(NVAPI_INITIALIZE_FUNCTION_ID));
                NvAPI_EnumPhysicalGPUs = Marshal.GetDelegateForFunctionPointer<NvAPI_EnumPhysicalGPUsDelegate>(nvapi_QueryInterface(NVAPI_ENUM_PHYSICAL_GPUS_FUNCTION_ID));
                NvAPI_GPU_GetFullName = Marshal.GetDelegateForFunctionPointer<NvAPI_GPU_GetFullNameDelegate>(nvapi_QueryInterface(NVAPI_GPU_GET_FULLNAME_FUNCTION_ID));
                NvAPI_GPU_GetAllClockFrequencies = Marshal.GetDelegateForFunctionPointer<NvAPI_GPU_GetAllClockFrequenciesDelegate>(nvapi_QueryInterface(NVAPI_GPU_GET_ALL_CLOCK_FREQUENCIES_ID));
                NvAPI_GPU_GetGPUCoreCount = Marshal.GetDelegateForFunctionPointer<NvAPI_GPU_GetGPUCoreCountDelegate>(nvapi_QueryInterface(NVAPI_GPU_GET_CUDA_CORES_ID));
            }


            /// <summary>
            /// Returns true whenever the API call succeeds, even if a domain is absent. An absent
            /// domain leaves its output at 0.
            /// </summary>
            public static bool GetGPUClockFrequencies(IntPtr gpuHandle, out uint coreClock, out uint memoryClock)
            {
                // Initialize out parameters
                coreClock = 0;
                memoryClock = 0;

                try
                {
                    var clockFrequencies = new NV_GPU_CLOCK_FREQUENCIES_V2();
                    // Set the version required by this specific API call.
                    clockFrequencies.Version = (uint)(Marshal.SizeOf(typeof(NV_GPU_CLOCK_FREQUENCIES_V2)) | (2 << 16));

                    int result = NvAPI_GPU_GetAllClockFrequencies(gpuHandle, ref clockFrequencies);

                    if (result == NVAPI_OK)
                    {
                        // Check for the Graphics domain, which corresponds to the core clock.
                        // A value of 0 for IsPresent indicates the domain is not valid.
                        if (clockFrequencies.Domain[NVAPI_GPU_PUBLIC_CLOCK_GRAPHICS].IsPresent != 0)
                        {
                            // Get the core clock frequency.
                            coreClock = clockFrequencies.Domain[NVAPI_GPU_PUBLIC_CLOCK_GRAPHICS].Frequency;
                        }

                        // Check for the Memory domain.
                        if (clockFrequencies.Domain[NVAPI_GPU_PUBLIC_CLOCK_MEMORY].IsPresent != 0)
                        {
                            // Get the memory clock frequency.
                            memoryClock = clockFrequencies.Domain[NVAPI_GPU_PUBLIC_CLOCK_MEMORY].Frequency;
                        }

                        return true;
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error getting clock frequencies: {ex.Message}");
                    return false;
                }
            }

            // 獲取CUDA核心數

            public static bool GetCUDACoreCount(IntPtr gpuHandle, out int cudaCores)
            {
                cudaCores = 0; // 确保out参数被初始化

                try
                {
                    // cudaCores is whatever the native call wrote, so callers should rely on it
                    // only when the method returns true.
                    int result = NvAPI_GPU_GetGPUCoreCount(gpuHandle, out cudaCores);

                    // 检查函数是否成功执行
                    return result == NVAPI_OK; // 返回是否成功获取CUDA核心数
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error getting CUDA core count: {ex.Message}");
                    return false; // 捕获异常并返回false
                }
            }
            // 初始化
            public static bool Initialize()
            {
                try
                {
                    // Only a native return of 0 counts as initialized.
                    return NvAPI_Initialize() == 0; // 返回初始化是否成功
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error initializing NVAPI: {ex.Message}");
                    return false; // 捕获异常并返回false
                }
            }
            // 獲取GPU列表
            public static bool GetGPUList(out List<GPUInfo> gpuList)
            {
                // The list is created before anything can fail, so callers get an empty non-null
                // list on every false return.
                gpuList = new List<GPUInfo>();

                try
                {
                    // Room for 64 handles. gpuCount comes back from the native call.
                    IntPtr[] gpuHandles = new IntPtr[64];
                    int gpuCount;
                    if (NvAPI_EnumPhysicalGPUs(gpuHandles, out gpuCount) != 0)
                    {
                        return false;
                    }

                    for (int i = 0; i < gpuCount; i++)
                    {
                        StringBuilder gpuName = new StringBuilder(64);
                        // A GPU whose name lookup fails is skipped, yet the method still returns
                        // true. Clock and core fields stay at their defaults.
                        if (NvAPI_GPU_GetFullName(gpuHandles[i], gpuName) == 0)
                        {
                            gpuList.Add(new GPUInfo
                            {
                                Handle = gpuHandles[i],
                                Name = gpuName.ToString()
                            });
                        }
                    }

                    return true; // 表示操作成功
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error getting GPU list: {ex.Message}");
                    return false; // 表示操作失败
                }
            }

            // GPU資訊類型
            public class GPUInfo
            {
                /// <summary>
                /// GetGPUList fills only Handle and Name. The clock and core properties are left
                /// for the caller to set from the other methods.
                /// </summary>
                public IntPtr Handle { get; set; }
                public string Name { get; set; }
                public uint CoreClock { get; set; }
                public uint MemoryClock { get; set; }
                public int CUDACores { get; set; }
            }
        }




        #endregion

        /// <summary>
        /// Exact, case-sensitive match on three fixed commands. The replies are fixed text and
        /// query nothing, and any other input is echoed back in the unknown-command reply.
        /// </summary>
        private string ProcessCommand(string command)
        {
            switch (command)
            {
                case "Get NVML Status":
                    return "NVML is operational.";
                case "Get GPU Info":
                    return "GPU: NVIDIA GeForce RTX 3080.";
                case "Clear Logs":
                    return "Logs cleared successfully.";
                default:
                    return $"Unknown command: {command}";
            }
        }

        /// <summary>
        /// Scans two "model:value" files and returns [TOPS, cores] for the first GPU name that
        /// contains a model key.
        /// </summary>
        internal int[] ReadGPUAITopsAndGPUCUDACoreDataFromTxtInFirstTime(string gPU_Name)
        {
            int[] dataInTxt = new int[2];
            try
            {

                WriteLog("GPU_Name :" + gPU_Name);
   
                // 讀取文件中的 Model 與 GPUAITops 對應
                string GPUAITopsTxtPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "GPUAITops.txt");
                string GPUCUDACoreTxtPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "GPUCUDACore.txt");
                // Both files are required. If either is missing, both values stay 0 and nothing is
                // read.
                if (!File.Exists(GPUAITopsTxtPath) || !File.Exists(GPUCUDACoreTxtPath))
                {
                    WriteLog("GPUAITopsAndGPUCUDACoreData not found: ");
                    return dataInTxt;
                }

                // GPUAITops
                string[] lines = File.ReadAllLines(GPUAITopsTxtPath);
                bool isTopsMatched = false;
                foreach (var line in lines)
                {
                    // A line needs exactly one colon. Lines with none, or with more than one, are
                    // skipped.
                    var parts = line.Split(':');
                    if (parts.Length == 2)
                    {
                        string configModel = parts[0].Trim();
                        // Case-insensitive substring match, and every matching line is applied.
                        // With "A10:100" followed by "A10 X:150" and a name of "A10 X", both lines
                        // match and the later one leaves 150, so file order matters.
                        if (int.TryParse(parts[1].Trim(), out int tops) && gPU_Name.IndexOf(configModel, StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            isTopsMatched = true;
                            dataInTxt[0] = tops;
                            WriteLog("GPUAITops :" + dataInTxt[0]);
                        }
                    }
                }
                // 未找到型號則記錄
                if (!isTopsMatched) WriteLog("GPUAITops not found");

                // GPUCUDACore
                string[] CUDACore_Lines = File.ReadAllLines(GPUCUDACoreTxtPath);
                bool isCUDACoreMatched = false;
                foreach (var line in CUDACore_Lines)
                {
                    var parts = line.Split(':');
                    if (parts.Length == 2)
                    {
                        string configModel = parts[0].Trim();
                        // Same matching rules as the TOPS file, and again the last matching line
                        // wins.
                        if (int.TryParse(parts[1].Trim(), out int cudaCore) && gPU_Name.IndexOf(configModel, StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            isCUDACoreMatched = true;
                            dataInTxt[1] = cudaCore;
                            WriteLog("GPUCUDACore :" + dataInTxt[1]);
                        }
                    }
                }
                // 未找到型號則記錄
                if (!isCUDACoreMatched) WriteLog("GPUCUDACore not found");



                return dataInTxt;
            }
            catch (Exception ex)
            {
                // Values read before the exception are kept. For example, TOPS already found
                // survives if reading the core file throws.
                if (gPUAITopsAndGPUCUDACoreWriteLog >= 5)
                {
                    return dataInTxt;
                }
                gPUAITopsAndGPUCUDACoreWriteLog++;
                WriteLog("GPUAITopsAndGPUCUDACoreFail :" + ex.Message + " stack :" + ex.StackTrace);
                return dataInTxt;
            }
        }


        /// <summary>
        /// Appends one line to a fixed log file and swallows every exception, so logging can never
        /// interrupt the caller.
        /// </summary>
        private static void WriteLog(string sLog)
        {
            try
            {
                // Fixed Log\Monitor subfolder path under the 32-bit Program Files folder.
                string _path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86, Environment.SpecialFolderOption.None) + "\\PELRAVEL\\PELRAVEL Center\\Log\\Monitor";
                // An empty message becomes "\n" with no timestamp, and WriteLine adds another
                // break, producing blank lines.
                if (sLog == "")
                {
                    sLog = "\n";
                }
                else
                {
                    // Timestamp prefix to the millisecond, for example "2000/01/02 03:04:05.678
                    // message".
                    sLog = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + sLog;
                }
                if (!System.IO.Directory.Exists(_path)) //檢查這個路徑夾存不存在，不存在就new一個
                {
                    Directory.CreateDirectory(_path);
                }
                // The true argument opens in append mode. The file is opened and closed on every
                // call.
                using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(_path + @"\MonitorAIData.txt", true))
                {
                    streamWriter.WriteLine(sLog);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lists ADL adapter activity into tb: create the ADL context, get the adapter count, then
        /// read each adapter's activity.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // Wraps MemoryAllocate as the allocation callback that ADL_Main_Control_Create
                // requires.
                ADLMain_Memory_Allocate adlMain = MemoryAllocate;
           

                int numAdapters = 0;
                // Any nonzero return is treated as failure, and the message replaces the box
                // contents.
                if (ADL_Main_Control_Create(adlMain, 1) != 0)
                {
                    tb.Text = "ADL Initialization failed";
                    return;
                  
                }

                // The return code is not checked. If the call fails, numAdapters stays 0 and the
                // loop is skipped.
                ADL_Adapter_NumberOfAdapters_Get(ref numAdapters);
                tb.Text += numAdapters + "  numAdapters\n" ;

                for (int i = 0; i < numAdapters; i++)
                {
                    int adapterID = 0;
                    ADL_Adapter_ID_Get(i, ref adapterID);

                    ADLPMActivity activity = new ADLPMActivity();
                    // Sets the 40-byte size that ADL checks before filling the struct.
                    activity.iSize = Marshal.SizeOf(typeof(ADLPMActivity));

                    // The loop index is passed directly as the ADL adapter index.
                    if (ADL_Overdrive5_CurrentActivity_Get(i, ref activity) == 0)
                    {
                        tb.Text += $"Adapter {i}: GPU Usage: {activity.iActivityPercent}%\n";
                        tb.Text += $"Adapter {i}: Memory Clock: {activity.iMemoryClock} MHz\n";
                    }
                    else
                    {
                        // Assignment rather than += clears any lines already written for earlier
                        // adapters.
                        tb.Text = $"not enter";
                    }
                }
            }
            catch (Exception ex)
            {
                // Appends the full exception text, such as a DllNotFoundException when the ADL
                // library cannot be loaded.
                tb.Text += ex.ToString();
            }

          
        }

        [DllImport("nvapi64.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NvAPI_Initialize();

        /// <summary>
        /// Initialize, enumerate, read clocks per GPU, then unload. Unload runs on the
        /// enumeration-failure path and at the end, but not when initialization fails.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {

            // 初始化 NvAPI
            if (NvAPI_Initialize() != NVAPI_OK)
            {
                Console.WriteLine("Failed to initialize NVAPI.");
                return;
            }

            // 獲取所有GPU的句柄
            IntPtr[] gpuHandles = new IntPtr[64]; // 假设最多 64 个 GPU
            // Fills up to 64 handles, and gpuCount bounds the loop below.
            if (NvAPI_EnumPhysicalGPUs(gpuHandles, out int gpuCount) != NVAPI_OK)
            {
                Console.WriteLine("Failed to enumerate physical GPUs.");
                NvAPI_Unload();
                return;
            }

            Console.WriteLine($"Number of GPUs found: {gpuCount}");

            // 獲取GPU時鐘
            for (int i = 0; i < gpuCount; i++)
            {
                // The count of 32 matches SizeConst, and the constructor sets Version to 65668.
                NV_GPU_CLOCKS clocks = new NV_GPU_CLOCKS(32); // 分配 32 個時鐘
                if (NvAPI_GPU_GetAllClocks(gpuHandles[i], ref clocks) == NVAPI_OK)
                {
                    // 輸出時鐘資訊
                    Console.WriteLine($"GPU {i}: Core Clock: {clocks.clock[0]} MHz");
                }
                else
                {
                    Console.WriteLine($"Failed to get clocks for GPU {i}.");
                }
            }

            // 卸載 NvAPI
            NvAPI_Unload();
        }

        /// <summary>
        /// Resets tb so the ADL handler's appended lines start fresh.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            tb.Text = string.Empty;
        }
    }
}
