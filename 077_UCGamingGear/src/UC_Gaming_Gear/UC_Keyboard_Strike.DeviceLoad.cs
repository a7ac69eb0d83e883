/*
 * Loads the keyboard control's state from the attached keyboard and from per-user name files on
 * disk, then sets up the page to match. The keyboard's language picks the key-map XML and which
 * layout image is shown, and the keyboard type picks the battery query, the sync command and the
 * sleep-mode controls. A background task moves old per-connection folders into one merged folder
 * and fills DeviceNameData (names the user set, blank when unset) and DeviceNameData_Show (display
 * names with numbered fallbacks). The profile and macro combo boxes are then bound to the display
 * names. App-shortcut paths for the current profile are read last.
 */
using HidSharp;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SharpDX.XInput;
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Resources;
using System.Runtime.Serialization.Json;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear
{
	public partial class UC_Keyboard_Strike : UserControl
	{
		/// <summary>
		/// Sets up the control from the device, the name files and the shortcut file. UI elements
		/// are touched only inside Dispatcher.Invoke, which runs the delegate on the UI thread and
		/// waits for it to finish, so the device calls and file reads can run on the calling
		/// thread. Any exception thrown in the body is caught once at the end and written to the
		/// log.
		/// </summary>
		private void Usercontrolload()
		{
			try
			{
				// UCLoad is true while loading is under way and is set back to false only at the
				// end of the try block.
				this.UCLoad = true;
				Application.Current.Dispatcher.Invoke(delegate
				{
					this.UC_ProfileandMacroModule_Load();
				});
				// Init runs before Language is read below, so both the key-map choice and the
				// layout choice use the value it leaves.
				DataCenter._MainWindow.Device_Keyboard_Strike.Init();
				// US and JP share LoadXML and EU uses LoadXML_UK. Any other language, KR included,
				// loads no XML here.
				if (DataCenter._MainWindow.Device_Keyboard_Strike.Language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.US)
				{
					DataCenter._MainWindow.Scan2Hid.LoadXML();
				}
				else if (DataCenter._MainWindow.Device_Keyboard_Strike.Language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU)
				{
					DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
				}
				else if (DataCenter._MainWindow.Device_Keyboard_Strike.Language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP)
				{
					DataCenter._MainWindow.Scan2Hid.LoadXML();
				}
				// All three layout canvases and both language combo boxes are hidden first, so the
				// language branches below only need to show their own set.
				base.Dispatcher.Invoke(delegate
				{
					this.Strike_Pro_US.Visibility = Visibility.Hidden;
					this.Strike_Pro_EU.Visibility = Visibility.Hidden;
					this.Strike_Pro_JP.Visibility = Visibility.Hidden;
					this.Strike_Pro_ComboBox_LanguageUS.Visibility = Visibility.Hidden;
					this.Strike_Pro_ComboBox_LanguageEU.Visibility = Visibility.Hidden;
				});
				// These handlers are attached ahead of the device queries further down.
				DataCenter._MainWindow.Device_Keyboard_Strike.Handler_Battery += this.DataIn_Battery;
				DataCenter._MainWindow.Device_Keyboard_Strike.Handler_MKey += this.DataIn_MKey;
				DataCenter._MainWindow.Device_Keyboard_Strike.Handler_ScrollButton += this.DataIn_ScrollButton;
				if (DataCenter._MainWindow.Device_Keyboard_Strike.Language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.US)
				{
					MainWindow.EnumKeyboardType keyboardType = DataCenter._MainWindow.KeyboardType;
					if (keyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard || keyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Dongle)
					{
						base.Dispatcher.Invoke(delegate
						{
							BitmapImage bitmapImage = new BitmapImage();
							bitmapImage.BeginInit();
							// OnLoad reads the whole image when EndInit runs, so the file is not
							// held open afterward.
							bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
							bitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\strike Pro_104.png", UriKind.Relative);
							bitmapImage.EndInit();
							this.Strike_Pro_US_Base_png.Stretch = Stretch.Fill;
							this.Strike_Pro_US_Base_png.Source = bitmapImage;
							this.Strike_Pro_US.Visibility = Visibility.Visible;
							this.Strike_Pro_ComboBox_LanguageUS.Visibility = Visibility.Visible;
							this.Strike_Pro_ComboBox_LanguageUS.SelectedIndex = 0;
						});
					}
				}
				else if (DataCenter._MainWindow.Device_Keyboard_Strike.Language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU)
				{
					MainWindow.EnumKeyboardType keyboardType = DataCenter._MainWindow.KeyboardType;
					if (keyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard || keyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Dongle)
					{
						base.Dispatcher.Invoke(delegate
						{
							BitmapImage bitmapImage = new BitmapImage();
							bitmapImage.BeginInit();
							bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
							bitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\STRIKEPRO\\StrikePro_105.png", UriKind.Relative);
							bitmapImage.EndInit();
							this.Strike_Pro_EU_Base_png.Stretch = Stretch.Fill;
							this.Strike_Pro_EU_Base_png.Source = bitmapImage;
							this.Strike_Pro_EU.Visibility = Visibility.Visible;
							this.Strike_Pro_ComboBox_LanguageEU.Visibility = Visibility.Visible;
							this.Strike_Pro_ComboBox_LanguageEU.SelectedIndex = 0;
						});
					}
				}
				else if (DataCenter._MainWindow.Device_Keyboard_Strike.Language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP)
				{
					// JP gets a base image plus a second image in Strike_Pro_JP_png, and unlike US
					// and EU no language combo box is made visible.
					MainWindow.EnumKeyboardType keyboardType = DataCenter._MainWindow.KeyboardType;
					if (keyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard || keyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Dongle)
					{
						base.Dispatcher.Invoke(delegate
						{
							BitmapImage bitmapImage = new BitmapImage();
							bitmapImage.BeginInit();
							bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
							bitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike\\img_strikeprozero_108.png", UriKind.Relative);
							bitmapImage.EndInit();
							this.Strike_Pro_JP_Base_png.Stretch = Stretch.Fill;
							this.Strike_Pro_JP_Base_png.Source = bitmapImage;
							BitmapImage bitmapImage2 = new BitmapImage();
							bitmapImage2.BeginInit();
							bitmapImage2.CacheOption = BitmapCacheOption.OnLoad;
							bitmapImage2.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike\\img_strikeprozero_108_jp.png", UriKind.Relative);
							bitmapImage2.EndInit();
							this.Strike_Pro_JP_png.Stretch = Stretch.Fill;
							this.Strike_Pro_JP_png.Source = bitmapImage2;
							this.Strike_Pro_JP.Visibility = Visibility.Visible;
						});
					}
				}
				// GetProfile and ReadFWVersion run before the UI reads Profile and Version below.
				DataCenter._MainWindow.Device_Keyboard_Strike.GetProfile();
				DataCenter._MainWindow.Device_Keyboard_Strike.ReadFWVersion(false);
				base.Dispatcher.Invoke(delegate
				{
					// TryFindResource returns null when the key is missing, and concatenating null
					// adds nothing, so the label then shows only the version.
					this.Label_Version.Text = (base.TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Keyboard_Strike.Version;
				});
				// Dongle calls GetBattery(true) and wired Keyboard calls GetBattery(false), each
				// with its own sync argument. Any other keyboard type runs neither call.
				MainWindow.EnumKeyboardType keyboardType2 = DataCenter._MainWindow.KeyboardType;
				if (keyboardType2 != MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard)
				{
					if (keyboardType2 == MainWindow.EnumKeyboardType.STRIKEPRO_Dongle)
					{
						DataCenter._MainWindow.Device_Keyboard_Strike.GetBattery(true);
						DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "1620");
					}
				}
				else
				{
					DataCenter._MainWindow.Device_Keyboard_Strike.GetBattery(false);
					DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "B231");
				}
				// Only the dongle shows the LED sleep-mode canvas and its divider line. Both types
				// show the same device title.
				switch (DataCenter._MainWindow.KeyboardType)
				{
					case MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard:
						{
							base.Dispatcher.Invoke(delegate
							{
								this.DeviceType.Text = "STRIKE PRO WIRELESS";
								this.Canvas_LEDSleepMode.Visibility = Visibility.Hidden;
								this.POWER_Page_LeftLine.Visibility = Visibility.Hidden;
							});
							break;
						}
					case MainWindow.EnumKeyboardType.STRIKEPRO_Dongle:
						{
							base.Dispatcher.Invoke(delegate
							{
								this.DeviceType.Text = "STRIKE PRO WIRELESS";
								this.Canvas_LEDSleepMode.Visibility = Visibility.Visible;
								this.POWER_Page_LeftLine.Visibility = Visibility.Visible;
							});
							break;
						}
				}
				DataCenter._MainWindow.ProgramLogMessagePrint("set Macro and Profile name list");
				base.Dispatcher.Invoke(delegate
				{
					// In WPF, Items.Clear throws while ItemsSource is set, which is why the calls
					// are wrapped in a try block. Setting ItemsSource to null afterward empties
					// the combo boxes in either case.
					try
					{
						this.ProfileModule.ComboBox_Profile.Items.Clear();
						this.MacroModule.ComboBox_MacroSwitch.Items.Clear();
					}
					catch
					{
					}
					this.MacroModule.ComboBox_MacroSwitch.ItemsSource = null;
					this.ProfileModule.ComboBox_Profile.ItemsSource = null;
				});
				// Set by the background task when all name arrays have been filled, and polled by
				// the wait loop after it.
				bool MacroNameDone = false;
				Task.Run(delegate
				{
					// Name files are kept per Windows user: the folder is GearPath + the user's
					// SID + "_" + devicename.
					string value = WindowsIdentity.GetCurrent().User.Value;
					// This migration runs only when an old "_Keyboard" or "_Dongle" folder exists.
					// Its json is copied to <base>\devicename.json, and the Keyboard copy wins
					// when both folders exist. Both old folders are then deleted, even if no json
					// was found in them.
					if (Directory.Exists(DataCenter._MainWindow.GearPath + value + "_" + this.devicename + "_Keyboard") || Directory.Exists(DataCenter._MainWindow.GearPath + value + "_" + this.devicename + "_Dongle"))
					{
						string text = DataCenter._MainWindow.GearPath + value + "_" + this.devicename;
						string text2 = text + "\\" + this.devicename + ".json";
						string path = text + "_Keyboard";
						string path2 = text + "_Dongle";
						if (!Directory.Exists(text))
						{
							Directory.CreateDirectory(text);
						}
						if (Directory.Exists(path))
						{
							string text3 = path + "\\" + this.devicename + "_Keyboard.json";
							if (File.Exists(text3))
							{
								File.Copy(text3, text2, true);
							}
							DataCenter._MainWindow.ProgramLogMessagePrint("Exist Keyboard.josn, Copy Keyboard.json to new dir");
						}
						else if (Directory.Exists(path2))
						{
							string text4 = path2 + "\\" + this.devicename + "_Dongle.json";
							if (File.Exists(text4))
							{
								File.Copy(text4, text2, true);
							}
							DataCenter._MainWindow.ProgramLogMessagePrint("Doesn't exist Keyboard.josn, Copy Dongle.json to new dir");
						}
						if (Directory.Exists(path))
						{
							Directory.Delete(path, true);
							DataCenter._MainWindow.ProgramLogMessagePrint("Delete Keyboard.json old dir");
						}
						if (Directory.Exists(path2))
						{
							Directory.Delete(path2, true);
							DataCenter._MainWindow.ProgramLogMessagePrint("Delete Dongle.json old dir");
						}
					}
					// When no merged folder exists, names are seeded from legacy per-type files
					// under GearPath\<KeyboardType>. Otherwise the names saved by
					// NameDataManagement are loaded.
					if (!Directory.Exists(DataCenter._MainWindow.GearPath + value + "_" + this.devicename))
					{
						if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro"))
						{
							using (StreamReader streamReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro"))
							{
								// Reads up to 29 lines, one macro name per line. A non-empty line
								// becomes both the stored and the shown name. An empty line keeps
								// the stored name unset and shows a default, e.g. i=3 gives
								// "<T_String_Macro_> 3".
								for (int i = 1; i <= 29; i++)
								{
									string text5 = streamReader.ReadLine();
									if (text5 != "")
									{
										DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName[i - 1] = text5;
										DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName[i - 1] = text5;
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName[i - 1] = (base.TryFindResource("T_String_Macro_") as string) + " " + i.ToString();
									}
								}
								streamReader.Close();
							}
						}
						else
						{
							// With no legacy macro file, all three macro lists get numbered
							// default display names, and the stored names are left as they are.
							for (int j = 1; j <= 29; j++)
							{
								DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName[j - 1] = (base.TryFindResource("T_String_Macro_") as string) + " " + j.ToString();
								DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_2[j - 1] = (base.TryFindResource("T_String_Macro_") as string) + " " + j.ToString();
								DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_3[j - 1] = (base.TryFindResource("T_String_Macro_") as string) + " " + j.ToString();
							}
						}
						if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile"))
						{
							using (StreamReader streamReader2 = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile"))
							{
								// The profile file holds up to three names, read the same way as
								// the macro lines: empty lines get "<T_String_Profile_> k" for
								// display only.
								for (int k = 1; k < 4; k++)
								{
									string text6 = streamReader2.ReadLine();
									if (text6 != "")
									{
										DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.ProfileName[k - 1] = text6;
										DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName[k - 1] = text6;
									}
									else
									{
										DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName[k - 1] = (base.TryFindResource("T_String_Profile_") as string) + " " + k.ToString();
									}
								}
								streamReader2.Close();
							}
						}
						else
						{
							for (int l = 1; l < 4; l++)
							{
								DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName[l - 1] = (base.TryFindResource("T_String_Profile_") as string) + " " + l.ToString();
							}
						}
						// The seeded names are written out through NameDataManagement.
						NameDataManagement.SaveNameData(this.devicename, DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData);
					}
					else
					{
						DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData = NameDataManagement.GetNameData(this.devicename);
						// Loaded names are checked slot by slot. A blank stored name shows as the
						// default with a 1-based number, e.g. m=4 gives "<T_String_Macro_> 5",
						// while the stored blank stays blank.
						for (int m = 0; m < 29; m++)
						{
							if (DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName[m] != "")
							{
								DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName[m] = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName[m];
							}
							else
							{
								DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName[m] = (base.TryFindResource("T_String_Macro_") as string) + " " + (m + 1).ToString();
							}
							if (DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName_2[m] != "")
							{
								DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_2[m] = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName_2[m];
							}
							else
							{
								DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_2[m] = (base.TryFindResource("T_String_Macro_") as string) + " " + (m + 1).ToString();
							}
							if (DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName_3[m] != "")
							{
								DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_3[m] = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.MacroName_3[m];
							}
							else
							{
								DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_3[m] = (base.TryFindResource("T_String_Macro_") as string) + " " + (m + 1).ToString();
							}
						}
						for (int n = 0; n < 3; n++)
						{
							if (DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.ProfileName[n] != "")
							{
								DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName[n] = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData.ProfileName[n];
							}
							else
							{
								DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName[n] = (base.TryFindResource("T_String_Profile_") as string) + " " + (n + 1).ToString();
							}
						}
					}
					MacroNameDone = true;
				});
				// Waits for the name task by sleeping 10 ms per pass. When num reaches 20 the loop
				// breaks after 21 sleeps, about 210 ms, and loading continues whether or not the
				// task has finished.
				int num = 0;
				while (!MacroNameDone)
				{
					Thread.Sleep(10);
					if (num >= 20)
					{
						break;
					}
					num++;
				}
				base.Dispatcher.Invoke(delegate
				{
					// ItemsSource is set to null first because assigning the same array reference
					// again would not make WPF rebuild the list.
					this.ProfileModule.ComboBox_Profile.ItemsSource = null;
					this.ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.ProfileName;
				});
				base.Dispatcher.Invoke(delegate
				{
					// bReturn stays true while the macro list is rebound and the profile index is
					// set. It is cleared just before the final SelectedIndex = 0, so only that
					// last change is seen with bReturn false.
					this.bReturn = true;
					// Profile 0, 1 and 2 choose MacroName, MacroName_2 and MacroName_3.
					// Take(29).ToArray() binds a new array, so the list is rebuilt each time. Any
					// other profile value leaves the macro ItemsSource null.
					switch (DataCenter._MainWindow.Device_Keyboard_Strike.Profile)
					{
						case 0:
							{
								this.MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName.Take(29).ToArray<string>();
								break;
							}
						case 1:
							{
								this.MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_2.Take(29).ToArray<string>();
								break;
							}
						case 2:
							{
								this.MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_Strike.DeviceNameData_Show.MacroName_3.Take(29).ToArray<string>();
								break;
							}
					}
					this.ProfileModule.ComboBox_Profile.SelectedIndex = (int)DataCenter._MainWindow.Device_Keyboard_Strike.Profile;
					this.RadioButtonList();
					// Setting -1 first makes the move to 0 a real change, so SelectionChanged
					// fires even when index 0 was already selected.
					this.MacroModule.ComboBox_MacroSwitch.SelectedIndex = -1;
					this.bReturn = false;
					this.MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
				});
				DataCenter._MainWindow.Device_Keyboard_Strike.GetMKey(192);
				DataCenter._MainWindow.Device_Keyboard_Strike.GetMKey(192);
				DataCenter._MainWindow.Device_Keyboard_Strike.GetMKey(193);
				DataCenter._MainWindow.Device_Keyboard_Strike.GetMKey(194);
				DataCenter._MainWindow.Device_Keyboard_Strike.GetScrollbutton();
				if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Dongle)
				{
					DataCenter._MainWindow.Device_Keyboard_Strike.GetLEDSleepMode();
					// bLEDSleepModeSelf is true only while IsChecked is set from the device value.
					// The box is checked only when LEDSleepMode equals 1.
					base.Dispatcher.Invoke(delegate
					{
						this.bLEDSleepModeSelf = true;
						this.CheckBox_LEDSleepMode.IsChecked = new bool?(DataCenter._MainWindow.Device_Keyboard_Strike.LEDSleepMode == 1);
						this.bLEDSleepModeSelf = false;
					});
				}
				int Profileindex = 0;
				// The selected profile index is read on the UI thread because the combo box
				// belongs to it, and the value is returned through the captured local.
				base.Dispatcher.Invoke(delegate
				{
					Profileindex = this.ProfileModule.ComboBox_Profile.SelectedIndex;
				});
				try
				{
					// The shortcut file name uses a 1-based suffix: profile index 0 reads
					// "...Appshortcuts1".
					if (File.Exists(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (Profileindex + 1).ToString()))
					{
						string text = "";
						using (StreamReader streamReader3 = new StreamReader(DataCenter._MainWindow.GearPath + "Strike_ProZero\\Strike_ProZero_Appshortcuts" + (Profileindex + 1).ToString()))
						{
							string text2;
							// Reading stops at end of file or at the first empty line, and text
							// keeps the last non-empty line read before that.
							while (!string.IsNullOrEmpty(text2 = streamReader3.ReadLine()))
							{
								text = text2;
							}
							streamReader3.Close();
						}
						// The first three comma-separated fields become the M1 to M3 paths, and
						// empty fields fall back to the default label. For example, "a,,c" gives
						// M2 the default. An empty file leaves text as "", Split returns one
						// element, array[1] throws, and the catch block sets all three paths to
						// the default.
						string[] array = text.Split(new char[]
						{
							','
						});
						this.M1_AppPath = array[0];
						this.M2_AppPath = array[1];
						this.M3_AppPath = array[2];
						if (string.IsNullOrEmpty(this.M1_AppPath))
						{
							this.M1_AppPath = "PELRAVEL Center";
						}
						if (string.IsNullOrEmpty(this.M2_AppPath))
						{
							this.M2_AppPath = "PELRAVEL Center";
						}
						if (string.IsNullOrEmpty(this.M3_AppPath))
						{
							this.M3_AppPath = "PELRAVEL Center";
						}
					}
					else
					{
						this.M1_AppPath = "PELRAVEL Center";
						this.M2_AppPath = "PELRAVEL Center";
						this.M3_AppPath = "PELRAVEL Center";
					}
				}
				catch
				{
					this.M1_AppPath = "PELRAVEL Center";
					this.M2_AppPath = "PELRAVEL Center";
					this.M3_AppPath = "PELRAVEL Center";
				}
				// Runs outside Dispatcher.Invoke, like the device queries above.
				this.GetLowBatteryOSD();
				base.Dispatcher.Invoke(delegate
				{
					// The control opens on the Keys page: macro editing controls are visible, and
					// the M-key and scroll-wheel panels and their save buttons are hidden.
					this.RadioButton_Keys.IsChecked = new bool?(true);
					this.Button_Default.Visibility = Visibility.Visible;
					this.Button_M_Scroll_Default.Visibility = Visibility.Hidden;
					this.Button_MSettingSave.Visibility = Visibility.Hidden;
					this.Button_MacroSettingSave.Visibility = Visibility.Visible;
					this.Button_ScrollSettingSave.Visibility = Visibility.Hidden;
					this.Button_M_MacroSettingSave.Visibility = Visibility.Hidden;
					this.CheckBox_MacroRecord.Visibility = Visibility.Visible;
					this.StackPanel_Disable_MacroRename.Visibility = Visibility.Visible;
					this.Canvas_Step.Visibility = Visibility.Visible;
					this.MacroModule.Visibility = Visibility.Visible;
					this.Canvas_M_Setting.Visibility = Visibility.Hidden;
					this.Canvas_Scroll_Setting.Visibility = Visibility.Hidden;
					// The load image on the main window is hidden once this page is set up.
					DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
					Class_Keyboard_PELRAVELProtocol.EnumLanguage language = DataCenter._MainWindow.Device_Keyboard_Strike.Language;
					// This block resets one indicator per language to transparent fill, black
					// outline and grey (85,94,107) text: scroll for US and KR, JP scroll-wheel
					// settings for JP, M-area for EU. Nothing is changed for other languages or
					// for keyboard types that are not STRIKEPRO.
					if (language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.US || language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR)
					{
						MainWindow.EnumKeyboardType keyboardType = DataCenter._MainWindow.KeyboardType;
						if (keyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard || keyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Dongle)
						{
							DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
							DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
							this.Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
							this.Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
							this.Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
						}
					}
					else if (language != Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU)
					{
						if (language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP)
						{
							MainWindow.EnumKeyboardType keyboardType = DataCenter._MainWindow.KeyboardType;
							if (keyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard || keyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Dongle)
							{
								DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_JP_ScrollWheelSettings.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_JP_ScrollWheelSettings.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
								this.Strike_Scroll_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
								this.Strike_Scroll_JP_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
								this.Strike_Scroll_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
							}
						}
					}
					else
					{
						MainWindow.EnumKeyboardType keyboardType = DataCenter._MainWindow.KeyboardType;
						if (keyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard || keyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Dongle)
						{
							DataCenter._Keyboard_Strike.Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
							DataCenter._Keyboard_Strike.Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
							this.Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
							this.Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
							this.Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
						}
					}
					// The second block resets the shortcuts indicator for US, EU or JP with a
					// transparent outline and no keyboard-type check. KR gets no change here.
					language = DataCenter._MainWindow.Device_Keyboard_Strike.Language;
					if (language != Class_Keyboard_PELRAVELProtocol.EnumLanguage.US)
					{
						if (language != Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU)
						{
							if (language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP)
							{
								this.Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								this.Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								this.Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
								this.Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
								this.Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
							}
						}
						else
						{
							this.Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
							this.Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
							this.Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
							this.Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
							this.Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
						}
					}
					else
					{
						this.Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
						this.Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
						this.Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
						this.Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
						this.Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
					}
				});
				this.UCLoad = false;
			}
			catch (Exception ex)
			{
				// The null-conditional leaves the InnerException part empty when there is none.
				// The log names the device type and the function.
				DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tDevice : " + DataCenter._MainWindow.KeyboardType.ToString() + "\n\tFunction : UserControl_Loaded\n\tInnerException : " + ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
			}
		}
	}
}
