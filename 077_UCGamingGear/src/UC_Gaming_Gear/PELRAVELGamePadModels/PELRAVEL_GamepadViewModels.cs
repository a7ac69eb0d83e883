/*
 * View models for a gamepad settings screen that read key mapping, turbo, motor strength and stick
 * deadzone values from the shared current profile in AppServices.Instance. They expose those
 * values as change-notifying properties and write them back before asking DeviceProxyService to
 * save. MappingsViewModel, MotorsViewModel and SticksViewModel each subscribe to the proxy's
 * OnProfileLoaded event and refresh from the profile whenever it fires. MappingsViewModel also
 * pushes its state straight into controls on DataCenter._GC300W through their dispatchers.
 * MotionViewModel requests motion data on a timer while connected and copies each MotionData
 * update into six axis properties, and the remaining classes only hold data.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels;
using TELBELIO.PELRAVEL.NextGeneration.Core.Services;
using System;
using System.Collections.ObjectModel;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Gaming_Gear.PELRAVELGamePadModels
{
    /// <summary>
    /// Holds two independent mapping editors, one for M1 and one for M2. Each editor has its own
    /// source, target and turbo fields, and every _M2 member mirrors the unsuffixed one but reads
    /// and writes the second set.
    /// </summary>
    public class MappingsViewModel : BaseModel, IDisposable
    {
        /// <summary>
        /// Key name used as the argument to the Profile indexer; while it is null, SetMapping_M1
        /// writes nothing.
        /// </summary>
        string selectedSource;
        /// <summary>
        /// Key name stored as MapKeyName; the value "NC" is handled separately by TargetItemChanged
        /// and GetSelectString.
        /// </summary>
        string selectedTarget;

        int turboSpeed;
        bool turboEn;

        string selectedSource_M2;
        string selectedTarget_M2;

        int turboSpeed_M2;
        bool turboEn_M2;


        /// <summary>
        /// These are public fields, not properties, so a WPF binding path cannot target them. The
        /// constructor wraps one handler below in a RelayCommand for each of them.
        /// </summary>
        public ICommand SourceItemChangedCommand;
        public ICommand TargetItemChangedCommand;

        public ICommand SourceItemChangedCommand_M2;
        public ICommand TargetItemChangedCommand_M2;

        /// <summary>
        /// Each KeyInfo pairs a key value with its display name. The last two source entries are M1
        /// and M2 themselves, which the target list does not offer.
        /// </summary>
        public ObservableCollection<KeyInfo> SourceKeys { get; set; }
        public ObservableCollection<KeyInfo> TargetKeys { get; set; }

        /// <summary>
        /// All eight properties below only store through SetProperty and never touch the profile,
        /// so an edit reaches the device only when SetMapping_M1 or SetMapping_M2 runs.
        /// </summary>
        public string SelectedSource
        {
            get => selectedSource;
            set { SetProperty(ref selectedSource, value); }
        }

        public string SelectedTarget
        {
            get => selectedTarget;
            set { SetProperty(ref selectedTarget, value); }
        }

        public string SelectedSource_M2
        {
            get => selectedSource_M2;
            set { SetProperty(ref selectedSource_M2, value); }
        }

        public string SelectedTarget_M2
        {
            get => selectedTarget_M2;
            set { SetProperty(ref selectedTarget_M2, value); }
        }

        /// <summary>
        /// Filled from KeyBasicFlag.KeyTurboEn and TurboSpeed of the selected source key by
        /// SourceItemChanged.
        /// </summary>
        public bool TurboEn
        {
            get => turboEn;
            set { SetProperty(ref turboEn, value); }
        }

        public int TurboSpeed
        {
            get => turboSpeed;
            set { SetProperty(ref turboSpeed, value); }
        }


        public bool TurboEn_M2
        {
            get => turboEn_M2;
            set { SetProperty(ref turboEn_M2, value); }
        }

        public int TurboSpeed_M2
        {
            get => turboSpeed_M2;
            set { SetProperty(ref turboSpeed_M2, value); }
        }

        /// <summary>
        /// Both are re-read from AppServices.Instance on every access, so after a profile switch
        /// they return the new profile with no refresh step in this class.
        /// </summary>
        public DeviceProxyService Proxy { get => AppServices.Instance.DeviceProxyService; }
        public ProfileInfo Profile { get => AppServices.Instance.CurrentProfile; }

        /// <summary>
        /// The constructor never loads a profile itself, so the selections stay empty until
        /// OnProfileLoaded fires.
        /// </summary>
        public MappingsViewModel()
        {
            SourceItemChangedCommand = new RelayCommand(SourceItemChanged);
            TargetItemChangedCommand = new RelayCommand(TargetItemChanged);

            SourceItemChangedCommand_M2 = new RelayCommand(SourceItemChanged_M2);
            TargetItemChangedCommand_M2 = new RelayCommand(TargetItemChanged_M2);

            SourceKeys = new ObservableCollection<KeyInfo>()
            {
                new KeyInfo("Up","Up"),
                new KeyInfo("Down","Down"),
                new KeyInfo("Left","Left"),
                new KeyInfo("Right","Right"),
                new KeyInfo("L1","LB"),
                new KeyInfo("R1","RB"),
                new KeyInfo("L2","LT"),
                new KeyInfo("R2","RT"),
                new KeyInfo("L3","LSB"),
                new KeyInfo("R3","RSB"),
                new KeyInfo("CRO","A"),
                new KeyInfo("CIR","B"),
                new KeyInfo("SQU","X"),
                new KeyInfo("TRI","Y"),
                new KeyInfo("M1","M1"),
                new KeyInfo("M2","M2")
            };

            // The order here matches the index GetSelectIndex returns for each key value, from Up
            // at 0 to ScreenRecording at 15; keep the list and that switch in step.
            TargetKeys = new ObservableCollection<KeyInfo>()
            {
                new KeyInfo("Up","Up"),
                new KeyInfo("Down","Down"),
                new KeyInfo("Left","Left"),
                new KeyInfo("Right","Right"),
                new KeyInfo("L1","LB"),
                new KeyInfo("R1","RB"),
                new KeyInfo("L2","LT"),
                new KeyInfo("R2","RT"),
                new KeyInfo("L3","LSB"),
                new KeyInfo("R3","RSB"),
                new KeyInfo("CRO","A"),
                new KeyInfo("CIR","B"),
                new KeyInfo("SQU","X"),
                new KeyInfo("TRI","Y"),
                new KeyInfo("Screenshot","Screenshot"),
                new KeyInfo("ScreenRecording","Screen Recording")
            };

            Proxy.OnProfileLoaded += Proxy_OnProfileLoaded;
            AppServices.Instance.OnRequestToSave += Instance_OnRequestToSave;
        }

        /// <summary>
        /// Returns early unless both M1 and M2 have a BasicKeyProfile. It defaults the sources to
        /// "M1" and "M2" only when they are empty, so a selection made earlier survives a reload,
        /// and then re-reads the targets and turbo values through SourceItemChanged. Any exception
        /// is logged and not rethrown.
        /// </summary>
        public void Proxy_OnProfileLoaded()
        {
            try
            {
                // The null-conditional chain also covers a null Profile, M1 or M2. The Index
                // logging below dereferences these objects, so this check must stay ahead of it.
                if (Profile?.M1?.BasicKeyProfile is null || Profile?.M2?.BasicKeyProfile is null) return;

                DataCenter._MainWindow.ProgramLogMessagePrint("Mapping Proxy_OnProfileLoaded");
                DataCenter._MainWindow.ProgramLogMessagePrint("Profile.M1.BasicKeyProfile.Index = " + this.Profile.M1.BasicKeyProfile.Index.ToString());
                DataCenter._MainWindow.ProgramLogMessagePrint("Profile.M2.BasicKeyProfile.Index = " + this.Profile.M2.BasicKeyProfile.Index.ToString());

                // Dispatcher.Invoke is synchronous, so SelectedTarget and SelectedTarget_M2 are
                // already refreshed when the label text is built from them further down.
                DataCenter._MainWindow.Dispatcher.Invoke(() =>
                {
                    if (string.IsNullOrEmpty(SelectedSource))
                    {
                        SelectedSource = "M1";
                    }
                    if (string.IsNullOrEmpty(SelectedSource_M2))
                    {
                        SelectedSource_M2 = "M2";
                    }
                    SourceItemChanged(SelectedSource);
                    SourceItemChanged_M2(SelectedSource_M2);
                });

                // The local copy makes the null check and the dispatched lambda use the same
                // instance.
                UC_GC300W gc300w = DataCenter._GC300W;
                if (gc300w?.GC300W_INFO != null)
                {
                    gc300w.Dispatcher.Invoke(() =>
                    {
                        // Labels that are null or not yet loaded are skipped, and this handler
                        // does not retry them.
                        if (gc300w.GC300W_INFO.INFO_Mapping_M1Value != null && gc300w.GC300W_INFO.INFO_Mapping_M1Value.IsLoaded)
                        {
                            gc300w.GC300W_INFO.INFO_Mapping_M1Value.Text = GetSelectString(SelectedTarget);
                        }

                        if (gc300w.GC300W_INFO.INFO_Mapping_M2Value != null && gc300w.GC300W_INFO.INFO_Mapping_M2Value.IsLoaded)
                        {
                            gc300w.GC300W_INFO.INFO_Mapping_M2Value.Text = GetSelectString(SelectedTarget_M2);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow?.ErrorLogMessagePrint("MappingsViewModel-Proxy_OnProfileLoaded", ex);
            }

        }


        /// <summary>
        /// Subscribed in the constructor but empty, so a save request writes nothing from this view
        /// model.
        /// </summary>
        public void Instance_OnRequestToSave()
        {
        }



        /// <summary>
        /// Copies the M1 editor into the profile entry named by SelectedSource and saves.
        /// MapOrMacroEn is true only when the target differs from the source: source "M1" with
        /// target "M1" clears it, while a null target with source "M1" sets it.
        /// </summary>
        public void SetMapping_M1()
        {
            if (SelectedSource is null) return;

            bool MapOrMacroEn = SelectedSource != SelectedTarget ? true : false;

            Profile[SelectedSource].MapKeyName = SelectedTarget;
            // The edited key gets Index 1. When TargetItemChanged reads
            // Profile.M1.BasicKeyProfile.Index, it treats 1 as a key remap and 2 as a macro.
            Profile[SelectedSource].Index = 1;
            Profile[SelectedSource].KeyBasicFlag.MapOrMacroEn = MapOrMacroEn;
            Profile[SelectedSource].KeyBasicFlag.KeyTurboEn = TurboEn; ;
            Profile[SelectedSource].TurboSpeed = TurboSpeed;

            // Called once, after all five fields are written for the entry.
            Proxy.SaveProfile();
        }

        /// <summary>
        /// Same steps as SetMapping_M1, using SelectedSource_M2, SelectedTarget_M2, TurboEn_M2 and
        /// TurboSpeed_M2.
        /// </summary>
        public void SetMapping_M2()
        {
            if (SelectedSource_M2 is null) return;

            bool MapOrMacroEn = SelectedSource_M2 != SelectedTarget_M2 ? true : false;

            Profile[SelectedSource_M2].MapKeyName = SelectedTarget_M2;
            Profile[SelectedSource_M2].Index = 1;
            Profile[SelectedSource_M2].KeyBasicFlag.MapOrMacroEn = MapOrMacroEn;
            Profile[SelectedSource_M2].KeyBasicFlag.KeyTurboEn = TurboEn_M2; ;
            Profile[SelectedSource_M2].TurboSpeed = TurboSpeed_M2;

            Proxy.SaveProfile();
        }

        /// <summary>
        /// Loads the stored target, turbo flag and speed of the given key into the M1 editor; it
        /// does not change SelectedSource, which the caller sets. For example, on the first profile
        /// load it receives "M1", so SelectedTarget becomes Profile["M1"].MapKeyName.
        /// </summary>
        public void SourceItemChanged(object selectedValue)
        {
            try
            {
                if (selectedValue is null || Profile is null) return;

                // The as cast turns a non-string argument into null, which the IsNullOrEmpty check
                // then rejects.
                string keyName = selectedValue as string;
                if (string.IsNullOrEmpty(keyName)) return;
                KeyProfile keyProfile = Profile[keyName];
                if (keyProfile is null) return;

                SelectedTarget = keyProfile.MapKeyName;
                // If KeyBasicFlag is null, the exception is logged after SelectedTarget has
                // already changed, and the turbo values keep their previous contents.
                TurboEn = keyProfile.KeyBasicFlag.KeyTurboEn;
                TurboSpeed = keyProfile.TurboSpeed;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("SourceItemChanged", ex);
            }
        }

        /// <summary>
        /// Mirror of SourceItemChanged that fills SelectedTarget_M2, TurboEn_M2 and TurboSpeed_M2
        /// instead.
        /// </summary>
        public void SourceItemChanged_M2(object selectedValue)
        {
            try
            {
                if (selectedValue is null || Profile is null) return;

                string keyName = selectedValue as string;
                if (string.IsNullOrEmpty(keyName)) return;
                KeyProfile keyProfile = Profile[keyName];
                if (keyProfile is null) return;

                SelectedTarget_M2 = keyProfile.MapKeyName;
                TurboEn_M2 = keyProfile.KeyBasicFlag.KeyTurboEn;
                TurboSpeed_M2 = keyProfile.TurboSpeed;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("SourceItemChanged_M2", ex);
            }
        }


        /// <summary>
        /// Ignores selectedValue and reads SelectedTarget and Profile.M1.BasicKeyProfile.Index.
        /// Index 1 with target "NC" sets ComboBox_M1 to 2, hides the key box and shows the
        /// remap-disabled text. Index 1 with another target sets ComboBox_M1 to 0 and shows the key
        /// box at GetSelectIndex. Index 2 sets the key box to 1, hides it and shows the macro text.
        /// Any other index reloads the profile instead.
        /// </summary>
        private void TargetItemChanged(object selectedValue)
        {
            try
            {
                if (this.Profile.M1.BasicKeyProfile.Index == 1 || this.Profile.M1.BasicKeyProfile.Index == 2)
                {
                    if (this.Profile.M1.BasicKeyProfile.Index == 1)
                    {
                        if (this.SelectedTarget == "NC")
                        {
                            // BeginInvoke only queues the update and returns. The other remap
                            // branch uses Invoke and waits, so only there are the controls already
                            // changed when this method continues.
                            DataCenter._GC300W.GC300W_Mapping.Dispatcher.BeginInvoke(
                                new Action(() =>
                                {
                                    // GetValueChange is raised before and lowered after the
                                    // control assignments inside the same dispatched action, so it
                                    // brackets exactly these changes.
                                    DataCenter._GC300W.GC300W_Mapping.GetValueChange = true;
                                    DataCenter._GC300W.GC300W_Mapping.ComboBox_M1.SelectedIndex = 2;
                                    DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M1.Visibility = Visibility.Hidden; //ComboBoxKey
                                    DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M1Value.Text = (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_RemapDisable"); // Remap Disable
                                    DataCenter._GC300W.GC300W_Mapping.GetValueChange = false;
                                }), null);
                        }
                        else
                        {
                            DataCenter._GC300W.GC300W_Mapping.Dispatcher.Invoke(new Action(() =>
                            {
                                DataCenter._GC300W.GC300W_Mapping.GetValueChange = true;
                                DataCenter._GC300W.GC300W_Mapping.ComboBox_M1.SelectedIndex = 0;
                                // GetSelectIndex returns -1 for any value outside its sixteen
                                // names, such as "M1", and in WPF a SelectedIndex of -1 clears the
                                // selection.
                                DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M1.SelectedIndex = GetSelectIndex(this.SelectedTarget); //ComboBoxKey
                                DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M1.Visibility = Visibility.Visible; //ComboBoxKey
                                DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M1Value.Text = GetSelectString(this.SelectedTarget); // Remap XXXX
                                DataCenter._GC300W.GC300W_Mapping.GetValueChange = false;
                            }));
                        }
                    }
                    else if (this.Profile.M1.BasicKeyProfile.Index == 2)
                    {
                        DataCenter._GC300W.GC300W_Mapping.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                DataCenter._GC300W.GC300W_Mapping.GetValueChange = true;
                                DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M1.SelectedIndex = 1;
                                DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M1.Visibility = Visibility.Hidden; //ComboBoxKey
                                DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M1Value.Text = (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_RemapMacro"); //Macro
                                DataCenter._GC300W.GC300W_Mapping.GetValueChange = false;
                            }), null);
                    }
                    else
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("Profile.M1.BasicKeyProfile.Index = " + this.Profile.M1.BasicKeyProfile.Index.ToString());
                    }

                    // Queued after the update actions, so at the same dispatcher priority it runs
                    // once they have been applied.
                    DataCenter._GC300W.GC300W_Mapping.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            DataCenter._GC300W.GC300W_Mapping.UpdateLayout();
                        }), null);
                }
                else
                {
                    // For an index other than 1 or 2, the profile is reloaded and the controls are
                    // not touched.
                    this.Proxy.LoadProfile();
                }
            }
            catch (Exception ex)
            {
                // Only failures before queuing, or inside the synchronous Invoke, are caught here.
                // An exception inside a BeginInvoke action is raised later on the dispatcher
                // thread, outside this block.
                DataCenter._MainWindow.ErrorLogMessagePrint("TargetItemChanged", ex);

            }
        }
        /// <summary>
        /// Mirror of TargetItemChanged that uses Profile.M2.BasicKeyProfile.Index,
        /// SelectedTarget_M2, ComboBox_M2, ComboBox_Key_M2 and INFO_Mapping_M2Value.
        /// </summary>
        private void TargetItemChanged_M2(object selectedValue)
        {
            try
            {
                if (this.Profile.M2.BasicKeyProfile.Index == 1 || this.Profile.M2.BasicKeyProfile.Index == 2)
                {
                    if (this.Profile.M2.BasicKeyProfile.Index == 1)
                    {
                        if (this.SelectedTarget_M2 == "NC")
                        {
                            DataCenter._GC300W.GC300W_Mapping.Dispatcher.BeginInvoke(
                                new Action(() =>
                                {
                                    DataCenter._GC300W.GC300W_Mapping.GetValueChange = true;
                                    DataCenter._GC300W.GC300W_Mapping.ComboBox_M2.SelectedIndex = 2;
                                    DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M2.Visibility = Visibility.Hidden; //ComboBoxKey
                                    DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M2Value.Text = (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_RemapDisable"); // Remap Disable
                                    DataCenter._GC300W.GC300W_Mapping.GetValueChange = false;
                                }), null);
                        }
                        else
                        {
                            DataCenter._GC300W.GC300W_Mapping.Dispatcher.Invoke(new Action(() =>
                            {
                                DataCenter._GC300W.GC300W_Mapping.GetValueChange = true;
                                DataCenter._GC300W.GC300W_Mapping.ComboBox_M2.SelectedIndex = 0;
                                DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M2.SelectedIndex = GetSelectIndex(this.SelectedTarget_M2); //ComboBoxKey
                                DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M2.Visibility = Visibility.Visible; //ComboBoxKey
                                DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M2Value.Text = GetSelectString(this.SelectedTarget_M2); // Remap XXXX
                                DataCenter._GC300W.GC300W_Mapping.GetValueChange = false;
                            }));
                        }
                    }
                    else if (this.Profile.M2.BasicKeyProfile.Index == 2)
                    {
                        DataCenter._GC300W.GC300W_Mapping.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                DataCenter._GC300W.GC300W_Mapping.GetValueChange = true;
                                DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M2.SelectedIndex = 1;
                                DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M2.Visibility = Visibility.Hidden; //ComboBoxKey
                                DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M2Value.Text = (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_RemapMacro"); //Macro
                                DataCenter._GC300W.GC300W_Mapping.GetValueChange = false;
                            }), null);
                    }
                    else
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("Profile.M2.BasicKeyProfile.Index = " + this.Profile.M2.BasicKeyProfile.Index.ToString());
                    }

                    DataCenter._GC300W.GC300W_Mapping.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            DataCenter._GC300W.GC300W_Mapping.UpdateLayout();
                        }), null);
                }
                else
                {
                    this.Proxy.LoadProfile();
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("TargetItemChanged_M2", ex);

            }
        }

        public void Dispose()
        {
        }


        /// <summary>
        /// Case-sensitive lookup of a target key value's position in TargetKeys. For example, "CIR"
        /// gives 11, while null or any unlisted name gives -1.
        /// </summary>
        public int GetSelectIndex(string Target)
        {
            switch (Target)
            {
                case "Up":
                    return 0;
                case "Down":
                    return 1;
                case "Left":
                    return 2;
                case "Right":
                    return 3;
                case "L1":
                    return 4;
                case "R1":
                    return 5;
                case "L2":
                    return 6;
                case "R2":
                    return 7;
                case "L3":
                    return 8;
                case "R3":
                    return 9;
                case "CRO":
                    return 10;
                case "CIR":
                    return 11;
                case "SQU":
                    return 12;
                case "TRI":
                    return 13;
                case "Screenshot":
                    return 14;
                case "ScreenRecording":
                    return 15;

                default:
                    return -1;
            }



        }

        /// <summary>
        /// Returns the text shown for a key value. Direction keys, Screenshot, ScreenRecording and
        /// "NC" are looked up as resources through DataCenter._GC300W, face buttons and triggers
        /// map to fixed letters such as "CRO" to "A", and stick directions come back unchanged.
        /// Unknown names and null give an empty string.
        /// </summary>
        public string GetSelectString(string Target)
        {
            switch (Target)
            {
                case "Up":
                    // TryFindResource returns null for a missing key, and the string cast passes
                    // that null through.
                    return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_ButtonUp");
                case "Down":
                    return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_ButtonDown");
                case "Left":
                    return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_ButtonLeft");
                case "Right":
                    return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_ButtonRight");
                case "L1":
                    return "LB";
                case "R1":
                    return "RB";
                case "L2":
                    return "LT";
                case "R2":
                    return "RT";
                case "L3":
                    return "LSB";
                case "R3":
                    return "RSB";
                case "CRO":
                    return "A";
                case "CIR":
                    return "B";
                case "SQU":
                    return "X";
                case "TRI":
                    return "Y";
                case "M1":
                    return "M1";
                case "M2":
                    return "M2";
                case "LSDown":
                    return "LSDown";
                case "LSUp":
                    return "LSUp";
                case "LSLeft":
                    return "LSLeft";
                case "LSRight":
                    return "LSRight";
                case "RSDown":
                    return "RSDown";
                case "RSUp":
                    return "RSUp";
                case "RSLeft":
                    return "RSLeft";
                case "RSRight":
                    return "RSRight";
                case "Screenshot":
                    return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_ScreenShot");
                case "ScreenRecording":
                    return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_ScreenRecording");
                case "NC":
                    return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_Disable");

                default:
                    return "";
            }
        }
    }

    /// <summary>
    /// Pairs a key value, which the Profile indexer and GetSelectIndex use, with the text shown for
    /// it. The value comes first, as in ("CRO","A").
    /// </summary>
    public class KeyInfo
    {
        public KeyInfo(string keyValue, string keyName)
        {
            KeyValue = keyValue;
            KeyName = keyName;
        }

        public string KeyValue { get; set; }
        public string KeyName { get; set; }
    }

    /// <summary>
    /// Plain pair of key names with no change notification.
    /// </summary>
    public class MappingInfo
    {
        public string OriginalKey { get; set; }
        public string VirtureKey { get; set; }
        public override string ToString()
        {
            // With OriginalKey "L1" and VirtureKey "R1" this gives "L1=>R1"; string concatenation
            // turns a null side into an empty string.
            return OriginalKey + "=>" + VirtureKey;
        }
    }

    /// <summary>
    /// Device identity fields; each setter raises change notification through SetProperty, and Vid
    /// and Pid start at 0.
    /// </summary>
    public class BasicDeviceModel : BaseModel
    {
        int vid = 0;
        public int Vid
        {
            get => vid;
            set { SetProperty(ref vid, value); }
        }

        int pid = 0;
        public int Pid
        {
            get => pid;
            set { SetProperty(ref pid, value); }
        }

        string devicePath;
        public string DevicePath
        {
            get => devicePath;
            set { SetProperty(ref devicePath, value); }
        }

        DeviceType deviceType;
        public DeviceType DeviceType
        {
            get => deviceType;
            set { SetProperty(ref deviceType, value); }
        }
    }

    /// <summary>
    /// Nine color slots, each raising change notification on set. An unset slot holds
    /// default(Color), where alpha and every channel are 0.
    /// </summary>
    public class ColorFrame : BaseModel
    {
        Color rgb0;
        public Color Rgb0
        {
            get => rgb0;
            set { SetProperty(ref rgb0, value); }
        }
        Color rgb1;
        public Color Rgb1
        {
            get => rgb1;
            set { SetProperty(ref rgb1, value); }
        }
        Color rgb2;
        public Color Rgb2
        {
            get => rgb2;
            set { SetProperty(ref rgb2, value); }
        }
        Color rgb3;
        public Color Rgb3
        {
            get => rgb3;
            set { SetProperty(ref rgb3, value); }
        }
        Color rgb4;
        public Color Rgb4
        {
            get => rgb4;
            set { SetProperty(ref rgb4, value); }
        }
        Color rgb5;
        public Color Rgb5
        {
            get => rgb5;
            set { SetProperty(ref rgb5, value); }
        }
        Color rgb6;
        public Color Rgb6
        {
            get => rgb6;
            set { SetProperty(ref rgb6, value); }
        }
        Color rgb7;
        public Color Rgb7
        {
            get => rgb7;
            set { SetProperty(ref rgb7, value); }
        }
        Color rgb8;
        public Color Rgb8
        {
            get => rgb8;
            set { SetProperty(ref rgb8, value); }
        }
    }

    /// <summary>
    /// Polls the device for motion data on a System.Timers.Timer and mirrors each update into six
    /// axis properties. Ticks run on a thread-pool thread, and the properties are assigned on
    /// whatever thread raises OnMotionDataUpdated.
    /// </summary>
    public class MotionViewModel : BaseModel, IDisposable
    {
        /// <summary>
        /// Interval in milliseconds for the timer, so about twenty requests per second while
        /// connected.
        /// </summary>
        private const int UPDATE_MOTION_FREQUENCY = 50;
        private Timer _motionUpdateTimer;
        /// <summary>
        /// Keeps the proxy that was subscribed, so Dispose detaches from that same instance even if
        /// AppServices.Instance later holds another one.
        /// </summary>
        private DeviceProxyService _motionProxy;

        DeviceProxyService Proxy { get => AppServices.Instance.DeviceProxyService; }

        int gx;
        public int Gx
        {
            get => gx;
            set { SetProperty(ref gx, value); }
        }
        int gy;
        public int Gy
        {
            get => gy;
            set { SetProperty(ref gy, value); }
        }
        int gz;
        public int Gz
        {
            get => gz;
            set { SetProperty(ref gz, value); }
        }
        int ax;
        public int Ax
        {
            get => ax;
            set { SetProperty(ref ax, value); }
        }
        int ay;
        public int Ay
        {
            get => ay;
            set { SetProperty(ref ay, value); }
        }
        int az;
        public int Az
        {
            get => az;
            set { SetProperty(ref az, value); }
        }

        /// <summary>
        /// Polling begins as soon as the object is built and continues until Dispose stops it.
        /// </summary>
        public MotionViewModel()
        {
            _motionUpdateTimer = new Timer(UPDATE_MOTION_FREQUENCY);
            _motionUpdateTimer.Elapsed += RgbUpdateTimerElapsed;
            _motionUpdateTimer.Start();

            _motionProxy = Proxy;
            _motionProxy.OnMotionDataUpdated += Proxy_OnMotionDataUpdated;

        }

        private void Proxy_OnMotionDataUpdated(MotionData obj)
        {
            // Values are copied as they arrive; the order of the six assignments has no effect on
            // the result.
            Gx = obj.Gx;
            Gy = obj.Gy;
            Gz = obj.Gz;
            Az = obj.Az;
            Ax = obj.Ax;
            Ay = obj.Ay;
        }

        /// <summary>
        /// Stops, detaches and disposes the timer, then nulls it so a repeated call skips that
        /// block. A tick already in progress on another thread can still finish after Stop returns.
        /// </summary>
        public void Dispose()
        {
            if (_motionUpdateTimer != null)
            {
                _motionUpdateTimer.Stop();
                _motionUpdateTimer.Elapsed -= RgbUpdateTimerElapsed;
                _motionUpdateTimer.Dispose();
                _motionUpdateTimer = null;
            }
            if (_motionProxy != null) _motionProxy.OnMotionDataUpdated -= Proxy_OnMotionDataUpdated;
        }
        /// <summary>
        /// Sends SetMotionStatus(true) on each tick through the current Proxy, not _motionProxy,
        /// and does nothing while AppServices.Instance reports no connection.
        /// </summary>
        private void RgbUpdateTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (!AppServices.Instance.IsConnected) return;
            Proxy.SetMotionStatus(true);
        }

    }

    /// <summary>
    /// Mirrors the left and right motor values from Profile.MotorModule and shows them in two
    /// labels on the GC300W_INFO view.
    /// </summary>
    public class MotorsViewModel : BaseModel, IDisposable
    {
        int leftMotorValue = 0;
        int rightMotorValue = 0;

        public int LeftMotorValue
        {
            get => leftMotorValue;
            set { SetProperty(ref leftMotorValue, value); }
        }
        public int RightMotorValue
        {
            get => rightMotorValue;
            set { SetProperty(ref rightMotorValue, value); }
        }

        DeviceProxyService Proxy { get => AppServices.Instance.DeviceProxyService; }
        public ProfileInfo Profile { get => AppServices.Instance.CurrentProfile; }

        public MotorsViewModel()
        {
            // SyncModel runs first, to pick up a profile that is already present.
            // LoadProfile(null) is then requested with the handler already attached.
            SyncModel();
            Proxy.OnProfileLoaded += Proxy_OnProfileLoaded;

            AppServices.Instance.LoadProfile(null);
        }

        /// <summary>
        /// With no profile it logs a warning and returns. Otherwise it copies both motor values and
        /// writes them synchronously into the two labels, skipping any label that is null. A null
        /// MotorModule throws inside the try block and is logged.
        /// </summary>
        void SyncModel()
        {
            try
            {
                if (Profile == null)
                {
                    Logger.Warn("Profile is null, skip");
                    return;
                }
                MotorModule motor = Profile.MotorModule;
                LeftMotorValue = motor.LeftMotorValue;
                RightMotorValue = motor.RightMotorValue;

                UC_GC300W gc300w = DataCenter._GC300W;
                if (gc300w?.GC300W_INFO != null)
                {
                    gc300w.GC300W_INFO.Dispatcher.Invoke(() =>
                    {
                        if (gc300w.GC300W_INFO.INFO_LeftImpulseMotorINFO_VibrationStrengthValue != null)
                        {
                            gc300w.GC300W_INFO.INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = LeftMotorValue.ToString();
                        }
                        if (gc300w.GC300W_INFO.INFO_RightImpulseMotorINFO_VibrationStrengthValue != null)
                        {
                            gc300w.GC300W_INFO.INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = RightMotorValue.ToString();
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow?.ErrorLogMessagePrint("MotorsViewModel-SyncModel", ex);
            }
        }

        private void Proxy_OnProfileLoaded()
        {
            SyncModel();
        }

        /// <summary>
        /// Public, and not attached to OnRequestToSave in the constructor, so it runs only when
        /// called directly. Unlike SyncModel it has no null check or try block, so a missing
        /// profile throws to the caller.
        /// </summary>
        public void Instance_OnRequestToSave()
        {
            MotorModule motor = Profile.MotorModule;
            motor.LeftMotorValue = LeftMotorValue;
            motor.RightMotorValue = RightMotorValue;
            Proxy.SaveProfile();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Exposes deadzone settings for both sticks as StickModel objects rebuilt from
    /// Profile.LeftStick and Profile.RightStick on each profile load, and writes them back when a
    /// save is requested.
    /// </summary>
    public class SticksViewModel : BaseModel, IDisposable
    {
        StickModel lS;

        public StickModel LS
        {
            get => lS;
            set { SetProperty(ref lS, value); }
        }

        StickModel rS;

        public StickModel RS
        {
            get => rS;
            set { SetProperty(ref rS, value); }
        }

        DeviceProxyService Proxy { get => AppServices.Instance.DeviceProxyService; }
        ProfileInfo Profile { get => AppServices.Instance.CurrentProfile; }

        public SticksViewModel()
        {
            SyncModel();

            Proxy.OnProfileLoaded += Proxy_OnProfileLoaded;
            AppServices.Instance.OnRequestToSave += Instance_OnRequestToSave;

            AppServices.Instance.LoadProfile(null);
        }

        /// <summary>
        /// Has no try block, so an exception here, such as from a null LeftStick, propagates out of
        /// the constructor or out of the OnProfileLoaded handler.
        /// </summary>
        private void SyncModel()
        {
            if (Profile == null)
            {
                Logger.Warn("Profile is null, skip");
                return;
            }
            var LeftStickProfile = Profile.LeftStick;
            var rightStickProfile = Profile.RightStick;

            // New StickModel instances are created on every sync, so bindings see LS and RS
            // themselves change. Anything still holding an old instance keeps the old values.
            LS = new StickModel()
            {
                Deadzone = LeftStickProfile.Deadzone,
                EdgeDeadzone = LeftStickProfile.EdgeDeadzone
            };

            RS = new StickModel()
            {
                Deadzone = rightStickProfile.Deadzone,
                EdgeDeadzone = rightStickProfile.EdgeDeadzone
            };
        }

        private void Proxy_OnProfileLoaded()
        {
            SyncModel();
        }

        /// <summary>
        /// Sets both enable flags to true on each stick whatever they held before, then copies the
        /// edited deadzones. LS and RS are null until SyncModel has run with a profile, and in that
        /// case this handler throws.
        /// </summary>
        private void Instance_OnRequestToSave()
        {
            var LeftStickProfile = Profile.LeftStick;
            var rightStickProfile = Profile.RightStick;

            LeftStickProfile.DeadzoneEn = true;
            LeftStickProfile.EdgeDeadzoneEn = true;
            LeftStickProfile.Deadzone = LS.Deadzone;
            LeftStickProfile.EdgeDeadzone = LS.EdgeDeadzone;
            rightStickProfile.DeadzoneEn = true;
            rightStickProfile.EdgeDeadzoneEn = true;
            rightStickProfile.Deadzone = RS.Deadzone;
            rightStickProfile.EdgeDeadzone = RS.EdgeDeadzone;

            Proxy.SaveProfile();
        }

        public void Dispose()
        {
        }
    }
}
