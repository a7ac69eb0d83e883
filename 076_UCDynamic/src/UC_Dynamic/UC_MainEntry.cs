/*
 * Renders a live hardware dashboard (CPU, GPU, memory and disk gauges, temperatures, fans, clocks,
 * network traffic, power) by polling another component through C_Client.SendData and exposing the
 * parsed JSON as bindable properties. MainEntry must run first: it creates the intro animation
 * timer and starts a thread that retries until GPU data arrives, then hides panels by registry and
 * GPU vendor. UserControl_Loaded starts a one-second polling thread and the animation, and
 * UserControl_Unloaded stops both through DataCenter.Running. While the animation runs,
 * isPlayStoryBoard suppresses gauge notifications and live readings are held in the load* fields
 * until the sweep ends. A background worker trims the working sets of all processes and reports
 * the freed amount.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Dynamic
{
	/// <summary>
	/// Interaction logic for UC_MainEntry.xaml
	/// </summary>
	public partial class UC_MainEntry : UserControl, INotifyPropertyChanged
	{
		#region INotifyProperty
		/// <summary>
		/// Starts with an empty handler so OnPropertyChanged can raise the event with no null
		/// check, even before any binding subscribes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged = delegate { };

		/// <summary>
		/// Native psapi call that asks Windows to trim the working set of the process behind the
		/// given handle; ReleaseMemory calls it once per running process.
		/// </summary>
		[DllImport("psapi", EntryPoint = "EmptyWorkingSet")]
		public static extern int EmptyWorkingSet(IntPtr handle);
		protected virtual void OnPropertyChanged(string prop)
		{
			this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
		}

		/// <summary>
		/// Setting a percentage also sets CPU_arc_arge, whose setter scales it to degrees, so 50
		/// becomes an arc of 180. While the intro animation plays, isPlayStoryBoard suppresses the
		/// notification and the tick handler raises it itself.
		/// </summary>
		public int CpuUsage
		{
			get { return _cpuUsage; }
			set
			{
				_cpuUsage = value;

				CPU_arc_arge = value; //100% = 360ARC

				if (isPlayStoryBoard == false)
					OnPropertyChanged("CpuUsage");
			}
		}

		public string FreeMemory_string
		{
			get { return freeMemory_string; }
			set
			{
				freeMemory_string = value;
				OnPropertyChanged("FreeMemory_string");
			}
		}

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
		/// <summary>
		/// Takes a percentage and stores it as degrees (value times 3.6), unlike GPU_arc_arge,
		/// which stores its value unchanged.
		/// </summary>
		public double CPU_arc_arge
		{
			get { return _CPU_arc_arge; }
			set
			{
				_CPU_arc_arge = value * 3.6;
				if (isPlayStoryBoard == false)
					OnPropertyChanged("CPU_arc_arge");
			}
		}


		/// <summary>
		/// Stores degrees as given; GpuUsage does the percent-to-degree scaling before it assigns
		/// here, so a caller setting this directly must pass degrees.
		/// </summary>
		public double GPU_arc_arge
		{
			get { return _GPU_arc_arge; }
			set
			{
				_GPU_arc_arge = value;

				if (isPlayStoryBoard == false)
					OnPropertyChanged("GPU_arc_arge");
			}
		}

		/// <summary>
		/// GPU load in percent; 25 is passed on as an arc of 90 degrees.
		/// </summary>
		public int GpuUsage
		{
			get { return _gpuUsage; }
			set
			{
				_gpuUsage = value;
				GPU_arc_arge = value * 3.6; //100% = 360arc
				if (isPlayStoryBoard == false)
				    OnPropertyChanged("GpuUsage");
			}
		}

		/// <summary>
		/// Also sets the bar width at 4.5 units per percent, so 0 gives 0 and 100 gives 450.
		/// </summary>
		public int DiskLoading
		{
			get { return _diskLoading; }
			set
			{
				_diskLoading = value;
				DiskLoadingWith = 4.5 * value; //max with = 450 min = 0
				if (isPlayStoryBoard == false)
					OnPropertyChanged("DiskLoading");
			}
		}

		public int MemoryUsage
		{
			get { return _memoryUsage; }
			set
			{
				_memoryUsage = value;
				MemoryWith = 4.5 * value;//max with = 450 min = 0
				if (isPlayStoryBoard == false)
					OnPropertyChanged("MemoryUsage");
			}
		}

		/// <summary>
		/// Bar width derived from MemoryUsage; it follows the same animation rule and sends no
		/// notification while isPlayStoryBoard is true.
		/// </summary>
		public double MemoryWith
		{
			get { return memoryWith; }
			set
			{
				memoryWith = value;
				if (isPlayStoryBoard == false)
					OnPropertyChanged("MemoryWith");

			}
		}

		public double DiskLoadingWith
		{
			get { return diskLoadingWith; }
			set
			{
				diskLoadingWith = value;
				if (isPlayStoryBoard == false)
					OnPropertyChanged("DiskLoadingWith");

			}
		}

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
		public string PowerPlanName
		{
			get
			{
				return _powerPlanName;
			}
			set
			{
				_powerPlanName = value;
				OnPropertyChanged("PowerPlanName");
			}
		}
		public string PowerConsumption
		{
			get
			{
				return _powerConsumption;
			}
			set
			{
				_powerConsumption = value;
				OnPropertyChanged("PowerConsumption");
			}
		}

		public string CpuFanSpeed
		{
			get
			{
				return _cpuFanSpeed;
			}
			set
			{
				_cpuFanSpeed = value;
				OnPropertyChanged("CpuFanSpeed");
			}
		}
		public string GpuFanSpeed
		{
			get
			{
				return _gpuFanSpeed;
			}
			set
			{
				_gpuFanSpeed = value;
				OnPropertyChanged("GpuFanSpeed");
			}
		}
		/// <summary>
		/// Backed by _gpuFanSpeed3 and filled from the reply's GpuFanSpeed3; it only shows when the
		/// fan count from the registry is 3 or 4.
		/// </summary>
		public string FanFanSpeed3
		{
			get
			{
				return _gpuFanSpeed3;
			}
			set
			{
				_gpuFanSpeed3 = value;
				OnPropertyChanged("FanFanSpeed3");
			}
		}
		public string FanFanSpeed4
		{
			get
			{
				return _gpuFanSpeed4;
			}
			set
			{
				_gpuFanSpeed4 = value;
				OnPropertyChanged("FanFanSpeed4");
			}
		}

		public int CpuTemperature_int
		{
			get
			{
				return _cpuTemperature_int;
			}
			set
			{
				_cpuTemperature_int = value;


				OnPropertyChanged("CpuTemperature_int");
			}
		}
		public int GpuTemperature_int
		{
			get
			{
				return _gpuTemperature_int;
			}
			set
			{
				_gpuTemperature_int = value;


				OnPropertyChanged("GpuTemperature_int");
			}
		}
		public string CpuTemperature
		{
			get
			{
				return _cpuTemperature;
			}
			set
			{
				_cpuTemperature = value;
				OnPropertyChanged("CpuTemperature");
			}
		}
		public string GpuTemperature
		{
			get
			{

				return _gpuTemperature;
			}
			set
			{

				_gpuTemperature = value;
				OnPropertyChanged("GpuTemperature");
			}
		}
		public string GpuCore
		{
			get
			{
				return _gpuCore;
			}
			set
			{
				_gpuCore = value;
				OnPropertyChanged("GpuCore");
			}
		}
		public string GpuVRAM
		{
			get
			{
				return _gpuVRAM;
			}
			set
			{
				_gpuVRAM = value;
				OnPropertyChanged("GpuVRAM");
			}
		}

		public string EthernetTraffic
		{
			get
			{
				return _ethernetTraffic;
			}
			set
			{
				_ethernetTraffic = value;
				OnPropertyChanged("EthernetTraffic");
			}

		}

		public string WifiTraffic
		{
			get
			{
				return _wifiTraffic;
			}
			set
			{
				_wifiTraffic = value;
				OnPropertyChanged("WifiTraffic");
			}

		}
		public string CpuClock
		{
			get
			{
				return _cpuClock;
			}
			set
			{
				_cpuClock = value;
				OnPropertyChanged("CpuClock");
			}
		}
		public string CpuVClock
		{
			get
			{
				return _cpuVClock;
			}
			set
			{
				_cpuVClock = value;
				OnPropertyChanged("CpuVClock");
			}
		}
		public string CPU_Name
		{
			get
			{
				return cpu_Name;
			}
			set
			{
				cpu_Name = value;
				OnPropertyChanged("CPU_Name");
			}
		}
		public string GPU_Name
		{
			get
			{
				return gpu_Name;
			}
			set
			{
				gpu_Name = value;
				OnPropertyChanged("GPU_Name");
			}
		}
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

		/// <summary>
		/// Filled once, on the first successful poll, and then read by the disk summary built on
		/// the UI thread.
		/// </summary>
		public List<Disk_Info> UserDiskInfoList
		{
			get
			{
				return userDisk_info;
			}
			set
			{
				userDisk_info = value;
				OnPropertyChanged("UserDiskInfoList");
			}
		}
		/// <summary>
		/// Set by the Loaded and Unloaded handlers; unlike the other properties it raises no change
		/// notification.
		/// </summary>
		public bool IsShowRun_DC_Visual
		{
			get
			{
				return isShowRun_DC_Visual;
			}
			set
			{
				isShowRun_DC_Visual = value;
			}
		}

		#endregion
		/// <summary>
		/// Replaced by each successfully parsed reply in Process_Timer.
		/// </summary>
		public Define_MonitoringData _monitoringData = new Define_MonitoringData();
		public Ex_MonitoringData _monitoringEX_Data = new Ex_MonitoringData();
		/// <summary>
		/// Filled in the constructor from the GetFirstData reply and left at its default when the
		/// reply is empty or does not parse.
		/// </summary>
		private SupportDetailData _SupportData = new SupportDetailData();
		private string freeMemory_string = "0";

		private Visibility ssd_ToolTip = Visibility.Collapsed;

		private Visibility hdd_ToolTip = Visibility.Collapsed;

		#region ##### property field #####
		private string _powerPlanName = "N/A";
		private string _powerConsumption = "N/A";
		private string _cpuFanSpeed = "N/A";
		private string _gpuFanSpeed = "N/A";
		private string _gpuFanSpeed3 = "N/A";
		private string _gpuFanSpeed4 = "N/A";
		private string _cpuTemperature = "N/A";
		private string _gpuTemperature = "N/A";
		private string _gpuCore = "N/A";
		private string _gpuVRAM = "N/A";
		private string _cpuClock = "N/A";
		private string _cpuVClock = "N/A";
		private string cpu_Name = "";
		private string gpu_Name = "";
		#endregion

		private Thread Thread_Timer = null;
		private Thread Thread_FisrtData = null;
		/// <summary>
		/// MainEntry sets this to 9999 and returns it to its caller.
		/// </summary>
		private int InitFeatures = 0;
		private bool isFirstLoad = true;
		private int _cpuUsage = 0;
		private double _CPU_arc_arge = 0;
		private double _GPU_arc_arge = 0;
		private int _gpuUsage = 0;
		private int _diskLoading = 0;
		private int _memoryUsage = 0;
		private double memoryWith = 0;
		private double diskLoadingWith = 0;
		private int _batteryLifePercent = 0;
		private int _cpuTemperature_int = 0;
		private int _gpuTemperature_int = 0;
		private string _ethernetTraffic = "";
		private string _wifiTraffic = "";
		private int iTotalMemoryInMB = 0;
		private List<Disk_Info> userDisk_info = new List<Disk_Info>();
		/// <summary>
		/// True while the intro sweep animation runs; it mutes gauge notifications so the tick
		/// handler controls what the gauges show.
		/// </summary>
		private bool isPlayStoryBoard = false;
		/// <summary>
		/// Once true, Process_Timer writes live usage straight to the gauge properties instead of
		/// parking it in the load* fields.
		/// </summary>
		private bool loadCurrent = false;
		/// <summary>
		/// Becomes true after the first parsed poll, which builds the disk summary once and keeps
		/// later Loaded calls from restarting the intro animation.
		/// </summary>
		private bool fagLoad = false;
		/// <summary>
		/// Rising counter of the intro sweep: it climbs by 1.5 per tick to 100, after which
		/// unfagStoryBoard counts down from 100.
		/// </summary>
		private double fagStoryBoard = 0;
		private int unfagStoryBoard = 100;
		/// <summary>
		/// Live readings held back during the intro sweep; the countdown stops each gauge when it
		/// reaches its held value.
		/// </summary>
		private int loadCpuUsage = 0;
		private int loadGpuUsage = 0;
		private int loadMemoryUsage = 0;
		private int loadDiskLoading = 0;
		public System.Windows.Forms.Timer checkIntelSteamGameInitialized_timer;
		private Storyboard sb;
		private bool isShowRun_DC_Visual = false;
		public bool isSuccess_Load = false;
		/// <summary>
		/// Runs ReleaseMemory off the UI thread; its completion handler starts Storyboard1.
		/// </summary>
		BackgroundWorker freeMemory_bw = new BackgroundWorker();
		/// <summary>
		/// Name part currently in the language dictionary's Source;
		/// ChangeToSelectedLanguage(string) searches for it and then replaces it.
		/// </summary>
		private string DefaultLanguageResource = "Resource_en-US";
		/// <summary>
		/// Holds the latest raw reply; the constructor and Process_Timer both write it.
		/// </summary>
		private byte[] ByteBuffer;
		private byte[] ByteBufferEX;
		/// <summary>
		/// Maps a Windows LCID to a culture string, for example 1041 to ja-JP and 2052 to zh-CN;
		/// any code not listed falls back to en-US.
		/// </summary>
		private string ChangeToSelectedLanguage(UInt32 LCID)
		{
			string sLanguage = "en-US";
			switch (LCID)
			{
				case 1028: sLanguage = "zh-TW"; break;
				case 1031: sLanguage = "de-DE"; break;
				case 1036: sLanguage = "fr-FR"; break;
				case 1040: sLanguage = "it-IT"; break;
				case 1041: sLanguage = "ja-JP"; break;
				case 1042: sLanguage = "ko-KR"; break;
				case 1045: sLanguage = "pl-PL"; break;
				case 2070: sLanguage = "pt-PT"; break;
				case 1049: sLanguage = "ru-RU"; break;
				case 1055: sLanguage = "tr-TR"; break;
				case 2052: sLanguage = "zh-CN"; break;
				case 3082: sLanguage = "es-ES"; break;
				default: sLanguage = "en-US"; break;
			}
			return sLanguage;
		}
		/// <summary>
		/// Turns the display LCID into a resource dictionary name. Chinese keeps its region (zh-TW
		/// gives Resource_zh-TW, any other zh gives Resource_zh-CN); the other supported languages
		/// keep only the language part, so ja-JP gives Resource_ja; English and anything unmatched
		/// stay Resource_en-US.
		/// </summary>
		public string GetCurrentUILanguageResourceName()
		{
			string[] SelectedLanguage = ChangeToSelectedLanguage((Convert.ToUInt32(DataCenter.PlatformInfo.DisplayLCID))).Split('-');
			string LanguageResourceName = "Resource_en-US";
			if (SelectedLanguage == null || SelectedLanguage.Length < 1) return LanguageResourceName;
			switch (SelectedLanguage[0])
			{
				case "en":
					break;
				case "zh":
					if (SelectedLanguage.Length > 1)
					{
						if (SelectedLanguage[1] == "TW" || SelectedLanguage[1] == "Hant" ||
							SelectedLanguage[1] == "HK" || SelectedLanguage[1] == "MO" || SelectedLanguage[1] == "CHT")
							LanguageResourceName = "Resource_zh-TW";
						else
							LanguageResourceName = "Resource_zh-CN";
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
					// For example de-DE splits into de and DE and yields Resource_de.
					LanguageResourceName = "Resource_" + SelectedLanguage[0];
					break;
				default:
					break;
			}
			return LanguageResourceName;
		}


		private bool uc_isDark = true;
		/// <summary>
		/// Swaps the language in the first merged dictionary whose Source contains the current
		/// name. If loading the new Uri throws, the old Source is put back as a relative Uri. The
		/// field is then updated so the next call searches for the name just applied, and only the
		/// first match changes.
		/// </summary>
		public void ChangeToSelectedLanguage(string LanguageResourceName)
		{
			try
			{
				foreach (ResourceDictionary rd in this.Resources.MergedDictionaries)
				{
					if (rd.Source.AbsoluteUri.Contains(DefaultLanguageResource))
					{
						string oldSource = rd.Source.AbsoluteUri;
						try
						{
							rd.Source = new Uri(rd.Source.AbsoluteUri.Replace(DefaultLanguageResource, LanguageResourceName));
						}
						catch (System.Exception)
						{
							rd.Source = new Uri(oldSource, UriKind.Relative);
						}

						DefaultLanguageResource = LanguageResourceName;
						break;
					}
				}
			}
			catch (System.Exception ex)
			{
				System.Console.WriteLine("Change language failed. " + ex.Message);
			}
		}

		/// <summary>
		/// Swaps the first merged dictionary that names Light.xaml for Dark.xaml, or the reverse,
		/// and returns after that one match. A dictionary without a Source throws inside the
		/// per-item try and is skipped.
		/// </summary>
		public static void ChangeUI_Color(bool isDark, FrameworkElement frameworkElement)
		{
			if (isDark)
			{
				foreach (ResourceDictionary rd in frameworkElement.Resources.MergedDictionaries)
				{
					try
					{
						if (rd.Source.AbsoluteUri.Contains("Light.xaml"))
						{
							string oldSource = rd.Source.AbsoluteUri;
							try
							{
								rd.Source = new Uri(rd.Source.AbsoluteUri.Replace("Light.xaml", "Dark.xaml"));
								return;
							}
							catch (System.Exception)
							{
								rd.Source = new Uri(oldSource, UriKind.Relative);
							}
							return;
						}
					}
					catch
					{ }
				}
			}
			else
			{
				foreach (ResourceDictionary rd in frameworkElement.Resources.MergedDictionaries)
				{
					try
					{
						if (rd.Source.AbsoluteUri.Contains("Dark.xaml"))
						{
							string oldSource = rd.Source.AbsoluteUri;
							try
							{
								rd.Source = new Uri(rd.Source.AbsoluteUri.Replace("Dark.xaml", "Light.xaml"));
								return;
							}
							catch (System.Exception)
							{
								rd.Source = new Uri(oldSource, UriKind.Relative);
							}
							return;
						}
					}
					catch
					{ }
				}
			}
		}

		/// <summary>
		/// Loads the language, finds Storyboard1, sizes the disk icons, wires the memory worker and
		/// fetches the support data. It makes one blocking SendData call before the control is
		/// returned.
		/// </summary>
		public UC_MainEntry()
		{
			InitializeComponent();

			ChangeToSelectedLanguage(GetCurrentUILanguageResourceName());
			sb = this.FindResource("Storyboard1") as Storyboard;

			double totalWidth = SystemParameters.WorkArea.Width;        //以96dpi來說的工作區域寬
			double screenWidth = SystemParameters.PrimaryScreenWidth;   //螢幕解析度
			double diff = totalWidth / screenWidth;
			// Both values are in device-independent units, so the work-area ratio cancels and the
			// width reduces to 240 * PrimaryScreenWidth / 1920. A 1920 wide screen gives 240 and a
			// 1280 wide one gives 160.
			double useWidth = (double)240 * ((double)totalWidth / (double)1920) / diff;
			uxSSDWidth.Width = useWidth;
			uxHDDWidth.Width = useWidth;

			freeMemory_bw.WorkerSupportsCancellation = true;
			freeMemory_bw.DoWork += new DoWorkEventHandler(freeMemory_bw_DoWork);
			freeMemory_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(FreeMemory_bw_RunWorkerCompleted);


			// An empty reply leaves _SupportData at its default, and a reply that does not parse
			// is ignored in the same way.
			ByteBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.ASCII.GetBytes(("GetFirstData")));
			if (ByteBuffer.Length != 0)
			{
				try
				{
					_SupportData = CS_CommonAPI.EX_JSON.JSONDeSerializer<SupportDetailData>(Encoding.UTF8.GetString(ByteBuffer));
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Raised after ReleaseMemory finishes; it plays Storyboard1, which shows the freed amount.
		/// </summary>
		private void FreeMemory_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			sb.Begin();
		}

		/// <summary>
		/// Needs to run before UserControl_Loaded, which enables the timer created here. It starts
		/// the first-data thread without waiting for it and returns InitFeatures at once.
		/// </summary>
		public int MainEntry()
		{
			InitFeatures = 9999;

			checkIntelSteamGameInitialized_timer = new System.Windows.Forms.Timer();
			checkIntelSteamGameInitialized_timer.Enabled = false;
			// Each tick moves the intro sweep one step, so this interval sets how fast the gauges
			// fill.
			checkIntelSteamGameInitialized_timer.Interval = 1;  //進條子的速度
			checkIntelSteamGameInitialized_timer.Tick += new EventHandler(CheckIntelSteamGameInitialized_timer_Tick);
			checkIntelSteamGameInitialized_timer.Enabled = false;

			CPU_Name = DataCenter.PlatformInfo.CPUInfo.Name;
			Thread_FisrtData = new Thread(Process_FisrtData);
			Thread_FisrtData.Start();
			return InitFeatures;
		}

		/// <summary>
		/// Runs the intro sweep in two phases. First, every gauge rises together by 1.5 per tick
		/// until fagStoryBoard reaches 100. Then a shared countdown falls from 100 and each gauge
		/// follows it down until the countdown goes below that gauge's held live value.
		/// Notifications are raised here by hand because the setters mute them while
		/// isPlayStoryBoard is true.
		/// </summary>
		private void CheckIntelSteamGameInitialized_timer_Tick(object sender, EventArgs e)
		{
			int tmpFanfag = 0;
			// Values step 0, 1.5 ... 99, 100.5, so this branch starts on the tick after the rise
			// reaches 100.5.
			if (fagStoryBoard > 100)
			{
				unfagStoryBoard--;
				// With a held CPU load of 40, CpuUsage follows the countdown down to 40; once the
				// countdown reaches 39, 40 > 39 and the gauge stays at 40.
				if (loadCpuUsage > unfagStoryBoard)
					tmpFanfag++;
				else
					CpuUsage = unfagStoryBoard;
				if (loadGpuUsage > unfagStoryBoard)
					tmpFanfag++;
				else
					GpuUsage = unfagStoryBoard;
				if (loadMemoryUsage > unfagStoryBoard)
					tmpFanfag++;
				else
					MemoryUsage = unfagStoryBoard;
				if (loadDiskLoading > unfagStoryBoard)
					tmpFanfag++;
				else
					DiskLoading = unfagStoryBoard;

				// Ends when all four held values are above the countdown. A held value of 0 ends
				// only when the countdown reaches -1.
				if(tmpFanfag == 4)
				{
					isPlayStoryBoard = false;
					checkIntelSteamGameInitialized_timer.Enabled = false;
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
				}
			}
			else
			{
				// Rising phase: the fraction is truncated, so 1.5 shows as 1 and 100.5 as 100.
				CpuUsage = (int)fagStoryBoard;
				GpuUsage = (int)fagStoryBoard;
				MemoryUsage = (int)fagStoryBoard;
				DiskLoading = (int)fagStoryBoard;

				OnPropertyChanged("CpuUsage");
				OnPropertyChanged("CPU_arc_arge");
				OnPropertyChanged("GpuUsage");
				OnPropertyChanged("GPU_arc_arge");
				OnPropertyChanged("MemoryUsage");
				OnPropertyChanged("DiskLoading");
				OnPropertyChanged("DiskLoadingWith");
				OnPropertyChanged("MemoryWith");
				fagStoryBoard = fagStoryBoard + 1.5;

				// From here on, live polls go straight to the properties. The gauges are zeroed
				// without notification, and the next tick starts the countdown.
				if (fagStoryBoard >= 100)
				{
					loadCurrent = true;
					CpuUsage = 0;
					GpuUsage = 0;
					MemoryUsage = 0;
					DiskLoading = 0;
				}
			}
		}

		/// <summary>
		/// uc_isDark records which theme is applied, so the dictionaries are swapped only when
		/// DataCenter.IsDark differs from it. Each call sends XTU_ON, sets DataCenter.Running and
		/// starts a new polling thread.
		/// </summary>
		public void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (uc_isDark)
			{
				if (!DataCenter.IsDark)
				{
					uc_isDark = false;
					ChangeUI_Color(uc_isDark, this);
				}
			}
			else
			{
				if (DataCenter.IsDark)
				{
					uc_isDark = true;
					ChangeUI_Color(uc_isDark, this);
				}
			}


			// A call with a null sender leaves the visibility flag unchanged.
			if (sender != null)
				isShowRun_DC_Visual = true;
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.ASCII.GetBytes(("XTU_ON")));
			// Plays the intro only until the first poll has parsed; after that, a reload shows
			// live values at once.
			if (fagLoad == false)
			{
				fagStoryBoard = 0f;
				isPlayStoryBoard = true;
				checkIntelSteamGameInitialized_timer.Enabled = true;
			}
			DataCenter.Running = true;
			Thread_Timer = new Thread(Process_Timer);
			Thread_Timer.Start();
			// The registry value replaces the default of 2 unless it reads -1. Values other than 1
			// to 4 leave the fan grids as the XAML declares them.
			int FanQuantity = 2;//預設風扇數量
			if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "Fan") != -1)
			{
				FanQuantity = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "Fan");
			}
			switch (FanQuantity)
			{
				case 1:
					uxFan2Grid.Visibility = Visibility.Collapsed;
					uxFan3Grid.Visibility = Visibility.Collapsed;
					uxFan4Grid.Visibility = Visibility.Collapsed;
					break;
				case 2:
					uxFan3Grid.Visibility = Visibility.Collapsed;
					uxFan4Grid.Visibility = Visibility.Collapsed;
					break;
				case 3:
					uxFan4Grid.Visibility = Visibility.Collapsed;
					uxFan3Grid.Visibility = Visibility.Visible;
					break;
				case 4:
					uxFan4Grid.Visibility = Visibility.Visible;
					uxFan3Grid.Visibility = Visibility.Visible;
					break;
			}

		}
		/// <summary>
		/// Sends XTU_OFF, ends the intro and the polling loop, and wakes the polling thread from
		/// its sleep so it sees Running is false.
		/// </summary>
		public void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			if (sender != null)
				isShowRun_DC_Visual = false;

			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.ASCII.GetBytes(("XTU_OFF")));

			isPlayStoryBoard = false;
			// Later polls, if any, bypass the held load* fields.
			loadCurrent = true;
			DataCenter.Running = false;
			if (Thread_Timer != null)
			{
				// Interrupt ends the one-second sleep early; the catch in Process_Timer absorbs it
				// and the loop test then exits.
				Thread_Timer.Interrupt();
				Thread_Timer = null;
			}
		}
		private void Button_Click(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// Polls once per second until a reply parses with a non-null GPU_Name. UpdateAll_F is used
		/// when Fahrenheit is selected. It then sets isSuccess_Load and, on the UI thread, hides
		/// panels by support level and GPU vendor.
		/// </summary>
		private void Process_FisrtData()
		{
			byte[] firstBuffer;
			Define_MonitoringData firstData = new Define_MonitoringData();
			while (firstData.GPU_Name == null)
			{
				if (DataCenter.PlatformInfo.Degree_Temperature == 0)
				{
					firstBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.ASCII.GetBytes(("UpdateAll")));
				}
				else
				{
					firstBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.ASCII.GetBytes(("UpdateAll_F")));
				}
				// Replies of 100 bytes or fewer, and replies that do not parse, leave firstData
				// unchanged, so the loop repeats.
				if (firstBuffer.Length != 0 && firstBuffer.Length > 100)
				{
					try
					{
						firstData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Define_MonitoringData>(Encoding.UTF8.GetString(firstBuffer));
					}
					catch
					{
					}
				}
				// The predicate is never true, so this waits the full 1000 ms between attempts.
				SpinWait.SpinUntil(() => { return false; }, 1000);
			}
			isSuccess_Load = true;
			this.Dispatcher.BeginInvoke(
			(Action)(() =>
			{
				// A value of -1 skips the switch, and only the NVIDIA check below applies.
				// Non-Intel CPUs are always handled as level 1, which hides only uxSupportCPU.
				int IsSupOC = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "IsSupOC");
				if (IsSupOC != -1)
				{
					if (!DataCenter.PlatformInfo.CPUInfo.IsIntel)
					{
						IsSupOC = 1;
					}
					// Levels 0 and 2 keep the GPU grid only when the GPU name contains nvidia;
					// otherwise they hide it and the grid. Level 0 also always hides uxSupportCPU,
					// and level 3 changes nothing.
					switch (IsSupOC)
					{
						case 0: //Show Light and Full
							{
								if (firstData.GPU_Name.ToLowerInvariant().Contains("nvidia"))
									uxSupportCPU.Visibility = Visibility.Collapsed;
								else
								{
									uxSupportCPU.Visibility = Visibility.Collapsed;
									grid.Visibility = Visibility.Hidden;
									uxGPU_Grid.Visibility = Visibility.Collapsed;
								}
							}
							break;

						case 1: //Light

							uxSupportCPU.Visibility = Visibility.Collapsed;
							break;

						case 2: //Full
							{
								if (firstData.GPU_Name.ToLowerInvariant().Contains("nvidia"))
									uxSupportCPU.Visibility = Visibility.Collapsed;
								else
								{
									grid.Visibility = Visibility.Hidden;
									uxGPU_Grid.Visibility = Visibility.Collapsed;
								}
							}
							break;
						case 3:
							break;
					}
				}
				else
				{
					if (firstData.GPU_Name.ToLowerInvariant().Contains("nvidia"))
						uxSupportCPU.Visibility = Visibility.Collapsed;

				}

			}));
		}

		/// <summary>
		/// Polling loop, one reply per second while DataCenter.Running. Each parsed reply updates
		/// the bindable properties from this background thread; element changes go through
		/// Dispatcher.BeginInvoke. A parse or format error skips the rest of that update.
		/// </summary>
		private void Process_Timer()
		{
			while (DataCenter.Running)
			{
				if (!DataCenter.Running)
					break;

				// Always requests Celsius; the Fahrenheit conversion happens below.
				ByteBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.ASCII.GetBytes(("UpdateAll")));
				if (ByteBuffer.Length != 0 && ByteBuffer.Length > 100)
				{
					try
					{
						_monitoringData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Define_MonitoringData>(Encoding.UTF8.GetString(ByteBuffer));
						if (_monitoringData != null)
						{
							#region Update UI

							// During the intro, live usage only goes to the held fields that the
							// countdown stops at.
							if (this.loadCurrent == true)
							{
								this.CpuUsage = _monitoringData.CpuUsage;
								this.GpuUsage = _monitoringData.GpuUsage;
								this.DiskLoading = _monitoringData.DiskLoading;
								this.MemoryUsage = _monitoringData.MemoryUsage;
							}
							else
							{
								this.loadCpuUsage = _monitoringData.CpuUsage;
								this.loadGpuUsage = _monitoringData.GpuUsage;
								this.loadDiskLoading = _monitoringData.DiskLoading;
								this.loadMemoryUsage = _monitoringData.MemoryUsage;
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
							// N/A and Celsius mode pass the reply text through unchanged.
							// Otherwise the reply text 45 ℃ becomes 45 / 5 * 9 + 32 = 113, shown
							// as 113 ℉.
							if (_monitoringData.CpuTemperature == "N/A")
								CpuTemperature = _monitoringData.CpuTemperature;
							else if (DataCenter.PlatformInfo.Degree_Temperature == 0)
								CpuTemperature = _monitoringData.CpuTemperature;
							else
							{
								// Int32.Parse throws on text that is not a whole number; the outer
								// catch then skips the rest of this update.
								int Fahrenheit = Int32.Parse((_monitoringData.CpuTemperature).Replace(" ℃", ""));    //轉換為Fahrenheit = x * 9 / 5 + 32;
								CpuTemperature = (((double)Fahrenheit / (double)5) * (double)9 + (double)32) + " ℉";
							}

							if (_monitoringData.GpuTemperature == "N/A")
								GpuTemperature = _monitoringData.GpuTemperature;
							else if (DataCenter.PlatformInfo.Degree_Temperature == 0)
								GpuTemperature = _monitoringData.GpuTemperature;
							else
							{
								int Fahrenheit = Int32.Parse((_monitoringData.GpuTemperature).Replace(" ℃", ""));    //轉換為Fahrenheit = x * 9 / 5 + 32;
								GpuTemperature = (((double)Fahrenheit / (double)5) * (double)9 + (double)32) + " ℉";
							}
							// Clock values get a MHz suffix unless the reply says N/A.
							if (_monitoringData.GpuClock == "N/A")
							{
								GpuCore = _monitoringData.GpuClock;
								GpuVRAM = _monitoringData.GpuVRAM;
							}
							else
							{
								GpuCore = _monitoringData.GpuClock + " MHz";
								GpuVRAM = _monitoringData.GpuVRAM + " MHz";
							}
							try
							{
								// Byte counts over 1,048,576 show in MB/s (2,097,152 gives 2.00
								// MB/s), over 1024 in KB/s (1536 gives 1.50 KB/s), and anything
								// else in Bytes/s, so exactly 1024 shows as 1024 Bytes/s.
								if (_monitoringData.EthernetTraffic > 1048576)
									EthernetTraffic = ((double)_monitoringData.EthernetTraffic / 1048576).ToString("0.00") + " MB/s";
								else if (_monitoringData.EthernetTraffic > 1024)
									EthernetTraffic = ((double)_monitoringData.EthernetTraffic / 1024).ToString("0.00") + " KB/s";
								else
									EthernetTraffic = _monitoringData.EthernetTraffic + " Bytes/s";
							}
							catch (System.Exception)
							{

							}
							try
							{
								if (_monitoringData.WifiTraffic > 1048576)
									WifiTraffic = ((double)_monitoringData.WifiTraffic / 1048576).ToString("0.00") + " MB/s";
								else if (_monitoringData.WifiTraffic > 1024)
									WifiTraffic = ((double)_monitoringData.WifiTraffic / 1024).ToString("0.00") + " KB/s";
								else
									WifiTraffic = _monitoringData.WifiTraffic + " Bytes/s";
							}
							catch (System.Exception)
							{

							}
							CpuClock = _monitoringData.CpuClock;
							CpuVClock = _monitoringData.CpuVClock;
							GPU_Name = _monitoringData.GPU_Name;
							ITotalMemoryInMB = _monitoringData.TotalMemoryInMB;

							// Only the first parsed reply builds the disk summary; later disk data
							// in replies is not shown.
							if (fagLoad == false)
							{
								fagLoad = true;
								this.UserDiskInfoList = _monitoringData.UserDiskInfoList;
								// Runs on the UI thread because it changes elements directly,
								// including through the SSD_ToolTip and HDD_ToolTip setters.
								this.Dispatcher.BeginInvoke(
								(Action)(() =>
								{

									int SSD_id = 0;
									int HD_id = 0;

									double SSD_all = 0;
									double HD_all = 0;

									double SSD_available = 0;
									double HD_available = 0;

									bool Warn_SSD = false;
									bool Warn_HDD = false;

									int SSD_Percentage = 0;
									int HDD_Percentage = 0;
									// Each drive reveals the next of the four placeholder
									// rectangles in its WrapPanel. Drives past the fourth SSD or
									// fourth HDD reveal nothing but still count toward the totals.
									foreach (Disk_Info info in this.UserDiskInfoList)
									{
										if (info.IsSSD)
										{
											if (SSD_id < uxSSDwp.Children.Count)
												((Rectangle)(uxSSDwp.Children[SSD_id])).Visibility = Visibility.Visible;
											SSD_all += info.DiskSize;
											SSD_available += info.Available;
											SSD_id++;
											if (info.Warn == true)
											{
												Warn_SSD = true;
											}
										}
										else
										{
											if (HD_id < uxHDDwp.Children.Count)
												((Rectangle)(uxHDDwp.Children[HD_id])).Visibility = Visibility.Visible;
											HD_all += info.DiskSize;
											HD_available += info.Available;
											HD_id++;
											if (info.Warn == true)
											{
												Warn_HDD = true;
											}
										}
									}

									//SSD percentage
									if (SSD_id == 0) //no SSD...
									{
										uxSSDGrid.Visibility = Visibility.Collapsed;
									}
									else
									{
										if (SSD_all == 0)
											uxSSDValueTB.Text = "0 %";
										else
										{
											// Used share is 100 minus the rounded free share: 120
											// free of 500 gives 24.0, so 76 %. A bar width of 76 *
											// 1.95 = 148.2 and, above 75, a red fill and warning.
											SSD_Percentage = (int)(100 - Math.Round(SSD_available * 100 / SSD_all, 1));
											uxSSDValueTB.Text = SSD_Percentage + " %";
										}

										uxSSDTotalValue.Text = SSD_available.ToString();
										// The percentage stays 0 when the total size is 0, so the
										// bar is then empty.
										uxSSDrect.Width = SSD_Percentage * 1.95;
										if (SSD_Percentage > 75)
										{
											SolidColorBrush mySolidColorBrush = new SolidColorBrush();
											mySolidColorBrush.Color = Color.FromArgb(255, 235, 44, 67);
											uxSSDTotalValue.Foreground = mySolidColorBrush;
											SSD_ToolTip = Visibility.Visible;
											uxSSDrect.Fill = mySolidColorBrush;
										}
										else
										{
											SolidColorBrush mySolidColorBrush = new SolidColorBrush();
											if (Warn_SSD)
												SSD_ToolTip = Visibility.Visible;
											else
												SSD_ToolTip = Visibility.Collapsed;
										}
									}
									//HD percentage 
									if (HD_id == 0) //no HD...
									{
										uxHDDGrid.Visibility = Visibility.Collapsed;
									}
									else
									{
										if (HD_all == 0)
											uxHDDValueTB.Text = "0 %";
										else
										{
											HDD_Percentage = (int)(100 - Math.Round(HD_available * 100 / HD_all, 1));
											uxHDDValueTB.Text = HDD_Percentage + " %";
										}
										uxHddTotalValue.Text = HD_available.ToString();
										uxHDDrect.Width = HDD_Percentage * 1.95;
										if (HDD_Percentage > 75)
										{
											SolidColorBrush mySolidColorBrush = new SolidColorBrush();
											mySolidColorBrush.Color = Color.FromArgb(255, 235, 44, 67);
											uxHddTotalValue.Foreground = mySolidColorBrush;
											uxHDDrect.Fill = mySolidColorBrush;
											HDD_ToolTip = Visibility.Visible;
										}
										else
										{
											SolidColorBrush mySolidColorBrush = new SolidColorBrush();

											if (Warn_HDD)
												HDD_ToolTip = Visibility.Visible;
											else
												HDD_ToolTip = Visibility.Collapsed;
										}
									}
								}));
							}
							#endregion

						}
					}
					catch (System.Exception ex)
					{
						Console.WriteLine("JSONDeSerializer failed: " + ex.Message);
					}
				}
				// Queued on every loop pass, but the Tag check lets it run only once.
				Dispatcher.BeginInvoke(
						(Action)(() =>
						{
							if (this.uxContentSP.Tag == null)
							{
								bool fag = false;

								// Every second visible row gets a faint rectangle inserted behind
								// its content: with visible rows A, B, C and D, rows B and D are
								// shaded. Hidden rows do not count.
								foreach (Grid grid in this.uxContentSP.Children)
								{
									if (grid.Visibility == Visibility.Visible)
									{
										if (fag)
										{
											Rectangle rect = new Rectangle();
											rect.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(10, 72, 90, 135));
											grid.Children.Insert(0, rect);
											fag = false;
										}
										else
										{
											fag = true;
										}
									}
								}
								this.uxContentSP.Tag = true;
							}
						}));
				// The Interrupt from UserControl_Unloaded lands here; the exception is absorbed
				// and the while test ends the loop.
				try
				{
					Thread.Sleep(1000);
				}
				catch (ThreadInterruptedException)
				{

				}
				catch (ThreadAbortException)
				{

				}
				finally
				{
					Console.WriteLine("Thread '{0}' executing finally block.", Thread.CurrentThread.Name);
				}
			}
		}

		private void UxCleanDisk_Click(object sender, RoutedEventArgs e)
		{
			runCleanmgr();
		}

		/// <summary>
		/// Hands the cleanmgr path to RunExecutableByInvoker and discards the returned process ID.
		/// </summary>
		private void runCleanmgr()
		{
			int dwProcessID;
			NamedPipeClientLib.NativeNamedPipeClient.RunExecutableByInvoker(new System.Diagnostics.ProcessStartInfo() { FileName = "c:\\windows\\SYSTEM32\\cleanmgr.exe " }, out dwProcessID);
		}

		/// <summary>
		/// Clicks while the worker is still busy are ignored, so only one release runs at a time.
		/// </summary>
		private void UxFree_Click(object sender, RoutedEventArgs e)
		{
			if (!freeMemory_bw.IsBusy)
			{
				freeMemory_bw.RunWorkerAsync();
			}
		}
		private void freeMemory_bw_DoWork(object sender, DoWorkEventArgs e)
		{
			ReleaseMemory();
		}
		/// <summary>
		/// Forces a garbage collection, then sums the working sets of all processes before and
		/// after calling EmptyWorkingSet on each one. It reports the difference in
		/// FreeMemory_string and is called on the worker thread.
		/// </summary>
		public void ReleaseMemory()
		{
			GC.Collect();
			GC.WaitForFullGCComplete();

			float oldMemory = 0;
			float newMemory = 0;

			foreach (System.Diagnostics.Process proc in System.Diagnostics.Process.GetProcesses())
			{
				oldMemory += (float)proc.WorkingSet64;

				try
				{
					// Reading Handle throws for processes this one cannot open; those are skipped
					// but their memory still counts in the before total.
					EmptyWorkingSet(proc.Handle);
				}
				catch
				{ }
			}

			// A fresh process list, so processes that started or exited in between change the
			// result.
			foreach (System.Diagnostics.Process proc in System.Diagnostics.Process.GetProcesses())
			{
				newMemory += (float)proc.WorkingSet64;
			}

			//計算釋放Memory的大小
			oldMemory = (float)((oldMemory / 1000) / 1000);
			newMemory = (float)((newMemory / 1000) / 1000);
			// Both totals are divided by 1000 twice: 8,000,000,000 bytes before and 6,500,000,000
			// after give 8000 and 6500, so the result is 1500MB. The absolute value keeps a growth
			// from showing as negative.
			FreeMemory_string = ((int)Math.Abs(oldMemory - newMemory)).ToString() + "MB";
			// Only sets the worker's cancellation flag, because the work is already done; the
			// completion handler still runs and plays the storyboard.
			freeMemory_bw.CancelAsync();
		}
	}
}
