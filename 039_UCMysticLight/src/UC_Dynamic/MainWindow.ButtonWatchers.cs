/*
 * Two WMI event handlers turn hardware button presses into lighting changes, using a request left
 * in external registry keys. Each one acts only when that key's Apply value is 1. It then does one
 * of two things: it moves one part's group into a chosen all-sync slot of list_All, or it sets a
 * style on a single part. Sync threads are stopped while the shared lists change and restarted
 * afterwards, and UI controls are changed only through Application.Current.Dispatcher. After
 * handling a request, each handler writes Apply = 2.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace UC_Dynamic
{
	/// <summary>
	/// MainWindow.xaml 的互動邏輯
	/// </summary>
	public partial class MainWindow : UserControl
	{
		#region=================  WMI Watcher  ==================
		/// <summary>
		/// Handles the knob's button event. Sync 0 applies StyleIndex to the knob's own part entry.
		/// Sync 1 selects an all-sync group instead. Any other Sync value changes nothing, but
		/// Apply is still set to 2.
		/// </summary>
		internal void MEG38_OLEDBTNEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
		{
			try
			{
				// Apply equal to 1 marks a pending request. Any other value, including a missing
				// key, leaves all state untouched.
				int apply = MainData.GetExternKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG381CQR_Knob\MysticLightSync\", "Apply");

				if (apply == 1)
				{
					int syncType = MainData.GetExternKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG381CQR_Knob\MysticLightSync\", "Sync");

					//0：Sync None
					if (syncType == 0)
					{
						int led_style_index = MainData.GetExternKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG381CQR_Knob\MysticLightSync\", "StyleIndex");
						// FindIndex returns -1 when no part has this MainDevice string, and the
						// range check below then rejects it.
						int arrayIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1038&PID_1136");

						// Both indexes must be in range. For example, with 5 styles only
						// StyleIndex values 0 to 4 pass; out-of-range values skip straight to
						// writing Apply = 2.
						if (arrayIndex > -1 && arrayIndex < MainData.List_PartItem.Count && led_style_index > -1 && led_style_index < MainData.List_PartItem[arrayIndex].Style.Count)
						{
							// Threads stay stopped from here until StartAllSyncThread at the end
							// of this branch, covering every change to the part's data.
							StopAllSyncThread();

							//等待動態燈效結束
							if (MainData.List_PartItem[arrayIndex].LEDEffect == false)
							{
								// bWait is cleared at the end of the dispatcher callback. The
								// polling loop below, which checks every 5 ms, makes the profile
								// save and LEDEffect = true happen only after that UI-thread work
								// has run.
								bool bWait = true;
								Application.Current.Dispatcher.BeginInvoke(new Action(() =>
								{
									try
									{
										SetAnimation();
									}
									catch { }

									List<int> syncList = new List<int>();
									// The button Tag is split on '|' and its third field is
									// compared with the part index. Only the first matching button
									// is unchecked.
									for (int i = 0; i < this.StackButtonArray.Length; i++)
									{
										if (this.StackButtonArray[i] != null &&
											this.StackButtonArray[i].stack_button.Tag.ToString().Split('|')[2] == arrayIndex.ToString())
										{
											this.StackButtonArray[i].SyncCheck.IsChecked = false;
											break;
										}
									}

									StopAllSyncThread();
									syncList.Add(arrayIndex);
									this.ChangeAllLists(syncList, -1);

									bWait = false;
								}));

								while (bWait)
								{
									Thread.Sleep(5);
								}

								SaveProfile("ML3.cfg", false);
								MainData.List_PartItem[arrayIndex].LEDEffect = true;
							}

							Application.Current.Dispatcher.BeginInvoke(new Action(() =>
							{
								// The combobox and colour boxes are refreshed only when the part
								// currently shown contains the device string. The stored
								// StyleSelectIndex below is set either way.
								if (CurrentPartTag.IndexOf("VID_1038&PID_1136") > -1)
								{
									ComboBox_Style.SelectedIndex = led_style_index;

									if (ColorPalette.Image_ColorPalette.IsEnabled)
									{
										// IsTextChangeEvent is held true only while RGBValue[0..2]
										// are written into the R, G and B boxes, and is reset
										// right after.
										IsTextChangeEvent = true;
										ColorPalette.Text_ColorR.Text = MainData.List_PartItem[arrayIndex].RGBValue[0].ToString();
										ColorPalette.Text_ColorG.Text = MainData.List_PartItem[arrayIndex].RGBValue[1].ToString();
										ColorPalette.Text_ColorB.Text = MainData.List_PartItem[arrayIndex].RGBValue[2].ToString();
										IsTextChangeEvent = false;
									}
								}
							}));

							// This is set on the event thread right after the UI work is queued,
							// so it may run before the combobox actually changes.
							MainData.List_PartItem[arrayIndex].StyleSelectIndex = led_style_index;

							//設定Registry
							MainData.SetRegKey("LED", "ML_UI_Apply", "True", RegistryValueKind.String);
							MainData.SetSubSyncStatus(MainData.List_PartItem[arrayIndex].MainDevice, 3, MainData.List_PartItem[arrayIndex].Index);

							StartAllSyncThread();
						}
					}
					else
					{
						if (syncType == 1)//All Sync同步
						{
							int led_style_index = MainData.GetExternKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG381CQR_Knob\MysticLightSync\", "StyleIndex");
							// StyleIndex here selects a slot in list_All, not a style of the part.
							if (led_style_index > -1 && led_style_index < this.list_All.Count)
							{
								StopAllSyncThread();

								//先將目前同步的組別刪掉
								bool bDelete = false;
								int arrayIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1038&PID_1136");
								if (arrayIndex > -1 && arrayIndex < MainData.List_PartItem.Count)
								{
									// Finds the first group that holds the part, copies its
									// members into the target slot and empties the source group.
									// Example: with list_All = [[2,5],[],[0]], part 5 and
									// StyleIndex 2, the result is [[],[],[2,5]]. If no group holds
									// the part, the target slot keeps its contents.
									foreach (List<int> each in this.list_All)
									{
										for (int j = 0; j < each.Count; j++)
										{
											if (each[j] == arrayIndex)
											{
												// When the found group is the target slot itself,
												// it is left as it is.
												if (!ReferenceEquals(each, this.list_All[led_style_index]))
												{
													this.list_All[led_style_index].Clear();
													foreach (int item in each)
													{
														this.list_All[led_style_index].Add(item);
													}

													each.Clear();
												}
												bDelete = true;

												break;
											}
										}

										// Stops the outer loop after the first group containing
										// the part, so later groups are never examined.
										if (bDelete)
										{
											break;
										}
									}
								}

								// The profile is saved before the new slot is recorded in the
								// field and registry.
								SaveProfile("ML3.cfg", false);
								CurrentAllSyncStyleIndex = led_style_index;

								//寫入註冊檔
								MainData.SetRegKey("LED", "CurrentAllSyncStyleIndex", this.CurrentAllSyncStyleIndex.ToString(), RegistryValueKind.String);

								Application.Current.Dispatcher.BeginInvoke(new Action(() =>
								{
									//是MEG381的OLED按鍵所觸發,所以要更新combobox
									ComboBox_Style.SelectedIndex = led_style_index;
								}));

								StartAllSyncThread();
							}
						}
					}

					//設定外部routine已執行過的註冊檔
					MainData.SetExternalKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG381CQR_Knob\MysticLightSync\", "Apply", 2, RegistryValueKind.DWord);
				}
			}
			catch (Exception exp)
			{ }
		}

		/// <summary>
		/// Same flow for the controller key, but with part index 0 fixed instead of a device
		/// lookup. IsAllSync 1 moves part 0's group, 2 applies a style to part 0, and any other
		/// value only sets Apply to 2.
		/// </summary>
		internal void SIO5567D_BTNEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
		{
			try
			{
				int apply = MainData.GetExternKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\G Key Controller\MysticLightSync\", "Apply");

				if (apply == 1)
				{
					int led_style_index;

					switch (MainData.GetExternKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\G Key Controller\MysticLightSync\", "IsAllSync"))
					{
						case 1://All Sync同步
							led_style_index = MainData.GetExternKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\G Key Controller\MysticLightSync\", "LedStyle_AllSync");
							if (led_style_index > -1 && led_style_index < this.list_All.Count)
							{
								StopAllSyncThread();

								//先將目前同步的組別刪掉
								bool bDelete = false;
								foreach (List<int> each in this.list_All)
								{
									for (int j = 0; j < each.Count; j++)
									{
										// Part 0's group is the one moved here, where the knob
										// handler uses the looked-up index instead.
										if (each[j] == 0)
										{
											if (!ReferenceEquals(each, this.list_All[led_style_index]))
											{
												this.list_All[led_style_index].Clear();
												foreach (int item in each)
												{
													this.list_All[led_style_index].Add(item);
												}

												each.Clear();
											}
											bDelete = true;

											break;
										}
									}

									if (bDelete)
									{
										break;
									}
								}

								SaveProfile("ML3.cfg", false);
								CurrentAllSyncStyleIndex = led_style_index;

								//寫入註冊檔
								MainData.SetRegKey("LED", "CurrentAllSyncStyleIndex", this.CurrentAllSyncStyleIndex.ToString(), RegistryValueKind.String);

								Application.Current.Dispatcher.BeginInvoke(new Action(() =>
								{
									//是GAM02按鍵所觸發,所以要更新combobox
									ComboBox_Style.SelectedIndex = led_style_index;
								}));

								StartAllSyncThread();
							}
							break;
						case 2://Trident S Sync 同步
							led_style_index = MainData.GetExternKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\G Key Controller\MysticLightSync\", "LedStyle_Trident_S");

							// LedStyle_Trident_S is checked against part 0's style count, and
							// LedStyle_AllSync is checked against the number of slots in list_All.
							if (led_style_index > -1 && led_style_index < MainData.List_PartItem[0].Style.Count)
							{
								StopAllSyncThread();

								//等待動態燈效結束
								if (MainData.List_PartItem[0].LEDEffect == false)
								{
									bool bWait = true;
									Application.Current.Dispatcher.BeginInvoke(new Action(() =>
									{
										try
										{
											SetAnimation();
										}
										catch { }

										List<int> syncList = new List<int>();
										// Button 0 is assumed to belong to part 0, with no Tag
										// comparison.
										StackButtonArray[0].SyncCheck.IsChecked = false;
										StopAllSyncThread();
										syncList.Add(0);
										this.ChangeAllLists(syncList, -1);

										bWait = false;
									}));

									while (bWait)
									{
										Thread.Sleep(5);
									}

									SaveProfile("ML3.cfg", false);
									MainData.List_PartItem[0].LEDEffect = true;
								}

								Application.Current.Dispatcher.BeginInvoke(new Action(() =>
								{
									if (CurrentPartTag.IndexOf("Trident S") > -1)
									{
										ComboBox_Style.SelectedIndex = led_style_index;
									}

									// Unlike the knob handler, the colour boxes are refilled
									// whenever the palette image is enabled, even if the tag check
									// above fails.
									if (ColorPalette.Image_ColorPalette.IsEnabled)
									{
										IsTextChangeEvent = true;
										ColorPalette.Text_ColorR.Text = MainData.List_PartItem[0].RGBValue[0].ToString();
										ColorPalette.Text_ColorG.Text = MainData.List_PartItem[0].RGBValue[1].ToString();
										ColorPalette.Text_ColorB.Text = MainData.List_PartItem[0].RGBValue[2].ToString();
										IsTextChangeEvent = false;
									}
								}));

								MainData.List_PartItem[0].StyleSelectIndex = led_style_index;

								//設定註冊檔
								MainData.SetRegKey("LED", "ML_UI_Apply", "True", RegistryValueKind.String);
								MainData.SetSubSyncStatus(MainData.List_PartItem[0].MainDevice, 3, MainData.List_PartItem[0].Index);

								StartAllSyncThread();
							}
							break;
					}

					//設定外部routine已執行過的註冊檔
					MainData.SetExternalKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\G Key Controller\MysticLightSync\", "Apply", 2, RegistryValueKind.DWord);
				}
			}
			catch (Exception exp)
			{ }
		}
		#endregion

	}
}
