/*
 * WPF row control for one wired client: it shows the client's MAC, name and IP and passes block,
 * unblock and edit button clicks to the main window. The block and unblock buttons show only if
 * the main window is in router mode when the row is built. One handler tells the buttons apart by
 * name, and bBlock and bAutoIp, set from outside, decide which call runs and what it carries.
 */
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;

namespace NorraNor;

/// <summary>
/// Interaction logic for FENRAVIKRouter_Wired_Clients_Child.xaml
/// </summary>
public partial class FENRAVIKRouter_Wired_Clients_Child : UserControl
{
    NorraNor_MainWindow MainWindow;
    /// <summary>
    /// Passed into edit calls as the auto-IP setting.
    /// </summary>
    public bool bAutoIp = true;
    /// <summary>
    /// The client's current blocked state: it lets only a block or only an unblock click take
    /// effect.
    /// </summary>
    public bool bBlock;

    public FENRAVIKRouter_Wired_Clients_Child(NorraNor_MainWindow _MainWindow)
    {
        InitializeComponent();
        MainWindow = _MainWindow;

        if (MainWindow.bRoutermode == false)
        {
            // Hidden rather than Collapsed, so the buttons keep their layout space and the row
            // does not shift.
            bt_block.Visibility = Visibility.Hidden;
            bt_unblock.Visibility = Visibility.Hidden;
        }
        else
        {
            bt_block.Visibility = Visibility.Visible;
            bt_unblock.Visibility = Visibility.Visible;
        }
    }

    public delegate void setWiredChild_status(string Mac);
    public setWiredChild_status SetWiredChild_block;
    public setWiredChild_status SetWiredChild_unblock;

    private void ch_block_Click(object sender, RoutedEventArgs e)
    {
        if (sender != null)
        {
            var cb = sender as System.Windows.Controls.Button;
            string sName = cb.Name;

            // Block is sent only while the client is unblocked, so a repeat click sends nothing.
            if (sName == "bt_block")
                if (!bBlock) MainWindow.setWired_Child_Block(tb_mac.Text, null);
            if (sName == "bt_unblock")
                if (bBlock)
                    if (NorraNor_MainWindow.isphase2Support)
                        MainWindow.setDevice_Child_Edit(tb_mac.Text, tb_name.Text, tb_ip.Text, bAutoIp, bBlock);
                    else
                        MainWindow.setWired_Child_UnBlock(tb_mac.Text, null);
            if (sName == "bt_edit")
                MainWindow.setDevice_Child_Edit(tb_mac.Text, tb_name.Text, tb_ip.Text, bAutoIp, bBlock);
        }
    }
}
