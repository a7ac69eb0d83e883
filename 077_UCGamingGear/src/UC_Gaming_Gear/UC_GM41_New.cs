/*
 * Drives the settings page for a GM41 mouse. It loads profile and macro names from disk and reads
 * the device's polling rate, lift, angle snap, DPI stages and five button assignments, then writes
 * edits back through DataCenter._MainWindow.Device_Mouse_GM41. Edits are staged in working copies
 * (ButtonData_Temp, DPIData_temp, Lift_temp, MacroData) and reach the device only when an Apply,
 * Reset or DPI-stage handler runs, each bracketing its device calls between EnableRemoteControl
 * and DisableRemoteControl. A background thread polls the active DPI stage every 500 ms while
 * ReadFeedbackData is true, so handlers that talk to the device clear that flag first. Macros are
 * recorded through low-level keyboard and mouse hooks into HookHandle's shared lists, edited in a
 * list view, and packed into 20 rows of 40 bytes for the device or an encrypted export file, while
 * the flags bReset, bFeedback and firstload stop selection handlers from writing back when the
 * code itself repopulates controls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using System.Threading;
using System.Runtime.InteropServices;
using Path = System.Windows.Shapes.Path;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for UC_GM41_New.xaml
    /// </summary>
    public partial class UC_GM41_New : UserControl
    {
        /// <summary>
        /// Set by TextBox_PreviewKeyDown when either Shift key goes down and cleared by
        /// TextBox_PreviewKeyUp; while it is true every key in the numeric text boxes is blocked.
        /// </summary>
        private bool bPressShift;

        /// <summary>
        /// radioButton, path and Line follow the button-setting radio under the pointer, while
        /// radioButton_Checked, path_Checked and Line_Check keep the one last selected, so hover
        /// paint can be undone without losing the selection's paint.
        /// </summary>
        RadioButton radioButton = new RadioButton();
        Path path = new Path();
        RadioButton radioButton_Checked = new RadioButton();
        Path path_Checked = new Path();
        Path Line = new Path();
        Path Line_Check = new Path();
        /// <summary>
        /// Gates the DPI poll in Illumination. Handlers that send commands to the device clear it
        /// first and set it back when they finish, and the Sensor tab turns it on while the Buttons
        /// tab turns it off.
        /// </summary>
        public bool ReadFeedbackData;

        public class ComboData
        {
            public string Value { get; set; }
        }

        /// <summary>
        /// ProfileModule's z-index, saved when the macro editor opens (it is pushed to -1 behind
        /// the editor) and restored by Button_Back_Click, ApplyMacro and ResetClick.
        /// </summary>
        int Zindex_temp;
        bool b_return = false;

        /// <summary>
        /// Caret state for ChangeCaretPos; GetTextBoxFocus decides whether the custom caret border
        /// may be made visible.
        /// </summary>
        Rect Rect_Caret = new Rect();
        Point Point_Caret = new Point();
        bool GetTextBoxFocus = false;

        /// <summary>
        /// While true, ComboBox_MacroSwitch_SelectionChanged does not assign the selected macro to
        /// the current button. It is raised around every programmatic rebuild of the macro combo
        /// (profile change, rename save and cancel, reset).
        /// </summary>
        bool bReset;
        bool IsEdit;

        /// <summary>
        /// Maps each button-setting radio to the Path outline and the Path line painted for it.
        /// Code elsewhere reads the keys back by position with ElementAt, so the insertion order in
        /// the constructor defines the slot numbers.
        /// </summary>
        Dictionary<RadioButton, Path> Dict_RadioToPath = new Dictionary<RadioButton, Path>();
        Dictionary<RadioButton, Path> Dict_RadioToLine = new Dictionary<RadioButton, Path>();

        List<ComboData> ListData = new List<ComboData>();
        List<ComboData> List_MacroName = new List<ComboData>();

        /// <summary>
        /// Limits in slider units: the slider value v stands for v * 100 DPI, so 1..160 covers
        /// 100..16000 DPI.
        /// </summary>
        private int DPI_min = 1;
        private int DPI_Max = 160;
        /// <summary>
        /// Mouse type name captured when the control is created; the rename handlers pass it to
        /// NameDataManagement as the key for saving names.
        /// </summary>
        private string devicename = DataCenter._MainWindow.MouseType.ToString();
        /// <summary>
        /// Runs Illumination; started once in UserControl_Loaded and aborted and cleared in
        /// UserControl_Unloaded.
        /// </summary>
        public Thread Thread_GM41;

        /// <summary>
        /// Builds the page in a fixed order: control maps, DPI slider range, device init and
        /// version, rename event wiring, name loading, then binding the profile and macro combos
        /// and selecting the device's active profile, so the combos already have items when their
        /// indices are set.
        /// </summary>
        public UC_GM41_New()
        {
            InitializeComponent();

            // The insertion order 1, 2, 3, 5, 4 matters: RadioButton_ButtonSetting_Checked and
            // ButtonSetting_ChangeButtonString read these keys back by position, so slot 3 belongs
            // to RadioButton_ButtonSetting5, slot 4 to RadioButton_ButtonSetting4, and slot i
            // pairs with button code 176 + i.
            Dict_RadioToPath.Add(RadioButton_ButtonSetting1, _1);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting2, _2);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting3, _3);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting5, _5);
            Dict_RadioToPath.Add(RadioButton_ButtonSetting4, _4);

            // Same key order as Dict_RadioToPath, so a radio's outline and its line are looked up
            // with the same key.
            Dict_RadioToLine.Add(RadioButton_ButtonSetting1, Line_1);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting2, Line_2);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting3, Line_3);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting5, Line_5);
            Dict_RadioToLine.Add(RadioButton_ButtonSetting4, Line_4);

            // Button 1 starts as both the hover target and the checked item, so the first
            // MouseLeave or Unchecked handler already has a path and a line to repaint.
            radioButton_Checked = radioButton = RadioButton_ButtonSetting1;
            path_Checked = path = Dict_RadioToPath[radioButton];
            Line = Line_Check = Dict_RadioToLine[radioButton];

            // The slider works in hundreds: slider value v shows as v * 100 DPI and is stored on
            // the device side as the byte v - 1.
            Slider_DPI_All_NEW.Minimum = DPI_min;
            Slider_DPI_All_NEW.Maximum = DPI_Max;

            // Passes the DPI-sync LED command with this value; UserControl_Unloaded and
            // Button_Close_Click pass an empty string instead.
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D41");

            // Init and GetVersion run again in UserControl_Loaded; here they give the version
            // label its text before the page is first shown.
            DataCenter._MainWindow.Device_Mouse_GM41.Init();
            DataCenter._MainWindow.Device_Mouse_GM41.GetVersion();
            Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as String) + DataCenter._MainWindow.Device_Mouse_GM41.Version;
            // Wires the profile and macro rename events before any names are loaded, so the
            // handlers are attached before the combos are bound below.
            UC_ProfileandMacroModule_Load();

            // Names are kept per Windows user: the folder checked below combines the current
            // account SID with the mouse type under GearPath.
            string userSID = System.Security.Principal.WindowsIdentity.GetCurrent().User.Value;

            // No per-user name folder yet: names are built from the files under
            // GearPath\<MouseType>\ if present, otherwise from defaults, and saved through
            // NameDataManagement. DeviceNameData keeps only user text, with "" meaning default,
            // while DeviceNameData_Show holds what the combos display, with the localized default
            // filled in for empty entries.
            if (!Directory.Exists(DataCenter._MainWindow.GearPath + userSID + "_" + DataCenter._MainWindow.MouseType.ToString()))
            {
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                {
                    using (StreamReader filestr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Macro"))
                    {
                        // Reads 30 macro names, one per line, line i filling slot i - 1. An empty
                        // line leaves the stored name untouched and shows the default instead,
                        // e.g. an empty seventh line shows the T_String_Macro_ text followed by "
                        // 7" in slot 6.
                        for (int i = 1; i <= 30; i++)
                        {
                            string strLine = filestr.ReadLine();
                            if (strLine != "")
                            {
                                DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName[i - 1] = strLine;
                                DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName[i - 1] = strLine;
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName[i - 1] = (this.TryFindResource("T_String_Macro_") as String) + " " + i.ToString();
                            }
                        }
                        filestr.Close();
                    }
                }
                else
                {
                    // Without the file every macro slot shows its default label, the
                    // T_String_Macro_ text plus the 1-based slot number.
                    for (int i = 1; i <= 30; i++)
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName[i - 1] = (this.TryFindResource("T_String_Macro_") as String) + " " + i.ToString();
                }

                // Profile names use the same one-name-per-line format with three lines, filling
                // slots 0..2.
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                {
                    using (StreamReader filestr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile"))
                    {
                        for (int i = 1; i < 4; i++)
                        {
                            string strLine = filestr.ReadLine();
                            if (strLine != "")
                            {
                                DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.ProfileName[i - 1] = strLine;
                                DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.ProfileName[i - 1] = strLine;
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.ProfileName[i - 1] = (this.TryFindResource("T_String_Profile_") as String) + " " + i.ToString();
                            }
                        }
                        filestr.Close();
                    }
                }
                else
                {
                    for (int i = 1; i < 4; i++)
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.ProfileName[i - 1] = (this.TryFindResource("T_String_Profile_") as String) + " " + i.ToString();
                }

                // Only the stored names (empty for defaults) are saved; display names are rebuilt
                // from them on every load.
                NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData);
            }
            else
            {
                // Existing per-user data: the stored names are loaded and each display array is
                // rebuilt, putting the default label wherever the stored entry is empty.
                DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData = NameDataManagement.GetNameData(DataCenter._MainWindow.MouseType.ToString());

                // MacroName holds the 30 macro names of profile 0; MacroName_2 and MacroName_3
                // below belong to profiles 1 and 2, matching the switch cases in the rename and
                // profile handlers.
                for (int i = 0; i < 30; i++)
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName[i] != "")
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName[i] = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName[i];
                    }
                    else
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName[i] = (this.TryFindResource("T_String_Macro_") as String) + " " + (i + 1).ToString();
                }

                for (int i = 0; i < 30; i++)
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName_2[i] != "")
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_2[i] = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName_2[i];
                    }
                    else
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_2[i] = (this.TryFindResource("T_String_Macro_") as String) + " " + (i + 1).ToString();
                }

                for (int i = 0; i < 30; i++)
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName_3[i] != "")
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_3[i] = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName_3[i];
                    }
                    else
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_3[i] = (this.TryFindResource("T_String_Macro_") as String) + " " + (i + 1).ToString();
                }

                // The three profile names get the same treatment with the T_String_Profile_
                // default.
                for (int i = 0; i < 3; i++)
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.ProfileName[i] != "")
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.ProfileName[i] = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.ProfileName[i];
                    }
                    else
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.ProfileName[i] = (this.TryFindResource("T_String_Profile_") as String) + " " + (i + 1).ToString();
                }
            }

            // Dispatcher.Invoke called on the UI thread runs the delegate at once. The macro combo
            // gets a copy of only the first 20 names, matching the 20 macro codes 0..19 a button
            // can hold; because Take(20).ToList() copies, later renames must reassign ItemsSource
            // for the combo to show them.
            this.Dispatcher.Invoke(() =>
            {
                ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.ProfileName;
                MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName.Take(20).ToList();
            });

            // Reads the device's active profile index so the profile combo can show it.
            DataCenter._MainWindow.Device_Mouse_GM41.GetProfile();
            ProfileModule.ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM41.Profile;
            // Starts on the first macro; Macro_Apply only replaces Button_Apply while the macro
            // editor is open.
            MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;

            // Opens on the Buttons tab with button 1 selected.
            RadioButton_Buttons.IsChecked = true;
            RadioButton_ButtonSetting1.IsChecked = true;
        }

        /// <summary>
        /// Runs each time the page enters the visual tree, after the constructor. It starts the
        /// device input reader and the DPI polling thread only if they are not already running,
        /// syncs the DPI level fields from a fresh GetSensor read, and clears firstload, after
        /// which DPI radio changes are sent to the device by ChangeProfile.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D41");

            DataCenter._MainWindow.Device_Mouse_GM41.Init();
            DataCenter._MainWindow.Device_Mouse_GM41.GetVersion();
            Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as String) + DataCenter._MainWindow.Device_Mouse_GM41.Version;

            // Thread_ReadInput lives on the device object, so the null check keeps a single reader
            // even if the page loads again; UserControl_Unloaded aborts it and sets it back to
            // null.
            if (DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput == null)
            {
                DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput = new Thread(DataCenter._MainWindow.Device_Mouse_GM41.ReadInput);
                // A background thread does not keep the process alive once the foreground threads
                // end.
                DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput.IsBackground = true;
                DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput.Start();
            }

            DataCenter._MainWindow.Device_Mouse_GM41.GetSensor();
            // DPILevel, DPILevel_temp and DPILevel_cur start equal, so Illumination only reacts
            // when the device later reports a different stage.
            DataCenter._MainWindow.Device_Mouse_GM41.DPILevel = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_cur;
            DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM41.DPIData;
            UILoadDataFromProfile_DPI();

            // Illumination loops while the main window's mouse type is GM41; UserControl_Unloaded
            // aborts it, and Button_Close_Click ends its loop by setting the mouse type to Error.
            if (Thread_GM41 == null)
            {
                Thread_GM41 = new Thread(Illumination);
                Thread_GM41.IsBackground = true;
                Thread_GM41.Start();
            }

            firstload = false;

            // Queued at Loaded priority so the button labels are built after the dispatcher's
            // higher-priority layout and render work, using the names already loaded.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UIButtonStringChange();
            }), DispatcherPriority.Loaded);
        }
        
        /// <summary>
        /// Subscribes the rename handlers of ProfileModule and MacroModule. While one module is
        /// renaming, the other module and the record checkbox are disabled and BottomLine is shown;
        /// Save writes the name, persists it with NameDataManagement and rebinds the combo, and
        /// Cancel puts the old name back into the display array only. Both restore the controls
        /// afterwards.
        /// </summary>
        private void UC_ProfileandMacroModule_Load()
        {
            if (b_return) return;

            ProfileModule.EditModeEntered += (s, args) =>
            {
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Visible;
                BottomLine.Visibility = Visibility.Visible;
                MacroModule.IsEnabled = false;
                CheckBox_MacroRecord.IsEnabled = false;
            };

            ProfileModule.SaveRequested += (s, args) =>
            {
                // A name equal to the default label for its slot, e.g. the T_String_Profile_ text
                // plus " 2" for index 1, is stored as "" so it keeps following the localized
                // resource; any other text is stored as typed. The display array always gets the
                // new name.
                if (args.NewName != (this.TryFindResource("T_String_Profile_") as String) + " " + (args.SelectedIndex + 1).ToString())
                    DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.ProfileName[args.SelectedIndex] = args.NewName;
                else
                    DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.ProfileName[args.SelectedIndex] = "";
                DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.NewName;
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData);
                // Setting ItemsSource to null first makes the combo re-read the array, since
                // assigning the same array instance again would not refresh its items; the
                // selection is restored afterwards because clearing the source drops it.
                ProfileModule.SetItemsSource(null);
                ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.ProfileName);
                ProfileModule.SetSelectedIndex(args.SelectedIndex);
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Collapsed;
                MacroModule.HideOverlay();
                BottomLine.Visibility = Visibility.Collapsed;
                MacroModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
            };

            ProfileModule.CancelRequested += (s, args) =>
            {
                // Cancel only restores the display name; DeviceNameData and the saved file stay as
                // they were because Save never ran.
                DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.ProfileName[args.SelectedIndex] = args.OldName;
                ProfileModule.SetItemsSource(null);
                ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.ProfileName);
                ProfileModule.SetSelectedIndex(args.SelectedIndex);
                ProfileModule.Border_Disable_Rename.Visibility = Visibility.Collapsed;
                MacroModule.HideOverlay();
                BottomLine.Visibility = Visibility.Collapsed;
                MacroModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
            };

            ProfileModule.ProfileSelectionChanged += ComboBox_Profile_SelectionChanged;

            MacroModule.EditModeEntered += (s, args) =>
            {
                GM41_Button_Macro_Editor.Visibility = Visibility.Collapsed;
                BottomLine.Visibility = Visibility.Visible;
                // The rename box gets whatever is left of 850 units after the Save and Cancel
                // buttons, e.g. buttons 120 and 130 wide leave 600.
                MacroModule.TextBox_RenameMacro.Width = 850 - MacroModule.Button_RenameMacro_Save.ActualWidth - MacroModule.Button_RenameMacro_Cancel.ActualWidth;
                ProfileModule.IsEnabled = false;
                CheckBox_MacroRecord.IsEnabled = false;
                // Z-index 99 draws the macro module above its neighbours while renaming; Save and
                // Cancel set it back to 0.
                Panel.SetZIndex(MacroModule, 99);
            };

            MacroModule.SaveRequested += (s, args) =>
            {
                // The macro name goes into the list of the current profile: index 0 uses
                // MacroName, 1 MacroName_2 and 2 MacroName_3, in both the stored and the display
                // data.
                switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                {
                    case 0:
                        if (args.NewName != (this.TryFindResource("T_String_Macro_") as String) + " " + (args.SelectedIndex + 1).ToString())
                            DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName[args.SelectedIndex] = args.NewName;
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName[args.SelectedIndex] = args.NewName;
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName[args.SelectedIndex] = args.NewName;
                        break;
                    case 1:

                        if (args.NewName != (this.TryFindResource("T_String_Macro_") as String) + " " + (args.SelectedIndex + 1).ToString())
                            DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName_2[args.SelectedIndex] = args.NewName;

                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName_2[args.SelectedIndex] = args.NewName;
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_2[args.SelectedIndex] = args.NewName;
                        break;
                    case 2:

                        if (args.NewName != (this.TryFindResource("T_String_Macro_") as String) + " " + (args.SelectedIndex + 1).ToString())
                            DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName_3[args.SelectedIndex] = args.NewName;
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName_3[args.SelectedIndex] = args.NewName;
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_3[args.SelectedIndex] = args.NewName;
                        break;
                }
                // The names are saved before the combo is rebuilt, and bReset stays true during
                // the rebuild so ComboBox_MacroSwitch_SelectionChanged does not assign the
                // reselected macro to the current button.
                NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData);
                bReset = true;
                MacroModule.SetItemsSource(null);
                switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                {
                    case 0:
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName.Take(20).ToList();
                        break;
                    case 1:
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_2.Take(20).ToList();
                        break;
                    case 2:
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_3.Take(20).ToList();
                        break;
                }
                MacroModule.SetSelectedIndex(args.SelectedIndex);
                GM41_Button_Macro_Editor.Visibility = Visibility.Visible;
                BottomLine.Visibility = Visibility.Collapsed;
                ProfileModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Panel.SetZIndex(MacroModule, 0);
                bReset = false;
                // Button labels that show this macro's name are rebuilt from the display arrays.
                UIButtonStringChange();
            };

            MacroModule.CancelRequested += (s, args) =>
            {
                // Cancel rewrites the old name into the display array of the current profile and
                // rebuilds the combo under bReset, leaving the stored names untouched.
                bReset = true;
                MacroModule.SetItemsSource(null);
                switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName[args.SelectedIndex] = args.OldName;
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName.Take(20).ToList();
                        break;
                    case 1:
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_2[args.SelectedIndex] = args.OldName;
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_2.Take(20).ToList();
                        break;
                    case 2:
                        DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_3[args.SelectedIndex] = args.OldName;
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_3.Take(20).ToList();
                        break;
                }
                MacroModule.SetSelectedIndex(args.SelectedIndex);
                GM41_Button_Macro_Editor.Visibility = Visibility.Visible;
                BottomLine.Visibility = Visibility.Collapsed;
                ProfileModule.IsEnabled = true;
                CheckBox_MacroRecord.IsEnabled = true;
                Panel.SetZIndex(MacroModule, 0);
                bReset = false;
            };

            // A pick in the macro combo assigns that macro to the current button unless bReset is
            // set.
            MacroModule.MacroSelectionChanged += ComboBox_MacroSwitch_SelectionChanged;

            b_return = false;
        }

        /// <summary>
        /// Tears down what UserControl_Loaded started: polling stops, an active recording is ended,
        /// both worker threads are aborted and cleared so a later load can start new ones, and the
        /// LED sync value is cleared. Any exception is only logged.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ReadFeedbackData = false;
                // An active recording is ended so its hooks are removed with the page.
                if (CheckBox_MacroRecord.IsChecked == true)
                {
                    // Mouse_MacroStop is set before unchecking so CheckBox_MacroRecord_Unchecked
                    // takes its unhook branch even when the last input came from the keyboard.
                    HookHandle.Mouse_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                }
                if (DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput != null)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput.Abort();
                    DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput = null;
                }

                if (Thread_GM41 != null)
                {
                    if (Thread_GM41.IsAlive)
                    {
                        Thread_GM41.Abort();
                    }
                    Thread_GM41 = null;
                }

                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
                DataCenter._MainWindow.WriteLog("\n\n\tGM41 Close");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : GM41_Button_Close_Click\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Closes the device page by clearing the main window's content canvas and marking device
        /// and mouse type as Error; the Error mouse type also ends the Illumination loop, which
        /// only runs while the type is GM41.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter._MainWindow.Canvas_Main.Children.Clear();
                DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;

                DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;
                DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : GM41_Button_Close_Click\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Handles a profile pick, acting only on indices 0..2. The device is switched with
        /// SetProfile only when the choice differs, then polling rate, sensor, button and macro
        /// data are re-read and the page reloaded; polling is paused for the whole sequence and the
        /// macro editor views are hidden.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ProfileModule.ComboBox_Profile.SelectedIndex >= 0 && ProfileModule.ComboBox_Profile.SelectedIndex < 3)
            {
                ReadFeedbackData = false;

                // Device reads and writes below sit between EnableRemoteControl and
                // DisableRemoteControl, the same bracket every apply path in this class uses.
                DataCenter._MainWindow.Device_Mouse_GM41.EnableRemoteControl();

                CheckBox_MacroRecord.IsChecked = false;
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;

                if (DataCenter._MainWindow.Device_Mouse_GM41.Profile != ProfileModule.ComboBox_Profile.SelectedIndex)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41.Profile = (byte)ProfileModule.ComboBox_Profile.SelectedIndex;
                    DataCenter._MainWindow.Device_Mouse_GM41.SetProfile(DataCenter._MainWindow.Device_Mouse_GM41.Profile);
                }

                // The macro combo is rebuilt from the new profile's names while bReset suppresses
                // the write-back, keeping the same position, e.g. the fifth macro selected under
                // profile 0 stays fifth in profile 1's list; a negative index (nothing selected)
                // becomes 0.
                bReset = true;
                int marcorIndex = MacroModule.ComboBox_MacroSwitch.SelectedIndex;
                if (marcorIndex < 0)
                    marcorIndex = 0;
                switch (ProfileModule.ComboBox_Profile.SelectedIndex)
                {
                    case 0:
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName.Take(20).ToList();
                        break;
                    case 1:
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_2.Take(20).ToList();
                        break;
                    case 2:
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_3.Take(20).ToList();
                        break;
                }
                MacroModule.ComboBox_MacroSwitch.SelectedIndex = marcorIndex;
                bReset = false;
                // Order matters: LoadDataFromDevice fills PollingRate, Lift, the DPI fields and
                // ButtonData before UILoadDataFromProfile and UILoadDataFromProfile_Button read
                // them.
                LoadDataFromDevice();
                UILoadDataFromProfile();

                RadioButton_ButtonSetting1.IsChecked = true;
                // 176 % 176 is slot 0, so the action shown matches button 1, the radio just
                // checked.
                UILoadDataFromProfile_Button(176);

                DataCenter._MainWindow.Device_Mouse_GM41.DisableRemoteControl();

                ReadFeedbackData = true;
            }
        }

        //==============================================================================
        //FIX_TxtBox_ForbiddenChangeLanguage
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Shift is tracked across key events so that shifted digit keys are blocked too;
            // TextBox_PreviewKeyUp clears the flag on release.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = true;
            }
            //only numbers,delete,backspace,arrow
            if (bPressShift ||
                    ((e.Key < Key.D0
                    || e.Key > Key.D9)
                    && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                    && (e.ImeProcessedKey < Key.NumPad0 || e.ImeProcessedKey > Key.NumPad9)
                    && e.Key != Key.Back
                    && e.Key != Key.Delete
                    && e.Key != Key.Left
                    && e.Key != Key.Right))
            {
                // While Shift is down every key is blocked; otherwise a key passes only if it is a
                // top-row or numpad digit (also when the IME reports a numpad digit), Backspace,
                // Delete, Left or Right.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Catches text that arrives without a matching key check, such as IME composition; any
        /// non-digit in e.Text, e.g. "1a", marks the input handled so none of it is inserted.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            //only numbers
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        /// <summary>
        /// Blocking Paste, Copy and Cut keeps non-digit text from entering through the clipboard.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            //Ctrl + V / C / X disable
            if (e.Command == ApplicationCommands.Paste
               || e.Command == ApplicationCommands.Copy
               || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handling the right-button release swallows it, so the text box opens no context menu
        /// with clipboard commands.
        /// </summary>
        void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = false;
            }
        }
        //==============================================================================

        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            // Polling of the DPI stage stops while the Buttons tab is shown; the record checkbox
            // and the macro module come back only if the macro editor or the Macro action (index
            // 4) was open.
            ReadFeedbackData = false;

            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            }
            if (ComboBox_ActionsSelector.SelectedIndex == 4)
            {
                MacroModule.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Sensor tab: hides every macro view and resumes DPI polling, so the stage radios follow
        /// changes made on the mouse itself.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Collapsed;
            MacroModule.Visibility = Visibility.Collapsed;
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;

            ReadFeedbackData = true;
        }

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Draws the custom caret Border_Caret over a text box. The caret rectangle is infinite
        /// before the box has layout, so nothing moves then; otherwise the box origin is translated
        /// into DataCenter._GM41.Canvas_PopContent and the caret offset added, and the border is
        /// made 8 units shorter than the line and moved down 4 to sit centred.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            if ((Double.IsInfinity(Rect_Caret.X) == false) && (Double.IsInfinity(Rect_Caret.Y) == false))
            {
                if (GetTextBoxFocus == true && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }

                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM41.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(
                    Point_Caret.X + Rect_Caret.X,
                    Point_Caret.Y + Rect_Caret.Y + 4,
                    0,
                    0);
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Body of Thread_GM41. Every 500 ms while ReadFeedbackData is true it reads the sensor on
        /// the UI thread; when the device's current stage differs from DPILevel it checks the
        /// matching DPI radio and copies the level and DPI table into the working fields. The loop
        /// ends when the main window's mouse type stops being GM41, and if the device is gone by
        /// then the input reader thread is stopped as well.
        /// </summary>
        private void Illumination()
        {
            while (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM41)
            {
                if (ReadFeedbackData)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        // The sensor read and the radio update run through Dispatcher.Invoke, so
                        // they happen on the UI thread between its other handlers.
                        DataCenter._MainWindow.Device_Mouse_GM41.GetSensor();
                        if (DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_cur != DataCenter._MainWindow.Device_Mouse_GM41.DPILevel)
                        {
                            if (DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.GM41)
                                return;
                            // Checking a radio runs its Checked handler, which calls
                            // ChangeProfile; that handler returns early only while bFeedback or
                            // firstload is set.
                            SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_cur);

                            // Updating DPILevel makes later passes see no difference until the
                            // stage changes again, e.g. when the mouse moves from stage 0 to 1:
                            // DPILevel_cur 1 differs from DPILevel 0, the second radio is checked,
                            // and DPILevel becomes 1.
                            DataCenter._MainWindow.Device_Mouse_GM41.DPILevel = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_cur;
                            DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM41.DPIData;
                        }
                    });

                }
                Thread.Sleep(500);
            }
            if (!DataCenter._MainWindow.Device_Mouse_GM41.IsDeviceConnect())
            {
                if (DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput != null)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput.Abort();
                    DataCenter._MainWindow.Device_Mouse_GM41.Thread_ReadInput = null;
                }
            }
            firstload = false;
        }

        /// <summary>
        /// Checks the radio for stage 0..4 (other values check none) and moves the slider to the
        /// stored value plus one, taken at DPILevel_cur rather than at the stage argument; e.g. a
        /// stored 15 puts the slider at 16, shown as 1600.
        /// </summary>
        private void SetDPIStageUI(byte stage)
        {
            this.Dispatcher.Invoke(() =>
            {
                switch (stage)
                {
                    case 0: RadioButton_DPI_1.IsChecked = true; break;
                    case 1: RadioButton_DPI_2.IsChecked = true; break;
                    case 2: RadioButton_DPI_3.IsChecked = true; break;
                    case 3: RadioButton_DPI_4.IsChecked = true; break;
                    case 4: RadioButton_DPI_5.IsChecked = true; break;
                }
            });
            Slider_DPI_All_NEW.Value = DataCenter._MainWindow.Device_Mouse_GM41.DPIData[DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_cur] + 1;
        }
        #region ButtonSetting_RadioButton
        /// <summary>
        /// Highlights the outline and line of the hovered button in the accent colour for
        /// UI_Platform 3 or 4, 10, 11, 12 or the default, and records it in radioButton, path and
        /// Line, which RadioButton_ButtonSetting_Checked then treats as the button being selected.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseEnter(object sender, MouseEventArgs e)
        {
            radioButton = sender as RadioButton;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];
            if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));                //7E57C5 12%
                path.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));                     //7E57C5 100%
                Line.Fill = new SolidColorBrush(Color.FromRgb(0x7e, 0x57, 0xc5));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 10)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0x95, 0x3B, 0x3B));                //953B3B 30%
                path.Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));                     //953B3B 100%
                Line.Fill = new SolidColorBrush(Color.FromRgb(0x95, 0x3b, 0x3b));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEE, 0x99, 0x1A));                //EE991A 30%
                path.Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));                     //EE991A 100%
                Line.Fill = new SolidColorBrush(Color.FromRgb(0xee, 0x99, 0x1a));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xE8, 0x51, 0x97));                //E85197 30%;
                path.Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));                     //E85197 100%;
                Line.Fill = new SolidColorBrush(Color.FromRgb(0xe8, 0x51, 0x97));
            }
            else
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEB, 0x2C, 0x43));                //EB2C43 30%;
                path.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xEB, 0x2C, 0x43));              //EB2C43 100%;
                Line.Fill = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
            }
        }

        /// <summary>
        /// Clears the hover highlight unless that button is checked, then points the hover fields
        /// back at button 1, so a programmatic IsChecked on button 1 finds matching fields.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseLeave(object sender, MouseEventArgs e)
        {
            if (radioButton.IsChecked == false)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x0, 0xFF, 0xFF, 0xFF));     //255, 255, 255 0%;
                path.Stroke = new SolidColorBrush(Color.FromArgb(0x0, 0xFF, 0xFF, 0xFF));    //255, 255, 255 0%;
                Line.Fill = new SolidColorBrush(Color.FromRgb(0x55, 0x5e, 0x6b));
            }

            //clear things
            radioButton = RadioButton_ButtonSetting1;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];
        }

        /// <summary>
        /// Runs when a button radio becomes checked. CheckButtonL first requires that some staged
        /// slot still holds code 176 and commits the staged map; on success the position i of the
        /// hovered radio gives Temp_ButtonNumber 176 + i, e.g. RadioButton_ButtonSetting5 at
        /// position 3 gives 179, and that button's action is loaded. On failure CheckButtonL
        /// re-checks the previous radio and the else branch repaints it.
        /// </summary>
        private void RadioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckButtonL())
            {
                // Switching buttons while the macro editor is open first runs Button_Back_Click,
                // which packs the edited steps into MacroData and the per-button copy before the
                // editor closes.
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                {
                    Button_Back_Click(null, null);
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                }
                // The slot comes from radioButton, the control last entered by the pointer or
                // button 1 after a leave, not from sender.
                for (int i = 0; i < 5; i++)
                {
                    if (radioButton == Dict_RadioToPath.ElementAt(i).Key)
                        DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber = (byte)(176 + i);
                }

                radioButton_Checked = radioButton;
                path_Checked = path;
                Line_Check = Line;

                if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));                //7E57C5 12%;
                    path.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));                     //7E57C5 100%
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0x95, 0x3B, 0x3B));                //953B3B 30%
                    path.Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));                     //953B3B 100%
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0x95, 0x3b, 0x3b));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEE, 0x99, 0x1A));                //EE991A 30%
                    path.Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));                     //EE991A 100%
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0xee, 0x99, 0x1a));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xE8, 0x51, 0x97));               //E85197 30%;
                    path.Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));                     //E85197 100%;
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0xe8, 0x51, 0x97));
                }
                else
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEB, 0x2C, 0x43));                //EB2C43 30%;
                    path.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xEB, 0x2C, 0x43));              //EB2C43 100%;
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                }

                // ButtonNumber is what ModifyButtonData_New and the apply paths use, so edits
                // after this point go to the newly selected slot.
                DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber;
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber);
            }
            else
            {
                // Failure path: the previously selected button keeps its highlight and
                // Temp_ButtonNumber falls back to the committed ButtonNumber.
                path_Checked.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEB, 0x2C, 0x43));            //EB2C43 30%;
                path_Checked.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xEB, 0x2C, 0x43));          //EB2C43 100%;
                DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber;
            }
        }

        /// <summary>
        /// Repaints the button recorded in path_Checked and Line_Check as not selected: transparent
        /// outline and the neutral line colour.
        /// </summary>
        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            path_Checked.Fill = new SolidColorBrush(Color.FromArgb(0x0, 0xFF, 0xFF, 0xFF));                 //255, 255, 255 0%;
            path_Checked.Stroke = new SolidColorBrush(Color.FromArgb(0x0, 0xFF, 0xFF, 0xFF));                //255, 255, 255 0%;
            Line_Check.Fill = new SolidColorBrush(Color.FromRgb(0x55, 0x5e, 0x6b));
        }
        #endregion
        #region NEW_UI_Program
        /// <summary>
        /// Reads polling rate, sensor settings and the button map from the device and resets the
        /// staged DPI copies to the values just read; the macro list is built only when MacroData
        /// is still empty.
        /// </summary>
        private void LoadDataFromDevice()
        {
            DataCenter._MainWindow.Device_Mouse_GM41.GetPollingRate();

            DataCenter._MainWindow.Device_Mouse_GM41.GetSensor();
            DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM41.DPIData;

            DataCenter._MainWindow.Device_Mouse_GM41.DPILevel = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_cur;

            DataCenter._MainWindow.Device_Mouse_GM41.GetButtonData();

            if (DataCenter._MainWindow.Device_Mouse_GM41.MacroData.Count == 0)
                DataCenter._MainWindow.Device_Mouse_GM41.MacroDataToList();
        }

        private void UILoadDataFromProfile()
        {
            UIButtonStringChange();

            // PollingRate holds a power of two and the combo index is its base-2 log, e.g. 4 gives
            // index 2; ComboBox_PollingRateSwitch_SelectionChanged maps back with 2^index.
            ComboBox_PollingRateSwitch.SelectedIndex = (byte)Math.Log(DataCenter._MainWindow.Device_Mouse_GM41.PollingRate, 2);

            // Lift values 4 and 2 show as index 0 and any other value as index 1; writing back,
            // index 0 stores 4 and index 1 stores 6.
            if (DataCenter._MainWindow.Device_Mouse_GM41.Lift == 4 || DataCenter._MainWindow.Device_Mouse_GM41.Lift == 2)
            {
                ComboBox_LiftSwitch.SelectedIndex = 0;
            }
            else
            {
                ComboBox_LiftSwitch.SelectedIndex = 1;
            }

            // Angle snap shows as on only for the value 1.
            CheckBox_AngleSnap.IsChecked = (DataCenter._MainWindow.Device_Mouse_GM41.AngleSnap == 1);

            SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_cur);

            UILoadDataFromProfile_DPI();
        }

        /// <summary>
        /// Selects the action and sub-item that match the committed code of slot ButtonNumber %
        /// 176, where 176..180 map to slots 0..4. Each range's offset is the combo index, e.g. code
        /// 242 gives Multimedia index 2 and code 233 gives DPI Button index 1; a code in none of
        /// the ranges leaves the combos as they were.
        /// </summary>
        private void UILoadDataFromProfile_Button(int ButtonNumber)
        {
            byte ButtonCode = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[ButtonNumber % 176];
            bool ButtonKey = 176 <= ButtonCode && ButtonCode <= 181;
            bool MultimediaKey = 240 <= ButtonCode && ButtonCode <= 246;
            bool DPIButtonKey = 232 <= ButtonCode && ButtonCode <= 235;
            bool MarcoKey = 0 <= ButtonCode && ButtonCode <= 19;
            bool DisableKey = ButtonCode == 255;
            if (ButtonKey)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButton.SelectedIndex = ButtonCode % 176;
            }
            else if (MultimediaKey)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = ButtonCode % 240;
            }
            else if (DPIButtonKey)
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_DPIButton.SelectedIndex = ButtonCode % 232;
            }
            else if (MarcoKey)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                MacroModule.ComboBox_MacroSwitch.SelectedIndex = ButtonCode;
            }
            else if (DisableKey)
            {
                ComboBox_ActionsSelector.SelectedIndex = 5;
            }
        }

        /// <summary>
        /// Fills the five stage labels from DPIData_temp as (value + 1) * 100, e.g. 31 shows 3200,
        /// and puts the slider on the staged current level; bFeedback is raised meanwhile so
        /// ChangeProfile ignores any DPI radio change these updates cause.
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            try
            {
                bFeedback = true;

                Textblock_DPI_1_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp[0] + 1) * 100).ToString();
                Textblock_DPI_2_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp[1] + 1) * 100).ToString();
                Textblock_DPI_3_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp[2] + 1) * 100).ToString();
                Textblock_DPI_4_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp[3] + 1) * 100).ToString();
                Textblock_DPI_5_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp[4] + 1) * 100).ToString();

                byte DPIData = DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_temp];
                Slider_DPI_All_NEW.Value = DPIData + 1;

                bFeedback = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : UILoadDataFromProfile_DPI\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Index 0 (Default) writes the button's own code, e.g. 178 for the third slot, before
        /// every sub-panel is hidden; the chosen panel is then shown and its current sub-selection
        /// written to ButtonData_Temp. Nothing reaches the device until an apply handler runs.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_ActionsSelector.SelectedIndex == 0) // Default
            {
                ButtonFunction_DefaultTemp();
            }
            Canvas_MouseButtons.Visibility = Visibility.Collapsed;
            Canvas_Multimedia.Visibility = Visibility.Collapsed;
            Canvas_DPIButton.Visibility = Visibility.Collapsed;
            Canvas_Macro.Visibility = Visibility.Collapsed;
            MacroModule.Visibility = Visibility.Collapsed;

            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                case 1: // Mouse Buttons
                    Canvas_MouseButtons.Visibility = Visibility.Visible;
                    ButtonFunction_Buttons();
                    break;
                case 2: // Multimedia
                    Canvas_Multimedia.Visibility = Visibility.Visible;
                    ButtonFunction_Multimedia();
                    break;
                case 3: // DPI Button
                    Canvas_DPIButton.Visibility = Visibility.Visible;
                    ButtonFunction_DPIButton();
                    break;
                case 4: // Macro
                    Canvas_Macro.Visibility = Visibility.Visible;
                    MacroModule.Visibility = Visibility.Visible;
                    ButtonFunction_Macro();
                    break;
                case 5: // Disable
                    ModifyButtonData_New(0xFF);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// ButtonNumber is 176..180, so the default for slot i is the mouse-button code 176 + i.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            byte Default = DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber;
            ModifyButtonData_New(Default);
        }

        private void ButtonFunction_Buttons()
        {
            // Mouse buttons are coded 176 + combo index, e.g. index 1 gives 177; multimedia keys
            // use 240 + index and DPI buttons 232 + index in the handlers below.
            byte Button = Convert.ToByte(176 + ComboBox_MouseButton.SelectedIndex);
            ModifyButtonData_New(Button);
        }
        private void ComboBox_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }

        private void ButtonFunction_Multimedia()
        {
            byte Button = Convert.ToByte(240 + ComboBox_Multimedia.SelectedIndex);
            ModifyButtonData_New(Button);
        }

        private void ComboBox_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Multimedia();
        }

        private void ButtonFunction_DPIButton()
        {
            byte Button = Convert.ToByte(232 + ComboBox_DPIButton.SelectedIndex);
            ModifyButtonData_New(Button);
        }

        private void ComboBox_DPIButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_DPIButton();
        }

        /// <summary>
        /// Macros are coded by their combo index 0..19. The index is written only if none of the
        /// five staged slots already uses it, so a macro is bound to at most one button, and
        /// choosing a macro another button holds leaves this slot as it was.
        /// </summary>
        private void ButtonFunction_Macro()
        {
            bool KeyAlreadyExist = false;
            byte index = (byte)MacroModule.ComboBox_MacroSwitch.SelectedIndex;
            //If user setting same as others button --> don't modify
            for (int i = 0; i < 5; i++)
            {
                //ButtonData_Temp[4] is last item of ButtonSetting page.
                if (DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_Temp[i] == index) KeyAlreadyExist = true;
            }
            if (!KeyAlreadyExist)
                ModifyButtonData_New(index);
        }

        private void ComboBox_MacroSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // bReset is set while profile change, reset and macro rename rebuild the macro list. This
            // stops the resulting SelectionChanged from writing a macro code into the selected button.
            if (!bReset)
            {
                ButtonFunction_Macro();
            }

        }

        /// <summary>
        /// Every staged button edit lands here, in slot ButtonNumber % 176 of ButtonData_Temp, e.g.
        /// ButtonNumber 179 writes slot 3.
        /// </summary>
        private void ModifyButtonData_New(byte Data)
        {
            DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_Temp[DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber % 176] = Data;
        }

        /// <summary>
        /// Requires that at least one staged slot holds code 176, the code labelled with
        /// T_String_ButtonL. If so the staged map is copied into ButtonData and true returned.
        /// Otherwise the previously checked radio is re-checked, a message shown, the action combos
        /// set to mouse-button index 0 and ButtonData_Temp restored from ButtonData, discarding
        /// pending edits; false tells callers to skip their device writes.
        /// </summary>
        private bool CheckButtonL()
        {
            if (DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_Temp.Contains((byte)176))
            {
                for (int i = 0; i < 5; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_Temp[i];
                }
                return true;
            }
            else
            {
                radioButton_Checked.IsChecked = true;
                DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_NeedbuttonL") as String;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButton.SelectedIndex = 0;
                for (int i = 0; i < 5; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i];
                }
                return false;
            }
        }

        /// <summary>
        /// Builds the label of radio slot ButtonNumber (0..4) from the committed ButtonData code:
        /// known mouse, disable, multimedia and DPI codes use resource strings, and any other code
        /// is used as an index into the current profile's macro display names. The label joins
        /// T_String_Button_, the last character of the radio's name and the action, so slot 3 shows
        /// 5 because that slot is RadioButton_ButtonSetting5.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber)
        {
            byte DataBuffer = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[ButtonNumber];
            String ButtonSettingString;
            switch (DataBuffer)
            {
                //Mouse Button
                case 0xB0: // L
                    ButtonSettingString = (this.TryFindResource("T_String_ButtonL") as String);
                    break;
                case 0xB1: //R
                    ButtonSettingString = (this.TryFindResource("T_String_ButtonR") as String);
                    break;
                case 0xB2: //M
                    ButtonSettingString = (this.TryFindResource("T_String_ButtonM") as String);
                    break;
                case 0xB3: //M4
                    ButtonSettingString = (this.TryFindResource("T_String_Backward") as String);
                    break;
                case 0xB4: //M5
                    ButtonSettingString = (this.TryFindResource("T_String_Forward") as String);
                    break;
                case 0xFF: //DISABLE
                    ButtonSettingString = (this.TryFindResource("T_String_Disable") as String);
                    break;
                //Multimedia
                case 0xF0: //PLAY/PAUSE
                    ButtonSettingString = (this.TryFindResource("T_String_PlayPause") as String);
                    break;
                case 0xF1: //STOP
                    ButtonSettingString = (this.TryFindResource("T_String_Stop") as String);
                    break;
                case 0xF2: // PRE TRACK
                    ButtonSettingString = (this.TryFindResource("T_String_PreTrack") as String);
                    break;
                case 0xF3: // NEXT TRACK
                    ButtonSettingString = (this.TryFindResource("T_String_NextTrack") as String);
                    break;
                case 0xF4: // MUTE
                    ButtonSettingString = (this.TryFindResource("T_String_Mute") as String);
                    break;
                case 0xF5: // VOLUME-
                    ButtonSettingString = (this.TryFindResource("T_String_VolumeDown") as String);
                    break;
                case 0xF6: // VOLUME+
                    ButtonSettingString = (this.TryFindResource("T_String_VolumeUp") as String);
                    break;
                case 0xE8: //DPI LEVEL +
                    ButtonSettingString = (this.TryFindResource("T_String_DPIlevelPlus") as String);
                    break;
                case 0xE9: //DPI LEVEL -
                    ButtonSettingString = (this.TryFindResource("T_String_DPIlevelMinus") as String);
                    break;
                case 0xEA: //CYCLE DPI LEVEL +
                    ButtonSettingString = (this.TryFindResource("T_String_CycleDPIlevelPlus") as String);
                    break;
                case 0xEB: //CYCLE DPI LEVEL -
                    ButtonSettingString = (this.TryFindResource("T_String_CycleDPIlevelMinus") as String);
                    break;
                //Marco
                default:
                    // Profile 1 reads MacroName_2, profile 2 MacroName_3, and any other index,
                    // including -1, reads MacroName.
                    int profile = ProfileModule.ComboBox_Profile.SelectedIndex;
                    int MacroIndex = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[ButtonNumber];
                    if (profile == 1)
                    {
                        ButtonSettingString = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_2[MacroIndex];
                    }
                    else if (profile == 2)
                    {
                        ButtonSettingString = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_3[MacroIndex];
                    }
                    else
                    {
                        ButtonSettingString = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName[MacroIndex];
                    }
                    break;
            }

            Dict_RadioToPath.ElementAt(ButtonNumber).Key.Content = (this.TryFindResource("T_String_Button_") as String) + " " + Dict_RadioToPath.ElementAt(ButtonNumber).Key.Name.Last().ToString() + " / " + ButtonSettingString;
        }

        /// <summary>
        /// Refreshes all five labels; called after loads, renames and applies so the labels follow
        /// ButtonData and the name arrays.
        /// </summary>
        private void UIButtonStringChange()
        {
            for (int i = 0; i < 5; i++)
                ButtonSetting_ChangeButtonString(i);
        }
        /// <summary>
        /// True from construction until UserControl_Loaded finishes; while set, ChangeProfile
        /// ignores DPI radio changes made as the page is built, so they are not sent to the device.
        /// </summary>
        bool firstload = true;
        #endregion
        #region Button_ApplyClick
        /// <summary>
        /// Non-null while a button apply runs; the null check in Button_Apply_Click keeps a second
        /// click from starting another, and ApplyButton clears it at the end.
        /// </summary>
        private Thread Thread_Button;
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // The content canvas stays disabled until ApplyButton's last dispatcher step enables
            // it again.
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Button == null)
            {
                Thread_Button = new Thread(ApplyButton);
                Thread_Button.Start();
            }
        }

        /// <summary>
        /// All device work runs inside Dispatcher.Invoke on the UI thread. For each of the five
        /// slots it commits the staged code, unbinds any macro the slot held, then sends a plain
        /// assignment (SetButton) or a macro binding (SetMacroIndex) with the slot's
        /// ButtonRealCode; it then saves and re-reads ButtonData from the device. A failed
        /// CheckButtonL skips all of it.
        /// </summary>
        private void ApplyButton()
        {
            bool isMouseButton, isMultimedia, isDPIButton, isMacro, isDisable;
            this.Dispatcher.Invoke(() =>
            {
                if (CheckButtonL())
                {
                    DataCenter._MainWindow.Device_Mouse_GM41.EnableRemoteControl();

                    for (int i = 0; i < 5; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_Temp[i];

                        isMouseButton = (DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i] >= 0xB0 && DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i] <= 0xB5);
                        isMultimedia = (DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i] >= 0xF0 && DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i] <= 0xF6);
                        isDPIButton = (DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i] >= 0xE8 && DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i] <= 0xEB);
                        isMacro = (DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i] >= 0x00 && DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i] <= 0x13);
                        isDisable = (DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i] == 0xFF);
                        // ButtonData_CurrentMacro holds 0xFF for slots without a macro; any other
                        // value means a macro is bound there, and it is disabled before the slot
                        // gets its new code, even if that is the same macro again.
                        if (DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_CurrentMacro[i] != 0xFF)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM41.DisableMacro(DataCenter._MainWindow.Device_Mouse_GM41.ButtonRealCode[i]);
                            DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_CurrentMacro[i] = 0xFF;
                        }
                        if (isMouseButton || isMultimedia || isDPIButton || isDisable)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM41.SetButton(DataCenter._MainWindow.Device_Mouse_GM41.ButtonRealCode[i], DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i]);
                        }
                        else if (isMacro)
                        {
                            // SetMacroIndex receives only the real button code; the macro number
                            // is kept in ButtonData_CurrentMacro so the next apply knows to
                            // disable it.
                            DataCenter._MainWindow.Device_Mouse_GM41.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_GM41.ButtonRealCode[i]);
                            DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_CurrentMacro[i] = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[i];
                        }
                    }

                    // Save follows all slot writes, and GetButtonData then replaces ButtonData
                    // with what the device reports.
                    DataCenter._MainWindow.Device_Mouse_GM41.Save();
                    DataCenter._MainWindow.Device_Mouse_GM41.GetButtonData();

                    DataCenter._MainWindow.Device_Mouse_GM41.DisableRemoteControl();
                }
            });
            // After a 100 ms pause the UI thread rebuilds the labels, enables the page, clears
            // Thread_Button so another apply can start, and reloads the selected button's action.
            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync(() =>
            {
                UIButtonStringChange();
                Canvas_PopContent.IsEnabled = true;
                Thread_Button.Abort();
                Thread_Button = null;
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber);
            });
        }
        #endregion
        #region Sensor_Tab
        private Thread Thread_Sensor;

        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the working value changes here; ApplySensor sends it. Index i stores 2^i, e.g.
            // index 3 stores 8.
            DataCenter._MainWindow.Device_Mouse_GM41.PollingRate = (byte)Math.Pow(2, ComboBox_PollingRateSwitch.SelectedIndex);
        }

        private void ComboBox_LiftSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Staged in Lift_temp: index 0 stores 4 and index 1 stores 6.
            if (ComboBox_LiftSwitch.SelectedIndex == 0)
            {
                DataCenter._MainWindow.Device_Mouse_GM41.Lift_temp = 0x04;
            }
            else
            {
                DataCenter._MainWindow.Device_Mouse_GM41.Lift_temp = 0x06;
            }
        }

        private void CheckBox_AngleSnap_Checked(object sender, RoutedEventArgs e)
        {
            // Angle snap is staged as 1 when checked and 0 when unchecked; ApplySensor's SetSensor
            // sends it.
            DataCenter._MainWindow.Device_Mouse_GM41.AngleSnap_temp = byte.Parse("1");
        }

        private void CheckBox_AngleSnap_Unchecked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41.AngleSnap_temp = byte.Parse("0");
        }

        /// <summary>
        /// Copies the typed DPI into the checked stage's label and stores the slider value minus 1
        /// in DPIData_temp at DPILevel_temp. Text that is not an integer is replaced by the slider
        /// value times 100. Out-of-range text moves the slider to the nearest limit, e.g. "20000"
        /// gives 200 &gt; 160 so the slider goes to 160, and if that changes the slider its
        /// ValueChanged rewrites the text to "16000" before the copy.
        /// </summary>
        private void ModifyDpiIndex_temp()
        {
            if (!int.TryParse(DPI_All_SliderValue.Text, out _))
            {
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
            }
            else
            {
                if ((Convert.ToInt32(DPI_All_SliderValue.Text) / 100) > DPI_Max)
                {
                    Slider_DPI_All_NEW.Value = DPI_Max;
                }
                // This lower check compares the raw text, not text / 100, with DPI_min, so only
                // "0" moves the slider to 1 here.
                if (Convert.ToInt32(DPI_All_SliderValue.Text) < DPI_min)
                {
                    Slider_DPI_All_NEW.Value = DPI_min;
                }
            }
            if (RadioButton_DPI_1.IsChecked == true)
            {
                Textblock_DPI_1_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_2.IsChecked == true)
            {
                Textblock_DPI_2_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_3.IsChecked == true)
            {
                Textblock_DPI_3_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_4.IsChecked == true)
            {
                Textblock_DPI_4_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_5.IsChecked == true)
            {
                Textblock_DPI_5_ALL.Text = DPI_All_SliderValue.Text;
            }

            // Example: slider 32 stores 31, which UILoadDataFromProfile_DPI later shows as (31 +
            // 1) * 100 = 3200.
            DataCenter._MainWindow.Device_Mouse_GM41.DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_temp] = (byte)(Slider_DPI_All_NEW.Value - 1);
        }

        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            // Polling pauses so Illumination does not read the sensor while ApplySensor writes;
            // Thread_Sensor's null check allows one worker at a time.
            ReadFeedbackData = false;

            Canvas_PopContent.IsEnabled = false;
            if (Thread_Sensor == null)
            {
                Thread_Sensor = new Thread(ApplySensor);
                Thread_Sensor.Start();
            }
        }

        /// <summary>
        /// Stages the typed DPI on the UI thread, then sends sensor settings and polling rate and
        /// saves from the worker thread. After 100 ms it reports the chosen values to the SDK on
        /// the UI thread, enables the page, resumes polling and clears Thread_Sensor. The SDK names
        /// follow the combo index: polling 0..3 send the 1000, 500, 250 and 125 variants, and lift
        /// 0 and 1 send Low and High.
        /// </summary>
        private void ApplySensor()
        {
            this.Dispatcher.Invoke(() =>
            {
                ModifyDpiIndex_temp();
            });


            //Mouse
            DataCenter._MainWindow.Device_Mouse_GM41.EnableRemoteControl();

            DataCenter._MainWindow.Device_Mouse_GM41.SetSensor();

            DataCenter._MainWindow.Device_Mouse_GM41.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM41.PollingRate);
            DataCenter._MainWindow.Device_Mouse_GM41.Save();

            DataCenter._MainWindow.Device_Mouse_GM41.DisableRemoteControl();
            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync(() =>
            {
                switch (ComboBox_PollingRateSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41_1000");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41_500");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41_250");
                        break;
                    case 3:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41_125");
                        break;
                }

                switch (ComboBox_LiftSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM41_Low");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM41_High");
                        break;
                }

                if (CheckBox_AngleSnap.IsChecked == true)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM41_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM41_Off");
                }
                // The DPI action carries slider value * 100, e.g. slider 16 sends
                // Mouse_DPI_GM41_1600.
                DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM41_" + (Slider_DPI_All_NEW.Value * 100).ToString());
                Canvas_PopContent.IsEnabled = true;
                ReadFeedbackData = true;
                Thread_Sensor.Abort();
                Thread_Sensor = null;
            });
        }
        #endregion
        #region Macro_Setting
        Thread Thread_Macro;

        /// <summary>
        /// Decodes MacroData into editor steps appended to HookHandle.Mouse_MacroAllStepList and
        /// Mouse_myStringLists. Each row holds ten 4-byte steps: code, action (0x3C press, 0x5C
        /// release), delay low byte, delay high byte. Decoding stops at the first step whose action
        /// byte is neither value, and steps whose code is 0x00 or 0xFF are skipped; the key-name
        /// table for the current input language is loaded first so codes turn into names.
        /// </summary>
        private void ShowMacro()
        {
            try
            {
                if (Inputcheck.IsGermanInputLanguage())
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                }
                else if (Inputcheck.IsUKInputLanguage())
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                }
                else
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML();
                }
            }
            catch (Exception ee)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", ee);
            }
            bool bNothing = false;
            int MacroDelayTime = 0;
            int j = 0;
            for (int i = 0; i < 20; i++)
            {
                // m walks the ten steps of row i; e.g. the fourth step of row 1 sits at bytes
                // 12..15 and is the 14th step stored.
                for (int m = 0; m < 40; m = m + 4)
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][m + 1] != 0x3C && DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][m + 1] != 0x5C)
                    {
                        bNothing = true;
                        break;
                    }
                    if (DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][m] != 0x00 && DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][m] != 0xFF)
                    {
                        HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                        HookHandle.GM41HIDCode = DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][m];

                        if (DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][m + 1] == 0x5C)
                        {
                            HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as String) + " ";
                            HookHandle.Mouse_isdown = false;
                        }
                        else if (DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][m + 1] == 0x3C)
                        {
                            HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as String) + " ";
                            HookHandle.Mouse_isdown = true;
                        }

                        // A step takes the delay read from the step before it, because
                        // GM41_MacroData stores each step's delay on the previous step; the first
                        // step gets 0.
                        HookHandle.MacroOneStep_Mouse._delaytime = MacroDelayTime;

                        // j numbers only decoded steps, so skipped entries leave no gaps in the
                        // 1-based index.
                        j++;

                        switch (HookHandle.GM41HIDCode)
                        {
                            case 0xB0:
                                HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonL") as String);
                                break;
                            case 0xB1:
                                HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonR") as String);
                                break;
                            case 0xB2:
                                HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonM") as String);
                                break;
                            case 0xB3:
                                HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonX1") as String);
                                break;
                            case 0xB4:
                                HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonX2") as String);
                                break;
                            default:
                                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GM41HIDCode);
                                break;
                        }

                        HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                        HookHandle.MacroOneStep_Mouse.index = j;
                        HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM41HIDCode;
                        HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);

                        // Mouse_myStringLists mirrors the steps as four strings each (index, text,
                        // delay, code); the move and delete handlers edit this flat list and
                        // rebuild the step objects from it.
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                        HookHandle.Mouse_myStringLists.Add(MacroDelayTime.ToString());
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());

                        // Stored delays are twice the milliseconds, so low 188 and high 2 give
                        // (188 + 2 * 256) / 2 = 350 ms for the next step.
                        MacroDelayTime = (DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][m + 2] + DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][m + 3] * 256) / 2;
                        HookHandle.MacroOneStep_Mouse = null;
                    }
                }
                if (bNothing)
                    break;
            }
        }

        /// <summary>
        /// Opens the macro editor for the macro selected in the macro combo: both step lists are
        /// cleared, the editor shown in record-delay mode, ProfileModule pushed behind it with its
        /// z-index kept in Zindex_temp, and the macro's bytes read from the device before ShowMacro
        /// decodes them.
        /// </summary>
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            }
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();

            Macro_Apply.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            MacroModule.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Visible;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            Zindex_temp = Panel.GetZIndex(ProfileModule);
            Panel.SetZIndex(ProfileModule, -1);
            CheckBox_MacroRecord.Visibility = Visibility.Visible;

            RadioButton_RecordDelayTime.IsChecked = true;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            // Reading the macro uses the same remote-control bracket as the writes.
            DataCenter._MainWindow.Device_Mouse_GM41.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_GM41.GetMacro((byte)MacroModule.ComboBox_MacroSwitch.SelectedIndex);
            DataCenter._MainWindow.Device_Mouse_GM41.DisableRemoteControl();
            ShowMacro();
        }

        /// <summary>
        /// Packs the editor steps into MacroData, the reverse of ShowMacro. Step n (1-based) goes
        /// to row (n - 1) / 10 at offset (n - 1) % 10 * 4, e.g. step 13 to row 1, bytes 8..11;
        /// GM41MacroLength becomes the step count.
        /// </summary>
        private void GM41_MacroData()
        {
            for (int i = 0; i < 20; i++)
            {
                // All 20 rows are cleared first, so a shorter macro leaves zero bytes after its
                // last step.
                Array.Clear(DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i], 0, 40);
            }

            DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroLength = (byte)HookHandle.Mouse_MacroAllStepList.Count;

            foreach (var item in HookHandle.Mouse_MacroAllStepList)
            {
                DataCenter._MainWindow.Device_Mouse_GM41.MacroData[(item.index - 1) / 10][(item.index - 1) % 10 * 4] = item.MouseHIDCode;
                //get (60) or release (92) action
                if (item.instruction.IndexOf((this.TryFindResource("T_String_Press") as String)) > -1)
                {
                    // A step is a press when its text contains the localized T_String_Press word;
                    // any other text is stored as a release.
                    DataCenter._MainWindow.Device_Mouse_GM41.MacroData[(item.index - 1) / 10][1 + ((item.index - 1) % 10) * 4] = 0x3C;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM41.MacroData[(item.index - 1) / 10][1 + ((item.index - 1) % 10) * 4] = 0x5C;
                }
                //calculate the delay time of last movement
                int delayMs = item.delayHighByte * 256 + item.delayLowByte;
                // The delay is clamped to 1..16000 ms and doubled, e.g. 350 becomes 700, stored as
                // low byte 700 % 256 = 188 and high byte 700 / 256 = 2.
                if (delayMs == 0)
                {
                    delayMs = 1;
                }
                if (delayMs >= 16000)
                {
                    delayMs = 16000;
                }
                delayMs = delayMs * 2;

                //store the delay on the previous step
                if (item.index > 1)
                {
                    // The first step has no step before it, so its own delay is not stored.
                    DataCenter._MainWindow.Device_Mouse_GM41.MacroData[(item.index - 2) / 10][2 + ((item.index - 2) % 10) * 4] = (byte)(delayMs % 256);
                    DataCenter._MainWindow.Device_Mouse_GM41.MacroData[(item.index - 2) / 10][3 + ((item.index - 2) % 10) * 4] = (byte)(delayMs / 256);
                }
            }
        }

        /// <summary>
        /// Loads a macro file written by Button_Export_Click: the text is decrypted with
        /// CryptorEngine and split on commas into the mouse type, the step count, and byte values
        /// in row order. A file for another mouse type, or any parse error, shows the data error
        /// message instead.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            bool? result = dlg.ShowDialog();

            if (result == true)
            {
                try
                {
                using (FileStream filestr = File.OpenRead(dlg.FileName))
                {
                    byte[] bt = new byte[filestr.Length];
                    //read data into bytes
                    filestr.Read(bt, 0, bt.Length);
                    string strResult = CryptorEngine.Decrypt(Encoding.UTF8.GetString(bt, 0, bt.Length), true);
                    string[] strNumber = strResult.Split(',');
                    if (strNumber[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                    {
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as String;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        return;
                    }
                    HookHandle.Mouse_MacroAllStepList.Clear();
                    HookHandle.Mouse_myStringLists.Clear();
                    for (int i = 0; i < 20; i++)
                    {
                        Array.Clear(DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i], 0, 40);
                    }

                    int tstart = Convert.ToByte(strNumber[1]);
                    int p = 0;
                    for (int i = 0; i < 20; i++)
                    {
                        for (int j = 0; j < 40; j++)
                        {
                            // Values are copied while p / 4 <= count, which is (count + 1) * 4
                            // values; e.g. count 3 copies 16 bytes and the rest of MacroData stays
                            // cleared. The inner break repeats for every later row, so copying
                            // stops for good once the limit is passed.
                            if ((p / 4) > tstart)
                                break;
                            DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][j] = Convert.ToByte(strNumber[2 + p]);
                            p++;
                        }
                    }
                    // The imported bytes only refill the editor; nothing reaches the device until
                    // Macro Apply.
                    ShowMacro();
                }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("Button_Import_Click", ex);
                    DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as String;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Packs the editor steps with GM41_MacroData and writes the mouse type, the step count and
        /// all 800 MacroData bytes as comma-separated text, encrypted with CryptorEngine, to the
        /// chosen file. GM41MacroData on the device object serves as the text buffer, and because
        /// GM41_MacroData runs first, exporting also rewrites MacroData from the editor's steps.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            string strMacroContent;

            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.FileName = "Macro";

            DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + "," ;
            GM41_MacroData(); 
            DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroData = DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroData + DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroLength.ToString() + ",";


            for (int i = 0; i < 20; i++)
            {
                for (int j = 0; j < 40; j++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroData = DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroData + DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][j].ToString() + ",";
                }
            }
            strMacroContent = DataCenter._MainWindow.Device_Mouse_GM41.GM41MacroData;

            sfd.DefaultExt = ".txt";
            sfd.Filter = "Text documents (.txt)|*.txt";

            Nullable<bool> result = sfd.ShowDialog();

            if (result == true)
            {
                // An existing file gets Normal attributes, which clears read-only, and is deleted
                // before the new text is written.
                if (File.Exists(sfd.FileName))
                {
                    File.SetAttributes(sfd.FileName, FileAttributes.Normal);
                    File.Delete(sfd.FileName);
                }
                File.WriteAllText(sfd.FileName, CryptorEngine.Encrypt(strMacroContent, true));
            }
        }

        /// <summary>
        /// Swaps the selected step with the one above in Mouse_myStringLists, moving text, delay
        /// and code but leaving each entry's index string in place, so numbering stays 1..n; e.g.
        /// selecting row 2 swaps strings 5..7 with 9..11. The step objects are then rebuilt from
        /// the strings and the selection follows the moved step.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int itemIndex = ListView_MacroSetting.SelectedIndex;
            if (itemIndex >= 1)
            {
                HookHandle.MacroOneStep UpLine = new HookHandle.MacroOneStep(0);
                UpLine._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(itemIndex - 1) * 4 + 2]);
                UpLine.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[(itemIndex - 1) * 4 + 3]);
                UpLine.instruction = HookHandle.Mouse_myStringLists[(itemIndex - 1) * 4 + 1];

                HookHandle.Mouse_myStringLists[(itemIndex - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[itemIndex * 4 + 2];
                HookHandle.Mouse_myStringLists[(itemIndex - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[itemIndex * 4 + 3];
                HookHandle.Mouse_myStringLists[(itemIndex - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[itemIndex * 4 + 1];

                HookHandle.Mouse_myStringLists[itemIndex * 4 + 2] = UpLine._delaytime.ToString();
                HookHandle.Mouse_myStringLists[itemIndex * 4 + 3] = UpLine.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[itemIndex * 4 + 1] = UpLine.instruction;

                // The list is cleared and refilled because ListView_MacroSetting's ItemsSource is
                // this same list.
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    HookHandle.MacroOneStep data = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(data);
                    data._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    data.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    data.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    data.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(data);
                }

                ListView_MacroSetting.SelectedIndex = itemIndex - 1;
                // UpdateLayout creates the item containers so ContainerFromIndex can return the
                // row to focus.
                ListView_MacroSetting.UpdateLayout();
                ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                if (item != null) item.Focus();
            }
            else
            {
                // At the top row nothing moves; focus just stays on row 0.
                if (ListView_MacroSetting.SelectedIndex == 0)
                {
                    ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
                    item.Focus();
                }
            }
        }

        /// <summary>
        /// Mirror of Button_UpLine_Click: itemCount is the last valid index (steps - 1), so the
        /// last row cannot move down and only keeps focus.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int itemIndex = ListView_MacroSetting.SelectedIndex;
            int itemCount = HookHandle.Mouse_myStringLists.Count / 4 - 1;
            if (itemIndex >= 0 && itemIndex < itemCount)
            {
                HookHandle.MacroOneStep DownLine = new HookHandle.MacroOneStep(0);
                DownLine._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(itemIndex + 1) * 4 + 2]);
                DownLine.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[(itemIndex + 1) * 4 + 3]);
                DownLine.instruction = HookHandle.Mouse_myStringLists[(itemIndex + 1) * 4 + 1];

                HookHandle.Mouse_myStringLists[(itemIndex + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[itemIndex * 4 + 2];
                HookHandle.Mouse_myStringLists[(itemIndex + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[itemIndex * 4 + 3];
                HookHandle.Mouse_myStringLists[(itemIndex + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[itemIndex * 4 + 1];

                HookHandle.Mouse_myStringLists[itemIndex * 4 + 2] = DownLine._delaytime.ToString();
                HookHandle.Mouse_myStringLists[itemIndex * 4 + 3] = DownLine.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[itemIndex * 4 + 1] = DownLine.instruction;

                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    HookHandle.MacroOneStep data = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(data);
                    data._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    data.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    data.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    data.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(data);
                }

                ListView_MacroSetting.SelectedIndex = itemIndex + 1;
                ListView_MacroSetting.UpdateLayout();
                ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                if (item != null) item.Focus();
            }
            else
            {
                if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == HookHandle.Mouse_MacroAllStepList.Count - 1)
                {
                    ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem;
                    item.Focus();
                }
            }
        }

        /// <summary>
        /// Removes the selected step by shifting the text, delay and code of each later step up one
        /// entry and dropping the last four strings, so index strings stay 1..n-1. Example with
        /// three steps and row 1 selected: entry 0 is copied onto itself, entry 2 onto entry 1, and
        /// strings 8..11 are removed.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int Row = ListView_MacroSetting.SelectedIndex;
            if (Row >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                int count = HookHandle.Mouse_myStringLists.Count;
                int m = 0;
                int n = 0;
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count - 4; i = i + 4)
                {
                    if (i == Row * 4)
                    {
                        m = m + 4;
                    }
                    HookHandle.Mouse_myStringLists[i + 1] = HookHandle.Mouse_myStringLists[m + 1];
                    HookHandle.Mouse_myStringLists[i + 2] = HookHandle.Mouse_myStringLists[m + 2];
                    HookHandle.Mouse_myStringLists[i + 3] = HookHandle.Mouse_myStringLists[m + 3];
                    m = m + 4;
                    n++;
                }
                HookHandle.Mouse_myStringLists.RemoveAt(count - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(count - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(count - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(count - 4);

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    HookHandle.MacroOneStep data = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(data);
                    data._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    data.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    data.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    data.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(data);
                }
                // Reselects the same position, which now holds the following step; when that
                // position no longer exists and SelectedIndex reads -1, the new last row is
                // selected instead.
                ListView_MacroSetting.SelectedIndex = Row;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                    if (item != null) item.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        ListViewItem item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem;
                        if (item != null) item.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Low-level mouse hook callback installed by CheckBox_MacroRecord_Checked. The wParam
        /// values are the standard Windows mouse messages: 513/514 left down/up, 516/517 right,
        /// 519/520 middle, 523/524 side buttons. Each sets the step text, press flag and device
        /// code (0xB0 left, 0xB1 right, 0xB2 middle), and ShowMacroList then appends the step;
        /// other messages set nothing here.
        /// </summary>
        private int MouseHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            switch (wParam)
            {
                case 513:
                    // A left click on the record checkbox itself is skipped, so the click that
                    // ends recording does not become a step.
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as String) + " ";
                        HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonL") as String);
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM41HIDCode = 0xB0;
                    }
                    break;
                case 516:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as String) + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonR") as String);
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM41HIDCode = 0xB1;
                    break;
                case 519:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as String) + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonM") as String);
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM41HIDCode = 0xB2;
                    break;
                case 514:
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as String) + " ";
                        HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonL") as String);
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM41HIDCode = 0xB0;
                    }
                    break;
                case 517:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as String) + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonR") as String);
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM41HIDCode = 0xB1;
                    break;
                case 520:
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as String) + " ";
                    HookHandle.Mouse_keyString += (this.TryFindResource("T_String_ButtonM") as String);
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM41HIDCode = 0xB2;
                    break;
                // Side buttons are decoded from the hook data, so they are recorded wherever the
                // pointer is.
                case 523: // side button down
                    SetXButtonStep(lParam, true);
                    break;
                case 524: // side button up
                    SetXButtonStep(lParam, false);
                    break;
            }
            // record the step
            if (HookHandle.Mouse_showString)
            {
                // Mouse steps copy the last keyboard codes into the repeat trackers, and when no
                // keys are held (Mouse_PressCount 0) all four trackers are cleared, so the next
                // key press is not taken for a repeat.
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM41.MaxMacroNumber;
                if (HookHandle.Mouse_isdown)
                {
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                }
                else
                {
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                }
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }

        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            // 0xB3 and 0xB4 are the codes ButtonSetting_ChangeButtonString labels Backward and
            // Forward.
            HookHandle.RecordXButtonStep(this, lParam, isDown, ref HookHandle.GM41HIDCode, 0xB3, 0xB4);
        }

        //listen for keyboard actions
        private int KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            // Keyboard hook callback. A key-down is recorded only when its virtual key differs
            // from the last recorded press, which drops auto-repeat, e.g. holding A yields one
            // press step; a listed set of virtual keys is skipped in both branches.
            // Mouse_PressCount counts held keys, and when it returns to 0 the repeat trackers are
            // cleared.
            HookHandle.KeyboardHookStruct KeyDataFromHook = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress = KeyDataFromHook.vkCode;
                if (HookHandle.Mouse_KeyPress != 0x5D && HookHandle.Mouse_KeyPress != 0xC1
                 && HookHandle.Mouse_KeyPress != 0xEB && HookHandle.Mouse_KeyPress != 0xEC
                 && HookHandle.Mouse_KeyPress != 0xED && HookHandle.Mouse_KeyPress != 0xEE
                 && HookHandle.Mouse_KeyPress != 0xFF)
                {
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as String) + " ";
                    HookHandle.Mouse_isdown = true;
                    if (HookHandle.Mouse_tempKeyPress != HookHandle.Mouse_KeyPress)
                    {
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount++;
                    }
                    else HookHandle.Mouse_showString = false;
                    HookHandle.Mouse_Buttondown = true;
                }
            }
            else
              if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                HookHandle.Mouse_KeyRelease = KeyDataFromHook.vkCode;
                if (HookHandle.Mouse_KeyPress != 0x5D && HookHandle.Mouse_KeyPress != 0xC1
                  && HookHandle.Mouse_KeyPress != 0xEB && HookHandle.Mouse_KeyPress != 0xEC
                  && HookHandle.Mouse_KeyPress != 0xED && HookHandle.Mouse_KeyPress != 0xEE
                    && HookHandle.Mouse_KeyPress != 0xFF)
                {
                    HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as String) + " ";
                    HookHandle.Mouse_isdown = false;
                    if (HookHandle.Mouse_tempKeyRelease != HookHandle.Mouse_KeyRelease)
                    {
                        HookHandle.Mouse_showString = true;
                    }
                    else HookHandle.Mouse_showString = false;
                    HookHandle.Mouse_Buttondown = false;
                    HookHandle.Mouse_PressCount--;
                }
            }

            if (HookHandle.Mouse_showString)
            {
                // Most keys are named and coded from the hardware scan code; the listed scan codes
                // go through the virtual-key lookup instead.
                switch (KeyDataFromHook.scanCode)
                {
                    case 0x1:
                    case 0x37:  //Special case 1
                    case 0x47:
                    case 0x48:
                    case 0x49:  //Special case 2
                    case 0x4B:
                    case 0x4D:
                    case 0x4F:
                    case 0x50:
                    case 0x51:
                    case 0x52:
                    case 0x53:  //Special case 3
                        HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(KeyDataFromHook.vkCode);
                        HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM41.MaxMacroNumber;
                        HookHandle.GM41HIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(KeyDataFromHook.vkCode);
                        break;
                    default:
                        HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromPS2(KeyDataFromHook.scanCode);
                        HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM41.MaxMacroNumber;
                        HookHandle.GM41HIDCode = (byte)DataCenter._MainWindow.Scan2Hid.TransfromHID_PS2(KeyDataFromHook.scanCode);
                        break;
                }
                // record the step
                if (HookHandle.Mouse_isdown)
                {
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                }
                else
                {
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                }
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }
            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }

        /// <summary>
        /// Appends one step when a hook set Mouse_showString, clearing the flag first so each event
        /// is added once. The delay is the time since the previous step in record mode (0 for the
        /// first) or, in assign mode, the typed delay for presses and 0 for releases; it is rounded
        /// down to a multiple of 10 and capped at 16000 ms, e.g. 1237 ms becomes 1230. Recording
        /// stops at MaxMacroCount steps.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Mouse_showString)
            {
                HookHandle.Mouse_showString = false;
                double pp = 0;
                DataCenter._MainWindow.endTime = DateTime.Now;

                if (RadioButton_RecordDelayTime.IsChecked == true)
                {
                    if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        pp = 0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else
                    {
                        pp = Math.Floor((DataCenter._MainWindow.endTime - DataCenter._MainWindow.beginTime).TotalMilliseconds);
                    }
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // An empty delay box is set to "0" and this step gets delay 0.
                    if (TextBox_AssignDelayTime.Text == "")
                    {
                        TextBox_AssignDelayTime.Text = "0";
                    }
                    else if (HookHandle.Mouse_bFirstKeyRecord)
                    {
                        pp = 0;
                        HookHandle.Mouse_bFirstKeyRecord = false;
                    }
                    else if (HookHandle.Mouse_isdown)
                    {
                        pp = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                    }
                    else
                    {
                        pp = 0;
                    }
                }

                // beginTime is reset on every recorded step, so each measured delay is the gap
                // since the previous step.
                DataCenter._MainWindow.beginTime = DateTime.Now;

                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // The index is the step's 1-based position in the list view, which shows this same
                // list.
                HookHandle.MacroOneStep_Mouse.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Mouse) + 1;

                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;

                HookHandle.MacroOneStep_Mouse._delaytime = Convert.ToInt32(pp) - Convert.ToInt32(pp % 10);
                if (HookHandle.MacroOneStep_Mouse._delaytime >= 16000)
                    HookHandle.MacroOneStep_Mouse._delaytime = 16000;
                HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM41HIDCode;
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Mouse);

                // The four strings per step keep the same order as ShowMacro writes: index, text,
                // delay, code.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());

                HookHandle.Mouse_MacroCount++;

                HookHandle.MacroOneStep_Mouse = null;

                // A limit of 0 or less means no cap. Reaching it sets Mouse_MacroStop before
                // unchecking, so the Unchecked handler removes the hooks even when the last input
                // was a key.
                if ((MaxMacroCount > 0) && (HookHandle.Mouse_MacroCount >= MaxMacroCount))
                {
                    HookHandle.Mouse_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                    DataCenter._MainWindow._content.Text = (this.TryFindResource("T_String_MaxMacro") as String) + " " + MaxMacroCount.ToString();
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Starts recording only when the checkbox was toggled by a pointer, not the keyboard. It
        /// loads the key-name table for the input language, locks the controls that could change
        /// the macro or profile, clears both step lists, resets the count and first-step flag, and
        /// installs the low-level keyboard and mouse hooks whose callbacks feed ShowMacroList.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            if (!(InputManager.Current.MostRecentInputDevice is KeyboardDevice))
            {
                try
                {
                    if (Inputcheck.IsGermanInputLanguage())
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                    }
                    else if (Inputcheck.IsUKInputLanguage())
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                    }
                    else
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML();
                    }
                }
                catch (Exception ee)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", ee);
                }

                _Border.Visibility = Visibility.Visible;
                Macro_Apply.IsEnabled = false;
                Button_Default.IsEnabled = false;
                ProfileModule.Button_Rename.IsEnabled = false;
                HookHandle.Mouse_MacroStop = false;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                HookHandle.Mouse_bFirstKeyRecord = true;

                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The hook delegates are kept in HookHandle fields so they stay referenced
                    // while the hooks are installed; the returned handles are what
                    // CheckBox_MacroRecord_Unchecked passes to UnhookWindowsHookEx.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    HookHandle.m_MsHookProc = new HookHandle.HookProc(MouseHookProc);
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                    HookHandle.m_MsHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_MOUSE_LL, HookHandle.m_MsHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }
                RadioButton_RecordDelayTime.IsEnabled = false;
                RadioButton_AssignDelayTime.IsEnabled = false;
                TextBox_AssignDelayTime.IsEnabled = false;
            }
        }

        /// <summary>
        /// An uncheck made from the keyboard during recording is reverted by checking the box
        /// again, so the hooks keep running; any other uncheck, including the stop at the step
        /// limit or on unload, removes both hooks, zeroes their handles and unlocks the controls.
        /// </summary>
        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && !(HookHandle.Mouse_MacroStop))
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                _Border.Visibility = Visibility.Collapsed;
                Macro_Apply.IsEnabled = true;
                Button_Default.IsEnabled = true;
                ProfileModule.Button_Rename.IsEnabled = true;
                HookHandle.Mouse_MacroCount = 0;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                TextBox_AssignDelayTime.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                HookHandle.m_KbdHookHandle = 0;
                HookHandle.UnhookWindowsHookEx(HookHandle.m_MsHookHandle);
                HookHandle.m_MsHookHandle = 0;
                RadioButton_RecordDelayTime.IsEnabled = true;
                RadioButton_AssignDelayTime.IsEnabled = true;
                TextBox_AssignDelayTime.IsEnabled = true;
                Button_Macro_Import.IsEnabled = true;
                Button_Macro_Export.IsEnabled = true;
            }
        }

        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking into the delay box selects assign-delay mode.
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Keeps the assigned delay within 0..16000: empty becomes "0", larger values become
        /// "16000", and text Convert.ToInt32 rejects, e.g. a number too long for an int, is logged
        /// and reset to "0". Each rewrite raises TextChanged again, which then leaves the value as
        /// it is.
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (TextBox_AssignDelayTime.Text == "")
                {
                    TextBox_AssignDelayTime.Text = "0";
                }
                else if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 16000)
                {
                    TextBox_AssignDelayTime.Text = "16000";
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Error" + ex.Message);
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);

                TextBox_AssignDelayTime.Text = "0";
            }
        }

        /// <summary>
        /// Closes the macro editor and restores the layout, then packs the steps into MacroData
        /// with GM41_MacroData and copies all 20 x 40 bytes into the buffer for the current button:
        /// Temp_ButtonNumber 0xB0..0xB4 select MacroData_temp1..MacroData_temp5, and any other
        /// value leaves the buffers unchanged.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            Panel.SetZIndex(ProfileModule, Zindex_temp);
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            MacroModule.Visibility = Visibility.Visible;
            GM41_MacroData();

            if (DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber == 0xb0)
            {
                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41.MacroData_temp1[i][j] = DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber == 0xb1)
            {
                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41.MacroData_temp2[i][j] = DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber == 0xb2)
            {
                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41.MacroData_temp3[i][j] = DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber == 0xb3)
            {
                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41.MacroData_temp4[i][j] = DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM41.Temp_ButtonNumber == 0xb4)
            {
                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41.MacroData_temp5[i][j] = DataCenter._MainWindow.Device_Mouse_GM41.MacroData[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Button_Back_Click runs first, so the editor is closed and MacroData holds the edited
        /// steps before ApplyMacro starts; Thread_Macro's null check allows one apply at a time.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            Button_Back_Click(null, null);
            if (Thread_Macro == null)
            {
                Thread_Macro = new Thread(ApplyMacro);
                Thread_Macro.Start();
            }
        }

        /// <summary>
        /// On the UI thread, once CheckButtonL passes, an earlier macro on this button is disabled,
        /// the steps packed again, the button bound with SetMacroIndex and the bytes sent with
        /// SetMacroData, then saved. The slot's committed code is recorded as its current macro
        /// before GetButtonData refreshes ButtonData. Either way the editor views close, and after
        /// 100 ms the page is enabled and Thread_Macro cleared.
        /// </summary>
        private void ApplyMacro()
        {
            this.Dispatcher.Invoke(() =>
            {
                if (CheckButtonL())
                {
                    // ButtonNumber 176..180 gives slot 0..4 for the per-slot arrays, while
                    // DisableMacro and SetMacroIndex receive the full code.
                    byte ButtonNumber = (byte)(DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber % 176);
                    DataCenter._MainWindow.Device_Mouse_GM41.EnableRemoteControl();
                    if (DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_CurrentMacro[ButtonNumber] != 0xFF)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41.DisableMacro(DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber);
                        DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_CurrentMacro[ButtonNumber] = 0xFF;
                    }
                    GM41_MacroData();
                    DataCenter._MainWindow.Device_Mouse_GM41.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_GM41.ButtonNumber);
                    DataCenter._MainWindow.Device_Mouse_GM41.SetMacroData();
                    DataCenter._MainWindow.Device_Mouse_GM41.Save();
                    DataCenter._MainWindow.Device_Mouse_GM41.ButtonData_CurrentMacro[ButtonNumber] = DataCenter._MainWindow.Device_Mouse_GM41.ButtonData[ButtonNumber];
                    DataCenter._MainWindow.Device_Mouse_GM41.GetButtonData();
                    DataCenter._MainWindow.Device_Mouse_GM41.DisableRemoteControl();
                    UIButtonStringChange();
                    MacroModule.CheckBox_RenameMacro.Visibility = Visibility.Visible;

                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    Panel.SetZIndex(ProfileModule, Zindex_temp);
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                    Macro_Apply.Visibility = Visibility.Collapsed;
                    Button_Apply.Visibility = Visibility.Visible;
                }
                else
                {
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    Panel.SetZIndex(ProfileModule, Zindex_temp);
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                    Macro_Apply.Visibility = Visibility.Collapsed;
                    Button_Apply.Visibility = Visibility.Visible;
                }
            });
            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync(() =>
            {
                Canvas_PopContent.IsEnabled = true;
                Thread_Macro.Abort();
                Thread_Macro = null;
            });
        }
        #endregion
        #region Reset_func
        /// <summary>
        /// Shows the loading overlay, closes the macro editor through Button_Back_Click if it is
        /// open, pauses polling and starts ResetClick on an above-normal-priority worker, one at a
        /// time through Thread_Reset.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                Button_Back_Click(sender, e);

            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Reset == null)
            {
                Thread_Reset = new Thread(ResetClick);
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
        }

        private Thread Thread_Reset;
        /// <summary>
        /// Resets the device on the worker thread, then on the UI thread resets every stored name
        /// to empty and every shown name to its default, saves them, and reselects profile 0 so the
        /// page reloads from the device. After 100 ms the Buttons tab is selected, the page
        /// enabled, polling resumed and the overlay hidden.
        /// </summary>
        private void ResetClick()
        {
            DataCenter._MainWindow.Device_Mouse_GM41.Reset();
            this.Dispatcher.Invoke(() =>
            {
                ComboBox_DPIButton.SelectedIndex = 0;
                ComboBox_Multimedia.SelectedIndex = 0;

                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    Panel.SetZIndex(ProfileModule, Zindex_temp);
                }

                // Unchecking the selected button radio lets the later IsChecked = true on button 1
                // raise Checked again.
                radioButton_Checked.IsChecked = false;
                ProfileModule.ComboBox_Profile.ItemsSource = null;
                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.ProfileName.Length; i++)
                    DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.ProfileName[i] = "";
                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.ProfileName.Length; i++)
                    DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.ProfileName[i] = (this.TryFindResource("T_String_Profile_") as String) + " " + (i + 1).ToString();

                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName.Length; i++)
                    DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName[i] = "";
                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName.Length; i++)
                    DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName[i] = (this.TryFindResource("T_String_Macro_") as String) + " " + (i + 1).ToString();

                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName.Length; i++)
                    DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName_2[i] = "";
                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_2.Length; i++)
                    DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_2[i] = (this.TryFindResource("T_String_Macro_") as String) + " " + (i + 1).ToString();

                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName.Length; i++)
                    DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData.MacroName_3[i] = "";
                for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_3.Length; i++)
                    DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName_3[i] = (this.TryFindResource("T_String_Macro_") as String) + " " + (i + 1).ToString();

                NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData);

                // Going through -1 makes the combo report a change to index 0 even when it already
                // showed profile 0; -1 itself fails the profile handler's 0..2 guard.
                bReset = true;
                ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.ProfileName;
                ProfileModule.ComboBox_Profile.SelectedIndex = -1;
                ProfileModule.ComboBox_Profile.SelectedIndex = 0;
                // bReset is raised again before the macro combo is rebuilt, so that rebuild
                // assigns no macro to the current button.
                bReset = true;
                MacroModule.ComboBox_MacroSwitch.ItemsSource = null;
                MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM41.DeviceNameData_Show.MacroName.Take(20).ToList();
                MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
                bReset = false;
            });
            Thread.Sleep(100);
            this.Dispatcher.InvokeAsync(() =>
            {
                RadioButton_Buttons.IsChecked = true;
                Canvas_PopContent.IsEnabled = true;
                ReadFeedbackData = true;
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                Thread_Reset.Abort();
                Thread_Reset = null;
            });
        }

        /// <summary>
        /// Steps the selection one item per wheel event without opening the list: up moves to the
        /// previous item, down to the next, stopping at either end. Marking it handled keeps the
        /// wheel from also scrolling the page.
        /// </summary>
        private void ComboBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox Combo = sender as ComboBox;

            int nCurIndex = Combo.SelectedIndex;
            int nCount = Combo.Items.Count - 1;

            if (e.Delta > 0) // zoom in / up
            {
                if (nCurIndex > 0)
                    Combo.SelectedIndex--;
            }
            else if (e.Delta < 0) //zoom out / down
            {
                if (nCurIndex < nCount)
                    Combo.SelectedIndex++;
            }
            e.Handled = true;
        }

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Blocks the UI thread for 200 ms each time the step list's selection changes.
            Thread.Sleep(200);
        }

        /// <summary>
        /// Registered with handledEventsToo in ListView_MacroSetting_Loaded, so it runs even after
        /// the list view has handled the wheel; it scrolls sss by the raw delta, e.g. one notch of
        /// -120 moves the offset down 120.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            var newE = (MouseWheelEventArgs)e;
            double yy = newE.Delta;
            double yofst = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(yofst - yy);
        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void testBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter sends the box text to the device through send and clears the box; DPI polling
            // is stopped first and stays off until another handler turns it back on.
            if (e.Key == Key.Return)
            {
                ReadFeedbackData = false;
                DataCenter._MainWindow.Device_Mouse_GM41.send(testBox.Text);
                testBox.Text = "";
            }
        }

        #endregion

        #region effect_func
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            // Swaps the "ms" label between selected and normal styles with the assign-delay radio.
            Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }

        private void ComboBox_PollingRateSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same wheel stepping as ComboBox_PreviewMouseWheel, for the polling-rate combo.
            ComboBox Combo = sender as ComboBox;

            int nCurIndex = Combo.SelectedIndex;
            int nCount = Combo.Items.Count - 1;

            if (e.Delta > 0) { // zoom in / up
                if (nCurIndex > 0)
                    Combo.SelectedIndex--;
            }
            else if (e.Delta < 0) { //zoom out / down
                if (nCurIndex < nCount)
                    Combo.SelectedIndex++;
            }
            e.Handled = true;
        }

        private void ComboBox_LiftSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same wheel stepping as ComboBox_PreviewMouseWheel, for the lift combo.
            ComboBox Combo = sender as ComboBox;

            int nCurIndex = Combo.SelectedIndex;
            int nCount = Combo.Items.Count - 1;

            if (e.Delta > 0)
            { // zoom in / up
                if (nCurIndex > 0)
                    Combo.SelectedIndex--;
            }
            else if (e.Delta < 0)
            { //zoom out / down
                if (nCurIndex < nCount)
                    Combo.SelectedIndex++;
            }
            e.Handled = true;
        }

        /// <summary>
        /// While true, ChangeProfile returns at once; UILoadDataFromProfile_DPI holds it for the
        /// duration of its updates.
        /// </summary>
        bool bFeedback = false;
        /// <summary>
        /// Makes stage index (0..4) the active DPI stage. It returns early while bFeedback or
        /// firstload is set; otherwise it stages the level in DPILevel_temp and DPILevel_cur, sends
        /// it with SetDPILevel and Save on a Task.Run thread, refreshes the DPI display and sets
        /// DPILevel so Illumination sees no pending change.
        /// </summary>
        void ChangeProfile(int index)
        {
            if (bFeedback) return;
            if (firstload) return;
            DataCenter._MainWindow.WriteLog("========================================================");
            DataCenter._MainWindow.WriteLog("DPI Level Change : " + index);
            DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_temp = (byte)index;
            DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_cur = (byte)index;

            // The device write runs on a pool thread and is not awaited, so the display refresh
            // below can run before the device has the new level.
            Task.Run(() =>
            {
                DataCenter._MainWindow.Device_Mouse_GM41.EnableRemoteControl();
                DataCenter._MainWindow.Device_Mouse_GM41.SetDPILevel();
                DataCenter._MainWindow.Device_Mouse_GM41.Save();
                DataCenter._MainWindow.Device_Mouse_GM41.DisableRemoteControl();
            });

            UILoadDataFromProfile_DPI();

            DataCenter._MainWindow.Device_Mouse_GM41.DPILevel = DataCenter._MainWindow.Device_Mouse_GM41.DPILevel_temp;
            DataCenter._MainWindow.WriteLog("Finish");
        }



        private void RadioButton_DPI_1_Checked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_12.Visibility = Visibility.Hidden;
            ChangeProfile(0);
        }

        private void RadioButton_DPI_1_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_Line_12.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_DPI_2_Checked(object sender, RoutedEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_12.Visibility = Visibility.Hidden;
            DPI_Line_23.Visibility = Visibility.Hidden;
            ChangeProfile(1);
        }

        private void RadioButton_DPI_2_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_1.IsChecked == false)
            {
                DPI_Line_12.Visibility = Visibility.Visible;
            }
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_Line_23.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_DPI_3_Checked(object sender, RoutedEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_23.Visibility = Visibility.Hidden;
            DPI_Line_34.Visibility = Visibility.Hidden;
            ChangeProfile(2);
        }

        private void RadioButton_DPI_3_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_Line_23.Visibility = Visibility.Visible;
            }
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_Line_34.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_DPI_4_Checked(object sender, RoutedEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_34.Visibility = Visibility.Hidden;
            DPI_Line_45.Visibility = Visibility.Hidden;
            ChangeProfile(3);
        }

        private void RadioButton_DPI_4_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_Line_34.Visibility = Visibility.Visible;
            }
            if (RadioButton_DPI_5.IsChecked == false)
            {
                DPI_Line_45.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_DPI_5_Checked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
            ChangeProfile(4);
        }

        private void RadioButton_DPI_5_Unchecked(object sender, RoutedEventArgs e)
        {
            DPI_5_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_Line_45.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_DPI_5_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover shows the same highlight as selection and hides the adjacent separators.
            DPI_5_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_4_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_4_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_45.Visibility = Visibility.Hidden;
            DPI_Line_34.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_3_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_3_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_34.Visibility = Visibility.Hidden;
            DPI_Line_23.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_2_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_2_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_23.Visibility = Visibility.Hidden;
            DPI_Line_12.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_1_MouseEnter(object sender, MouseEventArgs e)
        {
            DPI_1_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Press");
            DPI_Line_12.Visibility = Visibility.Hidden;
        }

        private void RadioButton_DPI_1_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving restores the normal look only for an unchecked stage, and restores a
            // separator only when the neighbour is neither checked nor under the pointer.
            if (RadioButton_DPI_1.IsChecked == false)
            {
                DPI_1_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_2.IsChecked == false && RadioButton_DPI_2.IsMouseOver == false)
                {
                    DPI_Line_12.Visibility = Visibility.Visible;
                }
            }
        }

        private void RadioButton_DPI_2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_2.IsChecked == false)
            {
                DPI_2_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_1.IsChecked == false && RadioButton_DPI_1.IsMouseOver == false)
                {
                    DPI_Line_12.Visibility = Visibility.Visible;
                }
                if (RadioButton_DPI_3.IsChecked == false && RadioButton_DPI_3.IsMouseOver == false)
                {
                    DPI_Line_23.Visibility = Visibility.Visible;
                }
            }
        }

        private void RadioButton_DPI_3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_3.IsChecked == false)
            {
                DPI_3_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_2.IsChecked == false && RadioButton_DPI_2.IsMouseOver == false)
                {
                    DPI_Line_23.Visibility = Visibility.Visible;
                }
                if (RadioButton_DPI_4.IsChecked == false && RadioButton_DPI_4.IsMouseOver == false)
                {
                    DPI_Line_34.Visibility = Visibility.Visible;
                }
            }
        }

        private void RadioButton_DPI_4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_4.IsChecked == false)
            {
                DPI_4_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_3.IsChecked == false && RadioButton_DPI_3.IsMouseOver == false)
                {
                    DPI_Line_34.Visibility = Visibility.Visible;
                }
                if (RadioButton_DPI_5.IsChecked == false && RadioButton_DPI_5.IsMouseOver == false)
                {
                    DPI_Line_45.Visibility = Visibility.Visible;
                }
            }
        }

        private void RadioButton_DPI_5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RadioButton_DPI_5.IsChecked == false)
            {
                DPI_5_BG.Background = (SolidColorBrush)this.TryFindResource("Color_GG_MouseDPI_RadioButton_background_Nor");
                if (RadioButton_DPI_4.IsChecked == false && RadioButton_DPI_4.IsMouseOver == false)
                {
                    DPI_Line_45.Visibility = Visibility.Visible;
                }
            }
        }

        private void Slider_DPI_All_NEW_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The text box can still be null while the XAML loads, if the slider's value is set
            // before the box exists. Slider value v shows as v * 100, e.g. 32 shows 3200.
            if (DPI_All_SliderValue != null)
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
        }

        private void DPI_All_SliderValue_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Commits the typed DPI (Enter and LostFocus): empty text takes the slider's value, other text is
        /// clamped to 100..26000 and set on the slider. A value that cannot be parsed is logged under
        /// functionName.
        /// </summary>
        private void CommitDpiText(string functionName)
        {
            try
            {
                if (string.IsNullOrEmpty(DPI_All_SliderValue.Text))
                {
                    DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
                }
                else
                {
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) > 26000)
                    {
                        DPI_All_SliderValue.Text = "26000";
                    }
                    if (Convert.ToInt32(DPI_All_SliderValue.Text) < 100)
                    {
                        DPI_All_SliderValue.Text = "100";
                    }
                }
                // Integer division drops the last two digits, e.g. "1250" gives 12 and the
                // slider's ValueChanged then shows 1200; the slider itself keeps its value within
                // its 1..160 range.
                Slider_DPI_All_NEW.Value = (Convert.ToInt32(DPI_All_SliderValue.Text) / 100);
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(functionName, ex);
            }
        }

        private void DPI_All_SliderValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the typed value, and marking it handled keeps the key from reaching
            // the text box.
            if (e.Key == Key.Return) //ENTER
            {
                e.Handled = true;
                CommitDpiText("DPI_All_SliderValue_PreviewKeyDown");
            }
        }

        private void DPI_All_SliderValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+"); //Only Number
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Places Caret_DPI at the caret's location in the box, skipping any axis the box reports
        /// as infinite before it has layout.
        /// </summary>
        private void MoveCustomCaret_DPI()
        {
            Point posCaret = DPI_All_SliderValue.GetRectFromCharacterIndex(DPI_All_SliderValue.CaretIndex).Location;
            if (!Double.IsInfinity(posCaret.X))
            {
                Canvas.SetLeft(Caret_DPI, posCaret.X);
            }
            if (!Double.IsInfinity(posCaret.Y))
            {
                Canvas.SetTop(Caret_DPI, posCaret.Y);
            }
        }

        private void DPI_All_SliderValue_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_DPI();
        }

        private void DPI_All_SliderValue_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_DPI.Visibility = Visibility.Visible;
        }

        private void DPI_All_SliderValue_LostFocus(object sender, RoutedEventArgs e)
        {
            Caret_DPI.Visibility = Visibility.Collapsed;
            CommitDpiText("DPI_All_SliderValue_LostFocus");
        }

        private void DPI_ALL_Down_Click(object sender, RoutedEventArgs e)
        {
            // The buttons step the slider by one, i.e. 100 DPI, and stay within DPI_min..DPI_Max.
            if (Slider_DPI_All_NEW.Value > DPI_min)
                Slider_DPI_All_NEW.Value = Slider_DPI_All_NEW.Value - 1;
        }

        private void DPI_ALL_UP_Click(object sender, RoutedEventArgs e)
        {
            if (Slider_DPI_All_NEW.Value < DPI_Max)
            Slider_DPI_All_NEW.Value = Slider_DPI_All_NEW.Value + 1;
        }

        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            // Only a button whose Tag is "Sensor" toggles Sensor_Hint.
            if ((sender as Button).Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = Visibility.Visible;
            }
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if ((sender as Button).Tag.Equals("Sensor"))
            {
                Sensor_Hint.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Walks up the visual tree from child and returns the first ancestor of type T, or null
        /// when there is none; an exception is logged and also returns null.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                while (parentObject != null && !(parentObject is T))
                {
                    parentObject = VisualTreeHelper.GetParent(parentObject);
                }

                return parentObject as T;
            }
            catch (Exception ee)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("FindParent", ee);
                return null;
            }
        }

        /// <summary>
        /// Hands the wheel to the enclosing ScrollViewer once the inner one is at its end in the
        /// scroll direction; until then the inner viewer scrolls normally. The parent moves by a
        /// third of the delta, e.g. -120 moves it 40 down.
        /// </summary>
        private void sss_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                if (sender is ScrollViewer)
                {
                    var childs = (ScrollViewer)sender;

                    if (childs != null)
                    {
                        double offset = childs.VerticalOffset;
                        double maxOffset = childs.ScrollableHeight;

                        bool isScrollingDown = e.Delta < 0;
                        bool isScrollingUp = e.Delta > 0;
                        // The inner viewer can still move in this direction, so the event is left
                        // to it.
                        if ((isScrollingDown && offset < maxOffset) || (isScrollingUp && offset > 0))
                        {
                            return;
                        }

                        var parent = FindParent<ScrollViewer>(childs);

                        if (parent != null)
                        {
                            parent.ScrollToVerticalOffset(parent.VerticalOffset - e.Delta / 3);
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("sss_PreviewMouseWheel", ee);
            }
        }
        #endregion
    }
}
