/*
 * Binds a toggle to one entry of DataCenter.List_CC_BindingData, chosen by index when the control
 * is built, and keeps the toggle and that entry's TargetData in step in both directions. The
 * shared flag DataCenter.bSwitch_rdButton_IsCheck is raised around every change the code makes to
 * IsChecked. The Checked handler skips its work while the flag is up, so only user clicks write
 * back to TargetData.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;
using CS_CommonAPI.Manager;
using CS_CommonAPI.ModelSetting;
using CS_CommonAPI.UIElement;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_CC_Switch.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CC_Switch
    {
        /// <summary>
        /// Index into DataCenter.List_CC_BindingData; set once in the constructor and used by the
        /// Checked handler to find the entry to write.
        /// </summary>
        int BindingData_Index; // Add for CrazyCoder

        public UC_CC_Switch(int _Target_BindingData_Index)
        {
            InitializeComponent();

            BindingData_Index = _Target_BindingData_Index; // Add for CrazyCoder
            // The entry becomes the DataContext so the XAML bindings read from that same item.
            this.DataContext = DataCenter.List_CC_BindingData[BindingData_Index];

            // Raised so the IsChecked assignment below is not taken as user input by
            // RadioButton_Switch_ON_Checked.
            DataCenter.bSwitch_rdButton_IsCheck = true;
            // Convert.ToBoolean turns a null TargetData into false, so a missing value starts the
            // toggle off.
            if (Convert.ToBoolean(DataCenter.List_CC_BindingData[BindingData_Index].TargetData))
            {
                _SwitchStatus = true;
                RadioButton_Switch.IsChecked = true;
            }
            else
            {
                _SwitchStatus = false;
                RadioButton_Switch.IsChecked = false;
            }
            // Lowered again so that later clicks do reach the handler.
            DataCenter.bSwitch_rdButton_IsCheck = false;
        }

        #region " Fields & Properties "
        private Boolean _SwitchStatus;
        /// <summary>
        /// The setter acts only when the value changes, and it moves the toggle under the flag, so
        /// setting it from code does not write TargetData.
        /// </summary>
        internal Boolean SwitchStatus
        {
            get
            {
                return _SwitchStatus;
            }
            set
            {
                if (value != _SwitchStatus)
                {
                    _SwitchStatus = value;

                    DataCenter.bSwitch_rdButton_IsCheck = true;
                    if (_SwitchStatus) RadioButton_Switch.IsChecked = true;
                    else RadioButton_Switch.IsChecked = false;
                    DataCenter.bSwitch_rdButton_IsCheck = false;
                }
            }
        }
        #endregion
        private void RadioButton_Switch_ON_Checked(object sender, RoutedEventArgs e)
        {
            // The flag is up only while code is setting the toggle, so those changes are ignored
            // here.
            if (!DataCenter.bSwitch_rdButton_IsCheck)
            {
                // IsChecked is a nullable bool; comparing it with true maps null to false.
                _SwitchStatus = (sender as CheckBox).IsChecked == true;
                DataCenter.List_CC_BindingData[BindingData_Index].TargetData = (sender as CheckBox).IsChecked == true; // Add for CrazyCoder
                if (DataCenter.List_CC_BindingData[BindingData_Index].TargetFeatures == EnumFeatures.PELRAVEL_Fast_Boot) // Add for CrazyCoder
                    DataCenter.List_CC_BindingData[BindingData_Index].TargetData = (sender as CheckBox).IsChecked == true; // Add for CrazyCoder
            }   
        }
    }
}
