/*
 * Builds the device-selection strip and colour palettes of an LED lighting control, then restores
 * the user's last state from "LED" registry values. Initial runs in a fixed order: it picks a
 * platform colour palette and overlays saved colours, then walks MainData.List_PartItem by
 * ItemType to fill StackButtonNameArray and StringStyleArray in parallel, with IconCount counting
 * the real buttons. The remaining slots are padded and turned into buttons. It then selects a page
 * through SwitchToCurrentPartPage, loads a default profile and re-applies saved sync check marks.
 * LanguageRefresh re-reads localized label strings for this control and its child panels.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Concurrent;

using CS_CommonAPI;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Initial must run before SwitchToCurrentPartPage can do anything useful, because that
        /// method reads StackButtonArray, which is only filled here. Both name lists are recreated
        /// at the start, so every Add below lands on a fresh list.
        /// </summary>
        public void Initial()
        {
            #region Initial
            StackButtonNameArray = new List<string>();
            StringStyleArray = new List<string>();

            // This try covers only the palettes and the saved colours. If any step throws, the
            // rest of this block is skipped, but building the buttons below still runs.
            try
            {
                // Each case sets all eight colour blocks to one RGB triple for that UI platform.
                // The palettes and swatches below all read from this same eight-entry array.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case (uint)CS_MysticLight_SystemInfo.Enum_UI_Platform.MysticLightFlat:
                        {
                            #region ML_Color_Palette
                            Array_ColorBlock = new byte[8][];
                            Array_ColorBlock[0] = new byte[] { 55, 53, 43 };
                            Array_ColorBlock[1] = new byte[] { 55, 53, 43 };
                            Array_ColorBlock[2] = new byte[] { 55, 53, 43 };
                            Array_ColorBlock[3] = new byte[] { 55, 53, 43 };
                            Array_ColorBlock[4] = new byte[] { 55, 53, 43 };
                            Array_ColorBlock[5] = new byte[] { 55, 53, 43 };
                            Array_ColorBlock[6] = new byte[] { 55, 53, 43 };
                            Array_ColorBlock[7] = new byte[] { 55, 53, 43 };
                            #endregion
                        }
                        break;
                    case (uint)CS_MysticLight_SystemInfo.Enum_UI_Platform.WtkIntelack_Flat:
                        {
                            #region ML_Color_Palette
                            Array_ColorBlock = new byte[8][];
                            Array_ColorBlock[0] = new byte[] { 166, 177, 186 };
                            Array_ColorBlock[1] = new byte[] { 166, 177, 186 };
                            Array_ColorBlock[2] = new byte[] { 166, 177, 186 };
                            Array_ColorBlock[3] = new byte[] { 166, 177, 186 };
                            Array_ColorBlock[4] = new byte[] { 166, 177, 186 };
                            Array_ColorBlock[5] = new byte[] { 166, 177, 186 };
                            Array_ColorBlock[6] = new byte[] { 166, 177, 186 };
                            Array_ColorBlock[7] = new byte[] { 166, 177, 186 };
                            #endregion
                        }
                        break;
                    default:
                        {
                            #region ML_Color_Palette
                            Array_ColorBlock = new byte[8][];
                            Array_ColorBlock[0] = new byte[] { 188, 192, 201 };
                            Array_ColorBlock[1] = new byte[] { 188, 192, 201 };
                            Array_ColorBlock[2] = new byte[] { 188, 192, 201 };
                            Array_ColorBlock[3] = new byte[] { 188, 192, 201 };
                            Array_ColorBlock[4] = new byte[] { 188, 192, 201 };
                            Array_ColorBlock[5] = new byte[] { 188, 192, 201 };
                            Array_ColorBlock[6] = new byte[] { 188, 192, 201 };
                            Array_ColorBlock[7] = new byte[] { 188, 192, 201 };
                            #endregion
                        }
                        break;
                }

                // A fresh mix-effect panel replaces any earlier one. Clearing Canvas_PopOption
                // first leaves that panel as the canvas's only child.
                MainData.Panel_MixEffect = null;
                MainData.Panel_MixEffect = new UC_Panel_MixEffect();
                Canvas_PopOption.Children.Clear();
                Canvas_PopOption.Children.Add(MainData.Panel_MixEffect);

                // Each palette is given Array_ColorBlock before the saved colours are read into
                // it, and its focus starts on block 0. Each call of Initial adds one more
                // SetColorCallback handler to each palette.
                JargbV2_ColorPalette.InitBlockColor(Array_ColorBlock, new Byte[] { 255, 0, 0 });
                JargbV2_ColorPalette.ColorBlockFocus = 0;
                JargbV2_ColorPalette.SetColorCallback += JargbV2ColorChangeCallBack;

                // The custom LED settings grid holds 4 by 240 entries. It is allocated before the
                // JARGB V2 device combobox is refreshed with -1.
                MainData.Custom_Led_Setting = new Custom_LED_Setting[4, 240];
                Update_JARGB_V2_OneDevice_Combobox(-1);

                Customize_ColorPalette.InitBlockColor(Array_ColorBlock, new Byte[] { 255, 0, 0 });
                Customize_ColorPalette.ColorBlockFocus = 0;
                Customize_ColorPalette.SetColorCallback += CustomizeColorChangeCallBack;

                ColorPalette.InitBlockColor(Array_ColorBlock, new Byte[] { 255, 0, 0 });
                ColorPalette.ColorBlockFocus = 0;
                ColorPalette.SetColorCallback += ColorChangeCallBack;

                ColorPalette_PerKey.SetColorCallback += ColorChangeCallBack_Perkey;
                #endregion;

                // The saved value is a flat comma-separated list of byte values, three per block.
                // Block k is replaced only when at least 3k+3 entries exist, so 7 entries replace
                // blocks 0 and 1 and keep the platform defaults for blocks 2 to 7.
                string strSaveColor = MainData.GetRegKey("LED", "Save_ColorBlock");
                if (strSaveColor != "")
                {
                    string[] arrayColor = strSaveColor.Split(',');
                    // Convert.ToByte throws on text that is not a number in 0..255. The empty
                    // catch then stops parsing, so blocks already replaced keep their saved colour
                    // and later blocks keep their defaults.
                    try
                    {
                        #region ML_Color_Palette
                        if (arrayColor.Length > 2)
                        {
                            Array_ColorBlock[0] = new byte[] { 
                                Convert.ToByte(arrayColor[0]),
                                Convert.ToByte(arrayColor[1]), 
                                Convert.ToByte(arrayColor[2])};
                        }

                        if (arrayColor.Length > 5)
                        {
                            Array_ColorBlock[1] = new byte[] {
                                Convert.ToByte(arrayColor[3]), 
                                Convert.ToByte(arrayColor[4]), 
                                Convert.ToByte(arrayColor[5])};
                        }

                        if (arrayColor.Length > 8)
                        {
                            Array_ColorBlock[2] = new byte[] {
                                Convert.ToByte(arrayColor[6]), 
                                Convert.ToByte(arrayColor[7]), 
                                Convert.ToByte(arrayColor[8])};
                        }

                        if (arrayColor.Length > 11)
                        {
                            Array_ColorBlock[3] = new byte[] {
                                Convert.ToByte(arrayColor[9]), 
                                Convert.ToByte(arrayColor[10]), 
                                Convert.ToByte(arrayColor[11])};
                        }

                        if (arrayColor.Length > 14)
                        {
                            Array_ColorBlock[4] = new byte[] {
                                Convert.ToByte(arrayColor[12]), 
                                Convert.ToByte(arrayColor[13]), 
                                Convert.ToByte(arrayColor[14])};
                        }

                        if (arrayColor.Length > 17)
                        {
                            Array_ColorBlock[5] = new byte[] {
                                Convert.ToByte(arrayColor[15]), 
                                Convert.ToByte(arrayColor[16]), 
                                Convert.ToByte(arrayColor[17])};
                        }

                        if (arrayColor.Length > 20)
                        {
                            Array_ColorBlock[6] = new byte[] { 
                                Convert.ToByte(arrayColor[18]), 
                                Convert.ToByte(arrayColor[19]), 
                                Convert.ToByte(arrayColor[20])};
                        }

                        if (arrayColor.Length > 23)
                        {
                            Array_ColorBlock[7] = new byte[] { 
                                Convert.ToByte(arrayColor[21]), 
                                Convert.ToByte(arrayColor[22]), 
                                Convert.ToByte(arrayColor[23])};
                        }
                        #endregion
                    }
                    catch { }
                }

                // Swatch i is painted from colour block i. These fills use the colours after the
                // saved ones have been loaded.
                for (int i = 0; i < listFavoriteColors.Count; i++)
                {
                    listFavoriteColors[i].Fill = 
                        new SolidColorBrush(Color.FromRgb(Array_ColorBlock[i][0], Array_ColorBlock[i][1], Array_ColorBlock[i][2]));
                }

                for (int i = 0; i < listFavoriteColors_Customize.Count; i++)
                {
                    listFavoriteColors_Customize[i].Fill =
                        new SolidColorBrush(Color.FromRgb(Array_ColorBlock[i][0], Array_ColorBlock[i][1], Array_ColorBlock[i][2]));
                }
            }
            catch { }

            // Button slots are allocated here but filled later by InitialFunctionStackBtnArray.
            // Every name added below has the form "device|position|count", and each name is paired
            // with a style at the same index of StringStyleArray.
            StackButtonArray = new UserControl_SyncBTN[StackButtonArraySize];
            IconCount = 0;
            List<PartItem> item_list = new List<PartItem>();

            #region Add Motherboard
            // All "M01" items share one button. Its position field is 0 and its count field is the
            // number of matching items.
            item_list = MainData.List_PartItem.FindAll(delegate (PartItem x) { return x.ItemType == "M01"; });

            if (item_list != null && item_list.Count > 0)
            {
                StackButtonNameArray.Add(item_list[0].MainDevice + "|0|" + item_list.Count);
                StringStyleArray.Add("Style_Button_MB");
                IconCount++;
            }
            // FindAll returns a new list, so Clear only empties that copy and leaves
            // MainData.List_PartItem untouched.
            item_list.Clear();
            #endregion;

            #region Add Super IO
            // "M02" items are grouped into one button in the same way as "M01" items.
            item_list = MainData.List_PartItem.FindAll(delegate (PartItem x) { return x.ItemType == "M02"; });
            if (item_list != null && item_list.Count > 0)
            {
                StackButtonNameArray.Add(item_list[0].MainDevice + "|0|" + item_list.Count);
                StringStyleArray.Add("Style_Button_SPB");
                IconCount++;
            }
            #endregion;

            // The "M03" button is only considered on the Intel platform. On other platforms
            // item_list is just emptied.
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Intel)
            {
                #region Add Main_LED

                item_list.Clear();

                item_list = MainData.List_PartItem.FindAll(delegate (PartItem x) { return x.ItemType == "M03"; });

                if (item_list != null && item_list.Count > 0)
                {
                    // When any "M03" item exists, the main lighting setting radio button is
                    // collapsed.
                    RadioButton_MainMysticLightSetting.Visibility = Visibility.Collapsed;

                    // This finds the position of the first item whose ItemType contains "M03". The
                    // loop below runs exactly once, for that position only.
                    int iSearchIndex = MainData.List_PartItem.FindIndex(delegate (PartItem x) { return x.ItemType.IndexOf("M03") > -1; });

                    if (iSearchIndex > -1)
                    {
                        for (int j = iSearchIndex; j < iSearchIndex + 1; j++)
                        {
                            // For these listed devices, the speed and brightness sliders are
                            // collapsed. Every other device leaves both sliders as they are.
                            switch (MainData.List_PartItem[j].MainDevice)
                            {
                                case "VID_1462&PID_1565":
                                case "VID_0DB0&PID_1605":
                                case "VID_1462&PID_1601":
                                case "VID_0DB0&PID_1602":
                                case "VID_0DB0&PID_1604":
                                case "VID_0DB0&PID_1606":
                                case "VID_0DB0&PID_1608":
                                case "VID_0DB0&PID_2633":
                                case "VID_1462&PID_1603":
                                case "VID_0DB0&PID_1607":
                                case "VID_0DB0&PID_1801":
                                case "VID_0DB0&PID_2654":
                                    Slider_Speed.Visibility = Visibility.Collapsed;
                                    Slider_Brightness.Visibility = Visibility.Collapsed;
                                    break;
                                default:
                                    break;
                            }

                            // The device field comes from the first "M03" match and the position
                            // field from its place in the full list. The count field is the number
                            // of "M03" items.
                            StackButtonNameArray.Add(item_list[0].MainDevice + "|" + j + "|" + item_list.Count);
                            StringStyleArray.Add("Style_Button_NB");
                            IconCount++;
                        }
                    }
                }
                #endregion;
            }
            else
            {
                item_list.Clear();
            }

            #region Add AREA_HOOD, Fan, AREA_COLOR_CTRL
            // VCount starts as the number of items whose type contains "V", which includes the
            // "V0" items.
            item_list = MainData.List_PartItem.FindAll(delegate (PartItem x) { return x.ItemType.IndexOf("V") > -1; });
            int VCount = item_list.Count;

            item_list.Clear();
            // Each "V0" item gets its own button. The count field is the gap to the next "V0"
            // item's Index, and the last item takes the rest up to VCount.
            item_list = MainData.List_PartItem.FindAll(delegate (PartItem x) { return x.ItemType.IndexOf("V0") > -1; });
            if (item_list != null && item_list.Count > 0)
            {
                // Worked example: 6 "V" items with the first "V0" Index at 3 give VCount = 6 + 2 =
                // 8. Two "V0" items at Index 3 and 6 then get counts 6 - 3 = 3 and 8 - 6 + 1 = 3.
                VCount = VCount + (item_list[0].Index - 1);

                string strButtonName = "";

                for (int j = 0; j < item_list.Count; j++)
                {
                    if (j == item_list.Count - 1)
                    {
                        strButtonName = item_list[j].MainDevice + "|" + item_list[j].Index + "|" + (VCount - item_list[j].Index + 1);
                    }
                    else
                    {
                        strButtonName = item_list[j].MainDevice + "|" + item_list[j].Index + "|" + (item_list[j + 1].Index - item_list[j].Index);
                    }

                    StackButtonNameArray.Add(strButtonName);
                    StringStyleArray.Add("Style_Button_VGA");
                    IconCount++;
                }
            }
            #endregion;

            #region Add Stein_Case
            // Only the first item whose type contains "S0" gets a button. Its position field is
            // its index in the list and its count is 1.
            int iTemp = MainData.List_PartItem.FindIndex(delegate (PartItem x) { return x.ItemType.IndexOf("S0") > -1; });
            if (iTemp > -1)
            {
                StackButtonNameArray.Add(MainData.List_PartItem[iTemp].MainDevice + "|" + iTemp.ToString() + "|" + "1");
                StringStyleArray.Add("Style_Button_SLI");
                IconCount++;
            }
            #endregion;

            #region Add Device
            // The scan starts at the first item whose type contains "T" and runs to the end of the
            // list. Items without a style, such as types not three characters long, get no button.
            int iDeviceIndex = MainData.List_PartItem.FindIndex(delegate (PartItem x) { return x.ItemType.IndexOf("T") > -1; });

            if (iDeviceIndex > -1)
            {
                string strStylePath = "";
                String strItemType;

                for (int j = iDeviceIndex; j < MainData.List_PartItem.Count; j++)
                {
                    strStylePath = "";
                    strItemType = MainData.List_PartItem[j].ItemType;
                    // Each known three-character type code maps to a button style. "T09" picks one
                    // of two styles depending on the device string, and "T0C" and "T0E" share the
                    // monitor style.
                    if (strItemType.Length == 3)
                    {
                        switch (strItemType)
                        {
                            case "T01":
                                strStylePath = "Style_Button_DRAM";
                                break;
                            case "T03":
                                strStylePath = "Style_Button_SSD";
                                break;
                            case "T06":
                                strStylePath = "Style_Button_KeyBoard";
                                break;
                            case "T07":
                                strStylePath = "Style_Button_Mouse";
                                break;
                            case "T08":
                                strStylePath = "Style_Button_Earphone";
                                break;
                            case "T09":
                                {
                                    if (MainData.List_PartItem[j].MainDevice.Contains("VID_0DB0&PID_1F1E"))
                                        strStylePath = "Style_Button_BlocksFan";
                                    else
                                        strStylePath = "Style_Button_Fan";
                                }
                                break;
                            case "T0A":
                                strStylePath = "Style_Button_Mousemat";
                                break;
                            case "T0B":
                                strStylePath = "Style_Button_EarphoneStand";
                                break;
                            case "T0C":
                            case "T0E":
                                strStylePath = "Style_Button_Monitor";
                                break;
                            case "T0D":
                                strStylePath = "Style_Button_HUB";
                                break;
                            case "T0F":
                                strStylePath = "Style_Button_USBDevice";
                                break;
                            case "T10":
                                strStylePath = "Style_Button_Fan_Cooling";
                                break;
                            case "T11":
                                strStylePath = "Style_Button_Case";
                                break;
                            case "T12":
                                strStylePath = "Style_Button_Router";
                                break;
                            case "T13":
                                strStylePath = "Style_Button_PCIE";
                                break;
                            case "T14":
                                strStylePath = "Style_Button_Liberator";
                                break;
                            case "T15":
                                strStylePath = "Style_Button_Gamepad";
                                break;
                            case "T16":
                                strStylePath = "Style_Button_PSU";
                                break;
                            case "T17":
                                strStylePath = "Style_Button_MouseDock";
                                break;
                            case "T18":
                                strStylePath = "Style_Button_ZZJ_MNT";
                                break;
                            default:
                                break;
                        }
                    }

                    if (strStylePath != "")
                    {
                        // This device gets a count of 2. The extra j++ also skips the list entry
                        // right after it, so that entry gets no button of its own.
                        if (MainData.List_PartItem[j].MainDevice == "VID_0DB0&PID_0B41")
                        {
                            StackButtonNameArray.Add(MainData.List_PartItem[j].MainDevice + "|" + j + "|" + "2");
                            j++;
                        }
                        else
                        {
                            StackButtonNameArray.Add(MainData.List_PartItem[j].MainDevice + "|" + j + "|" + "1");
                        }
                        StringStyleArray.Add(strStylePath);
                        IconCount++;
                    }
                }
            }
            #endregion;

            // 將剩餘可放置的按鈕使用白色按鈕填滿
            for (int j = StackButtonNameArray.Count; j < StackButtonArray.Length; j++)
            {
                // Unused slots are padded with empty names and styles, so both lists reach
                // StackButtonArray.Length. When there are more names than slots, nothing is added
                // here.
                StackButtonNameArray.Add("");
                StringStyleArray.Add("");
            }

            if (IconCount > StackButtonArray.Length)
            {
                // IconCount is capped at the number of slots. The call below then receives the
                // index of the last real button, or -1 when no button was added.
                IconCount = StackButtonArray.Length;
            }

            InitialFunctionStackBtnArray(IconCount-1);

            // The ambient-link button is always created and added to stackDevices, with the fixed
            // name "ABLdevice|0|1" and a size of 144 by 135.
            Style_Button_ABLdevice = new UserControl_SyncBTN("Style_Button_ABLdevice", "ABLdevice|0|1");
            Style_Button_ABLdevice.Width = 144;
            Style_Button_ABLdevice.Height = 135;
            Style_Button_ABLdevice.stack_button.Click += ABLdevice_Stack_button_Click;
            stackDevices.Children.Add(Style_Button_ABLdevice);

            // Because && binds tighter than ||, the button is shown when either saved value is
            // neither empty nor "{}". Otherwise it is collapsed.
            if (MainData.GetRegKey("LED", "Ambi_HueInfos") != "" && MainData.GetRegKey("LED", "Ambi_HueInfos") != "{}" ||
                MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "" && MainData.GetRegKey("LED", "Ambi_NanoleafInfos") != "{}")
            {
                Style_Button_ABLdevice.Visibility = Visibility.Visible;
            }
            else
            {
                Style_Button_ABLdevice.Visibility = Visibility.Collapsed;
            }
            

            // ML DeviceZone Block
            ChangeZone(IconCount, StackButtonArray);

            // Page selection runs only after ChangeZone has been given the final IconCount and the
            // filled StackButtonArray.
            SwitchToCurrentPartPage();

            // Load Default Profile
            LoadProfile("ML3.cfg", false);  
            // After the default profile loads, every sync check mark is cleared. The saved
            // "AllSyncChan" list below is then the only source of restored check marks.
            for (int j = 0; j < StackButtonArray.Length; j++)
            {
                if (StackButtonArray[j] != null)
                    StackButtonArray[j].SyncCheck.IsChecked = false;
            }

            // "AllSyncChan" is a comma-separated list of entries. Each entry checks at most one
            // button, the first one it matches.
            string strValue = MainData.GetRegKey("LED", "AllSyncChan");

            if (strValue != "")
            {
                string[] strTemp = strValue.Split(',');

                for (int i = 0; i < strTemp.Length; i++)
                {
                    for (int j = 0; j < StackButtonArray.Length; j++)
                    {
                        if (StackButtonArray[j] != null)
                        {
                            // Entries containing "Button_VGA" must equal a button's Tag exactly.
                            // Any other entry matches by its first two '|' fields, so "X|3|1"
                            // checks the first button whose Tag contains "X|3".
                            if (strTemp[i].IndexOf("Button_VGA") > -1)
                            {
                                if (StackButtonArray[j].stack_button.Tag.ToString() == strTemp[i])
                                {
                                    StackButtonArray[j].SyncCheck.IsChecked = true;
                                    break;
                                }
                            }
                            else
                            {
                                string[] strTemp2 = strTemp[i].Split('|');

                                if (strTemp2.Length > 1 && StackButtonArray[j].stack_button.Tag.ToString().IndexOf(strTemp2[0] + "|" + strTemp2[1]) > -1)
                                {
                                    StackButtonArray[j].SyncCheck.IsChecked = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // The ambient-link button is restored separately, by searching the whole saved
                // string for its style name.
                if (strValue.IndexOf("Style_Button_ABLdevice") > -1)
                {
                    Style_Button_ABLdevice.SyncCheck.IsChecked = true;
                }
            }

            CheckSupportAmbientLink();

            // bInited is set only after the page, profile and sync marks have all been restored.
            bInited = true;

            #region Storyboard Settings
            // Animations are switched off first. A rotation from 0 to 3600 degrees over 20
            // seconds, which is ten turns at 180 degrees per second, is then added to the shared
            // story and repeats forever on Image_Loading.
            SetAnimationOff();

            DoubleAnimation anime1 = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            Image_Loading.RenderTransform = new RotateTransform();

            Storyboard.SetTarget(anime1, Image_Loading);
            Storyboard.SetTargetProperty(anime1, new PropertyPath("RenderTransform.Angle"));
            anime1.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(anime1);
            #endregion;
        }

        /// <summary>
        /// This method picks which device button to open, then opens it through stack_button_Click
        /// with null event arguments. _profileIndex 0 uses the general saved page, and any other
        /// value first tries that profile's own saved page.
        /// </summary>
        private void SwitchToCurrentPartPage(int _profileIndex = 0)
        {
            int index = 0;
            string _currentPartPage = string.Empty;

            // When the current tag names one of these devices, or the device in Class_26Zone, that
            // tag is kept as the target page and the registry is not read.
            if(CurrentPartTag.Contains("VID_1462&PID_1565")|| CurrentPartTag.Contains("VID_1462&PID_1601") || CurrentPartTag.Contains("VID_0DB0&PID_1602") ||
             CurrentPartTag.Contains("VID_0DB0&PID_1604") || CurrentPartTag.Contains("VID_0DB0&PID_1606") || CurrentPartTag.Contains("VID_0DB0&PID_1608") ||
             CurrentPartTag.Contains("VID_0DB0&PID_2633") || CurrentPartTag.Contains("VID_1462&PID_1603") || CurrentPartTag.Contains("VID_0DB0&PID_1607") ||
             CurrentPartTag.Contains("VID_0DB0&PID_1801") || CurrentPartTag.Contains("VID_0DB0&PID_2654") || CurrentPartTag.Contains(Class_26Zone.DeviceID))
            {
                _currentPartPage = CurrentPartTag;
            }
            else
            {
                if (_profileIndex != 0)
                {
                    // For profile 2 the key is "CurrentPartPageP2". If that value is empty, the
                    // general "CurrentPartPage" value is used instead.
                    string strName = String.Format("CurrentPartPageP" + _profileIndex);
                    _currentPartPage = MainData.GetRegKey("LED", strName);

                    if (_currentPartPage.Equals(string.Empty))
                    {
                        _currentPartPage = MainData.GetRegKey("LED", "CurrentPartPage");
                    }
                }
                else
                {
                    _currentPartPage = MainData.GetRegKey("LED", "CurrentPartPage");
                }
            }

            if (!string.IsNullOrEmpty(_currentPartPage))
            {
                // A saved page containing "ALL" turns on all-sync only when more than one button
                // exists. In that case no single device button is clicked.
                if (_currentPartPage.IndexOf("ALL") > -1 && IconCount > 1)
                {
                    AllSync.IsChecked = true;
                    bAllSyncSwitchChecked = true;
                    // Panel_Sync is told it has loaded only when it is already hosted in the
                    // per-key device canvas.
                    if (Canvas_DevicePanel_PerKey.Children.Contains(Panel_Sync))
                    {
                        Panel_Sync.UI_Loaded();
                    }
                }
                else
                {
                    // The first button whose Tag contains the saved page is chosen. If none
                    // matches, index stays 0 and the first button is used.
                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        if (StackButtonArray[i] != null)
                        {
                            if (StackButtonArray[i].stack_button.Tag.ToString().IndexOf(_currentPartPage) > -1)
                            {
                                index = i;
                                break;
                            }
                        } 
                    } 

                    if (StackButtonArray[index] != null)
                    {
                        // The shift applies only when there is more than one part,
                        // "PerKey_AllSync" is "1", and the part at the same position in
                        // List_PartItem is one of the listed devices.
                        if (MainData.List_PartItem.Count > 1 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                        {
                            if (MainData.List_PartItem[index].MainDevice == "VID_1462&PID_1565" || MainData.List_PartItem[index].MainDevice == "VID_1462&PID_1601" ||
                                MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1602" || MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1604" ||
                                MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1606" || MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1608" ||
                                MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_2633" || MainData.List_PartItem[index].MainDevice == "VID_1462&PID_1603" ||
                                MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1607" || MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1801" || MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_2654" || MainData.List_PartItem[index].MainDevice == Class_26Zone.DeviceID)
                            {
                                // This moves one step only, and only when a button follows.
                                if (index + 1 < StackButtonArray.Length && StackButtonArray[index + 1] != null)
                                {
                                    index++;
                                }
                            }
                        }
                        stack_button_Click(StackButtonArray[index].stack_button, null);
                    }
                }
            }
            else
            {
                // With no saved page, the first slot is opened, with the same one-step shift rule
                // as the branch above.
                if (StackButtonArray[index] != null)
                {
                    if (MainData.List_PartItem.Count > 1 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                    {
                        if (MainData.List_PartItem[index].MainDevice == "VID_1462&PID_1565" || MainData.List_PartItem[index].MainDevice == "VID_1462&PID_1601" ||
                            MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1602" || MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1604" ||
                            MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1606" || MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1608" ||
                            MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_2633" || MainData.List_PartItem[index].MainDevice == "VID_1462&PID_1603" ||
                            MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1607" || MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1801" || MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_2654" || MainData.List_PartItem[index].MainDevice == Class_26Zone.DeviceID)
                        {
                            if (index + 1 < StackButtonArray.Length && StackButtonArray[index + 1] != null)
                            {
                                index++;
                            }
                        }
                    }
                    stack_button_Click(StackButtonArray[index].stack_button, null);
                }
            }
        }

        /// <summary>
        /// Each label is reset from the current resource dictionaries. TryFindResource with "as
        /// string" yields null when a key is missing or is not a string.
        /// </summary>
        private void LanguageRefresh()
        {
            Slider_Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            Slider_Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;
            Slider_FadeOut.LabelTitle.Text = TryFindResource("StringLabelFADEOUT") as string;

            SettingZone.tbx_Title.Text = TryFindResource("StringLabelMysticLight") as string;
            tbx_Title.Text = TryFindResource("StringLabelMysticLight") as string;
            tbLED.Text = TryFindResource("StringLabelLED") as string;
            tbxLEDStyle.Text = TryFindResource("StringLabelLEDStyle") as string;
            tbxColor.Text = TryFindResource("StringLabelCOLOR") as string;
            tbxLightOfLogo.Text = TryFindResource("StringLabelLightofLogo") as string;
            tbxLightOfLogoOn.Text = TryFindResource("StringLabelMLOn") as string;
            tbxLightOfLogoOff.Text = TryFindResource("StringLabelMLOff") as string;
            lblCycle.Content = TryFindResource("StringLabelCycle") as string;

            // Both the board and VGA dashboard labels reuse the "StringLabelDynamicDashboard" key.
            // The numbered dashboard labels use their own keys.
            TextBlock_OLED.Text = TryFindResource("StringLabelDynamicDashboard") as string;
            TextBlock_OLED2.Text = TryFindResource("StringLabelDynamicDashboardII") as string;
            TextBlock_OLED3.Text = TryFindResource("StringLabelDynamicDashboardIII") as string;
            TextBlock_VGA_OLED.Text = TryFindResource("StringLabelDynamicDashboard") as string;
            TextBlock_VGA_Persistence.Text = TryFindResource("StringLabelPhantom") as string;
            TextBlock_SmartRGB.Text = TryFindResource("StringLabelSmartRGB") as string;

            // JARGB V2
            JargbV2_Slider_Speed.LabelTitle.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            JargbV2_Slider_Brightness.LabelTitle.Text = TryFindResource("StringLabelBRIGHTNESS") as string;

            // The ambient window is refreshed only when one is open.
            if (MainData.ambi_window != null) MainData.ambi_window.LanguageRefresh();

            if (MainData.Panel_MixEffect != null)
            {
                // The mix-effect panel is re-initialized before its own labels are refreshed, and
                // both steps are skipped when no panel exists.
                MainData.Panel_MixEffect.Initial();
                MainData.Panel_MixEffect.LanguageRefresh();
            }
        }
    }
}
