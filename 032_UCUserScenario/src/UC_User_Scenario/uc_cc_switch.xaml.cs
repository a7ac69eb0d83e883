/*
 * Shows one on/off switch bound to an entry of DataCenter.List_CC_BindingData and keeps its
 * checked state and the entry's TargetData in step. Programmatic changes, from the constructor or
 * the SwitchStatus setter, set the shared DataCenter.bSwitch_rdButton_IsCheck flag while writing
 * IsChecked so the Checked handler ignores them; only user changes write back to TargetData.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CS_CommonAPI;

namespace UC_User_Scenario
{
    /// <summary>
    /// Interaction logic for UC_CC_Switch.xaml
    /// </summary>
    public partial class UC_CC_Switch : UserControl
    {
        int BindingData_Index = 0;
        /// <summary>
        /// Mirrors the control's checked state; kept in step by the constructor, the setter and the
        /// handler.
        /// </summary>
        bool _SwitchStatus = false;

        public UC_CC_Switch(int _Target_BindingData_Index)
        {
            InitializeComponent();
            this.BindingData_Index = _Target_BindingData_Index;
            this.DataContext = DataCenter.List_CC_BindingData[this.BindingData_Index];

            // Raised around the programmatic IsChecked write so any Checked event it fires is
            // ignored, then lowered again.
            DataCenter.bSwitch_rdButton_IsCheck = true;

            if (Convert.ToBoolean(DataCenter.List_CC_BindingData[this.BindingData_Index].TargetData))
            {
                _SwitchStatus = true;
                RadioButton_Switch.IsChecked = true;
            }
            else
            {
                _SwitchStatus = false;
                RadioButton_Switch.IsChecked = false;
            }

            DataCenter.bSwitch_rdButton_IsCheck = false;

        }

        internal bool SwitchStatus
        {
            get
            {
                return _SwitchStatus;
            }
            set
            {
                // Only a real change touches the control, so setting the same value fires no
                // event.
                if (value != _SwitchStatus)
                {
                    _SwitchStatus = value;
                    DataCenter.bSwitch_rdButton_IsCheck = true;
                    if (_SwitchStatus)
                        RadioButton_Switch.IsChecked = true;
                    else
                        RadioButton_Switch.IsChecked = false;
                    DataCenter.bSwitch_rdButton_IsCheck = false;
                }
            }
        }

        private void RadioButton_Switch_ON_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter.bSwitch_rdButton_IsCheck == false)
            {

                // The sender is read as a CheckBox, so the element wired to this handler must be
                // one; a null IsChecked counts as false.
                _SwitchStatus = (sender as System.Windows.Controls.CheckBox).IsChecked == true ? true : false;
                DataCenter.List_CC_BindingData[this.BindingData_Index].TargetData =
                    (sender as System.Windows.Controls.CheckBox).IsChecked == true ? true : false;

                if (DataCenter.List_CC_BindingData[this.BindingData_Index].TargetFeatures == EnumFeatures.PELRAVEL_Fast_Boot)
                {
                    DataCenter.List_CC_BindingData[this.BindingData_Index].TargetData =
                        (sender as System.Windows.Controls.CheckBox).IsChecked == true ? true : false;
                }
            }

        }
    }
}
