/*
 * Gives the GK7080 keyboard picture its hover highlight. Both handlers read the active layout from
 * Language on DataCenter._MainWindow.Device_Keyboard_GK7080, pick that layout's list of key shapes
 * and walk it over a fixed count. MouseEnter paints each key whose IsMouseOver is true with a fill
 * and stroke pair chosen by DataCenter.PlatformInfo.UI_Platform. It never clears other keys, so
 * removing an old highlight is left to MouseLeave. MouseLeave sets every key in the same list to
 * transparent, except the one at selectedKeyIndex, which this class shares with its other parts.
 */
namespace UC_Gaming_Gear
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    
    
    public partial class UC_GK7080 : System.Windows.Controls.UserControl {
        
        /// <summary>
        /// Works out the hovered key by polling every key in the active list for IsMouseOver,
        /// rather than using sender, so sender and e are not read. Each matching key gets a new
        /// SolidColorBrush for both Fill and Stroke. Several keys can be repainted in one call if
        /// more than one reports IsMouseOver.
        /// </summary>
        private void MouseEnter(object sender, MouseEventArgs e)
        {
            // Only the six listed Language values are handled. Any other value matches no case, so
            // the call changes nothing.
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                    // The bound is a fixed count, not the list's length, so
                    // GK80_RadioButtonList_US must hold at least 102 entries or the indexer
                    // throws. The counts for the six layouts are 102, 103, 106, 85, 86 and 89.
                    for (int i = 0; i < 102; i++)
                    {
                        // IsMouseOver is true while the pointer is over the element or any of its
                        // children, so this reflects the pointer's position when the event fires.
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].IsMouseOver)
                        {
                            // The same three-way choice on UI_Platform is repeated in every layout
                            // branch: 2, then 1, then any other value. Each choice pairs a faint
                            // fill with an opaque stroke.
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                // FromArgb takes alpha first, so an alpha of 25 out of 255 gives a
                                // fill at about 10% opacity. The stroke comes from FromRgb, which
                                // sets alpha to 255, so the outline is fully opaque.
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(25, 48, 134, 192));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                // An alpha of 33 gives a fill at about 13% opacity over the same
                                // colour that the opaque stroke uses.
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                            }
                            else
                            {
                                // This is the fallback for every UI_Platform value other than 1 or
                                // 2. The fill has an alpha of 30, about 12% opacity, and uses the
                                // same RGB as the stroke.
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                    // Same polling and painting as the GK80_US branch, run against
                    // GK80_RadioButtonList_EU with 103 keys.
                    for (int j = 0; j < 103; j++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j].IsMouseOver)
                        {
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j].Fill = new SolidColorBrush(Color.FromArgb(25, 48, 134, 192));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                    // Same as above for GK80_RadioButtonList_JP, which must hold at least 106
                    // entries.
                    for (int k = 0; k < 106; k++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].IsMouseOver)
                        {
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(25, 48, 134, 192));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                    // The GK70 lists are shorter. This branch walks 85 entries of
                    // GK70_RadioButtonList_US.
                    for (int q = 0; q < 85; q++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[q].IsMouseOver)
                        {
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[q].Fill = new SolidColorBrush(Color.FromArgb(25, 48, 134, 192));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[q].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[q].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[q].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[q].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[q].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                    // Walks 86 entries of GK70_RadioButtonList_EU with the same three colour
                    // choices.
                    for (int r = 0; r < 86; r++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[r].IsMouseOver)
                        {
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[r].Fill = new SolidColorBrush(Color.FromArgb(25, 48, 134, 192));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[r].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[r].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[r].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[r].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[r].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            }
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                    // Walks 89 entries of GK70_RadioButtonList_JP. It is the last layout handled,
                    // and the end of the switch has no default case.
                    for (int s = 0; s < 89; s++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[s].IsMouseOver)
                        {
                            if (DataCenter.PlatformInfo.UI_Platform == 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[s].Fill = new SolidColorBrush(Color.FromArgb(25, 48, 134, 192));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[s].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                            }
                            else if (DataCenter.PlatformInfo.UI_Platform == 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[s].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[s].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[s].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[s].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles the pointer leaving. It resets every key of the active layout to a fully
        /// transparent fill and stroke, except the key at index selectedKeyIndex. After this runs, only that key
        /// remains coloured.
        /// </summary>
        private void MouseLeave(object sender, MouseEventArgs e)
        {
            // Uses the same Language switch and the same fixed counts as MouseEnter, so both
            // handlers always act on the same list. A layout change between enter and leave would
            // leave the old list's hover colours in place.
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                    for (int i = 0; i < 102; i++)
                    {
                        // The key whose index equals selectedKeyIndex is skipped, so it keeps its colours after
                        // the pointer leaves. That is how the selected key stays highlighted. The
                        // same selectedKeyIndex value is compared in every layout branch, so it is read as an
                        // index into whichever list is active.
                        if (selectedKeyIndex != i)
                        {
                            // FromArgb with alpha 0 gives a fully transparent brush, so the key
                            // shape stays in place but shows nothing. For example, with
                            // selectedKeyIndex at 5 on GK80_US, indices 0 to 4 and 6 to 101 are
                            // cleared. With selectedKeyIndex at -1, or at 102 or above, no index
                            // matches and all 102 keys are cleared.
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                    // Same reset over 103 keys of GK80_RadioButtonList_EU. The key at
                    // selectedKeyIndex again keeps whatever Fill and Stroke it had, whether or not
                    // it was ever painted.
                    for (int j = 0; j < 103; j++)
                    {
                        if (selectedKeyIndex != j)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                    // Same reset over 106 keys of GK80_RadioButtonList_JP.
                    for (int k = 0; k < 106; k++)
                    {
                        if (selectedKeyIndex != k)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                    // Same reset over 85 keys of GK70_RadioButtonList_US. A selectedKeyIndex
                    // carried over from a larger GK80 layout, such as 90, is beyond this range, so
                    // every key is cleared.
                    for (int o = 0; o < 85; o++)
                    {
                        if (selectedKeyIndex != o)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[o].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[o].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                    // Same reset over 86 keys of GK70_RadioButtonList_EU.
                    for (int o = 0; o < 86; o++)
                    {
                        if (selectedKeyIndex != o)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[o].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[o].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                    // Same reset over 89 keys of GK70_RadioButtonList_JP. It creates two new
                    // brushes for each of up to 88 keys on every leave.
                    for (int o = 0; o < 89; o++)
                    {
                        if (selectedKeyIndex != o)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[o].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[o].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                        }
                    }
                    // An unmatched Language leaves every key's colours as they were, just as
                    // MouseEnter does.
                    break;
            }
        }
    }
}
