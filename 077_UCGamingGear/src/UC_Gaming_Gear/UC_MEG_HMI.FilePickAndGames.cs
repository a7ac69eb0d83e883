/*
 * Lets the user pick a file for one of eleven numbered slots and, for an executable, decides
 * whether that slot offers an add button or a go-to button. It makes that choice by asking a
 * platform module over C_Client for its current list. The slot is chosen by the Uid of a button,
 * and the add and go-to buttons for slots 1 to 11 are fields shared by the whole control. A second
 * path rebuilds the panel of games: the rescan handler sets the registry value RescanGameData to
 * 1, polls on a worker task until it reads 2, then rebuilds the radio buttons on the UI thread
 * from List_SteamData, List_UPlayData and List_EpicData. Each game button carries a MacroKey in
 * its Tag, and where an icon file exists, that icon is copied into a per-game folder under
 * BasePath.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CS_CommonAPI;
using Microsoft.Win32;
using Image = System.Windows.Controls.Image;

namespace UC_Gaming_Gear
{
    public partial class UC_MEG_HMI : UserControl
    {
		/// <summary>
		/// Shows a file dialog, and when the user confirms it writes the file name to
		/// textBlock.Text and the full path to textBlock.Tag, loads the file's icon into image,
		/// then sets the slot's add and go-to buttons. Returns true only when the dialog returned
		/// true; a cancel or a null result gives false and changes nothing.
		/// </summary>
		private bool GetMacroKeyPath_FromFileDialog(TextBlock textBlock, Image image, Button textBox)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
			// With DereferenceLinks off, a picked shortcut comes back as the .lnk path itself, so
			// it fails the .exe test below and is handled as a non-executable.
			openFileDialog.DereferenceLinks = false;
			bool? flag = openFileDialog.ShowDialog();
			// ShowDialog returns a nullable bool; GetValueOrDefault turns null into false, so only
			// an explicit OK goes on.
			bool valueOrDefault = flag.GetValueOrDefault();
			bool result;
			if (valueOrDefault)
			{
				// Only Execution is read later, for the extension test and for the exact path
				// comparison in the gaming-mode branch.
				MacroKey macroKey = new MacroKey();
				macroKey.DisplayName = openFileDialog.SafeFileName;
				macroKey.Execution = openFileDialog.FileName;
				macroKey.DisplayIcon = "";
				textBlock.Text = openFileDialog.SafeFileName;
				// Tag must hold the full path before Get_File_Icon runs, because that method reads
				// the path from Tag rather than from Text.
				textBlock.Tag = openFileDialog.FileName;
				Get_File_Icon(textBlock, image);
				// Three modes are checked in order: AI engine, then gaming mode, then neither. If
				// both flags are set, only the AI engine branch runs.
				if (installed_AIEngine)
				{
					// The extension test is case-insensitive, so GAME.EXE counts. A file with no
					// extension gives an empty string and takes the non-exe path.
					if (Path.GetExtension(macroKey.Execution).ToLowerInvariant() == ".exe")
					{
						// In this branch the slot number is read from tmpTextBox.Uid, while the
						// other branches use the textBox argument. A Uid outside 1 to 11 matches
						// no case and leaves the buttons as they were; a non-numeric Uid makes
						// Convert.ToInt32 throw.
						switch (Convert.ToInt32(tmpTextBox.Uid))
						{
							case 1:
								// Each slot starts in the add state; the list check below may
								// switch it to the go-to state.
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
						#region get AI Game ProFile List
						int num = 0;
						// If several modules match, the last one's ID is kept; if none matches, ID
						// 0 is sent.
						for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
						{
							if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("AI Engine"))
							{
								num = DataCenter.PlatformInfo.ModuleInfo[i].ID;
							}
						}
						byte[] array = C_Client.SendData(num, CMD_GetAIData);
						// An empty reply is replaced by a default holding one Gaming category with
						// TargetIndex 1 and no apps, so the loop below finds the category but
						// matches nothing.
						if (array.Length == 0)
						{
							AI_ProfileData.ArrCategoryData = new List<AI_ProfileData_V1.CategoryData>();
							AI_ProfileData_V1.CategoryData item = new AI_ProfileData_V1.CategoryData();
							item.Name = "Gaming";
							item.TargetIndex = 1;
							item.ArrApp = new List<string>();
							AI_ProfileData.ArrCategoryData.Add(item);
						}
						else
						{
							AI_ProfileData = EX_JSON.JSONDeSerializer<AI_ProfileData_V1>(Encoding.UTF8.GetString(array));
							// A reply that parses to no categories gets the same single, empty
							// Gaming category.
							if (AI_ProfileData.ArrCategoryData.Count == 0)
							{
								AI_ProfileData.ArrCategoryData = new List<AI_ProfileData_V1.CategoryData>();
								AI_ProfileData_V1.CategoryData item2 = new AI_ProfileData_V1.CategoryData();
								item2.Name = "Gaming";
								item2.TargetIndex = 1;
								item2.ArrApp = new List<string>();
								AI_ProfileData.ArrCategoryData.Add(item2);
							}
						}
						#endregion
                        
                        if (AI_ProfileData != null && AI_ProfileData.ArrCategoryData != null && AI_ProfileData.ArrCategoryData != null && AI_ProfileData.ArrCategoryData.Count != 0)
						{
							for (int j = 0; j < AI_ProfileData.ArrCategoryData.Count; j++)
							{
								// Only the first non-null category named exactly Gaming is used;
								// the break after its app loop ends the search.
								if (AI_ProfileData.ArrCategoryData[j] == null || !(AI_ProfileData.ArrCategoryData[j].Name == "Gaming"))
								{
									continue;
								}
								if (AI_ProfileData.ArrCategoryData[j].ArrApp == null)
								{
									// A Gaming category with no app list stops the search without
									// changing any button.
									break;
								}
								for (int k = 0; k < AI_ProfileData.ArrCategoryData[j].ArrApp.Count; k++)
								{
									if (AI_ProfileData.ArrCategoryData[j].ArrApp[k] == null)
									{
										continue;
									}
									// Every app entry is tested against the paths shown in all
									// eleven slots, not only the one just picked, and any slot
									// whose path contains the entry as a substring switches to
									// go-to. Example: the entry "game.exe" matches both
									// "C:\Games\game.exe" and "C:\Games\mygame.exe".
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
								break;
							}
						}
						// Returns true, since flag had to be true to reach this branch.
						return (bool)flag;
					}
					// A non-executable gets its add button set to Hidden, which keeps its layout
					// space, and its go-to button collapsed, which frees that space.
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
						default:
							// Returning here gives the same true as falling through to the end.
							return (bool)flag;
					}
				}
				else if (installed_GamingMode)
				{
					if (Path.GetExtension(macroKey.Execution).ToLowerInvariant() == ".exe")
					{
						// This branch and the two after it take the slot number from the textBox
						// argument's Uid.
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
						#region get Game ProFile List
						int num2 = 0;
						for (int l = 0; l < DataCenter.PlatformInfo.ModuleInfo.Count; l++)
						{
							// As with the AI engine lookup, the last matching module wins, and 0
							// is used if none matches.
							if (DataCenter.PlatformInfo.ModuleInfo[l].Component.Contains("Gaming Mode"))
							{
								num2 = DataCenter.PlatformInfo.ModuleInfo[l].ID;
							}
						}
						byte[] array2 = C_Client.SendData(num2, CMD_GetGameAllData);
						// A null reply or one of zero or one byte is taken as no game list,
						// leaving the add button shown.
						if (array2 == null || array2.Length <= 1)
						{
							return (bool)flag;
						}
						GameData = EX_JSON.JSONDeSerializer<Online_GameDataV2>(Encoding.UTF8.GetString(array2));
						#endregion
						
						if (GameData == null || GameData.List_GameData == null)
						{
							return (bool)flag;
						}
						// Matching compares the whole path exactly and case-sensitively, unlike
						// the substring test in the AI engine branch, and only the picked slot is
						// updated.
						for (int m = 0; m < GameData.List_GameData.Count; m++)
						{
							if (macroKey.Execution == GameData.List_GameData[m].FullPath)
							{
								switch (Convert.ToInt32(textBox.Uid))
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
						return (bool)flag;
					}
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
							return (bool)flag;
					}
				}
				else if (Path.GetExtension(macroKey.Execution).ToLowerInvariant() == ".exe")
				{
					// With neither module installed, an executable only gets its add button shown;
					// its go-to button is left as it was.
					switch (Convert.ToInt32(textBox.Uid))
					{
						case 1:
							Button_AddtoGameMode1.Visibility = Visibility.Visible;
							return (bool)flag;
						case 2:
							Button_AddtoGameMode2.Visibility = Visibility.Visible;
							return (bool)flag;
						case 3:
							Button_AddtoGameMode3.Visibility = Visibility.Visible;
							return (bool)flag;
						case 4:
							Button_AddtoGameMode4.Visibility = Visibility.Visible;
							return (bool)flag;
						case 5:
							Button_AddtoGameMode5.Visibility = Visibility.Visible;
							return (bool)flag;
						case 6:
							Button_AddtoGameMode6.Visibility = Visibility.Visible;
							return (bool)flag;
						case 7:
							Button_AddtoGameMode7.Visibility = Visibility.Visible;
							return (bool)flag;
						case 8:
							Button_AddtoGameMode8.Visibility = Visibility.Visible;
							return (bool)flag;
						case 9:
							Button_AddtoGameMode9.Visibility = Visibility.Visible;
							return (bool)flag;
						case 10:
							Button_AddtoGameMode10.Visibility = Visibility.Visible;
							return (bool)flag;
						case 11:
							Button_AddtoGameMode11.Visibility = Visibility.Visible;
							return (bool)flag;
						default:
							return (bool)flag;
					}
				}
				else
				{
					// A non-executable hides just the add button, and the method then falls
					// through and returns true.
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
			// Reached after a cancel, giving false, and after the non-exe and fall-through paths,
			// giving true.
			result = valueOrDefault;

            return result;
		}
		/// <summary>
		/// Reads the path from textBlock.Tag and shows the shell icon associated with that file in
		/// image.
		/// </summary>
		private void Get_File_Icon(TextBlock textBlock, Image image)
		{
			try
			{
				Icon icon = Icon.ExtractAssociatedIcon((string)textBlock.Tag);
				image.Source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
				// The icon is disposed only after the bitmap source has been built from its
				// handle.
				icon.Dispose();
			}
			catch (Exception)
			{
				// Any exception, such as a missing file or a Tag that is not a string, clears the
				// image instead of leaving the previous file's icon.
				image.Source = null;
			}
		}
		/// <summary>
		/// Shows the loading overlay and starts the animation, then requests a rescan and waits on
		/// a worker task, so the UI thread is not blocked while polling.
		/// </summary>
		private void Button_AddGame_Rescan_Click(object sender, RoutedEventArgs e)
        {
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();
            Task.Factory.StartNew(delegate
            {
                // Writing 1 to RescanGameData is the request; the loop below waits for the value
                // to become 2.
                SetRegInt(MEG_HMI_Path, "RescanGameData", 1);
                int num = 0;
                // Polls every 300 ms. num reaches 11 after the eleventh sleep, so if 2 never
                // appears the wait ends after about 3.3 seconds, and the list is rebuilt either
                // way.
                while (GetRegInt(MEG_HMI_Path, "RescanGameData") != 2)
                {
                    Thread.Sleep(300);
                    num++;
                    if (num > 10)
                    {
                        break;
                    }
                }
                // Controls may only be touched on the UI thread, so the rebuild and the hiding of
                // the overlay are posted to the application dispatcher.
                System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)delegate
                {
                    // The list is built once the poll has ended, so it holds the rescanned games.
                    GetGameDatasFromRegedit();
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Hidden;
                });
            });
        }
        /// <summary>
        /// Rebuilds WrapPanel_AddGame_AllGames from the three game lists once Parse_GameData has
        /// run. Any exception is swallowed, which can leave the panel holding only the buttons
        /// added before the failure.
        /// </summary>
        private void GetGameDatasFromRegedit()
        {
            try
            {
                new JavaScriptSerializer();
                Parse_GameData();
                // Clearing first stops a repeated rescan from adding duplicate buttons.
                WrapPanel_AddGame_AllGames.Children.Clear();
                // An empty 583 by 190 grid is added first, so it takes the first place in the wrap
                // panel ahead of every game button.
                Grid grid = new Grid();
                grid.Width = 583.0;
                grid.Height = 190.0;
                WrapPanel_AddGame_AllGames.Children.Add(grid);
                foreach (GameData_Common item in List_SteamData)
                {
                    NewGameDataRadioButton(item);
                }
                foreach (GameData_Common item2 in List_UPlayData)
                {
                    NewGameDataRadioButton(item2);
                }
                foreach (GameData_Common item3 in List_EpicData)
                {
                    // bEpic_game is set before each Epic call, and NewGameDataRadioButton resets
                    // it, so the flag applies to exactly one button.
                    bEpic_game = true;
                    NewGameDataRadioButton(item3);
                }
            }
            catch
            {
            }
        }
		/// <summary>
		/// Builds one radio button for a game, with a MacroKey holding its name, execution and icon
		/// in Tag, adds it to the game panel and returns it. Epic entries take the shell icon
		/// associated with DisplayIcon; the others load DisplayIcon as an image and copy that file
		/// into a folder under BasePath.
		/// </summary>
		private RadioButton NewGameDataRadioButton(GameData_Common game)
		{
			RadioButton radioButton = new RadioButton();
			MacroKey macroKey = new MacroKey();
			macroKey.DisplayName = game.DisplayName;
			if (bEpic_game)
			{
				try
				{
					ImageBrush imageBrush = new ImageBrush();
					macroKey.Execution = game.Execution;
					macroKey.DisplayIcon = game.DisplayIcon;
					radioButton.Content = game.DisplayName;
					radioButton.Tag = macroKey;
					// TryFindResource returns null when the key is missing, so the button then
					// keeps the default style instead of throwing.
					radioButton.Style = (Style)TryFindResource("CheckBox_Style_MEG_HMI_RadioButton_AddAppGames");
					// Content, Tag and Style are set before this call, so if the icon cannot be
					// read the button still appears, just without an image background.
					Icon icon = Icon.ExtractAssociatedIcon(macroKey.DisplayIcon);
					imageBrush.ImageSource = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
					radioButton.Background = imageBrush;
					icon.Dispose();
				}
				catch
				{
				}
				// The reset sits outside the try, so a failed icon cannot leave the next button
				// treated as Epic.
				bEpic_game = false;
			}
			else
			{
				// These properties are set outside the try, so the button is complete even if the
				// icon steps below fail.
				macroKey.Execution = game.Execution;
				macroKey.DisplayIcon = game.DisplayIcon;
				radioButton.Content = game.DisplayName;
				radioButton.Tag = macroKey;
				radioButton.Style = (Style)TryFindResource("CheckBox_Style_MEG_HMI_RadioButton_AddAppGames");
				try
				{
					ImageBrush imageBrush2 = new ImageBrush();
					game.DisplayIcon_KnobController = "";
					// The folder name is the part of Execution after its last '/'. With no '/',
					// LastIndexOf gives -1 and the whole string is used. Example: "a/b/123" gives
					// "123".
					var text = game.Execution.Substring(game.Execution.LastIndexOf("/") + 1);
					if (File.Exists(game.DisplayIcon))
					{
						FileInfo fileInfo = new FileInfo(game.DisplayIcon);
						if (!Directory.Exists(BasePath + "\\LCD\\UserApp\\Games\\" + text))
						{
							Directory.CreateDirectory(BasePath + "\\LCD\\UserApp\\Games\\" + text);
						}
						// Windows file names cannot contain ':', so colons become spaces before
						// the name is used for the .ico file; this also changes the text shown on
						// the button.
						if (radioButton.Content.ToString().Contains(":"))
						{
							radioButton.Content = radioButton.Content.ToString().Replace(":", " ");
						}
						// The copy overwrites any file of the same name, so a rescan refreshes the
						// stored icon.
						fileInfo.CopyTo(BasePath + "\\LCD\\UserApp\\Games\\" + text + "\\" + radioButton.Content?.ToString() + ".ico", true);
						Image image = new Image();
						// The brush shows the original DisplayIcon file, not the copy just
						// written.
						image.Source = new BitmapImage(new Uri(game.DisplayIcon, UriKind.RelativeOrAbsolute));
						imageBrush2.ImageSource = image.Source;
						radioButton.Background = imageBrush2;
					}
					else
					{
						// With no icon file, the button gets a fixed, partly transparent colour
						// with alpha 77 of 255.
						radioButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(77, 72, 90, 135));
					}
				}
				catch
				{
				}
			}
			// Buttons are appended in call order, so they appear after the spacer grid in Steam,
			// then UPlay, then Epic list order.
			WrapPanel_AddGame_AllGames.Children.Add(radioButton);
			return radioButton;
		}
	}
}
