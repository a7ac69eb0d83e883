
/*
 * Reads a saved lighting profile from an INI-style file through Class_INI and copies it into this
 * control's state: block and current palette colours, one list of part indices per lighting mode,
 * and an RGB colour for some modes. Each list's ListString is a comma-separated set of device
 * tokens. Each token is turned into a position in MainData.List_PartItem by matching MainDevice,
 * Index, ExtendParameter1, or ItemType "S01". Lists are always cleared and rebuilt, while colours
 * and the style index change only when their key is present. ApplyProfile runs last, after every
 * list and colour has been set.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Threading;
using Newtonsoft.Json;
using System.Windows.Markup;
using System.Windows.Ink;
using System.Security.Cryptography;
using Window = System.Windows.Window;
using System.Windows.Controls.Primitives;
using System.IO.Compression;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Loads the profile at filename into the mode lists, mode colours and palette. When
        /// bProfile is true it also reads the ColorPalette section and AllSyncStyleIndex; when
        /// false, only the per-mode lists and colours are read. The method has no try/catch, so a
        /// malformed number stops the load part-way: lists handled before the failure are already
        /// replaced, and ApplyProfile is not reached.
        /// </summary>
        public void LoadProfile(string filename, bool bProfile = true)
        {
            // Shared by every list-parsing loop below and captured by the FindIndex lambdas; this
            // is safe because FindIndex runs synchronously before the variable is reassigned.
            string[] item_temp;

            // A reader is created on each call and serves every section and key that follows.
            Class_INI Class_INI = new Class_INI(filename);

            // Palette colours are restored only for a full profile load; with bProfile false the
            // palette keeps whatever it already shows.
            if (bProfile)
            {
                // Four palette blocks, each stored as a three-byte {R, G, B} array read from keys
                // Block0_R through Block3_B.
                Byte[][] block = new Byte[4][];
                for (int i = 0; i < 4; i++)
                {
                    byte R = 0;
                    byte G = 0;
                    byte B = 0;
                    // Each channel is converted only when its read returns non-empty, so a missing
                    // channel stays 0. Convert.ToByte throws FormatException for non-numeric text
                    // and OverflowException for values outside 0–255.
                    if (Class_INI.IniReadValue("ColorPalette", "Block" + i.ToString() + "_R") != "")
                    {
                        R = Convert.ToByte(Class_INI.IniReadValue("ColorPalette", "Block" + i.ToString() + "_R", "0"));

                    }
                    if (Class_INI.IniReadValue("ColorPalette", "Block" + i.ToString() + "_G") != "")
                    {
                        G = Convert.ToByte(Class_INI.IniReadValue("ColorPalette", "Block" + i.ToString() + "_G", "0"));

                    }
                    if (Class_INI.IniReadValue("ColorPalette", "Block" + i.ToString() + "_B") != "")
                    {
                        B = Convert.ToByte(Class_INI.IniReadValue("ColorPalette", "Block" + i.ToString() + "_B", "0"));

                    }
                    // Example: Block2_R=10 and Block2_B=200 with no Block2_G key gives block[2] =
                    // {10, 0, 200}.
                    block[i] = new byte[] { R, G, B };
                }
                Byte[] current = new Byte[] { 255, 0, 0 };
                // The current colour is read from Current_R, Current_G and Current_B, each
                // defaulting to 0 when its key is absent.
                byte Cur_R = 0;
                byte Cur_G = 0;
                byte Cur_B = 0;
                if (Class_INI.IniReadValue("ColorPalette", "Current_R") != "")
                {
                    Cur_R = Convert.ToByte(Class_INI.IniReadValue("ColorPalette", "Current_R", "0"));

                }
                if (Class_INI.IniReadValue("ColorPalette", "Current_G") != "")
                {
                    Cur_G = Convert.ToByte(Class_INI.IniReadValue("ColorPalette", "Current_G", "0"));

                }
                if (Class_INI.IniReadValue("ColorPalette", "Current_B") != "")
                {
                    Cur_B = Convert.ToByte(Class_INI.IniReadValue("ColorPalette", "Current_B", "0"));

                }
                // This replaces the earlier {255, 0, 0} array, so a file with none of the
                // Current_* keys yields {0, 0, 0}.
                current = new byte[] { Cur_R, Cur_G, Cur_B };


                // Receives the four block colours and the current colour in a single call, after
                // all of them have been parsed.
                ColorPalette.InitBlockColor(block, current);

                // Called after InitBlockColor, so it acts on a palette that has already been
                // filled.
                ColorPalette.SetSelectionEnable(4, false);
            }

            // Every mode list is parsed by the same steps. Read the section's ListString, clear
            // the list, split it on commas, resolve each token to a List_PartItem position, and
            // append positions that resolved. The resulting lists hold indices into
            // MainData.List_PartItem, not the items themselves, so they are only meaningful
            // against the List_PartItem contents present at load time.
            string items_string = "";
            if (Class_INI.IniReadValue("list_Off", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_Off", "ListString");
            }
            // The list is emptied even when the section has no ListString, so a device in this
            // mode under the previous profile is not carried over.
            list_Off.Clear();
            if (items_string != "")
            {

                list_Off.Clear();
                // Example: ListString "DevA,SLI" gives the tokens "DevA" and "SLI". If DevA's item
                // sits at position 2 and the first S01 item at 0, list_Off becomes [2, 0]. Order
                // follows the file and is not sorted.
                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    
                    // -1 marks a token that did not resolve; it is what FindIndex returns when no
                    // item matches.
                    int index = -1;
                    // A token with '|' is a device name plus a sub-key. Only the first two parts
                    // after splitting are used, so "A|1|x" is matched as "A" with "1".
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        // When the device part contains "VID", the second part is compared with
                        // the item's Index property rendered as text. Example: "XVID|3" matches
                        // the first item whose MainDevice is "XVID" and whose Index is 3.
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            // Otherwise the second part is compared with element [1] of
                            // ExtendParameter1 cast to List<int>. Because of &&, the cast runs
                            // only for items whose MainDevice already matches, and such an item
                            // must hold a List<int> with at least two elements, or the cast or
                            // index throws.
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        // "SLI" is resolved by item type, not device name; the first item with
                        // ItemType "S01" is used.
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            // "ABLdevice" is not looked up. It is given the current item count,
                            // which is one past the last List_PartItem position, and it passes the
                            // > -1 check below.
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            // A bare token must equal MainDevice exactly (ordinal,
                            // case-sensitive), and only the first match is taken.
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    // Unresolved tokens are dropped silently. Nothing removes duplicates, so a
                    // token listed twice, or two tokens resolving to the same item, adds the same
                    // index twice.
                    if (index > -1)
                    {
                        list_Off.Add(index);
                    }
                }
            }

            // items_string is reset before each section so that text from the previous list cannot
            // leak into this one when the key is missing.
            items_string = "";
            if (Class_INI.IniReadValue("list_NoAnimation", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_NoAnimation", "ListString");
            }
            // Same token rules as list_Off: "A|n" pairs, "SLI", "ABLdevice" and bare device names.
            list_NoAnimation.Clear();
            if (items_string != "")
            {

                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    int index = -1;
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    if (index > -1)
                    {
                        list_NoAnimation.Add(index);
                    }

                }
            }
            // Mode colours differ from the lists: each channel is overwritten only when its key is
            // present, so an absent ColorR/G/B keeps the value left by an earlier load or
            // initialisation. The default passed to IniReadValue is used only after the non-empty
            // check has already passed.
            if (Class_INI.IniReadValue("list_NoAnimation", "ColorR") != "")
            {
                NoAnimation_R = Convert.ToByte(Class_INI.IniReadValue("list_NoAnimation", "ColorR", "255"));

            }
            if (Class_INI.IniReadValue("list_NoAnimation", "ColorG") != "")
            {
                NoAnimation_G = Convert.ToByte(Class_INI.IniReadValue("list_NoAnimation", "ColorG", "0"));

            }
            if (Class_INI.IniReadValue("list_NoAnimation", "ColorB") != "")
            {
                NoAnimation_B = Convert.ToByte(Class_INI.IniReadValue("list_NoAnimation", "ColorB", "0"));

            }
            // Steady mode list, parsed with the same token rules as list_Off.
            items_string = "";
            if (Class_INI.IniReadValue("list_Steady", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_Steady", "ListString");
            }
            // Cleared before parsing, so an empty or absent ListString leaves Steady with no
            // devices.
            list_Steady.Clear();
            if (items_string != "")
            {

                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    int index = -1;
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    if (index > -1)
                    {
                        list_Steady.Add(index);
                    }

                }
            }
            // Steady colour channels, each updated only when present and each limited to 0–255 by
            // Convert.ToByte.
            if (Class_INI.IniReadValue("list_Steady", "ColorR") != "")
            {
                Steady_R = Convert.ToByte(Class_INI.IniReadValue("list_Steady", "ColorR", "255"));

            }
            if (Class_INI.IniReadValue("list_Steady", "ColorG") != "")
            {
                Steady_G = Convert.ToByte(Class_INI.IniReadValue("list_Steady", "ColorG", "0"));

            }
            if (Class_INI.IniReadValue("list_Steady", "ColorB") != "")
            {
                Steady_B = Convert.ToByte(Class_INI.IniReadValue("list_Steady", "ColorB", "0"));

            }

            // Breathing mode list; same parse and resolution rules as the sections above.
            items_string = "";
            if (Class_INI.IniReadValue("list_Breathing", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_Breathing", "ListString");
            }
            list_Breathing.Clear();
            if (items_string != "")
            {

                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    int index = -1;
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    if (index > -1)
                    {
                        list_Breathing.Add(index);
                    }

                }
            }
            // Breathing colour, each channel kept unchanged when its key is missing.
            if (Class_INI.IniReadValue("list_Breathing", "ColorR") != "")
            {
                Breathing_R = Convert.ToByte(Class_INI.IniReadValue("list_Breathing", "ColorR", "255"));

            }
            if (Class_INI.IniReadValue("list_Breathing", "ColorG") != "")
            {
                Breathing_G = Convert.ToByte(Class_INI.IniReadValue("list_Breathing", "ColorG", "0"));

            }
            if (Class_INI.IniReadValue("list_Breathing", "ColorB") != "")
            {
                Breathing_B = Convert.ToByte(Class_INI.IniReadValue("list_Breathing", "ColorB", "0"));

            }
            // list_Breath is a separate section and list from list_Breathing, read and filled
            // independently.
            items_string = "";
            if (Class_INI.IniReadValue("list_Breath", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_Breath", "ListString");
            }
            list_Breath.Clear();
            if (items_string != "")
            {

                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    int index = -1;
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    if (index > -1)
                    {
                        list_Breath.Add(index);
                    }

                }
            }
            // Breath colour channels, read the same way as the other mode colours.
            if (Class_INI.IniReadValue("list_Breath", "ColorR") != "")
            {
                Breath_R = Convert.ToByte(Class_INI.IniReadValue("list_Breath", "ColorR", "255"));

            }
            if (Class_INI.IniReadValue("list_Breath", "ColorG") != "")
            {
                Breath_G = Convert.ToByte(Class_INI.IniReadValue("list_Breath", "ColorG", "0"));

            }
            if (Class_INI.IniReadValue("list_Breath", "ColorB") != "")
            {
                Breath_B = Convert.ToByte(Class_INI.IniReadValue("list_Breath", "ColorB", "0"));

            }

            // Flashing mode list, parsed with the shared token rules.
            items_string = "";
            if (Class_INI.IniReadValue("list_Flashing", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_Flashing", "ListString");
            }
            list_Flashing.Clear();
            if (items_string != "")
            {

                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    int index = -1;
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    if (index > -1)
                    {
                        list_Flashing.Add(index);
                    }

                }
            }
            // Flashing colour, each channel updated only when its key is present.
            if (Class_INI.IniReadValue("list_Flashing", "ColorR") != "")
            {
                Flashing_R = Convert.ToByte(Class_INI.IniReadValue("list_Flashing", "ColorR", "255"));

            }
            if (Class_INI.IniReadValue("list_Flashing", "ColorG") != "")
            {
                Flashing_G = Convert.ToByte(Class_INI.IniReadValue("list_Flashing", "ColorG", "0"));

            }
            if (Class_INI.IniReadValue("list_Flashing", "ColorB") != "")
            {
                Flashing_B = Convert.ToByte(Class_INI.IniReadValue("list_Flashing", "ColorB", "0"));

            }


            // Marquee mode list, parsed with the shared token rules.
            items_string = "";
            if (Class_INI.IniReadValue("list_Marquee", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_Marquee", "ListString");
            }
            list_Marquee.Clear();
            if (items_string != "")
            {

                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    int index = -1;
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    if (index > -1)
                    {
                        list_Marquee.Add(index);
                    }

                }
            }
            // Marquee colour channels, each overwritten only when present.
            if (Class_INI.IniReadValue("list_Marquee", "ColorR") != "")
            {
                Marquee_R = Convert.ToByte(Class_INI.IniReadValue("list_Marquee", "ColorR", "255"));

            }
            if (Class_INI.IniReadValue("list_Marquee", "ColorG") != "")
            {
                Marquee_G = Convert.ToByte(Class_INI.IniReadValue("list_Marquee", "ColorG", "0"));

            }
            if (Class_INI.IniReadValue("list_Marquee", "ColorB") != "")
            {
                Marquee_B = Convert.ToByte(Class_INI.IniReadValue("list_Marquee", "ColorB", "0"));

            }
            // The Rainbow section reads only a ListString here; no colour keys are loaded for it.
            items_string = "";
            if (Class_INI.IniReadValue("list_Rainbow", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_Rainbow", "ListString");
            }
            list_Rainbow.Clear();
            if (items_string != "")
            {

                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    int index = -1;
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    if (index > -1)
                    {
                        list_Rainbow.Add(index);
                    }

                }
            }
            // ColorShift reads a device list and no colour here.
            items_string = "";
            if (Class_INI.IniReadValue("list_ColorShift", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_ColorShift", "ListString");
            }
            list_ColorShift.Clear();
            if (items_string != "")
            {

                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    int index = -1;
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    if (index > -1)
                    {
                        list_ColorShift.Add(index);
                    }

                }
            }
            // Lapped reads a device list and no colour here.
            items_string = "";
            if (Class_INI.IniReadValue("list_Lapped", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_Lapped", "ListString");
            }
            list_Lapped.Clear();
            if (items_string != "")
            {

                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    int index = -1;
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    if (index > -1)
                    {
                        list_Lapped.Add(index);
                    }

                }
            }
            // Sequence reads a device list and no colour here.
            items_string = "";
            if (Class_INI.IniReadValue("list_Sequence", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_Sequence", "ListString");
            }
            list_Sequence.Clear();
            if (items_string != "")
            {

                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    int index = -1;
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    if (index > -1)
                    {
                        list_Sequence.Add(index);
                    }

                }
            }

            // Music mode list, parsed with the same rules as every list above.
            items_string = "";
            if (Class_INI.IniReadValue("list_Music", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_Music", "ListString");
            }
            list_Music.Clear();
            if (items_string != "")
            {

                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    int index = -1;
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    if (index > -1)
                    {
                        list_Music.Add(index);
                    }

                }
            }

            // Music colour channels, each updated only when its key is present.
            if (Class_INI.IniReadValue("list_Music", "ColorR") != "")
            {
                Music_R = Convert.ToByte(Class_INI.IniReadValue("list_Music", "ColorR", "255"));

            }
            if (Class_INI.IniReadValue("list_Music", "ColorG") != "")
            {
                Music_G = Convert.ToByte(Class_INI.IniReadValue("list_Music", "ColorG", "0"));

            }
            if (Class_INI.IniReadValue("list_Music", "ColorB") != "")
            {
                Music_B = Convert.ToByte(Class_INI.IniReadValue("list_Music", "ColorB", "0"));

            }
            // Movie reads a device list and no colour here.
            items_string = "";
            if (Class_INI.IniReadValue("list_Movie", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_Movie", "ListString");
            }
            list_Movie.Clear();
            if (items_string != "")
            {

                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    int index = -1;
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    if (index > -1)
                    {
                        list_Movie.Add(index);
                    }

                }
            }

            // CPUTemp reads a device list and no colour here.
            items_string = "";
            if (Class_INI.IniReadValue("list_CPUTemp", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_CPUTemp", "ListString");
            }
            list_CPUTemp.Clear();
            if (items_string != "")
            {

                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    int index = -1;
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    if (index > -1)
                    {
                        list_CPUTemp.Add(index);
                    }

                }
            }

            // CustomSteady mode list, the last list read from the file.
            items_string = "";
            if (Class_INI.IniReadValue("list_CustomSteady", "ListString") != "")
            {
                items_string = Class_INI.IniReadValue("list_CustomSteady", "ListString");
            }
            list_CustomSteady.Clear();
            if (items_string != "")
            {

                string[] items = items_string.Split(',');
                for (var i = 0; i < items.Length; i++)
                {
                    int index = -1;
                    if (items[i].IndexOf("|") > -1)
                    {
                        item_temp = items[i].Split('|');
                        if (item_temp[0].IndexOf("VID") > -1)
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
                        }
                    }
                    else
                    {
                        if (items[i] == "SLI")
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
                        }
                        else if (items[i] == "ABLdevice")
                        {
                            index = MainData.List_PartItem.Count;
                        }
                        else
                        {
                            index = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
                        }

                    }
                    if (index > -1)
                    {
                        list_CustomSteady.Add(index);
                    }

                }
            }

            // CustomSteady colour, using the same presence check and 0–255 byte conversion as the
            // other modes.
            if (Class_INI.IniReadValue("list_CustomSteady", "ColorR") != "")
            {
                CustomSteady_R = Convert.ToByte(Class_INI.IniReadValue("list_CustomSteady", "ColorR", "255"));

            }
            if (Class_INI.IniReadValue("list_CustomSteady", "ColorG") != "")
            {
                CustomSteady_G = Convert.ToByte(Class_INI.IniReadValue("list_CustomSteady", "ColorG", "0"));

            }
            if (Class_INI.IniReadValue("list_CustomSteady", "ColorB") != "")
            {
                CustomSteady_B = Convert.ToByte(Class_INI.IniReadValue("list_CustomSteady", "ColorB", "0"));

            }
            // The style index is restored only on a full profile load, matching the palette
            // handling at the start.
            if (bProfile)
            {
                if (Class_INI.IniReadValue("AllSyncStyleIndex", "CurrentStyleIndex") != "")
                {

                    // Convert.ToInt32 throws for non-numeric or out-of-range text, and
                    // ApplyProfile is then skipped. When the key is absent, CurrentStyleIndex
                    // keeps its previous value.
                    CurrentStyleIndex = Convert.ToInt32(Class_INI.IniReadValue("AllSyncStyleIndex", "CurrentStyleIndex", "1"));
                }
            }


            
            // Runs only after every list, colour and (for a full load) the palette and style index
            // have been set, so it sees the complete loaded state rather than a half-updated one.
            ApplyProfile();
        }
    }
}
