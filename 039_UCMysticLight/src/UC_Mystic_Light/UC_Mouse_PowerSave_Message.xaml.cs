using System.Windows.Controls;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The message the editor shows over the page when a wireless mouse sleeps to save power
    /// (tb_Message_Style2 holds the text).
    /// </summary>
    public partial class UC_Mouse_PowerSave_Message : UserControl
    {
        public UC_Mouse_PowerSave_Message()
        {
            InitializeComponent();
        }
    }
}
