using CS_CommonAPI;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
	public class UC_SyncFan_Swich : UserControl, IComponentConnector
	{
		private byte[] JSON_Bytes;

		private byte[] ByteBuffer;

		internal TextBlock _Label_Title;

		internal CheckBox RadioButton_Switch;

		private bool _contentLoaded;

		public UC_SyncFan_Swich()
		{
			InitializeComponent();
		}

		private void RadioButton_Switch_Click(object sender, RoutedEventArgs e)
		{
			DataCenter.AI_Cooling.Grid_LockSyncFan.Visibility = (((sender as CheckBox).IsChecked == true) ? Visibility.Collapsed : Visibility.Visible);
			DataCenter.ControlGPUSyncFan = (sender as CheckBox).IsChecked == true;
			JSON_Bytes = Encoding.UTF8.GetBytes($"Setting\\GPU Sync Fan,Control,{(DataCenter.ControlGPUSyncFan ? 1 : 0)}");
			Array.Resize(ref DataCenter.CMD_REG_SetKeyIntValue, 8 + JSON_Bytes.Length);
			Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyIntValue, 8, JSON_Bytes.Length);
			ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyIntValue);
			if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
			{
				string Str = $"{DataCenter.FeatureName[0]}_{(DataCenter.ControlGPUSyncFan ? "On" : "Off")}";
				byte[] bytes = Encoding.UTF8.GetBytes(Str);
				Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytes.Length);
				Array.Copy(bytes, 0, DataCenter.CMD_ActionData, 8, bytes.Length);
				ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_ActionData);
				if (ByteBuffer != null && ByteBuffer.Length == 1 && ByteBuffer[0] == 1)
				{
					DataCenter._CC_Data.Print("AI_Cooling SendData OK.");
				}
			}
			DataCenter.Transfer_ToUI("User Scenario", DataCenter.CMD_Control_AI_Cooling);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				if (C_Registry.IsKeyNameExist("Setting\\GPU Sync Fan", "Control"))
				{
					DataCenter.ControlGPUSyncFan = (C_Registry.GetKeyIntValue("Setting\\GPU Sync Fan", "Control") == 1);
				}
				else
				{
					DataCenter.ControlGPUSyncFan = false;
				}
				RadioButton_Switch.IsChecked = DataCenter.ControlGPUSyncFan;
				_Label_Title.Text = ((DataCenter.PlatformInfo.DisplayLCID != 2052) ? "FROZR AI Cooling" : "FROZR 智能冷却");
				if (DataCenter.AI_Cooling != null)
				{
					DataCenter.AI_Cooling.Grid_LockSyncFan.Visibility = (DataCenter.ControlGPUSyncFan ? Visibility.Collapsed : Visibility.Visible);
				}
			}
			catch
			{
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}
			_contentLoaded = true;
			Uri resourceLocator = new Uri("/RENNEZO Cooling;component/uc_syncfan_swich.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				((UC_SyncFan_Swich)target).Loaded += UserControl_Loaded;
				break;
			case 2:
				_Label_Title = (TextBlock)target;
				break;
			case 3:
				RadioButton_Switch = (CheckBox)target;
				RadioButton_Switch.Click += RadioButton_Switch_Click;
				break;
			default:
				_contentLoaded = true;
				break;
			}
		}
	}
}
