/*
 * Settings panel for the MEG381CQR knob device. It shows values from an HKLM settings key in
 * checkboxes and shortcut buttons, and writes the user's changes back. Most reads go straight
 * through Reg_Setting. Writes, and the reads made by GetRegInt and GetRegString, are sent as
 * encoded text commands in the shared DataCenter.CMD_MEG381_KC buffer via C_Client.SendData. The
 * constructor must run Init_Dictionary, Init_Reg, then Init_UI, because defaults are keyed by the
 * dictionary and the UI reads the values Init_Reg wrote. Edited tags collect in ChangedSetting
 * until Apply writes them, records them in the Changed value and waits on a background thread
 * until that value is emptied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using CS_CommonAPI;
using System.Text;
using System.ComponentModel;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MEG381CQR.xaml 的互動邏輯
    /// </summary>

    public partial class UC_MEG381CQR : UserControl
    {
        /// <summary>
        /// The numeric values of these members are sent as byte 2 of the command buffer, so their
        /// order fixes what is sent: RunEXE 0, SetRegValue 1, GetRegValue 2.
        /// </summary>
        private enum Command
        {
            RunEXE,
            SetRegValue,
            GetRegValue
        }

        /// <summary>
        /// On a 64-bit OS the key is read under Wow6432Node, the 32-bit registry view, and
        /// otherwise under the plain SOFTWARE path. Both results end with a backslash so sub-paths
        /// can be appended directly.
        /// </summary>
        private static string Center_Path
        {
            get
            {
                if (Environment.Is64BitOperatingSystem) return @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\";
                else return @"SOFTWARE\PELRAVEL\PELRAVEL Center\";
            }
        }

        /// <summary>
        /// Static and built once from Center_Path when the type initializes; Setting_Path and
        /// MLSync_Path are built from it in turn.
        /// </summary>
        private static string Device_Path = Center_Path + @"Component\Gaming Gear\MEG381CQR_Knob\";
        /// <summary>
        /// Holds whether the stored "0000" value is 0. It is shared between the UI thread and the
        /// ReadSwitch polling thread, which compares against it to detect outside changes.
        /// </summary>
        private static bool Switch = true;
        /// <summary>
        /// Set while Apply processes any group-0 tag other than "0000", and cleared once the
        /// main-menu item string has been sent to the SDK.
        /// </summary>
        private static bool MainMenuChange = false;

        /// <summary>
        /// Picks UTF-8 instead of UTF-16 for encoding command text and decoding replies.
        /// </summary>
        private bool UTF8api;
        private string Setting_Path = Device_Path + @"Setting\";
        private string MLSync_Path = Device_Path + @"MysticLightSync\";

        private string Path = @"Component\Gaming Gear\MEG381CQR_Knob\Setting\";
        /// <summary>
        /// Vendor and product IDs that GetFWVer passes to the HID open call.
        /// </summary>
        private const int VID_APROM = 0x1462;
        private const int PID_APROM = 0x4EA4;

        /// <summary>
        /// Maps each setting tag to the control that holds it: a checkbox, or the Unassign button
        /// for shortcuts. The extra "LCID" key holds the display LCID value rather than a control.
        /// Init_Reg writes defaults for its keys and uses its count to judge whether the stored
        /// values are complete.
        /// </summary>
        private Dictionary<object, object> Dict_UI = new Dictionary<object, object>();
        /// <summary>
        /// Dict_ToAssign maps each Unassign button to its Assign button, and Dict_ToUnassign is the
        /// reverse. The Assign button's Tag holds the shortcut path, while the Unassign button's
        /// Tag is the setting id.
        /// </summary>
        private Dictionary<Button, Button> Dict_ToAssign = new Dictionary<Button, Button>();
        private Dictionary<Button, Button> Dict_ToUnassign = new Dictionary<Button, Button>();
        /// <summary>
        /// Tags edited since the last Apply; a tag appears at most once because clicks toggle its
        /// membership.
        /// </summary>
        private List<object> ChangedSetting = new List<object>();
        private RegistryKey Reg_Setting;
        /// <summary>
        /// These threads are static, so every instance of this control shares them.
        /// </summary>
        private static Thread Thread_WaitUpdate;
        private static Thread Thread_ReadSwitch;
        private Rect Rect_Caret;
        private Point Point_Caret;
        private bool GetTextBoxFocus = false;

        public UC_MEG381CQR()
        {
            InitializeComponent();
            UTF8api = new Version(C_Registry.GetKeyValue("\\Component\\Gaming Gear", "Version")) > Version.Parse("2.0.0.24");
            // Init_Reg loops over the Dict_UI keys to write defaults and Init_UI reads those
            // values back, so the dictionary must be filled first.
            Init_Dictionary();
            Init_Reg();
            Init_UI();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            EnsureExeRunning();
            #region Check MCL install
            // Reopened here only if the constructor could not open it.
            if (Reg_Setting == null) Reg_Setting = Registry.LocalMachine.OpenSubKey(Setting_Path);
            // The CPU temperature sync checkbox is shown only when the Mystic Light sync key
            // reports CPUTemp as 1.
            if (GetRegInt(MLSync_Path, "CPUTemp") == 1)
            {
                CheckBox_MysticLight_Sync_CPUTemp.Visibility = Visibility.Visible;
            }
            // A non-empty Mystic Light version string is taken to mean that component is
            // installed, which unlocks the lighting controls.
            if (GetRegString(Center_Path + @"\Component\Mystic Light", "Version") != "")
            {
                CheckBox_MysticLight.IsEnabled = true;
                CheckBox_MysticLight.ToolTip = null;
                StackPanel_MysticLight_Sync.IsEnabled = true;
                StackPanel_MysticLight_MEG381.IsEnabled = true;
            }
            else
            {
                // If lighting is still checked while the component is missing, "0001" is queued
                // and Apply runs at once. Because "0001" starts with '0' and is not "0000", Apply
                // stores the now unchecked state (0) of the checkbox under that tag, sets
                // MainMenuChange and sends a new main-menu item string.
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
            #endregion

            // Polls the display switch value while the control is loaded; as a background thread
            // it does not keep the process alive.
            Thread_ReadSwitch = new Thread(ReadSwitch);
            Thread_ReadSwitch.IsBackground = true;
            Thread_ReadSwitch.Start();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops the poller started in Loaded and clears the static field, so a later load
            // starts a new one.
            Thread_ReadSwitch.Abort();
            Thread_ReadSwitch = null;
        }

        #region UI Actions

        /// <summary>
        /// Toggles the tag: a second click restores the original state, so the tag is removed and
        /// Apply does not rewrite an unchanged value.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var Tag = ((CheckBox)sender).Tag;
            if (!ChangedSetting.Contains(Tag)) ChangedSetting.Add(Tag);
            else ChangedSetting.Remove(Tag);
        }

        /// <summary>
        /// Hides the arrow that was clicked and shows the other one.
        /// </summary>
        private void Button_MainMenu_Shift_Click(object sender, RoutedEventArgs e)
        {
            Button_MainMenu_Right.Visibility = sender.Equals(Button_MainMenu_Right) ? Visibility.Collapsed : Visibility.Visible;
            Button_MainMenu_Left.Visibility = sender.Equals(Button_MainMenu_Left) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Picking a different file stores its full path in the Assign button's Tag and shows only
        /// the file name. It then queues the paired Unassign button's tag, which is the setting id
        /// that Apply writes under.
        /// </summary>
        private void Button_ShortcutAssign_Click(object sender, RoutedEventArgs e)
        {
            var Button = (Button)sender;
            var _OpenFileDialog = new Microsoft.Win32.OpenFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)
            };
            if (_OpenFileDialog.ShowDialog() == true)
            {
                if (_OpenFileDialog.FileName != Button.Tag.ToString())
                {
                    Button.Content = _OpenFileDialog.SafeFileName;
                    Button.Tag = _OpenFileDialog.FileName;
                    if (!ChangedSetting.Contains(Dict_ToUnassign[Button].Tag)) ChangedSetting.Add(Dict_ToUnassign[Button].Tag);
                }
            }
        }

        /// <summary>
        /// Clears the paired Assign button's name and path, so Apply writes an empty string for
        /// this shortcut.
        /// </summary>
        private void Button_ShortcutUnassign_Click(object sender, RoutedEventArgs e)
        {
            Button Button = (Button)sender;
            Dict_ToAssign[Button].Content = "";
            Dict_ToAssign[Button].Tag = "";
            if (!ChangedSetting.Contains(Button.Tag)) ChangedSetting.Add(Button.Tag);
        }

        /// <summary>
        /// Apply stays disabled until WaitApply sees the Changed value emptied. Any existing
        /// Changed content is kept and new tags are appended after a "/", so earlier entries are
        /// not lost.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            Button_Apply.IsEnabled = false;
            string Changed = "";
            if (Reg_Setting != null)
            {
                Changed = Reg_Setting.GetValue("Changed").ToString();
                if (!string.IsNullOrEmpty(Changed)) Changed += "/";
            }
            if (ChangedSetting.Count > 0)
            {
                // Sorting writes tags in ascending order, e.g. queued 3001, 0001 and 1111 are
                // written and listed as 0001, 1111, 3001.
                ChangedSetting.Sort();
                foreach (object Tag in ChangedSetting)
                {
                    var Setting = Tag.ToString();
                    // The first digit of a tag picks its group: 0 is the main menu and display
                    // switch, 1 is lighting, 2 is shortcuts, 3 is monitor readouts, and 4 is
                    // animation.
                    switch (Setting.First())
                    {
                        case '0':
                            // "0000" is stored inverted: a checked display switch writes 0 and
                            // unchecked writes 1, matching Init_UI and ReadSwitch, which treat 0
                            // as checked.
                            if (Setting == "0000")
                            {
                                var CheckBox = (CheckBox)Dict_UI[Tag];
                                int SwitchMode = ((bool)CheckBox.IsChecked) ? 0 : 1;
                                SetRegInt(Setting_Path, Setting, SwitchMode);
                            }
                            else
                            {
                                MainMenuChange = true;
                                var CheckBox = (CheckBox)Dict_UI[Tag];
                                int Value = ((bool)CheckBox.IsChecked) ? 1 : 0;
                                SetRegInt(Setting_Path, Setting, Value);
                            }
                            break;
                        case '1':
                        case '3':
                        case '4':
                            {
                                var CheckBox = (CheckBox)Dict_UI[Tag];
                                int Value = ((bool)CheckBox.IsChecked) ? 1 : 0;
                                SetRegInt(Setting_Path, Setting, Value);
                            }
                            break;
                        case '2':
                            {
                                // For shortcut tags the dictionary holds the Unassign button; the
                                // value written is the path kept in its paired Assign button's
                                // Tag.
                                var Button = (Button)Dict_UI[Tag];
                                SetRegString(Setting_Path, Setting, Dict_ToAssign[Button].Tag);
                            }
                            break;
                        default:
                            break;
                    }
                    // Every queued tag is listed, including any whose leading digit matched no
                    // case and so wrote nothing.
                    Changed += Setting + "/";
                }
                // Trimming drops the trailing separator; e.g. an old value "INIT" with tags 0001
                // and 3001 becomes "INIT/0001/3001".
                Changed = Changed.Trim('/');
                ChangedSetting.Clear();
                // Changed is written last, after every individual setting value and after the
                // RunEXE command.
                EnsureExeRunning();
                SetRegString(Setting_Path, "Changed", Changed);
                // Each checked main-menu box appends "_" plus its name from the tenth character on
                // to "Knob_MainMenu_MEG381".
                if (MainMenuChange)
                {
                    MainMenuChange = false;
                    string Main_Item = "Knob_MainMenu_MEG381";
                    foreach (CheckBox i in WrapPanel_MainMenu.Children.OfType<CheckBox>())
                    {
                        if ((bool)i.IsChecked) Main_Item = Main_Item + "_" + i.Name.Substring(9);
                    }
                    DataCenter._MainWindow.SendActionToSDK(Main_Item);
                }
            }
            // The wait thread starts even when nothing was changed; it re-enables Apply once
            // Changed reads empty.
            Thread_WaitUpdate = new Thread(WaitApply);
            Thread_WaitUpdate.IsBackground = true;
            Thread_WaitUpdate.Start();
        }

        /// <summary>
        /// Shows the description panel again if its Tag is "1", clears the main canvas's children,
        /// hides the pop window and sets the device type to Error.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
        }

        #endregion

        #region Funcions

        /// <summary>
        /// Every tag must be unique, because Dictionary.Add throws on a duplicate key. Only
        /// Unassign buttons are registered for shortcuts.
        /// </summary>
        private void Init_Dictionary()
        {
            Dict_UI.Add("LCID", DataCenter.PlatformInfo.DisplayLCID);
            Dict_UI.Add(CheckBox_OledSwitch.Tag, CheckBox_OledSwitch);

            foreach (CheckBox CB in WrapPanel_MainMenu.Children.OfType<CheckBox>()) Dict_UI.Add(CB.Tag, CB);
            foreach (CheckBox CB in StackPanel_MysticLight_MEG381.Children.OfType<CheckBox>()) Dict_UI.Add(CB.Tag, CB);
            foreach (CheckBox CB in StackPanel_MysticLight_Sync.Children.OfType<CheckBox>()) Dict_UI.Add(CB.Tag, CB);
            foreach (Grid grid in StackPanel_Shortcut.Children.OfType<Grid>())
            {
                foreach (Button Button in grid.Children.OfType<Button>()) if (Button.Name.Contains("Unassign")) Dict_UI.Add(Button.Tag, Button);
            }
            foreach (CheckBox CB in StackPanel_Monitor.Children.OfType<CheckBox>()) Dict_UI.Add(CB.Tag, CB);
            foreach (CheckBox CB in StackPanel_Animation.Children.OfType<CheckBox>()) Dict_UI.Add(CB.Tag, CB);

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

        /// <summary>
        /// Defaults are written only when the settings key is missing or holds fewer values than
        /// the number of dictionary keys plus one.
        /// </summary>
        private void Init_Reg()
        {
            Reg_Setting = Registry.LocalMachine.OpenSubKey(Setting_Path);
            if (Reg_Setting == null || Reg_Setting.ValueCount < Dict_UI.Count + 1)
            {
                // Keys are cast to string here, so every tag must be a string.
                foreach (string Id in Dict_UI.Keys)
                {
                    // For group 0, "0000" gives Substring "00", which is 0, so it defaults to 0
                    // (switch checked). An id such as "0007" has digits above 5 and defaults to 1.
                    // "LCID" falls to the default case and is overwritten below.
                    switch (Id.First())
                    {
                        case '0':
                            if (Convert.ToInt32(Id.Substring(2)) > 5) SetRegInt(Setting_Path, Id, 1);
                            else SetRegInt(Setting_Path, Id, 0);
                            break;
                        case '1':
                            SetRegInt(Setting_Path, Id, 1);
                            break;
                        case '2':
                            SetRegString(Setting_Path, Id, "");
                            break;
                        case '3':
                            SetRegInt(Setting_Path, Id, 0);
                            break;
                        case '4':
                            // In group 4 only 4001 (on) and 4002 (off) get defaults; other group-4
                            // ids are left unwritten.
                            if (Id == "4001") SetRegInt(Setting_Path, Id, 1);
                            else if (Id == "4002") SetRegInt(Setting_Path, Id, 0);
                            break;
                        default:
                            SetRegInt(Setting_Path, Id, 0);
                            break;
                    }
                }
                // 3001 is forced on after the loop, overriding the group-3 default of 0.
                SetRegInt(Setting_Path, "3001", 1);
                SetRegInt(Setting_Path, "LCID", DataCenter.PlatformInfo.DisplayLCID);
                // Without CPU temperature sync the checkbox is hidden and its setting 1111 is
                // stored as off.
                if (GetRegInt(MLSync_Path, "CPUTemp") != 1)
                {
                    CheckBox_MysticLight_Sync_CPUTemp.Visibility = Visibility.Hidden;
                    SetRegInt(Setting_Path, "1111", 0);
                }
                // "INIT" marks the freshly written defaults in the same Changed value that Apply
                // appends to.
                SetRegString(Setting_Path, "Changed", "INIT");
            }
        }

        /// <summary>
        /// The key is reopened so the values written by Init_Reg are seen. Each stored checkbox
        /// value is unboxed with an (int) cast, so every tag must exist as a DWORD.
        /// </summary>
        private void Init_UI()
        {
            Reg_Setting = Registry.LocalMachine.OpenSubKey(Setting_Path);

            Grid_OledSwitch.Visibility = Visibility.Hidden;
            // The OLED switch row is shown only when the firmware byte is at least 13 and the knob
            // component version is at least 1.0.0.06.
            if (GetFWVer() >= 13)
                if (new Version(C_Registry.GetKeyValue("Component\\Gaming Gear\\MEG381CQR_Knob\\", "Version")) >= Version.Parse("1.0.0.06"))
                    Grid_OledSwitch.Visibility = Visibility.Visible;

            // Inverted as in Apply, so a stored 0 means checked. Switch takes the same value so
            // ReadSwitch starts in step.
            CheckBox_OledSwitch.IsChecked = Switch = ((int)Reg_Setting.GetValue(CheckBox_OledSwitch.Tag.ToString()) == 0);
            foreach (CheckBox CB in WrapPanel_MainMenu.Children.OfType<CheckBox>()) CB.IsChecked = ((int)Reg_Setting.GetValue(CB.Tag.ToString()) == 1);
            foreach (CheckBox CB in StackPanel_MysticLight_MEG381.Children.OfType<CheckBox>()) CB.IsChecked = ((int)Reg_Setting.GetValue(CB.Tag.ToString()) == 1);
            foreach (CheckBox CB in StackPanel_MysticLight_Sync.Children.OfType<CheckBox>()) CB.IsChecked = ((int)Reg_Setting.GetValue(CB.Tag.ToString()) == 1);
            foreach (Grid grid in StackPanel_Shortcut.Children.OfType<Grid>())
            {
                foreach (Button Button in grid.Children.OfType<Button>()) if (Button.Name.Contains("Unassign"))
                    {
                        // Only the last path segment is kept, in both Tag and Content. An empty
                        // stored value splits to a single "" and leaves the button blank.
                        string[] Path = Reg_Setting.GetValue(Button.Tag.ToString()).ToString().Split('\\');
                        Dict_ToAssign[Button].Tag = Dict_ToAssign[Button].Content = Path[Path.Length - 1];
                    }
            }
            foreach (CheckBox CB in StackPanel_Monitor.Children.OfType<CheckBox>()) CB.IsChecked = ((int)Reg_Setting.GetValue(CB.Tag.ToString()) == 1);
            foreach (CheckBox CB in StackPanel_Animation.Children.OfType<CheckBox>()) CB.IsChecked = ((int)Reg_Setting.GetValue(CB.Tag.ToString()) == 1);

            #region Check connected components
            // With no graphics adapter listed, the GPU readouts are disabled and unchecked. Their
            // tags are not queued, so their stored values stay as they are.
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
            #endregion
        }

        /// <summary>
        /// Polls every 500 ms until the Changed value reads as an empty string, then re-enables
        /// Apply on the UI thread.
        /// </summary>
        private void WaitApply()
        {
            object value;
            while (true)
            {
                value = Reg_Setting.GetValue("Changed");
                if ((string)value == "") break;
                Thread.Sleep(500);
            }
            Dispatcher.InvokeAsync(new Action(() =>
            {
                Button_Apply.IsEnabled = true;
                Thread_WaitUpdate.Abort();
                Thread_WaitUpdate = null;
            }));
        }

        /// <summary>
        /// Every 200 ms this compares the stored "0000" value (0 when absent) with Switch. When
        /// they differ, it updates Switch and pushes it to the checkbox synchronously on the UI
        /// thread.
        /// </summary>
        private void ReadSwitch()
        {
            while (true)
            {
                if (Switch != (((int)Reg_Setting.GetValue("0000", 0)) == 0))
                {
                    Switch = (((int)Reg_Setting.GetValue("0000", 0)) == 0);
                    Dispatcher.Invoke(new Action(() => { CheckBox_OledSwitch.IsChecked = Switch; }));
                }
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Sends one 64-byte output report whose first two bytes carry the command, reads a 64-byte
        /// input report and returns its third byte as the firmware version.
        /// </summary>
        private byte GetFWVer()
        {
            IntPtr Handle = HID_Basic.openMyDevice_Read(VID_APROM, PID_APROM, 0, 0, 1);

            byte[] cmd = new byte[64];
            byte[] data = new byte[64];
            cmd[0] = 0xD0;
            cmd[1] = 0xF0;

            HID_Basic.WriteDeviceOutput(Handle, cmd, (ulong)cmd.Length);
            HID_Basic.ReadDeviceInput(Handle, data, (ulong)data.Length);

            return data[2];
        }

        /// <summary>
        /// Cuts the shared command buffer to its three-byte header, keeping bytes 0 and 1, and sets
        /// byte 2 to RunEXE.
        /// </summary>
        public void EnsureExeRunning()
        {
            Array.Resize(ref DataCenter.CMD_MEG381_KC, 3);
            DataCenter.CMD_MEG381_KC[2] = (byte)Command.RunEXE;
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_MEG381_KC);
        }

        private void SetRegString(string KeyPath, string KeyName, object KeyValue)
        {
            SetRegValue(KeyPath, KeyName, KeyValue, RegistryValueKind.String);
        }

        private void SetRegInt(string KeyPath, string KeyName, object KeyValue)
        {
            SetRegValue(KeyPath, KeyName, KeyValue, RegistryValueKind.DWord);
        }

        private string GetRegString(string KeyPath, string KeyName)
        {
            object KeyValue;
            GetRegValue(KeyPath, KeyName, out KeyValue, RegistryValueKind.String);
            return (string)KeyValue;
        }

        private int GetRegInt(string KeyPath, string KeyName)
        {
            object KeyValue;
            GetRegValue(KeyPath, KeyName, out KeyValue, RegistryValueKind.DWord);
            return (int)KeyValue;
        }

        private void SetRegValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            // The command text is "path;name;kind;value" with the RegistryValueKind as a number.
            // For example, SetRegInt(Setting_Path, "3001", 1) sends Setting_Path + ";3001;4;1",
            // since DWord is 4.
            var Command = KeyPath + ";" + KeyName + ";" + ((int)Kind).ToString() + ";" + KeyValue;
            byte[] Buffer = UTF8api ? Encoding.UTF8.GetBytes(Command) : Encoding.Unicode.GetBytes(Command);
            // The buffer is resized to exactly the header plus the text, so bytes from a longer
            // earlier command never trail behind.
            Array.Resize(ref DataCenter.CMD_MEG381_KC, 3 + Buffer.Length);
            DataCenter.CMD_MEG381_KC[2] = (byte)UC_MEG381CQR.Command.SetRegValue;
            Array.Copy(Buffer, 0, DataCenter.CMD_MEG381_KC, 3, Buffer.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_MEG381_KC);
        }

        /// <summary>
        /// Uses the same layout without the value; the reply is the whole byte array that SendData
        /// returns.
        /// </summary>
        private void GetRegValue(string KeyPath, string KeyName, out object KeyValue, RegistryValueKind Kind)
        {
            var Command = KeyPath + ";" + KeyName + ";" + ((int)Kind).ToString();
            byte[] Buffer = UTF8api ? Encoding.UTF8.GetBytes(Command) : Encoding.Unicode.GetBytes(Command);
            Array.Resize(ref DataCenter.CMD_MEG381_KC, 3 + Buffer.Length);
            DataCenter.CMD_MEG381_KC[2] = (byte)UC_MEG381CQR.Command.GetRegValue;
            Array.Copy(Buffer, 0, DataCenter.CMD_MEG381_KC, 3, Buffer.Length);
            Buffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_MEG381_KC);
            if (Kind == RegistryValueKind.String)
            {
                KeyValue = UTF8api ? Encoding.UTF8.GetString(Buffer, 0, Buffer.Length) : Encoding.Unicode.GetString(Buffer, 0, Buffer.Length);
            }
            else if (Kind == RegistryValueKind.DWord)
            {
                // A DWORD reply shorter than four bytes yields 0; otherwise its first four bytes
                // are read as an Int32.
                KeyValue = Buffer.Length >= 4 ? BitConverter.ToInt32(Buffer, 0) : 0;
            }
            else
            {
                KeyValue = 0;
            }
        }

        #endregion

        #region Focus Events

        internal void TextBox_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            ChangeCaretPos(sender as System.Windows.Controls.TextBox);
        }
        /// <summary>
        /// Positions Border_Caret over the caret, in DataCenter._B905D.Canvas_PopContent
        /// coordinates.
        /// </summary>
        private void ChangeCaretPos(System.Windows.Controls.TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // Infinite coordinates mean no caret rectangle is available, so the border keeps its
            // last position.
            if (!(double.IsInfinity(Rect_Caret.X) || double.IsInfinity(Rect_Caret.Y)))
            {
                if (GetTextBoxFocus)
                {
                    if (Border_Caret.Visibility != Visibility.Visible)
                    {
                        Border_Caret.Visibility = Visibility.Visible;
                    }
                }

                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._B905D.Canvas_PopContent);
                // The border is 8 units shorter than the caret and moved down by 4, leaving 4 at
                // top and bottom; a 20-high caret gives a 12-high border.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }
        /// <summary>
        /// Only sets the flag; the border becomes visible at the next selection change.
        /// </summary>
        internal void TextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }
        internal void TextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = System.Windows.Visibility.Hidden;
        }
        #endregion
    }
}
