/*
 * Code-behind for a card that shows one voltage reading as a title, value and unit. On load it
 * takes its data context as a command item and sets the background border's opacity from the
 * platform number. A caller fills list_voltage and TargetArrayIndex, then calls ThreadUpdateUI to
 * raise the voltage-update flag and refresh the three texts.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace UC_Monitor
{
    /// <summary>
    /// UC_ID_Monitor_Card_Item.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ID_Monitor_Card_Item : UserControl
    {
        /// <summary>
        /// Column within the first row of DataCenter.AList_CC_BD_Voltage that ThreadUpdateUI reads
        /// the current value from.
        /// </summary>
        public int TargetArrayIndex = 0;
        private BindingStruct_Commands item;
        public BindingStruct_Voltage list_voltage = new BindingStruct_Voltage();

        public UC_ID_Monitor_Card_Item()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
                item = (BindingStruct_Commands)this.DataContext;

            // Platforms 10, 11 and the fallback change opacity only when it is above zero, so a
            // hidden background stays hidden; platform 12 always forces full opacity.
            if (DataCenter.PlatformInfo.UI_Platform == 10)
            {
                if (br_Background.Opacity > 0)
                    br_Background.Opacity = 0.6;
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                if (br_Background.Opacity > 0)
                    br_Background.Opacity = 0.5;
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                br_Background.Opacity = 1;
            }
            else
            {
                if (br_Background.Opacity > 0)
                    br_Background.Opacity = 0.1;
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        internal void ThreadUpdateUI()
        {
            // Item is set only in Loaded, so calls made before loading, or for other UI types, do
            // nothing.
            if (item == null || item.UIType != EnumUIType.Setting_Icon)
                return;

            try
            {
                if (DataCenter.SupportNPU)
                    DataCenter.Monitor_NPU.voltageUpdate = true;
                else
                    DataCenter.Monitor.voltageUpdate = true;

                text_Title.Text = list_voltage.CurVoltageName;

                // A blank voltage name blanks both value and unit; an index outside the table
                // throws and is logged by the catch below.
                text_Value.Text = string.IsNullOrWhiteSpace(list_voltage.CurVoltageName)
                ? "" : DataCenter.AList_CC_BD_Voltage[0][TargetArrayIndex].CurVoltage;

                text_Unit.Text = string.IsNullOrWhiteSpace(list_voltage.CurVoltageName)
                    ? "" : list_voltage.MonitorUint;
            }
            catch (Exception Ec)
            {
                DataCenter.Print("Card Thread Update Error : " + Ec.Message);
            }
        }
    }
}
