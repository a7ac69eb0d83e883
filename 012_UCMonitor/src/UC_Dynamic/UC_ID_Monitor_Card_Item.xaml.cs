/*
 * Shows one voltage reading on a card: the DataContext is captured when the control loads, and
 * ThreadUpdateUI later fills title, value and unit for cards whose type is Setting_Icon.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

namespace UC_Dynamic
{
    /// <summary> UC_ID_Monitor_Card_Item.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ID_Monitor_Card_Item : UserControl
    {
        public int TargetArrayIndex = 0;
        public BindingStruct_Voltage list_voltage = new BindingStruct_Voltage();

        BindingStruct_Commands item;
        public UC_ID_Monitor_Card_Item()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The DataContext must be a BindingStruct_Commands or the cast throws; with no
        /// DataContext, item stays null and ThreadUpdateUI does nothing.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
                item = (BindingStruct_Commands)this.DataContext;
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }
        #region Thread
        /// <summary>
        /// Sets the monitor's voltageUpdate flag, then reads the value from row 0 of
        /// AList_CC_BD_Voltage at TargetArrayIndex; a blank voltage name blanks value and unit.
        /// Errors such as an index out of range are logged.
        /// </summary>
        internal void ThreadUpdateUI()
        {
            if (item != null)
                if (item.UIType == EnumUIType.Setting_Icon)
                {
                    try
                    {
                        DataCenter.Monitor.voltageUpdate = true;

                        text_Title.Text = list_voltage.CurVoltageName;
                        text_Value.Text = string.IsNullOrWhiteSpace(list_voltage.CurVoltageName) ? "" : DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurVoltage;
                        text_Unit.Text = string.IsNullOrWhiteSpace(list_voltage.CurVoltageName) ? "" : list_voltage.MonitorUint;
                    }
                    catch (Exception ex)
                    {
                        DataCenter._CC_Data.Print("Card Thread Update Error : " + ex.Message);
                    }
                }
        }
        #endregion
    }
}
