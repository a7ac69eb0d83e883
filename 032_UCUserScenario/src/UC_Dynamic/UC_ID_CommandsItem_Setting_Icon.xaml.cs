/*
 * A tile button for one entry of DataCenter.List_CC_BindingData, whose index is kept in the
 * button's Tag. A click reads the Tag and queues the rest of the work on
 * DataCenter._Profile_Setting's dispatcher. For fan entries, it points the shared
 * DataCenter._CC_FanControl page at the matching fan ID list and selected index and reloads it.
 * When GPU sync fan is both supported and controlled, SYS and EXT entries are sent to the FROZR AI
 * Cooling UI instead. Otherwise the entry's TargetUserControl is placed in Canvas_ChildContent,
 * and both panels slide left by the popup width; UC_CC_Voltage's Back and Close run the matching
 * slide back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_ID_CommandsItem_Setting_Icon.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ID_CommandsItem_Setting_Icon
    {
        /// <summary>
        /// _Tag is the index into DataCenter.List_CC_BindingData. DRAM_Information entries get the
        /// "bt_Application_String" style and are disabled when OtherStatus[9] is 1.
        /// </summary>
        public UC_ID_CommandsItem_Setting_Icon(Int32 _Tag)
        {
            InitializeComponent();
            if (DataCenter.List_CC_BindingData[_Tag].TargetFeatures.Equals(EnumFeatures.DRAM_Information))
            {
                _Button.Style = this.TryFindResource("bt_Application_String") as Style;
                if (DataCenter.SM_CC_Engine.OtherStatus[9] == 1) this.IsEnabled = false;
            }
            _Button.Tag = _Tag;
        }

        private void Canvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) { }
        private void Canvas_MouseLeave(object sender, MouseEventArgs e) { }
        private void Canvas_MouseEnter(object sender, MouseEventArgs e) { }

        private void Button_Click(object sender, RoutedEventArgs e) // Use button touch event ~~~~~
        {
            Int32 Index;
            try
            {
                // The try covers only the work done before BeginInvoke returns; the queued action
                // runs later on the dispatcher, outside this catch.
                Index = Convert.ToInt32((sender as Button).Tag);
                // Nothing happens unless the index is at least 0 and the entry has a
                // TargetUserControl to show.
                if (Index > -1 && DataCenter.List_CC_BindingData[Index].TargetUserControl != null)
                {
                    DataCenter._Profile_Setting.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (DataCenter.List_CC_BindingData[Index].CType == EnumCType.Fan)
                        {
                            // SelectedIndex starts at 0; PUMP and SYS overwrite it, while CPU,
                            // Chipset and MOS keep fan 0.
                            DataCenter._CC_FanControl.SelectedIndex = 0; // Add for CrazyCoder
                            switch (DataCenter.List_CC_BindingData[Index].TargetFeatures)
                            {
                                case EnumFeatures.FAN_CPU:
                                    DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_CPU;
                                    DataCenter.List_CC_BindingData[Index].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Index];
                                    DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                    // The lock overlay is set only for CPU, PUMP and SYS fans;
                                    // Chipset and MOS leave it as it was.
                                    DataCenter.User_Scenario.Grid_LockSmartFan.Visibility = (DataCenter.LockFan == true) ? Visibility.Visible : Visibility.Collapsed;
                                    break;
                                case EnumFeatures.FAN_PUMP:
                                    DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_PUMP;
                                    DataCenter.List_CC_BindingData[Index].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Index];
                                    // TargetArrayIndex is taken as 1-based here: TargetArrayIndex
                                    // 2 selects index 1.
                                    DataCenter._CC_FanControl.SelectedIndex = (DataCenter.List_CC_BindingData[Index].TargetArrayIndex - 1); // Add for CrazyCoder
                                    DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                    DataCenter.User_Scenario.Grid_LockSmartFan.Visibility = (DataCenter.LockFan == true) ? Visibility.Visible : Visibility.Collapsed;
                                    break;
                                case EnumFeatures.FAN_SYS:
                                    {
                                        // With GPU sync fan supported and controlled, SYS fans
                                        // skip the fan page setup; the check below then sends them
                                        // to FROZR AI Cooling.
                                        if (DataCenter.SupportGPUSyncFan && DataCenter.ControlGPUSyncFan) break;

                                        DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_SYS;
                                        DataCenter.List_CC_BindingData[Index].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Index];
                                        // Selection is relative to the first SYS fan: with
                                        // SYSFan1Index 5 and TargetArrayIndex 7, index 2 is
                                        // selected.
                                        DataCenter._CC_FanControl.SelectedIndex = DataCenter.List_CC_BindingData[Index].TargetArrayIndex - DataCenter._CC_FanControl.SYSFan1Index; // Add for CrazyCoder
                                        DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                        DataCenter.User_Scenario.Grid_LockSmartFan.Visibility = (DataCenter.LockFan == true) ? Visibility.Visible : Visibility.Collapsed;

                                        break;
                                    }
                                case EnumFeatures.FAN_Chipset:
                                    DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_Chipset;
                                    DataCenter.List_CC_BindingData[Index].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Index];
                                    DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                    break;
                                case EnumFeatures.FAN_MOS:
                                    DataCenter._CC_FanControl.List_Fan_IDIndex = DataCenter.List_CC_FanIDIndex_MOS;
                                    DataCenter.List_CC_BindingData[Index].TargetUserControl.DataContext = DataCenter.List_CC_BindingData[Index];
                                    DataCenter._CC_FanControl.UserControl_Loaded(null, null);
                                    break;
                            }
                        }

                        // SYS and EXT entries leave for the other UI and return before the content
                        // swap, so the page does not slide.
                        if (DataCenter.SupportGPUSyncFan && DataCenter.ControlGPUSyncFan) // G610i & FROZR AI Cooling GPU fan sync setting
                        {
                            if (DataCenter.List_CC_BindingData[Index].TargetFeatures == EnumFeatures.FAN_SYS || DataCenter.List_CC_BindingData[Index].TargetFeatures == EnumFeatures.FAN_EXT)
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_GotoFROZR_AI_Cooling);
                                return;
                            }
                        }


                        // Content is assigned before the animation starts, so the new page is
                        // already in place as it slides in.
                        DataCenter.User_Scenario.Canvas_ChildContent.Content = DataCenter.List_CC_BindingData[Index].TargetUserControl;
                        BeginAnimateContentReplacement(DataCenter.User_Scenario.Canvas_PopMain, DataCenter.User_Scenario.Canvas_ChildContent);
                    }), null);
                }
            }
            catch (Exception Ex)
            {
                DataCenter._CC_Data.Print("Fan Button Click : " + Ex.Message);
            }
        }

        /// <summary>
        /// Animates both panels' X from 0 to minus the popup width; with ActualWidth 800, both end
        /// at -800, one popup width to the left.
        /// </summary>
        private void BeginAnimateContentReplacement(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            var xfrom = new TranslateTransform();
            var xto = new TranslateTransform();

            _uc_profile_setting.RenderTransform = xto;
            _pop_content.RenderTransform = xfrom;

            xto.BeginAnimation(TranslateTransform.XProperty, CreateAnimation( 0, -(DataCenter.User_Scenario.Canvas_PopContent.ActualWidth), null));
            xfrom.BeginAnimation(TranslateTransform.XProperty, CreateAnimation( 0, -(DataCenter.User_Scenario.Canvas_PopContent.ActualWidth), null));
        }

        /// <summary>
        /// Unlike UC_CC_Voltage's version, this one does not change DataCenter._CC_CurFeatures.
        /// </summary>
        private AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {
            var easingFunction = new BackEase
            {
                Amplitude = 0.1,
                EasingMode = EasingMode.EaseOut
            };
            var duration = new Duration(TimeSpan.FromSeconds(0.5));
            var anim = new DoubleAnimation(from, to, duration)
            {
                EasingFunction = easingFunction
            };
            if (whenDone != null)
                anim.Completed += whenDone;
            // Frozen only after any Completed handler is attached, because a frozen animation
            // cannot be modified.
            anim.Freeze();
            return anim;
        }
    }
}
