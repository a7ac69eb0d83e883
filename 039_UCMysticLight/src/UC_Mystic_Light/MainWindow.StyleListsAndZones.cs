/*
 * Tracks which part indices run which lighting style, in lists such as list_Breathing and
 * list_Off, and manages the stack of sync buttons shown in SYNCZone. Sync toggles, RunStyles and
 * Monitor_3FA4_Change move indices between these lists, mostly through ChangeAllLists(list,
 * style), and then write the result with SaveProfile("ML3.cfg"). The int and parameterless
 * ChangeAllLists overloads shift stored indices when the part list changes size. Style colours and
 * cycle counts go to the "LED" registry section through MainData.SetRegKey. StackButtonArray,
 * StackButtonNameArray and StringStyleArray are parallel by slot, with names of the form
 * device|start|count, and a flag plus a null-checked ThreadStart field start and stop two
 * background check threads.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Effects;
using Control = System.Windows.Controls.Control;
using Newtonsoft.Json;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// 所有通道取消同步
        /// </summary>
        #region DisconnectAllSync
        public void DisconnectAllSync()
        {
            // Scans for the first non-null button whose Tag matches CurrentPartTag and stops at
            // that button whether or not it is synced. Only a checked SyncCheck leads to the
            // animation, unchecking, list removal and save, so an unsynced match returns without
            // saving anything.
            List<int> temp = new List<int>();
            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if ((StackButtonArray[i] != null) && (StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag))
                {
                    if (StackButtonArray[i].SyncCheck.IsChecked == true)
                    {
                        SetAnimation(); //動畫
                        StackButtonArray[i].SyncCheck.IsChecked = false;
                        temp.Add(StackButtonArray[i].iStartIndex);
                        // Passing -1 skips the clear-all step of ChangeAllLists, so every other
                        // part keeps its style and only this button's start index is taken out of
                        // the style lists.
                        ChangeAllLists(temp, -1);
                        this.SaveProfile("ML3.cfg");
                    }//if (StackButtonArray[i].SyncCheck.IsChecked == true) 
                    break;
                }//if ((StackButtonArray[i] != null) && (StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag)) 
            }//for (int i = 0; i < StackButtonArray.Length; i++) 
        }//public void DisconnectAllSync()
        #endregion DisconnectAllSync

        /// <summary>
        /// SmartRGB 通道取消同步
        /// </summary>
        #region SmartRGB_Break_Chan()
        public void SmartRGB_Break_Chan()
        {
            // Acts only when LEDEffect goes from false to true; when it is already true the method
            // does nothing. The save sits outside the loop, so it happens even if no button
            // matches CurrentPartTag.
            if (!MainData.List_PartItem[CurrentPartIndex].LEDEffect)
            {
                MainData.List_PartItem[CurrentPartIndex].LEDEffect = true;
                List<int> temp = new List<int>();
                for (int i = 0; i < StackButtonArray.Length; i++)
                {
                    if ((StackButtonArray[i] != null) && (StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag))
                    {
                        // Only the first button with the current part's tag is unsynced and has
                        // its start index pulled from the style lists; the break leaves any later
                        // button with the same tag untouched.
                        StackButtonArray[i].SyncCheck.IsChecked = false;
                        temp.Add(StackButtonArray[i].iStartIndex);
                        ChangeAllLists(temp, -1);
                        break;
                    }//if ((StackButtonArray[i] != null) && (StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag))
                }//for (int i = 0; i < StackButtonArray.Length; i++)
                this.SaveProfile("ML3.cfg");
            }//if (!MainData.List_PartItem[CurrentPartIndex].LEDEffect)
        }//public void SmartRGB_Break_Chan()
        #endregion SmartRGB_Break_Chan()

        //章魚人專用圈數
        #region SetCycleNum
        private void SetCycleNum()
        {
            // Chooses the registry key from the current part's first DeviceName entry and its
            // ShowName. For the header-type devices, a ShowName naming a JARGB_V2 header or EZ
            // Conn while the Gen2 basic grid or the advanced page is visible gets an empty value;
            // the numeric branches below are reached only when all four of those checks fail.
            int iNum = Apply_CycleNumber;
            if (MainData.List_PartItem[CurrentPartIndex].DeviceName[0] == EnumDeviceName.MB_JRAINBOW ||
                MainData.List_PartItem[CurrentPartIndex].DeviceName[0] == EnumDeviceName.I2C_ADDRESSABLE_LED ||
                MainData.List_PartItem[CurrentPartIndex].DeviceName[0] == EnumDeviceName.MB_800_JARGB2 ||
                MainData.List_PartItem[CurrentPartIndex].DeviceName[0] == EnumDeviceName.MB_800_JARGB3 ||
                MainData.List_PartItem[CurrentPartIndex].DeviceName[0] == EnumDeviceName.MB_800_JAF) //jrainbow系列需要自訂
            {
                // These visibility-gated checks must stay ahead of the plain-name branches,
                // because a ShowName containing "JARGB_V2_1" also satisfies the later JRAINBOW1
                // test; reordering them would store the number instead of the empty value. EZ Conn
                // maps to the JRAINBOW4 key in both groups.
                if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_1") > -1 && //header1使用 JARGB_V2_1 且要是進階面板或基礎面板 因為已經支援GEN2
                (((JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible)) && (JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))) ||
                (JargbV2_SettingPage_Advanced.Visibility.Equals(Visibility.Visible))))
                {
                    // The key is written with an empty string rather than left untouched, so a
                    // stale number from an earlier call is overwritten while a Gen2 panel is
                    // showing.
                    MainData.SetRegKey("LED", "JRAINBOW1_CycleNumber", "");
                }
                else
                if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_2") > -1 && //header1使用 JARGB_V2_2 且要是進階面板或基礎面板 因為已經支援GEN2
                (((JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible)) && (JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))) ||
                (JargbV2_SettingPage_Advanced.Visibility.Equals(Visibility.Visible))))
                {
                    MainData.SetRegKey("LED", "JRAINBOW2_CycleNumber", "");
                }
                else
                if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_3") > -1 && //header1使用 JARGB_V2_3 且要是進階面板或基礎面板 因為已經支援GEN2
                (((JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible)) && (JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))) ||
                (JargbV2_SettingPage_Advanced.Visibility.Equals(Visibility.Visible))))
                {
                    MainData.SetRegKey("LED", "JRAINBOW3_CycleNumber", "");
                }
                else
                if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("EZ Conn") > -1 && //header1使用 EZConn 且要是進階面板或基礎面板 因為已經支援GEN2
                (((JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible)) && (JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))) ||
                (JargbV2_SettingPage_Advanced.Visibility.Equals(Visibility.Visible))))
                {
                    MainData.SetRegKey("LED", "JRAINBOW4_CycleNumber", "");
                }
                else
                if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JRAINBOW1") > -1 || MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_1") > -1)
                {
                    MainData.SetRegKey("LED", "JRAINBOW1_CycleNumber", iNum.ToString());
                }
                else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JRAINBOW2") > -1 || MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_2") > -1)
                {
                    MainData.SetRegKey("LED", "JRAINBOW2_CycleNumber", iNum.ToString());
                }
                else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JRAINBOW3") > -1 || MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_3") > -1)
                {
                    MainData.SetRegKey("LED", "JRAINBOW3_CycleNumber", iNum.ToString());
                }
                else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("EZ Conn") > -1)
                {
                    MainData.SetRegKey("LED", "JRAINBOW4_CycleNumber", iNum.ToString());
                }
            }
            else if (MainData.List_PartItem[CurrentPartIndex].DeviceName[0] == EnumDeviceName.MB_JCORSAIR_STRIP)
            {
                MainData.SetRegKey("LED", "JCORSAIR_CycleNumber", iNum.ToString());
            }
            else if (MainData.List_PartItem[CurrentPartIndex].DeviceName[0] == EnumDeviceName.MB_JAF)
            {
                MainData.SetRegKey("LED", "JAF_CycleNumber", iNum.ToString());
            }
            // The shared key is always written with an asterisk prefix: with Apply_CycleNumber = 3
            // it stores "*3", while a per-header key such as JCORSAIR_CycleNumber stores plain
            // "3".
            MainData.SetRegKey("LED", "CycleNumber", "*" + iNum.ToString());
        }
        #endregion
        //執行多燈效

        #region RunStyles
        private void RunStyles(string infos, int style_index, byte r, byte g, byte b)
        {
            // infos is a comma-separated list of part indices, so "0,2,5" becomes [0, 2, 5]. An
            // empty token, such as the one after a trailing comma, makes Convert.ToInt32 throw
            // FormatException before any list has been changed.
            string[] temp;
            temp = infos.Split(',');
            List<int> TempList = new List<int>();
            for (int i = 0; i < temp.Length; i++)
            {
                TempList.Add(Convert.ToInt32(temp[i]));
            }
            // Hands every index to the chosen style. Unless style_index is -1, this empties all
            // other style lists first, so afterwards only this style's list holds indices.
            ChangeAllLists(TempList, style_index);
            // Stores the given colour in the fields of the chosen style. Off and Wave keep no
            // colour, and MLG ignores r, g and b in favour of a fixed colour. A style with no case
            // here only has its list updated before the save.
            switch ((AllSyncStyleMB800)style_index)
            {
                case AllSyncStyleMB800.Off:
                    break;
                case AllSyncStyleMB800.Steady:
                    // Steady fills both the NoAnimation_* and Steady_* fields with the same
                    // colour, and Breath does the same for the Breathing_* and Breath_* fields.
                    NoAnimation_R = r;
                    NoAnimation_G = g;
                    NoAnimation_B = b;
                    Steady_R = r;
                    Steady_G = g;
                    Steady_B = b;
                    break;
                case AllSyncStyleMB800.Breath:
                    Breathing_R = r;
                    Breathing_G = g;
                    Breathing_B = b;
                    Breath_R = r;
                    Breath_G = g;
                    Breath_B = b;
                    break;
                case AllSyncStyleMB800.Flashing:
                    Flashing_R = r;
                    Flashing_G = g;
                    Flashing_B = b;
                    break;
                case AllSyncStyleMB800.Wave:
                    break;
                case AllSyncStyleMB800.CPUTemp:
                    // Flattens the CPU temperature colour table into r,g,b triples, with a comma
                    // after every value: entries (255,0,0) and (0,0,255) give "255,0,0,0,0,255,".
                    // Each entry must have at least three elements, or the indexing throws.
                    string sTemp = "";
                    for (int i = 0; i < Array_AllSyncCPUTempMultiColorValue.Length; i++)
                    {
                        sTemp = sTemp + Array_AllSyncCPUTempMultiColorValue[i][0].ToString() + ",";
                        sTemp = sTemp + Array_AllSyncCPUTempMultiColorValue[i][1].ToString() + ",";
                        sTemp = sTemp + Array_AllSyncCPUTempMultiColorValue[i][2].ToString() + ",";
                    }

                    // The flattened table and the three temperature thresholds go to separate
                    // keys, each threshold as its decimal string.
                    MainData.SetRegKey("LED", "MultiColorsAllsync_CPUTemp", sTemp);
                    MainData.SetRegKey("LED", "Allsync_CPUTemp0", iAll_CPUTemp0.ToString());
                    MainData.SetRegKey("LED", "Allsync_CPUTemp1", iAll_CPUTemp1.ToString());
                    MainData.SetRegKey("LED", "Allsync_CPUTemp2", iAll_CPUTemp2.ToString());
                    break;
                case AllSyncStyleMB800.Music:
                    {
                        // Music always serializes exactly four colours and four toggles from
                        // Panel_Sync in the same trailing-comma format, so bAll_MusicColors and
                        // bAll_MusicToggles need at least four entries each.
                        string musicColors = "";
                        for (int i = 0; i < 4; i++)
                        {
                            musicColors = musicColors + Panel_Sync.bAll_MusicColors[i][0].ToString() + ",";
                            musicColors = musicColors + Panel_Sync.bAll_MusicColors[i][1].ToString() + ",";
                            musicColors = musicColors + Panel_Sync.bAll_MusicColors[i][2].ToString() + ",";
                        }

                        string musicToggles = "";
                        for (int i = 0; i < 4; i++)
                        {
                            musicToggles = musicToggles + Panel_Sync.bAll_MusicToggles[i].ToString() + ",";
                        }

                        MainData.SetRegKey("LED", "Allsync_MusicRainbow", Panel_Sync.bAll_MusicRainbow.ToString());
                        MainData.SetRegKey("LED", "Allsync_MultiColors", musicColors);
                        MainData.SetRegKey("LED", "AllSync_MusicToggles", musicToggles);
                        Music_R = r;
                        Music_G = g;
                        Music_B = b;
                        break;
                    }
                case AllSyncStyleMB800.MLG:
                    CustomSteady_R = 200;
                    CustomSteady_G = 16;
                    CustomSteady_B = 46;
                    break;
            }//switch ((AllSyncStyleMB800)style_index) 
            // Saves once, after both the lists and the colour fields are updated, so the profile
            // gets them together.
            this.SaveProfile("ML3.cfg");
        }//private void RunStyles(string infos, int style_index, byte r, byte g, byte b) 
        #endregion

        #region Monitor_3FA4事件
        /// <summary>
        /// 灰色控制器狀態檢查
        /// </summary>
        public void Monitor_3FA4_Change(int index, int style_index)
        {
            // Maps raw style codes to lists by literal number rather than through
            // AllSyncStyleMB800: 0 Off, 1 Rainbow, 2 NoAnimation, 3 Breathing, 4 CPUTemp, 5
            // Flashing, 6 ColorShift, 7 Music, 8 CustomSteady. The index is appended without being
            // removed from other lists and without a duplicate check, so repeated calls can leave
            // it in several lists or twice in one. Any other code adds nothing but still saves.
            if (style_index == 3) list_Breathing.Add(index);
            if (style_index == 5) list_Flashing.Add(index);
            if (style_index == 0) list_Off.Add(index);
            if (style_index == 2) list_NoAnimation.Add(index);
            if (style_index == 1) list_Rainbow.Add(index);
            if (style_index == 4) list_CPUTemp.Add(index);
            if (style_index == 6) list_ColorShift.Add(index);
            if (style_index == 7) list_Music.Add(index);
            if (style_index == 8) list_CustomSteady.Add(index);

            //儲存
            this.SaveProfile("ML3.cfg");
        }
        #endregion

        #region ChangeAllLists
        /// <summary>
        /// Moves a set of part indices to one style. Any style_index other than -1 first clears all
        /// nine lists, so the chosen list ends up holding exactly indexs and the rest are empty.
        /// With -1 nothing is cleared and each index is removed from the nine lists. list_Marquee,
        /// list_Lapped, list_Sequence and list_Movie are never touched here.
        /// </summary>
        private void ChangeAllLists(List<int> indexs, int style_index)
        {
            if (style_index != -1)
            {
                list_Breathing.Clear();
                list_Flashing.Clear();
                list_ColorShift.Clear();
                list_Off.Clear();
                list_NoAnimation.Clear();
                list_Rainbow.Clear();
                list_CPUTemp.Clear();
                list_Music.Clear();
                list_CustomSteady.Clear();
            }//if (style_index != -1) 
            // Each of the nine blocks follows one pattern: the target list gets a copy of indexs
            // in order, duplicates included, so [2, 2] for Breath gives list_Breathing [2, 2].
            // Every other list loses those indices.
            if (style_index == (int)AllSyncStyleMB800.Breath)
            {
                list_Breathing.Clear();
                for (int i = 0; i < indexs.Count; i++)
                {
                    list_Breathing.Add(indexs[i]);
                }//for (int i = 0; i < indexs.Count; i++) 
            }//if (style_index == (int)AllSyncStyleMB800.Breath) 
            else
            {
                // Removal takes out only the first match for each index: list_Breathing [1, 3, 3]
                // with indexs [3] becomes [1, 3]. After the clear-all step this loop finds nothing
                // to remove.
                foreach (int itemt in indexs)
                {
                    for (int i = 0; i < list_Breathing.Count; i++)
                    {
                        if (itemt == list_Breathing[i])
                        {
                            list_Breathing.RemoveAt(i);
                            break;
                        }//if (itemt == list_Breathing[i]) 
                    }//for (int i = 0; i < list_Breathing.Count; i++) 
                }//foreach (int itemt in indexs) 
            }//else 

            if (style_index == (int)AllSyncStyleMB800.Flashing)
            {
                list_Flashing.Clear();
                for (int i = 0; i < indexs.Count; i++)
                {
                    list_Flashing.Add(indexs[i]);
                }//for (int i = 0; i < indexs.Count; i++) 
            }//if (style_index == (int)AllSyncStyleMB800.Flashing) 
            else
            {
                foreach (int itemt in indexs)
                {
                    for (int i = 0; i < list_Flashing.Count; i++)
                    {
                        if (itemt == list_Flashing[i])
                        {
                            list_Flashing.RemoveAt(i);
                            break;
                        }//if (itemt == list_Flashing[i]) 
                    }//for (int i = 0; i < list_Flashing.Count; i++) 
                }//foreach (int itemt in indexs) 
            }//else 

            if (style_index == (int)AllSyncStyleMB800.ColorShift)
            {
                list_ColorShift.Clear();
                for (int i = 0; i < indexs.Count; i++)
                {
                    list_ColorShift.Add(indexs[i]);
                }//for (int i = 0; i < indexs.Count; i++) 
            }//if (style_index == (int)AllSyncStyleMB800.ColorShift) 
            else
            {
                foreach (int itemt in indexs)
                {
                    for (int i = 0; i < list_ColorShift.Count; i++)
                    {
                        if (itemt == list_ColorShift[i])
                        {
                            list_ColorShift.RemoveAt(i);
                            break;
                        }//if (itemt == list_ColorShift[i]) 
                    }//for (int i = 0; i < list_ColorShift.Count; i++) 
                }//foreach (int itemt in indexs) 
            }//else 

            if (style_index == (int)AllSyncStyleMB800.Off)
            {
                list_Off.Clear();
                for (int i = 0; i < indexs.Count; i++)
                {
                    list_Off.Add(indexs[i]);
                }//for (int i = 0; i < indexs.Count; i++) 
            }//if (style_index == (int)AllSyncStyleMB800.Off) 
            else
            {
                foreach (int itemt in indexs)
                {
                    for (int i = 0; i < list_Off.Count; i++)
                    {
                        if (itemt == list_Off[i])
                        {
                            list_Off.RemoveAt(i);
                            break;
                        }//if (itemt == list_Off[i]) 
                    }//for (int i = 0; i < list_Off.Count; i++) 
                }//foreach (int itemt in indexs) 
            }//else 

            if (style_index == (int)AllSyncStyleMB800.Steady)
            {
                list_NoAnimation.Clear();
                for (int i = 0; i < indexs.Count; i++)
                {
                    list_NoAnimation.Add(indexs[i]);
                }//for (int i = 0; i < indexs.Count; i++) 
            }//if (style_index == (int)AllSyncStyleMB800.Steady) 
            else
            {
                foreach (int itemt in indexs)
                {
                    for (int i = 0; i < list_NoAnimation.Count; i++)
                    {
                        if (itemt == list_NoAnimation[i])
                        {
                            list_NoAnimation.RemoveAt(i);
                            break;
                        }//if (itemt == list_NoAnimation[i]) 
                    }//for (int i = 0; i < list_NoAnimation.Count; i++) 
                }//foreach (int itemt in indexs) 
            }//else 

            if (style_index == (int)AllSyncStyleMB800.ColorCycle)
            {
                list_Rainbow.Clear();
                for (int i = 0; i < indexs.Count; i++)
                {
                    list_Rainbow.Add(indexs[i]);
                }//for (int i = 0; i < indexs.Count; i++) 
            }//if (style_index == (int)AllSyncStyleMB800.ColorCycle) 
            else
            {
                foreach (int itemt in indexs)
                {
                    for (int i = 0; i < list_Rainbow.Count; i++)
                    {
                        if (itemt == list_Rainbow[i])
                        {
                            list_Rainbow.RemoveAt(i);
                            break;
                        }//if (itemt == list_Rainbow[i]) 
                    }//for (int i = 0; i < list_Rainbow.Count; i++) 
                }//foreach (int itemt in indexs) 
            }//else 

            if (style_index == (int)AllSyncStyleMB800.CPUTemp)
            {
                list_CPUTemp.Clear();
                for (int i = 0; i < indexs.Count; i++)
                {
                    list_CPUTemp.Add(indexs[i]);
                }//for (int i = 0; i < indexs.Count; i++) 
            }//if (style_index == (int)AllSyncStyleMB800.CPUTemp) 
            else
            {
                foreach (int itemt in indexs)
                {
                    for (int i = 0; i < list_CPUTemp.Count; i++)
                    {
                        if (itemt == list_CPUTemp[i])
                        {
                            list_CPUTemp.RemoveAt(i);
                            break;
                        }//if (itemt == list_CPUTemp[i]) 
                    }//for (int i = 0; i < list_CPUTemp.Count; i++) 
                }//foreach (int itemt in indexs) 
            }//else 

            if (style_index == (int)AllSyncStyleMB800.Music)
            {
                list_Music.Clear();
                for (int i = 0; i < indexs.Count; i++)
                {
                    list_Music.Add(indexs[i]);
                }//for (int i = 0; i < indexs.Count; i++) 
            }//if (style_index == (int)AllSyncStyleMB800.Music) 
            else
            {
                foreach (int itemt in indexs)
                {
                    for (int i = 0; i < list_Music.Count; i++)
                    {
                        if (itemt == list_Music[i])
                        {
                            list_Music.RemoveAt(i);
                            break;
                        }//if (itemt == list_Music[i]) 
                    }//for (int i = 0; i < list_Music.Count; i++) 
                }//foreach (int itemt in indexs) 
            }//else 

            if (style_index == (int)AllSyncStyleMB800.MLG)
            {
                list_CustomSteady.Clear();
                for (int i = 0; i < indexs.Count; i++)
                {
                    list_CustomSteady.Add(indexs[i]);
                }//for (int i = 0; i < indexs.Count; i++) 
            }//if (style_index == (int)AllSyncStyleMB800.MLG) 
            else
            {
                foreach (int itemt in indexs)
                {
                    for (int i = 0; i < list_CustomSteady.Count; i++)
                    {
                        if (itemt == list_CustomSteady[i])
                        {
                            list_CustomSteady.RemoveAt(i);
                            break;
                        }//if (itemt == list_CustomSteady[i]) 
                    }//for (int i = 0; i < list_CustomSteady.Count; i++) 
                }//foreach (int itemt in indexs) 
            }//else 
        }//private void ChangeAllLists(List<int> indexs) 
        #endregion


        #region ChangeAllLists(int index)
        /// <summary>
        /// Given the index of a removed part, moves every stored index above it down by one across
        /// all thirteen lists, including Marquee, Lapped, Sequence and Movie. With index 2, [1, 3,
        /// 5] becomes [1, 2, 4]. An entry equal to 2 is left unchanged.
        /// </summary>
        private void ChangeAllLists(int index)
        {
            for (int i = 0; i < list_Breathing.Count; i++)
            {
                if (index < list_Breathing[i])
                {
                    list_Breathing[i]--;
                }
            }
            for (int i = 0; i < list_Flashing.Count; i++)
            {
                if (index < list_Flashing[i])
                {
                    list_Flashing[i]--;
                }
            }
            for (int i = 0; i < list_Marquee.Count; i++)
            {
                if (index < list_Marquee[i])
                {
                    list_Marquee[i]--;
                }
            }
            for (int i = 0; i < list_ColorShift.Count; i++)
            {
                if (index < list_ColorShift[i])
                {
                    list_ColorShift[i]--;
                }
            }
            for (int i = 0; i < list_Lapped.Count; i++)
            {
                if (index < list_Lapped[i])
                {
                    list_Lapped[i]--;
                }
            }
            for (int i = 0; i < list_Sequence.Count; i++)
            {
                if (index < list_Sequence[i])
                {
                    list_Sequence[i]--;
                }
            }
            for (int i = 0; i < list_Off.Count; i++)
            {
                if (index < list_Off[i])
                {
                    list_Off[i]--;
                }
            }
            for (int i = 0; i < list_NoAnimation.Count; i++)
            {
                if (index < list_NoAnimation[i])
                {
                    list_NoAnimation[i]--;
                }
            }
            for (int i = 0; i < list_Rainbow.Count; i++)
            {
                if (index < list_Rainbow[i])
                {
                    list_Rainbow[i]--;
                }
            }
            for (int i = 0; i < list_Music.Count; i++)
            {
                if (index < list_Music[i])
                {
                    list_Music[i]--;
                }
            }
            for (int i = 0; i < list_Movie.Count; i++)
            {
                if (index < list_Movie[i])
                {
                    list_Movie[i]--;
                }
            }
            for (int i = 0; i < list_CPUTemp.Count; i++)
            {
                if (index < list_CPUTemp[i])
                {
                    list_CPUTemp[i]--;
                }
            }
            for (int i = 0; i < list_CustomSteady.Count; i++)
            {
                if (index < list_CustomSteady[i])
                {
                    list_CustomSteady[i]--;
                }
            }//  list_CustomSteady
        }
        #endregion


        #region ChangeAllLists()
        /// <summary>
        /// Bumps any entry equal to the current MainData.List_PartItem.Count up by one, in all
        /// thirteen lists: with Count 4, [2, 4] becomes [2, 5]. Only exact matches move, so the
        /// result depends on whether Count is read before or after the part list changes.
        /// </summary>
        private void ChangeAllLists()
        {
            for (int i = 0; i < list_Breathing.Count; i++)
            {
                if (MainData.List_PartItem.Count == list_Breathing[i])
                {
                    list_Breathing[i]++;
                }
            }
            for (int i = 0; i < list_Flashing.Count; i++)
            {
                if (MainData.List_PartItem.Count == list_Flashing[i])
                {
                    list_Flashing[i]++;
                }
            }
            for (int i = 0; i < list_Marquee.Count; i++)
            {
                if (MainData.List_PartItem.Count == list_Marquee[i])
                {
                    list_Marquee[i]++;
                }
            }
            for (int i = 0; i < list_ColorShift.Count; i++)
            {
                if (MainData.List_PartItem.Count == list_ColorShift[i])
                {
                    list_ColorShift[i]++;
                }
            }
            for (int i = 0; i < list_Lapped.Count; i++)
            {
                if (MainData.List_PartItem.Count == list_Lapped[i])
                {
                    list_Lapped[i]++;
                }
            }
            for (int i = 0; i < list_Sequence.Count; i++)
            {
                if (MainData.List_PartItem.Count == list_Sequence[i])
                {
                    list_Sequence[i]++;
                }
            }
            for (int i = 0; i < list_Off.Count; i++)
            {
                if (MainData.List_PartItem.Count == list_Off[i])
                {
                    list_Off[i]++;
                }
            }
            for (int i = 0; i < list_NoAnimation.Count; i++)
            {
                if (MainData.List_PartItem.Count == list_NoAnimation[i])
                {
                    list_NoAnimation[i]++;
                }
            }
            for (int i = 0; i < list_Rainbow.Count; i++)
            {
                if (MainData.List_PartItem.Count == list_Rainbow[i])
                {
                    list_Rainbow[i]++;
                }
            }
            for (int i = 0; i < list_Music.Count; i++)
            {
                if (MainData.List_PartItem.Count == list_Music[i])
                {
                    list_Music[i]++;
                }
            }
            for (int i = 0; i < list_Movie.Count; i++)
            {
                if (MainData.List_PartItem.Count == list_Movie[i])
                {
                    list_Movie[i]++;
                }
            }
            for (int i = 0; i < list_CPUTemp.Count; i++)
            {
                if (MainData.List_PartItem.Count == list_CPUTemp[i])
                {
                    list_CPUTemp[i]++;
                }
            }
            for (int i = 0; i < list_CustomSteady.Count; i++)
            {
                if (MainData.List_PartItem.Count == list_CustomSteady[i])
                {
                    list_CustomSteady[i]++;
                }
            }//list_CustomSteady
        }
        #endregion


        #region StopRazerCheckThread()
        /// <summary>
        /// Stops the Razer check thread by clearing bRazerCheck and polling the thread's state
        /// until it reports Stopped, waiting 50 ms between checks.
        /// </summary>
        private void StopRazerCheckThread()
        {
            if (Thread_TimerRazerCheck != null)
            {
                // pollCount counts the 50 ms polls before the thread is forced to stop.
                int pollCount = 0;
                bRazerCheck = false;
                while (Thread_TimerRazerCheck != null && Thread_TimerRazerCheck.ThreadState != System.Threading.ThreadState.Stopped)
                {
                    // The limit is tested before pollCount++, so 41 sleeps of 50 ms (about 2.05 s)
                    // pass before the next iteration aborts the thread. Join then blocks until it
                    // has actually ended, and the loop exits.
                    if (pollCount > 40)
                    {
                        MainData.LogMessage.WriteErrLog("-StopRazerCheckThread Abort");
                        Thread_TimerRazerCheck.Abort();
                        MainData.LogMessage.WriteErrLog("-StopRazerCheckThread Join");
                        Thread_TimerRazerCheck.Join();
                        break;
                    }//if (pollCount > 40) 
                    pollCount++;
                    MainData.LogMessage.WriteErrLog("-StopRazerCheckThread wait 50ms");
                    System.Threading.Thread.Sleep(50);
                    // The flag is cleared again after every sleep, so a true written in the
                    // meantime does not survive into the next check.
                    bRazerCheck = false;
                }
                // Both fields are nulled whether the thread ended on its own or was aborted.
                // StartRazerCheckThread only builds a new thread when ThreadStart_TimerRazerCheck
                // is null, so leaving it set would block every later restart.
                ThreadStart_TimerRazerCheck = null;
                Thread_TimerRazerCheck = null;
                MainData.LogMessage.WriteErrLog("-StopRazerCheckThread");
            }
        }//private void StopRazerCheckThread() 
        #endregion


        #region StartRazerCheckThread()
        private void StartRazerCheckThread()
        {
            if (DataCenter.PlatformInfo.PlatformType != CS_CommonAPI.Enum_Platform.Intel_DTC) //因為INTEL會鎖死,所以在INTEL就不檢查
            {
                // The null check turns a repeated start into a no-op until the stop method has
                // cleared the field. The flag is set before Start, so it is already true when the
                // thread begins.
                if (ThreadStart_TimerRazerCheck == null)
                {
                    MainData.LogMessage.WriteErrLog("-StartRazerCheckThread");
                    bRazerCheck = true;
                    ThreadStart_TimerRazerCheck = new ThreadStart(IlluminationMonitor_RazerCheck);
                    Thread_TimerRazerCheck = new Thread(ThreadStart_TimerRazerCheck);
                    Thread_TimerRazerCheck.Start();
                }
            }
        }//private void StartRazerCheckThread() 
        #endregion


        #region StopSignalRGBCheckThread()
        /// <summary>
        /// Same stop sequence as the Razer thread, applied to the SignalRGB check: clear
        /// bSignalRGBCheck, poll every 50 ms, abort and join after 41 waits, then null both fields.
        /// </summary>
        private void StopSignalRGBCheckThread()
        {
            if (Thread_TimerSignalRGBCheck != null)
            {
                int pollCount = 0;
                bSignalRGBCheck = false;
                while (Thread_TimerSignalRGBCheck != null && Thread_TimerSignalRGBCheck.ThreadState != System.Threading.ThreadState.Stopped)
                {
                    if (pollCount > 40)
                    {
                        MainData.LogMessage.WriteErrLog("-StopSignalRGBCheckThread Abort");
                        Thread_TimerSignalRGBCheck.Abort();
                        MainData.LogMessage.WriteErrLog("-StopSignalRGBCheckThread Join");
                        Thread_TimerSignalRGBCheck.Join();
                        break;
                    }//if (pollCount > 40) 
                    pollCount++;
                    MainData.LogMessage.WriteErrLog("-StopSignalRGBCheckThread wait 50ms");
                    System.Threading.Thread.Sleep(50);
                    bSignalRGBCheck = false;
                }
                ThreadStart_TimerSignalRGBCheck = null;
                Thread_TimerSignalRGBCheck = null;
                MainData.LogMessage.WriteErrLog("-StopSignalRGBCheckThread");
            }
        }//private void StopSignalRGBCheckThread() 
        #endregion


        #region StartSignalRGBCheckThread()
        private void StartSignalRGBCheckThread()
        {
            if (DataCenter.PlatformInfo.PlatformType != CS_CommonAPI.Enum_Platform.Intel_DTC) //因為INTEL會鎖死,所以在INTEL就不檢查
            {
                // As with the Razer thread, a new SignalRGB thread is created only when its
                // ThreadStart field is null, with the flag raised before Start; Intel_DTC
                // platforms never start it.
                if (ThreadStart_TimerSignalRGBCheck == null)
                {
                    MainData.LogMessage.WriteErrLog("-StartSignalRGBCheckThread");
                    bSignalRGBCheck = true;
                    ThreadStart_TimerSignalRGBCheck = new ThreadStart(IlluminationMonitor_SignalRGBCheck);
                    Thread_TimerSignalRGBCheck = new Thread(ThreadStart_TimerSignalRGBCheck);
                    Thread_TimerSignalRGBCheck.Start();
                }
            }
        }//private void StartSignalRGBCheckThread() 
        #endregion


        #region InitialFunctionStackBtnArray
        public void InitialFunctionStackBtnArray(int index)
        {
            // Builds a button for every slot with a non-empty name, wiring both mouse handlers and
            // fixing the width at 144. The control is named from its style plus the second field
            // of the name, so "JRAINBOW1|3|5" with style S gives S3. A name lacking two '|'
            // separators makes Substring throw.
            string temp = "";
            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (StackButtonNameArray[i] != "")
                {
                    temp = StackButtonNameArray[i].Substring(StackButtonNameArray[i].IndexOf("|") + 1);
                    StackButtonArray[i] = new UserControl_SyncBTN(StringStyleArray[i], StackButtonNameArray[i]);
                    StackButtonArray[i].Width = 144;
                    StackButtonArray[i].stack_button.Click += new RoutedEventHandler(stack_button_Click);
                    StackButtonArray[i].stack_button.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(stack_button_PreviewMouseLeftButtonDown);
                    StackButtonArray[i].Name = StringStyleArray[i] + temp.Substring(0, temp.IndexOf("|"));
                    MainData.LogMessage.WriteErrLog("Initial Stack Button: " + StackButtonArray[i].Name + "(" + i.ToString() + ")");
                }

                // Slots after index have their names blanked after this pass's build step, and
                // ModifyButtonArray inserts into the first empty name it finds.
                if (index < i)
                {
                    if (i < StackButtonNameArray.Count)
                    {
                        StackButtonNameArray[i] = "";
                    }
                    else
                        StackButtonNameArray.Add("");
                }
            }
        }
        #endregion InitialFunctionStackBtnArray


        #region ModifyButtonArray
        /// <summary>
        /// 改變stack button內容
        /// </summary>
        public void ModifyButtonArray(int EditType, string btnName, string btnStyle = "")
        {
            // EditType 0 inserts a button and 1 removes one by exact name; any other value changes
            // nothing.
            switch (EditType)
            {
                case 0:
                    string temp = "";
                    // Fills the first slot whose name is empty, building the button the same way
                    // as InitialFunctionStackBtnArray. When no slot is empty, the button is not
                    // added and nothing reports it.
                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        if (StackButtonNameArray[i] == "")
                        {
                            StackButtonNameArray[i] = btnName;
                            StringStyleArray[i] = btnStyle;
                            temp = StackButtonNameArray[i].Substring(StackButtonNameArray[i].IndexOf("|") + 1);
                            StackButtonArray[i] = new UserControl_SyncBTN(StringStyleArray[i], StackButtonNameArray[i]);
                            StackButtonArray[i].Width = 144;
                            StackButtonArray[i].stack_button.Click += new RoutedEventHandler(stack_button_Click);
                            StackButtonArray[i].stack_button.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(stack_button_PreviewMouseLeftButtonDown);
                            StackButtonArray[i].Name = StringStyleArray[i] + temp.Substring(0, temp.IndexOf("|"));
                            MainData.LogMessage.WriteErrLog("Insert Stack Button: " + StackButtonArray[i].Name + "(" + i.ToString() + ")");
                            break;
                        }
                    }
                    break;

                case 1:
                    // Removes the first slot whose name equals btnName and compacts the later
                    // slots leftwards. The removed button's iCount is read first, falling back to
                    // 1 if the read throws (for example on a null slot), and is passed to
                    // ModifyTag on each moved button.
                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        if (StackButtonNameArray[i] == btnName)
                        {
                            int ini_icount = 1;
                            try { ini_icount = StackButtonArray[i].iCount; }
                            catch (Exception) { ini_icount = 1; }
                            for (int j = i; j < StackButtonArray.Length; j++)
                            {
                                // Each later slot moves one step left until the next name is empty
                                // or the last slot is reached. That slot is then blanked, and its
                                // element is removed with a null appended, so the array length
                                // stays the same. With named slots A, B, C and an empty fourth,
                                // removing A gives B, C, old fourth element, null.
                                if (j < (StackButtonArray.Length - 1))
                                {
                                    if (StackButtonNameArray[j + 1] != "")
                                    {
                                        StackButtonNameArray[j] = StackButtonNameArray[j + 1];
                                        StringStyleArray[j] = StringStyleArray[j + 1];
                                        StackButtonArray[j] = StackButtonArray[j + 1];
                                        StackButtonArray[j].ModifyTag(ini_icount);
                                        // The name is rebuilt after ModifyTag, so it carries the
                                        // start index and count the button holds after that call.
                                        // It keeps the device|start|count form that the build and
                                        // insert paths split on '|'.
                                        StackButtonNameArray[j] = StackButtonArray[j].sMainDevice + "|" + StackButtonArray[j].iStartIndex.ToString() + "|" + StackButtonArray[j].iCount.ToString();
                                    }
                                    else if (StackButtonNameArray[j + 1] == "")
                                    {
                                        StackButtonNameArray[j] = "";
                                        StringStyleArray[j] = "";
                                        // Going through a List lets element j be removed and a
                                        // null appended. StackButtonArray then points to a new
                                        // array object, so any reference kept to the old array
                                        // does not see the change.
                                        List<UserControl_SyncBTN> NewsbtnArray = new List<UserControl_SyncBTN>(StackButtonArray);
                                        NewsbtnArray.RemoveAt(j);
                                        NewsbtnArray.Add(null);
                                        StackButtonArray = NewsbtnArray.ToArray();
                                        break;
                                    }
                                }
                                else if (j == (StackButtonArray.Length - 1))
                                {
                                    // The final slot has no following name to inspect, so reaching
                                    // it blanks it directly and trims the array the same way.
                                    StackButtonNameArray[j] = "";
                                    StringStyleArray[j] = "";
                                    List<UserControl_SyncBTN> NewsbtnArray = new List<UserControl_SyncBTN>(StackButtonArray);
                                    NewsbtnArray.RemoveAt(j);
                                    NewsbtnArray.Add(null);
                                    StackButtonArray = NewsbtnArray.ToArray();
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;

            }
        }
        #endregion ModifyButtonArray

        #region ChangeZone
        /// <summary>
        /// Rebuilds SYNCZone from NewButtonArray, which must be at least as long as
        /// StackButtonArray because that length bounds both loops. Only non-null buttons with a
        /// non-empty ButtonStyle are added, in array order, each sized 144 by 135 and
        /// bottom-aligned.
        /// </summary>
        public void ChangeZone(int iShow, UserControl_SyncBTN[] NewButtonArray)
        {
            SYNCZone.Children.Clear();

            // 20210421 Modify

            // JRGB 功能添加, 當存在 JRGB 功能, ShowCount 自動增加 1.
            if (Style_Button_ABLdevice != null && Style_Button_ABLdevice.Visibility == Visibility.Visible)
                iShow++;

            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (NewButtonArray[i] != null)
                {
                    if (NewButtonArray[i].ButtonStyle != "")
                    {
                        NewButtonArray[i].Height = 135;
                        NewButtonArray[i].Width = 144;
                        NewButtonArray[i].VerticalAlignment = VerticalAlignment.Bottom;
                        SYNCZone.Children.Add(NewButtonArray[i]);
                    }
                }
            }

            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (NewButtonArray[i] != null)
                {
                    if (NewButtonArray[i].ButtonStyle != "")
                    {
                        // iShow is compared after the bump for a visible Style_Button_ABLdevice:
                        // with iShow 1 and that button visible it becomes 2, and the checkboxes
                        // show. Hidden, unlike Collapsed, keeps the checkbox's layout space, so
                        // button sizes do not shift.
                        if (iShow <= 1)
                        {
                            NewButtonArray[i].SyncCheck.Visibility = System.Windows.Visibility.Hidden; //只有一顆按鈕的時候拿掉同步按鈕
                        }
                        else
                        {
                            NewButtonArray[i].SyncCheck.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                }
            }
            // AllSync uses the same threshold as the per-button checkboxes, so a count of one or
            // less shows no sync controls at all.
            if (iShow <= 1)
                AllSync.Visibility = System.Windows.Visibility.Hidden;
            else
                AllSync.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion ChangeZone
    }
}
