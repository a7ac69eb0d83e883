/*
 * Shows a gamepad device page and keeps its profile names and feature tabs in step with the device
 * view model. On load, for either variant of the matching gamepad type, it creates an entry view
 * model as the data context. It then starts a background thread that reads saved profile names, or
 * default labels, and fills the profile selector and the tab controls on the UI thread. Selecting
 * a profile forwards it to the view model and reloads the tabs. Renaming saves only names that
 * differ from the default label, and the mapping tab waits until the device's current profile has
 * loaded. Unloading stops macro recording, disposes the view models and drops shared references.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Gaming_Gear
{
    public partial class UC_GC300W : UserControl
    {
        /// <summary>
        /// Set by UserControl_Unloaded and read by the background loader, both before it starts and
        /// inside its first UI step. It is volatile so the loader thread sees the change.
        /// </summary>
        private volatile bool _isUnloaded;
        public PELRAVELGamePadModels.DevicesViewModel Devicemodel = new PELRAVELGamePadModels.DevicesViewModel();

        /// <summary>
        /// Created once in UserControl_Loaded and set to null on unload, so handlers that can run
        /// outside a load reach it through null-conditional access.
        /// </summary>
        public PELRAVELGamePadModels.EntryViewModel entry;

        /// <summary>
        /// Records a mapping tab request made before the current profile was ready;
        /// Proxy_OnProfileReadyForMapping clears it when it navigates.
        /// </summary>
        private bool _pendingNavigateToMappings;

        /// <summary>
        /// Stays true until UsercontrolLoad finishes. While it is true,
        /// profileSelector_SelectionChanged forwards the profile change but skips reloading the
        /// tabs, because the loader reloads them itself. If the loader throws, it stays true.
        /// </summary>
        private bool IsFirstLoad = true;
        /// <summary>
        /// Key passed to NameDataManagement and the suffix of the folder checked for saved names.
        /// </summary>
        private string devicename = string.Empty;

        #region UI Tabs
        /// <summary>
        /// Created lazily on the UI thread by UsercontrolLoad, so any of these can still be null
        /// when a handler runs.
        /// </summary>
        public Mappings GC300W_Mapping = null;
        public Sticks GC300W_Sticks = null;
        public Triggers GC300W_Triggers = null;
        public Motors GC300W_Motors = null;
        public Info GC300W_INFO = null;
        public Macros GC300W_Macros = null;
        #endregion

        #region Thread
        /// <summary>
        /// Lets UserControl_Loaded start a new loader only when none is alive; cleared on unload so
        /// the next load starts a new one.
        /// </summary>
        Thread Thread_Load = null;

        #endregion

        #region Profile

        /// <summary>
        /// True while the rename toggle is checked. TextBox_Rename_LostFocus only hides the text
        /// box when this is false.
        /// </summary>
        bool IsEdit = false;
        bool GetTextBoxFocus = false;
        Point Point_Caret;

        #endregion

        public UC_GC300W()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Acts only when the main window reports a gamepad of either variant. Reusing an existing
        /// entry keeps the same view model when the control is loaded again.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                devicename = "GC300W";
                // Cleared so that a control loaded again after Unloaded lets its new loader run.
                _isUnloaded = false;

                if (DataCenter._MainWindow?.DeviceType == MainWindow.EnumDeviceType.GamePad &&
                    (DataCenter._MainWindow?.GamePadType == MainWindow.EnumGamePadType.GC300W_wired ||
                     DataCenter._MainWindow?.GamePadType == MainWindow.EnumGamePadType.GC300W_wireless))
                {
                    if (entry == null)
                    {
                        entry = new PELRAVELGamePadModels.EntryViewModel();
                        this.DataContext = entry;
                    }
                    if (Thread_Load == null || Thread_Load.IsAlive == false)
                    {
                        Thread_Load = new Thread(UsercontrolLoad);
                        Thread_Load.IsBackground = true;
                        Thread_Load.Start();
                    }
                    RadioButton_INFO.IsChecked = true;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow?.ErrorLogMessagePrint("UC_GC300W_UserControl_Loaded", ex);
            }
        }

        /// <summary>
        /// Runs on the background thread and touches UI elements only inside Dispatcher.Invoke.
        /// </summary>
        private void UsercontrolLoad()
        {
            int currentProfile;

            try
            {
                if (_isUnloaded) return;

                // Stays 0 unless the selector already shows a later profile. For example,
                // SelectedIndex 2 is carried through and re-selected after ItemsSource is replaced
                // below.
                currentProfile = 0;
                this.Dispatcher.Invoke(() =>
                {
                    if (_isUnloaded) return;
                    if (profileSelector != null && profileSelector.SelectedIndex > 0)
                        currentProfile = profileSelector.SelectedIndex;
                });

                // Saved names are looked up per Windows user, in a folder named GearPath + SID +
                // "_" + device name.
                var userSid = WindowsIdentity.GetCurrent().User.Value;
                if (!Directory.Exists(DataCenter._MainWindow.GearPath + userSid + "_" + devicename)) //沒名稱自訂檔時(使用內建名稱)
                {
                    // Fills display slots 0 to 2 with the localized label plus a number, so slot 0
                    // gets "label 1" and slot 2 gets "label 3". The save call writes
                    // entry.DeviceNameData, not these displayed defaults.
                    for (int i = 1; i < 4; i++)
                    {
                        entry.DeviceNameData_Show.ProfileName[i - 1] = "" + (this.TryFindResource("T_String_Profile_") as string) + " " + i.ToString();
                    }
                    NameDataManagement.SaveNameData(devicename, entry.DeviceNameData);
                }
                else //有名稱自訂檔時(使用自訂名稱)
                {
                    entry.DeviceNameData = NameDataManagement.GetNameData(devicename);
                    // An empty stored name means the profile keeps its default label, which
                    // matches how Button_Rename_Unchecked stores "" for an unchanged default.
                    for (int i = 0; i < 3; i++)
                    {
                        if (entry.DeviceNameData.ProfileName[i] != "")
                        {
                            entry.DeviceNameData_Show.ProfileName[i] = entry.DeviceNameData.ProfileName[i];
                        }
                        else
                        {
                            entry.DeviceNameData_Show.ProfileName[i] = "" + (this.TryFindResource("T_String_Profile_") as string) + " " + (i + 1).ToString();
                        }
                    }
                }

                // Setting SelectedIndex raises profileSelector_SelectionChanged, which runs
                // ProfileChangedCommand. Because IsFirstLoad is still true, no tab reload happens
                // there. The tabs other than Info are created only when the entry is not loading.
                this.Dispatcher.Invoke(() =>
                {
                    profileSelector.ItemsSource = entry.DeviceNameData_Show.ProfileName;
                    profileSelector.SelectedIndex = currentProfile;
                    System.Threading.Thread.Sleep(100);
                    if (GC300W_INFO == null) GC300W_INFO = new Info();
                    RadioButton_INFO.IsChecked = true;
                    if (entry != null && entry.IsLoading == false)
                    {
                        if (GC300W_Mapping == null) GC300W_Mapping = new Mappings();
                        if (GC300W_Triggers == null) GC300W_Triggers = new Triggers();
                        if (GC300W_Motors == null) GC300W_Motors = new Motors();
                        if (GC300W_Macros == null) GC300W_Macros = new Macros();
                    }
                });

                // Runs a second UI pass that creates any tab still missing and then reloads each
                // tab and syncs the macro view model, so they show the selected profile.
                this.Dispatcher.Invoke(() =>
                {
                    profileSelector.ItemsSource = entry.DeviceNameData_Show.ProfileName;
                    profileSelector.SelectedIndex = currentProfile;
                    if (GC300W_INFO == null) GC300W_INFO = new Info();
                    RadioButton_INFO.IsChecked = true;
                    if (entry != null && entry.IsLoading == false)
                    {
                        if (GC300W_Mapping == null) GC300W_Mapping = new Mappings();
                        if (GC300W_Triggers == null) GC300W_Triggers = new Triggers();
                        if (GC300W_Motors == null) GC300W_Motors = new Motors();
                        if (GC300W_Macros == null) GC300W_Macros = new Macros();
                        GC300W_Mapping?.UserControl_ReLoaded();
                        GC300W_Motors?.UserControl_ReLoaded();
                        GC300W_Triggers?.UserControl_ReLoaded();
                        GC300W_Macros?.ViewModel?.SyncModel();
                    }
                });

                // Set only after both UI passes, so later selection changes reload the tabs
                // themselves.
                IsFirstLoad = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UsercontrolLoad", ex);
            }
        }

        private void Entry_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void Run_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private static void OpenLogsFolder()
        {

        }

        private void btnChange_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnCommand_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// SelectedIndex is -1 while ItemsSource is null, as Button_Rename_Unchecked briefly sets
        /// it, and that case is ignored. The command receives a 1-based profile number, so index 0
        /// sends 1.
        /// </summary>
        private void profileSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (profileSelector == null || profileSelector.SelectedIndex < 0)
            {
                return;
            }
            entry?.ProfileChangedCommand?.Execute(profileSelector.SelectedIndex + 1);
            if (IsFirstLoad) return;
            this.Dispatcher.Invoke(() =>
            {
                GC300W_Mapping?.UserControl_ReLoaded();
                GC300W_Motors?.UserControl_ReLoaded();
                GC300W_Triggers?.UserControl_ReLoaded();
                GC300W_Macros?.ViewModel?.SyncModel();
            });
        }

        private void RadioButton_Mapping_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Clears the main canvas, hides the pop-up window and sends the LED sync command. It
        /// resets the device and gamepad types to Error and clears the shared reference before
        /// NewDeviceCards_Multiple rebuilds the device cards.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter._MainWindow?.ProgramLogMessagePrint("═══ UC_GC300W Button_Close_Click ═══");

                DataCenter._MainWindow.Canvas_Main.Children.Clear();

                DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                DataCenter._MainWindow.GamePadType = MainWindow.EnumGamePadType.Error;
                DataCenter._MainWindow.GamePadType_temp = MainWindow.EnumGamePadType.Error;
                DataCenter._GC300W = null;

                DataCenter._MainWindow.NewDeviceCards_Multiple();

                DataCenter._MainWindow?.ProgramLogMessagePrint("UC_GC300W closed, Device Card refreshed");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow?.ErrorLogMessagePrint("UC GC300W Close Button Click", ex);
            }
        }

        /// <summary>
        /// Each tab button re-checks itself if the click left it unchecked, then navigates by a
        /// string key.
        /// </summary>
        private void RadioButton_INFO_Click(object sender, RoutedEventArgs e)
        {
            if (RadioButton_INFO.IsChecked == false) RadioButton_INFO.IsChecked = true;
            entry?.NavigateCommand?.Execute("INFO");
        }

        /// <summary>
        /// If the profile is not ready, the button is disabled and the request is marked pending.
        /// The handler is removed before it is added, so repeated clicks leave one subscription. A
        /// load is requested only when none is already running.
        /// </summary>
        private void RadioButton_MAPPING_Click(object sender, RoutedEventArgs e)
        {
            if (!IsCurrentProfileReady())
            {
                _pendingNavigateToMappings = true;
                RadioButton_MAPPING.IsEnabled = false;

                if (entry?.Proxy != null)
                {
                    entry.Proxy.OnProfileLoaded -= Proxy_OnProfileReadyForMapping;
                    entry.Proxy.OnProfileLoaded += Proxy_OnProfileReadyForMapping;

                    if (!entry.Proxy.IsProfileLoading)
                    {
                        TELBELIO.PELRAVEL.NextGeneration.Core.Services.AppServices.Instance.LoadProfile(null);
                    }
                }

                return;
            }

            NavigateToMappings();
        }

        private void RadioButton_VIBRATION_Click(object sender, RoutedEventArgs e)
        {
            if (RadioButton_VIBRATION.IsChecked == false) RadioButton_VIBRATION.IsChecked = true;
            entry?.NavigateCommand?.Execute("Motors");
        }

        private void RadioButton_TRIGGER_Click(object sender, RoutedEventArgs e)
        {
            if (RadioButton_TRIGGER.IsChecked == false) RadioButton_TRIGGER.IsChecked = true;
            entry?.NavigateCommand?.Execute("Triggers");
        }

        private void RadioButton_MACRO_Click(object sender, RoutedEventArgs e)
        {
            if (RadioButton_MACRO.IsChecked == false) RadioButton_MACRO.IsChecked = true;
            entry?.NavigateCommand?.Execute("Macros");
        }

        /// <summary>
        /// Focusing the text box runs TextBox_Rename_GotFocus, which fills in the current name and
        /// selects all of it.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            Button_Rename.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            TextBox_Rename.Margin = new Thickness(-630, 0, 0, 0);
            TextBox_Rename.Visibility = Visibility.Visible;
            TextBox_Rename.Focus();
        }

        /// <summary>
        /// Commits the edit. Blank or whitespace text falls back to the default label. ItemsSource
        /// is cleared and reassigned around the array writes so the selector shows the changed
        /// entry.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_Rename.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit");
            TextBox_Rename.Visibility = Visibility.Collapsed;
            if (string.IsNullOrEmpty(TextBox_Rename.Text) || string.IsNullOrWhiteSpace(TextBox_Rename.Text))
            {
                TextBox_Rename.Text = "" + (this.TryFindResource("T_String_Profile_") as string) + " " + (profileSelector.SelectedIndex + 1).ToString();
            }
            int SelectedIndex = profileSelector.SelectedIndex;
            profileSelector.ItemsSource = null;
            // For profile index 1, typing "FPS" stores "FPS" in both lists. Leaving "label 2"
            // stores "" in the saved data but keeps the label in the display list.
            if (TextBox_Rename.Text != "" + (this.TryFindResource("T_String_Profile_") as string) + " " + (SelectedIndex + 1).ToString())
            {
                entry.DeviceNameData.ProfileName[SelectedIndex] = TextBox_Rename.Text;
            }
            else
            {
                entry.DeviceNameData.ProfileName[SelectedIndex] = "";
            }
            entry.DeviceNameData_Show.ProfileName[SelectedIndex] = TextBox_Rename.Text;
            NameDataManagement.SaveNameData(devicename, entry.DeviceNameData);
            profileSelector.ItemsSource = entry.DeviceNameData_Show.ProfileName;
            // Restoring the index raises SelectionChanged again, which runs ProfileChangedCommand
            // for the same profile.
            profileSelector.SelectedIndex = SelectedIndex;
            TextBox_Rename.Text = "";
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        private void TextBox_Rename_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            Border_Caret.Visibility = Visibility.Visible;
            TextBox_Rename.Text = entry.DeviceNameData_Show.ProfileName[profileSelector.SelectedIndex];
            TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
        }

        /// <summary>
        /// Return or Tab unchecks the toggle, which commits the name through
        /// Button_Rename_Unchecked.
        /// </summary>
        private void TextBox_Rename_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                Button_Rename.IsChecked = false;
            }
        }

        /// <summary>
        /// Blocks clipboard commands, so a name can only be typed.
        /// </summary>
        private void TextBox_Rename_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Marking the right button release handled keeps the text box's context menu from opening.
        /// </summary>
        private void TextBox_Rename_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// While the toggle is still checked, the box stays visible, and the commit in
        /// Button_Rename_Unchecked hides it.
        /// </summary>
        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            if (TextBox_Rename.Visibility == Visibility.Visible && IsEdit == false)
            {
                Border_Caret.Visibility = Visibility.Collapsed;
                TextBox_Rename.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Moves Border_Caret to the caret's character rectangle. An infinite coordinate, such as
        /// one returned before layout, is skipped so the border keeps its last position on that
        /// axis.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Point caretPos = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex).Location;
            if (Double.IsInfinity(caretPos.X) == false)
            {
                Canvas.SetLeft(Border_Caret, caretPos.X);
            }
            if (Double.IsInfinity(caretPos.Y) == false)
            {
                Canvas.SetTop(Border_Caret, caretPos.Y);
            }
        }
        /// <summary>
        /// ComCenter Callback : Get Firmware Version
        /// </summary>
        /// <returns></returns>
        public byte[] GetFirmwareVersion()
        {
            // Returns the UTF-8 bytes of the proxy's version string. The result is an empty array
            // when entry, proxy, device info or version is null, and the call is logged only when
            // entry exists.
            string value = string.Empty;
            if (entry != null)
            {
                value = entry.Proxy?.DeviceInfo?.Version ?? string.Empty;
                DataCenter._MainWindow?.ProgramLogMessagePrint("Get Firmware Verion (" + value + ")");
            }
            return System.Text.Encoding.UTF8.GetBytes(value);
        }

        /// <summary>
        /// ComCenter_Service.cs 送出，要求在GUI端回傳MKeys狀態 (Offline > Macro > Combination > Offline)
        /// </summary>
        /// <returns></returns>
        public byte[] GetMKeysFunction()
        {
            // "Offline" is returned for a null entry and for any mode other than Macro or
            // Combination.
            string value = "Offline";
            if (entry != null)
            {
                switch (entry.MKeysFunction)
                {
                    case TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels.MKeysFunction.Macro:
                        value = "Macro";
                        break;
                    case TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels.MKeysFunction.Combination:
                        value = "Combination";
                        break;
                }
                DataCenter._MainWindow?.ProgramLogMessagePrint("Get MKeys Function (" + value + ")");
            }
            return System.Text.Encoding.UTF8.GetBytes(value);
        }

        /// <summary>
        /// GetValueChange is raised while the macro tab is being checked and lowered afterwards.
        /// currentchange is then reset and the pop-up hidden.
        /// </summary>
        private void Button_Gamepad_Macro_Click(object sender, RoutedEventArgs e)
        {
            if (GC300W_Mapping == null) return;
            GC300W_Mapping.GetValueChange = true;
            RadioButton_MACRO.IsChecked = true;
            GC300W_Mapping.GetValueChange = false;
            GC300W_Mapping.currentchange = 0;
            grid_PopMessageGamepad_MacroNotExist.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// currentchange 1 or 2 picks the M1 or M2 selector. When that key's BasicKeyProfile Index
        /// is 1, the selector goes to 2 if the target is "NC" and to 0 otherwise. For example,
        /// currentchange 2 with target "NC" sets ComboBox_M2 to 2. Any other value of currentchange
        /// only resets state.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (GC300W_Mapping == null) return;
            GC300W_Mapping.GetValueChange = true;
            if (GC300W_Mapping.currentchange == 1)
            {
                if (GC300W_Mapping.ViewModel?.Profile?.M1?.BasicKeyProfile?.Index == 1)
                {
                    if (GC300W_Mapping.ViewModel.SelectedTarget == "NC")
                    {
                        GC300W_Mapping.ComboBox_M1.SelectedIndex = 2;
                    }
                    else
                    {
                        GC300W_Mapping.ComboBox_M1.SelectedIndex = 0;
                    }
                }
            }
            else if (GC300W_Mapping.currentchange == 2)
            {
                if (GC300W_Mapping.ViewModel?.Profile?.M2?.BasicKeyProfile?.Index == 1)
                {
                    if (GC300W_Mapping.ViewModel.SelectedTarget_M2 == "NC")
                    {
                        GC300W_Mapping.ComboBox_M2.SelectedIndex = 2;
                    }
                    else
                    {
                        GC300W_Mapping.ComboBox_M2.SelectedIndex = 0;
                    }
                }
            }
            GC300W_Mapping.GetValueChange = false;
            GC300W_Mapping.currentchange = 0;
            grid_PopMessageGamepad_MacroNotExist.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Recording is stopped before disposal. An exception from entry disposal is swallowed so
        /// the shared reference, entry and thread reference are still cleared.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (GC300W_Macros != null)
                {
                    if (GC300W_Macros.M1_CheckBox_MacroRecord.IsChecked == true)
                    {
                        GC300W_Macros.M1_CheckBox_MacroRecord.IsChecked = false;
                    }
                    if (GC300W_Macros.M2_CheckBox_MacroRecord.IsChecked == true)
                    {
                        GC300W_Macros.M2_CheckBox_MacroRecord.IsChecked = false;
                    }
                }

                _isUnloaded = true;

                GC300W_Mapping?.ViewModel?.Dispose();
                GC300W_Triggers?.ViewModel?.Dispose();
                GC300W_Motors?.ViewModel?.Dispose();
                GC300W_Sticks?.ViewModel?.Dispose();
                try { entry?.Dispose(); } catch { }
                DataCenter._GC300W = null;
                entry = null;
                Thread_Load = null;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow?.ErrorLogMessagePrint("UC_GC300W_UserControl_Unloaded", ex);
            }
        }

        /// <summary>
        /// CurrentProfileIndex is 1-based. A value of 2 gives idx 1, which needs at least two
        /// profiles and a non-null Profiles[1]. A value of 0 gives -1, which returns false, and any
        /// exception also returns false.
        /// </summary>
        private bool IsCurrentProfileReady()
        {
            try
            {
                var deviceInfo = entry?.Proxy?.DeviceInfo;
                if (deviceInfo == null) return false;
                int idx = deviceInfo.CurrentProfileIndex - 1;
                return idx >= 0 && idx < deviceInfo.Profiles.Count && deviceInfo.Profiles[idx] != null;
            }
            catch { return false; }
        }

        private void NavigateToMappings()
        {
            if (RadioButton_MAPPING.IsChecked == false) RadioButton_MAPPING.IsChecked = true;
            entry?.NavigateCommand?.Execute("Mappings");
        }

        /// <summary>
        /// Marshals to the UI thread with BeginInvoke. If the profile is still not ready, the
        /// handler stays subscribed and waits for the next load event. Once it is ready, the
        /// handler unsubscribes, re-enables the button and navigates only if a request is pending.
        /// </summary>
        private void Proxy_OnProfileReadyForMapping()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!IsCurrentProfileReady()) return;

                if (entry?.Proxy != null)
                    entry.Proxy.OnProfileLoaded -= Proxy_OnProfileReadyForMapping;

                RadioButton_MAPPING.IsEnabled = true;

                if (_pendingNavigateToMappings)
                {
                    _pendingNavigateToMappings = false;
                    NavigateToMappings();
                }
            }));
        }
    }
}
