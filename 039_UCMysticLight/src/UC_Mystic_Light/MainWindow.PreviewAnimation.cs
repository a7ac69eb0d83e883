/*
 * Refreshes the lighting preview for the active item by passing the chosen style, part and colour
 * to the matching preview panel. SetAnimation returns early while bInited is false or when
 * CurrentStyleIndex is past the end of tempList[0].Style. Items of type "S01" go straight to
 * Panel_SLI. Any other item's MainDevice is first translated through List_FileUI_Define, and the
 * result drives one large switch whose cases call SetStyleEffect on one or more panel fields,
 * skipping any that are null. All inputs are read from shared window state at call time (tempList,
 * CurrentPartIndex, CurrentStyleIndex, the select-all check box and the colour palettes), so the
 * preview only follows a change to them when the method runs again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using static UC_Mystic_Light.DataCenter;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {

        /// <summary>
        /// Sends the current style selection to the preview panel for the active item. It returns
        /// nothing; its only effect is the SetStyleEffect call, or calls, it makes. The item comes
        /// from tempList[0], the style from CurrentStyleIndex, the part from CurrentPartIndex, the
        /// colour from ColorPalette.GetCurrentRGB, and sometimes a rainbow flag. Because it reads
        /// these at call time, it must run again after any of them changes for the preview to
        /// follow.
        /// </summary>
        public void SetAnimation()
        {

            // While bInited is false nothing below runs, so tempList, the palettes and the panel
            // fields are not read at all. An early call simply does nothing.
            if (bInited == false)
            {
                return;
            }

            // Rejects a style index past the end of the first item's Style list. With Style.Count
            // of 4, indices 0 to 3 go on and 4 returns here. An empty Style list returns for every
            // index. Many device-based calls below index Style[CurrentStyleIndex] directly and
            // depend on this upper bound. tempList must hold at least one entry, because
            // tempList[0] is read without a count check.
            if (CurrentStyleIndex >= tempList[0].Style.Count)
            {

                return;
            }

            // Items whose ItemType is exactly "S01" skip the name translation and the switch, and
            // update Panel_SLI alone. The comparison is case-sensitive.
            if (tempList[0].ItemType == "S01")
            {
                // This is the index-based call shape used by many cases below: the select-all
                // flag, the part index relative to the item, the style index and the current
                // colour. IsChecked.Value throws InvalidOperationException when the check box
                // reports null, so the check box must be checked or unchecked when this runs.
                if (Panel_SLI != null)
                    Panel_SLI.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
            }

            else
            {
                // str starts as the raw MainDevice and may be replaced by a translated key in the
                // loop below. The switch then matches on whatever str holds after the loop.
                string str = tempList[0].MainDevice;



                // Each entry of List_FileUI_Define is a comma-separated record. The loop looks for
                // the first record whose second field equals the device string. The scan is linear
                // and stops at the first hit, so when two records share a second field, the
                // earlier one decides the key.
                foreach (string item in List_FileUI_Define)
                {
                    // Every entry must contain at least one comma, because strmodle[1] is read
                    // next. An entry with no comma makes that read throw IndexOutOfRangeException.
                    // Fields after the second are ignored.
                    string[] strmodle = item.Split(new char[1] { ',' });

                    // The match is exact and case-sensitive, with no trimming. A second field
                    // carrying a leading or trailing space will never equal MainDevice.
                    if (strmodle[1] == str)
                    {
                        // Worked case: for the entry "A,B" and a MainDevice of "B", str becomes
                        // "A". When no entry matches, str keeps the raw MainDevice. So case labels
                        // below can match either a translated first field or an untranslated
                        // device string.
                        str = strmodle[0];

                        // Leaving the loop here stops str from being translated a second time.
                        // Without it, a later record whose second field equals the new value would
                        // replace it again.
                        break;
                    }
                }



                // Dispatch on the resolved key. There is no default branch, so a key that matches
                // no label leaves every panel untouched. Each call is guarded by a null test on
                // its panel field, so a case whose panel field is unset also has no effect. The
                // argument shapes are: index-based (select-all flag, part offset, style index,
                // colour); the same with a trailing boolean; and device-based, which passes
                // tempList[0].MainDevice and the selected Style entry.
                switch (str)
                {
                    // Both labels reach Panel_7B45_2. The part argument is CurrentPartIndex minus
                    // tempList[0].Index. With CurrentPartIndex 7 and Index 5 the panel receives
                    // part 2; with equal values it receives part 0. The subtraction is not
                    // clamped, so a CurrentPartIndex below Index arrives as a negative number.
                    case "Z370 GAMING PRO CARBON":
                    case "Z370 GAMING PRO CARBON AC":
                        {
                            if (Panel_7B45_2 != null)
                                Panel_7B45_2.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Two labels share Panel_B916_1. The style index passed is the raw
                    // CurrentStyleIndex, whose upper bound was checked against
                    // tempList[0].Style.Count at the top.
                    case "Z370 Gaming Infinite X":
                    case "Z390 Gaming Infinite X Plus 9":
                        {
                            if (Panel_B916_1 != null)
                                Panel_B916_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Panel_B916_Z490 is a separate field from Panel_B916_1 above, so these two
                    // labels update only this panel and never the group before it.
                    case "MEG Z490 Infinite X":
                    case "MEG Z590 Infinite X":
                        {
                            if (Panel_B916_Z490 != null)
                                Panel_B916_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Three labels fall into one block that updates Panel_B915_1 with the
                    // index-based arguments.
                    case "B360 Gaming Infinite A":
                    case "B365 Gaming Infinite A 9":
                    case "H310 Gaming Infinite":
                        {
                            if (Panel_B915_1 != null)
                                Panel_B915_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // This single label has its own field, Panel_B915_H410, apart from the
                    // three-label Panel_B915_1 group just above.
                    case "MAG H410 Infinite":
                        {
                            if (Panel_B915_H410 != null)
                                Panel_B915_H410.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Panel_B917_1 serves both labels. If that field is null, the case ends with
                    // no call.
                    case "Z270 Gaming Aegis Ti3":
                    case "Z370 Gaming Aegis Ti3":
                        {
                            if (Panel_B917_1 != null)
                                Panel_B917_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // One label, one panel: Panel_B918_1 receives the select-all flag, relative
                    // part, style index and colour.
                    case "B360 Gaming Aegis 3 8":
                        {
                            if (Panel_B918_1 != null)
                                Panel_B918_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Only this exact key reaches Panel_B919_1. No other label in the switch calls
                    // it.
                    case "H310 Gaming Nightblade MI3 8":
                        {
                            if (Panel_B919_1 != null)
                                Panel_B919_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Five labels converge on Panel_B920_1. Because C# case labels must be
                    // distinct constants, each of the five strings appears nowhere else in this
                    // switch.
                    case "H310 Gaming Trident3":
                    case "MPG H410 Trident 3":
                    case "MPG H510 Trident 3":
                    case "MPG H610 Trident 3":
                    case "MPG H610 Trident 3 13":
                        {
                            if (Panel_B920_1 != null)
                                Panel_B920_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Four labels share an if/else-if chain over three panel fields. Only the
                    // first non-null field, in the order Panel_B926_1, Panel_B924_B760,
                    // Panel_B924_B760_14th, is called. If Panel_B926_1 is set, the other two are
                    // never updated, even when they are also non-null.
                    case "Trident X":
                    case "Trident X Plus":
                    case "Trident A Plus":
                    case "Trident X 10":
                        {
                            if (Panel_B926_1 != null)
                            {
                                Panel_B926_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);

                            }
                            else if (Panel_B924_B760 != null)
                            {
                                // Reached only when Panel_B926_1 is null and Panel_B924_B760 is
                                // not.
                                Panel_B924_B760.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);

                            }
                            else if (Panel_B924_B760_14th != null)
                            {
                                // Reached only when both earlier fields are null. When all three
                                // are null, the case does nothing.
                                Panel_B924_B760_14th.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            }


                            break;
                        }

                    // This label goes straight to Panel_B926_B460 without the three-way fallback
                    // used by the group above.
                    case "Trident A 10":
                        {
                            if (Panel_B926_B460 != null)
                                Panel_B926_B460.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Panel_B926_1_B360 is a distinct field from Panel_B926_1, so this label never
                    // touches the fallback chain above.
                    case "Trident A":
                        {
                            if (Panel_B926_1_B360 != null)
                                Panel_B926_1_B360.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Two labels route to Panel_B928_1 with the index-based call.
                    case "H310 Gaming Infinite S":
                    case "MAG H410 Infinite S":
                        {
                            if (Panel_B928_1 != null)
                                Panel_B928_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Six labels share Panel_B929_1. Whichever of them str resolves to, the same
                    // call is made with the same arguments.
                    case "Z390 Prestige P100":
                    case "B360 Prestige P100A":
                    case "Z490 Creator P100X":
                    case "Creator B460 P100A":
                    case "Creator Z590 P100X":
                    case "Creator B560 P100A":
                        {
                            if (Panel_B929_1 != null)
                                Panel_B929_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // These three labels use Panel_B929_2 rather than Panel_B929_1, so this group
                    // and the previous one never update each other's panel.
                    case "Creator Z690 P100X":
                    case "Creator B660 P100A":
                    case "Creator B760 P100A":
                        {
                            if (Panel_B929_2 != null)
                                Panel_B929_2.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Four labels route to Panel_B931_Z490. As in every index-based call, the
                    // select-all value is read through .Value at the moment of the call.
                    case "MEG Z490 Aegis Ti5":
                    case "MEG Z590 Aegis Ti5":
                    case "MEG Z690 Aegis Ti5":
                    case "MEG Z790 Aegis Ti5":
                        {
                            if (Panel_B931_Z490 != null)
                                Panel_B931_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Panel_B922_1 is reached only by this label. The next case's label extends
                    // this one with a suffix, and exact matching sends it to a different field.
                    case "MEG Z790 Trident X2":
                        {
                            if (Panel_B922_1 != null)
                                Panel_B922_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Exact string equality keeps this label apart from the one above, so it
                    // updates Panel_B922_14th only.
                    case "MEG Z790 Trident X2 14":
                        {
                            if (Panel_B922_14th != null)
                                Panel_B922_14th.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Three labels share Panel_B937_1.
                    case "Creator B560 P50":
                    case "Creator H610 P50":
                    case "Creator H610 P50 13":
                        {
                            if (Panel_B937_1 != null)
                                Panel_B937_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // A single label updates Panel_B936_1.
                    case "MAG B300 Trident S":
                        {
                            if (Panel_B936_1 != null)
                                Panel_B936_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // From here most labels take the form MS-xxxx_n, and each one chooses its own
                    // panel field. This one calls Panel_7B22_2_H370 with the index-based
                    // arguments.
                    case "MS-7B22_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B22_2_H370 != null)
                                Panel_7B22_2_H370.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffixes are matched exactly, so _3 reaches Panel_7B22_3_B360 and never the
                    // _2 panel above.
                    case "MS-7B22_3":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B22_3_B360 != null)
                                Panel_7B22_3_B360.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // The panel here is chosen by exclusion on DataCenter.PlatformInfo.MKT rather
                    // than by key alone.
                    case "MS-7B53_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;
                            // The panel is updated only when MKT differs from all three literals.
                            // For any of those three values, or when Panel_7B53_1_B360M is null,
                            // the case ends with no call. A null MKT is unequal to every literal,
                            // so it passes the test.
                            if (str1 != "B360M PRO-VH" && str1 != "B360M FIRE" && str1 != "B360M WIND")
                            {
                                if (Panel_7B53_1_B360M != null)
                                    Panel_7B53_1_B360M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            }
                            break;
                        }

                    // Panel_7B28_1_H310 is updated whenever this key is resolved.
                    case "MS-7B28_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B28_1_H310 != null)
                                Panel_7B28_1_H310.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _3 of the same base goes to its own field, Panel_7B28_3_H310, which
                    // the _1 case never touches.
                    case "MS-7B28_3":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B28_3_H310 != null)
                                Panel_7B28_3_H310.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Panel_7B23_1_B360M is used for suffix _1.
                    case "MS-7B23_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B23_1_B360M != null)
                                Panel_7B23_1_B360M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _2 uses Panel_7B23_2_B360M. The two fields are independent, so
                    // assigning one does not make the other key update it.
                    case "MS-7B23_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B23_2_B360M != null)
                                Panel_7B23_2_B360M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // A single panel, Panel_7B24_1_B360M, receives the shared index-based
                    // arguments.
                    case "MS-7B24_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B24_1_B360M != null)
                                Panel_7B24_1_B360M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Panel_7B19_1_B360M receives the select-all flag, the part offset from
                    // tempList[0].Index, the style index and the colour.
                    case "MS-7B19_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B19_1_B360M != null)
                                Panel_7B19_1_B360M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Only Panel_7B31_1_B360I is updated for this key.
                    case "MS-7B31_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B31_1_B360I != null)
                                Panel_7B31_1_B360I.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7B51_1_Z390. The part offset is 0 when CurrentPartIndex
                    // equals tempList[0].Index.
                    case "MS-7B51_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B51_1_Z390 != null)
                                Panel_7B51_1_Z390.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7B98_1_Z390, using the same argument order as every
                    // index-based case.
                    case "MS-7B98_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B98_1_Z390 != null)
                                Panel_7B98_1_Z390.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C00_1_Z390M.
                    case "MS-7C00_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C00_1_Z390M != null)
                                Panel_7C00_1_Z390M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C04_1_Z390I.
                    case "MS-7C04_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C04_1_Z390I != null)
                                Panel_7C04_1_Z390I.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // One key, two panels: the choice is an exact match on PlatformInfo.MKT.
                    case "MS-7C13_1":
                        {
                            // Only the exact literal selects Panel_7C13_1_H310M_VH. Any other MKT,
                            // including null or a value that differs only in letter case, falls to
                            // Panel_7C13_1_H310M.
                            if (DataCenter.PlatformInfo.MKT == "H310M PRO-VLH PLUS")
                            {
                                if (Panel_7C13_1_H310M_VH != null)
                                    Panel_7C13_1_H310M_VH.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            }
                            else
                            {
                                // The else branch covers every MKT except the one literal above,
                                // so this is the panel used by default for this key.
                                if (Panel_7C13_1_H310M != null)
                                    Panel_7C13_1_H310M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            }

                            break;
                        }

                    // Same two-way choice on MKT as the previous case, with a different literal
                    // and pair of panels.
                    case "MS-7C10_1":
                        {
                            // An exact MKT match picks Panel_7C10_1_H310M_V. All other values,
                            // null included, use Panel_7C10_1_H310M_D.
                            if (DataCenter.PlatformInfo.MKT == "H310M PRO-V PLUS")
                            {
                                if (Panel_7C10_1_H310M_V != null)
                                    Panel_7C10_1_H310M_V.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            }
                            else
                            {
                                if (Panel_7C10_1_H310M_D != null)
                                    Panel_7C10_1_H310M_D.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            }

                            break;
                        }

                    // Panel_7C01_1_H310M is updated whenever this key is resolved.
                    case "MS-7C01_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C01_1_H310M != null)
                                Panel_7C01_1_H310M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C06_1_X299.
                    case "MS-7C06_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C06_1_X299 != null)
                                Panel_7C06_1_X299.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C05_1_X299M, a different field from the _X299 panel just
                    // above.
                    case "MS-7C05_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C05_1_X299M != null)
                                Panel_7C05_1_X299M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    case "MS-7B94_1":
                        {
                            break;
                        }

                    case "MS-7B96_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            break;
                        }

                    // Panel_7B16_1_B360 is called with the index-based arguments.
                    case "MS-7B16_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B16_1_B360 != null)
                                Panel_7B16_1_B360.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7B10_1_Z390.
                    case "MS-7B10_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B10_1_Z390 != null)
                                Panel_7B10_1_Z390.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7B12_1_Z390.
                    case "MS-7B12_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B12_1_Z390 != null)
                                Panel_7B12_1_Z390.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _1 of this base goes to Panel_7B17_1_Z390.
                    case "MS-7B17_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B17_1_Z390 != null)
                                Panel_7B17_1_Z390.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _2 of the same base goes to Panel_7B17_2_Z390. The two suffixes never
                    // share a panel.
                    case "MS-7B17_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B17_2_Z390 != null)
                                Panel_7B17_2_Z390.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7B18_1_Z390.
                    case "MS-7B18_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B18_1_Z390 != null)
                                Panel_7B18_1_Z390.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7B50_1_Z390M.
                    case "MS-7B50_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B50_1_Z390M != null)
                                Panel_7B50_1_Z390M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C70_1_Z490.
                    case "MS-7C70_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C70_1_Z490 != null)
                                Panel_7C70_1_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C71_1_Z490.
                    case "MS-7C71_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C71_1_Z490 != null)
                                Panel_7C71_1_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C73_1_Z490.
                    case "MS-7C73_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C73_1_Z490 != null)
                                Panel_7C73_1_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Only suffix _2 is listed for this base, and it updates Panel_7C75_2_Z490.
                    // Any other suffix of the base matches no label and does nothing.
                    case "MS-7C75_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C75_2_Z490 != null)
                                Panel_7C75_2_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C76_1_Z490M.
                    case "MS-7C76_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C76_1_Z490M != null)
                                Panel_7C76_1_Z490M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C79_1_Z490.
                    case "MS-7C79_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C79_1_Z490 != null)
                                Panel_7C79_1_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C80_1_Z490.
                    case "MS-7C80_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C80_1_Z490 != null)
                                Panel_7C80_1_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C81_1_B460.
                    case "MS-7C81_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C81_1_B460 != null)
                                Panel_7C81_1_B460.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Both suffixes of this base share one block and one field, Panel_7D03_1_Z590,
                    // so _2 produces exactly the same call as _1.
                    case "MS-7D03_1":
                    case "MS-7D03_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7D03_1_Z590 != null)
                                Panel_7D03_1_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7D04_1_Z590.
                    case "MS-7D04_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7D04_1_Z590 != null)
                                Panel_7D04_1_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // The panel for this key depends on an exact match of PlatformInfo.MKT.
                    case "MS-7D06_1":
                        {
                            // Only the exact literal selects Panel_7D06_1_Z590_EK. Every other MKT
                            // value, null included, uses Panel_7D06_1_Z590.
                            if (DataCenter.PlatformInfo.MKT == "MPG Z590 CARBON EK X")
                            {
                                if (Panel_7D06_1_Z590_EK != null)
                                    Panel_7D06_1_Z590_EK.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            }
                            else
                            {
                                if (Panel_7D06_1_Z590 != null)
                                    Panel_7D06_1_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            }

                            break;
                        }

                    // Suffix _2 has its own field, Panel_7D06_2_Z590, and unlike _1 does not
                    // branch on MKT.
                    case "MS-7D06_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7D06_2_Z590 != null)
                                Panel_7D06_2_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _1 of this base updates Panel_7D07_1_Z590.
                    case "MS-7D07_1":
                        {

                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7D07_1_Z590 != null)
                                Panel_7D07_1_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _2 of the same base updates Panel_7D07_2_Z590.
                    case "MS-7D07_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7D07_2_Z590 != null)
                                Panel_7D07_2_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _3 of the same base updates Panel_7D07_3_Z590. All three suffixes
                    // stay on separate fields.
                    case "MS-7D07_3":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7D07_3_Z590 != null)
                                Panel_7D07_3_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Both suffixes share Panel_7D08_1_Z590, so resolving either key makes the
                    // same call.
                    case "MS-7D08_1":
                    case "MS-7D08_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7D08_1_Z590 != null)
                                Panel_7D08_1_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7D12_1_Z590M.
                    case "MS-7D12_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7D12_1_Z590M != null)
                                Panel_7D12_1_Z590M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffixes _1 and _2 share one block that updates Panel_7D15_1_B560.
                    case "MS-7D15_1":
                    case "MS-7D15_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7D15_1_B560 != null)
                                Panel_7D15_1_B560.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _1 of this base updates Panel_7B79_1_X470.
                    case "MS-7B79_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B79_1_X470 != null)
                                Panel_7B79_1_X470.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _2 updates Panel_7B79_2_X470, separate from _1.
                    case "MS-7B79_2":
                        {


                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B79_2_X470 != null)
                                Panel_7B79_2_X470.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _3 goes to Panel_7B79_3_X470_Max.
                    case "MS-7B79_3":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B79_3_X470_Max != null)
                                Panel_7B79_3_X470_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _4 goes to its own field, Panel_7B79_4_X470_Max, not to the _3 panel.
                    case "MS-7B79_4":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B79_4_X470_Max != null)
                                Panel_7B79_4_X470_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7B77_1_X470.
                    case "MS-7B77_1":

                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B77_1_X470 != null)
                                Panel_7B77_1_X470.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7B78_1_X470.
                    case "MS-7B78_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B78_1_X470 != null)
                                Panel_7B78_1_X470.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7B85_1_B450.
                    case "MS-7B85_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B85_1_B450 != null)
                                Panel_7B85_1_B450.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7B92_1_X399.
                    case "MS-7B92_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B92_1_X399 != null)
                                Panel_7B92_1_X399.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _1 of this base updates Panel_7B86_1_B450.
                    case "MS-7B86_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B86_1_B450 != null)
                                Panel_7B86_1_B450.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _2 uses a field named with _1 in it, Panel_7B86_1_B450_APRO. It is
                    // still a separate field from the _1 case's panel, so the two keys update
                    // different panels.
                    case "MS-7B86_2":
                        {
                            if (Panel_7B86_1_B450_APRO != null)
                                Panel_7B86_1_B450_APRO.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _3 updates Panel_7B86_3_B450_Max.
                    case "MS-7B86_3":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B86_3_B450_Max != null)
                                Panel_7B86_3_B450_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _4 updates Panel_7B86_4_B450_Max, distinct from the _3 field.
                    case "MS-7B86_4":
                        {
                            if (Panel_7B86_4_B450_Max != null)
                                Panel_7B86_4_B450_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7B87_1_B450M.
                    case "MS-7B87_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B87_1_B450M != null)
                                Panel_7B87_1_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7A39_1_A320M.
                    case "MS-7A39_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7A39_1_A320M != null)
                                Panel_7A39_1_A320M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7A40_2_B450I.
                    case "MS-7A40_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7A40_2_B450I != null)
                                Panel_7A40_2_B450I.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // This key chooses between two panels by an exact MKT match.
                    case "MS-7C02_1":
                        {
                            // The matching literal selects Panel_7C02_1_B450_Max, the same field
                            // the _3 case below always uses. Any other MKT uses Panel_7C02_1_B450.
                            if (DataCenter.PlatformInfo.MKT == "B450 TOMAHAWK MAX")
                            {
                                if (Panel_7C02_1_B450_Max != null)
                                    Panel_7C02_1_B450_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            }
                            else
                            {
                                if (Panel_7C02_1_B450 != null)
                                    Panel_7C02_1_B450.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            }

                            break;
                        }

                    // Suffix _3 always updates Panel_7C02_1_B450_Max, with no MKT test. So this
                    // key and a matching-MKT _1 key reach the same panel.
                    case "MS-7C02_3":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C02_1_B450_Max != null)
                                Panel_7C02_1_B450_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Another two-way choice on an exact MKT literal.
                    case "MS-7B89_1":
                        {
                            // Only the exact literal selects Panel_7B89_1_B450M_Max. Every other
                            // value, null included, goes to Panel_7B89_1_B450M.
                            if (DataCenter.PlatformInfo.MKT == "B450M MORTAR MAX")
                            {
                                if (Panel_7B89_1_B450M_Max != null)
                                    Panel_7B89_1_B450M_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            }
                            else
                            {
                                if (Panel_7B89_1_B450M != null)
                                    Panel_7B89_1_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            }

                            break;
                        }

                    // Suffix _2 has its own field, Panel_7B89_2_B450M, and no MKT branch.
                    case "MS-7B89_2":
                        {

                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B89_2_B450M != null)
                                Panel_7B89_2_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _1 of this base updates Panel_7B90_1_B450M.
                    case "MS-7B90_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B90_1_B450M != null)
                                Panel_7B90_1_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _2 updates Panel_7B90_2_B450M.
                    case "MS-7B90_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B90_2_B450M != null)
                                Panel_7B90_2_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffixes _3 to _8 of this base each map to their own field. This one updates
                    // Panel_7A38_3_B450M.
                    case "MS-7A38_3":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7A38_3_B450M != null)
                                Panel_7A38_3_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _4 updates Panel_7A38_4_B450M.
                    case "MS-7A38_4":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7A38_4_B450M != null)
                                Panel_7A38_4_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _5 updates Panel_7A38_5_B450M.
                    case "MS-7A38_5":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7A38_5_B450M != null)
                                Panel_7A38_5_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _6 updates Panel_7A38_6_B450M.
                    case "MS-7A38_6":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7A38_6_B450M != null)
                                Panel_7A38_6_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _7 updates Panel_7A38_7_B450M.
                    case "MS-7A38_7":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7A38_7_B450M != null)
                                Panel_7A38_7_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _8 is the one in this series whose field carries _Max:
                    // Panel_7A38_8_B450M_Max.
                    case "MS-7A38_8":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7A38_8_B450M_Max != null)
                                Panel_7A38_8_B450M_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // The panel depends on an exact match of MKT against one literal.
                    case "MS-7B84_1":
                        {
                            // A matching MKT selects Panel_7B84_1_A320M. Any other value falls to
                            // Panel_7B84_1_B450M. The _2 case below reuses both fields.
                            if (DataCenter.PlatformInfo.MKT == "A320M PRO-M2")
                            {
                                if (Panel_7B84_1_A320M != null)
                                    Panel_7B84_1_A320M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            }
                            else
                            {
                                if (Panel_7B84_1_B450M != null)
                                    Panel_7B84_1_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            }

                            break;
                        }

                    // Suffix _2 branches three ways on MKT through a nested switch instead of an
                    // if/else.
                    case "MS-7B84_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;
                            switch (str1)
                            {
                                // This literal reuses Panel_7B84_1_A320M, the field the _1 case
                                // picks on its own matching MKT.
                                case "A320M PRO-M2 V2":
                                    if (Panel_7B84_1_A320M != null)
                                        Panel_7B84_1_A320M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                    // This break only leaves the inner switch. The outer case
                                    // still ends at its own break further down.
                                    break;

                                // This literal selects Panel_7B84_2_B450M_Max, the only field
                                // unique to suffix _2.
                                case "B450M PRO-M2 MAX":
                                    if (Panel_7B84_2_B450M_Max != null)
                                        Panel_7B84_2_B450M_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                    break;

                                // Any other MKT, null included, uses Panel_7B84_1_B450M, the same
                                // default the _1 case falls back to.
                                default:
                                    if (Panel_7B84_1_B450M != null)
                                        Panel_7B84_1_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                    break;
                            }
                            // Ends the outer case after the inner switch has made at most one
                            // call.
                            break;
                        }

                    // Routes to Panel_7C34_1_X570.
                    case "MS-7C34_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C34_1_X570 != null)
                                Panel_7C34_1_X570.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C35_1_X570.
                    case "MS-7C35_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C35_1_X570 != null)
                                Panel_7C35_1_X570.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C36_1_X570.
                    case "MS-7C36_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C36_1_X570 != null)
                                Panel_7C36_1_X570.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _1 of this base updates Panel_7C37_1_X570.
                    case "MS-7C37_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C37_1_X570 != null)
                                Panel_7C37_1_X570.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _2 updates Panel_7C37_2_X570.
                    case "MS-7C37_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C37_2_X570 != null)
                                Panel_7C37_2_X570.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7B93_1_X570.
                    case "MS-7B93_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7B93_1_X570 != null)
                                Panel_7B93_1_X570.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C84_1_X570.
                    case "MS-7C84_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C84_1_X570 != null)
                                Panel_7C84_1_X570.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7D50_1_X570S.
                    case "MS-7D50_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7D50_1_X570S != null)
                                Panel_7D50_1_X570S.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7D52_1_X570S.
                    case "MS-7D52_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7D52_1_X570S != null)
                                Panel_7D52_1_X570S.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7D53_1_X570S.
                    case "MS-7D53_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7D53_1_X570S != null)
                                Panel_7D53_1_X570S.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _1 of this base updates Panel_7D54_1_X570S.
                    case "MS-7D54_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7D54_1_X570S != null)
                                Panel_7D54_1_X570S.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _2 updates Panel_7D54_2_X570S.
                    case "MS-7D54_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7D54_2_X570S != null)
                                Panel_7D54_2_X570S.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C59_1_X590.
                    case "MS-7C59_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C59_1_X590 != null)
                                Panel_7C59_1_X590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Routes to Panel_7C90_1_B550.
                    case "MS-7C90_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C90_1_B550 != null)
                                Panel_7C90_1_B550.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _1 of this base updates Panel_7C91_1_B550.
                    case "MS-7C91_1":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C91_1_B550 != null)
                                Panel_7C91_1_B550.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffix _2 updates Panel_7C91_2_B550.
                    case "MS-7C91_2":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C91_2_B550 != null)
                                Panel_7C91_2_B550.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Suffixes _1 and _4 share Panel_7C56_1_B550. Suffixes _2 and _3 of this base
                    // match no label here.
                    case "MS-7C56_1":
                    case "MS-7C56_4":
                        {
                            string str1 = DataCenter.PlatformInfo.MKT;

                            if (Panel_7C56_1_B550 != null)
                                Panel_7C56_1_B550.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // This key updates two panels, each on its own null test. Panel_NB_1562 and
                    // Panel_NB_17Lx can both receive the same call, in that order.
                    case "VID_1462&PID_1562":
                        {
                            if (Panel_NB_1562 != null)
                                Panel_NB_1562.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);

                            // This test does not depend on the one above. Both panels are updated
                            // when both fields are set, and neither call is skipped because of the
                            // other.
                            if (Panel_NB_17Lx != null)
                                Panel_NB_17Lx.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // From here many groups of hex-string labels share a block. This group sends
                    // the five-argument form to two panels. The last argument is
                    // ColorPalette.RainbowColor.IsChecked.GetValueOrDefault(), which yields false
                    // when the check box reports null instead of throwing as .Value would.
                    case "10DE1B0636601462":
                    case "10DE1B0636611462":
                    case "10DE1B0636621462":
                    case "10DE1B0636641462":
                        {
                            if (Panel_1080Ti_Lightning_Front != null)
                                Panel_1080Ti_Lightning_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            // The back panel gets the same arguments as the front, including the
                            // rainbow flag.
                            if (Panel_1080Ti_Lightning_Back != null)
                                Panel_1080Ti_Lightning_Back.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // In this group the front and back panels are called with different shapes.
                    case "10DE1B06360B1462":
                    case "10DE1B06360C1462":
                    case "10DE1B06360D1462":
                        {
                            // The front panel gets the four-argument index-based call with no
                            // rainbow flag.
                            if (Panel_1080Ti_TRIO_Front != null)
                                Panel_1080Ti_TRIO_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);

                            // The back panel gets the extra rainbow flag taken from RainbowColor.
                            if (Panel_1080Ti_TRIO_Back != null)
                                Panel_1080Ti_TRIO_Back.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Thirteen labels share this block, which updates the back panel and then the
                    // front panel. Each is guarded separately and both get the rainbow flag.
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
                        {
                            if (Panel_2080Ti_TRIO_Back != null)
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            // Updated after the back panel. When both are set, both receive
                            // identical arguments.
                            if (Panel_2080Ti_TRIO_Front != null)
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Three labels reach a single panel, Panel_2080Ti_LIGNTNING, with the rainbow
                    // flag.
                    case "10DE1E0737701462":
                    case "10DE1E0737711462":
                    case "10DE1E0737721462":
                        {

                            if (Panel_2080Ti_LIGNTNING != null)
                                Panel_2080Ti_LIGNTNING.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Seven labels share Panel_2080Ti_DUKE and the five-argument form.
                    case "10DE1E0437101462":
                    case "10DE1E0737101462":
                    case "10DE1E07371B1462":
                    case "10DE1E8737211462":
                    case "10DE1E8237211462":
                    case "10DE1E84C7281462":
                    case "10DE1F0737301462":
                        {
                            if (Panel_2080Ti_DUKE != null)
                                Panel_2080Ti_DUKE.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Two labels route to Panel_2080Ti_SEA.
                    case "10DE1E0737171462":
                    case "10DE1E0737191462":
                        {
                            if (Panel_2080Ti_SEA != null)
                                Panel_2080Ti_SEA.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Five labels route to Panel_2080_SEA, a different field from Panel_2080Ti_SEA
                    // just above.
                    case "10DE1E8737281462":
                    case "10DE1E07C72E1462":
                    case "10DE1E87372A1462":
                    case "10DE1E81C72E1462":
                    case "10DE1E81C72F1462":
                        {
                            if (Panel_2080_SEA != null)
                                Panel_2080_SEA.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Twelve labels share this block. Like the other two-panel blocks, it calls
                    // the back panel first and then the front panel, each only if non-null.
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
                        {
                            if (Panel_2080Ti_GAMING_Back != null)
                                Panel_2080Ti_GAMING_Back.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            // The front panel receives the same rainbow flag as the back panel.
                            if (Panel_2080Ti_GAMING_Front != null)
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Five labels update only the back panel, Panel_2080Ti_ARMOR_Back. No front
                    // panel is called for them.
                    case "10DE1F0737341462":
                    case "10DE1F02C7511462":
                    case "10DE1F0237341462":
                    case "10DE1F06C7541462":
                    case "10DE1E84C7301462":
                        {
                            if (Panel_2080Ti_ARMOR_Back != null)
                                Panel_2080Ti_ARMOR_Back.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Fourteen labels share Panel_2060_GAMING and the five-argument form.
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
                        {
                            if (Panel_2060_GAMING != null)
                                Panel_2060_GAMING.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Eight labels route to Panel_TU117.
                    case "10DE1F8238701462":
                    case "10DE1F8238711462":
                    case "10DE1F8238001462":
                    case "10DE1F8238011462":
                    case "10DE218738501462":
                    case "10DE218738511462":
                    case "10DE218838501462":
                    case "10DE218838511462":
                        {
                            // The last argument is the literal false, so this panel never receives
                            // the rainbow check box's state.
                            if (Panel_TU117 != null)
                                Panel_TU117.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, false);

                            break;
                        }

                    // These two labels use the four-argument index-based call on Panel_NV_Public,
                    // with no rainbow flag.
                    case "10DE1E0712A410DE":
                    case "10DE1E8712A610DE":
                        {
                            if (Panel_NV_Public != null)
                                Panel_NV_Public.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Eight labels share this section, which has no braces; it still ends at the
                    // break below. Only the back panel is updated.
                    case "1002731F38161462":
                    case "1002731F38171462":
                    case "1002731F38181462":
                    case "1002731F38191462":
                    case "1002734038201462":
                    case "1002734038211462":
                    case "1002731FC8101462":
                    case "1002731FC8111462":
                        if (Panel_5700_GAMING_Back != null)
                            Panel_5700_GAMING_Back.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                        // Without this break control would reach the next case label, which C#
                        // rejects at compile time, so every section here ends in a break.
                        break;

                    // Two labels update Panel_3080_TRIO_Back and then Panel_3080_TRIO_Front.
                    case "10DE220638821462":
                    case "10DE220638831462":
                        {
                            if (Panel_3080_TRIO_Back != null)
                                Panel_3080_TRIO_Back.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            if (Panel_3080_TRIO_Front != null)
                                Panel_3080_TRIO_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Nine labels update the Suprim back and front fields. The front field,
                    // Panel_3080_TRIO_Suprim_Front, is also used by a later group.
                    case "10DE220438861462":
                    case "10DE220438821462":
                    case "10DE220438831462":
                    case "10DE220638971462":
                    case "10DE220638941462":
                    case "10DE220638951462":
                    case "10DE221638971462":
                    case "10DE221638941462":
                    case "10DE221638951462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back != null)
                                Panel_3080_TRIO_Suprim_Back.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            // This front panel is shared with the Back2 group below, so either
                            // group's keys can update it.
                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // A single label updates its own back and front pair of fields, both with the
                    // rainbow flag.
                    case "10DE220350901462":
                        {
                            if (Panel_3090_TRIO_Suprim16Pin_Back != null)
                                Panel_3090_TRIO_Suprim16Pin_Back.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            if (Panel_3090_TRIO_Suprim16Pin_Front != null)
                                Panel_3090_TRIO_Suprim16Pin_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Nine labels pair a second back field, Panel_3080_TRIO_Suprim_Back2, with the
                    // same front field the earlier Suprim group uses.
                    case "10DE248439011462":
                    case "10DE248439021462":
                    case "10DE2484390C1462":
                    case "10DE249439011462":
                    case "10DE249439021462":
                    case "10DE248250511462":
                    case "10DE220538881462":
                    case "10DE220538891462":
                    case "10DE220838971462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back2 != null)
                                Panel_3080_TRIO_Suprim_Back2.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            // Same front field as the earlier Suprim group, so both groups send
                            // their calls to one panel.
                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Twenty-six labels share this block, which updates one front panel,
                    // Panel_3080_TRIO_ND_Front, and no back panel.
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
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // A single label reaches Panel_3090_TRIO_ND16Pin_Front.
                    case "10DE220350911462":
                        {
                            if (Panel_3090_TRIO_ND16Pin_Front != null)
                                Panel_3090_TRIO_ND16Pin_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Twelve labels share Panel_3080_TRIO_NB_Front. They come from more than one
                    // label prefix, so the grouping is by panel rather than by prefix.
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
                        {
                            if (Panel_3080_TRIO_NB_Front != null)
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // A single label reaches Panel_3080_TRIO_NB_N3_Front.
                    case "10DE2507C9791462":
                        {
                            if (Panel_3080_TRIO_NB_N3_Front != null)
                                Panel_3080_TRIO_NB_N3_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // From here most cases map one label to one panel field, each with the rainbow
                    // flag. This label reaches Panel_4000_AD103_SUPRIM_LC_MS01.
                    case "10DE268451041462":
                        {
                            if (Panel_4000_AD103_SUPRIM_LC_MS01 != null)
                                Panel_4000_AD103_SUPRIM_LC_MS01.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_AD103_SUPRIM_MS11.
                    case "10DE268451021462":
                        {
                            if (Panel_4000_AD103_SUPRIM_MS11 != null)
                                Panel_4000_AD103_SUPRIM_MS11.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_AD103_GAMING_TRIO_MS21.
                    case "10DE268451031462":
                        {
                            if (Panel_4000_AD103_GAMING_TRIO_MS21 != null)
                                Panel_4000_AD103_GAMING_TRIO_MS21.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_AD103_GAMING_TRIO_W_MS21, a separate field from the one
                    // above.
                    case "10DE270451151462":
                        {
                            if (Panel_4000_AD103_GAMING_TRIO_W_MS21 != null)
                                Panel_4000_AD103_GAMING_TRIO_W_MS21.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_AD106_GAMING_MS21.
                    case "10DE280351521462":
                        {
                            if (Panel_4000_AD106_GAMING_MS21 != null)
                                Panel_4000_AD106_GAMING_MS21.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_AD104_GAMING_TRIO_MS21.
                    case "10DE2782E1301462":
                        {
                            if (Panel_4000_AD104_GAMING_TRIO_MS21 != null)
                                Panel_4000_AD104_GAMING_TRIO_MS21.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_AD107_GAMING_TF_MS51.
                    case "10DE288251601462":
                        {
                            if (Panel_4000_AD107_GAMING_TF_MS51 != null)
                                Panel_4000_AD107_GAMING_TF_MS51.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_AD107_GAMING_SLIM_W_MS51.
                    case "10DE2786E1311462":
                        {
                            if (Panel_4000_AD107_GAMING_SLIM_W_MS51 != null)
                                Panel_4000_AD107_GAMING_SLIM_W_MS51.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_Stalker_MS51.
                    case "10DE2705E1331462":
                        {
                            if (Panel_4000_Stalker_MS51 != null)
                                Panel_4000_Stalker_MS51.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_MH20_MS51.
                    case "10DE280351581462":
                        {
                            if (Panel_4000_MH20_MS51 != null)
                                Panel_4000_MH20_MS51.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_AD103_TRIO_MS31, a single panel.
                    case "10DE268451061462":
                        {
                            if (Panel_4000_AD103_TRIO_MS31 != null)
                                Panel_4000_AD103_TRIO_MS31.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // This label updates a back and front pair, back first, each guarded on its
                    // own.
                    case "10DE268451051462":
                        {
                            if (Panel_4000_AD103_TRIO_MS41_Back != null)
                                Panel_4000_AD103_TRIO_MS41_Back.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            if (Panel_4000_AD103_TRIO_MS41_Front != null)
                                Panel_4000_AD103_TRIO_MS41_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_Green_GAMING_TF_MS61.
                    case "10DE288251641462":
                        {
                            if (Panel_4000_Green_GAMING_TF_MS61 != null)
                                Panel_4000_Green_GAMING_TF_MS61.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_GAMING_MLG_MS61.
                    case "10DE288251651462":
                        {
                            if (Panel_4000_GAMING_MLG_MS61 != null)
                                Panel_4000_GAMING_MLG_MS61.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_GAMING_SLIM_MLG_MS61.
                    case "10DE2783E1341462":
                        {
                            if (Panel_4000_GAMING_SLIM_MLG_MS61 != null)
                                Panel_4000_GAMING_SLIM_MLG_MS61.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_AD107_GAMING_SLIM_MS71.
                    case "10DE2684510B1462":
                        {
                            if (Panel_4000_AD107_GAMING_SLIM_MS71 != null)
                                Panel_4000_AD107_GAMING_SLIM_MS71.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_WOW_HERO_MS51.
                    case "10DE2783E13F1462":
                        {
                            if (Panel_4000_WOW_HERO_MS51 != null)
                                Panel_4000_WOW_HERO_MS51.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_WUKONG_MS51.
                    case "10DE278351C01462":
                        {
                            if (Panel_4000_WUKONG_MS51 != null)
                                Panel_4000_WUKONG_MS51.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_4000_AD107_GAMING_SLIM_W_MS71, distinct from the _MS51 field
                    // of similar name.
                    case "10DE2704511A1462":
                        {
                            if (Panel_4000_AD107_GAMING_SLIM_W_MS71 != null)
                                Panel_4000_AD107_GAMING_SLIM_W_MS71.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Two labels share Panel_4000_DUKE, which receives the literal false in place
                    // of the rainbow flag.
                    case "10DE2882180110DE":
                    case "10DE288281271462":
                        {
                            if (Panel_4000_DUKE != null)
                                Panel_4000_DUKE.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, false);

                            break;
                        }

                    // Panel_4070_DUKE also gets a fixed false, so the rainbow check box has no
                    // effect on it.
                    case "10DE278381271462":
                        {
                            if (Panel_4070_DUKE != null)
                                Panel_4070_DUKE.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, false);

                            break;
                        }

                    // Updates Panel_AMD_7000_RADEON_MS21 with the rainbow flag.
                    case "10027000fake1462":
                        {
                            if (Panel_AMD_7000_RADEON_MS21 != null)
                                Panel_AMD_7000_RADEON_MS21.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_7000_RADEON_X3_MS21.
                    case "1002744C52001462":
                        {
                            if (Panel_7000_RADEON_X3_MS21 != null)
                                Panel_7000_RADEON_X3_MS21.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Six labels share Panel_6800_TRIO_ND_Front.
                    case "100273BF39511462":
                    case "100273BF39521462":
                    case "100273AF39551462":
                    case "100273BF39531462":
                    case "100273BF39611462":
                    case "100273BF39621462":
                        {
                            if (Panel_6800_TRIO_ND_Front != null)
                                Panel_6800_TRIO_ND_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_P120_GAMING_Front.
                    case "100273FF50201462":
                        {
                            if (Panel_P120_GAMING_Front != null)
                                Panel_P120_GAMING_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // From here most cases use the device-based shape. It passes
                    // tempList[0].MainDevice, which is the untranslated value, not str, along with
                    // the Style entry at CurrentStyleIndex and the colour. That index was bounded
                    // above, so the Style read stays inside the list.
                    case "VID_0D22&PID_0B80":
                        {
                            if (Panel_GK80 != null)
                                Panel_GK80.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Device-based three-argument call on Panel_GK60, with no rainbow flag.
                    case "VID_0DB0&PID_0B60":
                        {
                            if (Panel_GK60 != null)
                                Panel_GK60.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Device-based three-argument call on Panel_GK30.
                    case "VID_0DB0&PID_0B30":
                        {
                            if (Panel_GK30 != null)
                                Panel_GK30.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // This device-based call adds the rainbow flag as a fourth argument.
                    case "VID_0DB0&PID_0B5A":
                        {
                            if (Panel_GK50LP != null)
                                Panel_GK50LP.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // This key serves two panels chosen by ComboBox_Device.SelectedIndex, and each
                    // is tied to a different tempList entry.
                    case "VID_0DB0&PID_0B41":
                        {
                            if (Panel_GK41 != null)
                            {
                                // With selection 0 the main panel is driven from tempList[0]. With
                                // any other selection it is left alone, even though the field is
                                // set.
                                if (ComboBox_Device.SelectedIndex.Equals(0))
                                    Panel_GK41.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());
                            }

                            // With selection 1 the side panel reads tempList[1], so tempList must
                            // hold at least two entries then. CurrentStyleIndex is used on
                            // tempList[1].Style, while its bound was checked only against
                            // tempList[0].Style.
                            if (Panel_GK41_Side != null && ComboBox_Device.SelectedIndex.Equals(1))
                                Panel_GK41_Side.SetStyleEffect(tempList[1].MainDevice, tempList[1].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updated only when ComboBox_Device has index 0 selected. Any other selection,
                    // including -1 for no selection, leaves the panel unchanged.
                    case "VID_0DB0&PID_0B4A":
                        {
                            if (Panel_GK41Lite != null && ComboBox_Device.SelectedIndex.Equals(0))
                                Panel_GK41Lite.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Same selection rule as the case above: index 0 only, driven from
                    // tempList[0].
                    case "VID_0DB0&PID_3C16":
                        {
                            if (Panel_GK41Stalker != null && ComboBox_Device.SelectedIndex.Equals(0))
                                Panel_GK41Stalker.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Device-based call with the rainbow flag on Panel_GK50ELITE.
                    case "VID_0DB0&PID_0B5B":
                        {
                            if (Panel_GK50ELITE != null)
                                Panel_GK50ELITE.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_GK50LP_TKL, a separate field from Panel_GK50LP.
                    case "VID_0DB0&PID_0B5C":
                        {
                            if (Panel_GK50LP_TKL != null)
                                Panel_GK50LP_TKL.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_GK50ELITE_TKL.
                    case "VID_0DB0&PID_0B5D":
                        {
                            if (Panel_GK50ELITE_TKL != null)
                                Panel_GK50ELITE_TKL.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_GK71 with the rainbow flag.
                    case "VID_0DB0&PID_0B7A":
                        {
                            if (Panel_GK71 != null)
                                Panel_GK71.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_STRIKE600 with the rainbow flag.
                    case "VID_0DB0&PID_CBB6":
                        {
                            if (Panel_STRIKE600 != null)
                                Panel_STRIKE600.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Five labels share Panel_GM. Unlike the neighbouring cases, it takes the
                    // index-based shape, so the select-all flag and the part offset from
                    // tempList[0].Index apply here.
                    case "VID_0D22&PID_0D60":
                    case "VID_0D22&PID_0D7A":
                    case "VID_0D22&PID_0D7B":
                    case "VID_0D22&PID_0D7C":
                    case "VID_0D22&PID_0D70":
                        {
                            if (Panel_GM != null)
                                Panel_GM.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Back to the device-based three-argument call, on Panel_GM50.
                    case "VID_0DB0&PID_0D50":
                        {
                            if (Panel_GM50 != null)
                                Panel_GM50.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Device-based call on Panel_GM08.
                    case "VID_0DB0&PID_0D08":
                        {
                            if (Panel_GM08 != null)
                                Panel_GM08.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Device-based call on Panel_DM07.
                    case "VID_0DB0&PID_CD07":
                        {
                            if (Panel_DM07 != null)
                                Panel_DM07.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // The last argument here does not come from the rainbow check box.
                    case "VID_0DB0&PID_0D11":
                        {
                            // It is true only when ColorPalette2.GridViewSelectIndex equals 7 and
                            // false for every other index, so this panel follows the second
                            // palette's grid selection.
                            if (Panel_GM11 != null)
                                Panel_GM11.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette2.GridViewSelectIndex == 7);

                            break;
                        }

                    // Device-based call with the rainbow flag on Panel_GM30.
                    case "VID_0DB0&PID_0D30":
                        {
                            if (Panel_GM30 != null)
                                Panel_GM30.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // The fourth argument is always false for Panel_GM20ELITE.
                    case "VID_0DB0&PID_0D2E":
                        {
                            if (Panel_GM20ELITE != null)
                                Panel_GM20ELITE.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, false);

                            break;
                        }

                    // Updates Panel_GM31 with the rainbow flag.
                    case "VID_0DB0&PID_0D31":
                        {
                            if (Panel_GM31 != null)
                                Panel_GM31.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_GM31W, a separate field from Panel_GM31.
                    case "VID_0DB0&PID_0D3B":
                        {
                            if (Panel_GM31W != null)
                                Panel_GM31W.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_GM41 with the rainbow flag.
                    case "VID_0DB0&PID_0D41":
                        {
                            if (Panel_GM41 != null)
                                Panel_GM41.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_GM41W.
                    case "VID_0DB0&PID_0D4B":
                        {
                            if (Panel_GM41W != null)
                                Panel_GM41W.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_GM51 with the rainbow flag.
                    case "VID_0DB0&PID_0D51":
                        {
                            if (Panel_GM51 != null)
                                Panel_GM51.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_GM51W.
                    case "VID_0DB0&PID_0D5B":
                        {
                            if (Panel_GM51W != null)
                                Panel_GM51W.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_VERSA300Elite with the rainbow flag.
                    case "VID_0DB0&PID_87CF":
                        {
                            if (Panel_VERSA300Elite != null)
                                Panel_VERSA300Elite.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // Updates Panel_VERSA_WIRELESS_MLG_EDITION with the rainbow flag.
                    case "VID_0DB0&PID_BB4B":
                        {
                            if (Panel_VERSA_WIRELESS_MLG_EDITION != null)
                                Panel_VERSA_WIRELESS_MLG_EDITION.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, ColorPalette.RainbowColor.IsChecked.GetValueOrDefault());

                            break;
                        }

                    // These labels are plain names rather than IDs, so they can match either a raw
                    // MainDevice or a first field translated from List_FileUI_Define. Each uses
                    // the three-argument device-based call.
                    case "HyperX Predator DDR4 RGB":
                        {
                            if (Panel_DRAM_Predator != null)
                                Panel_DRAM_Predator.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Updates Panel_DRAM_Fury.
                    case "HyperX Fury DDR4 RGB":
                        {
                            if (Panel_DRAM_Fury != null)
                                Panel_DRAM_Fury.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Updates Panel_DRAM_Fury_BEAST.
                    case "Kingston Fury Beast DDR4 RGB":
                        {
                            if (Panel_DRAM_Fury_BEAST != null)
                                Panel_DRAM_Fury_BEAST.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Updates Panel_DRAM_Fury_RENEGADE.
                    case "Kingston Fury Renegade DDR4 RGB":
                        {
                            if (Panel_DRAM_Fury_RENEGADE != null)
                                Panel_DRAM_Fury_RENEGADE.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Updates Panel_DRAM_GAMER_Aurora.
                    case "GAMER Aurora Vision":
                        {
                            if (Panel_DRAM_GAMER_Aurora != null)
                                Panel_DRAM_GAMER_Aurora.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Updates Panel_DRAM_PATRIOT.
                    case "PATRIOT VIPER RGB":
                        {
                            if (Panel_DRAM_PATRIOT != null)
                                Panel_DRAM_PATRIOT.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Device-based three-argument call on Panel_GH.
                    case "VID_0D22&PID_2871":
                        {
                            if (Panel_GH != null)
                                Panel_GH.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Device-based three-argument call on Panel_GH50.
                    case "VID_0DB0&PID_0750":
                        {
                            if (Panel_GH50 != null)
                                Panel_GH50.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Device-based call on Panel_FrozrXL.
                    case "VID_1FC9&PID_000B":
                        {
                            if (Panel_FrozrXL != null)
                                Panel_FrozrXL.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Device-based call on Panel_TORX_Fan.
                    case "VID_0DB0&PID_0537":
                        {
                            if (Panel_TORX_Fan != null)
                                Panel_TORX_Fan.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Device-based call on Panel_CPUCooler.
                    case "VID_0DB0&PID_48D1":
                        {
                            if (Panel_CPUCooler != null)
                                Panel_CPUCooler.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // This key updates a back and front pair with the three-argument device-based
                    // call, back first.
                    case "VID_1038&PID_1126":
                        {
                            if (Panel_MPG27CQ_Back != null)
                                Panel_MPG27CQ_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            if (Panel_MPG27CQ_Front != null)
                                Panel_MPG27CQ_Front.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Both panels for this key get the literal false as their fourth argument.
                    case "VID_1038&PID_1128":
                        {
                            if (Panel_MPG34_Back != null)
                                Panel_MPG34_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, false);

                            if (Panel_MPG34_Front != null)
                                Panel_MPG34_Front.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, false);

                            break;
                        }

                    // Same pattern as the case above: back then front, each with a fixed false.
                    case "VID_1038&PID_1136":
                        {
                            if (Panel_MEG38_Back != null)
                                Panel_MEG38_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, false);

                            if (Panel_MEG38_Front != null)
                                Panel_MEG38_Front.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, false);

                            break;
                        }

                    // One key fans out to a long list of back panels. Every non-null field is
                    // updated, not just the first, and the calls run in the listed order. Each
                    // panel receives identical arguments.
                    case "VID_1462&PID_3FA4":
                        {
                            if (Panel_MAG27CQ_Back != null)
                                Panel_MAG27CQ_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Independent of the test above; this panel is called whether or not
                            // the previous one was.
                            if (Panel_MAG32_Back != null)
                                Panel_MAG32_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_NXG25_Back != null)
                                Panel_NXG25_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_NXG253_Back != null)
                                Panel_NXG253_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MAG272R_Back != null)
                                Panel_MAG272R_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MAG272CR_Back != null)
                                Panel_MAG272CR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_Creator32_Back != null)
                                Panel_Creator32_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MAG271R_Back != null)
                                Panel_MAG271R_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MAG301CR_Back != null)
                                Panel_MAG301CR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MAG251RX_Back != null)
                                Panel_MAG251RX_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MAG270CR_Back != null)
                                Panel_MAG270CR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MAG271VCR_Back != null)
                                Panel_MAG271VCR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MPG343CQR_Back != null)
                                Panel_MPG343CQR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MPG321QRF_Back != null)
                                Panel_MPG321QRF_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MAG275R_Back != null)
                                Panel_MAG275R_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_AG321CR_Back != null)
                                Panel_AG321CR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MPG273CQR_Back != null)
                                Panel_MPG273CQR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MPG323CQR_Back != null)
                                Panel_MPG323CQR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MAG301RF_Back != null)
                                Panel_MAG301RF_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MPG341QR_Back != null)
                                Panel_MPG341QR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MAG321QR_Back != null)
                                Panel_MAG321QR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MAG273CQR_Back != null)
                                Panel_MAG273CQR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MAG401QR_Back != null)
                                Panel_MAG401QR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MEG342C_Back != null)
                                Panel_MEG342C_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MAG325CQRF_Back != null)
                                Panel_MAG325CQRF_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MPG271QRX_Back != null)
                                Panel_MPG271QRX_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // Another independent test in the fan-out.
                            if (Panel_MPG274URF_Back != null)
                                Panel_MPG274URF_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            // The last field in the fan-out. When all of the fields are null, this
                            // key makes no call at all.
                            if (Panel_MPG321URX_Back != null)
                                Panel_MPG321URX_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                            break;
                        }

                    // Device-based call on Panel_905D with a fixed false.
                    case "VID_1462&PID_905D":
                        {
                            if (Panel_905D != null)
                                Panel_905D.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB, false);

                            break;
                        }

                    // This is the only shape with two arguments, the style index and the colour.
                    // The select-all flag, the part offset, MainDevice and the Style entry are not
                    // passed.
                    case "GRAXE66":
                        {
                            // Panel_GRAXE66 receives CurrentStyleIndex directly rather than the
                            // Style entry. It relies only on the Style.Count check at the top for
                            // its range.
                            if (Panel_GRAXE66 != null)
                                Panel_GRAXE66.SetStyleEffect(CurrentStyleIndex, ColorPalette.GetCurrentRGB);

                            break;
                        }
                }
            }
        }
    }
}
