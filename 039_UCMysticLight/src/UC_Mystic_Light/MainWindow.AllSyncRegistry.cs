/*
 * Saves the set of channels marked for all-sync to the registry. It first clears the sync check of
 * the button whose tag matches CurrentPartTag, then joins the tags of the checked stack buttons
 * and the ABL device button, writes the result under LED/AllSyncChan and logs it.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
#pragma warning disable 0618
    public partial class MainWindow : UserControl
    {
        private void UpdateAllSyncChanReg()
        {
            string inputstring = "";
            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                // The break means only the first matching button is unchecked; null slots are
                // skipped.
                if (StackButtonArray[i] != null && StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag)
                {
                    StackButtonArray[i].SyncCheck.IsChecked = false;
                    break;
                }
            }
            for (int i = 0; i < StackButtonArray.Length; i++)
            {
                if (StackButtonArray[i] != null)
                {
                    if (StackButtonArray[i].SyncCheck.IsChecked == true)
                    {
                        // Each tag is followed by a comma, so tags "A" and "B" give "A,B,", and an
                        // empty string means no channel is checked.
                        inputstring = inputstring + StackButtonArray[i].stack_button.Tag.ToString() + ",";
                    }
                }
            }

            if (Style_Button_ABLdevice.SyncCheck.IsChecked == true)
            {
                inputstring = inputstring + Style_Button_ABLdevice.stack_button.Tag.ToString() + ",";
            }
            MainData.SetRegKey("LED", "AllSyncChan", inputstring, RegistryValueKind.String);
            MainData.LogMessage.WriteErrLog("AllSyncChan: " + inputstring);
        }
    }
}
