/*
 * A WPF panel that lists one editable voltage item per ID in the list it is given. It lets the
 * user reset those items to defaults, apply them, or slide back to the previous view. Loaded
 * builds the item controls once. The Apply button decides whether the set counts as a DRAM page,
 * then either shows a reboot message or enters the wait state, directly or after a background
 * thread waits on _AutoWati. Apply() sends one SetVoltage command per ID through C_Client and
 * reloads all current values from the reply. All edits read and write row 0 of
 * DataCenter.AList_CC_BD_Voltage, and Apply() also copies the values into the active profile's
 * row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CS_CommonAPI;

namespace UC_User_Scenario
{
    public partial class UC_CC_Voltage : UserControl
    {
        /// <summary>
        /// Text for the automatic setting; UserControl_Loaded replaces it with the T_Auto resource.
        /// </summary>
        private string sAuto = "Auto";
        /// <summary>
        /// Only stores the list of row indexes into AList_CC_BD_Voltage; the item controls are not
        /// built until Loaded.
        /// </summary>
        public UC_CC_Voltage(System.Collections.Generic.List<int> _List_VoltageID)
        {
            InitializeComponent();
            List_VoltageID = _List_VoltageID;
        }

        /// <summary>
        /// Hides the profile grid, returns the feature state to Main, slides the canvases back and
        /// asks MainUI to hide the pop-up mask.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility = Visibility.Collapsed;
            DataCenter._CC_CurFeatures = EnumFeatures.Main;

            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
        /// <summary>
        /// Gives both controls fresh TranslateTransforms and slides their X from minus the
        /// Canvas_PopContent width to 0. For example, a width of 800 animates from -800 to 0.
        /// </summary>
        private void BeginAnimateContentReplacement_BackToOriginal(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            TranslateTransform _TranslateTransform = new TranslateTransform();
            TranslateTransform _TranslateTransform2 = new TranslateTransform();

            _uc_profile_setting.RenderTransform = _TranslateTransform2;
            _pop_content.RenderTransform = _TranslateTransform;

            _TranslateTransform2.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0));
            _TranslateTransform.BeginAnimation(TranslateTransform.XProperty, CreateAnimation(-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth, 0, null));
        }
       
        /// <summary>
        /// BackEase with amplitude 0.1 overshoots slightly at the end over 0.5 s. The Completed
        /// handler is attached before Freeze because a frozen animation can no longer be changed.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            IEasingFunction _ease = new BackEase() { Amplitude = 0.1, EasingMode = EasingMode.EaseOut };
            Duration d = new Duration(TimeSpan.FromSeconds(0.5d));
            var result = new DoubleAnimation(from, to, d) { EasingFunction = _ease };
            if (whenDone != null) result.Completed += whenDone;
            result.Freeze();
            return result;
        }

        /// <summary>
        /// Unlike Close, this syncs profile data first and leaves the profile grid and the mask as
        /// they are.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._Profile_Setting.SyncProfileData();
            DataCenter._CC_CurFeatures = EnumFeatures.Main;
            BeginAnimateContentReplacement_BackToOriginal(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
        }

        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree, so the null check
        /// keeps the items from being added to Stack_Panel twice.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            sAuto = Convert.ToString(TryFindResource("T_Auto"));

            DataCenter._Profile_Setting.SyncProfileData();
            if (List_UIElement == null)
            {
                List_UIElement = new List<UC_VoltageItem>();
                UC_VoltageItem _VoltageItem = null;
                for (int i = 0; i < List_VoltageID.Count; i++)
                {                    
                    _VoltageItem = new UC_VoltageItem(List_VoltageID[i]);                    
                    // The last item gets a fixed height of 150.
                    if (i == List_VoltageID.Count - 1)
                    {
                        _VoltageItem.Height = 150;
                    }
                    List_UIElement.Add(_VoltageItem);
                    Stack_Panel.Children.Add(List_UIElement[i]);
                }
            }
        }

        /// <summary>
        /// Each row starts from its DefIndex; rows with the listed TargetArrayIndex values are
        /// recomputed from the first reference row (8, 29, 30 or 77) found in row 0.
        /// </summary>
        private void Button_Default_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < List_VoltageID.Count; i++)
            {
                int _defIndex = DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].DefIndex;

                //CPU SOC & VCCM需要再次计算預設值
                switch (DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].TargetArrayIndex)
                {
                    case 37://CPU SOC	
                    case 38://CPU SOC Migration	
                    case 33://VCCIO	
                    case 34://CSA	
                    case 35://MC	
                    case 36://VCCM	
                    case 51://VCCSFR_OC	
                    case 52://VCCGT(Graphics)	
                    case 53://CCSTnAUX(Intel G1/G3)	
                    case 54://VCCAMCCD	
                    case 58://GT VOLTAGE ICCMAXMIN	
                    case 77://VCCTxRxRaw	
                        //先找到對應的VccST與VccRAW
                        foreach (BindingStruct_Voltage _item in DataCenter.AList_CC_BD_Voltage[0])
                        {
                            //Intel VCCST, Intel VCC VID, VCCRAW, VCCTxRxRaw
                            if (_item.TargetArrayIndex == 8 || _item.TargetArrayIndex == 29 || _item.TargetArrayIndex == 30 || _item.TargetArrayIndex == 77)
                            {
                                // With bAM5 set, no recompute happens and DefIndex stays; a
                                // reference row 77 is disabled. The search stops at the first
                                // reference row either way.
                                if (DataCenter.bAM5)
                                {
                                    if (_item.TargetArrayIndex == 77)
                                    {
                                        _item.V_IsEnabled = false;
                                    }
                                    break;
                                }
                                // Half the reference voltage converted to this row's steps.
                                // Example: reference 0.5 + 10 × 0.01 = 0.6, half 0.3; target start
                                // 0.2, step 0.005 gives (0.3 − 0.2) / 0.005 = 20, truncated by the
                                // int cast.
                                _defIndex = (int)(((_item.StartVol + _item.DefIndex * _item.VolOffset)/2 - DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].StartVol)
                                                    / DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].VolOffset);

                                break;
                            }
                        }
                        break;
                    default:
                        break;
                }
                // Written for every ID, whether or not it was recomputed.
                DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].CurIndex = _defIndex;
            }
        }

        /// <summary>
        /// Ignored while a pop-up message is showing.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.User_Scenario.Grid_PopMessage.Visibility == Visibility.Visible)
            {
                return;
            }

            DataCenter._CC_CurFeatures = EnumFeatures.Voltage;
            bDRAMpage = false;

            // Scans IDs until the first one with a listed TargetArrayIndex; others are skipped by
            // continue. If none match, bDRAMpage stays false.
            for (int i = 0; i < List_VoltageID.Count; i++)
            {
                int _arrayIndex = DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].TargetArrayIndex;

                switch (_arrayIndex)
                {
                    case 8://Intel VCCST	RPL	
                    case 37://CPU SOC	RPL	
                    case 38://CPU SOC Migration	RPL	
                    case 33://VCCIO	
                    case 34://CSA	
                    case 35://MC	
                    case 36://VCCM	
                    case 51://VCCSFR_OC	
                    case 52://VCCGT(Graphics)	
                    case 53://CCSTnAUX(Intel G1/G3)	
                    case 54://VCCAMCCD	
                    case 58://GT VOLTAGE ICCMAXMIN	
                    case 63://VCCSTG_MEDIA
                    case 64://VCCDDQ
                    case 65://VCC2p5
                    case 66://VCCSTG_SOUTH
                    case 77://VCCTxRxRaw
                        break;
                    default:
                        continue;
                }

                // Index 77 counts as a DRAM page only when bAM5 is set; any other listed index
                // always counts.
                if (_arrayIndex == 77)
                {
                    if (DataCenter.bAM5)
                    {
                        bDRAMpage = true;
                    }
                }
                else
                {
                    bDRAMpage = true;
                }
                break;
            }

            // With OCStatus on and no DRAM page found, only the reboot message is shown and
            // nothing enters the wait state.
            if (DataCenter.OCStatus && !bDRAMpage)
            {
                DataCenter.User_Scenario.ShowRebootMsg_DisableGameBoost();
                return;
            }
            DataCenter.User_Scenario.SyncModeButton();
            
            // When IsIntel is false and SupportMB is set, the wait state is entered later from a
            // background thread, and the return skips the direct path below.
            if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB)
            {
                Thread_Timer = new Thread(Process_Timer);
                Thread_Timer.Start();
                return;
            }

            DataCenter.SM_CC_Engine.ApplyStatus = 0;
            DataCenter.WaitUIApply = bDRAMpage ? EnumWaitUIApply.DRAMVoltage : EnumWaitUIApply.MBVoltage;
            DataCenter.User_Scenario.Grid_Wait.Visibility = Visibility.Visible;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Runs on the background thread; WaitOne blocks until _AutoWati is signalled. The UI
        /// changes go through the Dispatcher because WPF elements belong to the UI thread.
        /// </summary>
        private void Process_Timer()
        {
            DataCenter.User_Scenario._AutoWati.WaitOne();
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataCenter.SM_CC_Engine.ApplyStatus = 0;
                DataCenter.WaitUIApply = (bDRAMpage == true) ? EnumWaitUIApply.DRAMVoltage : EnumWaitUIApply.MBVoltage;
                DataCenter.User_Scenario.Grid_Wait.Visibility = Visibility.Visible;
                Mouse.OverrideCursor = Cursors.Wait;
            }));
        }

        /// <summary>
        /// Sends each voltage as text appended after the 8-byte header of the shared command
        /// buffer.
        /// </summary>
        internal void Apply()
        {
            for (int i = 0; i < List_VoltageID.Count; i++)
            {
                GetArrayIndex = DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].TargetArrayIndex;

                // Formatted with TheCulture, for example "SetVoltage;37;20" for index 37 at step
                // 20.
                byte[] sendBytes = Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetVoltage;{0};{1}",
                                                           GetArrayIndex,//ID
                                                           DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].CurIndex)
                                                           );

                // Array.Resize keeps the existing first 8 bytes and fits the buffer to the
                // payload, which is then copied in from offset 8.
                Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + sendBytes.Length);
                Array.Copy(sendBytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, sendBytes.Length);

                var err = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                // Copies the applied step from row 0 into the active profile's row.
                DataCenter.AList_CC_BD_Voltage[DataCenter.ProfileIndex][List_VoltageID[i]].CurIndex = DataCenter.AList_CC_BD_Voltage[0][List_VoltageID[i]].CurIndex;
            }

            ////Get all Voltage Cur Value
            var retrunErr = C_Client.SendData(9999, new byte[] { 5, 3, 1, 8, 1, 0, 0, 2 });
            // Only a reply longer than one byte is parsed as JSON; otherwise SM_CC_Engine_Set
            // stays unchanged.
            if (retrunErr.Length > 1)
            {
                DataCenter.SM_CC_Engine_Set = CS_CommonAPI.EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(retrunErr));
            }
            // Clears the wait cursor set when the Apply button entered the wait state.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// At the top or bottom of this viewer, scrolls the enclosing ScrollViewer by the wheel
        /// delta. For example, a Delta of 120 at offset 300 moves it to 180. The event is not
        /// marked handled.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer sv = sender as ScrollViewer;
            if (sv != null)
            {
                if (sv.VerticalOffset == 0 || sv.VerticalOffset == sv.ScrollableHeight)
                {
                    var scrollParent = DataCenter.FindParent<ScrollViewer>(sv);
                    if (scrollParent != null)
                        scrollParent.ScrollToVerticalOffset(scrollParent.VerticalOffset - e.Delta);
                }
            }
        }

        private int CurPageIndex;
        private int TotalPages;
        private int TotalDataSize;
        /// <summary>
        /// Set by the Apply button and read later by Process_Timer from the background thread.
        /// </summary>
        private bool bDRAMpage;
        private List<int> List_VoltageID;
        private List<UC_VoltageItem> List_UIElement;
        private Thread Thread_Timer;
        /// <summary>
        /// Holds the TargetArrayIndex of the most recent command sent by Apply().
        /// </summary>
        private int GetArrayIndex;
    }
}
