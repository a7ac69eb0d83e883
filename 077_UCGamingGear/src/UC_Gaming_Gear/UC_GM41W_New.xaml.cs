/*
 * Sets up and loads the settings screen for a GM41W mouse. The constructor fills the DPI-button
 * combo box with localized entries and maps the five button radio buttons to their paths and
 * lines. It also sets the DPI slider range and initializes the shared device object. Each Loaded
 * event shows a loading popup and runs Usercontrolload on a worker thread. That thread subscribes
 * to device reports, moves saved settings out of older per-connection folders, loads macro and
 * profile names, and requests button, sensor and LED data from the device. Finally it binds the
 * name lists on the UI thread and hides the popup.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Media;
using RawInput_dll;
using System.Windows.Input;
using System.Windows.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Automation.Peers;

namespace UC_Gaming_Gear
{
	public partial class UC_GM41W_New : UserControl
	{
		private RawInputDeviceStruct _RDS;
		private FloatingOSDWindow _osd;
		public System.Drawing.Bitmap image;
		public System.Drawing.Bitmap image_M_10;
		public System.Drawing.Bitmap image_M_20;
		public System.Drawing.Bitmap image_M_30;
		public System.Drawing.Bitmap image_M_OSD;
		public double WorkAreaWidth;
		public double WorkAreaHeight;
		bool Profilechange = false;
		private int battery = 100;
		private string StringBattery = "";
		Thread Thread_ListTimer;
		private System.Windows.Forms.Timer _viewClock_LOOP;
		private int IntLoop = 0;
		private List<System.Threading.Thread> _ListThread = new List<System.Threading.Thread>();
		private bool OSDOnOff = false;
		private byte Transparent = 255;
		private int ShowTime = 10;
		private double DelayTime = 8000;
		/// <summary>
		/// Both dictionaries are filled once in the constructor with the same five radio-button
		/// keys. They let the selection fields below look up the line and path drawn for a button.
		/// </summary>
		private Dictionary<RadioButton, System.Windows.Shapes.Path> Dict_RadioToLine = new Dictionary<RadioButton, System.Windows.Shapes.Path>();
		private Dictionary<RadioButton, System.Windows.Shapes.Path> Dict_RadioToPath = new Dictionary<RadioButton, System.Windows.Shapes.Path>();
		private bool bPressShift = false;
		private RadioButton radioButton;
		private System.Windows.Shapes.Path path;
		//current data
		private RadioButton radioButton_Checked;
		private System.Windows.Shapes.Path path_Checked;
		private System.Windows.Shapes.Path Line;
		private System.Windows.Shapes.Path Line_Check;
		private int ActionSelected_temp = 0;
		public Thread Thread_GM41W;
		private int Zindex_temp;
		/// <summary>
		/// Set to 255 again at the end of each load. The profile combo box only holds three
		/// entries, indices 0 to 2.
		/// </summary>
		private byte Profile_temp = 255;
		public Thread Thread_GM41W_Unload;
		public Thread Thread_GM41W_load;
		/// <summary>
		/// The constructor bounds the DPI slider with DPI_min and DPI_190.
		/// </summary>
		private int DPI_min = 1;
		private int DPI_Max = 190;
		private int DPI_190 = 190;
		private int DPI_200 = 200;
		private bool b_return = false;
		private bool bSelf = false;
		private List<ComboData> ListData = new List<ComboData>();
		public List<ComboData> List_MacroName = new List<ComboData>();
		Rect Rect_Caret;
		System.Windows.Point Point_Caret;
		bool GetTextBoxFocus;
		byte tempFunction;
		byte tempIndex;
		byte tempDate1;
		byte tempDate2;
		Thread Thread_Power;
		private string devicename = string.Empty;
		private byte[,] ButtonData_Buffer = new byte[5, 6];
		private bool bFeedback = false;
		/// <summary>
		/// Stays true until Usercontrolload has bound both combo boxes and selected the defaults.
		/// </summary>
		private bool firstload = true;

		public UC_GM41W_New()
		{
			InitializeComponent();
			// Entries are appended in a fixed order: default, cycle up, cycle down, then shortcuts
			// to levels 1 to 5. Each entry's position, 0 to 7, therefore identifies the choice,
			// and reordering these lines changes what an index means.
			ComboBox_DPIButton.Items.Add(TryFindResource("T_Strings_Default") as string + TryFindResource("T_String_DPI"));
			ComboBox_DPIButton.Items.Add(TryFindResource("T_String_CycleDPIlevelPlus") as string);
			ComboBox_DPIButton.Items.Add(TryFindResource("T_String_CycleDPIlevelMinus") as string);
			ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as string + "_" + TryFindResource("T_String_DPILevel1"));
			ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as string + "_" + TryFindResource("T_String_DPILevel2"));
			ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as string + "_" + TryFindResource("T_String_DPILevel3"));
			ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as string + "_" + TryFindResource("T_String_DPILevel4"));
			ComboBox_DPIButton.Items.Add(TryFindResource("T_String_DPIShortSwitch") as string + "_" + TryFindResource("T_String_DPILevel5"));

			// Button 5 is added before button 4 here, but lookups go by key, so order does not
			// matter. Adding the same radio button twice would throw ArgumentException, and
			// looking up one that is absent throws KeyNotFoundException.
			Dict_RadioToPath.Add(RadioButton_ButtonSetting1, _1);
			Dict_RadioToPath.Add(RadioButton_ButtonSetting2, _2);
			Dict_RadioToPath.Add(RadioButton_ButtonSetting3, _3);
			Dict_RadioToPath.Add(RadioButton_ButtonSetting5, _5);
			Dict_RadioToPath.Add(RadioButton_ButtonSetting4, _4);

			Dict_RadioToLine.Add(RadioButton_ButtonSetting1, Line_1);
			Dict_RadioToLine.Add(RadioButton_ButtonSetting2, Line_2);
			Dict_RadioToLine.Add(RadioButton_ButtonSetting3, Line_3);
			Dict_RadioToLine.Add(RadioButton_ButtonSetting5, Line_5);
			Dict_RadioToLine.Add(RadioButton_ButtonSetting4, Line_4);

			// Makes button 1 both the current and the checked selection, with its path and line
			// fetched from the dictionaries.
			radioButton = radioButton_Checked = RadioButton_ButtonSetting1;
			path = path_Checked = Dict_RadioToPath[radioButton];
			Line = Line_Check = Dict_RadioToLine[radioButton];

			Slider_DPI_All_NEW.Minimum = DPI_min;
			Slider_DPI_All_NEW.Maximum = DPI_190;

			// Initializes the device object here. Usercontrolload calls Init again only when the
			// device's read thread is still null.
			DataCenter._MainWindow.Device_Mouse_GM41W.Init();
			_osd = new FloatingOSDWindow();
			// Screen.Bounds is the full primary screen size, taskbar included, not the working
			// area.
			WorkAreaWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
			WorkAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Runs synchronously on the UI thread, before the worker thread that fills the
			// modules' combo boxes starts.
			UC_ProfileandMacroModule_Load();

			// Hidden again only by the final Dispatcher.Invoke at the end of Usercontrolload.
			DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
			if (Thread_GM41W_load == null)
			{
				Thread_GM41W_load = new Thread(Usercontrolload);
				Thread_GM41W_load.Start();
			}
			else
			{
				// WPF can raise Loaded more than once. A load thread still running from an earlier
				// Loaded is aborted before a new one starts, so only one load runs at a time.
				if (Thread_GM41W_load.IsAlive)
					Thread_GM41W_load.Abort();

				Thread_GM41W_load = new Thread(Usercontrolload);
				Thread_GM41W_load.Start();
			}
		}

		private void Usercontrolload()
		{
			// Routes reports from the device object to this control's DataIn_ methods. These must
			// be in place before the GetProfile_ requests below, or their replies would not reach
			// the control.
			DataCenter._MainWindow.Device_Mouse_GM41W.Handler_FwVer += DataIn_FwVer;
			DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Battery += DataIn_Battery;
			DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Profile += DataIn_Profile;
			DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_PollingRate += DataIn_PollingRate;
			DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_AngleSnap += DataIn_AngleSnap;
			DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_LOD += DataIn_LOD;
			DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_DpiIndex += DataIn_DpiIndex;
			DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Sensor_DpiLevel += DataIn_DpiLevel;
			DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Button_Function += DataIn_Button;
			DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Button_Macro += DataIn_Macro;
			DataCenter._MainWindow.Device_Mouse_GM41W.Handler_Motion_Sync += DataIn_Motion_Sync;
			DataCenter._MainWindow.Device_Mouse_GM41W.Handler_LED_Sleep_Mode += DataIn_LED_Sleep_Mode;


			if (DataCenter._MainWindow.Device_Mouse_GM41W.Thread_ReadInput == null)
				DataCenter._MainWindow.Device_Mouse_GM41W.Init();

			// The GM41W worker thread is created only once. Later loads find the field set and
			// reuse it.
			if (Thread_GM41W == null)
			{
				Thread_GM41W = new Thread(GM41W);
				Thread_GM41W.Start();
			}

			// This method runs off the UI thread, so every control access goes through
			// Dispatcher.Invoke. Invoke blocks until the UI thread finishes, which keeps these
			// steps in order.
			Dispatcher.Invoke(new Action(() =>
			{
				RadioButton_Buttons.IsChecked = true;

				// The firmware version is requested only when the device object has none yet.
				if (DataCenter._MainWindow.Device_Mouse_GM41W.Version == "")
					DataCenter._MainWindow.Device_Mouse_GM41W.GetVersion();
				Label_Version.Text = TryFindResource("T_String_FWVersion") as string + DataCenter._MainWindow.Device_Mouse_GM41W.Version;



			}));
			devicename = "GM41W";


			Dispatcher.Invoke(new Action(() =>
			{
				MacroModule.ComboBox_MacroSwitch.ItemsSource = null;
				ProfileModule.ComboBox_Profile.ItemsSource = null;
			}));

			// Settings folders are named GearPath + user SID + "_" + device name, so each Windows
			// account keeps its own. For SID S, the old folders S_GM41Wired and S_GM41Wireless are
			// merged into S_GM41W holding GM41W.json.
			string Sid = WindowsIdentity.GetCurrent().User.Value;
			if (Directory.Exists(DataCenter._MainWindow.GearPath + Sid + "_GM41Wired") || Directory.Exists(DataCenter._MainWindow.GearPath + Sid + "_GM41Wireless"))
			{
				string new_devicepath = DataCenter._MainWindow.GearPath + Sid + "_" + devicename;
				string new_filepath = new_devicepath + "\\" + devicename + ".json";
				string old_wired_devicepath = DataCenter._MainWindow.GearPath + Sid + "_GM41Wired";
				string old_wireless_devicepath = DataCenter._MainWindow.GearPath + Sid + "_GM41Wireless";

				if (!Directory.Exists(new_devicepath))
					Directory.CreateDirectory(new_devicepath);

				// When both old files exist, the wired file wins and the wireless file is not
				// copied. Copy overwrites any file already in the new folder.
				string old_wired_filepath = old_wired_devicepath + "\\GM41Wired.json";
				// Computed once, before any copy. The wireless branch tests it so that it runs
				// only when the wired file is absent.
				bool wiredFileExists = File.Exists(old_wired_filepath);
				if (Directory.Exists(old_wired_devicepath))
				{
					if (wiredFileExists)
						System.IO.File.Copy(old_wired_filepath, new_filepath, true);

					DataCenter._MainWindow.ProgramLogMessagePrint("Exist Mouse.josn, Copy Mouse.json to new dir");
				}
				if (!wiredFileExists && Directory.Exists(old_wireless_devicepath))
				{
					string old_wireless_filepath = old_wireless_devicepath + "\\GM41Wireless.json";

					if (File.Exists(old_wireless_filepath))
						System.IO.File.Copy(old_wireless_filepath, new_filepath, true);

					DataCenter._MainWindow.ProgramLogMessagePrint("Doesn't exist Mouse.josn, Copy Dongle.json to new dir");
				}

				// Both old folders are deleted recursively whether or not a file was copied. On
				// later loads the outer check fails and migration is skipped.
				if (Directory.Exists(old_wired_devicepath))
				{
					Directory.Delete(old_wired_devicepath, true);
					DataCenter._MainWindow.ProgramLogMessagePrint("Delete Mouse.json old dir");

				}
				if (Directory.Exists(old_wireless_devicepath))
				{
					Directory.Delete(old_wireless_devicepath, true);
					DataCenter._MainWindow.ProgramLogMessagePrint("Delete Dongle.json old dir");
				}

			}

			// No saved folder exists for this user and device. Names are seeded from line-based
			// files under GearPath\<MouseType> and then saved.
			if (!Directory.Exists(DataCenter._MainWindow.GearPath + Sid + "_" + devicename))
			{
				if (System.IO.File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
				{
					using (StreamReader sr_profile_data = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
					{
						int indextemp = 0;
						// MacroName
						for (int i = 1; i <= 30; ++i)
						{
							string line = sr_profile_data.ReadLine();
							indextemp = i - 1;
							if (line != "")
							{
								DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData.MacroName[indextemp] = line;
								DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.MacroName[indextemp] = line;
							}
							else
								DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.MacroName[indextemp] = TryFindResource("T_String_Macro_") as string + " " + (i).ToString();
						}
						sr_profile_data.Close();
					}
				}
				else
				{
					// Without a macro file, all 30 shown names become placeholders numbered 1 to
					// 30.
					for (int i = 1; i <= 30; ++i)
					{
						int indextemp = i - 1;
						DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.MacroName[indextemp] = TryFindResource("T_String_Macro_") as string + " " + (i).ToString();
					}
				}


				if (System.IO.File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
				{
					using (StreamReader sr_profile_data = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
					{
						// Profiles use the same scheme as macros, but i runs from 1 to 3, giving
						// three names.
						for (int i = 1; i < 4; ++i)
						{
							string line = sr_profile_data.ReadLine();
							int indextemp = 0;

							indextemp = i - 1;
							if (line != "")
							{
								DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData.ProfileName[indextemp] = line;
								DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.ProfileName[indextemp] = line;
							}
							else
								DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.ProfileName[indextemp] = TryFindResource("T_String_Profile_") as string + " " + (i).ToString();

						}
						sr_profile_data.Close();
					}
				}
				else
				{
					for (int i = 1; i < 4; ++i)
					{
						int indextemp = i - 1;
						DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.ProfileName[indextemp] = TryFindResource("T_String_Profile_") as string + " " + (i).ToString();
					}
				}

				// DeviceNameData holds only real names, and placeholders stay in
				// DeviceNameData_Show. Saving creates the folder, so the next load takes the else
				// branch.
				NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData);
			}
			else
			{
				DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData = NameDataManagement.GetNameData(devicename);

				// The loop is zero-based here, so the placeholder uses i + 1. Index 0 shows as 1,
				// matching the numbering of the file branch.
				for (int i = 0; i < 30; i++)
				{
					if (DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData.MacroName[i] != "")
						DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.MacroName[i] = DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData.MacroName[i];
					else
						DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.MacroName[i] = TryFindResource("T_String_Macro_") as string + " " + (i + 1).ToString();
				}

				for (int i = 0; i < 3; i++)
				{
					if (DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData.ProfileName[i] != "")
						DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.ProfileName[i] = DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData.ProfileName[i];
					else
						DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.ProfileName[i] = TryFindResource("T_String_Profile_") as string + " " + (i + 1).ToString();
				}
			}

			// The pauses space out the three profile requests. Their replies come back through the
			// subscribed handlers before the DPI UI and combo boxes are filled from the device
			// data.
			Thread.Sleep(100);

			DataCenter._MainWindow.Device_Mouse_GM41W.GetProfile_Button();

			Thread.Sleep(300);

			DataCenter._MainWindow.Device_Mouse_GM41W.GetProfile_Sensor();

			Thread.Sleep(300);

			DataCenter._MainWindow.Device_Mouse_GM41W.GetProfile_LED();

			Thread.Sleep(300);

			// Refreshes the DPI controls from the sensor data that GetProfile_Sensor requested.
			Dispatcher.Invoke(new Action(() =>
			{
				UILoadDataFromProfile_DPI();
			}));

			Dispatcher.Invoke(new Action(() =>
			{
				// Binds the display list, placeholders included, and selects the profile index the
				// device object currently reports.
				ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.ProfileName;
				ProfileModule.ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM41W.Profile;
			}));

			Profile_temp = 255;
			Dispatcher.Invoke(new Action(() =>
			{
				MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.MacroName;
				// Resets the view to the first macro, button 1 and the Buttons tab.
				MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
				OSD_Alert_Message.Visibility = Visibility.Hidden;
				RadioButton_ButtonSetting1.IsChecked = true;
				RadioButton_Buttons.IsChecked = true;
			}));
			// Cleared only after the combo boxes have their sources and selections, just before
			// the loading popup is hidden.
			firstload = false;

			Dispatcher.Invoke(new Action(() =>
			{
				DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
			}));
		}
	}
}
