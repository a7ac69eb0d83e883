/*
 * Sends an off request to the panel that stands for the first device in tempList. An S01 item goes
 * straight to Panel_SLI. Any other item has its MainDevice translated through the comma-separated
 * table in DataCenter.List_FileUI_Define, and the result is matched against one large string
 * switch that picks one or more panel fields. Some board identifiers also read
 * DataCenter.PlatformInfo.MKT to choose between variant panels. Every panel call is behind a null
 * check and passes ColorPalette.GetCurrentRGB. A device text that matches no label leaves every
 * panel untouched.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using UC_MysticLight.MysticLight;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Reads only tempList[0], and tempList[1] in one case. It returns nothing, so a caller
        /// cannot tell whether any panel was actually updated. Every path ends with zero or more
        /// guarded SetStyleEffect calls on panel fields of this control, never with an exception
        /// raised on purpose.
        /// </summary>
        public void SetAnimationOff()
        {
            // tempList must not be null here, because Count is read without a check. A list with
            // at least one item always goes on to one of the two branches below.
            if (tempList.Count < 1)//error => return
            {
                // Leaving here also skips Step 1, so List_FileUI_Define is never read for an empty
                // list.
                return;
            }
            // Only the first item's ItemType decides this branch, using an exact, case-sensitive
            // comparison. An S01 item never reaches the name translation or the device switch,
            // even if later items in tempList are of other types.
            if (tempList[0].ItemType == "S01")
            {
                // When Panel_SLI is null, the S01 branch does nothing at all and the method simply
                // ends.
                if (Panel_SLI != null)
                {
                    // GetCurrentRGB is read at the moment of the call, so the request carries
                    // whatever colour the palette holds right then. The argument set true, 0, 0 is
                    // the same one most board and card panels below receive.
                    Panel_SLI.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                }

            }
            else
            {

                // Copied into a local so Step 1 can overwrite it without touching
                // tempList[0].MainDevice. The cases near the end that pass tempList[0].MainDevice
                // therefore hand their panel the untranslated text, not the string the switch
                // matched.
                string device = tempList[0].MainDevice;

                //Step1. 先將 FileName, DeviceName 轉換為正確名稱
                foreach (string tempStr in DataCenter.List_FileUI_Define)
                {
                    // Split(',') does no trimming, so a space next to a comma becomes part of a
                    // field. An entry with no comma yields a one-element array, and reading index
                    // 1 below then throws, so every entry needs at least one comma.
                    var lstSplitItem = tempStr.Split(',');
                    // Field 1 is the lookup key and field 0 the replacement; fields past index 1
                    // are ignored. Example: an entry "P,Q,R" with MainDevice "Q" sets device to
                    // "P", and an entry "P,R" leaves "Q" unchanged and moves on.
                    if (lstSplitItem[1] == device)
                    {
                        // The replacement is not looked up again, so only one translation happens
                        // per call even if field 0 of this entry equals field 1 of another entry.
                        device = lstSplitItem[0];
                        // Stopping at the first hit means that when two entries share the same
                        // key, the one earlier in List_FileUI_Define wins. With no hit at all,
                        // device keeps the raw MainDevice text, so the switch needs a label for
                        // whichever form actually arrives.
                        break;
                    }
                }

                //Step2. 確認商品名稱對應正確的介面
                switch (device)
                {
                    // Matching follows C# string switch rules: whole-string, ordinal and
                    // case-sensitive, with no prefix or substring matching. There is no default
                    // section, so unmatched text falls out of the switch with no call. The two
                    // stacked labels share one section, which C# allows only because the first
                    // label's section is empty.
                    case "Z370 GAMING PRO CARBON": //B915_1
                    case "Z370 GAMING PRO CARBON AC"://[000000BD]
                        // Every panel field is checked before use. A null panel turns the section
                        // into a silent no-op rather than a NullReferenceException.
                        if (Panel_7B45_2 != null)
                            Panel_7B45_2.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        // Each non-empty section must end in break or return, because C# forbids
                        // falling from one section into the next. Leaving this out would not
                        // compile, so a new section cannot accidentally run into its neighbour.
                        break;

                    // Both labels reach Panel_B916_1. Supporting another name for the same panel
                    // only needs one more stacked label here, not a new section.
                    case "Z370 Gaming Infinite X":
                    case "Z390 Gaming Infinite X Plus 9"://[000000BF]
                        // With Panel_B916_1 null, both names above end in this section without any
                        // visible effect and without an error.
                        if (Panel_B916_1 != null)
                            Panel_B916_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // These labels pick Panel_B916_Z490, a separate field from Panel_B916_1 above.
                    // The label alone decides which panel object receives the call, so
                    // similar-looking names are not interchangeable.
                    case "MEG Z490 Infinite X":
                    case "MEG Z590 Infinite X":
                        if (Panel_B916_Z490 != null)
                            Panel_B916_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // Three stacked labels share Panel_B915_1. The trailing comments on the labels
                    // are notes only and play no part in the match.
                    case "B360 Gaming Infinite A": //000000C9
                    case "B365 Gaming Infinite A 9"://000000C9
                    case "H310 Gaming Infinite":
                        // Any change in how Panel_B915_1 handles this call affects all three names
                        // above at once.
                        if (Panel_B915_1 != null)
                            Panel_B915_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // A single label with its own panel. Text that is close to, but not equal to,
                    // this label matches no section at all.
                    case "MAG H410 Infinite":
                        if (Panel_B915_H410 != null)
                            Panel_B915_H410.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // The match is on device after Step 1, so a product reaches this section only
                    // if its table entry, or its raw MainDevice, yields one of these two exact
                    // strings.
                    case "Z370 Gaming Aegis Ti3":
                    case "Z270 Gaming Aegis Ti3": //000000D8
                        if (Panel_B917_1 != null)
                            Panel_B917_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // One label paired with one panel: Panel_B918_1 is updated only when device
                    // equals this exact text.
                    case "B360 Gaming Aegis 3 8": //000000D1
                        if (Panel_B918_1 != null)
                            Panel_B918_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // As in the other single-label sections, the null guard on Panel_B919_1 alone
                    // decides whether anything happens for this device.
                    case "H310 Gaming Nightblade MI3 8": //000000DC
                        if (Panel_B919_1 != null)
                            Panel_B919_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // Five stacked labels share Panel_B920_1. The section body runs once whichever
                    // label matched, so the panel is never called twice in one pass.
                    case "H310 Gaming Trident3": //H310M-Pro-VD
                    case "MPG H410 Trident 3":
                    case "MPG H510 Trident 3":
                    case "MPG H610 Trident 3":
                    case "MPG H610 Trident 3 13": //H610M-Pro-VD
                        if (Panel_B920_1 != null)
                            Panel_B920_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // Four labels route to Panel_B926_1, while the two sections after it send two
                    // similar names to Panel_B926_B460 and Panel_B926_1_B360 instead.
                    case "Trident X": //000000DA
                    case "Trident X Plus":
                    case "Trident A Plus":
                    case "Trident X 10": //000000DB
                        if (Panel_B926_1 != null)
                            Panel_B926_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // A label that is a prefix of another label is still a separate match. Because
                    // the switch compares whole strings, the longer name in the section above
                    // never lands here.
                    case "Trident A 10":
                        if (Panel_B926_B460 != null)
                            Panel_B926_B460.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;
                    // Where a label sits has no effect on which one wins, since C# rejects
                    // duplicate case labels at compile time and no two labels can both match the
                    // same text.
                    case "Trident A":
                        if (Panel_B926_1_B360 != null)
                            Panel_B926_1_B360.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // Two labels map to Panel_B928_1. Matching is exact, so a name that differs
                    // only by an extra trailing word needs its own label.
                    case "H310 Gaming Infinite S": //H310M-G
                    case "MAG H410 Infinite S":
                        if (Panel_B928_1 != null)
                            Panel_B928_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // Six stacked labels share Panel_B929_1. The next section sends a different
                    // set to Panel_B929_2, so moving a label between the two sections changes
                    // which panel is updated.
                    case "Z390 Prestige P100":
                    case "B360 Prestige P100A":
                    case "Z490 Creator P100X":
                    case "Creator B460 P100A":
                    case "Creator Z590 P100X":
                    case "Creator B560 P100A":
                        if (Panel_B929_1 != null)
                            Panel_B929_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // These three labels pick Panel_B929_2. A name listed here must not also
                    // appear in the Panel_B929_1 section, or the switch will not compile.
                    case "Creator Z690 P100X":
                    case "Creator B660 P100A":
                    case "Creator B760 P100A":
                        if (Panel_B929_2 != null)
                            Panel_B929_2.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // Four labels share Panel_B931_Z490. Adding a further name for this panel
                    // means stacking another label above the guard.
                    case "MEG Z490 Aegis Ti5":
                    case "MEG Z590 Aegis Ti5":
                    case "MEG Z690 Aegis Ti5":
                    case "MEG Z790 Aegis Ti5":
                        if (Panel_B931_Z490 != null)
                            Panel_B931_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // A single label paired with Panel_B922_1. Its trailing note is not part of
                    // the comparison.
                    case "MEG Z790 Trident X2": //MEG-Z790-Trident-X2
                        if (Panel_B922_1 != null)
                            Panel_B922_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // Three labels route to Panel_B937_1. The middle and last differ only by a
                    // suffix, and exact matching keeps them as two separate entries.
                    case "Creator B560 P50": //Creator-B560-P50
                    case "Creator H610 P50":
                    case "Creator H610 P50 13":
                        if (Panel_B937_1 != null)
                            Panel_B937_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // A single-label section with Panel_B936_1, and the last name-keyed section
                    // before the board identifiers start.
                    case "MAG B300 Trident S":
                        if (Panel_B936_1 != null)
                            Panel_B936_1.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        break;

                    // From here on the labels are board identifiers rather than descriptive names.
                    // Each section is wrapped in braces so it gets its own scope: C# treats the
                    // whole switch as one declaration space, and without the braces the repeated
                    // var mkt declarations in later sections would clash.
                    case "MS-7B22_2":
                        {
                            // PlatformInfo is dereferenced before the panel check. It therefore
                            // has to be set whenever a board identifier reaches the switch, even
                            // when the panel itself is null.
                            var mkt = DataCenter.PlatformInfo.MKT;
                            // As in the name-keyed sections, the call goes only to
                            // Panel_7B22_2_H370, and only when that field holds a panel.
                            if (Panel_7B22_2_H370 != null)
                                Panel_7B22_2_H370.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        // The braces only give mkt its own scope and do not change control flow,
                        // so the break may sit after them.
                        break;

                    // The suffix after the underscore is part of the label. _2 and _3 are
                    // different strings here, each with its own panel field.
                    case "MS-7B22_3":
                        {
                            // This read of MKT plays no part in choosing the panel;
                            // Panel_7B22_3_B360 is the only candidate for this identifier.
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B22_3_B360 != null)
                                Panel_7B22_3_B360.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // This board uses MKT to leave some variants out. For any of the three market
                    // names in the condition no panel is updated, while every other MKT value,
                    // null included, reaches Panel_7B53_1_B360M.
                    case "MS-7B53_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            // All three inequalities must hold, so the test reads "MKT is none of
                            // these". Trace: with MKT equal to the second literal, the middle
                            // clause is false, the whole condition is false, and the section
                            // breaks without a call.
                            if (mkt != "B360M PRO-VH" && mkt != "B360M FIRE" && mkt != "B360M WIND")
                            {
                                if (Panel_7B53_1_B360M != null)
                                    Panel_7B53_1_B360M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            }
                        }
                        // The excluded variants still count as handled: control reaches this break
                        // without an error, exactly as it does when the panel is null.
                        break;

                    // A fixed pairing of identifier and panel: every variant reporting this
                    // identifier gets Panel_7B28_1_H310, whatever MKT holds.
                    case "MS-7B28_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            // A null Panel_7B28_1_H310 makes this identifier a no-op, just like an
                            // unknown identifier.
                            if (Panel_7B28_1_H310 != null)
                                Panel_7B28_1_H310.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The _3 sibling uses its own field, Panel_7B28_3_H310, rather than sharing
                    // the _1 panel.
                    case "MS-7B28_3":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B28_3_H310 != null)
                                Panel_7B28_3_H310.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The label text must match the device string exactly, including the hyphen
                    // and the underscore before the suffix.
                    case "MS-7B23_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            // Updating Panel_7B23_1_B360M here does not affect Panel_7B23_2_B360M
                            // in the next section; each identifier drives only its own panel.
                            if (Panel_7B23_1_B360M != null)
                                Panel_7B23_1_B360M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The second suffix of the same base identifier gets a separate section and
                    // field, so the two can be changed independently.
                    case "MS-7B23_2":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B23_2_B360M != null)
                                Panel_7B23_2_B360M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // One of several B360M-suffixed panels; the suffix is part of the field name,
                    // and this section uses only Panel_7B24_1_B360M.
                    case "MS-7B24_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B24_1_B360M != null)
                                Panel_7B24_1_B360M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // If this identifier ever needs a variant split, the MS-7C13_1 section below
                    // shows the pattern: compare MKT and choose between two guarded panels.
                    case "MS-7B19_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B19_1_B360M != null)
                                Panel_7B19_1_B360M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A one-to-one pairing of label and field. Renaming Panel_7B31_1_B360I means
                    // changing both the guard and the call.
                    case "MS-7B31_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B31_1_B360I != null)
                                Panel_7B31_1_B360I.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The trailing note on this label is not part of the match; only the
                    // identifier text counts.
                    case "MS-7B51_1": //Z390 PRO
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            // Panel_7B51_1_Z390 is reached only through this exact identifier. A
                            // translated name from Step 1 would need a label of its own.
                            if (Panel_7B51_1_Z390 != null)
                                Panel_7B51_1_Z390.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A single-panel section of the same shape as its neighbours, and independent
                    // of MKT.
                    case "MS-7B98_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B98_1_Z390 != null)
                                Panel_7B98_1_Z390.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The note after the label is for readers; switching ignores it.
                    case "MS-7C00_1": //Z390M GAMING
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            // A null Panel_7C00_1_Z390M quietly ends the section.
                            if (Panel_7C00_1_Z390M != null)
                                Panel_7C00_1_Z390M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Another fixed pairing: Panel_7C04_1_Z390I is the only panel this identifier
                    // can reach.
                    case "MS-7C04_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C04_1_Z390I != null)
                                Panel_7C04_1_Z390I.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // This board splits on MKT. Only an exact match on the single literal selects
                    // Panel_7C13_1_H310M_VH; any other value, null included, uses
                    // Panel_7C13_1_H310M.
                    case "MS-7C13_1": //H310M-VH-PLUS
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            // The comparison is ordinal and case-sensitive, so an MKT reported in
                            // different letter case falls through to the else branch.
                            if (mkt == "H310M PRO-VLH PLUS")
                            {
                                // Within the matching branch only the _VH panel is considered. If
                                // it is null, nothing is called, and the else panel is not tried
                                // in its place.
                                if (Panel_7C13_1_H310M_VH != null)
                                    Panel_7C13_1_H310M_VH.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            }
                            else
                            {
                                // The else branch is the fallback for every MKT value other than
                                // the one literal, so new variants of this board end up here
                                // unless they get their own branch.
                                if (Panel_7C13_1_H310M != null)
                                    Panel_7C13_1_H310M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            }
                        }
                        break;

                    // Same two-way split on MKT as MS-7C13_1, with its own pair of panels and its
                    // own literal.
                    case "MS-7C10_1": //H310M-V-PLUS
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            // Exact equality again: only the one literal picks
                            // Panel_7C10_1_H310M_V.
                            if (mkt == "H310M PRO-V PLUS")
                            {
                                if (Panel_7C10_1_H310M_V != null)
                                    Panel_7C10_1_H310M_V.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            }
                            else
                            {
                                // Every other MKT value, null included, uses Panel_7C10_1_H310M_D.
                                // A null panel here gives no call, with no retry against the other
                                // panel.
                                if (Panel_7C10_1_H310M_D != null)
                                    Panel_7C10_1_H310M_D.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            }
                        }
                        break;

                    // A fixed pairing, independent of MKT.
                    case "MS-7C01_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C01_1_H310M != null)
                                Panel_7C01_1_H310M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // This identifier is tied to Panel_7C06_1_X299 alone.
                    case "MS-7C06_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C06_1_X299 != null)
                                Panel_7C06_1_X299.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The neighbouring 7C05 and 7C06 identifiers use separate fields,
                    // Panel_7C05_1_X299M and Panel_7C06_1_X299.
                    case "MS-7C05_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C05_1_X299M != null)
                                Panel_7C05_1_X299M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    case "MS-7B94_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                        }
                        break;

                    case "MS-7B96_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            return;
                        }

                    // ====================================================================================================
                    // Z390
                    case "MS-7B16_1":
                        {
                            // The section comment above only groups the following labels for
                            // readers; it has no effect on how the switch dispatches.
                            var mkt = DataCenter.PlatformInfo.MKT;
                            // Only Panel_7B16_1_B360 can be updated for this identifier.
                            if (Panel_7B16_1_B360 != null)
                                Panel_7B16_1_B360.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A single guarded call. Like every section without an MKT branch, its result
                    // does not depend on the platform's market name.
                    case "MS-7B10_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B10_1_Z390 != null)
                                Panel_7B10_1_Z390.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Identifier and field are paired one to one.
                    case "MS-7B12_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B12_1_Z390 != null)
                                Panel_7B12_1_Z390.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Sibling identifiers such as _1 and _2 get separate labels and separate
                    // panels here, Panel_7B17_1_Z390 and Panel_7B17_2_Z390, so the suffix alone
                    // selects the panel.
                    case "MS-7B17_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B17_1_Z390 != null)
                                Panel_7B17_1_Z390.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The _2 suffix reaches Panel_7B17_2_Z390 and nothing else.
                    case "MS-7B17_2":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B17_2_Z390 != null)
                                Panel_7B17_2_Z390.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing; a null Panel_7B18_1_Z390 leaves this identifier without
                    // effect.
                    case "MS-7B18_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B18_1_Z390 != null)
                                Panel_7B18_1_Z390.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // One of the few board panels with an M suffix in its field name. The suffix
                    // is part of the field name only; matching uses the label string.
                    case "MS-7B50_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B50_1_Z390M != null)
                                Panel_7B50_1_Z390M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // ====================================================================================================
                    // Z490
                    case "MS-7C70_1":
                        {
                            // The start of another labelled group. Each section in it keeps the
                            // braces-plus-mkt shape of the ones above.
                            var mkt = DataCenter.PlatformInfo.MKT;
                            // Only Panel_7C70_1_Z490 is updated for this identifier.
                            if (Panel_7C70_1_Z490 != null)
                                Panel_7C70_1_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7C71_1_Z490.
                    case "MS-7C71_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C71_1_Z490 != null)
                                Panel_7C71_1_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7C73_1_Z490; MKT is read but not compared.
                    case "MS-7C73_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C73_1_Z490 != null)
                                Panel_7C73_1_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // This identifier uses a _2 suffix without any _1 label in this switch, so
                    // MS-7C75_1 text would match no case.
                    case "MS-7C75_2":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C75_2_Z490 != null)
                                Panel_7C75_2_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A single guarded panel, Panel_7C76_1_Z490M.
                    case "MS-7C76_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C76_1_Z490M != null)
                                Panel_7C76_1_Z490M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Identifier and panel are paired one to one.
                    case "MS-7C79_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C79_1_Z490 != null)
                                Panel_7C79_1_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7C80_1_Z490.
                    case "MS-7C80_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C80_1_Z490 != null)
                                Panel_7C80_1_Z490.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // This section in the group drives a B460-suffixed field, Panel_7C81_1_B460;
                    // the field name, not the group heading, decides what is updated.
                    case "MS-7C81_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C81_1_B460 != null)
                                Panel_7C81_1_B460.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // ====================================================================================================
                    // Z590
                    case "MS-7D03_1":
                        {
                            // A new group starts. Each identifier below keeps its own braces so
                            // mkt stays local to the section.
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D03_1_Z590 != null)
                                Panel_7D03_1_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    case "MS-7D03_2":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D03_1_Z590 != null)
                                Panel_7D03_1_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7D04_1_Z590.
                    case "MS-7D04_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D04_1_Z590 != null)
                                Panel_7D04_1_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // MKT chooses between two panels here. Exact equality with the single literal
                    // selects the _EK panel, and any other value, null included, uses
                    // Panel_7D06_1_Z590.
                    case "MS-7D06_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            // Equality is ordinal, so a different letter case or extra spacing in
                            // MKT sends control to the else branch.
                            if (mkt == "MPG Z590 CARBON EK X")
                            {
                                if (Panel_7D06_1_Z590_EK != null)
                                    Panel_7D06_1_Z590_EK.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            }
                            else
                            {
                                // The fallback panel for every other variant reporting this
                                // identifier.
                                if (Panel_7D06_1_Z590 != null)
                                    Panel_7D06_1_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            }
                        }
                        break;

                    // The _2 sibling does not look at MKT and always targets Panel_7D06_2_Z590.
                    case "MS-7D06_2":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D06_2_Z590 != null)
                                Panel_7D06_2_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Three sibling identifiers, _1 to _3, follow, each tied to its own numbered
                    // panel field.
                    case "MS-7D07_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D07_1_Z590 != null)
                                Panel_7D07_1_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The _2 sibling, paired with Panel_7D07_2_Z590.
                    case "MS-7D07_2":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D07_2_Z590 != null)
                                Panel_7D07_2_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The _3 sibling, paired with Panel_7D07_3_Z590.
                    case "MS-7D07_3":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D07_3_Z590 != null)
                                Panel_7D07_3_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7D08_1_Z590.
                    case "MS-7D08_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D08_1_Z590 != null)
                                Panel_7D08_1_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    case "MS-7D08_2":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D08_1_Z590 != null)
                                Panel_7D08_1_Z590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A single guarded panel with an M-suffixed field name.
                    case "MS-7D12_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D12_1_Z590M != null)
                                Panel_7D12_1_Z590M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7D15_1_B560.
                    case "MS-7D15_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D15_1_B560 != null)
                                Panel_7D15_1_B560.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    case "MS-7D15_2":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D15_1_B560 != null)
                                Panel_7D15_1_B560.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // ====================================================================================================
                    // X470
                    case "MS-7B79_1":
                        {
                            // Another group of identifiers, with the same section shape: braces,
                            // an mkt local and one guarded call.
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B79_1_X470 != null)
                                Panel_7B79_1_X470.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Numbered suffixes _1 to _4 of this base identifier each reach a distinct
                    // field; none of them branches on MKT.
                    case "MS-7B79_2":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B79_2_X470 != null)
                                Panel_7B79_2_X470.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The _3 and _4 suffixes use fields ending in _Max, which are still separate
                    // objects from each other.
                    case "MS-7B79_3":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B79_3_X470_Max != null)
                                Panel_7B79_3_X470_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Only Panel_7B79_4_X470_Max is updated for this suffix.
                    case "MS-7B79_4":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B79_4_X470_Max != null)
                                Panel_7B79_4_X470_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7B77_1_X470.
                    case "MS-7B77_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B77_1_X470 != null)
                                Panel_7B77_1_X470.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // ====================================================================================================
                    // B450,X399
                    case "MS-7B78_1":
                        {
                            // The group heading above lists two families, but dispatch still
                            // depends only on the exact identifier in each label.
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B78_1_X470 != null)
                                Panel_7B78_1_X470.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7B85_1_B450.
                    case "MS-7B85_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B85_1_B450 != null)
                                Panel_7B85_1_B450.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Only Panel_7B92_1_X399 can be updated for this identifier.
                    case "MS-7B92_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B92_1_X399 != null)
                                Panel_7B92_1_X399.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Four suffixes of the same base identifier follow, each reaching its own
                    // panel field.
                    case "MS-7B86_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;

                            // A null Panel_7B86_1_B450 turns this identifier into a no-op.
                            if (Panel_7B86_1_B450 != null)
                                Panel_7B86_1_B450.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // This section does not read MKT at all; its panel choice is fixed, just like
                    // the sections that do read it but never compare it.
                    case "MS-7B86_2":
                        {
                            if (Panel_7B86_1_B450_APRO != null) //[HW] B450-A-PRO MB
                                Panel_7B86_1_B450_APRO.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The _3 suffix goes to a _Max field and the _4 suffix below to another _Max
                    // field. The two are distinct objects.
                    case "MS-7B86_3":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B86_3_B450_Max != null)
                                Panel_7B86_3_B450_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Like the _2 section, this one has no mkt local and always targets
                    // Panel_7B86_4_B450_Max.
                    case "MS-7B86_4":
                        {
                            if (Panel_7B86_4_B450_Max != null)
                                Panel_7B86_4_B450_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7B87_1_B450M.
                    case "MS-7B87_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B87_1_B450M != null)
                                Panel_7B87_1_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The trailing note on the panel check is for readers only; the call depends
                    // only on the label and the null guard.
                    case "MS-7A39_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7A39_1_A320M != null) //[HW] A320M-S2H
                                Panel_7A39_1_A320M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7A40_2_B450I.
                    case "MS-7A40_2":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7A40_2_B450I != null) //[HW] B450 Gaming-ITX
                                Panel_7A40_2_B450I.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // MKT is compared inline instead of being stored first. An exact match on the
                    // literal picks the Max panel, and anything else, null included, uses
                    // Panel_7C02_1_B450.
                    case "MS-7C02_1":
                        {
                            // Ordinal equality means only this exact spelling and case reaches the
                            // Max branch.
                            if (DataCenter.PlatformInfo.MKT == "B450 TOMAHAWK MAX")
                            {
                                if (Panel_7C02_1_B450_Max != null) //[HW] B450_TOMAHAWK_MAX
                                    Panel_7C02_1_B450_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            }
                            else
                            {
                                // The fallback branch for every other variant reporting MS-7C02_1.
                                if (Panel_7C02_1_B450 != null) //[HW] B450-TOMAHAWK
                                    Panel_7C02_1_B450.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            }
                        }
                        break;

                    case "MS-7C02_3":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C02_1_B450_Max != null) //[HW] B450_TOMAHAWK_MAX
                                Panel_7C02_1_B450_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Another inline MKT split: an exact match picks Panel_7B89_1_B450M_Max, and
                    // every other value uses Panel_7B89_1_B450M.
                    case "MS-7B89_1": //[HW] B450M-MORTAR-MAX
                        {
                            // A null MKT compares unequal to the literal and so takes the else
                            // branch, not an exception.
                            if (DataCenter.PlatformInfo.MKT == "B450M MORTAR MAX")
                            {
                                if (Panel_7B89_1_B450M_Max != null) //[HW] B450M-MORTAR-MAX
                                    Panel_7B89_1_B450M_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            }
                            else
                            {
                                // The fallback panel for this identifier. A null field here means
                                // no call for any non-matching variant.
                                if (Panel_7B89_1_B450M != null) //[HW] B450M-MORTAR
                                    Panel_7B89_1_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            }
                        }
                        break;

                    case "MS-7B89_2":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B89_2_B450M != null) //[HW] B450M-MORTAR-MAX
                                Panel_7B89_2_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    //[HW] B450M-BAZOOKA
                    case "MS-7B90_1":
                        {
                            // The two _1 and _2 identifiers under this heading reach different
                            // panels, Panel_7B90_1_B450M and Panel_7B90_2_B450M.
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B90_1_B450M != null)
                                Panel_7B90_1_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    //[HW] B450M-BAZOOKA
                    case "MS-7B90_2":
                        {
                            // Only Panel_7B90_2_B450M is updated for the _2 suffix.
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B90_2_B450M != null)
                                Panel_7B90_2_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Suffixes _3 to _8 of this base identifier follow, each with its own panel
                    // field and no MKT branching.
                    case "MS-7A38_3":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7A38_3_B450M != null) //[HW] B450M-A-PRO
                                Panel_7A38_3_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7A38_4_B450M.
                    case "MS-7A38_4":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7A38_4_B450M != null) //[HW] B450M BAZOOKA
                                Panel_7A38_4_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7A38_5_B450M.
                    case "MS-7A38_5":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7A38_5_B450M != null) //[HW] B450M-PRO
                                Panel_7A38_5_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7A38_6_B450M.
                    case "MS-7A38_6":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7A38_6_B450M != null) //[HW] B450M MORTAR
                                Panel_7A38_6_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    //[HW] B450M BAZOOKARB-MAX(AB350M) [7A38v1D]
                    case "MS-7A38_7":
                        {
                            // The heading comment and the note on the panel check are identical
                            // text; neither takes part in matching.
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7A38_7_B450M != null) //[HW] B450M BAZOOKARB-MAX(AB350M) [7A38v1D]
                                Panel_7A38_7_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The _8 suffix targets a _Max field, distinct from the plain B450M fields of
                    // _3 to _7.
                    case "MS-7A38_8":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7A38_8_B450M_Max != null) //[HW] B450M-PRO-VDH-MAX
                                Panel_7A38_8_B450M_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A nested string switch on MKT chooses the panel. Its labels are separate
                    // from the outer labels, and its default section catches every value not
                    // listed, null included, sending it to Panel_7B84_1_B450M.
                    case "MS-7B84_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            // A nested switch works here because each of its sections ends in its
                            // own break. That inner break leaves only the inner switch, and the
                            // outer break after the block then leaves the outer one.
                            switch (mkt)
                            {
                                // Only this exact MKT literal picks the A320M panel; anything else
                                // goes to default.
                                case "A320M PRO-M2": //[HW] A320M-PRO-M2
                                    if (Panel_7B84_1_A320M != null)
                                        Panel_7B84_1_A320M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                                    // This break exits only the inner switch. The outer break
                                    // further down is still needed to end the MS-7B84_1 section.
                                    break;
                                default:
                                    // The default path serves every variant of MS-7B84_1 except
                                    // the one literal above.
                                    if (Panel_7B84_1_B450M != null)
                                        Panel_7B84_1_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                                    break;
                            }
                        }
                        break;

                    // A three-way choice on MKT. Two literals select Panel_7B84_1_A320M and
                    // Panel_7B84_2_B450M_Max, and every other value falls to default and
                    // Panel_7B84_1_B450M. The A320M and default fields are the ones MS-7B84_1 also
                    // uses, so both identifiers drive the same panel objects.
                    case "MS-7B84_2": //[HW] B450M (Mini_ITX)
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            // As in MS-7B84_1, a null MKT matches no inner case label and goes to
                            // default.
                            switch (mkt)
                            {
                                // This literal extends the one used under MS-7B84_1 by a suffix,
                                // and exact matching keeps them apart, so the shorter MS-7B84_1
                                // literal arriving here would land in default.
                                case "A320M PRO-M2 V2": //[HW] A320M-PRO-M2_V2
                                    if (Panel_7B84_1_A320M != null)
                                        Panel_7B84_1_A320M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                                    break;
                                // This is the only path to Panel_7B84_2_B450M_Max.
                                case "B450M PRO-M2 MAX": //[HW] B450M-PRO-M2-MAX
                                    if (Panel_7B84_2_B450M_Max != null)
                                        Panel_7B84_2_B450M_Max.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                                    break;
                                // The shared fallback panel, identical to the default of
                                // MS-7B84_1.
                                default:
                                    if (Panel_7B84_1_B450M != null)
                                        Panel_7B84_1_B450M.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                                    break;
                            }
                        }
                        break;

                    // A group of single-panel identifiers follows, each with its own field.
                    case "MS-7C34_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C34_1_X570 != null) //[HW] X570-S-PRO
                                Panel_7C34_1_X570.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    case "MS-7C35_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C35_1_X570 != null) //[HW] X570-S-PRO
                                Panel_7C35_1_X570.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7C36_1_X570.
                    case "MS-7C36_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C36_1_X570 != null) //[HW] X570-S-PRO
                                Panel_7C36_1_X570.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Two suffixes of this base identifier reach separate fields,
                    // Panel_7C37_1_X570 and Panel_7C37_2_X570.
                    case "MS-7C37_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C37_1_X570 != null) //[HW] X570-S-PRO
                                Panel_7C37_1_X570.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    //[HW] X570-TOMAHAWK
                    case "MS-7C37_2":
                        {
                            // Only Panel_7C37_2_X570 is updated for the _2 suffix.
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C37_2_X570 != null)
                                Panel_7C37_2_X570.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7B93_1_X570.
                    case "MS-7B93_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B93_1_X570 != null)
                                Panel_7B93_1_X570.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7C84_1_X570.
                    case "MS-7C84_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C84_1_X570 != null)
                                Panel_7C84_1_X570.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    case "MS-7D50_1": //[HW] X570S-CARBON-MAX-WIFI
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D50_1_X570S != null) //[HW] X570 SUPERLIGHT
                                Panel_7D50_1_X570S.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The note on the label is for readers; only Panel_7D52_1_X570S is touched.
                    case "MS-7D52_1": //[HW] X570S-EDGE-MAX-WIFI
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D52_1_X570S != null)
                                Panel_7D52_1_X570S.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7D53_1_X570S.
                    case "MS-7D53_1": //[HW] X570S-UNIFY-X-MAX
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D53_1_X570S != null)
                                Panel_7D53_1_X570S.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The _1 and _2 suffixes each reach their own X570S field.
                    case "MS-7D54_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D54_1_X570S != null)
                                Panel_7D54_1_X570S.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Only Panel_7D54_2_X570S can be updated here.
                    case "MS-7D54_2":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7D54_2_X570S != null)
                                Panel_7D54_2_X570S.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A fixed pairing with Panel_7C59_1_X590.
                    case "MS-7C59_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C59_1_X590 != null)
                                Panel_7C59_1_X590.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    case "MS-7C60_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                        }
                        break;

                    // A run of B550-suffixed fields follows, each tied to a single identifier.
                    case "MS-7C90_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C90_1_B550 != null)
                                Panel_7C90_1_B550.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The _1 and _2 suffixes of this identifier use different fields.
                    case "MS-7C91_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C91_1_B550 != null)
                                Panel_7C91_1_B550.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // Only Panel_7C91_2_B550 is updated for this suffix.
                    case "MS-7C91_2":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C91_2_B550 != null)
                                Panel_7C91_2_B550.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // The last board identifier in the switch; the device-ID style labels start
                    // after it.
                    case "MS-7C56_1":
                        {
                            var mkt = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C56_1_B550 != null)
                                Panel_7C56_1_B550.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                        }
                        break;

                    // A label in the VID/PID form that drives two panels, Panel_NB_1562 and
                    // Panel_NB_17Lx. Each has its own guard, so either one may be updated alone.
                    case "VID_1462&PID_1562":
                        {
                            // Unlike the card sections that follow, this call passes no trailing
                            // false.
                            if (Panel_NB_1562 != null)
                                Panel_NB_1562.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);

                            // The second panel is tried whatever happened with the first, since
                            // the guards are independent.
                            if (Panel_NB_17Lx != null)
                                Panel_NB_17Lx.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            // Here the break sits inside the braces. C# accepts either placement,
                            // because the block belongs to the switch section.
                            break;
                        }
                    //======
                    //GAME EDGE
                    //======

                    case "10DE1B0636601462":
                        {
                            // From the marker above, card keys are matched as opaque strings. Both
                            // Lightning panel calls add a fifth argument, false, which the board
                            // sections above do not pass.
                            if (Panel_1080Ti_Lightning_Front != null)
                                Panel_1080Ti_Lightning_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            // The back panel gets the same argument list as the front one, with
                            // its own null guard.
                            if (Panel_1080Ti_Lightning_Back != null)
                                Panel_1080Ti_Lightning_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The same two Lightning panels as the previous key. Each key has its own
                    // section, so supporting a new key means adding a section or stacking a label,
                    // as is done further down.
                    case "10DE1B0636611462":
                        {
                            // A null front panel does not stop the back panel call that follows.
                            if (Panel_1080Ti_Lightning_Front != null)
                                Panel_1080Ti_Lightning_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_1080Ti_Lightning_Back != null)
                                Panel_1080Ti_Lightning_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key sharing both Lightning panels. Changing their argument list here
                    // but not in the neighbouring sections would make those keys behave
                    // differently.
                    case "10DE1B0636621462":
                        {
                            if (Panel_1080Ti_Lightning_Front != null)
                                Panel_1080Ti_Lightning_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_1080Ti_Lightning_Back != null)
                                Panel_1080Ti_Lightning_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The fourth key for the Lightning pair, with the same two guarded calls.
                    case "10DE1B0636641462":
                        {
                            if (Panel_1080Ti_Lightning_Front != null)
                                Panel_1080Ti_Lightning_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_1080Ti_Lightning_Back != null)
                                Panel_1080Ti_Lightning_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    case "10DE1B06360B1462":
                        {
                            // The TRIO front call omits the trailing false, while the back call
                            // passes it. The two panels of this card therefore receive different
                            // argument lists, and that difference is repeated in every TRIO key
                            // section.
                            if (Panel_1080Ti_TRIO_Front != null)
                                Panel_1080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);

                            // The back panel is the one that gets false here.
                            if (Panel_1080Ti_TRIO_Back != null)
                                Panel_1080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same TRIO pair and the same mixed argument lists as the key above.
                    case "10DE1B06360C1462":
                        {
                            if (Panel_1080Ti_TRIO_Front != null)
                                Panel_1080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);

                            if (Panel_1080Ti_TRIO_Back != null)
                                Panel_1080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The last key for the 1080Ti TRIO pair.
                    case "10DE1B06360D1462":
                        {
                            if (Panel_1080Ti_TRIO_Front != null)
                                Panel_1080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);

                            if (Panel_1080Ti_TRIO_Back != null)
                                Panel_1080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    case "10DE1E07371E1462":
                        {
                            // For these keys the back panel is called before the front. Both calls
                            // pass false and each sits behind its own guard, so either panel may
                            // be skipped alone.
                            if (Panel_2080Ti_TRIO_Back != null)
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_TRIO_Front != null)
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key using the 2080Ti TRIO pair. It is a whole-string match, so keys
                    // that share a long prefix stay distinct.
                    case "10DE1E0737151462":
                        {
                            if (Panel_2080Ti_TRIO_Back != null)
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_TRIO_Front != null)
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same pair, same order, same arguments.
                    case "10DE1E0737161462":
                        {
                            if (Panel_2080Ti_TRIO_Back != null)
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_TRIO_Front != null)
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key for the TRIO back and front pair.
                    case "10DE1E8737261462":
                        {
                            if (Panel_2080Ti_TRIO_Back != null)
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_TRIO_Front != null)
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Identical body to the section above, reached by a different key string.
                    case "10DE1E8737271462":
                        {
                            if (Panel_2080Ti_TRIO_Back != null)
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_TRIO_Front != null)
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The note on the front check describes one card, yet the body is the same
                    // shared pair as the surrounding keys.
                    case "10DE1E82372E1462":
                        {
                            if (Panel_2080Ti_TRIO_Back != null)
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_TRIO_Front != null) //[HW] GeForce RTX 2080 SUPER GAMING OC 8G(RTX 2080 Super-BAZOOKA)
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The notes on both checks are for readers; only the key string decides entry.
                    case "10DE1E81C7241462":
                        {
                            if (Panel_2080Ti_TRIO_Back != null) //[HW] GeForce RTX 2080 Ti GAMING X TRIO 11G
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_TRIO_Front != null) //[HW] GeForce RTX 2080 Ti GAMING X TRIO 11G
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key for the shared TRIO pair.
                    case "10DE1E81C7251462":
                        {
                            if (Panel_2080Ti_TRIO_Back != null) //[HW] GeForce RTX 2080 Ti SEA HAWK X 11G
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_TRIO_Front != null) //[HW] GeForce RTX 2080 Ti SEA HAWK X 11G
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Back and front are called in turn with false.
                    case "10DE1E84C7261462":
                        {
                            if (Panel_2080Ti_TRIO_Back != null)
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_TRIO_Front != null) //[HW] GeForce RTX 2080 SUPER GAMING X TRIO 8G
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The same two panels again. Removing this section would leave this key with
                    // no effect.
                    case "10DE1E84C7271462":
                        {
                            if (Panel_2080Ti_TRIO_Back != null)
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_TRIO_Front != null) //[HW] GeForce RTX 2080 SUPER SEA HAWK X 8G
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GeForce RTX™ 2060 SUPER™ GAMING X 8G
                    case "10DE1E8437B61462":
                        {
                            // The key above this block is reached only through its exact string.
                            // The section then drives the shared 2080Ti TRIO pair.
                            if (Panel_2080Ti_TRIO_Back != null)
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_TRIO_Front != null)
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key mapped onto the 2080Ti TRIO pair.
                    case "10DE1E8137B91462":
                        {
                            if (Panel_2080Ti_TRIO_Back != null)
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_TRIO_Front != null) //[HW] GeForce RTX 2070 SEA HAWK X 8G (RTX 2070 Super-SEAHAWK)
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The last TRIO-pair key before the single-panel card sections.
                    case "10DE1E8137BA1462":
                        {
                            if (Panel_2080Ti_TRIO_Back != null)
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_TRIO_Front != null) //[HW] GeForce RTX 2070 super GAMING X TRIO 8GB(RTX 2070SUPER-TRIO)
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // A single-panel card: only Panel_2080Ti_LIGNTNING is touched, and the field
                    // name is used exactly as declared.
                    case "10DE1E0737701462":
                        {
                            if (Panel_2080Ti_LIGNTNING != null)
                                Panel_2080Ti_LIGNTNING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The same single panel for a second key.
                    case "10DE1E0737711462":
                        {
                            if (Panel_2080Ti_LIGNTNING != null)
                                Panel_2080Ti_LIGNTNING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The third key for Panel_2080Ti_LIGNTNING.
                    case "10DE1E0737721462":
                        {
                            if (Panel_2080Ti_LIGNTNING != null)
                                Panel_2080Ti_LIGNTNING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Keys from here to the SEA sections drive only Panel_2080Ti_DUKE.
                    case "10DE1E0437101462":
                        {
                            if (Panel_2080Ti_DUKE != null)
                                Panel_2080Ti_DUKE.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same single panel; a null field makes the key a no-op.
                    case "10DE1E0737101462":
                        {
                            if (Panel_2080Ti_DUKE != null)
                                Panel_2080Ti_DUKE.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another Panel_2080Ti_DUKE key.
                    case "10DE1E07371B1462":
                        {
                            if (Panel_2080Ti_DUKE != null)
                                Panel_2080Ti_DUKE.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same body as the neighbouring DUKE keys.
                    case "10DE1E8737211462":
                        {
                            if (Panel_2080Ti_DUKE != null)
                                Panel_2080Ti_DUKE.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Differs from the key above by one character; exact matching keeps them
                    // apart.
                    case "10DE1E8237211462":
                        {
                            if (Panel_2080Ti_DUKE != null)
                                Panel_2080Ti_DUKE.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key sharing Panel_2080Ti_DUKE.
                    case "10DE1E84C7281462":
                        {
                            if (Panel_2080Ti_DUKE != null)
                                Panel_2080Ti_DUKE.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The last key mapped to Panel_2080Ti_DUKE.
                    case "10DE1F0737301462":
                        {
                            if (Panel_2080Ti_DUKE != null)
                                Panel_2080Ti_DUKE.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Two keys follow for Panel_2080Ti_SEA.
                    case "10DE1E0737171462":
                        {
                            if (Panel_2080Ti_SEA != null)
                                Panel_2080Ti_SEA.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The second Panel_2080Ti_SEA key.
                    case "10DE1E0737191462":
                        {
                            if (Panel_2080Ti_SEA != null)
                                Panel_2080Ti_SEA.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Panel_2080_SEA is a different field from Panel_2080Ti_SEA just above. The
                    // key alone decides which of the two is updated.
                    case "10DE1E8737281462":
                        {
                            if (Panel_2080_SEA != null)
                                Panel_2080_SEA.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key for Panel_2080_SEA.
                    case "10DE1E07C72E1462":
                        {
                            if (Panel_2080_SEA != null)
                                Panel_2080_SEA.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same single panel and arguments.
                    case "10DE1E87372A1462":
                        {
                            if (Panel_2080_SEA != null)
                                Panel_2080_SEA.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The note describes one card, but the panel is shared with the other
                    // Panel_2080_SEA keys.
                    case "10DE1E81C72E1462":
                        {
                            if (Panel_2080_SEA != null) //[HW] GeForce RTX 2080 SUPER SEAHAWK X 8G
                                Panel_2080_SEA.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The last Panel_2080_SEA key.
                    case "10DE1E81C72F1462":
                        {
                            if (Panel_2080_SEA != null) //[HW] GeForce RTX 2080 SUPER GAMING X 8G
                                Panel_2080_SEA.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The GAMING pair is called back first, then front, both with false, like the
                    // 2080Ti TRIO pair.
                    case "10DE1F0737321462":
                        {
                            if (Panel_2080Ti_GAMING_Back != null)
                                Panel_2080Ti_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_GAMING_Front != null)
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key for the GAMING pair.
                    case "10DE1F0737331462":
                        {
                            if (Panel_2080Ti_GAMING_Back != null)
                                Panel_2080Ti_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_GAMING_Front != null)
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Differs from the key above only in its leading part; whole-string matching
                    // makes it a separate case.
                    case "10DE1F0237331462":
                        {
                            if (Panel_2080Ti_GAMING_Back != null)
                                Panel_2080Ti_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_GAMING_Front != null)
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same GAMING pair and argument list.
                    case "10DE1F02C7501462":
                        {
                            if (Panel_2080Ti_GAMING_Back != null)
                                Panel_2080Ti_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_GAMING_Front != null)
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key for the back and front GAMING panels.
                    case "10DE1F0837381462":
                        {
                            if (Panel_2080Ti_GAMING_Back != null)
                                Panel_2080Ti_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_GAMING_Front != null)
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Identical body, distinct key.
                    case "10DE1F0837391462":
                        {
                            if (Panel_2080Ti_GAMING_Back != null)
                                Panel_2080Ti_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_GAMING_Front != null)
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another GAMING-pair key.
                    case "10DE1E84373E1462":
                        {
                            if (Panel_2080Ti_GAMING_Back != null)
                                Panel_2080Ti_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_GAMING_Front != null)
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The GAMING pair again.
                    case "10DE1E84373F1462":
                        {
                            if (Panel_2080Ti_GAMING_Back != null)
                                Panel_2080Ti_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_GAMING_Front != null)
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE GeForce RTX 3000 > RTX2080 SUPER™ GAMING X 8G
                    case "10DE1E89373E1462":
                        {
                            // The key above this block has a heading note only. Dispatch goes to
                            // the same GAMING pair.
                            if (Panel_2080Ti_GAMING_Back != null)
                                Panel_2080Ti_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_GAMING_Front != null)
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE GeForce RTX 3000 > RTX2080 SUPER™ GAMING X TRIO 8G
                    case "10DE1E89373F1462":
                        {
                            // Same pair for the key above.
                            if (Panel_2080Ti_GAMING_Back != null)
                                Panel_2080Ti_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_GAMING_Front != null)
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE GeForce RTX 3000 > RTX2080 SUPER™ SEAHAWK X 8G
                    case "10DE1F08373E1462":
                        {
                            // Another key for the GAMING pair.
                            if (Panel_2080Ti_GAMING_Back != null)
                                Panel_2080Ti_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_GAMING_Front != null)
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE GeForce RTX 3000 > RTX2080 SUPER™ SEAHAWK X 8G
                    case "10DE1F08373F1462":
                        {
                            // The last key for the GAMING pair; the note above it repeats the
                            // previous one, but the key string differs.
                            if (Panel_2080Ti_GAMING_Back != null)
                                Panel_2080Ti_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_2080Ti_GAMING_Front != null)
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // ARMOR keys drive only a back panel; no front panel is called for them.
                    case "10DE1F0737341462":
                        {
                            if (Panel_2080Ti_ARMOR_Back != null)
                                Panel_2080Ti_ARMOR_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same single back panel.
                    case "10DE1F0237341462":
                        {
                            if (Panel_2080Ti_ARMOR_Back != null)
                                Panel_2080Ti_ARMOR_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another ARMOR key with one guarded call.
                    case "10DE1F02C7511462":
                        {
                            if (Panel_2080Ti_ARMOR_Back != null)
                                Panel_2080Ti_ARMOR_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The same ARMOR back panel.
                    case "10DE1F06C7541462":
                        {
                            if (Panel_2080Ti_ARMOR_Back != null)
                                Panel_2080Ti_ARMOR_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The note on the guard names one card, but the panel is the shared ARMOR back
                    // field.
                    case "10DE1E84C7301462":
                        {
                            if (Panel_2080Ti_ARMOR_Back != null) //[HW] GeForce RTX 2080 SUPER SEAHAWK X TRIO 8G
                                Panel_2080Ti_ARMOR_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Keys from here to the TU117 sections share Panel_2060_GAMING.
                    case "10DE1F0837521462":
                        {
                            if (Panel_2060_GAMING != null)
                                Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another Panel_2060_GAMING key.
                    case "10DE1F0837531462":
                        {
                            if (Panel_2060_GAMING != null)
                                Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same single panel.
                    case "10DE1F0837541462":
                        {
                            if (Panel_2060_GAMING != null)
                                Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The note is for readers; only the key text decides entry.
                    case "10DE1E8937521462":
                        {
                            if (Panel_2060_GAMING != null) //[HW] GeForce RTX™ 2060 SUPER™ GAMING X 8G
                                Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same panel as the key above.
                    case "10DE1E8937541462":
                        {
                            if (Panel_2060_GAMING != null) //[HW] GeForce RTX™ 2060 SUPER™ GAMING X 8G
                                Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GeForce RTX 2070 SUPER GAMING X 8G
                    case "10DE2182375A1462":
                        {
                            // The key above this block is one of several that share
                            // Panel_2060_GAMING.
                            if (Panel_2060_GAMING != null)
                                Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GeForce RTX 2070 SUPER GAMING X 8G
                    case "10DE2182375B1462":
                        {
                            // Same panel.
                            if (Panel_2060_GAMING != null)
                                Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GeForce RTX 2070 SUPER GAMING X Trio 8G (HDMI3 / HDMI4)
                    case "10DE2182375C1462":
                        {
                            // Another key for the shared Panel_2060_GAMING.
                            if (Panel_2060_GAMING != null)
                                Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GeForce RTX 2080 SUPER SEA HAWK X 8G
                    case "10DE218437901462":
                        {
                            // Same single guarded call.
                            if (Panel_2060_GAMING != null)
                                Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GeForce RTX 2080 SUPER GAMING X 8G
                    case "10DE218437911462":
                        {
                            // The same panel again.
                            if (Panel_2060_GAMING != null)
                                Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GeForce RTX 2070 SUPER B GAMING X 8G
                    case "10DE1F06C7521462":
                        {
                            // Another Panel_2060_GAMING key.
                            if (Panel_2060_GAMING != null)
                                Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GeForce RTX 2070 SUPER GAMING X TRIO 8G
                    case "10DE1F06C7531462":
                        {
                            // Same body as its neighbours.
                            if (Panel_2060_GAMING != null)
                                Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] RTX 2060_6G_GAMING
                    case "10DE21C4C7581462":
                        {
                            // Same panel for this key.
                            if (Panel_2060_GAMING != null)
                                Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] RTX 2060_6G_GAMING
                    case "10DE21C4C7591462":
                        {
                            // The last key for Panel_2060_GAMING.
                            if (Panel_2060_GAMING != null)
                                Panel_2060_GAMING.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Keys from here through the notes below share Panel_TU117.
                    case "10DE1F8238701462":
                        {
                            if (Panel_TU117 != null)
                                Panel_TU117.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same single panel.
                    case "10DE1F8238711462":
                        {
                            if (Panel_TU117 != null)
                                Panel_TU117.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another Panel_TU117 key.
                    case "10DE1F8238001462":
                        {
                            if (Panel_TU117 != null)
                                Panel_TU117.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same body.
                    case "10DE1F8238011462":
                        {
                            if (Panel_TU117 != null)
                                Panel_TU117.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] RTX3060 Gaming OC 12G(D6)V2
                    case "10DE218738501462":
                        {
                            // The key above this block also reaches Panel_TU117.
                            if (Panel_TU117 != null)
                                Panel_TU117.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] RTX3060 Gaming OC 12G(D6)V2
                    case "10DE218738511462":
                        {
                            // Same panel.
                            if (Panel_TU117 != null)
                                Panel_TU117.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] RTX3060 Gaming OC V2 12G(D6)
                    case "10DE218838501462":
                        {
                            // Another key for Panel_TU117.
                            if (Panel_TU117 != null)
                                Panel_TU117.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] RTX3060 Gaming OC V2 12G(D6)
                    case "10DE218838511462":
                        {
                            // The last Panel_TU117 key.
                            if (Panel_TU117 != null)
                                Panel_TU117.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Panel_NV_Public receives no trailing false, unlike the card panels around
                    // it.
                    case "10DE1E0712A410DE":
                        {
                            if (Panel_NV_Public != null)
                                Panel_NV_Public.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // The second key for Panel_NV_Public, with the same shorter argument list.
                    case "10DE1E8712A610DE":
                        {
                            if (Panel_NV_Public != null)
                                Panel_NV_Public.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // These keys drive only the 5700 back panel; no front panel is called.
                    case "1002731F38161462":
                        {
                            if (Panel_5700_GAMING_Back != null) //[HW] GAME EDGE Radeon RX 5700 XT GAMING X
                                Panel_5700_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same back panel.
                    case "1002731F38171462":
                        {
                            if (Panel_5700_GAMING_Back != null) //[HW] GAME EDGE Radeon RX 5700 XT GAMING X
                                Panel_5700_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key for Panel_5700_GAMING_Back.
                    case "1002731F38181462":
                        {
                            if (Panel_5700_GAMING_Back != null) //[HW] GAME EDGE Radeon RX 5700 XT GAMING X
                                Panel_5700_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same body.
                    case "1002731F38191462":
                        {
                            if (Panel_5700_GAMING_Back != null) //[HW] GAME EDGE Radeon RX 5700 XT GAMING X
                                Panel_5700_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // A different key family mapped onto the same back panel.
                    case "1002734038201462":
                        {
                            if (Panel_5700_GAMING_Back != null)
                                Panel_5700_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same panel.
                    case "1002734038211462":
                        {
                            if (Panel_5700_GAMING_Back != null)
                                Panel_5700_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key for the 5700 back panel.
                    case "1002731FC8101462":
                        {
                            if (Panel_5700_GAMING_Back != null)
                                Panel_5700_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The last key for Panel_5700_GAMING_Back.
                    case "1002731FC8111462":
                        {
                            if (Panel_5700_GAMING_Back != null)
                                Panel_5700_GAMING_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The 3080 TRIO pair is called back then front, both with false.
                    case "10DE220638821462":
                        {
                            if (Panel_3080_TRIO_Back != null)
                                Panel_3080_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Front != null)
                                Panel_3080_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The second key for the 3080 TRIO pair.
                    case "10DE220638831462":
                        {
                            if (Panel_3080_TRIO_Back != null)
                                Panel_3080_TRIO_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Front != null)
                                Panel_3080_TRIO_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The Suprim pair uses separate fields from the plain TRIO pair above,
                    // Panel_3080_TRIO_Suprim_Back and _Front.
                    case "10DE220438861462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back != null)
                                Panel_3080_TRIO_Suprim_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key for the Suprim pair.
                    case "10DE220438821462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back != null)
                                Panel_3080_TRIO_Suprim_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same pair and order.
                    case "10DE220438831462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back != null)
                                Panel_3080_TRIO_Suprim_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another Suprim-pair key.
                    case "10DE220638971462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back != null)
                                Panel_3080_TRIO_Suprim_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same body.
                    case "10DE220638941462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back != null)
                                Panel_3080_TRIO_Suprim_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another Suprim-pair key.
                    case "10DE220638951462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back != null)
                                Panel_3080_TRIO_Suprim_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Differs from an earlier key only in its leading part; it is still a separate
                    // case.
                    case "10DE221638971462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back != null)
                                Panel_3080_TRIO_Suprim_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same Suprim pair.
                    case "10DE221638941462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back != null)
                                Panel_3080_TRIO_Suprim_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The last key for the Suprim pair with the original back panel.
                    case "10DE221638951462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back != null)
                                Panel_3080_TRIO_Suprim_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE GeForce RTX™ 3090 SUPRIM X 24G
                    case "10DE220350901462":
                        {
                            // The 3090 16-pin keys use their own back and front fields, not the
                            // 3080 Suprim ones.
                            if (Panel_3090_TRIO_Suprim16Pin_Back != null)
                                Panel_3090_TRIO_Suprim16Pin_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            // The front call is independent of the back call's guard.
                            if (Panel_3090_TRIO_Suprim16Pin_Front != null)
                                Panel_3090_TRIO_Suprim16Pin_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Pairs Panel_3080_TRIO_Suprim_Back2 with the same
                    // Panel_3080_TRIO_Suprim_Front used by the earlier Suprim keys, so a change to
                    // the front panel affects both key groups.
                    case "10DE248439011462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back2 != null)
                                Panel_3080_TRIO_Suprim_Back2.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another Back2 and front key.
                    case "10DE248439021462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back2 != null)
                                Panel_3080_TRIO_Suprim_Back2.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same Back2 and front pairing.
                    case "10DE2484390C1462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back2 != null)
                                Panel_3080_TRIO_Suprim_Back2.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key for the Back2 pairing.
                    case "10DE249439011462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back2 != null)
                                Panel_3080_TRIO_Suprim_Back2.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same body.
                    case "10DE249439021462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back2 != null)
                                Panel_3080_TRIO_Suprim_Back2.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another Back2 and front key.
                    case "10DE248250511462":
                        {
                            if (Panel_3080_TRIO_Suprim_Back2 != null)
                                Panel_3080_TRIO_Suprim_Back2.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Three stacked keys share one section, which avoids repeating the same body
                    // three times.
                    case "10DE220538881462":
                    case "10DE220538891462":
                    case "10DE220838971462":
                        {
                            // The body runs once whichever of the three keys matched.
                            if (Panel_3080_TRIO_Suprim_Back2 != null)
                                Panel_3080_TRIO_Suprim_Back2.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // ND keys drive only Panel_3080_TRIO_ND_Front; no back panel is called.
                    case "10DE248439031462":
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same single front panel.
                    case "10DE248439041462":
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another ND key.
                    case "10DE249439031462":
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same body.
                    case "10DE249439041462":
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key for the ND front panel.
                    case "10DE248639031462":
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same panel.
                    case "10DE248639041462":
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another ND key.
                    case "10DE249639031462":
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same single guarded call.
                    case "10DE249639041462":
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // A different key family mapped to the ND front panel.
                    case "10DE220538841462":
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same panel.
                    case "10DE220538851462":
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another ND key.
                    case "10DE250339031462":
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same body.
                    case "10DE250339041462":
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another ND front key.
                    case "10DE250439031462":
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The last single-label ND key before the stacked group.
                    case "10DE250439041462":
                        {
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Twelve stacked keys share one ND front section. Adding another key here is a
                    // one-line change, but a key already used in another section would make the
                    // switch fail to compile.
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
                    case "10DE2206389B1462":
                    case "10DE2208389B1462":
                        {
                            // The same single call serves every stacked key above.
                            if (Panel_3080_TRIO_ND_Front != null)
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Uses its own 16-pin ND front field, not the 3080 ND one.
                    case "10DE220350911462":
                        {
                            if (Panel_3090_TRIO_ND16Pin_Front != null)
                                Panel_3090_TRIO_ND16Pin_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // NB keys drive only Panel_3080_TRIO_NB_Front.
                    case "10DE248639731462":
                        {
                            if (Panel_3080_TRIO_NB_Front != null)
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same single panel.
                    case "10DE248639741462":
                        {
                            if (Panel_3080_TRIO_NB_Front != null)
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE > GeForce RTX 3090 Gaming X TRIO 24G
                    case "10DE249639731462":
                        {
                            // The key above this block also reaches the NB front panel.
                            if (Panel_3080_TRIO_NB_Front != null)
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE GeForce RTX™ 3090 Gaming X TRIO 24G
                    case "10DE249639741462":
                        {
                            // Same panel.
                            if (Panel_3080_TRIO_NB_Front != null)
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another NB front key.
                    case "10DE250339761462":
                        {
                            if (Panel_3080_TRIO_NB_Front != null)
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same body.
                    case "10DE250339771462":
                        {
                            if (Panel_3080_TRIO_NB_Front != null)
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The note on the label is for readers; dispatch uses only the key.
                    case "10DE250439761462": //[HW] GeForce RTX 3080 SEAHAWK X 10G LHR
                        {
                            if (Panel_3080_TRIO_NB_Front != null)
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same NB front panel.
                    case "10DE250439771462": //[HW] GeForce RTX 3080 GAMING X 10G LHR
                        {
                            if (Panel_3080_TRIO_NB_Front != null)
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] RTX 3080 GAMING PC OC 12G LHR
                    case "10DE250339781462":
                        {
                            // Another key for the NB front panel.
                            if (Panel_3080_TRIO_NB_Front != null)
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] RTX 3080 GAMING PC OC 12G LHR
                    case "10DE250339791462":
                        {
                            // Same panel.
                            if (Panel_3080_TRIO_NB_Front != null)
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The note on the guard names one card; the panel is still the shared NB front
                    // field.
                    case "10DE258350011462":
                        {
                            if (Panel_3080_TRIO_NB_Front != null) //[HW] GeForce RTX 3080 GAMING X TRIO 10GB LHR (VEN_1462_DEV_1CB9)
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // A key from another family mapped onto the same NB front panel.
                    case "100273DF39811462":
                        {
                            if (Panel_3080_TRIO_NB_Front != null) //[HW] GeForce RTX 3080 GAMING OC 10GB
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] workaround: fake product name of special VGA
                    case "10DE2507C9791462":
                        {
                            // Uses its own N3 front field instead of the shared NB front panel.
                            if (Panel_3080_TRIO_NB_N3_Front != null)
                                Panel_3080_TRIO_NB_N3_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE > GeForce RTX 4090 Gaming X TRIO 24G
                    case "10DE268451041462":
                        {
                            // From here, each key maps to its own panel field with a single
                            // guarded call, except the one back and front pair below.
                            if (Panel_4000_AD103_SUPRIM_LC_MS01 != null)
                                Panel_4000_AD103_SUPRIM_LC_MS01.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE > GeForce RTX 4070 Ti GAMING X TRIO 12G
                    case "10DE268451021462":
                        {
                            // A single panel for this key.
                            if (Panel_4000_AD103_SUPRIM_MS11 != null)
                                Panel_4000_AD103_SUPRIM_MS11.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE > GeForce RTX 4070 VENTUS 3X OC 12G
                    case "10DE268451031462":
                        {
                            // Another key with its own panel field.
                            if (Panel_4000_AD103_GAMING_TRIO_MS21 != null)
                                Panel_4000_AD103_GAMING_TRIO_MS21.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE > RTX 4080 GAMING TRIO  WHITE 16G
                    case "10DE270451151462":
                        {
                            // A separate W-suffixed field, distinct from the panel used in the
                            // section above.
                            if (Panel_4000_AD103_GAMING_TRIO_W_MS21 != null)
                                Panel_4000_AD103_GAMING_TRIO_W_MS21.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE > GeForce RTX 4080 GAMING X TRIO 16G
                    case "10DE268451061462":
                        {
                            // A single guarded call for this key.
                            if (Panel_4000_AD103_TRIO_MS31 != null)
                                Panel_4000_AD103_TRIO_MS31.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE > GeForce RTX 4090 GAMING X TRIO 24G
                    case "10DE268451051462":
                        {
                            // The only key in this run that drives a back and front pair, back
                            // first.
                            if (Panel_4000_AD103_TRIO_MS41_Back != null)
                                Panel_4000_AD103_TRIO_MS41_Back.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);

                            // The front panel is tried even when the back panel is null.
                            if (Panel_4000_AD103_TRIO_MS41_Front != null)
                                Panel_4000_AD103_TRIO_MS41_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE > Radeon RX 7000 SERIES Reference
                    case "10027000fake1462":
                        {
                            if (Panel_AMD_7000_RADEON_MS21 != null)
                                Panel_AMD_7000_RADEON_MS21.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW]  GAME EDGE > Radeon RX 7000 SERIES AORUS MASTER
                    case "1002744C52001462":
                        {
                            // A single panel, separate from the one the previous key uses.
                            if (Panel_7000_RADEON_X3_MS21 != null)
                                Panel_7000_RADEON_X3_MS21.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // These keys share Panel_6800_TRIO_ND_Front.
                    case "100273BF39511462":
                        {
                            if (Panel_6800_TRIO_ND_Front != null)
                                Panel_6800_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same single panel.
                    case "100273BF39521462":
                        {
                            if (Panel_6800_TRIO_ND_Front != null)
                                Panel_6800_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another key for the 6800 front panel.
                    case "100273AF39551462":
                        {
                            if (Panel_6800_TRIO_ND_Front != null)
                                Panel_6800_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Same body.
                    case "100273BF39531462":
                        {
                            if (Panel_6800_TRIO_ND_Front != null)
                                Panel_6800_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // Another 6800 front key.
                    case "100273BF39611462":
                        {
                            if (Panel_6800_TRIO_ND_Front != null)
                                Panel_6800_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // The last key for Panel_6800_TRIO_ND_Front.
                    case "100273BF39621462":
                        {
                            if (Panel_6800_TRIO_ND_Front != null)
                                Panel_6800_TRIO_ND_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    //[HW] GAME EDGE > ATI Mobility Radeon RX 6800M GAMING
                    case "100273FF50201462":
                        {
                            // A single panel for this key; the note above the label is for readers
                            // only.
                            if (Panel_P120_GAMING_Front != null)
                                Panel_P120_GAMING_Front.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // From here, several panels take a different overload: a device string,
                    // EnumStyle.Off and the colour. The string is tempList[0].MainDevice, the text
                    // before Step 1 translation, not the local device that matched this case.
                    case "VID_0D22&PID_0B80":
                        {
                            if (Panel_GK80 != null)
                            {
                                //Panel_GK80.xaml.cs
                                Panel_GK80.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            }
                            break;
                        }

                    // The same overload and untranslated device string, for another panel field.
                    case "VID_0DB0&PID_0B60":
                        {
                            if (Panel_GK60 != null)
                            {
                                //Panel_GK60.xaml.cs
                                Panel_GK60.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            }
                            break;
                        }
                    // Same call shape again, with no trailing false.
                    case "VID_0DB0&PID_0B30":
                        {
                            if (Panel_GK30 != null)
                            {
                                //Panel_GK30.xaml.cs
                                Panel_GK30.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            }
                            break;
                        }

                    // Unlike the three sections above, this call adds false as a fourth argument.
                    case "VID_0DB0&PID_0B5A":
                        {
                            if (Panel_GK50LP != null)
                            {
                                //Panel_GK50LP.xaml.cs
                                Panel_GK50LP.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            }
                            break;
                        }

                    // Two panels belong to this key, and which one is called depends on the
                    // current device selection rather than on the key.
                    case "VID_0DB0&PID_0B41":
                        {
                            if (Panel_GK41 != null)
                            {
                                // SelectedIndex picks the panel: 0 drives the main panel with the
                                // first list item, and 1 drives the side panel below. Any other
                                // index drives neither.
                                if (ComboBox_Device.SelectedIndex.Equals(0))
                                {
                                    //Panel_GK41.xaml.cs
                                    Panel_GK41.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                                }

                            }
                            if (Panel_GK41_Side != null)
                            {
                                // The side panel receives tempList[1].MainDevice, so this path
                                // needs tempList to hold at least two items whenever index 1 is
                                // selected; the Count check at the top only ensures one.
                                if (ComboBox_Device.SelectedIndex.Equals(1))
                                {
                                    //Panel_GK41_Side.xaml.cs
                                    Panel_GK41_Side.SetStyleEffect(tempList[1].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                                }

                            }
                            break;
                        }
                    // Another panel with the four-argument form, passing false.
                    case "VID_0DB0&PID_0B5B":
                        {
                            if (Panel_GK50ELITE != null)
                            {
                                //Panel_GK50ELITE.xaml.cs
                                Panel_GK50ELITE.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            }
                            break;
                        }
                    // Same four-argument form.
                    case "VID_0DB0&PID_0B5C":
                        {
                            if (Panel_GK50LP_TKL != null)
                            {
                                //Panel_GK50LP_TKL.xaml.cs
                                Panel_GK50LP_TKL.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            }
                            break;
                        }
                    // Same call shape with false.
                    case "VID_0DB0&PID_0B7A":
                        {
                            if (Panel_GK71 != null)
                            {
                                //Panel_GK71.xaml.cs
                                Panel_GK71.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            }
                            break;
                        }

                    // Five keys in a row drive Panel_GM with the positional true, 0, 0 form
                    // instead of the EnumStyle overload that the neighbouring panels use.
                    case "VID_0D22&PID_0D60":
                        {
                            if (Panel_GM != null)
                                Panel_GM.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    // Same panel and form as the key above.
                    case "VID_0D22&PID_0D7A":
                        {
                            if (Panel_GM != null)
                                Panel_GM.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    // Another Panel_GM key.
                    case "VID_0D22&PID_0D7B":
                        {
                            if (Panel_GM != null)
                                Panel_GM.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    // Same body.
                    case "VID_0D22&PID_0D7C":
                        {
                            if (Panel_GM != null)
                                Panel_GM.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    // The last Panel_GM key.
                    case "VID_0D22&PID_0D70":
                        {
                            if (Panel_GM != null)
                                Panel_GM.SetStyleEffect(true, 0, 0, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // Back to the EnumStyle overload, with the untranslated device string and no
                    // trailing false.
                    case "VID_0DB0&PID_0D50":
                        {
                            if (Panel_GM50 != null)
                            {
                                //Panel_GM50.xaml.cs
                                Panel_GM50.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            }
                            break;
                        }
                    // Same three-argument form.
                    case "VID_0DB0&PID_0D08":
                        {
                            if (Panel_GM08 != null)
                            {
                                //Panel_GM08.xaml.cs
                                Panel_GM08.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            }
                            break;
                        }
                    // Another panel with the three-argument form.
                    case "VID_0DB0&PID_CD07":
                        {
                            if (Panel_DM07 != null)
                            {
                                //Panel_DM07.xaml.cs
                                Panel_DM07.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            }
                            break;
                        }
                    // From here the EnumStyle calls add a trailing false.
                    case "VID_0DB0&PID_0D11":
                        {
                            if (Panel_GM11 != null)
                            {
                                //Panel_GM11.xaml.cs
                                Panel_GM11.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            }
                            break;
                        }
                    // Same four-argument form.
                    case "VID_0DB0&PID_0D30":
                        {
                            if (Panel_GM30 != null)
                            {
                                //Panel_GM30.xaml.cs
                                Panel_GM30.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            }
                            break;
                        }
                    // Same call shape.
                    case "VID_0DB0&PID_0D2E":
                        {
                            if (Panel_GM20ELITE != null)
                            {
                                //Panel_GM20ELITE.xaml.cs
                                Panel_GM20ELITE.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            }
                            break;
                        }
                    // Another four-argument call.
                    case "VID_0DB0&PID_0D31":
                        {
                            if (Panel_GM31 != null)
                            {
                                //Panel_GM31.xaml.cs
                                Panel_GM31.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            }
                            break;
                        }
                    // A W-suffixed field, separate from the panel in the section above.
                    case "VID_0DB0&PID_0D3B":
                        {
                            if (Panel_GM31W != null)
                            {
                                //Panel_GM31W.xaml.cs
                                Panel_GM31W.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            }
                            break;
                        }
                    // Same call shape.
                    case "VID_0DB0&PID_0D41":
                        {
                            if (Panel_GM41 != null)
                            {
                                //Panel_GM41.xaml.cs
                                Panel_GM41.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            }
                            break;
                        }
                    // Another W-suffixed field with its own key.
                    case "VID_0DB0&PID_0D4B":
                        {
                            if (Panel_GM41W != null)
                            {
                                //Panel_GM41W.xaml.cs
                                Panel_GM41W.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            }
                            break;
                        }
                    // Same four-argument form.
                    case "VID_0DB0&PID_0D51":
                        {
                            if (Panel_GM51 != null)
                            {
                                //Panel_GM51.xaml.cs
                                Panel_GM51.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            }
                            break;
                        }
                    // The last key in this run of EnumStyle calls with false.
                    case "VID_0DB0&PID_0D5B":
                        {
                            if (Panel_GM51W != null)
                            {
                                //Panel_GM51W.xaml.cs
                                Panel_GM51W.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            }
                            break;
                        }

                    // These labels are descriptive names, yet the panels still receive the raw
                    // tempList[0].MainDevice, which differs from the matched text whenever Step 1
                    // translated it.
                    case "HyperX Predator DDR4 RGB":
                        {
                            if (Panel_DRAM_Predator != null)
                                Panel_DRAM_Predator.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    // Same three-argument EnumStyle form.
                    case "HyperX Fury DDR4 RGB":
                        {
                            if (Panel_DRAM_Fury != null)
                                Panel_DRAM_Fury.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    // A separate field from the panel in the section above, despite the similar
                    // label.
                    case "Kingston Fury Beast DDR4 RGB":
                        {
                            if (Panel_DRAM_Fury_BEAST != null)
                                Panel_DRAM_Fury_BEAST.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    // Another memory-name label with its own field.
                    case "Kingston Fury Renegade DDR4 RGB":
                        {
                            if (Panel_DRAM_Fury_RENEGADE != null)
                                Panel_DRAM_Fury_RENEGADE.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    // Same call shape.
                    case "GAMER Aurora Vision":
                        {
                            if (Panel_DRAM_GAMER_Aurora != null)
                                Panel_DRAM_GAMER_Aurora.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    // The last memory-name label.
                    case "PATRIOT VIPER RGB":
                        {
                            if (Panel_DRAM_PATRIOT != null)
                                Panel_DRAM_PATRIOT.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // A key in the VID/PID form using the three-argument EnumStyle overload.
                    case "VID_0D22&PID_2871":
                        {
                            if (Panel_GH != null)
                                Panel_GH.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    //[SW] workaround: Correct product name with VID_0DB0&PID_0750
                    case "VID_0DB0&PID_0750":
                        {
                            // The existing comment marks this key; the call takes the same
                            // three-argument form.
                            if (Panel_GH50 != null)
                                Panel_GH50.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    // A single panel with the EnumStyle overload.
                    case "VID_1FC9&PID_000B":
                        {
                            if (Panel_FrozrXL != null)
                                Panel_FrozrXL.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    // ============= TORX Fan 2.0 ID =============
                    case "VID_0DB0&PID_0537":
                        {
                            // A single guarded call with the untranslated device string.
                            if (Panel_TORX_Fan != null)
                                Panel_TORX_Fan.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    // ============= ASETEK-690LX ID =============
                    case "VID_0DB0&PID_48D1":
                        {
                            // Same three-argument form.
                            if (Panel_CPUCooler != null)
                                Panel_CPUCooler.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    // ============= MPG27CQ ID =============
                    case "VID_1038&PID_1126":
                        {
                            // A back and front pair with no trailing false.
                            if (Panel_MPG27CQ_Back != null)
                                Panel_MPG27CQ_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MPG27CQ_Front != null)
                                Panel_MPG27CQ_Front.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            break;
                        }
                    // ============= MPG34 ID =============
                    case "VID_1038&PID_1128":
                        {
                            // This pair passes false on both calls, unlike the pair just above.
                            if (Panel_MPG34_Back != null)
                                Panel_MPG34_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            if (Panel_MPG34_Front != null)
                                Panel_MPG34_Front.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            break;
                        }
                    // ============= MEG38 ID =============
                    case "VID_1038&PID_1136":
                        {
                            // Same back and front pattern with false.
                            if (Panel_MEG38_Back != null)
                                Panel_MEG38_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            if (Panel_MEG38_Front != null)
                                Panel_MEG38_Front.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            break;
                        }

                    // ============= NXG25 ID =============
                    case "VID_1462&PID_3FA4":
                        {
                            // One key drives the whole list of back panels below. Each field is
                            // tested and called on its own, so every non-null one receives the
                            // same off request, in the order written.
                            if (Panel_MAG27CQ_Back != null)
                                Panel_MAG27CQ_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MAG32_Back != null)
                                Panel_MAG32_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_NXG25_Back != null)
                                Panel_NXG25_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_NXG253_Back != null)
                                Panel_NXG253_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MAG272R_Back != null)
                                Panel_MAG272R_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MAG272CR_Back != null)
                                Panel_MAG272CR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_Creator32_Back != null)
                                Panel_Creator32_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MAG271R_Back != null)
                                Panel_MAG271R_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MAG301CR_Back != null)
                                Panel_MAG301CR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MAG251RX_Back != null)
                                Panel_MAG251RX_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MAG270CR_Back != null)
                                Panel_MAG270CR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MAG271VCR_Back != null)
                                Panel_MAG271VCR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MPG343CQR_Back != null)
                                Panel_MPG343CQR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MPG321QRF_Back != null)
                                Panel_MPG321QRF_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MAG275R_Back != null)
                                Panel_MAG275R_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_AG321CR_Back != null)
                                Panel_AG321CR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MPG273CQR_Back != null)
                                Panel_MPG273CQR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MPG323CQR_Back != null)
                                Panel_MPG323CQR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MAG301RF_Back != null)
                                Panel_MAG301RF_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MPG341QR_Back != null)
                                Panel_MPG341QR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MAG321QR_Back != null)
                                Panel_MAG321QR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MAG273CQR_Back != null)
                                Panel_MAG273CQR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MAG401QR_Back != null)
                                Panel_MAG401QR_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            if (Panel_MEG342C_Back != null)
                                Panel_MEG342C_Back.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB);
                            break;
                        }

                    // ============= 905D ID =============
                    case "VID_1462&PID_905D":
                        {
                            // A single panel with the four-argument EnumStyle form.
                            if (Panel_905D != null)
                                Panel_905D.SetStyleEffect(tempList[0].MainDevice, EnumStyle.Off, ColorPalette.GetCurrentRGB, false);
                            break;
                        }
                    // ============= GRAXE66 ID = GRAXE66 => APP_UL_ID.xml , VIDPID_905D) =============
                    case "GRAXE66":
                        {
                            // Uses a two-argument overload, 0 and the colour, with no device
                            // string and no EnumStyle. The label is a plain name, not in the
                            // VID/PID form.
                            if (Panel_GRAXE66 != null)
                                Panel_GRAXE66.SetStyleEffect(0, ColorPalette.GetCurrentRGB);
                            break;
                        }
                }
            }
        }
    }
}
