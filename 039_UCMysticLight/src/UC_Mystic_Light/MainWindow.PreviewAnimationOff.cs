/*
 * Switches the selected device's on-screen lighting preview to its off state. The method reads the
 * first entry of tempList and handles one item type as a shortcut. Otherwise it resolves the
 * entry's MainDevice through the comma-separated table DataCenter.List_FileUI_Define and uses the
 * resulting string to pick one or more preview panel fields of the partial MainWindow class. Each
 * chosen panel is null-checked before its SetStyleEffect overload runs, so panels that were never
 * created are skipped. For some keys the choice also depends on DataCenter.PlatformInfo.MKT or on
 * the selected index of ComboBox_Device.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using CS_CommonAPI;
namespace UC_Mystic_Light
{
	public partial class MainWindow : UserControl, IComponentConnector
	{
		/// <summary>
		/// Returns nothing and changes nothing when tempList is empty or when the resolved string
		/// matches no case label. Only tempList[0] drives the dispatch; tempList[1] is read in a
		/// single branch. The calls use several SetStyleEffect shapes: true with two zeros and a
		/// color, the same with a trailing false, a MainDevice string with EnumStyle.Off, and a
		/// two-argument form. Anyone adding a device must use the shape that the panel's own type
		/// offers.
		/// </summary>
		public void SetAnimationOff()
		{
			// Every later step indexes tempList[0], which throws on an empty list. Returning here
			// makes a call made before any device is loaded a no-op.
			if (tempList.Count < 1)
			{
				// The early exit gives the caller no signal, and every panel keeps whatever state
				// it had.
				return;
			}
			// An item of this type bypasses the name lookup and the switch. Only Panel_SLI is
			// updated, and nothing else is touched.
			if (tempList[0].ItemType == "S01")
			{
				// When Panel_SLI is null the method still returns at the next step, so an item of
				// this type never reaches the other panels, even if they exist.
				if (Panel_SLI != null)
				{
					Panel_SLI.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				// This return keeps the lookup loop and the switch from running for such an item.
				return;
			}
			// text starts as the raw device key and is replaced only when the table below maps it.
			// With no match, the switch sees the raw key, so the case labels mix readable names
			// with raw key strings.
			string text = tempList[0].MainDevice;
			// ToArray copies the shared definition list into a new array. The loop then walks that
			// fixed array instead of the collection held by DataCenter.
			string[] list_FileUI_Define = DataCenter.List_FileUI_Define.ToArray();
			// second is reassigned for each entry. After the loop it holds the last split entry
			// examined, but nothing below reads it.
			string[] second;
			// This is a linear search where the first match wins, and each entry is read as
			// "resolved name,device key". Example: with an entry "Name A,KEY1" and a MainDevice of
			// "KEY1", text becomes "Name A". A later entry that also lists "KEY1" is never reached
			// because of the break.
			foreach (string text2 in list_FileUI_Define)
			{
				// Each entry must contain at least one comma. Without one, Split returns a
				// one-element array and reading second[1] on the next line throws
				// IndexOutOfRangeException. Any fields after the second are ignored.
				second = text2.Split(new char[1] { ',' });
				// The string == operator compares ordinally and is case-sensitive, so an entry
				// keyed "key1" does not match a MainDevice of "KEY1".
				if (second[1] == text)
				{
					// Only the local text changes; tempList[0].MainDevice stays as it was. The
					// string-form calls further down pass that original MainDevice to the panels,
					// not the resolved name.
					text = second[0];
					// Stopping at the first hit makes table order significant when two entries
					// share the same device key.
					break;
				}
			}
			// There is no default branch, so any value not listed here falls through and no panel
			// changes. Labels stacked over one body share a single preview panel.
			switch (text)
			{
			// These two labels share one panel. The call passes true, two zeros and the color
			// returned by ColorPalette.GetCurrentRGB, which is read at the moment of the call.
			case "Z370 GAMING PRO CARBON":
			case "Z370 GAMING PRO CARBON AC":
				// Every call in this switch sits behind a null check like this one. A panel field
				// that holds no control turns the branch into a no-op instead of a
				// NullReferenceException.
				if (Panel_7B45_2 != null)
				{
					Panel_7B45_2.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Two labels share Panel_B916_1. Both resolve to one preview, so a change to that
			// panel's behaviour affects both.
			case "Z370 Gaming Infinite X":
			case "Z390 Gaming Infinite X Plus 9":
				if (Panel_B916_1 != null)
				{
					Panel_B916_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// These labels use Panel_B916_Z490, a different field from the one used two cases
			// earlier, so the two groups are previewed separately.
			case "MEG Z490 Infinite X":
			case "MEG Z590 Infinite X":
				if (Panel_B916_Z490 != null)
				{
					Panel_B916_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Three labels resolve to Panel_B915_1, while the next case gives a similar-looking
			// label its own field, Panel_B915_H410.
			case "B360 Gaming Infinite A":
			case "B365 Gaming Infinite A 9":
			case "H310 Gaming Infinite":
				if (Panel_B915_1 != null)
				{
					Panel_B915_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MAG H410 Infinite":
				if (Panel_B915_H410 != null)
				{
					Panel_B915_H410.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Two labels share Panel_B917_1 through the same true, zero, zero and color call.
			case "Z370 Gaming Aegis Ti3":
			case "Z270 Gaming Aegis Ti3":
				if (Panel_B917_1 != null)
				{
					Panel_B917_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// A single label maps to Panel_B918_1; the next case likewise maps one label to
			// Panel_B919_1.
			case "B360 Gaming Aegis 3 8":
				if (Panel_B918_1 != null)
				{
					Panel_B918_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "H310 Gaming Nightblade MI3 8":
				if (Panel_B919_1 != null)
				{
					Panel_B919_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Five labels share Panel_B920_1, the largest group among the named-board cases above.
			case "H310 Gaming Trident3":
			case "MPG H410 Trident 3":
			case "MPG H510 Trident 3":
			case "MPG H610 Trident 3":
			case "MPG H610 Trident 3 13":
				if (Panel_B920_1 != null)
				{
					Panel_B920_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Unlike its neighbours, this case uses an else-if chain, so only the first non-null
			// panel among Panel_B926_1, Panel_B924_B760 and Panel_B924_B760_14th is updated. If
			// Panel_B926_1 exists, the other two stay unchanged even when they also exist.
			case "Trident X":
			case "Trident X Plus":
			case "Trident A Plus":
			case "Trident X 10":
				if (Panel_B926_1 != null)
				{
					Panel_B926_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				else if (Panel_B924_B760 != null)
				{
					Panel_B924_B760.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				else if (Panel_B924_B760_14th != null)
				{
					Panel_B924_B760_14th.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// This label gets Panel_B926_B460 and the next label gets Panel_B926_1_B360. Neither
			// is part of the fallback chain in the case above.
			case "Trident A 10":
				if (Panel_B926_B460 != null)
				{
					Panel_B926_B460.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "Trident A":
				if (Panel_B926_1_B360 != null)
				{
					Panel_B926_1_B360.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "H310 Gaming Infinite S":
			case "MAG H410 Infinite S":
				if (Panel_B928_1 != null)
				{
					Panel_B928_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Six labels share Panel_B929_1. The three labels in the next case go to Panel_B929_2
			// instead, so the group a label sits in decides which of the two panels is shown.
			case "Z390 Prestige P100":
			case "B360 Prestige P100A":
			case "Z490 Creator P100X":
			case "Creator B460 P100A":
			case "Creator Z590 P100X":
			case "Creator B560 P100A":
				if (Panel_B929_1 != null)
				{
					Panel_B929_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "Creator Z690 P100X":
			case "Creator B660 P100A":
			case "Creator B760 P100A":
				if (Panel_B929_2 != null)
				{
					Panel_B929_2.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Four labels resolve to Panel_B931_Z490 with the same four-argument call.
			case "MEG Z490 Aegis Ti5":
			case "MEG Z590 Aegis Ti5":
			case "MEG Z690 Aegis Ti5":
			case "MEG Z790 Aegis Ti5":
				if (Panel_B931_Z490 != null)
				{
					Panel_B931_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Two labels that differ only by a trailing suffix map to separate fields,
			// Panel_B922_1 and Panel_B922_14th.
			case "MEG Z790 Trident X2":
				if (Panel_B922_1 != null)
				{
					Panel_B922_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MEG Z790 Trident X2 14":
				if (Panel_B922_14th != null)
				{
					Panel_B922_14th.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Three labels share Panel_B937_1; the next case maps a single label to Panel_B936_1.
			case "Creator B560 P50":
			case "Creator H610 P50":
			case "Creator H610 P50 13":
				if (Panel_B937_1 != null)
				{
					Panel_B937_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MAG B300 Trident S":
				if (Panel_B936_1 != null)
				{
					Panel_B936_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// From here the labels are board keys with an underscore suffix. Each suffix usually
			// picks its own field, for example Panel_7B22_2_H370 here and Panel_7B22_3_B360 in the
			// next case.
			case "MS-7B22_2":
				if (Panel_7B22_2_H370 != null)
				{
					Panel_7B22_2_H370.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B22_3":
				if (Panel_7B22_3_B360 != null)
				{
					Panel_7B22_3_B360.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// The braces give text3 its own scope inside this case. The panel is updated only when
			// MKT equals none of the three listed values; for those three the case ends with no
			// visible change.
			case "MS-7B53_1":
				{
					// MKT is read once into text3, so all three comparisons test the same value.
					string text3 = DataCenter.PlatformInfo.MKT;
					// The && operators short-circuit. The null check on Panel_7B53_1_B360M is
					// evaluated only after MKT has failed to match all three listed strings.
					if (!(text3 == "B360M PRO-VH") && !(text3 == "B360M FIRE") && !(text3 == "B360M WIND") && Panel_7B53_1_B360M != null)
					{
						Panel_7B53_1_B360M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
					}
					break;
				}
			// Suffixes _1 and _3 of this key map to separate fields, Panel_7B28_1_H310 and
			// Panel_7B28_3_H310.
			case "MS-7B28_1":
				if (Panel_7B28_1_H310 != null)
				{
					Panel_7B28_1_H310.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B28_3":
				if (Panel_7B28_3_H310 != null)
				{
					Panel_7B28_3_H310.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Suffixes _1 and _2 of this key likewise get separate fields, Panel_7B23_1_B360M and
			// Panel_7B23_2_B360M.
			case "MS-7B23_1":
				if (Panel_7B23_1_B360M != null)
				{
					Panel_7B23_1_B360M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B23_2":
				if (Panel_7B23_2_B360M != null)
				{
					Panel_7B23_2_B360M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B24_1":
				if (Panel_7B24_1_B360M != null)
				{
					Panel_7B24_1_B360M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B19_1":
				if (Panel_7B19_1_B360M != null)
				{
					Panel_7B19_1_B360M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B31_1":
				if (Panel_7B31_1_B360I != null)
				{
					Panel_7B31_1_B360I.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B51_1":
				if (Panel_7B51_1_Z390 != null)
				{
					Panel_7B51_1_Z390.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B98_1":
				if (Panel_7B98_1_Z390 != null)
				{
					Panel_7B98_1_Z390.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C00_1":
				if (Panel_7C00_1_Z390M != null)
				{
					Panel_7C00_1_Z390M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C04_1":
				if (Panel_7C04_1_Z390I != null)
				{
					Panel_7C04_1_Z390I.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// The key alone does not fix the panel here; an exact match of MKT selects
			// Panel_7C13_1_H310M_VH. Any other MKT value, including null since string == then
			// yields false, goes to Panel_7C13_1_H310M.
			case "MS-7C13_1":
				// If MKT matches but Panel_7C13_1_H310M_VH is null, nothing is updated. The else
				// branch is not tried as a fallback.
				if (DataCenter.PlatformInfo.MKT == "H310M PRO-VLH PLUS")
				{
					if (Panel_7C13_1_H310M_VH != null)
					{
						Panel_7C13_1_H310M_VH.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
					}
				}
				else if (Panel_7C13_1_H310M != null)
				{
					Panel_7C13_1_H310M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// This follows the same MKT pattern: one exact string selects Panel_7C10_1_H310M_V,
			// and everything else goes to Panel_7C10_1_H310M_D.
			case "MS-7C10_1":
				if (DataCenter.PlatformInfo.MKT == "H310M PRO-V PLUS")
				{
					if (Panel_7C10_1_H310M_V != null)
					{
						Panel_7C10_1_H310M_V.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
					}
				}
				else if (Panel_7C10_1_H310M_D != null)
				{
					Panel_7C10_1_H310M_D.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C01_1":
				if (Panel_7C01_1_H310M != null)
				{
					Panel_7C01_1_H310M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C06_1":
				if (Panel_7C06_1_X299 != null)
				{
					Panel_7C06_1_X299.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C05_1":
				if (Panel_7C05_1_X299M != null)
				{
					Panel_7C05_1_X299M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B16_1":
				if (Panel_7B16_1_B360 != null)
				{
					Panel_7B16_1_B360.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B10_1":
				if (Panel_7B10_1_Z390 != null)
				{
					Panel_7B10_1_Z390.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B12_1":
				if (Panel_7B12_1_Z390 != null)
				{
					Panel_7B12_1_Z390.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Suffixes _1 and _2 of this key use separate fields, Panel_7B17_1_Z390 and
			// Panel_7B17_2_Z390.
			case "MS-7B17_1":
				if (Panel_7B17_1_Z390 != null)
				{
					Panel_7B17_1_Z390.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B17_2":
				if (Panel_7B17_2_Z390 != null)
				{
					Panel_7B17_2_Z390.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B18_1":
				if (Panel_7B18_1_Z390 != null)
				{
					Panel_7B18_1_Z390.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B50_1":
				if (Panel_7B50_1_Z390M != null)
				{
					Panel_7B50_1_Z390M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C70_1":
				if (Panel_7C70_1_Z490 != null)
				{
					Panel_7C70_1_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C71_1":
				if (Panel_7C71_1_Z490 != null)
				{
					Panel_7C71_1_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C73_1":
				if (Panel_7C73_1_Z490 != null)
				{
					Panel_7C73_1_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C75_2":
				if (Panel_7C75_2_Z490 != null)
				{
					Panel_7C75_2_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C76_1":
				if (Panel_7C76_1_Z490M != null)
				{
					Panel_7C76_1_Z490M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C79_1":
				if (Panel_7C79_1_Z490 != null)
				{
					Panel_7C79_1_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C80_1":
				if (Panel_7C80_1_Z490 != null)
				{
					Panel_7C80_1_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C81_1":
				if (Panel_7C81_1_B460 != null)
				{
					Panel_7C81_1_B460.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Both suffixes share Panel_7D03_1_Z590, so the _2 key is previewed with the _1 panel.
			case "MS-7D03_1":
			case "MS-7D03_2":
				if (Panel_7D03_1_Z590 != null)
				{
					Panel_7D03_1_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7D04_1":
				if (Panel_7D04_1_Z590 != null)
				{
					Panel_7D04_1_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Here MKT chooses between Panel_7D06_1_Z590_EK and Panel_7D06_1_Z590. The _2 key in
			// the next case skips the MKT test and uses Panel_7D06_2_Z590.
			case "MS-7D06_1":
				if (DataCenter.PlatformInfo.MKT == "MPG Z590 CARBON EK X")
				{
					if (Panel_7D06_1_Z590_EK != null)
					{
						Panel_7D06_1_Z590_EK.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
					}
				}
				else if (Panel_7D06_1_Z590 != null)
				{
					Panel_7D06_1_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7D06_2":
				if (Panel_7D06_2_Z590 != null)
				{
					Panel_7D06_2_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7D07_1":
				if (Panel_7D07_1_Z590 != null)
				{
					Panel_7D07_1_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7D07_2":
				if (Panel_7D07_2_Z590 != null)
				{
					Panel_7D07_2_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// The three suffixes of this key each have their own field, ending with
			// Panel_7D07_3_Z590.
			case "MS-7D07_3":
				if (Panel_7D07_3_Z590 != null)
				{
					Panel_7D07_3_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Both suffixes resolve to Panel_7D08_1_Z590, the same sharing pattern used for
			// Panel_7D15_1_B560 a few cases later.
			case "MS-7D08_1":
			case "MS-7D08_2":
				if (Panel_7D08_1_Z590 != null)
				{
					Panel_7D08_1_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7D12_1":
				if (Panel_7D12_1_Z590M != null)
				{
					Panel_7D12_1_Z590M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7D15_1":
			case "MS-7D15_2":
				if (Panel_7D15_1_B560 != null)
				{
					Panel_7D15_1_B560.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Four suffixes of this key map one-to-one to four fields; suffixes _3 and _4 use the
			// Max-named panels.
			case "MS-7B79_1":
				if (Panel_7B79_1_X470 != null)
				{
					Panel_7B79_1_X470.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B79_2":
				if (Panel_7B79_2_X470 != null)
				{
					Panel_7B79_2_X470.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B79_3":
				if (Panel_7B79_3_X470_Max != null)
				{
					Panel_7B79_3_X470_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B79_4":
				if (Panel_7B79_4_X470_Max != null)
				{
					Panel_7B79_4_X470_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B77_1":
				if (Panel_7B77_1_X470 != null)
				{
					Panel_7B77_1_X470.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B78_1":
				if (Panel_7B78_1_X470 != null)
				{
					Panel_7B78_1_X470.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B85_1":
				if (Panel_7B85_1_B450 != null)
				{
					Panel_7B85_1_B450.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B92_1":
				if (Panel_7B92_1_X399 != null)
				{
					Panel_7B92_1_X399.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B86_1":
				if (Panel_7B86_1_B450 != null)
				{
					Panel_7B86_1_B450.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Suffix _2 maps to the field Panel_7B86_1_B450_APRO. The field name carries _1, so
			// the suffix in a label does not always match the suffix in its panel's name.
			case "MS-7B86_2":
				if (Panel_7B86_1_B450_APRO != null)
				{
					Panel_7B86_1_B450_APRO.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B86_3":
				if (Panel_7B86_3_B450_Max != null)
				{
					Panel_7B86_3_B450_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B86_4":
				if (Panel_7B86_4_B450_Max != null)
				{
					Panel_7B86_4_B450_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B87_1":
				if (Panel_7B87_1_B450M != null)
				{
					Panel_7B87_1_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7A39_1":
				if (Panel_7A39_1_A320M != null)
				{
					Panel_7A39_1_A320M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7A40_2":
				if (Panel_7A40_2_B450I != null)
				{
					Panel_7A40_2_B450I.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// An exact MKT match selects Panel_7C02_1_B450_Max, and any other value selects
			// Panel_7C02_1_B450.
			case "MS-7C02_1":
				if (DataCenter.PlatformInfo.MKT == "B450 TOMAHAWK MAX")
				{
					if (Panel_7C02_1_B450_Max != null)
					{
						Panel_7C02_1_B450_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
					}
				}
				else if (Panel_7C02_1_B450 != null)
				{
					Panel_7C02_1_B450.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// The _3 key always uses Panel_7C02_1_B450_Max, the same field the _1 key reaches only
			// through its MKT match. A change to that panel therefore affects both paths.
			case "MS-7C02_3":
				if (Panel_7C02_1_B450_Max != null)
				{
					Panel_7C02_1_B450_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// An exact MKT value selects Panel_7B89_1_B450M_Max and any other selects
			// Panel_7B89_1_B450M; the _2 key below has its own field.
			case "MS-7B89_1":
				if (DataCenter.PlatformInfo.MKT == "B450M MORTAR MAX")
				{
					if (Panel_7B89_1_B450M_Max != null)
					{
						Panel_7B89_1_B450M_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
					}
				}
				else if (Panel_7B89_1_B450M != null)
				{
					Panel_7B89_1_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B89_2":
				if (Panel_7B89_2_B450M != null)
				{
					Panel_7B89_2_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B90_1":
				if (Panel_7B90_1_B450M != null)
				{
					Panel_7B90_1_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B90_2":
				if (Panel_7B90_2_B450M != null)
				{
					Panel_7B90_2_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Suffixes _3 through _8 each map to one field. _8 uses the Max-named
			// Panel_7A38_8_B450M_Max.
			case "MS-7A38_3":
				if (Panel_7A38_3_B450M != null)
				{
					Panel_7A38_3_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7A38_4":
				if (Panel_7A38_4_B450M != null)
				{
					Panel_7A38_4_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7A38_5":
				if (Panel_7A38_5_B450M != null)
				{
					Panel_7A38_5_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7A38_6":
				if (Panel_7A38_6_B450M != null)
				{
					Panel_7A38_6_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7A38_7":
				if (Panel_7A38_7_B450M != null)
				{
					Panel_7A38_7_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7A38_8":
				if (Panel_7A38_8_B450M_Max != null)
				{
					Panel_7A38_8_B450M_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// One MKT string picks Panel_7B84_1_A320M; otherwise Panel_7B84_1_B450M is used.
			case "MS-7B84_1":
				if (DataCenter.PlatformInfo.MKT == "A320M PRO-M2")
				{
					if (Panel_7B84_1_A320M != null)
					{
						Panel_7B84_1_A320M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
					}
				}
				else if (Panel_7B84_1_B450M != null)
				{
					Panel_7B84_1_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// A nested switch on MKT gives three outcomes. One string reuses Panel_7B84_1_A320M
			// and another picks Panel_7B84_2_B450M_Max. Any other value, including null, falls to
			// default and Panel_7B84_1_B450M, matching the other outcome of the case above.
			case "MS-7B84_2":
				switch (DataCenter.PlatformInfo.MKT)
				{
				case "A320M PRO-M2 V2":
					if (Panel_7B84_1_A320M != null)
					{
						Panel_7B84_1_A320M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
					}
					// This break ends only the inner switch; control then reaches the outer break
					// after it.
					break;
				case "B450M PRO-M2 MAX":
					if (Panel_7B84_2_B450M_Max != null)
					{
						Panel_7B84_2_B450M_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
					}
					break;
				default:
					if (Panel_7B84_1_B450M != null)
					{
						Panel_7B84_1_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
					}
					break;
				}
				// This outer break leaves the board case once the inner switch on MKT has
				// finished.
				break;
			case "MS-7C34_1":
				if (Panel_7C34_1_X570 != null)
				{
					Panel_7C34_1_X570.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C35_1":
				if (Panel_7C35_1_X570 != null)
				{
					Panel_7C35_1_X570.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C36_1":
				if (Panel_7C36_1_X570 != null)
				{
					Panel_7C36_1_X570.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C37_1":
				if (Panel_7C37_1_X570 != null)
				{
					Panel_7C37_1_X570.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C37_2":
				if (Panel_7C37_2_X570 != null)
				{
					Panel_7C37_2_X570.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7B93_1":
				if (Panel_7B93_1_X570 != null)
				{
					Panel_7B93_1_X570.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C84_1":
				if (Panel_7C84_1_X570 != null)
				{
					Panel_7C84_1_X570.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// This key and the following ones map one label to one field each. The _1 and _2
			// suffixes of the last key differ in the same way.
			case "MS-7D50_1":
				if (Panel_7D50_1_X570S != null)
				{
					Panel_7D50_1_X570S.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7D52_1":
				if (Panel_7D52_1_X570S != null)
				{
					Panel_7D52_1_X570S.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7D53_1":
				if (Panel_7D53_1_X570S != null)
				{
					Panel_7D53_1_X570S.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7D54_1":
				if (Panel_7D54_1_X570S != null)
				{
					Panel_7D54_1_X570S.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7D54_2":
				if (Panel_7D54_2_X570S != null)
				{
					Panel_7D54_2_X570S.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C59_1":
				if (Panel_7C59_1_X590 != null)
				{
					Panel_7C59_1_X590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C90_1":
				if (Panel_7C90_1_B550 != null)
				{
					Panel_7C90_1_B550.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C91_1":
				if (Panel_7C91_1_B550 != null)
				{
					Panel_7C91_1_B550.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "MS-7C91_2":
				if (Panel_7C91_2_B550 != null)
				{
					Panel_7C91_2_B550.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Suffixes _1 and _4 share Panel_7C56_1_B550.
			case "MS-7C56_1":
			case "MS-7C56_4":
				if (Panel_7C56_1_B550 != null)
				{
					Panel_7C56_1_B550.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Both panels are tried independently, so either, both or neither may be updated,
			// depending on which fields hold a control.
			case "VID_1462&PID_1562":
				if (Panel_NB_1562 != null)
				{
					Panel_NB_1562.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				if (Panel_NB_17Lx != null)
				{
					Panel_NB_17Lx.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// In this group of raw key labels, both the front and the back panel get the
			// five-argument call ending in false. Each panel has its own null check.
			case "10DE1B0636601462":
			case "10DE1B0636611462":
			case "10DE1B0636621462":
			case "10DE1B0636641462":
				if (Panel_1080Ti_Lightning_Front != null)
				{
					Panel_1080Ti_Lightning_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				if (Panel_1080Ti_Lightning_Back != null)
				{
					Panel_1080Ti_Lightning_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// In this group the two calls differ. The front panel gets the four-argument form
			// without false, and the back panel gets the five-argument form with false.
			case "10DE1B06360B1462":
			case "10DE1B06360C1462":
			case "10DE1B06360D1462":
				if (Panel_1080Ti_TRIO_Front != null)
				{
					Panel_1080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				if (Panel_1080Ti_TRIO_Back != null)
				{
					Panel_1080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// Thirteen labels share one pair of panels. The back panel is updated before the
			// front, each behind its own guard.
			case "10DE1E07371E1462":
			case "10DE1E0737151462":
			case "10DE1E0737161462":
			case "10DE1E8737261462":
			case "10DE1E8737271462":
			case "10DE1E82372E1462":
			case "10DE1E81C7241462":
			case "10DE1E81C7251462":
			case "10DE1E84C7261462":
			case "10DE1E84C7271462":
			case "10DE1E8437B61462":
			case "10DE1E8137B91462":
			case "10DE1E8137BA1462":
				if (Panel_2080Ti_TRIO_Back != null)
				{
					Panel_2080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				if (Panel_2080Ti_TRIO_Front != null)
				{
					Panel_2080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE1E0737701462":
			case "10DE1E0737711462":
			case "10DE1E0737721462":
				if (Panel_2080Ti_LIGNTNING != null)
				{
					Panel_2080Ti_LIGNTNING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// Seven labels share Panel_2080Ti_DUKE, updated with the trailing-false form.
			case "10DE1E0437101462":
			case "10DE1E0737101462":
			case "10DE1E07371B1462":
			case "10DE1E8737211462":
			case "10DE1E8237211462":
			case "10DE1E84C7281462":
			case "10DE1F0737301462":
				if (Panel_2080Ti_DUKE != null)
				{
					Panel_2080Ti_DUKE.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE1E0737171462":
			case "10DE1E0737191462":
				if (Panel_2080Ti_SEA != null)
				{
					Panel_2080Ti_SEA.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE1E8737281462":
			case "10DE1E07C72E1462":
			case "10DE1E87372A1462":
			case "10DE1E81C72E1462":
			case "10DE1E81C72F1462":
				if (Panel_2080_SEA != null)
				{
					Panel_2080_SEA.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// Twelve labels share the Panel_2080Ti_GAMING_Back and Panel_2080Ti_GAMING_Front pair.
			case "10DE1F0737321462":
			case "10DE1F0737331462":
			case "10DE1F0237331462":
			case "10DE1F02C7501462":
			case "10DE1F0837381462":
			case "10DE1F0837391462":
			case "10DE1E84373E1462":
			case "10DE1E84373F1462":
			case "10DE1E89373E1462":
			case "10DE1E89373F1462":
			case "10DE1F08373E1462":
			case "10DE1F08373F1462":
				if (Panel_2080Ti_GAMING_Back != null)
				{
					Panel_2080Ti_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				if (Panel_2080Ti_GAMING_Front != null)
				{
					Panel_2080Ti_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE1F0737341462":
			case "10DE1F02C7511462":
			case "10DE1F0237341462":
			case "10DE1F06C7541462":
			case "10DE1E84C7301462":
				if (Panel_2080Ti_ARMOR_Back != null)
				{
					Panel_2080Ti_ARMOR_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// Fourteen labels share the single field Panel_2060_GAMING.
			case "10DE1F0837521462":
			case "10DE1F0837531462":
			case "10DE1F0837541462":
			case "10DE1E8937521462":
			case "10DE1E8937541462":
			case "10DE2182375A1462":
			case "10DE2182375B1462":
			case "10DE2182375C1462":
			case "10DE218437901462":
			case "10DE218437911462":
			case "10DE1F06C7521462":
			case "10DE1F06C7531462":
			case "10DE21C4C7581462":
			case "10DE21C4C7591462":
				if (Panel_2060_GAMING != null)
				{
					Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE1F8238701462":
			case "10DE1F8238711462":
			case "10DE1F8238001462":
			case "10DE1F8238011462":
			case "10DE218738501462":
			case "10DE218738511462":
			case "10DE218838501462":
			case "10DE218838511462":
				if (Panel_TU117 != null)
				{
					Panel_TU117.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// These two labels call Panel_NV_Public without the trailing false, unlike most of the
			// neighbouring key cases.
			case "10DE1E0712A410DE":
			case "10DE1E8712A610DE":
				if (Panel_NV_Public != null)
				{
					Panel_NV_Public.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			case "1002731F38161462":
			case "1002731F38171462":
			case "1002731F38181462":
			case "1002731F38191462":
			case "1002734038201462":
			case "1002734038211462":
			case "1002731FC8101462":
			case "1002731FC8111462":
				if (Panel_5700_GAMING_Back != null)
				{
					Panel_5700_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE220638821462":
			case "10DE220638831462":
				if (Panel_3080_TRIO_Back != null)
				{
					Panel_3080_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				if (Panel_3080_TRIO_Front != null)
				{
					Panel_3080_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// Nine labels use the Panel_3080_TRIO_Suprim_Back and Panel_3080_TRIO_Suprim_Front
			// pair.
			case "10DE220438861462":
			case "10DE220438821462":
			case "10DE220438831462":
			case "10DE220638971462":
			case "10DE220638941462":
			case "10DE220638951462":
			case "10DE221638971462":
			case "10DE221638941462":
			case "10DE221638951462":
				if (Panel_3080_TRIO_Suprim_Back != null)
				{
					Panel_3080_TRIO_Suprim_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				if (Panel_3080_TRIO_Suprim_Front != null)
				{
					Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE220350901462":
				if (Panel_3090_TRIO_Suprim16Pin_Back != null)
				{
					Panel_3090_TRIO_Suprim16Pin_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				if (Panel_3090_TRIO_Suprim16Pin_Front != null)
				{
					Panel_3090_TRIO_Suprim16Pin_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// This group pairs Panel_3080_TRIO_Suprim_Back2 with Panel_3080_TRIO_Suprim_Front. The
			// front field is shared with the earlier Suprim group, and only the back field
			// differs.
			case "10DE248439011462":
			case "10DE248439021462":
			case "10DE2484390C1462":
			case "10DE249439011462":
			case "10DE249439021462":
			case "10DE248250511462":
			case "10DE220538881462":
			case "10DE220538891462":
			case "10DE220838971462":
				if (Panel_3080_TRIO_Suprim_Back2 != null)
				{
					Panel_3080_TRIO_Suprim_Back2.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				if (Panel_3080_TRIO_Suprim_Front != null)
				{
					Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// Only a front panel, Panel_3080_TRIO_ND_Front, is updated for these twenty-six
			// labels.
			case "10DE220438841462":
			case "10DE220438851462":
			case "10DE220638841462":
			case "10DE220638851462":
			case "10DE220638921462":
			case "10DE220638931462":
			case "10DE2216389B1462":
			case "10DE221638921462":
			case "10DE221638931462":
			case "10DE248250521462":
			case "10DE248439031462":
			case "10DE248439041462":
			case "10DE249439031462":
			case "10DE249439041462":
			case "10DE248639031462":
			case "10DE248639041462":
			case "10DE249639031462":
			case "10DE249639041462":
			case "10DE220538841462":
			case "10DE220538851462":
			case "10DE250339031462":
			case "10DE250339041462":
			case "10DE250439031462":
			case "10DE250439041462":
			case "10DE2206389B1462":
			case "10DE2208389B1462":
				if (Panel_3080_TRIO_ND_Front != null)
				{
					Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE220350911462":
				if (Panel_3090_TRIO_ND16Pin_Front != null)
				{
					Panel_3090_TRIO_ND16Pin_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// Twelve labels share Panel_3080_TRIO_NB_Front. Being listed here is all that decides
			// the panel, whatever the label's leading characters.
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
				if (Panel_3080_TRIO_NB_Front != null)
				{
					Panel_3080_TRIO_NB_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE2507C9791462":
				if (Panel_3080_TRIO_NB_N3_Front != null)
				{
					Panel_3080_TRIO_NB_N3_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// From here most labels map to exactly one field, each with the trailing-false call.
			case "10DE268451041462":
				if (Panel_4000_AD103_SUPRIM_LC_MS01 != null)
				{
					Panel_4000_AD103_SUPRIM_LC_MS01.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE268451021462":
				if (Panel_4000_AD103_SUPRIM_MS11 != null)
				{
					Panel_4000_AD103_SUPRIM_MS11.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE268451031462":
				if (Panel_4000_AD103_GAMING_TRIO_MS21 != null)
				{
					Panel_4000_AD103_GAMING_TRIO_MS21.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE270451151462":
				if (Panel_4000_AD103_GAMING_TRIO_W_MS21 != null)
				{
					Panel_4000_AD103_GAMING_TRIO_W_MS21.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE280351521462":
				if (Panel_4000_AD106_GAMING_MS21 != null)
				{
					Panel_4000_AD106_GAMING_MS21.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE2782E1301462":
				if (Panel_4000_AD104_GAMING_TRIO_MS21 != null)
				{
					Panel_4000_AD104_GAMING_TRIO_MS21.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE288251601462":
				if (Panel_4000_AD107_GAMING_TF_MS51 != null)
				{
					Panel_4000_AD107_GAMING_TF_MS51.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE2786E1311462":
				if (Panel_4000_AD107_GAMING_SLIM_W_MS51 != null)
				{
					Panel_4000_AD107_GAMING_SLIM_W_MS51.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE2705E1331462":
				if (Panel_4000_Stalker_MS51 != null)
				{
					Panel_4000_Stalker_MS51.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE280351581462":
				if (Panel_4000_MH20_MS51 != null)
				{
					Panel_4000_MH20_MS51.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE268451061462":
				if (Panel_4000_AD103_TRIO_MS31 != null)
				{
					Panel_4000_AD103_TRIO_MS31.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// This single label updates two panels, back then front, each null-checked on its own.
			case "10DE268451051462":
				if (Panel_4000_AD103_TRIO_MS41_Back != null)
				{
					Panel_4000_AD103_TRIO_MS41_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				if (Panel_4000_AD103_TRIO_MS41_Front != null)
				{
					Panel_4000_AD103_TRIO_MS41_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE288251641462":
				if (Panel_4000_Green_GAMING_TF_MS61 != null)
				{
					Panel_4000_Green_GAMING_TF_MS61.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE288251651462":
				if (Panel_4000_GAMING_MLG_MS61 != null)
				{
					Panel_4000_GAMING_MLG_MS61.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE2783E1341462":
				if (Panel_4000_GAMING_SLIM_MLG_MS61 != null)
				{
					Panel_4000_GAMING_SLIM_MLG_MS61.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE2684510B1462":
				if (Panel_4000_AD107_GAMING_SLIM_MS71 != null)
				{
					Panel_4000_AD107_GAMING_SLIM_MS71.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE2783E13F1462":
				if (Panel_4000_WOW_HERO_MS51 != null)
				{
					Panel_4000_WOW_HERO_MS51.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE278351C01462":
				if (Panel_4000_WUKONG_MS51 != null)
				{
					Panel_4000_WUKONG_MS51.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE2704511A1462":
				if (Panel_4000_AD107_GAMING_SLIM_W_MS71 != null)
				{
					Panel_4000_AD107_GAMING_SLIM_W_MS71.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// Two labels share Panel_4000_DUKE, while the label in the next case has a separate
			// Panel_4070_DUKE.
			case "10DE2882180110DE":
			case "10DE288281271462":
				if (Panel_4000_DUKE != null)
				{
					Panel_4000_DUKE.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "10DE278381271462":
				if (Panel_4070_DUKE != null)
				{
					Panel_4070_DUKE.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// The label is matched literally, like every other, and selects
			// Panel_AMD_7000_RADEON_MS21.
			case "10027000fake1462":
				if (Panel_AMD_7000_RADEON_MS21 != null)
				{
					Panel_AMD_7000_RADEON_MS21.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "1002744C52001462":
				if (Panel_7000_RADEON_X3_MS21 != null)
				{
					Panel_7000_RADEON_X3_MS21.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "100273BF39511462":
			case "100273BF39521462":
			case "100273AF39551462":
			case "100273BF39531462":
			case "100273BF39611462":
			case "100273BF39621462":
				if (Panel_6800_TRIO_ND_Front != null)
				{
					Panel_6800_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "100273FF50201462":
				if (Panel_P120_GAMING_Front != null)
				{
					Panel_P120_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// The call shape changes here. The panel receives the original tempList[0].MainDevice
			// rather than the resolved text, EnumStyle.Off, and the current color.
			case "VID_0D22&PID_0B80":
				if (Panel_GK80 != null)
				{
					Panel_GK80.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "VID_0DB0&PID_0B60":
				if (Panel_GK60 != null)
				{
					Panel_GK60.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "VID_0DB0&PID_0B30":
				if (Panel_GK30 != null)
				{
					Panel_GK30.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			// This panel and the ones in the following cases add a trailing false to the string
			// form. Panel_GK80, Panel_GK60 and Panel_GK30 above use the three-argument version.
			case "VID_0DB0&PID_0B5A":
				if (Panel_GK50LP != null)
				{
					Panel_GK50LP.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// ComboBox_Device.SelectedIndex picks the panel. Index 0 updates Panel_GK41 from
			// tempList[0], and index 1 updates Panel_GK41_Side from tempList[1]; any other index
			// updates nothing.
			case "VID_0DB0&PID_0B41":
				if (Panel_GK41 != null && ComboBox_Device.SelectedIndex.Equals(0))
				{
					Panel_GK41.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				// This branch needs tempList to hold at least two items. With index 1 selected and
				// only one item, reading tempList[1] throws ArgumentOutOfRangeException.
				if (Panel_GK41_Side != null && ComboBox_Device.SelectedIndex.Equals(1))
				{
					Panel_GK41_Side.SetStyleEffect(tempList[1].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// Only index 0 updates Panel_GK41Lite. Any other selection, including -1 for no
			// selection, leaves it unchanged; the next case treats Panel_GK41Stalker the same way.
			case "VID_0DB0&PID_0B4A":
				if (Panel_GK41Lite != null && ComboBox_Device.SelectedIndex.Equals(0))
				{
					Panel_GK41Lite.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_0DB0&PID_3C16":
				if (Panel_GK41Stalker != null && ComboBox_Device.SelectedIndex.Equals(0))
				{
					Panel_GK41Stalker.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_0DB0&PID_0B5B":
				if (Panel_GK50ELITE != null)
				{
					Panel_GK50ELITE.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_0DB0&PID_0B5C":
				if (Panel_GK50LP_TKL != null)
				{
					Panel_GK50LP_TKL.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_0DB0&PID_0B5D":
				if (Panel_GK50ELITE_TKL != null)
				{
					Panel_GK50ELITE_TKL.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_0DB0&PID_0B7A":
				if (Panel_GK71 != null)
				{
					Panel_GK71.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_0DB0&PID_CBB6":
				if (Panel_STRIKE600 != null)
				{
					Panel_STRIKE600.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// Five labels share Panel_GM, which takes the true, zero, zero and color call rather
			// than the string form used by the cases around it.
			case "VID_0D22&PID_0D60":
			case "VID_0D22&PID_0D7A":
			case "VID_0D22&PID_0D7B":
			case "VID_0D22&PID_0D7C":
			case "VID_0D22&PID_0D70":
				if (Panel_GM != null)
				{
					Panel_GM.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
				}
				break;
			// Panel_GM50, Panel_GM08 and Panel_DM07 use the three-argument string form. The cases
			// that follow add false.
			case "VID_0DB0&PID_0D50":
				if (Panel_GM50 != null)
				{
					Panel_GM50.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "VID_0DB0&PID_0D08":
				if (Panel_GM08 != null)
				{
					Panel_GM08.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "VID_0DB0&PID_CD07":
				if (Panel_DM07 != null)
				{
					Panel_DM07.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "VID_0DB0&PID_0D11":
				if (Panel_GM11 != null)
				{
					Panel_GM11.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_0DB0&PID_0D30":
				if (Panel_GM30 != null)
				{
					Panel_GM30.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_0DB0&PID_0D2E":
				if (Panel_GM20ELITE != null)
				{
					Panel_GM20ELITE.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_0DB0&PID_0D31":
				if (Panel_GM31 != null)
				{
					Panel_GM31.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_0DB0&PID_0D3B":
				if (Panel_GM31W != null)
				{
					Panel_GM31W.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_0DB0&PID_0D41":
				if (Panel_GM41 != null)
				{
					Panel_GM41.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_0DB0&PID_0D4B":
				if (Panel_GM41W != null)
				{
					Panel_GM41W.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_0DB0&PID_0D51":
				if (Panel_GM51 != null)
				{
					Panel_GM51.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_0DB0&PID_0D5B":
				if (Panel_GM51W != null)
				{
					Panel_GM51W.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// This case and the next do not force EnumStyle.Off or the palette color. They pass
			// the item's stored style tempList[0].Style[tempList[0].StyleSelectIndex], its
			// RGBValue and its RGBMode, so StyleSelectIndex must be a valid index into Style.
			case "VID_0DB0&PID_87CF":
				if (Panel_VERSA300Elite != null)
				{
					Panel_VERSA300Elite.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
				}
				break;
			// This follows the same stored-value pattern as the previous case: nothing here reads
			// ColorPalette.GetCurrentRGB.
			case "VID_0DB0&PID_BB4B":
				if (Panel_VERSA_WIRELESS_MLG_EDITION != null)
				{
					Panel_VERSA_WIRELESS_MLG_EDITION.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
				}
				break;
			// Readable labels such as this reach the switch either directly as MainDevice or by
			// renaming through the table. Each maps to one field through the three-argument string
			// form.
			case "HyperX Predator DDR4 RGB":
				if (Panel_DRAM_Predator != null)
				{
					Panel_DRAM_Predator.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "HyperX Fury DDR4 RGB":
				if (Panel_DRAM_Fury != null)
				{
					Panel_DRAM_Fury.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "Kingston Fury Beast DDR4 RGB":
				if (Panel_DRAM_Fury_BEAST != null)
				{
					Panel_DRAM_Fury_BEAST.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "Kingston Fury Renegade DDR4 RGB":
				if (Panel_DRAM_Fury_RENEGADE != null)
				{
					Panel_DRAM_Fury_RENEGADE.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "GAMER Aurora Vision":
				if (Panel_DRAM_GAMER_Aurora != null)
				{
					Panel_DRAM_GAMER_Aurora.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "PATRIOT VIPER RGB":
				if (Panel_DRAM_PATRIOT != null)
				{
					Panel_DRAM_PATRIOT.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "VID_0D22&PID_2871":
				if (Panel_GH != null)
				{
					Panel_GH.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "VID_0DB0&PID_0750":
				if (Panel_GH50 != null)
				{
					Panel_GH50.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			// Panel_FrozrXL, Panel_TORX_Fan and Panel_CPUCooler below each take the three-argument
			// string form with EnumStyle.Off.
			case "VID_1FC9&PID_000B":
				if (Panel_FrozrXL != null)
				{
					Panel_FrozrXL.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "VID_0DB0&PID_0537":
				if (Panel_TORX_Fan != null)
				{
					Panel_TORX_Fan.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "VID_0DB0&PID_48D1":
				if (Panel_CPUCooler != null)
				{
					Panel_CPUCooler.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			// Both panels get the three-argument form. The next two cases update their back and
			// front pairs with the form that ends in false.
			case "VID_1038&PID_1126":
				if (Panel_MPG27CQ_Back != null)
				{
					Panel_MPG27CQ_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MPG27CQ_Front != null)
				{
					Panel_MPG27CQ_Front.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			case "VID_1038&PID_1128":
				if (Panel_MPG34_Back != null)
				{
					Panel_MPG34_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				if (Panel_MPG34_Front != null)
				{
					Panel_MPG34_Front.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			case "VID_1038&PID_1136":
				if (Panel_MEG38_Back != null)
				{
					Panel_MEG38_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				if (Panel_MEG38_Front != null)
				{
					Panel_MEG38_Front.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// One key covers twenty-eight back panel fields, each checked and updated
			// independently. Every field that holds a control receives the same MainDevice and
			// EnumStyle.Off, and null fields are skipped. A new panel for this key needs another
			// guarded call in this chain.
			case "VID_1462&PID_3FA4":
				if (Panel_MAG27CQ_Back != null)
				{
					Panel_MAG27CQ_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MAG32_Back != null)
				{
					Panel_MAG32_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_NXG25_Back != null)
				{
					Panel_NXG25_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_NXG253_Back != null)
				{
					Panel_NXG253_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MAG272R_Back != null)
				{
					Panel_MAG272R_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MAG272CR_Back != null)
				{
					Panel_MAG272CR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_Creator32_Back != null)
				{
					Panel_Creator32_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MAG271R_Back != null)
				{
					Panel_MAG271R_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MAG301CR_Back != null)
				{
					Panel_MAG301CR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MAG251RX_Back != null)
				{
					Panel_MAG251RX_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MAG270CR_Back != null)
				{
					Panel_MAG270CR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MAG271VCR_Back != null)
				{
					Panel_MAG271VCR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MPG343CQR_Back != null)
				{
					Panel_MPG343CQR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MPG321QRF_Back != null)
				{
					Panel_MPG321QRF_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MAG275R_Back != null)
				{
					Panel_MAG275R_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_AG321CR_Back != null)
				{
					Panel_AG321CR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MPG273CQR_Back != null)
				{
					Panel_MPG273CQR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MPG323CQR_Back != null)
				{
					Panel_MPG323CQR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MAG301RF_Back != null)
				{
					Panel_MAG301RF_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MPG341QR_Back != null)
				{
					Panel_MPG341QR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MAG321QR_Back != null)
				{
					Panel_MAG321QR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MAG273CQR_Back != null)
				{
					Panel_MAG273CQR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MAG401QR_Back != null)
				{
					Panel_MAG401QR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MEG342C_Back != null)
				{
					Panel_MEG342C_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MAG325CQRF_Back != null)
				{
					Panel_MAG325CQRF_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MPG271QRX_Back != null)
				{
					Panel_MPG271QRX_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MPG274URF_Back != null)
				{
					Panel_MPG274URF_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				if (Panel_MPG321URX_Back != null)
				{
					Panel_MPG321URX_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
				}
				break;
			// Panel_905D takes the string form with a trailing false.
			case "VID_1462&PID_905D":
				if (Panel_905D != null)
				{
					Panel_905D.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
				}
				break;
			// The last case uses a two-argument overload: zero and the current color, with no
			// device string.
			case "GRAXE66":
				if (Panel_GRAXE66 != null)
				{
					Panel_GRAXE66.SetStyleEffect(0, ColorPalette.GetCurrentRGB);
				}
				break;
			}
		}
	}
}
