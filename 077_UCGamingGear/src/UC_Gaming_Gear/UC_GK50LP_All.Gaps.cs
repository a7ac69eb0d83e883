using System.Timers;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// The keyboard page's state that its code uses and no file of this version declares, as its
    /// sibling page UC_Keyboard_Strike declares it.
    /// </summary>
    public partial class UC_GK50LP_All
    {
        /// <summary>The GK41's style as the keyboard reports it (1-3); 0 until it has answered.</summary>
        private int GK41_Type = 2;

        /// <summary>Set until the macro page has read the macros once after opening.</summary>
        private bool firstin = true;

        /// <summary>Ends the import state a few seconds after a macro import.</summary>
        private readonly Timer timer = new Timer();

        /// <summary>The macro names read back from the saved name file, one table a macro set.</summary>
        private string[] List_MacroName_1 = new string[29];
        private string[] List_MacroName_2 = new string[29];
        private string[] List_MacroName_3 = new string[29];

        /// <summary>
        /// Fills the keyboard's key lists with this page's key shapes. This page draws no key
        /// shapes (its view has none), so the lists are left empty.
        /// </summary>
        private void RadioButtonList()
        {
            var kb = DataCenter._MainWindow.Device_Keyboard_GK50LP_All;
            kb.GK50_RadioButtonList_US.Clear();
            kb.GK50_RadioButtonList_EU.Clear();
            kb.GK50_RadioButtonList_JP.Clear();
        }
    }
}
