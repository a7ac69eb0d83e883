namespace UC_Coreliquid
{
    public partial class UC_Pop_MessageBox : System.Windows.Controls.UserControl
    {
        public UC_Pop_MessageBox()
        {
            InitializeComponent();
        }
        private void Bt_OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if(DataCenter.main_window != null)
            {
                DataCenter.main_window.PopMessage.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.PopMessage.Visibility = System.Windows.Visibility.Hidden;
            }
            this.Visibility =  System.Windows.Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

    }
}
