/*
 * Converts the four M-key combo box choices on this gamepad control into byte mapping codes and
 * stores them on the GC300W profile selected by the main window's device object. It then shows
 * each stored code as text on the control's UI thread. For each of M1 to M4, a top-level combo box
 * picks a category: index 0 reads a button-map combo, index 1 reads a stick-map combo, and indexes
 * 2 to 4 write a fixed code without looking further. The profile entry found through
 * Device_GamePad_GC300W.Profile is the shared state that both the writes and the labels use. A
 * separate start/stop pair runs a thread that calls the device's trigger-status method every five
 * seconds until the thread is aborted. Failures in every method are passed to the main window's
 * ErrorLogMessagePrint instead of being thrown.
 */
using System;
using System.CodeDom;
using System.Windows;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_GC300W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_GC300W : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Writes one mapping code per M key into the current profile, then refreshes the four info
        /// labels from that profile. A key whose category or sub-selection is unset (-1), or whose
        /// index matches no case, is skipped and keeps whatever code the profile already held. That
        /// earlier code is what its label then shows. The four key blocks are independent, so a
        /// skipped M1 does not stop M2 to M4 from being written. The profile is looked up again on
        /// every assignment, so all writes go to whichever entry Profile names at that moment.
        /// </summary>
        private void GetMappingUIValue(bool M1change = false, bool M2change = false, bool M3change = false, bool M4change = false, int MainSelect = 0, int SubSelected = 0)
        {
            // A single try covers all four writes and the label refresh. If one step throws, any
            // codes already written in this call stay in the profile, and the remaining keys and
            // the labels are not updated.
            try
            {
                // SelectedIndex is -1 when nothing is chosen. In that case no branch runs and
                // Mapping_M1 is left unchanged.
                if (ComboBox_M1.SelectedIndex != -1)
                {
                    // The category index decides the source of the code. Index 0 uses the button
                    // list and index 1 uses the stick list. Indexes 2, 3 and 4 map straight to
                    // 0x0F, 0x10 and 0x11. Any higher index matches no case and writes nothing.
                    switch (ComboBox_M1.SelectedIndex)
                    {
                        case 0:
                            // This break leaves the category switch, not the method. Picking the
                            // button category without a button therefore writes nothing for M1,
                            // and processing moves on to M2.
                            if (ComboBox_M1_ButtonMap.SelectedIndex == -1) break;
                            // Button indexes 0 to 13 map to 0x01 to 0x0E, so the code is always
                            // SelectedIndex + 1. For example, index 4 gives 0x05 and index 13
                            // gives 0x0E. An index of 14 or more has no case and leaves Mapping_M1
                            // as it was.
                            switch (ComboBox_M1_ButtonMap.SelectedIndex)
                            {
                                case 0:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x01;
                                    break;
                                case 1:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x02;
                                    break;
                                case 2:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x03;
                                    break;
                                case 3:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x04;
                                    break;
                                case 4:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x05;
                                    break;
                                case 5:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x06;
                                    break;
                                case 6:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x07;
                                    break;
                                case 7:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x08;
                                    break;
                                case 8:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x09;
                                    break;
                                case 9:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x0A;
                                    break;
                                case 10:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x0B;
                                    break;
                                case 11:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x0C;
                                    break;
                                case 12:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x0D;
                                    break;
                                case 13:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x0E;
                                    break;

                            }

                            // Without this break C# would reject the fall-through into case 1. The
                            // break ends the button branch after the inner switch has run or
                            // matched nothing.
                            break;

                        

                        case 1:
                            // Same guard as the button branch: the stick category with no stick
                            // chosen writes nothing for M1.
                            if (ComboBox_M1_StickMap.SelectedIndex == -1) break;
                            // Stick indexes 0 to 6 map to 0x60 to 0x66, so the code is 0x60 +
                            // SelectedIndex. For example, index 3 gives 0x63. Index 7 or more has
                            // no case and writes nothing. This range does not overlap the button
                            // range 0x01 to 0x0E.
                            switch (ComboBox_M1_StickMap.SelectedIndex)
                            {
                                case 0:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x60;
                                    break;
                                case 1:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x61;
                                    break;
                                case 2:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x62;
                                    break;
                                case 3:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x63;
                                    break;
                                case 4:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x64;
                                    break;
                                case 5:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x65;
                                    break;
                                case 6:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x66;
                                    break;

                            }
                            break;

                        // Categories 2 to 4 ignore both sub combos. Their codes 0x0F, 0x10 and
                        // 0x11 continue straight on from the last button code, 0x0E. A leftover
                        // button or stick selection has no effect while one of these categories is
                        // chosen.
                        case 2:

                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x0F;
                            break;
                        case 3:

                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x10;
                            break;
                        case 4:

                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1 = 0x11;
                            break;

                    }
                }
                // M2 uses exactly the same tables as M1 but writes Mapping_M2. Any change to the
                // code values has to be repeated in all four key blocks to keep them consistent.
                if (ComboBox_M2.SelectedIndex != -1)
                {
                    switch (ComboBox_M2.SelectedIndex)
                    {
                        // Button category for M2. With ComboBox_M2_ButtonMap unset, the break
                        // skips M2 entirely.
                        case 0:
                            if (ComboBox_M2_ButtonMap.SelectedIndex == -1) break;
                            // Same rule as M1: the code is index + 1. For example, index 0 gives
                            // 0x01 and index 9 gives 0x0A.
                            switch (ComboBox_M2_ButtonMap.SelectedIndex)
                            {
                                case 0:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x01;
                                    break;
                                case 1:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x02;
                                    break;
                                case 2:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x03;
                                    break;
                                case 3:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x04;
                                    break;
                                case 4:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x05;
                                    break;
                                case 5:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x06;
                                    break;
                                case 6:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x07;
                                    break;
                                case 7:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x08;
                                    break;
                                case 8:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x09;
                                    break;
                                case 9:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x0A;
                                    break;
                                case 10:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x0B;
                                    break;
                                case 11:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x0C;
                                    break;
                                case 12:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x0D;
                                    break;
                                case 13:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x0E;
                                    break;

                            }

                            break;

                        

                        case 1:
                            // Stick category for M2. The code is 0x60 + index, so index 6 gives
                            // 0x66. An unset stick combo leaves Mapping_M2 untouched.
                            if (ComboBox_M2_StickMap.SelectedIndex == -1) break;
                            switch (ComboBox_M2_StickMap.SelectedIndex)
                            {
                                case 0:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x60;
                                    break;
                                case 1:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x61;
                                    break;
                                case 2:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x62;
                                    break;
                                case 3:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x63;
                                    break;
                                case 4:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x64;
                                    break;
                                case 5:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x65;
                                    break;
                                case 6:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x66;
                                    break;

                            }
                            break;

                        // Fixed codes for M2 categories 2 to 4, with the same values as M1.
                        case 2:
                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x0F;
                            break;
                        case 3:
                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x10;
                            break;
                        case 4:
                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2 = 0x11;
                            break;

                    }
                }
                // M3 repeats the M1 logic against the M3 combo boxes and writes Mapping_M3.
                if (ComboBox_M3.SelectedIndex != -1)
                {
                    switch (ComboBox_M3.SelectedIndex)
                    {
                        case 0:
                            if (ComboBox_M3_ButtonMap.SelectedIndex == -1) break;
                            // Button index to code is index + 1 here too. For example, index 11
                            // gives 0x0C.
                            switch (ComboBox_M3_ButtonMap.SelectedIndex)
                            {
                                case 0:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x01;
                                    break;
                                case 1:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x02;
                                    break;
                                case 2:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x03;
                                    break;
                                case 3:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x04;
                                    break;
                                case 4:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x05;
                                    break;
                                case 5:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x06;
                                    break;
                                case 6:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x07;
                                    break;
                                case 7:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x08;
                                    break;
                                case 8:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x09;
                                    break;
                                case 9:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x0A;
                                    break;
                                case 10:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x0B;
                                    break;
                                case 11:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x0C;
                                    break;
                                case 12:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x0D;
                                    break;
                                case 13:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x0E;
                                    break;

                            }

                            break;

                        

                        case 1:
                            if (ComboBox_M3_StickMap.SelectedIndex == -1) break;
                            // Stick index to code is 0x60 + index. For example, index 2 gives
                            // 0x62.
                            switch (ComboBox_M3_StickMap.SelectedIndex)
                            {
                                case 0:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x60;
                                    break;
                                case 1:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x61;
                                    break;
                                case 2:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x62;
                                    break;
                                case 3:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x63;
                                    break;
                                case 4:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x64;
                                    break;
                                case 5:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x65;
                                    break;
                                case 6:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x66;
                                    break;

                            }
                            break;

                        // Fixed codes for M3 categories 2 to 4, with the same values as the other
                        // keys.
                        case 2:

                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x0F;
                            break;
                        case 3:

                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x10;
                            break;
                        case 4:

                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3 = 0x11;
                            break;

                    }
                }
                // M4 repeats the same logic against the M4 combo boxes and writes Mapping_M4. It
                // is the last key written before the labels are refreshed.
                if (ComboBox_M4.SelectedIndex != -1)
                {
                    switch (ComboBox_M4.SelectedIndex)
                    {
                        case 0:
                            if (ComboBox_M4_ButtonMap.SelectedIndex == -1) break;
                            // Button index to code is index + 1. For example, index 7 gives 0x08.
                            switch (ComboBox_M4_ButtonMap.SelectedIndex)
                            {
                                case 0:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x01;
                                    break;
                                case 1:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x02;
                                    break;
                                case 2:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x03;
                                    break;
                                case 3:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x04;
                                    break;
                                case 4:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x05;
                                    break;
                                case 5:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x06;
                                    break;
                                case 6:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x07;
                                    break;
                                case 7:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x08;
                                    break;
                                case 8:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x09;
                                    break;
                                case 9:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x0A;
                                    break;
                                case 10:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x0B;
                                    break;
                                case 11:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x0C;
                                    break;
                                case 12:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x0D;
                                    break;
                                case 13:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x0E;
                                    break;

                            }

                            break;

                        

                        case 1:
                            if (ComboBox_M4_StickMap.SelectedIndex == -1) break;
                            // Stick index to code is 0x60 + index. For example, index 4 gives
                            // 0x64.
                            switch (ComboBox_M4_StickMap.SelectedIndex)
                            {
                                case 0:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x60;
                                    break;
                                case 1:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x61;
                                    break;
                                case 2:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x62;
                                    break;
                                case 3:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x63;
                                    break;
                                case 4:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 =  0x64;
                                    break;
                                case 5:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x65;
                                    break;
                                case 6:
                                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x66;
                                    break;

                            }
                            break;
                        // Fixed codes for M4 categories 2 to 4: 0x0F, 0x10 and 0x11.
                        case 2:

                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x0F;
                            break;
                        case 3:

                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x10;
                            break;
                        case 4:

                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4 = 0x11;
                            break;

                    }
                }
                // Dispatcher.Invoke runs the label updates synchronously on this control's UI
                // thread and blocks the caller until they finish. The labels can therefore be
                // updated even when this method is called from another thread, and they are
                // current when the method returns.
                Dispatcher.Invoke(new Action(() =>
                {
                    // Each label shows the code read back from the profile, not the combo state. A
                    // skipped key therefore shows its previous code, converted to text by
                    // GetMappingFunctionString.
                    INFO_Mapping_M1Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1);
                    INFO_Mapping_M2Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2);
                    INFO_Mapping_M3Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3);
                    INFO_Mapping_M4Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4);

                }));
            }
            catch (Exception ex)
            {
                // Any exception from the writes or the label update ends up here. It is logged
                // with its inner exception, source and message, and is not rethrown, so the caller
                // does not learn that the update was partial.
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : GetMappingUIValue\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Keeps at most one trigger-polling thread per control in Thread_Read_TriggerState. If
        /// none exists, one is created and started. If one exists, it is aborted when still running
        /// and then replaced. Calling this twice restarts polling rather than adding a second
        /// thread.
        /// </summary>
        public void Thread_Trigger_start()
        {
            try
            {
                if (Thread_Read_TriggerState == null)
                {
                    Thread_Read_TriggerState = new System.Threading.Thread(GetTrigger);
                    Thread_Read_TriggerState.Start();
                }
                else
                {
                    if (Thread_Read_TriggerState.IsAlive == true)
                    {
                        // Abort raises a ThreadAbortException inside GetTrigger, which ends its
                        // endless loop. That loop's catch block still runs for the abort, so each
                        // restart also writes a "GetTrigger" entry to the error log.
                        Thread_Read_TriggerState.Abort();
                    }
                    // A new Thread object is needed because a Thread that has already been started
                    // cannot be started again. Calling Start on the old one would throw a
                    // ThreadStateException.
                    Thread_Read_TriggerState = new System.Threading.Thread(GetTrigger);
                    Thread_Read_TriggerState.Start();
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Thread_Trigger_start", ex);
            }
        }

        /// <summary>
        /// Ends polling and clears the field, so the next Thread_Trigger_start takes the
        /// fresh-thread branch. When no thread was ever started, the null check makes this a no-op.
        /// Calling Stop twice is harmless.
        /// </summary>
        public void Thread_Trigger_Stop()
        {
            try
            {
                if (Thread_Read_TriggerState != null)
                {
                    if (Thread_Read_TriggerState.IsAlive == true)
                    {
                        Thread_Read_TriggerState.Abort();
                    }
                    // Clearing the reference also happens when the thread had already finished, so
                    // a stale, dead Thread object is never kept.
                    Thread_Read_TriggerState = null;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Thread_Trigger_Stop", ex);
            }
        }

        /// <summary>
        /// Thread body started by Thread_Trigger_start. The while (true) loop has no exit of its
        /// own and ends only when the thread is aborted. Each pass asks the device object to fetch
        /// the trigger status. This method uses no return value, so any result must be kept inside
        /// Device_GamePad_GC300W.
        /// </summary>
        public void GetTrigger()
        {
            while (true)
            {
                // The try sits inside the loop so that a failed read is logged and polling
                // continues on the next pass, instead of ending the thread.
                try
                {
                    // Called on this worker thread, not the UI thread. Whatever the device method
                    // touches is therefore reached from a thread other than the one that runs
                    // GetMappingUIValue's label updates.
                    DataCenter._MainWindow.Device_GamePad_GC300W.GetTrigger_status_Value();

                    // Waits 5000 ms, so the device is asked about five seconds apart. If the call
                    // above throws, this Sleep is skipped and the next call follows immediately.
                    // An abort issued while the thread sleeps interrupts the wait.
                    System.Threading.Thread.Sleep(5000);

                }
                catch (Exception ex)
                {
                    // Logs both read failures and the abort raised by Thread_Trigger_start or
                    // Thread_Trigger_Stop. After a read failure the loop repeats. After an abort,
                    // the runtime raises the exception again at the end of this block, and the
                    // thread exits.
                    DataCenter._MainWindow.ErrorLogMessagePrint("GetTrigger", ex);
                }
            }
        }
    }
}
