/*
 * Saves the current lighting setup into two INI-backed stores, using the `ini` and `ini_info`
 * objects and registry values read and written through MainData. It first encodes each effect
 * membership list as a comma-separated device string, followed by that effect's colour where it
 * has one. It then records the sync selection and the all-sync colour. Next it walks
 * MainData.List_PartItem and writes a section per item; for certain devices it instead pushes the
 * effect into hardware or a device panel. The per-device branches share the flags
 * bButtonApply_Click, bPerKeySave and bleaveallsync, and the first branch to clear a flag changes
 * what later items in the same pass do. It ends with the cycle number, the device selection, the
 * ABL button state and the current part tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using UC_Mystic_Light.Animation_3rd;
using System.Windows.Media.Animation;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Automation;
using System.Windows.Media.TextFormatting;


namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Takes no arguments and returns nothing; all input comes from fields of this partial
        /// class and from MainData. It writes one INI section per effect list, then one per part
        /// item. Because the whole body sits in one try block, the keys are written strictly in
        /// source order. A failure part-way through leaves the keys written before it in place and
        /// skips every key after it.
        /// </summary>
        private void SetParameter1()
        {
            // Any exception from a cast, an index, a registry read or a device call lands in the
            // empty catch at the end. The rest of the save is then silently skipped, and nothing
            // is reported to the caller.
            try
            {
                // item_Tag is the accumulator for one list at a time. It is reset to an empty
                // string before each list is encoded.
                string item_Tag = "";
                string item_ListString = "";
                // Each entry of list_Off is an index into MainData.List_PartItem. It is turned
                // into a token by the first matching branch below. Example: with Count 5, item 0
                // of type "V01" whose ExtendParameter1 is {7, 3}, and item 2 of type "M01", the
                // list {0, 5, 2} becomes "<dev0>|3,ABLdevice,<dev2>" once the trailing comma is
                // removed.
                for (int i = 0; i < list_Off.Count; i++)
                {
                    // Any ItemType containing "V" wins before the S01 and T0E checks. The token is
                    // the device id plus the second element of ExtendParameter1. That value must
                    // be a List<int> with at least two entries; otherwise the cast or the index
                    // throws and the outer catch ends the save.
                    if (list_Off[i] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Off[i]].ItemType.IndexOf("V") > -1)
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Off[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Off[i]].ExtendParameter1)[1].ToString() + ",";
                    }
                    else if (list_Off[i] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Off[i]].ItemType.IndexOf("S01") > -1)
                    {
                        // Every S01 item is written as the fixed token SLI without its own index.
                        // Two S01 entries in one list therefore produce "SLI,SLI,".
                        item_Tag = item_Tag + "SLI,";
                    }
                    else if (list_Off[i] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Off[i]].ItemType.Equals("T0E"))
                    {
                        // For T0E items the position in MainData.List_PartItem itself is appended,
                        // not a value taken from the item. For example, index 4 becomes
                        // "<device>|4".
                        item_Tag = item_Tag + MainData.List_PartItem[list_Off[i]].MainDevice + "|" + list_Off[i] + ",";
                    }
                    else if (list_Off[i] >= MainData.List_PartItem.Count)
                    {
                        // Indices at or past the end of the part list are written as ABLdevice.
                        // The Count checks in the branches above stop those branches from indexing
                        // past the list before this case is reached.
                        item_Tag = item_Tag + "ABLdevice,";
                    }
                    else
                    {
                        // Every other in-range item is written as its MainDevice alone, with no
                        // index. Two entries for the same device therefore give identical tokens.
                        item_Tag = item_Tag + MainData.List_PartItem[list_Off[i]].MainDevice + ",";
                    }
                }
                // The trailing comma is cut off only when at least one token was added. An empty
                // list is written as an empty ListString, which overwrites whatever the section
                // held before.
                if (item_Tag != "")
                {
                    item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
                }
                // The Off list stores only its ListString and has no colour keys.
                ini.IniWriteValue("list_Off", "ListString", item_Tag);
                item_Tag = "";
                // This uses the same five-way encoding as the Off list, applied to the entries of
                // list_NoAnimation.
                for (int j = 0; j < list_NoAnimation.Count; j++)
                {
                    if (list_NoAnimation[j] < MainData.List_PartItem.Count && MainData.List_PartItem[list_NoAnimation[j]].ItemType.IndexOf("V") > -1)
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_NoAnimation[j]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_NoAnimation[j]].ExtendParameter1)[1].ToString() + ",";
                    }
                    else if (list_NoAnimation[j] < MainData.List_PartItem.Count && MainData.List_PartItem[list_NoAnimation[j]].ItemType.IndexOf("S01") > -1)
                    {
                        item_Tag = item_Tag + "SLI,";
                    }
                    else if (list_NoAnimation[j] < MainData.List_PartItem.Count && MainData.List_PartItem[list_NoAnimation[j]].ItemType.Equals("T0E"))
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_NoAnimation[j]].MainDevice + "|" + list_NoAnimation[j] + ",";
                    }
                    else if (list_NoAnimation[j] >= MainData.List_PartItem.Count)
                    {
                        item_Tag = item_Tag + "ABLdevice,";
                    }
                    else
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_NoAnimation[j]].MainDevice + ",";
                    }
                }
                if (item_Tag != "")
                {
                    item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
                }
                ini.IniWriteValue("list_NoAnimation", "ListString", item_Tag);
                // The effect colour is stored as three separate decimal keys, ColorR, ColorG and
                // ColorB, under the same section as the list. Each is the ToString of the matching
                // field.
                ini.IniWriteValue("list_NoAnimation", "ColorR", NoAnimation_R.ToString());
                ini.IniWriteValue("list_NoAnimation", "ColorG", NoAnimation_G.ToString());
                ini.IniWriteValue("list_NoAnimation", "ColorB", NoAnimation_B.ToString());
                item_Tag = "";
                // The Steady list is encoded the same way and is followed by its own colour
                // triple.
                for (int k = 0; k < list_Steady.Count; k++)
                {
                    if (list_Steady[k] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Steady[k]].ItemType.IndexOf("V") > -1)
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Steady[k]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Steady[k]].ExtendParameter1)[1].ToString() + ",";
                    }
                    else if (list_Steady[k] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Steady[k]].ItemType.IndexOf("S01") > -1)
                    {
                        item_Tag = item_Tag + "SLI,";
                    }
                    else if (list_Steady[k] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Steady[k]].ItemType.Equals("T0E"))
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Steady[k]].MainDevice + "|" + list_Steady[k] + ",";
                    }
                    else if (list_Steady[k] >= MainData.List_PartItem.Count)
                    {
                        item_Tag = item_Tag + "ABLdevice,";
                    }
                    else
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Steady[k]].MainDevice + ",";
                    }
                }
                if (item_Tag != "")
                {
                    item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
                }
                // The list is written before its colour, so both land in the list_Steady section.
                ini.IniWriteValue("list_Steady", "ListString", item_Tag);
                ini.IniWriteValue("list_Steady", "ColorR", Steady_R.ToString());
                ini.IniWriteValue("list_Steady", "ColorG", Steady_G.ToString());
                ini.IniWriteValue("list_Steady", "ColorB", Steady_B.ToString());
                item_Tag = "";
                // The Breathing list is encoded here, and its colour is written after it.
                for (int l = 0; l < list_Breathing.Count; l++)
                {
                    if (list_Breathing[l] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Breathing[l]].ItemType.IndexOf("V") > -1)
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Breathing[l]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Breathing[l]].ExtendParameter1)[1].ToString() + ",";
                    }
                    else if (list_Breathing[l] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Breathing[l]].ItemType.IndexOf("S01") > -1)
                    {
                        item_Tag = item_Tag + "SLI,";
                    }
                    else if (list_Breathing[l] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Breathing[l]].ItemType.Equals("T0E"))
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Breathing[l]].MainDevice + "|" + list_Breathing[l] + ",";
                    }
                    else if (list_Breathing[l] >= MainData.List_PartItem.Count)
                    {
                        item_Tag = item_Tag + "ABLdevice,";
                    }
                    else
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Breathing[l]].MainDevice + ",";
                    }
                }
                if (item_Tag != "")
                {
                    item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
                }
                ini.IniWriteValue("list_Breathing", "ListString", item_Tag);
                ini.IniWriteValue("list_Breathing", "ColorR", Breathing_R.ToString());
                ini.IniWriteValue("list_Breathing", "ColorG", Breathing_G.ToString());
                ini.IniWriteValue("list_Breathing", "ColorB", Breathing_B.ToString());
                item_Tag = "";
                // The Breath list is encoded here, and its colour is written after it.
                for (int m = 0; m < list_Breath.Count; m++)
                {
                    if (list_Breath[m] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Breath[m]].ItemType.IndexOf("V") > -1)
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Breath[m]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Breath[m]].ExtendParameter1)[1].ToString() + ",";
                    }
                    else if (list_Breath[m] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Breath[m]].ItemType.IndexOf("S01") > -1)
                    {
                        item_Tag = item_Tag + "SLI,";
                    }
                    else if (list_Breath[m] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Breath[m]].ItemType.Equals("T0E"))
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Breath[m]].MainDevice + "|" + list_Breath[m] + ",";
                    }
                    else if (list_Breath[m] >= MainData.List_PartItem.Count)
                    {
                        item_Tag = item_Tag + "ABLdevice,";
                    }
                    else
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Breath[m]].MainDevice + ",";
                    }
                }
                if (item_Tag != "")
                {
                    item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
                }
                ini.IniWriteValue("list_Breath", "ListString", item_Tag);
                ini.IniWriteValue("list_Breath", "ColorR", Breath_R.ToString());
                ini.IniWriteValue("list_Breath", "ColorG", Breath_G.ToString());
                ini.IniWriteValue("list_Breath", "ColorB", Breath_B.ToString());
                item_Tag = "";
                // The Flashing list is encoded here, and its colour is written after it.
                for (int n = 0; n < list_Flashing.Count; n++)
                {
                    if (list_Flashing[n] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Flashing[n]].ItemType.IndexOf("V") > -1)
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Flashing[n]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Flashing[n]].ExtendParameter1)[1].ToString() + ",";
                    }
                    else if (list_Flashing[n] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Flashing[n]].ItemType.IndexOf("S01") > -1)
                    {
                        item_Tag = item_Tag + "SLI,";
                    }
                    else if (list_Flashing[n] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Flashing[n]].ItemType.Equals("T0E"))
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Flashing[n]].MainDevice + "|" + list_Flashing[n] + ",";
                    }
                    else if (list_Flashing[n] >= MainData.List_PartItem.Count)
                    {
                        item_Tag = item_Tag + "ABLdevice,";
                    }
                    else
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Flashing[n]].MainDevice + ",";
                    }
                }
                if (item_Tag != "")
                {
                    item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
                }
                ini.IniWriteValue("list_Flashing", "ListString", item_Tag);
                ini.IniWriteValue("list_Flashing", "ColorR", Flashing_R.ToString());
                ini.IniWriteValue("list_Flashing", "ColorG", Flashing_G.ToString());
                ini.IniWriteValue("list_Flashing", "ColorB", Flashing_B.ToString());
                item_Tag = "";
                // The Marquee list is encoded here, and its colour is written after it.
                for (int num = 0; num < list_Marquee.Count; num++)
                {
                    if (list_Marquee[num] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Marquee[num]].ItemType.IndexOf("V") > -1)
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Marquee[num]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Marquee[num]].ExtendParameter1)[1].ToString() + ",";
                    }
                    else if (list_Marquee[num] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Marquee[num]].ItemType.IndexOf("S01") > -1)
                    {
                        item_Tag = item_Tag + "SLI,";
                    }
                    else if (list_Marquee[num] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Marquee[num]].ItemType.Equals("T0E"))
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Marquee[num]].MainDevice + "|" + list_Marquee[num] + ",";
                    }
                    else if (list_Marquee[num] >= MainData.List_PartItem.Count)
                    {
                        item_Tag = item_Tag + "ABLdevice,";
                    }
                    else
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Marquee[num]].MainDevice + ",";
                    }
                }
                if (item_Tag != "")
                {
                    item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
                }
                ini.IniWriteValue("list_Marquee", "ListString", item_Tag);
                ini.IniWriteValue("list_Marquee", "ColorR", Marquee_R.ToString());
                ini.IniWriteValue("list_Marquee", "ColorG", Marquee_G.ToString());
                ini.IniWriteValue("list_Marquee", "ColorB", Marquee_B.ToString());
                item_Tag = "";
                // The Rainbow list is encoded here. Only ListString is written for it; no colour
                // keys follow.
                for (int num2 = 0; num2 < list_Rainbow.Count; num2++)
                {
                    if (list_Rainbow[num2] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Rainbow[num2]].ItemType.IndexOf("V") > -1)
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Rainbow[num2]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Rainbow[num2]].ExtendParameter1)[1].ToString() + ",";
                    }
                    else if (list_Rainbow[num2] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Rainbow[num2]].ItemType.IndexOf("S01") > -1)
                    {
                        item_Tag = item_Tag + "SLI,";
                    }
                    else if (list_Rainbow[num2] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Rainbow[num2]].ItemType.Equals("T0E"))
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Rainbow[num2]].MainDevice + "|" + list_Rainbow[num2] + ",";
                    }
                    else if (list_Rainbow[num2] >= MainData.List_PartItem.Count)
                    {
                        item_Tag = item_Tag + "ABLdevice,";
                    }
                    else
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Rainbow[num2]].MainDevice + ",";
                    }
                }
                if (item_Tag != "")
                {
                    item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
                }
                ini.IniWriteValue("list_Rainbow", "ListString", item_Tag);
                item_Tag = "";
                // The ColorShift list is encoded here. It is also written without colour keys.
                for (int num3 = 0; num3 < list_ColorShift.Count; num3++)
                {
                    if (list_ColorShift[num3] < MainData.List_PartItem.Count && MainData.List_PartItem[list_ColorShift[num3]].ItemType.IndexOf("V") > -1)
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_ColorShift[num3]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_ColorShift[num3]].ExtendParameter1)[1].ToString() + ",";
                    }
                    else if (list_ColorShift[num3] < MainData.List_PartItem.Count && MainData.List_PartItem[list_ColorShift[num3]].ItemType.IndexOf("S01") > -1)
                    {
                        item_Tag = item_Tag + "SLI,";
                    }
                    else if (list_ColorShift[num3] < MainData.List_PartItem.Count && MainData.List_PartItem[list_ColorShift[num3]].ItemType.Equals("T0E"))
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_ColorShift[num3]].MainDevice + "|" + list_ColorShift[num3] + ",";
                    }
                    else if (list_ColorShift[num3] >= MainData.List_PartItem.Count)
                    {
                        item_Tag = item_Tag + "ABLdevice,";
                    }
                    else
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_ColorShift[num3]].MainDevice + ",";
                    }
                }
                if (item_Tag != "")
                {
                    item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
                }
                ini.IniWriteValue("list_ColorShift", "ListString", item_Tag);
                item_Tag = "";
                // The Lapped list is encoded here, with ListString only.
                for (int num4 = 0; num4 < list_Lapped.Count; num4++)
                {
                    if (list_Lapped[num4] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Lapped[num4]].ItemType.IndexOf("V") > -1)
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Lapped[num4]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Lapped[num4]].ExtendParameter1)[1].ToString() + ",";
                    }
                    else if (list_Lapped[num4] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Lapped[num4]].ItemType.IndexOf("S01") > -1)
                    {
                        item_Tag = item_Tag + "SLI,";
                    }
                    else if (list_Lapped[num4] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Lapped[num4]].ItemType.Equals("T0E"))
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Lapped[num4]].MainDevice + "|" + list_Lapped[num4] + ",";
                    }
                    else if (list_Lapped[num4] >= MainData.List_PartItem.Count)
                    {
                        item_Tag = item_Tag + "ABLdevice,";
                    }
                    else
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Lapped[num4]].MainDevice + ",";
                    }
                }
                if (item_Tag != "")
                {
                    item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
                }
                ini.IniWriteValue("list_Lapped", "ListString", item_Tag);
                item_Tag = "";
                // The Sequence list is encoded here, with ListString only.
                for (int num5 = 0; num5 < list_Sequence.Count; num5++)
                {
                    if (list_Sequence[num5] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Sequence[num5]].ItemType.IndexOf("V") > -1)
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Sequence[num5]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Sequence[num5]].ExtendParameter1)[1].ToString() + ",";
                    }
                    else if (list_Sequence[num5] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Sequence[num5]].ItemType.IndexOf("S01") > -1)
                    {
                        item_Tag = item_Tag + "SLI,";
                    }
                    else if (list_Sequence[num5] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Sequence[num5]].ItemType.Equals("T0E"))
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Sequence[num5]].MainDevice + "|" + list_Sequence[num5] + ",";
                    }
                    else if (list_Sequence[num5] >= MainData.List_PartItem.Count)
                    {
                        item_Tag = item_Tag + "ABLdevice,";
                    }
                    else
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Sequence[num5]].MainDevice + ",";
                    }
                }
                if (item_Tag != "")
                {
                    item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
                }
                ini.IniWriteValue("list_Sequence", "ListString", item_Tag);
                item_Tag = "";
                // The Music list is encoded here, and its colour triple is written after it.
                for (int num6 = 0; num6 < list_Music.Count; num6++)
                {
                    if (list_Music[num6] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Music[num6]].ItemType.IndexOf("V") > -1)
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Music[num6]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Music[num6]].ExtendParameter1)[1].ToString() + ",";
                    }
                    else if (list_Music[num6] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Music[num6]].ItemType.IndexOf("S01") > -1)
                    {
                        item_Tag = item_Tag + "SLI,";
                    }
                    else if (list_Music[num6] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Music[num6]].ItemType.Equals("T0E"))
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Music[num6]].MainDevice + "|" + list_Music[num6] + ",";
                    }
                    else if (list_Music[num6] >= MainData.List_PartItem.Count)
                    {
                        item_Tag = item_Tag + "ABLdevice,";
                    }
                    else
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Music[num6]].MainDevice + ",";
                    }
                }
                if (item_Tag != "")
                {
                    item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
                }
                ini.IniWriteValue("list_Music", "ListString", item_Tag);
                ini.IniWriteValue("list_Music", "ColorR", Music_R.ToString());
                ini.IniWriteValue("list_Music", "ColorG", Music_G.ToString());
                ini.IniWriteValue("list_Music", "ColorB", Music_B.ToString());
                item_Tag = "";
                // The Movie list is encoded here, with ListString only.
                for (int num7 = 0; num7 < list_Movie.Count; num7++)
                {
                    if (list_Movie[num7] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Movie[num7]].ItemType.IndexOf("V") > -1)
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Movie[num7]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Movie[num7]].ExtendParameter1)[1].ToString() + ",";
                    }
                    else if (list_Movie[num7] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Movie[num7]].ItemType.IndexOf("S01") > -1)
                    {
                        item_Tag = item_Tag + "SLI,";
                    }
                    else if (list_Movie[num7] < MainData.List_PartItem.Count && MainData.List_PartItem[list_Movie[num7]].ItemType.Equals("T0E"))
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Movie[num7]].MainDevice + "|" + list_Movie[num7] + ",";
                    }
                    else if (list_Movie[num7] >= MainData.List_PartItem.Count)
                    {
                        item_Tag = item_Tag + "ABLdevice,";
                    }
                    else
                    {
                        item_Tag = item_Tag + MainData.List_PartItem[list_Movie[num7]].MainDevice + ",";
                    }
                }
                if (item_Tag != "")
                {
                    item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
                }
                ini.IniWriteValue("list_Movie", "ListString", item_Tag);
				item_Tag = "";
				// The CPUTemp list is encoded here, with ListString only.
				for (int num8 = 0; num8 < list_CPUTemp.Count; num8++)
				{
					if (list_CPUTemp[num8] < MainData.List_PartItem.Count && MainData.List_PartItem[list_CPUTemp[num8]].ItemType.IndexOf("V") > -1)
					{
						item_Tag = item_Tag + MainData.List_PartItem[list_CPUTemp[num8]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_CPUTemp[num8]].ExtendParameter1)[1].ToString() + ",";
					}
					else if (list_CPUTemp[num8] < MainData.List_PartItem.Count && MainData.List_PartItem[list_CPUTemp[num8]].ItemType.IndexOf("S01") > -1)
					{
						item_Tag = item_Tag + "SLI,";
					}
					else if (list_CPUTemp[num8] < MainData.List_PartItem.Count && MainData.List_PartItem[list_CPUTemp[num8]].ItemType.Equals("T0E"))
					{
						item_Tag = item_Tag + MainData.List_PartItem[list_CPUTemp[num8]].MainDevice + "|" + list_CPUTemp[num8] + ",";
					}
					else if (list_CPUTemp[num8] >= MainData.List_PartItem.Count)
					{
						item_Tag = item_Tag + "ABLdevice,";
					}
					else
					{
						item_Tag = item_Tag + MainData.List_PartItem[list_CPUTemp[num8]].MainDevice + ",";
					}
				}
				if (item_Tag != "")
				{
					item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
				}
				ini.IniWriteValue("list_CPUTemp", "ListString", item_Tag);

				item_Tag = "";
                // The CustomSteady list is encoded here, and its colour is written after it.
                for (int num9 = 0; num9 < list_CustomSteady.Count; num9++)
                {
					if (list_CustomSteady[num9] < MainData.List_PartItem.Count && MainData.List_PartItem[list_CustomSteady[num9]].ItemType.IndexOf("V") > -1)
					{
						item_Tag = item_Tag + MainData.List_PartItem[list_CustomSteady[num9]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_CustomSteady[num9]].ExtendParameter1)[1].ToString() + ",";
					}
					else if (list_CustomSteady[num9] < MainData.List_PartItem.Count && MainData.List_PartItem[list_CustomSteady[num9]].ItemType.IndexOf("S01") > -1)
					{
						item_Tag = item_Tag + "SLI,";
					}
					else if (list_CustomSteady[num9] < MainData.List_PartItem.Count && MainData.List_PartItem[list_CustomSteady[num9]].ItemType.Equals("T0E"))
					{
						item_Tag = item_Tag + MainData.List_PartItem[list_CustomSteady[num9]].MainDevice + "|" + list_CustomSteady[num9] + ",";
					}
					else if (list_CustomSteady[num9] >= MainData.List_PartItem.Count)
					{
						item_Tag = item_Tag + "ABLdevice,";
					}
					else
					{
						item_Tag = item_Tag + MainData.List_PartItem[list_CustomSteady[num9]].MainDevice + ",";
					}
				}
                if (item_Tag != "")
                {
                    item_Tag = item_Tag.Substring(0, item_Tag.Length - 1);
                }
                ini.IniWriteValue("list_CustomSteady", "ListString", item_Tag);
                ini.IniWriteValue("list_CustomSteady", "ColorR", CustomSteady_R.ToString());
                ini.IniWriteValue("list_CustomSteady", "ColorG", CustomSteady_G.ToString());
                ini.IniWriteValue("list_CustomSteady", "ColorB", CustomSteady_B.ToString());
                // The selected all-sync style index is written right after the last effect list,
                // before the sync list is built.
                ini.IniWriteValue("AllSyncStyleIndex", "CurrentStyleIndex", CurrentAllSyncStyleIndex.ToString());
                item_Tag = "";
                // The sync list collects every stack button whose SyncCheck is ticked, in array
                // order. Each one contributes the first two '|' fields of its button Tag.
                for (int nums = 0; nums < StackButtonArray.Length; nums++)
                {
                    // Null slots in StackButtonArray are skipped, so the array may be sparse.
                    if (StackButtonArray[nums] != null)
                    {
                        // IsChecked is a nullable bool, and comparing the boxed value with boxed
                        // true treats null the same as unchecked.
                        if (bool.Equals((object)StackButtonArray[nums].SyncCheck.IsChecked, (object)true))
                        {
                            // The button Tag must contain at least one '|'. With fewer parts,
                            // array[1] throws and the outer catch ends the save. Only the first
                            // two fields are kept; for example, "A|B|C" is stored as "A|B,".
                            string[] array = StackButtonArray[nums].stack_button.Tag.ToString().Split('|');
                            item_Tag = item_Tag + array[0] + "|" + array[1] + ",";
                        }
                    }
                }
                // This list is not trimmed, so CurrentSyncList keeps its trailing comma. It is an
                // empty string when no button is checked.
                ini.IniWriteValue("SyncList", "CurrentSyncList", item_Tag);
                // The all-sync colour is stored in its own section as three decimal components.
                ini.IniWriteValue("AllSyncColor", "CurrentAllSyncR", CurrentAllSyncR.ToString());
                ini.IniWriteValue("AllSyncColor", "CurrentAllSyncG", CurrentAllSyncG.ToString());
                ini.IniWriteValue("AllSyncColor", "CurrentAllSyncB", CurrentAllSyncB.ToString());
                // flag limits the NUC126_MB800 firmware save further down to the first M item with
                // that chipset in this pass.
                bool flag = true;
                // This is the main per-item pass. The index i can also be advanced inside the loop
                // by the paired-device branch below, which consumes two entries at once.
                for (int i = 0; i < MainData.List_PartItem.Count; i++)
                {
                    // Any ItemType containing "M" takes this branch. The switch picks a
                    // device-specific save for known device ids and a plain INI section for all
                    // others.
                    if (MainData.List_PartItem[i].ItemType.IndexOf("M") > -1)
                    {
                        string mainDevice = MainData.List_PartItem[i].MainDevice;
                        bool? isChecked;
                        // Device id strings are matched exactly, so a different case or suffix
                        // falls through to the default INI write.
                        switch (mainDevice)
                        {
                            case "VID_1462&PID_1565":
                                // IsChecked must not be null here, because .Value throws on null
                                // and would end the save. The hardware work below runs only when
                                // the device is not in sync mode.
                                isChecked = StackButtonArray[i].SyncCheck.IsChecked;
                                if (!(isChecked.Value))
                                {
                                    // This is the first path: an Apply click with a pending
                                    // per-key save for the currently shown device, while not
                                    // leaving all-sync. It stores the effect in the device and in
                                    // the per-key profile.
                                    if (bButtonApply_Click && bPerKeySave && CurrentPartTag.Contains(MainData.List_PartItem[i].MainDevice) && !bleaveallsync)
                                    {
                                        try
                                        {
                                            // This blocks the calling thread for one second before
                                            // the save call. Each matching per-key device adds its
                                            // own second to the total time of the save.
                                            Thread.Sleep(1000);
                                            Multimedia.Device_PerKey.KeyEffect_Save();
                                            PerKey_Profile_Save(MainData.List_PartItem[i].MainDevice);
                                            // Clearing bPerKeySave makes any later per-key device
                                            // in the same pass skip the first path. Such a device
                                            // takes the re-apply path instead, provided
                                            // bButtonApply_Click is set.
                                            bPerKeySave = false;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    else if (bButtonApply_Click || bleaveallsync)
                                    {
                                        // Leaving all-sync, or an Apply click without a pending
                                        // save, resets the PerKey_AllSync registry flag to "0"
                                        // only if it currently reads "1". The flag is not
                                        // rewritten when it already holds "0".
                                        if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                        {
                                            MainData.SetRegKey("LED", "PerKey_AllSync", "0", Microsoft.Win32.RegistryValueKind.String);
                                        }
                                        Thread.Sleep(1000);
                                        try
                                        {
                                            // The current profile index goes to ini_info rather
                                            // than ini, under CurrentProfileIndex_PerKey. The
                                            // re-apply below then runs against that profile.
                                            ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());
                                            // The panel is created only on first need and then
                                            // reused on later saves. Its colour-ball array is
                                            // rebuilt from the saved data before the effect is
                                            // pushed and stored.
                                            if (Panel_PerKey == null)
                                            {
                                                Panel_PerKey = new UC_Panel_PerKey();
                                            }
                                            // The order is init, then set effect, then save. The
                                            // device save therefore stores the effect that the
                                            // panel has just applied.
                                            Panel_PerKey.Array_PerKey_ColorBall_Init();
                                            Panel_PerKey.PerKey_SetEffect();
                                            Multimedia.Device_PerKey.KeyEffect_Save();
                                        }
                                        catch (Exception)
                                        {
                                        }

                                    }
                                    // bleaveallsync is cleared only when this device is not
                                    // synced. Later items in the pass then see false and can enter
                                    // only on an Apply click.
                                    if (bleaveallsync)
                                    {
                                        bleaveallsync = false;
                                    }
                                }
                                break;
                            // These two ids share the 4Zone device object and panel, unlike the
                            // 1565 case above.
                            case "VID_1462&PID_1601":
                            case "VID_0DB0&PID_1602":
                                isChecked = StackButtonArray[i].SyncCheck.IsChecked;
                                if (!(isChecked.Value))
                                {
                                    if (bButtonApply_Click && bPerKeySave && CurrentPartTag.Contains(MainData.List_PartItem[i].MainDevice) && !bleaveallsync)
                                    {
                                        try
                                        {
                                            Thread.Sleep(1000);
                                            Multimedia.Device_4Zone.KeyEffect_Save();
                                            // The per-key profile is saved under this item's
                                            // device id even though the hardware save goes through
                                            // the 4Zone device object.
                                            PerKey_Profile_Save(MainData.List_PartItem[i].MainDevice);
                                            bPerKeySave = false;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    else if (bButtonApply_Click || bleaveallsync)
                                    {
                                        if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                        {
                                            MainData.SetRegKey("LED", "PerKey_AllSync", "0", Microsoft.Win32.RegistryValueKind.String);
                                        }
                                        Thread.Sleep(1000);
                                        try
                                        {
                                            ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());
                                            if (Panel_4Zone == null)
                                            {
                                                Panel_4Zone = new UC_Panel_4Zone();
                                            }
                                            Panel_4Zone.Array_PerKey_ColorBall_Init();
                                            // The 4Zone panel also rebuilds its advanced
                                            // colour-ball array before the effect is set, which
                                            // the PerKey panel does not do.
                                            Panel_4Zone.Array_PerKey_ColorBall_Advanced_Init();
                                            Panel_4Zone.PerKey_SetEffect();
                                            Multimedia.Device_4Zone.KeyEffect_Save();
                                        }
                                        catch (Exception)
                                        {
                                        }

                                    }
                                    if (bleaveallsync)
                                    {
                                        bleaveallsync = false;
                                    }
                                }
                                break;
                            // These four ids use the V2 4Zone panel. They replace the fixed sleep
                            // with SpinWait.SpinUntil.
                            case "VID_0DB0&PID_1604":
                            case "VID_0DB0&PID_1606":
                            case "VID_0DB0&PID_1608":
                            case "VID_0DB0&PID_2633":
                                isChecked = StackButtonArray[i].SyncCheck.IsChecked;
                                if (!(isChecked.Value))
                                {
                                    if (bButtonApply_Click && bPerKeySave && CurrentPartTag.Contains(MainData.List_PartItem[i].MainDevice) && !bleaveallsync)
                                    {
                                        try
                                        {
                                            // SpinUntil returns at once if this item's ItemType
                                            // already equals M04. Otherwise it spins for up to
                                            // 1000 ms. The lambda reads the loop variable i at the
                                            // moment it is evaluated.
                                            SpinWait.SpinUntil(() => MainData.List_PartItem[i].ItemType.Equals("M04"), 1000);
                                            Multimedia.Device_4Zone.KeyEffect_Save();
                                            // On this path only the profile index is recorded, and
                                            // no PerKey_Profile_Save call is made.
                                            ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());
                                            bPerKeySave = false;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    else if (bButtonApply_Click || bleaveallsync)
                                    {
                                        if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                        {
                                            MainData.SetRegKey("LED", "PerKey_AllSync", "0", Microsoft.Win32.RegistryValueKind.String);
                                        }
                                        SpinWait.SpinUntil(() => MainData.List_PartItem[i].ItemType.Equals("M04"), 1000);
                                        try
                                        {
                                            ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());
                                            if (Panel_4Zone_V2 == null)
                                            {
                                                Panel_4Zone_V2 = new UC_Panel_4Zone_V2();
                                            }
                                            // The device's profile list is initialised before the
                                            // panel applies the light, so that the panel works
                                            // from the stored profile.
                                            Multimedia.Device_4Zone.List_Profile_Init();
                                            Panel_4Zone_V2.Set_Device_Light();
                                            // There is a second wait of up to 500 ms between
                                            // applying the light and saving it to the device.
                                            SpinWait.SpinUntil(() => MainData.List_PartItem[i].ItemType.Equals("M04"), 500);
                                            Multimedia.Device_4Zone.KeyEffect_Save();
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    if (bleaveallsync)
                                    {
                                        bleaveallsync = false;
                                    }
                                }
                                break;
                            // These ids check CurrentPartTag against Class_24Zone.DeviceID rather
                            // than against this item's MainDevice.
                            case "VID_1462&PID_1603":
                            case "VID_0DB0&PID_1607":
                                isChecked = StackButtonArray[i].SyncCheck.IsChecked;
                                if (!(isChecked.Value))
                                {
                                    if (bButtonApply_Click && bPerKeySave && CurrentPartTag.Contains(Class_24Zone.DeviceID) && !bleaveallsync)
                                    {
                                        try
                                        {
                                            Thread.Sleep(1000);
                                            // The first path here saves only the per-key profile
                                            // and makes no KeyEffect_Save call.
                                            PerKey_Profile_Save(MainData.List_PartItem[i].MainDevice);
                                            bPerKeySave = false;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    else if (bButtonApply_Click || bleaveallsync)
                                    {
                                        if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                        {
                                            MainData.SetRegKey("LED", "PerKey_AllSync", "0", Microsoft.Win32.RegistryValueKind.String);
                                        }
                                        Thread.Sleep(1000);
                                        try
                                        {
                                            ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());
                                            // A new 24Zone panel is created only when Class_24Zone
                                            // reports the device as connected.
                                            if (Panel_24Zone == null && Class_24Zone.IsDeviceConnected())
                                            {
                                                Panel_24Zone = new UC_Panel_24Zone();
                                            }
                                            Panel_24Zone.List_DevcieProfile_Init();
                                            Panel_24Zone.Device_SetEffect();
                                            Multimedia.Device_24Zone.KeyEffect_Save();
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    if (bleaveallsync)
                                    {
                                        bleaveallsync = false;
                                    }
                                }
                                break;
                            // In the 25Zone case the first path calls only the device's
                            // KeyEffect_Save, with no profile save.
                            case "VID_0DB0&PID_1801":
                            case "VID_0DB0&PID_2654":
                                isChecked = StackButtonArray[i].SyncCheck.IsChecked;
                                if (!(isChecked.Value))
                                {
                                    if (bButtonApply_Click && bPerKeySave && CurrentPartTag.Contains(Class_25Zone.DeviceID) && !bleaveallsync)
                                    {
                                        try
                                        {
                                            Thread.Sleep(1000);
                                            Multimedia.Device_25Zone.KeyEffect_Save();
                                            bPerKeySave = false;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    else if (bButtonApply_Click || bleaveallsync)
                                    {
                                        if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                        {
                                            MainData.SetRegKey("LED", "PerKey_AllSync", "0", Microsoft.Win32.RegistryValueKind.String);
                                        }
                                        Thread.Sleep(1000);
                                        try
                                        {
                                            ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());
                                            if (Panel_25Zone == null)
                                            {
                                                Panel_25Zone = new UC_Panel_25Zone();
                                            }
                                            // Here the profile list is initialised on the static
                                            // Class_25Zone, not on the panel, before the panel
                                            // sets the light.
                                            Class_25Zone.List_Profile_Init();
                                            Panel_25Zone.Set_Device_Light();
                                            Multimedia.Device_25Zone.KeyEffect_Save();
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    if (bleaveallsync)
                                    {
                                        bleaveallsync = false;
                                    }
                                }
                                break;
                            // The 26Zone case has the same structure as the 25Zone one, keyed on
                            // Class_26Zone.DeviceID.
                            case "VID_0DB0&PID_1605":
                                isChecked = StackButtonArray[i].SyncCheck.IsChecked;
                                if (!(isChecked.Value))
                                {
                                    if (bButtonApply_Click && bPerKeySave && CurrentPartTag.Contains(Class_26Zone.DeviceID) && !bleaveallsync)
                                    {
                                        try
                                        {
                                            Thread.Sleep(1000);
                                            Multimedia.Device_26Zone.KeyEffect_Save();
                                            bPerKeySave = false;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    else if (bButtonApply_Click || bleaveallsync)
                                    {
                                        if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                        {
                                            MainData.SetRegKey("LED", "PerKey_AllSync", "0", Microsoft.Win32.RegistryValueKind.String);
                                        }
                                        Thread.Sleep(1000);
                                        try
                                        {
                                            ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());
                                            if (Panel_26Zone == null)
                                            {
                                                Panel_26Zone = new UC_Panel_26Zone();
                                            }
                                            Class_26Zone.List_Profile_Init();
                                            Panel_26Zone.Set_Device_Light();
                                            Multimedia.Device_26Zone.KeyEffect_Save();
                                        }
                                        catch (Exception)
                                        {
                                        }

                                    }
                                    if (bleaveallsync)
                                    {
                                        bleaveallsync = false;
                                    }
                                }
                                break;
                            default:
                                // Other M items get a section named device id, underscore and the
                                // item's Index. For example, Index 2 gives "<device>_2".
                                main_section = MainData.List_PartItem[i].MainDevice + "_" + MainData.List_PartItem[i].Index;
                                ini.IniWriteValue(main_section, "LEDEffect", MainData.List_PartItem[i].LEDEffect.ToString());
                                ini.IniWriteValue(main_section, "StyleSelectIndex", MainData.List_PartItem[i].StyleSelectIndex.ToString());
                                ini.IniWriteValue(main_section, "ColorR", MainData.List_PartItem[i].RGBValue[0].ToString());
                                ini.IniWriteValue(main_section, "ColorG", MainData.List_PartItem[i].RGBValue[1].ToString());
                                ini.IniWriteValue(main_section, "ColorB", MainData.List_PartItem[i].RGBValue[2].ToString());
                                ini.IniWriteValue(main_section, "RGBMode", MainData.List_PartItem[i].RGBMode.ToString());
                                // Speed and Brightness store element [1] of their arrays; the
                                // other elements are not saved.
                                ini.IniWriteValue(main_section, "Speed", MainData.List_PartItem[i].Speed[1].ToString());
                                ini.IniWriteValue(main_section, "Brightness", MainData.List_PartItem[i].Brightness[1].ToString());
                                break;
                        }
                        // This chipset check runs after the switch, so an M item can both write or
                        // skip its section above and still reach the firmware save here.
                        if (MainData.List_PartItem[i].Chipest[0] == EnumChipest.NUC126_MB800)
                        {
                            // The firmware save is considered only when the currently shown part
                            // is an M01 item. CurrentPartIndex must be at least 0 for it to be
                            // indexed.
                            if (flag && CurrentPartIndex > -1 && MainData.List_PartItem[CurrentPartIndex].ItemType.Equals("M01"))
                            {
                                isChecked = StackButtonArray[i].SyncCheck.IsChecked;
                                if (!(isChecked.Value))
                                {
                                    if (bButtonApply_Click && bPerKeySave && CurrentPartTag.Contains(MainData.List_PartItem[i].MainDevice) && !bleaveallsync)
                                    {
                                        try
                                        {
                                            ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());
                                            // The condition is always false, so this is a fixed
                                            // one-second wait before writing the light to
                                            // firmware.
                                            SpinWait.SpinUntil(() => false, 1000);
                                            Panel_MB_800.SaveLightToFW();
                                            bPerKeySave = false;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    else if (bButtonApply_Click || bleaveallsync)
                                    {
                                        // Outside the first path this branch only resets the
                                        // all-sync registry flag. Nothing is written to firmware.
                                        if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                        {
                                            MainData.SetRegKey("LED", "PerKey_AllSync", "0", Microsoft.Win32.RegistryValueKind.String);
                                        }
                                    }
                                    if (bleaveallsync)
                                    {
                                        bleaveallsync = false;
                                    }
                                }
                                // flag is cleared even when the item is synced, so at most one
                                // MB800 item is ever handled per call.
                                flag = false;
                            }
                        }
                    }
                    else if (MainData.List_PartItem[i].ItemType.IndexOf("V0") > -1)
                    {
                        // V0 items use ExtendParameter1[1] as the section suffix. This matches the
                        // token used for them in the effect lists above.
                        main_section = MainData.List_PartItem[i].MainDevice + "_" + ((List<int>)MainData.List_PartItem[i].ExtendParameter1)[1];
                        ini.IniWriteValue(main_section, "LEDEffect", MainData.List_PartItem[i].LEDEffect.ToString());
                        ini.IniWriteValue(main_section, "StyleSelectIndex", MainData.List_PartItem[i].StyleSelectIndex.ToString());
                        ini.IniWriteValue(main_section, "ColorR", MainData.List_PartItem[i].RGBValue[0].ToString());
                        ini.IniWriteValue(main_section, "ColorG", MainData.List_PartItem[i].RGBValue[1].ToString());
                        ini.IniWriteValue(main_section, "ColorB", MainData.List_PartItem[i].RGBValue[2].ToString());
                        ini.IniWriteValue(main_section, "RGBMode", MainData.List_PartItem[i].RGBMode.ToString());
                        ini.IniWriteValue(main_section, "Speed", MainData.List_PartItem[i].Speed[1].ToString());
                        ini.IniWriteValue(main_section, "Brightness", MainData.List_PartItem[i].Brightness[1].ToString());
                    }
                    else if (MainData.List_PartItem[i].ItemType.IndexOf("S01") > -1)
                    {
                        // Every S01 item shares the single SLI section. If there is more than one,
                        // the last S01 item in list order decides the stored values.
                        main_section = "SLI";
                        ini.IniWriteValue(main_section, "LEDEffect", MainData.List_PartItem[i].LEDEffect.ToString());
                        ini.IniWriteValue(main_section, "StyleSelectIndex", MainData.List_PartItem[i].StyleSelectIndex.ToString());
                        ini.IniWriteValue(main_section, "ColorR", MainData.List_PartItem[i].RGBValue[0].ToString());
                        ini.IniWriteValue(main_section, "ColorG", MainData.List_PartItem[i].RGBValue[1].ToString());
                        ini.IniWriteValue(main_section, "ColorB", MainData.List_PartItem[i].RGBValue[2].ToString());
                        ini.IniWriteValue(main_section, "RGBMode", MainData.List_PartItem[i].RGBMode.ToString());
                        ini.IniWriteValue(main_section, "Speed", MainData.List_PartItem[i].Speed[1].ToString());
                        ini.IniWriteValue(main_section, "Brightness", MainData.List_PartItem[i].Brightness[1].ToString());
                    }
                    else
                    {
                        // This device is stored as a pair of sections, _0 for this item and _1 for
                        // the item that follows it.
                        if (MainData.List_PartItem[i].MainDevice.Equals("VID_0DB0&PID_0B41"))
                        {
                            try
                            {
                                main_section = MainData.List_PartItem[i].MainDevice + "_0";
                                ini.IniWriteValue(main_section, "LEDEffect", MainData.List_PartItem[i].LEDEffect.ToString());
                                ini.IniWriteValue(main_section, "StyleSelectIndex", MainData.List_PartItem[i].StyleSelectIndex.ToString());
                                ini.IniWriteValue(main_section, "ColorR", MainData.List_PartItem[i].RGBValue[0].ToString());
                                ini.IniWriteValue(main_section, "ColorG", MainData.List_PartItem[i].RGBValue[1].ToString());
                                ini.IniWriteValue(main_section, "ColorB", MainData.List_PartItem[i].RGBValue[2].ToString());
                                ini.IniWriteValue(main_section, "RGBMode", MainData.List_PartItem[i].RGBMode.ToString());
                                ini.IniWriteValue(main_section, "Speed", MainData.List_PartItem[i].Speed[1].ToString());
                                ini.IniWriteValue(main_section, "Brightness", MainData.List_PartItem[i].Brightness[1].ToString());
                                if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B41")
                                {
                                    // These three extra keys are taken from the direction combo
                                    // box, the fade-out slider and a registry value, not from the
                                    // item.
                                    ini.IniWriteValue(main_section, "GK41 Direction", cmbDirection.SelectedIndex.ToString());
                                    ini.IniWriteValue(main_section, "GK41 Fadeout", Slider_FadeOut._slider.Value.ToString());
                                    ini.IniWriteValue(main_section, "GK41 CUSTCOLOR", MainData.GetRegKey("LED", "GK41 CUSTCOLOR"));
                                }
                                // The check holds only when a next item exists. Example: with
                                // Count 4 and i 2, 4 >= 4, so item 3 is written as "<its
                                // device>_1". The i++ then makes the loop skip it, so item 3 is
                                // not processed again on its own.
                                if (MainData.List_PartItem.Count >= i + 2)
                                {
                                    i++;
                                    main_section = MainData.List_PartItem[i].MainDevice + "_1";
                                    ini.IniWriteValue(main_section, "LEDEffect", MainData.List_PartItem[i].LEDEffect.ToString());
                                    ini.IniWriteValue(main_section, "StyleSelectIndex", MainData.List_PartItem[i].StyleSelectIndex.ToString());
                                    ini.IniWriteValue(main_section, "ColorR", MainData.List_PartItem[i].RGBValue[0].ToString());
                                    ini.IniWriteValue(main_section, "ColorG", MainData.List_PartItem[i].RGBValue[1].ToString());
                                    ini.IniWriteValue(main_section, "ColorB", MainData.List_PartItem[i].RGBValue[2].ToString());
                                    ini.IniWriteValue(main_section, "RGBMode", MainData.List_PartItem[i].RGBMode.ToString());
                                    ini.IniWriteValue(main_section, "Speed", MainData.List_PartItem[i].Speed[1].ToString());
                                    ini.IniWriteValue(main_section, "Brightness", MainData.List_PartItem[i].Brightness[1].ToString());
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (MainData.List_PartItem[i].MainDevice.Equals("VID_1462&PID_3FA4"))
                        {
                            // The section suffix is a model index read from the registry under
                            // MAG_ModelIndex plus this item's offset from the first Class_MAG
                            // entry. Example: first entry at 4 and i of 6 gives MAG_ModelIndex2.
                            string text = "";
                            int num = MainData.List_PartItem.FindIndex((PartItem f) => f.MainDevice == Class_MAG.DeviceID);
                            if (num > -1)
                            {
                                text = MainData.GetRegKey("LED", "MAG_ModelIndex" + (i - num));
                            }
                            // 53 is used when no matching entry is found or the registry value is
                            // empty. A non-numeric value makes Convert.ToInt32 throw, which ends
                            // the save.
                            int num2 = 53;
                            if (text != "")
                            {
                                num2 = Convert.ToInt32(text);
                            }
                            main_section = MainData.List_PartItem[i].MainDevice + "_" + num2;
                            ini.IniWriteValue(main_section, "LEDEffect", MainData.List_PartItem[i].LEDEffect.ToString());
                            ini.IniWriteValue(main_section, "StyleSelectIndex", MainData.List_PartItem[i].StyleSelectIndex.ToString());
                            ini.IniWriteValue(main_section, "ColorR", MainData.List_PartItem[i].RGBValue[0].ToString());
                            ini.IniWriteValue(main_section, "ColorG", MainData.List_PartItem[i].RGBValue[1].ToString());
                            ini.IniWriteValue(main_section, "ColorB", MainData.List_PartItem[i].RGBValue[2].ToString());
                            ini.IniWriteValue(main_section, "RGBMode", MainData.List_PartItem[i].RGBMode.ToString());
                            ini.IniWriteValue(main_section, "Speed", MainData.List_PartItem[i].Speed[1].ToString());
                            ini.IniWriteValue(main_section, "Brightness", MainData.List_PartItem[i].Brightness[1].ToString());
                            if (bleaveallsync)
                            {
                                bleaveallsync = false;
                            }
                        }
                        else if (MainData.List_PartItem[i].MainDevice.Equals("VID_0DB0&PID_40C1") || MainData.List_PartItem[i].MainDevice.Equals("VID_0DB0&PID_4C42") || MainData.List_PartItem[i].MainDevice.Equals("VID_0DB0&PID_EA38"))
                        {
                            // These three ids are numbered by their offset from the first
                            // Class_Liberator entry. Example: first entry at 3 and i of 5 gives
                            // "<device>_2".
                            string value = "";
                            int num3 = MainData.List_PartItem.FindIndex((PartItem f) => f.MainDevice == Class_Liberator.DeviceID);
                            if (num3 > -1)
                            {
                                value = (i - num3).ToString();
                            }
                            // If no Liberator entry exists, value stays empty and the section name
                            // ends with a bare underscore.
                            main_section = MainData.List_PartItem[i].MainDevice + "_" + value;
                            ini.IniWriteValue(main_section, "LEDEffect", MainData.List_PartItem[i].LEDEffect.ToString());
                            ini.IniWriteValue(main_section, "StyleSelectIndex", MainData.List_PartItem[i].StyleSelectIndex.ToString());
                            ini.IniWriteValue(main_section, "ColorR", MainData.List_PartItem[i].RGBValue[0].ToString());
                            ini.IniWriteValue(main_section, "ColorG", MainData.List_PartItem[i].RGBValue[1].ToString());
                            ini.IniWriteValue(main_section, "ColorB", MainData.List_PartItem[i].RGBValue[2].ToString());
                            ini.IniWriteValue(main_section, "RGBMode", MainData.List_PartItem[i].RGBMode.ToString());
                            ini.IniWriteValue(main_section, "Speed", MainData.List_PartItem[i].Speed[1].ToString());
                            ini.IniWriteValue(main_section, "Brightness", MainData.List_PartItem[i].Brightness[1].ToString());
                            if (bleaveallsync)
                            {
                                bleaveallsync = false;
                            }
                        }
                        else if (MainData.List_PartItem[i].MainDevice.Equals(Class_STRIKE_PRO_WIRELESS.DeviceID))
                        {
                            // These mouse and dock devices write no INI keys here. Their panel
                            // saves the light only when CurrentPartTag names the device, compared
                            // case-insensitively.
                            if (CurrentPartTag.IndexOf(Class_STRIKE_PRO_WIRELESS.DeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                            {
                                if (Panel_STRIKE_PRO_WIRELESS == null)
                                {
                                    Panel_STRIKE_PRO_WIRELESS = new UC_Panel_STRIKE_PRO_WIRELESS();
                                }
                                // The panel is created on demand so that Save_Device_Light can run
                                // even if the panel was never shown.
                                Panel_STRIKE_PRO_WIRELESS.Save_Device_Light();
                            }
                        }
                        else if (MainData.List_PartItem[i].MainDevice.Equals(Class_STRIKE_700_WIRELESS_8K_HE.DeviceID))
                        {
                            if (CurrentPartTag.IndexOf(Class_STRIKE_700_WIRELESS_8K_HE.DeviceID, StringComparison.InvariantCultureIgnoreCase) > -1 && Panel_STRIKE_700_WIRELESS_8K_HE == null)
                            {
                                Panel_STRIKE_700_WIRELESS_8K_HE = new UC_Panel_STRIKE_700_WIRELESS_8K_HE();
                            }
                        }
                        else if (MainData.List_PartItem[i].MainDevice.Equals(Class_VERSA_PRO_WIRELESS.DeviceID))
                        {
                            if (CurrentPartTag.IndexOf(Class_VERSA_PRO_WIRELESS.DeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                            {
                                if (Panel_Mouse_VERSA_PRO_WIRELESS == null)
                                {
                                    Panel_Mouse_VERSA_PRO_WIRELESS = new UC_Panel_Mouse_VERSA_PRO_WIRELESS();
                                }
                                // This follows the same pattern as above: the panel is created on
                                // demand and saves the light only when it is the current part.
                                Panel_Mouse_VERSA_PRO_WIRELESS.Save_Device_Light();
                            }
                        }
                        else if (MainData.List_PartItem[i].MainDevice.Equals(Class_VERSA_300_WIRELESS_8K.DeviceID))
                        {
                            if (CurrentPartTag.IndexOf(Class_VERSA_300_WIRELESS_8K.DeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                            {
                                if (Panel_VERSA_300_WIRELESS_8K == null)
                                {
                                    Panel_VERSA_300_WIRELESS_8K = new UC_Panel_VERSA_300_WIRELESS_8K();
                                }
                                Panel_VERSA_300_WIRELESS_8K.Save_Device_Light();
                            }
                        }
                        else if (MainData.List_PartItem[i].MainDevice.Equals(Class_MOUSE_DOCK_PRO.DeviceID))
                        {
                            if (CurrentPartTag.IndexOf(Class_MOUSE_DOCK_PRO.DeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                            {
                                if (Panel_MouseDock == null)
                                {
                                    Panel_MouseDock = new UC_Panel_MouseDock();
                                }
                                Panel_MouseDock.Save_Device_Light();
                            }
                        }
                        else
                        {
                            // Any remaining non-M item gets a section named by its device id
                            // alone, with no suffix.
                            main_section = MainData.List_PartItem[i].MainDevice;
                            ini.IniWriteValue(main_section, "LEDEffect", MainData.List_PartItem[i].LEDEffect.ToString());
                            ini.IniWriteValue(main_section, "StyleSelectIndex", MainData.List_PartItem[i].StyleSelectIndex.ToString());
                            ini.IniWriteValue(main_section, "ColorR", MainData.List_PartItem[i].RGBValue[0].ToString());
                            ini.IniWriteValue(main_section, "ColorG", MainData.List_PartItem[i].RGBValue[1].ToString());
                            ini.IniWriteValue(main_section, "ColorB", MainData.List_PartItem[i].RGBValue[2].ToString());
                            ini.IniWriteValue(main_section, "RGBMode", MainData.List_PartItem[i].RGBMode.ToString());
                            ini.IniWriteValue(main_section, "Speed", MainData.List_PartItem[i].Speed[1].ToString());
                            ini.IniWriteValue(main_section, "Brightness", MainData.List_PartItem[i].Brightness[1].ToString());
                        }
                    }
                    // The three native saves below run on the thread pool without being awaited.
                    // The method continues before they finish, and an exception inside them never
                    // reaches the outer catch.
                    if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D50")
                    {
                        Task.Factory.StartNew(delegate
                        {
                            NativeMethods.Xone_SetColor_Brightness_Speed_DirectionStyle_ByMultiple_DeviceSerialID(MainFind.AllDeviceSerialID, nOperationCode.RGBConsole_SaveProfile_PerKey);
                        });
                    }

                    if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D11")
                    {
                        Task.Factory.StartNew(delegate
                        {
                            NativeMethods.TXA_SetColor_Brightness_Speed_DirectionStyle_ByMultiple_DeviceSerialID(MainFind.AllDeviceSerialID, nOperationCode.RGBConsole_SaveProfile_PerKey);
                        });
                    }
                    if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D30")
                    {
                        Task.Factory.StartNew(delegate
                        {
                            NativeMethods.GM20_SetColor_Brightness_Speed_DirectionStyle_ByMultiple_DeviceSerialID(MainFind.AllDeviceSerialID, nOperationCode.RGBConsole_SaveProfile_PerKey);
                        });
                    }
                    // These extra keys go into main_section as it stands after the branches above,
                    // which for this id is the plain device-id section. Branches that do not
                    // assign main_section leave it holding the previous item's name.
                    if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D2E")
                    {
                        ini.IniWriteValue(main_section, "GM20ELITE Direction", MainData.GetRegKey("LED", "GM20ELITE DIRECTION"));
                        ini.IniWriteValue(main_section, "CustomColors", MainData.GetRegKey("LED", "GM20ELITE_CustomColors"));
                    }
                    if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D51")
                    {
                        // The GM51, GM51W, VERSA300Elite and VERSA MLG devices each record the
                        // profile index in ini_info. They also add their direction, fade-out and
                        // three zone values next to their effect keys.
                        ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());
                        ini.IniWriteValue(main_section, "GM51 Direction", MainData.GetRegKey("LED", "GM51 DIRECTION"));
                        ini.IniWriteValue(main_section, "GM51 Fadeout", MainData.GetRegKey("LED", "GM51 FADEOUT"));
                        ini.IniWriteValue(main_section, "GM51 Customize_Style_Middle", Multimedia.Device_GM51.LED_Zone_Middle.ToString());
                        ini.IniWriteValue(main_section, "GM51 Customize_Style_Left", Multimedia.Device_GM51.LED_Zone_Left.ToString());
                        ini.IniWriteValue(main_section, "GM51 Customize_Style_Right", Multimedia.Device_GM51.LED_Zone_Right.ToString());
                        if (bleaveallsync)
                        {
                            bleaveallsync = false;
                        }
                    }
                    if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D5B")
                    {
                        ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());
                        ini.IniWriteValue(main_section, "GM51W Direction", MainData.GetRegKey("LED", "GM51W DIRECTION"));
                        ini.IniWriteValue(main_section, "GM51W Fadeout", MainData.GetRegKey("LED", "GM51W FADEOUT"));
                        ini.IniWriteValue(main_section, "GM51W Customize_Style_Middle", Multimedia.Device_GM51W.LED_Zone_Middle.ToString());
                        ini.IniWriteValue(main_section, "GM51W Customize_Style_Left", Multimedia.Device_GM51W.LED_Zone_Left.ToString());
                        ini.IniWriteValue(main_section, "GM51W Customize_Style_Right", Multimedia.Device_GM51W.LED_Zone_Right.ToString());
                        if (bleaveallsync)
                        {
                            bleaveallsync = false;
                        }
                    }
                    if (MainData.List_PartItem[i].MainDevice == Class_VERSA300Elite.DeviceID)
                    {
                        ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());
                        ini.IniWriteValue(main_section, "VERSA300Elite Direction", MainData.GetRegKey("LED", "VERSA300Elite DIRECTION"));
                        ini.IniWriteValue(main_section, "VERSA300Elite Fadeout", MainData.GetRegKey("LED", "VERSA300Elite FADEOUT"));
                        ini.IniWriteValue(main_section, "VERSA300Elite Customize_Style_Middle", Multimedia.Device_VERSA300Elite.LED_Zone_Middle.ToString());
                        ini.IniWriteValue(main_section, "VERSA300Elite Customize_Style_Left", Multimedia.Device_VERSA300Elite.LED_Zone_Left.ToString());
                        ini.IniWriteValue(main_section, "VERSA300Elite Customize_Style_Right", Multimedia.Device_VERSA300Elite.LED_Zone_Right.ToString());
                        if (bleaveallsync)
                        {
                            bleaveallsync = false;
                        }
                    }
                    if (MainData.List_PartItem[i].MainDevice == Class_VERSA_WIRELESS_MLG_EDITION.DeviceID)
                    {
                        ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());
                        ini.IniWriteValue(main_section, "VERSA_WIRELESS_MLG_EDITION Direction", MainData.GetRegKey("LED", "VERSA_WIRELESS_MLG_EDITION DIRECTION"));
                        ini.IniWriteValue(main_section, "VERSA_WIRELESS_MLG_EDITION Fadeout", MainData.GetRegKey("LED", "VERSA_WIRELESS_MLG_EDITION FADEOUT"));
                        ini.IniWriteValue(main_section, "VERSA_WIRELESS_MLG_EDITION Customize_Style_Middle", Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Zone_Middle.ToString());
                        ini.IniWriteValue(main_section, "VERSA_WIRELESS_MLG_EDITION Customize_Style_Left", Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Zone_Left.ToString());
                        ini.IniWriteValue(main_section, "VERSA_WIRELESS_MLG_EDITION Customize_Style_Right", Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Zone_Right.ToString());
                        if (bleaveallsync)
                        {
                            bleaveallsync = false;
                        }
                    }
                    // The keyboard blocks from here on all store direction, fade-out and custom
                    // colour from registry keys named after the device.
                    if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B4A" || MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_3C16")
                    {
                        ini.IniWriteValue(main_section, "GK41Lite Direction", MainData.GetRegKey("LED", "GK41Lite DIRECTION"));
                        ini.IniWriteValue(main_section, "GK41Lite Fadeout", MainData.GetRegKey("LED", "GK41Lite FADEOUT"));
                        ini.IniWriteValue(main_section, "GK41Lite CUSTCOLOR", MainData.GetRegKey("LED", "GK41Lite CUSTCOLOR"));
                        // The direction combo selection is stored as Radar_style only when this
                        // item's selected style is Radar. StyleSelectIndex must be a valid index
                        // into Style.
                        if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                        {
                            ini.IniWriteValue(main_section, "GK41Lite Radar_style", cmbDirection.SelectedIndex.ToString());
                        }
                    }
                    if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B5A")
                    {
                        ini.IniWriteValue(main_section, "GK50LP Direction", MainData.GetRegKey("LED", "GK50LP DIRECTION"));
                        ini.IniWriteValue(main_section, "GK50LP Fadeout", MainData.GetRegKey("LED", "GK50LP FADEOUT"));
                        ini.IniWriteValue(main_section, "GK50LP CUSTCOLOR", MainData.GetRegKey("LED", "GK50LP CUSTCOLOR"));
                        if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                        {
                            ini.IniWriteValue(main_section, "GK50LP Radar_style", cmbDirection.SelectedIndex.ToString());
                        }
                    }
                    if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B5B")
                    {
                        ini.IniWriteValue(main_section, "GK50ELITE Direction", MainData.GetRegKey("LED", "GK50ELITE DIRECTION"));
                        ini.IniWriteValue(main_section, "GK50ELITE Fadeout", MainData.GetRegKey("LED", "GK50ELITE FADEOUT"));
                        ini.IniWriteValue(main_section, "GK50ELITE CUSTCOLOR", MainData.GetRegKey("LED", "GK50ELITE CUSTCOLOR"));
                        if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                        {
                            ini.IniWriteValue(main_section, "GK50ELITE Radar_style", cmbDirection.SelectedIndex.ToString());
                        }
                    }
                    if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B5C")
                    {
                        ini.IniWriteValue(main_section, "GK50LP_TKL Direction", MainData.GetRegKey("LED", "GK50LP_TKL DIRECTION"));
                        ini.IniWriteValue(main_section, "GK50LP_TKL Fadeout", MainData.GetRegKey("LED", "GK50LP_TKL FADEOUT"));
                        ini.IniWriteValue(main_section, "GK50LP_TKL CUSTCOLOR", MainData.GetRegKey("LED", "GK50LP_TKL CUSTCOLOR"));
                        if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                        {
                            ini.IniWriteValue(main_section, "GK50LP_TKL Radar_style", cmbDirection.SelectedIndex.ToString());
                        }
                    }
                    if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B5D")
                    {
                        ini.IniWriteValue(main_section, "GK50ELITE_TKL Direction", MainData.GetRegKey("LED", "GK50ELITE_TKL DIRECTION"));
                        ini.IniWriteValue(main_section, "GK50ELITE_TKL Fadeout", MainData.GetRegKey("LED", "GK50ELITE_TKL FADEOUT"));
                        ini.IniWriteValue(main_section, "GK50ELITE_TKL CUSTCOLOR", MainData.GetRegKey("LED", "GK50ELITE_TKL CUSTCOLOR"));
                        if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                        {
                            ini.IniWriteValue(main_section, "GK50ELITE_TKL Radar_style", cmbDirection.SelectedIndex.ToString());
                        }
                    }
                    if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B7A")
                    {
                        ini.IniWriteValue(main_section, "GK71 Direction", MainData.GetRegKey("LED", "GK71 DIRECTION"));
                        ini.IniWriteValue(main_section, "GK71 Fadeout", MainData.GetRegKey("LED", "GK71 FADEOUT"));
                        ini.IniWriteValue(main_section, "GK71 CUSTCOLOR", MainData.GetRegKey("LED", "GK71 CUSTCOLOR"));
                        if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                        {
                            ini.IniWriteValue(main_section, "GK71 Radar_style", cmbDirection.SelectedIndex.ToString());
                        }
                    }
                    // STRIKE600 stores the same four kinds of keys, named with its own prefix.
                    if (MainData.List_PartItem[i].MainDevice == Class_STRIKE600.DeviceID)
                    {
                        ini.IniWriteValue(main_section, "STRIKE600 Direction", MainData.GetRegKey("LED", "STRIKE600 DIRECTION"));
                        ini.IniWriteValue(main_section, "STRIKE600 Fadeout", MainData.GetRegKey("LED", "STRIKE600 FADEOUT"));
                        ini.IniWriteValue(main_section, "STRIKE600 CUSTCOLOR", MainData.GetRegKey("LED", "STRIKE600 CUSTCOLOR"));
                        if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                        {
                            ini.IniWriteValue(main_section, "STRIKE600 Radar_style", cmbDirection.SelectedIndex.ToString());
                        }
                    }
                    // These two Liberator ids also store their two zone values and the profile
                    // index, in addition to the section written above.
                    if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_40C1" || MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_4C42")
                    {
                        ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());
                        ini.IniWriteValue(main_section, "Liberator Customize_Style_Zone1", Multimedia.Device_Liberator.LED_Zone1.ToString());
                        ini.IniWriteValue(main_section, "Liberator Customize_Style_Zone2", Multimedia.Device_Liberator.LED_Zone2.ToString());
                    }
                    // For T16 and T17 items the only effect here is to clear bleaveallsync.
                    if (MainData.List_PartItem[i].ItemType.Contains("T16") || MainData.List_PartItem[i].ItemType.Contains("T17"))
                    {
                        if (bleaveallsync)
                        {
                            bleaveallsync = false;
                        }
                    }
                }
                // The cycle number box text is stored exactly as typed, with no parsing or range
                // check.
                ini.IniWriteValue("CycleNumber", "CycleNumber", tbxCycleNumber.Text);
                // The device index is stored only when the first part item is an "M" item.
                // An empty list skips it, and the remaining keys are still written.
                if (MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].ItemType.IndexOf("M") > -1 && ComboBox_Device.Items.Count > 0)
                {
                    ini.IniWriteValue("CurrentDeviceIndex", "CurrentDeviceIndex", ComboBox_Device.SelectedIndex.ToString());
                }
                // The ABL device state is saved only while its button is visible. IsChecked.Value
                // throws if the check box state is null.
                if (Style_Button_ABLdevice.Visibility == Visibility.Visible)
                {
                    ini.IniWriteValue("Style_Button_ABLdevice", "SyncCheck", Style_Button_ABLdevice.SyncCheck.IsChecked.Value.ToString());
                    try
                    {
                        // A missing ambient window or panel is absorbed by this inner catch. Those
                        // four keys are then skipped, and the save continues with the part tag.
                        if (MainData.ambi_window.Panel_AmbiMode != null)
                        {
                            ini.IniWriteValue("Style_Button_ABLdevice", "LED", MainData.ambi_window.Panel_AmbiMode.CheckBox_AmbiModeSwitch.IsChecked.Value.ToString());
                            ini.IniWriteValue("Style_Button_ABLdevice", "Sound", MainData.ambi_window.Panel_AmbiMode.CheckBox_SoundModeSwitch.IsChecked.Value.ToString());
                            ini.IniWriteValue("Style_Button_ABLdevice", "Bright", MainData.ambi_window.iCurrentAmbiBright.ToString());
                            ini.IniWriteValue("Style_Button_ABLdevice", "Mode", MainData.ambi_window.iCurrentAmbiMode.ToString());
                        }
                    }catch { }
                }
                // The stored part tag follows a fixed priority: "All" when all-sync is on, then
                // the ABL button when it is visible and checked, otherwise the current
                // CurrentPartTag.
                if (AllSync.IsChecked.Value)
                {
                    ini.IniWriteValue("CurrentPartTag", "CurrentPartTag", "All");
                }
                else if (Style_Button_ABLdevice.Visibility == Visibility.Visible && bool.Equals((object)Style_Button_ABLdevice.stack_button.IsChecked, (object)true))
                {
                    ini.IniWriteValue("CurrentPartTag", "CurrentPartTag", "Style_Button_ABLdevice");
                }
                else
                {
                    ini.IniWriteValue("CurrentPartTag", "CurrentPartTag", CurrentPartTag);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
