/*
 * Sends the current lighting effect settings to whichever on-screen device panel matches the
 * active device. SetAnimationOn first calls SetAnimationOff, then walks tempList and hands each
 * entry's StyleSelectIndex, RGBValue and, for some panels, RGBMode to a panel's SetStyleEffect.
 * The target is chosen from tempList[0]. An ItemType of S01 sends the entries to Panel_SLI.
 * Otherwise tempList[0].MainDevice is translated through DataCenter.List_FileUI_Define, and the
 * resulting key picks panels in one large switch, with many keys refined further by
 * DataCenter.PlatformInfo.MKT. Every panel call is guarded by a null check on its field, so panels
 * that have not been created are skipped without error.
 */
using CommonControl;
using System;
using System.IO;
using System.IO.Compression;
using System.IO.Pipes;
using System.Runtime.Serialization.Json;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using CS_CommonAPI.Enum;
using Newtonsoft.Json.Linq;
using ToolTip = System.Windows.Controls.ToolTip;
using Path = System.IO.Path;
using System.Diagnostics.Eventing.Reader;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Windows.Threading;
using static UC_Dynamic.DataCenter;
using UC_Dynamic.UserControl.MainWindow;
using UC_Dynamic.UserControl.Dialog;
using System.Security.RightsManagement;
using CS_CommonAPI;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using UC_Dynamic.UserControl.MainWindow.Lighting;
using UC_Dynamic.UserControl.DeviceGroup;
using CS_CommonAPI.DeviceClass;
using CS_CommonAPI.Device;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using System.Windows.Interop;
using System.Net.NetworkInformation;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        //----------- 設定設備接口 -------------
        public void SetAnimationOn()
        {
            // SetAnimationOff runs once, before the loop, so whatever it leaves behind is in place
            // before the first SetStyleEffect call below. Moving it after the loop would make it
            // run after the new effects have already been handed to the panels. It runs even when
            // tempList is empty, and in that case it is the only work this method does.
            SetAnimationOff();

            // One pass per entry of tempList, and i is passed as the entry index to the panels
            // that accept one. An empty list skips the loop entirely, so tempList[0] is never read
            // and no panel is called. Entries are visited in ascending order: for three entries,
            // the indexed panels receive calls with i = 0, 1 and 2 in that order. Branches that
            // read only tempList[0] still sit inside this loop, so their single call repeats once
            // per entry.
            for (int i = 0; i < tempList.Count; i++)
            {
                // The branch is chosen from the first entry's ItemType, not from entry i, so every
                // pass takes the same branch. With three entries whose first ItemType is S01, all
                // three go to Panel_SLI whatever entries 1 and 2 hold. The comparison is the
                // ordinal, case-sensitive string equality of C#. A value that differs only in
                // letter case therefore takes the else branch.
                if (tempList[0].ItemType == "S01")
                {
                    // Panel_SLI is a field and may be null. The guard then skips the call for this
                    // entry without any error. The false first argument and the index i follow the
                    // same per-entry form the board panels use in the else branch, with entry i
                    // supplying its own StyleSelectIndex and RGBValue.
                    if (Panel_SLI != null)
                        Panel_SLI.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                }
                else
                {
                    // model is rebuilt from tempList[0].MainDevice on every pass, so the lookup
                    // below yields the same key each time and a translation from an earlier pass
                    // never carries over. If MainDevice is null, no definition line can match, no
                    // case label below matches either, and the pass ends without a call.
                    string model = tempList[0].MainDevice;
                    // DataCenter.List_FileUI_Define is scanned in list order. The first line whose
                    // second comma-separated field equals model replaces model with that line's
                    // first field. If no line matches, model keeps the raw MainDevice text. The
                    // switch below therefore needs labels for whichever form reaches it: the first
                    // field for devices listed here, the raw value for all others.
                    foreach (string filerealdefine_info in DataCenter.List_FileUI_Define)
                    {
                        // Each definition line must hold at least two comma-separated fields. A
                        // line without a comma splits into a one-element array, and reading index
                        // 1 then throws IndexOutOfRangeException. Example: the line "A,B,C" splits
                        // into ["A","B","C"]; only "A" and "B" are used and later fields are
                        // ignored. Split does not trim, so a space after the comma becomes part of
                        // the second field and prevents a match.
                        string[] trimmedfilerealdefine_info = filerealdefine_info.Split(',');

                        // The match is exact and case-sensitive. Example: with MainDevice "B" and
                        // a definition line "A,B", this test succeeds on that line and model
                        // becomes "A" on the next statement.
                        if (trimmedfilerealdefine_info[1] == model)
                        {
                            model = trimmedfilerealdefine_info[0];
                            // The break keeps the translation to a single step. Without it, the
                            // loop would go on comparing the new value "A" against the second
                            // field of later lines and could translate it a second time. The key
                            // reaching the switch would then depend on the order of the whole list
                            // rather than on the first match.
                            break;
                        }
                    }

                    // Routes on the translated key. Labels are compared exactly and
                    // case-sensitively, and this switch has no default, so a key without a label
                    // ends the pass with no panel call. Labels stacked over one body share that
                    // body, so a device that should drive an existing panel needs only one more
                    // label in the right group. Many board keys open a second switch on
                    // DataCenter.PlatformInfo.MKT to choose between panel variants.
                    switch (model)
                    {
                        // This group and the board cases after it use the per-entry form: false,
                        // the index i, and entry i's StyleSelectIndex and RGBValue. Each entry of
                        // tempList therefore lands on its own index of the same panel. With two
                        // entries, the panel receives index 0 and then index 1, each with that
                        // entry's values.
                        case "Z370 GAMING PRO CARBON":
                        case "Z370 GAMING PRO CARBON AC":
                            // Every panel field is tested for null before use. A key that selects
                            // a panel which has not been created produces no call on this pass,
                            // instead of a NullReferenceException, and the loop simply moves on to
                            // the next entry.
                            if (Panel_7B45_2 != null)
                                Panel_7B45_2.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "Z370 Gaming Infinite X":
                        case "Z390 Gaming Infinite X Plus 9":
                            if (Panel_B916_1 != null)
                                Panel_B916_1.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        // These two labels share Panel_B916_Z490, a different object from
                        // Panel_B916_1 used by the pair just above. A new label must go into the
                        // group whose panel it should drive, because two panels with similar names
                        // still receive separate calls.
                        case "MEG Z490 Infinite X":
                        case "MEG Z590 Infinite X":
                            if (Panel_B916_Z490 != null)
                                Panel_B916_Z490.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        // Three labels share Panel_B915_1. The key routed to Panel_B915_H410
                        // directly after is a separate label, so the two panels are never driven
                        // by the same key.
                        case "B360 Gaming Infinite A":
                        case "B365 Gaming Infinite A 9":
                        case "H310 Gaming Infinite":
                            if (Panel_B915_1 != null)
                                Panel_B915_1.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "MAG H410 Infinite":
                            if (Panel_B915_H410 != null)
                                Panel_B915_H410.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "Z370 Gaming Aegis Ti3":
                        case "Z270 Gaming Aegis Ti3":
                            if (Panel_B917_1 != null)
                                Panel_B917_1.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "B360 Gaming Aegis 3 8":
                            if (Panel_B918_1 != null)
                                Panel_B918_1.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "H310 Gaming Nightblade MI3 8":
                            if (Panel_B919_1 != null)
                                Panel_B919_1.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "H310 Gaming Trident3":
                        case "MPG H410 Trident 3":
                        case "MPG H510 Trident 3":
                        case "MPG H610 Trident 3":
                        case "MPG H610 Trident 3 13":
                            if (Panel_B920_1 != null)
                                Panel_B920_1.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "Trident X":
                        case "Trident X Plus":
                        case "Trident A Plus":
                        case "Trident X 10":
                            if (Panel_B926_1 != null)
                                Panel_B926_1.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        // These two single-label cases reach Panel_B926_B460 and
                        // Panel_B926_1_B360. Both are separate fields from Panel_B926_1 used by
                        // the group just above, so keys that look alike can still end up at
                        // different panel objects.
                        case "Trident A 10":
                            if (Panel_B926_B460 != null)
                                Panel_B926_B460.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "Trident A":
                            if (Panel_B926_1_B360 != null)
                                Panel_B926_1_B360.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "H310 Gaming Infinite S":
                        case "MAG H410 Infinite S":
                            if (Panel_B928_1 != null)
                                Panel_B928_1.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "Z390 Prestige P100":
                        case "B360 Prestige P100A":
                        case "Z490 Creator P100X":
                        case "Creator B460 P100A":
                        case "Creator Z590 P100X":
                        case "Creator B560 P100A":
                            if (Panel_B929_1 != null)
                                Panel_B929_1.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        // Three keys share Panel_B929_2, while the six keys just above share
                        // Panel_B929_1. Moving a label between these groups changes which panel
                        // receives the effect and nothing else, because both groups pass the same
                        // per-entry arguments.
                        case "Creator Z690 P100X":
                        case "Creator B660 P100A":
                        case "Creator B760 P100A":
                            if (Panel_B929_2 != null)
                                Panel_B929_2.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "MEG Z490 Aegis Ti5":
                        case "MEG Z590 Aegis Ti5":
                        case "MEG Z690 Aegis Ti5":
                        case "MEG Z790 Aegis Ti5":
                            if (Panel_B931_Z490 != null)
                                Panel_B931_Z490.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "MEG Z790 Trident X2":
                            if (Panel_B922_1 != null)
                                Panel_B922_1.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "Creator B560 P50":
                        case "Creator H610 P50":
                        case "Creator H610 P50 13":
                            if (Panel_B937_1 != null)
                                Panel_B937_1.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "MAG B300 Trident S":
                            if (Panel_B936_1 != null)
                                Panel_B936_1.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        // From here on, many keys open a nested switch on
                        // DataCenter.PlatformInfo.MKT. In this one, both named MKT labels sit
                        // directly on default and share its body, so every MKT value, listed or
                        // not, reaches Panel_7B22_2_H370. The outer break after the inner switch
                        // is needed because C# does not let one case section fall into the next.
                        case "MS-7B22_2":
                            // If MKT is null, a string switch without a null label goes to
                            // default, so a missing platform string still selects the default
                            // panel here and in every inner switch that has a default.
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "H370M Ⓐ PRO M2":
                                case "H370M Ⓐ PRO M2 (MS-7B22)":
                                default:
                                    if (Panel_7B22_2_H370 != null)
                                        Panel_7B22_2_H370.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B22_3":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B360M MORTAR ARCTIC":
                                default:
                                    if (Panel_7B22_3_B360 != null)
                                        Panel_7B22_3_B360.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // Unlike its neighbours, this key lets MKT turn the call off. Three named
                        // values end the inner switch with no call. Every other value, including
                        // null, falls to default and drives Panel_7B53_1_B360M.
                        case "MS-7B53_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                // These three labels share the bare break that follows them, so
                                // they never reach default. For those platforms the panel is left
                                // untouched on every pass.
                                case "B360M PRO-VH": //B360M-PRO-VH
                                case "B360M FIRE": //B360M-Fire
                                case "B360M WIND":
                                    break;
                                default:
                                    if (Panel_7B53_1_B360M != null)
                                        Panel_7B53_1_B360M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // Both named MKT labels stack on default, so Panel_7B28_1_H310 receives
                        // the entry on every platform. Sending one platform elsewhere takes its
                        // own body placed ahead of default, the way the keys for
                        // Panel_7C13_1_H310M_VH and Panel_7C10_1_H310M_V do further down.
                        case "MS-7B28_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "H310M PRO-M2":
                                case "H310M PRO-M2 PLUS": // H310M-PRO-M2-Plus
                                default:
                                    if (Panel_7B28_1_H310 != null)
                                        Panel_7B28_1_H310.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B28_3":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "H310M PRO-VD" : //H310M-PRO-VD
                                case "H310M PRO-VD PLUS":
                                default:
                                    if (Panel_7B28_3_H310 != null)
                                        Panel_7B28_3_H310.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B23_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B360M MORTAR":
                                default:
                                    if (Panel_7B23_1_B360M != null)
                                        Panel_7B23_1_B360M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B23_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B360 TOMAHAWK":
                                default:
                                    if (Panel_7B23_2_B360M != null)
                                        Panel_7B23_2_B360M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B24_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "H310M PRO-VD PLUS W":
                                default:
                                    if (Panel_7B24_1_B360M != null)
                                        Panel_7B24_1_B360M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // Two named MKT values and default share one body, so Panel_7B19_1_B360M
                        // is driven for any platform string. The labels do not change the target.
                        case "MS-7B19_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B360M-ENGINEERING":
                                case "H370M-ENGINEERING":
                                default:
                                    if (Panel_7B19_1_B360M != null)
                                        Panel_7B19_1_B360M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B31_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B360I GAMING PRO CARBON AC":
                                default:
                                    if (Panel_7B31_1_B360I != null)
                                        Panel_7B31_1_B360I.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B51_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z390 GAMING M":
                                default:
                                    if (Panel_7B51_1_Z390 != null)
                                        Panel_7B51_1_Z390.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B98_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z390-VDH PRO":
                                case "Z390-VDH PLUS"://Z390-VDH-PRO-Plus
                                default:
                                    if (Panel_7B98_1_Z390 != null)
                                        Panel_7B98_1_Z390.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C00_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z390M PRO":
                                case "Z390M PRO PLUS": //Z390M-PRO-Plus
                                default:
                                    if (Panel_7C00_1_Z390M != null)
                                        Panel_7C00_1_Z390M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C04_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z390I GAMING A":
                                default:
                                    if (Panel_7C04_1_Z390I != null)
                                        Panel_7C04_1_Z390I.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // Here MKT picks between two panel variants. One exact MKT value drives
                        // Panel_7C13_1_H310M_VH, and everything else, null included, drives
                        // Panel_7C13_1_H310M. Only one of the two is called per pass, so a given
                        // entry never reaches both panels.
                        case "MS-7C13_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "H310M PRO-VLH PLUS":
                                    if (Panel_7C13_1_H310M_VH != null)
                                        Panel_7C13_1_H310M_VH.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                                default:
                                    if (Panel_7C13_1_H310M != null)
                                        Panel_7C13_1_H310M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // The same two-way choice: the single named MKT value selects
                        // Panel_7C10_1_H310M_V, and any other value selects Panel_7C10_1_H310M_D.
                        // An MKT that differs only in letter case counts as "any other" and lands
                        // on the _D panel.
                        case "MS-7C10_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "H310M PRO-V PLUS":
                                    if (Panel_7C10_1_H310M_V != null)
                                        Panel_7C10_1_H310M_V.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                                default:
                                    if (Panel_7C10_1_H310M_D != null)
                                        Panel_7C10_1_H310M_D.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C01_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "H310M PRO-VDH PLUS":
                                default:
                                    if (Panel_7C01_1_H310M != null)
                                        Panel_7C01_1_H310M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C06_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X299 GAMING PRO CARBON AC":
                                default:
                                    if (Panel_7C06_1_X299 != null)
                                        Panel_7C06_1_X299.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C05_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X299 GAMING M7 ACK":
                                default:
                                    if (Panel_7C05_1_X299M != null)
                                        Panel_7C05_1_X299M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // Both inner branches end with break and make no call, so this key reaches
                        // no panel whatever MKT holds. The pass ends with no effect applied.
                        case "MS-7B94_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X299 PRO 10G":
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // This inner switch has one label and no default, and that label only
                        // breaks. The key therefore produces no call on any platform, and an
                        // unlisted MKT leaves the switch without matching anything.
                        case "MS-7B96_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X299 SLI PLUS":
                                    break;
                            }
                            break;
                        case "MS-7B16_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B360 GAMING PLUS":
                                default:
                                    if (Panel_7B16_1_B360 != null)
                                        Panel_7B16_1_B360.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B10_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z390S GAMING PLUS":
                                default:
                                    if (Panel_7B10_1_Z390 != null)
                                        Panel_7B10_1_Z390.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B12_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z390 GAMING PLUS":
                                default:
                                    if (Panel_7B12_1_Z390 != null)
                                        Panel_7B12_1_Z390.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B17_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z390I GAMING ARMOR":
                                default:
                                    if (Panel_7B17_1_Z390 != null)
                                        Panel_7B17_1_Z390.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B17_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z390M GAMING ARMOR":
                                default:
                                    if (Panel_7B17_2_Z390 != null)
                                        Panel_7B17_2_Z390.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B18_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z390I GAMING ACE":
                                default:
                                    if (Panel_7B18_1_Z390 != null)
                                        Panel_7B18_1_Z390.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B50_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z390M GAMING ACE":
                                default:
                                    if (Panel_7B50_1_Z390M != null)
                                        Panel_7B50_1_Z390M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C70_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z490-VDH PRO":
                                default:
                                    if (Panel_7C70_1_Z490 != null)
                                        Panel_7C70_1_Z490.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C71_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z490 GAMING X":
                                default:
                                    if (Panel_7C71_1_Z490 != null)
                                        Panel_7C71_1_Z490.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C73_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z490I GAMING EDGE AC":
                                default:
                                    if (Panel_7C73_1_Z490 != null)
                                        Panel_7C73_1_Z490.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C75_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z490 GAMING EDGE WIFI":
                                default:
                                    if (Panel_7C75_2_Z490 != null)
                                        Panel_7C75_2_Z490.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C76_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z490M GAMING EDGE WIFI":
                                default:
                                    if (Panel_7C76_1_Z490M != null)
                                        Panel_7C76_1_Z490M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C79_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z490-VDH":
                                default:
                                    if (Panel_7C79_1_Z490 != null)
                                        Panel_7C79_1_Z490.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C80_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z490I UNIFY-X":
                                default:
                                    if (Panel_7C80_1_Z490 != null)
                                        Panel_7C80_1_Z490.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C81_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B460 TOMAHAWK":
                                default:
                                    if (Panel_7C81_1_B460 != null)
                                        Panel_7C81_1_B460.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // Two outer labels share one body, so both keys drive Panel_7D03_1_Z590.
                        // The inner switch again stacks its one name on default, so the platform
                        // string has no effect.
                        case "MS-7D03_1":
                        case "MS-7D03_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z590 UNIFY":
                                default:
                                    if (Panel_7D03_1_Z590 != null)
                                        Panel_7D03_1_Z590.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7D04_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z590 UNIFY-X":
                                default:
                                    if (Panel_7D04_1_Z590 != null)
                                        Panel_7D04_1_Z590.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // MKT chooses a variant here: one exact value drives Panel_7D06_1_Z590_EK,
                        // and any other drives Panel_7D06_1_Z590. The neighbouring key that
                        // reaches Panel_7D06_2_Z590 is a separate outer label and never reaches
                        // either of these two.
                        case "MS-7D06_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "MPG Z590 CARBON EK X":
                                    if (Panel_7D06_1_Z590_EK != null)
                                        Panel_7D06_1_Z590_EK.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                                default:
                                    if (Panel_7D06_1_Z590 != null)
                                        Panel_7D06_1_Z590.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7D06_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "MPG Z590 FORCE":
                                default:
                                    if (Panel_7D06_2_Z590 != null)
                                        Panel_7D06_2_Z590.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7D07_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z590 GAMING X":
                                default:
                                    if (Panel_7D07_1_Z590 != null)
                                        Panel_7D07_1_Z590.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7D07_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z590 EDGE WIFI":
                                default:
                                    if (Panel_7D07_2_Z590 != null)
                                        Panel_7D07_2_Z590.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7D07_3":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z590-GPLUS":
                                default:
                                    if (Panel_7D07_3_Z590 != null)
                                        Panel_7D07_3_Z590.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // Both outer labels lead to Panel_7D08_1_Z590. The same sharing of one
                        // panel by two keys appears a little further on for Panel_7D15_1_B560.
                        case "MS-7D08_1":
                        case "MS-7D08_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z590-A PRO":
                                default:
                                    if (Panel_7D08_1_Z590 != null)
                                        Panel_7D08_1_Z590.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7D12_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "Z590M GAMING X":
                                default:
                                    if (Panel_7D12_1_Z590M != null)
                                        Panel_7D12_1_Z590M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7D15_1":
                        case "MS-7D15_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B560 GAMING X V2":
                                default:
                                    if (Panel_7D15_1_B560 != null)
                                        Panel_7D15_1_B560.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // From here, a run of keys each maps to its own panel, with a single MKT
                        // name stacked on default, so the platform string never changes the target
                        // in these cases. Each key reaches exactly one panel, passed in the
                        // per-entry form with false and index i.
                        case "MS-7B79_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X470 GAMING PLUS":
                                default:
                                    if (Panel_7B79_1_X470 != null)
                                        Panel_7B79_1_X470.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B79_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X470 GAMING PLUS MAX":
                                default:
                                    if (Panel_7B79_2_X470 != null)
                                        Panel_7B79_2_X470.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B79_3":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X470 GAMING PLUS MAX (MS-7B79)":
                                case "X470 GAMING PLUS MAX (MS-7B79) V3.0":
                                default:
                                    if (Panel_7B79_3_X470_Max != null)
                                        Panel_7B79_3_X470_Max.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B79_4":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X470 GAMING PLUS MAX (MS-7B79) V1.1":
                                default:
                                    if (Panel_7B79_4_X470_Max != null)
                                        Panel_7B79_4_X470_Max.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B77_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X470 GAMING X":
                                default:
                                    if (Panel_7B77_1_X470 != null)
                                        Panel_7B77_1_X470.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B78_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X470 GAMING PRO":
                                default:
                                    if (Panel_7B78_1_X470 != null)
                                        Panel_7B78_1_X470.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B85_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450 GAMING PLUS MAX":
                                case "B450 GAMING PLUS":
                                default:
                                    if (Panel_7B85_1_B450 != null)
                                        Panel_7B85_1_B450.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B92_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X399 GAMING PRO CARBON AC":
                                default:
                                    if (Panel_7B92_1_X399 != null)
                                        Panel_7B92_1_X399.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B86_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450 GAMING PRO CARBON AC":
                                default:
                                    if (Panel_7B86_1_B450 != null)
                                        Panel_7B86_1_B450.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // This key skips the MKT switch and calls Panel_7B86_1_B450_APRO directly,
                        // so the platform string has no bearing on it. The same holds for the key
                        // routed to Panel_7B86_4_B450_Max a few cases later.
                        case "MS-7B86_2":
                            if (Panel_7B86_1_B450_APRO != null)
                                Panel_7B86_1_B450_APRO.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "MS-7B86_3":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450 GAMING PRO CARBON AC (MS-7B86) V3.0":
                                default:
                                    if (Panel_7B86_3_B450_Max != null)
                                        Panel_7B86_3_B450_Max.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B86_4":
                            if (Panel_7B86_4_B450_Max != null)
                                Panel_7B86_4_B450_Max.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "MS-7B87_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450M GAMING":
                                default:
                                    if (Panel_7B87_1_B450M != null)
                                        Panel_7B87_1_B450M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7A39_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "A320M GAMING PRO":
                                default:
                                    if (Panel_7A39_1_A320M != null)
                                        Panel_7A39_1_A320M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7A40_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450I GAMING PLUS AC":
                                default:
                                    if (Panel_7A40_2_B450I != null)
                                        Panel_7A40_2_B450I.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // One MKT value selects Panel_7C02_1_B450_Max, and every other value
                        // selects Panel_7C02_1_B450. The _Max panel is also the only target of the
                        // next outer case, so it can be reached from two different keys.
                        case "MS-7C02_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450 TOMAHAWK MAX":
                                    if (Panel_7C02_1_B450_Max != null)
                                        Panel_7C02_1_B450_Max.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                                default:
                                    if (Panel_7C02_1_B450 != null)
                                        Panel_7C02_1_B450.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // Every MKT value here goes to Panel_7C02_1_B450_Max, the field the
                        // previous case uses for its single named value. Both keys therefore call
                        // SetStyleEffect on the same panel object.
                        case "MS-7C02_3":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450 TOMAHAWK MAX (MS-7C02) V3.0": 
                                default:
                                    if (Panel_7C02_1_B450_Max != null)
                                        Panel_7C02_1_B450_Max.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // Exactly one MKT value selects Panel_7B89_1_B450M_Max. Every other value,
                        // null included, selects Panel_7B89_1_B450M. The following key uses a
                        // third panel, Panel_7B89_2_B450M, and is not affected by MKT.
                        case "MS-7B89_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450M MORTAR MAX":
                                    if (Panel_7B89_1_B450M_Max != null)
                                        Panel_7B89_1_B450M_Max.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                                default:
                                    if (Panel_7B89_1_B450M != null)
                                        Panel_7B89_1_B450M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B89_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450M MORTAR (MS-7B89) V2.2": // B450M MORTAR (MS-7B89)
                                case "B450M MORTAR (MS-7B89) V2.3":
                                default:
                                    if (Panel_7B89_2_B450M != null)
                                        Panel_7B89_2_B450M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B90_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450 TOMAHAWK":
                                default:
                                    if (Panel_7B90_1_B450M != null)
                                        Panel_7B90_1_B450M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B90_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450 TOMAHAWK (MS-7B90)": // B450 TOMAHAWK (MS-7B90) V1.4
                                default:
                                    if (Panel_7B90_2_B450M != null)
                                        Panel_7B90_2_B450M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // The keys that reach Panel_7A38_3_B450M through Panel_7A38_8_B450M_Max
                        // each have their own panel field, so these related keys do not share one
                        // panel object. In each inner switch the named labels stack on default, so
                        // MKT never changes the choice.
                        case "MS-7A38_3":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450M MORTAR": // B450M MORTAR V1.1
                                default:
                                    if (Panel_7A38_3_B450M != null)
                                        Panel_7A38_3_B450M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7A38_4":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450 TOMAHAWK MAX (MS-7A38) V4.0": // B450 TOMAHAWK MAX V4.0
                                default:
                                    if (Panel_7A38_4_B450M != null)
                                        Panel_7A38_4_B450M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7A38_5":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450 TOMAHAWK MAX (MS-7A38) V3.0": // B450 TOMAHAWK MAX V3.0
                                default:
                                    if (Panel_7A38_5_B450M != null)
                                        Panel_7A38_5_B450M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7A38_6":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B360M MORTAR TITANIUM V1.0": // B360M MORTAR TITANIUM V1.0
                                case "B360M MORTAR TITANIUM V1.6":
                                default:
                                    if (Panel_7A38_6_B450M != null)
                                        Panel_7A38_6_B450M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7A38_7":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450 TOMAHAWK MAX II (MS-7A38) V1.1": // B450 TOMAHAWK MAX II V1.1
                                case "B450 TOMAHAWK MAX II (MS-7A38) V2.3":
                                default:
                                    if (Panel_7A38_7_B450M != null)
                                        Panel_7A38_7_B450M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7A38_8":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B450M MORTAR MAX (MS-7A38) V2.4":
                                default:
                                    if (Panel_7A38_8_B450M_Max != null)
                                        Panel_7A38_8_B450M_Max.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // Two-way choice on MKT between Panel_7B84_1_A320M and Panel_7B84_1_B450M.
                        // The A320M panel is reused by the next outer case, so replacing that
                        // field's object affects both keys.
                        case "MS-7B84_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "A320M PRO-M2":
                                    if (Panel_7B84_1_A320M != null)
                                        Panel_7B84_1_A320M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                                default:
                                    if (Panel_7B84_1_B450M != null)
                                        Panel_7B84_1_B450M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // Three-way choice. Two distinct named MKT values pick Panel_7B84_1_A320M
                        // and Panel_7B84_2_B450M_Max. Any other value falls to Panel_7B84_1_B450M,
                        // the same default target as the previous key. Example: an MKT that
                        // matches neither label sends entry i to Panel_7B84_1_B450M.
                        case "MS-7B84_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "A320M PRO-M2 V2":
                                    if (Panel_7B84_1_A320M != null)
                                        Panel_7B84_1_A320M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                                case "B450M PRO-M2 MAX":
                                    if (Panel_7B84_2_B450M_Max != null)
                                        Panel_7B84_2_B450M_Max.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                                default:
                                    if (Panel_7B84_1_B450M != null)
                                        Panel_7B84_1_B450M.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C34_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X570 GODLIKE":
                                default:
                                    if (Panel_7C34_1_X570 != null)
                                        Panel_7C34_1_X570.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C35_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X570 GAMING PRO CARBON WIFI":
                                default:
                                    if (Panel_7C35_1_X570 != null)
                                        Panel_7C35_1_X570.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C36_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X570 TOMAHAWK":
                                default:
                                    if (Panel_7C36_1_X570 != null)
                                        Panel_7C36_1_X570.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C37_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X570S GAMING PLUS MAX":
                                default:
                                    if (Panel_7C37_1_X570 != null)
                                        Panel_7C37_1_X570.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C37_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X570-UM WIFI":
                                default:
                                    if (Panel_7C37_2_X570 != null)
                                        Panel_7C37_2_X570.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7B93_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B550 GAMING X":
                                default:
                                    if (Panel_7B93_1_X570 != null)
                                        Panel_7B93_1_X570.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C84_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X570-GPLUS":
                                default:
                                    if (Panel_7C84_1_X570 != null)
                                        Panel_7C84_1_X570.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7D50_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X570S GAMING PLUS":
                                default:
                                    if (Panel_7D50_1_X570S != null)
                                        Panel_7D50_1_X570S.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7D52_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X570S-GPLUS":
                                default:
                                    if (Panel_7D52_1_X570S != null)
                                        Panel_7D52_1_X570S.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7D53_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B550 GAMING X V2":
                                default:
                                    if (Panel_7D53_1_X570S != null)
                                        Panel_7D53_1_X570S.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7D54_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B550M PRO-M2":
                                default:
                                    if (Panel_7D54_1_X570S != null)
                                        Panel_7D54_1_X570S.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7D54_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B550M-GPLUS":
                                default:
                                    if (Panel_7D54_2_X570S != null)
                                        Panel_7D54_2_X570S.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C59_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X570S AORUS MASTER":
                                default:
                                    if (Panel_7C59_1_X590 != null)
                                        Panel_7C59_1_X590.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // As with the earlier single-label switches that lack a default, this key
                        // never calls a panel: the named MKT value only breaks, and every other
                        // value matches nothing.
                        case "MS-7C60_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "X570S GODLIKE":
                                    break;
                            }
                            break;
                        // The keys that reach Panel_7C90_1_B550, Panel_7C91_1_B550 and
                        // Panel_7C91_2_B550 are separate outer labels, so each drives only its own
                        // panel. Their inner switches stack the single name on default.
                        case "MS-7C90_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B550 AORUS PRO":
                                default:
                                    if (Panel_7C90_1_B550 != null)
                                        Panel_7C90_1_B550.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C91_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B550 AORUS ELITE":
                                default:
                                    if (Panel_7C91_1_B550 != null)
                                        Panel_7C91_1_B550.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C91_2":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B550 AORUS ELITE (MS-7C91) V1.3":
                                default:
                                    if (Panel_7C91_2_B550 != null)
                                        Panel_7C91_2_B550.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        case "MS-7C56_1":
                            switch (DataCenter.PlatformInfo.MKT)
                            {
                                case "B550 VISION D":
                                default:
                                    if (Panel_7C56_1_B550 != null)
                                        Panel_7C56_1_B550.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                                    break;
                            }
                            break;
                        // Two panels are tried in turn with the same arguments, Panel_NB_1562
                        // before Panel_NB_17Lx. Each has its own null guard, so either, both or
                        // neither may receive the entry on a given pass.
                        case "VID_1462&PID_1562":
                            if (Panel_NB_1562 != null)
                                Panel_NB_1562.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            if (Panel_NB_17Lx != null)
                                Panel_NB_17Lx.SetStyleEffect(false, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        // From here, the keys route to panels that take true instead of false as
                        // the first argument, plus, in most cases, entry i's RGBMode as a fifth
                        // argument. Where a case has front and back panels, both are driven from
                        // the same entry i. In this case the front panel is called before the
                        // back.
                        case "10DE1B0636601462":
                        case "10DE1B0636611462":
                        case "10DE1B0636621462":
                        case "10DE1B0636641462":
                            if (Panel_1080Ti_Lightning_Front != null)
                                Panel_1080Ti_Lightning_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            if (Panel_1080Ti_Lightning_Back != null)
                                Panel_1080Ti_Lightning_Back.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10DE1B06360B1462":
                        case "10DE1B06360C1462":
                        case "10DE1B06360D1462":
                            // In this case the front panel is called without RGBMode while the
                            // back panel receives it. The two sides are therefore driven through
                            // different argument lists of SetStyleEffect.
                            if (Panel_1080Ti_TRIO_Front != null)
                                Panel_1080Ti_TRIO_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            if (Panel_1080Ti_TRIO_Back != null)
                                Panel_1080Ti_TRIO_Back.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        // Thirteen keys share this body. Here the back panel is called before the
                        // front, the reverse of the order in the case just above.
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
                                Panel_2080Ti_TRIO_Back.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            if (Panel_2080Ti_TRIO_Front != null)
                                Panel_2080Ti_TRIO_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10DE1E0737701462":
                        case "10DE1E0737711462":
                        case "10DE1E0737721462":
                            if (Panel_2080Ti_LIGNTNING != null)
                                Panel_2080Ti_LIGNTNING.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10DE1E0437101462":
                        case "10DE1E0737101462":
                        case "10DE1E07371B1462":
                        case "10DE1E8737211462":
                        case "10DE1E8237211462":
                        case "10DE1E84C7281462":
                        case "10DE1F0737301462":
                            if (Panel_2080Ti_DUKE != null)
                                Panel_2080Ti_DUKE.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10DE1E0737171462":
                        case "10DE1E0737191462":
                            if (Panel_2080Ti_SEA != null)
                                Panel_2080Ti_SEA.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10DE1E8737281462":
                        case "10DE1E07C72E1462":
                        case "10DE1E87372A1462":
                        case "10DE1E81C72E1462":
                        case "10DE1E81C72F1462":
                            if (Panel_2080_SEA != null)
                                Panel_2080_SEA.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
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
                                Panel_2080Ti_GAMING_Back.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            if (Panel_2080Ti_GAMING_Front != null)
                                Panel_2080Ti_GAMING_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10DE1F0737341462":
                        case "10DE1F02C7511462":
                        case "10DE1F0237341462":
                        case "10DE1F06C7541462":
                        case "10DE1E84C7301462":
                            // Only a back panel field is referenced for this group, so nothing is
                            // sent to any front panel for these five keys.
                            if (Panel_2080Ti_ARMOR_Back != null)
                                Panel_2080Ti_ARMOR_Back.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        // Fourteen keys share Panel_2060_GAMING, a single panel driven in the
                        // per-entry form with true, index i and entry i's RGBMode.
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
                                Panel_2060_GAMING.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10DE1F8238701462":
                        case "10DE1F8238711462":
                        case "10DE1F8238001462":
                        case "10DE1F8238011462":
                        case "10DE218738501462":
                        case "10DE218738511462":
                        case "10DE218838501462":
                        case "10DE218838511462":
                            // Panel_TU117 gets the literal false in the fifth position instead of
                            // entry i's RGBMode. The entries' RGBMode values therefore have no
                            // influence on the calls to this panel.
                            if (Panel_TU117 != null)
                                Panel_TU117.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, false);
                            break;
                        case "10DE1E0712A410DE":
                        case "10DE1E8712A610DE":
                            // Panel_NV_Public is called without a fifth argument, so RGBMode is
                            // not passed for these two keys.
                            if (Panel_NV_Public != null)
                                Panel_NV_Public.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        case "1002731F38161462":
                        case "1002731F38171462":
                        case "1002731F38181462":
                        case "1002731F38191462":
                        case "1002734038201462":
                        case "1002734038211462":
                        case "1002731FC8101462":
                        case "1002731FC8111462":
                            // Eight keys share this body, and only the back panel is driven.
                            if (Panel_5700_GAMING_Back != null)
                                Panel_5700_GAMING_Back.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10DE220638821462":
                        case "10DE220638831462":
                            if (Panel_3080_TRIO_Back != null)
                                Panel_3080_TRIO_Back.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            if (Panel_3080_TRIO_Front != null)
                                Panel_3080_TRIO_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        // Nine keys share Panel_3080_TRIO_Suprim_Back and
                        // Panel_3080_TRIO_Suprim_Front, back first. The front field is also the
                        // front target of a later group, which pairs it with a different back
                        // panel.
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
                                Panel_3080_TRIO_Suprim_Back.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;

                        case "10DE220350901462":
                            if (Panel_3090_TRIO_Suprim16Pin_Back != null)
                                Panel_3090_TRIO_Suprim16Pin_Back.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            if (Panel_3090_TRIO_Suprim16Pin_Front != null)
                                Panel_3090_TRIO_Suprim16Pin_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        // Pairs a different back panel, Panel_3080_TRIO_Suprim_Back2, with the
                        // same Panel_3080_TRIO_Suprim_Front used by the earlier group. Keys from
                        // both groups therefore feed that one front panel object.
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
                                Panel_3080_TRIO_Suprim_Back2.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            if (Panel_3080_TRIO_Suprim_Front != null)
                                Panel_3080_TRIO_Suprim_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        // Twenty-six keys share this body and drive only Panel_3080_TRIO_ND_Front.
                        // Adding a key with the same layout takes just another label here.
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
                                Panel_3080_TRIO_ND_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;

                        case "10DE220350911462":
                            if (Panel_3090_TRIO_ND16Pin_Front != null)
                                Panel_3090_TRIO_ND16Pin_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;

                        // Twelve keys share Panel_3080_TRIO_NB_Front, a front-only panel.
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
                                Panel_3080_TRIO_NB_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10DE2507C9791462":
                            if (Panel_3080_TRIO_NB_N3_Front != null)
                                Panel_3080_TRIO_NB_N3_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        // Each single-key case that follows drives its own panel with the same
                        // per-entry arguments, true, i, StyleSelectIndex, RGBValue and RGBMode. A
                        // new key of this kind needs its own label and a matching panel field.
                        case "10DE268451041462":
                            if (Panel_4000_AD103_SUPRIM_LC_MS01 != null)
                                Panel_4000_AD103_SUPRIM_LC_MS01.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10DE268451021462":
                            if (Panel_4000_AD103_SUPRIM_MS11 != null)
                                Panel_4000_AD103_SUPRIM_MS11.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10DE268451031462":
                            if (Panel_4000_AD103_GAMING_TRIO_MS21 != null)
                                Panel_4000_AD103_GAMING_TRIO_MS21.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10DE270451151462":
                            if (Panel_4000_AD103_GAMING_TRIO_W_MS21 != null)
                                Panel_4000_AD103_GAMING_TRIO_W_MS21.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10DE268451061462":
                            if (Panel_4000_AD103_TRIO_MS31 != null)
                                Panel_4000_AD103_TRIO_MS31.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10DE268451051462":
                            // The back panel is called before the front for this key, and both
                            // receive identical arguments from entry i.
                            if (Panel_4000_AD103_TRIO_MS41_Back != null)
                                Panel_4000_AD103_TRIO_MS41_Back.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            if (Panel_4000_AD103_TRIO_MS41_Front != null)
                                Panel_4000_AD103_TRIO_MS41_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;
                        case "10027000fake1462":
                            if (Panel_AMD_7000_RADEON_MS21 != null)
                                Panel_AMD_7000_RADEON_MS21.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;

                        case "1002744C52001462":
                            if (Panel_7000_RADEON_X3_MS21 != null)
                                Panel_7000_RADEON_X3_MS21.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;

                        // Six keys share Panel_6800_TRIO_ND_Front, again in the five-argument
                        // per-entry form.
                        case "100273BF39511462":
                        case "100273BF39521462":
                        case "100273AF39551462":
                        case "100273BF39531462":
                        case "100273BF39611462":
                        case "100273BF39621462":
                            if (Panel_6800_TRIO_ND_Front != null)
                                Panel_6800_TRIO_ND_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;

                        case "100273FF50201462":
                            if (Panel_P120_GAMING_Front != null)
                                Panel_P120_GAMING_Front.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue, tempList[i].RGBMode);
                            break;


                        // From here, most cases use a different argument list: entry 0's
                        // MainDevice, the Style element at entry 0's StyleSelectIndex, and entry
                        // 0's RGBValue. Because entry i is not used, each pass repeats an
                        // identical call, so with three entries the panel receives the same call
                        // three times. StyleSelectIndex must be a valid index into Style, or the
                        // indexing fails before the call is made.
                        case "VID_0D22&PID_0B80":
                            if (Panel_GK80 != null)
                                Panel_GK80.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        case "VID_0DB0&PID_0B60":
                            if (Panel_GK60 != null)
                                Panel_GK60.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        case "VID_0DB0&PID_0B30":
                            if (Panel_GK30 != null)
                                Panel_GK30.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        case "VID_0DB0&PID_0B5A":
                            // This panel, and several that follow, also receive entry 0's RGBMode
                            // as a fourth argument.
                            if (Panel_GK50LP != null)
                                Panel_GK50LP.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
                            break;
                        case "VID_0DB0&PID_0B41":
                            // The device's two panels are chosen by ComboBox_Device.SelectedIndex.
                            // A value of 0 sends entry 0 to Panel_GK41, 1 sends entry 1 to
                            // Panel_GK41_Side, and any other value, such as -1 when nothing is
                            // selected, sends nothing.
                            if (Panel_GK41 != null && ComboBox_Device.SelectedIndex == 0)
                                Panel_GK41.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
                            // This line reads tempList[1], so it relies on tempList holding at
                            // least two entries whenever SelectedIndex is 1.
                            if (Panel_GK41_Side != null && ComboBox_Device.SelectedIndex == 1)
                                Panel_GK41_Side.SetStyleEffect(tempList[1].MainDevice, tempList[1].Style[tempList[1].StyleSelectIndex], tempList[1].RGBValue, tempList[1].RGBMode);
                            break;
                        case "VID_0DB0&PID_0B5B":
                            if (Panel_GK50ELITE != null)
                                Panel_GK50ELITE.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
                            break;
                        case "VID_0DB0&PID_0B5C":
                            if (Panel_GK50LP_TKL != null)
                                Panel_GK50LP_TKL.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
                            break;
                        case "VID_0DB0&PID_0B7A":
                            if (Panel_GK71 != null)
                                Panel_GK71.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
                            break;

                        // These five keys share Panel_GM. Unlike the panels around it, Panel_GM
                        // uses the per-entry form with true and index i, so each entry reaches its
                        // own index on the panel.
                        case "VID_0D22&PID_0D60": // GK5 
                        case "VID_0D22&PID_0D7A": // GK5 Lite
                        case "VID_0D22&PID_0D7B": // GK5 Lite Pure
                        case "VID_0D22&PID_0D7C": // GK8 
                        case "VID_0D22&PID_0D70": // GK 8 Lite
                            if (Panel_GM != null)
                                Panel_GM.SetStyleEffect(true, i, tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            break;
                        // The entry-0 form resumes here. Panel_GM50, Panel_GM08 and Panel_DM07
                        // take three arguments, while the following mouse-key panels from
                        // Panel_GM11 onward add entry 0's RGBMode.
                        case "VID_0DB0&PID_0D50":
                            if (Panel_GM50 != null)
                                Panel_GM50.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        case "VID_0DB0&PID_0D08":
                            if (Panel_GM08 != null)
                                Panel_GM08.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;

                        // Panel_DM07 takes the three-argument entry-0 form, without RGBMode.
                        case "VID_0DB0&PID_CD07":
                            if (Panel_DM07 != null)
                                Panel_DM07.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;

                        case "VID_0DB0&PID_0D11":
                            if (Panel_GM11 != null)
                                Panel_GM11.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
                            break;
                        case "VID_0DB0&PID_0D30":
                            if (Panel_GM30 != null)
                                Panel_GM30.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
                            break;
                        case "VID_0DB0&PID_0D2E":
                            if (Panel_GM20ELITE != null)
                                Panel_GM20ELITE.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
                            break;
                        case "VID_0DB0&PID_0D31":
                            if (Panel_GM31 != null)
                                Panel_GM31.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
                            break;
                        case "VID_0DB0&PID_0D3B":
                            if (Panel_GM31W != null)
                                Panel_GM31W.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
                            break;
                        case "VID_0DB0&PID_0D41":
                            if (Panel_GM41 != null)
                                Panel_GM41.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
                            break;
                        case "VID_0DB0&PID_0D4B":
                            if (Panel_GM41W != null)
                                Panel_GM41W.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
                            break;
                        case "VID_0DB0&PID_0D51":
                            if (Panel_GM51 != null)
                                Panel_GM51.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
                            break;
                        case "VID_0DB0&PID_0D5B":
                            if (Panel_GM51W != null)
                                Panel_GM51W.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, tempList[0].RGBMode);
                            break;
                        //=========== Kingston DDR4 ================
                        case "HyperX Predator DDR4 RGB":
                            // These cases are keyed by a descriptive name rather than an ID
                            // string. They match only if the lookup above produced exactly this
                            // text or MainDevice already held it, and each drives a single panel
                            // in the three-argument entry-0 form.
                            if (Panel_DRAM_Predator != null)
                                Panel_DRAM_Predator.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        case "HyperX Fury DDR4 RGB":
                            if (Panel_DRAM_Fury != null)
                                Panel_DRAM_Fury.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        case "Kingston Fury Beast DDR4 RGB":
                            if (Panel_DRAM_Fury_BEAST != null)
                                Panel_DRAM_Fury_BEAST.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        case "Kingston Fury Renegade DDR4 RGB":
                            if (Panel_DRAM_Fury_RENEGADE != null)
                                Panel_DRAM_Fury_RENEGADE.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        //=========== GALAX DDR4 ================
                        case "GAMER Aurora Vision":
                            if (Panel_DRAM_GAMER_Aurora != null)
                                Panel_DRAM_GAMER_Aurora.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        //=========== Patriot DDR4 ================
                        case "PATRIOT VIPER RGB":
                            if (Panel_DRAM_PATRIOT != null)
                                Panel_DRAM_PATRIOT.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;

                        // The remaining accessory cases up to the display keys use the
                        // three-argument entry-0 form. Each drives a single panel.
                        case "VID_0D22&PID_2871":
                            if (Panel_GH != null)
                                Panel_GH.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        case "VID_0DB0&PID_0750":
                            if (Panel_GH50 != null)
                                Panel_GH50.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        case "VID_1FC9&PID_000B":
                            if (Panel_FrozrXL != null)
                                Panel_FrozrXL.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        case "VID_0DB0&PID_0537"://TORX Fan
                            if (Panel_TORX_Fan != null)
                                Panel_TORX_Fan.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        case "VID_0DB0&PID_48D1": //CORE-Coolers
                            if (Panel_CPUCooler != null)
                                Panel_CPUCooler.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        // Two panels receive identical arguments from entry 0, back first, then
                        // front.
                        case "VID_1038&PID_1126":
                            if (Panel_MPG27CQ_Back != null)
                                Panel_MPG27CQ_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue); //MPG27CQ
                            if (Panel_MPG27CQ_Front != null)
                                Panel_MPG27CQ_Front.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        case "VID_1038&PID_1128":
                            // The literal false fills the fourth position, so entry 0's RGBMode is
                            // never passed for this key. The same is done for the next key and for
                            // Panel_905D.
                            if (Panel_MPG34_Back != null)
                                Panel_MPG34_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, false);
                            if (Panel_MPG34_Front != null)
                                Panel_MPG34_Front.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, false);
                            break;
                        case "VID_1038&PID_1136":
                            if (Panel_MEG38_Back != null)
                                Panel_MEG38_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, false);
                            if (Panel_MEG38_Front != null)
                                Panel_MEG38_Front.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, false);
                            break;
                        // One key fans out to twenty-four panel fields, each given identical
                        // arguments from entry 0. Each has its own guard, so only the non-null
                        // ones receive the call. With all twenty-four set, every pass of the outer
                        // loop makes twenty-four calls, and three entries give seventy-two.
                        case "VID_1462&PID_3FA4":
                            if (Panel_MAG27CQ_Back != null)
                                Panel_MAG27CQ_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MAG32_Back != null)
                                Panel_MAG32_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_NXG25_Back != null)
                                Panel_NXG25_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_NXG253_Back != null)
                                Panel_NXG253_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MAG272R_Back != null)
                                Panel_MAG272R_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MAG272CR_Back != null)
                                Panel_MAG272CR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_Creator32_Back != null)
                                Panel_Creator32_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MAG271R_Back != null)
                                Panel_MAG271R_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MAG301CR_Back != null)
                                Panel_MAG301CR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MAG251RX_Back != null)
                                Panel_MAG251RX_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MAG270CR_Back != null)
                                Panel_MAG270CR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MAG271VCR_Back != null)
                                Panel_MAG271VCR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MPG343CQR_Back != null)
                                Panel_MPG343CQR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MPG321QRF_Back != null)
                                Panel_MPG321QRF_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MAG275R_Back != null)
                                Panel_MAG275R_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_AG321CR_Back != null)
                                Panel_AG321CR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MPG273CQR_Back != null)
                                Panel_MPG273CQR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MPG323CQR_Back != null)
                                Panel_MPG323CQR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MAG301RF_Back != null)
                                Panel_MAG301RF_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MPG341QR_Back != null)
                                Panel_MPG341QR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MAG321QR_Back != null)
                                Panel_MAG321QR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MAG273CQR_Back != null)
                                Panel_MAG273CQR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MAG401QR_Back != null)
                                Panel_MAG401QR_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            if (Panel_MEG342C_Back != null)
                                Panel_MEG342C_Back.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue);
                            break;
                        // Panel_905D receives false in the fourth position, like the two display
                        // keys above, so RGBMode is not passed on.
                        case "VID_1462&PID_905D":
                            if (Panel_905D != null)
                                Panel_905D.SetStyleEffect(tempList[0].MainDevice, tempList[0].Style[tempList[0].StyleSelectIndex], tempList[0].RGBValue, false);

                            break;
                        // Panel_GRAXE66 takes only entry i's StyleSelectIndex and RGBValue, with
                        // neither the leading flag nor the index i. Each pass hands it one entry's
                        // values without saying which entry they came from.
                        case "GRAXE66":
                            if (Panel_GRAXE66 != null)
                                Panel_GRAXE66.SetStyleEffect(tempList[i].StyleSelectIndex, tempList[i].RGBValue);
                            // This is the last case. A key that matches none of the labels,
                            // including an untranslated MainDevice with no case of its own, leaves
                            // the switch here with no call, and the loop moves on to the next
                            // entry.
                            break;
                    }
                }
            }
        }
    }
}
