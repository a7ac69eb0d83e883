/*
 * Reads which key is assigned to the current macro on the GK7080 keyboard and shows it on the
 * on-screen keyboard. ReadMacroKey builds a 7-byte request from the device's Profile and
 * MacroNumber, closes it with an XOR checksum and passes it to
 * Class_Keyboard_GK7080.HY_HidCommunicate, then reads the first two bytes of the reply buffer. If
 * the second byte is not 255, it enables the macro-record checkbox, paints each on-screen key
 * whose layout-table code equals the first reply byte, and stores that code in the device's
 * MacroKeyIndex fields. If the byte is 255, it disables the checkbox, resets the keys of the
 * active layout, and zeroes MacroKeyIndexReal. State is shared through
 * DataCenter._MainWindow.Device_Keyboard_GK7080 and the selectedKeyIndex field.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
namespace UC_Gaming_Gear
{
    public partial class UC_GK7080 : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// The request is built from Profile and MacroNumber as they are at call time, so both must
        /// already point at the macro of interest. The method sets WPF control properties and
        /// creates brushes directly, so it must run on the thread that owns those UI objects.
        /// </summary>
        private void ReadMacroKey()
        {
            // Bytes 0 to 2 are fixed, byte 3 is Profile, byte 4 is MacroNumber and byte 5 is zero.
            // Byte 6 starts at zero and holds the checksum once the next loop has run. Profile and
            // MacroNumber go into a byte array initializer without a cast, so both are already
            // byte values.
            byte[] array = new byte[7] { 234, 5, 43, DataCenter._MainWindow.Device_Keyboard_GK7080.Profile, DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber, 0, 0 };
            // Byte 6 starts at zero, so XOR-ing bytes 0 to 5 into it leaves their plain XOR. For
            // Profile 1 and MacroNumber 2 the trace is 234^5=239, 239^43=196, 196^1=197,
            // 197^2=199, 199^0=199, so array[6] becomes 199. Any change to the first six bytes
            // must come before this loop, or the checksum will not match them.
            for (int i = 0; i < 6; i++) { array[6] = (byte)(array[6] ^ array[i]); }
            // b is 7, the exact length of the request in array. array2 is read as the reply after
            // the call, and array3 is not read again in this method. Both new arrays start
            // zero-filled.
            byte[] array2 = new byte[250]; byte[] array3 = new byte[250]; byte b = 7;
            // The result is judged only from the bytes left in array2. If the call writes nothing
            // there, the buffer stays all zero, array2[1] is 0, and the code takes the highlight
            // path with key code 0.
            Class_Keyboard_GK7080.HY_HidCommunicate(array, b, array2, array3);
            // Only the value 255 in the second reply byte selects the clear path further down.
            // Every other value, including 0, counts as a key being assigned, and array2[0] is
            // then taken as its code.
            if (array2[1] != 255)
            {
                // The checkbox is enabled only on this path and disabled on the 255 path, so its
                // state follows the last read.
                this.CheckBox_MacroRecord.IsEnabled = true;
                // SetBorder gets false here and true on the 255 path below, and the call comes
                // before any key is repainted.
                this.SetBorder(false);
                // Language picks which code table and which button list to use. Only matching
                // buttons are repainted here; buttons that match nothing keep whatever Fill and
                // Stroke they already had. A Language value outside the six cases repaints
                // nothing, but the code is still stored after the switch.
                switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
                {
                    // GK80_US checks 102 table rows. Rows above 81 map to a button two places
                    // lower.
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                        // The loop has no break. Every row whose code matches is highlighted, and
                        // selectedKeyIndex keeps the button index of the last match. If no row matches, no
                        // button changes, selectedKeyIndex keeps its previous value, and the index fields below
                        // are still updated.
                        for (int j = 0; j < 102; j++)
                        {
                            // Only column 1 of each table row is compared with the reply's first
                            // byte. Column 0 is not read in this method.
                            if (array2[0] == DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_US[j, 1])
                            {
                                // Row 82 maps to button 80 and row 101 to button 99. Rows 82 and
                                // 83 therefore paint the same buttons as rows 80 and 81, and no
                                // row in this layout reaches buttons 100 or 101.
                                if (j > 81)
                                {
                                    // selectedKeyIndex stores the button index, not the table row, so it
                                    // already includes the shift of 2.
                                    selectedKeyIndex = j - 2;
                                    // UI_Platform 2 gives a red fill with alpha 33, about 13
                                    // percent opacity, and a blue outline. Platform 1 keeps the
                                    // same fill with a red outline. Any other value gets the
                                    // purple pair in the last branch.
                                    if (DataCenter.PlatformInfo.UI_Platform == 2)
                                    {
                                        // Each assignment creates a new SolidColorBrush, so no
                                        // brush object is shared between keys or between Fill and
                                        // Stroke.
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[j - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                    }
                                    else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                    {
                                        // This branch differs from platform 2 only in the stroke,
                                        // which is pure red.
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[j - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    else
                                    {
                                        // Alpha 30 is about 12 percent opacity. The stroke uses
                                        // the same 126, 87, 197 colour fully opaque.
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[j - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                    }
                                }
                                else
                                {
                                    // Rows 0 to 81 use the table row directly as the button index,
                                    // with no shift.
                                    selectedKeyIndex = j;
                                    // The same three-way platform choice as above, applied to
                                    // button j instead of j - 2.
                                    if (DataCenter.PlatformInfo.UI_Platform == 2)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[j].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[j].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                    }
                                    else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[j].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[j].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[j].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[j].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                    }
                                }
                            }
                        }
                        // The break ends the US case only after all 102 rows have been checked, so
                        // duplicate codes further down can still repaint keys and overwrite
                        // selectedKeyIndex.
                        break;
                    // GK80_EU has one row more than GK80_US but the same threshold of 81.
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                        // The last row, 102, maps to button 100 after the shift.
                        for (int j = 0; j < 103; j++)
                        {
                            // The comparison still uses column 1, now of the GK80_EU table.
                            if (array2[0] == DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_EU[j, 1])
                            {
                                // As in the US case, rows 82 and 83 land on buttons 80 and 81,
                                // which rows 80 and 81 also use.
                                if (j > 81)
                                {
                                    // selectedKeyIndex gets the shifted button index, which
                                    // matches the GK80_RadioButtonList_EU slot being painted.
                                    selectedKeyIndex = j - 2;
                                    if (DataCenter.PlatformInfo.UI_Platform == 2)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                    }
                                    else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                    }
                                }
                                else
                                {
                                    // Rows 0 to 81 of the EU table map straight to buttons 0 to
                                    // 81.
                                    selectedKeyIndex = j;
                                    if (DataCenter.PlatformInfo.UI_Platform == 2)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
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
                        }
                        // Ends the EU case after all 103 rows.
                        break;
                    // GK80_JP has 106 rows and shifts only rows above 85.
                    case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                        // Row 86 maps to button 84 and row 105 to button 103, so rows 86 and 87
                        // share buttons with rows 84 and 85.
                        for (int j = 0; j < 106; j++)
                        {
                            // The match is tested against column 1 of GK80_JP.
                            if (array2[0] == DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_JP[j, 1])
                            {
                                // The threshold here is 85, not the 81 used by the US and EU
                                // layouts.
                                if (j > 85)
                                {
                                    // selectedKeyIndex keeps the shifted index, as in the other
                                    // layouts.
                                    selectedKeyIndex = j - 2;
                                    if (DataCenter.PlatformInfo.UI_Platform == 2)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[j - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                    }
                                    else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[j - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[j - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                }
                                else
                                {
                                    // Rows 0 to 85 of the JP table are used as button indexes
                                    // directly.
                                    selectedKeyIndex = j;
                                    // The platform choice for unshifted rows follows the same
                                    // three colour pairs as in the US case.
                                    if (DataCenter.PlatformInfo.UI_Platform == 2)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[j].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[j].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                    }
                                    else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[j].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[j].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[j].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[j].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                    }
                                }
                            }
                        }
                        // Ends the GK80_JP case after all 106 rows.
                        break;
                    // GK70_US has 85 rows and shares the threshold 81 with the GK80 US and EU
                    // layouts.
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                        // Only rows 82, 83 and 84 are shifted, onto buttons 80, 81 and 82.
                        for (int j = 0; j < 85; j++)
                        {
                            // The codes come from column 1 of GK70_US.
                            if (array2[0] == DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_US[j, 1])
                            {
                                // A match at row 84 selects button 82, the highest index this
                                // layout paints.
                                if (j > 81)
                                {
                                    // The button index is stored, not the table row.
                                    selectedKeyIndex = j - 2;
                                    if (DataCenter.PlatformInfo.UI_Platform == 2)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[j - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                    }
                                    else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[j - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[j - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                    }
                                }
                                else
                                {
                                    // Rows 0 to 81 map straight onto GK70_RadioButtonList_US.
                                    selectedKeyIndex = j;
                                    if (DataCenter.PlatformInfo.UI_Platform == 2)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[j].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[j].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                    }
                                    else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[j].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[j].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[j].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[j].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                    }
                                }
                            }
                        }
                        // Ends the GK70_US case after all 85 rows.
                        break;
                    // GK70_EU adds one row to GK70_US and keeps the threshold 81.
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                        // Rows 82 to 85 map to buttons 80 to 83.
                        for (int j = 0; j < 86; j++)
                        {
                            // The codes come from column 1 of GK70_EU.
                            if (array2[0] == DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_EU[j, 1])
                            {
                                if (j > 81)
                                {
                                    // For row 85 this stores 83.
                                    selectedKeyIndex = j - 2;
                                    if (DataCenter.PlatformInfo.UI_Platform == 2)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[j - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                    }
                                    else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[j - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[j - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                    }
                                }
                                else
                                {
                                    // Rows 0 to 81 are used unshifted.
                                    selectedKeyIndex = j;
                                    if (DataCenter.PlatformInfo.UI_Platform == 2)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[j].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[j].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                    }
                                    else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[j].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[j].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[j].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[j].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                    }
                                }
                            }
                        }
                        // Ends the GK70_EU case after all 86 rows.
                        break;
                    // GK70_JP has 89 rows and shifts only rows above 83.
                    case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                        // Rows 84 to 88 map to buttons 82 to 86.
                        for (int j = 0; j < 89; j++)
                        {
                            // The codes come from column 1 of GK70_JP.
                            if (array2[0] == DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_JP[j, 1])
                            {
                                // The threshold is 83 here, between the 81 of the other GK70
                                // layouts and the 85 of GK80_JP.
                                if (j > 83)
                                {
                                    // For row 88 this stores 86.
                                    selectedKeyIndex = j - 2;
                                    if (DataCenter.PlatformInfo.UI_Platform == 2)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[j - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                    }
                                    else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[j - 2].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[j - 2].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[j - 2].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                    }
                                }
                                else
                                {
                                    // Rows 0 to 83 are used unshifted.
                                    selectedKeyIndex = j;
                                    if (DataCenter.PlatformInfo.UI_Platform == 2)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[j].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[j].Stroke = new SolidColorBrush(Color.FromRgb(71, 152, 207));
                                    }
                                    else if (DataCenter.PlatformInfo.UI_Platform == 1)
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[j].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 0, 0));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[j].Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    else
                                    {
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[j].Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                                        DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[j].Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                                    }
                                }
                            }
                        }
                        // Ends the last layout case. Whether or not a row matched, control falls
                        // through to store the reply code.
                        break;
                }
                // Both index fields store the raw key code from the reply, not the button index
                // held in selectedKeyIndex.
                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex = (byte)(array2[0]);
                // The code goes in unchanged, so a code that matches no table row is still
                // recorded.
                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = (byte)(array2[0]);
                // After a successful read, MacroKeyIndex, MacroKeyIndexReal and MacroKeyIndex_Temp
                // all hold the same value.
                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex_Temp = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal;
                // Returning here keeps the highlight path from falling into the reset code below.
                return;
            }
            // Reached only when the reply's second byte is 255.
            this.CheckBox_MacroRecord.IsEnabled = false;
            // SetBorder gets true, the opposite of the highlight path.
            this.SetBorder(true);
            // Each case loops over as many buttons as its layout table has rows, and resets every
            // one of them.
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                    // Fill ARGB(0,0,0,0) is fully transparent and the stroke is opaque black. The
                    // loop covers buttons 0 to 101, including 100 and 101, which the GK80_US
                    // highlight path never reaches.
                    for (int j = 0; j < 102; j++) { DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)); DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[j].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0)); }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                    // Covers all 103 GK80_EU buttons with the same transparent fill and black
                    // stroke.
                    for (int j = 0; j < 103; j++) { DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)); DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[j].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0)); }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                    // Covers all 106 GK80_JP buttons.
                    for (int j = 0; j < 106; j++) { DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)); DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[j].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0)); }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                    // Covers all 85 GK70_US buttons.
                    for (int j = 0; j < 85; j++) { DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)); DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[j].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0)); }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                    // Covers all 86 GK70_EU buttons.
                    for (int j = 0; j < 86; j++) { DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)); DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[j].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0)); }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                    // Covers all 89 GK70_JP buttons.
                    for (int j = 0; j < 89; j++) { DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)); DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[j].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0)); }
                    break;
            }
            // Only MacroKeyIndexReal is zeroed. MacroKeyIndex and selectedKeyIndex keep the values
            // from the last successful read.
            DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = 0;
            // MacroKeyIndex_Temp follows MacroKeyIndexReal, so it is also 0 when this method ends.
            DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndex_Temp = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal;
        }
    }
}
