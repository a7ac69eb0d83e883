/*
 * Lets the user pick one of four directions with radio buttons, then save or cancel. Directions
 * are codes 0 down, 1 right, 2 up and 3 left. initial shows CurrentDirection, each Checked handler
 * stores its code in TempDirection, and only Save copies that code into CurrentDirection and sets
 * bSave. Save and Cancel both hide the panel and send the hide-mask command to the main UI.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Coreliquid
{
    public partial class UC_Panel_sDirectionSetting : UserControl
    {
        public int CurrentDirection;
        public bool bSave = false; //--- 是否重新設定值
        /// <summary>
        /// Follows whichever button was last checked; it starts at 0 (down), so a Save before any
        /// Checked event stores 0.
        /// </summary>
        private int TempDirection = 0;

        public UC_Panel_sDirectionSetting()
        {
            InitializeComponent();
            // When DataCenter.bDseries is set, the four buttons take the "d" styles. If a key is
            // not found, TryFindResource returns null and the Style becomes null.
            if (DataCenter.bDseries)
            {
                rdbDireRight.Style = TryFindResource("Style_RadioButton_dDirectionRight") as Style;
                rdbDireUp.Style = TryFindResource("Style_RadioButton_dDirectionUp") as Style;
                rdbDireLeft.Style = TryFindResource("Style_RadioButton_dDirectionLeft") as Style;
                rdbDireDown.Style = TryFindResource("Style_RadioButton_dDirectionDown") as Style;
            }
        }

        /// <summary>
        /// Any value other than 0, 2 or 3 checks the right button, including 1 and out-of-range
        /// codes.
        /// </summary>
        public void initial()
        {
            switch (CurrentDirection)
            {
                case 2: rdbDireUp.IsChecked = true; break;
                case 3: rdbDireLeft.IsChecked = true; break;
                case 0: rdbDireDown.IsChecked = true; break;
                default: rdbDireRight.IsChecked = true; break;
            }
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            CurrentDirection = TempDirection;
            bSave = true;
            DataCenter.main_window_s.Direction_Close();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Hides Canvas_Direction directly rather than through Direction_Close, and leaves
        /// CurrentDirection as it was.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            bSave = false;
            DataCenter.main_window_s.Canvas_Direction.Visibility = System.Windows.Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void RdbDireRight_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 1;
        }

        private void RdbDireUp_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 2;
        }

        private void RdbDireLeft_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 3;
        }

        private void RdbDireDown_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 0;
        }
    }
}
