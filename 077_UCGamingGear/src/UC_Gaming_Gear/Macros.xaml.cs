/*
 * Code-behind for a WPF view that edits two controller macro slots, M1 and M2. Each slot keeps its
 * steps in a list on the view model (macroKeySteps or macroKeySteps_M2) and mirrors them as rows
 * in its own list view. Those lists are filled by importing a file through CryptorEngine and JSON,
 * or by recording on a background thread that runs ViewModel.StartRecord. They are written to the
 * profile by Apply, or reset by Clear and Default. The M1 and M2 handlers are parallel copies that
 * share one recording thread field, and each recording handler disables the other slot's record
 * checkbox while it runs. The rest of the file keeps loop-count input numeric, draws a custom
 * caret and passes mouse-wheel scrolling from inner viewers to outer ones.
 */
using static UC_Gaming_Gear.ControlProfile;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using UC_Gaming_Gear.PELRAVELGamePadModels;


namespace UC_Gaming_Gear
{
    public partial class Macros : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Serves as the DataContext for the XAML bindings and holds both step lists, the key-name
        /// maps and the profile and proxy used to save it.
        /// </summary>
        public MacroViewModel ViewModel { get; set; }
        /// <summary>
        /// One thread field serves both slots; each record handler replaces whatever thread is
        /// stored here, and the unchecked handlers stop it and set the field back to null.
        /// </summary>
        Thread thread_XInput;
        public bool MacroUnSave = false;
        public bool IsSettingMacro = false;

        /// <summary>
        /// Sets the DataContext right after InitializeComponent, so the bindings declared in XAML
        /// resolve against this view model instance.
        /// </summary>
        public Macros()
        {
            InitializeComponent();
            ViewModel = new MacroViewModel();
            this.DataContext = ViewModel;
        }
        #region M1

        /// <summary>
        /// Reads the chosen file as UTF-8 text and passes it through CryptorEngine.Decrypt. It then
        /// deserializes the result as a list of MacroStepInfo. Only a non-null, non-empty list
        /// replaces the M1 steps and rebuilds the list view; otherwise the existing steps stay as
        /// they were and an error pop-up is shown.
        /// </summary>
        private void Button_Macro_Import_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();          

                if (dlg.ShowDialog() == true)
                {
                    using (FileStream fileStream = File.OpenRead(dlg.FileName))
                    {
                        // The buffer is sized to the whole file, so the entire file is taken in a
                        // single read.
                        byte[] readBuffer = new byte[fileStream.Length];
                        fileStream.Read(readBuffer, 0, readBuffer.Length);

                        string content = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(readBuffer, 0, readBuffer.Length), true);

                        var decrypContent = JsonConvert.DeserializeObject<List<MacroProfile.MacroStepInfo>>(content);

                        if (decrypContent != null && decrypContent.Count > 0)
                        {
                            ViewModel.macroKeySteps = decrypContent;
                            M1_Macro_ListView.Items.Clear();

                            // The rows are rebuilt from the deserialized list in its own order, so
                            // the step numbers shown always match the list positions.
                            for (int i = 0; i < decrypContent.Count; i++)
                            {
                                // Reverse lookup: XInputKeyMaps maps a key to a stored name, so
                                // the loop finds the key whose value equals the step's KeyName. It
                                // then uses that key in XInputKeyMaps_Show to get the display
                                // text. If no entry matches, tmpkey keeps its initial value.
                                object tmpkey = "";
                                foreach (object key in ViewModel.XInputKeyMaps.Keys)
                                {
                                    if (ViewModel.XInputKeyMaps[key] == decrypContent[i].KeyName)
                                    {
                                        tmpkey = key;
                                        break;
                                    }
                                }
                                // The display number is one-based, so the third step (i = 2) is
                                // shown as step 3.
                                ViewModel.AddStepDisplay("M1", i + 1, ViewModel.XInputKeyMaps_Show[tmpkey], decrypContent[i].HoldDurationInMs, decrypContent[i].DelayInMs, false);
                            }
                        }
                        else
                        {
                            // Reached for a file that decrypts and parses to null or to an empty
                            // list; the previous steps and rows are left untouched.
                            DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        }
                    }

                    // The enabled state is recomputed from the rows actually shown. After a
                    // rejected file, the controls therefore still reflect the steps that were
                    // already there.
                    if (M1_Macro_ListView.Items.Count > 0)
                    {
                        M1_NoMacro_Cover.Visibility = Visibility.Hidden;
                        M1_RadioButton_SingleClick.IsEnabled = true;
                        M1_RadioButton_LongPress.IsEnabled = true;
                        M1_RadioButton_LoopTime.IsEnabled = true;

                        M1_Button_Macro_Export.IsEnabled = true;
                        M1_Button_Macro_Clear.IsEnabled = true;

                        // The chained assignment gives the long-press hint and the loop-time label
                        // the same style in one statement.
                        M1_RadioButton_LongPress_Hint.Style = M1_TextBlock_LoopTime_Time.Style = TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_nor") as Style;
                    }
                    else
                    {
                        M1_NoMacro_Cover.Visibility = Visibility.Visible;
                        M1_RadioButton_SingleClick.IsEnabled = false;
                        M1_RadioButton_LongPress.IsEnabled = false;
                        M1_RadioButton_LoopTime.IsEnabled = false;

                        M1_Button_Macro_Export.IsEnabled = false;
                        M1_Button_Macro_Clear.IsEnabled = false;

                        M1_RadioButton_LongPress_Hint.Style = M1_TextBlock_LoopTime_Time.Style = TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_Disable") as Style;
                    }

                    // Sent after any confirmed dialog, including one whose data was rejected in
                    // the branch above.
                    DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M1_ImportMacro");
                }
            }
            catch (Exception ex)
            {
                // File, decryption and JSON errors all end here and produce the same data-error
                // pop-up as an empty result.
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_Macro_Import_Click", ex);
                DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Serializes the M1 steps to indented JSON, passes the text through CryptorEngine.Encrypt
        /// and writes it to the chosen file. The output matches the format the import handler reads
        /// back.
        /// </summary>
        private void Button_Macro_Export_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

                dlg.FileName = "Macro";
                // The JSON is built before the dialog opens, so the file holds whatever the list
                // contained at the moment of the click.
                string json = JsonConvert.SerializeObject(ViewModel.macroKeySteps, Formatting.Indented); 

                dlg.DefaultExt = ".txt";
                dlg.Filter = "Text documents (.txt)|*.txt";

                if (dlg.ShowDialog() == true)
                {
                    // The attributes are reset to Normal first because File.Delete fails on a
                    // read-only file.
                    if (File.Exists(dlg.FileName))
                    {
                        File.SetAttributes(dlg.FileName, FileAttributes.Normal);
                        File.Delete(dlg.FileName);
                    }

                    // File.WriteAllText writes UTF-8 by default, which matches the UTF-8 decoding
                    // done on import.
                    File.WriteAllText(dlg.FileName, CryptorEngine.Encrypt(json, true));


                    DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M1_ExportMacro");
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_Macro_Export_Click", ex);
            }

        }

        #endregion
        #region M2
        /// <summary>
        /// Same flow as the M1 import, but it fills macroKeySteps_M2 and the M2 list view and
        /// toggles the M2 controls.
        /// </summary>
        private void Button_Macro_M2_Import_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

                if (dlg.ShowDialog() == true)
                {
                    using (FileStream fileStream = File.OpenRead(dlg.FileName))
                    {
                        byte[] readBuffer = new byte[fileStream.Length];
                        fileStream.Read(readBuffer, 0, readBuffer.Length);

                        string content = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(readBuffer, 0, readBuffer.Length), true);

                        var decrypContent = JsonConvert.DeserializeObject<List<MacroProfile.MacroStepInfo>>(content);

                        // A null or empty result leaves the existing M2 steps and rows in place
                        // and only shows the error pop-up.
                        if (decrypContent != null && decrypContent.Count > 0)
                        {
                            ViewModel.macroKeySteps_M2 = decrypContent;
                            M2_Macro_ListView.Items.Clear();

                            for (int i = 0; i < decrypContent.Count; i++)
                            {
                                object tmpkey = "";
                                foreach (object key in ViewModel.XInputKeyMaps.Keys)
                                {
                                    if (ViewModel.XInputKeyMaps[key] == decrypContent[i].KeyName)
                                    {
                                        tmpkey = key;
                                        break;
                                    }
                                }
                                ViewModel.AddStepDisplay("M2", i + 1, ViewModel.XInputKeyMaps_Show[tmpkey], decrypContent[i].HoldDurationInMs, decrypContent[i].DelayInMs, false);
                            }
                        }
                        else
                        {
                            DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        }
                    }

                    // As with M1, the control state follows the rows left in the M2 list view
                    // after the import attempt.
                    if (M2_Macro_ListView.Items.Count > 0)
                    {
                        M2_NoMacro_Cover.Visibility = Visibility.Hidden;
                        M2_RadioButton_SingleClick.IsEnabled = true;
                        M2_RadioButton_LongPress.IsEnabled = true;
                        M2_RadioButton_LoopTime.IsEnabled = true;

                        M2_Button_Macro_Export.IsEnabled = true;
                        M2_Button_Macro_Clear.IsEnabled = true;

                        M2_RadioButton_LongPress_Hint.Style = M2_TextBlock_LoopTime_Time.Style = TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_nor") as Style;
                    }
                    else
                    {
                        M2_NoMacro_Cover.Visibility = Visibility.Visible;
                        M2_RadioButton_SingleClick.IsEnabled = false;
                        M2_RadioButton_LongPress.IsEnabled = false;
                        M2_RadioButton_LoopTime.IsEnabled = false;

                        M2_Button_Macro_Export.IsEnabled = false;
                        M2_Button_Macro_Clear.IsEnabled = false;

                        M2_RadioButton_LongPress_Hint.Style = M2_TextBlock_LoopTime_Time.Style = TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_Disable") as Style;
                    }

                    DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M1_ImportMacro");
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_Macro_M2_Import_Click", ex);
            }
        }
        /// <summary>
        /// Same flow as the M1 export, applied to macroKeySteps_M2.
        /// </summary>
        private void Button_Macro_M2_Export_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

                dlg.FileName = "Macro";
                string json = JsonConvert.SerializeObject(ViewModel.macroKeySteps_M2, Formatting.Indented);

                dlg.DefaultExt = ".txt";
                dlg.Filter = "Text documents (.txt)|*.txt";

                if (dlg.ShowDialog() == true)
                {
                    if (File.Exists(dlg.FileName))
                    {
                        File.SetAttributes(dlg.FileName, FileAttributes.Normal);
                        File.Delete(dlg.FileName);
                    }

                    File.WriteAllText(dlg.FileName, CryptorEngine.Encrypt(json, true));


                    DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M2_ExportMacro");
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_Macro_M2_Export_Click", ex);
            }
        }
        #endregion


        /// <summary>
        /// Starts a fresh M1 recording. It covers the rest of the page with DisableCover and locks
        /// the M2 record checkbox so both slots cannot record at once. It then empties the M1 steps
        /// and rows, raises the global recording flag and starts StartRecord on a new high-priority
        /// thread.
        /// </summary>
        private void M1_CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                DisableCover.Visibility = Visibility.Visible;
                M1_NoMacro_Cover.Visibility = Visibility.Hidden;
                M2_CheckBox_MacroRecord.IsEnabled = false;

                // A capacity of 32 only presizes the list; it does not cap how many steps can be
                // recorded.
                ViewModel.macroKeySteps = new List<MacroProfile.MacroStepInfo>(32);
                M1_Macro_ListView.Items.Clear();
                DataCenter.GC300_isRecording = true;
                // Both branches end the same way. The else branch first aborts a thread that is
                // still running, so two recorders never share this field.
                if (thread_XInput == null)
                {
                    thread_XInput = new Thread(new ParameterizedThreadStart(ViewModel.StartRecord));
                    thread_XInput.Priority = ThreadPriority.Highest;
                    // The string passed to Start arrives as the object parameter of StartRecord
                    // and tells it which slot to fill.
                    thread_XInput.Start("M1");
                }
                else
                {
                    if (thread_XInput.IsAlive)
                        thread_XInput.Abort();
                    thread_XInput = new Thread(new ParameterizedThreadStart(ViewModel.StartRecord));
                    thread_XInput.Priority = ThreadPriority.Highest;
                    thread_XInput.Start("M1");
                }
                

                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M1_Record");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M1_CheckBox_MacroRecord_Checked", ex);
            }
        }
        /// <summary>
        /// Ends an M1 recording by removing the cover, unlocking the M2 checkbox, aborting the
        /// recorder and clearing the field. The M1 controls are then enabled or disabled depending
        /// on whether any rows were recorded.
        /// </summary>
        private void M1_CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                DisableCover.Visibility = Visibility.Hidden;

                M2_CheckBox_MacroRecord.IsEnabled = true;

                // Depends on the Checked handler having created the thread; if the field is null
                // here, the dereference throws and is only logged by the catch below.
                if (thread_XInput.IsAlive)
                    thread_XInput.Abort();
                thread_XInput = null;

                // The decision is based on the rows shown in the list view, not on the step list
                // itself.
                if (M1_Macro_ListView.Items.Count > 0)
                {
                    M1_RadioButton_SingleClick.IsEnabled = true;
                    M1_RadioButton_LongPress.IsEnabled = true;
                    M1_RadioButton_LoopTime.IsEnabled = true;
                    M1_Button_Macro_Import.IsEnabled = true;
                    M1_Button_Macro_Export.IsEnabled = true;
                    M1_Button_Macro_Clear.IsEnabled = true;
                    M1_RadioButton_LongPress_Hint.Style = M1_TextBlock_LoopTime_Time.Style = TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_nor") as Style;

                }
                else
                {
                    M1_NoMacro_Cover.Visibility = Visibility.Visible;
                    M1_RadioButton_SingleClick.IsEnabled = false;
                    M1_RadioButton_LongPress.IsEnabled = false;
                    M1_RadioButton_LoopTime.IsEnabled = false;
                    M1_Button_Macro_Import.IsEnabled = false;
                    M1_Button_Macro_Export.IsEnabled = false;
                    M1_Button_Macro_Clear.IsEnabled = false;
                    M1_RadioButton_LongPress_Hint.Style = M1_TextBlock_LoopTime_Time.Style = TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_Disable") as Style;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M1_CheckBox_MacroRecord_Unchecked", ex);
            }
        }
        /// <summary>
        /// M2 counterpart of the M1 record start; it locks the M1 checkbox and fills
        /// macroKeySteps_M2.
        /// </summary>
        private void M2_CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                DisableCover.Visibility = Visibility.Visible;
                M2_NoMacro_Cover.Visibility = Visibility.Hidden;
                M1_CheckBox_MacroRecord.IsEnabled = false;

                ViewModel.macroKeySteps_M2 = new List<MacroProfile.MacroStepInfo>(32);
                M2_Macro_ListView.Items.Clear();
                DataCenter.GC300_isRecording = true;
                // As in the M1 handler, an older live recorder is aborted before the field is
                // replaced.
                if (thread_XInput == null)
                {
                    thread_XInput = new Thread(new ParameterizedThreadStart(ViewModel.StartRecord));
                    thread_XInput.Priority = ThreadPriority.Highest;
                    thread_XInput.Start("M2");
                }
                else
                {
                    if (thread_XInput.IsAlive)
                        thread_XInput.Abort();
                    thread_XInput = new Thread(new ParameterizedThreadStart(ViewModel.StartRecord));
                    thread_XInput.Priority = ThreadPriority.Highest;
                    thread_XInput.Start("M2");
                }

                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M2_Record");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M2_CheckBox_MacroRecord_Checked", ex);
            }
        }
        /// <summary>
        /// M2 counterpart of the M1 stop. It aborts the shared recorder and sets the M2 controls
        /// from the number of recorded rows.
        /// </summary>
        private void M2_CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                DisableCover.Visibility = Visibility.Hidden;
                M1_CheckBox_MacroRecord.IsEnabled = true;

                if (thread_XInput.IsAlive)
                    thread_XInput.Abort();
                thread_XInput = null;

                if (M2_Macro_ListView.Items.Count > 0)
                {
                    M2_RadioButton_SingleClick.IsEnabled = true;
                    M2_RadioButton_LongPress.IsEnabled = true;
                    M2_RadioButton_LoopTime.IsEnabled = true;
                    M2_Button_Macro_Export.IsEnabled = true;
                    M2_Button_Macro_Clear.IsEnabled = true;
                    M2_RadioButton_LongPress_Hint.Style = M2_TextBlock_LoopTime_Time.Style = TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_nor") as Style;

                }
                else
                {
                    M2_NoMacro_Cover.Visibility = Visibility.Visible;
                    M2_RadioButton_SingleClick.IsEnabled = false;
                    M2_RadioButton_LongPress.IsEnabled = false;
                    M2_RadioButton_LoopTime.IsEnabled = false;
                    M2_Button_Macro_Export.IsEnabled = false;
                    M2_Button_Macro_Clear.IsEnabled = false;
                    M2_RadioButton_LongPress_Hint.Style = M2_TextBlock_LoopTime_Time.Style = TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_Disable") as Style;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M2_CheckBox_MacroRecord_Unchecked", ex);
            }
        }

        /// <summary>
        /// Writes both slots to the device profile in turn and then saves once. A slot with steps
        /// is set with a play-mode byte from its selected radio button, and a slot with no steps is
        /// cleared. If no radio button is checked for a non-empty slot, that slot is left
        /// unchanged.
        /// </summary>
        private void Macro_Apply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Raised for the duration of the apply so that other code can tell a macro write
                // is in progress. It is lowered again when the apply ends, even after an exception.
                IsSettingMacro = true;
                if (ViewModel.macroKeySteps != null && ViewModel.macroKeySteps.Count > 0)
                {
                    if (M1_RadioButton_SingleClick.IsChecked == true)
                    {
                        // Play-mode byte 1 is passed for single click.
                        ViewModel.SetM1Macro(1);
                    }
                    else if (M1_RadioButton_LongPress.IsChecked == true)
                    {
                        // Play-mode byte 255 is passed for long press.
                        ViewModel.SetM1Macro(255);
                    }
                    else if (M1_RadioButton_LoopTime.IsChecked == true)
                    {
                        // The loop count is converted to int and then to byte. For example, "5"
                        // becomes 5, while "300" throws OverflowException in Convert.ToByte. That
                        // exception skips M2 and the save and shows the data-error pop-up.
                        ViewModel.SetM1Macro(Convert.ToByte(Convert.ToInt32(M1_TextBox_LoopTime.Text)));
                    }
                }
                else{
                    // An empty or null step list means the slot is cleared on the profile rather
                    // than left with old steps.
                    ViewModel.ClearM1Macro();
                }


                if (ViewModel.macroKeySteps_M2 != null && ViewModel.macroKeySteps_M2.Count > 0)
                {
                    if (M2_RadioButton_SingleClick.IsChecked == true)
                    {
                        ViewModel.SetM2Macro(1);
                    }
                    else if (M2_RadioButton_LongPress.IsChecked == true)
                    {
                        ViewModel.SetM2Macro(255);
                    }
                    else if (M2_RadioButton_LoopTime.IsChecked == true)
                    {
                        ViewModel.SetM2Macro(Convert.ToByte(Convert.ToInt32(M2_TextBox_LoopTime.Text)));
                    }
                }
                else
                {
                    ViewModel.ClearM2Macro();
                }

                // Saving comes after both slots are set, so any exception above leaves the profile
                // unsaved.
                ViewModel.Proxy.SaveProfile();
                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_Apply");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Macro_Apply_Click", ex);
                DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
            }
            finally
            {
                IsSettingMacro = false;
            }
        }

        /// <summary>
        /// Keeps each row's own Selected flag in step with the list view. Every row is reset first,
        /// and then the selected one is marked. SelectedIndex is -1 when nothing is selected, so in
        /// that case every row stays unmarked.
        /// </summary>
        private void M2_Macro_ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The foreach cast assumes that every item is a UC_MacroStep; any other item type
                // throws and is logged.
                foreach (UC_MacroStep item in M2_Macro_ListView.Items)
                {
                    item.Selected = false;
                }
                if (M2_Macro_ListView.SelectedIndex >= 0)
                {
                    ((UC_MacroStep)M2_Macro_ListView.SelectedItem).Selected = true;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M2_Macro_ListView_SelectionChanged", ex);
            }
        }

        /// <summary>
        /// M1 counterpart of the M2 selection sync, with the same reset-then-mark order.
        /// </summary>
        private void M1_Macro_ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                foreach (UC_MacroStep item in M1_Macro_ListView.Items)
                {
                    item.Selected = false;
                }

                if (M1_Macro_ListView.SelectedIndex >= 0)
                {
                    ((UC_MacroStep)M1_Macro_ListView.SelectedItem).Selected = true;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M1_Macro_ListView_SelectionChanged", ex);
            }
        }


        /// <summary>
        /// Resets the M1 slot on the profile (Index 1, no active steps) and saves it through both
        /// the proxy and the entry's SaveCommand. Only after that does it empty the UI and the step
        /// list. If a save throws, the rows and steps stay on screen.
        /// </summary>
        private void M1_Button_Macro_Clear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ViewModel.Profile.M1.BasicKeyProfile.Index = 1;
                ViewModel.Profile.M1.MacroKeyProfile.ActiveStepCount = 0;
                ViewModel.Proxy.SaveProfile();
                DataCenter._GC300W.entry.SaveCommand.Execute(null);

                M1_Macro_ListView.Items.Clear();
                ViewModel.macroKeySteps.Clear();

                // Reloads the mapping page's view model so it shows the reset M1 assignment.
                DataCenter._GC300W.GC300W_Mapping.ViewModel.Proxy_OnProfileLoaded();

                M1_NoMacro_Cover.Visibility = Visibility.Visible;
                M1_RadioButton_SingleClick.IsEnabled = false;
                M1_RadioButton_LongPress.IsEnabled = false;
                M1_RadioButton_LoopTime.IsEnabled = false;
                M1_Button_Macro_Export.IsEnabled = false;
                M1_Button_Macro_Clear.IsEnabled = false;
                M1_RadioButton_LongPress_Hint.Style = M1_TextBlock_LoopTime_Time.Style = TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_Disable") as Style;

                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M1_Clear");

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M1_Button_Macro_Clear_Click", ex);
            }
        }

        /// <summary>
        /// M2 counterpart of the clear: it performs the same profile reset and saves, then empties
        /// the UI and refreshes the mapping page.
        /// </summary>
        private void M2_Button_Macro_Clear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ViewModel.Profile.M2.BasicKeyProfile.Index = 1;
                ViewModel.Profile.M2.MacroKeyProfile.ActiveStepCount = 0;
                ViewModel.Proxy.SaveProfile();
                DataCenter._GC300W.entry.SaveCommand.Execute(null);

                M2_Macro_ListView.Items.Clear();
                ViewModel.macroKeySteps_M2.Clear();

                DataCenter._GC300W.GC300W_Mapping.ViewModel.Proxy_OnProfileLoaded();

                M2_NoMacro_Cover.Visibility = Visibility.Visible;
                M2_RadioButton_SingleClick.IsEnabled = false;
                M2_RadioButton_LongPress.IsEnabled = false;
                M2_RadioButton_LoopTime.IsEnabled = false;
                M2_Button_Macro_Export.IsEnabled = false;
                M2_Button_Macro_Clear.IsEnabled = false;
                M2_RadioButton_LongPress_Hint.Style = M2_TextBlock_LoopTime_Time.Style = TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_Disable") as Style;

                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_M2_Clear");
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M2_Button_Macro_Clear_Click", ex);
            }
        }

        /// <summary>
        /// Restores both slots in four independent stages. Each of the first three has its own try,
        /// so a failure in one does not stop the next.
        /// </summary>
        private void Button_Macro_Default_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The profile is reloaded first, so the reset is applied to the stored state and
                // not to unsaved edits.
                ViewModel.Proxy.LoadProfile();
                ViewModel.Profile.M1.MacroKeyProfile.ActiveStepCount = 0;
                ViewModel.Profile.M1.BasicKeyProfile.Index = 1;
                ViewModel.Profile.M2.MacroKeyProfile.ActiveStepCount = 0;
                ViewModel.Profile.M2.BasicKeyProfile.Index = 1;
                ViewModel.Proxy.SaveProfile();
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_Macro_Default_Click_SetDevice", ex);
            }

            try
            {
                M1_Macro_ListView.Items.Clear();
                // Null checks are needed because a step list may not exist yet if nothing was
                // imported or recorded.
                if (ViewModel.macroKeySteps != null)
                    ViewModel.macroKeySteps.Clear();
                M1_NoMacro_Cover.Visibility = Visibility.Visible;
                M1_RadioButton_SingleClick.IsEnabled = false;
                M1_RadioButton_LongPress.IsEnabled = false;
                M1_RadioButton_LoopTime.IsEnabled = false;
                M1_Button_Macro_Export.IsEnabled = false;
                M1_Button_Macro_Clear.IsEnabled = false;
                M1_RadioButton_LongPress_Hint.Style = M1_TextBlock_LoopTime_Time.Style = TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_Disable") as Style;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_Macro_Default_Click_M1", ex);
            }

            try
            {
                M2_Macro_ListView.Items.Clear();
                if (ViewModel.macroKeySteps_M2 != null)
                    ViewModel.macroKeySteps_M2.Clear();
                M2_NoMacro_Cover.Visibility = Visibility.Visible;
                M2_RadioButton_SingleClick.IsEnabled = false;
                M2_RadioButton_LongPress.IsEnabled = false;
                M2_RadioButton_LoopTime.IsEnabled = false;
                M2_Button_Macro_Export.IsEnabled = false;
                M2_Button_Macro_Clear.IsEnabled = false;
                M2_RadioButton_LongPress_Hint.Style = M2_TextBlock_LoopTime_Time.Style = TryFindResource("Gaming_Style_TextBlock_24_Radiobutton_Disable") as Style;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_Macro_Default_Click_M2", ex);
            }

            try
            {
                // Updates the mapping page to match the loaded profile. A mapped key selects entry
                // 0 and looks up the key's index in the key combo, while "NC" selects entry 2.
                // Errors in this block are swallowed.
                if (ViewModel.Profile.M1.BasicKeyProfile.MapKeyName !="NC")
                {
                    DataCenter._GC300W.GC300W_Mapping.ComboBox_M1.SelectedIndex = 0;
                    DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M1.SelectedIndex = DataCenter._GC300W.GC300W_Mapping.ViewModel.GetSelectIndex(ViewModel.Profile.M1.BasicKeyProfile.MapKeyName);
                }
                else
                {
                    DataCenter._GC300W.GC300W_Mapping.ComboBox_M1.SelectedIndex = 2;
                }

                if (ViewModel.Profile.M2.BasicKeyProfile.MapKeyName != "NC")
                {
                    DataCenter._GC300W.GC300W_Mapping.ComboBox_M2.SelectedIndex = 0;
                    DataCenter._GC300W.GC300W_Mapping.ComboBox_Key_M2.SelectedIndex = DataCenter._GC300W.GC300W_Mapping.ViewModel.GetSelectIndex(ViewModel.Profile.M2.BasicKeyProfile.MapKeyName);
                }
                else
                {
                    DataCenter._GC300W.GC300W_Mapping.ComboBox_M2.SelectedIndex = 2;
                }
            }
            catch
            {

            }
            // Outside every try, so the action is sent even when all earlier stages failed.
            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Macro_Default");
        }

        

        /// <summary>
        /// Scrolls the enclosing M1 scroll viewer by a third of the wheel delta and marks the event
        /// handled, so the list view does not scroll itself. Integer division applies: a delta of
        /// +120 (wheel up) lowers the offset by 40.
        /// </summary>
        private void M1_Macro_ListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                if (!e.Handled)
                {
                    if (M1_MacroListScrollView != null)
                    {
                        M1_MacroListScrollView.ScrollToVerticalOffset(M1_MacroListScrollView.VerticalOffset - e.Delta / 3);
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M1_Macro_ListView_PreviewMouseWheel", ex);
            }
        }

        /// <summary>
        /// M2 counterpart of the wheel handler, with the same one-third step.
        /// </summary>
        private void M2_Macro_ListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                if (!e.Handled)
                {
                    if (M2_MacroListScrollView != null)
                    {
                        M2_MacroListScrollView.ScrollToVerticalOffset(M2_MacroListScrollView.VerticalOffset - e.Delta / 3);
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("M2_Macro_ListView_PreviewMouseWheel", ex);
            }
        }

       
        /// <summary>
        /// Normalizes the M1 loop count when focus leaves. Blank text becomes "1", and any value of
        /// 0 or less becomes "1", so "0" turns into "1". Text that Convert.ToInt32 cannot parse
        /// throws into the silent catch, which leaves the text unchanged and skips hiding the
        /// custom caret.
        /// </summary>
        private void M1_TextBox_LoopTime_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((string.IsNullOrEmpty(M1_TextBox_LoopTime.Text))||(string.IsNullOrWhiteSpace(M1_TextBox_LoopTime.Text)))
                {
                    M1_TextBox_LoopTime.Text = "1";
                }

                if (Convert.ToInt32(M1_TextBox_LoopTime.Text) <= 0)
                {
                    M1_TextBox_LoopTime.Text = "1";
                }

                Caret_M1.Visibility = Visibility.Hidden;
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// M2 counterpart of the loop-count normalization, with the same silent catch that leaves
        /// the caret shown on bad input.
        /// </summary>
        private void M2_TextBox_LoopTime_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((string.IsNullOrEmpty(M2_TextBox_LoopTime.Text)) || (string.IsNullOrWhiteSpace(M2_TextBox_LoopTime.Text)))
                {
                    M2_TextBox_LoopTime.Text = "1";
                }

                if (Convert.ToInt32(M2_TextBox_LoopTime.Text) <= 0)
                {
                    M2_TextBox_LoopTime.Text = "1";
                }

                Caret_M2.Visibility = Visibility.Hidden;
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Cancels any typed text that contains a non-digit character, so the loop-count boxes
        /// receive only digits from typing.
        /// </summary>
        private void MyTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        /// <summary>
        /// The pattern matches any run of characters outside 0-9. For example, "12" is allowed,
        /// while "1a" or "-" is rejected.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            var regex = new Regex("[^0-9]+");
            return !regex.IsMatch(text);
        }
        /// <summary>
        /// Shows the custom caret and places it at the current caret index as soon as the box gains
        /// focus.
        /// </summary>
        private void M1_TextBox_LoopTime_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_M1.Visibility = Visibility.Visible;
            MoveCustomCaret_M1();
        }
        /// <summary>
        /// Places the custom caret on its Canvas at the rectangle of the current character index,
        /// shifted down by 6. GetRectFromCharacterIndex can return Rect.Empty, whose coordinates
        /// are infinite, so each axis is applied only when it is finite.
        /// </summary>
        private void MoveCustomCaret_M1()
        {
            Point p = M1_TextBox_LoopTime.GetRectFromCharacterIndex(M1_TextBox_LoopTime.CaretIndex).Location;
            if (!double.IsInfinity(p.X))
                Canvas.SetLeft(Caret_M1, p.X);
            if (!double.IsInfinity(p.Y))
                Canvas.SetTop(Caret_M1, p.Y + 6);
        }
        /// <summary>
        /// M2 counterpart of the focus handler; it shows and positions Caret_M2.
        /// </summary>
        private void M2_TextBox_LoopTime_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_M2.Visibility = Visibility.Visible;
            MoveCustomCaret_M2();
        }
        /// <summary>
        /// Same finite-coordinate checks as the M1 version, applied to the M2 box and caret.
        /// </summary>
        private void MoveCustomCaret_M2()
        {
            Point p = M2_TextBox_LoopTime.GetRectFromCharacterIndex(M2_TextBox_LoopTime.CaretIndex).Location;
            if (!double.IsInfinity(p.X))
                Canvas.SetLeft(Caret_M2, p.X);
            if (!double.IsInfinity(p.Y))
                Canvas.SetTop(Caret_M2, p.Y + 6);
        }
        /// <summary>
        /// Runs on every caret or selection move, so the custom caret follows typing and arrow
        /// keys.
        /// </summary>
        private void M1_TextBox_LoopTime_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_M1();

        }
        private void M2_TextBox_LoopTime_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_M2();
        }
        /// <summary>
        /// Walks up the visual tree from the child's parent and returns the first ancestor of type
        /// T, which means the child itself is never returned. It returns null at the root, or if
        /// GetParent throws.
        /// </summary>
        static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                //we’ve reached the end of the tree  
                while (parentObject != null)
                {
                    //check if the parent matches  
                    if (parentObject is T parent)
                    {
                        return parent;
                    }
                    parentObject = VisualTreeHelper.GetParent(parentObject);
                }
                return null;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("FindParent", ex);
                return null;
            }
        }
        /// <summary>
        /// Chains wheel scrolling from an inner ScrollViewer to the nearest outer one. While the
        /// inner viewer can still move in the wheel's direction it returns early and scrolls
        /// normally. At its edge, the outer viewer is moved by a third of the delta.
        /// </summary>
        private void sss_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                var s_sv = sender as ScrollViewer;
                if (s_sv != null)
                {
                    var sv_offset = s_sv.VerticalOffset;
                    var sv_scrollH = s_sv.ScrollableHeight;
                    // A delta of 0 counts as neither up nor down, so it falls through to the
                    // parent with a zero shift.
                    var isDown = e.Delta < 0;
                    var isUp = e.Delta > 0;
                    // For example, with the offset at 0 and a delta of +120, isUp holds but the
                    // offset is not above 0. The event is therefore forwarded, and the parent's
                    // offset drops by 40.
                    if ((isDown && sv_offset < sv_scrollH)
                        || (isUp && sv_offset > 0))
                    {
                        return;
                    }

                    var p_sv = FindParent<ScrollViewer>(s_sv);
                    p_sv?.ScrollToVerticalOffset(p_sv.VerticalOffset - e.Delta / 3);
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("sss_PreviewMouseWheel", ex);
            }
        }
    }

}
