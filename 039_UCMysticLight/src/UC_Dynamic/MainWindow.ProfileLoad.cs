/*
 * Rebuilds the effect device lists of MainWindow from an INI profile and then pushes the resulting
 * switch-off state to the registry. LoadProfile can restore four palette colours and a current
 * colour, then stops the all-sync thread. For each effect section it turns a comma-separated
 * ListString into positions in MainData.List_PartItem and, for some effects, reads an RGB colour.
 * It ends by calling ApplyProfile, which walks list_All, clears LEDEffect on each listed part and
 * builds List_SwitchIndex from the parts' Index values. When bInited is set, that string and the
 * all-sync style and colour are written under the LED key, and the thread is started again if any
 * parts exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Threading;
using Microsoft.Win32;
using CommonAPI;
using fastJSON;
using PS2;
using System.Linq.Expressions;

namespace UC_Dynamic
{
	/// <summary>
	/// MainWindow.xaml 的互動邏輯
	/// </summary>
	public partial class MainWindow : UserControl
	{
		/// <summary>
		/// Reads the profile at filename and rebuilds the effect lists from it. With bProfile
		/// false, the palette block and CurrentStyleIndex are skipped, so only device lists and
		/// effect colours come from the file. A value that Convert.ToByte cannot parse, or one
		/// outside 0 to 255, throws, and no later section is read.
		/// </summary>
		public void LoadProfile(string filename, bool bProfile = true)
		{
			Class_INI myini = new Class_INI(filename);
			if (bProfile)
			{
				// Four palette blocks, Block0 to Block3 in the ColorPalette section, each kept as
				// a three-byte R, G, B array.
				byte[][] colorPalette = new byte[4][];
				for (int i = 0; i < 4; i++)
				{
					byte R = 0, G = 0, B = 0;
					// A component is converted only when its key has a non-empty value; otherwise
					// it stays 0, so a block with none of its three keys becomes 0, 0, 0.
					if (myini.IniReadValue("ColorPalette", "Block" + i.ToString() + "_R", "") != "")
						R = Convert.ToByte(myini.IniReadValue("ColorPalette", "Block" + i.ToString() + "_R", "0"));
					if (myini.IniReadValue("ColorPalette", "Block" + i.ToString() + "_G", "") != "")
						G = Convert.ToByte(myini.IniReadValue("ColorPalette", "Block" + i.ToString() + "_G", "0"));
					if (myini.IniReadValue("ColorPalette", "Block" + i.ToString() + "_B", "") != "")
						B = Convert.ToByte(myini.IniReadValue("ColorPalette", "Block" + i.ToString() + "_B", "0"));
					colorPalette[i] = new byte[] { R, G, B };
				}
				byte[] currentColor = new byte[] { 255, 0, 0 };
				byte R2 = 0, G2 = 0, B2 = 0;
				// Current_R, Current_G and Current_B follow the same rule as the blocks: each
				// absent key leaves its component at 0.
				if (myini.IniReadValue("ColorPalette", "Current_R", "") != "")
					R2 = Convert.ToByte(myini.IniReadValue("ColorPalette", "Current_R", "0"));
				if (myini.IniReadValue("ColorPalette", "Current_G", "") != "")
					G2 = Convert.ToByte(myini.IniReadValue("ColorPalette", "Current_G", "0"));
				if (myini.IniReadValue("ColorPalette", "Current_B", "") != "")
					B2 = Convert.ToByte(myini.IniReadValue("ColorPalette", "Current_B", "0"));
				currentColor = new byte[] { R2, G2, B2 };
				// The palette and current colour are handed over only after every read above has
				// succeeded, so a conversion failure leaves the palette control as it was.
				ColorPalette.InitBlockColor(colorPalette, currentColor);
				ColorPalette.SetSelectionEnable(4, false);
			}

			// Stopped before any list is cleared. ApplyProfile starts it again only when
			// List_PartItem has items, so with no parts it stays stopped after loading.
			StopAllSyncThread();

			// Scratch variables shared by every section below. Each section assigns value_temp
			// from its own read before using it, so no ListString carries over from one section to
			// the next.
			string value_temp = "";
			string[] item_temp;
			string[] items;
			int index_temp;

			//Off
			if (myini.IniReadValue("list_Off", "ListString", "") != "")
				value_temp = myini.IniReadValue("list_Off", "ListString", "");
			else
				value_temp = "";
			// Emptied even when the section or key is missing, so a profile without list_Off
			// leaves the list empty rather than keeping entries from an earlier load.
			list_Off.Clear();
			if (value_temp != "")
			{
				list_Off.Clear();
				// ListString is split on commas only. An empty token between two commas matches
				// only a part whose MainDevice is empty.
				items = value_temp.Split(',');
				for (int i = 0; i < items.Length; i++)
				{
					index_temp = -1;
					// A token with '|' names a device plus a second key, and only the first two
					// fields after Split are used. For example, 'X|3' finds the first part whose
					// MainDevice is X and whose ExtendParameter1 list holds 3 at position 1; a
					// first field containing VID compares Index with 3 instead.
					if (items[i].IndexOf("|") > -1)
					{
						item_temp = items[i].Split('|');
						// Because of &&, the List<int> cast and its [1] access run only for parts
						// whose MainDevice already matches. Only those parts must carry a
						// List<int> with at least two entries, or the lambda throws.
						if (item_temp[0].IndexOf("VID") > -1)//EN007
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
					}
					else
					{
						// A token without '|' maps in one of three ways: SLI to the first part of
						// ItemType S01, ABLdevice to List_PartItem.Count (one past the last
						// position), and anything else to the first part with that MainDevice.
						if (items[i] == "SLI")//SLI Bar
							index_temp = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
						else if (items[i] == "ABLdevice")
							index_temp = MainData.List_PartItem.Count;
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
					}
					// FindIndex gives -1 when nothing matches, so unknown devices are dropped
					// without error. Duplicates are not filtered, so a part named twice is stored
					// twice. The Count stored for ABLdevice passes this test but is skipped by
					// ApplyProfile's range check.
					if (index_temp > -1)
						list_Off.Add(index_temp);
				}
			}

			//NoAnimation
			if (myini.IniReadValue("list_NoAnimation", "ListString", "") != "")
				value_temp = myini.IniReadValue("list_NoAnimation", "ListString", "");
			else
				value_temp = "";
			// Same token rules as list_Off. Each section empties and refills only its own list
			// from its own ListString.
			list_NoAnimation.Clear();
			if (value_temp != "")
			{
				items = value_temp.Split(',');
				for (int i = 0; i < items.Length; i++)
				{
					index_temp = -1;
					if (items[i].IndexOf("|") > -1)
					{
						item_temp = items[i].Split('|');
						if (item_temp[0].IndexOf("VID") > -1)//EN007
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
					}
					else
					{
						if (items[i] == "SLI")//SLI Bar
							index_temp = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
						else if (items[i] == "ABLdevice")
							index_temp = MainData.List_PartItem.Count;
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
					}
					if (index_temp > -1)
						list_NoAnimation.Add(index_temp);
				}
			}
			// Each effect colour component is assigned only when its key is present. An absent key
			// leaves NoAnimation_R, _G or _B as it was before this call rather than resetting it.
			if (myini.IniReadValue("list_NoAnimation", "ColorR", "") != "")
				NoAnimation_R = Convert.ToByte(myini.IniReadValue("list_NoAnimation", "ColorR", "255"));
			if (myini.IniReadValue("list_NoAnimation", "ColorG", "") != "")
				NoAnimation_G = Convert.ToByte(myini.IniReadValue("list_NoAnimation", "ColorG", "0"));
			if (myini.IniReadValue("list_NoAnimation", "ColorB", "") != "")
				NoAnimation_B = Convert.ToByte(myini.IniReadValue("list_NoAnimation", "ColorB", "0"));

			//Breathing
			if (myini.IniReadValue("list_Breathing", "ListString", "") != "")
				value_temp = myini.IniReadValue("list_Breathing", "ListString", "");
			else
				value_temp = "";
			// Breathing follows the same list and colour rules as NoAnimation, with its own
			// ColorR, ColorG and ColorB keys.
			list_Breathing.Clear();
			if (value_temp != "")
			{
				items = value_temp.Split(',');
				for (int i = 0; i < items.Length; i++)
				{
					index_temp = -1;
					if (items[i].IndexOf("|") > -1)
					{
						item_temp = items[i].Split('|');
						if (item_temp[0].IndexOf("VID") > -1)//EN007
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
					}
					else
					{
						if (items[i] == "SLI")//SLI Bar
							index_temp = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
						else if (items[i] == "ABLdevice")
							index_temp = MainData.List_PartItem.Count;
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
					}
					if (index_temp > -1)
						list_Breathing.Add(index_temp);
				}
			}
			// As with NoAnimation, a missing Breathing colour key keeps the earlier component
			// value.
			if (myini.IniReadValue("list_Breathing", "ColorR", "") != "")
				Breathing_R = Convert.ToByte(myini.IniReadValue("list_Breathing", "ColorR", "255"));
			if (myini.IniReadValue("list_Breathing", "ColorG", "") != "")
				Breathing_G = Convert.ToByte(myini.IniReadValue("list_Breathing", "ColorG", "0"));
			if (myini.IniReadValue("list_Breathing", "ColorB", "") != "")
				Breathing_B = Convert.ToByte(myini.IniReadValue("list_Breathing", "ColorB", "0"));

			//Flashing
			if (myini.IniReadValue("list_Flashing", "ListString", "") != "")
				value_temp = myini.IniReadValue("list_Flashing", "ListString", "");
			else
				value_temp = "";
			// Flashing reads a list and then an optional RGB colour in the same way.
			list_Flashing.Clear();
			if (value_temp != "")
			{
				items = value_temp.Split(',');
				for (int i = 0; i < items.Length; i++)
				{
					index_temp = -1;
					if (items[i].IndexOf("|") > -1)
					{
						item_temp = items[i].Split('|');
						if (item_temp[0].IndexOf("VID") > -1)//EN007
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
					}
					else
					{
						if (items[i] == "SLI")//SLI Bar
							index_temp = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
						else if (items[i] == "ABLdevice")
							index_temp = MainData.List_PartItem.Count;
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
					}
					if (index_temp > -1)
						list_Flashing.Add(index_temp);
				}
			}
			if (myini.IniReadValue("list_Flashing", "ColorR", "") != "")
				Flashing_R = Convert.ToByte(myini.IniReadValue("list_Flashing", "ColorR", "255"));
			if (myini.IniReadValue("list_Flashing", "ColorG", "") != "")
				Flashing_G = Convert.ToByte(myini.IniReadValue("list_Flashing", "ColorG", "0"));
			if (myini.IniReadValue("list_Flashing", "ColorB", "") != "")
				Flashing_B = Convert.ToByte(myini.IniReadValue("list_Flashing", "ColorB", "0"));

			//Marquee
			if (myini.IniReadValue("list_Marquee", "ListString", "") != "")
				value_temp = myini.IniReadValue("list_Marquee", "ListString", "");
			else
				value_temp = "";
			// Marquee reads a list and then an optional RGB colour in the same way.
			list_Marquee.Clear();
			if (value_temp != "")
			{
				items = value_temp.Split(',');
				for (int i = 0; i < items.Length; i++)
				{
					index_temp = -1;
					if (items[i].IndexOf("|") > -1)
					{
						item_temp = items[i].Split('|');
						if (item_temp[0].IndexOf("VID") > -1)//EN007
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
					}
					else
					{
						if (items[i] == "SLI")//SLI Bar
							index_temp = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
						else if (items[i] == "ABLdevice")
							index_temp = MainData.List_PartItem.Count;
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
					}
					if (index_temp > -1)
						list_Marquee.Add(index_temp);
				}
			}
			if (myini.IniReadValue("list_Marquee", "ColorR", "") != "")
				Marquee_R = Convert.ToByte(myini.IniReadValue("list_Marquee", "ColorR", "255"));
			if (myini.IniReadValue("list_Marquee", "ColorG", "") != "")
				Marquee_G = Convert.ToByte(myini.IniReadValue("list_Marquee", "ColorG", "0"));
			if (myini.IniReadValue("list_Marquee", "ColorB", "") != "")
				Marquee_B = Convert.ToByte(myini.IniReadValue("list_Marquee", "ColorB", "0"));

			//Rainbow
			if (myini.IniReadValue("list_Rainbow", "ListString", "") != "")
				value_temp = myini.IniReadValue("list_Rainbow", "ListString", "");
			else
				value_temp = "";
			// Rainbow reads only a list and no colour keys, as do ColorShift, Lapped, Sequence,
			// Movie and CPUTemp below.
			list_Rainbow.Clear();
			if (value_temp != "")
			{
				items = value_temp.Split(',');
				for (int i = 0; i < items.Length; i++)
				{
					index_temp = -1;
					if (items[i].IndexOf("|") > -1)
					{
						item_temp = items[i].Split('|');
						if (item_temp[0].IndexOf("VID") > -1)//EN007
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
					}
					else
					{
						if (items[i] == "SLI")//SLI Bar
							index_temp = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
						else if (items[i] == "ABLdevice")
							index_temp = MainData.List_PartItem.Count;
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
					}
					if (index_temp > -1)
						list_Rainbow.Add(index_temp);
				}
			}

			//ColorShift
			if (myini.IniReadValue("list_ColorShift", "ListString", "") != "")
				value_temp = myini.IniReadValue("list_ColorShift", "ListString", "");
			else
				value_temp = "";
			// ColorShift uses the same token rules and has no colour of its own in the profile.
			list_ColorShift.Clear();
			if (value_temp != "")
			{
				items = value_temp.Split(',');
				for (int i = 0; i < items.Length; i++)
				{
					index_temp = -1;
					if (items[i].IndexOf("|") > -1)
					{
						item_temp = items[i].Split('|');
						if (item_temp[0].IndexOf("VID") > -1)//EN007
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
					}
					else
					{
						if (items[i] == "SLI")//SLI Bar
							index_temp = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
						else if (items[i] == "ABLdevice")
							index_temp = MainData.List_PartItem.Count;
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
					}
					if (index_temp > -1)
						list_ColorShift.Add(index_temp);
				}
			}

			//Lapped
			if (myini.IniReadValue("list_Lapped", "ListString", "") != "")
				value_temp = myini.IniReadValue("list_Lapped", "ListString", "");
			else
				value_temp = "";
			// Lapped uses the same token rules and has no colour keys.
			list_Lapped.Clear();
			if (value_temp != "")
			{
				items = value_temp.Split(',');
				for (int i = 0; i < items.Length; i++)
				{
					index_temp = -1;
					if (items[i].IndexOf("|") > -1)
					{
						item_temp = items[i].Split('|');
						if (item_temp[0].IndexOf("VID") > -1)//EN007
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
					}
					else
					{
						if (items[i] == "SLI")//SLI Bar
							index_temp = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
						else if (items[i] == "ABLdevice")
							index_temp = MainData.List_PartItem.Count;
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
					}
					if (index_temp > -1)
						list_Lapped.Add(index_temp);
				}
			}

			//Sequence
			if (myini.IniReadValue("list_Sequence", "ListString", "") != "")
				value_temp = myini.IniReadValue("list_Sequence", "ListString", "");
			else
				value_temp = "";
			// Sequence uses the same token rules and has no colour keys.
			list_Sequence.Clear();
			if (value_temp != "")
			{
				items = value_temp.Split(',');
				for (int i = 0; i < items.Length; i++)
				{
					index_temp = -1;
					if (items[i].IndexOf("|") > -1)
					{
						item_temp = items[i].Split('|');
						if (item_temp[0].IndexOf("VID") > -1)//EN007
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
					}
					else
					{
						if (items[i] == "SLI")//SLI Bar
							index_temp = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
						else if (items[i] == "ABLdevice")
							index_temp = MainData.List_PartItem.Count;
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
					}
					if (index_temp > -1)
						list_Sequence.Add(index_temp);
				}
			}

			//Music
			if (myini.IniReadValue("list_Music", "ListString", "") != "")
				value_temp = myini.IniReadValue("list_Music", "ListString", "");
			else
				value_temp = "";
			// Music reads a list and then an optional RGB colour under list_Music.
			list_Music.Clear();
			if (value_temp != "")
			{
				items = value_temp.Split(',');
				for (int i = 0; i < items.Length; i++)
				{
					index_temp = -1;
					if (items[i].IndexOf("|") > -1)
					{
						item_temp = items[i].Split('|');
						if (item_temp[0].IndexOf("VID") > -1)//EN007
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
					}
					else
					{
						if (items[i] == "SLI")//SLI Bar
							index_temp = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
						else if (items[i] == "ABLdevice")
							index_temp = MainData.List_PartItem.Count;
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
					}
					if (index_temp > -1)
						list_Music.Add(index_temp);
				}
			}
			if (myini.IniReadValue("list_Music", "ColorR", "") != "")
				Music_R = Convert.ToByte(myini.IniReadValue("list_Music", "ColorR", "255"));
			if (myini.IniReadValue("list_Music", "ColorG", "") != "")
				Music_G = Convert.ToByte(myini.IniReadValue("list_Music", "ColorG", "0"));
			if (myini.IniReadValue("list_Music", "ColorB", "") != "")
				Music_B = Convert.ToByte(myini.IniReadValue("list_Music", "ColorB", "0"));

			//Movie
			if (myini.IniReadValue("list_Movie", "ListString", "") != "")
				value_temp = myini.IniReadValue("list_Movie", "ListString", "");
			else
				value_temp = "";
			// Movie uses the same token rules and has no colour keys.
			list_Movie.Clear();
			if (value_temp != "")
			{
				items = value_temp.Split(',');
				for (int i = 0; i < items.Length; i++)
				{
					index_temp = -1;
					if (items[i].IndexOf("|") > -1)
					{
						item_temp = items[i].Split('|');
						if (item_temp[0].IndexOf("VID") > -1)//EN007
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
					}
					else
					{
						if (items[i] == "SLI")//SLI Bar
							index_temp = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
						else if (items[i] == "ABLdevice")
							index_temp = MainData.List_PartItem.Count;
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
					}
					if (index_temp > -1)
						list_Movie.Add(index_temp);
				}
			}

			//CPUTemp
			if (myini.IniReadValue("list_CPUTemp", "ListString", "") != "")
				value_temp = myini.IniReadValue("list_CPUTemp", "ListString", "");
			else
				value_temp = "";
			// CPUTemp is the last list section and has no colour keys.
			list_CPUTemp.Clear();
			if (value_temp != "")
			{
				items = value_temp.Split(',');
				for (int i = 0; i < items.Length; i++)
				{
					index_temp = -1;
					if (items[i].IndexOf("|") > -1)
					{
						item_temp = items[i].Split('|');
						if (item_temp[0].IndexOf("VID") > -1)//EN007
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && x.Index.ToString() == item_temp[1]);
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == item_temp[0] && ((List<int>)x.ExtendParameter1)[1].ToString() == item_temp[1]);
					}
					else
					{
						if (items[i] == "SLI")//SLI Bar
							index_temp = MainData.List_PartItem.FindIndex(x => x.ItemType == "S01");
						else if (items[i] == "ABLdevice")
							index_temp = MainData.List_PartItem.Count;
						else
							index_temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == items[i]);
					}
					if (index_temp > -1)
						list_CPUTemp.Add(index_temp);
				}
			}
			// CurrentStyleIndex is read only for full profiles. If the key is absent it keeps its
			// earlier value, and Convert.ToInt32 throws on a non-integer value.
			if (bProfile)
			{
				if (myini.IniReadValue("AllSyncStyleIndex", "CurrentStyleIndex", "") != "")
					CurrentStyleIndex = Convert.ToInt32(myini.IniReadValue("AllSyncStyleIndex", "CurrentStyleIndex", "1"));
			}
			// Runs after every list has been rebuilt, whether or not bProfile is set.
			ApplyProfile();
		}

		/// <summary>
		/// Turns the rebuilt lists into LED state. Each in-range position in each list of list_All
		/// gets LEDEffect false and adds part Index values to List_SwitchIndex, which is saved with
		/// the all-sync settings when bInited is set. Only LEDEffect false is assigned here, so
		/// parts not listed keep whatever value they had.
		/// </summary>
		private void ApplyProfile()
		{
			// Rebuilt from scratch on each call. Entries are appended as Index followed by a
			// comma, so until trimmed below the string ends in a comma whenever it is not empty.
			List_SwitchIndex = "";
			int list_index = 0;
			foreach (List<int> list_temp in list_All)
			{
				for (int i = 0; i < list_temp.Count; i++)
				{
					// Skips positions outside List_PartItem, such as the Count stored for
					// ABLdevice. This checks only the listed position, not the later positions a
					// graphics card adds.
					if (list_temp[i] >= 0 && list_temp[i] < MainData.List_PartItem.Count)
					{
						// Any listed part whose ItemType contains M0 anywhere switches off every
						// M0 part, in List_PartItem order. Two M0 entries across the lists append
						// the same Index values twice.
						if (MainData.List_PartItem[list_temp[i]].ItemType.IndexOf("M0") > -1)//母板
						{
							foreach (PartItem item in MainData.List_PartItem)
							{
								if (item.ItemType.IndexOf("M0") > -1)
								{
									item.LEDEffect = false;
									List_SwitchIndex = List_SwitchIndex + item.Index.ToString() + ",";
								}
							}
							// Moves on to the next position in the same list, so the V0 and plain
							// branches are not reached for this entry.
							continue;
						}
						else if (MainData.List_PartItem[list_temp[i]].ItemType.IndexOf("V0") > -1)//顯卡含附屬裝置
						{
							MainData.List_PartItem[list_temp[i]].LEDEffect = false;
							List_SwitchIndex = List_SwitchIndex + MainData.List_PartItem[list_temp[i]].Index.ToString() + ",";
							// The devices attached to a graphics card are taken to follow it
							// directly in List_PartItem. For example, a card at position 5 with
							// DeviceName.Count 3 also switches off positions 6 and 7. For each
							// of them, that device's own Index is appended.
							if (MainData.List_PartItem[list_temp[i]].DeviceName.Count > 1)
							{
								// No bounds check here: List_PartItem must hold DeviceName.Count -
								// 1 parts after the card, or the indexer throws.
								for (int j = 1; j < MainData.List_PartItem[list_temp[i]].DeviceName.Count; j++)
								{
									MainData.List_PartItem[list_temp[i] + j].LEDEffect = false;
									List_SwitchIndex = List_SwitchIndex + MainData.List_PartItem[list_temp[i] + j].Index.ToString() + ",";
								}
							}
						}
						else
						{
							// Any other type, including S01 from an SLI token, switches off just
							// the listed part.
							MainData.List_PartItem[list_temp[i]].LEDEffect = false;
							List_SwitchIndex = List_SwitchIndex + MainData.List_PartItem[list_temp[i]].Index.ToString() + ",";
						}
					}
				}
				list_index++;
			}
			// Registry writes and the delay happen only when bInited is set; otherwise only
			// LEDEffect and List_SwitchIndex change.
			if (bInited)
			{
				// Length above 1 means at least one Index was appended. For example, '3,7,'
				// (length 4) becomes '3,7' and is stored as ML_UI_Switch. With nothing listed,
				// ML_UI_Switch is not written and SaveData is not called.
				if (List_SwitchIndex.Length > 1)
				{
					List_SwitchIndex = List_SwitchIndex.Substring(0, List_SwitchIndex.Length - 1);
					MainData.SetRegKey("LED", "ML_UI_Switch", List_SwitchIndex, Microsoft.Win32.RegistryValueKind.String);
					MainData.SaveData(true);
				}
				// These values are written on every call that reaches this block, whether or not
				// any part was switched off, and CurrentPartPage is always set to ALL.
				MainData.SetRegKey("LED", "CurrentAllSyncStyleIndex", CurrentAllSyncStyleIndex.ToString(), Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LED", "CurrentAllSyncR", CurrentAllSyncR.ToString(), Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LED", "CurrentAllSyncG", CurrentAllSyncG.ToString(), Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LED", "CurrentAllSyncB", CurrentAllSyncB.ToString(), Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LED", "CurrentPartPage", "ALL", Microsoft.Win32.RegistryValueKind.String);
				// Blocks the calling thread for AllDelayTime after the registry writes and before
				// the sync thread starts.
				Thread.Sleep(AllDelayTime);
			}
			// With no parts, the thread stopped in LoadProfile stays stopped.
			if (MainData.List_PartItem.Count > 0)
				StartAllSyncThread();
		}
	}
}
