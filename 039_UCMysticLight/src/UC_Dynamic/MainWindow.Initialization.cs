/*
 * Builds the device-selection panel when the control starts. It first seeds the colour palettes
 * and favourite swatches. It then creates one sync-button entry per lighting part in
 * MainData.List_PartItem, plus an ambient-link button, and restores the saved selection, sync
 * checkboxes and profile. Parts are walked by ItemType group: M01, M02, M03 on notebooks only, V0,
 * S0, then T entries. Each group appends a "device|index|count" tag to StackButtonNameArray and a
 * style name to StringStyleArray, and bumps IconCount. Those lists go to
 * InitialFunctionStackBtnArray and ChangeZone before any step reads StackButtonArray entries or
 * their Tag strings, so that order must be kept.
 */
using CS_CommonAPI;
using CS_CommonAPI.Apply;
using CS_CommonAPI.UART;
using System;
using System.Collections.Generic;
using System.CommonUI;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using UC_SkinStyle;
using System.Management;
using System.Windows.Media;
using CS_CommonAPI.Hotkey;
using CS_CommonAPI.Manager;
using System.Windows.Media.Animation;
using System.Windows;
using Newtonsoft.Json;
using System.Security.Principal;
using System.Runtime;

namespace UC_Dynamic
{
    public partial class MainWindow
        : UserControl
    {
        /// <summary>
        /// Button slots for detected parts, sized by StackButtonArraySize in Initial and starting
        /// all null. Every loop over it skips null entries.
        /// </summary>
        public UserControl_SyncBTN[] StackButtonArray;
        /// <summary>
        /// Count of buttons built from detected parts. Initial clamps it to StackButtonArray.Length
        /// before it is used.
        /// </summary>
        public int IconCount = 0;
        /// <summary>
        /// Ambient-link button kept outside StackButtonArray. It is shown only when one of the two
        /// saved ambient info values holds something other than "" or "{}".
        /// </summary>
        public UserControl_SyncBTN Style_Button_ABLdevice;
        /// <summary>
        /// Turned true near the end of Initial, after buttons, selection, profile and sync
        /// checkboxes are set up.
        /// </summary>
        public bool bInited = false;

        /// <summary>
        /// Set only when the saved page contains "ALL" and more than one button exists.
        /// </summary>
        bool bAllSyncSwitchChecked = false;
        /// <summary>
        /// Layout variant number. It comes from the board name resolved for M02 parts or from the
        /// notebook device, and stays at its prior value when no case matches.
        /// </summary>
        int MainStyle = 0;
        /// <summary>
        /// Reused for two tables: first four blocks given to the palettes, then eight
        /// favourite-swatch colours restored from the registry.
        /// </summary>
        byte[][] Array_ColorBlock;

        /// <summary>
        /// Appends to StackButtonNameArray and StringStyleArray, increments IconCount and adds a
        /// new button to stackDevices on every call, so a second call would duplicate entries.
        /// </summary>
        public void Initial()
        {
            // This try covers palette and swatch setup only. Its empty catch swallows any failure,
            // so the device buttons below are still built.
            try
            {
                PerKey_ColorSetting_UI_Init();

                // The same four blocks, with focus on block 0 and the same fallback colour, go to
                // all three block palettes; the per-key palette only gets its callback.
                Array_ColorBlock = new byte[4][];
                Array_ColorBlock[0] = new byte[] { 244, 161, 121 };
                Array_ColorBlock[1] = new byte[] { 244, 196, 120 };
                Array_ColorBlock[2] = new byte[] { 253, 250, 107 };
                Array_ColorBlock[3] = new byte[] { 29, 191, 255 };
                JargbV2_ColorPalette.InitBlockColor(Array_ColorBlock, new byte[] { 255, 0, 0 });
                JargbV2_ColorPalette.ColorBlockFocus = 0;
                JargbV2_ColorPalette.SetColorCallback += JargbV2ColorChangeCallBack;

                Customize_ColorPalette.InitBlockColor(Array_ColorBlock, new byte[] { 255, 0, 0 });
                Customize_ColorPalette.ColorBlockFocus = 0;
                Customize_ColorPalette.SetColorCallback += CustomizeColorChangeCallBack;

                ColorPalette.InitBlockColor(Array_ColorBlock, new byte[] { 255, 0, 0 });
                ColorPalette.ColorBlockFocus = 0;
                ColorPalette.SetColorCallback += ColorChangeCallBack;
                ColorPalette_PerKey.SetColorCallback += ColorChangeCallBack_Perkey;


                // Eight swatch defaults. Each one is replaced below only when the saved list holds
                // its full triple.
                Array_ColorBlock = new byte[8][];
                Array_ColorBlock[0] = new byte[] { 188, 192, 201 };
                Array_ColorBlock[1] = new byte[] { 188, 192, 201 };
                Array_ColorBlock[2] = new byte[] { 188, 192, 201 };
                Array_ColorBlock[3] = new byte[] { 188, 192, 201 };
                Array_ColorBlock[4] = new byte[] { 188, 192, 201 };
                Array_ColorBlock[5] = new byte[] { 188, 192, 201 };
                Array_ColorBlock[6] = new byte[] { 188, 192, 201 };
                Array_ColorBlock[7] = new byte[] { 188, 192, 201 };

                // Saved format is flat R,G,B triples. Entry k is taken only when the list has at
                // least 3k+3 fields; e.g. 7 fields restore entries 0 and 1, while entries 2 to 7
                // keep the default.
                string tmpstr = MainData.GetRegKey("LED", "Save_ColorBlock");
                if (tmpstr != "")
                {
                    string[] str_Array_ColorBlock = tmpstr.Split(',');
                    // A field that is not a number from 0 to 255 makes Convert.ToByte throw.
                    // Entries parsed before it keep their new value and the rest keep defaults,
                    // because the catch is empty.
                    try
                    {
                        if (str_Array_ColorBlock.Length > 2)
                        {
                            Array_ColorBlock[0] = new byte[] { Convert.ToByte(str_Array_ColorBlock[0]), Convert.ToByte(str_Array_ColorBlock[1]), Convert.ToByte(str_Array_ColorBlock[2]) };
                        }
                        if (str_Array_ColorBlock.Length > 5)
                        {
                            Array_ColorBlock[1] = new byte[] { Convert.ToByte(str_Array_ColorBlock[3]), Convert.ToByte(str_Array_ColorBlock[4]), Convert.ToByte(str_Array_ColorBlock[5]) };
                        }
                        if (str_Array_ColorBlock.Length > 8)
                        {
                            Array_ColorBlock[2] = new byte[] { Convert.ToByte(str_Array_ColorBlock[6]), Convert.ToByte(str_Array_ColorBlock[7]), Convert.ToByte(str_Array_ColorBlock[8]) };
                        }
                        if (str_Array_ColorBlock.Length > 11)
                        {
                            Array_ColorBlock[3] = new byte[] { Convert.ToByte(str_Array_ColorBlock[9]), Convert.ToByte(str_Array_ColorBlock[10]), Convert.ToByte(str_Array_ColorBlock[11]) };
                        }
                        if (str_Array_ColorBlock.Length > 14)
                        {
                            Array_ColorBlock[4] = new byte[] { Convert.ToByte(str_Array_ColorBlock[12]), Convert.ToByte(str_Array_ColorBlock[13]), Convert.ToByte(str_Array_ColorBlock[14]) };
                        }
                        if (str_Array_ColorBlock.Length > 17)
                        {
                            Array_ColorBlock[5] = new byte[] { Convert.ToByte(str_Array_ColorBlock[15]), Convert.ToByte(str_Array_ColorBlock[16]), Convert.ToByte(str_Array_ColorBlock[17]) };
                        }
                        if (str_Array_ColorBlock.Length > 20)
                        {
                            Array_ColorBlock[6] = new byte[] { Convert.ToByte(str_Array_ColorBlock[18]), Convert.ToByte(str_Array_ColorBlock[19]), Convert.ToByte(str_Array_ColorBlock[20]) };
                        }
                        if (str_Array_ColorBlock.Length > 23)
                        {
                            Array_ColorBlock[7] = new byte[] { Convert.ToByte(str_Array_ColorBlock[21]), Convert.ToByte(str_Array_ColorBlock[22]), Convert.ToByte(str_Array_ColorBlock[23]) };
                        }
                    }
                    catch
                    {
                    }
                }

                // Swatch i reads Array_ColorBlock[i], so each list must hold at most eight shapes.
                // A ninth would throw and skip the remaining setup in the outer try.
                for (int i = 0; i < listFavoriteColors.Count; i++)
                {
                    listFavoriteColors[i].Fill = new SolidColorBrush(Color.FromRgb(Array_ColorBlock[i][0], Array_ColorBlock[i][1], Array_ColorBlock[i][2]));
                }
                for (int i = 0; i < listFavoriteColors_Customize.Count; i++)
                {
                    listFavoriteColors_Customize[i].Fill = new SolidColorBrush(Color.FromRgb(Array_ColorBlock[i][0], Array_ColorBlock[i][1], Array_ColorBlock[i][2]));
                }
            }
            catch
            {
            }

            string tmpStr = "";
            // Starts with every slot null; StackButtonArraySize is the most part buttons that can
            // be shown.
            StackButtonArray = new UserControl_SyncBTN[StackButtonArraySize];

            List<PartItem> listItem = new List<PartItem>();
            // All M01 parts share one button: start index 0 and count equal to how many M01 parts
            // exist, e.g. three M01 parts give "device|0|3".
            listItem = MainData.List_PartItem.FindAll(x => x.ItemType == "M01");
            if (listItem != null && listItem.Count > 0)
            {
                StackButtonNameArray.Add(listItem[0].MainDevice + "|0|" + listItem.Count.ToString());
                StringStyleArray.Add("Style_Button_MB");
                IconCount++;
            }
            listItem.Clear();
            listItem = MainData.List_PartItem.FindAll(x => x.ItemType == "M02");
            if (listItem != null && listItem.Count > 0)
            {
                // The lookup key is the MainDevice of List_PartItem[0], the first part overall.
                // Each UI-define line is "name,device"; a match swaps tmpStr for that name,
                // otherwise tmpStr keeps the device id and the switch below matches nothing.
                tmpStr = MainData.List_PartItem[0].MainDevice;
                foreach (string itemT in DataCenter.List_FileUI_Define)
                {
                    string[] Arraystr = itemT.Split(',');
                    if (Arraystr[1] == tmpStr)
                    {
                        tmpStr = Arraystr[0];
                        break;
                    }
                }

                // Maps the resolved name to a layout number. An unmatched name leaves MainStyle
                // unchanged, and value 11 is never set here, only in the notebook branch.
                switch (tmpStr)
                {
                    case "B360 Gaming Infinite A":
                    case "B365 Gaming Infinite A 9":
                    case "H310 Gaming Infinite":
                    case "MAG H410 Infinite":
                        MainStyle = 1;
                        break;
                    case "Z370 Gaming Aegis Ti3":
                    case "Z270 Gaming Aegis Ti3":
                        MainStyle = 2;
                        break;
                    case "B360 Gaming Aegis 3 8":
                        MainStyle = 3;
                        break;
                    case "H310 Gaming Nightblade MI3 8":
                        MainStyle = 4;
                        break;
                    case "H310 Gaming Trident3":
                    case "MPG H410 Trident 3":
                    case "MPG H510 Trident 3":
                    case "MPG H610 Trident 3":
                    case "MPG H610 Trident 3 13":
                        MainStyle = 5;
                        break;
                    case "Z370 Gaming Infinite X":
                    case "Z390 Gaming Infinite X Plus 9":
                    case "MEG Z490 Infinite X":
                    case "MEG Z590 Infinite X":
                        MainStyle = 6;
                        break;
                    case "Trident X":
                    case "Trident A":
                    case "Trident X Plus":
                    case "Trident A Plus":
                    case "Trident X 10":
                    case "Trident A 10":
                        MainStyle = 7;
                        break;
                    case "H310 Gaming Infinite S":
                    case "MAG H410 Infinite S":
                        MainStyle = 8;
                        break;
                    case "Z390 Prestige P100":
                    case "B360 Prestige P100A":
                    case "Z490 Creator P100X":
                    case "Creator B460 P100A":
                    case "Creator Z590 P100X":
                    case "Creator B560 P100A":
                    case "Creator Z690 P100X":
                    case "Creator B660 P100A":
                    case "Creator B760 P100A":
                        MainStyle = 9;
                        break;
                    case "MEG Z490 Aegis Ti5":
                    case "MEG Z590 Aegis Ti5":
                    case "MEG Z690 Aegis Ti5":
                    case "MEG Z790 Aegis Ti5":
                        MainStyle = 10;
                        break;
                    case "Creator B560 P50":
                    case "Creator H610 P50":
                    case "Creator H610 P50 13":
                        MainStyle = 12;
                        break;
                    case "MAG B300 Trident S":
                        MainStyle = 13;
                        break;
                    case "MEG Z790 Trident X2":
                        MainStyle = 14;
                        break;
                }

                StackButtonNameArray.Add(listItem[0].MainDevice + "|0|" + listItem.Count.ToString());
                StringStyleArray.Add("Style_Button_SPB");
                IconCount++;
            }
            // On notebooks MainStyle is forced to 15 first, so it overrides any board match above
            // even when no M03 part exists.
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.NoteBook)
            {
                MainStyle = 15;
                listItem.Clear();
                listItem = MainData.List_PartItem.FindAll(x => x.ItemType == "M03");
                if (listItem != null && listItem.Count > 0)
                {
                    // tmpi is the list position of the first part whose ItemType contains M03. The
                    // loop runs once, for that position, which becomes the index field of the tag.
                    int tmpi = MainData.List_PartItem.FindIndex(x => x.ItemType.IndexOf("M03") > -1);
                    if (tmpi > -1)
                    {
                        for (int i = tmpi; i < tmpi + 1; i++)
                        {
                            // Only one device id selects 11; every other id, including the two
                            // listed explicitly, gives 15.
                            switch (MainData.List_PartItem[i].MainDevice)
                            {
                                case "VID_1462&PID_1562":
                                    MainStyle = 11;
                                    break;
                                case "VID_1462&PID_1565":
                                case "VID_1462&PID_1601":
                                default:
                                    MainStyle = 15;
                                    break;
                            }
                            StackButtonNameArray.Add(listItem[0].MainDevice + "|" + i.ToString() + "|" + listItem.Count.ToString());
                            StringStyleArray.Add("Style_Button_NB");
                            IconCount++;
                        }
                    }
                }
                listItem.Clear();
            }

            // RealGPUIndex starts as the number of parts whose ItemType contains "V". Adding the
            // first V0 part's Index minus 1 gives the end index used for the last V0 button's
            // count.
            listItem = MainData.List_PartItem.FindAll(x => x.ItemType.IndexOf("V") > -1);
            int RealGPUIndex = listItem.Count;
            listItem.Clear();
            listItem = MainData.List_PartItem.FindAll(x => x.ItemType.IndexOf("V0") > -1);
            if (listItem != null && listItem.Count > 0)
            {
                RealGPUIndex = RealGPUIndex + listItem[0].Index - 1;
                string tmpDevice = "";
                bool NvidiaGPUN = false;
                bool AMDGPUN = false;
                // Each V0 button's count is the gap to the next V0 Index. The last one uses
                // RealGPUIndex - Index + 1; e.g. 5 V-parts, with V0 parts at Index 3 and 5, give
                // RealGPUIndex 7 and counts 2 and 3.
                for (int i = 0; i < listItem.Count; i++)
                {
                    if (i == listItem.Count - 1)
                    {
                        tmpDevice = listItem[i].MainDevice + "|" + listItem[i].Index + "|" + (RealGPUIndex - listItem[i].Index + 1).ToString();
                    }
                    else
                    {
                        tmpDevice = listItem[i].MainDevice + "|" + listItem[i].Index + "|" + (listItem[i + 1].Index - listItem[i].Index).ToString();
                    }

                    if (listItem[i].MainDevice.IndexOf("1002") == 0)
                    {
                        if (AMDGPUN == false)
                        {
                            AMDGPUN = true;
                        }
                    }
                    else if (listItem[i].MainDevice.IndexOf("10DE") == 0)
                    {
                        if (NvidiaGPUN == false)
                        {
                            NvidiaGPUN = true;
                        }
                    }

                    StackButtonNameArray.Add(tmpDevice);
                    StringStyleArray.Add("Style_Button_VGA");
                    IconCount++;
                }
            }

            // Only the first part whose ItemType contains "S0" gets a button, with its list
            // position as index and count 1.
            int tmpSynci = MainData.List_PartItem.FindIndex(x => x.ItemType.IndexOf("S0") > -1);
            if (tmpSynci > -1)
            {
                StackButtonNameArray.Add(MainData.List_PartItem[tmpSynci].MainDevice + "|" + tmpSynci + "|" + "1");
                StringStyleArray.Add("Style_Button_SLI");
                IconCount++;
            }

            // From the first part whose ItemType contains "T", every later part is checked,
            // whatever its type. tmpStyle is not reset per pass, so an unlisted type reuses the
            // previous part's style, and nothing is added until a listed type is seen.
            int iLedDevice = MainData.List_PartItem.FindIndex(x => x.ItemType.IndexOf("T") > -1);
            if (iLedDevice > -1)
            {
                string tmpStyle = "";
                for (int i = iLedDevice; i < MainData.List_PartItem.Count; i++)
                {
                    switch (MainData.List_PartItem[i].ItemType)
                    {
                        case "T01":
                            tmpStyle = "Style_Button_DRAM";
                            break;
                        case "T03":
                            tmpStyle = "Style_Button_SSD";
                            break;
                        case "T06":
                            tmpStyle = "Style_Button_KeyBoard";
                            break;
                        case "T07":
                            tmpStyle = "Style_Button_Mouse";
                            break;
                        case "T08":
                            tmpStyle = "Style_Button_Earphone";
                            break;
                        case "T09":
                            tmpStyle = "Style_Button_Fan";
                            break;
                        case "T0A":
                            tmpStyle = "Style_Button_Mousemat";
                            break;
                        case "T0B":
                            tmpStyle = "Style_Button_EarphoneStand";
                            break;
                        case "T0C":
                        case "T0E":
                            tmpStyle = "Style_Button_Monitor";
                            break;
                        case "T0D":
                            tmpStyle = "Style_Button_HUB";
                            break;
                        case "T0F":
                            tmpStyle = "Style_Button_USBDevice";
                            break;
                        case "T10":
                            tmpStyle = "Style_Button_Fan_Cooling";
                            break;
                        case "T11":
                            tmpStyle = "Style_Button_Case";
                            break;
                        case "T12":
                            tmpStyle = "Style_Button_Router";
                            break;
                    }

                    if (tmpStyle != "")
                    {
                        tmpStr = MainData.List_PartItem[i].MainDevice;

                        switch (tmpStr)
                        {
                            // This device id covers two list entries: its tag count is 2, and the
                            // extra i++ skips the next part so it gets no button of its own.
                            case "VID_0DB0&PID_0B41":
                                StackButtonNameArray.Add(MainData.List_PartItem[i].MainDevice + "|" + i + "|" + "2");
                                i++;
                                break;
                            default:
                                StackButtonNameArray.Add(MainData.List_PartItem[i].MainDevice + "|" + i + "|" + "1");
                                break;
                        }

                        StringStyleArray.Add(tmpStyle);
                        IconCount++;
                    }
                }
            }

            // Pads both lists with empty strings up to the array length, so they line up index for
            // index with StackButtonArray.
            for (int i = StackButtonNameArray.Count; i < StackButtonArray.Length; i++)
            {
                StackButtonNameArray.Add("");
                StringStyleArray.Add("");
            }

            // With more parts than slots, the extra parts get no button, although their entries
            // remain in both lists.
            if (IconCount > StackButtonArray.Length)
            {
                IconCount = StackButtonArray.Length;
            }
            // Receives the index of the last real button, e.g. 3 when four buttons were built;
            // with no parts found this is -1.
            InitialFunctionStackBtnArray(IconCount - 1);
            ChangeZone(IconCount, StackButtonArray);

            // Fixed tag "ABLdevice|0|1", added to stackDevices after the part buttons.
            Style_Button_ABLdevice = new UserControl_SyncBTN("Style_Button_ABLdevice", "ABLdevice" + "|0|" + "1");
            Style_Button_ABLdevice.Width = 144;
            Style_Button_ABLdevice.Height = 135;
            Style_Button_ABLdevice.stack_button.Click += ABLdevice_Stack_button_Click;
            stackDevices.Children.Add(Style_Button_ABLdevice);

            // Visible when at least one of the two saved ambient lists is neither empty nor the
            // empty JSON object "{}".
            if ((MainData.GetRegKey("LED", "Ambi_HueInfos") != "" && MainData.GetRegKey("LED", "Ambi_HueInfos") != "{}") ||
                (MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "" && MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "{}"))
            {
                Style_Button_ABLdevice.Visibility = Visibility.Visible;
            }
            else
            {
                Style_Button_ABLdevice.Visibility = Visibility.Collapsed;
            }

            #region Auto Choose Sync Part
            // Button 0 is the fallback selection. CurrentPartPage is matched as a substring of
            // each non-null button's Tag.
            int iAutoSelDevice = 0;
            string Current_Part = MainData.GetRegKey("LED", "CurrentPartPage");
            if(!string.IsNullOrEmpty(Current_Part))
            {
                // A saved page containing "ALL" enables all-sync only with more than one button.
                // With a single button it falls to the search below, which picks the first Tag
                // containing the saved text, or button 0.
                if (Current_Part.IndexOf("ALL") > -1 && IconCount > 1)
                {
                    AllSync.IsChecked = true;
                    bAllSyncSwitchChecked = true;
                }
                else
                {
                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        if (StackButtonArray[i] != null)
                        {
                            if (StackButtonArray[i].stack_button.Tag.ToString().IndexOf(Current_Part) > -1)
                            {
                                iAutoSelDevice = i;
                                break;
                            }
                        }
                    }

                    if (StackButtonArray[iAutoSelDevice] != null)
                    {
                        // With per-key all-sync saved as "1", either listed device id moves the
                        // selection to the next button when that slot exists. The id is read from
                        // List_PartItem at the button's slot number, not from the button's tag.
                        if (MainData.List_PartItem.Count > 1 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                        {
                            if (MainData.List_PartItem[iAutoSelDevice].MainDevice == "VID_1462&PID_1565" ||
                                MainData.List_PartItem[iAutoSelDevice].MainDevice == "VID_1462&PID_1601")
                            {
                                if (iAutoSelDevice + 1 < StackButtonArray.Length && StackButtonArray[iAutoSelDevice + 1] != null)
                                {
                                    iAutoSelDevice++;
                                }
                            }
                        }
                        // Selection goes through the ordinary click handler with a null event
                        // argument, so it does the same work as a user click.
                        stack_button_Click(StackButtonArray[iAutoSelDevice].stack_button, null);
                    }
                }
            }
            else
            {
                // No saved page: start at button 0, applying the same device-id shift, but checked
                // against the first part in the list.
                if (StackButtonArray[iAutoSelDevice] != null)
                {
                    if (MainData.List_PartItem.Count > 1 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                    {
                        if (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565" ||
                            MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601")
                        {
                            if (iAutoSelDevice + 1 < StackButtonArray.Length && StackButtonArray[iAutoSelDevice + 1] != null)
                            {
                                iAutoSelDevice++;
                            }
                        }
                    }
                    stack_button_Click(StackButtonArray[iAutoSelDevice].stack_button, null);
                }
            }
            #endregion

            // Whatever state the profile load leaves, every part sync checkbox is then cleared, so
            // only the saved AllSyncChan entries below turn them back on.
            LoadProfile("ML3.cfg", false);
            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (StackButtonArray[i] != null)
                {
                    StackButtonArray[i].SyncCheck.IsChecked = false;
                }
            }

            string ML_Sync_SettingListStr = MainData.GetRegKey("LED", "AllSyncChan");
            if (ML_Sync_SettingListStr != "")
            {
                // Each saved entry checks at most one button. VGA entries must equal the whole
                // Tag; others match when the Tag contains their first two |-fields, e.g. "X|0"
                // inside "X|0|3". Entries with fewer than two fields match nothing.
                string[] ML_Sync_SettingArray = ML_Sync_SettingListStr.Split(',');
                for (int i = 0; i < ML_Sync_SettingArray.Length; i++)
                {
                    for (int j = 0; j < StackButtonArray.Length; j++)
                    {
                        if (StackButtonArray[j] != null)
                        {
                            if (ML_Sync_SettingArray[i].IndexOf("Button_VGA") > -1)
                            {
                                if (StackButtonArray[j].stack_button.Tag.ToString() == ML_Sync_SettingArray[i])
                                {
                                    StackButtonArray[j].SyncCheck.IsChecked = true;
                                    break;
                                }
                            }
                            else
                            {
                                string[] strArray = ML_Sync_SettingArray[i].Split('|');
                                if (strArray.Length > 1)
                                {
                                    if (StackButtonArray[j].stack_button.Tag.ToString().IndexOf(strArray[0] + "|"
                                        + strArray[1]) > -1)
                                    {
                                        StackButtonArray[j].SyncCheck.IsChecked = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // The ambient-link checkbox is restored by a substring test on the whole saved
                // string.
                if (ML_Sync_SettingListStr.IndexOf("Style_Button_ABLdevice") > -1)
                {
                    Style_Button_ABLdevice.SyncCheck.IsChecked = true;
                }
            }

            CheckSupportAmbientLink();

            // Set before the stop-sync task is started and the loading animation is set up.
            bInited = true;

            // Started as a task that is not awaited, so Initial goes on and returns while
            // StopAllSyncThread may still be running.
            Task.Factory.StartNew(() => StopAllSyncThread());

            SetAnimationOff();
            // Loading spinner: 3600 degrees over 20 s, i.e. ten turns at 180 degrees per second,
            // repeated forever. It is only added to story here, not begun.
            DoubleAnimation daj = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rt = new RotateTransform();
            Image_Loading.RenderTransform = rt;
            Storyboard.SetTarget(daj, Image_Loading);
            Storyboard.SetTargetProperty(daj, new PropertyPath("RenderTransform.Angle"));
            daj.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(daj);
        }
    }
}
