/*
 * Handles the dialogs of the shortcut settings panel, where each of eleven slots holds an app, a
 * shortcut or a feature. Confirming the add-to-game-mode prompt sends the slot's program to the
 * installed module through CS_CommonAPI.C_Client.SendData, with AI Engine taking precedence over
 * Gaming Mode. The first byte of the reply decides which of the slot's Add and Goto buttons is
 * shown. Deleting a slot or picking a feature resets that slot's buttons. Saving writes every
 * slot's path to the registry, raises a save flag, and leaves a background task waiting for the
 * flags to clear before it hides the loading overlay. The handlers read the shared fields
 * tmpTextBlock, tmpTextBox and ChosenMacroKey, so the slot being edited must be recorded in them
 * before a dialog is confirmed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_MEG_HMI.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MEG_HMI : UserControl
    {
        /// <summary>
        /// Confirms adding the slot's program, held in tmpTextBlock, to game mode. The prompt is
        /// hidden first, so it closes even when the send fails; any exception from the send or the
        /// reply check is only logged.
        /// </summary>
        private void Addgamemode_Message_Yes_Click(object sender, RoutedEventArgs e)
        {
            Canvas_IfGotoGamingMode.Visibility = Visibility.Collapsed;

            try
            {
                byte[] data = null;
                // AI Engine is checked first, so when both modules are installed only the AI
                // Engine profile is changed.
                if (installed_AIEngine)
                {
                    int tartget_index = 0;
                    // The loop has no break, so the last module whose Component contains "AI
                    // Engine" supplies the ID; if none matches, tartget_index stays 0.
                    for (int j = 0; j < DataCenter.PlatformInfo.ModuleInfo.Count; j++)
                    {
                        if (DataCenter.PlatformInfo.ModuleInfo[j].Component.Contains("AI Engine"))
                        {
                            tartget_index = DataCenter.PlatformInfo.ModuleInfo[j].ID;
                        }
                    }

                    string process_name = tmpTextBlock.Text;

                    // When the displayed name contains ".exe", its last four characters are
                    // dropped, so "game.exe" becomes "game" before it is stored in the profile.
                    if (process_name.Contains(".exe"))
                    {
                        process_name = process_name.Substring(0, process_name.Length - 4);
                    }

                    if (AI_ProfileData != null && AI_ProfileData.ArrCategoryData != null)
                    {
                        // This appends the name to the first category named "Gaming" or with
                        // TargetIndex 1, then stops. A new "Gaming" category is created when no
                        // entry matches, including an empty list or a null last entry. An
                        // existing name can be added a second time.
                        bool categoryFound = false;
                        for (int j = 0; j < AI_ProfileData.ArrCategoryData.Count; j++)
                        {
                            if (AI_ProfileData.ArrCategoryData[j] != null)
                            {
                                if (AI_ProfileData.ArrCategoryData[j].Name == "Gaming" || AI_ProfileData.ArrCategoryData[j].TargetIndex == 1)
                                {
                                    if (AI_ProfileData.ArrCategoryData[j].ArrApp != null)
                                    {
                                        AI_ProfileData.ArrCategoryData[j].ArrApp.Add(process_name);
                                    }
                                    else
                                    {
                                        AI_ProfileData.ArrCategoryData[j].ArrApp = new List<string>()
                                        {
                                            process_name
                                        };
                                    }
                                    categoryFound = true;
                                    break;
                                }
                            }
                        }
                        if (!categoryFound)
                        {
                            AI_ProfileData.ArrCategoryData.Add(new AI_ProfileData_V1.CategoryData() { Name = "Gaming", TargetIndex = 1, ArrApp = new List<string>() { process_name } });
                        }
                    }
                    else
                    {
                        // With no profile or no category list, a fresh profile is built that holds
                        // only a "Gaming" category with TargetIndex 1 and this one name; any
                        // previous profile object is replaced.
                        AI_ProfileData = new AI_ProfileData_V1();

                        AI_ProfileData.ArrCategoryData = new List<AI_ProfileData_V1.CategoryData>();
                        
                        AI_ProfileData_V1.CategoryData d = new AI_ProfileData_V1.CategoryData();
                        d.Name = "Gaming";
                        d.TargetIndex = 1;
                        d.ArrApp = new List<string>() { process_name };

                        AI_ProfileData.ArrCategoryData.Add(d);
                    }

                    // The whole profile is serialized to JSON and sent, not just the new name, so
                    // the module receives the full category list each time.
                    byte[] arrsend = Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer(AI_ProfileData));
                    // Array.Resize keeps the first four bytes of CMD_SetAIData as the command
                    // header, and the JSON goes after them. A 100-byte JSON makes a 104-byte
                    // command, and a shorter payload than last time shrinks the array so no old
                    // bytes trail it.
                    Array.Resize(ref CMD_SetAIData, 4 + arrsend.Length);
                    Array.Copy(arrsend, 0, CMD_SetAIData, 4, arrsend.Length);

                    data = CS_CommonAPI.C_Client.SendData(tartget_index, CMD_SetAIData);
                }
                else if (installed_GamingMode)
                {
                    // Gaming Mode is given the slot's full path from the Tag, whereas the AI
                    // branch uses the display text.
                    string shortpath = tmpTextBlock.Tag.ToString();
                    // The payload is "Add," plus the path in UTF-8, placed after a two-byte header
                    // that the resize keeps. A path "C:\g.lnk" gives 12 payload bytes and a
                    // 14-byte command.
                    byte[] filepath = Encoding.UTF8.GetBytes(string.Format("Add,{0}", shortpath));
                    Array.Resize(ref CMD_SetGameUserData, 2 + filepath.Length);
                    Array.Copy(filepath, 0, CMD_SetGameUserData, 2, filepath.Length);

                    int target_index = 0;
                    // As in the AI branch, the last matching "Gaming Mode" module wins, and 0 is
                    // used when none matches.
                    for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                    {
                        if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Gaming Mode"))
                        {
                            target_index = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                        }
                    }
                    
                    data = CS_CommonAPI.C_Client.SendData(target_index, CMD_SetGameUserData);
                }

                // The slot number in tmpTextBlock.Uid, from 1 to 11, selects the pair of buttons
                // to update; any other number leaves the buttons as they are.
                switch (Convert.ToInt32(tmpTextBlock.Uid))
                {
                    // A first reply byte of 0x01, 0x80 or 0x00 counts as accepted: the Add button
                    // is collapsed and the Goto button is shown in its place. Any other byte keeps
                    // Add visible. The same test repeats for every slot.
                    case 1:
                        if (data[0] == 0x01 || data[0] == 0x80 || data[0] == 0x00)
                        {
                            Button_AddtoGameMode1.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath1.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Button_AddtoGameMode1.Visibility = Visibility.Visible;
                        }
                        break;
                    case 2:
                        if (data[0] == 0x01 || data[0] == 0x80 || data[0] == 0x00)
                        {
                            Button_AddtoGameMode2.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath2.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Button_AddtoGameMode2.Visibility = Visibility.Visible;
                        }
                        break;
                    case 3:
                        if (data[0] == 0x01 || data[0] == 0x80 || data[0] == 0x00)
                        {
                            Button_AddtoGameMode3.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath3.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Button_AddtoGameMode3.Visibility = Visibility.Visible;
                        }
                        break;
                    case 4:
                        if (data[0] == 0x01 || data[0] == 0x80 || data[0] == 0x00)
                        {
                            Button_AddtoGameMode4.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath4.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Button_AddtoGameMode4.Visibility = Visibility.Visible;
                        }
                        break;
                    case 5:
                        if (data[0] == 0x01 || data[0] == 0x80 || data[0] == 0x00)
                        {
                            Button_AddtoGameMode5.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath5.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Button_AddtoGameMode5.Visibility = Visibility.Visible;
                        }
                        break;
                    case 6:
                        if (data[0] == 0x01 || data[0] == 0x80 || data[0] == 0x00)
                        {
                            Button_AddtoGameMode6.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath6.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Button_AddtoGameMode6.Visibility = Visibility.Visible;
                        }
                        break;
                    case 7:
                        if (data[0] == 0x01 || data[0] == 0x80 || data[0] == 0x00)
                        {
                            Button_AddtoGameMode7.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath7.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Button_AddtoGameMode7.Visibility = Visibility.Visible;
                        }
                        break;
                    case 8:
                        if (data[0] == 0x01 || data[0] == 0x80 || data[0] == 0x00)
                        {
                            Button_AddtoGameMode8.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath8.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Button_AddtoGameMode8.Visibility = Visibility.Visible;
                        }
                        break;
                    case 9:
                        if (data[0] == 0x01 || data[0] == 0x80 || data[0] == 0x00)
                        {
                            Button_AddtoGameMode9.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath9.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Button_AddtoGameMode9.Visibility = Visibility.Visible;
                        }
                        break;
                    case 10:
                        if (data[0] == 0x01 || data[0] == 0x80 || data[0] == 0x00)
                        {
                            Button_AddtoGameMode10.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath10.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Button_AddtoGameMode10.Visibility = Visibility.Visible;
                        }
                        break;
                    case 11:
                        if (data[0] == 0x01 || data[0] == 0x80 || data[0] == 0x00)
                        {
                            Button_AddtoGameMode11.Visibility = Visibility.Collapsed;
                            Button_GotoGameModePath11.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Button_AddtoGameMode11.Visibility = Visibility.Visible;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("-B922 Addgamemode Error:" + ex.ToString());
            }
        }

        /// <summary>
        /// Only hides the prompt; nothing is sent, and the slot's buttons keep their state.
        /// </summary>
        private void Addgamemode_Message_No_Click(object sender, RoutedEventArgs e)
        {
            Canvas_IfGotoGamingMode.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Leaves the HMI view and opens the installed module's page. The close handler, the popup
        /// and the main window's canvas are dealt with before the page opens, and DeviceType is set
        /// to Error.
        /// </summary>
        private async void Button_GotoGameMode_Click(object sender, RoutedEventArgs e)
        {
            Button_Close_Click(Button_Close, null);
            Canvas_POPWindow_Shortcut_Setting.Visibility = Visibility.Collapsed;

            // The description grid is shown again only when its Tag reads "1".
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }

            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;


            // TouchPELRAVELCenter under MEG_HMI_Path is written as 0 before the module page opens.
            SetRegInt(MEG_HMI_Path, "TouchPELRAVELCenter", 0);


            // The same precedence applies as when adding: AI Engine opens if installed, otherwise
            // Gaming Mode; with neither installed, no page opens.
            if (installed_AIEngine)
            {
                DataCenter._MainWindow.Open_PELRAVELCenter("AI Engine");
            }
            else if (installed_GamingMode)
            {
                DataCenter._MainWindow.Open_PELRAVELCenter("Gaming Mode");
            }

        }

        /// <summary>
        /// Clears one slot. The clicked button is stored in tmpTextBox, and its Uid from 1 to 11 is
        /// the slot number, so Uid 1 clears List_MacroKey[0].
        /// </summary>
        private void Button_DeletePath_Click(object sender, RoutedEventArgs e)
        {
            tmpTextBox = sender as Button;

            List_MacroKey[Convert.ToInt32((sender as Button).Uid) - 1].MacroKey_Image.Source = null;

            List_MacroKey[Convert.ToInt32((sender as Button).Uid) - 1].MacroKey_TextBlock.Text = "";
            // Tag is reset as well because the save step reads each slot's path from Tag, so this
            // slot is then saved with an empty path instead of the old one.
            List_MacroKey[Convert.ToInt32((sender as Button).Uid) - 1].MacroKey_TextBlock.Tag = "";

            // Hidden keeps the Add button's layout space while making it invisible, and Collapsed
            // removes the Goto button from layout; Uid values outside 1 to 11 change no buttons.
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
                case 6:
                    Button_AddtoGameMode6.Visibility = Visibility.Hidden;
                    Button_GotoGameModePath6.Visibility = Visibility.Collapsed;
                    break;
                case 7:
                    Button_AddtoGameMode7.Visibility = Visibility.Hidden;
                    Button_GotoGameModePath7.Visibility = Visibility.Collapsed;
                    break;
                case 8:
                    Button_AddtoGameMode8.Visibility = Visibility.Hidden;
                    Button_GotoGameModePath8.Visibility = Visibility.Collapsed;
                    break;
                case 9:
                    Button_AddtoGameMode9.Visibility = Visibility.Hidden;
                    Button_GotoGameModePath9.Visibility = Visibility.Collapsed;
                    break;
                case 10:
                    Button_AddtoGameMode10.Visibility = Visibility.Hidden;
                    Button_GotoGameModePath10.Visibility = Visibility.Collapsed;
                    break;
                case 11:
                    Button_AddtoGameMode11.Visibility = Visibility.Hidden;
                    Button_GotoGameModePath11.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Writes every slot's path to the registry and shows a loading animation until the flags
        /// show the save has finished.
        /// </summary>
        private void Button_Shortcut_Save_Click(object sender, RoutedEventArgs e)
        {
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            for (int i = 0; i < List_MacroKey.Count; i++)
            {
                // Slot i is stored under ShortcutPath(i+1), so List_MacroKey[0] goes to
                // ShortcutPath1 and the eleventh slot to ShortcutPath11.
                string shortcutpath = List_MacroKey[i].MacroKey_TextBlock.Tag.ToString();

                // 傻瓜模式 launcher 快捷鍵 會 run shortcut 而非 快捷鍵的target
                if (Path.GetExtension(shortcutpath).ToLower() == ".lnk")
                {
                    // The extension test lowercases first, so ".LNK" files are resolved too. The
                    // resolved target, not the shortcut file, is what gets written for that slot.
                    shortcutpath = GetShortcutTargetFile(List_MacroKey[i].MacroKey_TextBlock.Tag.ToString());
                    SetRegString(MEG_HMI_Path, "ShortcutPath" + (i + 1).ToString(), shortcutpath);
                }
                else
                {
                    SetRegString(MEG_HMI_Path, "ShortcutPath" + (i + 1).ToString(), shortcutpath);
                }

            }

            // 通知MSI Center Save
            // 不能用 SetRegString 來存 因為要觸發 Option Changed 事件
            SetRegInt(MEG_HMI_Path, "ShortcutSave", 0);
            // Writing 0 before 1 makes sure the value changes even when ShortcutSave was already
            // 1.
            SetRegInt(MEG_HMI_Path, "ShortcutSave", 1);
            
            // The wait runs on a background task so the polling does not block the UI thread.
            Task.Factory.StartNew(() =>
            {
                // Polls every 500 ms until neither ShortcutSave nor Apply reads 1; while either
                // stays at 1, the loading overlay stays up.
                while (GetRegInt(MEG_HMI_Path, "ShortcutSave") == 1 || GetRegInt(MEG_HMI_Path, "Apply") == 1)
                {
                    Thread.Sleep(500);
                }

                    // The reset and the UI updates go through the dispatcher because WPF elements
                    // may only be touched on the UI thread that owns them.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => {

                        // ShortcutSave is set back to 0 so that the next save again moves it from
                        // 0 to 1.
                        SetRegInt(MEG_HMI_Path, "ShortcutSave", 0);

                        story.Stop();
                        Canvas_Loading.Visibility = Visibility.Collapsed;
                    }));
                });

            // The settings popup closes at once, without waiting for the background task.
            Canvas_POPWindow_Shortcut_Setting.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Cancel hides the popup and all eleven Add buttons but leaves the slot texts, images,
        /// paths and Goto buttons as they are; nothing is written to the registry.
        /// </summary>
        private void Button_Shortcut_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Canvas_POPWindow_Shortcut_Setting.Visibility = Visibility.Collapsed;

            Button_AddtoGameMode1.Visibility = Visibility.Hidden;
            Button_AddtoGameMode2.Visibility = Visibility.Hidden;
            Button_AddtoGameMode3.Visibility = Visibility.Hidden;
            Button_AddtoGameMode4.Visibility = Visibility.Hidden;
            Button_AddtoGameMode5.Visibility = Visibility.Hidden;
            Button_AddtoGameMode6.Visibility = Visibility.Hidden;
            Button_AddtoGameMode7.Visibility = Visibility.Hidden;
            Button_AddtoGameMode8.Visibility = Visibility.Hidden;
            Button_AddtoGameMode9.Visibility = Visibility.Hidden;
            Button_AddtoGameMode10.Visibility = Visibility.Hidden;
            Button_AddtoGameMode11.Visibility = Visibility.Hidden;
        }

        // 傻瓜模式AddFeature --> Cancel 按鈕
        private void Button_AddFeature_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Only hides the feature picker; the chosen slot is left unchanged.
            Canvas_AddFeature_Main.Visibility = Visibility.Collapsed;
        }

        // 傻瓜模式AddFeature --> OK 按鈕
        private void Button_AddFeature_OK_Click(object sender, RoutedEventArgs e)
        {
            // tmpTextBox holds the slot button being edited; without one, the handler returns and
            // the picker stays open.
            if (tmpTextBox == null)
                return;

            // Only children whose exact type is RadioButton are examined, so derived controls and
            // other elements are skipped; if none is checked, the picker just closes.
            foreach (var item in WrapPanel_AddFeature_AllFeature.Children)
            {
                if (item.GetType() == typeof(RadioButton))
                {
                    if (((RadioButton)item).IsChecked == true)
                    {
                        try
                        {
                            // Text and Tag are copied before the image is loaded, so if the image
                            // step throws, they are already updated while the image and the slot
                            // button keep their old values.
                            ChosenMacroKey.MacroKey_TextBlock.Text = ((RadioButton)item).Content.ToString();
                            ChosenMacroKey.MacroKey_TextBlock.Tag = ((RadioButton)item).Tag;

                            // The first five characters of the Tag are dropped, and the rest names
                            // a PNG resource; a Tag "ABCDEclock" would load
                            // ".../AppShortCut/clock.png". A Tag shorter than five characters
                            // throws here, and the error is logged.
                            string imagepath = ChosenMacroKey.MacroKey_TextBlock.Tag.ToString().Substring(5);
                            Image image = new Image();
                            image.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/MEG_HMI/AppShortCut/" + imagepath + ".png"));
                            ChosenMacroKey.MacroKey_Image.Source = image.Source;


                            // The slot button is given the same name and Tag as the chosen
                            // feature.
                            tmpTextBox.Content = ((RadioButton)item).Content.ToString();
                            tmpTextBox.Tag = ((RadioButton)item).Tag;

                        }
                        catch (Exception ex)
                        {
                            DataCenter._MainWindow.WriteLog("-B922 Feature ShortCupAPP Error:" + ex.ToString());
                        }
                        // Runs even after a caught error, so the slot's Add button is hidden
                        // whenever a feature is checked.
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
                            case 6:
                                Button_AddtoGameMode6.Visibility = Visibility.Hidden;
                                break;
                            case 7:
                                Button_AddtoGameMode7.Visibility = Visibility.Hidden;
                                break;
                            case 8:
                                Button_AddtoGameMode8.Visibility = Visibility.Hidden;
                                break;
                            case 9:
                                Button_AddtoGameMode9.Visibility = Visibility.Hidden;
                                break;
                            case 10:
                                Button_AddtoGameMode10.Visibility = Visibility.Hidden;
                                break;
                            case 11:
                                Button_AddtoGameMode11.Visibility = Visibility.Hidden;
                                break;
                        }
                    }
                }
            }
            // The picker closes whether or not a feature was checked.
            Canvas_AddFeature_Main.Visibility = Visibility.Collapsed;

        }

        // 傻瓜模式AddGame --> Cancel 按鈕
        private void Button_AddGame_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Only hides the game picker; no slot is changed.
            Canvas_AddGame_Main.Visibility = Visibility.Collapsed;
        }
    }
}
