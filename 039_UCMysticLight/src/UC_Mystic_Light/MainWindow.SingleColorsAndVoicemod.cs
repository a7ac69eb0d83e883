/*
 * Handles the single-color pop-up and a few sync check boxes for the lighting page. When the
 * pop-up is dismissed by a click outside its color board, the last chosen swatch color is written
 * to the checked color balls and to the device settings; the device branch is picked by the second
 * field of CurrentPartTag. The monitor glow-sync and Voicemod check boxes write command strings to
 * registry values under "LED" and enable or disable the relevant Apply button. IsSupportVoicemod
 * reads the DisplayName of two uninstall registry entries and rules out one platform type.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using UC_Mystic_Light;
using UC_Mystic_Light.Animation_3rd;
using static System.Windows.Style;

namespace UC_Mystic_Light
{
	/// <summary>
	/// MainWindow.xaml 的互動邏輯
	/// </summary>
	public partial class MainWindow : System.Windows.Controls.UserControl, IComponentConnector
	{
		/// <summary>
		/// Fires on any left-button release inside the pop-up grid; releases over
		/// Border_SingleColors_ColorBoard are ignored, so picking a swatch does not close the
		/// pop-up.
		/// </summary>
		private void Grid_PopWindow_SingleColors_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (!Border_SingleColors_ColorBoard.IsMouseOver)
			{
				Grid_PopWindow_SingleColors.Visibility = Visibility.Collapsed;
				if (previousSelectedPath != null)
				{
					System.Windows.Media.Color color = (previousSelectedPath.Fill as SolidColorBrush).Color;
					byte r = color.R;
					byte g = color.G;
					byte b = color.B;
					try
					{
						// The tag's second '|'-separated field picks the branch, e.g. "a|B|c"
						// splits to ["a","B","c"] and selects "B"; a tag with no '|' throws and is
						// logged by the catch below, and an id matching no case changes nothing.
						switch (CurrentPartTag.Split('|')[1])
						{
						case "VID_0DB0&PID_DDD1":
						{
							// CurrentProfileIndex is 1-based, so profile 1 maps to list position
							// 0.
							int profileIndex = CurrentProfileIndex - 1;
							// Only the first checked ball in the basic panel is updated; the break
							// after it skips any others.
							foreach (CheckBox colorBall in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
							{
								if (colorBall.IsChecked.GetValueOrDefault())
								{
									// The ball's Tag is its 1-based number, so Tag "3" writes
									// ColorRGB[2].
									int colorIndex = Convert.ToInt32(colorBall.Tag) - 1;
									int styleDataIndex = -1;
									int deviceDataIndex = -1;
									byte style = (byte)MainData.main_window.CurrentStyleIndex;
									string mainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
									// If the current profile has no device entry named MainDevice,
									// the index stays -1, the style lookup is skipped and only the
									// live LED setting receives the color.
									deviceDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex((DeviceSetting x) => x.DeviceName.Equals(mainDevice_id));
									if (!deviceDataIndex.Equals(-1))
									{
										styleDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(style));
									}
									// Both branches perform the same writes, so ball 0 and later
									// balls are handled alike.
									if (colorIndex == 0)
									{
										Multimedia.Device_Gamepad.ledSetting.ColorRGB[colorIndex].R = r;
										Multimedia.Device_Gamepad.ledSetting.ColorRGB[colorIndex].G = g;
										Multimedia.Device_Gamepad.ledSetting.ColorRGB[colorIndex].B = b;
										if (!styleDataIndex.Equals(-1))
										{
											MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData[styleDataIndex].Color[colorIndex].ColorR = r;
											MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData[styleDataIndex].Color[colorIndex].ColorG = g;
											MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData[styleDataIndex].Color[colorIndex].ColorB = b;
										}
									}
									else
									{
										Multimedia.Device_Gamepad.ledSetting.ColorRGB[colorIndex].R = r;
										Multimedia.Device_Gamepad.ledSetting.ColorRGB[colorIndex].G = g;
										Multimedia.Device_Gamepad.ledSetting.ColorRGB[colorIndex].B = b;
										if (!styleDataIndex.Equals(-1))
										{
											MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData[styleDataIndex].Color[colorIndex].ColorR = r;
											MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData[styleDataIndex].Color[colorIndex].ColorG = g;
											MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData[styleDataIndex].Color[colorIndex].ColorB = b;
										}
									}
									// The ball is repainted fully opaque (alpha 255), unchecked so
									// the next pick starts clean, and SetLedData then pushes the
									// updated ColorRGB.
									colorBall.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, r, g, b));
									colorBall.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
									colorBall.IsChecked = false;
									Panel_Gamepad.SetLedData();
									break;
								}
							}
							// This pass is independent of the one above, so one click can update
							// one basic ball and one advanced ball.
							foreach (CheckBox advancedColorBall in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
							{
								if (advancedColorBall.IsChecked.GetValueOrDefault())
								{
									int advancedColorIndex = Convert.ToInt32(advancedColorBall.Tag) - 1;
									if (advancedColorIndex == 0)
									{
										Multimedia.Device_Gamepad.ledSetting.ColorRGB[advancedColorIndex].R = r;
										Multimedia.Device_Gamepad.ledSetting.ColorRGB[advancedColorIndex].G = g;
										Multimedia.Device_Gamepad.ledSetting.ColorRGB[advancedColorIndex].B = b;
									}
									else
									{
										Multimedia.Device_Gamepad.ledSetting.ColorRGB[advancedColorIndex].R = r;
										Multimedia.Device_Gamepad.ledSetting.ColorRGB[advancedColorIndex].G = g;
										Multimedia.Device_Gamepad.ledSetting.ColorRGB[advancedColorIndex].B = b;
									}
									// Only the first selected zone of the current profile receives
									// the color, stored under that zone's currently selected
									// style.
									for (int i = 0; i < Class_Gamepad.List_Profile_Zone[profileIndex].Count; i++)
									{
										if (Class_Gamepad.List_Profile_Zone[profileIndex][i].IsSelected)
										{
											Class_Gamepad.ZoneItem zone_Item = Class_Gamepad.List_Profile_Zone[CurrentProfileIndex - 1][i];
											Class_Gamepad.List_Profile_Zone[profileIndex][i].List_StyleItem[zone_Item.StyleSelectedIndex].ColorBall_RGB[advancedColorIndex].R = r;
											Class_Gamepad.List_Profile_Zone[profileIndex][i].List_StyleItem[zone_Item.StyleSelectedIndex].ColorBall_RGB[advancedColorIndex].G = g;
											Class_Gamepad.List_Profile_Zone[profileIndex][i].List_StyleItem[zone_Item.StyleSelectedIndex].ColorBall_RGB[advancedColorIndex].B = b;
											break;
										}
									}
									advancedColorBall.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, r, g, b));
									advancedColorBall.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
									advancedColorBall.IsChecked = false;
									// The UI is synced from the settings before the customized LED
									// data is sent.
									Panel_Gamepad.SyncSettingtoUI();
									Panel_Gamepad.SetLedCustomizeData();
									break;
								}
							}
							// Runs after both passes even when no ball was checked.
							PerKey_UI_Lock();
							break;
						}
						case "VID_0DB0&PID_8BA3":
						case "VID_0DB0&PID_E77E":
						{
							// The main device name is set before the shared style settings are
							// edited, so the edits and Set_Device_Light apply to this device.
							DataCenter.CurrentMainDeviceName = Class_VERSA_300_WIRELESS_8K.DeviceID;
							byte currentStyle = (byte)DataCenter.CurrentStyle;
							foreach (CheckBox colorBall in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
							{
								if (colorBall.IsChecked.GetValueOrDefault())
								{
									// This branch reads the 1-based ball number from Uid instead
									// of Tag.
									int index = Convert.ToInt32(colorBall.Uid) - 1;
									DataCenter.CurrentStyleSetting.Color[index].ColorR = r;
									DataCenter.CurrentStyleSetting.Color[index].ColorG = g;
									DataCenter.CurrentStyleSetting.Color[index].ColorB = b;
									colorBall.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, r, g, b));
									colorBall.IsChecked = false;
									break;
								}
							}
							// The UI is locked before the light settings are sent to the device.
							DataCenter.ML_LockUI();
							Panel_VERSA_300_WIRELESS_8K.Set_Device_Light();
							break;
						}
						}
					}
					catch (Exception ex)
					{
						// The log entry holds the source file name from the top stack frame, the
						// method name and the exception text.
						DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(fNeedFileInfo: true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex);
					}
				}
				else
				{
					DataCenter.Log_Writer.WriteErrLog("previousSelectedPath is null.");
				}
			}
		}

		private void Cb_MysticLight_Monitor_GlowSync_Checked(object sender, RoutedEventArgs e)
		{
			// While bUpdateCbGlowSync is true the registry command is skipped, but the mask and
			// Apply button below still change.
			if (bUpdateCbGlowSync.Equals(false))
			{
				try
				{
					// The third '|' field of the current toggle button's tag is the monitor index,
					// e.g. tag "x|y|2" writes "GlowSyncOn|2"; parse failures are silently ignored.
					int monitorIndex = Convert.ToInt32(CurrentTbtn.Tag.ToString().Split('|')[2]);
					MainData.SetRegKey("LED", "Monitor_CMD", "GlowSyncOn|" + monitorIndex, RegistryValueKind.String);
				}
				catch (Exception)
				{
				}
			}
			// While glow sync is on, the mask covers the panel and Apply is disabled.
			MonitorGlowSyncMask.Visibility = Visibility.Visible;
			Button_Apply.IsEnabled = false;
		}

		private void Cb_MysticLight_Monitor_GlowSync_Unchecked(object sender, RoutedEventArgs e)
		{
			if (bUpdateCbGlowSync.Equals(false))
			{
				try
				{
					int monitorIndex = Convert.ToInt32(CurrentTbtn.Tag.ToString().Split('|')[2]);
					MainData.SetRegKey("LED", "Monitor_CMD", "GlowSyncOff|" + monitorIndex, RegistryValueKind.String);
				}
				catch (Exception)
				{
				}
			}
			// Mirrors the Checked handler: the mask is hidden and Apply re-enabled.
			MonitorGlowSyncMask.Visibility = Visibility.Collapsed;
			Button_Apply.IsEnabled = true;
		}

		private void VoicemodSyncCheck_Checked(object sender, RoutedEventArgs e)
		{
			// The panel is created on first use and kept in MainData for later calls.
			if (MainData.Panel_VoiceMod == null)
			{
				MainData.Panel_VoiceMod = new UC_Panel_VoiceMod();
			}
			// Until the initial flag is set, the panel is only started and refreshed; the early
			// return skips the registry writes and leaves GameSyncCheck untouched.
			if (MainData.UC_Panel_VoiceMod_initial.Equals(false))
			{
				if (MainData.Panel_VoiceMod != null)
				{
					MainData.Panel_VoiceMod.TurnOnVoicemod();
				}
				MainData.Panel_VoiceMod.RunOnce();
				MainData.Panel_VoiceMod.RefreshUIInfo();
				MainData.Panel_VoiceMod.Button_Apply.IsEnabled = true;
				MainData.LogMessage.WriteErrLog("UC init Voicemod Enabled");
				return;
			}
			// Turning this sync on clears GameSyncCheck, so the two are not both left checked from
			// this handler.
			GameSyncCheck.IsChecked = false;
			if (MainData.Panel_VoiceMod != null)
			{
				MainData.Panel_VoiceMod.TurnOnVoicemod();
			}
			// VoicemodEnable is written before VoicemodMLSwitch, with a 10 ms sleep on the UI
			// thread after each write.
			MainData.SetRegKey("LED", "VoicemodEnable", "True", RegistryValueKind.String);
			Thread.Sleep(10);
			MainData.SetRegKey("LED", "VoicemodMLSwitch", "True", RegistryValueKind.String);
			Thread.Sleep(10);
			RadioButton_MainVoicemod.IsChecked = true;
			MainData.Panel_VoiceMod.Button_Apply.IsEnabled = true;
			MainData.LogMessage.WriteErrLog("Voicemod Enabled");
		}

		/// <summary>
		/// Writes only when VoicemodEnable currently reads "True", so repeated calls do nothing;
		/// unlike the Unchecked handler it leaves the panel's Apply button alone.
		/// </summary>
		public void DisabledVoicemod()
		{
			if (MainData.GetRegKey("LED", "VoicemodEnable") == "True")
			{
				MainData.SetRegKey("LED", "VoicemodEnable", "False", RegistryValueKind.String);
				Thread.Sleep(10);
				MainData.SetRegKey("LED", "VoicemodMLSwitch", "False", RegistryValueKind.String);
				Thread.Sleep(10);
				MainData.LogMessage.WriteErrLog("Voicemod Disabled");
			}
		}

		private void VoicemodSyncCheck_Unchecked(object sender, RoutedEventArgs e)
		{
			// Nothing is written when the panel does not exist or is not initialized yet.
			if (MainData.Panel_VoiceMod == null || MainData.Panel_VoiceMod.bInit.Equals(false))
			{
				return;
			}
			MainData.SetRegKey("LED", "VoicemodEnable", "False", RegistryValueKind.String);
			Thread.Sleep(10);
			MainData.SetRegKey("LED", "VoicemodMLSwitch", "False", RegistryValueKind.String);
			Thread.Sleep(10);
			MainData.Panel_VoiceMod.Button_Apply.IsEnabled = false;
			MainData.LogMessage.WriteErrLog("Voicemod Disabled");
		}

		/// <summary>
		/// The second uninstall key is read only when the first DisplayName lacks the text; the
		/// match is case-insensitive, and the result is false on the WE platform even when an entry
		/// matches.
		/// </summary>
		private bool IsSupportVoicemod()
		{
			string supportDevice = string.Empty;
			supportDevice = MainData.GetExternalKeyValue("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{8435A407-F778-4647-9CDB-46E5EC50BAD0}_is1\\", "DisplayName");
			if (supportDevice.IndexOf("Voicemod", StringComparison.OrdinalIgnoreCase) <= -1)
			{
				supportDevice = MainData.GetExternalKeyValue("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{FE519A29-8B15-47C4-BCD6-A513277DC26F}_is1\\", "DisplayName");
			}
			if (supportDevice.IndexOf("Voicemod", StringComparison.OrdinalIgnoreCase) > -1 && DataCenter.PlatformInfo.PlatformType != CS_CommonAPI.Enum_Platform.WE)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only shows the center-selection pop-up; the choice itself is handled elsewhere.
		/// </summary>
		private void RadioButton_PerKey_Advanced_Center_Click(object sender, RoutedEventArgs e)
		{
			Border_PopWindow_PerKey_SelectCenter.Visibility = Visibility.Visible;
		}
	}
}
