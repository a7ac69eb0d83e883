/*
 * Builds localized labels for the six GM50 button-setting radio buttons, checks and commits edited
 * button assignments, and applies them through Device_Mouse_GM50. Each assignment is a three-byte
 * triple. The label methods read the committed Button_Data_1..6 arrays. CheckButtonL works on the
 * _Temp copies and either rolls them back or copies them into the committed arrays and the flat
 * Button_Data buffer. Button_Apply_Click runs that check and then starts a worker whose
 * Button_Illumination queues the real work on the UI dispatcher: rebuild macro data per macro
 * button, clamp and set DPIShort, call Set_Button_Data and Save_Profile_Info, and refresh the
 * labels. The bApply field links these steps: Button_Illumination sets it and every label call
 * clears it, so the _ButtonMacroList file is written only right after an apply.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Threading;

namespace UC_Gaming_Gear
{
    public partial class UC_GM50 : UserControl
    {
        #region ButtonSetting

        /// <summary>
        /// ButtonSetting_ChangeButtonString 改變按鍵設定介面 按鈕名稱
        /// </summary>
        /// <param name="ButtonNumber"></param>
        /// <param name="button"></param>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber, ref RadioButton button)
        {
            // ButtonNumber is zero-based and picks Button_Data_1 to Button_Data_6. Any value
            // outside 0..5 matches no case and leaves Temp as {0,0,0}, which no name test below
            // accepts, so the label ends with an empty name.
            byte[] Temp = new byte[3];
            switch (ButtonNumber)
            {
                case 0:
                    Temp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[0];
                    Temp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[1];
                    Temp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[2];
                    break;

                case 1:
                    Temp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[0];
                    Temp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[1];
                    Temp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[2];
                    break;

                case 2:
                    Temp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[0];
                    Temp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[1];
                    Temp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[2];
                    break;

                case 3:
                    Temp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[0];
                    Temp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[1];
                    Temp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[2];
                    break;

                case 4:
                    Temp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[0];
                    Temp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[1];
                    Temp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[2];
                    break;

                case 5:
                    Temp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[0];
                    Temp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[1];
                    Temp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[2];
                    break;
            }

            // The tests below are separate ifs, not an else chain, so a later match overwrites an
            // earlier one. If nothing matches, buttonName stays empty and the label ends with "/
            // ".
            string buttonName = "";

            // Only the exact triple {1,0,0} reads as disabled. A first byte of 1 with any other
            // second or third byte is left to the tests below.
            if (Temp[0] == 1 && Temp[1] == 0 && Temp[2] == 0)
            {
                // 禁用
                buttonName = this.TryFindResource("T_String_Disable") as string;
            }

            // A second byte of 2 selects the mouse and keyboard table, keyed by the third byte.
            // Values with no case here, such as 0 or 6, leave buttonName unchanged.
            if (Temp[1] == 2)
            {
                // 鍵盤滑鼠鍵 功能按鍵
                switch (Temp[2])
                {
                    case 1:
                        buttonName = this.TryFindResource("T_String_ButtonL") as string;// "左鍵";
                        break;
                    case 2:
                        buttonName = this.TryFindResource("T_String_ButtonR") as string;//"右鍵";
                        break;
                    case 3:
                        buttonName = this.TryFindResource("T_String_ButtonM") as string;//"中鍵";
                        break;
                    // The cases run 5 before 4 but map by value: 5 is forward and 4 is backward.
                    case 5:
                        buttonName = this.TryFindResource("T_String_Forward") as string; //"前進鍵";
                        break;
                    case 4:
                        buttonName = this.TryFindResource("T_String_Backward") as string;//"後退鍵";
                        break;
                    case 7:
                        buttonName = this.TryFindResource("T_String_ScrollUp") as string;//"滾輪上";
                        break;
                    case 8:
                        buttonName = this.TryFindResource("T_String_ScrollDown") as string;//"滾輪下";
                        break;
                    case 9:
                        buttonName = this.TryFindResource("T_String_DPIlevelPlus") as string;//"DPI階層+";
                        break;
                    case 10:
                        buttonName = this.TryFindResource("T_String_DPIlevelMinus") as string;//"DPI階層-";
                        break;
                    case 11:
                        buttonName = this.TryFindResource("T_String_DPIShortSwitch") as string;// "單顆DPI切換";
                        break;
                }
            }

            // A second byte of 12 selects the media table. Here the third byte starts at 0
            // (play/pause) and runs to 6 (volume up). A value of 7 or more leaves the name
            // unchanged.
            if (Temp[1] == 12)
            {
                // 媒體控制 功能按鍵
                switch (Temp[2])
                {
                    case 0:
                        buttonName = this.TryFindResource("T_String_PlayPause") as string;//"播放/暫停";
                        break;
                    case 1:
                        buttonName = this.TryFindResource("T_String_Stop") as string; //"停止播放";
                        break;
                    case 2:
                        buttonName = this.TryFindResource("T_String_PreTrack") as string;//"上一曲";
                        break;
                    case 3:
                        buttonName = this.TryFindResource("T_String_NextTrack") as string;//"下一曲";
                        break;
                    case 4:
                        buttonName = this.TryFindResource("T_String_Mute") as string;//"靜音";
                        break;
                    case 5:
                        buttonName = this.TryFindResource("T_String_VolumeDown") as string;//"降低音量";
                        break;
                    case 6:
                        buttonName = this.TryFindResource("T_String_VolumeUp") as string;// "提高音量";
                        break;
                }
            }

            // The macro test looks only at the first byte (4 or 6). It comes last, so when its
            // name lookup succeeds it replaces any name set by the second-byte tests above.
            if (Temp[0] == 6 || Temp[0] == 4)
            {
                // 巨集
                string MacroTemp = "";  // 宣告巨集儲存暫存區
                // Joins all six ButtonMacroList entries, not just this button's, each followed by
                // a comma. Entries 0,3,0,0,0,0 give "0,3,0,0,0,0,".
                for (int i = 0; i < 6; i++)//儲存巨集
                {
                    MacroTemp = MacroTemp + DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i].ToString() + ",";
                }

                // DirectoryDetect is called before the optional write. The file is written only
                // while bApply is true, and the end of this method sets it back to false.
                DirectoryDetect();
                if (bApply)
                {
                    // One list file per profile: GearPath, then MouseType as a folder, then
                    // MouseType plus "_ButtonMacroList" plus the profile number.
                    // FileMode.OpenOrCreate opens an existing file rather than failing.
                    using (FileStream fsWrite = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM50.Profile.ToString(), FileMode.OpenOrCreate))
                    {
                        using (StreamWriter MyWriter = new StreamWriter(fsWrite))
                        {
                            MyWriter.WriteLine(MacroTemp);
                        }
                    }
                }

                // Stored entries are macro index plus one, so entry 3 reads List_MacroName[2].
                // Entry 0 gives -1 and fails the range test, and so does an index past the list.
                // In both cases buttonName keeps whatever the earlier tests set.
                if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1 >= 0 && DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1 < List_MacroName.Count())
                {
                    // A name that is empty or null falls back to the T_String_Macro_ resource plus
                    // the raw entry. Entry 3 with no saved name shows that text followed by " 3".
                    if (List_MacroName[DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1] != "" && List_MacroName[DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1] != null)
                    {
                        buttonName = List_MacroName[DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1];
                    }
                    else
                    {
                        buttonName = (this.TryFindResource("T_String_Macro_") as string) + " " + DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber].ToString();
                    }
                }

                // MacroName is refreshed only when this button is the device's selected
                // ButtonNumber. It holds the entry minus one as text, so entry 0 becomes "-1".
                if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == ButtonNumber)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroName = ((int)(DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1)).ToString();
                }

                // 如果巨集檔有存在
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName))
                {
                    // ButtonFunction_Macro runs only if a file named MouseType_ plus MacroName
                    // exists. For a button that is not the selected one, MacroName still holds
                    // whatever was set before this call.
                    ButtonFunction_Macro(Convert.ToByte(ButtonNumber));
                }
            }

            // ButtonNumber 2 is shown one-based, for example "<button text> 3 / <name>", built
            // from the T_String_Button_ resource.
            button.Content = (this.TryFindResource("T_String_Button_") as string + " " + (ButtonNumber + 1).ToString() + " / " + buttonName);//"按鍵 " 
            // Clearing bApply here means that, of several calls in a row, only a call made while
            // it is still true can write the list file.
            bApply = false;
        }

        /// <summary>
        /// ButtonSetting_ChangeButtonString 改變按鍵設定介面 按鈕名稱 只修改名稱
        /// </summary>
        /// <param name="ButtonNumber"></param>
        /// <param name="button"></param>
        private void ButtonSetting_ChangeButtonString_Macro(int ButtonNumber, ref RadioButton button)
        {
            // Reads the triple exactly as ButtonSetting_ChangeButtonString does. This version
            // differs only in its macro label, and it never changes MacroName.
            byte[] Temp = new byte[3];
            switch (ButtonNumber)
            {
                case 0:
                    Temp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[0];
                    Temp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[1];
                    Temp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[2];
                    break;

                case 1:
                    Temp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[0];
                    Temp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[1];
                    Temp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[2];
                    break;

                case 2:
                    Temp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[0];
                    Temp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[1];
                    Temp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[2];
                    break;

                case 3:
                    Temp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[0];
                    Temp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[1];
                    Temp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[2];
                    break;

                case 4:
                    Temp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[0];
                    Temp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[1];
                    Temp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[2];
                    break;

                case 5:
                    Temp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[0];
                    Temp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[1];
                    Temp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[2];
                    break;
            }

            string buttonName = "";

            // Same disabled test as above: only {1,0,0} counts.
            if (Temp[0] == 1 && Temp[1] == 0 && Temp[2] == 0)
            {
                // 禁用
                buttonName = this.TryFindResource("T_String_Disable") as string;
            }

            // Same mouse and keyboard table keyed by the third byte, with the same gaps at 0 and
            // 6.
            if (Temp[1] == 2)
            {
                // 鍵盤滑鼠鍵 功能按鍵
                switch (Temp[2])
                {
                    case 1:
                        buttonName = this.TryFindResource("T_String_ButtonL") as string;// "左鍵";
                        break;
                    case 2:
                        buttonName = this.TryFindResource("T_String_ButtonR") as string;//"右鍵";
                        break;
                    case 3:
                        buttonName = this.TryFindResource("T_String_ButtonM") as string;//"中鍵";
                        break;
                    case 5:
                        buttonName = this.TryFindResource("T_String_Forward") as string; //"前進鍵";
                        break;
                    case 4:
                        buttonName = this.TryFindResource("T_String_Backward") as string;//"後退鍵";
                        break;
                    case 7:
                        buttonName = this.TryFindResource("T_String_ScrollUp") as string;//"滾輪上";
                        break;
                    case 8:
                        buttonName = this.TryFindResource("T_String_ScrollDown") as string;//"滾輪下";
                        break;
                    case 9:
                        buttonName = this.TryFindResource("T_String_DPIlevelPlus") as string;//"DPI階層+";
                        break;
                    case 10:
                        buttonName = this.TryFindResource("T_String_DPIlevelMinus") as string;//"DPI階層-";
                        break;
                    case 11:
                        buttonName = this.TryFindResource("T_String_DPIShortSwitch") as string;// "單顆DPI切換";
                        break;
                }
            }

            // Same media table for a second byte of 12.
            if (Temp[1] == 12)
            {
                // 媒體控制 功能按鍵
                switch (Temp[2])
                {
                    case 0:
                        buttonName = this.TryFindResource("T_String_PlayPause") as string;//"播放/暫停";
                        break;
                    case 1:
                        buttonName = this.TryFindResource("T_String_Stop") as string; //"停止播放";
                        break;
                    case 2:
                        buttonName = this.TryFindResource("T_String_PreTrack") as string;//"上一曲";
                        break;
                    case 3:
                        buttonName = this.TryFindResource("T_String_NextTrack") as string;//"下一曲";
                        break;
                    case 4:
                        buttonName = this.TryFindResource("T_String_Mute") as string;//"靜音";
                        break;
                    case 5:
                        buttonName = this.TryFindResource("T_String_VolumeDown") as string;//"降低音量";
                        break;
                    case 6:
                        buttonName = this.TryFindResource("T_String_VolumeUp") as string;// "提高音量";
                        break;
                }
            }

            // In this version the macro branch always sets buttonName, so a first byte of 4 or 6
            // always shows a macro label, even when the second-byte tests matched.
            if (Temp[0] == 6 || Temp[0] == 4)
            {
                // 巨集
                string MacroTemp = "";  // 宣告巨集儲存暫存區
                for (int i = 0; i < 6; i++)//儲存巨集
                {
                    MacroTemp = MacroTemp + DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i].ToString() + ",";
                }

                DirectoryDetect();
                // The list write is gated by bApply in the same way as in the full version.
                if (bApply)
                {
                    using (FileStream fsWrite = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM50.Profile.ToString(), FileMode.OpenOrCreate))
                    {
                        using (StreamWriter MyWriter = new StreamWriter(fsWrite))
                        {
                            MyWriter.WriteLine(MacroTemp);
                        }
                    }
                }

                // The index is range-checked before List_MacroName is read; an entry of zero or
                // past the list falls back to the generic macro label.
                if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1 >= 0 && DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1 < List_MacroName.Count() && List_MacroName[DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1] != "")
                {
                    // A found name gets the T_String_Macro resource as its prefix. This differs
                    // from the full version, which shows the saved name on its own.
                    buttonName = (this.TryFindResource("T_String_Macro") as string) + " " + List_MacroName[DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1];
                }
                else
                {
                    // Entry 0 lands here and shows the T_String_Macro_ text followed by " 0",
                    // because 0 minus 1 fails the range test.
                    buttonName = (this.TryFindResource("T_String_Macro_") as string) + " " + DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber].ToString();
                }

                // 如果巨集檔有存在
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName))
                {
                    // MacroName is only read here. It has to have been set earlier, for example by
                    // ButtonSetting_ChangeButtonString for the selected button.
                    ButtonFunction_Macro(Convert.ToByte(ButtonNumber));
                }


            }

            // Uses the same label format as the full version, with the button number shown
            // one-based.
            button.Content = (this.TryFindResource("T_String_Button_") as string + " " + (ButtonNumber + 1).ToString() + " / " + buttonName);//"按鍵 " 
            bApply = false;
        }

        /// <summary>
        /// 檢查按鍵L 有沒設定
        /// </summary>
        /// <returns></returns>
        private bool CheckButtonL()
        {
            // When the macro setting canvas is open, Button_Back_Click is called with null sender
            // and args to leave it before the assignments are checked.
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                Button_Back_Click(null, null);
            }

            // i counts the edited _Temp triples that differ from the triple ButtonState_EPoll.快捷鍵,
            // APIKind_EPoll.鍵盤滑鼠鍵, ButtonFunctionKey_EPoll.左鍵. Each of the six buttons adds at
            // most one.
            int i = 0;
            if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[0] != (byte)ButtonState_EPoll.快捷鍵 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[1] != (byte)APIKind_EPoll.鍵盤滑鼠鍵 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[2] != (byte)ButtonFunctionKey_EPoll.左鍵)
            {
                i++;
            }

            if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[0] != (byte)ButtonState_EPoll.快捷鍵 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[1] != (byte)APIKind_EPoll.鍵盤滑鼠鍵 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[2] != (byte)ButtonFunctionKey_EPoll.左鍵)
            {
                i++;
            }

            if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[0] != (byte)ButtonState_EPoll.快捷鍵 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[1] != (byte)APIKind_EPoll.鍵盤滑鼠鍵 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[2] != (byte)ButtonFunctionKey_EPoll.左鍵)
            {
                i++;
            }

            if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[0] != (byte)ButtonState_EPoll.快捷鍵 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[1] != (byte)APIKind_EPoll.鍵盤滑鼠鍵 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[2] != (byte)ButtonFunctionKey_EPoll.左鍵)
            {
                i++;
            }

            if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[0] != (byte)ButtonState_EPoll.快捷鍵 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[1] != (byte)APIKind_EPoll.鍵盤滑鼠鍵 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[2] != (byte)ButtonFunctionKey_EPoll.左鍵)
            {
                i++;
            }
            if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[0] != (byte)ButtonState_EPoll.快捷鍵 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[1] != (byte)APIKind_EPoll.鍵盤滑鼠鍵 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[2] != (byte)ButtonFunctionKey_EPoll.左鍵)
            {
                i++;
            }

            // i reaches 6 only when none of the six edited buttons holds that triple. If even one
            // button keeps it, the edits are accepted.
            if (i == 6)//如果都沒設定
            {
                // Rename is hidden and the main window's pop message shows the
                // T_String_NeedbuttonL text before the selectors are reset.
                Button_RenameMacro.Visibility = Visibility.Collapsed;
                DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_NeedbuttonL") as String;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;

                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_ActionsSelector_DPIShort.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;

                // Copies the committed Button_Data_N back over the _Temp arrays, so the rejected
                // edits are thrown away and the next edit starts from the last accepted values.
                for (int i3 = 0; i3 < 3; i3++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[i3];
                }
                // A false result makes Button_Apply_Click start no worker, so nothing is applied.
                return false;
            }
            else
            {
                // Accepting copies each _Temp triple into its committed array first, because the
                // packing below reads the committed arrays.
                for (int i3 = 0; i3 < 3; i3++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[i3];

                    // Button k (1..6) is packed at offset 7 + 3·(k−1): button 1 fills 7..9 and
                    // button 6 fills 22..24. Button_Data must therefore hold at least 25 bytes.
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[10 + i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[13 + i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[16 + i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[19 + i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[i3];
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[22 + i3] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[i3];
                }

                // A true result lets Button_Apply_Click go on to Button_Illumination.
                return true;
            }
        }

        /// <summary>
        /// 更改設定介面
        /// </summary>
        private void UIButtonStringChange()
        {
            // Refreshes the labels in order from button 0 to 5. Since each call clears bApply,
            // only the first call made right after an apply can write the macro list file.
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
        }

        /// <summary>
        /// 套用按鈕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // CheckButtonL both checks and commits, so by the time it returns true the Button_Data
            // arrays already hold the edits.
            if (CheckButtonL())
            {
                // The pop-up content stays disabled until the dispatched work at the end of
                // Button_Illumination sets it back to enabled.
                Canvas_PopContent.IsEnabled = false;

                // The worker is stored in Thread_Reset and runs at AboveNormal priority. Its only
                // own work is the short sleep; everything else is queued to the UI thread.
                Thread_Reset = new Thread(Button_Illumination);
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
        }

        private void Button_Illumination()
        {
            // The 100 ms pause happens on the worker thread before the rest is queued with
            // BeginInvoke, which returns without waiting.
            Thread.Sleep(100);
            // Everything inside this lambda touches controls and device state, so it runs on the
            // control's dispatcher thread.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Setting bApply first lets the first label call made later by
                // UIButtonStringChange write the macro list file.
                bApply = true;

                byte[] ButtonTemp = new byte[3];
                byte value = DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber;
                switch (value)
                {
                    case 0:
                        ButtonTemp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[0];
                        ButtonTemp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[1];
                        ButtonTemp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[2];
                        break;
                    case 1:
                        ButtonTemp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[0];
                        ButtonTemp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[1];
                        ButtonTemp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[2];
                        break;
                    case 2:
                        ButtonTemp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[0];
                        ButtonTemp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[1];
                        ButtonTemp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[2];
                        break;
                    case 3:
                        ButtonTemp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[0];
                        ButtonTemp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[1];
                        ButtonTemp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[2];
                        break;
                    case 4:
                        ButtonTemp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[0];
                        ButtonTemp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[1];
                        ButtonTemp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[2];
                        break;
                    case 5:
                        ButtonTemp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[0];
                        ButtonTemp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[1];
                        ButtonTemp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[2];
                        break;
                }

                // Visits all six buttons in order and rebuilds macro data only for those whose
                // first byte is 4 or 6. Other buttons pass through this loop unchanged.
                for (var swi_cou = 0; swi_cou < 6; swi_cou++)
                {
                    switch (swi_cou)
                    {
                        case 0:
                            ButtonTemp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[0];
                            ButtonTemp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[1];
                            ButtonTemp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[2];
                            break;
                        case 1:
                            ButtonTemp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[0];
                            ButtonTemp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[1];
                            ButtonTemp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[2];
                            break;
                        case 2:
                            ButtonTemp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[0];
                            ButtonTemp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[1];
                            ButtonTemp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[2];
                            break;
                        case 3:
                            ButtonTemp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[0];
                            ButtonTemp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[1];
                            ButtonTemp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[2];
                            break;
                        case 4:
                            ButtonTemp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[0];
                            ButtonTemp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[1];
                            ButtonTemp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[2];
                            break;
                        case 5:
                            ButtonTemp[0] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[0];
                            ButtonTemp[1] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[1];
                            ButtonTemp[2] = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[2];
                            break;
                    }
                    // Uses the same macro test as the label methods, so a button counts as a macro
                    // button here exactly when its label shows a macro.
                    if ((ButtonTemp[0] == 6) || (ButtonTemp[0] == 4))
                    {
                        // 巨集
                        string MacroTemp1 = "";  // 宣告巨集儲存暫存區
                        byte[] Temp_Macro;
                        for (int i = 0; i < 6; i++)//儲存巨集
                        {
                            // Builds the same comma-ended list string as the label methods. It is
                            // written again once for each macro button.
                            MacroTemp1 = MacroTemp1 + DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[i].ToString() + ",";
                        }

                        // Unlike the label methods, this write is not gated by bApply.
                        using (FileStream fsWrite = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM50.Profile.ToString(), FileMode.OpenOrCreate))
                        {
                            using (StreamWriter MyWriter = new StreamWriter(fsWrite))
                            {
                                MyWriter.WriteLine(MacroTemp1);
                            }
                        }

                        // 如果有這個巨集檔
                        Temp_Macro = new byte[10 * 65];
                        // Looks for the macro file named by the stored entry minus one. Entry 3
                        // looks for MouseType_2; entry 0 looks for MouseType_-1.
                        if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[swi_cou] - 1).ToString()))
                        {
                            using (StreamReader MyReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[swi_cou] - 1)))
                            {
                                // Reads only the first line. Split leaves an empty field after the
                                // trailing comma, so a line "5,3,0," gives four fields, and the
                                // loop below converts three of them into Temp_Macro[0..2].
                                String[] split = MyReader.ReadLine().Split(new Char[] { ',' });
                                for (int i = 0; i < split.Length - 1; i++)
                                    Temp_Macro[i] = Convert.ToByte(split[i]);
                                MyReader.Close();
                            }
                            // 重新設定 巨集個數 巨集一個有幾個
                            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength"))//讀取巨集長度
                            {
                                // The shared _MacroLength file is read only when this button's
                                // macro file exists. Its values go into ButtonMacroLengthList,
                                // using the same trailing-comma rule.
                                using (StreamReader MyReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength"))
                                {
                                    String[] split = MyReader.ReadLine().Split(new Char[] { ',' });
                                    for (int i = 0; i < split.Length - 1; i++)
                                        DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[i] = Convert.ToByte(split[i]);
                                    MyReader.Close();
                                }
                            }
                            // 如果有按鍵巨集
                            string[] tempMacroKey = new string[10 * 5];
                            // Key data is read only if the matching _MacroKey_ file exists.
                            // Otherwise tempMacroKey stays a 50-slot array and ShowMacro is not
                            // called.
                            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroKey_" + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[swi_cou] - 1).ToString()))
                            {
                                using (StreamReader MyReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroKey_" + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[swi_cou] - 1).ToString()))
                                {
                                    // Fields go into ButtonMacroKey by position. The final empty
                                    // field after the trailing comma is skipped by the Length - 1
                                    // bound.
                                    tempMacroKey = MyReader.ReadLine().Split(new Char[] { ',' });
                                    for (int i = 0; i < tempMacroKey.Length - 1; i++)
                                        DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroKey[i] = Convert.ToByte(tempMacroKey[i]);
                                    MyReader.Close();
                                }

                                // The count passed includes the trailing empty field, so a key
                                // line "65,66," passes 3.
                                ShowMacro(Temp_Macro, tempMacroKey.Length);
                            }
                        }

                        // 將每個巨集的事檔案建立完畢後 巨集資料就設定完畢 接下來就是滑鼠所需觀看的資料
                        HookHandle.Mouse_MacroAllStepList.Clear();
                        // Both hook lists are cleared for each macro button before
                        // ModifyButton_Data and GM50_MacroData run.
                        HookHandle.Mouse_myStringLists.Clear();

                        // Passes this loop's button index with 4 as the second argument, the same
                        // value the macro test above accepts.
                        ModifyButton_Data((byte)swi_cou, 4, 0, 0, true);

                        // 改變資料之後 在宣告巨集
                        GM50_MacroData();

                        // Rebuilds GM50MacroData from scratch as 10 × 65 = 650 MacroData values,
                        // each followed by a comma, read row by row.
                        DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = "";
                        for (int i = 0; i < 10; i++)
                        {
                            for (int j = 0; j < 65; j++)
                            {
                                DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroData + DataCenter._MainWindow.Device_Mouse_GM50.MacroData[i][j].ToString() + ",";
                            }
                        }

                        // The stored list entry is MacroNumber plus one, so zero stays free to
                        // mean no macro; a MacroNumber of 2 is saved as 3. Only the selected
                        // button's own entry is written, when that button is the one rebuilt.
                        if (swi_cou == (int)(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber))
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[(int)(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber)] = Convert.ToByte(DataCenter._MainWindow.Device_Mouse_GM50.MacroNumber + 1);
                        // ButtonFunction_Macro runs for every macro button in the loop, not only
                        // the selected one.
                        ButtonFunction_Macro(Convert.ToByte(swi_cou));
                    }
                }

                // Selector index 2 is the single-button DPI switch mode. Other indices leave the
                // sensor settings untouched.
                if (ComboBox_DPISelector.SelectedIndex == 2)//單顆DPI切換
                {
                    // Sensor data for the current profile is fetched before DPIShort is changed
                    // and then handed back to Set_Sensor_Data.
                    DataCenter._MainWindow.Device_Mouse_GM50.Get_Sensor_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);

                    // An empty box or text that is not a number becomes 100, the lowest accepted
                    // value.
                    if (!int.TryParse(TextBox_DPI_Short.Text, out _))
                    {
                        TextBox_DPI_Short.Text = "100";
                    }
                    // Clamps to the range 100..7200 after the parse check above, so
                    // Convert.ToInt32 only sees numeric text here.
                    if (Convert.ToInt32(TextBox_DPI_Short.Text) < 100)
                    {
                        TextBox_DPI_Short.Text = "100";
                    }
                    if (Convert.ToInt32(TextBox_DPI_Short.Text) > 7200)
                    {
                        TextBox_DPI_Short.Text = "7200";
                    }
                    // The value is stored in hundreds with the remainder cut off: 1650 becomes 16
                    // and the box is rewritten as "1600". The upper limit 7200 becomes 72, well
                    // inside a byte.
                    DataCenter._MainWindow.Device_Mouse_GM50.DPIShort = Convert.ToByte(Convert.ToInt32(TextBox_DPI_Short.Text) / 100);
                    TextBox_DPI_Short.Text = DataCenter._MainWindow.Device_Mouse_GM50.DPIShort.ToString() + "00";

                    // Set_Sensor_Data is called after DPIShort changes.
                    DataCenter._MainWindow.Device_Mouse_GM50.Set_Sensor_Data();
                }
                // Button data is set, then the profile is saved, then the labels are rebuilt while
                // bApply is still true.
                DataCenter._MainWindow.Device_Mouse_GM50.Set_Button_Data();//設定
                DataCenter._MainWindow.Device_Mouse_GM50.Save_Profile_Info();

                // This call clears bApply through the label methods, ending the apply cycle.
                UIButtonStringChange();

                // Get_Button_Data for the same profile is called once the labels are refreshed.
                DataCenter._MainWindow.Device_Mouse_GM50.Get_Button_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);

                // Enabling the pop-up content again is the last step and undoes the disabling done
                // in Button_Apply_Click.
                Canvas_PopContent.IsEnabled = true;
            }));
        }
        #endregion


        #region ShowUI

        private void ComboBox_DPISwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Basic data for the current profile is read before DPILevel is replaced, then handed
            // back with Set_Basic_Data.
            DataCenter._MainWindow.Device_Mouse_GM50.Get_Basic_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);
            // Convert.ToByte takes SelectedIndex directly, so the handler expects an item to be
            // selected. An index of 2 sets DPILevel to 2.
            DataCenter._MainWindow.Device_Mouse_GM50.DPILevel = Convert.ToByte(ComboBox_DPISwitch.SelectedIndex);
            DataCenter._MainWindow.Device_Mouse_GM50.Set_Basic_Data();
            // Reloads the DPI display from the profile after the new level is set.
            UILoadDataFromProfile_DPI();
        }

        #endregion

      
    }
}
