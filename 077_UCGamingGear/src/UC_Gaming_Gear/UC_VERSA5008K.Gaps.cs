using System;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSA5008K
    {
        /// <summary>
        /// Shows the action stored for one button of the active profile in the button editor: a
        /// mouse button (0xD0-0xD8), a media key (0xE9-0xEF) or a macro (1-21). Written after the
        /// same method of UC_VERSA3008K (the 5008K page calls it but does not hold it); the codes,
        /// the media order and the seven macros per profile are the ones the 5008K page itself
        /// uses when it writes them.
        /// </summary>
        private void UILoadDataFromProfile_Button(int ButtonNumber)
        {
            try
            {
                Class_Mouse_VERSA5008K mouse = DataCenter._MainWindow.Device_Mouse_VERSA5008K;
                byte buttonIndex = GetButtonIndex((byte)ButtonNumber);
                byte getdata = mouse.MouseData[mouse.Profile].ButtonData[buttonIndex];

                if (getdata >= 0xD0 && getdata <= 0xD8)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 1;
                    ComboBox_1_MouseButton.SelectedIndex = GetComboBoxMouseButtonIndex(getdata);
                }
                else if (getdata >= 0xE9 && getdata <= 0xEF)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 2;
                    // The media codes do not follow the list order: E9..EF sit at 5,6,4,1,2,0,3.
                    int[] mediaIndex = { 5, 6, 4, 1, 2, 0, 3 };
                    ComboBox_1_Multimedia.SelectedIndex = mediaIndex[getdata - 0xE9];
                }
                else if (getdata >= 0x01 && getdata <= 0x15)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 3;
                    mouse.MacroIndex = getdata;

                    // Profile 0 owns macros 1-7, profile 1 8-14, any other 15-21; a macro of
                    // another profile leaves the macro list as it is.
                    int start = mouse.Profile == 0 ? 1 : mouse.Profile == 1 ? 8 : 15;
                    int slot = getdata - start;
                    if (slot >= 0 && slot < 7 && slot < ComboBox_MacroSwitch.Items.Count)
                    {
                        ComboBox_MacroSwitch.SelectedIndex = slot;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : UILoadDataFromProfile_Button"
                    + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }
    }
}
