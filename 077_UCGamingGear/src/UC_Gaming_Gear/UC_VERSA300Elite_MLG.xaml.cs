/*
 * Runs the device page for a mouse that may be connected by cable or through a dongle:
 * Usercontrolload sets it up, UsercontrolUnload tears it down, UC_ProfileandMacroModule_Load wires
 * the rename lists, DataIn_Battery shows battery state, and Illumination refreshes the DPI stage.
 * Usercontrolload touches controls only through Dispatcher.Invoke and blocks on Task.Wait and
 * Thread.Sleep. It picks the sync command and battery subscription by MouseType, reads profile,
 * firmware and battery from the device, then loads names on a task before binding the lists. Names
 * live in two arrays: DeviceNameData keeps what the user typed, with "" meaning the default, and
 * DeviceNameData_Show keeps the display text with localized numbered defaults filled in.
 * UserControl_Unloaded runs UsercontrolUnload on its own thread; that method drops the battery
 * handler, stops the threads and closes the device.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear
{
	public partial class UC_VERSA300Elite_MLG : UserControl
	{
		/// <summary>
		/// Steps run in a fixed order: stop the reset thread, set sync and battery subscription by
		/// connection type, load the picture, init the device if needed, enable remote control,
		/// read profile and battery, show the version, then load names and bind the lists. Any
		/// exception lands in the outer catch, which logs only the message and leaves firstload
		/// unchanged.
		/// </summary>
		private void Usercontrolload()
		{
			try
			{
				DataCenter._MainWindow.ProgramLogMessagePrint("------------------------------------------------------------------------------------------------------------------------------------");
				DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.MouseType.ToString() + "Page initialization");
				DataCenter._MainWindow.ProgramLogMessagePrint("------------------------------------------------------------------------------------------------------------------------------------");
				// A reset thread still running is aborted and cleared before the page reads the
				// device again.
				if (Thread_Reset != null)
				{
					if (Thread_Reset.IsAlive)
					{
						Thread_Reset.Abort();
					}
					Thread_Reset = null;
				}
				// The sleep-mode canvas starts visible. The cable branch hides it and the dongle
				// branch shows it, so for any other MouseType it stays visible and no battery
				// handler is attached.
				Dispatcher.Invoke(delegate
				{
					Canvas_LEDSleepMode.Visibility = Visibility.Visible;
				});
				MainWindow.EnumMouseType mouseType2 = DataCenter._MainWindow.MouseType;
				MainWindow.EnumMouseType enumMouseType = mouseType2;
				// Each load adds one Handler_Battery subscription and UsercontrolUnload removes
				// one, so a load and unload pair leaves none behind.
				if (enumMouseType != MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse)
				{
					if (enumMouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle)
					{
						// Cable and dongle send the same command with different argument strings;
						// UsercontrolUnload sends the same command with an empty string.
						DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "E52E");
						Dispatcher.Invoke(delegate
						{
							Canvas_LEDSleepMode.Visibility = Visibility.Visible;
						});
						DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Handler_Battery += DataIn_Battery;
					}
				}
				else
				{
					DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "BB4B");
					Dispatcher.Invoke(delegate
					{
						Canvas_LEDSleepMode.Visibility = Visibility.Hidden;
					});
					DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Handler_Battery += DataIn_Battery;
				}
				// The picture has its own try, so a missing or unreadable image file is logged and
				// initialization goes on.
				try
				{
					Dispatcher.Invoke(delegate
					{
						BitmapImage bitmapImage = new BitmapImage();
						bitmapImage.BeginInit();
						// OnLoad reads the whole file during EndInit, so the file is not held open
						// after loading.
						bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
						bitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Mouse\\VERSA300ELITE\\Versa300ELITE_MLG.png", UriKind.Relative);
						bitmapImage.EndInit();
						VERSA300ELITE_png.Stretch = Stretch.Fill;
						VERSA300ELITE_png.Source = bitmapImage;
					});
				}
				catch (Exception ex)
				{
					DataCenter._MainWindow.ErrorLogMessagePrint("Load VERSA 300 ELITE MLG Image", ex);
				}
				// Init runs only when no read thread exists. UsercontrolUnload aborts and nulls
				// Thread_ReadInput, so a page shown again after an unload initializes the device
				// again.
				if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Thread_ReadInput == null)
				{
					DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.MouseType.ToString() + "Device Init");
					DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Init();
				}
				DataCenter._MainWindow.ProgramLogMessagePrint("Read Profile");
				// Remote control is enabled before the profile read. The Profile value read here
				// later becomes the selected index of the profile list.
				DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.EnableRemoteControl();
				DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetProfile();
				DataCenter._MainWindow.ProgramLogMessagePrint("Read FW version and battery value");
				MainWindow.EnumMouseType mouseType = DataCenter._MainWindow.MouseType;
				MainWindow.EnumMouseType enumMouseType2 = mouseType;
				// The IsDongle flag follows the connection type; for any other MouseType no
				// battery value is requested.
				if (enumMouseType2 != MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse)
				{
					if (enumMouseType2 == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle)
					{
						DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetBattery(IsDongle: true);
					}
				}
				else
				{
					DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetBattery(IsDongle: false);
				}
				Dispatcher.Invoke(delegate
				{
					// If the resource is missing, "as string" yields null, and string
					// concatenation treats null as empty, so the label shows just the version.
					Label_Version.Text = TryFindResource("T_String_FWVersion") as string + DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Version;
				});
				DataCenter._MainWindow.ProgramLogMessagePrint("Finish，current FW version : " + DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Version);
				DataCenter._MainWindow.ProgramLogMessagePrint("set Marco and Profile name list");
				// Both lists are detached while the task below rewrites the name arrays, and are
				// bound again after it ends.
				Dispatcher.Invoke(delegate
				{
					MacroModule.SetItemsSource(null);
					ProfileModule.SetItemsSource(null);
				});
				// devicename holds "VERSA300Elite" once UC_ProfileandMacroModule_Load has run. Old
				// per-connection folders such as GearPath + SID + "_VERSA300Elite_Mouse" and
				// "..._Dongle" are merged into GearPath + SID + "_VERSA300Elite". After that,
				// names come either from legacy text files or from the saved JSON.
				Task nameTask = Task.Run(delegate
				{
					// The current Windows user's SID is part of the folder name, so each account
					// keeps its own names.
					string value = WindowsIdentity.GetCurrent().User.Value;
					if (Directory.Exists(DataCenter._MainWindow.GearPath + value + "_" + devicename + "_Mouse") || Directory.Exists(DataCenter._MainWindow.GearPath + value + "_" + devicename + "_Dongle"))
					{
						string text = DataCenter._MainWindow.GearPath + value + "_" + devicename;
						string path = text + "\\" + devicename + ".json";
						string text2 = text + "_Mouse";
						string text3 = text + "_Dongle";
						if (!Directory.Exists(text))
						{
							Directory.CreateDirectory(text);
						}
						string text4 = text2 + "\\" + devicename + "_Mouse.json";
						// The Mouse JSON wins over the Dongle JSON. Whichever is copied is renamed
						// to devicename + ".json" in the merged folder.
						if (File.Exists(text4))
						{
							File.Copy(text4, path, overwrite: true);
							DataCenter._MainWindow.ProgramLogMessagePrint("Exist Mouse.josn, Copy Mouse.json to new dir");
						}
						else if (Directory.Exists(text3))
						{
							string text5 = text3 + "\\" + devicename + "_Dongle.json";
							if (File.Exists(text5))
							{
								File.Copy(text5, path, overwrite: true);
							}
							DataCenter._MainWindow.ProgramLogMessagePrint("Doesn't exist Mouse.josn, Copy Dongle.json to new dir");
						}
						// Both old folders are deleted after the copy, so a Dongle JSON is lost
						// only when the Mouse folder also held its JSON.
						if (Directory.Exists(text2))
						{
							Directory.Delete(text2, recursive: true);
							DataCenter._MainWindow.ProgramLogMessagePrint("Delete Mouse.json old dir");
						}
						if (Directory.Exists(text3))
						{
							Directory.Delete(text3, recursive: true);
							DataCenter._MainWindow.ProgramLogMessagePrint("Delete Dongle.json old dir");
						}
					}
					// The merged folder exists here only if it was created above or by an earlier
					// run. Otherwise names are built from legacy files under GearPath + MouseType
					// + "\\".
					if (!Directory.Exists(DataCenter._MainWindow.GearPath + value + "_" + devicename))
					{
						// The legacy macro file holds one name per line and 30 lines are read. An
						// empty line leaves the DeviceNameData entry alone and shows the numbered
						// default; for example, an empty third line gives Show[2] = macro prefix +
						// " 3".
						if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
						{
							using (StreamReader streamReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
							{
								for (int i = 1; i <= 30; i++)
								{
									string text6 = streamReader.ReadLine();
									if (text6 != "")
									{
										DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData.MacroName[i - 1] = text6;
										DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.MacroName[i - 1] = text6;
									}
									else
									{
										DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.MacroName[i - 1] = TryFindResource("T_String_Macro_") as string + " " + i;
									}
								}
								streamReader.Close();
							}
						}
						else
						{
							for (int j = 1; j <= 30; j++)
							{
								DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.MacroName[j - 1] = TryFindResource("T_String_Macro_") as string + " " + j;
							}
						}
						if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
						{
							using (StreamReader streamReader2 = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
							{
								// The legacy profile file works the same way with 3 lines: k runs
								// from 1 to 3 and fills indexes 0 to 2.
								for (int k = 1; k < 4; k++)
								{
									string text7 = streamReader2.ReadLine();
									if (text7 != "")
									{
										DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData.ProfileName[k - 1] = text7;
										DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.ProfileName[k - 1] = text7;
									}
									else
									{
										DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.ProfileName[k - 1] = TryFindResource("T_String_Profile_") as string + " " + k;
									}
								}
								streamReader2.Close();
							}
						}
						else
						{
							for (int l = 1; l < 4; l++)
							{
								DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.ProfileName[l - 1] = TryFindResource("T_String_Profile_") as string + " " + l;
							}
						}
						// Only DeviceNameData is saved, so the stored copy keeps empty entries for
						// defaults rather than the localized text.
						NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData);
					}
					else
					{
						// Saved JSON is used as is. Each empty entry becomes a numbered default in
						// the shown arrays; for example, MacroName[4] == "" shows prefix + " 5".
						// Fixed sizes of 30 macros and 3 profiles are assumed.
						DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData = NameDataManagement.GetNameData(devicename);
						for (int m = 0; m < 30; m++)
						{
							if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData.MacroName[m] != "")
							{
								DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.MacroName[m] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData.MacroName[m];
							}
							else
							{
								DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.MacroName[m] = TryFindResource("T_String_Macro_") as string + " " + (m + 1);
							}
						}
						for (int n = 0; n < 3; n++)
						{
							if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData.ProfileName[n] != "")
							{
								DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.ProfileName[n] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData.ProfileName[n];
							}
							else
							{
								DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.ProfileName[n] = TryFindResource("T_String_Profile_") as string + " " + (n + 1);
							}
						}
					}
				});
				// Waits for the name task; a failed task is logged and ends the wait too.
				try
				{
					nameTask.Wait();
				}
				catch (AggregateException)
				{
					DataCenter._MainWindow.ErrorLogMessagePrint("Load name data", nameTask.Exception);
				}
				Dispatcher.Invoke(delegate
				{
					// The lists are rebound only after the task has ended, so they never show
					// arrays that are half filled.
					ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.ProfileName);
				});
				Dispatcher.Invoke(delegate
				{
					MacroModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.MacroName);
					MacroModule.SetSelectedIndex(0);
					// The selected profile index is the Profile value read by GetProfile above.
					ProfileModule.SetSelectedIndex(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile);
					Macro_Apply.Visibility = Visibility.Hidden;
					Button_Apply.Visibility = Visibility.Visible;
				});
				Dispatcher.Invoke(delegate
				{
					RadioButton_Buttons.IsChecked = true;
					RadioButton_ButtonSetting1.IsChecked = true;
					OSD_Alert_Message.Visibility = Visibility.Hidden;
					ComboBox_1_Multimedia.SelectedIndex = 0;
					ComboBox_1_DPIButton.SelectedIndex = 0;
					ComboBox_1_MouseButton.SelectedIndex = 0;
				});
				// The loading popup stays up until any running Thread_Profile ends. The check
				// repeats every 10 ms on the calling thread, so if that thread never ends, this
				// method never returns.
				while (Thread_Profile != null && Thread_Profile.IsAlive)
				{
					Thread.Sleep(10);
				}
				Dispatcher.Invoke(delegate
				{
					DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
				});
				// firstload is cleared only when every step above has finished without an
				// exception.
				firstload = false;
				DataCenter._MainWindow.ProgramLogMessagePrint("Page init Finish");
			}
			catch (Exception ex2)
			{
				DataCenter._MainWindow.ErrorLogMessagePrint(" [VERSA300Elite Usercontrolload ERROR] | " + ex2.Message);
			}
		}

		/// <summary>
		/// Each unload starts UsercontrolUnload on a new thread. A previous unload thread that is
		/// still alive is aborted first, so only the newest one keeps running.
		/// </summary>
		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			if (Thread_VERSA300Elite_Unload == null)
			{
				Thread_VERSA300Elite_Unload = new Thread(UsercontrolUnload);
				Thread_VERSA300Elite_Unload.Start();
				return;
			}
			if (Thread_VERSA300Elite_Unload.IsAlive)
			{
				Thread_VERSA300Elite_Unload.Abort();
			}
			Thread_VERSA300Elite_Unload = null;
			Thread_VERSA300Elite_Unload = new Thread(UsercontrolUnload);
			Thread_VERSA300Elite_Unload.Start();
		}

		/// <summary>
		/// Teardown order matters. Battery feedback and the handler go first so no further UI
		/// updates arrive. Then the read thread stops, sync is cleared with an empty argument,
		/// Thread_Mouse and the load thread stop, and the device closes last. Nulling
		/// Thread_ReadInput is what makes the next Usercontrolload call Init.
		/// </summary>
		private void UsercontrolUnload()
		{
			try
			{
				DataCenter._MainWindow.ProgramLogMessagePrint("Page close");
				// With ReadFeedbackData false, Illumination skips its DPI read.
				ReadFeedbackData = false;
				DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Handler_Battery -= DataIn_Battery;
				if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Thread_ReadInput != null)
				{
					if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Thread_ReadInput.IsAlive)
					{
						DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Thread_ReadInput.Abort();
					}
					DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Thread_ReadInput = null;
				}
				DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
				if (DataCenter._MainWindow.Thread_Mouse != null)
				{
					if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
					{
						DataCenter._MainWindow.Thread_Mouse.Abort();
					}
					DataCenter._MainWindow.Thread_Mouse = null;
				}
				if (Thread_VERSA300Elite_load != null)
				{
					if (Thread_VERSA300Elite_load.IsAlive)
					{
						Thread_VERSA300Elite_load.Abort();
					}
					Thread_VERSA300Elite_load = null;
				}
				DataCenter._MainWindow.ProgramLogMessagePrint("Device Close");
				DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.CloseDevice();
				DataCenter._MainWindow.ProgramLogMessagePrint("Page close finish");
			}
			catch (Exception ex)
			{
				DataCenter._MainWindow.ErrorLogMessagePrint(" [VERSA300Elite UsercontrolUnload ERROR] | " + ex.Message);
			}
		}

		/// <summary>
		/// Event handlers are added only once. b_return is set at the end, so later calls return at
		/// once instead of attaching duplicate handlers. devicename is also fixed here and is the
		/// key for all name-data loads and saves.
		/// </summary>
		private void UC_ProfileandMacroModule_Load()
		{
			if (b_return)
			{
				return;
			}
			devicename = "VERSA300Elite";
			// While a profile is being renamed, the macro list and the macro-record checkbox are
			// disabled, so only one list is edited at a time.
			ProfileModule.EditModeEntered += delegate
			{
				IsEdit = true;
				ProfileModule.Border_Disable_Rename.Visibility = Visibility.Visible;
				MacroModule.IsEnabled = false;
				CheckBox_MacroRecord.IsEnabled = false;
			};
			ProfileModule.SaveRequested += delegate(object s, ProfileEventArgs args)
			{
				IsEdit = false;
				// A name equal to the numbered default is stored as empty in DeviceNameData, so
				// it keeps following the localized default. The shown list still gets the new
				// text.
				if (args.NewName != (TryFindResource("T_String_Profile_") as string) + " " + (args.SelectedIndex + 1))
				{
					DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData.ProfileName[args.SelectedIndex] = args.NewName;
				}
				else
				{
					DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData.ProfileName[args.SelectedIndex] = "";
				}
				// The shown list always gets NewName, even when DeviceNameData stores "" for a
				// default name.
				DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.NewName;
				NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData);
				// The list is detached and bound again to the same array so it shows the changed
				// entry, and then the edited index is selected again.
				ProfileModule.SetItemsSource(null);
				ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.ProfileName);
				ProfileModule.SetSelectedIndex(args.SelectedIndex);
				ProfileModule.Border_Disable_Rename.Visibility = Visibility.Hidden;
				MacroModule.HideOverlay();
				BottomLine.Visibility = Visibility.Hidden;
				MacroModule.IsEnabled = true;
				CheckBox_MacroRecord.IsEnabled = true;
			};
			// Cancel only puts OldName back into the shown array. DeviceNameData is untouched and
			// nothing is saved.
			ProfileModule.CancelRequested += delegate(object s, ProfileEventArgs args)
			{
				IsEdit = false;
				DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.OldName;
				ProfileModule.SetItemsSource(null);
				ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.ProfileName);
				ProfileModule.SetSelectedIndex(args.SelectedIndex);
				ProfileModule.Border_Disable_Rename.Visibility = Visibility.Hidden;
				MacroModule.HideOverlay();
				BottomLine.Visibility = Visibility.Hidden;
				MacroModule.IsEnabled = true;
				CheckBox_MacroRecord.IsEnabled = true;
			};
			ProfileModule.ProfileSelectionChanged += ComboBox_Profile_SelectionChanged;
			MacroModule.EditModeEntered += delegate
			{
				IsEdit = true;
				VERSA300Elite_Button_Macro_Editor.Visibility = Visibility.Hidden;
				// The rename box fills 850 units minus both button widths; for example, Save at 80
				// and Cancel at 70 give a width of 700.
				MacroModule.TextBox_RenameMacro.Width = 850.0 - MacroModule.Button_RenameMacro_Save.ActualWidth - MacroModule.Button_RenameMacro_Cancel.ActualWidth;
				BottomLine.Visibility = Visibility.Visible;
				ProfileModule.IsEnabled = false;
				CheckBox_MacroRecord.IsEnabled = false;
				// Z-index 99 lifts the macro module above its siblings during editing; Save and
				// Cancel set it back to 0.
				Panel.SetZIndex(MacroModule, 99);
			};
			MacroModule.SaveRequested += delegate(object s, MacroRenameEventArgs args)
			{
				IsEdit = false;
				// The same default rule as for profiles applies. With macro prefix R, a new name
				// "R 3" at index 2 is stored as "".
				if (args.NewName != (TryFindResource("T_String_Macro_") as string) + " " + (args.SelectedIndex + 1))
				{
					DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData.MacroName[args.SelectedIndex] = args.NewName;
				}
				else
				{
					DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData.MacroName[args.SelectedIndex] = "";
				}
				DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.MacroName[args.SelectedIndex] = args.NewName;
				NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData);
				MacroModule.SetItemsSource(null);
				MacroModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.MacroName);
				MacroModule.SetSelectedIndex(args.SelectedIndex);
				VERSA300Elite_Button_Macro_Editor.Visibility = Visibility.Visible;
				BottomLine.Visibility = Visibility.Hidden;
				ProfileModule.IsEnabled = true;
				CheckBox_MacroRecord.IsEnabled = true;
				Panel.SetZIndex(MacroModule, 0);
				// Only Save calls UIButtonStringChange, after the new name is stored; Cancel
				// leaves the stored names as they were.
				UIButtonStringChange();
			};
			MacroModule.CancelRequested += delegate(object s, MacroRenameEventArgs args)
			{
				IsEdit = false;
				DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.MacroName[args.SelectedIndex] = args.OldName;
				MacroModule.SetItemsSource(null);
				MacroModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.MacroName);
				MacroModule.SetSelectedIndex(args.SelectedIndex);
				VERSA300Elite_Button_Macro_Editor.Visibility = Visibility.Visible;
				BottomLine.Visibility = Visibility.Hidden;
				ProfileModule.IsEnabled = true;
				CheckBox_MacroRecord.IsEnabled = true;
				Panel.SetZIndex(MacroModule, 0);
			};
			MacroModule.MacroSelectionChanged += ComboBox_MacroSwitch_SelectionChanged;
			b_return = true;
		}

		/// <summary>
		/// The device raises this handler, and every control access goes through Dispatcher.Invoke.
		/// A log line is written only on the first call, when both _prev fields are null, or when
		/// the level or charging state changes. The battery text is updated on every call.
		/// </summary>
		private void DataIn_Battery(object sender, EventArgs e)
		{
			Dispatcher.Invoke(delegate
			{
				int battery_cur = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Battery_cur;
				bool isCharging = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.IsCharging;
				if (!_prevBattery.HasValue || !_prevIsCharging.HasValue || _prevBattery.Value != battery_cur || _prevIsCharging.Value != isCharging)
				{
					DataCenter._MainWindow.ProgramLogMessagePrint("Get Battery value reply : " + battery_cur + "%");
				}
				Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Battery_cur.ToString();
				try
				{
					switch (DataCenter._MainWindow.MouseType)
					{
					// On cable, the charging icon is always shown. Matching device cards get only
					// the level, with no charging flag.
					case MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse:
						UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
						UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
						if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
						{
							foreach (UC_DeviceCard child in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
							{
								if (child.DeviceType == MainWindow.EnumDeviceType.Mouse && child.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse)
								{
									child.SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Battery_cur);
								}
							}
						}
						break;
					case MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle:
						if (!DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.IsCharging)
						{
							UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Hidden;
							UI_Button_Battery_Icon.Visibility = Visibility.Visible;
							// Icons by level: 0 is empty, 81 and up is full, 61–80 uses the 80
							// icon, 41–60 the 60 icon, 21–40 the 40 icon, and 1–20 the 20 icon.
							// For example, 55 shows the 60 icon. A negative value leaves the
							// current icon in place.
							if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Battery_cur == 0)
							{
								UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
							}
							else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Battery_cur > 80)
							{
								UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
							}
							else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Battery_cur > 60)
							{
								UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
							}
							else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Battery_cur > 40)
							{
								UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
							}
							else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Battery_cur > 20)
							{
								UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
							}
							else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Battery_cur >= 1)
							{
								UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
							}
						}
						else
						{
							// InvokeAsync queues the icon swap, so it runs after this delegate
							// ends rather than at once.
							Dispatcher.InvokeAsync(delegate
							{
								UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
								UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
							});
						}
						// Dongle cards get both the level and the charging flag, unlike cable
						// cards.
						if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
						{
							foreach (UC_DeviceCard child2 in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
							{
								if (child2.DeviceType == MainWindow.EnumDeviceType.Mouse && child2.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle)
								{
									child2.SetBattery(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Battery_cur, DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.IsCharging);
								}
							}
						}
						break;
					}
				}
				catch (Exception ex)
				{
					DataCenter._MainWindow.ErrorLogMessagePrint("\tDevice : " + DataCenter._MainWindow.MouseType.ToString() + "\n\tFunction : DataIn_Battery\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
				}
				// The previous values are stored even when the switch threw, because the catch
				// sits inside this delegate.
				_prevBattery = battery_cur;
				_prevIsCharging = isCharging;
			});
		}

		private void LowbatteryIconShow()
		{
		}

		/// <summary>
		/// Illumination sets the two flags and returns for any other mouse type. When feedback
		/// reading is on, it reads the DPI level; if that differs from the stored level, it reads
		/// DPI values again and updates the stage on the UI thread. For example, stored level 2 and
		/// reported level 3 show stage 3 and store 3, so the next call finds no difference until
		/// the level changes again.
		/// </summary>
		public void Illumination()
		{
			try
			{
				Illumination_Status = true;
				Re_Illumination = false;
				if (DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle && DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse)
				{
					return;
				}
				if (ReadFeedbackData)
				{
					DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetDPILevel();
					if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel_cur != DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel)
					{
						if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Mouse && DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle)
						{
							return;
						}
						DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.EnableRemoteControl();
						DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetDPIValue();
						Dispatcher.Invoke(delegate
						{
							SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel_cur);
							// In the chained assignment, DPILevel_temp gets DPILevel_cur first,
							// and DPILevel then takes the same value. Copying DPIData_Int into its
							// temp copy next keeps the temp state matched to the device.
							DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel = (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel_cur);
							DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPIData_Int_temp = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPIData_Int;
						});
					}
				}
			}
			catch (Exception ex)
			{
				DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : Illumination\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
			}
		}
	}
}
