/*
 * Handles the LCD panel's Apply action and the hardware-monitor checkbox page. Apply records the
 * active page, writes that page's settings to the registry through MainData.SetRegKey, then sends
 * them through a MainData call for that page: image or video file, banner, clock style, weather
 * switch, or the hardware-monitor list. The checkbox handlers share the bInitial flag, which is
 * cleared while a handler unchecks a box itself, so the Unchecked event that follows does nothing.
 * After an accepted change, each handler refreshes its group's header count and then calls
 * UI_Refresh and CheckHMlist. HMlist_GetCheckedCount decides whether a new check is undone.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UC_M_VISION_DASHBOARD;

namespace UC_M_VISION_DASHBOARD
{
	public partial class UC_Panel_OLED3 : UserControl
	{
		/// <summary>
		/// The current page is saved before the switch, so it is recorded even when the page branch
		/// sends nothing. The hardware-monitor branch is the default case, so any page value not
		/// listed lands there.
		/// </summary>
		private void Button_LCDApply_Click(object sender, RoutedEventArgs e)
		{
			MainData.SetRegKey("LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), Microsoft.Win32.RegistryValueKind.String);
			switch (CurrentLCDPage)
			{
			case LCDPage.GifImg:
				MainData.SetRegKey("LCD", "CurrentGifIndex", CurrentGifIndex, Microsoft.Win32.RegistryValueKind.String);
				// Index 0 sends nothing, and 1 to 6 go to SetSImageDefault. Higher indexes are
				// user files, read from the image tile at that index.
				switch (CurrentGifIndex)
				{
				case 0:
					break;
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
					MainData.SetSImageDefault(CurrentGifIndex);
					break;
				default:
				{
					string text2 = "";
					// Directions 1 and 3 read from the horizontal tile panel and all others from
					// the vertical one. The index must exist in that panel's Children or the
					// indexer throws.
					text2 = ((Panel_DirectionSetting.CurrentDirection != 1 && Panel_DirectionSetting.CurrentDirection != 3) ? ((UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex]).FilePath : ((UserControl_ImageVideoH)WrapPanelImgH.Children[CurrentGifIndex]).FilePath);
					if (text2 != "")
					{
						// For a gif or png preview, the last 18 characters are taken as a
						// 14-character name, a dot and a 3-letter extension. Example:
						// D:\Img\ABCDEFGHIJKLMN.gif gives folder D:\Img\ and stem ABCDEFGHIJKLMN.,
						// so D:\Img\Video\ABCDEFGHIJKLMN.avi is tried first, then .mp4; otherwise
						// the preview path itself is uploaded. Paths shorter than 18 characters
						// make Substring throw.
						if (text2.Substring(text2.Length - 3).ToLowerInvariant() == "gif" || text2.Substring(text2.Length - 3).ToLowerInvariant() == "png")
						{
							string text = text2.Substring(0, text2.Length - 18);
							string text3 = text2.Substring(text2.Length - 18, 15);
							if (File.Exists(text + "Video\\" + text3 + "avi"))
							{
								text2 = text + "Video\\" + text3 + "avi";
							}
							else if (File.Exists(text + "Video\\" + text3 + "mp4"))
							{
								text2 = text + "Video\\" + text3 + "mp4";
							}
						}
						// An empty path skips the upload, but the index was already saved to the
						// registry above.
						MainData.SUploadProfile("Image", text2);
					}
					break;
				}
				}
				break;
			case LCDPage.Banner:
			{
				// All banner settings are stored here, though SUploadBanner is passed only the
				// index, lines, speed and file path.
				MainData.SetRegKey("LCD", "CurrentBannerFontSizeIndex", CurrentBannerFontSizeIndex, Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LCD", "CurrentBannerFontSize", CurrentBannerFontSize, Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LCD", "CurrentBannerFontType", CurrentBannerFontType, Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LCD", "CurrentBannerFontLines", CurrentBannerFontLines, Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LCD", "CurrentBannerFontSpeed", CurrentBannerFontSpeed, Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LCD", "CurrentBannerFontColorR", CurrentBannerFontColorR, Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LCD", "CurrentBannerFontColorG", CurrentBannerFontColorG, Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LCD", "CurrentBannerFontColorB", CurrentBannerFontColorB, Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LCD", "CurrentBannerIndex", CurrentBannerIndex, Microsoft.Win32.RegistryValueKind.String);
				int currentBannerIndex = CurrentBannerIndex;
				string text4 = "";
				switch (CurrentBannerIndex)
				{
				// Indexes above 6 are user banners, resolved from the tile as in the image branch.
				// Only an .mp4 in the Video folder replaces a gif or png preview; there is no .avi
				// check. Indexes 0 to 6 leave text4 empty, so the upload gets the index with an
				// empty path.
				default:
					text4 = ((Panel_DirectionSetting.CurrentDirection != 1 && Panel_DirectionSetting.CurrentDirection != 3) ? ((UserControl_ImageVideoV)WrapPanelBannerV.Children[CurrentBannerIndex]).FilePath : ((UserControl_ImageVideoH)WrapPanelBannerH.Children[CurrentBannerIndex]).FilePath);
					// Each empty test runs before its Substring, so an empty path skips the swap.
					// A nonempty path under 18 characters still throws.
					if ((text4 != "" && text4.Substring(text4.Length - 3).ToLowerInvariant() == "gif") || (text4 != "" && text4.Substring(text4.Length - 3).ToLowerInvariant() == "png"))
					{
						string text5 = text4.Substring(0, text4.Length - 18);
						string text6 = text4.Substring(text4.Length - 18, 15);
						if (File.Exists(text5 + "Video\\" + text6 + "mp4"))
						{
							text4 = text5 + "Video\\" + text6 + "mp4";
						}
					}
					break;
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
					break;
				}
				MainData.SUploadBanner(currentBannerIndex.ToString(), CurrentBannerFontLines.ToString(), CurrentBannerFontSpeed.ToString(), text4);
				break;
			}
			case LCDPage.Clock:
				MainData.SetRegKey("LCD", "ClockType", CurrentClockType, Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LCD", "ClockStyleType", clocktype, Microsoft.Win32.RegistryValueKind.String);
				// The stored clock type is passed minus one, so clock type 1 is sent as 0.
				MainData.SetSClockStyle(CurrentClockType - 1, clocktype);
				break;
			case LCDPage.Weather:
				// Nullable bool ToString stores True, False, or an empty string for an
				// indeterminate box. The stored Location is cleared on every apply.
				MainData.SetRegKey("LCD", "WeatherSwitch", ckbWeather.IsChecked.ToString(), Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LCD", "Location", "", Microsoft.Win32.RegistryValueKind.String);
				// When bUpdateWeather is set, the labels show a waiting message until new weather
				// data fills them.
				if (bUpdateWeather)
				{
					LCD_Weather_LastUpdateTime.Text = "";
					LCD_Weather_Location.Text = "Getting informations";
				}
				// An indeterminate checkbox counts as off here.
				MainData.SetSWeather(ckbWeather.IsChecked == true);
				break;
			default:
				// The working selection list becomes the committed list before it is saved and
				// sent.
				check_list = temp_check_list;
				MainData.SetRegKey("LCD", "HM_list", check_list, Microsoft.Win32.RegistryValueKind.String);
				// The CPU name comes first from the LED section via MainData. The text before the
				// first INTEL match, or else the first AMD match, is dropped; the match is
				// case-insensitive through ToUpper. Example: "ABC Intel X" becomes "Intel X". A
				// name containing neither word sends no CPU image.
				if (ckbHMStatus_CPU.IsChecked == true)
				{
					string text7 = "";
					if (MainData.GetRegKey("LED", "App.CPU_Name") != "")
					{
						text7 = MainData.GetRegKey("LED", "App.CPU_Name");
						int num4 = -1;
						if (num4 == -1)
						{
							num4 = text7.ToUpper().IndexOf("INTEL");
						}
						if (num4 == -1)
						{
							num4 = text7.ToUpper().IndexOf("AMD");
						}
						if (num4 != -1)
						{
							text7 = text7.Substring(num4);
							StatusImgTrans(text7, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\D_CPU");
						}
					}
					// Reached when the LED section gave no name; a nonempty name without a vendor
					// match does not reach it. The component key value goes through the same
					// vendor trim.
					if (string.IsNullOrEmpty(text7))
					{
						text7 = CS_CommonAPI.C_Registry.GetKeyValue("Component\\M-VISION DASHBOARD", "App.CPU_Name");
						int num6 = -1;
						if (num6 == -1)
						{
							num6 = text7.ToUpper().IndexOf("INTEL");
						}
						if (num6 == -1)
						{
							num6 = text7.ToUpper().IndexOf("AMD");
						}
						if (num6 != -1)
						{
							text7 = text7.Substring(num6);
							StatusImgTrans(text7, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\D_CPU");
						}
					}
				}
				// The GPU name is used untrimmed, and StatusImgTrans is called even if both
				// lookups return empty.
				if (ckbHMStatus_GPU.IsChecked == true)
				{
					string str = "";
					str = MainData.GetRegKey("LED", "App.VGA_Name");
					if (string.IsNullOrEmpty(str))
					{
						str = CS_CommonAPI.C_Registry.GetKeyValue("Component\\M-VISION DASHBOARD", "App.VGA_Name");
					}
					StatusImgTrans(str, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\D_VGA");
				}
				if (ckbHMStatus_DDR.IsChecked == true)
				{
					// With no stored DDR info, a packet goes to DataCenter.ComponentID: the six
					// fixed bytes followed by the UTF-8 bytes of an empty string, so it holds just
					// those six bytes. StatusImgTrans then reads whatever value the registry holds
					// at that moment.
					if (string.IsNullOrEmpty(MainData.GetRegKey("LED", "App.DDR_Info")))
					{
						byte[] src = new byte[6] { 4, 4, 8, 3, 5, 15 };
						string s = "";
						byte[] bytes = Encoding.UTF8.GetBytes(s);
						byte[] array = new byte[src.Length + bytes.Length];
						Buffer.BlockCopy(src, 0, array, 0, src.Length);
						Buffer.BlockCopy(bytes, 0, array, src.Length, bytes.Length);
						CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, array);
					}
					StatusImgTrans(MainData.GetRegKey("LED", "App.DDR_Info"), MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\D_DDR");
				}
				// For design 4 with no frame color saved under the component key, a customize
				// panel is built from the current colors, font and direction. Its OK handler is
				// then run with null arguments, before the monitor list is sent.
				if (CurrentHWDesignIndex == 4 && string.IsNullOrEmpty(CS_CommonAPI.C_Registry.GetKeyValue("Component\\Mystic Light\\LCD", "CurrentHWFrameColorR")))
				{
					MainData.Panel_HWCustomize = new UC_Panel_HWCustomize();
					MainData.Panel_HWCustomize.SetPara(Panel_DirectionSetting.CurrentDirection, CurrentHWFrameColorR, CurrentHWFrameColorG, CurrentHWFrameColorB, CurrentHWFontColorR, CurrentHWFontColorG, CurrentHWFontColorB, CurrentHWFontType);
					MainData.Panel_HWCustomize.Button_OK_Click(null, null);
				}
				// The design index is sent with the list and saved to the registry afterwards.
				MainData.SetShowSHWMonitor(check_list, CurrentHWDesignIndex.ToString());
				MainData.SetRegKey("LCD", "CurrentHWDesignIndex", CurrentHWDesignIndex, Microsoft.Win32.RegistryValueKind.String);
				break;
			}
		}

		/// <summary>
		/// Each group header checkbox only shows or hides its group grid. The item selections
		/// inside are left as they are.
		/// </summary>
		private void CkbHWM_Temperature_Checked(object sender, RoutedEventArgs e)
		{
			gridHW_Temperature.Visibility = Visibility.Visible;
		}

		private void CkbHWM_Temperature_Unchecked(object sender, RoutedEventArgs e)
		{
			gridHW_Temperature.Visibility = Visibility.Collapsed;
		}

		private void CkbHWM_FanSpeed_Checked(object sender, RoutedEventArgs e)
		{
			gridHW_FanSpeed.Visibility = Visibility.Visible;
		}

		private void CkbHWM_FanSpeed_Unchecked(object sender, RoutedEventArgs e)
		{
			gridHW_FanSpeed.Visibility = Visibility.Collapsed;
		}

		private void CkbHWM_Voltage_Checked(object sender, RoutedEventArgs e)
		{
			gridHW_Voltage.Visibility = Visibility.Visible;
		}

		private void CkbHWM_Voltage_Unchecked(object sender, RoutedEventArgs e)
		{
			gridHW_Voltage.Visibility = Visibility.Collapsed;
		}

		private void CkbHWM_HMStatus_Checked(object sender, RoutedEventArgs e)
		{
			gridHW_HMStatus.Visibility = Visibility.Visible;
		}

		private void CkbHWM_HMStatus_Unchecked(object sender, RoutedEventArgs e)
		{
			gridHW_HMStatus.Visibility = Visibility.Collapsed;
		}

		private void CkbHWM_Performance_Checked(object sender, RoutedEventArgs e)
		{
			gridHW_Performance.Visibility = Visibility.Visible;
		}

		private void CkbHWM_Performance_Unchecked(object sender, RoutedEventArgs e)
		{
			gridHW_Performance.Visibility = Visibility.Collapsed;
		}

		private void CkbTemperature_Checked(object sender, RoutedEventArgs e)
		{
			// bInitial is false while a handler unchecks a box itself, so the event raised by that
			// change returns here at once.
			if (!bInitial)
			{
				return;
			}
			// When HMlist_GetCheckedCount returns true, the new check is undone. The ChooseUp5
			// label takes the 235,44,67 brush, and the box is unchecked with bInitial cleared, so
			// the Unchecked handler neither resets that brush nor refreshes.
			if (HMlist_GetCheckedCount())
			{
				LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
				bInitial = false;
				((CheckBox)sender).IsChecked = false;
				bInitial = true;
				return;
			}
			int num = CkbTemperature_GetCheckedCount();
			// The header label comes from the group checkbox's template and shows the group count,
			// such as "Temperature (3)" with three items checked, or the bare name at zero.
			// FindName needs the template to be applied.
			if (num > 0)
			{
				((Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature)).Content = "Temperature (" + num + ")";
			}
			else
			{
				((Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature)).Content = "Temperature";
			}
			// UI_Refresh and CheckHMlist run only after an accepted change.
			UI_Refresh();
			CheckHMlist();
		}

		private void CkbTemperature_Unchecked(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			// Any uncheck returns the ChooseUp5 label to the 85,94,107 brush, replacing the brush
			// set when a check was undone.
			LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
			int num = CkbTemperature_GetCheckedCount();
			if (num > 0)
			{
				((Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature)).Content = "Temperature (" + num + ")";
			}
			else
			{
				((Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature)).Content = "Temperature";
			}
			UI_Refresh();
			CheckHMlist();
		}

		/// <summary>
		/// Counts the thirteen temperature items. A null (indeterminate) box is not counted, since
		/// only == true adds one.
		/// </summary>
		private int CkbTemperature_GetCheckedCount()
		{
			int num = 0;
			if (ckbTemperature_CPU_CORE.IsChecked == true)
			{
				num++;
			}
			if (ckbTemperature_CPU_Socket.IsChecked == true)
			{
				num++;
			}
			if (ckbTemperature_System.IsChecked == true)
			{
				num++;
			}
			if (ckbTemperature_MOS.IsChecked == true)
			{
				num++;
			}
			if (ckbTemperature_PCH.IsChecked == true)
			{
				num++;
			}
			if (ckbTemperature_PCIE1.IsChecked == true)
			{
				num++;
			}
			if (ckbTemperature_PCIE2.IsChecked == true)
			{
				num++;
			}
			if (ckbTemperature_CHIPSETA.IsChecked == true)
			{
				num++;
			}
			if (ckbTemperature_CHIPSETB.IsChecked == true)
			{
				num++;
			}
			if (ckbTemperature_M21.IsChecked == true)
			{
				num++;
			}
			if (ckbTemperature_M23.IsChecked == true)
			{
				num++;
			}
			if (ckbTemperature_TSEN1.IsChecked == true)
			{
				num++;
			}
			if (ckbTemperature_TSEN2.IsChecked == true)
			{
				num++;
			}
			return num;
		}

		private void CkbFanSpeed_Checked(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			// Uses the same undo-or-accept flow as the temperature handler, for the fan-speed
			// group.
			if (HMlist_GetCheckedCount())
			{
				LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
				bInitial = false;
				((CheckBox)sender).IsChecked = false;
				bInitial = true;
				return;
			}
			int num = CkbFanSpeed_GetCheckedCount();
			if (num > 0)
			{
				((Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed)).Content = "Fan Speed (" + num + ")";
			}
			else
			{
				((Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed)).Content = "Fan Speed";
			}
			UI_Refresh();
			CheckHMlist();
		}

		private void CkbFanSpeed_Unchecked(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
			int num = CkbFanSpeed_GetCheckedCount();
			if (num > 0)
			{
				((Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed)).Content = "Fan Speed (" + num + ")";
			}
			else
			{
				((Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed)).Content = "Fan Speed";
			}
			UI_Refresh();
			CheckHMlist();
		}

		/// <summary>
		/// Counts the twelve fan items: CPU, two pumps, eight system fans and WFLOW.
		/// </summary>
		private int CkbFanSpeed_GetCheckedCount()
		{
			int num = 0;
			if (ckbFanSpeed_CPU.IsChecked == true)
			{
				num++;
			}
			if (ckbFanSpeed_PUMP1.IsChecked == true)
			{
				num++;
			}
			if (ckbFanSpeed_PUMP2.IsChecked == true)
			{
				num++;
			}
			if (ckbFanSpeed_System1.IsChecked == true)
			{
				num++;
			}
			if (ckbFanSpeed_System2.IsChecked == true)
			{
				num++;
			}
			if (ckbFanSpeed_System3.IsChecked == true)
			{
				num++;
			}
			if (ckbFanSpeed_System4.IsChecked == true)
			{
				num++;
			}
			if (ckbFanSpeed_System5.IsChecked == true)
			{
				num++;
			}
			if (ckbFanSpeed_System6.IsChecked == true)
			{
				num++;
			}
			if (ckbFanSpeed_System7.IsChecked == true)
			{
				num++;
			}
			if (ckbFanSpeed_System8.IsChecked == true)
			{
				num++;
			}
			if (ckbFanSpeed_WFLOW.IsChecked == true)
			{
				num++;
			}
			return num;
		}

		private void CkbVoltage_Checked(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			// The voltage group uses the same flow, and its header count is at most two.
			if (HMlist_GetCheckedCount())
			{
				LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
				bInitial = false;
				((CheckBox)sender).IsChecked = false;
				bInitial = true;
				return;
			}
			int num = CkbVoltage_GetCheckedCount();
			if (num > 0)
			{
				((Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage)).Content = "Voltage (" + num + ")";
			}
			else
			{
				((Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage)).Content = "Voltage";
			}
			UI_Refresh();
			CheckHMlist();
		}

		private void CkbVoltage_Unchecked(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
			int num = CkbVoltage_GetCheckedCount();
			if (num > 0)
			{
				((Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage)).Content = "Voltage (" + num + ")";
			}
			else
			{
				((Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage)).Content = "Voltage";
			}
			UI_Refresh();
			CheckHMlist();
		}

		/// <summary>
		/// Counts the two voltage items, CPU and DDR.
		/// </summary>
		private int CkbVoltage_GetCheckedCount()
		{
			int num = 0;
			if (ckbVoltage_CPU.IsChecked == true)
			{
				num++;
			}
			if (ckbVoltage_DDR.IsChecked == true)
			{
				num++;
			}
			return num;
		}

		private void CkbHMStatus_Checked(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			// Uses the same flow as the temperature handler, for the hardware-status group.
			if (HMlist_GetCheckedCount())
			{
				LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
				bInitial = false;
				((CheckBox)sender).IsChecked = false;
				bInitial = true;
				return;
			}
			int num = CkbStatus_GetCheckedCount();
			if (num > 0)
			{
				((Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus)).Content = "Hardware Status (" + num + ")";
			}
			else
			{
				((Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus)).Content = "Hardware Status";
			}
			UI_Refresh();
			CheckHMlist();
		}

		private void CkbHMStatus_Unchecked(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
			int num = CkbStatus_GetCheckedCount();
			if (num > 0)
			{
				((Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus)).Content = "Hardware Status (" + num + ")";
			}
			else
			{
				((Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus)).Content = "Hardware Status";
			}
			UI_Refresh();
			CheckHMlist();
		}

		/// <summary>
		/// Counts up to three. These same boxes choose which StatusImgTrans calls Apply makes for
		/// CPU, DDR and GPU.
		/// </summary>
		private int CkbStatus_GetCheckedCount()
		{
			int num = 0;
			if (ckbHMStatus_CPU.IsChecked == true)
			{
				num++;
			}
			if (ckbHMStatus_DDR.IsChecked == true)
			{
				num++;
			}
			if (ckbHMStatus_GPU.IsChecked == true)
			{
				num++;
			}
			return num;
		}

		private void CkbPerformance_Checked(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			// Uses the same undo-or-accept flow as the temperature handler, for the performance
			// group.
			if (HMlist_GetCheckedCount())
			{
				LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
				bInitial = false;
				((CheckBox)sender).IsChecked = false;
				bInitial = true;
				return;
			}
			int num = CkbPerformance_GetCheckedCount();
			if (num > 0)
			{
				((Label)ckbHWM_Performance.Template.FindName("_Label", ckbHWM_Performance)).Content = "Performance (" + num + ")";
			}
			else
			{
				((Label)ckbHWM_Performance.Template.FindName("_Label", ckbHWM_Performance)).Content = "Performance";
			}
			UI_Refresh();
			CheckHMlist();
		}

		private void CkbPerformance_Unchecked(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}
			LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
			int num = CkbPerformance_GetCheckedCount();
			if (num > 0)
			{
				((Label)ckbHWM_Performance.Template.FindName("_Label", ckbHWM_Performance)).Content = "Performance (" + num + ")";
			}
			else
			{
				((Label)ckbHWM_Performance.Template.FindName("_Label", ckbHWM_Performance)).Content = "Performance";
			}
			UI_Refresh();
			CheckHMlist();
		}

		/// <summary>
		/// Counts the five performance items, giving a result from zero to five.
		/// </summary>
		private int CkbPerformance_GetCheckedCount()
		{
			int num = 0;
			if (ckbPerformance_CPU.IsChecked == true)
			{
				num++;
			}
			if (ckbPerformance_GPU.IsChecked == true)
			{
				num++;
			}
			if (ckbPerformance_VRAM.IsChecked == true)
			{
				num++;
			}
			if (ckbPerformance_RAM.IsChecked == true)
			{
				num++;
			}
			if (ckbPerformance_FPS.IsChecked == true)
			{
				num++;
			}
			return num;
		}
	}
}
