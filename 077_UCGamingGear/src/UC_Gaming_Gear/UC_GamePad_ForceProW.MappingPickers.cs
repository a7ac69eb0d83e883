/*
 * Handles selection changes on the M2, M3 and M4 mapping pickers of the wireless Force Pro gamepad
 * control and writes each change through to the device object reached via DataCenter._MainWindow.
 * Each handler runs its work through Dispatcher.Invoke and checks the picker's state. It then
 * calls GetMappingUIValue, passes the current profile's four mapping values to SetButtonsValue,
 * calls Save, and reports an action string built from the selected index to SendActionToSDK. The
 * M3 and M4 mode pickers first switch which sub-picker and title are shown, and they may give the
 * newly shown sub-picker a default selection, which fires that sub-picker's own handler. Every
 * handler skips writing while the device's GetReturn flag is set, and turns any exception into one
 * formatted error log entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_ForceProW.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_ForceProW : UserControl
    {
        /// <summary>
        /// Persists a new M2 button choice. It acts only when the picker has a selection, is
        /// visible and GetReturn is false, so a change made while the picker is hidden or while the
        /// flag is set is not written.
        /// </summary>
        private void ComboBox_M2_ButtonMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Dispatcher.Invoke runs the delegate synchronously on the control's UI thread, so
                // the ComboBox properties read below are accessed from the thread that owns them.
                Dispatcher.Invoke(() =>
                {
                    // All three conditions must hold. A -1 index means nothing is selected, and
                    // the visibility check ignores a picker that the mode picker has collapsed.
                    if ((ComboBox_M2_ButtonMap.SelectedIndex != -1) && (ComboBox_M2_ButtonMap.Visibility == Visibility.Visible) && (!DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn))
                    {
                        // GetMappingUIValue runs before the profile's Mapping fields are read, so
                        // it comes first in every persisting path of this file.
                        GetMappingUIValue();
                        // The profile entry is picked by casting the device's Profile value to int
                        // and indexing GamePad_Profile. All four Mapping fields are passed
                        // together, so the whole set is rewritten even though only M2 changed.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetButtonsValue
                            (
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2,
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4
                            );
                        // Save is called only after SetButtonsValue, so it follows the values just
                        // passed to the device.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        // The action name is the prefix plus the selected index as text. For
                        // example, index 3 gives "Gampad_FORCEPRO_Mapping_M2_Button_3".
                        DataCenter._MainWindow.SendActionToSDK(("Gampad_FORCEPRO_Mapping_M2_Button_") + ComboBox_M2_ButtonMap.SelectedIndex.ToString());
                    }
                    else
                    DataCenter._MainWindow.ProgramLogMessagePrint("ComboBox_M3_ButtonMap_SelectionChanged", "ComboBox_M2_ButtonMap.SelectedIndex = -1");
                });
            }
            catch (Exception ex)
            {
                // Builds a multi-line log entry. Concatenating a null InnerException yields an
                // empty string rather than throwing, so the entry is still produced.
                string _message = "Function : ComboBox_M2_ButtonMap_SelectionChanged" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message +
                    "\n";
                // The exception is logged and not rethrown, so a failed selection leaves the UI
                // running with the profile possibly unsaved.
                DataCenter._MainWindow.ErrorLogMessagePrint(_message);
            }
        }

        /// <summary>
        /// Persists a new M2 stick choice using the same guard-then-write sequence as the button
        /// picker.
        /// </summary>
        private void ComboBox_M2_StickMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(() =>
                {
                    // Reading the visibility here keeps a stick picker that is collapsed while
                    // button mode is active from writing anything.
                    if ((ComboBox_M2_StickMap.SelectedIndex != -1) && (ComboBox_M2_StickMap.Visibility == Visibility.Visible) && (!DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn))
                    {
                        GetMappingUIValue();
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetButtonsValue
                        (
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2,
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4
                        );
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        // With stick index 0, the string sent is
                        // "Gampad_FORCEPRO_Mapping_M2_Stick_0".
                        DataCenter._MainWindow.SendActionToSDK(("Gampad_FORCEPRO_Mapping_M2_Stick_") + ComboBox_M2_StickMap.SelectedIndex.ToString());
                    }
                    else
                        DataCenter._MainWindow.ProgramLogMessagePrint("ComboBox_M2_StickMap_SelectionChanged", "ComboBox_M2_StickMap.SelectedIndex = -1");
                });
            }
            catch (Exception ex)
            {
                // Uses the same message layout as the other handlers, differing only in the
                // function name.
                string _message = "Function : ComboBox_M2_StickMap_SelectionChanged" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message +
                    "\n";
                DataCenter._MainWindow.ErrorLogMessagePrint(_message);
            }
        }

        /// <summary>
        /// Switches the M3 slot between button mode (0), stick mode (1) and mode 2. It toggles
        /// which sub-picker and title are visible, then persists the mapping.
        /// </summary>
        private void ComboBox_M3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(() =>
                {
                    // A -1 index ends the handler without touching visibility, persisting or
                    // logging.
                    if (ComboBox_M3.SelectedIndex != -1)
                    {
                        // Where a title's Visibility is assigned twice within one case, the later
                        // assignment is the one that takes effect.
                        switch (ComboBox_M3.SelectedIndex)
                        {
                            // Button mode shows the button picker and its title and collapses the
                            // stick picker and its title.
                            case 0:
                                ComboBox_M3_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M3_ButtonMap.Visibility = Visibility.Visible;
                                ComboBox_M3_StickMap.Visibility = Visibility.Collapsed;
                                ComboBox_M3_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M3_StickMap_Title.Visibility = Visibility.Collapsed;
                                // The picker is made visible before it is given a default index.
                                // Setting SelectedIndex fires
                                // ComboBox_M3_ButtonMap_SelectionChanged, whose visibility check
                                // would otherwise reject the change.
                                if (ComboBox_M3_ButtonMap.SelectedIndex == -1)
                                    ComboBox_M3_ButtonMap.SelectedIndex = 0;
                                break;
                            // In stick mode, the button title is first set Visible and then
                            // Collapsed, so it ends up Collapsed while the stick picker and stick
                            // title are shown.
                            case 1:
                                ComboBox_M3_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M3_ButtonMap.Visibility = Visibility.Collapsed;
                                ComboBox_M3_StickMap.Visibility = Visibility.Visible;
                                ComboBox_M3_ButtonMap_Title.Visibility = Visibility.Collapsed;
                                ComboBox_M3_StickMap_Title.Visibility = Visibility.Visible;
                                // For the same reason as in button mode, the stick picker is
                                // already Visible when its default index 0 fires its own handler.
                                if (ComboBox_M3_StickMap.SelectedIndex == -1)
                                    ComboBox_M3_StickMap.SelectedIndex = 0;
                                break;
                            // Mode 2 shows no sub-picker. Hidden keeps an element's layout space
                            // while Collapsed frees it, so the hidden items still reserve room.
                            case 2:
                                ComboBox_M3_ButtonMap_Title.Visibility = Visibility.Hidden;
                                ComboBox_M3_ButtonMap.Visibility = Visibility.Collapsed;
                                ComboBox_M3_StickMap.Visibility = Visibility.Hidden;
                                ComboBox_M3_ButtonMap_Title.Visibility = Visibility.Hidden;
                                ComboBox_M3_StickMap_Title.Visibility = Visibility.Collapsed;
                                break;
                        }
                        // Unlike the sub-picker handlers, this path does not check visibility. An
                        // index outside 0 to 2 skips the switch but is still persisted.
                        if (!DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn)
                        {
                            // When a default index was just set above, the sub-picker's handler
                            // has already saved once, and this block writes and saves the full
                            // mapping again.
                            GetMappingUIValue();
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetButtonsValue
                               (
                               DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2,
                               DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4
                               );
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                            // Reports the mode itself. For example, mode 1 sends
                            // "Gampad_FORCEPRO_Mapping_M3_1".
                            DataCenter._MainWindow.SendActionToSDK(("Gampad_FORCEPRO_Mapping_M3_") + ComboBox_M3.SelectedIndex.ToString());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Error entry for the M3 mode handler, including exceptions raised by sub-picker
                // handlers fired from within it.
                string _message = "Function : ComboBox_M3_SelectionChanged" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message +
                    "\n";
                DataCenter._MainWindow.ErrorLogMessagePrint(_message);
            }
        }

        /// <summary>
        /// Persists a new M3 stick choice. It also runs when ComboBox_M3_SelectionChanged assigns
        /// the default index 0.
        /// </summary>
        private void ComboBox_M3_StickMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(() =>
                {
                    // This else branch is reached when any one of the three conditions fails, not
                    // only when nothing is selected.
                    if ((ComboBox_M3_StickMap.SelectedIndex != -1) && (ComboBox_M3_StickMap.Visibility == Visibility.Visible) && (!DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn))
                    {
                        GetMappingUIValue();
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetButtonsValue
                                (
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2,
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4
                                );
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        // With stick index 2, the string sent is
                        // "Gampad_FORCEPRO_Mapping_M3_Stick_2".
                        DataCenter._MainWindow.SendActionToSDK(("Gampad_FORCEPRO_Mapping_M3_Stick_") + ComboBox_M3_StickMap.SelectedIndex.ToString());
                    }
                    else
                        DataCenter._MainWindow.ProgramLogMessagePrint("ComboBox_M3_StickMap_SelectionChanged", "ComboBox_M3_StickMap.SelectedIndex = -1");
                });
            }
            catch (Exception ex)
            {
                // Same message layout as the other handlers, naming this function.
                string _message = "Function : ComboBox_M3_StickMap_SelectionChanged" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message +
                    "\n";
                DataCenter._MainWindow.ErrorLogMessagePrint(_message);
            }
        }

        /// <summary>
        /// Persists a new M3 button choice. On rejection, it logs which of two causes applied.
        /// </summary>
        private void ComboBox_M3_ButtonMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(() =>
                {
                    // While the mode picker is in stick mode or mode 2 this picker is collapsed,
                    // so selection changes on it are ignored.
                    if ((ComboBox_M3_ButtonMap.SelectedIndex != -1) && (ComboBox_M3_ButtonMap.Visibility == Visibility.Visible) && (!DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn))
                    {
                        GetMappingUIValue();
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetButtonsValue
                            (
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2,
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4
                            );
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        // With button index 4, the string sent is
                        // "Gampad_FORCEPRO_Mapping_M3_Button_4".
                        DataCenter._MainWindow.SendActionToSDK(("Gampad_FORCEPRO_Mapping_M3_Button_") + ComboBox_M3_ButtonMap.SelectedIndex.ToString());
                    }
                    else
                    {
                        // The GetReturn flag is checked first, so when it is set the log says so
                        // even if the picker is also hidden or empty.
                        if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn)
                            DataCenter._MainWindow.ProgramLogMessagePrint("ComboBox_M3_ButtonMap_SelectionChanged", "GetReturn");
                        else
                            DataCenter._MainWindow.ProgramLogMessagePrint("ComboBox_M3_ButtonMap_SelectionChanged", "ComboBox_M3_ButtonMap.SelectedIndex = -1");
                    }
                });
            }
            catch (Exception ex)
            {
                // Same message layout as the other handlers, naming this function.
                string _message = "Function : ComboBox_M3_ButtonMap_SelectionChanged" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message +
                    "\n";
                DataCenter._MainWindow.ErrorLogMessagePrint(_message);
            }
        }

        /// <summary>
        /// Switches the M4 slot between button mode (0), stick mode (1) and mode 2, then persists
        /// the mapping, in the same way as the M3 mode handler.
        /// </summary>
        private void ComboBox_M4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(() =>
                {
                    // A -1 index ends the handler without any change or log entry.
                    if (ComboBox_M4.SelectedIndex != -1)
                    {
                        switch (ComboBox_M4.SelectedIndex)
                        {
                            // Button mode mirrors M3. The sub-picker is shown before any default
                            // index is set, so its own handler accepts the selection.
                            case 0:
                                ComboBox_M4_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M4_ButtonMap.Visibility = Visibility.Visible;
                                ComboBox_M4_StickMap.Visibility = Visibility.Collapsed;
                                ComboBox_M4_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M4_StickMap_Title.Visibility = Visibility.Collapsed;
                                if (ComboBox_M4_ButtonMap.SelectedIndex == -1)
                                    ComboBox_M4_ButtonMap.SelectedIndex = 0;
                                break;
                            // In stick mode, the later assignment leaves the button title
                            // Collapsed while the stick picker and its title are shown.
                            case 1:
                                ComboBox_M4_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M4_ButtonMap.Visibility = Visibility.Collapsed;
                                ComboBox_M4_StickMap.Visibility = Visibility.Visible;
                                ComboBox_M4_ButtonMap_Title.Visibility = Visibility.Collapsed;
                                ComboBox_M4_StickMap_Title.Visibility = Visibility.Visible;
                                if (ComboBox_M4_StickMap.SelectedIndex == -1)
                                    ComboBox_M4_StickMap.SelectedIndex = 0;
                                break;
                            // Mode 2 collapses both sub-pickers and the stick title. The button
                            // title ends Hidden because its last assignment wins, so it keeps its
                            // layout space.
                            case 2:
                                ComboBox_M4_ButtonMap_Title.Visibility = Visibility.Collapsed;
                                ComboBox_M4_ButtonMap.Visibility = Visibility.Collapsed;
                                ComboBox_M4_StickMap.Visibility = Visibility.Collapsed;
                                ComboBox_M4_ButtonMap_Title.Visibility = Visibility.Hidden;
                                ComboBox_M4_StickMap_Title.Visibility = Visibility.Collapsed;
                                break;
                        }
                        // Persisting depends only on GetReturn here, so a selection change made
                        // while the flag is set only updates visibility.
                        if (!DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn)
                        {
                            GetMappingUIValue();
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetButtonsValue
                                (
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2,
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4
                                );
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                            // The prefix has no separator before the index. Mode 2, for example,
                            // sends "Gampad_FORCEPRO_Mapping_M42".
                            DataCenter._MainWindow.SendActionToSDK(("Gampad_FORCEPRO_Mapping_M4") + ComboBox_M4.SelectedIndex.ToString());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Same message layout as the other handlers, naming this function.
                string _message = "Function : ComboBox_M4_SelectionChanged" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message +
                    "\n";
                DataCenter._MainWindow.ErrorLogMessagePrint(_message);
            }
        }

        /// <summary>
        /// Persists a new M4 button choice. It also runs when the mode handler assigns the default
        /// index 0.
        /// </summary>
        private void ComboBox_M4_ButtonMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(() =>
                {
                    // The picker must be visible, selected and not blocked by GetReturn. Otherwise
                    // the error log receives the function name and a message.
                    if ((ComboBox_M4_ButtonMap.SelectedIndex != -1) && (ComboBox_M4_ButtonMap.Visibility == Visibility.Visible) && (!DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn))
                    {
                        GetMappingUIValue();
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetButtonsValue
                        (
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2,
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4
                        );
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        // With button index 1, the string sent is
                        // "Gampad_FORCEPRO_Mapping_M4_Button_1".
                        DataCenter._MainWindow.SendActionToSDK(("Gampad_FORCEPRO_Mapping_M4_Button_") + ComboBox_M4_ButtonMap.SelectedIndex.ToString());
                    }
                    else
                        DataCenter._MainWindow.ErrorLogMessagePrint("ComboBox_M4_ButtonMap_SelectionChanged", "ComboBox_M4_ButtonMap.SelectedIndex = -1");
                });
            }
            catch (Exception ex)
            {
                // Same message layout as the other handlers, naming this function.
                string _message = "Function : ComboBox_M4_ButtonMap_SelectionChanged" +
                          "\n\tInnerException : " + ex.InnerException +
                          "\n\tSource : " + ex.Source +
                          "\n\tMessage : " + ex.Message +
                          "\n";
                DataCenter._MainWindow.ErrorLogMessagePrint(_message);
            }

        }

        /// <summary>
        /// Persists a new M4 stick choice using the same guard, write, save and report sequence.
        /// </summary>
        private void ComboBox_M4_StickMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(() =>
                {
                    // A stick picker collapsed by button mode or mode 2 fails this check, so no
                    // write occurs.
                    if ((ComboBox_M4_StickMap.SelectedIndex != -1) && (ComboBox_M4_StickMap.Visibility == Visibility.Visible) && (!DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn))
                    {
                        GetMappingUIValue();
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetButtonsValue
                        (
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2,
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3, DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4
                        );
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        // With stick index 0, the string sent is
                        // "Gampad_FORCEPRO_Mapping_M4_Stick_0".
                        DataCenter._MainWindow.SendActionToSDK(("Gampad_FORCEPRO_Mapping_M4_Stick_") + ComboBox_M4_StickMap.SelectedIndex.ToString());
                    }
                    else
                        DataCenter._MainWindow.ErrorLogMessagePrint("ComboBox_M4_StickMap_SelectionChanged", "ComboBox_M4_StickMap.SelectedIndex = -1");
                });
            }
            catch (Exception ex)
            {
                // Same message layout as the other handlers, naming this function.
                string _message = "Function : ComboBox_M4_StickMap_SelectionChanged" +
                          "\n\tInnerException : " + ex.InnerException +
                          "\n\tSource : " + ex.Source +
                          "\n\tMessage : " + ex.Message +
                          "\n";
                // As in every handler here, the exception is logged and swallowed so the selection
                // event does not propagate it.
                DataCenter._MainWindow.ErrorLogMessagePrint(_message);
            }
        }
    }
}
