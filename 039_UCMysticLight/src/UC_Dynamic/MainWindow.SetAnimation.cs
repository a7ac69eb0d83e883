/*
 * Pushes the style, color and part selection currently shown on the page into the preview panel
 * that matches the first entry of tempList. SetAnimation reads shared state (the init flag,
 * tempList, CurrentPartIndex, CurrentStyleIndex, the select-all checkbox and the palettes) and
 * routes on that entry. An S01 item goes straight to the SLI panel. Any other item has its
 * MainDevice code translated through DataCenter.List_FileUI_Define and is then dispatched by one
 * large string switch. Each branch touches only panel fields that are non-null, so a device whose
 * panel was never built is passed over without error. Panels accept one of several SetStyleEffect
 * argument shapes, chosen per case.
 */
using CS_CommonAPI;
using CS_CommonAPI.APIClass;
using CS_CommonAPI.CommonMethod;
using CS_CommonAPI.Component;
using CS_CommonAPI.ExtensionMethod;
using CS_CommonAPI.Manager;
using System;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static Microsoft.Win32.SafeHandles.SafeFileHandle;
using WinDrawing = System.Drawing;
using WinForm = System.Windows.Forms;
using UC_Dynamic.Animation_3rd;
using UC_Dynamic.Animation_MB;
using UC_Dynamic.Animation_VGA;
using FixedCommon;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        #region 設置動態燈入口

        #region Animation ALL 設置入口

        /// <summary>
        /// Returns nothing and has no effect other than the SetStyleEffect calls it makes. It reads
        /// tempList[0] with no count check, so tempList must already hold at least one entry when
        /// bInited is true. It keeps no state between calls. Each call recomputes the name lookup
        /// and re-reads the checkbox and palette, so calling it again after any UI change simply
        /// reapplies the current on-screen choice. Every exit path returns normally: the guards
        /// return early, and every switch branch ends in a break.
        /// </summary>
        public void SetAnimation()
        {
            //=> 跳過整個入口，以此保障不會發生讀檔執行效果設置前，動態頁面已自動以預設值替前次狀態（避免 UI 跟實際執行有出入的狀況）
            if (bInited == false)
                return;

            // Several branches below read tempList[0].Style[CurrentStyleIndex], and every branch
            // passes the index on. An index at or past the end of that list ends the call here,
            // before any panel is touched. For example, with three styles in the list, indexes 0
            // to 2 continue and index 3 returns at once. The check is against tempList[0] only,
            // and it runs before the item type is examined, so it also applies to the S01 route.
            if (CurrentStyleIndex >= tempList[0].Style.Count)
                return;

            #region Old Create Mode (Fn Code)

            {
                //=> 設置動態燈 UI
                if (tempList[0].ItemType == "S01")
                {
                    // An S01 entry bypasses the define lookup and the device switch completely, so
                    // its MainDevice value never matters. The second argument is the part position
                    // relative to the entry's first part: with CurrentPartIndex 7 and
                    // tempList[0].Index 4, the panel receives 3. SelectAll.IsChecked is a nullable
                    // bool, and .Value throws InvalidOperationException when it is null. The
                    // checkbox must therefore hold a definite checked or unchecked state here and
                    // at every later call that reads .Value.
                    if (Panel_SLI != null)
                        Panel_SLI.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                }
                //=> Based On MainDevice
                else
                {
                    // Starts from the raw device code of the first entry. The loop below may
                    // replace it with the first field of a matching define entry. The switch keys
                    // on whichever string results, while the later panels that take a device
                    // argument are handed the untouched tempList[0].MainDevice instead.
                    string strMainDevice = tempList[0].MainDevice;

                    //=> 由 Device code 轉換成 File_UI_Define 的主要 Device 名稱
                    foreach (string strDevice in DataCenter.List_FileUI_Define)
                    {
                        // Each define entry is split on commas. The first field is the text that
                        // replaces the code, and the second field is compared against it. An entry
                        // with no comma yields a one-element array, and strSplit[1] then throws
                        // IndexOutOfRangeException, so every entry in the list must contain at
                        // least one comma. Fields after the second are ignored.
                        string[] strSplit = strDevice.Split(',');
                        // The == comparison on strings is ordinal and case-sensitive, and no
                        // trimming is done. An entry written with a space after its comma
                        // therefore never equals a code without that space, and the code would
                        // pass to the switch unchanged.
                        if (strSplit[1] == strMainDevice)
                        {
                            // Overwrites the working name, which only affects the switch below.
                            // Note that strMainDevice is compared in later iterations only if the
                            // loop continued, and the break that follows prevents that.
                            strMainDevice = strSplit[0];
                            // The first matching entry wins, and later entries carrying the same
                            // code are never consulted. When no entry matches, the loop runs to
                            // its end and strMainDevice keeps the raw code. This is why the switch
                            // carries labels of both forms: descriptive names produced by the
                            // lookup, and raw code strings that pass through untranslated.
                            break;
                        }
                    }

                    // A C# switch on a string compares with ordinal equality, so a label must
                    // match the lookup result exactly, including case, spacing and suffixes.
                    // Prefix or partial matches never apply. Every break in the cases exits this
                    // switch rather than the method. Because nothing follows the switch, each
                    // break in effect ends the call. A string with no label reaches default and
                    // updates nothing.
                    switch (strMainDevice)
                    {
                        // Stacked labels share one body, so either name reaches the same panel
                        // field. The null test lets the method run safely before that panel has
                        // been created, or on a machine where it never is. When the field is null
                        // the case simply ends and no other panel is tried.
                        case "Z370 GAMING PRO CARBON":
                        case "Z370 GAMING PRO CARBON AC":
                            {
                                if (Panel_7B45_2 == null)
                                    break;
                                // The standard four-argument call passes the select-all state, the
                                // part offset measured from tempList[0].Index, the style index,
                                // and the palette's current color. GetCurrentRGB is read at the
                                // moment of the call, so the panel gets whatever color the palette
                                // shows when SetAnimation runs.
                                Panel_7B45_2.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Each group of labels owns a distinct panel field. Adding another name
                        // that should drive an existing panel only needs one more stacked label
                        // here. A device needing a new panel needs a new field and its own case
                        // with the same null guard.
                        case "Z370 Gaming Infinite X":
                        case "Z390 Gaming Infinite X Plus 9":
                            {
                                // Same guard pattern as the other cases. A null field ends this
                                // case without falling back to any other panel, because C# does
                                // not allow fall-through from a non-empty case body.
                                if (Panel_B916_1 == null)
                                    break;
                                Panel_B916_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Two names share the panel field checked here. Neither of them can reach
                        // the panel of the preceding group, since labels are matched whole.
                        case "MEG Z490 Infinite X":
                        case "MEG Z590 Infinite X":
                            {
                                if (Panel_B916_Z490 == null)
                                    break;
                                Panel_B916_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Three names lead to one panel. Any one of them being produced by the
                        // lookup is enough; they are alternatives, not requirements.
                        case "B360 Gaming Infinite A":
                        case "B365 Gaming Infinite A 9":
                        case "H310 Gaming Infinite":
                            {
                                if (Panel_B915_1 == null)
                                    break;
                                Panel_B915_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // A single-label case. The same name appearing in another case would be a
                        // compile error, so each string can route to only one panel.
                        case "MAG H410 Infinite":
                            {
                                if (Panel_B915_H410 == null)
                                    break;
                                Panel_B915_H410.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Two more names map to one panel. As everywhere in this switch, the order
                        // of cases has no effect on which one matches, because each label is
                        // unique.
                        case "Z370 Gaming Aegis Ti3":
                        case "Z270 Gaming Aegis Ti3":
                            {
                                if (Panel_B917_1 == null)
                                    break;
                                Panel_B917_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // This single name drives its own panel field. The remaining arguments are
                        // identical to the neighboring cases, so only the chosen field differs.
                        case "B360 Gaming Aegis 3 8":
                            {
                                if (Panel_B918_1 == null)
                                    break;
                                Panel_B918_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Another single-name case with the standard guard and four-argument call.
                        case "H310 Gaming Nightblade MI3 8":
                            {
                                if (Panel_B919_1 == null)
                                    break;
                                Panel_B919_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Five names map to one panel, and two of them differ only by a trailing
                        // suffix. Because matching is exact, each spelling the lookup might
                        // produce needs its own label, or it would fall to default.
                        case "H310 Gaming Trident3":
                        case "MPG H410 Trident 3":
                        case "MPG H510 Trident 3":
                        case "MPG H610 Trident 3":
                        case "MPG H610 Trident 3 13":
                            {
                                if (Panel_B920_1 == null)
                                    break;
                                Panel_B920_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Four names share this panel. A name in the next two cases differs from
                        // these only by its ending, yet reaches a different panel, because no
                        // prefix matching takes place.
                        case "Trident X":
                        case "Trident X Plus":
                        case "Trident A Plus":
                        case "Trident X 10":
                            {
                                if (Panel_B926_1 == null)
                                    break;
                                Panel_B926_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Routed to its own panel even though its text overlaps the labels just
                        // above, showing that near-identical names are kept apart by exact
                        // matching.
                        case "Trident A 10":
                            {
                                if (Panel_B926_B460 == null)
                                    break;
                                Panel_B926_B460.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // A shorter name that is itself a prefix of the labels in the two previous
                        // cases. It still selects a third, separate panel.
                        case "Trident A":
                            {
                                if (Panel_B926_1_B360 == null)
                                    break;
                                Panel_B926_1_B360.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Two names, one panel, standard guard and call.
                        case "H310 Gaming Infinite S":
                        case "MAG H410 Infinite S":
                            {
                                if (Panel_B928_1 == null)
                                    break;
                                Panel_B928_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Six names share this panel. Any of them produced by the define lookup
                        // sends the same four arguments to it.
                        case "Z390 Prestige P100":
                        case "B360 Prestige P100A":
                        case "Z490 Creator P100X":
                        case "Creator B460 P100A":
                        case "Creator Z590 P100X":
                        case "Creator B560 P100A":
                            {
                                if (Panel_B929_1 == null)
                                    break;
                                Panel_B929_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Three newer names route to a separate panel field from the group just
                        // above, even though the names look related.
                        case "Creator Z690 P100X":
                        case "Creator B660 P100A":
                        case "Creator B760 P100A":
                            {
                                if (Panel_B929_2 == null)
                                    break;
                                Panel_B929_2.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Four names share this panel field, and the call is identical to the
                        // other single-panel cases.
                        case "MEG Z490 Aegis Ti5":
                        case "MEG Z590 Aegis Ti5":
                        case "MEG Z690 Aegis Ti5":
                        case "MEG Z790 Aegis Ti5":
                            {
                                if (Panel_B931_Z490 == null)
                                    break;
                                Panel_B931_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // A single name with its own panel field.
                        case "MEG Z790 Trident X2":
                            {
                                if (Panel_B922_1 == null)
                                    break;
                                Panel_B922_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Three names including a suffixed spelling, again listed separately
                        // because matching is exact.
                        case "Creator B560 P50":
                        case "Creator H610 P50":
                        case "Creator H610 P50 13":
                            {
                                if (Panel_B937_1 == null)
                                    break;
                                Panel_B937_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Last of the descriptive-name labels before the raw-code labels begin.
                        case "MAG B300 Trident S":
                            {
                                if (Panel_B936_1 == null)
                                    break;
                                Panel_B936_1.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B22V2
                        case "MS-7B22_2":
                            {
                                // From here, labels take the raw code form. Such a label is
                                // reached when the define lookup found no entry for the code, or
                                // when an entry's first field is exactly that string. Two raw
                                // codes that share a prefix but differ after the underscore are
                                // separate revisions, each with its own panel unless stacked.
                                if (Panel_7B22_2_H370 == null)
                                    break;
                                Panel_7B22_2_H370.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);

                                break;
                            }
                        //=> 7B22
                        case "MS-7B22_3":
                            {
                                // The code differs from the previous case only in its final digit,
                                // and it selects a different panel field.
                                if (Panel_7B22_3_B360 == null)
                                    break;
                                Panel_7B22_3_B360.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B53
                        case "MS-7B53_1":
                            {
                                // For three specific MKT values reported by the platform, this
                                // branch updates nothing, even when its panel exists. The MKT test
                                // runs before the null test, so those platforms never reach the
                                // panel. MKT is compared exactly, so any other value, including a
                                // differently cased one, goes on to the panel call.
                                if (DataCenter.PlatformInfo.MKT == "B360M PRO-VH"
                                    || DataCenter.PlatformInfo.MKT == "B360M FIRE"
                                    || DataCenter.PlatformInfo.MKT == "B360M WIND")
                                    break;

                                // The null guard applies only after the platform exclusions above
                                // have passed.
                                if (Panel_7B53_1_B360M == null)
                                    break;

                                Panel_7B53_1_B360M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);

                                break;
                            }
                        //=> 7B28V2
                        case "MS-7B28_1":
                            {
                                // The standard pattern for a raw-code label. Revision _1 and
                                // revision _3 of the same code below have separate panel fields.
                                if (Panel_7B28_1_H310 == null)
                                    break;

                                Panel_7B28_1_H310.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B28
                        case "MS-7B28_3":
                            {
                                // A separate panel for another revision of the code in the
                                // previous case.
                                if (Panel_7B28_3_H310 == null)
                                    break;

                                Panel_7B28_3_H310.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B23
                        case "MS-7B23_1":
                            {
                                // Standard guard and call for this code.
                                if (Panel_7B23_1_B360M == null)
                                    break;

                                Panel_7B23_1_B360M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B23V2
                        case "MS-7B23_2":
                            {
                                // Revision _2 of the code above gets its own panel field rather
                                // than sharing the _1 one.
                                if (Panel_7B23_2_B360M == null)
                                    break;

                                Panel_7B23_2_B360M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B24
                        case "MS-7B24_1":
                            {
                                // Standard guard and four-argument call.
                                if (Panel_7B24_1_B360M == null)
                                    break;

                                Panel_7B24_1_B360M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);

                                break;
                            }
                        //=> 7B19
                        case "MS-7B19_1":
                            {
                                // Standard guard and four-argument call, with no platform check.
                                if (Panel_7B19_1_B360M == null)
                                    break;
                                Panel_7B19_1_B360M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B31
                        case "MS-7B31_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B31_1_B360I == null)
                                    break;
                                Panel_7B31_1_B360I.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B51
                        case "MS-7B51_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B51_1_Z390 == null)
                                    break;
                                Panel_7B51_1_Z390.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B98
                        case "MS-7B98_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B98_1_Z390 == null)
                                    break;
                                Panel_7B98_1_Z390.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C00
                        case "MS-7C00_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C00_1_Z390M == null)
                                    break;
                                Panel_7C00_1_Z390M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C04
                        case "MS-7C04_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C04_1_Z390I == null)
                                    break;
                                Panel_7C04_1_Z390I.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C13
                        case "MS-7C13_1":
                            {
                                // One code serves two panel layouts, chosen by the platform's MKT
                                // string. On a match, the alternative panel is used, and the break
                                // exits the switch even when that panel is null. The general panel
                                // below is therefore never a fallback for that platform. Every
                                // other MKT value reaches the general panel.
                                if (DataCenter.PlatformInfo.MKT == "H310M PRO-VLH PLUS")
                                {
                                    if (Panel_7C13_1_H310M_VH != null)
                                        Panel_7C13_1_H310M_VH.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                    break;
                                }

                                // Reached only when MKT did not match. A null general panel ends
                                // the case without touching the alternative one.
                                if (Panel_7C13_1_H310M == null)
                                    break;
                                Panel_7C13_1_H310M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C10
                        case "MS-7C10_1":
                            {
                                // Same split-by-MKT structure as the case above: the matching
                                // platform uses the alternative panel only, and every other
                                // platform goes to the general panel.
                                if (DataCenter.PlatformInfo.MKT == "H310M PRO-V PLUS")
                                {
                                    if (Panel_7C10_1_H310M_V != null)
                                        Panel_7C10_1_H310M_V.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                    break;
                                }

                                // Written as a non-null test followed by a break instead of a
                                // null-test break. The effect is the same, because the case ends
                                // either way.
                                if (Panel_7C10_1_H310M_D != null)
                                    Panel_7C10_1_H310M_D.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                     CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C01
                        case "MS-7C01_1":
                            {
                                // Standard guard and call for this code.
                                if (Panel_7C01_1_H310M == null)
                                    break;

                                Panel_7C01_1_H310M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C06
                        case "MS-7C06_1":
                            {
                                // Standard guard and call for this code.
                                if (Panel_7C06_1_X299 == null)
                                    break;
                                Panel_7C06_1_X299.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C05
                        case "MS-7C05_1":
                            {
                                // Standard guard and call for this code.
                                if (Panel_7C05_1_X299M == null)
                                    break;
                                Panel_7C05_1_X299M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B94
                        case "MS-7B94_1":
                        //=> 7B96
                        case "MS-7B96_1":
                            {
                                // Both codes are recognized but update no panel. In effect they
                                // behave the same as a name reaching default, so matching them
                                // changes nothing observable here.
                                break;
                            }
                        //=> 7B16
                        case "MS-7B16_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B16_1_B360 == null)
                                    break;
                                Panel_7B16_1_B360.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B10
                        case "MS-7B10_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B10_1_Z390 == null)
                                    break;
                                Panel_7B10_1_Z390.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B12
                        case "MS-7B12_1":
                            {
                                if (Panel_7B12_1_Z390 == null)
                                    break;
                                // The call is on one line here, but its arguments are the same
                                // four as the multi-line calls around it.
                                Panel_7B12_1_Z390.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B17
                        case "MS-7B17_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B17_1_Z390 == null)
                                    break;
                                Panel_7B17_1_Z390.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }

                        //=> 7B17V2
                        case "MS-7B17_2":
                            {
                                // Revision _2 of the code above has its own panel field.
                                if (Panel_7B17_2_Z390 == null)
                                    break;
                                Panel_7B17_2_Z390.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B18
                        case "MS-7B18_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B18_1_Z390 == null)
                                    break;
                                Panel_7B18_1_Z390.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B50
                        case "MS-7B50_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B50_1_Z390M == null)
                                    break;
                                Panel_7B50_1_Z390M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C70
                        case "MS-7C70_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C70_1_Z490 == null)
                                    break;
                                Panel_7C70_1_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C71
                        case "MS-7C71_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C71_1_Z490 == null)
                                    break;
                                Panel_7C71_1_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C73
                        case "MS-7C73_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C73_1_Z490 == null)
                                    break;
                                Panel_7C73_1_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C75
                        case "MS-7C75_2":
                            {
                                // Only revision _2 of this code has a label. A _1 code arriving
                                // untranslated would reach default.
                                if (Panel_7C75_2_Z490 == null)
                                    break;
                                Panel_7C75_2_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C76
                        case "MS-7C76_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C76_1_Z490M == null)
                                    break;
                                Panel_7C76_1_Z490M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C79
                        case "MS-7C79_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C79_1_Z490 == null)
                                    break;
                                Panel_7C79_1_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C80
                        case "MS-7C80_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C80_1_Z490 == null)
                                    break;
                                Panel_7C80_1_Z490.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C81
                        case "MS-7C81_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C81_1_B460 == null)
                                    break;
                                Panel_7C81_1_B460.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D03
                        case "MS-7D03_1":
                        // A second revision stacked onto the first, so both revisions drive the
                        // same _1 panel field.
                        case "MS-7D03_2":
                            {
                                if (Panel_7D03_1_Z590 == null)
                                    break;
                                Panel_7D03_1_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D04
                        case "MS-7D04_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7D04_1_Z590 == null)
                                    break;
                                Panel_7D04_1_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D06
                        case "MS-7D06_1":
                            {
                                // The MKT value chooses between an alternative panel and the
                                // general one. A matching platform never reaches the general
                                // panel, even when the alternative panel is null.
                                if (DataCenter.PlatformInfo.MKT == "MPG Z590 CARBON EK X")
                                {
                                    if (Panel_7D06_1_Z590_EK != null)
                                        Panel_7D06_1_Z590_EK.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                    break;
                                }

                                // Non-null form of the guard. Its effect is identical to the
                                // null-break used elsewhere.
                                if (Panel_7D06_1_Z590 != null)
                                    Panel_7D06_1_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                        CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D06V2
                        case "MS-7D06_2":
                            {
                                // Revision _2 is kept separate from the MKT split above and always
                                // uses its own panel.
                                if (Panel_7D06_2_Z590 == null)
                                    break;
                                Panel_7D06_2_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D07
                        case "MS-7D07_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7D07_1_Z590 == null)
                                    break;
                                Panel_7D07_1_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D07V2
                        case "MS-7D07_2":
                            {
                                // Revision _2 of the code above, with its own panel field.
                                if (Panel_7D07_2_Z590 == null)
                                    break;
                                Panel_7D07_2_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D07V3
                        case "MS-7D07_3":
                            {
                                // Revision _3, with yet another panel field, so three revisions of
                                // this code drive three panels.
                                if (Panel_7D07_3_Z590 == null)
                                    break;
                                Panel_7D07_3_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D08
                        case "MS-7D08_1":
                        //=> 7D08V2
                        case "MS-7D08_2":
                            {
                                // Two revisions stacked on one body share the _1 panel field here,
                                // unlike the neighboring codes whose revisions each have a panel
                                // of their own.
                                if (Panel_7D08_1_Z590 == null)
                                    break;
                                Panel_7D08_1_Z590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D12
                        case "MS-7D12_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7D12_1_Z590M == null)
                                    break;
                                Panel_7D12_1_Z590M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D15
                        case "MS-7D15_1":
                        // Revision _2 stacked onto _1, sharing the same panel.
                        case "MS-7D15_2":
                            {
                                if (Panel_7D15_1_B560 == null)
                                    break;
                                Panel_7D15_1_B560.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B79
                        case "MS-7B79_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B79_1_X470 == null)
                                    break;
                                Panel_7B79_1_X470.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B79V2
                        case "MS-7B79_2":
                            {
                                // Revision _2, with its own panel field.
                                if (Panel_7B79_2_X470 == null)
                                    break;
                                Panel_7B79_2_X470.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B79V3
                        case "MS-7B79_3":
                            {
                                // Revision _3 uses a panel field with a different suffix from
                                // revisions _1 and _2.
                                if (Panel_7B79_3_X470_Max == null)
                                    break;
                                Panel_7B79_3_X470_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B79V4
                        case "MS-7B79_4":
                            {
                                // Revision _4 has a panel field of its own, separate from _3.
                                if (Panel_7B79_4_X470_Max == null)
                                    break;
                                Panel_7B79_4_X470_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B77
                        case "MS-7B77_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B77_1_X470 == null)
                                    break;
                                Panel_7B77_1_X470.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B78
                        case "MS-7B78_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B78_1_X470 == null)
                                    break;
                                Panel_7B78_1_X470.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B85
                        case "MS-7B85_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B85_1_B450 == null)
                                    break;
                                Panel_7B85_1_B450.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B92
                        case "MS-7B92_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B92_1_X399 == null)
                                    break;
                                Panel_7B92_1_X399.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B86V1
                        case "MS-7B86_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B86_1_B450 == null)
                                    break;
                                Panel_7B86_1_B450.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B86V2
                        case "MS-7B86_2":
                            {
                                // Revision _2 drives a field whose name carries _1 plus an extra
                                // suffix. The number in a field name does not have to match the
                                // code's revision; only this case decides the mapping.
                                if (Panel_7B86_1_B450_APRO == null)
                                    break;
                                Panel_7B86_1_B450_APRO.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B86 V3
                        case "MS-7B86_3":
                            {
                                // Revision _3, with its own panel field.
                                if (Panel_7B86_3_B450_Max == null)
                                    break;
                                Panel_7B86_3_B450_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B86 V4
                        case "MS-7B86_4":
                            {
                                // Revision _4, with its own panel field.
                                if (Panel_7B86_4_B450_Max == null)
                                    break;
                                Panel_7B86_4_B450_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B87
                        case "MS-7B87_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B87_1_B450M == null)
                                    break;
                                Panel_7B87_1_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7A39
                        case "MS-7A39_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7A39_1_A320M == null)
                                    break;
                                Panel_7A39_1_A320M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7A40V2
                        case "MS-7A40_2":
                            {
                                // Standard single-panel case.
                                if (Panel_7A40_2_B450I == null)
                                    break;
                                Panel_7A40_2_B450I.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C02
                        case "MS-7C02_1":
                            {
                                // On the matching MKT, this case uses the same _Max panel field
                                // that the _3 revision below always uses. The break after the call
                                // leaves the switch whether or not that panel exists.
                                if (DataCenter.PlatformInfo.MKT == "B450 TOMAHAWK MAX")
                                {
                                    if (Panel_7C02_1_B450_Max != null)
                                        Panel_7C02_1_B450_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                            CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                    break;
                                }

                                // The general panel for this code, reached for every other MKT
                                // value.
                                if (Panel_7C02_1_B450 == null)
                                    break;
                                Panel_7C02_1_B450.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C02 V3
                        case "MS-7C02_3":
                            {
                                // Shares its panel field with the MKT branch of the previous case,
                                // so either route ends up updating the same panel object.
                                if (Panel_7C02_1_B450_Max == null)
                                    break;
                                Panel_7C02_1_B450_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B89V1
                        case "MS-7B89_1":
                            {
                                // The MKT value picks the _Max panel; other platforms use the
                                // general panel below. A matching platform with a null _Max panel
                                // updates nothing.
                                if (DataCenter.PlatformInfo.MKT == "B450M MORTAR MAX")
                                {
                                    if (Panel_7B89_1_B450M_Max != null)
                                        Panel_7B89_1_B450M_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                            CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                    break;
                                }

                                if (Panel_7B89_1_B450M == null)
                                    break;
                                Panel_7B89_1_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B89V2
                        case "MS-7B89_2":
                            {
                                // Revision _2, with its own panel field and no MKT check.
                                if (Panel_7B89_2_B450M == null)
                                    break;
                                Panel_7B89_2_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B90V1
                        case "MS-7B90_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B90_1_B450M == null)
                                    break;
                                Panel_7B90_1_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B90V2
                        case "MS-7B90_2":
                            {
                                // Revision _2, with its own panel field.
                                if (Panel_7B90_2_B450M == null)
                                    break;
                                Panel_7B90_2_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7A38V3
                        case "MS-7A38_3":
                            {
                                // The revisions of this code from _3 to _8 below each map to a
                                // separate panel field.
                                if (Panel_7A38_3_B450M == null)
                                    break;
                                Panel_7A38_3_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7A38V4
                        case "MS-7A38_4":
                            {
                                // Revision _4, with its own field.
                                if (Panel_7A38_4_B450M == null)
                                    break;
                                Panel_7A38_4_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7A38V5
                        case "MS-7A38_5":
                            {
                                // Revision _5, with its own field.
                                if (Panel_7A38_5_B450M == null)
                                    break;
                                Panel_7A38_5_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7A38V6
                        case "MS-7A38_6":
                            {
                                // Revision _6, with its own field.
                                if (Panel_7A38_6_B450M == null)
                                    break;
                                Panel_7A38_6_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7A38V7
                        case "MS-7A38_7":
                            {
                                // Revision _7, with its own field.
                                if (Panel_7A38_7_B450M == null)
                                    break;
                                Panel_7A38_7_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7A38V8
                        case "MS-7A38_8":
                            {
                                // Revision _8 uses the _Max-suffixed field.
                                if (Panel_7A38_8_B450M_Max == null)
                                    break;
                                Panel_7A38_8_B450M_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B84V1
                        case "MS-7B84_1":
                            {
                                // The MKT value routes this code to a panel whose field name
                                // differs from the general one. The revision _2 case below reuses
                                // that same alternative panel for a different MKT string.
                                if (DataCenter.PlatformInfo.MKT == "A320M PRO-M2")
                                {
                                    if (Panel_7B84_1_A320M != null)
                                        Panel_7B84_1_A320M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                    break;
                                }

                                // The general panel here is also the final fallback in the
                                // revision _2 case below.
                                if (Panel_7B84_1_B450M == null)
                                    break;
                                Panel_7B84_1_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B84V2
                        case "MS-7B84_2":
                            {
                                // MKT is read once into a local because it is compared twice. The
                                // tests run in order, and the first match breaks out of the
                                // switch.
                                string strMKT = DataCenter.PlatformInfo.MKT;

                                // This MKT value selects the same alternative panel field as the
                                // _1 case above. The MKT string differs from the one in the _1
                                // case, and each is compared exactly.
                                if (strMKT == "A320M PRO-M2 V2")
                                {
                                    if (Panel_7B84_1_A320M != null)
                                        Panel_7B84_1_A320M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                            CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                    break;
                                }

                                // The second MKT value selects a different _Max panel. It is
                                // reached only when the first comparison failed.
                                if (strMKT == "B450M PRO-M2 MAX")
                                {
                                    if (Panel_7B84_2_B450M_Max != null)
                                        Panel_7B84_2_B450M_Max.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                            CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                    break;
                                }

                                // With neither MKT value matched, revision _2 falls back to the
                                // same general panel field as revision _1.
                                if (Panel_7B84_1_B450M == null)
                                    break;
                                Panel_7B84_1_B450M.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C34
                        case "MS-7C34_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C34_1_X570 == null)
                                    break;
                                Panel_7C34_1_X570.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C35
                        case "MS-7C35_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C35_1_X570 == null)
                                    break;
                                Panel_7C35_1_X570.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C36
                        case "MS-7C36_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C36_1_X570 == null)
                                    break;
                                Panel_7C36_1_X570.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C37
                        case "MS-7C37_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C37_1_X570 == null)
                                    break;
                                Panel_7C37_1_X570.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C37V2
                        case "MS-7C37_2":
                            {
                                // Revision _2 of the code above, with its own field.
                                if (Panel_7C37_2_X570 == null)
                                    break;
                                Panel_7C37_2_X570.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7B93
                        case "MS-7B93_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7B93_1_X570 == null)
                                    break;
                                Panel_7B93_1_X570.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C84
                        case "MS-7C84_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C84_1_X570 == null)
                                    break;
                                Panel_7C84_1_X570.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D50
                        case "MS-7D50_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7D50_1_X570S == null)
                                    break;
                                Panel_7D50_1_X570S.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D52
                        case "MS-7D52_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7D52_1_X570S == null)
                                    break;
                                Panel_7D52_1_X570S.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D53
                        case "MS-7D53_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7D53_1_X570S == null)
                                    break;
                                Panel_7D53_1_X570S.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D54
                        case "MS-7D54_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7D54_1_X570S == null)
                                    break;
                                Panel_7D54_1_X570S.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7D54V2
                        case "MS-7D54_2":
                            {
                                // Revision _2, with its own field.
                                if (Panel_7D54_2_X570S == null)
                                    break;
                                Panel_7D54_2_X570S.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C59
                        case "MS-7C59_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C59_1_X590 == null)
                                    break;
                                Panel_7C59_1_X590.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        // Matches this code and leaves at once without touching any panel. This is
                        // the same outcome as default, and it is written without a braced block.
                        case "MS-7C60_1":
                            break;
                        //=> 7C90
                        case "MS-7C90_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C90_1_B550 == null)
                                    break;
                                Panel_7C90_1_B550.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C91
                        case "MS-7C91_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C91_1_B550 == null)
                                    break;
                                Panel_7C91_1_B550.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C91V2
                        case "MS-7C91_2":
                            {
                                // Revision _2, with its own field.
                                if (Panel_7C91_2_B550 == null)
                                    break;
                                Panel_7C91_2_B550.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 7C56
                        case "MS-7C56_1":
                            {
                                // Standard single-panel case.
                                if (Panel_7C56_1_B550 == null)
                                    break;
                                Panel_7C56_1_B550.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> 1562
                        case "VID_1462&PID_1562":
                            {
                                // This code drives two panels with the same arguments. The first
                                // is optional; a null first panel does not stop the second,
                                // because only the second uses the null-break form.
                                if (Panel_NB_1562 != null)
                                    Panel_NB_1562.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);

                                // If this second panel is null the case ends here, but by then the
                                // first panel, when present, has already been updated.
                                if (Panel_NB_17Lx == null)
                                    break;
                                Panel_NB_17Lx.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);

                                break;
                            }
                        // Labels of this long hex-digit form are matched as opaque strings,
                        // exactly and case-sensitively. Several of them stacked together drive the
                        // same pair of panels.
                        case "10DE1B0636601462":
                        case "10DE1B0636611462":
                        case "10DE1B0636621462":
                        case "10DE1B0636641462":
                            {
                                // A fifth argument appears here. RainbowColor.IsChecked == true
                                // turns the nullable checkbox state into false when it is
                                // unchecked or null. Unlike SelectAll.IsChecked.Value, this
                                // comparison cannot throw.
                                if (Panel_1080Ti_Lightning_Front != null)
                                    Panel_1080Ti_Lightning_Front.SetStyleEffect(
                                        CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                        CurrentPartIndex - tempList[0].Index,
                                        CurrentStyleIndex,
                                        ColorPalette.GetCurrentRGB,
                                        ColorPalette.RainbowColor.IsChecked == true);

                                // The second panel is updated after the first with identical
                                // arguments. Each has its own guard, so either one can be missing.
                                if (Panel_1080Ti_Lightning_Back == null)
                                    break;
                                Panel_1080Ti_Lightning_Back.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE1B06360B1462":
                        case "10DE1B06360C1462":
                        case "10DE1B06360D1462":
                            {
                                // The first panel of this pair gets the four-argument call with no
                                // rainbow flag, while the second panel gets the five-argument
                                // call. The two panels therefore receive different argument lists.
                                if (Panel_1080Ti_TRIO_Front != null)
                                    Panel_1080Ti_TRIO_Front.SetStyleEffect(CheckBox_SelectAll.SelectAll.IsChecked.Value, CurrentPartIndex - tempList[0].Index, CurrentStyleIndex, ColorPalette.GetCurrentRGB);

                                if (Panel_1080Ti_TRIO_Back == null)
                                    break;
                                Panel_1080Ti_TRIO_Back.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        // Thirteen keys share this pair of panels. Adding another key here needs
                        // no other change.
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
                                // In this pair the Back panel is updated before the Front panel,
                                // the reverse of the earlier pairs. Both receive the same five
                                // arguments.
                                if (Panel_2080Ti_TRIO_Back != null)
                                    Panel_2080Ti_TRIO_Back.SetStyleEffect(
                                        CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                        CurrentPartIndex - tempList[0].Index,
                                        CurrentStyleIndex,
                                        ColorPalette.GetCurrentRGB,
                                        ColorPalette.RainbowColor.IsChecked == true);

                                // A null Front panel ends the case after the Back panel has
                                // already been handled.
                                if (Panel_2080Ti_TRIO_Front == null)
                                    break;
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE1E0737701462":
                        case "10DE1E0737711462":
                        case "10DE1E0737721462":
                            {
                                // A single panel with the five-argument call, shared by three
                                // keys.
                                if (Panel_2080Ti_LIGNTNING == null)
                                    break;
                                Panel_2080Ti_LIGNTNING.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);
                                break;
                            }
                        case "10DE1E0437101462":
                        case "10DE1E0737101462":
                        case "10DE1E07371B1462":
                        case "10DE1E8737211462":
                        case "10DE1E8237211462":
                        case "10DE1E84C7281462":
                        case "10DE1F0737301462":
                            {
                                // Seven keys share one panel with the five-argument call.
                                if (Panel_2080Ti_DUKE == null)
                                    break;
                                Panel_2080Ti_DUKE.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE1E0737171462":
                        case "10DE1E0737191462":
                            {
                                // Two keys share one panel.
                                if (Panel_2080Ti_SEA == null)
                                    break;
                                Panel_2080Ti_SEA.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE1E8737281462":
                        case "10DE1E07C72E1462":
                        case "10DE1E87372A1462":
                        case "10DE1E81C72E1462":
                        case "10DE1E81C72F1462":
                            {
                                // Five keys share one panel with the five-argument call.
                                if (Panel_2080_SEA == null)
                                    break;
                                Panel_2080_SEA.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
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
                                // Twelve keys drive this Back and Front pair. The Back panel is
                                // updated first, and the Front panel's null-break ends the case.
                                if (Panel_2080Ti_GAMING_Back != null)
                                    Panel_2080Ti_GAMING_Back.SetStyleEffect(
                                        CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                        CurrentPartIndex - tempList[0].Index,
                                        CurrentStyleIndex,
                                        ColorPalette.GetCurrentRGB,
                                        ColorPalette.RainbowColor.IsChecked == true);

                                if (Panel_2080Ti_GAMING_Front == null)
                                    break;
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE1F0737341462":
                        case "10DE1F02C7511462":
                        case "10DE1F0237341462":
                        case "10DE1F06C7541462":
                        case "10DE1E84C7301462":
                            {
                                // Five keys, but only a Back panel is called here; no Front panel
                                // is touched by these keys.
                                if (Panel_2080Ti_ARMOR_Back == null)
                                    break;
                                Panel_2080Ti_ARMOR_Back.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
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
                                // Fourteen keys share a single panel with the five-argument call.
                                if (Panel_2060_GAMING == null)
                                    break;
                                Panel_2060_GAMING.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE1F8238701462":
                        case "10DE1F8238711462":
                        case "10DE1F8238001462":
                        case "10DE1F8238011462":
                        case "10DE218738501462":
                        case "10DE218738511462":
                        case "10DE218838501462":
                        case "10DE218838511462":
                            {
                                if (Panel_TU117 == null)
                                    break;
                                // The last argument is the literal false, so this panel never
                                // receives the rainbow checkbox state, whatever the palette shows.
                                Panel_TU117.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    false);

                                break;
                            }
                        case "10DE1E0712A410DE":
                        case "10DE1E8712A610DE":
                            {
                                if (Panel_NV_Public == null)
                                    break;
                                // This panel takes the four-argument call, so the rainbow state is
                                // not passed even though it is passed to the panels around it.
                                Panel_NV_Public.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "1002731F38161462":
                        case "1002731F38171462":
                        case "1002731F38181462":
                        case "1002731F38191462":
                        case "1002734038201462":
                        case "1002734038211462":
                        case "1002731FC8101462":
                        case "1002731FC8111462":
                            {
                                // Eight keys, and only a Back panel is updated.
                                if (Panel_5700_GAMING_Back == null)
                                    break;
                                Panel_5700_GAMING_Back.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE220638821462":
                        case "10DE220638831462":
                            {
                                // The Back panel is updated first and then the Front panel, both
                                // with the rainbow flag.
                                if (Panel_3080_TRIO_Back != null)
                                    Panel_3080_TRIO_Back.SetStyleEffect(
                                        CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                        CurrentPartIndex - tempList[0].Index,
                                        CurrentStyleIndex,
                                        ColorPalette.GetCurrentRGB,
                                        ColorPalette.RainbowColor.IsChecked == true);

                                if (Panel_3080_TRIO_Front == null)
                                    break;
                                Panel_3080_TRIO_Front.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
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
                                // This Front panel field is also used by a later case with a
                                // different Back panel, so the same front preview can be reached
                                // by either group of keys.
                                if (Panel_3080_TRIO_Suprim_Back != null)
                                    Panel_3080_TRIO_Suprim_Back.SetStyleEffect(
                                        CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                        CurrentPartIndex - tempList[0].Index,
                                        CurrentStyleIndex,
                                        ColorPalette.GetCurrentRGB,
                                        ColorPalette.RainbowColor.IsChecked == true);

                                if (Panel_3080_TRIO_Suprim_Front == null)
                                    break;
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE220350901462":
                            {
                                // A single key drives this Back and Front pair.
                                if (Panel_3090_TRIO_Suprim16Pin_Back != null)
                                    Panel_3090_TRIO_Suprim16Pin_Back.SetStyleEffect(
                                        CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                        CurrentPartIndex - tempList[0].Index,
                                        CurrentStyleIndex,
                                        ColorPalette.GetCurrentRGB,
                                        ColorPalette.RainbowColor.IsChecked == true);

                                if (Panel_3090_TRIO_Suprim16Pin_Front == null)
                                    break;
                                Panel_3090_TRIO_Suprim16Pin_Front.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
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
                                // A separate Back panel is paired with the same Front panel field
                                // used two cases above. The two key groups share their front
                                // preview but not their back one.
                                if (Panel_3080_TRIO_Suprim_Back2 != null)
                                    Panel_3080_TRIO_Suprim_Back2.SetStyleEffect(
                                        CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                        CurrentPartIndex - tempList[0].Index,
                                        CurrentStyleIndex,
                                        ColorPalette.GetCurrentRGB,
                                        ColorPalette.RainbowColor.IsChecked == true);

                                if (Panel_3080_TRIO_Suprim_Front == null)
                                    break;
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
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
                                // Twenty-six keys share one Front-only panel with the
                                // five-argument call.
                                if (Panel_3080_TRIO_ND_Front == null)
                                    break;
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE220350911462":
                            {
                                // A single key with its own Front-only panel.
                                if (Panel_3090_TRIO_ND16Pin_Front == null)
                                    break;
                                Panel_3090_TRIO_ND16Pin_Front.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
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
                                // Twelve keys share a Front-only panel. One of them has a
                                // different leading hex group from the others, and it still
                                // counts, since matching compares whole strings.
                                if (Panel_3080_TRIO_NB_Front == null)
                                    break;
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE2507C9791462":
                            {
                                // A single key with its own Front-only panel.
                                if (Panel_3080_TRIO_NB_N3_Front == null)
                                    break;
                                Panel_3080_TRIO_NB_N3_Front.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE268451041462":
                            {
                                // Single-key, single-panel case with the rainbow flag.
                                if (Panel_4000_AD103_SUPRIM_LC_MS01 == null)
                                    break;
                                Panel_4000_AD103_SUPRIM_LC_MS01.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE268451021462":
                            {
                                // Single-key, single-panel case with the rainbow flag.
                                if (Panel_4000_AD103_SUPRIM_MS11 == null)
                                    break;
                                Panel_4000_AD103_SUPRIM_MS11.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE268451031462":
                            {
                                // Single-key, single-panel case with the rainbow flag.
                                if (Panel_4000_AD103_GAMING_TRIO_MS21 == null)
                                    break;
                                Panel_4000_AD103_GAMING_TRIO_MS21.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE270451151462":
                            {
                                // Single-key, single-panel case with the rainbow flag.
                                if (Panel_4000_AD103_GAMING_TRIO_W_MS21 == null)
                                    break;
                                Panel_4000_AD103_GAMING_TRIO_W_MS21.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE268451061462":
                            {
                                // Single-key, single-panel case with the rainbow flag.
                                if (Panel_4000_AD103_TRIO_MS31 == null)
                                    break;
                                Panel_4000_AD103_TRIO_MS31.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10DE268451051462":
                            {
                                // This key drives a Back and Front pair. The Back panel is updated
                                // first.
                                if (Panel_4000_AD103_TRIO_MS41_Back != null)
                                    Panel_4000_AD103_TRIO_MS41_Back.SetStyleEffect(
                                        CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                        CurrentPartIndex - tempList[0].Index,
                                        CurrentStyleIndex,
                                        ColorPalette.GetCurrentRGB,
                                        ColorPalette.RainbowColor.IsChecked == true);

                                if (Panel_4000_AD103_TRIO_MS41_Front == null)
                                    break;
                                Panel_4000_AD103_TRIO_MS41_Front.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "10027000fake1462":
                            {
                                // Single-key, single-panel case with the rainbow flag.
                                if (Panel_AMD_7000_RADEON_MS21 == null)
                                    break;
                                Panel_AMD_7000_RADEON_MS21.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "1002744C52001462":
                            {
                                // Single-key, single-panel case with the rainbow flag.
                                if (Panel_7000_RADEON_X3_MS21 == null)
                                    break;
                                Panel_7000_RADEON_X3_MS21.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "100273BF39511462":
                        case "100273BF39521462":
                        case "100273AF39551462":
                        case "100273BF39531462":
                        case "100273BF39611462":
                        case "100273BF39621462":
                            {
                                // Six keys share one Front-only panel.
                                if (Panel_6800_TRIO_ND_Front == null)
                                    break;
                                Panel_6800_TRIO_ND_Front.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "100273FF50201462":
                            {
                                // Single-key, single-panel case with the rainbow flag.
                                if (Panel_P120_GAMING_Front == null)
                                    break;
                                Panel_P120_GAMING_Front.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "VID_0D22&PID_0B80":
                            {
                                // A different argument shape starts here. The panel receives
                                // tempList[0].MainDevice, the original code even if the define
                                // lookup renamed it, and tempList[0].Style[CurrentStyleIndex], the
                                // style entry itself rather than its index. The guard at the top
                                // keeps that indexer below Style.Count. No select-all flag or part
                                // offset is passed.
                                if (Panel_GK80 == null)
                                    break;
                                Panel_GK80.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "VID_0DB0&PID_0B60":
                            {
                                // Three-argument form: device code, style entry and color.
                                if (Panel_GK60 == null)
                                    break;
                                Panel_GK60.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "VID_0DB0&PID_0B30":
                            {
                                // Three-argument form: device code, style entry and color.
                                if (Panel_GK30 == null)
                                    break;

                                Panel_GK30.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "VID_0DB0&PID_0B5A":
                            {
                                if (Panel_GK50LP == null)
                                    break;
                                // Same device-code form, with the rainbow checkbox state added as
                                // a fourth argument.
                                Panel_GK50LP.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "VID_0DB0&PID_0B41":
                            {
                                // The device combo box chooses which of two panels is updated.
                                // Index 0 updates the main panel from tempList[0]. Any index other
                                // than 0 or 1 updates neither.
                                if (Panel_GK41 != null && ComboBox_Device.SelectedIndex.Equals(0))
                                    Panel_GK41.SetStyleEffect(
                                        tempList[0].MainDevice,
                                        tempList[0].Style[CurrentStyleIndex],
                                        ColorPalette.GetCurrentRGB,
                                        ColorPalette.RainbowColor.IsChecked == true);

                                // Index 1 updates the side panel from tempList[1]'s code and style
                                // list. tempList must then hold at least two entries, and the same
                                // CurrentStyleIndex is used to index the second entry's styles.
                                if (Panel_GK41_Side != null && ComboBox_Device.SelectedIndex.Equals(1))
                                    Panel_GK41_Side.SetStyleEffect(
                                        tempList[1].MainDevice,
                                        tempList[1].Style[CurrentStyleIndex],
                                        ColorPalette.GetCurrentRGB,
                                        ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "VID_0DB0&PID_0B5B":
                            {
                                // Device-code form with the rainbow flag.
                                if (Panel_GK50ELITE == null)
                                    break;
                                Panel_GK50ELITE.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "VID_0DB0&PID_0B5C":
                            {
                                // Device-code form with the rainbow flag.
                                if (Panel_GK50LP_TKL == null)
                                    break;
                                Panel_GK50LP_TKL.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);
                                break;
                            }
                        case "VID_0DB0&PID_0B7A":
                            {
                                // Device-code form with the rainbow flag.
                                if (Panel_GK71 == null)
                                    break;
                                Panel_GK71.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "VID_0D22&PID_0D60":
                        case "VID_0D22&PID_0D7A":
                        case "VID_0D22&PID_0D7B":
                        case "VID_0D22&PID_0D7C":
                        case "VID_0D22&PID_0D70":
                            {
                                if (Panel_GM == null)
                                    break;
                                // These five keys use the older select-all shape: select-all flag,
                                // part offset, style index and color, with no device code or style
                                // entry.
                                Panel_GM.SetStyleEffect(
                                    CheckBox_SelectAll.SelectAll.IsChecked.Value,
                                    CurrentPartIndex - tempList[0].Index,
                                    CurrentStyleIndex,
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "VID_0DB0&PID_0D50":
                            {
                                // Three-argument device-code form.
                                if (Panel_GM50 == null)
                                    break;
                                Panel_GM50.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "VID_0DB0&PID_0D08":
                            {
                                // Three-argument device-code form.
                                if (Panel_GM08 == null)
                                    break;
                                Panel_GM08.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "VID_0DB0&PID_CD07":
                            {
                                // Three-argument device-code form.
                                if (Panel_DM07 == null)
                                    break;
                                Panel_DM07.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "VID_0DB0&PID_0D11":
                            {
                                if (Panel_GM11 == null)
                                    break;
                                // The fourth argument here comes from the second palette's grid
                                // selection being index 7, not from the rainbow checkbox. Any
                                // other grid selection passes false.
                                Panel_GM11.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette2.GridViewSelectIndex == 7);

                                break;
                            }
                        case "VID_0DB0&PID_0D30":
                            {
                                // Device-code form with the rainbow flag.
                                if (Panel_GM30 == null)
                                    break;
                                Panel_GM30.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "VID_0DB0&PID_0D2E":
                            {
                                if (Panel_GM20ELITE == null)
                                    break;
                                // The flag is always false for this panel, regardless of the
                                // palette.
                                Panel_GM20ELITE.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    false);

                                break;
                            }
                        case "VID_0DB0&PID_0D31":
                            {
                                // Device-code form with the rainbow flag.
                                if (Panel_GM31 == null)
                                    break;
                                Panel_GM31.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "VID_0DB0&PID_0D3B":
                            {
                                // Device-code form with the rainbow flag.
                                if (Panel_GM31W == null)
                                    break;
                                Panel_GM31W.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "VID_0DB0&PID_0D41":
                            {
                                // Device-code form with the rainbow flag.
                                if (Panel_GM41 == null)
                                    break;
                                Panel_GM41.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "VID_0DB0&PID_0D4B":
                            {
                                // Device-code form with the rainbow flag.
                                if (Panel_GM41W == null)
                                    break;
                                Panel_GM41W.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "VID_0DB0&PID_0D51":
                            {
                                // Device-code form with the rainbow flag.
                                if (Panel_GM51 == null)
                                    break;
                                Panel_GM51.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);

                                break;
                            }
                        case "VID_0DB0&PID_0D5B":
                            {
                                // Device-code form with the rainbow flag.
                                if (Panel_GM51W == null)
                                    break;
                                Panel_GM51W.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    ColorPalette.RainbowColor.IsChecked == true);
                                break;
                            }
                        case "HyperX Predator DDR4 RGB":
                            {
                                // Memory-module panels from here use the three-argument
                                // device-code form, matched by descriptive names that the define
                                // lookup produced.
                                if (Panel_DRAM_Predator == null)
                                    break;
                                Panel_DRAM_Predator.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "HyperX Fury DDR4 RGB":
                            {
                                // Three-argument device-code form.
                                if (Panel_DRAM_Fury == null)
                                    break;
                                Panel_DRAM_Fury.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "Kingston Fury Beast DDR4 RGB":
                            {
                                // Three-argument device-code form.
                                if (Panel_DRAM_Fury_BEAST == null)
                                    break;
                                Panel_DRAM_Fury_BEAST.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "Kingston Fury Renegade DDR4 RGB":
                            {
                                // Three-argument device-code form.
                                if (Panel_DRAM_Fury_RENEGADE == null)
                                    break;
                                Panel_DRAM_Fury_RENEGADE.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "GAMER Aurora Vision":
                            {
                                // Three-argument device-code form.
                                if (Panel_DRAM_GAMER_Aurora == null)
                                    break;
                                Panel_DRAM_GAMER_Aurora.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "PATRIOT VIPER RGB":
                            {
                                // Three-argument device-code form.
                                if (Panel_DRAM_PATRIOT == null)
                                    break;
                                Panel_DRAM_PATRIOT.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "VID_0D22&PID_2871":
                            {
                                // Three-argument device-code form.
                                if (Panel_GH == null)
                                    break;
                                Panel_GH.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "VID_0DB0&PID_0750":
                            {
                                // Three-argument device-code form.
                                if (Panel_GH50 == null)
                                    break;
                                Panel_GH50.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "VID_1FC9&PID_000B":
                            {
                                // Three-argument device-code form.
                                if (Panel_FrozrXL == null)
                                    break;
                                Panel_FrozrXL.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "VID_0DB0&PID_0537":
                            {
                                // Three-argument device-code form.
                                if (Panel_TORX_Fan == null)
                                    break;
                                Panel_TORX_Fan.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "VID_0DB0&PID_48D1":
                            {
                                // Three-argument device-code form.
                                if (Panel_CPUCooler == null)
                                    break;
                                Panel_CPUCooler.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "VID_1038&PID_1126":
                            {
                                // A Back and Front pair in the three-argument form. The Back panel
                                // is optional, and the Front panel's null-break ends the case.
                                if (Panel_MPG27CQ_Back != null)
                                    Panel_MPG27CQ_Back.SetStyleEffect(
                                        tempList[0].MainDevice,
                                        tempList[0].Style[CurrentStyleIndex],
                                        ColorPalette.GetCurrentRGB);

                                if (Panel_MPG27CQ_Front == null)
                                    break;
                                Panel_MPG27CQ_Front.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB);

                                break;
                            }
                        case "VID_1038&PID_1128":
                            {
                                // Both panels of this pair get the literal false as their fourth
                                // argument, so the rainbow checkbox has no effect on them.
                                if (Panel_MPG34_Back != null)
                                    Panel_MPG34_Back.SetStyleEffect(
                                        tempList[0].MainDevice,
                                        tempList[0].Style[CurrentStyleIndex],
                                        ColorPalette.GetCurrentRGB,
                                        false);

                                if (Panel_MPG34_Front == null)
                                    break;
                                Panel_MPG34_Front.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    false);

                                break;
                            }
                        case "VID_1038&PID_1136":
                            {
                                // Same pattern as the pair above: Back then Front, each given
                                // false.
                                if (Panel_MEG38_Back != null)
                                    Panel_MEG38_Back.SetStyleEffect(
                                        tempList[0].MainDevice,
                                        tempList[0].Style[CurrentStyleIndex],
                                        ColorPalette.GetCurrentRGB,
                                        false);

                                if (Panel_MEG38_Front == null)
                                    break;
                                Panel_MEG38_Front.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    false);

                                break;
                            }
                        case "VID_1462&PID_3FA4":
                            {
                                // One key drives a list of twenty-four Back panel fields. Each is
                                // checked and called independently, and none of them ends the case
                                // early. Every panel in the list that is non-null receives the
                                // same device code, style entry and color. If none exist, the case
                                // updates nothing.
                                if (Panel_MAG27CQ_Back != null)
                                    Panel_MAG27CQ_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MAG32_Back != null)
                                    Panel_MAG32_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_NXG25_Back != null)
                                    Panel_NXG25_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_NXG253_Back != null)
                                    Panel_NXG253_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MAG272R_Back != null)
                                    Panel_MAG272R_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MAG272CR_Back != null)
                                    Panel_MAG272CR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_Creator32_Back != null)
                                    Panel_Creator32_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MAG271R_Back != null)
                                    Panel_MAG271R_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MAG301CR_Back != null)
                                    Panel_MAG301CR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MAG251RX_Back != null)
                                    Panel_MAG251RX_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MAG270CR_Back != null)
                                    Panel_MAG270CR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MAG271VCR_Back != null)
                                    Panel_MAG271VCR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MPG343CQR_Back != null)
                                    Panel_MPG343CQR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MPG321QRF_Back != null)
                                    Panel_MPG321QRF_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MAG275R_Back != null)
                                    Panel_MAG275R_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_AG321CR_Back != null)
                                    Panel_AG321CR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MPG273CQR_Back != null)
                                    Panel_MPG273CQR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MPG323CQR_Back != null)
                                    Panel_MPG323CQR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MAG301RF_Back != null)
                                    Panel_MAG301RF_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MPG341QR_Back != null)
                                    Panel_MPG341QR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MAG321QR_Back != null)
                                    Panel_MAG321QR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MAG273CQR_Back != null)
                                    Panel_MAG273CQR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MAG401QR_Back != null)
                                    Panel_MAG401QR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);
                                if (Panel_MEG342C_Back != null)
                                    Panel_MEG342C_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[CurrentStyleIndex], ColorPalette.GetCurrentRGB);

                                // The list above has no early exit, so this single break is the
                                // only way out of the case.
                                break;
                            }
                        case "VID_1462&PID_905D":
                            {
                                // Device-code form with a literal false flag.
                                if (Panel_905D == null)
                                    break;
                                Panel_905D.SetStyleEffect(
                                    tempList[0].MainDevice,
                                    tempList[0].Style[CurrentStyleIndex],
                                    ColorPalette.GetCurrentRGB,
                                    false);

                                break;
                            }
                        case "GRAXE66":
                            {
                                // The smallest call shape: only the style index and the color,
                                // with no select-all flag, part offset, device code or rainbow
                                // state.
                                if (Panel_GRAXE66 != null)
                                    Panel_GRAXE66.SetStyleEffect(CurrentStyleIndex, ColorPalette.GetCurrentRGB);
                                break;
                            }
                        //=> UNDEFINED
                        default:
                            {
                                // Any name or code without a matching label ends here without
                                // touching a panel or reporting anything, so an unmapped device
                                // quietly leaves the previews unchanged.
                                break;
                            }
                    }
                }
            }

            #endregion Old Create Mode (Fn Code)
        }

        #endregion Animation ALL 設置入口

        #endregion 設置動態燈入口
    }
}
