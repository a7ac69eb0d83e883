/*
 * Confirms the add-game overlay, either from a listed game or from a file picked through a dialog.
 * For a listed game, the checked radio button's MacroKey is copied into both ChosenMacroKey and
 * the slot control tmpTextBox, and its icon is rendered. Then one slot numbered 1 to 11 has its
 * "add to game mode" and "go to game mode" buttons set. If an AI-engine or gaming-mode module is
 * installed, the code asks that module through C_Client for the programs it already holds. The
 * replies are decoded from UTF-8 JSON into the shared fields AI_ProfileData or GameData, which
 * this code overwrites. Both tmpTextBox and ChosenMacroKey must already point at the slot being
 * edited when either handler runs.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for UC_MEG_HMI.xaml
    /// </summary>
    public partial class UC_MEG_HMI : System.Windows.Controls.UserControl
    {
        #region Add game executive file
        /// <summary>
        /// Handles the overlay's OK button by applying every checked RadioButton in the game list
        /// to the current slot, then collapsing the overlay. The button state is chosen in priority
        /// order: AI engine installed, else gaming mode installed, else neither. Under the AI
        /// engine, the Gaming category's app names are matched against the path text of all eleven
        /// slots. Under gaming mode, the composed executable path is matched only against the
        /// chosen slot. With neither, only the chosen slot's add button is shown or hidden. Finally
        /// ChosenMacroKey's tag is replaced by the composed path string.
        /// </summary>
        private void Button_AddGame_OK_Click(object sender, RoutedEventArgs e)
        {
            // With no slot control to fill, the handler returns at once, and the overlay stays
            // open because the collapse at the end is never reached.
            if (tmpTextBox == null)
            {
                return;
            }

            // Every child of the wrap panel is visited, and each checked radio button is applied
            // in turn. If more than one were checked, the last one processed would decide what the
            // slot ends up showing.
            foreach (object element in WrapPanel_AddGame_AllGames.Children)
            {
                // The exact type is compared, so a subclass of RadioButton or any other child
                // element placed in the panel is skipped.
                if (element.GetType() == typeof(System.Windows.Controls.RadioButton))
                {
                    RadioButton item = (RadioButton)element;
                    // IsChecked is a nullable bool, so comparing with true treats both unchecked
                    // and indeterminate as not selected.
                    if (item.IsChecked == true)
                    {
                        // The button's Tag must hold a MacroKey, because the next lines cast it
                        // back. Any other tag type throws an InvalidCastException before the slot
                        // is changed.
                        ChosenMacroKey.MacroKey_TextBlock.Text = item.Content.ToString();
                        ChosenMacroKey.MacroKey_TextBlock.Tag = item.Tag;

                        // The raw DisplayIcon string is kept before the tag is overwritten further
                        // down. It is the value written out for the slot when the path matches the
                        // substring test near the end.
                        string PathForFolderNoIcon = ((MacroKey)ChosenMacroKey.MacroKey_TextBlock.Tag).DisplayIcon.ToString();
                        // Windows resolves the icon associated with the DisplayIcon path, so that
                        // path must name a file that exists. A missing file makes this call throw,
                        // and the rest of the selection is left unapplied.
                        Icon PathForFolderIcon = Icon.ExtractAssociatedIcon(((MacroKey)ChosenMacroKey.MacroKey_TextBlock.Tag).DisplayIcon);
                        // The native icon handle is wrapped as a WPF image source at its own size,
                        // with no cropping (empty rectangle) and default sizing options.
                        ChosenMacroKey.MacroKey_Image.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(PathForFolderIcon.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        // The GDI icon is disposed only after the image source has been built from
                        // its handle. Moving this line above the conversion would hand an already
                        // released handle to WPF.
                        PathForFolderIcon.Dispose();

                        // The slot control receives the same text and the same MacroKey tag as the
                        // chosen key. Unlike ChosenMacroKey's tag, this tag stays a MacroKey after
                        // the handler ends.
                        tmpTextBox.Content = item.Content.ToString();
                        tmpTextBox.Tag = item.Tag;

                        // A scratch MacroKey whose Execution is the stored path with ".exe"
                        // appended. For example, an Execution of "C:\Games\Foo\Foo" becomes
                        // "C:\Games\Foo\Foo.exe", which is the string tested for its extension and
                        // compared with the gaming-mode list below.
                        MacroKey data2 = new MacroKey();
                        data2.DisplayName = ((MacroKey)tmpTextBox.Tag).DisplayName;
                        data2.Execution = ((MacroKey)tmpTextBox.Tag).Execution + ".exe";
                        data2.DisplayIcon = "";

                        // The AI-engine branch takes precedence. The gaming-mode query runs only
                        // when the AI engine flag is false, and the final pair of branches runs
                        // only when neither flag is set.
                        if (installed_AIEngine)
                        {
                            // The comparison is done on the lower-cased extension, so ".EXE" and
                            // ".exe" are treated alike.
                            if (Path.GetExtension(data2.Execution).ToLowerInvariant() == ".exe" )
                            {
                                // The slot number comes from the control's Uid string, for example
                                // "3" gives slot 3. A Uid that is not an integer string makes
                                // Convert.ToInt32 throw. A number outside 1 to 11 matches no case
                                // and leaves every button as it was.
                                int GameIndex = Convert.ToInt32(tmpTextBox.Uid);
                                // First the chosen slot is reset to the "add" state. It is
                                // switched to the "go to" state below only if the AI engine's
                                // Gaming list contains a match.
                                switch (GameIndex)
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
                                    case 6:
                                        Button_AddtoGameMode6.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath6.Visibility = Visibility.Collapsed;
                                        break;
                                    case 7:
                                        Button_AddtoGameMode7.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath7.Visibility = Visibility.Collapsed;
                                        break;
                                    case 8:
                                        Button_AddtoGameMode8.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath8.Visibility = Visibility.Collapsed;
                                        break;
                                    case 9:
                                        Button_AddtoGameMode9.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath9.Visibility = Visibility.Collapsed;
                                        break;
                                    case 10:
                                        Button_AddtoGameMode10.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath10.Visibility = Visibility.Collapsed;
                                        break;
                                    case 11:
                                        Button_AddtoGameMode11.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath11.Visibility = Visibility.Collapsed;
                                        break;
                                }

                                // The module list is scanned for a Component containing "AI
                                // Engine". The loop does not stop at the first hit, so the last
                                // matching module's ID is used. With no match, ID stays 0 and the
                                // request is sent with ID 0.
                                int ID = 0;
                                for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                                {
                                    if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("AI Engine"))
                                    {
                                        ID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                                    }
                                }

                                // The 512-byte array is replaced by whatever SendData returns, so
                                // the reply can be any length.
                                byte[] receiveData = new byte[512];
                                receiveData = C_Client.SendData(ID, CMD_GetAIData);

                                // An empty reply means the AI engine returned no profile. A
                                // default profile is then built with one category named "Gaming",
                                // target index 1 and no apps, so the matching loop below finds
                                // nothing and every slot keeps its current buttons.
                                if (receiveData.Length == 0)
                                {
                                    AI_ProfileData.ArrCategoryData = new List<AI_ProfileData_V1.CategoryData>();

                                    AI_ProfileData_V1.CategoryData tmpCategoryData = new AI_ProfileData_V1.CategoryData();
                                    tmpCategoryData.Name = "Gaming";
                                    tmpCategoryData.TargetIndex = 1;
                                    tmpCategoryData.ArrApp = new List<string>();
                                    AI_ProfileData.ArrCategoryData.Add(tmpCategoryData);
                                }
                                else
                                {
                                    // The reply bytes are decoded as UTF-8 JSON into the shared
                                    // AI_ProfileData field, replacing whatever profile it held
                                    // before.
                                    AI_ProfileData = EX_JSON.JSONDeSerializer<AI_ProfileData_V1>(System.Text.Encoding.UTF8.GetString(receiveData));

                                    // A profile that decodes but lists no categories gets the same
                                    // default single "Gaming" category as an empty reply.
                                    if (AI_ProfileData.ArrCategoryData.Count == 0)
                                    {
                                        AI_ProfileData.ArrCategoryData = new List<AI_ProfileData_V1.CategoryData>();

                                        AI_ProfileData_V1.CategoryData tmpCategoryData = new AI_ProfileData_V1.CategoryData();
                                        tmpCategoryData.Name = "Gaming";
                                        tmpCategoryData.TargetIndex = 1;
                                        tmpCategoryData.ArrApp = new List<string>();
                                        AI_ProfileData.ArrCategoryData.Add(tmpCategoryData);
                                    }

                                }

                                // These guards skip matching when deserialization produced a null
                                // profile or a null category list.
                                if (AI_ProfileData != null && AI_ProfileData.ArrCategoryData != null)
                                {
                                    if (AI_ProfileData.ArrCategoryData != null && AI_ProfileData.ArrCategoryData.Count > 0)
                                    {
                                        // Categories are scanned in order until the first one
                                        // whose Name is exactly "Gaming". Null entries are
                                        // skipped.
                                        for (int j = 0; j < AI_ProfileData.ArrCategoryData.Count; j++)
                                        {
                                            if (AI_ProfileData.ArrCategoryData[j] != null)
                                            {
                                                // The name comparison is ordinal and case-sensitive,
                                                // so a category named "gaming" is ignored.
                                                if (AI_ProfileData.ArrCategoryData[j].Name == "Gaming")
                                                {
                                                    if (AI_ProfileData.ArrCategoryData[j].ArrApp != null)
                                                    {
                                                        // Each non-null app string in the Gaming category is
                                                        // tested against all eleven slot path texts, not
                                                        // just the slot that was changed. The refresh
                                                        // therefore also marks other slots whose programs
                                                        // are already registered.
                                                        for (int k = 0; k < AI_ProfileData.ArrCategoryData[j].ArrApp.Count; k++)
                                                        {
                                                            if (AI_ProfileData.ArrCategoryData[j].ArrApp[k] != null)
                                                            {
                                                                // The match is an ordinal, case-sensitive substring
                                                                // test on the text shown in each path block. For
                                                                // example, if TextBlock_FilePath3 shows
                                                                // "D:\Games\Foo\Foo.exe" and an app entry is
                                                                // "Foo.exe", slot 3 switches to the "go to" button.
                                                                // A match only ever turns a slot to "go to"; no slot
                                                                // is turned back to "add" here.
                                                                if (TextBlock_FilePath1.Text.Contains(AI_ProfileData.ArrCategoryData[j].ArrApp[k]))
                                                                {
                                                                     Button_AddtoGameMode1.Visibility = Visibility.Collapsed;
                                                                     Button_GotoGameModePath1.Visibility = Visibility.Visible;
                                                                }
                                                                if (TextBlock_FilePath2.Text.Contains(AI_ProfileData.ArrCategoryData[j].ArrApp[k]))
                                                                {
                                                                    Button_AddtoGameMode2.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGameModePath2.Visibility = Visibility.Visible;
                                                                }
                                                                if (TextBlock_FilePath3.Text.Contains(AI_ProfileData.ArrCategoryData[j].ArrApp[k]))
                                                                {
                                                                    Button_AddtoGameMode3.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGameModePath3.Visibility = Visibility.Visible;
                                                                }
                                                                if (TextBlock_FilePath4.Text.Contains(AI_ProfileData.ArrCategoryData[j].ArrApp[k]))
                                                                {
                                                                    Button_AddtoGameMode4.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGameModePath4.Visibility = Visibility.Visible;
                                                                }
                                                                if (TextBlock_FilePath5.Text.Contains(AI_ProfileData.ArrCategoryData[j].ArrApp[k]))
                                                                {
                                                                    Button_AddtoGameMode5.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGameModePath5.Visibility = Visibility.Visible;
                                                                }
                                                                if (TextBlock_FilePath6.Text.Contains(AI_ProfileData.ArrCategoryData[j].ArrApp[k]))
                                                                {
                                                                    Button_AddtoGameMode6.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGameModePath6.Visibility = Visibility.Visible;
                                                                }
                                                                if (TextBlock_FilePath7.Text.Contains(AI_ProfileData.ArrCategoryData[j].ArrApp[k]))
                                                                {
                                                                    Button_AddtoGameMode7.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGameModePath7.Visibility = Visibility.Visible;
                                                                }
                                                                if (TextBlock_FilePath8.Text.Contains(AI_ProfileData.ArrCategoryData[j].ArrApp[k]))
                                                                {
                                                                    Button_AddtoGameMode8.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGameModePath8.Visibility = Visibility.Visible;
                                                                }
                                                                if (TextBlock_FilePath9.Text.Contains(AI_ProfileData.ArrCategoryData[j].ArrApp[k]))
                                                                {
                                                                    Button_AddtoGameMode9.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGameModePath9.Visibility = Visibility.Visible;
                                                                }
                                                                if (TextBlock_FilePath10.Text.Contains(AI_ProfileData.ArrCategoryData[j].ArrApp[k]))
                                                                {
                                                                    Button_AddtoGameMode10.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGameModePath10.Visibility = Visibility.Visible;
                                                                }
                                                                if (TextBlock_FilePath11.Text.Contains(AI_ProfileData.ArrCategoryData[j].ArrApp[k]))
                                                                {
                                                                    Button_AddtoGameMode11.Visibility = Visibility.Collapsed;
                                                                    Button_GotoGameModePath11.Visibility = Visibility.Visible;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // Only the first category named "Gaming" is used.
                                                    // Any later category with the same name is never
                                                    // examined.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // When the composed path does not end in .exe, the add button is
                                // Hidden rather than Collapsed, so it keeps its layout space. The
                                // go-to button is collapsed. A number outside 1 to 11 changes
                                // nothing.
                                int GameIndex = Convert.ToInt32(tmpTextBox.Uid);
                                switch (GameIndex)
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
                                    default:
                                        break;
                                }
                            }
                        }
                        else if (installed_GamingMode)
                        {
                            if (Path.GetExtension(data2.Execution).ToLowerInvariant() == ".exe" )
                            {
                                // GameIndex is declared in this scope so the match loop below can
                                // reuse it for the chosen slot.
                                int GameIndex = Convert.ToInt32(tmpTextBox.Uid);
                                switch (GameIndex)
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
                                    case 6:
                                        Button_AddtoGameMode6.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath6.Visibility = Visibility.Collapsed;
                                        break;
                                    case 7:
                                        Button_AddtoGameMode7.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath7.Visibility = Visibility.Collapsed;
                                        break;
                                    case 8:
                                        Button_AddtoGameMode8.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath8.Visibility = Visibility.Collapsed;
                                        break;
                                    case 9:
                                        Button_AddtoGameMode9.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath9.Visibility = Visibility.Collapsed;
                                        break;
                                    case 10:
                                        Button_AddtoGameMode10.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath10.Visibility = Visibility.Collapsed;
                                        break;
                                    case 11:
                                        Button_AddtoGameMode11.Visibility = Visibility.Visible;
                                        Button_GotoGameModePath11.Visibility = Visibility.Collapsed;
                                        break;
                                }

                                // The same last-match-wins lookup as above, here for a Component
                                // containing "Gaming Mode". ID 0 is used if none is found.
                                int ID = 0;
                                for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                                {
                                    if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Gaming Mode"))
                                    {
                                        ID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                                    }
                                }

                                // As with the AI reply, the 16384-byte array is replaced by the
                                // returned array.
                                byte[] receiveData = new byte[16384];
                                receiveData = C_Client.SendData(ID, CMD_GetGameAllData);

                                // A null reply or one of one byte or less is treated as "no games
                                // listed", and the slot keeps the "add" state set above.
                                if (receiveData != null && receiveData.Length > 1)
                                {
                                    // The reply is decoded from UTF-8 JSON into the shared
                                    // GameData field, replacing its previous contents.
                                    GameData = EX_JSON.JSONDeSerializer<Online_GameDataV2>(System.Text.Encoding.UTF8.GetString(receiveData));

                                    if (GameData != null && GameData.List_GameData != null)
                                    {
                                        // Every listed game is checked. There is no early exit, so
                                        // a duplicate entry simply sets the same buttons again.
                                        for (int l = 0; l < GameData.List_GameData.Count; l++)
                                        {
                                            // The composed path must equal FullPath exactly:
                                            // ordinal and case-sensitive, with no normalisation.
                                            // For example, "C:\Games\Foo\Foo.exe" matches only a
                                            // FullPath of exactly that text, and
                                            // "c:\games\foo\foo.exe" does not.
                                            if (data2.Execution == GameData.List_GameData[l].FullPath)
                                            {
                                                // Only the slot chosen by Uid is switched to the "go
                                                // to" state. Other slots are left as they were,
                                                // unlike in the AI-engine branch.
                                                switch (GameIndex)
                                                {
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
                                                    case 6:
                                                        Button_AddtoGameMode6.Visibility = Visibility.Collapsed;
                                                        Button_GotoGameModePath6.Visibility = Visibility.Visible;
                                                        break;
                                                    case 7:
                                                        Button_AddtoGameMode7.Visibility = Visibility.Collapsed;
                                                        Button_GotoGameModePath7.Visibility = Visibility.Visible;
                                                        break;
                                                    case 8:
                                                        Button_AddtoGameMode8.Visibility = Visibility.Collapsed;
                                                        Button_GotoGameModePath8.Visibility = Visibility.Visible;
                                                        break;
                                                    case 9:
                                                        Button_AddtoGameMode9.Visibility = Visibility.Collapsed;
                                                        Button_GotoGameModePath9.Visibility = Visibility.Visible;
                                                        break;
                                                    case 10:
                                                        Button_AddtoGameMode10.Visibility = Visibility.Collapsed;
                                                        Button_GotoGameModePath10.Visibility = Visibility.Visible;
                                                        break;
                                                    case 11:
                                                        Button_AddtoGameMode11.Visibility = Visibility.Collapsed;
                                                        Button_GotoGameModePath11.Visibility = Visibility.Visible;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // As in the AI-engine branch, the add button is hidden and the
                                // go-to button collapsed for the chosen slot. A number outside 1
                                // to 11 changes nothing.
                                int GameIndex = Convert.ToInt32(tmpTextBox.Uid);
                                switch (GameIndex)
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
                        }
                        else if ( Path.GetExtension(data2.Execution).ToLowerInvariant() == ".exe")
                        {
                            // With neither module installed, only the add button's visibility is
                            // set. The go-to button of that slot keeps whatever visibility it had
                            // before.
                            int GameIndex = Convert.ToInt32(tmpTextBox.Uid);
                            switch (GameIndex)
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
                                case 6:
                                    Button_AddtoGameMode6.Visibility = Visibility.Visible;
                                    break;
                                case 7:
                                    Button_AddtoGameMode7.Visibility = Visibility.Visible;
                                    break;
                                case 8:
                                    Button_AddtoGameMode8.Visibility = Visibility.Visible;
                                    break;
                                case 9:
                                    Button_AddtoGameMode9.Visibility = Visibility.Visible;
                                    break;
                                case 10:
                                    Button_AddtoGameMode10.Visibility = Visibility.Visible;
                                    break;
                                case 11:
                                    Button_AddtoGameMode11.Visibility = Visibility.Visible;
                                    break;
                            }
                        }
                        else
                        {
                            // The add button is hidden, keeping its space, for a slot number from
                            // 1 to 11. Other values fall through the default and change nothing.
                            int GameIndex = Convert.ToInt32(tmpTextBox.Uid);
                            switch (GameIndex)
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
                                default:
                                    break;
                            }
                        }
                        // The tag changes here from a MacroKey to a plain path string ending in
                        // ".exe". Any code that reads this tag afterwards must expect a string.
                        // This line has to stay after the MacroKey casts above, which would
                        // otherwise throw.
                        ChosenMacroKey.MacroKey_TextBlock.Tag = ((MacroKey)ChosenMacroKey.MacroKey_TextBlock.Tag).Execution + ".exe";
                        // The test is an ordinal, case-sensitive substring search on the composed
                        // path. When it matches, the saved DisplayIcon string is stored with
                        // SetRegString under MEG_HMI_Path, using a value name built from the
                        // slot's Uid. For example, Uid "4" gives "ShortcutPathGame4".
                        if (ChosenMacroKey.MacroKey_TextBlock.Tag.ToString().Contains("epicgame"))
                        {
                            SetRegString(MEG_HMI_Path, "ShortcutPathGame" + tmpTextBox.Uid.ToString(), PathForFolderNoIcon);
                        }
                    }
                }
            }
            // The overlay is collapsed whether or not any radio button was checked. The only case
            // that leaves it open is the early return when there is no slot control.
            Canvas_AddGame_Main.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Handles the overlay's option for a program not in the list. The work is handed to
        /// GetMacroKeyPath_FromFileDialog, together with the chosen key's text block and image and
        /// the slot control, so that helper fills them from the picked file.
        /// </summary>
        private void Button_AddGame_Other_Click(object sender, RoutedEventArgs e)
        {
            // The overlay closes only when the helper returns true. Any other result, such as a
            // cancelled dialog, leaves it open so the user can choose again.
            if (GetMacroKeyPath_FromFileDialog(ChosenMacroKey.MacroKey_TextBlock, ChosenMacroKey.MacroKey_Image, tmpTextBox) == true)
            {
                Canvas_AddGame_Main.Visibility = Visibility.Collapsed;
            }
        }

        #endregion
    }
}
