/*
 * Colours the keys of an on-screen keyboard picture as the pointer moves over them, as one part of
 * the UC_GK7080 partial class. Both handlers read the active layout from
 * DataCenter._MainWindow.Device_Keyboard_GK7080.Language and pick one of six key lists held by
 * that device object, each walked with its own fixed loop bound. MouseEnter gives each key that
 * reports IsMouseOver a fill and a stroke chosen by DataCenter.PlatformInfo.UI_Platform, and it
 * never clears anything. MouseLeave does the clearing: it makes every key of the layout
 * transparent except the one at selectedKeyIndex, a field shared with the rest of the class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GK7080.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GK7080 : UserControl
    {
        /// <summary>
        /// Finds the hovered key by polling IsMouseOver on every key of the active layout rather
        /// than by using sender, so the result does not depend on which element raised the event.
        /// If several keys report IsMouseOver at once, all of them are painted in one call, and
        /// keys not under the pointer are left exactly as they are.
        /// </summary>
        private void MouseEnter(object sender, MouseEventArgs e)
        {
            // Language selects both the list and the loop count; a value that matches none of the
            // six cases falls through the switch and nothing is painted.
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                // Each case pairs one layout with its own list field on the device object, so the
                // six lists are never mixed within one call.
                case Class_Keyboard_GK7080.EnumLanguage.GK80_US:

                    // The bound is a fixed count, not the list's length, so
                    // GK80_RadioButtonList_US must hold at least 102 entries (indices 0 to 101) or
                    // the indexing throws; any extra entries beyond that are never touched. The
                    // same holds for each layout below with its own count.
                    for (int i = 0; i < 102; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].IsMouseOver == true)
                        {
                            // UI_Platform is read again for each hovered key. The three branches
                            // differ only in colour, and any value other than 1 or 2 takes the
                            // last branch, so 0, a negative number and 3 all get the same colours.
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                // Fill uses a low alpha so the key picture underneath shows
                                // through: alpha 25 of 255 is about 10 percent opacity, while 33
                                // and 30 in the other branches give about 13 and 12 percent.
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(25, 48, 134, 192));
                                // FromRgb sets alpha to 255, so in every branch the outline is
                                // fully opaque, in contrast with the faint fill; here the stroke
                                // RGB (71, 152, 207) also differs from the fill RGB.
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(71, 152, 207));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                // In this branch fill and stroke share one RGB triple (255, 0, 0)
                                // and differ only in alpha, 33 against 255.
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(33, 255, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(255, 0, 0));
                            }
                            else
                            {
                                // Like the branch for value 1, the fallback uses one RGB triple
                                // (126, 87, 197) for both fill and stroke, with alpha 30 against
                                // 255.
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(30, 126, 87, 197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(126, 87, 197));
                            }
                        }
                    }
                    // C# forbids falling from one case into the next, so each case must end with
                    // break.
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:

                    // The EU layout walks 103 keys, so GK80_RadioButtonList_EU needs indices 0
                    // through 102; the body matches the US case apart from the list.
                    for (int i = 0; i < 103; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].IsMouseOver == true)
                        {
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(25, 48, 134, 192));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(71, 152, 207));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(33, 255, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(255, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(30, 126, 87, 197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(126, 87, 197));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:

                    // 106 keys, so GK80_RadioButtonList_JP must reach index 105. For example, with
                    // UI_Platform 1 and the pointer over key 40, only entry 40 gets Fill ARGB(33,
                    // 255, 0, 0) and Stroke RGB(255, 0, 0).
                    for (int i = 0; i < 106; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].IsMouseOver == true)
                        {
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(25, 48, 134, 192));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(71, 152, 207));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(33, 255, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(255, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(30, 126, 87, 197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(126, 87, 197));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_US:

                    // The GK70 layouts use lists separate from the GK80 ones, with smaller counts:
                    // 85 here, then 86 and 89. The same index therefore refers to an entry of a
                    // different list, or lies out of range, depending on the layout.
                    for (int i = 0; i < 85; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].IsMouseOver == true)
                        {
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(25, 48, 134, 192));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(71, 152, 207));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(33, 255, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(255, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(30, 126, 87, 197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(126, 87, 197));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:

                    // 86 keys, indices 0 to 85 of GK70_RadioButtonList_EU.
                    for (int i = 0; i < 86; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].IsMouseOver == true)
                        {
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(25, 48, 134, 192));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(71, 152, 207));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(33, 255, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(255, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(30, 126, 87, 197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(126, 87, 197));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:

                    // 89 keys, indices 0 to 88 of GK70_RadioButtonList_JP. The body matches the
                    // other five cases, so a change to the hover colours must be repeated in all
                    // six.
                    for (int i = 0; i < 89; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].IsMouseOver == true)
                        {
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(25, 48, 134, 192));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(71, 152, 207));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(33, 255, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(255, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new SolidColorBrush(
                                    Color.FromArgb(30, 126, 87, 197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new SolidColorBrush(
                                    Color.FromRgb(126, 87, 197));
                            }
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// Clears every key of the active layout back to fully transparent fill and stroke, except
        /// the key whose index equals selectedKeyIndex, so the selected key keeps its colours after the pointer
        /// leaves.
        /// </summary>
        private void MouseLeave(object sender, MouseEventArgs e)
        {

            // Unlike MouseEnter, no IsMouseOver test is made here: every key of the active layout
            // is reset, not only the one just left. A Language value outside the six cases again
            // does nothing.
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                    // Loop counts match those in MouseEnter for the same layout, so every key that
                    // MouseEnter can paint is also cleared here; the two counts must change
                    // together.
                    for (int i = 0; i < 102; i++)
                    {
                        // selectedKeyIndex is compared against list indices, so it must use the same zero-based
                        // numbering as the list of the active layout; if it matches no index in
                        // range, every key is cleared.
                        if (selectedKeyIndex != i)
                        {
                            // ARGB(0, 0, 0, 0) is fully transparent. For WPF shapes a transparent
                            // Fill still takes part in hit testing, unlike a null one, so the key
                            // can still report IsMouseOver on the next MouseEnter.
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(
                                Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(
                                Color.FromArgb(0, 0, 0, 0));
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                    // With selectedKeyIndex 5 in this layout, keys 0 to 4 and 6 to 102 are
                    // cleared. Key 5 keeps whatever brushes it last had, including hover colours,
                    // because MouseEnter does not skip the selected key.
                    for (int i = 0; i < 103; i++)
                    {
                        if (selectedKeyIndex != i)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Fill = new SolidColorBrush(
                                Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].Stroke = new SolidColorBrush(
                                Color.FromArgb(0, 0, 0, 0));
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                    // Clears 106 keys; the comparison is the same as in the other cases, so only
                    // selectedKeyIndex values 0 to 105 protect a key here.
                    for (int i = 0; i < 106; i++)
                    {
                        if (selectedKeyIndex != i)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Fill = new SolidColorBrush(
                                Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].Stroke = new SolidColorBrush(
                                Color.FromArgb(0, 0, 0, 0));
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                    // GK70_US clears 85 keys, the smallest loop. A selectedKeyIndex of 85 or more
                    // is valid in the GK80 layouts and the larger GK70 layouts, but it protects no
                    // key here.
                    for (int i = 0; i < 85; i++)
                    {
                        if (selectedKeyIndex != i)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Fill = new SolidColorBrush(
                                Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].Stroke = new SolidColorBrush(
                                Color.FromArgb(0, 0, 0, 0));
                        }
                    }
                    break;

                case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                    for (int i = 0; i < 86; i++)
                    {
                        if (selectedKeyIndex != i)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Fill = new SolidColorBrush(
                                Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].Stroke = new SolidColorBrush(
                                Color.FromArgb(0, 0, 0, 0));
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                    // This is the last layout, with 89 keys. Each call creates a new pair of
                    // brushes for every cleared key, so one leave in this layout allocates up to
                    // 178 brushes.
                    for (int i = 0; i < 89; i++)
                    {
                        if (selectedKeyIndex != i)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Fill = new SolidColorBrush(
                                Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].Stroke = new SolidColorBrush(
                                Color.FromArgb(0, 0, 0, 0));
                        }
                    }
                    break;

            }
        }
    }
}
