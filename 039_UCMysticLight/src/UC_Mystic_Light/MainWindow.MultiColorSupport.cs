/*
 * Decides which multi-colour controls to show for the selected part and style, and fills their
 * swatches and colour arrays from comma-separated registry strings or fixed defaults. It first
 * loads a 12-colour base set per chipset family. It then resolves the device's display name
 * through DataCenter.List_FileUI_Define and gives DRAM device names their own colour key. A second
 * chipset switch picks which swatches or off-selection check boxes to show for the current style,
 * and may overwrite the first few colour slots. A DRAM style rule and, unless the Gen2 basic grid
 * is showing, the CPU-temperature gradient section come last. CurrentPartIndex and
 * CurrentStyleIndex must already point at the part and style to show.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Net;
using System.Xml.Serialization.Configuration;
using Microsoft.Win32;
using static CS_CommonAPI.CommonAPI;
using System.Windows.Automation;
using Newtonsoft.Json.Linq;
using Windows.Networking.Sockets;

namespace UC_Mystic_Light
{
    public partial class MainWindow : System.Windows.Controls.UserControl
    {//
        //==========================================================
        //  檢查是否支援多顏色設定
        //==========================================================
        public void CheckSupportMultiColors()
        {
            // The "all colours" toggle is hidden and unchecked on every call. Only the NUC126_B931
            // branch below makes it visible again, so it never lingers after switching to another
            // part or style.
            MultiColorAll.Visibility = Visibility.Hidden;
            lblCAll.Visibility = Visibility.Hidden;
            MultiColorAll.IsChecked = false;

            #region [顏色設定]

            //for Nvidia
            switch (MainData.List_PartItem[CurrentPartIndex].Chipest[0])
            {
                //for ITE8297
                case EnumChipest.ITE3:
                case EnumChipest.ITE4:
                case EnumChipest.ITE5:
                case EnumChipest.ITE6:
                case EnumChipest.ITE7:
                case EnumChipest.ITE8:
                case EnumChipest.ITE9:
                    // The registry key is "MultiColors" followed by element 1 of ExtendParameter1,
                    // cast to List<int>. If that element is 3, the key is "MultiColors3". The cast
                    // throws if ExtendParameter1 is not a List<int>, and the index throws if the
                    // list has fewer than two entries.
                    if (MainData.GetRegKey("LED", "MultiColors" + ((List<int>)MainData.List_PartItem[CurrentPartIndex].ExtendParameter1)[1].ToString()) == "")
                    {
                        // An empty stored string means no saved colours, so all 12 slots and their
                        // swatch brushes start as pure red (255,0,0).
                        for (int i = 0; i < 12; i++)
                        {
                            Array_MultiColorValue[i] = new byte[] { 255, 0, 0 };
                            listMultiColors[i].Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                        }
                    }
                    else
                    {
                        // The stored string holds 12 R,G,B triples, and slot i reads fields i*3 to
                        // i*3+2. For example, slot 2 uses fields 6, 7 and 8. This parse is not
                        // inside a try. A string with fewer than 36 fields, or a field outside
                        // 0–255, throws out of the method.
                        string[] regcolor = MainData.GetRegKey("LED", "MultiColors" + ((List<int>)MainData.List_PartItem[CurrentPartIndex].ExtendParameter1)[1].ToString()).Split(',');
                        for (int i = 0; i < 12; i++)
                        {
                            // The value array and the swatch brush are built from the same three
                            // fields, so the stored bytes and the visible colour stay in step for
                            // every slot.
                            Array_MultiColorValue[i] = new byte[] { Convert.ToByte(regcolor[i * 3]), Convert.ToByte(regcolor[i * 3 + 1]), Convert.ToByte(regcolor[i * 3 + 2]) };
                            listMultiColors[i].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(regcolor[i * 3]), Convert.ToByte(regcolor[i * 3 + 1]), Convert.ToByte(regcolor[i * 3 + 2])));
                        }
                    }
                    break;
                case EnumChipest.NUC126_Z490:
                case EnumChipest.NUC126_B931:
                case EnumChipest.NUC126_7D26:
                case EnumChipest.NUC126_MB800:
                case EnumChipest.NB_1562:
                    // These chipsets share one fixed key, "MultiColorsM", rather than a per-part
                    // key. All parts on these chipsets therefore load the same 12-colour base set.
                    if (MainData.GetRegKey("LED", "MultiColorsM") == "")
                    {
                        for (int i = 0; i < 12; i++)
                        {
                            Array_MultiColorValue[i] = new byte[] { 255, 0, 0 };
                            listMultiColors[i].Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                        }
                    }
                    else
                    {
                        string[] regcolor = MainData.GetRegKey("LED", "MultiColorsM").Split(',');
                        for (int i = 0; i < 12; i++)
                        {
                            // Same triple layout as above: slot i takes fields i*3, i*3+1 and
                            // i*3+2. A short or non-byte string throws here too, because nothing
                            // catches it.
                            Array_MultiColorValue[i] = new byte[] { Convert.ToByte(regcolor[i * 3]), Convert.ToByte(regcolor[i * 3 + 1]), Convert.ToByte(regcolor[i * 3 + 2]) };
                            listMultiColors[i].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(regcolor[i * 3]), Convert.ToByte(regcolor[i * 3 + 1]), Convert.ToByte(regcolor[i * 3 + 2])));
                        }
                    }
                    break;
                // For chipsets not listed, Array_MultiColorValue and the swatch fills keep
                // whatever an earlier call left in them.
                default:
                    break;
            }
            #endregion

            //我們最需要的設備名稱                       
            string strDevice = MainData.List_PartItem[CurrentPartIndex].MainDevice;
            // Each define line is comma-separated with the device key in field 1 and the name in
            // field 0. The first line whose field 1 equals the device wins. If none match,
            // strDevice stays the raw MainDevice.
            foreach (string sDefine in DataCenter.List_FileUI_Define)
            {
                // A define line with no comma gives a one-element array, so the field-1 comparison
                // would throw IndexOutOfRangeException.
                string[] strUIArray = sDefine.Split(',');
                if (strUIArray[1] == strDevice)
                {
                    strDevice = strUIArray[0];
                    break;
                }
            }

            // Two resolved DRAM names get their own colour key. This block runs after the chipset
            // load, so for these devices the "MultiColorsMSIDRAM" colours replace anything the
            // first switch loaded.
            if (strDevice == "DRAM PELRAVEL" || strDevice == "SONIX DRAM RGB")
            {
                #region [顏色設定]
                // An empty stored string again means all 12 slots fall back to pure red.
                if (MainData.GetRegKey("LED", "MultiColorsMSIDRAM") == "")
                {
                    for (int i = 0; i < 12; i++)
                    {
                        Array_MultiColorValue[i] = new byte[] { 255, 0, 0 };
                        listMultiColors[i].Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    }
                }
                else
                {
                    // Uses the same 36-field R,G,B layout as the chipset keys, with no try around
                    // it.
                    string[] regcolor = MainData.GetRegKey("LED", "MultiColorsMSIDRAM").Split(',');
                    for (int i = 0; i < 12; i++)
                    {
                        Array_MultiColorValue[i] = new byte[] { Convert.ToByte(regcolor[i * 3]), Convert.ToByte(regcolor[i * 3 + 1]), Convert.ToByte(regcolor[i * 3 + 2]) };
                        listMultiColors[i].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(regcolor[i * 3]), Convert.ToByte(regcolor[i * 3 + 1]), Convert.ToByte(regcolor[i * 3 + 2])));
                    }
                }
                // Slot 0 is copied into the part's RGBValue. The part's single colour then matches
                // the first swatch. For example, a stored string starting "0,128,255" sets
                // RGBValue to 0, 128, 255.
                MainData.List_PartItem[CurrentPartIndex].RGBValue[0] = Array_MultiColorValue[0][0];
                MainData.List_PartItem[CurrentPartIndex].RGBValue[1] = Array_MultiColorValue[0][1];
                MainData.List_PartItem[CurrentPartIndex].RGBValue[2] = Array_MultiColorValue[0][2];
                #endregion
            }

            // strRegName is a scratch holder reused by every registry read below. Each use assigns
            // it before testing it.
            string strRegName = "";
            // The second switch decides which swatches are visible for the current style and may
            // overwrite the low colour slots. A chipset with no case here leaves canMultiColors
            // and all swatch visibility as it was.
            switch (MainData.List_PartItem[CurrentPartIndex].Chipest[0])
            {
                //for Nvidia
                case EnumChipest.NUC126_Z490:
                case EnumChipest.NUC126_7D26:
                case EnumChipest.NUC126_MB800:
                    #region [顏色設定]
                    // On these three chipsets only Flame and Lava take extra colours. They get two
                    // swatches, shown in both the main and the JargbV2 panels.
                    if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Flame || MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Lava)
                    {
                        canMultiColors.Visibility = Visibility.Visible;
                        JargbV2_canMultiColors.Visibility = Visibility.Visible;
                        // Every swatch is collapsed and given the plain stroke first. Only the
                        // intended ones are then shown, and no selection highlight from a previous
                        // style remains.
                        for (int i = 0; i < listMultiColors.Count; i++)
                        {
                            listMultiColors[i].Visibility = System.Windows.Visibility.Collapsed;
                            listMultiColors[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                            listMultiColors[i].StrokeThickness = 2;
                        }

                        MultiColor0.Visibility = Visibility.Visible;
                        MultiColor1.Visibility = Visibility.Visible;

                        JargbV2_MultiColor0.Visibility = Visibility.Visible;
                        JargbV2_MultiColor1.Visibility = Visibility.Visible;
                        //預設選取為0項目
                        MultiColor0.Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        MultiColor0.StrokeThickness = 2;
                        // CurrentMultiColorsIndex is reset to 0 to match the highlighted swatch 0.
                        // A colour pick after this call therefore edits slot 0.
                        CurrentMultiColorsIndex = 0;

                        JargbV2_MultiColor0.Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        JargbV2_MultiColor0.StrokeThickness = 2;

                        // A malformed stored string throws inside this try and is swallowed.
                        // Swatches assigned before the failing field keep their new fill, and
                        // later ones keep their old fill.
                        try
                        {
                            // The key includes the style's enum name, so Flame and Lava keep
                            // separate pairs, for example "MultiColorsM_Flame". The string must
                            // hold six fields: two R,G,B triples.
                            strRegName = MainData.GetRegKey("LED", "MultiColorsM_" + MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex].ToString());
                            if (strRegName != "")
                            {
                                string[] strColors = strRegName.Split(',');
                                MultiColor0.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[0]), Convert.ToByte(strColors[1]), Convert.ToByte(strColors[2])));
                                MultiColor1.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[3]), Convert.ToByte(strColors[4]), Convert.ToByte(strColors[5])));

                                JargbV2_MultiColor0.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[0]), Convert.ToByte(strColors[1]), Convert.ToByte(strColors[2])));
                                JargbV2_MultiColor1.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[3]), Convert.ToByte(strColors[4]), Convert.ToByte(strColors[5])));

                                // Only slots 0 and 1 are overwritten. Slots 2–11 keep the values
                                // the first switch loaded from "MultiColorsM".
                                Array_MultiColorValue[0] = new byte[] { Convert.ToByte(strColors[0]), Convert.ToByte(strColors[1]), Convert.ToByte(strColors[2]) };
                                Array_MultiColorValue[1] = new byte[] { Convert.ToByte(strColors[3]), Convert.ToByte(strColors[4]), Convert.ToByte(strColors[5]) };
                            }
                            else
                            {
                                // With nothing stored, the first colour defaults to a darker red
                                // (200,0,0) in both panels and in slot 0.
                                MultiColor0.Fill = new SolidColorBrush(Color.FromRgb(200, 0, 0));
                                JargbV2_MultiColor0.Fill = new SolidColorBrush(Color.FromRgb(200, 0, 0));

                                Array_MultiColorValue[0] = new byte[] { 200, 0, 0 };
                                // The second default depends on the style: Flame gets 255,100,0
                                // and Lava gets 0,0,0.
                                if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Flame)
                                {
                                    MultiColor1.Fill = new SolidColorBrush(Color.FromRgb(255, 100, 0));
                                    JargbV2_MultiColor1.Fill = new SolidColorBrush(Color.FromRgb(255, 100, 0));
                                    Array_MultiColorValue[1] = new byte[] { 255, 100, 0 };
                                }
                                else if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Lava)
                                {
                                    MultiColor1.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                    JargbV2_MultiColor1.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                    Array_MultiColorValue[1] = new byte[] { 0, 0, 0 };
                                }
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        // Any other style on these chipsets hides both multi-colour panels.
                        canMultiColors.Visibility = Visibility.Hidden;
                        JargbV2_canMultiColors.Visibility = Visibility.Hidden;
                    }
                    break;
                #endregion

                case EnumChipest.NUC126_B931:
                    // On NUC126_B931, four styles take multiple colours, and this is the only
                    // branch that shows the "all colours" toggle and its label.
                    if ((MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.NoAnimation) ||
                        (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Breathing) ||
                        (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Breathing2X) ||
                        (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Doubleflashing))
                    {
                        canMultiColors.Visibility = Visibility.Visible;
                        MultiColorAll.Visibility = Visibility.Visible;
                        lblCAll.Visibility = Visibility.Visible;

                        // Same reset as the other branches: collapse every swatch and clear
                        // highlight strokes before showing the needed ones.
                        for (int i = 0; i < listMultiColors.Count; i++)
                        {
                            listMultiColors[i].Visibility = System.Windows.Visibility.Collapsed;
                            listMultiColors[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                            listMultiColors[i].StrokeThickness = 2;
                        }

                        // The test reads the first part's device name (index 0), not the current
                        // part's. When that name contains the checked text, three swatches are
                        // shown instead of five.
                        if (MainData.List_PartItem[0].MainDevice.IndexOf("Trident X2") > -1)
                        {
                            MultiColor0.Visibility = Visibility.Visible;
                            MultiColor1.Visibility = Visibility.Visible;
                            MultiColor2.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            MultiColor0.Visibility = Visibility.Visible;
                            MultiColor1.Visibility = Visibility.Visible;
                            MultiColor2.Visibility = Visibility.Visible;
                            MultiColor3.Visibility = Visibility.Visible;
                            MultiColor4.Visibility = Visibility.Visible;
                        }

                        //預設選取為0項目
                        MultiColor0.Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        MultiColor0.StrokeThickness = 2;
                        CurrentMultiColorsIndex = 0;

                        try
                        {
                            // Reads 15 fields (five triples) from the style-named key. All five
                            // swatches and slots 0–4 are filled even when only three swatches are
                            // visible.
                            strRegName = MainData.GetRegKey("LED", "MultiColorsM_" + MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex].ToString());
                            if (strRegName != "")
                            {

                                string[] strColors = strRegName.Split(',');
                                MultiColor0.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[0]), Convert.ToByte(strColors[1]), Convert.ToByte(strColors[2])));
                                MultiColor1.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[3]), Convert.ToByte(strColors[4]), Convert.ToByte(strColors[5])));
                                MultiColor2.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[6]), Convert.ToByte(strColors[7]), Convert.ToByte(strColors[8])));
                                MultiColor3.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[9]), Convert.ToByte(strColors[10]), Convert.ToByte(strColors[11])));
                                MultiColor4.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[12]), Convert.ToByte(strColors[13]), Convert.ToByte(strColors[14])));

                                Array_MultiColorValue[0] = new byte[] { Convert.ToByte(strColors[0]), Convert.ToByte(strColors[1]), Convert.ToByte(strColors[2]) };
                                Array_MultiColorValue[1] = new byte[] { Convert.ToByte(strColors[3]), Convert.ToByte(strColors[4]), Convert.ToByte(strColors[5]) };
                                Array_MultiColorValue[2] = new byte[] { Convert.ToByte(strColors[6]), Convert.ToByte(strColors[7]), Convert.ToByte(strColors[8]) };
                                Array_MultiColorValue[3] = new byte[] { Convert.ToByte(strColors[9]), Convert.ToByte(strColors[10]), Convert.ToByte(strColors[11]) };
                                Array_MultiColorValue[4] = new byte[] { Convert.ToByte(strColors[12]), Convert.ToByte(strColors[13]), Convert.ToByte(strColors[14]) };

                            }
                            else  //預設全紅色
                            {

                                // With nothing stored, all five swatches and slots 0–4 default to
                                // pure red.
                                MultiColor0.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                MultiColor1.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                MultiColor2.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                MultiColor3.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                MultiColor4.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));

                                Array_MultiColorValue[0] = new byte[] { 255, 0, 0 };
                                Array_MultiColorValue[1] = new byte[] { 255, 0, 0 };
                                Array_MultiColorValue[2] = new byte[] { 255, 0, 0 };
                                Array_MultiColorValue[3] = new byte[] { 255, 0, 0 };
                                Array_MultiColorValue[4] = new byte[] { 255, 0, 0 };
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        // Only the main panel is hidden here; the JargbV2 panel's visibility is
                        // left as it was.
                        canMultiColors.Visibility = Visibility.Hidden;
                    }

                    break;
                #region [顏色設定]
                //for AMD
                case EnumChipest.NB_1562:
                    // On NB_1562, only BreathingCycle uses multiple colours, and it shows seven
                    // swatches.
                    if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.BreathingCycle)
                    {
                        canMultiColors.Visibility = Visibility.Visible;
                        for (int i = 0; i < listMultiColors.Count; i++)
                        {
                            listMultiColors[i].Visibility = System.Windows.Visibility.Collapsed;
                            listMultiColors[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                            listMultiColors[i].StrokeThickness = 2;
                        }

                        MultiColor0.Visibility = Visibility.Visible;
                        MultiColor1.Visibility = Visibility.Visible;
                        MultiColor2.Visibility = Visibility.Visible;
                        MultiColor3.Visibility = Visibility.Visible;
                        MultiColor4.Visibility = Visibility.Visible;
                        MultiColor5.Visibility = Visibility.Visible;
                        MultiColor6.Visibility = Visibility.Visible;

                        //預設選取為0項目
                        MultiColor0.Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        MultiColor0.StrokeThickness = 2;
                        CurrentMultiColorsIndex = 0;
                        try
                        {
                            // Concatenating the enum with a string calls its ToString, so the key
                            // has the same "MultiColorsM_<style name>" form as the branches that
                            // call ToString explicitly.
                            strRegName = MainData.GetRegKey("LED", "MultiColorsM_" + MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex]);
                            if (strRegName != "")
                            {
                                // Seven triples need 21 fields. Slot 6 reads fields 18, 19 and 20.
                                // A shorter string throws partway through and is swallowed by the
                                // catch below, leaving earlier swatches updated.
                                string[] strColors = strRegName.Split(',');
                                MultiColor0.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[0]), Convert.ToByte(strColors[1]), Convert.ToByte(strColors[2])));
                                MultiColor1.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[3]), Convert.ToByte(strColors[4]), Convert.ToByte(strColors[5])));
                                MultiColor2.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[6]), Convert.ToByte(strColors[7]), Convert.ToByte(strColors[8])));
                                MultiColor3.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[9]), Convert.ToByte(strColors[10]), Convert.ToByte(strColors[11])));
                                MultiColor4.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[12]), Convert.ToByte(strColors[13]), Convert.ToByte(strColors[14])));
                                MultiColor5.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[15]), Convert.ToByte(strColors[16]), Convert.ToByte(strColors[17])));
                                MultiColor6.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(strColors[18]), Convert.ToByte(strColors[19]), Convert.ToByte(strColors[20])));

                                Array_MultiColorValue[0] = new byte[] { Convert.ToByte(strColors[0]), Convert.ToByte(strColors[1]), Convert.ToByte(strColors[2]) };
                                Array_MultiColorValue[1] = new byte[] { Convert.ToByte(strColors[3]), Convert.ToByte(strColors[4]), Convert.ToByte(strColors[5]) };
                                Array_MultiColorValue[2] = new byte[] { Convert.ToByte(strColors[6]), Convert.ToByte(strColors[7]), Convert.ToByte(strColors[8]) };
                                Array_MultiColorValue[3] = new byte[] { Convert.ToByte(strColors[9]), Convert.ToByte(strColors[10]), Convert.ToByte(strColors[11]) };
                                Array_MultiColorValue[4] = new byte[] { Convert.ToByte(strColors[12]), Convert.ToByte(strColors[13]), Convert.ToByte(strColors[14]) };
                                Array_MultiColorValue[5] = new byte[] { Convert.ToByte(strColors[15]), Convert.ToByte(strColors[16]), Convert.ToByte(strColors[17]) };
                                Array_MultiColorValue[6] = new byte[] { Convert.ToByte(strColors[18]), Convert.ToByte(strColors[19]), Convert.ToByte(strColors[20]) };
                            }
                            else
                            {
                                // With nothing stored, all seven swatches and slots 0–6 default to
                                // pure red.
                                MultiColor0.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                MultiColor1.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                MultiColor2.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                MultiColor3.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                MultiColor4.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                MultiColor5.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                MultiColor6.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));

                                Array_MultiColorValue[0] = new byte[] { 255, 0, 0 };
                                Array_MultiColorValue[1] = new byte[] { 255, 0, 0 };
                                Array_MultiColorValue[2] = new byte[] { 255, 0, 0 };
                                Array_MultiColorValue[3] = new byte[] { 255, 0, 0 };
                                Array_MultiColorValue[4] = new byte[] { 255, 0, 0 };
                                Array_MultiColorValue[5] = new byte[] { 255, 0, 0 };
                                Array_MultiColorValue[6] = new byte[] { 255, 0, 0 };
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        canMultiColors.Visibility = Visibility.Hidden;
                    }

                    #endregion

                    break;
                //for ITE8291
                case EnumChipest.ITE3:
                    #region [顏色設定]
                    // For ITE3, Breathing and Doubleflashing show swatches only for specific
                    // devices, and FadeIn shows two.
                    if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Breathing ||
                        MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Doubleflashing)
                    {
                        // The device string must be non-null and exactly 16 characters before it
                        // is matched against the listed values. Any other length hides the panel.
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice != null && MainData.List_PartItem[CurrentPartIndex].MainDevice.Length == 16)
                        {
                            switch (MainData.List_PartItem[CurrentPartIndex].MainDevice)
                            {
                                case "10DE1E0737171462":
                                case "10DE1E0737191462":
                                case "10DE1E8737281462":
                                case "10DE1E07C72E1462":
                                case "10DE1E81C72E1462":
                                case "10DE1E87372A1462":
                                case "10DE1E81C72F1462":
                                    // For a listed device, "MultiNumber" is written to the
                                    // registry as "12" as a side effect of this check. This is the
                                    // only branch that makes every swatch Visible rather than
                                    // collapsing them, so all 12 slots can be picked.
                                    MainData.SetRegKey("LED", "MultiNumber", "12", RegistryValueKind.String);
                                    canMultiColors.Visibility = Visibility.Visible;
                                    for (int i = 0; i < listMultiColors.Count; i++)
                                    {
                                        listMultiColors[i].Visibility = Visibility.Visible;
                                        listMultiColors[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                                        listMultiColors[i].StrokeThickness = 2;
                                    }
                                    MultiColor0.Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                                    MultiColor0.StrokeThickness = 2;
                                    CurrentMultiColorsIndex = 0;
                                    break;
                                default:
                                    // An unlisted 16-character device hides the multi-colour panel
                                    // for these styles.
                                    canMultiColors.Visibility = Visibility.Hidden;
                                    break;
                            }

                        }
                        else
                        {
                            canMultiColors.Visibility = Visibility.Hidden;
                        }
                    }

                    else if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.FadeIn)
                    {
                        // FadeIn shows two swatches. No registry read happens in this branch, so
                        // their colours are the slot 0 and 1 values the first switch loaded.
                        canMultiColors.Visibility = Visibility.Visible;
                        for (int i = 0; i < listMultiColors.Count; i++)
                        {
                            listMultiColors[i].Visibility = System.Windows.Visibility.Collapsed;
                            listMultiColors[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                            listMultiColors[i].StrokeThickness = 2;
                        }

                        MultiColor0.Visibility = Visibility.Visible;
                        MultiColor1.Visibility = Visibility.Visible;

                        //預設選取為0項目
                        MultiColor0.Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        MultiColor0.StrokeThickness = 2;
                        CurrentMultiColorsIndex = 0;

                    }
                    else
                    {
                        canMultiColors.Visibility = Visibility.Hidden;
                    }
                    #endregion
                    break;

                //for IT829X
                case EnumChipest.ITE4:
                    #region [顏色設定]
                    // ITE4 offers multiple colours only for FadeIn, with two swatches. Their
                    // colours come from the first switch's load.
                    if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.FadeIn)
                    {
                        canMultiColors.Visibility = Visibility.Visible;
                        for (int i = 0; i < listMultiColors.Count; i++)
                        {
                            listMultiColors[i].Visibility = System.Windows.Visibility.Collapsed;
                            listMultiColors[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                            listMultiColors[i].StrokeThickness = 2;
                        }

                        MultiColor0.Visibility = Visibility.Visible;
                        MultiColor1.Visibility = Visibility.Visible;

                        //預設選取為0項目
                        MultiColor0.Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        MultiColor0.StrokeThickness = 2;
                        CurrentMultiColorsIndex = 0;

                    }
                    else
                    {
                        canMultiColors.Visibility = Visibility.Hidden;
                    }
                    #endregion
                    break;
                //for IT5571
                case EnumChipest.ITE5:

                    #region [顏色設定]
                    // ITE5 follows the same FadeIn-only, two-swatch rule as ITE4.
                    if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.FadeIn)
                    {
                        canMultiColors.Visibility = Visibility.Visible;
                        for (int i = 0; i < listMultiColors.Count; i++)
                        {
                            listMultiColors[i].Visibility = System.Windows.Visibility.Collapsed;
                            listMultiColors[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                            listMultiColors[i].StrokeThickness = 2;
                        }

                        MultiColor0.Visibility = Visibility.Visible;
                        MultiColor1.Visibility = Visibility.Visible;

                        //預設選取為0項目
                        MultiColor0.Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        MultiColor0.StrokeThickness = 2;
                        CurrentMultiColorsIndex = 0;

                    }
                    else
                    {
                        canMultiColors.Visibility = Visibility.Hidden;
                    }
                    #endregion
                    break;
                //for 829S
                case EnumChipest.ITE6:

                    #region [顏色設定]
                    // ITE6 follows the same FadeIn-only, two-swatch rule as ITE4 and ITE5.
                    if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.FadeIn)
                    {
                        canMultiColors.Visibility = Visibility.Visible;
                        for (int i = 0; i < listMultiColors.Count; i++)
                        {
                            listMultiColors[i].Visibility = System.Windows.Visibility.Collapsed;
                            listMultiColors[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                            listMultiColors[i].StrokeThickness = 2;
                        }

                        MultiColor0.Visibility = Visibility.Visible;
                        MultiColor1.Visibility = Visibility.Visible;

                        //預設選取為0項目
                        MultiColor0.Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        MultiColor0.StrokeThickness = 2;
                        CurrentMultiColorsIndex = 0;

                    }
                    else
                    {
                        canMultiColors.Visibility = Visibility.Hidden;
                    }
                    #endregion
                    break;
                //for 705
                case EnumChipest.ITE7:
                case EnumChipest.ITE8:
                    #region [顏色設定]
                    // ITE7 and ITE8 share one branch. FadeIn shows two swatches and also hides the
                    // off-selection panel, which only the Off style uses.
                    if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.FadeIn)
                    {
                        canMultiColors.Visibility = Visibility.Visible;
                        canVGAOff_MultiSelect.Visibility = Visibility.Hidden;
                        for (int i = 0; i < listMultiColors.Count; i++)
                        {
                            listMultiColors[i].Visibility = System.Windows.Visibility.Collapsed;
                            listMultiColors[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                            listMultiColors[i].StrokeThickness = 2;
                        }

                        MultiColor0.Visibility = Visibility.Visible;
                        MultiColor1.Visibility = Visibility.Visible;

                        //預設選取為0項目
                        MultiColor0.Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        MultiColor0.StrokeThickness = 2;
                        CurrentMultiColorsIndex = 0;

                    }
                    else if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Off)
                    {
                        // For Off, the colour panel is swapped for the off-selection panel, whose
                        // three check boxes choose which zones the command covers.
                        canMultiColors.Visibility = Visibility.Hidden;
                        canVGAOff_MultiSelect.Visibility = Visibility.Visible;

                        // The key is element 1 of ExtendParameter1 followed by
                        // "VGA_DISABLE_COMMAND". If that element is 3, the key is
                        // "3VGA_DISABLE_COMMAND". An empty string selects all three zones.
                        if (MainData.GetRegKey("LED", ((List<int>)MainData.List_PartItem[CurrentPartIndex].ExtendParameter1)[1].ToString() + "VGA_DISABLE_COMMAND") == "")
                        {
                            //預設值
                            bMultiSelectSide = true;
                            // In the empty case only the three flags are set. The check boxes'
                            // IsChecked values are not touched here.
                            bMultiSelectFront = true;
                            bMultiSelectBack = true;
                        }
                        else
                        {
                            // The stored string has three fields: side, front, back. Exactly "0"
                            // turns a zone off, and any other text turns it on. "1,0,1" gives side
                            // on, front off, back on. Fewer than three fields throws, with no try
                            // around it.
                            string[] strColors = MainData.GetRegKey("LED", ((List<int>)MainData.List_PartItem[CurrentPartIndex].ExtendParameter1)[1].ToString() + "VGA_DISABLE_COMMAND").Split(',');
                            if (strColors[0] == "0")
                            {
                                bMultiSelectSide = false;
                                OffMultiSelectSide.IsChecked = false;
                            }
                            else
                            {
                                bMultiSelectSide = true;
                                OffMultiSelectSide.IsChecked = true;
                            }

                            if (strColors[1] == "0")
                            {
                                bMultiSelectFront = false;
                                OffMultiSelectFront.IsChecked = false;
                            }
                            else
                            {
                                bMultiSelectFront = true;
                                OffMultiSelectFront.IsChecked = true;
                            }

                            if (strColors[2] == "0")
                            {
                                bMultiSelectBack = false;
                                OffMultiSelectBack.IsChecked = false;
                            }
                            else
                            {
                                bMultiSelectBack = true;
                                OffMultiSelectBack.IsChecked = true;
                            }

                        }
                        //偵測電腦老型號
                        strDevice = MainData.List_PartItem[CurrentPartIndex].MainDevice;//從組態檔中取得
                        // The device name is resolved again with the same lookup as before, from
                        // the same MainDevice. strDevice therefore ends with the same value, and
                        // the DRAM check after the switch still sees it.
                        foreach (string sDefine in DataCenter.List_FileUI_Define)
                        {
                            string[] strUIArray = sDefine.Split(',');//逐行分割
                            if (strUIArray[1] == strDevice)
                            {
                                strDevice = strUIArray[0];
                                break;
                            }
                        }

                        // Three outcomes follow: the first listed group hides only the back
                        // option, two devices hide the whole off-selection panel, and any other
                        // device shows the back option. Side and front visibility are not changed
                        // here.
                        switch (strDevice)
                        {
                            case "10DE248639731462":
                            case "10DE248639741462":
                            case "10DE249639731462":
                            case "10DE249639741462":
                            case "10DE250339761462":
                            case "10DE250339771462":
                            case "10DE250439761462":
                            case "10DE250439771462":
                            case "10DE250339781462":
                            case "10DE250339791462":
                            case "10DE258350011462":
                            case "100273DF39811462":
                                // Only the back check box and its label are hidden.
                                // bMultiSelectBack keeps the value loaded above.
                                OffMultiSelectBack.Visibility = Visibility.Hidden;
                                lblOffMultiSelectBack.Visibility = Visibility.Hidden;
                                break;
                            case "100273FF50201462":
                            case "10DE2507C9791462":
                                canVGAOff_MultiSelect.Visibility = Visibility.Hidden;
                                break;
                            default:
                                OffMultiSelectBack.Visibility = Visibility.Visible;
                                lblOffMultiSelectBack.Visibility = Visibility.Visible;
                                break;
                        }
                    }
                    else
                    {
                        // Other styles on ITE7 and ITE8 hide both the colour panel and the
                        // off-selection panel.
                        canMultiColors.Visibility = Visibility.Hidden;
                        canVGAOff_MultiSelect.Visibility = Visibility.Hidden;
                    }
                    break;
                #endregion

                //for 予約
                case EnumChipest.ITE9:

                    #region [顏色設定]
                    // For ITE9, Breathing and FadeIn show two swatches and explicitly re-enable
                    // the panel at full opacity. This undoes any dimming left by the
                    // Wave/ColorCycle branch on an earlier call.
                    if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Breathing ||
                        MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.FadeIn)
                    {
                        canMultiColors.Visibility = Visibility.Visible;
                        canMultiColors.IsEnabled = true;
                        canMultiColors.Opacity = 1;
                        canVGAOff_MultiSelect.Visibility = Visibility.Hidden;
                        for (int i = 0; i < listMultiColors.Count; i++)
                        {
                            listMultiColors[i].Visibility = System.Windows.Visibility.Collapsed;
                            listMultiColors[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                            listMultiColors[i].StrokeThickness = 2;
                        }

                        MultiColor0.Visibility = Visibility.Visible;
                        MultiColor1.Visibility = Visibility.Visible;

                        //預設選取為0項目
                        MultiColor0.Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        MultiColor0.StrokeThickness = 2;
                        CurrentMultiColorsIndex = 0;
                    }
                    else if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Wave ||
                        MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.ColorCycle)
                    {
                        // Wave and ColorCycle show three swatches instead of two.
                        canMultiColors.Visibility = Visibility.Visible;
                        canVGAOff_MultiSelect.Visibility = Visibility.Hidden;
                        for (int i = 0; i < listMultiColors.Count; i++)
                        {
                            listMultiColors[i].Visibility = System.Windows.Visibility.Collapsed;
                            listMultiColors[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                            listMultiColors[i].StrokeThickness = 2;
                        }

                        MultiColor0.Visibility = Visibility.Visible;
                        MultiColor1.Visibility = Visibility.Visible;
                        MultiColor2.Visibility = Visibility.Visible;

                        //預設選取為0項目
                        MultiColor0.Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                        MultiColor0.StrokeThickness = 2;
                        CurrentMultiColorsIndex = 0;

                        // When the part's RGBMode is set, the swatches stay visible but are
                        // disabled and drawn at 0.3 opacity, so they cannot be picked. Otherwise
                        // the panel is fully enabled.
                        if (MainData.List_PartItem[CurrentPartIndex].RGBMode)
                        {
                            canMultiColors.IsEnabled = false;
                            canMultiColors.Opacity = 0.3;
                        }
                        else
                        {
                            canMultiColors.IsEnabled = true;
                            canMultiColors.Opacity = 1;
                        }
                    }
                    else if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Off)
                    {
                        // Off on ITE9 loads the three zone flags from the same kind of key as the
                        // ITE7/ITE8 branch, with the same "0"-means-off rule and the same
                        // three-field requirement.
                        canMultiColors.Visibility = Visibility.Hidden;
                        canVGAOff_MultiSelect.Visibility = Visibility.Visible;

                        if (MainData.GetRegKey("LED", ((List<int>)MainData.List_PartItem[CurrentPartIndex].ExtendParameter1)[1].ToString() + "VGA_DISABLE_COMMAND") == "")
                        {
                            //預設值
                            bMultiSelectSide = true;
                            bMultiSelectFront = true;
                            bMultiSelectBack = true;
                        }
                        else
                        {
                            string[] strColors = MainData.GetRegKey("LED", ((List<int>)MainData.List_PartItem[CurrentPartIndex].ExtendParameter1)[1].ToString() + "VGA_DISABLE_COMMAND").Split(',');
                            if (strColors[0] == "0")
                            {
                                bMultiSelectSide = false;
                                OffMultiSelectSide.IsChecked = false;
                            }
                            else
                            {
                                bMultiSelectSide = true;
                                OffMultiSelectSide.IsChecked = true;
                            }

                            if (strColors[1] == "0")
                            {
                                bMultiSelectFront = false;
                                OffMultiSelectFront.IsChecked = false;
                            }
                            else
                            {
                                bMultiSelectFront = true;
                                OffMultiSelectFront.IsChecked = true;
                            }

                            if (strColors[2] == "0")
                            {
                                bMultiSelectBack = false;
                                OffMultiSelectBack.IsChecked = false;
                            }
                            else
                            {
                                bMultiSelectBack = true;
                                OffMultiSelectBack.IsChecked = true;
                            }

                        }

                        //偵測電腦老型號
                        strDevice = MainData.List_PartItem[CurrentPartIndex].MainDevice;//從組態檔中取得
                        foreach (string sDefine in DataCenter.List_FileUI_Define)
                        {
                            string[] strUIArray = sDefine.Split(',');//逐行分割
                            if (strUIArray[1] == strDevice)
                            {
                                strDevice = strUIArray[0];
                                break;
                            }
                        }

                        // The device list is checked only for a non-null, 16-character name.
                        // Anything else just shows the back option.
                        if (strDevice != null && strDevice.Length == 16)
                        {
                            switch (strDevice)
                            {
                                // These devices hide the back option and also force
                                // bMultiSelectBack to false, whatever the registry said.
                                case "10DE268451031462":
                                case "10DE270451151462":
                                case "1002744C52001462":
                                case "10DE280351521462":
                                    OffMultiSelectBack.Visibility = Visibility.Hidden;
                                    lblOffMultiSelectBack.Visibility = Visibility.Hidden;
                                    bMultiSelectBack = false;
                                    break;
                                // This single device hides the side option instead and forces
                                // bMultiSelectSide to false.
                                case "10DE268451041462":
                                    OffMultiSelectSide.Visibility = Visibility.Hidden;
                                    lblOffMultiSelectSide.Visibility = Visibility.Hidden;
                                    bMultiSelectSide = false;
                                    break;
                                case "10DE2705E1331462":
                                case "10DE288251651462":
                                case "10DE2782E1301462":
                                case "10DE288251601462":
                                case "10DE278351C01462":
                                case "10DE288251641462":
                                case "10DE2783E1341462":
                                case "10DE2786E1311462":
                                case "10DE2684510B1462":
                                case "10DE2704511A1462":
                                case "10DE280351581462":
                                case "10DE2783E13F1462":
                                    // These devices hide the whole off-selection panel, leaving
                                    // the zone flags as loaded.
                                    canVGAOff_MultiSelect.Visibility = Visibility.Hidden;
                                    break;
                                default:
                                    // Any other 16-character device shows the back option,
                                    // including when an earlier call had hidden it.
                                    OffMultiSelectBack.Visibility = Visibility.Visible;
                                    lblOffMultiSelectBack.Visibility = Visibility.Visible;
                                    break;
                            }
                        }
                        else
                        {
                            OffMultiSelectBack.Visibility = Visibility.Visible;
                            lblOffMultiSelectBack.Visibility = Visibility.Visible;
                        }

                    }
                    else
                    {
                        // Other styles on ITE9 hide both the colour panel and the off-selection
                        // panel.
                        canMultiColors.Visibility = Visibility.Hidden;
                        canVGAOff_MultiSelect.Visibility = Visibility.Hidden;
                    }
                    #endregion
                    break;
            }

            // The DRAM rule runs after the chipset switch, so for the two DRAM names it has the
            // last word on canMultiColors. ColorSwitch and FadeIn show two swatches, and other
            // styles collapse the panel.
            if (strDevice == "DRAM PELRAVEL" || strDevice == "SONIX DRAM RGB")
            {
                if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.ColorSwitch ||
                    MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.FadeIn)
                {
                    canMultiColors.Visibility = Visibility.Visible;
                    for (int i = 0; i < listMultiColors.Count; i++)
                    {
                        listMultiColors[i].Visibility = System.Windows.Visibility.Collapsed;
                        listMultiColors[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                        listMultiColors[i].StrokeThickness = 2;
                    }

                    MultiColor0.Visibility = Visibility.Visible;
                    MultiColor1.Visibility = Visibility.Visible;

                    //預設選取為0項目
                    MultiColor0.Stroke = TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
                    MultiColor0.StrokeThickness = 2;
                    CurrentMultiColorsIndex = 0;
                }
                else
                {
                    // Collapsed, unlike the Hidden used elsewhere, also removes the panel from
                    // layout.
                    canMultiColors.Visibility = Visibility.Collapsed;
                }
            }

            // When the basic settings page is showing the Gen2 grid, the JargbV2 colour panel is
            // hidden and the method returns early. The CPU-temperature section is then skipped,
            // and its panels keep their previous visibility.
            if (JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible))
            {
                if (JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))
                {
                    JargbV2_canMultiColors.Visibility = Visibility.Hidden;
                    return;
                }
            }

            // The CPU-temperature style gets a separate gradient panel in both the main and
            // JargbV2 views. Every other style hides these panels at the end.
            if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.CPUTemp)
            {
                canCPUTemp_MultiColors.Visibility = Visibility.Visible;
                canCPUTemp_MultiColors.Margin = new Thickness(0, 0, 0, 0);

                JargbV2_canCPUTemp_MultiColors.Visibility = Visibility.Visible;
                JargbV2_canCPUTemp_MultiColors.Margin = new Thickness(0, 0, 0, 0);

                // A part tag containing the DRAM button name selects DRAM thresholds held in the
                // iDRAM_CPUTemp fields. Other parts use text stored under the MB keys.
                if (CurrentPartTag.IndexOf("Style_Button_DRAM") > -1)
                {
                    string strDRAM_CPUTemp1_string = MainData.GetRegKey("LED", "DRAM_CPUTemp1");
                    string strDRAM_CPUTemp2_string = MainData.GetRegKey("LED", "DRAM_CPUTemp2");

                    // Empty stored values default to 70 and 90. A non-numeric stored value makes
                    // Convert.ToInt32 throw, and this read is outside any try.
                    iDRAM_CPUTemp1 = string.IsNullOrEmpty(strDRAM_CPUTemp1_string) ? 70 : Convert.ToInt32(strDRAM_CPUTemp1_string);
                    iDRAM_CPUTemp2 = string.IsNullOrEmpty(strDRAM_CPUTemp2_string) ? 90 : Convert.ToInt32(strDRAM_CPUTemp2_string);

                    // TempUnit 1 shows Fahrenheit as (C × 9/5) + 32, truncated by the int cast.
                    // For example, 70 becomes 158, 90 becomes 194, and 71 gives 159.8, shown as
                    // 159. The scale image is switched to match.
                    if (MainData.TempUnit == 1)
                    {
                        Text_CPUTemp1.Text = (int)((iDRAM_CPUTemp1 * 9d / 5d) + 32d) + "";
                        Text_CPUTemp2.Text = (int)((iDRAM_CPUTemp2 * 9d / 5d) + 32d) + "";
                        CPU_Unit_50_122.Source = TryFindResource("ML_Main_CPUTemp_Temp122_F") as BitmapImage;
                    }
                    else
                    {
                        // Otherwise the Celsius values are shown as stored. In this DRAM branch
                        // only the main panel's text boxes are set, not the JargbV2 ones.
                        Text_CPUTemp1.Text = iDRAM_CPUTemp1.ToString();
                        Text_CPUTemp2.Text = iDRAM_CPUTemp2.ToString();
                        CPU_Unit_50_122.Source = TryFindResource("ML_Main_CPUTemp_Temp50") as BitmapImage;
                    }
                }
                else
                {
                    // Motherboard thresholds are copied as stored text into both panels, with no
                    // unit conversion and no numeric check.
                    strRegName = MainData.GetRegKey("LED", "MB_CPUTemp1");
                    if (!string.IsNullOrEmpty(strRegName))
                    {
                        Text_CPUTemp1.Text = strRegName;
                        JargbV2_Text_CPUTemp1.Text = strRegName;
                    }
                    else
                    {
                        // Without a stored value, the displayed thresholds default to "70" and
                        // "90", the same numbers the DRAM branch uses.
                        Text_CPUTemp1.Text = "70";
                        JargbV2_Text_CPUTemp1.Text = "70";
                    }

                    strRegName = MainData.GetRegKey("LED", "MB_CPUTemp2");
                    if (!string.IsNullOrEmpty(strRegName))
                    {
                        Text_CPUTemp2.Text = strRegName;
                        JargbV2_Text_CPUTemp2.Text = strRegName;
                    }
                    else
                    {
                        Text_CPUTemp2.Text = "90";
                        JargbV2_Text_CPUTemp2.Text = "90";
                    }
                }

                // A malformed colour string throws inside this try and is swallowed. Shapes filled
                // before the failing field keep their new brush, and later shapes keep their old
                // one.
                try
                {
                    // The colour key follows the same DRAM-tag test as the thresholds above.
                    if (CurrentPartTag.IndexOf("Style_Button_DRAM") > -1)
                    {
                        strRegName = MainData.GetRegKey("LED", "MultiColorsDRAM_CPUTemp");
                    }
                    else
                    {
                        strRegName = MainData.GetRegKey("LED", "MultiColorsMB_CPUTemp");
                    }
                    if (strRegName != "")
                    {
                        // The string holds three R,G,B triples (nine fields), one colour for each
                        // temperature band.
                        string[] strColors = strRegName.Split(',');

                        // Four horizontal gradients, running left to right because StartPoint is
                        // (0,0) and EndPoint is (1,0), chain the three colours: transparent→c0,
                        // c0→c1, c1→c2, c2→transparent. Each brush instance is shared by the main
                        // and JargbV2 shapes.
                        LinearGradientBrush myLinearGradientBrush = new LinearGradientBrush();
                        myLinearGradientBrush.StartPoint = new Point(0, 0);
                        myLinearGradientBrush.EndPoint = new Point(1, 0);
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 0));
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Convert.ToByte(strColors[0]), Convert.ToByte(strColors[1]), Convert.ToByte(strColors[2])), 1));
                        CPUTempMultiColor0.Fill = myLinearGradientBrush;
                        JargbV2_CPUTempMultiColor0.Fill = myLinearGradientBrush;

                        myLinearGradientBrush = new LinearGradientBrush();
                        myLinearGradientBrush.StartPoint = new Point(0, 0);
                        myLinearGradientBrush.EndPoint = new Point(1, 0);
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Convert.ToByte(strColors[0]), Convert.ToByte(strColors[1]), Convert.ToByte(strColors[2])), 0));
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Convert.ToByte(strColors[3]), Convert.ToByte(strColors[4]), Convert.ToByte(strColors[5])), 1));
                        CPUTempMultiColor1.Fill = myLinearGradientBrush;
                        JargbV2_CPUTempMultiColor1.Fill = myLinearGradientBrush;

                        myLinearGradientBrush = new LinearGradientBrush();
                        myLinearGradientBrush.StartPoint = new Point(0, 0);
                        myLinearGradientBrush.EndPoint = new Point(1, 0);
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Convert.ToByte(strColors[3]), Convert.ToByte(strColors[4]), Convert.ToByte(strColors[5])), 0));
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Convert.ToByte(strColors[6]), Convert.ToByte(strColors[7]), Convert.ToByte(strColors[8])), 1));
                        CPUTempMultiColor2.Fill = myLinearGradientBrush;
                        JargbV2_CPUTempMultiColor2.Fill = myLinearGradientBrush;

                        myLinearGradientBrush = new LinearGradientBrush();
                        myLinearGradientBrush.StartPoint = new Point(0, 0);
                        myLinearGradientBrush.EndPoint = new Point(1, 0);
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Convert.ToByte(strColors[6]), Convert.ToByte(strColors[7]), Convert.ToByte(strColors[8])), 0));
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 1));
                        CPUTempMultiColor3.Fill = myLinearGradientBrush;
                        JargbV2_CPUTempMultiColor3.Fill = myLinearGradientBrush;

                        // Only the three colours are stored in Array_CPUTempMultiColorValue. The
                        // four shapes' gradients are derived from them.
                        Array_CPUTempMultiColorValue[0] = new byte[] { Convert.ToByte(strColors[0]), Convert.ToByte(strColors[1]), Convert.ToByte(strColors[2]) };
                        Array_CPUTempMultiColorValue[1] = new byte[] { Convert.ToByte(strColors[3]), Convert.ToByte(strColors[4]), Convert.ToByte(strColors[5]) };
                        Array_CPUTempMultiColorValue[2] = new byte[] { Convert.ToByte(strColors[6]), Convert.ToByte(strColors[7]), Convert.ToByte(strColors[8]) };

                    }
                    else
                    {
                        // With nothing stored, the gradients chain green, blue and red, with
                        // transparent at both ends.
                        LinearGradientBrush myLinearGradientBrush = new LinearGradientBrush();
                        myLinearGradientBrush.StartPoint = new Point(0, 0);
                        myLinearGradientBrush.EndPoint = new Point(1, 0);
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 0));
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Colors.Green, 1));
                        CPUTempMultiColor0.Fill = myLinearGradientBrush;
                        JargbV2_CPUTempMultiColor0.Fill = myLinearGradientBrush;

                        myLinearGradientBrush = new LinearGradientBrush();
                        myLinearGradientBrush.StartPoint = new Point(0, 0);
                        myLinearGradientBrush.EndPoint = new Point(1, 0);
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Colors.Green, 0));
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Colors.Blue, 1));
                        CPUTempMultiColor1.Fill = myLinearGradientBrush;
                        JargbV2_CPUTempMultiColor1.Fill = myLinearGradientBrush;

                        myLinearGradientBrush = new LinearGradientBrush();
                        myLinearGradientBrush.StartPoint = new Point(0, 0);
                        myLinearGradientBrush.EndPoint = new Point(1, 0);
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Colors.Blue, 0));
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Colors.Red, 1));
                        CPUTempMultiColor2.Fill = myLinearGradientBrush;
                        JargbV2_CPUTempMultiColor2.Fill = myLinearGradientBrush;

                        myLinearGradientBrush = new LinearGradientBrush();
                        myLinearGradientBrush.StartPoint = new Point(0, 0);
                        myLinearGradientBrush.EndPoint = new Point(1, 0);
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Colors.Red, 0));
                        myLinearGradientBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 1));
                        CPUTempMultiColor3.Fill = myLinearGradientBrush;
                        JargbV2_CPUTempMultiColor3.Fill = myLinearGradientBrush;

                        // The stored defaults match the drawn ones: green (0,255,0), blue
                        // (0,0,255) and red (255,0,0), in that order.
                        Array_CPUTempMultiColorValue[0] = new byte[] { 0, 255, 0 };
                        Array_CPUTempMultiColorValue[1] = new byte[] { 0, 0, 255 };
                        Array_CPUTempMultiColorValue[2] = new byte[] { 255, 0, 0 };
                    }
                }
                catch { }
            }
            else
            {
                // Any style other than CPUTemp hides the temperature gradient panel in both views.
                canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
                JargbV2_canCPUTemp_MultiColors.Visibility = Visibility.Hidden;
            }
        }
    }
}
