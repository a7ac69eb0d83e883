/*
 * Declares the state of a partial user control: two public byte settings, a start and an end
 * point, a Border and a pressed flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_PerKey : System.Windows.Controls.UserControl
    {
        public byte PerKey_Effect;
        public byte PerKey_WaveDirection_Value;

        Point Point_Key_Start;
        Point Point_Key_End;
        Border Border_SelectedArea;
        bool bPerKey_LB_Pressed = false;
    }
}
