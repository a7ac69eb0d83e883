/*
 * One client row in a traditional QoS list: setValue stores a MAC and name, shows them with the
 * MAC uppercased, and sets the priority box, whose selected index getPriority returns. The delete
 * button hands this row to the main window's QoS settings handler, and the first priority change
 * sets flag.
 */
using System;
using System.Windows.Controls;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_TraditionalQoS_Child.xaml 的交互逻辑
    /// </summary>
    public partial class FENRAVIKRouter_TraditionalQoS_Child : UserControl
    {
        /// <summary>
        /// The window is kept so the delete click can reach its settings child.
        /// </summary>
        public FENRAVIKRouter_TraditionalQoS_Child(NorraNor_MainWindow _MainWindow)
        {
            InitializeComponent();
            this.MainWindow = _MainWindow;
        }

        public int index = 0;
        public NorraNor_MainWindow MainWindow = null;
        /// <summary>
        /// Starts at -1; the first priority selection change sets it to 2, and later changes leave
        /// it there.
        /// </summary>
        public int flag = -1;
        private string mac = "";
        private string name = "";

        public string getMac()
        {
            return mac;
        }
        public string getName()
        {
            return name;
        }
        /// <summary>
        /// Gives -1 when no priority item is selected.
        /// </summary>
        public int getPriority()
        {
            return cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Priority.SelectedIndex;
        }

        public void setValue(string _mac, string _name, int _priority)
        {
            mac = _mac;
            name = _name;
            // Setting the index here can raise SelectionChanged, which marks flag.
            cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Priority.SelectedIndex = _priority;
            // For example, name "pc" and MAC "aa:bb" display as "pc (AA:BB)".
            tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.Text = name + " (" + mac.ToUpper() + ")";
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Delete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Passes this row as sender with null event arguments, so the handler can tell which
            // row to delete.
            MainWindow._child_TraditonalQos_Setting.Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Delete_Click(this, null);
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Priority_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (flag == -1)
            {
                flag = 2;
            }
        }
    }
}
