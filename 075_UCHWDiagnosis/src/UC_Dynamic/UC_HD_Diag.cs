using CS_CommonAPI;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;

namespace UC_Dynamic
{
	public class UC_HD_Diag : UserControl, IComponentConnector
	{
		[DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int AT_main();

		[DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern void SystemInfoDetect([MarshalAs(UnmanagedType.BStr)] out string str);

		[DllImport("PELRAVEL_Touchpad.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int AT_exitProgram();

		public ResourceDictionary resLanguageDictionary = new ResourceDictionary();

		public ResourceDictionary resStyleDictionary = new ResourceDictionary();

		private uint iSystemDefaultLangID = DataCenter.PlatformInfo.OS_LCID;

		private DispatcherTimer time_battery;

		internal string AutoScan_result = "";

		private DispatcherTimer time_sleep;

		private DispatcherTimer mic_test;

		private DispatcherTimer line;

		private DispatcherTimer line_2;

		private DispatcherTimer KB;

		private string ori_file = "";

		private string save_file = "";

		private byte[] ByteBuffer;

		internal int battery_work = 0;

		internal int battery_time = 0;

		internal int battery_cancel = 0;

		internal int battery_time2 = 0;

		internal int battery_mode = 0;

		internal int sleep_time = 0;

		internal int KB_init = 0;

		internal int KB_number = 0;

		internal int KB_Result_1 = 0;

		internal int KB_Result_2 = 0;

		internal int KB_perkey = 0;

		internal int Audio_Type = 0;

		internal int Mic_Result = 0;

		internal int Mic_time = 0;

		internal int speaker_task = 0;

		internal int speaker_result = 0;

		internal int mic_time = 0;

		internal string speaker_1 = "";

		internal string speaker_2 = "";

		internal string speaker_3 = "";

		internal string speaker_4 = "";

		internal System.DateTime start;

		internal System.DateTime end;

		internal System.DateTime end_1;

		internal System.DateTime end_2;

		public string str_devInfo = "";

		internal string task = "";

		internal string result = "";

		internal string context = "";

		internal string sleep_type = "";

		public static int iPageIndex = 0;

		public UC_HW_Touchpad _UC_HW_Touchpad_Page;

		public const int PAGE_MAIN = 0;

		public const int PAGE_TOUCHPAD = 1;

		internal Grid Grid_Main;

		internal Button AutoScan_Btn;

		internal Button btn_Sleep;

		internal Button HDMI_Btn;

		internal Button btn_Touchpad;

		internal Canvas Fail_info;

		internal Canvas AutoScan_Detail;

		internal Button AutoScan_Detail_Date;

		internal Canvas Audio_Detail;

		internal Button Audio_Detail_Date;

		internal Canvas Sleep_Detail;

		internal Button Sleep_Detail_Date;

		internal Canvas HDMI_Detail;

		internal Button HDMI_Detail_Date;

		internal Canvas KB_Detail;

		internal Button KB_Detail_Date;

		internal Canvas Touchpad_Detail;

		internal Button Touchpad_Detail_Date;

		internal Canvas AutoScan_Result;

		internal StackPanel AutoScan_Result_Pass_0;

		internal TextBlock AutoScan_Result_Pass;

		internal WrapPanel AutoScan_Height;

		internal StackPanel AutoScan_Result_Battery;

		internal StackPanel AutoScan_Result_Device;

		internal StackPanel AutoScan_Result_Lan;

		internal StackPanel AutoScan_Result_WLAN;

		internal StackPanel AutoScan_Result_Fan;

		internal Canvas Audio_Result_P;

		internal Canvas Audio_Result_F_All;

		internal Canvas Audio_Result_F_1;

		internal Canvas Audio_Result_F_2;

		internal Canvas Sleep_Result_P;

		internal Canvas Sleep_Result_F;

		internal Canvas HDMI_Result_P;

		internal Canvas HDMI_Result_F;

		internal Canvas KB_Result_P;

		internal Canvas KB_Result_F_All;

		internal Canvas KB_Result_F_1;

		internal Canvas KB_Result_F_2;

		internal Canvas KB_Result1_P;

		internal Canvas KB_Result1_F;

		internal Canvas Touchpad_Result_P;

		internal Canvas Touchpad_Result_F;

		internal Canvas L_pop_AutoScan;

		internal MediaElement Auto_Prepare;

		internal Canvas L_pop_AutoScan_2;

		internal Border Line_1;

		internal TextBlock L_pop_AutoScan_2_T;

		internal Canvas L_pop_AutoScan_3;

		internal Image _Image;

		internal Canvas pop_Audio_1;

		internal Button pop_Audio_Close;

		internal Canvas pop_Audio_1_1;

		internal MediaElement Audio_Prepare;

		internal Button pop_Audio_Ready;

		internal Canvas pop_Audio_2_1;

		internal Button pop_Audio_Start;

		internal Canvas pop_Audio_2_2;

		internal MediaElement Audio_MIC;

		internal ProgressBar pop_Audio_2_bar;

		internal Run Audio_MIC_Time;

		internal Canvas pop_Audio_2_3;

		internal Canvas MIC_Pass;

		internal Button pop_Audio_Pass_Next;

		internal Canvas MIC_Fail;

		internal Button pop_Audio_Fail_Next;

		internal Canvas pop_Audio_3_1;

		internal MediaElement Audio_Speaker;

		internal Button pop_Audio_Play_1;

		internal Button pop_Audio_Confirm_1;

		internal Button pop_Audio_No_Select;

		internal RadioButton RB_1;

		internal RadioButton RB_2;

		internal RadioButton RB_3;

		internal RadioButton RB_4;

		internal Canvas pop_Audio_3_2;

		internal Canvas Speaker_Pass;

		internal Canvas Speaker_Fail;

		internal Canvas L_pop_Sleep;

		internal Canvas L_pop_Sleep_2;

		internal Border Line_2;

		internal TextBlock L_pop_Sleep_2_T;

		internal Canvas L_pop_Sleep_3;

		internal Canvas L_pop_HDMI;

		internal MediaElement HDMI_Prepare;

		internal Canvas L_pop_HDMI_P;

		internal Canvas L_pop_HDMI_P2;

		internal Canvas L_pop_HDMI_F;

		internal Canvas pop_Keyboard;

		internal TextBlock pop_KB_T3;

		internal Button pop_KB_Dark_btn;

		internal Button pop_KB_Light_btn;

		internal Button pop_KB_Dark;

		internal Button pop_KB_Light;

		internal Button pop_KB_Dark_N;

		internal Button pop_KB_Light_N;

		internal Button pop_KB_Confirm_Dark;

		internal Button pop_KB_Confirm_Light;

		internal TextBlock pop_KB_T_P;

		internal TextBlock pop_KB_T_F;

		internal TextBlock pop_KB_T5;

		internal Button pop_KB_Next;

		internal Canvas pop_Keyboard_2;

		internal Button pop_Keyboard_Close;

		internal Canvas KB_isperkey;

		internal Canvas pop_KB_2_1;

		internal MediaElement KB_Fn;

		internal Button pop_KB_Start;

		internal Canvas pop_KB_2_2;

		internal Image KB_Press;

		internal Image KB_Release;

		internal Button pop_KB_Good;

		internal Button pop_KB_Fail;

		internal ListBox lb_Keyboard_Press;

		internal Canvas pop_KB_2_3;

		internal Canvas KB_Pass;

		internal Canvas KB_Fail;

		internal Button pop_KB_Back;

		internal Canvas pop_Touchpad_Page;

		internal Canvas cv_Touchpad_Page;

		internal Canvas pop;

		internal TextBlock pop_T1;

		internal TextBlock pop_T2;

		internal TextBlock pop_T3;

		internal TextBlock pop_T4;

		internal TextBlock pop_T5;

		internal Canvas L_pop_Msg;

		internal Border Msg_Border;

		internal Image Msg_warn;

		internal TextBlock L_pop_Msg_T;

		internal Button Msg_btn;

		internal static KeyboardHook keyboardHook = null;

		private bool _contentLoaded;

		public UC_HD_Diag()
		{
			InitializeComponent();
			resLanguageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_HW Diagnosis;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
			DataCenter.mMultiLangDictionary = resLanguageDictionary;
			base.Resources.MergedDictionaries.Add(DataCenter.mMultiLangDictionary);
			if (resStyleDictionary.Source != null)
			{
				base.Resources.MergedDictionaries.Add(DataCenter.resStyleDictionary);
			}
			time_battery = new DispatcherTimer();
			time_battery.Tick += battery_Tick;
			time_sleep = new DispatcherTimer();
			time_sleep.Tick += sleep_Tick;
			mic_test = new DispatcherTimer();
			mic_test.Tick += mic_Tick;
			line = new DispatcherTimer();
			line.Tick += line_Tick;
			line_2 = new DispatcherTimer();
			line_2.Tick += line_2_Tick;
			KB = new DispatcherTimer();
			KB.Tick += KB_Tick;
			if (_UC_HW_Touchpad_Page == null)
			{
				_UC_HW_Touchpad_Page = new UC_HW_Touchpad();
				DataCenter._HW_Touchpad = _UC_HW_Touchpad_Page;
				pop_Touchpad_Page.Children.Add(_UC_HW_Touchpad_Page);
			}
			if (File.Exists(string.Format("{0}\\PELRAVEL_Touchpad.dll", AppDomain.CurrentDomain.BaseDirectory)))
			{
				Task.Factory.StartNew(delegate
				{
					try
					{
						AT_main();
					}
					catch
					{
					}
				});
				SystemInfoDetect(out str_devInfo);
				Thread.Sleep(200);
				if (str_devInfo != null)
				{
					SystemInfoDetect(out str_devInfo);
					if (str_devInfo == "1")
					{
						btn_Touchpad.Visibility = base.Visibility;
					}
				}
				AT_exitProgram();
			}
			Audio_Prepare.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Audio_prepare_only play once_1.mp4"), UriKind.RelativeOrAbsolute);
			Audio_Prepare.LoadedBehavior = MediaState.Manual;
			Audio_MIC.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Audio_mic_repeat.mp4"), UriKind.RelativeOrAbsolute);
			Audio_MIC.LoadedBehavior = MediaState.Manual;
			KB_Fn.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Keyboard_repeat.mp4"), UriKind.RelativeOrAbsolute);
			KB_Fn.LoadedBehavior = MediaState.Manual;
			try
			{
				Auto_Prepare.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_environment test_repeat.mp4"), UriKind.RelativeOrAbsolute);
				Auto_Prepare.LoadedBehavior = MediaState.Manual;
				HDMI_Prepare.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_hdmi test_repeat.mp4"), UriKind.RelativeOrAbsolute);
				HDMI_Prepare.LoadedBehavior = MediaState.Manual;
				Audio_Speaker.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Audio_speaker_repeat.mp4"), UriKind.RelativeOrAbsolute);
				Audio_Speaker.LoadedBehavior = MediaState.Manual;
			}
			catch
			{
			}
		}

		internal void Check_File(string task, string result)
		{
			if (task == "HDMI")
			{
				if (result != "Nothing")
				{
					HDMI_Detail.Visibility = Visibility.Visible;
					HDMI_Detail_Date.Content = result;
				}
			}
			else if (task == "AutoScan")
			{
				if (result != "Nothing")
				{
					AutoScan_Detail.Visibility = Visibility.Visible;
					AutoScan_Detail_Date.Content = result;
				}
			}
			else if (task == "Suspend")
			{
				if (result != "Nothing")
				{
					Sleep_Detail.Visibility = Visibility.Visible;
					Sleep_Detail_Date.Content = result;
				}
			}
			else if (task == "Keyboard")
			{
				if (result != "Nothing")
				{
					KB_Detail.Visibility = Visibility.Visible;
					KB_Detail_Date.Content = result;
				}
			}
			else if (task == "Audio")
			{
				if (result != "Nothing")
				{
					Audio_Detail.Visibility = Visibility.Visible;
					Audio_Detail_Date.Content = result;
				}
			}
			else if (task == "Touchpad" && result != "Nothing")
			{
				Touchpad_Detail.Visibility = Visibility.Visible;
				Touchpad_Detail_Date.Content = result;
			}
		}

		internal async void fan_test()
		{
			DataCenter.nB_Test.Fan_On();
			await Task.Run(delegate
			{
				Thread.Sleep(5000);
				DataCenter.nB_Test.Fan_Off();
				Thread.Sleep(1000);
			});
			line.Stop();
			L_pop_AutoScan_2.Visibility = Visibility.Hidden;
			L_pop_AutoScan_3.Visibility = Visibility.Visible;
		}

		private void line_Tick(object sender, EventArgs e)
		{
			if (Line_1.Width <= 958.0)
			{
				Line_1.Width += 9.58;
			}
			else
			{
				Line_1.Width = 0.0;
			}
		}

		private void battery_Tick(object sender, EventArgs e)
		{
			battery_time++;
			if (battery_time > 600)
			{
				DataCenter.nB_Test.WriteBatteryModeToEC(battery_mode);
				DataCenter.nB_Test.DC_OFF();
				battery_work = 0;
				time_battery.Stop();
				ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Battery_Fail);
				DataCenter.nB_Test.DC_OFF();
				L_pop_AutoScan_2_T.Text = base.FindResource("T_HWDiag_AutoScan_Fan").ToString();
				fan_test();
			}
			if (battery_cancel == 1)
			{
				DataCenter.nB_Test.WriteBatteryModeToEC(battery_mode);
				DataCenter.nB_Test.DC_OFF();
				battery_work = 0;
				time_battery.Stop();
			}
			if (battery_work == 1)
			{
				if (DataCenter.battery.origin > DataCenter.battery.Check_Info(2))
				{
					DataCenter.nB_Test.DC_OFF();
					battery_work = 2;
					battery_time2 = 0;
				}
				return;
			}
			if (battery_work == 2)
			{
				battery_time2++;
				if (DataCenter.battery.origin <= DataCenter.battery.Check_Info(2))
				{
					DataCenter.nB_Test.WriteBatteryModeToEC(battery_mode);
					battery_work = 0;
					time_battery.Stop();
					ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Battery_Pass);
					L_pop_AutoScan_2_T.Text = base.FindResource("T_HWDiag_AutoScan_Fan").ToString();
					fan_test();
				}
				else if (battery_time2 >= 300)
				{
					battery_work = 0;
					time_battery.Stop();
					DataCenter.nB_Test.WriteBatteryModeToEC(battery_mode);
					ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Battery_Fail);
					L_pop_AutoScan_2_T.Text = base.FindResource("T_HWDiag_AutoScan_Fan").ToString();
					fan_test();
				}
			}
		}

		internal void Deal_Result()
		{
			AutoScan_Result_Pass_0.Visibility = Visibility.Collapsed;
			AutoScan_Result_Battery.Visibility = Visibility.Visible;
			AutoScan_Result_Device.Visibility = Visibility.Visible;
			AutoScan_Result_Lan.Visibility = Visibility.Visible;
			AutoScan_Result_WLAN.Visibility = Visibility.Visible;
			AutoScan_Result_Fan.Visibility = Visibility.Visible;
			AutoScan_Result_Pass.Text = "●  ";
			string[] items = AutoScan_result.Split(',');
			int passCount = 0;
			int anyPass = 0;
			int batteryState = 1;
			int lanState = 1;
			int wlanState = 1;
			int deviceState = 1;
			int fanState = 1;
			if (items[1] == "Pass")
			{
				AutoScan_Result_Pass.Text += base.FindResource("T_HWDiag_AutoScan_Battery_0").ToString();
				passCount++;
				anyPass = 1;
				batteryState = 0;
				AutoScan_Result_Battery.Visibility = Visibility.Collapsed;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Battery_Pass");
			}
			if (items[1] != "Failed")
			{
				AutoScan_Result_Battery.Visibility = Visibility.Collapsed;
				batteryState = 2;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Battery_Skip");
			}
			if (items[1] == "Failed")
			{
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Battery_Fail");
			}
			if (items[3] == "Pass")
			{
				if (anyPass == 0)
				{
					AutoScan_Result_Pass.Text += base.FindResource("T_HWDiag_AutoScan_Lantest").ToString();
				}
				else
				{
					AutoScan_Result_Pass.Text += " / " + base.FindResource("T_HWDiag_AutoScan_Lantest").ToString();
				}
				passCount++;
				anyPass = 1;
				lanState = 0;
				AutoScan_Result_Lan.Visibility = Visibility.Collapsed;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Lan_Device_Pass");
			}
			else if (items[3].Contains("Skip"))
			{
				lanState = 0;
				AutoScan_Result_Lan.Visibility = Visibility.Collapsed;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Lan_Skip");
			}
			else
			{
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Lan_Device_Fail");
			}
			if (items[5] == "Pass")
			{
				if (anyPass == 0)
				{
					AutoScan_Result_Pass.Text += base.FindResource("T_HWDiag_AutoScan_Wlan").ToString();
				}
				else
				{
					AutoScan_Result_Pass.Text += " / " + base.FindResource("T_HWDiag_AutoScan_Wlan").ToString();
				}
				passCount++;
				anyPass = 1;
				wlanState = 0;
				AutoScan_Result_WLAN.Visibility = Visibility.Collapsed;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_WLAN_Device_Pass");
			}
			else
			{
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_WLAN_Device_Fail");
			}
			if (items[7] == "Pass")
			{
				if (anyPass == 0)
				{
					AutoScan_Result_Pass.Text += base.FindResource("T_HWDiag_AutoScan_Device").ToString();
				}
				else
				{
					AutoScan_Result_Pass.Text += " / " + base.FindResource("T_HWDiag_AutoScan_Device").ToString();
				}
				passCount++;
				anyPass = 1;
				deviceState = 0;
				AutoScan_Result_Device.Visibility = Visibility.Collapsed;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Device_Pass");
			}
			else
			{
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Device_Fail");
			}
			if (items[9] == "Pass")
			{
				if (anyPass == 0)
				{
					AutoScan_Result_Pass.Text += base.FindResource("T_HWDiag_AutoScan_Fantest").ToString();
				}
				else
				{
					AutoScan_Result_Pass.Text += " / " + base.FindResource("T_HWDiag_AutoScan_Fantest").ToString();
				}
				passCount++;
				fanState = 0;
				AutoScan_Result_Fan.Visibility = Visibility.Collapsed;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Fan_Pass");
			}
			else
			{
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Fan_Fail");
			}
			if (batteryState == 1 || deviceState == 1 || lanState == 1 || wlanState == 1 || fanState == 1)
			{
				Fail_info.Visibility = Visibility.Visible;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Auto_Scan_Fail");
			}
			else
			{
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Auto_Scan_Pass");
			}
			if (passCount > 0)
			{
				AutoScan_Result_Pass.Text += " : " + base.FindResource("T_HWDiag_Pass").ToString();
				AutoScan_Result_Pass_0.Visibility = Visibility.Visible;
				AutoScan_Height.Height = 285.0;
			}
			AutoScan_Result.Visibility = Visibility.Visible;
		}

		internal void Load_Deal_Result()
		{
			AutoScan_Result_Pass_0.Visibility = Visibility.Collapsed;
			AutoScan_Result_Battery.Visibility = Visibility.Visible;
			AutoScan_Result_Device.Visibility = Visibility.Visible;
			AutoScan_Result_Lan.Visibility = Visibility.Visible;
			AutoScan_Result_WLAN.Visibility = Visibility.Visible;
			AutoScan_Result_Fan.Visibility = Visibility.Visible;
			AutoScan_Result_Pass.Text = "●  ";
			string[] items = AutoScan_result.Split(',');
			int passCount = 0;
			int anyPass = 0;
			int batteryState = 1;
			int lanState = 1;
			int wlanState = 1;
			int deviceState = 1;
			int fanState = 1;
			if (items[1] == "Pass")
			{
				AutoScan_Result_Pass.Text += base.FindResource("T_HWDiag_AutoScan_Battery_0").ToString();
				passCount++;
				anyPass = 1;
				batteryState = 0;
				AutoScan_Result_Battery.Visibility = Visibility.Collapsed;
			}
			if (items[1] != "Failed")
			{
				AutoScan_Result_Battery.Visibility = Visibility.Collapsed;
				batteryState = 2;
			}
			if (items[3] == "Pass")
			{
				if (anyPass == 0)
				{
					AutoScan_Result_Pass.Text += base.FindResource("T_HWDiag_AutoScan_Lantest").ToString();
				}
				else
				{
					AutoScan_Result_Pass.Text += " / " + base.FindResource("T_HWDiag_AutoScan_Lantest").ToString();
				}
				passCount++;
				anyPass = 1;
				lanState = 0;
				AutoScan_Result_Lan.Visibility = Visibility.Collapsed;
			}
			else if (items[3].Contains("Skip"))
			{
				lanState = 0;
				AutoScan_Result_Lan.Visibility = Visibility.Collapsed;
			}
			if (items[5] == "Pass")
			{
				if (anyPass == 0)
				{
					AutoScan_Result_Pass.Text += base.FindResource("T_HWDiag_AutoScan_Wlan").ToString();
				}
				else
				{
					AutoScan_Result_Pass.Text += " / " + base.FindResource("T_HWDiag_AutoScan_Wlan").ToString();
				}
				passCount++;
				anyPass = 1;
				wlanState = 0;
				AutoScan_Result_WLAN.Visibility = Visibility.Collapsed;
			}
			if (items[7] == "Pass")
			{
				if (anyPass == 0)
				{
					AutoScan_Result_Pass.Text += base.FindResource("T_HWDiag_AutoScan_Device").ToString();
				}
				else
				{
					AutoScan_Result_Pass.Text += " / " + base.FindResource("T_HWDiag_AutoScan_Device").ToString();
				}
				passCount++;
				anyPass = 1;
				deviceState = 0;
				AutoScan_Result_Device.Visibility = Visibility.Collapsed;
			}
			if (items[9] == "Pass")
			{
				if (anyPass == 0)
				{
					AutoScan_Result_Pass.Text += base.FindResource("T_HWDiag_AutoScan_Fantest").ToString();
				}
				else
				{
					AutoScan_Result_Pass.Text += " / " + base.FindResource("T_HWDiag_AutoScan_Fantest").ToString();
				}
				passCount++;
				fanState = 0;
				AutoScan_Result_Fan.Visibility = Visibility.Collapsed;
			}
			if (batteryState == 1 || deviceState == 1 || lanState == 1 || wlanState == 1 || fanState == 1)
			{
				Fail_info.Visibility = Visibility.Visible;
			}
			if (passCount > 0)
			{
				AutoScan_Result_Pass.Text += " : " + base.FindResource("T_HWDiag_Pass").ToString();
				AutoScan_Result_Pass_0.Visibility = Visibility.Visible;
				AutoScan_Height.Height = 285.0;
			}
			AutoScan_Result.Visibility = Visibility.Visible;
		}

		private void AutoScan_Click(object sender, RoutedEventArgs e)
		{
			L_pop_AutoScan.Visibility = Visibility.Visible;
			DataCenter.call_API.AutoScan();
			try
			{
				if (DataCenter.PlatformInfo.UI_Platform == 1)
				{
					Auto_Prepare.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_environment test_repeat_dark.mp4"), UriKind.RelativeOrAbsolute);
				}
				else
				{
					Auto_Prepare.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_environment test_repeat.mp4"), UriKind.RelativeOrAbsolute);
				}
				Auto_Prepare.Play();
			}
			catch
			{
			}
			DataCenter.Working = true;
		}

		private void AutoScan_Cancel_Click(object sender, RoutedEventArgs e)
		{
			L_pop_AutoScan.Visibility = Visibility.Hidden;
			L_pop_AutoScan_2.Visibility = Visibility.Hidden;
			L_pop_AutoScan_3.Visibility = Visibility.Hidden;
			if (battery_work != 0)
			{
				DataCenter.nB_Test.WriteBatteryModeToEC(battery_mode);
			}
			DataCenter.nB_Test.DC_OFF();
			battery_work = 0;
			time_battery.Stop();
			line.Stop();
			ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_AutoScan_File);
			if (ByteBuffer.Length > 1)
			{
				AutoScan_result = Encoding.UTF8.GetString(ByteBuffer);
			}
			DataCenter.GTD.Working_End();
		}

		private void AutoScan_Start_Click(object sender, RoutedEventArgs e)
		{
			Line_1.Width = 0.0;
			line.Interval = TimeSpan.FromSeconds(0.01);
			line.Start();
			L_pop_AutoScan_2_T.Text = base.FindResource("T_HWDiag_AutoScan_Battery").ToString();
			DataCenter.battery = new Battery();
			int batteryResult = DataCenter.battery.Battery_Test();
			DataCenter.nB_Test.Fan();
			if (batteryResult != 2)
			{
				if (batteryResult == 1)
				{
					ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Battery_Skip_AC);
				}
				else if (batteryResult == 4)
				{
					ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Battery_Skip_Range);
				}
				else if (batteryResult == 5)
				{
					ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Battery_Skip_All);
				}
				L_pop_AutoScan_2_T.Text = base.FindResource("T_HWDiag_AutoScan_Fan").ToString();
				fan_test();
			}
			else if (batteryResult == 2)
			{
				DataCenter.nB_Test.GetBatteryModeInEC();
				battery_mode = DataCenter.nB_Test.Battery_Mode;
				DataCenter.nB_Test.DC_ON();
				DataCenter.nB_Test.WriteBatteryModeToEC(0);
				battery_work = 1;
				battery_time = 0;
				time_battery.Interval = new TimeSpan(0, 0, 1);
				time_battery.Start();
			}
			L_pop_AutoScan_2.Visibility = Visibility.Visible;
			L_pop_AutoScan.Visibility = Visibility.Hidden;
		}

		private void AutoScan_Ok_Click(object sender, RoutedEventArgs e)
		{
			L_pop_AutoScan_3.Visibility = Visibility.Hidden;
			ByteBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_AutoScan_File);
			if (ByteBuffer.Length > 1)
			{
				AutoScan_result = Encoding.UTF8.GetString(ByteBuffer);
				Deal_Result();
			}
			AutoScan_Btn.Content = "";
			string text = DataCenter.check_File.Get_File_Name("AutoScan");
			Check_File("AutoScan", text);
			DataCenter.DS.Data_ActionData("Hardware Diagnosis_Auto_Scan_Click");
			DataCenter.GTD.Working_End();
		}

		private void AutoScan_Detail_Click(object sender, RoutedEventArgs e)
		{
			Pop_Detail("AutoScan");
		}

		private void mic_Tick(object sender, EventArgs e)
		{
			Mic_time++;
			DataCenter.audio.TimerObtainVolume();
			pop_Audio_2_bar.Value = DataCenter.audio.Volume;
			if (DataCenter.audio.Volume > 0f)
			{
				Mic_Result = 1;
			}
			if (Mic_Result == 1)
			{
				mic_time++;
			}
			Audio_MIC_Time.Text = ((100 - Mic_time) / 10).ToString();
			if (Mic_time <= 100 && mic_time <= 30)
			{
				return;
			}
			mic_test.Stop();
			DataCenter.audio.Mic_Close();
			pop_Audio_2_3.Visibility = Visibility.Visible;
			pop_Audio_2_2.Visibility = Visibility.Hidden;
			if (Mic_Result == 1)
			{
				MIC_Pass.Visibility = Visibility.Visible;
				MIC_Fail.Visibility = Visibility.Hidden;
			}
			else
			{
				MIC_Pass.Visibility = Visibility.Hidden;
				MIC_Fail.Visibility = Visibility.Visible;
			}
		}

		private void pop_Audio_Close_Click(object sender, RoutedEventArgs e)
		{
			pop_Audio_1.Visibility = Visibility.Hidden;
			pop_Audio_1_1.Visibility = Visibility.Hidden;
			pop_Audio_2_1.Visibility = Visibility.Hidden;
			pop_Audio_2_2.Visibility = Visibility.Hidden;
			pop_Audio_2_3.Visibility = Visibility.Hidden;
			pop_Audio_3_1.Visibility = Visibility.Hidden;
			pop_Audio_3_2.Visibility = Visibility.Hidden;
			DataCenter.audio.Mic_Close();
			DataCenter.create_File.File_Create("Audio", "Cancelled", context, start, DateTime.Now);
			mic_test.Stop();
			DataCenter.GTD.Working_End();
		}

		private void Audio_Click(object sender, RoutedEventArgs e)
		{
			DataCenter.Working = true;
			string path = "";
			try
			{
				if (DataCenter.PlatformInfo.UI_Platform == 1)
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Audio_prepare_only play once_dark.mp4");
					if (File.Exists(path))
					{
						Audio_Prepare.Source = new Uri(path, UriKind.RelativeOrAbsolute);
					}
					else
					{
						Audio_Prepare.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Audio_prepare_only play once_1.mp4"), UriKind.RelativeOrAbsolute);
					}
				}
				else
				{
					Audio_Prepare.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Audio_prepare_only play once_1.mp4"), UriKind.RelativeOrAbsolute);
				}
			}
			catch
			{
			}
			pop_Audio_Close.Visibility = Visibility.Visible;
			pop_Audio_1.Visibility = Visibility.Visible;
			pop_Audio_1_1.Visibility = Visibility.Visible;
			context = "";
			Mic_Result = 0;
			speaker_result = 0;
			task = "Audio";
			start = DateTime.Now;
			Audio_Prepare.Play();
		}

		private void pop_Audio_Ready_Click(object sender, RoutedEventArgs e)
		{
			Audio_Type = DataCenter.audio.Type();
			if (Audio_Type == 1)
			{
				pop_Audio_1_1.Visibility = Visibility.Hidden;
				pop_Audio_2_1.Visibility = Visibility.Visible;
				return;
			}
			L_pop_Msg.Visibility = Visibility.Visible;
			L_pop_Msg_T.Text = base.FindResource("T_HWDiag_Audio_Info_1").ToString();
		}

		private void pop_Audio_Start_Click(object sender, RoutedEventArgs e)
		{
			pop_Audio_2_1.Visibility = Visibility.Hidden;
			pop_Audio_2_2.Visibility = Visibility.Visible;
			string path = "";
			try
			{
				if (DataCenter.PlatformInfo.UI_Platform == 1)
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Audio_mic_repeat_dark.mp4");
					if (File.Exists(path))
					{
						Audio_MIC.Source = new Uri(path, UriKind.RelativeOrAbsolute);
					}
					else
					{
						Audio_MIC.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Audio_mic_repeat.mp4"), UriKind.RelativeOrAbsolute);
					}
				}
				else
				{
					Audio_MIC.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Audio_mic_repeat.mp4"), UriKind.RelativeOrAbsolute);
				}
			}
			catch
			{
			}
			Mic_time = 0;
			Mic_Result = 0;
			mic_time = 0;
			DataCenter.audio.Volume = 0f;
			pop_Audio_2_bar.Value = 0.0;
			Audio_MIC_Time.Text = "10";
			DataCenter.audio.Mic_Start();
			mic_test.Interval = TimeSpan.FromSeconds(0.1);
			mic_test.Start();
			Audio_MIC.Play();
		}

		private void pop_Audio_Pass_Next_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				pop_Audio_2_3.Visibility = Visibility.Hidden;
				pop_Audio_3_1.Visibility = Visibility.Visible;
				pop_Audio_Confirm_1.Visibility = Visibility.Hidden;
				pop_Audio_No_Select.Visibility = Visibility.Visible;
				try
				{
					if (DataCenter.PlatformInfo.UI_Platform == 1)
					{
						Audio_Speaker.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Audio_speaker_repeat_dark.mp4"), UriKind.RelativeOrAbsolute);
					}
					else
					{
						Audio_Speaker.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Audio_speaker_repeat.mp4"), UriKind.RelativeOrAbsolute);
					}
					Audio_Speaker.Play();
				}
				catch
				{
				}
				RB_1.IsChecked = false;
				RB_2.IsChecked = false;
				RB_3.IsChecked = false;
				RB_4.IsChecked = false;
				speaker_1 = "";
				speaker_task = 0;
				end_1 = DateTime.Now;
				context = context + end_1.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")) + " Audio Mic check pass.\n";
			}
			catch
			{
			}
		}

		private void pop_Audio_Fail_Next_Click(object sender, RoutedEventArgs e)
		{
			pop_Audio_2_3.Visibility = Visibility.Hidden;
			pop_Audio_3_1.Visibility = Visibility.Visible;
			pop_Audio_Confirm_1.Visibility = Visibility.Hidden;
			pop_Audio_No_Select.Visibility = Visibility.Visible;
			RB_1.IsChecked = false;
			RB_2.IsChecked = false;
			RB_3.IsChecked = false;
			RB_4.IsChecked = false;
			speaker_1 = "";
			speaker_task = 0;
			end_1 = DateTime.Now;
			context = context + end_1.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")) + " Audio Mic check fail.\n";
		}

		private async void pop_Audio_Play_1_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				await Task.Run(delegate
				{
					DataCenter.audio.Speaker_C();
				});
			}
			catch
			{
			}
		}

		private void pop_Audio_Confirm_1_Click(object sender, RoutedEventArgs e)
		{
			if (RB_3.IsChecked == true)
			{
				context = context + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")) + " Audio Speaker pass.\n";
				speaker_result = 1;
			}
			else if (RB_1.IsChecked == true)
			{
				DataCenter.audio.speaker_choose = "1";
				context = context + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")) + " Speaker Right fail.\n";
				speaker_result = 0;
			}
			else if (RB_2.IsChecked == true)
			{
				DataCenter.audio.speaker_choose = "2";
				context = context + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")) + " Speaker Left fail.\n";
				speaker_result = 0;
			}
			else
			{
				DataCenter.audio.speaker_choose = "4";
				context = context + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")) + " Speaker All fail.\n";
				speaker_result = 0;
			}
			RB_1.IsChecked = false;
			RB_2.IsChecked = false;
			RB_3.IsChecked = false;
			RB_4.IsChecked = false;
			pop_Audio_Close.Visibility = Visibility.Hidden;
			pop_Audio_3_1.Visibility = Visibility.Hidden;
			pop_Audio_3_2.Visibility = Visibility.Visible;
			if (speaker_result == 1)
			{
				Speaker_Pass.Visibility = Visibility.Visible;
				Speaker_Fail.Visibility = Visibility.Hidden;
			}
			else
			{
				Speaker_Pass.Visibility = Visibility.Hidden;
				Speaker_Fail.Visibility = Visibility.Visible;
			}
			pop_Audio_Confirm_1.Visibility = Visibility.Hidden;
			pop_Audio_No_Select.Visibility = Visibility.Visible;
		}

		private void pop_Audio_Back_Click(object sender, RoutedEventArgs e)
		{
			pop_Audio_3_2.Visibility = Visibility.Hidden;
			pop_Audio_1.Visibility = Visibility.Hidden;
			Audio_Result_P.Visibility = Visibility.Hidden;
			Audio_Result_F_1.Visibility = Visibility.Hidden;
			Audio_Result_F_2.Visibility = Visibility.Hidden;
			Audio_Result_F_All.Visibility = Visibility.Hidden;
			end_2 = DateTime.Now;
			result = "Failed";
			DataCenter.DS.Data_ActionData("Hardware Diagnosis_Audio_Click");
			if (Mic_Result == 1 && speaker_result == 1)
			{
				Audio_Result_P.Visibility = Visibility.Visible;
				result = "Pass";
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Audio_Pass");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Mic_Pass");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Speaker_Pass");
			}
			else if (Mic_Result != 1 && speaker_result == 1)
			{
				Audio_Result_F_1.Visibility = Visibility.Visible;
				Fail_info.Visibility = Visibility.Visible;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Audio_Fail");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Speaker_Pass");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Mic_Fail_" + DataCenter.audio.mic_device);
			}
			else if (Mic_Result == 1 && speaker_result != 1)
			{
				Audio_Result_F_2.Visibility = Visibility.Visible;
				Fail_info.Visibility = Visibility.Visible;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Audio_Fail");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Mic_Pass");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Speaker_Fail_" + DataCenter.audio.speaker_device + "_" + DataCenter.audio.speaker_choose);
			}
			else if (Mic_Result != 1 && speaker_result != 1)
			{
				Audio_Result_F_All.Visibility = Visibility.Visible;
				Fail_info.Visibility = Visibility.Visible;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Audio_Fail");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Mic_Fail_" + DataCenter.audio.mic_device);
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Speaker_Fail_" + DataCenter.audio.speaker_device + "_" + DataCenter.audio.speaker_choose);
			}
			DataCenter.create_File.File_Create(task, result, context, start, DateTime.Now);
			string text = DataCenter.check_File.Get_File_Name("Audio");
			Check_File("Audio", text);
			DataCenter.GTD.Working_End();
		}

		private void Audio_Detail_Click(object sender, RoutedEventArgs e)
		{
			Pop_Detail("Audio");
		}

		private void Speaker_1(object sender, RoutedEventArgs e)
		{
			pop_Audio_Confirm_1.Visibility = Visibility.Visible;
			pop_Audio_No_Select.Visibility = Visibility.Hidden;
		}

		private void line_2_Tick(object sender, EventArgs e)
		{
			if (Line_2.Width <= 958.0)
			{
				Line_2.Width += 9.58;
			}
			else
			{
				Line_2.Width = 0.0;
			}
		}

		private void sleep_Tick(object sender, EventArgs e)
		{
			sleep_time++;
			if (sleep_time > 120)
			{
				sleep_type = "Failed";
				L_pop_Sleep_3.Visibility = Visibility.Visible;
				L_pop_Sleep_2.Visibility = Visibility.Hidden;
				time_sleep.Stop();
				line_2.Stop();
			}
			string sleepResult = string.Empty;
			if (sleep_time > 10 && Process.GetProcessesByName("pwrtest").Length == 0)
			{
				byte[] bytes = C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Sleep_ReadFile);
				sleepResult = Encoding.UTF8.GetString(bytes);
			}
			if (sleepResult == "Pass")
			{
				sleep_type = "Pass";
				L_pop_Sleep_3.Visibility = Visibility.Visible;
				L_pop_Sleep_2.Visibility = Visibility.Hidden;
				time_sleep.Stop();
				line_2.Stop();
			}
		}

		private void Sleep_Click(object sender, RoutedEventArgs e)
		{
			DataCenter.Working = true;
			L_pop_Sleep.Visibility = Visibility.Visible;
			start = DateTime.Now;
		}

		private void Sleep_Cancel_Click(object sender, RoutedEventArgs e)
		{
			L_pop_Sleep.Visibility = Visibility.Hidden;
			DataCenter.create_File.File_Create("Suspend", "Cancelled", "", start, DateTime.Now);
			DataCenter.GTD.Working_End();
		}

		private void Sleep_Start_Click(object sender, RoutedEventArgs e)
		{
			Line_2.Width = 0.0;
			sleep_time = 0;
			sleep_type = "";
			line_2.Interval = TimeSpan.FromSeconds(0.01);
			line_2.Start();
			L_pop_Sleep_2.Visibility = Visibility.Visible;
			L_pop_Sleep.Visibility = Visibility.Hidden;
			DataCenter.call_API.Sleep();
			time_sleep.Interval = new TimeSpan(0, 0, 1);
			time_sleep.Start();
		}

		private void Sleep_Ok_Click(object sender, RoutedEventArgs e)
		{
			L_pop_Sleep_3.Visibility = Visibility.Hidden;
			string text = DataCenter.check_File.Get_File_Name("Suspend");
			Check_File("Suspend", text);
			DataCenter.DS.Data_ActionData("Hardware Diagnosis_Sleep_Click");
			if (sleep_type == "Failed")
			{
				Sleep_Result_P.Visibility = Visibility.Hidden;
				Sleep_Result_F.Visibility = Visibility.Visible;
				Fail_info.Visibility = Visibility.Visible;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Sleep_Fail");
			}
			else
			{
				Sleep_Result_F.Visibility = Visibility.Hidden;
				Sleep_Result_P.Visibility = Visibility.Visible;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Sleep_Pass");
			}
			DataCenter.GTD.Working_End();
		}

		private void Sleep_Detail_Click(object sender, RoutedEventArgs e)
		{
			Pop_Detail("Suspend");
		}

		private void HDMI_Click(object sender, RoutedEventArgs e)
		{
			DataCenter.Working = true;
			try
			{
				if (DataCenter.PlatformInfo.UI_Platform == 1)
				{
					HDMI_Prepare.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_hdmi test_repeat_dark.mp4"), UriKind.RelativeOrAbsolute);
				}
				else
				{
					HDMI_Prepare.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_hdmi test_repeat.mp4"), UriKind.RelativeOrAbsolute);
				}
				HDMI_Prepare.Play();
			}
			catch
			{
			}
			L_pop_HDMI.Visibility = Visibility.Visible;
		}

		private void HDMI_Cancel_Click(object sender, RoutedEventArgs e)
		{
			L_pop_HDMI.Visibility = Visibility.Hidden;
			DataCenter.call_API.HDMI(3);
			DataCenter.call_API.HDMI_File(0);
			DataCenter.GTD.Working_End();
		}

		private void HDMI_Start_Click(object sender, RoutedEventArgs e)
		{
			if (DataCenter.call_API.HDMI(1) == "Pass")
			{
				L_pop_HDMI_P.Visibility = Visibility.Visible;
			}
			else
			{
				L_pop_HDMI_F.Visibility = Visibility.Visible;
			}
			L_pop_HDMI.Visibility = Visibility.Hidden;
		}

		private void HDMI_Close_Click(object sender, RoutedEventArgs e)
		{
			L_pop_HDMI.Visibility = Visibility.Hidden;
			L_pop_HDMI_P.Visibility = Visibility.Hidden;
			L_pop_HDMI_P2.Visibility = Visibility.Hidden;
			L_pop_HDMI_F.Visibility = Visibility.Hidden;
			DataCenter.call_API.HDMI(3);
			DataCenter.call_API.HDMI_File(0);
			DataCenter.GTD.Working_End();
		}

		private void HDMI_No_Click(object sender, RoutedEventArgs e)
		{
			DataCenter.call_API.HDMI_File(0);
			HDMI_Result_P.Visibility = Visibility.Visible;
			L_pop_HDMI_P.Visibility = Visibility.Hidden;
			HDMI_Result_F.Visibility = Visibility.Hidden;
			string text = DataCenter.check_File.Get_File_Name("HDMI");
			Check_File("HDMI", text);
			HDMI_Btn.Content = "";
			DataCenter.DS.Data_ActionData("Hardware Diagnosis_HDMI_Click");
			DataCenter.DS.Data_ActionData("Hardware Diagnosis_HDMI_Pass");
			DataCenter.GTD.Working_End();
		}

		private void HDMI_Yes_Click(object sender, RoutedEventArgs e)
		{
			L_pop_HDMI_P2.Visibility = Visibility.Visible;
			L_pop_HDMI_P.Visibility = Visibility.Hidden;
		}

		private void HDMI_Got_Click(object sender, RoutedEventArgs e)
		{
			DataCenter.call_API.HDMI_File(2);
			HDMI_Result_F.Visibility = Visibility.Visible;
			L_pop_HDMI_P2.Visibility = Visibility.Hidden;
			HDMI_Result_P.Visibility = Visibility.Hidden;
			string text = DataCenter.check_File.Get_File_Name("HDMI");
			Check_File("HDMI", text);
			Fail_info.Visibility = Visibility.Visible;
			HDMI_Btn.Content = "";
			DataCenter.DS.Data_ActionData("Hardware Diagnosis_HDMI_Click");
			DataCenter.DS.Data_ActionData("Hardware Diagnosis_HDMI_Fail");
			DataCenter.GTD.Working_End();
		}

		private void HDMI_Ok_Click(object sender, RoutedEventArgs e)
		{
			DataCenter.call_API.HDMI_File(0);
			HDMI_Result_F.Visibility = Visibility.Visible;
			L_pop_HDMI_F.Visibility = Visibility.Hidden;
			HDMI_Result_P.Visibility = Visibility.Hidden;
			string text = DataCenter.check_File.Get_File_Name("HDMI");
			Check_File("HDMI", text);
			Fail_info.Visibility = Visibility.Visible;
			HDMI_Btn.Content = "";
			DataCenter.GTD.Working_End();
		}

		private void HDMI_Detail_Click(object sender, RoutedEventArgs e)
		{
			Pop_Detail("HDMI");
		}

		private void KB_Tick(object sender, EventArgs e)
		{
			Thread.Sleep(100);
			if (KB_number == 0)
			{
				KB_Press.Visibility = Visibility.Hidden;
				KB_Release.Visibility = Visibility.Visible;
			}
			KB.Stop();
		}

		internal static string GetHotKeyString(string str)
		{
			switch (str.ToLower())
			{
			case "d1":
				str = "1";
				break;
			case "d2":
				str = "2";
				break;
			case "d3":
				str = "3";
				break;
			case "d4":
				str = "4";
				break;
			case "d5":
				str = "5";
				break;
			case "d6":
				str = "6";
				break;
			case "d7":
				str = "7";
				break;
			case "d8":
				str = "8";
				break;
			case "d9":
				str = "9";
				break;
			case "d0":
				str = "0";
				break;
			case "numpad0":
				str = "NumPad 0";
				break;
			case "numpad1":
				str = "NumPad 1";
				break;
			case "numpad2":
				str = "NumPad 2";
				break;
			case "numpad3":
				str = "NumPad 3";
				break;
			case "numpad4":
				str = "NumPad 4";
				break;
			case "numpad5":
				str = "NumPad 5";
				break;
			case "numpad6":
				str = "NumPad 6";
				break;
			case "numpad7":
				str = "NumPad 7";
				break;
			case "numpad8":
				str = "NumPad 8";
				break;
			case "numpad9":
				str = "NumPad 9";
				break;
			case "oemminus":
				str = "-";
				break;
			case "oemplus":
				str = "=";
				break;
			case "oemsemicolon":
			case "oem1":
				str = ";";
				break;
			case "oemquestion":
			case "oem2":
				str = "/";
				break;
			case "oemtilde":
			case "oem3":
				str = "`";
				break;
			case "oemopenbrackets":
			case "oem4":
				str = "[";
				break;
			case "oempipe":
			case "oem5":
				str = "\\";
				break;
			case "oemclosebrackets":
			case "oem6":
				str = "]";
				break;
			case "oemquotes":
			case "oem7":
				str = "'";
				break;
			case "oembackslash":
			case "oem102":
				str = "\\";
				break;
			case "oemcomma":
				str = ",";
				break;
			case "oemperiod":
				str = ".";
				break;
			case "divide":
				str = "NumPad /";
				break;
			case "multiply":
				str = "NumPad *";
				break;
			case "subtract":
				str = "NumPad -";
				break;
			case "add":
				str = "NumPad +";
				break;
			case "decimal":
				str = "NumPad .";
				break;
			case "pause":
				str = "Break";
				break;
			case "snapshot":
				str = "PRINTSCREEN";
				break;
			case "next":
				str = "PageDown";
				break;
			case "browserhome":
				str = string.Empty;
				break;
			case "browsersearch":
				str = string.Empty;
				break;
			case "launchmail":
				str = string.Empty;
				break;
			case "mediastop":
				str = string.Empty;
				break;
			case "medianexttrack":
				str = string.Empty;
				break;
			case "mediaplaypause":
				str = string.Empty;
				break;
			case "mediaprevioustrack":
				str = string.Empty;
				break;
			case "volumemute":
				str = string.Empty;
				break;
			case "volumedown":
				str = string.Empty;
				break;
			case "volumeup":
				str = string.Empty;
				break;
			case "lwin":
				str = "Left Win";
				break;
			case "rwin":
				str = "Right Win";
				break;
			case "ctrl":
				str = "Ctrl";
				break;
			case "lcontrolkey":
				str = "Left Ctrl";
				break;
			case "rcontrolkey":
				str = "Right Ctrl";
				break;
			case "menu":
				str = "Alt";
				break;
			case "lmenu":
				str = "Left Alt";
				break;
			case "rmenu":
				str = "Right Alt";
				break;
			case "shift":
				str = "Shift";
				break;
			case "lshiftkey":
				str = "Left Shift";
				break;
			case "rshiftkey":
				str = "Right Shift";
				break;
			case "return":
				str = "Enter";
				break;
			}
			return str;
		}

		internal void KeyboardHook_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (!lb_Keyboard_Press.Items.Contains(GetHotKeyString(e.KeyCode.ToString())))
			{
				if (e.KeyCode.ToString() != "None")
				{
					lb_Keyboard_Press.Items.Add(GetHotKeyString(e.KeyCode.ToString()));
					KB_number++;
				}
				else
				{
					KB.Stop();
					KB_Press.Visibility = Visibility.Visible;
					KB_Release.Visibility = Visibility.Hidden;
					KB.Start();
				}
			}
			if (KB_number > 0)
			{
				KB_Press.Visibility = Visibility.Visible;
				KB_Release.Visibility = Visibility.Hidden;
			}
		}

		internal void KeyboardHook_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (lb_Keyboard_Press.Items.Contains(GetHotKeyString(e.KeyCode.ToString())))
			{
				lb_Keyboard_Press.Items.Remove(GetHotKeyString(e.KeyCode.ToString()));
				KB_number--;
			}
			if (KB_number > 0)
			{
				KB_Press.Visibility = Visibility.Visible;
				KB_Release.Visibility = Visibility.Hidden;
			}
			else
			{
				KB_number = 0;
				KB_Press.Visibility = Visibility.Hidden;
				KB_Release.Visibility = Visibility.Visible;
			}
		}

		private void Keyboard_Click(object sender, RoutedEventArgs e)
		{
			DataCenter.Working = true;
			KB_perkey = DataCenter.nB_Test.Keyboard_per();
			if (KB_perkey == 0)
			{
				pop_KB_Light_N.Visibility = Visibility.Hidden;
				pop_KB_Dark_N.Visibility = Visibility.Hidden;
				pop_Keyboard.Visibility = Visibility.Visible;
				pop_KB_Dark.Visibility = Visibility.Hidden;
				pop_KB_Light.Visibility = Visibility.Hidden;
				pop_KB_Confirm_Dark.Visibility = Visibility.Hidden;
				pop_KB_Confirm_Light.Visibility = Visibility.Hidden;
				pop_KB_T3.Visibility = Visibility.Visible;
				pop_KB_T_P.Visibility = Visibility.Hidden;
				pop_KB_T_F.Visibility = Visibility.Hidden;
				pop_KB_T5.Visibility = Visibility.Hidden;
				pop_KB_Next.Visibility = Visibility.Hidden;
				pop_Keyboard_Close.Visibility = Visibility.Visible;
				pop_KB_Dark_btn.Visibility = Visibility.Visible;
				pop_KB_Light_btn.Visibility = Visibility.Visible;
				KB_init = DataCenter.nB_Test.Keyboard();
				DataCenter.nB_Test.Keyboard_Light(3);
			}
			else
			{
				pop_Keyboard_Close.Visibility = Visibility.Visible;
				pop_Keyboard.Visibility = Visibility.Hidden;
				pop_Keyboard_2.Visibility = Visibility.Visible;
				pop_KB_2_1.Visibility = Visibility.Visible;
				KB_isperkey.Visibility = Visibility.Collapsed;
				string path = "";
				try
				{
					if (DataCenter.PlatformInfo.UI_Platform == 1)
					{
						path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Keyboard_repeat_dark.mp4");
						if (File.Exists(path))
						{
							KB_Fn.Source = new Uri(path, UriKind.RelativeOrAbsolute);
						}
						else
						{
							KB_Fn.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Keyboard_repeat.mp4"), UriKind.RelativeOrAbsolute);
						}
					}
					else
					{
						KB_Fn.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Keyboard_repeat.mp4"), UriKind.RelativeOrAbsolute);
					}
				}
				catch
				{
				}
				KB_Fn.Play();
			}
			KB_Result_1 = 0;
			KB_Result_2 = 0;
			task = "Keyboard";
			start = DateTime.Now;
			context = "";
		}

		private void pop_KB_Dark_Click(object sender, RoutedEventArgs e)
		{
			pop_KB_Dark.Visibility = Visibility.Visible;
			pop_KB_Light.Visibility = Visibility.Hidden;
			pop_KB_Confirm_Dark.Visibility = Visibility.Visible;
			pop_KB_Confirm_Light.Visibility = Visibility.Hidden;
			pop_KB_Dark_btn.Visibility = Visibility.Hidden;
			pop_KB_Light_btn.Visibility = Visibility.Visible;
		}

		private void pop_KB_Light_Click(object sender, RoutedEventArgs e)
		{
			pop_KB_Dark.Visibility = Visibility.Hidden;
			pop_KB_Light.Visibility = Visibility.Visible;
			pop_KB_Confirm_Dark.Visibility = Visibility.Hidden;
			pop_KB_Confirm_Light.Visibility = Visibility.Visible;
			pop_KB_Dark_btn.Visibility = Visibility.Visible;
			pop_KB_Light_btn.Visibility = Visibility.Hidden;
		}

		private void pop_KB_Confirm_Dark_Click(object sender, RoutedEventArgs e)
		{
			pop_KB_Dark_btn.Visibility = Visibility.Hidden;
			pop_KB_Light_btn.Visibility = Visibility.Hidden;
			pop_KB_Dark_btn.Visibility = Visibility.Hidden;
			pop_KB_Light_N.Visibility = Visibility.Visible;
			pop_KB_T_F.Visibility = Visibility.Visible;
			pop_KB_T5.Visibility = Visibility.Visible;
			pop_KB_Next.Visibility = Visibility.Visible;
			pop_KB_T3.Visibility = Visibility.Hidden;
			DataCenter.nB_Test.Keyboard_Light(KB_init);
			KB_Result_1 = 2;
			context = context + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")) + " KB LED check fail.\n";
		}

		private void pop_KB_Confirm_Light_Click(object sender, RoutedEventArgs e)
		{
			pop_KB_Dark_btn.Visibility = Visibility.Hidden;
			pop_KB_Light_btn.Visibility = Visibility.Hidden;
			pop_KB_Dark_btn.Visibility = Visibility.Hidden;
			pop_KB_Dark_N.Visibility = Visibility.Visible;
			pop_KB_T_P.Visibility = Visibility.Visible;
			pop_KB_T5.Visibility = Visibility.Visible;
			pop_KB_Next.Visibility = Visibility.Visible;
			pop_KB_T3.Visibility = Visibility.Hidden;
			DataCenter.nB_Test.Keyboard_Light(KB_init);
			KB_Result_1 = 1;
			context = context + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")) + " KB LED check pass.\n";
		}

		private void pop_Keyboard_Close_Click(object sender, RoutedEventArgs e)
		{
			pop_Keyboard.Visibility = Visibility.Hidden;
			pop_Keyboard_2.Visibility = Visibility.Hidden;
			pop_KB_2_1.Visibility = Visibility.Hidden;
			pop_KB_2_2.Visibility = Visibility.Hidden;
			pop_KB_2_3.Visibility = Visibility.Hidden;
			if (KB_perkey == 0)
			{
				DataCenter.nB_Test.Keyboard_Light(KB_init);
			}
			if (keyboardHook != null)
			{
				if (keyboardHook.IsStarted)
				{
					keyboardHook.Stop();
				}
				keyboardHook = null;
			}
			DataCenter.create_File.File_Create(task, "Cancelled", context, start, DateTime.Now);
			DataCenter.GTD.Working_End();
		}

		private void pop_KB_Next_Click(object sender, RoutedEventArgs e)
		{
			pop_Keyboard.Visibility = Visibility.Hidden;
			pop_Keyboard_2.Visibility = Visibility.Visible;
			pop_KB_2_1.Visibility = Visibility.Visible;
			try
			{
				if (DataCenter.PlatformInfo.UI_Platform == 1)
				{
					KB_Fn.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Keyboard_repeat_dark.mp4"), UriKind.RelativeOrAbsolute);
				}
				else
				{
					KB_Fn.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Keyboard_repeat.mp4"), UriKind.RelativeOrAbsolute);
				}
			}
			catch
			{
				KB_Fn.Source = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\HW Diagnosis\\MP4", "Hardware Diagnosis_Keyboard_repeat.mp4"), UriKind.RelativeOrAbsolute);
			}
			KB_Fn.Play();
		}

		private void pop_KB_Start_Click(object sender, RoutedEventArgs e)
		{
			if (keyboardHook == null)
			{
				keyboardHook = new KeyboardHook();
				keyboardHook.KeyDown += KeyboardHook_KeyDown;
				keyboardHook.KeyUp += KeyboardHook_KeyUp;
				keyboardHook.Start();
			}
			pop_KB_2_1.Visibility = Visibility.Hidden;
			pop_KB_2_2.Visibility = Visibility.Visible;
		}

		private void pop_KB_Good_Click(object sender, RoutedEventArgs e)
		{
			if (keyboardHook != null)
			{
				if (keyboardHook.IsStarted)
				{
					keyboardHook.Stop();
				}
				keyboardHook = null;
			}
			KB_Pass.Visibility = Visibility.Visible;
			KB_Fail.Visibility = Visibility.Hidden;
			pop_KB_2_2.Visibility = Visibility.Hidden;
			pop_KB_2_3.Visibility = Visibility.Visible;
			KB_Result_2 = 1;
			pop_Keyboard_Close.Visibility = Visibility.Hidden;
		}

		private void pop_KB_Fail_Click(object sender, RoutedEventArgs e)
		{
			if (keyboardHook != null)
			{
				if (keyboardHook.IsStarted)
				{
					keyboardHook.Stop();
				}
				keyboardHook = null;
			}
			KB_Pass.Visibility = Visibility.Hidden;
			KB_Fail.Visibility = Visibility.Visible;
			pop_KB_2_2.Visibility = Visibility.Hidden;
			pop_KB_2_3.Visibility = Visibility.Visible;
			KB_Result_2 = 2;
			pop_Keyboard_Close.Visibility = Visibility.Hidden;
		}

		private void pop_KB_Back_Click(object sender, RoutedEventArgs e)
		{
			pop_KB_2_3.Visibility = Visibility.Hidden;
			pop_Keyboard_2.Visibility = Visibility.Hidden;
			end_2 = DateTime.Now;
			context = "";
			if (KB_Result_2 == 1)
			{
				context = context + end_2.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")) + " KB Function check pass.\n";
			}
			else
			{
				context = context + end_2.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")) + " KB Function check fail.\n";
			}
			KB_Result_P.Visibility = Visibility.Hidden;
			KB_Result_F_1.Visibility = Visibility.Hidden;
			KB_Result_F_2.Visibility = Visibility.Hidden;
			KB_Result_F_All.Visibility = Visibility.Hidden;
			KB_Result1_P.Visibility = Visibility.Hidden;
			KB_Result1_F.Visibility = Visibility.Hidden;
			DataCenter.DS.Data_ActionData("Hardware Diagnosis_Keyboard_Click");
			if (KB_Result_1 == 1 && KB_Result_2 == 1)
			{
				result = "Pass";
				KB_Result_P.Visibility = Visibility.Visible;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Keyboard_Pass");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_LED_Pass");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Key_Pass");
			}
			else if (KB_Result_1 == 1 && KB_Result_2 == 2)
			{
				result = "Failed";
				KB_Result_F_2.Visibility = Visibility.Visible;
				Fail_info.Visibility = Visibility.Visible;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Keyboard_Fail");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_LED_Pass");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Key_Fail");
			}
			else if (KB_Result_1 == 2 && KB_Result_2 == 1)
			{
				result = "Failed";
				KB_Result_F_1.Visibility = Visibility.Visible;
				Fail_info.Visibility = Visibility.Visible;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Keyboard_Fail");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_LED_Fail");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Key_Pass");
			}
			else if (KB_Result_1 == 0 && KB_Result_2 == 1)
			{
				result = "Pass";
				KB_Result1_P.Visibility = Visibility.Visible;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Keyboard_Pass");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Key_Pass");
			}
			else if (KB_Result_1 == 0 && KB_Result_2 == 2)
			{
				result = "Failed";
				KB_Result1_F.Visibility = Visibility.Visible;
				Fail_info.Visibility = Visibility.Visible;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Keyboard_Fail");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Key_Fail");
			}
			else
			{
				result = "Failed";
				KB_Result_F_All.Visibility = Visibility.Visible;
				Fail_info.Visibility = Visibility.Visible;
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Keyboard_Fail");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_LED_Fail");
				DataCenter.DS.Data_ActionData("Hardware Diagnosis_Key_Fail");
			}
			end = DateTime.Now;
			DataCenter.create_File.File_Create(task, result, context, start, end);
			string text = DataCenter.check_File.Get_File_Name("Keyboard");
			Check_File("Keyboard", text);
			DataCenter.GTD.Working_End();
		}

		private void KB_Detail_Click(object sender, RoutedEventArgs e)
		{
			Pop_Detail("Keyboard");
		}

		private void Touchpad_Click(object sender, RoutedEventArgs e)
		{
			DataCenter.Working = true;
			UpdateSubPage(1);
		}

		private void UpdateStatus()
		{
			UpdateSubPage(0);
		}

		public void UpdateSubPage(int _iPageIndex)
		{
			if (iPageIndex != _iPageIndex)
			{
				iPageIndex = _iPageIndex;
				if (iPageIndex != 0)
				{
					StartContent();
				}
				else
				{
					StopContent();
				}
			}
			else if (iPageIndex == 1)
			{
				pop_Touchpad_Page.Visibility = Visibility.Visible;
			}
		}

		public void StartContent()
		{
			if (iPageIndex == 1)
			{
				pop_Touchpad_Page.Visibility = Visibility.Visible;
			}
		}

		public void StopContent()
		{
			cv_Touchpad_Page.Visibility = Visibility.Collapsed;
		}

		private void Touchpad_Detail_Click(object sender, RoutedEventArgs e)
		{
			Pop_Detail("Touchpad");
		}

		private void pop_Close_Click(object sender, RoutedEventArgs e)
		{
			pop.Visibility = Visibility.Hidden;
		}

		private async void pop_Export_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.Filter = "Text File | *.txt";
			saveFileDialog.FileName = "SaveAs_log_format";
			saveFileDialog.FilterIndex = 2;
			saveFileDialog.RestoreDirectory = true;
			L_pop_Msg.Visibility = Visibility.Visible;
			Msg_warn.Visibility = Visibility.Collapsed;
			Msg_btn.Visibility = Visibility.Collapsed;
			Msg_Border.Visibility = Visibility.Collapsed;
			ori_file = DataCenter.check_File.file_path;
			if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				save_file = saveFileDialog.FileName;
				try
				{
					await Task.Run(delegate
					{
						DataCenter.system_Info.File_Modify(ori_file, save_file);
					});
					L_pop_Msg_T.Text = base.FindResource("T_HWDiag_Msg_Export_P").ToString();
				}
				catch
				{
					L_pop_Msg_T.Text = base.FindResource("T_HWDiag_Msg_Export_F").ToString();
				}
				finally
				{
					Msg_warn.Visibility = Visibility.Visible;
					Msg_btn.Visibility = Visibility.Visible;
					Msg_Border.Visibility = Visibility.Visible;
					Msg_btn.Focus();
				}
			}
			else
			{
				L_pop_Msg.Visibility = Visibility.Collapsed;
			}
		}

		internal void Pop_Detail(string input)
		{
			pop_T5.Text = "";
			string text = DataCenter.check_File.Get_File_Name(input);
			pop_T1.Text = base.FindResource("T_HWDiag_Hardware_Diagnosis").ToString();
			pop_T2.Text = input;
			pop_T3.Text = text;
			List<string> list = DataCenter.check_File.Get_Context(input, text);
			pop_T4.Text = list[0];
			for (int i = 1; i < list.Count(); i++)
			{
				pop_T5.Text = pop_T5.Text + list[i] + "\n";
			}
			pop.Visibility = Visibility.Visible;
		}

		private void L_pop_Msg_Ok_Click(object sender, RoutedEventArgs e)
		{
			L_pop_Msg_T.Text = "";
			L_pop_Msg.Visibility = Visibility.Hidden;
		}

		private void Web_Click(object sender, RoutedEventArgs e)
		{
			ProcessStartInfo processStartInfo = new ProcessStartInfo("https://register.example/home/login?ref=service/ocss");
			Process.Start(processStartInfo);
		}

		private void FAQ_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ProcessStartInfo startInfo = new ProcessStartInfo((sender as Hyperlink).Tag.ToString());
				Process.Start(startInfo);
			}
			catch
			{
			}
		}

		private void LiveUpdate_Click(object sender, RoutedEventArgs e)
		{
			StartupApp();
		}

		private async void StartupApp()
		{
			Windows.System.Launcher.LaunchUriAsync(new Uri("pelravel-mc:update"));
		}

		private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			Application.Current.Windows.OfType<Window>().SingleOrDefault((Window x) => x.IsActive).DragMove();
		}

		private void HD_Loaded(object sender, RoutedEventArgs e)
		{
			resLanguageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_HW Diagnosis;Component/MultiLang/{0}.xaml", DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
			DataCenter.mMultiLangDictionary = resLanguageDictionary;
			DataCenter.DS = new Data_Send();
			DataCenter.DS.Data_ActionData("Hardware Diagnosis_MainPage_Click");
			DataCenter.call_API = new Call_API();
			DataCenter.create_File = new Create_file();
			DataCenter.check_File = new Check_File();
			DataCenter.nB_Test = new NB_Support();
			DataCenter.audio = new Audio();
			DataCenter.system_Info = new System_Info();
			DataCenter.GTD = new GoToDevice();
			DataCenter.nB_Test.Get_Model_ID();
			string text = DataCenter.check_File.Get_File_Name("HDMI");
			Check_File("HDMI", text);
			text = DataCenter.check_File.Get_File_Name("AutoScan");
			Check_File("AutoScan", text);
			text = DataCenter.check_File.Get_File_Name("Suspend");
			Check_File("Suspend", text);
			text = DataCenter.check_File.Get_File_Name("Keyboard");
			Check_File("Keyboard", text);
			text = DataCenter.check_File.Get_File_Name("Audio");
			Check_File("Audio", text);
			text = DataCenter.check_File.Get_File_Name("Touchpad");
			Check_File("Touchpad", text);
			if (AutoScan_Result.Visibility == Visibility.Visible)
			{
				Load_Deal_Result();
			}
		}

		private void HD_UnLoaded(object sender, RoutedEventArgs e)
		{
			AutoScan_Detail.Visibility = Visibility.Collapsed;
			Sleep_Detail.Visibility = Visibility.Collapsed;
			HDMI_Detail.Visibility = Visibility.Collapsed;
			KB_Detail.Visibility = Visibility.Collapsed;
			Audio_Detail.Visibility = Visibility.Collapsed;
			Touchpad_Detail.Visibility = Visibility.Collapsed;
			Audio_Prepare.Stop();
			Audio_Prepare.Close();
			Audio_MIC.Stop();
			Audio_MIC.Close();
			KB_Fn.Stop();
			KB_Fn.Close();
			try
			{
				Auto_Prepare.Stop();
				Auto_Prepare.Close();
				Audio_Speaker.Stop();
				Audio_Speaker.Close();
				HDMI_Prepare.Stop();
				HDMI_Prepare.Close();
			}
			catch
			{
			}
		}

		private void Element_MediaEnded(object sender, RoutedEventArgs e)
		{
			Audio_Prepare.Position = TimeSpan.Zero;
			Audio_Prepare.Play();
		}

		private void Element_MediaEnded_2(object sender, RoutedEventArgs e)
		{
			Audio_MIC.Position = TimeSpan.Zero;
			Audio_MIC.Play();
		}

		private void Element_MediaEnded_3(object sender, RoutedEventArgs e)
		{
			KB_Fn.Position = TimeSpan.Zero;
			KB_Fn.Play();
		}

		private void Element_MediaEnded_4(object sender, RoutedEventArgs e)
		{
			Auto_Prepare.Position = TimeSpan.Zero;
			Auto_Prepare.Play();
		}

		private void Element_MediaEnded_5(object sender, RoutedEventArgs e)
		{
			Audio_Speaker.Position = TimeSpan.Zero;
			Audio_Speaker.Play();
		}

		private void Element_MediaEnded_6(object sender, RoutedEventArgs e)
		{
			HDMI_Prepare.Position = TimeSpan.Zero;
			HDMI_Prepare.Play();
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				Uri resourceLocator = new Uri("/UC_HW Diagnosis;component/uc_hw_diagnosis.xaml", UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				((UC_HD_Diag)target).MouseLeftButtonDown += UserControl_MouseLeftButtonDown;
				((UC_HD_Diag)target).Loaded += HD_Loaded;
				((UC_HD_Diag)target).Unloaded += HD_UnLoaded;
				break;
			case 2:
				Grid_Main = (Grid)target;
				break;
			case 3:
				AutoScan_Btn = (Button)target;
				AutoScan_Btn.Click += AutoScan_Click;
				break;
			case 4:
				((Button)target).Click += Audio_Click;
				break;
			case 5:
				btn_Sleep = (Button)target;
				btn_Sleep.Click += Sleep_Click;
				break;
			case 6:
				HDMI_Btn = (Button)target;
				HDMI_Btn.Click += HDMI_Click;
				break;
			case 7:
				((Button)target).Click += Keyboard_Click;
				break;
			case 8:
				btn_Touchpad = (Button)target;
				btn_Touchpad.Click += Touchpad_Click;
				break;
			case 9:
				Fail_info = (Canvas)target;
				break;
			case 10:
				((Hyperlink)target).Click += LiveUpdate_Click;
				break;
			case 11:
				((Hyperlink)target).Click += FAQ_Click;
				break;
			case 12:
				((Hyperlink)target).Click += Web_Click;
				break;
			case 13:
				AutoScan_Detail = (Canvas)target;
				break;
			case 14:
				((Button)target).Click += AutoScan_Detail_Click;
				break;
			case 15:
				AutoScan_Detail_Date = (Button)target;
				AutoScan_Detail_Date.Click += AutoScan_Detail_Click;
				break;
			case 16:
				Audio_Detail = (Canvas)target;
				break;
			case 17:
				((Button)target).Click += Audio_Detail_Click;
				break;
			case 18:
				Audio_Detail_Date = (Button)target;
				Audio_Detail_Date.Click += Audio_Detail_Click;
				break;
			case 19:
				Sleep_Detail = (Canvas)target;
				break;
			case 20:
				((Button)target).Click += Sleep_Detail_Click;
				break;
			case 21:
				Sleep_Detail_Date = (Button)target;
				Sleep_Detail_Date.Click += Sleep_Detail_Click;
				break;
			case 22:
				HDMI_Detail = (Canvas)target;
				break;
			case 23:
				((Button)target).Click += HDMI_Detail_Click;
				break;
			case 24:
				HDMI_Detail_Date = (Button)target;
				HDMI_Detail_Date.Click += HDMI_Detail_Click;
				break;
			case 25:
				KB_Detail = (Canvas)target;
				break;
			case 26:
				((Button)target).Click += KB_Detail_Click;
				break;
			case 27:
				KB_Detail_Date = (Button)target;
				KB_Detail_Date.Click += KB_Detail_Click;
				break;
			case 28:
				Touchpad_Detail = (Canvas)target;
				break;
			case 29:
				((Button)target).Click += Touchpad_Detail_Click;
				break;
			case 30:
				Touchpad_Detail_Date = (Button)target;
				Touchpad_Detail_Date.Click += Touchpad_Detail_Click;
				break;
			case 31:
				AutoScan_Result = (Canvas)target;
				break;
			case 32:
				AutoScan_Result_Pass_0 = (StackPanel)target;
				break;
			case 33:
				AutoScan_Result_Pass = (TextBlock)target;
				break;
			case 34:
				AutoScan_Height = (WrapPanel)target;
				break;
			case 35:
				AutoScan_Result_Battery = (StackPanel)target;
				break;
			case 36:
				((Hyperlink)target).Click += Web_Click;
				break;
			case 37:
				AutoScan_Result_Device = (StackPanel)target;
				break;
			case 38:
				((Hyperlink)target).Click += LiveUpdate_Click;
				break;
			case 39:
				AutoScan_Result_Lan = (StackPanel)target;
				break;
			case 40:
				((Hyperlink)target).Click += LiveUpdate_Click;
				break;
			case 41:
				AutoScan_Result_WLAN = (StackPanel)target;
				break;
			case 42:
				((Hyperlink)target).Click += LiveUpdate_Click;
				break;
			case 43:
				AutoScan_Result_Fan = (StackPanel)target;
				break;
			case 44:
				Audio_Result_P = (Canvas)target;
				break;
			case 45:
				Audio_Result_F_All = (Canvas)target;
				break;
			case 46:
				((Hyperlink)target).Click += LiveUpdate_Click;
				break;
			case 47:
				((Hyperlink)target).Click += Web_Click;
				break;
			case 48:
				((Hyperlink)target).Click += LiveUpdate_Click;
				break;
			case 49:
				Audio_Result_F_1 = (Canvas)target;
				break;
			case 50:
				((Hyperlink)target).Click += LiveUpdate_Click;
				break;
			case 51:
				((Hyperlink)target).Click += Web_Click;
				break;
			case 52:
				Audio_Result_F_2 = (Canvas)target;
				break;
			case 53:
				((Hyperlink)target).Click += LiveUpdate_Click;
				break;
			case 54:
				Sleep_Result_P = (Canvas)target;
				break;
			case 55:
				Sleep_Result_F = (Canvas)target;
				break;
			case 56:
				((Hyperlink)target).Click += LiveUpdate_Click;
				break;
			case 57:
				((Hyperlink)target).Click += Web_Click;
				break;
			case 58:
				HDMI_Result_P = (Canvas)target;
				break;
			case 59:
				HDMI_Result_F = (Canvas)target;
				break;
			case 60:
				((Hyperlink)target).Click += LiveUpdate_Click;
				break;
			case 61:
				((Hyperlink)target).Click += Web_Click;
				break;
			case 62:
				KB_Result_P = (Canvas)target;
				break;
			case 63:
				KB_Result_F_All = (Canvas)target;
				break;
			case 64:
				((Hyperlink)target).Click += Web_Click;
				break;
			case 65:
				KB_Result_F_1 = (Canvas)target;
				break;
			case 66:
				KB_Result_F_2 = (Canvas)target;
				break;
			case 67:
				((Hyperlink)target).Click += Web_Click;
				break;
			case 68:
				KB_Result1_P = (Canvas)target;
				break;
			case 69:
				KB_Result1_F = (Canvas)target;
				break;
			case 70:
				((Hyperlink)target).Click += Web_Click;
				break;
			case 71:
				Touchpad_Result_P = (Canvas)target;
				break;
			case 72:
				Touchpad_Result_F = (Canvas)target;
				break;
			case 73:
				((Hyperlink)target).Click += LiveUpdate_Click;
				break;
			case 74:
				L_pop_AutoScan = (Canvas)target;
				break;
			case 75:
				Auto_Prepare = (MediaElement)target;
				Auto_Prepare.MediaEnded += Element_MediaEnded_4;
				break;
			case 76:
				((Button)target).Click += AutoScan_Cancel_Click;
				break;
			case 77:
				((Button)target).Click += AutoScan_Start_Click;
				break;
			case 78:
				L_pop_AutoScan_2 = (Canvas)target;
				break;
			case 79:
				Line_1 = (Border)target;
				break;
			case 80:
				L_pop_AutoScan_2_T = (TextBlock)target;
				break;
			case 81:
				L_pop_AutoScan_3 = (Canvas)target;
				break;
			case 82:
				_Image = (Image)target;
				break;
			case 83:
				((Button)target).Click += AutoScan_Ok_Click;
				break;
			case 84:
				pop_Audio_1 = (Canvas)target;
				break;
			case 85:
				pop_Audio_Close = (Button)target;
				pop_Audio_Close.Click += pop_Audio_Close_Click;
				break;
			case 86:
				pop_Audio_1_1 = (Canvas)target;
				break;
			case 87:
				Audio_Prepare = (MediaElement)target;
				Audio_Prepare.MediaEnded += Element_MediaEnded;
				break;
			case 88:
				pop_Audio_Ready = (Button)target;
				pop_Audio_Ready.Click += pop_Audio_Ready_Click;
				break;
			case 89:
				pop_Audio_2_1 = (Canvas)target;
				break;
			case 90:
				pop_Audio_Start = (Button)target;
				pop_Audio_Start.Click += pop_Audio_Start_Click;
				break;
			case 91:
				pop_Audio_2_2 = (Canvas)target;
				break;
			case 92:
				Audio_MIC = (MediaElement)target;
				Audio_MIC.MediaEnded += Element_MediaEnded_2;
				break;
			case 93:
				pop_Audio_2_bar = (ProgressBar)target;
				break;
			case 94:
				Audio_MIC_Time = (Run)target;
				break;
			case 95:
				pop_Audio_2_3 = (Canvas)target;
				break;
			case 96:
				MIC_Pass = (Canvas)target;
				break;
			case 97:
				pop_Audio_Pass_Next = (Button)target;
				pop_Audio_Pass_Next.Click += pop_Audio_Pass_Next_Click;
				break;
			case 98:
				MIC_Fail = (Canvas)target;
				break;
			case 99:
				pop_Audio_Fail_Next = (Button)target;
				pop_Audio_Fail_Next.Click += pop_Audio_Fail_Next_Click;
				break;
			case 100:
				pop_Audio_3_1 = (Canvas)target;
				break;
			case 101:
				Audio_Speaker = (MediaElement)target;
				Audio_Speaker.MediaEnded += Element_MediaEnded_5;
				break;
			case 102:
				pop_Audio_Play_1 = (Button)target;
				pop_Audio_Play_1.Click += pop_Audio_Play_1_Click;
				break;
			case 103:
				pop_Audio_Confirm_1 = (Button)target;
				pop_Audio_Confirm_1.Click += pop_Audio_Confirm_1_Click;
				break;
			case 104:
				pop_Audio_No_Select = (Button)target;
				break;
			case 105:
				RB_1 = (RadioButton)target;
				RB_1.Checked += Speaker_1;
				break;
			case 106:
				RB_2 = (RadioButton)target;
				RB_2.Checked += Speaker_1;
				break;
			case 107:
				RB_3 = (RadioButton)target;
				RB_3.Checked += Speaker_1;
				break;
			case 108:
				RB_4 = (RadioButton)target;
				RB_4.Checked += Speaker_1;
				break;
			case 109:
				pop_Audio_3_2 = (Canvas)target;
				break;
			case 110:
				Speaker_Pass = (Canvas)target;
				break;
			case 111:
				Speaker_Fail = (Canvas)target;
				break;
			case 112:
				((Button)target).Click += pop_Audio_Back_Click;
				break;
			case 113:
				((Button)target).Click += pop_Audio_Back_Click;
				break;
			case 114:
				L_pop_Sleep = (Canvas)target;
				break;
			case 115:
				((Button)target).Click += Sleep_Cancel_Click;
				break;
			case 116:
				((Button)target).Click += Sleep_Start_Click;
				break;
			case 117:
				L_pop_Sleep_2 = (Canvas)target;
				break;
			case 118:
				Line_2 = (Border)target;
				break;
			case 119:
				L_pop_Sleep_2_T = (TextBlock)target;
				break;
			case 120:
				L_pop_Sleep_3 = (Canvas)target;
				break;
			case 121:
				((Button)target).Click += Sleep_Ok_Click;
				break;
			case 122:
				L_pop_HDMI = (Canvas)target;
				break;
			case 123:
				HDMI_Prepare = (MediaElement)target;
				HDMI_Prepare.MediaEnded += Element_MediaEnded_6;
				break;
			case 124:
				((Button)target).Click += HDMI_Cancel_Click;
				break;
			case 125:
				((Button)target).Click += HDMI_Start_Click;
				break;
			case 126:
				L_pop_HDMI_P = (Canvas)target;
				break;
			case 127:
				((Button)target).Click += HDMI_No_Click;
				break;
			case 128:
				((Button)target).Click += HDMI_Yes_Click;
				break;
			case 129:
				L_pop_HDMI_P2 = (Canvas)target;
				break;
			case 130:
				((Button)target).Click += HDMI_Got_Click;
				break;
			case 131:
				L_pop_HDMI_F = (Canvas)target;
				break;
			case 132:
				((Button)target).Click += HDMI_Ok_Click;
				break;
			case 133:
				pop_Keyboard = (Canvas)target;
				break;
			case 134:
				((Button)target).Click += pop_Keyboard_Close_Click;
				break;
			case 135:
				pop_KB_T3 = (TextBlock)target;
				break;
			case 136:
				pop_KB_Dark_btn = (Button)target;
				pop_KB_Dark_btn.Click += pop_KB_Dark_Click;
				break;
			case 137:
				pop_KB_Light_btn = (Button)target;
				pop_KB_Light_btn.Click += pop_KB_Light_Click;
				break;
			case 138:
				pop_KB_Dark = (Button)target;
				break;
			case 139:
				pop_KB_Light = (Button)target;
				break;
			case 140:
				pop_KB_Dark_N = (Button)target;
				break;
			case 141:
				pop_KB_Light_N = (Button)target;
				break;
			case 142:
				pop_KB_Confirm_Dark = (Button)target;
				pop_KB_Confirm_Dark.Click += pop_KB_Confirm_Dark_Click;
				break;
			case 143:
				pop_KB_Confirm_Light = (Button)target;
				pop_KB_Confirm_Light.Click += pop_KB_Confirm_Light_Click;
				break;
			case 144:
				pop_KB_T_P = (TextBlock)target;
				break;
			case 145:
				pop_KB_T_F = (TextBlock)target;
				break;
			case 146:
				pop_KB_T5 = (TextBlock)target;
				break;
			case 147:
				pop_KB_Next = (Button)target;
				pop_KB_Next.Click += pop_KB_Next_Click;
				break;
			case 148:
				pop_Keyboard_2 = (Canvas)target;
				break;
			case 149:
				pop_Keyboard_Close = (Button)target;
				pop_Keyboard_Close.Click += pop_Keyboard_Close_Click;
				break;
			case 150:
				KB_isperkey = (Canvas)target;
				break;
			case 151:
				pop_KB_2_1 = (Canvas)target;
				break;
			case 152:
				KB_Fn = (MediaElement)target;
				KB_Fn.MediaEnded += Element_MediaEnded_3;
				break;
			case 153:
				pop_KB_Start = (Button)target;
				pop_KB_Start.Click += pop_KB_Start_Click;
				break;
			case 154:
				pop_KB_2_2 = (Canvas)target;
				break;
			case 155:
				KB_Press = (Image)target;
				break;
			case 156:
				KB_Release = (Image)target;
				break;
			case 157:
				pop_KB_Good = (Button)target;
				pop_KB_Good.Click += pop_KB_Good_Click;
				break;
			case 158:
				pop_KB_Fail = (Button)target;
				pop_KB_Fail.Click += pop_KB_Fail_Click;
				break;
			case 159:
				lb_Keyboard_Press = (ListBox)target;
				break;
			case 160:
				pop_KB_2_3 = (Canvas)target;
				break;
			case 161:
				KB_Pass = (Canvas)target;
				break;
			case 162:
				KB_Fail = (Canvas)target;
				break;
			case 163:
				pop_KB_Back = (Button)target;
				pop_KB_Back.Click += pop_KB_Back_Click;
				break;
			case 164:
				((Button)target).Click += pop_KB_Back_Click;
				break;
			case 165:
				pop_Touchpad_Page = (Canvas)target;
				break;
			case 166:
				cv_Touchpad_Page = (Canvas)target;
				break;
			case 167:
				pop = (Canvas)target;
				break;
			case 168:
				((Button)target).Click += pop_Close_Click;
				break;
			case 169:
				pop_T1 = (TextBlock)target;
				break;
			case 170:
				pop_T2 = (TextBlock)target;
				break;
			case 171:
				pop_T3 = (TextBlock)target;
				break;
			case 172:
				pop_T4 = (TextBlock)target;
				break;
			case 173:
				pop_T5 = (TextBlock)target;
				break;
			case 174:
				((Button)target).Click += pop_Export_Click;
				break;
			case 175:
				L_pop_Msg = (Canvas)target;
				break;
			case 176:
				Msg_Border = (Border)target;
				break;
			case 177:
				Msg_warn = (Image)target;
				break;
			case 178:
				L_pop_Msg_T = (TextBlock)target;
				break;
			case 179:
				Msg_btn = (Button)target;
				Msg_btn.Click += L_pop_Msg_Ok_Click;
				break;
			default:
				_contentLoaded = true;
				break;
			}
		}
	}
}
