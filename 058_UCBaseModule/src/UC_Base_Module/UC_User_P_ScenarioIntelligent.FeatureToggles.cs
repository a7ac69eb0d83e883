/*
 * Event handlers for a scenario and performance user control. Mode buttons write registry values
 * through the NamedPipeClientLib client, cancel the other modes' BackgroundWorkers and start only
 * the chosen one. Initialized handlers keep references to mode images and set their first frame.
 * Other buttons open pop-up panels in shared grids (intelligent detail, graphics switch, surge,
 * battery boost, ACA, AI engine), each paired with a show-mask and hide-mask command sent to the
 * main UI through DataCenter.Transfer_ToUI. Shared fields such as Detected, GetAcaError,
 * bool_Graphics_switch, isRegCom, isUserCom and powerValue carry state from one handler to the
 * next.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using ACPI;
using System.Management;
using System.Threading;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using Microsoft.Win32;
using System.Windows.Interop;
using MstScci;
using WPFOSD;
using ProfileMode_PopUp;

using CS_CommonAPI;
using NamedPipeClientLib;
using TB = System.Windows.Controls.TextBox;
using BaseModule_Resource;

namespace UC_Base_Module
{
    /// <summary>
    /// UC_User_P_ScenarioIntelligent.xaml 的互動邏輯
    /// </summary>
    public partial class UC_User_P_ScenarioIntelligent : System.Windows.Controls.UserControl ,System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Opens the advanced fan window as a modal dialog owned by whichever window is active, so
        /// ShowDialog blocks this handler until that dialog closes.
        /// </summary>
        private void UxFan1_Click(object sender, RoutedEventArgs e)
        {
            UC_P_AdvanceFan_Window advanceFan_Window = new UC_P_AdvanceFan_Window();
            advanceFan_Window.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);

            // Size and position go through C_ScreenView with the same 3264 x 1836 reference
            // figures, and the position comes from the active window's Left and Top.
            C_ScreenView.TransferWindowSize(advanceFan_Window, 3264, 1836);
            C_ScreenView.TransferWindowPostion(advanceFan_Window, Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).Left, Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).Top);
            advanceFan_Window.ShowDialog();
        }
       
        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        /// <summary>
        /// Scales a TextBlock the first time it becomes visible. Tag starts as null and is set to
        /// false here, so later visibility changes skip the block and the scaling is applied only
        /// once.
        /// </summary>
        private void TextBlock_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TextBlock pp = sender as TextBlock;

            if (pp.Tag == null)
            {
                pp.Tag = false; 

                // Font size is 36 at a main-window height of 1836. For example, a height of 918
                // gives 918 / 1836 * 36 = 18, and a margin of 50 * 918 / 1836 = 25 on every side.
                pp.FontSize = ((App.Current.MainWindow.ActualHeight / 1836) * 36);
                double param = (50 * System.Windows.Application.Current.MainWindow.ActualHeight / 1836);
                pp.Margin = new Thickness(param, param, param, param);
            }           
        }
        
        /// <summary>
        /// Switches to Smart Auto. It writes ACA_CH = 4 and Intelligent = 1, and also Engine = 1
        /// when AI is supported. It sets scenario index 2, shows the intelligent grid and hides the
        /// manual image.
        /// </summary>
        public void Smart_Auto_Click(object sender, RoutedEventArgs e)
        {
            // If the registry already holds Intelligent = 1, the click does nothing, so a repeated
            // click writes nothing and restarts no worker.
            if (C_Registry.GetKeyIntValue(DataCenter.OP_User_P_ScenarioIntelligent.regPath, "Intelligent") == 1)
                return;
            // The pipe connection is opened before any of the WriteRegistry calls that follow.
            NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer();
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath, "ACA_CH", "4");
            // Detected is cleared here, while Ambient_Click sets it, so it records which of the
            // two intelligent modes was chosen last.
            Detected = false;
            this.OldScenarioMode = UserScenarioModeEnum.SmartAuto;
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath, "Intelligent", "1");
            if (this.supportAi)
            {
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath_AiEngine, "Engine", "1");
            }
            DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = 2;
            DataCenter.User_P_ScenarioIntelligent.MainScenarioIndex(2);
            uxIntelligentGrid.Visibility = Visibility.Visible;
            UxManualImg.Visibility = Visibility.Collapsed;

            // Every other mode worker, aca_bw included, gets a cancel request, so afterwards only
            // smart_bw may be started.
            Silent_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            aca_bw.CancelAsync();
            Battery_bw.CancelAsync();
            IsPerformance = false;
            IsBattery = false;
            // A busy worker only receives a cancel request and is not restarted, because calling
            // RunWorkerAsync on a busy BackgroundWorker throws InvalidOperationException.
            if (smart_bw.IsBusy)
            {
                smart_bw.CancelAsync();
            }
            else
            {
                // With a null sender, such as a call from code, the mode state and registry are
                // updated but smart_bw is not started.
                if (sender != null)
                {
                    smart_bw.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Switches to Ambient (ACA) mode by writing Intelligent = 2. It returns early when that
        /// value is already 2, or when the ACA refresh just below sets GetAcaError.
        /// </summary>
        public void Ambient_Click(object sender, RoutedEventArgs e)
        {
            if (C_Registry.GetKeyIntValue(DataCenter.OP_User_P_ScenarioIntelligent.regPath, "Intelligent") == 2)
                return;
            // Refreshes the ACA state before anything is written. If it reports an error, the
            // method leaves before touching the registry or the workers.
            WatcherWolf_ACA_EventArrived(null, null);
            if (GetAcaError)
                return;
            Detected = true;
            GetAcaError = false;
            GetAcaInfo = false;
            NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer();
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath, "Intelligent", "2");
            // Unlike Smart Auto, this path only turns the engine off (Engine = 0), and only when
            // AI Engine\Performance reads 1. Otherwise Engine is left unchanged.
            if (this.supportAi)
            {
                if(1 == C_Registry.GetKeyIntValue("Component\\AI Engine", "Performance"))
                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath_AiEngine, "Engine", "0");
            }
            DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = 2;
            DataCenter.User_P_ScenarioIntelligent.MainScenarioIndex(2);
            uxIntelligentGrid.Visibility = Visibility.Visible;
            UxManualImg.Visibility = Visibility.Collapsed;
            // Mirrors Smart_Auto_Click: the other workers get cancel requests, and aca_bw is
            // started only when it is idle and a real sender exists.
            Silent_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            smart_bw.CancelAsync();
            Battery_bw.CancelAsync();
            IsPerformance = false;
            IsBattery = false;
            if (aca_bw.IsBusy)
            {
                aca_bw.CancelAsync();
            }
            else
            {
                if (sender != null)
                    aca_bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Keeps the extreme-mode Image and shows frame 55 of Performance_bmList. Any exception,
        /// such as a null list or one holding fewer than 56 frames, is swallowed, and the image
        /// keeps the source it already had.
        /// </summary>
        private void Performance_Initialized(object sender, EventArgs e)
        {
            UxExtremeImage = sender as System.Windows.Controls.Image;
            try
            {
                UxExtremeImage.Source = Performance_bmList[55];
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same pattern for the balanced image, using frame 55 of Balance_bmList.
        /// </summary>
        private void Performance_Initialized_1(object sender, EventArgs e)
        {
            UxBalancedImage = sender as System.Windows.Controls.Image;
            try
            {
                UxBalancedImage.Source = Balance_bmList[55];
            }
            catch
            {
            }
        }

        /// <summary>
        /// The silent image gets frame 55 only when supportManual is true. Otherwise just the
        /// reference is stored.
        /// </summary>
        private void Performance_Initialized_2(object sender, EventArgs e)
        {
            UxSilentImage = sender as System.Windows.Controls.Image;
            try
            {
                if (this.supportManual)
                {
                    UxSilentImage.Source = Silent_bmList[55];
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same pattern for the battery image, using frame 55 of Battery_bmList.
        /// </summary>
        private void Performance_Initialized_3(object sender, EventArgs e)
        {
            UxBatteryImage = sender as System.Windows.Controls.Image;
            try
            {
                UxBatteryImage.Source = Battery_bmList[55];
            }
            catch
            {
            }
        }

        /// <summary>
        /// The Smart Auto image uses frame 43 rather than 55 of its list.
        /// </summary>
        private void Performance_Initialized_4(object sender, EventArgs e)
        {
            UxSmartImage = sender as System.Windows.Controls.Image;
            try
            {
                UxSmartImage.Source = Smart_bmList[43];
            }
            catch
            {
            }
        }

        /// <summary>
        /// The ACA image gets no frame here. Its state is refreshed through
        /// WatcherWolf_ACA_EventArrived with null arguments instead.
        /// </summary>
        private void Performance_Initialized_5(object sender, EventArgs e)
        {
            UxAcaImage = sender as System.Windows.Controls.Image;
            WatcherWolf_ACA_EventArrived(null, null);
        }

        /// <summary>
        /// Shows the Smart Auto detail panel. The first click builds it and adds it to
        /// uxSmartAuto_Grid. Later clicks reuse the same instance through ShowUI and make it
        /// visible again, with the mask shown in both cases.
        /// </summary>
        private void UAutoBtn_Click(object sender, RoutedEventArgs e)
        {
            if (IntelligentDetal == null)
            {
                IntelligentDetal = new ScenarioIntelligentDetal_1();

                // The OSD checkbox is only ever set to checked here, and only when IntelligentOSD
                // reads 1. Any other value leaves the control's default.
                if (1 == C_Registry.GetKeyIntValue(DataCenter.OP_User_P_ScenarioIntelligent.regPath, "IntelligentOSD"))
                {
                    IntelligentDetal.uxShowOSD.IsChecked = true;
                }
                // Maps powerValue to a list index, for example 30 gives index 2. A value outside
                // 10..50 leaves the combo's default selection.
                switch (powerValue)
                {
                    case 10:
                        this.IntelligentDetal.uxPower.SelectedIndex = 0;
                        break;
                    case 20:
                        this.IntelligentDetal.uxPower.SelectedIndex = 1;
                        break;
                    case 30:
                        this.IntelligentDetal.uxPower.SelectedIndex = 2;
                        break;
                    case 40:
                        this.IntelligentDetal.uxPower.SelectedIndex = 3;
                        break;
                    case 50:
                        this.IntelligentDetal.uxPower.SelectedIndex = 4;
                        break;
                }

                if (!DataCenter.IsDark)
                {
                    // Only the light theme needs a recolor call. The dark look is left as the
                    // control was built.
                    IntelligentDetal.ChengeUI_Color(false);
                }


                this.uxSmartAuto_Grid.Children.Add(IntelligentDetal);

                DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Show_PopWindow_Mask);

                // The handler is subscribed only in this creation branch, so it is attached once
                // even though the panel is shown many times.
                IntelligentDetal.IsVisibleChanged += IntelligentDetal_IsVisibleChanged;
            }
            else
            {
                IntelligentDetal.ShowUI();
                IntelligentDetal.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Show_PopWindow_Mask);
            }

        }

        /// <summary>
        /// Runs when the detail panel is hidden. It removes the mask, stores the selected index as
        /// IntelligentPower and turns it back into powerValue.
        /// </summary>
        private void IntelligentDetal_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IntelligentDetal.Visibility != Visibility.Visible)
            {
                DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Hide_PopWindow_Mask);
                // The raw index is written, not powerValue. For example, index 3 writes "3" and
                // sets powerValue to 40. With no selection (-1), "-1" is written and powerValue is
                // left unchanged.
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath, "IntelligentPower", IntelligentDetal.uxPower.SelectedIndex.ToString());

                switch (IntelligentDetal.uxPower.SelectedIndex)
                {
                    case 0:
                        powerValue = 10;
                            break;
                    case 1:
                        powerValue = 20;
                        break;
                    case 2:
                        powerValue = 30;
                        break;
                    case 3:
                        powerValue = 40;
                        break;
                    case 4:
                        powerValue = 50;
                        break;
                }
            }
        }

        /// <summary>
        /// Keeps the super-battery indicator image and swaps in the dark-theme picture when
        /// DataCenter.IsDark is set. The light theme keeps its existing source.
        /// </summary>
        private void IsBattery_Initialized(object sender, EventArgs e)
        {
            UxisBattery = sender as System.Windows.Controls.Image;

            if (DataCenter.IsDark)
            {
                UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_dark.png", UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Same as IsBattery_Initialized, for the high-performance indicator.
        /// </summary>
        private void IsPer_Initialized(object sender, EventArgs e)
        {
            UxIsPer = sender as System.Windows.Controls.Image;

            if (DataCenter.IsDark)
            {
                UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_dark.png", UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Asks to switch to discrete graphics (status 1). With the new GPU switch, nothing happens
        /// when the current status is already 1. On the older path VGA_Type holds the state, and
        /// true means the click is ignored.
        /// </summary>
        private void UxDiscrete_Click(object sender, RoutedEventArgs e)
        {
            if (isSupport_New_GPU_Switch)
            {
                if (currentGPU_Switch_Status == 1) return;
            }
            else
            {
                if (VGA_Type)
                    return;
            }

            // bool_Graphics_switch is set here and not cleared by these handlers, so later clicks
            // on any of the three GPU buttons do nothing until it is cleared again.
            if (!bool_Graphics_switch)
            {
                bool_Graphics_switch = true;

                // A new GraphicsSwitchWnd is built on every accepted click and replaces whatever
                // uxPopGrid held before.
                GSW = new GraphicsSwitchWnd(DataCenter.IsDark);      

                uxPopGrid.Children.Clear();
                uxPopGrid.Children.Add(GSW);                
                uxPopGrid.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Show_PopWindow_Mask);

                // The window is given the current mode data, the requested target status and its
                // host grid only after it has been added and shown.
                GSW.VGAType = VGA_Type;
                GSW.New_GPU_Switch = isSupport_New_GPU_Switch;

                GSW.CurrentGPU_Switch_Status = 1;

                GSW.ParentGrid = uxPopGrid;
            }
        }

        /// <summary>
        /// Asks for hybrid mode (status 0). On the older path this is ignored when VGA_Type is
        /// false, the opposite test from UxDiscrete_Click.
        /// </summary>
        private void UxMSHyberid_Click(object sender, RoutedEventArgs e)
        {
            if (isSupport_New_GPU_Switch)
            {
                if (currentGPU_Switch_Status == 0) return;
            }
            else
            {
                if (!VGA_Type)
                    return;
            }

            if (!bool_Graphics_switch)
            {
                bool_Graphics_switch = true;

                GSW = new GraphicsSwitchWnd(DataCenter.IsDark);

                uxPopGrid.Children.Clear();
                uxPopGrid.Children.Add(GSW);
                uxPopGrid.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Show_PopWindow_Mask);

                GSW.VGAType = VGA_Type;
                GSW.New_GPU_Switch = isSupport_New_GPU_Switch;

                GSW.CurrentGPU_Switch_Status = 0;

                GSW.ParentGrid = uxPopGrid;
            }
        }

        /// <summary>
        /// Asks for integrated graphics (status 2). Only currentGPU_Switch_Status is checked, with
        /// no VGA_Type fallback.
        /// </summary>
        private void UxIntergrated_Click(object sender, RoutedEventArgs e)
        {
            if (currentGPU_Switch_Status == 2) return;

            if (!bool_Graphics_switch)
            {
                bool_Graphics_switch = true;

                GSW = new GraphicsSwitchWnd(DataCenter.IsDark);                

                uxPopGrid.Children.Clear();
                uxPopGrid.Children.Add(GSW);
                uxPopGrid.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Show_PopWindow_Mask);

                GSW.VGAType = VGA_Type;
                GSW.New_GPU_Switch = isSupport_New_GPU_Switch;

                GSW.CurrentGPU_Switch_Status = 2;

                GSW.ParentGrid = uxPopGrid;
            }
        }

        /// <summary>
        /// Shows the microphone info grid on click, and Button_LostFocus hides it again once the
        /// button loses focus.
        /// </summary>
        private void info_Click(object sender, RoutedEventArgs e)
        {
            uxMicrGrid.Visibility = Visibility.Visible;
        }

        private void Button_LostFocus(object sender, RoutedEventArgs e)
        {
            uxMicrGrid.Visibility = Visibility.Hidden;
        }

        private void UxPopup1_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// UI platform 8 uses the second info popup and every other platform uses the first. Each
        /// opens with its expander expanded, and only when it is not already open.
        /// </summary>
        private void HeaderSite_Click_1(object sender, RoutedEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 8)
            {
                if (!uxPopup2.IsOpen)
                {
                    uxInfo2.IsExpanded = true;
                    uxPopup2.IsOpen = true;
                }
            }
            else
            {

                if (!uxPopup1.IsOpen)
                {
                    uxInfo1.IsExpanded = true;
                    uxPopup1.IsOpen = true;

                }
            }

        }

        /// <summary>
        /// Opens the ACA pop-up over a mask, gives it the control's theme through uc_isDark and
        /// shows its detected grid.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Show_PopWindow_Mask);
            uxACAPopGrid.Visibility = Visibility.Visible;
            uxACA_Control.ChangeColor(this.uc_isDark);
            uxACA_Control.DetectedGrid.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// When the ACA pop-up is hidden with the Canncel status, the ambient attempt is marked as
        /// failed (GetAcaError set) and the previous mode is restored. The mask is removed only in
        /// this case.
        /// </summary>
        private void UxACAPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(uxACAPopGrid.Visibility != Visibility.Visible)
            {
                if (uxACA_Control.M_ACA_Status == ACA_Win.ACA_Status.Canncel)
                {
                    Detected = false;
                    GetAcaError = true;
                    GetAcaInfo = false;
                    ACA_Error_BackMode();
                    DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Hide_PopWindow_Mask);                    
                }
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            Goto_AI_Engine();
        }

        /// <summary>
        /// Although marked async, this method has no await, so it runs straight through on the
        /// caller's thread.
        /// </summary>
        async void Goto_AI_Engine()
        {
            // The new thread's only work is Dispatcher.Invoke, so the process named by the
            // Str_AIEngineWindow_Path resource starts on the UI thread while the worker thread
            // waits for it to finish.
            Thread AI_Engine = new Thread(()=> {
                this.Dispatcher.Invoke((System.Threading.ThreadStart)delegate
                {
                    DataCenter.ExecuteProcess(Application.Current.Resources["Str_AIEngineWindow_Path"].ToString(),"");
                });
            });
            AI_Engine.Start();
            // With AI supported, Intelligent is set back to 1, and Engine is set to 0 when AI
            // Engine\Performance reads 1.
            if (this.supportAi)
            {
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath, "Intelligent", "1");
                if (1 == C_Registry.GetKeyIntValue("Component\\AI Engine", "Performance"))
                {
                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath_AiEngine, "Engine", "0");
                }
            }            
        }


        /// <summary>
        /// Closes the AI pop-up and mask and restores the previous mode. With AI supported it then
        /// writes the same Intelligent and Engine values as Goto_AI_Engine.
        /// </summary>
        private void UxDelBtn_Click(object sender, RoutedEventArgs e)
        {
            uxAI_Grid.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Hide_PopWindow_Mask);

            ACA_Error_BackMode();
            if (this.supportAi)
            {
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath, "Intelligent", "1");

                if (1 == C_Registry.GetKeyIntValue("Component\\AI Engine", "Performance"))
                {
                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath_AiEngine, "Engine", "0");
                }
            }
        }

        /// <summary>
        /// Closes the AI pop-up without registry writes. OldScenarioMode is set to SmartAuto before
        /// ACA_Error_BackMode runs.
        /// </summary>
        private void UxCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            uxAI_Grid.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Hide_PopWindow_Mask);
            this.OldScenarioMode = UserScenarioModeEnum.SmartAuto;
            ACA_Error_BackMode();
        }

        private void UxExtremeImage_Initialized(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Surge checkbox. When checked and PowerSurgeEx is true, it writes SurgeControl = 1,
        /// Performance = 5 and ApexMode = 1, then sends CMD_SetSurge. When checked without
        /// PowerSurgeEx, it shows the SurgeWnd pop-up instead of writing.
        /// </summary>
        private void UxSurgeCB_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as CheckBox).IsChecked == true)
            {
                if (PowerSurgeEx)
                {                   
                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, DataCenter.OP_1_ScenarioPerformance.regPath_GeneralSetting, "SurgeControl","1");
                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, DataCenter.OP_1_ScenarioPerformance.regPath_PerfMode, "Performance", "5");
                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPathNB, "ApexMode", "1");
                    C_Client.SendData(DataCenter.ComponentID, CMD_SetSurge);
                }
                else
                {
                    // SurgeWnd is built once with the hybrid-mode flags as they are at that
                    // moment. Later uses only refresh its colors and language.
                    if (SW == null)
                    {
                        SW = new SurgeWnd(DataCenter.IsDark, isBatteryHybridModeSurge, IsBatteryHybridMode_Special_Ex);                      
                    }
                    else
                    {
                        SW.ChangeUI_Color(DataCenter.IsDark);                       
                        SW.changeLanguage();
                    }
                    uxPopGrid.Children.Clear();
                    uxPopGrid.Children.Add(SW);
                    uxPopGrid.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Show_PopWindow_Mask);
                }
            }
            else
            {
                // Unchecking writes SurgeControl = 0, Performance = 0 and ApexMode = 2, then sends
                // the same CMD_SetSurge command.
                NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer();              

                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, DataCenter.OP_1_ScenarioPerformance.regPath_GeneralSetting, "SurgeControl", "0");
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, DataCenter.OP_1_ScenarioPerformance.regPath_PerfMode, "Performance", "0");
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPathNB, "ApexMode", "2");
                C_Client.SendData(DataCenter.ComponentID, CMD_SetSurge);
            }
        }

        /// <summary>
        /// Battery Boost checked. Nothing happens while isFirstLoad is false.
        /// </summary>
        private void UxBatteryBoostCB_Checked(object sender, RoutedEventArgs e)
        {           
            if (!isFirstLoad) return;
            // isRegCom is a one-shot flag set by BatBo_No_Click_1 before it flips
            // IsOn_batteryBoost. The event that follows only consumes the flag and refreshes the
            // warning grid, with no registry writes.
            if (isRegCom)
            {
                isRegCom = false;
                if (uxLaterImg.Visibility == Visibility.Visible)
                    uxWarnGrid.Visibility = Visibility.Visible;
                else
                    uxWarnGrid.Visibility = Visibility.Collapsed;
                return;
            }
            // A visible uxLaterImg means a restart prompt is needed, so the confirm grid and mask
            // are shown once. Otherwise the setting is applied at once.
            if (uxLaterImg.Visibility == Visibility.Visible)
            {
                if (uxBatteryBoostGrid.Visibility != Visibility.Visible)
                {                   
                    uxBatteryBoostGrid.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Show_PopWindow_Mask);
                }
            }
            else
            {
                uxWarnGrid.Visibility = Visibility.Collapsed;
                isUserCom = true;
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath_GeneralSetting, "BatteryBoostLA", "1");
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath_GeneralSetting, "BatteryBoostCH", "1");
                Thread_Set = new Thread(SetStatus);
                // string.Join gives the argument "BatteryBoost;0" for SetStatus, which runs on its
                // own thread so the UI is not blocked.
                Thread_Set.Start(string.Join(";", "BatteryBoost", 0));
            }
        }

        /// <summary>
        /// Mirror of the Checked handler, writing 0 instead of 1 for BatteryBoostLA and
        /// BatteryBoostCH.
        /// </summary>
        private void UxBatteryBoostCB_Unchecked(object sender, RoutedEventArgs e)
        {         
            if (!isFirstLoad) return;
            if (isRegCom)
            {
                isRegCom = false;
                if (uxLaterImg.Visibility == Visibility.Visible)
                    uxWarnGrid.Visibility = Visibility.Visible;
                else
                    uxWarnGrid.Visibility = Visibility.Collapsed;
                return;
            }
            if (uxLaterImg.Visibility == Visibility.Visible)
            {
                if (uxBatteryBoostGrid.Visibility != Visibility.Visible)
                {                    
                    uxBatteryBoostGrid.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Show_PopWindow_Mask);
                }
            }
            else
            {
                uxWarnGrid.Visibility = Visibility.Collapsed;
                isUserCom = true;
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath_GeneralSetting, "BatteryBoostLA", "0");                
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath_GeneralSetting, "BatteryBoostCH", "0");
                Thread_Set = new Thread(SetStatus);
                Thread_Set.Start(string.Join(";", "BatteryBoost", 0));
            }
           
        }

        /// <summary>
        /// Restart confirmed. Only BatteryBoostCH is written here, taken from the checkbox, then
        /// SetStatus is started.
        /// </summary>
        private void BatBo_Yes_Click_1(object sender, RoutedEventArgs e)
        {
            if (uxBatteryBoostCB.IsChecked == true)
            {
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath_GeneralSetting, "BatteryBoostCH", "1");
            }
            else
            {
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath_GeneralSetting, "BatteryBoostCH", "0");
            }
            Thread_Set = new Thread(SetStatus);
            Thread_Set.Start(string.Join(";", "BatteryBoost", 0));
            // The UI thread sleeps two seconds so the SetStatus thread can run before shutdown /r
            // /t 0 restarts the machine at once with no window.
            Thread.Sleep(2000);
            ProcessStartInfo startInfo = new ProcessStartInfo("shutdown", "/r /t 0");
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            Process.Start(startInfo);
        }

        /// <summary>
        /// Declined: isRegCom is set first, so the check-state change caused by flipping
        /// IsOn_batteryBoost back is absorbed by the Checked/Unchecked handlers.
        /// </summary>
        private void BatBo_No_Click_1(object sender, RoutedEventArgs e)
        {
            isRegCom = true;
            IsOn_batteryBoost = !IsOn_batteryBoost;
            uxBatteryBoostGrid.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Apply later: closes the prompt and mask, shows the warning while uxLaterImg is visible,
        /// and writes both registry values from the checkbox without restarting.
        /// </summary>
        private void BatBo_Later_Click(object sender, RoutedEventArgs e)
        {
            uxBatteryBoostGrid.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Hide_PopWindow_Mask);
            if (uxLaterImg.Visibility == Visibility.Visible)
            {
                uxWarnGrid.Visibility = Visibility.Visible;
            }
            else
            {
                uxWarnGrid.Visibility = Visibility.Collapsed;
            }

            isUserCom = true;

            if (uxBatteryBoostCB.IsChecked == true)
            {
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath_GeneralSetting, "BatteryBoostLA", "1");
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath_GeneralSetting, "BatteryBoostCH", "1");
            }
            else
            {
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath_GeneralSetting, "BatteryBoostLA", "0");
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, regPath_GeneralSetting, "BatteryBoostCH", "0");
            }

            Thread_Set = new Thread(SetStatus);
            Thread_Set.Start(string.Join(";", "BatteryBoost", 0));
        }

        /// <summary>
        /// Cancelling the battery hybrid prompt closes it and the mask, then restores the previous
        /// mode.
        /// </summary>
        private void uxBatteryHybarid_Canncel(object sender, RoutedEventArgs e)
        {
            uxBatteryHybridGrid.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Hide_PopWindow_Mask);
            ACA_Error_BackMode();
        }

        /// <summary>
        /// Accepting closes the prompt and mask, then runs the copy handler of the shared
        /// DataCenter instance with null sender and arguments.
        /// </summary>
        private void uxBatteryHybrid_OK(object sender, RoutedEventArgs e)
        {
            uxBatteryHybridGrid.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI(DataCenter.MainUI_ComponentID, DataCenter.CMD_Hide_PopWindow_Mask);
            DataCenter.User_P_ScenarioIntelligent.Performance_Mode_Copy_Click(null, null);

        }
    }
}
