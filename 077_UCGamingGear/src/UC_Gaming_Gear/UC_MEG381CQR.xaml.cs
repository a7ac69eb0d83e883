/*
 * Provides the settings panel for a knob device and its main menu, lighting, shortcut, monitor,
 * animation and display-switch options. Each option control carries a string tag such as "1002",
 * and its first digit picks the group. Settings are read straight from the registry under
 * Setting_Path, but every write and most reads go through GetRegValue and SetRegValue, which send
 * a text request to C_Client.SendData in the shared DataCenter.CMD_MEG381_KC buffer. Clicks
 * collect changed tags in ChangedSetting, Apply writes them and appends them to the "Changed"
 * value, and WaitApply then polls until that value is emptied. A second background thread copies
 * the "0000" value back into the display-switch checkbox.
 */
using HidSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.Windows.Threading;
using CS_CommonAPI;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_MEG381CQR.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MEG381CQR : UserControl
    {
        /// <summary>
        /// The numeric value of each member (0, 1, 2) is written as the command byte at index 2 of
        /// DataCenter.CMD_MEG381_KC.
        /// </summary>
        enum Command
        {
            RunEXE,
            SetRegValue,
            GetRegValue,
        }
        /// <summary>
        /// When true, request and reply text is UTF-8, otherwise UTF-16 (Encoding.Unicode), and the
        /// choice is fixed once in the constructor.
        /// </summary>
        private bool UTF8api;
        /// <summary>
        /// Vendor and product IDs passed to HID_Basic.openMyDevice_Read when GetFWVer queries the
        /// device.
        /// </summary>
        private const int VID_APROM = 0x1462;
        private const int PID_APROM = 0x4EA4;
        /// <summary>
        /// Static, but built from the Center_Path property, so the 64-bit check runs when the type
        /// is initialized.
        /// </summary>
        private static string Device_Path = Center_Path + "Component\\Gaming Gear\\MEG381CQR_Knob\\";
        private string Setting_Path = Device_Path + "Setting\\";
        private string MLSync_Path = Device_Path + "MysticLightSync\\";
        private RegistryKey Reg_Setting;
        /// <summary>
        /// On 64-bit Windows the path points into the Wow6432Node branch, where 32-bit applications
        /// keep their keys under HKLM\SOFTWARE.
        /// </summary>
        private static string Center_Path
        {
            get
            {
                if (Environment.Is64BitOperatingSystem)
                    return @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\";
                else
                    return @"SOFTWARE\PELRAVEL\PELRAVEL Center\";
            }
        }
        private static Thread Thread_WaitUpdate;
        private static Thread Thread_ReadSwitch;
        /// <summary>
        /// Set by Apply when any main menu tag other than "0000" was written, so the new menu list
        /// is sent after the registry update.
        /// </summary>
        private static bool MainMenuChange = false;
        /// <summary>
        /// Holds the last "0000" value seen by ReadSwitch as a bool (true when the stored value is
        /// 0), so the checkbox is updated only when the registry value actually changes.
        /// </summary>
        private static bool Switch = true;
        private string Path = "Component\\Gaming Gear\\MEG381CQR_Knob\\Setting\\";
        /// <summary>
        /// Maps each tag to its checkbox or Unassign button, plus one "LCID" entry that holds a
        /// number rather than a control.
        /// </summary>
        private Dictionary<object, object> Dict_UI = new Dictionary<object, object>();
        /// <summary>
        /// Dict_ToAssign maps each Unassign button to its Assign button, and Dict_ToUnassign maps
        /// the other way. The Unassign button's Tag is the registry name, and the Assign button's
        /// Tag holds the chosen path.
        /// </summary>
        private Dictionary<System.Windows.Controls.Button, System.Windows.Controls.Button> Dict_ToAssign = new Dictionary<System.Windows.Controls.Button, System.Windows.Controls.Button>();
        private Dictionary<System.Windows.Controls.Button, System.Windows.Controls.Button> Dict_ToUnassign = new Dictionary<System.Windows.Controls.Button, System.Windows.Controls.Button>();
        /// <summary>
        /// Tags waiting for Apply; each tag appears at most once.
        /// </summary>
        private List<object> ChangedSetting = new List<object>();

        /// <summary>
        /// The order matters: UTF8api must be set before Init_Reg sends requests, and Init_Reg must
        /// make sure the key exists before Init_UI reads it. new Version throws if the stored
        /// version string is empty or cannot be parsed.
        /// </summary>
        public UC_MEG381CQR()
        {
            InitializeComponent();
            UTF8api = new Version(C_Registry.GetKeyValue("\\Component\\Gaming Gear", "Version")) > Version.Parse("2.0.0.24");
            Init_Dictionary();
            Init_Reg();
            Init_UI();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The lighting options are enabled only when the lighting component's Version string
            // comes back non-empty.
            EnsureExeRunning();
            if (Reg_Setting == null)
                Reg_Setting = Registry.LocalMachine.OpenSubKey(Setting_Path);
            if (GetRegInt(MLSync_Path, "CPUTemp") == 1)
                CheckBox_MysticLight_Sync_CPUTemp.Visibility = Visibility.Visible;
            if (GetRegString(Center_Path + "\\Component\\Mystic Light", "Version") != "")
            {
                CheckBox_MysticLight.IsEnabled = true;
                CheckBox_MysticLight.ToolTip = null;
                StackPanel_MysticLight_Sync.IsEnabled = true;
                StackPanel_MysticLight_MEG381.IsEnabled = true;
            }
            else
            {
                // A checked lighting box without the component is forced off, and Apply runs at
                // once with tag "0001" so the stored value follows the unchecked box.
                if ((bool)CheckBox_MysticLight.IsChecked)
                {
                    ChangedSetting.Add("0001");
                    CheckBox_MysticLight.IsChecked = false;
                    Button_Apply_Click(Button_Apply, e);
                }
                CheckBox_MysticLight.IsEnabled = false;
                CheckBox_MysticLight.ToolTip = "Please install MysticLight from Feature Sets first.";
                ToolTipService.SetInitialShowDelay(CheckBox_MysticLight, 0);
                StackPanel_MysticLight_Sync.IsEnabled = false;
                StackPanel_MysticLight_MEG381.IsEnabled = false;
            }
            // Started on each load and aborted on unload; IsBackground stops it from keeping the
            // process alive.
            Thread_ReadSwitch = new Thread(ReadSwitch);
            Thread_ReadSwitch.IsBackground = true;
            Thread_ReadSwitch.Start();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Thread_ReadSwitch.Abort();
            Thread_ReadSwitch = null;
        }

        /// <summary>
        /// Clicking a box a second time puts it back to its stored state, so its tag is removed and
        /// no unchanged value is written.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            object Tag = ((System.Windows.Controls.CheckBox)sender).Tag;
            if (!ChangedSetting.Contains(Tag))
                ChangedSetting.Add(Tag);
            else
                ChangedSetting.Remove(Tag);
        }

        /// <summary>
        /// Exactly one arrow stays visible: clicking Right collapses Right and shows Left, and
        /// clicking Left does the reverse.
        /// </summary>
        private void Button_MainMenu_Shift_Click(object sender, RoutedEventArgs e)
        {
            Button_MainMenu_Right.Visibility = sender.Equals(Button_MainMenu_Right) ? Visibility.Collapsed : Visibility.Visible;
            Button_MainMenu_Left.Visibility = sender.Equals(Button_MainMenu_Left) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Picking a file already in the Assign button's Tag is not counted as a change. Otherwise
        /// the paired Unassign button's tag is queued, because that tag is the registry name Apply
        /// writes.
        /// </summary>
        private void Button_ShortcutAssign_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button button = (System.Windows.Controls.Button)sender;
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            if ((bool)dlg.ShowDialog())
            {
                if (dlg.FileName != button.Tag.ToString())
                {
                    button.Content = dlg.SafeFileName;
                    button.Tag = dlg.FileName;
                    if (!ChangedSetting.Contains(Dict_ToUnassign[button].Tag))
                        ChangedSetting.Add(Dict_ToUnassign[button].Tag);
                }
            }
        }

        /// <summary>
        /// Clears the paired Assign button, so Apply writes an empty string for this shortcut.
        /// </summary>
        private void Button_ShortcutUnassign_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button button = (System.Windows.Controls.Button)sender;
            Dict_ToAssign[button].Content = "";
            Dict_ToAssign[button].Tag = "";
            if (!ChangedSetting.Contains(button.Tag))
                ChangedSetting.Add(button.Tag);
        }

        /// <summary>
        /// Apply stays disabled until WaitApply sees "Changed" emptied. The thread is started even
        /// when nothing was queued.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            Button_Apply.IsEnabled = false;
            string ChangedRegList = "";
            if (Reg_Setting != null)
            {
                // New tags are added after any that are still pending. For example, pending "0003"
                // with queued "1002" and "2001" gives "0003/1002/2001/", and Trim then drops the
                // final slash.
                ChangedRegList = Reg_Setting.GetValue("Changed").ToString();
                if (!string.IsNullOrEmpty(ChangedRegList))
                    ChangedRegList += "/";
            }
            if (ChangedSetting.Count > 0)
            {
                // The tags are all strings, so Sort orders them by group digit before they are
                // written.
                ChangedSetting.Sort();
                foreach (object Tag in ChangedSetting)
                {
                    string Tag_Str = Tag.ToString();
                    int ValueToSet;
                    // The first digit of the tag selects the group: 0 main menu, 1 lighting, 2
                    // shortcut, 3 monitor, 4 animation.
                    switch (Tag_Str.First())
                    {
                        case '0':
                            if (Tag_Str == "0000")
                            {
                                // "0000" is stored inverted: a checked box writes 0, matching
                                // Init_UI and ReadSwitch, which treat 0 as checked.
                                ValueToSet = ((System.Windows.Controls.CheckBox)Dict_UI[Tag]).IsChecked.Value ? 0 : 1;
                                SetRegInt(Setting_Path, Tag_Str, ValueToSet);
                            }
                            else
                            {
                                MainMenuChange = true;
                                ValueToSet = ((System.Windows.Controls.CheckBox)Dict_UI[Tag]).IsChecked.Value ? 1 : 0;
                                SetRegInt(Setting_Path, Tag_Str, ValueToSet);
                            }
                            break;
                        case '1':
                        case '3':
                        case '4':
                            ValueToSet = ((System.Windows.Controls.CheckBox)Dict_UI[Tag]).IsChecked.Value ? 1 : 0;
                            SetRegInt(Setting_Path, Tag_Str, ValueToSet);
                            break;
                        case '2':
                            {
                                // For shortcuts, Dict_UI holds the Unassign button, and the value
                                // written is the Tag of its Assign button.
                                System.Windows.Controls.Button button = (System.Windows.Controls.Button)Dict_UI[Tag];
                                string new_Value = (string)Dict_ToAssign[button].Tag;
                                SetRegString(Setting_Path, Tag_Str, new_Value);
                                break;
                            }
                        default:
                            break;
                    }
                    ChangedRegList += Tag_Str + "/";
                }
                ChangedRegList = ChangedRegList.Trim('/');
                ChangedSetting.Clear();
                // The RunEXE command is sent before "Changed" is written.
                EnsureExeRunning();
                SetRegString(Setting_Path, "Changed", ChangedRegList);
                if (MainMenuChange)
                {
                    MainMenuChange = false;
                    string latest = "Knob_MainMenu_MEG381";
                    // Substring(9) removes the first nine characters of each checked box's name,
                    // so a box named CheckBox_X adds "_X" to the action string.
                    foreach (CheckBox checkBox in WrapPanel_MainMenu.Children.OfType<CheckBox>())
                    {
                        if ((bool)checkBox.IsChecked)
                            latest += "_" + checkBox.Name.Substring(9);
                    }
                    DataCenter._MainWindow.SendActionToSDK(latest);
                }
            }
            Thread_WaitUpdate = new Thread(WaitApply);
            Thread_WaitUpdate.IsBackground = true;
            Thread_WaitUpdate.Start();
        }

        /// <summary>
        /// Clears the main window's canvas, hides its pop-up grid and sets DeviceType to Error.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        #region Init
        /// <summary>
        /// Dictionary.Add throws on a repeated key, so tags must be unique across all panels.
        /// </summary>
        private void Init_Dictionary()
        {
            Dict_UI.Add("LCID", DataCenter.PlatformInfo.DisplayLCID);
            Dict_UI.Add(CheckBox_OledSwitch.Tag, CheckBox_OledSwitch);
            foreach (CheckBox ctrl in WrapPanel_MainMenu.Children.OfType<CheckBox>())
            {
                Dict_UI.Add(ctrl.Tag, ctrl);
            }
            foreach (CheckBox ctrl in StackPanel_MysticLight_MEG381.Children.OfType<CheckBox>())
            {
                Dict_UI.Add(ctrl.Tag, ctrl);
            }
            foreach (CheckBox ctrl in StackPanel_MysticLight_Sync.Children.OfType<CheckBox>())
            {
                Dict_UI.Add(ctrl.Tag, ctrl);
            }
            foreach (Grid grid in StackPanel_Shortcut.Children.OfType<Grid>())
            {
                foreach (System.Windows.Controls.Button button in grid.Children.OfType<System.Windows.Controls.Button>())
                {
                    // Only Unassign buttons are keyed, because their Tag is the registry name and
                    // stays fixed while the Assign button's Tag changes.
                    if (button.Name.Contains("Unassign"))
                    {
                        Dict_UI.Add(button.Tag, button);
                    }
                }
            }
            foreach (CheckBox ctrl in StackPanel_Monitor.Children.OfType<CheckBox>())
            {
                Dict_UI.Add(ctrl.Tag, ctrl);
            }
            foreach (CheckBox ctrl in StackPanel_Animation.Children.OfType<CheckBox>())
            {
                Dict_UI.Add(ctrl.Tag, ctrl);
            }
            Dict_ToAssign.Add(Button_ShortcutUnassign1, Button_ShortcutAssign1);
            Dict_ToAssign.Add(Button_ShortcutUnassign2, Button_ShortcutAssign2);
            Dict_ToAssign.Add(Button_ShortcutUnassign3, Button_ShortcutAssign3);
            Dict_ToAssign.Add(Button_ShortcutUnassign4, Button_ShortcutAssign4);
            Dict_ToAssign.Add(Button_ShortcutUnassign5, Button_ShortcutAssign5);
            Dict_ToUnassign.Add(Button_ShortcutAssign1, Button_ShortcutUnassign1);
            Dict_ToUnassign.Add(Button_ShortcutAssign2, Button_ShortcutUnassign2);
            Dict_ToUnassign.Add(Button_ShortcutAssign4, Button_ShortcutUnassign4);
            Dict_ToUnassign.Add(Button_ShortcutAssign3, Button_ShortcutUnassign3);
            Dict_ToUnassign.Add(Button_ShortcutAssign5, Button_ShortcutUnassign5);
        }

        private void Init_Reg()
        {
            Reg_Setting = Registry.LocalMachine.OpenSubKey(Setting_Path);
            // Defaults are written when the key is missing or holds fewer values than Dict_UI has
            // entries plus one.
            if (Reg_Setting == null || Reg_Setting.ValueCount < Dict_UI.Count + 1)
            {
                // Each key is cast to string, so every tag must be a string; the "LCID" key falls
                // to the default branch and is rewritten with the real LCID below.
                foreach (string key in Dict_UI.Keys)
                {
                    switch (key.First())
                    {
                        case '0':
                            // Main menu tags take 0 up to index 5 and 1 above it; for example
                            // "0003" gives 3 and writes 0, "0007" gives 7 and writes 1, and "0000"
                            // writes 0.
                            if (Convert.ToInt32(key.Substring(2)) <= 5)
                                SetRegInt(Setting_Path, key, 0);
                            else
                                SetRegInt(Setting_Path, key, 1);
                            break;
                        case '1':
                            SetRegInt(Setting_Path, key, 1);
                            break;
                        case '2':
                            SetRegString(Setting_Path, key, "");
                            break;
                        case '3':
                            SetRegInt(Setting_Path, key, 0);
                            break;
                        case '4':
                            // Animation tags other than "4001" and "4002" get no default here.
                            if (key == "4001")
                                SetRegInt(Setting_Path, key, 1);
                            else if (key == "4002")
                                SetRegInt(Setting_Path, key, 0);
                            break;
                        default:
                            SetRegInt(Setting_Path, key, 0);
                            break;
                    }
                }
                SetRegInt(Setting_Path, "3001", 1);
                SetRegInt(Setting_Path, "LCID", DataCenter.PlatformInfo.DisplayLCID);
                // Without CPU temperature sync the option is hidden and its value "1111" is forced
                // to 0.
                if (GetRegInt(MLSync_Path, "CPUTemp") != 1)
                {
                    CheckBox_MysticLight_Sync_CPUTemp.Visibility = Visibility.Collapsed;
                    SetRegInt(Setting_Path, "1111", 0);
                }
                // "INIT" leaves "Changed" non-empty, so the rewritten defaults are pending like
                // any other change.
                SetRegString(Setting_Path, "Changed", "INIT");
            }
        }

        private void Init_UI()
        {
            // Opened again after Init_Reg, which may have just created the key through the
            // service. The (int) casts below throw if a value is missing or is not a DWORD.
            Reg_Setting = Registry.LocalMachine.OpenSubKey(Setting_Path);
            Grid_OledSwitch.Visibility = Visibility.Collapsed;
            // The display switch is shown only when the firmware byte from GetFWVer is at least 13
            // and the knob component version is at least 1.0.0.06.
            if (GetFWVer() >= 13 && Version.Parse(C_Registry.GetKeyValue(@"Component\Gaming Gear\MEG381CQR_Knob\", "Version")) >= Version.Parse("1.0.0.06"))
                Grid_OledSwitch.Visibility = Visibility.Visible;
            CheckBox_OledSwitch.IsChecked = Switch = (int)Reg_Setting.GetValue(CheckBox_OledSwitch.Tag.ToString()) == 0;
            foreach (CheckBox ctrl in WrapPanel_MainMenu.Children.OfType<CheckBox>())
            {
                ctrl.IsChecked = (int)Reg_Setting.GetValue(ctrl.Tag.ToString()) == 1;
            }
            foreach (CheckBox ctrl in StackPanel_MysticLight_MEG381.Children.OfType<CheckBox>())
            {
                ctrl.IsChecked = (int)Reg_Setting.GetValue(ctrl.Tag.ToString()) == 1;
            }
            foreach (CheckBox ctrl in StackPanel_MysticLight_Sync.Children.OfType<CheckBox>())
            {
                ctrl.IsChecked = (int)Reg_Setting.GetValue(ctrl.Tag.ToString()) == 1;
            }
            foreach (Grid grid in StackPanel_Shortcut.Children.OfType<Grid>())
            {
                foreach (System.Windows.Controls.Button button in grid.Children.OfType<System.Windows.Controls.Button>())
                {
                    if (button.Name.Contains("Unassign"))
                    {
                        // Only the last path segment is kept, so after loading, both Content and
                        // Tag of an Assign button hold just the file name.
                        string[] filepath = Reg_Setting.GetValue(button.Tag.ToString()).ToString().Split('\\');
                        Dict_ToAssign[button].Tag = Dict_ToAssign[button].Content = filepath[filepath.Length - 1];
                    }
                }
            }
            foreach (CheckBox ctrl in StackPanel_Monitor.Children.OfType<CheckBox>())
            {
                ctrl.IsChecked = (int)Reg_Setting.GetValue(ctrl.Tag.ToString()) == 1;
            }
            foreach (CheckBox ctrl in StackPanel_Animation.Children.OfType<CheckBox>())
            {
                ctrl.IsChecked = (int)Reg_Setting.GetValue(ctrl.Tag.ToString()) == 1;
            }
            // With no entries in VGAInfo, all four GPU monitor boxes are disabled and unchecked.
            if (DataCenter.PlatformInfo.VGAInfo.Count < 1)
            {
                CheckBox_Monitor_GPUClock.IsEnabled = false;
                CheckBox_Monitor_GPUUsage.IsEnabled = false;
                CheckBox_Monitor_GPUTemp.IsEnabled = false;
                CheckBox_Monitor_GPUFan.IsEnabled = false;
                CheckBox_Monitor_GPUClock.IsChecked = false;
                CheckBox_Monitor_GPUUsage.IsChecked = false;
                CheckBox_Monitor_GPUTemp.IsChecked = false;
                CheckBox_Monitor_GPUFan.IsChecked = false;
            }
        }
        #endregion

        #region Thread
        /// <summary>
        /// Runs on a background thread and checks every 500 ms; the button is re-enabled through
        /// the Dispatcher because WPF controls can only be changed on their own thread.
        /// </summary>
        private void WaitApply()
        {
            while ((string)Reg_Setting.GetValue("Changed") != "")
                Thread.Sleep(500);
            Dispatcher.InvokeAsync(() =>
            {
                Button_Apply.IsEnabled = true;
                Thread_WaitUpdate.Abort();
                Thread_WaitUpdate = null;
            });
        }

        /// <summary>
        /// Checks every 200 ms. GetValue with a default of 0 treats a missing "0000" as 0, which
        /// the checkbox shows as checked.
        /// </summary>
        private void ReadSwitch()
        {
            while (true)
            {
                if (Switch != ((int)Reg_Setting.GetValue("0000", 0) == 0))
                {
                    Switch = (int)Reg_Setting.GetValue("0000", 0) == 0;
                    // Invoke blocks this thread until the UI thread has set the checkbox.
                    Dispatcher.Invoke(() => { CheckBox_OledSwitch.IsChecked = Switch; });
                }
                Thread.Sleep(200);
            }
        }
        #endregion

        #region relevant function call
        /// <summary>
        /// Sends a 64-byte report that starts with 0xD0 0xF0, reads a 64-byte reply and returns the
        /// reply's byte at index 2.
        /// </summary>
        private byte GetFWVer()
        {
            IntPtr h = HID_Basic.openMyDevice_Read(VID_APROM, PID_APROM, 0, 0, 1);
            byte[] dataBytes = new byte[64];
            byte[] recvBytes = new byte[64];

            dataBytes[0] = 0xD0;
            dataBytes[1] = 0xF0;

            HID_Basic.WriteDeviceOutput(h, dataBytes, (ulong)dataBytes.Length);
            HID_Basic.ReadDeviceInput(h, recvBytes, (ulong)recvBytes.Length);

            return recvBytes[2];
        }

        /// <summary>
        /// The buffer is shortened to three bytes, so only the RunEXE command byte is set at index
        /// 2; Array.Resize keeps bytes 0 and 1 as they were.
        /// </summary>
        public void EnsureExeRunning()
        {
            Array.Resize(ref DataCenter.CMD_MEG381_KC, 3);
            DataCenter.CMD_MEG381_KC[2] = (byte)Command.RunEXE;
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_MEG381_KC);
        }

        /// <summary>
        /// SetRegString and SetRegInt only fix the kind: String (1) or DWord (4).
        /// </summary>
        private void SetRegString(string KeyPath, string KeyName, object KeyValue)
        {
            SetRegValue(KeyPath, KeyName, KeyValue, Microsoft.Win32.RegistryValueKind.String);
        }

        private void SetRegInt(string KeyPath, string KeyName, object KeyValue)
        {
            SetRegValue(KeyPath, KeyName, KeyValue, Microsoft.Win32.RegistryValueKind.DWord);
        }

        /// <summary>
        /// GetRegString and GetRegInt return what GetRegValue decoded from the service reply, not a
        /// direct registry read.
        /// </summary>
        private string GetRegString(string KeyPath, string KeyName)
        {
            GetRegValue(KeyPath, KeyName, out object KeyValue, Microsoft.Win32.RegistryValueKind.String);
            return (string)KeyValue;
        }

        private int GetRegInt(string KeyPath, string KeyName)
        {
            GetRegValue(KeyPath, KeyName, out object KeyValue, Microsoft.Win32.RegistryValueKind.DWord);
            return (int)KeyValue;
        }

        /// <summary>
        /// Sends "path;name;kind;value" after the command byte; for example SetRegInt(Setting_Path,
        /// "1002", 1) sends Setting_Path + ";1002;4;1". The shared buffer is resized to exactly 3 +
        /// payload bytes, so nothing from an earlier, longer request is left at the end.
        /// </summary>
        private void SetRegValue(string KeyPath, string KeyName, object KeyValue, Microsoft.Win32.RegistryValueKind Kind)
        {
            string full_string = $"{KeyPath};{KeyName};{(int)Kind};{KeyValue}";
            Byte[] bytes = UTF8api ? Encoding.UTF8.GetBytes(full_string) : Encoding.Unicode.GetBytes(full_string);
            Array.Resize(ref DataCenter.CMD_MEG381_KC, 3 + bytes.Length);
            DataCenter.CMD_MEG381_KC[2] = (byte)Command.SetRegValue;
            Array.Copy(bytes, 0, DataCenter.CMD_MEG381_KC, 3, bytes.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_MEG381_KC);
        }

        /// <summary>
        /// Same layout without the value field. String replies are decoded whole with the same
        /// encoding; DWord replies shorter than four bytes, and every other kind, give 0.
        /// </summary>
        private void GetRegValue(string KeyPath, string KeyName, out Object KeyValue, Microsoft.Win32.RegistryValueKind Kind)
        {
            string full_string = $"{KeyPath};{KeyName};{(int)Kind}";
            Byte[] bytes = UTF8api ? Encoding.UTF8.GetBytes(full_string) : Encoding.Unicode.GetBytes(full_string);
            Array.Resize(ref DataCenter.CMD_MEG381_KC, 3 + bytes.Length);
            DataCenter.CMD_MEG381_KC[2] = (byte)Command.GetRegValue;
            Array.Copy(bytes, 0, DataCenter.CMD_MEG381_KC, 3, bytes.Length);
            byte[] BytesGet = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_MEG381_KC);
            if (Kind == Microsoft.Win32.RegistryValueKind.String)
                KeyValue = UTF8api ? Encoding.UTF8.GetString(BytesGet, 0, BytesGet.Length) : Encoding.Unicode.GetString(BytesGet, 0, BytesGet.Length);
            else if (Kind == Microsoft.Win32.RegistryValueKind.DWord)
            {
                if (BytesGet.Length >= 4)
                    KeyValue = BitConverter.ToInt32(BytesGet, 0);
                else
                    KeyValue = 0;
            }
            else
                KeyValue = 0;
        }
        #endregion

        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Moves Border_Caret over the text box caret, using coordinates on
        /// DataCenter._B905D.Canvas_PopContent.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // An empty Rect has infinite coordinates, so the caret is not moved until the text box
            // can report a real position.
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                if (GetTextBoxFocus & Border_Caret.Visibility != Visibility.Visible)
                    Border_Caret.Visibility = Visibility.Visible;
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(), DataCenter._B905D.Canvas_PopContent);
                // The caret is drawn 8 pixels shorter and 4 pixels lower, which trims 4 pixels
                // from both the top and the bottom.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }
        private Rect Rect_Caret;
        private Point Point_Caret;
        /// <summary>
        /// Set by GotFocus and cleared by LostFocus, so the caret is shown only while a text box
        /// has focus.
        /// </summary>
        private bool GetTextBoxFocus = false;

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }
    }
}
