/*
 * Builds the middle editing area for the selected part. It first resets a large set of controls to
 * a baseline layout and picks a colour palette. It then maps the given device id through a define
 * list and switches on the result to build one preview panel, placed in Canvas_DevicePanel or, for
 * per-key style devices, in Canvas_DevicePanel_PerKey. If the main canvas is still empty, a
 * generic panel is chosen from the type string, and the first child is resized at the end. Along
 * the way it sets bRainbowSelect, stops earlier hardware polling tasks through shared flags, and
 * starts new tasks that feed registry values back into the UI through the dispatcher. It finishes
 * by settling the masks, the enabling of the sync check boxes, and a call to MiddleZoneState.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using UC_Mystic_Light.Animation_3rd;
using UC_Mystic_Light.Animation_Sync;
using UC_Mystic_Light.Animation_VGA;

namespace UC_Mystic_Light
{
	/// <summary>
	/// MainWindow.xaml 的互動邏輯
	/// </summary>
	public partial class MainWindow : UserControl
	{

		/// <summary>
		/// Rebuilds the middle area for one selection. `type` is matched by the first switch and by
		/// the fallback switch. `main_device` is translated through DataCenter.List_FileUI_Define
		/// into the key of the big device switch. StartIndex is only passed to the ambient-link
		/// check; the part inspected everywhere else is
		/// MainData.List_PartItem[CurrentPartStartIndex]. The method touches WPF controls directly,
		/// so callers must be on the UI thread, and it can block briefly with Thread.Sleep while
		/// stopping pollers.
		/// </summary>
		public void SetMiddleImage(string type, string main_device, int StartIndex)
		{
			// A CurrentPartStartIndex of -1 means no part is selected. Then neither branch runs,
			// and the device combo, palette, style section and device canvas keep whatever
			// visibility the previous call left them with. The palette section further down guards
			// the same part with the equivalent test `> -1`.
			if (CurrentPartStartIndex != -1)
			{
				// Parts on the NUC126_MB800 chip, or with ItemType T0E, T14, T15, T16 or T17, get
				// no device combo. None of the standard layout below is restored for them. Later
				// code gives NUC126_MB800, T16 and T17 parts their own per-key layout.
				if (MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.NUC126_MB800
						|| MainData.List_PartItem[CurrentPartStartIndex].ItemType == "T0E"
						|| MainData.List_PartItem[CurrentPartStartIndex].ItemType == "T14"
						|| MainData.List_PartItem[CurrentPartStartIndex].ItemType == "T15"
						|| MainData.List_PartItem[CurrentPartStartIndex].ItemType == "T16"
						|| MainData.List_PartItem[CurrentPartStartIndex].ItemType == "T17")
				{
					ComboBox_Device.Visibility = Visibility.Hidden;
				}
				else if (MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_1462&PID_1565"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_1462&PID_1601"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_0DB0&PID_1602"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_0DB0&PID_1604"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_0DB0&PID_1606"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_0DB0&PID_1608"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_0DB0&PID_2633"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_1462&PID_1603"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_0DB0&PID_1607"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_0DB0&PID_1801"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_0DB0&PID_2654"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_0DB0&PID_1605"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_0DB0&PID_8BA3"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_0DB0&PID_E77E"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_0DB0&PID_32C0"
							&& MainData.List_PartItem[CurrentPartStartIndex].MainDevice != "VID_0DB0&PID_8E9A"
							) // 非PerKey
				{
					// Restores the standard layout that per-key branches of an earlier call may
					// have hidden or moved: device combo, parameter scroller, palette, favourite
					// colours, the LED style label and combo, and the device canvas.
					ComboBox_Device.Visibility = Visibility.Visible;   // devicecombo
					ParameterScrollViewer.Visibility = Visibility.Visible;
					ColorPalette.Visibility = Visibility.Visible;      // 預設顏色
					tbFavoriteColor.Visibility = Visibility.Visible;
					canFavoriteColors.Visibility = Visibility.Visible;

					// Style Seciton
					tbxLEDStyle.Visibility = Visibility.Visible;
					// These are the standard positions of the style label and combo: left 87, tops
					// 344 and 404, so 60 units apart. Per-key branches move them to left 147 at
					// tops 300 and 363, and only this block puts them back. Keep both places
					// consistent when the layout changes.
					Border_tbxLEDStyle.Margin = new Thickness(87.0, 344.0, 0.0, 0.0);
					ComboBox_Style.Visibility = Visibility.Visible;
					ComboBox_Style.Margin = new Thickness(87.0, 404.0, 0.0, 0.0);
					rectMainStyleLine.Visibility = Visibility.Visible;
					Border_tbxLEDStyle.Visibility = Visibility.Visible;

					// Canvas_DevicePanel hosts the regular preview panel. Per-key devices draw in
					// Canvas_DevicePanel_PerKey instead, and Customize_Tip stays hidden for the
					// standard layout.
					Canvas_DevicePanel.Visibility = Visibility.Visible;
					Customize_Tip.Visibility = Visibility.Hidden;
				}
			}

			// From here to the palette choice, every call resets controls unconditionally to a
			// baseline. Apply and the sync check boxes are enabled, colour settings are shown, and
			// the AI-engine and dynamic-light masks are hidden. All per-key direction buttons and
			// advanced grids are hidden as well. The device branches below only switch on what
			// their device needs, so this reset keeps controls of a previously shown device from
			// leaking into the new one.
			grid_JARGB_V2_Advance_OneDevice.Visibility = Visibility.Hidden;
			Button_Customize.Visibility = Visibility.Hidden;

			// Apply is re-enabled on every call. Some mouse branches below disable it again when
			// PerKey_Button_Cancel is disabled.
			Button_Apply.IsEnabled = true;
			Button_Apply.Visibility = Visibility.Visible;
			GameSyncCheck.IsEnabled = true;
			CheckBox_EnableSwitch.IsEnabled = true;

			MainData.main_window.Grid_ColorSetting.Visibility = Visibility.Visible;
			MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;

			Grid_AIengine_Mask.Visibility = Visibility.Hidden;
			Grid_DynamicLight_Mask.Visibility = Visibility.Hidden;

			// The per-key canvas is made visible for every device. Whether it shows anything
			// depends on whether a branch below adds a child to it, since its children are cleared
			// a few lines down.
			Canvas_DevicePanel_PerKey.Visibility = Visibility.Visible;
			Grid_WaveLength.Visibility = Visibility.Hidden;
			Border_tbDevice_PerKey.Visibility = Visibility.Hidden;
			Canvas_PerKey_Customized_Title.Visibility = Visibility.Hidden;
			rect_PerKeySplit.Visibility = Visibility.Hidden;

			PerKey_Button_Cancel.Visibility = Visibility.Hidden;
			grid_PerKeySetting_Basic.Visibility = Visibility.Hidden;
			RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
			RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
			// Left and right are the only per-key direction buttons left visible by default,
			// reached through MainData.main_window like the three music buttons below. Any other
			// directions have to be shown by the panel or branch that needs them.
			MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Visible;
			MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Visible;
			RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Hidden;
			RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Hidden;
			RadioButton_PerKey_Basic_clockwise_follow.Visibility = Visibility.Hidden;
			RadioButton_PerKey_Basic_counterclockwise_follow.Visibility = Visibility.Hidden;
			RadioButton_PerKey_Basic_inner.Visibility = Visibility.Hidden;
			RadioButton_PerKey_Basic_return.Visibility = Visibility.Hidden;
			RadioButton_PerKey_Basic_outward_horizon.Visibility = Visibility.Hidden;
			RadioButton_PerKey_Basic_inward_horizon.Visibility = Visibility.Hidden;
			RadioButton_PerKey_Basic_outward_ripple.Visibility = Visibility.Hidden;
			RadioButton_PerKey_Basic_inward_ripple.Visibility = Visibility.Hidden;
			RadioButton_PerKey_Basic_1key_reactive.Visibility = Visibility.Hidden;
			RadioButton_PerKey_Basic_9key_reactive.Visibility = Visibility.Hidden;
			MainData.main_window.RadioButton_PerKey_Basic_music_vertical.Visibility = Visibility.Hidden;
			MainData.main_window.RadioButton_PerKey_Basic_music_separate.Visibility = Visibility.Hidden;
			MainData.main_window.RadioButton_PerKey_Basic_music_horizontal.Visibility = Visibility.Hidden;
			grid_PerKey_Customize_Introduction.Visibility = Visibility.Hidden;

			// The advanced direction, wave, radar, random-colour, brightness and CPU temperature
			// grids are hidden here for every device; nothing later in this method shows them
			// again.
			Grid_PerKeyTool.Visibility = Visibility.Hidden;
			grid_PerKeySetting_Advanced.Visibility = Visibility.Hidden;
			grid_PerKeySetting.Visibility = Visibility.Hidden;
			Grid_Direction_Advanced.Visibility = Visibility.Hidden;
			Grid_Direction_Advanced_Wave.Visibility = Visibility.Hidden;
			Grid_Direction_Advanced_Radar.Visibility = Visibility.Hidden;
			Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Hidden;
			Grid_Brightness_Advanced.Visibility = Visibility.Hidden;
			Grid_Brightness.Visibility = Visibility.Hidden;
			Grid_CPUTemp.Visibility = Visibility.Hidden;

			// Sets fixed geometry for the per-key settings grid (left 367, top 350, 950 wide, 650
			// high) and zero margins for the advanced grids. Resetting them on each call undoes
			// any repositioning made while another device was shown.
			grid_PerKeySetting.Margin = new Thickness(367, 350, 0, 0);
			grid_PerKeySetting.Height = 650;
			grid_PerKeySetting.Width = 950;
			grid_PerKeySetting_Advanced.Margin = new Thickness(0, 0, 0, 0);
			Canvas_ColorSetting_Advanced.Margin = new Thickness(0, 0, 0, 0);

			Customize_Tip.Visibility = Visibility.Hidden;
			// Both canvases are emptied here, so each call starts from zero children. This lets
			// cached per-key panels such as Panel_PerKey or Panel_4Zone be added again below,
			// because a WPF element can have only one parent and clearing detaches it from the
			// earlier call's canvas. It also makes the later `Children.Count == 0` test mean that
			// no device branch added a regular panel in this call.
			Canvas_DevicePanel.Children.Clear();
			// The device canvas starts enabled and fully opaque. Several Trident cases disable it
			// again after adding their panel.
			Canvas_DevicePanel.IsEnabled = true;
			Canvas_DevicePanel_PerKey.Children.Clear();
			Canvas_DevicePanel.Opacity = 1.0;

			// The ambient-link check and update are isolated, so a failure only writes an error
			// log entry and the rest of the layout is still built.
			try
			{
				SetAmbientLinkShow(MainData.CheckAmbientLinkSupportDevice(StartIndex));
			}
			catch (Exception ex)
			{
				MainData.LogMessage.WriteErrLog("-SetAmbientLinkShow Error:" + ex.ToString());
			}

			// This second reset block hides the extra OLED, VGA OLED, persistence and SmartRGB
			// buttons with their borders. It also hides the sliders, the direction and GK30
			// combos, the NXG radio buttons, the info border, the glow-sync mask and the
			// normal-device grid. Individual device cases turn back on only what they use, for
			// example Button_OLED for MS-7B10_1 or canComboDirection for several keyboards and
			// mice.
			ComboBox_Device_B926.Visibility = Visibility.Hidden;
			CheckBox_Flip.Visibility = Visibility.Hidden;
			Button_OLED.Visibility = Visibility.Hidden;
			Button_OLED2.Visibility = Visibility.Hidden;
			Button_OLED3.Visibility = Visibility.Hidden;
			Button_VGA_OLED.Visibility = Visibility.Hidden;
			Button_VGA_Persistence.Visibility = Visibility.Hidden;
			Button_SmartRGB.Visibility = Visibility.Hidden;
			Border_tbOLED.Visibility = Visibility.Hidden;
			Border_tbOLED2.Visibility = Visibility.Hidden;
			Border_tbOLED3.Visibility = Visibility.Hidden;
			Border_tbVGA_OLED.Visibility = Visibility.Hidden;
			Border_tbVGA_Persistence.Visibility = Visibility.Hidden;
			Border_tbSmartRGB.Visibility = Visibility.Hidden;
			canCycleNumber.Visibility = Visibility.Hidden;
			Slider_Speed.Visibility = Visibility.Hidden;
			Slider_Brightness.Visibility = Visibility.Hidden;
			Slider_FadeOut.Visibility = Visibility.Hidden;
			canComboDirection.Visibility = Visibility.Hidden;
			canGK30Combo.Visibility = Visibility.Hidden;
			border_NXG.Visibility = Visibility.Hidden;
			rdb_NXG_On.Visibility = Visibility.Hidden;
			border_NXG_On.Visibility = Visibility.Hidden;
			rdb_NXG_Off.Visibility = Visibility.Hidden;
			border_NXG_Off.Visibility = Visibility.Hidden;
			border_Info.Visibility = Visibility.Hidden;
			Border_Monitor_GlowSync.Visibility = Visibility.Hidden;
			MonitorGlowSyncMask.Visibility = Visibility.Hidden;
			JargbV2_canCycleNumber.Visibility = Visibility.Hidden;
			// The normal-device grid is only hidden here, never cleared. Its child therefore
			// survives between calls, and the VID_0DB0&PID_1F1E case shows it again.
			grid_NormalDevice.Visibility = Visibility.Hidden;

			// Records whether any of the three hardware polling loops (GM50, GM11, GM30) was
			// running, then clears all three flags. Each loop tests its flag in its while
			// condition and sleeps 100 ms per round. The 100 ms wait gives a running loop one
			// cycle to see false and exit before a case below may start a new loop that clears and
			// reads the same registry value. When no flag was set, there is no wait.
			bool deviceHWMonitorRun = bGM50HW_Monitor || bGM11HW_Monitor || bGM30HW_Monitor;
			bGM50HW_Monitor = false;
			bGM11HW_Monitor = false;
			bGM30HW_Monitor = false;
			if (deviceHWMonitorRun)
			{
				Thread.Sleep(100);
			}

			// Translates the incoming device id into the switch key. Each define entry is a
			// comma-separated string: field 1 is compared with main_device, and on the first match
			// field 0 replaces it. For example, an entry "Name,Id" with main_device "Id" makes the
			// switch test "Name". Without a match, deviceName stays the raw id, which is how the
			// VID/PID and hex-style ids reach their cases. Every entry needs at least two fields,
			// because dataItem[1] is read unconditionally.
			var deviceName = main_device;
			for (int define_index = 0; define_index < DataCenter.List_FileUI_Define.Count; define_index++)
			{
				var dataItem = DataCenter.List_FileUI_Define[define_index].Split(',');
				if (dataItem[1] == deviceName)
				{
					deviceName = dataItem[0];
					break;
				}
			}

			// Chooses the colour palette. A few specific parts get ColorPalette2 with a colour
			// type; per-key ids, NUC126_MB800, ITE10, T16 and T17 get neither palette; everything
			// else gets the regular ColorPalette. The tests run in order, so a part matching an
			// earlier test never reaches a later one. When no part is selected, both palettes keep
			// their previous state.
			if (CurrentPartStartIndex > -1)
			{
				if (MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.SIO6795 &&
					MainData.List_PartItem[CurrentPartStartIndex].DeviceName[0] == EnumDeviceName.MB_Gaming_LED)
				{
					ColorPalette.Visibility = Visibility.Hidden;
					ColorPalette2.Visibility = Visibility.Visible;
					// The SIO6795 chip paired with the MB_Gaming_LED device name takes the
					// alternative palette with colour type 0 and no rainbow block, the same setup
					// as the three ids in the next branch.
					ColorPalette2.ShowRainbowBlock(false);
					ColorPalette2.SetColorType(0); // 正常顆粒模式及RGB
				}
				else if (
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0D50" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0D11" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0B30"
					)
				{
					ColorPalette.Visibility = Visibility.Hidden;
					ColorPalette2.Visibility = Visibility.Visible;
					// For VID_0DB0&PID_0D11 this false is later overridden. Its device case calls
					// ShowRainbowBlock(true) after this section has run, so the order of the two
					// sections decides what that device shows.
					ColorPalette2.ShowRainbowBlock(false);
					ColorPalette2.SetColorType(0); // 正常顆粒模式及RGB
				}
				else if (
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0D2E"
					)
				{
					ColorPalette.Visibility = Visibility.Hidden;
					ColorPalette2.Visibility = Visibility.Visible;
					// Colour type 1 is used only for this id. ShowRainbowBlock is not called, so
					// the rainbow block keeps whatever state an earlier call gave it.
					ColorPalette2.SetColorType(1); // 小尖兵
				}
				else if (
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0B41" &&
					MainData.List_PartItem[CurrentPartStartIndex].ShowName == Multimedia.GK41_ShowName_Side
					)
				{
					// Only a part whose ShowName equals Multimedia.GK41_ShowName_Side gets colour
					// type 2. Other parts with the same VID_0DB0&PID_0B41 main device fall through
					// to the later tests.
					ColorPalette.Visibility = Visibility.Hidden;
					ColorPalette2.Visibility = Visibility.Visible;
					ColorPalette2.SetColorType(2); // 側邊條
				}
				else if (
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_1462&PID_1565" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_1462&PID_1601" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_1602" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_1604" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_1606" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_1608" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_2633" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_1462&PID_1603" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_1607" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_1801" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_2654" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_1605" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_04D9&PID_A31C" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_40C1" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_4C42" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_EA38" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_1462&PID_3FA4" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_DDD1" ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == Class_STRIKE_PRO_WIRELESS.DeviceID ||
					MainData.List_PartItem[CurrentPartStartIndex].MainDevice == Class_STRIKE_700_WIRELESS_8K_HE.DeviceID
					|| MainData.List_PartItem[CurrentPartStartIndex].MainDevice == Class_VERSA_PRO_WIRELESS.DeviceID
					|| MainData.List_PartItem[CurrentPartStartIndex].MainDevice == Class_VERSA_300_WIRELESS_8K.DeviceID)
				{
					ColorPalette.Visibility = Visibility.Hidden;
					ColorPalette2.Visibility = Visibility.Hidden;
				}
				else if (
					 MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.NUC126_MB800
					)
				{
					ColorPalette.Visibility = Visibility.Hidden;
					ColorPalette2.Visibility = Visibility.Hidden;
				}
				else if (
					 MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.ITE10
					)
				{
					ColorPalette.Visibility = Visibility.Hidden;
					ColorPalette2.Visibility = Visibility.Hidden;
				}
				else if (MainData.List_PartItem[CurrentPartStartIndex].ItemType == "T16")
				{
					ColorPalette.Visibility = Visibility.Hidden;
					ColorPalette2.Visibility = Visibility.Hidden;
				}
				else if (MainData.List_PartItem[CurrentPartStartIndex].ItemType == "T17")
				{
					ColorPalette.Visibility = Visibility.Hidden;
					ColorPalette2.Visibility = Visibility.Hidden;
				}
				else
				{
					// Fallback for every other selected part: the regular palette is shown and the
					// alternative one hidden.
					ColorPalette2.Visibility = Visibility.Hidden;
					ColorPalette.Visibility = Visibility.Visible;
				}
			}

			// bRainbowSelect is rebuilt from false on every call. The type switch can set it for
			// some platforms, and the device switch afterwards may set it true or back to false;
			// the value left at the end is this call's result. For example, type "Style_Button_MB"
			// on a platform whose MKT contains "Z790" sets it true, but a deviceName of
			// "MS-7E02_1" then resets it to false. bDirectionSelect is only cleared here.
			bRainbowSelect = false;
			bDirectionSelect = false;

			// Only the two listed style buttons do anything in this switch. They enable the
			// rainbow option when the platform's MKT string contains Z790, B760, X670 or B650, and
			// IndexOf is case-sensitive, so a lower-case name would not match. Every other listed
			// type is a no-op, and an unlisted type falls to default.
			switch (type)
			{
				case "Style_Button_MB":
					if (DataCenter.PlatformInfo.MKT.IndexOf("Z790") > -1 || DataCenter.PlatformInfo.MKT.IndexOf("B760") > -1 || DataCenter.PlatformInfo.MKT.IndexOf("X670") > -1 || DataCenter.PlatformInfo.MKT.IndexOf("B650") > -1)
					{
						bRainbowSelect = true;
					}
					break;
				case "Style_Button_SPB":
					if (DataCenter.PlatformInfo.MKT.IndexOf("Z790") > -1 || DataCenter.PlatformInfo.MKT.IndexOf("B760") > -1 || DataCenter.PlatformInfo.MKT.IndexOf("X670") > -1 || DataCenter.PlatformInfo.MKT.IndexOf("B650") > -1)
					{
						bRainbowSelect = true;
					}
					break;
				case "Style_Button_NB":
					break;
				case "Style_Button_VGA":
					break;
				case "Style_Button_SLI":
					break;
				case "Style_Button_SSD":
					break;
				case "Style_Button_Fan":
					break;
				case "Style_Button_HUB":
					break;
				case "Style_Button_DRAM":
					break;
				case "Style_Button_PCIE":
					break;
				case "Style_Button_KeyBoard":
					break;
				case "Style_Button_Earphone":
					break;
				case "Style_Button_Mousemat":
					break;
				case "Style_Button_Mouse":
					break;
				case "Style_Button_EarphoneStand":
					break;
				case "Style_Button_Monitor":
					break;
				case "Style_Button_Gamepad":
					break;
				case "Style_Button_ZZJ_MNT":
					break;
				case "Style_Button_USBDevice":
					break;
				case "Style_Button_BlocksFan":
					break;
				case "Style_Button_Liberator":
					break;
				case "Style_Button_Router":
					break;
				default:
					// An unlisted type, such as "Sync", which is tested again near the end,
					// switches to the synchronized layout when the AllSync check box is checked.
					// Both palettes and the style section are hidden, the per-key settings grid is
					// shown, and the AI-engine mask follows Check_AIEngine_Status. A false status
					// gives Collapsed here, not Hidden as elsewhere.
					if (AllSync.IsChecked == true)
					{
						bRainbowSelect = false;
						ColorPalette2.Visibility = Visibility.Hidden;
						ColorPalette.Visibility = Visibility.Hidden;
						rectMainStyleLine.Visibility = Visibility.Hidden;
						rect_PerKeySplit.Visibility = Visibility.Visible;

						tbxLEDStyle.Visibility = Visibility.Hidden;
						ComboBox_Style.Visibility = Visibility.Hidden;
						grid_PerKeySetting.Visibility = Visibility.Visible;
						Grid_AIengine_Mask.Visibility = Check_AIEngine_Status() == true ? Visibility.Visible : Visibility.Collapsed;
					}
					break;
			}

			// SLI types bypass the device-name switch entirely: the selected part's chip picks one
			// of two SLI panels, both sized 1208 by 1005. Other chips, or no selected part, add no
			// panel, and the fallback switch has no SLI case, so the canvas then stays empty. The
			// mask checks at the end of the else branch are also skipped, leaving the baseline
			// from the top of the method.
			if (type == "Style_Button_SLI")
			{
				if (CurrentPartStartIndex > -1)
				{
					if (MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.NV2)
					{
						Panel_SLI = new Animation_VGA.UC_Panel_SLI();
						Panel_SLI.Width = 1208;
						Panel_SLI.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_SLI);
					}
					else if (MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.NV)
					{
						Panel_SLI1 = new Animation_VGA.UC_Panel_SLI1();
						Panel_SLI1.Width = 1208;
						Panel_SLI1.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_SLI1);
					}
				}
			}
			else
			{
				// Main device switch keyed by the mapped deviceName. Each case builds a fresh
				// preview panel, stores it in its own field and adds at most one child to
				// Canvas_DevicePanel, or to Canvas_DevicePanel_PerKey for per-key devices. Many
				// cases also set bRainbowSelect or show extra buttons. Cases that only set
				// bRainbowSelect add nothing, which lets the fallback switch after this one pick a
				// generic panel from the type.
				switch (deviceName)
				{
					case "X299 GAMING M7 ACK":
						{
							Panel_7A90_1 = new Animation_MB.UC_Panel_7A90_1();
							Canvas_DevicePanel.Children.Add(Panel_7A90_1);
						}
						break;
					case "X299 XPOWER GAMING AC":
						{
							Panel_7A91_1 = new Animation_MB.UC_Panel_7A91_1();
							// Shifts this panel 100 units right inside the canvas. The final
							// resize changes only width and height, so this offset survives it.
							Canvas.SetLeft(Panel_7A91_1, 100);
							Canvas_DevicePanel.Children.Add(Panel_7A91_1);
						}
						break;
					case "X299 SLI PLUS":
						{
							Panel_7A93_1 = new Animation_MB.UC_Panel_7A93_1();
							Canvas_DevicePanel.Children.Add(Panel_7A93_1);
						}
						break;
					case "X299 RAIDER":
					case "X299-S01":
						{
							Panel_7A94_1 = new Animation_MB.UC_Panel_7A94_1();
							Canvas_DevicePanel.Children.Add(Panel_7A94_1);
						}
						break;
					case "MS-7A94_2":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							// Panels that take deviceName in their constructor receive the mapped
							// key, here "MS-7A94_2", not the raw main_device.
							Panel_7A94_2 = new Animation_MB.UC_Panel_7A94_2(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7A94_2);
						}
						break;
					case "X299 GAMING PRO CARBON":
					case "X299 GAMING PRO CARBON AC":
						{
							Panel_7A95_1 = new Animation_MB.UC_Panel_7A95_1();
							Canvas_DevicePanel.Children.Add(Panel_7A95_1);
						}
						break;
					case "X299M-A PRO":
						{
							Panel_7B40_1 = new Animation_MB.UC_Panel_7B40_1();
							Canvas_DevicePanel.Children.Add(Panel_7B40_1);
						}
						break;
					case "X299 TOMAHAWK":
					case "X299 TOMAHAWK AC":
						{
							Panel_7B05_1 = new Animation_MB.UC_Panel_7B05_1();
							Canvas_DevicePanel.Children.Add(Panel_7B05_1);
						}
						break;
					case "X299 TOMAHAWK ARCTIC":
					case "X299 TOMAHAWK ARCTIC AC":
						{
							Panel_7B05_2 = new Animation_MB.UC_Panel_7B05_2();
							Canvas_DevicePanel.Children.Add(Panel_7B05_2);
						}
						break;
					case "X299M GAMING PRO CARBON AC":
						{
							Panel_7B06_1 = new Animation_MB.UC_Panel_7B06_1();
							Canvas_DevicePanel.Children.Add(Panel_7B06_1);
						}
						break;
					case "MS-7C06_1":
						{
							Panel_7C06_1_X299 = new Animation_MB.UC_Panel_7C06_1_X299(deviceName);
							// This and several other board panels expose three callbacks, wired to
							// the window's ImageMouseEnter, ImageMouseLeave and ImageChecked
							// handlers. A new panel is constructed on every call, so each
							// subscription belongs to that one instance.
							Panel_7C06_1_X299.MouseEnterCallback += ImageMouseEnter;
							Panel_7C06_1_X299.MouseLeaveCallback += ImageMouseLeave;
							Panel_7C06_1_X299.CheckedCallback += ImageChecked;
							// The 1208 by 1005 size set here is overwritten by the 1360 by 800
							// resize applied to the first device-canvas child at the end of the
							// method.
							Panel_7C06_1_X299.Width = 1208;
							Panel_7C06_1_X299.Height = 1005;
							Canvas_DevicePanel.Children.Add(Panel_7C06_1_X299);
						}
						break;
					case "MS-7C05_1":
						{
							Panel_7C05_1_X299M = new Animation_MB.UC_Panel_7C05_1_X299M(deviceName);
							Panel_7C05_1_X299M.MouseEnterCallback += ImageMouseEnter;
							Panel_7C05_1_X299M.MouseLeaveCallback += ImageMouseLeave;
							Panel_7C05_1_X299M.CheckedCallback += ImageChecked;
							Panel_7C05_1_X299M.Width = 1208;
							Panel_7C05_1_X299M.Height = 1005;
							Canvas_DevicePanel.Children.Add(Panel_7C05_1_X299M);
						}
						break;
					case "MS-7B94_1":
						{
							// MKT is compared exactly, so only the precise string "X299 PRO 10G"
							// selects the 10G panel. Every other platform string under this key
							// gets the generic X299 panel.
							bRainbowSelect = true;
							if (DataCenter.PlatformInfo.MKT == "X299 PRO 10G")
							{
								Panel_7B94_1_X299_10G = new Animation_MB.UC_Panel_7B94_1_X299_10G(deviceName);
								Canvas_DevicePanel.Children.Add(Panel_7B94_1_X299_10G);
							}
							else
							{
								Panel_7B94_1_X299 = new Animation_MB.UC_Panel_7B94_1_X299(deviceName);
								Canvas_DevicePanel.Children.Add(Panel_7B94_1_X299);
							}
						}
						break;
					case "MS-7B96_1":
						{
							bRainbowSelect = true;
							Panel_7B96_1_X299 = new Animation_MB.UC_Panel_7B96_1_X299(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B96_1_X299);
						}
						break;
					case "Z370 PC PRO":
						{
							Panel_7B49_1 = new Animation_MB.UC_Panel_7B49_1();
							Canvas_DevicePanel.Children.Add(Panel_7B49_1);
						}
						break;
					case "Z370 GAMING PLUS":
						{
							Panel_7B61_1 = new Animation_MB.UC_Panel_7B61_1();
							Canvas_DevicePanel.Children.Add(Panel_7B61_1);
						}
						break;
					case "Z370M MORTAR":
						{
							Panel_7B54_1 = new Animation_MB.UC_Panel_7B54_1();
							Canvas_DevicePanel.Children.Add(Panel_7B54_1);
						}
						break;
					case "Z370M GAMING PRO AC":
						{
							Panel_7B44_1 = new Animation_MB.UC_Panel_7B44_1();
							Canvas_DevicePanel.Children.Add(Panel_7B44_1);
						}
						break;
					case "Z370-S01":
						{
							Panel_7B48_1S = new Animation_MB.UC_Panel_7B48_1S();
							Canvas_DevicePanel.Children.Add(Panel_7B48_1S);
						}
						break;
					case "Z370-A PRO":
						{
							Panel_7B48_1 = new Animation_MB.UC_Panel_7B48_1();
							Canvas_DevicePanel.Children.Add(Panel_7B48_1);
						}
						break;
					case "Z370-OC PRO":
						{
							Panel_7B48_1OC = new Animation_MB.UC_Panel_7B48_1OC();
							Canvas_DevicePanel.Children.Add(Panel_7B48_1OC);
						}
						break;
					case "Z370 OC GAMING":
						{
							Panel_7B73_1 = new Animation_MB.UC_Panel_7B73_1();
							Canvas_DevicePanel.Children.Add(Panel_7B73_1);
						}
						break;
					case "Z270 GODLIKE GAMING PRO CARBON":
					case "Z370 GODLIKE GAMING":
						{
							Panel_7A98_1 = new Animation_MB.UC_Panel_7A98_1();
							Canvas_DevicePanel.Children.Add(Panel_7A98_1);
						}
						break;
					case "Z370 GAMING M5":
						{
							Panel_7B58_1 = new Animation_MB.UC_Panel_7B58_1();
							Canvas_DevicePanel.Children.Add(Panel_7B58_1);
						}
						break;
					case "Z370 KRAIT GAMING":
						{
							Panel_7B46_1 = new Animation_MB.UC_Panel_7B46_1();
							Canvas_DevicePanel.Children.Add(Panel_7B46_1);
						}
						break;
					case "Z370 SLI PLUS":
						{
							Panel_7B46_2 = new Animation_MB.UC_Panel_7B46_2();
							Canvas_DevicePanel.Children.Add(Panel_7B46_2);
						}
						break;
					case "Z370 TOMAHAWK":
						{
							Panel_7B47_1 = new Animation_MB.UC_Panel_7B47_1();
							Canvas_DevicePanel.Children.Add(Panel_7B47_1);
						}
						break;
					case "Z370 GAMING CARBON":
						{
							Panel_7B45_1 = new Animation_MB.UC_Panel_7B45_1();
							Canvas_DevicePanel.Children.Add(Panel_7B45_1);
						}
						break;
					case "Z370 GAMING PRO CARBON":
					case "Z370 GAMING PRO CARBON AC":
						{
							Panel_7B45_2 = new Animation_MB.UC_Panel_7B45_2(deviceName);
							// Only some board panels offer these callbacks. The others are added
							// without any subscription.
							Panel_7B45_2.MouseEnterCallback += ImageMouseEnter;
							Panel_7B45_2.MouseLeaveCallback += ImageMouseLeave;
							Panel_7B45_2.CheckedCallback += ImageChecked;
							Canvas_DevicePanel.Children.Add(Panel_7B45_2);
						}
						break;
					case "Z370I GAMING PRO CARBON AC":
						{
							Panel_7B43_1 = new Animation_MB.UC_Panel_7B43_1();
							Canvas_DevicePanel.Children.Add(Panel_7B43_1);
						}
						break;
					case "X399 GAMING PRO CARBON AC":
						{
							Panel_7B09_1 = new Animation_MB.UC_Panel_7B09_1();
							Canvas_DevicePanel.Children.Add(Panel_7B09_1);
						}
						break;
					case "X399 SLI PLUS":
						{
							Panel_7B09_2 = new Animation_MB.UC_Panel_7B09_2();
							Canvas_DevicePanel.Children.Add(Panel_7B09_2);
						}
						break;
					case "MS-7B92_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B92_1_X399 = new Animation_MB.UC_Panel_7B92_1_X399(deviceName);
							Panel_7B92_1_X399.MouseEnterCallback += ImageMouseEnter;
							Panel_7B92_1_X399.MouseLeaveCallback += ImageMouseLeave;
							Panel_7B92_1_X399.CheckedCallback += ImageChecked;
							Canvas.SetLeft(Panel_7B92_1_X399, 100);
							Canvas_DevicePanel.Children.Add(Panel_7B92_1_X399);
						}
						break;
					case "B360 Gaming Infinite A":
					case "B365 Gaming Infinite A 9":
					case "H310 Gaming Infinite":
						{
							Panel_B915_1 = new Animation_MB.UC_Panel_B915_1();
							// Panels sized 1392 by 1156 here also end at 1360 by 800 after the
							// final resize, because this is the first and only child of the device
							// canvas.
							Panel_B915_1.Width = 1392;
							Panel_B915_1.Height = 1156;
							Canvas_DevicePanel.Children.Add(Panel_B915_1);
						}
						break;
					case "MAG H410 Infinite":
						// Cases without braces declare no locals. All switch sections share one
						// declaration space in C#, so a local added here would clash with
						// same-named locals in other unbraced cases; the braced cases keep locals
						// such as mb_name separate.
						bRainbowSelect = true;
						Panel_B915_H410 = new Animation_MB.UC_Panel_B915_H410();
						Canvas_DevicePanel.Children.Add(Panel_B915_H410);
						break;
					case "Z370 Gaming Infinite X":
					case "Z390 Gaming Infinite X Plus 9":
						{
							Panel_B916_1 = new Animation_MB.UC_Panel_B916_1();
							Panel_B916_1.Width = 1392;
							Panel_B916_1.Height = 1156;
							Canvas_DevicePanel.Children.Add(Panel_B916_1);
						}
						break;
					case "MEG Z490 Infinite X":
					case "MEG Z590 Infinite X":
						bRainbowSelect = true;
						Panel_B916_Z490 = new Animation_MB.UC_Panel_B916_Z490();
						Panel_B916_Z490.Width = 1278;
						Panel_B916_Z490.Height = 1064;
						Canvas_DevicePanel.Children.Add(Panel_B916_Z490);
						break;
					case "Z370 Gaming Aegis Ti3":
					case "Z270 Gaming Aegis Ti3":
						{
							Panel_B917_1 = new Animation_MB.UC_Panel_B917_1();
							Panel_B917_1.Width = 1392;
							Panel_B917_1.Height = 1156;
							Canvas_DevicePanel.Children.Add(Panel_B917_1);
						}
						break;
					case "B360 Gaming Aegis 3 8":
						{
							Panel_B918_1 = new Animation_MB.UC_Panel_B918_1();
							Panel_B918_1.Width = 1392;
							Panel_B918_1.Height = 1156;
							Canvas_DevicePanel.Children.Add(Panel_B918_1);
						}
						break;
					case "H310 Gaming Nightblade MI3 8":
						{
							Panel_B919_1 = new Animation_MB.UC_Panel_B919_1();
							Panel_B919_1.Width = 1392;
							Panel_B919_1.Height = 1156;
							Canvas_DevicePanel.Children.Add(Panel_B919_1);
						}
						break;
					case "H310 Gaming Trident3":
					case "MPG H410 Trident 3":
					case "MPG H510 Trident 3":
					case "MPG H610 Trident 3":
					case "MPG H610 Trident 3 13":
						{
							Panel_B920_1 = new Animation_MB.UC_Panel_B920_1(main_device);
							Panel_B920_1.Width = 1392;
							Panel_B920_1.Height = 1156;
							Canvas_DevicePanel.Children.Add(Panel_B920_1);
						}
						break;
					case "Trident X":
					case "Trident X Plus":
					case "Trident A Plus":
					case "Trident X 10":
						// The longer platform name must be tested first. "MPG B760 Trident AS" is
						// a substring of "MPG B760 Trident AS 14", so for that MKT both IndexOf
						// tests succeed, and only this order picks the _14th panel. All three
						// branches disable the device canvas again after the enable at the top of
						// the method.
						if (DataCenter.PlatformInfo.MKT.IndexOf("MPG B760 Trident AS 14") > -1)
						{
							Canvas_DevicePanel.IsEnabled = false;
							Panel_B924_B760_14th = new Animation_MB.UC_Panel_B924_B760_14th();
							Panel_B924_B760_14th.Width = 1392;
							Panel_B924_B760_14th.Height = 1156;
							Canvas_DevicePanel.Children.Add(Panel_B924_B760_14th);
						}
						else if (DataCenter.PlatformInfo.MKT.IndexOf("MPG B760 Trident AS") > -1)
						{
							Canvas_DevicePanel.IsEnabled = false;
							Panel_B924_B760 = new Animation_MB.UC_Panel_B924_B760();
							Panel_B924_B760.Width = 1392;
							Panel_B924_B760.Height = 1156;
							Canvas_DevicePanel.Children.Add(Panel_B924_B760);
						}
						else
						{
							Canvas_DevicePanel.IsEnabled = false;
							Panel_B926_1 = new Animation_MB.UC_Panel_B926_1();
							Panel_B926_1.Width = 1392;
							Panel_B926_1.Height = 1156;
							Canvas_DevicePanel.Children.Add(Panel_B926_1);
						}
						break;
					case "MPG B860 Trident AS AI 2nd":
						{
							// This board uses the per-key layout. The regular style separator and
							// LED style controls are hidden, the label and combo move to left 147
							// at tops 300 and 363, and the panel goes into the per-key canvas with
							// its own title text. The main canvas stays empty, so the fallback
							// switch near the end still runs and acts on type.
							rectMainStyleLine.Visibility = Visibility.Hidden;
							rect_PerKeySplit.Visibility = Visibility.Visible;

							tbxLEDStyle.Visibility = Visibility.Hidden;
							Border_tbxLEDStyle.Margin = new Thickness(147.0, 300.0, 0.0, 0.0);
							ComboBox_Style.Visibility = Visibility.Hidden;
							ComboBox_Style.Margin = new Thickness(147.0, 363.0, 0.0, 0.0);
							grid_PerKeySetting.Visibility = Visibility.Visible;
							Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
							TextBlock_Device_PerKey.Text = "MPG Trident AS AI 2nd";

							bRainbowSelect = true;
							Panel_B944 = new Animation_MB.UC_Panel_B944();
							Canvas_DevicePanel_PerKey.Children.Add(Panel_B944);
							break;
						}
					case "Trident A 10":
						{
							Canvas_DevicePanel.IsEnabled = false;
							Panel_B926_B460 = new Animation_MB.UC_Panel_B926_B460();
							Panel_B926_B460.Width = 1392;
							Panel_B926_B460.Height = 1156;
							Canvas_DevicePanel.Children.Add(Panel_B926_B460);
						}
						break;
					case "Trident A":
						{
							Canvas_DevicePanel.IsEnabled = false;
							Panel_B926_1_B360 = new Animation_MB.UC_Panel_B926_1_B360();
							Panel_B926_1_B360.Width = 1392;
							Panel_B926_1_B360.Height = 1156;
							Canvas_DevicePanel.Children.Add(Panel_B926_1_B360);
						}
						break;
					case "H310 Gaming Infinite S":
					case "MAG H410 Infinite S":
						{
							Panel_B928_1 = new Animation_MB.UC_Panel_B928_1();
							Panel_B928_1.Width = 1392;
							Panel_B928_1.Height = 1156;
							Canvas_DevicePanel.Children.Add(Panel_B928_1);
						}
						break;
					case "Z390 Prestige P100":
					case "B360 Prestige P100A":
					case "Z490 Creator P100X":
					case "Creator B460 P100A":
					case "Creator Z590 P100X":
					case "Creator B560 P100A":
						{
							Panel_B929_1 = new Animation_MB.UC_Panel_B929_1();
							Canvas_DevicePanel.Children.Add(Panel_B929_1);
						}
						break;
					case "Creator Z690 P100X":
					case "Creator B660 P100A":
					case "Creator B760 P100A":
						{
							Panel_B929_2 = new Animation_MB.UC_Panel_B929_2();
							Canvas_DevicePanel.Children.Add(Panel_B929_2);
						}
						break;
					case "MEG Z490 Aegis Ti5":
					case "MEG Z590 Aegis Ti5":
					case "MEG Z690 Aegis Ti5":
					case "MEG Z790 Aegis Ti5":
						{
							bRainbowSelect = true;
							Panel_B931_Z490 = new Animation_MB.UC_Panel_B931_Z490();
							Canvas_DevicePanel.Children.Add(Panel_B931_Z490);
						}
						break;
					case "MEG Z790 Trident X2":
						{
							bRainbowSelect = true;
							Panel_B922_1 = new Animation_MB.UC_Panel_B922_Z790();
							Canvas_DevicePanel.Children.Add(Panel_B922_1);
						}
						break;
					case "MEG Z790 Trident X2 14":
						{
							bRainbowSelect = true;
							Panel_B922_14th = new Animation_MB.UC_Panel_B922_14th();
							Canvas_DevicePanel.Children.Add(Panel_B922_14th);
						}
						break;
					case "MEG Z890 Vision X AI 2nd":
						{
							rectMainStyleLine.Visibility = Visibility.Hidden;
							rect_PerKeySplit.Visibility = Visibility.Visible;

							tbxLEDStyle.Visibility = Visibility.Hidden;
							Border_tbxLEDStyle.Margin = new Thickness(147.0, 300.0, 0.0, 0.0);
							ComboBox_Style.Visibility = Visibility.Hidden;
							ComboBox_Style.Margin = new Thickness(147.0, 363.0, 0.0, 0.0);
							grid_PerKeySetting.Visibility = Visibility.Visible;
							Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
							TextBlock_Device_PerKey.Text = "MEG Vision X AI";

							bRainbowSelect = true;
							Panel_B921 = new Animation_MB.UC_Panel_B921();
							Canvas_DevicePanel_PerKey.Children.Add(Panel_B921);
							break;
						}
					case "Creator B560 P50":
					case "Creator H610 P50":
					case "Creator H610 P50 13":
						{
							Panel_B937_1 = new Animation_MB.UC_Panel_B937_1();
							Canvas_DevicePanel.Children.Add(Panel_B937_1);
						}
						break;
					case "MAG B300 Trident S":
						{
							Panel_B936_1 = new Animation_MB.UC_Panel_B936_1();
							Canvas_DevicePanel.Children.Add(Panel_B936_1);
						}
						break;
					case "MS-7B22_2":
						{
							Panel_7B22_2_H370 = new Animation_MB.UC_Panel_7B22_2_H370(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B22_2_H370);
						}
						break;
					case "MS-7B22_3":
						{
							Panel_7B22_3_B360 = new Animation_MB.UC_Panel_7B22_3_B360(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B22_3_B360);
						}
						break;
					case "MS-7B53_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							// Within this key, the exact MKT string picks a variant. Two names
							// share the VH panel, "B360M WIND" gets the WIND panel, and any other
							// string gets the generic B360M panel built with deviceName.
							switch (mb_name)
							{
								case "B360M PRO-VH":
								case "B360M FIRE":
									Panel_7B53_1_B360M_VH = new Animation_MB.UC_Panel_7B53_1_B360M_VH();
									Canvas_DevicePanel.Children.Add(Panel_7B53_1_B360M_VH);
									break;
								case "B360M WIND":
									Panel_7B53_1_B360M_WIND = new Animation_MB.UC_Panel_7B53_1_B360M_WIND();
									Canvas_DevicePanel.Children.Add(Panel_7B53_1_B360M_WIND);
									break;
								default:
									Panel_7B53_1_B360M = new Animation_MB.UC_Panel_7B53_1_B360M(deviceName);
									Canvas_DevicePanel.Children.Add(Panel_7B53_1_B360M);
									break;
							}
						}
						break;
					case "MS-7B75_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B75_1_H310M = new Animation_MB.UC_Panel_7B75_1_H310M();
							Canvas_DevicePanel.Children.Add(Panel_7B75_1_H310M);
						}
						break;
					case "MS-7B28_1":
						{
							Panel_7B28_1_H310 = new Animation_MB.UC_Panel_7B28_1_H310(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B28_1_H310);
						}
						break;
					case "MS-7B28_3":
						{
							Panel_7B28_3_H310 = new Animation_MB.UC_Panel_7B28_3_H310(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B28_3_H310);
						}
						break;
					case "MS-7B23_1":
						{
							Panel_7B23_1_B360M = new Animation_MB.UC_Panel_7B23_1_B360M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B23_1_B360M);
						}
						break;
					case "MS-7B23_2":
						{
							Panel_7B23_2_B360M = new Animation_MB.UC_Panel_7B23_2_B360M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B23_2_B360M);
						}
						break;
					case "MS-7B23_3":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B23_3_B360M = new Animation_MB.UC_Panel_7B23_3_B360M();
							Canvas_DevicePanel.Children.Add(Panel_7B23_3_B360M);
						}
						break;
					case "MS-7B24_1":
						{
							Panel_7B24_1_B360M = new Animation_MB.UC_Panel_7B24_1_B360M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B24_1_B360M);
						}
						break;
					case "MS-7B24_2":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B24_2_B360M = new Animation_MB.UC_Panel_7B24_2_B360M();
							Canvas_DevicePanel.Children.Add(Panel_7B24_2_B360M);
						}
						break;
					case "MS-7B33_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							// Same pattern as MS-7B53_1: exact MKT matches select the VD, D or
							// NANO variant, and "H310M NANO" and "H310M WIND" share the NANO
							// panel. Every other name gets the default H310M panel.
							switch (mb_name)
							{
								case "H310M PRO-VD":
									Panel_7B33_1_H310M_VD = new Animation_MB.UC_Panel_7B33_1_H310M_VD();
									Canvas_DevicePanel.Children.Add(Panel_7B33_1_H310M_VD);
									break;
								case "H310M PRO-D":
									Panel_7B33_1_H310M_D = new Animation_MB.UC_Panel_7B33_1_H310M_D();
									Canvas_DevicePanel.Children.Add(Panel_7B33_1_H310M_D);
									break;
								case "H310M NANO":
								case "H310M WIND":
									Panel_7B33_1_H310M_NANO = new Animation_MB.UC_Panel_7B33_1_H310M_NANO();
									Canvas_DevicePanel.Children.Add(Panel_7B33_1_H310M_NANO);
									break;
								default:
									Panel_7B33_1_H310M = new Animation_MB.UC_Panel_7B33_1_H310M();
									Canvas_DevicePanel.Children.Add(Panel_7B33_1_H310M);
									break;
							}
						}
						break;
					case "MS-7B19_1":
						{
							Panel_7B19_1_B360M = new Animation_MB.UC_Panel_7B19_1_B360M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B19_1_B360M);
						}
						break;
					case "MS-7B30_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B30_1_B360M = new Animation_MB.UC_Panel_7B30_1_B360M();
							Canvas_DevicePanel.Children.Add(Panel_7B30_1_B360M);
						}
						break;
					case "MS-7B27_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B27_1_H310M = new Animation_MB.UC_Panel_7B27_1_H310M();
							Canvas_DevicePanel.Children.Add(Panel_7B27_1_H310M);
						}
						break;
					case "MS-7B31_1":
						{
							Panel_7B31_1_B360I = new Animation_MB.UC_Panel_7B31_1_B360I(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B31_1_B360I);
						}
						break;
					case "MS-7B51_1":
						{
							Panel_7B51_1_Z390 = new Animation_MB.UC_Panel_7B51_1_Z390(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B51_1_Z390);
						}
						break;
					case "MS-7B98_1":
						{
							Panel_7B98_1_Z390 = new Animation_MB.UC_Panel_7B98_1_Z390(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B98_1_Z390);
						}
						break;
					case "MS-7C22_1":
						{
							Panel_7C22_1_Z390 = new Animation_MB.UC_Panel_7C22_1_Z390();
							Canvas_DevicePanel.Children.Add(Panel_7C22_1_Z390);
						}
						break;
					case "MS-7C24_1":
						{
							Panel_7C24_1_Z390M = new Animation_MB.UC_Panel_7C24_1_Z390M();
							Canvas_DevicePanel.Children.Add(Panel_7C24_1_Z390M);
						}
						break;
					case "MS-7C00_1":
						{
							Panel_7C00_1_Z390M = new Animation_MB.UC_Panel_7C00_1_Z390M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7C00_1_Z390M);
						}
						break;
					case "MS-7C04_1":
						{
							Panel_7C04_1_Z390I = new Animation_MB.UC_Panel_7C04_1_Z390I(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7C04_1_Z390I);
						}
						break;
					case "MS-7C13_1":
						// The comparison is exact, so "H310M PRO VH PLUS" must match character for
						// character, spaces included, to get the VH panel.
						if (DataCenter.PlatformInfo.MKT == "H310M PRO VH PLUS")
						{
							Panel_7C13_1_H310M_VH = new Animation_MB.UC_Panel_7C13_1_H310M_VH(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7C13_1_H310M_VH);
						}
						else
						{
							Panel_7C13_1_H310M = new Animation_MB.UC_Panel_7C13_1_H310M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7C13_1_H310M);
						}
						break;
					case "MS-7C10_1":
						if (DataCenter.PlatformInfo.MKT == "H310M PRO-V PLUS")
						{
							Panel_7C10_1_H310M_V = new Animation_MB.UC_Panel_7C10_1_H310M_V(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7C10_1_H310M_V);
						}
						else
						{
							Panel_7C10_1_H310M_D = new Animation_MB.UC_Panel_7C10_1_H310M_D(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7C10_1_H310M_D);
						}
						break;
					case "MS-7C01_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7C01_1_H310M = new Animation_MB.UC_Panel_7C01_1_H310M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7C01_1_H310M);
						}
						break;
					case "MS-7C39_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7C39_1_B365M = new Animation_MB.UC_Panel_7C39_1_B365M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7C39_1_B365M);
						}
						break;
					case "MS-7C67_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7C67_1_B365M = new Animation_MB.UC_Panel_7C67_1_B365M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7C67_1_B365M);
						}
						break;
					case "MS-7B16_1":
						{
							Panel_7B16_1_B360 = new Animation_MB.UC_Panel_7B16_1_B360(deviceName);
							Panel_7B16_1_B360.MouseEnterCallback += ImageMouseEnter;
							Panel_7B16_1_B360.MouseLeaveCallback += ImageMouseLeave;
							Panel_7B16_1_B360.CheckedCallback += ImageChecked;
							Panel_7B16_1_B360.Width = 1208;
							Panel_7B16_1_B360.Height = 1005;
							Canvas_DevicePanel.Children.Add(Panel_7B16_1_B360);
						}
						break;
					case "MS-7B10_1":
						bRainbowSelect = true;
						// This board also shows the OLED button and its border, which the reset
						// block hid. They stay hidden for every device that does not turn them on.
						Button_OLED.Visibility = Visibility.Visible;
						Border_tbOLED.Visibility = Visibility.Visible;
						Panel_7B10_1_Z390 = new Animation_MB.UC_Panel_7B10_1_Z390(deviceName);
						Panel_7B10_1_Z390.MouseEnterCallback += ImageMouseEnter;
						Panel_7B10_1_Z390.MouseLeaveCallback += ImageMouseLeave;
						Panel_7B10_1_Z390.CheckedCallback += ImageChecked;
						Panel_7B10_1_Z390.Width = 1208;
						Panel_7B10_1_Z390.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_7B10_1_Z390);
						break;
					case "MS-7B12_1":
						{
							Panel_7B12_1_Z390 = new Animation_MB.UC_Panel_7B12_1_Z390(deviceName);
							Panel_7B12_1_Z390.MouseEnterCallback += ImageMouseEnter;
							Panel_7B12_1_Z390.MouseLeaveCallback += ImageMouseLeave;
							Panel_7B12_1_Z390.CheckedCallback += ImageChecked;
							Panel_7B12_1_Z390.Width = 1208;
							Panel_7B12_1_Z390.Height = 1005;
							Canvas_DevicePanel.Children.Add(Panel_7B12_1_Z390);
						}
						break;
					case "MS-7B17_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B17_1_Z390 = new Animation_MB.UC_Panel_7B17_1_Z390(deviceName);
							Panel_7B17_1_Z390.MouseEnterCallback += ImageMouseEnter;
							Panel_7B17_1_Z390.MouseLeaveCallback += ImageMouseLeave;
							Panel_7B17_1_Z390.CheckedCallback += ImageChecked;
							Panel_7B17_1_Z390.Width = 1208;
							Panel_7B17_1_Z390.Height = 1005;
							Canvas_DevicePanel.Children.Add(Panel_7B17_1_Z390);
						}
						break;
					case "MS-7B17_2":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B17_2_Z390 = new Animation_MB.UC_Panel_7B17_2_Z390(deviceName);
							Panel_7B17_2_Z390.MouseEnterCallback += ImageMouseEnter;
							Panel_7B17_2_Z390.MouseLeaveCallback += ImageMouseLeave;
							Panel_7B17_2_Z390.CheckedCallback += ImageChecked;
							Panel_7B17_2_Z390.Width = 1208;
							Panel_7B17_2_Z390.Height = 1005;
							Canvas_DevicePanel.Children.Add(Panel_7B17_2_Z390);
						}
						break;
					case "MS-7B18_1":
						{
							Panel_7B18_1_Z390 = new Animation_MB.UC_Panel_7B18_1_Z390(deviceName);
							Panel_7B18_1_Z390.MouseEnterCallback += ImageMouseEnter;
							Panel_7B18_1_Z390.MouseLeaveCallback += ImageMouseLeave;
							Panel_7B18_1_Z390.CheckedCallback += ImageChecked;
							Panel_7B18_1_Z390.Width = 1208;
							Panel_7B18_1_Z390.Height = 1005;
							Canvas_DevicePanel.Children.Add(Panel_7B18_1_Z390);
						}
						break;
					case "MS-7B50_1":
						{
							Panel_7B50_1_Z390M = new Animation_MB.UC_Panel_7B50_1_Z390M(deviceName);
							Panel_7B50_1_Z390M.MouseEnterCallback += ImageMouseEnter;
							Panel_7B50_1_Z390M.MouseLeaveCallback += ImageMouseLeave;
							Panel_7B50_1_Z390M.CheckedCallback += ImageChecked;
							Panel_7B50_1_Z390M.Width = 1208;
							Panel_7B50_1_Z390M.Height = 1005;
							Canvas_DevicePanel.Children.Add(Panel_7B50_1_Z390M);
						}
						break;
					case "MS-7C70_1":
						// Shows the second OLED button pair, as the MS-7D03 group does too. Like
						// all such buttons, it was hidden by the reset above.
						Button_OLED2.Visibility = Visibility.Visible;
						Border_tbOLED2.Visibility = Visibility.Visible;
						bRainbowSelect = true;
						Panel_7C70_1_Z490 = new Animation_MB.UC_Panel_7C70_1_Z490(deviceName);
						Panel_7C70_1_Z490.MouseEnterCallback += ImageMouseEnter;
						Panel_7C70_1_Z490.MouseLeaveCallback += ImageMouseLeave;
						Panel_7C70_1_Z490.CheckedCallback += ImageChecked;
						Canvas_DevicePanel.Children.Add(Panel_7C70_1_Z490);
						break;
					case "MS-7C71_1":
						bRainbowSelect = true;
						Panel_7C71_1_Z490 = new Animation_MB.UC_Panel_7C71_1_Z490(deviceName);
						Panel_7C71_1_Z490.MouseEnterCallback += ImageMouseEnter;
						Panel_7C71_1_Z490.MouseLeaveCallback += ImageMouseLeave;
						Panel_7C71_1_Z490.CheckedCallback += ImageChecked;
						Canvas_DevicePanel.Children.Add(Panel_7C71_1_Z490);
						break;
					case "MS-7C73_1":
						bRainbowSelect = true;
						Panel_7C73_1_Z490 = new Animation_MB.UC_Panel_7C73_1_Z490(deviceName);
						Panel_7C73_1_Z490.MouseEnterCallback += ImageMouseEnter;
						Panel_7C73_1_Z490.MouseLeaveCallback += ImageMouseLeave;
						Panel_7C73_1_Z490.CheckedCallback += ImageChecked;
						Canvas_DevicePanel.Children.Add(Panel_7C73_1_Z490);
						break;
					case "MS-7C75_2":
						bRainbowSelect = true;
						Panel_7C75_2_Z490 = new Animation_MB.UC_Panel_7C75_2_Z490(deviceName);
						Panel_7C75_2_Z490.MouseEnterCallback += ImageMouseEnter;
						Panel_7C75_2_Z490.MouseLeaveCallback += ImageMouseLeave;
						Panel_7C75_2_Z490.CheckedCallback += ImageChecked;
						Canvas_DevicePanel.Children.Add(Panel_7C75_2_Z490);
						break;
					case "MS-7C76_1":
						bRainbowSelect = true;
						Panel_7C76_1_Z490M = new Animation_MB.UC_Panel_7C76_1_Z490M(deviceName);
						Panel_7C76_1_Z490M.MouseEnterCallback += ImageMouseEnter;
						Panel_7C76_1_Z490M.MouseLeaveCallback += ImageMouseLeave;
						Panel_7C76_1_Z490M.CheckedCallback += ImageChecked;
						Canvas_DevicePanel.Children.Add(Panel_7C76_1_Z490M);
						break;
					case "MS-7C79_1":
						bRainbowSelect = true;
						Panel_7C79_1_Z490 = new Animation_MB.UC_Panel_7C79_1_Z490(deviceName);
						Panel_7C79_1_Z490.MouseEnterCallback += ImageMouseEnter;
						Panel_7C79_1_Z490.MouseLeaveCallback += ImageMouseLeave;
						Panel_7C79_1_Z490.CheckedCallback += ImageChecked;
						Canvas_DevicePanel.Children.Add(Panel_7C79_1_Z490);
						break;
					case "MS-7C80_1":
						bRainbowSelect = true;
						Panel_7C80_1_Z490 = new Animation_MB.UC_Panel_7C80_1_Z490(deviceName);
						Panel_7C80_1_Z490.MouseEnterCallback += ImageMouseEnter;
						Panel_7C80_1_Z490.MouseLeaveCallback += ImageMouseLeave;
						Panel_7C80_1_Z490.CheckedCallback += ImageChecked;
						Canvas_DevicePanel.Children.Add(Panel_7C80_1_Z490);
						break;
					case "MS-7C81_1":
						bRainbowSelect = true;
						Panel_7C81_1_B460 = new Animation_MB.UC_Panel_7C81_1_B460(deviceName);
						Panel_7C81_1_B460.MouseEnterCallback += ImageMouseEnter;
						Panel_7C81_1_B460.MouseLeaveCallback += ImageMouseLeave;
						Panel_7C81_1_B460.CheckedCallback += ImageChecked;
						Canvas_DevicePanel.Children.Add(Panel_7C81_1_B460);
						break;
					case "MS-7C85_1":
						bRainbowSelect = true;
						Panel_7C85_1_B460 = new Animation_MB.UC_Panel_7C85_1_B460();
						Canvas_DevicePanel.Children.Add(Panel_7C85_1_B460);
						break;
					case "MS-7D03_1":
					case "MS-7D03_2":
						Button_OLED2.Visibility = Visibility.Visible;
						Border_tbOLED2.Visibility = Visibility.Visible;
						bRainbowSelect = true;
						Panel_7D03_1_Z590 = new Animation_MB.UC_Panel_7D03_1_Z590(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7D03_1_Z590);
						break;
					case "MS-7D04_1":
						bRainbowSelect = true;
						Panel_7D04_1_Z590 = new Animation_MB.UC_Panel_7D04_1_Z590(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7D04_1_Z590);
						break;
					case "MS-7D06_1":
						bRainbowSelect = true;
						// An exact MKT of "MPG Z590 CARBON EK X" picks the EK panel. Every other
						// platform name under this key gets the standard Z590 panel.
						if (DataCenter.PlatformInfo.MKT == "MPG Z590 CARBON EK X")
						{
							Panel_7D06_1_Z590_EK = new Animation_MB.UC_Panel_7D06_1_Z590_EK(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7D06_1_Z590_EK);
						}
						else
						{
							Panel_7D06_1_Z590 = new Animation_MB.UC_Panel_7D06_1_Z590(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7D06_1_Z590);
						}
						break;
					case "MS-7D06_2":
						bRainbowSelect = true;
						Panel_7D06_2_Z590 = new Animation_MB.UC_Panel_7D06_2_Z590(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7D06_2_Z590);
						break;
					case "MS-7D07_1":
						bRainbowSelect = true;
						Panel_7D07_1_Z590 = new Animation_MB.UC_Panel_7D07_1_Z590(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7D07_1_Z590);
						break;
					case "MS-7D07_2":
						bRainbowSelect = true;
						Panel_7D07_2_Z590 = new Animation_MB.UC_Panel_7D07_2_Z590(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7D07_2_Z590);
						break;
					case "MS-7D07_3":
						bRainbowSelect = true;
						Panel_7D07_3_Z590 = new Animation_MB.UC_Panel_7D07_3_Z590(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7D07_3_Z590);
						break;
					case "MS-7D08_1":
					case "MS-7D08_2":
						bRainbowSelect = true;
						Panel_7D08_1_Z590 = new Animation_MB.UC_Panel_7D08_1_Z590(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7D08_1_Z590);
						break;
					case "MS-7D12_1":
						bRainbowSelect = true;
						Panel_7D12_1_Z590M = new Animation_MB.UC_Panel_7D12_1_Z590M(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7D12_1_Z590M);
						break;
					case "MS-7D15_1":
					case "MS-7D15_2":
						bRainbowSelect = true;
						Panel_7D15_1_B560 = new Animation_MB.UC_Panel_7D15_1_B560(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7D15_1_B560);
						break;
					case "MS-7D26_1":
						{
							// Starts a monitoring task the first time this key is shown and never
							// again. b4483_MonitorShow is set before the task starts and is not
							// cleared in this method, so later calls only rebuild the panel. The
							// task loops indefinitely, waking every 1000 ms.
							if (!b4483_MonitorShow)
							{
								b4483_MonitorShow = true;
								Task.Factory.StartNew(() =>
								{
									while (true)
									{
										// The loop does its work only while the first part (index
										// 0) is selected and the all-sync switch is off. Otherwise
										// it just sleeps until the next round.
										if (CurrentPartStartIndex == 0 && !bAllSyncSwitchChecked)
										{
											// DataCenter.b7D62_4483 decides between two UI
											// updates. Controls belong to the UI thread, so each
											// update is queued with Dispatcher.BeginInvoke and
											// runs later on that thread; the loop does not wait
											// for it.
											if (DataCenter.b7D62_4483)
											{
												Application.Current.Dispatcher.BeginInvoke((Action)(() =>
												{
													try
													{
														// When the style combo's selected item text equals
														// the StringLabelDirector resource, the OLED3 button
														// and border are hidden; otherwise they are shown.
														// If SelectedIndex is -1, Items[-1] throws and the
														// catch shows them. A missing resource gives null,
														// which never equals the item text, so they are
														// shown then too.
														if (ComboBox_Style.Items[ComboBox_Style.SelectedIndex].ToString() == (string)MainData.main_entry.TryFindResource("StringLabelDirector"))
														{
															Button_OLED3.Visibility = Visibility.Hidden;
															Border_tbOLED3.Visibility = Visibility.Hidden;
														}
														else
														{
															Button_OLED3.Visibility = Visibility.Visible;
															Border_tbOLED3.Visibility = Visibility.Visible;
														}
													}
													catch
													{
														Button_OLED3.Visibility = Visibility.Visible;
														Border_tbOLED3.Visibility = Visibility.Visible;
													}
												}));
											}
											else
											{
												Application.Current.Dispatcher.BeginInvoke((Action)(() =>
												{
													Button_OLED3.Visibility = Visibility.Hidden;
													Border_tbOLED3.Visibility = Visibility.Hidden;

													// With the flag off, the OLED3 controls are hidden.
													// If an OLED3 panel exists, its Button_Back_Click
													// handler is called directly with a null sender and
													// null arguments.
													if (MainData.Panel_OLED3 != null)
													{
														MainData.Panel_OLED3.Button_Back_Click(null, null);
													}
												}));
											}
										}
										Thread.Sleep(1000);
									}
								});
							}

							// The board panel itself is built on every call, whether the monitor
							// task was started now or earlier.
							bRainbowSelect = true;
							Panel_7D26_1_Z690 = new Animation_MB.UC_Panel_7D26_1_Z690(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7D26_1_Z690);
						}
						break;
					case "MS-7D25_1":
						bRainbowSelect = true;
						Panel_7D25_1_Z690 = new Animation_MB.UC_Panel_7D25_1_Z690(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7D25_1_Z690);
						break;
					case "MS-7D25_2":
						bRainbowSelect = true;
						Panel_7D25_2_Z690 = new Animation_MB.UC_Panel_7D25_2_Z690(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7D25_2_Z690);
						break;
					// These keys only enable the rainbow option and add no panel. The fallback
					// switch near the end then supplies the generic panel for the type, for
					// example UC_Panel_MB for "Style_Button_MB".
					case "MS-7D36_2":
						bRainbowSelect = true;
						break;
					case "MS-7D37_1":
						bRainbowSelect = true;
						break;
					case "MS-7D41_2":
						bRainbowSelect = true;
						break;
					case "MS-7D60_1":
						bRainbowSelect = true;
						break;
					case "MS-7D60_2":
						bRainbowSelect = true;
						break;
					case "MS-7E06_1":
						bRainbowSelect = true;
						Panel_7E06_1_Z790 = new Animation_MB.UC_Panel_7E06_1_Z790(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7E06_1_Z790);
						break;
					case "MS-7E06_2":
						bRainbowSelect = true;
						Panel_7E06_2_Z790 = new Animation_MB.UC_Panel_7E06_2_Z790(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7E06_2_Z790);
						break;
					case "MS-7E06_3":
						bRainbowSelect = true;
						Panel_7E06_3_Z790 = new Animation_MB.UC_Panel_7E06_3_Z790(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7E06_3_Z790);
						break;
					case "MS-7E06_4":
						bRainbowSelect = true;
						Panel_7E06_4_Z790 = new Animation_MB.UC_Panel_7E06_4_Z790(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7E06_4_Z790);
						break;
					case "MS-7E25_1":
						bRainbowSelect = true;
						Panel_7E25_1_Z790 = new Animation_MB.UC_Panel_7E25_1_Z790(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7E25_1_Z790);
						break;
					case "MS-7E25_1_MH":
						bRainbowSelect = true;
						Panel_7E25_1_MH_Z790 = new Animation_MB.UC_Panel_7E25_1_MH_Z790(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7E25_1_MH_Z790);
						break;
					case "MS-7E25_2":
						bRainbowSelect = true;
						Panel_7E25_2_Z790 = new Animation_MB.UC_Panel_7E25_2_Z790(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_7E25_2_Z790);
						break;
					case "MS-7B79_1":
						{
							Panel_7B79_1_X470 = new Animation_MB.UC_Panel_7B79_1_X470(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B79_1_X470);
						}
						break;
					case "MS-7B79_2":
						{
							Panel_7B79_2_X470 = new Animation_MB.UC_Panel_7B79_2_X470(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B79_2_X470);
						}
						break;
					case "MS-7B79_3":
						{
							Panel_7B79_3_X470_Max = new Animation_MB.UC_Panel_7B79_3_X470_Max(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B79_3_X470_Max);
						}
						break;
					case "MS-7B79_4":
						{
							Panel_7B79_4_X470_Max = new Animation_MB.UC_Panel_7B79_4_X470_Max(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B79_4_X470_Max);
						}
						break;
					case "MS-7B77_1":
						{
							Panel_7B77_1_X470 = new Animation_MB.UC_Panel_7B77_1_X470(deviceName);
							Panel_7B77_1_X470.MouseEnterCallback += ImageMouseEnter;
							Panel_7B77_1_X470.MouseLeaveCallback += ImageMouseLeave;
							Panel_7B77_1_X470.CheckedCallback += ImageChecked;
							Canvas_DevicePanel.Children.Add(Panel_7B77_1_X470);
						}
						break;
					case "MS-7B78_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B78_1_X470 = new Animation_MB.UC_Panel_7B78_1_X470(deviceName);
							Panel_7B78_1_X470.MouseEnterCallback += ImageMouseEnter;
							Panel_7B78_1_X470.MouseLeaveCallback += ImageMouseLeave;
							Panel_7B78_1_X470.CheckedCallback += ImageChecked;
							Canvas_DevicePanel.Children.Add(Panel_7B78_1_X470);
						}
						break;
					case "MS-7B85_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B85_1_B450 = new Animation_MB.UC_Panel_7B85_1_B450(deviceName);
							Panel_7B85_1_B450.MouseEnterCallback += ImageMouseEnter;
							Panel_7B85_1_B450.MouseLeaveCallback += ImageMouseLeave;
							Panel_7B85_1_B450.CheckedCallback += ImageChecked;
							Panel_7B85_1_B450.Width = 1208;
							Panel_7B85_1_B450.Height = 1005;
							Canvas_DevicePanel.Children.Add(Panel_7B85_1_B450);
						}
						break;
					case "MS-7B86_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B86_1_B450 = new Animation_MB.UC_Panel_7B86_1_B450(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B86_1_B450);
						}
						break;
					case "MS-7B86_2":
						{
							Panel_7B86_1_B450_APRO = new Animation_MB.UC_Panel_7B86_1_B450_APRO(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B86_1_B450_APRO);
						}
						break;
					case "MS-7B86_3":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B86_3_B450_Max = new Animation_MB.UC_Panel_7B86_3_B450_Max(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B86_3_B450_Max);
						}
						break;
					case "MS-7B86_4":
						{
							Panel_7B86_4_B450_Max = new Animation_MB.UC_Panel_7B86_4_B450_Max(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B86_4_B450_Max);
						}
						break;
					case "MS-7B87_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B87_1_B450M = new Animation_MB.UC_Panel_7B87_1_B450M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B87_1_B450M);
						}
						break;
					case "MS-7A40_2":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7A40_2_B450I = new Animation_MB.UC_Panel_7A40_2_B450I(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7A40_2_B450I);
						}
						break;
					case "MS-7C02_1":
						if (DataCenter.PlatformInfo.MKT == "B450 TOMAHAWK MAX")
						{
							Panel_7C02_1_B450_Max = new Animation_MB.UC_Panel_7C02_1_B450_Max(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7C02_1_B450_Max);
						}
						else
						{
							Panel_7C02_1_B450 = new Animation_MB.UC_Panel_7C02_1_B450(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7C02_1_B450);
						}
						break;
					case "MS-7C02_3":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7C02_1_B450_Max = new Animation_MB.UC_Panel_7C02_1_B450_Max(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7C02_1_B450_Max);
						}
						break;
					case "MS-7B89_1":
						if (DataCenter.PlatformInfo.MKT == "B450M MORTAR MAX")
						{
							Panel_7B89_1_B450M_Max = new Animation_MB.UC_Panel_7B89_1_B450M_Max(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B89_1_B450M_Max);
						}
						else
						{
							Panel_7B89_1_B450M = new Animation_MB.UC_Panel_7B89_1_B450M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B89_1_B450M);
						}
						break;
					case "MS-7B89_2":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B89_2_B450M = new Animation_MB.UC_Panel_7B89_2_B450M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B89_2_B450M);
						}
						break;
					case "MS-7B90_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B90_1_B450M = new Animation_MB.UC_Panel_7B90_1_B450M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B90_1_B450M);
						}
						break;
					case "MS-7B90_2":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7B90_2_B450M = new Animation_MB.UC_Panel_7B90_2_B450M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B90_2_B450M);
						}
						break;
					case "MS-7A38_3":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7A38_3_B450M = new Animation_MB.UC_Panel_7A38_3_B450M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7A38_3_B450M);
						}
						break;
					case "MS-7A38_4":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7A38_4_B450M = new Animation_MB.UC_Panel_7A38_4_B450M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7A38_4_B450M);
						}
						break;
					case "MS-7A38_5":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7A38_5_B450M = new Animation_MB.UC_Panel_7A38_5_B450M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7A38_5_B450M);
						}
						break;
					case "MS-7A38_6":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7A38_6_B450M = new Animation_MB.UC_Panel_7A38_6_B450M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7A38_6_B450M);
						}
						break;
					case "MS-7A38_7":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7A38_7_B450M = new Animation_MB.UC_Panel_7A38_7_B450M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7A38_7_B450M);
						}
						break;
					case "MS-7A38_8":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7A38_8_B450M_Max = new Animation_MB.UC_Panel_7A38_8_B450M_Max(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7A38_8_B450M_Max);
						}
						break;
					case "MS-7A39_1":
						{
							var mb_name = DataCenter.PlatformInfo.MKT;
							Panel_7A39_1_A320M = new Animation_MB.UC_Panel_7A39_1_A320M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7A39_1_A320M);
						}
						break;
					case "MS-7B84_1":
						if (DataCenter.PlatformInfo.MKT == "A320M PRO-M2")
						{
							Panel_7B84_1_A320M = new Animation_MB.UC_Panel_7B84_1_A320M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B84_1_A320M);
						}
						else
						{
							Panel_7B84_1_B450M = new Animation_MB.UC_Panel_7B84_1_B450M(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7B84_1_B450M);
						}
						break;
					case "MS-7B84_2":
						switch (DataCenter.PlatformInfo.MKT)
						{
							case "A320M PRO-M2 V2":
								Panel_7B84_1_A320M = new Animation_MB.UC_Panel_7B84_1_A320M(deviceName);
								Canvas_DevicePanel.Children.Add(Panel_7B84_1_A320M);
								break;
							case "B450M PRO-M2 MAX":
								Panel_7B84_2_B450M_Max = new Animation_MB.UC_Panel_7B84_2_B450M_Max(deviceName);
								Canvas_DevicePanel.Children.Add(Panel_7B84_2_B450M_Max);
								break;
							default:
								Panel_7B84_1_B450M = new Animation_MB.UC_Panel_7B84_1_B450M(deviceName);
								Canvas_DevicePanel.Children.Add(Panel_7B84_1_B450M);
								break;
						}
						break;
					case "MS-7C37_1":
						{
							bRainbowSelect = true;
							Panel_7C37_1_X570 = new Animation_MB.UC_Panel_7C37_1_X570(deviceName);
							Panel_7C37_1_X570.MouseEnterCallback += ImageMouseEnter;
							Panel_7C37_1_X570.MouseLeaveCallback += ImageMouseLeave;
							Panel_7C37_1_X570.CheckedCallback += ImageChecked;
							Panel_7C37_1_X570.Width = 1208;
							Panel_7C37_1_X570.Height = 1005;
							Canvas_DevicePanel.Children.Add(Panel_7C37_1_X570);
						}
						break;
					case "MS-7C37_2":
						{
							bRainbowSelect = true;
							Panel_7C37_2_X570 = new Animation_MB.UC_Panel_7C37_2_X570(deviceName);
							Panel_7C37_2_X570.MouseEnterCallback += ImageMouseEnter;
							Panel_7C37_2_X570.MouseLeaveCallback += ImageMouseLeave;
							Panel_7C37_2_X570.CheckedCallback += ImageChecked;
							Panel_7C37_2_X570.Width = 1208;
							Panel_7C37_2_X570.Height = 1005;
							Canvas_DevicePanel.Children.Add(Panel_7C37_2_X570);
						}
						break;
					case "MS-7C34_1":
						Button_OLED.Visibility = Visibility.Visible;
						Border_tbOLED.Visibility = Visibility.Visible;
						bRainbowSelect = true;
						Panel_7C34_1_X570 = new Animation_MB.UC_Panel_7C34_1_X570(deviceName);
						Panel_7C34_1_X570.MouseEnterCallback += ImageMouseEnter;
						Panel_7C34_1_X570.MouseLeaveCallback += ImageMouseLeave;
						Panel_7C34_1_X570.CheckedCallback += ImageChecked;
						Panel_7C34_1_X570.Width = 1208;
						Panel_7C34_1_X570.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_7C34_1_X570);
						break;
					case "MS-7C35_1":
						{
							bRainbowSelect = true;
							Panel_7C35_1_X570 = new Animation_MB.UC_Panel_7C35_1_X570(deviceName);
							Panel_7C35_1_X570.MouseEnterCallback += ImageMouseEnter;
							Panel_7C35_1_X570.MouseLeaveCallback += ImageMouseLeave;
							Panel_7C35_1_X570.CheckedCallback += ImageChecked;
							Panel_7C35_1_X570.Width = 1208;
							Panel_7C35_1_X570.Height = 1005;
							Canvas_DevicePanel.Children.Add(Panel_7C35_1_X570);
						}
						break;
					case "MS-7C36_1":
						{
							bRainbowSelect = true;
							Panel_7C36_1_X570 = new Animation_MB.UC_Panel_7C36_1_X570(deviceName);
							Panel_7C36_1_X570.MouseEnterCallback += ImageMouseEnter;
							Panel_7C36_1_X570.MouseLeaveCallback += ImageMouseLeave;
							Panel_7C36_1_X570.CheckedCallback += ImageChecked;
							Panel_7C36_1_X570.Width = 1208;
							Panel_7C36_1_X570.Height = 1005;
							Canvas_DevicePanel.Children.Add(Panel_7C36_1_X570);
						}
						break;
					case "MS-7B93_1":
						{
							bRainbowSelect = true;
							Panel_7B93_1_X570 = new Animation_MB.UC_Panel_7B93_1_X570(deviceName);
							Panel_7B93_1_X570.MouseEnterCallback += ImageMouseEnter;
							Panel_7B93_1_X570.MouseLeaveCallback += ImageMouseLeave;
							Panel_7B93_1_X570.CheckedCallback += ImageChecked;
							Canvas_DevicePanel.Children.Add(Panel_7B93_1_X570);
						}
						break;
					case "MS-7C84_1":
						{
							bRainbowSelect = true;
							Panel_7C84_1_X570 = new Animation_MB.UC_Panel_7C84_1_X570(deviceName);
							Panel_7C84_1_X570.MouseEnterCallback += ImageMouseEnter;
							Panel_7C84_1_X570.MouseLeaveCallback += ImageMouseLeave;
							Panel_7C84_1_X570.CheckedCallback += ImageChecked;
							Canvas_DevicePanel.Children.Add(Panel_7C84_1_X570);
						}
						break;
					case "MS-7D50_1":
						{
							bRainbowSelect = true;
							Panel_7D50_1_X570S = new Animation_MB.UC_Panel_7D50_1_X570S(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7D50_1_X570S);
						}
						break;
					case "MS-7D52_1":
						{
							bRainbowSelect = true;
							Panel_7D52_1_X570S = new Animation_MB.UC_Panel_7D52_1_X570S(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7D52_1_X570S);
						}
						break;
					case "MS-7D53_1":
						{
							bRainbowSelect = true;
							Panel_7D53_1_X570S = new Animation_MB.UC_Panel_7D53_1_X570S(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7D53_1_X570S);
						}
						break;
					case "MS-7D54_1":
						{
							bRainbowSelect = true;
							Panel_7D54_1_X570S = new Animation_MB.UC_Panel_7D54_1_X570S(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7D54_1_X570S);
						}
						break;
					case "MS-7D54_2":
						{
							bRainbowSelect = true;
							Panel_7D54_2_X570S = new Animation_MB.UC_Panel_7D54_2_X570S(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_7D54_2_X570S);
						}
						break;
					case "MS-7D55_1":
						{
							bRainbowSelect = true;
						}
						break;
					case "MS-7D55_2":
						{
							bRainbowSelect = true;
						}
						break;
					case "MS-7C59_1":
						bRainbowSelect = true;
						Panel_7C59_1_X590 = new Animation_MB.UC_Panel_7C59_1_X590(deviceName);
						Panel_7C59_1_X590.MouseEnterCallback += ImageMouseEnter;
						Panel_7C59_1_X590.MouseLeaveCallback += ImageMouseLeave;
						Panel_7C59_1_X590.CheckedCallback += ImageChecked;
						Canvas_DevicePanel.Children.Add(Panel_7C59_1_X590);
						break;
					case "MS-7C90_1":
						bRainbowSelect = true;
						Panel_7C90_1_B550 = new Animation_MB.UC_Panel_7C90_1_B550(deviceName);
						Panel_7C90_1_B550.MouseEnterCallback += ImageMouseEnter;
						Panel_7C90_1_B550.MouseLeaveCallback += ImageMouseLeave;
						Panel_7C90_1_B550.CheckedCallback += ImageChecked;
						Canvas_DevicePanel.Children.Add(Panel_7C90_1_B550);
						break;
					case "MS-7C91_1":
						bRainbowSelect = true;
						Panel_7C91_1_B550 = new Animation_MB.UC_Panel_7C91_1_B550(deviceName);
						Panel_7C91_1_B550.MouseEnterCallback += ImageMouseEnter;
						Panel_7C91_1_B550.MouseLeaveCallback += ImageMouseLeave;
						Panel_7C91_1_B550.CheckedCallback += ImageChecked;
						Canvas_DevicePanel.Children.Add(Panel_7C91_1_B550);
						break;
					case "MS-7C91_2":
						bRainbowSelect = true;
						Panel_7C91_2_B550 = new Animation_MB.UC_Panel_7C91_2_B550(deviceName);
						Panel_7C91_2_B550.MouseEnterCallback += ImageMouseEnter;
						Panel_7C91_2_B550.MouseLeaveCallback += ImageMouseLeave;
						Panel_7C91_2_B550.CheckedCallback += ImageChecked;
						Canvas_DevicePanel.Children.Add(Panel_7C91_2_B550);
						break;
					case "MS-7C56_1":
					case "MS-7C56_4":
						bRainbowSelect = true;
						Panel_7C56_1_B550 = new Animation_MB.UC_Panel_7C56_1_B550(deviceName);
						Panel_7C56_1_B550.MouseEnterCallback += ImageMouseEnter;
						Panel_7C56_1_B550.MouseLeaveCallback += ImageMouseLeave;
						Panel_7C56_1_B550.CheckedCallback += ImageChecked;
						Canvas_DevicePanel.Children.Add(Panel_7C56_1_B550);
						break;
					case "MS-7C71_2":
					case "MS-7C75_1":
					case "MS-7C77_1":
					case "MS-7C81_2":
					case "MS-7C83_1":
					case "MS-7C83_2":
					case "MS-7C86_1":
					case "MS-7C86_2":
					case "MS-7C87_1":
					case "MS-7C88_1":
					case "MS-7C89_1":
					case "MS-7C98_1":
					case "MS-7C99_1":
					case "MS-7B86_5":
					case "MS-7B86_6":
					case "MS-7C35_2":
					case "MS-7C37_3":
					case "MS-7C56_2":
					case "MS-7C60_1":
					case "MS-7C91_3":
					case "MS-7C92_1":
					case "MS-7C94_1":
					case "MS-7C95_1":
					case "MS-7C95_2":
					case "MS-7D13_1":
					case "MS-7D13_2":
					case "MS-7D13_3":
					case "MS-7D14_1":
					case "MS-7D14_2":
					case "MS-7D49_1":
					case "MS-7D49_2":
					case "MS-7D51_1":
					case "MS-7D04_2":
					case "MS-7D05_1":
					case "MS-7D09_1":
					case "MS-7D09_2":
					case "MS-7D10_1":
					case "MS-7D11_1":
					case "MS-7D17_1":
					case "MS-7D18_1":
					case "MS-7D18_2":
					case "MS-7D18_3":
					case "MS-7D19_1":
					case "MS-7D20_1":
					case "MS-7D21_1":
					case "MS-7D22_1":
					case "MS-7D38_1":
					case "MS-7D38_2":
					case "MS-7D73_1":
					case "MS-7D74_1":
					case "MS-7D75_1":
					case "MS-7D76_2":
					case "MS-7D77_1":
					case "MS-7D78_1":
					case "MS-7E09_1":
					case "MS-7E10_1":
					case "MS-7E16_1":
					case "MS-7E26_1":
					case "MS-7E24_2":
					case "MS-7E28_1":
					case "MS-7E28_2":
					case "MS-7E36_1":
					case "MS-7E74_1":
					case "MS-7D67_1":
					case "MS-7D68_1":
					case "MS-7D69_1":
					case "MS-7D70_1":
					case "MS-7E12_1":
					case "MS-7E18_1":
					case "MS-7D27_1":
					case "MS-7D28_1":
					case "MS-7D28_2":
					case "MS-7D29_1":
					case "MS-7D30_1":
					case "MS-7D30_2":
					case "MS-7D31_1":
					case "MS-7D31_2":
					case "MS-7D31_3":
					case "MS-7D31_4":
					case "MS-7D32_1":
					case "MS-7D32_2":
					case "MS-7D32_3":
					case "MS-7D33_1":
					case "MS-7D36_1":
					case "MS-7D41_1":
					case "MS-7D41_3":
					case "MS-7D42_1":
					case "MS-7D42_2":
					case "MS-7D43_1":
					case "MS-7D43_2":
					case "MS-7D43_3":
					case "MS-7D43_4":
					case "MS-7D45_1":
					case "MS-7D46_1":
					case "MS-7D46_2":
					case "MS-7D46_3":
					case "MS-7D59_1":
					case "MS-7D59_2":
					case "MS-7D84_1":
					case "MS-7D97_1":
					case "MS-7D33_2":
					case "MS-7D36_2_Z790":
					case "MS-7D40_1":
					case "MS-7D40_2":
					case "MS-7D48_3":
					case "MS-7D85_1":
					case "MS-7D85_2":
					case "MS-7D86_1":
					case "MS-7D86_2":
					case "MS-7D88_1":
					case "MS-7D89_1":
					case "MS-7D89_2":
					case "MS-7D90_1":
					case "MS-7D90_2":
					case "MS-7D90_3":
					case "MS-7D91_1":
					case "MS-7D91_2":
					case "MS-7D91_3":
					case "MS-7D91_4":
					case "MS-7D93_1":
					case "MS-7D94_1":
					case "MS-7D96_1":
					case "MS-7D96_2":
					case "MS-7D98_1":
					case "MS-7D98_2":
					case "MS-7D98_3":
					case "MS-7D99_1":
					case "MS-7D99_2":
					case "MS-7D99_2p2":
					case "MS-7D99_3":
					case "MS-7E01_1":
					case "MS-7E01_2":
					case "MS-7E01_3":
					case "MS-7E01_4":
					case "MS-7E01_5":
					case "MS-7E03_1":
					case "MS-7E07_1":
					case "MS-7E07_2":
					case "MS-7E07_4":
					case "MS-7E11_1":
					case "MS-7E13_1":
					case "MS-7E14_1":
					case "MS-7E23_1":
					case "MS-7E29_1":
					case "MS-7E29_2":
					case "MS-7E46_1":
						// A long list of board keys shares UC_Panel_Online_MB. It receives the
						// mapped key and is built the same way for all of them, with the rainbow
						// option enabled.
						bRainbowSelect = true;
						Panel_Online_MB = new Animation_MB.UC_Panel_Online_MB(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_Online_MB);
						break;
					case "MS-7D48_2":
					case "MS-7E02_1":
					case "MS-7E02_2":
					case "MS-7E02_3":
					case "MS-7E05_1":
					case "MS-7E05_2":
						// An explicit false overrides the platform check of the type switch for
						// these keys. They never offer the rainbow option, even on Z790, B760,
						// X670 or B650 platforms.
						bRainbowSelect = false;
						Panel_Online_MB = new Animation_MB.UC_Panel_Online_MB(deviceName);
						Canvas_DevicePanel.Children.Add(Panel_Online_MB);
						break;
					case "VID_1462&PID_1562":
						{
							// ToLower makes the "stealth" test case-insensitive. Any MKT
							// containing it gets the 1562 panel; all others get the 17Lx panel.
							if (DataCenter.PlatformInfo.MKT.ToLower().IndexOf("stealth") > -1)
							{
								Panel_NB_1562 = new Animation_MB.UC_Panel_NB_1562();
								Canvas_DevicePanel.Children.Add(Panel_NB_1562);
							}
							else
							{
								Panel_NB_17Lx = new Animation_MB.UC_Panel_NB_17Lx();
								Canvas_DevicePanel.Children.Add(Panel_NB_17Lx);
							}
						}
						break;
					case "10DE1B0636011462":
					case "10DE1B0636021462":
					case "10DE1B0636031462":
					case "10DE1B8033621462":
					case "10DE1B8033631462":
					case "10DE1B8033651462":
					case "10DE1B8133061462":
					case "10DE1B8133021462":
					case "10DE1B8133041462":
					case "10DE1C0332801462":
					case "10DE1C0332811462":
					case "10DE1C0332821462":
					case "10DE1C0232841462":
					case "10DE1C0232851462":
					case "10DE1C0232861462":
					case "10DE1B82C3011462":
					case "10DE1B82C3021462":
					case "10DE1B82C3031462":
					case "10DE1B82330F1462":
					case "10DE1B82C3001462":
					case "10DE1B82C3051462":
					case "10DE1B82C3061462":
					case "10DE1C0632891462":
					case "10DE1C06328A1462":
					case "10DE1B83328D1462":
					case "10DE1B83328E1462":
						{
							// Flip-capable cards build both a back and a front panel but add only
							// one to the canvas; the other stays in its field. CheckBox_Flip is
							// shown, and its IsChecked records which side was added. It is true
							// when the back panel is on the canvas, as here, and false when the
							// front one is, as in the 2080Ti TRIO and 3080 cases.
							bRainbowSelect = true;
							Panel_1080Ti_Gaming_Back = new Animation_VGA.UC_Panel_1080Ti_Gaming_Back();
							Panel_1080Ti_Gaming_Front = new Animation_VGA.UC_Panel_1080Ti_Gaming_Front();
							Canvas_DevicePanel.Children.Add(Panel_1080Ti_Gaming_Back);
							CheckBox_Flip.Visibility = Visibility.Visible;
							CheckBox_Flip.IsChecked = true;
						}
						break;
					case "100267DF34171462MSV34113F0":
					case "100267DF34171462MSV34113F1":
					case "100267DF34171462MSV34113F2":
					case "100267DF34161462MSV34113F3":
					case "100267DF34161462MSV34113F4":
					case "100267DF34161462MSV34113F5":
					case "100267DF34191462MSV34130F0":
					case "100267DF34191462MSV34130F1":
					case "100267DF34191462MSV34130F2":
					case "10DE1C8233501462":
					case "10DE1C8233511462":
					case "10DE1C8233521462":
					case "10DE1C8133531462":
					case "10DE1C8133541462":
					case "10DE1C8133551462":
					case "10DE1B0636051462":
					case "100267DF341C1462":
					case "100267DF341D1462":
						{
							// Same back and front pair as the previous group, but without enabling
							// the rainbow option, so bRainbowSelect keeps the value the type
							// switch left.
							Panel_1080Ti_Gaming_Back = new Animation_VGA.UC_Panel_1080Ti_Gaming_Back();
							Panel_1080Ti_Gaming_Front = new Animation_VGA.UC_Panel_1080Ti_Gaming_Front();
							Canvas_DevicePanel.Children.Add(Panel_1080Ti_Gaming_Back);
							CheckBox_Flip.Visibility = Visibility.Visible;
							CheckBox_Flip.IsChecked = true;
						}
						break;
					case "10DE1C038C941462":
					case "10DE1C028C951462":
					case "10DE1C068C9A1462":
					case "10DE1C028C9B1462":
					case "10DE1C038C9B1462":
					case "10DE1C068C9B1462":
						{
							Panel_Duke_Back = new Animation_VGA.UC_Panel_Duke_Back();
							Panel_Duke_Front = new Animation_VGA.UC_Panel_Duke_Front();
							Canvas_DevicePanel.Children.Add(Panel_Duke_Back);
							CheckBox_Flip.Visibility = Visibility.Visible;
							CheckBox_Flip.IsChecked = true;
						}
						break;
					case "10DE1B8033691462":
					case "10DE1B06360A1462":
					case "10DE1B8133091462":
					case "10DE1B82C3041462":
						{
							bRainbowSelect = true;
							Panel_Duke_Back = new Animation_VGA.UC_Panel_Duke_Back();
							Panel_Duke_Front = new Animation_VGA.UC_Panel_Duke_Front();
							Canvas_DevicePanel.Children.Add(Panel_Duke_Back);
							CheckBox_Flip.Visibility = Visibility.Visible;
							CheckBox_Flip.IsChecked = true;
						}
						break;
					case "10DE1B8033611462":
					case "10DE1B80336A1462":
					case "10DE1B8133031462":
					case "10DE1B8133051462":
					case "10DE1B81330C1462":
					case "10DE1B81330D1462":
					case "10DE1B0636041462":
						{
							bRainbowSelect = true;
							Panel_1080Ti_Gaming_Back2 = new Animation_VGA.UC_Panel_1080Ti_Gaming_Back2();
							Panel_1080Ti_Gaming_Front = new Animation_VGA.UC_Panel_1080Ti_Gaming_Front();
							Canvas_DevicePanel.Children.Add(Panel_1080Ti_Gaming_Back2);
							CheckBox_Flip.Visibility = Visibility.Visible;
							CheckBox_Flip.IsChecked = true;
						}
						break;
					case "10DE1B0636601462":
					case "10DE1B0636611462":
					case "10DE1B0636621462":
					case "10DE1B0636641462":
						{
							bRainbowSelect = true;
							Panel_1080Ti_Lightning_Back = new Animation_VGA.UC_Panel_1080Ti_Lightning_Back();
							Panel_1080Ti_Lightning_Front = new Animation_VGA.UC_Panel_1080Ti_Lightning_Front();
							// Raises the back panel 20 units. Like the other canvas offsets, this
							// is not touched by the final resize.
							Canvas.SetTop(Panel_1080Ti_Lightning_Back, -20);
							Canvas_DevicePanel.Children.Add(Panel_1080Ti_Lightning_Back);
							CheckBox_Flip.Visibility = Visibility.Visible;
							CheckBox_Flip.IsChecked = true;
						}
						break;
					case "10DE1B06360B1462":
					case "10DE1B06360C1462":
					case "10DE1B06360D1462":
						{
							bRainbowSelect = true;
							Panel_1080Ti_TRIO_Back = new Animation_VGA.UC_Panel_1080Ti_TRIO_Back();
							Panel_1080Ti_TRIO_Front = new Animation_VGA.UC_Panel_1080Ti_TRIO_Front();
							Canvas_DevicePanel.Children.Add(Panel_1080Ti_TRIO_Back);
							CheckBox_Flip.Visibility = Visibility.Visible;
							CheckBox_Flip.IsChecked = true;
						}
						break;
					case "10DE1E07371E1462":
					case "10DE1E0737151462":
					case "10DE1E0737161462":
					case "10DE1E8737261462":
					case "10DE1E8737271462":
					case "10DE1E82372E1462":
					case "10DE1E81C7241462":
					case "10DE1E81C7251462":
					case "10DE1E84C7261462":
					case "10DE1E84C7271462":
					case "10DE1E8437B61462":
					case "10DE1E8137B91462":
					case "10DE1E8137BA1462":
						{
							bRainbowSelect = true;
							Panel_2080Ti_TRIO_Back = new Animation_VGA.UC_Panel_2080Ti_TRIO_Back();
							Panel_2080Ti_TRIO_Front = new Animation_VGA.UC_Panel_2080Ti_TRIO_Front();
							Panel_2080Ti_TRIO_Back.Width = 1392;
							Panel_2080Ti_TRIO_Back.Height = 1156;
							Panel_2080Ti_TRIO_Front.Width = 1392;
							Panel_2080Ti_TRIO_Front.Height = 1156;
							// Here the front panel is the one added, so CheckBox_Flip starts
							// unchecked.
							Canvas_DevicePanel.Children.Add(Panel_2080Ti_TRIO_Front);
							CheckBox_Flip.Visibility = Visibility.Visible;
							CheckBox_Flip.IsChecked = false;
						}
						break;
					case "10DE1E0737701462":
					case "10DE1E0737711462":
					case "10DE1E0737721462":
						// These cards also show the VGA OLED and persistence buttons with their
						// borders, all hidden by the reset block otherwise.
						Button_VGA_OLED.Visibility = Visibility.Visible;
						Button_VGA_Persistence.Visibility = Visibility.Visible;
						Border_tbVGA_OLED.Visibility = Visibility.Visible;
						Border_tbVGA_Persistence.Visibility = Visibility.Visible;
						bRainbowSelect = true;
						Panel_2080Ti_LIGNTNING = new Animation_VGA.UC_Panel_2080Ti_LIGNTNING();
						Panel_2080Ti_LIGNTNING.Width = 1208;
						Panel_2080Ti_LIGNTNING.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_2080Ti_LIGNTNING);
						break;
					case "10DE1E0437101462":
					case "10DE1E0737101462":
					case "10DE1E07371B1462":
					case "10DE1E8737211462":
					case "10DE1E8237211462":
					case "10DE1E84C7281462":
					case "10DE1F0737301462":
						bRainbowSelect = true;
						Panel_2080Ti_DUKE = new Animation_VGA.UC_Panel_2080Ti_DUKE();
						Panel_2080Ti_DUKE.Width = 1392;
						Panel_2080Ti_DUKE.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_2080Ti_DUKE);
						break;
					case "10DE1E0737171462":
					case "10DE1E0737191462":
						bRainbowSelect = true;
						Panel_2080Ti_SEA = new Animation_VGA.UC_Panel_2080Ti_SEA();
						Panel_2080Ti_SEA.Width = 1392;
						Panel_2080Ti_SEA.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_2080Ti_SEA);
						break;
					case "10DE1E8737281462":
					case "10DE1E07C72E1462":
					case "10DE1E87372A1462":
					case "10DE1E81C72E1462":
					case "10DE1E81C72F1462":
						bRainbowSelect = true;
						Panel_2080_SEA = new Animation_VGA.UC_Panel_2080_SEA();
						Panel_2080_SEA.Width = 1392;
						Panel_2080_SEA.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_2080_SEA);
						break;
					case "10DE1F0737321462":
					case "10DE1F0737331462":
					case "10DE1F0237331462":
					case "10DE1F02C7501462":
					case "10DE1F0837381462":
					case "10DE1F0837391462":
					case "10DE1E84373E1462":
					case "10DE1E84373F1462":
					case "10DE1E89373E1462":
					case "10DE1E89373F1462":
					case "10DE1F08373E1462":
					case "10DE1F08373F1462":
						bRainbowSelect = true;
						Panel_2080Ti_GAMING_Back = new Animation_VGA.UC_Panel_2080Ti_GAMING_Back();
						Panel_2080Ti_GAMING_Front = new Animation_VGA.UC_Panel_2080Ti_GAMING_Front();
						Panel_2080Ti_GAMING_Back.Width = 1392;
						Panel_2080Ti_GAMING_Back.Height = 1156;
						Panel_2080Ti_GAMING_Front.Width = 1392;
						Panel_2080Ti_GAMING_Front.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_2080Ti_GAMING_Back);
						CheckBox_Flip.Visibility = Visibility.Visible;
						CheckBox_Flip.IsChecked = true;
						break;
					case "10DE1F0737341462":
					case "10DE1F02C7511462":
					case "10DE1F0237341462":
					case "10DE1F06C7541462":
					case "10DE1E84C7301462":
						bRainbowSelect = true;
						Panel_2080Ti_ARMOR_Back = new Animation_VGA.UC_Panel_2080Ti_ARMOR_Back();
						Panel_2080Ti_ARMOR_Back.Width = 1392;
						Panel_2080Ti_ARMOR_Back.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_2080Ti_ARMOR_Back);
						break;
					case "10DE1F0837521462":
					case "10DE1F0837531462":
					case "10DE1F0837541462":
					case "10DE1E8937521462":
					case "10DE1E8937541462":
					case "10DE2182375A1462":
					case "10DE2182375B1462":
					case "10DE2182375C1462":
					case "10DE218437901462":
					case "10DE218437911462":
					case "10DE1F06C7521462":
					case "10DE1F06C7531462":
					case "10DE21C4C7581462":
					case "10DE21C4C7591462":
						bRainbowSelect = true;
						Panel_2060_GAMING = new Animation_VGA.UC_Panel_2060_GAMING();
						Panel_2060_GAMING.Width = 1392;
						Panel_2060_GAMING.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_2060_GAMING);
						break;
					case "10DE1F8238701462":
					case "10DE1F8238711462":
					case "10DE1F8238001462":
					case "10DE1F8238011462":
					case "10DE218738501462":
					case "10DE218738511462":
					case "10DE218838501462":
					case "10DE218838511462":
						// No rainbow flag is set for these ids, so bRainbowSelect keeps the type
						// switch's value.
						Panel_TU117 = new Animation_VGA.UC_Panel_TU117();
						Panel_TU117.Width = 1392;
						Panel_TU117.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_TU117);
						break;
					case "10DE1E0712A410DE":
					case "10DE1E8712A610DE":
						Panel_NV_Public = new Animation_VGA.UC_Panel_NV_Public();
						Canvas_DevicePanel.Children.Add(Panel_NV_Public);
						break;
					case "1002731F38161462":
					case "1002731F38171462":
					case "1002731F38181462":
					case "1002731F38191462":
					case "1002734038201462":
					case "1002734038211462":
					case "1002731FC8101462":
					case "1002731FC8111462":
						bRainbowSelect = true;
						Panel_5700_GAMING_Back = new Animation_VGA.UC_Panel_5700_GAMING_Back();
						Canvas_DevicePanel.Children.Add(Panel_5700_GAMING_Back);
						break;
					case "10DE220638821462":
					case "10DE220638831462":
						bRainbowSelect = true;
						Panel_3080_TRIO_Back = new Animation_VGA.UC_Panel_3080_TRIO_Back();
						Panel_3080_TRIO_Front = new Animation_VGA.UC_Panel_3080_TRIO_Front();
						Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_Front);
						CheckBox_Flip.Visibility = Visibility.Visible;
						CheckBox_Flip.IsChecked = false;
						break;
					case "10DE220438861462":
					case "10DE220438821462":
					case "10DE220438831462":
					case "10DE220638971462":
					case "10DE220638941462":
					case "10DE220638951462":
					case "10DE221638971462":
					case "10DE221638941462":
					case "10DE221638951462":
						bRainbowSelect = true;
						Panel_3080_TRIO_Suprim_Back = new Animation_VGA.UC_Panel_3080_TRIO_Suprim_Back();
						Panel_3080_TRIO_Suprim_Front = new Animation_VGA.UC_Panel_3080_TRIO_Suprim_Front();
						Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_Suprim_Front);
						CheckBox_Flip.Visibility = Visibility.Visible;
						CheckBox_Flip.IsChecked = false;
						break;
					case "10DE220350901462":
						bRainbowSelect = true;
						Panel_3090_TRIO_Suprim16Pin_Back = new Animation_VGA.UC_Panel_3090_TRIO_Suprim16Pin_Back();
						Panel_3090_TRIO_Suprim16Pin_Front = new Animation_VGA.UC_Panel_3090_TRIO_Suprim16Pin_Front();
						Canvas_DevicePanel.Children.Add(Panel_3090_TRIO_Suprim16Pin_Front);
						CheckBox_Flip.Visibility = Visibility.Visible;
						CheckBox_Flip.IsChecked = false;
						break;
					case "10DE248439011462":
					case "10DE248439021462":
					case "10DE2484390C1462":
					case "10DE249439011462":
					case "10DE249439021462":
					case "10DE248250511462":
					case "10DE220538881462":
					case "10DE220538891462":
					case "10DE220838971462":
						bRainbowSelect = true;
						Panel_3080_TRIO_Suprim_Back2 = new Animation_VGA.UC_Panel_3080_TRIO_Suprim_Back2();
						Panel_3080_TRIO_Suprim_Front = new Animation_VGA.UC_Panel_3080_TRIO_Suprim_Front();
						Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_Suprim_Front);
						CheckBox_Flip.Visibility = Visibility.Visible;
						CheckBox_Flip.IsChecked = false;
						break;
					case "10DE220438841462":
					case "10DE220438851462":
					case "10DE220638841462":
					case "10DE220638851462":
					case "10DE220638921462":
					case "10DE220638931462":
					case "10DE2216389B1462":
					case "10DE221638921462":
					case "10DE221638931462":
					case "10DE248250521462":
					case "10DE248439031462":
					case "10DE248439041462":
					case "10DE249439031462":
					case "10DE249439041462":
					case "10DE248639031462":
					case "10DE248639041462":
					case "10DE249639031462":
					case "10DE249639041462":
					case "10DE220538841462":
					case "10DE220538851462":
					case "10DE250339031462":
					case "10DE250339041462":
					case "10DE250439031462":
					case "10DE250439041462":
					case "10DE2206389B1462":
					case "10DE2208389B1462":
						bRainbowSelect = true;
						Panel_3080_TRIO_ND_Front = new Animation_VGA.UC_Panel_3080_TRIO_ND_Front();
						Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_ND_Front);
						break;
					case "10DE220350911462":
						bRainbowSelect = true;
						Panel_3090_TRIO_ND16Pin_Front = new Animation_VGA.UC_Panel_3090_TRIO_ND16Pin_Front();
						Canvas_DevicePanel.Children.Add(Panel_3090_TRIO_ND16Pin_Front);
						break;
					case "10DE248639731462":
					case "10DE248639741462":
					case "10DE249639731462":
					case "10DE249639741462":
					case "10DE250339761462":
					case "10DE250339771462":
					case "10DE250439761462":
					case "10DE250439771462":
					case "10DE250339781462":
					case "10DE250339791462":
					case "10DE258350011462":
						bRainbowSelect = true;
						// The same UC_Panel_3080_TRIO_NB_Front class is reused for another id
						// further down, with the argument "AMD" instead of "NV"; that string is
						// the only difference between the two uses.
						Panel_3080_TRIO_NB_Front = new Animation_VGA.UC_Panel_3080_TRIO_NB_Front("NV");
						Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_NB_Front);
						break;
					case "10DE2507C9791462":
						bRainbowSelect = true;
						Panel_3080_TRIO_NB_N3_Front = new Animation_VGA.UC_Panel_3080_TRIO_NB_N3_Front();
						Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_NB_N3_Front);
						break;
					case "10DE2206146710DE":
						// UC_Panel_NV3000 receives 3080 or 3090 as an integer. The two ids differ
						// only in that constructor argument.
						Panel_NV3000 = new Animation_VGA.UC_Panel_NV3000(3080);
						Panel_NV3000.Width = 1392;
						Panel_NV3000.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_NV3000);
						break;
					case "10DE2204147D10DE":
						Panel_NV3000 = new Animation_VGA.UC_Panel_NV3000(3090);
						Panel_NV3000.Width = 1392;
						Panel_NV3000.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_NV3000);
						break;
					case "10DE268451041462":
						bRainbowSelect = true;
						Panel_4000_AD103_SUPRIM_LC_MS01 = new Animation_VGA.UC_Panel_4000_AD103_SUPRIM_LC_MS01();
						Canvas_DevicePanel.Children.Add(Panel_4000_AD103_SUPRIM_LC_MS01);
						break;
					case "10DE268451021462":
						bRainbowSelect = true;
						Panel_4000_AD103_SUPRIM_MS11 = new Animation_VGA.UC_Panel_4000_AD103_SUPRIM_MS11();
						Canvas_DevicePanel.Children.Add(Panel_4000_AD103_SUPRIM_MS11);
						break;
					case "10DE268451031462":
						bRainbowSelect = true;
						Panel_4000_AD103_GAMING_TRIO_MS21 = new Animation_VGA.UC_Panel_4000_AD103_GAMING_TRIO_MS21();
						Canvas_DevicePanel.Children.Add(Panel_4000_AD103_GAMING_TRIO_MS21);
						break;
					case "10DE270451151462":
						bRainbowSelect = true;
						Panel_4000_AD103_GAMING_TRIO_W_MS21 = new Animation_VGA.UC_Panel_4000_AD103_GAMING_TRIO_W_MS21();
						Canvas_DevicePanel.Children.Add(Panel_4000_AD103_GAMING_TRIO_W_MS21);
						break;
					case "10DE280351521462":
						bRainbowSelect = true;
						Panel_4000_AD106_GAMING_MS21 = new Animation_VGA.UC_Panel_4000_AD106_GAMING_MS21();
						Canvas_DevicePanel.Children.Add(Panel_4000_AD106_GAMING_MS21);
						break;
					case "10DE2782E1301462":
						bRainbowSelect = true;
						Panel_4000_AD104_GAMING_TRIO_MS21 = new Animation_VGA.UC_Panel_4000_AD104_GAMING_TRIO_MS21();
						Canvas_DevicePanel.Children.Add(Panel_4000_AD104_GAMING_TRIO_MS21);
						break;
					case "10DE288251601462":
						bRainbowSelect = true;
						Panel_4000_AD107_GAMING_TF_MS51 = new Animation_VGA.UC_Panel_4000_AD107_GAMING_TF_MS51();
						Canvas_DevicePanel.Children.Add(Panel_4000_AD107_GAMING_TF_MS51);
						break;
					case "10DE2786E1311462":
						bRainbowSelect = true;
						Panel_4000_AD107_GAMING_SLIM_W_MS51 = new Animation_VGA.UC_Panel_4000_AD107_GAMING_SLIM_W_MS51();
						Canvas_DevicePanel.Children.Add(Panel_4000_AD107_GAMING_SLIM_W_MS51);
						break;
					case "10DE2705E1331462":
						bRainbowSelect = true;
						Panel_4000_Stalker_MS51 = new Animation_VGA.UC_Panel_4000_Stalker_MS51();
						Canvas_DevicePanel.Children.Add(Panel_4000_Stalker_MS51);
						break;
					case "10DE280351581462":
						bRainbowSelect = true;
						Panel_4000_MH20_MS51 = new Animation_VGA.UC_Panel_4000_MH20_MS51();
						Canvas_DevicePanel.Children.Add(Panel_4000_MH20_MS51);
						break;
					case "10DE268451061462":
						bRainbowSelect = true;
						Panel_4000_AD103_TRIO_MS31 = new Animation_VGA.UC_Panel_4000_AD103_TRIO_MS31();
						Canvas_DevicePanel.Children.Add(Panel_4000_AD103_TRIO_MS31);
						break;
					case "10DE268451051462":
						bRainbowSelect = true;
						Panel_4000_AD103_TRIO_MS41_Back = new Animation_VGA.UC_Panel_4000_AD103_TRIO_MS41_Back();
						Panel_4000_AD103_TRIO_MS41_Front = new Animation_VGA.UC_Panel_4000_AD103_TRIO_MS41_Front();
						Canvas_DevicePanel.Children.Add(Panel_4000_AD103_TRIO_MS41_Front);
						CheckBox_Flip.Visibility = Visibility.Visible;
						CheckBox_Flip.IsChecked = false;
						break;
					case "10DE288251641462":
						bRainbowSelect = true;
						Panel_4000_Green_GAMING_TF_MS61 = new Animation_VGA.UC_Panel_4000_Green_GAMING_TF_MS61();
						Canvas_DevicePanel.Children.Add(Panel_4000_Green_GAMING_TF_MS61);
						break;
					case "10DE288251651462":
						bRainbowSelect = true;
						Panel_4000_GAMING_MLG_MS61 = new Animation_VGA.UC_Panel_4000_GAMING_MLG_MS61();
						Canvas_DevicePanel.Children.Add(Panel_4000_GAMING_MLG_MS61);
						break;
					case "10DE2783E1341462":
						bRainbowSelect = true;
						Panel_4000_GAMING_SLIM_MLG_MS61 = new Animation_VGA.UC_Panel_4000_GAMING_SLIM_MLG_MS61();
						Canvas_DevicePanel.Children.Add(Panel_4000_GAMING_SLIM_MLG_MS61);
						break;
					case "10DE2684510B1462":
						bRainbowSelect = true;
						Panel_4000_AD107_GAMING_SLIM_MS71 = new Animation_VGA.UC_Panel_4000_AD107_GAMING_SLIM_MS71();
						Canvas_DevicePanel.Children.Add(Panel_4000_AD107_GAMING_SLIM_MS71);
						break;
					case "10DE2783E13F1462":
						bRainbowSelect = true;
						Panel_4000_WOW_HERO_MS51 = new Animation_VGA.UC_Panel_4000_WOW_HERO_MS51();
						Canvas_DevicePanel.Children.Add(Panel_4000_WOW_HERO_MS51);
						break;
					case "10DE278351C01462":
						bRainbowSelect = true;
						Panel_4000_WUKONG_MS51 = new Animation_VGA.UC_Panel_4000_WUKONG_MS51();
						Canvas_DevicePanel.Children.Add(Panel_4000_WUKONG_MS51);
						break;
					case "10DE2704511A1462":
						bRainbowSelect = true;
						Panel_4000_AD107_GAMING_SLIM_W_MS71 = new Animation_VGA.UC_Panel_4000_AD107_GAMING_SLIM_W_MS71();
						Canvas_DevicePanel.Children.Add(Panel_4000_AD107_GAMING_SLIM_W_MS71);
						break;
					case "10DE2882180110DE":
					case "10DE288281271462":
						// Two ids share the 4000 DUKE panel. Like the 4070 DUKE case below, they
						// leave bRainbowSelect as the type switch set it.
						Panel_4000_DUKE = new Animation_VGA.UC_Panel_4000_DUKE();
						Canvas_DevicePanel.Children.Add(Panel_4000_DUKE);
						break;
					case "10DE278381271462":
						Panel_4070_DUKE = new Animation_VGA.UC_Panel_4070_DUKE();
						Canvas_DevicePanel.Children.Add(Panel_4070_DUKE);
						break;
					case "10027000fake1462":
						bRainbowSelect = true;
						Panel_AMD_7000_RADEON_MS21 = new Animation_VGA.UC_Panel_AMD_7000_RADEON_MS21();
						Canvas_DevicePanel.Children.Add(Panel_AMD_7000_RADEON_MS21);
						break;
					case "1002744C52001462":
						bRainbowSelect = true;
						Panel_7000_RADEON_X3_MS21 = new Animation_VGA.UC_Panel_7000_RADEON_X3_MS21();
						Canvas_DevicePanel.Children.Add(Panel_7000_RADEON_X3_MS21);
						break;
					case "100273BF39511462":
					case "100273BF39521462":
					case "100273AF39551462":
					case "100273BF39531462":
					case "100273BF39611462":
					case "100273BF39621462":
						bRainbowSelect = true;
						Panel_6800_TRIO_ND_Front = new Animation_VGA.UC_Panel_6800_TRIO_ND_Front();
						Canvas_DevicePanel.Children.Add(Panel_6800_TRIO_ND_Front);
						break;
					case "100273DF39811462":
						bRainbowSelect = true;
						Panel_3080_TRIO_NB_Front = new Animation_VGA.UC_Panel_3080_TRIO_NB_Front("AMD");
						Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_NB_Front);
						break;
					case "100273FF50201462":
						Panel_P120_GAMING_Front = new Animation_VGA.UC_Panel_P120_GAMING_Front();
						Canvas_DevicePanel.Children.Add(Panel_P120_GAMING_Front);
						break;
					case "VID_2516&PID_003B":
					case "VID_28DA&PID_1101":
					case "VID_1B1C&PID_1B20":
					case "VID_1B1C&PID_1B2D":
					case "VID_1B1C&PID_1BKB":
					case "VID_1532&PID_0221":
						// These keyboard ids share UC_Panel_KeyBoard at 1620 by 1348, which the
						// final resize later overrides.
						Panel_KeyBoard = new Animation_3rd.UC_Panel_KeyBoard();
						Panel_KeyBoard.Width = 1620;
						Panel_KeyBoard.Height = 1348;
						Canvas_DevicePanel.Children.Add(Panel_KeyBoard);
						break;
					case "VID_1462&PID_1565":
						{
							// Per-key keyboard branch: the AI-engine mask appears when that engine
							// is active, and the regular style section is hidden and moved. The
							// per-key grid and its Cancel button are shown. Panel_PerKey is
							// created once and reused, which works because both canvases were
							// cleared at the top.
							if (Check_AIEngine_Status() == true)
							{
								Grid_AIengine_Mask.Visibility = Visibility.Visible;
							}
							rectMainStyleLine.Visibility = Visibility.Hidden;
							rect_PerKeySplit.Visibility = Visibility.Visible;

							tbxLEDStyle.Visibility = Visibility.Hidden;
							Border_tbxLEDStyle.Margin = new Thickness(147.0, 300.0, 0.0, 0.0);
							ComboBox_Style.Visibility = Visibility.Hidden;
							ComboBox_Style.Margin = new Thickness(147.0, 363.0, 0.0, 0.0);
							grid_PerKeySetting.Visibility = Visibility.Visible;
							PerKey_Button_Cancel.Visibility = Visibility.Visible;
							if (Panel_PerKey == null)
								Panel_PerKey = new Animation_3rd.UC_Panel_PerKey();
							// The keyboard's layout language is read first, then the matching key
							// list is built. JP gets the JP list; US or any other value gets the
							// US list. PerKey_UI_Loaded is called only after the panel is on the
							// canvas.
							Multimedia.Device_PerKey.GetLanguage();
							switch (Class_PerKey.Language)
							{
								case Class_PerKey.EnumLanguage.US:
									Multimedia.List_PerKey_US();
									break;
								case Class_PerKey.EnumLanguage.JP:
									Multimedia.List_PerKey_JP();
									break;
								default:
									Multimedia.List_PerKey_US();
									break;
							}
							Canvas_DevicePanel_PerKey.Children.Add(Panel_PerKey);
							Panel_PerKey.PerKey_UI_Loaded();
						}
						break;
					case "VID_1462&PID_1601":
					case "VID_0DB0&PID_1602":
						{
							rectMainStyleLine.Visibility = Visibility.Hidden;
							rect_PerKeySplit.Visibility = Visibility.Visible;

							tbxLEDStyle.Visibility = Visibility.Hidden;
							Border_tbxLEDStyle.Margin = new Thickness(147.0, 300.0, 0.0, 0.0);
							ComboBox_Style.Visibility = Visibility.Hidden;
							grid_PerKeySetting.Visibility = Visibility.Visible;
							// The up and down direction buttons are hidden again here, while left
							// and right stay visible from the baseline.
							RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
							RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
							PerKey_Button_Cancel.Visibility = Visibility.Visible;
							if (Check_AIEngine_Status() == true)
							{
								Grid_AIengine_Mask.Visibility = Visibility.Visible;
							}
							if (Panel_4Zone == null)
								Panel_4Zone = new Animation_3rd.UC_Panel_4Zone();

							// The language is read before the 4Zone list is built. The cached
							// panel's UI_Loaded runs after it has been added.
							Multimedia.Device_4Zone.GetLanguage();
							Multimedia.List_4Zone();

							Canvas_DevicePanel_PerKey.Children.Add(Panel_4Zone);
							Panel_4Zone.UI_Loaded();
						}
						break;
					case "VID_0DB0&PID_1604":
					case "VID_0DB0&PID_1606":
					case "VID_0DB0&PID_1608":
					case "VID_0DB0&PID_2633":
						{
							rectMainStyleLine.Visibility = Visibility.Hidden;
							rect_PerKeySplit.Visibility = Visibility.Visible;

							tbxLEDStyle.Visibility = Visibility.Hidden;
							Border_tbxLEDStyle.Margin = new Thickness(147.0, 300.0, 0.0, 0.0);
							ComboBox_Style.Visibility = Visibility.Hidden;
							grid_PerKeySetting.Visibility = Visibility.Visible;
							RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
							RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
							PerKey_Button_Cancel.Visibility = Visibility.Visible;
							if (Check_AIEngine_Status() == true)
							{
								Grid_AIengine_Mask.Visibility = Visibility.Visible;
							}
							// Unlike the 4Zone case above, the V2 panel builds no Multimedia list
							// here. It is loaded straight after being added.
							if (Panel_4Zone_V2 == null)
								Panel_4Zone_V2 = new Animation_3rd.UC_Panel_4Zone_V2();
							Canvas_DevicePanel_PerKey.Children.Add(Panel_4Zone_V2);
							Panel_4Zone_V2.UI_Loaded();
						}
						break;
					case "VID_1462&PID_1603":
					case "VID_0DB0&PID_1607":
						{
							if (Check_AIEngine_Status() == true)
							{
								Grid_AIengine_Mask.Visibility = Visibility.Visible;
							}
							rectMainStyleLine.Visibility = Visibility.Hidden;
							rect_PerKeySplit.Visibility = Visibility.Visible;

							tbxLEDStyle.Visibility = Visibility.Hidden;
							Border_tbxLEDStyle.Margin = new Thickness(147.0, 300.0, 0.0, 0.0);
							ComboBox_Style.Visibility = Visibility.Hidden;
							ComboBox_Style.Margin = new Thickness(147.0, 363.0, 0.0, 0.0);
							grid_PerKeySetting.Visibility = Visibility.Visible;
							RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
							RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
							PerKey_Button_Cancel.Visibility = Visibility.Visible;
							// When the 24-zone device is not connected, Panel_24Zone can stay
							// null, and the Add and PerKey_UI_Loaded calls after it are then
							// skipped.
							if (Panel_24Zone == null)
								if (Class_24Zone.IsDeviceConnected())
									Panel_24Zone = new Animation_3rd.UC_Panel_24Zone();
							// The key-button list and path list are initialized on every call,
							// even when no 24-zone panel exists.
							Multimedia.Device_24Zone.List_KB_Button_Init();
							Multimedia.List_24Zone_Path_Init();
							if (Panel_24Zone != null)
							{
								Canvas_DevicePanel_PerKey.Children.Add(Panel_24Zone);
								Panel_24Zone.PerKey_UI_Loaded();
							}
						}
						break;
					case "VID_0DB0&PID_2654":
					case "VID_0DB0&PID_1801":
						{
							if (Check_AIEngine_Status() == true)
							{
								Grid_AIengine_Mask.Visibility = Visibility.Visible;
							}
							rectMainStyleLine.Visibility = Visibility.Hidden;
							rect_PerKeySplit.Visibility = Visibility.Visible;

							tbxLEDStyle.Visibility = Visibility.Hidden;
							Border_tbxLEDStyle.Margin = new Thickness(147.0, 300.0, 0.0, 0.0);
							ComboBox_Style.Visibility = Visibility.Hidden;
							ComboBox_Style.Margin = new Thickness(147.0, 363.0, 0.0, 0.0);
							grid_PerKeySetting.Visibility = Visibility.Visible;
							RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
							RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
							PerKey_Button_Cancel.Visibility = Visibility.Visible;
							// The 25-zone and 26-zone panels follow the same cached-instance
							// pattern. Each is created once, its key-button and path lists are
							// rebuilt, it is added to the per-key canvas, and then
							// PerKey_UI_Loaded is called.
							if (Panel_25Zone == null)
								Panel_25Zone = new Animation_3rd.UC_Panel_25Zone();
							Multimedia.Device_25Zone.List_KB_Button_Init();
							Multimedia.List_25Zone_Path_Init();
							Canvas_DevicePanel_PerKey.Children.Add(Panel_25Zone);
							Panel_25Zone.PerKey_UI_Loaded();
						}
						break;
					case "VID_0DB0&PID_1605":
						{
							if (Check_AIEngine_Status() == true)
							{
								Grid_AIengine_Mask.Visibility = Visibility.Visible;
							}
							rectMainStyleLine.Visibility = Visibility.Hidden;
							rect_PerKeySplit.Visibility = Visibility.Visible;

							tbxLEDStyle.Visibility = Visibility.Hidden;
							Border_tbxLEDStyle.Margin = new Thickness(147.0, 300.0, 0.0, 0.0);
							ComboBox_Style.Visibility = Visibility.Hidden;
							ComboBox_Style.Margin = new Thickness(147.0, 363.0, 0.0, 0.0);
							grid_PerKeySetting.Visibility = Visibility.Visible;
							RadioButton_PerKey_Basic_up.Visibility = Visibility.Hidden;
							RadioButton_PerKey_Basic_down.Visibility = Visibility.Hidden;
							PerKey_Button_Cancel.Visibility = Visibility.Visible;
							if (Panel_26Zone == null)
								Panel_26Zone = new Animation_3rd.UC_Panel_26Zone();
							Multimedia.Device_26Zone.List_KB_Button_Init();
							Multimedia.List_26Zone_Path_Init();
							Canvas_DevicePanel_PerKey.Children.Add(Panel_26Zone);
							Panel_26Zone.PerKey_UI_Loaded();
						}
						break;
					case "VID_0D22&PID_0B80":
						// Keyboard panels from here to GK60 have no language or init step. They
						// are added at 1620 by 1348 and later resized.
						Panel_GK80 = new Animation_3rd.UC_Panel_GK80();
						Panel_GK80.Width = 1620;
						Panel_GK80.Height = 1348;
						Canvas_DevicePanel.Children.Add(Panel_GK80);
						break;
					case "VID_0D22&PID_0B70":
						Panel_GK70 = new Animation_3rd.UC_Panel_GK70();
						Panel_GK70.Width = 1620;
						Panel_GK70.Height = 1348;
						Canvas_DevicePanel.Children.Add(Panel_GK70);
						break;
					case "VID_0DB0&PID_0B40":
						Panel_GK40 = new Animation_3rd.UC_Panel_GK40();
						Panel_GK40.Width = 1620;
						Panel_GK40.Height = 1348;
						Canvas_DevicePanel.Children.Add(Panel_GK40);
						break;
					case "VID_0DB0&PID_0B50":
						Panel_GK50 = new Animation_3rd.UC_Panel_GK50();
						Panel_GK50.Width = 1620;
						Panel_GK50.Height = 1348;
						Canvas_DevicePanel.Children.Add(Panel_GK50);
						break;
					case "VID_0DB0&PID_0B60":
						Panel_GK60 = new Animation_3rd.UC_Panel_GK60();
						Panel_GK60.Width = 1620;
						Panel_GK60.Height = 1348;
						Canvas_DevicePanel.Children.Add(Panel_GK60);
						break;
					case "VID_0DB0&PID_0B30":
						// The GK30 dot combo is shown, and its colour combo is preselected with
						// the index stored in Multimedia.GK30_ColorDot.
						canGK30Combo.Visibility = Visibility.Visible;
						Panel_GK30 = new Animation_3rd.UC_Panel_GK30();
						Panel_GK30.Width = 1620;
						Panel_GK30.Height = 1348;
						var color_dot = Multimedia.GK30_ColorDot;
						ComboBox_GK30Dot.ComboBox_Color.SelectedIndex = color_dot;
						Canvas_DevicePanel.Children.Add(Panel_GK30);
						break;
					case "VID_0DB0&PID_0B5A":
						bRainbowSelect = true;
						canComboDirection.Visibility = Visibility.Visible;
						Panel_GK50LP = new Animation_3rd.UC_Panel_GK50LP();
						// Device Init runs before Class_GK50LP.Language is read to choose the key
						// list. US and KR share the US list; EU and JP have their own.
						Multimedia.Device_GK50LP.Init();
						if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.US ||
							Class_GK50LP.Language == Class_GK50LP.EnumLanguage.KR)
							Multimedia.List_GK50LP_US();
						else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.EU)
							Multimedia.List_GK50LP_EU();
						else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.JP)
							Multimedia.List_GK50LP_JP();
						Canvas_DevicePanel.Children.Add(Panel_GK50LP);
						break;
					case "VID_0DB0&PID_0B41":
						bRainbowSelect = true;
						canComboDirection.Visibility = Visibility.Visible;
						// Init runs first, then both the main and side panels are built with the
						// current skin name. US and KR share the US list, and unknown languages
						// also fall back to US. ComboBox_Device index 1 puts the side panel on the
						// canvas; any other index, including -1, shows the main panel.
						Multimedia.Device_GK41.Init();
						Panel_GK41 = new Animation_3rd.UC_Panel_GK41(Class_GK41.Skin.ToString());
						Panel_GK41_Side = new Animation_3rd.UC_Panel_GK41_Side(Class_GK41.Skin.ToString());
						switch (Class_GK41.Language)
						{
							case Class_GK41.EnumLanguage.US:
							case Class_GK41.EnumLanguage.KR:
								Multimedia.List_GK41_US();
								break;
							case Class_GK41.EnumLanguage.EU:
								Multimedia.List_GK41_EU();
								break;
							case Class_GK41.EnumLanguage.JP:
								Multimedia.List_GK41_JP();
								break;
							default:
								Multimedia.List_GK41_US();
								break;
						}
						if (ComboBox_Device.SelectedIndex == 1)
							Canvas_DevicePanel.Children.Add(Panel_GK41_Side);
						else
							Canvas_DevicePanel.Children.Add(Panel_GK41);
						break;
					case "VID_0DB0&PID_0B4A":
						bRainbowSelect = true;
						canComboDirection.Visibility = Visibility.Visible;
						Multimedia.Device_GK41Lite.Init();
						// Unlike GK41, the Lite panel is cached, so it is built only once with the
						// skin current at that time. Later calls reuse that instance.
						if (Panel_GK41Lite == null)
							Panel_GK41Lite = new Animation_3rd.UC_Panel_GK41Lite(Class_GK41Lite.Skin.ToString());
						switch (Class_GK41Lite.Language)
						{
							case Class_GK41Lite.EnumLanguage.US:
							case Class_GK41Lite.EnumLanguage.KR:
								Multimedia.List_GK41Lite_US();
								break;
							case Class_GK41Lite.EnumLanguage.EU:
								Multimedia.List_GK41Lite_EU();
								break;
							case Class_GK41Lite.EnumLanguage.JP:
								break;
							default:
								Multimedia.List_GK41Lite_US();
								break;
						}
						Canvas_DevicePanel.Children.Add(Panel_GK41Lite);
						break;
					case "VID_0DB0&PID_3C16":
						bRainbowSelect = true;
						canComboDirection.Visibility = Visibility.Visible;
						Multimedia.Device_GK41Lite.Init();
						Panel_GK41Stalker = new Animation_3rd.UC_Panel_GK41Stalker();
						// This id reuses Device_GK41Lite.Init and always loads the Stakler US
						// list, with no language switch.
						Multimedia.List_GK41Stakler_US();
						Canvas_DevicePanel.Children.Add(Panel_GK41Stalker);
						break;
					case "VID_0DB0&PID_0B5B":
						bRainbowSelect = true;
						canComboDirection.Visibility = Visibility.Visible;
						Panel_GK50ELITE = new Animation_3rd.UC_Panel_GK50ELITE();
						Multimedia.Device_GK50ELITE.Init();
						// Same order as GK50LP, using the ELITE classes: build the panel, run
						// device Init, then choose a key list by Language, with US and KR sharing
						// the US list.
						if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.US ||
							Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.KR)
							Multimedia.List_GK50ELITE_US();
						else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.EU)
							Multimedia.List_GK50ELITE_EU();
						else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.JP)
							Multimedia.List_GK50ELITE_JP();
						Canvas_DevicePanel.Children.Add(Panel_GK50ELITE);
						break;
					case "VID_0DB0&PID_0B5C":
						bRainbowSelect = true;
						canComboDirection.Visibility = Visibility.Visible;
						Panel_GK50LP_TKL = new Animation_3rd.UC_Panel_GK50LP_TKL();
						Multimedia.Device_GK50LP_TKL.Init();
						// The TKL variants follow the same order. The ELITE TKL case below also
						// falls back to the US list for any other language.
						if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.US ||
							Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.KR)
							Multimedia.List_GK50LP_TKL_US();
						else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.EU)
							Multimedia.List_GK50LP_TKL_EU();
						else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.JP)
							Multimedia.List_GK50LP_TKL_JP();
						Canvas_DevicePanel.Children.Add(Panel_GK50LP_TKL);
						break;
					case "VID_0DB0&PID_0B5D":
						bRainbowSelect = true;
						canComboDirection.Visibility = Visibility.Visible;
						Panel_GK50ELITE_TKL = new Animation_3rd.UC_Panel_GK50ELITE_TKL();
						Multimedia.Device_GK50ELITE_TKL.Init();
						if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.US ||
							Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.KR)
							Multimedia.List_GK50ELITE_TKL_US();
						else if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.EU)
							Multimedia.List_GK50ELITE_TKL_EU();
						else if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL
							.EnumLanguage.JP)
							Multimedia.List_GK50ELITE_TKL_JP();
						else
							Multimedia.List_GK50ELITE_TKL_US();
						Canvas_DevicePanel.Children.Add(Panel_GK50ELITE_TKL);
						break;
					case "VID_0DB0&PID_0B7A":
						bRainbowSelect = true;
						canComboDirection.Visibility = Visibility.Visible;
						Panel_GK71 = new Animation_3rd.UC_Panel_GK71();
						Multimedia.Device_GK71.Init();
						if (Class_GK71.Language == Class_GK71.EnumLanguage.US ||
							Class_GK71.Language == Class_GK71.EnumLanguage.KR)
							Multimedia.List_GK71_US();
						else if (Class_GK71.Language == Class_GK71.EnumLanguage.EU)
							Multimedia.List_GK71_EU();
						else if (Class_GK71.Language == Class_GK71.EnumLanguage.JP)
							Multimedia.List_GK71_JP();
						Canvas_DevicePanel.Children.Add(Panel_GK71);
						break;
					case "VID_0DB0&PID_CBB6":
						bRainbowSelect = true;
						canComboDirection.Visibility = Visibility.Visible;
						Panel_STRIKE600 = new Animation_3rd.UC_Panel_STRIKE600();
						Multimedia.Device_STRIKE600.Init();
						if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.US ||
							Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.KR)
							Multimedia.List_STRIKE600_US();
						else if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.EU)
							Multimedia.List_STRIKE600_EU();
						else if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.JP)
							Multimedia.List_STRIKE600_JP();
						Canvas_DevicePanel.Children.Add(Panel_STRIKE600);
						break;
					case "VID_0DB0&PID_B231":
					case "VID_0DB0&PID_1620":
						rectMainStyleLine.Visibility = Visibility.Hidden;
						rect_PerKeySplit.Visibility = Visibility.Visible;

						tbxLEDStyle.Visibility = Visibility.Hidden;
						Border_tbxLEDStyle.Margin = new Thickness(147.0, 300.0, 0.0, 0.0);
						ComboBox_Style.Visibility = Visibility.Hidden;
						ComboBox_Style.Margin = new Thickness(147.0, 363.0, 0.0, 0.0);
						grid_PerKeySetting.Visibility = Visibility.Visible;
						PerKey_Button_Cancel.Visibility = Visibility.Visible;
						// The STRIKE PRO panel is cached. Its path list depends on the panel's
						// KeyboardLanguage, read through MainData.main_window: "02" selects the EU
						// path list, and any other value the default one. UI_Loaded runs before
						// the panel is added here, the reverse of the per-key keyboard case.
						if (Panel_STRIKE_PRO_WIRELESS == null)
							Panel_STRIKE_PRO_WIRELESS = new Animation_3rd.UC_Panel_STRIKE_PRO_WIRELESS();
						if (MainData.main_window.Panel_STRIKE_PRO_WIRELESS.KeyboardLanguage == "02")
						{
							Multimedia.List_StrikePro_Path_EU_Init();
						}
						else
						{
							Multimedia.List_StrikePro_Path_Init();
						}

						Panel_STRIKE_PRO_WIRELESS.UI_Loaded();
						Canvas_DevicePanel_PerKey.Children.Add(Panel_STRIKE_PRO_WIRELESS);
						break;
					case "VID_0DB0&PID_32C0":
					case "VID_0DB0&PID_8E9A":
						rectMainStyleLine.Visibility = Visibility.Hidden;
						rect_PerKeySplit.Visibility = Visibility.Visible;

						tbxLEDStyle.Visibility = Visibility.Hidden;
						Border_tbxLEDStyle.Margin = new Thickness(147.0, 300.0, 0.0, 0.0);
						ComboBox_Style.Visibility = Visibility.Hidden;
						ComboBox_Style.Margin = new Thickness(147.0, 363.0, 0.0, 0.0);
						grid_PerKeySetting.Visibility = Visibility.Visible;
						PerKey_Button_Cancel.Visibility = Visibility.Visible;
						// Same layout as STRIKE PRO. The path list is rebuilt each call, and
						// UI_Loaded runs before the panel is added.
						if (Panel_STRIKE_700_WIRELESS_8K_HE == null)
							Panel_STRIKE_700_WIRELESS_8K_HE = new Animation_3rd.UC_Panel_STRIKE_700_WIRELESS_8K_HE();
						Multimedia.List_STRIKE_700_WIRELESS_8K_HE_Init();

						Panel_STRIKE_700_WIRELESS_8K_HE.UI_Loaded();
						Canvas_DevicePanel_PerKey.Children.Add(Panel_STRIKE_700_WIRELESS_8K_HE);
						break;
					case "VID_0DB0&PID_0D20":
						Panel_GM20 = new Animation_3rd.UC_Panel_GM20();
						Panel_GM20.Width = 1392;
						Panel_GM20.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_GM20);
						break;
					case "VID_28DA&PID_3101":
					case "VID_1B1C&PID_1B1E":
					case "VID_1B1C&PID_1B3E":
					case "VID_1B1C&PID_1B34":
					case "VID_1B1C&PID_1BMS":
					case "VID_1532&PID_0060":
						Panel_Mouse = new Animation_3rd.UC_Panel_Mouse();
						Panel_Mouse.Width = 1392;
						Panel_Mouse.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_Mouse);
						break;
					case "VID_0D22&PID_0D60":
					case "VID_0D22&PID_0D7A":
					case "VID_0D22&PID_0D70":
					case "VID_0D22&PID_0D7B":
					case "VID_0D22&PID_0D7C":
						Panel_GM = new Animation_3rd.UC_Panel_GM();
						Panel_GM.Width = 1620;
						Panel_GM.Height = 1348;
						Canvas_DevicePanel.Children.Add(Panel_GM);
						break;
					case "VID_0DB0&PID_0D08":
						Panel_GM08 = new Animation_3rd.UC_Panel_GM08();
						Canvas_DevicePanel.Children.Add(Panel_GM08);
						break;
					case "VID_0DB0&PID_CD07":
						Panel_DM07 = new Animation_3rd.UC_Panel_DM07();
						Canvas_DevicePanel.Children.Add(Panel_DM07);
						break;
					case "VID_0DB0&PID_0D11":
						// Turns the alternative palette's rainbow block back on, overriding the
						// false set for this id in the palette section. Then the panel is added
						// and a polling task starts, guarded by bGM11HW_Monitor, which was cleared
						// at the top of this call.
						ColorPalette2.ShowRainbowBlock(true);
						canComboDirection.Visibility = Visibility.Visible;
						Panel_GM11 = new Animation_3rd.UC_Panel_GM11();
						Canvas_DevicePanel.Children.Add(Panel_GM11);
						bGM11HW_Monitor = true;
						Task.Factory.StartNew(() =>
						{
							// The registry value is cleared before the loop starts, so only values
							// written after this point are acted on. Every 100 ms the value is
							// read; a non-empty value is parsed as a direction index, applied on
							// the UI thread and cleared again. For example, "2" sets
							// cmbDirection.SelectedIndex to 2.
							MainData.SetRegKey("LED", "GM11_Monitor", "");
							var data = "";
							while (bGM11HW_Monitor)
							{
								data = MainData.GetRegKey("LED", "GM11_Monitor");
								if (data != "")
								{
									// data2 captures this iteration's value for the queued lambda,
									// so a later read in the loop cannot change what the
									// dispatcher applies.
									var data2 = data;

									try
									{
										Application.Current.Dispatcher.BeginInvoke((Action)(() =>
										{
											MainData.main_window.cmbDirection.SelectedIndex = Convert.ToInt32(data2);
										}));
									}
									catch
									{

									}
									MainData.SetRegKey("LED", "GM11_Monitor", "");
								}
								Thread.Sleep(100);
							}
						});
						break;
					case "VID_0DB0&PID_0D30":
						bRainbowSelect = true;
						canComboDirection.Visibility = Visibility.Visible;
						Panel_GM30 = new Animation_3rd.UC_Panel_GM30();
						Canvas_DevicePanel.Children.Add(Panel_GM30);
						bGM30HW_Monitor = true;
						Task.Factory.StartNew(() =>
						{
							// GM30 uses two comma-separated fields. Field 0 plus one becomes the
							// fade-out slider's feedback value, and field 1 the direction index.
							// For example, "3,1" sets the slider to 4 and cmbDirection to index 1.
							// The value is cleared after both updates are queued.
							MainData.SetRegKey("LED", "GM30_Monitor", "");
							var data = "";
							while (bGM30HW_Monitor)
							{
								data = MainData.GetRegKey("LED", "GM30_Monitor");
								if (data != "")
								{
									var data2 = data;
									// The value is split once per round, and both queued actions
									// capture the same array.
									var data2_item = data2.Split(',');

									// Duration
									try
									{
										Application.Current.Dispatcher.BeginInvoke((Action)(() =>
										{
											MainData.main_window.Slider_FadeOut.SetFeedBackValue(Convert.ToInt32(data2_item[0]) + 1);
										}));
									}
									catch
									{
									}

									// Direction
									try
									{
										Application.Current.Dispatcher.BeginInvoke((Action)(() =>
										{
											MainData.main_window.cmbDirection.SelectedIndex = Convert.ToInt32(data2_item[1]);
										}));
									}
									catch
									{

									}
									MainData.SetRegKey("LED", "GM30_Monitor", "");
								}
								Thread.Sleep(100);
							}
						});
						break;
					case "VID_0DB0&PID_0D2E":
						canComboDirection.Visibility = Visibility.Visible;
						Panel_GM20ELITE = new Animation_3rd.UC_Panel_GM20ELITE();
						Canvas_DevicePanel.Children.Add(Panel_GM20ELITE);
						break;
					case "VID_0DB0&PID_0D50":
						canComboDirection.Visibility = Visibility.Visible;
						Panel_GM50 = new Animation_3rd.UC_Panel_GM50();
						Panel_GM50.Width = 1392;
						Panel_GM50.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_GM50);
						// GM50 uses the same two-field protocol under its own registry value and
						// flag. Clearing bGM50HW_Monitor at the top of a later call ends this loop
						// after its current 100 ms sleep.
						bGM50HW_Monitor = true;
						Task.Factory.StartNew(() =>
						{
							MainData.SetRegKey("LED", "GM50_Monitor", "");
							var data = "";
							while (bGM50HW_Monitor)
							{
								data = MainData.GetRegKey("LED", "GM50_Monitor");
								if (data != "")
								{
									var data2 = data;
									var data2_item = data2.Split(',');

									// Duration
									try
									{
										Application.Current.Dispatcher.BeginInvoke((Action)(() =>
										{
											MainData.main_window.Slider_FadeOut.SetFeedBackValue(Convert.ToInt32(data2_item[0]) + 1);
										}));
									}
									catch
									{
									}

									// Direction
									try
									{
										Application.Current.Dispatcher.BeginInvoke((Action)(() =>
										{
											MainData.main_window.cmbDirection.SelectedIndex = Convert.ToInt32(data2_item[1]);
										}));
									}
									catch
									{

									}
									MainData.SetRegKey("LED", "GM50_Monitor", "");
								}
								Thread.Sleep(100);
							}
						});
						break;
					case "VID_0DB0&PID_0D31":
						Panel_GM31 = new Animation_3rd.UC_Panel_GM31();
						Canvas_DevicePanel.Children.Add(Panel_GM31);
						break;
					case "VID_0DB0&PID_0D3B":
						Panel_GM31W = new Animation_3rd.UC_Panel_GM31W();
						Canvas_DevicePanel.Children.Add(Panel_GM31W);
						break;
					case "VID_0DB0&PID_0D41":
						Panel_GM41 = new Animation_3rd.UC_Panel_GM41();
						Canvas_DevicePanel.Children.Add(Panel_GM41);
						break;
					case "VID_0DB0&PID_0D4B":
						Panel_GM41W = new Animation_3rd.UC_Panel_GM41W();
						Canvas_DevicePanel.Children.Add(Panel_GM41W);
						break;
					case "VID_0DB0&PID_0D51":
						bRainbowSelect = true;
						PerKey_Button_Cancel.Visibility = Visibility.Visible;
						canComboDirection.Visibility = Visibility.Visible;
						// For these mice, Apply follows the Cancel button: when
						// PerKey_Button_Cancel is disabled, Apply is disabled too, overriding the
						// enable at the top of the method.
						if (!PerKey_Button_Cancel.IsEnabled)
						{
							Button_Apply.IsEnabled = false;
						}
						Panel_GM51 = new Animation_3rd.UC_Panel_GM51();
						Canvas_DevicePanel.Children.Add(Panel_GM51);
						break;
					case "VID_0DB0&PID_0D5B":
						bRainbowSelect = true;
						PerKey_Button_Cancel.Visibility = Visibility.Visible;
						canComboDirection.Visibility = Visibility.Visible;
						if (!PerKey_Button_Cancel.IsEnabled)
						{
							Button_Apply.IsEnabled = false;
						}
						Panel_GM51W = new Animation_3rd.UC_Panel_GM51W();
						Canvas_DevicePanel.Children.Add(Panel_GM51W);
						break;
					case "VID_0DB0&PID_87CF":
						bRainbowSelect = true;
						PerKey_Button_Cancel.Visibility = Visibility.Visible;
						canComboDirection.Visibility = Visibility.Visible;
						if (!PerKey_Button_Cancel.IsEnabled)
						{
							Button_Apply.IsEnabled = false;
						}
						Panel_VERSA300Elite = new Animation_3rd.UC_Panel_VERSA300Elite();
						Canvas_DevicePanel.Children.Add(Panel_VERSA300Elite);
						break;
					case "VID_0DB0&PID_BB4B":
						bRainbowSelect = true;
						PerKey_Button_Cancel.Visibility = Visibility.Visible;
						canComboDirection.Visibility = Visibility.Visible;
						if (!PerKey_Button_Cancel.IsEnabled)
						{
							Button_Apply.IsEnabled = false;
						}
						Panel_VERSA_WIRELESS_MLG_EDITION = new Animation_3rd.UC_Panel_VERSA_WIRELESS_MLG_EDITION();
						Canvas_DevicePanel.Children.Add(Panel_VERSA_WIRELESS_MLG_EDITION);
						break;
					case "VID_0DB0&PID_361A":
					case "VID_0DB0&PID_1FC6":
						rectMainStyleLine.Visibility = Visibility.Hidden;
						rect_PerKeySplit.Visibility = Visibility.Visible;

						tbxLEDStyle.Visibility = Visibility.Hidden;
						ComboBox_Style.Visibility = Visibility.Hidden;
						grid_PerKeySetting.Visibility = Visibility.Visible;
						PerKey_Button_Cancel.Visibility = Visibility.Visible;
						// The VERSA PRO panel is cached, loaded with UI_Loaded, then added. No
						// style margins are moved here, so the label and combo keep their current
						// positions.
						if (Panel_Mouse_VERSA_PRO_WIRELESS == null)
							Panel_Mouse_VERSA_PRO_WIRELESS = new Animation_3rd.UC_Panel_Mouse_VERSA_PRO_WIRELESS();
						Panel_Mouse_VERSA_PRO_WIRELESS.UI_Loaded();

						Canvas_DevicePanel_PerKey.Children.Add(Panel_Mouse_VERSA_PRO_WIRELESS);
						break;
					case "VID_0DB0&PID_8BA3":
					case "VID_0DB0&PID_E77E":
						rectMainStyleLine.Visibility = Visibility.Hidden;
						rect_PerKeySplit.Visibility = Visibility.Visible;

						tbxLEDStyle.Visibility = Visibility.Hidden;
						ComboBox_Style.Visibility = Visibility.Hidden;
						grid_PerKeySetting.Visibility = Visibility.Visible;
						PerKey_Button_Cancel.Visibility = Visibility.Visible;
						if (Panel_VERSA_300_WIRELESS_8K == null)
							Panel_VERSA_300_WIRELESS_8K = new Animation_3rd.UC_Panel_VERSA_300_WIRELESS_8K();
						Panel_VERSA_300_WIRELESS_8K.UI_Loaded();
						Canvas_DevicePanel_PerKey.Children.Add(Panel_VERSA_300_WIRELESS_8K);
						break;
					case "VID_04D9&PID_A31C":
						rectMainStyleLine.Visibility = Visibility.Hidden;
						rect_PerKeySplit.Visibility = Visibility.Visible;

						tbxLEDStyle.Visibility = Visibility.Hidden;
						Border_tbxLEDStyle.Margin = new Thickness(147.0, 300.0, 0.0, 0.0);
						ComboBox_Style.Visibility = Visibility.Hidden;
						ComboBox_Style.Margin = new Thickness(147.0, 363.0, 0.0, 0.0);
						// The M99 panel is built fresh on each call, and the rainbow entry of the
						// customize palette is hidden for it.
						Panel_M99 = new Animation_3rd.UC_Panel_M99();
						grid_PerKeySetting.Visibility = Visibility.Visible;
						Canvas_DevicePanel_PerKey.Children.Add(Panel_M99);
						Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
						break;
					case "VID_0DB0&PID_40C1":
					case "VID_0DB0&PID_4C42":
					case "VID_0DB0&PID_EA38":
						rectMainStyleLine.Visibility = Visibility.Hidden;
						rect_PerKeySplit.Visibility = Visibility.Visible;

						tbxLEDStyle.Visibility = Visibility.Hidden;
						Border_tbxLEDStyle.Margin = new Thickness(147.0, 300.0, 0.0, 0.0);
						ComboBox_Style.Visibility = Visibility.Hidden;
						ComboBox_Style.Margin = new Thickness(147.0, 363.0, 0.0, 0.0);
						// Three ids share this layout. 4C42 and 40C1 both use UC_Panel_Liberator
						// with MainDeviceName set to their own id, and EA38 gets the GP11 variant.
						// The else covers exactly 40C1, because only these three labels reach this
						// case.
						if (deviceName == "VID_0DB0&PID_4C42")
						{
							Panel_Liberator = new Animation_3rd.UC_Panel_Liberator();
							Panel_Liberator.MainDeviceName = "VID_0DB0&PID_4C42";
							Canvas_DevicePanel_PerKey.Children.Add(Panel_Liberator);
						}
						else if (deviceName == "VID_0DB0&PID_EA38")
						{
							Panel_Liberator_GP11 = new Animation_3rd.UC_Panel_Liberator_GP11();
							Panel_Liberator_GP11.MainDeviceName = "VID_0DB0&PID_EA38";
							Canvas_DevicePanel_PerKey.Children.Add(Panel_Liberator_GP11);
						}
						else
						{
							Panel_Liberator = new Animation_3rd.UC_Panel_Liberator();
							Panel_Liberator.MainDeviceName = "VID_0DB0&PID_40C1";
							Canvas_DevicePanel_PerKey.Children.Add(Panel_Liberator);
						}
						grid_PerKeySetting.Visibility = Visibility.Visible;
						Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
						break;
					case "VID_0DB0&PID_DDD1":
						rectMainStyleLine.Visibility = Visibility.Hidden;
						rect_PerKeySplit.Visibility = Visibility.Visible;

						tbxLEDStyle.Visibility = Visibility.Hidden;
						Border_tbxLEDStyle.Margin = new Thickness(147.0, 300.0, 0.0, 0.0);
						ComboBox_Style.Visibility = Visibility.Hidden;
						ComboBox_Style.Margin = new Thickness(147.0, 363.0, 0.0, 0.0);
						Panel_Gamepad = new Animation_3rd.UC_Panel_Gamepad();
						grid_PerKeySetting.Visibility = Visibility.Visible;
						Canvas_DevicePanel_PerKey.Children.Add(Panel_Gamepad);
						Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;

						// Marks the red single-colour path as the current selection, with a black
						// stroke 3 units wide, and remembers it in previousSelectedPath.
						previousSelectedPath = MainData.main_window.SingleColors_Red;
						previousSelectedPath.Stroke = new SolidColorBrush(Colors.Black);
						previousSelectedPath.StrokeThickness = 3;

						try
						{
							// A new reader thread is created and started when none exists or when
							// the existing one is Aborted, Stopped or Unstarted. In any other
							// state, the existing thread is left alone. GetDeviceID then runs,
							// followed by a 50 ms pause on the calling thread.
							if (Multimedia.Device_Gamepad.ReadInput_Thread == null)
							{
								Multimedia.Device_Gamepad.ReadInput_Thread = new Thread(Multimedia.Device_Gamepad.ReadData);
								Multimedia.Device_Gamepad.ReadInput_Thread.Start();
							}
							else
							{
								if (Multimedia.Device_Gamepad.ReadInput_Thread.ThreadState == System.Threading.ThreadState.Aborted)
								{
									Multimedia.Device_Gamepad.ReadInput_Thread = new Thread(Multimedia.Device_Gamepad.ReadData);
									Multimedia.Device_Gamepad.ReadInput_Thread.Start();
								}
								else if (Multimedia.Device_Gamepad.ReadInput_Thread.ThreadState == System.Threading.ThreadState.Stopped)
								{
									Multimedia.Device_Gamepad.ReadInput_Thread = new Thread(Multimedia.Device_Gamepad.ReadData);
									Multimedia.Device_Gamepad.ReadInput_Thread.Start();
								}
								else if (Multimedia.Device_Gamepad.ReadInput_Thread.ThreadState == System.Threading.ThreadState.Unstarted)
								{
									Multimedia.Device_Gamepad.ReadInput_Thread = new Thread(Multimedia.Device_Gamepad.ReadData);
									Multimedia.Device_Gamepad.ReadInput_Thread.Start();
								}
							}
							Multimedia.Device_Gamepad.GetDeviceID();
							Thread.Sleep(50);
						}
						catch (Exception ex)
						{
							// Any exception from starting the thread or looking up the device id
							// is logged, with the source file name and method name taken from the
							// current stack frame. The case then ends normally.
							DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
						}
						break;
					case "HyperX DIMM":
					case "CORSAIR VENGEANCE RGB":
					case "CORSAIR VENGEANCE RGB PRO":
					case "CORSAIR DOMINATOR PLATIUM RGB":
					case "GALAX GAMER III Aurora RGB":
					case "Ballistix Tracer":
					case "DRAM":
					case "Holtek DRAM":
					case "SKYWALKER PRISM RGB U-DIMM":
					case "GAMER II Plus Sync":
						Panel_DRAM = new Animation_3rd.UC_Panel_DRAM();
						Panel_DRAM.Width = 1392;
						Panel_DRAM.Height = 1156;
						// The info border depends on the raw main_device, not the mapped
						// deviceName. It is shown only when main_device is exactly "DRAM" and the
						// registry value bInDRAMList is the string "False"; for the other labels
						// of this case it stays hidden from the reset.
						if (main_device == "DRAM")
						{
							if (MainData.GetRegKey("LED", "bInDRAMList") == "False")
							{
								border_Info.Visibility = Visibility.Visible;
							}
							else
							{
								border_Info.Visibility = Visibility.Hidden;
							}
						}

						Canvas_DevicePanel.Children.Add(Panel_DRAM);
						break;
					case "DRAM PELRAVEL":
					case "SONIX DRAM RGB":
						bRainbowSelect = true;
						Panel_DRAM = new Animation_3rd.UC_Panel_DRAM();
						Panel_DRAM.Width = 1392;
						Panel_DRAM.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_DRAM);
						break;
					case "HyperX Predator DDR4 RGB":
						// Each DRAM panel below is built fresh. Only some set explicit sizes, and
						// all are resized by the final step anyway.
						Panel_DRAM_Predator = new Animation_3rd.UC_Panel_DRAM_Predator();
						Panel_DRAM_Predator.Width = 1392;
						Panel_DRAM_Predator.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_DRAM_Predator);
						break;
					case "HyperX Fury DDR4 RGB":
						Panel_DRAM_Fury = new Animation_3rd.UC_Panel_DRAM_Fury();
						Canvas_DevicePanel.Children.Add(Panel_DRAM_Fury);
						break;
					case "Kingston Fury Beast DDR4 RGB":
						Panel_DRAM_Fury_BEAST = new Animation_3rd.UC_Panel_DRAM_Fury_BEAST();
						Panel_DRAM_Fury_BEAST.Width = 1392;
						Panel_DRAM_Fury_BEAST.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_DRAM_Fury_BEAST);
						break;
					case "Kingston Fury Renegade DDR4 RGB":
						Panel_DRAM_Fury_RENEGADE = new Animation_3rd.UC_Panel_DRAM_Fury_RENEGADE();
						Panel_DRAM_Fury_RENEGADE.Width = 1392;
						Panel_DRAM_Fury_RENEGADE.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_DRAM_Fury_RENEGADE);
						break;
					case "Kingston Fury Beast SE DDR4 RGB":
						// KingstonName is declared in an unbraced case, so its name is taken for
						// the whole switch block. The registry string is passed unchanged to the
						// panel.
						String KingstonName = MainData.GetRegKey("LED", "App.Kingston.Name");
						Panel_DRAM_Fury_BEAST_SE = new Animation_3rd.UC_Panel_DRAM_Fury_BEAST_SE(KingstonName);
						Canvas_DevicePanel.Children.Add(Panel_DRAM_Fury_BEAST_SE);
						bRainbowSelect = true;
						break;
					case "Kingston Fury Beast DDR5 RGB":
						Panel_DRAM_Fury_BEAST_DDR5 = new Animation_3rd.UC_Panel_DRAM_Fury_BEAST_DDR5();
						Canvas_DevicePanel.Children.Add(Panel_DRAM_Fury_BEAST_DDR5);
						bRainbowSelect = true;
						break;
					case "Kingston Fury Renegade DDR5 RGB":
						Panel_DRAM_Fury_RENEGADE_DDR5 = new Animation_3rd.UC_Panel_DRAM_Fury_RENEGADE_DDR5();
						Canvas_DevicePanel.Children.Add(Panel_DRAM_Fury_RENEGADE_DDR5);
						bRainbowSelect = true;
						break;
					case "Kingston Fury Beast DDR5 RGB White":
						Panel_DRAM_Fury_BEAST_DDR5_W = new Animation_3rd.UC_Panel_DRAM_Fury_BEAST_DDR5_W();
						Canvas_DevicePanel.Children.Add(Panel_DRAM_Fury_BEAST_DDR5_W);
						bRainbowSelect = true;
						break;
					case "Kingston Fury Renegade DDR5 RGB White":
						Panel_DRAM_Fury_RENEGADE_DDR5_W = new Animation_3rd.UC_Panel_DRAM_Fury_RENEGADE_DDR5_W();
						Canvas_DevicePanel.Children.Add(Panel_DRAM_Fury_RENEGADE_DDR5_W);
						bRainbowSelect = true;
						break;
					case "GAMER Aurora Vision":
						Panel_DRAM_GAMER_Aurora = new Animation_3rd.UC_Panel_DRAM_GAMER_Aurora();
						Panel_DRAM_GAMER_Aurora.Width = 1392;
						Panel_DRAM_GAMER_Aurora.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_DRAM_GAMER_Aurora);
						break;
					case "PATRIOT VIPER RGB":
						Panel_DRAM_PATRIOT = new Animation_3rd.UC_Panel_DRAM_PATRIOT();
						Panel_DRAM_PATRIOT.Width = 1392;
						Panel_DRAM_PATRIOT.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_DRAM_PATRIOT);
						break;
					case "MAVERIK DRAM":
						Panel_DRAM_MAVERIK = new Animation_3rd.UC_Panel_DRAM_MAVERIK();
						Canvas_DevicePanel.Children.Add(Panel_DRAM_MAVERIK);
						break;
					case "VID_0D22&PID_2871":
						// The headset, fan, cooler, SSD, mousemat, earphone and stand panels below
						// follow the plain pattern of build, optional size and add, with no
						// rainbow change.
						Panel_GH = new Animation_3rd.UC_Panel_GH();
						Panel_GH.Width = 1208;
						Panel_GH.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_GH);
						break;
					case "VID_0DB0&PID_0750":
						Panel_GH50 = new Animation_3rd.UC_Panel_GH50();
						Panel_GH50.Width = 1208;
						Panel_GH50.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_GH50);
						break;
					case "VID_2516&PID_0053":
					case "VID_2516&PID_0051":
						Panel_Fan = new Animation_3rd.UC_Panel_Fan();
						Panel_Fan.Width = 1208;
						Panel_Fan.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_Fan);
						break;
					case "VID_1FC9&PID_000B":
						Panel_FrozrXL = new Animation_3rd.UC_Panel_FrozrXL();
						Panel_FrozrXL.Width = 1208;
						Panel_FrozrXL.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_FrozrXL);
						break;
					case "VID_0DB0&PID_0537":
						Panel_TORX_Fan = new Animation_3rd.UC_Panel_TORX_Fan();
						Panel_TORX_Fan.Width = 1208;
						Panel_TORX_Fan.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_TORX_Fan);
						break;
					case "VID_0DB0&PID_48D1":
						Panel_CPUCooler = new Animation_3rd.UC_Panel_CPUCooler();
						Panel_CPUCooler.Width = 1208;
						Panel_CPUCooler.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_CPUCooler);
						break;
					case "ZADAK511 SHIELD RGB Dual Interface SSD":
						Panel_SSD = new Animation_3rd.UC_Panel_SSD();
						Panel_SSD.Width = 1208;
						Panel_SSD.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_SSD);
						break;
					case "KLEVV CRAS C700 RGB M.2 NVMe SSD":
					case "PATRIOT VIPER VPR100":
					case "Phison M.2 SSD GEN3 RGB":
					case "PLEXTOR M9P PLUS PCI NVMe SSD":
					case "Azeroth PCI NVMe SSD":
						Panel_ENESSD = new Animation_3rd.UC_Panel_ENESSD();
						Canvas_DevicePanel.Children.Add(Panel_ENESSD);
						break;
					case "VID_1B1C&PID_1BMM":
					case "VID_1B1C&PID_1B3B":
					case "VID_1038&PID_1507":
					case "VID_1532&PID_0C00":
					case "VID_0CF2&PID_7750":
						Panel_Mousemat = new Animation_3rd.UC_Panel_Mousemat();
						Panel_Mousemat.Width = 1208;
						Panel_Mousemat.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_Mousemat);
						break;
					case "VID_1532&PID_0510":
					case "VID_1B1C&PID_1BHS":
					case "VID_1B1C&PID_0A17":
						Panel_Earphone = new Animation_3rd.UC_Panel_Earphone();
						Panel_Earphone.Width = 1208;
						Panel_Earphone.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_Earphone);
						break;
					case "VID_1B1C&PID_1BST":
					case "VID_1B1C&PID_0A34":
						Panel_EarphoneStand = new Animation_3rd.UC_Panel_EarphoneStand();
						Panel_EarphoneStand.Width = 1208;
						Panel_EarphoneStand.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_EarphoneStand);
						break;
					case "VID_1038&PID_1126":
						// Monitor ids build a back and front pair and add the front, so
						// CheckBox_Flip starts unchecked. Two of them also show the SmartRGB
						// button pair.
						Panel_MPG27CQ_Back = new Animation_3rd.UC_Panel_MPG27CQ_Back();
						Panel_MPG27CQ_Front = new Animation_3rd.UC_Panel_MPG27CQ_Front();
						Panel_MPG27CQ_Back.Width = 1392;
						Panel_MPG27CQ_Back.Height = 1156;
						Panel_MPG27CQ_Front.Width = 1392;
						Panel_MPG27CQ_Front.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_MPG27CQ_Front);
						CheckBox_Flip.Visibility = Visibility.Visible;
						CheckBox_Flip.IsChecked = false;
						break;
					case "VID_1038&PID_1128":
						Button_SmartRGB.Visibility = Visibility.Visible;
						Border_tbSmartRGB.Visibility = Visibility.Visible;
						Panel_MPG34_Back = new Animation_3rd.UC_Panel_MPG34_Back();
						Panel_MPG34_Front = new Animation_3rd.UC_Panel_MPG34_Front();
						Panel_MPG34_Back.Width = 1392;
						Panel_MPG34_Back.Height = 1156;
						Panel_MPG34_Front.Width = 1392;
						Panel_MPG34_Front.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_MPG34_Front);
						CheckBox_Flip.Visibility = Visibility.Visible;
						CheckBox_Flip.IsChecked = false;
						break;
					case "VID_1038&PID_1136":
						Button_SmartRGB.Visibility = Visibility.Visible;
						Border_tbSmartRGB.Visibility = Visibility.Visible;
						Panel_MEG38_Back = new Animation_3rd.UC_Panel_MEG38_Back();
						Panel_MEG38_Front = new Animation_3rd.UC_Panel_MEG38_Front();
						Canvas_DevicePanel.Children.Add(Panel_MEG38_Front);
						CheckBox_Flip.Visibility = Visibility.Visible;
						CheckBox_Flip.IsChecked = false;
						break;
					case "VID_1462&PID_3FA4":
						{
							rectMainStyleLine.Visibility = Visibility.Hidden;
							rect_PerKeySplit.Visibility = Visibility.Visible;

							tbxLEDStyle.Visibility = Visibility.Hidden;
							Border_tbxLEDStyle.Margin = new Thickness(147.0, 300.0, 0.0, 0.0);
							ComboBox_Style.Visibility = Visibility.Hidden;
							ComboBox_Style.Margin = new Thickness(147.0, 363.0, 0.0, 0.0);
							Panel_Monitor = new Animation_3rd.UC_Panel_Monitor();
							grid_PerKeySetting.Visibility = Visibility.Visible;
							Canvas_DevicePanel_PerKey.Children.Add(Panel_Monitor);
							Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
							// Clears Monitor_Data and Monitor_CMD, then writes "UpdateDLStatus" to
							// Monitor_CMD, in that order.
							MainData.SetRegKey("LED", "Monitor_Data", "");
							MainData.SetRegKey("LED", "Monitor_CMD", "");
							MainData.SetRegKey("LED", "Monitor_CMD", "UpdateDLStatus");
						}
						break;
					case "VID_1462&PID_905D":
						bRainbowSelect = true;
						Panel_905D = new Animation_3rd.UC_Panel_905D();
						Canvas_DevicePanel.Children.Add(Panel_905D);
						break;
					case "VID_1058&PID_2664":
					case "VID_1058&PID_266F":
					case "VID_152D&PID_0583":
					case "VID_18A5&PID_0449":
						// USB devices share one generic panel. The GUID-keyed case further down
						// reuses it with the rainbow option enabled.
						Panel_USBDevice = new Animation_3rd.UC_Panel_USBDevice();
						Canvas_DevicePanel.Children.Add(Panel_USBDevice);
						break;
					case "VID_0DB0&PID_B130":
					case "VID_0DB0&PID_B13X":
						bRainbowSelect = true;
						Panel_Coreliquid = new Animation_3rd.UC_Panel_Coreliquid();
						Canvas_DevicePanel.Children.Add(Panel_Coreliquid);
						break;
					case "VID_0DB0&PID_EAC8":
						bRainbowSelect = true;
						Panel_7G15 = new Animation_3rd.UC_Panel_7G15();
						Canvas_DevicePanel.Children.Add(Panel_7G15);
						break;
					case "GRAXE66":
						bRainbowSelect = false;
						Panel_GRAXE66 = new Animation_3rd.UC_Panel_GRAXE66();
						Canvas_DevicePanel.Children.Add(Panel_GRAXE66);
						// The login view appears only when GRAXE66_Login holds a value other than
						// "True", compared ignoring case; an empty or missing value shows nothing.
						// The login control is created once in MainData.login_Router and moved
						// into Canvas_Login_Style1 after that canvas is cleared.
						var can_login1 = MainData.GetRegKey("LED", "GRAXE66_Login");
						if (!String.IsNullOrEmpty(can_login1) && !can_login1.Equals("True", System.StringComparison.InvariantCultureIgnoreCase))//無開機啟動
						{
							if (MainData.login_Router == null)
							{
								MainData.login_Router = new UC_Login_Router();
							}
							Canvas_Login_Style1.Children.Clear();
							Canvas_Login_Style1.Children.Add(MainData.login_Router);
							Grid_Login_Style1.Visibility = Visibility.Visible;
						}
						break;
					case "08AB2783-9741-4F2E-88A0-7250094B84F0":
						bRainbowSelect = true;
						Panel_USBDevice = new Animation_3rd.UC_Panel_USBDevice();
						Canvas_DevicePanel.Children.Add(Panel_USBDevice);
						break;
					case "VID_0DB0&PID_1F1E":
						// The normal-device panel is built only while grid_NormalDevice has no
						// children. This method hides that grid but never clears it, so later
						// calls just make it visible again. UpdateCurrentProfileIndexWhenNonInit
						// runs before InitRunOnce receives the selected part.
						if (grid_NormalDevice.Children.Count == 0)
						{
							UpdateCurrentProfileIndexWhenNonInit();
							MainData.Panel_NormalDevice = new UC_Panel_NormalDevice();
							MainData.Panel_NormalDevice.InitRunOnce(MainData.List_PartItem[CurrentPartStartIndex]);
							grid_NormalDevice.Children.Add(MainData.Panel_NormalDevice);
						}

						grid_NormalDevice.Visibility = Visibility.Visible;
						break;
					case "2FDB11F0-F1B9-47FE-A96F-1620D200F834":
						bRainbowSelect = true;
						Panel_PCIE = new Animation_3rd.UC_Panel_PCIE();
						Canvas_DevicePanel.Children.Add(Panel_PCIE);
						break;
					// This id only enables the rainbow option and adds nothing here.
					case "VID_0BDA&PID_9201":
						bRainbowSelect = true;
						break;
					default:
						// For unmatched names, the all-sync switch wins: the sync panel goes into
						// the per-key canvas, and the AI mask follows Check_AIEngine_Status.
						// Otherwise the selected part's chip or ItemType picks a per-key layout.
						// Parts matching none of these add no panel, and the fallback switch then
						// acts on type.
						if (bAllSyncSwitchChecked == true)
						{
							if (Check_AIEngine_Status() == true)
							{
								Grid_AIengine_Mask.Visibility = Visibility.Visible;
							}
							else
							{
								Grid_AIengine_Mask.Visibility = Visibility.Hidden;
							}
							// The sync panel is created on every call in this branch and loaded
							// after it has been added to the per-key canvas.
							Panel_Sync = new Animation_Sync.UC_Panel_Sync();
							Canvas_DevicePanel_PerKey.Children.Add(Panel_Sync);
							Panel_Sync.UI_Loaded();
						}
						else
						{
							if (MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
							{
								// NUC126_MB800 parts only switch to the per-key layout here. Their
								// panel comes from the fallback switch when type is
								// "Style_Button_MB".
								rectMainStyleLine.Visibility = Visibility.Hidden;
								rect_PerKeySplit.Visibility = Visibility.Visible;

								tbxLEDStyle.Visibility = Visibility.Hidden;
								ComboBox_Style.Visibility = Visibility.Hidden;
								grid_PerKeySetting.Visibility = Visibility.Visible;
								Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
							}
							else if (MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.ITE10)
							{
								rectMainStyleLine.Visibility = Visibility.Hidden;
								rect_PerKeySplit.Visibility = Visibility.Visible;

								tbxLEDStyle.Visibility = Visibility.Hidden;
								ComboBox_Style.Visibility = Visibility.Hidden;
								// ITE10 and NV5 parts swap the regular device title border for the
								// per-key one, which the reset hid.
								Panel_NV5000 = new Animation_VGA.UC_Panel_NV5000();
								grid_PerKeySetting.Visibility = Visibility.Visible;
								Canvas_DevicePanel_PerKey.Children.Add(Panel_NV5000);
								Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
								Border_tbDevice.Visibility = Visibility.Hidden;
								Border_tbDevice_PerKey.Visibility = Visibility.Visible;
							}
							else if (MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.NV5)
							{
								rectMainStyleLine.Visibility = Visibility.Hidden;
								rect_PerKeySplit.Visibility = Visibility.Visible;

								tbxLEDStyle.Visibility = Visibility.Hidden;
								ComboBox_Style.Visibility = Visibility.Hidden;
								Panel_NV5000_GPIO_White = new Animation_VGA.UC_Panel_NV5000_GPIO_White();
								grid_PerKeySetting.Visibility = Visibility.Visible;
								Canvas_DevicePanel_PerKey.Children.Add(Panel_NV5000_GPIO_White);
								Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
								Border_tbDevice.Visibility = Visibility.Hidden;
								Border_tbDevice_PerKey.Visibility = Visibility.Visible;
							}
							else if (MainData.List_PartItem[CurrentPartStartIndex].ItemType == "T16")
							{
								rectMainStyleLine.Visibility = Visibility.Hidden;
								rect_PerKeySplit.Visibility = Visibility.Visible;

								tbxLEDStyle.Visibility = Visibility.Hidden;
								ComboBox_Style.Visibility = Visibility.Hidden;
								// T16 parts get UC_Panel_PSU built with the mapped name. T17 parts
								// reuse a cached UC_Panel_MouseDock.
								Panel_PSU = new Animation_3rd.UC_Panel_PSU(deviceName);
								grid_PerKeySetting.Visibility = Visibility.Visible;
								Canvas_DevicePanel_PerKey.Children.Add(Panel_PSU);
								Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
							}
							else if (MainData.List_PartItem[CurrentPartStartIndex].ItemType == "T17")
							{
								rectMainStyleLine.Visibility = Visibility.Hidden;
								rect_PerKeySplit.Visibility = Visibility.Visible;

								tbxLEDStyle.Visibility = Visibility.Hidden;
								ComboBox_Style.Visibility = Visibility.Hidden;
								grid_PerKeySetting.Visibility = Visibility.Visible;
								PerKey_Button_Cancel.Visibility = Visibility.Visible;
								if (Panel_MouseDock == null)
									Panel_MouseDock = new Animation_3rd.UC_Panel_MouseDock();
								Panel_MouseDock.UI_Loaded();
								Canvas_DevicePanel_PerKey.Children.Add(Panel_MouseDock);
							}
						}

						break;
				}

				// Final mask decision for non-SLI types. An active dynamic-light state takes
				// precedence and hides the AI mask even if the AI engine is on. Otherwise an
				// active AI engine shows its mask, and otherwise both masks are hidden. In the
				// first two cases, the game-sync and enable-switch check boxes are disabled.
				if (GetDynamicLightStatus() == true)
				{
					GameSyncCheck.IsEnabled = false;
					CheckBox_EnableSwitch.IsEnabled = false;
					Grid_DynamicLight_Mask.Visibility = Visibility.Visible;
					Grid_AIengine_Mask.Visibility = Visibility.Hidden;
				}
				else if (Check_AIEngine_Status() == true)
				{
					GameSyncCheck.IsEnabled = false;
					CheckBox_EnableSwitch.IsEnabled = false;
					Grid_AIengine_Mask.Visibility = Visibility.Visible;
				}
				else
				{
					GameSyncCheck.IsEnabled = true;
					CheckBox_EnableSwitch.IsEnabled = true;
					Grid_DynamicLight_Mask.Visibility = Visibility.Hidden;
					Grid_AIengine_Mask.Visibility = Visibility.Hidden;
				}
			}
			// Reads a Controller value under the Wow6432Node registry path. A non-empty value that
			// differs, ignoring case, from the expected controller name shows the program-lock
			// message. An empty or missing value hides it.
			var cs1 = CS_CommonAPI.C_Registry.GetExternKeyValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\LED\\", "Controller");
			if (!string.IsNullOrEmpty(cs1) && !cs1.Equals("PELRAVEL Center", StringComparison.OrdinalIgnoreCase))
			{
				Show_Message_ProgramLock();
			}
			else
			{
				Hide_Message_ProgramLock();
			}

			// The SignalRGB mask is shown, with its off button enabled, either when
			// Check_SignalRGB_Status reports true or when SignalRGBSyncCheck is visible and
			// checked and type is exactly "Sync".
			if (Check_SignalRGB_Status() == true ||
				(SignalRGBSyncCheck.Visibility == Visibility.Visible && SignalRGBSyncCheck.IsChecked == true && type.Equals("Sync")))
			{
				Button_Signal_Off.IsEnabled = true;
				Grid_SignalRGB_Mask.Visibility = Visibility.Visible;
			}
			else
			{
				Grid_SignalRGB_Mask.Visibility = Visibility.Hidden;
			}

			// Grid_RazerSync_Mask is shown, with its off button enabled, when
			// CheckBox_EnableSwitch is checked and its Visibility equals this control's own
			// Visibility.
			if (CheckBox_EnableSwitch.Visibility == this.Visibility && CheckBox_EnableSwitch.IsChecked.GetValueOrDefault())
			{
				Button_Razer_Off.IsEnabled = true;
				Grid_RazerSync_Mask.Visibility = Visibility.Visible;
			}
			else
			{
				Grid_RazerSync_Mask.Visibility = Visibility.Hidden;
			}

			// Leaves one sync source editable: the first visible, checked box among
			// SignalRGBSyncCheck, GameSyncCheck and CheckBox_EnableSwitch, in that order, stays
			// enabled and the others are disabled. For example, with game sync and the enable
			// switch both checked, only game sync stays enabled. With none checked, the enabled
			// states set earlier stay.
			if (SignalRGBSyncCheck.Visibility == Visibility.Visible && SignalRGBSyncCheck.IsChecked.GetValueOrDefault() == true)
			{
				SignalRGBSyncCheck.IsEnabled = true;
				GameSyncCheck.IsEnabled = false;
				CheckBox_EnableSwitch.IsEnabled = false;
			}
			else if (GameSyncCheck.Visibility == Visibility.Visible && GameSyncCheck.IsChecked.GetValueOrDefault() == true)
			{
				SignalRGBSyncCheck.IsEnabled = false;
				GameSyncCheck.IsEnabled = true;
				CheckBox_EnableSwitch.IsEnabled = false;
			}
			else if (CheckBox_EnableSwitch.Visibility == Visibility.Visible && CheckBox_EnableSwitch.IsChecked.GetValueOrDefault() == true)
			{
				SignalRGBSyncCheck.IsEnabled = false;
				GameSyncCheck.IsEnabled = false;
				CheckBox_EnableSwitch.IsEnabled = true;
			}

			// Fallback for when no device case added a regular panel: type alone picks a generic
			// one. Per-key keyboards and mice put their panel in the per-key canvas and leave this
			// canvas empty, so their ids are excluded below to keep a generic panel from being
			// added for them.
			if (Canvas_DevicePanel.Children.Count == 0)
			{
				switch (type)
				{
					case "Style_Button_MB":
						// NUC126_MB800 boards get the MB_800 panel in the per-key canvas, loaded
						// through UI_Loaded_byCancel. Every other board gets UC_Panel_MB built
						// with the mapped name.
						if (MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
						{
							Panel_MB_800 = new Animation_3rd.UC_Panel_MB_800();
							Canvas_DevicePanel_PerKey.Children.Add(Panel_MB_800);
							Panel_MB_800.UI_Loaded_byCancel();
						}
						else
						{
							Panel_MB = new Animation_MB.UC_Panel_MB(deviceName);
							Canvas_DevicePanel.Children.Add(Panel_MB);
						}
						break;
					case "Style_Button_SSD":
						Panel_ENESSD = new Animation_3rd.UC_Panel_ENESSD();
						Canvas_DevicePanel.Children.Add(Panel_ENESSD);
						break;
					case "Style_Button_DRAM":
						Panel_DRAM = new Animation_3rd.UC_Panel_DRAM();
						Panel_DRAM.Width = 1392;
						Panel_DRAM.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_DRAM);
						break;
					case "Style_Button_KeyBoard":
						// These per-key keyboard ids leave the canvas empty, because the per-key
						// canvas already holds their panel from the device switch.
						if (deviceName == "VID_0DB0&PID_B231" ||
							deviceName == "VID_0DB0&PID_1620" ||
							deviceName == "VID_0DB0&PID_32C0" ||
							deviceName == "VID_0DB0&PID_8E9A")
							break;
						Panel_KeyBoard = new Animation_3rd.UC_Panel_KeyBoard();
						Panel_KeyBoard.Width = 1620;
						Panel_KeyBoard.Height = 1348;
						Canvas_DevicePanel.Children.Add(Panel_KeyBoard);
						break;
					case "Style_Button_Mouse":
						// The same applies to the four mouse ids handled by per-key cases in the
						// device switch.
						if (deviceName == "VID_0DB0&PID_361A" ||
							deviceName == "VID_0DB0&PID_1FC6" ||
							deviceName == "VID_0DB0&PID_8BA3" ||
							deviceName == "VID_0DB0&PID_E77E")
							break;
						Panel_Mouse = new Animation_3rd.UC_Panel_Mouse();
						Panel_Mouse.Width = 1392;
						Panel_Mouse.Height = 1156;
						Canvas_DevicePanel.Children.Add(Panel_Mouse);
						break;
					case "Style_Button_Earphone":
						Panel_Earphone = new Animation_3rd.UC_Panel_Earphone();
						Panel_Earphone.Width = 1208;
						Panel_Earphone.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_Earphone);
						break;
					case "Style_Button_Fan":
						Panel_Fan = new Animation_3rd.UC_Panel_Fan();
						Panel_Fan.Width = 1208;
						Panel_Fan.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_Fan);
						break;
					case "Style_Button_Mousemat":
						Panel_Mousemat = new Animation_3rd.UC_Panel_Mousemat();
						Panel_Mousemat.Width = 1208;
						Panel_Mousemat.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_Mousemat);
						break;
					case "Style_Button_EarphoneStand":
						Panel_EarphoneStand = new Animation_3rd.UC_Panel_EarphoneStand();
						Panel_EarphoneStand.Width = 1208;
						Panel_EarphoneStand.Height = 1005;
						Canvas_DevicePanel.Children.Add(Panel_EarphoneStand);
						break;
					// USB device and ZZJ_MNT types share UC_Panel_USBDevice. Types with no case
					// here, such as SLI, VGA or NB, leave the canvas empty.
					case "Style_Button_USBDevice":
					case "Style_Button_ZZJ_MNT":
						Panel_USBDevice = new Animation_3rd.UC_Panel_USBDevice();
						Canvas_DevicePanel.Children.Add(Panel_USBDevice);
						break;
					case "Style_Button_PCIE":
						Panel_PCIE = new Animation_3rd.UC_Panel_PCIE();
						Canvas_DevicePanel.Children.Add(Panel_PCIE);
						break;
				}
			}

			// The first child of the device canvas is forced to 1360 by 800, overriding sizes set
			// in the cases, such as 1208 by 1005 or 1392 by 1156. Each branch adds at most one
			// child to this canvas after the clear at the top, so this is the panel built in this
			// call. Canvas offsets set with SetLeft or SetTop are kept.
			if (Canvas_DevicePanel.Children.Count > 0)
			{
				((UserControl)Canvas_DevicePanel.Children[0]).Width = 1360;
				((UserControl)Canvas_DevicePanel.Children[0]).Height = 800;

			}
			// As the last step, the middle zone is adjusted for the AllSync state, with an unset
			// check box treated as false.
			MiddleZoneState(AllSync.IsChecked.GetValueOrDefault());
		}

	}
}
