/*
 * Saves the current lighting setup to an INI file through Class_INI, and toggles the
 * LED\StartAllSync registry value around the save. When bProfile is true, it first writes the
 * palette's current RGB and eight color blocks. It then writes each effect list as one
 * comma-separated string of device tokens, built from indices into MainData.List_PartItem, with an
 * RGB triple for the effects that have one. When bProfile is true, the all-sync style index
 * follows. The registry value is blanked at the start and set back to "1", followed by a sleep,
 * only when the target is exactly "ML3.cfg".
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Threading;
using Microsoft.Win32;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Serializes this control's state into filename. bProfile only decides whether the palette
        /// section, the SetSelectionEnable call and the style index are included. Effect lists and
        /// their colors are written in both modes.
        /// </summary>
        public void SaveProfile(string filename, bool bProfile = true)
        {
            // All writes below go to this one file, each as a section name, a key and a string
            // value. Several sections can therefore share the same key names, such as ListString
            // and ColorR.
            Class_INI INI = new Class_INI(filename);

            // Blanks StartAllSync before any file write. It is set back to "1" only in the ML3.cfg
            // branch at the end, so for every other filename, or if a write throws first, the
            // method leaves the value empty.
            MainData.SetRegKey("LED", "StartAllSync", "", RegistryValueKind.String);

            if (bProfile)
            {

                // GetCurrentRGB is read as a three-element array in R, G, B order, and each
                // component is written as its decimal string.
                INI.IniWriteValue("ColorPalette", "Current_R", ColorPalette.GetCurrentRGB[0].ToString());
                INI.IniWriteValue("ColorPalette", "Current_G", ColorPalette.GetCurrentRGB[1].ToString());
                INI.IniWriteValue("ColorPalette", "Current_B", ColorPalette.GetCurrentRGB[2].ToString());

                // Writes exactly eight blocks, with keys Block0_R through Block7_B.
                // Array_ColorBlock must therefore hold at least eight entries of at least three
                // components, or the indexer throws partway through the file.
                for (int i = 0; i < 8; i++)
                {
                    // Each block is laid out as [0]=R, [1]=G, [2]=B, the same order used for the
                    // current color above.
                    INI.IniWriteValue("ColorPalette", "Block" + i.ToString() + "_R", Array_ColorBlock[i][0].ToString());
                    INI.IniWriteValue("ColorPalette", "Block" + i.ToString() + "_G", Array_ColorBlock[i][1].ToString());
                    INI.IniWriteValue("ColorPalette", "Block" + i.ToString() + "_B", Array_ColorBlock[i][2].ToString());
                }
                // Called only in profile mode, and only after all palette values have been read
                // and written.
                ColorPalette.SetSelectionEnable(4, false);
            }

            // Every effect list below is encoded the same way: one token per stored index, joined
            // by commas. The branches are tested in order, so an ItemType containing "V" takes the
            // first branch even if it also contains "S01".
            string sListString = "";
            // Indices are written in list order, and duplicates produce repeated tokens. Example:
            // list_Off = [0, 5], List_PartItem has 3 items, item 0 has ItemType "V1", MainDevice
            // "DevA" and ExtendParameter1 [7, 2]. Index 0 gives "DevA|2," and index 5 is past the
            // end, giving "ABLdevice,". The result is "DevA|2,ABLdevice,".
            for (int i = 0; i < list_Off.Count; i++)
            {
                // For "V" types, ExtendParameter1 is cast to List<int> and its second element
                // becomes the suffix after "|". It must be a List<int> with at least two elements,
                // or the cast or indexer throws. IndexOf is case-sensitive, so "v" does not match.
                // The "S01" branch writes a fixed "SLI" without the device name. Exact "T0E"
                // writes the list index itself after "|". An index at or past List_PartItem.Count
                // writes the fixed "ABLdevice", and any other type writes MainDevice alone.
                if ((list_Off[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Off[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_Off[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Off[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_Off[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Off[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_Off[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Off[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_Off[i]].MainDevice + "|" + list_Off[i].ToString() + ",";
                else if (list_Off[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_Off[i]].MainDevice + ",";
            }

            // Removes the single trailing comma. In the example, "DevA|2,ABLdevice," becomes
            // "DevA|2,ABLdevice". An empty list skips this and writes an empty value.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);
            // The Off list is stored without a color, unlike most of the sections that follow.
            INI.IniWriteValue("list_Off", "ListString", sListString);

            // The buffer must be reset before each list, or tokens from the previous effect would
            // be carried into the next section.
            sListString = "";
            for (int i = 0; i < list_NoAnimation.Count; i++)
            {

                // Same token rules as list_Off, applied to list_NoAnimation.
                if ((list_NoAnimation[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_NoAnimation[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_NoAnimation[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_NoAnimation[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_NoAnimation[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_NoAnimation[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_NoAnimation[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_NoAnimation[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_NoAnimation[i]].MainDevice + "|" + list_NoAnimation[i].ToString() + ",";
                else if (list_NoAnimation[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_NoAnimation[i]].MainDevice + ",";
            }
            // Same trailing-comma trim. An empty NoAnimation list still writes its section with an
            // empty ListString.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);

            // The NoAnimation section gets the list plus its own RGB fields.
            INI.IniWriteValue("list_NoAnimation", "ListString", sListString);
            // The R, G and B values are written as plain decimal strings, with no range checks, so
            // whatever the fields hold is stored as is.
            INI.IniWriteValue("list_NoAnimation", "ColorR", NoAnimation_R.ToString());
            INI.IniWriteValue("list_NoAnimation", "ColorG", NoAnimation_G.ToString());
            INI.IniWriteValue("list_NoAnimation", "ColorB", NoAnimation_B.ToString());

            // Steady uses the same token encoding, and its buffer is cleared first as above.
            sListString = "";
            for (int i = 0; i < list_Steady.Count; i++)
            {
                // Same branch order. A "V" match must hold the two-element List<int> in
                // ExtendParameter1, or this save throws here.
                if ((list_Steady[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Steady[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_Steady[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Steady[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_Steady[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Steady[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_Steady[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Steady[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_Steady[i]].MainDevice + "|" + list_Steady[i].ToString() + ",";
                else if (list_Steady[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_Steady[i]].MainDevice + ",";
            }
            // Trims the last comma of the Steady string.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);
            // The Steady list and its Steady_R/G/B color share the list_Steady section.
            INI.IniWriteValue("list_Steady", "ListString", sListString);
            INI.IniWriteValue("list_Steady", "ColorR", Steady_R.ToString());
            INI.IniWriteValue("list_Steady", "ColorG", Steady_G.ToString());
            INI.IniWriteValue("list_Steady", "ColorB", Steady_B.ToString());

            // Breathing list encoding, with the same rules as the lists before it.
            sListString = "";
            for (int i = 0; i < list_Breathing.Count; i++)
            {
                // Index bound test first. Indices at or past List_PartItem.Count are never
                // dereferenced and become "ABLdevice".
                if ((list_Breathing[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Breathing[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_Breathing[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Breathing[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_Breathing[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Breathing[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_Breathing[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Breathing[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_Breathing[i]].MainDevice + "|" + list_Breathing[i].ToString() + ",";
                else if (list_Breathing[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_Breathing[i]].MainDevice + ",";
            }
            // Trims the trailing comma of the Breathing string.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);
            // Writes the Breathing list plus the Breathing_R/G/B color into list_Breathing.
            INI.IniWriteValue("list_Breathing", "ListString", sListString);
            INI.IniWriteValue("list_Breathing", "ColorR", Breathing_R.ToString());
            INI.IniWriteValue("list_Breathing", "ColorG", Breathing_G.ToString());
            INI.IniWriteValue("list_Breathing", "ColorB", Breathing_B.ToString());

            // Breath is kept as a list and color section separate from list_Breathing, each with
            // its own fields.
            sListString = "";
            for (int i = 0; i < list_Breath.Count; i++)
            {

                // Same encoding. "T0E" must match the whole ItemType, while "V" and "S01" match
                // anywhere in it.
                if ((list_Breath[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Breath[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_Breath[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Breath[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_Breath[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Breath[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_Breath[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Breath[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_Breath[i]].MainDevice + "|" + list_Breath[i].ToString() + ",";
                else if (list_Breath[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_Breath[i]].MainDevice + ",";
            }
            // Trims the trailing comma of the Breath string.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);
            // Writes the Breath list and the Breath_R/G/B color.
            INI.IniWriteValue("list_Breath", "ListString", sListString);
            INI.IniWriteValue("list_Breath", "ColorR", Breath_R.ToString());
            INI.IniWriteValue("list_Breath", "ColorG", Breath_G.ToString());
            INI.IniWriteValue("list_Breath", "ColorB", Breath_B.ToString());

            // Flashing list encoding, with the buffer restarted.
            sListString = "";
            for (int i = 0; i < list_Flashing.Count; i++)
            {
                // Same token branches as every other list here.
                if ((list_Flashing[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Flashing[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_Flashing[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Flashing[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_Flashing[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Flashing[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_Flashing[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Flashing[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_Flashing[i]].MainDevice + "|" + list_Flashing[i].ToString() + ",";
                else if (list_Flashing[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_Flashing[i]].MainDevice + ",";
            }
            // Trims the trailing comma of the Flashing string.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);
            // The Flashing section stores the list and the Flashing_R/G/B color.
            INI.IniWriteValue("list_Flashing", "ListString", sListString);
            INI.IniWriteValue("list_Flashing", "ColorR", Flashing_R.ToString());
            INI.IniWriteValue("list_Flashing", "ColorG", Flashing_G.ToString());
            INI.IniWriteValue("list_Flashing", "ColorB", Flashing_B.ToString());

            // Marquee list encoding.
            sListString = "";
            for (int i = 0; i < list_Marquee.Count; i++)
            {
                // Same rules. The "T0E" branch stores the List_PartItem index, not an
                // ExtendParameter1 value.
                if ((list_Marquee[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Marquee[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_Marquee[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Marquee[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_Marquee[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Marquee[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_Marquee[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Marquee[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_Marquee[i]].MainDevice + "|" + list_Marquee[i].ToString() + ",";
                else if (list_Marquee[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_Marquee[i]].MainDevice + ",";
            }
            // Trims the trailing comma of the Marquee string.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);
            // Writes the Marquee list and the Marquee_R/G/B color.
            INI.IniWriteValue("list_Marquee", "ListString", sListString);
            INI.IniWriteValue("list_Marquee", "ColorR", Marquee_R.ToString());
            INI.IniWriteValue("list_Marquee", "ColorG", Marquee_G.ToString());
            INI.IniWriteValue("list_Marquee", "ColorB", Marquee_B.ToString());

            // Rainbow list encoding.
            sListString = "";
            for (int i = 0; i < list_Rainbow.Count; i++)
            {
                // Same token rules as the other lists.
                if ((list_Rainbow[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Rainbow[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_Rainbow[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Rainbow[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_Rainbow[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Rainbow[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_Rainbow[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Rainbow[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_Rainbow[i]].MainDevice + "|" + list_Rainbow[i].ToString() + ",";
                else if (list_Rainbow[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_Rainbow[i]].MainDevice + ",";
            }
            // Trims the trailing comma of the Rainbow string.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);
            // Rainbow writes only ListString, with no ColorR/G/B keys.
            INI.IniWriteValue("list_Rainbow", "ListString", sListString);

            // ColorShift list encoding.
            sListString = "";
            for (int i = 0; i < list_ColorShift.Count; i++)
            {
                // Same branch order and bound test as above.
                if ((list_ColorShift[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_ColorShift[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_ColorShift[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_ColorShift[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_ColorShift[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_ColorShift[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_ColorShift[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_ColorShift[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_ColorShift[i]].MainDevice + "|" + list_ColorShift[i].ToString() + ",";
                else if (list_ColorShift[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_ColorShift[i]].MainDevice + ",";
            }
            // Trims the trailing comma of the ColorShift string.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);
            // Like Rainbow, ColorShift stores only the device list.
            INI.IniWriteValue("list_ColorShift", "ListString", sListString);

            // Lapped list encoding.
            sListString = "";
            for (int i = 0; i < list_Lapped.Count; i++)
            {
                // Same token rules.
                if ((list_Lapped[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Lapped[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_Lapped[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Lapped[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_Lapped[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Lapped[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_Lapped[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Lapped[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_Lapped[i]].MainDevice + "|" + list_Lapped[i].ToString() + ",";
                else if (list_Lapped[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_Lapped[i]].MainDevice + ",";
            }
            // Trims the trailing comma of the Lapped string.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);
            // Lapped writes only ListString.
            INI.IniWriteValue("list_Lapped", "ListString", sListString);

            // Sequence list encoding.
            sListString = "";
            for (int i = 0; i < list_Sequence.Count; i++)
            {
                // Same token rules.
                if ((list_Sequence[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Sequence[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_Sequence[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Sequence[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_Sequence[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Sequence[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_Sequence[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Sequence[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_Sequence[i]].MainDevice + "|" + list_Sequence[i].ToString() + ",";
                else if (list_Sequence[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_Sequence[i]].MainDevice + ",";
            }
            // Trims the trailing comma of the Sequence string.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);
            // Sequence writes only ListString.
            INI.IniWriteValue("list_Sequence", "ListString", sListString);

            // Music list encoding.
            sListString = "";
            for (int i = 0; i < list_Music.Count; i++)
            {
                // Same token rules.
                if ((list_Music[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Music[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_Music[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Music[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_Music[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Music[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_Music[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Music[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_Music[i]].MainDevice + "|" + list_Music[i].ToString() + ",";
                else if (list_Music[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_Music[i]].MainDevice + ",";
            }
            // Trims the trailing comma of the Music string.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);
            // Music is one of the sections that carries a color, Music_R/G/B, beside its list.
            INI.IniWriteValue("list_Music", "ListString", sListString);
            INI.IniWriteValue("list_Music", "ColorR", Music_R.ToString());
            INI.IniWriteValue("list_Music", "ColorG", Music_G.ToString());
            INI.IniWriteValue("list_Music", "ColorB", Music_B.ToString());

            // Movie list encoding.
            sListString = "";
            for (int i = 0; i < list_Movie.Count; i++)
            {
                // Same token rules.
                if ((list_Movie[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Movie[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_Movie[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Movie[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_Movie[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Movie[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_Movie[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_Movie[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_Movie[i]].MainDevice + "|" + list_Movie[i].ToString() + ",";
                else if (list_Movie[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_Movie[i]].MainDevice + ",";
            }
            // Trims the trailing comma of the Movie string.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);
            // Movie writes only ListString.
            INI.IniWriteValue("list_Movie", "ListString", sListString);

            // CPUTemp list encoding.
            sListString = "";
            for (int i = 0; i < list_CPUTemp.Count; i++)
            {
                // Same token rules.
                if ((list_CPUTemp[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_CPUTemp[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_CPUTemp[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_CPUTemp[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_CPUTemp[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_CPUTemp[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_CPUTemp[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_CPUTemp[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_CPUTemp[i]].MainDevice + "|" + list_CPUTemp[i].ToString() + ",";
                else if (list_CPUTemp[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_CPUTemp[i]].MainDevice + ",";
            }
            // Trims the trailing comma of the CPUTemp string.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);
            // CPUTemp writes only ListString.
            INI.IniWriteValue("list_CPUTemp", "ListString", sListString);

            // CustomSteady list encoding, the last effect list written.
            sListString = "";
            for (int i = 0; i < list_CustomSteady.Count; i++)
            {
                // Same token rules.
                if ((list_CustomSteady[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_CustomSteady[i]].ItemType.IndexOf("V") > -1))
                    sListString += MainData.List_PartItem[list_CustomSteady[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_CustomSteady[i]].ExtendParameter1)[1].ToString() + ",";
                else if ((list_CustomSteady[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_CustomSteady[i]].ItemType.IndexOf("S01") > -1))
                    sListString += "SLI" + ",";
                else if ((list_CustomSteady[i] < MainData.List_PartItem.Count) && (MainData.List_PartItem[list_CustomSteady[i]].ItemType.Equals("T0E")))
                    sListString += MainData.List_PartItem[list_CustomSteady[i]].MainDevice + "|" + list_CustomSteady[i].ToString() + ",";
                else if (list_CustomSteady[i] >= MainData.List_PartItem.Count)
                    sListString += "ABLdevice" + ",";
                else
                    sListString += MainData.List_PartItem[list_CustomSteady[i]].MainDevice + ",";
            }
            // Trims the trailing comma of the CustomSteady string.
            if (sListString != "")
                sListString = sListString.Substring(0, sListString.Length - 1);
            // Writes the CustomSteady list and its CustomSteady_R/G/B color.
            INI.IniWriteValue("list_CustomSteady", "ListString", sListString);
            INI.IniWriteValue("list_CustomSteady", "ColorR", CustomSteady_R.ToString());
            INI.IniWriteValue("list_CustomSteady", "ColorG", CustomSteady_G.ToString());
            INI.IniWriteValue("list_CustomSteady", "ColorB", CustomSteady_B.ToString());

            // The style index is saved only in profile mode, matching the palette block at the
            // start.
            if (bProfile)
                INI.IniWriteValue("AllSyncStyleIndex", "CurrentStyleIndex", CurrentStyleIndex.ToString());

            // A plain, case-sensitive comparison of the whole string, so a filename carrying a
            // directory path or different casing does not take this branch.
            if (filename == "ML3.cfg")
            {
                // Sets StartAllSync back to "1" only after every section of ML3.cfg has been
                // written.
                MainData.SetRegKey("LED", "StartAllSync", "1", RegistryValueKind.String);
                // Blocks the calling thread for AllDelayTime milliseconds before the method
                // returns, and only on the ML3.cfg path.
                Thread.Sleep(AllDelayTime);
            }

        }
    }
}
