using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_User_Scenario
{
	public class UC_ID_CommandsItem_Setting_Icon : UserControl, IComponentConnector
	{
		internal Button _Button;

		private bool _contentLoaded;

		public UC_ID_CommandsItem_Setting_Icon(int _Tag)
		{
			InitializeComponent();
			if (DataCenter.List_CC_BindingData[_Tag].TargetFeatures.Equals(EnumFeatures.DRAM_Information))
			{
				_Button.SetResourceReference(FrameworkElement.StyleProperty, "bt_Application_String");
				if (DataCenter.SM_CC_Engine.OtherStatus[9] == 1)
				{
					base.IsEnabled = false;
				}
			}
			_Button.Tag = _Tag;
		}

		private void Canvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
		}

		private void Canvas_MouseLeave(object sender, MouseEventArgs e)
		{
		}

		private void Canvas_MouseEnter(object sender, MouseEventArgs e)
		{
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				int Index = Convert.ToInt32((sender as Button).Tag);
				if (Index > -1 && DataCenter.List_CC_BindingData[Index].TargetUserControl != null)
				{
					DataCenter._Profile_Setting.Dispatcher.BeginInvoke(new Action(delegate
					{
						if (DataCenter.List_CC_BindingData[Index].CType == EnumCType.Fan)
						{
							DataCenter._CC_FanControl.SelectedIndex = 0;
							switch (DataCenter.List_CC_BindingData[Index].TargetFeatures)
							{
							case EnumFeatures.FAN_CPU:
								DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_CPU;
								DataCenter.List_CC_BindingData[Index].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Index];
								DataCenter._CC_FanControl.UserControl_Loaded(null, null);
								DataCenter.User_Scenario.Grid_LockSmartFan.Visibility = ((!DataCenter.LockFan) ? Visibility.Collapsed : Visibility.Visible);
								break;
							case EnumFeatures.FAN_PUMP:
								DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_PUMP;
								DataCenter.List_CC_BindingData[Index].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Index];
								DataCenter._CC_FanControl.SelectedIndex = DataCenter.List_CC_BindingData[Index].TargetArrayIndex - 1;
								DataCenter._CC_FanControl.UserControl_Loaded(null, null);
								DataCenter.User_Scenario.Grid_LockSmartFan.Visibility = ((!DataCenter.LockFan) ? Visibility.Collapsed : Visibility.Visible);
								break;
							case EnumFeatures.FAN_SYS:
								if (DataCenter.SupportGPUSyncFan && DataCenter.ControlGPUSyncFan)
								{
									break;
								}
								DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_SYS;
								DataCenter.List_CC_BindingData[Index].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Index];
								DataCenter._CC_FanControl.SelectedIndex = DataCenter.List_CC_BindingData[Index].TargetArrayIndex - DataCenter._CC_FanControl.SYSFan1Index;
								DataCenter._CC_FanControl.UserControl_Loaded(null, null);
								DataCenter.User_Scenario.Grid_LockSmartFan.Visibility = ((!DataCenter.LockFan) ? Visibility.Collapsed : Visibility.Visible);
								break;
							case EnumFeatures.FAN_Chipset:
								DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_Chipset;
								DataCenter.List_CC_BindingData[Index].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Index];
								DataCenter._CC_FanControl.UserControl_Loaded(null, null);
								DataCenter.User_Scenario.Grid_LockSmartFan.Visibility = ((!DataCenter.LockFan) ? Visibility.Collapsed : Visibility.Visible);
								break;
							case EnumFeatures.FAN_MOS:
								DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_MOS;
								DataCenter.List_CC_BindingData[Index].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Index];
								DataCenter._CC_FanControl.UserControl_Loaded(null, null);
								DataCenter.User_Scenario.Grid_LockSmartFan.Visibility = ((!DataCenter.LockFan) ? Visibility.Collapsed : Visibility.Visible);
								break;
							case EnumFeatures.FAN_JAF:
								DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_JAF;
								DataCenter.List_CC_BindingData[Index].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Index];
								DataCenter._CC_FanControl.UserControl_Loaded(null, null);
								DataCenter.User_Scenario.Grid_LockSmartFan.Visibility = ((!DataCenter.LockFan) ? Visibility.Collapsed : Visibility.Visible);
								break;
							}
						}
						if (DataCenter.SupportGPUSyncFan && DataCenter.ControlGPUSyncFan && (DataCenter.List_CC_BindingData[Index].TargetFeatures == EnumFeatures.FAN_SYS || DataCenter.List_CC_BindingData[Index].TargetFeatures == EnumFeatures.FAN_EXT))
						{
							DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_GotoFROZR_AI_Cooling);
						}
						else
						{
							if (DataCenter.List_CC_BindingData[Index].TargetFeatures == EnumFeatures.CPU_Frequency)
							{
								DataCenter._CC_CurFeatures = EnumFeatures.CPU_Frequency;
							}
							DataCenter.User_Scenario.Canvas_ChildContent.Content = DataCenter.List_CC_BindingData[Index].TargetUserControl;
							BeginAnimateContentReplacement(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
						}
					}));
				}
			}
			catch (Exception ex)
			{
				DataCenter.Print("Fan Button Click : " + ex.Message);
			}
		}

		private void BeginAnimateContentReplacement(ContentControl _uc_profile_setting, ContentControl _pop_content)
		{
			TranslateTransform popTransform = new TranslateTransform();
			TranslateTransform settingTransform = new TranslateTransform();
			_uc_profile_setting.RenderTransform = settingTransform;
			_pop_content.RenderTransform = popTransform;
			settingTransform.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(0.0, -DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, null));
			popTransform.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(0.0, -DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, null));
		}

		private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
		{
			BackEase easing = new BackEase
			{
				Amplitude = 0.1,
				EasingMode = EasingMode.EaseOut
			};
			Duration duration = new Duration(TimeSpan.FromSeconds(0.5));
			DoubleAnimation animation = new DoubleAnimation(from, to, duration)
			{
				EasingFunction = easing
			};
			if (whenDone != null)
			{
				animation.Completed += whenDone;
			}
			animation.Freeze();
			return animation;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				Uri resourceLocator = new Uri("/UC_User Scenario;component/user_scenario/uc_id_commandsitem_setting_icon.xaml", UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			if (connectionId == 1)
			{
				_Button = (Button)target;
				_Button.Click += Button_Click;
			}
			else
			{
				_contentLoaded = true;
			}
		}
	}
	public class UC_Lock_Switch : UserControl, IComponentConnector
	{
		private byte[] JSON_Bytes = new byte[1];

		private bool bchangeCPU = false;

		private bool bchangeFan = false;

		internal Border _Title;

		internal Border bd_CPU;

		internal TextBlock Text_CPU;

		internal CheckBox checkbox_CPU;

		internal Border bd_Fan;

		internal TextBlock Text_Fan;

		internal CheckBox checkbox_Fan;

		internal Button button_Fan;

		private bool _contentLoaded;

		public UC_Lock_Switch()
		{
			InitializeComponent();
			if (DataCenter.sSDK_Version == null)
			{
				string keyValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\SDK", "Version");
				if (!string.IsNullOrWhiteSpace(keyValue))
				{
					DataCenter.sSDK_Version = new Version(keyValue);
				}
			}
			if (DataCenter.sSDK_Version != null)
			{
				bool isNewerSdk = DataCenter.sSDK_Version.Minor > 2025 || (DataCenter.sSDK_Version.Minor == 2025 && DataCenter.sSDK_Version.Build > 613);
				if (isNewerSdk)
				{
					Grid.SetColumnSpan(_Title, 4);
					Grid.SetColumn(bd_CPU, 5);
					Grid.SetColumn(checkbox_CPU, 6);
				}
				else
				{
					Text_Fan.Visibility = Visibility.Visible;
					checkbox_Fan.Visibility = (DataCenter.bCoolingWizard ? Visibility.Collapsed : Visibility.Visible);
					button_Fan.Visibility = (DataCenter.bCoolingWizard ? Visibility.Visible : Visibility.Collapsed);
				}
			}
			else
			{
				Text_Fan.Visibility = Visibility.Visible;
				checkbox_Fan.Visibility = (DataCenter.bCoolingWizard ? Visibility.Collapsed : Visibility.Visible);
				button_Fan.Visibility = (DataCenter.bCoolingWizard ? Visibility.Visible : Visibility.Collapsed);
			}
			int keyIntValue = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Engine\\Lock", "CPU");
			if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Mac)
			{
				DataCenter.LockCPU = false;
				DataCenter.bLock_IsCheck = true;
				checkbox_CPU.IsChecked = !DataCenter.LockCPU;
				DataCenter.bLock_IsCheck = false;
				checkbox_CPU.Visibility = Visibility.Collapsed;
				Text_CPU.Visibility = Visibility.Collapsed;
				_Title.Visibility = Visibility.Collapsed;
				Grid.SetColumnSpan(_Title, 4);
			}
			else if (DataCenter.bSPBPro)
			{
				DataCenter.LockCPU = false;
				DataCenter.LockFan = false;
			}
			else if (keyIntValue <= 0)
			{
				DataCenter.LockCPU = true;
				DataCenter.bLock_IsCheck = true;
				checkbox_CPU.IsChecked = false;
				DataCenter.bLock_IsCheck = false;
				JSON_Bytes[0] = 1;
				Array.Resize(ref DataCenter.CMD_Set_LockCPU_OnOff, 8 + JSON_Bytes.Length);
				Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Set_LockCPU_OnOff, 8, JSON_Bytes.Length);
				CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_Set_LockCPU_OnOff);
			}
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Mac)
				{
					if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
					{
						if (DataCenter.CC_HasRatio && DataCenter.SM_CC_Engine.OtherStatus[6] == 1 && DataCenter.SM_CC_Engine.OtherStatus[7] != 1)
						{
							DataCenter.LockCPU = true;
							DataCenter.CC_HasRatio = false;
							DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Collapsed;
							DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
							DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Collapsed;
							DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Collapsed;
							DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
							DataCenter.User_Scenario.image_png.SetResourceReference(Image.SourceProperty, "PNG_pop_warn");
							DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Collapsed;
							DataCenter.User_Scenario.border_Warning_Hyperlink.Visibility = Visibility.Visible;
							if (DataCenter.PlatformInfo.DisplayLCID == 1045)
							{
								DataCenter.User_Scenario.Run1.Text = "Funkcja ";
							}
							else
							{
								DataCenter.User_Scenario.Run1.Text = string.Empty;
							}
							Run linkRun = new Run
							{
								Text = Convert.ToString(this.TryFindResource("T_BM_CoreIsolation"))
							};
							DataCenter.User_Scenario.xHyperlink.Inlines.Clear();
							DataCenter.User_Scenario.xHyperlink.Inlines.Add(linkRun);
							DataCenter.User_Scenario.Run2.Text = " " + Convert.ToString(this.TryFindResource("T_BM_CoreIsolationRrn4"));
							DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
							DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
							JSON_Bytes[0] = 1;
							Array.Resize(ref DataCenter.CMD_Set_LockCPU_OnOff, 8 + JSON_Bytes.Length);
							Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Set_LockCPU_OnOff, 8, JSON_Bytes.Length);
							CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_Set_LockCPU_OnOff);
						}
						else
						{
							DataCenter.LockCPU = false;
						}
					}
					else
					{
						DataCenter.LockCPU = false;
					}
					DataCenter.bLock_IsCheck = true;
					checkbox_CPU.IsChecked = !DataCenter.LockCPU;
					DataCenter.bLock_IsCheck = false;
				}
				else
				{
					if (DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.CC_HasRatio && DataCenter.SM_CC_Engine.OtherStatus[6] == 1 && DataCenter.SM_CC_Engine.OtherStatus[7] != 1)
					{
						DataCenter.CC_HasRatio = false;
					}
					if (CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Engine\\Lock", "CPU") == 2)
					{
						if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
						{
							if (DataCenter.SM_CC_Engine.OtherStatus[6] == 1 && DataCenter.SM_CC_Engine.OtherStatus[7] != 1)
							{
								DataCenter.LockCPU = true;
								DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Collapsed;
								DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
								DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Collapsed;
								DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Collapsed;
								DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
								DataCenter.User_Scenario.image_png.SetResourceReference(Image.SourceProperty, "PNG_pop_warn");
								DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Collapsed;
								DataCenter.User_Scenario.border_Warning_Hyperlink.Visibility = Visibility.Visible;
								if (DataCenter.PlatformInfo.DisplayLCID == 1045)
								{
									DataCenter.User_Scenario.Run1.Text = "Funkcja ";
								}
								else
								{
									DataCenter.User_Scenario.Run1.Text = string.Empty;
								}
								Run linkRun = new Run
								{
									Text = Convert.ToString(this.TryFindResource("T_BM_CoreIsolation"))
								};
								DataCenter.User_Scenario.xHyperlink.Inlines.Clear();
								DataCenter.User_Scenario.xHyperlink.Inlines.Add(linkRun);
								DataCenter.User_Scenario.Run2.Text = " " + Convert.ToString(this.TryFindResource("T_BM_CoreIsolationRrn4"));
								DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
								DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
								JSON_Bytes[0] = 1;
								Array.Resize(ref DataCenter.CMD_Set_LockCPU_OnOff, 8 + JSON_Bytes.Length);
								Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Set_LockCPU_OnOff, 8, JSON_Bytes.Length);
								CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_Set_LockCPU_OnOff);
							}
							else
							{
								DataCenter.LockCPU = false;
							}
						}
						else
						{
							DataCenter.LockCPU = false;
						}
					}
					else
					{
						DataCenter.LockCPU = true;
					}
					DataCenter.bLock_IsCheck = true;
					checkbox_CPU.IsChecked = !DataCenter.LockCPU;
					DataCenter.bLock_IsCheck = false;
				}
			}
			catch
			{
			}
		}

		private void Checkbox_SwichMode_Click()
		{
			bool popShown = false;
			if (!DataCenter.bLock_IsCheck)
			{
				byte[] lockData = new byte[1];
				if (bchangeCPU)
				{
					bchangeCPU = false;
					if (!DataCenter.LockCPU)
					{
						if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
						{
							if (DataCenter.SM_CC_Engine.OtherStatus[6] == 1 && DataCenter.SM_CC_Engine.OtherStatus[7] != 1)
							{
								DataCenter.LockCPU = true;
								DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Collapsed;
								DataCenter.User_Scenario.button_OK.Visibility = Visibility.Visible;
								DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Collapsed;
								DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Collapsed;
								DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Visible;
								DataCenter.User_Scenario.image_png.SetResourceReference(Image.SourceProperty, "PNG_pop_warn");
								DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Collapsed;
								DataCenter.User_Scenario.border_Warning_Hyperlink.Visibility = Visibility.Visible;
								if (DataCenter.PlatformInfo.DisplayLCID == 1045)
								{
									DataCenter.User_Scenario.Run1.Text = "Funkcja ";
								}
								else
								{
									DataCenter.User_Scenario.Run1.Text = string.Empty;
								}
								Run linkRun = new Run
								{
									Text = Convert.ToString(this.TryFindResource("T_BM_CoreIsolation"))
								};
								DataCenter.User_Scenario.xHyperlink.Inlines.Clear();
								DataCenter.User_Scenario.xHyperlink.Inlines.Add(linkRun);
								DataCenter.User_Scenario.Run2.Text = " " + Convert.ToString(this.TryFindResource("T_BM_CoreIsolationRrn4"));
								DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
								DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
								popShown = true;
								DataCenter.bLock_IsCheck = true;
								checkbox_CPU.IsChecked = !DataCenter.LockCPU;
								DataCenter.bLock_IsCheck = false;
							}
							else
							{
								lockData[0] = ((!DataCenter.LockCPU) ? ((byte)2) : ((byte)1));
								Array.Resize(ref DataCenter.CMD_Set_LockCPU_OnOff, 8 + lockData.Length);
								Array.Copy(lockData, 0, DataCenter.CMD_Set_LockCPU_OnOff, 8, lockData.Length);
								CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_Set_LockCPU_OnOff);
							}
						}
						else
						{
							lockData[0] = ((!DataCenter.LockCPU) ? ((byte)2) : ((byte)1));
							Array.Resize(ref DataCenter.CMD_Set_LockCPU_OnOff, 8 + lockData.Length);
							Array.Copy(lockData, 0, DataCenter.CMD_Set_LockCPU_OnOff, 8, lockData.Length);
							CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_Set_LockCPU_OnOff);
						}
					}
					else
					{
						lockData[0] = ((!DataCenter.LockCPU) ? ((byte)2) : ((byte)1));
						Array.Resize(ref DataCenter.CMD_Set_LockCPU_OnOff, 8 + lockData.Length);
						Array.Copy(lockData, 0, DataCenter.CMD_Set_LockCPU_OnOff, 8, lockData.Length);
						CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_Set_LockCPU_OnOff);
					}
				}
				if (DataCenter.User_Scenario != null && !popShown)
				{
					DataCenter.User_Scenario.CancleMode();
				}
			}
		}

		private void Checkbox_SwichMode_Checked(object sender, RoutedEventArgs e)
		{
			if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Mac)
			{
				if (((CheckBox)sender).Name.Equals("checkbox_Fan"))
				{
					bchangeFan = true;
					DataCenter.LockFan = false;
				}
			}
			else
			{
				if (((CheckBox)sender).Name.Equals("checkbox_CPU"))
				{
					bchangeCPU = true;
					DataCenter.LockCPU = false;
				}
				if (((CheckBox)sender).Name.Equals("checkbox_Fan"))
				{
					bchangeFan = true;
					DataCenter.LockFan = false;
				}
			}
			Checkbox_SwichMode_Click();
		}

		private void Checkbox_SwichMode_Unchecked(object sender, RoutedEventArgs e)
		{
			if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Mac)
			{
				if (((CheckBox)sender).Name.Equals("checkbox_Fan"))
				{
					bchangeFan = true;
					DataCenter.LockFan = true;
				}
			}
			else
			{
				if (((CheckBox)sender).Name.Equals("checkbox_CPU"))
				{
					bchangeCPU = true;
					DataCenter.LockCPU = true;
				}
				if (((CheckBox)sender).Name.Equals("checkbox_Fan"))
				{
					bchangeFan = true;
					DataCenter.LockFan = true;
				}
			}
			Checkbox_SwichMode_Click();
		}

		private void button_Fan_Click(object sender, RoutedEventArgs e)
		{
			DataCenter.User_Scenario.Grid_Notify_Content.Visibility = Visibility.Visible;
			DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				Uri resourceLocator = new Uri("/UC_User Scenario;component/uc_lock_switch.xaml", UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				((UC_Lock_Switch)target).Loaded += UserControl_Loaded;
				break;
			case 2:
				_Title = (Border)target;
				break;
			case 3:
				bd_CPU = (Border)target;
				break;
			case 4:
				Text_CPU = (TextBlock)target;
				break;
			case 5:
				checkbox_CPU = (CheckBox)target;
				checkbox_CPU.Checked += Checkbox_SwichMode_Checked;
				checkbox_CPU.Unchecked += Checkbox_SwichMode_Unchecked;
				break;
			case 6:
				bd_Fan = (Border)target;
				break;
			case 7:
				Text_Fan = (TextBlock)target;
				break;
			case 8:
				checkbox_Fan = (CheckBox)target;
				checkbox_Fan.Checked += Checkbox_SwichMode_Checked;
				checkbox_Fan.Unchecked += Checkbox_SwichMode_Unchecked;
				break;
			case 9:
				button_Fan = (Button)target;
				button_Fan.Click += button_Fan_Click;
				break;
			default:
				_contentLoaded = true;
				break;
			}
		}
	}
}
