/*
 * Prepares the style controls of the lighting window for one zone or for all-sync mode, and saves
 * which parts use each effect into an INI profile. SetStyleZone and SetZoneAllSync both rebuild
 * ComboBox_Style from resource strings keyed "StringStyle" plus a style name. Each then sets the
 * ComboBox selection and collapses the multi-color panels. SetStyleZone reads the zone's entry in
 * MainData.List_PartItem, registry values under "LED" and, for two device IDs, a Profile_N.cfg
 * file, and it can also refresh the JargbV2 port controls. SaveProfile turns each effect list of
 * part positions into a comma-separated token string and writes one INI section per list, with the
 * StartAllSync registry value emptied at the start. CurrentStyleIndex is shared: both setup
 * methods assign it and SaveProfile stores it.
 */
using System;
using System.Collections.Generic;
using CommonAPI;

namespace UC_Dynamic
{
    partial class MainWindow
    {
        #region SetStyleZone() 設定目前燈區的控制項狀態

        /// <summary>
        /// Loads the zone at position index in MainData.List_PartItem into the controls and records
        /// it in CurrentPartIndex and CurrentStyleIndex. The work runs in a fixed order: slider
        /// ranges and values, collapsing the multi-color panels, rebuilding ComboBox_Style,
        /// choosing its selection, and finally the JargbV2 port controls when
        /// MainData.bSupportJargbV2 is true. index must be a valid position in
        /// MainData.List_PartItem, because every step reads that entry directly.
        /// </summary>
        public void SetStyleZone(int index)
        {
            CurrentPartIndex = index;
            // CurrentStyleIndex always takes the zone's saved StyleSelectIndex here. However, only
            // the general branch further down copies it into ComboBox_Style; the two device-ID
            // cases read their selection from the profile file instead.
            CurrentStyleIndex = MainData.List_PartItem[index].StyleSelectIndex;

            // 是否隱藏 速度
            Slider_Speed.Visibility = (MainData.List_PartItem[index].Speed[0] == 0) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;

            // 是否隱藏 亮度
            Slider_Brightness.Visibility = (MainData.List_PartItem[index].Brightness[0] == 0) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;

            // 設定 速度 Slider 最大值
            if (MainData.List_PartItem[index].Speed[0] > 0)
            {
                // Speed and Brightness each hold the maximum in element 0 and the current value in
                // element 1. A maximum of 0 collapses the slider above and also leaves the
                // slider's previous Maximum in place. For example, Speed = {5, 3} shows the speed
                // slider with a maximum of 5 and a value of 3.
                Slider_Speed._slider.Maximum = MainData.List_PartItem[index].Speed[0];
            }

            // 設定 亮度 Slider 最大值
            if (MainData.List_PartItem[index].Brightness[0] > 0)
            {
                Slider_Brightness._slider.Maximum = MainData.List_PartItem[index].Brightness[0];
            }

            // Element-1 values are pushed even when a slider was just collapsed, so a hidden
            // slider still carries this zone's value.
            Slider_Speed.SetFeedBackValue(MainData.List_PartItem[index].Speed[1]);
            Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[index].Brightness[1]);

            // Fade-out is set to 1 for every zone rather than being restored from the zone's data.
            Slider_FadeOut.SetFeedBackValue(1);

            // These five multi-color panels start collapsed for every zone; nothing later in this
            // method makes them visible again.
            canMultiColors.Visibility = System.Windows.Visibility.Collapsed;
            MultiColorAll.Visibility = System.Windows.Visibility.Collapsed;
            lblCAll.Visibility = System.Windows.Visibility.Collapsed;
            canCPUTemp_MultiColors.Visibility = System.Windows.Visibility.Collapsed;
            canVGAOff_MultiSelect.Visibility = System.Windows.Visibility.Collapsed;

            // Clearing drops the previous zone's entries. Each branch below adds display names
            // looked up as "StringStyle" plus the style name. TryFindResource yields null when
            // that resource key does not exist.
            ComboBox_Style.Items.Clear();

            // 依照 Style List 內容增加 ComboBox_Style 的項目
            string strShowName = "";
            string strStyle = "";
            // For this device ID the item list comes from the Class_PerKey style enums, not from
            // the zone's own Style list.
            if (MainData.List_PartItem[index].MainDevice == "VID_1462&PID_1565")
            {
                // Called immediately before Class_PerKey.FW_Version is compared, so the enum
                // choice below sees whatever state this call leaves.
                Multimedia.Device_PerKey.Get_FWVer();

                // Firmware version 6 and above uses the V6 enum, and older firmware uses the
                // original enum. Enum.GetValues returns the values in ascending order of their
                // underlying value, and that order becomes the item order. A stored index
                // therefore points into whichever of the two lists was built.
                if (Class_PerKey.FW_Version >= 6)
                {
                    foreach (Class_PerKey.Enum_ComboBox_LED_Style_V6 item in Enum.GetValues(typeof(Class_PerKey.Enum_ComboBox_LED_Style_V6)))
                    {
                        strStyle = item.ToString();
                        strShowName = (string)MainData.main_entry.TryFindResource("StringStyle" + strStyle);
                        ComboBox_Style.Items.Add(strShowName);
                    }
                }
                else
                {
                    foreach (Class_PerKey.Enum_ComboBox_LED_Style item in Enum.GetValues(typeof(Class_PerKey.Enum_ComboBox_LED_Style)))
                    {
                        strStyle = item.ToString();
                        strShowName = (string)MainData.main_entry.TryFindResource("StringStyle" + strStyle);
                        ComboBox_Style.Items.Add(strShowName);
                    }
                }
            }
            else
            {
                // Every other device lists its zone's Style entries in order, so item i
                // corresponds to Style[i] and StyleSelectIndex applies to it directly.
                for (int i = 0; i < MainData.List_PartItem[index].Style.Count; i++)
                {
                    strStyle = MainData.List_PartItem[index].Style[i].ToString();
                    strShowName = (string)MainData.main_entry.TryFindResource("StringStyle" + strStyle);
                    ComboBox_Style.Items.Add(strShowName);
                }
            }

            // The director entry is appended after all style items. This happens only for these
            // two chipsets, only when CheckIsI600 returns true or MainData.SupportMixEffect is
            // set, and only while bSelectAllSwitchChecked is on.
            if ((
                    (MainData.List_PartItem[index].Chipest[0] == EnumChipest.NUC126_Z490) ||
                    (MainData.List_PartItem[index].Chipest[0] == EnumChipest.NUC126_7D26)
                ) &&
                (CheckIsI600() || MainData.SupportMixEffect)
               )
            {
                if (bSelectAllSwitchChecked)
                {
                    ComboBox_Style.Items.Add((string)MainData.main_entry.TryFindResource("StringLabelDirector"));
                }
            }

            // Set when the director entry gets selected, so that the usual selection logic below
            // is skipped.
            bool bMixEffectSelected = false;

            // This repeats the append condition and adds the registry flag. Because the director
            // entry was appended under the same condition, Items.Count - 1 always points at it
            // here. The registry value must equal the exact string "True".
            if ((
                    (MainData.List_PartItem[index].Chipest[0] == EnumChipest.NUC126_Z490) ||
                    (MainData.List_PartItem[index].Chipest[0] == EnumChipest.NUC126_7D26)
                ) &&
                (CheckIsI600() || MainData.SupportMixEffect)
               )
            {
                if (bSelectAllSwitchChecked && MainData.GetRegKey("LED", "MB_MixEffectSelected") == "True")
                {
                    ComboBox_Style.SelectedIndex = ComboBox_Style.Items.Count - 1;
                    bMixEffectSelected = true;
                }
            }

            if (!bMixEffectSelected)
            {
                // These two device IDs take their selection from the active profile file rather
                // than from CurrentStyleIndex.
                if ((MainData.List_PartItem[index].MainDevice == "VID_1462&PID_1565") ||
                    (MainData.List_PartItem[index].MainDevice == "VID_1462&PID_1601")
                    )
                {
                    // 若是 CurrentProfileIndex 在 Quick Style 情況切換時機為 -1 (未知) 時為 0或是先前的記錄
                    // 若是 CurrentProfileIndex 在 Quick Style 情況切換時機為 > 0  時為對應的 Profile_x.cfg 記錄

                    // 設定防呆機制，小於等於 0 時不作用
                    if (CurrentProfileIndex <= 0)
                    {
                        // Returning here skips both the INI read and the whole JargbV2 section at
                        // the end of the method. ComboBox_Style keeps its rebuilt items, but this
                        // method assigns it no index.
                        return;
                    }

                    // The file name is built from the profile number. For example,
                    // CurrentProfileIndex 3 opens "Profile_3.cfg".
                    Class_INI ini_file = new Class_INI("Profile_" + CurrentProfileIndex.ToString() + ".cfg");

                    switch (MainData.List_PartItem[index].MainDevice)
                    {
                        case "VID_1462&PID_1565":
                            // The section is the device ID and the key is StyleSelectIndex. A
                            // missing key falls back to "5", because (0x05).ToString() gives "5".
                            // Convert.ToInt32 throws a FormatException if the stored text is not
                            // an integer.
                            ComboBox_Style.SelectedIndex = Convert.ToInt32(ini_file.IniReadValue(MainData.List_PartItem[index].MainDevice, "StyleSelectIndex", (0x05).ToString()));
                            break;

                        case "VID_1462&PID_1601":
                            // This device falls back to index 2 when the key is missing.
                            ComboBox_Style.SelectedIndex = Convert.ToInt32(ini_file.IniReadValue(MainData.List_PartItem[index].MainDevice, "StyleSelectIndex", "2"));
                            break;
                    }
                }
                else
                {
                    // All other devices use the StyleSelectIndex captured at the start of the
                    // method.
                    ComboBox_Style.SelectedIndex = CurrentStyleIndex;
                }
            }

            if (MainData.bSupportJargbV2.Equals(true))
            {
                // 對於 JRAINBOW, JRAINBOW2 需要有特殊的 SetStyleZone
                JargbV2_canCPUTemp_MultiColors.Visibility = System.Windows.Visibility.Collapsed;

                // On the JargbV2 sliders, a brightness or speed value of zero or below is replaced
                // by 1. The main sliders above take element 1 unchanged.
                if (MainData.List_PartItem[index].Brightness[1] > 0)
                {
                    JargbV2_Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[index].Brightness[1]);
                }
                else
                {
                    JargbV2_Slider_Brightness.SetFeedBackValue(1);
                }

                if (MainData.List_PartItem[index].Speed[1] > 0)
                {
                    JargbV2_Slider_Speed.SetFeedBackValue(MainData.List_PartItem[index].Speed[1]);
                }
                else
                {
                    JargbV2_Slider_Speed.SetFeedBackValue(1);
                }

                int SelectIndex1 = 0;
                string JargbV2_Cur_Zone_Device_Name = string.Empty;

                // The device name comes from the item at ComboBox_Device.SelectedIndex, not from
                // the index argument. When that position is not below the list count, the name
                // stays empty and neither the Gen1 nor the Gen2 controls are touched.
                SelectIndex1 = ComboBox_Device.SelectedIndex;

                if (MainData.List_PartItem.Count > SelectIndex1)
                {
                    JargbV2_Cur_Zone_Device_Name = MainData.List_PartItem[SelectIndex1].ShowName;
                }

                // 針對 JARGB V2, V2_1, V2_2, V2_3 的 Part 類型中要啟用能夠進行設定的跑馬燈接頭 (Port) 陣列
                if (JargbV2_Cur_Zone_Device_Name.Contains("JRAINBOW") || JargbV2_Cur_Zone_Device_Name.Contains("JARGB_V2_"))
                {
                    // 使用 Gen1 的 GUI 顯示時，重建下拉式選單項目列表
                    if (JargbV2_Basic_Gen1_Grid.Visibility.Equals(System.Windows.Visibility.Visible))
                    {
                        // The Gen1 view lists every Style entry without filtering, so
                        // StyleSelectIndex maps straight onto its items.
                        Jargb_V2_Gen1_ComboBox_Style.Items.Clear();

                        for (int i = 0; i < MainData.List_PartItem[SelectIndex1].Style.Count; i++)
                        {
                            strStyle = MainData.List_PartItem[SelectIndex1].Style[i].ToString();
                            strShowName = (string)MainData.main_entry.TryFindResource("StringStyle" + strStyle);
                            Jargb_V2_Gen1_ComboBox_Style.Items.Add(strShowName);
                        }

                        Jargb_V2_Gen1_ComboBox_Style.SelectedIndex = MainData.List_PartItem[SelectIndex1].StyleSelectIndex;
                    }
                    else if (JargbV2_Basic_Gen2_Grid.Visibility.Equals(System.Windows.Visibility.Visible))
                    {
                        // GenDigit selects which registry key holds the saved port settings. For
                        // example, "JARGB_V2_3" contains neither "V2_1" nor "V2_2" but does
                        // contain "V2_3", which gives 3 and the key "MB_JARGB_V2_Basic3". A
                        // JRAINBOW name contains none of the three and gets 1.
                        int GenDigit = 1;

                        if (JargbV2_Cur_Zone_Device_Name.Contains("V2_1"))
                        {
                            GenDigit = 1;
                        }
                        else
                        {
                            if (JargbV2_Cur_Zone_Device_Name.Contains("V2_2"))
                            {
                                GenDigit = 2;
                            }
                            else
                            {
                                if (JargbV2_Cur_Zone_Device_Name.Contains("V2_3"))
                                {
                                    GenDigit = 3;
                                }
                                else
                                {
                                    GenDigit = 1;
                                }
                            }
                        }

                        // 取得登錄值，並分解成對應的 8 個 Port 值陣列
                        string _regString = MainData.GetRegKey("LED", "MB_JARGB_V2_Basic" + GenDigit.ToString());

                        // The parse runs before the port selections are compared with
                        // MainData.JargbV2_Gen2_Basic_Style in the loop below, so this order must
                        // be kept.
                        JARGB_V2_Parser_Basic_SaveDataReg(_regString);

                        // The eight port lists and the Gen1 list are all cleared together. Each
                        // list then has no selection until the matching loop below assigns one.
                        Jargb_V2_ComboBox_Style1.Items.Clear();
                        Jargb_V2_ComboBox_Style2.Items.Clear();
                        Jargb_V2_ComboBox_Style3.Items.Clear();
                        Jargb_V2_ComboBox_Style4.Items.Clear();
                        Jargb_V2_ComboBox_Style5.Items.Clear();
                        Jargb_V2_ComboBox_Style6.Items.Clear();
                        Jargb_V2_ComboBox_Style7.Items.Clear();
                        Jargb_V2_ComboBox_Style8.Items.Clear();
                        Jargb_V2_Gen1_ComboBox_Style.Items.Clear();

                        for (int i = 0; i < MainData.List_PartItem[SelectIndex1].Style.Count; i++)
                        {
                            strStyle = MainData.List_PartItem[SelectIndex1].Style[i].ToString();
                            strShowName = (string)MainData.main_entry.TryFindResource("StringStyle" + strStyle);

                            // These six style names go only into the Gen1 list, and every other
                            // style goes into all nine lists. Port list positions therefore skip
                            // those six. For example, with Style = {Static, Flame, Breathing},
                            // each port list holds Static at 0 and Breathing at 1, while the Gen1
                            // list holds all three.
                            if (strStyle.Equals("Flame") || strStyle.Equals("CPUTemp") || strStyle.Equals("MusicConcert") || strStyle.Equals("MusicMusic") || strStyle.Equals("MusicRecreation") || strStyle.Equals("Weather"))
                            {
                                // 這些特效只加入 Gen1 的 ComboBox，略過各 Port 的 ComboBox
                                Jargb_V2_Gen1_ComboBox_Style.Items.Add(strShowName);
                            }
                            else
                            {
                                Jargb_V2_ComboBox_Style1.Items.Add(strShowName);
                                Jargb_V2_ComboBox_Style2.Items.Add(strShowName);
                                Jargb_V2_ComboBox_Style3.Items.Add(strShowName);
                                Jargb_V2_ComboBox_Style4.Items.Add(strShowName);
                                Jargb_V2_ComboBox_Style5.Items.Add(strShowName);
                                Jargb_V2_ComboBox_Style6.Items.Add(strShowName);
                                Jargb_V2_ComboBox_Style7.Items.Add(strShowName);
                                Jargb_V2_ComboBox_Style8.Items.Add(strShowName);
                                Jargb_V2_Gen1_ComboBox_Style.Items.Add(strShowName);
                            }
                        }

                        // The loop uses i directly as a port ComboBox index. Positions line up
                        // only when listJargbV2BasicStyleString holds styles in the same order as
                        // the filtered port items built above. A port whose stored style matches
                        // no entry keeps no selection. If a string appears twice, the later
                        // position wins because the loop runs through the whole list.
                        for (int i = 0; i < listJargbV2BasicStyleString.Count; i++)
                        {
                            if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[0]))
                            {
                                Jargb_V2_ComboBox_Style1.SelectedIndex = i;
                            }

                            if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[1]))
                            {
                                Jargb_V2_ComboBox_Style2.SelectedIndex = i;
                            }

                            if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[2]))
                            {
                                Jargb_V2_ComboBox_Style3.SelectedIndex = i;
                            }

                            if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[3]))
                            {
                                Jargb_V2_ComboBox_Style4.SelectedIndex = i;
                            }

                            if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[4]))
                            {
                                Jargb_V2_ComboBox_Style5.SelectedIndex = i;
                            }

                            if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[5]))
                            {
                                Jargb_V2_ComboBox_Style6.SelectedIndex = i;
                            }

                            if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[6]))
                            {
                                Jargb_V2_ComboBox_Style7.SelectedIndex = i;
                            }

                            if (listJargbV2BasicStyleString[i].Equals(MainData.JargbV2_Gen2_Basic_Style[7]))
                            {
                                Jargb_V2_ComboBox_Style8.SelectedIndex = i;
                            }
                        }
                    } // end else if
                } // end if
            } // end if
        }

        #endregion SetStyleZone() 設定目前燈區的控制項狀態

        #region SetZoneAllSync() 設定目前燈區的控制項狀態 - 燈區一致

        /// <summary>
        /// Switches the style controls to all-sync mode, where one setting covers every zone. The
        /// item list comes from listAllSyncStyles instead of a part's Style list.
        /// CurrentStyleIndex, the selection and the palette's R, G and B text all come from the
        /// CurrentAllSync fields. CurrentPartIndex is left unchanged. Speed and brightness sliders
        /// are collapsed whatever the style. Unlike SetStyleZone, this method leaves
        /// canCPUTemp_MultiColors as it is.
        /// </summary>
        public void SetZoneAllSync()
        {
            CurrentStyleIndex = CurrentAllSyncStyleIndex;
            ComboBox_Style.Items.Clear();

            // 依照 Style List 內容增加 ComboBox_Style 的項目
            string strShowName = "";
            string strStyle = "";

            // listAllSyncStyles already holds plain style names, so each one is used directly as
            // the resource key suffix without a ToString conversion.
            for (int i = 0; i < listAllSyncStyles.Count; i++)
            {
                strStyle = listAllSyncStyles[i];
                strShowName = (string)MainData.main_entry.TryFindResource("StringStyle" + strStyle);
                ComboBox_Style.Items.Add(strShowName);
            }

            // CurrentAllSyncStyleIndex is read as a position in listAllSyncStyles, because that
            // list alone filled the items.
            ComboBox_Style.SelectedIndex = CurrentAllSyncStyleIndex;

            // The stored all-sync color is written only into the palette's three text fields; no
            // other palette call is made here.
            ColorPalette.Text_ColorR.Text = CurrentAllSyncR.ToString();
            ColorPalette.Text_ColorG.Text = CurrentAllSyncG.ToString();
            ColorPalette.Text_ColorB.Text = CurrentAllSyncB.ToString();

            Slider_Speed.Visibility = System.Windows.Visibility.Collapsed;
            Slider_Brightness.Visibility = System.Windows.Visibility.Collapsed;

            canMultiColors.Visibility = System.Windows.Visibility.Collapsed;
            MultiColorAll.Visibility = System.Windows.Visibility.Collapsed;
            lblCAll.Visibility = System.Windows.Visibility.Collapsed;
            canVGAOff_MultiSelect.Visibility = System.Windows.Visibility.Collapsed;
        }

        #endregion SetZoneAllSync() 設定目前燈區的控制項狀態 - 燈區一致

        #region SaveProfile(string filename) - 儲存 Profile 記錄

        /// <summary>
        /// Writes which parts use each effect into the INI file filename, using one section per
        /// effect list with a ListString key. With bProfile true it also stores the palette's
        /// current color, the eight color blocks and CurrentStyleIndex. With bProfile false only
        /// the effect sections are written. StartAllSync in the registry is emptied first and set
        /// to "1" only after a save to "ML3.cfg".
        /// </summary>
        public void SaveProfile(string filename, bool bProfile = true)
        {
            Class_INI ini_file = new Class_INI(filename);

            // This is emptied before any INI write, so the key holds an empty string while the
            // sections are written. Only the ML3.cfg case at the end sets it back.
            MainData.SetRegKey("LED", "StartAllSync", "", Microsoft.Win32.RegistryValueKind.String);

            string ListStrings = "";

            if (bProfile)
            {
                ini_file.IniWriteValue("ColorPalette", "Current_R", ColorPalette.GetCurrentRGB[0].ToString());
                ini_file.IniWriteValue("ColorPalette", "Current_G", ColorPalette.GetCurrentRGB[1].ToString());
                ini_file.IniWriteValue("ColorPalette", "Current_B", ColorPalette.GetCurrentRGB[2].ToString());

                // Array_ColorBlock must hold at least eight entries with at least three components
                // each. Block i is stored under the keys "Block" + i + "_R", "_G" and "_B".
                for (int i = 0; i < 8; i++)
                {
                    ini_file.IniWriteValue("ColorPalette", "Block" + i.ToString() + "_R", Array_ColorBlock[i][0].ToString());
                    ini_file.IniWriteValue("ColorPalette", "Block" + i.ToString() + "_G", Array_ColorBlock[i][1].ToString());
                    ini_file.IniWriteValue("ColorPalette", "Block" + i.ToString() + "_B", Array_ColorBlock[i][2].ToString());
                }

                // A full profile save also disables palette selection 4 as a side effect; a
                // non-profile save leaves it unchanged.
                ColorPalette.SetSelectionEnable(4, false);
            }

            // 儲存 List_Off
            ListStrings = "";
            // Each entry of list_Off is a position in MainData.List_PartItem, encoded by the first
            // rule that matches. A type containing "V" gives the device ID, "|" and element 1 of
            // ExtendParameter1. A type containing "S01" gives "SLI". A type exactly equal to "T0E"
            // gives the device ID, "|" and the position itself. A position at or past the list
            // count gives "ABLdevice". Anything else gives the device ID alone. Every list below
            // uses the same rules.
            for (int i = 0; i < list_Off.Count; i++)
            {
                // The "V" test runs first, so a type containing both "V" and "S01" takes the "V"
                // form.
                if ((list_Off[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Off[i]].ItemType.IndexOf("V") > -1))
                {
                    // For these parts ExtendParameter1 must be a List<int> with at least two
                    // elements; otherwise the cast or the index access throws.
                    ListStrings += MainData.List_PartItem[list_Off[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Off[i]].ExtendParameter1)[1].ToString() + ",";
                }
                else if ((list_Off[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Off[i]].ItemType.IndexOf("S01") > -1))
                {
                    ListStrings += "SLI" + ",";
                }
                else if ((list_Off[i] < MainData.List_PartItem.Count) && MainData.List_PartItem[list_Off[i]].ItemType.Equals("T0E"))
                {
                    #region 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice

                    // The written number is the part's position in MainData.List_PartItem, so the
                    // token only identifies the same part while the list keeps the same order.
                    ListStrings += MainData.List_PartItem[list_Off[i]].MainDevice + "|" + list_Off[i].ToString() + ",";

                    #endregion 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice
                }
                else if (list_Off[i] >= MainData.List_PartItem.Count)
                {
                    // Every position beyond the part list becomes the same "ABLdevice" token, so
                    // which position it was is not kept.
                    ListStrings += "ABLdevice" + ",";
                }
                else
                {
                    ListStrings += MainData.List_PartItem[list_Off[i]].MainDevice + ",";
                }
            }

            // This removes the trailing comma. For example, with five parts and list_Off = {0, 2,
            // 7}, where part 0 has type "T0E" and device "A" and part 2 is plain with device "B",
            // the loop builds "A|0,B,ABLdevice," and this step trims it to "A|0,B,ABLdevice". An
            // empty list writes an empty string.
            if (ListStrings != "")
            {
                ListStrings = ListStrings.Substring(0, ListStrings.Length - 1);
            }

            ini_file.IniWriteValue("list_Off", "ListString", ListStrings);

            // 儲存 list_NoAnimation
            ListStrings = "";
            // list_NoAnimation uses the same encoding. Its section also stores the effect's color
            // as ColorR, ColorG and ColorB.
            for (int i = 0; i < list_NoAnimation.Count; i++)
            {
                if ((list_NoAnimation[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_NoAnimation[i]].ItemType.IndexOf("V") > -1))
                {
                    ListStrings += MainData.List_PartItem[list_NoAnimation[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_NoAnimation[i]].ExtendParameter1)[1].ToString() + ",";
                }
                else if ((list_NoAnimation[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_NoAnimation[i]].ItemType.IndexOf("S01") > -1))
                {
                    ListStrings += "SLI" + ",";
                }
                else if ((list_NoAnimation[i] < MainData.List_PartItem.Count) && MainData.List_PartItem[list_NoAnimation[i]].ItemType.Equals("T0E"))
                {
                    #region 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice

                    ListStrings += MainData.List_PartItem[list_NoAnimation[i]].MainDevice + "|" + list_NoAnimation[i].ToString() + ",";

                    #endregion 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice
                }
                else if (list_NoAnimation[i] >= MainData.List_PartItem.Count)
                {
                    ListStrings += "ABLdevice" + ",";
                }
                else
                {
                    ListStrings += MainData.List_PartItem[list_NoAnimation[i]].MainDevice + ",";
                }
            }

            if (ListStrings != "")
            {
                ListStrings = ListStrings.Substring(0, ListStrings.Length - 1);
            }

            ini_file.IniWriteValue("list_NoAnimation", "ListString", ListStrings);
            ini_file.IniWriteValue("list_NoAnimation", "ColorR", NoAnimation_R.ToString());
            ini_file.IniWriteValue("list_NoAnimation", "ColorG", NoAnimation_G.ToString());
            ini_file.IniWriteValue("list_NoAnimation", "ColorB", NoAnimation_B.ToString());

            // 儲存 list_Breathing
            ListStrings = "";
            // The Breathing, Flashing, Marquee and Music sections each store their own RGB keys.
            // The Rainbow, ColorShift, Lapped, Sequence, Movie and CPUTemp sections store only the
            // part list.
            for (int i = 0; i < list_Breathing.Count; i++)
            {
                if ((list_Breathing[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Breathing[i]].ItemType.IndexOf("V") > -1))
                {
                    ListStrings += MainData.List_PartItem[list_Breathing[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Breathing[i]].ExtendParameter1)[1].ToString() + ",";
                }
                else if ((list_Breathing[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Breathing[i]].ItemType.IndexOf("S01") > -1))
                {
                    ListStrings += "SLI" + ",";
                }
                else if ((list_Breathing[i] < MainData.List_PartItem.Count) && MainData.List_PartItem[list_Breathing[i]].ItemType.Equals("T0E"))
                {
                    #region 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice

                    ListStrings += MainData.List_PartItem[list_Breathing[i]].MainDevice + "|" + list_Breathing[i].ToString() + ",";

                    #endregion 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice
                }
                else if (list_Breathing[i] >= MainData.List_PartItem.Count)
                {
                    ListStrings += "ABLdevice" + ",";
                }
                else
                {
                    ListStrings += MainData.List_PartItem[list_Breathing[i]].MainDevice + ",";
                }
            }

            if (ListStrings != "")
            {
                ListStrings = ListStrings.Substring(0, ListStrings.Length - 1);
            }

            ini_file.IniWriteValue("list_Breathing", "ListString", ListStrings);
            ini_file.IniWriteValue("list_Breathing", "ColorR", Breathing_R.ToString());
            ini_file.IniWriteValue("list_Breathing", "ColorG", Breathing_G.ToString());
            ini_file.IniWriteValue("list_Breathing", "ColorB", Breathing_B.ToString());

            // 儲存 list_Flashing
            ListStrings = "";
            // The Flashing list uses the same tokens, and its color keys follow below.
            for (int i = 0; i < list_Flashing.Count; i++)
            {
                if ((list_Flashing[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Flashing[i]].ItemType.IndexOf("V") > -1))
                {
                    ListStrings += MainData.List_PartItem[list_Flashing[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Flashing[i]].ExtendParameter1)[1].ToString() + ",";
                }
                else if ((list_Flashing[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Flashing[i]].ItemType.IndexOf("S01") > -1))
                {
                    ListStrings += "SLI" + ",";
                }
                else if ((list_Flashing[i] < MainData.List_PartItem.Count) && MainData.List_PartItem[list_Flashing[i]].ItemType.Equals("T0E"))
                {
                    #region 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice

                    ListStrings += MainData.List_PartItem[list_Flashing[i]].MainDevice + "|" + list_Flashing[i].ToString() + ",";

                    #endregion 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice
                }
                else if (list_Flashing[i] >= MainData.List_PartItem.Count)
                {
                    ListStrings += "ABLdevice" + ",";
                }
                else
                {
                    ListStrings += MainData.List_PartItem[list_Flashing[i]].MainDevice + ",";
                }
            }

            if (ListStrings != "")
            {
                ListStrings = ListStrings.Substring(0, ListStrings.Length - 1);
            }

            ini_file.IniWriteValue("list_Flashing", "ListString", ListStrings);
            ini_file.IniWriteValue("list_Flashing", "ColorR", Flashing_R.ToString());
            ini_file.IniWriteValue("list_Flashing", "ColorG", Flashing_G.ToString());
            ini_file.IniWriteValue("list_Flashing", "ColorB", Flashing_B.ToString());

            // 儲存 list_Marquee
            ListStrings = "";
            // The Marquee list uses the same tokens, with its own ColorR, ColorG and ColorB keys.
            for (int i = 0; i < list_Marquee.Count; i++)
            {
                if ((list_Marquee[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Marquee[i]].ItemType.IndexOf("V") > -1))
                {
                    ListStrings += MainData.List_PartItem[list_Marquee[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Marquee[i]].ExtendParameter1)[1].ToString() + ",";
                }
                else if ((list_Marquee[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Marquee[i]].ItemType.IndexOf("S01") > -1))
                {
                    ListStrings += "SLI" + ",";
                }
                else if ((list_Marquee[i] < MainData.List_PartItem.Count) && MainData.List_PartItem[list_Marquee[i]].ItemType.Equals("T0E"))
                {
                    #region 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice

                    ListStrings += MainData.List_PartItem[list_Marquee[i]].MainDevice + "|" + list_Marquee[i].ToString() + ",";

                    #endregion 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice
                }
                else if (list_Marquee[i] >= MainData.List_PartItem.Count)
                {
                    ListStrings += "ABLdevice" + ",";
                }
                else
                {
                    ListStrings += MainData.List_PartItem[list_Marquee[i]].MainDevice + ",";
                }
            }

            if (ListStrings != "")
            {
                ListStrings = ListStrings.Substring(0, ListStrings.Length - 1);
            }

            ini_file.IniWriteValue("list_Marquee", "ListString", ListStrings);
            ini_file.IniWriteValue("list_Marquee", "ColorR", Marquee_R.ToString());
            ini_file.IniWriteValue("list_Marquee", "ColorG", Marquee_G.ToString());
            ini_file.IniWriteValue("list_Marquee", "ColorB", Marquee_B.ToString());

            // 儲存 list_Rainbow
            ListStrings = "";
            // The Rainbow section stores only the ListString key; it writes no color values.
            for (int i = 0; i < list_Rainbow.Count; i++)
            {
                if ((list_Rainbow[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Rainbow[i]].ItemType.IndexOf("V") > -1))
                {
                    ListStrings += MainData.List_PartItem[list_Rainbow[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Rainbow[i]].ExtendParameter1)[1].ToString() + ",";
                }
                else if ((list_Rainbow[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Rainbow[i]].ItemType.IndexOf("S01") > -1))
                {
                    ListStrings += "SLI" + ",";
                }
                else if ((list_Rainbow[i] < MainData.List_PartItem.Count) && MainData.List_PartItem[list_Rainbow[i]].ItemType.Equals("T0E"))
                {
                    #region 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice

                    ListStrings += MainData.List_PartItem[list_Rainbow[i]].MainDevice + "|" + list_Rainbow[i].ToString() + ",";

                    #endregion 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice
                }
                else if (list_Rainbow[i] >= MainData.List_PartItem.Count)
                {
                    ListStrings += "ABLdevice" + ",";
                }
                else
                {
                    ListStrings += MainData.List_PartItem[list_Rainbow[i]].MainDevice + ",";
                }
            }

            if (ListStrings != "")
            {
                ListStrings = ListStrings.Substring(0, ListStrings.Length - 1);
            }

            ini_file.IniWriteValue("list_Rainbow", "ListString", ListStrings);

            // 儲存 list_ColorShift
            ListStrings = "";
            // The ColorShift section stores only the part list, with the same encoding.
            for (int i = 0; i < list_ColorShift.Count; i++)
            {
                if ((list_ColorShift[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_ColorShift[i]].ItemType.IndexOf("V") > -1))
                {
                    ListStrings += MainData.List_PartItem[list_ColorShift[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_ColorShift[i]].ExtendParameter1)[1].ToString() + ",";
                }
                else if ((list_ColorShift[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_ColorShift[i]].ItemType.IndexOf("S01") > -1))
                {
                    ListStrings += "SLI" + ",";
                }
                else if ((list_ColorShift[i] < MainData.List_PartItem.Count) && MainData.List_PartItem[list_ColorShift[i]].ItemType.Equals("T0E"))
                {
                    #region 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice

                    ListStrings += MainData.List_PartItem[list_ColorShift[i]].MainDevice + "|" + list_ColorShift[i].ToString() + ",";

                    #endregion 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice
                }
                else if (list_ColorShift[i] >= MainData.List_PartItem.Count)
                {
                    ListStrings += "ABLdevice" + ",";
                }
                else
                {
                    ListStrings += MainData.List_PartItem[list_ColorShift[i]].MainDevice + ",";
                }
            }

            if (ListStrings != "")
            {
                ListStrings = ListStrings.Substring(0, ListStrings.Length - 1);
            }

            ini_file.IniWriteValue("list_ColorShift", "ListString", ListStrings);

            // 儲存 list_Lapped
            ListStrings = "";
            // The Lapped section stores only the part list, with the same encoding.
            for (int i = 0; i < list_Lapped.Count; i++)
            {
                if ((list_Lapped[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Lapped[i]].ItemType.IndexOf("V") > -1))
                {
                    ListStrings += MainData.List_PartItem[list_Lapped[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Lapped[i]].ExtendParameter1)[1].ToString() + ",";
                }
                else if ((list_Lapped[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Lapped[i]].ItemType.IndexOf("S01") > -1))
                {
                    ListStrings += "SLI" + ",";
                }
                else if ((list_Lapped[i] < MainData.List_PartItem.Count) && MainData.List_PartItem[list_Lapped[i]].ItemType.Equals("T0E"))
                {
                    #region 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice

                    ListStrings += MainData.List_PartItem[list_Lapped[i]].MainDevice + "|" + list_Lapped[i].ToString() + ",";

                    #endregion 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice
                }
                else if (list_Lapped[i] >= MainData.List_PartItem.Count)
                {
                    ListStrings += "ABLdevice" + ",";
                }
                else
                {
                    ListStrings += MainData.List_PartItem[list_Lapped[i]].MainDevice + ",";
                }
            }

            if (ListStrings != "")
            {
                ListStrings = ListStrings.Substring(0, ListStrings.Length - 1);
            }

            ini_file.IniWriteValue("list_Lapped", "ListString", ListStrings);

            // 儲存 list_Sequence
            ListStrings = "";
            // The Sequence section stores only the part list, with the same encoding.
            for (int i = 0; i < list_Sequence.Count; i++)
            {
                if ((list_Sequence[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Sequence[i]].ItemType.IndexOf("V") > -1))
                {
                    ListStrings += MainData.List_PartItem[list_Sequence[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Sequence[i]].ExtendParameter1)[1].ToString() + ",";
                }
                else if ((list_Sequence[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Sequence[i]].ItemType.IndexOf("S01") > -1))
                {
                    ListStrings += "SLI" + ",";
                }
                else if ((list_Sequence[i] < MainData.List_PartItem.Count) && MainData.List_PartItem[list_Sequence[i]].ItemType.Equals("T0E"))
                {
                    #region 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice

                    ListStrings += MainData.List_PartItem[list_Sequence[i]].MainDevice + "|" + list_Sequence[i].ToString() + ",";

                    #endregion 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice
                }
                else if (list_Sequence[i] >= MainData.List_PartItem.Count)
                {
                    ListStrings += "ABLdevice" + ",";
                }
                else
                {
                    ListStrings += MainData.List_PartItem[list_Sequence[i]].MainDevice + ",";
                }
            }

            if (ListStrings != "")
            {
                ListStrings = ListStrings.Substring(0, ListStrings.Length - 1);
            }

            ini_file.IniWriteValue("list_Sequence", "ListString", ListStrings);

            // 儲存 list_Music
            ListStrings = "";
            // The Music list uses the same tokens and is followed by its own RGB keys.
            for (int i = 0; i < list_Music.Count; i++)
            {
                if ((list_Music[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Music[i]].ItemType.IndexOf("V") > -1))
                {
                    ListStrings += MainData.List_PartItem[list_Music[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Music[i]].ExtendParameter1)[1].ToString() + ",";
                }
                else if ((list_Music[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Music[i]].ItemType.IndexOf("S01") > -1))
                {
                    ListStrings += "SLI" + ",";
                }
                else if ((list_Music[i] < MainData.List_PartItem.Count) && MainData.List_PartItem[list_Music[i]].ItemType.Equals("T0E"))
                {
                    #region 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice

                    ListStrings += MainData.List_PartItem[list_Music[i]].MainDevice + "|" + list_Music[i].ToString() + ",";

                    #endregion 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice
                }
                else if (list_Music[i] >= MainData.List_PartItem.Count)
                {
                    ListStrings += "ABLdevice" + ",";
                }
                else
                {
                    ListStrings += MainData.List_PartItem[list_Music[i]].MainDevice + ",";
                }
            }

            if (ListStrings != "")
            {
                ListStrings = ListStrings.Substring(0, ListStrings.Length - 1);
            }

            ini_file.IniWriteValue("list_Music", "ListString", ListStrings);
            ini_file.IniWriteValue("list_Music", "ColorR", Music_R.ToString());
            ini_file.IniWriteValue("list_Music", "ColorG", Music_G.ToString());
            ini_file.IniWriteValue("list_Music", "ColorB", Music_B.ToString());

            // 儲存 list_Movie
            ListStrings = "";
            // The Movie section stores only the part list, with the same encoding.
            for (int i = 0; i < list_Movie.Count; i++)
            {
                if ((list_Movie[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Movie[i]].ItemType.IndexOf("V") > -1))
                {
                    ListStrings += MainData.List_PartItem[list_Movie[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Movie[i]].ExtendParameter1)[1].ToString() + ",";
                }
                else if ((list_Movie[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Movie[i]].ItemType.IndexOf("S01") > -1))
                {
                    ListStrings += "SLI" + ",";
                }
                else if ((list_Movie[i] < MainData.List_PartItem.Count) && MainData.List_PartItem[list_Movie[i]].ItemType.Equals("T0E"))
                {
                    #region 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice

                    ListStrings += MainData.List_PartItem[list_Movie[i]].MainDevice + "|" + list_Movie[i].ToString() + ",";

                    #endregion 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice
                }
                else if (list_Movie[i] >= MainData.List_PartItem.Count)
                {
                    ListStrings += "ABLdevice" + ",";
                }
                else
                {
                    ListStrings += MainData.List_PartItem[list_Movie[i]].MainDevice + ",";
                }
            }

            if (ListStrings != "")
            {
                ListStrings = ListStrings.Substring(0, ListStrings.Length - 1);
            }

            ini_file.IniWriteValue("list_Movie", "ListString", ListStrings);

            // 儲存 list_CPUTemp
            ListStrings = "";
            // The CPUTemp section stores only the part list, with the same encoding.
            for (int i = 0; i < list_CPUTemp.Count; i++)
            {
                if ((list_CPUTemp[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_CPUTemp[i]].ItemType.IndexOf("V") > -1))
                {
                    ListStrings += MainData.List_PartItem[list_CPUTemp[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_CPUTemp[i]].ExtendParameter1)[1].ToString() + ",";
                }
                else if ((list_CPUTemp[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_CPUTemp[i]].ItemType.IndexOf("S01") > -1))
                {
                    ListStrings += "SLI" + ",";
                }
                else if ((list_CPUTemp[i] < MainData.List_PartItem.Count) && MainData.List_PartItem[list_CPUTemp[i]].ItemType.Equals("T0E"))
                {
                    #region 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice

                    ListStrings += MainData.List_PartItem[list_CPUTemp[i]].MainDevice + "|" + list_CPUTemp[i].ToString() + ",";

                    #endregion 對於多個 EC Part 的儲存策略 - 使用 Index 而非 Part 控制器 MainDevice
                }
                else if (list_CPUTemp[i] >= MainData.List_PartItem.Count)
                {
                    ListStrings += "ABLdevice" + ",";
                }
                else
                {
                    ListStrings += MainData.List_PartItem[list_CPUTemp[i]].MainDevice + ",";
                }
            }

            if (ListStrings != "")
            {
                ListStrings = ListStrings.Substring(0, ListStrings.Length - 1);
            }

            ini_file.IniWriteValue("list_CPUTemp", "ListString", ListStrings);

            // The style index is written under AllSyncStyleIndex only for full profile saves.
            // Other saves leave any existing value in the file as it is.
            if (bProfile)
            {
                ini_file.IniWriteValue("AllSyncStyleIndex", "CurrentStyleIndex", CurrentStyleIndex.ToString());
            }

            // This runs only when filename is exactly "ML3.cfg", and the string comparison is
            // case-sensitive. After all sections are written, StartAllSync is set to "1". The
            // calling thread is then blocked for AllDelayTime before the method returns.
            if (filename == "ML3.cfg")
            {
                MainData.SetRegKey("LED", "StartAllSync", "1", Microsoft.Win32.RegistryValueKind.String);
                System.Threading.Thread.Sleep(AllDelayTime);
            }
        }

        #endregion SaveProfile(string filename) - 儲存 Profile 記錄
    }
}
