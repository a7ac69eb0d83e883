/*
 * Keyboard user control whose constructor loads its XAML layout and then calls
 * Mystic_Light_KB_Initialize, whose body is empty, so no extra setup happens.
 */
using CS_CommonAPI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light
{
    public partial class UC_Mystic_Light_KB : UserControl
    {
        public UC_Mystic_Light_KB()
        {
            InitializeComponent();
            Mystic_Light_KB_Initialize();
        }
        public void Mystic_Light_KB_Initialize()
        {
          
        }
    }
}
