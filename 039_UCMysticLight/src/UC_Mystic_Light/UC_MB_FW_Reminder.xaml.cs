/*
 * Shows a reminder whose text is taken from the StringSentenceMsgMBMCUError resource on load. OK
 * hides grid_reminder on the main window and sends the main UI the hide-mask command.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_MB_FW_Reminder.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MB_FW_Reminder : UserControl
    {
        public UC_MB_FW_Reminder()
        {
            InitializeComponent();
        }

        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            MainData.main_window.grid_reminder.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            tb_Install_Reminder.Text = this.TryFindResource("StringSentenceMsgMBMCUError") as string;
        }
    }
}
