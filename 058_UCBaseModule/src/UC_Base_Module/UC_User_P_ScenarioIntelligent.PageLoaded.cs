/*
 * Handles the Loaded event of the scenario user control. It maps the platform number in DataCenter
 * to a dark or light theme and background, and on the first load it reads overclock support from
 * the registry, checks the video adapters and starts WMI watchers on two registry values. It
 * reapplies localization and the surge options when the display language has changed, and swaps
 * the tail frames of the per-mode artwork lists so they match the theme. Shared state sits in
 * DataCenter (IsDark, IsNORDEVEX, isFistLoad, OS_LCID_Current) and in instance flags such as
 * isFirstLoad and uc_isDark, so later loads act only on what changed. Order matters: the reload
 * check reads IsNORDEVEX before the platform switch resets it, and the switch sets IsDark before
 * the artwork branches compare it with uc_isDark.
 */
using ColorPickerWPF;
using CS_CommonAPI;
using CS_CommonAPI.Delegate;
using CS_CommonAPI.EnumClass;
using CS_CommonAPI.Manager;
using CS_CommonAPI.UIKit;
using CS_CommonAPI.Vanguard;
using Module_Common;
using PelravelWmi_Platform;
using NamedPipeClientLib;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;


using System.IO.Pipes;
using System.Linq;
using System.Management;
using System.Media;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using TouchKeyboardNamespace;
using static PELRAVEL_Report.ReportAgent;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using static Module_Common.WinRing0Mutex;
using static System.Net.Mime.MediaTypeNames;

using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using Image = System.Drawing.Image;
using Label = System.Windows.Controls.Label;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;
using UserPowerMode = UC_Base_Module.UC_User_P_ScenarioIntelligent.UserScenarioModeEnum;
using PowerMode = CS_CommonAPI.UIKit.Power_Mode.ModeItem;
using System.Security.Principal;

using MeioUpload;



namespace UC_Base_Module
{
    /// <summary>
    /// UC_Scenario.xaml 的互動邏輯
    /// </summary>
    public partial class UC_User_P_ScenarioIntelligent : UserControl, INotifyPropertyChanged
    {
        #region Normal User
        
        /// <summary>
        /// Runs on every load of the control. Loading is set true here and cleared as the last
        /// step, so it stays true for the whole run of this handler. isFirstLoad limits the
        /// registry reads and watcher setup to one pass. The theme, language and artwork steps run
        /// each time but act only when their inputs differ from the previous load.
        /// </summary>
        public void UC_User_P_Scenario_Loaded(object sender, RoutedEventArgs e)
        {
            SystemReLoad = false;
            Loading = true;

            // Must be worked out before DataCenter.IsNORDEVEX is reset below. It is true when the
            // platform-8 state differs from the previous load, e.g. the last load set IsNORDEVEX but
            // UI_Platform is no longer 8. In that case the artwork lists are rebuilt from scratch.
            bool reLoading = false;
            if (DataCenter.PlatformInfo.UI_Platform == 8)
            {
                if (!DataCenter.IsNORDEVEX)
                {
                    reLoading = true;
                }
            }
            else
            {
                if (DataCenter.IsNORDEVEX)
                {
                    reLoading = true;
                }
            }
            // Reset before the switch so that only case 8 leaves IsNORDEVEX true. Any other
            // platform number ends the load with it false, which is the value the next load's
            // reLoading check compares against.
            DataCenter.IsNORDEVEX = false;
            // Collapsed by default; only cases 15 and 16 show it again, each with its own picture.
            uxMLGimg.Visibility = Visibility.Collapsed;
            // Chooses the theme from the platform number. Cases that set nothing (3, 4, 7, 9, 12,
            // 13, 14 and any unlisted number) keep whatever DataCenter.IsDark and uxStaklerBG
            // already hold, so for them the theme comes from an earlier state.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 1:
                    uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = true;
                    break;
                case 2:
                    uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = false;
                    break;
                case 21:
                    uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = true;
                    break;
                case 22:
                    uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = false;
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = false;
                    break;
                case 6:
                    uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = true;
                    break;

                // In this switch only platform 11 shows uxStaklerBG; every other case that touches
                // it collapses it.
                case 11:
                    uxStaklerBG.Visibility = Visibility.Visible;
                    DataCenter.IsDark = true;
                    break;

                case 7:
                    break;
                case 8:
                    uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = true;
                    // This is the platform-8 marker that the next load compares against to decide
                    // whether to rebuild the artwork lists.
                    DataCenter.IsNORDEVEX = true;
                    break;
                case 9:
                    break;
                case 10:
                    uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = false;
                    break;
                case 12:
                    break;
                case 13:
                    break;
                case 14:
                    break;
                case 15:
                    uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = false;
                    // Platform 15 gets the light MLG picture and platform 16 the dark one; both
                    // also make uxMLGimg visible again after the collapse above.
                    BitmapImage bit_s_MLGbg = new BitmapImage(new Uri("Image/PELRAVELCenter/MLG/mlg_img_userscenario_nb_light.png", UriKind.RelativeOrAbsolute));
                    uxMLGimg.Source = bit_s_MLGbg;
                    uxMLGimg.Visibility = Visibility.Visible;
                    break;
                case 16:
                    uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = true;
                    BitmapImage bit_t_MLGbg = new BitmapImage(new Uri("Image/PELRAVELCenter/MLG/mlg_img_userscenario_nb_dark.png", UriKind.RelativeOrAbsolute));
                    uxMLGimg.Source = bit_t_MLGbg;
                    uxMLGimg.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
            // DataCenter.isFistLoad is shared and separate from this control's isFirstLoad. It is
            // cleared before the call, so the CMD_Base_Load command is sent through Transfer_ToUI
            // only on the first load that finds it set.
            if (DataCenter.isFistLoad)
            {
                DataCenter.isFistLoad = false;
                DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Load);
            }

            Grid_Main.Visibility = Visibility.Visible;
            isVisual = true;
            Scenario_Info.IsLoad = true;

            // One-time block for this control instance. isFirstLoad is set straight away, so every
            // later load skips the overclock reads, the GPU check and the watcher setup.
            if (!isFirstLoad)
            {

                isFirstLoad = true;

                // IsSupOC selects the overclock panels: 1 is GPU, 2 is CPU, 3 is both and 0 is
                // none. The value -1, which this code treats as no value, leaves every panel as it
                // was. Any of 1 to 3 also shows the shared IsSupportOC section.
                int mode = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "IsSupOC");
                if (mode != -1)
                {
                    switch (mode)
                    {
                        case 0:
                            //nothing
                            break;
                        case 1:
                            // GPU overclocking stays hidden while the GPU panel is visible and the
                            // integrated option is checked. For example, mode 3 with integrated
                            // checked shows only the CPU panel and IsSupportOC.
                            if (uxGPU_UI.Visibility == Visibility.Visible && uxIntergrated.IsChecked == true)
                            {
                                ;
                            }
                            else
                            {
                                IsGPU_SupportOC = Visibility.Visible;
                            }

                            IsSupportOC = Visibility.Visible;
                            break;
                        case 2:
                            isCPU_SupportOC = Visibility.Visible;
                            IsSupportOC = Visibility.Visible;
                            break;
                        case 3:
                            if (uxGPU_UI.Visibility == Visibility.Visible && uxIntergrated.IsChecked == true)
                            {
                                ;
                            }
                            else
                            {
                                IsGPU_SupportOC = Visibility.Visible;
                            }
                            isCPU_SupportOC = Visibility.Visible;
                            IsSupportOC = Visibility.Visible;
                            break;
                        default:
                            break;
                    }
                }

                // Overrides the registry value. If no GPU panel is shown and WMI finds no matching
                // adapter, GPU overclocking is collapsed even when IsSupOC was 1 or 3.
                if(uxGPU_UI.Visibility != Visibility.Visible && !HasNvidiaGPU())
                {
                    IsGPU_SupportOC = Visibility.Collapsed;
                }

                // The whisper-mode panel is changed and watched only when WhisperModeEnable
                // exists. Registry.GetValue with a null default gives null when the key or value
                // is absent, and then both panels keep their current state and no watcher is
                // started.
                if (Microsoft.Win32.Registry.GetValue(str_OnePELRAVEL_GeneralSetting_registry, "WhisperModeEnable", null) != null)
                {
                    // "0" hides the panel and any other value shows it. Platform 8 uses
                    // uxWhisperModeSP2 and every other platform uses uxWhisperModeSP1, so only one
                    // of the two is changed per load.
                    if (Microsoft.Win32.Registry.GetValue(str_OnePELRAVEL_GeneralSetting_registry, "WhisperModeEnable", "0").ToString() == "0")
                        if (DataCenter.PlatformInfo.UI_Platform == 8)
                        {
                            uxWhisperModeSP2.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            uxWhisperModeSP1.Visibility = Visibility.Collapsed;
                        }
                    else
                        if (DataCenter.PlatformInfo.UI_Platform == 8)
                        uxWhisperModeSP2.Visibility = Visibility.Visible;
                    else
                        uxWhisperModeSP1.Visibility = Visibility.Visible;

                    // Set up a WMI event watcher to trigger when the registry value changes
                    var scopeWhisperMode = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                 @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting'" +
                 " AND ValueName='WhisperModeEnable'"));

                    // After Start, WatcherWhisperMode_EventArrived is raised on a WMI thread
                    // rather than the UI thread each time the watched value changes.
                    scopeWhisperMode.EventArrived += new EventArrivedEventHandler(WatcherWhisperMode_EventArrived);
                    scopeWhisperMode.Start();
                }

                // Setting up the BatteryBoostLA watcher is wrapped so that a WMI failure is
                // swallowed and loading goes on without live updates of the battery boost toggle.
                try
                {
                    // Set up a WMI event watcher to trigger when the registry value changes
                    var scopeLA = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                 @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting'" +
                 " AND ValueName='BatteryBoostLA'"));

                    // WatcherWolfLA_EventArrived re-reads BatteryBoostLA and BatteryBoostST
                    // whenever the watched value changes.
                    scopeLA.EventArrived += new EventArrivedEventHandler(WatcherWolfLA_EventArrived);
                    scopeLA.Start();
                }

                catch (Exception err)
                {
                }
            }

            // Language and surge settings are refreshed only when the display LCID differs from
            // the one recorded on an earlier pass. The new LCID is stored first, so a later load
            // with the same language skips this whole block.
            if (DataCenter.PlatformInfo.DisplayLCID != DataCenter.OS_LCID_Current)
            {
                //language .
                DataCenter.OS_LCID_Current = DataCenter.PlatformInfo.DisplayLCID;
                // is15M3_Mode takes the resource name from GetCurrentUILanguageResourceName_Quite
                // instead of GetCurrentUILanguageResourceName; both results go to the same
                // ChangeToSelectedLanguage call.
                if (is15M3_Mode)
                {
                    C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName_Quite(), this);
                }
                else
                {
                    C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
                }
                // Surge options are considered only for LCID 2052, or when PowerSurgeEx or
                // IsBatteryHybridMode_Special_Ex is set. Otherwise the surge row is collapsed in
                // the else branch below.
                if ((DataCenter.PlatformInfo.DisplayLCID == 2052)||PowerSurgeEx || IsBatteryHybridMode_Special_Ex)
                {
                    // powerSurgeLevel 1 turns on hybrid mode and the surge controls. Any other
                    // level, or -1, collapses the surge row.
                    int PowerSurgeLevel = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "powerSurgeLevel");
                    if (PowerSurgeLevel != -1)
                    {
                        switch (PowerSurgeLevel)
                        {
                            case 1:
                                {
                                    // Level 1 sets isBatteryHybridMode true on every pass that
                                    // reads it; nothing in this method sets it back to false.
                                    isBatteryHybridMode = true;
                                    if (isBatteryHybridMode)
                                    {
                                        // This test uses the string field LCID rather than
                                        // DisplayLCID. With neither flag set, it passes only when
                                        // LCID holds "2052".
                                        if ((LCID == "2052") || PowerSurgeEx || IsBatteryHybridMode_Special_Ex)
                                        {
                                            // With PowerSurgeEx set, the explanatory surge text
                                            // stays hidden while the surge row itself is shown.
                                            if (PowerSurgeEx)
                                                IsBatteryHybridModeSurgeText = Visibility.Collapsed;
                                            else
                                                IsBatteryHybridModeSurgeText = Visibility.Visible;
                                            // SurgeControl is on only when the registry holds
                                            // exactly 1. A value of 0, any other number, or -1 for
                                            // a missing value turns it off; for example,
                                            // SurgeControl = 2 gives false.
                                            int Tempoary = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "SurgeControl");
                                            if (Tempoary != -1)
                                            {
                                                if (Tempoary == 1)
                                                {
                                                    SurgeControl = true;
                                                }
                                                else
                                                {
                                                    SurgeControl = false;
                                                }
                                            }
                                            else
                                            {
                                                SurgeControl = false;
                                            }
                                            // The surge row is shown for level 1 whether
                                            // SurgeControl ended up on or off.
                                            SurgVisiblity = Visibility.Visible;
                                        }
                                        else
                                        {
                                            IsBatteryHybridModeSurgeText = Visibility.Collapsed;
                                            SurgVisiblity = Visibility.Collapsed;
                                        }
                                    }
                                    else
                                    {
                                        SurgVisiblity = Visibility.Visible;
                                    }
                                }
                                break;
                            default:
                                SurgVisiblity = Visibility.Collapsed;
                                break;
                        }
                    }
                    else
                    {
                        SurgVisiblity = Visibility.Collapsed;
                    }
                }
                else
                {
                    // The hybrid-mode surge text and toggle are hidden only if hybrid mode is
                    // already on. SurgVisiblity is collapsed in every case on this path.
                    if (isBatteryHybridMode)
                    {
                        IsBatteryHybridModeSurgeText = Visibility.Collapsed;
                        IsBatteryHybridModeSurge = Visibility.Collapsed;
                    }
                    SurgVisiblity = Visibility.Collapsed;
                }
            }
            // Runs on every load, outside the LCID check. Each child panel is skipped while it is
            // still null.
            if (setting != null)
            {
                setting.changeLanguage();
            }
            if (IntelligentDetal != null)
            {
                IntelligentDetal.changeLanguage();
            }

            // At this point uc_isDark still holds the value from the previous load, because it is
            // updated only in the artwork branches below. The setting and IntelligentDetal
            // children are always passed false, while settingPRC follows DataCenter.IsDark.
            C_Localization.ChangeUI_Color(uc_isDark, this);

            if (setting != null)
            {
                setting.ChengeUI_Color(false);
            }
            if (settingPRC != null)
                settingPRC.ChengeUI_Color(DataCenter.IsDark);
            if (IntelligentDetal != null)
            {
                IntelligentDetal.ChengeUI_Color(false);
            }

            // Balance, Battery, Performance and Silent hold 56 frames (index 0 to 55), and Smart
            // and Aca hold 44 (0 to 43). A theme change replaces only the tail: the last five
            // frames of the 56-frame lists, the last three of Smart and the last eight of Aca. The
            // last frame is then shown. Only one of three branches runs: a rebuild after a
            // platform-8 change, dark to light, or light to dark. When uc_isDark already matches
            // DataCenter.IsDark, nothing is swapped.
            if (reLoading)
            {
                // InitList repopulates the lists. Only platforms 1, 6 and 21 then get the dark
                // tail frames; other platforms keep what InitList leaves.
                InitList();

                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 21)
                {
                    // Removing from the highest index down keeps each index valid. Starting at 51
                    // would shift later items down, and RemoveAt(55) would then fall past the end
                    // of a 55-item list. This leaves 56 - 5 = 51 items, and the loop below appends
                    // five to bring the count back to 56.
                    Balance_bmList.RemoveAt(55);
                    Balance_bmList.RemoveAt(54);
                    Balance_bmList.RemoveAt(53);
                    Balance_bmList.RemoveAt(52);
                    Balance_bmList.RemoveAt(51);

                    Battery_bmList.RemoveAt(55);
                    Battery_bmList.RemoveAt(54);
                    Battery_bmList.RemoveAt(53);
                    Battery_bmList.RemoveAt(52);
                    Battery_bmList.RemoveAt(51);

                    Performance_bmList.RemoveAt(55);
                    Performance_bmList.RemoveAt(54);
                    Performance_bmList.RemoveAt(53);
                    Performance_bmList.RemoveAt(52);
                    Performance_bmList.RemoveAt(51);
                    if (supportManual)
                    {
                        // The Silent list is trimmed and refilled only under supportManual, the
                        // same flag that guards the refill, so its count goes back to where it
                        // started.
                        Silent_bmList.RemoveAt(55);
                        Silent_bmList.RemoveAt(54);
                        Silent_bmList.RemoveAt(53);
                        Silent_bmList.RemoveAt(52);
                        Silent_bmList.RemoveAt(51);
                    }

                    // Smart loses indices 41 to 43, going from 44 to 41 items; the loop below adds
                    // three back for x = 52, 53 and 54.
                    Smart_bmList.RemoveAt(43);
                    Smart_bmList.RemoveAt(42);
                    Smart_bmList.RemoveAt(41);

                    // Aca loses eight frames, indices 36 to 43, going from 44 to 36 items. The
                    // loop below runs eight times (x = 47 to 54) and adds the same Ambient47
                    // picture each time, restoring 44.
                    Aca_bmList.RemoveAt(43);
                    Aca_bmList.RemoveAt(42);
                    Aca_bmList.RemoveAt(41);
                    Aca_bmList.RemoveAt(40);
                    Aca_bmList.RemoveAt(39);
                    Aca_bmList.RemoveAt(38);
                    Aca_bmList.RemoveAt(37);
                    Aca_bmList.RemoveAt(36);

                    // One loop refills both lists. Every pass adds an Aca frame, and only passes
                    // with x above 51 add a Smart frame. supportAi picks the AI artwork set over
                    // the smart set, so Smart_bmList[43] becomes AI54_dark or Smart_54_dark.
                    for (int x = 47; x < 55; x++)
                    {
                        if (x > 51)
                        {
                            BitmapImage Smart_bm;
                            if (supportAi)
                            {
                                Smart_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/AI/AI" + x + "_dark.png", UriKind.RelativeOrAbsolute));
                            }
                            else
                            {
                                Smart_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + x + "_dark.png", UriKind.RelativeOrAbsolute));
                            }
                            Smart_bmList.Add(Smart_bm);
                        }

                        BitmapImage Aca_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));
                        Aca_bmList.Add(Aca_bm);
                    }

                    // Five passes, x = 154 to 158, append the frames that become indices 51 to 55.
                    // Index 55 is therefore frame 158 of each mode, for example
                    // balanced_158_dark.png.
                    for (int x = 154; x < 159; x++)
                    {

                        BitmapImage Balance_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + x + "_dark.png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(Balance_bm);

                        if (supportManual)
                        {
                            BitmapImage Silent_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/Manual/manual_" + x + "_dark.png", UriKind.RelativeOrAbsolute));
                            Silent_bmList.Add(Silent_bm);
                        }

                        BitmapImage Battery_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/NewECO/ECO_" + x + "_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(Battery_bm);


                        BitmapImage Performance_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + x + "_dark.png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(Performance_bm);
                    }
                }
                // Each assignment has its own try, so an out-of-range index on one list, such as a
                // Silent list without 56 frames, does not stop the other images from being set.
                try

                {
                    UxBalancedImage.Source = Balance_bmList[55];
                }

                catch { }
                try

                {
                    UxBatteryImage.Source = Battery_bmList[55];
                }

                catch { }
                try

                {
                    UxExtremeImage.Source = Performance_bmList[55];
                }

                catch { }
                try

                {
                    if (supportManual)
                    {
                        UxSilentImage.Source = Silent_bmList[55];
                    }
                }
                catch { }
                try

                {
                    UxAcaImage.Source = Aca_bmList[43];
                }
                catch { }
                try

                {
                    UxSmartImage.Source = Smart_bmList[43];
                }
                catch { }
            }

            else if (uc_isDark)
            {
                // Dark-to-light switch, entered when the control was dark and DataCenter.IsDark is
                // now false. uc_isDark is cleared first, so the next load compares against light.
                if (!DataCenter.IsDark || reLoading)
                {
                    uc_isDark = false;

                    if (!isFirstLoad)
                    {
                        while (Balance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        };

                        while (Battery_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }

                        while (Performance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        };

                        if (supportManual)
                        {
                            while (Silent_bmList.Count() != 56)
                            {
                                SpinWait.SpinUntil(() => false, 1000);
                            };
                        }
                        SpinWait.SpinUntil(() => false, 1000);
                    }

                    // Same tail replacement as the dark path, but with the light file names that
                    // lack the _dark suffix. The counts go 56 to 51 to 56, Smart 44 to 41 to 44,
                    // and Aca 44 to 36 to 44.
                    Balance_bmList.RemoveAt(55);
                    Balance_bmList.RemoveAt(54);
                    Balance_bmList.RemoveAt(53);
                    Balance_bmList.RemoveAt(52);
                    Balance_bmList.RemoveAt(51);

                    Battery_bmList.RemoveAt(55);
                    Battery_bmList.RemoveAt(54);
                    Battery_bmList.RemoveAt(53);
                    Battery_bmList.RemoveAt(52);
                    Battery_bmList.RemoveAt(51);

                    Performance_bmList.RemoveAt(55);
                    Performance_bmList.RemoveAt(54);
                    Performance_bmList.RemoveAt(53);
                    Performance_bmList.RemoveAt(52);
                    Performance_bmList.RemoveAt(51);


                    if (supportManual)
                    {
                        Silent_bmList.RemoveAt(55);
                        Silent_bmList.RemoveAt(54);
                        Silent_bmList.RemoveAt(53);
                        Silent_bmList.RemoveAt(52);
                        Silent_bmList.RemoveAt(51);
                    }

                    Smart_bmList.RemoveAt(43);
                    Smart_bmList.RemoveAt(42);
                    Smart_bmList.RemoveAt(41);

                    Aca_bmList.RemoveAt(43);
                    Aca_bmList.RemoveAt(42);
                    Aca_bmList.RemoveAt(41);
                    Aca_bmList.RemoveAt(40);
                    Aca_bmList.RemoveAt(39);
                    Aca_bmList.RemoveAt(38);
                    Aca_bmList.RemoveAt(37);
                    Aca_bmList.RemoveAt(36);

                    for (int x = 47; x < 55; x++)
                    {
                        if (x > 51)
                        {
                            BitmapImage Smart_bm;
                            if (supportAi)
                            {
                                Smart_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/AI/AI" + x + ".png", UriKind.RelativeOrAbsolute));
                            }
                            else
                            {
                                Smart_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + x + ".png", UriKind.RelativeOrAbsolute));
                            }
                            Smart_bmList.Add(Smart_bm);
                        }

                        BitmapImage Aca_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47.png", UriKind.RelativeOrAbsolute));
                        Aca_bmList.Add(Aca_bm);
                    }

                    for (int x = 154; x < 159; x++)
                    {

                        BitmapImage Balance_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + x + ".png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(Balance_bm);
                        if (supportManual)
                        {
                            BitmapImage Silent_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/Manual/manual_" + x + ".png", UriKind.RelativeOrAbsolute));
                            Silent_bmList.Add(Silent_bm);
                        }

                        BitmapImage Battery_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/NewECO/ECO_" + x + ".png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(Battery_bm);

                        BitmapImage Performance_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + x + ".png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(Performance_bm);

                        BitmapImage User_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/User/user_" + x + ".png", UriKind.RelativeOrAbsolute));

                    }
                    // The smart-auto selection icons for high performance and super battery switch
                    // to their light files. Each one is left alone while it is null.
                    try

                    {
                        if (UxIsPer != null)
                        {
                            UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_light.png", UriKind.RelativeOrAbsolute));

                        }
                    }
                    catch { }

                    try

                    {
                        if (UxisBattery != null)
                        {
                            UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_light.png", UriKind.RelativeOrAbsolute));
                        }
                    }
                    catch { }


                    try

                    {
                        // Shows the last frame of each list (index 55, or 43 for Aca and Smart),
                        // which is the one just appended; for example Balance_bmList[55] is
                        // balanced_158.png.
                        UxBalancedImage.Source = Balance_bmList[55];
                    }

                    catch { }
                    try

                    {
                        UxBatteryImage.Source = Battery_bmList[55];
                    }

                    catch { }
                    try

                    {
                        UxExtremeImage.Source = Performance_bmList[55];
                    }

                    catch { }
                    try

                    {
                        if (supportManual)
                        {
                            UxSilentImage.Source = Silent_bmList[55];
                        }
                    }
                    catch { }
                    try

                    {
                        UxAcaImage.Source = Aca_bmList[43];
                    }
                    catch { }
                    try

                    {
                        UxSmartImage.Source = Smart_bmList[43];
                    }
                    catch { }
                }
            }
            else if (DataCenter.IsDark)
            {
                // Light-to-dark switch, reached when uc_isDark is false and DataCenter.IsDark is
                // true. The flag is set first, then the same tail replacement runs with _dark
                // files; for example Performance_bmList[55] ends as performance_158_dark.png.
                uc_isDark = true;
                Balance_bmList.RemoveAt(55);
                Balance_bmList.RemoveAt(54);
                Balance_bmList.RemoveAt(53);
                Balance_bmList.RemoveAt(52);
                Balance_bmList.RemoveAt(51);

                Battery_bmList.RemoveAt(55);
                Battery_bmList.RemoveAt(54);
                Battery_bmList.RemoveAt(53);
                Battery_bmList.RemoveAt(52);
                Battery_bmList.RemoveAt(51);

                Performance_bmList.RemoveAt(55);
                Performance_bmList.RemoveAt(54);
                Performance_bmList.RemoveAt(53);
                Performance_bmList.RemoveAt(52);
                Performance_bmList.RemoveAt(51);
                if (supportManual)
                {
                    Silent_bmList.RemoveAt(55);
                    Silent_bmList.RemoveAt(54);
                    Silent_bmList.RemoveAt(53);
                    Silent_bmList.RemoveAt(52);
                    Silent_bmList.RemoveAt(51);
                }

                Smart_bmList.RemoveAt(43);
                Smart_bmList.RemoveAt(42);
                Smart_bmList.RemoveAt(41);

                Aca_bmList.RemoveAt(43);
                Aca_bmList.RemoveAt(42);
                Aca_bmList.RemoveAt(41);
                Aca_bmList.RemoveAt(40);
                Aca_bmList.RemoveAt(39);
                Aca_bmList.RemoveAt(38);
                Aca_bmList.RemoveAt(37);
                Aca_bmList.RemoveAt(36);

                for (int x = 47; x < 55; x++)
                {
                    if (x > 51)
                    {
                        BitmapImage Smart_bm;
                        if (supportAi)
                        {
                            Smart_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/AI/AI" + x + "_dark.png", UriKind.RelativeOrAbsolute));
                        }
                        else
                        {
                            Smart_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + x + "_dark.png", UriKind.RelativeOrAbsolute));
                        }
                        Smart_bmList.Add(Smart_bm);
                    }

                    BitmapImage Aca_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));
                    Aca_bmList.Add(Aca_bm);
                }

                for (int x = 154; x < 159; x++)
                {

                    BitmapImage Balance_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + x + "_dark.png", UriKind.RelativeOrAbsolute));
                    Balance_bmList.Add(Balance_bm);

                    if (supportManual)
                    {
                        BitmapImage Silent_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/Manual/manual_" + x + "_dark.png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(Silent_bm);
                    }

                    BitmapImage Battery_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/NewECO/ECO_" + x + "_dark.png", UriKind.RelativeOrAbsolute));
                    Battery_bmList.Add(Battery_bm);

                    BitmapImage Performance_bm = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + x + "_dark.png", UriKind.RelativeOrAbsolute));
                    Performance_bmList.Add(Performance_bm);
                }
                try

                {
                    // The smart-auto selection icons get their dark files here, mirroring the
                    // light files set in the branch above.
                    if (UxIsPer != null)
                    {
                        UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_dark.png", UriKind.RelativeOrAbsolute));
                    }
                }
                catch { }

                try

                {
                    if (UxisBattery != null)
                    {
                        UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_dark.png", UriKind.RelativeOrAbsolute));
                    }
                }
                catch { }


                try

                {
                    UxBalancedImage.Source = Balance_bmList[55];
                }

                catch { }
                try

                {
                    UxBatteryImage.Source = Battery_bmList[55];
                }

                catch { }
                try

                {
                    UxExtremeImage.Source = Performance_bmList[55];
                }

                catch { }
                try

                {
                    if (supportManual)
                        UxSilentImage.Source = Silent_bmList[55];
                }
                catch { }
                try

                {
                    UxAcaImage.Source = Aca_bmList[43];
                }
                catch { }
                try

                {
                    UxSmartImage.Source = Smart_bmList[43];
                }
                catch { }
            }

            // With AI support on and both Engine and Performance equal to 1 under the AI Engine
            // key, the Smart Auto toggle on the DataCenter.User_P_ScenarioIntelligent instance is
            // checked. If it is unchecked or null, SmartAuto is stored in OldScenarioMode and
            // ACA_Error_BackMode is called. Any other registry value, including -1, skips this
            // step.
            if (supportAi)
            {
                if (C_Registry.GetKeyIntValue(@"Component\AI Engine", "Engine") == 1)
                {
                    if (C_Registry.GetKeyIntValue(@"Component\AI Engine", "Performance") == 1)
                    {
                        if (DataCenter.User_P_ScenarioIntelligent.Smart_Auto.IsChecked != true)
                        {
                            OldScenarioMode = UserPowerMode.SmartAuto;
                            ACA_Error_BackMode();
                        }
                    }
                }
            }
            // Cleared last, so Loading stays true through every step above it.
            Loading = false;
        }

        /// <summary>
        /// Reports whether any adapter listed by the Win32_VideoController WMI class carries the
        /// searched vendor text in its Name or AdapterCompatibility property, compared in lower
        /// case, and returns on the first match. Missing properties become empty strings. A failed
        /// query is written to the console and reported as false, so an error looks the same as no
        /// match.
        /// </summary>
        private bool HasNvidiaGPU()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("select * from Win32_VideoController"))
                {
                    foreach (ManagementObject gpu in searcher.Get())
                    {
                        string name = gpu["Name"]?.ToString() ?? "";
                        string vendor = gpu["AdapterCompatibility"]?.ToString() ?? "";
                        if (name.ToLower().Contains("nvidia") || vendor.ToLower().Contains("nvidia"))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Console.WriteLine("發生錯誤: " + err.Message);
            }
            return false;
        }
        
        /// <summary>
        /// Handles the BatteryBoostLA change event. The event is raised off the UI thread, so the
        /// work is queued with Dispatcher.BeginInvoke and this method returns at once. The control
        /// is disabled while the registry is read and enabled again at the end of the queued work.
        /// </summary>
        private void WatcherWolfLA_EventArrived(object sender, EventArrivedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.IsEnabled = false;

                // If isUserCom is set, this event only clears it; otherwise isRegCom is set true.
                // One event clears at most one pending isUserCom.
                if (isUserCom)
                    isUserCom = false;
                else
                    isRegCom = true;
                // A BatteryBoostLA value above 0 turns IsOn_batteryBoost on, and 0 or a negative
                // value other than -1 turns it off. -1, which this code treats as no value, leaves
                // the toggle as it is.
                var tempLA = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "BatteryBoostLA");
                if (-1 != tempLA)
                {
                    if (tempLA > 0)
                        IsOn_batteryBoost = true;
                    else
                        IsOn_batteryBoost = false;
                }

                // The warning grid shows when BatteryBoostST differs from BatteryBoostLA: LA = 1
                // with ST = 0 shows it, and LA = 1 with ST = 1 hides it. If ST is -1 the grid is
                // left untouched. If only LA is -1, any readable ST differs from it, so the
                // warning shows.
                var tempLA1 = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "BatteryBoostST");
                if (-1 != tempLA1)
                {
                    if (tempLA != tempLA1)
                    {
                        uxWarnGrid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        uxWarnGrid.Visibility = Visibility.Collapsed;

                    }
                }

                this.IsEnabled = true;
            }));
        }
        #endregion
    }
}
