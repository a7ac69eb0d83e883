using System.Windows.Controls;

namespace UC_Mystic_Light
{
    /// <summary>The style chooser of the older header and logo panels: a list of style names.</summary>
    public partial class UC_StyleSelectControl : UserControl
    {
        public UC_StyleSelectControl()
        {
            InitializeComponent();
        }
    }
}
