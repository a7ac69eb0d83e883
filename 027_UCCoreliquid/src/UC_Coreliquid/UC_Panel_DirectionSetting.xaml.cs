/*
 * Provides a popup for choosing one of four display directions, stored as 0 right, 1 up, 2 left
 * and 3 down. initial() checks the radio button that matches CurrentDirection. Each radio button's
 * Checked handler writes only TempDirection. Save copies TempDirection into CurrentDirection and
 * sets bSave, while Cancel leaves CurrentDirection as it was and clears bSave. Both buttons close
 * the popup through whichever main window exists and hide the popup mask, so the caller reads
 * bSave and CurrentDirection after the close.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace UC_Coreliquid
{
    /// <summary>
    /// Interaction logic for UC_Panel_DirectionSetting.xaml
    /// </summary>
    public partial class UC_Panel_DirectionSetting : UserControl
    {
        /// <summary>
        /// Tells the caller whether the last close was a save (true) or a cancel (false).
        /// </summary>
        public bool bSave = false;
        public int CurrentDirection = 0;
        /// <summary>
        /// Holds the pending choice until Save, so cancelling discards it.
        /// </summary>
        private int TempDirection = 0;
        public UC_Panel_DirectionSetting()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Call before showing the popup so the selection matches the saved value; any value
        /// outside 1 to 3, such as 0 or 7, selects Right.
        /// </summary>
        public void initial()
        {
            switch (CurrentDirection)
            {
                case 1:
                    rdbDireUp.IsChecked = true;
                    break;
                case 2:
                    rdbDireLeft.IsChecked = true;
                    break;
                case 3:
                    rdbDireDown.IsChecked = true;
                    break;
                default:
                    rdbDireRight.IsChecked = true;
                    break;
            }
        }
        #region Event
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            /*Save*/
            CurrentDirection = TempDirection;
            bSave = true;
            // main_window takes priority, and main_window_s is used only when main_window is null.
            if (DataCenter.main_window != null)
            {
                DataCenter.main_window.Direction_Close();
            }
            else if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.Direction_Close();
            }

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            /*close without save*/
            bSave = false;
            if (DataCenter.main_window != null)
            {
                DataCenter.main_window.Direction_Close();
            }
            else if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.Direction_Close();
            }

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

        }
        #region RadioButton
        private void RdbDireRight_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 0;
        }
        private void RdbDireUp_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 1;
        }
        private void RdbDireLeft_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 2;
        }
        private void RdbDireDown_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 3;
        }

        #endregion
        #endregion
    }
}
