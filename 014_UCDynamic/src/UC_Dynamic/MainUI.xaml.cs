/*
 * Builds and drives a utility page: it fills a canvas with package cards, runs the header buttons,
 * pop-up panels and message box, and starts background work through shared DataCenter state. On
 * load it stores the loading storyboard, sets localized accessibility names and checks network
 * reachability. It then either starts a thread running UpdatePackageData or shows the category
 * view in place of the list. GenerateUI rebuilds the cards from DataCenter._BS_Package and
 * DataCenter.PackageData.DefinePackage. Its "update all" and "install all" buttons mark waiting
 * items as StartDownload and call ProcessAPIData, which locks the UI, checks the terminal server
 * and starts the monitor thread. On unload the shared lists are cleared and the animation is
 * stopped.
 */
using CS_CommonAPI;
using CS_CommonAPI.Impletation;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UC_Dynamic
{
    /// <summary>
    /// MainUI.xaml 的互動邏輯
    /// </summary>
    public partial class MainUI : UserControl
    {
        #region Enum

        #endregion

        #region Variable
        /// <summary>
        /// Created anew by each GenerateUI pass, and only when that pass decides the button is
        /// needed. Otherwise it keeps the button from an earlier pass, or null, after
        /// Canvas_ItemContent has been cleared.
        /// </summary>
        internal Button Btn_UpdateAll;
        internal Button Btn_InstallAll;
        #endregion

        #region Property
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent creates the XAML-named elements (Btn_FeatureVideo,
        /// Canvas_ItemContent and others) that every handler below uses.
        /// </summary>
        public MainUI()
        {
            InitializeComponent();
        }
        #endregion

        #region Method
        #endregion

        #region Event
        #region UserControl
        /// <summary>
        /// Runs each time the control enters the visual tree. It resets per-session state, then
        /// chooses between loading package data in the background and showing the category page
        /// straight away.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // M11 of the device transform is the horizontal device-pixel scale, for example 1.5 at
            // 144 DPI.
            var dpiXFactor = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice.M11;

            // TryFindResource returns null for a missing key instead of throwing, so a missing
            // storyboard leaves the field null, and every later use checks for null.
            try
            {
                DataCenter.Storyboard_LoadingTransform = TryFindResource("Storyboard_LoadingTransform") as Storyboard;
            }
            catch
            {
                C_Log.Print("Can't find LoadingTransform resources.");
            }

            // UI_Platform values 1 and 2 hide the title image, and 3 and 4 show it. Any other
            // value leaves the visibility set in XAML.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 1:
                case 2:
                    this.Image_EVA_Title.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                case 4:
                    this.Image_EVA_Title.Visibility = Visibility.Visible;
                    break;
            }

            // Each load starts with an empty action command list.
            DataCenter.List_ActionCMD.Clear();

            // The mask and animation start only when the storyboard was found.
            // UserControl_Unloaded collapses and stops them under the same check.
            if (DataCenter.Storyboard_LoadingTransform != null)
            {
                this.Grid_Loading_Mask.Visibility = Visibility.Visible;
                DataCenter.Storyboard_LoadingTransform.Begin();
            }

            String sToolTipStr;

            // Each lookup replaces the button's accessible name only when the localized text is
            // not blank, so a key with no text keeps the name from XAML.
            sToolTipStr = DataCenter._Main.ToMultiStr("T_Utility_Narrator_FeatureVideo_Btn");

            if (!String.IsNullOrWhiteSpace(sToolTipStr))
            {
                Btn_FeatureVideo.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, sToolTipStr);
            }

            sToolTipStr = DataCenter._Main.ToMultiStr("T_Utility_Category_Usage Scenarios");

            if (!String.IsNullOrWhiteSpace(sToolTipStr))
            {
                Btn_Utility_UsageScenarios.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, sToolTipStr);
            }

            sToolTipStr = DataCenter._Main.ToMultiStr("T_Utility_SettingHistory_Title");

            if (!String.IsNullOrWhiteSpace(sToolTipStr))
            {
                Btn_Utility_SettingAndHistory.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, sToolTipStr);
            }

            sToolTipStr = DataCenter._Main.ToMultiStr("T_Utility_Narrator_Info_Btn");

            if (!String.IsNullOrWhiteSpace(sToolTipStr))
            {
                Btn_Utility_Info.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, sToolTipStr);
            }

            // Logs three LCIDs in order: the OS, the OS display and the app's display setting.
            C_Log.Print(String.Format("LCID (OS, OS Display, App) : {0}, {1}, {2}.",
                                        DataCenter.PlatformInfo.OS_LCID,
                                        DataCenter.PlatformInfo.DisplayLCID,
                                        DataCenter.CenterDisplay_LCID));

            C_Log.Print("Using" + (DataCenter._Main.IsChinaDisplay() ? " simplified chinese " : " standard ") + "interface.");

            // Any non-blank result from RefreshWebUrl counts as connected. A null, empty or
            // whitespace result counts as offline.
            DataCenter.NetworkConnected = String.IsNullOrWhiteSpace(EX_ModeTool.RefreshWebUrl()) == false;

            // The usage-scenarios button appears only when online. Btn_Utility_Pop_Close_Click
            // applies the same rule when it restores the header.
            DataCenter._MainUI.Btn_Utility_UsageScenarios.Visibility = DataCenter.NetworkConnected ? Visibility.Visible : Visibility.Collapsed;

            // Because of short-circuit evaluation, CheckUserOpened(false) is called only when
            // online. Offline, or when it returns true, package data loads in the background.
            // Otherwise the category page is shown.
            if (DataCenter.NetworkConnected == false || DataCenter._Category.CheckUserOpened(false))
            {
                // The thread is stored in DataCenter so UserControl_Unloaded can interrupt it.
                DataCenter.Thread_PackageData = new System.Threading.Thread(DataCenter._Main.UpdatePackageData);
                DataCenter.Thread_PackageData.Start();
            }
            else
            {
                // The category and recommended controls are created together once and reused.
                // Btn_Utility_UsageScenarios_Click repeats this same lazy creation.
                if (DataCenter._UC_Category == null)
                {
                    DataCenter._UC_Category = new UC_Category();
                    DataCenter._UC_Recommended = new UC_Recommended();
                }

                // Hidden keeps each button's layout space, unlike Collapsed, so the header does
                // not reflow while the category page is up. Btn_Utility_Pop_Close_Click sets these
                // buttons visible again.
                DataCenter._MainUI.Btn_FeatureVideo.Visibility = Visibility.Hidden;
                DataCenter._MainUI.Btn_Utility_UsageScenarios.Visibility = Visibility.Hidden;
                DataCenter._MainUI.Btn_Utility_SettingAndHistory.Visibility = Visibility.Hidden;
                DataCenter._MainUI.Btn_Utility_Info.Visibility = Visibility.Hidden;

                DataCenter._MainUI.ScrollViewer_Content.Visibility = Visibility.Hidden;

                // Clearing first leaves the reused UC_Category instance as the canvas's only child
                // and keeps it from being added a second time.
                DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Clear();
                DataCenter._MainUI.Canvas_Utility_Category_MainContent.Children.Add(DataCenter._UC_Category);

                DataCenter._MainUI.Canvas_Utility_Category_MainContent.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Tears down what Loaded and GenerateUI set up, so the next load starts from empty lists
        /// and no package data.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            C_Log.Print("===============================================================");

            // The cards, the package list, the new-feature names and PackageData are all dropped.
            // Btn_FeatureVideo_Click then does nothing until data is loaded again.
            this.Canvas_ItemContent.Children.Clear();

            DataCenter._BS_Package.Clear();

            DataCenter.List_NewFeatrueName.Clear();

            DataCenter.PackageData = null;

            // Interrupt is called only when the state is exactly Running. A thread in
            // WaitSleepJoin, for example, is not interrupted, and its reference stays in
            // DataCenter.
            if (DataCenter.Thread_PackageData != null)
            {
                if (DataCenter.Thread_PackageData.ThreadState == System.Threading.ThreadState.Running)
                {
                    // Thread.Interrupt raises ThreadInterruptedException inside that thread the
                    // next time it blocks.
                    DataCenter.Thread_PackageData.Interrupt();
                    DataCenter.Thread_PackageData = null;
                }
            }

            // Stop ends the animation, and Remove then releases the clock that Begin created.
            if (DataCenter.Storyboard_LoadingTransform != null)
            {
                this.Grid_Loading_Mask.Visibility = Visibility.Collapsed;

                DataCenter.Storyboard_LoadingTransform.Stop();
                DataCenter.Storyboard_LoadingTransform.Remove();
            }
        }
        #endregion UserControl
        #region Button
        /// <summary>
        /// Opens the page's instruction URL with the system launcher. InstructionURL_2 is used for
        /// the China display and InstructionURL otherwise. With no package data or a blank URL,
        /// nothing happens.
        /// </summary>
        private void Btn_FeatureVideo_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.PackageData != null)
            {
                if (DataCenter._Main.IsChinaDisplay())
                {
                    if (!String.IsNullOrWhiteSpace(DataCenter.PackageData.InstructionURL_2))
                    {
                        // The launch is started and not awaited, so the handler returns at once.
                        Windows.System.Launcher.LaunchUriAsync(new Uri(DataCenter.PackageData.InstructionURL_2));
                    }
                }
                else
                {
                    if (!String.IsNullOrWhiteSpace(DataCenter.PackageData.InstructionURL))
                    {
                        Windows.System.Launcher.LaunchUriAsync(new Uri(DataCenter.PackageData.InstructionURL));
                    }
                }
            }
        }

        /// <summary>
        /// Each click flips the description panel between Visible and Collapsed.
        /// </summary>
        private void Btn_Utility_Info_Click(object sender, RoutedEventArgs e)
        {
            this.Canvas_DescContent.Visibility = this.Canvas_DescContent.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Queues every installed package that is in WaitStopAndUpdate with no progress yet. The
        /// clicked button is collapsed first, so it cannot be pressed again until GenerateUI builds
        /// a new one.
        /// </summary>
        private void Btn_UpdateAll_Click(object sender, RoutedEventArgs e)
        {
            (sender as Button).Visibility = Visibility.Collapsed;

            Boolean HaveUpdateAll = false;

            foreach (BS_PackageItem Item in DataCenter._BS_Package)
            {
                // Every item's update button is disabled when its caption equals the localized
                // "Open" text, and enabled otherwise, whether or not the item is queued.
                Item.BtnUpdateEnabled = !Item.Btn_DisplayStr.Equals(DataCenter._Main.ToMultiStr("T_Utility_Open"));
                
                // Item._Index is the item's position in DefinePackage. Only items with NoStatus
                // are taken, so an item already downloading or failed is not queued twice.
                if (DataCenter.PackageData.DefinePackage[Item._Index].InstallStatus == Enum_InstallStatus.WaitStopAndUpdate && DataCenter.PackageData.DefinePackage[Item._Index].ProgressStatus == Enum_ProgressStatus.NoStatus)
                {
                    Item.BtnUpdateVisibility = Visibility.Collapsed;
                    Item.StatusStr = DataCenter._Main.ToMultiStr("T_Utility_WaitDownload");
                    Item.StatusStrVisibility = Visibility.Visible;
                    Item.BarStatus = 0;
                    Item.ProgressBarVisibility = Visibility.Visible;
                    Item.MenuVisibility = Visibility.Collapsed;
                    Item.CancelVisibility = Visibility.Visible;
                    // StartDownload is the status GenerateUI shows as waiting, with a progress bar
                    // and a cancel button.
                    DataCenter.PackageData.DefinePackage[Item._Index].ProgressStatus = Enum_ProgressStatus.StartDownload;
                    HaveUpdateAll = true;
                }
            }

            // ProcessAPIData runs once, and only if something was queued. For example, three items
            // with one eligible give one StartDownload and one call.
            if (HaveUpdateAll)
            {
                ProcessAPIData();
            }
        }

        /// <summary>
        /// Mirrors Btn_UpdateAll_Click for the installable section, selecting items in WaitInstall
        /// with NoStatus instead of WaitStopAndUpdate.
        /// </summary>
        private void Btn_InstallAll_Click(object sender, RoutedEventArgs e)
        {
            (sender as Button).Visibility = Visibility.Collapsed;

            Boolean HaveUpdateAll = false;

            foreach (BS_PackageItem Item in DataCenter._BS_Package)
            {
                Item.BtnUpdateEnabled = !Item.Btn_DisplayStr.Equals(DataCenter._Main.ToMultiStr("T_Utility_Open"));
                
                if (DataCenter.PackageData.DefinePackage[Item._Index].InstallStatus == Enum_InstallStatus.WaitInstall && DataCenter.PackageData.DefinePackage[Item._Index].ProgressStatus == Enum_ProgressStatus.NoStatus)
                {
                    Item.BtnUpdateVisibility = Visibility.Collapsed;
                    Item.StatusStr = DataCenter._Main.ToMultiStr("T_Utility_WaitDownload");
                    Item.StatusStrVisibility = Visibility.Visible;
                    Item.BarStatus = 0;
                    Item.ProgressBarVisibility = Visibility.Visible;
                    Item.MenuVisibility = Visibility.Collapsed;
                    Item.CancelVisibility = Visibility.Visible;
                    DataCenter.PackageData.DefinePackage[Item._Index].ProgressStatus = Enum_ProgressStatus.StartDownload;
                    HaveUpdateAll = true;
                }
            }

            if (HaveUpdateAll)
            {
                ProcessAPIData();
            }
        }
        #endregion Button
        #region Method
        /// <summary>
        /// Rebuilds Canvas_ItemContent from scratch: an installed section, then an installable
        /// section or a no-network notice. DataCenter.PackageData must be set before the call,
        /// because it is read without a null check. MarginTop is the running vertical offset, and
        /// each section adds its height to it.
        /// </summary>
        internal void GenerateUI()
        {
            Canvas_ItemContent.Children.Clear();

            Double MarginTop = 0;

            // Tab order restarts at 4. Each card takes two values, one for the card and one for
            // its menu, and each "all" button takes one. The first card gets 4 and 5, the second 6
            // and 7.
            DataCenter.CurTabIndex = 4;

            if (DataCenter._Main.IsChinaDisplay())
            {
                this.Btn_FeatureVideo.Visibility = String.IsNullOrWhiteSpace(DataCenter.PackageData.InstructionURL_2) ? Visibility.Collapsed : Visibility.Visible;
            }
            else
            {
                this.Btn_FeatureVideo.Visibility = String.IsNullOrWhiteSpace(DataCenter.PackageData.InstructionURL) ? Visibility.Collapsed : Visibility.Visible;
            }

            // The installed section is drawn only if at least one package is WaitUpdate or
            // WaitStopAndUpdate. Inside, it lists every package not in NoUtility, WaitDownload or
            // WaitInstall, so installed packages with no pending update appear too.
            if (DataCenter._BS_Package.FindIndex(x => x._InstallStatus == Enum_InstallStatus.WaitUpdate || x._InstallStatus == Enum_InstallStatus.WaitStopAndUpdate) > -1)
            {
                Int32 Row = 0;
                Int32 Column = 0;
                Int32 HaveUpdateIndex = 0;
                Boolean HaveUpdateAll = false;
                // The localized update caption, compared with each card's button caption to decide
                // whether "update all" is needed.
                String InstallKey = DataCenter._Main.ToMultiStr("T_Utility_Update");

                TextBlock Txtblk = new TextBlock();
                Txtblk.Text = DataCenter._Main.ToMultiStr("T_Utility_Installed");
                Txtblk.Style = DataCenter._Main.ToStyle("Utility_Style_TxtBlock_Title_40");
                Txtblk.Margin = new Thickness(0, MarginTop, 0, 0);
                this.Canvas_ItemContent.Children.Add(Txtblk);
                // The section title takes 100 units before the first card row.
                MarginTop += 100;

                for (Int32 i = 0; i < DataCenter._BS_Package.Count; i++)
                {
                    if (DataCenter._BS_Package[i]._InstallStatus != Enum_InstallStatus.NoUtility &&
                        DataCenter._BS_Package[i]._InstallStatus != Enum_InstallStatus.WaitDownload &&
                        DataCenter._BS_Package[i]._InstallStatus != Enum_InstallStatus.WaitInstall)
                    {
                        // Four cards per row, 664 wide and 480 tall. The sixth card (index 5)
                        // lands at column 1, row 1, margin (664, MarginTop + 480).
                        Column = HaveUpdateIndex % 4;
                        Row = HaveUpdateIndex / 4;

                        HaveUpdateIndex++;

                        DataCenter._BS_Package[i].CurTabIndex = DataCenter.CurTabIndex++;
                        DataCenter._BS_Package[i].CurTabIndex_Menu = DataCenter.CurTabIndex++;

                        Int32 idx = DataCenter._BS_Package[i]._Index;

                        // While the monitor is running, no card's update button can be pressed.
                        if (DataCenter._Main.StartMonitor)
                        {
                            DataCenter._BS_Package[i].BtnUpdateEnabled = false;
                        }

                        // For the three active states, the status text is prefixed with the
                        // percentage. ProgressRate 42 while Downloading gives "42 % " plus the
                        // text for "T_Utility_Downloading". The key is built from the enum name
                        // through Convert.ToString, and the leading @ is only a
                        // verbatim-identifier prefix.
                        switch (DataCenter.PackageData.DefinePackage[idx].ProgressStatus)
                        {
                            case Enum_ProgressStatus.Downloading:
                            case Enum_ProgressStatus.Installing:
                            case Enum_ProgressStatus.Uninstalling:
                                DataCenter._BS_Package[i].StatusStr = @DataCenter.PackageData.DefinePackage[idx].ProgressRate + " % " + DataCenter._Main.ToMultiStr("T_Utility_" + Convert.ToString(DataCenter.PackageData.DefinePackage[idx].ProgressStatus));
                                break;
                            default:
                                DataCenter._BS_Package[i].StatusStr = DataCenter._Main.ToMultiStr("T_Utility_" + Convert.ToString(DataCenter.PackageData.DefinePackage[idx].ProgressStatus));
                                break;
                        }

                        // Sets visibilities by progress state. The empty cases, and any state not
                        // listed, leave the item's existing visibility values as they were.
                        // Installing and Uninstalling only hide the cancel button.
                        switch (DataCenter.PackageData.DefinePackage[idx].ProgressStatus)
                        {
                            case Enum_ProgressStatus.NoStatus:
                                DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Visible;
                                DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Collapsed;
                                DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Collapsed;
                                DataCenter._BS_Package[i].MenuVisibility = Visibility.Visible;
                                break;
                            case Enum_ProgressStatus.Installing:
                            case Enum_ProgressStatus.Uninstalling:
                                DataCenter._BS_Package[i].CancelVisibility = Visibility.Collapsed;
                                break;
                            case Enum_ProgressStatus.StartDownload:
                            case Enum_ProgressStatus.Downloading:
                            case Enum_ProgressStatus.Waiting:
                            case Enum_ProgressStatus.StartUninstall:
                                DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Collapsed;
                                DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Visible;
                                DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Visible;
                                DataCenter._BS_Package[i].MenuVisibility = Visibility.Collapsed;
                                DataCenter._BS_Package[i].CancelVisibility = Visibility.Visible;
                                break;
                            case Enum_ProgressStatus.ANOMALY:
                            case Enum_ProgressStatus.STOP_ANOMALY:
                            case Enum_ProgressStatus.USER_CANCEL:
                            case Enum_ProgressStatus.Uninstalled:
                            case Enum_ProgressStatus.Successful:
                                DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Collapsed;
                                DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Visible;
                                DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Collapsed;
                                DataCenter._BS_Package[i].MenuVisibility = Visibility.Collapsed;
                                DataCenter._BS_Package[i].CancelVisibility = Visibility.Collapsed;
                                break;
                            case Enum_ProgressStatus.Invalid_Parameter:
                                break;
                            case Enum_ProgressStatus.Invalid_Version:
                                break;
                            case Enum_ProgressStatus.SpaceNotEnough:
                                break;
                            case Enum_ProgressStatus.Newest:
                                break;
                            case Enum_ProgressStatus.Installed:
                                break;
                        }

                        // The new-feature tip shows when the item's component name is in
                        // List_NewFeatrueName.
                        DataCenter._BS_Package[i].NewFeatureTipVisibility = DataCenter.List_NewFeatrueName.Contains(DataCenter._BS_Package[i]._Component) ? Visibility.Visible : Visibility.Collapsed;

                        UC_PackageItem _UC_PackageItem = new UC_PackageItem(DataCenter._BS_Package[i]);
                        // Z-index falls with the list index, so earlier cards draw above later
                        // ones: i = 0 gets 900, i = 3 gets 897.
                        Panel.SetZIndex(_UC_PackageItem, 900 - i);
                        _UC_PackageItem.Margin = new Thickness(Column * 664, MarginTop + Row * 480, 0, 0);

                        this.Canvas_ItemContent.Children.Add(_UC_PackageItem);

                        // HaveUpdateAll latches. Once any card shows the update caption with
                        // NoStatus, it stays true for the rest of the loop.
                        if (!HaveUpdateAll)
                        {
                            HaveUpdateAll = DataCenter._BS_Package[i].Btn_DisplayStr.Equals(InstallKey) && DataCenter.PackageData.DefinePackage[idx].ProgressStatus == Enum_ProgressStatus.NoStatus;
                        }
                    }
                }

                // Row still holds the last card's row. The entry test guarantees at least one
                // card, so five cards give a last Row of 1 and a section height of 2 × 480 = 960.
                MarginTop += (Row + 1) * 480;

                // The button sits at x 2320 on the same line as the section title. The previous
                // instance was removed by the Clear at the top of this method.
                if (HaveUpdateAll)
                {
                    Btn_UpdateAll = new Button();
                    Btn_UpdateAll.Content = DataCenter._Main.ToMultiStr("T_Utility_Update All");
                    Btn_UpdateAll.Style = DataCenter._Main.ToStyle("Utility_Style_Btn_UpdateAll_258x70");
                    Btn_UpdateAll.Margin = new Thickness(2320, Txtblk.Margin.Top, 0, 0);
                    Btn_UpdateAll.TabIndex = DataCenter.CurTabIndex++;
                    Btn_UpdateAll.Click += Btn_UpdateAll_Click;

                    // The name combines the section and button texts. It counts as blank only when
                    // both lookups are blank, because the joining space alone is whitespace.
                    String sToolTip = DataCenter._Main.ToMultiStr("T_Utility_Installed") + " " + DataCenter._Main.ToMultiStr("T_Utility_Update All");
                    if (!string.IsNullOrWhiteSpace(sToolTip))
                    {
                        Btn_UpdateAll.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, sToolTip);
                    }
                    this.Canvas_ItemContent.Children.Add(Btn_UpdateAll);
                }
            }

            // The installable section needs a network connection. Offline, a fixed no-network
            // notice takes its place.
            if (DataCenter.NetworkConnected)
            {
                // Drawn only when some package is WaitInstall. The cards themselves come from the
                // broader test described inside the loop.
                if (DataCenter._BS_Package.FindIndex(x => x._InstallStatus == Enum_InstallStatus.WaitInstall) > -1)
                {
                    Int32 Row = 0;
                    Int32 Column = 0;
                    Int32 HaveInstallIndex = 0;

                    TextBlock Txtblk = new TextBlock();
                    Txtblk.Text = DataCenter._Main.ToMultiStr("T_Utility_Installable items");
                    Txtblk.Style = DataCenter._Main.ToStyle("Utility_Style_TxtBlock_Title_40");
                    Txtblk.Margin = new Thickness(0, MarginTop, 0, 0);
                    this.Canvas_ItemContent.Children.Add(Txtblk);
                    MarginTop += 100;

                    for (Int32 i = 0; i < DataCenter._BS_Package.Count; i++)
                    {
                        // This section takes every package that is waiting to be downloaded or
                        // installed, so the test is broader than WaitInstall alone.
                        if (DataCenter._BS_Package[i]._InstallStatus == Enum_InstallStatus.WaitInstall ||
                            DataCenter._BS_Package[i]._InstallStatus == Enum_InstallStatus.WaitDownload)
                        {
                            // This section keeps its own counter, so its first card starts at
                            // column 0, row 0 under its own title.
                            Column = HaveInstallIndex % 4;
                            Row = HaveInstallIndex / 4;

                            HaveInstallIndex++;

                            DataCenter._BS_Package[i].CurTabIndex = DataCenter.CurTabIndex++;
                            DataCenter._BS_Package[i].CurTabIndex_Menu = DataCenter.CurTabIndex++;

                            Int32 idx = DataCenter._BS_Package[i]._Index;

                            switch (DataCenter.PackageData.DefinePackage[idx].ProgressStatus)
                            {
                                case Enum_ProgressStatus.Downloading:
                                case Enum_ProgressStatus.Installing:
                                case Enum_ProgressStatus.Uninstalling:
                                    DataCenter._BS_Package[i].StatusStr = @DataCenter.PackageData.DefinePackage[idx].ProgressRate + " % " + DataCenter._Main.ToMultiStr("T_Utility_" + Convert.ToString(DataCenter.PackageData.DefinePackage[idx].ProgressStatus));
                                    break;
                                default:
                                    DataCenter._BS_Package[i].StatusStr = DataCenter._Main.ToMultiStr("T_Utility_" + Convert.ToString(DataCenter.PackageData.DefinePackage[idx].ProgressStatus));
                                    break;
                            }

                            switch (DataCenter.PackageData.DefinePackage[idx].ProgressStatus)
                            {
                                case Enum_ProgressStatus.NoStatus:
                                    DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Visible;
                                    DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Collapsed;
                                    DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Collapsed;

                                    // With no progress, the menu shows only if the package has an
                                    // instruction URL for the current display language.
                                    if (DataCenter._Main.IsChinaDisplay())
                                    {
                                        DataCenter._BS_Package[i].MenuVisibility = String.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[idx].InstructionURL_2) ? Visibility.Collapsed : Visibility.Visible;
                                    }
                                    else
                                    {
                                        DataCenter._BS_Package[i].MenuVisibility = String.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[idx].InstructionURL) ? Visibility.Collapsed : Visibility.Visible;
                                    }

                                    break;
                                case Enum_ProgressStatus.Installing:
                                case Enum_ProgressStatus.Uninstalling:
                                    DataCenter._BS_Package[i].CancelVisibility = Visibility.Collapsed;
                                    break;
                                case Enum_ProgressStatus.StartDownload:
                                case Enum_ProgressStatus.Downloading:
                                case Enum_ProgressStatus.Waiting:
                                case Enum_ProgressStatus.StartUninstall:
                                    DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Collapsed;
                                    DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Visible;
                                    DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Visible;
                                    DataCenter._BS_Package[i].MenuVisibility = Visibility.Collapsed;
                                    DataCenter._BS_Package[i].CancelVisibility = Visibility.Visible;
                                    break;
                                case Enum_ProgressStatus.ANOMALY:
                                case Enum_ProgressStatus.STOP_ANOMALY:
                                case Enum_ProgressStatus.USER_CANCEL:
                                case Enum_ProgressStatus.Uninstalled:
                                case Enum_ProgressStatus.Successful:
                                    DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Collapsed;
                                    DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Visible;
                                    DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Collapsed;
                                    DataCenter._BS_Package[i].MenuVisibility = Visibility.Collapsed;
                                    DataCenter._BS_Package[i].CancelVisibility = Visibility.Collapsed;
                                    break;
                                case Enum_ProgressStatus.Invalid_Parameter:
                                    break;
                                case Enum_ProgressStatus.Invalid_Version:
                                    break;
                                case Enum_ProgressStatus.SpaceNotEnough:
                                    break;
                                case Enum_ProgressStatus.Newest:
                                    break;
                                case Enum_ProgressStatus.Installed:
                                    break;
                            }

                            UC_PackageItem _UC_PackageItem = new UC_PackageItem(DataCenter._BS_Package[i]);
                            Panel.SetZIndex(_UC_PackageItem, 900 - i);
                            _UC_PackageItem.Margin = new Thickness(Column * 664, MarginTop + Row * 480, 0, 0);

                            this.Canvas_ItemContent.Children.Add(_UC_PackageItem);
                        }
                    }

                    // The same height rule as the installed section. At least one WaitInstall
                    // package exists here, so Row belongs to a real card.
                    MarginTop += (Row + 1) * 480;

                    // This reads the BtnUpdateVisibility just set by the switch, or left from an
                    // earlier pass for states the switch does not touch. "Install all" appears
                    // only if some WaitInstall card still shows its button.
                    if (DataCenter._BS_Package.FindIndex(x => x._InstallStatus == Enum_InstallStatus.WaitInstall && x.BtnUpdateVisibility == Visibility.Visible) > -1)
                    {
                        Btn_InstallAll = new Button();
                        Btn_InstallAll.Content = DataCenter._Main.ToMultiStr("T_Utility_Install All");
                        Btn_InstallAll.Style = DataCenter._Main.ToStyle("Utility_Style_Btn_InstallAll_258x70");
                        Btn_InstallAll.Margin = new Thickness(2320, Txtblk.Margin.Top, 0, 0);
                        Btn_InstallAll.TabIndex = DataCenter.CurTabIndex++;
                        Btn_InstallAll.Click += Btn_InstallAll_Click;

                        String sToolTip = DataCenter._Main.ToMultiStr("T_Utility_Installable items") + " " + DataCenter._Main.ToMultiStr("T_Utility_Install All");
                        if (!string.IsNullOrWhiteSpace(sToolTip))
                        {
                            Btn_InstallAll.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, sToolTip);
                        }
                        this.Canvas_ItemContent.Children.Add(Btn_InstallAll);
                    }
                }
            }
            else
            {
                // The notice grid's rows are 50 + 210 + 50 + 40 + 210 = 560 tall, which matches
                // the 560 added to MarginTop. The title goes in row 0, the message in row 2 and
                // the description in row 3. Rows 1 and 4 are empty spacing.
                Grid Grd_NoConnection;

                Grd_NoConnection = new Grid();
                Grd_NoConnection.Width = 2620;
                Grd_NoConnection.Margin = new Thickness(0, MarginTop, 0, 0);
                Grd_NoConnection.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
                Grd_NoConnection.RowDefinitions.Add(new RowDefinition { Height = new GridLength(210) });
                Grd_NoConnection.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
                Grd_NoConnection.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                Grd_NoConnection.RowDefinitions.Add(new RowDefinition { Height = new GridLength(210) });

                MarginTop += 560;

                TextBlock Txtblk_Title = new TextBlock();
                Txtblk_Title.Text = DataCenter._Main.ToMultiStr("T_Utility_Installable items");
                Txtblk_Title.Style = DataCenter._Main.ToStyle("Utility_Style_TxtBlock_Title_40");
                Txtblk_Title.SetValue(Grid.RowProperty, 0);
                Grd_NoConnection.Children.Add(Txtblk_Title);

                TextBlock Txtblk_NoConnection = new TextBlock();
                Txtblk_NoConnection.Text = DataCenter._Main.ToMultiStr("T_Utility_NoNetwork");

                // The same UI_Platform split as the title image in Loaded. Values outside 1 to 4
                // leave the message with the default style.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                    case 2:
                        Txtblk_NoConnection.Style = DataCenter._Main.ToStyle("Utility_Style_TxtBlock_EB2C43_48");
                        break;
                    case 3:
                    case 4:
                        Txtblk_NoConnection.Style = DataCenter._Main.ToStyle("Utility_Style_TxtBlock_7E57C5_48");
                        break;
                }
                   
                Txtblk_NoConnection.SetValue(Grid.RowProperty, 2);
                Grd_NoConnection.Children.Add(Txtblk_NoConnection);

                TextBlock Txtblk_NoConnection_Desc = new TextBlock();
                Txtblk_NoConnection_Desc.Text = DataCenter._Main.ToMultiStr("T_Utility_NoNetwork_Desc");
                Txtblk_NoConnection_Desc.Style = DataCenter._Main.ToStyle("Utility_Style_TxtBlock_Desc_32");
                Txtblk_NoConnection_Desc.HorizontalAlignment = HorizontalAlignment.Center;
                Txtblk_NoConnection_Desc.SetValue(Grid.RowProperty, 3);
                Grd_NoConnection.Children.Add(Txtblk_NoConnection_Desc);

                Canvas_ItemContent.Children.Add(Grd_NoConnection);
            }

            // The canvas has no automatic size, so its height is set to the summed offset. That
            // gives the enclosing scroll viewer the full range to scroll.
            this.Canvas_ItemContent.Height = MarginTop;
        }

        /// <summary>
        /// Locks the UI, then starts the monitor thread if none is flagged as running and the
        /// terminal server checks pass. Both "all" buttons call it after queuing items.
        /// </summary>
        internal void ProcessAPIData()
        {
            // The lock command is sent before any check, whatever the later steps decide.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_FeatureSets_LockUI);

            // Only when StartMonitor is false does it go on to start another monitor thread.
            if (DataCenter._Main.StartMonitor == false)
            {
                Boolean bStatus = true;

                // When SDKReleasStatus is not 1, the server is checked first and launched if the
                // check fails. Each reply counts as success only if it is exactly one byte with
                // value 1, so an empty or longer reply is a failure.
                if (DataCenter._Main.SDKReleasStatus != 1)
                {
                    Byte[] aryBuff = C_Client.SendData(9999, DataCenter.CMD_CheckTerminalServer);

                    if (aryBuff.Length != 1 || aryBuff[0] != 1)
                    {
                        aryBuff = C_Client.SendData(9999, DataCenter.CMD_LaunchTerminalServer);

                        if (aryBuff.Length != 1 || aryBuff[0] != 1)
                        {
                            bStatus = false;
                        }
                    }
                }

                // A reply equal to "10061" is treated as failure, and any other reply is accepted.
                // When SDKReleasStatus is 1, this step and the one above are both skipped.
                if (bStatus && DataCenter._Main.SDKReleasStatus != 1)
                {
                    String szBuff_Terminal = EX_TerminalClient.SendContent(new RequestData_Terminal { Type = "ReleaseServer", Content = "" });

                    if (szBuff_Terminal.Equals("10061"))
                    {
                        bStatus = false;
                    }
                }

                // The monitor thread starts only if every check that ran succeeded.
                if (bStatus)
                {
                    DataCenter.Thread_MonitorStatus = new System.Threading.Thread(DataCenter._Main.T_MonitorStatus);
                    DataCenter.Thread_MonitorStatus.Start();
                }
            }
        }

        #endregion Method
        #endregion
        /// <summary>
        /// While a popup menu is open, Up and Down are marked handled in the preview phase, so the
        /// scroll viewer and the cards never receive them.
        /// </summary>
        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                if (DataCenter.Popup_Menu != null)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// A wheel turn closes any open popup menu. Focus moves to the scroll viewer first, and
        /// clearing Popup_Menu stops the arrow-key blocking above. The event is not marked handled,
        /// so the wheel still scrolls.
        /// </summary>
        private void UserControl_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (DataCenter.Popup_Menu != null)
            {
                ScrollViewer_Content.Focus();
                DataCenter.Popup_Menu.IsOpen = false;
                DataCenter.Popup_Menu = null;
            }
        }

        /// <summary>
        /// Sets the flag for returning to the category page, shows the loading mask and runs
        /// _Category.Init on a new thread. That thread replaces the reference in
        /// Thread_PackageData, so UserControl_Unloaded acts on it instead.
        /// </summary>
        private void Btn_Utility_UsageScenarios_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.bReturnCategoryPage = true;

            if (DataCenter.Storyboard_LoadingTransform != null)
            {
                DataCenter._MainUI.Grid_Loading_Mask.Visibility = Visibility.Visible;
                DataCenter.Storyboard_LoadingTransform.Begin();
            }

            if (DataCenter._UC_Category == null)
            {
                DataCenter._UC_Category = new UC_Category();
                DataCenter._UC_Recommended = new UC_Recommended();
            }

            DataCenter.Thread_PackageData = new System.Threading.Thread(DataCenter._Category.Init);
            DataCenter.Thread_PackageData.Start();
        }

        /// <summary>
        /// Shows the shared settings-and-history control in the pop-up canvas. Clearing first keeps
        /// the reused instance from being added twice. The header buttons stay as they are.
        /// </summary>
        private void Btn_Utility_SettingAndHistory_Click(object sender, RoutedEventArgs e)
        {
            this.Canvas_Utility_Pop_Content.Children.Clear();
            this.Canvas_Utility_Pop_Content.Children.Add(DataCenter._UC_SettingAndHistory);

            this.Canvas_Utility_Pop_MainContent.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Takes the single active window and lets the user drag it. DragMove works only while the
        /// left mouse button is held, so this handler belongs on a left-button-down event.
        /// </summary>
        private void ThumbTop_Utility_Move(object sender, MouseButtonEventArgs e)
        {
            var wnd = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            wnd.DragMove();
        }

        /// <summary>
        /// Closes the pop-up content and restores the header and list. The usage-scenarios button
        /// again follows the connectivity rule from Loaded.
        /// </summary>
        private void Btn_Utility_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Btn_FeatureVideo.Visibility = Visibility.Visible;
            DataCenter._MainUI.Btn_Utility_UsageScenarios.Visibility = DataCenter.NetworkConnected ? Visibility.Visible : Visibility.Collapsed;
            this.Btn_Utility_SettingAndHistory.Visibility = Visibility.Visible;
            this.Btn_Utility_Info.Visibility = Visibility.Visible;

            this.ScrollViewer_Content.Visibility = Visibility.Visible;

            this.Canvas_Utility_Pop_MainContent.Visibility = Visibility.Collapsed;
            this.Canvas_Utility_Pop_Content.Children.Clear();
        }

        /// <summary>
        /// DataCenter.MsgType selects what Yes does. "ClearHistoryData" writes an empty string to
        /// the history file, empties the in-memory list and refreshes the grid. Any other type only
        /// closes the message.
        /// </summary>
        private void Btn_Msg_Yes_Click(object sender, RoutedEventArgs e)
        {
            string sStrType = DataCenter.MsgType;

            switch (sStrType)
            {
                case "ClearHistoryData":
                    C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", "FeatureSets_History.dat", "");
                    DataCenter.ArrHistoryData.Clear();
                    DataCenter._UC_SettingAndHistory.DataGrid_Utility_HistoryContent.Items.Refresh();
                    break;
                default:
                    break;
            }

            // Resetting the type means a later Yes cannot repeat the previous action.
            DataCenter.MsgType = "";
            this.Canvas_Utility_MsgMask.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Dismisses the message without acting, resetting MsgType in the same way as
        /// Btn_Msg_Yes_Click.
        /// </summary>
        private void Btn_Msg_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.MsgType = "";
            this.Canvas_Utility_MsgMask.Visibility = Visibility.Collapsed;
        }
    }
}
