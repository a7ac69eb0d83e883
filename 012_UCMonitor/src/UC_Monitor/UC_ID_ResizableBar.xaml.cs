/*
 * Code-behind for a control that takes its data context as a command item on load. It shows bt_BAR
 * when DataCenter.ResizableBarEnabled is set and bt_BAR_Tooltip otherwise, so exactly one of the
 * two is visible.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Monitor
{
    /// <summary>
    /// UC_ID_ResizableBar.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ID_ResizableBar : UserControl
    {
        private BindingStruct_Commands item;
        public BindingStruct_Voltage list_voltage = new BindingStruct_Voltage();

        public UC_ID_ResizableBar()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
                item = (BindingStruct_Commands)this.DataContext;

            // The flag is read only on load, so a later change shows only after the control loads
            // again.
            bt_BAR_Tooltip.Visibility = DataCenter.ResizableBarEnabled ? Visibility.Collapsed : Visibility.Visible;
            bt_BAR.Visibility = DataCenter.ResizableBarEnabled ? Visibility.Visible : Visibility.Collapsed;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
