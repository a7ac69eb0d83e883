/*
 * Builds and drives the app-shortcut settings popup for eleven numbered macro-key slots. Each
 * slot's path comes from the registry under MEG_HMI_Path, and its display name and icon are
 * derived from it. Opening the popup first refreshes every slot through MacroKey_Path_Init, which
 * also shows or collapses that slot's "add to game mode" button. It then checks which optional
 * component (AI Engine or Gaming Mode) has a Version value in the registry. It asks the matching
 * module for its app list over C_Client.SendData and swaps the add button for a "go to" button on
 * slots already in that list. The remaining handlers choose the slot being edited (ChosenMacroKey,
 * tmpTextBox, tmpTextBlock) and open the add-app, add-feature or add-to-game-mode dialogs for it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using CS_CommonAPI;
using Microsoft.Win32;

namespace UC_Gaming_Gear
{
    public partial class UC_MEG_HMI : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Opens the shortcut settings popup after bringing every slot, the main-page checkbox and
        /// the game-mode buttons in line with the registry and the installed components. The popup
        /// is made visible only at the end, so it never shows half-updated state.
        /// </summary>
        private void Button_AppShortcut_Click(object sender, RoutedEventArgs e)
        {
            // This refresh must run before the matching below. The matching reads each
            // TextBlock_FilePath's Text and Tag, and MacroKey_Path_Init rewrites both and resets
            // each add button to Visible or Collapsed.
            for (int i = 0; i < this.List_MacroKey.Count; i++)
            {
                this.MacroKey_Path_Init(this.List_MacroKey[i].MacroKey_TextBlock, this.List_MacroKey[i].MacroKey_Image);
            }

            // Only the exact registry string "True" checks the box. Any other value, including an
            // empty one, leaves it unchecked.
            if (GetRegString(this.MEG_HMI_Path, "Main_Shortcut") == "True")
                this.CheckBox_Shortcut_MainPage.IsChecked = true;
            else
                this.CheckBox_Shortcut_MainPage.IsChecked = false;

            // A component counts as installed when its registry key has a non-empty Version value.
            // The result goes into the shared installed_GamingMode field, not a local.
            installed_GamingMode = GetRegString(PELRAVEL_Project_Path + @"\Component\Gaming Mode", "Version") != "";

            installed_AIEngine = GetRegString(PELRAVEL_Project_Path + @"\Component\AI Engine", "Version") != "";

            // With neither component installed, every add button is disabled and gets the
            // install-hint tooltip. No module is queried, and the GotoGameModePath buttons keep
            // whatever visibility they had before.
            if (installed_GamingMode == false && installed_AIEngine == false)
            {

                this.Button_AddtoGameMode1.IsEnabled = false;
                this.Button_AddtoGameMode2.IsEnabled = false;
                this.Button_AddtoGameMode3.IsEnabled = false;
                this.Button_AddtoGameMode4.IsEnabled = false;
                this.Button_AddtoGameMode5.IsEnabled = false;
                this.Button_AddtoGameMode6.IsEnabled = false;
                this.Button_AddtoGameMode7.IsEnabled = false;
                this.Button_AddtoGameMode8.IsEnabled = false;
                this.Button_AddtoGameMode9.IsEnabled = false;
                this.Button_AddtoGameMode10.IsEnabled = false;
                this.Button_AddtoGameMode11.IsEnabled = false;
                this.Button_AddtoGameMode1.ToolTip = this.TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                this.Button_AddtoGameMode2.ToolTip = this.TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                this.Button_AddtoGameMode3.ToolTip = this.TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                this.Button_AddtoGameMode4.ToolTip = this.TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                this.Button_AddtoGameMode5.ToolTip = this.TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                this.Button_AddtoGameMode6.ToolTip = this.TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                this.Button_AddtoGameMode7.ToolTip = this.TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                this.Button_AddtoGameMode8.ToolTip = this.TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                this.Button_AddtoGameMode9.ToolTip = this.TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                this.Button_AddtoGameMode10.ToolTip = this.TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
                this.Button_AddtoGameMode11.ToolTip = this.TryFindResource("T_String_MEG_HMI_AIEngineInstallHint") as string;
            }
            else
            {
                // At least one component is installed here, so all eleven add buttons are
                // re-enabled first. This undoes any disabling left over from an earlier opening of
                // the popup.
                this.Button_AddtoGameMode1.IsEnabled = true;
                this.Button_AddtoGameMode2.IsEnabled = true;
                this.Button_AddtoGameMode3.IsEnabled = true;
                this.Button_AddtoGameMode4.IsEnabled = true;
                this.Button_AddtoGameMode5.IsEnabled = true;
                this.Button_AddtoGameMode6.IsEnabled = true;
                this.Button_AddtoGameMode7.IsEnabled = true;
                this.Button_AddtoGameMode8.IsEnabled = true;
                this.Button_AddtoGameMode9.IsEnabled = true;
                this.Button_AddtoGameMode10.IsEnabled = true;
                this.Button_AddtoGameMode11.IsEnabled = true;

                // ModuleID stays 0 if no module in PlatformInfo names the component being queried.
                int ModuleID = 0;
                // Every "go to" button is hidden before matching, so only slots that match the
                // list fetched this time end up showing one.
                this.Button_GotoGameModePath1.Visibility = Visibility.Hidden;
                this.Button_GotoGameModePath2.Visibility = Visibility.Hidden;
                this.Button_GotoGameModePath3.Visibility = Visibility.Hidden;
                this.Button_GotoGameModePath4.Visibility = Visibility.Hidden;
                this.Button_GotoGameModePath5.Visibility = Visibility.Hidden;
                this.Button_GotoGameModePath6.Visibility = Visibility.Hidden;
                this.Button_GotoGameModePath7.Visibility = Visibility.Hidden;
                this.Button_GotoGameModePath8.Visibility = Visibility.Hidden;
                this.Button_GotoGameModePath9.Visibility = Visibility.Hidden;
                this.Button_GotoGameModePath10.Visibility = Visibility.Hidden;
                this.Button_GotoGameModePath11.Visibility = Visibility.Hidden;

                // AI Engine takes precedence. When both components are installed, only this branch
                // runs and Gaming Mode is never queried.
                if (installed_AIEngine == true)
                {
                    this.Button_AddtoGameMode1.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                    this.Button_AddtoGameMode2.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                    this.Button_AddtoGameMode3.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                    this.Button_AddtoGameMode4.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                    this.Button_AddtoGameMode5.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                    this.Button_AddtoGameMode6.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                    this.Button_AddtoGameMode7.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                    this.Button_AddtoGameMode8.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                    this.Button_AddtoGameMode9.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                    this.Button_AddtoGameMode10.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
                    this.Button_AddtoGameMode11.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;

                    // The loop does not stop at the first hit, so if several modules mention "AI
                    // Engine", the ID of the last one is used.
                    for (int moduleIndex = 0; moduleIndex < DataCenter.PlatformInfo.ModuleInfo.Count; moduleIndex++)
                    {
                        if (DataCenter.PlatformInfo.ModuleInfo[moduleIndex].Component.Contains("AI Engine"))
                        {
                            ModuleID = DataCenter.PlatformInfo.ModuleInfo[moduleIndex].ID;
                        }
                    }

                    // The reply is expected to be UTF-8 JSON of an AI_ProfileData_V1, as decoded
                    // below.
                    byte[] returnValue = C_Client.SendData(ModuleID, CMD_GetAIData);

                    // A null or empty reply is replaced by a default profile held in the
                    // AI_ProfileData field. It has one "Gaming" category with TargetIndex 1 and an
                    // empty app list, so no slot matches and every add button stays as
                    // MacroKey_Path_Init left it.
                    if (returnValue == null || returnValue.Length == 0)
                    {
                        AI_ProfileData.ArrCategoryData = new List<AI_ProfileData_V1.CategoryData>();
                        AI_ProfileData_V1.CategoryData category_temp = new AI_ProfileData_V1.CategoryData();
                        category_temp.Name = "Gaming";
                        category_temp.TargetIndex = 1;
                        category_temp.ArrApp = new List<string>();
                        AI_ProfileData.ArrCategoryData.Add(category_temp);
                    }
                    else
                    {
                        // The deserialized profile replaces the AI_ProfileData field. A profile
                        // with zero categories gets the same single default "Gaming" category as
                        // an empty reply.
                        AI_ProfileData = EX_JSON.JSONDeSerializer<AI_ProfileData_V1>(Encoding.UTF8.GetString(returnValue));
                        if (AI_ProfileData.ArrCategoryData.Count == 0)
                        {
                            AI_ProfileData.ArrCategoryData = new List<AI_ProfileData_V1.CategoryData>();
                            AI_ProfileData_V1.CategoryData category_temp = new AI_ProfileData_V1.CategoryData();
                            category_temp.Name = "Gaming";
                            category_temp.TargetIndex = 1;
                            category_temp.ArrApp = new List<string>();
                            AI_ProfileData.ArrCategoryData.Add(category_temp);
                        }
                    }

                    if (AI_ProfileData != null && AI_ProfileData.ArrCategoryData != null && AI_ProfileData.ArrCategoryData != null && AI_ProfileData.ArrCategoryData.Count != 0)
                    {
                        // Only the first category named "Gaming" is used. The break at the end of
                        // its block stops the scan, and a null app list ends it at once without
                        // matching anything.
                        for (int categoryIndex = 0; categoryIndex < AI_ProfileData.ArrCategoryData.Count; categoryIndex++)
                        {
                            if (AI_ProfileData.ArrCategoryData[categoryIndex] != null && AI_ProfileData.ArrCategoryData[categoryIndex].Name == "Gaming")
                            {
                                if (AI_ProfileData.ArrCategoryData[categoryIndex].ArrApp == null)
                                {
                                    break;
                                }
                                for (int appIndex = 0; appIndex < AI_ProfileData.ArrCategoryData[categoryIndex].ArrApp.Count; appIndex++)
                                {
                                    if (AI_ProfileData.ArrCategoryData[categoryIndex].ArrApp[appIndex] != null)
                                    {
                                        // Matching here is a substring test against each slot's
                                        // displayed Text, not its stored path. For example, an app
                                        // entry "Race" matches a slot showing "RaceTrack.exe". A
                                        // matched slot hides its add button and shows its "go to"
                                        // button instead.
                                        if (this.TextBlock_FilePath1.Text.Contains(AI_ProfileData.ArrCategoryData[categoryIndex].ArrApp[appIndex]))
                                        {
                                            this.Button_AddtoGameMode1.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath1.Visibility = Visibility.Visible;
                                        }
                                        if (this.TextBlock_FilePath2.Text.Contains(AI_ProfileData.ArrCategoryData[categoryIndex].ArrApp[appIndex]))
                                        {
                                            this.Button_AddtoGameMode2.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath2.Visibility = Visibility.Visible;
                                        }
                                        if (this.TextBlock_FilePath3.Text.Contains(AI_ProfileData.ArrCategoryData[categoryIndex].ArrApp[appIndex]))
                                        {
                                            this.Button_AddtoGameMode3.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath3.Visibility = Visibility.Visible;
                                        }
                                        if (this.TextBlock_FilePath4.Text.Contains(AI_ProfileData.ArrCategoryData[categoryIndex].ArrApp[appIndex]))
                                        {
                                            this.Button_AddtoGameMode4.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath4.Visibility = Visibility.Visible;
                                        }
                                        if (this.TextBlock_FilePath5.Text.Contains(AI_ProfileData.ArrCategoryData[categoryIndex].ArrApp[appIndex]))
                                        {
                                            this.Button_AddtoGameMode5.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath5.Visibility = Visibility.Visible;
                                        }
                                        if (this.TextBlock_FilePath6.Text.Contains(AI_ProfileData.ArrCategoryData[categoryIndex].ArrApp[appIndex]))
                                        {
                                            this.Button_AddtoGameMode6.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath6.Visibility = Visibility.Visible;
                                        }
                                        if (this.TextBlock_FilePath7.Text.Contains(AI_ProfileData.ArrCategoryData[categoryIndex].ArrApp[appIndex]))
                                        {
                                            this.Button_AddtoGameMode7.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath7.Visibility = Visibility.Visible;
                                        }
                                        if (this.TextBlock_FilePath8.Text.Contains(AI_ProfileData.ArrCategoryData[categoryIndex].ArrApp[appIndex]))
                                        {
                                            this.Button_AddtoGameMode8.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath8.Visibility = Visibility.Visible;
                                        }
                                        if (this.TextBlock_FilePath9.Text.Contains(AI_ProfileData.ArrCategoryData[categoryIndex].ArrApp[appIndex]))
                                        {
                                            this.Button_AddtoGameMode9.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath9.Visibility = Visibility.Visible;
                                        }
                                        if (this.TextBlock_FilePath10.Text.Contains(AI_ProfileData.ArrCategoryData[categoryIndex].ArrApp[appIndex]))
                                        {
                                            this.Button_AddtoGameMode10.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath10.Visibility = Visibility.Visible;
                                        }
                                        if (this.TextBlock_FilePath11.Text.Contains(AI_ProfileData.ArrCategoryData[categoryIndex].ArrApp[appIndex]))
                                        {
                                            this.Button_AddtoGameMode11.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath11.Visibility = Visibility.Visible;
                                        }
                                    }
                                }
                                break;
                            }
                        }
                    }
                }

                else if (installed_GamingMode == true && installed_AIEngine == false)
                {

                    // Gaming Mode is the only installed component in this branch, so the add
                    // buttons get the Gaming Mode tooltip and the Gaming Mode module is queried.
                    this.Button_AddtoGameMode1.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoGamingMode") as string;
                    this.Button_AddtoGameMode2.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoGamingMode") as string;
                    this.Button_AddtoGameMode3.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoGamingMode") as string;
                    this.Button_AddtoGameMode4.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoGamingMode") as string;
                    this.Button_AddtoGameMode5.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoGamingMode") as string;
                    this.Button_AddtoGameMode6.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoGamingMode") as string;
                    this.Button_AddtoGameMode7.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoGamingMode") as string;
                    this.Button_AddtoGameMode8.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoGamingMode") as string;
                    this.Button_AddtoGameMode9.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoGamingMode") as string;
                    this.Button_AddtoGameMode10.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoGamingMode") as string;
                    this.Button_AddtoGameMode11.ToolTip = this.TryFindResource("T_String_MEG_HMI_AddtoGamingMode") as string;

                    // As in the AI Engine branch, the last module whose Component contains "Gaming
                    // Mode" supplies the ID.
                    for (int moduleIndex = 0; moduleIndex < DataCenter.PlatformInfo.ModuleInfo.Count; moduleIndex++)
                    {
                        if (DataCenter.PlatformInfo.ModuleInfo[moduleIndex].Component.Contains("Gaming Mode"))
                        {
                            ModuleID = DataCenter.PlatformInfo.ModuleInfo[moduleIndex].ID;
                        }
                    }

                    byte[] returnValue = C_Client.SendData(ModuleID, CMD_GetGameAllData);

                    // A null reply or one of one byte or less is treated as "no game list".
                    if (returnValue != null && returnValue.Length > 1)
                    {
                        // The decoded Online_GameDataV2 is kept in the GameData field. A null
                        // object or a null List_GameData leaves every slot unmatched.
                        GameData = EX_JSON.JSONDeSerializer<Online_GameDataV2>(Encoding.UTF8.GetString(returnValue));
                        if (GameData != null)
                        {
                            if (GameData.List_GameData != null)
                            {
                                for (int item = 0; item < GameData.List_GameData.Count; item++)
                                {
                                    // Only slots whose stored path ends in ".exe" are compared,
                                    // with the extension check ignoring case. The path itself must
                                    // equal the game's FullPath exactly. For example, "C:\G\a.EXE"
                                    // passes the extension test but still needs a FullPath of
                                    // exactly "C:\G\a.EXE" to match.
                                    if (Path.GetExtension(this.TextBlock_FilePath1.Tag.ToString()).ToLowerInvariant() == ".exe")
                                    {
                                        if (this.TextBlock_FilePath1.Tag.ToString() == GameData.List_GameData[item].FullPath)
                                        {
                                            this.Button_AddtoGameMode1.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath1.Visibility = Visibility.Visible;
                                        }
                                    }
                                    if (Path.GetExtension(this.TextBlock_FilePath2.Tag.ToString()).ToLowerInvariant() == ".exe")
                                    {
                                        if (this.TextBlock_FilePath2.Tag.ToString() == GameData.List_GameData[item].FullPath)
                                        {
                                            this.Button_AddtoGameMode2.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath2.Visibility = Visibility.Visible;
                                        }
                                    }
                                    if (Path.GetExtension(this.TextBlock_FilePath3.Tag.ToString()).ToLowerInvariant() == ".exe")
                                    {
                                        if (this.TextBlock_FilePath3.Tag.ToString() == GameData.List_GameData[item].FullPath)
                                        {
                                            this.Button_AddtoGameMode3.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath3.Visibility = Visibility.Visible;
                                        }
                                    }
                                    if (Path.GetExtension(this.TextBlock_FilePath4.Tag.ToString()).ToLowerInvariant() == ".exe")
                                    {
                                        if (this.TextBlock_FilePath4.Tag.ToString() == GameData.List_GameData[item].FullPath)
                                        {
                                            this.Button_AddtoGameMode4.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath4.Visibility = Visibility.Visible;
                                        }
                                    }
                                    if (Path.GetExtension(this.TextBlock_FilePath5.Tag.ToString()).ToLowerInvariant() == ".exe")
                                    {
                                        if (this.TextBlock_FilePath5.Tag.ToString() == GameData.List_GameData[item].FullPath)
                                        {
                                            this.Button_AddtoGameMode5.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath5.Visibility = Visibility.Visible;
                                        }
                                    }
                                    if (Path.GetExtension(this.TextBlock_FilePath6.Tag.ToString()).ToLowerInvariant() == ".exe")
                                    {
                                        if (this.TextBlock_FilePath6.Tag.ToString() == GameData.List_GameData[item].FullPath)
                                        {
                                            this.Button_AddtoGameMode6.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath6.Visibility = Visibility.Visible;
                                        }
                                    }
                                    if (Path.GetExtension(this.TextBlock_FilePath7.Tag.ToString()).ToLowerInvariant() == ".exe")
                                    {
                                        if (this.TextBlock_FilePath7.Tag.ToString() == GameData.List_GameData[item].FullPath)
                                        {
                                            this.Button_AddtoGameMode7.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath7.Visibility = Visibility.Visible;
                                        }
                                    }
                                    if (Path.GetExtension(this.TextBlock_FilePath8.Tag.ToString()).ToLowerInvariant() == ".exe")
                                    {
                                        if (this.TextBlock_FilePath8.Tag.ToString() == GameData.List_GameData[item].FullPath)
                                        {
                                            this.Button_AddtoGameMode8.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath8.Visibility = Visibility.Visible;
                                        }
                                    }
                                    if (Path.GetExtension(this.TextBlock_FilePath9.Tag.ToString()).ToLowerInvariant() == ".exe")
                                    {
                                        if (this.TextBlock_FilePath9.Tag.ToString() == GameData.List_GameData[item].FullPath)
                                        {
                                            this.Button_AddtoGameMode9.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath9.Visibility = Visibility.Visible;
                                        }
                                    }
                                    if (Path.GetExtension(this.TextBlock_FilePath10.Tag.ToString()).ToLowerInvariant() == ".exe")
                                    {
                                        if (this.TextBlock_FilePath10.Tag.ToString() == GameData.List_GameData[item].FullPath)
                                        {
                                            this.Button_AddtoGameMode10.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath10.Visibility = Visibility.Visible;
                                        }
                                    }
                                    if (Path.GetExtension(this.TextBlock_FilePath11.Tag.ToString()).ToLowerInvariant() == ".exe")
                                    {
                                        if (this.TextBlock_FilePath11.Tag.ToString() == GameData.List_GameData[item].FullPath)
                                        {
                                            this.Button_AddtoGameMode11.Visibility = Visibility.Hidden;
                                            this.Button_GotoGameModePath11.Visibility = Visibility.Visible;
                                        }
                                    }

                                }
                            }
                        }


                    }

                }
            }

            // All buttons, tooltips and slot texts have been set by this point, so the popup opens
            // with its final state.
            this.Canvas_POPWindow_Shortcut_Setting.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Loads one slot's stored path into textBlock.Tag, derives its display name and icon from
        /// the kind of path, and then shows or collapses that slot's add button. The slot number
        /// comes from textBlock.Uid.
        /// </summary>
        private void MacroKey_Path_Init(TextBlock textBlock, System.Windows.Controls.Image image)
        {
            // The registry value name is "ShortcutPath" followed by the slot Uid; for example, Uid
            // "3" reads "ShortcutPath3".
            textBlock.Tag = GetRegString(this.MEG_HMI_Path, "ShortcutPath" + textBlock.Uid);
            try
            {
                // These prefixes may appear anywhere in the stored value. The name is derived from
                // a local folder instead of the path itself.
                if (textBlock.Tag.ToString().Contains("steam:") || textBlock.Tag.ToString().Contains("uplay:"))
                {
                    FileInfo[] fileArray = null;
                    string tmpString = "";
                    // Takes the text after the last '/' and drops its last four characters. For
                    // example, ".../Foo.abc" gives "Foo", which names a folder under
                    // BasePath\LCD\UserApp\Games.
                    tmpString = textBlock.Tag.ToString().Substring(textBlock.Tag.ToString().LastIndexOf("/") + 1);
                    tmpString = tmpString.Remove(tmpString.Length - 4, 4);
                    DirectoryInfo directoryInfo = new DirectoryInfo(BasePath + @"\LCD\UserApp\Games\" + tmpString);
                    // The first file in that folder supplies both the display name (with its last
                    // four characters removed) and the icon. A missing or empty folder throws and
                    // is handled by the catch below.
                    fileArray = directoryInfo.GetFiles();
                    textBlock.Text = fileArray[0].Name.Remove(fileArray[0].Name.Length - 4, 4);

                    // The icon is taken from that same first file and disposed once its
                    // BitmapSource has been created.
                    System.Drawing.Icon icon_tmp = System.Drawing.Icon.ExtractAssociatedIcon(BasePath + @"\LCD\UserApp\Games\" + tmpString + @"\" + fileArray[0].Name);
                    image.Source = Imaging.CreateBitmapSourceFromHIcon(icon_tmp.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    icon_tmp.Dispose();
                }
                else if (textBlock.Tag.ToString().Contains("epicgame"))
                {
                    // Tag is switched to the "ShortcutPathGame" value while the name and icon are
                    // derived, then restored to the "ShortcutPath" value. Later checks and the
                    // game-mode matching therefore see the original path. If anything throws in
                    // between, the catch leaves the "ShortcutPathGame" value in Tag.
                    textBlock.Tag = GetRegString(this.MEG_HMI_Path, "ShortcutPathGame" + textBlock.Uid);

                    textBlock.Text = textBlock.Tag.ToString().Substring(textBlock.Tag.ToString().LastIndexOf(@"\") + 1);
                    this.Get_File_Icon(textBlock, image);

                    textBlock.Tag = GetRegString(this.MEG_HMI_Path, "ShortcutPath" + textBlock.Uid);
                }
                else if (textBlock.Tag.ToString().Contains("B922_"))
                {
                    // Drops the first five characters of the stored value. The remainder becomes
                    // the display name and also names a PNG inside the application's own resources
                    // under Images/MEG_HMI/AppShortCut.
                    textBlock.Text = textBlock.Tag.ToString().Substring(5);
                    image.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/MEG_HMI/AppShortCut/" + textBlock.Text + ".png")); ;
                }
                else
                {
                    // Shows the part after the last backslash; for example, "C:\Tools\App.exe"
                    // shows "App.exe". A value with no backslash is shown whole, because
                    // LastIndexOf returns -1 and the substring then starts at 0.
                    textBlock.Text = textBlock.Tag.ToString().Substring(textBlock.Tag.ToString().LastIndexOf(@"\") + 1);
                    this.Get_File_Icon(textBlock, image);
                }
            }
            catch
            {
                // Any failure is only logged. The slot keeps whatever Text and image it had, and
                // the visibility step below still runs.
                DataCenter._MainWindow.WriteLog("MEG-HMI MacroKey_Path_Init Fail");
            }

            // A steam: or uplay: slot shows a name without an extension, so it needs the Tag check
            // to qualify. Other slots qualify only when their displayed name ends in ".exe",
            // ignoring case.
            if ((Path.GetExtension(textBlock.Text).ToLowerInvariant() == ".exe") || textBlock.Tag.ToString().Contains("steam:") || textBlock.Tag.ToString().Contains("uplay:"))
            {

                // Uids "1" to "11" map to their own add button. Any other Uid changes nothing.
                switch (textBlock.Uid)
                {
                    case "1":
                        this.Button_AddtoGameMode1.Visibility = Visibility.Visible;
                        break;
                    case "2":
                        this.Button_AddtoGameMode2.Visibility = Visibility.Visible;
                        break;
                    case "3":
                        this.Button_AddtoGameMode3.Visibility = Visibility.Visible;
                        break;
                    case "4":
                        this.Button_AddtoGameMode4.Visibility = Visibility.Visible;
                        break;
                    case "5":
                        this.Button_AddtoGameMode5.Visibility = Visibility.Visible;
                        break;
                    case "6":
                        this.Button_AddtoGameMode6.Visibility = Visibility.Visible;
                        break;
                    case "7":
                        this.Button_AddtoGameMode7.Visibility = Visibility.Visible;
                        break;
                    case "8":
                        this.Button_AddtoGameMode8.Visibility = Visibility.Visible;
                        break;
                    case "9":
                        this.Button_AddtoGameMode9.Visibility = Visibility.Visible;
                        break;
                    case "10":
                        this.Button_AddtoGameMode10.Visibility = Visibility.Visible;
                        break;
                    case "11":
                        this.Button_AddtoGameMode11.Visibility = Visibility.Visible;
                        break;

                    default:
                        break;
                }

            }
            else
            {
                // Non-executable slots collapse their add button, which also removes it from
                // layout. The matching in Button_AppShortcut_Click instead uses Hidden, which
                // keeps the space.
                switch (textBlock.Uid)
                {
                    case "1":
                        this.Button_AddtoGameMode1.Visibility = Visibility.Collapsed;
                        break;
                    case "2":
                        this.Button_AddtoGameMode2.Visibility = Visibility.Collapsed;
                        break;
                    case "3":
                        this.Button_AddtoGameMode3.Visibility = Visibility.Collapsed;
                        break;
                    case "4":
                        this.Button_AddtoGameMode4.Visibility = Visibility.Collapsed;
                        break;
                    case "5":
                        this.Button_AddtoGameMode5.Visibility = Visibility.Collapsed;
                        break;
                    case "6":
                        this.Button_AddtoGameMode6.Visibility = Visibility.Collapsed;
                        break;
                    case "7":
                        this.Button_AddtoGameMode7.Visibility = Visibility.Collapsed;
                        break;
                    case "8":
                        this.Button_AddtoGameMode8.Visibility = Visibility.Collapsed;
                        break;
                    case "9":
                        this.Button_AddtoGameMode9.Visibility = Visibility.Collapsed;
                        break;
                    case "10":
                        this.Button_AddtoGameMode10.Visibility = Visibility.Collapsed;
                        break;
                    case "11":
                        this.Button_AddtoGameMode11.Visibility = Visibility.Collapsed;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Records which slot is being edited. It then either pops up the small add menu beside the
        /// clicked button or goes straight to the add-app dialog, depending on bFWver.
        /// </summary>
        private void Button_SelectFile_Click(object sender, RoutedEventArgs e)
        {
            // tmpTextBox holds the clicked Button itself, despite its name.
            this.tmpTextBox = (sender as System.Windows.Controls.Button);
            // Button Uids are 1-based and List_MacroKey is 0-based, so Uid "1" selects index 0. A
            // non-numeric Uid makes Convert.ToInt32 throw.
            this.ChosenMacroKey = this.List_MacroKey[Convert.ToInt32((sender as System.Windows.Controls.Button).Uid) - 1];
            if (this.bFWver)
            {
                int index = Convert.ToInt32((sender as System.Windows.Controls.Button).Uid) - 1;
                // The menu is placed using the button's top-left corner in this control's
                // coordinates, shifted 56 units down. Its visibility is copied from the control's
                // own Visibility rather than set to Visible.
                System.Windows.Point tmpp = (sender as System.Windows.Controls.Button).TranslatePoint(new System.Windows.Point(0.0, 0.0), this);
                double tmp_x = tmpp.X;
                double tmp_y = tmpp.Y;
                this.gridShortcutAdd.Margin = new Thickness(tmp_x, tmp_y + 56.0, 0.0, 0.0);
                this.gridShortcutAdd.Visibility = this.Visibility;
                return;
            }
            // Without bFWver the add menu is hidden and the add-game dialog opens with the current
            // slot's entry preselected.
            this.gridShortcutAdd.Visibility = Visibility.Hidden;
            this.SetAddGameRadioButtonIsChecked();
            this.Canvas_AddGame_Main.Visibility = this.Visibility;
        }

        /// <summary>
        /// Opens the add-feature dialog and rebuilds its radio buttons from List_FeatureApp each
        /// time. Clearing the panel first keeps entries from repeating across openings.
        /// </summary>
        private void Button_AddFeature_Click(object sender, RoutedEventArgs e)
        {
            this.gridShortcutAdd.Visibility = Visibility.Hidden;
            this.Canvas_AddFeature_Main.Visibility = this.Visibility;
            this.WrapPanel_AddFeature_AllFeature.Children.Clear();

            // The registry is read again here into a local, independent of the installed_AIEngine
            // field set when the popup opened.
            bool installed_AIEngine = GetRegString(PELRAVEL_Project_Path + @"\Component\AI Engine", "Version") != "";

            foreach (string feature in List_FeatureApp)
            {
                // The "Gaming Mode" entry is offered as "AI Engine" only when AI Engine is
                // installed; otherwise it is left out. Every other feature is added under its own
                // name.
                if (feature.Equals("Gaming Mode"))
                {
                    if (installed_AIEngine == true)
                    {
                        this.NewFeatureDataRadioButton("AI Engine");
                    }
                }
                else
                    this.NewFeatureDataRadioButton(feature);
            }
        }

        /// <summary>
        /// Relies on ChosenMacroKey having been set by an earlier Button_SelectFile_Click. It opens
        /// the add-game dialog with that slot's entry preselected.
        /// </summary>
        private void Button_AddApp_Click(object sender, RoutedEventArgs e)
        {
            this.gridShortcutAdd.Visibility = Visibility.Hidden;
            this.SetAddGameRadioButtonIsChecked();
            this.Canvas_AddGame_Main.Visibility = this.Visibility;
        }

        /// <summary>
        /// Clicking elsewhere on the shortcut grid dismisses the add menu.
        /// </summary>
        private void Grid_Shortcut_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.gridShortcutAdd.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Checks the radio button whose content text equals the chosen slot's displayed name and
        /// unchecks all others. If no text matches, nothing stays checked.
        /// </summary>
        private void SetAddGameRadioButtonIsChecked()
        {
            foreach (System.Windows.Controls.RadioButton item in this.WrapPanel_AddGame_AllGames.Children.OfType<System.Windows.Controls.RadioButton>())
            {
                if (item.Content.ToString() == this.ChosenMacroKey.MacroKey_TextBlock.Text.ToString())
                {
                    item.IsChecked = true;
                }
                else
                {
                    item.IsChecked = false;

                }
            }
        }

        /// <summary>
        /// Asks for confirmation before adding a slot's app to the installed component. The prompt
        /// text follows the same AI Engine precedence as the tooltips.
        /// </summary>
        private void Button_AddtoGameMode_Click(object sender, RoutedEventArgs e)
        {
            bool installed_GamingMode = GetRegString(PELRAVEL_Project_Path + @"\Component\Gaming Mode", "Version") != "";

            bool installed_AIEngine = GetRegString(PELRAVEL_Project_Path + @"\Component\AI Engine", "Version") != "";

            if (installed_AIEngine == true)
            {
                this.TextGamingModeQA.Text = this.TryFindResource("T_String_MEG_HMI_AddtoAIEngine") as string;
            }
            else
            {
                this.TextGamingModeQA.Text = this.TryFindResource("T_String_MEG_HMI_AddtoGamingMode") as string;
            }
            this.Canvas_IfGotoGamingMode.Visibility = Visibility.Visible;


            // Remembers the slot's path text block in tmpTextBlock for the confirmation step. A
            // Uid outside 1 to 11 leaves tmpTextBlock as it was, and a non-numeric Uid makes
            // Convert.ToInt32 throw.
            switch (Convert.ToInt32((sender as System.Windows.Controls.Button).Uid))
            {
                case 1:
                    this.tmpTextBlock = TextBlock_FilePath1;
                    break;
                case 2:
                    this.tmpTextBlock = TextBlock_FilePath2;
                    break;
                case 3:
                    this.tmpTextBlock = TextBlock_FilePath3;
                    break;
                case 4:
                    this.tmpTextBlock = TextBlock_FilePath4;
                    break;
                case 5:
                    this.tmpTextBlock = TextBlock_FilePath5;
                    break;
                case 6:
                    this.tmpTextBlock = TextBlock_FilePath6;
                    break;
                case 7:
                    this.tmpTextBlock = TextBlock_FilePath7;
                    break;
                case 8:
                    this.tmpTextBlock = TextBlock_FilePath8;
                    break;
                case 9:
                    this.tmpTextBlock = TextBlock_FilePath9;
                    break;
                case 10:
                    this.tmpTextBlock = TextBlock_FilePath10;
                    break;
                case 11:
                    this.tmpTextBlock = TextBlock_FilePath11;
                    break;
            }
        }

    }
}
