/*
 * Turns the LED settings of one JARGB V2 header into registry values, then asks the MB panel to
 * apply the lighting. Preview_JARGB_Setting picks the header from the selected device's name and
 * picks Advanced or Basic from a radio button. If the per-profile support value allows it, it
 * refreshes the current device and profile through DataCenter and the main window, then
 * serializes. Advanced mode groups the per-LED entries of MainData.Custom_Led_Setting by style and
 * color into one comma-separated string. Basic mode writes each MainData.Led_Settings_MB800 entry,
 * an eight-slot style/speed/brightness summary and a JSON copy of JARGB_V2_Data, taking style
 * names from CurrentStyleName when the part item at index 0 uses the NUC126_MB800 chipset.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Media3D;
using UC_Mystic_Light.Animation_3rd;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// The method always ends by calling Panel_MB_800.Set_Device_Light(), but it writes new
        /// settings only when the support value for this header and profile allows it. Both modes
        /// share the same prelude: rebuild the device name, initialise the profile list if needed,
        /// call UpdateMBSelectAll and SaveProfile_Device, and write the page values. They differ
        /// only in what they serialize afterwards.
        /// </summary>
        public void Preview_JARGB_Setting()
        {
            // Header number, 1-based. It stays 1 for any device name that matches neither rule
            // below. It is used in registry value names and, minus one, as the row into the
            // settings tables.
            int index_device = 1;
            string partInfo = string.Empty;
            try
            {
                // The digit is read at position 9, right after the nine-character prefix when the
                // name begins with it. For example, "JARGB_V2_3" gives Substring(9, 1) = "3", so
                // index_device = 3 and the table row i = 2.
                if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                {                    
                    index_device = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
                }
                else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                {
                    // Names containing "EZ Conn" map to header 4, which is row 3.
                    index_device = 4;
                }

                // IsChecked is a nullable bool, so comparing it with true treats both unchecked
                // and null as Basic.
                if (JargbV2_Advanced_RadioButton.IsChecked.Equals(true))
                {
                    partInfo = "Advanced";
                }
                else
                {
                    partInfo = "Basic";
                }
            }
            catch 
            {
                // Any failure above, such as no selected device or a non-digit at position 9 that
                // makes Convert.ToInt32 throw, falls back to header 1 in Basic mode. This happens
                // even when the Advanced radio button is checked.
                index_device = 1;
                partInfo = "Basic";
            }

            // Row index into MainData.Custom_Led_Setting and MainData.Led_Settings_MB800. The same
            // value, written as index_device - 1, selects the entry in iArrayJargbV2_Brightness.
            int i = index_device - 1;
            string str = string.Empty;
            string str_b = string.Empty;

            // The support value is read per header and per profile; for example, header 2 on
            // profile 0 reads MB_JARGB_V2_Support2_0. An empty value, or any value containing
            // FALSE, skips both branches and leaves only the final Set_Device_Light call.
            string temp_Support = MainData.GetRegKey("LED", "MB_JARGB_V2_Support" + index_device.ToString() + "_" + CurrentProfileIndex.ToString()); // (ps) ProfileIndex
            if (!string.IsNullOrEmpty(temp_Support) && !temp_Support.Contains("FALSE"))
            {
                if (partInfo.Equals("Advanced"))
                {
                    // The current device name is rebuilt from the MainDevice and ShowName of the
                    // part item at CurrentPart_DeviceIndex. The profile calls that follow act on
                    // this name.
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;

                    // The profile list is initialised only when no part item or style is current
                    // yet. This happens before UpdateMBSelectAll and SaveProfile_Device run.
                    if (DataCenter.CurrentPartItem == null || DataCenter.CurrentStyleIndex == -1)
                    {
                        MainData.main_window.Panel_MB_800.List_Profile_Init();
                    }

                    MainData.main_window.profileFunction.UpdateMBSelectAll(DataCenter.CurrentMainDeviceName);
                    SaveProfile_Device();

                    // The page choice is written twice: once under a header-only name and once
                    // with the profile index appended. The Advanced and UI values below are
                    // written in the same pair.
                    MainData.SetRegKey("LED", "MB_JARGB_V2_Page" + index_device.ToString(), "Advanced", RegistryValueKind.String);
                    MainData.SetRegKey("LED", "MB_JARGB_V2_Page" + index_device.ToString() + "_" + CurrentProfileIndex.ToString(), "Advanced", RegistryValueKind.String);
                    // The calling thread pauses 10 ms after the page writes, before the LED data
                    // is built.
                    Thread.Sleep(10);

                    // Breathing, Flashing, NoAnimation and Marquee each get three parallel byte
                    // lists, suffixes 1 to 4 in that order, holding one distinct RGB color per
                    // position. Each also has a tag-list list at the same positions:
                    // list_fill_LED_Num1, list_fill_LED_Num2, list_no_LED_Num1 and
                    // list_no_LED_Num3 respectively.
                    List<byte> list_fill_r1 = new List<byte>();
                    List<byte> list_fill_g1 = new List<byte>();
                    List<byte> list_fill_b1 = new List<byte>();
                    List<byte> list_fill_r2 = new List<byte>();
                    List<byte> list_fill_g2 = new List<byte>();
                    List<byte> list_fill_b2 = new List<byte>();
                    List<byte> list_fill_r3 = new List<byte>();
                    List<byte> list_fill_g3 = new List<byte>();
                    List<byte> list_fill_b3 = new List<byte>();
                    List<byte> list_fill_r4 = new List<byte>();
                    List<byte> list_fill_g4 = new List<byte>();
                    List<byte> list_fill_b4 = new List<byte>();
                    List<List<int>> list_fill_LED_Num1 = new List<List<int>>();
                    List<List<int>> list_fill_LED_Num2 = new List<List<int>>();

                    // Lapped, Sequence and Off keep only flat tag lists, because their sections
                    // are later written with a fixed 255,0,0 color.
                    List<int> list_del_LED_Num1 = new List<int>();
                    List<int> list_del_LED_Num2 = new List<int>();
                    List<int> list_del_LED_Num3 = new List<int>();

                    List<List<int>> list_no_LED_Num1 = new List<List<int>>();
                    // ColorShift also keeps only tags, in list_no_LED_Num2.
                    List<int> list_no_LED_Num2 = new List<int>();
                    List<List<int>> list_no_LED_Num3 = new List<List<int>>();

                    // Scans all 240 LED slots of this header's row. Slots with an empty tag or an
                    // empty style are skipped, and any style name not tested below is dropped
                    // without error.
                    for (int j = 0; j < 240; j++)
                    {
                        if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[i, j].tag) && !string.IsNullOrEmpty(MainData.Custom_Led_Setting[i, j].style))
                        {
                            // "Breathing" and "Breath" go into the same group and are written
                            // later under the single name Breathing.
                            if (MainData.Custom_Led_Setting[i, j].style.Equals("Breathing") || MainData.Custom_Led_Setting[i, j].style.Equals("Breath"))
                            {
                                bool addCut = false;
                                int addIndex = 0;
                                
                                // Linear search for an existing group with the same R, G and B,
                                // where the first match wins. The found index is valid in all
                                // three color lists and in list_fill_LED_Num1, because the four
                                // lists are always appended together.
                                for (int c = 0; c < list_fill_r1.Count; c++)
                                {
                                    if (list_fill_r1[c].Equals(MainData.Custom_Led_Setting[i, j].fill_r))
                                    {
                                        if (list_fill_g1[c].Equals(MainData.Custom_Led_Setting[i, j].fill_g))
                                        {
                                            if (list_fill_b1[c].Equals(MainData.Custom_Led_Setting[i, j].fill_b))
                                            {
                                                addCut = true;
                                                addIndex = c;

                                                break;
                                            }
                                        }
                                    }
                                }

                                // A matching color appends the tag to that group; otherwise a new
                                // group starts with this color and a one-element tag list.
                                // Example: tags 1 and 2 in red (255,0,0) plus tag 3 in blue give
                                // two groups, red with 1,2 and blue with 3. Convert.ToInt32 throws
                                // for a tag that is not an integer string, and this part of the
                                // method has no catch.
                                if(addCut.Equals(true))
                                {
                                    list_fill_LED_Num1[addIndex].Add(Convert.ToInt32(MainData.Custom_Led_Setting[i, j].tag));
                                }
                                else
                                {
                                    // A new color is appended to all three channel lists at once,
                                    // which keeps them index-aligned with the tag lists.
                                    list_fill_r1.Add(MainData.Custom_Led_Setting[i, j].fill_r);
                                    list_fill_g1.Add(MainData.Custom_Led_Setting[i, j].fill_g);
                                    list_fill_b1.Add(MainData.Custom_Led_Setting[i, j].fill_b);

                                    List<int> temp_list_int = new List<int>();
                                    temp_list_int.Add(Convert.ToInt32(MainData.Custom_Led_Setting[i, j].tag));
                                    list_fill_LED_Num1.Add(temp_list_int);
                                }
                            }
                            else if (MainData.Custom_Led_Setting[i, j].style.Equals("Flashing"))
                            {
                                bool addCut = false;
                                int addIndex = 0;

                                // Same color grouping as for Breathing, using the Flashing lists.
                                for (int c = 0; c < list_fill_r2.Count; c++)
                                {
                                    if (list_fill_r2[c].Equals(MainData.Custom_Led_Setting[i, j].fill_r))
                                    {
                                        if (list_fill_g2[c].Equals(MainData.Custom_Led_Setting[i, j].fill_g))
                                        {
                                            if (list_fill_b2[c].Equals(MainData.Custom_Led_Setting[i, j].fill_b))
                                            {
                                                addCut = true;
                                                addIndex = c;

                                                break;
                                            }
                                        }
                                    }
                                }

                                if (addCut.Equals(true))
                                {
                                    list_fill_LED_Num2[addIndex].Add(Convert.ToInt32(MainData.Custom_Led_Setting[i, j].tag));
                                }
                                else
                                {
                                    list_fill_r2.Add(MainData.Custom_Led_Setting[i, j].fill_r);
                                    list_fill_g2.Add(MainData.Custom_Led_Setting[i, j].fill_g);
                                    list_fill_b2.Add(MainData.Custom_Led_Setting[i, j].fill_b);

                                    List<int> temp_list_int = new List<int>();
                                    temp_list_int.Add(Convert.ToInt32(MainData.Custom_Led_Setting[i, j].tag));
                                    list_fill_LED_Num2.Add(temp_list_int);
                                }
                            }
                            else if (MainData.Custom_Led_Setting[i, j].style.Equals("Lapped"))
                            {
                                // Lapped, Sequence and Off slots record only their tag, in scan
                                // order.
                                list_del_LED_Num1.Add(Convert.ToInt32(MainData.Custom_Led_Setting[i, j].tag));
                            }
                            else if (MainData.Custom_Led_Setting[i, j].style.Equals("Sequence"))
                            {
                                list_del_LED_Num2.Add(Convert.ToInt32(MainData.Custom_Led_Setting[i, j].tag));
                            }
                            else if (MainData.Custom_Led_Setting[i, j].style.Equals("Off"))
                            {
                                list_del_LED_Num3.Add(Convert.ToInt32(MainData.Custom_Led_Setting[i, j].tag));
                            }
                            else if (MainData.Custom_Led_Setting[i, j].style.Equals("NoAnimation"))
                            {
                                bool addCut = false;
                                int addIndex = 0;

                                // Same color grouping, using the NoAnimation lists.
                                for (int c = 0; c < list_fill_r3.Count; c++)
                                {
                                    if (list_fill_r3[c].Equals(MainData.Custom_Led_Setting[i, j].fill_r))
                                    {
                                        if (list_fill_g3[c].Equals(MainData.Custom_Led_Setting[i, j].fill_g))
                                        {
                                            if (list_fill_b3[c].Equals(MainData.Custom_Led_Setting[i, j].fill_b))
                                            {
                                                addCut = true;
                                                addIndex = c;

                                                break;
                                            }
                                        }
                                    }
                                }

                                if (addCut.Equals(true))
                                {
                                    list_no_LED_Num1[addIndex].Add(Convert.ToInt32(MainData.Custom_Led_Setting[i, j].tag));
                                }
                                else
                                {
                                    list_fill_r3.Add(MainData.Custom_Led_Setting[i, j].fill_r);
                                    list_fill_g3.Add(MainData.Custom_Led_Setting[i, j].fill_g);
                                    list_fill_b3.Add(MainData.Custom_Led_Setting[i, j].fill_b);

                                    List<int> temp_list_int = new List<int>();
                                    temp_list_int.Add(Convert.ToInt32(MainData.Custom_Led_Setting[i, j].tag));
                                    list_no_LED_Num1.Add(temp_list_int);
                                }
                            }
                            else if (MainData.Custom_Led_Setting[i, j].style.Equals("ColorShift"))
                            {
                                // ColorShift slots record only their tag.
                                list_no_LED_Num2.Add(Convert.ToInt32(MainData.Custom_Led_Setting[i, j].tag));
                            }
                            else if (MainData.Custom_Led_Setting[i, j].style.Equals("Marquee"))
                            {
                                bool addCut = false;
                                int addIndex = 0;

                                // Same color grouping, using the Marquee lists.
                                for (int c = 0; c < list_fill_r4.Count; c++)
                                {
                                    if (list_fill_r4[c].Equals(MainData.Custom_Led_Setting[i, j].fill_r))
                                    {
                                        if (list_fill_g4[c].Equals(MainData.Custom_Led_Setting[i, j].fill_g))
                                        {
                                            if (list_fill_b4[c].Equals(MainData.Custom_Led_Setting[i, j].fill_b))
                                            {
                                                addCut = true;
                                                addIndex = c;

                                                break;
                                            }
                                        }
                                    }
                                }

                                if (addCut.Equals(true))
                                {
                                    list_no_LED_Num3[addIndex].Add(Convert.ToInt32(MainData.Custom_Led_Setting[i, j].tag));
                                }
                                else
                                {
                                    list_fill_r4.Add(MainData.Custom_Led_Setting[i, j].fill_r);
                                    list_fill_g4.Add(MainData.Custom_Led_Setting[i, j].fill_g);
                                    list_fill_b4.Add(MainData.Custom_Led_Setting[i, j].fill_b);

                                    List<int> temp_list_int = new List<int>();
                                    temp_list_int.Add(Convert.ToInt32(MainData.Custom_Led_Setting[i, j].tag));
                                    list_no_LED_Num3.Add(temp_list_int);
                                }
                            }
                        }
                    }

                    // Brightness comes from the per-header array and is also stored in
                    // MainData.iJargbV2_Brightness. Any value outside 1 to 5, including 0, is
                    // written as 5.
                    MainData.iJargbV2_Brightness = MainData.iArrayJargbV2_Brightness[index_device - 1];
                    if (MainData.iJargbV2_Brightness >= 1 && MainData.iJargbV2_Brightness <= 5)
                    {
                        str_b += MainData.iJargbV2_Brightness.ToString() + ",";
                    }
                    else
                    {
                        str_b += "5,";
                    }

                    // Each group is written as its style name, then R, G, B, then its tags. The
                    // output order is fixed: brightness, Breathing groups, Flashing groups,
                    // Lapped, Sequence, Off, NoAnimation groups, ColorShift, Marquee groups.
                    for (int j = 0; j < list_fill_r1.Count && j < list_fill_g1.Count && j < list_fill_b1.Count && j < list_fill_LED_Num1.Count; j++)
                    {
                        str_b += "Breathing" + ",";
                        str_b += list_fill_r1[j].ToString() + ",";
                        str_b += list_fill_g1[j].ToString() + ",";
                        str_b += list_fill_b1[j].ToString() + ",";
                        for (int y = 0; y < list_fill_LED_Num1[j].Count; y++)
                        {
                            str_b += list_fill_LED_Num1[j][y].ToString() + ","; 
                        }
                    }
                    // Flashing groups follow all Breathing groups, in the order their colors were
                    // first seen during the scan.
                    for (int j = 0; j < list_fill_r2.Count && j < list_fill_g2.Count && j < list_fill_b2.Count && j < list_fill_LED_Num2.Count; j++)
                    {
                        str_b += "Flashing" + ",";
                        str_b += list_fill_r2[j].ToString() + ",";
                        str_b += list_fill_g2[j].ToString() + ",";
                        str_b += list_fill_b2[j].ToString() + ",";
                        for (int y = 0; y < list_fill_LED_Num2[j].Count; y++)
                        {
                            str_b += list_fill_LED_Num2[j][y].ToString() + ",";
                        }
                    }

                    // The Lapped, Sequence, Off and ColorShift headers are written with the color
                    // 255,0,0 on every call. They appear even when no LED uses that style, so
                    // these four sections are always present.
                    str_b += "Lapped" + ",";
                    str_b += 255.ToString() + ",";
                    str_b += 0.ToString() + ",";
                    str_b += 0.ToString() + ",";

                    // Tags follow the header directly. An empty list leaves the next header right
                    // after "0,".
                    for (int j = 0; j < list_del_LED_Num1.Count; j++)
                    {
                        str_b += list_del_LED_Num1[j].ToString() + ",";
                    }
                
                    str_b += "Sequence" + ",";
                    str_b += 255.ToString() + ",";
                    str_b += 0.ToString() + ",";
                    str_b += 0.ToString() + ",";

                    for (int j = 0; j < list_del_LED_Num2.Count; j++)
                    {
                        str_b += list_del_LED_Num2[j].ToString() + ",";
                    }

                    str_b += "Off" + ",";
                    str_b += 255.ToString() + ",";
                    str_b += 0.ToString() + ",";
                    str_b += 0.ToString() + ",";

                    for (int j = 0; j < list_del_LED_Num3.Count; j++)
                    {
                        str_b += list_del_LED_Num3[j].ToString() + ",";
                    }

                    // NoAnimation groups come after the fixed Off section and before ColorShift.
                    for (int j = 0; j < list_fill_r3.Count && j < list_fill_g3.Count && j < list_fill_b3.Count && j < list_no_LED_Num1.Count; j++)
                    {
                        str_b += "NoAnimation" + ",";
                        str_b += list_fill_r3[j].ToString() + ",";
                        str_b += list_fill_g3[j].ToString() + ",";
                        str_b += list_fill_b3[j].ToString() + ",";
                        for (int y = 0; y < list_no_LED_Num1[j].Count; y++)
                        {
                            str_b += list_no_LED_Num1[j][y].ToString() + ",";
                        }
                    }
                    str_b += "ColorShift" + ",";
                    str_b += 255.ToString() + ",";
                    str_b += 0.ToString() + ",";
                    str_b += 0.ToString() + ",";

                    for (int j = 0; j < list_no_LED_Num2.Count; j++)
                    {
                        str_b += list_no_LED_Num2[j].ToString() + ",";
                    }

                    // Marquee groups are written last.
                    for (int j = 0; j < list_fill_r4.Count && j < list_fill_g4.Count && j < list_fill_b4.Count && j < list_no_LED_Num3.Count; j++)
                    {
                        str_b += "Marquee" + ",";
                        str_b += list_fill_r4[j].ToString() + ",";
                        str_b += list_fill_g4[j].ToString() + ",";
                        str_b += list_fill_b4[j].ToString() + ",";
                        for (int y = 0; y < list_no_LED_Num3[j].Count; y++)
                        {
                            str_b += list_no_LED_Num3[j][y].ToString() + ",";
                        }
                    }

                    // Worked example: brightness 3 and only tags 1 and 2 set to Breathing red give
                    // "3,Breathing,255,0,0,1,2,Lapped,255,0,0,Sequence,255,0,0,Off,255,0,0,ColorShift,255,0,0"
                    // after trimming. The string is never empty here, because the brightness is
                    // always appended.
                    if (str_b.Length > 0)
                    {
                        // (ps) Key最後一位若為逗號,刪除
                        str_b = str_b.Substring(0, str_b.Length - 1);
                    }

                    // The Advanced string is stored under the header-only name and the
                    // profile-specific name.
                    MainData.SetRegKey("LED", "MB_JARGB_V2_Advanced" + index_device.ToString(), str_b, RegistryValueKind.String);
                    MainData.SetRegKey("LED", "MB_JARGB_V2_Advanced" + index_device.ToString() + "_" + CurrentProfileIndex.ToString(), str_b, RegistryValueKind.String);

                    Thread.Sleep(50);
                    // After a 50 ms pause, MB_JARGB_V2 is set to SetJARGB_V2_<n>. This is skipped
                    // when the first chipset entry of the part item at CurrentPart_DeviceIndex is
                    // NUC126_MB800.
                    if (!MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].Chipest[0].Equals(EnumChipest.NUC126_MB800))
                    {
                        MainData.SetRegKey("LED", "MB_JARGB_V2", "SetJARGB_V2_" + index_device.ToString(), RegistryValueKind.String);
                        Thread.Sleep(10);
                    }
                } // (ps) Advanced End ~ 
                else
                {
                    // Basic mode repeats the Advanced prelude, with "Basic" as the page value.
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;

                    if (DataCenter.CurrentPartItem == null || DataCenter.CurrentStyleIndex == -1)
                    {
                        MainData.main_window.Panel_MB_800.List_Profile_Init();
                    }

                    MainData.main_window.profileFunction.UpdateMBSelectAll(DataCenter.CurrentMainDeviceName);
                    SaveProfile_Device();

                    MainData.SetRegKey("LED", "MB_JARGB_V2_Page" + index_device.ToString(), "Basic", RegistryValueKind.String);
                    MainData.SetRegKey("LED", "MB_JARGB_V2_Page" + index_device.ToString() + "_" + CurrentProfileIndex.ToString(), "Basic", RegistryValueKind.String);
                    Thread.Sleep(10);

                    // Each entry of this header's row becomes 21 comma-separated fields. These are
                    // Fixed_ID as eight uppercase hex digits (255 becomes 000000FF), Style, four
                    // R/G/B triples, ColorCount, SelectAll, Direction, ColorSelection, Speed,
                    // Brightness and LED_Num.
                    for (int j = 0; j < MainData.Led_Settings_MB800[i].Count; j++)
                    {
                        str += MainData.Led_Settings_MB800[i][j].Fixed_ID.ToString("X8") + ",";
                        str += MainData.Led_Settings_MB800[i][j].Style.ToString() + ",";

                        str += MainData.Led_Settings_MB800[i][j].Color_R1.ToString() + ",";
                        str += MainData.Led_Settings_MB800[i][j].Color_G1.ToString() + ",";
                        str += MainData.Led_Settings_MB800[i][j].Color_B1.ToString() + ",";

                        str += MainData.Led_Settings_MB800[i][j].Color_R2.ToString() + ",";
                        str += MainData.Led_Settings_MB800[i][j].Color_G2.ToString() + ",";
                        str += MainData.Led_Settings_MB800[i][j].Color_B2.ToString() + ",";

                        str += MainData.Led_Settings_MB800[i][j].Color_R3.ToString() + ",";
                        str += MainData.Led_Settings_MB800[i][j].Color_G3.ToString() + ",";
                        str += MainData.Led_Settings_MB800[i][j].Color_B3.ToString() + ",";

                        str += MainData.Led_Settings_MB800[i][j].Color_R4.ToString() + ",";
                        str += MainData.Led_Settings_MB800[i][j].Color_G4.ToString() + ",";
                        str += MainData.Led_Settings_MB800[i][j].Color_B4.ToString() + ",";

                        str += MainData.Led_Settings_MB800[i][j].ColorCount.ToString() + ",";
                        str += MainData.Led_Settings_MB800[i][j].SelectAll.ToString() + ",";
                        str += MainData.Led_Settings_MB800[i][j].Direction.ToString() + ",";
                        str += MainData.Led_Settings_MB800[i][j].ColorSelection.ToString() + ",";
                        str += MainData.Led_Settings_MB800[i][j].Speed.ToString() + ",";
                        str += MainData.Led_Settings_MB800[i][j].Brightness.ToString() + ",";
                        str += MainData.Led_Settings_MB800[i][j].LED_Num.ToString() + ",";

                        // This check reads the chipset of the part item at index 0. For
                        // NUC126_MB800, the style name for slot j comes from the j-th style combo
                        // box through CurrentStyleName, and the entry is also copied into
                        // JARGB_V2_Data[j] for the UI JSON.
                        if(MainData.List_PartItem != null && MainData.List_PartItem[0].Chipest[0].Equals(EnumChipest.NUC126_MB800))
                        {
                            MainData.JargbV2_Gen2_Basic_Style[j] = CurrentStyleName(j);
                            MainData.JargbV2_Gen2_Basic_Speed[j] = (int)MainData.Led_Settings_MB800[i][j].Speed;
                            MainData.JargbV2_Gen2_Basic_Brightness[j] = (int)MainData.Led_Settings_MB800[i][j].Brightness;

                            // The display name goes through JargbStyleToMSIStyleMB800, while Style
                            // keeps the raw value.
                            JARGB_V2_Data[j].StyleShowName = JargbStyleToMSIStyleMB800(MainData.Led_Settings_MB800[i][j].Style);
                            JARGB_V2_Data[j].Style = MainData.Led_Settings_MB800[i][j].Style;
                            // Unlike the registry string above, the UI copy stores Fixed_ID in hex
                            // with no zero padding, so 255 becomes FF.
                            JARGB_V2_Data[j].Fixed_ID = MainData.Led_Settings_MB800[i][j].Fixed_ID.ToString("X");
                            JARGB_V2_Data[j].Color_R1 = MainData.Led_Settings_MB800[i][j].Color_R1;
                            JARGB_V2_Data[j].Color_G1 = MainData.Led_Settings_MB800[i][j].Color_G1;
                            JARGB_V2_Data[j].Color_B1 = MainData.Led_Settings_MB800[i][j].Color_B1;
                            JARGB_V2_Data[j].Color_R2 = MainData.Led_Settings_MB800[i][j].Color_R2;
                            JARGB_V2_Data[j].Color_G2 = MainData.Led_Settings_MB800[i][j].Color_G2;
                            JARGB_V2_Data[j].Color_B2 = MainData.Led_Settings_MB800[i][j].Color_B2;
                            JARGB_V2_Data[j].Color_R3 = MainData.Led_Settings_MB800[i][j].Color_R3;
                            JARGB_V2_Data[j].Color_G3 = MainData.Led_Settings_MB800[i][j].Color_G3;
                            JARGB_V2_Data[j].Color_B3 = MainData.Led_Settings_MB800[i][j].Color_B3;
                            JARGB_V2_Data[j].Color_R4 = MainData.Led_Settings_MB800[i][j].Color_R4;
                            JARGB_V2_Data[j].Color_G4 = MainData.Led_Settings_MB800[i][j].Color_G4;
                            JARGB_V2_Data[j].Color_B4 = MainData.Led_Settings_MB800[i][j].Color_B4;
                            JARGB_V2_Data[j].ColorCount = MainData.Led_Settings_MB800[i][j].ColorCount;
                            JARGB_V2_Data[j].SelectAll = MainData.Led_Settings_MB800[i][j].SelectAll;
                            JARGB_V2_Data[j].Direction = MainData.Led_Settings_MB800[i][j].Direction;
                            JARGB_V2_Data[j].ColorSelection = MainData.Led_Settings_MB800[i][j].ColorSelection;
                            JARGB_V2_Data[j].Speed = MainData.Led_Settings_MB800[i][j].Speed;
                            JARGB_V2_Data[j].Brightness = MainData.Led_Settings_MB800[i][j].Brightness;
                            JARGB_V2_Data[j].LED_Num = MainData.Led_Settings_MB800[i][j].LED_Num;
                        }
                        else
                        {
                            // For other chipsets, only style, speed and brightness are stored,
                            // with the style mapped by JargbStyleToMSIStyle instead of being read
                            // from a combo box.
                            MainData.JargbV2_Gen2_Basic_Style[j] = JargbStyleToMSIStyle(MainData.Led_Settings_MB800[i][j].Style);
                            MainData.JargbV2_Gen2_Basic_Speed[j] = (int)MainData.Led_Settings_MB800[i][j].Speed;
                            MainData.JargbV2_Gen2_Basic_Brightness[j] = (int)MainData.Led_Settings_MB800[i][j].Brightness;
                        }                        
                    }

                    // An empty row writes no Info value and no SetJARGB_V2_ value. Info is stored
                    // only under the header-only name, with no profile suffix.
                    if (str.Length > 0)
                    {
                        str = str.Remove(str.Length - 1, 1);

                        MainData.SetRegKey("LED", "MB_JARGB_V2_Info" + index_device.ToString(), str, RegistryValueKind.String);

                        Thread.Sleep(50);

                        // The same chipset test as in Advanced mode, again reading the part item
                        // at CurrentPart_DeviceIndex.
                        if (!MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].Chipest[0].Equals(EnumChipest.NUC126_MB800))
                        {
                            MainData.SetRegKey("LED", "MB_JARGB_V2", "SetJARGB_V2_" + index_device.ToString(), RegistryValueKind.String);
                            Thread.Sleep(10);
                        }
                    }

                    string BasicKey = string.Empty;
                    // BasicKey always covers eight slots of style, speed and brightness, 24 fields
                    // in all. Slots the loop above did not update keep whatever the Gen2 arrays
                    // already held. A first slot with style Wave, speed 2 and brightness 3 starts
                    // the string with Wave,2,3.
                    for (int j = 0; j < 8; j++)
                    {
                        BasicKey += MainData.JargbV2_Gen2_Basic_Style[j] + ",";
                        BasicKey += MainData.JargbV2_Gen2_Basic_Speed[j].ToString() + ",";
                        BasicKey += MainData.JargbV2_Gen2_Basic_Brightness[j].ToString() + ",";
                    }

                    // After eight iterations the string is never empty, so removing the last
                    // character always drops the trailing comma.
                    BasicKey = BasicKey.Remove(BasicKey.Length - 1, 1);
                    MainData.SetRegKey("LED", "MB_JARGB_V2_Basic" + index_device.ToString(), BasicKey, RegistryValueKind.String);

                    // JARGB_V2_Data is serialized whichever chipset branch ran. This method
                    // refreshes its entries only on the NUC126_MB800 path; otherwise the JSON
                    // holds what the list already contained.
                    String BasicUI = EX_JSON.JSONSerializer<List<JARGB_V2_UIData>>(JARGB_V2_Data);
                    MainData.SetRegKey("LED", "MB_JARGB_V2_UI_" + index_device.ToString(), BasicUI, RegistryValueKind.String);
                    MainData.SetRegKey("LED", "MB_JARGB_V2_UI_" + index_device.ToString() + "_" + CurrentProfileIndex.ToString(), BasicUI, RegistryValueKind.String);
                    Thread.Sleep(10);
                }
            }

            // Runs in both modes and whether or not the support check passed. The panel is
            // therefore asked to apply lighting even when nothing was written.
            Panel_MB_800.Set_Device_Light();
        } // (ps) Preview_JARGB_Setting end ~ 

        /// <summary>
        /// Returns the Basic style name chosen for slot 0 to 7 in Jargb_V2_ComboBox_Style1 to
        /// Style8, using that box's SelectedIndex as a position in listJargbV2BasicStyleString. For
        /// example, index 2 with Style3 at SelectedIndex 1 returns the list's second entry.
        /// </summary>
        public string CurrentStyleName(int index)
        {
            // Slots outside 0 to 7 get "Wave" without reading any combo box.
            if (index < 0 || index > 7)
            {
                return ("Wave"); // (ps) Default
            }

            if(index ==0)
            {
                return listJargbV2BasicStyleString[Jargb_V2_ComboBox_Style1.SelectedIndex];
            }
            else if(index == 1)
            {
                return listJargbV2BasicStyleString[Jargb_V2_ComboBox_Style2.SelectedIndex];
            }
            else if (index == 2)
            {
                return listJargbV2BasicStyleString[Jargb_V2_ComboBox_Style3.SelectedIndex];
            }
            else if (index == 3)
            {
                return listJargbV2BasicStyleString[Jargb_V2_ComboBox_Style4.SelectedIndex];
            }
            else if (index == 4)
            {
                return listJargbV2BasicStyleString[Jargb_V2_ComboBox_Style5.SelectedIndex];
            }
            else if (index == 5)
            {
                return listJargbV2BasicStyleString[Jargb_V2_ComboBox_Style6.SelectedIndex];
            }
            else if (index == 6)
            {
                return listJargbV2BasicStyleString[Jargb_V2_ComboBox_Style7.SelectedIndex];
            }
            else if (index == 7)
            {
                return listJargbV2BasicStyleString[Jargb_V2_ComboBox_Style8.SelectedIndex];
            }
            else
            {
                return ("Wave"); // (ps) Default
            }
        }
    }
}
