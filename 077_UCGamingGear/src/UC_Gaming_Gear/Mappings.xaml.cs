/*
 * Code-behind for a user control that sets what the two extra gamepad buttons M1 and M2 do: remap
 * to one key, run a recorded macro, or do nothing ("NC"). Each button has a mode combo box (0 key,
 * 1 macro, 2 disabled) and a key combo box whose index 0–15 picks a target name; the handlers turn
 * these into MappingsViewModel calls, save through the shared entry's SaveCommand, update the info
 * panel text and call SendActionToSDK with an action string. The constructor and
 * UserControl_Loaded work the other way, reading the loaded profile back into the combo boxes.
 * While they set indexes they raise GetValueChange, so the selection handlers skip their save and
 * send steps. Cross-page state is reached through the static DataCenter._GC300W and
 * DataCenter._MainWindow.
 */
namespace UC_Gaming_Gear
{
    using PELRAVELGamePadModels;
    using Newtonsoft.Json;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    /// <summary>
    /// Mappings.xaml 的互動邏輯
    /// </summary>
    public partial class Mappings : UserControl
    {
        #region Properties

        /// <summary>
        /// View model that the XAML binds to; it is also the DataContext, so replacing it (as
        /// UserControl_Loaded does when it is null) must also reset DataContext or the bindings
        /// keep the old instance.
        /// </summary>
        public MappingsViewModel ViewModel { get; set; }

        /// <summary>
        /// 控管值有沒有變動
        /// </summary>
        public bool GetValueChange;

        /// <summary>
        /// 目前有無變動值
        /// 0 : 沒有
        /// 1 : M1 有變動
        /// 2 : M2 有變動
        /// </summary>
        public int currentchange = 0;

        #endregion

        #region Consturctor

        /// <summary>
        /// Builds the view model, selects M1 and M2 as sources, and pushes the profile's current
        /// mapping into the combo boxes and the info panel. GetValueChange is raised around the
        /// index writes so the SelectionChanged handlers do not save the profile or send anything
        /// to the SDK while the UI is only being filled in. Any exception is caught and ignored,
        /// which stops the rest of the setup without reporting.
        /// </summary>
        public Mappings() {
            InitializeComponent();
            this.ViewModel = new MappingsViewModel();
            this.DataContext = this.ViewModel;
            try {
                // M1
                ViewModel.SelectedSource = "M1";
                // The view model is told the source twice, once through the property and once
                // through the command; every handler below repeats this same pair before choosing
                // a target.
                ViewModel.SourceItemChangedCommand.Execute("M1");

                // M2
                ViewModel.SelectedSource_M2 = "M2";
                ViewModel.SourceItemChangedCommand_M2.Execute("M2");

                // Registers this instance as the shared mapping page only if the slot is empty.
                // All UI writes below go through DataCenter._GC300W.GC300W_Mapping, so they reach
                // this control only when it was the first one registered.
                if (DataCenter._GC300W.GC300W_Mapping == null){
                    DataCenter._GC300W.GC300W_Mapping = this;
                }

                GetValueChange = true;
                if (ViewModel.Profile == null)
                {
                    TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs.Logger.Warn($"Profile is null, skip");
                    // On this early return GetValueChange stays true, so the handlers keep
                    // skipping their save paths until UserControl_Loaded or another caller sets it
                    // false again.
                    return;
                }
                // M1
                if (ViewModel.Profile.M1.BasicKeyProfile.Index == 1) {
                    if (ViewModel.SelectedTarget == "NC") {
                        DataCenter._GC300W.GC300W_Mapping.ComboBox_M1.SelectedIndex = 2;
                        DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M1.Visibility = Visibility.Collapsed;
                        DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M1Value.Text = ViewModel.GetSelectString(ViewModel.SelectedTarget);
                    }
                    else {
                        DataCenter._GC300W.GC300W_Mapping.ComboBox_M1.SelectedIndex = 0;
                        DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M1.SelectedIndex = ViewModel.GetSelectIndex(ViewModel.SelectedTarget);
                        DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M1.Visibility = Visibility.Visible;
                        DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M1Value.Text = ViewModel.GetSelectString(ViewModel.SelectedTarget);
                    }
                }
                else if (ViewModel.Profile.M1.BasicKeyProfile.Index == 2) {
                    DataCenter._GC300W.GC300W_Mapping.ComboBox_M1.SelectedIndex = 1;
                    DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M1.Visibility = Visibility.Collapsed;
                    // TryFindResource yields null when the key is not found, and the cast then
                    // puts null into Text.
                    DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M1Value.Text = (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_RemapMacro");
                }
                // M2
                if (ViewModel.Profile.M2.BasicKeyProfile.Index == 1){
                    if (ViewModel.SelectedTarget_M2 == "NC"){
                        DataCenter._GC300W.GC300W_Mapping.ComboBox_M2.SelectedIndex = 2;
                        DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M2.Visibility = Visibility.Collapsed;
                        DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M2Value.Text = ViewModel.GetSelectString(ViewModel.SelectedTarget_M2);
                    }
                    else{
                        DataCenter._GC300W.GC300W_Mapping.ComboBox_M2.SelectedIndex = 0;
                        DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M2.SelectedIndex = ViewModel.GetSelectIndex(ViewModel.SelectedTarget_M2);
                        DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M2.Visibility = Visibility.Visible;
                        DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M2Value.Text = ViewModel.GetSelectString(ViewModel.SelectedTarget_M2);
                    }
                }
                else if (ViewModel.Profile.M2.BasicKeyProfile.Index == 2){
                    DataCenter._GC300W.GC300W_Mapping.ComboBox_M2.SelectedIndex = 1;
                    DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M2.Visibility = Visibility.Collapsed;
                    DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M2Value.Text = (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_RemapMacro");
                }
                // The info panel is created here only if it is still null; the writes to
                // GC300W_INFO above already ran by this point.
                if (DataCenter._GC300W.GC300W_INFO == null){
                    DataCenter._GC300W.GC300W_INFO = new Info();
                }
                // Setup is finished, so later user changes to the combo boxes are saved and sent
                // again.
                GetValueChange = false;
            }
            catch {

            }
        }
        #endregion

        #region Method

        private void cbSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }

        private void cbTarget_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Applies M2's key box choice: selects M2 as the source, maps ComboBox_Key_M2's index to a
        /// target name, stores it with SetMapping_M2, saves, and sends the SDK action. It does
        /// nothing while GetValueChange is true.
        /// </summary>
        private void ComboBox_M2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!GetValueChange)
                {
                    ViewModel.SelectedSource_M2 = "M2";
                    ViewModel.SourceItemChangedCommand_M2.Execute("M2");

                    // Index to target table, shared by all four key switches in this class: 0 Up,
                    // 1 Down, 2 Left, 3 Right, 4 L1, 5 R1, 6 L2, 7 R2, 8 L3, 9 R3, 10 CRO, 11 CIR,
                    // 12 SQU, 13 TRI, 14 Screenshot, 15 ScreenRecording. An index outside 0–15
                    // (such as -1 with no selection) matches no case, so SelectedTarget_M2 keeps
                    // its previous value and that value is what gets stored and sent.
                    switch (ComboBox_Key_M2.SelectedIndex)
                    {
                        case 0:
                            ViewModel.SelectedTarget_M2 = "Up";
                            ViewModel.TargetItemChangedCommand_M2.Execute("Up");
                            break;
                        case 1:
                            ViewModel.SelectedTarget_M2 = "Down";
                            ViewModel.TargetItemChangedCommand_M2.Execute("Down");
                            break;
                        case 2:
                            ViewModel.SelectedTarget_M2 = "Left";
                            ViewModel.TargetItemChangedCommand_M2.Execute("Left");
                            break;
                        case 3:
                            ViewModel.SelectedTarget_M2 = "Right";
                            ViewModel.TargetItemChangedCommand_M2.Execute("Right");
                            break;
                        case 4:
                            ViewModel.SelectedTarget_M2 = "L1";
                            ViewModel.TargetItemChangedCommand_M2.Execute("L1");
                            break;
                        case 5:
                            ViewModel.SelectedTarget_M2 = "R1";
                            ViewModel.TargetItemChangedCommand_M2.Execute("R1");
                            break;
                        case 6:
                            ViewModel.SelectedTarget_M2 = "L2";
                            ViewModel.TargetItemChangedCommand_M2.Execute("L2");
                            break;
                        case 7:
                            ViewModel.SelectedTarget_M2 = "R2";
                            ViewModel.TargetItemChangedCommand_M2.Execute("R2");
                            break;
                        case 8:
                            ViewModel.SelectedTarget_M2 = "L3";
                            ViewModel.TargetItemChangedCommand_M2.Execute("L3");
                            break;
                        case 9:
                            ViewModel.SelectedTarget_M2 = "R3";
                            ViewModel.TargetItemChangedCommand_M2.Execute("R3");
                            break;
                        case 10:
                            ViewModel.SelectedTarget_M2 = "CRO";
                            ViewModel.TargetItemChangedCommand_M2.Execute("CRO");
                            break;
                        case 11:
                            ViewModel.SelectedTarget_M2 = "CIR";
                            ViewModel.TargetItemChangedCommand_M2.Execute("CIR");
                            break;
                        case 12:
                            ViewModel.SelectedTarget_M2 = "SQU";
                            ViewModel.TargetItemChangedCommand_M2.Execute("SQU");
                            break;
                        case 13:
                            ViewModel.SelectedTarget_M2 = "TRI";
                            ViewModel.TargetItemChangedCommand_M2.Execute("TRI");
                            break;
                        case 14:
                            ViewModel.SelectedTarget_M2 = "Screenshot";
                            ViewModel.TargetItemChangedCommand_M2.Execute("Screenshot");
                            break;
                        case 15:
                            ViewModel.SelectedTarget_M2 = "ScreenRecording";
                            ViewModel.TargetItemChangedCommand_M2.Execute("ScreenRecording");
                            break;
                    }
                    // The target is written into the profile first, then the shared entry saves
                    // it, then the device is told.
                    ViewModel.SetMapping_M2();
                    DataCenter._GC300W.entry.SaveCommand.Execute(null);
                    // The action name is the fixed prefix plus the target, e.g. key index 4 sends
                    // "Gampad_FORCEGC300W_Macro_M2_SetAsL1".
                    DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M2_SetAs" + ViewModel.SelectedTarget_M2);
                    DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M2Value.Text = ViewModel.GetSelectString(ViewModel.SelectedTarget_M2);
                }

            }
            catch
            {

            }

        }

        /// <summary>
        /// Same steps as the M2 key handler for M1, using SelectedTarget, SetMapping_M1 and the M1
        /// action prefix; here the info text is updated before the SDK call rather than after.
        /// </summary>
        private void ComboBox_M1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!GetValueChange)
                {
                    ViewModel.SelectedSource = "M1";
                    ViewModel.SourceItemChangedCommand.Execute("M1");

                    // Uses the same 0–15 index to target table as the M2 switch; for example index
                    // 11 stores "CIR" and sends "Gampad_FORCEGC300W_Macro_M1_SetAsCIR".
                    switch (ComboBox_Key_M1.SelectedIndex)
                    {
                        case 0:
                            ViewModel.SelectedTarget = "Up";
                            ViewModel.TargetItemChangedCommand.Execute("Up");
                            break;
                        case 1:
                            ViewModel.SelectedTarget = "Down";
                            ViewModel.TargetItemChangedCommand.Execute("Down");
                            break;
                        case 2:
                            ViewModel.SelectedTarget = "Left";
                            ViewModel.TargetItemChangedCommand.Execute("Left");
                            break;
                        case 3:
                            ViewModel.SelectedTarget = "Right";
                            ViewModel.TargetItemChangedCommand.Execute("Right");
                            break;
                        case 4:
                            ViewModel.SelectedTarget = "L1";
                            ViewModel.TargetItemChangedCommand.Execute("L1");
                            break;
                        case 5:
                            ViewModel.SelectedTarget = "R1";
                            ViewModel.TargetItemChangedCommand.Execute("R1");
                            break;
                        case 6:
                            ViewModel.SelectedTarget = "L2";
                            ViewModel.TargetItemChangedCommand.Execute("L2");
                            break;
                        case 7:
                            ViewModel.SelectedTarget = "R2";
                            ViewModel.TargetItemChangedCommand.Execute("R2");
                            break;
                        case 8:
                            ViewModel.SelectedTarget = "L3";
                            ViewModel.TargetItemChangedCommand.Execute("L3");
                            break;
                        case 9:
                            ViewModel.SelectedTarget = "R3";
                            ViewModel.TargetItemChangedCommand.Execute("R3");
                            break;
                        case 10:
                            ViewModel.SelectedTarget = "CRO";
                            ViewModel.TargetItemChangedCommand.Execute("CRO");
                            break;
                        case 11:
                            ViewModel.SelectedTarget = "CIR";
                            ViewModel.TargetItemChangedCommand.Execute("CIR");
                            break;
                        case 12:
                            ViewModel.SelectedTarget = "SQU";
                            ViewModel.TargetItemChangedCommand.Execute("SQU");
                            break;
                        case 13:
                            ViewModel.SelectedTarget = "TRI";
                            ViewModel.TargetItemChangedCommand.Execute("TRI");
                            break;
                        case 14:
                            ViewModel.SelectedTarget = "Screenshot";
                            ViewModel.TargetItemChangedCommand.Execute("Screenshot");
                            break;
                        case 15:
                            ViewModel.SelectedTarget = "ScreenRecording";
                            ViewModel.TargetItemChangedCommand.Execute("ScreenRecording");
                            break;
                    }
                    ViewModel.SetMapping_M1();
                    DataCenter._GC300W.entry.SaveCommand.Execute(null);

                    DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M1Value.Text = ViewModel.GetSelectString(ViewModel.SelectedTarget);
                    DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M1_SetAs" + ViewModel.SelectedTarget);
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Reloads the profile and syncs both buttons' combo boxes and info text to it, M1 first
        /// and then M2, each under GetValueChange. Unlike the constructor it only touches the combo
        /// boxes through the registered mapping page's Dispatcher, and it logs exceptions through
        /// the main window instead of dropping them.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Recreates the view model if it was cleared and rebinds the DataContext so the
                // XAML sees the new instance.
                if (this.ViewModel == null)
                {
                    this.ViewModel = new PELRAVELGamePadModels.MappingsViewModel();
                    this.DataContext = this.ViewModel;
                }

                // 初始化 M1
                ViewModel.SelectedSource = "M1";
                ViewModel.SourceItemChangedCommand.Execute("M1");
                // The profile is loaded after M1 is selected as source. If either button's
                // BasicKeyProfile is missing, the method returns before raising GetValueChange, so
                // no combo box is changed.
                ViewModel.Proxy.LoadProfile();

                // 防止 Profile 為 null
                if (ViewModel.Profile?.M1?.BasicKeyProfile == null || ViewModel.Profile?.M2?.BasicKeyProfile == null)
                    return;

                // For an Index that is neither 1 nor 2, M1 is selected as source again; no combo
                // box index is set for M1 in that case, since both branches below require 1 or 2.
                if (ViewModel.Profile.M1.BasicKeyProfile.Index != 1 && ViewModel.Profile.M1.BasicKeyProfile.Index != 2)
                {
                    ViewModel.SelectedSource = "M1";
                    ViewModel.SourceItemChangedCommand.Execute("M1");
                }

                // Raised so the index writes below only update visibility and the profile index
                // inside the SelectionChanged handlers.
                GetValueChange = true;
                if (ViewModel.Profile.M1.BasicKeyProfile.Index == 1)
                {
                    if (ViewModel.SelectedTarget == "NC")
                    {
                        // The ?. chain skips the whole update when either the shared page or its
                        // mapping control is null. Called on the UI thread, Dispatcher.Invoke runs
                        // the delegate at once, so the handlers it triggers see GetValueChange
                        // still true.
                        DataCenter._GC300W?.GC300W_Mapping?.Dispatcher.Invoke(() =>
                        {
                            DataCenter._GC300W.GC300W_Mapping.ComboBox_M1.SelectedIndex = 2;
                            DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M1.Visibility = Visibility.Collapsed;
                        });
                    }
                    else
                    {
                        DataCenter._GC300W?.GC300W_Mapping?.Dispatcher.Invoke(() =>
                        {
                            DataCenter._GC300W.GC300W_Mapping.ComboBox_M1.SelectedIndex = 0;
                            DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M1.SelectedIndex = ViewModel.GetSelectIndex(ViewModel.SelectedTarget);
                            DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M1.Visibility = Visibility.Visible;
                        });
                    }
                }
                else if (ViewModel.Profile.M1.BasicKeyProfile.Index == 2)
                {
                    DataCenter._GC300W?.GC300W_Mapping?.Dispatcher.Invoke(() =>
                    {
                        DataCenter._GC300W.GC300W_Mapping.ComboBox_M1.SelectedIndex = 1;
                        DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M1.Visibility = Visibility.Collapsed;
                    });
                }
                // Briefly cleared between M1 and M2; nothing runs in this gap that reacts to it.
                GetValueChange = false;

                // 初始化 M2
                ViewModel.SelectedSource_M2 = "M2";
                ViewModel.SourceItemChangedCommand_M2.Execute("M2");
                // The profile is loaded a second time after M2 becomes the source, and M2's boxes
                // are set from this second load.
                ViewModel.Proxy.LoadProfile();

                // Same mapping as for M1: Index 1 with "NC" gives mode 2, Index 1 with another
                // target gives mode 0 plus its key index, Index 2 gives mode 1.
                GetValueChange = true;
                if (ViewModel.Profile.M2.BasicKeyProfile.Index == 1)
                {
                    if (ViewModel.SelectedTarget_M2 == "NC")
                    {
                        DataCenter._GC300W?.GC300W_Mapping?.Dispatcher.Invoke(() =>
                        {
                            DataCenter._GC300W.GC300W_Mapping.ComboBox_M2.SelectedIndex = 2;
                            DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M2.Visibility = Visibility.Collapsed;
                        });
                    }
                    else
                    {
                        DataCenter._GC300W?.GC300W_Mapping?.Dispatcher.Invoke(() =>
                        {
                            DataCenter._GC300W.GC300W_Mapping.ComboBox_M2.SelectedIndex = 0;
                            DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M2.SelectedIndex = ViewModel.GetSelectIndex(ViewModel.SelectedTarget_M2);
                            DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M2.Visibility = Visibility.Visible;
                        });
                    }
                }
                else if (ViewModel.Profile.M2.BasicKeyProfile.Index == 2)
                {
                    DataCenter._GC300W?.GC300W_Mapping?.Dispatcher.Invoke(() =>
                    {
                        DataCenter._GC300W.GC300W_Mapping.ComboBox_M2.SelectedIndex = 1;
                        DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M2.Visibility = Visibility.Collapsed;
                    });
                }

                // 最後再做顯示字串
                if (DataCenter._GC300W?.GC300W_INFO != null)
                {
                    // Info text is written only after both buttons' boxes are set, and only when
                    // the info panel exists; GetDisplayText picks between the macro label, the key
                    // name and an empty string.
                    DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M1Value.Text = GetDisplayText(ViewModel.Profile.M1, ViewModel.SelectedTarget);
                    DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M2Value.Text = GetDisplayText(ViewModel.Profile.M2, ViewModel.SelectedTarget_M2);
                }

                GetValueChange = false;
            }
            catch (Exception ex)
            {
                // The tag identifies this method in the error log; GetValueChange is not reset on
                // this path.
                DataCenter._MainWindow?.ErrorLogMessagePrint("Mappings-UserControl_Loaded", ex);
            }
        }

        /// <summary>
        /// Reruns the Loaded logic on demand; the null arguments are fine because
        /// UserControl_Loaded never reads sender or e.
        /// </summary>
        public void UserControl_ReLoaded()
        {
            UserControl_Loaded(this, null);
        }

        /// <summary>
        /// 將邏輯判斷與字串格式化拆開
        /// </summary>
        private string GetDisplayText(dynamic profileButton, string selectedTarget)
        {
            // profileButton is dynamic, so Index and BasicKeyProfile are resolved at run time; a
            // missing member fails only when reached and is caught by UserControl_Loaded's
            // handler.
            if (profileButton.BasicKeyProfile.Index == 2)
            {
                return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_RemapMacro");
            }
            if (profileButton.BasicKeyProfile.Index == 1)
            {
                return ViewModel.GetSelectString(selectedTarget);
            }
            // An Index other than 1 or 2 clears the label rather than leaving stale text.
            return "";
        }

        /// <summary>
        /// Handles a change of M1's mode box. It sets currentchange to 1 while it runs, writes
        /// BasicKeyProfile.Index and key box visibility for the chosen mode, and, unless
        /// GetValueChange is raised, saves the mapping and updates the info panel. The accepted
        /// mode is kept in M1_old_temp so a rejected macro choice can be undone.
        /// </summary>
        private void ComboBox_M1_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // currentchange is 1 while this handler works on M1 and goes back to 0 when a
                // branch completes or an exception is caught; the macro branch that finds no steps
                // leaves it at 1 until the reverting selection change runs this handler again.
                currentchange = 1; //前景為M1
                var v = ComboBox_M1.SelectedIndex; //建立變數提高辨識效能
                switch (v)
                {
                    case 0: //非巨集
                        {
                            // Index is written before the GetValueChange check, so even a
                            // programmatic index set during loading changes the in-memory profile.
                            ViewModel.Profile.M1.BasicKeyProfile.Index = 1;

                            Key_Title_M1.Visibility = Visibility.Visible;
                            ComboBox_Key_M1.Visibility = Visibility.Visible;
                            if (!GetValueChange)
                            {
                                ViewModel.SelectedSource = "M1";
                                ViewModel.SourceItemChangedCommand.Execute("M1");

                                // Reads the key box's current index, using the same 0–15 table as
                                // the other key switches, so switching back to key mode reapplies
                                // whatever key was last shown.
                                switch (ComboBox_Key_M1.SelectedIndex)
                                {
                                    case 0:
                                        ViewModel.SelectedTarget = "Up";
                                        ViewModel.TargetItemChangedCommand.Execute("Up");
                                        break;
                                    case 1:
                                        ViewModel.SelectedTarget = "Down";
                                        ViewModel.TargetItemChangedCommand.Execute("Down");
                                        break;
                                    case 2:
                                        ViewModel.SelectedTarget = "Left";
                                        ViewModel.TargetItemChangedCommand.Execute("Left");
                                        break;
                                    case 3:
                                        ViewModel.SelectedTarget = "Right";
                                        ViewModel.TargetItemChangedCommand.Execute("Right");
                                        break;
                                    case 4:
                                        ViewModel.SelectedTarget = "L1";
                                        ViewModel.TargetItemChangedCommand.Execute("L1");
                                        break;
                                    case 5:
                                        ViewModel.SelectedTarget = "R1";
                                        ViewModel.TargetItemChangedCommand.Execute("R1");
                                        break;
                                    case 6:
                                        ViewModel.SelectedTarget = "L2";
                                        ViewModel.TargetItemChangedCommand.Execute("L2");
                                        break;
                                    case 7:
                                        ViewModel.SelectedTarget = "R2";
                                        ViewModel.TargetItemChangedCommand.Execute("R2");
                                        break;
                                    case 8:
                                        ViewModel.SelectedTarget = "L3";
                                        ViewModel.TargetItemChangedCommand.Execute("L3");
                                        break;
                                    case 9:
                                        ViewModel.SelectedTarget = "R3";
                                        ViewModel.TargetItemChangedCommand.Execute("R3");
                                        break;
                                    case 10:
                                        ViewModel.SelectedTarget = "CRO";
                                        ViewModel.TargetItemChangedCommand.Execute("CRO");
                                        break;
                                    case 11:
                                        ViewModel.SelectedTarget = "CIR";
                                        ViewModel.TargetItemChangedCommand.Execute("CIR");
                                        break;
                                    case 12:
                                        ViewModel.SelectedTarget = "SQU";
                                        ViewModel.TargetItemChangedCommand.Execute("SQU");
                                        break;
                                    case 13:
                                        ViewModel.SelectedTarget = "TRI";
                                        ViewModel.TargetItemChangedCommand.Execute("TRI");
                                        break;
                                    case 14:
                                        ViewModel.SelectedTarget = "Screenshot";
                                        ViewModel.TargetItemChangedCommand.Execute("Screenshot");
                                        break;
                                    case 15:
                                        ViewModel.SelectedTarget = "ScreenRecording";
                                        ViewModel.TargetItemChangedCommand.Execute("ScreenRecording");
                                        break;
                                }
                                // Saves and sends only inside the guard, so loading does not
                                // resend the key mapping to the device.
                                ViewModel.SetMapping_M1();
                                DataCenter._GC300W.entry.SaveCommand.Execute(null);
                                DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M1Value.Text = ViewModel.GetSelectString(ViewModel.SelectedTarget);
                                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M1_SetAs" + ViewModel.SelectedTarget);
                            }
                            // Records mode 0 as the last accepted M1 mode for the macro branch's
                            // revert.
                            M1_old_temp = 0;
                            currentchange = 0; //前景背景都為M1
                            break;
                        }
                    case 1: //巨集
                        {
                            // A macro with zero active steps cannot be selected: the selection is
                            // put back instead of changing the profile.
                            if (ViewModel.Profile.M1.MacroKeyProfile.ActiveStepCount == 0)
                            {
                                // The "macro does not exist" popup is suppressed while the macros
                                // page is recording a macro.
                                if (!DataCenter._GC300W.GC300W_Macros.IsSettingMacro)
                                {
                                    DataCenter._GC300W.grid_PopMessageGamepad_MacroNotExist.Visibility = Visibility.Visible;
                                }
                                // The revert is queued with BeginInvoke, so it runs after the
                                // current SelectionChanged call returns; it fires this handler
                                // again with the previous mode, which then resets currentchange.
                                this.Dispatcher.BeginInvoke(new Action(() => ComboBox_M1.SelectedIndex = M1_old_temp), DispatcherPriority.Normal);
                            }
                            else
                            {
                                // Index 2 marks M1 as a macro; the macro steps themselves already
                                // live in MacroKeyProfile and are left unchanged.
                                ViewModel.Profile.M1.BasicKeyProfile.Index = 2;
                                ComboBox_Key_M1.Visibility = Visibility.Collapsed;
                                Key_Title_M1.Visibility = Visibility.Collapsed;
                                if (!GetValueChange)
                                {
                                    // Macro mode saves through Proxy.SaveProfile rather than
                                    // SetMapping_M1, since no key target is chosen.
                                    ViewModel.Proxy.SaveProfile();
                                    DataCenter._GC300W.entry.SaveCommand.Execute(null);
                                    DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M1Value.Text = (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_RemapMacro");
                                }
                                // This send sits outside the GetValueChange guard, so it also runs
                                // when loading sets M1 to macro mode.
                                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M1_SetAsMacro");
                                M1_old_temp = 1;
                                currentchange = 0; //前景背景都為M1
                            }
                            break;
                        }
                    default:
                        {
                            // Disabled mode keeps Index 1 (a key mapping) but with the target
                            // "NC", which is how the constructor and UserControl_Loaded recognize
                            // it and show mode 2.
                            ViewModel.Profile.M1.BasicKeyProfile.Index = 1;
                            ComboBox_Key_M1.Visibility = Visibility.Collapsed;
                            Key_Title_M1.Visibility = Visibility.Collapsed;
                            if (!GetValueChange)
                            {
                                ViewModel.SelectedSource = "M1";
                                ViewModel.SourceItemChangedCommand.Execute("M1");
                                ViewModel.SelectedTarget = "NC";
                                ViewModel.TargetItemChangedCommand.Execute("NC");
                                ViewModel.SetMapping_M1();
                                DataCenter._GC300W.entry.SaveCommand.Execute(null);
                                DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M1Value.Text = ViewModel.GetSelectString(ViewModel.SelectedTarget);
                            }
                            // Sent outside the GetValueChange guard, so loading a disabled M1 also
                            // sends this action.
                            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M1_SetAsDisable");
                            M1_old_temp = 2;
                            currentchange = 0; //前景背景都為M1
                            break;
                        }
                }

            }
            catch
            {
                // Resets the M1/M2 marker so a failure does not leave it at 1.
                currentchange = 0;
            }

        }

        /// <summary>
        /// M2 counterpart of ComboBox_M1_SelectionChanged_1, with currentchange 2 and M2_old_temp.
        /// In disabled mode it sends the SDK action only inside the GetValueChange guard, whereas
        /// the M1 handler sends it outside.
        /// </summary>
        private void ComboBox_M2_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            try
            {


                currentchange = 2; //前景為M2
                var v = ComboBox_M2.SelectedIndex; //建立變數提高辨識效能
                switch (v)
                {
                    case 0: //非巨集
                        {
                            // Index is written before the guard, as for M1, so programmatic loads
                            // also update the in-memory profile.
                            ViewModel.Profile.M2.BasicKeyProfile.Index = 1;
                            Key_Title_M2.Visibility = Visibility.Visible;
                            ComboBox_Key_M2.Visibility = Visibility.Visible;
                            if (!GetValueChange)
                            {
                                ViewModel.SelectedSource_M2 = "M2";
                                ViewModel.SourceItemChangedCommand_M2.Execute("M2");

                                switch (ComboBox_Key_M2.SelectedIndex)
                                {
                                    case 0:
                                        ViewModel.SelectedTarget_M2 = "Up";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("Up");
                                        break;
                                    case 1:
                                        ViewModel.SelectedTarget_M2 = "Down";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("Down");
                                        break;
                                    case 2:
                                        ViewModel.SelectedTarget_M2 = "Left";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("Left");
                                        break;
                                    case 3:
                                        ViewModel.SelectedTarget_M2 = "Right";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("Right");
                                        break;
                                    case 4:
                                        ViewModel.SelectedTarget_M2 = "L1";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("L1");
                                        break;
                                    case 5:
                                        ViewModel.SelectedTarget_M2 = "R1";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("R1");
                                        break;
                                    case 6:
                                        ViewModel.SelectedTarget_M2 = "L2";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("L2");
                                        break;
                                    case 7:
                                        ViewModel.SelectedTarget_M2 = "R2";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("R2");
                                        break;
                                    case 8:
                                        ViewModel.SelectedTarget_M2 = "L3";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("L3");
                                        break;
                                    case 9:
                                        ViewModel.SelectedTarget_M2 = "R3";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("R3");
                                        break;
                                    case 10:
                                        ViewModel.SelectedTarget_M2 = "CRO";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("CRO");
                                        break;
                                    case 11:
                                        ViewModel.SelectedTarget_M2 = "CIR";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("CIR");
                                        break;
                                    case 12:
                                        ViewModel.SelectedTarget_M2 = "SQU";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("SQU");
                                        break;
                                    case 13:
                                        ViewModel.SelectedTarget_M2 = "TRI";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("TRI");
                                        break;
                                    case 14:
                                        ViewModel.SelectedTarget_M2 = "Screenshot";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("Screenshot");
                                        break;
                                    case 15:
                                        ViewModel.SelectedTarget_M2 = "ScreenRecording";
                                        ViewModel.TargetItemChangedCommand_M2.Execute("ScreenRecording");
                                        break;
                                }
                                ViewModel.SetMapping_M2();
                                DataCenter._GC300W.entry.SaveCommand.Execute(null);
                                DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M2Value.Text = ViewModel.GetSelectString(ViewModel.SelectedTarget_M2);
                                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M2_SetAs" + ViewModel.SelectedTarget_M2);
                            }
                            M2_old_temp = 0;
                            currentchange = 0; //前景背景都為M2
                            break;
                        }

                    case 1: //巨集
                        {
                            // Same rule as M1: a macro with zero active steps is rejected and the
                            // previous M2 mode is restored later.
                            if (ViewModel.Profile.M2.MacroKeyProfile.ActiveStepCount == 0)
                            {
                                if (!DataCenter._GC300W.GC300W_Macros.IsSettingMacro)
                                {
                                    DataCenter._GC300W.grid_PopMessageGamepad_MacroNotExist.Visibility = Visibility.Visible;
                                }
                                // Queued revert to the last accepted M2 mode; it reruns this
                                // handler, which clears currentchange.
                                this.Dispatcher.BeginInvoke(new Action(() => ComboBox_M2.SelectedIndex = M2_old_temp), DispatcherPriority.Normal);
                            }
                            else
                            {
                                ViewModel.Profile.M2.BasicKeyProfile.Index = 2;
                                ComboBox_Key_M2.Visibility = Visibility.Collapsed;
                                Key_Title_M2.Visibility = Visibility.Collapsed;
                                if (!GetValueChange)
                                {
                                    // Saves the whole profile rather than a key mapping, then
                                    // refreshes the shared entry and the label.
                                    ViewModel.Proxy.SaveProfile();
                                    DataCenter._GC300W.entry.SaveCommand.Execute(null);
                                    DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M2Value.Text = (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_RemapMacro");
                                }
                                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M2_SetAsMacro");
                                M2_old_temp = 1;

                                currentchange = 0; //前景並非M2
                            }
                            break;
                        }
                    default:
                        {
                            // Disabled is stored as a key mapping to "NC", matching what the load
                            // code reads back as mode 2.
                            ViewModel.Profile.M2.BasicKeyProfile.Index = 1;
                            Key_Title_M2.Visibility = Visibility.Collapsed;
                            ComboBox_Key_M2.Visibility = Visibility.Collapsed;
                            if (!GetValueChange)
                            {
                                ViewModel.SelectedSource_M2 = "M2";
                                ViewModel.SourceItemChangedCommand_M2.Execute("M2");
                                ViewModel.SelectedTarget_M2 = "NC";
                                ViewModel.TargetItemChangedCommand_M2.Execute("NC");
                                ViewModel.SetMapping_M2();
                                DataCenter._GC300W.entry.SaveCommand.Execute(null);
                                DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M2Value.Text = ViewModel.GetSelectString(ViewModel.SelectedTarget_M2);
                                // Unlike M1, this send is inside the guard, so loading a disabled
                                // M2 sends nothing.
                                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M2_SetAsDisable");
                            }
                            M2_old_temp = 2;
                            currentchange = 0; //前景背景都為M2
                            break;
                        }
                }

            }
            catch
            {
                // Clears the M2 marker after a failure.
                currentchange = 0;
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Restores factory mappings: both buttons in key mode, M1 on key index 11 ("CIR") and M2
        /// on index 10 ("CRO"). GetValueChange is not raised, so any SelectionChanged handlers
        /// attached to these boxes run their save and send paths when an index actually changes.
        /// </summary>
        public void Button_Mapping_Default_Click(object sender, RoutedEventArgs e) {
            try {
                ComboBox_M1.SelectedIndex = 0;
                ComboBox_Key_M1.SelectedIndex = 11;
                ComboBox_M2.SelectedIndex = 0;
                ComboBox_Key_M2.SelectedIndex = 10;
                // The labels are fixed letters here rather than GetSelectString output, which the
                // key handlers may overwrite if they run.
                DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M1Value.Text = "B";
                DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M2Value.Text = "A";
                // A separate default action is sent after the individual boxes are set.
                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_Default");
            }
            catch { }
        }

        // 錯誤修正屬性
        private int M1_old_temp = 0;
        /// <summary>
        /// Last accepted mode index (0 key, 1 macro, 2 disabled) for M1 and M2, used to undo a
        /// rejected macro choice; both start at 0 before any mode has been handled.
        /// </summary>
        private int M2_old_temp = 0;
    }
}
