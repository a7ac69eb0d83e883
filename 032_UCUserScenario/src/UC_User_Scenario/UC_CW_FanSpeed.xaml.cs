using System.Windows.Controls;

namespace UC_User_Scenario
{
    /// <summary>
    /// One fan's speed on the Cooling Wizard fan page, bound to its List_CC_BindingData item.
    /// </summary>
    public partial class UC_CW_FanSpeed : UserControl
    {
        public UC_CW_FanSpeed(int _Tag)
        {
            InitializeComponent();
            Tag = _Tag;
        }
    }
}
