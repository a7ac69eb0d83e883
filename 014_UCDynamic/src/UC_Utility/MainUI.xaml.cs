/*
 * Hosts the main utility page: a scrollable canvas of package tiles split into an installed
 * section and an installable section, plus header buttons, pop-up panels and a message mask. All
 * state is shared through static DataCenter members, so other code sees the same package list,
 * thread and task references. On load, the control sizes its header for the current UI platform
 * and starts a background thread that waits out a session change and then parses either category
 * data or main-page data. GenerateUI rebuilds every tile from DataCenter._BS_Package and
 * PackageData.DefinePackage, so both must be filled first. The bulk buttons mark waiting packages
 * for download and hand off to ProcessAPIData, which starts at most one monitoring task at a time.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace UC_Utility
{
    public partial class MainUI : UserControl
    {
        /// <summary>
        /// Created by GenerateUI only when the current user is an admin and at least one installed
        /// tile offers an update. It stays null until then and is replaced by a new button on each
        /// rebuild.
        /// </summary>
        internal Button Btn_UpdateAll;
        /// <summary>
        /// Created by GenerateUI only when the network is connected, the user is an admin and some
        /// installable tile still shows its action button. It is replaced on each rebuild.
        /// </summary>
        internal Button Btn_InstallAll;

        //***************************************************************************

        public MainUI()
        {
            // Must run first, because the storyboard lookup below searches resources that the XAML
            // defines.
            this.InitializeComponent();
            try
            {
                // TryFindResource returns null when the key is missing, and the `as` cast also
                // gives null for a non-Storyboard. A null storyboard turns SetLoadingTransform
                // into a no-op for the lifetime of the process.
                DataCenter.Storyboard_LoadingTransform = this.TryFindResource("Storyboard_LoadingTransform") as Storyboard;
            }
            catch
            {
                C_Log.Print("Can't find LoadingTransform resources.");
            }
            // Logs the OS locale, the OS display locale and the app display locale, so that a
            // wrong-language report can be matched to the interface choice logged next.
            C_Log.Print(String.Format("LCID (OS, OS Display, App) : {0}, {1}, {2}.", DataCenter.PlatformInfo.OS_LCID, DataCenter.PlatformInfo.DisplayLCID, DataCenter.CenterDisplay_LCID));
            C_Log.Print("Using" + (DataCenter._Main.IsChinaDisplay() ? " simplified chinese " : " standard ") + "interface.");
        }

        //***************************************************************************
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The whole load sequence shares one catch. If an early step throws, for example
            // LoadHistoryData, the layout, the parse thread and the accessible names are all
            // skipped, and only the message is logged.
            try
            {
                C_Log.Print("UserControl_Loaded.");

                // Shows the loading indicator before any work starts. The background parse flow is
                // expected to hide it again, since nothing later in this handler does.
                DataCenter._MainUI.SetLoadingTransform(Visibility.Visible);
                // Only a registry value of exactly 1 sets the flag. Any other value returned by
                // GetKeyIntValue leaves IsPassReboot false, which GenerateUI later checks for the
                // non-admin reboot message.
                DataCenter.IsPassReboot = C_Registry.GetKeyIntValue("Component\\SDK", "IsPassReboot") == 1 ? true : false;
                DataCenter._UC_SettingAndHistory.LoadHistoryData();



                // Per-platform header layout. In each case the main image's left margin plus its
                // width equals 2620, so its right edge always lines up with the 2620-wide content
                // used in GenerateUI. For example, 1490 + 1130, 1420 + 1200, 1720 + 900 and 1690 +
                // 930 all give 2620, and the full-width cases use 0 + 2620.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case (uint)DataCenter.UIPlatform.O_200:
                    case (uint)DataCenter.UIPlatform.I_200:
                        {
                            // O_200 and I_200 share a 50x50 icon. The title starts at 150, which
                            // is 60 units right of the icon's left margin of 90.
                            Image_Title_Icon.Width = 50;
                            Image_Title_Icon.Height = 50;
                            Image_Title_Icon.Margin = new Thickness(90, 115, 0, 0);
                            Image_Title_Icon.Visibility = Visibility.Visible;
                            StackPanel_Title.Margin = new Thickness(150, 114, 0, 0);
                            Image_MainImage.Width = 1130;
                            Image_MainImage.Height = 400;
                            Image_MainImage.Margin = new Thickness(1490, 0, 0, 0);
                        }
                        break;
                    case (uint)DataCenter.UIPlatform.N_200:
                        {
                            // N_200 uses a larger 145x145 icon, so the title shifts to 245 to
                            // clear it.
                            Image_Title_Icon.Width = 145;
                            Image_Title_Icon.Height = 145;
                            Image_Title_Icon.Margin = new Thickness(90, 53, 0, 0);
                            Image_Title_Icon.Visibility = Visibility.Visible;
                            StackPanel_Title.Margin = new Thickness(245, 114, 0, 0);
                            Image_MainImage.Width = 1200;
                            Image_MainImage.Height = 400;
                            Image_MainImage.Margin = new Thickness(1420, 0, 0, 0);
                        }
                        break;
                    case (uint)DataCenter.UIPlatform.C_200:
                        {
                            // C_200 uses a 200x180 icon and a main image that spans the full 2620
                            // width from the left edge.
                            Image_Title_Icon.Width = 200;
                            Image_Title_Icon.Height = 180;
                            Image_Title_Icon.Margin = new Thickness(90, 43, 0, 0);
                            Image_Title_Icon.Visibility = Visibility.Visible;
                            StackPanel_Title.Margin = new Thickness(300, 114, 0, 0);
                            Image_MainImage.Width = 2620;
                            Image_MainImage.Height = 400;
                            Image_MainImage.Margin = new Thickness(0, 0, 0, 0);
                        }
                        break;
                    case (uint)DataCenter.UIPlatform.S_200:
                        {
                            // S_200 has no icon, so the title moves back to the 90 left margin
                            // that the icon would otherwise occupy.
                            Image_Title_Icon.Visibility = Visibility.Collapsed;
                            StackPanel_Title.Margin = new Thickness(90, 114, 0, 0);
                            Image_MainImage.Width = 900;
                            Image_MainImage.Height = 400;
                            Image_MainImage.Margin = new Thickness(1720, 0, 0, 0);
                        }
                        break;
                    case (uint)DataCenter.UIPlatform.D1:
                        {
                            // D1 behaves like S_200 for the title but stretches the main image
                            // across the full width.
                            Image_Title_Icon.Visibility = Visibility.Collapsed;
                            StackPanel_Title.Margin = new Thickness(90, 114, 0, 0);
                            Image_MainImage.Width = 2620;
                            Image_MainImage.Height = 400;
                            Image_MainImage.Margin = new Thickness(0, 0, 0, 0);
                        }
                        break;
                    case (uint)DataCenter.UIPlatform.R_200:
                    case (uint)DataCenter.UIPlatform.P_200:
                    case (uint)DataCenter.UIPlatform.A_200:
                    case (uint)DataCenter.UIPlatform.Y_200:
                        {
                            // These four platforms share one layout: a 200x200 icon pulled close
                            // to the top-left corner, and the same title and image placement as
                            // N_200.
                            Image_Title_Icon.Width = 200;
                            Image_Title_Icon.Height = 200;
                            Image_Title_Icon.Margin = new Thickness(40, 5, 0, 0);
                            Image_Title_Icon.Visibility = Visibility.Visible;
                            StackPanel_Title.Margin = new Thickness(245, 115, 0, 0);
                            Image_MainImage.Width = 1200;
                            Image_MainImage.Height = 400;
                            Image_MainImage.Margin = new Thickness(1420, 0, 0, 0);
                        }
                        break;
                    default:
                        {
                            // Any platform value not listed above, including ones added later,
                            // hides the icon and uses a 930-wide image anchored at 1690.
                            Image_Title_Icon.Visibility = Visibility.Collapsed;
                            StackPanel_Title.Margin = new Thickness(90, 114, 0, 0);
                            Image_MainImage.Width = 930;
                            Image_MainImage.Height = 400;
                            Image_MainImage.Margin = new Thickness(1690, 0, 0, 0);
                        }
                        break;
                }
                // Records whether this platform shows the icon. UpdateMainMenu reads this Tag when
                // returning to the "Main" page, so the icon can be restored after other pages have
                // changed its visibility.
                Image_Title_Icon.Tag = Image_Title_Icon.Visibility == Visibility.Visible;

                // A separate switch sets the description panel's tint. M_200 appears only here,
                // and every platform other than M_200 and S_200 gets the faint default tint at 0.1
                // opacity.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case (uint)DataCenter.UIPlatform.M_200:
                        {
                            this.Canvas_DescContent.Background = new SolidColorBrush(Color.FromRgb(33, 36, 44));
                            this.Canvas_DescContent.Background.Opacity = 0.8;
                        }
                        break;
                    case (uint)DataCenter.UIPlatform.S_200:
                        {
                            this.Canvas_DescContent.Background = new SolidColorBrush(Color.FromRgb(24, 21, 18));
                            this.Canvas_DescContent.Background.Opacity = 0.5;
                        }
                        break;
                    default:
                        {
                            this.Canvas_DescContent.Background = new SolidColorBrush(Color.FromRgb(72, 90, 135));
                            this.Canvas_DescContent.Background.Opacity = 0.1;
                        }
                        break;
                }

                // Stored in DataCenter so that UserControl_Unloaded can interrupt and join it.
                // Btn_Utility_UsageScenarios_Click also assigns this same field.
                DataCenter.Thread_ParseFlow = new Thread(() =>
                {
                    try
                    {
                        // Polls once per second, for at most 30 seconds, while the session-change
                        // flag stays set. The loop ends early as soon as the flag clears.
                        for (int i = 30; DataCenter.PlatformInfo.IsWTSSESSION_CHANGE && i > 0; --i)
                        {
                            C_Log.Print("Waiting for WTSSESSION_CHANGE.");
                            Thread.Sleep(1000);
                        }
                    }
                    catch (ThreadInterruptedException)
                    {
                        // An Interrupt from Unloaded wakes Thread.Sleep with this exception. The
                        // thread then exits without parsing anything.
                        return;
                    }
                    // A status of 2 comes from an earlier ParseCategoryData result stored by the
                    // usage-scenarios click. Unloaded resets it to 0, so a fresh load normally
                    // takes the main-page path at the end.
                    if (DataCenter.iSupportCategoryStatus == 2)
                    {
                        // A non-blank URL from RefreshWebUrl counts as connected. NetworkConnected
                        // is refreshed only on this path; on other paths it keeps whatever value
                        // it already had.
                        DataCenter.NetworkConnected = String.IsNullOrWhiteSpace(EX_ModeTool.RefreshWebUrl()) ? false : true;
                        if (DataCenter.NetworkConnected)
                        {
                            // Here the category parse's return value is discarded, unlike in the
                            // usage-scenarios click, which stores it in iSupportCategoryStatus.
                            DataCenter._Category.ParseCategoryData();
                            return;
                        }
                        else
                        {
                            DataCenter._Main.ParseMainPageData();
                            return;
                        }
                    }
                    // Any status other than 2 goes straight to the main-page parse, with no
                    // network check.
                    DataCenter._Main.ParseMainPageData();
                });
                // The thread runs alongside the rest of this handler. The accessible names below
                // are therefore set on the UI thread while parsing may already be in progress.
                DataCenter.Thread_ParseFlow.Start();

                // Each accessible name comes from a localized key. A blank translation leaves the
                // name set in XAML unchanged, rather than clearing it.
                string StrNarratorName = String.Empty;
                StrNarratorName = DataCenter._Main.ToMultiStr("T_Utility_Narrator_FeatureVideo_Btn");
                if (!String.IsNullOrWhiteSpace(StrNarratorName))
                {
                    Btn_FeatureVideo.SetValue(AutomationProperties.NameProperty, StrNarratorName);
                }
                // The key contains a space and is passed exactly as the localization table spells
                // it.
                StrNarratorName = DataCenter._Main.ToMultiStr("T_Utility_Category_Usage Scenarios");
                if (!String.IsNullOrWhiteSpace(StrNarratorName))
                {
                    Btn_Utility_UsageScenarios.SetValue(AutomationProperties.NameProperty, StrNarratorName);
                }
                StrNarratorName = DataCenter._Main.ToMultiStr("T_Utility_SettingHistory_Title");
                if (!String.IsNullOrWhiteSpace(StrNarratorName))
                {
                    Btn_Utility_SettingAndHistory.SetValue(AutomationProperties.NameProperty, StrNarratorName);
                }
                StrNarratorName = DataCenter._Main.ToMultiStr("T_Utility_Narrator_Info_Btn");
                if (!String.IsNullOrWhiteSpace(StrNarratorName))
                {
                    Btn_Utility_Info.SetValue(AutomationProperties.NameProperty, StrNarratorName);
                }
            }
            catch (Exception _Exception)
            {
                // Only the message is logged; the stack trace and exception type are dropped.
                C_Log.Print(_Exception.Message);
            }
        }
        //***************************************************************************
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // A thread that is still alive, running or waiting, is interrupted and joined here.
            // Interrupt raises ThreadInterruptedException in that thread at its next blocking
            // call, and Join keeps the shared state below from being cleared while it still runs.
            if (DataCenter.Thread_ParseFlow != null && DataCenter.Thread_ParseFlow.IsAlive)
            {
                DataCenter.Thread_ParseFlow.Interrupt();
                // Join has no timeout, so the UI thread blocks here until the parse code returns.
                // That can take as long as the current parse step runs without reaching a blocking
                // call.
                DataCenter.Thread_ParseFlow.Join();
                // Clearing the reference makes a second Unloaded skip the interrupt block.
                DataCenter.Thread_ParseFlow = null;
            }
            // Drops the tiles and resets the shared package list, new-feature names and category
            // status. The next Loaded and GenerateUI then start from an empty state.
            this.Canvas_ItemContent.Children.Clear();
            DataCenter._BS_Package.Clear();
            DataCenter.List_NewFeatrueName.Clear();
            DataCenter.iSupportCategoryStatus = 0;
            // Hides the loading indicator in case the parse flow was cut off before it could hide
            // it.
            DataCenter._MainUI.SetLoadingTransform(Visibility.Collapsed);
        }
        //***************************************************************************
        private void Btn_FeatureVideo_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing until package data exists. The URL is chosen by display language:
            // InstructionURL_2 for the simplified Chinese interface, InstructionURL otherwise. A
            // blank URL does nothing.
            if (DataCenter.PackageData != null)
            {
                if (DataCenter._Main.IsChinaDisplay())
                {
                    if (!String.IsNullOrWhiteSpace(DataCenter.PackageData.InstructionURL_2))
                    {
                        // The returned async operation is not awaited, so the click handler
                        // returns before the launch completes.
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
        //***************************************************************************
        private void Btn_Utility_Info_Click(object sender, RoutedEventArgs e)
        {
            // A simple toggle. Any state other than Visible, such as Hidden, becomes Visible on
            // the next click.
            if (Canvas_DescContent.Visibility == Visibility.Visible)
            {
                Canvas_DescContent.Visibility = Visibility.Collapsed;
            }
            else
            {
                Canvas_DescContent.Visibility = Visibility.Visible;
            }
        }
        //***************************************************************************
        private void Btn_UpdateAll_Click(object sender, RoutedEventArgs e)
        {
            (sender as Button).Visibility = Visibility.Collapsed;

            // The clicked button is collapsed first, so it cannot be clicked again. IsUpdate
            // records whether at least one package was queued, and only then is the monitor
            // started.
            bool IsUpdate = false;
            foreach (var item in DataCenter._BS_Package)
            {
                // Every tile's action button is re-enabled unless its label is the localized
                // "Open". This reverses the disabling that GenerateUI applies while the monitor
                // runs.
                item.BtnUpdateEnabled = !item.Btn_DisplayStr.Equals(DataCenter._Main.ToMultiStr("T_Utility_Open")) ? true : false;
                // Only packages that have an update and are idle (WaitCommand) are queued. Tiles
                // already downloading or failed keep their state. _Index maps each tile to its
                // entry in DefinePackage.
                if (DataCenter.PackageData.DefinePackage[item._Index].InstallStatus == Enum_InstallStatus.NotInstalled_HaveUpdate
                    && DataCenter.PackageData.DefinePackage[item._Index].ProgressStatus == Enum_ProgressStatus.WaitCommand)
                {
                    // Switches the tile to its queued look: action button and menu hidden, status
                    // text "waiting for download", an empty progress bar and a cancel button.
                    item.BtnUpdateVisibility = Visibility.Collapsed;
                    item.StatusStr = DataCenter._Main.ToMultiStr("T_Utility_WaitDownload");
                    item.StatusStrVisibility = Visibility.Visible;
                    item.BarStatus = 0;
                    item.ProgressBarVisibility = Visibility.Visible;
                    item.MenuVisibility = Visibility.Collapsed;
                    item.CancelVisibility = Visibility.Visible;

                    // Setting WaitDownload in the shared package data is the part that marks this
                    // package for the monitor task started by ProcessAPIData.
                    DataCenter.PackageData.DefinePackage[item._Index].ProgressStatus = Enum_ProgressStatus.WaitDownload;
                    IsUpdate = true;
                }
            }

            // If nothing qualified, no monitor starts. The button stays collapsed until the next
            // GenerateUI.
            if (IsUpdate) ProcessAPIData("UpdateAll");
        }
        //***************************************************************************
        private void Btn_InstallAll_Click(object sender, RoutedEventArgs e)
        {
            (sender as Button).Visibility = Visibility.Collapsed;

            // Same flow as Update All, but for packages that are not installed and offer a new
            // feature.
            bool IsUpdate = false;
            foreach (var item in DataCenter._BS_Package)
            {
                item.BtnUpdateEnabled = !item.Btn_DisplayStr.Equals(DataCenter._Main.ToMultiStr("T_Utility_Open")) ? true : false;
                // Only idle new-feature packages are queued. Installed packages are left alone
                // even if they have updates.
                if (DataCenter.PackageData.DefinePackage[item._Index].InstallStatus == Enum_InstallStatus.NotInstalled_HaveNewFeature
                    && DataCenter.PackageData.DefinePackage[item._Index].ProgressStatus == Enum_ProgressStatus.WaitCommand)
                {
                    item.BtnUpdateVisibility = Visibility.Collapsed;
                    item.StatusStr = DataCenter._Main.ToMultiStr("T_Utility_WaitDownload");
                    item.StatusStrVisibility = Visibility.Visible;
                    item.BarStatus = 0;
                    item.ProgressBarVisibility = Visibility.Visible;
                    item.MenuVisibility = Visibility.Collapsed;
                    item.CancelVisibility = Visibility.Visible;

                    // Marks the package for download in the shared data, in the same way Update
                    // All does.
                    DataCenter.PackageData.DefinePackage[item._Index].ProgressStatus = Enum_ProgressStatus.WaitDownload;
                    IsUpdate = true;
                }
            }

            // The item name only appears in ProcessAPIData's log; both bulk paths start the same
            // monitor.
            if (IsUpdate) ProcessAPIData("InstallAll");
        }
        //***************************************************************************
        internal void GenerateUI()
        {
            //-----------------------------------------------------------------------
            this.Canvas_ItemContent.Children.Clear();
            // MaxHeight is the running vertical offset. Each section places its content at the
            // current value and then advances it, and the final value becomes the canvas height.
            double MaxHeight = 0;

            //-----------------------------------------------------------------------
            DataCenter.CurTabIndex = 4;

            // The installed section appears only if at least one package is up to date or has an
            // update. That package passes the filter below, so at least one tile is always placed
            // here.
            if (DataCenter._BS_Package.FindIndex(x => x._InstallStatus == Enum_InstallStatus.Installed_LatestVersion || x._InstallStatus == Enum_InstallStatus.NotInstalled_HaveUpdate) > -1)
            {
                int iCount = 0;
                int Count_X = 0;
                int Count_Y = 0;
                bool IsShowUpdateAll = false;
                string StrUpdateAll = DataCenter._Main.ToMultiStr("T_Utility_Update");

                TextBlock _TxtBlock = new TextBlock();
                _TxtBlock.Text = DataCenter._Main.ToMultiStr("T_Utility_Installed");
                _TxtBlock.SetResourceReference(Control.StyleProperty, "Utility_Style_TxtBlock_Title_40");
                _TxtBlock.Margin = new Thickness(0, MaxHeight, 0, 0);

                this.Canvas_ItemContent.Children.Add(_TxtBlock);
                // The section title reserves a fixed 100 units before the first row of tiles.
                MaxHeight += 100;

                for (int i = 0; i < DataCenter._BS_Package.Count; ++i)
                {
                    // Tiles in this section are every package except unsupported,
                    // not-intended-for-model and new-feature ones. So any other status, including
                    // ones not named here, lands in the installed section.
                    if (DataCenter._BS_Package[i]._InstallStatus != Enum_InstallStatus.NotSupportSystem
                        && DataCenter._BS_Package[i]._InstallStatus != Enum_InstallStatus.NonInstalled_NotIntendedForModel
                        && DataCenter._BS_Package[i]._InstallStatus != Enum_InstallStatus.NotInstalled_HaveNewFeature)
                    {
                        // Tiles flow in rows of four. For example, the sixth qualifying tile
                        // (iCount 5) gets column 1 and row 1, which places it at x = 664 and y =
                        // MaxHeight + 595.
                        Count_X = iCount % 4;
                        Count_Y = iCount / 4;
                        ++iCount;

                        // Each tile takes two consecutive tab stops, one for the tile and one for
                        // its menu. Numbering continues from the value set to 4 at the top, so tab
                        // order follows placement order.
                        DataCenter._BS_Package[i].CurTabIndex = DataCenter.CurTabIndex++;
                        DataCenter._BS_Package[i].CurTabIndex_Menu = DataCenter.CurTabIndex++;

                        int Index = DataCenter._BS_Package[i]._Index;

                        // While the monitor is running, the action buttons of installed tiles
                        // without an update are disabled. The bulk buttons re-enable them on their
                        // next click.
                        if (DataCenter._Main.StartMonitor)
                        {
                            if (DataCenter.PackageData.DefinePackage[Index].InstallStatus != Enum_InstallStatus.NotInstalled_HaveUpdate)
                            {
                                DataCenter._BS_Package[i].BtnUpdateEnabled = false;
                            }
                        }

                        // Status text is the localized "T_Utility_" + enum name. For active
                        // statuses the rate is prefixed: a rate of 42 while Downloading gives "42
                        // % " followed by the translation of "T_Utility_Downloading".
                        switch (DataCenter.PackageData.DefinePackage[Index].ProgressStatus)
                        {
                            case Enum_ProgressStatus.Downloading:
                            case Enum_ProgressStatus.UnZipping:
                            case Enum_ProgressStatus.InstallWait:
                                {
                                    DataCenter._BS_Package[i].StatusStr = DataCenter.PackageData.DefinePackage[Index].ProgressRate.ToString() + " % "
                                        + DataCenter._Main.ToMultiStr("T_Utility_" + Convert.ToString(DataCenter.PackageData.DefinePackage[Index].ProgressStatus));
                                }
                                break;

                            default:
                                {
                                    DataCenter._BS_Package[i].StatusStr = DataCenter._Main.ToMultiStr("T_Utility_" + Convert.ToString(DataCenter.PackageData.DefinePackage[Index].ProgressStatus));
                                }
                                break;
                        }

                        // Sets tile controls by status. UnZipping and InstallWait only hide cancel
                        // and keep the other controls as they were, and the empty cases keep every
                        // previous visibility.
                        switch (DataCenter.PackageData.DefinePackage[Index].ProgressStatus)
                        {
                            case Enum_ProgressStatus.WaitCommand:
                                {
                                    DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Visible;
                                    DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Collapsed;
                                    DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Collapsed;
                                    DataCenter._BS_Package[i].MenuVisibility = Visibility.Visible;
                                }
                                break;

                            case Enum_ProgressStatus.UnZipping:
                            case Enum_ProgressStatus.InstallWait:
                                {
                                    DataCenter._BS_Package[i].CancelVisibility = Visibility.Collapsed;
                                }
                                break;

                            case Enum_ProgressStatus.WaitDownload:
                            case Enum_ProgressStatus.Downloading:
                            case Enum_ProgressStatus.Installing:
                            case Enum_ProgressStatus.Uninstalling:
                                {
                                    DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Collapsed;
                                    DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Visible;
                                    DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Visible;
                                    DataCenter._BS_Package[i].MenuVisibility = Visibility.Collapsed;
                                    DataCenter._BS_Package[i].CancelVisibility = Visibility.Visible;
                                }
                                break;

                            // Failure statuses show only the status text, with no progress bar,
                            // menu, cancel or action button.
                            case Enum_ProgressStatus.NoNetwork:
                            case Enum_ProgressStatus.UrlIsNull:
                            case Enum_ProgressStatus.TimeoutFail:
                            case Enum_ProgressStatus.HttpCodeFail:
                            case Enum_ProgressStatus.HashCheckFail:
                                {
                                    DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Collapsed;
                                    DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Visible;
                                    DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Collapsed;
                                    DataCenter._BS_Package[i].MenuVisibility = Visibility.Collapsed;
                                    DataCenter._BS_Package[i].CancelVisibility = Visibility.Collapsed;
                                }
                                break;

                            case Enum_ProgressStatus.InstallerUnknow:
                                break;

                            case Enum_ProgressStatus.InstallerNotFound:
                                break;

                            case Enum_ProgressStatus.SkipPackageDueToPassReboot:
                                break;

                            case Enum_ProgressStatus.UserDeviceProblem:
                                break;

                            case Enum_ProgressStatus.InstallControlSingleLockProblem:
                                break;
                        }
                        // The new-feature badge appears only on installed tiles whose component
                        // name is in List_NewFeatrueName. The installable section never sets it.
                        DataCenter._BS_Package[i].NewFeatureTipVisibility = DataCenter.List_NewFeatrueName.Contains(DataCenter._BS_Package[i]._Component) ? Visibility.Visible : Visibility.Collapsed;
                        UC_PackageItem UC_item = new UC_PackageItem(DataCenter._BS_Package[i]);
                        // The z-order falls as i rises, so earlier tiles draw above later ones
                        // where they overlap.
                        Canvas.SetZIndex(UC_item, 900 - i);
                        UC_item.Margin = new Thickness(Count_X * 664, MaxHeight + Count_Y * 595, 0, 0);
                        this.Canvas_ItemContent.Children.Add(UC_item);

                        // Once one placed tile shows the localized "Update" label and is idle, the
                        // flag stays true for the rest of the loop.
                        if (!IsShowUpdateAll)
                        {
                            IsShowUpdateAll = DataCenter._BS_Package[i].Btn_DisplayStr.Equals(StrUpdateAll)
                                && DataCenter.PackageData.DefinePackage[Index].ProgressStatus == Enum_ProgressStatus.WaitCommand;
                        }
                    }
                }
                // Count_Y is the row of the last placed tile. With 5 tiles Count_Y is 1, so two
                // rows add 2 × 595 = 1190.
                MaxHeight += (Count_Y + 1) * 595;

                // Update All is offered only to admins. It sits at x = 2320 on the same line as
                // the section title.
                if (DataCenter.PlatformInfo.CurUserIsAdmin && IsShowUpdateAll)
                {
                    Btn_UpdateAll = new Button();
                    Btn_UpdateAll.Content = DataCenter._Main.ToMultiStr("T_Utility_Update All");
                    Btn_UpdateAll.SetResourceReference(Control.StyleProperty, "Utility_Style_Btn_UpdateAll_258x70");
                    Btn_UpdateAll.Margin = new Thickness(2320, _TxtBlock.Margin.Top, 0, 0);
                    Btn_UpdateAll.TabIndex = DataCenter.CurTabIndex++;
                    Btn_UpdateAll.Click += Btn_UpdateAll_Click;
                    // The accessible name prefixes the section title, so a screen reader can tell
                    // this button apart from Install All.
                    string StrNarratorName = DataCenter._Main.ToMultiStr("T_Utility_Installed") + " " + DataCenter._Main.ToMultiStr("T_Utility_Update All");
                    if (!String.IsNullOrWhiteSpace(StrNarratorName))
                    {
                        Btn_UpdateAll.SetValue(AutomationProperties.NameProperty, StrNarratorName);
                    }
                    this.Canvas_ItemContent.Children.Add(Btn_UpdateAll);
                }
            }

            // Non-admin users get a message panel instead of the installable tiles. The fixed rows
            // add 50 + 100 + 100 = 250, and the star row is sized from the measured text below.
            if (!DataCenter.PlatformInfo.CurUserIsAdmin)
            {
                Grid _Grid = new Grid();
                _Grid.Width = 2620;
                _Grid.Margin = new Thickness(0, MaxHeight, 0, 0);
                _Grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
                _Grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
                _Grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                _Grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
                MaxHeight += 250;

                TextBlock _TxtBlock1 = new TextBlock();
                _TxtBlock1.Width = 2620;
                _TxtBlock1.SetResourceReference(Control.StyleProperty, "Utility_Style_TxtBlock_Title_40");
                _TxtBlock1.Text = DataCenter._Main.ToMultiStr("T_Utility_Installable items");
                _TxtBlock1.SetValue(Grid.RowProperty, 0);

                _Grid.Children.Add(_TxtBlock1);

                TextBlock _TxtBlock2 = new TextBlock();
                _TxtBlock2.Width = 2000;
                _TxtBlock2.TextWrapping = TextWrapping.Wrap;
                _TxtBlock2.HorizontalAlignment = HorizontalAlignment.Center;
                _TxtBlock2.SetResourceReference(Control.StyleProperty, "Utility_Style_TxtBlock_Desc_32");

                // A DomainRole of -1 without the pass-reboot flag asks for a reboot first. The
                // blank check below then falls back to the admin-account message, either when that
                // condition is false or when its translation is empty.
                if (DataCenter.PlatformInfo.DomainRole == -1 && !DataCenter.IsPassReboot)
                {
                    _TxtBlock2.Text = DataCenter._Main.ToMultiStr("T_Utility_FirstReboot");
                }
                if (String.IsNullOrWhiteSpace(_TxtBlock2.Text))
                {
                    _TxtBlock2.Text = DataCenter._Main.ToMultiStr("T_Utility_RunAdminAccount");
                }
                _TxtBlock2.SetValue(Grid.RowProperty, 2);

                _Grid.Children.Add(_TxtBlock2);
                // The star row has no fixed height, so the wrapped description is measured at its
                // 2000 width with the same style, and that height is added to MaxHeight.
                MaxHeight += this.MeasureString(_TxtBlock2.Text, _TxtBlock2.Width, "Utility_Style_TxtBlock_Desc_32").Height;

                this.Canvas_ItemContent.Children.Add(_Grid);
            }
            else
            {
                // Admins see installable tiles only when online; offline they get a fixed
                // no-network panel.
                if (DataCenter.NetworkConnected)
                {
                    // This section is built only if some package offers a new feature. That
                    // package passes the filter below, so the row arithmetic after the loop always
                    // covers at least one tile.
                    if (DataCenter._BS_Package.FindIndex(x => x._InstallStatus == Enum_InstallStatus.NotInstalled_HaveNewFeature) > -1)
                    {
                        int iCount = 0;
                        int Count_X = 0;
                        int Count_Y = 0;

                        TextBlock _TxtBlock = new TextBlock();
                        _TxtBlock.Text = DataCenter._Main.ToMultiStr("T_Utility_Installable items");
                        _TxtBlock.SetResourceReference(Control.StyleProperty, "Utility_Style_TxtBlock_Title_40");
                        _TxtBlock.Margin = new Thickness(0, MaxHeight, 0, 0);

                        this.Canvas_ItemContent.Children.Add(_TxtBlock);
                        MaxHeight += 100;

                        for (int i = 0; i < DataCenter._BS_Package.Count; ++i)
                        {
                            // This filter differs from the installed one: not-intended-for-model
                            // packages appear here, along with new-feature ones and any other
                            // status not excluded.
                            if (DataCenter._BS_Package[i]._InstallStatus != Enum_InstallStatus.Installed_LatestVersion
                                && DataCenter._BS_Package[i]._InstallStatus != Enum_InstallStatus.NotInstalled_HaveUpdate
                                && DataCenter._BS_Package[i]._InstallStatus != Enum_InstallStatus.NotSupportSystem)
                            {
                                // Positions restart at zero but are offset by MaxHeight, which
                                // already includes the installed section.
                                Count_X = iCount % 4;
                                Count_Y = iCount / 4;
                                ++iCount;

                                DataCenter._BS_Package[i].CurTabIndex = DataCenter.CurTabIndex++;
                                DataCenter._BS_Package[i].CurTabIndex_Menu = DataCenter.CurTabIndex++;

                                int Index = DataCenter._BS_Package[i]._Index;

                                switch (DataCenter.PackageData.DefinePackage[Index].ProgressStatus)
                                {
                                    case Enum_ProgressStatus.Downloading:
                                    case Enum_ProgressStatus.UnZipping:
                                    case Enum_ProgressStatus.InstallWait:
                                        {
                                            DataCenter._BS_Package[i].StatusStr = DataCenter.PackageData.DefinePackage[Index].ProgressRate.ToString() + " % "
                                                + DataCenter._Main.ToMultiStr("T_Utility_" + Convert.ToString(DataCenter.PackageData.DefinePackage[Index].ProgressStatus));
                                        }
                                        break;

                                    default:
                                        {
                                            DataCenter._BS_Package[i].StatusStr = DataCenter._Main.ToMultiStr("T_Utility_" + Convert.ToString(DataCenter.PackageData.DefinePackage[Index].ProgressStatus));
                                        }
                                        break;
                                }

                                switch (DataCenter.PackageData.DefinePackage[Index].ProgressStatus)
                                {
                                    case Enum_ProgressStatus.WaitCommand:
                                        {
                                            DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Visible;
                                            DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Collapsed;
                                            DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Collapsed;
                                            // In the idle state, the menu appears only when the
                                            // package has an instruction URL for the current
                                            // display language.
                                            if (DataCenter._Main.IsChinaDisplay())
                                            {
                                                DataCenter._BS_Package[i].MenuVisibility = String.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[Index].InstructionURL_2) ? Visibility.Collapsed : Visibility.Visible;
                                            }
                                            else
                                            {
                                                DataCenter._BS_Package[i].MenuVisibility = String.IsNullOrWhiteSpace(DataCenter.PackageData.DefinePackage[Index].InstructionURL) ? Visibility.Collapsed : Visibility.Visible;
                                            }
                                        }
                                        break;

                                    case Enum_ProgressStatus.UnZipping:
                                    case Enum_ProgressStatus.InstallWait:
                                        {
                                            DataCenter._BS_Package[i].CancelVisibility = Visibility.Collapsed;
                                        }
                                        break;

                                    case Enum_ProgressStatus.WaitDownload:
                                    case Enum_ProgressStatus.Downloading:
                                    case Enum_ProgressStatus.Installing:
                                    case Enum_ProgressStatus.Uninstalling:
                                        {
                                            DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Collapsed;
                                            DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Visible;
                                            DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Visible;
                                            DataCenter._BS_Package[i].MenuVisibility = Visibility.Collapsed;
                                            DataCenter._BS_Package[i].CancelVisibility = Visibility.Visible;
                                        }
                                        break;

                                    case Enum_ProgressStatus.NoNetwork:
                                    case Enum_ProgressStatus.UrlIsNull:
                                    case Enum_ProgressStatus.TimeoutFail:
                                    case Enum_ProgressStatus.HttpCodeFail:
                                    case Enum_ProgressStatus.HashCheckFail:
                                        {
                                            DataCenter._BS_Package[i].BtnUpdateVisibility = Visibility.Collapsed;
                                            DataCenter._BS_Package[i].StatusStrVisibility = Visibility.Visible;
                                            DataCenter._BS_Package[i].ProgressBarVisibility = Visibility.Collapsed;
                                            DataCenter._BS_Package[i].MenuVisibility = Visibility.Collapsed;
                                            DataCenter._BS_Package[i].CancelVisibility = Visibility.Collapsed;
                                        }
                                        break;

                                    case Enum_ProgressStatus.InstallerUnknow:
                                        break;

                                    case Enum_ProgressStatus.InstallerNotFound:
                                        break;

                                    case Enum_ProgressStatus.SkipPackageDueToPassReboot:
                                        break;

                                    case Enum_ProgressStatus.UserDeviceProblem:
                                        break;

                                    case Enum_ProgressStatus.InstallControlSingleLockProblem:
                                        break;
                                }

                                // Unlike the installed section, no new-feature badge is set here,
                                // so the tile keeps whatever badge state its data already had.
                                UC_PackageItem UC_item = new UC_PackageItem(DataCenter._BS_Package[i]);
                                Canvas.SetZIndex(UC_item, 900 - i);
                                UC_item.Margin = new Thickness(Count_X * 664, MaxHeight + Count_Y * 595, 0, 0);
                                this.Canvas_ItemContent.Children.Add(UC_item);
                            }
                        }
                        // The offset advances by this section's rows, using the same 595-unit row
                        // height as the installed section.
                        MaxHeight += (Count_Y + 1) * 595;

                        // Install All appears only if some new-feature tile still shows its action
                        // button after the visibility pass above. Unlike Update All, it does not
                        // check admin status directly, because this branch already requires it.
                        if (DataCenter._BS_Package.FindIndex(x => x._InstallStatus == Enum_InstallStatus.NotInstalled_HaveNewFeature && x.BtnUpdateVisibility == Visibility.Visible) > -1)
                        {
                            Btn_InstallAll = new Button();
                            Btn_InstallAll.Content = DataCenter._Main.ToMultiStr("T_Utility_Install All");
                            Btn_InstallAll.SetResourceReference(Control.StyleProperty, "Utility_Style_Btn_InstallAll_258x70");
                            Btn_InstallAll.Margin = new Thickness(2320, _TxtBlock.Margin.Top, 0, 0);
                            Btn_InstallAll.TabIndex = DataCenter.CurTabIndex++;
                            Btn_InstallAll.Click += Btn_InstallAll_Click;
                            // The accessible name is prefixed with the section title, mirroring
                            // Update All.
                            string StrNarratorName = DataCenter._Main.ToMultiStr("T_Utility_Installable items") + " " + DataCenter._Main.ToMultiStr("T_Utility_Install All");
                            if (!String.IsNullOrWhiteSpace(StrNarratorName))
                            {
                                Btn_InstallAll.SetValue(AutomationProperties.NameProperty, StrNarratorName);
                            }
                            this.Canvas_ItemContent.Children.Add(Btn_InstallAll);
                        }
                    }
                }
                else
                {
                    // The offline panel uses fixed row heights with no star row, so its height is
                    // added as a constant instead of being measured.
                    Grid _Grid = new Grid();
                    _Grid.Width = 2620;
                    _Grid.Margin = new Thickness(0, MaxHeight, 0, 0);
                    _Grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
                    _Grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(210) });
                    _Grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
                    _Grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
                    _Grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(210) });
                    MaxHeight += 560;

                    TextBlock _TxtBlock1 = new TextBlock();
                    _TxtBlock1.Text = DataCenter._Main.ToMultiStr("T_Utility_Installable items");
                    _TxtBlock1.SetResourceReference(Control.StyleProperty, "Utility_Style_TxtBlock_Title_40");
                    _TxtBlock1.SetValue(Grid.RowProperty, 0);

                    _Grid.Children.Add(_TxtBlock1);

                    TextBlock _TxtBlock2 = new TextBlock();
                    _TxtBlock2.Text = DataCenter._Main.ToMultiStr("T_Utility_NoNetwork");
                    // The no-network headline style depends on the UI platform, using a separate
                    // mapping from the header layout. Platforms not listed use the default style.
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case (uint)DataCenter.UIPlatform.O_200:
                        case (uint)DataCenter.UIPlatform.I_200:
                            {
                                _TxtBlock2.SetResourceReference(Control.StyleProperty, "Utility_Style_TxtBlock_7E57C5_48");
                            }
                            break;

                        case (uint)DataCenter.UIPlatform.C_200:
                            {
                                _TxtBlock2.SetResourceReference(Control.StyleProperty, "Utility_Style_TxtBlock_953B3B_48");
                            }
                            break;

                        case (uint)DataCenter.UIPlatform.S_200:
                            {
                                _TxtBlock2.SetResourceReference(Control.StyleProperty, "Utility_Style_TxtBlock_EE991A_48");
                            }
                            break;

                        case (uint)DataCenter.UIPlatform.D1:
                            {
                                _TxtBlock2.SetResourceReference(Control.StyleProperty, "Utility_Style_TxtBlock_E85197_48");
                            }
                            break;

                        default:
                            {
                                _TxtBlock2.SetResourceReference(Control.StyleProperty, "Utility_Style_TxtBlock_EB2C43_48");
                            }
                            break;
                    }
                    _TxtBlock2.SetValue(Grid.RowProperty, 2);

                    _Grid.Children.Add(_TxtBlock2);

                    TextBlock _TxtBlock3 = new TextBlock();
                    _TxtBlock3.Text = DataCenter._Main.ToMultiStr("T_Utility_NoNetwork_Desc");
                    _TxtBlock3.SetResourceReference(Control.StyleProperty, "Utility_Style_TxtBlock_Desc_32");
                    _TxtBlock3.HorizontalAlignment = HorizontalAlignment.Center;
                    _TxtBlock3.SetValue(Grid.RowProperty, 3);

                    _Grid.Children.Add(_TxtBlock3);

                    this.Canvas_ItemContent.Children.Add(_Grid);
                }
            }

            //-----------------------------------------------------------------------
            this.Canvas_ItemContent.Height = MaxHeight;
        }
        //***************************************************************************
        private Size MeasureString(string StrText, double MaxWidth, string StyleName)
        {
            // A detached TextBlock with a fixed Width wraps its text at MaxWidth. Measuring it
            // with unlimited space then gives the wrapped height. If the style name is not found,
            // the default style is used and the height may differ from the shown text.
            var _TxtBlock = new TextBlock()
            {               
                Text = StrText,
                Style = this.TryFindResource(StyleName) as Style,
                TextWrapping = TextWrapping.Wrap,
                Width = MaxWidth
            };
            _TxtBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return _TxtBlock.DesiredSize;
        }
        //***************************************************************************
        internal void ProcessAPIData(string ItemName)
        {
            // Logs whether the monitor flag was already set, which shows whether this request
            // joins work already in progress.
            C_Log.Print(String.Format("Process [{0}] [Monitor: {1}].", ItemName, DataCenter._Main.StartMonitor));

            // The UI is locked before the monitor starts, so further commands are blocked while
            // packages are processed.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_FeatureSets_LockUI);

            // At most one monitor task runs at a time; a new one starts only if none exists or the
            // previous one has finished.
            if (DataCenter.Task_MonitorStatus == null || DataCenter.Task_MonitorStatus.IsCompleted)
            {
                DataCenter.Task_MonitorStatus = Task.Run(() =>
                {
                    DataCenter._Main.T_MonitorStatus();
                });
            }
            else
            {
                // No second task is started. The WaitDownload states set by the caller stay in the
                // shared package data.
                C_Log.Print("  Queued for parsing.");
            }
        }
        //***************************************************************************
        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // This is a preview (tunneling) handler, so it sees Up and Down before child controls
            // do. While a popup menu is recorded, marking the key handled keeps those keys from
            // reaching the scroll view and list controls below.
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                if (DataCenter.Popup_Menu != null)
                {
                    e.Handled = true;
                }
            }
        }
        //***************************************************************************
        private void UserControl_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Any wheel movement closes the open popup menu and clears the shared reference. The
            // event is not marked handled, so the scroll still happens.
            if (DataCenter.Popup_Menu != null)
            {
                this.ScrollViewer_Content.Focus();//不focus的話，MouseWheel如果來自於popup(下拉式menu)時scroll不會同步更新
                DataCenter.Popup_Menu.IsOpen = false;
                DataCenter.Popup_Menu = null;
            }
        }
        //***************************************************************************
        private void Btn_Utility_UsageScenarios_Click(object sender, RoutedEventArgs e)
        {
            // The loading indicator stays up until the background thread below reaches its
            // dispatcher callback.
            DataCenter._MainUI.SetLoadingTransform(Visibility.Visible);
            bool bParsePackageData = false;
            // Only the D1 platform clears the main background and asks the host to show its
            // background picture.
            if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UIPlatform.D1)
            {
                DataCenter._MainUI.Main_Background.Background = Brushes.Transparent;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_ToyStory_Utility_Show_BackgroundPicture);
            }
            // Replaces the shared parse-thread reference with this new thread.
            DataCenter.Thread_ParseFlow = new Thread(() =>
            {
                // The category parse runs only if the package parse succeeds. Its result becomes
                // the category status that the load flow checks for the value 2.
                bParsePackageData = DataCenter._Main.ParsePackageData(DataCenter.UIVer);
                if (bParsePackageData)
                {
                    DataCenter.iSupportCategoryStatus = DataCenter._Category.ParseCategoryData();
                }
                // UI elements must be changed on their own dispatcher thread, so hiding the
                // indicator and mask is marshalled back with Invoke. That call blocks this thread
                // until the UI thread runs it.
                DataCenter._MainUI.Grid_Loading_Mask.Dispatcher.Invoke(new Action(() =>
                {
                    DataCenter._MainUI.SetLoadingTransform(Visibility.Collapsed);
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));
            });
            DataCenter.Thread_ParseFlow.Start();
        }
        //***************************************************************************
        private void Btn_Utility_SettingAndHistory_Click(object sender, RoutedEventArgs e)
        {
            // The mask is shown before the panel, so the page behind it stops taking input.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            // The same shared control instance is reused. Clearing the children first keeps it
            // from being added to the canvas a second time.
            this.Canvas_Utility_Pop_Content.Children.Clear();
            this.Canvas_Utility_Pop_Content.Children.Add(DataCenter._UC_SettingAndHistory);

            this.Canvas_Utility_Pop_MainContent.Visibility = System.Windows.Visibility.Visible;
        }
        //***************************************************************************
        private void ThumbTop_Utility_Move(object sender, MouseButtonEventArgs e)
        {
            // Drags whichever application window is currently active. If no window is active, the
            // press does nothing.
            Window parentWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);

            if (parentWindow != null)
            {
                parentWindow.DragMove();
            }
        }
        //***************************************************************************
        private void Btn_Utility_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            // The header is restored first through UpdateMainMenu. Then the panel is hidden,
            // emptied so the shared control is detached, and the mask is removed.
            DataCenter._MainUI.UpdateMainMenu("Utility_Pop_Close");
            this.Canvas_Utility_Pop_MainContent.Visibility = System.Windows.Visibility.Collapsed;
            this.Canvas_Utility_Pop_Content.Children.Clear();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
        //***************************************************************************
        private void Btn_Msg_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The message mask serves several prompts, and MsgType says which one was confirmed.
            // Only "ClearHistoryData" acts: it empties the history file, clears the in-memory list
            // and refreshes the grid so the empty list shows.
            if (DataCenter.MsgType == "ClearHistoryData")
            {
                C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Utility\\", "FeatureSets_History.dat", "");
                DataCenter.ArrHistoryData.Clear();
                DataCenter._UC_SettingAndHistory.DataGrid_Utility_HistoryContent.Items.Refresh();
            }

            // MsgType is reset on every path, so the next prompt starts without a stale type.
            DataCenter.MsgType = "";
            this.Canvas_Utility_MsgMask.Visibility = Visibility.Collapsed;
        }
        //***************************************************************************
        private void Btn_Msg_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel makes no change beyond resetting the prompt type and hiding the mask.
            DataCenter.MsgType = "";
            this.Canvas_Utility_MsgMask.Visibility = Visibility.Collapsed;
        }
        //***************************************************************************
        internal void SetLoadingTransform(Visibility _Visibility)
        {
            // The indicator is driven by commands to the host, and only when the storyboard
            // resource was found in the constructor. Any value other than Visible sends the hide
            // command.
            if (DataCenter.Storyboard_LoadingTransform != null)
            {
                if (_Visibility == Visibility.Visible)
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                }
                else
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
                }
            }
        }
        //***************************************************************************
        internal void UpdateMainMenu(string CurPage)
        {
            // The page name is stored before the switch, so any unknown name is still recorded
            // even though it changes no controls.
            DataCenter.CurPage = CurPage;
            switch (DataCenter.CurPage)
            {
                case "Main":
                    {
                        // Returning to "Main" restores the icon from the flag saved in Tag at
                        // load. Btn_FeatureVideo is left as it was.
                        this.TxtBlock_Title.Visibility = Visibility.Visible;

                        if (Convert.ToBoolean(this.Image_Title_Icon.Tag))
                        {
                            this.Image_Title_Icon.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.Image_Title_Icon.Visibility = Visibility.Collapsed;
                        }

                        // The usage-scenarios button needs a connected network plus admin rights.
                        // Which admin check is used depends on the account-verification flow.
                        if (DataCenter.IsNewAccountVerifyFlow)
                        {
                            this.Btn_Utility_UsageScenarios.Visibility = DataCenter.PlatformInfo.CurUserIsAdmin && DataCenter.NetworkConnected ? Visibility.Visible : Visibility.Collapsed;
                        }
                        else
                        {
                            this.Btn_Utility_UsageScenarios.Visibility = DataCenter.PlatformInfo.CurAccountType == Enum_AccountType.Admin && DataCenter.NetworkConnected ? Visibility.Visible : Visibility.Collapsed;
                        }

                        this.Btn_Utility_SettingAndHistory.Visibility = DataCenter.bSupportHistorySettings ? Visibility.Visible : Visibility.Collapsed;
                        this.Btn_Utility_Info.Visibility = Visibility.Visible;
                        this.ScrollViewer_Content.Visibility = Visibility.Visible;
                        // Leaving the category page detaches its shared control and hides its
                        // canvas.
                        this.Canvas_Utility_Category_MainContent.Children.Clear();
                        this.Canvas_Utility_Category_MainContent.Visibility = Visibility.Collapsed;
                    }
                    break;

                case "SettingAndHistory":
                    {
                        // The settings page hides the whole header and the tile list, leaving only
                        // the pop-up content.
                        this.TxtBlock_Title.Visibility = Visibility.Collapsed;
                        this.Btn_FeatureVideo.Visibility = Visibility.Collapsed;
                        this.Btn_Utility_UsageScenarios.Visibility = Visibility.Collapsed;
                        this.Btn_Utility_SettingAndHistory.Visibility = Visibility.Collapsed;
                        this.Btn_Utility_Info.Visibility = Visibility.Collapsed;
                        this.ScrollViewer_Content.Visibility = Visibility.Collapsed;
                    }
                    break;

                case "Utility_Pop_Close":
                    {
                        this.TxtBlock_Title.Visibility = Visibility.Visible;

                        // The video button is shown only when online and when a URL exists for the
                        // current display language. If package data is null, its visibility is
                        // left unchanged.
                        if (DataCenter.PackageData != null)
                        {
                            if (DataCenter.NetworkConnected)
                            {
                                if (DataCenter._Main.IsChinaDisplay())
                                {
                                    this.Btn_FeatureVideo.Visibility = String.IsNullOrWhiteSpace(DataCenter.PackageData.InstructionURL_2) ? Visibility.Collapsed : Visibility.Visible;
                                }
                                else
                                {
                                    this.Btn_FeatureVideo.Visibility = String.IsNullOrWhiteSpace(DataCenter.PackageData.InstructionURL) ? Visibility.Collapsed : Visibility.Visible;
                                }
                            }
                            else
                            {
                                this.Btn_FeatureVideo.Visibility = Visibility.Collapsed;
                            }
                        }

                        // Uses the same admin and network rule as the "Main" case. This case
                        // leaves the icon and category canvas as they are.
                        if (DataCenter.IsNewAccountVerifyFlow)
                        {
                            this.Btn_Utility_UsageScenarios.Visibility = DataCenter.PlatformInfo.CurUserIsAdmin && DataCenter.NetworkConnected ? Visibility.Visible : Visibility.Collapsed;
                        }
                        else
                        {
                            this.Btn_Utility_UsageScenarios.Visibility = DataCenter.PlatformInfo.CurAccountType == Enum_AccountType.Admin && DataCenter.NetworkConnected ? Visibility.Visible : Visibility.Collapsed;
                        }

                        this.Btn_Utility_SettingAndHistory.Visibility = DataCenter.bSupportHistorySettings ? Visibility.Visible : Visibility.Collapsed;
                        this.Btn_Utility_Info.Visibility = Visibility.Visible;
                        this.ScrollViewer_Content.Visibility = Visibility.Visible;
                    }
                    break;

                case "Usage Scenarios":
                    {
                        this.TxtBlock_Title.Visibility = Visibility.Collapsed;
                        this.Btn_FeatureVideo.Visibility = Visibility.Collapsed;
                        this.Btn_Utility_UsageScenarios.Visibility = Visibility.Collapsed;
                        this.Btn_Utility_SettingAndHistory.Visibility = Visibility.Collapsed;
                        this.Btn_Utility_Info.Visibility = Visibility.Collapsed;
                        this.ScrollViewer_Content.Visibility = Visibility.Collapsed;
                        // The category and recommended controls are created together on first use
                        // and then reused. Only _UC_Category is checked, so the two are always set
                        // as a pair here.
                        if (DataCenter._UC_Category == null)
                        {
                            DataCenter._UC_Category = new UC_Category();
                            DataCenter._UC_Recommended = new UC_Recommended();
                        }
                        // Clearing before adding keeps the shared category control from being
                        // added to the canvas twice.
                        this.Canvas_Utility_Category_MainContent.Children.Clear();
                        this.Canvas_Utility_Category_MainContent.Children.Add(DataCenter._UC_Category);
                        this.Canvas_Utility_Category_MainContent.Visibility = Visibility.Visible;
                    }
                    break;
            }
        }
        //***************************************************************************
        private void ScrollViewer_Content_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            //https://stackoverflow.com/questions/1484388/scrollviewer-unable-to-scroll-when-mouse-is-over-scrollviewer-child-control

            ScrollViewer sv = sender as ScrollViewer;
            // Checks only the position, not the wheel direction. At offset 0 or at the bottom,
            // every wheel event is passed on to the nearest parent ScrollViewer.
            if (sv != null)
            {
                if (sv.VerticalOffset == 0 || sv.VerticalOffset == sv.ScrollableHeight)
                {
                    ScrollViewer parentScrollViewer = DataCenter._Main.FindParent<ScrollViewer>(sv);
                    if (parentScrollViewer != null)
                    {
                        // Delta is positive when the wheel turns away from the user. For example,
                        // Delta 120 lowers the parent's offset by 120, which scrolls it up. The
                        // event is not marked handled, so the inner viewer still gets it.
                        parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta);
                    }
                }
            }
        }
    }
}
