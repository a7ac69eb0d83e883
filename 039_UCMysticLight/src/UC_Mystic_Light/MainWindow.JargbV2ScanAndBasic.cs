/*
 * Scans one JARGB V2 or EZ Conn port and rebuilds the Basic and Advanced settings views from the
 * result. The scan handler picks the port from the selected device name and clears that port's
 * registry keys. It writes a SCAN command to the MB_JARGB_V2 key and polls the port's Info key
 * until a value appears or about five seconds pass, then copies the results into keys suffixed
 * with the current profile index. The info string and a zero-based port index (port number minus
 * one) then go to the parser and to the Basic and Advanced builders, which share state through
 * MainData lists. The Basic builder splits a string of eight style/speed/brightness triples into
 * three lists and shows one row per configured LED, and the Advanced item builder places one
 * control per LED. The first chipset of the current part decides whether
 * MainData.Led_Settings_MB800 or MainData.Led_Settings supplies the LED counts.
 */
using CommonAPI;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Runs a full scan for the port named by the selected device. Because it is async void,
        /// the UI stays live during each await, so the button, the mask and the loading canvas
        /// guard the whole run. Everything shown or disabled at the start is undone at the end.
        /// </summary>
        private async void Button_JargbV2_Scan_Click(object sender, RoutedEventArgs e)
        {
            // The handler must be raised by a Button; with any other sender the cast yields null
            // and the next line throws.
            Button btn = sender as Button;
            // Disabling the button stops a second click from starting a parallel scan while this
            // one is waiting on the registry.
            btn.IsEnabled = false;
            // The pop-window mask and the loading canvas stay up until the last lines of the
            // method.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            // The selection is read once, before any await, so changing the combo box during the
            // scan does not change which port is handled.
            int index = ComboBox_Device.SelectedIndex;

            // Stays 0 when no branch below matches, so the parser and builders then work on the
            // first port.
            int gen2_select_index = 0;

            string jargb_info = string.Empty;
            string jargb_page = string.Empty;
            string temp_str3 = string.Empty;

            MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex", DataCenter.CurrentProfileIndex, RegistryValueKind.String);


            string deviceNameStr = string.Empty;

            // Without a valid index the name stays empty, matches no branch, and the method runs
            // on with index 0 and empty info.
            if (index >= 0 && MainData.List_PartItem.Count > index)
            {//fix index out of range exception
                deviceNameStr = MainData.List_PartItem[index].ShowName;
            }


            string check_str = string.Empty;


            // Ports are told apart by a substring of ShowName: "JARGB_V2_n" uses keys suffixed n
            // and list index n-1.
            if (deviceNameStr.Contains("JARGB_V2_1"))
            {
                // Clearing the port keys first means an empty Info key afterwards signals that no
                // answer has arrived yet, which the poll below relies on.
                MainData.SetRegKey("LED", "MB_JARGB_V2_Support1", "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Info1", "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Basic1", "", RegistryValueKind.String);

                // The profile-suffixed copies are cleared too, so a scan that gets no answer
                // leaves them empty rather than holding the previous result.
                MainData.SetRegKey("LED", "MB_JARGB_V2_Support1_" + CurrentProfileIndex.ToString(), "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Info1_" + CurrentProfileIndex.ToString(), "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Basic1_" + CurrentProfileIndex.ToString(), "", RegistryValueKind.String);

                await Task.Delay(10);
                // The SCAN command is written only after every key for this port is cleared.
                MainData.SetRegKey("LED", "MB_JARGB_V2", "SCAN1", RegistryValueKind.String);

                int tryCount;
                // The page value is read once here and later decides whether the Basic or Advanced
                // page opens.
                jargb_page = MainData.GetRegKey("LED", "MB_JARGB_V2_Page1");
                tryCount = 0;

                // Polls at most 100 times with 50 ms after each read, about 5 seconds in all. The
                // pause also follows a successful read, so even an immediate answer costs 50 ms.
                // After 100 empty reads jargb_info stays empty and the Gen1 layout is chosen
                // later.
                do
                {
                    jargb_info = MainData.GetRegKey("LED", "MB_JARGB_V2_Info1");
                    tryCount++;
                    await Task.Delay(50);
                } while (tryCount < 100 && jargb_info.Equals(string.Empty));

                // Stored even when empty, so the profile copy always reflects this scan's outcome.
                MainData.SetRegKey("LED", "MB_JARGB_V2_Info1_" + CurrentProfileIndex.ToString(), jargb_info, RegistryValueKind.String);

                LoadJARGB_V2_UIData(1);

                // check_str keeps this value for the "FALSE,3" test after the UI is rebuilt.
                check_str = MainData.GetRegKey("LED", "MB_JARGB_V2_Support1");
                MainData.SetRegKey("LED", "MB_JARGB_V2_Support1_" + CurrentProfileIndex.ToString(), check_str, RegistryValueKind.String);

                temp_str3 = MainData.GetRegKey("LED", "MB_JARGB_V2_Advanced1");
                MainData.SetRegKey("LED", "MB_JARGB_V2_Advanced1_" + CurrentProfileIndex.ToString(), temp_str3, RegistryValueKind.String);

                gen2_select_index = 0;
                // Both LED lists for this port are emptied here; their counts later decide how
                // many Basic rows and Advanced items appear.
                MainData.Led_Settings[gen2_select_index].Clear();
                MainData.Led_Settings_MB800[gen2_select_index].Clear();
            }
            else if (deviceNameStr.Contains("JARGB_V2_2"))
            {
                // Same sequence as port 1, with keys suffixed 2 and list index 1.
                MainData.SetRegKey("LED", "MB_JARGB_V2_Support2", "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Info2", "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Basic2", "", RegistryValueKind.String);

                MainData.SetRegKey("LED", "MB_JARGB_V2_Support2_" + CurrentProfileIndex.ToString(), "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Info2_" + CurrentProfileIndex.ToString(), "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Basic2_" + CurrentProfileIndex.ToString(), "", RegistryValueKind.String);

                await Task.Delay(10);
                MainData.SetRegKey("LED", "MB_JARGB_V2", "SCAN2", RegistryValueKind.String);

                int tryCount;

                jargb_page = MainData.GetRegKey("LED", "MB_JARGB_V2_Page2");
                tryCount = 0;

                do
                {
                    jargb_info = MainData.GetRegKey("LED", "MB_JARGB_V2_Info2");
                    tryCount++;
                    await Task.Delay(50);
                } while (tryCount < 100 && jargb_info.Equals(string.Empty));

                MainData.SetRegKey("LED", "MB_JARGB_V2_Info2_" + CurrentProfileIndex.ToString(), jargb_info, RegistryValueKind.String);

                LoadJARGB_V2_UIData(2);

                check_str = MainData.GetRegKey("LED", "MB_JARGB_V2_Support2");
                MainData.SetRegKey("LED", "MB_JARGB_V2_Support2_" + CurrentProfileIndex.ToString(), check_str, RegistryValueKind.String);

                string temp_str = MainData.GetRegKey("LED", "MB_JARGB_V2_Advanced2");
                MainData.SetRegKey("LED", "MB_JARGB_V2_Advanced2_" + CurrentProfileIndex.ToString(), temp_str, RegistryValueKind.String);

                gen2_select_index = 1;
                MainData.Led_Settings[gen2_select_index].Clear();
                MainData.Led_Settings_MB800[gen2_select_index].Clear();
            }
            else if (deviceNameStr.Contains("JARGB_V2_3"))
            {
                // Same sequence as port 1, with keys suffixed 3 and list index 2.
                MainData.SetRegKey("LED", "MB_JARGB_V2_Support3", "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Info3", "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Basic3", "", RegistryValueKind.String);

                MainData.SetRegKey("LED", "MB_JARGB_V2_Support3_" + CurrentProfileIndex.ToString(), "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Info3_" + CurrentProfileIndex.ToString(), "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Basic3_" + CurrentProfileIndex.ToString(), "", RegistryValueKind.String);

                await Task.Delay(10);
                MainData.SetRegKey("LED", "MB_JARGB_V2", "SCAN3", RegistryValueKind.String);

                int tryCount;
                jargb_page = MainData.GetRegKey("LED", "MB_JARGB_V2_Page3");
                tryCount = 0;

                do
                {
                    jargb_info = MainData.GetRegKey("LED", "MB_JARGB_V2_Info3");
                    tryCount++;
                    await Task.Delay(50);
                } while (tryCount < 100 && jargb_info.Equals(string.Empty));

                MainData.SetRegKey("LED", "MB_JARGB_V2_Info3_" + CurrentProfileIndex.ToString(), jargb_info, RegistryValueKind.String);

                LoadJARGB_V2_UIData(3);

                check_str = MainData.GetRegKey("LED", "MB_JARGB_V2_Support3");
                MainData.SetRegKey("LED", "MB_JARGB_V2_Support3_" + CurrentProfileIndex.ToString(), check_str, RegistryValueKind.String);

                temp_str3 = MainData.GetRegKey("LED", "MB_JARGB_V2_Advanced3");
                MainData.SetRegKey("LED", "MB_JARGB_V2_Advanced3_" + CurrentProfileIndex.ToString(), temp_str3, RegistryValueKind.String);

                gen2_select_index = 2;
                MainData.Led_Settings[gen2_select_index].Clear();
                MainData.Led_Settings_MB800[gen2_select_index].Clear();
            }


            // This is a separate if, not part of the chain above, so a name containing both "EZ
            // Conn" and a "JARGB_V2_n" tag runs two scans, and this one's index and info are the
            // ones used below.
            if (deviceNameStr.Contains("EZ Conn"))
            {
                // EZ Conn is handled as port 4: keys suffixed 4 and list index 3.
                MainData.SetRegKey("LED", "MB_JARGB_V2_Support4", "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Info4", "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Basic4", "", RegistryValueKind.String);

                MainData.SetRegKey("LED", "MB_JARGB_V2_Support4_" + CurrentProfileIndex.ToString(), "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Info4_" + CurrentProfileIndex.ToString(), "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_JARGB_V2_Basic4_" + CurrentProfileIndex.ToString(), "", RegistryValueKind.String);

                await Task.Delay(10);
                MainData.SetRegKey("LED", "MB_JARGB_V2", "SCAN4", RegistryValueKind.String);

                int tryCount;
                jargb_page = MainData.GetRegKey("LED", "MB_JARGB_V2_Page4");
                tryCount = 0;

                do
                {
                    jargb_info = MainData.GetRegKey("LED", "MB_JARGB_V2_Info4");
                    tryCount++;
                    await Task.Delay(50);
                } while (tryCount < 100 && jargb_info.Equals(string.Empty));

                MainData.SetRegKey("LED", "MB_JARGB_V2_Info4_" + CurrentProfileIndex.ToString(), jargb_info, RegistryValueKind.String);

                LoadJARGB_V2_UIData(4);

                check_str = MainData.GetRegKey("LED", "MB_JARGB_V2_Support4");
                MainData.SetRegKey("LED", "MB_JARGB_V2_Support4_" + CurrentProfileIndex.ToString(), check_str, RegistryValueKind.String);

                string temp_str1 = MainData.GetRegKey("LED", "MB_JARGB_V2_Advanced4");
                MainData.SetRegKey("LED", "MB_JARGB_V2_Advanced4_" + CurrentProfileIndex.ToString(), temp_str1, RegistryValueKind.String);

                gen2_select_index = 3;
                MainData.Led_Settings[gen2_select_index].Clear();
                MainData.Led_Settings_MB800[gen2_select_index].Clear();
            }

            // Receives the last branch's index and info; with no match this is index 0 and an
            // empty string.
            ParserJargbV2InfoToLed_Scan(gen2_select_index, jargb_info);

            JargbV2_Scan_Grid.Visibility = Visibility.Collapsed;

            // The Basic and Advanced builders run after parsing and take the same zero-based
            // index.
            JARGB_V2_GeneraterBasicUI(gen2_select_index);

            JARGB_V2_GeneraterAdvanUI(gen2_select_index);

            // The support string from the branch that ran is only tested for this substring; a
            // match shows message style 1.
            if (check_str.Contains("FALSE,3"))
            {
                Show_Message_Style_1(1);
            }


            // An empty info string, whether from a timeout or no branch matching, selects the Gen1
            // layout with only the Basic page visible.
            if (jargb_info.Equals(string.Empty))
            {
                JargbV2_Setting_Grid.Visibility = Visibility.Collapsed;
                JargbV2_Basic_Gen1_Grid.Visibility = Visibility.Visible;

                // This indexes List_PartItem with the same bounds check used above, and keeps the
                // current selection when index is out of range.
                if (index >= 0 && MainData.List_PartItem.Count > index)
                {
                    Jargb_V2_Gen1_ComboBox_Style.SelectedIndex = MainData.List_PartItem[index].StyleSelectIndex;
                }

                JargbV2_Basic_Gen2_Grid.Visibility = Visibility.Hidden;

                JargbV2_SettingPage_Basic.Visibility = Visibility.Visible;
                JargbV2_SettingPage_Advanced.Visibility = Visibility.Hidden;
            }
            else
            {
                // A non-empty info string selects the Gen2 layout with both Basic and Advanced
                // radio buttons.
                JargbV2_Setting_Grid.Visibility = Visibility.Visible;
                JargbV2_Basic_RadioButton.Visibility = Visibility.Visible;
                JargbV2_Advanced_RadioButton.Visibility = Visibility.Visible;

                JargbV2_Basic_Gen1_Grid.Visibility = Visibility.Hidden;
                JargbV2_Basic_Gen2_Grid.Visibility = Visibility.Visible;

                // The page saved before the scan ("Advanced" or anything else) decides which page
                // opens.
                if (jargb_page.Equals("Advanced"))
                {
                    JargbV2_Advanced_RadioButton.IsChecked = true;
                    JargbV2_SettingPage_Basic.Visibility = Visibility.Hidden;
                    JargbV2_SettingPage_Advanced.Visibility = Visibility.Visible;

                    // The save handler is invoked directly with null sender and args, so it must
                    // not depend on either.
                    BtnPopSave_Click(null, null);
                }
                else
                {
                    JargbV2_Basic_RadioButton.IsChecked = true;
                    JargbV2_SettingPage_Basic.Visibility = Visibility.Visible;
                    JargbV2_SettingPage_Advanced.Visibility = Visibility.Hidden;
                }
            }

            // The palette grid is collapsed on both paths.
            JargbV2_Palette_Grid.Visibility = Visibility.Collapsed;

            // Undo the start-up steps: re-enable the button, stop the storyboard, hide the loading
            // canvas and finally drop the mask.
            btn.IsEnabled = true;

            story.Stop();
            Canvas_Loading.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }


        /// <summary>
        /// Fills MainData.JargbV2_Gen2_Basic_Style, _Speed and _Brightness with exactly eight
        /// entries each, one per LED slot. They come either from a 24-field comma string or, when
        /// the string has any other shape, from JARGB_V2_Data and fixed defaults.
        /// </summary>
        private void JARGB_V2_Parser_Basic_SaveDataReg(string jargb_basic_info)
        {
            MainData.JargbV2_Gen2_Basic_Style.Clear();
            MainData.JargbV2_Gen2_Basic_Speed.Clear();
            MainData.JargbV2_Gen2_Basic_Brightness.Clear();

            // The expected layout is eight triples of style, speed and brightness.
            string[] temp_basic_info = jargb_basic_info.Split(',');
            // An empty string splits into one element and any string with a missing or extra field
            // gives a count other than 24, so both fall back to the per-slot defaults below.
            if (temp_basic_info.Count() != 24)
            {
                // The fallback loop always adds exactly eight entries to each list, keeping
                // indexes 0 to 7 valid for the Basic builder.
                for(int i = 0; i < 8; i++)
                {
                    // Slots backed by JARGB_V2_Data take their values from it; slots beyond its
                    // count get fixed defaults.
                    if(JARGB_V2_Data != null && JARGB_V2_Data.Count > i)
                    {
                        // The name "Breathing" is stored as "Breath"; other names pass through
                        // unchanged.
                        if (JARGB_V2_Data[i].StyleShowName == "Breathing")
                        {
                            MainData.JargbV2_Gen2_Basic_Style.Add("Breath");
                        }
                        else
                        {
                            MainData.JargbV2_Gen2_Basic_Style.Add(JARGB_V2_Data[i].StyleShowName);
                        }

                        // A CurrentPartIndex of -1 falls back to part 0 for the chipset check.
                        if (MainData.List_PartItem[CurrentPartIndex == -1? 0: CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                        {
                            // Speed is lowered by one on both chipsets, e.g. a stored speed of 3
                            // becomes 2.
                            MainData.JargbV2_Gen2_Basic_Speed.Add(JARGB_V2_Data[i].Speed - 1);
                            MainData.JargbV2_Gen2_Basic_Brightness.Add(JARGB_V2_Data[i].Brightness);
                        }
                        else
                        {
                            MainData.JargbV2_Gen2_Basic_Speed.Add(JARGB_V2_Data[i].Speed - 1);
                            // On other chipsets brightness is halved by integer division, e.g. 10
                            // becomes 5 and 7 becomes 3; on NUC126_MB800 it is kept as is.
                            MainData.JargbV2_Gen2_Basic_Brightness.Add(JARGB_V2_Data[i].Brightness / 2);
                        }
                    }
                    else
                    {
                        // Slots without data get "Wave" on NUC126_MB800 and "Rainbow" otherwise,
                        // both with speed 1 and brightness 5.
                        if (MainData.List_PartItem[CurrentPartIndex == -1 ? 0 : CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                        {
                            MainData.JargbV2_Gen2_Basic_Style.Add("Wave");
                        }
                        else
                        {
                            MainData.JargbV2_Gen2_Basic_Style.Add("Rainbow");
                        }
                        MainData.JargbV2_Gen2_Basic_Speed.Add(1);
                        MainData.JargbV2_Gen2_Basic_Brightness.Add(5);
                    }
                }
                // The return keeps the fallback from falling through into the 24-field parse.
                return;
            }

            // Slot i reads fields 3i to 3i+2; e.g. slot 2 reads fields 6 (style), 7 (speed) and 8
            // (brightness).
            for (int i = 0; i < 8; i++)
            {
                MainData.JargbV2_Gen2_Basic_Style.Add(temp_basic_info[(i * 3) + 0]);
                // Convert.ToInt32 throws FormatException on a non-numeric speed or brightness
                // field, leaving the lists partly filled.
                MainData.JargbV2_Gen2_Basic_Speed.Add(Convert.ToInt32(temp_basic_info[(i * 3) + 1]));
                MainData.JargbV2_Gen2_Basic_Brightness.Add(Convert.ToInt32(temp_basic_info[(i * 3) + 2]));
            }
        }


        /// <summary>
        /// Shows the Basic rows for one port: it loads that port's saved triples for the current
        /// profile, then shows row k only when the port has at least k LED entries, setting the
        /// row's name and preselecting its style.
        /// </summary>
        private void JARGB_V2_GeneraterBasicUI(int jargb_v2_index)
        {
            MainData.JargbV2_Gen2_Basic_Style.Clear();
            MainData.JargbV2_Gen2_Basic_Speed.Clear();
            MainData.JargbV2_Gen2_Basic_Brightness.Clear();

            // Converts the zero-based index to the key suffix, e.g. index 2 reads
            // "MB_JARGB_V2_Basic3_" followed by the profile index.
            int port_number = jargb_v2_index + 1;
            string temp_basic_info = MainData.GetRegKey("LED", "MB_JARGB_V2_Basic" + port_number.ToString() + "_" + CurrentProfileIndex.ToString());


            // After this call the three style, speed and brightness lists hold eight entries each,
            // so the [0] to [7] reads below stay in range.
            JARGB_V2_Parser_Basic_SaveDataReg(temp_basic_info);

            // GetJargb_V2_UI_Data runs after parsing and before JARGB_V2_Data is read for the row
            // names.
            GetJargb_V2_UI_Data();

            // Both branches are the same apart from the LED list whose count is checked; the MB800
            // list is used for NUC126_MB800 parts.
            if (MainData.List_PartItem[CurrentPartIndex == -1 ? 0 : CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
            {
                // Rows fill from the top: with 3 LED entries, rows 1 to 3 are visible and rows 4
                // to 8 are hidden. Every visible row k reads JARGB_V2_Data[k-1], so that list
                // needs at least as many items as the count.
                if (MainData.Led_Settings_MB800[jargb_v2_index].Count >= 1)
                {
                    JargbV2_Basic_Grid1.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port1_Name.Text = JARGB_V2_Data[0].ShowName;
                    // Selects the first entry in listJargbV2BasicStyleString equal to the stored
                    // style; with no match the combo box keeps its current selection.
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[0]))
                        {
                            Jargb_V2_ComboBox_Style1.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid1.Visibility = Visibility.Hidden;
                }

                if (MainData.Led_Settings_MB800[jargb_v2_index].Count >= 2)
                {
                    JargbV2_Basic_Grid2.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port2_Name.Text = JARGB_V2_Data[1].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[1]))
                        {
                            Jargb_V2_ComboBox_Style2.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid2.Visibility = Visibility.Hidden;
                }

                if (MainData.Led_Settings_MB800[jargb_v2_index].Count >= 3)
                {
                    JargbV2_Basic_Grid3.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port3_Name.Text = JARGB_V2_Data[2].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[2]))
                        {
                            Jargb_V2_ComboBox_Style3.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid3.Visibility = Visibility.Hidden;
                }

                if (MainData.Led_Settings_MB800[jargb_v2_index].Count >= 4)
                {
                    JargbV2_Basic_Grid4.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port4_Name.Text = JARGB_V2_Data[3].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[3]))
                        {
                            Jargb_V2_ComboBox_Style4.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid4.Visibility = Visibility.Hidden;
                }

                if (MainData.Led_Settings_MB800[jargb_v2_index].Count >= 5)
                {
                    JargbV2_Basic_Grid5.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port5_Name.Text = JARGB_V2_Data[4].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[4]))
                        {
                            Jargb_V2_ComboBox_Style5.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid5.Visibility = Visibility.Hidden;
                }

                if (MainData.Led_Settings_MB800[jargb_v2_index].Count >= 6)
                {
                    JargbV2_Basic_Grid6.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port6_Name.Text = JARGB_V2_Data[5].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[5]))
                        {
                            Jargb_V2_ComboBox_Style6.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid6.Visibility = Visibility.Hidden;
                }

                if (MainData.Led_Settings_MB800[jargb_v2_index].Count >= 7)
                {
                    JargbV2_Basic_Grid7.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port7_Name.Text = JARGB_V2_Data[6].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[6]))
                        {
                            Jargb_V2_ComboBox_Style7.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid7.Visibility = Visibility.Hidden;
                }

                if (MainData.Led_Settings_MB800[jargb_v2_index].Count >= 8)
                {
                    JargbV2_Basic_Grid8.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port8_Name.Text = JARGB_V2_Data[7].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[7]))
                        {
                            Jargb_V2_ComboBox_Style8.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid8.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                // Same row rules as above, driven by MainData.Led_Settings for all other chipsets.
                if (MainData.Led_Settings[jargb_v2_index].Count >= 1)
                {
                    JargbV2_Basic_Grid1.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port1_Name.Text = JARGB_V2_Data[0].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[0]))
                        {
                            Jargb_V2_ComboBox_Style1.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid1.Visibility = Visibility.Hidden;
                }

                if (MainData.Led_Settings[jargb_v2_index].Count >= 2)
                {
                    JargbV2_Basic_Grid2.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port2_Name.Text = JARGB_V2_Data[1].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[1]))
                        {
                            Jargb_V2_ComboBox_Style2.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid2.Visibility = Visibility.Hidden;
                }

                if (MainData.Led_Settings[jargb_v2_index].Count >= 3)
                {
                    JargbV2_Basic_Grid3.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port3_Name.Text = JARGB_V2_Data[2].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[2]))
                        {
                            Jargb_V2_ComboBox_Style3.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid3.Visibility = Visibility.Hidden;
                }

                if (MainData.Led_Settings[jargb_v2_index].Count >= 4)
                {
                    JargbV2_Basic_Grid4.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port4_Name.Text = JARGB_V2_Data[3].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[3]))
                        {
                            Jargb_V2_ComboBox_Style4.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid4.Visibility = Visibility.Hidden;
                }

                if (MainData.Led_Settings[jargb_v2_index].Count >= 5)
                {
                    JargbV2_Basic_Grid5.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port5_Name.Text = JARGB_V2_Data[4].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[4]))
                        {
                            Jargb_V2_ComboBox_Style5.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid5.Visibility = Visibility.Hidden;
                }

                if (MainData.Led_Settings[jargb_v2_index].Count >= 6)
                {
                    JargbV2_Basic_Grid6.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port6_Name.Text = JARGB_V2_Data[5].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[5]))
                        {
                            Jargb_V2_ComboBox_Style6.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid6.Visibility = Visibility.Hidden;
                }

                if (MainData.Led_Settings[jargb_v2_index].Count >= 7)
                {
                    JargbV2_Basic_Grid7.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port7_Name.Text = JARGB_V2_Data[6].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[6]))
                        {
                            Jargb_V2_ComboBox_Style7.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid7.Visibility = Visibility.Hidden;
                }

                if (MainData.Led_Settings[jargb_v2_index].Count >= 8)
                {
                    JargbV2_Basic_Grid8.Visibility = Visibility.Visible;
                    JargbV2_Basic_Port8_Name.Text = JARGB_V2_Data[7].ShowName;
                    for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                    {
                        if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[7]))
                        {
                            Jargb_V2_ComboBox_Style8.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    JargbV2_Basic_Grid8.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Rebuilds the Advanced page's dynamic panel with one UserControl_JARGB_V2_Advanced_Item
        /// per LED entry of the port, after switching the surrounding controls to the layout this
        /// page uses.
        /// </summary>
        private void JARGB_V2_GeneraterAdvanItemUI(int jargb_v2_index)
        {
            // The dynamic panel and scan control are shown while the select-scope canvas and the
            // Select and Magic radio buttons are collapsed.
            JargbV2_Advaned_DynamicGenerate.Visibility = Visibility.Visible;
            Canvas_Advanced_SelectScope.Visibility = Visibility.Collapsed;
            JARGB_V2_Advance_Scan.Visibility = Visibility.Visible;
            RadioButton_Advanced_Select.Visibility = Visibility.Collapsed;
            RadioButton_Advanced_Magic.Visibility = Visibility.Collapsed;
            tbLED.Visibility = Visibility.Visible;
            ComboBox_Device.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Visible;
            JargbV2_Basic_RadioButton.Visibility = Visibility.Visible;
            JargbV2_Advanced_RadioButton.Visibility = Visibility.Visible;

            // Clearing first keeps repeated calls from stacking duplicate items in the panel.
            JargbV2_Advaned_DynamicGenerate.Children.Clear();

            GetJargb_V2_UI_Data();
            // CurrentPartIndex is used here without the -1 fallback used elsewhere, so it must
            // already hold a valid part index.
            if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
            {
                // The loop counts from 1 to the LED count, and JARGB_V2_Data[i - 1] must exist for
                // every i.
                for (int i = 1; i <= MainData.Led_Settings_MB800[jargb_v2_index].Count; i++)
                {
                    // Items 1 to 4 get a first offset of 177 and items 5 and up 177 + 1269 = 1446;
                    // the second offset steps by 128 per column, e.g. item 6 gets 802 + (5 % 4) *
                    // 128 = 930.
                    int top = 177;
                    int left = 802;

                    if (i >= 5)
                    {
                        top += 1269;
                    }

                    left += ((i - 1) % 4) * 128;

                    // Each item gets its LED's name and shape, its zero-based position and false.
                    UserControl_JARGB_V2_Advanced_Item tempItem = new UserControl_JARGB_V2_Advanced_Item(JARGB_V2_Data[i - 1].ShowName, JARGB_V2_Data[i - 1].ShapeType, (i - 1), false);
                    // Thickness takes left, top, right and bottom in that order, so the first
                    // computed value sets the left margin and the second the top margin.
                    tempItem.Margin = new Thickness(top, left, 0, 0);
                    tempItem.VerticalAlignment = VerticalAlignment.Top;
                    tempItem.HorizontalAlignment = HorizontalAlignment.Left;
                    JargbV2_Advaned_DynamicGenerate.Children.Add(tempItem);
                }
            }
            else
            {
                // Same layout as above, with the item count taken from MainData.Led_Settings for
                // chipsets other than NUC126_MB800.
                for (int i = 1; i <= MainData.Led_Settings[jargb_v2_index].Count; i++)
                {
                    int top = 177;
                    int left = 802;

                    if (i >= 5)
                    {
                        top += 1269;
                    }

                    left += ((i - 1) % 4) * 128;

                    UserControl_JARGB_V2_Advanced_Item tempItem = new UserControl_JARGB_V2_Advanced_Item(JARGB_V2_Data[i - 1].ShowName, JARGB_V2_Data[i - 1].ShapeType, (i - 1), false);
                    tempItem.Margin = new Thickness(top, left, 0, 0);
                    tempItem.VerticalAlignment = VerticalAlignment.Top;
                    tempItem.HorizontalAlignment = HorizontalAlignment.Left;
                    JargbV2_Advaned_DynamicGenerate.Children.Add(tempItem);
                }
            }

            
        }
    }
}
