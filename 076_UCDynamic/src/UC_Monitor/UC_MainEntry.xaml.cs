using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using NamedPipeClientLib;

namespace UC_Monitor
{
    public partial class UC_MainEntry : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// P/Invoke entry points into the NVML native library, all declared with the Cdecl
        /// convention; each returns the library's status code as an int, where zero means success.
        /// nvmlInit has to succeed before the device queries give results, and nvmlShutdown ends
        /// that session.
        /// </summary>
        private class NVWarrper
        {
            /// <summary>
            /// DllImport resolves this bare file name through the normal native library search when
            /// one of the methods is first called, so a missing library shows up as
            /// DllNotFoundException at that first call rather than when the control is built.
            /// </summary>
            private const string NVML_LIBRARY = "nvml.dll";

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
            public static extern int nvmlInit();

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
            public static extern int nvmlDeviceGetCount(ref int deviceCount);

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
            public static extern int nvmlDeviceGetHandleByIndex(int index, ref IntPtr  device);

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
            public static extern int nvmlDeviceGetName(IntPtr device, byte[] name, uint length);

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
            public static extern int nvmlDeviceGetUtilizationRates(IntPtr device, ref Utilization utilization);

            /// <summary>
            /// The clock for the chosen domain is written through clockMHz, in megahertz.
            /// </summary>
            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
            public static extern int nvmlDeviceGetClockInfo(IntPtr device, nvmlClockType_t clockType, ref int clockMHz);

            [DllImport(NVML_LIBRARY, CallingConvention = CallingConvention.Cdecl)]
            public static extern int nvmlShutdown();
        }

        /// <summary>
        /// Filled by reference by nvmlDeviceGetUtilizationRates. C# structs use sequential layout
        /// by default, so the native side writes the two unsigned fields in declaration order;
        /// their order and types must stay as they are.
        /// </summary>
        private struct Utilization
        {
            public uint gpu;
            public uint memory;
        }

        /// <summary>
        /// The numeric values are passed unchanged to nvmlDeviceGetClockInfo, so they have to keep
        /// matching the library's own clock type numbering.
        /// </summary>
        private enum nvmlClockType_t
        {
            NVML_CLOCK_GRAPHICS = 0,
            NVML_CLOCK_SM = 1,
            NVML_CLOCK_MEM = 2,
            NVML_CLOCK_VIDEO = 3
        }

        /// <summary>
        /// One label/value row shown by an ItemsControl. Key and ShowSeparator are plain
        /// auto-properties with no change notification, so editing them after the item is bound
        /// does not refresh the view. That is why a language switch rebuilds the items through
        /// CreateInfoItem rather than renaming them. Only Value notifies.
        /// </summary>
        public class TopsInfoItem : INotifyPropertyChanged
        {
            public string Key { get; set; }
            public string Value
            {
                get { return _value; }
                set
                {
                    // Strings are compared by value, so writing the same text again raises
                    // nothing. Repeated refreshes from UpdateGPUInfo with unchanged readings
                    // therefore cause no binding work.
                    if (_value != value)
                    {
                        _value = value;
                        OnPropertyChanged(nameof(Value));
                    }
                }
            }

            private string _value;
            public bool ShowSeparator { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Uses the null-conditional invoke because this event starts with no subscribers until
            /// a binding attaches.
            /// </summary>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Starts with an empty handler so OnPropertyChanged can invoke it without a null check,
        /// even before any binding has subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (sender, e) => { };

        /// <summary>
        /// Called both on the UI thread and on the polling thread; WPF bindings marshal scalar
        /// property change notifications back to the UI thread themselves.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {
            this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Polling thread that runs Process_Timer. UserControl_Loaded creates a new one each time,
        /// and UserControl_Unloaded interrupts it and drops the reference.
        /// </summary>
        private Thread Thread_Timer;
        /// <summary>
        /// Runs Process_FisrtData once, started from MainEntry.
        /// </summary>
        private Thread Thread_FisrtData;
        /// <summary>
        /// Set to 9999 in MainEntry and returned as that method's result.
        /// </summary>
        int InitFeatures;
        /// <summary>
        /// Becomes true on the first successfully parsed poll. It makes the disk summary a one-time
        /// step and, once true, stops UserControl_Loaded from replaying the intro animation.
        /// </summary>
        private bool fagLoad = false;

        /// <summary>
        /// 要判断目前为哪个UI平台，有别于采集 UI 数据的平台。
        /// </summary>
        private bool uc_isDark = true;
        /// <summary>
        /// Decides whether NpuUsage keeps readings or shows "--". It starts true, is set from the
        /// registry in MainEntry and is then changed by the NPU checkbox.
        /// </summary>
        private bool uc_isCaculateNPU = true;

        /// <summary>
        /// Replaced on every successful poll by the polling thread and read on the UI thread by
        /// CreateInfoItem and UpdateGPUInfo for the TOPS and FLOPS rows, so those rows show
        /// whatever reply arrived most recently.
        /// </summary>
        public Define_MonitoringData _monitoringData = new Define_MonitoringData();
        public Ex_MonitoringData _monitoringEX_Data = new Ex_MonitoringData();
        /// <summary>
        /// Filled in the constructor from the GetFirstData reply; it keeps its default instance if
        /// that reply is empty or cannot be parsed.
        /// </summary>
        SupportDetailData _SupportData = new SupportDetailData();
        private System.Threading.ManualResetEvent _shutdownEvent = new System.Threading.ManualResetEvent(false);

        /// <summary>
        /// Fan count read from the registry in UserControl_Loaded; UpdateGPUInfo compares it with
        /// the FanType values to decide which of fan rows 2 to 4 are shown.
        /// </summary>
        private int _fanCnt;
        /// <summary>
        /// True between Loaded and Unloaded; DrawColorWhenIsLoaded does nothing while it is false.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Set by the first-data thread once a reply with a GPU name has been parsed.
        /// </summary>
        public bool isSuccess_Load;
        /// <summary>
        /// Holds the most recent raw reply. The constructor, Process_Timer and the tasks started by
        /// CheckBox_Checked all assign it.
        /// </summary>
        private byte[] ByteBuffer;
        private byte[] ByteBufferEX;

        private int _cpuUsage;
        private int _npuUsage;
        /// <summary>
        /// Percentage from 0 to 100, coming either from the service or from the intro animation.
        /// The setter forwards the same number to CPU_arc_arge, which turns it into degrees. When
        /// Is_Hunter is set it also posts the value to uxNumberUC through BeginInvoke, because this
        /// setter usually runs on the polling thread. While isPlayStoryBoard is true no
        /// notification is raised here; the tick handler raises it instead.
        /// </summary>
        public int CpuUsage
        {
            get
            {
                return _cpuUsage;
            }
            set
            {
                _cpuUsage = value;
                CPU_arc_arge = value;
                if (Is_Hunter == true)
                {
                    Dispatcher.BeginInvoke(new Action(() => { uxNumberUC.NumberValue = value; }));
                }
                if (!isPlayStoryBoard)
                {
                    OnPropertyChanged("CpuUsage");
                }
            }
        }
        /// <summary>
        /// With NPU calculation off, any incoming value is discarded: the gauge becomes 0, the text
        /// becomes "--" and the text change is announced even during the intro. With it on, the
        /// value and its arc are stored, and the text form is only updated outside the intro. For
        /// example, 37 gives an arc of 133.2 and the text "37".
        /// </summary>
        public int NpuUsage
        {
            get
            {
                return _npuUsage;
            }
            set
            {
                if (uc_isCaculateNPU)
                {
                    _npuUsage = value;
                    NPU_arc_arge = value;

                    if (!isPlayStoryBoard)
                    {
                        s_NpuUsage = value.ToString();
                    }
                }
                else
                {
                    _npuUsage = 0;
                    NPU_arc_arge = 0;
                    _sNpuUsage = "--";
                    OnPropertyChanged("s_NpuUsage");
                }
            }
        }

        /// <summary>
        /// Text shown for the NPU reading. It starts as "0", becomes "--" while NPU calculation is
        /// off, and otherwise holds the last percentage as a string.
        /// </summary>
        public string s_NpuUsage 
        {
            get { return _sNpuUsage; }
            set { _sNpuUsage = value; OnPropertyChanged("s_NpuUsage"); } 
        }

        private string _sNpuUsage = "0";

        /// <summary>
        /// Result text of ReleaseMemory, such as "1500MB"; the setter is called on the
        /// BackgroundWorker thread.
        /// </summary>
        public string FreeMemory_string
        {
            get { return freeMemory_string; }
            set { freeMemory_string = value; OnPropertyChanged("FreeMemory_string"); }
        }
        private string freeMemory_string = "0";

        /// <summary>
        /// The setter also writes uxSSDToolTip.Visibility directly. That is a UI element, so this
        /// property has to be set on the UI thread; the disk summary does so inside
        /// Dispatcher.BeginInvoke.
        /// </summary>
        public Visibility SSD_ToolTip
        {
            get { return ssd_ToolTip; }
            set
            {
                ssd_ToolTip = value;
                uxSSDToolTip.Visibility = value;
                OnPropertyChanged("SSD_ToolTip");
            }
        }
        private Visibility ssd_ToolTip = Visibility.Collapsed;

        /// <summary>
        /// Same rule as SSD_ToolTip: it writes uxHDDToolTip directly, so it may only be set from
        /// the UI thread.
        /// </summary>
        public Visibility HDD_ToolTip
        {
            get { return hdd_ToolTip; }
            set
            {
                hdd_ToolTip = value;
                uxHDDToolTip.Visibility = value;
                OnPropertyChanged("HDD_ToolTip");
            }
        }
        private Visibility hdd_ToolTip = Visibility.Collapsed;

        /// <summary>
        /// Visible only when the SpNPU registry setting equals 1; MainEntry sets it once.
        /// </summary>
        public Visibility Is_Supper_NPU
        {
            get { return is_Supper_NPU; }
            set
            {
                is_Supper_NPU = value;
                OnPropertyChanged("Is_Supper_NPU");
            }
        }
        private Visibility is_Supper_NPU = Visibility.Collapsed;


        /// <summary>
        /// Stores the incoming percentage multiplied by 3.6, so a full 100 % becomes 360 degrees of
        /// a circle and 25 % becomes 90. Callers pass a percentage, and reading the property back
        /// yields degrees.
        /// </summary>
        public double CPU_arc_arge
        {
            get { return _CPU_arc_arge; }
            set 
            { 
                _CPU_arc_arge = value * 3.6; 
                if (!isPlayStoryBoard)
                {
                    OnPropertyChanged("CPU_arc_arge");
                }
            }
        }
        /// <summary>
        /// Same percentage-to-degrees rule as CPU_arc_arge: 37 becomes 133.2.
        /// </summary>
        public double NPU_arc_arge
        {
            get { return _NPU_arc_arge; }
            set
            {
                _NPU_arc_arge = value * 3.6;
                if (!isPlayStoryBoard)
                {
                    OnPropertyChanged("NPU_arc_arge");
                }
            }
        }

        /// <summary>
        /// Unlike the CPU and NPU arcs, this stores its input unchanged. GpuUsage multiplies by 3.6
        /// before assigning, so anyone setting it directly must already pass degrees.
        /// </summary>
        public double GPU_arc_arge
        {
            get { return _GPU_arc_arge; }
            set 
            { 
                _GPU_arc_arge = value;
                if (!isPlayStoryBoard)
                {
                    OnPropertyChanged("GPU_arc_arge");
                }
            }
        }


        private double _CPU_arc_arge;
        private double _NPU_arc_arge;
        private double _GPU_arc_arge;

        /// <summary>
        /// GPU 使用率
        /// </summary>
        private int _gpuUsage;
        /// <summary>
        /// Same pattern as CpuUsage: 50 % becomes a GPU arc of 180 degrees. When Is_Hunter is set,
        /// the number display uxNumberUC_GPU is also updated through BeginInvoke, since the setter
        /// normally runs on the polling thread.
        /// </summary>
        public int GpuUsage
        {
            get
            {
                return _gpuUsage;
            }
            set
            {
                _gpuUsage = value;
                if (Is_Hunter == true)
                {
                    Dispatcher.BeginInvoke(new Action(() => { uxNumberUC_GPU.NumberValue = value; }));
                }
                GPU_arc_arge = value * 3.6;
                if (!isPlayStoryBoard)
                {
                    OnPropertyChanged("GpuUsage");
                }
            }
        }

        private int _diskLoading;
        /// <summary>
        /// Multiplies by 4.5 into DiskLoadingWith, so 0 to 100 % maps to a bar width of 0 to 450;
        /// for example, 40 gives 180.
        /// </summary>
        public int DiskLoading
        {
            get
            {
                return _diskLoading;
            }
            set
            {
                _diskLoading = value;
                DiskLoadingWith = 4.5 * value;
                if (!isPlayStoryBoard)
                {
                    OnPropertyChanged("DiskLoading");
                }
            }
        }

        private int _memoryUsage;
        /// <summary>
        /// Same scaling as DiskLoading: 62 % becomes a MemoryWith of 279.
        /// </summary>
        public int MemoryUsage
        {
            get
            {
                return _memoryUsage;
            }
            set
            {
                _memoryUsage = value;
                MemoryWith = 4.5 * value;
                if (!isPlayStoryBoard)
                {
                    OnPropertyChanged("MemoryUsage");
                }
            }
        } //percene 4.5 width 450

        private double memoryWith;
        /// <summary>
        /// Its notification is held back during the intro; the tick handler raises "MemoryWith"
        /// itself so the bar still moves.
        /// </summary>
        public double MemoryWith
        {
            get { return memoryWith; }
            set
            {
                memoryWith = value;
                if (!isPlayStoryBoard)
                {
                    OnPropertyChanged("MemoryWith");
                }
            }
        }
        private double diskLoadingWith;
        /// <summary>
        /// As with MemoryWith, the tick handler raises "DiskLoadingWith" explicitly while the
        /// setter is muted by the intro.
        /// </summary>
        public double DiskLoadingWith
        {
            get { return diskLoadingWith; }
            set
            {
                diskLoadingWith = value;
                if (!isPlayStoryBoard)
                {
                    OnPropertyChanged("DiskLoadingWith");
                }
            }
        }

        private int _batteryLifePercent;
        /// <summary>
        /// Unlike the usage gauges, this property and the text properties below always notify, even
        /// during the intro. They are refreshed from each parsed reply by Process_Timer.
        /// </summary>
        public int BatteryLifePercent
        {
            get
            {
                return _batteryLifePercent;
            }
            set
            {
                _batteryLifePercent = value;
                OnPropertyChanged("BatteryLifePercent");
            }
        }
        /// <summary>
        /// Stays "N/A" until the first parsed reply; its value is also copied into the PowerPlan
        /// row by UpdateGPUInfo.
        /// </summary>
        private string _powerPlanName = "N/A";
        public string PowerPlanName
        {
            get { return _powerPlanName; }
            set
            {
                _powerPlanName = value;
                OnPropertyChanged("PowerPlanName");
            }
        }
        private string _powerConsumption = "N/A";
        public string PowerConsumption
        {
            get { return _powerConsumption; }
            set
            {
                _powerConsumption = value;
                OnPropertyChanged("PowerConsumption");
            }
        }
        /// <summary>
        /// Shown in the first fan row; copied unchanged from the reply's CpuFanSpeed.
        /// </summary>
        private string _cpuFanSpeed = "N/A";
        public string CpuFanSpeed
        {
            get { return _cpuFanSpeed; }
            set
            {
                _cpuFanSpeed = value;
                OnPropertyChanged("CpuFanSpeed");
            }
        }
        /// <summary>
        /// Shown in the second fan row, which UpdateGPUInfo only displays when the fan count
        /// reaches FanType.FAN_2.
        /// </summary>
        private string _gpuFanSpeed = "N/A";
        public string GpuFanSpeed
        {
            get { return _gpuFanSpeed; }
            set
            {
                _gpuFanSpeed = value;
                OnPropertyChanged("GpuFanSpeed");
            }
        }
        private string _gpuFanSpeed3 = "N/A";
        /// <summary>
        /// Backed by _gpuFanSpeed3 and fed from GpuFanSpeed3 of the reply; it is shown in the third
        /// fan row when the fan count reaches FanType.FAN_3.
        /// </summary>
        public string FanFanSpeed3
        {
            get { return _gpuFanSpeed3; }
            set
            {
                _gpuFanSpeed3 = value;
                OnPropertyChanged("FanFanSpeed3");
            }
        }
        private string _gpuFanSpeed4 = "N/A";
        /// <summary>
        /// Backed by _gpuFanSpeed4 and fed from GpuFanSpeed4; it is shown in the fourth fan row
        /// only when the fan count reaches FanType.FAN_4.
        /// </summary>
        public string FanFanSpeed4
        {
            get { return _gpuFanSpeed4; }
            set
            {
                _gpuFanSpeed4 = value;
                OnPropertyChanged("FanFanSpeed4");
            }
        }

        private int _cpuTemperature_int;
        /// <summary>
        /// Numeric copy taken straight from the reply, with no unit conversion, unlike the
        /// CpuTemperature text that may be converted to Fahrenheit.
        /// </summary>
        public int CpuTemperature_int
        {
            get { return _cpuTemperature_int; }
            set
            {
                _cpuTemperature_int = value;
                OnPropertyChanged("CpuTemperature_int");
            }
        }

        private int _gpuTemperature_int;
        public int GpuTemperature_int
        {
            get { return _gpuTemperature_int; }
            set
            {
                _gpuTemperature_int = value;
                OnPropertyChanged("GpuTemperature_int");
            }
        }


        private string _cpuTemperature = "N/A";
        /// <summary>
        /// Display text. Process_Timer passes "N/A" and Celsius values through unchanged, and
        /// converts to Fahrenheit when Degree_Temperature is non-zero.
        /// </summary>
        public string CpuTemperature
        {
            get { return _cpuTemperature; }
            set
            {
                _cpuTemperature = value;
                OnPropertyChanged("CpuTemperature");
            }
        }
        private string _gpuTemperature = "N/A";
        /// <summary>
        /// Same conversion rule as CpuTemperature; UpdateGPUInfo copies it into the GPU temperature
        /// row.
        /// </summary>
        public string GpuTemperature
        {
            get { return _gpuTemperature; }
            set
            {
                _gpuTemperature = value;
                OnPropertyChanged("GpuTemperature");
            }
        }

        private string _gpuCore = "N/A";
        /// <summary>
        /// Holds the reply's GPU clock with " MHz" appended, or exactly "N/A" when the reply has no
        /// clock.
        /// </summary>
        public string GpuCore
        {
            get { return _gpuCore; }
            set
            {
                _gpuCore = value;
                OnPropertyChanged("GpuCore");
            }
        }
        private string _gpuVRAM = "N/A";
        /// <summary>
        /// Set together with GpuCore, under the same rule: the " MHz" suffix is added only when the
        /// reply's GPU clock is not "N/A".
        /// </summary>
        public string GpuVRAM
        {
            get { return _gpuVRAM; }
            set
            {
                _gpuVRAM = value;
                OnPropertyChanged("GpuVRAM");
            }
        }

        /// <summary>
        /// Formatted by Process_Timer in steps of 1024: Bytes/s, then KB/s, then MB/s. The default
        /// "0 Bytes/s" shows until the first reply.
        /// </summary>
        private string _ethernetTraffic = "0 Bytes/s";
        public string EthernetTraffic
        {
            get { return _ethernetTraffic; }
            set
            {
                _ethernetTraffic = value;
                OnPropertyChanged("EthernetTraffic");
            }
        }
        private string _wifiTraffic = "0 Bytes/s";
        public string WifiTraffic
        {
            get { return _wifiTraffic; }
            set
            {
                _wifiTraffic = value;
                OnPropertyChanged("WifiTraffic");
            }
        }

        private string _cpuClock = "N/A";
        /// <summary>
        /// Copied from the reply as is; no unit is added here, unlike the GPU clocks.
        /// </summary>
        public string CpuClock
        {
            get { return _cpuClock; }
            set
            {
                _cpuClock = value;
                OnPropertyChanged("CpuClock");
            }
        }
        private string _cpuVClock = "N/A";
        public string CpuVClock
        {
            get { return _cpuVClock; }
            set
            {
                _cpuVClock = value;
                OnPropertyChanged("CpuVClock");
            }
        }
        private string cpu_Name = "";

        /// <summary>
        /// Set in MainEntry from DataCenter.PlatformInfo before the first-data thread starts, so
        /// the CPU row built by CreateInfoItem already has a name.
        /// </summary>
        public string CPU_Name
        {
            get { return cpu_Name; }
            set
            {
                cpu_Name = value;
                OnPropertyChanged("CPU_Name");
            }
        }

        private string gpu_Name = "";

        /// <summary>
        /// Refreshed from every parsed reply; UpdateGPUInfo copies it into the GPU name row.
        /// </summary>
        public string GPU_Name
        {
            get { return gpu_Name; }
            set
            {
                gpu_Name = value;
                OnPropertyChanged("GPU_Name");
            }
        }

        private int iTotalMemoryInMB;
        /// <summary>
        /// Copied from the reply's TotalMemoryInMB; the RAM row shows this number followed by the
        /// Str_GbUnit text.
        /// </summary>
        public int ITotalMemoryInMB
        {
            get
            {
                return iTotalMemoryInMB;
            }
            set
            {
                iTotalMemoryInMB = value;
                OnPropertyChanged("ITotalMemoryInMB");
            }
        }

        private List<Disk_Info> userDisk_info;

        /// <summary>
        /// Assigned only once, on the first parsed poll, and then read by the disk summary that is
        /// posted to the UI thread.
        /// </summary>
        public List<Disk_Info> UserDiskInfoList
        {
            get { return userDisk_info; }
            set
            {
                userDisk_info = value;
                OnPropertyChanged("UserDiskInfoList");
            }
        }

        /// <summary>
        /// Each of these collections holds exactly one TopsInfoItem, created by CreateInfoItem and
        /// bound as the ItemsSource of the matching ItemsControl. UpdateGPUInfo only ever writes
        /// element 0. If a collection is null or empty, that row's update throws and is logged
        /// instead of shown.
        /// </summary>
        public ObservableCollection<TopsInfoItem> GPUInfo { get; set; }
        public ObservableCollection<TopsInfoItem> GPUAITOPSInfo { get; set; }
        public ObservableCollection<TopsInfoItem> SPInfo { get; set; }
        public ObservableCollection<TopsInfoItem> DPInfo { get; set; }
        public ObservableCollection<TopsInfoItem> GPU_ClockInfo { get; set; }
        public ObservableCollection<TopsInfoItem> VRAM_ClockInfo { get; set; }
        public ObservableCollection<TopsInfoItem> GPU_TemperatureInfo { get; set; }
        public ObservableCollection<TopsInfoItem> CPUInfo { get; set; }
        public ObservableCollection<TopsInfoItem> NPUTOPSInfo { get; set; }
        public ObservableCollection<TopsInfoItem> CPU_TemperatureInfo { get; set; }
        public ObservableCollection<TopsInfoItem> RAMInfo { get; set; }
        public ObservableCollection<TopsInfoItem> Fan1Info { get; set; }
        public ObservableCollection<TopsInfoItem> Fan2Info { get; set; }
        public ObservableCollection<TopsInfoItem> Fan3Info { get; set; }
        public ObservableCollection<TopsInfoItem> Fan4Info { get; set; }
        public ObservableCollection<TopsInfoItem> LanInfo { get; set; }
        public ObservableCollection<TopsInfoItem> WIFIInfo { get; set; }
        public ObservableCollection<TopsInfoItem> PowerPlanInfo { get; set; }

        private bool is_Hunter;
        /// <summary>
        /// Set from the UI platform in the constructor, in DrawColorWhenIsLoaded and in
        /// ChangeUI_Color. While true, CpuUsage and GpuUsage also drive the number displays, and
        /// panel backgrounds get the Hunter fill.
        /// </summary>
        public bool Is_Hunter
        {
            get { return is_Hunter; }
            set
            {
                is_Hunter = value;
                OnPropertyChanged("Is_Hunter");
            }
        }

        /// <summary>
        /// While true, the usage, arc and width setters store values without notifying.
        /// UserControl_Loaded sets it when the intro starts; it is cleared when the tick handler
        /// finishes the intro and on Unloaded.
        /// </summary>
        private bool isPlayStoryBoard = false; // 是否採用動畫
        bool isFirstLoad = true;

        /// <summary>
        /// False during the rising part of the intro. While it is false, Process_Timer puts
        /// readings into the load* fields instead of the gauge properties. The tick handler sets it
        /// at the end of the rising phase, and Unloaded sets it too.
        /// </summary>
        private bool loadCurrent = false;
        
        /// <summary>
        /// Rising counter of the intro. It starts at 0 and grows by 1.5 per tick; once it is above
        /// 100, ticks switch to the falling phase.
        /// </summary>
        private double fagStoryBoard = 0;
        /// <summary>
        /// Last readings captured while loadCurrent was false. The falling phase stops lowering a
        /// gauge once the counter drops below its reading. Process_Timer stops refreshing these
        /// fields after loadCurrent turns true.
        /// </summary>
        int loadCpuUsage = 0;
        int loadGpuUsage = 0;
        int loadMemoryUsage = 0;
        int loadDiskLoading = 0;
        /// <summary>
        /// Falling counter, starting at 100 and decremented once per falling tick; the intro ends
        /// when all four gauges have stopped or it goes below zero.
        /// </summary>
        int unfagStoryBoard = 100;
        /// <summary>
        /// Windows Forms timer that drives the intro. MainEntry creates it disabled and
        /// UserControl_Loaded enables it. Its Tick is raised through the message loop of the thread
        /// that created it, so the property writes in the handler happen on that thread.
        /// </summary>
        public System.Windows.Forms.Timer checkIntelSteamGameInitialized_timer;
        /// <summary>
        /// True only for the Kyouto platform. It selects the dark fill for alternating panels and
        /// shows uxCPU_NORDEVEX.
        /// </summary>
        bool NORDEVEX_Mode = false;

        /// <summary>
        /// Storyboard1 from the control's resources, looked up in the constructor and started when
        /// a memory release finishes.
        /// </summary>
        Storyboard sb;

        bool isShowRun_DC_Visual = false;
        /// <summary>
        /// Set to true by UserControl_Loaded and to false by UserControl_Unloaded, but only when
        /// they are called with a non-null sender.
        /// </summary>
        public bool IsShowRun_DC_Visual
        {
            get { return isShowRun_DC_Visual; }
            set { isShowRun_DC_Visual = value; }
        }

        List<KeyValuePair<string, int>> _gpuAITopsList = new List<KeyValuePair<string, int>>();

        List<KeyValuePair<string, int>> _gpuCUDACoreList = new List<KeyValuePair<string, int>>();

        /// <summary>
        /// Name of the language resource currently embedded in the language dictionary's URI.
        /// ChangeToSelectedLanguage(string) searches for it, replaces it, and stores the new name
        /// so the next switch can find it.
        /// </summary>
        private string DefaultLanguageResource = "Resource_en-US";
        /// <summary>
        /// Maps a Windows LCID to a culture code, for example 0x804 to "zh-CN" or 0x816 to "pt-PT".
        /// Any value not listed, and 0x409, fall back to "en-US".
        /// </summary>
        private string ChangeToSelectedLanguage(uint LCID)
        {
            string strLanguageCode = "en-US";

            switch (LCID)
            {
                case 0x404:
                    strLanguageCode = "zh-TW";
                    break;
                case 0x407:
                    strLanguageCode = "de-DE";
                    break;

                case 0x40C:
                    strLanguageCode = "fr-FR";
                    break;

                case 0x410:
                    strLanguageCode = "it-IT";
                    break;

                case 0x411:
                    strLanguageCode = "ja-JP";
                    break;

                case 0x412:
                    strLanguageCode = "ko-KR";
                    break;

                case 0x415:
                    strLanguageCode = "pl-PL";
                    break;

                case 0x816:
                    strLanguageCode = "pt-PT";
                    break;

                case 0x419:
                    strLanguageCode = "ru-RU";
                    break;

                case 0x41F:
                    strLanguageCode = "tr-TR";
                    break;

                case 0x804:
                    strLanguageCode = "zh-CN";
                    break;

                case 0x0c0a:
                    strLanguageCode = "es-ES";
                    break;

                case 0x409:
                default:
                    strLanguageCode = "en-US";
                    break;
            }

            return strLanguageCode;
        }
        /// <summary>
        /// Takes the culture code for DisplayLCID, splits it at '-', and chooses a resource name.
        /// Chinese keeps its region: "zh-TW" becomes Resource_zh-TW and "zh-CN" becomes
        /// Resource_zh-CN. The other listed languages keep only the language part, so "de-DE"
        /// becomes Resource_de and "pt-PT" becomes Resource_pt. English and anything unlisted give
        /// Resource_en-US.
        /// </summary>
        public string GetCurrentUILanguageResourceName()
        {
            string[] element = ChangeToSelectedLanguage((uint)DataCenter.PlatformInfo.DisplayLCID).Split('-');
            string strRes = "Resource_en-US";

            if (element == null || element.Length < 1)
            {
                return strRes;
            }

            switch (element[0])
            {
                case "en":
                    strRes = "Resource_en-US";
                    break;
                // A bare "zh" without a region part matches neither branch and keeps the
                // Resource_en-US default.
                case "zh":
                    if (element.Length > 1)
                    {
                        if (element[1] == "TW" || element[1] == "Hant" || element[1] == "HK" || element[1] == "MO" || element[1] == "CHT")
                        {
                            strRes = "Resource_zh-TW";
                        }
                        else
                        {
                            strRes = "Resource_zh-CN";
                        }
                    }

                    break;

                case "de":
                case "es":
                case "fr":
                case "it":
                case "ja":
                case "ko":
                case "nl":
                case "pl":
                case "pt":
                case "tr":
                case "ru":
                    strRes = "Resource_" + element[0];
                    break;
            }

            return strRes;
        }

        /// <summary>
        /// Swaps the language dictionary and then rebuilds the info rows so their Key labels
        /// re-read the localized strings through FindResource. DefaultLanguageResource takes the
        /// new name even if loading the new URI failed and the old path was put back. Failures are
        /// written to the console, not to WriteLog.
        /// </summary>
        public void ChangeToSelectedLanguage(string LanguageResourceName)
        {
            try
            {
                // Only the first merged dictionary whose URI contains the current name is changed,
                // because of the break. If none contains it, nothing is swapped and the stored
                // name stays, but the rows are still rebuilt.
                foreach (ResourceDictionary dict in Resources.MergedDictionaries)
                {
                    if (dict.Source.AbsoluteUri.Contains(DefaultLanguageResource))
                    {
                        string previousAbsolutePath = dict.Source.AbsoluteUri;

                        try
                        {
                            // Assigning Source reloads the dictionary, so a missing resource file
                            // raises here. The catch then restores the previous address as a
                            // relative URI.
                            dict.Source = new Uri(dict.Source.AbsoluteUri.Replace(DefaultLanguageResource, LanguageResourceName));
                        }
                        catch (Exception)
                        {
                            dict.Source = new Uri(previousAbsolutePath, UriKind.Relative);
                        }

                        DefaultLanguageResource = LanguageResourceName;
                        break;
                    }
                }

                // Usually the UI objects are created in the main thread when the application starts,
                // so we need to call the change language functions explicitly through the main thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // update GPUInfo through binding directly and accessing from this reference,
                    // assigning to a temp variable will prevent notify mechanism from functioning fully and correctly.
                    CreateInfoItem();
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine("Change language failed. " + ex.Message);
            }
        }
        /// <summary>
        /// Chooses a theme file and a fill for uxBarFilRect from UI_Platform, updates
        /// DataCenter.IsDark and Is_Hunter, and then swaps the Layout dictionary of
        /// frameworkElement. Platforms not listed keep "Dark.xaml" and leave DataCenter.IsDark and
        /// Is_Hunter as they were. Each MLG pair shares one file.
        /// </summary>
        public void ChangeUI_Color(bool isDark, FrameworkElement frameworkElement)
        {
            string level = @"Dark.xaml";
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (uint)PlatformType.Normal_Dark:
                    DataCenter.IsDark = true;
                    Is_Hunter = false;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 70, 90, 135));
                    break;
                case (uint)PlatformType.Normal_Light:
                    level = @"Light.xaml";
                    DataCenter.IsDark = false;
                    Is_Hunter = false;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 70, 90, 135));
                    break;

                case (uint)PlatformType.Cyborg:
                    level = @"Light.xaml";
                    DataCenter.IsDark = false;
                    Is_Hunter = false;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 70, 90, 135));
                    break;

                case (uint)PlatformType.White_CyborgDarker: // Cyborg Darker
                    level = @"Dark.xaml";
                    DataCenter.IsDark = true;
                    Is_Hunter = false;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 70, 90, 135));
                    break;

                case (uint)PlatformType.White_CyborgHighContrast: // Cyborg Highlight
                    level = @"HighContrast.xaml";
                    DataCenter.IsDark = false;
                    Is_Hunter = false;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 70, 90, 135));
                    break;

                case (uint)PlatformType.Kyouto: // Kyouto
                    level = @"Dark.xaml";
                    DataCenter.IsDark = true;
                    Is_Hunter = false;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb((byte)0xCC, (byte)33, (byte)36, (byte)44));
                    break;

                case (uint)PlatformType.Apollo_Light:
                    level = @"Light.xaml"; // Apollo Lignt 
                    DataCenter.IsDark = false;
                    Is_Hunter = false;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 70, 90, 135));
                    break;

                case (uint)PlatformType.Hunter:
                    level = @"Hunter.xaml"; // Hunter
                    DataCenter.IsDark = false;
                    Is_Hunter = true;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 70, 90, 135));
                    break;

                case (uint)PlatformType.Stalker:
                    level = @"Stalker.xaml"; // Stalker
                    DataCenter.IsDark = true;
                    Is_Hunter = false;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 107,103,96));
                    break;

                case (uint)PlatformType.LightMLG:
                case (uint)PlatformType.StalkerMLG:
                    level = @"LightMLG.xaml";
                    DataCenter.IsDark = false;
                    Is_Hunter = false;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 70, 90, 135));
                    break;

                case (uint)PlatformType.DarkMLG:
                case (uint)PlatformType.HunterMLG:
                    level = @"DarkMLG.xaml";
                    DataCenter.IsDark = true;
                    Is_Hunter = false;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(0xCC, 33, 36, 44));
                    break;

                case (uint)PlatformType.Fearless_Dark:
                    level = @"Dark.xaml";
                    DataCenter.IsDark = true;
                    Is_Hunter = false;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb((byte)0xCC, (byte)33, (byte)36, (byte)44));
                    break;

                case (uint)PlatformType.Fearless_Light:
                    level = @"Light.xaml";
                    DataCenter.IsDark = false;
                    Is_Hunter = false;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 70, 90, 135));
                    break;

                default:
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 70, 90, 135));
                    break;
            }

            // Only the first dictionary whose URI contains "Layout" is handled, because the break
            // follows it. Its file-name part, for example "Light.xaml", is replaced with the
            // chosen file, and nothing reloads when the two already match. Errors such as a
            // dictionary without a Source are swallowed so the loop goes on.
            foreach (ResourceDictionary dict in frameworkElement.Resources.MergedDictionaries)
            {
                try
                {
                    string theme = dict.Source.AbsoluteUri;
                    if (theme.Contains("Layout"))
                    {
                        {
                            string currentLevel = Path.GetFileName(theme);
                            if (currentLevel != level)
                            {
                                try
                                {
                                    // Replace changes every occurrence of the old file name in the
                                    // URI. If loading fails, the catch puts back the original text
                                    // as a relative URI.
                                    dict.Source = new Uri(dict.Source.AbsoluteUri.Replace(currentLevel, level));
                                }
                                catch (Exception)
                                {
                                    dict.Source = new Uri(theme, UriKind.Relative);
                                }

                            }
                            break;
                        }
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Order matters: InitializeComponent must come first, because the named elements and
        /// FindResource used below need the loaded XAML. The language switch then builds the info
        /// rows, so the ItemsControls have to exist by that point. The constructor also sends a
        /// blocking GetFirstData request before the control is shown.
        /// </summary>
        public UC_MainEntry()
        {
            InitializeComponent();

            // 調整顏色
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (uint)PlatformType.Hunter:
                    NORDEVEX_Mode = false;
                    Is_Hunter = true;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 70, 90, 135));
                    break;

                case (uint)PlatformType.Kyouto:
                    NORDEVEX_Mode = true;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb((byte)0xCC, (byte)33, (byte)36, (byte)44));
                    uxNORDEVEX_Logo.Visibility = Visibility.Collapsed;
                    Is_Hunter = false;
                    break;

                case (uint)PlatformType.Cyborg:
                    NORDEVEX_Mode = false;
                    Is_Hunter = false;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 70, 90, 135));
                    break;

                case (uint)PlatformType.White_CyborgDarker:
                    NORDEVEX_Mode = false;
                    Is_Hunter = false;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 70, 90, 135));
                    break;

                case (uint)PlatformType.Stalker:
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 107, 103, 96));
                    NORDEVEX_Mode = false;
                    Is_Hunter = false;
                    break;

                default:
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb(51, 70, 90, 135));
                    NORDEVEX_Mode = false;
                    Is_Hunter = false;
                    break;
            }

            // Runs CreateInfoItem through the application dispatcher. When the control is
            // constructed on the UI thread, that Invoke runs inline.
            ChangeToSelectedLanguage(GetCurrentUILanguageResourceName());

            // FindResource throws if Storyboard1 is missing. If the resource is present but not a
            // Storyboard, the as-cast leaves sb null, and the memory-release completion handler
            // would then fail.
            sb = FindResource("Storyboard1") as Storyboard;

            double WorkAreaWidth = SystemParameters.WorkArea.Width;
            double PrimaryWidth = SystemParameters.PrimaryScreenWidth;
            double Zoom = WorkAreaWidth / PrimaryWidth;
            // Zoom is WorkArea/Primary, so this reduces to 240 × PrimaryWidth / 1920. A 1920-wide
            // primary screen gives bars 240 wide, 2560 gives 320, and 1280 gives 160.
            double barWidth = 240.0 * ((WorkAreaWidth / 1920.0) / Zoom);
            uxSSDWidth.Width = barWidth;
            uxHDDWidth.Width = barWidth;

            // Must be true because ReleaseMemory calls CancelAsync, which throws
            // InvalidOperationException on a worker that does not support cancellation.
            freeMemory_bw.WorkerSupportsCancellation = true;
            freeMemory_bw.DoWork += freeMemory_bw_DoWork;
            freeMemory_bw.RunWorkerCompleted += FreeMemory_bw_RunWorkerCompleted;

            // Blocking request made during construction. The Length check expects an array back;
            // an empty one skips parsing, and parse errors are swallowed so _SupportData keeps its
            // default.
            ByteBuffer = C_Client.SendData(DataCenter.ComponentID, Encoding.ASCII.GetBytes("GetFirstData"));
            if (ByteBuffer.Length != 0)
            {
                try
                {
                    _SupportData = EX_JSON.JSONDeSerializer<SupportDetailData>(Encoding.UTF8.GetString(ByteBuffer));
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Raised on the UI thread after ReleaseMemory returns, because BackgroundWorker reports
        /// completion on the context that started it; it starts Storyboard1.
        /// </summary>
        private void FreeMemory_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            sb.Begin();
        }
        /// <summary>
        /// 主入口
        /// </summary>
        /// <returns></returns>
        public int MainEntry()
        {
            // Start-up call that must run before UserControl_Loaded, since Loaded enables the
            // timer created here.
            InitFeatures = 9999;

            // Created disabled; UserControl_Loaded enables it. The 1 ms interval asks for ticks as
            // fast as the timer allows, and the real rate is limited by the system timer
            // resolution.
            checkIntelSteamGameInitialized_timer = new System.Windows.Forms.Timer();
            checkIntelSteamGameInitialized_timer.Enabled = false;
            checkIntelSteamGameInitialized_timer.Interval = 1;
            checkIntelSteamGameInitialized_timer.Tick += new System.EventHandler(CheckIntelSteamGameInitialized_timer_Tick);
            checkIntelSteamGameInitialized_timer.Enabled = false;

            CPU_Name = DataCenter.PlatformInfo.CPUInfo.Name;

            // Runs separately from the UI because Process_FisrtData blocks, retrying once per
            // second until a reply carries a GPU name.
            Thread_FisrtData = new Thread(Process_FisrtData);
            Thread_FisrtData.Start();

            // With SpNPU equal to 1, the NPU toggle is shown and one handler serves both Checked
            // and Unchecked. The handlers are attached before IsChecked is assigned, so if the
            // assignment changes the box state, CheckBox_Checked runs and sends NPU_ON or NPU_OFF
            // to the service.
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", @"SpNPU") == 1)
            {
                Is_Supper_NPU = Visibility.Visible;

                cb_NPU.Checked += new RoutedEventHandler(CheckBox_Checked);
                cb_NPU.Unchecked += new RoutedEventHandler(CheckBox_Checked);

                // The null-conditional chain turns a missing value into an empty string. Only the
                // exact text "0" disables NPU calculation; a missing value counts as enabled.
                string regValue = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", @"NPU", null)?.ToString() ?? string.Empty;
                if (regValue == "0")
                {
                    cb_NPU.IsChecked = false;
                    uc_isCaculateNPU = false;
                }
                else
                {
                    cb_NPU.IsChecked = true;
                    uc_isCaculateNPU = true;
                }
            }
            else
            {
                Is_Supper_NPU = Visibility.Collapsed;
            }
            return InitFeatures;
        }

        /// <summary>
        /// Drives the intro in two phases. In the rising phase, all five gauges take
        /// (int)fagStoryBoard, so they step 0, 1, 3, 4, 6 and so on up to 99. Notifications are
        /// raised explicitly here because the setters are muted while isPlayStoryBoard is true.
        /// Once the counter reaches 100.5, readings go live and the gauges drop to 0. The falling
        /// phase then moves the gauges down from 99 toward the stored readings.
        /// </summary>
        private void CheckIntelSteamGameInitialized_timer_Tick(object sender, EventArgs e)
        {
            int angleToCount = 0;
            // Falling phase, for example with CPU 30, GPU 10, memory 55 and disk 5. Each gauge
            // reading at or below the counter is set to the counter, so it jumps to 99 and slides
            // down. It stays once its reading exceeds the counter: memory holds at 55, CPU at 30,
            // GPU at 10. When the counter hits 4, disk's 5 exceeds it and all four have stopped,
            // after 96 falling ticks.
            if (fagStoryBoard > 100)
            {
                {
                    unfagStoryBoard--;
                    if (loadCpuUsage > unfagStoryBoard)
                    {
                        angleToCount++;
                    }
                    else
                    {
                        // NpuUsage has no load field of its own, so it follows the CPU comparison.
                        CpuUsage = unfagStoryBoard;
                        NpuUsage = unfagStoryBoard;
                    }

                    if (loadGpuUsage > unfagStoryBoard)
                    {
                        angleToCount++;
                    }
                    else
                    {
                        GpuUsage = unfagStoryBoard;
                    }

                    if (loadMemoryUsage > unfagStoryBoard)
                    {
                        angleToCount++;
                    }
                    else
                    {
                        MemoryUsage = unfagStoryBoard;
                    }
                    if (loadDiskLoading > unfagStoryBoard)
                    {
                        angleToCount++;
                    }
                    else
                    {
                        DiskLoading = unfagStoryBoard;
                    }

                    // Ends when all four gauges have stopped, or when the counter goes below zero,
                    // which handles readings of 0. Disabling the timer stops further ticks, and
                    // clearing isPlayStoryBoard lets the setters notify on their own again.
                    if (angleToCount == 4 || unfagStoryBoard < 0)
                    {
                        {
                            isPlayStoryBoard = false;
                            checkIntelSteamGameInitialized_timer.Enabled = false;
                        }
                    }
                    else
                    {
                        OnPropertyChanged("CpuUsage");
                        OnPropertyChanged("CPU_arc_arge");
                        OnPropertyChanged("GpuUsage");
                        OnPropertyChanged("GPU_arc_arge");
                        OnPropertyChanged("MemoryUsage");
                        OnPropertyChanged("DiskLoading");
                        OnPropertyChanged("DiskLoadingWith");
                        OnPropertyChanged("MemoryWith");
                        OnPropertyChanged("NpuUsage");
                        OnPropertyChanged("NPU_arc_arge");
                    }
                }
            }
            else
            {
                CpuUsage = (int)fagStoryBoard;
                GpuUsage = (int)fagStoryBoard;
                MemoryUsage = (int)fagStoryBoard;
                DiskLoading = (int)fagStoryBoard;
                NpuUsage = (int)fagStoryBoard;


                OnPropertyChanged("CpuUsage");
                OnPropertyChanged("CPU_arc_arge");
                OnPropertyChanged("GpuUsage");
                OnPropertyChanged("GPU_arc_arge");
                OnPropertyChanged("MemoryUsage");
                OnPropertyChanged("DiskLoading");
                OnPropertyChanged("DiskLoadingWith");
                OnPropertyChanged("MemoryWith");
                OnPropertyChanged("NpuUsage");
                OnPropertyChanged("NPU_arc_arge");
                // The counter runs 0, 1.5, … 99 and then 100.5, which is 67 rising ticks before
                // the branch above takes over.
                fagStoryBoard += 1.5;
                // At the top of the climb, loadCurrent lets Process_Timer write live values, and
                // the gauges reset to 0 so the falling phase starts from a clean state. With NPU
                // calculation off, NpuUsage still shows "--".
                if (fagStoryBoard >= 100)
                {
                    loadCurrent = true;
                    CpuUsage = 0;
                    GpuUsage = 0;
                    MemoryUsage = 0;
                    DiskLoading = 0;
                    NpuUsage = 0;
                }
            }

        }

        /// <summary>
        /// 在 UI 元件初始化已完成時，進行 UI　顏色設定作業。
        /// </summary>
        public void DrawColorWhenIsLoaded()
        {
            // Does nothing until UserControl_Loaded has set _isLoaded. It then sets NORDEVEX_Mode
            // and Is_Hunter per platform, and for Kyouto also sets the bar fill and hides the
            // logo. ChangeUI_Color afterwards sets Is_Hunter and the bar fill again for its own
            // list of platforms.
            if (!_isLoaded) { return; }

            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (uint)PlatformType.Hunter:
                    NORDEVEX_Mode = false;
                    Is_Hunter = true;
                    break;

                case (uint)PlatformType.Stalker:
                    NORDEVEX_Mode = false;
                    Is_Hunter = false;
                    break;

                case (uint)PlatformType.Kyouto:
                    NORDEVEX_Mode = true;
                    uxBarFilRect.Fill = new SolidColorBrush(Color.FromArgb((byte)0xCC, (byte)33, (byte)36, (byte)44));
                    uxNORDEVEX_Logo.Visibility = Visibility.Collapsed;
                    Is_Hunter = false;
                    break;

                case (uint)PlatformType.Cyborg:
                    NORDEVEX_Mode = false;
                    Is_Hunter = false;
                    break;

                case (uint)PlatformType.White_CyborgDarker:
                    NORDEVEX_Mode = false;
                    Is_Hunter = false;
                    break;

                default:
                    NORDEVEX_Mode = false;
                    Is_Hunter = false;
                    break;
            }

            ChangeUI_Color(uc_isDark, this);
        }

        /// <summary>
        /// _isLoaded has to be set before DrawColorWhenIsLoaded, which otherwise returns at once.
        /// The intro plays only while fagLoad is still false, so once disk data has arrived, later
        /// loads show live values without it. The timer used here is created by MainEntry, which
        /// must therefore have run first.
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _isLoaded = true;
            DrawColorWhenIsLoaded();
            if (sender != null) // for my pc not NB
            {
                isShowRun_DC_Visual = true;
            }
            // Sent synchronously on the UI thread with the reply ignored; UserControl_Unloaded
            // sends the matching XTU_OFF.
            C_Client.SendData(DataCenter.ComponentID, Encoding.ASCII.GetBytes("XTU_ON"));

            if (fagLoad == false)
            {
                fagStoryBoard = 0;
                isPlayStoryBoard = true;
                checkIntelSteamGameInitialized_timer.Enabled = true;
            }
           
            // Running must be true before the thread starts, or the polling loop would exit
            // straight away. Each Loaded starts a new polling thread.
            DataCenter.Running = true;
            Thread_Timer = new Thread(Process_Timer);
            Thread_Timer.Start();

            // Defaults to FanType.FAN_2; the registry helper returns -1 when the Fan value is
            // absent. FAN_1 hides grids 2 to 4, FAN_2 hides 3 and 4, FAN_3 shows 3 and hides 4,
            // and FAN_4 shows both; other values leave the XAML visibility unchanged.
            int fanCnt = (int)FanType.FAN_2;
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", @"Fan") != -1)
            {
                fanCnt = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", @"Fan"); //add Fan2/Fan3/Fan4 for Stalker
            }

            _fanCnt = fanCnt;
            switch (fanCnt)
            {
                case (int)FanType.FAN_1:
                    uxFan2Grid.Visibility = Visibility.Collapsed;
                    uxFan3Grid.Visibility = Visibility.Collapsed;
                    uxFan4Grid.Visibility = Visibility.Collapsed;
                    break;

                case (int)FanType.FAN_2:
                    uxFan3Grid.Visibility = Visibility.Collapsed;
                    uxFan4Grid.Visibility = Visibility.Collapsed;
                    break;

                case (int)FanType.FAN_3:
                    uxFan4Grid.Visibility = Visibility.Collapsed;
                    uxFan3Grid.Visibility = Visibility.Visible;
                    break;

                case (int)FanType.FAN_4:
                    uxFan4Grid.Visibility = Visibility.Visible;
                    uxFan3Grid.Visibility = Visibility.Visible;
                    break;
            }
            // 畫出monitor UI背景色塊
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (uxContentSP.Tag != null)
                {
                    foreach (Grid grd in uxContentSP.Children)
                    {
                        if (grd.Visibility == Visibility.Visible)
                        {
                            if (grd.Children[0] is System.Windows.Shapes.Rectangle)
                            {
                                if (NORDEVEX_Mode)
                                {
                                    (grd.Children[0] as System.Windows.Shapes.Rectangle).Fill = new SolidColorBrush(Color.FromArgb((byte)0xCC, (byte)33, (byte)36, (byte)44));
                                    uxCPU_NORDEVEX.Visibility = Visibility.Visible;
                                }
                                else if (is_Hunter)
                                {
                                    (grd.Children[0] as System.Windows.Shapes.Rectangle).Fill = new SolidColorBrush(Color.FromArgb((byte)0x99, (byte)199, (byte)178, (byte)153));
                                }
                                else if(DataCenter.PlatformInfo.UI_Platform == (uint)PlatformType.Stalker)
                                {
                                    (grd.Children[0] as System.Windows.Shapes.Rectangle).Fill = new SolidColorBrush(Color.FromArgb((byte)0x80, (byte)24, (byte)21, (byte)18));
                                }
                                else
                                {
                                    (grd.Children[0] as System.Windows.Shapes.Rectangle).Fill = new SolidColorBrush(Color.FromArgb((byte)25, (byte)72, (byte)90, (byte)135));
                                }
                            }
                        }
                    }               
                }

            }));
        }

        /// <summary>
        /// Running is cleared before the interrupt so the loop sees it. Interrupt wakes the thread
        /// from Thread.Sleep with ThreadInterruptedException, which the loop catches, and the next
        /// Running check then exits. If the thread is not sleeping, the interrupt takes effect at
        /// its next sleep. Setting loadCurrent means readings go straight to the properties
        /// afterwards.
        /// </summary>
        public void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _isLoaded = false;
            if (sender != null) // for my pc not NB
            {
                isShowRun_DC_Visual = false; 
            }

            // Sent synchronously on the UI thread, like XTU_ON, and its reply is not read.
            C_Client.SendData(DataCenter.ComponentID, Encoding.ASCII.GetBytes("XTU_OFF"));
            isPlayStoryBoard = false;
            loadCurrent = true;

            DataCenter.Running = false;
            if (Thread_Timer != null)
            {
                try
                {
                    Thread_Timer.Interrupt();
                    Thread_Timer = null;
                }
                catch
                {

                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on its own thread. It first builds the rows on the UI thread, then polls once per
        /// second until a reply deserializes with a non-null GPU_Name. Replies of 100 bytes or
        /// fewer are ignored, parse errors are swallowed and retried, and DataCenter.Running is not
        /// checked, so the loop ends only when a GPU name arrives. It asks for "UpdateAll_F" when
        /// Degree_Temperature is non-zero.
        /// </summary>
        private void Process_FisrtData()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                //update gpu info
                CreateInfoItem();
            }));

            byte[] firstBuffer;
            Define_MonitoringData firstData = new Define_MonitoringData();
            while (firstData.GPU_Name == null)
            {
                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {
                    firstBuffer = C_Client.SendData(DataCenter.ComponentID, Encoding.ASCII.GetBytes("UpdateAll"));
                }
                else
                {
                    firstBuffer = C_Client.SendData(DataCenter.ComponentID, Encoding.ASCII.GetBytes("UpdateAll_F"));
                }

                if (firstBuffer.Length != 0)
                {
                    if (firstBuffer.Length > 100)
                    {
                        try
                        {
                            firstData = EX_JSON.JSONDeSerializer<Define_MonitoringData>(Encoding.UTF8.GetString(firstBuffer));
                        }
                        catch
                        {
                        }
                    }
                }

                // The condition is always false, so SpinUntil waits out the full 1000 ms timeout
                // before the next attempt.
                SpinWait.SpinUntil(() => { return false; }, 1000);
            }
            isSuccess_Load = true;
            // The visibility decision runs on the UI thread. The IsSupOC registry value selects a
            // UIWinMode, and a CPU whose IsIntel is false forces the value 1. Only the GPU name
            // decides the rest: if it contains the vendor string tested below, only uxSupportCPU
            // is hidden. Otherwise the basic and NVWithoutCPUTemperature modes also hide grid and
            // uxGPU_Grid, and the NVWithAll mode hides them only on an IsIntel CPU. UI_CPUOnly
            // changes nothing.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                int gpuInfoInt = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", @"IsSupOC");
                if (gpuInfoInt != -1)
                {
                    if (!DataCenter.PlatformInfo.CPUInfo.IsIntel) gpuInfoInt = 1;
                    switch (gpuInfoInt)
                    {
                        case (int)UIWinMode.UI_Basic:
                            {
                                if (firstData.GPU_Name.ToLowerInvariant().Contains("nvidia"))
                                {
                                    uxSupportCPU.Visibility = Visibility.Collapsed;
                                }
                                else
                                {
                                    uxSupportCPU.Visibility = Visibility.Collapsed;
                                    grid.Visibility = Visibility.Hidden;
                                    uxGPU_Grid.Visibility = Visibility.Collapsed;
                                }
                            }
                            break;

                        case (int)UIWinMode.UI_NVWithAll:
                            {
                                if (!firstData.GPU_Name.ToLowerInvariant().Contains("nvidia") && DataCenter.PlatformInfo.CPUInfo.IsIntel)
                                {
                                        grid.Visibility = Visibility.Hidden;
                                        uxGPU_Grid.Visibility = Visibility.Collapsed;
                                }
                                uxSupportCPU.Visibility = Visibility.Collapsed;
                            }
                            break;

                        case (int)UIWinMode.UI_NVWithoutCPUTemperature:
                            {
                                if (firstData.GPU_Name.ToLowerInvariant().Contains("nvidia"))
                                {
                                    uxSupportCPU.Visibility = Visibility.Collapsed;
                                }
                                else
                                {
                                    grid.Visibility = Visibility.Hidden;
                                    uxGPU_Grid.Visibility = Visibility.Collapsed;
                                }
                            }
                            break;

                        case (int)UIWinMode.UI_CPUOnly:
                            break;
                    }
                }
                else
                {
                    // 沒有設定值直接判斷 GPU 型號
                    if (firstData.GPU_Name.ToLowerInvariant().Contains("nvidia"))
                    {
                        uxSupportCPU.Visibility = Visibility.Collapsed;
                    }
                }
            }
            ));
            // update GPUInfo
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                UpdateGPUInfo();
            }));
        }

        /// <summary>
        /// Polls about every 1.5 seconds while DataCenter.Running is true. Each parsed reply
        /// updates the gauges, or the load* fields during the intro, along with every text
        /// property. The disk summary is posted once, the rows are refreshed through UpdateGPUInfo,
        /// and the stripe backgrounds are inserted once. Any exception escaping the loop ends the
        /// thread, which is logged; polling only restarts on the next Loaded.
        /// </summary>
        private void Process_Timer()
        {
            try
            {
                while (DataCenter.Running)
                {
                    if (!DataCenter.Running)
                    {
                        break;
                    }
                    // ASCII encode string "UpdateAll"
                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, Encoding.ASCII.GetBytes("UpdateAll"));

                    if (ByteBuffer.Length != 0)
                    {
                        // Replies of 100 bytes or fewer count as no data. UpdateGPUInfo still runs
                        // for any non-empty reply, so the rows are refreshed from the current
                        // property values even when this reply was not parsed.
                        if (ByteBuffer.Length > 100)
                        {
                            try
                            {
                                _monitoringData = EX_JSON.JSONDeSerializer<Define_MonitoringData>(Encoding.UTF8.GetString(ByteBuffer));

                                if (_monitoringData != null)
                                {

                                    // Routing during the intro: until the rising phase ends,
                                    // readings are only stored for the falling phase to aim at, so
                                    // the animation is not overwritten. NPU has no such field and
                                    // is skipped in that case.
                                    if (loadCurrent)
                                    {
                                        CpuUsage = _monitoringData.CpuUsage;
                                        GpuUsage = _monitoringData.GpuUsage;
                                        DiskLoading = _monitoringData.DiskLoading;
                                        MemoryUsage = _monitoringData.MemoryUsage;
                                        NpuUsage = _monitoringData.NpuUsage;
                                    }
                                    else
                                    {
                                        loadCpuUsage = _monitoringData.CpuUsage;
                                        loadGpuUsage = _monitoringData.GpuUsage;
                                        loadDiskLoading = _monitoringData.DiskLoading;
                                        loadMemoryUsage = _monitoringData.MemoryUsage;
                                    }

                                    BatteryLifePercent = _monitoringData.BatteryLifePercent;
                                    PowerPlanName = _monitoringData.PowerPlanName;
                                    PowerConsumption = _monitoringData.PowerConsumption;
                                    CpuFanSpeed = _monitoringData.CpuFanSpeed;
                                    GpuFanSpeed = _monitoringData.GpuFanSpeed;
                                    FanFanSpeed3 = _monitoringData.GpuFanSpeed3;
                                    FanFanSpeed4 = _monitoringData.GpuFanSpeed4;
                                    CpuTemperature_int = _monitoringData.CpuTemperature_int;
                                    GpuTemperature_int = _monitoringData.GpuTemperature_int;

                                    // Example: "45 ℃" becomes 45, and 45 / 5 × 9 + 32 = 113, so
                                    // the text is "113 ℉". "N/A" and the Celsius setting pass
                                    // through unchanged. Text that is not an integer after
                                    // removing " ℃" makes int.Parse throw. The catch below then
                                    // logs to the console, and the remaining fields of this reply,
                                    // including the first-time disk summary, are skipped.
                                    if (_monitoringData.CpuTemperature == "N/A")
                                    {
                                        CpuTemperature = _monitoringData.CpuTemperature;
                                    }
                                    else if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                                    {
                                        CpuTemperature = _monitoringData.CpuTemperature;
                                    }
                                    else
                                    {
                                        int CPUT_value = int.Parse(_monitoringData.CpuTemperature.Replace(" ℃", ""));
                                        CpuTemperature = ((double)CPUT_value / 5.0 * 9 + 32).ToString() + " ℉";
                                    }

                                    if (_monitoringData.GpuTemperature == "N/A")
                                    {
                                        GpuTemperature = _monitoringData.GpuTemperature;
                                    }
                                    else if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                                    {
                                        GpuTemperature = _monitoringData.GpuTemperature;
                                    }
                                    else
                                    {
                                        int GPUT_value = int.Parse(_monitoringData.GpuTemperature.Replace(" ℃", ""));
                                        GpuTemperature = ((double)GPUT_value / 5.0 * 9 + 32).ToString() + " ℉";
                                    }

                                    // "N/A" is copied as is for both clocks, so no unit is added
                                    // to a missing reading.
                                    if (_monitoringData.GpuClock == "N/A")
                                    {
                                        GpuCore = _monitoringData.GpuClock;
                                        GpuVRAM = _monitoringData.GpuVRAM;
                                    }
                                    else
                                    {
                                        GpuCore = _monitoringData.GpuClock + @" MHz";
                                        GpuVRAM = _monitoringData.GpuVRAM + @" MHz";
                                    }

                                    try
                                    {
                                        // The thresholds are strict. 2,621,440 gives "2.50 MB/s",
                                        // 1536 gives "1.50 KB/s", and exactly 1024 gives "1024
                                        // Bytes/s". ToString("0.00") uses the current culture's
                                        // decimal separator.
                                        if (_monitoringData.EthernetTraffic > 1048576)
                                        {
                                            EthernetTraffic = ((double)(_monitoringData.EthernetTraffic) / 1048576).ToString(@"0.00") + " MB/s";
                                        }
                                        else if (_monitoringData.EthernetTraffic > 1024)
                                        {
                                            EthernetTraffic = ((double)(_monitoringData.EthernetTraffic) / 1024).ToString(@"0.00") + " KB/s";
                                        }
                                        else
                                        {
                                            EthernetTraffic = _monitoringData.EthernetTraffic.ToString() + " Bytes/s";
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    try
                                    {
                                        // Same formatting as the Ethernet value, in its own try so
                                        // a failure here leaves the Ethernet text already set.
                                        if (_monitoringData.WifiTraffic > 1048576)
                                        {
                                            WifiTraffic = ((double)(_monitoringData.WifiTraffic) / 1048576).ToString(@"0.00") + " MB/s";
                                        }
                                        else if (_monitoringData.WifiTraffic > 1024)
                                        {
                                            WifiTraffic = ((double)(_monitoringData.WifiTraffic) / 1024).ToString(@"0.00") + " KB/s";
                                        }
                                        else
                                        {
                                            WifiTraffic = _monitoringData.WifiTraffic.ToString() + " Bytes/s";
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    CpuClock = _monitoringData.CpuClock;
                                    CpuVClock = _monitoringData.CpuVClock;

                                    GPU_Name = _monitoringData.GPU_Name;

                                    ITotalMemoryInMB = _monitoringData.TotalMemoryInMB;

                                    // 不要讓這三個數值為空
                                    if (!fagLoad)
                                    {
                                        fagLoad = true;
                                        UserDiskInfoList = _monitoringData.UserDiskInfoList;
                                        this.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            #region            show disk info
                                            int ssdTempCnt = 0;
                                            int hddTempCnt = 0;

                                            double totalSSD = 0;
                                            double totalHDD = 0;
                                            double SSDUsed = 0;
                                            double HDDUsed = 0;
                                            bool isSSDWarn = false;
                                            bool isHDDWarn = false;

                                            int SSDalr = 0;
                                            int HDDalr = 0;

                                            // Shows one placeholder rectangle per disk, up to the
                                            // number of rectangles in uxSSDwp or uxHDDwp. Disks
                                            // beyond that are still counted in the totals, and any
                                            // Warn flag marks the whole group.
                                            foreach(var diskInfo in UserDiskInfoList)
                                            {
                                                if (diskInfo.IsSSD)
                                                {
                                                    if (ssdTempCnt < uxSSDwp.Children.Count)
                                                        (uxSSDwp.Children[ssdTempCnt] as System.Windows.Shapes.Rectangle).Visibility = Visibility.Visible;
                                                    totalSSD += diskInfo.DiskSize;
                                                    SSDUsed += diskInfo.Available;
                                                    ssdTempCnt++;
                                                    if (diskInfo.Warn)
                                                    {
                                                        isSSDWarn = true;
                                                    }
                                                }
                                                else
                                                {
                                                    if (hddTempCnt < uxHDDwp.Children.Count)
                                                        (uxHDDwp.Children[hddTempCnt] as System.Windows.Shapes.Rectangle).Visibility = Visibility.Visible;
                                                    totalHDD += diskInfo.DiskSize;
                                                    HDDUsed += diskInfo.Available;
                                                    hddTempCnt++;
                                                    if (diskInfo.Warn)
                                                    {
                                                        isHDDWarn = true;
                                                    }
                                                }                                                
                                            }

                                            if (ssdTempCnt == 0)
                                            {
                                                uxSSDGrid.Visibility = Visibility.Collapsed;
                                            }
                                            else
                                            {
                                                SolidColorBrush solidColorBrush;
                                                if (totalSSD == 0)
                                                {
                                                    uxSSDValueTB.Text = "0 %";
                                                }
                                                else
                                                {
                                                    // Takes the Available sum as a percentage of the
                                                    // total size, rounds it to one decimal, subtracts it
                                                    // from 100 and truncates. For example, a total of
                                                    // 500 with 125 available gives 25.0, so 75 and "75
                                                    // %". With 100 available it gives 80.
                                                    SSDalr = (int)(100 - Math.Round(SSDUsed * 100 / totalSSD, 1));
                                                    uxSSDValueTB.Text = SSDalr.ToString() + " %";
                                                }
                                                // Shows the summed Available figure, not the
                                                // percentage.
                                                uxSSDTotalValue.Text = SSDUsed.ToString();
                                                // Scales the percentage to at most 195 units: 75
                                                // gives a width of 146.25. When the total is 0,
                                                // SSDalr stays 0 and the bar is empty.
                                                uxSSDrect.Width = SSDalr * 1.95;
                                                // Above 75 %, the platform's warning colour is
                                                // applied to both the text and the bar, and the
                                                // tooltip is shown regardless of the Warn flags. For
                                                // 75 % and below, the tooltip follows whether any
                                                // SSD reported Warn.
                                                if (SSDalr > 75)
                                                {
                                                    solidColorBrush = new SolidColorBrush();
                                                    if (DataCenter.PlatformInfo.UI_Platform == (uint)PlatformType.White_CyborgHighContrast)
                                                    {
                                                        solidColorBrush.Color = (Color.FromArgb((byte)0xFF, (byte)171, (byte)30, (byte)0));
                                                    }
                                                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)PlatformType.Hunter)
                                                    {
                                                        solidColorBrush.Color = (Color.FromArgb((byte)0xFF, (byte)149, (byte)59, (byte)59));
                                                    }
                                                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)PlatformType.Stalker)
                                                    {
                                                        solidColorBrush.Color = (Color.FromArgb((byte)0xFF, (byte)231, (byte)71, (byte)46));
                                                    }
                                                    else
                                                    {
                                                        solidColorBrush.Color = (Color.FromArgb((byte)0xFF, (byte)235, (byte)44, (byte)67));
                                                    }
                                                    uxSSDTotalValue.Foreground = solidColorBrush;
                                                    SSD_ToolTip = Visibility.Visible;
                                                    uxSSDrect.Fill = solidColorBrush;
                                                }
                                                else
                                                {
                                                    solidColorBrush = new SolidColorBrush();
                                                    if (isSSDWarn)
                                                    {
                                                        SSD_ToolTip = Visibility.Visible;
                                                    }
                                                    else
                                                    {
                                                        SSD_ToolTip = Visibility.Collapsed;
                                                    }
                                                }
                                            }
                                            

                                            // return leaves the whole posted block. This is
                                            // harmless because the HDD part is the last step.
                                            if (hddTempCnt == 0)
                                            {
                                                uxHDDGrid.Visibility = Visibility.Collapsed;
                                                return;
                                            }

                                            {
                                                SolidColorBrush solidColorBrush;
                                                if (totalHDD == 0)
                                                {
                                                    uxHDDValueTB.Text = "0 %";
                                                }
                                                else
                                                {
                                                    // Same formula as for SSDs, applied to the HDD
                                                    // totals: a total of 1000 with 600 available gives
                                                    // 60.0, so 40 and "40 %".
                                                    HDDalr = (int)(100 - Math.Round(HDDUsed * 100 / totalHDD, 1));
                                                    uxHDDValueTB.Text = HDDalr.ToString() + " %";
                                                }
                                                uxHddTotalValue.Text = HDDUsed.ToString();
                                                uxHDDrect.Width = HDDalr * 1.95;
                                                // Same threshold and colour choice as the SSD
                                                // branch; the tooltip is forced visible only above
                                                // 75 %.
                                                if (HDDalr > 75)
                                                {
                                                    solidColorBrush = new SolidColorBrush();
                                                    if (DataCenter.PlatformInfo.UI_Platform == (uint)PlatformType.White_CyborgHighContrast)
                                                    {
                                                        solidColorBrush.Color = (Color.FromArgb((byte)0xFF, (byte)171, (byte)30, (byte)0));
                                                    }
                                                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)PlatformType.Hunter)
                                                    {
                                                        solidColorBrush.Color = (Color.FromArgb((byte)0xFF, (byte)149, (byte)59, (byte)59));
                                                    }
                                                    else if (DataCenter.PlatformInfo.UI_Platform == (uint)PlatformType.Stalker)
                                                    {
                                                        solidColorBrush.Color = (Color.FromArgb((byte)0xFF, (byte)231, (byte)71, (byte)46));
                                                    }
                                                    else
                                                    {
                                                        solidColorBrush.Color = (Color.FromArgb((byte)0xFF, (byte)235, (byte)44, (byte)67));
                                                    }
                                                    uxHddTotalValue.Foreground = solidColorBrush;
                                                    uxHDDrect.Fill = solidColorBrush;
                                                    HDD_ToolTip = Visibility.Visible;
                                                }
                                                else
                                                {
                                                    solidColorBrush = new SolidColorBrush();
                                                    if (isHDDWarn)
                                                    {
                                                        HDD_ToolTip = Visibility.Visible;
                                                    }
                                                    else
                                                    {
                                                        HDD_ToolTip = Visibility.Collapsed;
                                                    }
                                                }
                                            }
                                            #endregion  show disk info
                                        }));
                                    }
                                }
                            }
                            catch (Exception e )
                            {
                                Console.WriteLine("JSONDeSerializer failed: " + e.Message);
                            }
                        }
                        // update GPUInfo (CPUInfo[0].Value)
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            UpdateGPUInfo();
                        }));
                    }

                    // Runs its body once, while uxContentSP.Tag is still null. Among the grids
                    // visible at that moment, the 2nd, 4th and so on get a new rectangle inserted
                    // as their first child, which draws beneath later children. This gives
                    // alternating backgrounds. Hidden grids are skipped and do not count toward
                    // the alternation. Setting Tag stops this from running again and lets
                    // UserControl_Loaded repaint these rectangles later.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // 重新上色
                        if (uxContentSP.Tag == null)
                        {
                            bool fag = false;
                            foreach (Grid grd in uxContentSP.Children)
                            {
                                if (grd.Visibility == Visibility.Visible)
                                {
                                    if (fag)
                                    {
                                        if (NORDEVEX_Mode)
                                        {
                                            System.Windows.Shapes.Rectangle rectR = new System.Windows.Shapes.Rectangle();
                                            rectR.Fill = new SolidColorBrush(Color.FromArgb((byte)0xCC, (byte)33, (byte)36, (byte)44));
                                            grd.Children.Insert(0, rectR);
                                            fag = false;
                                            uxCPU_NORDEVEX.Visibility = Visibility.Visible;
                                        }
                                        else if (is_Hunter)
                                        {
                                            System.Windows.Shapes.Rectangle rectR = new System.Windows.Shapes.Rectangle();
                                            rectR.Fill = new SolidColorBrush(Color.FromArgb((byte)0x99, (byte)199, (byte)178, (byte)153));
                                            grd.Children.Insert(0, rectR);
                                            fag = false;
                                        }
                                        else
                                        {
                                            System.Windows.Shapes.Rectangle rectR = new System.Windows.Shapes.Rectangle();
                                            rectR.Fill = new SolidColorBrush(Color.FromArgb((byte)25, (byte)72, (byte)90, (byte)135));
                                            grd.Children.Insert(0, rectR);
                                            fag = false;
                                        }
                                    }
                                    else
                                    {
                                        fag = true;
                                    }
                                }
                            }
                            uxContentSP.Tag = true;
                        }
                    }));
                    try
                    {
                        // Interval between polls. An interrupt from UserControl_Unloaded ends the
                        // sleep early, and the loop condition then sees Running cleared.
                        Thread.Sleep(1500);
                    }
                    catch (ThreadInterruptedException)
                    {
                    }
                    catch (ThreadAbortException)
                    {
                    }
                    finally
                    {
                        // Runs after every sleep, so one console line is written per polling pass.
                        Console.WriteLine("Thread '{0}' executing finally block.", Thread.CurrentThread.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog("Process_Time Exception: " + ex);
            }
        }

        private void UxCleanDisk_Click(object sender, RoutedEventArgs e)
        {
            runCleanmgr();
        }

        /// <summary>
        /// Starts the Windows Disk Cleanup tool through
        /// NativeNamedPipeClient.RunExecutableByInvoker rather than Process.Start.
        /// </summary>
        private void runCleanmgr()
        {
            //1.open processs cmd cleanmgr
            int errorCode;
            var info=new ProcessStartInfo() {FileName= "c:\\windows\\SYSTEM32\\cleanmgr.exe "};
            NativeNamedPipeClient .RunExecutableByInvoker(info, out errorCode);
        }

    

        /// <summary>
        /// RunWorkerAsync throws while a run is active, so clicks during a release are ignored
        /// instead.
        /// </summary>
        private void UxFree_Click(object sender, RoutedEventArgs e)
        {
            if (!freeMemory_bw.IsBusy)
            {
                freeMemory_bw.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Wired in the constructor. DoWork runs ReleaseMemory on a thread-pool thread, and
        /// completion starts Storyboard1 on the UI thread.
        /// </summary>
        BackgroundWorker freeMemory_bw = new BackgroundWorker();

        private void freeMemory_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            ReleaseMemory();
        }
        /// <summary>
        /// Collects this process's garbage, then asks Windows to trim the working set of every
        /// process it can open. The result is the difference between the summed working sets before
        /// and after, in millions of bytes. For example, 8,000,000,000 bytes before and
        /// 6,500,000,000 after give "1500MB".
        /// </summary>
        public void ReleaseMemory()
        {
            GC.Collect();
            GC.WaitForFullGCComplete();
            float _beforeUsage = 0;
            float _afterUsage = 0;
            foreach (System.Diagnostics.Process leakProcess in Process.GetProcesses())
            {
                // The size is read before each trim; a fresh GetProcesses call below provides new
                // Process objects, so the after-sizes are not stale cached values.
                _beforeUsage = _beforeUsage + leakProcess.WorkingSet64;
                try
                {
                    // Processes whose handle cannot be opened, such as protected or already exited
                    // ones, throw and are skipped. Their before-size still counts toward the
                    // total.
                    EmptyWorkingSet(leakProcess.Handle);
                }
                catch
                {

                }
            }
            foreach (System.Diagnostics.Process leakProcess in Process.GetProcesses())
            {
                _afterUsage = _afterUsage + leakProcess.WorkingSet64;
            }
            // Divides by 1,000,000, giving decimal megabytes, not units of 1024 × 1024.
            _beforeUsage = _beforeUsage / 1000 / 1000;
            _afterUsage = _afterUsage / 1000 / 1000;
            // Abs keeps the figure positive even when the total grew between the two passes.
            int cnt = (int)Math.Abs(_beforeUsage - _afterUsage);
            FreeMemory_string = cnt.ToString() + "MB";
            // CancelAsync only sets CancellationPending. DoWork is already returning, so
            // RunWorkerCompleted still follows normally.
            freeMemory_bw.CancelAsync();
        }
        /// <summary>
        /// Windows call that removes as many pages as possible from the given process's working
        /// set. It returns non-zero on success; the result is not checked here.
        /// </summary>
        [DllImport("psapi", EntryPoint = "EmptyWorkingSet")]
        public static extern int EmptyWorkingSet(IntPtr handle);

        /// <summary>
        /// Must run on the UI thread, because it calls FindResource and assigns ItemsSource; both
        /// callers go through a dispatcher. It builds fresh one-item collections whose Key labels
        /// come from the current language and whose Values are snapshots of the current properties.
        /// FindResource throws for a missing key. UpdateGPUInfo reads these properties each time,
        /// so it always writes into the newest collections.
        /// </summary>
        private void CreateInfoItem() // 抽出進行更新信息，子執行緒與主執行緒分開
        {
            // create items with values from the original then assign to the bind source.
            GPUInfo = new ObservableCollection<TopsInfoItem>{
              new TopsInfoItem
              {
                          Key = this.FindResource("Str_GPUName") as string,
                          Value = GPU_Name,
                          ShowSeparator=true,
                         },
            };
            GPUAITOPSInfo = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_GPUAITOPS") as string,
                    Value = _monitoringData.GPUAITops.ToString(),
                    ShowSeparator=true,
                },
            };
            SPInfo = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_SinglePrecisionFLOPS") as string,
                    Value = _monitoringData.SFlops.ToString(),
                    ShowSeparator=true,
                },
            };
            DPInfo = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_DoublePrecisionFLOPS") as string,
                    Value = _monitoringData.DFlops.ToString(),
                    ShowSeparator=true,
                },
            };
            GPU_ClockInfo = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_GpuClock") as string,
                    Value = GpuCore,
                    ShowSeparator=true,
                },
            };
            VRAM_ClockInfo = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_VRamClock") as string,
                    Value = GpuVRAM,
                    ShowSeparator=true,
                },
            };
            GPU_TemperatureInfo = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_GPU_Temperature") as string,
                    Value = GpuTemperature,
                    ShowSeparator=false,
                },
            };
            CPUInfo = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_CPUName") as string,
                    Value = CPU_Name,
                    ShowSeparator = true,
                },
            };
            NPUTOPSInfo = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_NPUAITOPS") as string,
                    Value = _monitoringData.NPUAiTops.ToString(),
                    ShowSeparator=true,
                },
            };
            CPU_TemperatureInfo = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_CPU_Temperature") as string,
                    Value = CpuTemperature.ToString(),
                    ShowSeparator=false,
                },
            };
            RAMInfo = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_RAM") as string,
                    Value = ITotalMemoryInMB.ToString() + " " + this.FindResource("Str_GbUnit")?.ToString(),
                    ShowSeparator=true,
                },
            };
            Fan1Info = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_Fan1") as string,
                    Value = CpuFanSpeed.ToString(),
                    ShowSeparator=true,
                },
            };
            Fan2Info = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_Fan2") as string,
                    Value = GpuFanSpeed.ToString(),
                    ShowSeparator=true,
                },
            };
            Fan3Info = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_Fan3") as string,
                    Value = FanFanSpeed3.ToString(),
                    ShowSeparator = true,
                },
            };
            Fan4Info = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_Fan4") as string,
                    Value = FanFanSpeed4.ToString(),
                    ShowSeparator=true,
                },
            };
            LanInfo = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_LAN") as string,
                    Value = WifiTraffic.ToString(),
                    ShowSeparator=true,
                },
            };
            WIFIInfo = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_WiFi") as string,
                    Value = EthernetTraffic.ToString(),
                    ShowSeparator=true,
                },
            };
            PowerPlanInfo = new ObservableCollection<TopsInfoItem>
            {
                new TopsInfoItem
                {
                    Key = this.FindResource("Str_PowerPlan") as string,
                    Value = PowerPlanName.ToString(),
                },
            };
            
            // Dispatch to assign initial values to UI
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.GPU_item.ItemsSource = this.GPUInfo;
                this.GPUAITOPS.ItemsSource = this.GPUAITOPSInfo;
                this.SP_item.ItemsSource = this.SPInfo;
                this.DP_item.ItemsSource = this.DPInfo;
                this.GPU_Clock_item.ItemsSource = this.GPU_ClockInfo;
                this.VRAM_Clock_item.ItemsSource = this.VRAM_ClockInfo;
                this.GPU_Temperature_item.ItemsSource = this.GPU_TemperatureInfo;

                this.CPU_item.ItemsSource = this.CPUInfo;
                this.NPUTOPS_item.ItemsSource = this.NPUTOPSInfo;
                this.CPU_Temperature_item.ItemsSource = this.CPU_TemperatureInfo;

                this.RAM_item.ItemsSource = this.RAMInfo;

                this.Fan1_item.ItemsSource = this.Fan1Info;
                this.Fan2_item.ItemsSource = this.Fan2Info;
                this.Fan3_item.ItemsSource = this.Fan3Info;
                this.Fan4_item.ItemsSource = this.Fan4Info;
                this.Lan_item.ItemsSource = this.LanInfo;
                this.Wifi_item.ItemsSource = this.WIFIInfo;

                this.PowerPlan_item.ItemsSource = this.PowerPlanInfo;
            }));
        }

        /// <summary>
        /// Dispatcher.Invoke makes the calling thread wait until all rows are updated. Each row
        /// sits in its own try, so a null collection or property is logged and the rest still
        /// update. AI TOPS rows show only for values above 0, FLOPS rows for 0 and above, and fan
        /// rows 2 to 4 by the fan count. A log line is written on every call, about every 1.5
        /// seconds while polling.
        /// </summary>
        private void UpdateGPUInfo()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    WriteLog(@" GPUInfo i m here" );
                    //update GPUName
                    try { GPUInfo[0].Value = GPU_Name; OnPropertyChanged("GPUInfo"); }
                    catch (Exception ex) { WriteLog(@" GPUInfo" + ex.Message); }

                    //update GPU_AITOPS
                    try
                    {
                        if (_monitoringData.GPUAITops > 0)
                        {
                            GPUAITOPSInfo[0].Value = _monitoringData.GPUAITops.ToString();
                            OnPropertyChanged("GPUAITOPSInfo");
                            GPUAITOPS.Visibility = Visibility.Visible;
                        }
                        else
                        { 
                            GPUAITOPS.Visibility = Visibility.Collapsed ;
                        }
                    }
                    catch (Exception ex) { WriteLog("GPUAITOPSInfo" + ex.Message); }

                    //update SP
                    try
                    {
                        // The FLOPS rows stay visible at 0, unlike the TOPS rows; only a negative
                        // value hides them.
                        if (_monitoringData.SFlops >= 0)
                        {
                            SPInfo[0].Value = _monitoringData.SFlops.ToString();
                            OnPropertyChanged("SPInfo");
                            SP_item.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            SP_item.Visibility = Visibility.Collapsed ;
                        }
                    }
                    catch (Exception ex) { WriteLog("SPInfo" + ex.Message); }

                    //update DP
                    try
                    {
                        if (_monitoringData.DFlops >= 0)
                        {
                            DPInfo[0].Value = _monitoringData.DFlops.ToString();
                            OnPropertyChanged("DPInfo");
                            DP_item.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            DP_item.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex) { WriteLog("DPInfo" + ex.Message); }

                    //update GPU_Clock
                    try { GPU_ClockInfo[0].Value = GpuCore; OnPropertyChanged("GPU_ClockInfo"); }
                    catch (Exception ex) { WriteLog("GPU_ClockInfo" + ex.Message); }

                    //update VRAM_Clock
                    try { VRAM_ClockInfo[0].Value = GpuVRAM; OnPropertyChanged("VRAM_ClockInfo"); }
                    catch (Exception ex) { WriteLog("VRAM_ClockInfo" + ex.Message); }

                    //update GPU_Temperature
                    try { GPU_TemperatureInfo[0].Value = GpuTemperature; OnPropertyChanged("GPU_TemperatureInfo"); }
                    catch (Exception ex) { WriteLog("GPU_TemperatureInfo" + ex.Message); }

                    //update NPU_TOPS
                    try
                    {
                        if (_monitoringData.NPUAiTops > 0)
                        {
                            NPUTOPSInfo[0].Value = _monitoringData.NPUAiTops.ToString();
                            OnPropertyChanged("NPUTOPSInfo");
                            NPUTOPS_item.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            NPUTOPS_item.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex) { WriteLog("NPUTOPSInfo" + ex.Message); }

                    //update CPU_Temperature
                    try { CPU_TemperatureInfo[0].Value = CpuTemperature.ToString(); OnPropertyChanged("CPU_TemperatureInfo"); }
                    catch (Exception ex) { WriteLog(" CPU_TemperatureInfo" + ex.Message); }

                    //update RAM
                    try { RAMInfo[0].Value = ITotalMemoryInMB.ToString()+ " " + this.FindResource("Str_GbUnit")?.ToString(); OnPropertyChanged("RAMInfo"); }
                    catch (Exception ex) { WriteLog("RAMInfo" + ex.Message); }

                    //update Fan1
                    try { Fan1Info[0].Value = CpuFanSpeed.ToString(); OnPropertyChanged("Fan1Info"); }
                    catch (Exception ex) { WriteLog("Fan1Info" + ex.Message); }

                    //update Fan2
                    try
                    {
                        // Fan rows are decided by comparing _fanCnt with the FanType values using
                        // >=; the first fan row is always updated.
                        if (_fanCnt >= (int)FanType.FAN_2)
                        {
                            Fan2Info[0].Value = GpuFanSpeed.ToString();
                            OnPropertyChanged("Fan2Info");
                            Fan2_item.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Fan2_item.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex) { WriteLog("Fan2Info" + ex.Message); }

                    //update Fan3
                    try
                    {
                        // Unlike the other rows, errors for fans 3 and 4 are swallowed without a
                        // log entry.
                        if (_fanCnt >= (int)FanType.FAN_3)
                        {
                            Fan3Info[0].Value = FanFanSpeed3.ToString();
                            OnPropertyChanged("Fan3Info");
                            Fan3_item.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Fan3_item.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception){}

                    //update Fan4
                    try
                    {
                        if (_fanCnt >= (int)FanType.FAN_4)
                        {
                            Fan4Info[0].Value = FanFanSpeed4.ToString();
                            OnPropertyChanged("Fan4Info");
                            Fan4_item.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Fan4_item.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception){}

                    //update Lan
                    try
                    {
                        LanInfo[0].Value = EthernetTraffic.ToString();
                        OnPropertyChanged("LanInfo");
                        Wifi_item.Visibility = Visibility.Visible;
                    }
                    catch (Exception ex) { WriteLog("LanInfo" + ex.Message); }

                    //update Wifi
                    try
                    {
                        WIFIInfo[0].Value = WifiTraffic.ToString();
                        OnPropertyChanged("WIFIInfo");
                        Wifi_item.Visibility = Visibility.Visible;
                    }
                    catch (Exception ex) { WriteLog("WIFIInfo" + ex.Message); }

                    //update PowerPlan
                    try
                    {
                        PowerPlanInfo[0].Value = PowerPlanName.ToString();
                        OnPropertyChanged("PowerPlanInfo");
                    }
                    catch (Exception ex) { WriteLog("PowerPlanInfo" + ex.Message); }
                }
                catch(Exception ex) { WriteLog("UpdateInfo execption : "+ex.Message + ex.StackTrace); }
            }));
        }

        /// <summary>
        /// Appends to MonitorUI.txt in a vendor folder under the common application data directory,
        /// creating the folder when needed. An empty string writes a blank line; anything else gets
        /// a millisecond timestamp in year/month/day order first. The file is opened per call, and
        /// any failure returns silently, so that line is lost. Being static, it is called from the
        /// UI thread, the polling thread and the first-data thread.
        /// </summary>
        public static void WriteLog(string sLog)
        {
            try
            {
                string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"PELRAVEL", @"PELRAVEL Center", "Data", @"Monitor");

                if (sLog.Equals(""))
                {
                    sLog = "\n";
                }
                else
                {
                    sLog = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + sLog;
                }

                if (!System.IO.Directory.Exists(dataPath))
                {
                    System.IO.Directory.CreateDirectory(dataPath);
                }

                using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(dataPath + @"\MonitorUI.txt", true))
                {
                    streamWriter.WriteLine(sLog);
                }
            }
            catch (Exception)
            {
                //Accessed Denied
                return;
            }
        }

        /// <summary>
        /// Recolors the rows inside the GPU, CPU and hardware panels: black with white text in dark
        /// mode, the reverse otherwise.
        /// </summary>
        public void SwitchTheme(bool isDarkMode)
        {
            //Color Setting
            ChangeColor(GPUList, isDarkMode);
            ChangeColor(CPUList, isDarkMode);
            ChangeColor(HWList, isDarkMode);
        }

        //Use VisualTreeHelper to Allow change ItemsControl Dynamically
        private void ChangeColor(StackPanel panel, bool isDarkMode)
        {
            SolidColorBrush backgroundColor = isDarkMode ? new SolidColorBrush(Colors.Black) : new SolidColorBrush(Colors.White);
            SolidColorBrush foregroundColor = isDarkMode ? new SolidColorBrush(Colors.White) : new SolidColorBrush(Colors.Black);

            foreach (var child in panel.Children)
            {
                if (child is ItemsControl itemsControl)
                {
                    foreach (var item in itemsControl.Items)
                    {
                        if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is FrameworkElement container)
                        {
                            StackPanel sp = FindVisualChild<StackPanel>(container);
                            if (sp != null)
                            {
                                sp.Background = backgroundColor;
                                foreach(var tb in sp.Children)
                                {
                                    if (tb is TextBlock)
                                    {
                                        (tb as TextBlock).Foreground = foregroundColor;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree below parent, not including parent itself. It
        /// returns the first element of type T whose Name matches, or the first T at all when name
        /// is null or empty, and null when nothing matches.
        /// </summary>
        private T FindVisualChild<T>(DependencyObject parent, string name = null) where T : FrameworkElement
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T t)
                {
                    if (string.IsNullOrEmpty(name) || t.Name == name)
                    {
                        return t;
                    }
                }
                var result = FindVisualChild<T>(child, name);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Handles both Checked and Unchecked. The flag changes at once, so NpuUsage reacts on the
        /// next poll. The service is told through a thread-pool task so the UI thread does not
        /// wait, and the reply goes into the shared ByteBuffer field. The new state is then logged.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;

            if (checkBox != null)
            {
                if (checkBox.IsChecked == true)
                {
                    uc_isCaculateNPU = true;

                    Task.Run(() =>
                    {
                        ByteBuffer = C_Client.SendData(DataCenter.ComponentID, Encoding.ASCII.GetBytes("NPU_ON"));
                    });
                }
                else
                {
                    uc_isCaculateNPU = false;

                    Task.Run(() =>
                    {
                        ByteBuffer = C_Client.SendData(DataCenter.ComponentID, Encoding.ASCII.GetBytes("NPU_OFF"));
                    });
                }

                WriteLog("uc_isCaculateNPU : " + uc_isCaculateNPU.ToString());
            }
        }
    }
}
