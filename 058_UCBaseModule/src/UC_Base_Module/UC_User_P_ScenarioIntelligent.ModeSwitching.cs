/*
 * Drives the scenario-mode part of a WPF user control: mode buttons, per-scenario keyboard, PB and
 * fan settings, and the popup option panels. Reads go through C_Registry with paths relative to
 * the product key, while writes go to HKEY_LOCAL_MACHINE through NativeNamedPipeClient, each
 * preceded by ConnectNamedPipeServer. Scenario_Info is the shared state: mode handlers set its
 * index through ScenarioIndex, the getters and the Brightness loop fill its KB and PB from the
 * matching n_Scenario subkey, and the Save methods send it as JSON to the component service
 * through C_Client.SendData. Each mode handler cancels the other modes' background workers before
 * starting its own, and UI changes from other threads are marshalled through
 * Dispatcher.BeginInvoke.
 */
using CS_CommonAPI;
using static CS_CommonAPI.EX_JSON;
using Microsoft.Win32;
using NamedPipeClientLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using static CS_CommonAPI.C_Registry;
using static DataCenter;
using Drawing = System.Drawing;
using Forms = System.Windows.Forms;

namespace UC_Base_Module
{
	public partial class UC_User_P_ScenarioIntelligent : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
	{
		/// <summary>
		/// Handles a WMI event by re-reading WhisperModeEnable and showing or hiding the
		/// whisper-mode panel to match.
		/// </summary>
		private void WatcherWhisperMode_EventArrived(object sender, EventArrivedEventArgs e)
		{
			// The registry read happens on the event's thread, and only the finished string is
			// captured for the UI lambda.
			string WhisperModeEnable = Registry.GetValue(str_OnePELRAVEL_GeneralSetting_registry, "WhisperModeEnable", "0").ToString();
			// Marshalled to the UI thread because WMI events arrive off the dispatcher thread. "0"
			// hides the panel and any other value shows it.
			Dispatcher.BeginInvoke(new Action(() => {
				if (WhisperModeEnable == "0") {
					// UI_Platform 8 uses the uxWhisperModeSP2 panel; every other platform uses
					// uxWhisperModeSP1, so only one of the two is touched per event.
					if (DataCenter.PlatformInfo.UI_Platform == 8U) {
						uxWhisperModeSP2.Visibility = Visibility.Hidden;
						return;
					}
					uxWhisperModeSP1.Visibility = Visibility.Hidden;
					return;
				} else {
					if (DataCenter.PlatformInfo.UI_Platform == 8U) {
						uxWhisperModeSP2.Visibility = Visibility.Visible;
						return;
					}
					uxWhisperModeSP1.Visibility = Visibility.Visible;
					return;
				}
			}), new object[0]);
		}
		/// <summary>
		/// Flags a keyboard-slider change as user-made only when it differs from the value stored
		/// for the current scenario.
		/// </summary>
		private void uxSliderKeyboard_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Scenario switches move the slider programmatically, and returning here keeps those
			// moves from being treated as user input.
			if (isScenarioChange) {
				return;
			}
			// When the Brightness loop pushes the stored value into the slider, the two sides
			// match (stored 2, slider 2) and nothing is flagged. A user drag to 3 differs, sets
			// userChangeKB and restarts KB_Timer.
			if (getKB_Value() != (int)uxSliderKeyboard.Value) {
				userChangeKB = true;
				KB_Timer.Stop();
				KB_Timer.Start();
			}
		}
		/// <summary>
		/// Bindable wrappers: each setter stores the backing field and raises PropertyChanged with
		/// the property's own name so bound controls refresh, even if the value is unchanged.
		/// </summary>
		public int Performance {
			get {
				return this._performance;
			}
			set {
				this._performance = value;
				this.OnPropertyChanged("Performance");
			}
		}
		public int KB {
			get {
				return this._KB;
			}
			set {
				this._KB = value;
				this.OnPropertyChanged("KB");
			}
		}

		public int PB {
			get {
				return this._PB;
			}
			set {
				this._PB = value;
				this.OnPropertyChanged("PB");
			}
		}

		public int Fan {
			get {
				return this._fan;
			}
			set {
				this._fan = value;
				this.OnPropertyChanged("Fan");
			}
		}

		/// <summary>
		/// Persists a fan choice: it bumps the "4a" usage counter, writes the selected index, and
		/// then resends the scenario data.
		/// </summary>
		private void UxFan_SelectionChanged1(object sender, SelectionChangedEventArgs e)
		{
			NativeNamedPipeClient.ConnectNamedPipeServer();
			// SelectedIndex is -1 when the selection is cleared. In that case nothing is written
			// to the registry, but SaveScenario_InfoFile still runs.
			if (uxFan.SelectedIndex != -1) {
				setRecord("4a");
				// The fan value always goes to the 1_Scenario subkey, whatever the current
				// Scenario_Info.Index is.
				string _tpath = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\1_Scenario";
				NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, _tpath, "Fan", uxFan.SelectedIndex.ToString());
			}
			SaveScenario_InfoFile();
		}

		/// <summary>
		/// Increments a per-key usage counter under Record. A stored value of 5 becomes 6, and a
		/// stored -1 restarts the count at 1.
		/// </summary>
		private static void setRecord(string key)
		{
			NativeNamedPipeClient.ConnectNamedPipeServer();
			string path1 = "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\Record";
			// The read uses the C_Registry relative path, while the write uses the full
			// WOW6432Node path through the pipe client. Both refer to the same Record subkey.
			int I4_CheckReg = C_Registry.GetKeyIntValue(@"Component\Base Module\Record", key);
			int I4_WriteReg;
			if (I4_CheckReg.ToString() == "-1") {
				I4_WriteReg = 1;
				NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, path1, key, I4_WriteReg.ToString());
			} else {
				I4_WriteReg = Convert.ToInt32(I4_CheckReg) + 1;
				NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, path1, key, I4_WriteReg.ToString());
			}
		}

		/// <summary>
		/// Asks the general-settings service for a named status and returns it as a positive int,
		/// or 0 otherwise.
		/// </summary>
		private int GetCurrentStatus(string name)
		{
			// The request is "Get;" plus the name. The reply must echo it back with a value, for
			// example "Get;Fan;3", which returns 3.
			byte[] dataBytes = Encoding.UTF8.GetBytes(string.Join(";", new string[]
			{
				"Get",
				name
			}));
			byte[] recvData = null;
			recvData = C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(dataBytes));
			if (recvData.Length != 0) {
				string[] recvStrArr = System.Text.Encoding.UTF8.GetString(recvData).Split(new char[]
				{
					';'
				});
				int value;
				// The reply is accepted only if it has at least three fields, echoes "Get" and the
				// same name, and has a third field that parses to a value above zero.
				// "Get;Fan;-2", "Get;Fan;x" or an empty reply all fall through to 0.
				if (recvStrArr != null && recvStrArr.Length > 2 && recvStrArr[0].Equals("Get") && recvStrArr[1].Equals(name) && int.TryParse(recvStrArr[2], out value) && value > 0) {
					return value;
				}
			}
			return 0;
		}

		/// <summary>
		/// Polling loop that runs while isVisual is true. Every 1.5 s it reloads KB and PB for the
		/// current scenario from the registry and pushes KB into the keyboard slider, unless the
		/// user is mid-change.
		/// </summary>
		private void Brightness()
		{
			while (isVisual) {
				// While userChangeKB is set, the loop leaves the slider alone so a pending user
				// value is not overwritten by the stored one.
				if (userChangeKB == false) {
					// Indices 0 to 5 map to the n_Scenario subkeys. Any other index leaves
					// Scenario_Info's KB and PB as they were.
					switch (Scenario_Info.Index) {
						case 0:
							this.Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "KB");
							this.Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB");
							break;
						case 1:
							this.Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "KB");
							this.Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB");
							break;
						case 2:
							this.Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "KB");
							this.Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB");
							break;
						case 3:
							this.Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "KB");
							this.Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB");
							break;
						case 4:
							this.Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "KB");
							this.Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB");
							break;
						case 5:
							this.Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "KB");
							this.Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB");
							break;
					}
					// The slider belongs to the UI thread, so the assignment is queued through the
					// dispatcher rather than done on the loop's thread.
					Dispatcher.BeginInvoke(new Action(() => {
						this.uxSliderKeyboard.Value = (double)this.Scenario_Info.KB;
					}), new object[] { });
					// Checked again because the flag can be set between the top of the loop and
					// here. If the user has started changing the value, no CMD_GetKB is sent on
					// this pass.
					if (!userChangeKB) {
						C_Client.SendData(DataCenter.ComponentID, this.CMD_GetKB);
					}
				}
				// An interrupt or abort during the sleep is caught, so the loop goes straight on
				// to re-check isVisual.
				try {
					System.Threading.Thread.Sleep(1500);
				} catch (System.Threading.ThreadInterruptedException) {
				} catch (System.Threading.ThreadAbortException) {
				} finally {
					Console.WriteLine("Thread '{0}' executing finally block.", Thread.CurrentThread.Name);
				}
			}
		}
		/// <summary>
		/// Returns the stored PB for scenario index 0 to 5, and 0 for any other index. It reads the
		/// registry fresh on each call.
		/// </summary>
		private int getPB_Value()
		{
			switch (Scenario_Info.Index) {
				case 0:
					return C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB");
				case 1:
					return C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB");
				case 2:
					return C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB");
				case 3:
					return C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB");
				case 4:
					return C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB");
				case 5:
					return C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB");
				default:
					return 0;
			}
		}

		/// <summary>
		/// Same mapping as getPB_Value but for KB. uxSliderKeyboard_ValueChanged uses it to compare
		/// against the slider.
		/// </summary>
		private int getKB_Value()
		{
			switch (Scenario_Info.Index) {
				case 0:
					return C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "KB");
				case 1:
					return C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "KB");
				case 2:
					return C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "KB");
				case 3:
					return C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "KB");
				case 4:
					return C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "KB");
				case 5:
					return C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "KB");
				default:
					return 0;
			}
		}

		public void CloseACA()
		{
		}
		/// <summary>
		/// Loads KB and PB for the current scenario into Scenario_Info, the same reads the
		/// Brightness loop performs on each pass.
		/// </summary>
		private void getDetail()
		{
			switch (Scenario_Info.Index) {
				case 0:
					this.Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "KB");
					this.Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB");
					break;
				case 1:
					this.Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "KB");
					this.Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB");
					break;
				case 2:
					this.Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "KB");
					this.Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB");
					break;
				case 3:
					this.Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "KB");
					this.Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB");
					break;
				case 4:
					this.Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "KB");
					this.Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB");
					break;
				case 5:
					this.Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "KB");
					this.Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB");
					break;
				default:
					return;
			}
		}

		/// <summary>
		/// Opens the option panel for the current scenario inside uxSmartAuto_Grid and shows the
		/// main UI's popup mask. Each panel is built once and reused afterwards.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// With isSpciaManaul set, scenario 3 gets the separate PRC panel and every other index
			// gets the standard panel.
			if (isSpciaManaul) {
				if (Scenario_Info.Index != 3) {
					if (this.setting == null) {
						// On first creation, the GPU argument is passed as Visibility.Hidden only
						// when uxIntergrated is visible and checked. A null IsChecked counts as
						// unchecked.
						if (this.uxIntergrated.Visibility == Visibility.Collapsed) {
							this.setting = new OC_OptionIntelligent_Window(this.IsCPU_SupportOC,this.IsGPU_SupportOC, this.Scenario_Info.Index, this.supportManual);
						} else {
							bool? isChecked = this.uxIntergrated.IsChecked;
							bool flag2 = true;
							if ((isChecked.GetValueOrDefault() == flag2) & (isChecked != null)) {
								this.setting = new OC_OptionIntelligent_Window(this.IsCPU_SupportOC, Visibility.Hidden, this.Scenario_Info.Index, this.supportManual);
							} else {
								this.setting = new OC_OptionIntelligent_Window(this.IsCPU_SupportOC, this.IsGPU_SupportOC, this.Scenario_Info.Index, this.supportManual);
							}
						}
						// A new panel only needs recolouring in light mode. On reuse,
						// ChengeUI_Color is called with the current IsDark in both directions,
						// because the theme may have changed since.
						if (!DataCenter.IsDark) {
							this.setting.ChengeUI_Color(false);
						}
						this.uxSmartAuto_Grid.Children.Add(this.setting);
						Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
						return;
					}
					// On reuse, the grid is cleared and the panel re-added, so exactly one panel
					// is shown, and its mode, OC status and TDP support are refreshed for the
					// current index.
					this.uxSmartAuto_Grid.Children.Clear();
					this.uxSmartAuto_Grid.Children.Add(this.setting);
					this.setting.ScenarioMode = Scenario_Info.Index;
					this.setting.checkOC_Satatus();
					this.setting.SupportTDP(this.supportManual);
					this.setting.ChengeUI_Color(DataCenter.IsDark);
					this.setting.Visibility = Visibility.Visible;
					Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);


					return;
				} else {

					if (this.settingPRC == null) {
						this.settingPRC = new OC_OptionIntelligentPRC_Window(this.IsCPU_SupportOC, this.IsGPU_SupportOC, this.Scenario_Info.Index, isSpciaManaul);
						if (!DataCenter.IsDark) {
							this.settingPRC.ChengeUI_Color(false);
						}
						this.uxSmartAuto_Grid.Children.Add(this.settingPRC);
						Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);


						return;
					}
					this.uxSmartAuto_Grid.Children.Clear();
					this.uxSmartAuto_Grid.Children.Add(this.settingPRC);
					this.settingPRC.ScenarioMode = Scenario_Info.Index;
					this.settingPRC.checkOC_Satatus();
					this.settingPRC.SupportTDP(supportManual);
					this.settingPRC.Visibility = Visibility.Visible;
					this.settingPRC.ChengeUI_Color(DataCenter.IsDark);
					Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);


				}




			} else {
				// Without isSpciaManaul, only the standard panel is used. Its creation path
				// matches the one above.
				if (this.setting == null) {
					if (this.uxIntergrated.Visibility == Visibility.Collapsed) {
						this.setting = new OC_OptionIntelligent_Window(this.IsCPU_SupportOC,this.IsGPU_SupportOC, this.Scenario_Info.Index, this.supportManual);
					} else {
						bool? isChecked = this.uxIntergrated.IsChecked;
						bool flag2 = true;
						if ((isChecked.GetValueOrDefault() == flag2) & (isChecked != null)) {
							this.setting = new OC_OptionIntelligent_Window(this.IsCPU_SupportOC, Visibility.Hidden, this.Scenario_Info.Index, this.supportManual);
						} else {
							this.setting = new OC_OptionIntelligent_Window(this.IsCPU_SupportOC, this.IsGPU_SupportOC, this.Scenario_Info.Index, this.supportManual);
						}
					}
					if (!DataCenter.IsDark) {
						this.setting.ChengeUI_Color(false);
					}
					this.uxSmartAuto_Grid.Children.Add(this.setting);
					Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
					return;
				}
				// This reuse path refreshes and re-shows the existing panel without clearing or
				// re-adding the grid's children.
				this.setting.ScenarioMode = Scenario_Info.Index;
				this.setting.checkOC_Satatus();
				this.setting.SupportTDP(this.supportManual);
				this.setting.Visibility = Visibility.Visible;
				this.setting.ChengeUI_Color(DataCenter.IsDark);
				Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);

			}
		}

		/// <summary>
		/// Re-checks fans in the open option panel after a cooler-boost event, unless the
		/// Intelligent setting is 1 or 2.
		/// </summary>
		public void WMI_CoolerBoost()
		{
			int I4_Intelligent_check = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent");
			switch (I4_Intelligent_check) {
				case 1:
					return;
				case 2:
					return;
			}
			// Runs on the UI thread and acts only when scenario index 1 is active and the standard
			// panel exists.
			Dispatcher.BeginInvoke(new Action(() => {
				if (Scenario_Info.Index == 1 && this.setting != null) {
					// The condition never becomes true, so this waits the full 600 ms before
					// checkFan reads the fan state.
					SpinWait.SpinUntil(() => false, 600);
					this.setting.checkFan();
				}
			}), new object[] { });
		}
		private bool isAI_Mode()
		{
			bool isAI = false;
			return isAI;
		}

		/// <summary>
		/// Switches to mode index 1. A null sender marks a programmatic call: it skips the
		/// hybrid-battery prompt and does not start Performance_bw.
		/// </summary>
		public void Performance_Mode_Copy_Click(object sender, RoutedEventArgs e)
		{
			if (sender != null) {
				// When the special hybrid-battery mode is on and the previous mode is not high
				// performance, a confirmation grid is shown instead and nothing else changes.
				if (isBatteryHybridMode_Special == true && OldScenarioMode != UserScenarioModeEnum.HightPerformance) {
					uxBatteryHybridGrid.Visibility = Visibility.Visible;
					Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
					return;
				}
			}

			uxIntelligentGrid.Visibility = Visibility.Hidden;
			UxManualImg.Visibility = Visibility.Visible;
			// Leaves intelligent mode: it writes Intelligent 0 and ACA_CH 4 under User Scenario,
			// and sets the AI engine's Engine to 0 when AI is supported and its Performance flag
			// is 1.
			NativeNamedPipeClient.ConnectNamedPipeServer();
			NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
			NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_CH", "4");
			if (supportAi) {
				if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Performance")) {
					NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", "0");
				}
			}
			Detected = false;
			ScenarioIndex(1);
			OldScenarioMode = UserScenarioModeEnum.HightPerformance;
			// The other modes' workers are cancelled so only this mode's worker can keep running.
			Battery_bw.CancelAsync();
			Balanced_bw.CancelAsync();
			Silent_bw.CancelAsync();
			aca_bw.CancelAsync();
			smart_bw.CancelAsync();
			IsPerformance = false;
			IsBattery = false;
			// A click while this mode's worker is still busy cancels it and returns, so the worker
			// is not restarted on that click.
			if (Performance_bw.IsBusy) {
				Performance_bw.CancelAsync();
				return;
			}
			if (sender != null) {
				Performance_bw.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Same sequence as the performance handler, for mode index 2 and Balanced_bw. The prompt
		/// branch depends on isAI_Mode instead of the hybrid-battery check.
		/// </summary>
		public void Balanced_Mode_Copy_Click(object sender, RoutedEventArgs e)
		{
			if (sender != null) {
				if (isAI_Mode()) {
					Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
					uxAI_Grid.Visibility = Visibility.Visible;
					OldScenarioMode = UserScenarioModeEnum.Balanced;
					return;
				}
			}
			uxIntelligentGrid.Visibility = Visibility.Hidden;
			UxManualImg.Visibility = Visibility.Visible;
			NativeNamedPipeClient.ConnectNamedPipeServer();
			NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
			NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_CH", "4");
			if (supportAi) {
				if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Performance")) {
					NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", "0");
				}
			}
			Detected = false;
			ScenarioIndex(2);
			OldScenarioMode = UserScenarioModeEnum.Balanced;
			Battery_bw.CancelAsync();
			Performance_bw.CancelAsync();
			Silent_bw.CancelAsync();
			aca_bw.CancelAsync();
			smart_bw.CancelAsync();
			IsPerformance = false;
			IsBattery = false;
			if (Balanced_bw.IsBusy) {
				Balanced_bw.CancelAsync();
				return;
			}
			if (sender != null) {
				Balanced_bw.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Same sequence for mode index 3 and Silent_bw. Here OldScenarioMode is set before
		/// ScenarioIndex is called.
		/// </summary>
		public void Silent_Mode_Copy_Click(object sender, RoutedEventArgs e)
		{
			if (sender != null) {
				if (isAI_Mode()) {
					Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
					uxAI_Grid.Visibility = Visibility.Visible;
					OldScenarioMode = UserScenarioModeEnum.Silent;
					return;
				}
			}
			this.Detected = false;
			uxIntelligentGrid.Visibility = Visibility.Hidden;
			UxManualImg.Visibility = Visibility.Visible;
			NativeNamedPipeClient.ConnectNamedPipeServer();
			NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
			NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_CH", "4");
			if (supportAi) {
				if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Performance")) {
					NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", "0");
				}
			}
			OldScenarioMode = UserScenarioModeEnum.Silent;
			ScenarioIndex(3);
			Battery_bw.CancelAsync();
			Performance_bw.CancelAsync();
			Balanced_bw.CancelAsync();
			aca_bw.CancelAsync();
			smart_bw.CancelAsync();
			IsPerformance = false;
			IsBattery = false;
			if (Silent_bw.IsBusy) {
				Silent_bw.CancelAsync();
				return;
			}
			if (sender != null) {
				Silent_bw.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Same sequence for mode index 4 and Battery_bw.
		/// </summary>
		public void Battery_Mode_Click(object sender, RoutedEventArgs e)
		{
			if (sender != null) {
				if (isAI_Mode()) {
					Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);
					uxAI_Grid.Visibility = Visibility.Visible;
					OldScenarioMode = UserScenarioModeEnum.SuperBattery;
					return;
				}
			}
			this.Detected = false;
			uxIntelligentGrid.Visibility = Visibility.Hidden;
			UxManualImg.Visibility = Visibility.Visible;
			NativeNamedPipeClient.ConnectNamedPipeServer();
			NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
			NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_CH", "4");
			if (supportAi) {
				if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Performance")) {
					NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", "0");
				}
			}
			ScenarioIndex(4);
			OldScenarioMode = UserScenarioModeEnum.SuperBattery;
			Silent_bw.CancelAsync();
			Performance_bw.CancelAsync();
			Balanced_bw.CancelAsync();
			aca_bw.CancelAsync();
			smart_bw.CancelAsync();
			IsPerformance = false;
			IsBattery = false;
			if (Battery_bw.IsBusy) {
				Battery_bw.CancelAsync();
				return;
			}
			if (sender != null) {
				Battery_bw.RunWorkerAsync();
			}
		}
		/// <summary>
		/// Sends Scenario_Info as JSON under the CMD_SetScenarioMode command. The three Save
		/// methods differ only in which command buffer they use.
		/// </summary>
		private void SaveScenario_IndexMode()
		{
			byte[] dataBytes = System.Text.Encoding.ASCII.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<Scenario_Index>(this.Scenario_Info));
			// Array.Resize keeps the buffer's first two bytes, which hold the command, and the
			// JSON is copied in from offset 2. A 40-byte JSON gives a 42-byte message.
			Array.Resize(ref this.CMD_SetScenarioMode, 2 + dataBytes.Length);
			Array.Copy(dataBytes, 0, this.CMD_SetScenarioMode, 2, dataBytes.Length);
			C_Client.SendData(DataCenter.ComponentID, this.CMD_SetScenarioMode);
		}
		/// <summary>
		/// Same layout as SaveScenario_IndexMode but uses the CMD_SetScenarioData command. The fan
		/// handler calls it after each selection.
		/// </summary>
		private void SaveScenario_InfoFile()
		{
			byte[] dataBytes = System.Text.Encoding.ASCII.GetBytes(JSONSerializer<Scenario_Index>(this.Scenario_Info));
			Array.Resize(ref this.CMD_SetScenarioData, 2 + dataBytes.Length);
			Array.Copy(dataBytes, 0, this.CMD_SetScenarioData, 2, dataBytes.Length);
			C_Client.SendData(DataCenter.ComponentID, this.CMD_SetScenarioData);
		}
		/// <summary>
		/// Same layout again, using the CMD_SetOSD_Reg command buffer.
		/// </summary>
		public void SaveOSD_Mode()
		{
			byte[] dataBytes = System.Text.Encoding.ASCII.GetBytes(JSONSerializer<Scenario_Index>(this.Scenario_Info));
			Array.Resize(ref this.CMD_SetOSD_Reg, 2 + dataBytes.Length);
			Array.Copy(dataBytes, 0, this.CMD_SetOSD_Reg, 2, dataBytes.Length);
			C_Client.SendData(DataCenter.ComponentID, this.CMD_SetOSD_Reg);
		}
		/// <summary>
		/// The slider still coerces Value into its Minimum to Maximum range, so stepping past
		/// either end stops at the limit.
		/// </summary>
		private void UxRightBtn_Click(object sender, RoutedEventArgs e)
		{
			if (uxSlider.Value >= uxSlider.MaxWidth) {
				return;
			}
			uxSlider.Value += 1.0;
		}

		private void UxLeftBtn_Click(object sender, RoutedEventArgs e)
		{
			if (uxSlider.Value >= uxSlider.MaxWidth) {
				return;
			}
			uxSlider.Value -= 1.0;
		}

		private void UxRightBtnKB_Click(object sender, RoutedEventArgs e)
		{


			if (uxSliderKeyboard.Value >= uxSliderKeyboard.MaxWidth) {
				return;
			}
			uxSliderKeyboard.Value += 1.0;
		}

		private void UxLeftBtnKB_Click(object sender, RoutedEventArgs e)
		{
			if (uxSliderKeyboard.Value >= uxSliderKeyboard.MaxWidth) {
				return;
			}
			uxSliderKeyboard.Value -= 1.0;
		}
		/// <summary>
		/// Asks the general-settings service whether a named feature is supported. The answer is
		/// true unless the service explicitly says otherwise.
		/// </summary>
		private bool GetSupportedFlag(string name)
		{
			byte[] dataBytes = Encoding.UTF8.GetBytes(string.Join(";", new string[]
			{
			   "IsSupport" ,
			   name
			}));
			// An empty reply, a malformed reply or a reply for another name all leave the default
			// true.
			bool supportFlag = true;
			byte[] recvData = null;
			recvData = C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(dataBytes));
			if (recvData.Length != 0) {
				string[] recvStrArr = Encoding.UTF8.GetString(recvData).Split(new char[]
				{
							';'
				});
				// Only an exact "IsSupport;name;NotSupported" reply turns the flag off.
				if (recvStrArr != null && recvStrArr.Length > 2 && recvStrArr[0].Equals("IsSupport") && recvStrArr[1].Equals(name) && recvStrArr[2].Equals("NotSupported")) {
					supportFlag = false;
				}
			}
			return supportFlag;
		}
		/// <summary>
		/// Restores default slider values for the current scenario and copies them into
		/// Scenario_Info. It sends nothing to the service.
		/// </summary>
		private void ReSetBtn_Click(object sender, RoutedEventArgs e)
		{
			switch (Scenario_Info.Index) {
				case 0:
					// For indices 0 to 3, PB resets to 69 with HDR support and 40 without. The
					// shared General_Setting_P's flag is used when it exists, and this control's
					// own IsSupported_HDR otherwise.
					if (DataCenter.General_Setting_P != null) {
						if (DataCenter.General_Setting_P.IsSupported_HDR) {
							uxSlider.Value = 69;
						} else {
							uxSlider.Value = 40;
						}
					} else {
						if (IsSupported_HDR) {
							uxSlider.Value = 69;
						} else {
							uxSlider.Value = 40;
						}
					}
					uxSliderKeyboard.Value = 0;
					break;
				case 1:
					if (DataCenter.General_Setting_P != null) {
						if (DataCenter.General_Setting_P.IsSupported_HDR) {
							uxSlider.Value = 69;
						} else {
							uxSlider.Value = 40;
						}
					} else {
						if (IsSupported_HDR) {
							uxSlider.Value = 69;
						} else {
							uxSlider.Value = 40;
						}
					}
					// Scenario 1 also resets the fan choice to index 0, which triggers the fan
					// selection handler if that index was not already selected.
					uxSliderKeyboard.Value = 3;
					uxFan.SelectedIndex = 0;
					break;
				case 2:
					if (DataCenter.General_Setting_P != null) {
						if (DataCenter.General_Setting_P.IsSupported_HDR) {
							uxSlider.Value = 69;
						} else {
							uxSlider.Value = 40;
						}
					} else {
						if (IsSupported_HDR) {
							uxSlider.Value = 69;
						} else {
							uxSlider.Value = 40;
						}
					}
					uxSliderKeyboard.Value = 3;
					break;
				case 3:
					if (DataCenter.General_Setting_P != null) {
						if (DataCenter.General_Setting_P.IsSupported_HDR) {
							uxSlider.Value = 69;
						} else {
							uxSlider.Value = 40;
						}
					} else {
						if (IsSupported_HDR) {
							uxSlider.Value = 69;
						} else {
							uxSlider.Value = 40;
						}
					}
					// Scenario 3 also resets Performance to 2 and mirrors it to the bindable
					// Performance property so bound controls update.
					Scenario_Info.Performance = 2;
					uxSliderKeyboard.Value = 3;
					Performance = Scenario_Info.Performance;
					break;
				// Scenarios 4 and 5 use fixed PB defaults of 10 and 40, with keyboard 0.
				case 4:
					uxSliderKeyboard.Value = 0;
					uxSlider.Value = 10;
					break;
				case 5:
					uxSliderKeyboard.Value = 0;
					uxSlider.Value = 40;
					break;
			}
			// Reads back from the sliders, so any coercion by the slider is reflected. For an
			// index outside 0 to 5, the current slider values are copied unchanged.
			Scenario_Info.KB = (int)uxSliderKeyboard.Value;
			Scenario_Info.PB = (int)uxSlider.Value;

		}
	}
}
