/*
 * Turns each of the GM50 mouse's six three-byte button codes into a radio-button label, checks
 * edited codes before committing them, and applies button, macro and DPI-shortcut settings through
 * Device_Mouse_GM50. Edits live in the Button_Data_N_Temp arrays. CheckButtonL copies them into
 * Button_Data_N and packs them into the flat Button_Data array only when at least one button keeps
 * the code 1,2,1; otherwise it rolls every temp array back. Button_Apply_Click then starts
 * Button_Illumination on a worker thread, which waits briefly and hands the real work to the UI
 * dispatcher: it rewrites macro files for macro-coded buttons, calls Set_Button_Data and
 * Save_Profile_Info, and relabels every button. The flag bApply is set by that dispatched work and
 * cleared by each label refresh, and a label refresh writes the macro list file only while the
 * flag is set.
 */
using System;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using UC_Dynamic.Device;
using UC_Dynamic.CS_File;

//鼠標
namespace UC_Dynamic
{
    public partial class UC_GM50 : UserControl
    {
        /// <summary>
        /// Builds the label for button ButtonNumber (0 to 5) from its committed three-byte code and
        /// stores it in button.Content. The checks run in order, and a later match overwrites an
        /// earlier one. For example, Button_Data_1 = {1,2,3} with ButtonNumber 0 matches the byte1
        /// == 2 table at entry 3, so the label is the Button_ resource, "1 / " and the ButtonM
        /// string.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber, ref RadioButton button)
        {
            // A ButtonNumber outside 0 to 5 matches no case and leaves all three bytes zero, which
            // then matches none of the label rules below.
            byte[] IntArray = new byte[3];
            switch (ButtonNumber)
            {
                case 0: IntArray[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[0]; IntArray[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[1]; IntArray[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[2]; break;
                case 1: IntArray[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[0]; IntArray[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[1]; IntArray[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[2]; break;
                case 2: IntArray[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[0]; IntArray[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[1]; IntArray[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[2]; break;
                case 3: IntArray[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[0]; IntArray[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[1]; IntArray[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[2]; break;
                case 4: IntArray[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[0]; IntArray[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[1]; IntArray[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[2]; break;
                case 5: IntArray[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[0]; IntArray[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[1]; IntArray[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[2]; break;
            }
            // Button_Content starts empty, so a code that matches no rule produces a label that
            // ends in " / ".
            string Button_Content = "";
            // Only the exact code 1,0,0 counts as disabled, and its byte 1 of 0 keeps the two
            // tables below from replacing that label.
            if (IntArray[0] == 1 && IntArray[1] == 0 && IntArray[2] == 0) Button_Content = TryFindResource("T_String_Disable") as string;
            // Byte 1 picks a function table and byte 2 picks the entry in it. A byte 2 outside the
            // listed cases keeps whatever label was set before.
            if (IntArray[1] == 2)
                switch (IntArray[2])
                {
                    case 1: Button_Content = TryFindResource("T_String_ButtonL") as string; break;
                    case 2: Button_Content = TryFindResource("T_String_ButtonR") as string; break;
                    case 3: Button_Content = TryFindResource("T_String_ButtonM") as string; break;
                    // Values 5 and 4 map to Forward and Backward in that order, and 6 has no entry
                    // in this table.
                    case 5: Button_Content = TryFindResource("T_String_Forward") as string; break;
                    case 4: Button_Content = TryFindResource("T_String_Backward") as string; break;
                    case 7: Button_Content = TryFindResource("T_String_ScrollUp") as string; break;
                    case 8: Button_Content = TryFindResource("T_String_ScrollDown") as string; break;
                    case 9: Button_Content = TryFindResource("T_String_DPIlevelPlus") as string; break;
                    case 10: Button_Content = TryFindResource("T_String_DPIlevelMinus") as string; break;
                    case 11: Button_Content = TryFindResource("T_String_DPIShortSwitch") as string; break;
                }
            // A byte 1 of 12 selects the media table, whose entries run from 0 to 6. A byte 2
            // above 6 leaves the label empty at this point.
            if (IntArray[1] == 12)
                switch (IntArray[2])
                {
                    case 0: Button_Content = TryFindResource("T_String_PlayPause") as string; break;
                    case 1: Button_Content = TryFindResource("T_String_Stop") as string; break;
                    case 2: Button_Content = TryFindResource("T_String_PreTrack") as string; break;
                    case 3: Button_Content = TryFindResource("T_String_NextTrack") as string; break;
                    case 4: Button_Content = TryFindResource("T_String_Mute") as string; break;
                    case 5: Button_Content = TryFindResource("T_String_VolumeDown") as string; break;
                    case 6: Button_Content = TryFindResource("T_String_VolumeUp") as string; break;
                }
            // A byte 0 of 6 or 4 marks a macro button. This branch runs after the tables, so when
            // it finds a macro entry in range it replaces any label the tables chose.
            if (IntArray[0] == 6 || IntArray[0] == 4)
            {
                string a = "";
                for (int i_2 = 0; i_2 < 6; i_2++) //履歷最多6個
                {
                    // Each of the six entries is written as its number followed by a comma, so
                    // entries 1,0,0,2,0,0 give "1,0,0,2,0,0,".
                    a += DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i_2] + ",";
                }
                DirectoryDetect();
                // The file is written only while bApply is set. Because this method clears bApply
                // before returning, several label refreshes after one apply do not each rewrite
                // the file.
                if (bApply)
                {
                    //儲存履歷紀錄
                    using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM50.Profile, FileMode.OpenOrCreate))
                    {
                        // The list file sits under GearPath in a folder named by MouseType, and
                        // its name is MouseType + "_ButtonMacroList" with the Profile value
                        // appended, so each profile keeps its own list.
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            sw.WriteLine(a);
                        }
                    }
                }
                // ButtonMacroList holds one-based macro numbers, so an entry of 0 becomes index -1
                // and fails the lower bound, while an entry of 3 reads List_MacroName[2]. An entry
                // out of range leaves the earlier table label in place.
                if (((DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1) >= 0) && ((DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1) < List_MacroName.Count()))
                {
                    // A stored name is shown as it is. An empty or null name falls back to the
                    // Macro_ resource followed by the one-based number, for example the resource
                    // text then "3".
                    if (List_MacroName[DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1] != "" && List_MacroName[DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1] != null)
                        Button_Content = List_MacroName[DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1];
                    else
                        Button_Content = TryFindResource("T_String_Macro_") as string + DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber];
                }
                // For the button selected in Device_Mouse_GM50.ButtonNumber, MacroName becomes the
                // zero-based index as text, for example "2" for list entry 3. For other buttons
                // MacroName keeps its earlier value, so the file check below tests that earlier
                // name.
                if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == ButtonNumber)
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroName = (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1).ToString();
                // ButtonFunction_Macro is called for this button only when the step file MouseType
                // + "_" + MacroName exists in the MouseType folder.
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName))
                    ButtonFunction_Macro((byte)ButtonNumber);
            }
            // TryFindResource returns null for a key it cannot find, and string concatenation
            // treats null as empty, so a missing resource shortens the label instead of throwing.
            button.Content = (TryFindResource("T_String_Button_") as string) + (ButtonNumber + 1).ToString() + " / " + Button_Content;
            // Clearing the flag here ties the list-file write above to the single apply that set
            // it.
            bApply = false;
        }
        /// <summary>
        /// Decodes codes the same way as ButtonSetting_ChangeButtonString and does the same file
        /// write, but its macro branch differs in three ways. A found name is shown as the Macro
        /// resource, "_" and the name. Only empty names fall back, so a null name passes the check.
        /// An out-of-range entry still gets the Macro_ resource plus the raw entry. This method
        /// never updates MacroName, so the step-file check uses the value MacroName already holds.
        /// </summary>
        private void ButtonSetting_ChangeButtonString_Macro(int ButtonNumber, ref RadioButton button)
        {
            byte[] IntArray = new byte[3];
            switch (ButtonNumber)
            {
                case 0: IntArray[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[0]; IntArray[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[1]; IntArray[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[2]; break;
                case 1: IntArray[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[0]; IntArray[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[1]; IntArray[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[2]; break;
                case 2: IntArray[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[0]; IntArray[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[1]; IntArray[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[2]; break;
                case 3: IntArray[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[0]; IntArray[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[1]; IntArray[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[2]; break;
                case 4: IntArray[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[0]; IntArray[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[1]; IntArray[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[2]; break;
                case 5: IntArray[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[0]; IntArray[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[1]; IntArray[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[2]; break;
            }
            string Button_Content = "";
            if (IntArray[0] == 1 && IntArray[1] == 0 && IntArray[2] == 0) Button_Content = TryFindResource("T_String_Disable") as string;
            if (IntArray[1] == 2)
                switch (IntArray[2])
                {
                    case 1: Button_Content = TryFindResource("T_String_ButtonL") as string; break;
                    case 2: Button_Content = TryFindResource("T_String_ButtonR") as string; break;
                    case 3: Button_Content = TryFindResource("T_String_ButtonM") as string; break;
                    case 5: Button_Content = TryFindResource("T_String_Forward") as string; break;
                    case 4: Button_Content = TryFindResource("T_String_Backward") as string; break;
                    case 7: Button_Content = TryFindResource("T_String_ScrollUp") as string; break;
                    case 8: Button_Content = TryFindResource("T_String_ScrollDown") as string; break;
                    case 9: Button_Content = TryFindResource("T_String_DPIlevelPlus") as string; break;
                    case 10: Button_Content = TryFindResource("T_String_DPIlevelMinus") as string; break;
                    case 11: Button_Content = TryFindResource("T_String_DPIShortSwitch") as string; break;
                }
            if (IntArray[1] == 12)
                switch (IntArray[2])
                {
                    case 0: Button_Content = TryFindResource("T_String_PlayPause") as string; break;
                    case 1: Button_Content = TryFindResource("T_String_Stop") as string; break;
                    case 2: Button_Content = TryFindResource("T_String_PreTrack") as string; break;
                    case 3: Button_Content = TryFindResource("T_String_NextTrack") as string; break;
                    case 4: Button_Content = TryFindResource("T_String_Mute") as string; break;
                    case 5: Button_Content = TryFindResource("T_String_VolumeDown") as string; break;
                    case 6: Button_Content = TryFindResource("T_String_VolumeUp") as string; break;
                }
            if (IntArray[0] == 6 || IntArray[0] == 4)
            {
                string a = "";
                for (int i_2 = 0; i_2 < 6; i_2++) //履歷最多6個
                {
                    a += DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i_2] + ",";
                }
                DirectoryDetect();
                if (bApply)
                {
                    //儲存履歷紀錄
                    using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM50.Profile, FileMode.OpenOrCreate))
                    {
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            sw.WriteLine(a);
                        }
                    }
                }
                // The three conditions are joined here, so the else branch covers both an
                // out-of-range entry and an empty name. For example, an entry of 0 gives index -1,
                // fails the first test, and shows the Macro_ resource followed by 0.
                if (((DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1) >= 0) && ((DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1) < List_MacroName.Count()) && List_MacroName[DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1] != "")
                    Button_Content = (TryFindResource("T_String_Macro") as string) + "_" + List_MacroName[DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1];
                else
                    Button_Content = TryFindResource("T_String_Macro_") as string + DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber];
                // MacroName is not set in this method, so this tests the step file named by its
                // current value.
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName))
                    ButtonFunction_Macro((byte)ButtonNumber);
            }
            button.Content = (TryFindResource("T_String_Button_") as string) + (ButtonNumber + 1).ToString() + " / " + Button_Content;
            bApply = false;
        }

        /// <summary>
        /// Validates the six edited codes in Button_Data_N_Temp before they are committed and
        /// returns whether they were accepted. Each slot whose code is not exactly 1,2,1 adds one
        /// to Count; the two-part condition is simply the negation of all three bytes matching.
        /// Count reaches 6 only when no button keeps a code that the label tables show as ButtonL.
        /// For example, if button 3 is 1,2,1 and the rest hold other codes, Count is 5 and the
        /// edits are committed.
        /// </summary>
        private bool CheckButtonL()
        {
            // An open macro-setting canvas is closed first through its back handler, which runs
            // here with a null sender and null event arguments.
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                Button_Back_Click(null, null);
            int Count = 0;
            if (!(DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[0] == 1 && DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[1] == 2) || !(DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[2] == 1))
                Count++;
            if (!(DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[0] == 1 && DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[1] == 2) || !(DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[2] == 1))
                Count++;
            if (!(DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[0] == 1 && DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[1] == 2) || !(DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[2] == 1))
                Count++;
            if (!(DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[0] == 1 && DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[1] == 2) || !(DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[2] == 1))
                Count++;
            if (!(DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[0] == 1 && DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[1] == 2) || !(DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[2] == 1))
                Count++;
            if (!(DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[0] == 1 && DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[1] == 2) || !(DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[2] == 1))
                Count++;
            // On rejection, the pop-up asks for a left button, the rename button is hidden, three
            // selectors reset to fixed indices, and every temp code is overwritten with the
            // committed one. All six edits are discarded, not only the one that caused the
            // rejection.
            if (Count == 6)
            {
                Button_RenameMacro.Visibility = Visibility.Hidden;
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_ActionsSelector_DPIShort.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
                for (int i = 0; i < 3; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[i];
                }
                return false;
            }
            else
            {
                // On acceptance, each temp code is committed to Button_Data_N and also packed into
                // Button_Data, three bytes per button starting at offset 7. Button k fills
                // Button_Data[7 + 3k] to [9 + 3k]; for example, button 3 fills 16 to 18, and
                // button 5 ends at 24.
                for (int i = 0; i < 3; i++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[i];

                    // Button_Data_N[i] is read after it is assigned in the same pass, so the
                    // packed bytes are the newly committed ones.
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[10 + i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[13 + i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[16 + i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[19 + i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[i];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[22 + i] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[i];
                }
                return true;
            }
        }
        /// <summary>
        /// Refreshes the six radio-button labels in order 0 to 5 from the committed codes. Each
        /// call may also write the macro list file and call ButtonFunction_Macro.
        /// </summary>
        void UIButtonStringChange()
        {
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
        }
        #region UI

        #region 按鍵設定

        //單鍵應用按鈕
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is applied when CheckButtonL rejects the edits. On success the edits are
            // already committed, and the panel stays disabled until the dispatched work in
            // Button_Illumination re-enables it at its end.
            if (CheckButtonL())
            {
                Canvas_PopContent.IsEnabled = false;
                // The new thread is stored in Thread_Reset, which Sensor_Apply_Click also
                // overwrites. A thread that is already running keeps running after its reference
                // is replaced.
                Thread_Reset = new Thread(Button_Illumination) { Priority = ThreadPriority.AboveNormal };
                Thread_Reset.Start();
            }
        }
        /// <summary>
        /// Runs on the worker thread. It sleeps 100 ms and then queues the whole apply on the UI
        /// dispatcher with BeginInvoke, so all control and file work below happens on the UI
        /// thread, and the worker ends right after queueing. For each macro-coded button, the
        /// queued work rewrites the list file, loads the macro's step, length and key files, and
        /// rebuilds the macro buffers. It then applies the DPI shortcut if one is chosen, calls
        /// Set_Button_Data and Save_Profile_Info, relabels the buttons and rereads the button data.
        /// </summary>
        private void Button_Illumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // bApply is set here for the label refresh at the end of this action, whose macro
                // branch writes the list file only while the flag is set.
                bApply = true;
                //檢查巨集
                byte[] IntArray0 = new byte[3];
                switch (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber)
                {
                    case 0: IntArray0[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[0]; IntArray0[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[1]; IntArray0[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[2]; break;
                    case 1: IntArray0[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[0]; IntArray0[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[1]; IntArray0[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[2]; break;
                    case 2: IntArray0[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[0]; IntArray0[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[1]; IntArray0[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[2]; break;
                    case 3: IntArray0[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[0]; IntArray0[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[1]; IntArray0[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[2]; break;
                    case 4: IntArray0[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[0]; IntArray0[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[1]; IntArray0[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[2]; break;
                    case 5: IntArray0[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[0]; IntArray0[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[1]; IntArray0[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[2]; break;
                }
                bool Save = true;
                if (Save)
                {
                    // All six buttons are checked. Only those whose committed byte 0 is 6 or 4 are
                    // handled as macro buttons; the others are left unchanged.
                    for (int i = 0; i < 6; i++)
                    {
                        switch (i)
                        {
                            case 0: IntArray0[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[0]; IntArray0[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[1]; IntArray0[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[2]; break;
                            case 1: IntArray0[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[0]; IntArray0[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[1]; IntArray0[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[2]; break;
                            case 2: IntArray0[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[0]; IntArray0[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[1]; IntArray0[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[2]; break;
                            case 3: IntArray0[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[0]; IntArray0[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[1]; IntArray0[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[2]; break;
                            case 4: IntArray0[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[0]; IntArray0[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[1]; IntArray0[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[2]; break;
                            case 5: IntArray0[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[0]; IntArray0[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[1]; IntArray0[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[2]; break;
                        }
                        if (IntArray0[0] == 6 || IntArray0[0] == 4)
                        {
                            // The list is rebuilt for each macro button.
                            // ButtonMacroList[ButtonNumber] is updated near the end of the
                            // selected button's pass, so writes for later buttons carry the new
                            // number and earlier writes do not.
                            string a = "";
                            for (int i_2 = 0; i_2 < 6; i_2++) //履歷最多6個
                            {
                                a += DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i_2] + ",";
                            }
                            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM50.Profile, FileMode.OpenOrCreate))
                            {
                                using (StreamWriter sw = new StreamWriter(fs))
                                {
                                    sw.WriteLine(a);
                                }
                            }
                            // The 650 bytes match the 10 rows of 65 values that the loop below
                            // reads from MacroData.
                            byte[] IntArray = new byte[650];
                            // ButtonMacroList[i] is one-based, so minus one names the macro's
                            // step file. A missing file leaves IntArray all zero.
                            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_" + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i] - 1)))
                            {
                                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_" + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i] - 1)))
                                {
                                    // Only the first line is read, and the last split field is
                                    // skipped, which suits a line that ends in a comma; for
                                    // example "5,20,0," fills IntArray[0] to [2]. An empty file
                                    // makes ReadLine return null and Split throw, a field that is
                                    // not a number from 0 to 255 makes Convert.ToByte throw, and
                                    // more than 650 fields run past the end of IntArray.
                                    string MacroString = sr.ReadLine();
                                    string[] MacroStringArray = MacroString.Split(',');
                                    for (int i_2 = 0; i_2 < MacroStringArray.Length - 1; i_2++)
                                        IntArray[i_2] = Convert.ToByte(MacroStringArray[i_2]);
                                    sr.Close();
                                }
                                // One shared MacroLength file, not one per macro, fills
                                // ButtonMacroLengthList from index 0 with the same skip-last-field
                                // parsing. It is read only when the step file exists.
                                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_MacroLength"))
                                {
                                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_MacroLength"))
                                    {
                                        string MacroString = sr.ReadLine();
                                        string[] MacroStringArray = MacroString.Split(',');
                                        for (int i_2 = 0; i_2 < MacroStringArray.Length - 1; i_2++)
                                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[i_2] = Convert.ToByte(MacroStringArray[i_2]);
                                        sr.Close();
                                    }
                                }
                                // When the key file exists, byteArray2 is replaced by the split
                                // result. ShowMacro then receives its Length, which counts the
                                // empty last field, so "4,4,5," passes 4.
                                string[] byteArray2 = new string[50];
                                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_MacroKey_" + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i] - 1)))
                                {
                                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_MacroKey_" + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i] - 1)))
                                    {
                                        string MacroString = sr.ReadLine();
                                        byteArray2 = MacroString.Split(',');
                                        for (int i_2 = 0; i_2 < byteArray2.Length - 1; i_2++)
                                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroKey[i_2] = Convert.ToByte(byteArray2[i_2]);
                                        sr.Close();
                                    }
                                    // ShowMacro runs only when both the step file and the key file
                                    // exist, and it receives the step bytes and the key field
                                    // count.
                                    ShowMacro(IntArray, byteArray2.Length);
                                }
                            }
                            // The HookHandle step lists are cleared before the button is re-coded
                            // and GM50_MacroData runs. GM50MacroData is then rebuilt from
                            // MacroData, after that call.
                            HookHandle.Mouse_MacroAllStepList.Clear();
                            HookHandle.Mouse_myStringLists.Clear();
                            ModifyButton_Data((byte)i, 4, 0, 0, true);
                            GM50_MacroData();
                            // GM50MacroData is emptied and refilled as 650 values, row by row,
                            // each followed by a comma: row 0's 65 values come first, then row
                            // 1's, and so on.
                            DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = "";
                            for (int i_3 = 0; i_3 < 10; i_3++)
                            {
                                for (int j = 0; j < 65; j++)
                                    DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData + DataCenter._MainWindow.Device_Mouse_GM50.MacroData[i_3][j] + ",";
                            }
                            // When button i is the selected ButtonNumber, this writes its slot
                            // as the macro number plus one.
                            if (i == (int)(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber))
                                DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[(int)(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber)] = Convert.ToByte(DataCenter._MainWindow.Device_Mouse_GM50.MacroNumber + 1);
                            // ButtonFunction_Macro runs for every macro button in the loop, after
                            // the list entry for the selected button has been updated.
                            ButtonFunction_Macro((byte)i);
                        }
                    }
                    Save = false;
                }
                // Only index 2 of ComboBox_DPISelector applies the DPI shortcut value; other
                // selections skip the sensor read and write.
                if (ComboBox_DPISelector.SelectedIndex == 2)
                {
                    // Sensor data for the current profile is read first, and only DPIShort is
                    // changed before Set_Sensor_Data is called.
                    DataCenter._MainWindow.Device_Mouse_GM50.Get_Sensor_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);
                    // The text is clamped to 100 to 7200 and stored in steps of 100, which fits in
                    // a byte (at most 72). For example, 1250 becomes 12 and the box then shows
                    // "1200". An empty box or text that is not a number becomes "100".
                    if (!int.TryParse(TextBox_DPI_Short.Text, out _)) TextBox_DPI_Short.Text = "100";
                    if (Convert.ToInt32(TextBox_DPI_Short.Text) < 100) TextBox_DPI_Short.Text = "100";
                    if (Convert.ToInt32(TextBox_DPI_Short.Text) > 7200) TextBox_DPI_Short.Text = "7200";
                    DataCenter._MainWindow.Device_Mouse_GM50.DPIShort = Convert.ToByte(Convert.ToInt32(TextBox_DPI_Short.Text) / 100);
                    TextBox_DPI_Short.Text = DataCenter._MainWindow.Device_Mouse_GM50.DPIShort.ToString() + "00";
                    DataCenter._MainWindow.Device_Mouse_GM50.Set_Sensor_Data();
                }
                // Set_Button_Data and Save_Profile_Info run before the labels are rebuilt, and
                // Get_Button_Data rereads the profile's button data after the labels are set.
                DataCenter._MainWindow.Device_Mouse_GM50.Set_Button_Data();
                DataCenter._MainWindow.Device_Mouse_GM50.Save_Profile_Info();
                UIButtonStringChange();
                DataCenter._MainWindow.Device_Mouse_GM50.Get_Button_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);
                // Re-enabling the panel here ends the disabled span begun in Button_Apply_Click.
                // An exception earlier in this action stops before this line and leaves the panel
                // disabled.
                Canvas_PopContent.IsEnabled = true;
            }), new object[] { });
        }

        //DPI切換
        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reads the profile's basic data, replaces only DPILevel with the selected index,
            // writes the data back and refreshes the DPI controls; for example, SelectedIndex 3
            // stores level 3. A cleared selection gives -1, which Convert.ToByte rejects with an
            // OverflowException.
            DataCenter._MainWindow.Device_Mouse_GM50.Get_Basic_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);
            DataCenter._MainWindow.Device_Mouse_GM50.DPILevel = Convert.ToByte(ComboBox_DPISwitch.SelectedIndex);
            DataCenter._MainWindow.Device_Mouse_GM50.Set_Basic_Data();
            UILoadDataFromProfile_DPI();
        }
        //應用DPI
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            // Unlike Button_Apply_Click, there is no CheckButtonL gate here. The panel is
            // disabled, and Sensor_Illumination runs on a new AboveNormal thread held in
            // Thread_Reset.
            Canvas_PopContent.IsEnabled = false;
            Thread_Reset = new Thread(Sensor_Illumination) { Priority = ThreadPriority.AboveNormal };
            Thread_Reset.Start();
        }

        #endregion

        #endregion
    }
}
