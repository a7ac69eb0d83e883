/*
 * Turns the current lighting selection into stored settings when an apply is made, writing LED
 * keys through MainData.SetRegKey and saving profiles. It must run off the UI thread: to touch
 * controls it queues actions with Dispatcher.BeginInvoke and mostly spins on a flag until they
 * have run. With all-sync on, it collects the ticked device buttons and starts the sync style on
 * them. Otherwise it sends Apply_ messages, stores per-chip colour tables, encodes JARGB_V2 port
 * data, updates the selected parts and calls ApplyData_info. A final queued action records the
 * ticked buttons and clears bSyncApplyDataRun.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UC_Mystic_Light.Animation_3rd;

namespace UC_Mystic_Light
{
	public partial class MainWindow : UserControl
	{
		#region SynchronizeApplyData
		/// <summary>
		/// SynchronizeApplyData
		/// </summary>
		private void SynchronizeApplyData()
		{
			// Marks an apply as in progress. The flag is cleared only inside the last action
			// queued to the dispatcher at the end of the method, so it stays true until that UI
			// work has actually run, not just until this method returns.
			bSyncApplyDataRun = true;

			// Reserved
			bGK50_CustApply = true;
			// These flags, together with the one set just above, stay true for the whole apply.
			// They are set back to false together once both main branches have finished, before
			// the closing UI action is queued.
			bGK30_CustApply = true;
			bGK71_CustApply = true;
			bStrike600_CustApply = true;

			// Handshake flag for the dispatcher hops: it is set to true before an action is
			// queued, cleared by that action, and polled by this thread. It is reused for several
			// hops below, so each hop sets it again before queuing.
			bool bWait = false;

			var str1 = "";
			// Serializes the first eight colour blocks as one flat R,G,B list with a trailing
			// comma. For example, blocks (255,0,0) and (0,128,255) start the value as
			// 255,0,0,0,128,255, and so on for all eight.
			for (int i = 0; i < 8; i++)
				str1 = str1 + Array_ColorBlock[i][0] + "," + Array_ColorBlock[i][1] + "," + Array_ColorBlock[i][2] + ",";
			MainData.SetRegKey("LED", "Save_ColorBlock", str1);

			var str3 = "";
			for (int i = 0; i < Array_CPUTempMultiColorValue.Length; i++)
			{
				str3 = str3 + Array_CPUTempMultiColorValue[i][0] + ",";
				str3 = str3 + Array_CPUTempMultiColorValue[i][1] + ",";
				str3 = str3 + Array_CPUTempMultiColorValue[i][2] + ",";
			}

			// All-sync path: the selected sync style goes to every device button whose sync box is
			// ticked, and the page is recorded as ALL. The else branch handles an apply made on a
			// single device page.
			if (bAllSyncSwitchChecked)
			{
				string sncLog = "AllSyncApply";

				try
				{
					// Appends the selected all-sync style name. If CurrentStyleIndex lies outside
					// listAllSyncStyles, the exception is swallowed and the plain AllSyncApply tag
					// is sent instead.
					sncLog = sncLog + "_" + listAllSyncStyles[CurrentStyleIndex];
				}
				catch { }

				MainData.Send_CollectInfo(sncLog);

				// for saving UI SyncCheck
				List_SwitchIndex = "";
				// strTemp gets one entry per checked button, its iStartIndex. List_SwitchIndex
				// instead receives every part index that each checked button covers.
				string strTemp = "";

				// The buttons and their check boxes are UI elements, so they are read on the
				// dispatcher while this thread spins on bWait. For this reason the method must not
				// run on the dispatcher thread itself: the queued action could then never run, and
				// the loop would not end.
				bWait = true;
				System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
				{
					for (int i = 0; i < StackButtonArray.Length; i++)
					{//button_items
						if (StackButtonArray[i] != null)
						{
							if (StackButtonArray[i].SyncCheck.IsChecked.Value)
							{
								// A button covers iCount consecutive part items, starting at
								// iStartIndex. Example: start 3 with count 2 appends 3,4, to
								// List_SwitchIndex and turns LEDEffect off on items 3 and 4.
								int iIndex = StackButtonArray[i].iStartIndex;
								for (int j = 0; j < StackButtonArray[i].iCount; j++)
								{
									List_SwitchIndex = List_SwitchIndex + iIndex + ",";
									MainData.List_PartItem[iIndex].LEDEffect = false;
									iIndex++;
								}

								// For the gamepad button bound to this one device identifier, its
								// LEDs are also switched off directly through the multimedia
								// helper.
								if (StackButtonArray[i].ButtonStyle == "Style_Button_Gamepad" && StackButtonArray[i].sMainDevice == "VID_0DB0&PID_DDD1")
								{
									Multimedia.Device_Gamepad.SetLedOff();
								}

								strTemp = strTemp + StackButtonArray[i].iStartIndex + ",";
							}
						}
					}

					// The ABL button is not part of StackButtonArray. When it is shown and ticked,
					// it is represented by List_PartItem.Count, an index just past the last part
					// item, so RunStyles receives it as one extra entry.
					if (Style_Button_ABLdevice.Visibility == Visibility.Visible && Style_Button_ABLdevice.SyncCheck.IsChecked == true)
					{
						strTemp = strTemp + MainData.List_PartItem.Count + ",";
					}
					bWait = false;
				}));

				// Waits in 5 ms steps until the queued action above has finished filling
				// List_SwitchIndex and strTemp.
				while (bWait)
					Thread.Sleep(5);

				// Any non-empty list holds at least a digit and a comma, so this test is true
				// whenever a part was collected. The trailing comma is cut before the value is
				// stored; for example, 3,4,7, becomes 3,4,7.
				if (List_SwitchIndex.Length > 1)
				{
					List_SwitchIndex = List_SwitchIndex.Substring(0, List_SwitchIndex.Length - 1);
					MainData.SetRegKey("LED", "ML_UI_Switch", List_SwitchIndex); //Sync ITE8 SV
					MainData.SaveData(true);
				}

				if (strTemp.Length > 1)
				{
					// This hop is queued without waiting. The key writes after this block run on
					// this thread and may finish first. When the action does run, it writes the
					// same keys again with the sync panel's current colour.
					System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
							{
								CurrentAllSyncR = Panel_Sync.CurrentColorR;
								CurrentAllSyncG = Panel_Sync.CurrentColorG;
								CurrentAllSyncB = Panel_Sync.CurrentColorB;

								// The trailing comma is trimmed inside the action, so for two
								// checked buttons RunStyles gets a value such as 3,7. ML_UI_Switch
								// is then blanked again after the style has been started.
								strTemp = strTemp.Substring(0, strTemp.Length - 1);
								RunStyles(strTemp, Panel_Sync.CurrentStyleIndex, CurrentAllSyncR, CurrentAllSyncG, CurrentAllSyncB);
								MainData.SetRegKey("LED", "ML_UI_Switch", "");

								MainData.SetRegKey("LED", "CurrentAllSyncStyleIndex", CurrentAllSyncStyleIndex.ToString());
								MainData.SetRegKey("LED", "CurrentAllSyncR", CurrentAllSyncR.ToString());
								MainData.SetRegKey("LED", "CurrentAllSyncG", CurrentAllSyncG.ToString());
								MainData.SetRegKey("LED", "CurrentAllSyncB", CurrentAllSyncB.ToString());
								MainData.SetRegKey("LED", "CurrentPartPage", "ALL");
							}));
				}

				// Records the chosen style and colour for the all-sync page and clears
				// ML_UI_Switch. CurrentAllSyncR, G and B are read here before the queued action
				// above has necessarily updated them; that action later writes these keys again
				// from the panel.
				CurrentAllSyncStyleIndex = MainData.main_window.Panel_Sync.CurrentStyleIndex;
				MainData.SetRegKey("LED", "ML_UI_Switch", "");
				MainData.SetRegKey("LED", "CurrentAllSyncStyleIndex", MainData.main_window.Panel_Sync.CurrentStyleIndex.ToString());
				MainData.SetRegKey("LED", "CurrentAllSyncR", CurrentAllSyncR.ToString());
				MainData.SetRegKey("LED", "CurrentAllSyncG", CurrentAllSyncG.ToString());
				MainData.SetRegKey("LED", "CurrentAllSyncB", CurrentAllSyncB.ToString());
				MainData.SetRegKey("LED", "CurrentPartPage", "ALL");

				// The page is also stored per profile, under CurrentPartPageP followed by the
				// profile number; for example, profile 2 uses CurrentPartPageP2.
				String CurrentPartTagStr = "CurrentPartPageP" + CurrentProfileIndex.ToString();

				MainData.SetRegKey("LED", CurrentPartTagStr, "ALL");

				// Device settings are saved first, then the profile at the current index. The
				// single-page path normally ends with the same pair of calls.
				SaveProfile_Device();
				profileFunction.SaveProfile(CurrentProfileIndex, false);
			}
			else
			{
				#region Catch Celloct data
				// Base of the collect-info tag. It keeps the value Unknow only when CurrentPartTag
				// is empty, and in that case the whole block is skipped and no Apply_ message is
				// sent.
				string celloctdata = "Unknow";

				// device items
				if (!String.IsNullOrEmpty(CurrentPartTag))
				{
					string[] splitStrings = CurrentPartTag.Split('|');
					// The first '|' segment of the tag is cut after its first 13 characters, which
					// is the length of the prefix Style_Button_. Example: Style_Button_MB|x gives
					// MB.
					celloctdata = splitStrings[0].Substring(13);

					#region Apply Celloct
					try
					{
						// One try wraps the whole device switch. A lookup failure anywhere in it
						// only skips the rest of that case, and the apply continues with the steps
						// after the switch.
						string sPartName = MainData.List_PartItem[CurrentPartIndex].ShowName;

						switch (MainData.List_PartItem[CurrentPartIndex].MainDevice)
						{
							case "VID_1462&PID_1565":
								{
									// Finds the first part item with the same MainDevice; that
									// position is then used as the DeviceData index in the per-key
									// profile store. CurrentProfileIndex minus one selects the
									// profile entry, and StyleSelectIndex picks the StyleData
									// entry.
									int iDeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
									int iStyleSelectIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iDeviceIndex].StyleSelectIndex;
									EnumStyle style = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iDeviceIndex].StyleData[iStyleSelectIndex].Style;

									celloctdata = celloctdata + "_" + sPartName + "_" + style.ToString();
									MainData.Send_CollectInfo("Apply_" + celloctdata);

									// For a customized layout, one extra message is sent for each
									// LED style that appears on at least one key, however many
									// keys use it. Messages follow the fixed order of the checks
									// below, so keys set to Wave, Steady and Steady send Steady
									// and then Wave.
									if (style == EnumStyle.Customize)
									{
										bool offStyle = false;
										bool steadyStyle = false;
										bool breathStyle = false;
										bool colorCycleStyle = false;
										bool waveStyle = false;
										bool discoStyle = false;
										bool reactiveStyle = false;


										List<Class_PerKey.PerKey_KeySetting> keyLeds = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iDeviceIndex].StyleData[iStyleSelectIndex].PerKey_Cust_Item.List_PerKey_KeySetting;


										for (int i = 0; i < keyLeds.Count; i++)
										{
											switch (keyLeds[i].LEDStyle)
											{
												case Class_PerKey.Enum_ComboBox_LED_Style_V6.Off: offStyle = true; break;
												case Class_PerKey.Enum_ComboBox_LED_Style_V6.Steady: steadyStyle = true; break;
												case Class_PerKey.Enum_ComboBox_LED_Style_V6.Breath: breathStyle = true; break;
												case Class_PerKey.Enum_ComboBox_LED_Style_V6.ColorCycle: colorCycleStyle = true; break;
												case Class_PerKey.Enum_ComboBox_LED_Style_V6.Wave: waveStyle = true; break;
												case Class_PerKey.Enum_ComboBox_LED_Style_V6.Disco: discoStyle = true; break;
												case Class_PerKey.Enum_ComboBox_LED_Style_V6.Reactive: reactiveStyle = true; break;
											}
										}

										if (offStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + Class_PerKey.Enum_ComboBox_LED_Style_V6.Off.ToString());

										if (steadyStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + Class_PerKey.Enum_ComboBox_LED_Style_V6.Steady.ToString());

										if (breathStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + Class_PerKey.Enum_ComboBox_LED_Style_V6.Breath.ToString());

										if (colorCycleStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + Class_PerKey.Enum_ComboBox_LED_Style_V6.ColorCycle.ToString());

										if (waveStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + Class_PerKey.Enum_ComboBox_LED_Style_V6.Wave.ToString());

										if (discoStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + Class_PerKey.Enum_ComboBox_LED_Style_V6.Disco.ToString());

										if (reactiveStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + Class_PerKey.Enum_ComboBox_LED_Style_V6.Reactive.ToString());
									}
								} break;
							case "VID_1462&PID_1601":
							case "VID_0DB0&PID_1602":
								{
									// Finds the enum member whose byte value equals the panel's
									// selected radio index and appends its name. If no member
									// matches, no Apply_ message is sent for this device.
									foreach (Animation_3rd.UC_Panel_4Zone.Enum_RadioButton_LED_Style style in Enum.GetValues(typeof(Animation_3rd.UC_Panel_4Zone.Enum_RadioButton_LED_Style)))
									{
										if ((byte)style == Panel_4Zone.PerKey_RadioButton_LED_Style_SelectedIndex)
										{
											celloctdata = celloctdata + "_" + sPartName + "_" + style.ToString();
											MainData.Send_CollectInfo("Apply_" + celloctdata);
											break;
										}
									}

									// A selected index of 4 starts the zone scan. Each zone's
									// StyleSelectedIndex from 0 to 3 sets one flag, and any other
									// value is ignored.
									if (Panel_4Zone.PerKey_RadioButton_LED_Style_SelectedIndex == 4)
									{
										bool offStyle = false;
										bool steadyStyle = false;
										bool breathStyle = false;
										bool colorCycleStyle = false;

										// As in the per-key case, CurrentProfileIndex minus one
										// selects the list of zones for the current profile.
										for (int i = 0; i < Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1].Count; i++)
										{
											switch (Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i].StyleSelectedIndex)
											{
												case 0: offStyle = true; break;
												case 1: steadyStyle = true; break;
												case 2: breathStyle = true; break;
												case 3: colorCycleStyle = true; break;
											}
										}

										if (offStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + Class_4Zone.Enum_ComboBox_LED_Style.Off.ToString());

										if (steadyStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + Class_4Zone.Enum_ComboBox_LED_Style.Steady.ToString());

										if (breathStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + Class_4Zone.Enum_ComboBox_LED_Style.Breath.ToString());

										if (colorCycleStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + Class_4Zone.Enum_ComboBox_LED_Style.ColorCycle.ToString());
									}
								} break;
							case "VID_0DB0&PID_1604":
							case "VID_0DB0&PID_1606":
							case "VID_0DB0&PID_1608":
							case "VID_0DB0&PID_2633":
								{
									try
									{
										// These devices take their style from
										// DataCenter.CurrentStyle. The inner try stops an error in
										// this case from reaching the outer handler.
										celloctdata = celloctdata + "_" + sPartName + "_" + DataCenter.CurrentStyle.ToString();
										MainData.Send_CollectInfo("Apply_" + celloctdata);

										if (DataCenter.CurrentStyle == EnumStyle.Customize)
										{
											bool offStyle = false;
											bool steadyStyle = false;
											bool breathStyle = false;
											bool colorCycleStyle = false;

											for (int i = 0; i < DataCenter.CurrentList_Cust_Style_ComboBox.Count; i++)
											{
												// Each combo box entry contributes the style picked
												// in its own List_StyleItem through
												// Cust_StyleSelectedIndex. Only Off, Steady, Breath
												// and ColorCycle are counted, and any other style
												// adds no message.
												EnumStyle enumStyle = DataCenter.CurrentList_Cust_Style_ComboBox[i].List_StyleItem[DataCenter.CurrentList_Cust_Style_ComboBox[i].Cust_StyleSelectedIndex].Style;

												if (enumStyle == EnumStyle.Off)
													offStyle = true;
												else if (enumStyle == EnumStyle.Steady)
													steadyStyle = true;
												else if (enumStyle == EnumStyle.Breath)
													breathStyle = true;
												else if (enumStyle == EnumStyle.ColorCycle)
													colorCycleStyle = true;
											}

											if (offStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Off.ToString());

											if (steadyStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Steady.ToString());

											if (breathStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Breath.ToString());

											if (colorCycleStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.ColorCycle.ToString());
										}
									}
									catch { }

								}
								break;
							case "VID_1462&PID_1603":
							case "VID_0DB0&PID_1607":
								{
									// Same lookup as in the per-key case, but against the 24-zone
									// profile store. The first part item with this MainDevice
									// gives the DeviceData index, and StyleSelectIndex picks the
									// StyleData entry.
									int iDeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
									int iStyleSelectIndex = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[iDeviceIndex].StyleSelectIndex;
									EnumStyle style = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[iDeviceIndex].StyleData[iStyleSelectIndex].Style;

									celloctdata = celloctdata + "_" + sPartName + "_" + style.ToString();
									MainData.Send_CollectInfo("Apply_" + celloctdata);

									if (style == EnumStyle.Customize)
									{
										bool offStyle = false;
										bool steadyStyle = false;
										bool breathStyle = false;
										bool colorCycleStyle = false;
										bool waveStyle = false;
										bool danceStyle = false;


										// Key settings of the selected customized style. Six
										// styles are tracked here; any other LEDStyle value adds
										// no message.
										List<Class_KeySetting> keyLeds = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[iDeviceIndex].StyleData[iStyleSelectIndex].Device_Customized_Setting.List_KeySetting;

										for (int i = 0; i < keyLeds.Count; i++)
										{
											switch (keyLeds[i].LEDStyle)
											{
												case EnumStyle.Off: offStyle = true; break;
												case EnumStyle.Steady: steadyStyle = true; break;
												case EnumStyle.Breath: breathStyle = true; break;
												case EnumStyle.ColorCycle: colorCycleStyle = true; break;
												case EnumStyle.Wave: waveStyle = true; break;
												case EnumStyle.Dance: danceStyle = true; break;
											}
										}

										if (offStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Off.ToString());

										if (steadyStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Steady.ToString());

										if (breathStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Breath.ToString());

										if (colorCycleStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.ColorCycle.ToString());

										if (waveStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Wave.ToString());

										if (danceStyle)
											MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Dance.ToString());
									}
								} break;
							case "VID_0DB0&PID_1801":
							case "VID_0DB0&PID_2654":
								{
									try
									{
										celloctdata = celloctdata + "_" + sPartName + "_" + DataCenter.CurrentStyle.ToString();

										MainData.Send_CollectInfo("Apply_" + celloctdata);

										if (DataCenter.CurrentStyle == EnumStyle.Customize)
										{
											bool offStyle = false;
											bool steadyStyle = false;
											bool breathStyle = false;
											bool colorCycleStyle = false;
											bool waveStyle = false;
											bool danceStyle = false;

											// The key list is read from
											// DataCenter.CurrentList_Cust_KeySetting, so it holds
											// whatever the data centre currently has for the open
											// device. Each key sets at most one flag through the
											// else-if chain.
											for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
											{
												if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Off)
													offStyle = true;
												else if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Steady)
													steadyStyle = true;
												else if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Breath)
													breathStyle = true;
												else if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.ColorCycle)
													colorCycleStyle = true;
												else if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Wave)
													waveStyle = true;
												else if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Dance)
													danceStyle = true;
											}

											if (offStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Off.ToString());

											if (steadyStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Steady.ToString());

											if (breathStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Breath.ToString());

											if (colorCycleStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.ColorCycle.ToString());

											if (waveStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Wave.ToString());

											if (danceStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Dance.ToString());
										}
									}
									catch (Exception) { }

								}
								break;
							case "VID_0DB0&PID_1605":
								{
									try
									{
										// Handled the same way as the case above: it reads
										// DataCenter.CurrentStyle and the current key settings,
										// and any error is swallowed locally.
										celloctdata = celloctdata + "_" + sPartName + "_" + DataCenter.CurrentStyle.ToString();
										MainData.Send_CollectInfo("Apply_" + celloctdata);

										if (DataCenter.CurrentStyle == EnumStyle.Customize)
										{
											bool offStyle = false;
											bool steadyStyle = false;
											bool breathStyle = false;
											bool colorCycleStyle = false;
											bool waveStyle = false;
											bool danceStyle = false;

											for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
											{
												if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Off)
													offStyle = true;
												else if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Steady)
													steadyStyle = true;
												else if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Breath)
													breathStyle = true;
												else if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.ColorCycle)
													colorCycleStyle = true;
												else if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Wave)
													waveStyle = true;
												else if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Dance)
													danceStyle = true;
											}

											if (offStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Off.ToString());

											if (steadyStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Steady.ToString());

											if (breathStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Breath.ToString());

											if (colorCycleStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.ColorCycle.ToString());

											if (waveStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Wave.ToString());

											if (danceStyle)
												MainData.Send_CollectInfo("Apply_" + celloctdata + "_" + EnumStyle.Dance.ToString());
										}
									}
									catch (Exception) { }
								} break;
							case "VID_0DB0&PID_32C0":
							case "VID_0DB0&PID_8E9A":
								{
									// No Apply_ message is sent for these two identifiers. The
									// side profile and the device light settings are saved
									// instead.
									Class_STRIKE_700_WIRELESS_8K_HE.SaveSideProfile();
									Panel_STRIKE_700_WIRELESS_8K_HE.Save_Device_Light();
								}
								break;
							default:
								{
									// The default case is queued to the dispatcher and not
									// awaited, so its Apply_ message is sent later, on the UI
									// thread. celloctdata and sPartName are captured by the lambda
									// and read only when it runs.
									System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
											{
												// NUC126_MB800 parts report DataCenter.CurrentStyle.
												// If that throws, the catch falls back to the item's
												// StyleText entry at its StyleSelectIndex.
												if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
												{
													try
													{
														celloctdata = celloctdata + "_" + sPartName + "_" + DataCenter.CurrentStyle.ToString();
														MainData.Send_CollectInfo("Apply_" + celloctdata);
													}
													catch
													{
														int iStyleIndex = MainData.List_PartItem[CurrentPartIndex].StyleSelectIndex;
														string sStyle = MainData.List_PartItem[CurrentPartIndex].StyleText[iStyleIndex];

														celloctdata = celloctdata + "_" + sPartName + "_" + sStyle;
														MainData.Send_CollectInfo("Apply_" + celloctdata);
													}
												}
												else
												{
													int iStyleIndex = MainData.List_PartItem[CurrentPartIndex].StyleSelectIndex;
													string sStyle = string.Empty;

													try
													{
														sStyle = MainData.List_PartItem[CurrentPartIndex].StyleText[iStyleIndex];

														// For M01 and M02 items, the part name becomes
														// SelectAll when CurrentPart_DeviceIndex is past the
														// current part. When CurrentStyleIndex is beyond the
														// item's own selected index, the style is reported
														// as Mixer_ followed by the three mix combo
														// selections joined by underscores.
														if (MainData.List_PartItem[CurrentPartIndex].ItemType.Equals("M01") || MainData.List_PartItem[CurrentPartIndex].ItemType.Equals("M02"))
														{
															if (CurrentPart_DeviceIndex > CurrentPartIndex)
																sPartName = "SelectAll";

															if (CurrentStyleIndex > iStyleIndex) // Mixer
															{
																string style1 = MainData.Panel_MixEffect.GetStyleNameByIndex(MainData.Panel_MixEffect.ComboBox_Style1.SelectedIndex);
																string style2 = MainData.Panel_MixEffect.GetStyleNameByIndex(MainData.Panel_MixEffect.ComboBox_Style2.SelectedIndex);
																string style3 = MainData.Panel_MixEffect.GetStyleNameByIndex(MainData.Panel_MixEffect.ComboBox_Style3.SelectedIndex);

																sStyle = "Mixer_" + style1 + "_" + style2 + "_" + style3;
															}
														}
													}
													catch { }

													// If reading StyleText throws, sStyle stays empty
													// and the message ends in a bare underscore after
													// the part name.
													celloctdata = celloctdata + "_" + sPartName + "_" + sStyle;
													MainData.Send_CollectInfo("Apply_" + celloctdata);
												}
											}));
							}
							break;
						}
					}
					catch { }
					#endregion

					#region Check JARGB_V2 page flag
					try
					{
						// Runs only on boards with JARGB_V2 support, and only when the first tag
						// segment is exactly Style_Button_MB. MB_DeviceSelectAll is TRUE only when
						// the device combo box is shown and the select-all switch is on; any other
						// state writes FALSE.
						if (MainData.bSupportJargbV2 && splitStrings[0].Equals("Style_Button_MB"))
						{
							if (ComboBox_Device.Visibility.Equals(Visibility.Visible) && bSelectAllSwitchChecked.Equals(true))
							{
								MainData.SetRegKey("LED", "MB_DeviceSelectAll", "TRUE");

								// When the first entry of tempList is on a NUC126_MB800 chip, the
								// select-all state is also pushed into the profile for the current
								// main device name.
								if (tempList[0].Chipest[0] == EnumChipest.NUC126_MB800)
								{
									MainData.main_window.profileFunction.UpdateMBSelectAll(DataCenter.CurrentMainDeviceName);
								}
							}
							else
							{
								MainData.SetRegKey("LED", "MB_DeviceSelectAll", "FALSE");
							}
						}
					}
					catch { }
					#endregion
				}
				#endregion

				// The current page tag is stored both globally and for the current profile. This
				// matches the ALL values written by the sync path.
				MainData.SetRegKey("LED", "CurrentPartPage", CurrentPartTag);

				String CurrentPartTagStr = "CurrentPartPageP" + CurrentProfileIndex.ToString();

				MainData.SetRegKey("LED", CurrentPartTagStr, CurrentPartTag);

				// bApplyClick marks an apply made on one of these listed device identifiers. Near
				// the end of the method, a background task keeps the flag true until ML_UI_Apply
				// reads False.
				if ((MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1565") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1601") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1602") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1604") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1606") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1608") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_2633") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1603") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1607") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1801") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_2654") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1605") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D11") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D30") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D31") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D3B") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D41") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D51") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D5B") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_87CF") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_BB4B") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D20") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D50") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0D22&PID_0D60") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0D22&PID_0D70") ||
					(MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0D22&PID_0D7A") || (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0D22&PID_0D7B") || (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0D22&PID_0D7C"))
				{
					bApplyClick = true;
				}


				// Board multi-colour table: each Array_MultiColorValue entry adds R,G,B, and the
				// trailing comma is left in place. The chip of tempList[0] below decides which key
				// receives the table.
				var strCycleTimeMB = "";
				for (int i = 0; i < Array_MultiColorValue.Length; i++)
				{
					strCycleTimeMB = strCycleTimeMB + Array_MultiColorValue[i][0] + ",";
					strCycleTimeMB = strCycleTimeMB + Array_MultiColorValue[i][1] + ",";
					strCycleTimeMB = strCycleTimeMB + Array_MultiColorValue[i][2] + ",";
				}

				// Each chip family stores the table under its own key. The NUC126 cases write
				// MultiColorsM, plus a copy under MultiColorsM_ and the style name for the styles
				// listed in their case.
				switch (tempList[0].Chipest[0])
				{
					case EnumChipest.NUC126_Z490:
					case EnumChipest.NUC126_7D26:
						{
							MainData.SetRegKey("LED", "MultiColorsM", strCycleTimeMB);
							// This case checks that CurrentStyleIndex lies inside the item's Style
							// list before reading it. An index at or past the end skips the
							// style-specific copy, but MultiColorsM is still written.
							if (CurrentStyleIndex < MainData.List_PartItem[0].Style.Count)
							{
								switch (MainData.List_PartItem[0].Style[CurrentStyleIndex])
								{
									case EnumStyle.BreathingCycle:
									case EnumStyle.FanSpinUp:
										MainData.SetRegKey("LED", "MultiColorsM_" + MainData.List_PartItem[0].Style[CurrentStyleIndex], strCycleTimeMB);
										break;
								}
							}
						}
						break;
					case EnumChipest.NUC126_B931: // DMP Only
						{
							MainData.SetRegKey("LED", "MultiColorsM", strCycleTimeMB);
							switch (MainData.List_PartItem[0].Style[CurrentStyleIndex])
							{
								case EnumStyle.NoAnimation:
								case EnumStyle.Breathing:
								case EnumStyle.ColorCycle:
								case EnumStyle.Doubleflashing:
									MainData.SetRegKey("LED", "MultiColorsM_" + MainData.List_PartItem[0].Style[CurrentStyleIndex], strCycleTimeMB);
									break;
							}
						}
						break;
					case EnumChipest.NB_1562: // DMP Only
						{
							MainData.SetRegKey("LED", "MultiColorsM", strCycleTimeMB);
							if (MainData.List_PartItem[0].Style[CurrentStyleIndex] == EnumStyle.BreathingCycle)
								MainData.SetRegKey("LED", "MultiColorsM_" + MainData.List_PartItem[0].Style[CurrentStyleIndex], strCycleTimeMB);
						}
						break;
					case EnumChipest.ITE3:
					case EnumChipest.ITE4:
					case EnumChipest.ITE5:
					case EnumChipest.ITE6:
						{
							// For ITE3 to ITE6, the key suffix is the second element of
							// ExtendParameter1, cast to List<int>. For example, a value of 2 gives
							// the key MultiColors2.
							MainData.SetRegKey("LED", "MultiColors" + (int)((List<int>)tempList[0].ExtendParameter1)[1], strCycleTimeMB);
						}
						break;
					case EnumChipest.ITE7:
					case EnumChipest.ITE8:
					case EnumChipest.ITE9:
						{
							MainData.SetRegKey("LED", "MultiColors" + (int)((List<int>)tempList[0].ExtendParameter1)[1], strCycleTimeMB);

							// strMode holds three 0/1 flags in side, front, back order, so
							// selecting side and back gives 1,0,1. It is stored under the same
							// numeric prefix followed by VGA_DISABLE_COMMAND.
							string strMode = "";

							if (bMultiSelectSide)
								strMode += "1,";
							else
								strMode += "0,";

							if (bMultiSelectFront)
								strMode += "1,";
							else
								strMode += "0,";

							if (bMultiSelectBack)
								strMode += "1";
							else
								strMode += "0";

							MainData.SetRegKey("LED", (int)((List<int>)tempList[0].ExtendParameter1)[1] + "VGA_DISABLE_COMMAND", strMode);
						}
						break;
					case EnumChipest.ITE10:
						{
							// With more than one NV5000 colour, the table is rebuilt from the
							// panel and padded with 0,0,0 triplets up to 12 colours. Example: 3
							// colours give 9 values followed by 27 zeros, 36 in all. With one
							// colour or none, nothing is written for ITE10.
							if (Panel_NV5000.gColorRGB.Count > 1)
							{
								strCycleTimeMB = "";
								for (int i = 0; i < Panel_NV5000.gColorRGB.Count; i++)
								{
									strCycleTimeMB = strCycleTimeMB + Panel_NV5000.gColorRGB[i].ColorR + ",";
									strCycleTimeMB = strCycleTimeMB + Panel_NV5000.gColorRGB[i].ColorG + ",";
									strCycleTimeMB = strCycleTimeMB + Panel_NV5000.gColorRGB[i].ColorB + ",";
								}
								for (int i = Panel_NV5000.gColorRGB.Count; i < 12; i++)
								{
									strCycleTimeMB = strCycleTimeMB + "0,";
									strCycleTimeMB = strCycleTimeMB + "0,";
									strCycleTimeMB = strCycleTimeMB + "0,";
								}
								MainData.SetRegKey("LED", "MultiColors" + (int)((List<int>)tempList[0].ExtendParameter1)[1], strCycleTimeMB);
							}
							break;
						}
					case EnumChipest.SIO6687:
						break;
					case EnumChipest.SIO5567D:
						break;
					case EnumChipest.NUC126_B915:
						break;
					case EnumChipest.NUC126_B929:
						break;
				}

				// The two DRAM main-device names store the board table, possibly rebuilt by the
				// ITE10 case above, under the DRAM multi-colour key.
				switch (tempList[0].MainDevice)
				{
					case "DRAM MSI":
					case "SONIX DRAM RGB":
						{
							MainData.SetRegKey("LED", "MultiColorsMSIDRAM", strCycleTimeMB);
							break;
						}
					default:
						break;
				}

				// CPU TEMP MultiColors
				strCycleTimeMB = "";
				// CPU-temperature colour table. On NUC126_MB800 boards, each working entry is
				// first reset from Array_CPUTempMultiColorValue_Catch, so the serialized values
				// are those of the catch copy.
				for (int i = 0; i < Array_CPUTempMultiColorValue.Length; i++)
				{
					if (tempList[0].Chipest[0] == EnumChipest.NUC126_MB800)
					{
						Array_CPUTempMultiColorValue[i][0] = Array_CPUTempMultiColorValue_Catch[i][0];
						Array_CPUTempMultiColorValue[i][1] = Array_CPUTempMultiColorValue_Catch[i][1];
						Array_CPUTempMultiColorValue[i][2] = Array_CPUTempMultiColorValue_Catch[i][2];
					}

					strCycleTimeMB = strCycleTimeMB + Array_CPUTempMultiColorValue[i][0] + ",";
					strCycleTimeMB = strCycleTimeMB + Array_CPUTempMultiColorValue[i][1] + ",";
					strCycleTimeMB = strCycleTimeMB + Array_CPUTempMultiColorValue[i][2] + ",";
				}

				// When either CPU-temperature grid is visible, the three board temperature
				// thresholds are restored from their _Catch copies before they are written below.
				if ((Grid_CPUTemp != null && Grid_CPUTemp.Visibility == Visibility.Visible) || (Grid_MB800_CPUTemp != null && Grid_MB800_CPUTemp.Visibility == Visibility.Visible))
				{
					if (!bAllSyncSwitchChecked)
					{
						iMB_CPUTemp0 = iMB_CPUTemp0_Catch;
						iMB_CPUTemp1 = iMB_CPUTemp1_Catch;
						iMB_CPUTemp2 = iMB_CPUTemp2_Catch;
					}
				}

				// DRAM pages store the table and their own three thresholds under DRAM keys. Every
				// other page writes the MB keys; for example, MB_CPUTemp0 takes iMB_CPUTemp0.
				if (CurrentPartTag.IndexOf("Style_Button_DRAM") > -1)
				{
					MainData.SetRegKey("LED", "MultiColorsDRAM_CPUTemp", strCycleTimeMB);
					MainData.SetRegKey("LED", "DRAM_CPUTemp0", iDRAM_CPUTemp0.ToString());
					MainData.SetRegKey("LED", "DRAM_CPUTemp1", iDRAM_CPUTemp1.ToString());
					MainData.SetRegKey("LED", "DRAM_CPUTemp2", iDRAM_CPUTemp2.ToString());
				}
				else
				{
					MainData.SetRegKey("LED", "MultiColorsMB_CPUTemp", strCycleTimeMB);
					MainData.SetRegKey("LED", "MB_CPUTemp0", iMB_CPUTemp0.ToString());
					MainData.SetRegKey("LED", "MB_CPUTemp1", iMB_CPUTemp1.ToString());
					MainData.SetRegKey("LED", "MB_CPUTemp2", iMB_CPUTemp2.ToString());
				}

				strCycleTimeMB = "";
				// B926 keeps four zone colours. With select-all, every zone gets the palette
				// colour. Otherwise only the zone whose number plus one equals CurrentPartIndex is
				// replaced, so CurrentPartIndex 2 updates zone 1.
				if (tempList[0].Chipest[0] == EnumChipest.NUC126_B926)
				{
					if (bSelectAllSwitchChecked)
					{
						for (int i = 0; i < 4; i++)
						{
							Array_B926MultiColorValue[i][0] = ColorPalette.GetCurrentRGB[0];
							Array_B926MultiColorValue[i][1] = ColorPalette.GetCurrentRGB[1];
							Array_B926MultiColorValue[i][2] = ColorPalette.GetCurrentRGB[2];

							strCycleTimeMB = strCycleTimeMB + Array_B926MultiColorValue[i][0] + ",";
							strCycleTimeMB = strCycleTimeMB + Array_B926MultiColorValue[i][1] + ",";
							strCycleTimeMB = strCycleTimeMB + Array_B926MultiColorValue[i][2] + ",";
						}
					}
					else
					{
						for (int i = 0; i < 4; i++)
						{
							if (CurrentPartIndex == i + 1)
							{
								Array_B926MultiColorValue[i][0] = ColorPalette.GetCurrentRGB[0];
								Array_B926MultiColorValue[i][1] = ColorPalette.GetCurrentRGB[1];
								Array_B926MultiColorValue[i][2] = ColorPalette.GetCurrentRGB[2];
							}

							strCycleTimeMB = strCycleTimeMB + Array_B926MultiColorValue[i][0] + ",";
							strCycleTimeMB = strCycleTimeMB + Array_B926MultiColorValue[i][1] + ",";
							strCycleTimeMB = strCycleTimeMB + Array_B926MultiColorValue[i][2] + ",";
						}
					}
				}
				// For chips other than NUC126_B926, the string was reset just above, so
				// B926MultiColors is written empty.
				MainData.SetRegKey("LED", "B926MultiColors", strCycleTimeMB);

				#region JARGB_V2 Apply
				// The port number starts at 1 and is filled, together with the page name, on the
				// dispatcher. jargb_page doubles as the completion signal: this thread waits until
				// it is no longer empty, and the catch sets it to Basic so the wait also ends on
				// error.
				int jargb_v2_index_reg = 1;
				string jargb_page = string.Empty;
				if (MainData.bSupportJargbV2)
				{
					if (JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible) || JargbV2_SettingPage_Advanced.Visibility.Equals(Visibility.Visible))
					{
						System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
						{
							try
							{
								int deviceIndex = ComboBox_Device.SelectedIndex;

								if (tempList[deviceIndex].ShowName.Contains("JARGB_V2_"))
								{
									// Takes the single character at position 9, which follows the
									// nine-character JARGB_V2_ prefix when the name starts with
									// it; for example, JARGB_V2_3 gives port 3. An EZ Conn device
									// maps to port 4, and any other name keeps port 1.
									jargb_v2_index_reg = Convert.ToInt32((tempList[deviceIndex].ShowName).Substring(9, 1));
								}
								else if (tempList[deviceIndex].ShowName.Contains("EZ Conn"))
								{
									jargb_v2_index_reg = 4;
								}

								if (JargbV2_Advanced_RadioButton.IsChecked.Equals(true))
								{
									jargb_page = "Advanced";
								}
								else
								{
									jargb_page = "Basic";
								}
							}
							catch
							{
								jargb_v2_index_reg = 1;
								jargb_page = "Basic";
							}
						}));
						while (jargb_page.Equals(string.Empty))
							Thread.Sleep(10);

						// Zero-based port used to index the per-port LED arrays, so port 3 uses
						// row 2.
						int mb_jargb_v2_port_reg = jargb_v2_index_reg - 1;

						string mb_jargb_v2_apply_string = string.Empty;

						// The port is processed only when its per-profile support key exists and
						// does not contain FALSE. For example, MB_JARGB_V2_Support2_1 covers port
						// 2 in profile 1.
						string reg_check = MainData.GetRegKey("LED", "MB_JARGB_V2_Support" + jargb_v2_index_reg.ToString() + "_" + CurrentProfileIndex.ToString());

						if (string.IsNullOrEmpty(reg_check) || reg_check.Contains("FALSE"))
						{

						}
						else
						{
							if (jargb_page.Equals("Advanced"))
							{
								// Advanced page. The main device name is built as
								// MainDevice_ShowName from the current device part. The MB800
								// profile list is initialized when no part item or style is set
								// yet, and select-all and the device profile are saved before the
								// page keys are written.
								DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;

								if (DataCenter.CurrentPartItem == null || DataCenter.CurrentStyleIndex == -1)
								{
									MainData.main_window.Panel_MB_800.List_Profile_Init();
								}

								MainData.main_window.profileFunction.UpdateMBSelectAll(DataCenter.CurrentMainDeviceName);
								SaveProfile_Device();

								MainData.SetRegKey("LED", "MB_JARGB_V2_Page" + jargb_v2_index_reg.ToString(), "Advanced");
								MainData.SetRegKey("LED", "MB_JARGB_V2_Page" + jargb_v2_index_reg.ToString() + "_" + CurrentProfileIndex.ToString(), "Advanced");
								System.Threading.Thread.Sleep(10);


								// Four styles are grouped by colour. Each uses three parallel byte
								// lists for R, G and B, plus a list of key lists at the same
								// index. Breathing uses the dramacolor lists, Flashing the macro
								// lists, NoAnimation the style lists and Marquee the plain r/g/b
								// lists.
								List<byte> mb_jargb_v2_apply_r = new List<byte>();
								List<byte> mb_jargb_v2_apply_g = new List<byte>();
								List<byte> mb_jargb_v2_apply_b = new List<byte>();

								List<byte> mb_jargb_v2_apply_styler = new List<byte>();
								List<byte> mb_jargb_v2_apply_styleg = new List<byte>();
								List<byte> mb_jargb_v2_apply_styleb = new List<byte>();

								List<byte> mb_jargb_v2_apply_macror = new List<byte>();
								List<byte> mb_jargb_v2_apply_macrog = new List<byte>();
								List<byte> mb_jargb_v2_apply_macrob = new List<byte>();

								List<byte> mb_jargb_v2_apply_dramacolorr = new List<byte>();
								List<byte> mb_jargb_v2_apply_dramacolorg = new List<byte>();
								List<byte> mb_jargb_v2_apply_dramacolorb = new List<byte>();


								List<List<int>> mb_jargb_v2_apply_breath_keys = new List<List<int>>();
								List<List<int>> mb_jargb_v2_apply_flashing_keys = new List<List<int>>();
								List<int> mb_jargb_v2_apply_lapped_keys = new List<int>();
								List<int> mb_jargb_v2_apply_sequence_keys = new List<int>();
								List<int> mb_jargb_v2_apply_off_keys = new List<int>();
								List<List<int>> mb_jargb_v2_apply_noAnimation_keys = new List<List<int>>();
								List<int> mb_jargb_v2_apply_colorShift_keys = new List<int>();
								List<List<int>> mb_jargb_v2_apply_marquee_keys = new List<List<int>>();


								// Scans all 240 LED slots of the port and skips slots with an
								// empty tag or style. Each tag goes through Convert.ToInt32, so
								// tags must be decimal number strings.
								for (int i = 0; i < 240; i++)
								{
									if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].tag) && !string.IsNullOrEmpty(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].style))
									{
										// Breathing or Breath: the colour is looked up in the
										// group lists. On a match, the tag joins that colour's key
										// list; otherwise a new colour and a new one-tag list are
										// added at the same index. Example: tags 4 and 9 in red
										// and tag 6 in blue give colours [red, blue] with keys
										// [[4,9],[6]].
										if (MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].style.Equals("Breathing") || MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].style.Equals("Breath"))
										{
											bool breathColorIsExist = false;
											int breathColorExistIndex = 0;

											for (int j = 0; j < mb_jargb_v2_apply_dramacolorr.Count; j++)
											{
												if (mb_jargb_v2_apply_dramacolorr[j].Equals(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_r))
												{
													if (mb_jargb_v2_apply_dramacolorg[j].Equals(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_g))
													{
														if (mb_jargb_v2_apply_dramacolorb[j].Equals(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_b))
														{
															breathColorIsExist = true;
															breathColorExistIndex = j;
															break;
														}
													}
												}
											}
											if (breathColorIsExist.Equals(true))
											{
												mb_jargb_v2_apply_breath_keys[breathColorExistIndex].Add(Convert.ToInt32(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].tag));
											}
											else
											{
												mb_jargb_v2_apply_dramacolorr.Add(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_r);
												mb_jargb_v2_apply_dramacolorg.Add(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_g);
												mb_jargb_v2_apply_dramacolorb.Add(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_b);

												List<int> mb_jargb_v2_apply_breath_tag_list = new List<int>();
												mb_jargb_v2_apply_breath_tag_list.Add(Convert.ToInt32(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].tag));

												mb_jargb_v2_apply_breath_keys.Add(mb_jargb_v2_apply_breath_tag_list);
											}
										}
										else if (MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].style.Equals("Flashing"))
										{
											// Flashing uses the same grouping as Breathing, with
											// its colours kept in the macro lists.
											bool flashingColorIsExist = false;
											int flashingColorExistIndex = 0;

											for (int j = 0; j < mb_jargb_v2_apply_macror.Count; j++)
											{
												if (mb_jargb_v2_apply_macror[j].Equals(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_r))
												{
													if (mb_jargb_v2_apply_macrog[j].Equals(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_g))
													{
														if (mb_jargb_v2_apply_macrob[j].Equals(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_b))
														{
															flashingColorIsExist = true;
															flashingColorExistIndex = j;
															break;
														}
													}
												}
											}
											if (flashingColorIsExist.Equals(true))
											{
												mb_jargb_v2_apply_flashing_keys[flashingColorExistIndex].Add(Convert.ToInt32(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].tag));
											}
											else
											{
												mb_jargb_v2_apply_macror.Add(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_r);
												mb_jargb_v2_apply_macrog.Add(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_g);
												mb_jargb_v2_apply_macrob.Add(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_b);

												List<int> mb_jargb_v2_apply_flashing_tag_list = new List<int>();
												mb_jargb_v2_apply_flashing_tag_list.Add(Convert.ToInt32(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].tag));

												mb_jargb_v2_apply_flashing_keys.Add(mb_jargb_v2_apply_flashing_tag_list);
											}
										}
										else if (MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].style.Equals("Lapped"))
										{
											// Lapped, Sequence, Off and ColorShift carry no colour
											// of their own, so only their tags are collected.
											mb_jargb_v2_apply_lapped_keys.Add(Convert.ToInt32(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].tag));
										}
										else if (MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].style.Equals("Sequence"))
										{
											mb_jargb_v2_apply_sequence_keys.Add(Convert.ToInt32(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].tag));
										}
										else if (MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].style.Equals("Off"))
										{

											mb_jargb_v2_apply_off_keys.Add(Convert.ToInt32(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].tag));
										}
										else if (MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].style.Equals("NoAnimation"))
										{
											// NoAnimation is grouped by colour in the style lists,
											// using the same pattern as Breathing.
											bool noAnimationColorIsExist = false;
											int noAnimationColorExistIndex = 0;

											for (int j = 0; j < mb_jargb_v2_apply_styler.Count; j++)
											{
												if (mb_jargb_v2_apply_styler[j].Equals(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_r))
												{
													if (mb_jargb_v2_apply_styleg[j].Equals(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_g))
													{
														if (mb_jargb_v2_apply_styleb[j].Equals(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_b))
														{
															noAnimationColorIsExist = true;
															noAnimationColorExistIndex = j;
															break;
														}
													}
												}
											}
											if (noAnimationColorIsExist.Equals(true))
											{
												mb_jargb_v2_apply_noAnimation_keys[noAnimationColorExistIndex].Add(Convert.ToInt32(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].tag));
											}
											else
											{
												mb_jargb_v2_apply_styler.Add(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_r);
												mb_jargb_v2_apply_styleg.Add(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_g);
												mb_jargb_v2_apply_styleb.Add(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_b);

												List<int> mb_jargb_v2_apply_noAnimation_tag_list = new List<int>();
												mb_jargb_v2_apply_noAnimation_tag_list.Add(Convert.ToInt32(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].tag));

												mb_jargb_v2_apply_noAnimation_keys.Add(mb_jargb_v2_apply_noAnimation_tag_list);
											}
										}
										else if (MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].style.Equals("ColorShift"))
										{
											mb_jargb_v2_apply_colorShift_keys.Add(Convert.ToInt32(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].tag));
										}
										else if (MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].style.Equals("Marquee"))
										{
											// Marquee is grouped by colour in the plain r/g/b
											// lists. Styles that match none of the names above are
											// ignored.
											bool marqueeColorIsExist = false;
											int marqueeColorExistIndex = 0;

											for (int j = 0; j < mb_jargb_v2_apply_r.Count; j++)
											{
												if (mb_jargb_v2_apply_r[j].Equals(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_r))
												{
													if (mb_jargb_v2_apply_g[j].Equals(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_g))
													{
														if (mb_jargb_v2_apply_b[j].Equals(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_b))
														{
															marqueeColorIsExist = true;
															marqueeColorExistIndex = j;
															break;
														}
													}
												}
											}
											if (marqueeColorIsExist.Equals(true))
											{
												mb_jargb_v2_apply_marquee_keys[marqueeColorExistIndex].Add(Convert.ToInt32(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].tag));
											}
											else
											{
												mb_jargb_v2_apply_r.Add(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_r);
												mb_jargb_v2_apply_g.Add(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_g);
												mb_jargb_v2_apply_b.Add(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].fill_b);

												List<int> mb_jargb_v2_apply_marquee_tag_list = new List<int>();
												mb_jargb_v2_apply_marquee_tag_list.Add(Convert.ToInt32(MainData.Custom_Led_Setting[mb_jargb_v2_port_reg, i].tag));

												mb_jargb_v2_apply_marquee_keys.Add(mb_jargb_v2_apply_marquee_tag_list);
											}
										}
										else
										{

										}
									}
								}

								// Brightness for this port comes from the per-port array. Only
								// values from 1 to 5 are written as they are; anything else is
								// written as 5.
								MainData.iJargbV2_Brightness = MainData.iArrayJargbV2_Brightness[jargb_v2_index_reg - 1];

								if (MainData.iJargbV2_Brightness >= 1 && MainData.iJargbV2_Brightness <= 5)
								{
									mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.iJargbV2_Brightness.ToString() + ",";
								}
								else
								{
									mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + "5" + ",";
								}

								// Encodes each colour group as Style,R,G,B followed by its tags.
								// The loop stops at the shortest of the four parallel lists, which
								// are filled together and so have the same length.
								for (int i = 0; (i < mb_jargb_v2_apply_dramacolorr.Count()) && (i < mb_jargb_v2_apply_dramacolorg.Count()) && (i < mb_jargb_v2_apply_dramacolorb.Count()) && (i < mb_jargb_v2_apply_breath_keys.Count()); i++)
								{
									mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + "Breathing" + "," + mb_jargb_v2_apply_dramacolorr[i].ToString() + "," + mb_jargb_v2_apply_dramacolorg[i].ToString() + "," + mb_jargb_v2_apply_dramacolorb[i].ToString() + ",";
									for (int j = 0; j < mb_jargb_v2_apply_breath_keys[i].Count; j++)
									{
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + mb_jargb_v2_apply_breath_keys[i][j].ToString() + ",";
									}
								}

								for (int i = 0; (i < mb_jargb_v2_apply_macror.Count()) && (i < mb_jargb_v2_apply_macrog.Count()) && (i < mb_jargb_v2_apply_macrob.Count()) && (i < mb_jargb_v2_apply_flashing_keys.Count()); i++)
								{
									mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + "Flashing" + "," + mb_jargb_v2_apply_macror[i].ToString() + "," + mb_jargb_v2_apply_macrog[i].ToString() + "," + mb_jargb_v2_apply_macrob[i].ToString() + ",";
									for (int j = 0; j < mb_jargb_v2_apply_flashing_keys[i].Count; j++)
									{
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + mb_jargb_v2_apply_flashing_keys[i][j].ToString() + ",";
									}
								}

								// The Lapped, Sequence, Off and ColorShift sections are written on
								// every pass, each with a fixed 255,0,0 header, even when they
								// have no tags.
								mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + "Lapped" + "," + "255" + "," + "0" + "," + "0" + ",";
								for (int i = 0; i < mb_jargb_v2_apply_lapped_keys.Count; i++)
								{
									mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + mb_jargb_v2_apply_lapped_keys[i].ToString() + ",";
								}

								mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + "Sequence" + "," + "255" + "," + "0" + "," + "0" + ",";
								for (int i = 0; i < mb_jargb_v2_apply_sequence_keys.Count; i++)
								{
									mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + mb_jargb_v2_apply_sequence_keys[i].ToString() + ",";
								}

								mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + "Off" + "," + "255" + "," + "0" + "," + "0" + ",";
								for (int i = 0; i < mb_jargb_v2_apply_off_keys.Count; i++)
								{
									mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + mb_jargb_v2_apply_off_keys[i].ToString() + ",";
								}

								for (int i = 0; (i < mb_jargb_v2_apply_styler.Count()) && (i < mb_jargb_v2_apply_styleg.Count()) && (i < mb_jargb_v2_apply_styleb.Count()) && (i < mb_jargb_v2_apply_noAnimation_keys.Count()); i++)
								{
									mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + "NoAnimation" + "," + mb_jargb_v2_apply_styler[i].ToString() + "," + mb_jargb_v2_apply_styleg[i].ToString() + "," + mb_jargb_v2_apply_styleb[i].ToString() + ",";
									for (int j = 0; j < mb_jargb_v2_apply_noAnimation_keys[i].Count; j++)
									{
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + mb_jargb_v2_apply_noAnimation_keys[i][j].ToString() + ",";
									}
								}

								mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + "ColorShift" + "," + "255" + "," + "0" + "," + "0" + ",";
								for (int i = 0; i < mb_jargb_v2_apply_colorShift_keys.Count; i++)
								{
									mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + mb_jargb_v2_apply_colorShift_keys[i].ToString() + ",";
								}

								for (int i = 0; (i < mb_jargb_v2_apply_r.Count()) && (i < mb_jargb_v2_apply_g.Count()) && (i < mb_jargb_v2_apply_b.Count()) && (i < mb_jargb_v2_apply_marquee_keys.Count()); i++)
								{
									mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + "Marquee" + "," + mb_jargb_v2_apply_r[i].ToString() + "," + mb_jargb_v2_apply_g[i].ToString() + "," + mb_jargb_v2_apply_b[i].ToString() + ",";
									for (int j = 0; j < mb_jargb_v2_apply_marquee_keys[i].Count; j++)
									{
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + mb_jargb_v2_apply_marquee_keys[i][j].ToString() + ",";
									}
								}

								// Example with brightness 3, tags 1 and 2 breathing red and tag 5
								// off:
								// 3,Breathing,255,0,0,1,2,Lapped,255,0,0,Sequence,255,0,0,Off,255,0,0,5,ColorShift,255,0,0.
								// The brightness is always appended first, so this trim always
								// removes a final comma.
								if (mb_jargb_v2_apply_string.Length > 0)
								{
									mb_jargb_v2_apply_string = mb_jargb_v2_apply_string.Substring(0, mb_jargb_v2_apply_string.Length - 1);
								}

								// The encoded string is stored globally and per profile. After a
								// 50 ms pause, boards other than NUC126_MB800 get MB_JARGB_V2 set
								// to SetJARGB_V2_ plus the port number; this command key is
								// written only after the data keys.
								MainData.SetRegKey("LED", "MB_JARGB_V2_Advanced" + jargb_v2_index_reg.ToString(), mb_jargb_v2_apply_string);
								MainData.SetRegKey("LED", "MB_JARGB_V2_Advanced" + jargb_v2_index_reg.ToString() + "_" + CurrentProfileIndex.ToString(), mb_jargb_v2_apply_string);
								System.Threading.Thread.Sleep(50);

								if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].Chipest[0] != EnumChipest.NUC126_MB800)
								{
									MainData.SetRegKey("LED", "MB_JARGB_V2", "SetJARGB_V2_" + jargb_v2_index_reg.ToString());
									System.Threading.Thread.Sleep(10);
								}
							}
							else
							{
								// Basic page: the page name is stored globally and per profile,
								// and then the port's LED settings are encoded as one record per
								// list entry.
								MainData.SetRegKey("LED", "MB_JARGB_V2_Page" + jargb_v2_index_reg.ToString(), "Basic");
								MainData.SetRegKey("LED", "MB_JARGB_V2_Page" + jargb_v2_index_reg.ToString() + "_" + CurrentProfileIndex.ToString(), "Basic");
								System.Threading.Thread.Sleep(10);

								// For NUC126_MB800, the records come from Led_Settings_MB800. The
								// data centre device name is refreshed, and select-all and the
								// device profile are saved first, as on the advanced page. Other
								// boards read Led_Settings.
								if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
								{
									DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;

									if (DataCenter.CurrentPartItem == null || DataCenter.CurrentStyleIndex == -1)
									{
										MainData.main_window.Panel_MB_800.List_Profile_Init();
									}

									MainData.main_window.profileFunction.UpdateMBSelectAll(DataCenter.CurrentMainDeviceName);
									SaveProfile_Device();

									// MB800 records have 21 fields: Fixed_ID as eight hex digits,
									// Style, four R,G,B colours, ColorCount, SelectAll, Direction,
									// ColorSelection, Speed, Brightness and LED_Num. For example,
									// Fixed_ID 26 is written as 0000001A.
									for (int i = 0; i < MainData.Led_Settings_MB800[mb_jargb_v2_port_reg].Count; i++)
									{
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Fixed_ID.ToString("X8") + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Style.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_R1.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_G1.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_B1.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_R2.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_G2.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_B2.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_R3.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_G3.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_B3.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_R4.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_G4.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_B4.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].ColorCount.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].SelectAll.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Direction.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].ColorSelection.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Speed.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Brightness.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].LED_Num.ToString() + ",";

										// The same record is copied into JARGB_V2_Data at the same
										// position for the UI JSON written below. There Fixed_ID
										// uses plain hex, so 26 becomes 1A. JARGB_V2_Data must
										// have at least as many entries as the port's list.
										JARGB_V2_Data[i].StyleShowName = JargbStyleToMSIStyleMB800(MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Style);
										JARGB_V2_Data[i].Style = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Style;
										JARGB_V2_Data[i].Fixed_ID = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Fixed_ID.ToString("X");
										JARGB_V2_Data[i].Color_R1 = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_R1;
										JARGB_V2_Data[i].Color_G1 = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_G1;
										JARGB_V2_Data[i].Color_B1 = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_B1;
										JARGB_V2_Data[i].Color_R2 = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_R2;
										JARGB_V2_Data[i].Color_G2 = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_G2;
										JARGB_V2_Data[i].Color_B2 = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_B2;
										JARGB_V2_Data[i].Color_R3 = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_R3;
										JARGB_V2_Data[i].Color_G3 = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_G3;
										JARGB_V2_Data[i].Color_B3 = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_B3;
										JARGB_V2_Data[i].Color_R4 = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_R4;
										JARGB_V2_Data[i].Color_G4 = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_G4;
										JARGB_V2_Data[i].Color_B4 = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Color_B4;
										JARGB_V2_Data[i].ColorCount = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].ColorCount;
										JARGB_V2_Data[i].SelectAll = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].SelectAll;
										JARGB_V2_Data[i].Direction = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Direction;
										JARGB_V2_Data[i].ColorSelection = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].ColorSelection;
										JARGB_V2_Data[i].Speed = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Speed;
										JARGB_V2_Data[i].Brightness = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].Brightness;
										JARGB_V2_Data[i].LED_Num = MainData.Led_Settings_MB800[mb_jargb_v2_port_reg][i].LED_Num;
									}
								}
								else
								{
									// Other boards use 13-field records: Fixed_ID as eight hex
									// digits, Style, R1,G1,B1, Speed, Brightness, R2,G2,B2,
									// Option_1, Option_2 and LED_Num.
									for (int i = 0; i < MainData.Led_Settings[mb_jargb_v2_port_reg].Count; i++)
									{
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings[mb_jargb_v2_port_reg][i].Fixed_ID.ToString("X8") + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings[mb_jargb_v2_port_reg][i].Style.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings[mb_jargb_v2_port_reg][i].Color_R1.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings[mb_jargb_v2_port_reg][i].Color_G1.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings[mb_jargb_v2_port_reg][i].Color_B1.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings[mb_jargb_v2_port_reg][i].Speed.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings[mb_jargb_v2_port_reg][i].Brightness.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings[mb_jargb_v2_port_reg][i].Color_R2.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings[mb_jargb_v2_port_reg][i].Color_G2.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings[mb_jargb_v2_port_reg][i].Color_B2.ToString() + ",";
										// For Style byte values 0x14 to 0x17, Option_1 is written
										// as 0 instead of its stored value.
										if (MainData.Led_Settings[mb_jargb_v2_port_reg][i].Style.Equals((byte)0x14) || MainData.Led_Settings[mb_jargb_v2_port_reg][i].Style.Equals((byte)0x15) || MainData.Led_Settings[mb_jargb_v2_port_reg][i].Style.Equals((byte)0x16) || MainData.Led_Settings[mb_jargb_v2_port_reg][i].Style.Equals((byte)0x17))
										{
											mb_jargb_v2_apply_string += "0" + ",";
										}
										else
										{
											mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings[mb_jargb_v2_port_reg][i].Option_1.ToString() + ",";
										}
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings[mb_jargb_v2_port_reg][i].Option_2.ToString() + ",";
										mb_jargb_v2_apply_string = mb_jargb_v2_apply_string + MainData.Led_Settings[mb_jargb_v2_port_reg][i].LED_Num.ToString() + ",";


										// Each record also refreshes the Gen2 basic arrays at its
										// position: the style through the style conversion helper,
										// plus speed and brightness. These arrays feed the basic
										// string below.
										MainData.JargbV2_Gen2_Basic_Style[i] = JargbStyleToMSIStyle(MainData.Led_Settings[mb_jargb_v2_port_reg][i].Style);
										MainData.JargbV2_Gen2_Basic_Speed[i] = (int)MainData.Led_Settings[mb_jargb_v2_port_reg][i].Speed;
										MainData.JargbV2_Gen2_Basic_Brightness[i] = (int)MainData.Led_Settings[mb_jargb_v2_port_reg][i].Brightness;
									}
								}

								// The Info keys and the SetJARGB_V2 trigger are written only when
								// the port had at least one record. With an empty list this step
								// is skipped, while the basic and UI keys below are still written.
								if (mb_jargb_v2_apply_string.Length > 0)
								{
									mb_jargb_v2_apply_string = mb_jargb_v2_apply_string.Remove(mb_jargb_v2_apply_string.Length - 1, 1);
									MainData.SetRegKey("LED", "MB_JARGB_V2_Info" + jargb_v2_index_reg.ToString(), mb_jargb_v2_apply_string);
									MainData.SetRegKey("LED", "MB_JARGB_V2_Info" + jargb_v2_index_reg.ToString() + "_" + CurrentProfileIndex.ToString(), mb_jargb_v2_apply_string);
									System.Threading.Thread.Sleep(50);

									if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].Chipest[0] != EnumChipest.NUC126_MB800)
									{
										MainData.SetRegKey("LED", "MB_JARGB_V2", "SetJARGB_V2_" + jargb_v2_index_reg.ToString());
										System.Threading.Thread.Sleep(10);
									}
								}

								// Eight entries of style, speed and brightness give 24
								// comma-separated values. Every pass appends, so removing the last
								// character drops a trailing comma.
								string mb_jargb_basic_string = string.Empty;
								for (int i = 0; i < 8; i++)
								{
									mb_jargb_basic_string = mb_jargb_basic_string + MainData.JargbV2_Gen2_Basic_Style[i] + ",";
									mb_jargb_basic_string = mb_jargb_basic_string + MainData.JargbV2_Gen2_Basic_Speed[i] + ",";
									mb_jargb_basic_string = mb_jargb_basic_string + MainData.JargbV2_Gen2_Basic_Brightness[i] + ",";
								}
								mb_jargb_basic_string = mb_jargb_basic_string.Remove(mb_jargb_basic_string.Length - 1, 1);
								MainData.SetRegKey("LED", "MB_JARGB_V2_Basic" + jargb_v2_index_reg.ToString(), mb_jargb_basic_string);
								MainData.SetRegKey("LED", "MB_JARGB_V2_Basic" + jargb_v2_index_reg.ToString() + "_" + CurrentProfileIndex.ToString(), mb_jargb_basic_string);


								// JARGB_V2_Data is serialized to JSON and stored both globally and
								// per profile, next to the record string.
								String JARGB_V2_UIData_Str = EX_JSON.JSONSerializer<List<MainWindow.JARGB_V2_UIData>>(JARGB_V2_Data);
								MainData.SetRegKey("LED", "MB_JARGB_V2_UI_" + jargb_v2_index_reg.ToString(), JARGB_V2_UIData_Str);
								MainData.SetRegKey("LED", "MB_JARGB_V2_UI_" + jargb_v2_index_reg.ToString() + "_" + CurrentProfileIndex.ToString(), JARGB_V2_UIData_Str);

								System.Threading.Thread.Sleep(10);
							}
						}

					}
				}
				#endregion

				// Last UI hop of the page apply: SetAnimation runs first, and then the button for
				// the current page is unticked from sync.
				bWait = true;

				System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						SetAnimation();

						List<int> indexes = new List<int>();
						for (int i = 0; i < StackButtonArray.Length; i++)
						{//button_items
							if (StackButtonArray[i] != null)
							{
								// On a Liberator page, every Liberator button is handled without a
								// break, and its start item gets LEDEffect set. indexes is never
								// cleared, so each ChangeAllLists call receives all indexes
								// gathered so far. An exact tag match stops the loop instead.
								if (StackButtonArray[i].stack_button.Tag.ToString().Contains("Style_Button_Liberator") && CurrentPartTag.Contains("Style_Button_Liberator"))
								{
									StackButtonArray[i].SyncCheck.IsChecked = false;
									MainData.List_PartItem[StackButtonArray[i].iStartIndex].LEDEffect = true;
									indexes.Add(StackButtonArray[i].iStartIndex);
									ChangeAllLists(indexes, -1);
								}
								else if (StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag)
								{
									StackButtonArray[i].SyncCheck.IsChecked = false;
									indexes.Add(StackButtonArray[i].iStartIndex);
									ChangeAllLists(indexes, -1);
									break;
								}
							}
						}
						bWait = false;
					}));

				while (bWait)
					Thread.Sleep(5);

				// The ML3.cfg profile is saved once the UI hop above has finished.
				SaveProfile("ML3.cfg", false);
				// For ITE chips, SettingData is cleared when CurrentStyleIndex is at most that
				// item's style count. The B926 check below also requires the selected style to be
				// NoAnimation or Breathing.
				if (tempList[0].Chipest[0] == EnumChipest.ITE3 ||
					tempList[0].Chipest[0] == EnumChipest.ITE4 ||
					tempList[0].Chipest[0] == EnumChipest.ITE5 ||
					tempList[0].Chipest[0] == EnumChipest.ITE6 ||
					tempList[0].Chipest[0] == EnumChipest.ITE7 ||
					tempList[0].Chipest[0] == EnumChipest.ITE8 ||
					tempList[0].Chipest[0] == EnumChipest.ITE9 ||
					tempList[0].Chipest[0] == EnumChipest.ITE10)
				{
					if (CurrentStyleIndex <= MainData.List_PartItem[tempList[0].Index].Style.Count)
					{
						MainData.SetRegKey("LED", "SettingData", "");
					}
				}

				if (tempList[0].Chipest[0] == EnumChipest.NUC126_B926)
				{
					if (CurrentStyleIndex <= MainData.List_PartItem[tempList[0].Index].Style.Count)
					{
						if (MainData.List_PartItem[tempList[0].Index].Style[CurrentStyleIndex] == EnumStyle.NoAnimation ||
							MainData.List_PartItem[tempList[0].Index].Style[CurrentStyleIndex] == EnumStyle.Breathing)
						{
							MainData.SetRegKey("LED", "SettingData", "");
						}
					}
				}

				// MB_MixEffectSelected is cleared on every single-page apply. The mix-effect path
				// below sets it to True again only when it writes mix data.
				MainData.SetRegKey("LED", "MB_MixEffectSelected", "");

				// ALL Device Apply
				if (bSelectAllSwitchChecked)
				{
					// Select-all apply: CycleNumberIndex becomes ALL, instead of the part index
					// that single apply uses.
					MainData.SetRegKey("LED", "CycleNumberIndex", "ALL");

					// For SV item types, the settings go to the item just before tempList[0] in
					// List_PartItem (Index minus one), not to the tempList entries themselves.
					// ITE2 also stores TRIO FRONT from the selected styles of the second and third
					// entries, for example 2,5.
					if (tempList[0].ItemType.IndexOf("SV") > -1)
					{
						if (tempList[0].Chipest[0] == EnumChipest.ITE2)
							MainData.SetRegKey("LED", "TRIO FRONT", tempList[1].StyleSelectIndex + "," + tempList[2].StyleSelectIndex);


						MainData.List_PartItem[tempList[0].Index - 1].LEDEffect = true;
						MainData.List_PartItem[tempList[0].Index - 1].StyleSelectIndex = CurrentStyleIndex;

						// Rainbow mode stores a fixed 255,0,0 colour with RGBMode on. Otherwise
						// the palette colour is copied and RGBMode is turned off.
						if (bRainbowSelect && ColorPalette.bRainbowChecked)
						{
							MainData.List_PartItem[tempList[0].Index - 1].RGBValue[0] = 255;
							MainData.List_PartItem[tempList[0].Index - 1].RGBValue[1] = 0;
							MainData.List_PartItem[tempList[0].Index - 1].RGBValue[2] = 0;
							MainData.List_PartItem[tempList[0].Index - 1].RGBMode = true;
						}
						else
						{
							MainData.List_PartItem[tempList[0].Index - 1].RGBValue[0] = ColorPalette.GetCurrentRGB[0];
							MainData.List_PartItem[tempList[0].Index - 1].RGBValue[1] = ColorPalette.GetCurrentRGB[1];
							MainData.List_PartItem[tempList[0].Index - 1].RGBValue[2] = ColorPalette.GetCurrentRGB[2];
							MainData.List_PartItem[tempList[0].Index - 1].RGBMode = false;
						}

						// The LED DIRECTION key takes its suffix from the first element of that
						// item's ExtendParameter1 and is reset to 0.
						MainData.SetRegKey("LED", "LED DIRECTION" + (int)((List<int>)MainData.List_PartItem[tempList[0].Index - 1].ExtendParameter1)[0], "0");

						// Brightness[0] acts as the limit and Brightness[1] as the applied value,
						// which is the smaller of CurrentBright and the limit; for example, 7
						// against a limit of 5 stores 5. Speed is clamped the same way.
						MainData.List_PartItem[tempList[0].Index - 1].Brightness[1] = CurrentBright > MainData.List_PartItem[tempList[0].Index - 1].Brightness[0] ? MainData.List_PartItem[tempList[0].Index - 1].Brightness[0] : CurrentBright;

						MainData.List_PartItem[tempList[0].Index - 1].Speed[1] = CurrentSpeed > MainData.List_PartItem[tempList[0].Index - 1].Speed[0] ? MainData.List_PartItem[tempList[0].Index - 1].Speed[0] : CurrentSpeed;

						profileFunction.SaveProfile(CurrentProfileIndex, false);
						MainData.SetRegKey("LED", "ML_UI_Apply", "True");

						// ML_UI_Apply is set to True after the profile save. SetSubSyncStatus is
						// then called with 3 for this item's MainDevice and Index.
						MainData.SetSubSyncStatus(MainData.List_PartItem[tempList[0].Index - 1].MainDevice, 3, MainData.List_PartItem[tempList[0].Index - 1].Index);
					}
					else
					{
						// AllSync
						bool bMixEffectApplied = false;
						if (tempList[0].Chipest[0] == EnumChipest.NUC126_Z490 || tempList[0].Chipest[0] == EnumChipest.NUC126_7D26)
						{
							// Mix effect is considered only for Z490 and 7D26 chips. The platform
							// must pass CheckIsI600 or CheckIsI700, or its MKT string must hold
							// one of two chipset tags. CurrentStyleIndex must also be at or past
							// the end of the regular Style list.
							if (CheckIsI600() || CheckIsI700() || DataCenter.PlatformInfo.MKT.IndexOf("X670") > -1 || DataCenter.PlatformInfo.MKT.IndexOf("B650") > -1)
							{
								if (MainData.SupportMixEffect && (CurrentStyleIndex >= tempList[0].Style.Count))
								{
									bMixEffectApplied = true;
									bWait = true;
									String mixEffectData = "";
									System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
									{
										// GetMixEffectData reads panel controls, so it is fetched
										// on the dispatcher while this thread waits.
										mixEffectData = MainData.Panel_MixEffect.GetMixEffectData();
										bWait = false;
									}));

									while (bWait)
										Thread.Sleep(5);

									if (mixEffectData != "")
									{
										// MB_MixEffect is blanked and, after 10 ms, set to the
										// data, so the final write changes the stored value even
										// when the data equals the previous value. The data is
										// also copied to MB_MixEffect_Data.
										MainData.SetRegKey("LED", "MB_MixEffectSelected", "True");
										MainData.SetRegKey("LED", "MB_MixEffect", "");
										System.Threading.Thread.Sleep(10);

										MainData.SetRegKey("LED", "MB_MixEffect", mixEffectData);
										MainData.SetRegKey("LED", "MB_MixEffect_Data", mixEffectData);
									}
								}
							}
						}

						// Without mix effect, each tempList part is updated in turn. The chips and
						// headers listed below only get LEDEffect set and are then skipped, so no
						// ApplyData_info call is queued for them.
						if (!bMixEffectApplied)
						{
							for (int i = 0; i < tempList.Count; i++)
							{
								#region Z490 / B560 fan/strip Apply won't send IOCTL_MSI_USB_SET_CONTROL_DEVICE_STATE(160/100) IOCTL control and won't set LEDEffect/11_Control flag to null
								if (MainData.List_PartItem[tempList[i].Index].Chipest[0] == EnumChipest.Renesas4 || MainData.List_PartItem[tempList[i].Index].Chipest[0] == EnumChipest.Renesas5 || MainData.List_PartItem[tempList[i].Index].Chipest[0] == EnumChipest.Renesas6)
								{
									if (MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_JRAINBOW || MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_JCORSAIR_STRIP || MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_JCORSAIR_FAN || MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_JCORSAIR_FAN_LL || MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_JCORSAIR_FAN_SP120)
									{
										MainData.List_PartItem[tempList[i].Index].LEDEffect = true;
										continue;
									}
								}
								#endregion
								// MB800 JRainbow, JARGB2, JARGB3 and JAF parts are treated the
								// same way: LEDEffect is set, and the rest of the loop body is
								// skipped.
								if (MainData.List_PartItem[tempList[i].Index].Chipest[0] == EnumChipest.NUC126_MB800)
								{
									if (MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_800_JRainbow ||
										MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_800_JARGB2 ||
										MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_800_JARGB3 ||
										MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_800_JAF)
									{
										MainData.List_PartItem[tempList[i].Index].LEDEffect = true;
										continue;
									}
								}

								// For not to send control msg by 'All' page Apply
								MainData.List_PartItem[tempList[i].Index].LEDEffect = true;
								// Every part that reaches this point is set to LED effect mode.
								// The style index chosen next depends on the device name.
								if (MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_Function_LED)
								{
									// Compared to Main LED(BL_161)'s StyleSelectIndex to fill this index
									int index = MainData.List_PartItem[tempList[i].Index].Style.FindIndex(x => x == MainData.List_PartItem[tempList[0].Index].Style[CurrentStyleIndex]);
									// If the function LED item has no style equal to the main
									// item's selected style, it falls back to style index 1.
									MainData.List_PartItem[tempList[i].Index].StyleSelectIndex = index > -1 ? index : 1;
								}
								else if (MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_JCORSAIR_FAN_SP120)
								{
									// To compare to the Fan(P120)'s Style list to get dest index to Apply. Yet if one of list hasn't the current style, to keep the index
									int index = MainData.List_PartItem[tempList[i].Index].Style.FindIndex(x => x == MainData.List_PartItem[tempList[0].Index].Style[CurrentStyleIndex]);
									if (index > -1)
									{
										MainData.List_PartItem[tempList[i].Index].StyleSelectIndex = index;
									}
								}
								else
								{
									MainData.List_PartItem[tempList[i].Index].StyleSelectIndex = CurrentStyleIndex;
								}

								if (bRainbowSelect && ColorPalette.bRainbowChecked)
								{
									MainData.List_PartItem[tempList[i].Index].RGBValue[0] = 255;
									MainData.List_PartItem[tempList[i].Index].RGBValue[1] = 0;
									MainData.List_PartItem[tempList[i].Index].RGBValue[2] = 0;
									MainData.List_PartItem[tempList[i].Index].RGBMode = true;
								}
								else
								{
									MainData.List_PartItem[tempList[i].Index].RGBValue[0] = ColorPalette.GetCurrentRGB[0];
									MainData.List_PartItem[tempList[i].Index].RGBValue[1] = ColorPalette.GetCurrentRGB[1];
									MainData.List_PartItem[tempList[i].Index].RGBValue[2] = ColorPalette.GetCurrentRGB[2];
									MainData.List_PartItem[tempList[i].Index].RGBMode = false;
								}

								// When the device label is shown and the device combo box is
								// hidden, the JARGB_V2_1 item takes its colour, rainbow flag,
								// brightness and speed from the JARGB palette. The clamp further
								// down sets Brightness[1] and Speed[1] of every processed part
								// from CurrentBright and CurrentSpeed, replacing the two values
								// set here.
								if (TextBlock_Device.Visibility.Equals(Visibility.Visible))
								{
									if (!ComboBox_Device.Visibility.Equals(Visibility.Visible))
									{
										if (MainData.List_PartItem[tempList[i].Index].ShowName.Equals("JARGB_V2_1"))
										{
											MainData.List_PartItem[tempList[i].Index].RGBValue[0] = JargbV2_ColorPalette.GetCurrentRGB[0];
											MainData.List_PartItem[tempList[i].Index].RGBValue[1] = JargbV2_ColorPalette.GetCurrentRGB[1];
											MainData.List_PartItem[tempList[i].Index].RGBValue[2] = JargbV2_ColorPalette.GetCurrentRGB[2];
											MainData.List_PartItem[tempList[i].Index].RGBMode = JargbV2_ColorPalette.bRainbowChecked.Equals(true);
											MainData.List_PartItem[tempList[i].Index].Brightness[1] = MainData.iJargbV2_Brightness > MainData.List_PartItem[tempList[i].Index].Brightness[0] ? MainData.List_PartItem[tempList[i].Index].Brightness[0] : MainData.iJargbV2_Brightness;
											MainData.List_PartItem[tempList[i].Index].Speed[1] = MainData.iJargbV2_Speed > MainData.List_PartItem[tempList[i].Index].Speed[0] ? MainData.List_PartItem[tempList[i].Index].Speed[0] : MainData.iJargbV2_Speed;
										}
									}
								}

								// The NV5000 and PSU adjustments target the current part
								// (CurrentPartIndex), not tempList[i], and they run on every pass
								// of the loop. When the panel has no colour, the part falls back
								// to 255,255,255.
								if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.ITE10) // NV5000 VGA
								{
									MainData.List_PartItem[CurrentPartIndex].RGBValue[0] = Panel_NV5000.gColorRGB.Count > 0 ? (byte)Panel_NV5000.gColorRGB[0].ColorR : (byte)255;
									MainData.List_PartItem[CurrentPartIndex].RGBValue[1] = Panel_NV5000.gColorRGB.Count > 0 ? (byte)Panel_NV5000.gColorRGB[0].ColorG : (byte)255;
									MainData.List_PartItem[CurrentPartIndex].RGBValue[2] = Panel_NV5000.gColorRGB.Count > 0 ? (byte)Panel_NV5000.gColorRGB[0].ColorB : (byte)255;
									MainData.List_PartItem[CurrentPartIndex].Brightness[1] = Panel_NV5000.gBrightness;
									MainData.List_PartItem[CurrentPartIndex].Speed[1] = Panel_NV5000.gSpeed;
									MainData.List_PartItem[CurrentPartIndex].RGBMode = Panel_NV5000.gRgbMode;

									if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.ColorCycle && !Panel_NV5000.gRgbMode)
									{
										// For ColorCycle without rgb mode, the speed is forced to
										// 2 on both the item and the panel.
										MainData.List_PartItem[CurrentPartIndex].Speed[1] = 2;
										Panel_NV5000.gSpeed = 2;
									}

									MainData.SetRegKey("LED", "VGA DIRECTION", Panel_NV5000.gDirection.ToString());
								}

								if (MainData.List_PartItem[CurrentPartIndex].ItemType == "T16") // PSU
								{
									MainData.List_PartItem[CurrentPartIndex].RGBValue[0] = Panel_PSU.gColorRGB.Count > 0 ? (byte)Panel_PSU.gColorRGB[0].ColorR : (byte)255;
									MainData.List_PartItem[CurrentPartIndex].RGBValue[1] = Panel_PSU.gColorRGB.Count > 0 ? (byte)Panel_PSU.gColorRGB[0].ColorG : (byte)255;
									MainData.List_PartItem[CurrentPartIndex].RGBValue[2] = Panel_PSU.gColorRGB.Count > 0 ? (byte)Panel_PSU.gColorRGB[0].ColorB : (byte)255;
									MainData.List_PartItem[CurrentPartIndex].Brightness[1] = Panel_PSU.gBrightness;
									MainData.List_PartItem[CurrentPartIndex].Speed[1] = Panel_PSU.gSpeed;
									MainData.List_PartItem[CurrentPartIndex].RGBMode = Panel_PSU.gRgbMode;
									MainData.SetRegKey("LED", "T16 DIRECTION", Panel_PSU.gDirection.ToString());
								}

								// Brightness[1] and Speed[1] of the processed part are clamped
								// against element 0 of each array, as in the SV case.
								MainData.List_PartItem[tempList[i].Index].Brightness[1] = CurrentBright > MainData.List_PartItem[tempList[i].Index].Brightness[0] ? MainData.List_PartItem[tempList[i].Index].Brightness[0] : CurrentBright;

								MainData.List_PartItem[tempList[i].Index].Speed[1] = CurrentSpeed > MainData.List_PartItem[tempList[i].Index].Speed[0] ? MainData.List_PartItem[tempList[i].Index].Speed[0] : CurrentSpeed;

								// One ApplyData_info(CurrentPartIndex) call is queued for each
								// processed part. bWait is set before each call is queued, but the
								// wait happens only after the loop. If every part is skipped,
								// nothing is queued and bWait is still false from the earlier hop,
								// so the wait returns at once.
								bWait = true;

								// AllSync
								System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
									{
										ApplyData_info(CurrentPartIndex);
										bWait = false;
									}));
							}

							while (bWait)
								Thread.Sleep(5);

							// After the queued applies come the cycle number, the profile save,
							// ML_UI_Apply set to True, and SetSubSyncStatus with 3 for the first
							// tempList part.
							SetCycleNum();
							profileFunction.SaveProfile(CurrentProfileIndex, false);
							MainData.SetRegKey("LED", "ML_UI_Apply", "True");

							MainData.SetSubSyncStatus(MainData.List_PartItem[tempList[0].Index].MainDevice, 3, MainData.List_PartItem[tempList[0].Index].Index);
						}
					}
				}
				else // Single Apply
				{
					// Single apply. dIndex is the device combo box selection, read on the
					// dispatcher, and reading is the handshake flag for that hop. bJargbV2Apply
					// decides which part the sync status is reported for.
					bool bJargbV2Apply = false;
					Brush colorball_color0;
					ColorSetting colorBall_RGB1;
					ColorSetting colorBall_RGB2;
					bool reading = true;
					int dIndex = 0;

					// Single apply stores the part index itself as CycleNumberIndex; for example,
					// part 4 stores 4.
					MainData.SetRegKey("LED", "CycleNumberIndex", CurrentPartIndex.ToString());

					// On Renesas6 chips, the device's J-header type is written as a keyword. Other
					// device names leave MB RENESAS JTYPE unchanged.
					if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.Renesas6)
					{
						switch (MainData.List_PartItem[CurrentPartIndex].DeviceName[0])
						{
							case EnumDeviceName.MB_JRAINBOW:
								MainData.SetRegKey("LED", "MB RENESAS JTYPE", "JRAINBOW");
								break;
							case EnumDeviceName.MB_JCORSAIR_STRIP:
								MainData.SetRegKey("LED", "MB RENESAS JTYPE", "STRIP");
								break;
							case EnumDeviceName.MB_JCORSAIR_FAN:
								MainData.SetRegKey("LED", "MB RENESAS JTYPE", "FAN_HD");
								break;
							case EnumDeviceName.MB_JCORSAIR_FAN_LL:
								MainData.SetRegKey("LED", "MB RENESAS JTYPE", "FAN_LL");
								break;
							case EnumDeviceName.MB_JCORSAIR_FAN_SP120:
								MainData.SetRegKey("LED", "MB RENESAS JTYPE", "FAN_SP");
								break;
						}
					}

					string othersApply = "";

					// When the current part was not in LED effect mode, every other tempList part
					// is switched to it, and their indices are collected with a trailing comma,
					// for example 1,3,. For SV1 items, the item before tempList[0] is also
					// switched.
					if (!MainData.List_PartItem[CurrentPartIndex].LEDEffect)
					{
						foreach (PartItem device in tempList)
						{
							if (device.Index != CurrentPartIndex)
							{
								device.LEDEffect = true;
								othersApply += device.Index + ",";
							}
						}
						if (MainData.List_PartItem[CurrentPartIndex].ItemType == "SV1")
							MainData.List_PartItem[tempList[0].Index - 1].LEDEffect = true;

						// The list is published through ML_UI_Switch and saved only when the page
						// has more than one part. A 500 ms pause follows before the current part
						// is applied.
						if (tempList.Count > 1)
						{
							MainData.SetRegKey("LED", "ML_UI_Switch", othersApply);
							MainData.SaveData(true);
							System.Threading.Thread.Sleep(500);
						}
					}

					// The current part gets the selected style and colour. RGBMode is cleared here
					// and set again below only for rainbow.
					MainData.List_PartItem[CurrentPartIndex].LEDEffect = true;
					MainData.List_PartItem[CurrentPartIndex].StyleSelectIndex = CurrentStyleIndex;
					MainData.List_PartItem[CurrentPartIndex].RGBMode = false;

					// Any ItemType containing SV resets LED DIRECTION for the suffix held in
					// ExtendParameter1[0].
					if (MainData.List_PartItem[CurrentPartIndex].ItemType.IndexOf("SV") > -1) // SV2000
						MainData.SetRegKey("LED", "LED DIRECTION" + (int)((List<int>)MainData.List_PartItem[CurrentPartIndex].ExtendParameter1)[0], "0");

					if (bRainbowSelect && ColorPalette.bRainbowChecked)
					{
						MainData.List_PartItem[CurrentPartIndex].RGBValue[0] = 255;
						MainData.List_PartItem[CurrentPartIndex].RGBValue[1] = 0;
						MainData.List_PartItem[CurrentPartIndex].RGBValue[2] = 0;
						MainData.List_PartItem[CurrentPartIndex].RGBMode = true;
					}
					else
					{
						MainData.List_PartItem[CurrentPartIndex].RGBValue[0] = ColorPalette.GetCurrentRGB[0];
						MainData.List_PartItem[CurrentPartIndex].RGBValue[1] = ColorPalette.GetCurrentRGB[1];
						MainData.List_PartItem[CurrentPartIndex].RGBValue[2] = ColorPalette.GetCurrentRGB[2];
						MainData.List_PartItem[CurrentPartIndex].RGBMode = false;
					}

					// Clamped as in select-all: the applied value is the smaller of the current
					// setting and the limit stored in element 0.
					MainData.List_PartItem[CurrentPartIndex].Brightness[1] = CurrentBright > MainData.List_PartItem[CurrentPartIndex].Brightness[0] ? MainData.List_PartItem[CurrentPartIndex].Brightness[0] : CurrentBright;

					MainData.List_PartItem[CurrentPartIndex].Speed[1] = CurrentSpeed > MainData.List_PartItem[CurrentPartIndex].Speed[0] ? MainData.List_PartItem[CurrentPartIndex].Speed[0] : CurrentSpeed;

					// On boards with JARGB_V2 support, the selected combo box entry is read on the
					// dispatcher. bbasic is set when the basic page and its Gen1 grid are both
					// visible.
					if (MainData.bSupportJargbV2.Equals(true))
					{
						String itemStr = string.Empty;

						reading = true;
						bool bbasic = false;
						colorball_color0 = null;
						colorBall_RGB1 = null;
						colorBall_RGB2 = null;

						System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
						{
							dIndex = ComboBox_Device.SelectedIndex;
							if (JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible))
							{
								if (JargbV2_Basic_Gen1_Grid.Visibility.Equals(Visibility.Visible))
									bbasic = true;
							}

							if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
							{
								try
								{
									if (MainData.List_PartItem[dIndex].Style[CurrentStyleIndex] == EnumStyle.Flame)
									{
										colorball_color0 = JargbV2_MultiColor0.Fill;
										colorBall_RGB1 = new ColorSetting()
										{
											ColorR = (colorball_color0 as SolidColorBrush).Color.R,
											ColorG = (colorball_color0 as SolidColorBrush).Color.G,
											ColorB = (colorball_color0 as SolidColorBrush).Color.B
										};

										colorball_color0 = JargbV2_MultiColor1.Fill;
										colorBall_RGB2 = new ColorSetting()
										{
											ColorR = (colorball_color0 as SolidColorBrush).Color.R,
											ColorG = (colorball_color0 as SolidColorBrush).Color.G,
											ColorB = (colorball_color0 as SolidColorBrush).Color.B
										};
									}
								}
								catch { }
							}

							// reading is cleared last, after dIndex and bbasic have been set, so
							// the wait below sees both values.
							reading = false;
						}));

						while (reading)
							Thread.Sleep(10);

						// The index taken from the combo box is checked against the list bounds
						// before it is used. With no selection, SelectedIndex is -1, and itemStr
						// stays empty.
						if ((dIndex >= 0) && (MainData.List_PartItem.Count > dIndex))
							itemStr = MainData.List_PartItem[dIndex].ShowName;

						// Only JRAINBOW, JARGB_V2_ or EZ Conn entries are applied from the JARGB
						// palette. itemStr stays empty when dIndex was out of range, so this block
						// is skipped in that case.
						if (itemStr.Contains("JRAINBOW") || itemStr.Contains("JARGB_V2_") || itemStr.Contains("EZ Conn"))
						{
							MainData.List_PartItem[dIndex].StyleSelectIndex = CurrentStyleIndex;
							MainData.List_PartItem[dIndex].RGBValue[0] = JargbV2_ColorPalette.GetCurrentRGB[0];
							MainData.List_PartItem[dIndex].RGBValue[1] = JargbV2_ColorPalette.GetCurrentRGB[1];
							MainData.List_PartItem[dIndex].RGBValue[2] = JargbV2_ColorPalette.GetCurrentRGB[2];
							MainData.List_PartItem[dIndex].RGBMode = JargbV2_ColorPalette.bRainbowChecked;
							// The item's Index is set to its position dIndex. SetSubSyncStatus
							// reads this value later when bJargbV2Apply is set.
							MainData.List_PartItem[dIndex].Index = dIndex;

							MainData.List_PartItem[dIndex].Brightness[1] = MainData.iJargbV2_Brightness > MainData.List_PartItem[dIndex].Brightness[0] ? MainData.List_PartItem[dIndex].Brightness[0] : MainData.iJargbV2_Brightness;

							MainData.List_PartItem[dIndex].Speed[1] = MainData.iJargbV2_Speed > MainData.List_PartItem[dIndex].Speed[0] ? MainData.List_PartItem[dIndex].Speed[0] : MainData.iJargbV2_Speed;

							// bJargbV2Apply is set only for the Gen1 basic page. It makes the
							// sync-status calls below report the combo box item instead of the
							// current part.
							if (bbasic.Equals(true))
							{
								bJargbV2Apply = true;
							}

							// On NUC126_MB800, the JARGB choice is also written to the data
							// centre. The style index, and RGBMode taken from radioButton1 (false
							// when unset), go into the current style setting before select-all and
							// the device profile are saved.
							if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
							{
								SetCycleNum();

								DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;

								if (DataCenter.CurrentPartItem == null || DataCenter.CurrentStyleIndex == -1)
								{
									MainData.main_window.Panel_MB_800.List_Profile_Init();
								}

								try
								{
									DataCenter.CurrentStyleIndex = CurrentStyleIndex;
									DataCenter.CurrentStyleSetting.RGBMode = radioButton1.IsChecked.GetValueOrDefault();
								}
								catch { }

								MainData.main_window.profileFunction.UpdateMBSelectAll(DataCenter.CurrentMainDeviceName);

								SaveProfile_Device();
							}
						}
					}

					// ApplyData_info runs on the dispatcher for the current part. This thread
					// waits for it before it updates the cycle number and ML_UI_Apply.
					bWait = true;
					System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
						{
							ApplyData_info(CurrentPartIndex);
							bWait = false;
						}));

					while (bWait)
						Thread.Sleep(5);

					SetCycleNum();

					MainData.SetRegKey("LED", "ML_UI_Apply", "True");

					// MB_Gaming_LED parts get sync status 3. Other parts get 3 after a profile
					// change and 2 otherwise, reported for the combo box item when bJargbV2Apply
					// is set.
					if (MainData.List_PartItem[CurrentPartIndex].DeviceName[0] == EnumDeviceName.MB_Gaming_LED)
					{
						MainData.SetSubSyncStatus(MainData.List_PartItem[CurrentPartIndex].MainDevice, 3, MainData.List_PartItem[CurrentPartIndex].Index);
					}
					else
					{
						// After a profile change, the flag is reset. For ports 1 to 4, the
						// per-profile JARGB_V2 keys are copied back to the global keys, each
						// followed by a SetJARGB_V2_ trigger.
						if (bRdbProfileChanged)
						{
							bRdbProfileChanged = false;

							if (bJargbV2Apply.Equals(true))
							{
								MainData.SetSubSyncStatus(MainData.List_PartItem[dIndex].MainDevice, 3, MainData.List_PartItem[dIndex].Index);
							}
							else
							{
								MainData.SetSubSyncStatus(MainData.List_PartItem[CurrentPartIndex].MainDevice, 3, MainData.List_PartItem[CurrentPartIndex].Index);
							}

							String readProfile;

							// A port is restored only when its per-profile Page key exists. Its
							// Basic, Info and Advanced keys are copied when present, then the
							// trigger for the port, such as SetJARGB_V2_1, is written, with a 10
							// ms pause after each port.
							readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Page1_" + CurrentProfileIndex.ToString());
							if (!string.IsNullOrEmpty(readProfile))
							{
								MainData.SetRegKey("LED", "MB_JARGB_V2_Page1", readProfile);
								readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Basic1_" + CurrentProfileIndex.ToString());
								if (!string.IsNullOrEmpty(readProfile))
								{
									MainData.SetRegKey("LED", "MB_JARGB_V2_Basic1", readProfile);
								}

								readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Info1_" + CurrentProfileIndex.ToString());
								if (!string.IsNullOrEmpty(readProfile))
								{
									MainData.SetRegKey("LED", "MB_JARGB_V2_Info1", readProfile);
								}

								readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Advanced1_" + CurrentProfileIndex.ToString());
								if (!string.IsNullOrEmpty(readProfile))
								{
									MainData.SetRegKey("LED", "MB_JARGB_V2_Advanced1", readProfile);
								}

								MainData.SetRegKey("LED", "MB_JARGB_V2", "SetJARGB_V2_1");

								System.Threading.Thread.Sleep(10);
							}

							// Port 2 follows the same sequence as port 1, with its own keys and
							// trigger.
							readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Page2_" + CurrentProfileIndex.ToString());
							if (!string.IsNullOrEmpty(readProfile))
							{
								MainData.SetRegKey("LED", "MB_JARGB_V2_Page2", readProfile);
								readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Basic2_" + CurrentProfileIndex.ToString());
								if (!string.IsNullOrEmpty(readProfile))
								{
									MainData.SetRegKey("LED", "MB_JARGB_V2_Basic2", readProfile);
								}

								readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Info2_" + CurrentProfileIndex.ToString());
								if (!string.IsNullOrEmpty(readProfile))
								{
									MainData.SetRegKey("LED", "MB_JARGB_V2_Info2", readProfile);
								}

								readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Advanced2_" + CurrentProfileIndex.ToString());
								if (!string.IsNullOrEmpty(readProfile))
								{
									MainData.SetRegKey("LED", "MB_JARGB_V2_Advanced2", readProfile);
								}

								MainData.SetRegKey("LED", "MB_JARGB_V2", "SetJARGB_V2_2");

								System.Threading.Thread.Sleep(10);
							}

							// Port 3 follows the same sequence.
							readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Page3_" + CurrentProfileIndex.ToString());
							if (!string.IsNullOrEmpty(readProfile))
							{
								MainData.SetRegKey("LED", "MB_JARGB_V2_Page3", readProfile);
								readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Basic3_" + CurrentProfileIndex.ToString());
								if (!string.IsNullOrEmpty(readProfile))
								{
									MainData.SetRegKey("LED", "MB_JARGB_V2_Basic3", readProfile);
								}

								readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Info3_" + CurrentProfileIndex.ToString());
								if (!string.IsNullOrEmpty(readProfile))
								{
									MainData.SetRegKey("LED", "MB_JARGB_V2_Info3", readProfile);
								}

								readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Advanced3_" + CurrentProfileIndex.ToString());
								if (!string.IsNullOrEmpty(readProfile))
								{
									MainData.SetRegKey("LED", "MB_JARGB_V2_Advanced3", readProfile);
								}
								MainData.SetRegKey("LED", "MB_JARGB_V2", "SetJARGB_V2_3");

								System.Threading.Thread.Sleep(10);
							}

							// Port 4 follows the same sequence.
							readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Page4_" + CurrentProfileIndex.ToString());
							if (!string.IsNullOrEmpty(readProfile))
							{
								MainData.SetRegKey("LED", "MB_JARGB_V2_Page4", readProfile);
								readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Basic4_" + CurrentProfileIndex.ToString());
								if (!string.IsNullOrEmpty(readProfile))
								{
									MainData.SetRegKey("LED", "MB_JARGB_V2_Basic4", readProfile);
								}

								readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Info4_" + CurrentProfileIndex.ToString());
								if (!string.IsNullOrEmpty(readProfile))
								{
									MainData.SetRegKey("LED", "MB_JARGB_V2_Info4", readProfile);
								}

								readProfile = MainData.GetRegKey("LED", "MB_JARGB_V2_Advanced4_" + CurrentProfileIndex.ToString());
								if (!string.IsNullOrEmpty(readProfile))
								{
									MainData.SetRegKey("LED", "MB_JARGB_V2_Advanced4", readProfile);
								}

								MainData.SetRegKey("LED", "MB_JARGB_V2", "SetJARGB_V2_4");

								System.Threading.Thread.Sleep(10);
							}
						}
						else
						{
							if (bJargbV2Apply.Equals(true))
							{
								MainData.SetSubSyncStatus(MainData.List_PartItem[dIndex].MainDevice, 2, MainData.List_PartItem[dIndex].Index);
							}
							else
							{
								MainData.SetSubSyncStatus(MainData.List_PartItem[CurrentPartIndex].MainDevice, 2, MainData.List_PartItem[CurrentPartIndex].Index);
							}
						}
					}
				}
				#region Save Profile(ML3.cfg)
				// Profile saving is skipped on a NUC126_MB800 board when bleaveallsync is set and
				// the tag contains MB. In that case bleaveallsync is cleared unless the tag also
				// contains All. Every other case saves the device settings and the profile.
				if (bleaveallsync && CurrentPartTag.Contains("MB") && MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800)
				{
					if (CurrentPartTag.Contains("All") == false && bleaveallsync == true)
						bleaveallsync = false;
				}
				else
				{
					SaveProfile_Device();
					profileFunction.SaveProfile(CurrentProfileIndex, false);
				}
				#endregion

				// Short pause before the apply-click watcher is started.
				System.Threading.Thread.Sleep(30);

				if (bApplyClick)
				{
					// The watcher task polls ML_UI_Apply every 30 ms and clears bApplyClick only
					// once the value reads False. This method does not wait for the task.
					Task.Factory.StartNew(() =>
					{
						while (MainData.GetRegKey("LED", "ML_UI_Apply") != "False")
						{
							Thread.Sleep(30);
						}

						bApplyClick = false;
					});
				}
			}
		#endregion SynchronizeApplyData

			// Reserved
			bGK50_CustApply = false;
			// Reset of the flags set at the start of the method; both branches reach this point.
			bGK30_CustApply = false;
			bGK71_CustApply = false;
			bStrike600_CustApply = false;


			// Closing UI action, queued without waiting. It lists the tags of every button whose
			// sync box is ticked, raises per-device all-sync flags from those tags, stores the
			// list, hides the loading mask and clears bSyncApplyDataRun.
			System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
				{

					string artaarygName = "";
					// Each ticked tag is followed by a comma. The checks below use substring tests
					// on the whole list, so an identifier found anywhere in any ticked tag counts.
					for (int i = 0; i < StackButtonArray.Length; i++)
					{
						if (StackButtonArray[i] != null)
						{
							if (StackButtonArray[i].SyncCheck.IsChecked.GetValueOrDefault())
							{
								artaarygName = artaarygName + StackButtonArray[i].stack_button.Tag.ToString() + ",";
							}
						}
					}

					// The ABL button sits outside StackButtonArray, so its tag is appended
					// separately.
					if (Style_Button_ABLdevice.SyncCheck.IsChecked.GetValueOrDefault())
						artaarygName = artaarygName + Style_Button_ABLdevice.stack_button.Tag.ToString() + ",";

					// PerKey_AllSync is set to 1 when any of these identifiers, or
					// Class_26Zone.DeviceID, appears in the list. An MB tag on a NUC126_MB800
					// board, and an SPB tag for two named systems, also set it. Nothing in this
					// method writes 0 to it.
					if (artaarygName.Contains("VID_1462&PID_1565") ||
						artaarygName.Contains("VID_1462&PID_1601") ||
						artaarygName.Contains("VID_0DB0&PID_1602") ||
						artaarygName.Contains("VID_0DB0&PID_1604") ||
						artaarygName.Contains("VID_0DB0&PID_1606") ||
						artaarygName.Contains("VID_0DB0&PID_1608") ||
						artaarygName.Contains("VID_0DB0&PID_2633") ||
						artaarygName.Contains("VID_1462&PID_1603") ||
						artaarygName.Contains("VID_0DB0&PID_1607") ||
            artaarygName.Contains("VID_0DB0&PID_1801") ||
            artaarygName.Contains("VID_0DB0&PID_2654") ||
            artaarygName.Contains(Class_26Zone.DeviceID))
						MainData.SetRegKey("LED", "PerKey_AllSync", "1");

					if (artaarygName.Contains("Style_Button_MB"))
					{
						if (MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800)
						{
							MainData.SetRegKey("LED", "PerKey_AllSync", "1");
						}
					}

					if (artaarygName.Contains("Style_Button_SPB"))
					{
						if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI" || MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
						{
							MainData.SetRegKey("LED", "PerKey_AllSync", "1");
						}
					}
					if (artaarygName.Contains("Style_Button_VGA"))
					{
						int index = -1;
						// The VGA flag needs an item whose ItemType contains V0, found at a
						// position above 0 and using an ITE10 chip. FindIndex returns -1 when
						// there is no such item.
						index = MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("V0"));
						if (index > 0)
						{
							if (MainData.List_PartItem[index].Chipest[0] == EnumChipest.ITE10)
							{
								MainData.SetRegKey("LED", "bAllSync_VGA", "1");
							}
						}
					}
					if (artaarygName.Contains("Style_Button_PSU"))
					{
						// The PSU, cube-fan and dock flags likewise require an item with the
						// matching ItemType (T16, T09 or T17) at a position above 0.
						if (MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("T16")) > 0)
						{
							MainData.SetRegKey("LED", "bAllSync_PSU", "1");
						}
					}

					if (artaarygName.Contains("Style_Button_BlocksFan"))
					{
						if (MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("T09")) > 0)
							MainData.SetRegKey("LED", "bAllSync_CubeFan", "1");
					}

					// Device-class identifiers are matched here without regard to case, while the
					// other checks use case-sensitive Contains.
					if (artaarygName.IndexOf(Class_STRIKE_PRO_WIRELESS.DeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
						MainData.SetRegKey("LED", "bAllSync_" + Class_STRIKE_PRO_WIRELESS.MKTName, "1");

					if (artaarygName.IndexOf(Class_STRIKE_700_WIRELESS_8K_HE.DeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
					{
						MainData.SetRegKey("LED", "bAllSync_" + Class_STRIKE_700_WIRELESS_8K_HE.MKTName, "1");
					}
					if (artaarygName.Contains("Style_Button_MouseDock"))
					{
						if (MainData.List_PartItem.FindIndex(x => x.ItemType.Contains("T17")) > 0)
							MainData.SetRegKey("LED", "bAllSync_Dock", "1");
					}
					// Each of these groups sets its own flag to 1 when one of its identifiers
					// appears in the list.
					if (artaarygName.Contains("VID_0DB0&PID_0D51") ||
						artaarygName.Contains("VID_0DB0&PID_0D5B"))
						MainData.SetRegKey("LED", "GM51_AllSync", "1");

					if (artaarygName.Contains("VID_0DB0&PID_87CF"))
						MainData.SetRegKey("LED", "VERSA300Elite_AllSync", "1");

					if (artaarygName.Contains(Class_VERSA_WIRELESS_MLG_EDITION.DeviceID))
						MainData.SetRegKey("LED", "VERSA_WIRELESS_MLG_EDITION_AllSync", "1");

					if (artaarygName.Contains(Class_VERSA_PRO_WIRELESS.DeviceID))
						MainData.SetRegKey("LED", "bAllSync_" + Class_VERSA_PRO_WIRELESS.MKTName, "1");

					if (artaarygName.Contains(Class_VERSA_300_WIRELESS_8K.DeviceID))
                            MainData.SetRegKey("LED", "bAllSync_" + Class_VERSA_300_WIRELESS_8K.MKTName, "1");

          if (artaarygName.Contains("VID_0DB0&PID_40C1") ||
              artaarygName.Contains("VID_0DB0&PID_4C42") ||
              artaarygName.Contains("VID_0DB0&PID_EA38"))
						MainData.SetRegKey("LED", "Liberator_AllSync", "1");

          if (artaarygName.Contains("VID_1462&PID_3FA4"))
            MainData.SetRegKey("LED", "Monitor_AllSync", "1");

					// AllSyncChan receives the full comma-terminated tag list, which is empty when
					// no box is ticked.
					MainData.SetRegKey("LED", "AllSyncChan", artaarygName);

					// If the loading canvas is shown, the pop-up mask is hidden through
					// DataCenter, the canvas is hidden and the storyboard is stopped.
					if (Canvas_Loading.Visibility == Visibility.Visible)
					{
						DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
						Canvas_Loading.Visibility = Visibility.Hidden;
						story.Stop();
					}

					// Cleared here, on the dispatcher, as the last step of the apply.
					bSyncApplyDataRun = false;
				}));
		}
	}
}
