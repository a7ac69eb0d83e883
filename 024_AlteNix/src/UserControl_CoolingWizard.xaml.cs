/*
 * Hosts a fan-tool panel with a cooler-boost button and a zero-frozr checkbox. It keeps
 * per-profile zero-frozr settings in a JSON file and sends the chosen state to the device through
 * C_Client. The constructor loads or creates that file into three lists: device defaults, the
 * saved current profile, and an editable copy whose differences from the saved one raise the
 * unsaved alert. MainEntry checks support and starts a background loop that polls the cooler state
 * every second. UserControl_Loaded localizes text, sizes the layout and restarts that loop, while
 * Unloaded clears DataCenter.IsRunning, the shared flag that ends it. The zero-frozr state is
 * resolved from a registry override first and the device reply second, and kept in IsZeroFrozr.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Management;
using CS_CommonAPI;
using System.CodeDom;

namespace AlteNix
{
    /// <summary>
    /// Interaction logic for UserControl_CoolingWizard.xaml
    /// </summary>
    public partial class UserControl_CoolingWizard : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Layout size handed to the host through this.Tag; UserControl_Loaded overwrites dblWidth
        /// and dblHeight with the final stack size.
        /// </summary>
        public CoolingWizard_PanelInfo _PanelInfo;

        /// <summary>
        /// Device defaults: five profiles, IDs 0 to 4, all holding the zero-frozr state the device
        /// reports.
        /// </summary>
        public Class_List_CW_Profile _List_Default_Profile = new Class_List_CW_Profile();

        /// <summary>
        /// Profiles as last saved in the file; the checkbox is set from the entry at
        /// DataCenter.iCurIndex.
        /// </summary>
        public Class_List_CW_Profile _List_Current_Profile = new Class_List_CW_Profile();

        /// <summary>
        /// Editable copy, deserialized separately from the same file so edits here do not alter
        /// _List_Current_Profile; RadioButton_ZeroFrozr_Click compares the two to raise or clear
        /// the unsaved alert.
        /// </summary>
        public Class_List_CW_Profile _List_Change_Profile = new Class_List_CW_Profile();

        /// <summary>
        /// Used as the stack size in the vertical layout, and as the stack width in the horizontal
        /// layout when zero-frozr is not supported.
        /// </summary>
        public double _1_Column_2_Row_Width = 706;
        public double _1_Column_2_Row_Height = 500;

        /// <summary>
        /// Full panel width: the constructor's starting panel width, and the horizontal stack width
        /// when zero-frozr is supported.
        /// </summary>
        public double _2_Column_1_Row_Width = 1291;
        public double _2_Column_1_Row_Height = 240;

        private double _1_Column_1_Row_Width = 706;
        private double _1_Column_1_Row_Height = 240;

        /// <summary>
        /// Width of one card; two cards plus a 40 gap give 2 * 585 + 40 = 1210.
        /// </summary>
        private double _1_Card_Width = 585;

        private System.Version SDK_Version;

        /// <summary>
        /// Written by MainEntry on the UI thread and by the polling thread, and read inside actions
        /// run on the dispatcher.
        /// </summary>
        private bool bCooler_Support;

        /// <summary>
        /// The orig_ strings are the unrotated texts; Title_txt and Start_txt hold the current
        /// rotation of the hover marquee and are reset to the originals when the pointer leaves.
        /// </summary>
        public string orig_Title_txt = "";

        public string Title_txt = "";

        public string orig_Start_txt = "";

        public string Start_txt = "";

        /// <summary>
        /// Drives the title marquee; one timer is created per control and reused on every hover.
        /// </summary>
        DispatcherTimer readDataTimer_Title = new DispatcherTimer();

        DispatcherTimer readDataTimer_ButtonStart = new DispatcherTimer();

        /// <summary>
        /// Last known zero-frozr state; it starts true, so Read_Default_ZeroFrozrStatus falls back
        /// to on when the device reply has fewer than two bytes.
        /// </summary>
        internal bool IsZeroFrozr = true;

        public UserControl_CoolingWizard()
        {
            InitializeComponent();

            _PanelInfo = new CoolingWizard_PanelInfo();
            _PanelInfo.Component = DataCenter.ComponentName;

            _PanelInfo.dblWidth = _2_Column_1_Row_Width;
            _PanelInfo.dblHeight = _1_Column_1_Row_Height;
            border_Title.Width = _PanelInfo.dblWidth;
            stack_1_Column_2_Row.Height = _1_Column_2_Row_Height;
            // dblWidth was just set to _2_Column_1_Row_Width, so here the stack gets 2 * 585 + 40
            // = 1210 width and the title gets no hover handlers.
            if (_PanelInfo.dblWidth == _2_Column_1_Row_Width)
            {
                stack_1_Column_2_Row.Width = 2 * _1_Card_Width + 40;
                // Removing a handler that was never added has no effect, so these lines only make
                // sure the title does not scroll on hover.
                border_Title.MouseEnter -= Border_Title_MouseEnter;
                border_Title.MouseLeave -= Border_Title_MouseLeave;

            }
            else
            {
                stack_1_Column_2_Row.Width = _1_Card_Width;


                // Title scrolling on hover is wired only for OS locale 1045 in the narrow layout.
                if (DataCenter.PlatformInfo.OS_LCID == 1045)
                {
                    border_Title.MouseEnter += Border_Title_MouseEnter;
                    border_Title.MouseLeave += Border_Title_MouseLeave;


                }
                else
                {
                    border_Title.MouseEnter -= Border_Title_MouseEnter;
                    border_Title.MouseLeave -= Border_Title_MouseLeave;

                }
            }

            _PanelInfo.IsSupport = true;
            // The host reads panel size and support from Tag.
            this.Tag = _PanelInfo;

            // When the file exists but cannot be parsed, Read_File recreates it with the device
            // defaults and returns those.
            if (File.Exists(DataCenter._CoolingWizad_Profile))
            {
                // Any failure is swallowed; the lists then keep whatever was assigned before the
                // throw, at worst their empty initial objects.
                try
                {
                    _List_Default_Profile = Read_Default_ZeroFrozrStatus();

                    // Each Read_File call deserializes anew, so current and change are distinct
                    // objects holding equal data.
                    _List_Current_Profile = Read_File(DataCenter._CoolingWizad_Profile);

                    _List_Change_Profile = Read_File(DataCenter._CoolingWizad_Profile);
                }
                catch
                {
                }
            }
            else
            {
                // Create_File fills all three lists with device defaults and writes the defaults
                // to disk.
                Create_File(DataCenter._CoolingWizad_Profile);
            }
        }

        /// <summary>
        /// Returns 1 when the fan tool is supported and 0 otherwise. On 1 it starts the polling
        /// thread if none exists, reads the cooler state once, starts the registry watcher and
        /// looks up the instruction URL.
        /// </summary>
        public int MainEntry()
        {
            if (DataCenter.IsSupport_FanTool)
            {
                if (DataCenter.Thread_Timer == null)
                {
                    DataCenter.Thread_Timer = new Thread(Process_Timer);
                    DataCenter.Thread_Timer.Start();
                }

                // An empty reply is treated as no cooler support.
                byte[] bResult = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetSnow);

                // Byte 0 of the reply: 1 means supported and running, 0 means unsupported, and any
                // other value counts as supported but idle, so the button stays enabled.
                bool bIsRunning = (bResult.Length != 0 && bResult[0] == 1) ? true : false;
                bCooler_Support = (bResult.Length == 0 || bResult[0] == 0) ? false : true;
                // Border_Cooler is set directly rather than through the dispatcher, so MainEntry
                // has to be called on the UI thread.
                Border_Cooler.Visibility = bCooler_Support ? Visibility.Visible : Visibility.Collapsed;

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (bCooler_Support)
                    {
                        if (bIsRunning == true)
                        {
                            // Tag "Keep" together with the disabled state marks boost as running
                            // until a poll reports it idle.
                            Button_SNOW.Tag = "Keep";
                            Button_SNOW.IsEnabled = false;
                        }
                        else
                        {
                            Button_SNOW.Tag = "";
                            Button_SNOW.IsEnabled = true;
                        }
                    }
                }));

                try
                {
                    // The watcher is started only when the Component\Engine registry key exists;
                    // failures to start it are ignored.
                    if (C_Registry.IsKeyExist(@"Component\Engine") == true)
                    {
                        C_Watcher.StartWatcher(ZeroFrozrStatusSettingEventWatcher_EventArrived);
                    }
                }
                catch
                {
                }

                // Any exception in this block, including from the package lookup, is ignored and
                // DataCenter.ST_URL is left unchanged.
                try
                {
                    new EX_Support(DataCenter.PlatformInfo);

                    List<PackageDetailV1> oPackageData = DataCenter.PlatformInfo.PackageData.DefinePackage;

                    if (oPackageData != null)
                    {
                        foreach (PackageDetailV1 oData in oPackageData)
                        {
                            // The first package whose Component matches supplies the URL; later
                            // matches are not looked at.
                            if (oData.Component == DataCenter.ComponentName)
                            {
                                DataCenter.ST_URL = oData.InstructionURL;
                                break;
                            }
                        }
                    }
                }
                catch
                {
                }

                return 1;
            }
            else
            {
                return 0;
            }
        }


        /// <summary>
        /// Runs when the watcher reports an event and refreshes the checkbox on the UI thread, but
        /// only while the Component\Engine key exists.
        /// </summary>
        internal void ZeroFrozrStatusSettingEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            if (C_Registry.IsKeyExist(@"Component\Engine") == true)
            {
                try
                {
                    // The try only covers scheduling the action; exceptions thrown inside the
                    // action surface on the dispatcher, not in this catch.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // ZeroFrozrStatus decides the checkbox: -1, 0 or 1 take it from the
                        // current profile, 2 forces it off, and any other value leaves it as it
                        // is.
                        Int32 iResult = C_Registry.GetKeyIntValue(@"Component\Engine", "ZeroFrozrStatus");

                        if ((iResult == -1) || (iResult == 0)) //-1 is not exist ZeroFrozrStatus Key 
                        {
                            byte[] bResult = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetZeroFrozr);
                            if (bResult.Length != 0)
                            {
                                // Only a non-empty reply updates support; byte 0 equal to 1 means
                                // supported.
                                DataCenter.IsSupport_ZeroFrozr = (bResult[0] == 1) ? true : false;
                            }

                            try
                            {
                                // The registry ZeroFrozr value overrides the device: 1 is on, 2 is
                                // off, -1 falls back to byte 1 of the reply when present, and any
                                // other value leaves IsZeroFrozr unchanged.
                                Int32 iZeroFrozr = C_Registry.GetKeyIntValue(@"Component\Graphics Fan Tool", "ZeroFrozr");
                                if (iZeroFrozr == -1)
                                {
                                    if (bResult.Length > 1)
                                        IsZeroFrozr = (bResult[1] == 1) ? true : false;
                                }
                                else if (iZeroFrozr == 1)
                                {
                                    IsZeroFrozr = true;
                                }
                                else if (iZeroFrozr == 2)
                                {
                                    IsZeroFrozr = false;
                                }

                            }
                            catch
                            {
                            }

                            // Only in this branch are device support and IsZeroFrozr refreshed
                            // first; the checkbox itself still follows the saved profile, not
                            // IsZeroFrozr.
                            RadioButton_ZeroFrozr.IsChecked = (_List_Current_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status == 1) ? true : false;
                        }
                        else if (iResult == 1)
                        {
                            RadioButton_ZeroFrozr.IsChecked = (_List_Current_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status == 1) ? true : false;
                        }
                        else if (iResult == 2)
                        {
                            // Status 2 forces the box off without touching the profile lists or
                            // the device.
                            RadioButton_ZeroFrozr.IsChecked = false;
                        }
                    }));
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message.ToString());
                }
            }
        }

        /// <summary>
        /// Returns an empty list object when the file is missing; on a parse failure the file is
        /// recreated with the device defaults, which are returned.
        /// </summary>
        internal Class_List_CW_Profile Read_File(string path)
        {
            Class_List_CW_Profile _Setting_Data = new Class_List_CW_Profile();
            if (File.Exists(path))
            {
                byte[] Byte_Data = File.ReadAllBytes(path);

                String str_Data = System.Text.Encoding.UTF8.GetString(Byte_Data);

                try
                {
                    _Setting_Data = EX_JSON.JSONDeSerializer<Class_List_CW_Profile>(str_Data);

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());

                    // Create_File writes only when the file is absent, so the damaged file is
                    // deleted first; Create_File also resets all three profile lists to device
                    // defaults as a side effect.
                    File.Delete(path);

                    Create_File(path);

                    SetAccessRights(path);

                    // Queries the device again, so the returned object is separate from the lists
                    // Create_File just filled.
                    _Setting_Data = Read_Default_ZeroFrozrStatus();
                }
            }
            return _Setting_Data;
        }

        /// <summary>
        /// Writes the device defaults only when no file exists, and also resets the three lists.
        /// Returns false only when an exception escapes here, such as from the device query;
        /// Write_File's own result is not checked, so a write that fails inside it still yields
        /// true.
        /// </summary>
        internal Boolean Create_File(string path)
        {
            try
            {

                if (!File.Exists(path))
                {
                    // Three separate device queries build three independent lists, so editing one
                    // never changes another.
                    _List_Default_Profile = Read_Default_ZeroFrozrStatus();
                    _List_Current_Profile = Read_Default_ZeroFrozrStatus();
                    _List_Change_Profile = Read_Default_ZeroFrozrStatus();
                    Write_File(_List_Default_Profile, path);

                    SetAccessRights(path);
                }
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());

                return false;
            }

            return true;
        }


        /// <summary>
        /// Serializes the whole profile list to JSON and replaces the contents of
        /// DataCenter._CoolingWizad_Profile, then applies access rights to path. Returns false on
        /// any exception.
        /// </summary>
        internal bool Write_File(Class_List_CW_Profile input, string path)
        {

            try
            {
                // Creates the per-user folder under the common application data directory, named
                // by component and current user SID, unless a directory exists at path;
                // CreateDirectory does nothing when the folder is already there.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\" + DataCenter.ComponentName + @"\" + DataCenter.s_Current_User_SID);
                }

                string jsondata = EX_JSON.JSONSerializer<Class_List_CW_Profile>(input);

                // File.Create truncates an existing file, so the old JSON is fully replaced.
                using (var fs = File.Create(DataCenter._CoolingWizad_Profile))
                {
                    // UTF8Encoding.GetBytes emits no byte order mark, so the file holds only the
                    // JSON text bytes.
                    Byte[] _jsonfile = new System.Text.UTF8Encoding(true).GetBytes(jsondata);

                    fs.Write(_jsonfile, 0, _jsonfile.Length);
                }

                SetAccessRights(path);

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());

                SetAccessRights(path);

                return false;
            }
        }

        /// <summary>
        /// Writes a single profile object to the same profile file, replacing its whole contents
        /// with that one entry.
        /// </summary>
        internal bool Write_File(Class_CW_Profile input, string path)
        {

            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\" + DataCenter.ComponentName + @"\" + DataCenter.s_Current_User_SID);
                }

                string jsondata = EX_JSON.JSONSerializer<Class_CW_Profile>(input);

                using (var fs = File.Create(DataCenter._CoolingWizad_Profile))
                {
                    Byte[] _jsonfile = new System.Text.UTF8Encoding(true).GetBytes(jsondata);

                    fs.Write(_jsonfile, 0, _jsonfile.Length);
                }

                SetAccessRights(path);

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());

                SetAccessRights(path);

                return false;
            }
        }


        /// <summary>
        /// Applies the checkbox state to the device, logs the action and records it in IsZeroFrozr,
        /// all on the UI thread.
        /// </summary>
        public void Set_ZeroFrozr()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (RadioButton_ZeroFrozr.IsChecked == true)
                {
                    // On and off commands go to DataCenter.ComponentID, while the state queries go
                    // to 9999.
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetZeroFrozrOn);

                    try
                    {
                        // Logging failures are ignored so they never stop the state update that
                        // follows.
                        LogTriggerEvent("Graphics Fan Tool_Zero Frozr On");
                    }
                    catch
                    {
                    }
                }
                else
                {
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetZeroFrozrOff);

                    try
                    {
                        LogTriggerEvent("Graphics Fan Tool_Zero Frozr Off");
                    }
                    catch
                    {
                    }
                }

                IsZeroFrozr = RadioButton_ZeroFrozr.IsChecked == true ? true : false;
            }));

        }


        /// <summary>
        /// Records the edit in the change list and tells the Cooling Wizard module whether it now
        /// differs from the saved profile.
        /// </summary>
        private void RadioButton_ZeroFrozr_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as System.Windows.Controls.CheckBox).IsChecked == true)
                _List_Change_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status = 1;
            else
                _List_Change_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status = 0;

            // Example: saved status 1 and the box is unchecked, so the change status becomes 0,
            // differs, and "<component>;1" is sent. Checking it again restores 1 and sends
            // "<component>;0".
            if (_List_Change_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status != _List_Current_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status)
            {
                DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";" + "1");
            }
            else
            {
                DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";" + "0");
            }

            // IsZeroFrozr follows the box at once, although nothing is sent to the device here.
            IsZeroFrozr = (sender as System.Windows.Controls.CheckBox).IsChecked == true ? true : false;

        }

        private void Button_SNOW_Click(object sender, RoutedEventArgs e)
        {
            // Starts cooler boost and disables the button until a poll reports it idle; IsRunning
            // is set so the polling loop keeps going.
            C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_LaunchSnow);
            ((System.Windows.Controls.Button)sender).Tag = "Keep";
            ((System.Windows.Controls.Button)sender).IsEnabled = false;
            DataCenter.IsRunning = true;
            try
            {
                LogTriggerEvent("Graphics Fan Tool_Cooler Boost Start");
            }
            catch
            {
            }
        }

        /// <summary>
        /// The tip is shown on enter and Hidden on leave, so it keeps its layout space.
        /// </summary>
        private void Button_SNOW_Tip_MouseEnter(object sender, MouseEventArgs e)
        {
            Button_SNOW_Tip_Content.Visibility = Visibility.Visible;
        }

        private void Button_SNOW_Tip_MouseLeave(object sender, MouseEventArgs e)
        {
            Button_SNOW_Tip_Content.Visibility = Visibility.Hidden;
        }

        private void LogTriggerEvent(string log)
        {
            byte[] logArray = System.Text.Encoding.UTF8.GetBytes(log);

            // Array.Resize copies the existing leading bytes into a new array and swaps the
            // reference in DataCenter, so the first 8 bytes survive and the text follows them.
            // Example: "Graphics Fan Tool_Zero Frozr On" is 31 bytes, so the buffer becomes 39
            // bytes with the text at offsets 8 to 38.
            Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + logArray.Length);
            Array.Copy(logArray, 0, DataCenter.CMD_ActionData, 8, logArray.Length);

            C_Client.SendData(9999, DataCenter.CMD_ActionData);
        }

        private void Button_ZeroFrozr_Tip_MouseEnter(object sender, MouseEventArgs e)
        {
            Button_ZeroFrozr_Tip_Content.Visibility = Visibility.Visible;
        }

        private void Button_ZeroFrozr_Tip_MouseLeave(object sender, MouseEventArgs e)
        {
            Button_ZeroFrozr_Tip_Content.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Rotates the text one character left per tick, so "Start" becomes "tartS", then "artSt".
        /// Start_txt must be non-empty, because Substring(0, 1) throws on an empty string.
        /// </summary>
        private void Button_Start_timer1_Tick(object sender, EventArgs e)
        {
            string leftStr = Start_txt.Substring(0, 1);
            Start_txt = Start_txt.Substring(1, (Start_txt.Length - 1)) + leftStr;

            Button_SNOW.Content = Start_txt;

        }

        /// <summary>
        /// Removing before adding keeps exactly one Tick handler however many times the pointer
        /// enters, so each 250 ms tick rotates once.
        /// </summary>
        private void Button_SNOW_MouseEnter(object sender, MouseEventArgs e)
        {
            readDataTimer_ButtonStart.Tick -= new EventHandler(Button_Start_timer1_Tick);
            readDataTimer_ButtonStart.Tick += new EventHandler(Button_Start_timer1_Tick);

            readDataTimer_ButtonStart.Interval = new TimeSpan(0, 0, 0, 0, 250);

            readDataTimer_ButtonStart.Start();
        }

        /// <summary>
        /// Stops the marquee and restores the unrotated text so the next hover starts from the
        /// beginning.
        /// </summary>
        private void Button_SNOW_MouseLeave(object sender, MouseEventArgs e)
        {
            readDataTimer_ButtonStart.Stop();

            Button_SNOW.Content = orig_Start_txt;
            Start_txt = orig_Start_txt;
        }

        /// <summary>
        /// Same one-character rotation as the start button; trailing spaces in the title leave a
        /// gap between repeats.
        /// </summary>
        private void Title_timer1_Tick(object sender, EventArgs e)
        {
            string leftStr = Title_txt.Substring(0, 1);
            Title_txt = Title_txt.Substring(1, (Title_txt.Length - 1)) + leftStr;
            text_Title.Text = Title_txt;

        }

        private void Border_Title_MouseEnter(object sender, MouseEventArgs e)
        {
            // Remove-then-add keeps a single handler across repeated hovers; the title rotates
            // every 180 ms.
            readDataTimer_Title.Tick -= new EventHandler(Title_timer1_Tick);
            readDataTimer_Title.Tick += new EventHandler(Title_timer1_Tick);

            readDataTimer_Title.Interval = new TimeSpan(0, 0, 0, 0, 180);

            readDataTimer_Title.Start();

        }

        private void Border_Title_MouseLeave(object sender, MouseEventArgs e)
        {
            readDataTimer_Title.Stop();
            text_Title.Text = orig_Title_txt;
            Title_txt = orig_Title_txt;

        }

        /// <summary>
        /// Runs on its own thread, polling the cooler state every second while DataCenter.IsRunning
        /// is true and applying it to the button through the dispatcher.
        /// </summary>
        private void Process_Timer()
        {
            while (DataCenter.IsRunning)
            {
                byte[] bResult = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetSnow);
                // An empty reply is skipped after a one-second wait, and the button is left as it
                // was.
                if (bResult.Length == 0)
                {
                    Thread.Sleep(1000);
                    continue;
                }

                bool bIsRunning = bResult[0] == 1 ? true : false;
                // Written from this worker thread and read later inside the dispatched action,
                // which may see a newer poll's value.
                bCooler_Support = bResult[0] == 0 ? false : true;
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (bCooler_Support)
                    {
                        if (bIsRunning == true)
                        {
                            Button_SNOW.Tag = "Keep";
                            Button_SNOW.IsEnabled = false;
                        }
                        else
                        {
                            Button_SNOW.Tag = "";
                            Button_SNOW.IsEnabled = true;
                        }
                    }
                    else
                    {
                        // An unsupported reply clears IsRunning, so the loop ends at its next
                        // check, after the current one-second sleep.
                        DataCenter.IsRunning = false;
                    }

                }));

                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Re-syncs the checkbox and the device with the saved profile at DataCenter.iCurIndex; a
        /// command is sent only when the checkbox or IsZeroFrozr disagrees with the saved status.
        /// </summary>
        public void Change_ZeroFrozr_Profile()
        {
            if (C_Registry.IsKeyExist(@"Component\Engine") == true)
            {
                try
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        byte[] bResult = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetZeroFrozr);
                        if (bResult.Length != 0)
                        {
                            DataCenter.IsSupport_ZeroFrozr = (bResult[0] == 1) ? true : false;
                        }

                        try
                        {
                            Int32 iZeroFrozr = C_Registry.GetKeyIntValue(@"Component\Graphics Fan Tool", "ZeroFrozr");
                            if (iZeroFrozr == -1)
                            {
                                if (bResult.Length > 1)
                                    IsZeroFrozr = (bResult[1] == 1) ? true : false;
                            }
                            else if (iZeroFrozr == 1)
                            {
                                IsZeroFrozr = true;
                            }
                            else if (iZeroFrozr == 2)
                            {
                                IsZeroFrozr = false;
                            }
                        }
                        catch
                        {
                        }

                        // Example: saved status 1, box unchecked, IsZeroFrozr true. The box
                        // differs, so it is checked, the on command is sent and logged, and
                        // IsZeroFrozr stays true.
                        bool ReadData = (_List_Current_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status == 1) ? true : false;

                        Int32 iResult = C_Registry.GetKeyIntValue(@"Component\Engine", "ZeroFrozrStatus");
                        if ((iResult == -1) || (iResult == 0)) //-1 is not exist ZeroFrozrStatus Key 
                        {
                            // IsChecked.Value throws if the checkbox is in its null, indeterminate
                            // state.
                            if ((RadioButton_ZeroFrozr.IsChecked.Value != ReadData) || (IsZeroFrozr != ReadData))
                            {
                                RadioButton_ZeroFrozr.IsChecked = ReadData;
                                if (ReadData)
                                {
                                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetZeroFrozrOn);
                                    try
                                    {
                                        LogTriggerEvent("Graphics Fan Tool_Zero Frozr On");
                                    }
                                    catch
                                    {
                                    }

                                }
                                else
                                {
                                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetZeroFrozrOff);
                                    try
                                    {
                                        LogTriggerEvent("Graphics Fan Tool_Zero Frozr Off");
                                    }
                                    catch
                                    {
                                    }
                                }

                                IsZeroFrozr = ReadData ? true : false;
                            }
                        }
                        else if (iResult == 1)
                        {
                            bool ReadData_CMD = (_List_Current_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status == 1) ? true : false;
                            if ((RadioButton_ZeroFrozr.IsChecked.Value != ReadData_CMD) || (IsZeroFrozr != ReadData_CMD))
                            {
                                RadioButton_ZeroFrozr.IsChecked = ReadData_CMD;
                                if (ReadData_CMD)
                                {
                                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetZeroFrozrOn);
                                    try
                                    {
                                        LogTriggerEvent("Graphics Fan Tool_Zero Frozr On");
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetZeroFrozrOff);
                                    try
                                    {
                                        LogTriggerEvent("Graphics Fan Tool_Zero Frozr Off");
                                    }
                                    catch
                                    {
                                    }
                                }
                                IsZeroFrozr = ReadData_CMD ? true : false;
                            }

                            RadioButton_ZeroFrozr.IsChecked = (_List_Current_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status == 1) ? true : false;
                        }
                        else if (iResult == 2)
                        {
                            // Status 2 forces the box off without sending a command or changing
                            // IsZeroFrozr.
                            RadioButton_ZeroFrozr.IsChecked = false;
                        }
                    }));
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message.ToString());
                }
            }
        }

        /// <summary>
        /// On each load it sets IsRunning, localizes the title and start text, and picks the
        /// layout. It then refreshes the zero-frozr state and restarts the polling thread.
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter.IsRunning = true;

            // TryFindResource returns null when the key is missing, which leaves orig_Start_txt
            // null.
            orig_Start_txt = TryFindResource("T_Graphics_Start") as string;

            // Display locales without a case fall back to the English title.
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028:
                    orig_Title_txt = "顯卡風扇工具";
                    break;

                case 2052:
                    orig_Title_txt = "显卡风扇工具";
                    break;

                case 1031:
                    orig_Title_txt = "Grafik-Lüfter-Werkzeug";
                    break;

                case 1036:
                case 1049:
                case 3082:
                    orig_Title_txt = "Graphics Fan Tool";
                    // Three padding spaces leave a gap between repeats when the start text
                    // scrolls, which is wired for these same three locales further down.
                    orig_Start_txt = (TryFindResource("T_Graphics_Start") as string) + "".PadRight(3, ' ');
                    break;

                case 1045:
                    // Trailing spaces give the scrolling title a gap between repeats.
                    orig_Title_txt = "Graficzne narzędzie do obsługi wentylatorów        ";
                    break;

                case 1040:
                    orig_Title_txt = "Strumento grafico ventole";
                    break;

                case 1042:
                    orig_Title_txt = "그래픽 팬 도구";
                    break;

                case 1055:
                    orig_Title_txt = "Grafik Fan Aracı";
                    break;

                default:
                    orig_Title_txt = "Graphics Fan Tool";
                    break;
            }

            Title_txt = orig_Title_txt;
            text_Title.Text = orig_Title_txt;

            Start_txt = orig_Start_txt;
            Button_SNOW.Content = orig_Start_txt;


            border_Title.Width = _PanelInfo.dblWidth;

            // Title scrolling is wired only in the narrow layout for display locale 1045; at the
            // full 1291 width it never scrolls. This check uses DisplayLCID, while the constructor
            // used OS_LCID.
            if (_PanelInfo.dblWidth == _2_Column_1_Row_Width)
            {
                border_Title.MouseEnter -= Border_Title_MouseEnter;
                border_Title.MouseLeave -= Border_Title_MouseLeave;
            }
            else
            {
                if (DataCenter.PlatformInfo.DisplayLCID == 1045)
                {
                    border_Title.MouseEnter += Border_Title_MouseEnter;
                    border_Title.MouseLeave += Border_Title_MouseLeave;
                }
                else
                {
                    border_Title.MouseEnter -= Border_Title_MouseEnter;
                    border_Title.MouseLeave -= Border_Title_MouseLeave;

                }
            }

            if (DataCenter.PlatformInfo.DisplayLCID == 1036 || DataCenter.PlatformInfo.DisplayLCID == 1049 || DataCenter.PlatformInfo.DisplayLCID == 3082)
            {
                Button_SNOW.MouseEnter += Button_SNOW_MouseEnter;
                Button_SNOW.MouseLeave += Button_SNOW_MouseLeave;
            }
            else
            {
                Button_SNOW.MouseEnter -= Button_SNOW_MouseEnter;
                Button_SNOW.MouseLeave -= Button_SNOW_MouseLeave;
            }

            // With the engine key present, the refresh is dispatched and also sizes the stack.
            // Without it, the query runs inline and the cooler card is moved by grid column
            // instead.
            if (C_Registry.IsKeyExist(@"Component\Engine") == true)
            {
                try
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        byte[] bResult = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetZeroFrozr);
                        if (bResult.Length != 0)
                        {
                            DataCenter.IsSupport_ZeroFrozr = (bResult[0] == 1) ? true : false;
                        }

                        try
                        {
                            Int32 iZeroFrozr = C_Registry.GetKeyIntValue(@"Component\Graphics Fan Tool", "ZeroFrozr");
                            if (iZeroFrozr == -1)
                            {
                                if (bResult.Length > 1)
                                    IsZeroFrozr = (bResult[1] == 1) ? true : false;
                            }
                            else if (iZeroFrozr == 1)
                            {
                                IsZeroFrozr = true;
                            }
                            else if (iZeroFrozr == 2)
                            {
                                IsZeroFrozr = false;
                            }
                        }
                        catch
                        {
                        }
                        // Horizontal: 500 tall, 1291 wide with both cards or 706 with only the
                        // cooler, and a 40 left margin. Vertical: 706 by 500, with a 40 top margin
                        // on the cooler card when the zero-frozr card sits above it.
                        if (DataCenter.IsHorizontal)
                        {
                            stack_1_Column_2_Row.Height = _1_Column_2_Row_Height;

                            if (DataCenter.IsSupport_ZeroFrozr)
                            {
                                stack_1_Column_2_Row.Width = _2_Column_1_Row_Width;
                            }
                            else
                            {
                                stack_1_Column_2_Row.Width = _1_Column_2_Row_Width;
                            }

                            Thickness outgMargin = new Thickness(40, 0, 0, 0);
                            stack_1_Column_2_Row.Margin = outgMargin;

                            Thickness innerMargin = new Thickness(0, 0, 0, 0);
                            Border_Cooler.Margin = innerMargin;

                        }
                        else
                        {
                            if (DataCenter.IsSupport_ZeroFrozr)
                            {
                                Thickness innerMargin = new Thickness(0, 40, 0, 0);
                                Border_Cooler.Margin = innerMargin;
                            }
                            else
                            {
                                Thickness innerMargin = new Thickness(0, 0, 0, 0);
                                Border_Cooler.Margin = innerMargin;
                            }

                            Thickness outgMargin = new Thickness(0, 0, 0, 0);
                            stack_1_Column_2_Row.Margin = outgMargin;

                            stack_1_Column_2_Row.Width = _1_Column_2_Row_Width;
                            stack_1_Column_2_Row.Height = _1_Column_2_Row_Height;
                        }

                        // Publishes the final stack size to the host through Tag, replacing the
                        // constructor's values.
                        _PanelInfo.dblWidth = stack_1_Column_2_Row.Width;
                        _PanelInfo.dblHeight = stack_1_Column_2_Row.Height;
                        this.Tag = _PanelInfo;

                        if (DataCenter.IsSupport_ZeroFrozr)
                        {
                            Border_ZeroFrozr.Visibility = Visibility.Visible;
                            border_gap.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // Hidden rather than Collapsed, so the hidden cards keep their space
                            // in the layout.
                            border_gap.Visibility = Visibility.Hidden;
                            Border_ZeroFrozr.Visibility = Visibility.Hidden;
                        }

                        Int32 iResult = C_Registry.GetKeyIntValue(@"Component\Engine", "ZeroFrozrStatus");

                        if ((iResult == -1) || (iResult == 0)) //-1 is not exist ZeroFrozrStatus Key 
                        {
                            RadioButton_ZeroFrozr.IsChecked = (_List_Current_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status == 1) ? true : false;
                        }
                        else if (iResult == 1)
                        {
                            RadioButton_ZeroFrozr.IsChecked = (_List_Current_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status == 1) ? true : false;
                        }
                        else if (iResult == 2)
                        {
                            RadioButton_ZeroFrozr.IsChecked = false;
                        }
                    }));
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message.ToString());
                }
            }
            else
            {
                // This path runs synchronously on the calling thread instead of through the
                // dispatcher.
                byte[] bResult = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetZeroFrozr);

                if (bResult.Length != 0)
                {
                    DataCenter.IsSupport_ZeroFrozr = (bResult[0] == 1) ? true : false;

                }

                try
                {
                    Int32 iZeroFrozr = C_Registry.GetKeyIntValue(@"Component\Graphics Fan Tool", "ZeroFrozr");
                    if (iZeroFrozr == -1)
                    {
                        if (bResult.Length > 1)
                            IsZeroFrozr = (bResult[1] == 1) ? true : false;
                    }
                    else if (iZeroFrozr == 1)
                    {
                        IsZeroFrozr = true;
                    }
                    else if (iZeroFrozr == 2)
                    {
                        IsZeroFrozr = false;
                    }
                }
                catch
                {
                }

                if (DataCenter.IsSupport_ZeroFrozr)
                {
                    RadioButton_ZeroFrozr.IsChecked = (_List_Current_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status == 1) ? true : false;
                    Border_ZeroFrozr.Visibility = Visibility.Visible;

                    // Column 3 when the zero-frozr card is shown, column 1 when it is hidden.
                    Grid.SetColumn(Border_Cooler, 3);

                }
                else
                {
                    Border_ZeroFrozr.Visibility = Visibility.Hidden;

                    Grid.SetColumn(Border_Cooler, 1);
                }
            }

            // Restarts the polling loop according to its state: a stopped thread is replaced, a
            // sleeping thread that reports not alive is resumed, and in any other state the thread
            // is aborted and replaced. A null thread is left to MainEntry.
            if (DataCenter.Thread_Timer != null)
            {
                Console.WriteLine(DataCenter.Thread_Timer.ThreadState);
                Console.WriteLine(DataCenter.Thread_Timer.IsAlive);

                if (DataCenter.Thread_Timer.ThreadState == ThreadState.Stopped)
                {
                    DataCenter.Thread_Timer = new Thread(Process_Timer);
                    DataCenter.Thread_Timer.Start();
                }
                else if ((DataCenter.Thread_Timer.ThreadState == ThreadState.WaitSleepJoin) && (DataCenter.Thread_Timer.IsAlive == false))
                {

                    DataCenter.Thread_Timer.Resume();
                }
                else
                {
                    DataCenter.Thread_Timer.Abort();
                    DataCenter.Thread_Timer = new Thread(Process_Timer);
                    DataCenter.Thread_Timer.Start();
                }
            }

            // A fresh load starts with no unsaved changes, so the alert is cleared.
            DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";" + "0");
        }

        /// <summary>
        /// Clearing the flag ends the polling loop within about one second.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.IsRunning = false;
        }

        /// <summary>
        /// Builds five profiles, IDs 0 to 4, from the device. Byte 1 of the reply sets IsZeroFrozr,
        /// and a shorter reply keeps its current value. Example: reply {1, 0} gives five entries
        /// with status 0.
        /// </summary>
        public Class_List_CW_Profile Read_Default_ZeroFrozrStatus()
        {
            Class_List_CW_Profile aa = new Class_List_CW_Profile();

            List<Class_CW_Profile> _info = new List<Class_CW_Profile> { };

            byte[] bResult = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetZeroFrozr);

            if (bResult.Length > 1)
                IsZeroFrozr = (bResult[1] == 1) ? true : false;


            for (int i = 0; i < 5; i++)
            {
                Class_CW_Profile item = new Class_CW_Profile();
                item.Profile_ID = i;
                item.ZeroFrozer_Status = IsZeroFrozr ? 1 : 0;
                _info.Add(item);
            }

            aa._List_Class_CW_Profile = _info;

            return aa;
        }

        /// <summary>
        /// Like Read_Default_ZeroFrozrStatus, but the registry ZeroFrozr value is applied first;
        /// the registry read is not wrapped, so its exceptions reach the caller.
        /// </summary>
        public Class_List_CW_Profile Read_Current_ZeroFrozrStatus()
        {
            Class_List_CW_Profile aa = new Class_List_CW_Profile();

            List<Class_CW_Profile> _info = new List<Class_CW_Profile> { };

            byte[] bResult = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetZeroFrozr);

            Int32 iZeroFrozr = C_Registry.GetKeyIntValue(@"Component\Graphics Fan Tool", "ZeroFrozr");
            if (iZeroFrozr == -1)
            {
                if (bResult.Length > 1)
                    IsZeroFrozr = (bResult[1] == 1) ? true : false;
            }
            else if (iZeroFrozr == 1)
            {
                IsZeroFrozr = true;
            }
            else if (iZeroFrozr == 2)
            {
                IsZeroFrozr = false;
            }

            for (int i = 0; i < 5; i++)
            {
                Class_CW_Profile item = new Class_CW_Profile();
                item.Profile_ID = i;
                item.ZeroFrozer_Status = IsZeroFrozr ? 1 : 0;
                _info.Add(item);
            }

            aa._List_Class_CW_Profile = _info;

            return aa;
        }
        /// <summary>
        /// Grants full control to each account whose rule on the file, explicit or inherited, is
        /// anything other than exactly FullControl.
        /// </summary>
        private void SetAccessRights(string fileName)
        {
            foreach (System.Security.AccessControl.FileSystemAccessRule acl in
                System.IO.File.GetAccessControl(fileName)
                .GetAccessRules(true, true,
                typeof(System.Security.Principal.NTAccount)))
            {
                string user = acl.IdentityReference.Value;

                if (acl.FileSystemRights != System.Security.AccessControl.FileSystemRights.FullControl)
                {

                    //grant Exists all rights
                    System.Security.AccessControl.FileSecurity fSecurity = System.IO.File.GetAccessControl(fileName);
                    System.Security.AccessControl.FileSystemAccessRule fsar = new System.Security.AccessControl.FileSystemAccessRule(user, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);

                    fSecurity.AddAccessRule(fsar);

                    System.IO.File.SetAccessControl(fileName, fSecurity);
                }
            }
        }
    }
}
