/*
 * Keeps the two gamepad macro slots, M1 and M2, consistent across the current profile, two
 * in-memory step lists and the macro list views of the GC300W page. SyncModel copies each slot's
 * active steps from the profile into macroKeySteps or macroKeySteps_M2 and rebuilds the matching
 * ListView. SetM1Macro and SetM2Macro copy those lists back into the profile. StartRecord polls up
 * to four XInput controllers through SharpDX and turns button presses, stick directions and
 * trigger pulls into steps with hold times and delays, adding rows as it records. Rows are built
 * on the page's dispatcher, and inputs are matched to steps through four key maps whose keys are
 * boxed values of four different enum types.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels;
using TELBELIO.PELRAVEL.NextGeneration.Core.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using SharpDX.XInput;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear.PELRAVELGamePadModels
{
    /// <summary>
    /// One instance serves both slots; every method that takes a "M1"/"M2" string uses it to choose
    /// between the two step lists and the two sets of page controls.
    /// </summary>
    public class MacroViewModel : BaseModel, IDisposable
    {
        /// <summary>
        /// Both properties read the AppServices singleton on every access, so each method works on
        /// whatever profile is current at the moment it runs, not the one present at construction.
        /// </summary>
        public DeviceProxyService Proxy => AppServices.Instance.DeviceProxyService;
        public ProfileInfo Profile => AppServices.Instance.CurrentProfile;
        /// <summary>
        /// Working copy of the M1 steps, filled by SyncModel from the profile or by a recording,
        /// and read by SetM1Macro; it is created lazily with room for 32 steps, so it can be null
        /// until SyncModel or StartRecord has run for M1.
        /// </summary>
        public List<ControlProfile.MacroProfile.MacroStepInfo> macroKeySteps;
        /// <summary>
        /// Same role as macroKeySteps, but for M2, filled and read by the M2 branches of SyncModel,
        /// StartRecord and SetM2Macro.
        /// </summary>
        public List<ControlProfile.MacroProfile.MacroStepInfo> macroKeySteps_M2;
        public ICommand ClearM1MacroCommand { get; }
        public ICommand SetM1MacroCommand { get; }
        public ICommand SetM1MacroExecOnceCommand { get; }
        public ICommand SetM1MacroExec3TimesCommand { get; }
        public ICommand SetM1MacroExecInLoopCommand { get; }
        public ICommand ClearM2MacroCommand { get; }
        public ICommand SetM2MacroCommand { get; }

        /// <summary>
        /// Maps each recordable input to the key name stored in a profile step's KeyName; recording
        /// writes these names and SyncModel looks them up in reverse. Keys are boxed enums, and a
        /// boxed enum only equals a value of the same enum type, so LeftThumbStickFlags.Up,
        /// RightThumbStickFlags.Up and TriggerFlags.Left are separate entries although all three
        /// have the value 1. It holds 32 entries: 14 buttons, 8 directions per stick and 2
        /// triggers.
        /// </summary>
        public Dictionary<object, string> XInputKeyMaps = new Dictionary<object, string>()
        {
            {GamepadButtonFlags.Y, "TRI"},
            {GamepadButtonFlags.B, "CIR"},
            {GamepadButtonFlags.A, "CRO"},
            {GamepadButtonFlags.X, "SQU"},
            {GamepadButtonFlags.LeftShoulder, "L1"},
            {GamepadButtonFlags.RightShoulder, "R1"},
            {GamepadButtonFlags.Back, "SEL"},
            {GamepadButtonFlags.Start, "STA"},
            {GamepadButtonFlags.LeftThumb, "L3"},
            {GamepadButtonFlags.RightThumb, "R3"},
            {GamepadButtonFlags.DPadUp, "Up"},
            {GamepadButtonFlags.DPadDown, "Down"},
            {GamepadButtonFlags.DPadLeft, "Left"},
            {GamepadButtonFlags.DPadRight, "Right"},
            {LeftThumbStickFlags.Up, "LSUp"},
            {LeftThumbStickFlags.Down, "LSDown"},
            {LeftThumbStickFlags.Left, "LSLeft"},
            {LeftThumbStickFlags.Right, "LSRight"},
            {LeftThumbStickFlags.LeftUp, "LSUpLeft"},
            {LeftThumbStickFlags.RightUp, "LSUpRight"},
            {LeftThumbStickFlags.LeftDown, "LSDownLeft"},
            {LeftThumbStickFlags.RightDown, "LSDownRight"},
            {RightThumbStickFlags.Up, "RSUp"},
            {RightThumbStickFlags.Down, "RSDown"},
            {RightThumbStickFlags.Left, "RSLeft"},
            {RightThumbStickFlags.Right, "RSRight"},
            {RightThumbStickFlags.LeftUp, "RSUpLeft"},
            {RightThumbStickFlags.RightUp, "RSUpRight"},
            {RightThumbStickFlags.LeftDown, "RSDownLeft"},
            {RightThumbStickFlags.RightDown, "RSDownRight"},
            {TriggerFlags.Left, "L2"},
            {TriggerFlags.Right, "R2"}
        };
        /// <summary>
        /// User-facing label for each of the same 32 keys; the labels are all distinct, which lets
        /// AddStepDisplay find a key again from its label alone.
        /// </summary>
        public Dictionary<object, string> XInputKeyMaps_Show = new Dictionary<object, string>()
        {
            {GamepadButtonFlags.Y, "Y"},
            {GamepadButtonFlags.B, "B"},
            {GamepadButtonFlags.A, "A"},
            {GamepadButtonFlags.X, "X"},
            {GamepadButtonFlags.LeftShoulder, "LB"},
            {GamepadButtonFlags.RightShoulder, "RB"},
            {GamepadButtonFlags.Back, "Back"},
            {GamepadButtonFlags.Start, "Start"},
            {GamepadButtonFlags.LeftThumb, "Left Stick"},
            {GamepadButtonFlags.RightThumb, "Right Stick"},
            {GamepadButtonFlags.DPadUp, "Up"},
            {GamepadButtonFlags.DPadDown, "Down"},
            {GamepadButtonFlags.DPadLeft, "Left"},
            {GamepadButtonFlags.DPadRight, "Right"},
            {LeftThumbStickFlags.Up, "Left Stick Up"},
            {LeftThumbStickFlags.Down, "Left Stick Down"},
            {LeftThumbStickFlags.Left, "Left Stick Left"},
            {LeftThumbStickFlags.Right, "Left Stick Right"},
            {LeftThumbStickFlags.LeftUp, "Left Stick UpLeft"},
            {LeftThumbStickFlags.RightUp, "Left Stick UpRight"},
            {LeftThumbStickFlags.LeftDown, "Left Stick DownLeft"},
            {LeftThumbStickFlags.RightDown, "Left Stick DownRight"},
            {RightThumbStickFlags.Up, "Right Stick Up"},
            {RightThumbStickFlags.Down, "Right Stick Down"},
            {RightThumbStickFlags.Left, "Right Stick Left"},
            {RightThumbStickFlags.Right, "Right Stick Right"},
            {RightThumbStickFlags.LeftUp, "Right Stick UpLeft"},
            {RightThumbStickFlags.RightUp, "Right Stick UpRight"},
            {RightThumbStickFlags.LeftDown, "Right Stick DownLeft"},
            {RightThumbStickFlags.RightDown, "Right Stick DownRight"},
            {TriggerFlags.Left, "LT"},
            {TriggerFlags.Right, "RT"}
        };
        /// <summary>
        /// Image path shown in a step row for each input, 22 entries; Back, Start and the stick
        /// diagonals have no entry here, so AddStepDisplay cannot build a row for them.
        /// </summary>
        public Dictionary<object, string> XInputKeyMaps_Image = new Dictionary<object, string>()
        {
            {GamepadButtonFlags.A, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_a.png"},
            {GamepadButtonFlags.B, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_b.png"},
            {GamepadButtonFlags.X, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_x.png"},
            {GamepadButtonFlags.Y, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_y.png"},
            {GamepadButtonFlags.LeftShoulder, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_bumper.png"},
            {GamepadButtonFlags.RightShoulder, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_bumper.png"},
            {GamepadButtonFlags.LeftThumb, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_stick_click.png"},
            {GamepadButtonFlags.RightThumb, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_stick_click.png"},
            {GamepadButtonFlags.DPadUp, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_up.png"},
            {GamepadButtonFlags.DPadDown, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_down.png"},
            {GamepadButtonFlags.DPadLeft, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left.png"},
            {GamepadButtonFlags.DPadRight, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right.png"},
            {LeftThumbStickFlags.Up, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_stick_up.png"},
            {LeftThumbStickFlags.Down, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_stick_down.png"},
            {LeftThumbStickFlags.Left, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_stick_left.png"},
            {LeftThumbStickFlags.Right, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_stick_right.png"},
            {RightThumbStickFlags.Up, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_stick_up.png"},
            {RightThumbStickFlags.Down, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_stick_down.png"},
            {RightThumbStickFlags.Left, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_stick_left.png"},
            {RightThumbStickFlags.Right, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_stick_right.png"},
            {TriggerFlags.Left, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_trigger.png"},
            {TriggerFlags.Right, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_trigger.png"},
        };
        /// <summary>
        /// Highlighted image for the same 22 keys as XInputKeyMaps_Image, passed to each row as its
        /// selected-state image.
        /// </summary>
        public Dictionary<object, string> XInputKeyMaps_Image_Sel = new Dictionary<object, string>()
        {
            {GamepadButtonFlags.A, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_a_sel.png"},
            {GamepadButtonFlags.B, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_b_sel.png"},
            {GamepadButtonFlags.X, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_x_sel.png"},
            {GamepadButtonFlags.Y, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_y_sel.png"},
            {GamepadButtonFlags.LeftShoulder, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_bumper_sel.png"},
            {GamepadButtonFlags.RightShoulder, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_bumper_sel.png"},
            {GamepadButtonFlags.LeftThumb, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_stick_click_sel.png"},
            {GamepadButtonFlags.RightThumb, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_stick_click_sel.png"},
            {GamepadButtonFlags.DPadUp, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_up_sel.png"},
            {GamepadButtonFlags.DPadDown, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_down_sel.png"},
            {GamepadButtonFlags.DPadLeft, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_sel.png"},
            {GamepadButtonFlags.DPadRight, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_sel.png"},
            {LeftThumbStickFlags.Up, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_stick_up_sel.png"},
            {LeftThumbStickFlags.Down, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_stick_down_sel.png"},
            {LeftThumbStickFlags.Left, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_stick_left_sel.png"},
            {LeftThumbStickFlags.Right, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_stick_right_sel.png"},
            {RightThumbStickFlags.Up, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_stick_up_sel.png"},
            {RightThumbStickFlags.Down, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_stick_down_sel.png"},
            {RightThumbStickFlags.Left, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_stick_left_sel.png"},
            {RightThumbStickFlags.Right, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_stick_right_sel.png"},
            {TriggerFlags.Left, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_left_trigger_sel.png"},
            {TriggerFlags.Right, @"pack://application:,,,/UC_Gaming Gear;Component/Images/GamePad/GC300W/ic_right_trigger_sel.png"},
        };

        /// <summary>
        /// Plain sequential values rather than bit flags: a stick yields exactly one of these per
        /// poll, and the recorder treats a change of value as releasing the old direction and
        /// pressing the new one.
        /// </summary>
        public enum LeftThumbStickFlags
        {
            None = 0,  // Centered position
            Up = 1,    // Up direction
            Down = 2,  // Down direction
            Left = 3,  // Left direction
            Right = 4, // Right direction
            LeftUp = 5,    // Up-Left
            RightUp = 6,   // Up-Right
            LeftDown = 7,  // Down-Left
            RightDown = 8  // Down-Right
        }

        /// <summary>
        /// Separate type from LeftThumbStickFlags so that equal numeric values from the two sticks
        /// stay distinct keys in the dictionaries and in the timestamp table used while recording.
        /// </summary>
        public enum RightThumbStickFlags
        {
            None = 0,  // Centered position
            Up = 1,    // Up direction
            Down = 2,  // Down direction
            Left = 3,  // Left direction
            Right = 4, // Right direction
            LeftUp = 5,    // Up-Left
            RightUp = 6,   // Up-Right
            LeftDown = 7,  // Down-Left
            RightDown = 8  // Down-Right
        }
        /// <summary>
        /// Lets each trigger be handled like a digital button: None below the pull threshold, Left
        /// or Right at or above it.
        /// </summary>
        public enum TriggerFlags
        {
            None = 0,
            Left = 1,
            Right = 2
        }

        /// <summary>
        /// Needs DataCenter._MainWindow to exist already, because its GamePadType is read here
        /// without a null check.
        /// </summary>
        public MacroViewModel()
        {
            // Only the GC300W wireless pad gets an immediate sync; for every pad type the view is
            // refreshed again each time the proxy reports a loaded profile.
            if (DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.GC300W_wireless)
            {
                SyncModel();
            }
            Proxy.OnProfileLoaded += Proxy_OnProfileLoaded;
        }

        /// <summary>
        /// Runs whenever the proxy finishes loading a profile, so the macro page is rebuilt from
        /// the newly loaded data.
        /// </summary>
        private void Proxy_OnProfileLoaded()
        {
            SyncModel();
        }

        private Thread thread_XInput;
        /// <summary>
        /// Synchronize Model from profile
        /// </summary>
        public void SyncModel()
        {
            try
            {
                // With no current profile there is nothing to show; the page controls keep
                // whatever they displayed before.
                if (Profile == null)
                {
                    Logger.Warn("Profile is null, skip");
                    return;
                }

                #region 取得設定值

                // Creates the GC300W page when none exists yet, so the member accesses below have
                // an instance to work with.
                if(DataCenter._GC300W == null)
                {
                    DataCenter._GC300W = new UC_GC300W();
                }
                // Without the macros sub-page there are no controls to fill, and both slots are
                // skipped together, leaving the step lists untouched.
                if(DataCenter._GC300W.GC300W_Macros != null)
                {
                    // Invoke runs the block on the page's UI thread and waits for it, so all
                    // control updates for M1 finish before the M2 pass starts.
                    DataCenter._GC300W.GC300W_Macros.Dispatcher.Invoke(() =>
                    {
                        // The list view is cleared first in both branches, so a slot whose profile
                        // has no active steps ends up with an empty list.
                        DataCenter._GC300W.GC300W_Macros.M1_Macro_ListView.Items.Clear();
                        // ActiveStepCount, not the length of Steps, decides how many profile slots
                        // are read; ClearM1Macro relies on this by setting the count to 0 and
                        // leaving the step data in place.
                        if (Profile.M1.MacroKeyProfile.ActiveStepCount > 0)
                        {
                            // The list object is reused across syncs when it already exists; only
                            // its contents are replaced.
                            if (macroKeySteps == null)
                            {
                                macroKeySteps = new List<ControlProfile.MacroProfile.MacroStepInfo>(32);
                            }
                            else
                            {
                                macroKeySteps.Clear();
                            }
                            for (int i = 0; i < Profile.M1.MacroKeyProfile.ActiveStepCount; i++)
                            {
                                // Steps with a blank key name are skipped entirely: they get
                                // neither a row nor an entry in macroKeySteps.
                                if (!string.IsNullOrEmpty(Profile.M1.MacroKeyProfile.Steps[i].KeyName)
                                    && !string.IsNullOrWhiteSpace(Profile.M1.MacroKeyProfile.Steps[i].KeyName))
                                {
                                    // Reverse lookup by value: the loop finds the input whose
                                    // internal name equals the stored KeyName. If nothing matches,
                                    // _key keeps a value that is not a key of XInputKeyMaps_Show,
                                    // the lookup below throws, and the catch at the end of
                                    // SyncModel logs it, stopping the rest of the sync.
                                    object _key = "";
                                    foreach (object key in XInputKeyMaps.Keys)
                                    {
                                        if (XInputKeyMaps[key] == Profile.M1.MacroKeyProfile.Steps[i].KeyName)
                                        {
                                            _key = key;
                                            break;
                                        }
                                    }
                                    // The row number is the profile slot i + 1, so a skipped blank
                                    // step leaves a gap: three slots with a blank middle one show
                                    // rows 1 and 3 while macroKeySteps holds two steps.
                                    AddStepDisplay(
                                        "M1",
                                        i + 1,
                                        XInputKeyMaps_Show[_key],
                                        Profile.M1.MacroKeyProfile.Steps[i].HoldDurationInMs,
                                        Profile.M1.MacroKeyProfile.Steps[i].DelayInMs,
                                        false);

                                    // A fresh MacroStepInfo is built and only the key name, hold
                                    // time and delay are copied, so later edits to the list do not
                                    // write into the profile's Steps objects.
                                    var tempstepinfo = new ControlProfile.MacroProfile.MacroStepInfo();
                                    tempstepinfo.KeyName = Profile.M1.MacroKeyProfile.Steps[i].KeyName;
                                    tempstepinfo.HoldDurationInMs = Profile.M1.MacroKeyProfile.Steps[i].HoldDurationInMs;
                                    tempstepinfo.DelayInMs = Profile.M1.MacroKeyProfile.Steps[i].DelayInMs;
                                    macroKeySteps.Add(tempstepinfo);


                                   
                                }
                            }
                            // LoopCount picks the mode radio button: 1 selects single click, 255
                            // selects long press, and any other value selects loop time and shows
                            // the number, for example 3 from SetM1MacroExec3Times.
                            if (Profile.M1.MacroKeyProfile.LoopCount == 1)
                            {
                                DataCenter._GC300W.GC300W_Macros.M1_RadioButton_SingleClick.IsChecked = true;
                            }
                            else if (Profile.M1.MacroKeyProfile.LoopCount == 255)
                            {
                                DataCenter._GC300W.GC300W_Macros.M1_RadioButton_LongPress.IsChecked = true;
                            }
                            else
                            {
                                // Only this branch writes the loop-count text box; in the other
                                // two modes it keeps its previous text.
                                DataCenter._GC300W.GC300W_Macros.M1_RadioButton_LoopTime.IsChecked = true;
                                DataCenter._GC300W.GC300W_Macros.M1_TextBox_LoopTime.Text = Profile.M1.MacroKeyProfile.LoopCount.ToString();

                            }


                            // With at least one active step the "no macro" cover is hidden and the
                            // mode and action controls become usable.
                            DataCenter._GC300W.GC300W_Macros.M1_NoMacro_Cover.Visibility = Visibility.Hidden;
                            DataCenter._GC300W.GC300W_Macros.M1_RadioButton_SingleClick.IsEnabled = true;
                            DataCenter._GC300W.GC300W_Macros.M1_RadioButton_LongPress.IsEnabled = true;
                            DataCenter._GC300W.GC300W_Macros.M1_RadioButton_LoopTime.IsEnabled = true;
                            DataCenter._GC300W.GC300W_Macros.M1_Button_Macro_Export.IsEnabled = true;
                            DataCenter._GC300W.GC300W_Macros.M1_Button_Macro_Clear.IsEnabled = true;
                            // The chained assignment gives both text blocks the same style;
                            // TryFindResource yields null when the key is missing, which leaves
                            // both without a style.
                            DataCenter._GC300W.GC300W_Macros.M1_RadioButton_LongPress_Hint.Style = DataCenter._GC300W.GC300W_Macros.M1_TextBlock_LoopTime_Time.Style = (Style)DataCenter._GC300W.TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_nor");
                        }
                        else
                        {
                            // The list may never have been created if this slot has not been
                            // synced or recorded yet, hence the null check before clearing.
                            if (macroKeySteps != null)
                            {
                                macroKeySteps.Clear();
                            }

                            // An empty slot shows the cover and disables the same controls the
                            // other branch enables, keeping the two states symmetrical.
                            DataCenter._GC300W.GC300W_Macros.M1_NoMacro_Cover.Visibility = Visibility.Visible;
                            DataCenter._GC300W.GC300W_Macros.M1_RadioButton_SingleClick.IsEnabled = false;
                            DataCenter._GC300W.GC300W_Macros.M1_RadioButton_LongPress.IsEnabled = false;
                            DataCenter._GC300W.GC300W_Macros.M1_RadioButton_LoopTime.IsEnabled = false;
                            DataCenter._GC300W.GC300W_Macros.M1_Button_Macro_Export.IsEnabled = false;
                            DataCenter._GC300W.GC300W_Macros.M1_Button_Macro_Clear.IsEnabled = false;
                            DataCenter._GC300W.GC300W_Macros.M1_RadioButton_LongPress_Hint.Style = DataCenter._GC300W.GC300W_Macros.M1_TextBlock_LoopTime_Time.Style = (Style)DataCenter._GC300W.TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_Disable");


                        }
                    }
                    );
                    // The M2 pass repeats the M1 logic against the M2 controls, M2 profile entries
                    // and macroKeySteps_M2.
                    if (DataCenter._GC300W.GC300W_Macros != null)
                    {
                        DataCenter._GC300W.GC300W_Macros.Dispatcher.Invoke(() =>
                        {
                            DataCenter._GC300W.GC300W_Macros.M2_Macro_ListView.Items.Clear();
                            // As for M1, only the first ActiveStepCount profile slots are read for
                            // M2.
                            if (Profile.M2.MacroKeyProfile.ActiveStepCount > 0)
                            {
                                if (macroKeySteps_M2 == null)
                                {
                                    macroKeySteps_M2 = new List<ControlProfile.MacroProfile.MacroStepInfo>(32);
                                }
                                else
                                {
                                    macroKeySteps_M2.Clear();
                                }
                                for (int i = 0; i < Profile.M2.MacroKeyProfile.ActiveStepCount; i++)
                                {
                                    if (!string.IsNullOrEmpty(Profile.M2.MacroKeyProfile.Steps[i].KeyName)
                                        && !string.IsNullOrWhiteSpace(Profile.M2.MacroKeyProfile.Steps[i].KeyName))
                                    {
                                        object _key = "";
                                        foreach (object key in XInputKeyMaps.Keys)
                                        {
                                            if (XInputKeyMaps[key] == Profile.M2.MacroKeyProfile.Steps[i].KeyName)
                                            {
                                                _key = key;
                                                break;
                                            }
                                        }
                                        // Row numbering follows the profile slot, just as in the
                                        // M1 pass, so skipped blank steps leave gaps here too.
                                        AddStepDisplay(
                                            "M2",
                                            i + 1,
                                            XInputKeyMaps_Show[_key],
                                            Profile.M2.MacroKeyProfile.Steps[i].HoldDurationInMs,
                                            Profile.M2.MacroKeyProfile.Steps[i].DelayInMs,
                                            false);

                                        var tempstepinfo = new ControlProfile.MacroProfile.MacroStepInfo();
                                        tempstepinfo.KeyName = Profile.M2.MacroKeyProfile.Steps[i].KeyName;
                                        tempstepinfo.HoldDurationInMs = Profile.M2.MacroKeyProfile.Steps[i].HoldDurationInMs;
                                        tempstepinfo.DelayInMs = Profile.M2.MacroKeyProfile.Steps[i].DelayInMs;
                                        macroKeySteps_M2.Add(tempstepinfo);



                                    }
                                }
                                // Same LoopCount rule as M1: 1 is single click, 255 is long press,
                                // and any other value is shown as a loop count.
                                if (Profile.M2.MacroKeyProfile.LoopCount == 1)
                                {
                                    DataCenter._GC300W.GC300W_Macros.M2_RadioButton_SingleClick.IsChecked = true;
                                }
                                else if (Profile.M2.MacroKeyProfile.LoopCount == 255)
                                {
                                    DataCenter._GC300W.GC300W_Macros.M2_RadioButton_LongPress.IsChecked = true;
                                }
                                else
                                {
                                    DataCenter._GC300W.GC300W_Macros.M2_RadioButton_LoopTime.IsChecked = true;
                                    DataCenter._GC300W.GC300W_Macros.M2_TextBox_LoopTime.Text = Profile.M2.MacroKeyProfile.LoopCount.ToString();

                                }


                                DataCenter._GC300W.GC300W_Macros.M2_NoMacro_Cover.Visibility = Visibility.Hidden;
                                DataCenter._GC300W.GC300W_Macros.M2_RadioButton_SingleClick.IsEnabled = true;
                                DataCenter._GC300W.GC300W_Macros.M2_RadioButton_LongPress.IsEnabled = true;
                                DataCenter._GC300W.GC300W_Macros.M2_RadioButton_LoopTime.IsEnabled = true;
                                DataCenter._GC300W.GC300W_Macros.M2_Button_Macro_Export.IsEnabled = true;
                                DataCenter._GC300W.GC300W_Macros.M2_Button_Macro_Clear.IsEnabled = true;
                                DataCenter._GC300W.GC300W_Macros.M2_RadioButton_LongPress_Hint.Style = DataCenter._GC300W.GC300W_Macros.M2_TextBlock_LoopTime_Time.Style = (Style)DataCenter._GC300W.TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_nor");

                            }
                            else
                            {
                                if (macroKeySteps_M2 != null)
                                {
                                    macroKeySteps_M2.Clear();
                                }

                                DataCenter._GC300W.GC300W_Macros.M2_NoMacro_Cover.Visibility = Visibility.Visible;
                                DataCenter._GC300W.GC300W_Macros.M2_RadioButton_SingleClick.IsEnabled = false;
                                DataCenter._GC300W.GC300W_Macros.M2_RadioButton_LongPress.IsEnabled = false;
                                DataCenter._GC300W.GC300W_Macros.M2_RadioButton_LoopTime.IsEnabled = false;
                                DataCenter._GC300W.GC300W_Macros.M2_Button_Macro_Export.IsEnabled = false;
                                DataCenter._GC300W.GC300W_Macros.M2_Button_Macro_Clear.IsEnabled = false;
                                DataCenter._GC300W.GC300W_Macros.M2_RadioButton_LongPress_Hint.Style = DataCenter._GC300W.GC300W_Macros.M2_TextBlock_LoopTime_Time.Style = (Style)DataCenter._GC300W.TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_Disable");


                            }
                        }
                        );
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                // Any exception from either pass, including ones thrown inside the dispatcher
                // blocks, ends up here and is logged through the main window.
                DataCenter._MainWindow.ErrorLogMessagePrint("MacroViewmodel-SyncModel", ex);
            }
        }

        /// <summary>
        /// Persists the current profile through the device proxy.
        /// </summary>
        private void Instance_OnRequestToSave()
        {
            Proxy.SaveProfile();
        }

        public void Dispose()
        {

        }
        /// <summary>
        /// Each of the three loop-mode setters writes the profile's LoopCount and saves
        /// immediately; their values 1, 3 and 255 line up with the radio buttons that SyncModel
        /// chooses.
        /// </summary>
        private void SetM1MacroExecOnce()
        {
            Profile.M1.MacroKeyProfile.LoopCount = 1;
            Proxy.SaveProfile();
            Logger.Info(null);
        }
        /// <summary>
        /// A count of 3 falls into the loop-time branch of SyncModel, which then shows "3" in the
        /// loop-count box.
        /// </summary>
        private void SetM1MacroExec3Times()
        {
            Profile.M1.MacroKeyProfile.LoopCount = 3;
            Proxy.SaveProfile();
            Logger.Info(null);
        }
        /// <summary>
        /// The value 255 is the one SyncModel maps back to the long-press radio button.
        /// </summary>
        private void SetM1MacroExecInLoop()
        {
            Profile.M1.MacroKeyProfile.LoopCount = 255;
            Proxy.SaveProfile();
            Logger.Info(null);
        }
        /// <summary>
        /// Sets the slot's basic key index to 1 and empties the macro by zeroing ActiveStepCount,
        /// then saves; the old step data remains in Steps but is no longer read.
        /// </summary>
        public void ClearM1Macro()
        {
            Profile.M1.BasicKeyProfile.Index = (byte)1;
            // After this, SyncModel takes the empty branch for M1, clearing macroKeySteps and
            // covering the list.
            Profile.M1.MacroKeyProfile.ActiveStepCount = 0;
            Proxy.SaveProfile();
            Logger.Info(null);
        }
        /// <summary>
        /// Same as ClearM1Macro, but for the M2 slot.
        /// </summary>
        public void ClearM2Macro()
        {
            Profile.M2.BasicKeyProfile.Index = (byte)1;
            Profile.M2.MacroKeyProfile.ActiveStepCount = 0;
            Proxy.SaveProfile();
            Logger.Info(null);
        }
        /// <summary>
        /// Writes the working list into the M1 profile slot; only the in-memory profile changes, as
        /// no SaveProfile call is made here.
        /// </summary>
        public void SetM1Macro(byte LoopCount = 1)
        {
            Logger.Debug($"Begin");
            Profile.M1.MacroKeyProfile.LoopCount = LoopCount;
            // macroKeySteps must already exist (SyncModel or StartRecord creates it), and the
            // profile's Steps must have at least as many slots as the list, which recording caps
            // at 32.
            Profile.M1.MacroKeyProfile.ActiveStepCount = macroKeySteps.Count;
            // Slots at or beyond Count keep their old contents; ActiveStepCount set above keeps
            // them from being read.
            for (int i = 0; i < macroKeySteps.Count; i++)
            {
                if(macroKeySteps.Count > i)
                {
                    Profile.M1.MacroKeyProfile.Steps[i].KeyName = macroKeySteps[i].KeyName;
                    Profile.M1.MacroKeyProfile.Steps[i].HoldDurationInMs = macroKeySteps[i].HoldDurationInMs;
                    Profile.M1.MacroKeyProfile.Steps[i].DelayInMs = macroKeySteps[i].DelayInMs;
                }
            }
            Logger.Info($"Finish");
        }
        /// <summary>
        /// Mirror of SetM1Macro for M2, reading macroKeySteps_M2, which must likewise exist before
        /// this is called.
        /// </summary>
        public void SetM2Macro(byte LoopCount = 1)
        {
            Logger.Debug($"Begin");
            Profile.M2.MacroKeyProfile.LoopCount = LoopCount;
            Profile.M2.MacroKeyProfile.ActiveStepCount = macroKeySteps_M2.Count;
            for (int i = 0; i < macroKeySteps_M2.Count; i++)
            {
                if (macroKeySteps_M2.Count > i)
                {
                    Profile.M2.MacroKeyProfile.Steps[i].KeyName = macroKeySteps_M2[i].KeyName;
                    Profile.M2.MacroKeyProfile.Steps[i].HoldDurationInMs = macroKeySteps_M2[i].HoldDurationInMs;
                    Profile.M2.MacroKeyProfile.Steps[i].DelayInMs = macroKeySteps_M2[i].DelayInMs;
                }
            }
            Logger.Info($"Finish");
        }

        /// <summary>
        /// Runs a whole recording session on the calling thread and only returns after recording
        /// stops; obj must be the string "M1" or "M2".
        /// </summary>
        public void StartRecord(object obj)
        {

            try
            {
                // A missing or non-string argument ends the call at once, though the finally block
                // below still runs.
                string TargetButton = obj as string;
                if (string.IsNullOrEmpty(TargetButton)) return;

                // Null check critical UI components from the accessor
                if (DataCenter._GC300W == null ||
                    DataCenter._GC300W.GC300W_Triggers == null ||
                    DataCenter._GC300W.GC300W_Triggers.ViewModel == null ||
                    DataCenter._GC300W.GC300W_Triggers.ViewModel.LT == null ||
                    DataCenter._GC300W.GC300W_Triggers.ViewModel.RT == null)
                {
                    // When the trigger settings page or its LT/RT models are missing, the profile
                    // is reloaded before recording begins.
                    AppServices.Instance.LoadProfile(null);
                }

                // All four XInput user slots are polled, so input from whichever controller is
                // active gets recorded.
                Controller[] controllers = new Controller[]
                {
                    new Controller(UserIndex.One),
                    new Controller(UserIndex.Two),
                    new Controller(UserIndex.Three),
                    new Controller(UserIndex.Four)
                };

                // Select the appropriate step collection
                if (TargetButton == "M1")
                {
                    // The list is created here if SyncModel has never filled it;
                    // ProcessMacroRecording then clears it, so a new recording always replaces the
                    // previous steps.
                    if (macroKeySteps == null)
                    {
                        macroKeySteps = new List<ControlProfile.MacroProfile.MacroStepInfo>(32);
                    }
                    ProcessMacroRecording("M1", macroKeySteps, controllers);
                }
                else if (TargetButton == "M2")
                {
                    if (macroKeySteps_M2 == null)
                    {
                        macroKeySteps_M2 = new List<ControlProfile.MacroProfile.MacroStepInfo>(32);
                    }
                    // Any other target string records nothing but still reaches the finally block.
                    ProcessMacroRecording("M2", macroKeySteps_M2, controllers);
                }



            }
            catch (Exception ex)
            {
                DataCenter._MainWindow?.ErrorLogMessagePrint("Startrecord", ex);

            }
            finally
            {
                // However recording ends, normally or through an exception, the slot's record
                // checkbox is unchecked again on the UI thread.
                if (DataCenter._GC300W != null && DataCenter._GC300W.GC300W_Macros != null)
                {
                    // BeginInvoke queues the change without waiting, so this thread is not held up
                    // by the UI.
                    DataCenter._GC300W.GC300W_Macros.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        string TargetButton = obj as string;
                        if (TargetButton == "M1")
                        {
                            DataCenter._GC300W.GC300W_Macros.M1_CheckBox_MacroRecord.IsChecked = false;
                        }
                        else if (TargetButton == "M2")
                        {
                            DataCenter._GC300W.GC300W_Macros.M2_CheckBox_MacroRecord.IsChecked = false;
                        }
                    }), System.Windows.Threading.DispatcherPriority.Render);
                }
            }

        }
        /// <summary>
        /// Polls the controllers about every 10 ms and turns input edges into steps: each press
        /// appends an open step with HoldDurationInMs -1, and the matching release fills in its
        /// hold time and the previous step's delay. It stops when no controller is connected, when
        /// DataCenter.GC300_isRecording is cleared, or once 32 steps are complete.
        /// </summary>
        private void ProcessMacroRecording(string targetButton, List<ControlProfile.MacroProfile.MacroStepInfo> steps, Controller[] controllers)
        {
            // Clears the list the caller passed in, so the previous steps of this slot are
            // discarded when recording starts.
            steps.Clear();


            // Press time in Unix milliseconds for each input currently held; an entry's presence
            // marks the input as down, and it is removed on release.
            Dictionary<object, long> recordedTimestamps = new Dictionary<object, long>();


            // Digital State Tracking
            LeftThumbStickFlags lastLeftDir = LeftThumbStickFlags.None;
            // The last direction and trigger state seen are kept so that only changes produce
            // events; all four start at None.
            RightThumbStickFlags lastRightDir = RightThumbStickFlags.None;

            TriggerFlags lastLT = TriggerFlags.None;
            TriggerFlags lastRT = TriggerFlags.None;




            // Trigger thresholds come from the L2/R2 EdgeDeadRange when the triggers page exists,
            // else 100. The cutoff is (int)(255 * offset * 0.01): 100 gives 255, so only a fully
            // pulled trigger counts, while 30 gives 76.
            int triggerOffset = DataCenter._GC300W == null || DataCenter._GC300W.GC300W_Triggers == null ? 100 : (int)Profile.L2.BasicKeyProfile.EdgeDeadRange;
            int rightTriggerOffset = DataCenter._GC300W == null || DataCenter._GC300W.GC300W_Triggers == null ? 100 : (int)Profile.R2.BasicKeyProfile.EdgeDeadRange;

            // A stick offset of 100 becomes a threshold fraction of (100 - 5) * 0.01 = 0.95, which
            // the direction helpers turn into a cutoff of about 31129 on each axis.
            int leftThumbOffset = 100;
            int rightThumbOffset = 100;

            // If no controller is connected at the start, the loop body never runs and the list
            // stays empty.
            while (controllers.Any(c => c.IsConnected) && DataCenter.GC300_isRecording)
            {

                try
                {

                    // A default Gamepad reads as idle, so with no connected controller this poll
                    // produces only releases.
                    Gamepad state = new Gamepad();
                    // The first connected controller showing any button or analog activity is
                    // used; if none is active, state ends up holding the last connected
                    // controller's idle reading.
                    for (int i = 0; i < controllers.Length; i++)
                    {
                        if (controllers[i].IsConnected)
                        {
                            state = controllers[i].GetState().Gamepad;

                            // Check for activity (Buttons or any analog movement)
                            if (state.Buttons != 0 || state.LeftThumbX != 0 || state.LeftThumbY != 0 ||
                                state.LeftTrigger != 0 || state.RightThumbX != 0 || state.RightThumbY != 0 || state.RightTrigger != 0)
                            {
                                break;
                            }
                        }
                    }


                    // Stick direction changes are fed to ProcessInputEvent as a release of the old
                    // direction plus a press of the new one, so moving from Left straight to Up
                    // records two separate steps.
                    LeftThumbStickFlags currentLeftDir = GetLeftStickDirection_XInput(state.LeftThumbX, state.LeftThumbY, (leftThumbOffset - 5) * 0.01);
                    if (currentLeftDir != lastLeftDir)
                    {
                        // A return to center passes isCurrentValid false, so None is never
                        // recorded as a press, only the previous direction is released.
                        ProcessInputEvent(targetButton, steps, recordedTimestamps, lastLeftDir, currentLeftDir, currentLeftDir != LeftThumbStickFlags.None);
                        lastLeftDir = currentLeftDir;
                    }

                    // 2. Right Stick
                    RightThumbStickFlags currentRightDir = GetRightStickDirection_XInput(state.RightThumbX, state.RightThumbY, (rightThumbOffset - 5) * 0.01);
                    // The right stick follows the same edge rule as the left, with its own
                    // last-state variable and its own enum type as dictionary key.
                    if (currentRightDir != lastRightDir)
                    {
                        ProcessInputEvent(targetButton, steps, recordedTimestamps, lastRightDir, currentRightDir, currentRightDir != RightThumbStickFlags.None);
                        lastRightDir = currentRightDir;
                    }

                    // 3. Left Trigger
                    TriggerFlags currentLT = (state.LeftTrigger >= (int)(255 * triggerOffset * 0.01) ? TriggerFlags.Left : TriggerFlags.None);
                    // Each trigger's state flips only when the reading crosses the cutoff computed
                    // from triggerOffset or rightTriggerOffset, so small pulls under it are
                    // ignored.
                    if (currentLT != lastLT)
                    {
                        ProcessInputEvent(targetButton, steps, recordedTimestamps, lastLT, currentLT, currentLT != TriggerFlags.None);
                        lastLT = currentLT;
                    }

                    // 4. Right Trigger
                    TriggerFlags currentRT = (state.RightTrigger >= (int)(255 * rightTriggerOffset * 0.01) ? TriggerFlags.Right : TriggerFlags.None);
                    if (currentRT != lastRT)
                    {
                        ProcessInputEvent(targetButton, steps, recordedTimestamps, lastRT, currentRT, currentRT != TriggerFlags.None);
                        lastRT = currentRT;
                    }

                    // Each button is checked separately against the Buttons bit mask, so several
                    // buttons held at once each get their own step.
                    foreach (GamepadButtonFlags b in Enum.GetValues(typeof(GamepadButtonFlags)))
                    {
                        // Start and Back are never recorded, and None is skipped because as a zero
                        // value it can never be set in the mask.
                        if (b == GamepadButtonFlags.Start || b == GamepadButtonFlags.Back || b == GamepadButtonFlags.None) continue;

                        if ((state.Buttons & b) != 0)
                        {
                            // The timestamp check makes a held button count only once, however
                            // many polls it stays down.
                            if (!recordedTimestamps.ContainsKey(b))
                            {
                                // The press time is stored even when the 32-step limit is reached,
                                // so a later release still finds it and removes it.
                                recordedTimestamps[b] = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                                // Past 32 steps no new step is added; UpdateStepOnRelease then
                                // finds no open step for that name and returns.
                                if (steps.Count < 32)
                                {
                                    ControlProfile.MacroProfile.MacroStepInfo tempstepinfo = new ControlProfile.MacroProfile.MacroStepInfo();
                                    tempstepinfo.KeyName = XInputKeyMaps[b];
                                    // A hold of -1 marks the step as still held;
                                    // UpdateStepOnRelease looks for this marker to find which step
                                    // a release belongs to.
                                    tempstepinfo.HoldDurationInMs = -1;
                                    tempstepinfo.DelayInMs = 0;
                                    tempstepinfo.PressedTimestamp = recordedTimestamps[b];
                                    steps.Add(tempstepinfo);
                                    AddStepDisplay(targetButton, steps.Count, XInputKeyMaps_Show[b], tempstepinfo.HoldDurationInMs, tempstepinfo.DelayInMs, false);


                                }
                            }
                        }
                        else
                        {
                            // Key Released
                            if (recordedTimestamps.ContainsKey(b))
                            {

                                // The release is handled before the timestamp is removed because
                                // UpdateStepOnRelease reads the press time from the table.
                                UpdateStepOnRelease(targetButton, steps, recordedTimestamps, b, XInputKeyMaps[b]);
                                recordedTimestamps.Remove(b);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // An exception in one poll is logged and the loop goes on with the next poll
                    // instead of ending the recording.
                    DataCenter._MainWindow?.ErrorLogMessagePrint("Recording Loop Exception", ex);

                }

                // The 10 ms sleep caps polling at roughly 100 reads per second, which limits how
                // finely hold times and delays can be measured.
                Thread.Sleep(10); // Polling rate
            }
        }


        /// <summary>
        /// Shared edge handler for sticks and triggers, which report one state value at a time
        /// instead of separate button bits. It records the new state as a press before closing the
        /// old one, so the new step is appended before the previous direction's hold time is filled
        /// in.
        /// </summary>
        private void ProcessInputEvent(string targetButton, List<ControlProfile.MacroProfile.MacroStepInfo> steps, Dictionary<object, long> timestamps, object lastState, object currentState, bool isCurrentValid)
        {
            // 1. Record Press
            if (!timestamps.ContainsKey(currentState) && isCurrentValid)
            {
                // Unlike buttons, the press time here is taken when the state changes, not on the
                // first poll of a separate key; the 32-step cap applies the same way.
                timestamps[currentState] = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                if (steps.Count < 32)
                {
                    ControlProfile.MacroProfile.MacroStepInfo tempstepinfo = new ControlProfile.MacroProfile.MacroStepInfo();
                    tempstepinfo.KeyName = XInputKeyMaps[currentState];
                    tempstepinfo.HoldDurationInMs = -1;
                    tempstepinfo.DelayInMs = 0;
                    tempstepinfo.PressedTimestamp = timestamps[currentState];
                    steps.Add(tempstepinfo);
                    AddStepDisplay(targetButton, steps.Count, XInputKeyMaps_Show[currentState], tempstepinfo.HoldDurationInMs, tempstepinfo.DelayInMs, false);
                }
            }

            // 2. Record Release of previous
            if (timestamps.ContainsKey(lastState))
            {
                // lastState is only in the table if its press was recorded, so a change from None
                // passes this check without effect.
                UpdateStepOnRelease(targetButton, steps, timestamps, lastState, XInputKeyMaps[lastState]);
                timestamps.Remove(lastState);
            }
        }

        /// <summary>
        /// Closes the open step that belongs to a released input: sets its hold time, sets the
        /// delay of the step before it, refreshes both rows, and ends recording once all 32 steps
        /// are done.
        /// </summary>
        private void UpdateStepOnRelease(string targetButton, List<ControlProfile.MacroProfile.MacroStepInfo> steps, Dictionary<object, long> timestamps, object key, string mappedKeyName)
        {
            // The first step with this key name that is still open (HoldDurationInMs below 0) is
            // the one being released; earlier presses of the same key were already closed.
            int index = steps.FindIndex(item => item.KeyName == mappedKeyName && item.HoldDurationInMs < 0);
            // No open step means the press was never turned into a step, for example past the
            // 32-step limit, so there is nothing to update.
            if (index < 0) return;

            long releaseTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            // Hold time is release minus press time: a press at 1000 ms released at 1180 ms gives
            // 180. steps.Count cannot exceed 32 here, so the 0 branch is not reached.
            steps[index].HoldDurationInMs = steps.Count <= 32 ? Convert.ToInt32(releaseTime - timestamps[key]) : 0;
            // capturedCount is the 1-based row number of the released step; with isPreviousItem
            // false it points the UI helper at list position index.
            int capturedCount = index + 1;

            // Capture stable references to avoid loop index issues in Invoke
            int capturedTarget = index;

            // Update Hold Time UI
            UpdateListViewItemUI(targetButton, capturedCount, steps[capturedTarget],false, item =>
            {



                // The hold value is read when the queued UI action runs, not when it is queued.
                item.HoldonTime_Textblock.Text = item.HoldonTime_Textbox.Text = steps[capturedTarget].HoldDurationInMs.ToString();
            });

            // Update Delay UI and Logic
            if (index == 0)
            {
                // The first step has no step before it, so its own delay is set to 0 and its row
                // shows "0".
                steps[index].DelayInMs = 0;
                UpdateListViewItemUI(targetButton, capturedCount, steps[index],false, item =>
                {
                    item.Delay_Textblock.Text = item.Delay_Textbox.Text = "0";
                });
            }
            else
            {
                if (steps.Count <= 32)
                {
                    // Delay is measured press-to-press and stored on the previous step: if the
                    // previous step was pressed at 1000 ms, already released, and this one at 1250
                    // ms, the previous step's DelayInMs becomes 250.
                    long delay = steps[index].PressedTimestamp - steps[index - 1].PressedTimestamp;
                    if (steps[index - 1].HoldDurationInMs == -1)
                    {
                        delay -= steps[index - 1].HoldDurationInMs;
                    }
                    // A negative gap is clamped to 0, so stored delays are never negative.
                    steps[index - 1].DelayInMs = delay < 0 ? 0 : Convert.ToInt32(delay);
                }
                else
                {
                    steps[index - 1].DelayInMs = 0;
                }

                // Update UI for the PREVIOUS item (index - 1) specifically
                UpdateListViewItemUI(targetButton, capturedCount, steps[index],true, item =>
                {
                    // With isPreviousItem true the helper targets list position capturedCount - 2,
                    // which is index - 1: the row whose delay was just changed.
                    item.Delay_Textblock.Text =item.Delay_Textbox.Text = steps[capturedTarget - 1].DelayInMs.ToString();
                });
            }

            // Check for completion
            if (steps.Count >= 32)
            {
                // Delays set during recording are always 0 or positive, so once 32 steps exist the
                // first release that reaches this check stops the recording loop.
                if (steps.FirstOrDefault(item => item.DelayInMs < 0) == null)
                {
                    DataCenter.GC300_isRecording = false;
                }
            }
        }

        // Helper to reduce redundant Dispatcher code for ListViews
        private void UpdateListViewItemUI(string targetButton,int capturedCount, ControlProfile.MacroProfile.MacroStepInfo targetStep, bool isPreviousItem, Action<UC_MacroStep> updateAction)
        {
            // Without the macros page there is no list to update; the step data has already been
            // changed by the caller either way.
            if (DataCenter._GC300W == null || DataCenter._GC300W.GC300W_Macros == null) return;
            // BeginInvoke queues the update on the UI thread; rows are added through the
            // synchronous Invoke in AddStepDisplay, so a row exists before any update for it is
            // queued.
            DataCenter._GC300W.GC300W_Macros.Dispatcher.BeginInvoke((Action)(() =>
            {
                // Any target other than "M1" goes to the M2 list.
                var targetListView = targetButton == "M1" ? DataCenter._GC300W.GC300W_Macros.M1_Macro_ListView : DataCenter._GC300W.GC300W_Macros.M2_Macro_ListView;
                if (targetListView == null) return;

                // Find the item safely. We look for the item corresponding to index or index-1
                for (int i = capturedCount; i > 0; i--)
                {
                    // The first iteration picks the intended row (capturedCount 3 gives position
                    // 2, or 1 for the previous item); later iterations move to earlier positions
                    // only when that one is out of range or not a UC_MacroStep.
                    int itemIndex = isPreviousItem ? i - 2 : i - 1; // If previous, we want index - 1 list position
                    if (itemIndex >= 0 && itemIndex < targetListView.Items.Count)
                    {
                        // Items added by AddStepDisplay are UC_MacroStep controls, so this cast
                        // succeeds for rows built by this class.
                        var item = targetListView.Items[itemIndex] as UC_MacroStep;
                        if (item != null)
                        {
                            updateAction(item);
                            break; // Stop after updating the correct item
                        }
                    }
                }
            }), System.Windows.Threading.DispatcherPriority.Render);
        }

        /// <summary>
        /// Builds one step row and appends it to the M1 or M2 list on the UI thread. The key is
        /// found again from its display label, so KeyName must be a value of XInputKeyMaps_Show,
        /// not an internal profile name.
        /// </summary>
        public void AddStepDisplay(string TargetListview, int step, string KeyName, int HoldInMs, int DelayInMs, bool Controllable = true)
        {
            object tempKey = null;
            try
            {
                // Iterates the internal-name map's keys to search the label map; both maps hold
                // the same 32 keys.
                foreach (object key in XInputKeyMaps.Keys)
                {
                    if (XInputKeyMaps_Show[key] == KeyName)
                    {
                        tempKey = key;
                        break;
                    }
                }
                // An unknown label adds no row and is not logged.
                if (tempKey == null)
                {
                    return;
                }

                // Invoke waits for the row to be added; called from the UI thread itself, as
                // SyncModel does, the block runs directly.
                DataCenter._GC300W.GC300W_Macros.Dispatcher.Invoke(() =>
                {
                    // Both image lookups throw for Back, Start and the stick diagonals, which have
                    // no image entry; the outer catch then logs it and no row is added.
                    UC_MacroStep obj = new UC_MacroStep()
                    {
                        Width = 900,
                        Height = 62,
                        Tag = step,
                        Key = TargetListview,
                        ImagePath_Nor = XInputKeyMaps_Image[tempKey],
                        ImagePath_Sel = XInputKeyMaps_Image_Sel[tempKey]
                    };
                    obj._NO.Text = step.ToString();
                    obj._NO.Focusable = false;
                    // Face buttons and D-pad directions use the small image slot; shoulders, stick
                    // clicks, stick directions and triggers use the large one.
                    bool IsSmall = false;
                    if (tempKey is GamepadButtonFlags)
                    {
                        switch ((GamepadButtonFlags)tempKey)
                        {
                            case GamepadButtonFlags.Y:
                            case GamepadButtonFlags.B:
                            case GamepadButtonFlags.A:
                            case GamepadButtonFlags.X:
                            case GamepadButtonFlags.DPadUp:
                            case GamepadButtonFlags.DPadDown:
                            case GamepadButtonFlags.DPadLeft:
                            case GamepadButtonFlags.DPadRight:
                                IsSmall = true;
                                break;
                            default:
                                IsSmall = false;
                                break;
                        }
                    }
                    try
                    {
                        if (IsSmall)
                        {
                            obj._Image.Source = new BitmapImage(new Uri(XInputKeyMaps_Image[tempKey]));
                            obj.Small_Image.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            obj._Image_L.Source = new BitmapImage(new Uri(XInputKeyMaps_Image[tempKey]));
                            obj.Large_Image.Visibility = Visibility.Visible;
                        }
                    }
                    catch
                    {
                        // If loading into the small slot fails, the image is loaded again into the
                        // large slot; a second failure goes to the outer catch.
                        obj._Image_L.Source = new BitmapImage(new Uri(XInputKeyMaps_Image[tempKey]));
                        obj.Large_Image.Visibility = Visibility.Visible;

                    }
                    obj.KeyString_Textblock.Text = KeyName;
                    obj._Image.Focusable = false;

                    // A value of -1, such as the open-step marker that recording uses, is shown as
                    // "0".
                    obj.HoldonTime_Textblock.Text = obj.HoldonTime_Textbox.Text = HoldInMs == -1 ? "0" : HoldInMs.ToString();
                    obj.Delay_Textblock.Text = obj.Delay_Textbox.Text = DelayInMs == -1 ? "0" : DelayInMs.ToString();
                    // Any target other than "M1" or "M2" builds the row but adds it to neither
                    // list.
                    if (TargetListview == "M1")
                    {
                        DataCenter._GC300W.GC300W_Macros.M1_Macro_ListView.Items.Add(obj);
                        //触发ListView滑动
                        DataCenter._GC300W.GC300W_Macros.M1_MacroListScrollView.ScrollToBottom();
                    }
                    else if (TargetListview == "M2")
                    {
                        // Only M2 rows are explicitly set to unselected when added.
                        obj.Selected = false;
                        DataCenter._GC300W.GC300W_Macros.M2_Macro_ListView.Items.Add(obj);
                        //触发ListView滑动
                        DataCenter._GC300W.GC300W_Macros.M2_MacroListScrollView.ScrollToBottom();
                    }

                }
                );
            }
            catch (Exception ex)
            {
                // Failures here are logged and swallowed, so callers such as SyncModel continue
                // with the next step.
                DataCenter._MainWindow?.ErrorLogMessagePrint("AddStepDisplay", ex);
            }
        }

        /// <summary>
        /// Returns only the four straight directions, never a diagonal. Each requires its own axis
        /// beyond the cutoff and the other axis strictly inside it, so a corner push such as X =
        /// 32000, Y = 32000 with the usual 0.95 fraction gives None.
        /// </summary>
        private LeftThumbStickFlags GetLeftStickDirection_XInput(short thumbX, short thumbY, double outer_threshold)
        {
            // Both cutoffs come from the same fraction: with 0.95, (int)(-32768 * 0.95) is -31129
            // and (int)(32768 * 0.95) is 31129.
            int inner_threshold = (int)(short.MinValue * outer_threshold);
            int outer_threshold_pos = (int)(32768 * outer_threshold);

            // Simplified checking for Up/Down/Left/Right to aid macro recording predictability
            if (thumbX < inner_threshold && thumbY > inner_threshold && thumbY < outer_threshold_pos)
                return LeftThumbStickFlags.Left;
            if (thumbX > outer_threshold_pos && thumbY > inner_threshold && thumbY < outer_threshold_pos)
                return LeftThumbStickFlags.Right;
            if (thumbY > outer_threshold_pos && thumbX > inner_threshold && thumbX < outer_threshold_pos)
                return LeftThumbStickFlags.Up;
            if (thumbY < inner_threshold && thumbX > inner_threshold && thumbX < outer_threshold_pos)
                return LeftThumbStickFlags.Down;

            // None also covers any push that is not past the cutoff on exactly one axis.
            return LeftThumbStickFlags.None;
        }

        /// <summary>
        /// Uses the same cutoffs as the left-stick helper but does not constrain the other axis, so
        /// tests run in order Left, Right, Up, Down and horizontal wins: X = 32000, Y = 32000 gives
        /// Right.
        /// </summary>
        private RightThumbStickFlags GetRightStickDirection_XInput(short thumbX, short thumbY, double outer_threshold)
        {
            int inner_threshold = (int)(short.MinValue * outer_threshold);
            int outer_threshold_pos = (int)(32768 * outer_threshold);

            if (thumbX < inner_threshold)
                return RightThumbStickFlags.Left;
            if (thumbX > outer_threshold_pos)
                return RightThumbStickFlags.Right;
            if (thumbY > outer_threshold_pos)
                return RightThumbStickFlags.Up;
            if (thumbY < inner_threshold)
                return RightThumbStickFlags.Down;

            // Diagonal values are never returned here either, so recording cannot produce
            // right-stick diagonal steps.
            return RightThumbStickFlags.None;
        }
    }
}
