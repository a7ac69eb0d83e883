/*
 * Handles the game-shortcut slots of this control: picking a game from a scanned list or a file
 * dialog, clearing a slot, saving the slot paths to the registry, and offering to register an
 * executable with the Gaming Mode component. Three shared fields carry state between handlers.
 * tmpTextBox is the slot button and is set by the delete handler, then read by the add-game OK and
 * "other" handlers. tmpTextBlock is set by the add-to-game-mode click and read by the Yes
 * confirmation. ChosenMacroKey is the entry being edited. Each slot is picked by a numeric Uid
 * from 1 to 5, which switches onto the matching AddtoGameMode and GotoGameModePath buttons.
 */
using CS_CommonAPI;
using CS_CommonAPI.ExtensionTool;
using CS_CommonAPI.Manager;
using DynamicWindow;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Path = System.IO.Path;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MEG_HMI.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MEG_HMI : UserControl
    {
        /// <summary>
        /// Syncs the add-game list with the chosen entry by comparing each radio button's Content
        /// string with the chosen key's text. The matching button is checked and every other one is
        /// unchecked, so after this at most the buttons sharing that exact, case-sensitive name are
        /// checked.
        /// </summary>
        private void SetAddGameRadioButtonIsChecked()
        {
            // OfType skips the other children of the panel, such as the blank Grid spacer that
            // GetGameDatasFromRegedit puts first.
            foreach (RadioButton radioButton in WrapPanel_AddGame_AllGames.Children.OfType<RadioButton>())
            { if (radioButton.Content.ToString() == ChosenMacroKey.MacroKey_TextBlock.Text.ToString()) { radioButton.IsChecked = true; } else { radioButton.IsChecked = false; } }
        }

        /// <summary>
        /// Opens the "go to gaming mode" confirmation and records which path TextBlock the clicked
        /// button belongs to. The Yes handler then reads that TextBlock's Tag and Uid.
        /// </summary>
        private void Button_AddtoGameMode_Click(object sender, RoutedEventArgs e)
        {
            Canvas_IfGotoGamingMode.Visibility = Visibility.Visible;
            Button button = sender as Button;

            // The button's Uid must be numeric, or Convert.ToInt32 throws. A value outside 1–5
            // matches no case and leaves tmpTextBlock at whatever an earlier click set.
            switch (Convert.ToInt32(button.Uid))
            {
                case 1:
                    tmpTextBlock = TextBlock_FilePath1;
                    break;
                case 2:
                    tmpTextBlock = TextBlock_FilePath2;
                    break;
                case 3:
                    tmpTextBlock = TextBlock_FilePath3;
                    break;
                case 4:
                    tmpTextBlock = TextBlock_FilePath4;
                    break;
                case 5:
                    tmpTextBlock = TextBlock_FilePath5;
                    break;
            }//switch
        }

        /// <summary>
        /// Confirms adding the remembered slot's file to Gaming Mode. The path is sent to the
        /// Gaming Mode module as "Add,&lt;path&gt;". The first byte of the reply decides whether
        /// the slot switches from its add button to its go-to button.
        /// </summary>
        private void Addgamemode_Message_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is hidden first, so it closes even when Gaming Mode is absent and nothing
            // is sent.
            Canvas_IfGotoGamingMode.Visibility = Visibility.Collapsed;

            //如果Reg有問題的話先判斷有沒有Gaming Mode
            bool having_GameM = GetRegString(PELRAVEL_Project_Path + "\\Component\\Gaming Mode", "Version") == "" ? false : true;

            // Gaming Mode counts as present whenever the Version value read from its component key
            // is anything other than an empty string.
            if (having_GameM)
            {
                // tmpTextBlock was set by Button_AddtoGameMode_Click, so that handler must run
                // before this one. Its Tag holds the full file path.
                string path = tmpTextBlock.Tag.ToString();

                // For example, the path C:\g.exe becomes the text "Add,C:\g.exe", which is 12
                // bytes in UTF-8.
                byte[] pushData = Encoding.UTF8.GetBytes(string.Format("Add,{0}", path));

                // Array.Resize keeps the leading elements already in CMD_SetGameUserData, so bytes
                // 0 and 1 carry over and the payload is copied in from index 2. The 12-byte
                // example gives an array of length 14, and any longer payload from an earlier call
                // is cut away by the resize.
                Array.Resize(ref CMD_SetGameUserData, 2 + pushData.Length);
                Array.Copy(pushData, 0, CMD_SetGameUserData, 2, pushData.Length);

                // Finds the module whose Component text contains "Gaming Mode". The loop does not
                // stop early, so the last match wins, and the ID stays 0 when nothing matches.
                int AssignID = 0;
                for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                {
                    if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Gaming Mode")) AssignID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                }//for                

                // Sends the command and keeps the raw reply. Only its first byte is examined
                // below.
                byte[] UseRate = CS_CommonAPI.C_Client.SendData(AssignID, CMD_SetGameUserData);

                // The slot is chosen by the TextBlock's own Uid, not by the button that opened the
                // dialog, so each TextBlock_FilePathN needs Uid N.
                switch (Convert.ToInt32(tmpTextBlock.Uid))
                {
                    case 1:
                        // A first byte of 0x01 or 0x80 swaps the add button for the go-to button.
                        // Any other value leaves the add button visible and does not touch the
                        // go-to button.
                        if (UseRate[0] == 0x01 || UseRate[0] == 0x80)
                        {
                            Button_AddtoGameMode1.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath1.Visibility = Visibility.Visible;
                        }
                        else
                            Button_AddtoGameMode1.Visibility = Visibility.Visible;
                        break;
                    case 2:
                        if (UseRate[0] == 0x01 || UseRate[0] == 0x80)
                        {
                            Button_AddtoGameMode2.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath2.Visibility = Visibility.Visible;
                        }
                        else
                            Button_AddtoGameMode2.Visibility = Visibility.Visible;
                        break;
                    case 3:
                        if (UseRate[0] == 0x01 || UseRate[0] == 0x80)
                        {
                            Button_AddtoGameMode3.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath3.Visibility = Visibility.Visible;
                        }
                        else
                            Button_AddtoGameMode3.Visibility = Visibility.Visible;
                        break;
                    case 4:
                        if (UseRate[0] == 0x01 || UseRate[0] == 0x80)
                        {
                            Button_AddtoGameMode4.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath4.Visibility = Visibility.Visible;
                        }
                        else
                            Button_AddtoGameMode4.Visibility = Visibility.Visible;
                        break;
                    case 5:
                        if (UseRate[0] == 0x01 || UseRate[0] == 0x80)
                        {
                            Button_AddtoGameMode5.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath5.Visibility = Visibility.Visible;
                        }
                        else
                            Button_AddtoGameMode5.Visibility = Visibility.Visible;
                        break;
                }//switch
            }//if
        }

        /// <summary>
        /// Declining only hides the confirmation. tmpTextBlock keeps its value until the next
        /// add-to-game-mode click.
        /// </summary>
        private void Addgamemode_Message_No_Click(object sender, RoutedEventArgs e) { Canvas_IfGotoGamingMode.Visibility = Visibility.Collapsed; }

        /// <summary>
        /// Clears the slot whose button was clicked and stores that button in tmpTextBox. A later
        /// add-game OK or "other" click then fills this same slot.
        /// </summary>
        private void Button_DeletePath_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = sender as Button;

            // The Uid is 1-based while List_MacroKey is 0-based, so Uid 3 clears List_MacroKey[2].
            // Image, text and Tag are all reset, and the empty Tag is what the save handler later
            // writes for this slot.
            List_MacroKey[Convert.ToInt32((sender as Button).Uid) - 1].MacroKey_Image.Source = null;
            List_MacroKey[Convert.ToInt32((sender as Button).Uid) - 1].MacroKey_TextBlock.Text = "";
            List_MacroKey[Convert.ToInt32((sender as Button).Uid) - 1].MacroKey_TextBlock.Tag = "";

            switch (Convert.ToInt32(tmpTextBox.Uid))
            {
                case 1:
                    // Hidden keeps the add button's layout space while making it invisible.
                    // Collapsed removes the go-to button from layout entirely.
                    Button_AddtoGameMode1.Visibility = Visibility.Hidden;
                    Button_GotoGameModePath1.Visibility = Visibility.Collapsed;
                    break;
                case 2:
                    Button_AddtoGameMode2.Visibility = Visibility.Hidden;
                    Button_GotoGameModePath2.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                    Button_AddtoGameMode3.Visibility = Visibility.Hidden;
                    Button_GotoGameModePath3.Visibility = Visibility.Collapsed;
                    break;
                case 4:
                    Button_AddtoGameMode4.Visibility = Visibility.Hidden;
                    Button_GotoGameModePath4.Visibility = Visibility.Collapsed;
                    break;
                case 5:
                    Button_AddtoGameMode5.Visibility = Visibility.Hidden;
                    Button_GotoGameModePath5.Visibility = Visibility.Collapsed;
                    break;
            }//switch
        }

        /// <summary>
        /// Saves every slot's path to the registry, raises the ShortcutSave flag, and shows a
        /// loading animation. A background task keeps the animation up until the registry flags
        /// show the save has been handled.
        /// </summary>
        private void Button_Shortcut_Save_Click(object sender, RoutedEventArgs e)
        {
            #region MacroKey
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            for (int i = 0; i < List_MacroKey.Count; i++)
            {
                // Each slot's Tag must be non-null here, because ToString is called on it
                // directly. Cleared slots hold an empty string.
                string tmpPath = List_MacroKey[i].MacroKey_TextBlock.Tag.ToString();

                // Paths ending in .lnk, checked without regard to case, are replaced by the
                // shortcut's target before being stored. All other paths are stored as they are.
                // Slot i is written as ShortcutPath(i+1), so i = 0 gives ShortcutPath1.
                if (Path.GetExtension(tmpPath).ToLower() == ".lnk")
                {
                    tmpPath = this.GetShortcutTarget(List_MacroKey[i].MacroKey_TextBlock.Tag.ToString());
                    SetRegString(MEG_HMI_Path, "ShortcutPath" + (i + 1).ToString(), tmpPath);
                }
                else
                    SetRegString(MEG_HMI_Path, "ShortcutPath" + (i + 1).ToString(), tmpPath);
            }//for

            // Writing 0 and then 1 means the ShortcutSave value always passes through a change,
            // even if it was already 1 from an earlier save.
            SetRegInt(MEG_HMI_Path, "ShortcutSave", 0);
            SetRegInt(MEG_HMI_Path, "ShortcutSave", 1);
            #endregion

            // Polls the registry off the UI thread every 500 ms. It waits while ShortcutSave is
            // still 1 or Apply is 1, with no limit on the number of rounds.
            Task.Factory.StartNew(() =>
            {
                while (GetRegInt(MEG_HMI_Path, "ShortcutSave") == 1 || GetRegInt(MEG_HMI_Path, "Apply") == 1)
                {
                    Thread.Sleep(500);
                }//while


                // The UI work is sent back through the dispatcher because the animation and canvas
                // belong to the UI thread. ShortcutSave is put back to 0 here.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SetRegInt(MEG_HMI_Path, "ShortcutSave", 0);
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Collapsed;
                }));
            });

            // The settings popup closes right away, while only the loading canvas stays up until
            // the background wait ends.
            Canvas_POPWindow_Shortcut_Setting.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Closes the shortcut settings and hides all five add buttons. The slot contents and the
        /// registry are not changed, and the go-to buttons keep their current visibility.
        /// </summary>
        private void Button_Shortcut_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Canvas_POPWindow_Shortcut_Setting.Visibility = Visibility.Collapsed;

            Button_AddtoGameMode1.Visibility = Visibility.Hidden;
            Button_AddtoGameMode2.Visibility = Visibility.Hidden;
            Button_AddtoGameMode3.Visibility = Visibility.Hidden;
            Button_AddtoGameMode4.Visibility = Visibility.Hidden;
            Button_AddtoGameMode5.Visibility = Visibility.Hidden;
        }

        private void Button_AddGame_Cancel_Click(object sender, RoutedEventArgs e) { Canvas_AddGame_Main.Visibility = Visibility.Collapsed; }

        /// <summary>
        /// Applies the game checked in the scanned list to the slot remembered in tmpTextBox. It
        /// copies the game's name, icon and data into ChosenMacroKey and the slot button, then sets
        /// the slot's add and go-to buttons from what Gaming Mode reports.
        /// </summary>
        private void Button_AddGame_OK_Click(object sender, RoutedEventArgs e)
        {
            #region AddMacroKey
            // Without a remembered slot the method returns at once, and the add-game panel stays
            // open.
            if (tmpTextBox == null) return;

            // Each checked radio button is applied in turn. The method relies on the radio
            // buttons' Tag being a MacroKey.
            foreach (var item in WrapPanel_AddGame_AllGames.Children)
            {
                if (item.GetType() == typeof(RadioButton))
                {
                    if (((RadioButton)item).IsChecked == true)
                    {
                        ChosenMacroKey.MacroKey_TextBlock.Text = ((RadioButton)item).Content.ToString();
                        ChosenMacroKey.MacroKey_TextBlock.Tag = ((RadioButton)item).Tag;

                        string DisplayIcon = (((MacroKey)ChosenMacroKey.MacroKey_TextBlock.Tag).DisplayIcon).ToString();
                        // The icon is taken from the DisplayIcon path and turned into a WPF
                        // BitmapSource. The System.Drawing icon is disposed afterwards, and no try
                        // block guards this call.
                        System.Drawing.Icon ico = System.Drawing.Icon.ExtractAssociatedIcon(((MacroKey)ChosenMacroKey.MacroKey_TextBlock.Tag).DisplayIcon);
                        ChosenMacroKey.MacroKey_Image.Source = Imaging.CreateBitmapSourceFromHIcon(ico.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        ico.Dispose();

                        tmpTextBox.Content = ((RadioButton)item).Content.ToString();
                        tmpTextBox.Tag = ((RadioButton)item).Tag;

                        #region 在GameMode下增加或是刪除，不管介面是否有在GameMode頁面都要做增刪功能
                        // Builds the executable path to compare with Gaming Mode's list by
                        // appending ".exe" to the game's Execution value. DisplayName is copied,
                        // but only Execution is compared below.
                        MacroKey tmpMacroKey = new MacroKey();
                        tmpMacroKey.DisplayName = ((MacroKey)tmpTextBox.Tag).DisplayName;
                        tmpMacroKey.Execution = ((MacroKey)tmpTextBox.Tag).Execution + ".exe";
                        tmpMacroKey.DisplayIcon = "";

                        //如果Reg有問題的話先判斷有沒有Gaming Mode
                        bool having_GameM = GetRegString(PELRAVEL_Project_Path + "\\Component\\Gaming Mode", "Version") == "" ? false : true;
                        //判斷GameMode是否存在
                        if (having_GameM)
                        {
                            // When Gaming Mode is present and the path ends in .exe, the slot is
                            // first reset to show the add button. It flips to the go-to button
                            // only if Gaming Mode already lists the same path.
                            if (Path.GetExtension(tmpMacroKey.Execution).ToLowerInvariant() == ".exe")
                            {
                                switch (Convert.ToInt32(tmpTextBox.Uid))
                                {
                                    case 1:
                                        Button_AddtoGameMode1.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath1.Visibility = Visibility.Collapsed;
                                        break;
                                    case 2:
                                        Button_AddtoGameMode2.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath2.Visibility = Visibility.Collapsed;
                                        break;
                                    case 3:
                                        Button_AddtoGameMode3.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath3.Visibility = Visibility.Collapsed;
                                        break;
                                    case 4:
                                        Button_AddtoGameMode4.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath4.Visibility = Visibility.Collapsed;
                                        break;
                                    case 5:
                                        Button_AddtoGameMode5.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath5.Visibility = Visibility.Collapsed;
                                        break;
                                }//switch

                                int AssignID = 0;
                                for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                                { if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Gaming Mode")) AssignID = DataCenter.PlatformInfo.ModuleInfo[i].ID; }//for

                                // If the reply is null or has one byte or fewer, it is treated as
                                // having no game list and the slot keeps its add button.
                                byte[] RecData = CS_CommonAPI.C_Client.SendData(AssignID, CMD_GetGameAllData);
                                if (RecData != null && RecData.Length > 1)
                                {
                                    GameData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Online_GameDataV2>(Encoding.UTF8.GetString(RecData));

                                    if (GameData != null)
                                    {
                                        if (GameData.List_GameData != null)
                                        {
                                            //遍歷 判斷FullPath的值和添加資料的值是否一樣
                                            for (int i = 0; i < GameData.List_GameData.Count; i++)
                                            {
                                                // The match is an exact, case-sensitive string
                                                // comparison against FullPath. A path that differs
                                                // only in letter case or separators keeps the add
                                                // button.
                                                if (tmpMacroKey.Execution == GameData.List_GameData[i].FullPath)
                                                {
                                                    switch (Convert.ToInt32(tmpTextBox.Uid))
                                                    {
                                                        //如果剛好一樣的話 就把添加按鈕隱藏 進入GameMode按鈕顯示 在Scan到GameMode中
                                                        case 1:
                                                            Button_AddtoGameMode1.Visibility = Visibility.Collapsed;
                                                            Button_GotoGameModePath1.Visibility = Visibility.Visible;
                                                            break;
                                                        case 2:
                                                            Button_AddtoGameMode2.Visibility = Visibility.Collapsed;
                                                            Button_GotoGameModePath2.Visibility = Visibility.Visible;
                                                            break;
                                                        case 3:
                                                            Button_AddtoGameMode3.Visibility = Visibility.Collapsed;
                                                            Button_GotoGameModePath3.Visibility = Visibility.Visible;
                                                            break;
                                                        case 4:
                                                            Button_AddtoGameMode4.Visibility = Visibility.Collapsed;
                                                            Button_GotoGameModePath4.Visibility = Visibility.Visible;
                                                            break;
                                                        case 5:
                                                            Button_AddtoGameMode5.Visibility = Visibility.Collapsed;
                                                            Button_GotoGameModePath5.Visibility = Visibility.Visible;
                                                            break;
                                                    }//switch
                                                }//if
                                            }//for
                                        }//if
                                    }//if
                                }//if
                            }
                            else
                            {
                                switch (Convert.ToInt32(tmpTextBox.Uid))
                                {
                                    case 1:
                                        Button_AddtoGameMode1.Visibility = Visibility.Hidden;
                                        Button_GotoGameModePath1.Visibility = Visibility.Collapsed;
                                        break;
                                    case 2:
                                        Button_AddtoGameMode2.Visibility = Visibility.Hidden;
                                        Button_GotoGameModePath2.Visibility = Visibility.Collapsed;
                                        break;
                                    case 3:
                                        Button_AddtoGameMode3.Visibility = Visibility.Hidden;
                                        Button_GotoGameModePath3.Visibility = Visibility.Collapsed;
                                        break;
                                    case 4:
                                        Button_AddtoGameMode4.Visibility = Visibility.Hidden;
                                        Button_GotoGameModePath4.Visibility = Visibility.Collapsed;
                                        break;
                                    case 5:
                                        Button_AddtoGameMode5.Visibility = Visibility.Hidden;
                                        Button_GotoGameModePath5.Visibility = Visibility.Collapsed;
                                        break;
                                }//switch
                            }//else
                        }
                        else
                        {
                            // Without Gaming Mode, only the add button is shown or hidden. The
                            // go-to button is left as it was.
                            if (Path.GetExtension(tmpMacroKey.Execution).ToLowerInvariant() == ".exe")
                            {
                                switch (Convert.ToInt32(tmpTextBox.Uid))
                                {
                                    case 1:
                                        Button_AddtoGameMode1.Visibility = Visibility.Visible;
                                        break;
                                    case 2:
                                        Button_AddtoGameMode2.Visibility = Visibility.Visible;
                                        break;
                                    case 3:
                                        Button_AddtoGameMode3.Visibility = Visibility.Visible;
                                        break;
                                    case 4:
                                        Button_AddtoGameMode4.Visibility = Visibility.Visible;
                                        break;
                                    case 5:
                                        Button_AddtoGameMode5.Visibility = Visibility.Visible;
                                        break;
                                }//switch
                            }
                            else
                            {
                                switch (Convert.ToInt32(tmpTextBox.Uid))
                                {
                                    case 1:
                                        Button_AddtoGameMode1.Visibility = Visibility.Hidden;
                                        break;
                                    case 2:
                                        Button_AddtoGameMode2.Visibility = Visibility.Hidden;
                                        break;
                                    case 3:
                                        Button_AddtoGameMode3.Visibility = Visibility.Hidden;
                                        break;
                                    case 4:
                                        Button_AddtoGameMode4.Visibility = Visibility.Hidden;
                                        break;
                                    case 5:
                                        Button_AddtoGameMode5.Visibility = Visibility.Hidden;
                                        break;
                                }//switch
                            }//else
                        }//else
                        #endregion
                        // The chosen key's Tag becomes the plain executable path string, dropping
                        // the MacroKey. Code that later reads this Tag, such as the save handler,
                        // gets a path.
                        ChosenMacroKey.MacroKey_TextBlock.Tag = ((MacroKey)ChosenMacroKey.MacroKey_TextBlock.Tag).Execution + ".exe";

                        if (ChosenMacroKey.MacroKey_TextBlock.Tag.ToString().Contains("epicgame"))
                            SetRegString(MEG_HMI_Path, "ShortcutPathGame" + tmpTextBox.Uid.ToString(), DisplayIcon);
                    }//if
                }//if
            }//foreach
            #endregion

            // The panel closes whether or not any radio button was checked.
            Canvas_AddGame_Main.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 引入檔案路徑來選擇檔案
        /// </summary>
        /// <param name="textBlock"></param>
        /// <param name="image"></param>
        /// <param name="textBox"></param>
        /// <returns></returns>
        private bool GetMacroKeyPath_FromFileDialog(TextBlock textBlock, Image image, Button textBox)
        {
            #region MacroKey
            // Opens a file dialog on the desktop. If a file is picked, it fills the given
            // TextBlock and Image and sets the slot's Gaming Mode buttons, with the slot chosen by
            // the given button's Uid. Returns true for a pick and false when the dialog is
            // cancelled, in which case nothing is changed.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

            //不解開捷徑
            openFileDialog.DereferenceLinks = false;

            // ShowDialog returns a nullable bool, and only an explicit true counts as a pick.
            Nullable<bool> result = openFileDialog.ShowDialog();
            if (result == true)
            {
                MacroKey tmpMacroKey = new MacroKey();
                // SafeFileName is the name without folders, used for display. FileName is the full
                // path that the Tag keeps.
                tmpMacroKey.DisplayName = openFileDialog.SafeFileName;
                tmpMacroKey.Execution = openFileDialog.FileName;
                tmpMacroKey.DisplayIcon = "";

                textBlock.Text = openFileDialog.SafeFileName;
                textBlock.Tag = openFileDialog.FileName;

                // The Tag must be set before this call, because Get_File_Icon reads the path from
                // it.
                Get_File_Icon(textBlock, image);

                #region 在GameMode下增加或是刪除，不管介面是否有在GameMode頁面都要做增刪功能

                //如果Reg有問題的話先判斷有沒有Gaming Mode
                bool having_GameM = GetRegString(PELRAVEL_Project_Path + "\\Component\\Gaming Mode", "Version") == "" ? false : true;
                //判斷GameMode是否存在
                if (having_GameM)
                {
                    // Unlike the list handler, the extension is not appended here. A picked .lnk
                    // or other non-.exe file takes the else branch and hides the add button. The
                    // .lnk target is only resolved later, by the save handler.
                    if (Path.GetExtension(tmpMacroKey.Execution).ToLowerInvariant() == ".exe")
                    {
                        switch (Convert.ToInt32(textBox.Uid))
                        {
                            case 1:
                                Button_AddtoGameMode1.Visibility = Visibility.Visible;
                                Button_GotoGameModePath1.Visibility = Visibility.Collapsed;
                                break;
                            case 2:
                                Button_AddtoGameMode2.Visibility = Visibility.Visible;
                                Button_GotoGameModePath2.Visibility = Visibility.Collapsed;
                                break;
                            case 3:
                                Button_AddtoGameMode3.Visibility = Visibility.Visible;
                                Button_GotoGameModePath3.Visibility = Visibility.Collapsed;
                                break;
                            case 4:
                                Button_AddtoGameMode4.Visibility = Visibility.Visible;
                                Button_GotoGameModePath4.Visibility = Visibility.Collapsed;
                                break;
                            case 5:
                                Button_AddtoGameMode5.Visibility = Visibility.Visible;
                                Button_GotoGameModePath5.Visibility = Visibility.Collapsed;
                                break;
                        }//switch

                        int AssignID = 0;
                        for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                        { if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Gaming Mode")) AssignID = DataCenter.PlatformInfo.ModuleInfo[i].ID; }//for

                        byte[] RecData = CS_CommonAPI.C_Client.SendData(AssignID, CMD_GetGameAllData);
                        if (RecData != null && RecData.Length > 1)
                        {
                            GameData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Online_GameDataV2>(Encoding.UTF8.GetString(RecData));

                            if (GameData != null)
                            {
                                if (GameData.List_GameData != null)
                                {
                                    //遍歷 判斷FullPath的值和添加資料的值是否一樣
                                    for (int i = 0; i < GameData.List_GameData.Count; i++)
                                    {
                                        // Gaming Mode's FullPath is compared with the dialog's
                                        // full path exactly. A match swaps the add button for the
                                        // go-to button.
                                        if (tmpMacroKey.Execution == GameData.List_GameData[i].FullPath)
                                        {
                                            switch (Convert.ToInt32(textBox.Uid))
                                            {
                                                //如果剛好一樣的話 就把添加按鈕隱藏 進入GameMode按鈕顯示 在Scan到GameMode中
                                                case 1:
                                                    Button_AddtoGameMode1.Visibility = Visibility.Collapsed;
                                                    Button_GotoGameModePath1.Visibility = Visibility.Visible;
                                                    break;
                                                case 2:
                                                    Button_AddtoGameMode2.Visibility = Visibility.Collapsed;
                                                    Button_GotoGameModePath2.Visibility = Visibility.Visible;
                                                    break;
                                                case 3:
                                                    Button_AddtoGameMode3.Visibility = Visibility.Collapsed;
                                                    Button_GotoGameModePath3.Visibility = Visibility.Visible;
                                                    break;
                                                case 4:
                                                    Button_AddtoGameMode4.Visibility = Visibility.Collapsed;
                                                    Button_GotoGameModePath4.Visibility = Visibility.Visible;
                                                    break;
                                                case 5:
                                                    Button_AddtoGameMode5.Visibility = Visibility.Collapsed;
                                                    Button_GotoGameModePath5.Visibility = Visibility.Visible;
                                                    break;
                                            }//switch
                                        }//if
                                    }//for
                                }//if
                            }//if
                        }//if
                    }
                    else
                    {
                        switch (Convert.ToInt32(textBox.Uid))
                        {
                            case 1:
                                Button_AddtoGameMode1.Visibility = Visibility.Hidden;
                                Button_GotoGameModePath1.Visibility = Visibility.Collapsed;
                                break;
                            case 2:
                                Button_AddtoGameMode2.Visibility = Visibility.Hidden;
                                Button_GotoGameModePath2.Visibility = Visibility.Collapsed;
                                break;
                            case 3:
                                Button_AddtoGameMode3.Visibility = Visibility.Hidden;
                                Button_GotoGameModePath3.Visibility = Visibility.Collapsed;
                                break;
                            case 4:
                                Button_AddtoGameMode4.Visibility = Visibility.Hidden;
                                Button_GotoGameModePath4.Visibility = Visibility.Collapsed;
                                break;
                            case 5:
                                Button_AddtoGameMode5.Visibility = Visibility.Hidden;
                                Button_GotoGameModePath5.Visibility = Visibility.Collapsed;
                                break;
                        }//switch
                    }//else
                }
                else
                {
                    // Without Gaming Mode, only the add button's visibility follows the extension
                    // check.
                    if (Path.GetExtension(tmpMacroKey.Execution).ToLowerInvariant() == ".exe")
                    {
                        switch (Convert.ToInt32(textBox.Uid))
                        {
                            case 1:
                                Button_AddtoGameMode1.Visibility = Visibility.Visible;
                                break;
                            case 2:
                                Button_AddtoGameMode2.Visibility = Visibility.Visible;
                                break;
                            case 3:
                                Button_AddtoGameMode3.Visibility = Visibility.Visible;
                                break;
                            case 4:
                                Button_AddtoGameMode4.Visibility = Visibility.Visible;
                                break;
                            case 5:
                                Button_AddtoGameMode5.Visibility = Visibility.Visible;
                                break;
                        }//switch
                    }
                    else
                    {
                        switch (Convert.ToInt32(textBox.Uid))
                        {
                            case 1:
                                Button_AddtoGameMode1.Visibility = Visibility.Hidden;
                                break;
                            case 2:
                                Button_AddtoGameMode2.Visibility = Visibility.Hidden;
                                break;
                            case 3:
                                Button_AddtoGameMode3.Visibility = Visibility.Hidden;
                                break;
                            case 4:
                                Button_AddtoGameMode4.Visibility = Visibility.Hidden;
                                break;
                            case 5:
                                Button_AddtoGameMode5.Visibility = Visibility.Hidden;
                                break;
                        }//switch
                    }//else
                }//else
                #endregion
                return true;
            }//if
            return false;
            #endregion
        }

        /// <summary>
        /// Lets the user pick any file for the chosen entry instead of a scanned game. The slot is
        /// the one remembered in tmpTextBox, and the panel closes only when a file was actually
        /// picked.
        /// </summary>
        private void Button_AddGame_Other_Click(object sender, RoutedEventArgs e)
        {
            #region MacroKey
            bool success = GetMacroKeyPath_FromFileDialog(ChosenMacroKey.MacroKey_TextBlock, ChosenMacroKey.MacroKey_Image, tmpTextBox);
            if (success) Canvas_AddGame_Main.Visibility = Visibility.Collapsed;
            #endregion
        }

        /// <summary>
        /// Sets the image to the icon associated with the path in the TextBlock's Tag. If
        /// extraction or conversion throws, for example because the Tag is not a path string, the
        /// image is cleared instead.
        /// </summary>
        private void Get_File_Icon(TextBlock textBlock, Image image)
        {
            #region MacroKey
            try
            {
                // The cast requires the Tag to be a string. A different type throws and ends in
                // the catch, which clears the image.
                System.Drawing.Icon ico = System.Drawing.Icon.ExtractAssociatedIcon((string)textBlock.Tag);

                image.Source = Imaging.CreateBitmapSourceFromHIcon(ico.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

                ico.Dispose();
            }//try
            catch (Exception) { image.Source = null; }
            #endregion
        }
        #region AddGameMode頁面事件

        /// <summary>
        /// Asks for a game rescan by setting RescanGameData to 1 in the registry. A background task
        /// then polls for the value 2 and rebuilds the list on the UI thread.
        /// </summary>
        private void Button_AddGame_Rescan_Click(object sender, RoutedEventArgs e) //按Rescan按鈕
        {
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();
            Task.Factory.StartNew(() =>
            {
                SetRegInt(MEG_HMI_Path, "RescanGameData", 1);
                int count = 0;
                // Each round sleeps 300 ms and counts. The loop breaks once the count passes 10,
                // so the wait lasts at most 11 rounds, about 3.3 seconds, even if the value never
                // reaches 2.
                while (GetRegInt(MEG_HMI_Path, "RescanGameData") != 2)
                {
                    Thread.Sleep(300);
                    count++;
                    if (count > 10)
                    {
                        break;
                    }
                }
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The list is rebuilt once the poll has ended, so it holds the rescanned games.
                    GetGameDatasFromRegedit();
                    // The animation is stopped and the loading canvas hidden whether the rescan
                    // finished or the wait timed out.
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Collapsed;
                }));
            });
        }
        /// <summary>
        /// Rebuilds the add-game panel from the game lists. Parse_GameData runs first, then the
        /// panel is cleared and refilled with one entry per game from List_SteamData,
        /// List_UPlayData and List_EpicData, in that order.
        /// </summary>
        private void GetGameDatasFromRegedit()//掃描所有遊戲並呈現到列表裡
        {
            // Any exception is swallowed by the empty catch, so a failure partway leaves the panel
            // only partly rebuilt and shows no error.
            try
            {
                System.Web.Script.Serialization.JavaScriptSerializer jSer = new JavaScriptSerializer();

                Parse_GameData();
                //開始呈現

                //移除畫面上所有遊戲
                this.WrapPanel_AddGame_AllGames.Children.Clear();
                //加個 空白UC來確認 排版在圖正確位置
                Grid tmpUC = new Grid();
                // A blank 583 by 190 Grid is added as the first child, so the game entries start
                // after it in the wrap layout.
                tmpUC.Width = 583;
                tmpUC.Height = 190;
                this.WrapPanel_AddGame_AllGames.Children.Add(tmpUC);
                //呈現遊戲
               
                foreach (GameData_Common tmpGameData in List_SteamData)
                {
                    this.NewGameDataRadioButton(tmpGameData);
                }
                foreach (GameData_Common tmpGameData in List_UPlayData)
                {
                    this.NewGameDataRadioButton(tmpGameData);
                }
                foreach (GameData_Common tmpGameData in List_EpicData)
                {
                    // bEpic_game is set to true before each Epic entry is created and is never
                    // reset in this method. It stays true after the list is built.
                    this.bEpic_game = true;
                    this.NewGameDataRadioButton(tmpGameData);
                }
            }
            catch
            { }
        }//

        #endregion
    }
}
