/*
 * Code-behind for a direction dialog that edits a stored direction code with four radio buttons: 0
 * down, 1 right, 2 up, 3 left. Checking a button only updates a pending value; Save copies it to
 * CurrentDirection and closes through main_window_x, while Cancel just hides the canvas.
 */
using System.Windows;
using System.Windows.Controls;
using CommonAPI;

namespace UC_Dynamic
{
    public partial class UC_Panel_xDirectionSetting : UserControl
    {
        /// <summary>
        /// Committed direction, changed only by Save; bSave tells whether the last close came from
        /// Save.
        /// </summary>
        public int CurrentDirection = 1;
        public bool bSave = false;
        int TempDirection = 1;

        public UC_Panel_xDirectionSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call before showing the dialog so the checked button matches CurrentDirection; any value
        /// other than 0, 2 or 3, such as 1 or 7, selects right.
        /// </summary>
        public void initial()
        {
            switch (CurrentDirection)
            {
                case 2:
                    rdbDireUp.IsChecked = true;
                    break;
                case 3:
                    rdbDireLeft.IsChecked = true ;
                    break;
                case 0:
                    rdbDireDown.IsChecked = true;
                    break;
                default:
                    rdbDireRight.IsChecked = true;
                    break;
            }
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            CurrentDirection = TempDirection;
            bSave = true;
            MainData.main_window_x.Direction_Close();
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Hides the canvas directly instead of calling Direction_Close, and leaves
            // CurrentDirection unchanged.
            bSave = false;
            MainData.main_window_x.Canvas_Direction.Visibility = Visibility.Hidden;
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
