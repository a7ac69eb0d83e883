/*
 * Code-behind handlers for the M3 and M4 mapping combo boxes on the GC300W gamepad control. Each
 * mode box shows either the button-map list (index 0), the stick-map list (index 1) or neither
 * (indexes 2 to 4), and the sub-list handlers only act while their list is visible. Any accepted
 * change follows the same write path. GetMappingUIValue runs first. The current profile's
 * Mapping_M1 to Mapping_M4 are then passed to SetButtonsValue, and Save follows. The device's
 * GetReturn flag must be false for that path to run, and every handler logs exceptions instead of
 * letting them escape.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace UC_Gaming_Gear
{
    public partial class UC_GamePad_GC300W : UserControl
    {
        /// <summary>
        /// Switches the M3 detail lists to match the chosen mode, then pushes all four mappings to
        /// the device and saves. It does not wait for a sub-list selection.
        /// </summary>
        private void ComboBox_M3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Dispatcher.Invoke runs the body synchronously on this control's UI thread.
                // Exceptions thrown inside come back out of Invoke and reach the catch below.
                this.Dispatcher.Invoke(() =>
                {
                    // A SelectedIndex of -1 means nothing is selected, for example while the list
                    // is cleared. In that case nothing is shown, hidden or written.
                    if (ComboBox_M3.SelectedIndex != -1)
                    {
                        // Only indexes 0 to 4 are handled. Any other index leaves visibility as it
                        // was, but the write below still runs.
                        switch (ComboBox_M3.SelectedIndex)
                        {
                            // For mode 0, the title and the button list are shown and the stick
                            // list is collapsed.
                            case 0:
                                ComboBox_M3_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M3_ButtonMap.Visibility = Visibility.Visible;
                                ComboBox_M3_StickMap.Visibility = Visibility.Collapsed;
                                break;
                            // For mode 1, the same title stays visible, but the stick list
                            // replaces the button list. For example, picking index 1 shows
                            // ComboBox_M3_StickMap, and from then on only that list's handler can
                            // write.
                            case 1:
                                ComboBox_M3_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M3_ButtonMap.Visibility = Visibility.Collapsed;
                                ComboBox_M3_StickMap.Visibility = Visibility.Visible;
                                break;
                            // Indexes 2, 3 and 4 collapse the title and both lists, so neither
                            // sub-list handler passes its visibility check while one of these
                            // modes is selected.
                            case 2:
                                ComboBox_M3_ButtonMap_Title.Visibility = Visibility.Collapsed;
                                ComboBox_M3_ButtonMap.Visibility = Visibility.Collapsed;
                                ComboBox_M3_StickMap.Visibility = Visibility.Collapsed;
                                break;
                            case 3:
                                ComboBox_M3_ButtonMap_Title.Visibility = Visibility.Collapsed;
                                ComboBox_M3_ButtonMap.Visibility = Visibility.Collapsed;
                                ComboBox_M3_StickMap.Visibility = Visibility.Collapsed;
                                break;
                            case 4:
                                ComboBox_M3_ButtonMap_Title.Visibility = Visibility.Collapsed;
                                ComboBox_M3_ButtonMap.Visibility = Visibility.Collapsed;
                                ComboBox_M3_StickMap.Visibility = Visibility.Collapsed;
                                break;
                        }

                        // Writing happens only while GetReturn is false. When it is true, the
                        // visibility update above still applies but the device and profile are
                        // left untouched.
                        if (!DataCenter._MainWindow.Device_GamePad_GC300W.GetReturn)
                        {
                            // Runs before the profile's Mapping_M1 to Mapping_M4 are read on the
                            // next line, so any state it changes is what SetButtonsValue receives.
                            GetMappingUIValue();
                            // All four mappings are sent together, taken from the GamePad_Profile
                            // entry indexed by the current Profile, even though only M3 changed.
                            DataCenter._MainWindow.Device_GamePad_GC300W.SetButtonsValue(
                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1,
                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2,
                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3,
                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4);

                            // Save is called after the device write, so it runs only if
                            // SetButtonsValue did not throw.
                            DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // The function name, inner exception, source and message are joined into one
                // multi-line entry. The exception is swallowed here, so the UI keeps running after
                // a failure.
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "Function : " + "ComboBox_M3_SelectionChanged" + "\n" +
                    "\tInnerException : " + ex.InnerException + "\n" +
                    "\tSource : " + ex.Source + "\n" +
                    "\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Writes mappings when a stick target is picked for M3.
        /// </summary>
        private void ComboBox_M3_StickMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // All three conditions must hold: an item is selected, the stick list is
                    // visible (M3 mode 1), and GetReturn is false. The Visibility values are
                    // compared as their underlying enum numbers.
                    if (ComboBox_M3_StickMap.SelectedIndex != -1 && (byte)ComboBox_M3_StickMap.Visibility == (byte)Visibility.Visible && !DataCenter._MainWindow.Device_GamePad_GC300W.GetReturn)
                    {
                        GetMappingUIValue();
                        DataCenter._MainWindow.Device_GamePad_GC300W.SetButtonsValue(
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M1,
            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M2,
            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M3,
            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M4);
                        DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                    }
                    else
                    {
                        // This branch runs whenever any of the three conditions fails, so the
                        // logged text mentions index -1 even when the cause was visibility or
                        // GetReturn.
                        DataCenter._MainWindow.ProgramLogMessagePrint(
                        "ComboBox_M3_StickMap_SelectionChanged",
                        "ComboBox_M3_StickMap.SelectedIndex = -1");
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "Function : " + "ComboBox_M3_StickMap_SelectionChanged" + "\n" +
                    "\tInnerException : " + ex.InnerException + "\n" +
                    "\tSource : " + ex.Source + "\n" +
                    "\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Writes mappings when a button target is picked for M3. It follows the same path as the
        /// stick-map handler, but it is gated on the button list being visible, which means M3 mode
        /// 0.
        /// </summary>
        private void ComboBox_M3_ButtonMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // All three conditions must hold: an item is selected, the button list is
                    // visible, and GetReturn is false. The visibility check keeps a selection made
                    // on a hidden list from reaching the device.
                    if (ComboBox_M3_ButtonMap.SelectedIndex != -1 && (byte)ComboBox_M3_ButtonMap.Visibility == (byte)Visibility.Visible && !DataCenter._MainWindow.Device_GamePad_GC300W.GetReturn)
                    {
                        GetMappingUIValue();
                        DataCenter._MainWindow.Device_GamePad_GC300W.SetButtonsValue(
DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M1,
DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M2,
DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M3,
DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M4);
                        DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                    }
                    else
                    {
                        // Goes to the program log rather than the error log, with the handler name
                        // and a fixed message as its two arguments.
                        DataCenter._MainWindow.ProgramLogMessagePrint(
                        "ComboBox_M3_ButtonMap_SelectionChanged",
                        "ComboBox_M3_ButtonMap.SelectedIndex = -1");
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "Function : " + "ComboBox_M3_ButtonMap_SelectionChanged" + "\n" +
                    "\tInnerException : " + ex.InnerException + "\n" +
                    "\tSource : " + ex.Source + "\n" +
                    "\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// This is the M4 counterpart of ComboBox_M3_SelectionChanged. It uses the same
        /// index-to-visibility table applied to the M4 controls, and the same write path.
        /// </summary>
        private void ComboBox_M4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // Index -1 skips both the visibility update and the device write.
                    if (ComboBox_M4.SelectedIndex != -1 )
                    {
                        // For example, index 0 shows the M4 button list and index 1 shows the M4
                        // stick list. Indexes 2 to 4 hide the title and both lists.
                        switch (ComboBox_M4.SelectedIndex)
                        {
                            case 0:
                                ComboBox_M4_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M4_ButtonMap.Visibility = Visibility.Visible;
                                ComboBox_M4_StickMap.Visibility = Visibility.Collapsed;
                                break;
                            case 1:
                                ComboBox_M4_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M4_ButtonMap.Visibility = Visibility.Collapsed;
                                ComboBox_M4_StickMap.Visibility = Visibility.Visible;
                                break;
                            case 2:
                                ComboBox_M4_ButtonMap_Title.Visibility = Visibility.Collapsed;
                                ComboBox_M4_ButtonMap.Visibility = Visibility.Collapsed;
                                ComboBox_M4_StickMap.Visibility = Visibility.Collapsed;
                                break;
                            case 3:
                                ComboBox_M4_ButtonMap_Title.Visibility = Visibility.Collapsed;
                                ComboBox_M4_ButtonMap.Visibility = Visibility.Collapsed;
                                ComboBox_M4_StickMap.Visibility = Visibility.Collapsed;
                                break;
                            case 4:
                                ComboBox_M4_ButtonMap_Title.Visibility = Visibility.Collapsed;
                                ComboBox_M4_ButtonMap.Visibility = Visibility.Collapsed;
                                ComboBox_M4_StickMap.Visibility = Visibility.Collapsed;
                                break;
                        }

                        // The write path runs only while GetReturn is false. It re-sends all four
                        // mappings from the current profile and then saves.
                        if (!DataCenter._MainWindow.Device_GamePad_GC300W.GetReturn)
                        {
                            GetMappingUIValue();
                            DataCenter._MainWindow.Device_GamePad_GC300W.SetButtonsValue(
                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M1,
                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M2,
                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M3,
                            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_GC300W.Profile].Mapping_M4);

                            DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "Function : " + "ComboBox_M4_SelectionChanged" + "\n" +
                    "\tInnerException : " + ex.InnerException + "\n" +
                    "\tSource : " + ex.Source + "\n" +
                    "\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Writes mappings when a button target is picked for M4, but only while M4 is in mode 0,
        /// which is when this list is visible.
        /// </summary>
        private void ComboBox_M4_ButtonMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // The same three-part check is used as for M3: an item is selected, this list
                    // is visible, and GetReturn is false.
                    if (ComboBox_M4_ButtonMap.SelectedIndex != -1 && (byte)ComboBox_M4_ButtonMap.Visibility == (byte)Visibility.Visible && !DataCenter._MainWindow.Device_GamePad_GC300W.GetReturn)
                    {
                        GetMappingUIValue();
                        DataCenter._MainWindow.Device_GamePad_GC300W.SetButtonsValue(
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M1,
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M2,
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M3,
                DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M4);
                        DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                    }
                    else
                    {
                        // Unlike the M3 handlers, the rejected case here is sent to
                        // ErrorLogMessagePrint, using the two-argument form with the handler name
                        // and a fixed message.
                        DataCenter._MainWindow.ErrorLogMessagePrint(
                        "ComboBox_M4_ButtonMap_SelectionChanged",
                        "ComboBox_M4_ButtonMap.SelectedIndex = -1");
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "Function : " + "ComboBox_M4_ButtonMap_SelectionChanged" + "\n" +
                    "\tInnerException : " + ex.InnerException + "\n" +
                    "\tSource : " + ex.Source + "\n" +
                    "\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Writes mappings when a stick target is picked for M4, but only while M4 is in mode 1,
        /// which is when this list is visible.
        /// </summary>
        private void ComboBox_M4_StickMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // A hidden list, an empty selection or a true GetReturn all fall through to
                    // the log branch below without touching the device.
                    if (ComboBox_M4_StickMap.SelectedIndex != -1 && (byte)ComboBox_M4_StickMap.Visibility == (byte)Visibility.Visible && !DataCenter._MainWindow.Device_GamePad_GC300W.GetReturn)
                    {
                        GetMappingUIValue();
                        DataCenter._MainWindow.Device_GamePad_GC300W.SetButtonsValue(
                        DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M1,
            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M2,
            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M3,
            DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(DataCenter._MainWindow.Device_GamePad_GC300W.Profile)].Mapping_M4);
                        DataCenter._MainWindow.Device_GamePad_GC300W.Save();
                    }
                    else
                    {
                        // The same fixed message is logged for every rejected condition, not only
                        // for an empty selection.
                        DataCenter._MainWindow.ErrorLogMessagePrint(
                        "ComboBox_M4_StickMap_SelectionChanged",
                        "ComboBox_M4_StickMap.SelectedIndex = -1");
                    }
                });
            }
            catch (Exception ex)
            {
                // Exceptions from GetMappingUIValue, SetButtonsValue or Save all end up here,
                // because they are raised inside Dispatcher.Invoke.
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "Function : " + "ComboBox_M4_StickMap_SelectionChanged" + "\n" +
                    "\tInnerException : " + ex.InnerException + "\n" +
                    "\tSource : " + ex.Source + "\n" +
                    "\tMessage : " + ex.Message + "\n");
            }
        }
    }
}
