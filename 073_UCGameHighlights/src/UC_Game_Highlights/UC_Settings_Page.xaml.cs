/*
 * Provides a WPF settings page with three panels (games, capture and storage) that reads its state
 * from registry values under the platform root path and sends changes as command byte arrays
 * through C_Client.SendData. The constructor builds one toggle tile per supported game that has an
 * IsEnable registry value, then loads the panels. Each time the page becomes visible,
 * GameDataUpdate, CaptureDataUpdate and StorageDataUpdate reload the controls from the registry.
 * The bPageActive flag is cleared during these loads, and every command-sending handler checks it.
 * This keeps loading the controls from sending commands back. The storage size box accepts only
 * typed digits, and its value is committed on a radio click or when the box loses focus.
 */
using System;
using System.Windows.Controls;
using System.Data;
using System.Management;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using CS_CommonAPI;
using static System.Windows.Application;
using System.Windows.Threading;
using static CS_CommonAPI.C_Client;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace UC_Game_Highlights
{
    public partial class UC_Settings_Page : UserControl
    {
        /// <summary>
        /// Owning window: supplies the supported-games dictionary, string resources used for the
        /// storage description, and CloseSubPage.
        /// </summary>
        private UC_Game_Summary_MainWindow ThisMainWindow;
        /// <summary>
        /// False while the constructor runs and while Window_IsVisibleChanged reloads the panels.
        /// The command handlers send only when it is true.
        /// </summary>
        private bool bPageActive;
        public ManagementEventWatcher outputDataWatcher;
        /// <summary>
        /// Registry root that every key read on this page is built from, under HKLM in the 32-bit
        /// view.
        /// </summary>
        private string RootRegPath = DataCenter.PlatformInfo.Path_Reg_Root;

        private delegate void TimerDispatcherDelegate();

        public UC_Settings_Page(UC_Game_Summary_MainWindow _MainWindow)
        {
            // Game tiles are only created for games that have an IsEnable value. The counter i
            // counts only the tiles actually added, so the grid has no holes where a game was
            // skipped.
            InitializeComponent();
            ThisMainWindow = _MainWindow;
            int i = 0;
            for (int j = 0; j < ThisMainWindow.dicSupportGameInfos.Count; j++)
            {
                object IsEnable_Reg_Data = RegistryReadValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game Highlights\\Settings\\Games\\" + ThisMainWindow.dicSupportGameInfos.ElementAt(j).Key, "IsEnable", RegistryView.Registry32);
                if (IsEnable_Reg_Data != null)
                {
                    // Any nonzero registry value counts as enabled.
                    bool _IsEnable = (Convert.ToInt32(IsEnable_Reg_Data) == 0) ? false : true;
                    GameInfo _gInfo = ThisMainWindow.dicSupportGameInfos.ElementAt(j).Value;
                    UC_Settings_Games_Child _gamechild = new UC_Settings_Games_Child(ThisMainWindow, _gInfo.game_id, "gi_" + _gInfo.game_id, _gInfo.game_name, _IsEnable);
                    // Places four tiles per row on odd rows and odd columns, leaving the even rows
                    // and columns free between tiles. For example, i=0 goes to row 1, column 1,
                    // and i=5 goes to row ((5/4)+1)*2-1 = 3, column ((5%4)*2)+1 = 3.
                    Grid.SetRow(_gamechild, ((i / 4) + 1) * 2 - 1);
                    Grid.SetColumn(_gamechild, ((i % 4) * 2) + 1);
                    _gamechild.Ch_GS_Setting_Games_Enable_Handler += GS_Setting_Games_Enable_Handler;
                    _gamechild.Ch_GS_Setting_Games_Disable_Handler += GS_Setting_Games_Disable_Handler;
                    gr_Games.Children.Add(_gamechild);
                    // Stores the tile back on the GameInfo so GameDataUpdate can find it. Games
                    // skipped above are not given a tile here, and GameDataUpdate skips null
                    // entries.
                    _gInfo.game_ui_element = _gamechild;
                    i++;
                }
            }
            CaptureDataUpdate();
            StorageDataUpdate();
            bPageActive = true;
        }

        #region public functions
        /// <summary>
        /// An empty message leaves the message panel unchanged. Otherwise the text is also set as
        /// the automation name, and the box is made focusable and focused so assistive tools read
        /// it out.
        /// </summary>
        public void ErrorMsgUpdate(string msg)
        {
            if (msg != "")
            {
                cv_Settings_Message.Visibility = Visibility.Visible;
                tb_Settings_Error_Msg.Text = msg;
                tb_Settings_Error_Msg.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, msg);
                tb_Settings_Error_Msg.Focusable = true;
                tb_Settings_Error_Msg.Focus();
            }
        }
        #endregion

        #region Buildin functions

        private void OutputDataWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {

        }

        #endregion

        #region UI Event functions

        private void bt_GS_Settings_Click(object sender, RoutedEventArgs e)
        {
            // Toggle click events can be raised while InitializeComponent is still building the
            // tree. The panels may not be assigned yet, so nothing is done in that case.
            if (Cv_Settiings_Games != null)
            {
                // All three panels are hidden first, then only the panel whose toggle is checked
                // is shown and reloaded. The toggles are checked in the order games, capture,
                // storage.
                Cv_Settiings_Games.Visibility = Visibility.Hidden;
                Cv_Settiings_Capture.Visibility = Visibility.Hidden;
                Cv_Settiings_Storage.Visibility = Visibility.Hidden;
                if (bt_GS_Settings_Game.IsChecked.Value)
                {
                    Cv_Settiings_Games.Visibility = Visibility.Visible;
                    GameDataUpdate();
                }
                else if (bt_GS_Settings_Capture.IsChecked.Value)
                {
                    Cv_Settiings_Capture.Visibility = Visibility.Visible;
                    CaptureDataUpdate();
                }
                else if (bt_GS_Settings_Storage.IsChecked.Value)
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

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The close is cancelled and handed to the main window's CloseSubPage, so closing
            // always goes through the owner.
            e.Cancel = true;
            ThisMainWindow.CloseSubPage();
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This runs only when the page is becoming visible. The flag is cleared around the
            // reload, so any enable/disable or storage events raised while controls are being set
            // from the registry do not send commands.
            if ((bool)e.NewValue)
            {
                bPageActive = false;
                GameDataUpdate();
                CaptureDataUpdate();
                StorageDataUpdate();
                bPageActive = true;
            }
        }

        #endregion

        #region Page flow
        /// <summary>
        /// A global Games\IsActive value of 0 greys out and disables every tile. Otherwise each
        /// game's own IsActive decides: 0 disables that tile, and a nonzero or missing value
        /// enables it and syncs its check state from IsEnable when that value exists. A missing
        /// global value is treated like an active one.
        /// </summary>
        public void GameDataUpdate()
        {
            object GS_IsActive_Reg_Data = RegistryReadValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game Highlights\\Settings\\Games", "IsActive", RegistryView.Registry32);
            if (GS_IsActive_Reg_Data != null && Convert.ToInt32(GS_IsActive_Reg_Data) == 0)
            {
                for (int i = 0; i < ThisMainWindow.dicSupportGameInfos.Count; i++)
                {
                    // Games without a tile are skipped in both branches.
                    if (ThisMainWindow.dicSupportGameInfos.ElementAt(i).Value.game_ui_element == null)
                        continue;
                    ((UC_Settings_Games_Child)ThisMainWindow.dicSupportGameInfos.ElementAt(i).Value.game_ui_element).ch_GS_Setting_Game_Enable.IsEnabled = false;
                    ((UC_Settings_Games_Child)ThisMainWindow.dicSupportGameInfos.ElementAt(i).Value.game_ui_element).br_GS_Settings_Games_Child.Opacity = 0.3;
                }
            }
            else
            {
                for (int i = 0; i < ThisMainWindow.dicSupportGameInfos.Count; i++)
                {
                    if (ThisMainWindow.dicSupportGameInfos.ElementAt(i).Value.game_ui_element == null)
                        continue;
                    object game_IsActive_Reg_Data = RegistryReadValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game Highlights\\Settings\\Games\\" + ThisMainWindow.dicSupportGameInfos.ElementAt(i).Key, "IsActive", RegistryView.Registry32);
                    if (game_IsActive_Reg_Data != null)
                    {
                        if (Convert.ToInt32(game_IsActive_Reg_Data) == 0)
                        {
                            ((UC_Settings_Games_Child)ThisMainWindow.dicSupportGameInfos.ElementAt(i).Value.game_ui_element).ch_GS_Setting_Game_Enable.IsEnabled = false;
                            ((UC_Settings_Games_Child)ThisMainWindow.dicSupportGameInfos.ElementAt(i).Value.game_ui_element).br_GS_Settings_Games_Child.Opacity = 0.3;
                        }
                        else
                        {
                            object game_IsEnable_Reg_Data = RegistryReadValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game Highlights\\Settings\\Games\\" + ThisMainWindow.dicSupportGameInfos.ElementAt(i).Key, "IsEnable", RegistryView.Registry32);
                            if (game_IsEnable_Reg_Data != null)
                            {
                                ((UC_Settings_Games_Child)ThisMainWindow.dicSupportGameInfos.ElementAt(i).Value.game_ui_element).ch_GS_Setting_Game_Enable.IsChecked = (Convert.ToInt32(game_IsEnable_Reg_Data) == 0) ? false : true;
                            }
                            ((UC_Settings_Games_Child)ThisMainWindow.dicSupportGameInfos.ElementAt(i).Value.game_ui_element).ch_GS_Setting_Game_Enable.IsEnabled = true;
                            ((UC_Settings_Games_Child)ThisMainWindow.dicSupportGameInfos.ElementAt(i).Value.game_ui_element).br_GS_Settings_Games_Child.Opacity = 1.0;
                        }
                    }
                    else
                    {
                        ((UC_Settings_Games_Child)ThisMainWindow.dicSupportGameInfos.ElementAt(i).Value.game_ui_element).ch_GS_Setting_Game_Enable.IsEnabled = true;
                        ((UC_Settings_Games_Child)ThisMainWindow.dicSupportGameInfos.ElementAt(i).Value.game_ui_element).br_GS_Settings_Games_Child.Opacity = 1.0;
                        object game_IsEnable_Reg_Data = RegistryReadValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game Highlights\\Settings\\Games\\" + ThisMainWindow.dicSupportGameInfos.ElementAt(i).Key, "IsEnable", RegistryView.Registry32);
                        if (game_IsEnable_Reg_Data != null)
                        {
                            ((UC_Settings_Games_Child)ThisMainWindow.dicSupportGameInfos.ElementAt(i).Value.game_ui_element).ch_GS_Setting_Game_Enable.IsChecked = (Convert.ToInt32(game_IsEnable_Reg_Data) == 0) ? false : true;
                        }
                    }

                }
            }
        }
        public void CaptureDataUpdate()
        {
            // nothing to do now
        }
        public void StorageDataUpdate()
        {
            // Only the strings "Auto" and "Manual" change the radio buttons. Any other value
            // leaves the current selection as it is. Auto mode enables the size box with its
            // normal foreground, and Manual mode disables it with the greyed-out foreground
            // resource.
            object Storage_ManageMode_Reg_Data = RegistryReadValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game Highlights\\Settings\\Storage", "ManageMode", RegistryView.Registry32);
            if (Storage_ManageMode_Reg_Data != null)
            {
                switch ((string)Storage_ManageMode_Reg_Data)
                {
                    case "Auto":
                        tb_GS_Settings_storage_Auto_Manage_Size.IsEnabled = true;
                        rb_GS_Setting_storage_Auto_Manage.IsChecked = true;
                        tb_GS_Settings_storage_Auto_Manage_Size.SetResourceReference(Control.ForegroundProperty, "tb_GS_Settings_storage_Auto_Manage_Size_Foreground");
                        lb_GS_Settings_storage_Auto_Manage_Size_Unit.SetResourceReference(Control.ForegroundProperty, "tb_GS_Settings_storage_Auto_Manage_Size_Foreground");
                        break;
                    case "Manual":
                        rb_GS_Setting_storage_Manual_Manage.IsChecked = true;
                        tb_GS_Settings_storage_Auto_Manage_Size.IsEnabled = false;
                        tb_GS_Settings_storage_Auto_Manage_Size.SetResourceReference(Control.ForegroundProperty, "tb_GS_Video_Not_Found_Foreground");
                        lb_GS_Settings_storage_Auto_Manage_Size_Unit.SetResourceReference(Control.ForegroundProperty, "tb_GS_Video_Not_Found_Foreground");
                        break;
                }
            }
            // The same local variable is reused for each value read here. FolderSize is shown as
            // an integer in the size box.
            Storage_ManageMode_Reg_Data = RegistryReadValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game Highlights\\Settings\\Storage", "FolderSize", RegistryView.Registry32);
            if (Storage_ManageMode_Reg_Data != null)
            {
                tb_GS_Settings_storage_Auto_Manage_Size.Text = Convert.ToInt32(Storage_ManageMode_Reg_Data).ToString();
            }
            // The current folder size is shown between the localized description string and the
            // unit string, with spaces between the parts.
            Storage_ManageMode_Reg_Data = RegistryReadValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game Highlights\\Settings\\Storage", "CurrentFolderSize", RegistryView.Registry32);
            if (Storage_ManageMode_Reg_Data != null)
            {
                tb_GS_Settings_storage_Manual_Manage_Size_Description.Text = (string)ThisMainWindow.FindResource("Str_tb_GS_Settings_storage_Manual_Manage_Size_Description") + " " + Convert.ToString(Storage_ManageMode_Reg_Data) + " " + (string)ThisMainWindow.FindResource("Str_lb_GS_Settings_storage_Auto_Manage_Size_Unit");
            }
        }
        #endregion

        #region ApsCTL funtions
        /// <summary>
        /// sender is expected to be a string, and its ASCII bytes become the command payload.
        /// Array.Resize keeps the existing leading bytes of the shared command array and sets its
        /// length to the payload length plus 2. The payload is then copied in from offset 2. For
        /// example, a 4-character string gives a 6-byte command. Because the static array itself is
        /// resized, the next call starts from the last length used.
        /// </summary>
        private void GS_Setting_Games_Enable_Handler(object sender, EventArgs e)
        {
            if (bPageActive)
            {
                byte[] Games_Cmd_Data_byte = System.Text.Encoding.ASCII.GetBytes((string)sender);
                Array.Resize(ref GS_Define.CMD_SetGamesEnable, Games_Cmd_Data_byte.Length + 2);
                Array.Copy(Games_Cmd_Data_byte, 0, GS_Define.CMD_SetGamesEnable, 2, Games_Cmd_Data_byte.Length);
                C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_SetGamesEnable);
            }
        }
        /// <summary>
        /// Builds the disable command the same way as the enable handler, using its own shared
        /// command array.
        /// </summary>
        private void GS_Setting_Games_Disable_Handler(object sender, EventArgs e)
        {
            if (bPageActive)
            {
                byte[] Games_Cmd_Data_byte = System.Text.Encoding.ASCII.GetBytes((string)sender);
                Array.Resize(ref GS_Define.CMD_SetGamesDisable, Games_Cmd_Data_byte.Length + 2);
                Array.Copy(Games_Cmd_Data_byte, 0, GS_Define.CMD_SetGamesDisable, 2, Games_Cmd_Data_byte.Length);
                C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_SetGamesDisable);
            }
        }

        private void Bt_GS_Settings_Manual_Capture_Click(object sender, RoutedEventArgs e)
        {
            if (bPageActive)
            {
                C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_OpenHotkeySettingsManualCapture);
            }
        }

        private void Bt_GS_Settings_Capture_HUD_ShowHide_Click(object sender, RoutedEventArgs e)
        {
            if (bPageActive)
            {
                C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_OpenHotkeySettingsShowHideHUDwindow);
            }
        }

        /// <summary>
        /// Switching to Auto enables the size box and sends the size as byte 3 of the auto-mode
        /// command. An empty box or "0" is first replaced by "2". Values outside 0..99 send
        /// nothing, so "150" leaves the text as typed. Text that is not a number throws in
        /// Convert.ToInt32, and the catch resets the box to "2" without sending.
        /// </summary>
        private void Rb_GS_Setting_storage_Manage_Click(object sender, RoutedEventArgs e)
        {
            if (bPageActive)
            {
                if (rb_GS_Setting_storage_Auto_Manage.IsChecked == true)
                {
                    tb_GS_Settings_storage_Auto_Manage_Size.IsEnabled = true;
                    tb_GS_Settings_storage_Auto_Manage_Size.SetResourceReference(Control.ForegroundProperty, "tb_GS_Settings_storage_Auto_Manage_Size_Foreground");
                    lb_GS_Settings_storage_Auto_Manage_Size_Unit.SetResourceReference(Control.ForegroundProperty, "tb_GS_Settings_storage_Auto_Manage_Size_Foreground");

                    try
                    {
                        if (string.IsNullOrEmpty(tb_GS_Settings_storage_Auto_Manage_Size.Text) || (tb_GS_Settings_storage_Auto_Manage_Size.Text == "0"))
                        {
                            tb_GS_Settings_storage_Auto_Manage_Size.Text = "2";
                        }
                        int Auto_Manage_Size = Convert.ToInt32(tb_GS_Settings_storage_Auto_Manage_Size.Text);
                        if (Auto_Manage_Size >= 0 && Auto_Manage_Size <= 99)
                        {
                            GS_Define.CMD_SetStorageAutoManageMode[3] = Convert.ToByte(Auto_Manage_Size);
                            C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_SetStorageAutoManageMode);
                        }
                    }
                    catch (Exception)
                    {
                        tb_GS_Settings_storage_Auto_Manage_Size.Text = "2";
                    }
                }
                else if (rb_GS_Setting_storage_Manual_Manage.IsChecked == true)
                {
                    // Switching to Manual disables and greys out the size box and sends the
                    // manual-mode command, which carries no size.
                    tb_GS_Settings_storage_Auto_Manage_Size.IsEnabled = false;
                    tb_GS_Settings_storage_Auto_Manage_Size.SetResourceReference(Control.ForegroundProperty, "tb_GS_Video_Not_Found_Foreground");
                    lb_GS_Settings_storage_Auto_Manage_Size_Unit.SetResourceReference(Control.ForegroundProperty, "tb_GS_Video_Not_Found_Foreground");

                    C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_SetStorageManualManageMode);
                }
            }
        }

        /// <summary>
        /// Commits the typed size only while Auto is selected, using the same rules as the radio
        /// click. After the new size is sent, it also requests the current folder size from the
        /// service.
        /// </summary>
        private void Tb_GS_Settings_storage_Auto_Manage_Size_LostFocus(object sender, RoutedEventArgs e)
        {
            if (bPageActive)
            {
                if (rb_GS_Setting_storage_Auto_Manage.IsChecked == true)
                {
                    try
                    {
                        if (string.IsNullOrEmpty(tb_GS_Settings_storage_Auto_Manage_Size.Text) || (tb_GS_Settings_storage_Auto_Manage_Size.Text == "0"))
                        {
                            tb_GS_Settings_storage_Auto_Manage_Size.Text = "2";
                        }
                        int Auto_Manage_Size = Convert.ToInt32(tb_GS_Settings_storage_Auto_Manage_Size.Text);
                        if (Auto_Manage_Size >= 0 && Auto_Manage_Size <= 99)
                        {
                            GS_Define.CMD_SetStorageAutoManageMode[3] = Convert.ToByte(Auto_Manage_Size);
                            C_Client.SendData(DataCenter.ComponentID, GS_Define.CMD_SetStorageAutoManageMode);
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

        private void Tb_GS_Settings_storage_Auto_Manage_Size_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                // Rejects anything that is not a single digit character. The length check comes
                // first, so char.Parse is only called on one-character text.
                if (e != null && e.Text != null && e.Text != "")
                {
                    if (e.Text.Length > 1 || char.Parse(e.Text) < '0' || char.Parse(e.Text) > '9')
                    {
                        e.Handled = true;
                        // Enter moves focus to the next control, which raises LostFocus and
                        // commits the value.
                        if (e.Text == "\r")
                            (sender as TextBox).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        else
                            tb_GS_Settings_storage_Auto_Manage_Size.Text = tb_GS_Settings_storage_Auto_Manage_Size.Text.Replace(e.Text, "");
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void Tb_GS_Settings_storage_Auto_Manage_Size_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Paste is blocked, because pasted text would not go through the single-digit filter.
            if (e.Command == ApplicationCommands.Paste)
                e.Handled = true;
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Opens the given hive in the requested registry view, read-only. The default 32-bit view
        /// maps to the WOW6432Node keys on 64-bit Windows. Returns null when the key or value is
        /// missing or when any exception is thrown, so callers only need to check for null.
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey key = RegistryKey.OpenBaseKey(hKey, hKeyView).OpenSubKey(sRegPath, false);
                if (key != null)
                    return key.GetValue(sValueName, null);
            }
            catch (Exception)
            {
            }
            return null;
        }
        #endregion


        /// <summary>
        /// Hides the message panel that ErrorMsgUpdate showed. The message text is left in place.
        /// </summary>
        private void Bt_Settings_Message_Close_Click(object sender, RoutedEventArgs e)
        {
            cv_Settings_Message.Visibility = Visibility.Hidden;
        }

        private void Tb_GS_Settings_storage_Auto_Manage_Size_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A lone "0" typed into the box is turned into "1" as soon as the text changes. The
            // "0" fallback to "2" in the commit paths only applies if text reaches them unchanged.
            if (tb_GS_Settings_storage_Auto_Manage_Size.Text == "0")
            {
                tb_GS_Settings_storage_Auto_Manage_Size.Text = "1";
            }
        }
    }
}
