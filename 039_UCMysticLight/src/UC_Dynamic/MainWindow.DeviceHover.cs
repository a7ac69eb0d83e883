/*
 * Handles the pointer entering or leaving a device by restyling the matching panel of this partial
 * MainWindow and lowering a shared callback counter. Both methods take the first element of
 * tempList and translate its MainDevice value through the comma-separated pairs in
 * DataCenter.List_FileUI_Define, then switch on the result. Each recognized label selects one
 * panel field. When that field is not null, the method subtracts the element's Index from
 * MainData.iEnterCallBackIndex or MainData.iLeaveCallBackIndex and calls the panel's enter or
 * leave style method. The two methods share tempList, the panel fields and MainData, and their
 * case lists mirror each other, so a label added to one needs its twin in the other.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using __Ambient_Sync_Common__;
using UC_Dynamic.Animation_MB;

namespace UC_Dynamic
{
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Applies the hover-in style for the device described by tempList[0] and lowers
        /// MainData.iEnterCallBackIndex by that device's Index. The returned Func&lt;Object&gt; is
        /// always null, so all of the effect happens during the call itself, and a caller that
        /// invokes the result gets a NullReferenceException. tempList needs at least one element,
        /// because indexing an empty collection throws before any lookup runs.
        /// </summary>
        public Func<Object> DeviceMouseEnter()
        {
            // Starts from the raw key, which the loop below may replace with a label. If no entry
            // matches, the raw key goes to the switch unchanged, so a case label can match either
            // a mapped name or an unmapped raw key.
            string MainDevice = tempList[0].MainDevice;
            // Each entry is read as a label, a comma and a key. The second field is compared with
            // the raw key, and the first field becomes the switch value. For example, with entries
            // "P,K1" and "Q,K2" and a raw key of K2, the first entry fails, the second sets
            // MainDevice to Q, and the loop stops.
            foreach (var item in DataCenter.List_FileUI_Define)
            {
                // Split keeps surrounding spaces, so an entry written as "Q, K2" has a second
                // field of " K2" and never matches K2. An entry with no comma yields a one-element
                // array, and part[1] then throws IndexOutOfRangeException, which ends the handler
                // before any styling.
                var part = item.Split(',');
                // String == is an ordinal, case-sensitive comparison, so k2 does not match K2. The
                // break keeps the first matching entry, so later entries with the same key are
                // ignored, and the reassigned MainDevice is never looked up a second time.
                if (part[1] == MainDevice)
                {
                    MainDevice = part[0];
                    break;
                }
            }
            // There is no default section, so a value that no case lists passes through with the
            // panels and the counter unchanged. C# requires each non-empty section to end in
            // break, which is why grouped labels share one body without running into the next
            // section.
            switch (MainDevice)
            {

                // flag is declared here and reused by the later sections, because all sections of
                // one switch share a single scope. Deleting this section without moving the
                // declaration would stop the later assignments from compiling.
                case "MS-7C06_1":
                    var flag = DataCenter.PlatformInfo.MKT;
                    // The panel field can be null, so it is tested before anything else. When it
                    // is null, neither the counter nor the style changes, which ties each
                    // subtraction to an actual restyle.
                    if (Panel_7C06_1_X299 != null)
                    {
                        // The subtraction runs before the style call. For example, if
                        // iEnterCallBackIndex is 7 and tempList[0].Index is 2, it becomes 5, and
                        // only then is the panel restyled.
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C06_1_X299.SetMouseEnterStyle();
                    }
                    break;

                case "MS-7C05_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C05_1_X299M != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C05_1_X299M.SetMouseEnterStyle();
                    }
                    break;

                // Two labels share one section and one panel, so either name restyles Panel_7B45_2
                // and lowers the counter by the same amount.
                case "Z370 GAMING PRO CARBON":
                case "Z370 GAMING PRO CARBON AC":
                    if (Panel_7B45_2 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7B45_2.SetMouseEnterStyle();
                    }
                    break;

                // Unlike the other panel sections, this one restyles Panel_B926_1 without touching
                // iEnterCallBackIndex, so hovering any of these four labels leaves the counter as
                // it was.
                case "Trident X":
                case "Trident X Plus":
                case "Trident A Plus":
                case "Trident X 10":
                    if (Panel_B926_1 != null)
                    {
                        Panel_B926_1.SetMouseEnterStyle();
                    }
                    break;
                // From here on, the sections follow one pattern: read the platform value into
                // flag, test one panel field, subtract Index, then restyle. Each label maps to
                // exactly one field, so adding a device means adding a section here and the
                // matching one in DeviceMouseLeave.
                case "MS-7B16_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B16_1_B360 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7B16_1_B360.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7B10_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B10_1_Z390 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7B10_1_Z390.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7B12_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B12_1_Z390 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7B12_1_Z390.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7B17_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B17_1_Z390 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7B17_1_Z390.SetMouseEnterStyle();
                    }
                    break;
                // Labels that differ only in their final suffix each get their own section and
                // panel field, as this pair with the one above shows. If this field is null, the
                // hover has no visible effect even when the other variant's panel exists.
                case "MS-7B17_2":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B17_2_Z390 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7B17_2_Z390.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7B18_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B18_1_Z390 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7B18_1_Z390.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7B50_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B50_1_Z390M != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7B50_1_Z390M.SetMouseEnterStyle();
                    }
                    break;
                // The field is read at the moment of the event rather than captured earlier, so a
                // panel assigned after startup takes effect on the next hover.
                case "MS-7C70_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C70_1_Z490 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C70_1_Z490.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7C71_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C71_1_Z490 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C71_1_Z490.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7C73_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C73_1_Z490 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C73_1_Z490.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7C75_2":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C75_2_Z490 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C75_2_Z490.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7C76_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C76_1_Z490M != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C76_1_Z490M.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7C79_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C79_1_Z490 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C79_1_Z490.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7C80_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C80_1_Z490 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C80_1_Z490.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7C81_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C81_1_B460 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C81_1_B460.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7D06_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    break;
                // As with the other sections, the counter changes only inside the null test, so a
                // missing panel leaves iEnterCallBackIndex exactly as it was.
                case "MS-7B77_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B77_1_X470 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7B77_1_X470.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7B78_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B78_1_X470 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7B78_1_X470.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7B85_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B85_1_B450 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7B85_1_B450.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7B92_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B92_1_X399 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7B92_1_X399.SetMouseEnterStyle();
                    }
                    break;

                // Section order does not affect matching. C# requires every case label in a switch
                // to be a distinct constant, so at most one section can match any value.
                case "MS-7C34_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C34_1_X570 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C34_1_X570.SetMouseEnterStyle();
                    }
                    break;
                // The blank line before break has no effect; the section behaves like its
                // neighbours.
                case "MS-7C35_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C35_1_X570 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C35_1_X570.SetMouseEnterStyle();
                    }

                    break;
                case "MS-7C36_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C36_1_X570 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C36_1_X570.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7C37_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C37_1_X570 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C37_1_X570.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7C37_2":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C37_2_X570 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C37_2_X570.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7B93_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B93_1_X570 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7B93_1_X570.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7C84_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C84_1_X570 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C84_1_X570.SetMouseEnterStyle();
                    }
                    break;
                // Each section tests only its own field, so one null panel does not stop any other
                // label from working.
                case "MS-7C59_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C59_1_X590 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C59_1_X590.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7C90_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C90_1_B550 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C90_1_B550.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7C91_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C91_1_B550 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C91_1_B550.SetMouseEnterStyle();
                    }
                    break;
                // The second variant of the same base label again has its own field, and it is
                // guarded and restyled on its own.
                case "MS-7C91_2":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C91_2_B550 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C91_2_B550.SetMouseEnterStyle();
                    }
                    break;
                case "MS-7C56_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C56_1_B550 != null)
                    {
                        MainData.iEnterCallBackIndex -= tempList[0].Index;
                        Panel_7C56_1_B550.SetMouseEnterStyle();
                    }
                    break;
                // These labels have no panel. They only lower the counter, and they do so with no
                // null test in front of the subtraction, so the counter drops on every hover over
                // them.
                case "10DE1B0636601462":
                case "10DE1B0636611462":
                case "10DE1B0636621462":
                case "10DE1B0636641462":
                    MainData.iEnterCallBackIndex -= tempList[0].Index;
                    break;
                // This group has the same body as the one above. Because both only subtract Index,
                // a label produces the same result whichever group lists it.
                case "10DE1B06360B1462":
                case "10DE1B06360C1462":
                case "10DE1B06360D1462":
                    MainData.iEnterCallBackIndex -= tempList[0].Index;
                    break;
            }
            // Every path ends here, including values that match no case, so the caller always
            // receives null.
            return null;
        }

        /// <summary>
        /// Mirrors DeviceMouseEnter for the pointer leaving: the same lookup and the same labels
        /// select the same panels. Here, though, the subtraction targets
        /// MainData.iLeaveCallBackIndex and the panel gets its leave style. The enter and leave
        /// counters are separate, so for a label that adjusts a counter, an enter followed by a
        /// leave lowers each counter by Index once.
        /// </summary>
        public Func<Object> DeviceMouseLeave()
        {

            // tempList[0] is read again rather than carried over from the enter call. If the list
            // changed between the two events, the leave acts on whatever element is first now.
            string MainDevice = tempList[0].MainDevice;
            // This repeats the mapping walk from DeviceMouseEnter. If the two copies diverge, the
            // leave could pick a different label than the enter did for the same key, and the
            // entered panel would keep its hover style.
            foreach (var item in DataCenter.List_FileUI_Define)
            {
                var part = item.Split(',');
                // As on enter, the comparison is exact and case-sensitive, and an entry without a
                // comma makes part[1] throw before any styling.
                if (part[1] == MainDevice)
                {
                    MainDevice = part[0];
                    break;
                }
            }
            // The case labels must stay in step with DeviceMouseEnter. A label present only here
            // would restyle a panel on leave that was never styled on enter, and would lower only
            // the leave counter.
            switch (MainDevice)
            {
                // flag is declared in this first section for the whole switch, as in the enter
                // handler, so later sections depend on this declaration staying in place.
                case "MS-7C06_1":
                    var flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C06_1_X299 != null)
                    {
                        // For example, with iLeaveCallBackIndex at 4 and Index at 4, the value
                        // becomes 0. A second leave for the same device would make it -4, because
                        // nothing here bounds the result.
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C06_1_X299.SetMouseLeaveStyle();
                    }
                    break;
                
                case "MS-7C05_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C05_1_X299M != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C05_1_X299M.SetMouseLeaveStyle();
                    }
                    break;

                // Both names reach Panel_7B45_2, matching the grouping in the enter handler.
                case "Z370 GAMING PRO CARBON":
                case "Z370 GAMING PRO CARBON AC":
                    if (Panel_7B45_2 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7B45_2.SetMouseLeaveStyle();
                    }
                    break;

                // As on enter, this group restyles Panel_B926_1 only and leaves
                // iLeaveCallBackIndex unchanged.
                case "Trident X":
                case "Trident X Plus":
                case "Trident A Plus":
                case "Trident X 10":
                    if (Panel_B926_1 != null)
                    {
                        Panel_B926_1.SetMouseLeaveStyle();
                    }
                    break;
                // The standard pattern resumes here. The null test comes first, then the
                // subtraction, then the leave style, in the same order as the enter handler.
                case "MS-7B16_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B16_1_B360 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7B16_1_B360.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7B10_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B10_1_Z390 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7B10_1_Z390.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7B12_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B12_1_Z390 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7B12_1_Z390.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7B17_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B17_1_Z390 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7B17_1_Z390.SetMouseLeaveStyle();
                    }
                    break;
                // This suffix variant has a separate panel field, as on enter, so its leave style
                // is applied independently of the variant above.
                case "MS-7B17_2":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B17_2_Z390 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7B17_2_Z390.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7B18_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B18_1_Z390 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7B18_1_Z390.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7B50_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B50_1_Z390M != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7B50_1_Z390M.SetMouseLeaveStyle();
                    }
                    break;
                // Each section tests its own field, so a null panel for one label has no effect on
                // any other label's leave handling.
                case "MS-7C70_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C70_1_Z490 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C70_1_Z490.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7C71_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C71_1_Z490 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C71_1_Z490.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7C73_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C73_1_Z490 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C73_1_Z490.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7C75_2":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C75_2_Z490 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C75_2_Z490.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7C76_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C76_1_Z490M != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C76_1_Z490M.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7C79_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C79_1_Z490 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C79_1_Z490.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7C80_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C80_1_Z490 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C80_1_Z490.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7C81_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C81_1_B460 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C81_1_B460.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7D06_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    break;
                // The counter is lowered only when the panel exists. If this panel were null on
                // enter but assigned before leave, only the leave counter would drop.
                case "MS-7B77_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B77_1_X470 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7B77_1_X470.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7B78_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B78_1_X470 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7B78_1_X470.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7B85_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B85_1_B450 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7B85_1_B450.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7B92_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B92_1_X399 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7B92_1_X399.SetMouseLeaveStyle();
                    }
                    break;

                // Whether or not a blank line separates sections, matching still depends only on
                // the label value, and at most one section runs.
                case "MS-7C34_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C34_1_X570 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C34_1_X570.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7C35_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C35_1_X570 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C35_1_X570.SetMouseLeaveStyle();
                    }

                    break;
                case "MS-7C36_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C36_1_X570 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C36_1_X570.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7C37_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C37_1_X570 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C37_1_X570.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7C37_2":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C37_2_X570 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C37_2_X570.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7B93_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7B93_1_X570 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7B93_1_X570.SetMouseLeaveStyle();
                    }
                    break;
                // Matching the enter handler, this label lowers the counter and restyles only its
                // own panel field.
                case "MS-7C84_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C84_1_X570 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C84_1_X570.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7C59_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C59_1_X590 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C59_1_X590.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7C90_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C90_1_B550 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C90_1_B550.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7C91_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C91_1_B550 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C91_1_B550.SetMouseLeaveStyle();
                    }
                    break;
                // The second variant keeps its own guarded field here, just as it does in the
                // enter handler.
                case "MS-7C91_2":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C91_2_B550 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C91_2_B550.SetMouseLeaveStyle();
                    }
                    break;
                case "MS-7C56_1":
                    flag = DataCenter.PlatformInfo.MKT;
                    if (Panel_7C56_1_B550 != null)
                    {
                        MainData.iLeaveCallBackIndex -= tempList[0].Index;
                        Panel_7C56_1_B550.SetMouseLeaveStyle();
                    }
                    break;
                // Without a panel or a null test, these labels lower iLeaveCallBackIndex on every
                // leave, matching the unconditional subtraction on enter.
                case "10DE1B0636601462":
                case "10DE1B0636611462":
                case "10DE1B0636621462":
                case "10DE1B0636641462":
                    MainData.iLeaveCallBackIndex -= tempList[0].Index;
                    break;
                // This second group has the same body as the first. Keeping the group memberships
                // identical to the enter handler keeps the two counters in step.
                case "10DE1B06360B1462":
                case "10DE1B06360C1462":
                case "10DE1B06360D1462":
                    MainData.iLeaveCallBackIndex -= tempList[0].Index;
                    break;
            }

            // As on enter, every path, matched or not, returns null, so the leave handler's
            // effects happen during the call.
            return null;
        }
    }
}
