/*
 * Pushes the edited button assignments of the active profile to the mouse and keeps three 13-entry
 * byte tables in step: the live assignment table, the pending copy the UI edits, and a per-slot
 * macro table in which 255 is written whenever a slot's macro index is cleared. ApplyButton first
 * asks CheckButtonL to approve the pending table. With remote control enabled, it then unbinds
 * macros that no longer match and lets the selected action editor run. After that it walks the 13
 * slots and sends each pending value down a keyboard, macro or plain-button path, each with its
 * own device calls. Every device call is followed by a fixed sleep, and every path snapshots the
 * live table first and writes the other slots back afterward. Save and DisableRemoteControl end
 * the device sequence, and the UI is re-enabled on the dispatcher whether the apply ran, was
 * refused or threw.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Gaming_Gear;

public partial class UC_VERSAPRO : UserControl
{
    /// <summary>
    /// Runs the whole sequence synchronously. UI state is read through Dispatcher.Invoke, and each
    /// device call is followed by Thread.Sleep, so calling this on the UI thread would freeze the
    /// window for the full run of 13 slots at 20 ms or more each. Every table access re-reads
    /// Profile to pick the MouseData entry, so all reads and writes go to whichever profile is
    /// current at that moment.
    /// </summary>
    private void ApplyButton()
    {
        try
        {
            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
            DataCenter._MainWindow.ProgramLogMessagePrint("Button Apply");

            // CheckButtonL reads and changes controls, so it runs on the UI thread. Invoke blocks
            // until the delegate returns, which is why the captured local holds the result on the
            // next line.
            var checkL = false;
            Dispatcher.Invoke(() => { checkL = CheckButtonL(); });
            // When the check fails nothing is sent to the device, but control still falls through
            // to the finish log and the UI reset below.
            if (checkL)
            {
                // Step 1 : EnableRemoteControl
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.EnableRemoteControl();
                // The pause gives the device time before the first command. The same fixed wait
                // after each call recurs through every step.
                Thread.Sleep(100);

                // Step 2 : DisableMacro
                for (var i = 0; i < 13; i++)
                {
                    // Real code of slot i. It is the button id passed to DisableMacro,
                    // SetMacroIndex and SetButton for this slot.
                    var i_Button = DataCenter._MainWindow.Device_Mouse_VERSAPROW
                        .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                        .PELRAVELProtocol_ButtonRealCode[i];
                    var i_button_now = DataCenter._MainWindow.Device_Mouse_VERSAPROW
                        .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                        .PELRAVELProtocol_ButtonData[i];
                    var i_button_temp = DataCenter._MainWindow.Device_Mouse_VERSAPROW
                        .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                        .PELRAVELProtocol_ButtonData_Temp[i];

                    // Only slots whose pending value differs from the live one can have a macro
                    // unbound in this step.
                    if (i_button_now != i_button_temp)
                    {
                        // This lookup indexes the macro table by the real code modulo 176. For
                        // example, a real code of 178 reads entry 2.
                        var i_CurrentButtonData = DataCenter._MainWindow.Device_Mouse_VERSAPROW
                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                            .ButtonData_CurrentMacro[i_Button % 176];
                        // DisableMacro is sent only when the recorded entry is in 1..30 and the
                        // pending value leaves that range or names another value. For example,
                        // with a recorded entry of 5, a pending 5 keeps the macro, while a pending
                        // 7 or 200 unbinds it.
                        if (i_CurrentButtonData >= 1 && i_CurrentButtonData <= 30)
                            if (i_button_temp < 1 || i_button_temp > 30 || i_button_temp != i_CurrentButtonData)
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DisableMacro(i_Button);
                                Thread.Sleep(100);
                            }
                    }
                }

                // ButtonNumber is reduced modulo 176 and narrowed to a byte, so 180 becomes 4.
                // That index is used for both tables in the assignment below.
                byte Button = 0;
                Button = (byte)(DataCenter._MainWindow.Device_Mouse_VERSAPROW.ButtonNumber % 176);
                // The write runs on the UI thread and copies the pending value at that index into
                // the macro table before Step 3 and Step 4 read it.
                Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW
                        .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                        .ButtonData_CurrentMacro[Button] = DataCenter._MainWindow.Device_Mouse_VERSAPROW
                        .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                        .PELRAVELProtocol_ButtonData_Temp[Button];
                });


                // Step 3 ButtonFunction_Macro or KeyboardFunction_Buttons
                Dispatcher.Invoke(() =>
                    {
                        // The editors run only when a button is chosen, meaning either number is
                        // non-zero. Selector index 2 calls KeyboardFunction_Buttons, index 5 calls
                        // ButtonFunction_Macro, and any other index skips both. Both calls happen
                        // before Step 4 reads the pending table.
                        if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.ButtonNumber != 0 ||
                            DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber != 0)
                        {
                            if (ComboBox_1_ActionsSelector.SelectedIndex == 2)
                            {
                                KeyboardFunction_Buttons();
                            }
                            else if (ComboBox_1_ActionsSelector.SelectedIndex == 5)
                            {
                                ButtonFunction_Macro();
                            }
                        }
                    }
                );

                // Step 4 Apply setting
                for (var i = 0; i < 13; i++)
                {
                    var i_Button = DataCenter._MainWindow.Device_Mouse_VERSAPROW
                        .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                        .PELRAVELProtocol_ButtonRealCode[i];
                    // Commits the pending value into the live table. From here on, temp is the
                    // value being applied to slot i.
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW
                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                            .PELRAVELProtocol_ButtonData[i] = DataCenter._MainWindow.Device_Mouse_VERSAPROW
                        .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                        .PELRAVELProtocol_ButtonData_Temp[i];

                    var temp = DataCenter._MainWindow.Device_Mouse_VERSAPROW
                        .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                        .PELRAVELProtocol_ButtonData[i];

                    // Macro-type values are 176..182, 185 and 186. Like the other category flags
                    // below, this one matters only in the final fallback branch, where it decides
                    // whether SetButton is sent.
                    var ButtonIsMacro = temp >= 176 && temp <= 182 ||
                                        temp == 185 ||
                                        temp == 186;

                    // Values 1..30 always end up in the keyboard branch or the macro branch, never
                    // in the fallback.
                    var ButtonIsKeyboard = temp >= 1 && temp <= 30;
                    var IsKeyboardFunction = false;

                    var IsMacroSelected = false;
                    var IsKeyboardSelected = false;
                    var PowerOFF = temp >= 240 && temp <= 246 || temp == 184;
                    var 觸發DPI = temp >= 232 && temp <= 233 || temp == 187 || temp == 188;
                    var 跳躍DPI = temp >= 234 && temp <= 235 || temp == 183;
                    var buttonNoFunction = temp == 255;

                    // A slot counts as the one open in the editor when ButtonNumber or
                    // Temp_ButtonNumber equals its real code. Only then does the selector mark it
                    // macro (index 5) or keyboard (index 2).
                    Dispatcher.Invoke(() =>
                    {
                        if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.ButtonNumber == i_Button ||
                            DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber == i_Button)
                        {
                            if (ComboBox_1_ActionsSelector.SelectedIndex == 5)
                            {
                                IsMacroSelected = true;
                            }
                            else if (ComboBox_1_ActionsSelector.SelectedIndex == 2)
                            {
                                IsKeyboardSelected = true;
                            }
                        }
                    });

                    // Values 31..101 and 160..167 are always keyboard. Values 4..30 are keyboard
                    // when the editor picked keyboard for this slot, or when it did not pick macro
                    // and the macro entry differs. For example, temp 20 with entry 255 and no
                    // selection is keyboard, while temp 20 with entry 20 is not. Values 1..3 never
                    // qualify.
                    if (temp >= 4 && temp <= 101 || temp >= 160 && temp <= 167)
                    {
                        if (temp >= 4 && temp <= 30)
                        {
                            if (IsKeyboardSelected)
                                IsKeyboardFunction = true;
                            else if (!IsMacroSelected && DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                         .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                         .ButtonData_CurrentMacro[i] != temp)
                                IsKeyboardFunction = true;
                        }
                        else
                        {
                            IsKeyboardFunction = true;
                        }
                    }

                    // When macro was picked in the editor, the value is recorded in the macro
                    // table first, so the match test below and the macro branch see it.
                    if (ButtonIsKeyboard && !IsKeyboardFunction && IsMacroSelected)
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                .ButtonData_CurrentMacro[i] = temp;

                    // Any 1..30 value that is not keyboard becomes a macro: 1..3 always, and 4..30
                    // through a match or the macro pick. Given the test above, every such 4..30
                    // value passes, so the final else never receives 1..30.
                    var IsMacroFunction = false;
                    if (ButtonIsKeyboard && !IsKeyboardFunction)
                    {
                        if (temp >= 4 && temp <= 30)
                        {
                            if (DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                    .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                    .ButtonData_CurrentMacro[i] == temp || IsMacroSelected)
                                IsMacroFunction = true;
                        }
                        else
                        {
                            IsMacroFunction = true;
                        }
                    }

                    {
                        // Keyboard path: unbind any macro on the slot, then assign the key with
                        // SetButton.
                        if (IsKeyboardFunction)
                        {
                            // The snapshot is taken after the commit above, so its entry for slot
                            // i already equals temp.
                            var _temp_Bundle = new byte[13];
                            for (var __i = 0; __i < 13; __i++)
                                _temp_Bundle[__i] = DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                    .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                    .PELRAVELProtocol_ButtonData[__i];

                            // Only slots whose macro entry is not 255 need unbinding.
                            // SetMacroIndex with 0 clears the index on the device and 255 is
                            // recorded locally. The live table is then rewritten from the
                            // snapshot, so it holds the pre-call values whatever the call changed.
                            if (DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                    .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                    .ButtonData_CurrentMacro[i] != 255)
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetMacroIndex(i_Button, 0);
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                    .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                    .ButtonData_CurrentMacro[i] = 255;
                                Thread.Sleep(200);

                                for (var __i = 0; __i < 13; __i++)
                                    DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .PELRAVELProtocol_ButtonData[__i] = _temp_Bundle[__i];

                                DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                    .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                    .ButtonData_CurrentMacro[i] = 255;
                                Thread.Sleep(100);
                            }

                            // The live value is set both before and after SetButton. The pending
                            // and macro entries are updated too, so the next apply sees this slot
                            // as unchanged with no macro.
                            DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                    .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                    .PELRAVELProtocol_ButtonData[i] = temp;
                            DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetButton(i_Button, temp);
                            Thread.Sleep(150);

                            DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                    .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                    .PELRAVELProtocol_ButtonData[i] = temp;
                            DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                .PELRAVELProtocol_ButtonData_Temp[i] = temp;
                            DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                .ButtonData_CurrentMacro[i] = 255;
                            Thread.Sleep(50);

                            // Restored temp variable
                            for (var j = 0; j < 13; j++)
                            {
                                if (j == i)
                                    continue;
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                        .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                        .PELRAVELProtocol_ButtonData[j] = _temp_Bundle[j];
                            }
                        }

                        else if (IsMacroFunction)
                        {
                            // Check if it is selected for Macro setting
                            {
                                // Recomputes the macro decision. For the slot open in the editor
                                // it is true only with selector index 5, even if the macro entry
                                // already matches. For any other slot it is true when the macro
                                // entry equals temp.
                                var isMacroSelected = false;

                                Dispatcher.Invoke(() =>
                                {
                                    if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.ButtonNumber == i_Button ||
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber == i_Button)
                                    {
                                        if (ComboBox_1_ActionsSelector.SelectedIndex == 5)
                                        {
                                            isMacroSelected = true;
                                        }
                                    }
                                    else if (DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                                 .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                                 .ButtonData_CurrentMacro[i] == temp)
                                    {
                                        isMacroSelected = true;
                                    }
                                });

                                if (isMacroSelected)
                                {
                                    var _temp_Bundle = new byte[13];
                                    for (var __i = 0; __i < 13; __i++)
                                        _temp_Bundle[__i] = DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .PELRAVELProtocol_ButtonData[__i];

                                    // Records whether the slot had no macro before any change
                                    // below. The SetButton-with-0 step depends on it.
                                    var _currentButtonNoFunction =
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .ButtonData_CurrentMacro[i] == 255;

                                    // A different macro was bound to this slot. It is unbound
                                    // first, and the live table is restored from the snapshot.
                                    if (DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .ButtonData_CurrentMacro[i] != 255 &&
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .ButtonData_CurrentMacro[i] != temp)
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetMacroIndex(i_Button, 0);
                                        Thread.Sleep(50);

                                        for (var __i = 0; __i < 13; __i++)
                                            DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                                    .MouseData[
                                                        (int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                                    .PELRAVELProtocol_ButtonData[__i] = _temp_Bundle[__i];
                                    }

                                    // The slot had no macro, so SetButton is sent with 0 before
                                    // the macro index is bound. Then the tables are restored and
                                    // 255 is recorded again.
                                    if (_currentButtonNoFunction)
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetButton(i_Button, 0);
                                        Thread.Sleep(100);

                                        for (var __i = 0; __i < 13; __i++)
                                            DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                                    .MouseData[
                                                        (int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                                    .PELRAVELProtocol_ButtonData[__i] = _temp_Bundle[__i];

                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .ButtonData_CurrentMacro[i] = 255;
                                        Thread.Sleep(100);
                                    }


                                    var _temp = temp;
                                    // Reads the real code again from the table. It is the same
                                    // value as i_Button, and it is used to bind the macro index to
                                    // temp.
                                    var _i_Button =
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .PELRAVELProtocol_ButtonRealCode[i];
                                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetMacroIndex(_i_Button, _temp);
                                    Thread.Sleep(100);

                                    // All three tables now hold temp, so the next apply sees a
                                    // match in both the change test and the macro test.
                                    DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .PELRAVELProtocol_ButtonData[i] = _temp;
                                    DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .PELRAVELProtocol_ButtonData_Temp[i] = _temp;
                                    DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .ButtonData_CurrentMacro[i] = _temp;

                                    var isCurrentButton = false;
                                    var hasMacroData = false;

                                    Dispatcher.Invoke(() =>
                                    {
                                        isCurrentButton =
                                            DataCenter._MainWindow.Device_Mouse_VERSAPROW.ButtonNumber ==
                                            i_Button ||
                                            DataCenter._MainWindow.Device_Mouse_VERSAPROW.Temp_ButtonNumber ==
                                            i_Button;

                                        // True only when a step list exists and holds at least one
                                        // step.
                                        hasMacroData = HookHandle.Mouse_MacroAllStepList != null &&
                                                       HookHandle.Mouse_MacroAllStepList.Count > 0;
                                    });

                                    // Save macro data only for the current button
                                    if (isCurrentButton && hasMacroData)
                                    {
                                        Dispatcher.Invoke(() => { VERSAPRO_MacroData(); });
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetMacroData(_temp,
                                            DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceMacroLength);
                                        Thread.Sleep(50);
                                    }

                                    // Restored temp variable
                                    for (var j = 0; j < 13; j++)
                                    {
                                        if (j == i)
                                            continue;
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                                .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                                .PELRAVELProtocol_ButtonData[j] = _temp_Bundle[j];
                                    }
                                }
                                else
                                {
                                    // Not chosen as a macro, for example the slot is open in the
                                    // editor with another selector index. Any macro is unbound and
                                    // the value is assigned as a plain button.
                                    var _temp_Bundle = new byte[13];
                                    for (var __i = 0; __i < 13; __i++)
                                        _temp_Bundle[__i] = DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .PELRAVELProtocol_ButtonData[__i];

                                    if (DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .ButtonData_CurrentMacro[i] != 255)
                                    {
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetMacroIndex(i_Button, 0);
                                        Thread.Sleep(50);

                                        for (var __i = 0; __i < 13; __i++)
                                            DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                                    .MouseData[
                                                        (int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                                    .PELRAVELProtocol_ButtonData[__i] = _temp_Bundle[__i];

                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .ButtonData_CurrentMacro[i] = 255;
                                    }

                                    // After the restore, the live entry for slot i equals the
                                    // snapshot entry, which is temp, so this sends temp with the
                                    // slot's real code.
                                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetButton(
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .PELRAVELProtocol_ButtonRealCode[i],
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .PELRAVELProtocol_ButtonData[i]);

                                    Thread.Sleep(50);

                                    // Records temp in the live and pending tables and 255 in the
                                    // macro table, matching the plain-button outcome.
                                    DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .PELRAVELProtocol_ButtonData[i] = temp;
                                    DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                        .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                        .PELRAVELProtocol_ButtonData_Temp[i] = temp;
                                    DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                        .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                        .ButtonData_CurrentMacro[i] = 255;

                                    // Restored temp variable
                                    for (var j = 0; j < 13; j++)
                                    {
                                        if (j == i)
                                            continue;
                                        DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                                .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                                .PELRAVELProtocol_ButtonData[j] = _temp_Bundle[j];
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Restored temp variable
                            var _temp_Bundle = new byte[13];
                            // Fallback for temp 0, 102..159 and 168..255. Any bound macro is
                            // cleared first, the same way as in the keyboard path.
                            for (var __i = 0; __i < 13; __i++)
                                _temp_Bundle[__i] = DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                    .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                    .PELRAVELProtocol_ButtonData[__i];

                            if (DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                    .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                    .ButtonData_CurrentMacro[i] != 255)
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetMacroIndex(i_Button, 0);
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                    .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                    .ButtonData_CurrentMacro[i] = 255;
                                Thread.Sleep(200);

                                for (var __i = 0; __i < 13; __i++)
                                    DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .PELRAVELProtocol_ButtonData[__i] = _temp_Bundle[__i];

                                DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                    .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                    .ButtonData_CurrentMacro[i] = 255;
                                Thread.Sleep(100);
                            }

                            // Only the listed categories are sent. The non-short-circuit |
                            // evaluates every flag, which has no side effects on plain bools. For
                            // example, 184 and 255 are sent, while 0, 150 and 200 are not; their
                            // slot keeps only the macro clearing above and the committed live
                            // value.
                            if (ButtonIsMacro | 觸發DPI | 跳躍DPI | buttonNoFunction | PowerOFF)
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                        .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                        .PELRAVELProtocol_ButtonData[i] = temp;
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetButton(i_Button, temp);
                                Thread.Sleep(150);

                                DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                        .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                        .PELRAVELProtocol_ButtonData[i] = temp;
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                    .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                    .PELRAVELProtocol_ButtonData_Temp[i] = temp;
                                DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                    .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                    .ButtonData_CurrentMacro[i] = 255;
                                Thread.Sleep(50);

                                // Restores the other slots from the snapshot, the same way as in
                                // the other paths.
                                for (var j = 0; j < 13; j++)
                                {
                                    if (j == i)
                                        continue;
                                    DataCenter._MainWindow.Device_Mouse_VERSAPROW
                                            .MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                                            .PELRAVELProtocol_ButtonData[j] = _temp_Bundle[j];
                                }
                            }
                        }
                    }

                    // Short gap between slots so consecutive commands do not arrive back to back.
                    Thread.Sleep(20);
                }


                // Step 5 Save to flash and EditOff
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.Save();
                // Reached only when the check passed. Save comes before DisableRemoteControl.
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DisableRemoteControl();
            }

            Thread.Sleep(100);
            DataCenter._MainWindow.ProgramLogMessagePrint("Button Apply Finish");

            // InvokeAsync queues the UI reset without waiting. Labels are refreshed, the popup
            // canvas is re-enabled and the loading image is hidden.
            Dispatcher.InvokeAsync(() =>
            {
                UIButtonStringChange();

                Canvas_PopContent.IsEnabled = true;
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            });
        }
        catch (Exception e)
        {
            // The error path re-enables the UI the same way but skips UIButtonStringChange.
            Dispatcher.InvokeAsync(() =>
            {
                Canvas_PopContent.IsEnabled = true;
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            });
            // Logs the function name, inner exception, source and message of the caught exception.
            DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]" + "\n" +
                                                        "\tFunction : " + "ApplyButton" + "\n" +
                                                        "\tInnerException : " + e.InnerException + "\n" +
                                                        "\tSource : " + e.Source + "\n" +
                                                        "\tMessage : " + e.Message + "\n");
        }
    }

    /// <summary>
    /// The cast assumes the event carries MouseWheelEventArgs; any other argument type throws
    /// InvalidCastException. Subtracting the delta moves toward the top on forward rotation: an
    /// offset of 300 with a delta of 120 becomes 180.
    /// </summary>
    private void MyMouseWheelH(object sender, RoutedEventArgs e)
    {
        var Mouse_delta = ((MouseWheelEventArgs)e).Delta;
        var currentVerticalOffSet = sss.VerticalOffset;
        sss.ScrollToVerticalOffset(currentVerticalOffSet - Mouse_delta);
    }

    private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
    {
        // TryFindResource returns null when the key is missing, and the cast then clears the
        // style.
        Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
    }

    private void RadioButton_AssignDelayTime_Unchecked(object sender, RoutedEventArgs e)
    {
        // Same lookup as the Checked handler with the other key. A missing key clears the style.
        Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
    }

    /// <summary>
    /// Called inside Dispatcher.Invoke from ApplyButton, so the inner Invoke below runs directly on
    /// the UI thread. When firstload is true it approves without looking at the table.
    /// </summary>
    private bool CheckButtonL()
    {
        if (firstload == false)
        {
            // Approval needs the value 0xB0 (176) in at least one of the pending slots. Which slot
            // holds it does not matter.
            if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[
                    (int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile]
                .PELRAVELProtocol_ButtonData_Temp.Contains((byte)0xB0)) //有定義左鍵176
                return true;
            // Refusal: hide the loading image, show the popup with the T_String_NeedbuttonL text,
            // and reset the action selector to index 1 and the mouse button selector to index 0.
            Dispatcher.Invoke(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                radioButton_Checked.IsChecked = true; //預設radio button設回button checked
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                ComboBox_1_ActionsSelector.SelectedIndex = 1;
                ComboBox_1_MouseButton.SelectedIndex = 0;
            });
            // Discards all 13 pending edits by copying the live table back, so a retry starts from
            // the current device assignments.
            for (var i = 0; i < 13; i++)
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[
                    (int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData_Temp[i] =
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[
                        (int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData[i];
            // False makes ApplyButton skip every device call.
            return false;
        }

        return true;
    }
}
