/*
 * Provides a popup for choosing one of four display directions, with its own numbering: 0 down, 1
 * left, 2 up and 3 right. initial() checks the radio button for CurrentDirection. The Checked
 * handlers store the pick only in TempDirection. Save commits it to CurrentDirection and sets
 * bSave, and Cancel clears bSave without touching CurrentDirection. Both buttons close through
 * main_window, or through main_window_p when main_window is null, and then hide the popup mask.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace UC_Coreliquid
{
    /// <summary>
    /// Interaction logic for UC_Panel_DirectionSetting_P.xaml
    /// </summary>
    public partial class UC_Panel_DirectionSetting_P : UserControl
    {
        /// <summary>
        /// True after a Save close and false after a Cancel close, for the caller to check.
        /// </summary>
        public bool bSave = false;
        public int CurrentDirection = 0;
        /// <summary>
        /// Pending choice, copied into CurrentDirection only by Save.
        /// </summary>
        private int TempDirection = 0;
        public UC_Panel_DirectionSetting_P()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Any value outside 1 to 3 falls to Down, which is also direction 0 in this numbering.
        /// </summary>
        public void initial()
        {
            switch (CurrentDirection)
            {
                case 1:
                    rdbDireLeft.IsChecked = true;
                    break;
                case 2:
                    rdbDireUp.IsChecked = true;
                    break;
                case 3:
                    rdbDireRight.IsChecked = true;
                    break;
                default:
                    rdbDireDown.IsChecked = true;
                    break;
            }
        }

        #region Event
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            /*Save*/
            CurrentDirection = TempDirection;

            bSave = true;
            // main_window is tried first, so main_window_p is closed only when no main_window
            // exists.
            if (DataCenter.main_window != null)
            {
                DataCenter.main_window.Direction_Close();
            }
            else if (DataCenter.main_window_p != null)
            {
                DataCenter.main_window_p.Direction_Close();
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
            else if (DataCenter.main_window_p != null)
            {
                DataCenter.main_window_p.Direction_Close();
            }
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
        #region RadioButton
        private void RdbDireRight_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 3;
        }
        private void RdbDireUp_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 2;
        }
        private void RdbDireLeft_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 1;
        }
        private void RdbDireDown_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 0;
        }
        #endregion
        #endregion
    }
}
