/*
 * Forwards a clear request to the one board panel that matches the current device. ClearAllRect
 * reads the MainDevice of the first entry in tempList and translates it through
 * DataCenter.List_FileUI_Define, a list of comma-separated entries whose second field is matched
 * and whose first field replaces the name. It then switches on the result to pick one panel field
 * of this MainWindow partial class. The chosen panel's own ClearAllRect does the work, and this
 * method only dispatches. It does nothing when tempList is empty, when no case label matches, or
 * when the matching panel field is still null, so tempList and the lookup list must be filled
 * before calling it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using UC_Dynamic.Animation_MB;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Acts only as a dispatcher: it clears nothing itself and calls ClearAllRect on at most
        /// one panel per call, because every case ends in break and labels never overlap.
        /// </summary>
        public void ClearAllRect()
        {
            // An empty tempList makes the whole call a no-op. This guard also keeps tempList[0]
            // from throwing ArgumentOutOfRangeException. Only the first entry decides the panel,
            // however many entries the list holds.
            if (tempList.Count > 0)
            {
                // Any exception raised below, such as one from a malformed lookup entry or a null
                // lookup list, reaches the catch block, which passes it on unchanged.
                try
                {
                    // Starts from the raw device name. That name stays the switch key when no
                    // lookup entry matches, so untranslated names can still hit a case label
                    // directly.
                    string temp_mb = tempList[0].MainDevice;
                    // Each entry is read as a comma-separated pair. The loop stops at the first
                    // entry whose second field equals the device name, so if two entries share a
                    // second field, the earlier one in the list wins.
                    foreach (string item in DataCenter.List_FileUI_Define)
                    {
                        // An entry without a comma splits into a one-element array, and
                        // split_result[1] then throws IndexOutOfRangeException, which leaves the
                        // method through the rethrow. Fields after the second are ignored.
                        string[] split_result = item.Split(',');
                        if (split_result[1] == temp_mb)
                        {
                            // Example: with MainDevice "B" and an entry "A,B", temp_mb becomes "A"
                            // and the switch uses "A". The break that follows matters, because
                            // later entries would otherwise be compared against the rewritten
                            // value "A" and could translate it a second time.
                            temp_mb = split_result[0];
                            break;
                        }
                    }

                    // A string switch compares ordinally and is case-sensitive, so the translated
                    // name must match a label exactly, spacing included. There is no default, so
                    // an unmatched name leaves every panel untouched.
                    switch (temp_mb)
                    {
                        case "MS-7C06_1":
                            // The discarded read of DataCenter.PlatformInfo.MKT runs that
                            // property's getter before the panel call, here and in the cases that
                            // repeat it. Its value plays no part in choosing or clearing the
                            // panel.
                            _ = DataCenter.PlatformInfo.MKT;
                            // A panel field can still be null here, for example before its panel
                            // is created. The check skips the call rather than throwing
                            // NullReferenceException out of the method.
                            if (Panel_7C06_1_X299 != null)
                            {
                                // The panel's own ClearAllRect does the clearing. The break right
                                // after it ensures no second panel is touched in the same call.
                                Panel_7C06_1_X299.ClearAllRect();
                            }
                            break;
                        case "MS-7C05_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C05_1_X299M != null)
                            {
                                Panel_7C05_1_X299M.ClearAllRect();
                            }
                            break;
                        // These two labels are stacked on one body, so either name clears the same
                        // panel. This case reads no MKT value before the call.
                        case "Z370 GAMING PRO CARBON":
                        case "Z370 GAMING PRO CARBON AC":
                            if (Panel_7B45_2 != null)
                            {
                                Panel_7B45_2.ClearAllRect();
                            }
                            break;
                        // All four stacked labels route to one shared panel field. To support
                        // another name that uses this panel, add one more label here rather than a
                        // new case body.
                        case "Trident X":
                        case "Trident X Plus":
                        case "Trident A Plus":
                        case "Trident X 10":
                            if (Panel_B926_1 != null)
                            {
                                Panel_B926_1.ClearAllRect();
                            }
                            break;
                        // Each remaining board case follows the same three steps: read MKT,
                        // null-check the single panel field tied to that label, then call its
                        // ClearAllRect.
                        case "MS-7B16_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B16_1_B360 != null)
                            {
                                Panel_7B16_1_B360.ClearAllRect();
                            }
                            break;
                        case "MS-7B10_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B10_1_Z390 != null)
                            {
                                Panel_7B10_1_Z390.ClearAllRect();
                            }
                            break;
                        case "MS-7B12_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B12_1_Z390 != null)
                            {
                                Panel_7B12_1_Z390.ClearAllRect();
                            }
                            break;
                        case "MS-7B17_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B17_1_Z390 != null)
                            {
                                Panel_7B17_1_Z390.ClearAllRect();
                            }
                            break;
                        // A label ending in _2 is a separate key from its _1 counterpart and maps
                        // to its own panel field, so each needs its own lookup entry or exact
                        // name.
                        case "MS-7B17_2":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B17_2_Z390 != null)
                            {
                                Panel_7B17_2_Z390.ClearAllRect();
                            }
                            break;
                        case "MS-7B18_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B18_1_Z390 != null)
                            {
                                Panel_7B18_1_Z390.ClearAllRect();
                            }
                            break;
                        case "MS-7B50_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B50_1_Z390M != null)
                            {
                                Panel_7B50_1_Z390M.ClearAllRect();
                            }
                            break;
                        case "MS-7C70_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C70_1_Z490 != null)
                            {
                                Panel_7C70_1_Z490.ClearAllRect();
                            }
                            break;
                        case "MS-7C71_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C71_1_Z490 != null)
                            {
                                Panel_7C71_1_Z490.ClearAllRect();
                            }
                            break;
                        case "MS-7C73_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C73_1_Z490 != null)
                            {
                                Panel_7C73_1_Z490.ClearAllRect();
                            }
                            break;
                        case "MS-7C75_2":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C75_2_Z490 != null)
                            {
                                Panel_7C75_2_Z490.ClearAllRect();
                            }
                            break;
                        case "MS-7C76_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C76_1_Z490M != null)
                            {
                                Panel_7C76_1_Z490M.ClearAllRect();
                            }
                            break;
                        case "MS-7C79_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C79_1_Z490 != null)
                            {
                                Panel_7C79_1_Z490.ClearAllRect();
                            }
                            break;
                        case "MS-7C80_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C80_1_Z490 != null)
                            {
                                Panel_7C80_1_Z490.ClearAllRect();
                            }
                            break;
                        case "MS-7C81_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C81_1_B460 != null)
                            {
                                Panel_7C81_1_B460.ClearAllRect();
                            }
                            break;
                        case "MS-7D06_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            break;
                        case "MS-7B77_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B77_1_X470 != null)
                            {
                                Panel_7B77_1_X470.ClearAllRect();
                            }
                            break;
                        case "MS-7B78_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B78_1_X470 != null)
                            {
                                Panel_7B78_1_X470.ClearAllRect();
                            }
                            break;
                        case "MS-7B85_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B85_1_B450 != null)
                            {
                                Panel_7B85_1_B450.ClearAllRect();
                            }
                            break;
                        case "MS-7B92_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B92_1_X399 != null)
                            {
                                Panel_7B92_1_X399.ClearAllRect();
                            }
                            break;
                        case "MS-7C34_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C34_1_X570 != null)
                            {
                                Panel_7C34_1_X570.ClearAllRect();
                            }
                            break;
                        case "MS-7C35_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C35_1_X570 != null)
                            {
                                Panel_7C35_1_X570.ClearAllRect();
                            }
                            break;
                        case "MS-7C36_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C36_1_X570 != null)
                            {
                                Panel_7C36_1_X570.ClearAllRect();
                            }
                            break;
                        case "MS-7C37_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C37_1_X570 != null)
                            {
                                Panel_7C37_1_X570.ClearAllRect();
                            }
                            break;
                        case "MS-7C37_2":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C37_2_X570 != null)
                            {
                                Panel_7C37_2_X570.ClearAllRect();
                            }
                            break;
                        case "MS-7B93_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7B93_1_X570 != null)
                            {
                                Panel_7B93_1_X570.ClearAllRect();
                            }
                            break;
                        case "MS-7C84_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C84_1_X570 != null)
                            {
                                Panel_7C84_1_X570.ClearAllRect();
                            }
                            break;
                        case "MS-7C59_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C59_1_X590 != null)
                            {
                                Panel_7C59_1_X590.ClearAllRect();
                            }
                            break;
                        case "MS-7C90_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C90_1_B550 != null)
                            {
                                Panel_7C90_1_B550.ClearAllRect();
                            }
                            break;
                        case "MS-7C91_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C91_1_B550 != null)
                            {
                                Panel_7C91_1_B550.ClearAllRect();
                            }
                            break;
                        // Here too the _2 label clears a different panel field from the _1 label
                        // just above, even though the names differ only in the suffix.
                        case "MS-7C91_2":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C91_2_B550 != null)
                            {
                                Panel_7C91_2_B550.ClearAllRect();
                            }
                            break;
                        case "MS-7C56_1":
                            _ = DataCenter.PlatformInfo.MKT;
                            if (Panel_7C56_1_B550 != null)
                            {
                                Panel_7C56_1_B550.ClearAllRect();
                            }
                            break;
                        case "10DE1B0636601462":
                            break;
                        case "10DE1B0636611462":
                            break;
                        case "10DE1B0636621462":
                            break;
                        case "10DE1B0636641462":
                            break;
                        case "10DE1B06120F10DE":
                            break;
                        case "10DE1B06360B1462":
                            break;
                        case "10DE1B06360C1462":
                            break;
                        case "10DE1B06360D1462":
                            break;
                    }
                }
                catch (Exception)
                {
                    // A bare throw rethrows the caught exception with its original stack trace
                    // intact. Callers therefore see the same exception type and origin as if there
                    // were no try block.
                    throw;
                }
            }
        }

    }
}
