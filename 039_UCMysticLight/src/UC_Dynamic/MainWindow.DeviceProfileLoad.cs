/*
 * Restores a saved device lighting profile into the running control. LoadProfile_Device opens the
 * profile file of CurrentProfileIndex and queues the whole load onto the WPF dispatcher, so the
 * call returns before anything is read. The queued work first rebuilds the per-effect device lists
 * (inline, or through ReadProfileList) by turning saved device keys into positions in
 * MainData.List_PartItem, then their stored colours. It then reads each part's own section, copies
 * per-model keyboard and mouse settings into the registry or into static key tables, and restores
 * the ambient-light panel, the selected part, its sync ticks and the device choice. Any exception
 * thrown during the queued work deletes the profile file, and the load flags are reset afterwards
 * in either case.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Media;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using UC_Mystic_Light.Animation_3rd;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Fills one effect list from its profile section's ListString, each entry found among the
        /// parts as the other lists' entries are (unknown devices are left out).
        /// </summary>
        private void ReadProfileList(Class_INI ClassIni, string section, List<int> list)
        {
            // The raw value is a comma-separated list of device keys. Each key is resolved against
            // the part list below.
            string tempListString = ClassIni.IniReadValue(section, "ListString", "");
            // The list is cleared before parsing, so entries from a previously loaded profile
            // never survive. An absent or empty key leaves the list empty.
            list.Clear();
            if (tempListString == "")
                return;
            // Entries are not trimmed, so a key stored with a space after the comma will not equal
            // any MainDevice and is dropped by the -1 check.
            foreach (string item in tempListString.Split(','))
            {
                int index;
                // A "device|number" entry names one part of a device that has several. Which
                // number it is compared with depends on whether the device half contains "VID".
                if (item.IndexOf("|") > -1)
                {
                    string[] item_temp = item.Split('|');
                    // For "VID" devices the number is the part's Index. For example,
                    // "VID_0DB0&PID_0B41|1" picks the first part whose MainDevice is that string
                    // and whose Index is 1. Otherwise the number is compared with item 1 of
                    // ExtendParameter1 cast to List<int>; the cast runs only for parts whose
                    // MainDevice already matched, because && short-circuits.
                    if (item_temp[0].IndexOf("VID") > -1)
                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]));
                    else
                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]));
                }
                else if (item == "SLI")
                    index = MainData.List_PartItem.FindIndex(x => (x.ItemType == "S01"));
                else if (item == "ABLdevice")
                    index = MainData.List_PartItem.Count;
                else
                    index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item));
                // Entries that match nothing give -1 and are skipped. Repeated entries are added
                // repeatedly. "ABLdevice" yields List_PartItem.Count, one past the last real part,
                // so any code that indexes List_PartItem with these lists has to treat that value
                // separately.
                if (index > -1)
                    list.Add(index);
            }
        }

        /// <summary>
        /// Loads the current profile into the effect lists, the colour fields, each part's
        /// settings, the registry and the UI. The real work runs later on the dispatcher, so
        /// callers must not expect the new state to be in place when this method returns.
        /// </summary>
        public void LoadProfile_Device()
        {
            // The load is skipped only when the file is missing and bModified_PerKey_Profile is
            // false. If the flag is set, loading goes ahead even though the file does not exist.
            if (!File.Exists(MainData.DirPath + "Profile_" + CurrentProfileIndex.ToString() + ".cfg") &&
                !DataCenter.bModified_PerKey_Profile)
            {
                return;
            }

            // Class_INI receives only the file name. The existence check above and the delete in
            // the catch build the full path with MainData.DirPath.
            Class_INI ClassIni = new Class_INI("Profile_" + CurrentProfileIndex.ToString() + ".cfg");
            // Declared outside the dispatcher lambda and captured by it. Within the part loop it
            // keeps the last assigned section when a branch assigns nothing, and the
            // model-specific regions read their keys from whatever it holds.
            string section_main = "";
            // This try only covers queueing the work. Exceptions raised while the queued lambda
            // runs are handled by the inner try instead.
            try
            {
                // BeginInvoke runs the lambda asynchronously on the UI thread, so it can touch
                // controls such as cmbDirection and the stack buttons directly.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Raised for the whole load and cleared at the end of the lambda. The clearing
                    // sits after the inner catch, so it also happens when reading fails.
                    bRdbProfileLoadFlag = true;
                    string[] items;

                    string tempListString = "";
                    // Any exception in this block, including a malformed number handed to Convert
                    // or a part whose ExtendParameter1 is not a List<int> with at least two items,
                    // abandons the rest of the load and reaches the catch that deletes the profile
                    // file.
                    try
                    {
                        // The key is read twice: once to test it for empty and once to take it.
                        // The net effect matches the single read in ReadProfileList.
                        if (ClassIni.IniReadValue("list_Off", "ListString", "") != "")
                        {
                            tempListString = ClassIni.IniReadValue("list_Off", "ListString", "");
                        }

                        // Cleared whether or not the section holds a list, so a profile without
                        // list_Off leaves no devices in it.
                        list_Off.Clear();

                        // Shared by every inline list loop below. Each entry resets it to -1
                        // first, so a value from an earlier entry cannot leak into an unmatched
                        // one.
                        int index = -1;
                        if (tempListString != "")
                        {
                            list_Off.Clear();
                            items = tempListString.Split(',');
                            for (int i = 0; i < items.Length; i++)
                            {
                                index = -1;
                                // Same resolution rules as ReadProfileList: "device|number"
                                // selects one part, "SLI" selects the first S01 part, "ABLdevice"
                                // gives List_PartItem.Count, and anything else must equal a
                                // MainDevice exactly.
                                if (items[i].IndexOf("|") > -1)
                                {
                                    string[] item_temp = items[i].Split('|');
                                    if (item_temp[0].IndexOf("VID") > -1)
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]));
                                    }
                                    else
                                    {
                                        // Non-"VID" devices are told apart by the second element
                                        // of ExtendParameter1. An entry "X|3" matches the first
                                        // part with MainDevice "X" whose ExtendParameter1[1] is 3.
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]));
                                    }
                                }
                                else if (items[i] == "SLI")
                                {
                                    // Only the first part with ItemType "S01" is taken, even if
                                    // several exist. When none exists the entry is dropped.
                                    index = MainData.List_PartItem.FindIndex(x => (x.ItemType == "S01"));
                                }
                                else if (items[i] == "ABLdevice")
                                {
                                    // Count is not a valid List_PartItem position. It is kept as
                                    // the slot that stands for the ABLdevice button rather than a
                                    // listed part.
                                    index = MainData.List_PartItem.Count;
                                }
                                else
                                {
                                    // A plain key must equal a MainDevice exactly, and FindIndex
                                    // returns the first such part. A device with several parts is
                                    // therefore only fully covered by the "device|number" form.
                                    index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == items[i])); //device index
                                }

                                // Unresolved entries are skipped silently, so a profile saved with
                                // a device that is no longer present still loads the rest of its
                                // list.
                                if (index > -1)
                                {
                                    list_Off.Add(index);
                                }
                            }
                        }

                        tempListString = "";
                        // list_NoAnimation is rebuilt the same way as list_Off, and in addition
                        // carries its own colour below.
                        if (ClassIni.IniReadValue("list_NoAnimation", "ListString", "") != "")
                        {
                            tempListString = ClassIni.IniReadValue("list_NoAnimation", "ListString", "");
                        }

                        // Cleared before parsing so the list reflects only this profile.
                        list_NoAnimation.Clear();
                        if (tempListString != "")
                        {
                            items = tempListString.Split(',');
                            for (int i = 0; i < items.Length; i++)
                            {
                                index = -1;
                                if (items[i].IndexOf("|") > -1)
                                {
                                    string[] item_temp = items[i].Split('|');
                                    if (item_temp[0].IndexOf("VID") > -1)
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]));
                                    }
                                    else
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]));
                                    }
                                }
                                else if (items[i] == "SLI")
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.ItemType == "S01"));
                                }
                                else if (items[i] == "ABLdevice")
                                {
                                    index = MainData.List_PartItem.Count;
                                }
                                else
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == items[i])); //device index
                                }

                                if (index > -1)
                                {
                                    list_NoAnimation.Add(index);
                                }
                            }
                        }

                        // Each colour channel is assigned only when its key is present and
                        // non-empty. Otherwise NoAnimation_R, _G and _B keep the values from the
                        // previously loaded profile rather than resetting.
                        if (ClassIni.IniReadValue("list_NoAnimation", "ColorR", "") != "")
                        {
                            // Convert.ToByte accepts only 0 to 255. A stored value such as "256"
                            // or "abc" throws, which abandons the whole load and deletes the file.
                            NoAnimation_R = Convert.ToByte(ClassIni.IniReadValue("list_NoAnimation", "ColorR", "255"));
                        }
                        if (ClassIni.IniReadValue("list_NoAnimation", "ColorG", "") != "")
                        {
                            NoAnimation_G = Convert.ToByte(ClassIni.IniReadValue("list_NoAnimation", "ColorG", "0"));
                        }
                        if (ClassIni.IniReadValue("list_NoAnimation", "ColorB", "") != "")
                        {
                            NoAnimation_B = Convert.ToByte(ClassIni.IniReadValue("list_NoAnimation", "ColorB", "0"));
                        }

                        tempListString = "";
                        // list_Breathing follows the same pattern: the list is rebuilt, then the
                        // three optional colour channels are read.
                        if (ClassIni.IniReadValue("list_Breathing", "ListString", "") != "")
                        {
                            tempListString = ClassIni.IniReadValue("list_Breathing", "ListString", "");
                        }

                        list_Breathing.Clear();
                        if (tempListString != "")
                        {
                            items = tempListString.Split(',');
                            for (int i = 0; i < items.Length; i++)
                            {
                                index = -1;
                                if (items[i].IndexOf("|") > -1)
                                {
                                    string[] item_temp = items[i].Split('|');
                                    if (item_temp[0].IndexOf("VID") > -1)
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]));
                                    }
                                    else
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]));
                                    }
                                }
                                else if (items[i] == "SLI")
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.ItemType == "S01"));
                                }
                                else if (items[i] == "ABLdevice")
                                {
                                    index = MainData.List_PartItem.Count;
                                }
                                else
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == items[i])); //device index
                                }

                                if (index > -1)
                                {
                                    list_Breathing.Add(index);
                                }
                            }
                        }

                        // Guarded as for NoAnimation, so a missing channel keeps its earlier
                        // value, and a value outside 0 to 255 aborts the load.
                        if (ClassIni.IniReadValue("list_Breathing", "ColorR", "") != "")
                        {
                            Breathing_R = Convert.ToByte(ClassIni.IniReadValue("list_Breathing", "ColorR", "255"));
                        }
                        if (ClassIni.IniReadValue("list_Breathing", "ColorG", "") != "")
                        {
                            Breathing_G = Convert.ToByte(ClassIni.IniReadValue("list_Breathing", "ColorG", "0"));
                        }
                        if (ClassIni.IniReadValue("list_Breathing", "ColorB", "") != "")
                        {
                            Breathing_B = Convert.ToByte(ClassIni.IniReadValue("list_Breathing", "ColorB", "0"));
                        }

                        tempListString = "";
                        // list_Flashing is again a list plus optional colour.
                        if (ClassIni.IniReadValue("list_Flashing", "ListString", "") != "")
                        {
                            tempListString = ClassIni.IniReadValue("list_Flashing", "ListString", "");
                        }

                        list_Flashing.Clear();
                        if (tempListString != "")
                        {
                            items = tempListString.Split(',');
                            for (int i = 0; i < items.Length; i++)
                            {
                                index = -1;
                                if (items[i].IndexOf("|") > -1)
                                {
                                    string[] item_temp = items[i].Split('|');
                                    if (item_temp[0].IndexOf("VID") > -1)
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]));
                                    }
                                    else
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]));
                                    }
                                }
                                else if (items[i] == "SLI")
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.ItemType == "S01"));
                                }
                                else if (items[i] == "ABLdevice")
                                {
                                    index = MainData.List_PartItem.Count;
                                }
                                else
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == items[i])); //device index
                                }

                                if (index > -1)
                                {
                                    list_Flashing.Add(index);
                                }
                            }
                        }

                        // Flashing colour channels. A missing key leaves the field unchanged.
                        if (ClassIni.IniReadValue("list_Flashing", "ColorR", "") != "")
                        {
                            Flashing_R = Convert.ToByte(ClassIni.IniReadValue("list_Flashing", "ColorR", "255"));
                        }
                        if (ClassIni.IniReadValue("list_Flashing", "ColorG", "") != "")
                        {
                            Flashing_G = Convert.ToByte(ClassIni.IniReadValue("list_Flashing", "ColorG", "0"));
                        }
                        if (ClassIni.IniReadValue("list_Flashing", "ColorB", "") != "")
                        {
                            Flashing_B = Convert.ToByte(ClassIni.IniReadValue("list_Flashing", "ColorB", "0"));
                        }

                        tempListString = "";
                        // list_Marquee is a list plus optional colour.
                        if (ClassIni.IniReadValue("list_Marquee", "ListString", "") != "")
                        {
                            tempListString = ClassIni.IniReadValue("list_Marquee", "ListString", "");
                        }

                        list_Marquee.Clear();
                        if (tempListString != "")
                        {
                            items = tempListString.Split(',');
                            for (int i = 0; i < items.Length; i++)
                            {
                                index = -1;
                                if (items[i].IndexOf("|") > -1)
                                {
                                    string[] item_temp = items[i].Split('|');
                                    if (item_temp[0].IndexOf("VID") > -1)
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]));
                                    }
                                    else
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]));
                                    }
                                }
                                else if (items[i] == "SLI")
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.ItemType == "S01"));
                                }
                                else if (items[i] == "ABLdevice")
                                {
                                    index = MainData.List_PartItem.Count;
                                }
                                else
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == items[i])); //device index
                                }

                                if (index > -1)
                                {
                                    list_Marquee.Add(index);
                                }
                            }
                        }

                        // Marquee colour channels, guarded the same way.
                        if (ClassIni.IniReadValue("list_Marquee", "ColorR", "") != "")
                        {
                            Marquee_R = Convert.ToByte(ClassIni.IniReadValue("list_Marquee", "ColorR", "255"));
                        }
                        if (ClassIni.IniReadValue("list_Marquee", "ColorG", "") != "")
                        {
                            Marquee_G = Convert.ToByte(ClassIni.IniReadValue("list_Marquee", "ColorG", "0"));
                        }
                        if (ClassIni.IniReadValue("list_Marquee", "ColorB", "") != "")
                        {
                            Marquee_B = Convert.ToByte(ClassIni.IniReadValue("list_Marquee", "ColorB", "0"));
                        }

                        tempListString = "";
                        // list_Rainbow stores only devices. No colour keys are read for it.
                        if (ClassIni.IniReadValue("list_Rainbow", "ListString", "") != "")
                        {
                            tempListString = ClassIni.IniReadValue("list_Rainbow", "ListString", "");
                        }

                        list_Rainbow.Clear();
                        if (tempListString != "")
                        {
                            items = tempListString.Split(',');
                            for (int i = 0; i < items.Length; i++)
                            {
                                index = -1;
                                if (items[i].IndexOf("|") > -1)
                                {
                                    string[] item_temp = items[i].Split('|');
                                    if (item_temp[0].IndexOf("VID") > -1)
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]));
                                    }
                                    else
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]));
                                    }
                                }
                                else if (items[i] == "SLI")
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.ItemType == "S01"));
                                }
                                else if (items[i] == "ABLdevice")
                                {
                                    index = MainData.List_PartItem.Count;
                                }
                                else
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == items[i])); //device index
                                }

                                if (index > -1)
                                {
                                    list_Rainbow.Add(index);
                                }
                            }
                        }

                        tempListString = "";
                        // list_ColorShift has no colour keys either. Only the device list is
                        // restored.
                        if (ClassIni.IniReadValue("list_ColorShift", "ListString", "") != "")
                        {
                            tempListString = ClassIni.IniReadValue("list_ColorShift", "ListString", "");
                        }

                        list_ColorShift.Clear();
                        if (tempListString != "")
                        {
                            items = tempListString.Split(',');
                            for (int i = 0; i < items.Length; i++)
                            {
                                index = -1;
                                if (items[i].IndexOf("|") > -1)
                                {
                                    string[] item_temp = items[i].Split('|');
                                    if (item_temp[0].IndexOf("VID") > -1)
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]));
                                    }
                                    else
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]));
                                    }
                                }
                                else if (items[i] == "SLI")
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.ItemType == "S01"));
                                }
                                else if (items[i] == "ABLdevice")
                                {
                                    index = MainData.List_PartItem.Count;
                                }
                                else
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == items[i])); //device index
                                }

                                if (index > -1)
                                {
                                    list_ColorShift.Add(index);
                                }
                            }
                        }
                        tempListString = "";
                        // list_Lapped is restored as a device list only.
                        if (ClassIni.IniReadValue("list_Lapped", "ListString", "") != "")
                        {
                            tempListString = ClassIni.IniReadValue("list_Lapped", "ListString", "");
                        }

                        list_Lapped.Clear();
                        if (tempListString != "")
                        {
                            items = tempListString.Split(',');
                            for (int i = 0; i < items.Length; i++)
                            {
                                index = -1;
                                if (items[i].IndexOf("|") > -1)
                                {
                                    string[] item_temp = items[i].Split('|');
                                    if (item_temp[0].IndexOf("VID") > -1)
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]));
                                    }
                                    else
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]));
                                    }
                                }
                                else if (items[i] == "SLI")
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.ItemType == "S01"));
                                }
                                else if (items[i] == "ABLdevice")
                                {
                                    index = MainData.List_PartItem.Count;
                                }
                                else
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == items[i])); //device index
                                }

                                if (index > -1)
                                {
                                    list_Lapped.Add(index);
                                }
                            }
                        }
                        tempListString = "";
                        // list_Sequence is restored as a device list only.
                        if (ClassIni.IniReadValue("list_Sequence", "ListString", "") != "")
                        {
                            tempListString = ClassIni.IniReadValue("list_Sequence", "ListString", "");
                        }

                        list_Sequence.Clear();
                        if (tempListString != "")
                        {
                            items = tempListString.Split(',');
                            for (int i = 0; i < items.Length; i++)
                            {
                                index = -1;
                                if (items[i].IndexOf("|") > -1)
                                {
                                    string[] item_temp = items[i].Split('|');
                                    if (item_temp[0].IndexOf("VID") > -1)
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]));
                                    }
                                    else
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]));
                                    }
                                }
                                else if (items[i] == "SLI")
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.ItemType == "S01"));
                                }
                                else if (items[i] == "ABLdevice")
                                {
                                    index = MainData.List_PartItem.Count;
                                }
                                else
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == items[i])); //device index
                                }

                                if (index > -1)
                                {
                                    list_Sequence.Add(index);
                                }
                            }
                        }

                        tempListString = "";
                        // list_Music has a device list and an optional colour.
                        if (ClassIni.IniReadValue("list_Music", "ListString", "") != "")
                        {
                            tempListString = ClassIni.IniReadValue("list_Music", "ListString", "");
                        }

                        list_Music.Clear();
                        if (tempListString != "")
                        {
                            items = tempListString.Split(',');
                            for (int i = 0; i < items.Length; i++)
                            {
                                index = -1;
                                if (items[i].IndexOf("|") > -1)
                                {
                                    string[] item_temp = items[i].Split('|');
                                    if (item_temp[0].IndexOf("VID") > -1)
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]));
                                    }
                                    else
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]));
                                    }
                                }
                                else if (items[i] == "SLI")
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.ItemType == "S01"));
                                }
                                else if (items[i] == "ABLdevice")
                                {
                                    index = MainData.List_PartItem.Count;
                                }
                                else
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == items[i])); //device index
                                }

                                if (index > -1)
                                {
                                    list_Music.Add(index);
                                }
                            }
                        }

                        // Music colour channels. Each is kept from before when its key is empty.
                        if (ClassIni.IniReadValue("list_Music", "ColorR", "") != "")
                        {
                            Music_R = Convert.ToByte(ClassIni.IniReadValue("list_Music", "ColorR", "255"));
                        }
                        if (ClassIni.IniReadValue("list_Music", "ColorG", "") != "")
                        {
                            Music_G = Convert.ToByte(ClassIni.IniReadValue("list_Music", "ColorG", "0"));
                        }
                        if (ClassIni.IniReadValue("list_Music", "ColorB", "") != "")
                        {
                            Music_B = Convert.ToByte(ClassIni.IniReadValue("list_Music", "ColorB", "0"));
                        }
                        tempListString = "";
                        // list_Movie is restored as a device list only.
                        if (ClassIni.IniReadValue("list_Movie", "ListString", "") != "")
                        {
                            tempListString = ClassIni.IniReadValue("list_Movie", "ListString", "");
                        }

                        list_Movie.Clear();
                        if (tempListString != "")
                        {
                            items = tempListString.Split(',');
                            for (int i = 0; i < items.Length; i++)
                            {
                                index = -1;
                                if (items[i].IndexOf("|") > -1)
                                {
                                    string[] item_temp = items[i].Split('|');
                                    if (item_temp[0].IndexOf("VID") > -1)
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]));
                                    }
                                    else
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]));
                                    }
                                }
                                else if (items[i] == "SLI")
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.ItemType == "S01"));
                                }
                                else if (items[i] == "ABLdevice")
                                {
                                    index = MainData.List_PartItem.Count;
                                }
                                else
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == items[i])); //device index
                                }

                                if (index > -1)
                                {
                                    list_Movie.Add(index);
                                }
                            }
                        }

                        tempListString = "";
                        // list_CPUTemp is restored as a device list only. This is the last effect
                        // list parsed inline.
                        if (ClassIni.IniReadValue("list_CPUTemp", "ListString", "") != "")
                        {
                            tempListString = ClassIni.IniReadValue("list_CPUTemp", "ListString", "");
                        }

                        list_CPUTemp.Clear();
                        if (tempListString != "")
                        {
                            items = tempListString.Split(',');
                            for (int i = 0; i < items.Length; i++)
                            {
                                index = -1;
                                if (items[i].IndexOf("|") > -1)
                                {
                                    string[] item_temp = items[i].Split('|');
                                    if (item_temp[0].IndexOf("VID") > -1)
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]));
                                    }
                                    else
                                    {
                                        index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]));
                                    }
                                }
                                else if (items[i] == "SLI")
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.ItemType == "S01"));
                                }
                                else if (items[i] == "ABLdevice")
                                {
                                    index = MainData.List_PartItem.Count;
                                }
                                else
                                {
                                    index = MainData.List_PartItem.FindIndex(x => (x.MainDevice == items[i])); //device index
                                }

                                if (index > -1)
                                {
                                    list_CPUTemp.Add(index);
                                }
                            }
                        }
                        // This version's steady, breath and custom-steady lists and colours, read as
                        // its own profile reader (LoadProfile) reads them.
                        ReadProfileList(ClassIni, "list_Steady", list_Steady);
                        // ReadProfileList applies the same entry rules as the inline loops above.
                        // Any exception it raises reaches the same catch that deletes the file.
                        ReadProfileList(ClassIni, "list_Breath", list_Breath);
                        ReadProfileList(ClassIni, "list_CustomSteady", list_CustomSteady);
                        // Same guard as the earlier colour fields. A missing channel leaves
                        // Steady_R, _G or _B as they were, while a present one must parse as a
                        // byte.
                        if (ClassIni.IniReadValue("list_Steady", "ColorR") != "") Steady_R = Convert.ToByte(ClassIni.IniReadValue("list_Steady", "ColorR", "255"));
                        if (ClassIni.IniReadValue("list_Steady", "ColorG") != "") Steady_G = Convert.ToByte(ClassIni.IniReadValue("list_Steady", "ColorG", "0"));
                        if (ClassIni.IniReadValue("list_Steady", "ColorB") != "") Steady_B = Convert.ToByte(ClassIni.IniReadValue("list_Steady", "ColorB", "0"));
                        if (ClassIni.IniReadValue("list_Breath", "ColorR") != "") Breath_R = Convert.ToByte(ClassIni.IniReadValue("list_Breath", "ColorR", "255"));
                        if (ClassIni.IniReadValue("list_Breath", "ColorG") != "") Breath_G = Convert.ToByte(ClassIni.IniReadValue("list_Breath", "ColorG", "0"));
                        if (ClassIni.IniReadValue("list_Breath", "ColorB") != "") Breath_B = Convert.ToByte(ClassIni.IniReadValue("list_Breath", "ColorB", "0"));
                        if (ClassIni.IniReadValue("list_CustomSteady", "ColorR") != "") CustomSteady_R = Convert.ToByte(ClassIni.IniReadValue("list_CustomSteady", "ColorR", "255"));
                        if (ClassIni.IniReadValue("list_CustomSteady", "ColorG") != "") CustomSteady_G = Convert.ToByte(ClassIni.IniReadValue("list_CustomSteady", "ColorG", "0"));
                        if (ClassIni.IniReadValue("list_CustomSteady", "ColorB") != "") CustomSteady_B = Convert.ToByte(ClassIni.IniReadValue("list_CustomSteady", "ColorB", "0"));
                        // Unlike the colours that follow, this conversion is outside the inner
                        // try. A non-numeric index therefore aborts the whole load.
                        CurrentAllSyncStyleIndex = Convert.ToInt32(ClassIni.IniReadValue("AllSyncStyleIndex", "CurrentStyleIndex", "1"));
                        // A bad channel stops the remaining assignments but keeps the ones already
                        // made. For example, if CurrentAllSyncG is "300", R takes its stored value
                        // while G and B keep their previous values, and loading continues.
                        try
                        {
                            CurrentAllSyncR = Convert.ToByte(ClassIni.IniReadValue("AllSyncColor", "CurrentAllSyncR", "255"));
                            CurrentAllSyncG = Convert.ToByte(ClassIni.IniReadValue("AllSyncColor", "CurrentAllSyncG", "255"));
                            CurrentAllSyncB = Convert.ToByte(ClassIni.IniReadValue("AllSyncColor", "CurrentAllSyncB", "255"));
                        }
                        catch { }

                        // Walks every part and picks the INI section holding its settings. The
                        // choice depends first on ItemType and then on MainDevice.
                        for (int i = 0; i < MainData.List_PartItem.Count; i++)
                        {
                            #region M_PART

                            // The tests use IndexOf, so they match anywhere in ItemType, and the
                            // first test that matches wins. An ItemType containing both "M" and
                            // "V0" is handled here as an M part.
                            if (MainData.List_PartItem[i].ItemType.IndexOf("M") > -1)
                            {
                                // Parts of these two devices are not read from the profile at all.
                                // section_main then keeps the previous part's section, which the
                                // model regions below would use if they matched.
                                if (MainData.List_PartItem[i].MainDevice != "VID_1462&PID_1565" && MainData.List_PartItem[i].MainDevice != "VID_1462&PID_1601")
                                {
                                    // M parts are keyed as device plus Index, for example
                                    // "VID_XXXX&PID_YYYY_2" for Index 2. This matches the "VID"
                                    // form of the list entries.
                                    section_main = MainData.List_PartItem[i].MainDevice + "_" + MainData.List_PartItem[i].Index.ToString();
                                    // Only the exact text "True" gives true. "true" or "1" would
                                    // read as false.
                                    MainData.List_PartItem[i].LEDEffect = ClassIni.IniReadValue(section_main, "LEDEffect", "True") == "True";
                                    MainData.List_PartItem[i].StyleSelectIndex = Convert.ToInt32(ClassIni.IniReadValue(section_main, "StyleSelectIndex", "1"));
                                    // With these fallbacks, a part whose keys are absent ends up
                                    // with colour 255,0,0, style 1, RGBMode false, and speed and
                                    // brightness 0.
                                    MainData.List_PartItem[i].RGBValue[0] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorR", "255"));
                                    MainData.List_PartItem[i].RGBValue[1] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorG", "0"));
                                    MainData.List_PartItem[i].RGBValue[2] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorB", "0"));
                                    MainData.List_PartItem[i].RGBMode = ClassIni.IniReadValue(section_main, "RGBMode", "False") == "True";
                                    // Only element 1 of Speed and of Brightness is restored. Other
                                    // elements of those arrays are left as they are.
                                    MainData.List_PartItem[i].Speed[1] = Convert.ToInt32(ClassIni.IniReadValue(section_main, "Speed", "0"));
                                    MainData.List_PartItem[i].Brightness[1] = Convert.ToInt32(ClassIni.IniReadValue(section_main, "Brightness", "0"));
                                }
                            }
                            #endregion

                            #region V_PART
                            else if (MainData.List_PartItem[i].ItemType.IndexOf("V0") > -1) //VGA
                            {
                                // V0 parts use ExtendParameter1[1] as the suffix, as the non-"VID"
                                // list entries do. The cast throws if ExtendParameter1 is not a
                                // List<int>.
                                section_main = MainData.List_PartItem[i].MainDevice + "_" + ((List<int>)MainData.List_PartItem[i].ExtendParameter1)[1].ToString();
                                MainData.List_PartItem[i].LEDEffect = ClassIni.IniReadValue(section_main, "LEDEffect", "True") == "True";
                                MainData.List_PartItem[i].StyleSelectIndex = Convert.ToInt32(ClassIni.IniReadValue(section_main, "StyleSelectIndex", "1"));
                                MainData.List_PartItem[i].RGBValue[0] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorR", "255"));
                                MainData.List_PartItem[i].RGBValue[1] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorG", "0"));
                                MainData.List_PartItem[i].RGBValue[2] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorB", "0"));
                                MainData.List_PartItem[i].RGBMode = ClassIni.IniReadValue(section_main, "RGBMode", "False") == "True";
                                MainData.List_PartItem[i].Speed[1] = Convert.ToInt32(ClassIni.IniReadValue(section_main, "Speed", "0"));
                                MainData.List_PartItem[i].Brightness[1] = Convert.ToInt32(ClassIni.IniReadValue(section_main, "Brightness", "0"));
                            }
                            #endregion

                            #region S_PART
                            else if (MainData.List_PartItem[i].ItemType.IndexOf("S01") > -1) //Strip
                            {
                                // Every S01 part reads the one "SLI" section, so if several exist
                                // they all receive identical settings.
                                section_main = "SLI";
                                MainData.List_PartItem[i].LEDEffect = ClassIni.IniReadValue(section_main, "LEDEffect", "True") == "True";
                                MainData.List_PartItem[i].StyleSelectIndex = Convert.ToInt32(ClassIni.IniReadValue(section_main, "StyleSelectIndex", "1"));
                                MainData.List_PartItem[i].RGBValue[0] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorR", "255"));
                                MainData.List_PartItem[i].RGBValue[1] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorG", "0"));
                                MainData.List_PartItem[i].RGBValue[2] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorB", "0"));
                                MainData.List_PartItem[i].RGBMode = ClassIni.IniReadValue(section_main, "RGBMode", "False") == "True";
                                MainData.List_PartItem[i].Speed[1] = Convert.ToInt32(ClassIni.IniReadValue(section_main, "Speed", "0"));
                                MainData.List_PartItem[i].Brightness[1] = Convert.ToInt32(ClassIni.IniReadValue(section_main, "Brightness", "0"));
                            }
                            #endregion
                            #region K_PART
                            else if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B41")
                            {
                                // This device is split into two parts told apart by ShowName: the
                                // top part reads section "_0" and the side part "_1". A part with
                                // any other ShowName reads nothing, and section_main keeps its
                                // previous value.
                                if (MainData.List_PartItem[i].ShowName == Multimedia.GK41_ShowName_Top)
                                {
                                    section_main = MainData.List_PartItem[i].MainDevice + "_0";
                                    MainData.List_PartItem[i].LEDEffect = ClassIni.IniReadValue(section_main, "LEDEffect", "True") == "True";
                                    MainData.List_PartItem[i].StyleSelectIndex = Convert.ToInt32(ClassIni.IniReadValue(section_main, "StyleSelectIndex", "1"));
                                    MainData.List_PartItem[i].RGBValue[0] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorR", "255"));
                                    MainData.List_PartItem[i].RGBValue[1] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorG", "0"));
                                    MainData.List_PartItem[i].RGBValue[2] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorB", "0"));
                                    MainData.List_PartItem[i].RGBMode = ClassIni.IniReadValue(section_main, "RGBMode", "False") == "True";
                                    MainData.List_PartItem[i].Speed[1] = Convert.ToInt32(ClassIni.IniReadValue(section_main, "Speed", "0"));
                                    MainData.List_PartItem[i].Brightness[1] = Convert.ToInt32(ClassIni.IniReadValue(section_main, "Brightness", "0"));

                                    // Only the top part also drives the shared direction combo box
                                    // and fade-out slider. A non-numeric value throws and aborts
                                    // the load.
                                    cmbDirection.SelectedIndex = Convert.ToInt32(ClassIni.IniReadValue(section_main, "GK41 Direction", "0"));
                                    Slider_FadeOut.SetFeedBackValue(Convert.ToInt32(ClassIni.IniReadValue(section_main, "GK41 Fadeout", "1")));

                                    // The custom colour table is optional. An empty value leaves
                                    // Class_GK41's tables untouched.
                                    string strGK41_PICK_COLOR = ClassIni.IniReadValue(section_main, "GK41 CUSTCOLOR", "");
                                    if (!string.IsNullOrEmpty(strGK41_PICK_COLOR))
                                    {
                                        // The flat list holds four numbers per key row, written
                                        // into columns 1 to 4 of the table. Column 0 is never
                                        // touched here.
                                        string[] strArray = strGK41_PICK_COLOR.Split(',');
                                        try
                                        {
                                            // The row count depends on the keyboard language: US
                                            // and KR use 104 rows (416 values), EU 105 (420) and
                                            // JP 109 (436). Any other language leaves all tables
                                            // unchanged.
                                            if (Class_GK41.Language == Class_GK41.EnumLanguage.US || Class_GK41.Language == Class_GK41.EnumLanguage.KR)
                                            {
                                                for (uint i2 = 0; i2 < 104; i2++)
                                                {
                                                    // Row i2 takes values i2*4 to i2*4+3. For example,
                                                    // row 2 reads strArray[8], [9], [10] and [11].
                                                    Class_GK41.GK41LP_US[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                                    Class_GK41.GK41LP_US[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                                    Class_GK41.GK41LP_US[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                                    Class_GK41.GK41LP_US[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                                }
                                            }
                                            else if (Class_GK41.Language == Class_GK41.EnumLanguage.EU)
                                            {
                                                // If the list runs short, the
                                                // IndexOutOfRangeException is caught locally. Rows
                                                // already written stay written, and the remaining
                                                // rows keep their earlier contents.
                                                for (uint i2 = 0; i2 < 105; i2++)
                                                {
                                                    Class_GK41.GK41LP_EU[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                                    Class_GK41.GK41LP_EU[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                                    Class_GK41.GK41LP_EU[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                                    Class_GK41.GK41LP_EU[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                                }
                                            }
                                            else if (Class_GK41.Language == Class_GK41.EnumLanguage.JP)
                                            {
                                                // JP needs 109 rows. A list saved under another
                                                // language layout has too few values and stops
                                                // partway through the table.
                                                for (uint i2 = 0; i2 < 109; i2++)
                                                {
                                                    Class_GK41.GK41LP_JP[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                                    Class_GK41.GK41LP_JP[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                                    Class_GK41.GK41LP_JP[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                                    Class_GK41.GK41LP_JP[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                else if (MainData.List_PartItem[i].ShowName == Multimedia.GK41_ShowName_Side)
                                {
                                    // The side part restores only the common settings. Direction,
                                    // fade-out and custom colours belong to the top part.
                                    section_main = MainData.List_PartItem[i].MainDevice + "_1";
                                    MainData.List_PartItem[i].LEDEffect = ClassIni.IniReadValue(section_main, "LEDEffect", "True") == "True";
                                    MainData.List_PartItem[i].StyleSelectIndex = Convert.ToInt32(ClassIni.IniReadValue(section_main, "StyleSelectIndex", "1"));
                                    MainData.List_PartItem[i].RGBValue[0] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorR", "255"));
                                    MainData.List_PartItem[i].RGBValue[1] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorG", "0"));
                                    MainData.List_PartItem[i].RGBValue[2] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorB", "0"));
                                    MainData.List_PartItem[i].RGBMode = ClassIni.IniReadValue(section_main, "RGBMode", "False") == "True";
                                    MainData.List_PartItem[i].Speed[1] = Convert.ToInt32(ClassIni.IniReadValue(section_main, "Speed", "0"));
                                    MainData.List_PartItem[i].Brightness[1] = Convert.ToInt32(ClassIni.IniReadValue(section_main, "Brightness", "0"));
                                }
                            }
                            #endregion
                            #region 

                            else
                            {
                                // Parts matching no earlier branch use the bare MainDevice as the
                                // section name. Several parts of the same device would therefore
                                // share one section.
                                section_main = MainData.List_PartItem[i].MainDevice;
                                MainData.List_PartItem[i].LEDEffect = ClassIni.IniReadValue(section_main, "LEDEffect", "True") == "True";
                                MainData.List_PartItem[i].StyleSelectIndex = Convert.ToInt32(ClassIni.IniReadValue(section_main, "StyleSelectIndex", "1"));
                                MainData.List_PartItem[i].RGBValue[0] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorR", "255"));
                                MainData.List_PartItem[i].RGBValue[1] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorG", "0"));
                                MainData.List_PartItem[i].RGBValue[2] = Convert.ToByte(ClassIni.IniReadValue(section_main, "ColorB", "0"));
                                MainData.List_PartItem[i].RGBMode = ClassIni.IniReadValue(section_main, "RGBMode", "False") == "True";
                                MainData.List_PartItem[i].Speed[1] = Convert.ToInt32(ClassIni.IniReadValue(section_main, "Speed", "0"));
                                MainData.List_PartItem[i].Brightness[1] = Convert.ToInt32(ClassIni.IniReadValue(section_main, "Brightness", "0"));
                            }
                            #endregion
                            #region GM50 Direction
                            // These model regions are separate ifs, not part of the chain above.
                            // They run after the common settings and read extra keys from the
                            // section chosen for this part.
                            if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D50")
                            {
                                // The profile values are copied into the registry under "LED" as
                                // strings, without validation. Direction falls back to "0" and
                                // fade-out to "1".
                                MainData.SetRegKey("LED", "GM50 DIRECTION", ClassIni.IniReadValue(section_main, "GM50 Direction", "0"), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "GM50 FADEOUT", ClassIni.IniReadValue(section_main, "GM50 Fadeout", "1"), RegistryValueKind.String);
                            }
                            #endregion
                            #region GM51 Direction
                            if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D51")
                            {
                                MainData.SetRegKey("LED", "GM51 DIRECTION", ClassIni.IniReadValue(section_main, "GM51 Direction", "0"), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "GM51 FADEOUT", ClassIni.IniReadValue(section_main, "GM51 Fadeout", "1"), RegistryValueKind.String);
                            }
                            #endregion
                            #region GM51W Direction
                            if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D5B")
                            {
                                MainData.SetRegKey("LED", "GM51W DIRECTION", ClassIni.IniReadValue(section_main, "GM51W Direction", "0"), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "GM51W FADEOUT", ClassIni.IniReadValue(section_main, "GM51W Fadeout", "1"), RegistryValueKind.String);
                            }
                            #endregion
                            #region GM11 Direction
                            if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D11")
                            {
                                // This model has a direction key but no fade-out key.
                                MainData.SetRegKey("LED", "GM11 DIRECTION", ClassIni.IniReadValue(section_main, "GM11 Direction", "0"), RegistryValueKind.String);
                            }
                            #endregion
                            #region GM30 Direction
                            if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D30")
                            {
                                MainData.SetRegKey("LED", "GM30 DIRECTION", ClassIni.IniReadValue(section_main, "GM30 Direction", "0"), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "GM30 FADEOUT", ClassIni.IniReadValue(section_main, "GM30 Fadeout", "1"), RegistryValueKind.String);
                                // The raw string is stored in the registry first, so the registry
                                // receives it even when it cannot be parsed below.
                                string strCustomColors = ClassIni.IniReadValue(section_main, "CustomColors", "");
                                MainData.SetRegKey("LED", "CustomColors", strCustomColors, RegistryValueKind.String);
                                // An empty value splits into a single empty element. That yields a
                                // one-byte array, which fails the length check below and leaves
                                // the panel alone.
                                string[] strArray = strCustomColors.Split(new char[] { ',' });
                                byte[] strNewArray = new byte[strArray.Length];
                                for (int i2 = 0; i2 < strArray.Length; i2++)
                                {
                                    try
                                    {
                                        // Each value that fails to parse, or lies outside 0 to
                                        // 255, becomes 0 instead of aborting the load.
                                        strNewArray[i2] = Convert.ToByte(strArray[i2]);
                                    }
                                    catch
                                    {
                                        strNewArray[i2] = 0;
                                    }
                                }
                                // At least 28 values are required before the panel is updated.
                                // Shorter lists are stored in the registry but not applied.
                                if (strNewArray.Length > 27)
                                {
                                    // The panel is created on demand, so the colours can be
                                    // applied even if it has never been shown.
                                    if (Panel_GM30 == null)
                                    {
                                        Panel_GM30 = new UC_Panel_GM30();
                                    }
                                    Panel_GM30.SetPickColor(strNewArray);
                                }
                            }
                            #endregion

                            #region GM20ELITE Direction
                            if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D2E")
                            {
                                MainData.SetRegKey("LED", "GM20ELITE DIRECTION", ClassIni.IniReadValue(section_main, "GM20ELITE Direction", "0"), RegistryValueKind.String);

                                // Stored under a model-specific registry name,
                                // GM20ELITE_CustomColors, rather than the shared "CustomColors"
                                // name the GM30 block writes.
                                string strCustomColors = ClassIni.IniReadValue(section_main, "CustomColors", "");
                                MainData.SetRegKey("LED", "GM20ELITE_CustomColors", strCustomColors, RegistryValueKind.String);

                                // This model skips parsing when the value is empty. That avoids
                                // the one-element array the GM30 block produces.
                                if (strCustomColors != "")
                                {
                                    string[] strArray = strCustomColors.Split(new char[] { ',' });
                                    byte[] strNewArray = new byte[strArray.Length];
                                    for (int i2 = 0; i2 < strArray.Length; i2++)
                                    {
                                        try
                                        {
                                            strNewArray[i2] = Convert.ToByte(strArray[i2]);
                                        }
                                        catch
                                        {
                                            // Here unparsable values become 255, whereas the GM30
                                            // block uses 0.
                                            strNewArray[i2] = 255;
                                        }
                                    }
                                    // At least 21 values are needed before SetPickColor is called.
                                    if (strNewArray.Length > 20)
                                    {
                                        if (Panel_GM20ELITE == null)
                                        {
                                            Panel_GM20ELITE = new UC_Panel_GM20ELITE();
                                        }
                                        Panel_GM20ELITE.SetPickColor(strNewArray);
                                    }
                                }

                            }
                            #endregion

                            #region GK50 Direction
                            if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B5A")
                            {
                                MainData.SetRegKey("LED", "GK50LP DIRECTION", ClassIni.IniReadValue(section_main, "GK50LP Direction", "0"), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "GK50LP FADEOUT", ClassIni.IniReadValue(section_main, "GK50LP Fadeout", "1"), RegistryValueKind.String);

                                // The custom colour string is written to the registry even when
                                // empty, and then parsed into Class_GK50LP's tables.
                                string strGK50LP_PICK_COLOR = ClassIni.IniReadValue(section_main, "GK50LP CUSTCOLOR", "");
                                MainData.SetRegKey("LED", "GK50LP CUSTCOLOR", strGK50LP_PICK_COLOR, RegistryValueKind.String);
                                // No empty check precedes the split. An empty string gives one
                                // empty element, Convert.ToUInt32("") throws FormatException, and
                                // the local catch leaves the tables unchanged.
                                string[] strArray = strGK50LP_PICK_COLOR.Split(',');
                                try
                                {
                                    // Same layout as the GK41 table: four values per row in
                                    // columns 1 to 4, with 104, 105 or 109 rows by language.
                                    if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.US || Class_GK50LP.Language == Class_GK50LP.EnumLanguage.KR)
                                    {
                                        for (uint i2 = 0; i2 < 104; i2++)
                                        {
                                            Class_GK50LP.GK50LP_US[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                            Class_GK50LP.GK50LP_US[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                            Class_GK50LP.GK50LP_US[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                            Class_GK50LP.GK50LP_US[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                        }
                                    }
                                    else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.EU)
                                    {
                                        for (uint i2 = 0; i2 < 105; i2++)
                                        {
                                            Class_GK50LP.GK50LP_EU[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                            Class_GK50LP.GK50LP_EU[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                            Class_GK50LP.GK50LP_EU[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                            Class_GK50LP.GK50LP_EU[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                        }
                                    }
                                    else if (Class_GK50LP.Language == Class_GK50LP.EnumLanguage.JP)
                                    {
                                        for (uint i2 = 0; i2 < 109; i2++)
                                        {
                                            Class_GK50LP.GK50LP_JP[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                            Class_GK50LP.GK50LP_JP[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                            Class_GK50LP.GK50LP_JP[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                            Class_GK50LP.GK50LP_JP[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                        }
                                    }
                                }
                                catch { }
                            }
                            #endregion
                            #region GK50ELITE Direction
                            if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B5B")
                            {

                                MainData.SetRegKey("LED", "GK50ELITE DIRECTION", ClassIni.IniReadValue(section_main, "GK50ELITE Direction", "0"), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "GK50ELITE FADEOUT", ClassIni.IniReadValue(section_main, "GK50ELITE Fadeout", "1"), RegistryValueKind.String);

                                string strGK50ELITE_PICK_COLOR = ClassIni.IniReadValue(section_main, "GK50ELITE CUSTCOLOR", "");
                                MainData.SetRegKey("LED", "GK50ELITE CUSTCOLOR", strGK50ELITE_PICK_COLOR, RegistryValueKind.String);
                                string[] strArray = strGK50ELITE_PICK_COLOR.Split(',');
                                try
                                {
                                    // The ELITE data goes into Class_GK50ELITE's own tables. Those
                                    // tables share the GK50LP_ names but belong to a separate
                                    // class.
                                    if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.US || Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.KR)
                                    {
                                        for (uint i2 = 0; i2 < 104; i2++)
                                        {
                                            Class_GK50ELITE.GK50LP_US[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                            Class_GK50ELITE.GK50LP_US[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                            Class_GK50ELITE.GK50LP_US[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                            Class_GK50ELITE.GK50LP_US[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                        }
                                    }
                                    else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.EU)
                                    {
                                        for (uint i2 = 0; i2 < 105; i2++)
                                        {
                                            Class_GK50ELITE.GK50LP_EU[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                            Class_GK50ELITE.GK50LP_EU[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                            Class_GK50ELITE.GK50LP_EU[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                            Class_GK50ELITE.GK50LP_EU[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                        }
                                    }
                                    else if (Class_GK50ELITE.Language == Class_GK50ELITE.EnumLanguage.JP)
                                    {
                                        for (uint i2 = 0; i2 < 109; i2++)
                                        {
                                            Class_GK50ELITE.GK50LP_JP[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                            Class_GK50ELITE.GK50LP_JP[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                            Class_GK50ELITE.GK50LP_JP[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                            Class_GK50ELITE.GK50LP_JP[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                        }
                                    }
                                }
                                catch { }
                            }
                            #endregion
                            #region GK50LP_TKL Direction
                            if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B5C")
                            {
                                MainData.SetRegKey("LED", "GK50LP_TKL DIRECTION", ClassIni.IniReadValue(section_main, "GK50LP_TKL Direction", "0"), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "GK50LP_TKL FADEOUT", ClassIni.IniReadValue(section_main, "GK50LP_TKL Fadeout", "1"), RegistryValueKind.String);

                                string strGK599_PICK_COLOR = ClassIni.IniReadValue(section_main, "GK50LP_TKL CUSTCOLOR", "");
                                MainData.SetRegKey("LED", "GK50LP_TKL CUSTCOLOR", strGK599_PICK_COLOR, RegistryValueKind.String);
                                string[] strArray = strGK599_PICK_COLOR.Split(',');
                                try
                                {
                                    // The TKL tables are smaller: 87 rows for US and KR (348
                                    // values), 88 for EU (352) and 92 for JP (368).
                                    if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.US || Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.KR)
                                    {
                                        for (uint i2 = 0; i2 < 87; i2++)
                                        {
                                            Class_GK50LP_TKL.GK50LP_TKL_US[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                            Class_GK50LP_TKL.GK50LP_TKL_US[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                            Class_GK50LP_TKL.GK50LP_TKL_US[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                            Class_GK50LP_TKL.GK50LP_TKL_US[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                        }
                                    }
                                    else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.EU)
                                    {
                                        for (uint i2 = 0; i2 < 88; i2++)
                                        {
                                            Class_GK50LP_TKL.GK50LP_TKL_EU[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                            Class_GK50LP_TKL.GK50LP_TKL_EU[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                            Class_GK50LP_TKL.GK50LP_TKL_EU[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                            Class_GK50LP_TKL.GK50LP_TKL_EU[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                        }
                                    }
                                    else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.JP)
                                    {
                                        // JP needs 92 rows, which means indices up to 367 in
                                        // strArray.
                                        for (uint i2 = 0; i2 < 92; i2++)
                                        {
                                            Class_GK50LP_TKL.GK50LP_TKL_JP[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                            Class_GK50LP_TKL.GK50LP_TKL_JP[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                            Class_GK50LP_TKL.GK50LP_TKL_JP[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                            Class_GK50LP_TKL.GK50LP_TKL_JP[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                        }
                                    }
                                }
                                catch { }
                            }
                            #endregion

                            #region GK71 Direction
                            if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B7A")
                            {
                                MainData.SetRegKey("LED", "GK71 DIRECTION", ClassIni.IniReadValue(section_main, "GK71 Direction", "0"), RegistryValueKind.String);
                                MainData.SetRegKey("LED", "GK71 FADEOUT", ClassIni.IniReadValue(section_main, "GK71 Fadeout", "1"), RegistryValueKind.String);

                                string strGK71_PICK_COLOR = ClassIni.IniReadValue(section_main, "GK71 CUSTCOLOR", "");
                                MainData.SetRegKey("LED", "GK71 CUSTCOLOR", strGK71_PICK_COLOR, RegistryValueKind.String);
                                string[] strArray = strGK71_PICK_COLOR.Split(',');
                                try
                                {
                                    // GK71 uses 104 rows for US and KR and 105 for EU, like GK41,
                                    // but 108 rather than 109 for JP (432 values).
                                    if (Class_GK71.Language == Class_GK71.EnumLanguage.US || Class_GK71.Language == Class_GK71.EnumLanguage.KR)
                                    {
                                        for (uint i2 = 0; i2 < 104; i2++)
                                        {
                                            Class_GK71.GK71_US[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                            Class_GK71.GK71_US[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                            Class_GK71.GK71_US[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                            Class_GK71.GK71_US[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                        }
                                    }
                                    else if (Class_GK71.Language == Class_GK71.EnumLanguage.EU)
                                    {
                                        for (uint i2 = 0; i2 < 105; i2++)
                                        {
                                            Class_GK71.GK71_EU[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                            Class_GK71.GK71_EU[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                            Class_GK71.GK71_EU[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                            Class_GK71.GK71_EU[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                        }
                                    }
                                    else if (Class_GK71.Language == Class_GK71.EnumLanguage.JP)
                                    {
                                        for (uint i2 = 0; i2 < 108; i2++)
                                        {
                                            Class_GK71.GK71_JP[i2, 1] = Convert.ToUInt32(strArray[i2 * 4]);
                                            Class_GK71.GK71_JP[i2, 2] = Convert.ToUInt32(strArray[(i2 * 4) + 1]);
                                            Class_GK71.GK71_JP[i2, 3] = Convert.ToUInt32(strArray[(i2 * 4) + 2]);
                                            Class_GK71.GK71_JP[i2, 4] = Convert.ToUInt32(strArray[(i2 * 4) + 3]);
                                        }
                                    }
                                }
                                catch { }
                            }
                            #endregion
                        }

                        // Both cycle boxes show the same stored value, with "100" as the fallback.
                        // The text is set as-is, without numeric checking here.
                        tbxCycleNumber.Text = ClassIni.IniReadValue("CycleNumber", "CycleNumber", "100");
                        JargbV2_tbxCycleNumber.Text = ClassIni.IniReadValue("CycleNumber", "CycleNumber", "100");

                        // The ambient-light settings are applied only while the ABLdevice button
                        // is visible. Otherwise the profile's Style_Button_ABLdevice section is
                        // ignored.
                        if (Style_Button_ABLdevice.Visibility == Visibility.Visible)
                        {
                            tempListString = "";
                            if (ClassIni.IniReadValue("Style_Button_ABLdevice", "SyncCheck", "") != "")
                            {
                                tempListString = ClassIni.IniReadValue("Style_Button_ABLdevice", "SyncCheck", "");
                                // The comparison is on lower-case text, so "True" and "TRUE" both
                                // tick the box.
                                Style_Button_ABLdevice.SyncCheck.IsChecked = (tempListString.ToLower() == "true") ? true : false;
                            }

                            try
                            {
                                // Panel_AmbiMode may not exist yet. In that case its settings are
                                // skipped and fLoadingProfile is not touched.
                                if (MainData.ambi_window.Panel_AmbiMode != null)
                                {
                                    // Set before the mode, brightness and sound are changed, and
                                    // cleared only in the delayed step below or in the catch. The
                                    // panel can check it while these changes arrive.
                                    MainData.ambi_window.Panel_AmbiMode.fLoadingProfile = true;
                                    tempListString = "";
                                    if (ClassIni.IniReadValue("Style_Button_ABLdevice", "Mode", "") != "")
                                    {
                                        tempListString = ClassIni.IniReadValue("Style_Button_ABLdevice", "Mode", "");
                                        // The saved mode is compared with each option's Tag text.
                                        // The first match is applied by calling its checked
                                        // handler directly with a null event argument, and an
                                        // unknown mode changes nothing.
                                        for (int i = 0; i < MainData.ambi_window.Panel_AmbiMode.list_ambi_mode.Count; i++)
                                        {
                                            if (MainData.ambi_window.Panel_AmbiMode.list_ambi_mode[i].Tag.ToString() == tempListString)
                                            {
                                                MainData.ambi_window.Panel_AmbiMode.rdbSky_Checked(MainData.ambi_window.Panel_AmbiMode.list_ambi_mode[i], null);
                                                break;
                                            }
                                        }
                                    }
                                    tempListString = "";
                                    if (ClassIni.IniReadValue("Style_Button_ABLdevice", "Bright", "") != "")
                                    {
                                        tempListString = ClassIni.IniReadValue("Style_Button_ABLdevice", "Bright", "");
                                        // A non-numeric brightness throws. The catch then clears
                                        // fLoadingProfile, and the LED switch step is not
                                        // scheduled.
                                        MainData.ambi_window.Panel_AmbiMode.Slider_Brightness.SetFeedBackValue(Convert.ToInt32(tempListString));
                                    }
                                    tempListString = "";
                                    if (ClassIni.IniReadValue("Style_Button_ABLdevice", "Sound", "") != "")
                                    {
                                        tempListString = ClassIni.IniReadValue("Style_Button_ABLdevice", "Sound", "");
                                        MainData.ambi_window.Panel_AmbiMode.CheckBox_SoundModeSwitch.IsChecked = (tempListString.ToLower() == "true") ? true : false;
                                    }

                                    // The LED switch is applied later: a worker thread waits at
                                    // least 100 ms and then queues the change back onto the UI
                                    // thread. It therefore runs after this whole load has finished
                                    // on the dispatcher.
                                    Task.Factory.StartNew(new Action(() =>
                                    {
                                        Thread.Sleep(100);
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            // tempListString is the same captured variable the
                                            // outer lambda uses. Because this runs only after that
                                            // lambda has returned on the same thread, the reuse
                                            // does not overlap.
                                            tempListString = "";
                                            if (ClassIni.IniReadValue("Style_Button_ABLdevice", "LED", "") != "")
                                            {
                                                tempListString = ClassIni.IniReadValue("Style_Button_ABLdevice", "LED", "");
                                                // Setting IsChecked to the value it already holds
                                                // raises no WPF Checked or Unchecked event. So when
                                                // the saved state equals the current one, the
                                                // matching handler is called by hand here.
                                                if (MainData.ambi_window.Panel_AmbiMode.CheckBox_AmbiModeSwitch.IsChecked == false &&
                                                    tempListString.ToLower() == "false")
                                                {
                                                    MainData.ambi_window.Panel_AmbiMode.CheckBox_AmbiModeSwitch_Unchecked(null, null);
                                                }
                                                else if (MainData.ambi_window.Panel_AmbiMode.CheckBox_AmbiModeSwitch.IsChecked == true &&
                                                    tempListString.ToLower() == "true")
                                                {
                                                    MainData.ambi_window.Panel_AmbiMode.CheckBox_AmbiModeSwitch_Checked(null, null);
                                                }
                                                // When the saved state differs from the current one,
                                                // this assignment changes the value and WPF raises
                                                // the corresponding event.
                                                MainData.ambi_window.Panel_AmbiMode.CheckBox_AmbiModeSwitch.IsChecked = (tempListString.ToLower() == "true") ? true : false;
                                            }
                                            // Cleared even when the LED key is absent, so the
                                            // panel leaves loading mode in every path that reaches
                                            // this step.
                                            MainData.ambi_window.Panel_AmbiMode.fLoadingProfile = false;
                                        }));
                                    }));
                                }
                            }
                            catch
                            {
                                // On failure the loading mode is ended here instead of in the
                                // delayed step, which is never scheduled on this path.
                                MainData.ambi_window.Panel_AmbiMode.fLoadingProfile = false;
                            }
                        }
                        tempListString = "";
                        // The tag of the part that was selected when the profile was saved.
                        tempListString = ClassIni.IniReadValue("CurrentPartTag", "CurrentPartTag", "");

                        // The ABLdevice button is restored only if it is visible. Otherwise
                        // CurrentPartTag keeps its previous value.
                        if (tempListString == "Style_Button_ABLdevice")
                        {
                            if (Style_Button_ABLdevice.Visibility == Visibility.Visible)
                            {
                                CurrentPartTag = tempListString;
                                ABLdevice_Stack_button_Click(Style_Button_ABLdevice, null);
                            }
                        }
                        else
                        {
                            // The tag must equal a button's whole Tag text. If no button matches,
                            // CurrentPartTag and CurrentTbtn stay as they were before the load.
                            for (int i = 0; i < StackButtonArray.Length; i++)
                            {
                                if (StackButtonArray[i] != null && StackButtonArray[i].stack_button.Tag.ToString() == tempListString)
                                {
                                    CurrentPartTag = tempListString;
                                    CurrentTbtn = StackButtonArray[i].stack_button;
                                    // The click handler is invoked directly with a null event
                                    // argument, so the same selection work runs as for a user
                                    // click.
                                    stack_button_Click(CurrentTbtn, null);
                                    break;
                                }
                            }
                        }

                        // All sync ticks are cleared first, so only buttons named in the saved
                        // SyncList end up ticked.
                        for (int i = 0; i < StackButtonArray.Length; i++)
                        {
                            if (StackButtonArray[i] != null)
                            {
                                StackButtonArray[i].SyncCheck.IsChecked = false;
                            }
                        }

                        tempListString = "";
                        // Entries have the form "first|second", matching the first two
                        // '|'-separated parts of a button tag.
                        tempListString = ClassIni.IniReadValue("SyncList", "CurrentSyncList", "");
                        if (tempListString != "")
                        {
                            string[] items2 = tempListString.Split(',');
                            for (int i = 0; i < items2.Length; i++)
                            {
                                for (int j = 0; j < StackButtonArray.Length; j++)
                                {
                                    if (StackButtonArray[j] != null)
                                    {
                                        // Assumes every non-null button tag has at least two
                                        // '|'-separated parts. For example,
                                        // "Style_Button_KeyBoard|VID_0DB0&PID_0B5A|0|1" is
                                        // compared as "Style_Button_KeyBoard|VID_0DB0&PID_0B5A".
                                        string[] tagArray = StackButtonArray[j].stack_button.Tag.ToString().Split('|');
                                        if (items2[i] == tagArray[0] + "|" + tagArray[1])
                                        {
                                            // There is no break, so every button whose first two
                                            // tag parts match gets ticked.
                                            StackButtonArray[j].SyncCheck.IsChecked = true;
                                        }
                                    }
                                }
                            }
                        }

                        // In all-sync mode the stored all-sync style is applied and the per-part
                        // selection below is skipped.
                        if (AllSync.IsChecked.Value == true)
                        {
                            ComboBox_Style.SelectedIndex = CurrentAllSyncStyleIndex;
                            // Styles below 6 disable the colour palette. For 6 and above this code
                            // leaves the palette's enabled state as it was.
                            if (CurrentAllSyncStyleIndex < 6)
                            {
                                ColorPalette.IsEnabled = false;
                            }
                            // The handler is invoked directly so the all-sync state is applied
                            // even if the box was already checked and no event would fire.
                            AllSync_Checked(AllSync, null);
                        }
                        else
                        {
                            // Applied only when a part button is selected. A null CurrentTbtn
                            // falls through to the default tag below.
                            if (CurrentTbtn != null)
                            {
                                SetSyncState(CurrentTbtn);
                            }

                            string[] Tag;
                            try
                            {
                                // Tag parts are read as [0] button, [1] device, [2] a value tested
                                // against "0", and [3] a count.
                                Tag = CurrentTbtn.Tag.ToString().Split('|');
                            }
                            catch
                            {
                                // Used when there is no current button. Its count part is "1", so
                                // the multi-device branch below is skipped.
                                Tag = ("Style_Button_KeyBoard|VID_0DB0&PID_0B5A|0|1").Split('|');
                            }


                            int iCount = 0;
                            try
                            {
                                // A missing or non-numeric fourth part leaves iCount at 0, which
                                // also skips the branch.
                                iCount = Convert.ToInt32(Tag[3]);
                            }
                            catch { }

                            // Entered only when the third part is "0" and the count exceeds 1.
                            // Only then does the saved device index apply.
                            if (Tag[2] == "0" && iCount > 1)
                            {
                                // Read from the profile without a range guarantee, so it is
                                // clamped to the combo box below.
                                int nIndex = Convert.ToInt32(ClassIni.IniReadValue("CurrentDeviceIndex", "CurrentDeviceIndex", "0"));
                                if (nIndex < 0) nIndex = 0;
                                // Clamps to the last item. For example, with 3 items a saved 5
                                // becomes 2 and a saved -1 becomes 0. With 0 items, the two steps
                                // give -1, which clears the selection.
                                if (nIndex >= this.ComboBox_Device.Items.Count) nIndex = this.ComboBox_Device.Items.Count - 1;
                                // Unless the last of several items is chosen, select-all is
                                // switched off and SetAnimationOn runs before the new index is
                                // set. Choosing the last item leaves select-all as it was.
                                if (ComboBox_Device.Items.Count <= 1 || nIndex != ComboBox_Device.Items.Count - 1)
                                {
                                    CheckBox_SelectAll.SelectAll.IsChecked = false;
                                    bSelectAllSwitchChecked = false;
                                    SetAnimationOn();
                                }
                                ComboBox_Device.SelectedIndex = nIndex;
                                // When the alternate B926 device box is visible, select-all is
                                // forced on, SetAnimation runs, and that box is reset to its first
                                // item.
                                if (ComboBox_Device_B926.Visibility == Visibility.Visible)
                                {
                                    CheckBox_SelectAll.SelectAll.IsChecked = true;
                                    bSelectAllSwitchChecked = true;
                                    SetAnimation();
                                    ComboBox_Device_B926.SelectedIndex = 0;
                                }
                            }
                        }


                    }
                    catch (Exception)
                    {
                        // Any failure in the load deletes this profile file. File.Delete does
                        // nothing if the file is already gone. Settings applied before the failure
                        // stay applied.
                        File.Delete(MainData.DirPath + "Profile_" + CurrentProfileIndex.ToString() + ".cfg");
                    }

                    // Set after both success and failure, together with clearing
                    // bRdbProfileLoadFlag, so other code can see that a profile load has
                    // completed.
                    bProfileSelectChanged = true;
                    bRdbProfileLoadFlag = false;
                    bRdbProfileChanged = true;
                }));
            }
            catch { }
        }

    }

}
