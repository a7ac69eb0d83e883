/*
 * Shows a settings page with games, capture and storage panels, fills its controls from values
 * under the platform's registry root in HKLM, and sends the user's changes as byte commands
 * through C_Client.SendData. The constructor adds one toggle control per supported game that has
 * an IsEnable value and then loads the storage values. The tab buttons and each change to visible
 * reload the registry values into the controls. The bPageActive flag is cleared while controls are
 * being filled, and every handler that sends a command checks it, so those changes are not sent
 * back. Close requests go back to the owning main window.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using UC_Game_Highlights.GamelistXSD;
using System.Management;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;

using CS_CommonLib.Component_Base;

using Drawing = System.Drawing;
using Microsoft.Win32;
using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Settings_Page.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Settings_Page : UserControl
    {
        public ManagementEventWatcher outputDataWatcher;
        /// <summary>
        /// Owning window that supplies the supported-game dictionary, the brush and string
        /// resources, and CloseSubPage.
        /// </summary>
        private UC_Game_Summary_MainWindow ThisMainWindow;
        /// <summary>
        /// Root registry path; each read on this page adds Component\Game Highlights\Settings\...
        /// to it.
        /// </summary>
        private string RootRegPath = DataCenter.PlatformInfo.Path_Reg_Root;
        /// <summary>
        /// Stays false until the constructor ends and during the refresh in
        /// Window_IsVisibleChanged; while it is false, the handlers send nothing.
        /// </summary>
        private bool bPageActive = false;
        public UC_Settings_Page(UC_Game_Summary_MainWindow _MainWindow)
        {
            InitializeComponent();
            ThisMainWindow = _MainWindow;

            // Counts only the games that get a control, so games without an IsEnable value leave
            // no gap in the grid.
            int iChild = 0;
            for (int i = 0; i < ThisMainWindow.dicSupportGameInfos.Count; i++)
            {
                object objValue = RegistryReadValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game Highlights\\Settings\\Games\\" + ThisMainWindow.dicSupportGameInfos.ElementAt(i).Key, "IsEnable");
                if (objValue != null)
                {
                    // Any nonzero registry value counts as enabled.
                    Boolean bIsEnable = Convert.ToInt32(objValue) == 0 ? false : true;
                    GameInfo _GameInfo = ThisMainWindow.dicSupportGameInfos.ElementAt(i).Value;

                    // The brush key is "gi_" plus the game id, and it must exist in the main
                    // window's resources, because FindResource throws when a key is not found.
                    UC_Settings_Games_Child Settings_Games_Child = new UC_Settings_Games_Child(ThisMainWindow, _GameInfo.game_id, (ImageBrush)_MainWindow.FindResource("gi_" + _GameInfo.game_id), _GameInfo.game_name, bIsEnable);
                    // Places four children per row on odd rows and columns only, which leaves the
                    // even ones as spacing. For example, iChild 5 gives row (1+1)*2-1 = 3 and
                    // column (1*2)+1 = 3.
                    Grid.SetRow(Settings_Games_Child, ((iChild / 4) + 1) * 2 - 1);
                    Grid.SetColumn(Settings_Games_Child, ((iChild % 4) * 2) + 1);

                    Settings_Games_Child.Ch_GS_Setting_Games_Enable_Handler += new System.EventHandler(this.GS_Setting_Games_Enable_Handler);
                    Settings_Games_Child.Ch_GS_Setting_Games_Disable_Handler += new System.EventHandler(this.GS_Setting_Games_Disable_Handler);

                    this.gr_Games.Children.Add(Settings_Games_Child);
                    // Keeps the control on the game entry so that GameDataUpdate can find it
                    // later.
                    _GameInfo.game_ui_element = Settings_Games_Child;
                    iChild++;
                }
            }

            // Runs before bPageActive becomes true, so the controls filled here send no commands.
            CaptureDataUpdate();
            StorageDataUpdate();

            bPageActive = true;
        }
        
        /// <summary>
        /// An empty message is ignored. Any other message shows the message canvas and replaces the
        /// earlier text.
        /// </summary>
        public void ErrorMsgUpdate(string msg)
        {
            if(msg != "")
            {
                cv_Settings_Message.Visibility = Visibility.Visible;
                tb_Settings_Error_Msg.Text = msg;
                // Sets the automation name as well as the text, so assistive tools read the
                // message.
                tb_Settings_Error_Msg.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, msg);

                // The text block is made focusable so that Focus can move keyboard focus onto the
                // message.
                tb_Settings_Error_Msg.Focusable = true;
                tb_Settings_Error_Msg.Focus();
            }
        }
        private delegate void TimerDispatcherDelegate();
        private void OutputDataWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
        }
        private void bt_GS_Settings_Click(object sender, RoutedEventArgs e)
        {
            // Click handlers can run while the XAML is still loading, before the named canvases
            // are assigned. The null check skips those calls.
            if (Cv_Settiings_Games != null)
            {
                Cv_Settiings_Games.Visibility = Visibility.Hidden;
                Cv_Settiings_Capture.Visibility = Visibility.Hidden;
                Cv_Settiings_Storage.Visibility = Visibility.Hidden;

                // Shows only the panel whose tab button is checked, after hiding all three, and
                // reloads that panel's data.
                if (bt_GS_Settings_Game.IsChecked == true)
                {
                    Cv_Settiings_Games.Visibility = Visibility.Visible;

                    GameDataUpdate();
                }
                else if (bt_GS_Settings_Capture.IsChecked == true)
                {
                    Cv_Settiings_Capture.Visibility = Visibility.Visible;

                    CaptureDataUpdate();
                }
                else if (bt_GS_Settings_Storage.IsChecked == true)
                {
                    Cv_Settiings_Storage.Visibility = Visibility.Visible;

                    StorageDataUpdate();
                }
            }
        }

        private void bt_GS_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            ThisMainWindow.CloseSubPage();
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancels the real close and lets the main window close the sub-page instead.
            e.Cancel = true;
            ThisMainWindow.CloseSubPage();
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Fills all panels from the registry with bPageActive cleared, so handlers reached by
            // these control changes send no commands.
            if ((bool)e.NewValue == true)
            {
                bPageActive = false;
                GameDataUpdate();
                CaptureDataUpdate();
                StorageDataUpdate();
                bPageActive = true;
            }
        }

        /// <summary>
        /// Syncs each existing game toggle with its current IsEnable registry value; zero means
        /// unchecked.
        /// </summary>
        public void GameDataUpdate()
        {
            for (int i = 0; i < ThisMainWindow.dicSupportGameInfos.Count; i++)
            {
                object objValue = RegistryReadValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game Highlights\\Settings\\Games\\" + ThisMainWindow.dicSupportGameInfos.ElementAt(i).Key, "IsEnable");
                if (objValue != null)
                {
                    // Games that had no IsEnable value when the page was built have no child
                    // control and are skipped.
                    UC_Settings_Games_Child _UC_Settings_Game = (UC_Settings_Games_Child)ThisMainWindow.dicSupportGameInfos.ElementAt(i).Value.game_ui_element;
                    if (_UC_Settings_Game != null)
                        _UC_Settings_Game.ch_GS_Setting_Game_Enable.IsChecked = Convert.ToInt32(objValue) == 0 ? false : true;
                }
            }
        }
        public void CaptureDataUpdate()
        {
        }
        public void StorageDataUpdate()
        {
            object objValue = RegistryReadValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game Highlights\\Settings\\Storage", "ManageMode");
            if (objValue != null)
            {
                // The value is cast as a string. Values other than "Auto" or "Manual" leave the
                // radio buttons and the size box unchanged.
                String sManageMode = (string)objValue;

                if (sManageMode == "Auto")
                {
                    tb_GS_Settings_storage_Auto_Manage_Size.IsEnabled = true;
                    rb_GS_Setting_storage_Auto_Manage.IsChecked = true;

                    tb_GS_Settings_storage_Auto_Manage_Size.Foreground = (System.Windows.Media.SolidColorBrush)ThisMainWindow.FindResource("tb_GS_Settings_storage_Auto_Manage_Size_Foreground");
                    lb_GS_Settings_storage_Auto_Manage_Size_Unit.Foreground = (System.Windows.Media.SolidColorBrush)ThisMainWindow.FindResource("tb_GS_Settings_storage_Auto_Manage_Size_Foreground");
                }
                else if (sManageMode == "Manual")
                {
                    rb_GS_Setting_storage_Manual_Manage.IsChecked = true;
                    tb_GS_Settings_storage_Auto_Manage_Size.IsEnabled = false;

                    // In manual mode, the size box and its unit label are greyed with the same
                    // brush that is used for missing videos.
                    tb_GS_Settings_storage_Auto_Manage_Size.Foreground = (System.Windows.Media.SolidColorBrush)ThisMainWindow.FindResource("tb_GS_Video_Not_Found_Foreground");
                    lb_GS_Settings_storage_Auto_Manage_Size_Unit.Foreground = (System.Windows.Media.SolidColorBrush)ThisMainWindow.FindResource("tb_GS_Video_Not_Found_Foreground");
                }
            }
            objValue = RegistryReadValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game Highlights\\Settings\\Storage", "FolderSize");
            if (objValue != null)
            {
                int iSize = Convert.ToInt32(objValue);
                tb_GS_Settings_storage_Auto_Manage_Size.Text = iSize.ToString();
            }
            objValue = RegistryReadValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game Highlights\\Settings\\Storage", "CurrentFolderSize");
            if (objValue != null)
            {
                // Builds the description from the localized prefix, the stored current size and "
                // GB".
                tb_GS_Settings_storage_Manual_Manage_Size_Description.Text = (string)ThisMainWindow.FindResource("Str_tb_GS_Settings_storage_Manual_Manage_Size_Description") + " " + Convert.ToString(objValue) + " GB";
            }
        }

        /// <summary>
        /// The sender is the game id string. The command is the two existing header bytes followed
        /// by the id in ASCII.
        /// </summary>
        private void GS_Setting_Games_Enable_Handler(Object sender, EventArgs e)
        {
            if (bPageActive)
            {
                byte[] bGame_id = Encoding.ASCII.GetBytes((string)sender);
                // Array.Resize replaces the shared static command with a new array and keeps its
                // first two bytes. For example, the id "abc" gives 5 bytes: header, header, 'a',
                // 'b', 'c'.
                Array.Resize(ref GS_Define.CMD_SetGamesEnable, (bGame_id.Length + 2));
                Array.Copy(bGame_id, 0, GS_Define.CMD_SetGamesEnable, 2, bGame_id.Length);
                C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_SetGamesEnable);
            }
        }
        /// <summary>
        /// Works the same way as the enable handler, but builds the shared disable command.
        /// </summary>
        private void GS_Setting_Games_Disable_Handler(Object sender, EventArgs e)
        {
            if (bPageActive)
            {
                byte[] bGame_id = Encoding.ASCII.GetBytes((string)sender);
                Array.Resize(ref GS_Define.CMD_SetGamesDisable, (bGame_id.Length + 2));
                Array.Copy(bGame_id, 0, GS_Define.CMD_SetGamesDisable, 2, bGame_id.Length);
                C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_SetGamesDisable);
            }

        }

        /// <summary>
        /// Sends a fixed command that asks for the manual-capture hotkey settings to open.
        /// </summary>
        private void Bt_GS_Settings_Manual_Capture_Click(object sender, RoutedEventArgs e)
        {
            if (bPageActive)
            {
                C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_OpenHotkeySettingsManualCapture);
            }
        }
        /// <summary>
        /// Sends a fixed command that asks for the show/hide HUD hotkey settings to open.
        /// </summary>
        private void Bt_GS_Settings_Capture_HUD_ShowHide_Click(object sender, RoutedEventArgs e)
        {
            if (bPageActive)
            {
                C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_OpenHotkeySettingsShowHideHUDwindow);
            }
        }
        /// <summary>
        /// Applies the checked storage mode. Auto mode enables the size box and sends the auto
        /// command with its size, and manual mode disables the box and sends the manual command.
        /// </summary>
        private void Rb_GS_Setting_storage_Manage_Click(object sender, RoutedEventArgs e)
        {
            if (bPageActive)
            {
                if (rb_GS_Setting_storage_Auto_Manage.IsChecked == true)
                {
                    tb_GS_Settings_storage_Auto_Manage_Size.IsEnabled = true;
                    tb_GS_Settings_storage_Auto_Manage_Size.Foreground = (System.Windows.Media.SolidColorBrush)ThisMainWindow.FindResource("tb_GS_Settings_storage_Auto_Manage_Size_Foreground");
                    lb_GS_Settings_storage_Auto_Manage_Size_Unit.Foreground = (System.Windows.Media.SolidColorBrush)ThisMainWindow.FindResource("tb_GS_Settings_storage_Auto_Manage_Size_Foreground");

                    try
                    {
                        // An empty box or "0" becomes the default of 2 GB before parsing.
                        if (String.IsNullOrEmpty(tb_GS_Settings_storage_Auto_Manage_Size.Text) || tb_GS_Settings_storage_Auto_Manage_Size.Text == "0")
                        {
                            tb_GS_Settings_storage_Auto_Manage_Size.Text = "2";
                        }

                        int iFolderSizeInGB = Convert.ToInt32(tb_GS_Settings_storage_Auto_Manage_Size.Text);
                        // Only 0 to 99 is sent, as one byte at index 3 of the shared auto-mode
                        // command. Larger numbers are left in the box and not sent.
                        if (iFolderSizeInGB >= 0 && iFolderSizeInGB <= 99)
                        {
                            GS_Define.CMD_SetStorageAutoManageMode[3] = Convert.ToByte(iFolderSizeInGB);
                            C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_SetStorageAutoManageMode);
                        }
                    }
                    catch (Exception)
                    {
                        // Non-numeric or overflowing text resets the box to 2 without sending
                        // anything.
                        tb_GS_Settings_storage_Auto_Manage_Size.Text = "2";
                    }
                }
                else if (rb_GS_Setting_storage_Manual_Manage.IsChecked == true)
                {
                    tb_GS_Settings_storage_Auto_Manage_Size.IsEnabled = false;

                    tb_GS_Settings_storage_Auto_Manage_Size.Foreground = (System.Windows.Media.SolidColorBrush)ThisMainWindow.FindResource("tb_GS_Video_Not_Found_Foreground");
                    lb_GS_Settings_storage_Auto_Manage_Size_Unit.Foreground = (System.Windows.Media.SolidColorBrush)ThisMainWindow.FindResource("tb_GS_Video_Not_Found_Foreground");

                    C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_SetStorageManualManageMode);
                }
            }
        }

        /// <summary>
        /// When focus leaves the box in auto mode, this commits the size with the same rules as the
        /// radio click.
        /// </summary>
        private void Tb_GS_Settings_storage_Auto_Manage_Size_LostFocus(object sender, RoutedEventArgs e)
        {
            if (bPageActive)
            {
                if (rb_GS_Setting_storage_Auto_Manage.IsChecked == true)
                {
                    try
                    {
                        if (String.IsNullOrEmpty(tb_GS_Settings_storage_Auto_Manage_Size.Text) || tb_GS_Settings_storage_Auto_Manage_Size.Text == "0")
                        {
                            tb_GS_Settings_storage_Auto_Manage_Size.Text = "2";
                        }

                        int iFolderSizeInGB = Convert.ToInt32(tb_GS_Settings_storage_Auto_Manage_Size.Text);
                        if (iFolderSizeInGB >= 0 && iFolderSizeInGB <= 99)
                        {
                            GS_Define.CMD_SetStorageAutoManageMode[3] = Convert.ToByte(iFolderSizeInGB);
                            C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_SetStorageAutoManageMode);
                            // After setting the size, it also asks for the current folder size.
                            C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_GetStorageCurrentFolderSize);
                        }
                    }
                    catch (Exception)
                    {
                        tb_GS_Settings_storage_Auto_Manage_Size.Text = "2";
                    }
                }
            }
        }
        /// <summary>
        /// Lets only single digit characters into the size box.
        /// </summary>
        private void Tb_GS_Settings_storage_Auto_Manage_Size_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                if (e != null && e.Text != null && e.Text != "")
                {
                    // The length check comes first, so char.Parse only sees one-character text and
                    // throws nothing here.
                    if (e.Text.Length > 1 || char.Parse(e.Text) < '0' || char.Parse(e.Text) > '9')
                    {
                        e.Handled = true;
                        // Enter moves focus to the next control. That fires LostFocus, which
                        // commits the size.
                        if (e.Text == "\r")
                        {
                            TextBox _TextBox = sender as TextBox;
                            _TextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                        else
                        {
                            // Removes any copies of the rejected text that are already in the box.
                            tb_GS_Settings_storage_Auto_Manage_Size.Text = tb_GS_Settings_storage_Auto_Manage_Size.Text.Replace(e.Text, "");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Paste is blocked because it would skip the digit filter in PreviewTextInput.
        /// </summary>
        private void Tb_GS_Settings_storage_Auto_Manage_Size_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
                e.Handled = true;
        }

        /// <summary>
        /// Returns the named value, or null when the key or value is missing or any exception
        /// occurs. Callers treat null as "leave the control unchanged".
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                // Uses the 32-bit registry view by default and opens the subkey read-only.
                RegistryKey _RegistryKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                _RegistryKey = _RegistryKey.OpenSubKey(sRegPath, false);
                if (_RegistryKey != null)
                    return _RegistryKey.GetValue(sValueName, null);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Hides the message canvas; the message text stays until the next ErrorMsgUpdate.
        /// </summary>
        private void Bt_Settings_Message_Close_Click(object sender, RoutedEventArgs e)
        {
            cv_Settings_Message.Visibility = Visibility.Hidden;
        }
    }
}
