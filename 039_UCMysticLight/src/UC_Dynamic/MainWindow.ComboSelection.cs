/*
 * Routes SelectionChanged from several combo boxes through one handler, which picks a branch by
 * the sender's control name: profile, B926 part, device part, LED style, the JARGB V2 gen1 style
 * and the direction box. Each branch copies the chosen index into shared fields such as
 * CurrentProfileIndex, CurrentPartIndex or CurrentStyleIndex. It then reloads data through
 * MainData.List_PartItem, tempList, the registry or the Multimedia helpers, and shows or hides
 * panels, palettes and sliders to match. The style branch fills and selects cmbDirection itself,
 * which raises the direction branch while ComboBox_Style_WorkingFlag is set. That nested call
 * skips SetAnimation, and the style branch animates once when it finishes.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using UC_Dynamic.Animation_3rd;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
		/// <summary>
		/// Every combo box wired to this handler is told apart by its Name, so the case labels must
		/// match the control names exactly; a renamed control simply falls through the switch and
		/// does nothing. Selections set from code raise this handler too, and in WPF they raise it
		/// at once, before the setting statement returns. That is why several flags below guard
		/// against nested calls.
		/// </summary>
		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// A SelectedIndex of -1 means the selection was cleared, for example when
			// cmbDirection.Items.Clear runs further down. Such events are ignored entirely, so
			// clearing a list here never re-enters a branch.
			if ((sender as ComboBox).SelectedIndex > -1)
			{
				switch ((sender as ComboBox).Name)
				{
				case "ComboBox_Profile":
				{
					// A profile change that arrives before bInited is set does nothing, so filling
					// the list during start-up does not load a profile.
					if (!bInited)
					{
						break;
					}
					// Profiles are numbered from 1 here: list entry 0 becomes profile 1. Code
					// below subtracts 1 again to index ProfileData, and the 0D3B and 0D5B branches
					// treat 0 as no profile selected.
					CurrentProfileIndex = ComboBox_Profile.SelectedIndex + 1;
					// bLoadProfilebyTxt is raised before LoadProfile_Device is called, so that
					// call already sees it set.
					bLoadProfilebyTxt = true;
					LoadProfile_Device();
					break;
				}
				case "ComboBox_Device_B926":
				{
					if (!bInited)
					{
						break;
					}
					// Entry 0 of the B926 part list stands for all parts at once, and entries 1
					// and up each pick one part. Array_B926MultiColorValue has no row for the
					// all-parts entry, so part 1 reads row 0, part 2 reads row 1, and so on.
					if (ComboBox_Device_B926.SelectedIndex > 0)
					{
						CurrentB926PartIndex = ComboBox_Device_B926.SelectedIndex;
						// Choosing a single part unchecks the select-all box and keeps
						// bSelectAllSwitchChecked in step with it.
						CheckBox_SelectAll.SelectAll.IsChecked = false;
						bSelectAllSwitchChecked = false;
						// IsTextChangeEvent is true only while the three colour boxes are written
						// from the chosen part's stored R, G and B bytes. This marks the writes as
						// made by this handler rather than typed.
						IsTextChangeEvent = true;
						ColorPalette.Text_ColorR.Text = Array_B926MultiColorValue[CurrentB926PartIndex - 1][0].ToString();
						ColorPalette.Text_ColorG.Text = Array_B926MultiColorValue[CurrentB926PartIndex - 1][1].ToString();
						ColorPalette.Text_ColorB.Text = Array_B926MultiColorValue[CurrentB926PartIndex - 1][2].ToString();
						IsTextChangeEvent = false;
					}
					else
					{
						// The all-parts entry checks select-all and sets its mirror flag; the
						// colour boxes keep whatever they showed before.
						CheckBox_SelectAll.SelectAll.IsChecked = true;
						bSelectAllSwitchChecked = true;
					}
					// Runs for both the single-part and the all-parts path, so the preview follows
					// either choice.
					SetAnimation();
					break;
				}
				case "ComboBox_Device":
				{
					// Stays 0 on the select-all path, so SetStyleZone and SetFlipSide below then
					// work on tempList[0].
					int tempCurrentPart_DeviceIndex = 0;
					// A specific part is taken only when tempList has more than one entry and the
					// selection lies inside it. With a single entry the select-all path runs even
					// though index 0 is selected.
					if (tempList.Count > 1 && ComboBox_Device.SelectedIndex < tempList.Count)
					{
						tempCurrentPart_DeviceIndex = ComboBox_Device.SelectedIndex;
						CheckBox_SelectAll.SelectAll.IsChecked = false;
						bSelectAllSwitchChecked = false;
					}
					else
					{
						CheckBox_SelectAll.SelectAll.IsChecked = true;
						bSelectAllSwitchChecked = true;
					}
					CurrentPartTag.Contains("");
					// CurrentPart_DeviceIndex always takes the raw selection, unlike
					// tempCurrentPart_DeviceIndex, which can stay 0.
					CurrentPart_DeviceIndex = ComboBox_Device.SelectedIndex;
					if (MainData.bSupportJargbV2)
					{
						// Taken only for an M0 entry whose ShowName contains JARGB_V2_, and only
						// when the list is non-empty and the selection is inside it. Every other
						// entry goes to the else branch, which restores the ordinary style
						// controls.
						if (tempList != null && tempList.Count != 0 && tempList.Count > ComboBox_Device.SelectedIndex && tempList[ComboBox_Device.SelectedIndex].ItemType.Contains("M0") && tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
						{
							// JARGB_V2_ is nine characters long, so Substring(9, 1) reads the
							// single character after it, provided the name starts with that
							// prefix. For a ShowName beginning JARGB_V2_2 the number is 2, the
							// registry keys end in 2, and JargbArrayIndex is 1.
							int ComboBoxJargbIndex = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
							// Four values under LED are read, each key ending in the header
							// number: Support, Info, Page and Advanced.
							string JargbV2Support = MainData.GetRegKey("LED", "MB_JARGB_V2_Support" + ComboBoxJargbIndex);
							string JargbV2Info = MainData.GetRegKey("LED", "MB_JARGB_V2_Info" + ComboBoxJargbIndex);
							string JargbV2Page = MainData.GetRegKey("LED", "MB_JARGB_V2_Page" + ComboBoxJargbIndex);
							string JargbV2Advanced = MainData.GetRegKey("LED", "MB_JARGB_V2_Advanced" + ComboBoxJargbIndex);
							// The registry keys count headers from 1, while Led_Settings and the
							// UI builders count from 0.
							int JargbArrayIndex = ComboBoxJargbIndex - 1;
							// When neither Info nor Support is stored, only the scan grid is
							// shown. The setting grid, both setting pages and the palette grid are
							// collapsed.
							if (JargbV2Info.Equals(string.Empty) && JargbV2Support.Equals(string.Empty))
							{
								JargbV2_Scan_Grid.Visibility = Visibility.Visible;
								JargbV2_Setting_Grid.Visibility = Visibility.Collapsed;
								JargbV2_SettingPage_Basic.Visibility = Visibility.Collapsed;
								JargbV2_SettingPage_Advanced.Visibility = Visibility.Collapsed;
								JargbV2_Palette_Grid.Visibility = Visibility.Collapsed;
							}
							else
							{
								// Led_Settings for this header is cleared and refilled from the
								// Info string. Then the basic and advanced UI are built and the
								// Advanced string is parsed, in that order.
								MainData.Led_Settings[JargbArrayIndex].Clear();
								ParserJargbV2InfoToLed_Settings(JargbArrayIndex, JargbV2Info);
								JargbV2_Scan_Grid.Visibility = Visibility.Collapsed;
								// The basic builder also receives the chosen part position, which
								// is 0 on the select-all path.
								JARGB_V2_GeneraterBasicUI(JargbArrayIndex, tempCurrentPart_DeviceIndex);
								JARGB_V2_GeneraterAdvanUI(JargbArrayIndex);
								ParserJargbV2AdvancedInfo(JargbArrayIndex, JargbV2Advanced);
								// An empty Support string also lands here when only Info is
								// stored. So the gen1 basic layout is used whenever Support is
								// empty or contains FALSE.
								if (JargbV2Support.Contains("FALSE") || string.IsNullOrEmpty(JargbV2Support))
								{
									JargbV2_Setting_Grid.Visibility = Visibility.Collapsed;
									JargbV2_Basic_Gen1_Grid.Visibility = Visibility.Visible;
									JargbV2_Basic_Gen2_Grid.Visibility = Visibility.Hidden;
									JargbV2_SettingPage_Basic.Visibility = Visibility.Visible;
									JargbV2_SettingPage_Advanced.Visibility = Visibility.Hidden;
									// The gen1 palette boxes are filled from the chosen tempList
									// entry's RGBValue. A failure while reading it is only written
									// to the console, and the flag is still cleared afterwards
									// because the catch does not return.
									IsTextChangeEvent = true;
									try
									{
										JargbV2_ColorPalette.Text_ColorR.Text = tempList[ComboBox_Device.SelectedIndex].RGBValue[0].ToString();
										JargbV2_ColorPalette.Text_ColorG.Text = tempList[ComboBox_Device.SelectedIndex].RGBValue[1].ToString();
										JargbV2_ColorPalette.Text_ColorB.Text = tempList[ComboBox_Device.SelectedIndex].RGBValue[2].ToString();
									}
									catch
									{
										Console.WriteLine("Combobox_SelectionChanged JARGB_V2 copy Color RGB");
									}
									IsTextChangeEvent = false;
								}
								else
								{
									// Gen2 layout: the stored page value chooses the page. Only
									// the exact text Advanced opens the advanced page; anything
									// else, empty included, opens the basic page and checks the
									// basic radio button.
									JargbV2_Setting_Grid.Visibility = Visibility.Visible;
									JargbV2_Basic_Gen1_Grid.Visibility = Visibility.Hidden;
									JargbV2_Basic_Gen2_Grid.Visibility = Visibility.Visible;
									if (JargbV2Page.Equals("Advanced"))
									{
										JargbV2_Advanced_RadioButton.IsChecked = true;
										JargbV2_SettingPage_Basic.Visibility = Visibility.Hidden;
										JargbV2_SettingPage_Advanced.Visibility = Visibility.Visible;
									}
									else
									{
										JargbV2_Basic_RadioButton.IsChecked = true;
										JargbV2_SettingPage_Basic.Visibility = Visibility.Visible;
										JargbV2_SettingPage_Advanced.Visibility = Visibility.Hidden;
									}
								}
								// Both stored-data paths collapse the palette grid and show the
								// Apply button.
								JargbV2_Palette_Grid.Visibility = Visibility.Collapsed;
								Button_Apply.Visibility = Visibility.Visible;
							}
							// The JARGB V2 views take the place of the ordinary style line, style
							// box, palette, parameter area, favourite colours and device panel.
							// All of these are collapsed in both the scan case and the settings
							// case.
							rectMainStyleLine.Visibility = Visibility.Collapsed;
							tbxLEDStyle.Visibility = Visibility.Collapsed;
							ComboBox_Style.Visibility = Visibility.Collapsed;
							ColorPalette.Visibility = Visibility.Collapsed;
							ParameterScrollViewer.Visibility = Visibility.Collapsed;
							tbFavoriteColor.Visibility = Visibility.Collapsed;
							canFavoriteColors.Visibility = Visibility.Collapsed;
							Canvas_DevicePanel.Visibility = Visibility.Collapsed;
						}
						else
						{
							// Not a JARGB V2 entry: every JARGB V2 grid is collapsed and the
							// ordinary controls are shown again.
							JargbV2_Scan_Grid.Visibility = Visibility.Collapsed;
							JargbV2_Setting_Grid.Visibility = Visibility.Collapsed;
							JargbV2_SettingPage_Basic.Visibility = Visibility.Collapsed;
							JargbV2_SettingPage_Advanced.Visibility = Visibility.Collapsed;
							JargbV2_Palette_Grid.Visibility = Visibility.Collapsed;
							rectMainStyleLine.Visibility = Visibility.Visible;
							tbxLEDStyle.Visibility = Visibility.Visible;
							ComboBox_Style.Visibility = Visibility.Visible;
							ColorPalette.Visibility = Visibility.Visible;
							ParameterScrollViewer.Visibility = Visibility.Visible;
							tbFavoriteColor.Visibility = Visibility.Visible;
							canFavoriteColors.Visibility = Visibility.Visible;
							Canvas_DevicePanel.Visibility = Visibility.Visible;
							// These checks read CurrentPartStartIndex, not the chosen part. For
							// the listed chip and device pair, the 0B41 side part and the four
							// listed MainDevice IDs, the plain palette is swapped for
							// ColorPalette2.
							if (MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.SIO6795 && MainData.List_PartItem[CurrentPartStartIndex].DeviceName[0] == EnumDeviceName.MB_Gaming_LED)
							{
								ColorPalette.Visibility = Visibility.Collapsed;
								ColorPalette2.Visibility = Visibility.Visible;
							}
							else if (MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0B41" && MainData.List_PartItem[CurrentPartStartIndex].ShowName == Multimedia.GK41_ShowName_Side)
							{
								ColorPalette.Visibility = Visibility.Collapsed;
								ColorPalette2.Visibility = Visibility.Visible;
							}
							else if (MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0D50" || MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0D11" || MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0B30" || MainData.List_PartItem[CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0D2E")
							{
								ColorPalette.Visibility = Visibility.Collapsed;
								ColorPalette2.Visibility = Visibility.Visible;
							}
						}
					}
					// SetStyleZone receives the Index field of the chosen tempList entry, or of
					// entry 0 on the select-all path.
					SetStyleZone(tempList[tempCurrentPart_DeviceIndex].Index);
					// A part in RGB mode gets colour block 4 focused and the rainbow option
					// checked before its R, G and B values are written. Without RGB mode both are
					// left as they were.
					if (MainData.List_PartItem[CurrentPartIndex].RGBMode)
					{
						ColorPalette.ColorBlockFocus = 4;
						ColorPalette.RainbowColor.IsChecked = true;
					}
					// CurrentPartIndex is read here after SetStyleZone has run, so the boxes show
					// whatever part that index holds at this point.
					IsTextChangeEvent = true;
					ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
					ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
					ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
					IsTextChangeEvent = false;
					// For the listed chip and device IDs, ColorPalette2 offers fixed slots, and
					// the slot is chosen from which channels are exactly 255. White gives 6,
					// red+green 1, red+blue 5, red alone 0, green+blue 3, green alone 2, blue
					// alone 4, none 0. For example (255, 0, 255) picks slot 5, while (200, 0, 0)
					// has no channel at 255 and picks 0.
					if (tempList.Count > 0 && (((tempList[0].Chipest[0] == EnumChipest.SIO6795 && tempList[0].DeviceName[0] == EnumDeviceName.MB_Gaming_LED) || tempList[0].MainDevice == "VID_0DB0&PID_0D50") || tempList[0].MainDevice == "VID_0DB0&PID_0D11" || tempList[0].MainDevice == "VID_0DB0&PID_0B30"))
					{
						if (MainData.List_PartItem[CurrentPartIndex].RGBValue[0] == 255)
						{
							if (MainData.List_PartItem[CurrentPartIndex].RGBValue[1] == 255)
							{
								if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
								{
									ColorPalette2.GridViewSelectIndex = 6;
								}
								else
								{
									ColorPalette2.GridViewSelectIndex = 1;
								}
							}
							else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
							{
								ColorPalette2.GridViewSelectIndex = 5;
							}
							else
							{
								ColorPalette2.GridViewSelectIndex = 0;
							}
						}
						else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[1] == 255)
						{
							if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
							{
								ColorPalette2.GridViewSelectIndex = 3;
							}
							else
							{
								ColorPalette2.GridViewSelectIndex = 2;
							}
						}
						else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
						{
							ColorPalette2.GridViewSelectIndex = 4;
						}
						else
						{
							ColorPalette2.GridViewSelectIndex = 0;
						}
						// For the 0D11 device, RGB mode overrides the colour match with slot 7.
						if (tempList[0].MainDevice == "VID_0DB0&PID_0D11" && MainData.List_PartItem[CurrentPartIndex].RGBMode)
						{
							ColorPalette2.GridViewSelectIndex = 7;
						}
					}
					else if (tempList.Count > 0 && tempList[0].MainDevice == "VID_0DB0&PID_0D2E")
					{
						// This device uses a different slot order, and a green value of 128 has
						// its own slot. For example, (255,128,0) gives 1 and (255,255,255) gives
						// 7. If red is below 255 and green and blue are not 255, slot 0 is
						// selected.
						if (MainData.List_PartItem[CurrentPartIndex].RGBValue[0] == 255)
						{
							if (MainData.List_PartItem[CurrentPartIndex].RGBValue[1] == 255)
							{
								if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
								{
									ColorPalette2.GridViewSelectIndex = 7;
								}
								else
								{
									ColorPalette2.GridViewSelectIndex = 2;
								}
							}
							else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[1] == 128)
							{
								ColorPalette2.GridViewSelectIndex = 1;
							}
							else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
							{
								// (255, 0, 255) reaches this test and picks slot 6, because green
								// is compared with 255 and then 128 before blue is checked.
								ColorPalette2.GridViewSelectIndex = 6;
							}
							else
							{
								ColorPalette2.GridViewSelectIndex = 0;
							}
						}
						else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[1] == 255)
						{
							if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
							{
								ColorPalette2.GridViewSelectIndex = 4;
							}
							else
							{
								ColorPalette2.GridViewSelectIndex = 3;
							}
						}
						else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
						{
							ColorPalette2.GridViewSelectIndex = 5;
						}
						else
						{
							ColorPalette2.GridViewSelectIndex = 0;
						}
					}
					else if (tempList.Count > 0 && tempList[0].MainDevice == "VID_0DB0&PID_0B41")
					{
						// On the 0B41 device, tempList position 1 is the side part. The canvas is
						// emptied, the side panel is added if it exists, and ColorPalette2 is set
						// to colour type 2. Every other position gets the main panel and the plain
						// palette.
						if (tempCurrentPart_DeviceIndex == 1)
						{
							// Clearing first keeps at most one panel on the canvas; a null panel
							// leaves the canvas empty.
							Canvas_DevicePanel.Children.Clear();
							if (Panel_GK41_Side != null)
							{
								Canvas_DevicePanel.Children.Add(Panel_GK41_Side);
							}
							ColorPalette.Visibility = Visibility.Collapsed;
							ColorPalette2.Visibility = Visibility.Visible;
							ColorPalette2.SetColorType(2);
						}
						else
						{
							Canvas_DevicePanel.Children.Clear();
							if (Panel_GK41 != null)
							{
								Canvas_DevicePanel.Children.Add(Panel_GK41);
							}
							ColorPalette.Visibility = Visibility.Visible;
							ColorPalette2.Visibility = Visibility.Collapsed;
						}
					}
					// SetFlipSide and SetAnimation run last, after the palettes and panels for the
					// new part are in place.
					SetFlipSide(tempList[tempCurrentPart_DeviceIndex].Index);
					SetAnimation();
					break;
				}
				case "ComboBox_Style":
				{
					// Set for the whole style case and cleared at its end. While it is set, the
					// cmbDirection events raised by code in this case skip their own SetAnimation.
					ComboBox_Style_WorkingFlag = true;
					// The NUC126_B926 chip, checked on tempList entry 0, has its own style
					// handling; every other device goes to the else branch below.
					if (tempList.Count > 0 && tempList[0].Chipest[0] == EnumChipest.NUC126_B926)
					{
						// bB926_Event is raised around the code-driven ComboBox_Device selection
						// further down. A style event arriving while it is set returns at once.
						if (bB926_Event)
						{
							break;
						}
						// Per-device styles, used while AllSync is unchecked; styles are read from
						// List_PartItem entry 0.
						if (!AllSync.IsChecked.Value)
						{
							CurrentStyleIndex = ComboBox_Style.SelectedIndex;
							// A new style drops the palette's block focus, the favourite selection
							// and the rainbow check, so the palette starts clear.
							ColorPalette.ColorBlockFocus = -1;
							CancelAllFavoriteSelection();
							ColorPalette.RainbowColor.IsChecked = false;
							// Filter_Device 2 disables the palette for every style. Otherwise the
							// palette stays on unless the current style's StyleID appears in
							// Filter_Style. For example, if StyleID[2] is in that list, choosing
							// style 2 disables it.
							if (MainData.List_PartItem[0].Filter_Device == 2)
							{
								ColorPaletteEnable(false);
							}
							else
							{
								bool bFlag = true;
								for (int i = 0; i < MainData.List_PartItem[0].Filter_Style.Count; i++)
								{
									if (MainData.List_PartItem[0].Filter_Style[i] == MainData.List_PartItem[0].StyleID[CurrentStyleIndex])
									{
										bFlag = false;
										break;
									}
								}
								ColorPaletteEnable(bFlag);
							}
							// Speed/brightness, rainbow and B926 multi-colour support are
							// re-checked for the new style, and the cycle-number row is always
							// hidden on this path.
							CheckSupportSpeedBright();
							CheckSupportRainbowSelect();
							CheckSupportB926MultiColors();
							canCycleNumber.Visibility = Visibility.Collapsed;
							// When the platform MKT string contains P100X, the part selector is
							// always replaced by its text label, whatever the style.
							if (DataCenter.PlatformInfo.MKT.IndexOf("P100X") > -1)
							{
								ComboBox_Device.Visibility = Visibility.Hidden;
								TextBlock_Device.Visibility = Visibility.Visible;
							}
							else if (MainData.List_PartItem[0].Style[CurrentStyleIndex] == EnumStyle.NoAnimation || MainData.List_PartItem[0].Style[CurrentStyleIndex] == EnumStyle.Breathing)
							{
								// Only NoAnimation and Breathing keep the part selector; every
								// other style hides it behind the text label.
								ComboBox_Device.Visibility = Visibility.Visible;
								TextBlock_Device.Visibility = Visibility.Hidden;
								// Setting SelectedIndex to 0 raises this handler for
								// ComboBox_Device, which then selects all parts. bB926_Event stays
								// true for that whole nested call, so any style event raised
								// inside it returns early. No event is raised if index 0 was
								// already selected.
								bB926_Event = true;
								ComboBox_Device.SelectedIndex = 0;
								bB926_Event = false;
							}
							else
							{
								ComboBox_Device.Visibility = Visibility.Hidden;
								TextBlock_Device.Visibility = Visibility.Visible;
							}
							SetAnimation();
						}
						else
						{
							// AllSync path: the index is looked up in listAllSyncStyles instead of
							// the part's own style list.
							CurrentStyleIndex = ComboBox_Style.SelectedIndex;
							ColorPalette.ColorBlockFocus = -1;
							CancelAllFavoriteSelection();
							ColorPalette.RainbowColor.IsChecked = false;
							// An index past the end of listAllSyncStyles falls back to 0. For
							// example, index 9 with 8 names becomes 0, and that 0 is also saved as
							// CurrentAllSyncStyleIndex.
							if (CurrentStyleIndex >= listAllSyncStyles.Count)
							{
								CurrentStyleIndex = 0;
							}
							// The named synced styles take no user colour, so the palette is
							// disabled for them; any other name enables it.
							switch (listAllSyncStyles[CurrentStyleIndex])
							{
							case "Off":
							case "ColorShift":
							case "Rainbow":
							case "Lapped":
							case "Sequence":
							case "MusicMovie":
							case "CPUTemp":
								ColorPaletteEnable(false);
								break;
							default:
								ColorPaletteEnable(true);
								break;
							}
							CurrentAllSyncStyleIndex = CurrentStyleIndex;
						}
					}
					else
					{
						if (ComboBox_Style.SelectedIndex < 0)
						{
							break;
						}
						// CurrentStyleIndex is updated before the AllSync check, so both the
						// per-device path and the AllSync path below read the new value.
						CurrentStyleIndex = ComboBox_Style.SelectedIndex;
						if (!AllSync.IsChecked.Value)
						{
							ColorPalette.ColorBlockFocus = -1;
							CancelAllFavoriteSelection();
							// bGM51_RGB is cleared on every per-device style change and set again
							// only by the 0D51 and 0D5B branches below.
							bGM51_RGB = false;
							ColorPalette.RainbowColor.IsChecked = false;
							// The Director entry is found by comparing its display text with the
							// localized StringLabelDirector resource, not by position. It hides
							// the colour, speed, brightness, fade, direction, cycle and
							// multi-colour controls, unchecks MultiColorAll, initializes the
							// mix-effect panel and shows grid_option.
							if (ComboBox_Style.Items[ComboBox_Style.SelectedIndex].ToString() == MainData.main_entry.TryFindResource("StringLabelDirector") as string)
							{
								ColorPaletteEnable(false);
								ColorPalette.SetSelectionEnable(4, false);
								Slider_FadeOut.Visibility = Visibility.Collapsed;
								Slider_Speed.Visibility = Visibility.Collapsed;
								Slider_Brightness.Visibility = Visibility.Collapsed;
								canComboDirection.Visibility = Visibility.Collapsed;
								canCycleNumber.Visibility = Visibility.Collapsed;
								MultiColorAll.Visibility = Visibility.Collapsed;
								lblCAll.Visibility = Visibility.Collapsed;
								MultiColorAll.IsChecked = false;
								canCPUTemp_MultiColors.Visibility = Visibility.Collapsed;
								MainData.Panel_MixEffect.Initial();
								grid_option.Visibility = Visibility.Visible;
							}
							else
							{
								// Same palette filter as the B926 path, but applied to the current
								// part instead of part 0.
								if (MainData.List_PartItem[CurrentPartIndex].Filter_Device == 2)
								{
									ColorPaletteEnable(false);
								}
								else
								{
									bool bFlag2 = true;
									for (int j = 0; j < MainData.List_PartItem[CurrentPartIndex].Filter_Style.Count; j++)
									{
										if (MainData.List_PartItem[CurrentPartIndex].Filter_Style[j] == MainData.List_PartItem[CurrentPartIndex].StyleID[CurrentStyleIndex])
										{
											bFlag2 = false;
											break;
										}
									}
									ColorPaletteEnable(bFlag2);
								}
								// ITE9 parts: style position 1 gets a two-entry direction list,
								// and other positions keep whatever cmbDirection already holds.
								if (CurrentPartIndex >= 0 && MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.ITE9)
								{
									switch (CurrentStyleIndex)
									{
									case 1:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										break;
									}
									// The saved direction from the VGA DIRECTION registry value is
									// used only when it parses as an integer smaller than the item
									// count; otherwise entry 0 is selected. With two entries, for
									// example, a stored 1 selects 1 and a stored 3 selects 0.
									int i_VGA_Direction = 0;
									bool bParse = int.TryParse(MainData.GetRegKey("LED", "VGA DIRECTION"), out i_VGA_Direction);
									if (bParse.Equals(true) && cmbDirection.Items.Count > i_VGA_Direction)
									{
										cmbDirection.SelectedIndex = i_VGA_Direction;
									}
									else
									{
										cmbDirection.SelectedIndex = 0;
									}
									// For these ITE9 styles the rainbow check follows RGBMode. Any
									// other style keeps the unchecked state set above.
									switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
									{
									case EnumStyle.Wave:
									case EnumStyle.ColorCycle:
									case EnumStyle.Flowing:
									case EnumStyle.Rhythm:
									case EnumStyle.Stack:
									case EnumStyle.Whirling:
									case EnumStyle.Twisting:
									case EnumStyle.Meteor:
									case EnumStyle.Marquee:
										if (MainData.List_PartItem[CurrentPartIndex].RGBMode)
										{
											ColorPalette.RainbowColor.IsChecked = true;
										}
										break;
									}
								}
								// The device blocks below share one shape. When the device is
								// synced through its IsSync flag and LEDEffect is on, profile data
								// is loaded, and then palette text, sliders, fade-out and the
								// direction list are filled from it and the saved direction is
								// selected. The else-if branch for the same MainDevice only loads
								// and rebuilds the list, then selects entry 0. While
								// bRdbProfileLoadFlag is true every load is skipped, so the values
								// already in List_PartItem are shown.
								if (CurrentPartIndex >= 0 && IsSyncGm50 && MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D50" && MainData.List_PartItem[CurrentPartIndex].LEDEffect)
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GM50_UILoadDataFromProfile_LED2(CurrentStyleIndex);
									}
									IsTextChangeEvent = true;
									ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
									ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
									ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
									IsTextChangeEvent = false;
									// Same channel-to-slot mapping as in the device case: only
									// channels exactly at 255 count.
									if (MainData.List_PartItem[CurrentPartIndex].RGBValue[0] == 255)
									{
										if (MainData.List_PartItem[CurrentPartIndex].RGBValue[1] == 255)
										{
											if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
											{
												ColorPalette2.GridViewSelectIndex = 6;
											}
											else
											{
												ColorPalette2.GridViewSelectIndex = 1;
											}
										}
										else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
										{
											ColorPalette2.GridViewSelectIndex = 5;
										}
										else
										{
											ColorPalette2.GridViewSelectIndex = 0;
										}
									}
									else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[1] == 255)
									{
										if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
										{
											ColorPalette2.GridViewSelectIndex = 3;
										}
										else
										{
											ColorPalette2.GridViewSelectIndex = 2;
										}
									}
									else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
									{
										ColorPalette2.GridViewSelectIndex = 4;
									}
									else
									{
										ColorPalette2.GridViewSelectIndex = 0;
									}
									// Entry 1 of Brightness and Speed is shown. A stored 0 or
									// below appears as 1, so the sliders never get 0, while a
									// stored 5 appears as 5.
									if (MainData.List_PartItem[CurrentPartIndex].Brightness[1] > 0)
									{
										Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Brightness[1]);
									}
									else
									{
										Slider_Brightness.SetFeedBackValue(1);
									}
									if (MainData.List_PartItem[CurrentPartIndex].Speed[1] > 0)
									{
										Slider_Speed.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Speed[1]);
									}
									else
									{
										Slider_Speed.SetFeedBackValue(1);
									}
									// The fade-out slider shows GM50_Fadeout plus one, so a stored
									// 0 appears as 1.
									Slider_FadeOut.SetFeedBackValue(Multimedia.GM50_Fadeout + 1);
									// The direction entries depend on the style position: 4 gives
									// two entries, 5 three, 6 four and 7 two. Any other position
									// keeps the previous items.
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										break;
									case 5:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwiseAndCounterclockwise") as string);
										break;
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeftRepeat") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMidSameTime") as string);
										break;
									case 7:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelStartToEnd") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelEndToStart") as string);
										break;
									}
									// Assigning the selection raises the cmbDirection case, which
									// copies this index into every Multimedia direction field.
									// ComboBox_Style_WorkingFlag keeps that nested call from
									// animating.
									cmbDirection.SelectedIndex = Multimedia.GM50_Direction;
								}
								else if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D50")
								{
									// Not synced: the profile is reloaded and the same direction
									// lists are built, always starting at entry 0.
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GM50_UILoadDataFromProfile_LED2(CurrentStyleIndex);
									}
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										break;
									case 5:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwiseAndCounterclockwise") as string);
										break;
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeftRepeat") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMidSameTime") as string);
										break;
									case 7:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelStartToEnd") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelEndToStart") as string);
										break;
									}
									cmbDirection.SelectedIndex = 0;
								}
								// The 1565 device's per-key view is refreshed only while the style
								// box is open or focused. A style set from code while the box is
								// idle leaves the per-key view alone, and so does any change while
								// bMagicWandProcess is set.
								if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1565" && !bMagicWandProcess)
								{
									if (ComboBox_Style.IsDropDownOpen || ComboBox_Style.IsFocused)
									{
										Panel_PerKey.LoadPerKey_Advanced_Style_UI_Default();
										// iTemDataIndex is the first List_PartItem position with
										// this MainDevice. It is used as the DeviceData index
										// inside the profile chosen by CurrentProfileIndex - 1.
										int iTemDataIndex = MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
										int temp_CurrentStyleIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iTemDataIndex].StyleSelectIndex;
										DeviceSetting tempDevice_Perkey = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iTemDataIndex];
										// If any key in the saved style's per-key list is
										// selected, the UI is locked and the effect applied once;
										// the loop stops at the first selected key. With no key
										// selected, only the default per-key style UI is loaded.
										for (int i = 0; i < tempDevice_Perkey.StyleData[temp_CurrentStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting.Count; i++)
										{
											if (tempDevice_Perkey.StyleData[temp_CurrentStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected)
											{
												PerKey_UI_Lock();
												Panel_PerKey.PerKey_SetEffect();
												break;
											}
										}
									}
								}
								// 0D11 synced path, same shape as 0D50, except that RGB mode
								// overrides the colour slot with 7 and the fade-out slider is not
								// touched.
								if (CurrentPartIndex >= 0 && IsSyncGm11 && MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D11" && MainData.List_PartItem[CurrentPartIndex].LEDEffect)
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GM11_LoadDataFromProfile2(CurrentStyleIndex);
									}
									IsTextChangeEvent = true;
									ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
									ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
									ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
									IsTextChangeEvent = false;
									if (MainData.List_PartItem[CurrentPartIndex].RGBValue[0] == 255)
									{
										if (MainData.List_PartItem[CurrentPartIndex].RGBValue[1] == 255)
										{
											if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
											{
												ColorPalette2.GridViewSelectIndex = 6;
											}
											else
											{
												ColorPalette2.GridViewSelectIndex = 1;
											}
										}
										else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
										{
											ColorPalette2.GridViewSelectIndex = 5;
										}
										else
										{
											ColorPalette2.GridViewSelectIndex = 0;
										}
									}
									else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[1] == 255)
									{
										if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
										{
											ColorPalette2.GridViewSelectIndex = 3;
										}
										else
										{
											ColorPalette2.GridViewSelectIndex = 2;
										}
									}
									else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
									{
										ColorPalette2.GridViewSelectIndex = 4;
									}
									else
									{
										ColorPalette2.GridViewSelectIndex = 0;
									}
									if (MainData.List_PartItem[CurrentPartIndex].RGBMode)
									{
										ColorPalette2.GridViewSelectIndex = 7;
									}
									if (MainData.List_PartItem[CurrentPartIndex].Brightness[1] > 0)
									{
										Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Brightness[1]);
									}
									else
									{
										Slider_Brightness.SetFeedBackValue(1);
									}
									if (MainData.List_PartItem[CurrentPartIndex].Speed[1] > 0)
									{
										Slider_Speed.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Speed[1]);
									}
									else
									{
										Slider_Speed.SetFeedBackValue(1);
									}
									// 0D11 direction lists: positions 1, 5 and 6 share one
									// two-entry list, and 4 adds a third entry.
									switch (CurrentStyleIndex)
									{
									case 1:
									case 5:
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpDownToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownUpToMid") as string);
										break;
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpDownToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownUpToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelBounce") as string);
										break;
									}
									cmbDirection.SelectedIndex = Multimedia.GM11_Direction;
								}
								else if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D11")
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GM11_LoadDataFromProfile2(CurrentStyleIndex);
									}
									switch (CurrentStyleIndex)
									{
									case 1:
									case 5:
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpDownToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownUpToMid") as string);
										break;
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpDownToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownUpToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelBounce") as string);
										break;
									}
									cmbDirection.SelectedIndex = 0;
								}
								// 0D30 synced path: palette text, brightness, speed, fade-out plus
								// one and the saved direction, with no ColorPalette2 slot.
								if (CurrentPartIndex >= 0 && IsSyncGm30 && MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D30" && MainData.List_PartItem[CurrentPartIndex].LEDEffect)
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GM30_LoadDataFromProfile2(CurrentStyleIndex);
									}
									IsTextChangeEvent = true;
									ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
									ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
									ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
									IsTextChangeEvent = false;
									if (MainData.List_PartItem[CurrentPartIndex].Brightness[1] > 0)
									{
										Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Brightness[1]);
									}
									else
									{
										Slider_Brightness.SetFeedBackValue(1);
									}
									if (MainData.List_PartItem[CurrentPartIndex].Speed[1] > 0)
									{
										Slider_Speed.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Speed[1]);
									}
									else
									{
										Slider_Speed.SetFeedBackValue(1);
									}
									Slider_FadeOut.SetFeedBackValue(Multimedia.GM30_Fadeout + 1);
									// Some entries here are fixed English strings rather than
									// resource lookups, so they appear in the same text whatever
									// the UI language.
									switch (CurrentStyleIndex)
									{
									case 3:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelTopToBottom") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelBottomToTop") as string);
										break;
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										break;
									case 5:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add("Back and Forth");
										break;
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelTopToBottom") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelBottomToTop") as string);
										cmbDirection.Items.Add("Back and Forth");
										break;
									case 7:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCenterPointInButtonPosition") as string);
										cmbDirection.Items.Add("Random");
										break;
									}
									cmbDirection.SelectedIndex = Multimedia.GM30_Direction;
								}
								else if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D30")
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GM30_LoadDataFromProfile2(CurrentStyleIndex);
									}
									switch (CurrentStyleIndex)
									{
									case 3:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelTopToBottom") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelBottomToTop") as string);
										break;
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										break;
									case 5:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add("Back and Forth");
										break;
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelTopToBottom") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelBottomToTop") as string);
										cmbDirection.Items.Add("Back and Forth");
										break;
									case 7:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCenterPointInButtonPosition") as string);
										cmbDirection.Items.Add("Random");
										break;
									}
									cmbDirection.SelectedIndex = 0;
								}
								// 0D31 has no direction list. The synced path fills the palette
								// and sliders only, and the unsynced path reloads the profile only
								// when bRdbProfileLoadFlag is clear.
								if (CurrentPartIndex >= 0 && IsSyncGm31 && MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D31" && MainData.List_PartItem[CurrentPartIndex].LEDEffect)
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GM31_LoadDataFromProfile2(CurrentStyleIndex);
									}
									IsTextChangeEvent = true;
									ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
									ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
									ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
									IsTextChangeEvent = false;
									if (MainData.List_PartItem[CurrentPartIndex].Brightness[1] > 0)
									{
										Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Brightness[1]);
									}
									else
									{
										Slider_Brightness.SetFeedBackValue(1);
									}
									if (MainData.List_PartItem[CurrentPartIndex].Speed[1] > 0)
									{
										Slider_Speed.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Speed[1]);
									}
									else
									{
										Slider_Speed.SetFeedBackValue(1);
									}
								}
								else if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D31" && !bRdbProfileLoadFlag)
								{
									Multimedia.GM31_LoadDataFromProfile2(CurrentStyleIndex);
								}
								// 0D3B takes stored data from profileFunction when the current
								// profile holds both a device entry and a matching style entry.
								// Otherwise it falls back to GM31W_LoadDataFromProfile2, unless
								// bRdbProfileLoadFlag is set.
								if (CurrentPartIndex >= 0 && IsSyncGm31W && MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D3B" && MainData.List_PartItem[CurrentPartIndex].LEDEffect)
								{
									int iTemDevice = -1;
									int iTemStyle = -1;
									// With no profile selected, this break leaves the whole
									// ComboBox_Style case. Nothing after this point in the case
									// runs, down to and including its closing statements.
									if (CurrentProfileIndex == 0)
									{
										break;
									}
									// A profile without DeviceData is treated the same as one that
									// does not hold this device.
									if (profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData == null)
									{
										iTemStyle = -1;
									}
									else
									{
										// Finds the 0D3B entry by DeviceName; -1 means the device
										// is not stored in this profile.
										iTemStyle = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData.FindIndex((DeviceSetting x) => x.DeviceName.Equals("VID_0DB0&PID_0D3B"));
									}
									if (iTemStyle.Equals(-1))
									{
										if (!bRdbProfileLoadFlag)
										{
											Multimedia.GM31W_LoadDataFromProfile2(CurrentStyleIndex);
										}
									}
									else
									{
										// The style is searched by StyleIndex in
										// DeviceData[CurrentPartIndex - 1]. A match loads that
										// stored style through LoadProfileData, and a miss uses
										// the default loader.
										iTemDevice = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[CurrentPartIndex - 1].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(CurrentStyleIndex));
										if (iTemDevice.Equals(-1))
										{
											if (!bRdbProfileLoadFlag)
											{
												Multimedia.GM31W_LoadDataFromProfile2(CurrentStyleIndex);
											}
										}
										else
										{
											profileFunction.LoadProfileData(CurrentPartIndex, CurrentProfileIndex - 1, CurrentPartIndex - 1, iTemDevice);
										}
									}
									// Whichever source filled List_PartItem, the palette and
									// sliders are then refreshed from it.
									IsTextChangeEvent = true;
									ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
									ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
									ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
									IsTextChangeEvent = false;
									if (MainData.List_PartItem[CurrentPartIndex].Brightness[1] > 0)
									{
										Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Brightness[1]);
									}
									else
									{
										Slider_Brightness.SetFeedBackValue(1);
									}
									if (MainData.List_PartItem[CurrentPartIndex].Speed[1] > 0)
									{
										Slider_Speed.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Speed[1]);
									}
									else
									{
										Slider_Speed.SetFeedBackValue(1);
									}
								}
								else if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D3B" && !bRdbProfileLoadFlag)
								{
									Multimedia.GM31W_LoadDataFromProfile2(CurrentStyleIndex);
								}
								// 0D41 works like 0D31: no direction list, and the synced path
								// fills only the palette and sliders.
								if (CurrentPartIndex >= 0 && IsSyncGm41 && MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D41" && MainData.List_PartItem[CurrentPartIndex].LEDEffect)
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GM41_LoadDataFromProfile2(CurrentStyleIndex);
									}
									IsTextChangeEvent = true;
									ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
									ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
									ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
									IsTextChangeEvent = false;
									if (MainData.List_PartItem[CurrentPartIndex].Brightness[1] > 0)
									{
										Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Brightness[1]);
									}
									else
									{
										Slider_Brightness.SetFeedBackValue(1);
									}
									if (MainData.List_PartItem[CurrentPartIndex].Speed[1] > 0)
									{
										Slider_Speed.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Speed[1]);
									}
									else
									{
										Slider_Speed.SetFeedBackValue(1);
									}
								}
								else if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D41" && !bRdbProfileLoadFlag)
								{
									Multimedia.GM41_LoadDataFromProfile2(CurrentStyleIndex);
								}
								// 0D51 synced path. While the style box is open or focused, style
								// position 8 shows the customize panel in the per-key canvas. Any
								// other position sends the matching style to the device and sets
								// bGM51_RGB.
								if (CurrentPartIndex >= 0 && IsSyncGm51 && MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D51" && MainData.List_PartItem[CurrentPartIndex].LEDEffect)
								{
									if (ComboBox_Style.IsDropDownOpen || ComboBox_Style.IsFocused)
									{
										if (CurrentStyleIndex == 8)
										{
											if (Panel_GM51_Customize == null)
											{
												// The panel is created on first use and reused
												// afterwards; the per-key canvas is cleared before
												// it is added.
												Panel_GM51_Customize = new Animation_3rd.UC_Panel_GM51_Customize();
											}
											bGM51W_Customize = true;
											Multimedia.Device_GM51.Init();
											Canvas_DevicePanel_PerKey.Children.Clear();
											Canvas_DevicePanel_PerKey.Children.Add(Panel_GM51_Customize);
											Panel_GM51_Customize.UI_Loaded();
											PerKey_UI_Lock();
										}
										else
										{
											// SwitchItemToStyle maps the list position to the
											// device's own style byte, and GetStyle and
											// SetInitStyle are then called with that byte in this
											// order.
											byte deviceStyle = Multimedia.Device_GM51.SwitchItemToStyle((byte)CurrentStyleIndex);
											Multimedia.Device_GM51.GetStyle(deviceStyle);
											Multimedia.Device_GM51.SetInitStyle(deviceStyle);
											bGM51_RGB = true;
											PerKey_UI_Lock();
										}
									}
									// The profile load and the refresh below run whether or not
									// the user-driven block above ran.
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GM51_LoadDataFromProfile2(CurrentStyleIndex);
									}
									IsTextChangeEvent = true;
									ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
									ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
									ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
									IsTextChangeEvent = false;
									if (MainData.List_PartItem[CurrentPartIndex].Brightness[1] > 0)
									{
										Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Brightness[1]);
									}
									else
									{
										Slider_Brightness.SetFeedBackValue(1);
									}
									if (MainData.List_PartItem[CurrentPartIndex].Speed[1] > 0)
									{
										Slider_Speed.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Speed[1]);
									}
									else
									{
										Slider_Speed.SetFeedBackValue(1);
									}
									// Unlike the other devices, the fade-out value is passed as
									// stored, without adding one.
									Slider_FadeOut.SetFeedBackValue(Multimedia.GM51_Fadeout);
									if (MainData.List_PartItem[CurrentPartIndex].RGBMode)
									{
										ColorPalette.RainbowColor.IsChecked = true;
									}
									// 0D51 direction lists: position 4 has four entries and
									// position 7 has five; other positions keep their items.
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelTopToBottom") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelBottomToTop") as string);
										break;
									case 7:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelTopToBottom") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelBottomToTop") as string);
										break;
									}
									cmbDirection.SelectedIndex = Multimedia.GM51_Direction;
								}
								else if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D51")
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GM51_LoadDataFromProfile2(CurrentStyleIndex);
									}
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpToDown") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownToUp") as string);
										break;
									case 7:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpToDown") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownToUp") as string);
										break;
									}
									cmbDirection.SelectedIndex = 0;
								}
								// 0D5B combines both shapes above: the profile lookup of 0D3B and
								// the customize-or-style step of 0D51.
								if (CurrentPartIndex >= 0 && IsSyncGm51W && MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D5B" && MainData.List_PartItem[CurrentPartIndex].LEDEffect)
								{
									int iTemDevice = -1;
									int iTemStyle = -1;
									if (CurrentProfileIndex == 0)
									{
										break;
									}
									if (profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData == null)
									{
										iTemStyle = -1;
									}
									else
									{
										iTemStyle = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData.FindIndex((DeviceSetting x) => x.DeviceName.Equals("VID_0DB0&PID_0D5B"));
									}
									// Only user-driven changes reach the device. Position 8 opens
									// the 0D5B customize panel. Any other position reads the style
									// from the device when the profile has no device or style
									// entry; otherwise it loads the stored style and reads it
									// through GetProfileStyle. The style is then set as the
									// initial style.
									if (ComboBox_Style.IsDropDownOpen || ComboBox_Style.IsFocused)
									{
										if (CurrentStyleIndex == 8)
										{
											if (Panel_GM51W_Customize == null)
											{
												Panel_GM51W_Customize = new Animation_3rd.UC_Panel_GM51W_Customize();
											}
											bGM51W_Customize = true;
											Multimedia.Device_GM51W.Init();
											Canvas_DevicePanel_PerKey.Children.Clear();
											Canvas_DevicePanel_PerKey.Children.Add(Panel_GM51W_Customize);
											Panel_GM51W_Customize.UI_Loaded();
											PerKey_UI_Lock();
										}
										else
										{
											byte deviceStyle2 = Multimedia.Device_GM51W.SwitchItemToStyle((byte)CurrentStyleIndex);
											if (iTemStyle.Equals(-1))
											{
												Multimedia.Device_GM51W.GetStyle(deviceStyle2);
											}
											else
											{
												iTemDevice = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[CurrentPartIndex - 1].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(CurrentStyleIndex));
												if (iTemDevice.Equals(-1))
												{
													Multimedia.Device_GM51W.GetStyle(deviceStyle2);
												}
												else
												{
													profileFunction.LoadProfileData(CurrentPartIndex, CurrentProfileIndex - 1, CurrentPartIndex - 1, iTemDevice);
													// The stored style is loaded into List_PartItem
													// first, and only then is GetProfileStyle given the
													// part index and the device style byte.
													Multimedia.Device_GM51W.GetProfileStyle(CurrentPartIndex, deviceStyle2);
												}
											}
											Multimedia.Device_GM51W.SetInitStyle(deviceStyle2);
											bGM51_RGB = true;
											PerKey_UI_Lock();
										}
									}
									// Runs on every 0D5B style change, after the user-driven
									// block, with the same profile-or-default lookup as 0D3B.
									if (iTemStyle.Equals(-1))
									{
										if (!bRdbProfileLoadFlag)
										{
											Multimedia.GM51W_LoadDataFromProfile2(CurrentStyleIndex);
										}
									}
									else
									{
										iTemDevice = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[CurrentPartIndex - 1].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(CurrentStyleIndex));
										if (iTemDevice.Equals(-1))
										{
											if (!bRdbProfileLoadFlag)
											{
												Multimedia.GM51W_LoadDataFromProfile2(CurrentStyleIndex);
											}
										}
										else
										{
											profileFunction.LoadProfileData(CurrentPartIndex, CurrentProfileIndex - 1, CurrentPartIndex - 1, iTemDevice);
										}
									}
									IsTextChangeEvent = true;
									ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
									ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
									ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
									IsTextChangeEvent = false;
									if (MainData.List_PartItem[CurrentPartIndex].Brightness[1] > 0)
									{
										Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Brightness[1]);
									}
									else
									{
										Slider_Brightness.SetFeedBackValue(1);
									}
									if (MainData.List_PartItem[CurrentPartIndex].Speed[1] > 0)
									{
										Slider_Speed.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Speed[1]);
									}
									else
									{
										Slider_Speed.SetFeedBackValue(1);
									}
									// Fade-out is passed as stored, as for 0D51.
									Slider_FadeOut.SetFeedBackValue(Multimedia.GM51W_Fadeout);
									if (MainData.List_PartItem[CurrentPartIndex].RGBMode)
									{
										ColorPalette.RainbowColor.IsChecked = true;
									}
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelTopToBottom") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelBottomToTop") as string);
										break;
									case 7:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelTopToBottom") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelBottomToTop") as string);
										break;
									}
									cmbDirection.SelectedIndex = Multimedia.GM51W_Direction;
								}
								else if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D5B")
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GM51W_LoadDataFromProfile2(CurrentStyleIndex);
									}
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpToDown") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownToUp") as string);
										break;
									case 7:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpToDown") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownToUp") as string);
										break;
									}
									cmbDirection.SelectedIndex = 0;
								}
								// 0D2E has no synced check. Its direction list is set by style
								// position, and the saved GM20E_Direction is used only when it is
								// below the item count, else entry 0 is selected. A stored 2 with
								// a two-entry list, for example, selects 0.
								if (CurrentPartIndex >= 0 && MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D2E")
								{
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										break;
									case 5:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add("Back and Forth");
										break;
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										break;
									case 7:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDiffusion") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelConvergence") as string);
										break;
									}
									if (cmbDirection.Items.Count > Multimedia.GM20E_Direction)
									{
										cmbDirection.SelectedIndex = Multimedia.GM20E_Direction;
									}
									else
									{
										cmbDirection.SelectedIndex = 0;
									}
								}
								// 0B5A, 0B5B, 0B5C and 0B7A share the synced and unsynced shape
								// and the same direction lists. Positions 4 and 6 give four
								// entries, 5 gives five, and 7, 8 and 9 give two each.
								if (CurrentPartIndex >= 0 && IsSyncGk50LP && MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5A" && MainData.List_PartItem[CurrentPartIndex].LEDEffect)
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GK50LP_LoadDataFromProfile2(CurrentStyleIndex);
									}
									IsTextChangeEvent = true;
									ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
									ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
									ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
									IsTextChangeEvent = false;
									if (MainData.List_PartItem[CurrentPartIndex].Brightness[1] > 0)
									{
										Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Brightness[1]);
									}
									else
									{
										Slider_Brightness.SetFeedBackValue(1);
									}
									if (MainData.List_PartItem[CurrentPartIndex].Speed[1] > 0)
									{
										Slider_Speed.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Speed[1]);
									}
									else
									{
										Slider_Speed.SetFeedBackValue(1);
									}
									Slider_FadeOut.SetFeedBackValue(Multimedia.GK50LP_Fadeout + 1);
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpToDown") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownToUp") as string);
										break;
									case 5:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										break;
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
										break;
									case 7:
									case 8:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDiffusion") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelConvergence") as string);
										break;
									case 9:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelZone") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelPer-Key") as string);
										break;
									}
									cmbDirection.SelectedIndex = Multimedia.GK50LP_Direction;
								}
								else if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5A")
								{
									// Unsynced 0B5A: reload unless bRdbProfileLoadFlag is set,
									// rebuild the list for the style position, and select entry 0.
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GK50LP_LoadDataFromProfile2(CurrentStyleIndex);
									}
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpToDown") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownToUp") as string);
										break;
									case 5:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										break;
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
										break;
									case 7:
									case 8:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDiffusion") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelConvergence") as string);
										break;
									case 9:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelZone") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelPer-Key") as string);
										break;
									}
									cmbDirection.SelectedIndex = 0;
								}
								// 0B41 parts are told apart by ShowName. A name containing Top
								// gets the palette, sliders, rainbow check and a direction list;
								// one containing Side only checks the ColorPalette2 radio button
								// at position CurrentSideColor.
								if (CurrentPartIndex >= 0 && IsSyncGk41 && MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B41" && MainData.List_PartItem[CurrentPartIndex].LEDEffect)
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GK41_LoadDataFromProfile2(CurrentStyleIndex);
									}
									if (MainData.List_PartItem[CurrentPartIndex].ShowName.Contains("Top"))
									{
										IsTextChangeEvent = true;
										ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
										ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
										ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
										IsTextChangeEvent = false;
										if (MainData.List_PartItem[CurrentPartIndex].Brightness[1] > 0)
										{
											Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Brightness[1]);
										}
										else
										{
											Slider_Brightness.SetFeedBackValue(1);
										}
										if (MainData.List_PartItem[CurrentPartIndex].Speed[1] > 0)
										{
											Slider_Speed.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Speed[1]);
										}
										else
										{
											Slider_Speed.SetFeedBackValue(1);
										}
										Slider_FadeOut.SetFeedBackValue(Multimedia.GK41_Fadeout + 1);
										// Unlike most branches, the rainbow check is set both ways
										// here, following RGBMode.
										if (MainData.List_PartItem[CurrentPartIndex].RGBMode)
										{
											ColorPalette.RainbowColor.IsChecked = true;
										}
										else
										{
											ColorPalette.RainbowColor.IsChecked = false;
										}
										// These direction lists are keyed by the EnumStyle of the
										// current style, not by its list position.
										switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
										{
										case EnumStyle.Wave:
											cmbDirection.Items.Clear();
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpToDown") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownToUp") as string);
											break;
										case EnumStyle.Radar:
											cmbDirection.Items.Clear();
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMid") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
											break;
										case EnumStyle.Whirlpool:
											cmbDirection.Items.Clear();
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowClockwise") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
											break;
										case EnumStyle.Horizon:
										case EnumStyle.Ripple:
											cmbDirection.Items.Clear();
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelDiffusion") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelConvergence") as string);
											break;
										case EnumStyle.Reactive:
											cmbDirection.Items.Clear();
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelZone") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelPer-Key") as string);
											break;
										}
										cmbDirection.SelectedIndex = Multimedia.GK41_Direction;
									}
									else if (MainData.List_PartItem[CurrentPartIndex].ShowName.Contains("Side"))
									{
										(ColorPalette2.Canvas_C8_GK41.Children[(int)Multimedia.Device_GK41.CurrentSideColor] as RadioButton).IsChecked = true;
									}
								}
								else if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B41")
								{
									// The unsynced 0B41 Top part keeps the saved GK41_Direction
									// instead of resetting to entry 0.
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GK41_LoadDataFromProfile2(CurrentStyleIndex);
									}
									if (MainData.List_PartItem[CurrentPartIndex].ShowName.Contains("Top"))
									{
										switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
										{
										case EnumStyle.Wave:
											cmbDirection.Items.Clear();
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpToDown") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownToUp") as string);
											break;
										case EnumStyle.Radar:
											cmbDirection.Items.Clear();
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMid") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
											break;
										case EnumStyle.Whirlpool:
											cmbDirection.Items.Clear();
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowClockwise") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
											break;
										case EnumStyle.Horizon:
										case EnumStyle.Ripple:
											cmbDirection.Items.Clear();
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelDiffusion") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelConvergence") as string);
											break;
										case EnumStyle.Reactive:
											cmbDirection.Items.Clear();
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelZone") as string);
											cmbDirection.Items.Add(TryFindResource("ML_StringLabelPer-Key") as string);
											break;
										}
										cmbDirection.SelectedIndex = Multimedia.GK41_Direction;
									}
									else if (MainData.List_PartItem[CurrentPartIndex].ShowName.Contains("Side"))
									{
										(ColorPalette2.Canvas_C8_GK41.Children[(int)Multimedia.Device_GK41.CurrentSideColor] as RadioButton).IsChecked = true;
									}
								}
								// 0B5B synced path, same as 0B5A but with its own loader, fade-out
								// and GK50E_Direction.
								if (CurrentPartIndex >= 0 && IsSyncGk50E && MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5B" && MainData.List_PartItem[CurrentPartIndex].LEDEffect)
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GK50E_LoadDataFromProfile2(CurrentStyleIndex);
									}
									IsTextChangeEvent = true;
									ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
									ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
									ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
									IsTextChangeEvent = false;
									if (MainData.List_PartItem[CurrentPartIndex].Brightness[1] > 0)
									{
										Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Brightness[1]);
									}
									else
									{
										Slider_Brightness.SetFeedBackValue(1);
									}
									if (MainData.List_PartItem[CurrentPartIndex].Speed[1] > 0)
									{
										Slider_Speed.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Speed[1]);
									}
									else
									{
										Slider_Speed.SetFeedBackValue(1);
									}
									Slider_FadeOut.SetFeedBackValue(Multimedia.GK50E_Fadeout + 1);
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpToDown") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownToUp") as string);
										break;
									case 5:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										break;
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
										break;
									case 7:
									case 8:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDiffusion") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelConvergence") as string);
										break;
									case 9:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelZone") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelPer-Key") as string);
										break;
									}
									cmbDirection.SelectedIndex = Multimedia.GK50E_Direction;
								}
								else if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5B")
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GK50E_LoadDataFromProfile2(CurrentStyleIndex);
									}
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpToDown") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownToUp") as string);
										break;
									case 5:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										break;
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
										break;
									case 7:
									case 8:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDiffusion") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelConvergence") as string);
										break;
									case 9:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelZone") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelPer-Key") as string);
										break;
									}
									cmbDirection.SelectedIndex = 0;
								}
								// 0B5C synced path, same as 0B5A, using the TKL loader, fade-out
								// and direction fields.
								if (CurrentPartIndex >= 0 && IsSyncGk50LP_TKL && MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5C" && MainData.List_PartItem[CurrentPartIndex].LEDEffect)
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GK50LP_TKL_LoadDataFromProfile2(CurrentStyleIndex);
									}
									IsTextChangeEvent = true;
									ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
									ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
									ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
									IsTextChangeEvent = false;
									if (MainData.List_PartItem[CurrentPartIndex].Brightness[1] > 0)
									{
										Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Brightness[1]);
									}
									else
									{
										Slider_Brightness.SetFeedBackValue(1);
									}
									if (MainData.List_PartItem[CurrentPartIndex].Speed[1] > 0)
									{
										Slider_Speed.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Speed[1]);
									}
									else
									{
										Slider_Speed.SetFeedBackValue(1);
									}
									Slider_FadeOut.SetFeedBackValue(Multimedia.GK50LP_TKL_Fadeout + 1);
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpToDown") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownToUp") as string);
										break;
									case 5:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										break;
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
										break;
									case 7:
									case 8:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDiffusion") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelConvergence") as string);
										break;
									case 9:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelZone") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelPer-Key") as string);
										break;
									}
									cmbDirection.SelectedIndex = Multimedia.GK50LP_TKL_Direction;
								}
								else if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5C")
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GK50LP_TKL_LoadDataFromProfile2(CurrentStyleIndex);
									}
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpToDown") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownToUp") as string);
										break;
									case 5:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										break;
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
										break;
									case 7:
									case 8:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDiffusion") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelConvergence") as string);
										break;
									case 9:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelZone") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelPer-Key") as string);
										break;
									}
									cmbDirection.SelectedIndex = 0;
								}
								// 0B7A synced path, same as 0B5A, using the GK71 loader, fade-out
								// and direction fields.
								if (CurrentPartIndex >= 0 && IsSyncGk71 && MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B7A" && MainData.List_PartItem[CurrentPartIndex].LEDEffect)
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GK71_LoadDataFromProfile2(CurrentStyleIndex);
									}
									IsTextChangeEvent = true;
									ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
									ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
									ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
									IsTextChangeEvent = false;
									if (MainData.List_PartItem[CurrentPartIndex].Brightness[1] > 0)
									{
										Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Brightness[1]);
									}
									else
									{
										Slider_Brightness.SetFeedBackValue(1);
									}
									if (MainData.List_PartItem[CurrentPartIndex].Speed[1] > 0)
									{
										Slider_Speed.SetFeedBackValue(MainData.List_PartItem[CurrentPartIndex].Speed[1]);
									}
									else
									{
										Slider_Speed.SetFeedBackValue(1);
									}
									Slider_FadeOut.SetFeedBackValue(Multimedia.GK71_Fadeout + 1);
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpToDown") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownToUp") as string);
										break;
									case 5:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										break;
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
										break;
									case 7:
									case 8:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDiffusion") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelConvergence") as string);
										break;
									case 9:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelZone") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelPer-Key") as string);
										break;
									}
									cmbDirection.SelectedIndex = Multimedia.GK71_Direction;
								}
								else if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B7A")
								{
									if (!bRdbProfileLoadFlag)
									{
										Multimedia.GK71_LoadDataFromProfile2(CurrentStyleIndex);
									}
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelUpToDown") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDownToUp") as string);
										break;
									case 5:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftToRight") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelRightToLeft") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelLeftRightToMid") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										break;
									case 6:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelCounterclockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowClockwise") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
										break;
									case 7:
									case 8:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelDiffusion") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelConvergence") as string);
										break;
									case 9:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelZone") as string);
										cmbDirection.Items.Add(TryFindResource("ML_StringLabelPer-Key") as string);
										break;
									}
									cmbDirection.SelectedIndex = 0;
								}
								// For the DRAM module matched by its name, the direction comes
								// from the DRAM direction registry value minus 2, so a stored 3
								// selects entry 1. An empty value selects 0, and a value that is
								// not a number throws inside the try and also selects 0.
								if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "CORSAIR VENGEANCE RGB PRO")
								{
									// Only style position 4 rebuilds this list, with two fixed
									// English entries; other positions keep the current items.
									switch (CurrentStyleIndex)
									{
									case 4:
										cmbDirection.Items.Clear();
										cmbDirection.Items.Add("Down");
										cmbDirection.Items.Add("Up");
										break;
									}
									string sTempDirection = MainData.GetRegKey("LED", "CORSAIR DRAM DIRECTION");
									if (string.IsNullOrEmpty(sTempDirection))
									{
										cmbDirection.SelectedIndex = 0;
									}
									else
									{
										try
										{
											cmbDirection.SelectedIndex = Convert.ToInt32(sTempDirection) - 2;
										}
										catch
										{
											cmbDirection.SelectedIndex = 0;
										}
									}
								}
								// After all device-specific loading, the support checks and
								// SetAnimation run once. The nested direction events above skipped
								// their own animation.
								CheckSupportSpeedBright();
								CheckSupportRainbowSelect();
								CheckSupportMultiColors();
								CheckSupportCycleNumber();
								SetAnimation();
							}
						}
						else
						{
							// AllSync path for devices other than B926. Unlike the B926 AllSync
							// path, CPUTemp here also shows the multi-colour row and loads
							// temperature thresholds and colours.
							ColorPalette.ColorBlockFocus = -1;
							CancelAllFavoriteSelection();
							ColorPalette.RainbowColor.IsChecked = false;
							if (CurrentStyleIndex >= listAllSyncStyles.Count)
							{
								CurrentStyleIndex = 0;
							}
							switch (listAllSyncStyles[CurrentStyleIndex])
							{
							case "Off":
							case "ColorShift":
							case "Rainbow":
							case "Lapped":
							case "Sequence":
							case "MusicMovie":
								canCPUTemp_MultiColors.Visibility = Visibility.Collapsed;
								ColorPaletteEnable(false);
								break;
							// CPUTemp enables the palette and shows two thresholds from
							// Allsync_CPUTemp1 and Allsync_CPUTemp2, which default to 70 and 90
							// when a value is empty.
							case "CPUTemp":
							{
								canCPUTemp_MultiColors.Visibility = Visibility.Visible;
								ColorPaletteEnable(true);
								string CPUTemp1 = MainData.GetRegKey("LED", "Allsync_CPUTemp1");
								if (!string.IsNullOrEmpty(CPUTemp1))
								{
									Text_CPUTemp1.Text = CPUTemp1;
								}
								else
								{
									Text_CPUTemp1.Text = "70";
								}
								CPUTemp1 = MainData.GetRegKey("LED", "Allsync_CPUTemp2");
								if (!string.IsNullOrEmpty(CPUTemp1))
								{
									Text_CPUTemp2.Text = CPUTemp1;
								}
								else
								{
									Text_CPUTemp2.Text = "90";
								}
								// MultiColorsAllsync_CPUTemp holds a comma list of nine bytes,
								// making three colours. Four bars get left-to-right gradients:
								// transparent to colour 1, 1 to 2, 2 to 3, and 3 to transparent.
								// The three colours are also kept in Array_CPUTempMultiColorValue.
								// For example, 0,255,0,0,0,255,255,0,0 gives the same result as
								// the defaults.
								try
								{
									CPUTemp1 = MainData.GetRegKey("LED", "MultiColorsAllsync_CPUTemp");
									if (CPUTemp1 != "")
									{
										// Fewer than nine fields, a non-number or a value over 255
										// throws, and the empty catch swallows it. Bars already
										// filled keep their new brushes, later bars and stored
										// values keep their old ones, and the handler carries on.
										string[] rgb = CPUTemp1.Split(new char[]
										{
												','
										});
										LinearGradientBrush lgb = new LinearGradientBrush();
										lgb.StartPoint = new System.Windows.Point(0.0, 0.0);
										lgb.EndPoint = new System.Windows.Point(1.0, 0.0);
										lgb.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Transparent, 0.0));
										lgb.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(Convert.ToByte(rgb[0]), Convert.ToByte(rgb[1]), Convert.ToByte(rgb[2])), 1.0));
										CPUTempMultiColor0.Fill = lgb;
										lgb = new LinearGradientBrush();
										lgb.StartPoint = new System.Windows.Point(0.0, 0.0);
										lgb.EndPoint = new System.Windows.Point(1.0, 0.0);
										lgb.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(Convert.ToByte(rgb[0]), Convert.ToByte(rgb[1]), Convert.ToByte(rgb[2])), 0.0));
										lgb.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(Convert.ToByte(rgb[3]), Convert.ToByte(rgb[4]), Convert.ToByte(rgb[5])), 1.0));
										CPUTempMultiColor1.Fill = lgb;
										lgb = new LinearGradientBrush();
										lgb.StartPoint = new System.Windows.Point(0.0, 0.0);
										lgb.EndPoint = new System.Windows.Point(1.0, 0.0);
										lgb.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(Convert.ToByte(rgb[3]), Convert.ToByte(rgb[4]), Convert.ToByte(rgb[5])), 0.0));
										lgb.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(Convert.ToByte(rgb[6]), Convert.ToByte(rgb[7]), Convert.ToByte(rgb[8])), 1.0));
										CPUTempMultiColor2.Fill = lgb;
										lgb = new LinearGradientBrush();
										lgb.StartPoint = new System.Windows.Point(0.0, 0.0);
										lgb.EndPoint = new System.Windows.Point(1.0, 0.0);
										lgb.GradientStops.Add(new GradientStop(System.Windows.Media.Color.FromRgb(Convert.ToByte(rgb[6]), Convert.ToByte(rgb[7]), Convert.ToByte(rgb[8])), 0.0));
										lgb.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Transparent, 1.0));
										CPUTempMultiColor3.Fill = lgb;
										Array_CPUTempMultiColorValue[0] = new byte[]
										{
												Convert.ToByte(rgb[0]),
												Convert.ToByte(rgb[1]),
												Convert.ToByte(rgb[2])
										};
										Array_CPUTempMultiColorValue[1] = new byte[]
										{
												Convert.ToByte(rgb[3]),
												Convert.ToByte(rgb[4]),
												Convert.ToByte(rgb[5])
										};
										Array_CPUTempMultiColorValue[2] = new byte[]
										{
												Convert.ToByte(rgb[6]),
												Convert.ToByte(rgb[7]),
												Convert.ToByte(rgb[8])
										};
									}
									else
									{
										// With no stored value the defaults are green, blue and
										// red, and the stored byte triples match them.
										LinearGradientBrush lgb2 = new LinearGradientBrush();
										lgb2.StartPoint = new System.Windows.Point(0.0, 0.0);
										lgb2.EndPoint = new System.Windows.Point(1.0, 0.0);
										lgb2.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Transparent, 0.0));
										lgb2.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Green, 1.0));
										CPUTempMultiColor0.Fill = lgb2;
										lgb2 = new LinearGradientBrush();
										lgb2.StartPoint = new System.Windows.Point(0.0, 0.0);
										lgb2.EndPoint = new System.Windows.Point(1.0, 0.0);
										lgb2.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Green, 0.0));
										lgb2.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Blue, 1.0));
										CPUTempMultiColor1.Fill = lgb2;
										lgb2 = new LinearGradientBrush();
										lgb2.StartPoint = new System.Windows.Point(0.0, 0.0);
										lgb2.EndPoint = new System.Windows.Point(1.0, 0.0);
										lgb2.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Blue, 0.0));
										lgb2.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Red, 1.0));
										CPUTempMultiColor2.Fill = lgb2;
										lgb2 = new LinearGradientBrush();
										lgb2.StartPoint = new System.Windows.Point(0.0, 0.0);
										lgb2.EndPoint = new System.Windows.Point(1.0, 0.0);
										lgb2.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Red, 0.0));
										lgb2.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Transparent, 1.0));
										CPUTempMultiColor3.Fill = lgb2;
										Array_CPUTempMultiColorValue[0] = new byte[]
										{
												0,
												byte.MaxValue,
												0
										};
										Array_CPUTempMultiColorValue[1] = new byte[]
										{
												0,
												0,
												byte.MaxValue
										};
										Array_CPUTempMultiColorValue[2] = new byte[]
										{
												byte.MaxValue,
												0,
												0
										};
									}
								}
								catch
								{
								}
								break;
							}
							// Any other synced style enables the palette and hides the CPU
							// temperature row.
							default:
								canCPUTemp_MultiColors.Visibility = Visibility.Collapsed;
								ColorPaletteEnable(true);
								break;
							}
							// The possibly clamped index is saved as CurrentAllSyncStyleIndex.
							CurrentAllSyncStyleIndex = CurrentStyleIndex;
						}
					}
					// Cleared on every path that reaches the end of the case, so later direction
					// changes animate again.
					ComboBox_Style_WorkingFlag = false;
					break;
				}
				case "Jargb_V2_Gen1_ComboBox_Style":
				{
					// The JARGB V2 gen1 style box is ignored when it has no selection or when no
					// part is current.
					if (Jargb_V2_Gen1_ComboBox_Style.SelectedIndex < 0)
					{
						break;
					}
					if (CurrentPartIndex < 0)
					{
						break;
					}
					// Updates the shared CurrentStyleIndex. JargbV2_ColorPalette is enabled unless
					// the style ID is in Filter_Style, the same rule as the main palette but
					// without the Filter_Device check.
					CurrentStyleIndex = Jargb_V2_Gen1_ComboBox_Style.SelectedIndex;
					JargbV2_ColorPalette.RainbowColor.IsChecked = false;
					bool bFlag3 = true;
					for (int j2 = 0; j2 < MainData.List_PartItem[CurrentPartIndex].Filter_Style.Count; j2++)
					{
						if (MainData.List_PartItem[CurrentPartIndex].Filter_Style[j2] == MainData.List_PartItem[CurrentPartIndex].StyleID[CurrentStyleIndex])
						{
							bFlag3 = false;
							break;
						}
					}
					JargbV2_ColorPalette.IsEnabled = bFlag3;
					// The support checks run, but this box never calls SetAnimation.
					CheckSupportSpeedBright();
					CheckSupportRainbowSelect();
					CheckSupportMultiColors();
					CheckSupportCycleNumber();
					break;
				}
				case "cmbDirection":
				{
					// Every device's direction field receives the new index, whatever device is
					// current. Each device's field is read back when that device's style is next
					// shown.
					Multimedia.GM50_Direction = cmbDirection.SelectedIndex;
					Multimedia.GM11_Direction = cmbDirection.SelectedIndex;
					Multimedia.GM30_Direction = cmbDirection.SelectedIndex;
					Multimedia.GM20E_Direction = cmbDirection.SelectedIndex;
					Multimedia.GM51W_Direction = cmbDirection.SelectedIndex;
					Multimedia.GK50LP_Direction = cmbDirection.SelectedIndex;
					Multimedia.GK50E_Direction = cmbDirection.SelectedIndex;
					Multimedia.GK50LP_TKL_Direction = cmbDirection.SelectedIndex;
					Multimedia.GK71_Direction = cmbDirection.SelectedIndex;
					Multimedia.GK41_Direction = cmbDirection.SelectedIndex;
					// Errors here, such as a CurrentPartIndex outside List_PartItem, are
					// swallowed, so the stored direction stands and the animation check below
					// still runs.
					try
					{
						switch (MainData.List_PartItem[CurrentPartIndex].Chipest[0])
						{
						case EnumChipest.ITE9:
						{
							// ITE9 parts also keep the index in CurrentDirection.
							CurrentDirection = cmbDirection.SelectedIndex;
							break;
						}
						}
						switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
						{
						case "VID_0DB0&PID_0D51":
							// Only a user-driven change, made while the box is open or focused, is
							// pushed to the 0D51 or 0D5B device. The UI is locked, Direction is
							// set, and the current style is re-applied through SetIntoStyle.
							// Selections set by the style case while the box is idle do not reach
							// the device.
							if (cmbDirection.IsDropDownOpen == true || cmbDirection.IsFocused == true)
							{
								PerKey_UI_Lock();
								Multimedia.Device_GM51.Direction = (byte)cmbDirection.SelectedIndex;
								Multimedia.Device_GM51.SetIntoStyle(Multimedia.Device_GM51.SwitchItemToStyle((byte)MainData.main_window.CurrentStyleIndex));
							}
							break;
						case "VID_0DB0&PID_0D5B":
							if (cmbDirection.IsDropDownOpen == true || cmbDirection.IsFocused == true)
							{
								PerKey_UI_Lock();
								Multimedia.Device_GM51W.Direction = (byte)cmbDirection.SelectedIndex;
								Multimedia.Device_GM51W.SetIntoStyle(Multimedia.Device_GM51W.SwitchItemToStyle((byte)MainData.main_window.CurrentStyleIndex));
							}
							break;
						}
					}
					catch
					{
					}
					// While the style case is running, it calls SetAnimation itself when it ends,
					// so the nested call skips it here.
					if (ComboBox_Style_WorkingFlag == false)
					{
						SetAnimation();
					}
					break;
				}
				}
			}
		}
    }
}
