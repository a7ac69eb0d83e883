/*
 * WPF row control for one wireless client, built like the wired row: it shows MAC, name and IP and
 * sends block, unblock and edit clicks to the main window. The block and unblock buttons are shown
 * only in router mode, checked once when the row is constructed. The block and unblock calls are
 * the main window's wired-client methods, keyed by the MAC in tb_mac.
 */
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;

namespace NorraNor;

/// <summary>
/// Interaction logic for FENRAVIKRouter_Wireless_Clients_Child.xaml
/// </summary>
public partial class FENRAVIKRouter_Wireless_Clients_Child : UserControl
{
    public NorraNor_MainWindow MainWindow;
    /// <summary>
    /// Sent as the auto-IP flag whenever the edit call runs.
    /// </summary>
    public bool bAutoIp = true;
    /// <summary>
    /// Current blocked state, kept in step from outside; only a block or an unblock click is acted
    /// on, never both.
    /// </summary>
    public bool bBlock;

    public FENRAVIKRouter_Wireless_Clients_Child(NorraNor_MainWindow _MainWindow)
    {
        InitializeComponent();
        MainWindow = _MainWindow;

        if (MainWindow.bRoutermode == false)
        {
            // Hidden keeps the space the buttons use, so the columns still line up with
            // router-mode rows.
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

    /// <summary>
    /// Wired to button clicks: the sender's Name picks the action.
    /// </summary>
    private void ch_block_Checked(object sender, RoutedEventArgs e)
    {
        if (sender != null)
        {
            var cb = sender as System.Windows.Controls.Button;
            string sName = cb.Name;

            if (sName == "bt_block")
                if (!bBlock) MainWindow.setWired_Child_Block(tb_mac.Text, null);
            // Unblock runs only for a blocked client; without phase 2 support it uses the direct
            // unblock call, otherwise the edit call with the row's name, IP and flags.
            if (sName == "bt_unblock")
                if (bBlock)
                    if (!NorraNor_MainWindow.isphase2Support)
                        MainWindow.setWired_Child_UnBlock(tb_mac.Text, null);
                    else
                        MainWindow.setDevice_Child_Edit(tb_mac.Text, tb_name.Text, tb_ip.Text, bAutoIp, bBlock);
            // Edit always sends every field, whatever the block state.
            if (sName == "bt_edit")
                MainWindow.setDevice_Child_Edit(tb_mac.Text, tb_name.Text, tb_ip.Text, bAutoIp, bBlock);
        }
    }
}
