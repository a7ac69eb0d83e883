/*
 * When loaded, picks one of two buttons by DataCenter.ResizableBarEnabled: enabled shows bt_BAR
 * and hides bt_BAR_Tooltip, disabled does the reverse, so exactly one is visible.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary> UC_ID_ResizableBar.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ID_ResizableBar : UserControl
    {
        public BindingStruct_Voltage list_voltage = new BindingStruct_Voltage();

        BindingStruct_Commands item;
        public UC_ID_ResizableBar()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The DataContext must be a BindingStruct_Commands, or the cast throws.
            if (this.DataContext != null)
                item = (BindingStruct_Commands)this.DataContext;

            bt_BAR_Tooltip.Visibility = DataCenter.ResizableBarEnabled ? Visibility.Collapsed : Visibility.Visible;
            bt_BAR.Visibility = DataCenter.ResizableBarEnabled ? Visibility.Visible : Visibility.Collapsed;
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
